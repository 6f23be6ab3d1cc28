/*
 * Delegate taking the sender and GroupsChangingEventArgs; pairs with GroupsChangedEventHandler.
 */
namespace Janus.Web.GridEX
{
	public delegate void GroupsChangingEventHandler(object sender, GroupsChangingEventArgs e);
}
