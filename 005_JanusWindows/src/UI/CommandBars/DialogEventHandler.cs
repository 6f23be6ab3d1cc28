/*
 * Handler signature taking the sender and a DialogEventArgs.
 */
namespace Janus.Windows.UI.CommandBars
{
    public delegate void DialogEventHandler(object sender, DialogEventArgs e);
}
