/*
 * Paints card-view rows, the group-by band with its headers and connector lines, focus frames and
 * rollover feedback, and prints layout items onto pages. Screen painting goes through DrawRow,
 * which turns a layout item into a client rectangle and hands it on with the clipping area.
 * DrawPrinterRow paints the same items through a per-item table, mirrored for right-to-left.
 * Format styles are built as chains, and each intermediate that is a new object is passed to cjq
 * afterwards. The wb flag makes base focus handlers run once per visit to the control and its
 * children.
 */
namespace Janus.Windows.GridEX
{
    using Janus.Data;
    using Janus.Windows.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Windows.GridEX.EditControls;
    using Janus.Windows.GridEX.Internal;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// Defines a rich user interface control that displays data in a two-dimensional grid format.
    /// </summary>
    public partial class GridEX : ScrollableBase, IFormatStyleOwner, ISupportInitialize, IJanusContainer, ISupportFilterEditor, IJanusXmlLayoutsSupport, ITextBoxOwner, IPersistComponentSettings
    {
        /// <summary>
        /// Draws one card: fills its background, paints each layout item with a style chain chosen
        /// by item type, then frames the card when cardBorders is set. A derived style is passed to cjq only
        /// when it is a different object from the style it came from, so the caller's formatStyle
        /// is never passed to cjq here.
        /// </summary>
        private void DrawFormattedRow(Graphics g, CardLayoutInfo rowElement, GridEXFormatStyle formatStyle)
        {
            GridEXFormatStyle rowFormatStyle;
            // Selected cards get a style derived from formatStyle. It is used for the caption, the
            // expand box and the fallback frame color, and is passed to cjq at the end only if it
            // differs from formatStyle.
            if (rowElement.GridEXRow.Selected)
                rowFormatStyle = formatStyle.Merge(GetSelectedFormatStyle());
            else
                rowFormatStyle = formatStyle;

            // headerFormatStyle starts the card-body chain and is also used for item types that
            // have no case of their own. hotHeaderFormatStyle is the base for card headers.
            GridEXFormatStyle headerFormatStyle = this.GetRowFormatStyle(RootTable, rowElement.GetDataRow());
            GridEXFormatStyle hotHeaderFormatStyle = GetCardColumnHeaderFormatStyle(rowElement.GridEXRow.Table);
            // The chain runs from the header style to the row's RowStyle and then to the row's own
            // style, giving formatStyle2, which every card cell starts from.
            GridEXFormatStyle combinedFormatStyle = headerFormatStyle.Merge(rowElement.GridEXRow.RowStyle);
            GridEXFormatStyle formatStyle2 = combinedFormatStyle.WithConditionStyle(rowElement.GridEXRow.GetJanusRow());
            Rectangle rect = AdjustCalcRectangle(rowElement.GetBounds(), true);
            // A null brush means nothing is filled. Otherwise only the part of the card inside o()
            // is painted, and nothing is painted when the two do not overlap.
            Brush backBrush = formatStyle2.GetBackBrush(rect);

            if (backBrush != null)
            {
                Rectangle rect2 = Rectangle.Intersect(ClientRectangle, rect);
                if (!rect2.IsEmpty)
                    g.FillRectangle(backBrush, rect2);
            }

            rect = AdjustCalcRectangle(rowElement.GetBounds(), true);
            rect.Inflate(1, 1);

            // Each item's rectangle is intersected with o(). Headers and cells with an empty
            // intersection are skipped. Selector, caption, expand box and other items are drawn
            // regardless and rely on the clipping area passed to DrawRow.
            foreach (LayoutItem item in rowElement.itemsValue)
            {
                Rectangle rect3 = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                rect3 = Rectangle.Intersect(rect3, ClientRectangle);

                switch (item.ItemType)
                {
                    case LayoutItemType.CardHeader:
                        {
                            if (!rect3.IsEmpty)
                            {
                                // The column's HeaderStyle is layered on the hot header style.
                                // When the layering returns the same object, nothing is passed to
                                // cjq.
                                GridEXFormatStyle headerStyle = hotHeaderFormatStyle.Merge(item.Column.HeaderStyle);
                                DrawRow(g, item, headerStyle, ClientRectangle);
                                if (headerStyle != hotHeaderFormatStyle)
                                    headerStyle.Dispose();
                            }

                            break;
                        }

                    case LayoutItemType.CardCell:
                        if (!rect3.IsEmpty)
                        {
                            if (item.Column != null)
                            {
                                GridEXFormatStyle baseStyle;
                                // Link columns add linkFormatStyle below the column's CellStyle, so column,
                                // row-cell and cell settings are layered after it.
                                if (item.Column.ColumnType == ColumnType.Link)
                                    baseStyle = formatStyle2.Merge(linkFormatStyle);
                                else
                                    baseStyle = formatStyle2;

                                GridEXFormatStyle columnStyle = baseStyle.Merge(item.Column.CellStyle);
                                // Each layer is derived from the previous one in this order: base,
                                // column CellStyle, the row cell's a() style, then the cell's
                                // FormatStyle. The cell is looked up by the column's collection
                                // Index.
                                GridEXFormatStyle rowCellStyle = columnStyle.Merge(rowElement.GridEXRow.Cells[((JanusCollectionElement)item.Column).Index].ApplyFormatStyle());
                                GridEXFormatStyle formatting = rowCellStyle.Merge(rowElement.GridEXRow.Cells[((JanusCollectionElement)item.Column).Index].FormatStyle);
                                GridEXFormatStyle hotFormatStyle;

                                // rowWithErrorsFormatStyle is layered on top only when HasRowError(rowElement.awg) returns true.
                                if (HasRowError(rowElement.gridEXRowValue))
                                    hotFormatStyle = formatting.Merge(rowWithErrorsFormatStyle);
                                else
                                    hotFormatStyle = formatting;
                                DrawRow(g, item, hotFormatStyle, ClientRectangle);

                                // Styles are passed to cjq in reverse order of creation, each only
                                // when it is a new object. The chain stops at formatStyle2, which
                                // is handled after the loop.
                                if (hotFormatStyle != formatting)
                                    hotFormatStyle.Dispose();
                                if (formatting != rowCellStyle)
                                    formatting.Dispose();
                                if (rowCellStyle != columnStyle)
                                    rowCellStyle.Dispose();
                                if (columnStyle != baseStyle)
                                    columnStyle.Dispose();
                                if (baseStyle != formatStyle2)
                                    baseStyle.Dispose();
                            }
                            else
                            {
                                // Card cells without a column use the card-body style directly.
                                DrawRow(g, item, formatStyle2, ClientRectangle);
                            }
                        }

                        break;
                    case LayoutItemType.CardSelector:
                        // The selector gets a new default style rather than a card style, so card,
                        // row and selection styling never reach it.
                        GridEXFormatStyle formatStyle1 = new GridEXFormatStyle();

                        DrawRow(g, item, formatStyle1, ClientRectangle);

                        break;
                    case LayoutItemType.CardCaption:
                        {
                            // The caption uses the selection-aware style with the row's own style
                            // layered on top.
                            GridEXFormatStyle captionStyle = rowFormatStyle.WithConditionStyle(rowElement.GridEXRow.GetJanusRow());
                            DrawRow(g, item, captionStyle, ClientRectangle);
                            break;
                        }

                    case LayoutItemType.CardExpandBox:
                        {
                            DrawRow(g, item, rowFormatStyle, ClientRectangle);
                            break;
                        }

                    default:
                        {
                            DrawRow(g, item, headerFormatStyle, ClientRectangle);
                            break;
                        }
                }
            }

            // Releases run in reverse order of derivation and only for distinct objects, so
            // headerFormatStyle itself is never passed to cjq here.
            if (formatStyle2 != combinedFormatStyle)
            {
                formatStyle2.Dispose();
                formatStyle2 = null;
            }

            if (combinedFormatStyle != headerFormatStyle)
            {
                combinedFormatStyle.Dispose();
                combinedFormatStyle = null;
            }

            // The frame is chosen in this order: a border color from controlStyle's style when one exists;
            // else gridlines on three sides when bmo is set; else a rectangle in the card's back
            // color.
            if (cardBorders)
            {
                if (controlStyle.Stylers.Cards.GetOffice2007Renderer() != null)
                {
                    Pen gridPen = new Pen(controlStyle.Stylers.Cards.GetOffice2007Renderer().BorderColor);
                    Rectangle frameRect = AdjustCalcRectangle(rowElement.GetBounds(), true);
                    frameRect.Inflate(1, 1);
                    JNSCK.DrawBackground(g, gridPen, frameRect);
                    gridPen.Dispose();
                    gridPen = null;
                }
                else if (controlStyle.Stylers.Cards.UseThemes)
                {
                    Color color = controlStyle.Stylers.Cards.ColorTable.GetColor(GridColors.Gridline);
                    Pen gridPen = new Pen(color);
                    // Example: a cma() rectangle of (10,20,100,50) grows to 101 by 51. Lines run
                    // at x 10 and x 110 from y 20 to y 70, plus one along y 70. No top line is
                    // drawn, and a zero-height rectangle draws nothing.
                    Rectangle frameRect = AdjustCalcRectangle(rowElement.GetBounds(), true);

                    if (frameRect.Height > 0)
                    {
                        frameRect.Width++;
                        frameRect.Height++;

                        g.DrawLine(gridPen, frameRect.Left, frameRect.Bottom - 1,
                            frameRect.Left, frameRect.Top);
                        g.DrawLine(gridPen, frameRect.Left, frameRect.Bottom - 1,
                            frameRect.Right - 1, frameRect.Bottom - 1);
                        g.DrawLine(gridPen, frameRect.Right - 1, frameRect.Top,
                            frameRect.Right - 1, frameRect.Bottom - 1);

                        // Clean up
                        gridPen.Dispose();
                    }
                }
                else
                {
                    Pen gridPen = new Pen(rowFormatStyle.BackColor);
                    Rectangle frameRect = AdjustCalcRectangle(rowElement.GetBounds(), true);
                    frameRect.Inflate(1, 1);
                    JNSCK.DrawBackground(g, gridPen, frameRect);
                    gridPen.Dispose();
                    gridPen = null;
                }
            }

            // Released only after the frame, because the fallback frame reads
            // rowFormatStyle.BackColor.
            if (rowFormatStyle != formatStyle)
                rowFormatStyle.Dispose();

            // With a style-defined border, DrawRectangle paints the frame again, clipped to o().
            // The previous clip is restored before the temporary region is disposed.
            if (controlStyle.Stylers.Cards.GetOffice2007Renderer() != null && cardBorders)
            {
                Region clipRegion = new Region(ClientRectangle);
                Region originalClip = g.Clip;
                g.Clip = clipRegion;

                Rectangle rect2 = AdjustCalcRectangle(rowElement.GetBounds(), true);
                rect2.Inflate(1, 1);
                DrawRectangle(g, rect2);
                g.Clip = originalClip;

                clipRegion.Dispose();
                originalClip.Dispose();
            }
        }

