/*
 * Holds the ordered child rows of one owner (the root, a record, or a group header) and keeps each
 * row's listPosition and parent container in line with its index. SortForGroup, MakeFilter,
 * SortForTable and PurgeGroups do not edit this list in place. Each builds a fresh RowList from it
 * and gives that list to the owner through SetRowList. SortOptimize places a single new record
 * into an existing grouped tree, descending through group header child lists and creating a header
 * when no group value matches. The two filter searches walk the list forwards or backwards from a
 * starting row and recurse into children through FindMatchingRow. Total, new and filter rows are
 * created on demand or fetched from the owner's ChildListOwner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
    // This is an internal class so we won't set comments!
#pragma warning disable 1591
    internal class RowList : ICollection, IRowContainer
#pragma warning restore 1591
    {
        #region "Members"

        /// <summary>
        /// The Node rows in display order. ClearForJumpGroups and ClearForCollapse set this to
        /// null, and after that every member that reads it throws NullReferenceException.
        /// </summary>
        private ArrayList innerList;
        internal IRowListOwner ownerNode;
        /// <summary>
        /// A non-null group means this list holds group header rows for that group rather than
        /// records. ClearForJumpGroups, both filter searches, SortOptimize and PurgeGroups all
        /// branch on it.
        /// </summary>
        internal GridEXGroup group;
        /// <summary>
        /// Created on first read of TotalRow and disposed when the list is cleared for jump groups
        /// or collapse.
        /// </summary>
        private Node totals;
        /// <summary>
        /// When true, SortOptimize places a new record with RowNodeComparer instead of appending
        /// it. It is set from whether the table had sort keys at the last Sort, or when a group
        /// header's child list was created.
        /// </summary>
        internal bool sortedAsGroupKeys = false;

        #endregion

        #region "Constructors"

        /// <summary>
        /// The owner is required, because Table, ParentRow and the other lookups all go through it.
        /// A null sourceList gives an empty list to be filled later. Otherwise each source item is
        /// wrapped in a Record node whose index is its position in sourceList. The node is flagged
        /// as having children when the table has child tables.
        /// </summary>
        public RowList(IRowListOwner owner, IList sourceList)
        {
            if (owner == null)
            {
                throw new ArgumentNullException();
            }
            this.ownerNode = owner;

			if (sourceList != null)
			{
                int count = sourceList.Count;
				this.innerList = new ArrayList(count + 1);

				for (int i = 0; i < count; i++)
				{
                    // this.Table reads ownerNode.Table, which is why the owner has to be assigned
                    // before this loop runs.
                    Node row = new Node(this, i, InternalRowType.Record,
                        this.Table.ChildTables.Count > 0, sourceList[i]);
					this.Add(row);
				}
			}
			else
			{
                this.innerList = new ArrayList(2);
            }
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Gets the row that owns this list.
        /// </summary>
        public Node ParentRow
        {
            get {return this.ownerNode.RowListOwnerParentRow;}
        }

        /// <summary>
        /// Gets the <see cref="GridEXTable"/> object associated with this object.
        /// </summary>
        public GridEXTable Table
        {
            get
            {
                return this.ownerNode == null ? null : this.ownerNode.Table;
            }
        }

        /// <summary>
        /// Gets the object that owns the child lists of the parent row.
        /// </summary>
        public ChildListOwner RowChildrenOwner
        {
            get
            {
                return this.ownerNode == null ? null : this.ownerNode.RowChildrenOwner;
            }
        }
        #endregion

        // Implement all the ICollection members to enclosure the row list

		#region ICollection Members

		public int Count
		{
			get {return this.innerList.Count;}
		}

        /// <summary>
        /// Casts the stored element to Node. ArrayList throws ArgumentOutOfRangeException for an
        /// index outside 0..Count-1.
        /// </summary>
        public Node this[int index]
        {
            get {return (Node) this.innerList[index];}
        }

		public void CopyTo(Array array, int index)
		{
			this.innerList.CopyTo(array, index);
		}

		public bool IsFixedSize
		{
            get {return false;}
		}

		public bool IsSynchronized
		{
			get {return this.innerList.IsSynchronized;}
		}

		public object SyncRoot
		{
			get {return this.innerList.SyncRoot;}
		}

		#endregion
	
		#region IEmumerable member

		public IEnumerator GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}

		#endregion

		#region Methods
        
		/// <summary>
		/// listPosition is taken from Count before the row is appended, so it equals the row's new
		/// index: a row added to a list of 3 gets position 3. No other row moves, so no renumbering
		/// is needed.
		/// </summary>
		public void Add(Node row)
		{
            row.listPosition = this.innerList.Count;
            this.innerList.Add(row);
            row.SetParentContainer(this);
		}

        /// <summary>
        /// Inserting shifts every later row one place, so all positions are recomputed afterwards.
        /// Inserting at 0 into [a,b] gives a=1, b=2.
        /// </summary>
        public void Insert(int index, Node row)
        {
            this.innerList.Insert(index, row);
            row.SetParentContainer(this);
            this.UpdateRowPosition();
        }

        /// <summary>
        /// Looks up the row and removes it by reference through Remove. An index out of range
        /// throws before anything changes.
        /// </summary>
        public void RemoveAt(int index)
        {
            Node row = this[index];
            this.Remove(row);
        }

		public void Remove(Node row)
		{
            // ArrayList.Remove drops only the first matching element and does nothing if the row
            // is absent. The removed row's container is not reset here.
            this.innerList.Remove(row);
            this.UpdateRowPosition();
		}

        /// <summary>
        /// Tears the list down for good. In a group list every header row is disposed. In a record
        /// list, rows that still point at this list are detached, and rows already owned by another
        /// list are left alone. The backing list, group and owner are then released, so the object
        /// cannot be used afterwards.
        /// </summary>
        internal void ClearForJumpGroups()
        {
            if (this.group != null)
            {
                foreach (Node o in this.innerList)
                {
                    o.Dispose();
                }
            }
            else
            {
                foreach (Node node in this.innerList)
                {
                    if (node.Container == this)
                    {
                        node.SetParentContainer(null);
                    }
                }
            }

            this.innerList.Clear();
            this.innerList.TrimToSize();
            this.innerList = null;
            this.group = null;
            this.ownerNode = null;

            if (this.totals != null)
            {
                this.totals.Dispose();
                this.totals = null;
            }
        }

        /// <summary>
        /// Acts only on a group list, calling DisposeGroup on each header and then releasing the
        /// list, owner and totals. On a record list it does nothing.
        /// </summary>
        internal void ClearForCollapse()
        {
            if (this.group != null)
            {
                foreach (Node o in this.innerList)
                {
                    o.DisposeGroup();
                }
                this.innerList.Clear();
                this.innerList = null;
                this.group = null;
                this.ownerNode = null;

                if (this.totals != null)
                {
                    this.totals.Dispose();
                    this.totals = null;
                }
            }
        }

        /// <summary>
        /// Detaches every row before emptying the list. ClearWithRows below empties it without
        /// touching the rows' container.
        /// </summary>
        public void Clear()
        {
            foreach (Node node in this.innerList)
            {
                node.SetParentContainer(null);
            }
            this.innerList.Clear();
        }

        public void ClearWithRows()
        {
            this.innerList.Clear();
        }

        /// <summary>
        /// Picks the total row type from the parent row. Under a group header it is a
        /// GroupTotalRow, and under the root or a record it is a TotalRow. For any other parent
        /// type, or with no parent, totals stays null.
        /// </summary>
        private void CreateTotalLine()
        {
            if (this.ParentRow == null)
            {
                return;
            }

            InternalRowType totalRowType;
            switch (this.ParentRow.RowType)
            {
                case InternalRowType.GroupHeaderRow:
                    totalRowType = InternalRowType.GroupTotalRow;
                    break;
                case InternalRowType.Root:
                case InternalRowType.Record:
                    totalRowType = InternalRowType.TotalRow;
                    break;
                default:
                    return;
            }
            this.totals = new Node(this, -1, totalRowType, false, null);
        }

        /// <summary>
        /// Created on first use and then reused. While CreateTotalLine leaves it null, every read
        /// tries again and returns null.
        /// </summary>
        public Node TotalRow
        {
            get
            {
                if (this.totals == null)
                {
                    this.CreateTotalLine();
                }
                return this.totals;
            }
        }

        /// <summary>
        /// The new row comes from the owner's ChildListOwner. This returns null when there is none.
        /// </summary>
        public Node NewRow
        {
            get
            {
                ChildListOwner children = this.RowChildrenOwner;
                if (children != null)
                {
                    return children.GetNewRow(this);
                }
                return null;
            }
        }

        /// <summary>
        /// Forward search for the next row that passes filterApplied. A null row starts at the
        /// first item. A row that GetNextAnchorRow reports as the anchor also restarts at the first
        /// item. A row from a deeper branch (another parent) starts activation at the item it
        /// descends from.
        /// </summary>
        public Node MatchingFilterCondition(GridEXFilterCondition filterApplied, Node row)
        {
            bool activate = false;
            bool alternateBranch = false;

            Node ownerNode = this.ParentRow;
            if (row == null)
            {
                activate = true;
            }
            else
            {
                if (row.ParentRow != ownerNode)
                {
                    alternateBranch = true;
                }
                if (row == ownerNode.GetNextAnchorRow(row.ListIndex))
                {
                    activate = true;
                    row = null;
                }
            }

            // Items before the start are skipped. Once activation turns on it never turns off in
            // this loop, so every later item is examined.
            foreach (Node o in this)
            {
                if (!activate)
                {
                    if (!alternateBranch)
                    {
                        if (row == o)
                        {
                            activate = true;
                            row = null;
                        }
                    }
                    else
                    {
                        // Activation begins at the item whose subtree holds the start row. The row
                        // is kept, so the nested FindMatchingRow can resume inside that subtree.
                        activate = row.IsDescendantOf(o);
                    }
                }
                if (activate)
                {
                    // Matches must be found deeper when this list belongs to another table or
                    // holds group headers, so the search recurses with direction 1. After a
                    // subtree fails, row is cleared so later siblings are searched from their
                    // start.
                    if ((this.Table != filterApplied.Table) || (this.group != null))
                    {
                        Node child = o.FindMatchingRow(filterApplied, 1, row);
                        if (child != null)
                        {
                            return child;
                        }
                        row = null;
                    }
                    else
                    {
                        if (filterApplied.IsRowSelectable(o))
                        {
                            return o;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of MatchingFilterCondition: it walks from the last item to the first and recurses
        /// with direction -1. The restart anchor comes from GetPreviousAnchorRow, and also from the
        /// group anchor or the record anchor depending on whether the parent is a group header.
        /// </summary>
        public Node MatchingFilterConditionReverse(GridEXFilterCondition filterApplied, Node row)
        {
            bool activate = false;
            bool alternateBranch = false;

            Node headerRow = this.ParentRow;
            if (row == null)
            {
                activate = true;
            }
            else
            {
                if (row.ParentRow != headerRow)
                {
                    alternateBranch = true;
                }
                if (row == headerRow.GetPreviousAnchorRow(row.ListIndex))
                {
                    activate = true;
                }
                if (headerRow.RowType == InternalRowType.GroupHeaderRow)
                {
                    if (row == headerRow.GetPreviousGroupAnchorRow(row.ListIndex))
                    {
                        activate = true;
                    }
                }
                else if (row == headerRow.GetPreviousRecordAnchorRow(row.ListIndex))
                {
                    activate = true;
                }

                // Once an anchor matched, the search starts from the end of this list rather than
                // from the row.
                if (activate)
                {
                    row = null;
                }
            }

            // Activation here happens on the exact start row, and that row itself is then tested.
            // The caller is expected to pass the row after the one it wants to move from.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                Node o = this[i];
                if (!activate)
                {
                    if (!alternateBranch)
                    {
                        activate = row == o;
                    }
                    else
                    {
                        activate = row.IsDescendantOf(o);
                    }
                }

                if (activate)
                {
                    if (this.Table != filterApplied.Table || this.group != null)
                    {
                        Node r = o.FindMatchingRow(filterApplied, -1, row);
                        if (r != null)
                        {
                            return r;
                        }
                        row = null;
                    }
                    else
                    {
                        if (filterApplied.IsRowSelectable(o))
                        {
                            return o;
                        }
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// Both the filter row and HasNewRow come from the owner's ChildListOwner. Without one they
        /// give null and false.
        /// </summary>
        public Node FilterRow
        {
            get
            {
                ChildListOwner r = this.RowChildrenOwner;
                return r == null ? null : r.GetFilterRow(this);
            }
        }

        public bool HasNewRow
        {
            get
            {
                ChildListOwner r = this.RowChildrenOwner;
                return r != null ? r.HasNewRow(this) : false;
            }
        }

        /// <summary>
        /// Walks up through the parent row's container until it reaches the VirtualRowList, which
        /// holds the DataManager. A list without a parent row gets null.
        /// </summary>
        public DataManager DataManager
        {
            get
            {
                return this.ParentRow == null ? null : this.ParentRow.Container.DataManager;
            }
        }

        /// <summary>
        /// A RowList is its own parent list, which lets RowList and VirtualRowList be handled
        /// through the same IRowContainer members.
        /// </summary>
        public RowList ParentList
        {
            get
            {
                return this;
            }
        }

        public VirtualRowList GetRowManager()
        {
            return this.ParentRow == null ? null : this.ParentRow.Container.GetRowManager();
        }

        public Node FirstNode
        {
            get
            {
                // Both FirstNode and LastNode return null for an empty list instead of throwing.
                return (this.innerList.Count > 0) ? (Node) this.innerList[0] : null;
            }
        }

        public Node LastNode
        {
            get
            {
                return (this.innerList.Count > 0) ? (Node) this.innerList[this.innerList.Count - 1] : null;
            }
        }

        /// <summary>
        /// Rearrange the list by necessity.
        /// </summary>
        public void Sort()
        {
            // Lists of 0 or 1 rows are not sorted, but sortedAsGroupKeys is still refreshed below.
            // RejectSort is called on the DataManager before reordering. Positions are then
            // renumbered to match the new order.
            if (this.Count > 1)
            {
                RowNodeComparer rowNComp = new RowNodeComparer(this.Table);
                this.DataManager.RejectSort();
                this.innerList.Sort(rowNComp);
                this.UpdateRowPosition();
                // Let's clear all the row cached since the order could change.
                foreach (Node o in this.innerList)
                {
                    o.cachedRow = null;
                }
            }
            this.sortedAsGroupKeys = this.Table.SortKeys.Count > 0;
        }

        /// <summary>
        /// Ordered insert: the row goes before the first existing row it compares less than or
        /// equal to, so it lands ahead of any equal rows. With keys [1,3,5], a new 3 goes to index
        /// 1. If nothing compares greater or equal it is appended.
        /// </summary>
        public void Insert(Node row)
        {
            row.SetParentContainer(this);
            IComparer comparer = new RowNodeComparer(this.Table);
            for (int i = 0; i < this.innerList.Count; i++)
            {
                if (comparer.Compare(row, this.innerList[i]) <= 0)
                {
                    this.Insert(i, row);
                    return;
                }
            }

            // At this point is safe to insert the new row in the last position.
            this.Add(row);
        }

        /// <summary>
        /// Appends without setting listPosition or the container. UpdateRowPositions has to run
        /// afterwards to bring those back in line.
        /// </summary>
        public void AddOptimize(Node row)
        {
            this.innerList.Add(row);
        }

        /// <summary>
        /// Places one newly added record. It first registers the record with the DataManager's list
        /// and drops its cached row. In a record list the row is appended, or inserted in order
        /// when sortedAsGroupKeys is set. In a group list the row is routed to the header whose
        /// group value matches, and a new header is created when none does.
        /// </summary>
        public void SortOptimize(Node row)
        {
            if (this.DataManager != null && this.DataManager.List != null)
            {
                this.DataManager.List.AddRow(row);
                row.cachedRow = null;
            }

            if (this.group == null)
            {
                if (this.sortedAsGroupKeys)
                {
                    this.Insert(row);
                }
                else
                {
                    this.Add(row);
                }
            }
            else
            {
                bool equals = false;
                foreach (Node rNode in this.innerList)
                {
                    // Only the first header with an equal group value receives the row, through
                    // that header's child list, and the search stops there.
                    equals = this.group.Column.Compare(this.group, row.GetValue(this.group),
                        rNode.groupValue, true) == 0;
                    if (equals)
                    {
                        RowList list = rNode.GetChildNode(0);
                        list.SortOptimize(row);
                        break;
                    }
                }

                if (!equals)
                {
                    Node child = this.CreateGroupHeaderRowNode(row, this.group);
                    // Only headers above the last grouping level get a nested group list. With 3
                    // groups, headers at levels 0 and 1 hold group lists, and level 2 headers hold
                    // records.
                    if (this.group.Level < this.Table.Groups.Count - 1)
                    {
                        child.GetChildNode(0).group =
                            this.Table.Groups[this.group.Index + 1];
                    }

                    // Let's find the position for the new group header.
                    int comparison = 0;
                    bool inserted = false;
                    
                    for (int i = 0; i < this.innerList.Count; i++)
                    {
                        comparison = this.group.Column.Compare(this.group,
                            row.GetValue(this.group), this[i].groupValue, true);

                        // With Ascending order the new header goes before the first header whose
                        // value is greater or equal. With Descending it goes before the first
                        // whose value is less or equal. Any other order appends it on the first
                        // pass. An empty list skips the loop, and the header is appended below.
                        if (this.group.SortOrder == SortOrder.Ascending)
                        {
                            if (comparison <= 0)
                            {
                                this.Insert(i, child);
                                inserted = true;
                                break;
                            }
                        }
                        else if (this.group.SortOrder == SortOrder.Descending)
                        {
                            if (comparison >= 0)
                            {
                                this.Insert(i, child);
                                inserted = true;
                                break;
                            }
                        }
                        else
                        {
                            this.Add(child);
                            inserted = true;
                            break;
                        }
                    }

                    if (!inserted)
                    {
                        this.Add(child);
                    }

                    // At this point we need to put the record inside the group.
                    child.GetChildNode(0).SortOptimize(row);
                }
            }
        }

        /// <summary>
        /// Linear scan of this level only, without descending into children. It returns the first
        /// row with the Id, or null.
        /// </summary>
        public Node GetRow(int id)
        {
            // To make easy ID search.
            foreach (Node o in this.innerList)
            {
                if (o.Id == id)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Renumbers every row and points each one back at this list. This differs from
        /// UpdateRowPosition, which renumbers only rows this list already owns, and it is what
        /// AddOptimize relies on.
        /// </summary>
        public void UpdateRowPositions()
        {
            int count = 0;
            foreach (Node o in this.innerList)
            {
                o.listPosition = count;
                o.SetParentContainer(this);
                count++;
            }
        }

        /// <summary>
        /// First sorts by every group column so equal group values are adjacent, which SortForGroup
        /// needs. Then, level by level, each grouped child list of the table is split into headers.
        /// The lists are fetched again for each level because SortForGroup replaces them through
        /// SetRowList. Finally, the record lists are sorted by the table's sort keys.
        /// </summary>
        public void AplySortCurrentRowsList()
        {
            IComparer rowCmp = new RowNodeByGroupComparer(this.Table);
            this.DataManager.RejectSort();
            this.innerList.Sort(rowCmp);
            ArrayList groups;
            Node listParent = this.ParentRow;

            foreach (GridEXGroup group in this.Table.Groups)
            {
                groups = listParent.GetGroupedChildsListFor(this.Table);
                foreach (RowList o1 in groups)
                {
                    o1.SortForGroup(group);
                }
                groups.Clear();
            }

            if (this.Table.SortKeys.Count > 0)
            {
                groups = this.ParentRow.GetGroupedChildsListFor(this.Table);
                foreach (RowList o2 in groups)
                {
                    o2.Sort();
                }
                groups.Clear();
            }

            // Let's clear all the row cached since the order could change.
            foreach (Node o in this.innerList)
            {
                o.cachedRow = null;
            }
        }

        /// <summary>
        /// Build a list of Group Head rows for a specific group.
        /// </summary>
        internal void SortForGroup(GridEXGroup group)
        {
            // Works in a single pass and relies on the rows already being ordered by the group
            // value. A new header starts whenever a row's value differs from the current header's
            // value. Values A, A, B give header A with 2 rows and header B with 1 row. Rows move
            // into the headers' child lists through Add, which re-points their container.
            RowList newOtherList;
            RowList rowsList = null;
            Node rowToUse = null;
            // Starts true so the first row always opens a header.
            bool activeRow = true;
            newOtherList = new RowList(this.ownerNode, null);
            // Iterate for my rows to feed the rowsList.
            for (int j = 0; j < this.innerList.Count; j++)
            {
                if (rowToUse != null)
                {
                    // Here we can be very technical because we know that is ordered.
                    activeRow = group.Column.Compare(group, this[j].GetValue(group), rowToUse.groupValue, true) != 0 ? true : false;
                }

                if (activeRow)
                {
                    if (rowsList != null)
                    {
                        // Each finished child list is trimmed when the next header opens. The last
                        // list is not trimmed.
                        rowsList.TrimList();
                    }

                    rowToUse = this.CreateGroupHeaderRowNode(this[j], group);
                    newOtherList.Add(rowToUse);
                    rowsList = rowToUse.GetChildNode(0);
                }

                if (rowsList != null)
                {
                    rowsList.Add(this[j]);
                }
            }

            // The new header list carries the group and replaces this list in the owner.
            newOtherList.group = group;
            this.ownerNode.SetRowList(newOtherList);
        }

        /// <summary>
        /// Rebuilds the list with only the rows that pass the table's FilterApplied and hands it to
        /// the owner. Rows that fail keep pointing at this old list.
        /// </summary>
        internal void MakeFilter()
        {
            RowList newOtherList = new RowList(this.ownerNode, null);
            GridEXFilterCondition fCondition = this.Table.FilterApplied;
            foreach (Node o in this.innerList)
            {
                if (fCondition.IsRowSelectable(o))
                {
                    newOtherList.Add(o);
                }
            }
            this.ownerNode.SetRowList(newOtherList);
        }

        /// <summary>
        /// Keeps a row when it has no child list for the table or that child list is non-empty.
        /// Rows whose child list for the table is empty are dropped.
        /// </summary>
        internal void SortForTable(GridEXTable table)
        {
            RowList newOtherList = new RowList(this.ownerNode, null);
            RowList otherList;
            foreach (Node o in this.innerList)
            {
                otherList = o.GetTableChildList(table);
                if (otherList == null || otherList.Count > 0)
                {
                    newOtherList.Add(o);
                }
            }

            this.ownerNode.SetRowList(newOtherList);
        }

        /// <summary>
        /// The header starts with no container and index -1 until a list adds it. It takes its
        /// group value and display string from the sample row. Its only child list is the one
        /// callers read back with GetChildNode(0).
        /// </summary>
        private Node CreateGroupHeaderRowNode(Node groupRow, GridEXGroup groupToUse)
        {
            Node newRowNode = new Node(null, -1, InternalRowType.GroupHeaderRow, true, null);
            newRowNode.groupValue = groupRow.GetValue(groupToUse);
            newRowNode.stringValue = groupRow.GetStringValue(groupToUse);
            RowList children = new RowList(newRowNode, null);
            children.sortedAsGroupKeys = this.Table.SortKeys.Count > 0;
            newRowNode.AddChildList(children);
            newRowNode.SetGroupKeyValues(this.Table.GroupsKeysValues());
            return newRowNode;
        }

        /// <summary>
        /// Trims the row list.
        /// </summary>
        public void TrimList()
        {
            this.innerList.TrimToSize();
        }

        /// <summary>
        /// Updates the list position of the rows that belong to this list.
        /// </summary>
        private void UpdateRowPosition()
        {
            // Only rows whose container is this list are renumbered. Rows that sit here but are
            // owned elsewhere keep their position.
            for (int i = 0; i < this.innerList.Count; i++)
            {
                Node row = (Node)this.innerList[i];
                if (row.Container == this)
                {
                    row.listPosition = i;
                }
            }
        }

        /// <summary>
        /// Works bottom-up, purging each header's child list before testing it. A header whose
        /// nested groups all came out empty is therefore dropped too. Record lists (group null) are
        /// left unchanged.
        /// </summary>
        internal void PurgeGroups()
        {
            if (this.group != null)
            {
                RowList list = new RowList(this.ownerNode, null);
                list.group = this.group;
                RowList cell;
                foreach (Node o in this.innerList)
                {
                    cell = o.GetChildNode(0);
                    cell.PurgeGroups();
                    // Reads the child list again rather than using cell, because the nested
                    // PurgeGroups gives its result to the header through SetRowList.
                    if (o.GetChildNode(0).Count > 0)
                    {
                        list.Add(o);
                    }
                }
                this.ownerNode.SetRowList(list);
            }
        }

        #endregion
    }
}
