/*
 * Vertical image placement options, with Center as the zero value.
 */
namespace Janus.Windows.EditControls
{
    public enum ImageAlignment
    {
        Center,
        Top,
        Bottom
    }
}
