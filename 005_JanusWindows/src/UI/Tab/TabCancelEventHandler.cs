/*
 * Handler signature taking the sender and a TabCancelEventArgs.
 */
namespace Janus.Windows.UI.Tab
{
    public delegate void TabCancelEventHandler(object sender, TabCancelEventArgs e);
}
