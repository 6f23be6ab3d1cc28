/*
 * Page block changing delegate, taking the sender and BlockChangingEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageBlockChangingEventHandler(object sender, BlockChangingEventArgs e);
}
