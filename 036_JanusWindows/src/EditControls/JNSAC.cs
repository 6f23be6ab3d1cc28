/*
 * Accessibility object for a UIRadioButton. Its role is the control's own AccessibleRole, or
 * RadioButton when that role is Default. Its state is the base state, with the Checked flag added
 * while the button is checked.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.EditControls
{
    internal class JNSAC : System.Windows.Forms.Control.ControlAccessibleObject
    {

        private UIRadioButton _radioButton;

        #region Constructor
        public JNSAC(UIRadioButton radioButton)
            :
            base(radioButton)
        {
            this._radioButton = radioButton;
        }
        #endregion

        public override AccessibleRole Role
        {
            get
            {
                if (this._radioButton.AccessibleRole != AccessibleRole.Default)
                {
                    return this._radioButton.AccessibleRole;
                }
                return AccessibleRole.RadioButton;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = base.State;

                if (this._radioButton.Checked)
                {
                    // OR keeps every flag the base state reports and only adds Checked, so an
                    // unchecked button reports the base state unchanged.
                    state |= AccessibleStates.Checked;
                }

                return state;
            }
        }
    }
}
