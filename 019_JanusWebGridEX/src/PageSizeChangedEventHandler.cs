/*
 * Delegate for handlers given the sender and PageSizeChangedEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageSizeChangedEventHandler(object sender, PageSizeChangedEventArgs e);
}
