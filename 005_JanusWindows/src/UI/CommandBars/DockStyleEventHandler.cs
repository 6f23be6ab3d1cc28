/*
 * Handler signature taking the sender and a DockStyleEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void DockStyleEventHandler(object sender, DockStyleEventArgs e);
}
