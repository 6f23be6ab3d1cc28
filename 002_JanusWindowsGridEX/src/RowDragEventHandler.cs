/*
 * Delegate for row drag events, receiving a RowDragEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void RowDragEventHandler(object sender, RowDragEventArgs e);
}
