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
        /// For example, 5 entries in cjm plus cjw and cjx both counted gives 7. Each extra counts
        /// only when it is non-null and both b() and a() return true.
        /// </summary>
        public override int GetChildCount()
        {
            int count = this.tab.cjm.Count;
            if (this.tab.cjw != null && this.tab.cjw.b() && this.tab.cjw.a())
            {
                count++;
            }
            if (this.tab.cjx != null && this.tab.cjx.b() && this.tab.cjx.a())
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Indexes 0..Count-1 map to cjm, then Count maps to cjw and Count+1 to cjx. Any other
        /// index falls back to the control's own accessibility object.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if (index >= 0 && index < this.tab.cjm.Count)
                return this.tab.cjm.a(index).a();
            else
                if (index == this.tab.cjm.Count)
                {
                    if (this.tab.cjw != null)
                        return this.tab.cjw.a();
                }
                else
                    if (index == this.tab.cjm.Count + 1 && this.tab.cjx != null)
                        return this.tab.cjx.a();

            return this.tab.AccessibilityObject;
        }
    }
}
