/*
 * Internal enum of four focus zones: three scale tiers and Items.
 */
namespace Janus.Windows.TimeLine
{
	internal enum FocusZone
	{
		TopTierScale,
		BottomTierScale,
		MiddleTierScale,
		Items
	}
}
