/*
 * Contract to erase the sizing bar, cancel sizing and report cancel-drag permission.
 */
namespace Janus.Windows.UI.Dock.Internal
{
    internal interface ISizingHandler
    {
        void EraseSizingBar();
        void CancelSizing();
        bool AllowCancelDrag { get; }
    }

}
