/*
 * Keeps a grid's rows in a tree of nested row lists and turns that tree into one flat, ordered
 * list of the rows on screen. GridRowList holds the rows of one level, either records or group
 * header rows. It sorts, groups, filters and prunes itself by building a new list and handing it
 * to its owner through SetRowList, rather than changing its own contents. GridRowManager owns a
 * root row whose first child list is the top-level GridRowList; Refresh walks that tree depth
 * first and writes each listed row's position into its ajk field. RowSortComparer and
 * RowGroupComparer order rows by sort keys and by group columns, falling back to comparing the
 * rows' d() values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Add keeps each row's aji equal to its position, and Insert and Remove renumber the rows that
	/// still report this list. A new row is attached with a((JNSBG)this) whenever it goes in
	/// through Add or Insert.
	/// </summary>
	internal class GridRowList : ICollection, IEnumerable, JNSBG
	{
		/// <summary>
		/// Set to null by Release and ReleaseGroups, so any member that reads rows throws after
		/// either call.
		/// </summary>
		private ArrayList rows;
		internal JNSBE owner;
		/// <summary>
		/// Non-null when this list holds group header rows for this group; Release, FindNext,
		/// FindPrevious, AddRow and RemoveEmptyGroups branch on it.
		/// </summary>
		internal GridEXGroup group;
		/// <summary>
		/// Created on first read of TotalRow and stays null when CreateTotalRow finds no usable
		/// parent row.
		/// </summary>
		private JNSBF totalRow;
		/// <summary>
		/// Set by Sort to whether the table has sort keys; ApplyFilter copies it because filtering
		/// keeps the existing order.
		/// </summary>
		internal bool isSorted;

		// Methods
		public GridRowList(JNSBE owner, IList sourceList)
		{
			if (owner == null)
			{
				throw new ArgumentNullException();
			}
			// Must be assigned before the loop below, because Table reads owner.Table.
			this.owner = owner;
			if (sourceList != null)
			{
				int count = sourceList.Count;
				this.rows = new ArrayList(count + 1);
				for (int index = 0; index < count; index++)
				{
					// Each source item becomes a Record row carrying its source index; the fourth
					// argument is true when the table has child tables.
					JNSBF item = new JNSBF(this, index, InternalRowType.Record, (this.Table.ChildTables.Count > 0), sourceList[index]);
					this.Add(item);
				}
			}
			else
			{
				// Lists built this way start empty and are filled later, as GroupBy, ApplyFilter
				// and CreateGroupRow do.
				this.rows = new ArrayList(2);
			}
		}

		// Properties
		public JNSBF ParentRow
		{
			get
			{
				if (this.owner == null)
				{
					return null;
				}
				return this.owner.RowListOwnerParentRow;
			}
		}

		public GridEXTable Table
		{
			get
			{
				if (this.owner != null)
				{
					return this.owner.Table;
				}
				return null;
			}
		}

		public BRARORA RowChildrenOwner
		{
			get
			{
				if (this.owner != null)
				{
					return this.owner.RowChildrenOwner;
				}
				return null;
			}
		}

		public int Count
		{
			get
			{
				return this.rows.Count;
			}
		}

		public JNSBF this[int index]
		{
			get
			{
				return (JNSBF)this.rows[index];
			}
		}

		public void CopyTo(Array array, int index)
		{
			this.rows.CopyTo(array, index);
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return this.rows.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return this.rows.SyncRoot;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.rows.GetEnumerator();
		}

		public void Add(JNSBF rowSourceItem)
		{
			// Set before appending, so aji equals the new index: on a list of 3 rows the new row
			// gets aji 3.
			rowSourceItem.aji = this.rows.Count;
			this.rows.Add(rowSourceItem);
			rowSourceItem.a((JNSBG)this);
		}

		public void Insert(int index, JNSBF rowSourceItem)
		{
			this.rows.Insert(index, rowSourceItem);
			rowSourceItem.a((JNSBG)this);
			// Inserting shifts every later row by one, so all positions are recomputed.
			this.UpdateIndexes();
		}

		public void RemoveAt(int index)
		{
			JNSBF row = this[index];
			// Goes through Remove, which drops the first equal entry and renumbers the rest.
			this.Remove(row);
		}

		public void Remove(JNSBF rowSourceItem)
		{
			this.rows.Remove(rowSourceItem);
			this.UpdateIndexes();
		}

		internal void Release()
		{
			// Group lists call cbv on every header row. Record lists only detach rows whose a()
			// still returns this list, so rows that ApplyFilter or GroupBy have already added to a
			// newer list are left attached there.
			if (this.group != null)
			{
                for (int i = 0; i < this.rows.Count; i++)
                {
                    ((JNSBF)this.rows[i]).cbv();                 
                }   
			}
			else
			{
                for (int i = 0; i < this.rows.Count; i++)
                {
                    if (((JNSBF)this.rows[i]).a() == this)
                    {
                        ((JNSBF)this.rows[i]).a((JNSBG)null);
                    }            
                }   
			}
			// After these steps the list cannot be used again, since rows is null.
			this.rows.Clear();
			this.rows.TrimToSize();
			this.rows = null;
			this.group = null;
			this.owner = null;
			if (this.totalRow != null)
			{
				this.totalRow.cbv();
				this.totalRow = null;
			}
		}

		/// <summary>
		/// Does nothing for record lists. For group lists it calls cby on each header rather than
		/// cbv, then drops the list's state as Release does.
		/// </summary>
		internal void ReleaseGroups()
		{
			if (this.group != null)
			{
                for (int i = 0; i < this.rows.Count; i++)
                {
                    ((JNSBF)this.rows[i]).cby();                
                }   
				
				this.rows.Clear();
				this.rows = null;
				this.group = null;
				this.owner = null;
				if (this.totalRow != null)
				{
					this.totalRow.cbv();
					this.totalRow = null;
				}
			}
		}

		/// <summary>
		/// Detaches every row but keeps the rows array, so unlike Release the list stays usable.
		/// </summary>
		public void Detach()
		{
			foreach (JNSBF row in this.rows)
			{
				row.a((JNSBG)null);
			}
			this.rows.Clear();
		}

		public void Clear()
		{
			// Empties the list without detaching rows or touching their aji values.
			this.rows.Clear();
		}

		private void CreateTotalRow()
		{
			if (this.ParentRow == null)
			{
				return;
			}
			// A Root or Record parent gives a TotalRow and a GroupHeaderRow parent gives a
			// GroupTotalRow. Any other parent type leaves totalRow null, so the TotalRow getter
			// returns null and tries again on its next read.
			InternalRowType type = this.ParentRow.a();
			switch (type)
			{
				case InternalRowType.Root:
				case InternalRowType.Record:
					{
						type = InternalRowType.TotalRow;
						break;
					}
				case InternalRowType.GroupHeaderRow:
					{
						type = InternalRowType.GroupTotalRow;
						break;
					}
				default:
					{
						return;
					}
			}
			// The total row belongs to this list, with index -1, no child tables and no source
			// item.
			this.totalRow = new JNSBF(this, -1, type, false, null);
		}

		public JNSBF TotalRow
		{
			get
			{
				if (this.totalRow == null)
				{
					this.CreateTotalRow();
				}
				return this.totalRow;
			}
		}

		public JNSBF NewRow
		{
			get
			{
				BRARORA childrenOwner = this.RowChildrenOwner;
				if (childrenOwner != null)
				{
					// The new row comes from the children owner; without one, through a null
					// owner, NewRow is null.
					return childrenOwner.a(this);
				}
				return null;
			}
		}

		public JNSBF FindNext(GridEXFilterCondition f, JNSBF rowSourceItem)
		{
			// flag becomes true once the start point has been passed, and from then on rows are
			// tested. flag2 is true when the start row is not a child of this list's parent row,
			// so ccf decides where the start lies. A null start searches from the first row.
			bool flag = false;
			bool flag2 = false;
			JNSBF parentRow = this.ParentRow;
			if (rowSourceItem == null)
			{
				flag = true;
			}
			else
			{
				if (rowSourceItem.h() != parentRow)
				{
					flag2 = true;
				}
				// When the start row equals parentRow.cbe(...) for its own a() value, the whole
				// list is searched from the top and the start row is cleared.
				if (rowSourceItem == parentRow.cbe(rowSourceItem.a()))
				{
					flag = true;
					rowSourceItem = null;
				}
			}
            for (int i = 0; i < this.Count; i++)
            {
				if (!flag)
                {
					if (!flag2)
                    {
						// The start row itself is tested on this pass, because flag is checked
						// again below. GridRowManager.Find already passes the row one step past
						// the current one.
						if (rowSourceItem == this[i])
                        {
							flag = true;
							rowSourceItem = null;
						}
					}
                    else
                    {
						// Here the row at which ccf turns true is skipped by continue, and testing
						// starts with the next row.
						flag = rowSourceItem.ccf(this[i]);
						if (flag)
                        {
							rowSourceItem = null;
							continue;
						}
                    }
                }
                if (flag)
                {
                    JNSBF row;
                    // Rows of another table, and all group header rows, are not tested directly.
                    // The search descends into each through a(f, 1, rowSourceItem), and
                    // rowSourceItem is cleared after the first descent so later rows are searched
                    // from their own start.
                    if ((this.Table != f.b()) || (this.group != null))
                    {
                        row = this[i].a(f, 1, rowSourceItem);
                        if (row != null)
                        {
                            return row;
						}
						rowSourceItem = null;
					}
					else if (f.a(this[i]))
                    {
                        return this[i];
					}
				}
			}
			return null;
		}

		public JNSBF FindPrevious(GridEXFilterCondition f, JNSBF rowSourceItem)
		{
            // Mirrors FindNext but walks from the last index down and descends with direction -1.
            // The start is cleared when it equals cbg(...), or for a group header parent cca(...),
            // and otherwise ccb(...).
            bool flag = false;
            bool flag2 = false;
            JNSBF parentRow = this.ParentRow;
            if (rowSourceItem == null)
            {
                flag = true;
            }
            else
            {
                if (rowSourceItem.h() != parentRow)
                {
                    flag2 = true;
                }
                if (rowSourceItem == parentRow.cbg(rowSourceItem.a()))
                {
                    flag = true;
                }
                if (parentRow.a() == InternalRowType.GroupHeaderRow)
                {
                    if (rowSourceItem == parentRow.cca(rowSourceItem.a()))
                    {
                        flag = true;
                    }
                }
                else if (rowSourceItem == parentRow.ccb(rowSourceItem.a()))
                {
                    flag = true;
                }
                if (flag)
                {
                    rowSourceItem = null;
                }
            }

            for (int i = this.Count - 1; i >= 0; i--)
            {
                JNSBF row = this[i];
                if (!flag)
                {
                    if (!flag2)
                    {
                        flag = rowSourceItem == row;
                    }
                    else
                    {
                        // Unlike FindNext there is no continue, so the row at which ccf turns true
                        // is itself searched.
                        flag = rowSourceItem.ccf(row);
                    }
                }
                if (flag)
                {
                    if ((this.Table != f.b()) || (this.group != null))
                    {
                        JNSBF row2 = row.a(f, -1, rowSourceItem);
                        if (row2 != null)
                        {
                            return row2;
                        }
                        rowSourceItem = null;
                    }
                    else if (f.a(row))
                    {
                        return row;
                    }
                }
            }
			return null;
		}

		public JNSBF FilterRow
		{
			get
			{
				BRARORA childrenOwner = this.RowChildrenOwner;
				if (childrenOwner != null)
				{
					return childrenOwner.b(this);
				}
				return null;
			}
		}

		public bool ContainedInOwner
		{
			get
			{
				BRARORA childrenOwner = this.RowChildrenOwner;
				// False when there is no children owner; otherwise the owner's cdq decides.
				return ((childrenOwner != null) && childrenOwner.cdq(this));
			}
		}

		// Properties
		public JNSAX DataManager
		{
			get
			{
				// Resolved through the parent row, so a list with no parent row has no
				// DataManager.
				if (this.ParentRow != null)
				{
					return this.ParentRow.a().DataManager;
				}
				return null;
			}
		}

		public GridRowList ParentList
		{
			get
			{
				// This list is its own parent list; GridRowManager returns null here.
				return this;
			}
		}

		public GridRowManager GetRowManager()
		{
			if (this.ParentRow != null)
			{
				return this.ParentRow.a().GetRowManager();
			}
			return null;
		}

		public JNSBF FirstRow
		{
			get
			{
				if (this.rows.Count > 0)
				{
					return (JNSBF)this.rows[0];
				}
				return null;
			}
		}

		public JNSBF LastRow
		{
			get
			{
				if (this.rows.Count > 0)
				{
					return (JNSBF)this.rows[this.rows.Count - 1];
				}
				return null;
			}
		}

		public void Sort()
		{
			// Lists of 0 or 1 rows are not reordered, but isSorted is still updated below.
			if (this.Count > 1)
			{
				RowSortComparer comparer = new RowSortComparer(this.Table);
				// DataManager must be non-null here, that is, the list needs a parent row once it
				// has two or more rows.
				this.DataManager.a();
				GridEXTable table = this.Table;
				foreach (JNSBF item in this.rows)
				{
					// Each row gets a(table) before sorting; RowSortComparer reads each row's aix
					// array by sort key index.
					item.a(table);
				}
				this.rows.Sort(comparer);
				this.UpdateIndexes();
				// After sorting, each row's aiz is cleared and cbh is called.
				foreach (JNSBF item2 in this.rows)
				{
					item2.aiz = null;
					item2.cbh();
				}
			}
			this.isSorted = this.Table.SortKeys.Count > 0;
		}

		/// <summary>
		/// A linear scan that inserts before the first existing row that compares greater or equal.
		/// With keys 1,3,3,5 a new 3 lands at index 1, ahead of the existing 3s. If no row compares
		/// higher, the row is appended.
		/// </summary>
		public void InsertSorted(JNSBF rowSource)
		{
			// Attached before comparing, and again by Insert or Add.
			rowSource.a((JNSBG)this);
			IComparer comparer = new RowSortComparer(this.Table);
			rowSource.a(this.Table);
			for (int i = 0; i < this.rows.Count; i++)
			{
				JNSBF item = (JNSBF)this.rows[i];
				item.a(this.Table);
				if (comparer.Compare(rowSource, item) <= 0)
				{
					this.Insert(i, rowSource);
					rowSource.cbh();
					item.cbh();
					return;
				}
				// cbh is called on each row once it has been compared, whether or not the insert
				// happens there.
				item.cbh();
			}
			rowSource.cbh();
			this.Add(rowSource);
		}

		public void AppendRaw(JNSBF rowSource)
		{
			// Skips the aji assignment and attachment that Add performs.
			this.rows.Add(rowSource);
		}

		/// <summary>
		/// Routes one new row down the group tree. A record list inserts it in sort order. A group
		/// list looks for a header whose ajn compares equal to the row's b(group) value, creating
		/// and placing a new header when none matches, and then recurses into that header's first
		/// child list.
		/// </summary>
		public void AddRow(JNSBF rowSourceItem)
		{
			if ((this.DataManager != null) && (this.DataManager.a() != null))
			{
				this.DataManager.a().c(rowSourceItem);
				rowSourceItem.aiz = null;
			}
			if (this.group == null)
			{
				this.InsertSorted(rowSourceItem);
				return;
			}
			bool flag = false;
            for (int i = 0; i < this.rows.Count; i++)
            {
                // CreateGroupRow sets ajn from the same b(group) call, so equal values meet the
                // same header.
                flag = this.group.Column.a(this.group, rowSourceItem.b(this.group), ((JNSBF)this.rows[i]).ajn, true) == 0;
                if (flag)
                {
                    GridRowList rowList = ((JNSBF)this.rows[i]).cbm(0);
                    rowList.AddRow(rowSourceItem);
                    break;
                }   
            }   
			if (!flag)
			{
				JNSBF item = this.CreateGroupRow(rowSourceItem, this.group);
				// For example, with two table groups and bqp 0, 0 < 1 holds, so the new header's
				// child list gets Groups[Index + 1]. A header of the last group gets a child list
				// with no group, which holds records.
				if (this.group.bqp < (this.Table.Groups.Count - 1))
				{
					item.cbm(0).group = this.Table.Groups[this.group.Index + 1];
				}
				int num2 = 0;
				bool flag2 = false;
				for (int j = 0; j < this.rows.Count; j++)
				{
					num2 = this.group.Column.a(this.group, rowSourceItem.b(this.group), this[j].ajn, true);
					// Ascending places the header before the first one whose value is not smaller;
					// Descending places it before the first one that is not larger.
					if (this.group.SortOrder == SortOrder.Ascending)
					{
						if (num2 <= 0)
						{
							this.Insert(j, item);
							flag2 = true;
							break;
						}
						continue;
					}
					if (this.group.SortOrder == SortOrder.Descending)
					{
						if (num2 >= 0)
						{
							this.Insert(j, item);
							flag2 = true;
							break;
						}
						continue;
					}
					// With any other sort order, the header is appended on the first pass.
					this.Add(item);
					flag2 = true;
					break;
				}
				// Reached when the list is empty or no header sorts after the new one.
				if (!flag2)
				{
					this.Add(item);
				}
				item.cbm(0).AddRow(rowSourceItem);
			}
		}

		public JNSBF FindByIndex(int index)
		{
			// A linear scan that returns the first row whose d() equals index, or null if none
			// does.
			foreach (JNSBF item in this.rows)
			{
				if (item.d() == index)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Renumbers and re-attaches every row. UpdateIndexes, by contrast, only touches rows that
		/// already report this list.
		/// </summary>
		public void Reindex()
		{
			int index = 0;
			foreach (JNSBF row in this.rows)
			{
				row.aji = index;
				row.a((JNSBG)this);
				index++;
			}
		}

		public void ApplyGroups()
		{
			// Rows are sorted by all group columns first, because GroupBy only opens a new header
			// when neighbouring rows differ.
			IComparer comparer = new RowGroupComparer(this.Table);
			this.DataManager.a();
			foreach (JNSBF item in this.rows)
			{
				item.b(this.Table);
			}
			this.rows.Sort(comparer);
			foreach (GridEXGroup tableGroup in this.Table.Groups)
			{
				// cbf is called anew for each group, after the previous pass's GroupBy calls have
				// replaced lists through SetRowList.
				ArrayList list = this.ParentRow.cbf(this.Table);
				foreach (GridRowList childList in list)
				{
					childList.GroupBy(tableGroup);
				}
				list.Clear();
			}
			if (this.Table.SortKeys.Count > 0)
			{
				ArrayList list2 = this.ParentRow.cbf(this.Table);
				foreach (GridRowList childList2 in list2)
				{
					childList2.Sort();
				}
				list2.Clear();
			}
			// Each top-level row then has aiz cleared and caw called.
			foreach (JNSBF item2 in this.rows)
			{
				item2.aiz = null;
				item2.caw();
			}
		}

		/// <summary>
		/// Makes one pass and starts a new header each time a row compares unequal to the current
		/// header's ajn. The rows must already be ordered by this group: values A,A,B,A would give
		/// headers A,B,A. The new header list replaces this list through the owner.
		/// </summary>
		internal void GroupBy(GridEXGroup parentGroup)
		{
            GridRowList rowList;
			GridRowList rowList2 = null;
			JNSBF parentRow = null;
			bool flag = true;

            rowList = new GridRowList(this.owner, null);

            for (int i = 0; i < this.rows.Count; i++)
            {
                if (parentRow != null)
                {
                    // On the first row flag is still true from its initial value, so a first
                    // header is always opened.
                    flag = (int)parentGroup.Column.a(parentGroup, ((JNSBF)this.rows[i]).b(parentGroup), parentRow.ajn, true) != 0 ? true : false;
                }
                if (flag)
                {
                    if (rowList2 != null)
                    {
                        // The previous header's child list is finished here, so its spare capacity
                        // is trimmed.
                        rowList2.TrimToSize();
                    }
                    parentRow = this.CreateGroupRow(((JNSBF)this.rows[i]), parentGroup);
                    rowList.Add(parentRow);
                    rowList2 = parentRow.cbm(0);
                }
                if (rowList2 != null)
                {
                    rowList2.Add((JNSBF)this.rows[i]);
                }    
            }

			rowList.group = parentGroup;
			this.owner.SetRowList(rowList);
		}

		/// <summary>
		/// Rows passing the filter get ajs false and move to a new list, which renumbers them. The
		/// rest get ajs true and stay only in this list, which the owner then replaces.
		/// </summary>
		internal void ApplyFilter()
		{
			GridRowList filteredList = new GridRowList(this.owner, null);
			filteredList.isSorted = this.isSorted;
			GridEXFilterCondition filterApplied = this.Table.FilterApplied;
			foreach (JNSBF row in this.rows)
			{
				if (filterApplied.a(row))
				{
					row.ajs = false;
					filteredList.Add(row);
				}
				else
				{
					row.ajs = true;
				}
			}
			this.owner.SetRowList(filteredList);
		}

		internal void FilterByChildRows(GridEXTable table)
		{
            GridRowList list;
			GridRowList filteredList = new GridRowList(this.owner, null);
            for (int i = 0; i < this.rows.Count; i++)
            {
                list = ((JNSBF)this.rows[i]).cbb(table);
                // Rows with no list for the table (null) are kept; only rows whose list exists and
                // is empty are dropped.
                if ((list == null) || (list.Count > 0))
                {
                    filteredList.Add(((JNSBF)this.rows[i]));
                }     
            }  

			this.owner.SetRowList(filteredList);
		}

		private JNSBF CreateGroupRow(JNSBF ownerParentRow, GridEXGroup parentGroup)
		{
			// A header row starts with no parent list and index -1. It gets ajn from b(group), ajo
			// from a(group), and a child list owned by the header itself.
			JNSBF item = new JNSBF(null, -1, InternalRowType.GroupHeaderRow, true, null);
			item.ajn = ownerParentRow.b(parentGroup);
			item.ajo = ownerParentRow.a(parentGroup);
			GridRowList rowList = new GridRowList(item, null);
			rowList.isSorted = this.Table.SortKeys.Count > 0;
			item.a(rowList);
			item.a(this.Table.p());
			return item;
		}

		public void TrimToSize()
		{
			this.rows.TrimToSize();
		}

		private void UpdateIndexes()
		{
            for (int i = 0; i < this.rows.Count; i++)
            {
                // Rows that now report another list keep their aji unchanged.
                if (((JNSBF)this.rows[i]).a() == this)
                {
                    ((JNSBF)this.rows[i]).aji = i;
                }    
            }
		}

		/// <summary>
		/// Prunes depth first, so a header whose sub-headers all turn out empty is dropped as well.
		/// Record lists (group null) are left as they are, which ends the recursion.
		/// </summary>
		internal void RemoveEmptyGroups()
		{
			if (this.group != null)
			{
                GridRowList list;
				GridRowList rowList = new GridRowList(this.owner, null);
				rowList.group = this.group;

                for (int i = 0; i < this.rows.Count; i++)
                {
                    list = ((JNSBF)this.rows[i]).cbm(0);
                    list.RemoveEmptyGroups();
                    // Reads cbm(0) again rather than reusing list, because the recursive call may
                    // have replaced the header's list through SetRowList.
                    if (((JNSBF)this.rows[i]).cbm(0).Count > 0)
                    {
                        rowList.Add(((JNSBF)this.rows[i]));
                    }    
                }    

				this.owner.SetRowList(rowList);
			}
		}
	}

	/// <summary>
	/// Builds and caches the flat list of rows shown, starting from rootRow, and tracks the current
	/// row by reference.
	/// </summary>
	internal class GridRowManager : JNSBG
	{
		private ArrayList visibleRows;
		private JNSAX owner;
		internal JNSBF rootRow;
		private JNSBF currentRow;
		/// <summary>
		/// While false, Refresh does nothing; bulk operations clear it so the visible list is
		/// rebuilt only once at the end.
		/// </summary>
		internal bool refreshEnabled = true;

		// Methods
		internal GridRowManager(JNSAX owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException();
			}
			this.owner = owner;
			this.rootRow = new JNSBF(this, -1, InternalRowType.Root, true, null);
			// The root gets ajk -2, outside the 0-based positions that Refresh assigns to listed
			// rows.
			this.rootRow.ajk = -2;
			this.rootRow.d(false);
			this.visibleRows = new ArrayList();
		}

		// Properties
		public JNSBF ParentRow
		{
			get
			{
				return null;
			}
		}

		public GridRowList ParentList
		{
			get
			{
				return null;
			}
		}

		public BRARORA RowChildrenOwner
		{
			get
			{
				return null;
			}
		}

		public GridEXTable Table
		{
			get
			{
				return null;
			}
		}

		public JNSAX DataManager
		{
			get
			{
				return this.owner;
			}
		}

		public GridRowManager GetRowManager()
		{
			return this;
		}

		public JNSAX Owner
		{
			get
			{
				return this.owner;
			}
		}

		public void Add(JNSBF rowSourceItem)
		{
			// The argument is ignored; the call only rebuilds the visible list.
			this.Refresh();
		}

		public void RefreshGrid()
		{
			this.Refresh();
			this.Grid.o();
		}

		public GridEX Grid
		{
			get
			{
				return this.owner.a();
			}
		}

		public void Refresh()
		{
			if (this.refreshEnabled)
			{
				this.visibleRows.Clear();
				this.visibleRows = null;
				this.visibleRows = new ArrayList();
				// Rebuilds from the root's first child list, then numbers the rows, then passes
				// the new count to the grid through b.
				this.AddVisibleRows(this.rootRow.cbm(0));
				this.UpdateRowPositions();
				this.Grid.b(this.RowCount);
			}
		}

		internal void SyncCurrency(CurrencyManager currencyManager)
		{
			this.Refresh();
			// The rows are rebuilt before the grid receives the currency manager.
			this.Grid.b(currencyManager);
		}

		// Properties
		public int RootCount
		{
			get
			{
				return this.rootRow.cav();
			}
		}

		public JNSBF NewRow
		{
			get
			{
				GridRowList rowList = this.rootRow.cbm(0);
				if (rowList != null)
				{
					return rowList.NewRow;
				}
				return null;
			}
		}

		public JNSBF RootRelatedRow
		{
			get
			{
				return this.rootRow.b();
			}
		}

		public JNSBF FilterRow
		{
			get
			{
				GridRowList rowList = this.rootRow.cbm(0);
				if (rowList != null)
				{
					return rowList.FilterRow;
				}
				return null;
			}
		}

		public JNSBF TotalRow
		{
			get
			{
				GridRowList rowList = this.rootRow.cbm(0);
				return rowList.TotalRow;
			}
		}

		/// <summary>
		/// Appends one list and everything visible under it in display order, returning how many
		/// rows it added. For example, 2 collapsed records with a bottom new row and a table total
		/// add 2 + 1 + 1 = 4.
		/// </summary>
		private int AddVisibleRows(GridRowList rowList)
		{
			int num = 0;
			int num2 = 0;
			if (rowList == null)
			{
				return 0;
			}
			GridEXTable table = rowList.Table;
			bool flag = false;
			// No new row is added for lists under a group header. For others, when i() is true,
			// TopRow gives -1 (new row first) and, for a table without groups, any other position
			// gives 1 (new row after the records).
			if ((table != null) && (rowList.ParentRow.a() != InternalRowType.GroupHeaderRow))
			{
				if (!table.a() || (table.a() == NewRowPosition.BottomRow))
				{
					if (table.i())
					{
						if (table.a() == NewRowPosition.TopRow)
						{
							num2 = -1;
						}
						else if (table.Groups.Count == 0)
						{
							num2 = 1;
						}
					}
				}
			}
			if (num2 == -1)
			{
				this.visibleRows.Add(rowList.NewRow);
				num++;
			}
			if (rowList.group != null)
			{
				// With GroupTotals.Always, each header's group total row follows right after that
				// header and its expanded children.
				flag = rowList.Table.a() == GroupTotals.Always;
			}
			foreach (JNSBF row in rowList)
			{
				this.visibleRows.Add(row);
				num++;
				// Children are listed only for rows where c() is true, in TableView, and only when
				// the grid is hierarchical or the row is a group header; each of the e() child
				// lists is recursed.
				if (row.c() && (this.Grid.View == GridEXView.TableView))
				{
					if (this.Grid.Hierarchical || (row.a() == InternalRowType.GroupHeaderRow))
					{
						int num4 = row.e();
						for (int i = 0; i < num4; i++)
						{
							num += this.AddVisibleRows(row.cbm(i));
						}
					}
				}
				if (flag)
				{
					this.visibleRows.Add(row.cbm(0).TotalRow);
					num++;
				}
			}
			if (num2 == 1)
			{
				JNSBF item = rowList.NewRow;
				this.visibleRows.Add(item);
				num++;
				if (item.b() != null)
				{
					if ((item.c() && (this.Grid.View == GridEXView.TableView)) && this.Grid.Hierarchical)
					{
						int num5 = item.e();
						for (int j = 0; j < num5; j++)
						{
							num += this.AddVisibleRows(item.cbm(j));
						}
					}
					if (flag)
					{
						this.visibleRows.Add(item.cbm(0).TotalRow);
						num++;
					}
				}
			}
			flag = false;
			// A group-level list closes with its total row when its header's c() is true under
			// GroupTotals.ExpandedGroup. Otherwise a non-empty table-level list in TableView
			// closes with the table total when m() is true.
			if (rowList.ParentRow.a() == InternalRowType.GroupHeaderRow)
			{
				flag = (rowList.ParentRow.c() && rowList.Table.a() == GroupTotals.ExpandedGroup);
				if (flag)
				{
					this.visibleRows.Add(rowList.TotalRow);
					num++;
				}
			}
			else if ((rowList.Table != null) && ((rowList.Table.m() && (rowList.ParentRow.a() != InternalRowType.GroupHeaderRow)) && (rowList.Count > 0)) && (this.Grid.View == GridEXView.TableView))
			{
				this.visibleRows.Add(rowList.TotalRow);
				num++;
			}
			return num;
		}

		private void UpdateRowPositions()
		{
			int index = 0;
			// The new row gets -1 first; if it was listed at the top or bottom, the loop then
			// overwrites that with its real position.
			if (this.NewRow != null)
			{
				this.NewRow.ajk = -1;
			}
			foreach (JNSBF row in this.visibleRows)
			{
				row.ajk = index;
				index++;
			}
		}

		public JNSBF this[int rowIndex]
		{
			get
			{
				// -2 and -1 are reserved for the filter row and new row; any other value outside
				// 0..RowCount-1 makes ArrayList throw.
				if (rowIndex == -2)
				{
					return this.FilterRow;
				}
				if (rowIndex == -1)
				{
					return this.NewRow;
				}
				return (JNSBF)this.visibleRows[rowIndex];
			}
		}

		public int RowCount
		{
			get
			{
				return this.visibleRows.Count;
			}
		}

		public void SetCurrentRow(int index)
		{
			// Any index outside the listed rows, including -1 and -2, clears the current row
			// instead of throwing.
			if ((index < 0) || (index >= this.visibleRows.Count))
			{
				this.currentRow = null;
			}
			else
			{
				this.currentRow = this[index];
			}
		}

		public JNSBF CurrentRow
		{
			get
			{
				return this.currentRow;
			}
		}

		public int CurrentRowIndex
		{
			get
			{
				if (this.currentRow == null)
				{
					return -1;
				}
				// The position recorded by the last UpdateRowPositions.
				return this.currentRow.ajk;
			}
			set
			{
				this.SetCurrentRow(value);
			}
		}

		public void SortTable(GridEXTable table)
		{
			// chy and chz wrap the work on the root row; with a null table that wrapping is
			// skipped and only f and Refresh run.
			if (table != null)
			{
				table.chy();
			}
			this.rootRow.f(table);
			this.Refresh();
			if (table != null)
			{
				table.chz();
			}
		}

		public void RegroupTable(GridEXTable table)
		{
			if (table != null)
			{
				foreach (GridEXGroup group in table.Groups)
				{
					// b() is called on each group before the table is regrouped.
					group.b();
				}
				table.chy();
			}
			this.rootRow.e(table);
			this.Refresh();
			if (table != null)
			{
				table.chz();
			}
		}

		public void Release()
		{
			this.visibleRows.Clear();
			this.visibleRows = null;
			if (this.rootRow != null)
			{
				this.rootRow.cbv();
				this.rootRow = null;
			}
			this.currentRow = null;
			this.owner = null;
		}

		public void RebuildTable(GridEXTable table)
		{
			// Any Refresh reached during the root-row call is skipped. If that call throws,
			// refreshEnabled stays false and later Refresh calls do nothing.
			this.refreshEnabled = false;
			this.rootRow.d(table);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void ExpandAll()
		{
			this.refreshEnabled = false;
			this.rootRow.a((GridEXTable)null, -1);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void CollapseAll()
		{
			this.refreshEnabled = false;
			this.rootRow.b((GridEXTable)null, -1);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void ExpandGroup(GridEXGroup pGroup)
		{
			this.refreshEnabled = false;
			// g(table) runs before a(table, bqp) expands that group level.
			this.rootRow.g(pGroup.Table);
			this.rootRow.a(pGroup.Table, pGroup.bqp);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void CollapseGroup(GridEXGroup g)
		{
			this.refreshEnabled = false;
			this.rootRow.b(g.Table, g.bqp);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void RefreshTableRows(GridEXTable table)
		{
			this.refreshEnabled = false;
			this.rootRow.c(table);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public void FilterTable(GridEXTable table)
		{
			this.refreshEnabled = false;
			// When FilterParentRows is set, g(table) runs before h(table).
			if (table.FilterParentRows)
			{
				this.rootRow.g(table);
			}
			this.rootRow.h(table);
			this.refreshEnabled = true;
			this.Refresh();
		}

		public JNSBF Find(GridEXFilterCondition f, int rowIndex, int direction)
		{
			JNSBF rowSourceItem = null;
			// rowIndex -1 searches from the start. Otherwise the search starts one step in
			// direction: rowIndex 4 with direction 1 starts at visible row 5, which is itself
			// tested. rowIndex 0 with direction -1 maps to -1, the new row, and an out-of-range
			// position makes the indexer throw, so Find returns null.
			if (rowIndex != -1)
			{
				try
				{
					rowSourceItem = this[rowIndex + direction];
				}
				catch
				{
					return null;
				}
			}
			return this.rootRow.a(f, direction, rowSourceItem);
		}

		public void ReplaceTable(GridEXTable originalTable, GridEXTable newTable)
		{
			this.rootRow.a(originalTable, newTable);
		}

		public void ResetRows()
		{
			this.refreshEnabled = false;
			this.rootRow.cce();
			this.refreshEnabled = true;
			this.Refresh();
		}

		public JNSBF FindByIndex(int index)
		{
			return this.rootRow.b(index);
		}

		public JNSBF FindByDataItem(object row)
		{
			return this.rootRow.a(row);
		}

		/// <summary>
		/// forceGroupsExpandStatus walks collapsed rows too and calls ccc on them.
		/// forceGroupsVisible keeps only rows whose g() is true, but the children of a skipped row
		/// are still collected.
		/// </summary>
		public ArrayList GetRows(bool forceGroupsExpandStatus, bool forceGroupsVisible)
		{
			ArrayList list = new ArrayList();
			this.CollectRows(list, this.rootRow.cbm(0), forceGroupsExpandStatus, null, forceGroupsVisible);
			return list;
		}

		public ArrayList GetRootTableRows(bool forceGroupsExpandStatus, bool forceGroupsVisible)
		{
			ArrayList list = new ArrayList();
			// The top-level list is always taken; deeper lists are entered only when they belong
			// to the root table.
			this.CollectRows(list, this.rootRow.cbm(0), forceGroupsExpandStatus, this.Grid.RootTable, forceGroupsVisible);
			return list;
		}

		/// <summary>
		/// Follows the same order as AddVisibleRows, but adds no new rows and does not check the
		/// view or hierarchy; it returns the number of rows added.
		/// </summary>
		private int CollectRows(ArrayList list, GridRowList rowList, bool forceGroupsExpandStatus, GridEXTable table, bool forceGroupsVisible)
		{
			int num = 0;
			if (rowList == null)
			{
				return 0;
			}
			bool flag = false;
			if (rowList.group != null)
			{
				flag = rowList.Table.a() == GroupTotals.Always;
			}
			foreach (JNSBF row in rowList)
			{
				if (!forceGroupsVisible || row.g())
				{
					list.Add(row);
					num++;
				}
				if (row.c() || forceGroupsExpandStatus)
				{
					if (forceGroupsExpandStatus)
					{
						row.ccc();
					}
					int num3 = row.e();
					for (int i = 0; i < num3; i++)
					{
						GridRowList rowList2 = row.cbm(i);
						if ((table == null) || (rowList2.Table == table))
						{
							num += this.CollectRows(list, rowList2, forceGroupsExpandStatus, table, forceGroupsVisible);
						}
					}
				}
				if (flag)
				{
					if (!forceGroupsVisible || row.cbm(0).TotalRow.g())
					{
						list.Add(row.cbm(0).TotalRow);
						num++;
					}
				}
			}
			flag = false;
			if (rowList.ParentRow.a() == InternalRowType.GroupHeaderRow)
			{
				flag = (rowList.ParentRow.c() || forceGroupsExpandStatus) && (rowList.Table.a() == GroupTotals.ExpandedGroup);
				if (flag && (!forceGroupsVisible || rowList.TotalRow.g()))
				{
					list.Add(rowList.TotalRow);
					num++;
				}
				return num;
			}
			if ((rowList.Table.m() && (rowList.ParentRow.a() != InternalRowType.GroupHeaderRow)) && (rowList.Count > 0))
			{
				if (!forceGroupsVisible || rowList.TotalRow.g())
				{
					list.Add(rowList.TotalRow);
					num++;
				}
			}
			return num;
		}

		internal GridEXValueListItemCollection GetDistinctValues(GridEXTable table, GridEXColumn column)
		{
			JNSCL hash = new JNSCL();
			ArrayList list = this.rootRow.cbf(table);
			// For text comparison, each row's displayed cell text is gathered through the grid
			// row; null entries are skipped and the items are sorted.
			if (column.CompareTarget == ColumnCompareTarget.Text)
			{
				GridEX grid = this.Grid;
				foreach (GridRowList childList in list)
				{
					foreach (JNSBF row in childList)
					{
						GridEXRow row2 = grid.g(row);
						hash.a(row2.Cells[column.bio].Text);
					}
				}
				GridEXValueListItemCollection items = new GridEXValueListItemCollection();
				foreach (object item in hash)
				{
					if (item != null)
					{
						items.Add(new GridEXValueListItem(item, string.Concat(global::b.a(""), item), -1));
					}
				}
				items.Sort();
				return items;
			}
			// Bound columns read the value from the row through column.a; unbound columns read the
			// cell Value through the grid row.
			if (column.Bound)
			{
				foreach (GridRowList childList2 in list)
				{
					foreach (JNSBF row3 in childList2)
					{
						hash.a(column.a(row3));
					}
				}
			}
			else
			{
				GridEX grid2 = this.Grid;
				foreach (GridRowList childList3 in list)
				{
					foreach (JNSBF row4 in childList3)
					{
						GridEXRow row5 = grid2.g(row4);
						hash.a(row5.Cells[column.bio].Value);
					}
				}
			}
			GridEXValueListItemCollection values2 = new GridEXValueListItemCollection();
			foreach (object obj2 in hash)
			{
				if (obj2 != null)
				{
					// Null values are skipped, and each value is shown with the text from
					// column.a(value, true).
					values2.Add(new GridEXValueListItem(obj2, column.a(obj2, true), -1));
				}
			}
			if (column.CompareTarget == ColumnCompareTarget.Text)
			{
				values2.Sort();
			}
			return values2;
		}

		internal GridRowList RootList()
		{
			return this.rootRow.cbm(0);
		}

		internal JNSBF FindByKey(int key)
		{
			return this.rootRow.cbl(key);
		}

		internal ArrayList GetGroupRows()
		{
			ArrayList groups = new ArrayList();
			this.rootRow.b(groups);
			return groups;
		}

		internal ArrayList GetGroupList()
		{
			ArrayList groups = new ArrayList();
			this.rootRow.c(groups);
			return groups;
		}

		// Properties
		internal bool IsRootListMarked
		{
			get
			{
				return this.rootRow.cba((GridEXTable)null).d();
			}
		}
	}

	/// <summary>
	/// Compares rows key by key using each row's aix array, which must hold one entry per sort key.
	/// With no sort keys, the rows' d() values decide. Any exception counts as equal (0).
	/// </summary>
	internal class RowSortComparer : IComparer
	{
		// Fields
		internal GridEXTable table;

		// Methods
		internal RowSortComparer(GridEXTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException();
			}
			this.table = table;
		}

		int IComparer.Compare(object x, object y)
		{
			try
			{
				if (x == y)
				{
					return 0;
				}
				if (this.table.SortKeys.Count == 0)
				{
					IComparable comparable = ((JNSBF)x).d();
					object obj2 = ((JNSBF)y).d();
					return comparable.CompareTo(obj2);
				}
				JNSBF row1 = (JNSBF)x;
				JNSBF row2 = (JNSBF)y;
				int num = 0;
				for (int i = 0; i < this.table.SortKeys.Count; i++)
				{
					GridEXSortKey key = this.table.SortKeys[i];
					GridEXColumn column = key.Column;
					num = column.a(row1.aix[i], row2.aix[i]);
					if (num != 0)
					{
						// Descending negates the column result: if column.a gives -1 for an Age
						// pair of 30 and 40, the comparer returns 1, so 40 sorts first.
						if (key.SortOrder == SortOrder.Descending)
						{
							return -num;
						}
						return num;
					}
				}
				return num;
			}
			catch
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Orders rows by every table group in turn using each row's aiy array, and finally by d().
	/// Unlike RowSortComparer, exceptions are not caught.
	/// </summary>
	internal class RowGroupComparer : IComparer
	{
		// Fields
		internal GridEXTable table;

		// Methods
		internal RowGroupComparer(GridEXTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException();
			}
			this.table = table;
		}

		public int Compare(object x, object y)
		{
			JNSBF row1 = (JNSBF)x;
			JNSBF row2 = (JNSBF)y;
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < this.table.Groups.Count; i++)
			{
				GridEXGroup group = this.table.Groups[i];
				// Text, Alphabetical and Value groups compare with the last argument false; any
				// other interval compares with true.
				if (((group.GroupInterval == GroupInterval.Text) || (group.GroupInterval == GroupInterval.Alphabetical)) || (group.GroupInterval == GroupInterval.Value))
				{
					num = group.Column.a(group, row1.aiy[i], row2.aiy[i], false);
				}
				else
				{
					num = group.Column.a(group, row1.aiy[i], row2.aiy[i], true);
					// On a tie under true, the first false comparison is kept, sign-adjusted, as a
					// tie-breaker that applies only after every group compares equal.
					if ((num == 0) && (num2 == 0))
					{
						num2 = group.Column.a(group, row1.aiy[i], row2.aiy[i], false);
						if (group.SortOrder == SortOrder.Descending)
						{
							num2 = -num2;
						}
					}
				}
				if (num != 0)
				{
					if (group.SortOrder == SortOrder.Descending)
					{
						return -num;
					}
					return num;
				}
			}
			if (num2 != 0)
			{
				return num2;
			}
			IComparable comparable = row1.d();
			object obj2 = row2.d();
			return comparable.CompareTo(obj2);
		}
	}
}
