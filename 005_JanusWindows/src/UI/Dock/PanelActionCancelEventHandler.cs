/*
 * Handler signature taking the sender and a PanelActionCancelEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void PanelActionCancelEventHandler(object sender, PanelActionCancelEventArgs e);
}
