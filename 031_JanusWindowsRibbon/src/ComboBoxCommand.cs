using System;
using System.Text;
using System.ComponentModel;
using Janus.Windows.EditControls;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a Combo Box Command in a <see cref="RibbonGroup"/>
    /// </summary>
    public class ComboBoxCommand : ContainerControlCommand
    {
        #region Private Members
        private UIComboBox comboBox;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class.
        /// </summary>
        public ComboBoxCommand()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class.
        /// </summary>
        /// <param name="key">The Command Key</param>
        public ComboBoxCommand(string key) 
            : base(key)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class.
        /// </summary>
        /// <param name="key">The Command Key</param>
        /// <param name="text">The Command Text</param>
        public ComboBoxCommand(string key, string text) 
            : this(key, text, -1)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCommand"/> class.
        /// </summary>
        /// <param name="key">The command key</param>
        /// <param name="text">The command text</param>
        /// <param name="imageIndex">The command image index</param>
        public ComboBoxCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Represents the <see cref="UIComboBox"/> associated with this command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the UIComboBox control associated with the command.")]
        public UIComboBox ComboBox
        {
            get
            {
                if (comboBox == null)
                {
                    comboBox = new UIComboBox();
                    comboBox.ActAsRibbonEditControl = true;
                    comboBox.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
                    this.comboBox.Enabled = Enabled;
                }
                return comboBox;
            }
        }
        #endregion
        #region Internal members

        /// <inheritdoc/>
        /// <summary>
        /// Gets or sets a value indicating the <see cref="T:Janus.Windows.Ribbon.ContainerControlCommand">ContainerControlCommand</see> associated <see cref="P:Janus.Windows.Ribbon.ContainerControlCommand.Control">container control</see>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override System.Windows.Forms.Control Control
        {
            get { return ComboBox; }
            set { throw new InvalidOperationException("The Control property is not used in ComboBoxCommand, use the ComboBox property instead."); }
        }
        #endregion
        #region Overridden Methods
        /// <summary>
        /// Occurs when the Command is getting painted.
        /// </summary>
        protected override void OnBeforePaint()
        {
            if(ComboBox!=null && this.Ribbon!=null)
                comboBox.VisualStyle = StyleConverter.Convert(this.Ribbon.VisualStyle);
            base.OnBeforePaint();
            if (ComboBox != null && this.Ribbon != null)
            {
                comboBox.OfficeColorScheme = StyleConverter.Convert(this.Ribbon.OfficeColorScheme);
                comboBox.OfficeCustomColor = this.Ribbon.OfficeCustomColor;
            }
        }

        /// <see cref="CommandBase.Dispose(bool)"/>.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (comboBox != null)
                {
                    comboBox.ActAsRibbonEditControl = false;
                    comboBox.Dispose();
                    comboBox = null;
                }
            }
        }
        #endregion
    }
}
