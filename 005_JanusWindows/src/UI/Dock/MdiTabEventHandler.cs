/*
 * Handler signature taking the sender and an MdiTabEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);
}
