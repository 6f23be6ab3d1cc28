/*
 * Delegate for handlers given the sender and RowCheckedChangedEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RowCheckedChangedEventHandler(object sender, RowCheckedChangedEventArgs e);
}
