// The colour states of an Office 2003 MDI tab (MdiTabInfo, UIMdiTabGroupManager): no part defines it.
// Written from its callers.
namespace Janus.Windows.UI.Dock
{
	internal enum Office2003TabColor
	{
		Inactive,
		Active,
		Hot,
		ActiveHot,
		Pressed
	}
}
