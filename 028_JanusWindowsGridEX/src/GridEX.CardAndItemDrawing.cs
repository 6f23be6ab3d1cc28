/*
 * Paints the card view, the group-by box, connector lines, expand boxes, group indents, preview
 * rows and row headers, and keeps the control's own focus flag. DrawCard and the map-based
 * DrawGroupByBox walk a set of LayoutInfo items and pass each one to DrawLayoutInfo, which sends
 * it to a specialised painter according to its type. PrintLayoutInfo does the same dispatch for
 * printing, converting styles through GetPrintFormatStyle. Most painters stack GridEXFormatStyle
 * objects with GetFormatStyle and call ReleaseGdiObjects on the derived ones once drawing is done.
 * Where asf is set, several painters try themed drawing through asg first and fall back to plain
 * painting when that reports nothing drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;
namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl
    {
        /// <summary>
        /// Paints one card. It layers the table card style, the row's RowStyle and the row state
        /// style, fills the background, then draws every layout item of the card with a style
        /// chosen by item type, all under a clip to the card bounds. Last it draws a border when
        /// auh is set. Every derived style is released before returning, each only when it is a
        /// different object from the style it was built on.
        /// </summary>
        private void DrawCard(Graphics g, CardInfo card, GridEXFormatStyle formatStyle)
        {
            Rectangle cardBounds = this.ToClientBounds(card.GetCardBounds(), true);
            // A card that does not overlap arl is skipped before any style is built, so nothing
            // needs releasing on this path.
            if (Rectangle.Intersect(arl, cardBounds).IsEmpty)
                return;

            GridEXFormatStyle captionStyle;
            // The highlight-derived caption style is kept until the end of the method because the
            // plain selection border also takes its BackColor; it is released only there.
            if (card.GridEXRow.Selected)
            {
                captionStyle = formatStyle.GetFormatStyle(this.GetHighlightFormatStyle());
            }
            else
            {
                captionStyle = formatStyle;
            }
            // Style chain for the card body: table card style, then the row's RowStyle, then the
            // row's state style. Each later style is built on the one before it.
            GridEXFormatStyle tableFormatStyle = this.GetCardFormatStyle(arg, card.RowEntry.GetTableInfo().Table);
            GridEXFormatStyle headerBaseStyle = this.GetBaseFormatStyle(card.RowEntry.GetTableInfo().Table);
            GridEXFormatStyle rowFormatStyle = tableFormatStyle.GetFormatStyle(card.GridEXRow.RowStyle);
            GridEXFormatStyle cardFormatStyle = rowFormatStyle.GetFormatStyle(card.GridEXRow.GetStateFormatStyle());

            // The background fill uses GetBackgroundBounds, while the clip below uses
            // GetCardBounds, so the two rectangles can differ.
            Rectangle r = this.ToClientBounds(card.GetBackgroundBounds(), true);
            Brush backgroundBrush = cardFormatStyle.GetGroundBrush(r);
            if (backgroundBrush != null)
            {
                g.FillRectangle(backgroundBrush, r);
            }

            r = this.ToClientBounds(card.GetCardBounds(), true);
            // Inflating by one pixel on each side makes room for the one-pixel selection border,
            // which is drawn at the same inflated bounds further down. Items still cannot paint
            // outside the card plus that margin. The previous clip is saved so it can be restored
            // at the end.
            r.Inflate(1, 1);
            Region clipRegion = new Region(r);
            Region oldClip = g.Clip;
            g.Clip = clipRegion;

            foreach (LayoutInfo info in card.LayoutInfos)
            {
                switch (info.Type)
                {
                    case LayoutItemType.CardHeader:
                        // Header styles are built on the table's base style rather than the card
                        // style. They are released only when GetFormatStyle returned a new object,
                        // so the shared base style keeps its GDI objects.
                        GridEXFormatStyle cardHeaderStyle = headerBaseStyle.GetFormatStyle(info.Column.HeaderStyle);
                        this.DrawLayoutInfo(g, info, cardHeaderStyle);
                        if (cardHeaderStyle != headerBaseStyle)
                            cardHeaderStyle.ReleaseGdiObjects();
                        break;
                    case LayoutItemType.CardCell:
                        if (info.Column != null)
                        {
                            GridEXFormatStyle linkStyle;
                            // Cell style chain: card style, then awq for link columns, then the
                            // column's CellStyle, then the cell state style, then the cell's own
                            // FormatStyle, and awp on top when IsCardFocused holds for this card.
                            // The release steps below run in reverse order, and each one fires
                            // only when a step produced a distinct object.
                            if (info.Column.ColumnType == ColumnType.Link)
                            {
                                linkStyle = cardFormatStyle.GetFormatStyle(awq);
                            }
                            else
                            {
                                linkStyle = cardFormatStyle;
                            }
                            GridEXFormatStyle cellStyle = linkStyle.GetFormatStyle(info.Column.CellStyle);
                            GridEXFormatStyle cellStateStyle = cellStyle.GetFormatStyle(card.GridEXRow.Cells[info.Column.CellIndex].GetStateFormatStyle());
                            GridEXFormatStyle cellFormatStyle = cellStateStyle.GetFormatStyle(card.GridEXRow.Cells[info.Column.CellIndex].FormatStyle);
                            GridEXFormatStyle finalStyle;
                            if (this.IsCardFocused(card.RowEntry))
                            {
                                finalStyle = cellFormatStyle.GetFormatStyle(awp);
                            }
                            else
                            {
                                finalStyle = cellFormatStyle;
                            }
                            this.DrawLayoutInfo(g, info, finalStyle);
                            if (finalStyle != cellFormatStyle)
                                finalStyle.ReleaseGdiObjects();
                            if (cellFormatStyle != cellStateStyle)
                                cellFormatStyle.ReleaseGdiObjects();
                            if (cellStateStyle != cellStyle)
                                cellStateStyle.ReleaseGdiObjects();
                            if (cellStyle != cardFormatStyle)
                                cellStyle.ReleaseGdiObjects();
                        }
                        else
                        {
                            // A card cell with no column is drawn with the card style unchanged.
                            this.DrawLayoutInfo(g, info, cardFormatStyle);
                        }
                        break;
                    case LayoutItemType.ExpandBox:
                        Rectangle expandBounds = this.GetLayoutInfoRectangle(info.GetBounds(), info.ClipBounds);
                        // The expand box gets the formatStyle passed into DrawCard, not the card
                        // chain.
                        this.DrawCardExpandBox(g, info, expandBounds, formatStyle);
                        break;
                    case LayoutItemType.CardCaption:
                        this.DrawLayoutInfo(g, info, captionStyle);
                        break;
                    default:
                        // Any other item type uses the table card style without the row layers.
                        this.DrawLayoutInfo(g, info, tableFormatStyle);
                        break;
                }
            }

            // The row and card layers are released only after the loop, because every item above
            // may have drawn with them.
            if (cardFormatStyle != rowFormatStyle)
            {
                cardFormatStyle.ReleaseGdiObjects();
                cardFormatStyle = null;
            }
            if (rowFormatStyle != tableFormatStyle)
            {
                rowFormatStyle.ReleaseGdiObjects();
                rowFormatStyle = null;
            }

            // When asf is set and cards are themed, only the left, bottom and right edges are
            // drawn, widened by one. For example, background bounds (10,20,100,50) become 101 by
            // 51, so the edges run at x=10, y=70 and x=110. Otherwise a full border in the caption
            // BackColor is drawn around the inflated card bounds.
            if (auh)
            {
                if (asf && base.IsThemedArea(ThemedArea.Cards))
                {
                    Pen borderPen = asg.GetBorderPen();
                    Rectangle borderBounds = this.ToClientBounds(card.GetBackgroundBounds(), true);
                    borderBounds.Width = borderBounds.Width + 1;
                    borderBounds.Height = borderBounds.Height + 1;
                    g.DrawLine(borderPen, borderBounds.Left, borderBounds.Bottom - 1, borderBounds.Left, borderBounds.Top);
                    g.DrawLine(borderPen, borderBounds.Left, borderBounds.Bottom - 1, borderBounds.Right - 1, borderBounds.Bottom - 1);
                    g.DrawLine(borderPen, borderBounds.Right - 1, borderBounds.Top, borderBounds.Right - 1, borderBounds.Bottom - 1);
                }
                else
                {
                    // This pen is created here and disposed right after use, unlike the pen from
                    // asg.
                    Pen selectionPen = new Pen(captionStyle.BackColor);
                    Rectangle selectionBounds = this.ToClientBounds(card.GetCardBounds(), true);
                    selectionBounds.Inflate(1, 1);
                    DrawingHelper.DrawBorder(g, selectionPen, selectionBounds);
                    selectionPen.Dispose();
                    selectionPen = null;
                }
            }
            if (captionStyle != formatStyle)
                captionStyle.ReleaseGdiObjects();

            // Restoring the old clip after the border means the border itself was still limited to
            // the inflated card bounds.
            g.Clip = oldClip;
            clipRegion.Dispose();
            clipRegion = null;
        }

        /// <summary>
        /// On the first focus, ase is set and base.OnGotFocus runs. If atw exists and is not
        /// focused, its editor is focused while asd is held true. The current row is then reported
        /// again and the grid repainted, so focus-dependent styles such as axd and awp are redrawn.
        /// When ase is already set, focus is only handed back to the editor, with no repaint.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (!this.ase)
            {
                this.ase = true;

                base.OnGotFocus(e);
                               
                if (this.atw != null && !this.atw.Focused)
                {
                    this.asd = true;
                    this.atw.FocusEditor();
                    this.asd = false;
                }
                this.OnCurrentRowChanged(this.atq);
                this.InvalidateGrid();
            }
            else
            {
                if (this.atw != null)
                {
                    this.asd = true;
                    this.atw.FocusEditor();
                    this.asd = false;
                }
            }
        }
        /// <summary>
        /// Returns ase rather than the window's real focus state. The grid therefore keeps
        /// reporting Focused while focus sits in one of its child controls, because OnLostFocus
        /// clears ase only when ContainsFocus is false.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return this.ase;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Focus moving into a child editor keeps ContainsFocus true, so ase stays set and no
            // repaint happens. Only leaving the control and all its children clears the flag.
            if (!this.ContainsFocus)
            {
                this.ase = false;

                base.OnLostFocus(e);

                OnCurrentRowChanged(this.atq);
                this.InvalidateGrid();
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour and only forwards the event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave (e);
        }
        /// <summary>
        /// Fills the group-by box with a vertical gradient, since an angle of 90 degrees runs top
        /// to bottom. It starts from a colour halfway between asg.StartColor and asg.BaseColor, as
        /// given by GetLightColor with 0.5, and ends at BaseColor. It returns false when asg is
        /// null or GroupByBox is not in ThemedAreas, so the caller falls back to its own painting.
        /// </summary>
        private bool DrawTitleBackground(Graphics g, Rectangle r)
        {
            if (asg == null)
                return false;
            if ((this.ThemedAreas & ThemedArea.GroupByBox) == 0)
                return false;

            Brush backgroundBrush = new LinearGradientBrush(
                             r,
                             DrawingHelper.GetLightColor(asg.StartColor, asg.BaseColor, 0.5f),
                             asg.BaseColor, 90.0f);
            g.FillRectangle(backgroundBrush, r);
            backgroundBrush.Dispose();
            return true;
        }
        /// <summary>
        /// The group-by box band is a strip across the top of the client area, arz pixels high. It
        /// is Rectangle.Empty when atc is false or arz is below 1, and callers use IsEmpty to skip
        /// painting.
        /// </summary>
        private Rectangle GroupByBoxRectangle
        {
            get
            {
                if (!this.atc || this.arz < 1)
                {
                    return Rectangle.Empty;
                }
                Rectangle r = this.ClientRectangle;
                r.Height = this.arz;
                return r;
            }
        }
        /// <summary>
        /// Paints only the background of the group-by box. The themed gradient is tried first. Next
        /// comes the DrawGridArea event, when awk includes GroupByBoxBackground and the call is not
        /// for a mouse-down redraw; a handler that sets Handled stops the default fill. Otherwise
        /// the group-by box style brush is used, and that style is released afterwards.
        /// </summary>
        internal void DrawGroupByBox(Graphics g, bool onMouseDown)
        {
            Rectangle r = GroupByBoxRectangle;
            if (r.IsEmpty)
                return;
            
            if (Rectangle.Intersect(this.arl, r).IsEmpty)
                return;
            if (this.asf && DrawTitleBackground(g, r))
                return;
            GridEXFormatStyle groupByBoxStyle = this.GetGroupByBoxFormatStyle();
            if (!onMouseDown && ((this.awk & GridEXOwnerDrawnArea.GroupByBoxBackground) != 0))
            {
                DrawGridAreaEventArgs e = new DrawGridAreaEventArgs(g, r, groupByBoxStyle, this, OwnerDrawnArea.GroupByBoxBackground);
                this.OnDrawGridArea(e);
                if (e.Handled == true)
                    return;
            }
            Brush gbbBrush = groupByBoxStyle.GetGroundBrush(r);

            if (gbbBrush != null)
            {
                g.FillRectangle(gbbBrush, r);
            }
            groupByBoxStyle.ReleaseGdiObjects();            
        }

        /// <summary>
        /// Paints the items of the group-by box from a precomputed map. The band width comes from
        /// the client area, while its height and Y come from the map. Table-level entries, both
        /// GroupByBoxInfo and GroupByBoxTableHeader, use the group-by box info style. Grouped
        /// column headers layer the column's HeaderStyle on the table style.
        /// </summary>
        private void DrawGroupByBox(Graphics g, GroupByBoxBounds groupByBoxMap)
        {
            GridEXFormatStyle tableFormatStyle;
            Rectangle r = this.ClientRectangle;
            r.Height = groupByBoxMap.GroupByBoxHeight;
            r.Y = groupByBoxMap.Bounds.Y;
            if (Rectangle.Intersect(this.arl, r).IsEmpty)
                return;
            foreach (LayoutInfo info in groupByBoxMap.LayoutInfos)
            {
                if (info.Type == LayoutItemType.GroupByBoxInfo)
                {
                    tableFormatStyle = this.GetGroupByBoxInfoFormatStyle(info.GetTable());
                    DrawLayoutInfo(g, info, tableFormatStyle);
                    tableFormatStyle.ReleaseGdiObjects();
                }
                else if (info.Type == LayoutItemType.GroupByBoxHeader)
                {
                    tableFormatStyle = this.GetFormatStyle(info.GetTable());
                    GridEXFormatStyle ColumnHeaderStyle = tableFormatStyle.GetFormatStyle(info.Group.Column.HeaderStyle);
                    DrawLayoutInfo(g, info, ColumnHeaderStyle);
                    tableFormatStyle.ReleaseGdiObjects();
                    ColumnHeaderStyle.ReleaseGdiObjects();
                }
                else if (info.Type == LayoutItemType.GroupByBoxConnector)
                {
                    Rectangle r2 = GetLayoutInfoRectangle(info.GetBounds(), info.ClipBounds);
                    // Passing Rectangle.Empty makes DrawConnector join the lines at the centre of
                    // the item bounds.
                    DrawConnector(g, info, r2, Rectangle.Empty);
                }
                else if (info.Type == LayoutItemType.GroupByBoxTableHeader)
                {
                    tableFormatStyle = this.GetGroupByBoxInfoFormatStyle(info.GetTable());
                    DrawLayoutInfo(g, info, tableFormatStyle);
                    tableFormatStyle.ReleaseGdiObjects();
                }
            }
        }

        /// <summary>
        /// Draws the connector lines and borders of a <see cref="LayoutInfo"/> box.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> object to draw on.</param>
        /// <param name="info"><see cref="LayoutInfo"/> to draw.</param>
        /// <param name="r">Bounds of the LayoutInfo.</param>
        /// <param name="r2">Connector bounds</param>
        private void DrawConnector(Graphics g, LayoutInfo info, Rectangle r, Rectangle r2)
        {
            // Group-by box connectors always use SystemPens.WindowFrame. All other connectors use
            // the grid's connector pen.
            Pen p;
            if (info.Type == LayoutItemType.GroupByBoxConnector)
            {
                p = SystemPens.WindowFrame;
            }
            else
            {
                p = this.GetConnectorLinesPen();
            }
            
            // An empty r2 becomes a zero-size point at the centre of r, so lines from each side
            // meet there. For example, r = (0,0,20,18) gives an 8 by 8 box at (6,5), which is then
            // moved to its centre (10,9) with size 0.
            if (r2.IsEmpty)
            {
                r2 = new Rectangle(0, 0, 8, 8);
                r2.X = r.X + (r.Width - r2.Width) / 2;
                r2.Y = r.Y + (r.Height - r2.Height) / 2;
                r2.X = r2.X + r2.Width / 2;
                r2.Y = r2.Y + r2.Height / 2;
                r2.Width = 0;
                r2.Height = 0;
            }

            // The connector lines are drawn only when ati is set. The borders at the end of the
            // method are drawn either way.
            if (this.ati)
            {
                if ((info.ConnectorDrawBorders & BorderFlags.ConnectorLeft) != 0)
                {
                    // In right-to-left layout the left and right flags swap sides, so the line for
                    // ConnectorLeft runs from r2 to the right edge of r.
                    if (RightToLeft == RightToLeft.No)
                    {
                        g.DrawLine(p, r.Left, r2.Top + r2.Height / 2, r2.Left - 1, r2.Top + r2.Height / 2);
                    }
                    else
                    {
                        g.DrawLine(p, r2.Right, r2.Top + r2.Height / 2, r.Right, r2.Top + r2.Height / 2);
                    }
                }
                if ((info.ConnectorDrawBorders & BorderFlags.ConnectorTop) != 0)
                {
                    // For group-by box connectors the vertical line starts ConnectorHeight below
                    // the top of the item rather than at its top.
                    if (info.Type == LayoutItemType.GroupByBoxConnector)
                    {
                        g.DrawLine(p, r2.Left + r2.Width / 2, r.Top + info.ConnectorHeight, r2.Left + r2.Width / 2, r2.Top - 1);
                    }
                    else
                    {
                        g.DrawLine(p, r2.Left + r2.Width / 2, r.Top, r2.Left + r2.Width / 2, r2.Top - 1);
                    }
                }
                if ((info.ConnectorDrawBorders & BorderFlags.ConnectorRight) != 0)
                {
                    if (RightToLeft == RightToLeft.No)
                    {
                        g.DrawLine(p, r2.Right, r2.Top + r2.Height / 2, r.Right, r2.Top + r2.Height / 2);
                    }
                    else
                    {
                        g.DrawLine(p, r.Left, r2.Top + r2.Height / 2, r2.Left - 1, r2.Top + r2.Height / 2);
                    }
                }
                if ((info.ConnectorDrawBorders & BorderFlags.ConnectorBottom) != 0)
                {
                    g.DrawLine(p, r2.Left + r2.Width / 2, r2.Bottom, r2.Left + r2.Width / 2, r.Bottom);
                }
            }

            // The item's borders are drawn last, with the themed border pen when asf is set and
            // otherwise with the item's own style pen.
            if (this.asf)
            {
                this.DrawBorderPrimitives(g, r, info.ConnectorDrawBorders, this.asg.GetBorderPen());
                return;
            }
            this.DrawBorderPrimitives(g, r, info.ConnectorDrawBorders, info.GetStyleInfo().GetBorderPen());
        }
        private void DrawCardExpandBox(Graphics g, LayoutInfo info, Rectangle plusMinus, GridEXFormatStyle myExpandBoxStyle)
        {            
            // The themed expand button is drawn when asf is set and cards are themed, and a true
            // result ends the method. Otherwise the box is painted by hand.
            if (this.asf
                && base.IsThemedArea(ThemedArea.Cards)
                && this.asg.DrawExpandButton(g, plusMinus, info.Owner.GridEXRow.Selected, info.Owner.GridEXRow.GetCardState().IsExpanded(), info.IsPressed))
                return;

            // The glyph square is 4 pixels shorter than the bounds height and centred. A
            // 16-pixel-high box gives 12 by 12, offset 2 from the top.
            Rectangle r2 = new Rectangle(0, 0, plusMinus.Height - 4, plusMinus.Height - 4);
            r2.X = plusMinus.X + (plusMinus.Width - r2.Width) / 2;
            r2.Y = plusMinus.Y + (plusMinus.Height - r2.Height) / 2;
            GridEXFormatStyle plusMinusFormatStyle = myExpandBoxStyle;
            // axd is layered on the given style only when the row is selected and ase is set.
            if (info.Owner.GridEXRow.Selected && ase)
                plusMinusFormatStyle = myExpandBoxStyle.GetFormatStyle(axd);
            Brush backgroundBrush = plusMinusFormatStyle.GetGroundBrush(r2);
            if (backgroundBrush != null)
            {
                g.FillRectangle(backgroundBrush, r2);
            }
            if (info.IsPressed)
            {
                // When pressed, a raised border is drawn and r2 is replaced by the rectangle
                // DrawButtonBorder returns, so the glyph goes inside it.
                r2 = DrawingHelper.DrawButtonBorder(g, this.BorderColors, r2, Janus.Windows.GridEX.BorderStyle.RaisedLight3D);
            }
            // The glyph index follows the card's expansion state: 3 when collapsed, 4 when
            // expanded.
            if (!info.Owner.GridEXRow.GetCardState().IsExpanded())
            {
                ThemePainter.DrawGlyph(g, this.GetGlyph(3), r2, plusMinusFormatStyle.ForeColor);
            }
            else
            {
                ThemePainter.DrawGlyph(g, this.GetGlyph(4), r2, plusMinusFormatStyle.ForeColor);
            }
        }

        private void DrawGroupExpandBox(Graphics g, LayoutInfo info, Rectangle bounds, bool useSelection, bool drawAsExpanded)
        {
            // The indent background is drawn first, so the box is painted over it.
            this.DrawGroupIndent(g, info, bounds, useSelection, drawAsExpanded);
            GridEXFormatStyle tableFormatStyle = this.GetBaseFormatStyle(info.Group.Table);
            GridEXFormatStyle columnFormatStyle = this.GetFormatStyle(info.GetTable());
            // When arm is set, both styles are converted through GetPrintFormatStyle before use.
            if (arm != null)
            {
                columnFormatStyle = columnFormatStyle.GetPrintFormatStyle(arm);
                tableFormatStyle = tableFormatStyle.GetPrintFormatStyle(arm);
            }

            if (asf)
            {
                // Themed path: a 14 by 14 square centred in the bounds. If the theme draws the
                // button, the square shrinks by 4 on each side to 6 by 6 and then to 5 by 5. A
                // horizontal stroke goes through its middle, and a vertical one is added unless
                // the row is expanded or drawAsExpanded is set.
                Rectangle plusMinusButtonRectangle = new Rectangle(0, 0, 14, 14);
                plusMinusButtonRectangle.X = bounds.X + (bounds.Width - plusMinusButtonRectangle.Width) / 2;
                plusMinusButtonRectangle.Y = bounds.Y + (bounds.Height - plusMinusButtonRectangle.Height) / 2;

                if (this.DrawThemedLayoutInfo(g, plusMinusButtonRectangle, info, columnFormatStyle))
                {
                    // Offset square
                    plusMinusButtonRectangle.Inflate(-4, -4);
                    plusMinusButtonRectangle.Width = plusMinusButtonRectangle.Width - 1;
                    plusMinusButtonRectangle.Height = plusMinusButtonRectangle.Height - 1;
                    g.DrawLine(SystemPens.ControlText, plusMinusButtonRectangle.Left, plusMinusButtonRectangle.Top + plusMinusButtonRectangle.Height / 2, plusMinusButtonRectangle.Right - 1, plusMinusButtonRectangle.Top + plusMinusButtonRectangle.Height / 2);
                    if (!info.Owner.GridEXRow.Expanded && !drawAsExpanded)
                    {
                        g.DrawLine(SystemPens.ControlText, plusMinusButtonRectangle.Left + plusMinusButtonRectangle.Width / 2, plusMinusButtonRectangle.Top, plusMinusButtonRectangle.Left + plusMinusButtonRectangle.Width / 2, plusMinusButtonRectangle.Bottom - 1);
                    }

                    // Release objects
                    columnFormatStyle.ReleaseGdiObjects();
                    tableFormatStyle.ReleaseGdiObjects();

                    return;
                }
            }

            // The centre strokes use the column style's ForeColor. Flat appearance passes the
            // light line pen for the box outline, while every other appearance passes null and
            // gets a raised button border instead.
            Pen linePen = new Pen(columnFormatStyle.ForeColor);
            if (columnFormatStyle.Appearance == Janus.Windows.GridEX.Appearance.Flat)
            {
                DrawPlusMinusBorder(g, info, Janus.Windows.GridEX.Appearance.Flat, tableFormatStyle, bounds, drawAsExpanded, base.GetLightLinePen(), linePen);
            }
            else
            {
                DrawPlusMinusBorder(g, info, Janus.Windows.GridEX.Appearance.RaisedLight, tableFormatStyle, bounds, drawAsExpanded, null, linePen);
            }
            linePen.Dispose();
            columnFormatStyle.ReleaseGdiObjects();
            tableFormatStyle.ReleaseGdiObjects();
        }

        /// <summary>
        /// Fills a group indent cell. An owner-drawn result ends the work after the borders are
        /// drawn with the themed pen. Otherwise the style layers are table base style, the group
        /// column's GroupRowStyle, the group row's RowStyle and the group row's state style. The
        /// highlight is added only for selected GroupExpandBox items when useSelection is true.
        /// </summary>
        private void DrawGroupIndent(Graphics g, LayoutInfo info, Rectangle bounds, bool useSelection, bool drawAsExpanded)
        {
            if (this.DrawOwnerDrawnLayoutInfo(g, info, (GridEXFormatStyle)null, bounds))
            {
                this.DrawBorderPrimitives(g, bounds, info.ConnectorDrawBorders, asg.GetBorderPen());
                return;
            }
            GridEXFormatStyle tableFormatStyle = this.GetBaseFormatStyle(info.Group.Table);
            GridEXRow groupRow = this.GetGroupRow(info.GetRow());
            GridEXFormatStyle groupFormatStyle = tableFormatStyle.GetFormatStyle(info.Group.Column.GroupRowStyle);
            GridEXFormatStyle rowFormatStyle, stateFormatStyle;
            // Without a group row both layers fall back to the group style itself.
            if (groupRow != null)
            {
                rowFormatStyle = groupFormatStyle.GetFormatStyle(groupRow.RowStyle);
                stateFormatStyle = rowFormatStyle.GetFormatStyle(groupRow.GetStateFormatStyle());
            }
            else
            {
                rowFormatStyle = groupFormatStyle;
                stateFormatStyle = groupFormatStyle;
            }
            GridEXFormatStyle indentFormatStyle;
            if (useSelection && info.Type == LayoutItemType.GroupExpandBox && info.Owner.GridEXRow.Selected)
            {
                indentFormatStyle = stateFormatStyle.GetFormatStyle(this.GetHighlightFormatStyle());
            }
            else
            {
                indentFormatStyle = stateFormatStyle;
            }
            // DrawBorderPrimitives returns the rectangle left after the borders, and the fill uses
            // it so it does not paint over the border lines.
            bounds = this.DrawBorderPrimitives(g, bounds, info.ConnectorDrawBorders, info.GetStyleInfo().GetBorderPen());
            if (arm != null)
            {
                indentFormatStyle = indentFormatStyle.GetPrintFormatStyle(arm);
            }
            // The background brush and the background image, drawn at full alpha 255, are both
            // skipped when CanDrawCellBackground is false.
            if (CanDrawCellBackground())
            {
                Brush backgroundBrush = indentFormatStyle.GetGroundBrush(bounds);
                if (backgroundBrush != null)
                {
                    g.FillRectangle(backgroundBrush, bounds);
                }
                if (indentFormatStyle.BackgroundImage != null)
                {
                    DrawingHelper.DrawBackgroundImage(g, indentFormatStyle.BackgroundImage, indentFormatStyle.BackgroundImageDrawMode, bounds, bounds, 255, AlphaMode.Opaque);
                }
            }
            indentFormatStyle.ReleaseGdiObjects();
            stateFormatStyle.ReleaseGdiObjects();
            rowFormatStyle.ReleaseGdiObjects();
            groupFormatStyle.ReleaseGdiObjects();
            tableFormatStyle.ReleaseGdiObjects();
        }

        /// <summary>
        /// Returns true when arm is null or when arm.PrintCellBackground is set.
        /// </summary>
        private bool CanDrawCellBackground()
        {
            if (arm == null || arm.PrintCellBackground)
                return true;
            return false;
        }

        /// <summary>
        /// Themed tree glyph for an expand box. It returns false, so the caller draws a plain box,
        /// unless asf is set, TreeGliphs is themed and asg actually draws the glyph. The glyph
        /// counts as expanded when the row is expanded or forceExpanded is set.
        /// </summary>
        private bool DrawTreeGlyphs(Graphics g, LayoutInfo info, Rectangle bounds, bool forceExpanded)
        {
            if (!this.asf)
                return false;

            if (!base.IsThemedArea(ThemedArea.TreeGliphs))
                return false;

            // A 9 by 9 square centred in the bounds. After drawing, it grows to 10 by 10 so
            // connector lines stop at the glyph's edge instead of crossing it.
            Rectangle r2 = new Rectangle(0, 0, 9, 9);
            r2.X = bounds.X + (bounds.Width - r2.Width) / 2;
            r2.Y = bounds.Y + (bounds.Height - r2.Height) / 2;

            if (this.asg.DrawTreeGlyph(g, r2, info.IsPressed, info.Owner.GridEXRow.Expanded || forceExpanded))
            {
                r2.Width = r2.Width + 1;
                r2.Height = r2.Height + 1;
                DrawConnector(g, info, bounds, r2);
                DrawBorderPrimitives(g, bounds, info.ConnectorDrawBorders, this.asg.GetBorderPen());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws a plus/minus box and, for ExpandBox items, the connector lines around it. An 8 by
        /// 8 box is used by default. GroupExpandBox uses 11 by 11 when raised and 10 by 10 when
        /// flat. The box is centred in plusMinusBounds, filled when a style is given and
        /// backgrounds are allowed, and then outlined.
        /// </summary>
        private void DrawPlusMinusBorder(Graphics g, LayoutInfo info, Appearance appearance, GridEXFormatStyle formatStyle, Rectangle plusMinusBounds, bool drawAsExpanded, Pen linePen, Pen squareCenterPen)
        {
            // A null linePen falls back to the primary lines pen.
            if (linePen == null)
                linePen = GetPrimaryLinesPen();
            Rectangle plusMinusRect = new Rectangle(0, 0, 8, 8);
            if (info.Type == LayoutItemType.GroupExpandBox)
            {
                if (appearance != Janus.Windows.GridEX.Appearance.Flat)
                    plusMinusRect = new Rectangle(0, 0, 11, 11);
                else
                    plusMinusRect = new Rectangle(0, 0, 10, 10);
            }
            plusMinusRect.X = plusMinusBounds.X + (plusMinusBounds.Width - plusMinusRect.Width) / 2;
            plusMinusRect.Y = plusMinusBounds.Y + (plusMinusBounds.Height - plusMinusRect.Height) / 2;

            if (formatStyle != null && CanDrawCellBackground())
            {
                Brush backgroundBrush = null;
                backgroundBrush = formatStyle.GetGroundBrush(plusMinusRect);

                if (backgroundBrush != null)
                {
                    g.FillRectangle(backgroundBrush, plusMinusRect);
                }
            }
            Janus.Windows.GridEX.Appearance appearanceCopy = appearance;
            switch (appearanceCopy)
            {
                // For a raised appearance the box grows by one before DrawButtonBorder. For the
                // default case, DrawRectangle already covers one extra pixel, and the size is
                // bumped afterwards to match.
                case Janus.Windows.GridEX.Appearance.RaisedLight:
                    plusMinusRect.Width = plusMinusRect.Width + 1;
                    plusMinusRect.Height = plusMinusRect.Height + 1;
                    DrawButtonBorder(g, plusMinusRect, appearance, BorderFlags.All, info);
                    break;
                default:
                    g.DrawRectangle(linePen, plusMinusRect);
                    plusMinusRect.Width = plusMinusRect.Width + 1;
                    plusMinusRect.Height = plusMinusRect.Height + 1;
                    break;
            }
            // Inset for the centre strokes. A raised group box goes from 12 by 12 to 6 by 6 and
            // then to 5 by 5. Flat boxes inset by 2, so an 8 by 8 expand box, bumped to 9 by 9,
            // becomes 5 by 5 with the horizontal stroke at Top+2.
            if (info.Type == LayoutItemType.GroupExpandBox && appearance != Janus.Windows.GridEX.Appearance.Flat)
            {
                plusMinusRect.Inflate(-3, -3);
                if (appearance != Janus.Windows.GridEX.Appearance.Flat)
                {
                    plusMinusRect.Width = plusMinusRect.Width - 1;
                    plusMinusRect.Height = plusMinusRect.Height - 1;
                }
            }
            else
            {
                plusMinusRect.Inflate(-2, -2);
            }

            g.DrawLine(squareCenterPen, plusMinusRect.Left, plusMinusRect.Top + plusMinusRect.Height / 2, plusMinusRect.Right - 1, plusMinusRect.Top + plusMinusRect.Height / 2);
            // The vertical stroke, which makes the plus, is drawn only when the row is collapsed
            // and drawAsExpanded is false.
            if (!info.Owner.GridEXRow.Expanded && !drawAsExpanded)
            {
                g.DrawLine(squareCenterPen, plusMinusRect.Left + plusMinusRect.Width / 2, plusMinusRect.Top, plusMinusRect.Left + plusMinusRect.Width / 2, plusMinusRect.Bottom - 1);
            }
            // The inset is undone to 9 by 9 so the connector lines end at the outside of the box.
            if (info.Type == LayoutItemType.ExpandBox)
            {
                plusMinusRect.Inflate(2, 2);
                DrawConnector(g, info, plusMinusBounds, plusMinusRect);
            }
        }

        /// <summary>
        /// Works out the item's drawing rectangle from its bounds and ClipBounds with
        /// GetLayoutInfoRectangle, then uses the four-argument overload.
        /// </summary>
        private void DrawLayoutInfo(Graphics g, LayoutInfo info, GridEXFormatStyle formatStyle)
        {
            this.DrawLayoutInfo(g, info, formatStyle, this.GetLayoutInfoRectangle(info.GetBounds(), info.ClipBounds));
        }

        /// <summary>
        /// Themed card caption. It returns false without drawing when cards are not themed, so the
        /// caller falls back to plain drawing. The caption text is offset by the width of the
        /// caption image, when present, and right-to-left is applied both through the string format
        /// and as a flag to asg. It releases the combined style when distinct, and also releases
        /// the captionStyle passed in.
        /// </summary>
        private bool DrawCardCaption(Graphics g, LayoutInfo info, GridEXFormatStyle formatStyle, GridEXFormatStyle captionStyle, Rectangle bounds)
        {
            if (!base.IsThemedArea(ThemedArea.Cards))
                return false;

            int imageWidth = 0;
            if (((CardInfo)info.Owner).CaptionInfo != null)
            {
                imageWidth = ((CardInfo)info.Owner).CaptionInfo.ImageBounds.Width;
            }
            GridEXFormatStyle captionFormatStyle = formatStyle.GetFormatStyle(captionStyle);
            StringFormat stringFormat = info.GetStringFormat(captionFormatStyle);
            if (RightToLeft == RightToLeft.Yes)
            {
                stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            bool drawn = this.asg.DrawCardCaption(g, bounds, captionFormatStyle.GetFont(Font), info.GetText(), info.Owner.GridEXRow.Selected, info.CaptionState, stringFormat, aum, imageWidth, captionStyle != null ? captionStyle.GetThemeStyle() : null, RightToLeft == RightToLeft.Yes);
            if (captionFormatStyle != formatStyle)
                captionFormatStyle.ReleaseGdiObjects();
            if (captionStyle != null)
                captionStyle.ReleaseGdiObjects();
            return drawn;
        }

        /// <summary>
        /// Draws the specified <see cref="LayoutInfo"/> instance.
        /// </summary>
        /// <param name="g">The Graphics instance used to draw the object.</param>
        /// <param name="info">The LayoutInfo to draw.</param>
        /// <param name="formatStyle">The format style used to draw the object.</param>
        /// <param name="bounds">The bounds of the LayoutInfo instance.</param>
        internal void DrawLayoutInfo(Graphics g, LayoutInfo info, GridEXFormatStyle formatStyle, Rectangle bounds)
        {
            // A frozen card item with a partly transparent BackColor first repaints the grid under
            // its bounds, clipped to them, so the translucent fill is drawn over current grid
            // content.
            if (IsFrozenCardLayoutInfo(info)
                && formatStyle.BackColorAlphaMode != AlphaMode.Opaque
                && formatStyle.BackColorAlphaMode != AlphaMode.Undefined)
            {
                Region oldRegion = g.Clip;
                Region newRegion = new Region(bounds);
                g.Clip = newRegion;
                DrawGridMain(g, ClientRectangle, bounds, false, true);
                g.Clip = oldRegion;
                newRegion.Dispose();
            }

            // Card items other than row headers try themed drawing first when asf is set, and stop
            // if it succeeds.
            if (this.asf
                && info.IsCardItem()
                && info.Type != LayoutItemType.RowHeader
                && this.DrawThemedLayoutInfo(g, bounds, info, formatStyle))
                return;

            switch (info.Type)
            {
                case LayoutItemType.Connector:
                    DrawConnector(g, info, bounds, Rectangle.Empty);
                    return;
                case LayoutItemType.GroupHeaderRow:
                    this.DrawLayoutItem(g, info, formatStyle, bounds);
                    return;
                case LayoutItemType.ExpandBox:
                    // A plain expand box is drawn only when no themed tree glyph was drawn. It is
                    // flat, unfilled and uses the primary lines pen for both the outline and the
                    // strokes.
                    if (this.DrawTreeGlyphs(g, info, bounds, false))
                        return;
                    DrawPlusMinusBorder(g, info, Janus.Windows.GridEX.Appearance.Flat, null, bounds, false, GetPrimaryLinesPen(), GetPrimaryLinesPen());
                    return;
                case LayoutItemType.GroupIndent:
                    DrawGroupIndent(g, info, bounds, true, false);
                    return;
                case LayoutItemType.GroupExpandBox:
                    DrawGroupExpandBox(g, info, bounds, true, false);
                    return;
                case LayoutItemType.PreviewRow:
                    // Preview row style: axc layered on the given style, then the row's
                    // PreviewRowFormatStyle when it has one, then the highlight when the row is
                    // selected. The intermediate base style is released as soon as it is replaced.
                    GridEXFormatStyle baseFormatStyle = formatStyle.GetFormatStyle(this.axc);
                    GridEXFormatStyle newBaseFormatStyle, tableFormatStyle;
                    if (info.GetRow() != null && info.GetRow().PreviewRowFormatStyle != null)
                    {
                        newBaseFormatStyle = baseFormatStyle.GetFormatStyle(info.GetRow().PreviewRowFormatStyle);
                        baseFormatStyle.ReleaseGdiObjects();
                        baseFormatStyle = newBaseFormatStyle;
                    }

                    if (info.Owner.GridEXRow.Selected)
                    {
                        tableFormatStyle = baseFormatStyle.GetFormatStyle(this.GetHighlightFormatStyle());
                    }
                    else
                    {
                        tableFormatStyle = baseFormatStyle;
                    }

                    // Bounds starting left of the client area are clamped to its left edge, so the
                    // preview text begins at the visible edge.
                    if (bounds.X < this.ClientRectangle.X)
                        bounds.X = ClientRectangle.X;

                    this.DrawLayoutItem(g, info, tableFormatStyle, bounds);
                    if (tableFormatStyle != baseFormatStyle)
                        tableFormatStyle.ReleaseGdiObjects();

                    if (baseFormatStyle != formatStyle)
                        baseFormatStyle.ReleaseGdiObjects();
                    return;
                case LayoutItemType.CardCaption:
                    // The row state style is layered on the caption style whether the caption is
                    // drawn through the theme or by hand.
                    bool drawn = false;
                    if (asf)
                    {
                        drawn = DrawCardCaption(g, info, formatStyle, info.Owner.GridEXRow.GetStateFormatStyle(), bounds);
                    }
                    if (drawn)
                        return;
                    GridEXFormatStyle captionFormatStyle = formatStyle.GetFormatStyle(info.Owner.GridEXRow.GetStateFormatStyle());
                    this.DrawLayoutItem(g, info, captionFormatStyle, bounds);
                    if (captionFormatStyle != formatStyle)
                        captionFormatStyle.ReleaseGdiObjects();
                    return;
                // Row headers and the new-row and total-row separators all go through
                // DrawRowHeader, which ignores formatStyle and uses the table style.
                case LayoutItemType.RowHeader:
                case LayoutItemType.NewRowSeparator:
                case LayoutItemType.TotalRowSeparator:
                    this.DrawRowHeader(g, info, bounds);
                    return;
                case LayoutItemType.CardSelector:
                    // Card selectors go to owner drawing first and use the default selector only
                    // when owner drawing returns false.
                    if (this.DrawOwnerDrawnLayoutInfo(g, info, formatStyle, bounds))
                        return;
                    this.DrawCardSelector(g, info, bounds);
                    return;
            }
            this.DrawLayoutItem(g, info, formatStyle, bounds);
        }

        /// <summary>
        /// Print counterpart of DrawLayoutInfo. It uses no themed or selection paths and converts
        /// the incoming style with GetPrintFormatStyle. Expand boxes always print as expanded.
        /// Group indents and group expand boxes print as expanded when the print document's
        /// PrintCollapsedRows is set.
        /// </summary>
        internal void PrintLayoutInfo(Graphics g, GridEXPrintDocument printDocument, LayoutInfo info, GridEXFormatStyle formatStyles, Rectangle bounds)
        {
            GridEXFormatStyle printFormat;
            printFormat = formatStyles.GetPrintFormatStyle(printDocument);
            if (info.Type == LayoutItemType.Connector)
            {
                this.DrawConnector(g, info, bounds, Rectangle.Empty);
            }
            else if (info.Type == LayoutItemType.ExpandBox)
            {
                this.DrawPlusMinusBorder(g, info, Janus.Windows.GridEX.Appearance.Flat, null, bounds, true, GetPrimaryLinesPen(), GetPrimaryLinesPen());
                
            }
            else if (info.Type == LayoutItemType.GroupIndent)
            {
                DrawGroupIndent(g, info, bounds, false, printDocument.PrintCollapsedRows);
                
            }
            else if (info.Type == LayoutItemType.GroupExpandBox)
            {
                this.DrawGroupExpandBox(g, info, bounds, false,printDocument.PrintCollapsedRows);
                
            }
            else if (info.Type == LayoutItemType.PreviewRow)
            {
                // The preview row layers axc and the row's preview style on the print style, then
                // converts the result once more with GetPrintFormatStyle. That final style is
                // always released here.
                GridEXFormatStyle baseFormatStyle = printFormat.GetFormatStyle(this.axc);
                GridEXFormatStyle newBaseFormatStyle, tableFormatStyle;
                if (info.GetRow()!=null && info.GetRow().PreviewRowFormatStyle != null)
                {
                    newBaseFormatStyle = baseFormatStyle.GetFormatStyle(info.GetRow().PreviewRowFormatStyle);
                    baseFormatStyle.ReleaseGdiObjects();
                    baseFormatStyle = newBaseFormatStyle;
                }

                tableFormatStyle = baseFormatStyle;

                if (bounds.X < this.ClientRectangle.X)
                    bounds.X = ClientRectangle.X;

                GridEXFormatStyle printResultFormatStyle = tableFormatStyle.GetPrintFormatStyle(printDocument);
                DrawLayoutItem(g, info, printResultFormatStyle, bounds);

                if (tableFormatStyle != baseFormatStyle) tableFormatStyle.ReleaseGdiObjects();
                if (baseFormatStyle != printFormat) baseFormatStyle.ReleaseGdiObjects();
                printResultFormatStyle.ReleaseGdiObjects();
            }
            else if (info.Type == LayoutItemType.RowHeader
                        || info.Type == LayoutItemType.NewRowSeparator
                        || info.Type == LayoutItemType.TotalRowSeparator)
            {
                this.DrawRowHeader(g, info, bounds);
                
            }
            else
            {
                this.DrawLayoutItem(g, info, printFormat, bounds);
                
            }
        }

        /// <summary>
        /// Draws a row header, or the new-row or total-row separator, with the table style,
        /// converted for printing when arm is set. A zero width or zero height ends the method
        /// early. For RowHeader items it also draws a status glyph and, when azu is set and the row
        /// has drag text, a drag glyph.
        /// </summary>
        private void DrawRowHeader(Graphics g, LayoutInfo info, Rectangle bounds)
        {
            if (bounds.Width == 0 || bounds.Height == 0)
                return;

            GridEXFormatStyle baseFormatStyle = this.GetFormatStyle(info.Owner.Table);

            if (arm != null)
            {
                baseFormatStyle = baseFormatStyle.GetPrintFormatStyle(this.arm);
            }

            DrawLayoutItem(g, info, baseFormatStyle, bounds);

            if (info.Type == LayoutItemType.RowHeader)
            {
                // The status glyph area is 16 pixels wide and ends 2 pixels before the right edge.
                // With bounds.Right at 30 it covers x from 12 to 28, at full height.
                Rectangle rImage = new Rectangle(bounds.Right - 18, bounds.Top, 16, bounds.Height);
                // Glyphs are tested in order: filter row, total row, the row equal to atq, then
                // new record, so the first match wins. The themed branch colours them with
                // asg.BaseColor and the plain branch with the style ForeColor.
                if (this.asf)
                {
                    if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.FilterRow)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(13), rImage, asg.BaseColor);
                    }
                    else if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.TotalRow)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(15), rImage, asg.BaseColor);
                    }
                    else if (info.Owner.GridEXRow != null && atq != null
                        && info.Owner.GridEXRow == atq)
                    {
                        // For the row equal to atq, glyph 0 is used when the row can be edited.
                        // Otherwise the themed branch uses glyph 12 and the plain branch uses
                        // glyph 16.
                        if (info.Owner.GridEXRow.RowType != RowType.FilterRow && info.Owner.GridEXRow.CanEdit())
                        {
                            ThemePainter.DrawGlyph(g, this.GetGlyph(0), rImage, asg.BaseColor);
                        }
                        else
                        {
                            ThemePainter.DrawGlyph(g, this.GetGlyph(12), rImage, asg.BaseColor);
                        }
                    }
                    else if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.NewRecord)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(1), rImage, asg.BaseColor);
                    }
                }
                else
                {
                    if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.FilterRow)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(13), rImage, baseFormatStyle.ForeColor);
                    }
                    else if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.TotalRow)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(15), rImage, baseFormatStyle.ForeColor);
                    }
                    else if (info.Owner.GridEXRow != null && info.Owner.GridEXRow == atq)
                    {
                        if (info.Owner.GridEXRow.RowType != RowType.FilterRow && info.Owner.GridEXRow.CanEdit())
                        {
                            ThemePainter.DrawGlyph(g, this.GetGlyph(0), rImage, baseFormatStyle.ForeColor);
                        }
                        else
                        {
                            ThemePainter.DrawGlyph(g, this.GetGlyph(16), rImage, baseFormatStyle.ForeColor);
                        }
                    }
                    else if (info.Owner.GridEXRow != null && info.Owner.GridEXRow.RowType == RowType.NewRecord)
                    {
                        ThemePainter.DrawGlyph(g, this.GetGlyph(1), rImage, baseFormatStyle.ForeColor);
                    }
                }
                if (info.Owner.GridEXRow != null && this.azu && info.Owner.GridEXRow.GetDragText().Length > 0)
                {
                    Image dragImage = this.GetDragGlyph();
                    if (dragImage != null)
                    {
                        Rectangle tempImageRectangle = bounds;
                        tempImageRectangle.Inflate(-2, -2);
                        // The drag image is placed unscaled at the left of the bounds inset by 2
                        // and centred vertically. Bounds 20 high give an inset height of 16, so a
                        // 10-pixel image sits 3 below the inset top.
                        tempImageRectangle.Y = tempImageRectangle.Y + (tempImageRectangle.Height - dragImage.Height) / 2;
                        g.DrawImageUnscaled(dragImage, tempImageRectangle);
                    }
                }
            }
            // The table style, or its print conversion, is released whether or not a glyph was
            // drawn.
            baseFormatStyle.ReleaseGdiObjects();
        }
    }
}
