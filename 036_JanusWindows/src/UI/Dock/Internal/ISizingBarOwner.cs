/*
 * Lets a sizing bar ask its owner to erase the bar or cancel sizing, and whether a drag may be
 * cancelled.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock.Internal
{
    #region Interfaces

    internal interface ISizingBarOwner
    {
        void EraseSizingBar();

        void CancelSizing();

        bool AllowCancelDrag { get; }
    }
    #endregion
}
