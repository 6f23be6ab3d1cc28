using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// This command hosts a <see cref="UIComboBox"/> control in a ribbon.
    /// </summary>
    public class ComboBoxCommand : ContainerControlCommand
    {
        UIComboBox _comboBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class.
        /// </summary>
        public ComboBoxCommand()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class with a specified unique identifier for the command.
        /// </summary>
        /// <param name="key">A unique string identifier for the command.</param>
        public ComboBoxCommand(string key)
        : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class with a specified key and text.
        /// </summary>
        /// <param name="key">A unique identifier for the command.</param>
        /// <param name="text">The text to display for the command.</param>
        public ComboBoxCommand(string key, string text)
            : this(key, text, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class with a specified unique identifier, text and an image.
        /// </summary>
        /// <param name="key">a unique string identifier for the command.</param>
        /// <param name="text">The text to display in the command.</param>
        /// <param name="imageIndex">The zero-based index of the image in the image list to display as the icon of the command.</param>
        public ComboBoxCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Represents the <see cref="UIComboBox"/> control associated with the command.
        /// </summary>
        [Description("Represents the UIComboBox control associated with the command.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIComboBox ComboBox
        {
            get
            {
                if (_comboBox == null)
                {
                    _comboBox = new UIComboBox();
                    ((IRibbonEditControl)_comboBox).ActAsRibbonEditControl = true;
                    // Replicate the Ribbon style in office 2010.
                    _comboBox.VisualStyle = UI.VisualStyle.Office2010;
                    _comboBox.Enabled = this.Enabled;
                }

                return _comboBox;
            }
        }

        /// <summary>
        /// Gets or sets the underlying control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Control Control
        {
            get
            {
                return this.ComboBox;
            }
            set
            {
                throw new InvalidOperationException("The ComboBoxCommand.Control property is always an instance of Janus.Windows.EditControls.UIComboBox. Call ComboBoxCommand.ComboBox property to obtain the UIComboBox control associated with the command.");
            }
        }

        /// <summary>
        /// Called right before the command is drawn.
        /// </summary>
        protected override void OnBeforePaint()
        {
            base.OnBeforePaint();
            if (this.ComboBox != null && this.Ribbon != null)
            {
                this.ComboBox.Office2007ColorScheme = ColorsHelper.ConvertColorScheme(this.Ribbon.Office2007ColorScheme);
                this.ComboBox.Office2007CustomColor = this.Ribbon.Office2007CustomColor;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && _comboBox != null)
            {
                ((IRibbonEditControl)_comboBox).ActAsRibbonEditControl = false;
                _comboBox.Dispose();
                _comboBox = null;
            }
        }
    }
}
