// The print document printing the grid, and the styles the grid prints a table's items with.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The print document printing the grid, from its BeginPrint to its EndPrint; null otherwise.
		internal GridEXPrintDocument vb;

		// A table's row headers and row separators: the grid's row header style with the table's.
		internal GridEXFormatStyle GetRowHeaderFormatStyle(GridEXTable table)
		{
			if (table == null)
				return new GridEXFormatStyle(this.RowHeaderFormatStyle);
			return this.RowHeaderFormatStyle.Merge(table.RowHeaderFormatStyle);
		}

		// The size of a line of text in the grid's font: its height is the least height of a printed row's cells.
		internal System.Drawing.Size GetDefaultFontSize()
		{
			return System.Windows.Forms.TextRenderer.MeasureText("Wg", this.Font);
		}
	}
}
