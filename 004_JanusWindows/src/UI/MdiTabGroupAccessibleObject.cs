/*
 * Exposes a UIMdiTabGroup as a page tab list whose children are its tabs followed by the strip's
 * visible buttons. GetChildCount and GetChild apply the same tests in the same order: every tab,
 * then scroll left, scroll right, the close button unless it is shown on the tabs, and the active
 * list button. The two methods must stay in step, because indexes taken from the count are
 * resolved against the list that GetChild builds on each call.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI
{
    internal class MdiTabGroupAccessibleObject : Control.ControlAccessibleObject
    {
        private UIMdiTabGroup tabGroup;
        public MdiTabGroupAccessibleObject(UIMdiTabGroup tabGroup)
            : base(tabGroup)
        {
            this.tabGroup = tabGroup;
        }

        public override string Name
        {
            get
            {
                // A non-null AccessibleName is returned even when empty; Text is used only when it
                // has characters, and Name comes last.
                string name = tabGroup.AccessibleName;
                if (name != null)
                    return name;
                name = tabGroup.Text;
                if (name != null && name.Length > 0)
                    return name;
                return tabGroup.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                if (tabGroup.AccessibleRole != AccessibleRole.Default)
                    return tabGroup.AccessibleRole;
                return AccessibleRole.PageTabList;
            }
        }

        public override int GetChildCount()
        {
            int count = 0;
            // With no tab strip the group reports no children.
            if (tabGroup.GetTabs() != null)
            {
                // Tabs are counted by enumeration, one per entry in Items.
                foreach (TabButton tab in tabGroup.GetTabs().Items)
                {
                    count++;
                }

                if (tabGroup.GetTabs().GetScrollLeftButton() != null && tabGroup.GetTabs().GetScrollLeftButton().IsVisible())
                    count++;

                if (tabGroup.GetTabs().GetScrollRightButton() != null && tabGroup.GetTabs().GetScrollRightButton().IsVisible())
                    count++;

                // The strip's close button is a child only when CloseButtonVisibleOnTabs is false.
                if (tabGroup.GetTabs().GetCloseButton() != null && tabGroup.GetTabs().GetCloseButton().IsVisible() && !tabGroup.GetTabs().CloseButtonVisibleOnTabs)
                    count++;

                if (tabGroup.GetTabs().GetActiveListButton() != null && tabGroup.GetTabs().GetActiveListButton().IsVisible())
                    count++;
            }
            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            System.Collections.Generic.List<AccessibleObject> items = new System.Collections.Generic.List<AccessibleObject>();
            if (tabGroup.GetTabs() != null)
            {
                foreach (TabButton tab in tabGroup.GetTabs().Items)
                {
                    items.Add(tab.GetAccessibleObject());
                }

                if (tabGroup.GetTabs().GetScrollLeftButton() != null && tabGroup.GetTabs().GetScrollLeftButton().IsVisible())
                    items.Add(tabGroup.GetTabs().GetScrollLeftButton().GetAccessibleObject());

                if (tabGroup.GetTabs().GetScrollRightButton() != null && tabGroup.GetTabs().GetScrollRightButton().IsVisible())
                    items.Add(tabGroup.GetTabs().GetScrollRightButton().GetAccessibleObject());

                if (tabGroup.GetTabs().GetCloseButton() != null && tabGroup.GetTabs().GetCloseButton().IsVisible() && !tabGroup.GetTabs().CloseButtonVisibleOnTabs)
                    items.Add(tabGroup.GetTabs().GetCloseButton().GetAccessibleObject());

                if (tabGroup.GetTabs().GetActiveListButton() != null && tabGroup.GetTabs().GetActiveListButton().IsVisible())
                    items.Add(tabGroup.GetTabs().GetActiveListButton().GetAccessibleObject());
            }
            // Example: with 3 tabs and only the scroll right and active list buttons visible,
            // indexes 0 to 2 are tabs, 3 is scroll right, 4 is active list and 5 gives null.
            if (index >= 0 && index < items.Count)
                return items[index];
            return null;
        }
    }
}
