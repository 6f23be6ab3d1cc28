/*
 * Delegate for the moving-column event, receiving a MovingColumnEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void MovingColumnEventHandler(object sender, MovingColumnEventArgs e);
}
