/*
 * Presents one combo box item to accessibility clients as a list item named by its text, with a
 * state that is built from the owner returned by item.a().
 */
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal class UIComboBoxItemAccessibleObject : AccessibleObject
    {
        private UIComboBoxItem item;

        public UIComboBoxItemAccessibleObject(UIComboBoxItem item)
        {
            this.item = item;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ListItem;
            }
        }

        public override string Name
        {
            get
            {
                return this.item.Text;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates accessibleStates = base.State;
                // With no owner from item.a(), the base state is returned unchanged.
                if (this.item.a() != null)
                {
                    if ((object)this.item.a().ais.k() == (object)this.item)
                    {
                        // Assignment, not OR, so Focused replaces whatever flags the base state
                        // held; Invisible may still be added below.
                        accessibleStates = AccessibleStates.Focused;
                    }
                    // Items of a closed list are reported as invisible.
                    if (!this.item.a().DroppedDown)
                    {
                        accessibleStates |= AccessibleStates.Invisible;
                    }
                }
                return accessibleStates;
            }
        }
    }
}
