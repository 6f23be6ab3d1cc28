// Paints the MDI client of a manager with tabbed MDI: the workspace with no tab group, the background under a
// group's forms and the client's border, in the manager's colours and with its panel painter.
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class UIPanelOuterGroupControl
	{
		private readonly UIPanelManager manager;

		internal UIPanelOuterGroupControl(UIPanelManager manager)
		{
			this.manager = manager;
		}

		// Fills the area in the colour of the inner area style (workspace, container or window); the other
		// styles leave it as it is.
		internal void PaintInnerOuterTabs(Graphics g, Rectangle bounds, PanelInnerAreaStyle areaStyle)
		{
			PanelColors color;
			switch (areaStyle)
			{
				case PanelInnerAreaStyle.AppWorkspace:
					color = PanelColors.InnerWorkspace;
					break;
				case PanelInnerAreaStyle.ContainerPanel:
					color = PanelColors.InnerContainer;
					break;
				case PanelInnerAreaStyle.Window:
					color = PanelColors.InnerWindow;
					break;
				default:
					return;
			}
			using (SolidBrush brush = new SolidBrush(manager.GetDefaultColor(color)))
				g.FillRectangle(brush, bounds);
		}

		internal void FillBackground(Graphics g, Rectangle bounds, UIFormatStyle style)
		{
			JNSCB.DrawFormattedRectangle(g, style, bounds, bounds);
		}

		internal void PaintOuterBorder(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			manager.Renderer.DrawPanelBorder(g, panel, bounds);
		}
	}
}
