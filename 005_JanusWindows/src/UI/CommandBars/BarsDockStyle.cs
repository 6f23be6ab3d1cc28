/*
 * Command bar docking sides, with Floating as the last member.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum BarsDockStyle
    {
        Left,
        Top,
        Bottom,
        Right,
        Floating
    }
}
