/*
 * Declares the handler signature for events that carry JNSDG arguments.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal delegate void JNSDH(object sender, JNSDG e);
}
