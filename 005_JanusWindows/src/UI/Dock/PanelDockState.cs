/*
 * Panel dock states: Docked, the zero value, or Floating.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelDockState
    {
        Docked,
        Floating
    }
}
