/*
 * Wraps one child row of a ChildViewManager's view by its position, so the row view is looked up
 * again on each access while the DataRow itself is captured once when the object is built. An
 * owning ChildRowsView may be attached, and Detach clears both links and sets the index to -1.
 */
using System;
using System.Data;

namespace Janus.Data
{
	#region ChildRowManager

	internal class ChildRowManager : IComparable
	{
		#region Fields
		DataRow _row;
		int _index;
		global::Janus.Data.ChildViewManager _view;
		global::Janus.Data.ChildRowsView _parentRowManager;
		#endregion

		#region Ctors
		internal ChildRowManager(int index, global::Janus.Data.ChildViewManager dataViewManager)
		{
			_view = dataViewManager;
			_index = index;
			// RowView reads the view at _index, so _view and _index must be assigned before this
			// line.
			_row = RowView.Row;
		}
		#endregion

		#region Properties
		internal DataRow Row
		{ get { return _row; } }

		internal global::Janus.Data.ChildRowsView ParentRowManager
		{
			get { return _parentRowManager; }
			set { _parentRowManager = value; }
		}

		internal int Index
		{
			get { return _index; }
			set { _index = value; }
		}
		internal DataRowView RowView
		{ get { return _view.GetRowView(this); } }
		#endregion

		#region public Methods
		internal void Delete()
		{
			DataRowView row = RowView;
			row.Delete();
		}

		#endregion

		#region internal Methods
		internal void RemoveFromParent()
		{
			// Only a row attached to a group reports its change to that group.
			if (_parentRowManager != null)
				_parentRowManager.RowChanged(this);
		}

		internal void Detach()
		{
			_parentRowManager = null;
			_view = null;
			_index = -1;
		}

		#endregion

		#region IComparable Members
		/// <summary>
		/// Orders managers by view position; obj must be a ChildRowManager or the cast throws.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			global::Janus.Data.ChildRowManager other = (global::Janus.Data.ChildRowManager)obj;
			return _index.CompareTo(other._index);
		}

		#endregion
	}
	#endregion
}
