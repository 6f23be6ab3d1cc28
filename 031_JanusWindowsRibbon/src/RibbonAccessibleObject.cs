/*
 * The ribbon's accessible object: its children are the quick access toolbar, the tab row and the
 * groups of the selected tab, in the order they stand on the screen.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class RibbonAccessibleObject : Control.ControlAccessibleObject
    {
        private readonly Ribbon ribbon;

        public RibbonAccessibleObject(Ribbon ribbon) : base(ribbon)
        {
            this.ribbon = ribbon;
        }

        private List<AccessibleObject> Children()
        {
            List<AccessibleObject> children = new List<AccessibleObject>();
            if (this.ribbon.quickAccessBar != null && this.ribbon.quickAccessBar.items != null)
            {
                children.Add(this.ribbon.quickAccessBar.AccessibilityObject);
            }
            if (this.ribbon.tabStrip != null)
            {
                children.Add(this.ribbon.tabStrip.AccessibilityObject);
            }
            if (this.ribbon.tabContent != null && !this.ribbon.Minimized)
            {
                foreach (RibbonGroupItem group in this.ribbon.tabContent.Items)
                {
                    children.Add(group.AccessibilityObject);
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
