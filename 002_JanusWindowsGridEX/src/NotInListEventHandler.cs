/*
 * Delegate for the not-in-list event, receiving a NotInListEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
}
