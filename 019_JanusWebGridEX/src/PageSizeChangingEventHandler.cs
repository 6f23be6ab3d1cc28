/*
 * Delegate for handlers given the sender and PageSizeChangingEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageSizeChangingEventHandler(object sender, PageSizeChangingEventArgs e);
}
