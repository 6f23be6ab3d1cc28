/*
 * Delegate for handlers given the sender and NotInListEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
}
