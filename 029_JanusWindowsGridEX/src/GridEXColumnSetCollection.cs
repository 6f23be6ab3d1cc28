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
