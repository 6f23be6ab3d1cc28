// The texts of the panel manager that a program may localise (UIPanelManager.BuiltInTexts).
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
