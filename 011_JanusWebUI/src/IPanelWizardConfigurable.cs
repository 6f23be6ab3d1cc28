/*
 * Declares one read-write property through which an object is handed the panel manager it works
 * with and reports it back.
 */
using Janus.Web.UI.Dock;

namespace Janus.Web.UI
{
	/// <summary>
	/// Represents an interface for PanelWizard interconnectivity.
	/// </summary>
	public interface IPanelWizardConfigurable
	{
		/// <summary>
		/// Element gets or sets a UIPanelManager component.
		/// </summary>
		UIPanelManager PanelManager
		{
			get;
			set;
		}
	}
}
