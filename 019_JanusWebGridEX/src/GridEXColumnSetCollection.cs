/*
 * Holds the column sets of one GridEXTable and keeps each set's index (its slot in the list) and
 * position (its display order) numbered 0..Count-1 as sets are added, removed or replaced. A
 * sorted copy of the sets and the first and last visible positions are built lazily and cached,
 * and RESET or UpdateKeys drops them after changes. Initialize walks the sets in position order
 * and gives every column of the table a sequential kt number. The collection also writes and reads
 * itself as an XML layout and as ASP.NET view state. While tracking, removals and clears set a
 * dirty flag, which decides whether view state saves a full list or only the changed entries.
 */
namespace Janus.Web.GridEX
{
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Web.GridEX.Design;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Web.UI;

    public class GridEXColumnSetCollection : System.Collections.CollectionBase, IGridEXColumnSetCollectionDesigner, IJanusXmlLayoutsSupport, IStateManager
    {
    	/// <summary>
    	/// This layout property returns null, like Identifier below.
    	/// </summary>
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        // Fields
        private bool tracking;
        /// <summary>
        /// Set by Remove and OnClearComplete while tracking. It makes SaveViewState write every
        /// set's state instead of only the changed ones, so lost sets carry over to the next
        /// request.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// A lazily built copy of the sets, sorted with ColumnSetPositionComparer. Null means
        /// PRIVGETITEMS must rebuild it on its next call.
        /// </summary>
        private System.Array _items;
        /// <summary>
        /// Boxed caches of the first and last visible positions. Null means not yet computed, and
        /// -1 means no set is visible with a non-negative position.
        /// </summary>
        private object firstVisiblePosition;
        private object lastVisiblePosition;
        /// <summary>
        /// The owning table, set to null by CLEANUP.
        /// </summary>
        internal GridEXTable table;

