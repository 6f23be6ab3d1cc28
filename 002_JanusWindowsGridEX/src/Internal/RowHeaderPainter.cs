/*
 * Draws a row header glyph on top of the shared header painting. One image is chosen by row state,
 * then an error image is added when the grid shows errors. The order of precedence is filtered
 * current row, filter row, total row, current row, then new row, so each row gets at most one
 * state glyph. The glyph border uses HeaderBorder unless the Standard style without ajv has a
 * ForeColor set.
 */
using System.Drawing;


using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
	internal class RowHeaderPainter:HeaderPainter
	{
		internal RowHeaderPainter(JNSBI owner, JNSBH drawingStyle):base(owner, drawingStyle)
		{
		}
		override internal void PaintAddornments(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect)
		{
			base.PaintAddornments(g, item, style, rect);
			if (item.amz != null && item.amz.GridEXRow != null)
			{
				GridEX grid = item.amz.GridEXRow.GridEX;
				if (grid == null)
				{
					return;
				}
				// The current row is found by comparing grid.Row with this row's Position.
				bool isCurrentRow = grid.Row == item.amz.GridEXRow.Position;
				bool filterRow = item.amz.GridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow;
				bool newRow = item.amz.GridEXRow.RowType == Janus.Windows.GridEX.RowType.NewRecord;
				bool totalRow = item.amz.GridEXRow.RowType == RowType.TotalRow;
				bool filtered = false;
				// A filtered glyph can only be shown on the current row, never on the filter row,
				// and only when the row's b() check passes.
				if (isCurrentRow && !filterRow && item.amz.GridEXRow.b())
				{
					filtered = true;
				}
				Color borderColor = ajx.a().a(GridColors.HeaderBorder);
				if (ajx.aju == VisualStyle.Standard && !ajx.ajv && style != null && !style.ForeColor.IsEmpty)
				{
					borderColor = style.ForeColor;
				}
				if (filtered)
				{
					// Current-row glyphs, filtered or not, are left out when printing; filter,
					// total and new-row glyphs are still printed.
					if (!this.ajy.IsPrinting())
					{
						JNSBJ.a(g, JNSBA.a("Janus.Windows.GridEX.Filtered.png", System.Drawing.Color.Magenta), rect,  borderColor, this.ajy.RightToLeft);
					}
				}
				else if (filterRow)
				{
					JNSBJ.a(g, JNSBA.a("Janus.Windows.GridEX.FilterRow.png", Color.Magenta), rect, borderColor, this.ajy.RightToLeft);
				}
				else if (totalRow)
				{
					// The total-row glyph always passes false here instead of the style's
					// RightToLeft.
					JNSBJ.a(g, JNSBA.a("Janus.Windows.GridEX.TotalRow.png", Color.Magenta), rect, borderColor, false);
				}
				else if (isCurrentRow)
				{
					if (!this.ajy.IsPrinting())
					{
						JNSBJ.a(g, JNSBA.a("Janus.Windows.GridEX.CurrentRecord.png", System.Drawing.Color.Magenta), rect,  borderColor, this.ajy.RightToLeft);
					}
				}
				else if (newRow)
				{
					JNSBJ.a(g, JNSBA.a("Janus.Windows.GridEX.NewRecord.png", Color.Magenta), rect, borderColor, this.ajy.RightToLeft);
				}
				// The error image is drawn after the state glyph, centered in the header with a
				// 2-pixel inset on each side, so both can show at once.
				if (grid.ShowErrors && item.amz.GridEXRow.b().Length > 0)
				{
					Image image = grid.ba();
					if (image != null)
					{
						Rectangle errorRect = rect;
						errorRect.Inflate(-2, -2);
						JNSBA.a(g, null, "", image, errorRect, Janus.Windows.GridEX.ImageHorizontalAlignment.Center, Janus.Windows.GridEX.ImageVerticalAlignment.Center, null, null, item.b(this.ajy.RightToLeft), -1, null, this.ajy.IsPrinting());
					}
				}
			}
		}
	}
}
