using System.Web.UI;

using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Design
{
	/// <summary>
	/// Builder for UIPanelGroup.
	/// </summary>
	public class UIPanelGroupBuilder : UIPanelBaseBuilder
	{
		/// <summary>
		/// Create a new UIPanelGroupBuilder object.
		/// </summary>
		public UIPanelGroupBuilder()
		{
		}

		/// <summary>
		/// Fill the mapping of tags to associated properties.
		/// </summary>
		protected override void FillTableProperties()
		{
			base.FillTableProperties();
			tableProperties.Add("ContentPanelAreaStyle", typeof(Janus.Web.UI.Dock.TabSeparator));
			tableProperties.Add("ContentPanelAreaItemCollection", typeof(Janus.Web.UI.Dock.UIPanelGroup));
			tableProperties.Add("ContentPanelAreaItem", typeof(Janus.Web.UI.Dock.UIPanel));
		}
	}
}
