/*
 * Delegate type for item events that carry a Janusi argument.
 */
namespace Janus.Windows.GridEX.EditControls {
    internal delegate void ItemEventHandler(object sender, Janusi e);
}
