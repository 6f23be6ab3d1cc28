namespace Janus.Windows.UI.Dock
{
    public enum TabGroupStyle
    {
        None,
        Tab = 2,
        OfficeTaskPane,
        OutlookNavigator
    }
}
