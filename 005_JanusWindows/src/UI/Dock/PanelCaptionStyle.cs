/*
 * Caption color styles; UseDefault is zero, the field default.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelCaptionStyle
    {
        UseDefault,
        Standard,
        Dark,
        Light
    }
}
