// A grouping of the rows by a column or by a custom group.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXGroup : JanusGroupBase
	{
		private string groupPrefix = "";

		public GridEXGroup()
		{
		}

		public GridEXGroup(GridEXColumn column) : base(column)
		{
		}

		public GridEXGroup(GridEXColumn column, SortOrder sortOrder)
			: base(column, sortOrder == SortOrder.Descending ? Janus.Data.SortOrder.Descending : Janus.Data.SortOrder.Ascending)
		{
		}

		public GridEXGroup(GridEXCustomGroup customGroup)
		{
			this.BaseCustomGroup = customGroup;
		}

		public GridEXCustomGroup CustomGroup
		{
			get { return this.BaseCustomGroup as GridEXCustomGroup; }
			set { this.BaseCustomGroup = value; }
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

		// The text drawn before the group value in a group row.
		public string GroupPrefix
		{
			get { return this.groupPrefix; }
			set { this.groupPrefix = value == null ? "" : value; }
		}

		// The caption of the group's header in the group-by box: its column's caption.
		public string HeaderCaption
		{
			get { return this.Column != null ? this.Column.Caption : ""; }
		}

		// The style of the group's rows, over the table's group row style; and whether the user may remove the
		// group from the group-by box.
		public GridEXFormatStyle GroupFormatStyle { get; set; }
		public bool AllowRemove { get; set; } = true;

		// The group's own style laid over its total rows: its GroupFormatStyle (null when it sets none).
		internal GridEXFormatStyle GetTotalRowStyle()
		{
			return this.GroupFormatStyle;
		}

		// The table whose columns the group names while it is loaded from a layout, before it joins the table's
		// groups.
		private GridEXTable loadingTable;

		public GridEXTable Table
		{
			get { return this.loadingTable != null ? this.loadingTable : this.BaseTable as GridEXTable; }
			internal set { this.loadingTable = value; }
		}

		public GridEX GridEX
		{
			get { return this.Table == null ? null : this.Table.GridEX; }
		}
	}
}
