/*
 * The accessible object of a quick access toolbar (QuickAccessToolbar): a tool bar whose children are its
 * shown commands and its customize button.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class QuickAccessToolbarAccessibleObject : AccessibleObject
    {
        private readonly QuickAccessToolbar toolbar;

        public QuickAccessToolbarAccessibleObject(QuickAccessToolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.ToolBar; }
        }

        public override AccessibleObject Parent
        {
            get { return this.toolbar.Ribbon.AccessibilityObject; }
        }

        public override Rectangle Bounds
        {
            get
            {
                Ribbon ribbon = this.toolbar.Ribbon;
                return ribbon.IsHandleCreated ? ribbon.RectangleToScreen(this.toolbar.bounds) : Rectangle.Empty;
            }
        }

        private List<AccessibleObject> Children()
        {
            List<AccessibleObject> children = new List<AccessibleObject>();
            if (this.toolbar.items != null)
            {
                foreach (LayoutItem item in this.toolbar.items)
                {
                    if (item.isShown)
                    {
                        children.Add(item.AccessibilityObject);
                    }
                }
            }
            if (this.toolbar.customizeItem != null && this.toolbar.customizeItem.isShown)
            {
                children.Add(this.toolbar.customizeItem.AccessibilityObject);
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
