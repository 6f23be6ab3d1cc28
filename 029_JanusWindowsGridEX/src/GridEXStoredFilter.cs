// A named filter that a table keeps.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXStoredFilter : JanusStoredFilterBase, IFilterCondition
	{
		public GridEXStoredFilter()
		{
		}

		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		public GridEXFilterCondition FilterCondition
		{
			get { return this.BaseFilterCondition as GridEXFilterCondition; }
			set { this.BaseFilterCondition = value; }
		}

		public GridEXTable Table
		{
			get { return this.BaseTable as GridEXTable; }
		}
	}
}
