/*
 * When group totals show: Default, Never, Always, or ExpandedGroup.
 */
namespace Janus.Windows.GridEX
{
	public enum GroupTotals
	{
		Default,
		Never,
		Always,
		ExpandedGroup
	}
}
