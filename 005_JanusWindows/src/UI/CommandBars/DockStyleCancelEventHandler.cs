/*
 * Handler signature taking the sender and a DockStyleCancelEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void DockStyleCancelEventHandler(object sender, DockStyleCancelEventArgs e);
}
