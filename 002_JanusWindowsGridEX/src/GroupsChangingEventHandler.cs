/*
 * Delegate for the groups-changing event, receiving a GroupsChangingEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void GroupsChangingEventHandler(object sender, GroupsChangingEventArgs e);
}
