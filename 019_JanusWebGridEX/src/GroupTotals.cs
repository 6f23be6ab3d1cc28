/*
 * Group total choices from Default (1) through ExpandedGroup (4), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum GroupTotals
	{
		Default = 0x00000001,
		Never = 0x00000002,
		Always = 0x00000003,
		ExpandedGroup = 0x00000004
	}
}
