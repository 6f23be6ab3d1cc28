// The column sets of a table, in their order of position.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXColumnSetCollection : CollectionBase
	{
		internal GridEXTable table;

		internal GridEXColumnSetCollection(GridEXTable table)
		{
			this.table = table;
		}

		public GridEXTable Table
		{
			get { return this.table; }
		}

		public GridEXColumnSet this[int index]
		{
			get { return (GridEXColumnSet)this.InnerList[index]; }
		}

		// Numbers the columns of the sets in the order the current cell moves through them (navigationIndex): row by row across
		// all the sets in their order of position, or set after set, as the grid's ColumnSetNavigation says; a column
		// spanning several places is numbered once, and columns outside the sets get -1.
		internal void NumberNavigation()
		{
			if (this.table == null)
				return;
			foreach (GridEXColumn column in this.table.Columns)
				column.navigationIndex = -1;
			ArrayList sets = new ArrayList(this.InnerList);
			sets.Sort(new PositionComparer());
			bool byRow = this.table.GridEX == null || this.table.GridEX.ColumnSetNavigation == ColumnSetNavigation.Row;
			int place = 0;
			int rowCount = this.table.ColumnSetRowCount;
			for (int outer = 0; outer < (byRow ? rowCount : sets.Count); outer++)
			{
				for (int inner = 0; inner < (byRow ? sets.Count : rowCount); inner++)
				{
					GridEXColumnSet set = (GridEXColumnSet)sets[byRow ? inner : outer];
					int row = byRow ? outer : inner;
					for (int columnIndex = 0; columnIndex < set.ColumnCount; columnIndex++)
					{
						GridEXColumn column = set[row, columnIndex];
						if (column != null && column.navigationIndex == -1)
							column.navigationIndex = place++;
					}
				}
			}
		}

		// Puts the sets in their order of position and numbers their positions 0, 1, 2... without gaps, as the
		// table lays them out when it starts to use column sets.
		internal void NumberPositions()
		{
			ArrayList sets = new ArrayList(this.InnerList);
			sets.Sort(new PositionComparer());
			this.InnerList.Clear();
			for (int i = 0; i < sets.Count; i++)
			{
				((GridEXColumnSet)sets[i]).Position = i;
				this.InnerList.Add(sets[i]);
			}
		}

		internal class PositionComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((GridEXColumnSet)x).Position.CompareTo(((GridEXColumnSet)y).Position);
			}
		}

		// The visible column set shown at the given position (sets ordered by Position).
		public GridEXColumnSet GetColumnSetInPosition(int position)
		{
			foreach (GridEXColumnSet columnSet in this.InnerList)
			{
				if (columnSet.Visible && columnSet.Position == position)
					return columnSet;
			}
			return null;
		}

		public GridEXColumnSet Add(GridEXColumnSet columnSet)
		{
			columnSet.Table = this.table;
			this.InnerList.Add(columnSet);
			return columnSet;
		}

		public void Remove(GridEXColumnSet columnSet)
		{
			this.InnerList.Remove(columnSet);
		}

		public bool Contains(GridEXColumnSet columnSet)
		{
			return this.InnerList.Contains(columnSet);
		}

		public int IndexOf(GridEXColumnSet columnSet)
		{
			return this.InnerList.IndexOf(columnSet);
		}
	}
}
