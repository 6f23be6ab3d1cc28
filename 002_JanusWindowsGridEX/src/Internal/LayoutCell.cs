/*
 * Ties a GridEXColumn to position and span fields; the short constructor passes 1 and 1 last.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal partial class LayoutCell
	{
		internal LayoutCell(GridEXColumn column, int row, int columnIndex) : this(column, row, columnIndex, 1, 1)
		{
		}

		internal int ColumnIndex;

		internal int RowIndex;

		internal int ColumnSpan;

		internal int RowSpan;

		internal GridEXColumn Column;
	}
}
