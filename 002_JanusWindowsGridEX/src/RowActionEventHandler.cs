/*
 * Delegate for row action events, receiving a RowActionEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);
}
