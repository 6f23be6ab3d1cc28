/*
 * Handler signature taking the sender and a TabEventArgs.
 */
namespace Janus.Windows.UI.Tab
{
    using Janus.Windows.UI.Tab;

    public delegate void TabEventHandler(object sender, TabEventArgs e);
}
