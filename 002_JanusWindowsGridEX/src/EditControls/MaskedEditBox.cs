using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Specifies a control that supports masked editing. Use the Mask property to define the template for input validation. Refer to MaskType for the meaning of each character of the Mask property.
	/// </summary>
    [ToolboxItem(true), LicenseProvider(typeof(GridEXLicenseProvider))]
    public class MaskedEditBox : Janus.Windows.GridEX.EditControls.EditBase
	{
		public MaskedEditBox()
		{
			if (System.Reflection.Assembly.GetCallingAssembly() != this.GetType().Assembly)
			{
                LicenseManager.Validate(typeof(GridEXLicenseProvider));
			}
		}

		/// <summary>
		/// Gets the default control.
		/// </summary>
		/// <value>The default control.</value>
		protected override TextBox DefaultEditControl
		{
			get
			{
				return new MaskEdit(false);
			}
		}

		MaskEdit MaskEdit
		{
			get
			{
				return (MaskEdit) TextBox;
			}
		}

        /// <summary>
        /// Gets/sets the current control text according to the input format 
        /// </summary>
		public override string Text
		{
			get
			{
                return this.MaskEdit.GetValueText();
			}
			set
			{
				base.Text = value;
			}
		}

        /// <summary>
        /// Gets or sets the input mask to use at run time.
        /// </summary>
        /// <remarks>
        /// To accept user input with text boxes, you can specify the type of input
        /// that is valid for each character position in the <see cref="MaskedEditBox.Mask"></see>.
        /// An input mask consists of a vertical bar(|) that accepts all characters character, and/or
        /// one or more mask format strings.
        /// 
        /// The following table lists the valid mask format strings:
        /// 
        /// -------------------------------------------------
        /// Character       |  Description
        /// -------------------------------------------------
        /// 0               |   Digit
        /// 9               |	Digit or space
        /// #               |   Digit, space, plus or minus
        /// L               |   Letter
        /// ?               |   Letter or space
        /// A               |   Alphanumeric
        /// a               |   Alphanumeric or space
        /// .               |   Decimal placeholder
        /// ,               |   Thousands separator placeholder
        /// :               |   Time separator
        /// /               |   Date separator
        /// $               |   Culture currency symbol
        /// &lt;               |   Convert all characters in the mask to lowercase
        /// &gt;               |   Convert all characters in the mask to uppercase
        /// \               |   Escape. Treat next character as a literal character
        /// |               |   Include all digits, letters and common symbols
        /// </remarks>
		[Editor(typeof(Janus.Windows.GridEX.Design.InputMaskEditor), typeof(System.Drawing.Design.UITypeEditor) )]
		[DefaultValue(""), Description("Represents the input mask used when editing the control.")]
		public string Mask
		{
			get
			{
				return this.MaskEdit.Mask;
			}
			set
			{
				this.MaskEdit.Mask = value;
			}
		}

        /// <summary>
        /// Gets or sets a value that determines whether literals are included in the value returned by the <see cref="MaskedEditBox.Text">Text</see> property.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether literals should be included when updating a masked value.")]
        public bool IncludeLiterals
        {
            get
            {
                return this.MaskEdit.IncludeLiterals;
            }
            set
            {
                this.MaskEdit.IncludeLiterals = value;
            }
        }

        /// <summary>
        /// this method checks whether the text in the masked editbox matched the input mask or not
        /// </summary>
        /// <returns></returns>
        public bool IsTextValid()
        {
            return this.MaskEdit.IsTextValid();
        }

        /// <summary>
        /// Indicates whether the control should accept only numbers. It is worth noting that this property affects formatting a lot.
        /// </summary>
        [Description("Indicates whether the control should accept only numbers."), DefaultValue(false)]
        public bool Numeric
        {
            get
            {
                return this.MaskEdit.Numeric;
            }
            set
            {
                this.MaskEdit.Numeric = value;
            }
        }

        /// <summary>
        /// Gets or sets the character used to show the position and number of characters allocated for input.
        /// </summary>
        /// <value>The default value is underscore (_).</value>
        [DefaultValue('_'), Description("Represents the character used to prompt a user for input when a mask is used.")]
        public char PromptChar
        {
            get
            {
                return this.MaskEdit.PromptChar;
            }
            set
            {
                this.MaskEdit.PromptChar = value;
            }
        }

        /// <summary>
        /// Gets the unmasked text.
        /// </summary>
        /// <value>The unmasked text.</value>
        [Browsable(false)]
        public string UnmaskedText
        {
            get
            {
                return this.MaskEdit.UnmaskedText;
            }
        }
	}
}
