/*
 * Delegate for group action handlers, given the sender and GroupActionEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void GroupActionEventHandler(object sender, GroupActionEventArgs e);
}
