using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Tab
{
    /// <summary>
    /// Exposes a UITab to accessibility clients; children are the entries of cjm followed by up to
    /// two extra objects from cjw and cjx.
    /// </summary>
    internal class UITabAccessibleObject : Control.ControlAccessibleObject
    {
        private UITab tab = null;
        public UITabAccessibleObject(UITab tabControl): base(tabControl)
        {
            this.tab = tabControl;
        }


        /// <summary>
        /// An AccessibleRole set explicitly on the control wins; otherwise the role is PageTabList.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                if (this.tab.AccessibleRole != AccessibleRole.Default)
                    return this.tab.AccessibleRole;
                else
                    return AccessibleRole.PageTabList;
            }
        }

        /// <summary>
        /// For example, 5 tab elements plus both scroll buttons counted gives 7. A button counts only
        /// when it exists and is visible and enabled.
        /// </summary>
        public override int GetChildCount()
        {
            int count = this.tab.elements.Count;
            if (this.tab.scrollBackButton != null && this.tab.scrollBackButton.IsVisible() && this.tab.scrollBackButton.IsEnabled())
            {
                count++;
            }
            if (this.tab.scrollForwardButton != null && this.tab.scrollForwardButton.IsVisible() && this.tab.scrollForwardButton.IsEnabled())
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Indexes 0..Count-1 map to the tab elements, then Count maps to the back button and Count+1
        /// to the forward button. Any other
        /// index falls back to the control's own accessibility object.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if (index >= 0 && index < this.tab.elements.Count)
                return this.tab.elements[index].AccessibilityObject;
            else
                if (index == this.tab.elements.Count)
                {
                    if (this.tab.scrollBackButton != null)
                        return this.tab.scrollBackButton.AccessibilityObject;
                }
                else
                    if (index == this.tab.elements.Count + 1 && this.tab.scrollForwardButton != null)
                        return this.tab.scrollForwardButton.AccessibilityObject;

            return this.tab.AccessibilityObject;
        }
    }
}
