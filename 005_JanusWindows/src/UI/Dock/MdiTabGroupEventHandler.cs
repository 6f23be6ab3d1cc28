/*
 * Handler signature taking the sender and an MdiTabGroupEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabGroupEventHandler(object sender, MdiTabGroupEventArgs e);
}
