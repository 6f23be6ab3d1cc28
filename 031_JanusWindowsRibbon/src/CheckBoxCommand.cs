using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.EditControls;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a check box command in a <see cref="RibbonGroup"/>
    /// </summary>
    public class CheckBoxCommand : ContainerControlCommand
    {
        #region Private Members
        private UICheckBox checkbox;
        #endregion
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
        /// <param name="key">The Command Key</param>
        public CheckBoxCommand(string key) : base(key)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        /// <param name="key">The Command Key</param>
        /// <param name="text">The Command Text</param>
        public CheckBoxCommand(string key, string text)
            : this(key, text, -1)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCommand"/> class.
        /// </summary>
        /// <param name="key">The command key</param>
        /// <param name="text">The command text</param>
        /// <param name="imageIndex">The command image index</param>
        public CheckBoxCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Represents the <see cref="UICheckBox"/> associated with this command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the CheckBox control associated with the command.")]
        public UICheckBox CheckBox
        {
            get
            {
                if (checkbox == null)
                {
                    checkbox = new UICheckBox();
                    checkbox.ShowFocusRectangle = false;

                    checkbox.Enabled = Enabled;
                    checkbox.BackColor = Color.Transparent;
                    checkbox.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
                    checkbox.Height = 22;
                    checkbox.AutoSize = false;

                    checkbox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
                }
                return checkbox;
            }
        }
        #endregion Public Properties

        #region Internal members

        /// <inheritdoc/>
        /// <summary>
        /// Gets or sets a value indicating the <see cref="T:Janus.Windows.Ribbon.ContainerControlCommand">ContainerControlCommand</see> associated <see cref="P:Janus.Windows.Ribbon.ContainerControlCommand.Control">container control</see>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Control Control
        {
            get { return CheckBox; }
            set { throw new InvalidOperationException("The Control property is not used in CheckBoxCommand, use the CheckBox property instead."); }
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Occurs when the Command is getting painted.
        /// </summary>
        protected override void OnBeforePaint()
        {
            if (CheckBox != null && this.Ribbon != null)
                checkbox.VisualStyle = StyleConverter.Convert(this.Ribbon.VisualStyle);
            base.OnBeforePaint();
            if (CheckBox != null && this.Ribbon != null)
            {
                checkbox.ForeColor = this.Ribbon.ForeColorDark;
                checkbox.OfficeColorScheme = StyleConverter.Convert(this.Ribbon.OfficeColorScheme);
                checkbox.OfficeCustomColor = this.Ribbon.OfficeCustomColor;
            }
        }
        void checkbox_CheckedChanged(object sender, EventArgs e)
        {
            this.Checked = checkbox.Checked;
        }

        /// <see cref="CommandBase.Dispose(bool)"/>.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (CheckBox != null)
                {
                    CheckBox.CheckedChanged -= new EventHandler(checkbox_CheckedChanged);
                    checkbox.Dispose();
                    checkbox = null;
                }
            }
        }
        protected override void OnCheckedChanged(CommandEventArgs e)
        {
            
            if(CheckBox!=null)
                CheckBox.Checked = Checked;
            base.OnCheckedChanged(e);
        }
        /// <see cref="CommandBase.SearchShortcut"/>
        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            if (!Visible || !Enabled)
                return false;
            if (this.Shortcut == shortcut)
            {
                if (inputControl == null || inputControl.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded)
                {
                    if (!CheckOnClick && !ActAsOptionButton)
                        Checked = !Checked;
                    InvokeOnClick();
                }
                else if (inputControl != null)
                {
                    NativeMethods.MSG m = new NativeMethods.MSG();
                    m.hwnd = msg.HWnd;
                    m.lParam = msg.LParam;
                    m.wParam = msg.WParam;
                    m.message = msg.Msg;

                    NativeMethods.TranslateMessage(ref m);
                    NativeMethods.DispatchMessage(ref m);
                }

                return true;
            }
            return false;
        }
        #endregion
    }
}
