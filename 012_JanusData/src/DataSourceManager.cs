/*
 * Turns a bound or unbound item list into a tree of rows shaped by a root table, and keeps that
 * tree, its row managers and any pivot in step with the list. Changing the root table, the root
 * list or sample mode calls Refresh(true). That disposes the old list holder row, builds a
 * RootTableListHolderRow over the new list and drops cached child-view managers. It then calls
 * DataBind, which builds the grouped root row, an optional non-grouped root row and fresh row
 * managers. Methods that reshape the tree bracket their work with SuspendIndex and ResumeIndex on
 * the row manager. Rows report added, removed and changed data through the internal members, which
 * forward it to row managers, the pivot manager and protected virtual hooks; table structure can
 * also be derived from property descriptors, and row trees saved to and restored from flat
 * JanusRowCache lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using Janus.Data.Internal;

namespace Janus.Data
{
    public class DataSourceManager
    {
        /// <summary>
        /// The holder row over the root list or over sample placeholders. Refresh(true) and
        /// LoadRowCache replace it, and DataBind, LoadAllDataRows and the row caches build on it.
        /// It stays null while there is no root table or no list.
        /// </summary>
        RootTableListHolderRow dataSource;
        /// <summary>
        /// Root of the grouped view. It is null until DataBind succeeds and again after
        /// SuspendDataBinding or DisposeRootRows, and most public tree operations quietly do
        /// nothing while it is null.
        /// </summary>
        JanusRootRow rootRow;
        /// <summary>
        /// Root of the ungrouped view, built only while HasNonGroupedView is true and a root table
        /// is set.
        /// </summary>
        JanusRootRow nonGroupedRootRow;
        /// <summary>
        /// ChildViewManager instances keyed by relation name, created lazily by
        /// GetChildPropertyDescriptorCache for DataRowView parents. Refresh(true) and ClearCache
        /// dispose them.
        /// </summary>
        Hashtable propertyDescriptorCacheTable;
        /// <summary>
        /// The list installed as RootList when BoundMode switches to Unbound; AddItem and
        /// ClearItems then work on it through RootList.
        /// </summary>
        List<JanusUnboundDataRow> unboundList;

        /// <summary>
        /// Initialize is virtual and runs here, so an override in a subclass executes before that
        /// subclass's constructor body. It turns HasRowManager on, which builds a row manager
        /// around the still-null root row; DataBind later replaces that manager.
        /// </summary>
        public DataSourceManager()
        {
            this.Initialize();
            // The fields are set directly, so the property side effects (resetting RootList,
            // refreshing row managers) do not run during construction; GroupMode goes through its
            // setter, which applies its coercion.
            this.boundMode = BoundMode.Bound;
            this.newRowPosition = NewRowPosition.TopRow;
            this.groupTotalRows = GroupTotals.Never;
            this.GroupMode = GroupMode.Expanded;
        }

        internal  void NotifyBeforeReset()
        {
            this.OnBeforeReset();
        }
        protected virtual void OnBeforeReset()
        {
        }

        bool useSampleRows = false;
        /// <summary>
        /// In sample mode Refresh binds three placeholder items instead of the real list, and
        /// GetDataSource(JanusRow, JanusTableBase) fills child lists with placeholders too.
        /// Toggling the flag rebuilds everything through Refresh(true).
        /// </summary>
        public bool UseSampleRows
        {
            get { return useSampleRows; }
            set
            {
                if (useSampleRows != value)
                {
                    useSampleRows = value;
                    this.Refresh(true);
                }
            }
        }

        BoundMode boundMode;
        /// <summary>
        /// Invalid enum values throw before anything changes. Switching to Bound clears RootList,
        /// which refreshes, so a list must be supplied afterwards. Switching to Unbound installs a
        /// new empty list and discards whatever was bound before.
        /// </summary>
        public BoundMode BoundMode
        {
            get { return boundMode; }
            set
            {
                if (!Enum.IsDefined(typeof(BoundMode), value))
                    throw new InvalidEnumArgumentException();
                if (boundMode != value)
                {
                    boundMode = value;
                    if (boundMode == BoundMode.Bound)
                    {
                        this.RootList = null;
                    }
                    else
                    {
                        unboundList = new List<JanusUnboundDataRow>();
                        this.RootList = unboundList;
                    }
                }
            }
        }

        CheckedBehavior checkedBehavior;

        public CheckedBehavior CheckedBehavior
        {
            get { return checkedBehavior; }
            set { checkedBehavior = value; }
        }

        bool hasNonGroupedView = false;
        /// <summary>
        /// Any existing ungrouped root is disposed first. Enabling builds a new ungrouped root only
        /// when a root table is set, and creates the ungrouped row manager around whatever root
        /// exists at that moment; DataBind rebuilds both on the next refresh.
        /// </summary>
        public bool HasNonGroupedView
        {
            get { return hasNonGroupedView; }
            set
            {
                if (hasNonGroupedView != value)
                {
                    if (nonGroupedRootRow != null)
                    {
                        nonGroupedRootRow.Dispose();
                        nonGroupedRootRow = null;
                    }
                    hasNonGroupedView = value;
                    if (hasNonGroupedView)
                    {
                        if (rootTable != null)
                        {
                            nonGroupedRootRow = new JanusRootRow(this, true);
                        }
                        nonGroupedRowManager = new JanusRowManager(nonGroupedRootRow, this, 0);
                    }
                }
            }
        }

        /// <summary>
        /// The base reports that no marshaling is needed, and its Invoke throws
        /// NotSupportedException; a subclass that returns true here must also override Invoke.
        /// </summary>
        public virtual bool InvokeRequired
        {
            get { return false; }
        }

        public virtual void Invoke(Delegate method, params object[] args)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called when a data holder reports a new item. The grouped tree is resynchronized only
        /// once the root row has loaded its children. A row whose table sits under a child table is
        /// handed to the holder two levels up, and any other row is resynchronized into the root
        /// row. The ungrouped root, when present, is resynchronized either way.
        /// </summary>
        internal void OnAddDataRow(DataHolderRow row)
        {
            if (rootRow != null && rootRow.ChildrenLoaded)
            {
               if (row.Table.JanusTable != null && ((JanusRow)row).Table.ParentTable != null && ((JanusTableBase)((JanusRow)row).Table.ParentTable).IsChildTable())
                {
                    // The grandparent must be a DataHolderRow; otherwise the as-cast yields null
                    // and the call below throws.
                    JanusRow parent = row.ParentRow.ParentRow as DataHolderRow;
                    ((DataHolderRow)parent).OnAddDataRow(row);
                }
                else
                {
                    this.rootRow.Rows.ReSynchronizeRows(row);
                }
            }
            if (nonGroupedRootRow != null)
            {
                this.nonGroupedRootRow.Rows.ReSynchronizeRows(row);
            }
        }

        internal void OnUpdateDataRow(object dataRow)
        {
            // Also reached from BeforeRowDeletion, so an override sees rows about to be deleted as
            // well as updated ones.
            this.BeforeUpdateDataRowOverride(dataRow);
        }

        protected virtual void BeforeUpdateDataRowOverride(object dataRow)
        {
        }

        internal void OnReinsertDataRow(object dataRow)
        {
            this.OnReinsertDataRowOverride(dataRow);
        }

        protected virtual void OnReinsertDataRowOverride(object dataRow)
        {
        }

        /// <summary>
        /// Runs from the constructor. HasRowManager is set through its property so that a row
        /// manager exists from the start.
        /// </summary>
        protected virtual void Initialize()
        {
            this.HasRowManager = true;
            this.saveFieldValuesInCacheRow = true;
        }

        /// <summary>
        /// Copied onto each JanusRowCache made by CreateRowCache(JanusRow).
        /// </summary>
        bool saveFieldValuesInCacheRow;
        public bool SaveFieldValuesInCacheRow
        {
            get { return saveFieldValuesInCacheRow; }
            set { saveFieldValuesInCacheRow = value; }
        }

        bool hasRowManager;
        /// <summary>
        /// Turning the flag on creates a manager over the current root row with a starting value of
        /// 0. Turning it off drops the manager, and every SuspendIndex/ResumeIndex bracket in this
        /// class is then skipped.
        /// </summary>
        public bool HasRowManager
        {
            get { return hasRowManager; }
            set
            {
                if (hasRowManager != value)
                {
                    hasRowManager = value;
                    if (hasRowManager)
                    {
                        rowManager = new JanusRowManager(rootRow, this, 0);
                    }
                    else
                    {
                        rowManager = null;
                    }
                }
            }
        }

        bool allowChildTableGroups;
        public bool AllowChildTableGroups
        {
            get { return allowChildTableGroups; }
            set { allowChildTableGroups = value; }
        }

        JanusRowManager rowManager;
        public JanusRowManager RowManager
        {
            get { return rowManager; }
        }

        JanusRowManager nonGroupedRowManager;
        public JanusRowManager NonGroupedRowManager
        {
            get { return nonGroupedRowManager; }
        }

        bool dynamicFiltering = false;

        public bool DynamicFiltering
        {
            get { return dynamicFiltering; }
            set { dynamicFiltering = value; }
        }

        GroupMode groupMode;
        /// <summary>
        /// Collapsed is coerced to Expanded, so the getter never returns Collapsed. Unlike most
        /// setters here, a change does not refresh the rows.
        /// </summary>
        public GroupMode GroupMode
        {
            get { return groupMode; }
            set
            {
                if (!Enum.IsDefined(typeof(GroupMode), value))
                    throw new InvalidEnumArgumentException();
                if (value == GroupMode.Collapsed)
                    value = GroupMode.Expanded;
                groupMode = value;
            }
        }

        IJanusTable rootTable;
        /// <summary>
        /// The old table loses its back-reference before the new one gains it, and the filter row
        /// is dropped so that FilterRow rebuilds it for the new table. Assigning the current table
        /// again does nothing; any other change runs a full Refresh.
        /// </summary>
        public IJanusTable RootTable
        {
            get { return rootTable; }
            set
            {
                if (rootTable != value)
                {
                    if (rootTable != null)
                        rootTable.DataSourceManager = null;
                    rootTable = value;
                    filterRow = null;
                    if (rootTable != null)
                        rootTable.DataSourceManager = this;
                    this.RootTableChanged();
                }
            }
        }

        /// <summary>
        /// Re-sorts the rows of the field's table; before binding, with no root row, nothing
        /// happens.
        /// </summary>
        internal void UpdateKey(IJanusField field, IJanusValueItemCollection list)
        {
            if (rootRow != null)
            {
                this.rootRow.RefreshSort((JanusTableBase)field.Table);
            }
        }

        private void RootTableChanged()
        {
            this.Refresh(true);
        }

        /// <summary>
        /// Only the grouped root row is disposed; the list holder, the ungrouped root and the row
        /// managers stay. ResumeDataBinding rebinds over the same holder through DataBind without
        /// rebuilding it.
        /// </summary>
        public void SuspendDataBinding()
        {
            if (rootRow != null)
            {
                rootRow.Dispose();
                rootRow = null;
            }
        }

        public void ResumeDataBinding()
        {
            this.DataBind();
        }

        public JanusDataRow AddItem()
        {
            return this.AddItem(-1);
        }

        /// <summary>
        /// Unbound mode only; otherwise InvalidOperationException. The root's new row is opened and
        /// its data object, set by AddNew, is captured. Defaults are applied through
        /// SetDefaultValues, and EndEdit(index) commits the row, which is then found again by that
        /// data object. Returns null when nothing is bound.
        /// </summary>
        public JanusDataRow AddItem(int index)
        {
            if (boundMode != BoundMode.Unbound)
                throw new InvalidOperationException();
            if (rootRow != null)
            {
                JanusNewDataRow row = rootRow.NewRow;
                row.BeginEdit();
                // Captured before EndEdit so that the committed row can be looked up by the object
                // it wraps.
                object dataRow = row.newRow;
                this.SetDefaultValues(row);
                row.EndEdit(index);
                return (JanusDataRow)this.FindDataRow(dataRow);
            }
            return null;
        }

        /// <summary>
        /// Hook between BeginEdit and EndEdit in AddItem; the base sets nothing.
        /// </summary>
        protected virtual void SetDefaultValues(JanusNewDataRow dataRow)
        {
        }

        public JanusDataRow AddItem(JanusDataRow parentRow, JanusTableBase table)
        {
            return this.AddItem(-1, parentRow, table);
        }

        /// <summary>
        /// A null parent falls back to AddItem(index), which is allowed only for a null table or
        /// the root table. A null table resolves to the parent's own table under
        /// SelfReferencingChildList, else to its first child table. For example, a parent whose
        /// table has child tables Items and Notes adds to Items. The new row goes into the parent's
        /// list holder for that table. Null comes back when no holder matches or its Rows is null.
        /// Bound mode is not checked on this path.
        /// </summary>
        public JanusDataRow AddItem(int index, JanusDataRow parentRow, JanusTableBase table)
        {
            if (parentRow == null)
            {
                if (table == null || table == RootTable)
                    return this.AddItem(index);
                else
                    throw new InvalidOperationException();
            }
            if (table == null)
            {
                if (parentRow.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                {
                    table = parentRow.Table;
                }
                else
                {
                    // A parent table without child tables leaves nothing to add to.
                    if (parentRow.Table.ChildTables.Count == 0)
                        throw new InvalidOperationException();
                    table = parentRow.Table.ChildTables[0] as JanusTableBase;
                }
            }
            JanusTableRow rows = null;
            foreach (JanusTableRow item in parentRow.Rows)
            {
                if (item.Table == table)
                {
                    rows = item;
                    break;
                }
            }
            if (rows != null && rows.Rows != null)
                return (JanusDataRow)rows.Add(index);
            return null;
        }

        /// <summary>
        /// Unbound mode only: empties the root list and rebuilds the whole tree. In Bound mode it
        /// throws InvalidOperationException.
        /// </summary>
        public void ClearItems()
        {
            if (boundMode == BoundMode.Unbound)
            {
                this.RootList.Clear();
                this.Refresh(true);
            }
            else
                throw new InvalidOperationException();
        }

        BindableList bindableRootList;
        /// <summary>
        /// Replacing the wrapper rebuilds the helper over its inner list, or sets the helper to
        /// null when there is none, and runs a full Refresh. Assigning the same wrapper does
        /// nothing.
        /// </summary>
        public BindableList BindableRootList
        {
            get { return bindableRootList; }
            set
            {
                if (bindableRootList != value)
                {
                    bindableRootList = value;
                    if (this.RootList != null)
                    {
                        jnsx = new DataSourceHelper(this.RootList, this);
                    }
                    else
                        jnsx = null;
                    this.Refresh(true);
                }
            }
        }

        /// <summary>
        /// Helper over the current root list, rebuilt whenever the list changes and null when there
        /// is no list. The descriptor lookups below and the public CreateTableStructure use it.
        /// </summary>
        DataSourceHelper jnsx;

        /// <summary>
        /// Reads through BindableRootList. Setting wraps the value in a new BindableList, rebuilds
        /// the helper and refreshes. The comparison is by reference against the current list, so
        /// assigning the same list again does nothing.
        /// </summary>
        public IList RootList
        {
            get
            {
                if (bindableRootList != null)
                    return this.bindableRootList.List;
                else
                    return null;
            }
            set
            {
                if (this.RootList != value)
                {
                    bindableRootList = new BindableList(value);
                    if (this.RootList != null)
                    {
                        jnsx = new DataSourceHelper(this.RootList, this);
                    }
                    else
                        jnsx = null;
                    this.Refresh(true);
                }
            }
        }

        /// <summary>
        /// Asks the helper for the properties of items reached through the given descriptor chain
        /// and finds one by name, ignoring case. Returns null while no list is bound.
        /// </summary>
        internal PropertyDescriptor GetPropertyDescriptor(string name, PropertyDescriptor[] properties)
        {
            if (jnsx != null)
            {
                PropertyDescriptorCollection propertyTable = jnsx.GetItemProperties(properties);
                return propertyTable.Find(name, true);
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetPropertyDescriptor, but returns the whole collection.
        /// </summary>
        internal PropertyDescriptorCollection GetPropertyDescriptorTable(PropertyDescriptor[] properties)
        {
            if (jnsx != null)
            {
                PropertyDescriptorCollection propertyTable = jnsx.GetItemProperties(properties);
                return propertyTable;
            }
            return null;
        }

        /// <summary>
        /// With refreshAll, the root table's descriptors are refreshed and the old holder and both
        /// root rows are disposed. A new holder is made over sample rows or the real list, and
        /// cached child-view managers are disposed. Either way, DataBind then rebuilds the rows
        /// over whatever holder exists. Without a root table the holder stays null and DataBind
        /// leaves the root row null.
        /// </summary>
        public void Refresh(bool refreshAll)
        {
            if (refreshAll)
            {
                if (rootTable != null)
                {
                    ((JanusTableBase)rootTable).RefreshPropertyDescriptors();
                }
                if (dataSource != null)
                {
                    dataSource.Dispose();
                    dataSource = null;
                }
                // The rows built on the old list go first, so that the new list's items are not synchronized into them.
                DisposeRootRows();
                if (rootTable != null)
                {
                    // Sample rows take precedence over a bound list.
                    if (useSampleRows)
                    {
                        ArrayList rowsList = new ArrayList();
                        rowsList.Add(new Internal.InternalPlaceholder());
                        rowsList.Add(new Internal.InternalPlaceholder());
                        rowsList.Add(new Internal.InternalPlaceholder());
                        this.dataSource = new RootTableListHolderRow(this, rootTable);
                        dataSource.ListSource = new BindableList(rowsList);
                    }
                    else if (bindableRootList != null)
                    {
                        this.dataSource = new RootTableListHolderRow(this, rootTable);
                        dataSource.ListSource = bindableRootList;
                    }
                }
                // These managers were made for DataRowView parents of the old list, so they are
                // disposed and the table is dropped; the next lookup starts a new one.
                if (propertyDescriptorCacheTable != null)
                {
                    foreach (ChildViewManager item in propertyDescriptorCacheTable.Values)
                    {
                        item.Dispose();
                    }
                    propertyDescriptorCacheTable.Clear();
                    propertyDescriptorCacheTable = null;
                }
            }
            this.DataBind();
        }

        /// <summary>
        /// Both roots are disposed, then the grouped root is rebuilt and its child rows are loaded
        /// at once; the ungrouped root and its manager are rebuilt when enabled. The grouped row
        /// manager is only replaced here, never first created. Finally a ChildRowReset on the new
        /// root is reported to the pivot and to OnRowChange.
        /// </summary>
        private void DataBind()
        {
            DisposeRootRows();
            if (dataSource != null && rootTable != null)
            {
                rootRow = new JanusRootRow(this, false);
                rootRow.LoadChildRows();
                if (hasNonGroupedView)
                {
                    nonGroupedRootRow = new JanusRootRow(this, true);
                    nonGroupedRowManager = new JanusRowManager(nonGroupedRootRow, this, 0);
                    this.OnNonGroupRowManagerChange();
                }
            }
            if (this.hasRowManager)
            {
                // The old manager's _indexSuspendCount becomes the new manager's starting value,
                // so rebinding between SuspendIndex and ResumeIndex carries that state over to the
                // later calls.
                int oldSeed = 0;
                if (rowManager != null)
                {
                    oldSeed = rowManager._indexSuspendCount;
                    rowManager = new JanusRowManager(rootRow, this, oldSeed);
                }
            }
            if (rootRow != null)
                this.OnRootRowChange(rootRow, RowChangeType.ChildRowReset);
        }

        /// <summary>
        /// Disposes and nulls both root rows; the list holder and the row managers are left
        /// untouched.
        /// </summary>
        private void DisposeRootRows()
        {
            if (rootRow != null)
            {
                rootRow.Dispose();
                rootRow = null;
            }
            if (nonGroupedRootRow != null)
            {
                this.nonGroupedRootRow.Dispose();
                this.nonGroupedRootRow = null;
            }
        }

        internal RootTableListHolderRow GetDataSource()
        {
            return dataSource;
        }

        public JanusRootRow RootRow
        {
            get { return rootRow; }
        }

        private JanusFilterRow filterRow;

        /// <summary>
        /// The row that holds the values typed to filter the root table by; null while the manager has no root table.
        /// </summary>
        public JanusRow FilterRow
        {
            get
            {
                if (filterRow == null && rootTable != null)
                {
                    filterRow = new JanusFilterRow(this);
                }
                return filterRow;
            }
        }

        public JanusRow NonGroupedRootRow
        {
            get { return nonGroupedRootRow; }
        }

        /// <summary>
        /// Called by a list holder to get the data object behind a new row. In Unbound mode, unless
        /// the holder has DoesNotAcceptSourceListReset set, a new JanusUnboundDataRow is used;
        /// otherwise the CreateNewRow hook is asked. When no object results, the holder's own
        /// AddNew creates the item. Otherwise the object is stored on the row and initNewRow is
        /// set.
        /// </summary>
        internal void AddNew(JanusNewDataRow row, TableListHolderRow parentRow)
        {
            object dataRow = null;
            if (boundMode == BoundMode.Unbound
                && !parentRow.DoesNotAcceptSourceListReset)
            {
                dataRow = new JanusUnboundDataRow(null);
            }
            else
            {
                dataRow = this.CreateNewRow(row);
            }
            if (dataRow == null)
            {
                parentRow.AddNew(row);
            }
            else
            {
                row.newRow = dataRow;
                row.initNewRow = true;
            }
        }

        /// <summary>
        /// The base returns null, which leaves creation of bound items to the list holder.
        /// </summary>
        protected virtual object CreateNewRow(JanusNewDataRow row)
        {
            return null;
        }

        internal string GetOutlookRangeName(OutlookDateRange value)
        {
            return this.GetNameOfOutlookRange(value);
        }

        /// <summary>
        /// Override to change the range names; the base takes them from JanusDefaults.
        /// </summary>
        protected virtual string GetNameOfOutlookRange(OutlookDateRange range)
        {
            return JanusDefaults.GetNameOfOutlookRange(range);
        }

        /// <summary>
        /// The row manager's index upkeep is suspended while the rows change and resumed
        /// afterwards; the same bracket appears in the other tree-changing methods below. Nothing
        /// happens before binding.
        /// </summary>
        public void CollapseDataRows(JanusTableBase table)
        {
            if (rootRow != null)
            {
                if (rowManager!=null)
                    rowManager.SuspendIndex();
                rootRow.CollapseDataRows(table);
                if (rowManager != null)
                    rowManager.ResumeIndex();
            }
        }

        public void ExpandDataRows(JanusTableBase table)
        {
            if (rootRow != null)
            {
                if (rowManager != null)
                    rowManager.SuspendIndex();
                rootRow.ExpandDataRows(table);
                if (rowManager != null)
                    rowManager.ResumeIndex();
            }
        }

        /// <summary>
        /// Walks the holder tree depth-first from the root list holder while the row manager's
        /// index is suspended. The walk does nothing but read each row's Rows, so any loading comes
        /// from that read.
        /// </summary>
        public void LoadAllDataRows()
        {
            if (dataSource != null)
            {
                if (rowManager != null)
                    rowManager.SuspendIndex();
                LoadRows(dataSource);
                if (rowManager != null)
                    rowManager.ResumeIndex();
            }
        }

        /// <summary>
        /// Recursion depth equals the depth of the holder tree; a row whose Rows is null ends its
        /// branch.
        /// </summary>
        private void LoadRows(JanusRow parentRow)
        {
            if (parentRow.Rows != null)
            {
                foreach (JanusRow row in parentRow.Rows)
                {
                    this.LoadRows(row);
                }
            }
        }
        
        /// <summary>
        /// Hooks around RefreshGroup. They run outside the index suspension and only when a root
        /// row exists.
        /// </summary>
        protected virtual void GroupComputeStart()
        {
        }
        protected virtual void GroupComputeEnd()
        {
        }
        /// <summary>
        /// Returns before any hook when nothing is bound.
        /// </summary>
        internal void RefreshGroup(JanusTableBase table)
        {
            if (rootRow == null)
                return;
            
            this.GroupComputeStart();
            
            if (rowManager != null)
                rowManager.SuspendIndex();
            rootRow.RefreshGroups(table);
            if (rowManager != null)
                rowManager.ResumeIndex();
            
            this.GroupComputeEnd();
        }

        /// <summary>
        /// Unlike RefreshGroup, this suspends and resumes the manager's index even when there is no
        /// root row.
        /// </summary>
        internal void RefreshSort(JanusTableBase table)
        {
            if (rowManager != null)
                rowManager.SuspendIndex();
            if (rootRow != null)
                rootRow.RefreshSort(table);
            if (rowManager != null)
                rowManager.ResumeIndex();
        }

        /// <summary>
        /// Refreshes the existing managers in place rather than discarding them, and raises the
        /// matching change hook for each. The NewRowPosition, AllowAddNew and TableTotalRows
        /// setters call it.
        /// </summary>
        internal void DisposeRowManager()
        {
            if (rowManager != null)
            {
                rowManager.Refresh();
                this.OnRowManagerChange();
            }
            if (nonGroupedRowManager != null)
            {
                nonGroupedRowManager.Refresh();
                this.OnNonGroupRowManagerChange();
            }
        }

        /// <summary>
        /// Passes null rather than a specific group, under one index suspension.
        /// </summary>
        public void ExpandGroups()
        {
            if (rootRow != null)
            {
                if (this.RowManager != null)
                    this.RowManager.SuspendIndex();
                ((JanusRow)rootRow).ExpandGroupRows(null);
                if (this.RowManager != null)
                    this.RowManager.ResumeIndex();
            }
        }

        public void CollapseGroups()
        {
            if (rootRow != null)
            {
                if (this.RowManager != null)
                    this.RowManager.SuspendIndex();
                ((JanusRow)rootRow).CollapseGroupRows(null);
                if (this.RowManager != null)
                    this.RowManager.ResumeIndex();
            }
        }

        /// <summary>
        /// Same bracket as ExpandGroups, but for the one group passed in.
        /// </summary>
        public void ExpandGroup(JanusGroupBase group)
        {
            if (rootRow != null)
            {
                if (rowManager != null)
                    rowManager.SuspendIndex();
                rootRow.ExpandGroupRows(group);
                if (rowManager != null)
                    rowManager.ResumeIndex();
            }
        }

        public void CollapseGroup(JanusGroupBase group)
        {
            if (rootRow != null)
            {
                if (rowManager != null)
                    this.RowManager.SuspendIndex();
                rootRow.CollapseGroupRows(group);
                if (rowManager != null)
                    this.RowManager.ResumeIndex();
            }
        }

        public void Dispose()
        {
        }

        public void CreateTableStructure()
        {
            CreateTableStructure(false);
        }

        /// <summary>
        /// Builds a table tree from the root list's item properties and installs it as RootTable,
        /// which triggers a full Refresh. The table's Key becomes the helper's name for the root
        /// list. Nothing happens without a list, and RootTable stays unchanged when building fails.
        /// With hierarchical true, collection properties become child tables recursively.
        /// </summary>
        public void CreateTableStructure(bool hierarchical)
        {
            if (bindableRootList != null)
            {
                JanusTableBase rootTable = this.CreateTableStructure(null, jnsx, hierarchical, JanusDefaults.RootTableName, null);
                if (rootTable != null)
                {
                    ((IJanusTable)rootTable).Key = jnsx.GetListName(null);
                    this.RootTable = rootTable;
                }
            }
        }
        
        /// <summary>
        /// The table must belong to this manager; otherwise InvalidOperationException. Its
        /// ancestors are collected root first, and a descriptor chain is found level by level. At
        /// level i, the collection property named like nodes[i].DataMember (ignoring case), among
        /// the properties of items reached so far, fills cache[i - 1]. For Customers &gt; Orders
        /// &gt; Items, Orders is found among customer properties and Items among order properties.
        /// The final properties are those of items reached through [Orders, Items]. Scalars are
        /// kept when includeLinks is set, collections when includeLists is set.
        /// </summary>
        internal PropertyDescriptor[] GetSourceProperties(IJanusTable table, bool includeLinks, bool includeLists)
        {
            if (table.DataSourceManager != this)
                throw new InvalidOperationException(JanusDefaults.ErrorTableNotInDataSource);
            if (this.RootList != null)
            {
                DataSourceHelper jnsx = new DataSourceHelper(this.RootList, this);
                ArrayList nodes = new ArrayList();
                IJanusTable pivot = table;
                while (pivot != null)
                {
                    nodes.Insert(0, pivot);
                    pivot = pivot.ParentTable;
                }
                PropertyDescriptorCollection pdc = null;
                // The root table has no chain, so its properties come straight from the root
                // list's items.
                if (nodes.Count <= 1)
                {
                    pdc = jnsx.GetItemProperties(null);
                }
                else
                {
                    PropertyDescriptorCollection propertyDescriptorTable = null;
                    PropertyDescriptor[] cache = new PropertyDescriptor[nodes.Count - 1];
                    PropertyDescriptor[] current = null;
                    for (int i = 1; i < nodes.Count; i++)
                    {
                        propertyDescriptorTable = jnsx.GetItemProperties(current);
                        foreach (PropertyDescriptor item in propertyDescriptorTable)
                        {
                            if (!IsCollection(item))
                                continue;
                            if (string.Compare(item.Name, ((IJanusTable)nodes[i]).DataMember, true) == 0)
                            {
                                cache[i - 1] = item;
                                // The chain for the next level is a copy of the slots filled so
                                // far, cache[0] through cache[i - 1].
                                current = new PropertyDescriptor[i];
                                for (int j = 0; j < i; j++)
                                {
                                    current[j] = cache[j];
                                }
                            }
                        }
                    }
                    pdc = jnsx.GetItemProperties(cache);
                }
                if (pdc != null)
                {
                    ArrayList properties = new ArrayList();
                    foreach (PropertyDescriptor item in pdc)
                    {
                        if (!IsCollection(item))
                        {
                            if (includeLinks)
                            {
                                properties.Add(item);
                            }
                        }
                        else if (includeLists)
                        {
                            properties.Add(item);
                        }
                    }
                    // Returns an empty array when nothing passes the filters, and null when no
                    // list is bound or the helper yields no properties.
                    PropertyDescriptor[] pds = new PropertyDescriptor[properties.Count];
                    for (int i = 0; i < properties.Count; i++)
                    {
                        pds[i] = (PropertyDescriptor)properties[i];
                    }
                    return pds;
                }
            }
            return null;
        }

        /// <summary>
        /// Each non-collection property becomes a field from the CreateJanusField hook, attached to
        /// its descriptor and, when a helper is given, keyed through it. Collections are left out
        /// because CreateTableStructure turns them into child tables.
        /// </summary>
        internal void CreateFields(DataSourceHelper jnsx, IJanusTable table, System.Collections.IList list)
        {
            List<JanusFieldBase> items = new List<JanusFieldBase>();
            foreach (PropertyDescriptor pd in list)
            {
                if (IsCollection(pd))
                    continue;
                JanusFieldBase field = this.CreateJanusField();
                field.Attach(pd);
                if (jnsx != null)
                    field.SetKey(jnsx.GetKey(table, pd.Name));
                items.Add(field);
                table.Fields.Add(field);
            }
        }

        internal DataTable GetDataTable(IList viewList)
        {
            return this.GetDataTableCore(viewList);
        }

        /// <summary>
        /// The base returns null; override to turn a view list into a DataTable.
        /// </summary>
        protected virtual DataTable GetDataTableCore(IList list)
        {
            return null;
        }

        /// <summary>
        /// Adds a child table under an existing table for every non-array collection property of
        /// its items. The chain to the table's items is found as in GetSourceProperties, but cache
        /// has one extra slot that each child's property fills in turn. For Orders under Customers,
        /// cache is [Orders, _]. Each collection property p of order items sets the last slot, and
        /// a child table named p.Name is built from the chain [Orders, p].
        /// </summary>
        internal void CreateTableStructure(IJanusTable parentTable)
        {
            if (parentTable.DataSourceManager != this)
                throw new InvalidOperationException(JanusDefaults.ErrorTableNotInDataSource);
            if (this.RootList != null)
            {
                DataSourceHelper jnsx = new DataSourceHelper(this.RootList, this);
                ArrayList nodes = new ArrayList();
                IJanusTable pivot = parentTable;
                while (pivot != null)
                {
                    nodes.Insert(0, pivot);
                    pivot = pivot.ParentTable;
                }
                PropertyDescriptor[] cache = new PropertyDescriptor[nodes.Count];
                PropertyDescriptorCollection pdc = null;
                if (nodes.Count <= 1)
                {
                    pdc = jnsx.GetItemProperties(null);
                }
                else
                {
                    PropertyDescriptorCollection propertyDescriptorTable = null;
                    PropertyDescriptor[] current = null;
                    for (int i = 1; i < nodes.Count; i++)
                    {
                        propertyDescriptorTable = jnsx.GetItemProperties(current);
                        foreach (PropertyDescriptor item in propertyDescriptorTable)
                        {
                            // Array-typed collections are never followed as levels here.
                            if (!IsCollection(item) || item.PropertyType.IsArray)
                                continue;
                            if (string.Compare(item.Name, ((IJanusTable)nodes[i]).DataMember, true) == 0)
                            {
                                cache[i - 1] = item;
                                current = new PropertyDescriptor[i];
                                for (int j = 0; j < i; j++)
                                {
                                    current[j] = cache[j];
                                }
                            }
                        }
                    }
                    // Drops the spare last slot so that the chain ends at the parent table's
                    // items.
                    current = new PropertyDescriptor[cache.Length - 1];
                    for (int i = 0; i < current.Length; i++)
                    {
                        current[i] = cache[i];
                    }
                    pdc = jnsx.GetItemProperties(current);
                }
                if (pdc != null)
                {
                    foreach (PropertyDescriptor item in pdc)
                    {
                        if (!IsCollection(item))
                            continue;
                        if (item.PropertyType.IsArray)
                            continue;
                        // The same array is reused for each child. The private builder reads it
                        // during the call and copies it before extending it, so overwriting the
                        // slot afterwards does not affect tables already built.
                        cache[cache.Length - 1] = item;
                        CreateTableStructure(parentTable, jnsx, true,
                            item.Name, cache);
                    }
                }
            }
        }

        /// <summary>
        /// The table comes from the CreateJanusTable hook and is added to its parent before
        /// Initialize; the caption and fields come from the helper for the chain. When recursive is
        /// set, each collection property that is neither an array nor named like the table's Key is
        /// built into a child table, with the chain extended by that property. Any exception, or a
        /// null property collection, yields null.
        /// </summary>
        private JanusTableBase CreateTableStructure(IJanusTable parentTable, DataSourceHelper jnsx, bool recursive, string name, PropertyDescriptor[] pdChain)
        {
            IJanusTable childTable;
            PropertyDescriptorCollection pdc;
            PropertyDescriptor[] current;
            JanusTableBase janusTable;

            try
            {
                childTable = this.CreateJanusTable();
                if (parentTable != null)
                    parentTable.ChildTables.Add(childTable);
                childTable.Initialize(name);
                childTable.TableCaption = jnsx.GetListName(pdChain);
                pdc = jnsx.GetItemProperties(pdChain);
                if (pdc != null)
                {
                    this.CreateFields(jnsx, childTable, pdc);
                    if (recursive)
                    {
                        foreach (PropertyDescriptor pd in pdc)
                        {
                            if (!IsCollection(pd))
                                continue;
                            if (pd.PropertyType.IsArray)
                                continue;
                            if (pd.Name == childTable.Key)
                                continue;
                            if (pdChain == null)
                                current = new PropertyDescriptor[] { pd };
                            else
                            {
                                // A property already in the chain, by equality or by name, ends
                                // this call with null; for example, chain [Orders] and a property
                                // named Orders below it. This keeps mutually referencing types
                                // from recursing without end.
                                foreach (PropertyDescriptor testPd in pdChain)
                                {
                                    if (testPd.Equals(pd))
                                        return null;
                                    if (testPd.Name == pd.Name)
                                        return null;
                                }
                                // Each child gets its own copy, so sibling chains never share an
                                // array.
                                current = new PropertyDescriptor[pdChain.Length + 1];
                                pdChain.CopyTo(current, 0);
                                current[pdChain.Length] = pd;
                            }
                            this.CreateTableStructure(childTable, jnsx, recursive,
                                pd.Name, current);
                        }
                    }

                    janusTable = (JanusTableBase)childTable;
                }
                else
                {
                    janusTable = null;
                }
            }
            catch 
            {
                janusTable = null;
            }
            return janusTable;
        }

        /// <summary>
        /// Culture used to sort distinct values in GetNonDuplicatedList; override to use another.
        /// </summary>
        public virtual CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Anything implementing IList or IListSource counts, except byte[]. Arrays implement
        /// IList, but a byte array is treated as a single value. Other arrays still count, which is
        /// why several callers skip them separately.
        /// </summary>
        private static bool IsCollection(PropertyDescriptor pd)
        {
            return (typeof(IList).IsAssignableFrom(pd.PropertyType) || typeof(IListSource).IsAssignableFrom(pd.PropertyType))
                && pd.PropertyType != typeof(byte[]);
        }

        /// <summary>
        /// The table is created on first use. A lookup miss is answered by scanning the view's
        /// table's child relations, ignoring case. A match creates a manager and stores it under
        /// the name as given. When no relation matches, null is returned and nothing is stored, so
        /// the scan repeats on the next call.
        /// </summary>
        private ChildViewManager GetChildPropertyDescriptorCache(DataRowView view, string relationName)
        {
            if (propertyDescriptorCacheTable == null)
                propertyDescriptorCacheTable = new Hashtable();
            ChildViewManager cache = (ChildViewManager)propertyDescriptorCacheTable[relationName];
            if (cache == null)
            {
                DataTable table = view.Row.Table;
                foreach (DataRelation relation in table.ChildRelations)
                {
                    if (string.Compare(relation.RelationName, relationName, true) == 0)
                    {
                        cache = new ChildViewManager(this, relation);
                        cache._dataSourceManager = this;
                        propertyDescriptorCacheTable.Add(relationName, cache);
                    }
                }
            }
            return cache;
        }
        /// <summary>
        /// Gives the list of child items for a parent row and child table, wrapped in a new
        /// BindableList. The checks run in this order: sample rows, the root list for a null
        /// parent, unbound lists, the GetCustomChildList hook, and self-referencing rows of the
        /// same table. Then come DataRowView relations named by DataMember, and finally typed,
        /// holder or table child lists. Null when none of them applies.
        /// </summary>
        internal BindableList GetDataSource(JanusRow parentRow,
            JanusTableBase childTable)
        {
            // Placeholders are three for the root, one for a table that is not a child table, and
            // none for a child table.
            if (this.useSampleRows)
            {
                ArrayList sampleList = new ArrayList();
                if (parentRow == null)
                {
                    sampleList.Add(new Internal.InternalPlaceholder());
                    sampleList.Add(new Internal.InternalPlaceholder());
                    sampleList.Add(new Internal.InternalPlaceholder());
                }
                else if (!childTable.IsChildTable())
                {
                    sampleList.Add(new Internal.InternalPlaceholder());
                }
                return new BindableList(sampleList);
            }
            // A null parent gets the shared root wrapper itself, not a new one.
            if (parentRow == null)
            {
                return bindableRootList;
            }
            if (boundMode == BoundMode.Unbound)
            {
                
                if (childTable.IsSelfReferencingTable)
                {
                    return new BindableList(childTable.TypedList.GetList(parentRow) as System.Collections.IList);
                }
                else 
                {
                    // A new empty list per call, so unbound child lists start empty.
                    return new BindableList(new List<JanusUnboundDataRow>());
                }
            }
            IList customList = null;
            // The hook is not asked for self-referencing tables.
            if (!childTable.IsSelfReferencingTable && ((IJanusTable)childTable).HierarchicalMode != HierarchicalMode.SelfReferencing)
            {
                customList = this.GetCustomChildList(parentRow, childTable);
                if (customList != null)
                {
                    return new BindableList(customList);
                }
            }
            object currentRow = parentRow.DataRow;
            string name = "";
            // When parent and child belong to the same table, the children come from the holder's
            // self-referencing list; a parent that is not a DataHolderRow gets null.
            if (parentRow.Table == childTable)
            {
                DataHolderRow holderRow = parentRow as DataHolderRow;
                if (holderRow != null)
                {
                    return new BindableList(holderRow.GetSelfReferencingChildList());
                }
                else
                    return null;
            }
            name = ((IJanusTable)childTable).DataMember;
            // For ADO.NET rows, the child table's DataMember is taken as a relation name, and a
            // ChildViewManager for that relation supplies the list for this parent view.
            DataRowView drv = currentRow as DataRowView;
            if (drv != null)
            {
                ChildViewManager cache = GetChildPropertyDescriptorCache(drv, name);
                if (cache != null)
                    customList = cache.GetOrCreateParentRowManager(drv);
            }
            if (customList == null)
            {
                if (childTable.IsSelfReferencingTable && childTable.TypedList != null)
                    customList = DataUtility.GetList(childTable.TypedList.GetList(parentRow.DataRow));
                else if (parentRow is DataHolderRow)
                    customList = ((DataHolderRow)parentRow).GetChildList(childTable);
                else
                    customList = childTable.GetChildListInternal(currentRow);
            }
            if (customList != null)
            {
                return new BindableList(customList);
            }
            return null;
        }

        /// <summary>
        /// Not consulted in sample or unbound mode, for the root list, or for self-referencing
        /// tables; returning null falls back to the built-in lookups.
        /// </summary>
        protected virtual IList GetCustomChildList(JanusRow row, JanusTableBase childTable)
        {
            return null;
        }

        /// <summary>
        /// The ungrouped root is refiltered outside the index suspension, even when there is no
        /// grouped root.
        /// </summary>
        internal void RefreshFilter(JanusTableBase table)
        {
            if (rootRow != null)
            {
                if (rowManager != null)
                    rowManager.SuspendIndex();
                rootRow.RefreshFilter(table);
                if (rowManager != null)
                    rowManager.ResumeIndex();
            }
            if (nonGroupedRootRow != null)
            {
                this.nonGroupedRootRow.RefreshFilter(table);
            }
        }

        bool hierarchical;

        public bool Hierarchical
        {
            get { return hierarchical; }
            set { hierarchical = value; }
        }

        /// <summary>
        /// Factories used by CreateTableStructure and CreateFields; override them to supply
        /// subclass types.
        /// </summary>
        protected virtual JanusTableBase CreateJanusTable()
        {
            return new JanusTableBase();
        }

        protected virtual JanusFieldBase CreateJanusField()
        {
            return new JanusFieldBase();
        }

        protected virtual void OnRowChanged(JanusRow row)
        {
        }

        /// <summary>
        /// Managers are matched by reference, so one that has already been replaced matches neither
        /// and is ignored.
        /// </summary>
        internal void OnRowDisposed(JanusRowManager manager)
        {
            if (manager == rowManager)
                this.OnRowManagerChange();
            else if (manager == nonGroupedRowManager)
                this.OnNonGroupRowManagerChange();
        }

        protected virtual void OnRowManagerChange()
        {
        }

        protected virtual void OnNonGroupRowManagerChange()
        {
        }

        GroupTotals groupTotalRows;
        /// <summary>
        /// Collapsed is coerced to Never. A real change refreshes only the grouped row manager and
        /// raises OnRowManagerChange.
        /// </summary>
        public GroupTotals GroupTotalRows
        {
            get { return groupTotalRows; }
            set
            {
                if (!Enum.IsDefined(typeof(GroupTotals), value))
                    throw new InvalidEnumArgumentException();
                if (value == GroupTotals.Collapsed)
                    value = GroupTotals.Never;
                if (value != groupTotalRows)
                {
                    groupTotalRows = value;
                    if (rowManager != null)
                    {
                        rowManager.Refresh();
                        this.OnRowManagerChange();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the hooks whether a toggle may proceed: an expanded row asks OnCollapsingRow and a
        /// collapsed one asks OnExpandingRow. Virtual rows are always allowed without asking, and
        /// the base hooks allow everything.
        /// </summary>
        internal bool OnToggleRow(JanusRow row)
        {
            if (!row.IsVirtualRow())
            {
                if (row.Expanded)
                    return OnCollapsingRow(row);
                else
                    return OnExpandingRow(row);
            }
            return true;
        }

        protected virtual bool OnCollapsingRow(JanusRow row)
        {
            return true;
        }

        protected virtual bool OnExpandingRow(JanusRow row)
        {
            return true;
        }

        protected virtual void OnRowExpanded(JanusRow row)
        {
        }

        protected virtual void OnRowCollapsed(JanusRow row)
        {
        }

        /// <summary>
        /// Expanded is read as the current state: true raises OnRowExpanded and false raises
        /// OnRowCollapsed. Virtual rows raise nothing.
        /// </summary>
        internal void NotifyRowExpanded(JanusRow row)
        {
            if (!row.IsVirtualRow())
            {
                if (row.Expanded)
                    this.OnRowExpanded(row);
                else
                    this.OnRowCollapsed(row);
            }
        }

        NewRowPosition newRowPosition;
        /// <summary>
        /// None is coerced to TopRow, so it is never stored. A change refreshes the row managers
        /// through DisposeRowManager.
        /// </summary>
        public NewRowPosition NewRowPosition
        {
            get { return newRowPosition; }
            set
            {
                if (!Enum.IsDefined(typeof(NewRowPosition), value))
                    throw new InvalidEnumArgumentException();
                if (value == NewRowPosition.None)
                    value = NewRowPosition.TopRow;
                if (newRowPosition != value)
                {
                    newRowPosition = value;
                    this.DisposeRowManager();
                }
            }
        }

        bool newRow;
        /// <summary>
        /// A change refreshes the row managers through DisposeRowManager.
        /// </summary>
        public bool AllowAddNew
        {
            get { return newRow; }
            set
            {
                if (newRow != value)
                {
                    newRow = value;
                    this.DisposeRowManager();
                }
            }
        }

        // The pivot made on this manager last: it groups the root table and follows the changes of its rows.
        internal JanusPivotDataManager pivotDataManager;

        /// <summary>
        /// The pivot hears of the change before the OnRowChange hook.
        /// </summary>
        private void OnRootRowChange(JanusRow row, RowChangeType change)
        {
            if (pivotDataManager != null)
                pivotDataManager.OnRowChanged(row, change);
            this.OnRowChange(row, change);
        }

        /// <summary>
        /// Routes a change by the root it came from. The grouped root notifies its manager, the
        /// pivot and the hook. The ungrouped root notifies its manager and the hook, but not the
        /// pivot. Changes from any other root, such as one already replaced, are ignored.
        /// </summary>
        internal void OnRowChange(JanusRow row, RowChangeType change, JanusRootRow rootRow)
        {
            if (rootRow == RootRow)
            {
                if (rowManager!=null)
                    rowManager.InternalNotifyChanges(row, change);
                this.OnRootRowChange(row, change);
            }
            else if (rootRow == NonGroupedRootRow)
            {
                if (nonGroupedRowManager != null)
                    nonGroupedRowManager.InternalNotifyChanges(row, change);
                this.OnRowChange(row, change);
            }
        }

        /// <summary>
        /// The base re-sorts the table's rows and needs a bound root row; without one it throws
        /// NullReferenceException.
        /// </summary>
        public virtual void SourceListReset(object parentDataRow, JanusTableBase table)
        {
            this.rootRow.RefreshSort(table);
        }

        internal bool IncludeTotalInRowManager()
        {
            return this.IncludeTotalRowInRowManager();
        }

        protected virtual bool IncludeTotalRowInRowManager()
        {
            return true;
        }

        protected virtual void OnRowChange(JanusRow row, RowChangeType change)
        {
        }

        bool tableTotalRows;

        /// <summary>
        /// A change triggers the same row-manager refresh as AllowAddNew.
        /// </summary>
        public bool TableTotalRows
        {
            get { return tableTotalRows; }
            set
            {
                if (tableTotalRows != value)
                {
                    tableTotalRows = value;
                    this.DisposeRowManager();
                }
            }
        }

        internal void FetchExternalData(JanusRow row)
        {
            this.OnFetchExternalData(row);
        }

        protected virtual void OnFetchExternalData(JanusRow row)
        {
        }

        internal void ReleaseExternalData(JanusRow row)
        {
            this.OnReleaseExternalData(row);
        }

        protected virtual void OnReleaseExternalData(JanusRow row)
        {
        }

        /// <summary>
        /// Searches the root table first and then its child tables depth-first, returning the first
        /// row that wraps the object. Null when there is no root table, no root row, or the object
        /// is null.
        /// </summary>
        public JanusRow FindDataRow(object dataRow)
        {
            return this.FindDataRowByTable(dataRow, (JanusTableBase)this.RootTable);
        }

        /// <summary>
        /// Descends only when this table yields nothing. For Customers with child tables Orders
        /// (holding Items) and Notes, the search tries Customers, Orders, Items and then Notes.
        /// </summary>
        private JanusRow FindDataRowByTable(object dataRow, JanusTableBase table)
        {
            if (table == null || rootRow == null || dataRow == null)
                return null;
            JanusRow parentRow = null;
            parentRow = rootRow.FindRow(dataRow, table);
            if (parentRow == null)
            {
                foreach (JanusTableBase childTable in ((IJanusTable)table).ChildTables)
                {
                    JanusRow childRow = this.FindDataRowByTable(dataRow, childTable);
                    if (childRow != null)
                        return childRow;
                }
            }
            return parentRow;
        }

        /// <summary>
        /// Each call resumes after the previous match, so rows come back in tree order; nothing
        /// matching gives an empty array.
        /// </summary>
        public JanusRow[] FindAll(JanusConditionBase condition)
        {
            ArrayList answer = new ArrayList();
            JanusRow row = null;
            while (true)
            {
                row = FindGenericRow(condition, row);
                if (row != null)
                {
                    answer.Add(row);
                    continue;
                }
                else
                    break;
            }
            JanusRow[] result = new JanusRow[answer.Count];
            answer.CopyTo(result);
            return result;
        }

        public JanusRow FindRow(JanusConditionBase condition, JanusRow start, int direction)
        {
            // Filtered rows are searched by default.
            return this.FindRow(condition, start, direction, true);
        }

        /// <summary>
        /// Builds a flat array of the data rows of the condition's table and scans it: direction 1
        /// goes forward, and any other value goes backward. With no start row, evaluation begins at
        /// the first (or last) row. Otherwise rows are skipped until start is passed, and start
        /// itself is not evaluated. For [A, B, C] and start B, forward checks only C and backward
        /// checks only A. A start not in the array gives null.
        /// </summary>
        public JanusRow FindRow(JanusConditionBase condition, JanusRow start, int direction, bool includeFilteredRows)
        {
            if (rootRow == null)
                return null;
            JanusTableBase table = condition._GetTable();
            bool canRead = false;
            if (table  != null && table.IsChildTable())
                canRead = true;
            if (table != null && ((IJanusTable)table).ParentTable != null)
                canRead = true;
            JanusRow[] rows = rootRow.GetDataRowsCore(table, canRead, includeFilteredRows,true);
            bool seekNext = start == null;
            if (direction == 1)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    JanusRow row = rows[i];
                    if (seekNext)
                    {
                        if (condition._Evaluate(row))
                        {
                            return row;
                        }
                    }
                    else
                        seekNext = (row == start);
                }
                return null;
            }
            else
            {
                for (int i = rows.Length - 1; i >= 0; i--)
                {
                    JanusRow row = rows[i];
                    if (seekNext)
                    {
                        if (condition._Evaluate(row))
                        {
                            return row;
                        }
                    }
                    else
                        seekNext = (row == start);
                }
                return null;
            }
        }

        /// <summary>
        /// Walks the row tree forward from start, or from the root's first child, to the next data
        /// row of the condition's table that satisfies it. From a data row, the step is NextRow
        /// when its table's CanHoldTable returns true for the target table, and NextRowLoaded
        /// otherwise; other rows always step with NextRow. A data row without a table ends the
        /// search with null, and running off the end also returns null.
        /// </summary>
        private JanusRow FindGenericRow(JanusConditionBase condition, JanusRow start)
        {
            JanusRow current;
            JanusTableBase table = condition._GetTable();
            if (start == null)
            {
                if (rootRow == null)
                    return null;
                current = rootRow.FirstChild;
            }
            else if (start is JanusDataRow)
            {
                if (start.Table.CanHoldTable(table))
                    current = start.NextRow;
                else
                    current = start.NextRowLoaded;
            }
            else
                current = start.NextRow;
            while (current != null)
            {
                if (current is JanusDataRow)
                {
                    if (current.Table != null)
                    {
                        if (current.Table == table)
                        {
                            if (condition._Evaluate(current))
                                return current;
                        }

                        if (current.Table.CanHoldTable(table))
                        {
                            current = current.NextRow;
                            continue;
                        }
                        else
                        {
                            current = current.NextRowLoaded;
                            continue;
                        }
                    }
                    else
                        return null;
                }
                else
                    current = current.NextRow;
            }
            return current;
        }

        /// <summary>
        /// Walks backward with PreviousRow, starting before start. With no start, it begins at the
        /// deepest last descendant reached by following LastChild from the root, which must then be
        /// bound. Returns the first earlier data row of the condition's table that satisfies the
        /// condition, or null.
        /// </summary>
        private JanusRow FindGenericRowBackwards(JanusConditionBase condition, JanusRow start)
        {
            JanusRow current = null;
            JanusTableBase table = condition._GetTable();
            if (start == null)
            {
                JanusRow pivot = rootRow;
                while (pivot.LastChild != null)
                {
                    pivot = pivot.LastChild;
                }
                current = pivot;
            }
            else
                current = start.PreviousRow;
            while (current != null)
            {
                if (current is JanusDataRow)
                {
                    if (current.Table == table && condition._Evaluate(current))
                        return current;
                    current = current.PreviousRow;
                }
                else
                    current = current.PreviousRow;

            }
            return current;
        }

        /// <summary>
        /// Every data row that wraps the given object, as found by the list holder; a bound holder
        /// is required.
        /// </summary>
        public JanusDataRow[] GetRowsOfDataRow(object dataRow)
        {
            return dataSource.FindDataRows(dataRow);
        }

        internal void NotifySuspendRowManagerIndex()
        {
            this.OnSuspendRowManagerIndex();
        }

        internal void NotifyResumeRowManagerIndex()
        {
            this.OnResumeRowManagerIndex();
        }

        protected virtual void OnSuspendRowManagerIndex()
        {
        }

        protected virtual void OnResumeRowManagerIndex()
        {
        }

        public virtual IJanusCondition CreateJanusCondition()
        {
            return new JanusConditionBase();
        }

        /// <summary>
        /// Reached from ItemAdded and ItemRemoved.
        /// </summary>
        internal void NotifyDataRowRead(DataHolderRow row)
        {
            this.OnDataRowRead(row);
        }

        internal void NotifyDataRowDelete(DataHolderRow row)
        {
            this.OnDataRowDelete(row);
        }

        protected virtual void OnDataRowDelete(DataHolderRow row)
        {
        }

        protected virtual void OnDataRowRead(DataHolderRow row)
        {
        }

        /// <summary>
        /// Flattens the holder tree into one list with CacheRow, then lets each entry count its
        /// nodes over the whole list. Requires a bound holder. The result is the data list that
        /// LoadRowCache takes.
        /// </summary>
        public List<JanusRowCache> GetDataSourceCache()
        {
            List<JanusRowCache> rows = new List<JanusRowCache>();
            dataSource.CacheRow(this, rows);
            foreach (JanusRowCache item in rows)
            {
                item.CountNode(rows);
            }
            return rows;
        }

        /// <summary>
        /// Flattens the displayed tree from the grouped root and requires a root row. Unlike
        /// GetDataSourceCache, there is no counting pass.
        /// </summary>
        public List<JanusRowCache> GetRowTreeCache()
        {
            List<JanusRowCache> rows = new List<JanusRowCache>();
            this.rootRow.CacheRow(this, rows);
            return rows;
        }

        /// <summary>
        /// Each entry inherits SaveFieldValuesInCacheRow and, when a parent row is given, takes its
        /// state from that row through Set.
        /// </summary>
        internal JanusRowCache CreateRowCache(JanusRow parentRow)
        {
            JanusRowCache row = CreateRowCache();
            row.SaveFieldValuesInCacheRow = this.saveFieldValuesInCacheRow;
            if (parentRow != null)
                row.Set(parentRow);
            return row;
        }

        protected virtual JanusRowCache CreateRowCache()
        {
            return new JanusRowCache();
        }

        /// <summary>
        /// The current manager is told to index changes and is dropped. The tree structure is then
        /// rebuilt from the flat list, the existing root row loads it, and a new manager starts at
        /// 0. treeRows needs at least its first entry, under which the others are linked, and a
        /// root row must exist.
        /// </summary>
        public void LoadCacheLight(IList treeRows)
        {
            if (rowManager != null)
            {
                rowManager.IndexChanges(true);
                this.rowManager = null;
            }
            JanusRowCache treeRow0 = (JanusRowCache)treeRows[0];
            LoadRowCacheStructure(treeRows, treeRow0, 1, 0);
            rootRow.LoadTreeCacheLight(this, treeRow0);
            rowManager = new JanusRowManager(rootRow, this, 0);
        }

        /// <summary>
        /// Does nothing for an empty data list. Otherwise both flat lists are relinked, and a new
        /// holder over the root table collects field values from the data entries into an array
        /// sized like the data list. A new grouped root is built from the tree entries using those
        /// values, and a new manager starts at 0. The previous holder, root row and manager are
        /// replaced directly, without Refresh or DataBind.
        /// </summary>
        public void LoadRowCache(IList dataRows, IList treeRows)
        {
            if (dataRows.Count > 0)
            {
                JanusRowCache dataRow0 = (JanusRowCache)dataRows[0];
                LoadRowCacheStructure(dataRows, dataRow0, 1, 0);
                JanusRowCache treeRow0 = (JanusRowCache)treeRows[0];
                LoadRowCacheStructure(treeRows, treeRow0, 1, 0);
                dataSource = new RootTableListHolderRow(this, rootTable);
                object[] dataSourceRows = new object[dataRows.Count];
                dataSource.CacheFieldValues(dataRow0, dataSourceRows);
                rootRow = new JanusRootRow(this, false);
                rootRow.LoadTreeCacheRows(this, treeRow0, dataSourceRows);
                rowManager = new JanusRowManager(rootRow, this, 0);
            }
        }

        /// <summary>
        /// Relinks a flat list into a tree by taking entries from index onward while their Level
        /// equals depth. A RowType 4 entry is added to cache.multipleCache. Any other entry becomes
        /// a child of cache, its own ChildRows is reset, and the following entries are taken for it
        /// with its Level as depth. Returns the index where the caller resumes. For [R, a(Level 0),
        /// m(Level 0, RowType 4)] called with (R, 1, 0), a joins R.ChildRows, m joins
        /// a.multipleCache, and 3 is returned.
        /// </summary>
        private int LoadRowCacheStructure(IList list, JanusRowCache cache, int index, int depth)
        {
            int i = index;
            while (i < list.Count)
            {
                JanusRowCache row = list[i] as JanusRowCache;
                if (row.Level != depth)
                    break;
                if (row.RowType == 4)
                {
                    if (cache.multipleCache == null)
                        cache.multipleCache = new List<JanusRowCache>();
                    cache.multipleCache.Add(row);
                    i++;
                }
                else
                {
                    if (cache.ChildRows == null)
                        cache.ChildRows = new List<JanusRowCache>();
                    cache.ChildRows.Add(row);
                    row.ChildRows = null;
                    i = LoadRowCacheStructure(list, row, i + 1, row.Level);
                }
            }
            return i;
        }

        /// <summary>
        /// The base throws NotSupportedException, so GetNonDuplicatedList and LoadFieldValueList
        /// need a subclass that overrides it.
        /// </summary>
        protected virtual JanusValueItemCollectionBase CreateValueList()
        {
            throw new NotSupportedException();
        }

        public IJanusValueItemCollection GetNonDuplicatedList(JanusTableBase table, JanusFieldBase field)
        {
            return this.GetNonDuplicatedList(table, field, false);
        }

        /// <summary>
        /// Collects the field's values over the table's data rows into a SortedValueList ordered
        /// with CurrentCulture; non-visible rows are included unless excludeNonVisible is set. Each
        /// non-null value is then added with its ConvertValueToText text. Fields compared as text
        /// get the list sorted again afterwards. Without a root row, the list comes back as
        /// CreateValueList made it.
        /// </summary>
        public IJanusValueItemCollection GetNonDuplicatedList(JanusTableBase table, JanusFieldBase field, bool excludeNonVisible)
        {
            IJanusValueItemCollection list = this.CreateValueList();
            if (this.RootRow != null && list != null)
            {
                JanusRow[] rows = this.RootRow.GetDataRows(table, !excludeNonVisible);
                SortedValueList hashTable = new SortedValueList(CurrentCulture);
                if (((IJanusField)field).DataTypeCode == TypeCode.DateTime)
                {
                    foreach (JanusRow row in rows)
                    {
                        object valu = field.GetValue(row);
                        // Dates lose their time of day, so 10:30 and 16:00 on the same day both
                        // enter as that day at 00:00. Other values, such as DBNull, go in
                        // unchanged.
                        if (valu is DateTime)
                            valu = ((DateTime)valu).Date;
                        hashTable.Add(valu);
                    }
                }
                else
                {
                    foreach (JanusRow row in rows)
                    {
                        hashTable.Add(field.GetValue(row));
                    }
                }
                foreach (object value in hashTable)
                {
                    if (value == null)
                        continue;
                    list.Add(value, field.ConvertValueToText(value));
                }
                if (((IJanusField)field).CompareTarget == CompareTarget.Text)
                    list.Sort();
            }
            return list;
        }

        // Raised by the pivot manager (JanusPivotDataManager) when its cells, rows or columns change.
        public event PivotManagerChangeEventHandler PivotChanged;

        /// <summary>
        /// Raises PivotChanged with the change kind and the affected row and column; its parameters
        /// distinguish it from the public Invoke.
        /// </summary>
        internal void Invoke(PivotChangeType changeType, int row, int col)
        {
            if (PivotChanged != null)
                PivotChanged(this, new PivotManagerChangeEventArgs(changeType, row, col));
        }

        #region Members the rows call
        /// <summary>
        /// Null until a root table is set.
        /// </summary>
        internal IJanusGroupCollection Groups
        {
            get { return rootTable == null ? null : rootTable.Groups; }
        }

        internal TableListHolderRow List
        {
            get { return dataSource; }
        }

        internal bool AreRowsFiltered
        {
            get { return rootTable != null && ((JanusTableBase)rootTable).RequiresFiltering(); }
        }

        /// <summary>
        /// True whenever a list wrapper is set, even one over an empty list.
        /// </summary>
        internal bool TableHasData
        {
            get { return bindableRootList != null; }
        }

        /// <summary>
        /// Unlike Refresh(true), keeps the emptied table for reuse.
        /// </summary>
        internal void ClearCache()
        {
            if (propertyDescriptorCacheTable != null)
            {
                foreach (ChildViewManager item in propertyDescriptorCacheTable.Values)
                {
                    item.Dispose();
                }
                propertyDescriptorCacheTable.Clear();
            }
        }

        internal void ItemAdded(DataHolderRow row)
        {
            this.NotifyDataRowRead(row);
        }

        internal void ItemRemoved(DataHolderRow row)
        {
            this.NotifyDataRowDelete(row);
        }

        /// <summary>
        /// A holder reports a new item, and OnAddDataRow resynchronizes it into the trees.
        /// </summary>
        internal void UpdateDataHolder(DataHolderRow row)
        {
            this.OnAddDataRow(row);
        }

        internal void BeforeRowDeletion(object dataRow)
        {
            this.OnUpdateDataRow(dataRow);
        }

        /// <summary>
        /// The ChildRowReset goes to the pivot and the OnRowChange hook, not to the row managers.
        /// </summary>
        internal void AfterRowDeletion(object dataRow)
        {
            if (rootRow != null)
                this.OnRootRowChange(rootRow, RowChangeType.ChildRowReset);
        }

        /// <summary>
        /// Rebinds without rebuilding the holder, and only when the root table is grouped.
        /// </summary>
        internal void RecreateGroupRowFromDataHolder(DataHolderRow row)
        {
            if (rootTable != null && ((JanusTableBase)rootTable).IsGrouped)
                this.Refresh(false);
        }

        /// <summary>
        /// Fills valueItems with the distinct values of the field's own table, non-visible rows
        /// included.
        /// </summary>
        internal void LoadFieldValueList(JanusFieldBase field, IJanusValueItemCollection valueItems)
        {
            IJanusValueItemCollection list = this.GetNonDuplicatedList((JanusTableBase)((IJanusField)field).Table, field);
            foreach (IJanusValueItem item in list)
            {
                valueItems.Add(item.Value, item.Text);
            }
        }
        #endregion
    }
}
