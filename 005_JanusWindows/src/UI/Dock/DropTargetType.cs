// The dock guide a panel is dragged over (DockGuideWindow, DragToolFloatingPanel): no part defines it.
// Written from its callers.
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
