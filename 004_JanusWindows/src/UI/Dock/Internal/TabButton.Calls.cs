// The tab button's members under the names the strip (MdiTabItemCollection) and the accessibility objects call.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock.Internal
{
    internal partial class TabButton
    {
        // The space to the next tab: slanted tabs overlap their neighbour by the shadow's offset.
        internal int a()
        {
            return ShadoY;
        }

        // The Office 2003 colour state of a tab: active when on top, hot under the pointer.
        internal Office2003TabColor TabColor
        {
            get
            {
                if (IsActiveTab)
                    return IsMouseOver ? Office2003TabColor.ActiveHot : Office2003TabColor.Active;
                return IsMouseOver ? Office2003TabColor.Hot : Office2003TabColor.Inactive;
            }
        }

        internal TabButton TabClosingButton
        {
            get { return closeButton; }
        }

        internal Control GetOwnerControl() { return OwnerControl; }
        internal string GetTabName() { return Name; }
        internal AccessibleRole GetTabRole() { return AccessibleRole; }
        internal Rectangle GetBounds() { return DrawingRectangle; }
        internal string GetDefaultActionDescription() { return DefaultAction; }
        internal void PerformClick() { PerformDefault(); }
        internal bool IsVisible() { return Visible; }
        internal AccessibleObject GetAccessibleObject() { return AccessibilityObject; }
    }
}
