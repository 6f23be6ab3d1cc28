/*
 * Where the new row is placed: Default, TopRow, or BottomRow.
 */
namespace Janus.Windows.GridEX
{
	public enum NewRowPosition
	{
		Default,
		TopRow,
		BottomRow
	}
}
