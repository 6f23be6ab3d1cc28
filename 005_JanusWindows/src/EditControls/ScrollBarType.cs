/*
 * Internal scroll bar orientations, with Vertical first at value zero.
 */
namespace Janus.Windows.EditControls
{
    internal enum ScrollBarType
    {
        Vertical,
        Horizontal
    }
}
