// A grid shown as the drop-down list of a column.
namespace Janus.Windows.GridEX
{
	public class GridEXDropDown : GridEX
	{
		private string key = "";
		private string valueMember = "";
		private string displayMember = "";

		public GridEXDropDown()
		{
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
	}
}
