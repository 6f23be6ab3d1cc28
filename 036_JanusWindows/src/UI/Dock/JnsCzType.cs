// The kinds of button JNSCG (the Outlook-style panel group) lays out.
namespace Janus.Windows.UI.Dock
{
	internal enum JnsCzType
	{
		Button,
		SmallButton,
		SmallButtonShadow,
		OutlookBar,
		OutlookSettingsButton,
		GrabResizer
	}
}
