/*
 * Update granularity choices for edits: RowUpdate or CellUpdate.
 */
namespace Janus.Windows.GridEX
{
	public enum UpdateMode
	{
		RowUpdate,
		CellUpdate
	}
}
