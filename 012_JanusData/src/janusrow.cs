/*
 * Models one node in a tree of grid rows. Each row lives in a parent collection and builds its own
 * child collection lazily on first access to Rows, using the CanHaveChildren, CreateChildRows and
 * RetrieveChildRows hooks that subclasses override. Extra child rows may come before and after
 * that collection through GetPreListRows and GetPostListRows. The full child order is therefore
 * pre rows, then Rows, then post rows, and the sibling and next/previous walks follow it. Sort,
 * filter, group and expand requests travel down the tree recursively, while row-change notices
 * travel up through ParentRow until they reach an ancestor that is loading. The tree state can
 * also be written to a flat JanusRowCache list and restored from it later.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Janus.Data
{
    /// <summary>
    /// Base for every row kind in the tree. IComparable support is routed to the typed CompareTo
    /// when the other object is a row, and to CompareRowValue otherwise.
    /// </summary>
    public abstract class JanusRow : IComparable
    {
        /// <summary>
        /// Collection that currently holds this row. SetParentCollection assigns it together with
        /// parentRow, so the two always change at the same time.
        /// </summary>
        private JanusRowCollection parentCollection;
        /// <summary>
        /// Stays null until LoadChildRows creates it. When CanHaveChildren is false or
        /// CreateChildRows returns null, it remains null and every later Rows access tries to
        /// create it again.
        /// </summary>
        private JanusRowCollection childRowCollection;
        /// <summary>
        /// When false, LoadChildRows creates an empty collection but does not call
        /// RetrieveChildRows. LoadTreeCacheRowsCore clears it for the duration of a cache restore
        /// so the cache can fill the rows itself.
        /// </summary>
        private bool retrieveChildRows;
        private object tag;
        private object accessibilityTag;
        private bool expanded;
        private bool visible;
        private object externalData;
        /// <summary>
        /// Position hint used by IndexInParent; -1 means unknown. It is checked against the
        /// collection before it is trusted.
        /// </summary>
        private int cachedIndex;
        /// <summary>
        /// Filled lazily by RowKey. A null from GetRowKey is not remembered, so it is computed
        /// again on the next read.
        /// </summary>
        private object rowKey;
        private JanusRow parentRow;
        /// <summary>
        /// Stays -1 until SetRowManagerPosition assigns a position.
        /// </summary>
        private int rowManagerPosition = -1;
        /// <summary>
        /// Set only while ExpandDataRows expands this row, so that expansion raises no
        /// ExpandedChanged row change. The manager is still notified.
        /// </summary>
        private bool suppressExpandedChange;
        /// <summary>
        /// Position of this row's entry in the cache list built by CacheRow; -1 until the row has
        /// been cached.
        /// </summary>
        private int cacheIndex = -1;
        /// <summary>
        /// This row's own checked flag. IsChecked and CheckedState may ignore it and derive the
        /// value from the children instead.
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// Filled lazily by DataRowKeys. A null result is recomputed on every read.
        /// </summary>
        private object[] dataRowKeys;

        protected JanusRow()
        {
            // InitializeVariables is virtual and runs here, so a subclass override executes before
            // that subclass's own constructor body and cannot depend on fields that body sets.
            InitializeVariables();
        }

        #region Performance

        /// <summary>
        /// Returns -1 when the row has no parent collection. The cached index is used only if it is
        /// in range and still points at this very row. Otherwise IndexOf is consulted and its
        /// result cached. Example: if the hint is 3 but the row now sits at 5, the reference check
        /// fails, IndexOf yields 5 and 5 becomes the new hint.
        /// </summary>
        internal int IndexInParent
        {
            get
            {
                if (parentCollection == null)
                {
                    return -1;
                }

                if (cachedIndex >= 0 && cachedIndex < parentCollection.Count && object.ReferenceEquals(parentCollection[cachedIndex], this))
                {
                    return cachedIndex;
                }

                cachedIndex = parentCollection.IndexOf(this);
                return cachedIndex;
            }
        }

        /// <summary>
        /// Lets the owning collection seed the hint. A stale value costs only a fallback IndexOf,
        /// because the getter verifies it.
        /// </summary>
        internal void SetIndexInParent(int index) { cachedIndex = index; }

        internal void GetDistinctValues(IJanusField field, IJanusValueItemCollection valueList) { GetDistinctValuesCore(field, valueList); }

        /// <summary>
        /// The base only recurses into children that are already loaded and never forces a load, so
        /// unloaded subtrees contribute nothing. Adding values to the list is left to overrides.
        /// </summary>
        protected virtual void GetDistinctValuesCore(IJanusField field, IJanusValueItemCollection valueList)
        {
            if (ChildrenLoaded)
            {
                foreach (JanusRow r in Rows)
                {
                    r.GetDistinctValuesCore(field, valueList);
                }
            }
        }

        internal object GetValueOfField(JanusFieldBase field, string dataMember)
        {
            return (GetValueOfFieldCore(field, dataMember));
        }

        /// <summary>
        /// The base row has no field values; subclasses supply them.
        /// </summary>
        protected virtual object GetValueOfFieldCore(JanusFieldBase field, string dataMember)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Gives a new row its defaults: visible, child retrieval on, no cached index, and
        /// expansion taken from DefaultExpandedValue.
        /// </summary>
        protected virtual void InitializeVariables()
        {
            visible = true;
            expanded = DefaultExpandedValue;
            cachedIndex = -1;
            retrieveChildRows = true;
        }

        /// <summary>
        /// Read during construction through InitializeVariables, so an override must not rely on
        /// state that the subclass constructor sets.
        /// </summary>
        protected virtual bool DefaultExpandedValue
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reflects the ParentRow of the collection given to SetParentCollection, and is null for a
        /// detached or top row.
        /// </summary>
        public virtual JanusRow ParentRow
        {
            get
            {
                return parentRow;
            }
        }

        public JanusRowCollection ParentCollection
        {
            get
            {
                return parentCollection;
            }
        }

        /// <summary>
        /// Removes the row from its collection's hash table and its list, tells the former parent,
        /// then disposes the row. The parent is read before removal so the notice goes to the
        /// parent the row had. Dispose runs even when the row was in no collection.
        /// </summary>
        protected void DeleteRowFromCollection()
        {
            if (ParentCollection != null)
            {
                JanusRow parent;
                parent = ParentRow;
                ParentCollection.RemoveFromHashTable(this);
                ParentCollection.InternalRemove(this);
                if (parent != null)
                {
                    parent.NotifyChildRowDisposed(this);
                }
            }

            Dispose();
        }

        /// <summary>
        /// Hook entry point that lets a parent react when one of its children has been removed and
        /// disposed.
        /// </summary>
        internal void NotifyChildRowDisposed(JanusRow row)
        {
            OnChildRowDisposed(row);
        }

        protected virtual void OnChildRowDisposed(JanusRow row)
        {
        }

        /// <summary>
        /// Computed on first read and kept. Callers that detect a key change through
        /// IsRowKeyChanged must call RefreshRowKey to replace the cached key.
        /// </summary>
        internal object RowKey
        {
            get
            {
                if (rowKey == null)
                {
                    rowKey = GetRowKey();
                }

                return rowKey;
            }
        }

        /// <summary>
        /// The base reports no change. Overrides compare the cached key with the current data.
        /// </summary>
        internal bool IsRowKeyChanged()
        {
            return (IsRowKeyChangedCore());
        }

        protected virtual bool IsRowKeyChangedCore()
        {
            return false;
        }

        /// <summary>
        /// Recomputes the key unconditionally and replaces the cached one.
        /// </summary>
        internal void RefreshRowKey()
        {
            rowKey = GetRowKey();
        }

        protected virtual object GetRowKey()
        {
            return null;
        }

        /// <summary>
        /// Each row asks its parent, so the answer comes from the nearest ancestor that overrides
        /// this property. Without such an ancestor the result is null, and expansion and checked
        /// behaviour fall back to their defaults.
        /// </summary>
        public virtual DataSourceManager DataSourceManager
        {
            get
            {
                if (ParentRow != null)
                {
                    return ParentRow.DataSourceManager;
                }

                return null;
            }
        }

        /// <summary>
        /// Write-only switch for retrieveChildRows. It only matters before the child collection is
        /// first created.
        /// </summary>
        internal bool RetrieveChildRowsOnLoad
        {
            set { retrieveChildRows = value; }
        }

        // Marks the hidden row of the remaining rows that a custom group adds for itself.
        internal bool TempRow;

        /// <summary>
        /// Same value as Table, seen through the IJanusTable interface.
        /// </summary>
        internal IJanusTable TableInterface
        {
            get { return Table; }
        }

        /// <summary>
        /// Resolved the same way as DataSourceManager: up the parent chain to the nearest override,
        /// or null.
        /// </summary>
        public virtual JanusTableBase Table
        {
            get
            {
                if (ParentRow != null)
                {
                    return ParentRow.Table;
                }

                return null;
            }
        }

        /// <summary>
        /// The base row has no data object. GetValue, the edit methods and LoadDataRowKeys
        /// therefore do nothing or return null.
        /// </summary>
        public virtual object DataRow
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Another interface view of Table, used where interface-only members such as
        /// HierarchicalMode or DataKeyMembers are needed.
        /// </summary>
        internal IJanusTable JanusTable
        {
            get
            {
                return Table;
            }
        }

        /// <summary>
        /// Reading this loads the children on first use. It can still return null when the row
        /// cannot have children.
        /// </summary>
        public JanusRowCollection Rows
        {
            get
            {
                LoadChildRows();
                return childRowCollection;
            }
        }

        /// <summary>
        /// Ignores this row and returns the given row's own RowManagerPosition, which is -1 if it
        /// was never set.
        /// </summary>
        public int PositionOfChild(JanusRow row)
        {
            return row.RowManagerPosition;
        }

        /// <summary>
        /// Runs only while no collection exists, so later calls are cheap. Creating the collection
        /// and retrieving its rows are separate steps, which lets a cache restore create an empty
        /// collection and fill it itself.
        /// </summary>
        public void LoadChildRows()
        {
            if (childRowCollection == null)
            {
                childRowCollection = CreateChildRowCollection();
                if (childRowCollection != null && retrieveChildRows)
                {
                    RetrieveChildRows();
                }
            }
        }

        /// <summary>
        /// Checks for the collection without creating it, unlike Rows.
        /// </summary>
        internal bool HasChildRowCollection
        {
            get
            {
                return (childRowCollection != null);
            }
        }

        /// <summary>
        /// The base treats "collection exists" as loaded, even if retrieval was skipped and the
        /// collection is empty.
        /// </summary>
        public virtual bool ChildrenLoaded
        {
            get
            {
                return HasChildRowCollection;
            }
        }

        public virtual JanusGroupBase Group
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Walks up from this row, so a row counts as a descendant of itself. For a null argument
        /// the walk ends at the top and returns false.
        /// </summary>
        public bool IsDescendentOf(JanusRow row)
        {
            JanusRow currentRow;
            currentRow = this;
            while (currentRow != null)
            {
                if (object.ReferenceEquals(currentRow, row))
                {
                    return true;
                }

                currentRow = currentRow.ParentRow;
            }

            return false;
        }

        /// <summary>
        /// Expands every ancestor up to the top, including a root row. Each setter can be refused
        /// by CanChangeExpanded. This row's own Visible flag is not touched.
        /// </summary>
        public void EnsureVisible()
        {
            JanusRow currentParent;
            currentParent = ParentRow;
            while (currentParent != null)
            {
                currentParent.Expanded = true;
                currentParent = currentParent.ParentRow;
            }
        }

        /// <summary>
        /// Rows that cannot have children get no collection. CreateChildRows is asked only when
        /// CanHaveChildren is true.
        /// </summary>
        private JanusRowCollection CreateChildRowCollection()
        {
            if (CanHaveChildren())
            {
                return CreateChildRows();
            }

            return null;
        }

        /// <summary>
        /// Searches only loaded children and never forces a load. A DataRowView is reduced to its
        /// underlying DataRow, and a detached row yields null at once. A hash lookup is tried when
        /// the child collection's type is 0 and this row's table is the requested one. If that
        /// misses, a table that is not self-referencing ends the search with null. In every other
        /// case each child is searched depth-first and the first match is returned.
        /// </summary>
        internal JanusRow FindRow(object item, IJanusTable table)
        {
            object key;
            System.Data.DataRow sourceRow;
            JanusRow match;
            if (ChildrenLoaded && Rows != null)
            {
                if (childRowCollection.RowCollectionType == 0 && object.ReferenceEquals(JanusTable, table))
                {
                    key = item;
                    if (item is System.Data.DataRowView)
                    {
                        sourceRow = ((System.Data.DataRowView)item).Row;
                        if (sourceRow.RowState == System.Data.DataRowState.Detached)
                        {
                            return null;
                        }

                        key = ((System.Data.DataRowView)item).Row;
                    }

                    match = childRowCollection.GetRowByHashCode(key);
                    if (match != null)
                    {
                        return match;
                    }

                    if (!Table.IsSelfReferencingTable)
                    {
                        return null;
                    }
                }

                foreach (JanusRow row in childRowCollection)
                {
                    JanusRow child = row.FindRow(item, table);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps parentRow in step with the collection. Passing null detaches the row from both.
        /// </summary>
        internal void SetParentCollection(JanusRowCollection collection)
        {
            parentCollection = collection;
            if (collection != null)
            {
                parentRow = collection.ParentRow;
            }
            else
            {
                parentRow = null;
            }
        }

        /// <summary>
        /// Calls OnDisposing and then OnDisposed. The base OnDisposing disposes the whole loaded
        /// subtree.
        /// </summary>
        public virtual void Dispose()
        {
            OnDisposing();
            OnDisposed();
        }

        /// <summary>
        /// Each child is disposed first, which recurses through its own OnDisposing, and then
        /// unlinked from this row. The collection itself keeps its entries; RefreshChildRows drops
        /// it afterwards.
        /// </summary>
        protected void DisposeChildRows()
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow row in childRowCollection)
                {
                    row.Dispose();
                    row.parentRow = null;
                    row.parentCollection = null;
                }
            }
        }

        protected virtual void OnDisposing()
        {
            DisposeChildRows();
        }

        protected virtual void OnDisposed()
        {
        }

        /// <summary>
        /// The base row is a leaf: no child collection is created and Expanded can never change.
        /// </summary>
        public virtual bool CanHaveChildren()
        {
            return false;
        }

        protected virtual JanusRowCollection CreateChildRows()
        {
            return null;
        }

        protected virtual void RetrieveChildRows()
        {
        }

        /// <summary>
        /// The base orders every row after any other. Subclasses give a real ordering.
        /// </summary>
        protected virtual int CompareTo(JanusRow row)
        {
            return 1;
        }

        protected virtual int CompareRowValue(object o)
        {
            return 1;
        }

        /// <summary>
        /// A non-row argument, including null (which the as cast turns into null), goes to
        /// CompareRowValue.
        /// </summary>
        int IComparable.CompareTo(object o)
        {
            JanusRow row;
            row = o as JanusRow;
            if (row != null)
            {
                return CompareTo(row);
            }

            return CompareRowValue(o);
        }

        /// <summary>
        /// A null table means the children of every table. Children are re-sorted only when they
        /// belong to this row's table or table is null. Their sort values are reset first, then
        /// SortIndex runs if auto-sort is already on; otherwise auto-sort is switched on. The
        /// recursion always continues into every loaded child, so deeper levels of the requested
        /// table are reached under rows of other tables. Unloaded children are skipped.
        /// </summary>
        internal virtual void RefreshSort(JanusTableBase table)
        {
            if (childRowCollection != null)
            {
                if (table == null || object.ReferenceEquals(table, Table))
                {
                    // The rows read their sort values again, under the table's sort fields as they are now.
                    foreach (JanusRow row in childRowCollection)
                    {
                        if (row is JanusDataRow)
                            ((JanusDataRow)row).ResetSortValues();
                    }
                    if (childRowCollection.IndexAutoSort())
                    {
                        childRowCollection.SortIndex();
                    }
                    else
                    {
                        childRowCollection.IndexAutoSort(true);
                    }
                }

                foreach (JanusRow row in childRowCollection)
                {
                    row.RefreshSort(table);
                }
            }
        }

        internal void RefreshGroups(JanusTableBase table)
        {
            RefreshGroupsCore(table);
        }

        /// <summary>
        /// The base only passes the request down through loaded children; group-aware subclasses
        /// act on it.
        /// </summary>
        protected virtual void RefreshGroupsCore(JanusTableBase table)
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow row in childRowCollection)
                {
                    row.RefreshGroupsCore(table);
                }
            }
        }

        /// <summary>
        /// The order matters. The old children are disposed, then the collection is dropped so
        /// LoadChildRows builds and retrieves a fresh one; without the null, LoadChildRows would do
        /// nothing. Only after that is ChildRowReset raised.
        /// </summary>
        protected void RefreshChildRows()
        {
            DisposeChildRows();
            childRowCollection = null;
            LoadChildRows();
            RaiseRowChange(this, RowChangeType.ChildRowReset);
        }

        internal bool ShouldContain(JanusRow row) { return (ShouldContainRow(row)); }

        /// <summary>
        /// The base accepts every row; subclasses can restrict which rows belong under them.
        /// </summary>
        protected virtual bool ShouldContainRow(JanusRow row)
        {
            return true;
        }

        /// <summary>
        /// Assigning the current value does nothing. A refused change is dropped silently, so
        /// callers cannot assume the new value took effect.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }

            set
            {
                if (expanded != value)
                {
                    if (!CanChangeExpanded())
                    {
                        return;
                    }

                    expanded = value;
                    OnExpandedChanged();
                }
            }
        }

        /// <summary>
        /// Leaf rows never change expansion. Otherwise a present manager may veto through
        /// OnToggleRow, and with no manager the change is allowed.
        /// </summary>
        private bool CanChangeExpanded()
        {
            if (!CanHaveChildren())
            {
                return false;
            }

            DataSourceManager manager;
            manager = DataSourceManager;
            return manager == null || manager.OnToggleRow(this);
        }

        /// <summary>
        /// ExpandedChanged is raised unless ExpandDataRows has suppressed it, but the manager is
        /// notified in every case.
        /// </summary>
        protected virtual void OnExpandedChanged()
        {
            if (!suppressExpandedChange)
            {
                RaiseRowChange(this, RowChangeType.ExpandedChanged);
            }

            DataSourceManager manager;
            manager = DataSourceManager;
            if (manager != null)
            {
                manager.NotifyRowExpanded(this);
            }
        }

        /// <summary>
        /// Stored for callers only; this class never reads it.
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }

            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// VisibleChanged is raised only on a real change. This is the row's own flag; IsRowVisible
        /// also takes the ancestors into account.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }

            set
            {
                if (visible != value)
                {
                    visible = value;
                    RaiseRowChange(this, RowChangeType.VisibleChanged);
                }
            }
        }

        public virtual bool IsVirtualRow()
        {
            return false;
        }

        /// <summary>
        /// The row's own flag must be set, and every ancestor below the JanusRootRow must be both
        /// visible and expanded. The root row is exempt. If the chain has no root row, the topmost
        /// ancestor is checked too. Example: a visible row under a collapsed grandparent returns
        /// false.
        /// </summary>
        public virtual bool IsRowVisible()
        {
            if (visible)
            {
                for (JanusRow p = ParentRow; p != null && !(p is JanusRootRow); p = p.ParentRow)
                {
                    if (!p.Visible || !p.Expanded)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks the parent for the next row in its full child order (pre rows, Rows, post rows). A
        /// row with no parent has no sibling.
        /// </summary>
        public JanusRow NextSibling
        {
            get
            {
                if (ParentRow != null)
                {
                    return ParentRow.GetNextChild(this);
                }

                return null;
            }
        }

        /// <summary>
        /// Rows shown before the regular children under this row. The base has none.
        /// </summary>
        protected virtual JanusRow[] GetPreListRows()
        {
            return null;
        }

        /// <summary>
        /// Rows shown after the regular children under this row. The base has none.
        /// </summary>
        protected virtual JanusRow[] GetPostListRows()
        {
            return null;
        }

        /// <summary>
        /// Takes the last post row, else the last regular child, else the last pre row, matching
        /// the end of the child order. Reading Rows here can load children.
        /// </summary>
        public JanusRow LastChild
        {
            get
            {
                if (CanHaveChildren())
                {
                    JanusRow[] lowerRows = GetPostListRows();
                    if (lowerRows != null && lowerRows.Length > 0)
                    {
                        return lowerRows[lowerRows.Length - 1];
                    }
                    else if (Rows != null && Rows.Count > 0)
                    {
                        return Rows[Rows.Count - 1];
                    }
                    else
                    {
                        lowerRows = GetPreListRows();
                        if (lowerRows != null && lowerRows.Length > 0)
                        {
                            return lowerRows[lowerRows.Length - 1];
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Follows the same order as LastChild but skips rows whose own Visible flag is off,
        /// falling through to the next group when a whole group is hidden. Ancestor expansion is
        /// not considered.
        /// </summary>
        public JanusRow LastVisibleChild
        {
            get
            {
                if (CanHaveChildren())
                {
                    JanusRow[] lowerRows = GetPostListRows();
                    if (lowerRows != null && lowerRows.Length > 0)
                    {
                        for (int i = lowerRows.Length - 1; i >= 0; i--)
                        {
                            if (lowerRows[i].Visible)
                            {
                                return lowerRows[i];
                            }
                        }
                    }

                    if (Rows != null)
                    {
                        for (int i = Rows.Count - 1; i >= 0; i--)
                        {
                            if (Rows[i].Visible)
                            {
                                return Rows[i];
                            }
                        }
                    }

                    lowerRows = GetPreListRows();
                    if (lowerRows != null && lowerRows.Length > 0)
                    {
                        for (int i = lowerRows.Length - 1; i >= 0; i--)
                        {
                            if (lowerRows[i].Visible)
                            {
                                return lowerRows[i];
                            }
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns null for unloaded rows, so walks built on it never trigger a load.
        /// </summary>
        public JanusRow LastChildLoaded
        {
            get
            {
                if (ChildrenLoaded)
                {
                    return LastChild;
                }

                return null;
            }
        }

        /// <summary>
        /// Mirror of LastChild: first pre row, else first regular child, else first post row.
        /// </summary>
        public JanusRow FirstChild
        {
            get
            {
                if (CanHaveChildren())
                {
                    JanusRow[] upperRows = GetPreListRows();
                    if (upperRows != null && upperRows.Length > 0)
                    {
                        return upperRows[0];
                    }
                    else if (Rows != null && Rows.Count > 0)
                    {
                        return Rows[0];
                    }
                    else
                    {
                        upperRows = GetPostListRows();
                        if (upperRows != null && upperRows.Length > 0)
                        {
                            return upperRows[0];
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Like LastChildLoaded, returns null instead of loading children.
        /// </summary>
        public JanusRow FirstChildLoaded
        {
            get
            {
                if (ChildrenLoaded)
                {
                    return FirstChild;
                }

                return null;
            }
        }

        /// <summary>
        /// Previous row in depth-first display order, limited to loaded rows: the deepest last
        /// descendant of the previous sibling, or else the parent. A JanusRootRow parent is never
        /// returned, so the first row under the root gets null.
        /// </summary>
        public JanusRow PreviousRowLoaded
        {
            get
            {
                JanusRow prevSibling;
                JanusRow lastChild;
                prevSibling = PreviousSibling;
                if (prevSibling != null)
                {
                    lastChild = prevSibling.LastChildLoaded;
                    while (lastChild != null)
                    {
                        prevSibling = lastChild;
                        lastChild = prevSibling.LastChildLoaded;
                    }

                    return prevSibling;
                }

                if (!(ParentRow is JanusRootRow))
                {
                    return ParentRow;
                }

                return null;
            }
        }

        /// <summary>
        /// Same walk as PreviousRowLoaded, but LastChild may load children along the way.
        /// </summary>
        public JanusRow PreviousRow
        {
            get
            {
                JanusRow prevSibling;
                JanusRow lastChild;
                prevSibling = PreviousSibling;
                if (prevSibling != null)
                {
                    lastChild = prevSibling.LastChild;
                    while (lastChild != null)
                    {
                        prevSibling = lastChild;
                        lastChild = prevSibling.LastChild;
                    }

                    return prevSibling;
                }

                if (!(ParentRow is JanusRootRow))
                {
                    return ParentRow;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the first loaded child if there is one. Otherwise it climbs from this row
        /// through its ancestors and returns the first next sibling it finds. Example: for the last
        /// child of the last child of a row R, the climb reaches R and returns R's next sibling.
        /// Expansion and visibility are ignored.
        /// </summary>
        public JanusRow NextRowLoaded
        {
            get
            {
                JanusRow nextLevel;
                JanusRow t;
                nextLevel = FirstChildLoaded;
                if (nextLevel != null)
                {
                    return nextLevel;
                }

                t = this;
                while (t != null && nextLevel == null)
                {
                    nextLevel = t.NextSibling;
                    t = t.ParentRow;
                }

                return nextLevel;
            }
        }

        /// <summary>
        /// Same walk as NextRowLoaded, but FirstChild may load children.
        /// </summary>
        public JanusRow NextRow
        {
            get
            {
                JanusRow nextLevel;
                JanusRow t;
                nextLevel = FirstChild;
                if (nextLevel != null)
                {
                    return nextLevel;
                }

                t = this;
                while (t != null && nextLevel == null)
                {
                    nextLevel = t.NextSibling;
                    t = t.ParentRow;
                }

                return nextLevel;
            }
        }

        /// <summary>
        /// The child must belong to this row, otherwise an InvalidOperationException is thrown. The
        /// order is pre rows, Rows, post rows. Example with pre [A,B], Rows [C] and post [D]: next
        /// of B is C, next of C is D, next of D is null. With Rows empty, the next of B would be D.
        /// </summary>
        internal JanusRow GetNextChild(JanusRow child)
        {
            int k;
            int index;
            JanusRow[] extraRows;
            if (!object.ReferenceEquals(child.ParentRow, this))
            {
                throw new InvalidOperationException();
            }

            index = Rows.IndexOf(child);
            if (index >= 0 && index < Rows.Count)
            {
                index = index + 1;
                if (index < Rows.Count)
                {
                    return Rows[index];
                }
                else
                {
                    extraRows = GetPostListRows();
                    if (extraRows != null && extraRows.Length > 0)
                    {
                        return extraRows[0];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                // The child is not in Rows, so it is looked up in the pre rows first and then in
                // the post rows. A row found in neither list yields null.
                extraRows = GetPreListRows();
                index = -1;
                if (extraRows != null)
                {
                    for (k = 0; k < extraRows.Length; k++)
                    {
                        if (object.ReferenceEquals(extraRows[k], child))
                        {
                            index = k;
                            break;
                        }
                    }

                    if (index != -1)
                    {
                        if (index == extraRows.Length - 1)
                        {
                            if (Rows.Count == 0)
                            {
                                extraRows = GetPostListRows();
                                if (extraRows == null || extraRows.Length == 0)
                                {
                                    return null;
                                }

                                return extraRows[0];
                            }

                            return Rows[0];
                        }

                        return extraRows[index + 1];
                    }
                }

                extraRows = GetPostListRows();
                if (extraRows != null)
                {
                    index = -1;
                    for (k = 0; k < extraRows.Length; k++)
                    {
                        if (object.ReferenceEquals(extraRows[k], child))
                        {
                            index = k;
                            break;
                        }
                    }

                    if (index != -1 && index + 1 < extraRows.Length)
                    {
                        return extraRows[index + 1];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetNextChild with the same ownership check. With pre [A,B], Rows [C] and post
        /// [D]: previous of D is C, previous of C is B, previous of A is null. With Rows empty, the
        /// previous of D would be B.
        /// </summary>
        internal JanusRow GetPreviousChild(JanusRow child)
        {
            int k;
            int index;
            JanusRow[] extraRows;
            if (!object.ReferenceEquals(child.ParentRow, this))
            {
                throw new InvalidOperationException();
            }

            index = Rows.IndexOf(child);
            if (index >= 0 && index < Rows.Count)
            {
                index -= 1;
                if (index >= 0)
                {
                    return Rows[index];
                }
                else
                {
                    extraRows = GetPreListRows();
                    if (extraRows != null && extraRows.Length > 0)
                    {
                        return extraRows[extraRows.Length - 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                extraRows = GetPostListRows();
                index = -1;
                if (extraRows != null)
                {
                    for (k = 0; k < extraRows.Length; k++)
                    {
                        if (object.ReferenceEquals(extraRows[k], child))
                        {
                            index = k;
                            break;
                        }
                    }

                    if (index != -1)
                    {
                        if (index == 0)
                        {
                            if (Rows.Count == 0)
                            {
                                extraRows = GetPreListRows();
                                if (extraRows == null || extraRows.Length == 0)
                                {
                                    return null;
                                }

                                return extraRows[extraRows.Length - 1];
                            }

                            return Rows[Rows.Count - 1];
                        }

                        return extraRows[index - 1];
                    }
                }

                extraRows = GetPreListRows();
                if (extraRows != null)
                {
                    index = -1;
                    for (k = 0; k < extraRows.Length; k++)
                    {
                        if (object.ReferenceEquals(extraRows[k], child))
                        {
                            index = k;
                            break;
                        }
                    }

                    if (index != -1 && index > 0)
                    {
                        return extraRows[index - 1];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Asks the parent for the previous row in its full child order; null at the top.
        /// </summary>
        public JanusRow PreviousSibling
        {
            get
            {
                if (ParentRow != null)
                {
                    return ParentRow.GetPreviousChild(this);
                }

                return null;
            }
        }

        /// <summary>
        /// Sets the value that RowManagerPosition and PositionOfChild report.
        /// </summary>
        internal void SetRowManagerPosition(int position) { rowManagerPosition = position; }

        public virtual int RowManagerPosition
        {
            get
            {
                return rowManagerPosition;
            }
        }

        /// <summary>
        /// The base row offers no new-row placement.
        /// </summary>
        public virtual JanusNewRowPosition NewRowPosition
        {
            get
            {
                return JanusNewRowPosition.None;
            }
        }

        /// <summary>
        /// Collects only already-loaded, visible data rows of the given table. Descendants of
        /// matching rows are included only when the table is in self-referencing hierarchical mode.
        /// </summary>
        public JanusRow[] GetLoadedDataRows(JanusTableBase table)
        {
            ArrayList rows;
            bool hierMode;
            JanusRow[] r;
            rows = new ArrayList();
            hierMode = false;
            IJanusTable tableObj;
            tableObj = table;
            if (tableObj.HierarchicalMode == HierarchicalMode.SelfReferencing)
            {
                hierMode = true;
            }

            CollectDataRows(table, rows, false, false, hierMode);
            r = new JanusRow[rows.Count];
            rows.CopyTo(r);
            return r;
        }

        /// <summary>
        /// Loads children as needed and returns visible data rows only, with child rows included.
        /// </summary>
        public JanusRow[] GetDataRows(JanusTableBase table)
        {
            return GetDataRows(table, false);
        }

        /// <summary>
        /// Shared helper that runs CollectDataRows and copies the result into a typed array.
        /// </summary>
        internal JanusRow[] GetDataRowsCore(JanusTableBase table, bool loadRows, bool includeHiddenRows, bool includeChildRows)
        {
            ArrayList list;
            JanusRow[] result;
            list = new ArrayList();
            CollectDataRows(table, list, loadRows, includeHiddenRows, includeChildRows);
            result = new JanusRow[list.Count];
            list.CopyTo(result);
            return result;
        }

        /// <summary>
        /// Loads children as needed and always includes child rows. When includeFilteredRows is
        /// true, rows whose Visible flag is off are also returned.
        /// </summary>
        public JanusRow[] GetDataRows(JanusTableBase table, bool includeFilteredRows)
        {
            ArrayList rows;
            JanusRow[] r;
            rows = new ArrayList();
            CollectDataRows(table, rows, true, includeFilteredRows, true);
            r = new JanusRow[rows.Count];
            rows.CopyTo(r);
            return r;
        }

        /// <summary>
        /// Starts from the loaded, visible rows and keeps those for which the condition's _Evaluate
        /// returns true, preserving their order. A null condition returns the rows unfiltered.
        /// </summary>
        private JanusRow[] GetDataRowsCore(JanusTableBase table, JanusConditionBase condition, bool includeChildRows)
        {
            JanusRow[] r;
            r = GetDataRowsCore(table, true, false, includeChildRows);
            if (condition == null)
            {
                return r;
            }

            int i;
            ArrayList rows;
            rows = new ArrayList();
            foreach (JanusRow row in r)
            {
                if (condition._Evaluate(row))
                {
                    rows.Add(row);
                }
            }

            r = new JanusRow[rows.Count];
            for (i = 0; i < rows.Count; i++)
            {
                r[i] = (JanusRow)rows[i];
            }

            return r;
        }

        public JanusRow[] GetDataRows(JanusTableBase table, JanusConditionBase condition)
        {
            return GetDataRowsCore(table, condition, true);
        }

        /// <summary>
        /// Hook that RefreshFilter calls after the children have been refreshed, so overrides see
        /// the children's updated state.
        /// </summary>
        internal void EvaluateVisibility()
        {
            OnEvaluateVisibility();
        }

        protected virtual void OnEvaluateVisibility()
        {
        }

        /// <summary>
        /// Works over this row's children, loading them only when loadRows is set. A hidden row is
        /// skipped together with its whole subtree unless includeHiddenRows is set. A JanusDataRow
        /// of the requested table is added. Its children are searched when its table reports itself
        /// as parent of the requested table, or when includeChildRows is set and its mode is not
        /// UseChildTables. Any other row, such as a group row or a row of another table, is never
        /// added, but its children are searched.
        /// </summary>
        private void CollectDataRows(JanusTableBase table, ArrayList list, bool loadRows, bool includeHiddenRows, bool includeChildRows)
        {
            JanusRowCollection rows;
            rows = null;
            if (loadRows)
            {
                rows = Rows;
            }
            else
            {
                rows = this.childRowCollection;
            }

            if (rows != null)
            {
                foreach (JanusRow row in rows)
                {
                    if (includeHiddenRows || row.Visible)
                    {
                        if (row is JanusDataRow && object.ReferenceEquals(row.Table, table))
                        {
                            list.Add(row);
                            if (row.Table.IsParentTableOf(table))
                            {
                                row.CollectDataRows(table, list, loadRows, includeHiddenRows, includeChildRows);
                            }
                            else if (row.JanusTable.HierarchicalMode != HierarchicalMode.UseChildTables)
                            {
                                if (includeChildRows)
                                {
                                    row.CollectDataRows(table, list, loadRows, includeHiddenRows, includeChildRows);
                                }
                            }
                        }
                        else
                        {
                            row.CollectDataRows(table, list, loadRows, includeHiddenRows, includeChildRows);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base passes the request to every child and loads them as needed; overrides decide
        /// what to expand.
        /// </summary>
        public virtual void ExpandGroups(JanusGroupBase group)
        {
            if (Rows != null)
            {
                foreach (JanusRow row in Rows)
                {
                    row.ExpandGroups(group);
                }
            }
        }

        /// <summary>
        /// Resolves the field to its DataMember and reads by name. A null field yields null.
        /// </summary>
        public virtual object GetValue(JanusFieldBase field)
        {
            if (field != null)
            {
                IJanusField janusField = field;
                return (GetValue(janusField.DataMember));
            }

            return null;
        }

        /// <summary>
        /// Reads the member from the data object through DataUtility. With no data object the
        /// result is null.
        /// </summary>
        public virtual object GetValue(string dataMember)
        {
            if (DataRow != null)
            {
                return DataUtility.GetPropertyValue(DataRow, null, dataMember);
            }

            return null;
        }

        /// <summary>
        /// The base row stores nothing; subclasses with data override these setters.
        /// </summary>
        public virtual void SetValue(JanusFieldBase field, object newValue)
        {
        }

        public virtual void SetValue(JanusFieldBase field, string dataMember, object newValue)
        {
        }

        /// <summary>
        /// Forwards with no field, so the member name alone identifies the value.
        /// </summary>
        public virtual void SetValue(string dataMember, object newValue)
        {
            SetValue(null, dataMember, newValue);
        }

        /// <summary>
        /// BeginEdit, EndEdit and CancelEdit act only when the data object implements
        /// IEditableObject, such as a DataRowView, and do nothing otherwise.
        /// </summary>
        public virtual void BeginEdit()
        {
            IEditableObject editable;
            editable = DataRow as IEditableObject;
            if (editable != null)
            {
                editable.BeginEdit();
            }
        }

        public virtual void EndEdit()
        {
            IEditableObject editable;
            editable = DataRow as IEditableObject;
            if (editable != null)
            {
                editable.EndEdit();
            }
        }

        public virtual void CancelEdit()
        {
            IEditableObject editable;
            editable = DataRow as IEditableObject;
            if (editable != null)
            {
                editable.CancelEdit();
            }
        }

        /// <summary>
        /// The base row cannot be deleted and Delete does nothing.
        /// </summary>
        public virtual bool CanDelete()
        {
            return false;
        }

        public virtual void Delete()
        {
        }

        /// <summary>
        /// The change starts at this row and travels up through OnRowChange.
        /// </summary>
        internal void RaiseRowChange(JanusRow row, RowChangeType change)
        {
            OnRowChange(row, change);
        }

        /// <summary>
        /// Each row passes the change to its parent unless that parent is loading, in which case
        /// the notice stops and no higher ancestor sees it. Changes made while a collection fills
        /// therefore stay local.
        /// </summary>
        protected virtual void OnRowChange(JanusRow row, RowChangeType change)
        {
            if (ParentRow != null && !ParentRow.IsLoading())
            {
                ParentRow.OnRowChange(row, change);
            }
        }

        /// <summary>
        /// False when no child collection exists. The check never creates the collection.
        /// </summary>
        public bool IsLoading()
        {
            return HasChildRowCollection && Rows.IsLoading();
        }

        /// <summary>
        /// Returns the full child order: pre rows, then Rows (loaded on demand), then post rows.
        /// </summary>
        public JanusRow[] GetChildRows()
        {
            JanusRow[] prorows, pstrows;
            ArrayList childRows;
            childRows = new ArrayList();
            prorows = GetPreListRows();
            if (prorows != null)
            {
                foreach (JanusRow row in prorows)
                {
                    childRows.Add(row);
                }
            }

            if (Rows != null)
            {
                foreach (JanusRow row in Rows)
                {
                    childRows.Add(row);
                }
            }

            pstrows = GetPostListRows();
            if (pstrows != null)
            {
                foreach (JanusRow row in pstrows)
                {
                    childRows.Add(row);
                }
            }

            var rows = new JanusRow[childRows.Count];
            childRows.CopyTo(rows);
            return rows;
        }

        /// <summary>
        /// Builds the flattened display list. A hidden row contributes nothing, not even its
        /// children. A virtual row is left out but its children still are considered. childRowsOnly
        /// drops only this row itself. Children are visited only when the row is expanded, in pre,
        /// Rows, post order, and every child is asked with childRowsOnly false.
        /// </summary>
        public virtual void FillList(System.Collections.Generic.List<JanusRow> list, bool childRowsOnly)
        {
            if (Visible)
            {
                if (!IsVirtualRow() && !childRowsOnly)
                {
                    list.Add(this);
                }

                if (Expanded)
                {
                    {
                        JanusRow[] o;
                        o = GetPreListRows();
                        if (o != null)
                        {
                            foreach (JanusRow r in o)
                            {
                                r.FillList(list, false);
                            }
                        }
                    }

                    {
                        JanusRowCollection c;
                        JanusRow[] o;
                        c = Rows;
                        foreach (JanusRow r in c)
                        {
                            r.FillList(list, false);
                        }

                        o = GetPostListRows();
                        if (o != null)
                        {
                            foreach (JanusRow r in o)
                            {
                                r.FillList(list, false);
                            }
                        }
                    }
                }
            }
        }

        // Total ---
        public object GetTotal(JanusGroupTotalBase groupTotal)
        {
            // The group total's field, aggregate function and condition are read through its
            // interface and passed on.
            IJanusGroupTotal janusGrpTotal;
            janusGrpTotal = groupTotal;
            return GetTotal((JanusFieldBase)janusGrpTotal.Field, janusGrpTotal.AggregateFunction, (JanusConditionBase)janusGrpTotal.Condition);
        }

        /// <summary>
        /// Same as the three-argument overload with no condition.
        /// </summary>
        public object GetTotal(JanusFieldBase field, AggregateFunction aggregateFunction)
        {
            return GetTotal(field, aggregateFunction, null);
        }

        /// <summary>
        /// A null field yields null. Rows are loaded, visible and filtered by the condition.
        /// Descendants of matching rows count only when the field's table aggregates all rows in
        /// self-referencing mode.
        /// </summary>
        public virtual object GetTotal(JanusFieldBase field, AggregateFunction aggregateFunction, JanusConditionBase condition)
        {
            bool includeChildRows;
            JanusRow[] rows;
            if (field == null)
            {
                return null;
            }

            IJanusField janusField = field;
            includeChildRows = janusField.Table.SelfReferencingSettings.AggregationMode == SelfReferencingAggregationMode.AllRows;
            rows = GetDataRowsCore((JanusTableBase)janusField.Table, condition, includeChildRows);
            return CalculateTotal(field, aggregateFunction, rows);
        }

        /// <summary>
        /// None yields null, and every function except Count needs a field. Count is the number of
        /// rows, null values included. Rows gathered by CollectDataRows are always JanusDataRow, so
        /// the casts below hold for them.
        /// </summary>
        internal static object CalculateTotal(JanusFieldBase field, AggregateFunction aggregateFunction, JanusRow[] rows)
        {
            object value;
            decimal sum;
            int count;
            object max;
            object min;
            double sumOfSquares, number, total;
            if (aggregateFunction == AggregateFunction.None)
            {
                return null;
            }

            if (field == null && aggregateFunction != AggregateFunction.Count)
            {
                return null;
            }

            value = null;
            sum = 0;
            count = 0;
            switch (aggregateFunction)
            {
                case AggregateFunction.Count:
                    return rows.Length;
                // Null values are skipped. The first non-null value seeds the result and later
                // values replace it when _compareValues ranks them higher. If every value is null,
                // the result is null.
                case AggregateFunction.Max:
                    max = null;
                    foreach (JanusRow item in rows)
                    {
                        JanusDataRow row;
                        row = (JanusDataRow)item;
                        value = field._getValue(row);
                        if (!DataUtility.IsNull(value))
                        {
                            if (max == null)
                            {
                                max = value;
                            }
                            else if (field._compareValues(max, value) < 0)
                            {
                                max = value;
                            }
                        }
                    }

                    return max;
                // Mirror of Max: null values are skipped and a later value replaces the minimum
                // when it compares lower.
                case AggregateFunction.Min:
                    min = null;
                    foreach (JanusRow item in rows)
                    {
                        JanusDataRow row;
                        row = (JanusDataRow)item;
                        value = field._getValue(row);
                        if (!DataUtility.IsNull(value))
                        {
                            if (min == null)
                            {
                                min = value;
                            }
                            else if (field._compareValues(min, value) > 0)
                            {
                                min = value;
                            }
                        }
                    }

                    return min;
                // Only numeric values count; they are summed as decimal and divided as double.
                // Example: 2, null, 4 gives 6 / 2 = 3.0. With no numeric values the result is
                // null.
                case AggregateFunction.Average:
                    foreach (JanusRow item in rows)
                    {
                        JanusDataRow row;
                        row = (JanusDataRow)item;
                        value = field._getValue(row);
                        if (DataUtility.IsNumeric(value))
                        {
                            sum = sum + Convert.ToDecimal(value);
                            count += 1;
                        }
                    }

                    if (count > 0)
                    {
                        return Convert.ToDouble(sum) / count;
                    }

                    return null;
                // Non-numeric values are ignored, and an empty set gives decimal 0 rather than
                // null.
                case AggregateFunction.Sum:
                    foreach (JanusRow item in rows)
                    {
                        value = field._getValue(item);
                        if (DataUtility.IsNumeric(value))
                        {
                            sum += Convert.ToDecimal(value);
                        }
                    }

                    return sum;
                // Counts the values that are not null, unlike Count, which counts rows.
                case AggregateFunction.ValueCount:
                    foreach (JanusRow item in rows)
                    {
                        JanusDataRow row;
                        row = (JanusDataRow)item;
                        value = field._getValue(row);
                        if (!DataUtility.IsNull(value))
                        {
                            count += 1;
                        }
                    }

                    return count;
                // Sample standard deviation: the square root of (n·Σx² − (Σx)²) / (n·(n−1)) over
                // the numeric values. Example: for 2, 4 and 6, n=3, Σx=12 and Σx²=56, giving
                // (168−144)/6 = 4, so the result is 2. Fewer than two numeric values yield null.
                case AggregateFunction.StdDeviation:
                    sumOfSquares = 0;
                    total = 0;
                    foreach (JanusRow item in rows)
                    {
                        value = field._getValue(item);
                        if (DataUtility.IsNumeric(value))
                        {
                            number = Convert.ToDouble(value);
                            total = total + number;
                            sumOfSquares = sumOfSquares + number * number;
                            count += 1;
                        }
                    }

                    if (count > 1)
                    {
                        return System.Math.Sqrt((count * sumOfSquares - total * total) / (count * (count - 1)));
                    }

                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// When this row's table is the filtered one and is self-referencing, children are loaded
        /// and refreshed. When it is the filtered one but not self-referencing, only already-loaded
        /// children are refreshed. When it is a parent of the filtered table, children are loaded
        /// only if that table filters parent rows or the children already exist. EvaluateVisibility
        /// always runs last, after the children, so visibility is settled from the bottom up.
        /// </summary>
        public virtual void RefreshFilter(JanusTableBase table)
        {
            if (object.ReferenceEquals(Table, table) && Table.IsSelfReferencingTable)
            {
                LoadChildRows();
                if (childRowCollection != null)
                {
                    foreach (JanusRow r in Rows)
                    {
                        r.RefreshFilter(table);
                    }
                }
            }
            else if (object.ReferenceEquals(Table, table))
            {
                if (childRowCollection != null)
                {
                    foreach (JanusRow r in Rows)
                    {
                        r.RefreshFilter(table);
                    }
                }
            }
            else if (!object.ReferenceEquals(Table, table) && Table.IsParentTableOf(table))
            {
                IJanusTable janusTable = table;
                if (janusTable.FilterParentRows || childRowCollection != null)
                {
                    LoadChildRows();
                    if (childRowCollection != null)
                    {
                        foreach (JanusRow r in Rows)
                        {
                            r.RefreshFilter(table);
                        }
                    }
                }
            }

            EvaluateVisibility();
        }

        /// <summary>
        /// Walks up the parent chain recursively; a row with no parent is its own root.
        /// </summary>
        public JanusRow RootRow
        {
            get
            {
                if (ParentRow != null)
                {
                    return ParentRow.RootRow;
                }

                return this;
            }
        }

        /// <summary>
        /// Stored for callers only; this class never reads it.
        /// </summary>
        public object ExternalData
        {
            get
            {
                return externalData;
            }

            set
            {
                externalData = value;
            }
        }

        /// <summary>
        /// The base only passes the request through loaded children; subclasses collapse
        /// themselves.
        /// </summary>
        public virtual void CollapseDataRows(JanusTableBase table)
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow r in childRowCollection)
                {
                    r.CollapseDataRows(table);
                }
            }
        }

        /// <summary>
        /// Does nothing for rows of a leaf table. Otherwise the row expands itself without raising
        /// ExpandedChanged. The manager may still refuse. Descent stops at a row of the target
        /// table unless that table is self-referencing or the row is a JanusTableRow. Otherwise
        /// children are loaded and expanded recursively.
        /// </summary>
        public virtual void ExpandDataRows(JanusTableBase table)
        {
            if (Table.IsLeafTable())
            {
                return;
            }

            suppressExpandedChange = true;
            Expanded = true;
            suppressExpandedChange = false;
            if (object.ReferenceEquals(table, Table) && !Table.IsSelfReferencingTable && !(this is JanusTableRow))
            {
                return;
            }

            if (Rows != null)
            {
                foreach (JanusRow r in childRowCollection)
                {
                    r.ExpandDataRows(table);
                }
            }
        }

        /// <summary>
        /// The base row has no record position.
        /// </summary>
        public virtual int RecordPosition
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Raw checked flag. It is virtual so subclasses can keep the flag elsewhere.
        /// </summary>
        public virtual bool IsCheckedCore
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;
            }
        }

        /// <summary>
        /// Under CheckChildRows the value is true only when CheckedState is Checked, so a Mixed row
        /// reads false. The setter always stores the row's own flag. Under CheckChildRows it also
        /// pushes the value to visible children, which cascade further; hidden children keep their
        /// state.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                if (CheckedDependsOnChild())
                {
                    return CheckedState == CheckedState.Checked;
                }
                else
                {
                    return IsCheckedCore;
                }
            }

            set
            {
                IsCheckedCore = value;
                if (CheckedDependsOnChild() && Rows != null)
                {
                    foreach (JanusRow dr in Rows)
                    {
                        if (dr.Visible)
                        {
                            dr.IsChecked = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns this row or its nearest JanusTableRow ancestor, or null when there is none.
        /// </summary>
        internal JanusTableRow GetTableRow()
        {
            JanusRow t;
            t = this;
            while (t != null)
            {
                if (t is JanusTableRow)
                {
                    break;
                }

                t = t.ParentRow;
            }

            return (JanusTableRow)t;
        }

        internal void CollapseGroupRows(JanusGroupBase group) { CollapseGroupRowsCore(group); }

        /// <summary>
        /// The base only recurses through loaded children; group rows override this to collapse
        /// themselves.
        /// </summary>
        protected virtual void CollapseGroupRowsCore(JanusGroupBase group)
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow row in childRowCollection)
                {
                    row.CollapseGroupRowsCore(group);
                }
            }
        }

        internal void ExpandGroupRows(JanusGroupBase group) { ExpandGroupRowsCore(group); }

        /// <summary>
        /// The base only recurses through loaded children; group rows override this to expand
        /// themselves.
        /// </summary>
        protected virtual void ExpandGroupRowsCore(JanusGroupBase group)
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow row in childRowCollection)
                {
                    row.ExpandGroupRowsCore(group);
                }
            }
        }

        /// <summary>
        /// A row that cannot have children reports false. An unloaded row reports true without
        /// loading, which avoids loading just to answer. For loaded table rows, only a child table
        /// row whose table is not a leaf counts, and only if it has children or pre/post rows. For
        /// any other collection, one visible child is enough.
        /// </summary>
        public bool HasChildren()
        {
            JanusRow[] childRows;
            if (CanHaveChildren())
            {
                if (ChildrenLoaded)
                {
                    if (Rows.RowCollectionType == RowCollectionType.TableRows)
                    {
                        foreach (JanusRow r in Rows)
                        {
                            if (!r.Table.IsLeafTable())
                            {
                                if (r.HasChildren())
                                {
                                    return true;
                                }
                                else
                                {
                                    childRows = r.GetPreListRows();
                                    if (childRows != null && childRows.Length > 0)
                                    {
                                        return true;
                                    }

                                    childRows = r.GetPostListRows();
                                    if (childRows != null && childRows.Length > 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                        return false;
                    }
                    else
                    {
                        foreach (JanusRow r in Rows)
                        {
                            if (r.Visible)
                            {
                                return true;
                            }
                        }

                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// With no collection, or no visible children, the row's own flag decides. Otherwise the
        /// first visible child's state is the candidate, and any visible child that differs makes
        /// the result Mixed. Example: visible Checked and Checked with a hidden Unchecked gives
        /// Checked; visible Checked and Unchecked gives Mixed. Reading Rows can load children.
        /// </summary>
        private CheckedState GetChildCheckedState()
        {
            if (Rows != null)
            {
                if (Rows.VisibleCount == 0)
                {
                    if (IsCheckedCore)
                    {
                        return CheckedState.Checked;
                    }
                    else
                    {
                        return CheckedState.Unchecked;
                    }
                }

                var result = CheckedState.Mixed;
                bool first = false;
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (childRowCollection[i].Visible)
                    {
                        CheckedState current = childRowCollection[i].CheckedState;
                        if (first)
                        {
                            if (current != result)
                            {
                                return CheckedState.Mixed;
                            }
                        }
                        else
                        {
                            first = true;
                            result = current;
                        }
                    }
                }

                return result;
            }
            else
            {
                if (IsCheckedCore)
                {
                    return CheckedState.Checked;
                }
                else
                {
                    return CheckedState.Unchecked;
                }
            }
        }

        /// <summary>
        /// Checked state comes from the children only when a manager exists and its behaviour is
        /// CheckChildRows.
        /// </summary>
        protected virtual bool CheckedDependsOnChild()
        {
            DataSourceManager manager;
            manager = DataSourceManager;
            if (manager != null && manager.CheckedBehavior == CheckedBehavior.CheckChildRows)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores state onto rows that already exist.
        /// </summary>
        internal void LoadTreeCacheLight(DataSourceManager manager, JanusRowCache cacheRow)
        {
            LoadTreeCacheLightCore(manager, cacheRow);
        }

        /// <summary>
        /// Expansion and visibility are written straight to the fields, so no change events or
        /// vetoes occur. Children are loaded as usual and synchronized from the cache. IsChecked is
        /// set last through its setter, so under CheckChildRows this row's saved value is pushed
        /// onto the visible children just synchronized.
        /// </summary>
        protected virtual void LoadTreeCacheLightCore(DataSourceManager manager, JanusRowCache cacheRow)
        {
            expanded = cacheRow.Expanded();
            visible = cacheRow.Visible();
            if (cacheRow.ChildRows != null)
            {
                JanusRowCollection childRows;
                childRows = Rows;
                if (childRows != null)
                {
                    childRows.SynchronizeRowsFromValues(manager, cacheRow.ChildRows);
                }
            }

            IsChecked = cacheRow.Checked();
        }

        internal void LoadTreeCacheRows(DataSourceManager manager, JanusRowCache cacheRow, object[] dataRowReferences)
        {
            LoadTreeCacheRowsCore(manager, cacheRow, dataRowReferences);
        }

        /// <summary>
        /// When true, a cache restore also applies the saved expansion and visibility.
        /// </summary>
        protected virtual bool IsTreeRow
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// When true, a cache restore also applies the saved checked flag.
        /// </summary>
        protected virtual bool LoadIsChecked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Saved fields are written directly, bypassing events. Retrieval is switched off so that
        /// reading Rows creates the collection without fetching rows. Custom group rows are then
        /// cleared and the rows rebuilt from the cache and the data row references, after which
        /// retrieval is switched back on. If the collection already existed, the switch has no
        /// effect.
        /// </summary>
        protected virtual void LoadTreeCacheRowsCore(DataSourceManager manager, JanusRowCache cacheRow, object[] dataRowReferences)
        {
            if (IsTreeRow)
            {
                expanded = cacheRow.Expanded();
                visible = cacheRow.Visible();
            }

            if (LoadIsChecked)
            {
                isChecked = cacheRow.Checked();
            }

            RetrieveChildRowsOnLoad = false;
            if (cacheRow.ChildRows != null)
            {
                JanusRowCollection childRows;
                childRows = Rows;
                if (childRows != null && childRows.RowCollectionType == RowCollectionType.CustomGroupRows)
                {
                    childRows.Clear();
                }

                if (childRows != null)
                {
                    childRows.SynchronizeRowsFromValues(manager, cacheRow.ChildRows, dataRowReferences);
                }
            }

            RetrieveChildRowsOnLoad = true;
        }

        /// <summary>
        /// Index of this row's entry in the last cache list, or -1 if it was never cached.
        /// </summary>
        internal int CacheIndex
        {
            get
            {
                return cacheIndex;
            }
        }

        /// <summary>
        /// Writes the row before its children, so the list is in pre-order and each parent's index
        /// is lower than its children's. Example: root 0, its first child 1, that child's child 2,
        /// root's second child 3.
        /// </summary>
        internal void CacheRow(DataSourceManager manager, System.Collections.Generic.List<JanusRowCache> list)
        {
            CacheRowCore(manager, list);
            CacheChildRowsCore(manager, list);
        }

        /// <summary>
        /// The entry is given list.Count, which is the position it takes once added, and the row
        /// keeps that value as its cache index.
        /// </summary>
        protected virtual void CacheRowCore(DataSourceManager manager, System.Collections.Generic.List<JanusRowCache> list)
        {
            JanusRowCache cache;
            cache = manager.CreateRowCache(this);
            cache.Guid(list.Count);
            cacheIndex = cache.Guid();
            list.Add(cache);
        }

        /// <summary>
        /// Only loaded children are written, so unloaded subtrees are absent from the cache.
        /// </summary>
        protected virtual void CacheChildRowsCore(DataSourceManager manager, System.Collections.Generic.List<JanusRowCache> list)
        {
            if (childRowCollection != null)
            {
                foreach (JanusRow r in Rows)
                {
                    r.CacheRow(manager, list);
                }
            }
        }

        /// <summary>
        /// Under CheckChildRows the state is derived from the visible children; otherwise it comes
        /// from the row's own flag.
        /// </summary>
        public CheckedState CheckedState
        {
            get
            {
                if (CheckedDependsOnChild())
                {
                    return GetChildCheckedState();
                }
                else if (IsCheckedCore)
                {
                    return CheckedState.Checked;
                }
                else
                {
                    return CheckedState.Unchecked;
                }
            }

            // An unchanged value or Mixed is ignored, since Mixed can only be derived. Otherwise
            // the own flag is set and the value is pushed to every child, hidden ones included
            // (unlike IsChecked), loading children as needed.
            set
            {
                if (CheckedState != value)
                {
                    if (value == CheckedState.Mixed)
                    {
                        return;
                    }

                    if (value == CheckedState.Checked)
                    {
                        IsCheckedCore = true;
                    }
                    else
                    {
                        IsCheckedCore = false;
                    }

                    if (Rows != null)
                    {
                        foreach (JanusRow r in Rows)
                        {
                            r.CheckedState = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loaded on first read. A null result is recomputed on later reads, and the setter
        /// replaces the keys outright.
        /// </summary>
        public object[] DataRowKeys
        {
            get
            {
                if (dataRowKeys == null)
                {
                    LoadDataRowKeys();
                }

                return dataRowKeys;
            }

            set
            {
                dataRowKeys = value;
            }
        }

        /// <summary>
        /// Needs a table with key members and a data object; otherwise the keys are null, as they
        /// are when the key member list is empty. A JanusRowCache data object supplies its own
        /// keys. Otherwise one value is read per key member, in the same order. A member with a
        /// matching field is read through that field, and any other member by name. Example: two
        /// key members give a two-element array.
        /// </summary>
        private void LoadDataRowKeys()
        {
            int i;
            if (Table != null && JanusTable.DataKeyMembers != null && DataRow != null)
            {
                string[] keyMembers;
                keyMembers = JanusTable.DataKeyMembers;
                if (keyMembers.Length > 0)
                {
                    if (DataRow is JanusRowCache)
                    {
                        dataRowKeys = ((JanusRowCache)DataRow).DataRowKeys;
                        return;
                    }

                    dataRowKeys = new object[keyMembers.Length];
                    for (i = 0; i <= keyMembers.Length - 1; i++)
                    {
                        JanusFieldBase f;
                        f = Table.GetFieldByDataMember(keyMembers[i]);
                        if (f == null)
                        {
                            dataRowKeys[i] = GetValue(keyMembers[i]);
                        }
                        else
                        {
                            dataRowKeys[i] = GetValue(f);
                        }
                    }
                }
                else
                {
                    dataRowKeys = null;
                }
            }
            else
            {
                dataRowKeys = null;
            }
        }

        /// <summary>
        /// Stored for callers only; this class never reads it.
        /// </summary>
        public object AccessibilityTag
        {
            get
            {
                return accessibilityTag;
            }

            set
            {
                accessibilityTag = value;
            }
        }
    }
}
