/*
 * Keeps a flat list of the rows currently shown, built by walking the root row's tree with
 * FillList, and stamps each listed row with its position in that list. Row change notifications
 * arrive through InternalNotifyChanges and either patch the list in place (hiding, expanding) or
 * rebuild it with Refresh. SuspendIndex and ResumeIndex nest through a counter: while it is above
 * zero, notifications leave the list alone and the indexer returns null, and the final ResumeIndex
 * rebuilds the list and notifies the owner.
 */
namespace Janus.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class JanusRowManager : IEnumerable
	{
		#region Private members

		private JanusRootRow rootRow;
		private List<JanusRow> _rows;
		private DataSourceManager _owner;
		internal int _indexSuspendCount;

		#endregion

		#region Constructor

		/// <summary>
		/// A non-zero suspend count is taken over as it is and the list stays unbuilt until the
		/// matching resumes; with zero the list is built at once.
		/// </summary>
		internal JanusRowManager(JanusRootRow root, DataSourceManager owner, int indexSuspendCount)
		{
			_owner = owner;
			this.rootRow = root;
			if (indexSuspendCount == 0)
				this.Refresh();
			else
				this._indexSuspendCount = indexSuspendCount;
		}

		#endregion

		#region Public properties and methods

		private DataSourceManager Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Old positions are reset to -1 before rebuilding, so rows no longer in the tree do not
		/// keep a stale position.
		/// </summary>
		public void Refresh()
		{
			int oldCount = 0;
			if (_rows != null)
			{
				oldCount = _rows.Count;
				this.IndexChanges(true);
			}
			_rows = new List<JanusRow>();
			if (this.rootRow == null)
				return;
			RefreshRow(rootRow, _rows);
			this.IndexChanges(false);
			if (oldCount != _rows.Count)
				OnVisibleRowsChanged();
		}

		private static void RefreshRow(JanusRow thisRow, List<JanusRow> addToList)
		{
			if (thisRow != null)
				thisRow.FillList(addToList, false);
		}

		public int Count
		{
			get
			{
				if (_rows == null)
					return 0;
				return _rows.Count;
			}
		}

		/// <summary>
		/// Index -1 stands for the root row's new row; while indexing is suspended every index
		/// returns null.
		/// </summary>
		public JanusRow this[int index]
		{
			get
			{
				if (this._indexSuspendCount == 0)
				{
					if (index == -1)
					{
						if (rootRow == null)
							return null;
						return rootRow.NewRow;
					}
					else
						return _rows[index];
				}
				return null;
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (_rows ?? new List<JanusRow>()).GetEnumerator();
		}

		#endregion

		#region Updating members

		private void OnVisibleRowsChanged()
		{
		}

		/// <summary>
		/// Before-events are ignored; a Move refreshes through the moved row's parent.
		/// </summary>
		internal void InternalNotifyChanges(JanusRow row, RowChangeType type)
		{
			switch (type)
			{
				case RowChangeType.BeforeDelete:
				case RowChangeType.BeforeMove:
					break;
				case RowChangeType.VisibleChanged:
					if (row.Visible)
						NotifyVisibleRow(row);
					else
						NotifyHideRow(row);
					break;
				case RowChangeType.ChildRowReset:
					NotifyChangeRow(row);
					break;
				case RowChangeType.ExpandedChanged:
					NotifyExpandReow(row);
					break;
				case RowChangeType.Add:
					NotifyVisibleRow(row);
					break;
				case RowChangeType.Delete:
					NotifyHideRow(row);
					break;
				case RowChangeType.Move:
					NotifyChangeRow(row.ParentRow);
					break;
			}
		}

		private void NotifyChangeRow(JanusRow row)
		{
			if (_indexSuspendCount == 0)
			{
				this.Refresh();
				Owner.OnRowDisposed(this);
			}
		}

		/// <summary>
		/// Assigns positions on all child rows
		/// </summary>
		internal void IndexChanges(bool clear)
		{
			if (clear)
			{
				foreach (JanusRow row in _rows)
					row.SetRowManagerPosition(-1);
			}
			else
			{
				for (int i = 0; i < this._rows.Count; i++)
				{
					_rows[i].SetRowManagerPosition(i);
				}
			}
		}

		private void NotifyVisibleRow(JanusRow row)
		{
			if (_indexSuspendCount == 0)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// Removes the row at its recorded position and each following entry that is a descendant
		/// of it, stopping at the first that is not, then renumbers the rest.
		/// </summary>
		private void NotifyHideRow(JanusRow row)
		{
			if (_indexSuspendCount == 0)
			{
				int index = row.RowManagerPosition;
				if (index >= 0)
				{
					while (index < this.Count)
					{
						if (this[index] != row && !this[index].IsDescendentOf(row))
							break;
						_rows[index].SetRowManagerPosition(-1);
						_rows.RemoveAt(index);
					}
					this.IndexChanges(false);
					Owner.OnRowDisposed(this);
				}
			}
		}

		/// <summary>
		/// Only visible rows are handled. On expand, the rows from the row's FillList that have no
		/// position yet are inserted right after it in order; on collapse the whole list is
		/// rebuilt.
		/// </summary>
		private void NotifyExpandReow(JanusRow row)
		{
			if (_indexSuspendCount == 0 
				&& row.IsRowVisible() )
			{
				int index = row.RowManagerPosition + 1;
				if (row.Expanded)
				{
					List<JanusRow> addList = new List<JanusRow>();
					row.FillList(addList, true);
					for (int i = 0; i < addList.Count; i++)
					{
						JanusRow thisRow = addList[i];
						if (thisRow.RowManagerPosition == -1)
						{
							_rows.Insert(index, thisRow);
							index++;
						}
					}
					this.IndexChanges(false);
				}
				else
				{
					Refresh();
				}
				Owner.OnRowDisposed(this);
			}
		}

		#endregion

		#region Suspend methods

		/// <summary>
		/// Only the outermost call notifies the owner.
		/// </summary>
		public void SuspendIndex()
		{
			if (this.Owner == null)
				return;
			if (_indexSuspendCount == 0)
				Owner.NotifySuspendRowManagerIndex();
			_indexSuspendCount++;
		}

		/// <summary>
		/// More resumes than suspends throw; the last matching resume rebuilds the list before
		/// notifying the owner.
		/// </summary>
		public void ResumeIndex()
		{
			if (this.Owner == null)
				return;
			_indexSuspendCount--;
			if (_indexSuspendCount < 0)
				throw new Exception("Error on Resume Index.Too many calls to Resume");
			if (_indexSuspendCount == 0)
			{
				Refresh();
				Owner.NotifyResumeRowManagerIndex();
				Owner.OnRowDisposed(this);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public bool IsIndexSuspend
		{
			get
			{
				return (_indexSuspendCount > 0);
			}
		}

		#endregion
	}
}
