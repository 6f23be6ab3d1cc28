using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX {
    /// <summary>
    /// Represents the GridEX control.
    /// </summary>
    public partial class GridEX : DataBoundControl, IGridEXOwner {
        #region AddItem
        /// <summary>
        /// Creates a new row at the specified position. Only works when BoundMode is Unbound.
        /// </summary>
        /// <param name="index">Zero-based index while inserting the new item.</param>
        /// <returns>A GridEXRow that represents the newly added item.</returns>
        public GridEXRow AddItem(int index) {
            if(this.BoundMode == Janus.Web.GridEX.BoundMode.Bound) {
                throw new InvalidOperationException("You can call AddItem(index) within an unbound context only when BoundMode is Unbound.");
            }
            return this.GetGridRow((Janus.Data.JanusRow)this.DataSourceManager.AddItem(index));
        }
        /// <summary>
        /// Creates a new row (record) at the specified position for the GridEX control.
        /// </summary>
        /// <param name="parent">The row that will be used as parent row.</param>
        /// <returns>A GridEXRow that represents the newly added item.</returns>
        public GridEXRow AddItem(GridEXRow parent) {
            return AddItem(parent, (GridEXTable)null);
        }
        /// <summary>
        /// Creates a new row (record) at the specified position for the GridEX control using the given child table.
        /// </summary>
        /// <param name="parent">The row that will be used as parent row.</param>
        /// <param name="table">Represents a child table (collection of records) associated with the GridEX control.</param>
        /// <returns>A GridEXRow that represents the newly added item.</returns>
        public GridEXRow AddItem(GridEXRow parent, GridEXTable table) {
            if(this.BoundMode == Janus.Web.GridEX.BoundMode.Bound) {
                throw new InvalidOperationException("You can call AddItem(index) within an unbound context only when BoundMode is Unbound.");
            }
            if(parent == null) {
                if(table == null || table == this.RootTable) {
                    return AddItem();
                }
                throw new ArgumentNullException("parent");
            }
            if(parent.GridEX != this) {
                throw new InvalidOperationException("The parent row should lie within the context of this GridEX control.");
            }

            if(parent.RowType != RowType.Record) {
                throw new InvalidOperationException("Can add records (new or existent) only to other records from a different table; can't add records to group rows, total rows, new row, etc.");
            }

            if(table == null) {
                if(parent.Table.IsSelfReferencing()) {
                    table = parent.Table;
                } else if(parent.Table.ChildTables.Count == 0) {
                    throw new InvalidOperationException("Can't add a new item row to a parent row from table " + parent.Table.Key + " since it doesn't have child tables.");
                } else {
                    table = parent.Table.ChildTables[0];
                }
            }
            //Find the corresponding row.
            Janus.Data.JanusTableRow parentTableRow = null;
            foreach(Janus.Data.JanusTableRow currentParentTableRow in parent.a().Rows) {
                if(currentParentTableRow.Table == table) {
                    parentTableRow = currentParentTableRow;
                    break;
                }
            }
            //If there is no row, then the given table is not a child table of the parent table.
            if(parentTableRow == null) {
                throw new System.ComponentModel.InvalidEnumArgumentException("table");
            }

            Janus.Data.JanusDataRow dataRow = this.DataSourceManager.AddItem((Janus.Data.JanusDataRow)(object)parent.a(), table);

            return this.GetGridRow(dataRow);
        }
        #endregion

        #region ClearItems
        /// <summary>
        /// Removes all the unbound rows or unbound child rows from GridEX. Does not do anything for databound tables (nothing will happen unless there are unbound child tables).
        /// </summary>
        public void ClearItems() {
            if(this.BoundMode == Janus.Web.GridEX.BoundMode.Bound) {
                throw new InvalidOperationException("You can call ClearItems() within an unbound context only when BoundMode is Unbound.");
            }
            this.DataSourceManager.ClearItems();
            if(this._selectedItems != null) {
                this._selectedItems.Clear();
            }
            this.SetCurrentRow((GridEXRow)null);
        }
        /// <summary>
        /// Clears the structure of the GridEX and resets the SourceColumn property of each GridEXColumn to String.Empty.
        /// </summary>
        public void ClearStructure() {
            this.SetRootTable((GridEXTable)null, true);
        }
        #endregion

        #region CollapseGroups
        /// <summary>
        /// Collapses all group rows in the closed hierarchy of groups and subgroups.
        /// </summary>
        public void CollapseGroups() {
            this.DataSourceManager.CollapseGroups();
        }
        #endregion

        #region CollapseRecords
        /// <summary>
        /// Collapses all records expanded in the GridEX hierarchy.
        /// </summary>
        public void CollapseRecords() {
            DataSourceManager.CollapseDataRows(null);
        }
        /// <summary>
        /// Collapses all records expanded in the GridEX hierarchy that belong to GridEXTable .
        /// </summary>
        /// <param name="table">The GridEXTable to look for its records.</param>
        public void CollapseRecords(GridEXTable table) {
            if(table != null && table.GridEX != this) {
                throw new InvalidOperationException("The table's GridEX should be the same GridEX.");
            }

            DataSourceManager.CollapseDataRows(table);
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes all the selected records in the GridEX control and its child tables.
        /// </summary>
        /// <remarks>
        /// If a group header row, filter row, or new row is selected, it is not deleted.
        /// Also, if the record belonging to a child table of a record is selected (and not the record belonging to its parent table) the latter is not deleted if the ChildLoadingMode property of GridEX is not OnParentSelect.
        /// </remarks>
        public void Delete() {
            ArrayList items = new ArrayList();
            for(int i = 0; i < this.SelectedItems.Count; i++) {
                GridEXSelectedItem item = this.SelectedItems[i];
                items.Add(item.GetRow());
            }
            if(items.Count > 0) {
                this.DeleteRows(items);
            }
        }
        #endregion

        #region FindRecord
        /// <summary>
        /// Search for the first record for the specified table with the key(s) equals to the specified value(s).
        /// If there is no data row that matches the specified search criterion, the method returns null.
        /// </summary>
        /// <param name="table">The table to look for its records.</param>
        /// <param name="value">The primary key value of the row to be searched.</param>
        /// <returns>GridEXRow</returns>
        public GridEXRow FindRecord(GridEXTable table, object value) {
            if(this.DataSourceManager == null || this.DataSourceManager.RootRow == null) {
                return null;
            }

            Janus.Data.JanusRow[] rows = ((Janus.Data.JanusRow)this.DataSourceManager.RootRow).GetDataRows(table);
            foreach(Janus.Data.JanusRow _currentRow in rows) {
                if(_currentRow is Janus.Data.JanusDataRow) {
                    Janus.Data.JanusDataRow dataRow = _currentRow as Janus.Data.JanusDataRow;
                    if(dataRow.DataRowKeys != null && Janus.Web.GridEX.Internal.JNSBQ.a(dataRow.DataRowKeys[0], value, null, true) == 0) {
                        return this.GetGridRow(_currentRow);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Search for the first record for the specified table with the key(s) equals to the specified value(s).
        /// If there is no data row that matches the specified search criterion, the method returns null.
        /// </summary>
        /// <param name="table">The table to look for its records.</param>
        /// <param name="values">The primary key values of the row to be searched.</param>
        /// <returns>GridEXRow</returns>
        public GridEXRow FindRecord(GridEXTable table, object[] values) {
            if(this.DataSourceManager == null || this.DataSourceManager.RootRow == null) {
                return null;
            }

            if(table.CompositeDataKeyMembers.Count != values.Length) {
                throw new InvalidOperationException();
            }

            Janus.Data.JanusRow[] rows = ((Janus.Data.JanusRow)this.DataSourceManager.RootRow).GetDataRows(table);
            foreach(Janus.Data.JanusRow _currentRow in rows) {
                if(_currentRow is Janus.Data.JanusDataRow) {
                    Janus.Data.JanusDataRow dataRow = _currentRow as Janus.Data.JanusDataRow;
                    object[] dataRowValues = dataRow.DataRowKeys;
                    if(dataRowValues == null) {
                        continue;
                    }
                    bool match = true;
                    for(int j = 0; j < dataRowValues.Length && match != false; j++) {
                        if(Janus.Web.GridEX.Internal.JNSBQ.a(dataRowValues[j], values[j], null, true) != 0) {
                            match = false;
                        }
                    }
                    if(match) {
                        return this.GetGridRow(_currentRow);
                    }
                }
            }

            return null;
        }
        #endregion FindRecord

        #region CheckAllRecords
        /// <summary>
        /// Marks as checked all the unhidden records in the GridEX.
        /// </summary>
        /// <remarks>
        /// Records provided by child tables that are not loaded, and records from child tables belonging to unchecked records are not marked as checked.
        /// The method has no effect if the GridEXTable.CheckedMember of the root table is not set.
        /// </remarks>
        public void CheckAllRecords() {
            if((object)this.DataSourceManager.RootRow != null) {
                Janus.Data.CheckedBehavior cb = this.DataSourceManager.CheckedBehavior;
                this.DataSourceManager.CheckedBehavior = Janus.Data.CheckedBehavior.CheckIndividualRows;
                ((Janus.Data.JanusRow)this.DataSourceManager.RootRow).IsChecked = true;
                this.DataSourceManager.CheckedBehavior = cb;
            }
        }
        #endregion CheckAllRecords

        #region SetCheckState
        internal void SetCheckState(bool check, Janus.Data.JanusRow[] rows, GridEXTable table) {
            foreach(Janus.Data.JanusRow row in rows) {
                if(!row.IsVirtualRow() && row.Table is GridEXTable && row != null)
                    if(row.Table == table || table == null) {
                        if(row.IsChecked != check)
                            row.IsChecked = check;
                    }
            }
        }
        private void SetHeaderCheckState(bool check) {
            if(this.HeaderSelectorMode == HeaderSelectorMode.SelectPage && this.AllowPaging != AllowPaging.Never) {
                Janus.Data.JanusRow[] rows = null;
                if(this.IsPagingAllowed()) {
                    rows = this.GetDataRowsInPage();
                } else {
                    rows = this.GetShownRows();
                }
                SetCheckState(check, rows, this.RootTable);
            } else {
                ((Janus.Data.JanusRow)DataSourceManager.RootRow).IsChecked = check;
            }
        }

        private void SetCheckState(bool check, GridEXTable table, string checkedMember) {
            Janus.Data.JanusRow checkedRow = this.RowMap[checkedMember];
            if(checkedRow != null) {
                Janus.Data.JanusTableRow tableRow = Janus.Web.GridEX.Data.BoundRowHelper.GetChildTableRow(checkedRow, table);
                if(tableRow != null) {
                    if(this.HeaderSelectorMode == HeaderSelectorMode.SelectPage && this.AllowPaging != AllowPaging.Never) {
                        if(tableRow.ChildrenLoaded) {
                            Janus.Data.JanusRow[] visibleRows = this.GetDataRowsInPage();
                            Janus.Data.JanusRow[] children = tableRow.GetChildRows();
                            foreach(Janus.Data.JanusRow row in children) {
                                if(Array.IndexOf(visibleRows, row) != -1 &&
                                    row.IsChecked != check) {
                                    row.IsChecked = check;
                                }
                            }
                            return;
                        }
                    } else {
                        if(tableRow.IsChecked != check) {
                            tableRow.IsChecked = check;
                        }
                    }
                }
            }
        }

        #endregion SetCheckState
        #region ExpandGroups
        /// <summary>
        /// Expands all closed groups in the groups hierarchy.
        /// </summary>
        public void ExpandGroups() {
            this.DataSourceManager.ExpandGroups();
        }
        #endregion

        #region ExpandRecords
        /// <summary>
        /// Expands all records for this GridEX hierarchy.
        /// </summary>
        public void ExpandRecords() {
            DataSourceManager.ExpandDataRows(null);
        }
        /// <summary>
        /// Expands all records for the specified table.
        /// </summary>
        /// <param name="table">The table to look for its records.</param>
        public void ExpandRecords(GridEXTable table) {
            if(table != null && table.GridEX != this) {
                throw new InvalidOperationException("The table's GridEX should be the same GridEX.");
            }

            DataSourceManager.ExpandDataRows(table);
        }
        #endregion

        #region UnCheckAllRecords
        /// <summary>
        /// Marks as unchecked all the records in the GridEX. Records provided by child tables that are not loaded are not affected.
        /// </summary>
        /// <remarks>
        /// The method has no effect if the GridEXTable.CheckedMember of the root table is not set.
        /// </remarks>
        public void UnCheckAllRecords() {
            if((object)this.DataSourceManager.RootRow != null) {
                ((Janus.Data.JanusRow)this.DataSourceManager.RootRow).IsChecked = false;
            }
        }
        #endregion UnCheckAllRecords

        #region GetCheckedRows/GetUncheckedRows
        /// <summary>
        /// Gets all the checked rows in the GridEX hierarchy.
        /// If GridEXTable.ChildLoadingMode is set to Automatic or Manual,
        /// the child tables that are not loaded indicate that the method
        /// can not determine which child records are checked.
        /// This method first sorts the records according to their ancestry criteria and then returns the ordered checked records (the rows are ordered in "preorder").
        /// </summary>
        /// <returns>An array of GridEXRow objects that represent the records marked as checked in the GridEX.</returns>
        public GridEXRow[] GetCheckedRows() {
            ArrayList checkedRows = this.DataSourceManager.GetCheckedRows();
            GridEXRow[] checkedExRows = new GridEXRow[checkedRows.Count];
            for(int i = 0; i < checkedRows.Count; i++) {
                checkedExRows[i] = this.GetGridRow((Janus.Data.JanusRow)checkedRows[i]);
            }
            return checkedExRows;
        }

        /// <summary>
        /// Gets all the unchecked rows in the GridEX hierarchy.
        /// If GridEXTable. ChildLoadingMode is set to Automatic or Manual, the child tables that are not loaded indicate that the method can not determine which child records are unchecked.
        /// This method first sorts the records according to their ancestry criteria and then returns the ordered unchecked records (the rows are ordered in "preorder”).
        /// </summary>
        /// <returns>An array of GridEXRow objects that represent the unchecked records in the GridEX hierarchy .</returns>
        public GridEXRow[] GetUncheckedRows() {
            ArrayList uncheckedRows = this.DataSourceManager.GetUncheckedRows();
            GridEXRow[] uncheckedExRows = new GridEXRow[uncheckedRows.Count];
            for(int i = 0; i < uncheckedRows.Count; i++) {
                uncheckedExRows[i] = this.GetGridRow((Janus.Data.JanusRow)uncheckedRows[i]);
            }
            return uncheckedExRows;
        }


        #endregion GetCheckedRows/GetUncheckedRows
        #region GetClipString
        /// <summary>
        /// Returns a string that represents the current Clipboard selection in the GridEX control using the CrLf as row delimiters and "\t" as column delimiters, including headers for each table and its columns but not including parent row values for child tables
        /// </summary>
        /// <returns>A string containing all the currently selected records and split in rows and columns delimited by the specified delimiters.</returns>
        public string GetClipString() {
            return GetClipString(true, true, '\t', '\r');
        }

        /// <summary>
        /// Returns a string that represents the current Clipboard selection in the GridEX control using the specified column and row delimiters.
        /// </summary>
        /// <param name="includeParentRows">Indicates whether the parent rows for each child tables should be included in the result.</param>
        /// <param name="includeHeaders">Indicates whether the table headers should be preceded by a header for its columns.</param>
        /// <param name="columnDelimeter">The delimiter used to separate column elements.</param>
        /// <param name="rowDelimeter">The delimiter used to separate row elements.</param>        
        /// <returns>A string containing all the currently selected records and split in rows and columns delimited by the specified delimiters.</returns>
        public string GetClipString(bool includeParentRows, bool includeHeaders, char columnDelimeter, char rowDelimeter) {
            if(this._selectedItems == null || this._selectedItems.Count == 0) {
                return "";
            }

            ArrayList rows = new ArrayList();
            foreach(GridEXSelectedItem item in this._selectedItems) {
                GridEXRow row = item.GetRow();
                if(row.RowType == RowType.NewRecord || row.RowType == RowType.FilterRow) {
                    continue;
                }

                if(includeParentRows) {
                    for(GridEXRow parentRow = row.ParentRow; parentRow != null; parentRow = parentRow.ParentRow) {
                        if(!parentRow.Selected && !rows.Contains(parentRow))
                            rows.Add(parentRow);
                    }
                }

                rows.Add(row);
            }

            System.Text.StringBuilder result = new System.Text.StringBuilder();
            GridEXTable tableHeaderAdded = null;

            bool isFirst = true;
            foreach(GridEXRow exRow in rows) {
                if(isFirst) {
                    isFirst = false;
                } else {
                    result.Append(rowDelimeter);
                }

                if(includeHeaders && exRow.Table != tableHeaderAdded) {
                    tableHeaderAdded = exRow.Table;
                    if(exRow.Table.AppendClipHeader(result, columnDelimeter, rowDelimeter)) {
                        result.Append(rowDelimeter);
                    }
                }

                exRow.AppendClipString(result, columnDelimeter, rowDelimeter);
            }
            return result.ToString();

        }
        #endregion

        #region GetRow
        /// <summary>
        /// Gets the current GridEXRow.
        /// </summary>
        /// <returns>A GridEXRow that represents the current row.</returns>
        public GridEXRow GetRow() {
            return this._currentRow;
        }
        /// <summary>
        /// Returns a row object given a row index for the view.
        /// </summary>
        /// <param name="rowPosition">The row index to retrieve.</param>
        /// <returns>The row indexed by rowPosition. Or null if the row is not found.</returns>
        internal Janus.Data.JanusRow GetDataRowAt(int rowPosition) {
            Janus.Data.JanusRow exRow = null;
            if(this.shownRows != null) {
                for(int i = 0; i < shownRows.Length && exRow == null; i++) {
                    Janus.Data.JanusRow currentExRow = shownRows[i];
                    if(currentExRow.Tag != null && (currentExRow.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition == rowPosition) {
                        exRow = currentExRow;
                    }
                }
            }
            if(exRow == null) {
                try {
                    exRow = this.DataSourceManager.RowManager[rowPosition];
                } catch { }

            }
            return exRow;
        }
        /// <summary>
        /// Returns the GridEXRow at the specified row index.
        /// </summary>
        /// <param name="rowPosition">The position of the row that is required.</param>
        /// <returns>The row currently occupying the given row position. Or null if the row is not found.</returns>
        public GridEXRow GetRow(int rowPosition) {
            Janus.Data.JanusRow dataRow = this.GetDataRowAt(rowPosition);
            if(dataRow != null) {
                return this.GetGridRow(dataRow);
            }
            return null;
        }
        /// <summary>
        /// Returns a GridEXRow object given a record object.
        /// </summary>
        /// <param name="dataRow">A record object whose associated GridEXRow is to be returned.</param>
        /// <returns>The GridEXRow that matches the specified record. Or null if the row is not found.</returns>
        public GridEXRow GetRow(object dataRow) {
            Janus.Data.JanusRow exRow = this.DataSourceManager.FindDataRow(dataRow);
            if(exRow == null) {
                return null;
            }
            return this.GetGridRow(exRow);
        }
        /// <summary>
        /// Gets an array containing all the GridEXRow in the GridEX control.
        /// </summary>
        /// <returns>An one-dimension array of GridEXRow, representing all the rows in the GridEX control.</returns>
        public GridEXRow[] GetRows() {
            return GetTopLevelRows(true);
        }
        internal GridEXRow[] GetTopLevelRows(bool includeHidden) {
            if(DataSourceManager != null && DataSourceManager.RootRow != null) {
                Janus.Data.JanusRowCollection row = DataSourceManager.RootRow.Rows;
                GridEXRow[] res = new GridEXRow[row.Count];
                int j = 0;
                for(int i = 0; i < row.Count; i++) {
                    Janus.Data.JanusRow tableRow = row[i];
                    if(includeHidden || (!includeHidden && tableRow.Visible)) {
                        res[j] = this.GetGridRow(tableRow);
                        j++;
                    }
                }
                if((!includeHidden) && j != row.Count) {
                    GridEXRow[] res2 = new GridEXRow[j];
                    Array.Copy(res, res2, j);
                    return res2;
                }
                return res;
            }
            return new GridEXRow[0];
        }
        private Janus.Data.JanusRow GetTotalDataRow() {
            Janus.Data.JanusTableRow rootTableRow = this.DataSourceManager.RootRow;
            if(rootTableRow != null) {
                // Try find and return the render total row
                Janus.Data.JanusRow jrow = rootTableRow.TotalRow;
                if(jrow != null) {
                    return jrow;
                }
            }
            return null;
        }
        #endregion GetRow
        #region GetTotal

        /// <summary>
        /// Returns the value of a GridEXColumn with the specified Aggregate.
        /// </summary>
        /// <param name="column">The GridEXColumn to return the value from.</param>
        /// <param name="aggregateFunction">The AggregateFunction to apply.</param>
        /// <returns>The value of the specified column based on the aggregate function.</returns>
        public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction) {
            return this.GetTotal(column, aggregateFunction, (GridEXFilterCondition)null);
        }
        /// <summary>
        /// Returns the value of a GridEXColumn with the specified Aggregate and Conditional filter.
        /// </summary>
        /// <param name="column">The GridEXColumn to return the value from.</param>
        /// <param name="aggregateFunction">The AggregateFunction to apply.</param>
        /// <param name="filterCondition">The GridEXFilterCondition to apply.</param>
        /// <returns>The value of the specified column based on the aggregate function.</returns>
        public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction, GridEXFilterCondition filterCondition) {
            if(DataSourceManager.RootRow != null) {
                return DataSourceManager.RootRow.GetTotal(column, Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(aggregateFunction), filterCondition);
            }
            return null;
        }
        /// <summary>
        /// Gets a GridEXRow object that represents the total row, if present, in the GridEX control.
        /// </summary>
        /// <returns>A GridEXRow object that represents the total row in the GridEX control.</returns>
        public GridEXRow GetTotalRow() {
            Janus.Data.JanusRow exRow = GetTotalDataRow();
            if(exRow != null) {
                return this.GetGridRow(exRow);
            }
            return null;
        }
        #endregion

        #region IGridEXFormatSyleHolder Members

        internal GridEXFormatStyle GetGroupRowFormatStyle(GridEXTable table) {
            GridEXFormatStyle result = new GridEXFormatStyle(this.GroupRowFormatStyle);
            result.MergeControlStyle(this.ControlStyle);
            if((object)table != null) {
                result.MergeWith(table.GroupRowFormatStyle);
            }
            return result;
        }

        internal GridEXFormatStyle GetHeaderFormatStyle(GridEXTable table) {
            GridEXFormatStyle result = new GridEXFormatStyle(this.HeaderFormatStyle);
            result.MergeControlStyle(this.ControlStyle);
            if((object)table != null) {
                result.MergeWith(table.HeaderFormatStyle);
            }
            return result;
        }
        internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table) {
            GridEXFormatStyle result = new GridEXFormatStyle(this.RowFormatStyle);
            result.MergeControlStyle(this.ControlStyle);
            if((object)table != null) {
                result.MergeWith(table.RowFormatStyle);
            }
            return result;
        }
        internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table, int columnIndex) {
            if(!this.AlternatingColors) {
                return this.GetRowFormatStyle(table);
            }
            if(columnIndex % 2 == 0) {
                return this.GetRowFormatStyle(table);
            } else {
                GridEXFormatStyle result = this.GetRowFormatStyle(table);
                result.MergeWith(this.AlternatingRowFormatStyle);
                if(table != null) {
                    result.MergeWith(table.AlternatingRowFormatStyle);
                }
                return result;
            }
        }
        internal GridEXFormatStyle GetTotalRowFormatStyle(GridEXTable table) {
            GridEXFormatStyle result = new GridEXFormatStyle(this.TotalRowFormatStyle);
            result.MergeControlStyle(this.ControlStyle);
            if((object)table != null) {
                result.MergeWith(table.TotalRowFormatStyle);
            }
            return result;
        }

        #endregion
        #region SetValue
        /// <summary>
        /// Sets a value for a column of the selected row.
        /// </summary>
        /// <param name="column">The column to set its value.</param>
        /// <param name="value">The value to be set.</param>
        public void SetValue(GridEXColumn column, object value) {
            if(this._currentRow != null) {
                if(this._currentRow.RowType == RowType.Record || this._currentRow.RowType == RowType.NewRecord || this._currentRow.RowType == RowType.FilterRow) {
                    if(value is string && column.Type != typeof(string) && column.BoundMode != Janus.Web.GridEX.ColumnBoundMode.UnboundFetch) {
                        try {
                            value = Janus.Windows.Common.Layouts.PropertyValue.ConvertValue((string)value, column.Type);
                        } catch { }
                    }
                    bool b = this._currentRow.isEditing;
                    bool c = this.DataChanged;
                    if(!b)
                        this._currentRow.BeginEdit();
                    this._currentRow.Cells[column].SetValue(value, true);
                    if(!b)
                        this._currentRow.EndEdit();
                }
            }
        }
        #endregion

        #region hasAddedRows
        private int AddRows(int rowPosition, ArrayList res, Janus.Data.JanusRow[] row) {
            foreach(Janus.Data.JanusRow childRow in row) {
                rowPosition = AddRows(rowPosition, res, childRow);
            }
            return rowPosition;
        }
        private int AddRows(int rowPosition, ArrayList res, Janus.Data.JanusRow row) {
            if(row.IsVirtualRow()) {
                rowPosition = AddRows(rowPosition, res, row.GetChildRows());
            } else {
                if(!res.Contains(row)) {
                    res.Add(row);
                    if(!(row.Tag is Janus.Web.GridEX.Data.RowPositionTag)) {
                        row.Tag = new Janus.Web.GridEX.Data.RowPositionTag();
                    }
                    (row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition = rowPosition;
                    this.RowMap.Add(rowPosition, row);
                    rowPosition++;
                }

                if(this.ChildLoadingMode == Janus.Web.GridEX.ChildLoadingMode.OnPageLoad && row.ChildrenLoaded && !row.Expanded) {
                    rowPosition = AddRows(rowPosition, res, row.GetChildRows());
                } else if(this.ChildLoadingMode == Janus.Web.GridEX.ChildLoadingMode.OnPageLoad && row.ChildrenLoaded && (((object)(row.Table as GridEXTable).ParentTable) != null)) {
                    rowPosition = AddRows(rowPosition, res, row.GetChildRows());
                }


            }
            return rowPosition;
        }
        /// <summary>
        /// The filter row left the root table without a filter (ahg): the rows shown, worked out once (GetShownRows), are
        /// worked out again from the data.
        /// </summary>
        internal void DiscardShownRows() {
            this.ahg = false;
            this.shownRows = null;
        }
        internal Janus.Data.JanusRow[] GetShownRows() {
            if(this.shownRows == null) {
                if(ahg) {
                    DiscardShownRows();
                }
                shownRows = new Janus.Data.JanusRow[0];
                // The row map (RowMap) takes each shown row by its position, by which postbacks name the rows.
                this.RowMap.Clear();
                ArrayList res = new ArrayList();
                int rowPosition = 0;
                for(int i = 0; i < DataSourceManager.RowManager.Count; i++) {
                    Janus.Data.JanusRow row = DataSourceManager.RowManager[i];
                    rowPosition = AddRows(rowPosition, res, row);
                }
                if(this.RootTable != null && (this.RootTable.IsTotalRowVisible() && this.TotalRowPosition == Janus.Web.GridEX.TotalRowPosition.BottomFixed)) {
                    Janus.Data.JanusRow totalRow = GetTotalDataRow();
                    if(totalRow != null) {
                        if(!(totalRow.Tag is Janus.Web.GridEX.Data.RowPositionTag)) {
                            totalRow.Tag = new Janus.Web.GridEX.Data.RowPositionTag();
                        }
                        (totalRow.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition = rowPosition;
                    }
                }
                this.shownRows = (Janus.Data.JanusRow[])res.ToArray(typeof(Janus.Data.JanusRow));
            }
            return this.shownRows;
        }
        // The grid rows of the rows shown (GetShownRows), made again when those are worked out again.
        internal GridEXRow[] GetShownGridRows() {
            Janus.Data.JanusRow[] visibleRows = GetShownRows();
            if(shownGridRows == null || shownGridRowsSource != visibleRows) {
                ArrayList res = new ArrayList();
                this.shownGridRowsSource = visibleRows;
                for(int i = 0; i < visibleRows.Length; i++) {
                    res.Add(this.GetGridRow(visibleRows[i]));
                }
                this.shownGridRows = (GridEXRow[])res.ToArray(typeof(GridEXRow));
            }
            return this.shownGridRows;

        }

        #endregion hasAddedRows

        #region GetVersion
        /// <summary>
        /// Gets the current build number of the GridEX Web control.
        /// </summary>
        /// <returns>A String that reflects the current build number of the GridEX Web control.</returns>
        public static string GetVersion() {
            return typeof(GridEX).Assembly.GetName().Version.ToString();
        }
        internal static string bcd() {
            string path = new System.Uri(typeof(GridEX).Assembly.EscapedCodeBase).LocalPath;
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            return info.FileVersion;

        }
        internal static string bcf() {
            return typeof(GridEX).Assembly.GetName().Version.Major.ToString();
        }
        #endregion
        #region IsCellVisible
        /// <summary>
        /// Returns a value that indicates whether the cell of the column at the specified row position is visible (it is not collapsed using the alternative view).
        /// </summary>
        /// <param name="rowPosition">The position of the row.</param>
        /// <param name="column">The column object to check for the visible value.</param>
        /// <returns>true if the cell is visible.</returns>
        public bool IsCellVisible(int rowPosition, GridEXColumn column) {
            GridEXRow exRow = GetRow(rowPosition);
            if(exRow == null) { return false; }
            GridEXCell exCell = exRow.Cells[column];
            return exCell.Column.Visible;
        }
        /// <summary>
        /// Returns a value that indicates whether the cell of the column at the specified row position is visible (it is not collapsed using the alternative view).
        /// </summary>
        /// <param name="rowPosition">The position of the row.</param>
        /// <param name="colPosition">The position of the column object to check</param>
        /// <returns>true if the cell is visible.</returns>
        public bool IsCellVisible(int rowPosition, int colPosition) {
            GridEXRow exRow = GetRow(rowPosition);
            if(exRow == null) { return false; }
            GridEXCell exCell = exRow.Cells[colPosition];
            return exCell.Column.Visible;
        }
        #endregion isCellVisible

        #region RemoveFilters
        /// <summary>
        /// Removes all filters from the GridEX.
        /// </summary>
        public void RemoveFilters() {
            if((object)RootTable != null) {
                RootTable.ClearFilters();
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Resets the structure and data of the GridEX control.
        /// Clears the structure and data, as if the control was reloaded for the first time.
        /// </summary>
        public void Reset() {
            Janus.Windows.Common.Layouts.JanusLayoutReader lr = new Janus.Windows.Common.Layouts.JanusLayoutReader();
            this.LoadFromStream(lr, LayoutPersistenceMode.All);
            this.SetDataSourceAndMember((object)null, "", true);
        }
        #endregion Reset
        #region RetrieveStructure
        /// <summary>
        /// Retrieves all the fetched columns and root tables' structure for GridEX based on the DataMember.
        /// </summary>
        public void RetrieveStructure() {
            RetrieveStructure(false);
        }
        /// <summary>
        /// Retrieves all the fetched columns and structure for the root table and child tables for GridEX based on the DataMember.
        /// </summary>
        /// <param name="retrieveChildTables">Indicates whether all the child tables should be created for the root table.</param>
        public void RetrieveStructure(bool retrieveChildTables) {
            this.SetRootTable((GridEXTable)null);

            Object dataSource = this.GetDataSourceData(DataMember);
            if(dataSource is IList) {
                DataSourceManager.RootList = dataSource as IList;
                DataSourceManager.CreateTableStructure(retrieveChildTables);
            } else if(dataSource is System.Web.UI.Design.IDataSourceViewSchema) {
                this.SetRootTable(new GridEXTable(this));
                this.RootTable.a(dataSource as System.Web.UI.Design.IDataSourceViewSchema);
            } else {
                this.SetRootTable(new GridEXTable(this));
                ((Janus.Web.GridEX.Design.IGridEXTableDesigner)this.RootTable).RetrieveStructure(retrieveChildTables);
            }

            if(this.RootTable != null) {
                this.RootTable.SetGridEX(this);
                this.OnRootTableChanged(true);
            }
            aic = false;
        }
        #endregion

        #region GoToPage
        /// <summary>
        /// Sets the index of the current visible page.
        /// </summary>
        /// <param name="newPageIndex">The target index at which to jump to; or -1 to jump to the last page.</param>
        public void GoToPage(int newPageIndex) {
            bool bs = RequestPageChange(this.GetCurrentPage(), newPageIndex);
            if(bs) {
                ClearPageRows();
                agj = null;
            }
        }

        #endregion
        private bool AllowRowUpdate(GridEXRow actualDataRow) {
            RowActionCancelEventArgs e = new RowActionCancelEventArgs(actualDataRow);
            if(actualDataRow.RowType == RowType.Record) {
                this.OnUpdatingRecord(e);
            } else if(actualDataRow.RowType == RowType.NewRecord) {
                this.OnAddingRecord(e);
            }
            return !e.Cancel;
        }
    }
}
