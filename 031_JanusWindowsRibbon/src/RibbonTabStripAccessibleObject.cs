/*
 * The accessible object of the ribbon's tab row (RibbonTabStrip): a page tab list whose children are the
 * shown tabs, then the minimize and help buttons and the MDI child's window buttons.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class RibbonTabStripAccessibleObject : AccessibleObject
    {
        private readonly RibbonTabStrip tabRow;

        public RibbonTabStripAccessibleObject(RibbonTabStrip tabRow)
        {
            this.tabRow = tabRow;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.PageTabList; }
        }

        public override AccessibleObject Parent
        {
            get { return this.tabRow.Owner.AccessibilityObject; }
        }

        public override Rectangle Bounds
        {
            get
            {
                Ribbon ribbon = this.tabRow.Owner;
                return ribbon.IsHandleCreated ? ribbon.RectangleToScreen(this.tabRow.Bounds) : Rectangle.Empty;
            }
        }

        private List<AccessibleObject> Children()
        {
            List<AccessibleObject> children = new List<AccessibleObject>();
            if (this.tabRow.Items != null)
            {
                foreach (RibbonTabItem item in this.tabRow.Items)
                {
                    if (item.isShown)
                    {
                        children.Add(item.AccessibilityObject);
                    }
                }
            }
            AccessibleObject[] buttons =
            {
                this.tabRow.MinimizeButtonAccessibilityObject,
                this.tabRow.MinimizeWindowAccessibilityObject,
                this.tabRow.MaximizeWindowAccessibilityObject,
                this.tabRow.CloseWindowAccessibilityObject
            };
            foreach (AccessibleObject button in buttons)
            {
                if (button != null)
                {
                    children.Add(button);
                }
            }
            return children;
        }

        public override int GetChildCount()
        {
            return this.Children().Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            List<AccessibleObject> children = this.Children();
            return index >= 0 && index < children.Count ? children[index] : null;
        }
    }
}
