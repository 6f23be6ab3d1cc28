/*
 * Single-method contract: implementers receive a button, typed as object, through Invalidate.
 */
namespace Janus.Windows.UI.Dock.Internal
{
    public interface IPanelButtonOwner
    {
        void Invalidate(object button);
    }
}
