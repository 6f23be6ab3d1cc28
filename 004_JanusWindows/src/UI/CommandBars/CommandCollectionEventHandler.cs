/*
 * Delegate type for events carrying a CommandCollectionEventArgs from a sender.
 */
namespace Janus.Windows.UI.CommandBars
{
    internal delegate void CommandCollectionEventHandler(object sender, CommandCollectionEventArgs e);
}