        /// <summary>
        /// Builds a one-pixel-high black strip whose alpha drops by 20 per pixel: 100, 80, 60, 40,
        /// 20 from left to right.
        /// </summary>
        private Bitmap CreateShadowLineBitmap()
        {
            Bitmap bitmap = new Bitmap(5, 1);
            int alpha = 100;
            for (int x = 0; x < 5; x++)
            {
                bitmap.SetPixel(x, 0, Color.FromArgb(alpha, Color.Black));
                alpha -= 20;
            }
            return bitmap;
        }

        /// <summary>
        /// Builds a 5x5 black tile. Each row starts at rowAlpha and steps down by rowAlpha / 5 per
        /// pixel, and rowAlpha drops by 16 per row. Row 0 is 90, 72, 54, 36, 18; row 4 starts at
        /// 26, steps by 5 and ends at 6.
        /// </summary>
        private Bitmap CreateCornerShadowBitmap()
        {
            Bitmap bitmap = new Bitmap(5, 5);
            int rowAlpha = 90;
            for (int y = 0; y < 5; y++)
            {
                int alpha = rowAlpha;
                for (int x = 0; x < 5; x++)
                {
                    bitmap.SetPixel(x, y, Color.FromArgb(alpha, Color.Black));
                    alpha -= rowAlpha / 5;
                }
                rowAlpha -= 16;
            }
            return bitmap;
        }

