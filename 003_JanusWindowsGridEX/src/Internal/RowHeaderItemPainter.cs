/*
 * Paints row headers: the text leaves 16 pixels free on the far side, where PaintAddornments draws
 * one row-state glyph and then the row's error image. The glyph is picked by priority: an edited
 * current row, a filter row, a total row, the current row, then a new-record row.
 */
using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	internal class RowHeaderItemPainter : HeaderItemPainter
	{
		internal RowHeaderItemPainter(IRenderContext owner, DrawingStyle drawingStyle)
			: base(owner, drawingStyle)
		{
		}
		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// Nothing is drawn for a zero-size rectangle, a null item or a header not bound to a
			// row.
			if (this.ZeroSize(rect) || item == null || item.BoundRow == null)
			{
				return;
			}
			if (this.owner.RightToLeft)
			{
				// In right-to-left layout the free 16 pixels are on the left, so the text moves
				// right; a 20-pixel header keeps 4 pixels of text, a 10-pixel one drops to -6 and
				// draws nothing.
				rect.X += 16;
			}
			rect.Width -= 16;
			if (rect.Width < 0)
			{
				return;
			}
			// Selected and focused are passed as false, so the text is painted unselected and
			// unfocused whatever the caller passes.
			base.PaintForeground(g, item, style, rect, false, false);
		}

		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
			base.PaintAddornments(g, item, style, rect);

			if (item.LayoutRow != null && item.LayoutRow.GridEXRow != null)
			{
				GridEX gridEXControl = item.LayoutRow.GridEXRow.GridEX;

				if (gridEXControl == null)
					return;

				// A row is current when the grid's Row equals its Position, unless GetJanusRow
				// returns a ToolTipMouseDownFilter.
				bool isCurrentRow = (gridEXControl.Row == item.LayoutRow.GridEXRow.Position);
				if (item.LayoutRow.GridEXRow.GetJanusRow() is ToolTipMouseDownFilter)
					isCurrentRow = false;
				bool isFilterRow = (item.LayoutRow.GridEXRow.RowType == RowType.FilterRow);
				bool isNewRecord = (item.LayoutRow.GridEXRow.RowType == RowType.NewRecord);
				bool isTotalRow = (item.LayoutRow.GridEXRow.RowType == RowType.TotalRow);
				bool isRowDirty = false;
				// The dirty glyph needs a current row in edit mode; an edited filter row falls
				// through to the filter glyph.
				if ((isCurrentRow) && (!isFilterRow) && (item.LayoutRow.GridEXRow.IsEditing))
				{
					isRowDirty = true;
				}
				// Tint is the header border colour, replaced by the format style's fore colour for
				// unthemed Standard headers, or by a non-empty SortArrow colour for Office2010.
				Color glyphTintColor = ds.ColorTable.GetColor(GridColors.HeaderBorder);
                if (ds.VisualStyle == VisualStyle.Standard && !ds.UseThemes && style != null && !style.GetForeColor().IsEmpty)
                {
                            glyphTintColor = style.GetForeColor();
                }else if( ds.VisualStyle == VisualStyle.Office2010){
                    Color tempGlyphColor = ds.ColorTable.GetColor(GridColors.SortArrow);
                    if (!tempGlyphColor.IsEmpty)
                        glyphTintColor = tempGlyphColor;
                }
				if (isRowDirty)
				{
					// Dirty and current-row glyphs are left out of printed output; filter, total
					// and new-record glyphs are printed.
					if (!this.owner.IsPrinting())
					{
						Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image08, Color.Magenta), rect, glyphTintColor, owner.RightToLeft, ImageHorizontalAlignment.Far, owner.RightToLeft);
					}
				}
				else if (isFilterRow)
				{
					Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image10, Color.Magenta), rect, glyphTintColor, owner.RightToLeft, ImageHorizontalAlignment.Far, owner.RightToLeft);
				}
				else if (isTotalRow)
				{
					Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image32, Color.Magenta), rect, glyphTintColor, false, ImageHorizontalAlignment.Far, owner.RightToLeft);
				}
				else if (isCurrentRow)
				{
					if (!owner.IsPrinting())
					{
						Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image05, Color.Magenta), rect, glyphTintColor, owner.RightToLeft, ImageHorizontalAlignment.Far, owner.RightToLeft);
					}
				}
				else if (isNewRecord)
				{
					Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image20, Color.Magenta), rect, glyphTintColor, owner.RightToLeft, ImageHorizontalAlignment.Far, owner.RightToLeft);
				}
				// Independent of the glyph chain, so a row with errors shows both; the error image
				// sits 2 pixels inside the header, aligned to the far side.
				if (gridEXControl.ShowErrors && item.LayoutRow.GridEXRow.ErrorText.Length > 0)
				{
					Image image = gridEXControl.GetErrorImage();
					if (image != null)
					{
						Rectangle rect2 = rect;
						rect2.Inflate(-2, -2);
						JNSCK.DrawImage(g, null, "", image, rect2, ImageHorizontalAlignment.Far, ImageVerticalAlignment.Center, null, null, item.IsRightToLeft(owner.RightToLeft), -1, null, owner.IsPrinting());
					}
				}
			}
		}
    }
}
