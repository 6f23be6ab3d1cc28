// The colour states of an Office 2003 MDI tab (MdiTabInfo, UIMdiTabGroupManager).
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
