/*
 * Delegate for handlers given the sender and PageCountChangedEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageCountChangedEventHandler(object sender, PageCountChangedEventArgs e);
}
