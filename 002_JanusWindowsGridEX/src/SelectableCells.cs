/*
 * Bit flags for which row kinds' cells can be selected; All is 31.
 */
using System;

namespace Janus.Windows.GridEX
{
	[Flags]
	public enum SelectableCells
	{
		None = 0,
		RowCells = 1,
		NewRowCells = 2,
		FilterRowCells = 4,
		TotalRowCells = 8,
		GroupTotalRowCells = 16,
		All = 31
	}
}
