/*
 * Builds the stack of layout rows that the grid paints and keeps the formatted grid rows in step
 * with data changes. The layout pass a(Graphics, bool) sets horizontal scrolling from the root
 * table width. It then stacks the group-by band, the column header, the filter and top new-record
 * rows into topLayoutRows, pins a bottom-fixed total row into bottomLayoutRows, and fills bodyLayoutRows with spacer, header, group,
 * total, data and empty rows read from the row manager. Every grid row placed goes through
 * a(GridEXRow, bool), which applies format conditions and raises OnFormattingRow only once unless
 * forced. The refresh methods set layoutDirty on the visible rows a data change touches and move the
 * current row when needed, and the print method gathers rows from dataSourceManager by print range and view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Configuration;
using System.Drawing.Design;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Internal;

using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        /// <summary>
        /// Measures the group-by band at the top of the client area and stores its height in groupByBoxHeight.
        /// When the box is hidden or there is no root table, groupByBoxHeight becomes 0 and nothing is measured,
        /// so later code sees an empty band. The height is returned so the caller can move its top
        /// coordinate down by that amount.
        /// </summary>
        private int MeasureGroupByBox(Internal.LayoutRowInfoCollection layoutRows, Graphics graphics)
        {
            int height = 0;
            int top = ClientRectangle.Top;
            if (!GroupByBoxVisible || null == RootTable)
            {
                groupByBoxHeight = 0;
                return height;
            }
            // layoutRows and the current top go to the five-argument overload, which supplies the
            // height; in the layout pass the list given here is topLayoutRows.
            height = LayoutGroupByBox(layoutRows, graphics, RootTable, xm, top);
            groupByBoxHeight = height;
            return height;
        }

        /// <summary>
        /// Lays the rows out again for the current view through a Graphics of the control: the table
        /// view's rows, the card view's cards, or the single card.
        /// </summary>
        private void t()
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                switch (viewMode)
                {
                    case View.CardView:
                        PerformCalcCardsSize(graphics);
                        break;
                    case View.SingleCard:
                        PerformCalcRowSize(graphics);
                        break;
                    default:
                        a(graphics, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Lays the rows out until the layout is current (layoutCurrent), as a press does, so that items painted outside the
        /// paint pass (a dragged header's image, the field chooser's list) find the layout their painting reads.
        /// </summary>
        internal void p()
        {
            while (!layoutCurrent)
                t();
        }

        /// <summary>
        /// Rebuilds all layout rows. With measureAll false the data rows start at index firstRowIndex and stop
        /// once top reaches bodyRowsBottom. With measureAll true, firstRowIndex is set to 0 and the bottom edge no longer
        /// stops the loop, so every remaining row is laid out. layoutCurrent starts true and ends false when
        /// the pass stops early after a change in horizontal scrollbar state.
        /// </summary>
        private void a(Graphics graphics, bool measureAll)
        {
            // bodyRowsTop follows the lower edge of the fixed rows above the data. It stays 0 when no
            // header, filter or top new-record row is placed.
            bodyRowsTop = 0;
            GridEXTable previousTable = RootTable;
            layoutCurrent = true;
            int top = ClientRectangle.Top;
            Rectangle clientBounds = ClientRectangle;
            // bodyRowsBottom is the lower limit for data rows. It starts at the client bottom and shrinks by
            // the height of a bottom-fixed total row.
            bodyRowsBottom = clientBounds.Bottom;
            if (columnAutoResize)
            {
                foreach (GridEXTable childTable in tablesValue)
                {
                    if (childTable.needsLayout)
                    {
                        childTable.AutoSizeColumns(clientBounds.Width);
                    }
                }
            }
            // The three lists are created on first use and reused by later passes. topLayoutRows gets the
            // fixed top rows, bottomLayoutRows the bottom-fixed total row, and bodyLayoutRows everything laid out in the
            // data area.
            if (bodyLayoutRows == null)
            {
                bodyLayoutRows = new Internal.LayoutRowInfoCollection();
            }
            if (topLayoutRows == null)
            {
                topLayoutRows = new Internal.LayoutRowInfoCollection();
            }
            if (bottomLayoutRows == null)
            {
                bottomLayoutRows = new Internal.LayoutRowInfoCollection();
            }
            // bodyLayoutRows gets previousLayoutRows == null as its argument. Later steps ask previousLayoutRows for a layout row first and
            // build a new one only when previousLayoutRows returns null.
            bodyLayoutRows.Clear(previousLayoutRows == null);
            topLayoutRows.Clear();
            bottomLayoutRows.Clear();

            // The root table width in vi is compared with the client width below to decide whether
            // horizontal scrolling is needed.
            if (RootTable != null)
            {
                vi = RootTable.GetTableWidth(false);
            }
            else
            {
                // With no root table, only the group-by band is measured, vi falls back to the
                // client width, and the pass ends.
                base.ShowVerticalScrollBar(false);
                base.ShowHorizontalScrollBar(false);
                this.ScrollHorizontallyTo(0);
                vi = clientBounds.Width;
                MeasureGroupByBox(topLayoutRows, graphics);
                return;
            }

                // A table wider than the client area scrolls only the part to the right of the
                // frozen width. For example, vi = 1200, client width 800 and frozenWidth 150 give
                // visibleWidth 650, and base.a receives 0, 1049, 650 and horizontalScrollOffset.
                if (vi > clientBounds.Width)
                {
                    // The frozen width starts with xf for each group, then adds the widths of the
                    // visible columns, or visible column sets in set layout, in the first GetFrozenColumnCount()
                    // positions. Hidden ones add nothing.
                    int frozenWidth = 0;
                    if (this.GetFrozenColumnCount() > 0)
                    {
                        frozenWidth += this.xf * RootTable.Groups.Count;
                        if (RootTable.CellLayoutMode == CellLayoutMode.UseColumns)
                        {
                            for (int position = 0; position < this.GetFrozenColumnCount(); position++)
                            {
                                GridEXColumn column = RootTable.Columns.GetColumnInPosition(position);
                                if (column.Visible)
                                {
                                    frozenWidth += column.Width;
                                }
                            }
                        }
                        else
                        {
                            for (int setPosition = 0; setPosition < this.GetFrozenColumnCount(); setPosition++)
                            {
                                // The bound check stops GetFrozenColumnCount() from reading past the number of
                                // column sets.
                                if (setPosition < RootTable.ColumnSets.Count)
                                {
                                    GridEXColumnSet columnSet = RootTable.ColumnSets.GetColumnSetInPosition(setPosition);
                                    if (columnSet.Visible)
                                    {
                                        frozenWidth += columnSet.Width;
                                    }
                                }
                            }
                        }
                    }
                    int visibleWidth = clientBounds.Width - frozenWidth;
                    base.SetHorizontalScrollRange(0, vi - frozenWidth - 1, visibleWidth, horizontalScrollOffset);
                    // If base.IsHorizontalScrollBarVisible was false before base.b(true), layoutCurrent is cleared and the pass
                    // returns right after changing the scrollbar state, leaving the rows unbuilt.
                    if (!base.IsHorizontalScrollBarVisible)
                    {
                        layoutCurrent = false;
                    }
                    base.ShowHorizontalScrollBar(true);
                    base.HorizontalScrollBar.SmallChange = 8;
                    if (!layoutCurrent)
                    {
                        return;
                    }
                }
                else
                {
                    // When the table fits, the offset is reset to 0. The pass stops early if
                    // base.IsHorizontalScrollBarVisible was true before base.b(false).
                    this.ScrollHorizontallyTo(0);
                    if (base.IsHorizontalScrollBarVisible)
                    {
                        layoutCurrent = false;
                    }
                    base.ShowHorizontalScrollBar(false);
                    if (!layoutCurrent)
                    {
                        return;
                    }
                }

                // The group-by band comes first, and every fixed row below is placed under it.
                top += MeasureGroupByBox(topLayoutRows, graphics);

                // The root column header row is placed under the band and ends the fixed area so
                // far. When xd is set, it gets the followsSpacer flag, which the data loop otherwise gives
                // only to rows that follow a spacer.
                if (RootTable.ShouldDisplayHeaderColumns) {
                    GridEXFormatStyle formatStyle = this.GetHeaderFormatStyle(RootTable);
                    Internal.LayoutRowInfo layoutRow = RootTable.Layout(graphics, null, null, formatStyle, this.GetFrozenColumnCount(), false);
                    formatStyle.Dispose();
                    layoutRow.Location = new Point(ClientRectangle.Left, top);
                    top += layoutRow.Height;
                    bodyRowsTop = top;
                    if (xd)
                    {
                        layoutRow.followsSpacer = true;
                    }

                    topLayoutRows.Add(layoutRow);
                }

                // The filter row is added whenever a filter mode is active. Its bad value comes
                // from GetFilterRow() instead of from a grid row.
                if (filterModeValue != FilterMode.None) {
                    GridEXFormatStyle formatStyle = this.GetFilterRowFormatStyle(RootTable);
                    Internal.LayoutRowInfo layoutRow = RootTable.Layout(graphics, formatStyle, GetFrozenColumnCount());
                    layoutRow.gridEXRow = this.GetFilterRow();
                    formatStyle.Dispose();
                    layoutRow.Location = new Point(ClientRectangle.Left, top);
                    top += layoutRow.Height;
                    bodyRowsTop = top;
                    topLayoutRows.Add(layoutRow);
                }

                // rowIndex keeps the value firstRowIndex had before measureAll sets firstRowIndex to 0.
                int rowIndex = firstRowIndex;
                if (measureAll)
                {
                    firstRowIndex = 0;
                }

                JanusRowManager rowManager = this.aR();
                // rowMap.a(currentGridEXRow) here is paired with rowMap.c() at the end of the data loop.
                this.rowMap.a(this.currentGridEXRow);

                // A top-positioned new-record row for the root table is fixed under the filter
                // row, so it does not scroll with the data. Its layoutDirty flag is cleared and it is
                // formatted before its layout row is built.
                if (RootTable.GetDefaultOrGridEXAllowAddNew() && (RootTable.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow && null != dataSourceManager.NewRow))
                {
                    GridEXRow row = this.GetGridEXRow((JanusRow)dataSourceManager.NewRow);
                    // layoutDirty is the flag the refresh methods set on affected visible rows; placing a
                    // row in the layout clears it.
                    row.layoutDirty = false;
                    this.PrepareRow(row, false);
                    GridEXFormatStyle formatStyle = this.GetNewRowFormatStyle(RootTable);
                    Internal.LayoutRowInfo layoutRow = RootTable.Layout(graphics, row, null, formatStyle, GetFrozenColumnCount() );
                    formatStyle.Dispose();
                    layoutRow.gridEXRow = row;
                    layoutRow.Location = new Point(ClientRectangle.Left, top);
                    top += layoutRow.Height;
                    topLayoutRows.Add(layoutRow);
                    bodyRowsTop = top;
                }

                // A bottom-fixed total row is placed before any data row so that bodyRowsBottom already
                // excludes it. For example, a client bottom of 400 and a total row height of 20
                // place the row at y 380, and data rows stop at 380. The row is used only if it
                // really is the root table's total row.
                if (totalRowPosition == TotalRowPosition.BottomFixed && dataSourceManager.TotalRow != null)
                {
                    GridEXRow row = this.GetGridEXRow((JanusRow)dataSourceManager.TotalRow);
                    if (row.RowType == RowType.TotalRow && row.Table == RootTable)
                    {
                        row.layoutDirty = false;
                        this.PrepareRow(row, false);
                        GridEXFormatStyle formatStyle = this.GetTotalRowFormatStyle(RootTable);
                        Internal.LayoutRowInfo layoutRow = RootTable.BuildTotalRowLayout(graphics, row, null, formatStyle, GetFrozenColumnCount() );
                        formatStyle.Dispose();
                        layoutRow.gridEXRow = row;
                        bodyRowsBottom -= layoutRow.Height;
                        layoutRow.Location = new Point(ClientRectangle.Left, bodyRowsBottom);
                        bottomLayoutRows.Add(layoutRow);
                    }
                }

                // rowsTop marks where the data area begins; it is later given to bodyLayoutRows with the
                // area's height.
                int rowsTop = top;
                {
                    JanusRow currentRow = null;
                    if (rowIndex >= 0 && rowIndex < rowManager.Count)
                    {
                        currentRow = rowManager[rowIndex];
                    }
                    JanusRow previousRow = null;
                    bool isFirst = true;
                    int rowPosition = -1;
                    GridEXTable table = null;
                    bool afterSpace = false;

                    // Rows are taken in row-manager order until the manager runs out or, unless
                    // measureAll is set, the next top reaches bodyRowsBottom.
                    while (currentRow != null && (top < bodyRowsBottom || measureAll) )
                    {
                        Internal.LayoutRowInfo layoutRow;
                        table = (GridEXTable)currentRow.Table;
                        // A change of table between rows can add a spacer of height tableSpacing, followed
                        // by that table's column header.
                        if (previousTable != table )
                        {
                            if (tableSpacing > 0)
                            {
                                // When layout starts partway down the list, the row just above the
                                // first visible one stands in as the previous row. This lets a
                                // spacer appear at the very top.
                                if (previousRow == null && rowIndex > 0)
                                {
                                    previousRow = rowManager[rowIndex - 1];
                                }
                                if (previousRow != null)
                                {
                                    // afterSpace makes the next header or data row carry followsSpacer,
                                    // which marks it as following a spacer.
                                    afterSpace = true;
                                    layoutRow = null;
                                    if( previousLayoutRows != null )
                                        layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.Space, currentRow, true );
                                    if( layoutRow == null )
                                    {
                                        layoutRow = RootTable.BuildSpaceRowLayout(graphics, currentRow, previousRow, tableSpacing, false );
                                        layoutRow.dataRow = currentRow;
                                    }
                                    layoutRow.Location = new Point(ClientRectangle.Left, top);
                                    bodyLayoutRows.Add(layoutRow);
                                    top += layoutRow.Height;
                                }
                                // On the first row, previousRow is cleared again after the spacer,
                                // so the header test below always passes for it.
                                if (isFirst)
                                {
                                    previousRow = null;
                                }
                            }

                            // A header is drawn when the table repeats its headers, when JanusRowHelper.IsFirstChild(currentRow)
                            // is true, or when no previous row exists, and only if the table
                            // shows column headers. azu is true only when JanusRowHelper.IsFirstChild is false and a
                            // previous row exists.
                            if (table.GetDefaultOrGridEXRepeatHeaders() || JanusRowHelper.IsFirstChild(currentRow) || previousRow == null)
                            {
                                if (table.ShouldDisplayHeaderColumns)
                                {
                                    if( previousLayoutRows != null )
                                        layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.ColumnHeader, currentRow, true );
                                    else
                                        layoutRow = null;
                                    if( layoutRow == null )
                                    {
                                        GridEXFormatStyle formatStyle = this.GetHeaderFormatStyle(table) ;
                                        layoutRow = table.Layout(graphics, currentRow, previousRow, formatStyle, GetFrozenColumnCount(), false);
                                        formatStyle.Dispose();
                                        layoutRow.dataRow = currentRow;
                                        layoutRow.followsSpacer = !JanusRowHelper.IsFirstChild(currentRow) && previousRow!=null ;
                                    }
                                    layoutRow.Location = new Point(ClientRectangle.Left, top);
                                    if (afterSpace)
                                    {
                                        layoutRow.followsSpacer = true;
                                        afterSpace = false;
                                    }

                                    bodyLayoutRows.Add(layoutRow);
                                    top += layoutRow.Height;
                                }

                            }
                            // previousTable is updated only on a change, so consecutive rows of
                            // one table never repeat the spacer or header.
                            previousTable = table;
                        }

                        isFirst = false;

                        // Every row is formatted and has layoutDirty cleared before its layout row is
                        // chosen, including rows that previousLayoutRows supplies.
                        GridEXRow row = this.GetGridEXRow(currentRow);
                        this.PrepareRow(row, false);
                        row.layoutDirty = false;

                        // Each row type tries previousLayoutRows first with its own LayoutRowType and builds a new
                        // layout row with a type-specific style only on a miss. Every style has
                        // cjq() called after the build.
                        switch (row.RowType)
                        {
                            case RowType.GroupHeader:
                                if( previousLayoutRows != null )
                                    layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.GroupHeaderRow, currentRow, true );
                                else
                                    layoutRow = null;
                                if( layoutRow == null )
                                {
                                    GridEXFormatStyle formatStyle = this.GetGroupRowFormatStyle(table);
                                    Internal.LayoutRowInfo headerRow = table.GetGroupHeaderLayoutRow(graphics, row, previousRow, formatStyle, GetFrozenColumnCount() );
                                    formatStyle.Dispose();
                                    layoutRow = headerRow;
                                }
                                break;
                            case RowType.NewRecord:
                                if( previousLayoutRows != null )
                                    layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.NewRow, currentRow, true );
                                else
                                    layoutRow = null;
                                if( layoutRow == null )
                                {
                                    GridEXFormatStyle formatStyle;
                                    // A top-positioned new-record row is built like the fixed one
                                    // above. Otherwise it gets the position-based style used for
                                    // data rows, and bab is set to NewRow.
                                    if(table.GetDefaultOrGridEXNewRowPosition()== NewRowPosition.TopRow)
                                    {
                                        formatStyle = this.GetNewRowFormatStyle(table);
                                        Internal.LayoutRowInfo newRow = table.Layout(graphics, row, previousRow, formatStyle, GetFrozenColumnCount() );
                                        layoutRow = newRow;
                                    }
                                    else
                                    {
                                        rowPosition = currentRow.ParentRow.PositionOfChild(currentRow);
                                        formatStyle = this.GetRowFormatStyle(table, rowPosition);
                                        Internal.LayoutRowInfo newRow = table.BuildDataRowLayout(graphics, row, previousRow, formatStyle, ClientRectangle.Width, GetFrozenColumnCount());
                                        newRow.rowType = Internal.LayoutRowType.NewRow;
                                        layoutRow = newRow;
                                    }
                                    formatStyle.Dispose();
                                }

                                break;
                            case RowType.GroupFooter:
                                if( previousLayoutRows != null )
                                    layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.GroupTotalRow, currentRow, true );
                                else
                                    layoutRow = null;
                                if( layoutRow == null )
                                {
                                    GridEXFormatStyle formatStyle = GetGroupTotalRowFormatStyle(table);
                                    Internal.LayoutRowInfo footerRow = table.GetGroupTotalHeaderLayoutRow(graphics, row, previousRow, formatStyle, GetFrozenColumnCount() );
                                    formatStyle.Dispose();
                                    layoutRow = footerRow;
                                }
                                break;
                            case RowType.TotalRow:
                                if( previousLayoutRows != null )
                                    layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.TotalRow, currentRow, true );
                                else
                                    layoutRow = null;
                                if( layoutRow == null )
                                {
                                    GridEXFormatStyle formatStyle = GetTotalRowFormatStyle(table);
                                    Internal.LayoutRowInfo totalRow;
                                    // A root table's total row is built without the
                                    // previous row; otherwise the previous row is passed just as
                                    // for data rows.
                                    if (table._IsRoot())
                                    {
                                        totalRow = table.BuildTotalRowLayout(graphics, row, null, formatStyle, GetFrozenColumnCount() );
                                    }
                                    else
                                    {
                                        totalRow = table.BuildTotalRowLayout(graphics, row, previousRow, formatStyle, GetFrozenColumnCount());
                                    }
                                    formatStyle.Dispose();
                                    layoutRow = totalRow;
                                }
                                break;
                            default:

                                if( previousLayoutRows != null )
                                    layoutRow = previousLayoutRows.Find(Internal.LayoutRowType.DataRow, currentRow, true );
                                else
                                    layoutRow = null;
                                if( layoutRow == null )
                                {
                                    // The style index is the row's position among its parent's
                                    // children, not its index in the row manager.
                                    rowPosition = currentRow.ParentRow.PositionOfChild(currentRow);
                                    GridEXFormatStyle formatStyle = GetRowFormatStyle(table, rowPosition);
                                    Internal.LayoutRowInfo dataRow = table.BuildDataRowLayout(graphics, row, previousRow, formatStyle, ClientRectangle.Width, GetFrozenColumnCount());
                                    formatStyle.Dispose();
                                    layoutRow = dataRow;
                                }

                                break;
                        }
                        // For root-table rows, rowPosition is reset to the row's Position, so empty rows
                        // added later continue counting from the last root row.
                        if (row.Table == RootTable)
                        {
                            rowPosition = row.Position;
                        }
                        layoutRow.gridEXRow = row;
                        // e holds the row-manager index, which links the painted row back to its
                        // place in the list.
                        layoutRow.position = rowIndex;
                        layoutRow.Location = new Point(ClientRectangle.Left, top);
                        if (afterSpace)
                        {
                            layoutRow.followsSpacer = true;
                            afterSpace = false;
                        }
                        layoutRow.dataRow = currentRow;
                        bodyLayoutRows.Add(layoutRow);
                        top += layoutRow.Height;
                        // previousRow feeds the next row's build and the next table-change check.
                        previousRow = currentRow;

                        rowIndex++;
                        if (rowIndex < rowManager.Count)
                        {
                            currentRow = rowManager[rowIndex];
                        }
                        else
                        {
                            currentRow = null;
                        }
                    }

                    // When emptyRows is set, the space left above bodyRowsBottom is filled with empty rows that share
                    // one GridEXRow over dataSourceManager.EmptyRow. rowPosition goes up by one for each, so each
                    // empty row gets the style for the next position. For example, after root row
                    // 6 the fill uses positions 7, 8 and so on.
                    if (emptyRows && top < bodyRowsBottom)
                    {
                        GridEXRow row = new GridEXRow( dataSourceManager.EmptyRow , this );
                        while (top < bodyRowsBottom )
                        {
                            rowPosition++;
                            GridEXFormatStyle formatStyle = this.GetRowFormatStyle(RootTable, rowPosition);
                            Internal.LayoutRowInfo emptyRow = RootTable.BuildDataRowLayout(graphics, row, previousRow, formatStyle, ClientRectangle.Width, GetFrozenColumnCount() );
                            formatStyle.Dispose();
                            emptyRow.rowType = Internal.LayoutRowType.EmptyRow;
                            previousRow = dataSourceManager.EmptyRow;
                            emptyRow.gridEXRow = row;
                            emptyRow.position = rowPosition;
                            emptyRow.Location = new Point(ClientRectangle.Left, top);
                            bodyLayoutRows.Add(emptyRow);
                            top += emptyRow.Height;
                        }
                    }
                    // The data area given to bodyLayoutRows runs from rowsTop to bodyRowsBottom. For example, rowsTop 60
                    // and bodyRowsBottom 380 give a height of 320.
                    bodyLayoutRows.SetTop(rowsTop, bodyRowsBottom - rowsTop);
                    // When the grid has more rows than bodyLayoutRows.CountVisible, base.a(true) is called after b
                    // receives the full row range, bodyLayoutRows.CountVisible and firstRowIndex; for example 500 rows and c() =
                    // 16 give b(0, 499, 16, firstRowIndex). Otherwise FirstRow goes back to 0 and
                    // base.a(false) is called.
                    if (RowCount > bodyLayoutRows.CountVisible)
                    {
                        SetVerticalScrollRange(0, RowCount - 1, bodyLayoutRows.CountVisible, firstRowIndex);
                        base.ShowVerticalScrollBar(true);
                    }
                    else
                    {
                        FirstRow = 0;
                        base.ShowVerticalScrollBar(false);
                    }
                    this.rowMap.c();
                }
        }

        /// <summary>
        /// Formats a grid row once. formatConditionsApplied records that it was done, and force repeats the work. Rows
        /// whose a() is null or has no parent are skipped. When showErrors is set, data and new-record
        /// rows first read their row error (HasRowError) and each cell's error (UpdateCellError).
        /// </summary>
        internal void PrepareRow(GridEXRow row, bool force)
        {
            if (row != null && row.GetJanusRow() != null && row.GetJanusRow().ParentRow != null)
            {
                if (!row.formatConditionsApplied || force)
                {
                    if (showErrors)
                    {
                        if (row.RowType == RowType.Record || row.RowType == RowType.NewRecord)
                        {
                            if (row.DataRow != null)
                            {
                                HasRowError(row);
                            }
                            foreach (GridEXCell cell in row.Cells)
                            {
                                if (cell != null )
                                    UpdateCellError(cell);
                            }
                        }
                    }
                    if (row.RowType == RowType.Record)
                    {
                        if (row.DataRow != null)
                        {
                            // Each enabled condition that matches is applied in collection order.
                            // It styles the whole row, or only the target column's cell, and
                            // always the preview style.
                            foreach (GridEXFormatCondition condition in row.Table.FormatConditions)
                            {
                                if (condition.Enabled && condition.IsMetBy(row.GetJanusRow()))
                                {
                                    if (condition.TargetColumn == null)
                                        row.AddConditionStyle( condition.FormatStyle, condition.AllowMerge );
                                    else
                                        row.Cells[ condition.TargetColumn.Index ].a( condition.FormatStyle, condition.AllowMerge );
                                    row.AddConditionPreviewStyle(condition.PreviewRowFormatStyle, condition.AllowMerge);
                                }
                            }
                        }
                    }
                    else if (row.RowType == RowType.GroupHeader)
                    {
                        // A group header counts the rows matching the group condition into ConditionRowCount
                        // when counts are shown, and takes the condition's style only if at least
                        // one row matches. When the condition is used without a count, ConditionRowCount keeps
                        // its old value. With no condition, ConditionRowCount is 0.
                        if (row.Table.UseGroupCondition && row.Table.ShowGroupConditionCount)
                        {
                            int matchCount = 0;
                            foreach (JanusRow dataRow in row.GetJanusRow().GetDataRows(row.Table))
                            {
                                if (row.Table.GroupCondition.IsMetBy(dataRow))
                                    matchCount++;
                            }
                            row.ConditionRowCount = matchCount;
                            if (matchCount > 0)
                                row.AddConditionStyle(row.Table.GroupCondition.FormatStyle, false);
                        }
                        else if (row.Table.UseGroupCondition)
                        {
                            int groupCount = 0;
                            foreach (JanusRow dataRow in row.GetJanusRow().GetDataRows(row.Table))
                            {
                                if (row.Table.GroupCondition.IsMetBy(dataRow))
                                    groupCount++;
                            }
                            if (groupCount > 0)
                                row.AddConditionStyle( row.Table.GroupCondition.FormatStyle, false );
                        }
                        else
                        {
                            row.ConditionRowCount = 0;
                        }
                    }
                    // The event is raised before formatConditionsApplied is set, so a handler sees the row while it is
                    // still marked unformatted.
                    OnFormattingRow(new RowLoadEventArgs(row));
                    row.formatConditionsApplied = true;
                }
            }
        }

        #region Internal Methods

        /// <summary>
        /// Points every selected item that holds oldRow at newRow instead. The match is by
        /// reference, and other items are left alone.
        /// </summary>
        internal void ReplaceSelectedRow( JanusRow oldRow, JanusRow newRow )
        {
            foreach (GridEXSelectedItem item in SelectedItems )
            {
                if( item.row == oldRow )
                    item.row = newRow ;
            }
        }

        /// <summary>
        /// Responds to a change on row. Visible rows below it and its own grid row get layoutDirty, and the
        /// display is refreshed if any were found. If the current row wraps row, or is not the
        /// filter row and its row has no DataSourceManager, the current row is dropped. The
        /// position is then restored.
        /// </summary>
        internal void a( JanusRow row )
        {
            if( row == null )
                return;
            GridEXRow gridRow = null ;
            gridRow = rowMap.a( row );
            bool invalidated = false;
            foreach (GridEXRow visibleRow in rowMap)
            {
                if( visibleRow.GetJanusRow( ) != null && visibleRow.GetJanusRow( ).IsDescendentOf( row ) )
                {
                    invalidated = true ;
                    visibleRow.layoutDirty = true ;
                }
            }
            if( gridRow != null )
            {
                invalidated = true;
                gridRow.layoutDirty = true ;
            }
            if (invalidated)
            {
                rowMap.c();
                Relayout();
            }
            bool currentRowReset = false ;
            if (row != null)
            {
                JanusRowHelper.GetRowState( row ).IsSelected() ;
            }
            if( currentGridEXRow != null && currentGridEXRow.GetJanusRow() != null )
            {
                if( currentGridEXRow.GetJanusRow() == row || currentGridEXRow.RowType != RowType.FilterRow && currentGridEXRow.GetJanusRow().DataSourceManager == null )
                {
                    this.tryEndEdit( false );
                    currentRowReset = true;
                    this.ChangeCurrentRow((GridEXRow)null, false);
                    this.currentGridEXColumn = null;
                }
            }
            try
            {
                if( currentRowReset )
                {
                    // When movingCurrencyManager is false, a row still within RowCount goes to m if deleted, or to SetRowAndSelect
                    // with suppressSelectionChanged set and xy cleared around the call. A position at or past the end
                    // moves back one, so position 10 of 10 rows becomes SetRowAndSelect(9).
                    if( !movingCurrencyManager )
                    {
                        if (row.RowManagerPosition < RowCount)
                        {
                            if (row is JanusDataRow && ((JanusDataRow)row).IsDataRowDeleted)
                            {
                                m(row.RowManagerPosition);
                            }
                            else
                            {
                                suppressSelectionChanged = true;
                                xy = false;
                                SetRowAndSelect(row.RowManagerPosition);
                                xy = true;
                                suppressSelectionChanged = false;
                            }
                        }
                        else
                        {
                            SetRowAndSelect(row.RowManagerPosition - 1);
                        }
                    }
                }
                else
                {
                    // If the current row was kept, its position is restored with m unless the row
                    // manager's index is suspended.
                    if( currentGridEXRow != null && !dataSourceManager.RowManager.IsIndexSuspend )
                        m(currentGridEXRow.Position);
                }
            }
            catch
            {
            }
            Relayout();
        }

        /// <summary>
        /// Responds to a change below row. Every visible group header and total row gets layoutDirty, and
        /// each visible row that row descends from gets layoutDirty unless its FormattingRow handlers are running. If the
        /// current row wraps row and xr is false, c(row) also runs for it.
        /// </summary>
        internal void b(JanusRow row)
        {
            if (row == null)
                return;
            GridEXRow gridRow = null ;
            gridRow = rowMap.a( row );
            bool invalidated = false;
            foreach (GridEXRow visibleRow in rowMap)
            {
                if( visibleRow.RowType == RowType.GroupHeader || visibleRow.RowType == RowType.TotalRow )
                {
                    invalidated = true ;
                    visibleRow.layoutDirty = true ;
                }
                if (row != null && row.IsDescendentOf(visibleRow.GetJanusRow()))
                {
                    invalidated = true ;
                    visibleRow.layoutDirty =!visibleRow.isFormatting ;
                }
            }
            invalidated |= !( gridRow == null );
            if (invalidated)
            {
                rowMap.c();
                Relayout();
            }
            if (currentGridEXRow != null && currentGridEXRow.GetJanusRow() == row && !xr)
            {
                this.c(row);
            }
            Relayout();
        }

        /// <summary>
        /// Refreshes the one grid row for row. When the current row wraps it and currentGridEXRow.DataChanged is true,
        /// only PrepareRow runs. Otherwise the grid row, or the current row if it matches, gets layoutDirty.
        /// </summary>
        internal void c(JanusRow row)
        {
            if (currentGridEXRow != null && currentGridEXRow.GetJanusRow() == row && currentGridEXRow.DataChanged)
            {
                this.PrepareRow(currentGridEXRow, true);
                return;
            }
            GridEXRow gridRow = rowMap.a( row );
            bool invalidated = false;
            bool isCurrent = false;
            if( currentGridEXRow != null && currentGridEXRow.GetJanusRow() == row )
                gridRow = currentGridEXRow ;
            if (gridRow != null)
            {
                gridRow.layoutDirty = true;
                invalidated = true;
                if (gridRow == currentGridEXRow)
                {
                    isCurrent = true;
                }
            }
            if (invalidated)
            {
                rowMap.c();
                Relayout();
            }
            if (isCurrent)
            {
                // When the current row's apy is false, vv is set and reformatting is skipped.
                // Otherwise every cell's bvi is cleared and the row is formatted again with force,
                // because formatConditionsApplied would block a normal pass.
                if (!currentGridEXRow.IsEditing)
                {
                    vv = true;
                    return;
                }
                foreach (GridEXCell cell in currentGridEXRow.Cells)
                {
                    cell.bvi = false;
                }
                PrepareRow(currentGridEXRow, true);
            }
        }

        /// <summary>
        /// Collects the rows to print. A Selection print range limits them to selected rows.
        /// Hierarchical printing uses dataSourceManager.GetAllPrintRows only in the default view of a hierarchical grid. Other
        /// views never include collapsed rows.
        /// </summary>
        internal ArrayList GetPrintRows(GridEXPrintDocument document)
        {
            this.aR();
            ArrayList rows;
            bool selectionOnly = false;
            if ( document.PrinterSettings.PrintRange == PrintRange.Selection )
            {
                selectionOnly = true ;
            }
            if( document.PrintHierarchical && viewMode == View.TableView && Hierarchical )
                rows = dataSourceManager.GetAllPrintRows( document.PrintCollapsedRows , selectionOnly );
            else if( viewMode == View.TableView )
                rows = dataSourceManager.GetRootPrintRows( document.PrintCollapsedRows , selectionOnly );
            else
                rows = dataSourceManager.GetRootPrintRows( false , selectionOnly );
            // The bottom-fixed total row is placed apart from the data rows during layout, so it
            // is appended last here.
            if (viewMode == View.TableView && totalRowPosition == TotalRowPosition.BottomFixed && dataSourceManager.TotalRow != null)
            {
                rows.Add(dataSourceManager.TotalRow);
            }
            return rows;
        }

        #endregion
    }
}
