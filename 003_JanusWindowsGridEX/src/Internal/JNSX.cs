/*
 * Paints the expand/collapse control in a group row's foreground, and only for rows with children.
 * The box style comes from the grid, with inherited values resolved by visual style. It is drawn
 * as a custom glyph, an arrow, one of two images prepared in the constructor, or a hand-drawn 14
 * by 14 box with a minus or plus. The constructor prepares either the image pair or a
 * HeaderItemPainter, and OnDispose releases the images.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;
    using Janus.Windows.Common;

    internal class JNSX : JNSW
    {
        /// <summary>
        /// The collapsed-row image is built with false as the last argument; its counterpart below
        /// uses true and is drawn for expanded rows.
        /// </summary>
        private Image _ExpandCollapseImage;
        private Image _ExpandCollapseImageExpanded;
        private HeaderItemPainter _ExpandCollapseControlStyle;
        /// <summary>
        /// When set, its back color fills the hand-drawn box; otherwise SystemColors.Control is
        /// used.
        /// </summary>
        internal GridEXFormatStyle _ExpandCollapseParentStyle;
        internal GridEXTable _ExpandCollapseTable;

        internal override void OnDispose()
        {
            if (_ExpandCollapseImage != null)
                _ExpandCollapseImage.Dispose();
            if (_ExpandCollapseImageExpanded != null)
                _ExpandCollapseImageExpanded.Dispose();
        }

        internal JNSX(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
            // Only one of the two resources is made. PaintForeground checks ge.a(),
            // gf.IsPrinting() and ge.cal again to pick the matching drawing path.
            if (ge.a() && !gf.IsPrinting())
            {
                _ExpandCollapseImage = JNSAF.a(ge.a(), false);
                _ExpandCollapseImageExpanded = JNSAF.a(ge.a(), true);
            }
            else if (ge.cal)
            {
                _ExpandCollapseControlStyle = new HeaderItemPainter(owner, drawingStyle);
            }
        }

        internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            GridEXRow row = item.LayoutRow.GridEXRow;
            GridEX grid = row.GridEX;
            if (grid != null &&
                grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                // The Outlook2003 style moves the glyph down. A height of 25 gives margin
                // (int)(24*0.33)=7, so Y grows by 7 and the height becomes 18.
                int margin = (int)((rect.Height - 1) * 0.33f);
                rect.Y += margin;
                rect.Height -= margin;
            }

            rect.Width += 1;
            // Classic stays in force when the row has no grid.
            ExpandBoxStyle expandBoxStyle = ExpandBoxStyle.Classic;
            Image treeCollapseGlyph = null;
            Image treeExpandGlyph = null;

            if (grid != null)
            {
                expandBoxStyle = grid.GroupExpandBoxStyle;
                // An inherited style becomes Arrows for VS2010 and Office2010 and Classic for
                // anything else.
                if (expandBoxStyle == ExpandBoxStyle.UseInheritValue)
                {
                    switch (ge.a())
                    {
                        case VisualStyle.VS2010:
                        case VisualStyle.Office2010:
                            expandBoxStyle = ExpandBoxStyle.Arrows;
                            break;
                        default:
                            expandBoxStyle = ExpandBoxStyle.Classic;
                            break;
                    }
                }
                if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph)
                {
                    treeExpandGlyph = grid.TreeExpandGlyph;
                    treeCollapseGlyph = grid.TreeCollapseGlyph;
                }
            }
            if (row.Children > 0)
            {
                // If the custom glyph for the current state is null, the chain falls past the
                // Arrows test to the image or hand-drawn box.
                if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph && treeCollapseGlyph != null && item.LayoutRow.GridEXRow.Expanded)
                {
                    // A glyph that fits is centered unscaled: a 9 by 9 glyph in a 20 by 16 rect
                    // lands at offset (5,3) by integer division. A larger glyph is stretched to
                    // fill the rect.
                    if (rect.Width >= treeCollapseGlyph.Width &&
                        rect.Height >= treeCollapseGlyph.Height)
                    {
                        Rectangle rcGlyph = new Rectangle(rect.X + (rect.Width - treeCollapseGlyph.Width) / 2, rect.Y + (rect.Height - treeCollapseGlyph.Height) / 2,
                            treeCollapseGlyph.Width, treeCollapseGlyph.Height);
                        g.DrawImageUnscaled(treeCollapseGlyph, rcGlyph);
                    }
                    else
                        g.DrawImage(treeCollapseGlyph, rect);
                }
                else if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph && treeExpandGlyph != null && !item.LayoutRow.GridEXRow.Expanded)
                {
                    if (rect.Width >= treeExpandGlyph.Width &&
                        rect.Height >= treeExpandGlyph.Height)
                    {
                        Rectangle rcGlyph = new Rectangle(rect.X + (rect.Width - treeExpandGlyph.Width) / 2, rect.Y + (rect.Height - treeExpandGlyph.Height) / 2,
                            treeExpandGlyph.Width, treeExpandGlyph.Height);
                        g.DrawImageUnscaled(treeExpandGlyph, rcGlyph);
                    }
                    else
                        g.DrawImage(treeExpandGlyph, rect);
                }
                else if (expandBoxStyle == ExpandBoxStyle.Arrows)
                {
                    // The arrow is moved four pixels right before drawing.
                    rect.X += 4;
                    JNSAF.a(g, rect, item.LayoutRow.GridEXRow.Expanded, item.Hot);
                }
                else if (ge.a() && !gf.IsPrinting())
                {
                    if (item.LayoutRow.GridEXRow.Expanded)
                    {
                        // A missing image leaves the cell blank rather than falling back to the
                        // hand-drawn box.
                        if (_ExpandCollapseImageExpanded != null)
                            g.DrawImageUnscaled(_ExpandCollapseImageExpanded,
                                rect.X + (rect.Width - _ExpandCollapseImageExpanded.Width) / 2,
                                rect.Y + (rect.Height - _ExpandCollapseImageExpanded.Height) / 2);
                    }
                    else
                    {
                        if (_ExpandCollapseImage != null)
                            g.DrawImageUnscaled(_ExpandCollapseImage,
                                rect.X + (rect.Width - _ExpandCollapseImage.Width) / 2,
                                rect.Y + (rect.Height - _ExpandCollapseImage.Height) / 2);
                    }
                }
                else
                {
                    bool Expanded = item.LayoutRow.GridEXRow.Expanded;

                    Size expandSize = new Size(14, 14);
                    // The box is centered in the cell with integer division, in the same way as
                    // the custom glyphs.
                    rect = new Rectangle(new Point(rect.X + (rect.Width - expandSize.Width) / 2, rect.Y + (rect.Height - expandSize.Height) / 2), expandSize);
                    if (ge.cal)
                    {
                        _ExpandCollapseControlStyle.PaintBackground(g, item, style, rect, false, false);
                        _ExpandCollapseControlStyle.PaintAddornments(g, item, style, rect);
                    }
                    else
                    {
                        Color backColor = Color.Empty;
                        if (_ExpandCollapseParentStyle != null)
                            backColor = _ExpandCollapseParentStyle.GetBackColor();
                        // Empty here means neither the parent style nor its back color was set.
                        if (backColor.IsEmpty)
                            backColor = SystemColors.Control;
                        Brush b = new SolidBrush(backColor);
                        g.FillRectangle(b, rect);
                        b.Dispose();

                        if (gf.IsPrinting())
                        {
                            Pen myPen = new Pen(JNSCK.Blend(style.GetBackColor(), Color.Black, 0.5f));
                            JNSCK.DrawBackground(g, myPen, rect);
                            myPen.Dispose();

                            // When collapsed rows are printed, only the minus is drawn, marking
                            // the group as expanded.
                            if (gf.PrintDocument.PrintCollapsedRows)
                                Expanded = true;
                        }
                        else
                            JNSO.a(g, rect, Appearance.RaisedLight, backColor);
                    }
                    // Shrinking by 4 on each side and then by 2 turns a 14 by 14 box at (0,0) into
                    // (4,4,4,4). The minus runs from (4,6) to (8,6); for a collapsed row the plus
                    // bar runs from (6,4) to (6,8).
                    rect.Inflate(-4, -4);
                    rect.Width -=2;
                    rect.Height -=2;
                    g.DrawLine(Pens.Black, rect.X, rect.Y + rect.Height / 2, rect.Right, rect.Y + rect.Height / 2);
                    if (!Expanded)
                        g.DrawLine(Pens.Black, rect.X + rect.Width / 2, rect.Y, rect.X + rect.Width / 2, rect.Bottom);
                }
            }
        }
    }
}
