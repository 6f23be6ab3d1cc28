/*
 * Delegate taking the sender and GroupsChangedEventArgs; pairs with GroupsChangingEventHandler.
 */
namespace Janus.Web.GridEX
{
	public delegate void GroupsChangedEventHandler(object sender, GroupsChangedEventArgs e);
}
