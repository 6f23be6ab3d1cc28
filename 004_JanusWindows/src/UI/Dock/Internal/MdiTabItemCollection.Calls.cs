// The strip's tabs and buttons under the names the group's accessibility object calls.
using System.Collections;

namespace Janus.Windows.UI.Dock.Internal
{
    internal partial class MdiTabItemCollection
    {
        internal IEnumerable Items
        {
            get { return this.tabs; }
        }

        // Whether each tab carries its own close button (instead of one on the strip).
        internal bool CloseButtonVisibleOnTabs
        {
            get { return this.showCloseButtonOnSelectedTab; }
        }

        internal TabButton GetScrollLeftButton() { return ScrollLeftButton; }
        internal TabButton GetScrollRightButton() { return ScrollRightButton; }
        internal TabButton GetCloseButton() { return CloseButton; }
        internal TabButton GetActiveListButton() { return ActiveFilesButton; }
    }
}
