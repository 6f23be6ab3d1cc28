/*
 * Chooses the background brush and draws the expand box for group rows in a GridEX layout.
 * GetBackBrush falls back to the base painter for selected and focused items and for the
 * UseRowStyle setting, and uses the row's merged style for Outlook2003 headers and expand boxes.
 * Otherwise it builds a gradient from the theme colour table or the item's style. PaintForeground
 * passes every item except the group expand box to the base painter and draws that box by visual
 * style. Both methods read the base class's `ds` drawing style, and PaintForeground also reads its
 * `owner` render context.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX;
using Janus.Windows.Common;
using c = System.Collections.Generic;
using d = System.Windows.Forms.ScrollBarRenderer;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Paints group rows with a themed gradient background.
    /// </summary>
    internal class ThemedGroupRowPainter : Painter
    {
        internal System.Drawing.Rectangle a;
        /// <summary>
        /// Initializes a new instance of the <see cref="ThemedGroupRowPainter"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="drawingStyle">The drawing style.</param>
        internal ThemedGroupRowPainter(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
            this.a = new System.Drawing.Rectangle(0, 0, 200, 200);
        }

        /// <summary>
        /// Gets the backcolor brush.
        /// </summary>
        /// <param name="rect">The rect.</param>
        internal override Brush GetBackBrush(System.Drawing.Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused)
        {
            // A selected and focused item keeps the base brush, so the selection colour takes
            // precedence over the group gradient.
            if (selected && focused)
                return base.GetBackBrush(rect, item, style, selected, focused);

            // This keeps the unchanged bounds, because `rect` is inflated by one pixel on each
            // side further down and only the Office2007 gradient uses these bounds.
            System.Drawing.Rectangle rectFirst = rect;
           
            GridEX grid =null;
            // `grid` stays null if any link in this chain is missing. Both grid-setting checks are
            // then skipped and only the theme flags decide the brush.
            if ( item != null && item.LayoutRow != null && item.LayoutRow.GridEXRow != null )
                grid=item.LayoutRow.GridEXRow.GridEX ;
            if (grid != null && grid.GroupRowVisualStyle == GroupRowVisualStyle.UseRowStyle)
                return base.GetBackBrush(rect, item, style, selected, focused);

            // Only the group header row and the expand box take the Outlook2003 brush. Other item
            // types, such as indents, fall through to the themed path.
            if (grid != null && grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                if (item.ItemType == LayoutItemType.GroupHeaderRow || item.ItemType == LayoutItemType.GroupExpandBox)
                {
                    GridEXFormatStyle tableStyle = grid.GetDefaultFormatStyle(item.LayoutRow.GridEXRow.Table);
                    GridEXFormatStyle rowStyle = tableStyle.Merge(item.LayoutRow.GridEXRow.RowStyle );                                        
                    return rowStyle.GetBackBrush(rect);
                }

            if (ds.IsThemed || ds.UseThemes)
            {
                System.Drawing.Color color1;
                System.Drawing.Color color2;

                if (ds.UseThemes)
                {
                    color1 = ds.ColorTable.GetColor(GridColors.GroupRow);
                    color2 = ds.ColorTable.GetColor(GridColors.GroupRowGradient);
                }
                else
                {
                    color1 = style.GetBackColor();
                    // With no gradient colour set, the style's back colour becomes the end colour
                    // and the start colour is JNSCK.Blend of white and that colour at 0.75f.
                    if (style.GetBackColorGradient().IsEmpty)
                    {
                        color2 = style.GetBackColor();
                        color1 = JNSCK.Blend(Color.White, color2, 0.75f);
                    }
                    else
                        color2 = style.GetBackColorGradient();
                }

                // For example, (10, 20, 100, 18) becomes (9, 19, 102, 20). This is the area used
                // by the horizontal gradient.
                rect = System.Drawing.Rectangle.Inflate(rect, 1, 1);

                Brush brush;

                if (ds.VisualStyle == VisualStyle.Office2007)
                {
                    // In Office2007 the indent cell is filled with the gradient's end colour.
                    // Other items get a vertical gradient (angle 90) over the original bounds,
                    // grown by one pixel at the top and bottom.
                    if (item.ItemType == LayoutItemType.GroupIndent)
                        brush = new SolidBrush(color2);
                    else
                    {
                        rectFirst.Inflate(0, 1);
                        brush = new LinearGradientBrush(rectFirst, color1, color2, 90);
                    }
                }
                else
                    brush = new LinearGradientBrush(rect, color1, color2, 0F);

                return brush;
            }

            return base.GetBackBrush(rect, item, style, selected, focused);
        }

        /// <summary>
        /// Paints no adornments.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rect.</param>
        internal override void PaintAddornments(System.Drawing.Graphics g, LayoutItem item, GridEXFormatStyle style, System.Drawing.Rectangle rect)
        {
        }

        // A group's expand box is drawn on the group row's ground: arrows in the VS2010 and Office 2010 styles, the
        // themed box image in an Office or themed style, else a classic box with its minus, and its plus when the
        // group is collapsed. (003's group expand-box painter, JNSX, stands on a base class no part holds.)
        internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (item.ItemType != LayoutItemType.GroupExpandBox)
            {
                base.PaintForeground(g, item, style, rect, selected, focused);
                return;
            }
            // Nothing is drawn for an empty area or when the layout item has no grid row to read
            // the expanded state from.
            if (this.ZeroSize(rect) || item.LayoutRow == null || item.LayoutRow.GridEXRow == null)
                return;
            bool expanded = item.LayoutRow.GridEXRow.Expanded;
            // When printing with PrintCollapsedRows set, the box is always drawn in its expanded
            // state.
            if (owner.IsPrinting() && owner.PrintDocument != null && owner.PrintDocument.PrintCollapsedRows)
                expanded = true;
            if (ds.VisualStyle == VisualStyle.VS2010 || ds.VisualStyle == VisualStyle.Office2010)
            {
                // `rect` is a struct passed by value, so this 4-pixel shift leaves the caller's
                // rectangle unchanged.
                rect.X += 4;
                ExpandBoxPainter.PaintArrow(g, rect, expanded, item.Hot);
                return;
            }
            // While printing, the themed image is skipped and the classic box below is drawn
            // instead. The image is centred with integer division: a width of 20 and an image
            // width of 9 give an offset of 5.
            if ((ds.IsOfficeStyle || ds.UseThemes) && !owner.IsPrinting())
            {
                using (Image image = ExpandBoxPainter.CreateExpandBoxImage(ds, expanded))
                    g.DrawImageUnscaled(image, rect.X + (rect.Width - image.Width) / 2, rect.Y + (rect.Height - image.Height) / 2);
                return;
            }
            // The 9x9 box is centred in the cell. For example, a cell of (0, 0, 20, 16) puts the
            // box at (5, 3).
            Rectangle box = new Rectangle(rect.X + (rect.Width - 9) / 2, rect.Y + (rect.Height - 9) / 2, 9, 9);
            g.FillRectangle(SystemBrushes.Window, box);
            // Width and height are reduced by 1 so the outline covers exactly 9 pixels.
            g.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            int middleX = box.X + box.Width / 2;
            int middleY = box.Y + box.Height / 2;
            // With the box at x 5 and y 3, middleY is 7 and the minus runs from x 7 to x 11. When
            // the group is collapsed, the vertical stroke turns it into a plus.
            g.DrawLine(SystemPens.WindowText, box.X + 2, middleY, box.Right - 3, middleY);
            if (!expanded)
                g.DrawLine(SystemPens.WindowText, middleX, box.Y + 2, middleX, box.Bottom - 3);
        }
    }
}
