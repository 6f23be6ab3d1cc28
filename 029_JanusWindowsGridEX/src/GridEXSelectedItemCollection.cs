// The selected rows of a grid, kept in the order of their positions when sorted.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXSelectedItemCollection : CollectionBase
	{
		private GridEX gridEX;

		internal GridEXSelectedItemCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		public GridEXSelectedItem this[int index]
		{
			get { return (GridEXSelectedItem)this.InnerList[index]; }
		}

		public int Add(GridEXSelectedItem item)
		{
			return this.InnerList.Add(item);
		}

		// Selects the row at a position of the grid and returns its new item; null when the row was already selected.
		public GridEXSelectedItem Add(int position)
		{
			return this.gridEX.AddSelectedRow(position);
		}

		// Clearing the selection unselects its rows: each row's selected flag is cleared and the row repainted, so a
		// row left by a new selection (SelectCurrentRowOnly, SelectRange) no longer shows selected.
		protected override void OnClear()
		{
			foreach (GridEXSelectedItem item in this.InnerList)
			{
				if (item.row == null)
					continue;
				Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(item.row).SetSelected(false);
				if (this.gridEX != null)
					this.gridEX.InvalidateRow(item.row);
			}
			base.OnClear();
		}

		public void Remove(GridEXSelectedItem item)
		{
			this.InnerList.Remove(item);
		}

		public bool Contains(GridEXSelectedItem item)
		{
			return this.InnerList.Contains(item);
		}

		public int IndexOf(GridEXSelectedItem item)
		{
			return this.InnerList.IndexOf(item);
		}

		// Orders the items by their row positions.
		internal void Sort()
		{
			this.InnerList.Sort(new SelectedItemPositionComparer());
		}
	}
}
