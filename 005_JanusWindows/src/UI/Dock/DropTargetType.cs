// The dock guide a panel is dragged over (DockGuideWindow, DragToolFloatingPanel).
namespace Janus.Windows.UI.Dock
{
	internal enum DropTargetType
	{
		Left,
		Top,
		Right,
		Bottom,
		All,
		Preview
	}
}
