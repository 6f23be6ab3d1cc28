/*
 * Handler signature taking the sender and a RestoreMdiChildFormEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void RestoreMdiChildFormEventHandler(object sender, RestoreMdiChildFormEventArgs e);
}
