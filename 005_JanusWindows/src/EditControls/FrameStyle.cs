/*
 * Frame drawing choices, from None (zero) through Top to Frame.
 */
namespace Janus.Windows.EditControls
{
    public enum FrameStyle
    {
        None,
        Top,
        Frame
    }
}
