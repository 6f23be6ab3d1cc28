/*
 * Paints the rows of the grid's layout and keeps row and cell error text in step with the bound
 * items. DrawLayoutRow is the entry point for one layout row: it first draws the horizontal
 * separator lines that depend on the next row, then hands off to a painter for the row's type.
 * Each painter builds a format style in layers with `a`, going from the table level to the row,
 * the column, the cell, errors and selection. It paints every item that meets the rectangle `arl`,
 * then passes each derived style that differs from its parent to `bvf`, innermost first. Items for
 * which `f` returns true are held back from the first pass and painted in a second pass, only when
 * `aW()` (or `azx` for the filter row) is nonzero. The error helpers fill the error text that
 * DrawDataRow reads through RowHasErrors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Janus.Windows.GridEX.Internal;
using System.Drawing.Design;
using System.Drawing.Printing;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl
    {
        #region Row painting

        /// <summary>
        /// Draws the hint text of the filter row over its first editable text cell.
        /// </summary>
        private void DrawFilterRowInfoText(Graphics graphics, JNSBQ layoutRow)
        {
            // The hint is drawn only when all four tests pass: the row has a GridEXRow, that row
            // is not `atq`, the flag `auu` is set, and the hint string `awi` is not empty.
            if (layoutRow.GridEXRow != null && layoutRow.GridEXRow != atq && auu && awi.Length > 0)
            {
                JNSBR textCell = null;
                // Picks the first cell in layout order that qualifies, so the hint always starts
                // over the leftmost editable text column and never over a checkbox or combo-only
                // column.
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (item.ahp == LayoutItemType.FilterRowCell)
                    {
                        // A cell qualifies only if it is editable and its column shows text,
                        // either alone or next to an image.
                        if (item.ahi.EditType != EditType.NoEdit && (item.ahi.ColumnType == ColumnType.Text || item.ahi.ColumnType == ColumnType.ImageAndText))
                        {
                            textCell = item;
                            break;
                        }
                    }
                }

                if (textCell != null)
                {
                    Rectangle textBounds = textCell.bsi();
                    // The hint box is stretched from the cell's left edge to one pixel short of
                    // the row's right edge, so long hints can run over the following cells. For
                    // example, a cell with Left 120 in a row with Right 600 gives a width of 479.
                    textBounds.Width = layoutRow.bsg().Right - textBounds.Left - 1;
                    // The widened box goes through `a` with the cell's `ahf`, as every item
                    // rectangle in this file does before drawing or clipping.
                    textBounds = this.a(textBounds, textCell.ahf);
                    Brush textBrush = gz.e();
                    // The hint is kept to a single line: NoWrap together with EllipsisCharacter
                    // trimming cuts overflow at the box edge with an ellipsis, and the text is
                    // centred vertically.
                    StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                    format.Alignment = StringAlignment.Near;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    format.LineAlignment = StringAlignment.Center;
                    // The hint uses the control's Font, not any filter-row style, and the brush
                    // comes from `gz.e()`.
                    graphics.DrawString(awi, Font, textBrush, textBounds, format);
                    format.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the separator lines of a layout row and then the row itself according to its type.
        /// </summary>
        private void DrawLayoutRow(Graphics graphics, JNSBQ layoutRow, JNSBQ nextRow)
        {
            // A line is drawn under a row that is followed by a Space row, unless the row is the
            // column header. It appears only when the row's grid line setting includes horizontal
            // lines.
            if (nextRow != null && nextRow.agw == LayoutRowType.Space && layoutRow.agw != LayoutRowType.ColumnHeader)
            {
                if (layoutRow.agt.a() == GridLines.Both || layoutRow.agt.a() == GridLines.Horizontal)
                {
                    // When `d` is zero or negative there is no span to draw, so this line is
                    // skipped.
                    if (layoutRow.d > 0)
                    {
                        // The line runs from x = `agv` to x = `d` at y = `agx.Y + c`. Only Left,
                        // Right and Top are used afterwards. For example, agv 10 and d 300 give a
                        // line from 10 to 300.
                        Rectangle spaceLine = new Rectangle(layoutRow.agv, layoutRow.agx.Y + layoutRow.c, layoutRow.d - layoutRow.agv, layoutRow.agx.Y + layoutRow.c);
                        // Every separator rectangle in this method goes through `a` with the flag
                        // `aW() == 0` before it is drawn.
                        spaceLine = this.a(spaceLine, aW() == 0);
                        // All separator lines in this method use the pen from `asg` when `asf` is
                        // set, and otherwise the pen from the row's own `agt`.
                        if (asf)
                        {
                            graphics.DrawLine(asg.a(), spaceLine.Left, spaceLine.Top, spaceLine.Right, spaceLine.Top);
                        }
                        else
                        {
                            graphics.DrawLine(layoutRow.agt.a(), spaceLine.Left, spaceLine.Top, spaceLine.Right, spaceLine.Top);
                        }
                    }
                }
            }

            // When `aur` is zero and the next row belongs to a deeper table level, a separator is
            // drawn only across the part to the left of the child row. This marks where the child
            // rows are indented.
            if (aur == 0 && nextRow != null && nextRow.Table.HierarchyLevel > layoutRow.Table.HierarchyLevel)
            {
                if (layoutRow.agt.a() == GridLines.Both || layoutRow.agt.a() == GridLines.Horizontal)
                {
                    if (layoutRow.d > 0)
                    {
                        Rectangle childLine = new Rectangle(layoutRow.agv, layoutRow.agx.Y + layoutRow.c, layoutRow.d - layoutRow.agv, layoutRow.agx.Y + layoutRow.c);
                        childLine = this.a(childLine, aW() == 0);
                        Rectangle childBounds = nextRow.bsg();
                        // For child data rows of a table whose `e()` is true, the child's start
                        // moves left past its row header plus one pixel. Group header and group
                        // total rows are not shifted.
                        if (nextRow.Table.e() && nextRow.agw != LayoutRowType.GroupHeaderRow && nextRow.agw != LayoutRowType.GroupTotalRow)
                        {
                            // For example, child bounds at X 200 with a RowHeaderWidth of 20 give
                            // X 179, so the line stops at 178.
                            childBounds.X -= nextRow.Table.RowHeaderWidth + 1;
                        }
                        // If the child starts at or before the parent line's start, no line is
                        // drawn, which avoids drawing a zero-length or reversed line.
                        if (childLine.X < childBounds.X)
                        {
                            if (asf)
                            {
                                graphics.DrawLine(asg.a(), childLine.Left, childLine.Top, childBounds.X - 1, childLine.Top);
                            }
                            else
                            {
                                graphics.DrawLine(layoutRow.agt.a(), childLine.Left, childLine.Top, childBounds.X - 1, childLine.Top);
                            }
                        }
                    }
                }
            }

            // A group header followed by a Space row or a group total row gets a line along its
            // upper edge.
            if (layoutRow.agw == LayoutRowType.GroupHeaderRow && nextRow != null)
            {
                if (nextRow.agw == LayoutRowType.Space || nextRow.agw == LayoutRowType.GroupTotalRow)
                {
                    if (layoutRow.agt.a() == GridLines.Both || layoutRow.agt.a() == GridLines.Horizontal)
                    {
                        Rectangle headerLine = layoutRow.bsg();
                        // Moving Y up by one puts the line on the pixel just above the row's own
                        // bounds.
                        headerLine.Y -= 1;
                        headerLine = this.a(headerLine, aW() == 0);
                        if (asf)
                        {
                            graphics.DrawLine(asg.a(), headerLine.Left, headerLine.Top, headerLine.Right, headerLine.Top);
                        }
                        else
                        {
                            graphics.DrawLine(layoutRow.agt.a(), headerLine.Left, headerLine.Top, headerLine.Right, headerLine.Top);
                        }
                    }
                }
            }

            // Group total rows use the same rule as group headers: when a Space row or another
            // group total follows, a line is drawn one pixel above the row.
            if (layoutRow.agw == LayoutRowType.GroupTotalRow && nextRow != null)
            {
                if (nextRow.agw == LayoutRowType.Space || nextRow.agw == LayoutRowType.GroupTotalRow)
                {
                    if (layoutRow.agt.a() == GridLines.Both || layoutRow.agt.a() == GridLines.Horizontal)
                    {
                        Rectangle totalLine = layoutRow.bsg();
                        totalLine.Y -= 1;
                        totalLine = this.a(totalLine, aW() == 0);
                        if (asf)
                        {
                            graphics.DrawLine(asg.a(), totalLine.Left, totalLine.Top, totalLine.Right, totalLine.Top);
                        }
                        else
                        {
                            graphics.DrawLine(layoutRow.agt.a(), totalLine.Left, totalLine.Top, totalLine.Right, totalLine.Top);
                        }
                    }
                }
            }

            // `rowStyle` holds only the styles this method owns: the NewRow, EmptyRow, DataRow and
            // Space cases set it, and it is released once after the switch. The other row types
            // build and release their own styles.
            GridEXFormatStyle rowStyle = null;
            switch (layoutRow.agw)
            {
                case LayoutRowType.ColumnHeader:
                    DrawColumnHeaderRow(graphics, layoutRow);
                    break;
                case LayoutRowType.GroupByBox:
                    h(graphics, layoutRow);
                    break;
                case LayoutRowType.GroupTotalRow:
                    DrawGroupTotalRow(graphics, layoutRow);
                    break;
                case LayoutRowType.NewRow:
                    // A new row placed at the top uses the table style from `i`. In any other
                    // position it is styled like a data row, with `axb` and then the table's
                    // NewRowFormatStyle layered on top.
                    if (layoutRow.Table.a() == NewRowPosition.TopRow)
                    {
                        rowStyle = i(layoutRow.Table);
                    }
                    else
                    {
                        rowStyle = this.a(layoutRow.Table, layoutRow.agy.a().aer);
                        GridEXFormatStyle newRowStyle = rowStyle.a(axb);
                        if (layoutRow.Table != null && layoutRow.Table.NewRowFormatStyle != null)
                        {
                            GridEXFormatStyle tableNewRowStyle = newRowStyle.a(layoutRow.Table.NewRowFormatStyle);
                            // The intermediate style is released only when layering the table's
                            // NewRowFormatStyle produced a new object. This keeps `bvf` from
                            // running twice on the same instance.
                            if (tableNewRowStyle != newRowStyle)
                            {
                                newRowStyle.bvf();
                            }
                            newRowStyle = tableNewRowStyle;
                        }
                        // The base data-row style is released here because only the layered
                        // new-row style goes on to be drawn and released after the switch.
                        rowStyle.bvf();
                        rowStyle = newRowStyle;
                    }
                    DrawDataRow(graphics, layoutRow, rowStyle);
                    // After the cells, `this.a(graphics, layoutRow)` draws one more pass over the
                    // new row, on top of its cells.
                    this.a(graphics, layoutRow);
                    break;
                case LayoutRowType.FilterRow:
                    DrawFilterRow(graphics, layoutRow);
                    break;
                case LayoutRowType.EmptyRow:
                    // Empty filler rows take their base style from the row's own `a()` and not
                    // from `agy.a().aer`, which the data-row case uses.
                    rowStyle = this.a(layoutRow.Table, layoutRow.a());
                    DrawDataRow(graphics, layoutRow, rowStyle);
                    break;
                case LayoutRowType.DataRow:
                    rowStyle = this.a(layoutRow.Table, layoutRow.agy.a().aer);
                    DrawDataRow(graphics, layoutRow, rowStyle);
                    break;
                case LayoutRowType.GroupHeaderRow:
                    DrawGroupHeaderRow(graphics, layoutRow);
                    break;
                case LayoutRowType.TotalRow:
                    DrawTotalRow(graphics, layoutRow);
                    break;
                // Space rows paint every item with the table's `e` style, with no clipping test
                // and no per-item style layering.
                case LayoutRowType.Space:
                    rowStyle = e(layoutRow.Table);
                    foreach (JNSBR item in layoutRow.ags)
                    {
                        this.a(graphics, item, rowStyle);
                    }
                    break;
            }

            if (rowStyle != null)
            {
                rowStyle.bvf();
            }
            // When the row's GridEXRow is `atq`, `i` draws over the finished row. This has to
            // happen last so nothing painted earlier covers it.
            if (layoutRow.agy == atq)
            {
                i(graphics, layoutRow);
            }
        }

        /// <summary>
        /// Draws the cells of a total row.
        /// </summary>
        private void DrawTotalRow(Graphics graphics, JNSBQ layoutRow)
        {
            // The early-out tests a band as wide as the client area at the row's Y with height
            // `agu`, so a row that lies fully outside `arl` builds no styles at all.
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            if (Rectangle.Intersect(arl, rowBounds).IsEmpty)
            {
                return;
            }

            GridEXFormatStyle totalRowStyle = f(layoutRow.Table);
            // The style chain for a total row is the table's total-row style from `f`, then the
            // row's RowStyle.
            GridEXFormatStyle rowStyle = totalRowStyle.a(layoutRow.agy.RowStyle);
            GridEXFormatStyle selectionStyle = null;
            // A selection style is picked only for a selected row. In SingleCell mode it is always
            // picked; in other modes only when `atu` holds more than one entry or `atr` is null.
            // In the remaining case `selectionStyle` stays null.
            if (layoutRow.agy.Selected)
            {
                if (ath == CellSelectionMode.SingleCell)
                {
                    selectionStyle = GetSelectionStyle();
                }
                else if (atu.Count > 1 || atr == null)
                {
                    selectionStyle = GetSelectionStyle();
                }
            }

            // First pass: items for which `f(item)` is true are skipped here and painted in the
            // second pass, so they end up on top of the others.
            foreach (JNSBR item in layoutRow.ags)
            {
                if (f(item))
                {
                    continue;
                }
                // Each item is clipped against `arl` on its own, so only the visible cells of a
                // partly visible row are styled and drawn.
                Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                {
                    continue;
                }

                // `columnStyle` starts as the row style and is replaced only when the column has
                // its own CellStyle. The cell's FormatStyle is then looked up by the column's
                // `baw` index into the row's Cells.
                GridEXFormatStyle columnStyle = rowStyle;
                GridEXFormatStyle cellStyle;
                if (item.ahi != null)
                {
                    if (item.ahi.CellStyle != null)
                    {
                        columnStyle = rowStyle.a(item.ahi.CellStyle);
                    }
                    cellStyle = columnStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                }
                else
                {
                    cellStyle = columnStyle;
                }

                GridEXFormatStyle drawStyle = cellStyle;
                if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.EmptyCell || item.ahp == LayoutItemType.TotalRowCell))
                {
                    // The selection overlay is left off the one cell whose column is `atr` on the
                    // row `atq`. Every other empty or total cell of a selected row gets it.
                    if (layoutRow.agy != atq || atr == null || item.ahi != atr)
                    {
                        drawStyle = cellStyle.a(selectionStyle);
                    }
                }

                this.a(graphics, item, drawStyle);
                // Derived styles are released innermost first. Each one is released only when it
                // differs from the style it was built on, so a layer that added nothing is not
                // released twice.
                if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                {
                    if (drawStyle != cellStyle)
                    {
                        drawStyle.bvf();
                    }
                    if (cellStyle != columnStyle)
                    {
                        cellStyle.bvf();
                    }
                    if (columnStyle != rowStyle)
                    {
                        columnStyle.bvf();
                    }
                }
            }

            // Second pass, run only when `aW()` is nonzero: it paints the items deferred above
            // with the same selection rule.
            if (aW() != 0)
            {
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (!f(item))
                    {
                        continue;
                    }
                    Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                    if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                    {
                        continue;
                    }

                    GridEXFormatStyle cellStyle;
                    if (item.ahi != null)
                    {
                        // In this pass only the cell's FormatStyle is layered onto the row style;
                        // the column's CellStyle is not used.
                        cellStyle = rowStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                    }
                    else
                    {
                        cellStyle = rowStyle;
                    }

                    GridEXFormatStyle drawStyle = cellStyle;
                    if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.EmptyCell || item.ahp == LayoutItemType.TotalRowCell))
                    {
                        if (layoutRow.agy != atq || atr == null || item.ahi != atr)
                        {
                            drawStyle = cellStyle.a(selectionStyle);
                        }
                    }

                    this.a(graphics, item, drawStyle);
                    if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                    {
                        if (drawStyle != cellStyle)
                        {
                            drawStyle.bvf();
                        }
                        if (cellStyle != rowStyle)
                        {
                            cellStyle.bvf();
                        }
                    }
                }
            }

            // The two row-level styles are released last, after all item styles built on them.
            rowStyle.bvf();
            totalRowStyle.bvf();
        }

        /// <summary>
        /// Draws a group header row.
        /// </summary>
        private void DrawGroupHeaderRow(Graphics graphics, JNSBQ layoutRow)
        {
            // Unlike the other painters, the full chain (table group style, the group column's
            // GroupRowStyle, RowStyle, then the row's `a()`) is built before the visibility test.
            // That is why the four releases at the end run on both paths.
            GridEXFormatStyle groupRowStyle = g(layoutRow.Table);
            GridEXFormatStyle columnGroupStyle = groupRowStyle.a(layoutRow.GridEXRow.Group.Column.GroupRowStyle);
            GridEXFormatStyle rowStyle = columnGroupStyle.a(layoutRow.agy.RowStyle);
            GridEXFormatStyle formatStyle = rowStyle.a(layoutRow.agy.a());
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            if (!Rectangle.Intersect(arl, rowBounds).IsEmpty)
            {
                GridEXFormatStyle drawStyle;
                // For a selected group header, `GetSelectionStyle()` is layered on with none of
                // the cell-mode tests the other row types use.
                if (layoutRow.agy.Selected)
                {
                    drawStyle = formatStyle.a(GetSelectionStyle());
                }
                else
                {
                    drawStyle = formatStyle;
                }
                // Every item of the group header gets the same style, with no per-item clipping
                // and no deferred second pass.
                foreach (JNSBR item in layoutRow.ags)
                {
                    this.a(graphics, item, drawStyle);
                }
                if (drawStyle != formatStyle)
                {
                    drawStyle.bvf();
                }
            }
            // The four chain levels are released in reverse order of construction.
            formatStyle.bvf();
            rowStyle.bvf();
            columnGroupStyle.bvf();
            groupRowStyle.bvf();
        }

        #endregion

        #region Error info

        /// <summary>
        /// Reads the row error of the bound item and returns whether the row has an error.
        /// </summary>
        private bool RowHasErrors(GridEXRow row)
        {
            // Any exception raised while reading the bound item's error is turned into an error on
            // the row instead of escaping the paint code.
            try
            {
                // When `row.k` is true, the bound item is not read again and the stored text from
                // `row.b()` decides the result.
                if (!row.k)
                {
                    if (row.DataRow is IDataErrorInfo)
                    {
                        IDataErrorInfo errorInfo = (IDataErrorInfo)row.DataRow;
                        // The error text is stored as the value of `global::b.a` followed by the
                        // item's Error. A null Error concatenates as empty and does not throw.
                        row.a(global::b.a("") + errorInfo.Error);
                    }
                    else if (row.DataRow is DataRow)
                    {
                        // For a DataRow, the row-level RowError is stored in the same way.
                        row.a(global::b.a("") + ((DataRow)row.DataRow).RowError);
                    }
                }
                // A row counts as erroneous exactly when the stored text is non-empty.
                return row.b().Length > 0;
            }
            catch (Exception ex)
            {
                // The exception message becomes the stored error text, so the failure shows on the
                // row like any other error and the method reports true.
                row.a(ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Updates the error text and error icon of a cell from its bound item.
        /// </summary>
        private void UpdateCellErrorInfo(GridEXCell cell)
        {
            // Nothing is updated while `azu` is false, so the cell keeps whatever error text and
            // image it already had.
            if (!azu)
            {
                return;
            }
            GridEXRow row = cell.Row;
            // IDataErrorInfo is checked first, so an item that implements it never takes the
            // DataRow branch. Items of any other type leave the cell unchanged.
            if (row.DataRow is IDataErrorInfo)
            {
                IDataErrorInfo errorInfo = (IDataErrorInfo)row.DataRow;
                SetCellError(errorInfo, cell);
                return;
            }
            if (row.DataRow is DataRow)
            {
                SetCellError((DataRow)row.DataRow, cell);
            }
        }

        /// <summary>
        /// Copies the column-level error of a DataRow onto the cell, or clears it when the column
        /// has no error.
        /// </summary>
        private void SetCellError(DataRow dataRow, GridEXCell cell)
        {
            // Unbound columns have no DataMember to look up, so they are left untouched.
            if (cell == null || !cell.Column.Bound)
            {
                return;
            }
            // This returns without changes when the DataRow has no table or when the table has no
            // column named by DataMember. Calling GetColumnError with an unknown name would throw.
            if (dataRow.Table == null || dataRow.Table.Columns[cell.Column.DataMember] == null)
            {
                return;
            }
            string error = dataRow.GetColumnError(cell.Column.DataMember);
            if (error.Length > 0)
            {
                // On an error, the cell gets the error text and the image from `aV()`. The flag
                // set by `cell.b(...)` records whether an image was actually assigned.
                cell.a(error);
                cell.Image = aV();
                cell.b(cell.Image != null);
                return;
            }
            cell.a(global::b.a(""));
            // When clearing, the image is removed only if that flag is set, so an image the error
            // branch did not assign is kept.
            if (cell.b())
            {
                cell.Image = null;
                cell.b(false);
            }
        }

        /// <summary>
        /// Same contract as the DataRow overload, but the column error comes from the
        /// IDataErrorInfo indexer keyed by DataMember.
        /// </summary>
        private void SetCellError(IDataErrorInfo errorInfo, GridEXCell cell)
        {
            if (cell == null || errorInfo == null || cell.Column == null || !cell.Column.Bound)
            {
                return;
            }
            // The error text defaults to the value of `global::b.a`. The indexer is consulted only
            // when the column's `a()` is non-null.
            string error = global::b.a("");
            try
            {
                if (cell.Column.Bound && cell.Column.a() != null)
                {
                    // Any exception from the item's indexer is swallowed, so the default text
                    // stays and the cell is cleared instead of marked.
                    error = errorInfo[cell.Column.DataMember];
                }
            }
            catch
            {
            }
            // A null result from the indexer is treated as no error.
            if (error != null && error.Length > 0)
            {
                cell.a(error);
                cell.Image = aV();
                cell.b(cell.Image != null);
                return;
            }
            cell.a(global::b.a(""));
            if (cell.b())
            {
                cell.Image = null;
                cell.b(false);
            }
        }

        #endregion

        /// <summary>
        /// Returns whether both rows refer to the same underlying item.
        /// </summary>
        private bool IsSameRow(GridEXRow first, GridEXRow second)
        {
            // Two null rows count as the same, while one null row never matches a non-null row.
            if (first == null)
            {
                return second == null;
            }
            if (second == null)
            {
                return false;
            }
            // Rows are compared by the object returned from `a()` and not by the GridEXRow
            // instances. Two distinct row objects built over the same item therefore count as the
            // same row.
            return object.ReferenceEquals(first.a(), second.a());
        }

        #region Row painting

        /// <summary>
        /// Draws the cells of a data, new or empty row.
        /// </summary>
        private void DrawDataRow(Graphics graphics, JNSBQ layoutRow, GridEXFormatStyle baseStyle)
        {
            // A row that lies wholly outside `arl` returns before any style is built, so it has
            // nothing to release.
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            if (Rectangle.Intersect(arl, rowBounds).IsEmpty)
            {
                return;
            }

            // The selection style is chosen as in the total row: always in SingleCell mode,
            // otherwise only when `atu` holds more than one entry or `atr` is null.
            GridEXFormatStyle selectionStyle = null;
            if (layoutRow.agy.Selected)
            {
                if (ath == CellSelectionMode.SingleCell)
                {
                    selectionStyle = GetSelectionStyle();
                }
                else if (atu.Count > 1 || atr == null)
                {
                    selectionStyle = GetSelectionStyle();
                }
            }
            // `baseStyle` belongs to the caller, so only the row-level layers built here are
            // released at the end.
            GridEXFormatStyle rowStyle = baseStyle.a(layoutRow.agy.RowStyle);
            GridEXFormatStyle formatStyle = rowStyle.a(layoutRow.agy.a());

            foreach (JNSBR item in layoutRow.ags)
            {
                if (f(item))
                {
                    continue;
                }
                Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                // Preview rows are clamped to start at the client area's left edge before
                // clipping, so a preview starting left of the visible area still counts as
                // visible.
                if (item.ahp == LayoutItemType.PreviewRow && itemBounds.X < ClientRectangle.X)
                {
                    itemBounds.X = ClientRectangle.X;
                }
                if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                {
                    continue;
                }

                GridEXFormatStyle linkStyle = null;
                GridEXFormatStyle columnStyle = null;
                GridEXFormatStyle conditionStyle = null;
                GridEXFormatStyle cellStyle;
                // For real cells (not preview rows) the style is layered in this order: `awq` for
                // link columns, the column's CellStyle, the cell's `a()` style, and finally the
                // cell's own FormatStyle. A later layer can override an earlier one.
                if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                {
                    if (item.ahi.ColumnType == ColumnType.Link)
                    {
                        linkStyle = formatStyle.a(awq);
                    }
                    else
                    {
                        linkStyle = formatStyle;
                    }
                    columnStyle = linkStyle.a(item.ahi.CellStyle);
                    conditionStyle = columnStyle.a(layoutRow.agy.Cells[item.ahi.baw].a());
                    cellStyle = conditionStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                }
                else
                {
                    cellStyle = formatStyle;
                }

                GridEXFormatStyle errorStyle = cellStyle;
                // Only DataRow rows get the `awp` error layer. RowHasErrors runs for every drawn
                // cell, so a row whose `k` is false has its bound item's error read again for each
                // cell.
                if (layoutRow.agw == LayoutRowType.DataRow && RowHasErrors(layoutRow.agy))
                {
                    errorStyle = cellStyle.a(awp);
                }

                GridEXFormatStyle drawStyle = errorStyle;
                if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.DataCell || item.ahp == LayoutItemType.EmptyCell))
                {
                    // The cell whose column is `atr` on the row matching `atq` (compared with
                    // IsSameRow) gets `awr`, but only while the control contains focus. Every
                    // other data or empty cell of a selected row gets the selection style.
                    if (!IsSameRow(layoutRow.agy, atq) || atr == null || item.ahi != atr || !ContainsFocus)
                    {
                        drawStyle = errorStyle.a(selectionStyle);
                    }
                    else
                    {
                        drawStyle = errorStyle.a(awr);
                    }
                }

                this.a(graphics, item, drawStyle);
                // Preview-row items are left out of this release block because the chain for them
                // is not built.
                if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                {
                    if (drawStyle != errorStyle)
                    {
                        drawStyle.bvf();
                    }
                    if (errorStyle != cellStyle)
                    {
                        errorStyle.bvf();
                    }
                    if (cellStyle != conditionStyle)
                    {
                        cellStyle.bvf();
                    }
                    if (conditionStyle != columnStyle)
                    {
                        conditionStyle.bvf();
                    }
                    if (columnStyle != linkStyle)
                    {
                        columnStyle.bvf();
                    }
                    if (linkStyle != formatStyle)
                    {
                        linkStyle.bvf();
                    }
                }
            }

            // Second pass, run only when `aW()` is nonzero: it paints the deferred items with the
            // same style layers as the first pass.
            if (aW() != 0)
            {
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (!f(item))
                    {
                        continue;
                    }
                    Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                    if (item.ahp == LayoutItemType.PreviewRow && itemBounds.X < ClientRectangle.X)
                    {
                        itemBounds.X = ClientRectangle.X;
                    }
                    if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                    {
                        continue;
                    }

                    GridEXFormatStyle linkStyle = null;
                    GridEXFormatStyle columnStyle = null;
                    GridEXFormatStyle conditionStyle = null;
                    GridEXFormatStyle cellStyle;
                    if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                    {
                        if (item.ahi.ColumnType == ColumnType.Link)
                        {
                            linkStyle = formatStyle.a(awq);
                        }
                        else
                        {
                            linkStyle = formatStyle;
                        }
                        columnStyle = linkStyle.a(item.ahi.CellStyle);
                        conditionStyle = columnStyle.a(layoutRow.agy.Cells[item.ahi.baw].a());
                        cellStyle = conditionStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                    }
                    else
                    {
                        cellStyle = formatStyle;
                    }

                    GridEXFormatStyle errorStyle = cellStyle;
                    if (layoutRow.agw == LayoutRowType.DataRow && RowHasErrors(layoutRow.agy))
                    {
                        errorStyle = cellStyle.a(awp);
                    }

                    GridEXFormatStyle drawStyle = errorStyle;
                    if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.DataCell || item.ahp == LayoutItemType.EmptyCell))
                    {
                        // The focus case differs from the first pass: without focus, the `atr`
                        // cell on the matching row keeps its unselected style instead of taking
                        // the selection style.
                        if (!IsSameRow(layoutRow.agy, atq) || atr == null || item.ahi != atr)
                        {
                            drawStyle = errorStyle.a(selectionStyle);
                        }
                        else if (ContainsFocus)
                        {
                            drawStyle = errorStyle.a(awr);
                        }
                    }

                    this.a(graphics, item, drawStyle);
                    if (item.ahi != null && item.ahp != LayoutItemType.PreviewRow)
                    {
                        if (drawStyle != errorStyle)
                        {
                            drawStyle.bvf();
                        }
                        if (errorStyle != cellStyle)
                        {
                            errorStyle.bvf();
                        }
                        if (cellStyle != conditionStyle)
                        {
                            cellStyle.bvf();
                        }
                        if (conditionStyle != columnStyle)
                        {
                            conditionStyle.bvf();
                        }
                        if (columnStyle != linkStyle)
                        {
                            columnStyle.bvf();
                        }
                        if (linkStyle != formatStyle)
                        {
                            linkStyle.bvf();
                        }
                    }
                }
            }

            // The row-level layers are released last, each only when it is a distinct object from
            // its parent.
            if (formatStyle != rowStyle)
            {
                formatStyle.bvf();
            }
            if (rowStyle != baseStyle)
            {
                rowStyle.bvf();
            }
        }

        /// <summary>
        /// Draws the cells of the filter row and its hint text.
        /// </summary>
        private void DrawFilterRow(Graphics graphics, JNSBQ layoutRow)
        {
            // The filter-row style is taken before the visibility test, so it is released on the
            // early-return path as well.
            GridEXFormatStyle filterRowStyle = this.b(layoutRow.Table);
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            if (Rectangle.Intersect(arl, rowBounds).IsEmpty)
            {
                filterRowStyle.bvf();
                return;
            }

            GridEXFormatStyle selectionStyle = null;
            // Selection is read from `layoutRow.GridEXRow` here, while the per-cell tests below
            // use `agy`.
            if (layoutRow.GridEXRow.Selected)
            {
                if (ath == CellSelectionMode.SingleCell)
                {
                    selectionStyle = GetSelectionStyle();
                }
                else if (atu.Count > 1 || atr == null)
                {
                    selectionStyle = GetSelectionStyle();
                }
            }

            foreach (JNSBR item in layoutRow.ags)
            {
                if (f(item))
                {
                    continue;
                }
                Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                {
                    continue;
                }

                GridEXFormatStyle cellStyle;
                if (item.ahi != null)
                {
                    cellStyle = filterRowStyle.a(item.ahi.CellStyle);
                }
                else
                {
                    cellStyle = filterRowStyle;
                }

                GridEXFormatStyle drawStyle = cellStyle;
                // Filter cells and empty cells of a selected filter row get the selection overlay.
                // The exception is the `atr` cell when this row is `atq`, compared by reference
                // and not with IsSameRow.
                if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.FilterRowCell || item.ahp == LayoutItemType.EmptyCell))
                {
                    if (atq != layoutRow.GridEXRow || atr == null || item.ahi != atr)
                    {
                        drawStyle = cellStyle.a(selectionStyle);
                    }
                }

                this.a(graphics, item, drawStyle);
                if (drawStyle != cellStyle)
                {
                    drawStyle.bvf();
                }
                if (cellStyle != filterRowStyle)
                {
                    cellStyle.bvf();
                }
            }

            // The deferred items of the filter row are painted only when `azx` is nonzero; the
            // other painters test `aW()` here.
            if (azx != 0)
            {
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (!f(item))
                    {
                        continue;
                    }
                    Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                    if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                    {
                        continue;
                    }

                    GridEXFormatStyle cellStyle;
                    if (item.ahi != null)
                    {
                        cellStyle = filterRowStyle.a(item.ahi.CellStyle);
                    }
                    else
                    {
                        cellStyle = filterRowStyle;
                    }

                    GridEXFormatStyle drawStyle = cellStyle;
                    if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.FilterRowCell || item.ahp == LayoutItemType.EmptyCell))
                    {
                        if (atq != layoutRow.GridEXRow || atr == null || item.ahi != atr)
                        {
                            drawStyle = cellStyle.a(selectionStyle);
                        }
                    }

                    this.a(graphics, item, drawStyle);
                    if (drawStyle != cellStyle)
                    {
                        drawStyle.bvf();
                    }
                    if (cellStyle != filterRowStyle)
                    {
                        cellStyle.bvf();
                    }
                }
            }

            // The hint text is drawn after both passes so it sits on top of the filter cells. The
            // row style is released only after that.
            DrawFilterRowInfoText(graphics, layoutRow);
            filterRowStyle.bvf();
        }

        /// <summary>
        /// Returns the selection highlight style according to the focus and the HideSelection setting.
        /// </summary>
        private GridEXFormatStyle GetSelectionStyle()
        {
            // While the control contains focus, the active selection style `axd` is returned
            // whatever `auo` says.
            if (ContainsFocus)
            {
                return axd;
            }
            // Without focus, `auo` decides the result: Highlight keeps `axd`, HighlightInactive
            // switches to `axe`, and any other value gives null.
            switch (auo)
            {
                case HideSelection.Highlight:
                    return axd;
                case HideSelection.HighlightInactive:
                    return axe;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Draws the cells of a group total row.
        /// </summary>
        private void DrawGroupTotalRow(Graphics graphics, JNSBQ layoutRow)
        {
            // A group total row that does not meet `arl` returns before its styles are built.
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            if (Rectangle.Intersect(arl, rowBounds).IsEmpty)
            {
                return;
            }

            // The chain is the table's group-total style from `h`, then the group column's
            // GroupRowStyle, then the row's RowStyle.
            GridEXFormatStyle groupTotalStyle = h(layoutRow.Table);
            GridEXFormatStyle columnGroupStyle = groupTotalStyle.a(layoutRow.agy.Group.Column.GroupRowStyle);
            GridEXFormatStyle rowStyle = columnGroupStyle.a(layoutRow.agy.RowStyle);
            GridEXFormatStyle selectionStyle = null;
            if (layoutRow.agy.Selected)
            {
                if (ath == CellSelectionMode.SingleCell)
                {
                    selectionStyle = GetSelectionStyle();
                }
                else if (atu.Count > 1 || atr == null)
                {
                    selectionStyle = GetSelectionStyle();
                }
            }

            foreach (JNSBR item in layoutRow.ags)
            {
                if (f(item))
                {
                    continue;
                }
                Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                {
                    continue;
                }

                GridEXFormatStyle cellStyle;
                if (item.ahi != null)
                {
                    cellStyle = rowStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                }
                else
                {
                    cellStyle = rowStyle;
                }

                GridEXFormatStyle drawStyle = cellStyle;
                // Every empty or group-total cell of a selected row gets the selection overlay.
                // There is no exception for the `atr` cell here.
                if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.EmptyCell || item.ahp == LayoutItemType.GroupTotalCell))
                {
                    drawStyle = cellStyle.a(selectionStyle);
                }

                this.a(graphics, item, drawStyle);
                // Only items with a column built cell-level styles, so only those are released
                // here.
                if (item.ahi != null)
                {
                    if (drawStyle != cellStyle)
                    {
                        drawStyle.bvf();
                    }
                    if (cellStyle != rowStyle)
                    {
                        cellStyle.bvf();
                    }
                }
            }

            // Deferred items are painted in a second pass when `aW()` is nonzero, using the same
            // style rules.
            if (aW() != 0)
            {
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (!f(item))
                    {
                        continue;
                    }
                    Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                    if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                    {
                        continue;
                    }

                    GridEXFormatStyle cellStyle;
                    if (item.ahi != null)
                    {
                        cellStyle = rowStyle.a(layoutRow.agy.Cells[item.ahi.baw].FormatStyle);
                    }
                    else
                    {
                        cellStyle = rowStyle;
                    }

                    GridEXFormatStyle drawStyle = cellStyle;
                    if (layoutRow.agy.Selected && (item.ahp == LayoutItemType.EmptyCell || item.ahp == LayoutItemType.GroupTotalCell))
                    {
                        drawStyle = cellStyle.a(selectionStyle);
                    }

                    this.a(graphics, item, drawStyle);
                    if (item.ahi != null)
                    {
                        if (drawStyle != cellStyle)
                        {
                            drawStyle.bvf();
                        }
                        if (cellStyle != rowStyle)
                        {
                            cellStyle.bvf();
                        }
                    }
                }
            }

            // The three chain levels are released in reverse order of construction.
            rowStyle.bvf();
            columnGroupStyle.bvf();
            groupTotalStyle.bvf();
        }

        /// <summary>
        /// Draws the column header row, including table headers and column set headers.
        /// </summary>
        private void DrawColumnHeaderRow(Graphics graphics, JNSBQ layoutRow)
        {
            GridEXFormatStyle headerStyle = c(layoutRow.Table);
            // The visibility band starts at the row's own X (`agx.X`), not the client area's X,
            // but keeps the client width.
            Rectangle rowBounds = new Rectangle(layoutRow.agx.X, layoutRow.agx.Y, ClientRectangle.Width, layoutRow.agu);
            rowBounds = Rectangle.Intersect(arl, rowBounds);
            if (rowBounds.IsEmpty)
            {
                return;
            }

            foreach (JNSBR item in layoutRow.ags)
            {
                if (f(item))
                {
                    continue;
                }
                Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                {
                    continue;
                }

                GridEXFormatStyle itemStyle;
                // A table header takes its whole style from `d(item.a())` and not from the
                // header-row style. A column header layers the column's HeaderStyle, and an item
                // with `ahs` layers that HeaderStyle instead.
                if (item.ahp == LayoutItemType.TableHeader)
                {
                    itemStyle = d(item.a());
                }
                else if (item.ahi != null)
                {
                    itemStyle = headerStyle.a(item.ahi.HeaderStyle);
                }
                else if (item.ahs != null)
                {
                    itemStyle = headerStyle.a(item.ahs.HeaderStyle);
                }
                else
                {
                    itemStyle = headerStyle;
                }
                this.a(graphics, item, itemStyle);
                // Any per-item style that is a different object from the shared header style is
                // released right after the item is drawn.
                if (itemStyle != headerStyle)
                {
                    itemStyle.bvf();
                }
            }

            // Deferred header items are drawn in a second pass when `aW()` is nonzero, using the
            // same style choice as the first pass.
            if (aW() != 0)
            {
                foreach (JNSBR item in layoutRow.ags)
                {
                    if (!f(item))
                    {
                        continue;
                    }
                    Rectangle itemBounds = this.a(item.bsi(), item.ahf);
                    if (Rectangle.Intersect(arl, itemBounds).IsEmpty)
                    {
                        continue;
                    }

                    GridEXFormatStyle itemStyle;
                    if (item.ahp == LayoutItemType.TableHeader)
                    {
                        itemStyle = d(item.a());
                    }
                    else if (item.ahi != null)
                    {
                        itemStyle = headerStyle.a(item.ahi.HeaderStyle);
                    }
                    else if (item.ahs != null)
                    {
                        itemStyle = headerStyle.a(item.ahs.HeaderStyle);
                    }
                    else
                    {
                        itemStyle = headerStyle;
                    }
                    this.a(graphics, item, itemStyle);
                    if (itemStyle != headerStyle)
                    {
                        itemStyle.bvf();
                    }
                }
            }

            // The shared header style is released only once all items have been drawn with it.
            headerStyle.bvf();
        }

        #endregion
    }
}
