/*
 * Delegate for the sizing-column event, receiving a SizingColumnEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void SizingColumnEventHandler(object sender, SizingColumnEventArgs e);
}
