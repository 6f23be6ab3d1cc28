/*
 * Delegate for the row load event, receiving a RowLoadEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
}
