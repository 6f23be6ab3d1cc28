/*
 * Edges an auto-hide strip can dock to; Left is zero.
 */
namespace Janus.Windows.UI.Dock
{
    public enum AutoHideStripDock
    {
        Left,
        Top,
        Bottom,
        Right
    }
}
