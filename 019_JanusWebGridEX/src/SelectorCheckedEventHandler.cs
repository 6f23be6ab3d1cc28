/*
 * Delegate for handlers given the sender and SelectorCheckedEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void SelectorCheckedEventHandler(object sender, SelectorCheckedEventArgs e);
}
