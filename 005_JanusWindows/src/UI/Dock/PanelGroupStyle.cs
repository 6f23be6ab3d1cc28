/*
 * Panel group layouts, from tiles to tabbed and navigator styles.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelGroupStyle
    {
        HorizontalTiles,
        VerticalTiles,
        Tab,
        OfficeTaskPane,
        OutlookNavigator
    }
}
