/*
 * Internal panel resize directions with NoResize at zero; a separate type from the CommandBars
 * ResizeMode.
 */
namespace Janus.Windows.UI.Dock
{
    internal enum ResizeMode
    {
        NoResize,
        Vertical,
        Horizontal
    }
}
