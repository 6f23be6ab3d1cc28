/*
 * Declares the handler signature for events that carry JNSEK arguments.
 */
namespace Janus.Windows.GridEX.EditControls
{
    internal delegate void JNSEL(object sender, JNSEK e);
}
