/*
 * Handler signature taking the sender and a GroupSelectedPanelChangingEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void GroupSelectedPanelChangingEventHandler(object sender, GroupSelectedPanelChangingEventArgs e);
}
