/*
 * Handler signature taking the sender and a CancelDialogEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void CancelDialogEventHandler(object sender, CancelDialogEventArgs e);
}
