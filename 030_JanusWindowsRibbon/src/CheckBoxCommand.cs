/*
 * Hosts a checkbox inside a ribbon command: the UICheckBox is created and styled on first access
 * and returned as the command's Control. The command's Checked state and the box's Checked state
 * are kept in step both ways. A change in the box writes to the command, and OnCheckedChanged
 * writes the command's state back to the box. Before each paint the box takes its colors from the
 * owning Ribbon. SearchShortcut handles the command's shortcut key either by toggling and clicking
 * the command or by passing the key message through JNSCN.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.UI;
using Janus.Windows.EditControls;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a Ribbon command that can place a CheckBox in a Ribbon.
    /// </summary>
    public class CheckBoxCommand : ContainerControlCommand
    {
        // Fields
        private UICheckBox checkBox;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        public CheckBoxCommand()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        /// <param name="key"></param>
        public CheckBoxCommand(string key)
            : base(key)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        public CheckBoxCommand(string key, string text)
            : this(key, text, -1)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        /// <param name="imageIndex"></param>
        public CheckBoxCommand(string key, string text, int imageIndex)
            : base(key)
        {
            // Key is set again after base(key) has received it; the two-argument constructor
            // arrives here with an imageIndex of -1.
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }
        #endregion

        /// <summary>
        /// Represents the CheckBox control associated with the command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Represents the CheckBox control associated with the command.")]
        public UICheckBox CheckBox
        {
            get
            {
                // The box is built on first access, so reading CheckBox, Control, OnBeforePaint,
                // OnCheckedChanged or Dispose always works against a single instance.
                if (checkBox == null)
                {
                    checkBox = new UICheckBox();

                    checkBox.ShowFocusRectangle = false;
                    // Enabled is copied only when the box is created; later changes to the
                    // command's Enabled are not copied by this getter.
                    checkBox.Enabled = this.Enabled;
                    checkBox.BackColor = Color.Transparent;
                    checkBox.VisualStyle = VisualStyle.Office2007;
                    // AutoSize is turned off so that the fixed 22-pixel height is kept.
                    checkBox.Height = 22;
                    checkBox.AutoSize = false;
                    // This subscription is what carries clicks on the box into the command's
                    // Checked state; Dispose removes it.
                    checkBox.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);

                }
                return checkBox;
            }
        }

        /// <summary>
        /// The designer neither shows nor serializes Control, because the CheckBox property above
        /// already serializes the box's content.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Control Control
        {
            get
            {
                return this.CheckBox;
            }
            set
            {
                // The hosted control is fixed to the lazily created box, so any assignment throws
                // InvalidOperationException.
                throw new InvalidOperationException("CheckBoxCommand does not support the assignment of a diffrent CheckBox.");
            }
        }

        protected override void OnBeforePaint()
        {
            base.OnBeforePaint();
            if (this.CheckBox != null && this.Ribbon != null)
            {
                // The colors are copied on every paint, so changes to the Ribbon's scheme reach
                // the box the next time it is drawn; this is skipped while the command has no
                // Ribbon.
                this.CheckBox.ForeColor = this.Ribbon.ft.dn;
                this.CheckBox.Office2007ColorScheme = JNSBH.a(this.Ribbon.Office2007ColorScheme);
                this.CheckBox.Office2007CustomColor = this.Ribbon.Office2007CustomColor;
            }
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The command follows the box; OnCheckedChanged then writes the same value back to the
            // box.
            this.Checked = this.checkBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // After the base class has disposed, the handler is unhooked before the box is
            // disposed and the field is cleared.
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.CheckBox != null)
                {
                    this.CheckBox.CheckedChanged -= new EventHandler(this.CheckBox_CheckedChanged);
                    this.checkBox.Dispose();
                    this.checkBox = null;
                }
            }
        }

        protected override void OnCheckedChanged(CommandEventArgs e)
        {
            if (this.CheckBox != null)
            {
                // The box is updated before base.OnCheckedChanged runs, so the box already shows
                // the new state when the base method runs.
                this.CheckBox.Checked = this.Checked;
            }
            base.OnCheckedChanged(e);
        }

        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            // A hidden or disabled command never claims a shortcut.
            if (!base.Visible || !this.Enabled)
            {
                return false;
            }
            if (this.Shortcut == shortcut)
            {
                // The command acts on the key itself when there is no input control, or when that
                // control's PreProcessControlMessage reports MessageNotNeeded; the call takes msg
                // by ref and may change it.
                if ((inputControl == null) ||
                    (inputControl.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded))
                {
                    // Checked is toggled here only when neither CheckOnClick nor ActAsOptionButton
                    // is set; in both cases InvokeOnClick still runs.
                    if (!(this.CheckOnClick || this.ActAsOptionButton))
                    {
                        this.Checked = !this.Checked;
                    }
                    base.InvokeOnClick();
                }
                else if (inputControl != null)
                {
                    // Otherwise the (possibly updated) window message fields are copied into a
                    // JNSCN.k and passed to JNSCN.a and then JNSCN.b.
                    JNSCN.k message = new JNSCN.k();
                    message.a = msg.HWnd;
                    message.c = msg.LParam;
                    message.b = msg.WParam;
                    message.azw = msg.Msg;
                    JNSCN.a(ref message);
                    JNSCN.b(ref message);
                }
                // True is returned whenever the shortcut matches, whichever branch handled it.
                return true;
            }
            return false;
        }
    }
}
