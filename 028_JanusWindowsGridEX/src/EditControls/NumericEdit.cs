/*
 * Implements a text box that accepts only text forming a valid number in the current culture and
 * keeps the parsed result as a boxed value of the chosen numeric type. Every keystroke or
 * programmatic text change is split by GetNumberArray into NumberGroup slots, and the change is
 * refused or reverted when a slot is invalid or holds too many decimals. ConvertString joins the
 * accepted slots and parses them with the culture's NumberFormatInfo. The Value setter converts
 * and stores values, and ShowFormattedDataValue rewrites Text from a standard or custom format
 * string. The flags textHasBeenModified and formatDone are set just before Text is assigned, and
 * they tell OnTextChanged whether to validate the new text or only raise ValueChanged.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents a Windows text box control for displaying or editing numeric values that can be formated as currency, percent, or as decimal values.
	/// </summary>
	[LicenseProvider(typeof(GridEXLicenseProvider))]
	public partial class NumericEdit : TextBox
	{
		/// <summary>
		/// Kinds of token the tokenizer can recognise in the text. InvalidData marks the point
		/// where the tokenizer stops and holds the remaining text.
		/// </summary>
		private enum NumberCategory
		{
			DigitGroup,
			GroupSeparator,
			DecimalSepator,
			Sign,
			CurrencySymbol,
			OpenParentheses,
			CloseParentheses,
			PercentSymbol,            
			Space,
			InvalidData
		}

		/// <summary>
		/// One token of the text. slot is the exact text matched. lookAhead is true when slot is
		/// only a leading part of a multi-character culture symbol.
		/// </summary>
		private class NumberGroup
		{
			internal NumericEdit.NumberCategory category;
			internal string slot;
			internal bool lookAhead;

			internal NumberGroup(NumericEdit.NumberCategory nc, string slot)
			{
				this.slot = slot;
				this.category = nc;
				this.lookAhead = false;
			}
		}

		#region "Private members"
		private static readonly object licenseKey = new object();
		internal bool isGridEditor = false;
		private System.ComponentModel.License license;
		/// <summary>
		/// While true, ConvertString returns an empty string for empty input and the Value setter
		/// skips its null checks.
		/// </summary>
		private bool convertingOperation;
		private int decimalDigits = -1;
		private bool editingInGrid;
		private NumericEditMode editMode = NumericEditMode.FormattedText;
		/// <summary>
		/// NoNulls keeps an empty value as DBNull.Value, AllowNull keeps it as null, and any other
		/// setting turns empty text into 0.
		/// </summary>
		private NumericEditNullBehavior nullBehavior = NumericEditNullBehavior.NoNulls;
		private object valueObject = (decimal)(-1);
		private NumericEditValueType valueType = NumericEditValueType.Decimal;
		private NumericEditFormatMask formatMask = NumericEditFormatMask.Number;
		private string formatString = "";
		/// <summary>
		/// True only while ShowFormattedDataValue assigns Text. The TextChanged handling then
		/// accepts the formatted text without validating it or raising ValueChanged.
		/// </summary>
		private bool formatDone = false;
		private bool mouseIsDown;
		internal bool enableEvents = true;	        
		/// <summary>
		/// Text restored when a programmatic change produces invalid or unparsable text.
		/// </summary>
		private string lastValidText = "";
		private TriState allowParentheses = TriState.Empty;
		/// <summary>
		/// Set just before user edits or internal Text assignments, so ValidateTextEntry treats the
		/// next text change as already accepted instead of validating it again.
		/// </summary>
		private bool textHasBeenModified;
		#endregion        

		#region "Public events"
		/// <summary>
		/// Raised when the value of the numeric textbox has changed.
		/// </summary>
		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Validates the license, then assigns 0. The setter converts 0 to the Decimal value type
		/// and formats it into Text.
		/// </summary>
		public NumericEdit()
		{
			Init();
			TextAlign = HorizontalAlignment.Right;
			Value = (decimal)0;
		}

		/// <summary>
		/// With checkLicense false the instance is marked as the grid's editor and license
		/// validation is skipped. isGridEditor changes how IsInputKey handles Up and Down.
		/// </summary>
		internal NumericEdit(bool checkLicense)
		{
			if (checkLicense)
			{
				Init();
			}
			else
			{
				this.isGridEditor = true;
			}
			TextAlign = HorizontalAlignment.Right;
			Value = 0;
		}

		/// <summary>
		/// At run time the current LicenseContext is replaced only for the Validate call, under a
		/// lock on the LicenseManager type. The finally block always unlocks and restores the saved
		/// context, even if Validate throws.
		/// </summary>
		private void Init()
		{
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				lock (typeof(LicenseManager))
				{
					LicenseContext saveContext = LicenseManager.CurrentContext;
					try
					{
                        LicenseManager.CurrentContext = (LicenseContext)new JNSEK();
						LicenseManager.LockContext(licenseKey);
                        license = (License)LicenseManager.Validate(typeof(NumericEdit), this);
					}
					finally
					{
						LicenseManager.UnlockContext(licenseKey);
						LicenseManager.CurrentContext = saveContext;
					}
				}
			}
			else
			{
                license = (License)LicenseManager.Validate(typeof(NumericEdit), this);
			}
		}

		/// <summary>
		/// Forces single-line mode back on. Because base is not called, MultilineChanged is not
		/// raised.
		/// </summary>
		protected override void OnMultilineChanged(EventArgs e)
		{
			Multiline = false;
		}

		/// <summary>
		/// Hidden from the designer. The setter ignores its value, so the control stays
		/// single-line.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Multiline
		{
			get
			{
				return base.Multiline;
			}
			set
			{
			}
		}

		/// <summary>
		/// -1 means the digit count is derived by CalculatedDecimalDigits. Values below -1 throw. A
		/// change reformats the current value at once.
		/// </summary>
		[DefaultValue(-1)]
		public int DecimalDigits
		{
			get
			{
				return this.decimalDigits;
			}
			set
			{
				if (value < -1)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (this.decimalDigits != value)
				{
					this.decimalDigits = value;
					this.ShowFormattedDataValue();
				}
			}
		}

		[DefaultValue(NumericEditMode.FormattedText)]
		public NumericEditMode EditMode
		{
			get
			{
				return this.editMode;
			}
			set
			{
				this.editMode = value;
			}
		}

		/// <summary>
		/// Number of decimals allowed in typing and used by the standard format strings; -1 means
		/// no limit. An explicit DecimalDigits wins. Otherwise integral types give 0, and other
		/// types take the culture's count for the mask. For example, if CurrencyDecimalDigits is 2,
		/// a Decimal with the Currency mask gives 2. A non-empty FormatString with DecimalDigits at
		/// -1 gives -1.
		/// </summary>
		private int CalculatedDecimalDigits
		{
			get
			{
				if (this.decimalDigits == -1)
				{
					if (formatString == "")
					{
						switch (valueType)
						{
							case NumericEditValueType.SByte:
							case NumericEditValueType.Byte:
							case NumericEditValueType.Int16:
							case NumericEditValueType.UInt16:
							case NumericEditValueType.Int32:
							case NumericEditValueType.UInt32:
							case NumericEditValueType.Int64:
							case NumericEditValueType.UInt64:
								//No decimal digits if value type is integral.
								return 0;
							default:
								switch (formatMask)
								{
									case NumericEditFormatMask.Currency:
										return Culture.CurrencyDecimalDigits;
									case NumericEditFormatMask.General:
									case NumericEditFormatMask.Number:
										return Culture.NumberDecimalDigits;
									case NumericEditFormatMask.Percent:
										return Culture.PercentDecimalDigits;
									default:
										return -1;
								}
						}
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return this.decimalDigits;
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool AcceptsReturn
		{
			get
			{
				return false;
			}
			set
			{
				base.AcceptsReturn = false;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool AcceptsTab
		{
			get
			{
				return false;
			}
			set
			{
				base.AcceptsTab = false;
			}
		}

		protected override void OnAcceptsTabChanged(EventArgs e)
		{
			AcceptsTab = false;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool WordWrap
		{
			get
			{
				return false;
			}
			set
			{
				base.WordWrap = false;
			}
		}

		/// <summary>
		/// Reading returns null. Writing keeps only the first line, and a null or empty array
		/// clears the text.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new string[] Lines
		{
			get
			{
				return null;
			}
			set
			{
				if (value == null || value.Length == 0)
				{
                    Text = "";
					return;
				}
				Text = value[0];
			}
		}

		[DefaultValue(HorizontalAlignment.Right)]
		public new HorizontalAlignment TextAlign
		{
			get
			{
				return base.TextAlign;
			}
			set
			{
				base.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether negative value must be enclosed with parentheses.
		/// </summary>
		[DefaultValue(TriState.Empty)]
		public TriState AllowParentheses
		{
			get
			{
				return this.allowParentheses;
			}
			set
			{
                this.allowParentheses = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether null value is allowed.
		/// </summary>
		[DefaultValue(NumericEditNullBehavior.NoNulls)]
		public NumericEditNullBehavior NullBehavior
		{
			get
			{
				return this.nullBehavior;
			}
			set
			{
				if (!Enum.IsDefined(typeof(NumericEditNullBehavior), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (nullBehavior != value)
				{
					nullBehavior = value;
					// Switching to NoNulls while the value is null or DBNull resets it to 0.
					if (nullBehavior == NumericEditNullBehavior.NoNulls)
					{
						if (valueObject == null || valueObject == DBNull.Value)
						{
							Value = 0;
						}
					}
				}
			}
		}

		#region "Private functions"    
		/// <summary>
		/// Decides whether a negative number may be written in parentheses. Empty allows it only
		/// for the Currency mask, True always allows it, and False never does. The result affects
		/// both tokenizing and parsing.
		/// </summary>
		private bool ConvertToParentheses()
		{
			if (allowParentheses == TriState.Empty)
			{
				return (formatMask == NumericEditFormatMask.Currency);
			}
			if (allowParentheses == TriState.True)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Returns the current formatInfo.
        /// </summary>
        /// <returns></returns>
        private NumberFormatInfo Culture
        {
            // Read fresh on every use, so a change of the application culture affects the next
            // parse or format.
            get 
            {
                return Application.CurrentCulture.NumberFormat;
            }
        }

		/// <summary>
		/// Text before the selection. OnKeyPress puts the typed character between this and
		/// SuffixText, so a selected range counts as replaced.
		/// </summary>
		private string PrefixText
		{
			get
			{
				if (this.SelectionStart == 0)
				{
					return "";
				}
				return Text.Substring(0, this.SelectionStart);
			}
		}

		/// <summary>
		/// Text after the end of the selection, or empty when the selection reaches the end.
		/// </summary>
		private string SuffixText
		{
			get
			{
				int selectionEnd = this.SelectionStart + this.SelectionLength;
				if (selectionEnd < Text.Length)
				{
					return Text.Substring(selectionEnd);
				}
				return "";
			}
		}

		/// <summary>
		/// Outside grid editing, the grid's editor gives up Up and Down. Everything else uses the
		/// default rules.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (!editingInGrid)
			{
				if (isGridEditor)
				{
					if (keyData == Keys.Up || keyData == Keys.Down)
					{
						return false;
					}
				}
				return base.IsInputKey(keyData);
			}
			// While editing in the grid, Enter, Escape, paging and vertical arrows go to the grid.
			// Left and Right go to the grid only when the caret sits at that edge with nothing
			// selected, so arrowing past the end of the text leaves the cell. Home and End stay in
			// the box.
			switch (keyData)
			{
				case Keys.Enter:
					return false;
				case Keys.Escape:
					return false;
				case Keys.Right:
					if (this.SelectionStart == Text.Length && this.SelectionLength == 0)
					{
						return false;
					}
					return base.IsInputKey(keyData);
				case Keys.Left:
					if (this.SelectionStart == 0 && this.SelectionLength == 0)
					{
						return false;
					}
					return base.IsInputKey(keyData);
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Up:
				case Keys.Down:
					return false;
				case Keys.End:
				case Keys.Home:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		/// <summary>
		/// Checks the text as it would be after the key. The character is rejected if the result
		/// has an invalid token, or if a digit group after the decimal separator exceeds
		/// CalculatedDecimalDigits. With 2 digits, typing 5 into "12.34" gives a "345" group and is
		/// refused.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				if (Char.IsControl(e.KeyChar))
				{
					if (e.KeyChar == Convert.ToChar(Keys.Back))
					{
						this.textHasBeenModified = true;
					}
				}
				else
				{
					// Backspace is only recorded as a modification here. Other control characters
					// pass unchecked.
					string prefix = PrefixText + e.KeyChar + SuffixText;
					ArrayList number = GetNumberArray(prefix);
					int caretPosition = this.SelectionStart;
					int charIndex = -1;
					int counter = 0;
					int position = 0;
					bool decimalFound = false;
					foreach (NumberGroup grp in number)
					{
						if (grp.category == NumberCategory.InvalidData)
						{
							e.Handled = true;
							return;
						}
						else if (grp.category == NumberCategory.DecimalSepator)
						{
							decimalFound = true;
						}
						else if (decimalFound && grp.category == NumberCategory.DigitGroup && grp.slot.Length > CalculatedDecimalDigits && CalculatedDecimalDigits != -1)
						{
							e.Handled = true;
							return;
						}
						// Finds the index of the token that starts where the new character sits.
						// The typed character is at the old SelectionStart in the candidate text.
						if (caretPosition == counter)
						{
							charIndex = position;
						}
						counter += grp.slot.Length;
						position++;
					}
					// Refuses a character that opens a new token right after an incomplete
					// multi-character symbol. The partial symbol can then only be completed, not
					// followed.
					if (charIndex > 0)
					{
						if (((NumberGroup)number[charIndex - 1]).lookAhead)
						{
							e.Handled = true;
						}
					}
					this.textHasBeenModified = true;
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
				if (e.KeyCode == Keys.Delete)
				{
					this.textHasBeenModified = true;
				}
			}
		}

		/// <summary>
		/// Replaces the whole text with the one character if valid and puts the caret after it. The
		/// modified flag is set first, so the text change is accepted without reverting.
		/// </summary>
		internal void WindowsBasedKeyPress(char c)
		{
			if (IsValidData("" + c))
			{
				this.textHasBeenModified = true;
                Text = "" + c;
				this.SelectionStart = Text.Length;
			}
		}

		internal bool Converting
		{
			get
			{
				return convertingOperation;
			}
			set
			{
				convertingOperation = value;
			}
		}

		internal bool EditingInGrid
		{
			get
			{
				return editingInGrid;
			}
			set
			{
				editingInGrid = value;
			}
		}

		/// <summary>
		/// When focus came with a mouse press, this press re-selects the whole text after the base
		/// handling. The press would otherwise leave only a caret where OnEnter had selected all.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (mouseIsDown)
			{
				mouseIsDown = false;
				SelectAll();
			}
		}

		/// <summary>
		/// In Value edit mode the raw, unformatted value is shown for editing, and an empty value
		/// shows nothing. The modified flag keeps this assignment from going through validation.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (Control.MouseButtons != MouseButtons.None)
			{
				mouseIsDown = true;
			}
			if (this.editMode == NumericEditMode.Value)
			{
				this.textHasBeenModified = true;
				if (valueObject == null || valueObject == DBNull.Value)
				{
                    Text = "";
				}
				else
				{
					Text = JNSCK.ToStringOrEmpty(this.Value);
				}
			}
			SelectAll();
		}

		/// <summary>
		/// On leaving, the text is parsed into Value and shown formatted again. If parsing fails,
		/// the value falls back by NullBehavior: DBNull for NoNulls, null for AllowNull, otherwise
		/// 0.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (!this.enableEvents)
			{
				return;
			}
			try
			{
                Value = ConvertString(Text);
				ShowFormattedDataValue();
			}
			catch
			{
				if (nullBehavior == NumericEditNullBehavior.NoNulls)
				{
					Value = DBNull.Value;
				}
				else if (NullBehavior == NumericEditNullBehavior.AllowNull)
				{
					Value = null;
				}
				else
				{
					Value = 0;
				}
			}
		}

		/// <summary>
		/// TextChanged is raised only for text that passes ValidateTextEntry. Reverted text does
		/// not raise it.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (this.ValidateTextEntry())
			{
				base.OnTextChanged(e);
			}
		}

		/// <summary>
		/// Programmatic text, meaning not flagged as modified and not from formatting, is checked
		/// and parsed into Value. On failure it is replaced by lastValidText with the flag raised,
		/// so that nested change is accepted. User or formatting text is accepted as is. For user
		/// text, ValueChanged is raised when its parse differs from the stored value.
		/// </summary>
		private bool ValidateTextEntry()
		{
			if (!this.textHasBeenModified && !formatDone)
			{
				if (!IsValidData(Text))
				{
					this.textHasBeenModified = true;
					Text = lastValidText;
					this.textHasBeenModified = false;
					return false;
				}
				else
				{
					try
					{
                        Value = ConvertString(Text);
						lastValidText = Text;
						return true;
					}
					catch
					{
						this.textHasBeenModified = true;
						Text = lastValidText;
						this.textHasBeenModified = false;
						return false;
					}
				}
			}
			else
			{
				// The stored value is not updated here. The Value getter parses Text again
				// whenever it is read.
				if (!formatDone)
				{
					try
					{
                        object newValue = ConvertString(Text);
						if (!object.Equals(newValue, valueObject))
						{
							OnValueChanged(EventArgs.Empty);
						}
					}
					catch
					{
					}
				}
				this.textHasBeenModified = false;
				lastValidText = Text;
				return true;
			}
		}

		/// <summary>
		/// Turns text into a boxed value of the current value type, and throws when the culture
		/// parse fails. Spaces are dropped and the other tokens are joined again. An InvalidData
		/// slot is kept, so it makes the parse fail.
		/// </summary>
		private object ConvertString(string valueString)
		{
			// Empty text under the third null behavior falls through: no tokens, so the string
			// becomes "0" and parses to zero.
			if (valueString == "")
			{
				if (convertingOperation)
				{
					return "";
				}
				if (nullBehavior == NumericEditNullBehavior.NoNulls)
				{
					return DBNull.Value;
				}
				else if (nullBehavior == NumericEditNullBehavior.AllowNull)
				{
					return null;
				}
			}
			ArrayList number = GetNumberArray(valueString);
			valueString = "";
			foreach (NumberGroup numberGroup in number)
			{
				if (numberGroup.category != NumericEdit.NumberCategory.Space)
				{
					valueString += numberGroup.slot;
				}
			}
			bool percentageFormat = false;
			NumberStyles formatMask;
			switch (this.formatMask)
			{
				case NumericEditFormatMask.Currency:
					formatMask = NumberStyles.Currency;
					break;
				// Percent text is parsed as a plain number after its first percent symbol is
				// removed, then divided by 100 for fractional types. "12.5%" gives 12.5, then
				// 0.125. Integral types are not divided.
				case NumericEditFormatMask.Percent:
					formatMask = NumberStyles.Number;
					int posPercent;
					posPercent = valueString.IndexOf(Culture.PercentSymbol);
					if (posPercent != -1) 
						valueString = valueString.Remove(posPercent,Culture.PercentSymbol.Length);
					percentageFormat = true;
					break;
				case NumericEditFormatMask.Number:
				default:
					formatMask = NumberStyles.Number;
					break;
			}
			// Negative values in parentheses, such as "(5)" for -5, are accepted only when
			// ConvertToParentheses allows them.
			if (ConvertToParentheses())
				formatMask |= NumberStyles.AllowParentheses;
			object nValue = (int)0;

			// Text made only of spaces, or of tokens that join to nothing, parses as zero.
			if (valueString.Length == 0)
				valueString = "0";

			// Parse failures and overflows, such as 300 for Byte, throw to the caller. Every
			// caller catches them.
			switch (valueType)
			{
				case NumericEditValueType.Byte:
					nValue = Byte.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.Decimal:
					nValue = Decimal.Parse(valueString, formatMask, Culture);
					if(percentageFormat)
						nValue = (decimal)nValue/ new decimal(100);
					break;
				case NumericEditValueType.Double:
					nValue = Double.Parse(valueString, formatMask, Culture);
					if (percentageFormat)
						nValue = (double)nValue/ 100;
					break;
				case NumericEditValueType.Int16:
					nValue = Int16.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.Int32:
					nValue = Int32.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.Int64:
					nValue = Int64.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.SByte:
					nValue = SByte.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.Single:
					nValue = Single.Parse(valueString, formatMask, Culture);
					if (percentageFormat)
						nValue = (float)nValue/ 100;
					break;
				case NumericEditValueType.UInt16:
					nValue = UInt16.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.UInt32:
					nValue = UInt32.Parse(valueString, formatMask, Culture);
					break;
				case NumericEditValueType.UInt64:
					nValue = UInt64.Parse(valueString, formatMask, Culture);
					break;
			}
			return nValue;
		}
		#endregion

		#region "Public properties"
		/// <summary>
		/// Gets or sets the numeric value.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		public object Value
		{
			// Parsing Text on every read also refreshes valueObject. Unparsable text yields the
			// value type's zero instead of an exception.
			get
			{
				try
				{
                    valueObject = ConvertString(Text);
				}
				catch
				{
                    valueObject = ConvertString("0");
				}
				return valueObject;
			}
			set
			{
				// null is allowed only under AllowNull, and DBNull only under NoNulls. Any other
				// pairing throws unless a conversion is in progress.
				if (!convertingOperation)
				{
					if (value == null)
					{
						if (nullBehavior != NumericEditNullBehavior.AllowNull)
						{
							throw new ArgumentNullException();
						}
					}
					else if (value == DBNull.Value)
					{
						if (nullBehavior != NumericEditNullBehavior.NoNulls)
						{
							throw new ArgumentNullException();
						}
					}					
				}
                
				if (value == DBNull.Value)
				{
					value = DBNull.Value;
				}
				else
				{
					// Strings go through the same parser as typed text. Other IConvertible values
					// are changed to the current value type and may throw on overflow.
					if (value is string)
					{
                        value = this.ConvertString((string)value);
					}
					else 
					{
						if (value is IConvertible)
						{
							value = Convert.ChangeType(value, this.ValueTypeCode);
						}
					}
				}

				// Only an actual change is stored, formatted into Text and reported through
				// ValueChanged.
				if (JNSCK.CompareValues(value, valueObject, null, true) != 0)
				{
                    valueObject = value;
					this.ShowFormattedDataValue();
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Reads the NumericEditValueType number directly as a TypeCode, so each value-type member
		/// must share its number with the matching TypeCode.
		/// </summary>
		private TypeCode ValueTypeCode
		{
			get
			{
				return (TypeCode)this.valueType;
			}
		}

		[DefaultValue(NumericEditValueType.Decimal)]
		public NumericEditValueType ValueType
		{
			get
			{
				return valueType;
			}
			set
			{
				if (!Enum.IsDefined(typeof(NumericEditValueType), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// The stored value is converted to the new type. If that fails, for example 300
				// for Byte, the value becomes 0. The text is always reformatted, because the
				// derived decimal count can change.
				if (value != valueType)
				{
					valueType = value;
					try
					{
						Value = valueObject;
					}
					catch
					{
						Value = 0;
					}
					ShowFormattedDataValue();
				}
			}
		}

		[DefaultValue(NumericEditFormatMask.Number)]
		public NumericEditFormatMask FormatMask
		{
			get
			{
				return formatMask;
			}
			// Reformats on every assignment, even when the mask is unchanged.
			set
			{
				if (!Enum.IsDefined(typeof(NumericEditFormatMask), value))
				{
					throw new InvalidEnumArgumentException();
				}
				{
                    formatMask = value;
				}
				ShowFormattedDataValue();
			}
		}

		[DefaultValue("")]
		public string FormatString
		{
			get
			{
				return formatString;
			}
			set
			{
				if (this.formatString != value)
				{
                    formatString = value;
					ShowFormattedDataValue();
				}
			}
		}
		#endregion

		#region "Internal functions"
		/// <summary>
		/// formatDone brackets the Text assignment so OnTextChanged accepts formatted output
		/// without validating it. Null and DBNull show as empty text.
		/// </summary>
		private void ShowFormattedDataValue()
		{
			formatDone = true;
			if (valueObject == null || valueObject == DBNull.Value)
			{
				Text = "";
			}
			else
			{
				// The standard format is built from the mask plus the derived digit count. For
				// example, Number with 2 digits gives "N2" and Percent gives "P2". General uses
				// "G" with no digit count. If formatting throws, the text falls back to the
				// value's plain string form.
				if (formatString == "")
				{
					string tempFormatString = "";

					switch (formatMask)
					{
						case NumericEditFormatMask.Currency:
							tempFormatString = "C";
							tempFormatString += CalculatedDecimalDigits;
							break;
						case NumericEditFormatMask.General:
							tempFormatString = "G";
							break;
						case NumericEditFormatMask.Number:
							tempFormatString = "N";
							tempFormatString += CalculatedDecimalDigits;
							break;
						case NumericEditFormatMask.Percent:
							tempFormatString = "P";
							tempFormatString += CalculatedDecimalDigits;
							break;
					}
                    try
                    {
                        Text = ((IFormattable)valueObject).ToString(tempFormatString, Culture);
                    }
                    catch
                    {
                        Text = JNSCK.ToStringOrEmpty(valueObject);
                    }
				}
				else
				{
					// A custom FormatString is used as given, with no fallback if formatting
					// throws.
					string formattedData = ((IFormattable)valueObject).ToString(formatString, Culture);
                    Text = formattedData;
				}
			}
			formatDone = false;
		}

		/// <summary>
		/// Same rules as OnKeyPress, with one more: a negative sign token is refused when
		/// negativeAllowed is false.
		/// </summary>
		private bool IsValidData(string prefix)
		{
			bool continueFalg = false;
			ArrayList number = GetNumberArray(prefix);
			foreach (NumberGroup group in number)
			{
				if (group.category == NumberCategory.InvalidData)
				{
					return false;
				}
				else if (group.category == NumberCategory.Sign && !this.negativeAllowed && group.slot == Culture.NegativeSign)
				{
					return false;
				}
				else if (group.category == NumberCategory.DecimalSepator)
				{
					continueFalg = true;
				}
				if (continueFalg && group.category == NumberCategory.DigitGroup && group.slot.Length > CalculatedDecimalDigits && CalculatedDecimalDigits != -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Splits text into tokens from left to right. Flags decide which kinds may come next. Each
		/// kind is tried in a fixed order, and the first match is used. The first character that
		/// fits nothing ends the scan with an InvalidData token. With "$", "," and "." as culture
		/// symbols, "(1,234.5)" under Currency gives "(", "1", ",", "234", ".", "5", ")".
		/// </summary>
		private ArrayList GetNumberArray(string prefix)
		{
			bool allowOpenParentheses = ConvertToParentheses();
			bool allowOpenParenVal = false;
			bool allowSign = true;
			bool allowCurrencySymbol = (formatMask == NumericEditFormatMask.Currency);
			bool allowDigit = true;
			bool allowGroupSeparator = false;
			bool allowDecimalSepator = (CalculatedDecimalDigits != 0);
			bool allowPercentSymbol = (this.formatMask == NumericEditFormatMask.Percent);
			bool digitFound = false;
			bool decSepFound = false;

			ArrayList currentNumber = new ArrayList();

			// An opening parenthesis is allowed only before any other token, and it rules out a
			// sign.
			for (int i = 0; i < prefix.Length; )
			{
				NumberGroup numGrp = null;
				if (allowOpenParentheses)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.OpenParentheses);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						allowOpenParentheses = false;
						allowOpenParenVal = true;
						allowSign = false;
						currentNumber.Add(numGrp);
						continue;
					}
				}
				// One sign is allowed, before or after the digits. A trailing sign ends digit
				// input: in "12-3" the "3" becomes InvalidData.
				if (allowSign)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.Sign);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						allowSign = false;
						currentNumber.Add(numGrp);
						{
							allowDigit = !digitFound;
						}
						allowOpenParentheses = false;
                        allowPercentSymbol = allowPercentSymbol && allowDigit;
						continue;
					}
				}                
				if (allowCurrencySymbol)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.CurrencySymbol);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						allowCurrencySymbol = false;
						currentNumber.Add(numGrp);
						allowDigit = !digitFound;
						continue;
					}
				}
				// Group separators may follow a digit group only before the decimal separator, and
				// never under General.
				if (allowDigit)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.DigitGroup);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						digitFound = true;
						currentNumber.Add(numGrp);
						allowGroupSeparator = (!decSepFound && formatMask != NumericEditFormatMask.General);
						continue;
					}
				}
				// Taken at most once, and never when the decimal count is 0, such as for integral
				// types.
				if (allowDecimalSepator)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.DecimalSepator);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						allowGroupSeparator = false;
						allowDecimalSepator = false;
						decSepFound = true;
						currentNumber.Add(numGrp);
						continue;
					}
				}
				if (allowGroupSeparator)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.GroupSeparator);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						currentNumber.Add(numGrp);
						continue;
					}
				}
				// A closing parenthesis needs a prior opening one and ends the number. No more
				// digits, separators or percent symbol may follow.
				if (allowOpenParenVal)
				{
					numGrp = IsValidSlot(prefix, i, NumberCategory.CloseParentheses);
					if (numGrp != null)
					{
						i += numGrp.slot.Length;
						allowOpenParentheses = false;
						allowOpenParenVal = false;
						allowDecimalSepator = false;
						allowGroupSeparator = false;
						allowDigit = false;
                        allowPercentSymbol = false;
						currentNumber.Add(numGrp);
						continue;
					}
				}
                // One percent symbol, only under the Percent mask. After digits it ends digit and
                // separator input; before any digit, the number may still follow.
                if (allowPercentSymbol)
                {
                    numGrp = IsValidSlot(prefix, i, NumberCategory.PercentSymbol);
                    if (numGrp != null)
                    {
                        i += numGrp.slot.Length;
                        allowDigit = !digitFound;
                        allowPercentSymbol = false;
                        allowDecimalSepator = !digitFound;
                        allowGroupSeparator = (!digitFound && formatMask!=NumericEditFormatMask.General);
                        currentNumber.Add(numGrp);
                        continue;
                    }
                }

				// Whitespace is allowed anywhere. After digits, a space ends digit input, so "1 2"
				// stops at the "2".
				numGrp = IsValidSlot(prefix, i, NumberCategory.Space);
				if (numGrp != null)
				{
					i+=numGrp.slot.Length;
					currentNumber.Add(numGrp);
                    allowDigit = !digitFound;
				}
				else
				{
					currentNumber.Add(new NumberGroup(NumberCategory.InvalidData, prefix.Substring(i)));
					break;
				}
			}
			return currentNumber;
		}

		/// <summary>
		/// Returns the token of the given kind at index, or null. For multi-character symbols, a
		/// match on only a leading part returns that part with lookAhead set. For example, a
		/// two-character symbol whose first character is at index returns that one character.
		/// </summary>
		private NumberGroup IsValidSlot(string prefix, int index, NumberCategory cat)
		{
			if (prefix.Length == 0)
			{
				return null;
			}
			string prefix2 = prefix.Substring(index);
			switch (cat)
			{
				case NumberCategory.OpenParentheses:
					if (prefix2.StartsWith("("))
					{
						return new NumberGroup(cat, "(");
					}
					return null;
				case NumberCategory.CloseParentheses:
					if (prefix2.StartsWith(")"))
					{
						return new NumberGroup(cat, ")");
					}
					return null;
				case NumberCategory.CurrencySymbol:
					string currencySymbol = Culture.CurrencySymbol;
					if (prefix2.StartsWith(currencySymbol))
					{
						return new NumberGroup(NumberCategory.CurrencySymbol, Culture.CurrencySymbol);
					}
					else
					{
						for (int i = currencySymbol.Length - 1; i > 0; i--)
						{
							if (prefix2.StartsWith(currencySymbol.Substring(0, i)))
							{
								NumberGroup nGroup = new NumberGroup(cat, currencySymbol.Substring(0, i));
								nGroup.lookAhead = true;
								return nGroup;
							}
						}
					}

					return null;
				case NumberCategory.DecimalSepator:
					string decimalSeparator = GetDecimalSeparator();
					if (prefix2.StartsWith(decimalSeparator))
					{
						return new NumberGroup(NumberCategory.DecimalSepator, decimalSeparator);
					}
					else
					{
						for (int i = decimalSeparator.Length - 1; i > 0; i--)
						{
							if (prefix2.StartsWith(decimalSeparator.Substring(0, i)))
							{
								NumberGroup nGroup = new NumberGroup(cat, decimalSeparator.Substring(0, i));
								nGroup.lookAhead = true;
								return nGroup;
							}
						}
					}
					return null;
				case NumberCategory.GroupSeparator:
					string groupSeparator = GetGroupSeparator();
					if (prefix2.StartsWith(groupSeparator))
					{
						return new NumberGroup(NumberCategory.GroupSeparator, groupSeparator);
					}
					else
					{
						for (int i = groupSeparator.Length - 1; i > 0; i--)
						{
							if (prefix2.StartsWith(groupSeparator.Substring(0, i)))
							{
								NumberGroup nGroup = new NumberGroup(cat, groupSeparator.Substring(0, i));
								nGroup.lookAhead = true;
								return nGroup;
							}
						}
					}

					return null;
				// The positive sign is tried first, then the negative. Either yields a Sign token.
				case NumberCategory.Sign:
					string positiveSign = Culture.PositiveSign;
					if (prefix2.StartsWith(positiveSign))
					{
						return new NumberGroup(NumberCategory.Sign, positiveSign);
					}
					else
					{
						for (int i = positiveSign.Length - 1; i > 0; i--)
						{
							if (prefix2.StartsWith(positiveSign.Substring(0, i)))
							{
								NumberGroup nGroup = new NumberGroup(cat, positiveSign.Substring(0, i));
								nGroup.lookAhead = true;
								return nGroup;
							}
						}
					}
					positiveSign = Culture.NegativeSign;
					if (prefix2.StartsWith(positiveSign))
					{
						return new NumberGroup(NumberCategory.Sign, positiveSign);
					}
					else
					{
						for (int i = positiveSign.Length - 1; i > 0; i--)
						{
							if (prefix2.StartsWith(positiveSign.Substring(0, i)))
							{
								NumberGroup nGroup = new NumberGroup(cat, positiveSign.Substring(0, i));
								nGroup.lookAhead = true;
								return nGroup;
							}
						}
					}
					return null;
                case NumberCategory.PercentSymbol:
                    string percentSymbol = Culture.PercentSymbol;
                    if (prefix2.StartsWith(percentSymbol))
                    {
                        return new NumberGroup(NumberCategory.PercentSymbol, percentSymbol);
                    }
                    else
                    {
                        for (int i = percentSymbol.Length - 1; i > 0; i--)
                        {
                            if (prefix2.StartsWith(percentSymbol.Substring(0, i)))
                            {
                                NumberGroup nGroup = new NumberGroup(cat, percentSymbol.Substring(0, i));
                                nGroup.lookAhead = true;
                                return nGroup;
                            }
                        }
                    }
                    return null;
				case NumberCategory.Space:
					if (Char.IsWhiteSpace(prefix[index]))
					{
						return new NumberGroup(NumberCategory.Space, "" + prefix[index]);
					}
					else
					{
						return null;
					}
				// Digit groups take the longest run of characters that Char.IsDigit accepts,
				// starting at index.
				default:
					int i2 = 0;
					string number = "";
					while (Char.IsDigit(prefix2[i2]))
					{
						number += prefix2[i2];
						i2++;
						if (i2 >= prefix2.Length)
						{
							break;
						}
					}
					if (number.Length > 0)
					{
						return new NumberGroup(NumberCategory.DigitGroup, number);
					}
					return null;
			}
		}


		#region "Helper Functions"
        /// <summary>
        /// The Currency mask uses the culture's currency separators. Every other mask, Percent
        /// included, uses the number separators.
        /// </summary>
        private string GetDecimalSeparator()
        {
            if (formatMask == NumericEditFormatMask.Currency)
                return Culture.CurrencyDecimalSeparator;
            else
                return Culture.NumberDecimalSeparator;
        }

        private string GetGroupSeparator()
        {
            if (formatMask == NumericEditFormatMask.Currency)
                return Culture.CurrencyGroupSeparator;
            else
                return Culture.NumberGroupSeparator;
        }
		#endregion

		#endregion
	}
}
