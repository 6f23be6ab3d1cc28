/*
 * Routes keyboard input for the grid into changes of the current row and column, and keeps the
 * current cell scrolled into view. OnKeyDown and OnKeyPress turn keys into calls to HandleDown,
 * HandleUp, gotoNextCell, gotoPreviousCell, LastColumn and the page-index helpers, which finally
 * set Row, Col or CurrentColumn. Row reads the row held in currentGridEXRow, and CurrentColumn reads currentGridEXColumn. Both
 * the Row setter and the CurrentColumn setter end in EnsureVisible, which picks EnsureTableVisible
 * or EnsureCardVisible by view. The suspendEnsureVisible flag is raised around several moves so EnsureVisible
 * returns early until the move is complete, and then it is called once for the final position.
 * GetRow, GetGridEXRow and GetFilterRow build or look up row wrappers, raising LoadingRow for
 * every wrapper whose data row is not of the new-row type.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.GridEX
{
    /// <summary>
    /// A powerful grid that allows constructing hierarchical tables of data using complex layouts before presenting them.
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner,
        IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor,IPersistComponentSettings, IDropListOwner
    {
        /// <summary>
        /// Builds a fresh GridEXRow on every call without looking in rowMap, and returns null for a
        /// null data row. LoadingRow is raised for every wrapper except one over a new-row data
        /// row. Only when insert is true is the wrapper passed on to a(grRow, false).
        /// </summary>
        internal GridEXRow GetRow(Janus.Data.JanusRow dr, bool insert)
        {
            if (dr == null)
                return null;
            GridEXRow grRow = new GridEXRow(dr, this);
            if (!(dr is Janus.Data.JanusNewDataRow))
                OnLoadingRow(new RowLoadEventArgs(grRow));
            if (insert)
            {
                this.PrepareRow(grRow, false);
            }
            return grRow;
        }

        /// <summary>
        /// Raises FormattingRow first and sets formatConditionsApplied only after the handlers have returned, so
        /// handlers run before the flag changes.
        /// </summary>
        internal void FormatRow(GridEXRow row)
        {
            OnFormattingRow(new RowLoadEventArgs(row));
            row.formatConditionsApplied = true;
        }

        /// <summary>
        /// Resolves a data row in a fixed order. It tries the row in currentGridEXRow when its a() returns dr,
        /// then the rowMap lookup, then the filter row for FilterRowDataRow data rows. As a last resort it builds
        /// a new wrapper, hands it to rowMap.b, raises LoadingRow and calls a(grRow, false).
        /// </summary>
        internal GridEXRow GetGridEXRow(Janus.Data.JanusRow dr)
        {
            int row;
            if (currentGridEXRow != null && dr == currentGridEXRow.GetJanusRow())
            {
                // When vv is set, the current row is cleared and then set again at the same
                // position through ChangeCurrentRow. vv is reset so this happens only once, and
                // the row left in currentGridEXRow after that is what gets returned.
                if (vv)
                {
                    row = currentGridEXRow.Position;
                    ChangeCurrentRow(null, true);
                    ChangeCurrentRow(GetRow(row), true);
                    vv = false;
                }
                return currentGridEXRow;
            }

            // A data row that has no table is never resolved, even when rowMap might hold it.
            if (dr == null || dr.Table == null)
                return null;

            GridEXRow grRow = rowMap.a(dr);

            if (grRow == null)
            {
                if (dr is Janus.Windows.GridEX.Data.FilterRowDataRow)
                    grRow = this.GetFilterRow();
                else if (currentGridEXRow != null && dr == currentGridEXRow.GetJanusRow())
                    grRow = currentGridEXRow;
                else
                {
                    grRow = new GridEXRow(dr, this);
                    rowMap.b(grRow);

                    if (!(dr is Janus.Data.JanusNewDataRow))
                        OnLoadingRow(new RowLoadEventArgs(grRow));

                    this.PrepareRow(grRow, false);
                }
            }
            return grRow;
        }

        /// <summary>
        /// Creates the filter row lazily and caches it in filterRow. Creation needs FilterMode other than
        /// None and the data manager's filter row (dataSourceManager.FilterRow) with a table. Until then the result is null. Once filterRow
        /// exists it is returned without testing FilterMode again.
        /// </summary>
        internal GridEXRow GetFilterRow()
        {
            if (filterRow == null &&
                FilterMode != FilterMode.None &&
                dataSourceManager.FilterRow != null &&
                dataSourceManager.FilterRow.Table != null)
                filterRow = new GridEXRow(dataSourceManager.FilterRow, this);
            return filterRow;
        }

        [Browsable(false)]
        public GridEXRow FilterRow
        {
            get { return GetFilterRow(); }
        }

        /// <summary>
        /// Gives the number of rows per page for the paging keys, taken from base.VerticalScrollBar.LargeChange. Values
        /// of zero or below become 1 so a page move always covers at least one row; for example 0
        /// gives 1.
        /// </summary>
        private int PageRowCount()
        {
            if (base.VerticalScrollBar.LargeChange > 0)
                return base.VerticalScrollBar.LargeChange;
            return 1;
        }

        /// <summary>
        /// Claims the arrow, Home and End keys so the form does not spend them on focus changes and
        /// they reach OnKeyDown. keyData carries modifier bits, so combinations such as Shift+Up
        /// match none of these cases and fall to the base decision. F2 is claimed only when currentGridEXColumn and
        /// currentGridEXRow are both set and the column's EditType is not NoEdit.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:                    
                    return true;
                case Keys.F2:
                    if (currentGridEXColumn != null && currentGridEXRow != null && currentGridEXColumn.EditType != EditType.NoEdit)
                        return true;
                    return base.IsInputKey(keyData);
                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Base handlers run first, so KeyDown subscribers can set Handled and block the built-in
        /// navigation. Nothing is done while yg is set.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (yg)
                return;
            if (!e.Handled)
            {
                Keys key = e.KeyCode;
                // Under right-to-left layout the horizontal arrows are swapped in table view. In
                // card views Left becomes Down and Right becomes Up. Only the local key is
                // remapped and e.KeyCode is left alone, which is why the Alt+Down test below reads
                // e.KeyCode.
                if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    if (viewMode == View.TableView)
                    {
                        if (key == Keys.Left)
                            key = Keys.Right;
                        else if (key == Keys.Right)
                            key = Keys.Left;
                    }
                    else
                    {
                        if (key == Keys.Left)
                            key = Keys.Down;
                        else if (key == Keys.Right)
                            key = Keys.Up;
                    }
                }

                // Alt+Down is tested before the switch, so it never reaches HandleDown, and it
                // returns without marking the key handled.
                if (e.KeyCode == Keys.Down && e.Alt)
                {
                    this.StartCellEdit(false, '\0', false);
                    if (editContainer != null)
                        editContainer.DropList();
                    return;
                }

                switch (key)
                {
                    case Keys.Down:
                        HandleDown();
                        break;
                    case Keys.Up:
                        HandleUp();
                        break;
                    // In table view, Right on a collapsed group header calls ScrollHorizontallyTo(0) and ToggleRowExpand,
                    // and on an expanded header it moves Row down by one. On a collapsed record
                    // for which JanusRowHelper.ShowsExpandBox(currentGridEXRow.GetJanusRow()) holds, the row expands when GetLastSelectableColumn(currentGridEXRow) gives no column
                    // or currentGridEXColumn already equals it; otherwise the next cell is used. With no current
                    // row, SelectCurrentRowOnly() runs only if SetCurrentCell(0, 0) returns true. Card views always take the next
                    // cell.
                    case Keys.Right:
                        if (viewMode == View.TableView)
                        {
                            if (currentGridEXRow != null)
                                if (currentGridEXRow.RowType == RowType.GroupHeader)
                                {
                                    if (!currentGridEXRow.Expanded)
                                    {
                                        ScrollHorizontallyTo(0);
                                        this.ToggleRowExpand(currentGridEXRow.GetJanusRow());
                                    }
                                    else
                                        Row += 1;
                                }
                                else
                                {
                                    if (Janus.Windows.GridEX.Data.JanusRowHelper.ShowsExpandBox(currentGridEXRow.GetJanusRow()) && !currentGridEXRow.Expanded)
                                    {
                                        GridEXColumn col = GetLastSelectableColumn(currentGridEXRow);
                                        if (col == null || currentGridEXColumn == col)
                                            currentGridEXRow.Expanded = true;
                                        else
                                            gotoNextCell();
                                    }
                                    else
                                        gotoNextCell();
                                }
                            else
                                if (SetCurrentCell(0, 0))
                                    SelectCurrentRowOnly();
                        }
                        else
                            gotoNextCell();
                        break;
                    // Mirrors Right. An expanded group header calls ScrollHorizontallyTo(0) and ToggleRowExpand. A
                    // collapsed header moves up one row only when IsValidRowPosition(Row - 1) accepts that
                    // position. An expanded expandable record collapses when there is no current
                    // column, no column from GetFirstSelectableColumn(currentGridEXRow), or currentGridEXColumn already is that column. Unlike Right, a
                    // missing current row does nothing in table view.
                    case Keys.Left:
                        if (viewMode == View.TableView)
                        {
                            if (currentGridEXRow != null)
                                if (currentGridEXRow.RowType == RowType.GroupHeader)
                                {
                                    if (currentGridEXRow.Expanded)
                                    {
                                        ScrollHorizontallyTo(0);
                                        this.ToggleRowExpand(currentGridEXRow.GetJanusRow());
                                    }
                                    else
                                        if (IsValidRowPosition(Row - 1))
                                            Row--;
                                }
                                else
                                {
                                    if (Janus.Windows.GridEX.Data.JanusRowHelper.ShowsExpandBox(currentGridEXRow.GetJanusRow()) && currentGridEXRow.Expanded)
                                    {
                                        GridEXColumn col = GridEX.GetFirstSelectableColumn(currentGridEXRow);
                                        if (CurrentColumn == null || col == null || currentGridEXColumn == col)
                                            currentGridEXRow.Expanded = false;
                                        else
                                            gotoPreviousCell();
                                    }
                                    else
                                        gotoPreviousCell();
                                }
                        }
                        else
                            gotoPreviousCell();
                        break;
                    case Keys.Home:
                        // Home calls ScrollHorizontallyTo(0) and then sets Col to 0. The Col setter moves forward
                        // past any columns that IsSelectableCell(currentGridEXRow, column) rejects.
                        ScrollHorizontallyTo(0);
                        Col = 0;
                        break;
                    case Keys.End:
                        // End goes through LastColumn. On a group header it passes the row to SetCurrentRow
                        // without choosing a column.
                        LastColumn(Row);
                        break;
                    case Keys.F2:
                        this.StartCellEdit(false, '\0', false);
                        break;
                    case Keys.F4:
                        // KeyData equals KeyCode only when no Shift, Control or Alt bit is set, so
                        // modified F4 is ignored and left unhandled. The cell is made visible and
                        // painted with Update before editContainer.h() runs.
                        if (e.KeyCode != e.KeyData)
                            return;
                        EnsureVisible();
                        this.StartCellEdit(false, '\0', false);
                        Update();
                        if (editContainer != null)
                            editContainer.DropList();
                        break;
                    // Shift+PageDown passes the page target to SetCurrentRow and, if it returns true, rebuilds
                    // the selection between the new Row and selectionAnchorRow. In MultipleSelectionSameTable the
                    // target becomes the first row of the current table at or after the page
                    // target. For example, a target of 10 calls NextRowOfTable(9), which starts
                    // scanning at 10, and the range is then limited to that table.
                    case Keys.PageDown:
                        if (e.Shift)
                        {
                            if (SelectionMode == SelectionMode.MultipleSelection)
                            {
                                if (!SetCurrentRow(RowIndexByPageDown()))
                                    break;
                                SelectRange(Row, selectionAnchorRow, false);
                                Update();
                            }
                            else if (SelectionMode == SelectionMode.MultipleSelectionSameTable)
                            {
                                Janus.Data.JanusRow otherRow = NextRowOfTable(RowIndexByPageDown() - 1, CurrentTable);
                                if (otherRow == null || !SetCurrentRow(otherRow.RowManagerPosition))
                                    break;
                                SelectRange(Row, selectionAnchorRow, true);
                                Update();
                            }
                        }
                        else if (e.Control)
                        {
                            if (this.SelectionMode == SelectionMode.MultipleSelection)
                            {
                                if (SetCurrentRow(RowIndexByPageDown()))
                                    Update();
                            }
                            else if (selectionMode == SelectionMode.MultipleSelectionSameTable)
                            {
                                Janus.Data.JanusRow nextRow = NextRowOfTable(RowIndexByPageDown() - 1, CurrentTable);
                                if (nextRow != null && SetCurrentRow(nextRow.RowManagerPosition))
                                    Update();
                            }
                        }
                        else
                        {
                            suspendEnsureVisible = true;
                            if (SetCurrentRow(RowIndexByPageDown()))
                            {
                                SelectCurrentRowOnly();
                                suspendEnsureVisible = false;
                                EnsureVisible();
                                Update();
                            }
                            else
                                suspendEnsureVisible = false;
                        }
                        break;
                    // PageUp mirrors PageDown. PreviousRowOfTable(target + 1) scans down from the
                    // target itself; for example, a target of 3 checks rows 3 to 0. If no row of
                    // the current table lies there, NextRowOfTable(0) is used instead, and it
                    // starts scanning at row 1.
                    case Keys.PageUp:
                        if (e.Shift)
                        {
                            if (SelectionMode == SelectionMode.MultipleSelection)
                            {
                                if (!SetCurrentRow(RowIndexByPageUp()))
                                    break;
                                SelectRange(Row, selectionAnchorRow, false);
                                Update();
                            }
                            else if (SelectionMode == SelectionMode.MultipleSelectionSameTable)
                            {
                                Janus.Data.JanusRow otherRow = PreviousRowOfTable(RowIndexByPageUp() + 1, CurrentTable);
                                if (otherRow == null)
                                    otherRow = NextRowOfTable(0, CurrentTable);
                                if (otherRow == null || !SetCurrentRow(otherRow.RowManagerPosition))
                                    break;
                                SelectRange(Row, selectionAnchorRow, true);
                                Update();
                            }
                        }
                        else if (e.Control)
                        {
                            if (this.SelectionMode == SelectionMode.MultipleSelection)
                            {
                                if (SetCurrentRow(RowIndexByPageUp()))
                                    Update();
                            }
                            else if (selectionMode == SelectionMode.MultipleSelectionSameTable)
                            {
                                Janus.Data.JanusRow previousRow = PreviousRowOfTable(RowIndexByPageUp() + 1, CurrentTable);
                                if (previousRow == null)
                                {
                                    previousRow = NextRowOfTable(0, CurrentTable);
                                }
                                if (previousRow != null && SetCurrentRow(previousRow.RowManagerPosition))
                                    Update();
                            }
                        }
                        else
                        {
                            suspendEnsureVisible = true;
                            if (SetCurrentRow(RowIndexByPageUp()))
                            {
                                SelectCurrentRowOnly();
                                suspendEnsureVisible = false;
                                EnsureVisible();
                                Update();
                            }
                            else
                                suspendEnsureVisible = false;
                        }
                        break;
                    case Keys.Delete:
                        // On the filter row with a current column, Delete clears that cell's value
                        // and calls UpdateData, then returns with the key already marked handled.
                        // Anywhere else it calls Delete().
                        if (CurrentRow != null && CurrentRow.RowType == RowType.FilterRow && CurrentColumn != null)
                        {
                            SetValue(CurrentColumn, null);
                            UpdateData();
                            e.Handled = true;
                            return;
                        }
                        Delete();
                        break;
                    case Keys.Space:
                        // When there is no current column and the current row is a record or new
                        // record, Space calls h with the opposite of IsChecked for the first
                        // visible column, in Columns order, that has ActAsSelector or
                        // ShowRowSelector set. The loop stops at that first match, so the state
                        // flips only once. Only the ActAsSelector case raises CellValueChanged.
                        SelectCurrentRowOnly();
                        if (currentGridEXColumn == null && currentGridEXRow != null && currentGridEXRow.Table != null)
                            if (currentGridEXRow.RowType == RowType.Record || currentGridEXRow.RowType == RowType.NewRecord)
                                foreach (GridEXColumn col in currentGridEXRow.Table.Columns)
                                {
                                    if (col.ActAsSelector && col.Visible)
                                    {
                                        this.SetCurrentRowChecked(!currentGridEXRow.IsChecked);
                                        OnCellValueChanged(new ColumnActionEventArgs(col));
                                        break;
                                    }
                                    if (col.ShowRowSelector && col.Visible)
                                    {
                                        this.SetCurrentRowChecked(!currentGridEXRow.IsChecked);
                                        break;
                                    }
                                }
                        break;
                    // These keys, and every key that reaches the default case, return without
                    // setting Handled, so other handlers can still use them.
                    case Keys.Select:
                    case Keys.Print:
                    case Keys.Execute:
                    case Keys.Snapshot:
                    case Keys.Insert:
                    case Keys.F3:    
                        return;
                    default:
                        return;
                }
                // Only cases that end in break get here, so the only keys marked handled are those
                // this switch acted on.
                e.Handled = true;
            }
        }

        /// <summary>
        /// True when the root table allows adding new rows and RootTable.a() is NewRowPosition.TopRow. Only in that
        /// case do the moves below go from row 0 up to position -1.
        /// </summary>
        private bool IsNewRowOnTop()
        {
            return (this.RootTable.GetDefaultOrGridEXAllowAddNew()
                    && this.RootTable.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow);
        }

        /// <summary>
        /// Returns the first row strictly after position whose Table is gridEXTable, or null. A
        /// negative position becomes -1 when the new row is on top, so the scan starts at 0;
        /// otherwise it becomes 0 and the scan starts at 1. A position past the end is clamped to
        /// the last row, which leaves nothing to scan. For example, position 4 with RowCount 10
        /// checks rows 5 through 9.
        /// </summary>
        private Janus.Data.JanusRow NextRowOfTable(int position, GridEXTable gridEXTable)
        {
            if (position < 0)
                if (IsNewRowOnTop())
                    position = -1;
                else
                    position = 0;
            if (position > RowCount - 1)
                position = RowCount - 1;
            JanusRowManager rows = aR();
            for (int pos = position + 1; pos < RowCount; pos++)
            {
                if (rows[pos].Table == gridEXTable)
                    return rows[pos];
            }
            return null;
        }

        /// <summary>
        /// Returns the nearest row strictly before position whose Table matches, scanning toward 0,
        /// or null. Position 0 returns null at once. A negative position becomes -1 or 0, so the
        /// loop starts at -2 or -1 and never runs, which also gives null.
        /// </summary>
        private Janus.Data.JanusRow PreviousRowOfTable(int position, GridEXTable gridEXTable)
        {
            if (position < 0)
                if (IsNewRowOnTop())
                    position = -1;
                else
                    position = 0;
            else if (position == 0)
                return null;
            JanusRowManager rows = aR();
            for (int pos = position-1; pos>=0; pos--)
            {
                if (rows[pos].Table == gridEXTable)
                {
                    return rows[pos];
                }
            }
            return null;
        }

        /// <summary>
        /// Clears selectedItems, then calls u for every position from the smaller to the larger of pos and
        /// endPos, inclusive; for example, 7 and 3 give positions 3 to 7, five calls. With
        /// sameTable only positions whose row has the table of currentGridEXRow are taken, and -2 is taken when
        /// that table is RootTable. suppressSelectionChanged stays true for the whole loop, and SelectionChanged is
        /// raised once after it.
        /// </summary>
        private void SelectRange(int pos, int endPos, bool sameTable)
        {
            suppressSelectionChanged = true;
            ClearSelectedRows();

            if (pos > endPos)
            {
                int p = pos;
                pos = endPos;
                endPos = p;
            }
            if (sameTable)
            {
                JanusRowManager rows = aR();
                for (int p = pos; p <= endPos; p++)
                {
                    if ((p == -2 && currentGridEXRow.Table == RootTable)
                        || rows[p].Table == currentGridEXRow.Table)
                        TryAddSelectedRow(p);
                }
            }
            else
            {
                for (int p = pos; p <= endPos; p++)
                    TryAddSelectedRow(p);
            }

            suppressSelectionChanged = false;
            this.OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Characters are handled only while yg is clear, editContainer is null and the base handlers left
        /// Handled false. On a group header whose table's IsExpandable() holds, '+' expands and '-' collapses.
        /// In card views with no current column, either sign calls ToggleCardExpand(currentGridEXRow.GetJanusRow()).
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (yg)
                return;
            if (editContainer == null)
            {
                if (!e.Handled)
                {
                    if (currentGridEXRow != null)
                    {
                        if (currentGridEXRow.RowType == RowType.GroupHeader && CurrentTable.IsExpandable())
                        {
                            if (e.KeyChar == '+')
                                currentGridEXRow.Expanded = true;
                            else if (e.KeyChar == '-')
                                currentGridEXRow.Expanded = false;
                        }
                        else if (viewMode != View.TableView)
                            if (currentGridEXColumn == null)
                                if (e.KeyChar == '+' || e.KeyChar == '-')
                                    ToggleCardExpand(currentGridEXRow.GetJanusRow());
                    }

                    // The sign keys are not consumed above, so they fall through to this test. If
                    // IncrementalSearch(e.KeyChar) returns false, a printable character calls StartCellEdit(false, KeyChar,
                    // false). If editContainer is then set, the same character is sent to editContainer.InitEdit and any
                    // exception it throws is discarded.
                    if (!this.IncrementalSearch(e.KeyChar))
                        if (!Char.IsControl(e.KeyChar))
                        {
                            this.StartCellEdit(false, e.KeyChar, false);

                            if (editContainer != null && !char.IsControl(e.KeyChar))
                            {
                                try
                                {
                                    editContainer.InitEdit(e.KeyChar);
                                }
                                catch { }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Dialog keys such as Tab, Enter and Escape go through a(keyData) before the form's own
        /// handling. A true result stops the key at the grid.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (this.HandleSpecialKey(keyData))
                return true;
            else
                return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// In table view with UseColumns layout, or with no current column, Down goes to the next
        /// row through CheckNextRow. Otherwise it scans bdu[r, currentGridEXColumn.k] for r from currentGridEXColumn.RowIndex + 1 up to
        /// ColumnSetRowCount - 1 and takes the first entry that is neither null nor currentGridEXColumn, staying in
        /// the same row. Update repaints invalidated areas at once, so each move is drawn before
        /// the next key arrives.
        /// </summary>
        private void HandleDown()
        {
            if (viewMode == View.TableView)
            {
                if (CurrentTable != null)
                {
                    if (CurrentTable.CellLayoutMode == CellLayoutMode.UseColumns)
                    {
                        CheckNextRow(true);
                        Update();
                        return;
                    }

                    if (currentGridEXColumn == null)
                    {
                        CheckNextRow(true);
                        Update();
                        return;
                    }

                    GridEXColumn nextCol = null;
                    for (int nextRow = currentGridEXColumn.RowIndex + 1; nextRow < CurrentTable.ColumnSetRowCount; nextRow++)
                    {
                        nextCol = currentGridEXColumn.ColumnSet[nextRow, currentGridEXColumn.ColumnIndex];
                        if (nextCol != null && nextCol != currentGridEXColumn)
                            break;
                        else
                            nextCol = null;
                    }

                    if (nextCol != null)
                    {
                        CurrentColumn = nextCol;
                        SelectCurrentRowOnly();
                        Update();
                        return;
                    }

                    // When no lower entry exists, the topmost non-null entry in the same slot is
                    // chosen on the next row. Nothing moves on the last row, but the loop still
                    // stops at that entry.
                    for (int ncol = 0; ncol < CurrentTable.ColumnSetRowCount; ncol++)
                    {
                        nextCol = currentGridEXColumn.ColumnSet[ncol, currentGridEXColumn.ColumnIndex];
                        if (nextCol != null)
                        {
                            if ((Row < RowCount - 1))
                            {
                                this.SetCurrentCell(Row + 1, nextCol);
                                SelectCurrentRowOnly();
                                Update();
                            }
                            break;
                        }
                    }
                }
                else
                {
                    CheckNextRow(true);
                    Update();
                }
            }
            else
            {
                // In card views with no current row, Down calls SetCurrentCell(0, 0). With no current column it
                // calls SetCurrentCell(Row, 0) when JanusRowHelper.GetRowState(currentGridEXRow.GetJanusRow()).IsCardExpanded() holds, and otherwise calls SetCurrentCell(Row + 1,
                // null). With a current column it takes the next cell.
                if (currentGridEXRow == null)
                {
                    SetCurrentCell(0, 0);
                    SelectCurrentRowOnly();
                    Update();
                }
                else
                {
                    if (currentGridEXColumn == null)
                    {
                        bool expandable = Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(currentGridEXRow.GetJanusRow()).IsCardExpanded();
                        if (expandable)
                            SetCurrentCell(Row, 0);
                        else
                        {
                            this.SetCurrentCell(Row + 1, (GridEXColumn)null);
                            SelectCurrentRowOnly();
                        }
                    }
                    else
                        gotoNextCell();
                }
            }
        }

        /// <summary>
        /// Mirrors HandleDown, scanning bdu upward from currentGridEXColumn.RowIndex - 1 to 0 in the same currentGridEXColumn.k slot. When
        /// that finds nothing, the bottom-most entry of the slot is used on the previous row. From
        /// row 0 that means position -1, and only when the new row is on top. Card views always
        /// take the previous cell.
        /// </summary>
        private void HandleUp()
        {
            if (viewMode == View.TableView)
            {
                if (CurrentTable != null)
                {
                    if (CurrentTable.CellLayoutMode == CellLayoutMode.UseColumns)
                    {
                        CheckPreviousRow(true);
                        Update();
                        return;
                    }
                    if (currentGridEXColumn == null)
                    {
                        CheckPreviousRow(true);
                        Update();
                        return;
                    }

                    GridEXColumn nextCol = null;
                    for (int nextRow = currentGridEXColumn.RowIndex - 1; nextRow >= 0; nextRow--)
                    {
                        nextCol = currentGridEXColumn.ColumnSet[nextRow, currentGridEXColumn.ColumnIndex];
                        if (nextCol != null && nextCol != currentGridEXColumn)
                            break;
                        else
                            nextCol = null;
                    }

                    if (nextCol != null)
                    {
                        CurrentColumn = nextCol;
                        SelectCurrentRowOnly();
                        Update();
                        return;
                    }

                    for (int ncol = CurrentTable.ColumnSetRowCount - 1; ncol >= 0; ncol--)
                    {
                        nextCol = currentGridEXColumn.ColumnSet[ncol, currentGridEXColumn.ColumnIndex];
                        if (nextCol != null)
                        {
                            if (Row == 0)
                            {
                                if (IsNewRowOnTop())
                                {
                                    this.SetCurrentCell(-1, nextCol);
                                    SelectCurrentRowOnly();
                                    Update();
                                }
                            }
                            else if (Row > 0)
                            {
                                this.SetCurrentCell(Row - 1, nextCol);
                                SelectCurrentRowOnly();
                                Update();
                            }
                            break;
                        }
                    }
                }
                else
                {
                    CheckPreviousRow(true);
                    Update();
                }
            }
            else
            {
                if (currentGridEXRow == null)
                {
                    SetCurrentCell(0, 0);
                    SelectCurrentRowOnly();
                    Update();
                }
                else
                {
                    gotoPreviousCell();
                }
            }
        }

        /// <summary>
        /// With no current row this goes to SetCurrentCell(0, 0), and on a group header to SetCurrentCell(Row + 1, 0) after
        /// ScrollHorizontallyTo(0). Otherwise SetCurrentCell(Row, Col + 1) is used until currentGridEXColumn reaches the column GetLastSelectableColumn(currentGridEXRow) returns; with
        /// no current column Col is -1, so Col + 1 targets position 0. At that last column the move
        /// wraps to column 0 of the next row, except in SingleCard view. On the last row, a changed
        /// new record is committed with UpdateData instead, and if that succeeds Col returns to 0.
        /// </summary>
        private void gotoNextCell()
        {
            if (currentGridEXRow == null)
            {
                SetCurrentCell(0, 0);
                SelectCurrentRowOnly();
            }
            else if (currentGridEXRow.RowType == RowType.GroupHeader)
            {
                ScrollHorizontallyTo(0);
                SetCurrentCell(Row + 1, 0);
                SelectCurrentRowOnly();
            }
            else
            {
                GridEXColumn nextLastColumn = GetLastSelectableColumn(currentGridEXRow);
                if (currentGridEXColumn != nextLastColumn)
                {
                    this.SetCurrentCell(Row, Col + 1);
                    SelectCurrentRowOnly();
                }
                else
                {
                    if (viewMode != View.SingleCard)
                        if (Row != RowCount - 1)
                        {
                            if (this.SetCurrentCell(Row + 1, 0))
                            {
                                SelectCurrentRowOnly();
                                if (viewMode == View.TableView)
                                    ScrollHorizontallyTo(0);
                                else
                                    SetVerticalScrolling(0);
                            }
                        }
                        else if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.NewRecord && DataChanged)
                        {
                            if (UpdateData())
                            {
                                SelectCurrentRowOnly();
                                Col = 0;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Does nothing unless IsValidRowPosition(position) accepts the position. A group header is passed to SetCurrentRow
        /// without a column. Any other row gets SetCurrentCell(position, GetLastSelectableColumn(row)), using the same column that the
        /// Col setter treats as the upper bound.
        /// </summary>
        private void LastColumn(int position)
        {
            if (!IsValidRowPosition(position))
                return;
            GridEXRow rw = this.GetRow(position);
            if (rw.RowType == RowType.GroupHeader)
            {
                SetCurrentRow(position);
                SelectCurrentRowOnly();
            }
            else
            {
                GridEXColumn nextLastCol = GetLastSelectableColumn(rw);
                this.SetCurrentCell(position, nextLastCol);
                SelectCurrentRowOnly();
            }
        }

        /// <summary>
        /// Never moves in SingleCard view. With no current row it goes to position 0. Otherwise it
        /// advances only while Row is below RowCount - 1. From -2 the next position is -1 when
        /// IsValidRowPosition(-1) accepts it, and 0 otherwise. suspendEnsureVisible blocks scrolling during SetCurrentRow and SelectCurrentRowOnly, and
        /// EnsureVisible then runs once for the final row.
        /// </summary>
        private void CheckNextRow(bool activate)
        {
            if (viewMode == View.SingleCard)
                return;
            if (currentGridEXRow == null)
            {
                SetCurrentRow(0);
                if (activate)
                    SelectCurrentRowOnly();
            }
            else
            {
                if (Row < RowCount - 1)
                {
                    suspendEnsureVisible = true;
                    if (Row == -2)
                    {
                        if (IsValidRowPosition(-1))
                            SetCurrentRow(-1);
                        else
                            SetCurrentRow(0);
                    }
                    else
                        SetCurrentRow(Row + 1);
                    if (activate)
                        SelectCurrentRowOnly();
                    suspendEnsureVisible = false;
                    this.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// With no current row it sets Row to -1 if IsValidRowPosition(-1) accepts it, or else to 0 if IsValidRowPosition(0) accepts
        /// it. In table view, row 0 goes to -1 when the new row is on top, or else to -2 when filterModeValue is
        /// not FilterMode.None. From -1 it goes to -2 under the same filter test. Card views stop
        /// at row 0. Only the Row &gt; 0 branch raises suspendEnsureVisible and scrolls explicitly.
        /// </summary>
        void CheckPreviousRow(bool activate)
        {
            if (viewMode == View.SingleCard)
                return;
            if (currentGridEXRow == null)
            {
                if (IsValidRowPosition(-1))
                {
                    this.Row = -1;
                    return;
                }
                else
                    if (IsValidRowPosition(0))
                {
                    this.Row = 0;
                }
            }
            else
            {
                if (Row == 0)
                {
                    if (viewMode == View.TableView)
                    {
                        if (IsNewRowOnTop())
                        {
                            SetCurrentRow(-1);
                            if (activate)
                                SelectCurrentRowOnly();
                        }
                        else
                            if (filterModeValue != FilterMode.None)
                            {
                                SetCurrentRow(-2);
                                if (activate)
                                    SelectCurrentRowOnly();
                            }
                    }
                }
                else
                    if (Row > 0)
                    {
                        suspendEnsureVisible = true;
                        SetCurrentRow(Row - 1);
                        if (activate)
                            SelectCurrentRowOnly();
                        suspendEnsureVisible = false;
                        this.EnsureVisible();
                    }
                    else
                        if (Row == -1)
                            if (filterModeValue != FilterMode.None)
                            {
                                SetCurrentRow(-2);
                                if (activate)
                                    SelectCurrentRowOnly();
                            }
            }
        }

        /// <summary>
        /// Card views go forward one row. In table view with base.IsVerticalScrollBarVisible true, the target is Row +
        /// PageRowCount() - 1; for example, Row 5 with 20 rows per page gives 24. With base.IsVerticalScrollBarVisible
        /// false the target is the last row. Results are clamped to RowCount - 1, which gives -1
        /// for an empty grid.
        /// </summary>
        private int RowIndexByPageDown()
        {
            int index;
            if (this.View != View.TableView)
                index = Row + 1;
            else if (base.IsVerticalScrollBarVisible)
                index = Row + PageRowCount() - 1;
            else
                return RowCount - 1;
            if (index >= RowCount)
                index = RowCount - 1;
            return index;
        }

        /// <summary>
        /// Card views step back one row and never go below 0, though an empty grid yields -1. In
        /// table view with base.IsVerticalScrollBarVisible true, Row 24 with 20 rows per page gives 5. Row 10 gives -9,
        /// which becomes 0 because Row is positive. From Row 0 or below the result is -1 when the
        /// new row is on top, and 0 otherwise. Without base.IsVerticalScrollBarVisible the target is 0, or -1 from row 0
        /// or below with the new row on top.
        /// </summary>
        private int RowIndexByPageUp()
        {
            int index;
            if (this.View != View.TableView)
            {
                index = Row - 1;
                if (index < 0)
                    index = 0;
                if (index > RowCount - 1)
                    index = -1;
                return index;
            }
            if (base.IsVerticalScrollBarVisible)
            {
                index = Row - PageRowCount() + 1;
                if (index < 0 && Row > 0)
                    return 0;
                if (index <= -1)
                {
                    if (IsNewRowOnTop())
                        return -1;
                    return 0;
                }
                return index;
            }
            if (Row <= 0 && IsNewRowOnTop())
                return -1;
            return 0;
        }

        /// <summary>
        /// On a group header this goes to the last column of the row above. Otherwise, when currentGridEXColumn is
        /// set and is not the column GetFirstSelectableColumn(currentGridEXRow) returns, positions Col - 1 down to 0 are scanned for the
        /// first column that IsSelectableCell(currentGridEXRow, column) accepts. The result, or null when none is accepted, is
        /// assigned to CurrentColumn.
        /// </summary>
        private void gotoPreviousCell()
        {
            if (currentGridEXRow == null)
                return;
            if (currentGridEXRow.RowType == RowType.GroupHeader)
            {
                LastColumn(Row - 1);
                return;
            }
            GridEXColumn firstColumn = GetFirstSelectableColumn(currentGridEXRow);
            GridEXColumn previousColumn = null;
            if (currentGridEXColumn != null && currentGridEXColumn != firstColumn)
            {
                for (int position = Col - 1; position >= 0; position--)
                {
                    GridEXColumn column = CurrentTable.Columns.GetColumnInPosition(position);
                    if (IsSelectableCell(currentGridEXRow, column))
                    {
                        previousColumn = column;
                        break;
                    }
                }
                CurrentColumn = previousColumn;
                return;
            }
            // At the first column, or with no current column, the move goes to the last column of
            // the previous row, except in SingleCard view.
            if (viewMode != View.SingleCard)
                LastColumn(Row - 1);
        }

        /// <summary>
        /// Clamps position before assigning Row. Values below -1 become -1. A value of -1 becomes 0
        /// when dataSourceManager.NewRow is null and rows exist. Values past the end become RowCount - 1. For
        /// example, with 8 rows and dataSourceManager.NewRow null, -5 gives 0 and 12 gives 7.
        /// </summary>
        internal void MoveToRow(int position)
        {
            if (position < -1)
                position = -1;
            if (position == -1 && dataSourceManager.NewRow == null && RowCount > 0)
                position = 0;
            if (position >= RowCount)
                position = RowCount - 1;
            Row = position;
        }

        /// <summary>
        /// A position that t rejects is replaced by -3, the value Row reports when there is no
        /// current row. SelectCurrentRowOnly is skipped when the row reached is already selected.
        /// </summary>
        private void MoveToRowKeepingSelection(int position)
        {
            if (!IsValidRowPosition(position) && position != -3)
                position = -3;
            SetCurrentRow(position);
            if (currentGridEXRow == null || !currentGridEXRow.Selected)
                SelectCurrentRowOnly();
        }

        /// <summary>
        /// Same substitution of -3 as above, but SelectCurrentRowOnly always runs.
        /// </summary>
        private void MoveToRowAndSelect(int position)
        {
            if (!IsValidRowPosition(position) && position != -3)
                position = -3;
            SetCurrentRow(position);
            SelectCurrentRowOnly();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Row
        {
            // Returns -3 when there is no current row, so -1 and -2 are free to mean real
            // positions.
            get
            {
                if (currentGridEXRow != null)
                    return currentGridEXRow.Position;
                return -3;
            }
            // Throws for any value that t rejects, except -3, which can always be assigned. suspendEnsureVisible is
            // held around SetCurrentRow and SelectCurrentRowOnly so EnsureVisible returns early there, and the final
            // EnsureVisible scrolls once.
            set
            {
                if (!IsValidRowPosition(value) && value != -3)
                    throw new ArgumentOutOfRangeException();
                suspendEnsureVisible = true;
                SetCurrentRow(value);
                SelectCurrentRowOnly();
                suspendEnsureVisible = false;
                this.EnsureVisible();
            }
        }

        /// <summary>
        /// Makes the row at position current (-3 for none). The edit of the row being left is
        /// committed first; false when it cannot be committed or no row stands at the position.
        /// </summary>
        private bool SetCurrentRow(int position)
        {
            if (currentGridEXRow != null && currentGridEXRow.Position == position)
                return true;
            if (!UpdateData())
                return false;
            // A position no row stands at (IsValidRowPosition) makes nothing current.
            if (position != -3 && !IsValidRowPosition(position))
                return false;
            GridEXRow row = position == -3 ? null : GetRow(position);
            if (row == null && position != -3)
                return false;
            ChangeCurrentRow(row, currentGridEXRow == null || position >= currentGridEXRow.Position);
            return currentGridEXRow == row;
        }

        /// <summary>
        /// Does nothing when row is already in currentGridEXRow. The outgoing row gets CancelEdit when its a()
        /// holds and xr is false; this runs before currentGridEXRow is replaced so it applies to the old row. A
        /// NewRecord row has its changed flag read from its cells (d()) before it becomes current. lastCurrentDataRow takes the DataRow of a record, and
        /// for other rows it is cleared only when isForward is true. aN() runs after the switch.
        /// </summary>
        void ChangeCurrentRow(GridEXRow row, bool isForward)
        {
            if (currentGridEXRow != row)
            {
                if (currentGridEXRow != null &&
                    currentGridEXRow.DataChanged && !xr)
                    currentGridEXRow.CancelEdit();

                if (row != null && row.RowType == RowType.NewRecord)
                    row.UpdateDataChanged();

                if (row != null && row.RowType == RowType.Record)
                    lastCurrentDataRow = row.DataRow;
                else
                    if (isForward)
                        lastCurrentDataRow = null;

                currentGridEXRow = row;

                aN();
            }
        }
        
        /// <summary>
        /// Ignores -1 and any position outside 0 to aR().Count - 1, including -2 and -3. For a
        /// valid position it passes value to JanusRowHelper.GetRowState(dr).SetSelected for the data row that dataSourceManager.RowManager[pos] returns.
        /// </summary>
        private void SetRowState(int pos, bool value)
        {
            if (pos == -1)
                return;
            if (pos >= 0 && pos < aR().Count)
            {
                Janus.Data.JanusRow dr = dataSourceManager.RowManager[pos];
                Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(dr).SetSelected(value);
            }
        }

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Col
        {
            get
            {
                // -1 means no current column.
                if (currentGridEXColumn == null)
                    return -1;
                return currentGridEXColumn.Position;
            }
            // Throws for values below -1, and returns at once when the value is already current.
            // -1 sets currentGridEXColumn to null directly, skipping the CurrentColumn setter and its
            // CurrentCellChanging event. Nothing changes when CurrentTable is null or GetLastSelectableColumn(currentGridEXRow)
            // returns null.
            set
            {
                if (value < -1)
                    throw new ArgumentOutOfRangeException();

                if (value == Col)
                    return;
                if (value == -1)
                {
                    currentGridEXColumn = null;
                    return;
                }
                if (CurrentTable == null)
                    return;

                // Values at or past the position of GetLastSelectableColumn(currentGridEXRow) select that column. A rejected position
                // retries the next one through recursion. For example, Col = 2 with positions 2
                // and 3 rejected and GetLastSelectableColumn(currentGridEXRow) at position 5 tries 4 next.
                GridEXColumn nextLastColumn = GetLastSelectableColumn(currentGridEXRow);
                if (nextLastColumn != null)
                    if (value < nextLastColumn.Position)
                    {
                        GridEXColumn column = CurrentTable.Columns.GetColumnInPosition(value);
                        if (IsSelectableCell(currentGridEXRow, column))
                            this.CurrentColumn = column;
                        else
                            this.Col = value + 1;
                    }
                    else
                        this.CurrentColumn = nextLastColumn;
            }
        }
        [Browsable(false)]
        public GridEXTable CurrentTable
        {
            // Falls back to RootTable when there is no current row.
            get { return currentGridEXRow != null ? currentGridEXRow.Table : RootTable; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXColumn CurrentColumn
        {
            get
            {
                return this.currentGridEXColumn;
            }
            // A column from a table other than the current row's is not stored; only its Position
            // is passed to Col, which picks the column at that position in the current table.
            // Otherwise CurrentCellChanging may cancel the change (it is not raised while suppressCurrentCellEvents is
            // set), and tryEndEdit() must return true before currentGridEXColumn changes.
            set
            {
                if (value != this.currentGridEXColumn)
                {
                    if (currentGridEXRow != null && value != null && currentGridEXRow.Table != value.Table)
                    {
                        Col = value.Position;
                        return;
                    }

                    CurrentCellChangingEventArgs ce = new CurrentCellChangingEventArgs(currentGridEXRow, value, false);
                    if (!suppressCurrentCellEvents)
                        OnCurrentCellChanging(ce);
                    if (ce.Cancel)
                        return;
                    if (!tryEndEdit())
                        return;
                    this.currentGridEXColumn = value;

                    // After currentGridEXColumn changes, the cell is scrolled into view except on group headers,
                    // and InvalidateRow(currentGridEXRow) runs. When autoEdit is set and the control has focus, StartCellEdit(false, '\0',
                    // false) is called. CurrentCellChanged follows, and like the changing event it
                    // is not raised while suppressCurrentCellEvents is set.
                    if (currentGridEXRow != null)
                        if (currentGridEXRow.RowType != RowType.GroupHeader)
                            EnsureVisible();

                    InvalidateRow(currentGridEXRow);

                    if (autoEdit && this.ContainsFocus)
                        this.StartCellEdit(false, '\0', false);

                    if (!suppressCurrentCellEvents)
                        OnCurrentCellChanged(EventArgs.Empty);
                }
            }
        }

        public void EnsureVisible()
        {
            EnsureVisible(Row, this.currentGridEXColumn);
        }

        public void EnsureVisible(int rowPosition)
        {
            // Passing a null column limits the scroll to the row; no horizontal adjustment is
            // made.
            EnsureVisible(rowPosition, null);           
        }

        /// <summary>
        /// Returns at once while suspendEnsureVisible is set or before the window handle exists. OnHandleCreated
        /// calls EnsureVisible again, so a position set earlier is scrolled to once the handle
        /// exists. Views other than table and the two card views just get rowPosition as FirstRow.
        /// </summary>
        public void EnsureVisible(int rowPosition, GridEXColumn column)
        {
            if (suspendEnsureVisible || !IsHandleCreated)
                return;
            if (viewMode == View.TableView)
                EnsureTableVisible(rowPosition, column);
            else if (viewMode == View.CardView || viewMode == View.SingleCard)
                EnsureCardVisible(rowPosition, column);
            else
                this.FirstRow = rowPosition;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            EnsureVisible();
        }

        /// <summary>
        /// Returns the largest Right edge among the rectangles b produces for items that i accepts,
        /// skipping group header rows. It returns 0 when GetFrozenColumnCount() is 0 or no item qualifies.
        /// </summary>
        private int GetMaxGroupTopPosition(LayoutRowInfo rowLayout)
        {
            int top = 0;
            if (GetFrozenColumnCount() != 0)
                foreach (LayoutItem rowCell in rowLayout.items)
                {
                    if (i(rowCell) && rowCell.ItemType != LayoutItemType.GroupHeaderRow)
                    {
                        Rectangle r = AdjustCalcRectangle(rowCell.GetBounds(), rowCell.Scrollable);
                        if (r.Right > top)
                            top = r.Right;
                    }
                }
            return top;
        }

        /// <summary>
        /// Does nothing after disposal, or for a row outside -1 to RowCount - 1 unless it is -2
        /// with filterModeValue not FilterMode.None. It calls t() repeatedly until layoutCurrent is true. Rows other than
        /// -1 and -2 that q rejects become FirstRow when at or above firstRowIndex, and otherwise go to
        /// o(row).
        /// </summary>
        private void EnsureTableVisible(int row, GridEXColumn column)
        {
            if (this.IsDisposed || this.Disposing)
                return;

            if (!(row >= -1 && row < RowCount || row == -2 && filterModeValue != FilterMode.None))
                return;
            while (!layoutCurrent)
                t();

            if (row != -1 && row != -2 && !IsPositionShown(row))
            {
                if (row <= firstRowIndex)
                    FirstRow = row;
                else
                    o(row);
            }
            // Horizontal adjustment is made only for a visible column of this grid. The row layout
            // is built with a temporary Graphics that is disposed right after offset is computed
            // from the frozen columns' right edge, ClientRectangle.Left and the border width.
            if (column != null && column.Visible)
            {
                if (column.Table == null || column.Table.GridEX != this)
                    return;

                GridEXFormatStyle style = GetHeaderFormatStyle(column.Table);
                System.Drawing.Graphics g = this.CreateGraphics();
                LayoutRowInfo rowLayout = column.Table.Layout(g, null, null, style, GetFrozenColumnCount(), true);
                int offset = rowLayout.GetRightEdge(GetFrozenColumnCount()) - ClientRectangle.Left + BorderWidth;

                g.Dispose();
                g = null;

                // For a child table (not the root), the layout origin's X is replaced with
                // its group indent before any item is measured.
                if (!column.Table._IsRoot())
                {
                    Point p = rowLayout.Location;
                    p.X = column.Table.GetGroupIndent(true);
                    rowLayout.Location = p;
                }
                // Only the first item for the column that i rejects is used. If it starts at or
                // left of offset, d receives 0 for position 0, or else the cell's left minus
                // offset. If it ends past the client width, the overflow is used, never below 0
                // and capped so the left edge stays at offset. For example, a cell at 500 to 640
                // in a 600-wide client with offset 20 gives 40, and a cell at 50 to 700 gives 100,
                // which is capped to 30.
                foreach (LayoutItem item in rowLayout.items)
                    if (item.Column == column)
                        if (!i(item))
                        {
                            Rectangle r = AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
                            if (r.Left <= offset)
                            {
                                if (column.Position == 0)
                                    ScrollHorizontallyTo(0);
                                else
                                {
                                    r = item.GetBounds();
                                    ScrollHorizontallyTo(r.Left - offset);
                                }
                            }
                            else if (r.Right > ClientRectangle.Right - ClientRectangle.Left)
                            {
                                r = item.GetBounds();
                                int newW = r.Right - ClientRectangle.Width;
                                if (newW <= 0)
                                    newW = 0;
                                if (r.Left - newW < offset)
                                    newW = r.Left - offset;
                                ScrollHorizontallyTo(newW);
                            }
                            break;
                        }
                // cjq runs on the style from b(column.Table) once the item loop is done, even when
                // no item matched.
                style.Dispose();
            }
        }

        /// <summary>
        /// Negative rows are ignored, so -1 and -2 are never scrolled to in card views. After the
        /// same wait on layoutCurrent as the table routine, a row that r rejects becomes FirstRow when it is
        /// before firstRowIndex, and otherwise goes to p(row).
        /// </summary>
        private void EnsureCardVisible(int row, GridEXColumn column)
        {
            if (row < 0 || row >= RowCount)
                return;

            while (!layoutCurrent)
                t();

            if (!IsCardShown(row))
            {
                if (row < firstRowIndex)
                    FirstRow = row;
                else
                    p(row);
            }

            if (column != null && column.Visible)
            {
                // When the column is the one e(currentGridEXRow) returns and u() is not 0, f(0) is called before
                // the card cell is searched.
                if (column == GetFirstSelectableColumn(currentGridEXRow) && VerticalDisplacement != 0)
                    SetVerticalScrolling(0);

                if (column.Table.GridEX != this)
                    return;

                // Finds the card whose a() equals row, then the CardCell for the column. A cell
                // whose mapped bounds already lie inside ClientRectangle needs nothing. Otherwise,
                // using the cell's layout rectangle, a top above u() passes bounds.Top - 4 to f;
                // for example, a top of 100 passes 96. A bottom past the client bottom passes the
                // overflow plus 4; for example, 510 against 480 passes 34.
                for (int i = cardLayouts.GetCount(), k = 0; k < i; k++)
                {
                    if (k < cardLayouts.GetCount())
                    {
                        Janus.Windows.GridEX.Internal.CardLayoutInfo card = cardLayouts[k];
                        if (card.GetRowPosition() == row)
                        {
                            foreach (LayoutItem cell in card.itemsValue)
                                if (cell.ItemType == LayoutItemType.CardCell && cell.Column == column)
                                {
                                    Rectangle bounds = this.AdjustCalcRectangle(cell.GetBounds(), cell.Scrollable);

                                    if (Rectangle.Intersect(ClientRectangle, bounds) == bounds)
                                        break;

                                    bounds = cell.GetBounds();

                                    if (bounds.Top - VerticalDisplacement < 0)
                                    {
                                        SetVerticalScrolling(bounds.Top - 4);
                                        break;
                                    }

                                    if (bounds.Bottom > ClientRectangle.Bottom)
                                        SetVerticalScrolling(bounds.Bottom + 4 - ClientRectangle.Bottom);

                                    break;
                                }
                        }
                    }
                }
            }
        }
    }
}
