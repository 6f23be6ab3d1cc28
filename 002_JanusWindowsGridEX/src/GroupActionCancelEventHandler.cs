/*
 * Delegate for cancelable group actions, receiving a GroupActionCancelEventArgs.
 */
namespace Janus.Windows.GridEX
{
	public delegate void GroupActionCancelEventHandler(object sender, GroupActionCancelEventArgs e);
}
