/*
 * Delegate for the updating-cell event, receiving an UpdatingCellEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void UpdatingCellEventHandler(object sender, UpdatingCellEventArgs e);
}