        /// <summary>
        /// Same scheme, starting at 180 and dropping 20 per row. Row 0 is 180, 144, 108, 72, 36;
        /// row 4 is 100, 80, 60, 40, 20.
        /// </summary>
        private Bitmap CreateDarkCornerShadowBitmap()
        {
            Bitmap bitmap = new Bitmap(5, 5);
            int rowAlpha = 180;
            for (int y = 0; y < 5; y++)
            {
                int alpha = rowAlpha;
                for (int x = 0; x < 5; x++)
                {
                    bitmap.SetPixel(x, y, Color.FromArgb(alpha, Color.Black));
                    alpha -= rowAlpha / 5;
                }
                rowAlpha -= 20;
            }
            return bitmap;
        }

        /// <summary>
        /// Creates the frame renderer on first use and returns the same instance afterwards, so
        /// repeated DrawRectangle calls share one object.
        /// </summary>
        private DropShadowPainter GetFrameRenderer()
        {
            if (dropShadowPainter == null)
                dropShadowPainter = new DropShadowPainter();
            return dropShadowPainter;
        }

        private void DrawRectangle(Graphics g, Rectangle rect)
        {
            dropShadowPainter = GetFrameRenderer();
            dropShadowPainter.Paint(g, rect);
        }

        /// <summary>
        /// Reports focus when the control or any child control holds it, not only when the
        /// control's own window does.
        /// </summary>
        public override bool Focused
        {
            get { return ContainsFocus; }
        }

        /// <summary>
        /// wb guards the base handler, so moving focus among the grid and its children runs the
        /// base got-focus logic once, until BrowseStateBackward clears the flag.
        /// </summary>
        private void BrowseStateForward()
        {
            if (!wb)
            {
                wb = true;
                base.OnGotFocus(EventArgs.Empty);
                InvalidateSelectedRows();
            }
        }
        /// <summary>
        /// Acts only when focus has left the control and all its children; losing focus to a child
        /// does nothing. It cancels the header drag and the column resize when wx and wr are set, clears wb, runs the
        /// base lost-focus logic, calls InvalidateSelectedRows() and finally clears the hot item.
        /// </summary>
        private void BrowseStateBackward()
        {
            if (wb && !ContainsFocus)
            {
                if (wx)
                    this.EndHeaderDrag(true);

                if (wr)
                    EndColumnResize(true);

                wb = false;

                base.OnLostFocus(EventArgs.Empty);

                InvalidateSelectedRows();

                this.SetHotItem(null);
            }
        }

        /// <summary>
        /// Neither focus override calls its base handler directly. Both go through the wb-guarded
        /// methods, which call the base handlers themselves.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            BrowseStateForward();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            BrowseStateBackward();
        }

        private bool enteringEditor;

        protected override void OnEnter(EventArgs e)
        {
            // With AutoEdit on, a current currentGridEXColumn, EditMode off and the current cell visible, a(false,
            // '\0', false) is called with wc held true for the duration of the call and reset
            // afterwards.
            if (this.AutoEdit && currentGridEXColumn != null && this.EditMode == EditMode.EditOff && IsCellVisible(Row, CurrentColumn))
            {
                wc = true;
                this.StartCellEdit(false, '\0', false);
                wc = false;
            }

            // If editContainer is visible, focus moves into it: to editContainer.EditControl when that is non-null, otherwise to
            // editContainer itself.
            // Under Mono the focus moved into the editor enters the grid again before the form takes the editor as
            // its active control: that second Enter leaves the focus where the first puts it.
            if (editContainer != null && editContainer.Visible && !this.enteringEditor)
            {
                this.enteringEditor = true;
                try
                {
                    if (editContainer.EditControl != null)
                        editContainer.EditControl.Select();
                    else
                        editContainer.Select();
                }
                finally
                {
                    this.enteringEditor = false;
                }
            }

            base.OnEnter(e);
            InvalidateSelectedRows();
        }
        protected override void OnLeave(EventArgs e)
        {
            // While yc is set, leaving is ignored entirely: both the base Leave handling and InvalidateSelectedRows()
            // are skipped.
            if (yc)
                return;

            base.OnLeave(e);

            InvalidateSelectedRows();
        }
        /// <summary>
        /// Empty when xd is false or groupByBoxHeight is below 1. Otherwise it is the full-width top band of the
        /// client area, groupByBoxHeight pixels tall; a 400x300 client with groupByBoxHeight 28 gives (0,0,400,28).
        /// </summary>
        private Rectangle ClientRectangleGroupByBox
        {
            get
            {
                // Only table view lays out (and paints) the group-by box; the card views keep the height a table
                // layout left in groupByBoxHeight.
                if (!xd || groupByBoxHeight < 1 || viewMode != View.TableView)
                    return Rectangle.Empty;
                else
                {
                    Rectangle rect = this.ClientRectangle;
                    rect.Height = groupByBoxHeight;
                    return rect;
                }
            }

        }

