// A header cell of a table's print layout: the column it shows, its header row and page column, and how many of
// each it spans.
namespace Janus.Windows.GridEX.Internal
{
	internal class PrintHeaderCell
	{
		internal PrintHeaderCell(GridEXColumn column, int rowIndex, int columnIndex, int rowSpan, int columnSpan)
		{
			this.Column = column;
			this.RLineIndex = rowIndex;
			this.ColumnIndex = columnIndex;
			this.RLineSpan = rowSpan;
			this.ColumnSpan = columnSpan;
		}

		internal GridEXColumn Column { get; }

		internal int RLineIndex { get; }

		internal int RLineSpan { get; }

		internal int ColumnIndex { get; }

		internal int ColumnSpan { get; }
	}
}
