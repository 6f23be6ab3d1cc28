/*
 * Records a cell's grid position and column; the three-argument constructor passes 1 for both
 * remaining arguments.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal partial class LayoutCell
	{
		internal int column;

		internal int row;

		internal int columnSpan;

		internal int rowSpan;

		internal GridEXColumn gridColumn;

		internal LayoutCell(GridEXColumn gridColumn, int row, int column)
			: this(gridColumn, row, column, 1, 1)
		{
		}
	}
}