        /// <summary>
        /// Draws nothing when the band is empty or lies outside o(). The background is painted for
        /// a new layout item that carries no row and no column.
        /// </summary>
        internal void DrawGroupByBoxBackground(Graphics g, bool printing)
        {
            Rectangle boxRect = ClientRectangleGroupByBox;
            if (boxRect.IsEmpty)
                return;

            if (!Rectangle.Intersect(ClientRectangle, boxRect).IsEmpty)
            {
                GridEXFormatStyle boxStyle = this.GroupByBoxFormatStyle;
                this.a(g, new LayoutItem(LayoutItemType.GroupByBoxBackground, (ILayoutRow)null, (GridEXColumn)null), boxStyle, boxRect, ClientRectangle);
            }

        }
#region GroupByBox Drawing
        /// <summary>
        /// The band spans the client width, starts at the layout's Y and is azz tall; if it misses
        /// o(), no items are drawn. Info, header, connector and table-header items are handled, and
        /// any other item type in azw is skipped.
        /// </summary>
        private void DrawGroupByBoxControls(Graphics g, LayoutRowInfo layout)
        {
            GridEXFormatStyle itemStyle;
            Rectangle rect = this.ClientRectangle;
            rect.Height = layout.Height;
            rect.Y = layout.Location.Y;

            if (!Rectangle.Intersect(ClientRectangle, rect).IsEmpty)
            {
                foreach (LayoutItem item in layout.items)
                {
                    if (item.ItemType == LayoutItemType.GroupByBoxInfo)
                    {
                        itemStyle = this.GetGroupByBoxInfoFormatStyle(item.Table);

                        DrawRow(g, item, itemStyle, ClientRectangle);

                        itemStyle.Dispose();
                    }
                    else if (item.ItemType == LayoutItemType.GroupByBoxHeader)
                    {
                        // Headers tied to a column layer the column's HeaderStyle. Otherwise a
                        // copy of the item style is made, so hotItemStyle is a new object in that
                        // case.
                        itemStyle = GetHeaderFormatStyle(item.Table);
                        GridEXFormatStyle hotItemStyle;
                        if (item.Group.Column != null)
                            hotItemStyle = itemStyle.Merge(item.Group.Column.HeaderStyle);
                        else
                            hotItemStyle = new GridEXFormatStyle(itemStyle);

                        DrawRow(g, item, hotItemStyle, ClientRectangle);
                        hotItemStyle.Dispose();
                        itemStyle.Dispose();
                    }
                    else if (item.ItemType == LayoutItemType.GroupByBoxConnector)
                    {
                        // Connectors get no icon rectangle, so DrawConnector centres its lines on
                        // the item.
                        Rectangle itemRect = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                        DrawConnector(g, item, itemRect, Rectangle.Empty);
                    }
                    else if (item.ItemType == LayoutItemType.GroupByBoxTableHeader)
                    {
                        itemStyle = this.GetGroupByBoxInfoFormatStyle(item.Table);
                        Rectangle itemRect = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                        DrawRow(g, item, itemStyle, ClientRectangle);
                        itemStyle.Dispose();
                    }
                }
            }

        }

        /// <summary>
        /// Draws the connector segments named by the item's bar flags. The pen uses the group-by
        /// box header-text color when that area has a style, and WindowFrame otherwise.
        /// </summary>
        private void DrawConnector(Graphics g, LayoutItem layoutColumn, Rectangle itemRect, Rectangle iconRect)
        {
            Pen connectorPen;
            if (controlStyle.GetStyle(GridStyleArea.GroupByBox).ColorTable != null)
                connectorPen = new Pen(controlStyle.GetStyle(GridStyleArea.GroupByBox).ColorTable.GetColor(GridColors.HeaderText));
            else
                connectorPen = new Pen(SystemColors.WindowFrame);

            // With no icon, an 8x8 box is centred on the item and then collapsed to its centre
            // point, so every line meets there. An item at (10,20,20,16) gives the point (20,28).
            if (iconRect.IsEmpty)
            {
                iconRect = new Rectangle(0, 0, 8, 8);
                iconRect.X = itemRect.X + (itemRect.Width - iconRect.Width) / 2;
                iconRect.Y = itemRect.Y + (itemRect.Height - iconRect.Height) / 2;
                iconRect.X += iconRect.Width / 2;
                iconRect.Y += iconRect.Height / 2;
                iconRect.Width = 0;
                iconRect.Height = 0;
            }

            // The left segment runs from the item's left edge to one pixel before the centre, at
            // the centre's height; in right-to-left layout the same flag draws on the right side.
            // For the example above, x 10 to 19 at y 28.
            if ((layoutColumn.Borders & BorderFlags.ConnectorLeft) != 0)
            {
                if (RightToLeft == RightToLeft.No)
                    g.DrawLine(connectorPen, itemRect.Left, iconRect.Top + (iconRect.Height / 2),
                        iconRect.Left - 1, iconRect.Top + (iconRect.Height / 2));
                else
                    g.DrawLine(connectorPen, iconRect.Right, iconRect.Top + (iconRect.Height / 2),
                        itemRect.Right, iconRect.Top + (iconRect.Height / 2));
            }

            // The top segment starts bax pixels below the item's top and ends one pixel above the
            // centre.
            if ((layoutColumn.Borders & BorderFlags.ConnectorTop) != 0)
            {
                g.DrawLine(connectorPen,
                    iconRect.Left + (iconRect.Width / 2), itemRect.Top + layoutColumn.TopMargin,
                    iconRect.Left + (iconRect.Width / 2), iconRect.Top - 1);
            }

            // The right segment mirrors the left one, running from the centre to the item's right
            // edge, and is swapped to the left side in right-to-left layout.
            if ((layoutColumn.Borders & BorderFlags.ConnectorRight) != 0)
            {
                if (RightToLeft == RightToLeft.No)
                    g.DrawLine(connectorPen, iconRect.Right, iconRect.Top + (iconRect.Height / 2),
                        itemRect.Right, iconRect.Top + (iconRect.Height / 2));
                else
                    g.DrawLine(connectorPen, itemRect.Left, iconRect.Top + (iconRect.Height / 2),
                        iconRect.Left - 1, iconRect.Top + (iconRect.Height / 2));
            }

            // The bottom segment runs from the centre down to the item's bottom edge.
            if ((layoutColumn.Borders & BorderFlags.ConnectorBottom) != 0)
            {
                g.DrawLine(connectorPen,
                    iconRect.Left + (iconRect.Width / 2), iconRect.Bottom,
                    iconRect.Left + (iconRect.Width / 2), itemRect.Bottom);
            }

            connectorPen.Dispose();
        }
#endregion

