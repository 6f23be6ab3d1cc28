/*
 * Gradient directions for backgrounds, with Empty as the zero value.
 */
namespace Janus.Windows.UI
{
    public enum BackgroundGradientMode
    {
        Empty,
        Solid,
        Vertical,
        Horizontal,
        Diagonal,
        DiagonalBackwards
    }
}
