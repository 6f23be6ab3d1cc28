/*
 * Two callbacks, one to erase the sizing bar and one to cancel sizing.
 */
namespace Janus.Windows.UI.Dock.Internal
{
    public interface ISizingFilterOwner
    {
        void EraseSizingBar();
        void CancelSizing();
    }
}
