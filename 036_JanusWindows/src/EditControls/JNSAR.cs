/*
 * Reports the accessibility role of a UIButton: a role set explicitly on the button takes
 * precedence, and otherwise the role follows the button's style.
 */
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// JNSAR accessible object
    /// </summary>
    internal class JNSAR : Control.ControlAccessibleObject
    {
        #region Constructors

        /// <summary>
        /// Held so that Role can read the button's current AccessibleRole and ButtonStyle at query
        /// time.
        /// </summary>
        private UIButton button;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="button">Associated button</param>
        public JNSAR(UIButton button) : base(button)
        {
            this.button = button;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets accessibility role
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                // Default means no role was assigned, so only a non-Default value skips the
                // style-based choice.
                if (button.AccessibleRole != AccessibleRole.Default)
                {
                    return button.AccessibleRole;
                }
                // Both drop-down styles map here; for example, a UIColorButton, which sets
                // DropDown in its constructor, reports ButtonDropDown.
                if (button.ButtonStyle == ButtonStyle.DropDown
                    || button.ButtonStyle == ButtonStyle.DropDownButton)
                {
                    return AccessibleRole.ButtonDropDown;
                }
                return AccessibleRole.PushButton;
            }
        }

        #endregion
    }
}
