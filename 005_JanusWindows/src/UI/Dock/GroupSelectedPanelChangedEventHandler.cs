/*
 * Handler signature taking the sender and a GroupSelectedPanelChangedEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void GroupSelectedPanelChangedEventHandler(object sender, GroupSelectedPanelChangedEventArgs e);
}
