/*
 * Delegate for the sizing-column-set event, receiving SizingColumnSetEventArgs.
 */
namespace Janus.Windows.GridEX
{
	public delegate void SizingColumnSetEventHandler(object sender, SizingColumnSetEventArgs e);
}
