// The cells of a grid row: one GridEXCell for each column of the row's table, made on first use and reached by
// column, column index or column key.
using System.Collections;

namespace Janus.Web.GridEX
{
	public class GridEXCellCollection : IEnumerable
	{
		private GridEXRow row;
		private Hashtable cells = new Hashtable();

		internal GridEXCellCollection(GridEXRow row)
		{
			this.row = row;
		}

		public GridEXRow Row
		{
			get { return this.row; }
		}

		public int Count
		{
			get { return this.row.Table.Columns.Count; }
		}

		public GridEXCell this[GridEXColumn column]
		{
			get
			{
				if (column == null)
				{
					return null;
				}
				GridEXCell cell = (GridEXCell)this.cells[column];
				if (cell == null)
				{
					cell = new GridEXCell(this.row, column);
					this.cells[column] = cell;
				}
				return cell;
			}
		}

		public GridEXCell this[int index]
		{
			get { return this[this.row.Table.Columns[index]]; }
		}

		public GridEXCell this[string key]
		{
			get { return this[this.row.Table.Columns[key]]; }
		}

		/// <summary>
		/// The cell of the column with the given key, or null when the table has no such column.
		/// </summary>
		internal GridEXCell FindCell(string key)
		{
			return this[key];
		}

		/// <summary>
		/// Drops the cells made so far, with their view state; the next access makes them anew.
		/// </summary>
		internal void ClearChildViewStateMemberCollections()
		{
			this.cells.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this[i];
			}
		}
	}
}
