/*
 * Contract for handlers that each take one Janusan element.
 */
namespace Janus.Windows.GridEX.Internal {
    internal interface IElementHandler {
        void Handle(Janusan element);
    }
}
