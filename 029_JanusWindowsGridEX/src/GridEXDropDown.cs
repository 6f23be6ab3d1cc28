// A grid shown as the drop-down list of a column.
namespace Janus.Windows.GridEX
{
	public partial class GridEXDropDown : GridEX
	{
		private string key = "";
		private string valueMember = "";
		private string displayMember = "";

		public GridEXDropDown()
		{
			// A list shows its column headers and rows only.
			this.GroupByBoxVisible = false;
		}

		// The name the grid's columns give to pick this drop-down.
		public string Key
		{
			get { return this.key; }
			set { this.key = value == null ? "" : value; }
		}

		// The field whose value a cell stores and the field whose text it shows.
		public string ValueMember
		{
			get { return this.valueMember; }
			set { this.valueMember = value == null ? "" : value; }
		}

		public string DisplayMember
		{
			get { return this.displayMember; }
			set { this.displayMember = value == null ? "" : value; }
		}

		// Whether a cell shows the display member's text in place of its value.
		public bool ReplaceValues { get; set; }

		// The column whose image a cell shows beside its text.
		public GridEXColumn ImageColumn { get; set; }

		// The collection of the grid that owns the drop-down; null for one not added to a grid.
		public GridEXDropDownCollection DropDownCollection { get; internal set; }

		// The cell whose list the drop-down shows, and the control (a combo) that shows it.
		internal GridEXCell ownerCell;
		public System.Windows.Forms.Control OwnerControl { get { return this.dropBase; } }

		// The value member of the row the drop-down shows as current.
		public object CurrentValueMember { get; set; }

		// The drop-down's table settings: those of its root table.
		public GridEXColumnCollection Columns
		{
			get { return this.RootTable == null ? null : this.RootTable.Columns; }
		}

		public GridEXSortKeyCollection SortKeys
		{
			get { return this.RootTable == null ? null : this.RootTable.SortKeys; }
		}

		public GridEXGroupCollection Groups
		{
			get { return this.RootTable == null ? null : this.RootTable.Groups; }
		}

		public GridEXFormatConditionCollection FormatConditions
		{
			get { return this.RootTable == null ? null : this.RootTable.FormatConditions; }
		}
	}
}
