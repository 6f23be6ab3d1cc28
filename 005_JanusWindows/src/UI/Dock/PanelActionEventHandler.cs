/*
 * Handler signature taking the sender and a PanelActionEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);
}
