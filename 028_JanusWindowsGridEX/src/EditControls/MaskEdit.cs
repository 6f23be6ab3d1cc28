/*
 * Edits a TextBox value through an input mask. ParseMask turns the Mask string into an array of
 * MaskPosition slots, and each slot is either a fixed literal or an editable place with flags for
 * the characters it accepts. While mask formatting is on, the slots hold the value. Typing,
 * backspace, Delete, cut and paste change slot values and then rewrite the visible base text
 * through SetBaseText, which shows the prompt character in empty slots while the control is
 * focused and spaces otherwise. Text, UnmaskedText and GetTextWithLiterals read the slots back,
 * and the Text setter fills them from a string with or without literals; when the string fits
 * neither way, the raw string is shown instead. Inside a GridEX the key routing changes so that
 * Return, Escape, paging and edge arrow keys reach the grid, and the ReturnKey, EscapeKey and
 * KeyPressed events report editing to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel.Design;

namespace Janus.Windows.GridEX.EditControls
{
    [LicenseProvider(typeof(GridEXLicenseProvider))]
    public partial class MaskEdit :
System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Set when license checking is skipped, for JNSAV instances or the internal constructor
        /// with checking off. IsInputKey then lets Up and Down leave a single-line box.
        /// </summary>
        internal bool internalUse;
        /// <summary>
        /// License returned by LicenseManager.Validate; Dispose releases it.
        /// </summary>
        private GridEXLicenseProvider.GridEXLicense license;
        /// <summary>
        /// True while a non-empty parsed mask drives the display. The Text setter turns it off when
        /// a value does not fit the mask and turns it back on the next time Text is set while slots
        /// exist.
        /// </summary>
        private bool maskFormattingEnabled;
        /// <summary>
        /// Raised for the duration of the Text setter so OnTextChanged does not raise TextChanged
        /// for each intermediate SetBaseText write; the setter raises it once at the end instead.
        /// </summary>
        private bool settingText;
        /// <summary>
        /// When set, IsInputKey hands arrows, Home and End to the host instead of moving the caret.
        /// </summary>
        private bool passNavigationKeys;
        /// <summary>
        /// Lets IsInputKey apply grid key routing even when no GridEX is found among the parents.
        /// </summary>
        internal bool hostedInGrid;

        /// <summary>
    /// Constructor
    /// </summary>
    public MaskEdit()
    {
      // JNSAV instances skip license validation and are marked for internal use.
      if(!(this is JNSAV))
      {
            this.ValidateLicense();
      }
            else
            {
                internalUse = true;
            }
      
      // With CacheText off, the control gets its text from the window handle rather than keeping
      // its own copy. AcceptsTab off leaves Tab for moving focus.
      base.SetStyle(ControlStyles.CacheText, false);
      base.AcceptsTab = false;
    }
    
    #region Private Members

    //
    // Whether the control is numeric; if so only digits can be typed.
    private bool numeric = false;
    /// <summary>
    /// Raw mask string; empty means no masking. The Mask setter is the only path that reparses it
    /// into maskPositions.
    /// </summary>
    private string mask = "";
    /// <summary>
    /// When true, ProcessDialogKey turns Return and Escape into ReturnKey and EscapeKey events and
    /// consumes the keys.
    /// </summary>
    internal bool raiseEditKeyEvents = false;
    /// <summary>
    /// Cleared during focus changes so that swapping prompts and spaces in the display is ignored
    /// completely by OnTextChanged.
    /// </summary>
    private bool processTextChanged = true;
    /// <summary>
    /// Fill direction. ParseMask sets it false when the mask contains '&lt;', and the Fill methods
    /// then match text from its last character backwards.
    /// </summary>
    private bool leftToRight = true;
    /// <summary>
    /// One entry per mask slot. While every slot contributes one character, a display index equals
    /// a slot index; ProcessChar, cut and Delete use SelectionStart directly as a slot index on
    /// that basis.
    /// </summary>
    private MaskPosition[] maskPositions = new MaskPosition[0];
    private char promptChar = '_';
    /// <summary>
    /// Whether Text includes literal slots; UnmaskedText and GetTextWithLiterals ignore it.
    /// </summary>
    private bool includeLiterals = true;

    /// <summary>
    /// Raised while SetBaseText writes base.Text so OnTextChanged does not rebuild the display from
    /// its own write.
    /// </summary>
    private bool settingBaseText = false;
    /// <summary>
    /// Set by OnTextChanged to whether the change being reported was counted as coming from a
    /// keystroke.
    /// </summary>
    internal bool isKeyChange = false;
      /// <summary>
      /// Records whether the last character handled by ProcessChar was a backspace.
      /// </summary>
      internal bool isBackspace = false;


    /// <summary>
    /// Number of TextChanged notifications still expected from the current keystroke before
    /// KeyPressed is raised. ProcessChar sets it and OnTextChanged counts it down.
    /// </summary>
    private int pendingKeyChanges = 0;

    #endregion

    //
    #region validation

        internal MaskEdit(bool checkLicense)
        {
            // Unlike the public constructor, this one does not change CacheText or AcceptsTab.
            if (checkLicense)
            {
                this.ValidateLicense();
            }
            else
            {
                internalUse = true;
            }
        }

        private void ValidateLicense()
        {
            // At run time, validation runs under a JNSEK license context; at design time, the
            // current context is used directly. LicenseManager.Validate throws a LicenseException
            // when no valid license is granted.
            if(System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
            {                
                System.ComponentModel.LicenseContext current = System.ComponentModel.LicenseManager.CurrentContext;
                // Locking on the LicenseManager type serialises the context swap across threads.
                // LockContext with the private contextKey keeps other code from replacing the
                // context until UnlockContext.
                lock(typeof(System.ComponentModel.LicenseManager))
                {

                    try
                    {
                        System.ComponentModel.LicenseManager.CurrentContext = new JNSEK();
                        System.ComponentModel.LicenseManager.LockContext(contextKey);
                        this.license = (GridEXLicenseProvider.GridEXLicense)System.ComponentModel.LicenseManager.Validate(typeof(MaskEdit),this);
                    }
                    finally
                    {
                        // The finally block unlocks and restores the previous context even when
                        // Validate throws, so later license checks see the original context.
                        System.ComponentModel.LicenseManager.UnlockContext(contextKey);
                        System.ComponentModel.LicenseManager.CurrentContext = current; 
                    }
                    
                }
            }
            else
            {
                this.license = (GridEXLicenseProvider.GridEXLicense)System.ComponentModel.LicenseManager.Validate(typeof(MaskEdit),this);
            }
        }
        /// <summary>
        /// Releases the license held by the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The license is released only on an explicit dispose, not from a finalizer.
            if (disposing && this.license != null)
            {
                this.license.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Private key object passed to both LockContext and UnlockContext; both calls must use the
        /// same instance for the unlock to succeed.
        /// </summary>
        private static readonly object contextKey = new object();
        #endregion
        /// <summary>
        /// Controls whether this control should allow only numeric input or not.
        /// </summary>
        [DefaultValue(false)]
        public bool Numeric
        {

            // Numeric has effect only while mask formatting is off. ProcessChar then swallows any
            // typed character that is not a digit or backspace.
            set
            {
                if (this.numeric != value)
                {
                    this.numeric = value;
                }
            }
            get
            {
                return this.numeric;
            }
        }


        protected override void OnEnter(EventArgs e)
        {
            // Selecting everything on entry lets the first keystroke replace the whole value,
            // because ProcessChar clears a selected range before placing the typed character.
            base.SelectAll();
            base.OnEnter(e);
        }


        /// <summary>
        /// Gets or sets a value indicating the input mask for the MaskEdit control.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Janus.Windows.GridEX.Design.InputMaskEditor), typeof(UITypeEditor))]
        public string Mask
        {

            set
            {
                // The current value is read before reparsing: through Text if a mask was active,
                // otherwise from the raw base text. It is then refitted to the new mask. Example:
                // going from "jjjj" holding "1234" to "jj-jj" makes FillMaskedText fail at the
                // literal, but FillUnmaskedText gives "12-34". A value that fits neither way
                // leaves every slot cleared.
                if (value != this.mask)
                {
                    string current;
                    if (this.maskFormattingEnabled)
                    {
                        current = this.Text;
                    }
                    else
                    {
                        current = base.Text;
                    }
                    this.mask = value;
                    this.ParseMask();
                    if (this.maskFormattingEnabled)
                    {
                        bool text = this.TrySetMaskText(current, false);
                        if (!text)
                        {
                            this.ClearMaskRange(0, this.maskPositions.Length);
                        }
                        // Redraw with prompts or spaces depending on focus.
                        this.SetBaseText(this.GetDisplayText(this.Focused));
                    }
                    else
                    {
                        // The new mask is empty, so the old value goes back through the Text
                        // setter as plain text.
                        this.Text = current;
                    }
                }
            }
            get
            {
                return this.mask;
            }
        }
        //
        #region focus and text coupling 

        protected override void OnGotFocus(EventArgs e)
        {
            // On focus, empty slots switch from spaces to prompt characters. processTextChanged is
            // cleared so this rewrite raises no TextChanged and is not reformatted.
            base.OnGotFocus(e);
            if (this.maskFormattingEnabled)
            {
                this.processTextChanged = false;
                SetBaseText(GetDisplayText(true));
                this.processTextChanged = true;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // The reverse on losing focus: empty slots are shown as spaces.
            base.OnLostFocus(e);
            if (this.maskFormattingEnabled)
            {
                processTextChanged = false;
                this.SetBaseText(GetDisplayText(false));
                processTextChanged = true;
            }
        }


        /// <summary>
        /// Tries the text first as a full masked string and then as data characters only. The
        /// unmasked attempt clears all slots first, so partial values from the failed masked
        /// attempt do not carry over.
        /// </summary>
        private bool TrySetMaskText(string text, bool allowSeparator)
        {
            if (!FillMaskedText(text, allowSeparator) && !FillUnmaskedText(text, allowSeparator))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the mask positions from text that contains the mask literals.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="allowSeparator"></param>
        /// <returns></returns>
        private bool FillMaskedText(string text, bool allowSeparator)
        {
            //Text longer than the mask cannot match.
            if (text.Length > this.maskPositions.Length)
            {
                return false;
            }
            // Matching starts from empty slots. A slot that the text never reaches stays empty,
            // and IsMaskComplete then decides whether that is allowed.
            this.ClearMaskRange(0, this.maskPositions.Length);
            int i = 0;

            //If the mask is entered left->right, do that.
            if (this.leftToRight)
            {
                // Example with mask "jj-jj" and text "12-34": slots 0 and 1 take '1' and '2', slot
                // 2 is the literal and must equal '-', and slots 3 and 4 take '3' and '4'. Text
                // "1234" fails here at slot 2 and is left to FillUnmaskedText.
                for (int j = 0; j < this.maskPositions.Length; j++)
                {
                    if (text.Length > i) //if text isn't finished
                    {
                        if (this.maskPositions[j].Literal) //if the mask position is a literal
                        {
                            if (text.Substring(i, 1) != this.maskPositions[j].Value)
                            {
                                return false;
                            }
                            i++; //just advance
                        }
                        else //if the mask position is not a literal
                        {
                            // An invalid character at an optional slot leaves the slot empty and
                            // does not consume the character, so it is tried again at the next
                            // slot.
                            if (!this.IsValidChar(j, text[i], allowSeparator)) //check to see if char is valid at that position
                            {
                                if (this.maskPositions[j].Required) //if the char is required and wrong, it's no good
                                {
                                    // With allowSeparator, a separator character at a required
                                    // slot stops matching and reports success at once, without the
                                    // IsMaskComplete check; the remaining slots stay empty.
                                    if (allowSeparator && char.IsSeparator(text[i]))
                                    {
                                        return true;
                                    }
                                    return false;
                                }
                            }
                            else //if the char is valid
                            {
                                this.maskPositions[j].Value = text.Substring(i, 1);
                                i++; //just advance
                            }
                        }
                    }
                }
            }
            else
            {
                // Right-to-left fill walks the slots and the text from their ends with the same
                // rules, so short text lands in the rightmost slots.
                i = text.Length - 1;
                for (int k = this.maskPositions.Length - 1; k >= 0; k--)
                {
                    if (i >= 0)
                    {
                        if (this.maskPositions[k].Literal)
                        {
                            if (text.Substring(i, 1) != this.maskPositions[k].Value)
                            {
                                return false;
                            }
                            i--;
                        }
                        else
                        {
                            if (!this.IsValidChar(k, text[i], allowSeparator))
                            {
                                if (this.maskPositions[k].Required)
                                {
                                    if (allowSeparator && char.IsSeparator(text[i]))
                                    {
                                        return true;
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                this.maskPositions[k].Value = text.Substring(i, 1);
                                i--;
                            }
                        }
                    }
                }
            }

            //See if the result is properly filled out
            return this.IsMaskComplete(allowSeparator);
        }

        /// <summary>
        /// A required slot fails only when its Value is the empty string that ClearMaskChar writes;
        /// null, the value of a slot never cleared, is not treated as missing. Every filled
        /// editable slot is rechecked with IsValidChar. With formatting off, the result is true.
        /// </summary>
        private bool IsMaskComplete(bool allowSeparator)
        {
            if (this.maskFormattingEnabled)
            {
                for (int i = 0; i < this.maskPositions.Length; i++)
                {
                    if (!this.maskPositions[i].Literal)
                    {
                        if (maskPositions[i].Required && maskPositions[i].Value != null && maskPositions[i].Value.Length == 0)
                        {
                            return false;
                        }
                        if (!(maskPositions[i].Value == null || maskPositions[i].Value.Length <= 0 || this.IsValidChar(i, this.maskPositions[i].Value[0], allowSeparator)))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// No mask means any text is valid. A mask whose formatting was switched off because a
        /// value did not fit makes the text invalid. Otherwise an empty data value is valid, and
        /// anything else must complete the mask with separators allowed.
        /// </summary>
        public bool IsTextValid()
        {
            if (this.mask.Length > 0)
            {
                if (!this.maskFormattingEnabled)
                {
                    return false;
                }
                // Text is read without literals, and the caller's IncludeLiterals setting is
                // restored straight after. An empty result means no data slot is filled.
                bool includeLiteralsValue = this.includeLiterals;
                this.IncludeLiterals = false;
                string text = this.Text;
                this.IncludeLiterals = includeLiteralsValue;
                if (text.Length == 0)
                {
                    return true;
                }
                return this.IsMaskComplete(true);
            }
            return true;
        }
        /// <summary>
        /// Fills the mask positions from text that does not contain the mask literals.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="allowSeparator"></param>
        /// <returns></returns>
        private bool FillUnmaskedText(string text, bool allowSeparator)
        {
            // Text holds data characters only. Each character goes into the next editable slot in
            // fill direction and must be valid there; literal slots are skipped without consuming
            // text.
            this.ClearMaskRange(0, this.maskPositions.Length);
            int i;

            //If the mask is entered left->right, do that
            if (this.leftToRight)
            {
                i = 0;
                // Example with mask "jj-jj" and text "1234": slots 0, 1, 3 and 4 receive the
                // digits, and the display becomes "12-34". Text "12a" fails at 'a'.
                for (int j = 0; j < this.maskPositions.Length; j++)
                {
                    if (text.Length > i && !this.maskPositions[j].Literal)
                    {
                        if (!this.IsValidChar(j, text[i], allowSeparator))
                        {
                            return false;
                        }
                        this.maskPositions[j].Value = text.Substring(i, 1);
                        i++;
                    }
                }
                // Characters left after the last editable slot mean the text is too long for the
                // mask.
                if (i < text.Length)
                {
                    return false;
                }
            }
            else
            {
                // Example with mask "<cc-cc" and text "123": '3' goes to slot 4, '2' to slot 3,
                // the literal is skipped, '1' goes to slot 1 and slot 0 stays empty. This shows as
                // "_1-23" while focused.
                i = text.Length - 1;
                for (int k = this.maskPositions.Length - 1; k >= 0; k--)
                {
                    if (i >= 0 && !this.maskPositions[k].Literal)
                    {
                        if (!this.IsValidChar(k, text[i], allowSeparator))
                        {
                            return false;
                        }
                        this.maskPositions[k].Value = text.Substring(i, 1);
                        i--;
                    }
                }
                // i is -1 only when every character was placed.
                if (i != -1)
                {
                    return false;
                }
            }
            return this.IsMaskComplete(allowSeparator);
        }

        /// <summary>
        /// Builds the visible string one slot at a time. Filled slots show their value; empty ones
        /// show the prompt character when focused and a space otherwise. For mask "jj-jj" holding
        /// only '1' in slot 0, that is "1_-__" focused and "1 -  " unfocused. With formatting off,
        /// the raw base text is returned.
        /// </summary>
        private string GetDisplayText(bool focused)
        {
            if (this.maskFormattingEnabled)
            {
                char t;
                if (focused)
                {
                    t = this.promptChar;
                }
                else
                {
                    t = ' ';
                }

                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(this.maskPositions.Length);
                for (int i = 0; i < this.maskPositions.Length; i++)
                {
                    if (this.maskPositions[i].Value == null || this.maskPositions[i].Value.Length == 0)
                    {
                        stringBuilder.Append(t);
                    }
                    else
                    {
                        stringBuilder.Append(this.maskPositions[i].Value);
                    }
                }
                return stringBuilder.ToString();
            }
            return base.Text;
        }

        /// <summary>
        /// Makes two passes over the mask: the first counts slots so the array can be sized, and
        /// the second sets each slot's flags. A backslash makes the next mask character a literal
        /// and takes no slot itself; '&lt;' also takes no slot and switches the fill to right to
        /// left. Example: two j, an escaped '-', and two j give five slots. leftToRight is reset
        /// each time, so a '&lt;' in an earlier mask does not carry over.
        /// </summary>
        private void ParseMask()
        {
            if (this.mask.Length > 0)
            {
                bool escaped = false;
                this.leftToRight = true;
                this.maskFormattingEnabled = true;
                int count = 0;
                for (int i = 0; i < this.mask.Length; i++)
                {
                    string ch = this.mask.Substring(i, 1);
                    if (!escaped)
                    {
                        if (ch == "\\")
                        {
                            escaped = true;
                        }
                        else if (ch != "<")
                        {
                            count++;
                        }
                    }
                    else
                    {
                        count++;
                        escaped = false;
                    }
                }
                escaped = false;
                // A new array starts with every flag false and every Value null, so each case sets
                // only the flags it needs.
                this.maskPositions = new MaskPosition[count];
                int position = 0;
                for (int j = 0; j < this.mask.Length; j++)
                {
                    string text = this.mask.Substring(j, 1);
                    if (!escaped)
                    {
                        if (text != "\\")
                        {
                            // Mask characters map to slot rules: 'j' is a required digit; 'c' and
                            // 'y' are an optional digit, sign or space; 'e' is an optional letter;
                            // ';' is an optional digit or letter; '|' is any required character.
                            // The three control-character cases give a required letter, a required
                            // digit or letter, and any optional character. 't', 'v', '`' and 'u'
                            // become literals holding separators from JNSCK.CultureInfo, and any
                            // other character is a literal of itself.
                            switch (text)
                            {
                                case "<":
                                    this.leftToRight = false;
                                    // continue skips position++, matching the first pass, which
                                    // does not count '<'.
                                    continue;
                                case "j":
                                    this.maskPositions[position].Required = true;
                                    this.maskPositions[position].Digit = true;
                                    break;
                                case "c":
                                    this.maskPositions[position].Digit = true;
                                    this.maskPositions[position].Sign = true;
                                    this.maskPositions[position].Space = true;
                                    break;
                                case "y":
                                    this.maskPositions[position].Digit = true;
                                    this.maskPositions[position].Sign = true;
                                    this.maskPositions[position].Space = true;
                                    break;
                                case "\u0016":
                                    this.maskPositions[position].Required = true;
                                    this.maskPositions[position].Letter = true;
                                    break;
                                case "e":
                                    this.maskPositions[position].Letter = true;
                                    break;
                                case "\u001b":
                                    this.maskPositions[position].Required = true;
                                    this.maskPositions[position].Digit = true;
                                    this.maskPositions[position].Letter = true;
                                    break;
                                case ";":
                                    this.maskPositions[position].Digit = true;
                                    this.maskPositions[position].Letter = true;
                                    break;
                                case "|":
                                    this.maskPositions[position].Required = true;
                                    this.maskPositions[position].AnyChar = true;
                                    break;
                                case "\u0019":
                                    this.maskPositions[position].AnyChar = true;
                                    break;
                                case "t":
                                    this.maskPositions[position].Literal = true;
                                    this.maskPositions[position].Value = JNSCK.CultureInfo.NumberFormat.NumberDecimalSeparator;
                                    break;
                                case "v":
                                    this.maskPositions[position].Literal = true;
                                    this.maskPositions[position].Value = JNSCK.CultureInfo.NumberFormat.NumberGroupSeparator;
                                    break;
                                case "`":
                                    this.maskPositions[position].Literal = true;
                                    this.maskPositions[position].Value = JNSCK.CultureInfo.DateTimeFormat.TimeSeparator;
                                    break;
                                case "u":
                                    this.maskPositions[position].Literal = true;
                                    this.maskPositions[position].Value = JNSCK.CultureInfo.DateTimeFormat.DateSeparator;
                                    break;
                                default:
                                    this.maskPositions[position].Literal = true;
                                    this.maskPositions[position].Value = text;
                                    break;
                            }
                            position++;
                        }
                        else
                        {
                            escaped = true;
                        }
                    }
                    else
                    {
                        // An escaped character is always a literal, even a mask letter or '<'.
                        this.maskPositions[position].Literal = true;
                        this.maskPositions[position].Value = text;
                        position++;
                        escaped = false;
                    }
                }
                return;
            }
            // An empty mask turns formatting off and leaves no slots.
            this.maskFormattingEnabled = false;
            this.maskPositions = new MaskPosition[0];
        }
        #endregion


        /// <summary>
        /// The prompt is read only when the display is rebuilt, so a change shows after the next
        /// edit or focus change.
        /// </summary>
        [DefaultValue('_')]
        public char PromptChar
        {
            get
            {
                return this.promptChar;
            }
            set
            {
                if (value != promptChar)
                {
                    promptChar = value;

                }
            }
        }
        /// <summary>
        /// Affects Text, and so the value the Mask setter carries over, but not UnmaskedText or
        /// GetTextWithLiterals.
        /// </summary>
        [DefaultValue(true)]
        public bool IncludeLiterals
        {
            get
            {
                return this.includeLiterals;
            }
            set
            {
                if (value != this.includeLiterals)
                {
                    this.includeLiterals = value;

                }
            }
        }


        //start , end are both char index of the mask, not of the display
        protected internal virtual void SetSelection(int start, int end)
        {
            // Accepts the two ends in either order; start 5 and end 2 select three characters from
            // index 2.
            int seStart, length;
            if (start < end)
            {
                seStart = start;
                length = end - start;
            }
            else
            {
                seStart = end;
                length = start - end;
            }
            this.Select(seStart, length);
        }



        /// <summary>
        /// Joins slot values for Text. Literals are kept only when IncludeLiterals is set. When no
        /// data slot is filled, the result is empty even if literals exist, so an untouched "jj-jj"
        /// reads as "" rather than "-". CharacterCasing is applied to the result; with formatting
        /// off, the raw base text is returned.
        /// </summary>
        private string GetText()
        {

            if (maskFormattingEnabled)
            {
                bool onlyLiterals = true;
                StringBuilder stringBuilder = new StringBuilder(this.maskPositions.Length);
                for (int i = 0; i < this.maskPositions.Length; i++)
                {
                    if (maskPositions[i].Value != null && maskPositions[i].Value.Length != 0)
                    {
                        //we're not a literal, or we do want literal, include it.
                        if (includeLiterals || !maskPositions[i].Literal)
                        {
                            stringBuilder.Append(maskPositions[i].Value);
                            if (!maskPositions[i].Literal)
                            {
                                //the char is not a literal, so the text is at least partially data.
                                onlyLiterals = false;
                            }
                        }
                    }
                }

                //If the text only includes literals, return an empty string.
                if (onlyLiterals)
                {
                    return "";
                }

                switch (CharacterCasing)
                {
                    case CharacterCasing.Normal:
                        break;
                    case CharacterCasing.Upper:
                        return stringBuilder.ToString().ToUpper();
                    case CharacterCasing.Lower:
                        return stringBuilder.ToString().ToLower();
                }

                return stringBuilder.ToString();
            }
            return base.Text;
        }

        /// <summary>
        /// Like Text with IncludeLiterals on, but it returns literals even when no data is entered
        /// and applies no casing.
        /// </summary>
        internal string GetTextWithLiterals()
        {

            if (maskFormattingEnabled)
            {
                StringBuilder stringBuilder = new StringBuilder(this.maskPositions.Length);
                for (int i = 0; i < this.maskPositions.Length; i++)
                {
                    if (maskPositions[i].Value != null && maskPositions[i].Value.Length > 0)
                    {
                        stringBuilder.Append(maskPositions[i].Value);
                    }
                }
                return stringBuilder.ToString();
            }
            return base.Text;
        }

        /// <summary>
        /// Gets the text without literals.
        /// </summary>
        [Browsable(false)]
        public string UnmaskedText
        {
            // For "12-34" in mask "jj-jj" this gives "1234", whatever IncludeLiterals is, and
            // without casing.
            get
            {
                if (maskFormattingEnabled)
                {
                    StringBuilder stringBuilder = new StringBuilder(this.maskPositions.Length);
                    for (int i = 0; i < this.maskPositions.Length; i++)
                    {
                        //we're not a literal, and we're not null, then add it.
                        if (maskPositions[i].Value != null && maskPositions[i].Value.Length != 0 && !maskPositions[i].Literal)
                        {
                            stringBuilder.Append(maskPositions[i].Value);
                        }
                    }
                    return stringBuilder.ToString();
                }
                return base.Text;
            }
        }

        /// <summary>
        /// Gets or sets the text currently displayed in the MaskEdit control
        /// </summary>
        public new string Text
        {
            get
            {
                // At design time the raw base text is read, not the slot values.
                if (this.DesignMode)
                {
                    return base.Text;
                }
                return this.GetText();
            }
            set
            {

                // changed compares the new value with the Text before any slot is touched.
                // TextChanged is raised once at the end, and only when they differ.
                bool changed = (value != this.GetText());
                settingText = true;
                // Existing slots are cleared and formatting is re-enabled, so a value that earlier
                // failed and switched formatting off gets a fresh try against the mask.
                if (this.maskPositions != null && this.maskPositions.Length > 0)
                {
                    this.ClearMaskRange(0, this.maskPositions.Length);
                    this.maskFormattingEnabled = true;
                }

                if (this.maskFormattingEnabled)
                {
                    if (value == null || value.Length == 0)
                    {
                        //clear it
                        this.ClearMaskRange(0, this.maskPositions.Length);
                        this.SetBaseText(this.GetDisplayText(this.Focused));
                    }
                    else
                    {
                        // allowSeparator is true here, so a separator character can end a value
                        // early at a required slot.
                        bool valid = this.TrySetMaskText(value, true);
                        if (valid)
                        {
                            // The intermediate write with an appended 'Z' guarantees that the
                            // final write differs from the text just before it. settingText keeps
                            // both writes from raising TextChanged.
                            this.SetBaseText(this.GetDisplayText(this.Focused) + "Z");
                            this.SetBaseText(this.GetDisplayText(this.Focused));
                        }
                        else
                        {
                            // The value fits neither with nor without literals. Formatting is
                            // switched off and the raw value is shown, so Text returns it as given
                            // until Text is next set.
                            this.maskFormattingEnabled = false;
                            this.SetBaseText(value);
                        }
                    }
                }
                else if (value == null || value.Length == 0)
                {
                    // Reached only when the mask produced no slots, since any slots would have
                    // re-enabled formatting above.
                    if (this.mask != null && this.mask.Length > 0)
                    {
                        this.ClearMaskRange(0, this.maskPositions.Length);
                        this.maskFormattingEnabled = true;
                        this.SetBaseText(this.GetDisplayText(this.Focused));
                    }
                    else
                    {
                        this.SetBaseText(value);
                    }
                }
                else
                {
                    this.SetBaseText(value);
                }
                settingText = false;
                if (changed)
                {
                    base.OnTextChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Finds the next non-literal mask position after 'position'.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        private int NextEditablePosition(int position)
        {
            // Returns maskPositions.Length when no editable slot follows, which callers reject as
            // out of range. For "jj-jj", position 1 gives 3 and position 4 gives 5.
            position++;
            while (position < this.maskPositions.Length && this.maskPositions[position].Literal)
            {
                position++;
            }
            return position;
        }

        /// <summary>
        /// Stores one typed character. A literal slot forwards it to the next editable slot. An
        /// out-of-range position, an invalid character or disabled formatting returns false with no
        /// slot changed.
        /// </summary>
        private bool SetMaskChar(int position, char value)
        {
            if (this.maskFormattingEnabled)
            {
                if (position >= 0 && position < this.maskPositions.Length)
                {
                    if (this.maskPositions[position].Literal)
                    {
                        return this.SetMaskChar(this.NextEditablePosition(position), value);
                    }
                    if (this.IsValidChar(position, value, false))
                    {
                        this.maskPositions[position].Value = value.ToString(JNSCK.CultureInfo);
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Literal slots keep their value; editable ones get the empty string, which IsMaskComplete
        /// treats as missing.
        /// </summary>
        private void ClearMaskChar(int position)
        {
            if (this.maskFormattingEnabled && position >= 0 && position < this.maskPositions.Length && !this.maskPositions[position].Literal)
            {
                this.maskPositions[position].Value = "";
            }
        }


        /// <summary>
        /// Calls ClearMaskChar for each character in the range given
        /// </summary>
        /// <param name="index"></param>
        /// <param name="length"></param>
        private void ClearMaskRange(int index, int length)
        {
            // A zero or negative length clears one slot, so a clear with no selection still
            // empties the slot at index. Indices past the end are ignored by ClearMaskChar.
            if (length <= 0)
            {
                length = 1;
            }
            for (int i = index; i < index + length; i++)
            {
                this.ClearMaskChar(i);
            }
        }

        /// <summary>
        /// Validates a character entered at a mask position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="value"></param>
        /// <param name="allowSeparator"></param>
        /// <returns></returns>
        private bool IsValidChar(int position, char value, bool allowSeparator)
        {
            // Checks the slot's flags in turn and accepts on the first match: any character; a
            // Unicode decimal digit, not only 0-9; an upper- or lowercase letter, while other
            // letter categories fail; a space separator; or '+' or '-'. A literal slot has none of
            // these flags and rejects everything.
            if (this.maskPositions[position].AnyChar)
            {
                return true;
            }
            if (this.maskPositions[position].Digit && char.GetUnicodeCategory(value) == UnicodeCategory.DecimalDigitNumber)
            {
                return true;
            }
            if (this.maskPositions[position].Letter && (char.GetUnicodeCategory(value) == UnicodeCategory.LowercaseLetter || char.GetUnicodeCategory(value) == UnicodeCategory.UppercaseLetter))
            {
                return true;
            }
            if (this.maskPositions[position].Space && char.GetUnicodeCategory(value) == UnicodeCategory.SpaceSeparator)
            {
                return true;
            }
            if (this.maskPositions[position].Sign)
            {
                if (value.ToString(JNSCK.CultureInfo) == "+" || value.ToString(JNSCK.CultureInfo) == "-")
                {
                    return true;
                }
            }

            return false;

        }
        #region Keyboard Action

        internal bool PassNavigationKeys
        {
            get
            {
                return this.passNavigationKeys;
            }
            set
            {
                this.passNavigationKeys = value;
            }
        }

        /// <summary>
        /// Walks up the parent chain for a control whose exact type is GridEX. A subclass of GridEX
        /// does not match here, unlike GetGrid, which uses an is test.
        /// </summary>
        private bool IsInGrid()
        {
            System.Windows.Forms.Control control = this.Parent;
            while (control != null)
            {
                if (control.GetType() == typeof(GridEX))
                {
                    return true;
                }
                control = control.Parent;
            }
            return false;
        }

        /// <summary>
        /// Keys for which this returns false are treated as dialog keys and go through
        /// ProcessDialogKey and the parent chain instead of the text box. Outside a grid or
        /// drop-down, the TextBox defaults apply.
        /// </summary>
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {

            if (!this.IsInGrid() && !this.hostedInGrid && !this.dropDown)
            {
                return base.IsInputKey(keyData);
            }

            switch (keyData)
            {
                // Return, Escape, PageUp and PageDown are never input keys here, so the host
                // handles committing, cancelling and paging.
                case Keys.Return:
                    return false;
                case Keys.Escape:
                    return false;
                // Right at the end of the text with nothing selected, or any arrow while
                // navigation keys are passed, goes to the host so it can move to another cell;
                // otherwise the arrow moves the caret.
                case Keys.Right:
                    if (passNavigationKeys || this.SelectionStart == base.Text.Length && base.SelectionLength == 0)
                    {
                        return false;
                    }
                    return base.IsInputKey(keyData);
                case Keys.Left:
                    if (passNavigationKeys || this.SelectionStart == 0 && base.SelectionLength == 0)
                    {
                        return false;
                    }
                    return base.IsInputKey(keyData);
                case Keys.Up:
                case Keys.Down:
                    // Up and Down go to the host only for internal-use instances that are
                    // single-line or passing navigation keys.
                    if (this.internalUse)
                    {
                        if (passNavigationKeys || !base.Multiline)
                        {
                            return false;
                        }
                        return base.IsInputKey(keyData);
                    }
                    return base.IsInputKey(keyData);
                case Keys.Prior:
                case Keys.Next:
                    return false;
                case Keys.End:
                case Keys.Home:
                    // Home and End stay inside the editor unless navigation keys are passed.
                    if (passNavigationKeys)
                    {
                        return false;
                    }
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }
        #endregion


        /// <summary>
        /// Sets the base text without reformatting it.
        /// </summary>
        /// <param name="text"></param>
        private void SetBaseText(string text)
        {
            // settingBaseText marks the write as internal, so OnTextChanged still raises
            // TextChanged but does not rebuild the display again.
            this.settingBaseText = true;
            base.Text = text;
            this.settingBaseText = false;
        }


        protected override void OnTextChanged(EventArgs e)
        {
            // Three cases follow. A change counted in pendingKeyChanges decrements the count, and
            // the change that brings it to zero raises KeyPressed. A change not written by
            // SetBaseText is overridden: with a mask, the display is rebuilt from the slots,
            // discarding that edit. Without a mask, the text is passed through the Text setter.
            // Writes from SetBaseText only raise TextChanged.
            if (this.processTextChanged)
            {
                this.isKeyChange = this.pendingKeyChanges > 0;

                //The Text setter raises the event itself.
                if (!this.settingText)
                {
                    base.OnTextChanged(e);
                }

                if (this.pendingKeyChanges > 0)
                {
                    this.pendingKeyChanges--;
                    if (this.pendingKeyChanges == 0)
                    {
                        // In mask mode the first text change after a keystroke ends the count, so
                        // KeyPressed fires once per keystroke.
                        this.OnKeyPressed(e);
                        return;
                    }
                }
                else if (!this.settingBaseText)
                {
                    if (this.maskFormattingEnabled)
                    {
                        this.SetBaseText(this.GetDisplayText(this.Focused));
                        return;
                    }
                    // The Text setter clears any slots and turns formatting back on when the
                    // edited text fits the mask.
                    this.Text = base.Text;
                }
            }
        }

        /// <summary>
        /// Printable characters and backspace go to ProcessChar unless a KeyPress handler or
        /// ReadOnly stops them; other control characters such as Enter are left to the TextBox.
        /// Setting Handled from ProcessChar's result keeps the TextBox from inserting the character
        /// itself.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                if (!base.ReadOnly)
                {
                    if (!char.IsControl(e.KeyChar) || e.KeyChar == '\b')
                    {
                        e.Handled = this.ProcessChar(e.KeyChar);
                    }
                }
            }
        }

        #region Keyboard Caret Movement
        /// <summary>
        /// Places the caret through a native message under an asserted unmanaged-code permission.
        /// If a SecurityException is thrown, it falls back to setting SelectionStart; RevertAssert
        /// in finally removes the assertion in both cases.
        /// </summary>
        private void SetCaret(int position)
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            try
            {
                try
                {
                    ((CodeAccessPermission)securityPermission).Assert();
                    this.SetCaretNative(position);
                }
                catch (SecurityException)
                {
                    base.SelectionStart = position;
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private void SetCaretNative(int position)
        {
            // Message 0xb1 is EM_SETSEL. Equal start and end give an empty selection, the caret,
            // at position, and ScrollToCaret brings it into view.
            UnsafeNativeMethods.SendMessage(base.Handle, 0xb1, (IntPtr)position, (IntPtr)position);
            base.ScrollToCaret();
        }
        #endregion
        /// <summary>
        /// Processes a typed character on the control.
        /// </summary>
        /// <param name="keyChar"></param>
        /// <returns></returns>
        internal bool ProcessChar(char keyChar)
        {
            // Called for each typed key from OnKeyPress and for each pasted character from
            // PasteText. It returns true when the character is fully handled here and must not be
            // inserted by the TextBox; in mask mode that is every character, valid or not.
            bool handled = false;
            isBackspace = (keyChar == '\b'); //backspace

            // Ordinary characters expect one text change before KeyPressed. Enter and backspace
            // get -1, which OnTextChanged never counts down, so they never raise KeyPressed and
            // their changes leave isKeyChange false.
            if (keyChar != '\r' && keyChar != '\b')
            {
                pendingKeyChanges = 1;
            }
            else
            {
                pendingKeyChanges = -1; //enter or backspace
            }

            if (this.maskFormattingEnabled)
            {
                if (keyChar == '\b') //backspace
                {
                    // Backspace with no selection clears the slot before the caret. Example with
                    // "jj-jj" showing "12-3_" and the caret at 4: slot 3 is cleared giving
                    // "12-__", the loop steps back over the literal in slot 2, and the caret lands
                    // at 2, so the next backspace clears slot 1.
                    if (this.SelectionLength == 0)
                    {
                        int position = base.SelectionStart - 1;
                        // At the start of the text there is nothing to clear, and the caret stays
                        // put.
                        if (position >= 0)
                        {
                            this.ClearMaskChar(position);
                            this.SetBaseText(this.GetDisplayText(true));
                            if (position > 0 && maskPositions != null && this.maskPositions.Length > position)
                            {
                                //Move the caret back over literals preceding the cleared character
                                int j = position;
                                while (this.maskPositions[j - 1].Literal)
                                {
                                    j--;
                                    if (j < 1)
                                    {
                                        break;
                                    }
                                }
                                position = j;
                            }
                            this.SetCaret(position);
                        }
                    }
                    else
                    {
                        // Backspace with a selection clears the whole range and puts the caret at
                        // its start.
                        int selectionStart = base.SelectionStart;
                        this.ClearMaskRange(base.SelectionStart, this.SelectionLength);
                        this.SetBaseText(this.GetDisplayText(this.Focused));
                        this.SetCaret(selectionStart);
                    }
                    handled = true;
                }
                else //typed keystroke (not a backspace)
                {
                    // SelectionStart is used directly as a slot index. At or past the last slot
                    // the key is swallowed with no effect.
                    int position = base.SelectionStart;
                    if (position >= 0 && position < this.maskPositions.Length)
                    {
                        // A selection is cleared first, so the typed character replaces it,
                        // starting at the selection's first slot.
                        if (this.SelectionLength > 0)
                        {
                            this.ClearMaskRange(base.SelectionStart, this.SelectionLength);
                            this.SetBaseText(this.GetDisplayText(this.Focused));
                            this.SetCaret(position);
                        }
                        // Typing on a literal lands in the next editable slot: with "jj-jj" and
                        // the caret at 2, '3' goes to slot 3.
                        if (this.maskPositions[position].Literal)
                        {
                            position = this.NextEditablePosition(position);
                        }
                        // On success the display is rewritten with the same 'Z' double write as
                        // the Text setter, and the caret jumps past any literals to the next
                        // editable slot. An invalid character changes nothing but is still
                        // swallowed.
                        if (this.SetMaskChar(position, keyChar))
                        {
                            this.SetBaseText(this.GetDisplayText(true) + "Z");
                            this.SetBaseText(this.GetDisplayText(true));

                            int k = this.NextEditablePosition(position); //the next editable position
                            this.SetCaret(k);
                        }
                    }
                    handled = true;

                }
            }
            else if (this.numeric && !char.IsDigit(keyChar) && keyChar != '\b') //only allow digits
            {
                // Without a mask, Numeric swallows everything but digits and backspace;
                // char.IsDigit accepts any Unicode decimal digit.
                handled = true;
            }
            // In a left-aligned box with text still selected, one more text change is expected
            // before KeyPressed fires.
            if (this.TextAlign == HorizontalAlignment.Left && this.SelectedText.Length > 0)
            {
                pendingKeyChanges++;
            }
            return handled;
        }


        /// <summary>
        /// Hides TextBox.SelectedText for reading. The selection is taken from base.Text, and a
        /// negative length is turned into an earlier start; start 5 with length -2 returns the two
        /// characters from index 3.
        /// </summary>
        public string SelectedText
        {
            get
            {
                int selectionStart = this.SelectionStart;
                int num = this.SelectionLength;
                if (num < 0)
                {
                    selectionStart += num;
                    num *= -1;
                }
                if (num == 0)
                {
                    return "";
                }
                return base.Text.Substring(selectionStart, num);
            }
            set
            {
                base.SelectedText = value;
            }
        }

        /// <summary>
        /// Delete clears the selected slots, or only the slot under the caret when nothing is
        /// selected, because ClearMaskRange widens a zero length to one. It then redraws and keeps
        /// the caret in place; literals are not removed.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.maskFormattingEnabled && e.KeyCode == Keys.Delete && base.ReadOnly == false)
            {
                int selectionStart = base.SelectionStart;
                this.ClearMaskRange(base.SelectionStart, this.SelectionLength);
                this.SetBaseText(this.GetDisplayText(this.Focused));
                this.SetCaret(selectionStart);
                e.Handled = true;
            }
        }


        #region event: KeyPressed
        /// <summary>
        /// Backing delegate for KeyPressed. Add and remove are synchronized on the instance.
        /// </summary>
        private EventHandler keyPressed;
        internal event EventHandler KeyPressed
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.keyPressed = (EventHandler)Delegate.Combine(this.keyPressed, value);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.keyPressed = (EventHandler)Delegate.Remove(this.keyPressed, value);
            }
        }
        // Notify subscribers of the event
        protected internal virtual void OnKeyPressed(EventArgs e)
        {
            // Raised from OnTextChanged once the text change caused by a keystroke has been seen.
            if (this.keyPressed != null)
            {
                this.keyPressed(this, e);
            }
        }



        #endregion



        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Only when raiseEditKeyEvents is set do Return and Escape become ReturnKey and
            // EscapeKey and get reported as handled. That stops further dialog-key processing,
            // such as a form's accept or cancel button. Other keys, and the unset case, fall
            // through to the base.
            if (this.raiseEditKeyEvents)
            {

                if (keyData == Keys.Return)
                {
                    this.OnReturnKey(System.EventArgs.Empty);
                    return true;
                }
                if (keyData == Keys.Escape)
                {
                    this.OnEscapeKey(System.EventArgs.Empty);
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Finds the nearest ancestor that is a GridEX or a subclass of it; returns null when there
        /// is none.
        /// </summary>
        private GridEX GetGrid()
        {
            Control parent = this.Parent;
            while (parent != null && !(parent is GridEX))
            {
                parent = parent.Parent;
            }
            return (GridEX)parent;
        }


        #region event: ReturnKey
        /// <summary>
        /// Backing delegate for ReturnKey, raised by ProcessDialogKey.
        /// </summary>
        private EventHandler returnKey;
        internal event EventHandler ReturnKey
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.returnKey = (EventHandler)Delegate.Combine(this.returnKey, value);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.returnKey = (EventHandler)Delegate.Remove(this.returnKey, value);
            }
        }
        // Notify subscribers of the event
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        protected internal virtual void OnReturnKey(EventArgs e)
        {
            if (this.returnKey != null)
            {
                this.returnKey(this, e);
            }
        }
        #endregion

        #region event: EscapeKey
        /// <summary>
        /// Backing delegate for EscapeKey, raised by ProcessDialogKey.
        /// </summary>
        private EventHandler escapeKey;
        internal event EventHandler EscapeKey
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.escapeKey = (EventHandler)Delegate.Combine(this.escapeKey, value);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.escapeKey = (EventHandler)Delegate.Remove(this.escapeKey, value);
            }
        }
        // Notify subscribers of the event
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        protected internal virtual void OnEscapeKey(EventArgs e)
        {
            if (this.escapeKey != null)
            {
                this.escapeKey(this, e);
            }
        }
        #endregion



        /// <summary>
        /// One slot of the parsed mask. Literal slots hold fixed text in Value. Editable slots use
        /// Required and the character-class flags, with Value null before the first clear, the
        /// empty string once cleared, and one character once entered. Being a struct, slots are
        /// changed in place through the array index.
        /// </summary>
        private struct MaskPosition
        {
            /// <summary>
            /// A required slot left as the empty string makes IsMaskComplete fail.
            /// </summary>
            internal bool Required;
            internal string Value;
            internal bool Letter;
            internal bool Digit;
            internal bool Space;
            internal bool Sign;
            internal bool AnyChar;
            internal bool Literal;
        }
        #region Copy/Paste
        /// <summary>
        /// Message 768 (WM_CUT) goes to CutMaskedText, and the default cut runs only when that
        /// method returns false. Message 770 (WM_PASTE) is handled by PasteText and never reaches
        /// the TextBox.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 768:
                    if (!this.CutMaskedText())
                    {
                        base.WndProc(ref m);
                    }
                    return;
                case 770:
                    this.PasteText();
                    return;
            }
            base.WndProc(ref m);
        }

        private bool CopyMaskedText()
        {
            bool result;
            try
            {
                if (this.SelectionLength > 0 && this.maskFormattingEnabled)
                {
                    string text = "";
                    for (int i = base.SelectionStart; i < base.SelectionStart + this.SelectionLength; i++)
                    {
                        if (i < this.maskPositions.Length)
                        {
                            text += this.maskPositions[i].Value;
                        }
                    }
                    Clipboard.SetDataObject(text);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// With a mask and a selection, copies the selected slots to the clipboard, writing empty
        /// slots as the prompt character, then clears them and redraws with prompts. Without a mask
        /// or selection it returns false so the default cut runs. Any exception is swallowed and
        /// also returns true, so the default cut does not run then.
        /// </summary>
        private bool CutMaskedText()
        {
            bool result;
            try
            {
                if (this.SelectionLength > 0 && this.maskFormattingEnabled)
                {
                    int selectionStart = base.SelectionStart;
                    string text = "";
                    // Indices past the last slot are skipped.
                    for (int i = base.SelectionStart; i < base.SelectionStart + this.SelectionLength; i++)
                    {
                        if (i < this.maskPositions.Length)
                        {
                            if (this.maskPositions[i].Value == null || this.maskPositions[i].Value.Length == 0)
                            {
                                text += this.promptChar;
                            }
                            else
                            {
                                text += this.maskPositions[i].Value;
                            }
                        }
                    }
                    Clipboard.SetDataObject(text);
                    this.ClearMaskRange(selectionStart, this.SelectionLength);
                    SetBaseText(GetDisplayText(true));
                    this.SetCaret(selectionStart);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Exceptions while reading or applying the clipboard text are swallowed, leaving the
        /// control as far as the paste got.
        /// </summary>
        private void PasteText()
        {
            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject != null && dataObject.GetDataPresent(typeof(string)))
                {
                    string text = (string)dataObject.GetData(typeof(string));
                    if (!this.Multiline)
                    {
                        text = text.Replace("\r", "Z");
                    }


                    int k;
                    if (maskFormattingEnabled)
                    {
                        // With a mask, each pasted character is processed like a key typed at the
                        // caret. Invalid characters are dropped, literals are skipped and the
                        // caret advances; characters arriving after the caret passes the last slot
                        // have no effect.
                        for (k = 0; k < text.Length; k++)
                        {
                            this.ProcessChar(text[k]);
                        }
                    }
                    else
                    {
                        // Without a mask the text is spliced in at the selection: "abcd" with "bc"
                        // selected and "XY" pasted becomes "aXYd". The result is then cut to
                        // MaxLength when that is positive.
                        string newText = this.Text;
                        int caret = 0;
                        if (this.SelectionLength > 0)
                        {
                            newText = string.Concat(new string[]
						{
							newText.Substring(0, base.SelectionStart), 
							text, 
							newText.Substring(base.SelectionStart + this.SelectionLength)
						});
                        }
                        else
                        {
                            newText = newText.Insert(base.SelectionStart, text);
                        }
                        if (this.MaxLength > 0)
                        {
                            if (newText.Length > this.MaxLength)
                            {
                                newText = newText.Substring(0, this.MaxLength);
                            }
                        }

                        // The caret goes just after the pasted text, measured from the old
                        // selection start.
                        caret = base.SelectionStart + text.Length;

                        // Assigning through the Text setter can refit the result to the mask when
                        // slots exist, and it raises TextChanged once if the value changed.
                        Text = newText; //set the text

                        //set caret position 
                        SetCaret(caret);

                        this.ScrollToCaret();
                    }

                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
