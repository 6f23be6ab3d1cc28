// The kinds of button OutlookNavigatorGroupLayout (the Outlook-style panel group) lays out.
namespace Janus.Windows.UI.Dock
{
	internal enum NavigatorItemType
	{
		Button,
		SmallButton,
		SmallButtonShadow,
		OutlookBar,
		OutlookSettingsButton,
		GrabResizer
	}
}
