/*
 * Handler signature taking the sender and a CommandEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
