/*
 * Represents the drop-down button of a UIComboBase as a child of the combo's accessibility object,
 * placed at GetDropDownButtonBounds in screen coordinates. Invoking its default action opens the
 * list through DropListControl(false).
 */
using System.Windows.Forms;
using Janus.Windows.EditControls;
using System.Drawing;

namespace Janus.Windows.UI
{
    internal class ComboDropDownAccessibleObject : AccessibleObject
    {
        UIComboBase comboBox;

        public ComboDropDownAccessibleObject(UIComboBase comboBox)
        {
            this.comboBox = comboBox;
        }

        public override AccessibleObject Parent
        {
            get
            {
                return comboBox.AccessibilityObject;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ButtonDropDown;
            }
        }

        public override string Description
        {
            get
            {
                return comboBox.AccessibleDescription;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                if (comboBox != null)
                {
                    // The bounds are relative to the combo, so only the location is converted to
                    // screen coordinates.
                    Rectangle bounds = comboBox.GetDropDownButtonBounds();
                    return new Rectangle(this.comboBox.PointToScreen(bounds.Location), bounds.Size);
                }

                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {

                // A null description falls back to the built-in text; an empty one is returned
                // unchanged.
                if (comboBox.AccessibleDefaultActionDescription != null)
                    return comboBox.AccessibleDefaultActionDescription;

                return "Drops down";
            }
        }

        public override void DoDefaultAction()
        {
            comboBox.DropListControl(false);
        }
    }
}
