/*
 * Delegate for handlers given the sender and RowActionCancelEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RowActionCancelEventHandler(object sender, RowActionCancelEventArgs e);
}
