/*
 * Contract for a sizing drag that can erase its bar or be cancelled.
 */
namespace Janus.Windows.UI.Dock.Internal
{
    internal interface ISizingOperation
    {
        void EraseSizingBar();

        void CancelSizing();

        bool AllowCancelDrag { get; }
    }
}
