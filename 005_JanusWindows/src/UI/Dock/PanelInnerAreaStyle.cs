/*
 * Inner area styles for panels; UseDefault is zero, the field default.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelInnerAreaStyle
    {
        UseDefault,
        UseFormatStyle,
        ContainerPanel,
        Window,
        AppWorkspace
    }
}
