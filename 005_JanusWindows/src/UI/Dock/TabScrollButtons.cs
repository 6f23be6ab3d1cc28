// When a tab strip of docking panels or MDI tabs shows its scroll buttons: no part defines it. Written from its callers.
namespace Janus.Windows.UI.Dock
{
	public enum TabScrollButtons
	{
		Automatic,
		Always,
		Never,
		UseContextMenu
	}
}
