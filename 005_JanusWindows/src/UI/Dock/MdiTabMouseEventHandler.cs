/*
 * Handler signature taking the sender and an MdiTabMouseEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabMouseEventHandler(object sender, MdiTabMouseEventArgs e);
}
