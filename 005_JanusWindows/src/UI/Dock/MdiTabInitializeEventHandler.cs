/*
 * Handler signature taking the sender and an MdiTabInitializeEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabInitializeEventHandler(object sender, MdiTabInitializeEventArgs e);
}
