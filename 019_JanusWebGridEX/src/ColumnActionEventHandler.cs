/*
 * Delegate shape for column action handlers, taking the sender and ColumnActionEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);
}