        /// <summary>
        /// True when no print document is attached, or when the attached one has
        /// PrintCellBackground set.
        /// </summary>
        private bool PrinterCellBackground
        {
            get
            {
                if (printDocument == null ||
                    printDocument.PrintCellBackground)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Converts the item's layout rectangle using its baq flag and passes it, with the style
        /// and clipping area, to the shared a overload.
        /// </summary>
        private void DrawRow(Graphics g, LayoutItem layoutColumn, GridEXFormatStyle formatStyle, Rectangle clippingArea)
        {
            Rectangle rect = this.AdjustCalcRectangle(layoutColumn.GetBounds(), layoutColumn.Scrollable);
            this.a(g, layoutColumn, formatStyle, rect, clippingArea);
        }

        /// <summary>
        /// For right-to-left grids, mirrors the row across the page bounds after dividing them by
        /// PageScale. With scale 1, bounds X 50 and Right 850, and a row at X 100 with width 200:
        /// offsetX is 50 and the new X is 850 - 50 - 200 = 600, so the row keeps its 50-unit
        /// margin, now measured from the right edge.
        /// </summary>
        internal Rectangle GetPrintAdjustedRowRect(GridEXPrintDocument doc, Graphics g, Rectangle rowRect)
        {
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                Rectangle pageBounds = doc.pageBounds;
                int pageRight = (int)((double)pageBounds.Right / g.PageScale);
                int offsetX = rowRect.X - (int)((double)pageBounds.X / g.PageScale);
                Rectangle rect = new Rectangle(pageRight - offsetX - rowRect.Width, rowRect.Top, rowRect.Width, rowRect.Height);

                return rect;
            }

            return rowRect;
        }

        /// <summary>
        /// Paints one layout item on a print page through the table found for it; nothing is
        /// printed when no table is found. Painting runs in order: background, foreground,
        /// adornments, gridlines.
        /// </summary>
        internal void DrawPrinterRow(Graphics g, GridEXPrintDocument doc, LayoutItem layoutItem, GridEXFormatStyle formatStyle, Rectangle rowRect)
        {
            rowRect = this.GetPrintAdjustedRowRect(doc, g, rowRect);

            // Starts from formatStyle derived for the document. Row headers, separators and group
            // indents replace it with the document's own style for that item, while both connector
            // types keep it.
            GridEXFormatStyle myStyle = formatStyle.Merge(doc);

            // Get Table for the Layout Item
            Painter table = doc.controlStyle.Stylers.VisualStyler(layoutItem);

            if (table != null)
            {

                switch (layoutItem.ItemType)
                {
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.NewRowSeparator:
                    case LayoutItemType.TotalRowSeparator:
                        myStyle = this.GetRowHeaderFormatStyle(layoutItem.Table).Merge(doc);
                        break;

                    case LayoutItemType.GroupIndent:
                        myStyle = this.GetGroupIndentStyle(layoutItem, false).Merge(doc);
                        break;

                    case LayoutItemType.Connector:
                        break;

                    case LayoutItemType.GroupByBoxConnector:
                        break;
                }

                // OnDrawGridArea event
                bool drawGridAreaEventHandled = false;
                // Owner-drawn items raise DrawGridArea with a cloned font that is disposed right
                // after the event, so handlers must not keep it. A handled event suppresses only
                // the background and foreground; adornments and gridlines are still printed.
                if (IsOwnerDrawn(layoutItem))
                {
                    Font currentFont = (Font)table.GetFont(myStyle).Clone();
                    DrawGridAreaEventArgs e = new DrawGridAreaEventArgs(g, rowRect, currentFont,
                        myStyle,
                        table.GetTextRenderer(layoutItem, myStyle).StringFormat,
                        layoutItem, this);
                    e.a = table;
                    OnDrawGridArea(e);
                    if (currentFont != null)
                        currentFont.Dispose();

                    if (e.Handled)
                        drawGridAreaEventHandled = true;
                }

                // Background Paint
                if (!drawGridAreaEventHandled)
                {
                    // The background is painted only when the document's PrintCellBackground is
                    // set, whatever the grid's own setting.
                    if (doc.PrintCellBackground)
                        table.PaintBackground(g, layoutItem, myStyle, rowRect, false, false);
                }

                Rectangle foregroundRect = table.GetForegroundRect(rowRect, layoutItem, myStyle);

                // Foreground Paint
                if (!drawGridAreaEventHandled)
                    table.PaintForeground(g, layoutItem, myStyle, foregroundRect, false, false);

                table.PaintAddornments(g, layoutItem, myStyle, rowRect);

                // The gridline painter is taken from the print style doc.controlStyle on every call, before PaintGridlines runs.
                table.rowBorders = doc.controlStyle.Stylers.GridLinesPen;
                table.PaintGridlines(g, layoutItem, rowRect);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a print document is attached and its TranslateSystemColors property is set.
        /// </summary>
        /// <seealso cref="Janus.Windows.GridEX.GridEXPrintDocument.TranslateSystemColors"/>
        private bool PrinterTranslateSystemColors
        {
            get
            {
                if (printDocument != null && printDocument.TranslateSystemColors)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Area-level item types are decided by the grid's ownerDrawnAreas flags, and column-bound types by the
        /// column's OwnerDrawnMode. Column-bound types are never owner drawn when bau is null, and
        /// unlisted types return false.
        /// </summary>
        private bool IsOwnerDrawn(LayoutItem layoutColumn)
        {
            switch (layoutColumn.ItemType)
            {
                case LayoutItemType.CardCaption:
                    return (ownerDrawnAreas & GridEXOwnerDrawnArea.CardCaption) != 0;
                case LayoutItemType.GroupByBoxBackground:
                    return (ownerDrawnAreas & GridEXOwnerDrawnArea.GroupByBoxBackground) != 0;
                case LayoutItemType.GroupHeaderRow:
                    return (ownerDrawnAreas & GridEXOwnerDrawnArea.GroupRow) != 0;
                case LayoutItemType.CardCell:
                    // CardCell and Cells require every bit of their flag to be set, while the
                    // other column checks accept any bit.
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.CardCell) == ColumnOwnerDrawnMode.CardCell)
                        return true;
                    break;
                case LayoutItemType.Cell:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.Cells) == ColumnOwnerDrawnMode.Cells)
                        return true;
                    break;
                case LayoutItemType.CardHeader:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.CardHeader) != 0)
                        return true;
                    break;
                // Group-by box headers share the ColumnHeader flag, so owner drawing of column
                // headers also covers their copies in the group-by band.
                case LayoutItemType.GroupByBoxHeader:
                case LayoutItemType.ColumnHeader:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.ColumnHeader) != 0)
                        return true;
                    break;
                case LayoutItemType.GroupTotalCell:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.GroupTotalCell) != 0)
                        return true;
                    break;
                case LayoutItemType.TotalRowCell:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.TotalRowCell) != 0)
                        return true;
                    break;
                case LayoutItemType.FilterRowCell:
                    if (layoutColumn.Column != null && (layoutColumn.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.FilterRowCell) != 0)
                        return true;
                    break;
                case LayoutItemType.RowHeader:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.RowHeaders) != 0)
                        return true;
                    break;
                case LayoutItemType.GroupByBoxInfo:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.GroupByBoxInfoText) != 0)
                        return true;
                    break;
                case LayoutItemType.GroupByBoxTableHeader:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.GroupByBoxTableInfo) != 0)
                        return true;
                    break;
                case LayoutItemType.PreviewRow:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.PreviewRows) != 0)
                        return true;
                    break;
                case LayoutItemType.NewRowSeparator:
                case LayoutItemType.TotalRowSeparator:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.NewAndTotalRowSeparators) != 0)
                        return true;
                    break;
                case LayoutItemType.TableHeader:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.TableHeaders) != 0)
                        return true;
                    break;
                case LayoutItemType.ColumnSetHeader:
                    if ((ownerDrawnAreas & GridEXOwnerDrawnArea.ColumnSetHeaders) != 0)
                        return true;
                    break;

            }

            return false;
        }

        /// <summary>
        /// Switching the hot item clears Pressed on the old item and sets it on the new one, calling e
        /// on each. Assigning the current item again does nothing, so the button actions below fire
        /// once per entry.
        /// </summary>
        private LayoutItem HotItem
        {
            get { return hotItemValue; }
            set
            {
                if (hotItemValue != value)
                {
                    if (hotItemValue != null)
                    {
                        hotItemValue.Pressed = false;
                        this.InvalidateItem(hotItemValue);
                    }
                    hotItemValue = value;
                    if (hotItemValue != null)
                    {
                        hotItemValue.Pressed = true;
                        this.InvalidateItem(hotItemValue);

                        switch (hotItemValue.ItemType)
                        {
                            // Entering a drop-down button while editContainer exists first calls Update, then
                            // editContainer.b().
                            case LayoutItemType.CellDropDownButton:
                                if (editContainer != null)
                                {
                                    Update();
                                    editContainer.OnDropDownMouseDown();
                                }
                                break;

                            // Spin buttons call editContainer.a with -1 for the down button and 1 for the up
                            // button.
                            case LayoutItemType.CellUpButton:
                            case LayoutItemType.CellDownButton:
                                if (editContainer != null)
                                {
                                    if (hotItemValue.ItemType == LayoutItemType.CellDownButton)
                                        editContainer.OnUpDownClick(-1);
                                    else
                                        editContainer.OnUpDownClick(1);
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Gets or sets a value indicating how the focus is displayed when <see cref="Janus.Windows.GridEX.GridEX.CellSelectionMode">CellSelectionMode</see> is SingleCell
        /// </summary>
        /// <value>The FocusCellDisplayMode that represents how the focus cell is displayed when CellSelectionMode is SingleCell.</value>
        /// <remarks>
        /// The focus cell drawn when CellSelectionMode is SingleCell can be displayed with the <see cref="Janus.Windows.GridEX.GridEX.FocusStyle">FocusStyle</see> or with the
        /// focus cell format style.
        /// </remarks>
        /// <seealso cref="Janus.Windows.GridEX.GridEX.FocusCellDisplayMode"/>
        [DefaultValue(FocusCellDisplayMode.UseFocusCellFormatStyle)]
        public FocusCellDisplayMode FocusCellDisplayMode
        {
            get { return focusCellDisplayMode; }
            set
            {
                // An undefined value throws InvalidEnumArgumentException even when the stored
                // value would not change. The grid is invalidated only on a real change.
                if (!Enum.IsDefined((typeof(FocusCellDisplayMode)), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (focusCellDisplayMode != value)
                {
                    focusCellDisplayMode = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// When pressedLayoutItem is hot-trackable under the style (IsHotTrackable), the cell is marked through ban, passed to InvalidateItem and repainted at
        /// once with Update. Otherwise an inverted rectangle is drawn directly on the screen.
        /// </summary>
        private void DrawRolloverCell(Graphics g)
        {
            if (pressedLayoutItem != null)
            {
                if (pressedLayoutItem.IsHotTrackable(controlStyle.Stylers))
                {
                    pressedLayoutItem.Pressed = true;
                    this.InvalidateItem(pressedLayoutItem);
                    Update();
                }
                else
                {
                    Rectangle rect = this.AdjustCalcRectangle(pressedLayoutItem.GetBounds(), pressedLayoutItem.Scrollable);
                    rect = Rectangle.Intersect(rect, ClientRectangle);

                    // FillReversibleRectangle works in screen coordinates and inverts colors, so
                    // drawing the same rectangle twice restores it. The rectangle is clipped to
                    // the client area before conversion.
                    rect.Location = PointToScreen(rect.Location);

                    ControlPaint.FillReversibleRectangle(rect, Color.Black);
                }
            }
        }

#region Focus related Draw ------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Does nothing unless currentGridEXRow is set and the grid has the focus or an open drop-down (HasFocusOrDropDown). When g is null, a Graphics is
        /// created for the control and disposed at the end, unless the control is disposed or
        /// disposing, in which case nothing is drawn.
        /// </summary>
        private void DrawFocusCell(Graphics g, LayoutRowInfo layout)
        {
            if (currentGridEXRow == null || !HasFocusOrDropDown())
                return;

            bool dispose = false;
            if (g == null)
            {
                if (IsDisposed || Disposing)
                    return;

                dispose = true;
                g = this.CreateGraphics();
            }

            Rectangle cellRect;
            // The row frame is drawn for whole-row selection, when there is no current currentGridEXColumn, when selectedItems
            // holds more than one entry, or on group header rows. The single-cell frame below may
            // be drawn as well.
            if (cellSelectionMode == CellSelectionMode.EntireRow ||
                   currentGridEXColumn == null ||
                   selectedItems.Count > 1 ||
                   layout.rowType == LayoutRowType.GroupHeaderRow)
            {
                cellRect = this.AdjustCalcRectangle(layout.GetBounds(), GetFrozenColumnCount() == 0);
                if (cellRect.Width > 0 && cellRect.Height > 0)
                {
                    // Clamped horizontally to the client area: X -5 with width 100 becomes X 0
                    // with width 95.
                    if (cellRect.Left < this.ClientRectangle.Left)
                    {
                        cellRect.Width = cellRect.Right - this.ClientRectangle.Left;
                        cellRect.X = this.ClientRectangle.Left;
                    }
                    if (cellRect.Right > this.ClientRectangle.Right)
                        cellRect.Width = this.ClientRectangle.Right - cellRect.X;

                    // The height loses one pixel for Both, Horizontal and RowOutline gridlines;
                    // the width loses one for None, Horizontal and RowOutline.
                    if (layout.Table.GetDefaultOrGridEXGridLines() == GridLines.Both || layout.Table.GetDefaultOrGridEXGridLines() == GridLines.Horizontal
                       || layout.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                        cellRect.Height--;

                    if (layout.Table.GetDefaultOrGridEXGridLines() == GridLines.None || layout.Table.GetDefaultOrGridEXGridLines() == GridLines.Horizontal
                       || layout.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                        cellRect.Width--;

                    DrawCellExtended(g, cellRect, focusStyle, false);
                }
            }

            if (currentGridEXColumn != null)
            {
                // In SingleCell mode the focused cell is framed when the layout has an item for
                // currentGridEXColumn. A right and a bottom border each trim one pixel, from the width and the height
                // respectively.
                if (cellSelectionMode == CellSelectionMode.SingleCell)
                {
                    LayoutItem layoutColumn = layout.GetCellItem(currentGridEXColumn);
                    if (layoutColumn != null)
                    {
                        cellRect = this.AdjustCalcRectangle(layoutColumn.GetBounds(), layoutColumn.Scrollable);
                        if (layoutColumn.HasRightBorder)
                            cellRect.Width -= 1;

                        if (layoutColumn.HasBottomBorder)
                            cellRect.Height -= 1;

                        FocusStyle appearance = focusStyle;

                        DrawCellExtended(g, cellRect, appearance, true);
                    }
                }
            }

            if (dispose)
            {
                g.Dispose();
                g = null;
            }
        }

        /// <summary>
        /// Dotted draws a 50 percent black-and-white hatch outline. Solid uses the hot-element
        /// border color from controlStyle's style when i().a() is true, and selectedFormatStyleValue's BackColor otherwise. Any
        /// other style draws nothing.
        /// </summary>
        private void DrawCellExtended(Graphics g, Rectangle rect, FocusStyle appearance, bool cellFocus)
        {
            if (appearance == FocusStyle.Dotted)
            {
                Color backColor = Color.Black;
                Color foreColor = Color.White;

                Brush brush = new HatchBrush(HatchStyle.Percent50,
                backColor, foreColor);
                Pen backRectPen = new Pen(brush);
                JNSCK.DrawBackground(g, backRectPen, rect);
                backRectPen.Dispose();
                brush.Dispose();
            }
            else if (appearance == FocusStyle.Solid)
            {
                Pen framePen;
                if (controlStyle.Stylers.GridLines.UseThemes)
                    framePen = new Pen(controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.HotElementBorder));
                else
                    framePen = new Pen(selectedFormatStyleValue.BackColor);

                JNSCK.DrawBackground(g, framePen, rect);
                framePen.Dispose();
                framePen = null;
            }
        }

        /// <summary>
        /// Card-view counterpart of DrawFocusCell: frames the whole card while the control or a
        /// child has focus, with the same Graphics handling and horizontal clamping.
        /// </summary>
        private void DrawFocusRow(Graphics g, LayoutItem layout)
        {
            if (!ContainsFocus)
                return;

            bool dispose = false;
            if (g == null)
            {
                if (IsDisposed || Disposing)
                    return;

                dispose = true;
                g = this.CreateGraphics();
            }

            Rectangle rowRect = this.AdjustCalcRectangle(layout.GetBounds(), true);
            if (rowRect.Left < this.ClientRectangle.Left)
            {
                rowRect.Width = rowRect.Right - this.ClientRectangle.Left;
                rowRect.X = this.ClientRectangle.Left;
            }
            if (rowRect.Right > this.ClientRectangle.Right)
                rowRect.Width = this.ClientRectangle.Right - rowRect.X;

            // For card gridlines Both, Horizontal or FieldsOnly the height loses one pixel, and
            // the width also loses one when cardInnerSpacing is nonzero.
            if (cardViewGridlines == CardViewGridlines.Both ||
               cardViewGridlines == CardViewGridlines.Horizontal ||
               cardViewGridlines == CardViewGridlines.FieldsOnly)
            {
                rowRect.Height -= 1;
                if (cardInnerSpacing != 0)
                    rowRect.Width -= 1;
            }

            this.DrawCellExtended(g, rowRect, focusStyle, true);

            if (dispose)
            {
                g.Dispose();
                g = null;
            }
        }

#endregion

        /// <summary>
        /// In TableView, codes 2 and 3 pass j().g() to d, and 3 also forces an immediate repaint.
        /// Code 1 moves FirstRow from k().g() only when continuousScroll is set and otherwise just updates k().
        /// Code 0 always moves FirstRow, and any other code does nothing.
        /// </summary>
        protected internal override void OnScrollBarScroll(int scrollCode)
        {
            if (viewMode == View.TableView)
            {
                switch (scrollCode)
                {
                    case 2:
                        ScrollHorizontallyTo(base.HorizontalScrollBar.Value);
                        break;

                    case 3:
                        ScrollHorizontallyTo(base.HorizontalScrollBar.Value);
                        this.Update();
                        break;

                    case 1:
                        if (continuousScroll)
                        {
                            this.FirstRow = base.VerticalScrollBar.Value;
                            this.Update();
                        }
                        else
                            base.VerticalScrollBar.Update();
                        break;

                    case 0:
                        this.FirstRow = base.VerticalScrollBar.Value;
                        break;
                }
            }
            else
            {
                // In other views the roles swap: j() drives FirstRow for code 2, and for code 3
                // only when continuousScroll is set, while codes 0 and 1 pass k().g() to f.
                switch (scrollCode)
                {
                    case 2:
                        this.FirstRow = base.HorizontalScrollBar.Value;
                        break;

                    case 3:
                        if (continuousScroll)
                            this.FirstRow = base.HorizontalScrollBar.Value;
                        break;

                    case 0:
                    case 1:
                        SetVerticalScrolling(base.VerticalScrollBar.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the root table's header layout with a temporary Graphics and returns the left
        /// edge of the leftmost visible column or empty header to the right of horizontalScrollOffset, in horizontalScrollOffset's
        /// coordinates. With horizontalScrollOffset 100, offset 10 and headers at X 50, 130 and 200, it returns 120.
        /// Returns horizontalScrollOffset + 20 when there is no root table or no such header.
        /// </summary>
        private int GetNextVisibleColumnPosition()
        {
            int nextVisibleColumnPosition = -1;
            Graphics g = this.CreateGraphics();
            LayoutItem lc = null;
            if (this.RootTable != null)
            {
                GridEXFormatStyle headerFormatStyle = GetHeaderFormatStyle(RootTable);
                LayoutRowInfo layout = RootTable.Layout(g, (JanusRow)null, (JanusRow)null, headerFormatStyle, GetFrozenColumnCount(), true);
                int workOffsetValue = GetFrozenWidth(layout);
                foreach (LayoutItem item in layout.items)
                {
                    if (item.ItemType == LayoutItemType.ColumnHeader || item.ItemType == LayoutItemType.EmptyHeader)
                    {
                        if (item.Scrollable)
                        {
                            Rectangle rect = item.GetBounds();
                            // Item X values include the offset from b(layout), so horizontalScrollOffset is shifted by
                            // that offset before comparing, and the offset is removed from the
                            // result.
                            if (rect.X > horizontalScrollOffset + workOffsetValue)
                            {
                                // Keeps the leftmost candidate: a later header replaces it only
                                // when it lies strictly to its left.
                                if (lc != null && lc.GetBounds().X <= rect.X)
                                    continue;

                                lc = item;
                                nextVisibleColumnPosition = rect.X - workOffsetValue;
                            }
                        }
                    }
                }
            }
            g.Dispose();

            if (nextVisibleColumnPosition == -1)
                return horizontalScrollOffset + 20;
            else
                return nextVisibleColumnPosition;
        }

    }
}
