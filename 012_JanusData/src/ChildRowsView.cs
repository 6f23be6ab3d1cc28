/*
 * Presents the child rows of one parent row as a read-only, bindable list of DataRowView objects,
 * so that a grid can show a master-detail level. Each item is held as a ChildRowManager, and the
 * list is kept sorted by the elements' own comparison. ChildViewManager drives the list: Load,
 * then AddRow for each row, then EndLoad fills it in bulk, while later AddRow and RemoveRow calls
 * keep it current and raise ListChanged. AddNew and the Allow flags follow the relation's child
 * table, and after Dispose the view is detached from its manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Data;

namespace Janus.Data
{
    internal class ChildRowsView : IBindingList, ITypedList
    {
        private DataRowView _parentRow;
        private ArrayList _rows;
        private ChildViewManager _sp;
        /// <summary>
        /// The parent's underlying DataRow, captured once at construction; it stays set after
        /// Dispose even though _parentRow is cleared.
        /// </summary>
        private object _parentRowValue;
        /// <summary>
        /// Parent key values that Match compares against; while null, Match always returns false.
        /// </summary>
        internal object[] parentColumnValues;
        /// <summary>
        /// Set by Dispose so that a second Dispose returns at once and ICollection.Count throws.
        /// </summary>
        private bool _isFree;
        private event ListChangedEventHandler _listChanged;
        /// <summary>
        /// True between Load and EndLoad; while set, AddRow appends without searching or raising
        /// events.
        /// </summary>
        private bool _firstLoad;

        internal ChildRowsView(ChildViewManager manager, DataRowView parentRow)
        {
            this._parentRow = parentRow;
            this._sp = manager;
            this._rows = new ArrayList();
            this._parentRowValue = parentRow.Row;
        }

        /// <summary>
        /// Returns true only when both arrays are non-null, have the same length and each element
        /// Equals its counterpart at the same position. For example, {1, "A"} against {1, "A"} is
        /// true, but {1} against {1, "A"} is false.
        /// </summary>
        internal bool Match(object[] parentColumnValues)
        {
            if (this.parentColumnValues == null)
                return false;
            if (parentColumnValues == null)
                return false;
            if (this.parentColumnValues.Length != parentColumnValues.Length)
                return false;
            int argCount = this.parentColumnValues.Length;
            for (int ctr = 0; ctr < argCount; ctr++)
            {
                if (this.parentColumnValues[ctr].Equals(parentColumnValues[ctr]) == false)
                    return false;
            }
            return true;
        }

        internal DataRowView ParentRow
        {
            get { return this._parentRow; }
        }

        internal object ParentRowValue
        {
            get { return this._parentRowValue; }
        }

        /// <summary>
        /// Detaches every child row manager and asks the ChildViewManager to drop this view, then
        /// releases the references. The managers are detached first because _rows is cleared and
        /// nulled afterwards.
        /// </summary>
        internal void Dispose()
        {
            if (this._isFree)
                return;
            foreach (ChildRowManager row in this._rows)
            {
                row.ParentRowManager = null;
            }
            this._sp.RemoveParentRowManager(this);
            this._parentRow = null;
            this._rows.Clear();
            this._rows = null;
            this._sp = null;
            this._isFree = true;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside 0..Count-1; the IList indexer
        /// passes that null through.
        /// </summary>
        internal DataRowView this[int recIndex]
        {
            get
            {
                if (recIndex >= 0 && recIndex < this._rows.Count)
                    return ((ChildRowManager)this._rows[recIndex]).RowView;
                return null;
            }
        }

        /// <summary>
        /// Outside a bulk load, the row is placed at its sorted position with a single ItemAdded
        /// event. If an equal-comparing row is already present, BinarySearch returns a non-negative
        /// index and nothing is inserted or raised, although ParentRowManager is still set.
        /// </summary>
        internal void AddRow(ChildRowManager row)
        {
            row.ParentRowManager = this;
            if (!this._firstLoad)
            {
                int newListIndex = this._rows.BinarySearch(row);
                if (newListIndex < 0)
                {
                    // BinarySearch returns the bitwise complement of the insertion point, so
                    // negating and subtracting one recovers it: -3 becomes 3, then 2, and the row
                    // goes in at index 2.
                    newListIndex = -newListIndex;
                    --newListIndex;
                    this._rows.Insert(newListIndex, row);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, newListIndex, -1));
                }
            }
            else
            {
                this._rows.Add(row);
            }
        }

        /// <summary>
        /// Acts only when this view owns the row. The ItemDeleted event reports the position the
        /// row held before removal.
        /// </summary>
        internal void RemoveRow(ChildRowManager row)
        {
            if (row.ParentRowManager == this)
            {
                row.ParentRowManager = null;
                int oldListIndex = this._rows.IndexOf(row);
                this._rows.RemoveAt(oldListIndex);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, oldListIndex, -1));
            }
        }

        /// <summary>
        /// Compares this view's parent key values with the other row's child key values, column by
        /// column, and the first non-zero result decides. The culture comes from the data source
        /// manager, and the negation of the child table's CaseSensitive setting is passed to the
        /// comparison.
        /// </summary>
        internal int CompareTo(DataRowView other)
        {
            if(this._sp != null)
            {
                DataRelation rel = this._sp.Relation;
                for(int i = 0; i < rel.ParentColumns.Length; i++)
                {
                    int cmp = DataUtility.Compare(this._sp._dataSourceManager.CurrentCulture, this._parentRow[rel.ParentColumns[i].ColumnName], other[rel.ChildColumns[i].ColumnName], null, !rel.ChildTable.CaseSensitive, false);
                    if (cmp != 0)
                        return cmp;
                }
                return 0;
            }
            // A detached view, with no manager, sorts after every row.
            return 1;
        }

        internal int CompareTo(ChildRowManager rV)
        {
            return CompareTo(rV.RowView);
        }

        internal void CreateNewRow(object newRow)
        {
            this._sp.EndRowEdit((DataRowView)newRow);
        }

        #region IEnumerable Members

        /// <summary>
        /// Yields each manager's RowView, so consumers see DataRowView items in the list's sorted
        /// order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (ChildRowManager row in this._rows)
                yield return row.RowView;
        }

        #endregion

        #region ICollection Members

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            this._rows.CopyTo(array, index);
        }

        /// <summary>
        /// Throws once the view has been disposed, so a binding that still holds a freed view fails
        /// here.
        /// </summary>
        int System.Collections.ICollection.Count
        {
            get
            {
                if (this._isFree)
                    throw new Exception("The MasterChildPair has already been disposed.\r\nChild DataSet's value is invalid.");
                return this._rows.Count;
            }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return this._rows.SyncRoot; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return this._rows.IsSynchronized; }
        }

        #endregion

        #region IList Members

        int System.Collections.IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void System.Collections.IList.Clear()
        {
            throw new NotSupportedException();
        }

        bool System.Collections.IList.Contains(object value)
        {
            return ((System.Collections.IList)this).IndexOf(value) >= 0;
        }

        /// <summary>
        /// Linear search by RowView equality, because _rows holds managers and not the views that
        /// callers pass in.
        /// </summary>
        int System.Collections.IList.IndexOf(object value)
        {
            for (int i = 0; i < this._rows.Count; i++)
            {
                if (object.Equals(((ChildRowManager)this._rows[i]).RowView, value))
                    return i;
            }
            return -1;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return true; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return true; }
        }

        void System.Collections.IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The list is read-only for Add, Insert and Remove, but RemoveAt deletes the underlying
        /// row through its manager.
        /// </summary>
        void System.Collections.IList.RemoveAt(int index)
        {
            ((ChildRowManager)this._rows[index]).Delete();
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IBindingList Members

        void System.ComponentModel.IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Creates the row on the child table's default view and copies the parent key values into
        /// the matching child columns, so that the new row belongs to this parent. It throws
        /// InvalidOperationException once the view has been disposed.
        /// </summary>
        object System.ComponentModel.IBindingList.AddNew()
        {
            if(this._sp != null)
            {
                DataRowView m = this._sp.Relation.ChildTable.DefaultView.AddNew();
                // ParentColumns[i] pairs with ChildColumns[i], as in CompareTo.
                for (int i = 0; i < this._sp.Relation.ParentColumns.Length; i++)
                {
                    m[this._sp.Relation.ChildColumns[i].ColumnName] = this._parentRow[this._sp.Relation.ParentColumns[i].ColumnName];
                }
                return m;
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// AllowEdit, AllowNew and AllowRemove report false after Dispose; otherwise they mirror
        /// the child table's DefaultView.
        /// </summary>
        bool System.ComponentModel.IBindingList.AllowEdit
        {
            get { return this._sp == null ? false : this._sp.Relation.ChildTable.DefaultView.AllowEdit; }
        }

        bool System.ComponentModel.IBindingList.AllowNew
        {
            get { return this._sp == null ? false : this._sp.Relation.ChildTable.DefaultView.AllowNew; }
        }

        bool System.ComponentModel.IBindingList.AllowRemove
        {
            get { return this._sp == null ? false : this._sp.Relation.ChildTable.DefaultView.AllowDelete; }
        }

        void System.ComponentModel.IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        int System.ComponentModel.IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        bool System.ComponentModel.IBindingList.IsSorted
        {
            get { return false; }
        }

        event ListChangedEventHandler System.ComponentModel.IBindingList.ListChanged
        {
            add
            {
                this._listChanged += value;
            }
            remove
            {
                this._listChanged -= value;
            }
        }

        void System.ComponentModel.IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void System.ComponentModel.IBindingList.RemoveSort()
        {
            throw new NotSupportedException();
        }

        ListSortDirection System.ComponentModel.IBindingList.SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        PropertyDescriptor System.ComponentModel.IBindingList.SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        bool System.ComponentModel.IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool System.ComponentModel.IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool System.ComponentModel.IBindingList.SupportsSorting
        {
            get { return false; }
        }

        #endregion

        private void OnListChanged(ListChangedEventArgs ev)
        {
            if (this._listChanged != null)
            {
                this._listChanged(this, ev);
            }
        }

        /// <summary>
        /// Raises ItemChanged at the row's current position; if the row is not in the list, the
        /// event carries -1.
        /// </summary>
        internal void RowChanged(ChildRowManager parentRow)
        {
            int oldListIndex = this._rows.IndexOf(parentRow);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, oldListIndex, -1));
        }

        /// <summary>
        /// Starts a bulk load. Until EndLoad, AddRow only appends, so the rows are sorted once
        /// instead of being searched for one by one.
        /// </summary>
        internal void Load(bool clear)
        {
            this._firstLoad = true;
            if (clear)
                this._rows.Clear();
        }

        /// <summary>
        /// Must follow Load. It sorts the appended rows, leaves bulk mode and replaces the
        /// individual add events with a single Reset.
        /// </summary>
        internal void EndLoad()
        {
            this._rows.Sort();
            this._firstLoad = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        #region ITypedList Members

        /// <summary>
        /// Column descriptors come from the child table's default view, so bound controls see the
        /// child columns.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] accessors)
        {
            return ((ITypedList)this._sp.Relation.ChildTable.DefaultView).GetItemProperties(accessors);
        }

        string ITypedList.GetListName(PropertyDescriptor[] accessors)
        {
            return "";
        }

        #endregion
    }
}
