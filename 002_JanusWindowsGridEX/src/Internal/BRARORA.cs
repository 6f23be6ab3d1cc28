/*
 * Keeps the child rows of one table under one parent row in step with a CurrencyManager's list.
 * SetCurrencyManager builds a row list from the manager's list, then filters, groups or sorts it
 * according to the table. Source changes arrive through ListChanged (only when the list is an
 * IBindingList that supports change notification), through ItemChanged, or as synthetic events
 * from the UpdateGridOf* methods; all of them go through OnLoseCurrentBindingList, which moves the
 * work onto the grid's thread, into ProcessListChanged. Three list fields share the row objects:
 * currentRowList is the list shown, origin holds the flat list while grouping is active, and
 * originalRowList holds the unfiltered list while a filter is active. Methods that edit the source
 * list first unhook the handlers and suspend binding, then resume binding and rehook them.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Collections;
	using System.Threading;
	using System.Windows.Forms;

	internal class BRARORA : JNSBE, JNSBG
	{
		/// <summary>
		/// Filled lazily by PropertyDescriptors. It is cleared whenever the manager is replaced or
		/// the handlers are re-attached, so a new schema is read on the next access.
		/// </summary>
		private PropertyDescriptorCollection	propDescs =
			null;
		/// <summary>
		/// Non-null only while grouping is active. It holds the flat list that currentRowList was
		/// before BuildGroupRowList, and GetCurrentRowList prefers it.
		/// </summary>
		private JNSCT							origin;
		/// <summary>
		/// Set the first time a filter is applied, by SafeCloneOriginalRowList, and put back into
		/// use by OriginalRowListFast. While it is set, index shifts are applied to it rather than
		/// to the shown list.
		/// </summary>
		private JNSCT							originalRowList;
		internal JNSCT							currentRowList;
		private GridEXTable						objTable;
		internal JNSBF							parentRow;
		private JNSBF							currentRow;
		/// <summary>
		/// The list the ListChanged handler was attached to. Comparing it with CurrencyManager.List
		/// shows whether the manager has switched to a different list.
		/// </summary>
		private IList							currentBindingList;
		private CurrencyManager					currentCurrencyManager;
		internal object currentObject;
		private JNSBF							emptyRow;
		private JNSBF							newRow;
		private JNSBF							filterRow;
		/// <summary>
		/// Guards the handler methods, so that neither one subscribes or unsubscribes twice in a
		/// row.
		/// </summary>
		private bool							isEventListInit = false;
		/// <summary>
		/// Source index of the last row handled as ItemChanged by ProcessListChanged; -1 means
		/// none. UpdateGridOfModifyingAt uses it to avoid updating the same row a second time.
		/// </summary>
		internal int							updateCurrentRow = -1;
		/// <summary>
		/// Holds the answer of HasCheckedRows. It is only reused while cacheHasChcekedRows is true.
		/// </summary>
		private bool							cachedHasCheckedRows = false;
		/// <summary>
		/// Tells whether cachedHasCheckedRows is valid. Only the two Force methods set it to true,
		/// and ResetHasCheckRows clears it.
		/// </summary>
		private bool							cacheHasChcekedRows = false;
		/// <summary>
		/// Backs HasFilterApplied. It also lets NewRow hand out the new-record row even when
		/// objTable.i() is false.
		/// </summary>
		private bool							filterChanged = false;
		/// <summary>
		/// True from BuildGroupRowList until RefreshCurrentRowList or a full rebuild. It selects
		/// the grouped numbering path in InitParentRowIndex.
		/// </summary>
		internal bool							hasGroups;

		/// <summary>
		/// No binding is made here; rows exist only after SetCurrencyManager is called.
		/// </summary>
		public BRARORA(GridEXTable table, JNSBF parentRow)
		{
			this.objTable	= table;
			this.parentRow	= parentRow;
		}

		/// <summary>
		/// A descriptor the caller passes in is returned unchanged. Otherwise the name is looked up
		/// with ignoreCase true, and the result is null when there is no manager or no match.
		/// </summary>
		internal PropertyDescriptor GetPropDesc(PropertyDescriptor pd, string sField)
		{
			if (pd != null)
				return pd;
			PropertyDescriptorCollection pdc = this.PropertyDescriptors;
			if (pdc != null) {
				pd = pdc.Find(sField, true);
			}
			return pd;
		}
		
		/// <summary>
		/// Collection of PropertyDescriptors of the bound data source.
		/// </summary>
		internal PropertyDescriptorCollection PropertyDescriptors
		{
			get
			{
				// Read once per manager and reused until propDescs is cleared.
				if (propDescs == null && this.currentCurrencyManager != null)
					propDescs = this.currentCurrencyManager.GetItemProperties();
				return propDescs;
			}
		}

		/// <summary>
		/// The handlers are detached during AddNew, so the list change it raises is not processed
		/// as an added row; the manager's Current is then the new item. If anything throws, the
		/// handlers are re-attached and null is returned.
		/// </summary>
		public object GetNewItem()
		{
			if ( this.currentCurrencyManager != null )
				try
				{
					this.RemoveCurrencyEventHandler();

					this.currentCurrencyManager.AddNew();
					this.InitCurrencyEventHandler();

					return this.currentCurrencyManager.Current;
				}
				catch
				{
					this.InitCurrencyEventHandler();
					return null;
				}
			else
				return null;
		}

		/// <summary>
		/// The new-record row from NewRow is added to the shown list and, while grouped, to the
		/// flat origin list too. newRow is then cleared so the next call to NewRow creates a fresh
		/// instance, and all positions are renumbered.
		/// </summary>
		public JNSBF InsertChildRow()
		{
			this.currentRow = this.NewRow(this.currentRowList);

			JNSCT newList = this.GetCurrentRowList();

			this.currentRowList.a(this.currentRow);
			
			if (newList == this.origin)
				newList.a(this.currentRow);

			this.newRow = null;

			this.GetRowManager().cdx();

			this.InitParentRowIndex();

			return this.currentRow;
		}

		/// <summary>
		/// Performs remove on NewRecordRow.
		/// </summary>
		public void RemoveChildRow()
		{
			if (this.currentRow != null)
			{
				// This is the flat list, which is origin while grouping is active, so the row is
				// removed from both the shown list and the flat list.
				JNSCT currentRowList = this.GetCurrentRowList();
				if (currentRowList != null)
				{
					this.currentRowList.b(this.currentRow);
					if (currentRowList == this.origin)
						currentRowList.b(this.currentRow);

					// Unbind
					this.currentRow.a((JNSBG) null);
					this.currentRow.cbv();
					this.currentRow = null;

					this.GetRowManager().cdx();
					this.InitParentRowIndex();
				}
			}
		}

		/// <summary>
		/// Assigning the property (re)hooks the handlers, a fresh row list is built over the
		/// manager's list, and the cached descriptors are dropped. Of filter, groups and sort keys,
		/// only the first one present is applied here.
		/// </summary>
		public void SetCurrencyManager(CurrencyManager currencyManager)
		{
			this.CurrencyManager = currencyManager;

			if (currencyManager != null)
				this.currentRowList = new JNSCT(this, currencyManager.List);
			else
				this.currentRowList = new JNSCT(this, null);

			this.propDescs = null;

			if (this.objTable != null)
			{
				// The filter branch also rebuilds the groups, because
				// FilterRowList(GridEXFilterCondition) calls BuildGroupRowList after filtering
				// when the table has groups.
				if (this.Table.FilterApplied != null)
					this.FilterRowList(this.Table.FilterApplied);
				else if (this.objTable.Groups != null && this.objTable.Groups.Count > 0)
					this.BuildGroupRowList();
				else if (this.objTable.SortKeys != null && this.objTable.SortKeys.Count > 0)
					this.currentRowList.f();
			}
			
			this.InitParentRowIndex();
		}

		internal GridEXTable Table
		{
			get
			{
				return this.objTable;
			}
		}

		/// <summary>
		/// Both explicit interface properties return the same table as the internal Table property.
		/// </summary>
		GridEXTable JNSBE.Table
		{
			get
			{
				return this.objTable;
			}
		}

		GridEXTable JNSBG.Table
		{
			get
			{
				return this.objTable;
			}
		}

		JNSBF JNSBE.RowListOwnerParentRow
		{
			get
			{
				return this.parentRow;
			}
		}

		BRARORA JNSBE.RowChildrenOwner
		{
			get
			{
				return this;
			}
		}
		
		BRARORA JNSBG.RowChildrenOwner
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Linear scan of the flat list, comparing each row's d() with index. Returns null when no
		/// row matches.
		/// </summary>
		public JNSBF GetRowByIndex(int index)
		{
			JNSCT currentRowList = this.GetCurrentRowList();
            foreach (JNSBF owner in currentRowList)
			{
				if (owner.d() == index)
					return owner;
			}
			return null;
		}

		/// <summary>
		/// Only Record and GroupHeaderRow rows map to a source item, and only when d() lies in [0,
		/// Count). For example, with Count 5, a row whose d() is 5 yields null. Any exception also
		/// yields null.
		/// </summary>
		public object GetRowObject(JNSBF cRow)
		{
			try
			{
				switch (cRow.a())
				{
					case InternalRowType.Record:
					case InternalRowType.GroupHeaderRow:
						if ((this.currentCurrencyManager != null) && (cRow.d() >= 0) && (cRow.d() < this.currentCurrencyManager.Count))
							return ( currentCurrencyManager.List[cRow.d()] );
						break;
				}

				return null;
			}
			catch
			{
				return null;
			}
		}
		
		/// <summary>
		/// Reference to the CurrencyManager to which the rows are bound.
		/// </summary>
		public CurrencyManager CurrencyManager
		{
			get	
			{
				return this.currentCurrencyManager;
			}
			set
			{
				// Returns early only when the manager and its list are both unchanged. The same
				// manager with a replaced List still goes on to rehook, and null always goes on to
				// unhook.
				if (this.currentCurrencyManager == value &&
					value != null && value.List == this.currentBindingList)
					return;
				this.RemoveCurrencyEventHandler();
				this.currentCurrencyManager = value;
			
				if (this.currentCurrencyManager != null)
					this.currentBindingList = this.currentCurrencyManager.List;
			
				this.InitCurrencyEventHandler();
			}
		}

		/// <summary>
		/// Detaches from currentBindingList, the list that was hooked, rather than from the
		/// manager's current List.
		/// </summary>
		private void RemoveCurrencyEventHandler()
		{
			if (this.isEventListInit)
			{
				if (this.HasIBindingList)
				{
					((IBindingList) this.currentBindingList).ListChanged -= new ListChangedEventHandler(this.OnLoseCurrentBindingList);
				}
				if (this.currentCurrencyManager != null)
				{
					this.currentCurrencyManager.ItemChanged -= new ItemChangedEventHandler(this.OnItemChanged);
				}
				this.isEventListInit = false;
			}
		}

		/// <summary>
		/// ListChanged is hooked only for notifying lists. Other lists are tracked through
		/// ItemChanged and the synthetic events from the UpdateGridOf* methods.
		/// </summary>
		private void InitCurrencyEventHandler()
		{
			if (!this.isEventListInit)
			{
				if (this.HasIBindingList)
				{
					((IBindingList) this.currentBindingList).ListChanged +=new ListChangedEventHandler(this.OnLoseCurrentBindingList);
				}
				if (this.currentCurrencyManager != null)
				{
					this.currentCurrencyManager.ItemChanged += new ItemChangedEventHandler(this.OnItemChanged);
					this.propDescs = null;
				}
				this.isEventListInit = true;
			}
		}

		/// <summary>
		/// Checks whether CurrencyManager.List (source) supports IBindingList and
		/// ChangeNotification.
		/// </summary>
		internal bool HasIBindingList
		{
			get
			{
				if (this.currentCurrencyManager == null) return false;
				if (this.currentBindingList == null) return false;
				// Checked before the cast, because the source list may be any IList.
				if (!typeof( IBindingList).IsAssignableFrom(this.currentBindingList.GetType()) ) return false;
				return ((IBindingList) this.currentBindingList).SupportsChangeNotification;
			}
		}

		/// <summary>
		/// Determines whether CurrencyManager is set.
		/// </summary>
		internal bool HasCurreny
		{
			get
			{
				if (this.currentCurrencyManager == null) 
					return false;

				return true;
			}
		}

		/// <summary>
		/// Determines whether CurrencyManager.List (source) is IBindingList or not.
		/// </summary>
		internal bool IsIBindingList
		{
			get
			{
				if (this.currentCurrencyManager == null) 
					return false;
				
				if (this.currentCurrencyManager.List is IBindingList)
					return true;
				return false;
			}
		}
		
		/// <summary>
		/// The item is removed straight from the source list while the handlers are off and binding
		/// is suspended. UpdateGridOfRemovingAt then reports it only when the list cannot notify.
		/// </summary>
		internal void RemoveAtFromCurrentSourceIBindingList(int index)
		{
			if ( this.currentCurrencyManager != null )
			{
				if (this.HasCurreny)
				{
					// Remove event handler.
					this.RemoveCurrencyEventHandler();
				    this.currentCurrencyManager.SuspendBinding();

					IList updateList	= this.currentCurrencyManager.List;
					updateList.RemoveAt(index);

					this.UpdateGridOfRemovingAt(index);

					// Restore event handler.
					this.currentCurrencyManager.ResumeBinding();
					this.InitCurrencyEventHandler();
				}
			}
		}
		
		/// <summary>
		/// Runs only for lists without change notification, and removes through the manager rather
		/// than through the list.
		/// </summary>
		internal void RemoveAtFromCurrencyManager(int index)
		{
			if (this.currentCurrencyManager != null)
			{
				if (!this.HasIBindingList)
				{
					// Remove event handler.
					this.RemoveCurrencyEventHandler();
					this.currentCurrencyManager.SuspendBinding();
					
					this.currentCurrencyManager.RemoveAt(index);
					this.UpdateGridOfRemovingAt(index);

					// Restore event handler.
					this.currentCurrencyManager.ResumeBinding();
					this.InitCurrencyEventHandler();
				}
			}
		}

		/// <summary>
		/// Same unhook, suspend, edit, resume sequence as the removals. UpdateGridOfInserting
		/// reports the new item whether or not the list can notify.
		/// </summary>
		internal void AddToCurrentSourceIBindingList(object item)
		{
			if ( this.currentCurrencyManager != null )
			{	
				if (this.HasCurreny)
				{
					// Remove event handler.
					this.RemoveCurrencyEventHandler();
					this.currentCurrencyManager.SuspendBinding();

                    IList updateList =  this.currentCurrencyManager.List;
                    updateList.Add(item);
					this.UpdateGridOfInserting(item);

					// Restore event handler.
					this.currentCurrencyManager.ResumeBinding();
					this.InitCurrencyEventHandler();
				}
			}
		}

		internal void UpdateGridOfRemovingAt(int index)
		{
			if (this.currentCurrencyManager == null)
				return;

			// A notifying list raises ItemDeleted itself, so a synthetic event is raised only when
			// it cannot.
			if (!this.HasIBindingList)
			{
				ListChangedEventArgs ea2 = new ListChangedEventArgs(ListChangedType.ItemDeleted, index, index);
				this.OnLoseCurrentBindingList(this.currentCurrencyManager, ea2);
			}
		}

		internal void UpdateGridOfModifyingAt(int index)
		{
			if (this.currentCurrencyManager == null)
				return;

			// Runs when the list cannot notify, or when index is not the row already handled. For
			// example, after ProcessListChanged handles ItemChanged for index 3, a call with 3 on
			// a notifying list is skipped, while a call with 4 proceeds.
			if (!this.HasIBindingList || this.updateCurrentRow != index)
			{
				ListChangedEventArgs ea2 = new ListChangedEventArgs(ListChangedType.ItemChanged, index, index);
				this.OnLoseCurrentBindingList(this.currentCurrencyManager, ea2);

				// Reset so we don't do same updates again
				this.updateCurrentRow = -1;
			}
		}

		internal void UpdateGridOfInserting(object item)
		{
			if (this.currentCurrencyManager == null)
				return;

			int insertingIndex = -1;

			// DataRowView items are matched by their underlying DataRow rather than by view
			// instance. The search runs from the last index, so the latest match is found first.
			if (item is DataRowView)
			{
				DataRow row = ((DataRowView)item).Row;

				for(int i = this.currentCurrencyManager.List.Count - 1; i >= 0; i--)
				{
					if (row == ((DataRowView) this.currentCurrencyManager.List[i]).Row)
					{
						insertingIndex = i;
						break;
					}
				}
			}
			else
			{	
				insertingIndex = this.currentCurrencyManager.List.IndexOf(item);
			}

		
			// An item that is not found in the list produces no event.
			if (insertingIndex < 0)
				return;

			// OldIndex -1 marks this as a plain addition in ProcessListChanged.
			ListChangedEventArgs ea2 = new ListChangedEventArgs(ListChangedType.ItemAdded, insertingIndex, -1);
			this.OnLoseCurrentBindingList(this.currentCurrencyManager, ea2);
		}


		internal bool HasCheckedRows
		{	
			get 
			{
				// Recomputed on every read unless a Force method has marked the value valid. The
				// result is true only if every row in the flat list reports n(), so an empty list
				// yields true.
				if (!this.cacheHasChcekedRows)
				{
					this.cachedHasCheckedRows = true;
					JNSCT currentRowList = this.GetCurrentRowList();
					foreach (JNSBF current in currentRowList)
					{	
						if (!current.n())
						{
							this.cachedHasCheckedRows = false;
							break;
						}
					}
				}
				return this.cachedHasCheckedRows;
			}
			set 
			{
				// Writes only the value, not the validity flag.
				this.cachedHasCheckedRows = value;
			}
		}

		/// <summary>
		/// Force check on every row.
		/// </summary>
		internal void ForceCheckedOnAllRows()
		{
			// Calls g(true) on each row and stores the answer, so HasCheckedRows returns true
			// without a scan.
			JNSCT current = this.GetCurrentRowList();
			foreach (JNSBF owner in current)
			{
				owner.g(true);
			}	
			this.cacheHasChcekedRows = true;
			this.cachedHasCheckedRows = true;
		}

		/// <summary>
		/// Force check off on every row.
		/// </summary>
		internal void ForceCheckedOffAllRows()
		{
			// Calls g(false) on each row and marks the stored answer false and valid.
			JNSCT current = this.GetCurrentRowList();
			foreach (JNSBF owner in current)
			{
				owner.g(false);
			}	
			this.cacheHasChcekedRows = true;
			this.cachedHasCheckedRows = false;
		}

		/// <summary>
		/// Invalidates the cached checked state of the rows.
		/// </summary>
		internal void ResetHasCheckRows()
		{
			this.cacheHasChcekedRows = false;
		}

		/// <summary>
		/// Full rebuild. It settles the DataManager.a() state first, then calls cbv on every row of
		/// all three lists and drops the lists, and finally rebuilds from the same manager and
		/// hands that manager back to DataManager.a().
		/// </summary>
		private void OnParentChangedMirror()
		{
			this.DataManager.a().UpdateData();
			if (this.DataManager.a().DataChanged)
				this.DataManager.a().CancelCurrentEdit();

			if (this.origin != null)
			{
				foreach (JNSBF current in this.origin)
				{
					current.cbv();
				}

				this.origin.cdv();
				this.origin = null;
			}

			if (this.originalRowList != null)
			{
				foreach (JNSBF current in this.originalRowList)
				{
					current.cbv();
				}

				this.originalRowList.cdv();
				this.originalRowList = null;
			}

			if (this.currentRowList != null)
			{
				foreach (JNSBF current in this.currentRowList)
				{
					current.cbv();
				}

				this.currentRowList.cds();
				this.currentRowList = null;
			}

			this.hasGroups = false;
			// currentRowList is null at this point, so SetCurrencyManager builds a fresh list and
			// reapplies the filter, groups or sort.
			this.SetCurrencyManager(this.currentCurrencyManager);
			this.DataManager.a().a(this.currentCurrencyManager);
			this.DataManager.a().aq();
		}
		
		private void OnItemChanged(object sender, ItemChangedEventArgs ea)
		{
			// Index -1 means the whole list changed. For a notifying list, a rebuild happens only
			// when the manager's List is no longer the hooked list, since ListChanged already
			// covers changes inside the hooked list.
			if (ea.Index == -1)
			{
				if (this.HasIBindingList)
				{
					if (this.currentCurrencyManager.List != this.currentBindingList)
						OnParentChangedMirror();
				}
				else
					OnParentChangedMirror();
			}
			else
			{	
				// Single-item changes are handled here only for lists that cannot notify;
				// notifying lists arrive through ProcessListChanged instead.
				if (!this.HasIBindingList)
				{
					JNSCT currentRowList = this.GetCurrentRowList();
					JNSBF operation	= currentRowList.b(ea.Index);

					if (operation != null)
					{
						if (!operation.k())
						{
							operation.f(false);
							operation.a((JNSBG) this.currentRowList);
							this.currentRowList.e(operation);
								
							this.GetRowManager().cdx();
						}
						else
						{
							if (operation.l())
								this.GetRowManager().cdx();
						}
					}

					this.InitParentRowIndex();
				}
			}
		}

		/// <summary>
		/// Lets a caller pause the handlers around a parent change;
		/// OnParentChangedRestoreNotIBinding resumes them.
		/// </summary>
		internal void OnParentChangedForceNotIBinding()
		{
			this.RemoveCurrencyEventHandler();
		}
		
		internal void OnParentChangedRestoreNotIBinding()
		{	
			this.InitCurrencyEventHandler();
		}

		/// <summary>
		/// Returns the first row whose b() equals item by Equals, or null.
		/// </summary>
		private JNSBF FindMustHasNotNulValueColumn(JNSCT jNSBFs, object item)
		{
			foreach (JNSBF current in jNSBFs)
			{
				if (current.b() != null && current.b().Equals(item))
					return current;
			}
			return null;
		}

		private bool FilterRowsIfDynamicFilterEnabled
		{
			get
			{
				if (this.Table != null)
				{
					// True follows the table and Default follows the grid. False, a missing grid,
					// or a missing table all give false.
					switch (this.Table.DynamicFiltering)
					{
						case InheritableBoolean.Default:
							if (this.Table.GridEX != null)
							{
								return this.Table.GridEX.DynamicFiltering;
							}
						break;
						case InheritableBoolean.True:
							return true;
					}
				}
				return false;
			}
		}

		private void ProcessListChanged(ListChangedEventArgs e)
		{
			JNSBF owner;
			JNSCT currentRowList;
			ArrayList items;
			object item;
			bool matchesFilter;

			switch(e.ListChangedType)
			{
				// Rows whose d() is above the deleted index shift down by one. For example,
				// deleting index 2 turns rows 3 and 4 into 2 and 3.
				case ListChangedType.ItemDeleted:
					currentRowList	= this.GetCurrentRowList();

					if (this.originalRowList != null)
					{
						// While a filter is active, the full list loses its row first, because the
						// row may be hidden from the shown list.
						JNSBF result	= this.originalRowList.b(e.NewIndex);
						if (result != null)
							this.originalRowList.b(result);
					}

					owner	= currentRowList.b(e.NewIndex);
					
					// The pending new-record row (currentRow) is not removed here.
					if (owner != null && owner != this.currentRow)
					{
						if (currentRowList == this.origin)
							currentRowList.b(owner);

						// During filtering the renumbering runs over the full list that holds
						// every row; otherwise it runs over the flat list.
						if (this.originalRowList != null)
						{
							foreach (JNSBF current in this.originalRowList)
							{
								if (current.d() > e.NewIndex)
									current.cbn(current.d() - 1);
							}
						}
						else
						{
							foreach (JNSBF current in currentRowList)
							{
								if (current.d() > e.NewIndex)
									current.cbn(current.d() - 1);
							}
						}

						owner.f(false);
						
						this.GetRowManager().cdx();
						this.InitParentRowIndex();
						
						this.DataManager.a().a(owner);
						owner.cbv();
						return;
					}
					
					// The row is not in the shown list, but the full list still needs its indices
					// shifted.
					if (this.originalRowList != null)
					{
						foreach (JNSBF current in this.originalRowList)
						{
							if (current.d() > e.NewIndex)
								current.cbn(current.d() - 1);
						}
					}
					break;
				case ListChangedType.ItemMoved:
					// A move with no old position is treated as an addition.
					if (e.OldIndex < 0)
						goto case ListChangedType.ItemAdded;
					currentRowList	= this.GetCurrentRowList();
					owner			= currentRowList.b(e.OldIndex);

					if (owner != null)
					{
						// Two passes and a final set. Moving 1 to 3 in rows 0 to 4: the first pass
						// turns 2, 3, 4 into 1, 2, 3; the second bumps the old row 4 back to 4;
						// the moved row then gets 3.
						foreach (JNSBF current in currentRowList)
						{	
							if (current.d() > e.OldIndex)
								current.cbn(current.d() - 1);
						}

						foreach (JNSBF current in currentRowList)
						{	
							if (current.d() >= e.NewIndex)
								current.cbn(current.d() + 1);
						}

						owner.cbn(e.NewIndex);
                        items = this.parentRow.cbf(this.objTable);
                        foreach (JNSCT current in items)
							current.f();
					}

					this.GetRowManager().cdx();
					this.InitParentRowIndex();
					// Falls through so the moved row's value and filter state are checked again.
					goto case ListChangedType.ItemChanged;
				case ListChangedType.ItemAdded:
					if (e.NewIndex < 0 || e.NewIndex > this.currentCurrencyManager.Count - 1)
						return;

					item = this.currentCurrencyManager.List[e.NewIndex];
					// A DataRowView that is still new (IsNew) is ignored here.
					if (item is DataRowView && ((DataRowView) item).IsNew)
						return;

					this.currentObject 		= item;
					currentRowList			= this.GetCurrentRowList();
					
					// Indices shift only when the insert is not at the end. For example, with 6
					// items, NewIndex 5 shifts nothing, while NewIndex 2 moves rows at 2 and above
					// up by one.
					if (this.originalRowList != null)
					{
						if (e.NewIndex < this.currentCurrencyManager.List.Count - 1)
						{
							foreach (JNSBF current in this.originalRowList)
							{
								if (current.d() >= e.NewIndex)
									current.a(current.d() + 1);
							}
						}
					}
					else
					{
						if (e.NewIndex < this.currentCurrencyManager.List.Count - 1)
						{
							foreach (JNSBF current in currentRowList)
							{
								if (current.d() >= e.NewIndex)
									current.a(current.d() + 1);
							}
						}
					}

					owner		= new JNSBF(this.currentRowList, e.NewIndex, InternalRowType.Record,
						(this.objTable.ChildTables.Count > 0), item);

					// Inserted at the source position in the full list, or appended when that
					// position is out of range; when apz is set, c is used instead.
					if (this.originalRowList != null)
					{
						if (this.originalRowList.apz)
							this.originalRowList.c(owner);
						else
						{
							// The index may be out of range; then the row is appended.
							try
							{
								this.originalRowList.a(e.NewIndex, owner);
							}
							catch
							{
								this.originalRowList.a(owner);
							}
						}
					}
					
					matchesFilter	= true;

					if (this.FilterRowsIfDynamicFilterEnabled && this.Table.FilterApplied != null)
						matchesFilter	= this.Table.FilterApplied.a(owner);

					if (matchesFilter)
					{
						// While filtered, the row is appended, because the source index does not
						// match a position in the filtered list. When grouped, e is used instead.
						if (!this.hasGroups)
						{
							if (this.currentRowList.apz)
								this.currentRowList.c(owner);
							else
							{
								if (this.originalRowList != null)
									this.currentRowList.a(owner);
								else
								{
									// The index may be out of range; then the row is appended.
									try
									{
										this.currentRowList.a(e.NewIndex, owner);
									}
									catch
									{
										this.currentRowList.a(owner);
									}
								}
							}
						}
						else
						{
							this.currentRowList.e(owner);
						}

						if (currentRowList == this.origin)
							this.origin.d(owner);
						
						this.GetRowManager().cdx();
						this.DataManager.a().c(owner);
						
						this.InitParentRowIndex();
						return;
					}
					// ajs marks a row that was held back by the filter, so that a later
					// ItemChanged can add it once it matches.
					owner.ajs = true;
					return;
				case ListChangedType.Reset:
					// Invokes refreshing grid.
					this.OnParentChangedMirror();
					return;
				case ListChangedType.ItemChanged:
					currentRowList	= this.GetCurrentRowList();
					owner	= currentRowList.b(e.NewIndex);
					
					if (owner == null)
					{
						// A row hidden by dynamic filtering is only in the full list.
						if (this.FilterRowsIfDynamicFilterEnabled && this.originalRowList != null)
							owner = this.originalRowList.b(e.NewIndex);
						if (owner == null)
							return;
					}
					
					if (e.NewIndex < 0 || e.NewIndex > this.currentCurrencyManager.Count - 1)
						return;

					// Recorded so that UpdateGridOfModifyingAt skips this same index.
					this.updateCurrentRow = e.NewIndex;

					owner.cbo(this.currentCurrencyManager.List[e.NewIndex]);
					this.DataManager.a().c(owner);
					owner.cch();
					
					matchesFilter	= true;
					if (this.FilterRowsIfDynamicFilterEnabled && this.Table.FilterApplied != null)
						matchesFilter = this.Table.FilterApplied.a(owner);

					if (matchesFilter)
					{
						// A visible row stays in place. A previously hidden row is un-marked and
						// added back, and also added to origin when grouped.
						if (!owner.ajs)
						{
							if (!owner.k())
							{
								owner.f(false);
								owner.a((JNSBG) this.currentRowList);
								this.currentRowList.e(owner);
								this.GetRowManager().cdx();
							}
							else if (owner.l())
							{
								this.GetRowManager().cdx();
							}
						}
						else
						{
							owner.ajs = false;

							if (!this.hasGroups)
								this.currentRowList.c(owner);
							else
								this.currentRowList.e(owner);

							if (currentRowList == this.origin)
								this.origin.d(owner);

							this.GetRowManager().cdx();
						}
						this.InitParentRowIndex();
						this.DataManager.a().c(owner);
						return;
					}

					// A row that no longer matches is marked hidden, taken out of origin when
					// grouped, and rebound to the shown list.
					if (!owner.ajs)
					{
						if (currentRowList == this.origin)
							this.origin.b(owner);

						owner.f(false);
						owner.ajs = true;

						owner.a((JNSBG) this.currentRowList);
						this.GetRowManager().cdx();
						this.InitParentRowIndex();
						this.DataManager.a().c(owner);
						return;
					}
					break;
				default:
					return;
			}
		}

		private void OnLoseCurrentBindingList(object sender, ListChangedEventArgs e)
		{
			// Entry point for both real ListChanged events and synthetic ones. Without a row
			// manager or grid, the event is dropped.
			JNSCU rowManager	= GetRowManager();
			if (rowManager == null) return;
			
			GridEX grid	= rowManager.a();
			if (grid == null) return;
			
			// Invoke runs ProcessListChanged synchronously on the grid's thread; Thread.Sleep(0)
			// then gives up the rest of the time slice.
			if (grid != null && grid.InvokeRequired)
			{
				grid.Invoke(new ProcessListChangedDelegate(ProcessListChanged), new object[] {e});	
				Thread.Sleep(0);
				return;
			}
			ProcessListChanged(e);
		}

		/// <summary>
		/// Returns the shown list, which may be filtered or grouped.
		/// </summary>
		public JNSCT GetFilterRowList()
		{
			return this.currentRowList;
		}

		public JNSBF EmptyRow
		{
			get
			{
				// Created once and reused, with index -1 and ajk set to -4.
				if (this.emptyRow == null)
				{
					this.emptyRow		= new JNSBF(this, -1, InternalRowType.EmptyRow, false, null);
					this.emptyRow.ajk	= -4;
				}
				return this.emptyRow;
			}
		}

		private void InitNewRowRecord()
		{
			if (this.parentRow == null)
				return;
			// A new-record row is made only under a Root or Record parent; otherwise newRow stays
			// null.
			if (this.parentRow.a() == InternalRowType.Root || this.parentRow.a() == InternalRowType.Record)
				this.newRow = new JNSBF(this, -1, InternalRowType.NewRecord, false, null);
		}

		public JNSBF NewRow(JNSCT cList)
		{
			// Only the shown list gets a new-record row. aji is set to that list's Count on every
			// call; for example, 7 rows give 7.
			if (cList == this.currentRowList && (this.objTable.i() || this.filterChanged))
			{
				if (this.newRow == null)
					this.InitNewRowRecord();

				this.newRow.aji	= cList.Count;
				return this.newRow;
			}
			else
				return null;
		}

		private void InitFilterRow()
		{
			if (this.parentRow == null)
				return;
			
			// A filter row exists only under the Root parent, with index -1 and ajk set to -2.
			if (this.parentRow.a() == InternalRowType.Root)
			{	
				this.filterRow			= new JNSBF(this, -1, InternalRowType.FilterRow, false, null);
				this.filterRow.ajk		= -2;
			}
		}

		/// <summary>
		/// Initializes the Filter Row, The row used to set filters.
		/// </summary>
		/// <param name="cList">the JNSCT List object</param>
		/// <returns>The Filter Row, The row used to set filters</returns>
		public JNSBF NewFilterRow(JNSCT cList)
		{
			// Only the shown list gets a filter row, and only when objTable.a() is true; otherwise
			// the result is null.
			if (cList == this.currentRowList && this.objTable.a())
			{
				if (this.filterRow == null)
					this.InitFilterRow();
				return this.filterRow;
			}
			else
				return null;
		}

		internal bool HasFilterApplied
		{
			get
			{
				return this.filterChanged;
			}
			set
			{
				this.filterChanged	= value;
			}
		}

		public bool CheckForSeriousFilterApplied(JNSCT list)
		{
			// True only for the shown list while HasFilterApplied is set.
			if ((list == this.currentRowList) && this.filterChanged)
				return true;
			return false;
		}

		/// <summary>
		/// Releases the filter and new-record rows, drops the parent and table references, and
		/// releases all three lists as in OnParentChangedMirror. It ends by setting CurrencyManager
		/// to null, which always unhooks the handlers.
		/// </summary>
		public void RelaseControl()
		{
			if (this.filterRow != null)
			{
				this.filterRow.cbv();
				this.filterRow = null;
			}
			
			if (this.newRow != null)
			{
				this.newRow.cbv();
				this.newRow = null;
			}
			
			this.parentRow = null;
			this.objTable = null;

			if (this.origin != null)
			{
				foreach(JNSBF current in this.origin)
				{
					current.cbv();
				}

				this.origin.cdv();
				this.origin = null;
			}

			if (this.originalRowList != null)
			{
				foreach(JNSBF current in this.originalRowList)
				{
					current.cbv();
				}

				this.originalRowList.cdv();
				this.originalRowList = null;
			}

			if (this.currentRowList != null)
			{
				foreach(JNSBF current in this.currentRowList)
				{
					current.cbv();
				}

				this.currentRowList.cds();
				this.currentRowList = null;
			}

			this.CurrencyManager = null;
		}


		/// <summary>
		/// Reference to the DataManager object.
		/// </summary>
		public JNSAX DataManager
		{
			get
			{
				// Null once the row is detached from its parent, as after RelaseControl.
				if (this.parentRow != null && this.parentRow.GridRowList != null)
					return this.parentRow.GridRowList.DataManager;
				else
					return null;
			}
		}

		/// <summary>
		///	Gets reference to the RowManager instance object for the table
		///	in which rows are contained.
		/// </summary>
		/// <returns>The Row Manager instance of the table which
		///	contains this row</returns>
		public JNSCU GetRowManager()
		{
			if (this.parentRow != null && this.parentRow.GridRowList != null)
				return this.parentRow.GridRowList.GetRowManager();
			else
				return null;
		}

		public JNSCT ParentList
		{
			get
			{
				// Same list as GetFilterRowList.
				return this.currentRowList;
			}
		}

		/// <summary>
		/// Provides reference to the parent row for which the childeren
		/// are in this list.
		/// </summary>
		public JNSBF ParentRow
		{
			get
			{
				return this.parentRow;
			}
		}

		private JNSCT GetCurrentRowList()
		{
			// The flat list: origin while grouped, otherwise the shown list.
			if (this.origin == null)
				return this.currentRowList;
			else
				return this.origin;
		}

		public void RefreshCurrentRowList()
		{
			// Ungroups. The grouped list is released with cds, the flat list becomes the shown
			// list again with apw pointing back here, and f() is applied to it. Does nothing when
			// not grouped.
			if (this.hasGroups)
			{
				this.currentRowList.cds();
				this.currentRowList = this.origin;
				this.currentRowList.g();
				this.currentRowList.apw = this;
				this.currentRowList.f();

				this.origin			= null;
				this.hasGroups		= false;

				this.InitParentRowIndex();
			}
		}

		public void BuildGroupRowList()
		{
            if (this.Table.Groups.Count > 0)
			{
				// The flat list is kept in origin before h() is called, and hasGroups switches
				// numbering to the grouped path.
				this.origin	= this.currentRowList;

				this.currentRowList.h();
				this.hasGroups	= true;
				this.InitParentRowIndex();
			}
		}

		internal void InitParentRowIndex()
		{
            // Sets each row's ajh to its position. Flat mode numbers the shown list 0 to n-1.
            // Grouped mode continues the count across the lists from ParentRow.cbf, so lists of 2
            // and 3 rows get 0, 1 and then 2, 3, 4.
            if (this.hasGroups == false)
			{
				int index = 0;
				foreach (JNSBF current in this.currentRowList)
				{	
					current.ajh	= index;
					index++;
				}	
			}
			else
			{
                ArrayList arrayList = this.ParentRow.cbf(this.Table);
				int index = 0;
				
                foreach (JNSCT rowList in arrayList)
				{
                    foreach (JNSBF owner in rowList)
					{
						owner.ajh = index;
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Happens when new JNSCT is created and the row list 
		/// must be set for this object.
		/// </summary>
		void JNSBE.SetRowList(JNSCT list)
		{
			this.currentRowList = list;
			// apw links the list back to this owner.
			this.currentRowList.apw = this;
		}
		
		public void FilterRowList(GridEXFilterCondition condition)
		{
			// A null condition does nothing. Otherwise groups are removed first, the full list is
			// saved, i() runs on every list, and the groups are rebuilt.
			if (condition != null)
			{
				if (this.Table.Groups.Count > 0)
					this.RefreshCurrentRowList();

				// Only the first filter saves the list, so later filters still start from the full
				// set.
				this.SafeCloneOriginalRowList();
				
				ArrayList invalidateList = this.ParentRow.cbf(this.Table);
                foreach (JNSCT rowList in invalidateList)
					rowList.i();

				this.InitParentRowIndex();
				if (objTable.Groups.Count > 0)
					this.BuildGroupRowList();
			}
		}

		/// <summary>
		/// Saves the full list, calls a(gridEXTable) on every list from ParentRow.cbf, then calls
		/// l() on the shown list and renumbers.
		/// </summary>
		public void FilterRowList(GridEXTable gridEXTable)
		{
            this.SafeCloneOriginalRowList();
            ArrayList list = this.ParentRow.cbf(this.Table);
            foreach (JNSCT rowList in list)
                rowList.a(gridEXTable);
			this.currentRowList.l();

			this.InitParentRowIndex();
		}

		public void SafeCloneOriginalRowList()
		{
			// Keeps a reference, not a copy, preferring the flat origin list when grouped.
			if (this.originalRowList == null)
			{
				if (this.origin != null)
					this.originalRowList = this.origin;
				else
					this.originalRowList = this.currentRowList;
			}
		}

		public void OriginalRowListFast()
		{
			// Undoes filtering. The saved list is shown again with every ajs flag cleared, then
			// grouped again or, when there are sort keys, f() is applied to it.
			if (this.originalRowList != null)
			{
				this.currentRowList = this.originalRowList;

				foreach (JNSBF owner in this.currentRowList)
				{	
					owner.ajs = false;
				}

				this.currentRowList.g();
				this.currentRowList.apw	= this;

				if (this.Table.Groups.Count > 0)
					this.BuildGroupRowList();
				else if (this.Table.SortKeys.Count > 0)
					this.currentRowList.f();
				
				this.originalRowList		= null;
				this.InitParentRowIndex();
			}

			// cce runs on every shown row even when no filter had been saved.
			foreach (JNSBF owner in this.currentRowList)
			{	
				owner.cce();
			}
		}

		public JNSBF GetRowAtIndex(int index)
		{
            // Counts positions across the lists from ParentRow.cbf in the same order as
            // InitParentRowIndex. Returns null when index is negative or past the end.
            ArrayList list = this.ParentRow.cbf(this.Table);
			int existing = 0;

            foreach (JNSCT rowList in list)
			{
                foreach (JNSBF owner in rowList)
				{	
					if (existing == index)
					{
						return owner;
					}
					existing++;
				}
			}
			return null;
		}

		public JNSBF GetRowWithValue(object item)
		{
            ArrayList list = this.ParentRow.cbf(this.Table);

            foreach (JNSCT rowList in list)
			{
                foreach (JNSBF current in rowList)
				{	
					// DataRowView items match by their DataRow, and a DataRow item matches a row
					// holding its view. Anything else matches only by reference. The first match
					// wins.
					if (current.b() is DataRowView && item is DataRowView)
					{
						if (((DataRowView) current.b()).Row == ((DataRowView) item).Row)
							return current;
					}
					else if (item is DataRow && current.b() is DataRowView)
					{	
						if (((DataRowView) current.b()).Row == (DataRow) item)
							return current;
					}
					else if (current.b() == item)
					{
						return current;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Provides number of rows in this collection without accounting
		/// for subchildern of rows.
		/// </summary>
		/// <returns>Number of rows direct rows in the collection (not
		/// including subchildren of rows).</returns>
		public int Count
		{
			get
			{
				// Counts the flat list, so the result is the same whether or not grouping is
				// active. It is 0 when there is no list.
				JNSCT currentRowList	= this.GetCurrentRowList();
				if (currentRowList != null)
				{
					return (currentRowList).Count;
				}
				else
					return 0;
			}
		}

		/// <summary>
		/// Signature used to marshal ProcessListChanged through Invoke.
		/// </summary>
		private delegate void ProcessListChangedDelegate(ListChangedEventArgs e);
	}
}
