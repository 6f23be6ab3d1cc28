/*
 * Declares the handler signature for events that carry JNSEU arguments.
 */
namespace Janus.Windows.GridEX.EditControls
{
    internal delegate void JNSEV(object sender, JNSEU e);
}
