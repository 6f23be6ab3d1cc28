// The totals a table shows in its group headers.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXGroupHeaderTotalCollection : JanusGroupTotalCollectionBase
	{
		internal GridEXGroupHeaderTotalCollection(GridEXTable table) : base(table)
		{
		}

		public GridEXTable Table
		{
			get { return (GridEXTable)this.BaseTable; }
		}

		public GridEXGroupHeaderTotal this[int index]
		{
			get { return (GridEXGroupHeaderTotal)this.BaseGet(index); }
		}

		public GridEXGroupHeaderTotal this[string key]
		{
			get { return (GridEXGroupHeaderTotal)this.BaseGet(key); }
		}

		public GridEXGroupHeaderTotal Add(GridEXGroupHeaderTotal groupTotal)
		{
			this.BaseAdd(groupTotal);
			return groupTotal;
		}

		public void Remove(GridEXGroupHeaderTotal groupTotal)
		{
			this.BaseRemove(groupTotal);
		}

		public int IndexOf(GridEXGroupHeaderTotal groupTotal)
		{
			return this.BaseIndexOf(groupTotal);
		}
	}
}
