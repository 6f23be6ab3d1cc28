/*
 * Delegate for handlers given the sender and RowLoadEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
}
