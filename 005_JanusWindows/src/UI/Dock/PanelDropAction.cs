/*
 * Outcomes of dropping a panel, with CreateGroup as the zero value.
 */
namespace Janus.Windows.UI.Dock
{
    public enum PanelDropAction
    {
        CreateGroup,
        InsertInGroup,
        DockedReposition,
        FloatingReposition
    }
}
