/*
 * Holds one layout cell: a column placed at a row and column of a grid, spanning rowSpan rows and
 * colSpan columns, with 1 by 1 as the default.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCN
	{
		internal int col;
		internal int row;
		internal int colSpan;
		internal int rowSpan;
		internal GridEXColumn column;

		internal JNSCN(GridEXColumn column, int row, int col) : this(column, row, col, 1, 1)
		{
		}

		internal JNSCN(GridEXColumn column, int row, int col, int rowSpan, int colSpan)
		{
			this.column = column;
			this.col = col;
			this.row = row;
			this.rowSpan = rowSpan;
			this.colSpan = colSpan;
		}
	}
}
