/*
 * Internal tab border shapes: Rounded, which is zero, Truncated or Full.
 */
namespace Janus.Windows.UI.Tab
{
    internal enum TabBorderStyle
    {
        Rounded,
        Truncated,
        Full
    }
}
