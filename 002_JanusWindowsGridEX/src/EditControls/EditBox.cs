using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// An edit box control.
	/// </summary>
	[ToolboxItem(true)]
    [System.ComponentModel.LicenseProvider(typeof(GridEXLicenseProvider))]

	public class EditBox : EditBase
	{
		/// <summary>
		/// Construct an EditBox object.
		/// </summary>
		public EditBox() :
			base()
		{
			if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
			    this.EnsureValidation();
		}
		
		/// <summary>
		/// Underlying control.
		/// </summary>
		protected override TextBox DefaultEditControl
		{
			get {return new TextBox();}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether pressing ENTER in a multiline EditControl creates a new line of text in the control or activates the default button for the form.
		/// </summary>
		[Description("Indicates whether pressing ENTER in a multiline EditControl creates a new line of text in the control or activates the default button for the form.")]
		[DefaultValue(false)]
		public bool AcceptsReturn
		{
			get {return TextBox.AcceptsReturn;}
			set {TextBox.AcceptsReturn = value;}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether pressing the TAB key in a multiline edit box control types a TAB character in the control instead of moving the focus to the next control in the tab order.
		/// </summary>
		[Description("Indicates whether pressing the TAB key in a multiline edit box control types a TAB character in the control instead of moving the focus to the next control in the tab order.")]
		[DefaultValue(false)]
		public bool AcceptsTab
		{
			get {return TextBox.AcceptsTab;}
			set {TextBox.AcceptsTab = value;}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this is a multiline text box control.
		/// </summary>
		[Description("Indicates whether this is a multiline text box control.")]
		[DefaultValue(false)]
		public bool Multiline
		{
			get {return TextBox.Multiline;}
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
		/// Gets or sets a value indicating whether a multiline edit box control automatically wraps words to the beginning of the next line when necessary.
		/// </summary>
		[Description("Indicates whether a multiline edit box control automatically wraps words to the beginning of the next line when necessary.")]
		[DefaultValue(true)]
		public bool WordWrap
		{
			get {return TextBox.WordWrap;}
			set {TextBox.WordWrap = value;}
		}

		/// <summary>
		/// Represents the lines of text in a text box control.
		/// </summary>
		[Description("Represents the lines of text in a text box control.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public string[] Lines
		{
			get {return TextBox.Lines;}
			set {TextBox.Lines = value;}
		}

		/// <summary>
		/// Represents the character used to mask characters of a password in a single-line edit box control.
		/// </summary>
		[Description("Represents the character used to mask characters of a password in a single-line edit box control.")]
		[DefaultValue('\0')]
		public char PasswordChar
		{
			get {return TextBox.PasswordChar;}
			set {TextBox.PasswordChar = value;}
		}
		
		/// <summary>
		/// Specifies which scroll bars should appear in a multiline TextBox control.
		/// </summary>
		[Description("Specifies which scroll bars should appear in a multiline TextBox control.")]
		[DefaultValue(ScrollBars.None)]
		public ScrollBars ScrollBars
		{
			get {return TextBox.ScrollBars;}
			set {TextBox.ScrollBars = value;}
		}
	}
}
