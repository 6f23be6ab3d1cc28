/*
 * Delegate type for list events that carry a Janusl argument.
 */
namespace Janus.Windows.GridEX.EditControls {
    internal delegate void ListEventHandler(object sender, Janusl e);
}
