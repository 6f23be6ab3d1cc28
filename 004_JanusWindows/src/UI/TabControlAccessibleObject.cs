/*
 * Exposes a UITab as a page tab list. Its children are its tab items, then the visible scroll and
 * active-list commands, and finally the selected page's own accessibility object. Hit testing
 * first looks for a layout item under the point and then checks whether the point lies inside the
 * selected page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI
{
    internal class TabControlAccessibleObject : Control.ControlAccessibleObject
    {
        private UITab tabControl;

        public TabControlAccessibleObject(UITab tabControl)
            : base(tabControl)
        {
            this.tabControl = tabControl;
        }

        public override AccessibleRole Role
        {
            get
            {
                if (tabControl.AccessibleRole != AccessibleRole.Default)
                    return tabControl.AccessibleRole;

                return AccessibleRole.PageTabList;
            }
        }

        public override int GetChildCount()
        {
            int count = 0;

            // The count must follow the same tests and order as GetChild, or indexes would point
            // at the wrong child.
            foreach (TabItem tabItem in tabControl.TabItems)
            {
                count++;
            }

            if (tabControl.ScrollLeftCommand != null && tabControl.ScrollLeftCommand.IsVisible())
                count++;

            if (tabControl.ScrollRightCommand != null && tabControl.ScrollRightCommand.IsVisible())
                count++;

            if (tabControl.ActiveListCommand != null && tabControl.ActiveListCommand.IsVisible())
                count++;

            // The selected page counts as one more child, after all tabs and commands.
            if (tabControl.SelectedTab != null)
                count++;

            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            System.Collections.Generic.List<AccessibleObject> items = new System.Collections.Generic.List<AccessibleObject>();
            
            foreach (TabItem tabItem in tabControl.TabItems)
            {
                items.Add(tabItem.AccessibleObject);
            }
            
            if (tabControl.ScrollLeftCommand != null && tabControl.ScrollLeftCommand.IsVisible())
                items.Add(tabControl.ScrollLeftCommand.AccessibleObject);
            
            if (tabControl.ScrollRightCommand != null && tabControl.ScrollRightCommand.IsVisible())
                items.Add(tabControl.ScrollRightCommand.AccessibleObject);
            
            if (tabControl.ActiveListCommand != null && tabControl.ActiveListCommand.IsVisible())
                items.Add(tabControl.ActiveListCommand.AccessibleObject);
           
            // Example: with 2 tabs, no visible commands and a selected page, index 2 is the page
            // and index 3 gives null.
            if (tabControl.SelectedTab != null)
                items.Add(tabControl.SelectedTab.AccessibilityObject);
            
            if (index >= 0 && index < items.Count)
                return items[index];
            
            return null;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            if (tabControl != null)
            {

                // Screen coordinates are converted to tab control client coordinates for
                // GetItemAt.
                Point targetPoint = tabControl.PointToClient(new Point(x, y));

                LayoutItem item = tabControl.GetItemAt(targetPoint.X, targetPoint.Y);

                if (item != null)
                    return item.AccessibleObject;

                if (tabControl.SelectedTab != null)
                {
                    // The point is converted again relative to the selected page, since its
                    // ClientRectangle is in the page's own coordinates.
                    targetPoint = tabControl.SelectedTab.PointToClient(new Point(x, y));

                    if (tabControl.SelectedTab.ClientRectangle.Contains(targetPoint))
                        return tabControl.SelectedTab.AccessibilityObject;
                }
                
            }

            // A miss returns this object rather than the base hit test, so the tab control itself
            // is reported.
            return this;
        }
    }
}
