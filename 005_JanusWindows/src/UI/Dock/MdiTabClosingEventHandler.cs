/*
 * Handler signature taking the sender and an MdiTabClosingEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabClosingEventHandler(object sender, MdiTabClosingEventArgs e);
}
