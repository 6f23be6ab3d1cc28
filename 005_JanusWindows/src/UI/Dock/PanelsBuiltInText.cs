// The texts of the panel manager that a program may localise (UIPanelManager.BuiltInTexts): no part defines it.
// Written from its callers.
namespace Janus.Windows.UI.Dock
{
	public enum PanelsBuiltInText
	{
		ClosePanelToolTip,
		AutoHidePanelToolTip,
		TaskPaneSelectorToolTip,
		ShowMoreButtons,
		ShowFewerButtons,
		AddOrRemoveButtons
	}
}
