using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <exclude />
	[ToolboxItem(false)]
    [LicenseProvider(typeof(GridEXLicenseProvider))]
    public class MaskEdit : TextBox
	{
	    internal static MaskEdit _textBoxMask;
		struct MaskTokens
		{
			internal bool Required;
			internal string mString;
			internal bool Letter;
			internal bool Digit;
			internal bool Space;
			internal bool Symbol;
			internal bool AnyChar;
			internal bool Literal;
		}

		#region Member Variables

		#region GridEXLicenseProvider
        private static readonly object licenseContextKey = new object();
        private GridEXLicenseProvider.bk licenseUsageMode;
		#endregion

		// maps the mask characters to their token kind
		private static Hashtable m_maskCharacters;

		// windows messages handled for the clipboard
		private const int WM_CUT = 0x0300;
		private const int WM_COPY = 0x0301;
		private const int WM_PASTE = 0x0302;

		// stores whether this instance supports data type validation
		private bool m_blnNumeric = false;

		// stores the mask that defines what is allowed to be entered
		private string m_strMask = "";

		// intrnal state variables
		private bool m_blnIsMaskStored, m_blnBypassTextChanged = true;
		internal bool m_blnPassOnTextboxKeysToParent = false;
		internal bool m_blnPassOnNavigationKeys;
		private bool m_blnFillForward = true, m_blnSettingTextProg, m_blnPassArrowKeysToParent;
		private bool m_blnInSetText = false, m_blnSuppressTextChanged;

		private MaskTokens[] m_tokens= new MaskTokens[0];
		
		// stores the prompt character used when displaying a masked edit
		private char m_chPromptCharacter = '_';
		
		// stores whether only the entered values in the mask are returned
		private bool m_blnIncludeLiterals = true;
		
		// These are set to true when editing in a GridEX datacell
		internal bool m_dataCellEditing = false;
		internal bool Deleting = false;
		
		// stores the key pressed
		private int m_KeyPressed = 0;

		#endregion

		#region Events

		internal event EventHandler KeyPressed;
		internal event EventHandler ReturnPressed;
		internal event EventHandler EscapePressed;

		#endregion

		#region Construction

		/// <summary>
		/// Formats the given value with the given mask
		/// </summary>
		internal static string FormatText(object value, string mask)
		{
			if (mask == null || mask.Length == 0)
			{
				return string.Concat("", value);
			}

			if (_textBoxMask == null)
			{
				_textBoxMask = new MaskEdit(false);
			}

			_textBoxMask.Text = "";
			_textBoxMask.Mask = mask;
			_textBoxMask.Text = string.Concat("", value);
			return _textBoxMask.RemoveMask(false);
		}

		public MaskEdit()
		{
			SetStyle(ControlStyles.CacheText, true);
			ValidateLicense();
			AcceptsTab = false;
		}

		internal MaskEdit(bool checkLicense)
		{
			if (checkLicense)
			{
				ValidateLicense();
			}
		}

		internal void RecreateEditHandle()
		{
			RecreateHandle();
		}

		private void ValidateLicense()
		{
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				lock (typeof(LicenseManager))
				{
					LicenseContext previousContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new JNSDD();
						LicenseManager.LockContext(licenseContextKey);
						licenseUsageMode = (GridEXLicenseProvider.bk)LicenseManager.Validate(typeof(MaskEdit), this);
					}
					finally
					{
						LicenseManager.UnlockContext(licenseContextKey);
						LicenseManager.CurrentContext = previousContext;
					}
				}
			}
			else
			{
				licenseUsageMode = (GridEXLicenseProvider.bk)LicenseManager.Validate(typeof(MaskEdit), this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && licenseUsageMode != null)
			{
				licenseUsageMode.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		
		#region Protected Events

		protected override void OnTextAlignChanged(EventArgs e)
		{
			RecreateHandle();
			base.OnTextAlignChanged (e);
		}

		#region ProcessDialogKey

		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			if (this.m_blnPassOnTextboxKeysToParent)
			{
				if (keyData == Keys.Enter) 
				{
					this.OnReturnKey(EventArgs.Empty);

					return true;
				} 
				else if (keyData == Keys.Escape) 
				{
					this.OnEscapeKey(EventArgs.Empty);
					
					return true;
				}
			}

			if (keyData == (Keys.Control | Keys.Tab))
			{
				GridEX grid = ParentGrid;
				if (grid != null)
				{
					grid.U();
					return true;
				}
			}

			return base.ProcessDialogKey (keyData);
		}

		private GridEX ParentGrid
		{
			get
			{
				Control parent = JNSBA.b(this);
				while (parent != null && !(parent is GridEX))
					parent = JNSBA.b(parent);
				return parent as GridEX;
			}
		}

		#endregion
		
		protected override void OnEnter(System.EventArgs e)
		{
			// Check if it's the grid - in which case we don't want SelectAll
			if (!IsDataCellCaller)
				SelectAll();
			base.OnEnter (e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if (m_blnIsMaskStored == true && !IsDataCellCaller)
			{
				m_blnBypassTextChanged = false;
				m_blnSettingTextProg = true;

				int iStart = SelectionStart;
				int iLength = SelectionLength;

				// show the prompt characters while editing
				SetText(RemoveMask(true));

				if (iStart >= 0 && iLength <= base.Text.Length - iStart)
				{
					UpdateSelectionStart(iStart, iLength);
				}

				m_blnSettingTextProg = false;
				m_blnBypassTextChanged = true;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if (m_blnIsMaskStored == true && !IsDataCellCaller)
			{
				m_blnBypassTextChanged = false;

				// hide the prompt characters
				SetText(RemoveMask(false));

				m_blnBypassTextChanged = true;
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
					if (!IsDataCellCaller)
					{
						return base.IsInputKey(keyData);
					}
					break;
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Up:
				case Keys.Down:
					if (!IsDataCellCaller && !m_blnPassOnNavigationKeys)
					{
						return base.IsInputKey(keyData);
					}
					break;
			}

			switch (keyData)
			{
				case Keys.Enter:
					return false;
				case Keys.Escape:
					return false;
				case Keys.Right:
					if (PassArrowKeysToParent)
					{
						return false;
					}
					if (RightToLeft == RightToLeft.Yes)
					{
						if (SelectionStart == 0 && SelectionLength == 0)
						{
							return false;
						}
					}
					else if (SelectionStart == base.Text.Length && SelectionLength == 0)
					{
						return false;
					}
					return base.IsInputKey(keyData);
				case Keys.Left:
					if (PassArrowKeysToParent)
					{
						return false;
					}
					if (RightToLeft == RightToLeft.Yes)
					{
						if (SelectionStart == base.Text.Length && SelectionLength == 0)
						{
							return false;
						}
					}
					else if (SelectionStart == 0 && SelectionLength == 0)
					{
						return false;
					}
					return base.IsInputKey(keyData);
				case Keys.Up:
				case Keys.Down:
					if (PassArrowKeysToParent || !Multiline)
					{
						return false;
					}
					return base.IsInputKey(keyData);
				case Keys.PageUp:
				case Keys.PageDown:
					return false;
				case Keys.End:
				case Keys.Home:
					if (PassArrowKeysToParent)
					{
						return false;
					}
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}


		#region WndProc

		/// <exclude />
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			switch (m.Msg) 
			{
				// handle paste
				case WM_PASTE: 
					PasteMask();
					break;
				// handle cut
				case WM_CUT:
					if (!CutMask())
					{
						base.WndProc(ref m);
					}
					break;
				// handle copy
				case WM_COPY:
					if (m_blnIsMaskStored)
					{
						if (CopyMask())
						{
							break;
						}
						if (m_blnIncludeLiterals) 
						{
							Clipboard.SetDataObject(RemoveMask(false));
						} 
						else 
						{
							Clipboard.SetDataObject(UnmaskedText);
						}
					}
					else
					{
						base.WndProc(ref m);
					}
					break;
				default:
					base.WndProc (ref m);
					break;	
				
			}
		}

		#endregion

		#endregion

		#region Properties
		
		/// <exclude />
		[DefaultValue(false)]
		public bool Numeric
		{
			get	{ return m_blnNumeric; }
			set	
			{ 
				if (m_blnNumeric != value)
				{
					m_blnNumeric = value;
				}
			}
			
		}
		/// <exclude />
		[Editor(typeof(Janus.Windows.GridEX.Design.InputMaskEditor), typeof(UITypeEditor))]
		[LocalizableAttribute(true), DefaultValue("")]
		public string Mask
		{
			get	{ return m_strMask; }
			set	
			{ 
				if (value != m_strMask)
				{	
					// Stores the original value
					string strOriginal;

					if (m_blnIsMaskStored == true) 
					{
						strOriginal = Text;
					} 
					else 
					{
						strOriginal = base.Text;
					}
					
					m_strMask = value;
					// parse the mask and store delimiters
					ParseMask();

					
					// Fit unedited text into the new mask
					
					if (m_blnIsMaskStored == true)
					{
						if (ValidText(strOriginal, false) == false)
						{
							ClearArea(0, m_tokens.Length);
						}
						
						SetText(RemoveMask(Focused));
					}
					else
					{
						Text = strOriginal;
					}
				}						
			}		
		}

		/// <exclude />
		public override string Text
		{
			set
			{
				// Check if a TextChanged event has to be raised
				bool textChanged = value != this.GetFormattedText();

				m_blnSettingTextProg = true;

				if (m_tokens != null && m_tokens.Length > 0)
				{
					ClearArea(0, m_tokens.Length);
					m_blnIsMaskStored = true;
				}
				
				if (m_blnIsMaskStored == true)
				{
					// check for an empty value
					if (value == null || value == "")
					{
						//clear the mask
						ClearArea(0, m_tokens.Length);
						SetText(RemoveMask(Focused));
					}
						//If text entered is valid character, collapse the mask
					else if (ValidText(value, true))
					{
						SetText(RemoveMask(Focused));
					}
					else 
					{
						m_blnIsMaskStored = false;
						SetText(value);
					}
				}
				else 
				{
					// check for an empty value
					if (value == null || value == "")
					{
						if (m_strMask != null && m_strMask.Length > 0)
						{
							//clear the mask
							ClearArea(0, m_tokens.Length);			
							
							//If text entered is valid character, collapse the mask
							m_blnIsMaskStored = true;
							SetText(RemoveMask(Focused));
						}
						else
						{
							SetText(value);
						}
					}
					else
					{
						SetText(value);
					}
				}

				m_blnSettingTextProg = false;
				this.Modified = false;
                if (textChanged)
                {
                    base.OnTextChanged(EventArgs.Empty);
                }
			}
		}

		/// <exclude />
		[DefaultValue('_')]
		public char PromptChar 
		{
			get	{ return m_chPromptCharacter; }
			set	
			{ 
				if (value != m_chPromptCharacter)
				{
					m_chPromptCharacter = value;
				}
			}
		}

		/// <exclude />
		[DefaultValue(true)]
		public bool IncludeLiterals 
		{
			get	{ return m_blnIncludeLiterals; }
			set	
			{ 
				if (value != m_blnIncludeLiterals)
				{
					m_blnIncludeLiterals = value;
				}
				
			}
		}
		internal string GetFormattedText()
		{
			if (m_blnIsMaskStored == true)
			{
				// stores if the text entered is empty
				bool blnEmpty = true;

				StringBuilder strBuilder = new StringBuilder(m_tokens.Length);
				// step through each character
				for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
				{
					if ((m_tokens[iPosition].mString != null) && (m_tokens[iPosition].mString.Length > 0))
					{
						// only add if delimiters are added or the character is not a delimiter
						if ((m_blnIncludeLiterals == true) || (m_tokens[iPosition].Literal == false))
						{
							strBuilder.Append(m_tokens[iPosition].mString);

							// valid text has been entered
							if (m_tokens[iPosition].Literal == false)
							{
								blnEmpty = false;
							}
						}
					}
				}

				if (blnEmpty == true)
				{
					return "";
				}
				else
				{
					switch (CharacterCasing)
					{
						case CharacterCasing.Upper:
						return strBuilder.ToString().ToUpper();
						
						case CharacterCasing.Lower:
						return strBuilder.ToString().ToLower();
						
						default:
						return strBuilder.ToString();
					}
				}

			}
			else
			{
				return base.Text;
			}
		}

		/// <exclude />
		[Browsable(false)]
		public string UnmaskedText
		{
			get
			{
				if (m_blnIsMaskStored == true)
				{
					StringBuilder strBuilder = new StringBuilder(m_tokens.Length);

					// step through each character
					for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
					{
						if ((m_tokens[iPosition].mString != null) && (m_tokens[iPosition].mString.Length > 0))
						{

							// only add non fixed characters
							if (m_tokens[iPosition].Literal == false)
							{
								strBuilder.Append(m_tokens[iPosition].mString);
							}
						}
					}

					return strBuilder.ToString();
				}
				else
				{
					return base.Text;
				}
			}
		}

		/// <summary>
		/// Returns the currently selected text in the edit box. This property behaves the same as is documented in the MSDN help.
		/// </summary>
		/// <value>The selected text within the control.</value>
		public string SelectedText
		{
			get
			{
				int start = this.SelectionStart;
				int length = this.SelectionLength;
				if(length < 0)
				{
					start += length;
					length *= -1;
				}
				if(length == 0)
					return string.Empty;
				if(start >= this.Text.Length)
					return string.Empty;
				return this.Text.Substring(start, length);
			}
			set	{ base.SelectedText = value; }
		}

		internal bool PassArrowKeysToParent
		{
			get { return m_blnPassArrowKeysToParent; }
			set { m_blnPassArrowKeysToParent = value; }
		}

		/// <summary>
		/// Returns whether the control is hosted in a grid cell
		/// </summary>
		private bool IsDataCellCaller
		{
			get
			{
				for (Control parent = JNSBA.b(this); parent != null; parent = JNSBA.b(parent))
				{
					if (parent is JNSAE)
					{
						return true;
					}
				}
				return false;
			}
		}

		#endregion

		#region Operations
		
		#region IsTextValid
		/// <summary>
		/// Returns whether the value currently entered as a valid value for the given mask
		/// </summary>
		/// <returns>True if value is valid, false otherwise</returns>
		public bool IsTextValid()
		{
			// if the mask is not empty, need to validate
			if (m_strMask.Length > 0)
			{
				if (m_blnIsMaskStored == true)
				{
					bool blnIncludeLiterals = IncludeLiterals;
					IncludeLiterals = false;
								
					string strValue = UnmaskedText;
					IncludeLiterals = blnIncludeLiterals;
							
					// an empty field is also ok
					if (strValue.Length == 0) 
					{
						return true;
					}
					else 
					{
						//Check if valid text entered
						return IncompleteFixedPatternCheck(true);
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
		#endregion

		#region PROTECTED FUNCTIONS

		/// <summary>
		/// Returns whether the operating system is Windows NT 4 or older
		/// </summary>
		private bool IsWindowsNT4()
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return false;
			}
			if (Environment.OSVersion.Version.Major > 4)
			{
				return false;
			}
			return true;
		}

		#region ParseMask

		/// <summary>
		/// Parses the token string for the validation routine to use
		/// </summary>
		private void ParseMask()
		{
            if (m_maskCharacters == null)
            {
                Hashtable maskCharacters = new Hashtable(30, .5f);
                maskCharacters.Add(global::b.a("ᒊ"), 0);
                maskCharacters.Add(global::b.a("ᒙ"), 1);
                maskCharacters.Add(global::b.a("ᒢ"), 2);
                maskCharacters.Add(global::b.a("ᒌ"), 3);
                maskCharacters.Add(global::b.a("ᒵ"), 4);
                maskCharacters.Add(global::b.a("ᒨ"), 5);
                maskCharacters.Add(global::b.a("ᒪ"), 6);
                maskCharacters.Add(global::b.a("ᓊ"), 7);
                maskCharacters.Add(global::b.a("ᒏ"), 8);
                maskCharacters.Add(global::b.a("ᒬ"), 9);
                maskCharacters.Add(global::b.a("ᒗ"), 10);
                maskCharacters.Add(global::b.a("ᒕ"), 11);
                maskCharacters.Add(global::b.a("ᒣ"), 12);
                maskCharacters.Add(global::b.a("ᒘ"), 13);
                m_maskCharacters = maskCharacters;
            }

			if (m_strMask.Length > 0)
			{
				bool flag = false;
				m_blnFillForward = true;
				m_blnIsMaskStored = true;
				int count2 = 0;
				for (int i = 0; i < this.m_strMask.Length; i++)
				{
					string strMask = this.m_strMask.Substring(i, 1);
					if (!flag)
					{
						if (strMask == "\\")
						{
							flag = true;
						}
						else if (strMask != global::b.a("ᒊ"))
						{
							count2++;
						}
					}
					else
					{
						count2++;
						flag = false;
					}
				}
				flag = false;
				this.m_tokens = new MaskTokens[count2];
				int num3 = 0;
				for (int i = 0; i < this.m_strMask.Length; i++)
				{
					string strMask = this.m_strMask.Substring(i, 1);
					if (!flag)
					{
						if (strMask == "\\")
						{
							flag = true;
						}
						else
						{
							object maskCharacter = m_maskCharacters[strMask];
							switch (maskCharacter == null ? -1 : (int)maskCharacter)
							{
								case 0:
									this.m_blnFillForward = false; 
									continue;
								case 1:
									this.m_tokens[num3].Required = true;
									this.m_tokens[num3].Digit = true;
									break;
								case 2:
									this.m_tokens[num3].Digit = true;
									this.m_tokens[num3].Symbol = true;
									this.m_tokens[num3].Space = true;
									break;
								case 3:
									this.m_tokens[num3].Digit = true;
									this.m_tokens[num3].Symbol = true;
									this.m_tokens[num3].Space = true;
									break;
								case 4:
									this.m_tokens[num3].Required = true;
									this.m_tokens[num3].Letter = true;
									break;
								case 5:
									this.m_tokens[num3].Letter = true;
									break;
								case 6:
									this.m_tokens[num3].Required = true;
									this.m_tokens[num3].Digit = true;
									this.m_tokens[num3].Letter = true;
									break;
								case 7:
									this.m_tokens[num3].Digit = true;
									this.m_tokens[num3].Letter = true;
									break;
								case 8:
									this.m_tokens[num3].Required = true;
									this.m_tokens[num3].AnyChar = true;
									break;
								case 9:
									this.m_tokens[num3].AnyChar = true;
									break;
								case 10:
									this.m_tokens[num3].Literal = true;
									this.m_tokens[num3].mString = Janus.Windows.GridEX.Internal.JNSBA.a().NumberFormat.NumberDecimalSeparator;
									break;
								case 11:
									this.m_tokens[num3].Literal = true;
									this.m_tokens[num3].mString = Janus.Windows.GridEX.Internal.JNSBA.a().NumberFormat.NumberGroupSeparator;
									break;
								case 12:
									this.m_tokens[num3].Literal = true;
									this.m_tokens[num3].mString = Janus.Windows.GridEX.Internal.JNSBA.a().DateTimeFormat.TimeSeparator;
									break;
								case 13:
									this.m_tokens[num3].Literal = true;
									this.m_tokens[num3].mString = Janus.Windows.GridEX.Internal.JNSBA.a().DateTimeFormat.DateSeparator;
									break;
								default:
									this.m_tokens[num3].Literal = true;
									this.m_tokens[num3].mString = strMask;
									break;
							}
							num3++;
						}
					}
					else
					{
						this.m_tokens[num3].Literal = true;
						this.m_tokens[num3].mString = strMask;
						num3++;
						flag = false;
					}
				}
			}
			else
			{
				m_blnIsMaskStored = false;
				this.m_tokens = new MaskTokens[0];
			}
		}

		#endregion

		/// <summary>
		/// Builds the displayed text from the stored characters
		/// </summary>
		/// <param name="blnShowPrompt">True to show the prompt character in empty positions, false to show a space</param>
		/// <returns>The text to display</returns>
		private string RemoveMask(bool blnShowPrompt)
		{
			if (m_blnIsMaskStored == true)
			{
				char chPrompt = m_chPromptCharacter;
				if (!blnShowPrompt)
				{
					chPrompt = ' ';
				}

				StringBuilder strBuilder = new StringBuilder(m_tokens.Length);
				for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
				{
					if ((m_tokens[iPosition].mString == null) || (m_tokens[iPosition].mString.Length == 0))
					{
						strBuilder.Append(chPrompt);
					}
					else
					{
						strBuilder.Append(m_tokens[iPosition].mString);
					}
				}
				return strBuilder.ToString();
			}
			else
			{
				return base.Text;
			}
		}

		/// <summary>
		/// finds the next position that is not a literal
		/// </summary>
		/// <param name="iPosition">The position to start after</param>
		/// <returns>The next editable position</returns>
		private int FindNextEditingLocation(int iPosition)
		{
			iPosition++;
			while (iPosition < m_tokens.Length && m_tokens[iPosition].Literal)
			{
				iPosition++;
			}
			return iPosition;
		}

		#region AddCharAt

		/// <summary>
		/// attempts to add a character at the given position
		/// </summary>
		/// <param name="iPosition">The position to insert the character</param>
		/// <param name="chInsertChar">The character to add</param>
		/// <returns>True if succeeded, false otherwise</returns>
		private bool AddCharAt(int iPosition, char chInsertChar) 
		{

			if (m_blnIsMaskStored == true)
			{
				
				// see if we are within bounds
				if ((iPosition >= 0) && (iPosition < m_tokens.Length))
				{

					// ignore fixed characters
					if (m_tokens[iPosition].Literal == true)
					{
						// look ahead one character and insert there if possible
						return AddCharAt(FindNextEditingLocation(iPosition), chInsertChar);
					}
					else
					{
						// try to validate it first
						if (ValidateChar(iPosition, chInsertChar, false) == true)
						{
							string strExtra = chInsertChar.ToString(JNSBA.a());
							
							switch (CharacterCasing)
							{
								case CharacterCasing.Lower:
								strExtra = strExtra.ToLower(JNSBA.a());
								break;
								
								case CharacterCasing.Upper:
									strExtra = strExtra.ToUpper(JNSBA.a());
								break;
							}
							
							m_tokens[iPosition].mString = strExtra;
							return true;
						}
						else
						{
							return false;
						}
					}
				}
				else
				{
					// exceeding bounds, cannot add
					return false;
				}
			}
			else
			{
				return false; 
			}
		
		}
		#endregion

		#region ClearPosition

		/// <summary>
		/// clears the memory at the given position
		/// </summary>
		/// <param name="iPosition">The position to clear</param>
		private void ClearPosition(int iPosition)
		{
			if ((m_blnIsMaskStored == true) && (iPosition >= 0) && (iPosition < m_tokens.Length))
			{
				if (m_tokens[iPosition].Literal == false)
				{
					// clear it
					m_tokens[iPosition].mString = "";
				}
			}
		}
		#endregion

		#region ClearArea

		/// <summary>
		/// clears the memory at the given positions (inclusive)
		/// </summary>
		/// <param name="iStart">The start position to clear</param>
		/// <param name="iLength">The count of positions to clear</param>
		private void ClearArea(int iStart, int iLength)
		{
			// just in case
			if (iLength <= 0)
			{
				iLength = 1;
			}
			
			// clear them
			for (int iPosition = iStart; iPosition < (iStart + iLength); iPosition++)
			{
				ClearPosition(iPosition);
			}
		}
		#endregion

		#region ValidateChar

		/// <summary>
		/// determines whether or not the character entered is the proper type
		/// given the mask rules
		/// </summary>
		/// <param name="iPosition">The position to validate the character against</param>
		/// <param name="chAdd">The character being added (the character in question)</param>
		/// <param name="blnDelimitersLetters">Not used</param>
		/// <returns>True if valid, false otherwise</returns>
		private bool ValidateChar(int iPosition, char chAdd, bool blnDelimitersLetters)
		{
			// any character is always valid
			if (m_tokens[iPosition].AnyChar == true)
			{
				return true;
			}
			else
			{
				// digit
				if (m_tokens[iPosition].Digit == true)
				{
					if (char.GetUnicodeCategory(chAdd) == UnicodeCategory.DecimalDigitNumber)
					{
						return true;
					}
				}

				// alphabetic
				if (m_tokens[iPosition].Letter == true)
				{
					if ((char.GetUnicodeCategory(chAdd) == UnicodeCategory.LowercaseLetter) ||
						(char.GetUnicodeCategory(chAdd) == UnicodeCategory.UppercaseLetter))
					{
						return true;
					}
				}
				
				// space
				if (m_tokens[iPosition].Space == true)
				{
					if (char.GetUnicodeCategory(chAdd) == UnicodeCategory.SpaceSeparator)
					{
						return true;
					}
				}

				// function symbol
				if (m_tokens[iPosition].Symbol == true)
				{
					if ((chAdd.ToString(Janus.Windows.GridEX.Internal.JNSBA.a()) == "-") ||
						(chAdd.ToString(Janus.Windows.GridEX.Internal.JNSBA.a()) == "/"))
					{
						return true;
					}
				}

				return false;
			}
		}
		#endregion

		#region validate

		#region ValidText

		/// <summary>
		/// validates the entered text given a complete replace
		/// </summary>
		/// <param name="strIn">The new entered text</param>
		/// <param name="blnAddToFixedPattern">Add ambigious parts of the mask, parts that could contain nemerical data or text</param>
		/// <returns>True if valid, false otherwise</returns>
		private bool ValidText(string strIn, bool blnAddToFixedPattern)
		{
			return (ValidateForward(strIn, blnAddToFixedPattern) || ValidateBackward(strIn, blnAddToFixedPattern));
		}

		#region ValidateForward

		/// <summary>
		/// tries to insert the text, matching the literals of the mask
		/// </summary>
		/// <param name="strIn">The text to insert</param>
		/// <param name="blnAddToFixedPattern">Add ambigious parts of the mask, parts that could contain nemerical data or text</param>
		/// <returns>True if succeeded, false otherwise</returns>
		private bool ValidateForward(string strIn, bool blnAddToFixedPattern)
		{
			// see if the text is too long
			if (strIn.Length > m_tokens.Length)
			{
				return false;
			}

			// make sure it is clear first
			ClearArea(0, m_tokens.Length);

			int iCount = 0;

			// going forwards
			if (m_blnFillForward == true)
			{
				// step through it
				for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
				{
					if (strIn.Length > iCount)
					{
						// is it a delimiter
						if (m_tokens[iPosition].Literal == true)
						{
							if (strIn.Substring(iCount, 1) != m_tokens[iPosition].mString)
							{
								return false;
							}
							else
							{
								// commit it
								iCount++;
							}
						}
						else
						{
							// try to commit the character
							if (ValidateChar(iPosition, strIn[iCount], blnAddToFixedPattern) == false)
							{
								// the character cannot be added
								if (m_tokens[iPosition].Required == true)
								{
									if ((blnAddToFixedPattern == true) && (Char.IsSeparator(strIn[iCount])))
									{
										return true;
									}
									else
									{
										return false;
									}
								}
							}
							else
							{
								// commit it
								m_tokens[iPosition].mString = strIn.Substring(iCount, 1);
								iCount++;
							}

						}
					}
				}
			}
			else
			{
				iCount = strIn.Length - 1;

				// going backwards
				for (int iPosition = m_tokens.Length - 1; iPosition >= 0; iPosition--)
				{
					if (iCount >= 0)
					{
						// is it a delimiter
						if (m_tokens[iPosition].Literal == true)
						{
							if (strIn.Substring(iCount, 1) != m_tokens[iPosition].mString)
							{
								return false;
							}
							else
							{
								// commit it
								iCount--;
							}
						}
						else
						{
							// try to commit the character
							if (ValidateChar(iPosition, strIn[iCount], blnAddToFixedPattern) == false)
							{
								// the character cannot be added
								if (m_tokens[iPosition].Required == true)
								{
									if ((blnAddToFixedPattern == true) && (Char.IsSeparator(strIn[iCount])))
									{
										return true;
									}
									else
									{
										return false;
									}
								}
							}
							else
							{
								// commit it
								m_tokens[iPosition].mString = strIn.Substring(iCount, 1);
								iCount--;
							}
						}
					}
				}
			}
			return IncompleteFixedPatternCheck(blnAddToFixedPattern);
		}

		#endregion

		/// <summary>
		/// checks to see if the text passes the mask, that is , if all the required points are filled
		/// </summary>
		/// <param name="blnAddToFixedPattern">Add ambigious parts of the mask, parts that could contain nemerical data or text</param>
		/// <returns>True if valid text, false otherwise</returns>
		private bool IncompleteFixedPatternCheck(bool blnAddToFixedPattern)
		{
			if (m_blnIsMaskStored == true)
			{
				for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
				{
					if (m_tokens[iPosition].Literal == false)
					{

						if (m_tokens[iPosition].Required == true)
						{
							if ((m_tokens[iPosition].mString != null) && (m_tokens[iPosition].mString.Length == 0))
							{
								return false;
							}
						}

						if ((m_tokens[iPosition].mString != null) && (m_tokens[iPosition].mString.Length > 0))
						{
							// check the stored character
							if (ValidateChar(iPosition, m_tokens[iPosition].mString[0], blnAddToFixedPattern) == false)
							{
								return false;
							}
						}

					}
				}

				return true;
			}
			else
			{
				return true;
			}
		}
		#endregion

		#region ValidateBackward

		/// <summary>
		/// tries to insert the text into the editable positions, skipping the literals of the mask
		/// </summary>
		/// <param name="strIn">The text to insert</param>
		/// <param name="blnAddToFixedPattern">Add ambigious parts of the mask, parts that could contain nemerical data or text</param>
		/// <returns>True if succeeded, false otherwise</returns>
		private bool ValidateBackward(string strIn, bool blnAddToFixedPattern)
		{
			// make sure it is clear first
			ClearArea(0, m_tokens.Length);
			int iCount;

			// read the text on forwards
			if (m_blnFillForward == true)
			{
				iCount = 0;

				// step through it
				for (int iPosition = 0; iPosition < m_tokens.Length; iPosition++)
				{
					if ((strIn.Length > iCount) && (m_tokens[iPosition].Literal == false))
					{
						// is it a valid character
						if (ValidateChar(iPosition, strIn[iCount], blnAddToFixedPattern) == false)
						{
							return false;
						}

						// yes, commit it
						m_tokens[iPosition].mString = strIn.Substring(iCount, 1);
						iCount++;
					}
				}

				// make sure we covered all text
				if (iCount < strIn.Length)
				{
					return false;
				}
			}
			else
			{
				iCount = strIn.Length - 1;

				// read the text on backwards
				for (int iPosition = m_tokens.Length - 1; iPosition >= 0; iPosition--)
				{
					if ((iCount >= 0) && (m_tokens[iPosition].Literal == false))
					{
						// is it a valid character
						if (ValidateChar(iPosition, strIn[iCount], blnAddToFixedPattern) == false)
						{
							return false;
						}

						// yes, commit it
						m_tokens[iPosition].mString = strIn.Substring(iCount, 1);
						iCount--;
					}
				}

				// if counter is -1 , we where successful, if not we ran out of positions, failing
				if (iCount != -1)
				{
					return false;
				}
			}

			return IncompleteFixedPatternCheck(blnAddToFixedPattern);
		}
		#endregion
		#endregion

		#endregion

		#region GENERATE FUNCTIONS

		#region SetText

		/// <summary>
		/// sets the text given the options
		/// </summary>
		/// <param name="strIn">The text to set</param>
		private void SetText(string strIn)
		{
            m_blnInSetText = true;
		    bool modified = Modified;

			if (m_blnSettingTextProg == false)
			{
				m_blnSettingTextProg = true;
				base.Text = strIn;
				m_blnSettingTextProg = false;
				Modified = modified;
				if (m_blnBypassTextChanged == true)
				{
					base.OnTextChanged(EventArgs.Empty);
				}
			}
			else
			{
				base.Text = strIn;
				this.Modified = modified;
			}

            m_blnInSetText = false;
		}

		/// <summary>
		/// sets the text and moves the insertion point
		/// </summary>
		/// <param name="strIn">The text to enter</param>
		/// <param name="iPos">The position to move the insertion point for the user</param>
		private void SetText(string strIn, int iPos)
		{
			m_blnInSetText = true;
			bool modified = Modified;

			this.m_blnSuppressTextChanged = true;
			base.Text = strIn;
			this.m_blnSuppressTextChanged = false;
            this.Modified = modified;

            if (iPos >= 0)
            {
                FixedSelectionStart = iPos;
                SelectionLength = 0;
            }

			if (m_blnBypassTextChanged == true)
			{
				OnTextChanged(EventArgs.Empty);
			}

			m_blnInSetText = false;
		}

		#endregion
		
		#region OnTextChanged

		/// <summary>
		/// event method , base functionality overriden
		/// </summary>
		/// <param name="e">unused args</param>
		protected override void OnTextChanged(EventArgs e)
		{
			if (this.m_blnSuppressTextChanged == true)
			{
				return;
			}
			
			if (m_blnBypassTextChanged == true)
			{
				// if a key is pressed, this should return true
				m_dataCellEditing = m_KeyPressed > 0;
				
				// text has changed?
				if (m_blnSettingTextProg == false)
				{
					// call base handler
					base.OnTextChanged(e);
				}
				// decrement
				if (m_KeyPressed > 0)
				{
					m_KeyPressed--;
					// character processing has finished
					if (m_KeyPressed == 0)
					{
						OnKeyPressed(e);
					}
				}
				else
				{
					// text has changed?
					if (m_blnInSetText == false)
					{
						if (m_blnIsMaskStored == true)
						{
							// verify that the text is valid
							SetText(RemoveMask(Focused));
						}
						else
						{
							// ensure clear
							Text = base.Text;
						}
					}
				}
			}
		}

		#endregion

		#region OnKeyPress

		/// <summary>
		/// intercepts character input events
		/// </summary>
		/// <param name="e">Needed for key events</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			
			if (!e.Handled)
			{
				// is this not readonly
				if (!ReadOnly )
				{
					// check the ASCII chars
					if (!Char.IsControl(e.KeyChar) || (e.KeyChar == (char)Keys.Back))
					{
						e.Handled = AddKey(e.KeyChar);
					}
				}
			}
		}
		
		internal bool AddKey(char e)
		{
			bool blnResult = false;

			Deleting = e == 8;

			if ((e != 13) && (e != 8))
			{
				m_KeyPressed = 1;
			}
			else
			{
				// no key press for return or backspace
				m_KeyPressed = -1;
			}

			if (m_blnIsMaskStored == true)
			{
				if (e == (char)Keys.Back)
				{
					if (SelectionLength == 0)
					{
						int iPosition = SelectionStart - 1;

						if (iPosition >= 0)
						{
							//Clear the character at the cursor position
							ClearPosition(iPosition);
							//We've changed the text (i.e. replaced a character)
							Modified = true;

							if (iPosition > 0)
							{
								if (m_tokens != null)
								{
									if (m_tokens.Length > iPosition)
									{
										int ii = iPosition;
										while (m_tokens[ii - 1].Literal)
										{
											ii--;
											if (ii < 1)
												break;
										}
										iPosition = ii;
									}
								}
							}
							SetText(RemoveMask(true), iPosition);
						}
					}
					else
					{
						//We've changed the text (i.e. replaced a character)
						Modified = true;
						int i = SelectionStart;
						// clear the area starting from selectionstart to selection lenght
						ClearArea(SelectionStart, SelectionLength);
					
						SetText(RemoveMask(Focused),i);
					}
					blnResult = true;
				}
				else
				{
					int iPos = this.SelectionStart;

					if ((iPos >= 0) && (iPos < m_tokens.Length))
					{
						if (SelectionLength > 0)
						{
							//We've changed the text (i.e. replaced a character)
							Modified = true;

							m_blnBypassTextChanged = false;

							ClearArea(SelectionStart, SelectionLength);
							SetText(RemoveMask(Focused),iPos);
							m_blnBypassTextChanged = true;
						}

						// inserting from literal, go to next character
						if (m_tokens[iPos].Literal == true)
						{
							iPos = FindNextEditingLocation(iPos);
						}

						if (AddCharAt(iPos, e) == true)
						{
							Modified = true;
							SetText(RemoveMask(true), FindNextEditingLocation(iPos));
						}
					}
					
					blnResult = true;
				}
			}
			else
			{
				// there's no mask on this control
				if (Numeric && (!Char.IsDigit(e) && e != (char) Keys.Back))
				{
					blnResult = true;
				}
			}

			if (TextAlign == HorizontalAlignment.Left)
			{
				if (SelectedText.Length > 0)
				{
					m_KeyPressed++;
				}
			}

			return blnResult;
		}
		#endregion

		#region OnKeyDown

		/// <summary>
		/// preprocessing of key commands (for keys which OnKeyPress cant handle)
		/// </summary>
		/// <param name="e">passed event arguments</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			
			if (m_blnIsMaskStored == true)
			{
				if ((e.KeyCode == Keys.Delete) && (ReadOnly == false))
				{
					
					if (!e.Handled)
					{
						int iStart = SelectionStart;

						ClearArea(SelectionStart, SelectionLength);

						SetText(RemoveMask(Focused));

						FixedSelectionStart = iStart;
						SelectionLength = 0;

						e.Handled = true;
					}

				}
			}

		}
		#endregion

		#region OnKeyPressed

		/// <summary>
		/// event to signifiy a key was processed 
		/// </summary>
		protected internal virtual void OnKeyPressed(EventArgs e) 
		{
			if (this.KeyPressed != null) 
			{ 
				this.KeyPressed(this, e); 
			}
		}
		#endregion
		
		#region OnReturnKey

		/// <summary>
		/// event to signifiy the return key was pressed 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnReturnKey(EventArgs e) 
		{
			if (this.ReturnPressed != null)
			{
				this.ReturnPressed(this, e);
			} 
		}
		#endregion

		#region OnEscapeKey

		/// <summary>
		/// event to signifiy the escape key was pressed 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnEscapeKey(EventArgs e) 
		{
			if (this.EscapePressed != null)
			{
				this.EscapePressed(this, e);
			} 
		}
		#endregion

		#region ClipBoard Commands
		private bool CopyMask()
		{
			try
			{
				// we are masked
				if (SelectionLength > 0 && m_blnIsMaskStored == true)
				{
					string strClip = "";

					for (int i = SelectionStart; i < SelectionStart + SelectionLength; i++)
					{
						if (i < m_tokens.Length)
						{
							strClip = strClip + m_tokens[i].mString;
						}
					}

					Clipboard.SetDataObject(strClip);
						
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return true;
			}
		}

		private bool CutMask()
		{
			try
			{
				// we are masked
				if (SelectionLength > 0 && m_blnIsMaskStored == true)
				{
					int iRestorePoint = SelectionStart;

					string strClip = "";
					
					for (int i = SelectionStart; i < SelectionStart + SelectionLength; i++)
					{
						if (i < m_tokens.Length)
						{

							if ((m_tokens[i].mString == null) || (m_tokens[i].mString.Length == 0))
							{
								strClip = strClip + m_chPromptCharacter;

							}
							else
							{
								strClip = strClip + m_tokens[i].mString;
							}
						}
					}

					Clipboard.SetDataObject(strClip);

					ClearArea(iRestorePoint, SelectionLength);

					SetText(RemoveMask(true));

					FixedSelectionStart = iRestorePoint;
					SelectionLength = 0;

					return true;
				}
				else
				{
					return false;
				}
			}
			catch 
			{
				return true;
			}
		}

		private void PasteMask()
		{
			if (ReadOnly == true)
			{
				// it does nothing
				return;
			}

			try
			{
				IDataObject d = Clipboard.GetDataObject();

				if ((d != null) && (d.GetDataPresent(typeof(string))))
				{
					// read in whats on the clipboard								

					string strClip = ((string)d.GetData(typeof(string)));

					if (!this.Multiline)
					{
						strClip = strClip.Replace(global::b.a("ᑳ"), global::b.a("ᒉ"));
					}

					// if we are masked, copy onto mask		 
					if (m_blnIsMaskStored == true)
					{
						for (int i = 0; i < strClip.Length; i++)
						{
							AddKey(strClip[i]);
						}
						return;
					}

					// if we are numeric, remove the chars which cant be validated
					if (m_blnNumeric == true)
					{
						string strNonNumeric = "";
						for (int i = 0; i < strClip.Length; i++)
						{
							if (AddKey(strClip[i]) == false)
							{
								strNonNumeric = strNonNumeric + strClip[i];
							}
						}
						strClip = strNonNumeric;
					}

					// normal paste, paste into the box
					string strNew = Text;
					int iSelStart = 0;
					
					// we got text
					if (SelectionLength > 0)
					{
						strNew = strNew.Substring(0,SelectionStart) + strClip + strNew.Substring(SelectionStart + SelectionLength);
					}
					else
					{
						strNew = strNew.Insert(SelectionStart, strClip);
					}
					
					if (this.MaxLength > 0 && strNew.Length > this.MaxLength)
					{
						strNew = strNew.Substring(0, this.MaxLength);
					}
					
					iSelStart = this.SelectionStart + strClip.Length;
					
					// replace the text
					Text = strNew;

					FixedSelectionStart = iSelStart;
					SelectionLength = 0;

					this.ScrollToCaret();
				}
				
			}
			catch
			{
			}
		}
		#endregion
		#endregion

		#endregion

		#region Selection

		#region FixedSelectionMethods
		private int FixedSelectionStart
		{
			get
			{
				return base.SelectionStart;
			} 
			set 
			{
				HardSelectionStart(value);
			}
		}

		private void HardSelectionStart(int pos)
		{
			SelectionLength = 0;
			base.SelectionStart = pos; 
		}
		#endregion FixedSelectionStart
		
		internal void UpdateSelectionStart (int pos, int maxLen)
		{
			JNSDJ.a(Handle, 0xb1, (IntPtr)pos, (IntPtr)(pos + maxLen)); // EM_SETSEL
			ScrollToCaret();
		}
		#endregion
	}
}
