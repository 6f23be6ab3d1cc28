/*
 * Distinguishes row and header check or uncheck actions, valued 1 through 4.
 */
namespace Janus.Web.GridEX
{
	public enum CheckedChangeAction
	{
		RowCheck = 0x00000001,
		RowUncheck = 0x00000002,
		HeaderCheck = 0x00000003,
		HeaderUncheck = 0x00000004
	}
}
