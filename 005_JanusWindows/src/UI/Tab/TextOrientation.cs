/*
 * Tab text orientations; Default is zero, the field default.
 */
namespace Janus.Windows.UI.Tab
{
    public enum TextOrientation
    {
        Default,
        Vertical,
        Horizontal
    }
}
