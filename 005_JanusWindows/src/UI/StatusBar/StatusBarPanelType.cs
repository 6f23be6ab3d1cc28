/*
 * Status bar panel kinds; Item is zero, the field default.
 */
namespace Janus.Windows.UI.StatusBar
{
    public enum StatusBarPanelType
    {
        Item,
        ControlContainer,
        ProgressBar,
        ToggleKeyState
    }
}
