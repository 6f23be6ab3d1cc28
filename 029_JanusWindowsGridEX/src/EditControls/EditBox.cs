using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    [ToolboxItem(true), DefaultBindingProperty("Text"), DefaultEvent("TextChanged")]
    [LicenseProvider(typeof(GridEXLicenseProvider))]
    public class EditBox : EditBase
    {
        public EditBox()
        {
            if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
            {
                VerifyLicense();
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool HasText
        {
            get { return base.HasText; }
            set { base.HasText = value; }
        }

        protected override TextBox DefaultEditControl
        {
            get { return new TextBox(); }
        }

        #region Properties

        /// <summary>
        /// Indicates whether pressing ENTER in a multiline EditControl creates a new line of text in the control or
        /// activates the default button for the form.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether pressing ENTER in a multiline EditControl creates a new line of text in the control or " +
                     "activates the default button for the form.")]
        public bool AcceptsReturn
        {
            get { return TextBox.AcceptsReturn; }
            set { TextBox.AcceptsReturn = value; }
        }

        /// <summary>
        /// Indicates whether pressing the TAB key in a multiline edit box control types a TAB character in the control
        /// instead of moving the focus to the next control in the tab order.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether pressing the TAB key in a multiline edit box control types a TAB character in the control " +
                     "instead of moving the focus to the next control in the tab order.")]
        public bool AcceptsTab
        {
            get { return TextBox.AcceptsTab; }
            set { TextBox.AcceptsTab = value; }
        }

        /// <summary>
        /// Indicates whether this is a multiline text box control.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether this is a multiline text box control.")]
        public bool Multiline
        {
            get { return TextBox.Multiline; }
            set
            {
                if (TextBox.Multiline != value)
                {
                    TextBox.Multiline = value;
                    RefreshLayout();
                }
            }
        }

        /// <summary>
        /// Indicates whether a multiline edit box control automatically wraps words to the beginning
        /// of the next line when necessary.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether a multiline edit box control automatically wraps words to the beginning " +
                     "of the next line when necessary.")]
        public bool WordWrap
        {
            get { return TextBox.WordWrap; }
            set { TextBox.WordWrap = value; }
        }

        /// <summary>
        /// Represents the lines of text in a text box control.
        /// </summary>
        [Description("Represents the lines of text in a text box control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Lines
        {
            get { return TextBox.Lines; }
            set { TextBox.Lines = value; }
        }

        /// <summary>
        /// Represents the character used to mask characters of a password in a single-line edit box control.
        /// </summary>
        [DefaultValue('\0')]
        [Description("Represents the character used to mask characters of a password in a single-line edit box control.")]
        public char PasswordChar
        {
            get { return TextBox.PasswordChar; }
            set { TextBox.PasswordChar = value; }
        }

        /// <summary>
        /// Specifies which scroll bars should appear in a multiline TextBox control.
        /// </summary>
        [DefaultValue(System.Windows.Forms.ScrollBars.None)]
        [Description("Specifies which scroll bars should appear in a multiline TextBox control.")]
        public System.Windows.Forms.ScrollBars ScrollBars
        {
            get { return TextBox.ScrollBars; }
            set { TextBox.ScrollBars = value; }
        }

        /// <summary>
        /// Gets or sets the custom source for the auto complete mode.
        /// </summary>
        /// <value>
        /// The  <see cref="T:System.Windows.Forms.AutoCompleteStringCollection" /> containing the source to populate.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get { return TextBox.AutoCompleteCustomSource; }
            set { TextBox.AutoCompleteCustomSource = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies how the text box can automatically complete text as the user types.
        /// </summary>
        /// <value>
        /// One of the  <see cref="T:System.Windows.Forms.AutoCompleteMode" /> values that specifies how the text box can automatically complete text as the user types. The default is <see cref="F:System.Windows.Forms.AutoCompleteMode.None" />.
        /// </value>
        [DefaultValue(AutoCompleteMode.None)]
        public AutoCompleteMode AutoCompleteMode
        {
            get { return TextBox.AutoCompleteMode; }
            set { TextBox.AutoCompleteMode = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies the source of complete strings used for automatic completion.
        /// </summary>
        /// <value>
        /// One of the  <see cref="T:System.Windows.Forms.AutoCompleteSource" /> values that represent the source for the auto complete suggestion list. The default is <see cref="F:System.Windows.Forms.AutoCompleteSource.None" />.
        /// </value>
        [DefaultValue(AutoCompleteSource.None)]
        public AutoCompleteSource AutoCompleteSource
        {
            get { return TextBox.AutoCompleteSource; }
            set { TextBox.AutoCompleteSource = value; }
        }

        #endregion Properties
    }
}
