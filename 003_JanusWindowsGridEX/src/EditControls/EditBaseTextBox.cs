/*
 * A TextBox used inside an EditBase that passes its clicks on to that owner through its member a,
 * after normal click handling. Its accessibility object reports the text box's parent control's
 * accessibility object as its parent.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
    internal class EditBaseTextBox : TextBox
    {
        /// <summary>
        /// Accessibility object of the edit text box.
        /// </summary>
        internal class EditBaseTextBoxAccessibleObject : Control.ControlAccessibleObject
        {		
            internal EditBaseTextBoxAccessibleObject(EditBaseTextBox owner) : base(owner)
            {
            }

            /// <summary>
            /// The parent accessibility object.
            /// </summary>
            public override AccessibleObject Parent
            {
                get
                {
                    // A text box that has not yet been placed in a container has no accessibility
                    // parent, so this returns null.
                    if (Owner.Parent != null)
                        return Owner.Parent.AccessibilityObject;
                    else
                        return null;
                }
            }
        }

        private EditBase owner;

        internal EditBaseTextBox(EditBase owner)
            : base()
        {
            this.owner = owner;
        }

        protected override void OnClick(EventArgs e)
        {
            // Running the base handler first means the text box's own Click subscribers are raised
            // before the owner is told.
            base.OnClick(e);
            // The constructor accepts any owner, including null, so the forward is skipped when
            // none was given.
            if (owner != null)
                owner.a(e);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new EditBaseTextBoxAccessibleObject(this);
        }
    }
}