        // Methods
        internal GridEXColumnSetCollection(GridEXTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// Disposes every set and detaches the table, so Table returns null afterwards.
        /// </summary>
        internal void CLEANUP()
        {
            for (int i = 0; i < List.Count; i++)
            {
                GridEXColumnSet columnSet = (GridEXColumnSet) List[i];
                columnSet.DisposeInternal();
                columnSet = null;
            }
            table = null;
        }

        /// <summary>
        /// Returns the cached sorted array and builds it on first use. The visible-position scans
        /// call this before reading _items directly, so the field is always built before they index
        /// into it.
        /// </summary>
        internal System.Array PRIVGETITEMS()
        {
            if (_items == null)
            {
                ColumnSetPositionComparer comparer = new ColumnSetPositionComparer();
                _items = System.Array.CreateInstance(typeof(GridEXColumnSet), List.Count);
                InnerList.CopyTo(_items);
                System.Array.Sort(_items, comparer);
            }
            return _items;
        }

        /// <summary>
        /// Scans the sorted copy from the front and takes the first set that is visible and has a
        /// non-negative position. If the sorted copy holds sets with (Visible, Position) of
        /// (false,0), (true,1), (true,2), the result is 1. The result stays cached until Add or
        /// UpdateKeys clears it.
        /// </summary>
        internal int PRIVGETPOSFIRSTVISIBLE()
        {
            if (firstVisiblePosition == null)
            {
                GridEXColumnSet set = null;
                int num = PRIVGETITEMS().Length;
                for (int i = 0; i < num; i++)
                {
                    set = (GridEXColumnSet) _items.GetValue(i);
                    if (set.Visible && (set.Position >= 0))
                    {
                        firstVisiblePosition = set.Position;
                        return (int) firstVisiblePosition;
                    }
                }
                firstVisiblePosition = -1;
            }
            return (int) firstVisiblePosition;
        }

        /// <summary>
        /// Works like PRIVGETPOSFIRSTVISIBLE but scans from the back. For the same three sets it
        /// returns 2, and it returns -1 when no set qualifies.
        /// </summary>
        internal int PRIVGETPOSLASTVISIBLE()
        {
            if (lastVisiblePosition == null)
            {
                GridEXColumnSet set = null;
                int length = PRIVGETITEMS().Length;
                for (int i = length - 1; i >= 0; i--)
                {
                    set = (GridEXColumnSet) _items.GetValue(i);
                    if (set.Visible && (set.Position >= 0))
                    {
                        lastVisiblePosition = set.Position;
                        return (int) lastVisiblePosition;
                    }
                }
                lastVisiblePosition = -1;
            }
            return (int) lastVisiblePosition;
        }

        /// <summary>
        /// Counts visible sets in list order without caching and ignores Position, so a visible set
        /// with a negative position still counts.
        /// </summary>
        internal int PRIVGETNUMVISIBLECOLUMNSETS()
        {
            int num = 0;
            foreach (GridEXColumnSet set in List)
            {
                if (set.Visible)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Renumbers each set's index to match its list slot. It then drops the sorted copy and
        /// both visible-position caches, because all of them depend on the list's contents.
        /// </summary>
        private void UpdateKeys()
        {
            GridEXColumnSet set = null;
            for (int i = 0; i < Count; i++)
            {
                set = this[i];
                set.SetIndex(i);
            }
            if (_items != null)
            {
                System.Array.Clear(_items, 0, _items.Length);
                _items = null;
            }
            firstVisiblePosition = null;
            lastVisiblePosition = null;
        }

        /// <summary>
        /// Gives each column of the table a sequential kt number that follows the layout of the
        /// column sets. Columns that are not placed in any set keep -1.
        /// </summary>
        internal void Initialize()
        {
            if (table != null)
            {
                // Sets are placed by Position, so positions must be unique and lie within
                // 0..Count-1. A position outside that range throws IndexOutOfRangeException. A
                // duplicate position leaves a null gap, which the loops below skip.
                GridEXColumnSet[] setArray = new GridEXColumnSet[Count];
                for (int i = 0; i < Count; i++)
                {
                    GridEXColumnSet set = this[i];
                    setArray[set.Position] = set;
                }
                GridEXColumnCollection columns = table.Columns;
                // Every column is reset first. The kt == -1 test below then numbers a column that
                // sits in several cells only at its first occurrence.
                foreach (GridEXColumn column in columns)
                {
                    column.kt = -1;
                }
                int num2 = 0;
                // Without a grid, no numbering happens and every column keeps -1.
                if ((table != null) && (this.GRIDEXPROTECTED() != null))
                {
                    // Row navigation numbers row by row across all sets. With set A at position 0
                    // and set B at position 1, two rows and one column each, the order is
                    // A[0,0]=0, B[0,0]=1, A[1,0]=2, B[1,0]=3.
                    if (this.GRIDEXPROTECTED().ColumnSetNavigation == ColumnSetNavigation.Row)
                    {
                        for (int j = 0; j < table.ColumnSetRowCount; j++)
                        {
                            for (int k = 0; k < Count; k++)
                            {
                                GridEXColumnSet set2 = setArray[k];
                                if (set2 != null)
                                {
                                    for (int m = 0; m < set2.ColumnCount; m++)
                                    {
                                        GridEXColumn column2 = set2[j, m];
                                        if ((column2 != null) && (column2.kt == -1))
                                        {
                                            column2.kt = num2;
                                            num2++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise each set is finished before the next begins. The same sets
                        // give A[0,0]=0, A[1,0]=1, B[0,0]=2, B[1,0]=3.
                        for (int n = 0; n < Count; n++)
                        {
                            GridEXColumnSet set3 = setArray[n];
                            for (int num7 = 0; (set3 != null) && (num7 < table.ColumnSetRowCount); num7++)
                            {
                                for (int num8 = 0; num8 < set3.ColumnCount; num8++)
                                {
                                    GridEXColumn column3 = set3[num7, num8];
                                    if ((column3 != null) && (column3.kt == -1))
                                    {
                                        column3.kt = num2;
                                        num2++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops only the sorted copy. Unlike UpdateKeys, it leaves the visible-position caches and
        /// the sets' indexes untouched.
        /// </summary>
        private void RESET()
        {
            if (_items != null)
            {
                System.Array.Clear(_items, 0, _items.Length);
                _items = null;
            }
        }

        /// <summary>
        /// Creates an empty set, appends it through Add(GridEXColumnSet) and returns it so the
        /// caller can fill it.
        /// </summary>
        public GridEXColumnSet Add()
        {
            GridEXColumnSet columnSet = new GridEXColumnSet();
            Add(columnSet);
            return columnSet;
        }

        public void Add(GridEXColumnSet columnSet)
        {
            if (columnSet == null)
            {
                throw new ArgumentNullException();
            }
            // A set can belong to only one collection. A set still attached elsewhere, or already
            // in this collection, is rejected and must be removed first.
            if (((IGridEXColumnSetDesigner) columnSet).ColumnSets != null)
            {
                throw new InvalidOperationException();
            }
            // InnerList is used here, so CollectionBase's insert hooks do not run. Ownership,
            // index and position are therefore set by hand, which puts the new set last in both
            // orders.
            InnerList.Add(columnSet);
            ((IGridEXColumnSetDesigner) columnSet).ColumnSets = this;
            columnSet.SetIndex(Count - 1);
            columnSet.Position = Count - 1;
            // While tracking, a set that is not yet tracking is marked dirty so its whole state
            // reaches view state, and then it starts tracking too.
            if (tracking)
            {
                if (!((IStateManager) columnSet).IsTrackingViewState)
                {
                    columnSet.SetDirty();
                }
                ((IStateManager) columnSet).TrackViewState();
            }
            // Appending changes the sorted order and may create a new first or last visible set,
            // so all three caches are dropped.
            RESET();
            firstVisiblePosition = null;
            lastVisiblePosition = null;
        }

        public void AddRange(GridEXColumnSet[] columnSets)
        {
            if (columnSets == null)
            {
                throw new ArgumentNullException("columnSet");
            }
            // Sets are added one at a time in array order. A null or already-owned element throws
            // from Add, and the elements before it stay added.
            foreach (GridEXColumnSet set in columnSets)
            {
                Add(set);
            }
        }

        /// <summary>
        /// Looks up by display position rather than list slot, using a linear search. A position
        /// inside 0..Count-1 that no set holds also throws ArgumentOutOfRangeException.
        /// </summary>
        public GridEXColumnSet GetColumnSetInPosition(int position)
        {
            if ((position < 0) || (position >= List.Count))
            {
                throw new ArgumentOutOfRangeException("position");
            }
            foreach (GridEXColumnSet set in List)
            {
                if (set.Position == position)
                {
                    return set;
                }
            }
            throw new ArgumentOutOfRangeException("position");
        }

        public void Remove(GridEXColumnSet columnSet)
        {
            if (columnSet == null)
            {
                throw new ArgumentNullException();
            }
            // Positions after the removed set are first lowered by one, so positions stay
            // contiguous. For example, removing position 1 from 0,1,2 leaves 0,1.
            DecrementPositionsAfter(columnSet.Position);
            columnSet.Clear();
            ((IGridEXColumnSetDesigner) columnSet).ColumnSets = null;
            // InnerList bypasses CollectionBase's remove hooks, so the dirty flag is set here by
            // hand while tracking. SaveViewState then writes the full list, and the next request
            // learns of the removal.
            InnerList.Remove(columnSet);
            if (tracking)
            {
                dirty = true;
            }
            // UpdateKeys renumbers the remaining sets' indexes to their new slots and clears all
            // caches.
            UpdateKeys();
            RESET();
        }

        public void RemoveAt(int index)
        {
            // An index outside 0..Count-1 throws IndexOutOfRangeException from the indexer.
            Remove(this[index]);
        }

        internal int ColumnSetIndexOf(GridEXColumnSet columnSet)
        {
            // Returns the slot in list order, not the display position, or -1 when the set is not
            // in the collection.
            return List.IndexOf(columnSet);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXColumnSetCollectionDesigner.ResetArray(System.Collections.ArrayList newCollection)
        {
            // This designer path replaces the whole list. The old sets are copied and marked
            // first. Each set in newCollection is then added and unmarked, taking its index and
            // position from its order there. Any old set still marked afterwards was left out, so
            // it is cleared and detached. Sets that appear in both lists survive untouched by
            // Clear.
            GridEXColumnSet[] array = new GridEXColumnSet[Count];
            InnerList.CopyTo(array);
            foreach (GridEXColumnSet set in array)
            {
                set.markedForRemoval = true;
            }
            InnerList.Clear();
            foreach (GridEXColumnSet set2 in newCollection)
            {
                InnerList.Add(set2);
                set2.markedForRemoval = false;
                ((IGridEXColumnSetDesigner) set2).ColumnSets = this;
                set2.SetIndex(Count - 1);
                set2.SetPosition(Count - 1);
            }
            foreach (GridEXColumnSet set3 in array)
            {
                if (set3.markedForRemoval)
                {
                    set3.Clear();
                    ((IGridEXColumnSetDesigner) set3).ColumnSets = null;
                }
            }
            RESET();
        }

        /// <summary>
        /// Lowers every position above pos by one, through the Position property. A negative pos
        /// does nothing.
        /// </summary>
        private void ShiftPositionsDownAfter(int pos)
        {
            if (pos >= 0)
            {
                foreach (GridEXColumnSet set in List)
                {
                    if (set.Position > pos)
                    {
                        set.Position--;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same shift as ShiftPositionsDownAfter but through SetPosition. Remove calls
        /// it to close the gap left at position.
        /// </summary>
        internal void DecrementPositionsAfter(int position)
        {
            if (position >= 0)
            {
                foreach (GridEXColumnSet set in this)
                {
                    if (set.Position > position)
                    {
                        set.SetPosition(set.Position - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Raises every position at or above position by one, which frees that slot. For example,
        /// positions 0,1,2 with position 1 become 0,2,3. A negative position does nothing.
        /// </summary>
        internal void IncrementPositionsAfter(int position)
        {
            if (position >= 0)
            {
                foreach (GridEXColumnSet set in this)
                {
                    if (set.Position >= position)
                    {
                        set.SetPosition(set.Position + 1);
                    }
                }
            }
        }

        /// <summary>
        /// CollectionBase.Clear calls this before it empties the list, so the sets can still be
        /// enumerated here and each one cleared and detached.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            foreach (GridEXColumnSet set in this)
            {
                set.Clear();
                ((IGridEXColumnSetDesigner) set).ColumnSets = null;
            }
            RESET();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // After a Clear while tracking, the collection is marked dirty. SaveViewState then
            // returns an empty list, which LoadViewState restores as an empty collection.
            if (tracking)
            {
                dirty = true;
            }
        }

        /// <summary>
        /// For layouts, the collection is written as a plain object rather than a collection
        /// element, and it has no identifier.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return tracking;
            }
        }

        /// <summary>
        /// Indexes by list slot. An out-of-range index throws IndexOutOfRangeException, not the
        /// ArgumentOutOfRangeException that GetColumnSetInPosition throws.
        /// </summary>
        public GridEXColumnSet this[int index]
        {
            get
            {
                if ((index < 0) || (index >= Count))
                {
                    throw new IndexOutOfRangeException();
                }
                return (GridEXColumnSet) InnerList[index];
            }
        }

        /// <summary>
        /// The key lookup ignores case and returns the first match. A missing key throws
        /// IndexOutOfRangeException.
        /// </summary>
        public GridEXColumnSet this[string key]
        {
            get
            {
                foreach (GridEXColumnSet set in List)
                {
                    if (string.Compare(set.Key, key, true) == 0)
                    {
                        return set;
                    }
                }
                throw new IndexOutOfRangeException();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue((string) null)]
        public GridEXTable Table
        {
            get
            {
                return table;
            }
        }

        internal GridEX GRIDEXPROTECTED()
        {
            // Requires a non-null Table, so after CLEANUP this throws NullReferenceException.
            return Table.GridEX;
        }

        // Methods
        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            // Each set is written under ColumnSet0, ColumnSet1 and so on, in list order, and
            // Deserialize reads the same names back.
            int num = 0;
            foreach (GridEXColumnSet set in this)
            {
                writer.AddValue("ColumnSet" + num, set);
                num++;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {
            int num2;
            Janus.Windows.Common.Layouts.PropertyValue ownerValue;
            // When the grid has isSelectableFields set, the existing sets are kept. Only sets with
            // a matching ColumnSetN entry receive values, and entries beyond Count are ignored.
            if ((this.GRIDEXPROTECTED() != null) && this.GRIDEXPROTECTED().isSelectableFields)
            {
                for (num2 = 0; num2 < Count; num2++)
                {
                    ownerValue = info["ColumnSet" + num2];
                    if (ownerValue != null)
                    {
                        ownerValue.DeserializeObject(this[num2]);
                    }
                }
            }
            else
            {
                // Otherwise the list is rebuilt from the layout. The first pass reads entries up
                // to the first missing ColumnSetN. For each entry it creates and attaches one set,
                // with index and position equal to N and loadingLayout set.
                Clear();
                num2 = 0;
                ownerValue = null;
                while ((ownerValue = info["ColumnSet" + num2]) != null)
                {
                    GridEXColumnSet columnSet = new GridEXColumnSet();
                    columnSet.loadingLayout = true;
                    InnerList.Add(columnSet);
                    ((IGridEXColumnSetDesigner) columnSet).ColumnSets = this;
                    columnSet.SetIndex(num2);
                    columnSet.SetPosition(num2);
                    num2++;
                }
                // The second pass reads each entry into its set only after every set exists, so no
                // set is filled while later sets are still missing.
                num2 = 0;
                ownerValue = null;
                while ((ownerValue = info["ColumnSet" + num2]) != null)
                {
                    GridEXColumnSet set2 = this[num2];
                    ownerValue.DeserializeObject(set2);
                    num2++;
                }
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            // A Pair carries only the changed sets, as an index list and a state list. An
            // ArrayList carries every set and rebuilds the collection.
            if (savedState != null)
            {
                if (savedState is Pair)
                {
                    System.Collections.ArrayList first = (System.Collections.ArrayList) ((Pair) savedState).First;
                    System.Collections.ArrayList second = (System.Collections.ArrayList) ((Pair) savedState).Second;
                    for (int i = 0; i < first.Count; i++)
                    {
                        // A saved index below Count updates the existing set. Otherwise a new set
                        // is appended, so its slot is Count-1 rather than the saved index whenever
                        // indexes were skipped.
                        if (((int) first[i]) < Count)
                        {
                            ((IStateManager) this[(int) first[i]]).LoadViewState(second[i]);
                        }
                        else
                        {
                            GridEXColumnSet set = new GridEXColumnSet();
                            Add(set);
                            ((IStateManager) set).LoadViewState(second[i]);
                        }
                    }
                }
                else
                {
                    // In the full form, the list is cleared and one set is created and added per
                    // saved entry before its state is loaded, so Add's tracking step runs first.
                    Clear();
                    System.Collections.ArrayList list2 = (System.Collections.ArrayList) savedState;
                    GridEXColumnSet set2 = null;
                    for (int j = 0; j < list2.Count; j++)
                    {
                        set2 = new GridEXColumnSet();
                        Add(set2);
                        ((IStateManager) set2).LoadViewState(list2[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Marks every set dirty so that each one writes its full state on the next SaveViewState.
        /// </summary>
        internal void UpStateManager()
        {
            for (int i = 0; i < List.Count; i++)
            {
                GridEXColumnSet columnSet = (GridEXColumnSet) List[i];
                columnSet.SetDirty();
            }
        }

        object IStateManager.SaveViewState()
        {
            // When dirty, it returns a list of every set's state. The list is returned when empty,
            // which records an emptied collection, or when at least one entry is non-null. A
            // non-empty list of nulls falls through and returns null.
            if (dirty)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                foreach (GridEXColumnSet set in List)
                {
                    list.Add(((IStateManager) set).SaveViewState());
                }
                if (list.Count == 0)
                {
                    return list;
                }
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j] != null)
                    {
                        return list;
                    }
                }
            }
            else
            {
                // When not dirty, it returns a Pair of the indexes and states of the sets that
                // returned state. For example, if only set 1 of 3 changed, the result is
                // Pair([1],[state]). It returns null when no set returned state.
                object obj2 = null;
                System.Collections.ArrayList first = new System.Collections.ArrayList();
                System.Collections.ArrayList second = new System.Collections.ArrayList();
                for (int i = 0; i < Count; i++)
                {
                    obj2 = ((IStateManager) this[i]).SaveViewState();
                    if (obj2 != null)
                    {
                        first.Add(i);
                        second.Add(obj2);
                    }
                }
                if (first.Count > 0)
                {
                    return new Pair(first, second);
                }
            }
            return null;
        }

        void IStateManager.TrackViewState()
        {
            // Sets added later start tracking through Add, so this switches on only the sets that
            // exist now.
            tracking = true;
            foreach (GridEXColumnSet set in List)
            {
                ((IStateManager) set).TrackViewState();
            }
        }
    }
}
