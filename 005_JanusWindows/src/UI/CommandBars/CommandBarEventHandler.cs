/*
 * Handler signature taking the sender and a CommandBarEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void CommandBarEventHandler(object sender, CommandBarEventArgs e);
}
