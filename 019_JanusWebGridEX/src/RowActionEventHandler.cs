/*
 * Delegate for handlers given the sender and RowActionEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);
}
