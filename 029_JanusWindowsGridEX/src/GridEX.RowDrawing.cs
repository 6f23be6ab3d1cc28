/*
 * Paints the grid's layout rows by building a chain of format styles for each item and passing
 * each item, its style and a clip rectangle to a(graphics, item, style, bounds). It also reports
 * which row or card is last on screen. Each row painter first skips rows whose vertical band
 * misses o(). It then splits the row at the frozen width b(row): items for which i(item) is true are clipped to the
 * frozen part on the left, and the rest to the scrollable part. Styles are layered table, row,
 * column, cell, then error, selection or focus; the selection layer comes from
 * GetSelectedFormatStyle and depends on cellSelectionMode, selectedItems, currentGridEXColumn and currentGridEXRow. Row and cell error text comes from
 * IDataErrorInfo or DataRow sources through HasRowError and the UpdateCellError overloads.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        /// <summary>
        /// Paints every item of the row with one new default GridEXFormatStyle, so no table, row,
        /// cell or selection styling is layered in. Nothing is drawn when the row's band, from
        /// row.a().Y down row.azz pixels across the full client width, does not meet o(). The
        /// clipBounds argument goes to each item unchanged.
        /// </summary>
        private void DrawRowItems(Graphics graphics, LayoutRowInfo row, LayoutRowInfo otherRow, Rectangle clipBounds)
        {
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (!Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle emptyStyle = new GridEXFormatStyle();
                foreach (LayoutItem item in row.items)
                {
                    DrawRow(graphics, item, emptyStyle, clipBounds);
                }
            }
        }
        /// <summary>
        /// In TableView the rows area runs vertically from bodyRowsTop to bodyRowsBottom across the full client width;
        /// in every other view it is the whole ClientRectangle. For example, with bodyRowsTop 40 and bodyRowsBottom 400
        /// on a control 600 wide starting at x 0, the result spans (0,40) to (600,400).
        /// </summary>
        [SpecialName]
        private Rectangle GetRowsBounds()
        {
            if (viewMode == Janus.Windows.GridEX.View.TableView)
                return Rectangle.FromLTRB(ClientRectangle.Left, bodyRowsTop, ClientRectangle.Right, bodyRowsBottom);
            return ClientRectangle;
        }
        /// <summary>
        /// Paints a total row. Each item starts from f(row.Table) with the row's RowStyle on top,
        /// then the column's CellStyle when it has one, then the cell's FormatStyle, and finally
        /// the selection style when the row is selected.
        /// </summary>
        private void DrawTotalRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (!Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle tableStyle = GetTotalRowFormatStyle(row.Table);
                GridEXFormatStyle rowStyle = tableStyle.Merge(row.gridEXRow.RowStyle);
                GridEXFormatStyle selectedStyle = null;
                // selectedStyle stays null unless the row is selected. When cellSelectionMode is not EntireRow,
                // it is set only if selectedItems.Count exceeds 1 or currentGridEXColumn is null, so with selectedItems.Count of 1 and currentGridEXColumn
                // set no selection style is taken.
                if (row.gridEXRow.Selected)
                {
                    if (cellSelectionMode == CellSelectionMode.EntireRow)
                    {
                        selectedStyle = GetSelectedFormatStyle();
                    }
                    else
                    {
                        if (selectedItems.Count > 1 || currentGridEXColumn == null)
                        {
                            selectedStyle = GetSelectedFormatStyle();
                        }
                    }
                }
                else
                {
                    selectedStyle = null;
                }
                // Splits the row at the x returned by b(row), the frozen width. For example, with bounds from 0 to
                // 800 and b(row) of 120, the frozen part is 0..120 and the scrollable part
                // 120..800; both then pass through a(rect, false) and are intersected with o().
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                scrollableBounds = Rectangle.Intersect(scrollableBounds, ClientRectangle);
                frozenBounds = Rectangle.Intersect(frozenBounds, ClientRectangle);
                foreach (LayoutItem item in row.items)
                {
                    // The separator is clipped only to o(), while other items get the frozen or
                    // scrollable part chosen by i(item). The bounds parameter is reassigned on
                    // every pass, so its original value is not used again after the split.
                    if (item.ItemType == LayoutItemType.TotalRowSeparator)
                    {
                        bounds = ClientRectangle;
                    }
                    else if (!i(item))
                    {
                        bounds = scrollableBounds;
                    }
                    else
                    {
                        bounds = frozenBounds;
                    }
                    // Here each item is tested against the part chosen above rather than against
                    // o(), so an item lying outside its own frozen or scrollable part is skipped.
                    Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                    if (!Rectangle.Intersect(bounds, itemBounds).IsEmpty)
                    {
                        GridEXFormatStyle columnStyle = rowStyle;
                        GridEXFormatStyle cellStyle;
                        // Items with no column (item.bau null) take the row style as is. Otherwise
                        // the column CellStyle is layered only when it is set, and the cell's own
                        // FormatStyle always follows.
                        if (item.Column != null)
                        {
                            if (item.Column.CellStyle != null)
                            {
                                columnStyle = rowStyle.Merge(item.Column.CellStyle);
                            }
                            cellStyle = columnStyle.Merge(row.gridEXRow.Cells[item.Column.Index].FormatStyle);
                        }
                        else
                        {
                            cellStyle = columnStyle;
                        }
                        GridEXFormatStyle finalStyle;
                        // In a selected row only EmptyCell and TotalRowCell items get the
                        // selection layer. In the row that is currentGridEXRow, the cell whose column is currentGridEXColumn
                        // keeps its plain cell style, while every such cell in other selected rows
                        // is highlighted.
                        if (row.gridEXRow.Selected)
                        {
                            if (item.ItemType == LayoutItemType.EmptyCell || item.ItemType == LayoutItemType.TotalRowCell)
                            {
                                if (row.gridEXRow == currentGridEXRow)
                                {
                                    if ((currentGridEXColumn == null || item.Column != currentGridEXColumn))
                                    {
                                        finalStyle = cellStyle.Merge(selectedStyle);
                                    }
                                    else
                                    {
                                        finalStyle = cellStyle;
                                    }
                                }
                                else
                                {
                                    finalStyle = cellStyle.Merge(selectedStyle);
                                }
                            }
                            else
                            {
                                finalStyle = cellStyle;
                            }
                        }
                        else
                        {
                            finalStyle = cellStyle;
                        }
                        DrawRow(graphics, item, finalStyle, bounds);
                        // Derived styles get cjq from the outermost inward, each only when it is a
                        // different instance from the style it was built on. This runs only for
                        // items with a column that are not preview rows, so rowStyle and
                        // tableStyle are never given cjq in this method.
                        if (item.Column != null && item.ItemType != LayoutItemType.PreviewRow)
                        {
                            if (finalStyle != cellStyle)
                            {
                                finalStyle.Dispose();
                            }
                            if (cellStyle != columnStyle)
                            {
                                cellStyle.Dispose();
                            }
                            if (columnStyle != rowStyle)
                            {
                                columnStyle.Dispose();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Paints a group header row; rows without a GridEXRow return before any style is built.
        /// The group style is chosen by groupRowVisualStyle, then RowStyle and row.bad.a() are layered on it, and
        /// the selection style is added for selected rows.
        /// </summary>
        private void DrawGroupHeaderRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            if (row.GridEXRow == null)
            {
                return;
            }
            GridEXFormatStyle groupStyle;
            // With UseRowStyle the group header starts from a(row.azx, row.a()). Outlook2003 and
            // every other groupRowVisualStyle value both layer the group's clt() on g(row.Table), so the two
            // remaining branches build the same chain.
            if (groupRowVisualStyle == GroupRowVisualStyle.UseRowStyle)
            {
                groupStyle = GetRowFormatStyle(row.Table, row.position);
            }
            else
            {
                if (groupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                {
                    groupStyle = GetGroupRowFormatStyle(row.Table);
                    groupStyle = groupStyle.Merge(row.GridEXRow.Group.GroupFormatStyle);
                }
                else
                {
                    GridEXFormatStyle tableGroupStyle = GetGroupRowFormatStyle(row.Table);
                    groupStyle = tableGroupStyle.Merge(row.GridEXRow.Group.GroupFormatStyle);
                }
            }
            GridEXFormatStyle rowStyle = groupStyle.Merge(row.gridEXRow.RowStyle);
            GridEXFormatStyle rowFormatStyle = rowStyle.WithConditionStyle(row.gridEXRow.GetJanusRow());
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (!Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle finalRowStyle;
                if (row.gridEXRow.Selected)
                {
                    GridEXFormatStyle selectedStyle = GetSelectedFormatStyle();
                    finalRowStyle = rowFormatStyle.Merge(selectedStyle);
                }
                else
                {
                    finalRowStyle = rowFormatStyle;
                }
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                scrollableBounds = Rectangle.Intersect(scrollableBounds, ClientRectangle);
                frozenBounds = Rectangle.Intersect(frozenBounds, ClientRectangle);
                // Group header cells are painted only when item.Text has text, and are clipped to
                // the frozen or scrollable part. Every other item is painted with the whole-row
                // style and the method's bounds, without the split.
                foreach (LayoutItem item in row.items)
                {
                    if (item.ItemType == LayoutItemType.GroupHeaderCell)
                    {
                        if ((item.Text).Length > 0)
                        {
                            Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                            if (!Rectangle.Intersect(ClientRectangle, itemBounds).IsEmpty)
                            {
                                GridEXFormatStyle totalStyle = null;
                                GridEXFormatStyle cellStyle = null;
                                GridEXFormatStyle finalStyle = null;
                                // When the cell has a group header total (HeaderTotal), its FormatStyle
                                // sits between the row style and the cell's own FormatStyle;
                                // otherwise the cell style sits directly on the row style. In both
                                // cases a selected row adds GetSelectedFormatStyle on top, with no
                                // exception for the current cell.
                                GridEXGroupHeaderTotal headerTotal = row.gridEXRow.Cells[item.Column.Index].HeaderTotal;
                                if (headerTotal != null)
                                {
                                    totalStyle = rowFormatStyle.Merge(headerTotal.FormatStyle);
                                    cellStyle = totalStyle.Merge(row.gridEXRow.Cells[item.Column.Index].FormatStyle);
                                    if (row.gridEXRow.Selected)
                                    {
                                        finalStyle = cellStyle.Merge(GetSelectedFormatStyle());
                                    }
                                    else
                                    {
                                        finalStyle = cellStyle;
                                    }
                                }
                                else
                                {
                                    cellStyle = rowFormatStyle.Merge(row.gridEXRow.Cells[item.Column.Index].FormatStyle);
                                    if (row.gridEXRow.Selected)
                                    {
                                        finalStyle = cellStyle.Merge(GetSelectedFormatStyle());
                                    }
                                    else
                                    {
                                        finalStyle = cellStyle;
                                    }
                                }
                                if (!i(item))
                                {
                                    DrawRow(graphics, item, finalStyle, scrollableBounds);
                                }
                                else
                                {
                                    DrawRow(graphics, item, finalStyle, frozenBounds);
                                }
                            }
                        }
                    }
                    else
                    {
                        Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                        if (!Rectangle.Intersect(ClientRectangle, itemBounds).IsEmpty)
                        {
                            DrawRow(graphics, item, finalRowStyle, bounds);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Decides whether a row is in error. The error text is read from the
        /// data item, checking IDataErrorInfo.Error first and then DataRow.RowError; a null from
        /// either is passed to row.a as an empty string. Data items of neither kind leave row.a
        /// uncalled. The answer is whether row.b() is non-empty afterward.
        /// </summary>
        private static bool HasRowError(GridEXRow row)
        {
            try
            {
                {
                    if (row.DataRow is IDataErrorInfo)
                    {
                        IDataErrorInfo errorInfo = (IDataErrorInfo)row.DataRow;
                        row.ErrorText = errorInfo.Error == null ? "" : errorInfo.Error;
                    }
                    else if (row.DataRow is DataRow)
                    {
                        row.ErrorText = ((DataRow)row.DataRow).RowError == null ? "" : ((DataRow)row.DataRow).RowError;
                    }
                }
                return row.ErrorText.Length > 0;
            }
            catch (Exception exception)
            {
                row.ErrorText = exception.Message;
                return true;
            }
        }
        /// <summary>
        /// Refreshes one cell's error marker from its row's data item, and does nothing while showErrors
        /// is false. IDataErrorInfo is tested before DataRow, so a data item implementing that
        /// interface never reaches the DataRow overload. Other data items leave the cell unchanged.
        /// </summary>
        internal void UpdateCellError(GridEXCell cell)
        {
            if (!showErrors)
            {
                return;
            }
            GridEXRow row = cell.Row;
            if (row.DataRow is IDataErrorInfo)
            {
                IDataErrorInfo errorInfo = (IDataErrorInfo)row.DataRow;
                UpdateCellError(errorInfo, cell);
                return;
            }
            if (row.DataRow is DataRow)
            {
                UpdateCellError((DataRow)row.DataRow, cell);
            }
        }
        /// <summary>
        /// Reads the DataRow's column error for the cell's DataMember. Unbound columns, rows with
        /// no Table and members missing from the table's Columns are left alone, so GetColumnError
        /// is only asked about a column that exists.
        /// </summary>
        private void UpdateCellError(DataRow dataRow, GridEXCell cell)
        {
            if (cell == null || cell.Column.BoundMode != ColumnBoundMode.Bound)
            {
                return;
            }
            if (dataRow.Table == null || dataRow.Table.Columns[cell.Column.DataMember] == null)
            {
                return;
            }
            string error = dataRow.GetColumnError(cell.Column.DataMember);
            // On error, the text goes to cell.a, cell.Image is set from GetErrorImage(), and cell.b receives
            // whether that image is non-null. With no error the text is cleared; the image is
            // removed only when cell.b() reports true, so when it is false cell.Image is left as
            // it is.
            if (error.Length > 0)
            {
                cell.a(error);
                cell.Image = GetErrorImage();
                cell.b(cell.Image != null);
            }
            else
            {
                cell.a("");
                if (cell.b())
                {
                    cell.Image = null;
                    cell.b(false);
                }
            }
        }
        /// <summary>
        /// Same update for an IDataErrorInfo source. The indexer is only read for a bound column
        /// with a non-empty DataMember, MultipleValues off and a non-null Column.GetFieldDescriptor().
        /// </summary>
        private void UpdateCellError(IDataErrorInfo errorInfo, GridEXCell cell)
        {
            if (cell == null || errorInfo == null || cell.Column == null || cell.Column.BoundMode != ColumnBoundMode.Bound)
            {
                return;
            }
            string error = "";
            // Exceptions from the indexer are swallowed, leaving error empty. A null result is
            // also treated as no error, so both paths clear the cell's error text.
            try
            {
                if (cell.Column.BoundMode == ColumnBoundMode.Bound && cell.Column.DataMember.Length > 0 && !cell.Column.MultipleValues && cell.Column.GetFieldDescriptor() != null)
                {
                    error = errorInfo[cell.Column.DataMember];
                }
            }
            catch
            {
            }
            if (error != null && error.Length > 0)
            {
                cell.a(error);
                cell.Image = GetErrorImage();
                cell.b(cell.Image != null);
            }
            else
            {
                cell.a("");
                if (cell.b())
                {
                    cell.Image = null;
                    cell.b(false);
                }
            }
        }
        /// <summary>
        /// Two nulls match, and a null with a non-null does not. Otherwise the rows match when
        /// their a() values are equal by ==, so the GridEXRow objects themselves are not compared
        /// by reference.
        /// </summary>
        private static bool IsSameRow(GridEXRow first, GridEXRow second)
        {
            if (first == null)
            {
                if (second == null)
                {
                    return true;
                }
                return false;
            }
            if (second == null)
            {
                return false;
            }
            if (first.GetJanusRow() == second.GetJanusRow())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Paints a data, new or empty row. A base style is picked by row type, and RowStyle and
        /// row.bad.a() are layered on it. Each visible item then adds link, column, cell, error and
        /// selection layers. A preview item is held back and painted last with a chain of its own.
        /// </summary>
        private void DrawDataRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            LayoutItem previewItem = null;
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (!Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle baseStyle = null;
                GridEXFormatStyle newRowStyle = null;
                GridEXFormatStyle customNewRowStyle = null;
                GridEXFormatStyle selectedStyle = null;
                // A new row placed at the top uses i(row.Table) alone. A new row elsewhere starts
                // from the same a(row.Table, row.a()) style as data rows, adds newRowFormatStyle, then adds the
                // table's NewRowFormatStyle when one is set. Empty rows and data rows share the
                // plain a(row.Table, row.a()) base.
                if (row.rowType == LayoutRowType.NewRow)
                {
                    if (row.Table.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow)
                    {
                        baseStyle = GetNewRowFormatStyle(row.Table);
                    }
                    else
                    {
                        baseStyle = GetRowFormatStyle(row.Table, row.position);
                        newRowStyle = baseStyle.Merge(newRowFormatStyle);
                        baseStyle = newRowStyle;
                        if (row.Table != null && row.Table.NewRowFormatStyle != null)
                        {
                            customNewRowStyle = baseStyle.Merge(row.Table.NewRowFormatStyle);
                            baseStyle = customNewRowStyle;
                        }
                    }
                }
                else if (row.rowType == LayoutRowType.EmptyRow)
                {
                    baseStyle = GetRowFormatStyle(row.Table, row.position);
                }
                else
                {
                    baseStyle = GetRowFormatStyle(row.Table, row.position);
                }
                // Same selection rule as the other row painters: when cellSelectionMode is not EntireRow,
                // selectedStyle is set only when selectedItems.Count exceeds 1 or currentGridEXColumn is null.
                if (row.gridEXRow.Selected)
                {
                    if (cellSelectionMode == CellSelectionMode.EntireRow)
                    {
                        selectedStyle = GetSelectedFormatStyle();
                    }
                    else
                    {
                        if (selectedItems.Count > 1 || currentGridEXColumn == null)
                        {
                            selectedStyle = GetSelectedFormatStyle();
                        }
                    }
                }
                GridEXFormatStyle rowStyle = baseStyle.Merge(row.gridEXRow.RowStyle);
                GridEXFormatStyle rowFormatStyle = rowStyle.WithConditionStyle(row.gridEXRow.GetJanusRow());
                GridEXFormatStyle columnCellStyle = null;
                GridEXFormatStyle cellStyle = null;
                GridEXFormatStyle cellFormatStyle = null;
                GridEXFormatStyle linkStyle = rowStyle;
                // Items for which i(item) is true are clipped to the part left of b(row), others
                // to the part right of it, while NewRowSeparator items use o() alone.
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                scrollableBounds = Rectangle.Intersect(scrollableBounds, ClientRectangle);
                frozenBounds = Rectangle.Intersect(frozenBounds, ClientRectangle);
                foreach (LayoutItem item in row.items)
                {
                    // The preview item is only remembered here; the item != previewItem check
                    // below keeps it out of the per-cell painting. previewItem is assigned only
                    // inside the visible-row branch, so a row off screen paints no preview either.
                    if (item.ItemType == LayoutItemType.PreviewRow)
                    {
                        previewItem = item;
                    }
                    if (item.ItemType == LayoutItemType.NewRowSeparator)
                    {
                        bounds = ClientRectangle;
                    }
                    else if (!i(item))
                    {
                        bounds = scrollableBounds;
                    }
                    else
                    {
                        bounds = frozenBounds;
                    }
                    if (item != previewItem)
                    {
                        Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                        // An item is painted when its overlap with o() has positive height.
                        if (Rectangle.Intersect(ClientRectangle, itemBounds).Height > 0)
                        {
                            // Link columns get linkFormatStyle layered on the row style first. The column's
                            // CellStyle, the cell's a() and the cell's FormatStyle then follow in
                            // that order. Items without a column, and preview items, use the row
                            // style directly.
                            if (item.Column != null && item.ItemType != LayoutItemType.PreviewRow)
                            {
                                if (item.Column.ColumnType == ColumnType.Link)
                                {
                                    linkStyle = rowFormatStyle.Merge(linkFormatStyle);
                                }
                                else
                                {
                                    linkStyle = rowFormatStyle;
                                }
                                columnCellStyle = linkStyle.Merge(item.Column.CellStyle);
                                cellStyle = columnCellStyle.Merge(row.gridEXRow.Cells[item.Column.Index].GetCellStyle());
                                cellFormatStyle = cellStyle.Merge(row.gridEXRow.Cells[item.Column.Index].FormatStyle);
                            }
                            else
                            {
                                cellFormatStyle = rowFormatStyle;
                            }
                            GridEXFormatStyle errorStyle;
                            // Only rows of type DataRow are checked with HasRowError, and rowWithErrorsFormatStyle is
                            // layered over the cell style when it reports an error, so new and
                            // empty rows never get the error layer.
                            if (row.rowType == LayoutRowType.DataRow)
                            {
                                if (HasRowError(row.gridEXRow))
                                {
                                    errorStyle = cellFormatStyle.Merge(rowWithErrorsFormatStyle);
                                }
                                else
                                {
                                    errorStyle = cellFormatStyle;
                                }
                            }
                            else
                            {
                                errorStyle = cellFormatStyle;
                            }
                            GridEXFormatStyle finalStyle;
                            // In a selected row only Cell and EmptyCell items are highlighted. In
                            // the row matching currentGridEXRow by IsSameRow, while the control contains focus,
                            // the cell in column currentGridEXColumn gets focusCellFormatStyle when FocusCellDisplayMode is
                            // UseFocusCellFormatStyle and selectedFormatStyleValue otherwise. When focus is elsewhere,
                            // that cell is highlighted like its neighbours.
                            if (row.gridEXRow.Selected)
                            {
                                if (item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.EmptyCell)
                                {
                                    if (IsSameRow(row.gridEXRow, currentGridEXRow))
                                    {
                                        if (currentGridEXColumn == null || item.Column != currentGridEXColumn || !ContainsFocus)
                                        {
                                            finalStyle = errorStyle.Merge(selectedStyle);
                                        }
                                        else
                                        {
                                            if (ContainsFocus)
                                            {
                                                if (FocusCellDisplayMode == FocusCellDisplayMode.UseFocusCellFormatStyle)
                                                {
                                                    finalStyle = errorStyle.Merge(focusCellFormatStyle);
                                                }
                                                else
                                                {
                                                    finalStyle = errorStyle.Merge(selectedFormatStyleValue);
                                                }
                                            }
                                            else
                                            {
                                                finalStyle = errorStyle;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        finalStyle = errorStyle.Merge(selectedStyle);
                                    }
                                }
                                else
                                {
                                    finalStyle = errorStyle;
                                }
                            }
                            else
                            {
                                finalStyle = errorStyle;
                            }
                            DrawRow(graphics, item, finalStyle, bounds);
                            // Styles get cjq from the outermost inward, each skipped when its step
                            // produced the instance it was built on; the row-level styles are
                            // handled once after the loop.
                            if (finalStyle != errorStyle)
                            {
                                finalStyle.Dispose();
                            }
                            if (errorStyle != null && errorStyle != cellFormatStyle)
                            {
                                errorStyle.Dispose();
                            }
                            if (cellFormatStyle != null && cellFormatStyle != rowFormatStyle)
                            {
                                cellFormatStyle.Dispose();
                            }
                            if (cellStyle != null && cellStyle != columnCellStyle)
                            {
                                cellStyle.Dispose();
                            }
                            if (columnCellStyle != null && columnCellStyle != linkStyle)
                            {
                                columnCellStyle.Dispose();
                            }
                            if (linkStyle != null && linkStyle != rowFormatStyle)
                            {
                                linkStyle.Dispose();
                            }
                        }
                    }
                }
                // The row-level chain gets cjq after all items are painted. baseStyle holds the
                // last base picked, so for a new row with NewRowFormatStyle it is that custom
                // layer.
                if (rowFormatStyle != null)
                {
                    rowFormatStyle.Dispose();
                }
                if (rowStyle != null)
                {
                    rowStyle.Dispose();
                }
                if (baseStyle != null)
                {
                    baseStyle.Dispose();
                }
                // For a new row, a(graphics, row) is called only after its cells are painted.
                if (row.rowType == LayoutRowType.NewRow)
                {
                    DrawNewRowInfoText(graphics, row);
                }
            }
            // The preview starts from a(row.Table, row.a()) and adds previewRowFormatStyle. It then adds the
            // PreviewRowFormatStyle when the preview item's table has one, then row.bad.b(), and finally
            // the selection style when row.GridEXRow is selected, with no focus-cell exception.
            if (previewItem != null)
            {
                GridEXFormatStyle customPreviewStyle = null;
                GridEXFormatStyle previewBaseStyle = GetRowFormatStyle(row.Table, row.position);
                GridEXFormatStyle previewStyle = previewBaseStyle.Merge(previewRowFormatStyle);
                if (previewItem.Table != null && previewItem.Table.PreviewRowFormatStyle != null)
                {
                    customPreviewStyle = previewStyle.Merge(previewItem.Table.PreviewRowFormatStyle);
                    previewStyle = customPreviewStyle;
                }
                GridEXFormatStyle previewCellStyle = previewStyle.Merge(row.gridEXRow.ApplyPreviewRowFormatStyle());
                GridEXFormatStyle previewFinalStyle;
                if (row.GridEXRow.Selected)
                {
                    previewFinalStyle = previewCellStyle.Merge(GetSelectedFormatStyle());
                }
                else
                {
                    previewFinalStyle = previewCellStyle;
                }
                DrawRow(graphics, previewItem, previewFinalStyle, bounds);
                // Each layer of the preview chain gets cjq once the preview has been painted.
                if (previewFinalStyle != null)
                {
                    previewFinalStyle.Dispose();
                }
                if (previewCellStyle != null)
                {
                    previewCellStyle.Dispose();
                }
                if (customPreviewStyle != null)
                {
                    customPreviewStyle.Dispose();
                }
                if (previewStyle != null)
                {
                    previewStyle.Dispose();
                }
                if (previewBaseStyle != null)
                {
                    previewBaseStyle.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the Position of the last row or card on screen, scanning the layout backward and
        /// stopping at the first match. FirstRow is returned when nothing matches, or when the view
        /// is neither TableView nor CardView.
        /// </summary>
        public int LastVisibleRow(bool includePartialRows)
        {
            int result = FirstRow;
            if (viewMode == Janus.Windows.GridEX.View.TableView)
            {
                if (bodyLayoutRows != null)
                {
                    // For example, with ClientRectangle.Bottom at 300, a row spanning 280..320 is
                    // taken when includePartialRows is true, because its top is above 300. When it
                    // is false the row is skipped and the scan moves to an earlier row ending at
                    // or above 300. Layout rows with a null bad are skipped in both modes.
                    for (int index = bodyLayoutRows.Count - 1; index >= 0; index--)
                    {
                        LayoutRowInfo layoutRow = bodyLayoutRows[index];
                        Rectangle rowBounds = AdjustCalcRectangle(layoutRow.GetBounds(), true);
                        if (includePartialRows)
                        {
                            if (rowBounds.Top >= ClientRectangle.Bottom || layoutRow.gridEXRow == null)
                            {
                                continue;
                            }
                            result = layoutRow.gridEXRow.Position;
                            break;
                        }
                        else
                        {
                            if (rowBounds.Bottom <= ClientRectangle.Bottom && layoutRow.gridEXRow != null)
                            {
                                result = layoutRow.gridEXRow.Position;
                                break;
                            }
                        }
                    }
                }
            }
            else if (viewMode == Janus.Windows.GridEX.View.CardView && cardLayouts != null)
            {
                // Cards are tested on the horizontal axis instead. With includePartialRows, a card
                // counts once its left edge lies before ClientRectangle.Right; without it, only
                // when its right edge fits.
                for (int cardIndex = cardLayouts.GetCount() - 1; cardIndex >= 0; cardIndex--)
                {
                    CardLayoutInfo card = cardLayouts[cardIndex];
                    Rectangle cardBounds = AdjustCalcRectangle(card.GetBounds(), true);
                    if (includePartialRows)
                    {
                        if (cardBounds.Left >= ClientRectangle.Right)
                        {
                            continue;
                        }
                        result = card.gridEXRowValue.Position;
                        break;
                    }
                    else
                    {
                        if (cardBounds.Right <= ClientRectangle.Right)
                        {
                            result = card.gridEXRowValue.Position;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Paints the filter row with a(row.Table) as base and each column's CellStyle on top. In a
        /// selected row, FilterRowCell and EmptyCell items are highlighted, except the currentGridEXColumn column's
        /// cell when currentGridEXRow is this row. After all items, b(graphics, row) is called.
        /// </summary>
        private void DrawFilterRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            GridEXFormatStyle tableStyle = GetFilterRowFormatStyle(row.Table);
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty == false)
            {
                GridEXFormatStyle selectedStyle = null;
                if (row.GridEXRow.Selected)
                {
                    if (cellSelectionMode == CellSelectionMode.EntireRow)
                    {
                        selectedStyle = GetSelectedFormatStyle();
                    }
                    else if (selectedItems.Count > 1 || currentGridEXColumn == null)
                    {
                        selectedStyle = GetSelectedFormatStyle();
                    }
                }
                GridEXFormatStyle cellStyle = null;
                GridEXFormatStyle finalStyle = null;
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                scrollableBounds = Rectangle.Intersect(scrollableBounds, ClientRectangle);
                frozenBounds = Rectangle.Intersect(frozenBounds, ClientRectangle);
                foreach (LayoutItem item in row.items)
                {
                    if (item.ItemType == LayoutItemType.NewRowSeparator)
                    {
                        bounds = ClientRectangle;
                    }
                    else if (!i(item))
                    {
                        bounds = scrollableBounds;
                    }
                    else
                    {
                        bounds = frozenBounds;
                    }
                    Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                    if (!Rectangle.Intersect(ClientRectangle, itemBounds).IsEmpty)
                    {
                        if (item.Column != null)
                        {
                            cellStyle = tableStyle.Merge(item.Column.CellStyle);
                        }
                        else
                        {
                            cellStyle = tableStyle;
                        }
                        if (row.gridEXRow.Selected)
                        {
                            if (item.ItemType == LayoutItemType.FilterRowCell || item.ItemType == LayoutItemType.EmptyCell)
                            {
                                if (currentGridEXRow == row.GridEXRow)
                                {
                                    if (currentGridEXColumn == null || item.Column != currentGridEXColumn)
                                    {
                                        finalStyle = cellStyle.Merge(selectedStyle);
                                    }
                                    else
                                    {
                                        finalStyle = cellStyle;
                                    }
                                }
                                else
                                {
                                    finalStyle = cellStyle.Merge(selectedStyle);
                                }
                            }
                            else
                            {
                                finalStyle = cellStyle;
                            }
                        }
                        else
                        {
                            finalStyle = cellStyle;
                        }
                        DrawRow(graphics, item, finalStyle, bounds);
                    }
                }
                DrawFilterRowInfoText(graphics, row);
            }
        }
        /// <summary>
        /// True while the control or a child has focus, or while the current cell's drop-down is
        /// open; in either case GetSelectedFormatStyle returns selectedFormatStyleValue.
        /// </summary>
        private bool HasFocusOrDropDown()
        {
            return (ContainsFocus || CurrentCellDroppedDown);
        }
        /// <summary>
        /// Returns selectedFormatStyleValue whenever HasFocusOrDropDown is true. Otherwise hideSelection decides: Highlight still
        /// returns selectedFormatStyleValue, HighlightInactive returns selectedInactiveFormatStyle, and any other value returns null.
        /// </summary>
        private GridEXFormatStyle GetSelectedFormatStyle()
        {
            if (HasFocusOrDropDown())
                return selectedFormatStyleValue;
            switch (hideSelection)
            {

                case HideSelection.Highlight:
                    return selectedFormatStyleValue;
                case HideSelection.HighlightInactive:
                    return selectedInactiveFormatStyle;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Paints a group total row from h(row.Table), the group's clt() and RowStyle, adding each
        /// cell's FormatStyle for items with a column. Selected rows highlight only EmptyCell and
        /// GroupTotalCell items, with no exception for currentGridEXRow or the currentGridEXColumn column. Every item is clipped
        /// to the frozen or scrollable part chosen by i(item).
        /// </summary>
        private void DrawGroupTotalRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.Location.Y, ClientRectangle.Width, row.Height);
            if (!Rectangle.Intersect(ClientRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle tableStyle = GetGroupTotalRowFormatStyle(row.Table);
                GridEXFormatStyle groupStyle = tableStyle.Merge(row.gridEXRow.Group.GroupFormatStyle);
                GridEXFormatStyle rowStyle = groupStyle.Merge(row.gridEXRow.RowStyle);
                GridEXFormatStyle selectedStyle = null;
                GridEXFormatStyle cellStyle = null;
                GridEXFormatStyle finalStyle = null;
                if (row.gridEXRow.Selected)
                {
                    if (cellSelectionMode == CellSelectionMode.EntireRow)
                    {
                        selectedStyle = GetSelectedFormatStyle();
                    }
                    else
                    {
                        if (selectedItems.Count > 1 || currentGridEXColumn == null)
                        {
                            selectedStyle = GetSelectedFormatStyle();
                        }
                    }
                }
                else
                {
                    selectedStyle = null;
                }
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                scrollableBounds = Rectangle.Intersect(scrollableBounds, ClientRectangle);
                frozenBounds = Rectangle.Intersect(frozenBounds, ClientRectangle);
                foreach (LayoutItem item in row.items)
                {
                    if (!i(item))
                    {
                        bounds = scrollableBounds;
                    }
                    else
                    {
                        bounds = frozenBounds;
                    }
                    Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                    if (!Rectangle.Intersect(ClientRectangle, itemBounds).IsEmpty)
                    {
                        if (item.Column != null)
                        {
                            cellStyle = rowStyle.Merge(row.gridEXRow.Cells[item.Column.Index].FormatStyle);
                        }
                        else
                        {
                            cellStyle = rowStyle;
                        }
                        if (row.gridEXRow.Selected)
                        {
                            if (item.ItemType == LayoutItemType.EmptyCell || item.ItemType == LayoutItemType.GroupTotalCell)
                            {
                                finalStyle = cellStyle.Merge(selectedStyle);
                            }
                            else
                            {
                                finalStyle = cellStyle;
                            }
                        }
                        else
                        {
                            finalStyle = cellStyle;
                        }
                        DrawRow(graphics, item, finalStyle, bounds);
                    }
                }
            }
        }
        /// <summary>
        /// Paints the column header row from b(row.Table). The row band here starts at row.a().X
        /// rather than ClientRectangle.X. The frozen and scrollable parts pass through a(rect,
        /// false) but are not intersected with o().
        /// </summary>
        private void DrawHeaderRow(Graphics graphics, LayoutRowInfo row, Rectangle bounds)
        {
            Rectangle originalBounds = bounds;
            Rectangle rowBounds = new Rectangle(row.Location.X, row.Location.Y, ClientRectangle.Width, row.Height);
            rowBounds = Rectangle.Intersect(ClientRectangle, rowBounds);
            if (!rowBounds.IsEmpty)
            {
                GridEXFormatStyle headerStyle = GetHeaderFormatStyle(row.Table);
                GridEXFormatStyle itemStyle = null;
                Rectangle scrollableBounds = Rectangle.FromLTRB(GetFrozenWidth(row), bounds.Top, bounds.Right, bounds.Bottom);
                Rectangle frozenBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, scrollableBounds.Left, bounds.Bottom);
                scrollableBounds = AdjustCalcRectangle(scrollableBounds, false);
                frozenBounds = AdjustCalcRectangle(frozenBounds, false);
                foreach (LayoutItem item in row.items)
                {
                    // A TableHeader item is clipped to the bounds the method received and styled
                    // by c(item.a()) alone. Column headers layer the column's HeaderStyle, items
                    // with bbh layer that HeaderStyle, and other items use the header style as is.
                    if (item.ItemType == LayoutItemType.TableHeader)
                    {
                        bounds = originalBounds;
                    }
                    else if (!i(item))
                    {
                        bounds = scrollableBounds;
                    }
                    else
                    {
                        bounds = frozenBounds;
                    }
                    Rectangle itemBounds = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                    if (!Rectangle.Intersect(ClientRectangle, itemBounds).IsEmpty)
                    {
                        if (item.ItemType == LayoutItemType.TableHeader)
                        {
                            itemStyle = GetTableHeaderFormatStyle(item.Table);
                        }
                        else if (item.Column != null)
                        {
                            itemStyle = headerStyle.Merge(item.Column.HeaderStyle);
                        }
                        else if (item.ColumnSet != null)
                        {
                            itemStyle = headerStyle.Merge(item.ColumnSet.HeaderStyle);
                        }
                        else
                        {
                            itemStyle = headerStyle;
                        }
                        DrawRow(graphics, item, itemStyle, bounds);
                        // Per-item styles get cjq right after painting unless they are headerStyle
                        // itself. headerStyle gets cjq once, after the loop.
                        if (itemStyle != headerStyle)
                        {
                            itemStyle.Dispose();
                        }
                    }
                }
                if (headerStyle != null)
                {
                    headerStyle.Dispose();
                }
            }
        }
    }
}
