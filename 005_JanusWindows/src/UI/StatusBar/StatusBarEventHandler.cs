/*
 * Handler signature taking the sender and a StatusBarEventArgs.
 */
namespace Janus.Windows.UI.StatusBar
{
    public delegate void StatusBarEventHandler(object sender, StatusBarEventArgs e);
}
