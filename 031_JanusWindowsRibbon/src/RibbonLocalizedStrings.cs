/*
 * Texts the ribbon's accessible objects report: the default action of a collapsed group, which
 * opens the group's popup.
 */
namespace Janus.Windows.Ribbon
{
	internal static class RibbonLocalizedStrings
	{
		internal const string GroupExpandVertical = "Open";
	}
}
