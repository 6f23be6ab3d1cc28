namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		// Whether the table shows its column headers and its column set headers (its own setting or, left at
		// Default, its parent table's or the grid's), and its table header (shown only when set).
		internal bool k()
		{
			return GetColumnHeaders() != InheritableBoolean.False;
		}

		internal bool l()
		{
			return GetColumnSetHeaders() != InheritableBoolean.False;
		}

		internal bool m()
		{
			return TableHeader == InheritableBoolean.True;
		}
	}
}
