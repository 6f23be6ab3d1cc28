/*
 * Delegate for the input mask error event, receiving InputMaskErrorEventArgs.
 */
namespace Janus.Windows.GridEX
{
	public delegate void InputMaskErrorEventHandler(object sender, InputMaskErrorEventArgs e);
}
