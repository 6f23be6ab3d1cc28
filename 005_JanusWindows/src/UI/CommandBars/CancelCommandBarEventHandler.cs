/*
 * Handler signature taking the sender and a CancelCommandBarEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void CancelCommandBarEventHandler(object sender, CancelCommandBarEventArgs e);
}
