/*
 * Internal item layout directions, with Horizontal as the zero value.
 */
namespace Janus.Windows.UI.Dock.Internal
{
    internal enum ItemOrientation
    {
        Horizontal,
        Vertical
    }
}
