/*
 * Delegate type for internal events that carry a Janusai argument.
 */
namespace Janus.Windows.GridEX.Internal {
    internal delegate void InternalEventHandler(object sender, Janusai e);
}
