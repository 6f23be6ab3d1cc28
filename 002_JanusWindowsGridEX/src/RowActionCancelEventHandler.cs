/*
 * Delegate for cancelable row actions, receiving a RowActionCancelEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void RowActionCancelEventHandler(object sender, RowActionCancelEventArgs e);
}
