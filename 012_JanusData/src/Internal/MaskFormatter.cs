/*
 * Lays a value's text out over a display mask. Setting Mask parses the mask into an array of
 * MaskPosition entries that are either input placeholders or literal text. FormatValue first tries
 * to match the text with its literals included, then as placeholder characters only. A match
 * writes each accepted character into its position, and BuildText then joins the positions. If
 * neither match succeeds, the text is returned unchanged. Culture separators come from the
 * manager's CurrentCulture when the mask is parsed.
 */
using System.Globalization;
using System.Text;

namespace Janus.Data.Internal
{
    internal class MaskFormatter
    {
        private string mask;
        private DataSourceManager manager;
        /// <summary>
        /// Stays false until a non-empty mask is parsed; while false, FormatValue returns text
        /// unchanged and ClearValues and IsComplete do nothing.
        /// </summary>
        private bool hasMask;
        /// <summary>
        /// Reset to true on every parse and set false when the mask contains the direction marker
        /// anywhere; matching then fills positions from the end of the text backwards.
        /// </summary>
        private bool leftToRight = true;
        private MaskFormatter.MaskPosition[] positions = new MaskFormatter.MaskPosition[0];

        internal MaskFormatter(DataSourceManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Null is stored as an empty string, which turns masking off. The mask is re-parsed only
        /// when the text changes.
        /// </summary>
        internal string Mask
        {
            set
            {
                if (value == null)
                    value = "";
                if (this.mask != value)
                {
                    this.mask = value;
                    this.ParseMask();
                }
            }
        }

        /// <summary>
        /// string.Concat turns a null value into an empty string, which is returned as it is, just
        /// like a value when no mask is set.
        /// </summary>
        internal string FormatValue(object value)
        {
            string text = string.Concat(value);
            if (!this.hasMask || text.Length == 0)
                return text;
            if (this.TryMatch(text))
                return this.BuildText();
            return text;
        }

        /// <summary>
        /// Counts positions in a first pass and fills them in a second, so both passes must skip
        /// the same characters. The escape marker and the direction marker take no position, and a
        /// character after an escape marker always takes one. For a mask of an escape marker, one
        /// other character and one placeholder, that gives two positions.
        /// </summary>
        private void ParseMask()
        {
            if (this.mask.Length > 0)
            {
                bool escaped = false;
                this.leftToRight = true;
                this.hasMask = true;
                int positionCount = 0;
                int index;
                string character;
                for (index = 0; index < this.mask.Length; index++)
                {
                    character = this.mask.Substring(index, 1);
                    if (!escaped)
                    {
                        // The escape marker makes the next character literal and is not counted
                        // itself.
                        if (character == global::a.yb("ᓅ"))
                        {
                            escaped = true;
                        }
                        else if (character != global::a.yb("ᒊ"))
                        {
                            positionCount++;
                        }
                    }
                    else
                    {
                        positionCount++;
                        escaped = false;
                    }
                }
                escaped = false;
                this.positions = new MaskFormatter.MaskPosition[positionCount];
                int position = 0;
                for (int maskIndex = 0; maskIndex < this.mask.Length; maskIndex++)
                {
                    string maskChar = this.mask.Substring(maskIndex, 1);
                    if (!escaped)
                    {
                        if (maskChar != global::a.yb("ᓅ"))
                        {
                            if (maskChar == global::a.yb("ᒊ"))
                            {
                                this.leftToRight = false;
                                continue;
                            }
                            if (maskChar == global::a.yb("ᒙ"))
                            {
                                this.positions[position].Required = true;
                                this.positions[position].Digit = true;
                            }
                            else if (maskChar == global::a.yb("ᒢ"))
                            {
                                this.positions[position].Digit = true;
                                this.positions[position].Sign = true;
                                this.positions[position].Space = true;
                            }
                            else if (maskChar == global::a.yb("ᒌ"))
                            {
                                this.positions[position].Digit = true;
                                this.positions[position].Sign = true;
                                this.positions[position].Space = true;
                            }
                            else if (maskChar == global::a.yb("ᒵ"))
                            {
                                this.positions[position].Required = true;
                                this.positions[position].Letter = true;
                            }
                            else if (maskChar == global::a.yb("ᒨ"))
                            {
                                this.positions[position].Letter = true;
                            }
                            else if (maskChar == global::a.yb("ᒪ"))
                            {
                                this.positions[position].Required = true;
                                this.positions[position].Digit = true;
                                this.positions[position].Letter = true;
                            }
                            else if (maskChar == global::a.yb("ᓊ"))
                            {
                                this.positions[position].Digit = true;
                                this.positions[position].Letter = true;
                            }
                            else if (maskChar == global::a.yb("ᒏ"))
                            {
                                this.positions[position].Required = true;
                                this.positions[position].AnyChar = true;
                            }
                            else if (maskChar == global::a.yb("ᒬ"))
                            {
                                this.positions[position].AnyChar = true;
                            }
                            else if (maskChar == global::a.yb("ᒗ"))
                            {
                                this.positions[position].Literal = true;
                                // The separator is copied from the current culture now, so a later
                                // culture change only takes effect after the mask is parsed again.
                                this.positions[position].Value = this.manager.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            }
                            else if (maskChar == global::a.yb("ᒕ"))
                            {
                                this.positions[position].Literal = true;
                                this.positions[position].Value = this.manager.CurrentCulture.NumberFormat.NumberGroupSeparator;
                            }
                            else if (maskChar == global::a.yb("ᒣ"))
                            {
                                this.positions[position].Literal = true;
                                this.positions[position].Value = this.manager.CurrentCulture.DateTimeFormat.TimeSeparator;
                            }
                            else if (maskChar == global::a.yb("ᒘ"))
                            {
                                this.positions[position].Literal = true;
                                this.positions[position].Value = this.manager.CurrentCulture.DateTimeFormat.DateSeparator;
                            }
                            else
                            {
                                // Any character that is not a placeholder or separator marker
                                // stands for itself as a literal.
                                this.positions[position].Literal = true;
                                this.positions[position].Value = maskChar;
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
                        // An escaped character is kept verbatim, even if it would otherwise be a
                        // placeholder or separator marker.
                        this.positions[position].Literal = true;
                        this.positions[position].Value = maskChar;
                        position++;
                        escaped = false;
                    }
                }
            }
            else
            {
                this.hasMask = false;
                this.positions = new MaskFormatter.MaskPosition[0];
            }
        }

        /// <summary>
        /// Empties the stored input before each match attempt so that nothing is left from a
        /// previous value; literal text is kept.
        /// </summary>
        private void ClearValues()
        {
            if (this.hasMask)
            {
                for (int index = 0; index < this.positions.Length; index++)
                {
                    if (!this.positions[index].Literal)
                        this.positions[index].Value = "";
                }
            }
        }

        /// <summary>
        /// The second attempt runs only if the first fails and overwrites the values the first
        /// attempt left behind.
        /// </summary>
        private bool TryMatch(string text)
        {
            if (!this.MatchWithLiterals(text) && !this.MatchWithoutLiterals(text))
                return false;
            return true;
        }

        /// <summary>
        /// The text must not be longer than the mask. Literal positions must equal the next
        /// character exactly and consume it. An optional placeholder that rejects the character is
        /// skipped without consuming it, while a required one fails. For positions [required digit,
        /// literal L, optional digit], "5L7" fills 5 and 7 around L. All text must be consumed and
        /// IsComplete must pass.
        /// </summary>
        private bool MatchWithLiterals(string text)
        {
            if (text.Length > this.positions.Length)
                return false;
            this.ClearValues();
            int textIndex = 0;
            if (this.leftToRight)
            {
                for (int position = 0; position < this.positions.Length; position++)
                {
                    if (text.Length > textIndex)
                    {
                        if (this.positions[position].Literal)
                        {
                            if (text.Substring(textIndex, 1) != this.positions[position].Value)
                                return false;
                            textIndex++;
                        }
                        else if (!this.IsValidChar(position, text[textIndex]))
                        {
                            if (this.positions[position].Required)
                                return false;
                        }
                        else
                        {
                            this.positions[position].Value = text.Substring(textIndex, 1);
                            textIndex++;
                        }
                    }
                }
            }
            else
            {
                // Right-to-left mode walks the text and the positions backwards from their last
                // elements.
                textIndex = text.Length - 1;
                for (int position = this.positions.Length - 1; position >= 0; position--)
                {
                    if (textIndex >= 0)
                    {
                        if (this.positions[position].Literal)
                        {
                            if (text.Substring(textIndex, 1) != this.positions[position].Value)
                                return false;
                            textIndex--;
                        }
                        else if (!this.IsValidChar(position, text[textIndex]))
                        {
                            if (this.positions[position].Required)
                                return false;
                        }
                        else
                        {
                            this.positions[position].Value = text.Substring(textIndex, 1);
                            textIndex--;
                        }
                    }
                }
            }
            // Leftover text fails the match: left-to-right requires the whole string to be
            // consumed, right-to-left requires the index to run past the start.
            if (this.leftToRight ? textIndex < text.Length : textIndex != -1)
                return false;
            return this.IsComplete();
        }

        /// <summary>
        /// Treats the text as placeholder characters only. Literal positions are skipped, and every
        /// placeholder reached while text remains must accept the next character. Optional ones
        /// cannot be skipped. For [digit, literal, digit], "57" fills both digits and BuildText
        /// adds the literal between them. In right-to-left mode, four digits and "12" leave the
        /// first two empty, which gives "  12".
        /// </summary>
        private bool MatchWithoutLiterals(string text)
        {
            this.ClearValues();
            int textIndex;
            if (this.leftToRight)
            {
                textIndex = 0;
                for (int position = 0; position < this.positions.Length; position++)
                {
                    if (text.Length > textIndex && !this.positions[position].Literal)
                    {
                        if (!this.IsValidChar(position, text[textIndex]))
                            return false;
                        this.positions[position].Value = text.Substring(textIndex, 1);
                        textIndex++;
                    }
                }
                if (textIndex < text.Length)
                    return false;
            }
            else
            {
                textIndex = text.Length - 1;
                for (int position = this.positions.Length - 1; position >= 0; position--)
                {
                    if (textIndex >= 0 && !this.positions[position].Literal)
                    {
                        if (!this.IsValidChar(position, text[textIndex]))
                            return false;
                        this.positions[position].Value = text.Substring(textIndex, 1);
                        textIndex--;
                    }
                }
                if (textIndex != -1)
                    return false;
            }
            return this.IsComplete();
        }

        /// <summary>
        /// Each position contributes its value, or one space when it is empty. A literal
        /// contributes its whole value string, which may be a separator longer than one character.
        /// </summary>
        private string BuildText()
        {
            char blank = ' ';
            StringBuilder builder = new StringBuilder(this.positions.Length);
            for (int index = 0; index < this.positions.Length; index++)
            {
                if (this.positions[index].Value == null || this.positions[index].Value.Length == 0)
                {
                    builder.Append(blank);
                }
                else
                {
                    builder.Append(this.positions[index].Value);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Checks the position's flags in turn. Digits mean the Unicode decimal-digit category, so
        /// non-ASCII digits pass too. Letters are upper- or lowercase only. Space means a space
        /// separator. Sign means one of two fixed strings in the manager's culture.
        /// </summary>
        private bool IsValidChar(int position, char character)
        {
            if (this.positions[position].AnyChar)
                return true;
            if (this.positions[position].Digit && char.GetUnicodeCategory(character) == UnicodeCategory.DecimalDigitNumber)
                return true;
            if (this.positions[position].Letter && (char.GetUnicodeCategory(character) == UnicodeCategory.LowercaseLetter || char.GetUnicodeCategory(character) == UnicodeCategory.UppercaseLetter))
                return true;
            if (this.positions[position].Space && char.GetUnicodeCategory(character) == UnicodeCategory.SpaceSeparator)
                return true;
            if (this.positions[position].Sign && (character.ToString(this.manager.CurrentCulture) == global::a.yb("ᒔ") || character.ToString(this.manager.CurrentCulture) == global::a.yb("ᒖ")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A match is complete unless a required placeholder is still empty, or a stored character
        /// fails its position's test.
        /// </summary>
        private bool IsComplete()
        {
            if (this.hasMask)
            {
                for (int index = 0; index < this.positions.Length; index++)
                {
                    if (!this.positions[index].Literal && ((this.positions[index].Required && this.positions[index].Value != null && this.positions[index].Value.Length == 0) || (this.positions[index].Value != null && this.positions[index].Value.Length > 0 && !this.IsValidChar(index, this.positions[index].Value[0]))))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Kept in an array and always changed through positions[i], which writes into the array
        /// element; a copy in a local variable would not write back. For a literal, Value is fixed
        /// text; for a placeholder, it is the matched character or an empty string.
        /// </summary>
        private struct MaskPosition
        {
            internal bool Required;
            internal string Value;
            internal bool Letter;
            internal bool Digit;
            internal bool Space;
            internal bool Sign;
            internal bool AnyChar;
            internal bool Literal;
        }
    }
}
