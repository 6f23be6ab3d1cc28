/*
 * Handler signature taking the sender and an MdiTabGroupCreatedEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void MdiTabGroupCreatedEventHandler(object sender, MdiTabGroupCreatedEventArgs e);
}
