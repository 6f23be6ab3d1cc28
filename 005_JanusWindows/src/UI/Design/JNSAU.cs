using System.Windows.Forms;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// The add-panel wizard's grid of the new panel's settings (its size among them), shown for the
	/// panel the wizard's preview holds.
	/// </summary>
	internal class JNSAU : PropertyGrid
	{
		public JNSAU()
		{
			this.ToolbarVisible = false;
			this.HelpVisible = false;
		}

		internal void a(UIPanelBase panel)
		{
			this.SelectedObject = panel;
		}
	}
}
