/*
 * Tab strip edges; Top is zero, then Left, Right and Bottom.
 */
namespace Janus.Windows.UI.Tab
{
    public enum TabStripAlignment
    {
        Top,
        Left,
        Right,
        Bottom
    }
}
