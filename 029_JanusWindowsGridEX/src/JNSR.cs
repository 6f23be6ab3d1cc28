namespace Janus.Windows.GridEX
{
	/// <summary>
	/// A cell of a table's print layout (JNSS): the column it prints and the row and column of the layout it
	/// starts at, with the rows and columns it spans.
	/// </summary>
	internal class JNSR
	{
		internal GridEXColumn Column;
		internal int RLineIndex;
		internal int ColumnIndex;
		internal int RLineSpan;
		internal int ColumnSpan;

		internal JNSR(GridEXColumn column, int rowIndex, int columnIndex, int rowSpan, int columnSpan)
		{
			this.Column = column;
			this.RLineIndex = rowIndex;
			this.ColumnIndex = columnIndex;
			this.RLineSpan = rowSpan;
			this.ColumnSpan = columnSpan;
		}
	}
}
