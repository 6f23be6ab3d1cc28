// The styles a table's rows are drawn with: the grid's style of the kind with the table's own over it.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// A table's rows: the grid's row style with the table's.
		internal GridEXFormatStyle GetDefaultFormatStyle(GridEXTable table)
		{
			return this.RowFormatStyle.Merge(table.RowFormatStyle);
		}

		// A table's filter row: its rows' style with the grid's filter row style over it.
		internal GridEXFormatStyle GetFilterRowFormatStyle(GridEXTable table)
		{
			return this.GetDefaultFormatStyle(table).Merge(this.FilterRowFormatStyle);
		}

		// A table's group rows: the grid's group row style with the table's.
		internal GridEXFormatStyle GetGroupRowFormatStyle(GridEXTable table)
		{
			return this.GroupRowFormatStyle.Merge(table.GroupRowFormatStyle);
		}
	}
}
