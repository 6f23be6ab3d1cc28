/*
 * Keeps a collection of DataHolderRow children in step with a bound list, one holder per list item
 * at the same index, and routes the list's ListChanged events to handlers for insert, delete,
 * change, move and reset, through the DataSourceManager's Invoke when it requires it. In
 * self-referencing mode, a top-level list is wrapped by a SelfReferencingManager, and the
 * wrapper's child rows become the bound list. New rows go through AddNew and then AddNewCommit or
 * CancelNewRow; flags set during those calls change how list events raised meanwhile are handled.
 * CacheFieldValues rebuilds holder rows and nested lists from a tree of cached row states.
 */
using System.Globalization;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace Janus.Data
{
	/// <summary>
	/// Summary description for TableListHolderRow.
	/// </summary>
	public class TableListHolderRow : JanusRow
	{
		private SelfReferencingManager _multipleTableWrapper;
		private BindableList _listSource;
		private IJanusTable _dataTable;

		private Hashtable _toPropertyDescriptors; 
		private PropertyDescriptorCollection _propertyDescriptors;
		/// <summary>
		/// Row count recorded when the list source was set; InsertCore compares against it to
		/// decide whether a reset is needed.
		/// </summary>
		private int _previousCount = 0;
		/// <summary>
		/// True only while AddNew calls the list's AddNew; ResetAllChildRows then stops after
		/// clearing its caches.
		/// </summary>
		private bool _loadingDefaultValue = false;
		private bool _loadedFromCache = false;
		/// <summary>
		/// While set, InsertCore only records the index in _newCurrentRow and ItemMoved events are
		/// ignored.
		/// </summary>
		private bool _lockCancelNewRow = false;
		/// <summary>
		/// Set when a reset happened during AddNew, so the next AddNewCommit rebuilds all rows.
		/// </summary>
		private bool _resetListSource = false;
		/// <summary>
		/// Set by every ResetAllChildRows call; AddNew and AddNewCommit clear it before a list call
		/// and test it afterwards to learn whether that call caused a reset.
		/// </summary>
		private bool _cancelEditInvoked = false;
		/// <summary>
		/// True during Init, so the reset it runs skips CheckCache and SourceListReset.
		/// </summary>
		private bool _appendingData = false;

		private int _deletedRowIndex = -1;
		/// <summary>
		/// List index of the row being committed, or -1; an ItemDeleted event at this index is
		/// ignored.
		/// </summary>
		private int _newCurrentRow = -1;

		/// <summary>
		/// Creates an instance of TableListHolderRow
		/// </summary>
		/// <param name="table">Table</param>
		internal TableListHolderRow(IJanusTable table)
		{
			// Child lists start out refusing a source list reset; the root subclass clears the
			// flag.
			SetFlag(true);
			_dataTable = table;
		}

		#region Internal Members

		internal void SetValue(CultureInfo ci,
			JanusFieldBase column, object o, string columnName, object value)
		{
			PropertyDescriptor pd = FindProperty(column, columnName, o);
			DataUtility.SetPropertyValue(ci, o, pd, columnName, value);
		}

		internal object GetValue(JanusFieldBase column, object o, string columnName)
		{
			PropertyDescriptor pd = FindProperty(column, columnName, o);
			return DataUtility.GetPropertyValue(o, pd, columnName);
		}

		internal object GetValue(object o, string columnName)
		{
			if (string.IsNullOrEmpty(columnName))
				return null;
			PropertyDescriptor pd = null;
			if (_propertyDescriptors == null)
				SetPropertyDescriptors(o);
			if (_propertyDescriptors != null)
				pd = _propertyDescriptors.Find(columnName, true);
			return DataUtility.GetPropertyValue(o, pd, columnName);
		}

		/// <summary>
		/// Lazily builds the descriptor collection and caches each match per field in a Hashtable,
		/// so later lookups for that field skip the name search. The name search ignores case. A
		/// null field is looked up every time, and a name that is not found returns null and is not
		/// cached, so it is searched again on the next call.
		/// </summary>
		private PropertyDescriptor FindProperty(JanusFieldBase column, string columnName, object value)
		{
			if (_propertyDescriptors == null)
				SetPropertyDescriptors(value);
			if (_propertyDescriptors != null)
			{
				if (_toPropertyDescriptors == null)
					_toPropertyDescriptors = new Hashtable(Table.Fields.Count);

				if (column != null && _toPropertyDescriptors.ContainsKey(column))
					return _toPropertyDescriptors[column] as PropertyDescriptor;

				PropertyDescriptor result = _propertyDescriptors.Find(columnName, true);
				if (result != null)
				{
					if (column != null)
						_toPropertyDescriptors.Add(column, result);
					return result;
				}
			}
			return null;
		}

		private void SetPropertyDescriptors(object o)
		{
			// Descriptors are taken from the list's item properties through a DataSourceHelper
			// built over the list source.
			DataSourceHelper multi = new DataSourceHelper(_listSource.List, DataSourceManager);
			if (multi != null)
			{
				_propertyDescriptors = multi.GetItemProperties(null);
				return;
			}

			if (o != null)
				_propertyDescriptors = TypeDescriptor.GetProperties(o);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the <see cref="JanusTableBase" /> of the <see cref="JanusRow" />.
		/// </summary>
		public override JanusTableBase Table
		{
			get { return (JanusTableBase)_dataTable; }
		}

		internal BindableList ListSource
		{
			get { return _listSource; }
			set
			{
				if (_listSource != value)
					SetListSource(value);
			}
		}

		private bool IsSupportICN
		{
			get
			{
				return _listSource != null && _listSource.SupportsChangeNotification
					&& _listSource.SupportsChangeNotification;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Adds a <see cref="DataHolderRow" /> at the specified position.
		/// </summary>
		/// <param name="index">The index of the row.</param>
		/// <returns></returns>
		protected virtual DataHolderRow AddDataHolderRow(int index)
		{
			// Returns null when there is no list, or when the item is a DataRowView still marked
			// IsNew, so no holder exists until that pending row is committed.
			if (_listSource == null)
				return null;

			if (_listSource.Count > index && _listSource.List[index] is DataRowView)
			{
				DataRowView drv = (DataRowView)_listSource.List[index];
				if (drv.IsNew) return null;
			}

			DataHolderRow rowPd;
			// The insert, the key update and the manager notice run under the same lock that
			// _List_Changed takes.
			lock (this)
			{
				rowPd = new DataHolderRow(index);
				Rows.Insert(index, rowPd);
				rowPd.UpdateRowKey();
				DataSourceManager manager = DataSourceManager;
				if (manager != null) manager.ItemAdded(rowPd);
			}

			return rowPd;
		}

		private void SetListSource(BindableList value)
		{
			if (_dataTable.HierarchicalMode == HierarchicalMode.SelfReferencing)
			{
				// Only a list that is not nested under a row of its own table is wrapped, which
				// makes it the top of the self-referencing tree.
				if (ParentRow == null || ParentRow.Table != Table)
				{
					if (value == null)
					{
						if (_multipleTableWrapper != null)
						{
							// A null source disposes the wrapper, so the wrapper lives only while
							// a list is bound.
							_multipleTableWrapper.Dispose();
							_multipleTableWrapper = null;
						}
					}
					else
					{
						_multipleTableWrapper = new SelfReferencingManager(DataSourceManager, Table, value);
						value = new BindableList(_multipleTableWrapper.ChildRows);
					}
				}
			}

			// Unhooking before the swap keeps events from the old list from reaching rows built
			// for the new one.
			UnHookList();
			_listSource = value;
			if (_listSource != null)
			{
				for (int i = 0; i < _listSource.Count; i++)
					AddDataHolderRow(i);
				_previousCount = Rows.Count;
			}
			HookList();
		}

		internal void CheckCache()
		{
			if (ParentRow is DataHolderRow)
			{
				DataHolderRow d = (DataHolderRow)ParentRow;
				// Rebinding lets the parent holder pick up the changed child list.
				d.RebindRows();
			}
		}

		internal void ClearCore()
		{
			// Removing from the end keeps the indices still to be visited from shifting.
			for (int i = Rows.Count - 1; i >= 0; i--)
			{
				DataHolderRow r = (DataHolderRow)Rows[i];
				Rows.RemoveAt(i);
				r.DeleteDataRows();
				r.Dispose();
			}
		}

		private void RemoveAtCore(int index)
		{
			if (index >= Rows.Count)
				return;

			DataHolderRow dhr = (DataHolderRow)Rows[index];
			dhr.DeleteDataRows();
			Rows.RemoveAt(index);

			// Later holders are renumbered so each one's list index equals its position; removing
			// 2 of 5 turns the old indices 3 and 4 into 2 and 3.
			for (int i = index; i < Rows.Count; i++)
				((DataHolderRow)Rows[i]).SetListIndex(i);

			dhr.DeleteDataRows();
			dhr.Dispose();
			CheckCache();
		}

		private void InsertCore(int index)
		{
			if (_lockCancelNewRow)
			{
				_newCurrentRow = index;
				return;
			}

			// An index past the end of a DataView cannot be inserted in place, so all rows are
			// rebuilt instead.
			if (index > Rows.Count && _listSource.BindingList is DataView)
			{
				ResetAllChildRows();
				return;
			}

			// If the list and the rows already have the same count, no holder is added; a full
			// reset follows only when that count differs from the one recorded at bind time.
			if (_listSource.Count == Rows.Count)
			{
				if (Rows.Count != _previousCount)
					ResetAllChildRows();
				return;
			}
			DataHolderRow row = AddDataHolderRow(index);
			if (row != null)
			{
				for (int i = index + 1; i < Rows.Count; i++)
					((DataHolderRow)Rows[i]).SetListIndex(i);
				if (DataSourceManager != null)
					DataSourceManager.UpdateDataHolder(row);
				CheckCache();
			}
		}

		internal void UpdateCore(int index)
		{
			RefreshCore(index);
		}

		private void RefreshCore(int index)
		{
			if (index >= 0 && index < Rows.Count)
			{
				DataHolderRow row = (DataHolderRow)Rows[index];
				if (index < _listSource.Count)
				{
					UpdateCore(row, _listSource[index]);
					row.RebindRows();
				}
			}
		}

		private void UpdateCore(DataHolderRow row, object o)
		{
			// The holder is rebound only when its stored key no longer matches the current key of
			// the item, for example a DataRowView that now wraps a different DataRow.
			if (row.RowKey != DataHolderRow.GetCurrentRow(o))
			{
				row.UpdateRowKey();
				row.RebindRows();
			}
		}

		protected virtual void ResetAllRows()
		{
			// BeginLoad and EndLoad bracket the rebuild; the manager is refreshed once afterwards.
			Rows.BeginLoad();
			Rows.Clear();

			if (_listSource != null)
			{
				for (int i = 0; i < _listSource.Count; i++)
					AddDataHolderRow(i);
			}
			Rows.EndLoad();

			DataSourceManager dsm = DataSourceManager;
			if (dsm != null)
				dsm.Refresh(true);
		}

		/// <summary>
		/// Clears the cache if <see cref="DataSourceManager"/> is not null.
		/// </summary>
		private void ClearCache()
		{
			if (DataSourceManager != null)
				DataSourceManager.ClearCache();
		}
		/// <summary>
		/// Rebuilds the rows while reusing existing holders. Every holder is marked -2 and hashed
		/// by RowKey; each list item (unwrapped from SelfReferencingNode, and from DataRowView to
		/// its DataRow) is matched to a holder, which takes the item's index, or a new holder
		/// marked -1 is made. Holders still at -2 are removed, matched holders are renumbered, and
		/// the order is set to the list order. Rows A,B,C with list C,A,D remove B, move C to 0 and
		/// A to 1, and add D at 2.
		/// </summary>
		private void ResetAllChildRows()
		{
			ClearCache();
			if (_toPropertyDescriptors != null)
			{
				_toPropertyDescriptors = null;
			}
			_propertyDescriptors = null;
			_cancelEditInvoked = true;

			if (_loadingDefaultValue)
				return;

			// For a root list with nothing to match, the rows are rebuilt from scratch and
			// SourceListReset is raised.
			if (ListSource == null || ListSource.Count == 0 || Rows.Count == 0)
			{
				if (ParentRow == null)
				{
					ResetAllRows();
					if (DataSourceManager != null)
					{
						if (ParentRow != null)
							DataSourceManager.SourceListReset(ParentRow.DataRow, Table);
						else
							DataSourceManager.SourceListReset(null, Table);
					}
					return;
				}
			}

			Hashtable hashRows = new Hashtable(Rows.Count );
			foreach (DataHolderRow row in Rows)
			{
				row.LastPosition = -2;
				// Keys must be unique among the holders, because Hashtable.Add throws on a
				// duplicate.
				hashRows.Add(row.RowKey, row);
			}
			ArrayList rowsRef = new ArrayList();
			for (int i = 0; i < ListSource.Count; i++)
			{
				object obj = ListSource[i];
				DataHolderRow row = null;

				SelfReferencingNode multi = obj as SelfReferencingNode;
				if (multi != null)
					obj = multi.GetListObject();
				DataRowView drv = obj as DataRowView;
				if (drv != null)
					row = (DataHolderRow)hashRows[drv.Row];
				else
					row = (DataHolderRow)hashRows[obj];
				if (row != null)
					row.LastPosition = i;
				else
				{
					row = new DataHolderRow(i);
					row.LastPosition = -1; 
					Rows.Add(row);
				}
				rowsRef.Add(row);
			}
			DataSourceManager jdsm = this.DataSourceManager;
			if (jdsm.RowManager != null)
				jdsm.RowManager.SuspendIndex();

			JanusRowCollection jrc = Rows;
			for (int i = jrc.Count - 1; i >= 0; i--)
			{
				DataHolderRow row = (DataHolderRow)jrc[i];
				if (row.LastPosition == -2)
				{
					jrc.RemoveAt(i);
					row.DeleteDataRows();
					if (jdsm != null)
						jdsm.ItemRemoved(row);
					row.Dispose();
				}
			}

			for (int i = jrc.Count - 1; i >= 0; i--)
			{
				DataHolderRow row = (DataHolderRow)jrc[i];
				if (row.LastPosition >= 0)
				{
					row.SetListIndex(row.LastPosition);
					SelfReferencingNode obj2 = ListSource[row.LastPosition] as SelfReferencingNode;

					if (obj2 != null)
						row.RefreshChildLists();
				}
			}
			// Replaces the row order with rowsRef, which follows the list order.
			Rows.InternalSetRows(rowsRef);

			for (int i = 0; i < Rows.Count; i++)
			{
				DataHolderRow row = (DataHolderRow)Rows[i];
				if (row.LastPosition == -1)
				{
					// New holders get their key and are announced to the manager; matched holders
					// are refreshed against their item.
					row.UpdateRowKey();
					if (jdsm != null)
					{
						jdsm.ItemAdded(row);
						jdsm.UpdateDataHolder(row);
					}
				}
				else
					RefreshCore(i);
			}
			if (jdsm.RowManager != null)
				jdsm.RowManager.ResumeIndex();
			if (!_appendingData)
			{
				CheckCache();
				if (DataSourceManager != null)
				{
					if (ParentRow != null)
						DataSourceManager.SourceListReset(ParentRow.DataRow, Table);
					else
						DataSourceManager.SourceListReset(null, Table);
				}
			}
		}

		#endregion

		internal bool IsLoadedFromCache
		{
			get { return _loadedFromCache; }
		}

		internal void AddNew(JanusNewDataRow newRow)
		{
			// In self-referencing mode the wrapper creates the node itself, so the row is not
			// added to the list at commit.
			if (_multipleTableWrapper != null)
			{
				newRow.newRow = _multipleTableWrapper.NewRow();
				newRow.AddToList = false;
				return;
			}
			if (_listSource.BindingList != null)
			{
				// The flags make the ItemAdded event raised by AddNew only record the index, and
				// let a reset raised during the call be remembered for the commit.
				_lockCancelNewRow = true;
				_loadingDefaultValue = true;
				_cancelEditInvoked = false;
				newRow.newRow = _listSource.AddNew();
				_loadingDefaultValue = false;
				newRow.AddToList = false;
				_lockCancelNewRow = false;
				if (_cancelEditInvoked)
				{
					_resetListSource = true;
					_cancelEditInvoked = false;
				}
			}
		}

		/// <summary>
		/// Commits a pending new row and returns its list index, or -1. While _lockCancelNewRow is
		/// set, list events only record indices. If EndEdit or EndAddNew triggers a reset, the
		/// method returns at once with the recorded index.
		/// </summary>
		internal int AddNewCommit(JanusNewDataRow newRow, int index)
		{
			_lockCancelNewRow = true;
			_newCurrentRow = -1;
			// Unbound values are copied only for plain objects, not for a DataRowView or a
			// JanusRowCache.
			if (!(newRow.DataRow is DataRowView) && !(newRow.DataRow is JanusRowCache))
			{
				newRow.UpdateUnboundValues();
				newRow.RemoveEmptyUnboundColumns();
			}
			if (_listSource.List is SelfReferencingNodeCollection)
			{
				((SelfReferencingNodeCollection)_listSource.List).NewRow(newRow.DataRow);
			}
			else
			{
				IEditableObject editable = newRow.DataRow as IEditableObject;
				if (editable != null)
				{
					_cancelEditInvoked = false;
					editable.EndEdit();
					if (_cancelEditInvoked)
						return _newCurrentRow;
				}
				_cancelEditInvoked = false;
				if (_listSource != null)
					_listSource.EndAddNew(newRow.DataRow);
				else
					return _newCurrentRow;

				if (_cancelEditInvoked)
					return _newCurrentRow;
			}
			_lockCancelNewRow = false;

			// An index past the end is clamped to Count, so index 10 on a 4-item list inserts at
			// 4.
			if (newRow.AddToList)
			{
				if (index < 0)
					_newCurrentRow = _listSource.List.Add(newRow.DataRow);
				else {
					if (index > _listSource.Count)
						index = _listSource.Count;
					_listSource.List.Insert(index, newRow.DataRow);
					_newCurrentRow = index;
				}
			}
			else if (_newCurrentRow < 0)
			{
				// When the list added the item itself, its position is found by IndexOf; a result
				// at or beyond Count is treated as not found.
				_newCurrentRow = _listSource.List.IndexOf(newRow.DataRow);
				if (_newCurrentRow >= _listSource.Count) _newCurrentRow = -1;
			}
			if (_resetListSource)
			{
				ResetAllChildRows();
			}
			else if (_newCurrentRow >= 0)
			{
				bool clearCache = false;
				// The holder is created here because InsertCore ignored the event while the lock
				// was set.
				InsertCore(_newCurrentRow);
				DataHolderRow rowPd = (DataHolderRow)Rows[_newCurrentRow];

				// Bound multiple-values fields are copied to the new holder; for a cached row, the
				// matching child list gets an empty list and the value is stored in the cache's
				// field slot.
				foreach(JanusFieldBase jfb in newRow.Table.Fields)
					if (((IJanusField)jfb).MultipleValues && ((IJanusField)jfb).BoundMode == ColumnBoundMode.Bound)
					{
						object o = newRow.GetValue(jfb);
						if (rowPd.DataRow is JanusRowCache)
						{
							JanusRowCollection jrc = rowPd.Rows;
							foreach (TableListHolderRow jj in jrc)
							{
								if (jj.Table == jfb._getMultipleValuesTable())
								{
									jj.ListSource = new BindableList(
										new List<JanusRowCache>());
									jj._loadedFromCache = true;
									((JanusRowCache)rowPd.DataRow).FieldValues[jfb.Index] = newRow.GetValue(jfb);
									clearCache = true;
								}
							}
						}
						if (o != null)
							jfb.SetValue(rowPd, o);
					}
				if (clearCache && rowPd != null)
					rowPd.UpdateRowKey();
				newRow.RemoveEmptyUnboundColumns();
				rowPd.IsCheckedCore = newRow.IsCheckedCore;
				rowPd.UpdateRowKey();
			}
			return _newCurrentRow;
		}

		/// <summary>
		/// The list source is assigned directly, without SetListSource, so no holders are built
		/// until ResetAllChildRows builds them from the fetched list.
		/// </summary>
		internal void Init()
		{
			_appendingData = true;
			UnHookList();
			DataSourceManager dsm = DataSourceManager;
			if (dsm != null)
				_listSource = dsm.GetDataSource(ParentRow, Table);
			HookList();
			ResetAllChildRows();
			_appendingData = false;
		}

		internal void Done()
		{
			ResetAllChildRows();
		}

		internal void CancelNewRow(JanusNewDataRow newRow)
		{
			if (newRow.DataRow != null && _listSource != null)
			{
				_listSource.CancelAddNew(_listSource.List.IndexOf(newRow.DataRow));
				_newCurrentRow = -1;
			}
		}
		/// <summary>
		/// Moves one holder, renumbers the span between the two indices (moving 1 to 3 renumbers
		/// 1..3) and then rebuilds all rows.
		/// </summary>
		private void Move(int newIndex, int oldIndex)
		{
			if (newIndex == oldIndex)
				return;
			DataHolderRow rowPd = (DataHolderRow)Rows[oldIndex];
			Rows.RemoveAt(oldIndex);
			Rows.Insert(newIndex, rowPd);

			if (newIndex < oldIndex)
			{
				for (int i = newIndex; i <= oldIndex; i++)
					((DataHolderRow)Rows[i]).SetListIndex(i);
			}
			else if (newIndex > oldIndex)
			{
				for (int i = oldIndex; i <= newIndex; i++)
					((DataHolderRow)Rows[i]).SetListIndex(i);
			}
			ResetAllChildRows();
		}

		private void List_Changed(object sender, ListChangedEventArgs e)
		{
			if (DataSourceManager != null)
			{
				// Events raised on another thread are marshalled through the manager's Invoke;
				// exceptions from that call are swallowed.
				if (DataSourceManager.InvokeRequired)
				{
					try
					{
						ListChangedHandler h = new ListChangedHandler(_List_Changed);
						DataSourceManager.Invoke(h,
							new object[] { e });

						Thread.Sleep(0);
					}
					catch
					{
					}
				}
				else
					_List_Changed(e);
			}
		}

		private void _List_Changed(ListChangedEventArgs e)
		{
			if (_listSource == null)
				return;
			lock (this)
			{
				switch (e.ListChangedType)
				{
					case ListChangedType.ItemAdded:
						InsertCore(e.NewIndex);
						break;
					case ListChangedType.ItemDeleted:
						if (e.NewIndex == _newCurrentRow)
							break;
						RemoveAtCore(e.NewIndex);
						break;
					case ListChangedType.ItemChanged:
						UpdateCore(e.NewIndex);
						break;
					case ListChangedType.ItemMoved:
						if (!_lockCancelNewRow)
							Move(e.NewIndex, e.OldIndex);
						break;
					case ListChangedType.Reset:
						ResetAllChildRows();
						break;
				}
			}
		}

		#region List Hooks

		/// <summary>
		/// Hooks only lists that raise change notifications; other lists are written back through
		/// FlushValues.
		/// </summary>
		private void HookList()
		{
			if (IsSupportICN)
			{
				_listSource.ListChanged += new ListChangedEventHandler(List_Changed);
			}
		}

		private void UnHookList()
		{
			if (IsSupportICN)
			{
				_listSource.ListChanged -= new ListChangedEventHandler(List_Changed);
			}
		}

		#endregion

		/// <summary>
		/// The list is fetched lazily, the first time child rows are retrieved.
		/// </summary>
		private void InitData()
		{
			DataSourceManager dsm = DataSourceManager;
			if (_listSource == null && dsm != null)
				ListSource = dsm.GetDataSource(ParentRow, Table);
		}

		#region Overrides

		/// <include file='docs/TableListHolderRow.xml' path='docs/CanHaveChildren/*'/>
		public override bool CanHaveChildren()
		{
			return true;
		}

		/// <include file='docs/TableListHolderRow.xml' path='docs/CreateChildRows/*'/>
		protected override JanusRowCollection CreateChildRows()
		{
			return new JanusRowCollection(this, RowCollectionType.DataRows);
		}

		/// <include file='docs/TableListHolderRow.xml' path='docs/RetrieveChildRows/*'/>
		protected override void RetrieveChildRows()
		{
			InitData();
		}

		internal object GetItem(int index)
		{
			// Returns null for an index out of range or when the list indexer throws.
			if (_listSource != null && index >= 0 && index < _listSource.Count)
			{
				try
				{
					return _listSource[index];
				}
				catch
				{
					return null;
				}
			}
			return null;
		}

		protected override void OnDisposing()
		{
			base.OnDisposing();
			// Clearing ListSource unhooks the list and, in self-referencing mode, disposes the
			// wrapper.
			ListSource = null;
		}

		/// <include file='docs/TableListHolderRow.xml' path='docs/CompareTo/*'/>
		protected override int CompareTo(JanusRow row)
		{
			// Every list holder compares equal, so sorting keeps them in their order.
			return 0;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Depth-first search that only descends into holders whose children are already loaded.
		/// </summary>
		internal JanusDataRow[] FindDataRows(object dataRow)
		{
			foreach (DataHolderRow row in Rows)
			{
				if (row.DataRow == dataRow)
					return row.GetDataRows();
				if (row.ChildrenLoaded)
				{
					foreach (TableListHolderRow lr in row.Rows)
					{
						JanusDataRow[] result = lr.FindDataRows(dataRow);
						if (result != null)
							return result;
					}
				}
			}
			return null;
		}

		internal bool RemoveItem(DataHolderRow row, int index)
		{
			if (_listSource.XAllowRemove())
			{
				// The list is unhooked during the removal so its ItemDeleted event does not remove
				// the holder a second time; finally restores the hook even if RemoveAt throws.
				UnHookList();
				try
				{
					_listSource.List.RemoveAt(index);
					RemoveAtCore(index);
				}
				finally
				{
					HookList();
				}
				DataSourceManager dsm = DataSourceManager;
				if (dsm != null)
				{
					dsm.ItemRemoved(row);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds this list and its subtree from a cached state. The slot at each cache's Guid
		/// index in last receives the row created for it, this list included. A cache with
		/// multipleCache is loaded through a new SelfReferencingManager; otherwise the parent
		/// holder's list is reused, or the cached child rows become the list and IsLoadedFromCache
		/// is set.
		/// </summary>
		internal void CacheFieldValues(JanusRowCache rowCache, object[] last)
		{
			if (rowCache.multipleCache != null)
			{
				_multipleTableWrapper = new SelfReferencingManager(
					DataSourceManager, Table, null);
				_multipleTableWrapper.Load(
					rowCache.multipleCache, last);
				_listSource = new BindableList(_multipleTableWrapper.ChildRows);
			}
			else
			{
				DataHolderRow row = ParentRow as DataHolderRow;
				if (row != null && row.ListSource != null)
					_listSource = new BindableList(row.ListSource.List);
				else
				{
					if (rowCache.ChildRows == null)
						_listSource = new BindableList(new List<JanusRowCache>());
					else
						_listSource = new BindableList(rowCache.ChildRows);
					_loadedFromCache = true;
				}
			}
			last[rowCache.Guid()] = this;
			if (rowCache.ChildRows != null)
			{
				for (int i = 0; i < rowCache.ChildRows.Count; i++)
				{
					JanusRowCache jr = rowCache.ChildRows[i];
					DataHolderRow row = AddDataHolderRow(i);
					last[jr.Guid()] = row;
					if (jr.ChildRows != null)
					{
						// Child lists are created first, then the j-th child cache is paired with
						// the j-th child list.
						row.LoadChildRows();
						for (int j = 0; j < jr.ChildRows.Count; j++)
						{
							JanusRowCache cache = jr.ChildRows[j];
							TableListHolderRow lr = (TableListHolderRow)row.Rows[j];
							lr.SetFlag(false);
							lr.CacheFieldValues(cache, last);
						}
					}
					row.IsCheckedCore = jr.Checked();
				}
			}
		}

		protected override void CacheChildRowsCore(DataSourceManager manager, List<JanusRowCache> list)
		{
			// The wrapper adds its own rows to the list before the base class runs.
			if (_multipleTableWrapper != null)
				_multipleTableWrapper.FillRows(manager, list, this.IndexInParent);

			bool hasMultipleValues = false;
			foreach (IJanusField jf in _dataTable.Fields)
			{
				if (jf.MultipleValues)
				{
					hasMultipleValues = true;
					break;
				}
			}

			// Auxiliary child lists are loaded first, so the base call includes their contents in
			// the cache.
			if (hasMultipleValues)
			{
				foreach (JanusRow jr in Rows)
				{
					foreach (TableListHolderRow lr in jr.Rows)
					{
						if (lr.Table.IsAuxiliaryTable)
							lr.LoadChildRows();
					}
				}
			}
			base.CacheChildRowsCore(manager, list);
		}

		public override bool IsVirtualRow()
		{
			return true;
		}
		#endregion

		#region Members the holder rows and the data source manager call
		// Set for the child lists, cleared for the root list: an unbound root list takes a reset of its source.
		internal bool DoesNotAcceptSourceListReset;

		internal void SetFlag(bool value)
		{
			DoesNotAcceptSourceListReset = value;
		}

		internal void ResetList()
		{
			ResetAllChildRows();
		}

		internal void NotifyRowChanged()
		{
			RaiseRowChange(this, RowChangeType.Change);
		}

		// Writes the items of a list that raises no change notification back to the multiple-values field of the parent row.
		internal void FlushValues()
		{
			if (Table.OwnerField != null && ParentRow != null && _listSource != null)
				Table.OwnerField.BaseSetMultipleValuesList(ParentRow, _listSource.List);
		}
		#endregion
	}

	#region RootTableListHolderRow
	/// <summary>
	/// Root list: the manager is supplied directly rather than through a parent row, and the flag
	/// is cleared so a source list reset is accepted.
	/// </summary>
	internal class RootTableListHolderRow : TableListHolderRow
	{
		private DataSourceManager _manager;
		internal RootTableListHolderRow(DataSourceManager manager, IJanusTable table)
			: base(table)
		{
			_manager = manager;
			SetFlag(false);
		}

		public override DataSourceManager DataSourceManager
		{
			get
			{
				return _manager;
			}
		}
	}
	#endregion //RootTableListHolderRow
}
