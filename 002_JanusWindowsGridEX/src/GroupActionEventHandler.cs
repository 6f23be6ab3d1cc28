/*
 * Delegate for group action events, receiving a GroupActionEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void GroupActionEventHandler(object sender, GroupActionEventArgs e);
}
