/*
 * Caption double-click actions; Default, which is zero, is distinct from None.
 */
namespace Janus.Windows.UI.Dock
{
    public enum CaptionDoubleClickAction
    {
        Default,
        None,
        ToggleDockState
    }
}
