// Look-ups that the cells and style classes use: a column by a key that may name none, and the first and last
// visible columns in display order.
namespace Janus.Web.GridEX
{
	public partial class GridEXColumnCollection
	{
		/// <summary>
		/// The column with the given key, or null when the collection holds none.
		/// </summary>
		internal GridEXColumn TryFindByKey(string key)
		{
			return this.Contains(key) ? this.GetColumnByKey(key) : null;
		}

		/// <summary>
		/// The collection index of the visible column shown first, or -1 when no column is visible.
		/// </summary>
		internal int GetFirstVisibleIndex()
		{
			return this.GetVisibleEndIndex(true);
		}

		/// <summary>
		/// The collection index of the visible column shown last, or -1 when no column is visible.
		/// </summary>
		internal int GetVisibleLastIndex()
		{
			return this.GetVisibleEndIndex(false);
		}

		private int GetVisibleEndIndex(bool first)
		{
			int result = -1;
			for (int i = 0; i < this.Count; i++)
			{
				GridEXColumn column = this[i];
				if (column.Visible && (result == -1 || (first ? column.Position < this[result].Position : column.Position > this[result].Position)))
				{
					result = i;
				}
			}
			return result;
		}

		/// <summary>
		/// The position of the visible column shown first, the one that also stands over the hierarchical expand
		/// column (-1 when no column is visible).
		/// </summary>
		internal int GetFirstVisibleColumnPosition()
		{
			int index = this.GetFirstVisibleIndex();
			return index == -1 ? -1 : this[index].Position;
		}
	}
}
