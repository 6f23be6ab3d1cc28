// The buttons a docking panel draws and answers clicks on.
namespace Janus.Windows.UI.Dock
{
	internal enum PanelButtonType
	{
		CaptionButton,
		CloseButton,
		AutoHideButton,
		ExpandButton,
		ScrollLeft,
		ScrollRight,
		DragHandle
	}
}
