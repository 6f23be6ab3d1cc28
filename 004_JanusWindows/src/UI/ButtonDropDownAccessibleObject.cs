/*
 * Represents the drop-down part of a UIButton as a separate accessible child whose parent is the
 * button's own accessibility object. Its bounds come from the button's GetTextBoxBounds rectangle
 * converted to screen coordinates, and its default action calls DropDown.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
    internal class ButtonDropDownAccessibleObject : AccessibleObject
	{
        UIButton button;

        public ButtonDropDownAccessibleObject(UIButton button)
        {
            this.button = button;
        }

        public override AccessibleObject Parent
        {
            get
            {
                return button.AccessibilityObject;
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
               return button.AccessibleDescription;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // GetTextBoxBounds is in button client coordinates; PointToScreen moves only the
                // location, keeping the size.
                if (button != null)
                    return new Rectangle(this.button.PointToScreen(this.button.GetTextBoxBounds().Location),
                                          this.button.GetTextBoxBounds().Size);
                
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {

                // Only null falls through to the built-in text; an empty description is returned
                // as is.
                if (button.AccessibleDefaultActionDescription != null)
                    return button.AccessibleDefaultActionDescription;

                return "Drops down";
            }
        }

        public override void DoDefaultAction()
        {
            button.DropDown();
        }
	}
}
