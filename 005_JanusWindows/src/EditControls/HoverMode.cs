/*
 * Hover feedback modes; Highlight is zero, so it is the default.
 */
namespace Janus.Windows.EditControls
{
    public enum HoverMode
    {
        Highlight,
        None
    }
}
