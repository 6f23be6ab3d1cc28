namespace Janus.Windows.GridEX.Internal
{
	///<exclude/>
	/// <summary>
	/// Position and span of a column in the column layout matrix.
	/// </summary>
	internal class CellSpan
	{
		internal int col;
		internal int row;
		internal int colSpan;
		internal int rowSpan;
		internal GridEXColumn column;
		internal CellSpan(GridEXColumn column, int row, int col) : this(column, row, col, 1, 1) {}

		internal CellSpan(GridEXColumn column, int row, int col, int rowSpan, int colSpan)
		{
			this.column = column;
			this.col = col;
			this.row = row;
			this.rowSpan = rowSpan;
			this.colSpan = colSpan;
		}

	}
}
