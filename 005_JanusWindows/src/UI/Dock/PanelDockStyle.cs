/*
 * Panel dock positions, Left through Fill; Left is zero.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelDockStyle
    {
        Left,
        Top,
        Bottom,
        Right,
        Fill
    }
}
