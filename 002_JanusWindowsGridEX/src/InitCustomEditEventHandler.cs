/*
 * Delegate for the custom edit initialization event, receiving InitCustomEditEventArgs.
 */
namespace Janus.Windows.GridEX
{
	public delegate void InitCustomEditEventHandler(object sender, InitCustomEditEventArgs e);
}
