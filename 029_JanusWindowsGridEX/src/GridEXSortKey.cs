// A sort key of a table: a column and a direction.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXSortKey : JanusSortFieldBase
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

		public GridEXColumn Column
		{
			get { return this.BaseField as GridEXColumn; }
			set { this.BaseField = value; }
		}

		public SortOrder SortOrder
		{
			get { return this.BaseSortOrder == Janus.Data.SortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending; }
			set { this.BaseSortOrder = value == SortOrder.Descending ? Janus.Data.SortOrder.Descending : Janus.Data.SortOrder.Ascending; }
		}

		// The table whose columns the sort key names while it is loaded from a layout, before it joins the table's
		// sort keys.
		internal GridEXTable SortKeyCollection;

		public GridEXTable Table
		{
			get { return this.SortKeyCollection != null ? this.SortKeyCollection : this.BaseTable as GridEXTable; }
		}
	}
}
