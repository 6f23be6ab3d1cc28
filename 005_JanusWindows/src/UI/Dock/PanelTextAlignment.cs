/*
 * Panel text alignment; UseDefault is zero, then Near, Center and Far.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelTextAlignment
    {
        UseDefault,
        Near,
        Center,
        Far
    }
}
