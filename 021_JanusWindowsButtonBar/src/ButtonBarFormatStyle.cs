/*
 * Holds one set of button bar formatting values (colors, alpha modes, gradient mode, blend factors
 * and font parts) and turns them into brushes, colors and fonts for painting. An unset value is
 * marked by Empty, -1, 0 or an empty string. Explicit fields win over the default* fields, which
 * ApplyPredefinedStyle fills from a color scheme according to the predefined style and the bar
 * style. Clone and Merge lay a second style's set values over a detached copy of this one, and the
 * XML layout and designer hooks persist only explicitly set values. Setters repaint or re-lay out
 * the owner's ButtonBar unless the style is a detached copy, and the cached font and brushes live
 * until DisposeResources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a collection of attributes that can be applied to a button bar to specify formatting information.
    /// </summary>
    [Localizable(true), TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ButtonBarFormatStyle : IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Reads every persisted property and falls back to the same unset marker each field starts
        /// with, so a property that Serialize skipped comes back unset. Fields are assigned
        /// directly, so nothing is repainted, and cached brushes built before the call are kept.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.predefinedStyle = (PredefinedStyle)JanusLayoutReader.GetPropertyValue(info, "PredefinedStyle", typeof(PredefinedStyle), PredefinedStyle.None);		
		this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, "Alpha", typeof(int), -1);		
		this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(Color), Color.Empty);		
		this.backColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);		
		this.backColorGradient = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColorGradient", typeof(Color), Color.Empty);		
		this.backColorGradientAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorGradientAlphaMode", typeof(AlphaMode), AlphaMode.Empty);		
		this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradientMode", typeof(BackgroundGradientMode), BackgroundGradientMode.Empty);		
		this.blend = (float)JanusLayoutReader.GetPropertyValue(info, "Blend", typeof(float), -1f);		
		this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, "BlendGradient", typeof(float), -1f);		
		this.font = (System.Drawing.Font)JanusLayoutReader.GetPropertyValue(info, "Font", typeof(System.Drawing.Font), null);		
		this.fontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontBold", typeof(TriState), TriState.Empty);		
		this.fontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontItalic", typeof(TriState), TriState.Empty);		
		this.fontName = (string)JanusLayoutReader.GetPropertyValue(info, "FontName", typeof(string), "");		
		this.fontSize = (float)JanusLayoutReader.GetPropertyValue(info, "FontSize", typeof(float), 0.0f);		
		this.fontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontStrikeout", typeof(TriState), TriState.Empty);		
		this.fontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontUnderline", typeof(TriState), TriState.Empty);		
		this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(Color), Color.Empty);		
		this.foreColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "ForeColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);		
        }

        /// <summary>
        /// Writes only properties that hold a set value, under the same names Deserialize reads; a
        /// style with nothing set writes nothing. Each test reads the raw field, so predefined
        /// defaults filled in by ApplyPredefinedStyle are never written.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.predefinedStyle != PredefinedStyle.None)
            {
                info.AddValue("PredefinedStyle", this.predefinedStyle);
            }

            if (this.alpha != AlphaEmpty)
            {
                info.AddValue("Alpha", this.alpha);
            }

            if (this.backColor != Color.Empty)
            {
                info.AddValue("BackColor", this.backColor);
            }

            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue("BackColorAlphaMode", this.backColorAlphaMode);
            }

            if (this.backColorGradient != Color.Empty)
            {
                info.AddValue("BackColorGradient", this.backColorGradient);
            }

            if (this.backColorGradientAlphaMode != AlphaMode.Empty)
            {
                info.AddValue("BackColorGradientAlphaMode", this.backColorGradientAlphaMode);
            }

            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                info.AddValue("BackgroundGradientMode", this.backgroundGradientMode);
            }

            if (this.blend != -1f)
            {
                info.AddValue("Blend", this.blend);
            }

            if (this.BlendGradient != -1f)
            {
                info.AddValue("BlendGradient", this.blendGradient);
            }

            if (this.font != null)
            {
                info.AddValue("Font", this.font);
            }

            if (this.fontBold != TriState.Empty)
            {
                info.AddValue("FontBold", this.fontBold);
            }

            if (this.fontItalic != TriState.Empty)
            {
                info.AddValue("FontItalic", this.fontItalic);
            }

            if (this.fontName != "")
            {
                info.AddValue("FontName", this.fontName);
            }

            if (this.fontSize != 0)
            {
                info.AddValue("FontSize", this.fontSize);
            }

            if (this.fontStrikeout != TriState.Empty)
            {
                info.AddValue("FontStrikeout", this.fontStrikeout);
            }

            if (this.fontUnderline != TriState.Empty)
            {
                info.AddValue("FontUnderline", this.fontUnderline);
            }

            if (this.foreColor != Color.Empty)
            {
                info.AddValue("ForeColor", this.foreColor);
            }

            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue("ForeColorAlphaMode", this.foreColorAlphaMode);
            }
        }

        #endregion

        /// <summary>
        /// Constant that refers to an Alpha value that does not specify any opacity.
        /// </summary>
        public const int AlphaEmpty = -1;
		/// <summary>
		/// Source of the ButtonBar this style repaints and takes its blend settings from; when it
		/// is null, every notification and bar-based fallback below is skipped.
		/// </summary>
		internal IFormatStyleOwner owner;
        PredefinedStyle predefinedStyle = PredefinedStyle.None;
        /// <summary>
        /// Set to false on copies made by the copy constructor and Clone, so edits to those copies
        /// never repaint or re-lay out the bar they share with the original.
        /// </summary>
        bool notifyChanges = true;
        int alpha = ButtonBarFormatStyle.AlphaEmpty;
        AlphaMode backColorAlphaMode = AlphaMode.Empty;
        AlphaMode backColorGradientAlphaMode = AlphaMode.Empty;
        AlphaMode foreColorAlphaMode = AlphaMode.Empty;
        Font font = null;
        /// <summary>
        /// True when this style created or cloned the current font. CreateFont disposes the old
        /// font before replacing it only when this is true, and a font assigned through Font is
        /// marked as not owned.
        /// </summary>
        bool ownsFont = false;
        TriState fontBold = TriState.Empty;
        TriState fontItalic = TriState.Empty;
        TriState fontUnderline = TriState.Empty;
        TriState fontStrikeout = TriState.Empty;
        string fontName = "";
        float fontSize = 0;
        /// <summary>
        /// Cached by GetCachedBackgroundBrush and released by DisposeResources.
        /// </summary>
        Brush backgroundBrush;
        /// <summary>
        /// Built once by GetForeColorBrush and reused until DisposeResources clears it.
        /// </summary>
        Brush foreColorBrush;
        Color backColor = Color.Empty;
        Color foreColor = Color.Empty;
        Color backColorGradient = Color.Empty;
        float blend = -1f;
        float blendGradient = -1f;
        BackgroundGradientMode backgroundGradientMode = BackgroundGradientMode.Empty;
        /// <summary>
        /// Fallbacks filled by ApplyPredefinedStyle; the public getters return them while the
        /// matching explicit field is unset. Reset clears them, and the copy constructor leaves
        /// them unset on the copy.
        /// </summary>
        Color defaultForeColor = Color.Empty;
        Color defaultBackColor = Color.Empty;
        Color defaultBackColorGradient = Color.Empty;
        BackgroundGradientMode defaultBackgroundGradientMode = BackgroundGradientMode.Empty;
        float defaultBlend = -1f;

        internal ButtonBarFormatStyle(IFormatStyleOwner owner, PredefinedStyle predefinedStyle)
        {
		// Reset runs after owner and predefinedStyle are stored and leaves both alone. Defaults
		// stay empty until ApplyPredefinedStyle runs for the chosen style.
		this.owner=owner;
            this.predefinedStyle = predefinedStyle;
            this.Reset();
        }

        internal ButtonBarFormatStyle(IFormatStyleOwner owner):this(owner,PredefinedStyle.None)
        {
        }

        /// <summary>
        /// Chains to the owner-less constructor, so ButtonBar is null and the setters of such a
        /// style never notify a bar.
        /// </summary>
        internal ButtonBarFormatStyle():this(PredefinedStyle.None)
        {
        }

        /// <summary>
        /// Stores a predefined set of ButtonBarFormatStyle attributes that you can apply to a ButtonBar.
        /// </summary>
        internal ButtonBarFormatStyle(PredefinedStyle predefinedStyle)
        {
            this.predefinedStyle = predefinedStyle;
            this.Reset();
        }

        /// <summary>
        /// The ButtonBar associated wiht this formatting style.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ButtonBar ButtonBar
        {
            // Resolved through the owner on every call, so the result is whatever bar the owner
            // reports at that moment.
            get { return owner == null ? null : owner.ButtonBar; }
        }

        internal PredefinedStyle Style
        {
            // Changing the predefined style here does not recompute the defaults;
            // ApplyPredefinedStyle has to run afterwards for the new style to show.
            get { return this.predefinedStyle; }
            set { this.predefinedStyle = value; }
        }

        /// <summary>
        /// Resets the formatting style to its default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Puts every explicit value back to its unset marker and clears the predefined
            // defaults. It does not notify the bar, dispose the cached font or brushes, or touch
            // owner, predefinedStyle or ownsFont.
            this.backColor = Color.Empty;
            this.backgroundGradientMode = BackgroundGradientMode.Empty;
            this.backColorGradient = Color.Empty;
            this.blendGradient = -1f;
            this.backColorGradientAlphaMode = AlphaMode.Empty;
            this.backColorAlphaMode = AlphaMode.Empty;
            this.font = null;
            this.fontBold = TriState.Empty;
            this.fontItalic = TriState.Empty;
            this.fontName = "";
            this.fontSize = 0f;
            this.fontStrikeout = TriState.Empty;
            this.fontUnderline = TriState.Empty;
            this.foreColor = Color.Empty;
            this.foreColorAlphaMode = AlphaMode.Empty;
            this.blend = -1f;
            this.alpha = ButtonBarFormatStyle.AlphaEmpty;
            this.defaultBackColor = Color.Empty;
            this.defaultBackColorGradient = Color.Empty;
            this.defaultBackgroundGradientMode = BackgroundGradientMode.Empty;
            this.defaultBlend = -1f;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Designer serialization hook: the whole style is persisted only while IsEmpty is
            // false.
            return !this.IsEmpty;			
        }

        internal bool IsEmpty
        {
            get
            {
                // A style is empty only when every explicit value holds its unset marker.
                // BackColor, BackColorGradient, BackgroundGradientMode and Blend are read through
                // their getters, so a predefined default on any of them also makes the style count
                // as non-empty.
                if (this.alpha != ButtonBarFormatStyle.AlphaEmpty)					
                    return false;
                
                if (this.BackColor != Color.Empty)
                    return false;

                if (this.BackColorGradient != Color.Empty)
                    return false;

                if (this.backColorGradientAlphaMode != AlphaMode.Empty)
                    return false;

                if(this.BackgroundGradientMode!=BackgroundGradientMode.Empty)
                    return false;

                // blendGradient is a float compared with the int marker -1, which converts to -1f,
                // the same marker Reset and the field initializer use.
                if (this.blendGradient!=ButtonBarFormatStyle.AlphaEmpty) return false;

                if (this.backColorAlphaMode != AlphaMode.Empty)
                    return false;

                if (this.font != null)
                    return false;

                if (this.fontBold != TriState.Empty)
                    return false;

                if (this.fontItalic != TriState.Empty)
                    return false;

                if (this.fontName != "")
                    return false;

                if (this.fontSize != 0)
                    return false;

                if (this.fontStrikeout != TriState.Empty)
                    return false;

                if (this.fontUnderline != TriState.Empty)
                    return false;

                if (this.foreColor != Color.Empty)
                    return false;

                if (this.foreColorAlphaMode != AlphaMode.Empty)
                    return false;

                if (this.Blend != -1f)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Copy constructor for a ButtonBarFormatStyle.
        /// </summary>
        /// <param name="baseStyle"></param>
        public ButtonBarFormatStyle(ButtonBarFormatStyle baseStyle)
        {
            // Colors, gradient mode, ForeColor and Blend are read through the getters, so a
            // predefined default on the source becomes an explicit value on the copy. The copy's
            // own default fields stay unset and its predefinedStyle stays None.
            this.alpha = baseStyle.alpha;
            this.backColor = baseStyle.BackColor;
            this.backColorAlphaMode = baseStyle.backColorAlphaMode;
            this.backColorGradient = baseStyle.BackColorGradient;
            this.backColorGradientAlphaMode = baseStyle.backColorGradientAlphaMode;
            this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
            this.blendGradient = baseStyle.blendGradient;

            // With a source font, the copy gets and owns its own clone, and its font parts are
            // left unset so only the clone carries the look. Without a source font, the parts are
            // copied so that GetFont can build a font from them later.
            if (baseStyle.font != null)
            {
                this.font = (Font)baseStyle.font.Clone();
                this.ownsFont = true;
                this.fontBold = TriState.Empty;
                this.fontItalic = TriState.Empty;
                this.fontSize = 0;
                this.fontName = "";
                this.fontStrikeout = TriState.Empty;
                this.fontUnderline = TriState.Empty;
            }
            else
            {
                this.font = null;
                this.fontBold = baseStyle.fontBold;
                this.fontItalic = baseStyle.fontItalic;
                this.fontName = baseStyle.fontName;
                this.fontSize = baseStyle.fontSize;
                this.fontStrikeout = baseStyle.fontStrikeout;
                this.fontUnderline = baseStyle.fontUnderline;
            }

            this.foreColor = baseStyle.ForeColor;
            this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;
            this.blend = baseStyle.Blend;
            this.owner = baseStyle.owner;

            // Detaches the copy: its setters change values but never repaint or re-lay out the
            // owner's bar.
            this.notifyChanges = false;
        }

        /// <summary>
        /// Assigns the three alpha values directly, with no range or enum check and no repaint,
        /// unlike the Alpha and alpha-mode setters.
        /// </summary>
        internal void SetAlpha(int alphaValue, AlphaMode backAlphaMode, AlphaMode foreAlphaMode)
        {
            this.alpha = alphaValue;
            this.backColorAlphaMode = backAlphaMode;
            this.foreColorAlphaMode = foreAlphaMode;
        }

        internal ButtonBarFormatStyle Clone(ButtonBarFormatStyle cloneInfo)
        {
            // A null overlay returns this same instance, not a copy, so callers must not assume
            // they got a separate object.
            if (cloneInfo == null)
                return this;

            // An empty overlay also returns this, after taking the overlay's owner, so this path
            // changes the style it was called on.
            if (cloneInfo.IsEmpty)
            {
                this.owner = cloneInfo.owner;
                return this;
            }
            // From here on, a detached copy of this style receives each value the overlay has set;
            // values the overlay leaves unset keep this style's value.
            ButtonBarFormatStyle formatStyle = new ButtonBarFormatStyle(this);

            if (cloneInfo.alpha != ButtonBarFormatStyle.AlphaEmpty)
                formatStyle.alpha = cloneInfo.alpha;

            // The overlay's BackColor, BackColorGradient, BackgroundGradientMode, ForeColor and
            // Blend are read through getters, so the overlay's predefined defaults override this
            // style's values as well.
            Color bColor = cloneInfo.BackColor;
            if (!bColor.IsEmpty)
                formatStyle.backColor = cloneInfo.BackColor;

            if (cloneInfo.BackColorGradient != Color.Empty)
                formatStyle.backColorGradient = cloneInfo.BackColorGradient;

            if (cloneInfo.blendGradient != -1f)
                formatStyle.blendGradient = cloneInfo.blendGradient;

            if (cloneInfo.backColorGradientAlphaMode != AlphaMode.Empty)
                formatStyle.backColorGradientAlphaMode = cloneInfo.backColorGradientAlphaMode;

            if (cloneInfo.BackgroundGradientMode != BackgroundGradientMode.Empty)
                formatStyle.backgroundGradientMode = cloneInfo.BackgroundGradientMode;

            if (cloneInfo.backColorAlphaMode != AlphaMode.Empty)
                formatStyle.backColorAlphaMode = cloneInfo.backColorAlphaMode;

            if (!cloneInfo.ForeColor.IsEmpty)
                formatStyle.foreColor = cloneInfo.ForeColor;

            if (cloneInfo.foreColorAlphaMode != AlphaMode.Empty)
                formatStyle.foreColorAlphaMode = cloneInfo.foreColorAlphaMode;

            if (cloneInfo.Blend != -1f)
                formatStyle.blend = cloneInfo.Blend;

            // The overlay's owner replaces the copied one when present. The copy stays silent
            // either way, since the copy constructor already turned notifications off.
            if (cloneInfo.owner != null)
            {
                formatStyle.owner = cloneInfo.owner;
                formatStyle.notifyChanges = false;
            }

            // An overlay font replaces the copy's font as a fresh clone and its parts are ignored.
            // Otherwise the overlay's set parts are merged in, and if the copy carries a font from
            // this style, CreateFont rebuilds it. For example, this font Arial 8 with overlay
            // FontBold True gives a copy holding Arial 8 Bold.
            if (cloneInfo.font != null)			
                formatStyle.font = (System.Drawing.Font)cloneInfo.font.Clone();			
			else			
            {
                if (cloneInfo.fontBold != TriState.Empty)
                    formatStyle.fontBold = cloneInfo.fontBold;

                if (cloneInfo.fontItalic != TriState.Empty)
                    formatStyle.fontItalic = cloneInfo.fontItalic;

                if (cloneInfo.fontName != "")
                    formatStyle.fontName = cloneInfo.fontName;

                if (cloneInfo.fontSize != 0)
                    formatStyle.fontSize = cloneInfo.fontSize;

                if (cloneInfo.fontStrikeout != TriState.Empty)
                    formatStyle.fontStrikeout = cloneInfo.fontStrikeout;

                if (cloneInfo.fontUnderline != TriState.Empty)
                    formatStyle.fontUnderline = cloneInfo.fontUnderline;

                if (formatStyle.font != null)
                    formatStyle.CreateFont();
            }

            return formatStyle;
        }

        /// <summary>
        /// Specifies the level of alpha transparency per background (and foreground) color.
        /// </summary>
        /// <remarks>
        /// Use a value of -1 (Empty) to not specify the alpha transparency.
        /// </remarks>
        [Description("Gets or sets a value specifying the level of alpha (transparency)."),DefaultValue(-1)]
        public int Alpha
        {
            get { return this.alpha; }
            set
            {
                // Accepts -1 (unset) through 255: 128 is kept, while 256 or -2 throw. Only a
                // changed value repaints.
                if ((value < AlphaEmpty) || (value > 0xff))
                    throw new ArgumentOutOfRangeException();
                if (value != this.alpha)
                {
                    this.alpha = value;
                    InvalidateButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color of the ButtonBarFormatStyle class.
        /// </summary>
        [Description("The background color for this ButtonBarFormatStyle.")]
        public Color BackColor
        {
            // Returns the predefined default while no explicit color is set; assigning Color.Empty
            // clears the explicit color and brings the default back.
            get { return (this.backColor.IsEmpty) ? this.defaultBackColor : this.backColor; }
            set
            {
                if (value != this.backColor)
                {
                    this.backColor = value;
                    InvalidateButtonBar();
                }
            }
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            // Goes through the setter, so clearing an explicit color also repaints the bar.
            this.BackColor =Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Checks the field rather than the getter, so the designer never writes a predefined
            // default.
            return !this.backColor.IsEmpty;
        }

        /// <summary>
        /// Specifies the level of alpha transparency to use in the background.
        /// </summary>
        [Description("Specifies the level of alpha (transparency) to use in the background."),
        DefaultValue(AlphaMode.Empty)]
        public AlphaMode BackColorAlphaMode
        {
            get { return this.backColorAlphaMode; }
            set
            {
                // Values outside the AlphaMode enum throw before anything changes.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.backColorAlphaMode)
                {
                    this.backColorAlphaMode = value;
                    InvalidateButtonBar();
                }
            }

        }

        /// <summary>
        /// Specifies the level of alpha transparency to use in the background
        /// of the second color in a linear gradient pattern.
        /// </summary>
        [Description("Specifies the level of alpha (transparency) to use in the background "
        +"of the second color in a linear gradient pattern."),DefaultValue(AlphaMode.Empty)]
        public AlphaMode BackColorGradientAlphaMode
        {
            get { return this.backColorGradientAlphaMode; }
            set
            {
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.backColorGradientAlphaMode)
                {
                    this.backColorGradientAlphaMode = value;
                    InvalidateButtonBar();
                }
            }

        }

        /// <summary>
        /// Gets or sets the foreground color for the ButtonBarFormatStyle class.
        /// </summary>
        [Description("The foreground color for this ButtonBarFormatStyle.")]
        public Color ForeColor
        {
            // Same fallback rule as BackColor: the predefined default shows while no explicit fore
            // color is set.
            get { return (this.foreColor.IsEmpty) ? this.defaultForeColor : this.foreColor; }
            set
            {
                if (value != this.foreColor)
                {
                    this.foreColor = value;
                    InvalidateButtonBar();
                }
            }
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            // Field check, so predefined fore colors are never persisted by the designer.
            return !this.foreColor.IsEmpty;
        }

        /// <summary>
        /// Specifies the level of alpha transparency to use in the foreground.
        /// </summary>
        [Description("Specifies the level of alpha (transparency) to use in the foreground.")
        ,DefaultValue(AlphaMode.Empty)]
        public AlphaMode ForeColorAlphaMode
        {
            get { return this.foreColorAlphaMode; }
            set
            {
                if (value != this.foreColorAlphaMode)
                {
                    this.foreColorAlphaMode = value;
                    InvalidateButtonBar();
                }
            }

        }

        /// <summary>
        /// Gets or sets the Font object to apply to text using the ButtonBarFormatStyle class.
        /// </summary>
        [Description("The Font object used by this ButtonBarFormatStyle."),DefaultValue(null)]
        public Font Font
        {
            get { return font; }
            set
            {
                // A font assigned here is not owned, so a later CreateFont replaces it without
                // disposing it. Assigning null lets GetFont build the font from the parts again.
                if (value != this.font)
                {
                    font = value;
                    this.ownsFont = false;
                    InvalidateButtonBar();
                }
            }
        }

        internal Font GetFont(Font defaultFont)
        {
            // Returns the explicit or cached font when there is one.
            if (this.font != null)
            {
                return this.font;
            }
            else if ((this.fontBold == TriState.Empty) && (this.fontItalic == TriState.Empty) && (this.fontName == "") &&
                (this.fontSize == 0) && (this.fontStrikeout == TriState.Empty) && (this.fontUnderline == TriState.Empty))
            {
                return defaultFont;
            }
            else
            {
                // Otherwise defaultFont is cloned, the parts are applied through CreateFont and
                // the result is cached. Later calls return that cached font whatever defaultFont
                // they pass, until the font field is cleared by Font, Reset or DisposeResources.
                this.font = (Font)defaultFont.Clone();
                this.ownsFont = true;
                this.CreateFont();

                return this.font;
            }
        }


        private void CreateFont()
        {
            // Rebuilds the font from its current face, size and styles, with each set part laid
            // over them. A non-empty FontName replaces the face, a positive FontSize replaces the
            // point size, and each TriState part forces its style on or off while Empty keeps the
            // current font's flag. For example, Tahoma 8pt italic with FontBold True and FontSize
            // 10 becomes Tahoma 10pt bold italic. Nothing happens while font is null.
            if (this.font != null)
            {
                string str = this.font.Name;
                float emSize = this.font.SizeInPoints;
                if ((this.fontName != null) && (this.fontName.Length > 0))
                {
                    str = this.fontName;
                }
                if (this.fontSize > 0)
                {
                    emSize = this.fontSize;
                }
                bool flag,flag2,flag3,flag4;
                FontStyle regular=FontStyle.Regular;

                // Empty keeps the existing flag, False clears it and any other value sets it; the
                // three blocks below use the same rule for italic, strikeout and underline.
                if (this.fontBold == TriState.Empty)
                    flag = this.font.Bold;
                else if (this.fontBold == TriState.False)
                    flag = false;
                else
                    flag = true;
                if (flag)
                {
                    regular |= FontStyle.Bold;
                }
                if (this.fontItalic == TriState.Empty)
                    flag2 = this.font.Italic;
                else if (this.fontItalic == TriState.False)
                    flag2 = false;
                else
                    flag2 = true;
                if (flag2)
                {
                    regular |= FontStyle.Italic;
                }
                if (this.fontStrikeout == TriState.Empty)
                    flag3 = this.font.Strikeout;
                else if (this.fontStrikeout == TriState.False)
                    flag3 = false;
                else
                    flag3 = true;
                if (flag3)
                {
                    regular |= FontStyle.Strikeout;
                }
                if (this.fontUnderline == TriState.Empty)
                    flag4 = this.font.Underline;
                else if (this.fontUnderline == TriState.False)
                    flag4 = false;
                else
                    flag4 = true;
                if (flag4)
                {
                    regular |= FontStyle.Underline;
                }

                // The old font is disposed only when this style created it; a font handed in
                // through Font is left to whoever supplied it.
                if (this.ownsFont)
                    this.font.Dispose();
                this.font = null;
                this.font = new System.Drawing.Font(str, emSize, regular);
                this.ownsFont = true;
            }
        }

        /// <summary>
        /// Gets or sets whether the text using the ButtonBarFormatStyle class appears in bold type.
        /// </summary>
        [Description("Indicates whether the Font object of this ButtonBarFormatStyle is bold."),DefaultValue(TriState.Empty)]
        public TriState FontBold
        {
            get { return this.fontBold; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.fontBold)
                {
                    this.fontBold = value;
                    // An existing font is rebuilt at once; without a font, the part waits until
                    // GetFont builds one. The bar then gets a layout reset instead of only a
                    // repaint, and the other font-part setters below follow the same pattern.
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text using the ButtonBarFormatStyle class appears in italicized type.
        /// </summary>
        [Description("Indicates whether the Font object of this ButtonBarFormatStyle is italic."),DefaultValue(TriState.Empty)]
        public TriState FontItalic
        {
            get { return this.fontItalic; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.fontItalic)
                {
                    this.fontItalic = value;
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text using the ButtonBarFormatStyle class is underlined.
        /// </summary>
        [Description("Indicates whether the Font object of this ButtonBarFormatStyle is underlined."),DefaultValue(TriState.Empty)]
        public TriState FontUnderline
        {
            get { return this.fontUnderline; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.fontUnderline)
                {
                    this.fontUnderline = value;
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text using the ButtonBarFormatStyle class has a horizontal line through it.
        /// </summary>
        [Description("Indicates whether the Font object of this ButtonBarFormatStyle specifies a horizontal line through the font."),
        DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
        {
            get { return this.fontStrikeout; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.fontStrikeout)
                {
                    this.fontStrikeout = value;
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font face name of the text using the ButtonBarFormatStyle class.
        /// </summary>
        [Description("The face name of the font used by the ButtonBarFormatSrtyle class."),DefaultValue("")]
        public string FontName
        {
            get { return this.fontName; }
            set
            {
                if (value != this.fontName)
                {
                    this.fontName = value;
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font size of the text using the ButtonBarFormatStyle class.
        /// </summary>
        [Description("The size of the Font object used by this ButtonBarFormatStyle object."),DefaultValue(0f)]
        public float FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                // Negative sizes throw. Zero means unset, so CreateFont keeps the base font's
                // size.
                if (value < 0f)
                    throw new ArgumentOutOfRangeException();
                if (value != this.fontSize)
                {
                    this.fontSize = value;
                    if (this.font != null)
                    {
                        this.CreateFont();
                    }
                    this.RefreshButtonBar();
                }
            }
        }

        private void RefreshButtonBar()
        {
            // Asks the bar to recompute its layout; skipped when there is no bar or the style is a
            // detached copy.
            if (this.ButtonBar != null && notifyChanges  == true)
            {
                this.ButtonBar.ResetLayout(false);
            }
        }

        private void InvalidateButtonBar()
        {
            // Requests a repaint only, under the same conditions as RefreshButtonBar.
            if (this.ButtonBar != null && notifyChanges == true)
            {
                this.ButtonBar.Invalidate(true);
            }
        }

        internal void DisposeResources()
        {
            // Disposes and clears both cached brushes and the font field, so the next GetFont or
            // brush request builds fresh ones.
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
            if (this.foreColorBrush != null)
            {
                this.foreColorBrush.Dispose();
                this.foreColorBrush = null;
            }
            if (this.font != null)
            {
                this.font.Dispose();
                this.font = null;
            }
        }


        private Brush CreateBrush(Color color, Color color2, Rectangle rectangle, BackgroundGradientMode backgroundGradientMode)
        {
            // Maps the gradient mode to a brush across rectangle: Horizontal 0°, Vertical 90°,
            // Diagonal 45° and DiagonalBackwards 225° linear gradients from color to color2.
            // Solid, Empty and any other mode give a solid brush of color alone.
            switch (backgroundGradientMode)
            {
                case BackgroundGradientMode.Solid:
                    return new System.Drawing.SolidBrush(color);

                case BackgroundGradientMode.Diagonal:
                    return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, color2, 45f);

                case BackgroundGradientMode.DiagonalBackwards:
                    return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, color2, 225f);

                case BackgroundGradientMode.Horizontal:
                    return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, color2, 0f);

                case BackgroundGradientMode.Vertical:
                    return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, color2, 90f);

                default:
                    return new System.Drawing.SolidBrush(color);
            }
        }

        internal bool UsesGradient
        {
            get
            {
                // Reads the getter, so a predefined gradient mode counts; Empty and Solid mean no
                // gradient.
                return ((this.BackgroundGradientMode != BackgroundGradientMode.Empty) && (this.BackgroundGradientMode != BackgroundGradientMode.Solid));
            }
        }

        internal Brush GetBackgroundBrush(Rectangle rectangle)
        {
            // Builds a new brush on every call, so the caller owns it and has to dispose it. A
            // gradient is used only for a gradient mode and a rectangle of positive size.
            // Otherwise the solid cases follow in order: blended BackColor when the effective
            // blend is non-zero, a Color.Empty brush when there is no BackColor, and otherwise
            // BackColor with the alpha from GetAlphaValue.
            Brush brush = null;
            if ((this.UsesGradient) && (rectangle.Width > 0) && (rectangle.Height > 0))
            {
                // Both gradient ends are blended with the bar's blend color: the first end with
                // GetBlend and BackColorAlphaMode, the second with GetBlendGradient and
                // BackColorGradientAlphaMode.
                System.Drawing.Color color = this.BlendColors(this.GetBlendColor(), this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode);
                System.Drawing.Color color2 = this.BlendColors(this.GetBlendColor(), this.BackColorGradient, this.GetBlendGradient(), this.alpha, this.backColorGradientAlphaMode);
                brush = this.CreateBrush(color, color2, rectangle, this.BackgroundGradientMode);
            }
            else if (((this.GetBlend() != 0f) && (this.BackColor != Color.Empty)))
            {
                brush = new System.Drawing.SolidBrush(this.BlendColors(this.GetBlendColor(), this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode));
            }
            else if (this.BackColor == Color.Empty)
            {
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.Empty);
            }
            else
            {
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(this.GetAlphaValue(this.alpha, this.backColorAlphaMode), this.BackColor));
            }
            return brush;
        }

        internal Brush GetCachedBackgroundBrush(Rectangle rectangle)
        {
            // Keeps one brush in backgroundBrush, which the caller must not dispose. A solid brush
            // is built once and then returned regardless of rectangle or later property changes,
            // until DisposeResources clears it. A gradient depends on the rectangle, so it is
            // disposed and rebuilt on every call.
            if ((this.backgroundBrush == null) || (this.UsesGradient))
            {
                if (this.backgroundBrush != null)
                {
                    this.backgroundBrush.Dispose();
                    this.backgroundBrush = null;
                }
                if ((this.UsesGradient) && (rectangle.Width > 0) && (rectangle.Height > 0))
                {
                    // The gradient rectangle starts one pixel further left and is one pixel wider
                    // than the area passed in; the struct is a local copy, so the caller's
                    // rectangle is unchanged.
                    rectangle.X -= 1;
                    rectangle.Width += 1;
                    System.Drawing.Color color = this.BlendColors(this.GetBlendColor(), this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode);
                    System.Drawing.Color color2 = this.BlendColors(this.GetBlendColor(), this.BackColorGradient, this.GetBlendGradient(), this.alpha, this.backColorGradientAlphaMode);
                    this.backgroundBrush = this.CreateBrush(color, color2, rectangle, this.BackgroundGradientMode);
                }
                else if (((this.GetBlend() != 0f) && (this.BackColor != Color.Empty)))
                {
                    this.backgroundBrush = new System.Drawing.SolidBrush(this.BlendColors(this.GetBlendColor(), this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode));
                }
                else
                {
                    // Unlike GetBackgroundBrush, this path returns null when there is no back
                    // color, so callers must handle a null brush.
                    if (this.BackColor == Color.Empty)
                        return null;
                    this.backgroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(this.GetAlphaValue(this.alpha, this.backColorAlphaMode), this.BackColor));
                }
            }
            return this.backgroundBrush;
        }

        private int GetAlphaValue(int alpha, AlphaMode alphaMode)
        {
            // UseAlpha gives Alpha, or 255 while Alpha is unset; Transparent gives 0; any other
            // mode gives 255. For example, UseAlpha with Alpha 128 yields 128.
            if (alphaMode == AlphaMode.UseAlpha)
            {
                if (alpha == AlphaEmpty)
                    return 0xff;
                else
                    return alpha;
            }
            else if (alphaMode == AlphaMode.Transparent)
            {
                return 0;
            }
            else
                return 0xff;

        }

        private System.Drawing.Color BlendColors(Color color1, Color color2, float num, int alpha, Janus.Windows.ButtonBar.AlphaMode alphaMode)
        {
            // Mixes each RGB channel as color1*num + color2*(1-num), truncated toward zero. For
            // example, color1 (255,255,255), color2 (0,0,128) and num 0.2 give (51,51,153); num 0
            // leaves color2 unchanged.
            int num2 = (int)((color1.R * num) + (color2.R * (1f - num)));
            int num3 = (int)((color1.G * num) + (color2.G * (1f - num)));
            int num4 = (int)((color1.B * num) + (color2.B * (1f - num)));
            // Empty is treated as Opaque. Transparent then returns Color.Transparent whatever the
            // mix, UseAlpha applies Alpha (255 when unset), and any other mode returns the mix
            // fully opaque.
            if (alphaMode == Janus.Windows.ButtonBar.AlphaMode.Empty)
            {
                alphaMode = Janus.Windows.ButtonBar.AlphaMode.Opaque;
            }
            switch (alphaMode)
            {
                case Janus.Windows.ButtonBar.AlphaMode.Transparent:
                    return System.Drawing.Color.Transparent;

                case Janus.Windows.ButtonBar.AlphaMode.UseAlpha:
                    if (alpha == AlphaEmpty)
                    {
                        alpha = 0xff;
                    }
                    return System.Drawing.Color.FromArgb(alpha, num2, num3, num4);
            }
            return System.Drawing.Color.FromArgb(num2, num3, num4);
        }

        /// <summary>
        /// Gets the Brush object to apply to text using the ButtonBarFormatStyle class.
        /// </summary>
        internal Brush GetForeColorBrush(System.Drawing.Color defaultForeColor)
        {
            // The brush is created once, from ForeColor when that is set or otherwise from the
            // argument. It is then returned on every later call, even for a different
            // defaultForeColor or a new ForeColor, until DisposeResources clears it.
            if (!this.ForeColor.IsEmpty)
            {
                defaultForeColor = this.ForeColor;
            }

            if (this.foreColorBrush == null)
            {
                this.foreColorBrush = HelperFunctions.GetSolidBrush(defaultForeColor, this.alpha, this.foreColorAlphaMode);
            }
            return this.foreColorBrush;
        }

        internal Color GetForeColor(Color defaultForeColor)
        {
            // ForeColor already includes the predefined default, so the argument is used only when
            // neither an explicit nor a default fore color is set.
            if (this.ForeColor.IsEmpty)
            {
                return defaultForeColor;
            }
            return this.ForeColor;
        }
        /// <summary>
        /// Indicates the percentage of the BlendColor to blend with the BackColor.
        /// </summary>
        [Description("Indicates the percentage of the BlendColor to blend with the BackColor."), DefaultValue(-1f)]
        public float Blend
        {
            get
            {
                // Falls back to the predefined default, which may itself be -1; GetBlend resolves
                // that further.
                if (blend == -1f)
                    return defaultBlend;
                
                return this.blend;
            }
            set
            {
                // Valid values are 0 through 1, plus -1 for unset: 0.5 and -1 are accepted, while
                // 1.2 and -0.5 throw.
                if ((value < 0f) || (value > 1f))
                {
                    if (value != -1f)
                        throw new ArgumentOutOfRangeException();
                }
                if (value != blend)
                {
                    blend = value;
                    InvalidateButtonBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color of the Janus.Windows.ButtonBar.ButtonBarFormatStyle class for the top color in a linear gradient.
        /// </summary>
        [Description("Specifies the background color used in a linear gradient pathern.")]
        public Color BackColorGradient
        {
            // Same fallback rule as BackColor, using the predefined gradient color.
            get { return backColorGradient.IsEmpty ? defaultBackColorGradient : backColorGradient; }
            set
            {
                if (value != backColorGradient)
                {
                    backColorGradient = value;
                    InvalidateButtonBar();
                }
            }
        }

        /// <summary>
        /// Resets the BackColorGradient property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColorGradient()
        {
            this.BackColorGradient = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorGradient()
        {
            // Field check, so a predefined gradient color is never written by the designer.
            return !this.backColorGradient.IsEmpty;
        }

        /// <summary>
        /// Gets or sets whether gradients are used for drawing the background of the button bar.
        /// </summary>
        [Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
        {
            get
            {
                // An unset mode shows the predefined default mode, which drives UsesGradient and
                // the brush choice.
                if (this.backgroundGradientMode == BackgroundGradientMode.Empty)
                {
                    return defaultBackgroundGradientMode;
                }
                return this.backgroundGradientMode;
            }
            set
            {
                if (this.backgroundGradientMode != value)
                {
                    this.backgroundGradientMode = value;
                    this.InvalidateButtonBar();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundGradientMode()
        {
            // Field check, so a predefined gradient mode is never written by the designer.
            return backgroundGradientMode != BackgroundGradientMode.Empty;
        }

        /// <summary>
        /// Resets the BackgroundGradientMode property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundGradientMode()
        {
            this.BackgroundGradientMode = BackgroundGradientMode.Empty;

        }
        /// <summary>
        /// Indicates the percentage of the BlendColor to blend with the BackColorGradient.
        /// </summary>
        [Description("Indicates the percentage of the BlendColor to blend with the BackColorGradient."),
        DefaultValue(-1f)]
        public float BlendGradient
        {
            // This getter has no predefined fallback; GetBlendGradient turns -1 into the bar's
            // DefaultBlend.
            get { return blendGradient; }
            set
            {
                if ((value < 0f) || (value > 1f))
                {
                    if (value != -1f)
                        throw new ArgumentOutOfRangeException();
                }
                if (value != blendGradient)
                {
                    blendGradient = value;
                    InvalidateButtonBar();
                }
            }
        }

        internal float GetBlendGradient()
        {
            // -1 becomes the bar's DefaultBlend, or 0 without a bar, which leaves the second
            // gradient color unblended in BlendColors.
            if (this.blendGradient == -1f)
            {
                if (this.ButtonBar != null)
                {
                    return this.ButtonBar.DefaultBlend;
                }
                return 0f;
            }
            return this.blendGradient;
        }


        internal float GetBlend()
        {
            // Uses the Blend getter, so the explicit value wins, then the predefined default, then
            // the bar's DefaultBlend, then 0. For example, GroupBackground under OfficeXP resolves
            // to 0.2 unless Blend is set.
            if (this.Blend == -1f)
            {
                if (this.ButtonBar != null)
                {
                    return this.ButtonBar.DefaultBlend;
                }
                return 0f;
            }
            return this.Blend;
        }

        internal System.Drawing.Color GetBlendColor()
        {
            // The color mixed into the back colors by BlendColors; SystemColors.Window when the
            // style has no bar.
            if (this.ButtonBar != null)
            {
                return this.ButtonBar.BlendColor;
            }
            return SystemColors.Window;
        }

        private ButtonBarStyle barStyle;
        internal ButtonBarStyle ButtonBarStyle
        {
            get
            {
                return this.barStyle;
            }
            set
            {
                this.barStyle = value;
            }
        }
        
        private VisualStyle visualStyle;
        internal VisualStyle VisualStyle
        {
            get
            {
                return this.visualStyle;
            }
            set
            {
                // Any visual style other than Default resets the stored bar style to
                // ButtonBarStyle.Default; setting Default leaves it as it was. Defaults are not
                // recomputed here.
                this.visualStyle = value;
                if (this.visualStyle != VisualStyle.Default)
                    this.barStyle = ButtonBarStyle.Default;
            }
        }

        internal void ApplyPredefinedStyle(ButtonBarStyle buttonBarStyle, JanusColorScheme colorScheme, Office2007ControlRenderer renderer)
        {

            // Recomputes the default* fields from the predefined style and bar style. It uses the
            // scheme's colors, or the system colors when no scheme is given. Explicit values are
            // not touched and still win through the getters.
            Color controlColor, controlDark, windowColor, highlightColor, grayTextColor;
            if (colorScheme != null)
            {
                controlColor = colorScheme.ControlColor;
                controlDark = colorScheme.ControlDarkColor;
                windowColor = colorScheme.WindowColor;
                highlightColor = colorScheme.HighlightColor;
                grayTextColor = colorScheme.GrayTextColor;
            }
            else
            {
                controlColor = SystemColors.Control;
                windowColor = SystemColors.Window;
                controlDark = SystemColors.ControlDark;
                highlightColor = SystemColors.Highlight;
                grayTextColor = SystemColors.GrayText;
            }

            // Every call starts from cleared defaults, so switching style or scheme never leaves
            // values behind from the previous combination.
            this.defaultForeColor = Color.Empty;
            this.defaultBackColor = Color.Empty;
            this.defaultBackColorGradient = Color.Empty;
            this.defaultBackgroundGradientMode = BackgroundGradientMode.Empty;
            this.defaultBlend = -1f;

            // None and Office2007 return here without repainting. Office2007 takes only the fore
            // color from the renderer, and only when a renderer is supplied.
            if (this.predefinedStyle == PredefinedStyle.None)
                return;

            if (buttonBarStyle == ButtonBarStyle.Office2007)
            {
                if (renderer != null)
                {
                    if (this.predefinedStyle == PredefinedStyle.Disabled)
                        this.defaultForeColor = renderer.DisabledTextColor;
                    else
                        this.defaultForeColor = renderer.ControlTextColor;
                }
                return;
            }

            switch (this.predefinedStyle)
            {
                // VS2010 uses a solid window color, and Office2003 and VS2005 a horizontal
                // window-to-control gradient. Other bar styles get the control color with no
                // gradient mode, and OfficeXP and CommonDialog also get a 0.2 blend.
                case PredefinedStyle.GroupBackground:
                    if (buttonBarStyle == ButtonBarStyle.VS2010)
                    {
                        this.defaultBackColor = windowColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                    }
                    else if (buttonBarStyle == ButtonBarStyle.Office2003 || buttonBarStyle == ButtonBarStyle.VS2005)
                    {
                        this.defaultBackColor = windowColor;
                        this.defaultBackColorGradient = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Horizontal;
                    }
                    else
                    {
                        this.defaultBackColor = controlColor;
                        if (buttonBarStyle == ButtonBarStyle.OfficeXP ||
                            buttonBarStyle == ButtonBarStyle.CommonDialog)
                            this.defaultBlend = 0.2f;
                    }
                    break;

                case PredefinedStyle.Hot:
                    // Only OfficeXP, CommonDialog, Office2003 and VS2005 get a hot color; other
                    // bar styles keep the cleared defaults.
                    switch (buttonBarStyle)
                    {
                        case ButtonBarStyle.OfficeXP:
                        case ButtonBarStyle.CommonDialog:
                        case ButtonBarStyle.Office2003:
                        case ButtonBarStyle.VS2005:
                            Color lightColor = HelperFunctions.BlendColor(controlColor, highlightColor, 0.1f);
                            Color darkColor = HelperFunctions.BlendColor(lightColor, windowColor, 0.33f);
                            // Mean channel brightness on a 0..1 scale; for example, darkColor
                            // (240,240,240) gives 720/3/255 ≈ 0.94.
                            float avgValue = (darkColor.R + darkColor.G + darkColor.B) / 3f / 0xff;
                            // For a color at least this bright, lightColor is mixed with black
                            // using the weight 1 - (avgValue - 0.45), about 0.51 for 0.94. The
                            // result is then mixed with the window color at 0.33.
                            if (avgValue >= 0.85f)
                            {
                                float leftOver = avgValue - 0.45f;
                                Color temp = HelperFunctions.BlendColor(lightColor, Color.Black, 1 - leftOver);
                                this.defaultBackColor = HelperFunctions.BlendColor(temp, windowColor, 0.33f);
                            }
                            else
                            {
                                this.defaultBackColor = darkColor;
                            }

                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                    }

                    break;

                case PredefinedStyle.Selected:
                    // The four Office-like styles mix control toward highlight at 0.8 and then
                    // toward window at 0.53. VisualStudio mixes control with window at 0.53, and
                    // other bar styles set nothing.
                    switch (buttonBarStyle)
                    {
                        case ButtonBarStyle.OfficeXP:
                        case ButtonBarStyle.CommonDialog:
                        case ButtonBarStyle.Office2003:
                        case ButtonBarStyle.VS2005:
                            this.defaultBackColor = HelperFunctions.BlendColor(HelperFunctions.BlendColor(controlColor, highlightColor, 0.8f), windowColor, 0.53f);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case ButtonBarStyle.VisualStudio:
                            this.defaultBackColor = HelperFunctions.BlendColor(controlColor, windowColor, 0.53f);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                    }
                    break;

                case PredefinedStyle.Disabled:
                    // Only the fore color changes, to the gray text color, for every bar style
                    // that reaches this switch.
                    this.defaultForeColor = grayTextColor;
                    break;

                case PredefinedStyle.Pressed:
                    switch (buttonBarStyle)
                    {
                        case ButtonBarStyle.OfficeXP:
                        case ButtonBarStyle.CommonDialog:
                        case ButtonBarStyle.Office2003:
                        case ButtonBarStyle.VS2005:
                            this.defaultBackColor = HelperFunctions.BlendColor(highlightColor, windowColor, 0.5f);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case ButtonBarStyle.VisualStudio:
                            // Solid mode with an empty back color: GetBackgroundBrush then falls
                            // through to its Color.Empty brush, and GetCachedBackgroundBrush
                            // returns null, unless BackColor is set explicitly.
                            this.defaultBackColor = Color.Empty;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                    }

                    break;
                case PredefinedStyle.Groups:
                    // Only Office2003 and VS2005 get a vertical window-to-control gradient; other
                    // bar styles keep the cleared defaults.
                    if (buttonBarStyle == ButtonBarStyle.Office2003 || buttonBarStyle == ButtonBarStyle.VS2005)
                    {
                        this.defaultBackColor = windowColor;
                        this.defaultBackColorGradient = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                    }
                    break;
            }

            // Reached only for predefined styles handled by the switch under a non-Office2007 bar
            // style, so only those calls repaint.
            this.InvalidateButtonBar();
        }

        #region Names the control's other files use for the members above

        internal ButtonBarFormatStyle Merge(ButtonBarFormatStyle overrides)
        {
            // Same as Clone: returns this for a null or empty overlay, and a detached layered copy
            // otherwise.
            return this.Clone(overrides);
        }

        internal PredefinedStyle PredefinedStyle
        {
            get { return this.Style; }
            set { this.Style = value; }
        }

        internal void Dispose()
        {
            // Both release the cached brushes and font through DisposeResources; the style stays
            // usable and rebuilds them on demand.
            this.DisposeResources();
        }

        internal void ReleaseGraphicsResources()
        {
            this.DisposeResources();
        }

        /// <summary>
        /// The font GetFont built stays cached in this style until DisposeResources.
        /// </summary>
        internal void ReleaseFont()
        {
        }

        internal Brush GetBrush(Rectangle rectangle)
        {
            // These four aliases each return a new brush from GetBackgroundBrush, which the caller
            // must dispose, never the cached brush.
            return this.GetBackgroundBrush(rectangle);
        }

        internal Brush GetFillBrush(Rectangle rectangle)
        {
            return this.GetBackgroundBrush(rectangle);
        }

        internal Brush GetBoundsBrush(Rectangle rectangle)
        {
            return this.GetBackgroundBrush(rectangle);
        }

        internal Brush GetBackgroundDrawingStyle(Rectangle rectangle)
        {
            return this.GetBackgroundBrush(rectangle);
        }

        internal Brush GetTextBrush(Color defaultForeColor)
        {
            // Returns the cached fore color brush, so the caller must not dispose it.
            return this.GetForeColorBrush(defaultForeColor);
        }

        internal Color GetTextColor(Color defaultForeColor)
        {
            return this.GetForeColor(defaultForeColor);
        }

        internal void ApplyAlpha(int alphaValue, AlphaMode backAlphaMode, AlphaMode foreAlphaMode)
        {
            // No checks and no repaint, exactly as SetAlpha.
            this.SetAlpha(alphaValue, backAlphaMode, foreAlphaMode);
        }

        internal void SetStyle(ButtonBarStyle buttonBarStyle, JanusColorScheme colorScheme, Office2007ControlRenderer renderer)
        {
            // Passes the scheme and renderer straight to ApplyPredefinedStyle; a null scheme means
            // system colors.
            this.ApplyPredefinedStyle(buttonBarStyle, colorScheme, renderer);
        }

        /// <summary>
        /// Chooses a preset for this style and applies it at once.
        /// </summary>
        internal void SetStyle(ButtonBarStyle buttonBarStyle)
        {
            // Records the bar style, then applies the presets with the owning bar's visible color
            // scheme, or system colors without a bar. No renderer is passed, so under Office2007
            // the defaults stay cleared.
            this.ButtonBarStyle = buttonBarStyle;
            this.ApplyPredefinedStyle(buttonBarStyle, this.ButtonBar == null ? null : this.ButtonBar.VisibleColorScheme, null);
        }

        internal void SetStyle(VisualStyle visualStyle)
        {
            // Only stores the visual style, which may reset the bar style; defaults are not
            // recomputed.
            this.VisualStyle = visualStyle;
        }

        internal void ApplyButtonBarStyle(ButtonBarStyle buttonBarStyle)
        {
            // Same as SetStyle with a bar style.
            this.SetStyle(buttonBarStyle);
        }

        #endregion
    }
}
