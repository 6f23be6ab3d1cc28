/*
 * Internal command bar resize directions; a separate type from the Dock ResizeMode.
 */
namespace Janus.Windows.UI.CommandBars
{
    internal enum ResizeMode
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating
    }
}
