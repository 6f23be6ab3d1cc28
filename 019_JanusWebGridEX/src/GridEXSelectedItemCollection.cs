// The selected rows of a grid: GridEX.SelectedItems (select, add, remove, the first selected row) and the grid's view
// state. What the flag of the Add forms means is not shown by their callers; it changes nothing (SetPostedSelection's flag is the
// row's posted selected state).
using System.Collections;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	public class GridEXSelectedItemCollection : CollectionBase, IStateManager
	{
		private GridEX gridEX;
		private bool isTrackingViewState;

		internal GridEXSelectedItemCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		public GridEXSelectedItem this[int index]
		{
			get { return (GridEXSelectedItem)List[index]; }
		}

		public int Add(GridEXRow row)
		{
			return Add(row, false);
		}

		internal int Add(GridEXRow row, bool flag)
		{
			int index = IndexOf(row);
			if (index >= 0)
			{
				return index;
			}
			GridEXSelectedItem item = new GridEXSelectedItem(row);
			if (this.isTrackingViewState)
			{
				((IStateManager)item).TrackViewState();
			}
			index = List.Add(item);
			row.SetSelected(true);
			return index;
		}

		internal int AddInternal(GridEXRow row, bool flag)
		{
			return Add(row, flag);
		}

		internal int a(GridEXRow row, bool flag)
		{
			return Add(row, flag);
		}

		/// <summary>
		/// Takes the selected state the client posted for the row: selects it, or takes it out of the selection.
		/// </summary>
		internal int SetPostedSelection(GridEXRow row, bool flag)
		{
			if (!flag)
			{
				RemoveRow(row);
				return -1;
			}
			return Add(row, flag);
		}

		/// <summary>
		/// Removes the row from the selection.
		/// </summary>
		internal void RemoveRow(GridEXRow row)
		{
			int index = IndexOf(row);
			if (index >= 0)
			{
				List.RemoveAt(index);
			}
		}

		/// <summary>
		/// Clears the selected flag of a row taken out of the selection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			GridEXRow row = ((GridEXSelectedItem)value).FindRow();
			if (row != null)
			{
				row.SetSelected(false);
			}
			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// Clears the selected flag of the rows the collection holds before it empties.
		/// </summary>
		protected override void OnClear()
		{
			foreach (GridEXSelectedItem item in List)
			{
				GridEXRow row = item.FindRow();
				if (row != null)
				{
					row.SetSelected(false);
				}
			}
			base.OnClear();
		}

		/// <summary>
		/// The first selected row, or null when no row is selected.
		/// </summary>
		internal GridEXRow GetFirstSelectedRow()
		{
			return List.Count > 0 ? this[0].GetRow() : null;
		}

		public int IndexOf(GridEXRow row)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (this[i].GetRow() == row)
				{
					return i;
				}
			}
			return -1;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager item in List)
			{
				item.TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			if (List.Count == 0)
			{
				return null;
			}
			object[] states = new object[List.Count];
			for (int i = 0; i < List.Count; i++)
			{
				states[i] = ((IStateManager)List[i]).SaveViewState();
			}
			return states;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states == null)
			{
				return;
			}
			Clear();
			for (int i = 0; i < states.Length; i++)
			{
				GridEXSelectedItem item = new GridEXSelectedItem();
				item.GridEX = this.gridEX;
				List.Add(item);
				((IStateManager)item).LoadViewState(states[i]);
			}
		}
	}
}
