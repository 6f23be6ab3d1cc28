/*
 * Keeps a DataView of a relation's child table sorted on the child key columns, plus a cache of
 * ChildRowManager objects, one per view position. Each cached manager's index is kept equal to its
 * position as the view reports adds, deletes, moves, changes and resets. ChildRowsView groups are
 * created on demand for parent rows and kept in a Hashtable. Each group is filled by finding the
 * children whose key matches the parent's values and handing it the cached managers at those
 * positions. Parent table events reload or dispose groups, and Dispose unhooks every handler and
 * detaches all managers.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace Janus.Data
{
	#region ChildViewManager

	internal class ChildViewManager
	{
		#region Fields

		internal DataSourceManager _dataSourceManager;
		DataRelation _relation;
		DataView _view;
		/// <summary>
		/// Managers in view order; an entry's Index must equal its position, because GetRowView and
		/// the IndexOf lookups rely on that match.
		/// </summary>
		ArrayList _dataRowViewList;
		bool _disposed = false;
		/// <summary>
		/// ChildRowsView groups keyed by parent DataRow; reading a missing key gives null.
		/// </summary>
		Hashtable _rowDataViewList;

		//Used to handle the DataView.ListChanged event
		object _addingObject;
		/// <summary>
		/// True only while EndRowEdit runs, so ItemMoved events raised by ending the edit are
		/// skipped.
		/// </summary>
		bool _ignoreViewChangedEvents;

		#endregion

		#region Ctors

		internal ChildViewManager(DataSourceManager dsManager, DataRelation relation)
		{
			this._dataSourceManager = dsManager;
			_relation = relation;
			relation.ParentTable.RowChanged += new DataRowChangeEventHandler(ParentTable_RowChanged);
			relation.ParentTable.RowDeleted += new DataRowChangeEventHandler(ParentTable_RowDeleted);
			relation.ParentTable.TableCleared += new DataTableClearEventHandler(ParentTable_TableCleared);

			_view = new DataView(relation.ChildTable);
			// Sorting on the child key columns lets FindRows search the view with the parent's key
			// values.
			_view.Sort = GetSortStringExpression();
			_view.ListChanged += new ListChangedEventHandler(_view_ListChanged);
			// Reads _view.Count, so it must follow the view's creation.
			SyncListChildItemsCache();
			_rowDataViewList = new Hashtable();
		}

		#endregion

		#region Events Handlers

		private void ParentTable_TableCleared(object sender, DataTableClearEventArgs e)
		{
			// Values are copied to a list first, so entries removed from _rowDataViewList through
			// RemoveParentRowManager while disposing do not disturb the enumeration.
			List<global::Janus.Data.ChildRowsView> dataRowViewMngrList = new List<global::Janus.Data.ChildRowsView>();
			foreach (global::Janus.Data.ChildRowsView update in _rowDataViewList.Values)
			{
				dataRowViewMngrList.Add(update);
			}
			foreach (global::Janus.Data.ChildRowsView update in dataRowViewMngrList)
			{
				update.Dispose();
			}

		}

		private void ParentTable_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			if (_rowDataViewList.ContainsKey(e.Row))
			{
				((global::Janus.Data.ChildRowsView)_rowDataViewList[e.Row]).Dispose();
			}
		}

		private void ParentTable_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Only edits are handled; Update reloads the group only when the parent's key values
			// no longer match.
			if (e.Action == DataRowAction.Change)
			{
				global::Janus.Data.ChildRowsView update = _rowDataViewList[e.Row] as global::Janus.Data.ChildRowsView;
				if (update != null)
				{
					Update(update);
				}
			}
		}

		#endregion

		#region Methods

		internal void Dispose()
		{
			// Set first so RemoveParentRowManager leaves the Hashtable alone while its values are
			// disposed below.
			_disposed = true;
			if (_relation != null)
			{
				_relation.ParentTable.RowChanged -= new DataRowChangeEventHandler(ParentTable_RowChanged);
				_relation.ParentTable.RowDeleted -= new DataRowChangeEventHandler(ParentTable_RowDeleted);
				_relation.ParentTable.TableCleared -= new DataTableClearEventHandler(ParentTable_TableCleared);
			}
			_relation = null;

			//Clean the DataView
			if (_view != null)
			{
				_view.ListChanged -= new ListChangedEventHandler(_view_ListChanged);
				_view.Dispose();
				_view = null;
			}

			foreach (global::Janus.Data.ChildRowsView parentRow in _rowDataViewList.Values)
			{ parentRow.Dispose(); }
			_rowDataViewList.Clear();
			_rowDataViewList = null;

			// Detach clears each manager's owner and view links and sets its index to -1.
			foreach (global::Janus.Data.ChildRowManager childRow in _dataRowViewList)
			{ childRow.Detach(); }
			_dataRowViewList.Clear();
			_dataRowViewList = null;
		}

		#endregion

		#region Properties
		internal DataView View
		{ get { return _view; } }
		internal DataRelation Relation
		{ get { return _relation; } }

		#endregion

		#region Synchronization List
		/// <summary>
		/// Returns null when the index is outside the view, such as -1 after a detach or a stale
		/// index after the view shrank.
		/// </summary>
		internal DataRowView GetRowView(global::Janus.Data.ChildRowManager row)
		{
			if (row.Index >= 0 && row.Index < _view.Count)
				return _view[row.Index];
			return null;
		}

		/// <summary>
		/// Replaces the cache with fresh managers numbered 0 to Count-1; groups must be reloaded
		/// afterwards, as SyncChildView does.
		/// </summary>
		private void SyncListChildItemsCache()
		{
			_dataRowViewList = new ArrayList();
			for (int i = 0; i < _view.Count; i++)
				_dataRowViewList.Add(new global::Janus.Data.ChildRowManager(i, this));
		}

		/// <summary>
		/// Joins child column names with commas, e.g. OrderID and LineNo give "OrderID, LineNo", in
		/// the same order as the key arrays built from ParentColumns.
		/// </summary>
		private string GetSortStringExpression()
		{
			string ret = "";
			foreach (DataColumn column in _relation.ChildColumns)
			{
				if (ret.Length > 0)
					ret += ", ";
				ret += column.ColumnName;
			}
			return ret;
		}

		/// <summary>
		/// Positions at or past the cache end are ignored. Otherwise each later manager moves down
		/// one: deleting position 2 of 5 turns indexes 3 and 4 into 2 and 3, and the removed
		/// manager leaves its group and the cache and is detached.
		/// </summary>
		private void RemoveRow(int deletedRowPos)
		{
			//check we have those positions in the cache
			if (deletedRowPos >= _dataRowViewList.Count)
			{
				return;
			}

			for (int i = deletedRowPos + 1; i < _dataRowViewList.Count; i++)
			{
				global::Janus.Data.ChildRowManager dataRowViewMngr = (global::Janus.Data.ChildRowManager)_dataRowViewList[i];
				dataRowViewMngr.Index = dataRowViewMngr.Index - 1;
			}

			global::Janus.Data.ChildRowManager dataRowViewManager = (global::Janus.Data.ChildRowManager)_dataRowViewList[deletedRowPos];
			if (dataRowViewManager.ParentRowManager != null)
			{
				dataRowViewManager.ParentRowManager.RemoveRow(dataRowViewManager);
			}
			_dataRowViewList.Remove(dataRowViewManager);
			dataRowViewManager.Detach();
		}

		internal void Update(global::Janus.Data.ChildRowsView parentRowManager)
		{
			DataRow parentRow = parentRowManager.ParentRow.Row;
			// Keys are taken in ParentColumns order, pairing each parent value with the matching
			// child column of the view's sort.
			object[] childKeys = new object[_relation.ChildColumns.Length];
			for (int i = 0; i < _relation.ParentColumns.Length; i++)
			{
				childKeys[i] = parentRow[_relation.ParentColumns[i].ColumnName];
			}

			// Reloads only when stored values differ; IndexOf maps each found row to its cache
			// position, which relies on the cache matching the view order.
			if (!parentRowManager.Match(childKeys))
			{
				DataRowView[] childRows = _view.FindRows(childKeys);
				parentRowManager.parentColumnValues = childKeys;
				parentRowManager.Load(true);
				foreach (DataRowView row in childRows)
				{
					int index = ((IList)_view).IndexOf(row);
					global::Janus.Data.ChildRowManager dataRowViewManager = (global::Janus.Data.ChildRowManager)_dataRowViewList[index];
					parentRowManager.AddRow(dataRowViewManager);
				}
				parentRowManager.EndLoad();
			}
		}

		/// <summary>
		/// Handles a view reset by rebuilding the whole cache and reloading every group against the
		/// new positions, with the row manager's index suspended until the end.
		/// </summary>
		private void SyncChildView()
		{
			_dataSourceManager.RowManager.SuspendIndex();
			SyncListChildItemsCache();
			ArrayList detachedRows = new ArrayList();
			foreach (global::Janus.Data.ChildRowsView parentRow in _rowDataViewList.Values)
			{
				DataRow row = parentRow.ParentRow.Row;
				// Groups whose parent row left its table are disposed after the loop, not during
				// it, so the Hashtable is not changed while enumerated.
				if (row.RowState == DataRowState.Detached)
					detachedRows.Add(parentRow);
				else
				{
					object[] childKeys = new object[_relation.ChildColumns.Length];
					for (int i = 0; i < _relation.ParentColumns.Length; i++)
					{
						childKeys[i] = row[_relation.ParentColumns[i].ColumnName];
					}

					DataRowView[] childRows = _view.FindRows(childKeys);
					parentRow.parentColumnValues = childKeys;
					parentRow.Load(true);
					foreach (DataRowView childRow in childRows)
					{
						int index = ((IList)_view).IndexOf(childRow);
						global::Janus.Data.ChildRowManager dataRowViewMngr = (global::Janus.Data.ChildRowManager)_dataRowViewList[index];
						parentRow.AddRow(dataRowViewMngr);
					}
					parentRow.EndLoad();
				}
			}
			foreach (global::Janus.Data.ChildRowsView parent in detachedRows)
			{
				parent.Dispose();
			}
			_dataSourceManager.RowManager.ResumeIndex();
		}

		#endregion

		#region DataView (Child Row) related code

		/// <summary>
		/// Routes view changes to cache updates; for ItemDeleted, NewIndex is the deleted row's
		/// former position.
		/// </summary>
		private void _view_ListChanged(object sender, ListChangedEventArgs e)
		{
			try
			{
				switch (e.ListChangedType)
				{
				case ListChangedType.Reset:
					SyncChildView();
					break;
				case ListChangedType.ItemMoved:
					if (!_ignoreViewChangedEvents)
						SyncForMove(e.OldIndex, e.NewIndex);
					break;
				case ListChangedType.ItemAdded:
					AddingNew(e.NewIndex);
					break;
				case ListChangedType.ItemDeleted:
					RemoveRow(e.NewIndex);
					break;
				case ListChangedType.ItemChanged:
					RowChanged(e.NewIndex);
					break;
				}
			}
			catch
			{ }
		}

		private void AddingNew(int index)
		{
			DataRowView newRow = _view[index];
			// Rows still being added through the view are not cached here.
			if (newRow.IsNew)
				return;  //add if it is not in edit

			global::Janus.Data.ChildRowManager newChildRow = new global::Janus.Data.ChildRowManager(index, this);
			_addingObject = newChildRow.Row;
			// Every later entry is then renumbered: inserting at 1 into four entries sets the
			// entries now at 2, 3 and 4 to those indexes.
			_dataRowViewList.Insert(index, newChildRow);

			// update the indexes
			for (int i = index + 1; i < _dataRowViewList.Count; i++)
			{
				((global::Janus.Data.ChildRowManager)_dataRowViewList[i]).Index = i;
			}
			// The new row joins a group only if one already exists for its parent row.
			global::Janus.Data.ChildRowsView parentRowManager = GetParentRowManager(newChildRow);
			if (parentRowManager != null)
			{
				parentRowManager.AddRow(newChildRow);
			}
		}

		internal void EndRowEdit(DataRowView row)
		{
			_ignoreViewChangedEvents = true;
			row.EndEdit();
			_ignoreViewChangedEvents = false;
		}

		private global::Janus.Data.ChildRowsView GetParentRowManager(global::Janus.Data.ChildRowManager childRowManager)
		{
			// Follows the relation to the parent DataRow; null when the child has no parent or no
			// group exists for that parent.
			DataRow parentRow = childRowManager.RowView.Row.GetParentRow(_relation);
			if (parentRow == null)
				return null;
			else
				return (global::Janus.Data.ChildRowsView)_rowDataViewList[parentRow];
		}

		/// <summary>
		/// Moves the manager in the cache and renumbers every entry between the two positions: a
		/// move from 4 to 1 sets entries 1 to 4 to indexes 1 to 4. RowChanged then re-places the
		/// row in its group.
		/// </summary>
		private void SyncForMove(int oldIndex, int newIndex)
		{
			global::Janus.Data.ChildRowManager childRowManager = (global::Janus.Data.ChildRowManager)_dataRowViewList[oldIndex];
			_dataRowViewList.RemoveAt(oldIndex);
			_dataRowViewList.Insert(newIndex, childRowManager);

			//sync the rows index
			childRowManager.Index = newIndex;
			if (oldIndex > newIndex)
			{
				for (int i = newIndex; i <= oldIndex; i++)
				{
					((global::Janus.Data.ChildRowManager)_dataRowViewList[i]).Index = i;
				}
			}
			else if (newIndex > oldIndex)
			{
				for (int i = oldIndex; i <= newIndex; i++)
				{
					((global::Janus.Data.ChildRowManager)_dataRowViewList[i]).Index = i;
				}
			}

			RowChanged(newIndex);
		}

		private void RowChanged(int index)
		{
			global::Janus.Data.ChildRowManager row = (global::Janus.Data.ChildRowManager)_dataRowViewList[index];
			if (row.ParentRowManager != null)
			{
				// If the owner's CompareTo returns 0 for the row, the owner is told through
				// RemoveFromParent and nothing else changes; otherwise the row is removed and
				// added to the group of its current parent, which may differ after a key edit.
				if (row.ParentRowManager.CompareTo(row) == 0)
				{
					row.RemoveFromParent();
					return;
				}
				//remove the row and reinsert to place it in the new position
				row.ParentRowManager.RemoveRow(row);
			}
			global::Janus.Data.ChildRowsView parentRow = GetParentRowManager(row);
			if (parentRow != null)
				parentRow.AddRow(row);
		}

		internal void RemoveParentRowManager(global::Janus.Data.ChildRowsView tower)
		{
			// After Dispose the Hashtable is null, so the _disposed check keeps late calls from
			// touching it.
			if (!_disposed && _rowDataViewList.Contains(tower.ParentRowValue))
				_rowDataViewList.Remove(tower.ParentRowValue);
		}

		/// <summary>
		/// Returns the existing group for the parent row, or builds one from the child rows
		/// matching the parent's key values, adds their cached managers and registers it.
		/// </summary>
		internal global::Janus.Data.ChildRowsView GetOrCreateParentRowManager(DataRowView row)
		{
			if (_rowDataViewList.ContainsKey(row.Row))
				return (global::Janus.Data.ChildRowsView)_rowDataViewList[row.Row];

			global::Janus.Data.ChildRowsView parentRowManager = new global::Janus.Data.ChildRowsView(this, row);
			object[] childKeys = new object[_relation.ChildColumns.Length];
			for (int i = 0; i < _relation.ParentColumns.Length; i++)
				childKeys[i] = row[_relation.ParentColumns[i].ColumnName];
			DataRowView[] childRows = _view.FindRows(childKeys);
			parentRowManager.parentColumnValues = childKeys;
			parentRowManager.Load(false);
			foreach (DataRowView childRow in childRows)
			{
				int index = ((IList)_view).IndexOf(childRow);
				global::Janus.Data.ChildRowManager dataRowViewManager = (global::Janus.Data.ChildRowManager)_dataRowViewList[index];
				parentRowManager.AddRow(dataRowViewManager);
			}
			parentRowManager.EndLoad();
			_rowDataViewList.Add(parentRowManager.ParentRowValue, parentRowManager);
			return parentRowManager;
		}
		#endregion
	}
	#endregion
}
