// The cells of a grid row, one for each column of the row's table.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXCellCollection : IEnumerable
	{
		private GridEXRow row;
		private GridEXCell[] cells;

		internal GridEXCellCollection(GridEXRow row)
		{
			this.row = row;
		}

		private GridEXCell[] GetCells()
		{
			GridEXTable table = this.row.Table;
			int count = table == null ? 0 : table.Columns.Count;
			if (this.cells == null || this.cells.Length != count)
			{
				this.cells = new GridEXCell[count];
				for (int i = 0; i < count; i++)
				{
					this.cells[i] = new GridEXCell(this.row, table.Columns[i]);
				}
			}
			return this.cells;
		}

		public int Count
		{
			get { return this.GetCells().Length; }
		}

		public GridEXCell this[int index]
		{
			get { return this.GetCells()[index]; }
		}

		public GridEXCell this[GridEXColumn column]
		{
			get
			{
				foreach (GridEXCell cell in this.GetCells())
				{
					if (cell.Column == column)
					{
						return cell;
					}
				}
				return null;
			}
		}

		public GridEXCell this[string columnKey]
		{
			get
			{
				foreach (GridEXCell cell in this.GetCells())
				{
					if (cell.Column.Key == columnKey)
					{
						return cell;
					}
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.GetCells().GetEnumerator();
		}
	}
}
