/*
 * Handler signature taking the sender and an MdiTabClosedEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabClosedEventHandler(object sender, MdiTabClosedEventArgs e);
}
