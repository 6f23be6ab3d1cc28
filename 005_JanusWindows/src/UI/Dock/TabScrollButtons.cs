// When a tab strip of docking panels or MDI tabs shows its scroll buttons.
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
