/*
 * Exposes a UIButton to accessibility clients, taking its name, role, state and actions from the
 * button. The role is push button, split button or drop-down button, chosen from
 * EffectiveButtonStyle. The default action, the child count and the child lookup all branch on
 * that role. A split button therefore exposes one child for its drop-down part, and a drop-down
 * button runs DropDown instead of a click.
 */
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
    internal class ButtonAccessibleObject : Control.ControlAccessibleObject
    {
        UIButton button;

        public ButtonAccessibleObject(UIButton button) : base(button)
        {
            this.button = button;
        }

        /// <summary>
        /// Falls back from AccessibleName to Text to the control Name, skipping null or empty
        /// strings; the setter only forwards to the base.
        /// </summary>
        public override string Name
        {
            get
            {
                if (this.button.AccessibleName != null && this.button.AccessibleName.Length > 0)
                    return this.button.AccessibleName;

                if (this.button.Text != null && this.button.Text.Length > 0)
                    return this.button.Text;

                return this.button.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public override string Description
        {
            get
            {
                return this.button.AccessibleDescription;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // An explicitly set AccessibleRole overrides the style-based mapping below.
                if (this.button.AccessibleRole != AccessibleRole.Default)
                    return this.button.AccessibleRole;

                if (this.button.EffectiveButtonStyle == ButtonStyle.DropDownButton)
                    return AccessibleRole.SplitButton;

                if (this.button.EffectiveButtonStyle == ButtonStyle.DropDown)
                    return AccessibleRole.ButtonDropDown;
                
                return AccessibleRole.PushButton;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return this.button.AccessibleState();
            }
        }

        public override string DefaultAction
        {
            get
            {
                if (this.button.AccessibleDefaultActionDescription != null && this.button.AccessibleDefaultActionDescription.Length > 0)
                    return this.button.AccessibleDefaultActionDescription;

                if (this.Role == AccessibleRole.ButtonDropDown)
                    return "Drops down";

                return "Presses";
            }
        }

        /// <summary>
        /// Reads Role rather than the style, so an explicit AccessibleRole of ButtonDropDown also
        /// makes this open the drop-down.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (this.Role == AccessibleRole.ButtonDropDown)
                this.button.DropDown();
            else
                this.button.PerformClick();
        }

        public override int GetChildCount()
        {
            if (this.Role == AccessibleRole.SplitButton)
                return 1;
                
            return 0;
        }

        /// <summary>
        /// Only index 0 of a split button yields a child; every other index returns null, matching
        /// GetChildCount.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if (index == 0 && this.Role == AccessibleRole.SplitButton)
                return this.button.DropDownButton();

            return null;
        }
    }
}
