/*
 * Standard-style panel painter: passes false to the base constructor, then installs a JNSB panel
 * style set for PanelVisualStyle.Standard built from the manager's Office color scheme and custom
 * color.
 */
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI.Dock
{
	internal class StandardPanelPainter : PanelPainterBase
	{
		internal StandardPanelPainter(UIPanelManager manager) : base(manager, false)
		{
			PanelStyles = new JNSB(PanelVisualStyle.Standard, true, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);
		}
	}
}
