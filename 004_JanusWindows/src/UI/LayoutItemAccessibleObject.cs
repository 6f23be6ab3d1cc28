/*
 * Exposes a LayoutItem to accessibility clients, passing its name, role, state and default action
 * through from the item. Its parent and bounds come from the item's owner control, and the item's
 * bounds are converted to screen coordinates when that control exists.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
    internal class LayoutItemAccessibleObject : AccessibleObject
    {
        private LayoutItem item;
        public LayoutItemAccessibleObject(LayoutItem item)
        {
            this.item = item;
        }

        public override AccessibleObject Parent
        {
            get
            {
                // Without an owner control the base parent is used.
                if (item.OwnerControl != null)
                    return item.OwnerControl.AccessibilityObject;

                return base.Parent;
            }
        }

        public override string Name
        {
            get
            {
                if (item != null)
                    return item.AccessibleName;
                
                return base.Name;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return item.AccessibleRole;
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
                    // Item bounds are relative to the owner control; without one they are returned
                    // unchanged.
                    if (item.OwnerControl != null)
                        return new Rectangle(this.item.OwnerControl.PointToScreen(this.item.Bounds.Location),
                                             this.item.Bounds.Size);
                    
                    return item.Bounds;
                }
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {
                // A null description gives the built-in "Presses" text; any other value, even an
                // empty one, is used.
                if (item.AccessibleDefaultActionDescription != null)
                    return item.AccessibleDefaultActionDescription;
                
                return "Presses";
            }
        }

        public override void DoDefaultAction()
        {
            // A null item falls back to the base default action instead of clicking.
            if (item != null)
                item.PerformClick();
            else
                base.DoDefaultAction();
        }
    }
}
