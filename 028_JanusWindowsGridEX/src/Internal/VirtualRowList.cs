/*
 * Flattens the node tree under rootNode into the display-order list the grid reads, storing each
 * node's index in its rowPosition. UpdateList rebuilds the list by walking rootNode's first child
 * list. The walk emits new rows, expanded children, group totals and total rows, then renumbers
 * the list and reports the new count to the grid. Structural operations such as grouping, sorting
 * and filtering run on rootNode with applySortForListOptimize false, so nested UpdateList calls do
 * nothing. The flag is then restored and the list is rebuilt once. The class also tracks the
 * current row and offers tree-wide lookups, row collections and column value lists.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
    // This is an internal class so we won't set comments!
#pragma warning disable 1591
    internal class VirtualRowList : IRowContainer
#pragma warning restore 1591
    {
        #region Members

        // Each element of this list is a Node object.
        private ArrayList innerList;

        // Reference to my Data Manager.
        private DataManager dataManager;

        // Root Node.
        internal Node rootNode;

        // The current selected row.
        private Node currentRow;

        /// <summary>
        /// While false, UpdateList returns without rebuilding. The operations below clear it around
        /// their tree work.
        /// </summary>
        internal bool applySortForListOptimize = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">An instance of DataManager class</param>
        internal VirtualRowList(DataManager owner)
        {
            // Here we save the dataManager.
            if (owner == null)
            {
                throw new ArgumentNullException();
            }
            this.dataManager = owner;

			// The root node belongs to this container and starts at position -2 with no children
			// flagged. Its first child list is where every walk begins.
			this.rootNode = new Node(this, -1, InternalRowType.Root, true, null);
            this.rootNode.rowPosition = -2;
            this.rootNode.HasChild = false;
            this.innerList = new ArrayList();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the owner of this list.
        /// </summary>
        public Node ParentRow
        {
            // ParentRow, ParentList, RowChildrenOwner and Table are null here, which marks this as
            // the top of the container chain that RowList.DataManager walks up.
            get {return null;}
        }

        /// <summary>
        /// Gets the owner of this list.
        /// </summary>
        public RowList ParentList
        {
            get {return null;}
        }

        /// <summary>
        /// Gets the object that owns the child lists of this list.
        /// </summary>
        public ChildListOwner RowChildrenOwner
        {
            get {return null;}
        }

        /// <summary>
        /// Gets the <see cref="GridEXTable"/> object associated with this object.
        /// </summary>
        public GridEXTable Table
        {
            get {return null;}
        }

        /// <summary>
        /// Gets the <see cref="DataManager"/> associated with this object.
        /// </summary>
        public DataManager DataManager
        {
            get {return this.dataManager;}
        }
        #endregion
        
        public VirtualRowList GetRowManager()
        {
            return this;
        }

		#region "Internal Group Support"

        public DataManager Owner
        {
            get {return this.dataManager;}
        }

		/// <summary>
		/// The group row is not used; the whole list is rebuilt.
		/// </summary>
		public void ReloadGroup(Node groupRow)
        {
			UpdateList();
        }

        /// <summary>
        /// Update the list and refresh the grid.
        /// </summary>
        public void UpdateListAndRefresh()
		{
            UpdateList();
			InnerGridEX.RefreshRowList();
		}

        public GridEX InnerGridEX
        {
            get {return this.dataManager.GridEX;}
        }

        /// <summary>
        /// Update the list and show the type of row.
        /// </summary>
        public void UpdateList()
        {
            // The list is replaced, not edited: every visible node is re-emitted and renumbered,
            // and the grid is told the new count.
            if (this.applySortForListOptimize)
            {
                this.innerList.Clear();
                this.innerList = null;
                this.innerList = new ArrayList();            
                this.UpdateChildsForList(this.rootNode.GetChildNode(0));
                this.UpdateRowPositions();
                this.InnerGridEX.OnRowListChanged(this.Count);
            }
        }

        /// <summary>
        /// Rebuilds the list and then has the grid write its position into the given
        /// CurrencyManager.
        /// </summary>
        internal void UpdateList(CurrencyManager listManager)
        {
			UpdateList();
			InnerGridEX.WriteListPosition(listManager);
        }

        public int RecordCount
        {
            get {return this.rootNode.CountRecords();}
        }

        public Node NewRow
        {
            get
            {
                RowList list = this.rootNode.GetChildNode(0);
                if (list != null)
                {
                    return list.NewRow;
                }
                return null;
            }
        }

        public Node LinkedRow
        {
            get {return this.rootNode.LinkedRow;}
        }

        public Node FilterRow
        {
            get
            {
                RowList list = this.rootNode.GetChildNode(0);
                if (list == null)
                {
                    return null;
                }
                return list.FilterRow;
            }
        }

        public Node TotalRow
        {
            get
            {
                RowList list = this.rootNode.GetChildNode(0);
                if (list == null)
                {
                    return null;
                }
                return list.TotalRow;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// This method iterate for all the nodes in the list recursively and
        /// inster the row type in the list.
        /// </summary>
        /// <param name="rowsList">The RowList used to build the virtual list.</param>
        /// <returns>The total of items inserted in the list.</returns>
        private int UpdateChildsForList(RowList rowsList)
        {
            int Count_virtualList = 0;
            int addBefore = 0;
            if (rowsList == null)
            {
                return 0;
            }

            // Defines if should group totals be added to the list.
            GridEXTable checkTable = rowsList.Table;
            bool addGrouptotal = false;

            // The new row is placed only for a list under a non-group-header parent that has a
            // table with AllowAddNewRow, and only when ShowNewRow is false or the position is
            // BottomRow. It goes first when the effective position is TopRow. Otherwise it goes
            // last, but only when the table has no groups.
            if (checkTable != null && rowsList.ParentRow.RowType != InternalRowType.GroupHeaderRow)
            {
                if (!checkTable.ShowNewRow || checkTable.EffectiveNewRowPosition == NewRowPosition.BottomRow)
                {
                    if (checkTable.AllowAddNewRow)
                    {
                        if (checkTable.EffectiveNewRowPosition == NewRowPosition.TopRow)
                        {
                            addBefore = -1;
                        }
                        else if (checkTable.Groups.Count == 0)
                        {
                            addBefore = 1;
                        }
                    }
                }
            }
            // Let's add the new row on top.
            if (addBefore == -1)
            {
                this.innerList.Add(rowsList.NewRow);
                Count_virtualList++;
            }
            // With GroupTotals.Always, each header in a group list is followed by its child list's
            // total row.
            if (rowsList.group != null)
            {
                addGrouptotal = rowsList.Table.EffectiveGroupTotals == GroupTotals.Always;
            }

            // Now is safe to add the rows.
            int nChilds;
            int j;
            Node childRow;
            RowList cell;

            foreach (Node o in rowsList)
            {
                this.innerList.Add(o);
                Count_virtualList++;
                // Children are expanded only in TableView. In a hierarchical grid any expanded row
                // shows its child lists; otherwise only group headers do.
                if (o.IsExpanded && this.InnerGridEX.View == View.TableView)
                {
                    if (this.InnerGridEX.Hierarchical ||
                        o.RowType == InternalRowType.GroupHeaderRow)
                    {
                        nChilds = o.ChildListCount;
                        for (j = 0; j < nChilds; j++)
                        {
                            cell = o.GetChildNode(j);
                            Count_virtualList += this.UpdateChildsForList(cell);
                        }
                    }
                }
                if (addGrouptotal)
                {
                    this.innerList.Add(o.GetChildNode(0).TotalRow);
                    Count_virtualList++;
                }
            }

            // Before exit it is better to add the new row at the bottom.
            if (addBefore == 1)
            {
                childRow = rowsList.NewRow;
                this.innerList.Add(childRow);
                Count_virtualList++;

                // A bottom new row adds its children and group total only when it has a LinkedRow.
                if (childRow.LinkedRow != null)
                {
                    if (childRow.IsExpanded && this.InnerGridEX.View == View.TableView)
                    {
                        if (this.InnerGridEX.Hierarchical)
                        {
                            nChilds = childRow.ChildListCount;
                            for (j = 0; j < nChilds; j++)
                            {
                                cell = childRow.GetChildNode(j);
                                Count_virtualList += this.UpdateChildsForList(cell);
                            }
                        }
                    }
                    if (addGrouptotal)
                    {
                        this.innerList.Add(childRow.GetChildNode(0).TotalRow);
                        Count_virtualList++;
                    }
                }
            }

            // Now add the group footer.
            addGrouptotal = false;
            // Under a group header, the group total follows the records when the header is
            // expanded and totals are ExpandedGroup. Elsewhere a table total row follows a
            // non-empty list when the table has one.
            if (rowsList.ParentRow.RowType == InternalRowType.GroupHeaderRow)
            {
                addGrouptotal = rowsList.ParentRow.IsExpanded &&
                    rowsList.Table.EffectiveGroupTotals == GroupTotals.ExpandedGroup;
                if (addGrouptotal)
                {
                    this.innerList.Add(rowsList.TotalRow);
                    Count_virtualList++;
                }
            }
            else
            {
                if (rowsList.Table != null && rowsList.Table.HasTotalRow &&
                    rowsList.ParentRow.RowType != InternalRowType.GroupHeaderRow &&
                    rowsList.Count > 0)
                {
                    this.innerList.Add(rowsList.TotalRow);
                    Count_virtualList++;
                }
            }

            return Count_virtualList;
        }

        /// <summary>
        /// Set the currency row position property for all items in the virtualList.
        /// </summary>
        private void UpdateRowPositions()
        {
            // The new row is first given -1. If it was emitted into the list, the loop below
            // overwrites that with its real index, so -1 remains only when it is not listed.
            int i = 0;
            if (this.NewRow != null)
            {
                this.NewRow.rowPosition = -1;
            }
            foreach (Node o in this.innerList)
            {
                o.rowPosition = i;
                i++;
            }
        }

        /// <summary>
        /// Gets the item in the specified position.
        /// </summary>
        /// <param name="index">The position of the desired item.</param>
        /// <returns>The desired object.</returns>
        public Node this[int index]
        {
            // -2 returns the filter row and -1 the new row. Other indexes read innerList, which
            // throws when out of range.
            get
            {
                if (index == -2)
                {
                    return this.FilterRow;
                }
                else if (index == -1)
                {
                    return this.NewRow;
                }
                else
                {
                    return (Node) this.innerList[index];
                }
            }
        }

        /// <summary>
        /// Returns the Count of items in the list.
        /// </summary>
        public int Count
        {
            get {return this.innerList.Count;}
        }

        /// <summary>
        /// Any index outside the list, -1 included, clears the current row instead of throwing.
        /// </summary>
        public void SetCurrent(int index)
        {
            if (index < 0 || index >= this.innerList.Count)
            {
                this.currentRow = null;
                return;
            }

            this.currentRow = this[index];
        }

        public Node Current
        {
            get
            {
                return this.currentRow;
            }
        }

        /// <summary>
        /// Reads the current node's rowPosition, so after a rebuild it reports where that same node
        /// now sits. Setting it goes through SetCurrent.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                return this.currentRow == null ? -1 : this.currentRow.rowPosition;
            }
            set
            {
                SetCurrent(value);
            }
        }

        #endregion

        #region Table and group operations

        public void ReloadTable(GridEXTable table)
        {
            this.rootNode.ReloadTable(table);
            this.UpdateList();
        }

        public void RefreshTable(GridEXTable table)
        {
            this.rootNode.RefreshTable(table);
            this.UpdateList();
        }

        /// <summary>
        /// Releases the rows held by this list.
        /// </summary>
        public void Dispose()
        {
            if (this.innerList != null)
            {
                this.innerList.Clear();
                this.innerList = null;
            }
            if (this.rootNode != null)
            {
                this.rootNode.Dispose();
                this.rootNode = null;
            }
            this.currentRow = null;
            this.dataManager = null;
        }

        /// <summary>
        /// Sorts the rows of the table specified.
        /// </summary>
        /// <param name="table"></param>
        public void SortByTable(GridEXTable table)
        {
            // The same flag pattern follows in each method below: the tree operation runs with
            // rebuilding suppressed, and then a single UpdateList follows.
            this.applySortForListOptimize = false;
            this.rootNode.SortByTable(table);
            this.applySortForListOptimize = true;

            this.UpdateList();
        }

        public void BuildGroups()
        {
            this.applySortForListOptimize = false;
            this.rootNode.BuildGroups(null, -1);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        public void RemoveGroups()
        {
            this.applySortForListOptimize = false;
            this.rootNode.RemoveGroups(null, -1);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        public void AddGroup(GridEXGroup group)
        {
            this.applySortForListOptimize = false;
            this.rootNode.ClearGroups(group.Table);
            this.rootNode.BuildGroups(group.Table, group.Level);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        public void RemoveGroup(GridEXGroup group)
        {
            this.applySortForListOptimize = false;
            this.rootNode.RemoveGroups(group.Table, group.Level);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        public void MakeTableFilter(GridEXTable table)
        {
            this.applySortForListOptimize = false;
            this.rootNode.MakeTableFilter(table);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        public void RegroupTable(GridEXTable table)
        {
            this.applySortForListOptimize = false;
            this.rootNode.ClearGroups(table);
            this.rootNode.GroupTable(table);
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

        /// <summary>
        /// An index of -1 searches from the start of the tree. Otherwise the search starts at the
        /// row pos steps away: index 5 with pos 1 starts at row 6, and pos -1 searches backwards. A
        /// start outside the list returns null. A start at -1 or -2 uses the new or filter row.
        /// </summary>
        public Node FindMatchingRow(GridEXFilterCondition filter, int index, int pos)
        {
            Node next = null;
            if (index != -1)
            {
                try
                {
                    next = this[index + pos];
                }
                catch
                {
                    return null;
                }
            }
            return this.rootNode.FindMatchingRow(filter, pos, next);
        }

        /// <summary>
        /// Join the child tables of this table to this table.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="joinTable"></param>
        public void JoinTables(GridEXTable table, GridEXTable joinTable)
        {
            this.rootNode.JoinTables(table, joinTable);
        }

        /// <summary>
        /// Removes the filter applied to the list.
        /// </summary>
        public void RemoveFilter()
        {
            this.applySortForListOptimize = false;
            this.rootNode.RemoveFilter();
            this.applySortForListOptimize = true;
            this.UpdateList();
        }

		/// <summary>
		/// Returns a Node object using its id.
		/// </summary>
		/// <param name="row">Id.</param>
		/// <returns>Node object.</returns>
		public Node GetRowById(int row)
		{
            return this.rootNode.GetRowById(row);
		}

        public Node GetRowByValue(object value)
        {
            return this.rootNode.GetRowByValue(value);
        }

        /// <summary>
        /// Collects rows with the same walk as the display list but without new rows. sourceList
        /// includes collapsed children and resets their base rows. A non-null tableUsed limits
        /// descent to child lists of that table, though the top list is always included. backup
        /// keeps only rows whose LoadRowsToBackup returns true.
        /// </summary>
        public ArrayList GetAllRows(bool sourceList, bool backup)
        {
            ArrayList result = new ArrayList();
            this.UpdateChildsForListRecursive(result, this.rootNode.GetChildNode(0), sourceList, null, backup);
            return result;
        }

        public ArrayList GetAllRowsForCurrentTable(bool sourceList, bool backup)
        {
            ArrayList result = new ArrayList();
            this.UpdateChildsForListRecursive(result, this.rootNode.GetChildNode(0), sourceList, this.InnerGridEX.RootTable, backup);
            return result;
        }

        private int UpdateChildsForListRecursive(ArrayList list, RowList rowsList, bool sourceList, GridEXTable tableUsed, bool backup)
        {
            int result = 0;
            if (rowsList == null)
            {
                return 0;
            }

            // Defines if should group totals be added to the list.
            bool addGrouptotal = false;
            if (rowsList.group != null)
            {
                addGrouptotal = rowsList.Table.EffectiveGroupTotals == GroupTotals.Always;
            }

            // Now is safe to add the rows.
            int nChilds;
            int j;
            RowList cell;

            foreach (Node o in rowsList)
            {
                if (!backup || o.LoadRowsToBackup())
                {
                    list.Add(o);
                    result++;
                }

                // Children are visited when the row is expanded or sourceList is set, so
                // sourceList reaches rows that are not displayed.
                if (o.IsExpanded || sourceList)
                {
                    if (sourceList)
                    {
                        o.ResetBaseRows();
                    }
                    nChilds = o.ChildListCount;
                    for (j = 0; j < nChilds; j++)
                    {
                        cell = o.GetChildNode(j);
                        if (tableUsed == null || cell.Table == tableUsed)
                        {
                            result += this.UpdateChildsForListRecursive(list, cell, sourceList, tableUsed, backup);
                        }
                    }
                }
                if (addGrouptotal)
                {
                    if (!backup || o.GetChildNode(0).TotalRow.LoadRowsToBackup())
                    {
                        list.Add(o.GetChildNode(0).TotalRow);
                        result++;
                    }
                }
            }

            // Now add the group footer.
            addGrouptotal = false;
            if (rowsList.ParentRow.RowType == InternalRowType.GroupHeaderRow)
            {
                addGrouptotal = (rowsList.ParentRow.IsExpanded || sourceList) && rowsList.Table.EffectiveGroupTotals == GroupTotals.ExpandedGroup;
                if (addGrouptotal && (!backup || rowsList.TotalRow.LoadRowsToBackup()))
                {
                    list.Add(rowsList.TotalRow);
                    result++;
                }
            }
            else
            {
                if (rowsList.Table.HasTotalRow &&
                    rowsList.ParentRow.RowType != InternalRowType.GroupHeaderRow &&
                    rowsList.Count > 0)
                {
                    if (!backup || rowsList.TotalRow.LoadRowsToBackup())
                    {
                        list.Add(rowsList.TotalRow);
                        result++;
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Gathers the column's value from every row in each grouped child list of the table. Bound
		/// columns read it from the node, and unbound ones need a GridEXRow. The result is an item
		/// list with display text from column.GetText, null values skipped, and sorted.
		/// </summary>
		internal GridEXValueListItemCollection GetValueList(GridEXTable table, GridEXColumn column)
		{
            ValueSet values = new ValueSet();

            ArrayList lists = this.rootNode.GetGroupedChildsListFor(table);

            GridEX grid;
            GridEXRow r;

            if (!column.Bound)
            {
                grid = InnerGridEX;

                foreach (RowList rList in lists)
                {
                    foreach (Node node in rList)
                    {
                        // If unbound we has no other alternative to use GridEXRow.
                        r = grid.GetRow(node);
                        values.Add(r.Cells[column.ordinal].Value);
                    }
                }
            }
            else
            {
                foreach (RowList rList in lists)
                {
                    foreach (Node node in rList)
                    {
                        // If the column is bound we use the value to avoid
                        // the creation of a GridEXRow.
                        values.Add(column.GetBoundValue(node));
                    }
                }
            }

            GridEXValueListItemCollection list =
                new GridEXValueListItemCollection();

            foreach (object o2 in values)
            {
                // If no null added to list.
                if (o2 == null)
                {
                    continue;
                }

                GridEXValueListItem valueItem =
                    new GridEXValueListItem(o2, column.GetText(o2, true), -1);
                list.Add(valueItem);
            }

            list.Sort();
			return list;
		}

        internal RowList GetRootList()
        {
            return this.rootNode.GetChildNode(0);
        }

        internal Node GetRecordAt(int index)
        {
            return this.rootNode.GetRecordAt(index);
        }

        internal ArrayList CollectRows()
        {
            ArrayList result = new ArrayList();
            this.rootNode.CollectRows(result);
            return result;
        }

        /// <summary>
        /// Asks the root for table info with a null table and reports its HasRows flag.
        /// </summary>
        internal bool HasTableRows
        {
            get {return this.rootNode.GetTableInfo(null).HasRows;}
        }

        #endregion
    }
}
