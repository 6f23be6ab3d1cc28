/*
 * Keeps a grid table's row lists in step with a data-bound list reached through a CurrencyManager.
 * BindListManager wraps the manager's list in parentList and applies the table's filter, grouping
 * or sorting. ListChanged and ItemChanged events then pass through OnListChanged, which moves them
 * to the grid's thread when needed, into HandleListChanged. That method inserts, renumbers, moves
 * or disposes rows, then refreshes row indices and RecordsIndex numbering. Three list fields share
 * the state: parentList is the list in use, group holds the pre-grouping list while grouped, and
 * savedGroup holds the list captured by SaveUnfilteredList until GroupReset restores it. Internal
 * edits detach the event handlers around each change, and the Signal methods replay the
 * notification through OnListChanged where the list raises none of its own.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{

	/// <summary>
	/// Defines a class that manage a specified List.
	/// </summary>
	internal class JNSBY : JNSBF, JNSBH
    {
        #region Private members

        /// <summary>
        /// Set only while grouped, to the list that was parentList when GroupCurrentList ran;
        /// GetRecordList returns it in preference to parentList.
        /// </summary>
        private JNSBZ group;
        /// <summary>
        /// List captured by SaveUnfilteredList; while set, the ItemAdded and ItemDeleted branches
        /// also keep its row indices current, and GroupReset makes it parentList again.
        /// </summary>
        private JNSBZ savedGroup;
        /// <summary>
        /// List currently in use; replaced by BindListManager, Refresh, BackToParentGroup,
        /// GroupReset and SetRowList.
        /// </summary>
        internal JNSBZ parentList;
        private GridEXTable table;

        
        internal JNSBG parentRow;
        /// <summary>
        /// Row appended by AddSwapRecord; the ItemDeleted branch never disposes it, and
        /// DeleteSwapRecord removes it.
        /// </summary>
        private JNSBG swapRecord;
        /// <summary>
        /// List taken from the manager when it was last set to a non-null value; ListChanged is
        /// hooked and unhooked on it, and OnItemChanged compares it with the manager's current
        /// list.
        /// </summary>
        private IList list;
        private CurrencyManager currencyManager;

        /// <summary>
        /// Keeps Bind and Unbind paired, so the handlers are attached at most once however often
        /// BindListChangedHandler runs.
        /// </summary>
        bool handlersAdded = false;
        /// <summary>
        /// Set by ExpandAll and CollapseAll; while true, AllRowsExpanded returns the cached
        /// expandedAll instead of scanning rows.
        /// </summary>
        private bool groupsApplied = false;
        private bool expandedAll = false;
        
        /// <summary>
        /// Set by the ItemAdded branch to the item read from the source list at the reported index.
        /// </summary>
        internal object LastAddedItem;

        private JNSBG emptyRow;
        private JNSBG newRecord;
        private JNSBG filterRow;

        /// <summary>
        /// Together with table.NewRecord, decides whether GetNewRow hands out the new-record row.
        /// </summary>
        private bool hasNewRecord;
        /// <summary>
        /// True from GroupCurrentList until BackToParentGroup or Refresh; it switches
        /// UpdateRecordsIndex to numbering across all copies and makes ItemAdded use AddCopy.
        /// </summary>
        internal bool isGrouped;

        #endregion
        
        #region Constructors & destructor
        /// <summary>
        /// Only stores the table and parent row; no row list exists and no event is hooked until
        /// BindListManager or the CurrencyManager setter runs.
        /// </summary>
        public JNSBY(GridEXTable table, JNSBG parentRow)
		{
			this.table = table;
			this.parentRow = parentRow;
		}
        #endregion
        
        #region Public methods

        /// <summary>
        /// Handlers are detached around AddNew, so the notification the list raises for the pending
        /// item is not turned into a row here. Returns the manager's Current item afterwards, or
        /// null when no manager is bound or AddNew throws; the catch reattaches the handlers first.
        /// </summary>
        public object AddNewRecord()
        {
            if (currencyManager != null)
            {
                try
                {
                    UnbindListChangedHandler();
                    currencyManager.AddNew();
                    BindListChangedHandler();
                    return currencyManager.Current;
                }
                catch
                {
                   BindListChangedHandler();
                   return null; 
                }
            }

            return null;
        }


		/// <summary>
		/// GetNewRow returns the new-record row, indexed at parentList.Count, or null when the
		/// table shows no new row. The row is appended to parentList and, while grouped
		/// (GetRecordList returns group), to group as well. Clearing newRecord makes the next
		/// GetNewRow build a fresh row through InitNewRecord instead of reusing the one now in the
		/// list.
		/// </summary>
		public JNSBG AddSwapRecord()
		{
            swapRecord = GetNewRow(parentList);
			
            JNSBZ currentGroup = GetRecordList();
            
			parentList.Add( swapRecord );
			if( currentGroup == group )
			{
				currentGroup.Add(swapRecord);
			}

            newRecord = null;
			GetRowManager().UpdateRowIndices();
            UpdateRecordsIndex(); 

			return swapRecord;
		}


		/// <summary>
		/// Undoes AddSwapRecord on the same lists; BelongsTo is cleared before Dispose, and rows
		/// and records are renumbered afterwards.
		/// </summary>
		public void DeleteSwapRecord()
		{
			if( swapRecord != null)
			{
                JNSBZ currentGroup = GetRecordList();
				
                if (currentGroup != null)
				{
					parentList.Remove(swapRecord);
					if( currentGroup == group )
					{
						currentGroup.Remove(swapRecord);
					}
					
                    swapRecord.BelongsTo = null;
					swapRecord.Dispose();
					swapRecord = null;
					
                    GetRowManager().UpdateRowIndices();
					UpdateRecordsIndex();		
				}
			}
		}

		/// <summary>
		/// Assigning the property rehooks the events on the new list before parentList is built
		/// over cm.List. Precedence is filter, then grouping, then sorting; the filter path
		/// regroups by itself when the table has groups. The final UpdateRecordsIndex numbers
		/// whatever list results.
		/// </summary>
		public void BindListManager(CurrencyManager cm)
		{
			this.CurrencyManager = cm;
			
			if (cm != null)
				parentList = new JNSBZ(this, cm.List);
			else
				parentList = new JNSBZ(this, null);
			
			if (table != null)
			{
				if (this.GridEXTableObject.FilterApplied != null)
				{
					this.ApplyFilter(this.GridEXTableObject.FilterApplied);
				}
				else if (table.Groups != null && table.Groups.Count > 0)
				{
					GroupCurrentList();
				}
                else if (table.SortKeys != null && table.SortKeys.Count > 0)
                    parentList.ApplySorting();
			}

			UpdateRecordsIndex();		
		}

		#region Table and owner


		internal GridEXTable GridEXTableObject
		{
			get { return table;  }
		}
        
        GridEXTable JNSBF.Table
		{
			get { return table;  }
		}

        GridEXTable JNSBH.Table
		{
			get { return table;  }
		}
		
        JNSBG JNSBF.RowListOwnerParentRow
		{
			get { return parentRow; }
		}
		
        JNSBY JNSBF.RowChildrenOwner
		{
			get { return this;  }
		}
        JNSBY JNSBH.RowChildrenOwner
		{
			get { return this;  }
		}
        #endregion
        
        #region JNSBG positioning methods

        /// <summary>
        /// Linear scan of the record list (group while grouped). Index is the row's position in the
        /// source list, as GetItemInRow shows, not its displayed position; null when no row carries
        /// that index.
        /// </summary>
        public JNSBG GetRowAtIndex(int index)
		{
			JNSBZ currentRowList = GetRecordList();
			foreach( JNSBG row in currentRowList )
			{
				if( row.Index == index )
					return row;
			}

			return null;
		}
		
		/// <summary>
		/// Only Record and GroupHeaderRow rows map to an item, read from the source list at
		/// row.Index. An index out of range, or any other exception, yields null.
		/// </summary>
		public object GetItemInRow(JNSBG row)
		{
			try
			{
				switch( row.Type )
				{
						
				case InternalRowType.Record:
				case InternalRowType.GroupHeaderRow:
				{
					if (currencyManager != null)
						return currencyManager.List[row.Index];
					else
						return null;
				}

				default:
					return null;
				}
			}
			catch
			{
				return null;
			}
		}

		#endregion

        /// <summary>
        /// Unbinding happens before the field changes, so handlers come off the list they were
        /// added to. A null value leaves list pointing at the old list, and BindListChangedHandler
        /// then attaches nothing but still sets handlersAdded.
        /// </summary>
        public CurrencyManager CurrencyManager
        {
            get { return currencyManager; }
            set
            {
                UnbindListChangedHandler();
                currencyManager = value;

                if (currencyManager != null)
                    list = currencyManager.List;

                BindListChangedHandler();
            }
        }

        /// <summary>
        /// Rechecks the same conditions as BindListChangedHandler, so only what was attached is
        /// detached; a new delegate over the same target and method removes the earlier one.
        /// </summary>
        private void UnbindListChangedHandler()
        {
            if (handlersAdded)
            {
                if (ListSupportsChangeNotifications)
                    ((IBindingList)list).ListChanged -= new ListChangedEventHandler(this.OnListChanged);
                if (currencyManager != null)
                    currencyManager.ItemChanged -= new ItemChangedEventHandler(this.OnItemChanged);

                handlersAdded = false;
            }
        }

        
        private void BindListChangedHandler()
        {
            if (!handlersAdded)
            {
                if (ListSupportsChangeNotifications)
                    ((IBindingList) list).ListChanged += new ListChangedEventHandler(this.OnListChanged);
                if (currencyManager != null)
                    currencyManager.ItemChanged += new ItemChangedEventHandler(this.OnItemChanged);

                handlersAdded = true;
            }
        }

        /// <summary>
        /// False with no manager, when the list does not implement IBindingList, or when it reports
        /// SupportsChangeNotification as false. For example, an ArrayList gives false, so
        /// SignalListRemove and SignalListUpdate raise the event themselves; a DataView gives true.
        /// </summary>
        internal bool ListSupportsChangeNotifications
        {
            get 
            {
                if (currencyManager == null) return false;
                if (!(typeof(IBindingList).IsAssignableFrom(list.GetType()))) return false;
                return ((IBindingList)list).SupportsChangeNotification;
            }
        }

        /// <summary>
        /// True whenever a manager is bound, whatever the list type.
        /// </summary>
        internal bool ListSupportsListChangedNotifications
        {
            get
            {
                return currencyManager != null;
            }
        }

        /// <summary>
        /// True only when the bound list implements IBindingList.
        /// </summary>
        internal bool CanDelete
        {
            get
            {
                if (currencyManager == null)
                    return false;
                if (currencyManager.List is IBindingList)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Removes directly through the list with binding suspended and handlers detached.
        /// SignalListRemove replays an ItemDeleted only when the list has no change notification of
        /// its own.
        /// </summary>
        internal void UnlockedDeleteItem(int index)
        {
            if (currencyManager != null && ListSupportsListChangedNotifications)
            {
                UnbindListChangedHandler();
                currencyManager.SuspendBinding();
                
                IList list = currencyManager.List;
                list.RemoveAt(index);
                SignalListRemove(index);
                
                currencyManager.ResumeBinding();
                BindListChangedHandler();
            }
        }

        
        /// <summary>
        /// Runs only for lists without change notification; the manager removes the item, and
        /// SignalListRemove supplies the ItemDeleted the list would not raise.
        /// </summary>
        internal void DeleteItem(int index)
        {
            if (currencyManager != null && !ListSupportsChangeNotifications)
            {
                UnbindListChangedHandler();
                currencyManager.SuspendBinding();
                
                currencyManager.RemoveAt(index);
                SignalListRemove(index);
                
                currencyManager.ResumeBinding();
                BindListChangedHandler();
            }
        }

        /// <summary>
        /// Appends directly to the list, then SignalListAdded finds the item's position and replays
        /// an ItemAdded, with handlers detached so the row is built once.
        /// </summary>
        internal void AddItem(object item)
        {
            if (currencyManager != null && ListSupportsListChangedNotifications)
            {
                UnbindListChangedHandler();
                currencyManager.SuspendBinding();
                
                IList list = currencyManager.List;
                list.Add(item);
                SignalListAdded(item);
                
                currencyManager.ResumeBinding();
                BindListChangedHandler();
            }
        }


        /// <summary>
        /// OldIndex and NewIndex both carry the position; HandleListChanged reads NewIndex for
        /// deletions.
        /// </summary>
        internal void SignalListRemove(int index)
        {
            if (currencyManager == null) return;
            if (!ListSupportsChangeNotifications)
            {
                ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.ItemDeleted, index, index);
                OnListChanged(currencyManager, args);
            }
        }
        
        internal void SignalListUpdate(int index)
        {
            if (currencyManager == null) return;
            if (!ListSupportsChangeNotifications)
            {
                ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.ItemChanged, index, index);
                OnListChanged(currencyManager, args);
            }
        }

        /// <summary>
        /// Unlike the other Signal methods, this replays ItemAdded whether or not the list raises
        /// notifications. A DataRowView is matched by its underlying DataRow, scanning from the end
        /// and taking the last match; other items use IndexOf. For example, if the new row sits at
        /// position 4 of five, the event carries NewIndex 4. An item not found produces no event.
        /// </summary>
        internal void SignalListAdded(object item)
        {
            if (currencyManager == null) return;
            int pos = -1;

            if (item is DataRowView)
            {
                DataRow dr = ((DataRowView)item).Row;
            
                for (int i = currencyManager.List.Count - 1; i >= 0; i--)
                {
                    if (dr == ((DataRowView)currencyManager.List[i]).Row)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            else
            {
                pos = currencyManager.List.IndexOf(item);
            }

            if (pos < 0) return;
            ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.ItemAdded, pos, -1);
            OnListChanged(currencyManager, args);
        }
        
        #region Expand / Collapse support
        
        /// <summary>
        /// With no ExpandAll or CollapseAll since the last ClearExpansions, the getter rescans the
        /// record list: true only if every row is expanded, which includes an empty list. Otherwise
        /// it returns the cached value.
        /// </summary>
        internal bool AllRowsExpanded
        {
            get
            {
                if (!groupsApplied)
                {
                    expandedAll = true;
                    JNSBZ currentGroup = GetRecordList();
                    foreach (JNSBG row in currentGroup)
                    {
                        if (!row.Expanded)
                        {
                            expandedAll = false;
                            break;
                        }
                    }
                }
                return expandedAll;
            }
            set
            {
                expandedAll = value;
            }
        }


        /// <summary>
        /// Expands every row of the record list and caches the result, so AllRowsExpanded stops
        /// rescanning.
        /// </summary>
        internal void ExpandAll()
        {
            JNSBZ currentGroup = GetRecordList();
            foreach (JNSBG row in currentGroup)
            {
                row.Expand(true);
            }
            groupsApplied = true;
            expandedAll = true;
        }


        internal void CollapseAll()
        {
            JNSBZ currentGroup = GetRecordList();
            foreach (JNSBG row in currentGroup)
            {
                row.Expand(false);
            }
            groupsApplied = true;
            expandedAll = false;
        }

        /// <summary>
        /// Makes the next AllRowsExpanded read rescan the rows.
        /// </summary>
        internal void ClearExpansions()
        {
            groupsApplied = false;
        }

        #endregion

        #region List handlers

        /// <summary>
        /// Rows in all three lists are disposed and the lists released before BindListManager
        /// builds a fresh parentList from the same manager. Grouping state is cleared first, so the
        /// rebuild starts flat.
        /// </summary>
        private void Refresh()
        {
            // Free the resources used by the old list
            if (group != null)
            {
                foreach (JNSBG row in group)
                {
                    row.Dispose();
                }
                group.ReleaseHandle();
                group = null;
            }

            // make sure there are no floating references
            if (savedGroup != null)
            {
                foreach (JNSBG row in savedGroup)
                {
                    row.Dispose();
                }
                savedGroup.ReleaseHandle();
                savedGroup = null;
            }

            // make sure there are no floating references
            if (parentList != null)
            {
                foreach (JNSBG row in parentList)
                {
                    row.Dispose();
                }
                parentList.Release();
                parentList = null;
            }

            isGrouped = false;

            BindListManager(currencyManager);
            DataManager.Instance.GetDataSourceList(currencyManager);
        }

        /// <summary>
        /// An Index of -1 reports a change to the whole list. A list with its own notifications is
        /// rebuilt only when the manager now exposes a different list object than the cached one;
        /// any other list is always rebuilt. For single items, only lists without notifications are
        /// handled here, with the same copy and swap bookkeeping as the ItemChanged branch.
        /// </summary>
        private void OnItemChanged(object sender, ItemChangedEventArgs e)
        {
            if (e.Index == -1)
            {
                if (ListSupportsChangeNotifications)
                {
                    if (currencyManager.List != list)
                        Refresh();
                }
                else
                    Refresh();

                return;
            }
            if (!ListSupportsChangeNotifications)
            {
                JNSBZ currentGroup = GetRecordList();
                JNSBG row = currentGroup.GetRowWithIndex(e.Index);

                if (row != null)
                {
                    // A row not yet a copy is made a record of parentList through AddCopy, and row
                    // indices are refreshed; a copy in swap mode only needs the refresh.
                    if (row.IsCopy == false)
                    {
                        row.IsSwapRecord = false;
                        row.BelongsTo = parentList;
                        parentList.AddCopy(row);
                        GetRowManager().UpdateRowIndices();
                    }
                    else if (row.InSwapRecordMode)
                    {
                        GetRowManager().UpdateRowIndices();
                    }
                }
                UpdateRecordsIndex();
            }
        }
        

        /// <summary>
        /// Let code outside this type detach and reattach the same handler pair.
        /// </summary>
        internal void UnbindListChangedHandlers()
        {
            UnbindListChangedHandler();
        }

        internal void BindListChangedHandlers()
        {
            BindListChangedHandler(); 
        }

        /// <summary>
        /// Returns the first row whose BusinessObject equals the item by Equals, or null.
        /// </summary>
        private JNSBG FindRowByItem(JNSBZ rows, object item)
        {
            foreach (JNSBG row in rows)
            {
                if (row.BusinessObject != null && row.BusinessObject.Equals(item))
                    return row;
            }

            return null;
        }

        /// <summary>
        /// Handle change notification
        /// </summary>
        /// <param name="args"></param>
        private void HandleListChanged(ListChangedEventArgs args)
        {
			// Every branch treats row.Index as the position in the source list, so each insertion
			// or removal shifts the indices of the rows after it.
			JNSBZ currentGroup;

			switch( args.ListChangedType )
			{
					

				case ListChangedType.ItemAdded:
				{
					#region Code for Item Added
				
					// Ignore item added if it came as a result of us inserting the
					// dummy record.
                    if (args.NewIndex > currencyManager.Count - 1) return;
				
					// The item is read back from the manager's list at the reported index.
					object addedItem = currencyManager.List[args.NewIndex];

					#region Ignore if a NewDataRow is being added
					if( addedItem is DataRowView )
					{
						if( ((DataRowView)addedItem).IsNew )
							return;
					}
					#endregion

					LastAddedItem = addedItem;

					currentGroup = GetRecordList();
					// Rows at or after the insertion point move up by one. For example, an insert
					// at 2 into a list now holding 6 turns indices 2..4 into 3..5. An append
					// (NewIndex equal to Count-1) shifts nothing. When a saved list exists, only
					// its rows are shifted.
					if( savedGroup != null )
					{
						if( args.NewIndex < currencyManager.List.Count - 1 )
						{
							foreach( JNSBG copy in savedGroup )
							{
								if( copy.Index >= args.NewIndex )
									copy.Index = copy.Index + 1;
							}
						}
					}
                    else if (args.NewIndex < currencyManager.List.Count - 1)
                    {
                        foreach (JNSBG row in currentGroup)
                        {
                            if (row.Index >= args.NewIndex)
                                row.Index = row.Index + 1;
                        }
                    }

					// The new row belongs to parentList; the flag passed tells whether the table
					// has child tables.
					JNSBG newRow = new JNSBG(parentList, args.NewIndex, InternalRowType.Record, table.ChildTables.Count > 0 , addedItem);
					
					// In the saved list the row goes in ordered when rebinding, otherwise at its
					// source position, and is appended when that position is out of range for
					// Insert.
					if( savedGroup != null )
					{
                        if (savedGroup.IsRebind)
                            savedGroup.AddOrdered(newRow);
                        else
                        {
                            try
                            {
                                savedGroup.Insert(args.NewIndex, newRow);
                            }
                            catch
                            {
                                savedGroup.Add(newRow);
                            }
                        }
					}

					// Ungrouped, parentList gets the row in order when rebinding, appended while a
					// saved list exists, and otherwise inserted at its source position. Grouped,
					// it is added as a copy instead.
					if( !isGrouped )
					{
					    if (parentList.IsRebind)
                            parentList.AddOrdered(newRow);
					    else if (savedGroup != null)
                            parentList.Add(newRow);
                        else
                        {
                            try
                            {
                                parentList.Insert(args.NewIndex, newRow);
                            }
                            catch
                            {
                                parentList.Add(newRow);
                            }
                        }
					}
                    else
                        parentList.AddCopy(newRow);
					
					// While grouped, the pre-grouping list also receives the row.
					if( currentGroup == group )
					{
						group.AppendRow(newRow);
					}
					GetRowManager().UpdateRowIndices();
					UpdateRecordsIndex();
					break;
					#endregion
				}

                    /******************************************************************
                     * In this case we'll try to recreate the list and update the data
                     * to the UI. Not sure if this is the best approach, however it's the 
                     * one which guarantees that the UI and data will be synchronized.
                     */
                case ListChangedType.Reset:
                    {
                        #region Code for List Reset
                        this.Refresh();
                        break;
                        #endregion
                    }

					
                case ListChangedType.ItemMoved:
					#region Code for Item Moved
			
					// A negative OldIndex is handled as a plain addition.
					if( args.OldIndex < 0 )
						goto case ListChangedType.ItemAdded;
					
					currentGroup = GetRecordList();

					// Try to lookup if current position has a row which needs to be moved
					JNSBG updatedRow = currentGroup.GetRowWithIndex(args.OldIndex);
			
					if( updatedRow != null )
					{
						// The gap at OldIndex is closed, then a slot is opened at NewIndex, then
						// the moved row is placed. For a move from 1 to 3 over rows 0..4, the
						// first loop makes old 2,3,4 into 1,2,3; the second turns old 4 back into
						// 4; the moved row takes 3. Every copy list is then re-sorted.
						foreach( JNSBG bprow in currentGroup )
						{
							if( bprow.Index > args.OldIndex)
								bprow.SetIndex(bprow.Index - 1);
						}
				
						foreach( JNSBG bprow in currentGroup )
						{
							if( bprow.Index >= args.NewIndex )
								bprow.SetIndex(bprow.Index + 1);
						}

						updatedRow.SetIndex(args.NewIndex);

						ArrayList copies = parentRow.GetListOfCopies(this.GridEXTableObject);
						foreach( JNSBZ rowList in copies )
						{
							rowList.ApplySorting();
						}
					}

                    GetRowManager().UpdateRowIndices();
					UpdateRecordsIndex();
					// Falls through to ItemChanged, so cell values refresh for the row now at
					// NewIndex.
					goto case ListChangedType.ItemChanged;

					#endregion
				
				case ListChangedType.ItemChanged:                    
		      		#region Code for Item Changed
			
					currentGroup = GetRecordList();
                    JNSBG changedRow = currentGroup.GetRowWithIndex(args.NewIndex); 
                    // No row for that index, for example one not in the current list, ends
                    // handling without renumbering.
                    if (changedRow == null) return;
                    // Cell values are updated before CheckForSwapRecord and again after the list
                    // bookkeeping below.
                    DataManager.Instance.UpdateCellValues(changedRow);
					
                    changedRow.CheckForSwapRecord();	
				    
                    if (!changedRow.IsCopy)
                    {
                        changedRow.IsSwapRecord = false;
                        changedRow.BelongsTo = parentList;
                        parentList.AddCopy(changedRow);
                        GetRowManager().UpdateRowIndices();
                    }
                    else if (changedRow.InSwapRecordMode)
                    {
                        GetRowManager().UpdateRowIndices();
                    }
                    UpdateRecordsIndex();
                    DataManager.Instance.UpdateCellValues(changedRow);
					break;
				#endregion

                case ListChangedType.ItemDeleted:
                    {
                        #region Code for Item Deleted
                        currentGroup = GetRecordList();

                        // The row at that index is removed from the saved list, and its later rows
                        // are shifted down by one.
                        if (savedGroup != null)
                        {
                            JNSBG savedRow = savedGroup.GetRowWithIndex(args.NewIndex);
                            if (savedRow != null)
                            {
                                savedGroup.Remove(savedRow);
                                foreach (JNSBG row in savedGroup)
                                {
                                    if (row.Index > args.NewIndex)
                                        row.SetIndex(row.Index - 1);
                                }
                            }
                        }

                        JNSBG deletedRow = currentGroup.GetRowWithIndex(args.NewIndex);
                        // The swap record is never disposed by this path.
                        if (deletedRow != null && deletedRow != swapRecord)
                        {
                            if (currentGroup == group)
                                currentGroup.Remove(deletedRow);

                            // Later rows are renumbered here only when no saved list exists; with
                            // one, the shifting above is the only renumbering. For example,
                            // deleting 2 of 5 makes rows 3 and 4 into 2 and 3.
                            if (savedGroup == null)
                            {
                                foreach (JNSBG row in currentGroup)
                                {
                                    if (row.Index > args.NewIndex)
                                        row.SetIndex(row.Index - 1);
                                }
                            }

                            deletedRow.IsSwapRecord = false;
                            GetRowManager().UpdateRowIndices();
                            UpdateRecordsIndex();
                            // DataManager drops the row before it is disposed.
                            DataManager.Instance.RemoveRow(deletedRow);
                            deletedRow.Dispose();
                        }
                        break;
                        #endregion
                    }
				}
			
			}

        
		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
            // Notifications are ignored while no row manager or grid is reachable.
            JNSCA rowLayout = GetRowManager();
		    if (rowLayout == null)
		        return;
		    GridEX grid = rowLayout.Grid;
			if(grid == null)
				return;
			// Events raised off the grid's thread are run through a synchronous Invoke on that
			// thread, after which the raising thread sleeps 100 ms before returning.
			if( grid != null && grid.InvokeRequired)
			{
			    grid.Invoke(new ListChangedCallback(HandleListChanged), new object[] {e});
			    System.Threading.Thread.Sleep(100);
                return;
			}
			HandleListChanged(e);
		}
        
        #endregion

        /// <summary>
        /// Returns parentList, even while grouped.
        /// </summary>
        public JNSBZ GetActiveRowList()
        {
            return parentList;
        }
        #region New/Empty rows
        /// <summary>
        /// Created once, on first read, with index -1 and this object as owner.
        /// </summary>
        public JNSBG EmptyRow
        {
            get
            {
                if (emptyRow == null)
                    emptyRow = new JNSBG(this, -1, InternalRowType.EmptyRow, false, null);
                return emptyRow;
            }
        }

        // Determine if new-row should be added.
        private void InitNewRecord()
        {
            // A new-record row is built only under a root or record parent; otherwise newRecord
            // stays null.
            if( parentRow == null )
                return;
            
			if ( parentRow.Type == InternalRowType.Root || parentRow.Type == InternalRowType.Record)
            {
                newRecord = new JNSBG(this, -1, InternalRowType.NewRecord, false, null);
            }
        }

        /// <summary>
        /// Served only for parentList, and only when the table or hasNewRecord asks for it. Its
        /// index is reset to the list count on every call, so it follows the last record; with 7
        /// rows it gets index 7.
        /// </summary>
        public JNSBG GetNewRow(JNSBZ list)
        {
            // Get a new row to use as a dummy row
            if( list == parentList && (table.NewRecord || hasNewRecord) )
            {
                if (newRecord == null)
                    InitNewRecord();
                
                newRecord.index = list.Count;

                return newRecord;
            }

            return null;
        }

        /// <summary>
        /// Only a root parent gets a filter row, built with index -1 and position -2.
        /// </summary>
        private void InitFilterRow()
        {
            if (parentRow == null) return;
            
            if (parentRow.Type == InternalRowType.Root)
            {
                filterRow = new JNSBG(this, -1, InternalRowType.FilterRow, false, null);
                filterRow.position = -2;
            }
        }

        /// <summary>
        /// Served only for parentList while the table shows a filter row; the row is built on first
        /// request.
        /// </summary>
        public JNSBG GetFilterRow(JNSBZ list)
        {
            // Get the filter row
            if (list == parentList && table.ShowFilterRow)
            {
                if (filterRow == null)
                    InitFilterRow();
                return filterRow;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Same flag that GetNewRow and HasNewRecordRow read.
        /// </summary>
        internal bool HasEmptyLastRow
        {
            get { return hasNewRecord; }
            set { hasNewRecord = value; }
        }

        public bool HasNewRecordRow(JNSBZ list)
        {
            return (list == parentList && hasNewRecord);
        }


        /// <summary>
        /// The filter and new-record rows go first, then the references, then each list's rows.
        /// Setting CurrencyManager to null last detaches the event handlers through the setter.
        /// </summary>
        public void Dispose()
        {
            if (this.filterRow != null)
            {
                filterRow.Dispose();
                filterRow = null;
            }
            if (this.newRecord != null)
            {
                newRecord.Dispose();
                newRecord = null;
            }
            this.parentRow = null;
            this.table = null;
            if (this.group != null)
            {
                foreach (JNSBG row in group)
                {
                    row.Dispose();
                }
                group.ReleaseHandle();
                group = null;
            }
            if (this.savedGroup != null)
            {
                foreach (JNSBG row in savedGroup)
                {
                    row.Dispose();
                }
                savedGroup.ReleaseHandle();
                savedGroup = null;
            }
            if (this.parentList != null)
            {
                foreach (JNSBG row in parentList)
                {
                    row.Dispose();
                }
                parentList.Release();
                parentList = null;
            }
            this.CurrencyManager = null;
        }


		/// <summary>
		/// Resolved through the parent row's table on each read; null when either is missing, as
		/// after Dispose.
		/// </summary>
		public JNSAY DataManager
		{
			get
			{ 
				if( parentRow != null && parentRow.Table != null )
					return parentRow.Table.DataManager;
				
				return null;
			}
		}

		/// <summary>
		/// Resolved the same way as DataManager; OnListChanged ignores events while this is null.
		/// </summary>
		public JNSCA GetRowManager()
		{
			if( parentRow != null && parentRow.Table != null )
				return parentRow.Table.GetRowManager();
			
			return null;
		}
		
		
		public JNSBZ ParentList
		{
			get
			{
				return this.parentList;
			}
		}

		public JNSBG ParentRow
		{
			get
			{
				return parentRow;
			}
		}


		/// <summary>
		/// group while grouped, otherwise parentList; most lookups in this type go through here.
		/// </summary>
		private JNSBZ GetRecordList()
		{
			if( group == null )
				return parentList;
			else
				return group;
		}

		/// <summary>
		/// No-op unless grouped. The grouped parentList is released, the pre-grouping list becomes
		/// parentList again, is renewed and re-owned, then re-sorted.
		/// </summary>
		public void BackToParentGroup()
		{
			if( isGrouped )
			{
                parentList.Release();

				parentList = group;
                parentList.Renew();
                parentList.BelongsTo = this;

                parentList.ApplySorting();

				group = null;
				isGrouped = false;
				UpdateRecordsIndex();
			}
		}

		/// <summary>
		/// No-op without groups. group then refers to the same object as parentList, on which
		/// ResetGroupings is called.
		/// </summary>
		public void GroupCurrentList()
		{
			if (table.Groups.Count > 0)
			{
				// Save the current list
				group = parentList;

                parentList.ResetGroupings();
				
				isGrouped = true;
				
				UpdateRecordsIndex();
			}
		}

		#region Update Records Index

        
        	/// <summary>
        	/// Ungrouped, records are numbered 0..n-1 in parentList order. Grouped, numbering runs
        	/// on across every copy list of the parent row; copies of 3 and 2 rows give 0,1,2 then
        	/// 3,4. GetChildAtRecordsIndex walks in the same order.
        	/// </summary>
        	internal void UpdateRecordsIndex()
			{
				if( !isGrouped )
				{
					int i = 0;
					foreach( JNSBG row in parentList )
					{
                        row.RecordsIndex = i;
						i++;
					}
				}
				else
				{
                    ArrayList groups = ParentRow.GetListOfCopies(this.GridEXTableObject);
					int i = 0;

					foreach(JNSBZ rowList in groups)
					{
						foreach(JNSBG bprow in rowList)
						{
							bprow.RecordsIndex = i;
							i++;
						}
					}
				}
			}

		#endregion

        /// <summary>
        /// Replaces parentList and makes this object its owner; the previous list is not released
        /// here.
        /// </summary>
        void JNSBF.SetRowList(JNSBZ list)
        {
            parentList = list;
            parentList.BelongsTo = this;
        }

		/// <summary>
		/// A null condition does nothing. Grouping is undone first, so SaveUnfilteredList captures
		/// the flat list. Sortings are reset on every copy, records renumbered, and groups applied
		/// again.
		/// </summary>
		public void ApplyFilter(GridEXFilterCondition condition)
		{
            if (condition != null)
            {
                if (this.GridEXTableObject.Groups.Count > 0)
                    this.BackToParentGroup();

                SaveUnfilteredList();

                ArrayList lists = ParentRow.GetListOfCopies(this.GridEXTableObject);
                foreach (JNSBZ list in lists)
                {
                    list.ResetSortings();
                }

                UpdateRecordsIndex();

                if (table.Groups.Count > 0)
                    GroupCurrentList();
            }
		}


		/// <summary>
		/// The table parameter shadows the field and is passed to ApplyFilter on every copy list
		/// before parentList updates its sorting.
		/// </summary>
		public void ApplySorting(GridEXTable table)
		{
            SaveUnfilteredList();

            ArrayList lists = ParentRow.GetListOfCopies(this.GridEXTableObject);
			foreach(JNSBZ rowList in lists)
            {
                rowList.ApplyFilter(table);
			}
            parentList.UpdateSorting();

            UpdateRecordsIndex();
		}


		/// <summary>
		/// Captures at most once: later calls keep the first capture until GroupReset clears it.
		/// The pre-grouping list is preferred while grouped.
		/// </summary>
		public void SaveUnfilteredList()
		{
			if (savedGroup == null)
			{
				if (this.group != null)
				{
					savedGroup = this.group;
					return;
				}

				savedGroup = this.parentList;
			}
		}


		/// <summary>
		/// The saved list becomes parentList again and is regrouped or re-sorted from the table's
		/// current settings. ResetGroupings still runs on every row of parentList even when nothing
		/// was saved.
		/// </summary>
		public void GroupReset()
		{
			if (savedGroup != null)
			{
                parentList = savedGroup;
                parentList.Renew();

                parentList.BelongsTo = this;

				if( this.GridEXTableObject.Groups.Count > 0 )
					GroupCurrentList();
				else if( this.GridEXTableObject.SortKeys.Count > 0 )
                    parentList.ApplySorting();

				savedGroup = null;
				UpdateRecordsIndex();
			}

			foreach(JNSBG row in parentList)
			{
				row.ResetGroupings(); 
			}
		}

        /// <summary>
        /// Counts rows across the copy lists in the same order as the grouped numbering; an index
        /// outside the total, including a negative one, gives null.
        /// </summary>
        public JNSBG GetChildAtRecordsIndex(int index)
        {
            ArrayList lists = ParentRow.GetListOfCopies(this.GridEXTableObject);

            int i = 0;
            foreach (JNSBZ list in lists)
            {
                foreach (JNSBG row in list)
			    {
                    if (i == index)
                        return row;

				    i++;
			    }
            }

            return null;
        }

        /// <summary>
        /// Two DataRowViews match by their underlying DataRow, a DataRow matches a view wrapping
        /// it, and anything else needs reference equality. The first match across the copies wins.
        /// </summary>
        public JNSBG GetBusinessObjectChild(object BOchild)
        {
            ArrayList lists = ParentRow.GetListOfCopies(this.GridEXTableObject);

            foreach (JNSBZ list in lists)
            {
                foreach (JNSBG row in list)
                {
                    if (row.BusinessObject is DataRowView && BOchild is DataRowView)
                    {
                        if (((DataRowView)row.BusinessObject).Row == ((DataRowView)BOchild).Row)
                            return row;
                    }
                    else if (BOchild is DataRow && row.BusinessObject is DataRowView)
                    {
                        if (((DataRowView)row.BusinessObject).Row == (DataRow)BOchild)
                            return row;
                    }
                    else if (row.BusinessObject == BOchild)
                        return row;
                }
            }

            return null;
        }

		/// <summary>
		/// Counts the record list, which is group while grouped; 0 when neither list exists.
		/// </summary>
		public int RecordsCount
		{
			get
			{
                JNSBZ rl = GetRecordList();
				if(rl != null)
					return rl.Count;
				return 0;
			}
		}

		#endregion

        /// <summary>
        /// Lets OnListChanged pass HandleListChanged to the grid's Invoke.
        /// </summary>
        private delegate void ListChangedCallback(ListChangedEventArgs e);
    }
}
