/*
 * Layout parts to persist; All is zero, the field default.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PersistMode
    {
        All,
        PanelLayout,
        TabbedMdiLayout
    }
}
