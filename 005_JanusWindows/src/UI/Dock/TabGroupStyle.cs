/*
 * Tab group layouts; Tab is pinned to 2, so the members after it are 3 and 4.
 */
namespace Janus.Windows.UI.Dock
{
    public enum TabGroupStyle
    {
        None,
        VisualStudio2005,
        Tab = 2,
        OfficeTaskPane,
        OutlookNavigator
    }
}
