/*
 * Whether the Tab key moves between columns or between controls.
 */
namespace Janus.Windows.GridEX
{
	public enum TabKeyBehavior
	{
		ColumnNavigation,
		ControlNavigation
	}
}
