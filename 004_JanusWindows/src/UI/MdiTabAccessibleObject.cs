/*
 * Exposes one TabButton of an MDI tab strip to accessibility clients, taking its name, role, state
 * and default action description from the tab. Its parent and bounds come from the tab's owner
 * control. Its only possible child is the tab's closing button while that button is visible, so
 * GetChildCount and GetChild must apply the same visibility check.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI
{
    internal class MdiTabAccessibleObject : AccessibleObject
    {
        private TabButton item;
        public MdiTabAccessibleObject(TabButton item)
        {
            this.item = item;
        }

        public override AccessibleObject Parent
        {
            get
            {
                if (item.GetOwnerControl() != null)
                    return item.GetOwnerControl().AccessibilityObject;
                return base.Parent;
            }
        }

        public override string Name
        {
            get
            {
                if (item != null)
                    return item.GetTabName();
                return base.Name;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return item.GetTabRole();
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return item.AccessibleStates;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                if (item != null)
                {
                    // A disposed owner control is not used for conversion; the tab's own bounds
                    // are returned unconverted instead.
                    if (item.GetOwnerControl() != null && !item.GetOwnerControl().IsDisposed)
                        return new Rectangle(this.item.GetOwnerControl().PointToScreen(this.item.GetBounds().Location),
                                             this.item.GetBounds().Size);

                    return item.GetBounds();
                }
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {
                // A null description gives "Presses".
                if (item.GetDefaultActionDescription() != null)
                    return item.GetDefaultActionDescription();
                return "Presses";
            }
        }

        public override void DoDefaultAction()
        {
            // Clicking requires a tab; without one the base action runs.
            if (item != null)
                item.PerformClick();
            else
                base.DoDefaultAction();
        }

        public override AccessibleObject GetChild(int index)
        {
            // Index 0 is the closing button only while it exists and is visible; any other index,
            // or a hidden button, gives null.
            if (item.TabClosingButton != null && item.TabClosingButton.IsVisible() && index == 0)
                return item.TabClosingButton.GetAccessibleObject();

            return null;
        }

        public override int GetChildCount()
        {
            if (item.TabClosingButton != null && item.TabClosingButton.IsVisible())
                return 1;

            return 0;
        }
    }
}
