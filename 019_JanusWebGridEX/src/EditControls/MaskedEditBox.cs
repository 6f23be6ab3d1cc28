/*
 * Implements an ASP.NET text box whose content is checked against an input mask on the server and
 * described to client script. ParseMask turns the Mask string into an array of per-position
 * elements, each either fixed literal text or a slot with character filters. The Text setter fits
 * a value into those slots through AssignText, and DefineText stores the padded result in
 * ViewState under "rawText" and raises TextChanged. Reading Text composes the slot contents back
 * through TextContent, and UnmaskedText and IsTextValid read the same element state. Because the
 * element array lives only in fields, LoadViewState and the Mask setter call ParseMask before text
 * is refitted, and posted values come back through LoadPostData as raw text.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Web.UI;
using Janus.Web.GridEX.EditControls.Design;
using System.Collections.Specialized;
using System.Globalization;
using System.Drawing;
using System.Text;
using Janus.Web.Common;

namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// A text box that applies an input mask to its content.
	/// </summary>
	[ToolboxData("<{0}:MaskedEditBox runat=server></{0}:MaskedEditBox>")]
	[ValidationProperty("Text")]
	[ToolboxBitmap(typeof(MaskedEditBox), "MaskedEditBox.bmp")]	
	[LicenseProvider(typeof(JNSBR))]
	public class MaskedEditBox : EditBox
	{
		/// <summary>
		/// The default mask substitution character.
		/// </summary>
		protected const char defaultPromptChar = '_';

		/// <summary>
		/// Initializes a new instance of the <see cref="MaskedEditBox"/> class.
		/// </summary>
		public MaskedEditBox() : base()
		{			
		}

		/// <summary>
		/// Validates the license.
		/// </summary>
		protected override void ValidateLicense()
		{
			// Hands the base license check this control's own type.
			base.ValidateLicense(typeof(MaskedEditBox));
		}

		/// <summary>
		/// One entry per mask position: text holds either the literal's fixed text or the single
		/// character entered, required makes an empty text fail EvaluateMaskedContent, and the
		/// allow flags are the filters HasContent applies to a candidate character.
		/// </summary>
		private struct MaskedEditBoxMaskElement
		{
			internal bool required;
			internal string text;

			internal bool allowLetter;
			internal bool allowDigit;
			internal bool allowSpace;
			internal bool allowSign;
			internal bool allowAny;

			internal bool isLiteral;
		}        
		/// <summary>
		/// Always false, so every CreateDefaultTextContent call in this class pads empty positions
		/// with spaces; PromptChar reaches only the client definition.
		/// </summary>
		internal bool ShowPromptChar
		{
			get
			{
				return false;                        
			}
		}



		/// <summary>
		/// True only while AssignValidatedRawText runs the Text setter; HasContent then accepts
		/// separator characters, which lets a space-padded stored value be fitted back into the
		/// mask.
		/// </summary>
		private bool assigningRawText;
		/// <summary>
		/// Set by ParseMask for a non-empty mask; the Text setter clears it when a value cannot be
		/// fitted, after which the value is kept verbatim and IsTextValid reports false.
		/// </summary>
		private bool hasMask;
		/// <summary>
		/// Becomes true in LoadPostData when a posted value differs from Text and is only sent to
		/// the client definition; as a plain field it is false again on every new instance.
		/// </summary>
		private bool showPromptOnLeave;
		/// <summary>
		/// True means the assign methods fill elements starting at the first one; ParseMask sets it
		/// false when the mask contains '#', and they then fill from the last element backwards.
		/// </summary>
		private bool maskRightToLeft = true;
		/// <summary>
		/// Rebuilt by ParseMask and not persisted, so the element texts holding the current content
		/// exist only within a request until LoadViewState rebuilds and refills them.
		/// </summary>
		private MaskedEditBoxMaskElement[] maskElements = new MaskedEditBoxMaskElement[0];
		/// <summary>
		/// Mirrors the isUserReset argument of the last DefineText call; when false the design-mode
		/// Text getter returns an empty string, as after the Mask setter stores its default.
		/// </summary>
		private bool paintText = true;

		/// <summary>
		/// Gets or sets a value indicating whether literals should be included when updating a masked value.
		/// </summary>
		/// <value><c>true</c> if literals should be included; otherwise, <c>false</c>.</value>		
		[Description("Gets or sets a value indicating whether literals should be included when updating a masked value.")]
		[DefaultValue(true)]
		public bool IncludeLiterals
		{
			get
			{
                object literals = this.ViewState["IncludeLiterals"];
				return literals == null ? true : (bool) literals;
			}
			set
			{				
				if (value != IncludeLiterals)
				{
                    // Only false is written to ViewState; true is stored as null, so a missing
                    // entry reads back as the default.
                    if (value)
                        this.ViewState["IncludeLiterals"] = null;
                    else
                        this.ViewState["IncludeLiterals"] = value; 
				}
			}
		}

		/// <summary>
		/// Gets the clipboard copy to be used when the edit control content is not valid.
		/// </summary>
		/// <value>The clipboard copy.</value>
		protected internal override string InvalidEditControlCopy
		{
			get
			{
				return "Following information was left out by the user when editing.\n\n";
			}
		}

		/// <summary>
		/// Gets or sets the input mask when editing the control.
		/// </summary>
		/// <value>The mask.</value>
		[Editor(typeof(InputMaskEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[Description("Represents the input mask when editing the control.")]
		public string Mask
		{
			get
			{
                // Null and empty ViewState entries both read as String.Empty, so callers only need
                // a Length check.
                string mask = (string)this.ViewState["mask"];
                if ((mask != null) && (!String.IsNullOrEmpty(mask)))
                    return mask;
                return String.Empty;
			}
			set
			{
				if (value != Mask)
				{
					// The current content is captured before the mask changes: the composed masked
					// Text when a mask is active, else the stored raw value, so it can be refitted
					// under the new mask.
					string oldText;
					if (hasMask)
					{
						oldText = Text;
					}
					else
					{
						oldText = RawText;
					}

					if ((value == null) || (value.Length == 0))
                        this.ViewState["mask"] = null;
					else
                        this.ViewState["mask"] = value;

					// ParseMask reads Mask back from ViewState, so it must run after the entry
					// above is written.
					ParseMask();

					if (hasMask == true)
					{
						// Refits the old content without separator leniency; if it does not fit,
						// every non-literal element is cleared and the new mask starts empty.
						if (!AssignText(oldText, false))
						{
							ResetDefaults(0, maskElements.Length);
						}
                        // Outside a sited control on a page, a stored value that already exists is
                        // left as it is instead of being replaced by the mask's padded default.
                        if (this.Site == null || this.Page == null)
						{
							if (RawText.Length > 0)
							{
								return;
							}
						}
						// Stores the padded composition with isUserReset false, so paintText
						// becomes false and the designer shows an empty Text.
						DefineText(CreateDefaultTextContent(ShowPromptChar), false);
					}
					else
					{
						// With no mask the element array is empty, so the Text setter stores the
						// old content verbatim.
						Text = oldText;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the character used to prompt a user for input when a mask is used.
		/// </summary>
		/// <value>The prompt char.</value>
		[DefaultValue(defaultPromptChar)]
		[Description("Gets or sets the character used to prompt a user for input when a mask is used.")]
		public char PromptChar
		{
			get
			{
                object promptChar = this.ViewState["promptChar"];
				if (promptChar != null)
				{
					return (char) promptChar;
				}
				return defaultPromptChar;
			}
			set
			{				
				if (value != PromptChar)
				{
					// A value equal to the default '_' is stored as null, so ViewState only
					// carries a non-default prompt character.
					if (string.Compare(value.ToString(), defaultPromptChar.ToString(), true) == 0)
						this.ViewState["promptChar"] = null;
                    else
                        this.ViewState["promptChar"] = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <returns>The text associated with this control.</returns>		
		[DefaultValue("")]
		[Description("Gets or sets the text associated with this control.")]
		public string Text
		{
			get
			{
                // In design mode an empty composition falls back to the stored raw value, and a
                // default stored by the Mask setter hides the text altogether; at run time only
                // the composition is returned.
                if (this.Site != null && this.Site.DesignMode)
				{
					if (!paintText)
					{
						return string.Empty;
					}
					else
					{
						string localText = TextContent();
						if (localText.Length == 0)
						{
							localText = RawText;
						}
						return localText;
					}
				}
				else
				{
					return TextContent();
				}
			}
			set
			{			 			
                // Each assignment starts with cleared elements and re-enables masked mode, undoing
                // a previous assignment that fell back to verbatim storage.
                if ((maskElements != null) && (maskElements.Length > 0))
				{
					ResetDefaults(0, maskElements.Length);
					hasMask = true;
				}

				if (hasMask)
				{
					// An empty value stores the padding: for the mask 99-99 this is two spaces,
					// the hyphen and two spaces.
					if ((value == null) || (value.Length == 0))
					{
						ResetDefaults(0, maskElements.Length);
						DefineText(CreateDefaultTextContent(ShowPromptChar));
					}
					else
					{
						// On success the stored value is the element texts with spaces in unfilled
						// slots, not the value as given; for mask 99-99 both 1234 and 12-34 are
						// stored as 12-34.
						if (AssignText(value, true))
						{
							DefineText(CreateDefaultTextContent(ShowPromptChar));
						}
						else
						{
							// A value that fits in neither direction is stored exactly as given
							// and masked mode stays off until the next assignment.
							hasMask = false;
							DefineText(value);
						}
					}
				}
				else
				{
					if ((value == null) || (value.Length == 0))
					{
						// Reached only when no elements exist; if a mask is still set, an empty
						// value restores masked mode and its padded default instead of clearing
						// the stored value.
						if (Mask != null && Mask.Length > 0)
						{
							ResetDefaults(0, maskElements.Length);
							hasMask = true;
							DefineText(CreateDefaultTextContent(ShowPromptChar));
						}
						else
						{
							DefineText(value);
						}
					}
					else
					{
						DefineText(value);
					}
				}
			}
		}

		/// <summary>
		/// Gets the text without the mask.
		/// </summary>
		/// <value>The unmasked text.</value>
		[Browsable(false)]
		public string UnmaskedText
		{
			get
			{
				// Concatenates only non-literal, non-empty element texts; mask 99-99 holding 12-34
				// yields 1234.
				if (hasMask)
				{
					StringBuilder unmask = new StringBuilder(maskElements.Length);
					for (int i = 0; i < maskElements.Length; i++)
					{
						if (maskElements[i].text != null && maskElements[i].text.Length != 0 && !maskElements[i].isLiteral)
						{
							unmask.Append(maskElements[i].text);
						}
					}
					return unmask.ToString();
				}
				else
				{
					return RawText;
				}
			}
		}

		/// <summary>
		/// Determines whether the text is valid to current mask.
		/// </summary>
		public  bool IsTextValid()
		{
			if (Mask.Length > 0)
			{
				// hasMask is false while a mask is set only after an assignment failed to fit, so
				// the stored text does not match the mask.
				if (hasMask == false)
				{
					return false;
				}
				else
				{
					// Literals are switched off temporarily so Text holds only entered characters;
					// the original setting is restored right after.
					bool iL = this.IncludeLiterals;
					IncludeLiterals = false;
					string txt = Text;
					IncludeLiterals = iL;

					// No entered characters counts as valid, even when the mask has required
					// positions.
					if (txt.Length == 0)
					{
						return true;
					}
					else
					{
						// Checks that every required position is filled and every stored character
						// still passes its filter.
						return EvaluateMaskedContent(true);
					}
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Adds the attributes to render.
		/// </summary>
		/// <param name="output">The output.</param>
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);

			// The stored padded value is preferred so the client receives literals and spacing;
			// the value attribute is omitted when both sources are empty.
			string textToAdd = RawText;
			if (textToAdd.Length == 0)
				textToAdd = Text;
			if (textToAdd.Length > 0)
				output.AddAttribute(HtmlTextWriterAttribute.Value, textToAdd);
		}

		private string GetClientDefinition()
		{
			// Doubled braces are literal braces for String.Format; the user-supplied strings are
			// JavaScript-encoded, and the separators come from the same JNSBQ.a() formats
			// ParseMask uses for '.', ',', ':' and '/'.
			string strTemplate =
				"new Object({{mask:\"{0}\",promptChar:\"{1}\",characterCasing:{2},defaultText:\"{3}\",includeLiterals:{4},showPromptOnLeave:{5},decimalSeparator:\"{6}\",groupSeparator:\"{7}\",timeSeparator:\"{8}\",dateSeparator:\"{9}\"}})";

			return String.Format(strTemplate,
				HttpUtility.JavaScriptStringEncode(this.Mask),
				HttpUtility.JavaScriptStringEncode(this.PromptChar.ToString()),
				(int) this.CharacterCasing,
				HttpUtility.JavaScriptStringEncode(this.Text),
				this.IncludeLiterals ? "true" : "false",
				this.showPromptOnLeave ? "true" : "false",
				Janus.Web.GridEX.Internal.JNSBQ.a().NumberFormat.NumberDecimalSeparator,
				Janus.Web.GridEX.Internal.JNSBQ.a().NumberFormat.NumberGroupSeparator, 
				Janus.Web.GridEX.Internal.JNSBQ.a().DateTimeFormat.TimeSeparator, 
				Janus.Web.GridEX.Internal.JNSBQ.a().DateTimeFormat.DateSeparator);
		}

		private string GetClientRegister()
		{
			StringBuilder sb = new StringBuilder();
			
			// The script block is identified by ClientID and only calls into the client settings
			// object when that object is defined, passing the mask definition together with the
			// ClientEvents client definition.
			sb.AppendFormat(
                "<script language=\"javascript\" id=\"{0}\">if (typeof(Janus.Web.GridEX.EditControls.maskedEditBoxSettings) != \"undefined\"){{Janus.Web.GridEX.EditControls.maskedEditBoxSettings.aiphfiejaepsah (new Array(\"{1}\", {2}))}}</script>"
, 
				this.ClientID,
				this.GetClientDefinition(), 
				((Janus.Web.Common.IJanusClient) this.ClientEvents).ClientDefinition);
            return sb.ToString();
        }

        /// <summary>
        /// Registers the edit control definition.
        /// </summary>
        protected override void RegisterEditControlDefinition()
		{										        
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(
				"{0}"
				, GetClientRegister() );
			   
			// During an AJAX callback the script goes through the AJAX script manager with new
			// lines stripped; otherwise it is a page startup script. Both use ClientID plus
			// _maskedEditBox_cDefinition as key, and ClientScriptManager ignores a second
			// registration of the same type and key.
			if (this.IsAJAXCallback)            
                Janus.Web.Common.JanusCommon.RegisterAJAXStartupScriptEx(this.AjaxScriptManager, this, typeof(MaskedEditBox), String.Format("{0}_maskedEditBox_cDefinition", this.ClientID), this.AJAXScriptID, StripNewLineCharacters(this.GetClientRegister(), String.Empty));                                        
			else            
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), String.Format("{0}_maskedEditBox_cDefinition", this.ClientID), sb.ToString());

			// When the base supplies a css file, a snippet setting a link's href to it is
			// registered through the AJAX startup helper under its own key.
			if ((cssFile != null) && (cssFile.Length > 0))
			{
				string p = String.Format("d.links[m].href=\"{0}\"", cssFile.ToString());
                Janus.Web.Common.JanusCommon.RegisterAJAXStartupScriptEx(this.AjaxScriptManager, this, typeof(MaskedEditBox), String.Format("{0}_maskedEditBox_cssDefinition", this.ClientID), this.AJAXScriptID, StripNewLineCharacters(p, String.Empty)); 
			}	
		}

		private void ResetDefault(int elementIndex)
		{
			// Out-of-range indexes and the unmasked state are no-ops; literal elements keep their
			// fixed text and only entry slots are emptied to an empty string.
			if (hasMask && (elementIndex >= 0) && (elementIndex < maskElements.Length))
			{
				if (maskElements[elementIndex].isLiteral == false)
				{
					maskElements[elementIndex].text = "";
				}
			}
		}

		private void ResetDefaults(int startIndex, int count)
		{
			// A zero or negative count still resets startIndex once; ResetDefault's range check
			// turns that into a no-op on an empty array.
			if (count <= 0)
			{
				count = 1;
			}
			for (int i = startIndex; i < (startIndex + count); i++)
			{
				ResetDefault(i);
			}
		}

		private bool AssignText(string content, bool makeAmbigous)
		{
			// The literal-matching pass runs first and only if it fails is the value treated as
			// bare entry characters. For mask 99-99, 12-34 succeeds in the first pass, while 1234
			// fails there at the hyphen and succeeds in the second. Each pass resets the elements
			// first, so a failed pass leaves nothing behind.
			if ((!AssignLeftToRight(content, makeAmbigous)) && (!AssignRightToLeft(content, makeAmbigous)))
			{
				return false;
			}

			return true;
		}

		private bool HasContent(int elementIndex, char ch, bool makeAmbigous)
		{
			if (maskElements[elementIndex].allowAny)
			{
				return true;
			}

            // Separators pass any filter only when raw text is assigned with makeAmbigous set,
            // which is how spaces padding a stored value survive LoadViewState and LoadPostData.
            if (assigningRawText)
			{
				if (makeAmbigous && Char.IsSeparator(ch))
				{
					return true;
				}
			}

			// Any Unicode decimal digit is accepted, not just 0 to 9.
			if (maskElements[elementIndex].allowDigit && (Char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.DecimalDigitNumber))
			{
				return true;
			}
			if (maskElements[elementIndex].allowLetter)
			{
				UnicodeCategory cat = Char.GetUnicodeCategory(ch);
				// Only upper- and lower-case letters qualify; other letter categories are
				// rejected.
				if ((cat == UnicodeCategory.LowercaseLetter) || (cat == UnicodeCategory.UppercaseLetter))
				{
					return true;
				}
			}
			if (maskElements[elementIndex].allowSpace && (Char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.SpaceSeparator))
			{
				return true;
			}
			if (maskElements[elementIndex].allowSign)
			{
				// Sign slots accept only a plus or minus sign, compared as strings.
				if (ch.ToString(Janus.Web.GridEX.Internal.JNSBQ.a()) == "+" 
				 || ch.ToString(Janus.Web.GridEX.Internal.JNSBQ.a()) == "-")
				{
					return true;
				}
			}
			return false;
		}

		private bool AssignRightToLeft(string content, bool makeAmbigous)
		{
			ResetDefaults(0, maskElements.Length);
			int contentIndex;
			// Non-literal elements take one content character each; literal elements are skipped
			// and never compared with the content, so the content must hold only the entry
			// characters.
			if (maskRightToLeft)
			{
				contentIndex = 0;
				for (int i = 0; i < maskElements.Length; i++)
				{
					if ((content.Length > contentIndex) && (maskElements[i].isLiteral == false))
					{
						if (HasContent(i, content[contentIndex], makeAmbigous) == false)
						{
							return false;
						}
						maskElements[i].text = content.Substring(contentIndex, 1);
						contentIndex++;
					}
				}
				// Leftover content means the value has more characters than entry slots. Fewer
				// characters are accepted here, leaving later slots empty for
				// EvaluateMaskedContent to judge.
				if (contentIndex < content.Length)
				{
					return false;
				}
			}
			else
			{
				// With '#' in the mask the content is right-aligned: for mask #aaa, 12 fills the
				// last two slots and the first stays empty, composing to a space followed by 12.
				contentIndex = content.Length - 1;
				for (int i = maskElements.Length - 1; i >= 0; i--)
				{
					if ((contentIndex >= 0) && (maskElements[i].isLiteral == false))
					{
						if (HasContent(i, content[contentIndex], makeAmbigous) == false)
						{
							return false;
						}
						maskElements[i].text = content.Substring(contentIndex, 1);
						contentIndex--;
					}
				}
				if (contentIndex != -1)
				{
					return false;
				}
			}

			return EvaluateMaskedContent(makeAmbigous);
		}

		private bool AssignLeftToRight(string content, bool includeSeparator)
		{

			// Content longer than the element count can never match one character per element, so
			// it is rejected before any reset.
			if (content.Length > maskElements.Length)
			{
				return false;
			}

			ResetDefaults(0, maskElements.Length);
			int contentIndex = 0;
			if (maskRightToLeft)
			{
				for (int i = 0; i < maskElements.Length; i++)
				{
					if (content.Length > contentIndex)
					{
						// A literal must appear at exactly this position in the content, compared
						// one character at a time.
						if (maskElements[i].isLiteral)
						{
							if (content.Substring(contentIndex, 1) != maskElements[i].text)
							{
								return false;
							}
							contentIndex++;
						}
						else if (!HasContent(i, content[contentIndex], includeSeparator))
						{
							// A non-fitting character at an optional slot leaves that slot empty
							// without consuming the character, so it is tried against the next
							// element; at a required slot the pass fails.
							if (maskElements[i].required)
							{
								// A separator at a required slot ends the pass as a success at
								// once, skipping the final EvaluateMaskedContent check and leaving
								// later slots empty.
								if (includeSeparator && Char.IsSeparator(content[contentIndex]))
								{
									return true;
								}
							
								return false;
							}
						}
						else
						{
							maskElements[i].text = content.Substring(contentIndex, 1);
							contentIndex++;
						}
					}
				}
			}
			else
			{
				// Mirrors the loop above, walking from the last element and last character
				// backwards.
				contentIndex = content.Length - 1;
				for (int i = maskElements.Length - 1; i >= 0; i--)
				{
					if (contentIndex >= 0)
					{
						if (maskElements[i].isLiteral)
						{
							if (content.Substring(contentIndex, 1) != maskElements[i].text)
							{
								return false;
							}
							contentIndex--;
						}
						else if (!HasContent(i, content[contentIndex], includeSeparator))
						{
							if (maskElements[i].required)
							{
								if (includeSeparator && Char.IsSeparator(content[contentIndex]))
								{
									return true;
								}

								return false;
							}
						}
						else
						{
							maskElements[i].text = content.Substring(contentIndex, 1);
							contentIndex--;
						}
					}
				}
			}

			return EvaluateMaskedContent(includeSeparator);
		}


		/// <summary>
		/// Evaluates the masked content.
		/// </summary>
		/// <param name="makeAmbigous">if set to <c>true</c>, separators are accepted where assigning raw text.</param>
		/// <returns><c>true</c> if the content matches the mask; otherwise, <c>false</c>.</returns>
		private bool EvaluateMaskedContent(bool makeAmbigous)
		{
			// Without a mask any content is valid.
			if (hasMask)
			{
				for (int i = 0; i < maskElements.Length; i++)
				{
					if (maskElements[i].isLiteral == false)
					{
						// account for mask element has to have content, but current default
						// is a 0-length string ("")
						if (maskElements[i].required)
						{
							// Only an empty string counts as missing; an element whose text is
							// still null from ParseMask, before any reset, is not rejected here.
							if (maskElements[i].text != null)
							{
								if (maskElements[i].text.Length == 0)
								{
									return false;
								}
							}
						}
						// part of a mask that is not literal - verify content is compatible with filter
						if (maskElements[i].text != null)
						{
							if (maskElements[i].text.Length > 0)
							{
								// Re-runs HasContent on the stored character with the same
								// makeAmbigous flag that was used while assigning.
								if (!HasContent(i, maskElements[i].text[0], makeAmbigous))
								{
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}

		private string CreateDefaultTextContent(bool showPrompt)
		{
			if (hasMask)
			{
				// Empty slots get PromptChar only when showPrompt is set and a space otherwise;
				// literal texts are always included.
				char pc = PromptChar;
				if (!showPrompt)
				{
					pc = ' ';
				}
				StringBuilder sb = new StringBuilder(maskElements.Length);

				for (int i = 0; i < maskElements.Length; i++)
				{
					if ((maskElements[i].text == null) || (maskElements[i].text.Length == 0))
					{
						sb.Append(pc);
					}
					else
					{
						sb.Append(maskElements[i].text);
					}
				}
                
				return sb.ToString();
			}
			else
			{
				return RawText;
			}
		}

		private string RawText
		{
			get
			{
                // The stored, usually padded, value written by DefineText; a missing entry reads
                // as an empty string.
                string text = (string)this.ViewState["rawText"];
				if (text != null)
				{
					return text;
				}
				return string.Empty;
			}
		}

		private void DefineText(string content, bool isUserReset)
		{
			// Empty content removes the entry so RawText reads back as empty.
			if ((content == null) || (content.Length == 0))
                this.ViewState["rawText"] = null;
			else
                this.ViewState["rawText"] = content;
			paintText = isUserReset;
			// TextChanged is raised on every call, including from the Mask setter and
			// LoadViewState, whether or not the stored value differs.
			OnTextChanged();
		}

		private void DefineText(string content)
		{
			DefineText(content, true);
		}


		private void AssignValidatedRawText(string content)
		{
            // The flag only brackets the setter call, so separator leniency in HasContent applies
            // to posted and restored values alone.
            assigningRawText = true;
			Text = content;
            assigningRawText = false;
		}

		private string TextContent()
		{
			if (hasMask)
			{
				// Stays true only when no non-literal element contributed text; in that case an
				// empty string is returned, so a mask holding only literals reads as empty.
				bool hasContent = true;
				StringBuilder sb = new StringBuilder(maskElements.Length);
				for (int i = 0; i < maskElements.Length; i++)
				{
					if (maskElements[i].text != null)
					{
						if (maskElements[i].text.Length != 0)
						{
							// Literal texts are added only when IncludeLiterals is set; entry
							// characters always are.
							if (IncludeLiterals || maskElements[i].isLiteral == false)
							{
								sb.Append(maskElements[i].text);
								if (maskElements[i].isLiteral == false)
								{
									// if we reach here then there was a mask element that was not literal
									hasContent = false;
								}
							}
						}
					}
				}

				if (hasContent)
				{
					return "";
				}
				else
				{
					// Casing applies to the whole composed string, literals included.
					switch (CharacterCasing)
					{
						case CharacterCasing.Upper:
							return sb.ToString().ToUpper();
						case CharacterCasing.Lower:
							return sb.ToString().ToLower();
						default:
							return sb.ToString();
					}
				}
			}
			else
            {                
				return RawText;
			}
		}


		private void ParseMask()
		{
			// The mask is read from ViewState, so callers must have stored or restored it first.
			string content = Mask;
			if (content.Length > 0)
			{
				bool escapePending = false;
				// Direction and masked state are reset on every parse, before the mask characters
				// can change them.
				maskRightToLeft = true;
				hasMask = true;
				// First pass - find the # of matchable items in the mask (used to size array)
				int countContentLength = 0;
				int i;
				string ch;
				// First pass counts elements: a backslash starts an escape and takes no slot, the
				// escaped character takes one, '#' takes none and every other character takes one.
				// For the mask \A99# the count is 3.
				for (i = 0; i < content.Length; i++)
				{
					ch = content.Substring(i, 1);
					if (escapePending == false)
					{
						if (ch == "\\")
						{
							escapePending = true;
						}
						else
						{
							if (ch != "#")
							{
								countContentLength++;
							}
						}
					}
					else
					{
						countContentLength++;
						escapePending = false;
					}
				}

				// Second pass - create and populate array
				escapePending = false;
				// Elements start with all flags false and null text; only the flags set below
				// apply to each slot.
				maskElements = new MaskedEditBoxMaskElement[countContentLength];
				int maskIndex = 0;
				for (int ci = 0; ci < content.Length; ci++)
				{
					string c = content.Substring(ci, 1);
					if (escapePending == false)
					{
						if (c != "\\")
						{
							switch (c)
							{
								// '#' only switches the fill direction; continue skips the index
								// increment so it takes no slot.
								case "#":
									maskRightToLeft = false;
									continue;
								// A: required digit. a and L: optional digit, sign or space. &:
								// required letter. C: optional letter. W: required digit or
								// letter, w its optional form. 9: required, any character.
								case "A":
									maskElements[maskIndex].required = true;
									maskElements[maskIndex].allowDigit = true;
									break;
								case "a":
								case "L":
									maskElements[maskIndex].allowDigit = true;
									maskElements[maskIndex].allowSign = true;
									maskElements[maskIndex].allowSpace = true;
									break;
								case "&":
									maskElements[maskIndex].required = true;
									maskElements[maskIndex].allowLetter = true;
									break;
								case "C":
									maskElements[maskIndex].allowLetter = true;
									break;
								case "W":
									maskElements[maskIndex].required = true;
									maskElements[maskIndex].allowDigit = true;
									maskElements[maskIndex].allowLetter = true;
									break;
								case "w":
									maskElements[maskIndex].allowDigit = true;
									maskElements[maskIndex].allowLetter = true;
									break;
								case "9":
									maskElements[maskIndex].required = true;
									maskElements[maskIndex].allowAny = true;
									break;
								case "#9":
									maskElements[maskIndex].allowAny = true;
									break;
								// These four characters become literals holding the decimal,
								// group, time and date separators from JNSBQ.a(), matching the
								// separators sent to the client.
								case ".":
									maskElements[maskIndex].isLiteral = true;
									maskElements[maskIndex].text = Janus.Web.GridEX.Internal.JNSBQ.a().NumberFormat.NumberDecimalSeparator;
									break;
								case ",":
									maskElements[maskIndex].isLiteral = true;
									maskElements[maskIndex].text = Janus.Web.GridEX.Internal.JNSBQ.a().NumberFormat.NumberGroupSeparator;
									break;
								case ":":
									maskElements[maskIndex].isLiteral = true;
									maskElements[maskIndex].text = Janus.Web.GridEX.Internal.JNSBQ.a().DateTimeFormat.TimeSeparator;
									break;
								case "/":
									maskElements[maskIndex].isLiteral = true;
									maskElements[maskIndex].text = Janus.Web.GridEX.Internal.JNSBQ.a().DateTimeFormat.DateSeparator;
									break;
								// Any other character is a literal standing for itself.
								default:
									maskElements[maskIndex].isLiteral = true;
									maskElements[maskIndex].text = c;
									break;
							}
							maskIndex++;
						}
						else
						{
							escapePending = true;
						}
					}
					else
					{
						// An escaped character is always a literal, even a mask character such as
						// A or #.
						maskElements[maskIndex].isLiteral = true;
						maskElements[maskIndex].text = c;
						maskIndex++;
						escapePending = false;
					}
				}
			}
			else
			{
				hasMask = false;
				maskElements = new MaskedEditBoxMaskElement[0];
			}
		}

		private void OnTextChanged()
		{
			// Handlers are looked up in the control's Events list under the shared static key.
			EventHandler handler = (EventHandler) Events[EventTextChanged];
			if (handler != null) handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// One key object shared by all instances, used as the Events list key for TextChanged.
		/// </summary>
		private static object EventTextChanged = new object();

		/// <summary>
		/// Occurs when the content of the text box is changed.
		/// </summary>
		[Description("Occurs when the content of the text box is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				Events.AddHandler(EventTextChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventTextChanged, value);
			}
		}

		// ----------------------------------------- WEB FORM METHODS ------------------------------ /
		

		/// <summary>
		/// When implemented by a class, processes a postback data for an ASP.NET server control.
		/// </summary>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="collection">The collection of all incoming name values.</param>
		/// <returns>
		/// true if the server control's state changes as a result of the postback; otherwise, false.
		/// </returns>
		protected override bool LoadPostData(string postDataKey, NameValueCollection collection)
		{
			// The posted value is read under ClientID rather than postDataKey.
			string newvalue = collection[this.ClientID];

			// An enabled, visible control proceeds even with no posted value; a null value then
			// reaches the Text setter, which treats it as empty.
			if (newvalue != null || (Enabled && Visible))
			{
				if (!Text.Equals(newvalue))
				{
					// Any posted change sets showPromptOnLeave, which is emitted as true in the
					// client definition rendered afterwards.
					showPromptOnLeave = true;
					AssignValidatedRawText(newvalue);
				}
			}
			// Always false, so no post-data-changed notification is requested; TextChanged is
			// raised through DefineText instead.
			return false;
		}

		/// <summary>
		/// Restores view-state information from a previous page request that was saved by the Janus.Web.GridEX.EditControls.MaskedEditBox.SaveViewState() method.
		/// </summary>
		/// <param name="state">An object that represents the control state to restore.</param>
		protected override void LoadViewState(object state)
		{
			base.LoadViewState(state);
			// Base state must be restored first: ParseMask reads Mask from ViewState to rebuild
			// the element array, which is not persisted.
			ParseMask();

			string baseText = (string) this.ViewState["rawText"];
			
			// After parsing a non-empty mask, Text composes from empty elements, so a stored
			// non-empty value differs and is refitted through the raw-text path, restoring the
			// element contents and storing the value again.
			if (!Text.Equals(baseText))
			{
				AssignValidatedRawText(baseText);
			}
		}
		
	}
}
