/*
 * Navigation unit choices, Row (1) or ColumnSet (2), so zero names nothing.
 */
namespace Janus.Web.GridEX
{
	public enum ColumnSetNavigation
	{
		Row = 0x00000001,
		ColumnSet = 0x00000002
	}
}
