// A sort key of a table: a column and a direction. No part holds this class; written from its callers.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXSortKey : JanusSortFieldBase
	{
		public GridEXSortKey()
		{
		}

		public GridEXSortKey(GridEXColumn column) : base(column)
		{
		}

		public GridEXSortKey(GridEXColumn column, SortOrder sortOrder)
			: base(column, sortOrder == SortOrder.Descending ? Janus.Data.SortOrder.Descending : Janus.Data.SortOrder.Ascending)
		{
		}
	}
}
