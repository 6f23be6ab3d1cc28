/*
 * Panel image alignment; UseDefault is zero, then Near and Far.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelImageAlignment
    {
        UseDefault,
        Near,
        Far
    }
}
