/*
 * A table row holds the data rows of one table, either at the root or under a parent data row,
 * including self-referencing hierarchies. RetrieveChildRows fills the children from the
 * TableListHolderRow given by BaseList, and those children are group rows when the root table is
 * grouped and data rows otherwise. The table row owns the placeholder new rows and a lazily
 * created total row, and places them before or after its children. New records go from
 * BeginEditNew to DataSourceManager.AddNew, then to AddNewCommit or CancelNewRow; either way a
 * fresh placeholder follows. rowsFound caches record positions and the count, and changes that add
 * or reorder rows clear it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Data
{
    public class JanusTableRow : JanusRow
    {
        /// <summary>
        /// True while recordCount and the record positions of the data rows are current.
        /// </summary>
        private bool rowsFound = false;        
        /// <summary>
        /// Replaced by a fresh placeholder after every commit or cancel.
        /// </summary>
        private JanusNewDataRow newRowRow;

        private JanusTotalRow totalRow;
        private JanusTableBase table;     
        internal bool preventGroups = false;                        
        /// <summary>
        /// Set by RetrieveChildRows or by a cache load; the commit and cancel paths use it.
        /// </summary>
        private TableListHolderRow baseList;
        /// <summary>
        /// Second bottom placeholder, added by AddExtraNewRow and cleared on every commit or
        /// cancel.
        /// </summary>
        private JanusNewDataRow extraNewRowRow;
        /// <summary>
        /// True only during RefreshFilter; while it is set, nested self-referencing rows compute
        /// their own count instead of deferring to this row.
        /// </summary>
        internal bool IgnoreTableHasFilterWhenLoading;
        internal bool IsRoot;        
        private int recordCount;

        internal JanusTableRow(JanusTableBase table, bool preventGroups)
        {     
            this.preventGroups = preventGroups;
            newRowRow = new JanusNewDataRow(this);
            this.table = table;
            // The rows of a self-referencing table show as their parent data row opens: its table rows are expanded
            // as the others.
            if (this.table.IsSelfReferencingTable)
            {
                Expanded = DefaultExpandedValue;
            }
            IsRoot = true;                       
        }

        protected override bool DefaultExpandedValue
        {
            get
            {
                return true;
            }
        }

        public override JanusTableBase Table
        {
            get
            {
                return (JanusTableBase) table;
            }
        }

        public override bool CanHaveChildren()
        {
            return true;
        }                       

        /// <summary>
        /// A row nested in the same self-referencing table holds data rows. The root table, when
        /// grouped and not prevented, gets rows of Groups[0], auto-sorted. Every other case holds
        /// data rows.
        /// </summary>
        protected override JanusRowCollection CreateChildRows()
        {
            JanusRowCollection row;
            if (Table.IsSelfReferencingTable && ParentRow != null && ParentRow.Table == Table)
            {
                row = new JanusRowCollection(this, RowCollectionType.DataRows);
            }
            // The groups are the root table's: a child table's rows under their parent row are not grouped by them.
            else if (!preventGroups && DataSourceManager.Groups.Count > 0 && Table == DataSourceManager.RootTable)
            {
                IJanusCustomGroup customGroup = (IJanusCustomGroup)DataSourceManager.Groups[0].CustomGroup;
                if (customGroup == null || customGroup.CustomGroupType == CustomGroupType.CompositeColumns)
                {
                    row = new JanusRowCollection(this, RowCollectionType.GroupRows);
                }
                else
                {
                    row = new JanusRowCollection(this, RowCollectionType.CustomGroupRows);
                }                                                
                row.Group = (JanusGroupBase) DataSourceManager.Groups[0];
                row.IndexAutoSort(true);
            }
            else
            {
                row = new JanusRowCollection(this, RowCollectionType.DataRows);                
            }
            // Rows loaded under a sorted table take its order.
            if (row.RowCollectionType == RowCollectionType.DataRows && ((IJanusTable)Table).SortFields.Count > 0)
                row.IndexAutoSort(true);
            return row;
        }

        /// <summary>
        /// Under a data row, this is its holder's list for this table; the root row overrides it;
        /// otherwise it is null.
        /// </summary>
        protected virtual TableListHolderRow BaseList
        {
            get
            {
                if (ParentRow is JanusDataRow)
                {
                    JanusDataRow parentDataRow = (JanusDataRow) ParentRow;
                    return parentDataRow.DataHolder.GetTableListRow(table);
                }
                return null;
            }
        }

        internal TableListHolderRow List
        {
            get
            {
                return baseList;
            }
        }

        /// <summary>
        /// Caches the list, then resynchronizes every holder row between BeginLoad and EndLoad. It
        /// then invalidates the counts and re-evaluates visibility. Without a list or collection,
        /// nothing happens.
        /// </summary>
        protected override void RetrieveChildRows()
        {            
            baseList = BaseList;
            JanusRowCollection childRows = Rows;
            if (baseList != null && childRows != null)
            {
                childRows.BeginLoad();
                foreach(DataHolderRow holderRow in baseList.Rows)
                {
                    childRows.ReSynchronizeRows(holderRow);
                }
                childRows.EndLoad();
                rowsFound = false;
                OnEvaluateVisibility();
            }            
        }

        /// <summary>
        /// Table rows sort by table index, so table 1 comes before table 3; a table row sorts
        /// before any other kind of row.
        /// </summary>
        protected override int CompareTo(JanusRow row)
        {
            JanusTableRow otherTableRow = row as JanusTableRow;
            if (otherTableRow != null)
            {
                return table.Index.CompareTo(otherTableRow.table.Index);
            }
            return -1;
        }

        public override bool IsVirtualRow()
        {
            return true;
        }

        public JanusNewDataRow NewRow
        {
            get
            {
                return newRowRow;
            }
        }

        /// <summary>
        /// Null when the table shows no total row; otherwise one row created lazily and reused.
        /// </summary>
        public JanusTotalRow TotalRow
        {
            get
            {
                if (Table.GetTotalRow())
                {
                    if (totalRow == null)
                    {
                        totalRow = new JanusTotalRow(this);
                    }
                    return totalRow;
                }
                return null;
            }
        }

        /// <summary>
        /// For its own table, every group is told before and after the children are rebuilt; other
        /// tables are passed to base.
        /// </summary>
        protected override void RefreshGroupsCore(JanusTableBase table)
        {
            if (table == this.table)
            {
                foreach(JanusGroupBase group in DataSourceManager.Groups)
                {
                    group.BeforeRefreshRows();
                }
                RefreshChildRows();
                foreach(JanusGroupBase group in DataSourceManager.Groups)
                {
                    group.AfterRefreshRows();
                }
            }
            else
            {
                base.RefreshGroupsCore(table);
            }
        }

        /// <summary>
        /// BottomRow maps to Bottom and every other position to Top; the result is None when adding
        /// is not allowed.
        /// </summary>
        public override JanusNewRowPosition NewRowPosition
        {
            get
            {
                if (Table.GetAllowAddNew())
                {
                    NewRowPosition newRowPosition = Table.GetNewRowPosition();
                    if (newRowPosition == Janus.Data.NewRowPosition.BottomRow)
                    {
                        return JanusNewRowPosition.Bottom;
                    }
                    return JanusNewRowPosition.Top;
                }
                return JanusNewRowPosition.None;
            }
        }

        internal void BeginEditNew(JanusNewDataRow newDataRow)
        {
            if (DataSourceManager != null)
            {
                DataSourceManager.AddNew(newDataRow, baseList);
            }
        }       

        internal void EndEditNew(JanusNewDataRow newDataRow)
        {
            EndEditNew(newDataRow, -1);            
        }

        /// <summary>
        /// Without a cached list, the parent data row's holder list for this table is used. With
        /// neither a parent data row nor a holder, nothing is committed and -1 is returned. After
        /// that, a fresh placeholder always replaces the old one and ChildRowReset is raised.
        /// </summary>
        internal int EndEditNew(JanusNewDataRow newDataRow, int editingNewRecord)
        {
            int newPosition = -1;
            if (baseList == null)
            {
                JanusDataRow parentDataRow = ParentRow as JanusDataRow;
                if (parentDataRow != null)
                {
                    DataHolderRow holderRow = parentDataRow.DataHolder;
                    if (holderRow != null)
                    {
                        TableListHolderRow listRow = holderRow.GetTableListRow(Table);
                        newPosition = listRow.AddNewCommit(newDataRow, editingNewRecord);
                    }
                }
            }
            else
            {
                newPosition = baseList.AddNewCommit(newDataRow, editingNewRecord);
            }

            newRowRow = new JanusNewDataRow(this);
            extraNewRowRow = null;
            OnRowChange(this, RowChangeType.ChildRowReset);
            return newPosition;
        }

        /// <summary>
        /// Commits the current placeholder, then searches all of the table's data rows from the
        /// root for the one wrapping the same item, so the caller gets that row wherever the commit
        /// put it. Returns null when no row matches.
        /// </summary>
        internal JanusRow EndEditNewModifyingSortOrFilter(int editingNewRecord)
        {
            JanusNewDataRow newDataRow = NewRow;
            newDataRow.BeginEdit();
            object newRow = newDataRow.newRow;
            newDataRow.EndEdit(editingNewRecord);
            DataSourceManager dataSourceManager = DataSourceManager;
            JanusRow[] rows = dataSourceManager.RootRow.GetDataRowsCore(Table, false, true, true);
            if (rows != null)
            {
                foreach(JanusRow row in rows)
                {
                    if (row.DataRow == newRow)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike EndEditNew, this uses baseList directly and has no fallback to the parent data
        /// row.
        /// </summary>
        internal void CancelEditNew(JanusNewDataRow newDataRow, bool cancelDataRow)
        {
            object dataRow = newDataRow.DataRow;
            if (cancelDataRow)
            {
                if (dataRow is IEditableObject)
                {
                    ((IEditableObject) dataRow).CancelEdit();
                }
            }
            baseList.CancelNewRow(newDataRow);
            newRowRow = new JanusNewDataRow(this);
            extraNewRowRow = null;
            OnRowChange(this, RowChangeType.ChildRowReset);
        }

        /// <summary>
        /// Only bottom placeholders get an extra row; raising Add for it lets the change handlers
        /// see it.
        /// </summary>
        internal void AddExtraNewRow()
        {
            if (NewRowPosition == JanusNewRowPosition.Bottom)
            {
                extraNewRowRow = new JanusNewDataRow(this);
                OnRowChange(extraNewRowRow, RowChangeType.Add);
            }
        }

        protected override object GetRowKey()
        {
            return table;
        }

        /// <summary>
        /// Expanding in a self-referencing table can bring in nested rows, so the cached count is
        /// marked stale.
        /// </summary>
        public override void ExpandDataRows(JanusTableBase table)
        {
            base.ExpandDataRows(table);
            if (Table != null && Table.IsSelfReferencingTable)
            {
                this.rowsFound = false;
            }
        }

        /// <summary>
        /// Among direct children, an expand change in a self-referencing table invalidates counts,
        /// while add, delete, reset and visibility changes re-evaluate visibility. Those changes,
        /// and moves, of any data row invalidate counts. Totals are notified except for expand
        /// changes, during loading, or for this row or its total row.
        /// </summary>
        protected override void OnRowChange(JanusRow row, RowChangeType change)
        {
            base.OnRowChange(row, change);
            if (row.ParentRow == this)
            {
                switch (change)
                {
                    case RowChangeType.ExpandedChanged:
                        if (Table != null && Table.IsSelfReferencingTable)
                        {
                            this.rowsFound = false;
                        }
                        break;
                    case RowChangeType.Delete:
                    case RowChangeType.Add:
                    case RowChangeType.ChildRowReset:
                    case RowChangeType.VisibleChanged:
                        OnEvaluateVisibility();
                        break;
                }
            }
            if (row is JanusDataRow)
            {
                switch (change)
                {
                    case RowChangeType.Delete:
                    case RowChangeType.Add:
                    case RowChangeType.Move:
                    case RowChangeType.ChildRowReset:
                    case RowChangeType.VisibleChanged:
                        this.rowsFound = false;
                        break;
                }
            }
            if (change != RowChangeType.ExpandedChanged && !IsLoading() && row != this && row != totalRow)
            {
                NotifyTotalRowChange();
            }
        }
        
        /// <summary>
        /// Unfiltered rows are always visible. When filtered, the decision is made only once a
        /// table with children has loaded them: the row is visible if any child is visible or a new
        /// row is shown. Otherwise Visible is left unchanged.
        /// </summary>
        protected override void OnEvaluateVisibility()
        {
            if (DataSourceManager.RootTable != null)
            {
                if (!DataSourceManager.AreRowsFiltered)
                {
                    Visible = true;
                }
                else
                {
                    if (Table.HasChildren && this.ChildrenLoaded)
                    {
                        foreach(JanusRow tempRow in Rows)
                        {
                            if (tempRow.Visible)
                            {
                                Visible = true;
                                return;
                            }
                        }

                        if (NewRowPosition != JanusNewRowPosition.None)
                        {
                            Visible = true;
                            return;
                        }
                        Visible = false;
                    }
                }
            }
        }      
    
        /// <summary>
        /// For its own table, the count is recomputed with withInheritance set, which forces the
        /// recomputation even when rowsFound is true.
        /// </summary>
        public override void RefreshFilter(JanusTableBase table)
        {
            IgnoreTableHasFilterWhenLoading = true;
            base.RefreshFilter(table);
            if (table == Table)
            {
                UpdateRowCount(true);
            }
            IgnoreTableHasFilterWhenLoading = false;
        }

        private void NotifyTotalRowChange()
        {
            if (totalRow != null)
            {
                totalRow.RaiseRowChange(totalRow, RowChangeType.Change);
            }
        }

        internal override void RefreshSort(JanusTableBase table)
        {
            if (table == this.table)
            {
                this.rowsFound = false;
            }
            base.RefreshSort(table);            
        }

        /// <summary>
        /// A nested self-referencing row defers to the nearest ancestor table row, unless that row
        /// is inside RefreshFilter. A recomputation, when stale or forced, numbers the loaded rows
        /// in order: three rows get positions 0, 1 and 2 and a count of 3.
        /// </summary>
        internal void UpdateRowCount(bool withInheritance)
        {
            if (Table != null && Table.IsSelfReferencingTable && ParentRow != null && ParentRow.Table == Table)
            {
                JanusRow tempRow = ParentRow;
                while(tempRow != null)
                {
                    if (tempRow is JanusTableRow)
                    {
                        break;
                    }
                    tempRow = tempRow.ParentRow;
                }
                if (tempRow != null)
                {
                    JanusTableRow tempTableRow = (JanusTableRow) tempRow;
                    if (!tempTableRow.IgnoreTableHasFilterWhenLoading)
                    {
                        tempTableRow.UpdateRowCount(withInheritance);
                        return;
                    }
                }
            }
            
            if (!rowsFound || withInheritance)
            {
                JanusRow[] rows = GetLoadedDataRows(Table);
                for(int index = 0; index < rows.Length; index++)
                {
                    ((JanusDataRow)rows[index]).SetRecordPosition(index);
                }
                recordCount = rows.Length;
                rowsFound = true;
            }
        }

        public int RecordCount
        {
            get
            {
                // Recomputes only when the cached count is stale.
                UpdateRowCount(false);                
                return recordCount;
            }
        }               

        /// <summary>
        /// A self-referencing row with a parent adds nothing. Otherwise visibility is evaluated
        /// first, and a top placeholder is listed before the children.
        /// </summary>
        protected override JanusRow[] GetPreListRows()
        {
            if (Table.IsSelfReferencingTable && ParentRow != null)
            {
                return null;
            }
            OnEvaluateVisibility();
            if (NewRowPosition == JanusNewRowPosition.Top && NewRow != null)
            {
                return new JanusRow[] {NewRow};
            }
            return null;                
        }

        /// <summary>
        /// The order is placeholder, extra placeholder, total row. Bottom new rows appear only
        /// without groups. The root's total needs TableHasData, and other tables' totals need at
        /// least one child. For example, an ungrouped root with data, an extra row and a total
        /// returns three rows.
        /// </summary>
        protected override JanusRow[] GetPostListRows()
        {
            if (Table.IsSelfReferencingTable && ParentRow != null && ParentRow.Table == Table)
            {
                return null;
            }
            bool includeNewRowRow = false;
            bool includeExtraNewRowRow = false;
            bool includeTotalRow = false;
            int extraRows = 0;
            if (NewRowPosition == JanusNewRowPosition.Bottom)
            {
                if (NewRow != null && DataSourceManager.Groups.Count == 0)
                {
                    includeNewRowRow = true;
                    extraRows++;
                    if (extraNewRowRow != null)
                    {
                        extraRows++;
                        includeExtraNewRowRow = true;
                    }
                }
            }
            {
                if (TotalRow != null)    
                {
                    if (Table != DataSourceManager.RootTable || DataSourceManager.TableHasData)
                    {                                            
                        if (Table == DataSourceManager.RootTable || Rows.Count > 0)
                        {
                            extraRows++;
                            includeTotalRow = true;
                        }
                    }
                }
            }
            if (extraRows == 0)
            {
                return null;
            }
            JanusRow[] tempRows = new JanusRow[extraRows];
            int actualRow = 0;
            if (includeNewRowRow)
            {
                tempRows[actualRow] = NewRow;
                actualRow++;
            }
            if (includeExtraNewRowRow)
            {
                tempRows[actualRow] = extraNewRowRow;
                actualRow++;
            }
            if (includeTotalRow)
            {
                tempRows[actualRow] = TotalRow;
                actualRow++;
            }
            return tempRows;
        }

        protected override bool CheckedDependsOnChild()
        {
            return true;
        }

        /// <summary>
        /// Counts the rows of this table in the ancestor chain, including this one, minus one: a
        /// top table row gives 0 and one nested self-referencing level gives 1.
        /// </summary>
        internal int Depth
        {
            get
            {
                JanusRow row = this;
                int tableRows = -1;
                while (row != null)
                {
                    if (row is JanusTableRow && row.Table == Table)
                    {
                        tableRows++;
                    }
                    row = row.ParentRow;
                }
                return tableRows;
            }
        }

        /// <summary>
        /// The cache value indexes dataRowReferences for the list row, and a negative value keeps
        /// the current list; counts are invalidated after loading.
        /// </summary>
        protected override void LoadTreeCacheRowsCore(DataSourceManager manager, JanusRowCache cacheRow, object[] dataRowReferences)
        {            
            int newBaseListIndex = cacheRow.Value();
            if (newBaseListIndex >= 0)
            {
                baseList = (TableListHolderRow) dataRowReferences[newBaseListIndex];
            }
            
            base.LoadTreeCacheRowsCore(manager, cacheRow, dataRowReferences);
            rowsFound = false;
        }

        protected override bool IsTreeRow
        {
            get
            {
                return true;
            }
        }

        protected override bool LoadIsChecked
        {
            get
            {
                return true;
            }
        }

        // Adds a new data row at the given position of the table's list, as DataSourceManager.AddItem(int) does for the root.
        internal JanusRow Add(int index)
        {
            JanusNewDataRow row = NewRow;
            row.BeginEdit();
            object dataRow = row.newRow;
            // The index reaches AddNewCommit as its editingNewRecord argument.
            row.EndEdit(index);
            return DataSourceManager.FindDataRow(dataRow);
        }
    }
}
