/*
 * Creates the renderer for Standard panels: it passes the manager and false to Janusa and assigns
 * a Janusm built for PanelVisualStyle.Standard.
 */
namespace Janus.Windows.UI.Dock
{
	internal class StandardPanelRenderer : Janus.Windows.UI.Dock.Janusa 
	{
		internal StandardPanelRenderer(Janus.Windows.UI.Dock.UIPanelManager manager) : base(manager, false)
		{
			this.wz = new Janus.Windows.UI.Dock.Janusm(Janus.Windows.UI.Dock.PanelVisualStyle.Standard, true);
		}
	}
}
