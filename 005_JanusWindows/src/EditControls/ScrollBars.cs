/*
 * Scroll bar display choices, None through Both; None is zero.
 */
namespace Janus.Windows.EditControls
{
    public enum ScrollBars
    {
        None,
        Automatic,
        Vertical,
        Horizontal,
        Both
    }
}
