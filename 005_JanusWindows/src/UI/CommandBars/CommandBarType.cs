/*
 * Command bar kinds: ToolBar, the zero value, or Menu.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum CommandBarType
    {
        ToolBar,
        Menu
    }
}
