/*
 * Background image drawing modes; Empty, which is zero, is separate from the explicit None.
 */
namespace Janus.Windows.UI
{
    public enum BackgroundImageDrawMode
    {
        Empty,
        None,
        Tile,
        Center,
        Stretch
    }
}
