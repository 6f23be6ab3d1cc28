/*
 * Paints a check box in place of the column header content when the column's UseHeaderSelector is
 * set. The box is drawn in the visual mode of checkDrawingStyle, not the header's style. Columns
 * without the selector fall back to the normal column header foreground.
 */
using System.Drawing;


using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
	internal class HeaderSelectorPainter:ColumnHeaderPainter
	{
		private JNSBH checkDrawingStyle;

		internal HeaderSelectorPainter(JNSBI owner, JNSBH drawingStyle, JNSBH checkStyle):base(owner, drawingStyle)
		{
			this.checkDrawingStyle = checkStyle;
		}
		override internal void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			if (this.a(rect)) return;
			if (!item.ana.UseHeaderSelector)
			{
				base.PaintForeground(g, item, style, rect, selected, focused);
				return;
			}
			// The box is checked only when JNSBA.a(item.a(), true, null, true) returns 0; any
			// other result leaves it unchecked.
			TriState val = TriState.False;
			if (JNSBA.a(item.a(), true, null, true) == 0)
			{
				val = TriState.True;
			}
			// Office2003, ajv and the plain style each call a different JNSAF.a overload; only the
			// first two pass item.ams and item.amt.
			if (this.checkDrawingStyle.aju == VisualStyle.Office2003)
			{
				JNSAF.a(g, rect, null, ajx.a(), val, true, item.ams, item.amt);
			}
			else if (this.checkDrawingStyle.ajv)
			{
				JNSAF.a(g, rect, null, val, item.ams, item.amt, true);
			}
			else
			{
				JNSAF.a(g, rect, null, val, true);
			}
		}
	}
}
