/*
 * Delegate for the groups-changed event, receiving a GroupsChangedEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void GroupsChangedEventHandler(object sender, GroupsChangedEventArgs e);
}
