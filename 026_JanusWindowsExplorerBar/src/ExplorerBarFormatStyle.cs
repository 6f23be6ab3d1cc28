/*
 * Holds the colour, alpha, blend, gradient, font and theme settings for one explorer bar element,
 * and turns them into brushes, pens and fonts for painting. Most fields use an "unset" marker
 * (Color.Empty, AlphaMode.Empty, TriState.Empty, -1, "" or 0). Getters then fall back to
 * theme-derived defaults, which SetThemeColors fills in for the style's PredefinedStyle.
 * GetUpdatedStyle layers one style's set values onto a copy of another, and Serialize, Deserialize
 * and ShouldSerialize write or report only values that differ from those markers. Setters relayout
 * or repaint the owning ExplorerBar only when an owner exists and canRaiseEvents is still true;
 * copies have it switched off.
 */
using System;
using System.Drawing;
using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents text formatting options used to display image and text data in a <see cref="ExplorerBarElement" /> object.
    /// </summary>
    [TypeConverter((typeof(ExpandableObjectConverter)))]
    [Localizable(true)]
    public class ExplorerBarFormatStyle : IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// The style is stored as a single element that is not a collection, so no identifier or
        /// collection element name is supplied.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reads back each property that Serialize writes, using a fallback for any property
        /// missing from the layout. Most fallbacks equal the values Reset assigns, so a property
        /// Serialize omitted returns to its unset marker.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // PredefinedStyle must be read first, because the fallbacks for BackgroundThemeStyle,
            // FontBold and ForegroundThemeStyle below are computed from it by the GetDefault
            // methods.
            this.predefinedStyle = (PredefinedStyle)JanusLayoutReader.GetPropertyValue(info, "PredefinedStyle", typeof(PredefinedStyle), PredefinedStyle.None);
            this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, "Alpha", typeof(int), -1);
            this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(Color), Color.Empty);
            this.backColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            // Unlike its neighbours, this falls back to whatever backColorGradient already holds
            // rather than to Color.Empty.
            this.backColorGradient = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColorGradient", typeof(Color), this.backColorGradient);
            this.backColorGradientAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorGradientAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradientMode", typeof(BackgroundGradientMode), BackgroundGradientMode.Empty);
            this.backgroundThemeStyle = (BackgroundThemeStyle)JanusLayoutReader.GetPropertyValue(info, "BackgroundThemeStyle", typeof(BackgroundThemeStyle), this.GetDefaultBackgroundThemeStyle());
            this.blend = (float)JanusLayoutReader.GetPropertyValue(info, "Blend", typeof(float), -1.0F);
            this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, "BlendGradient", typeof(float), -1.0F);
            // Both a whole Font and the separate font flags are restored, matching how the copy
            // constructor and GetUpdatedStyle keep both kinds of font setting.
            this.font = (Font)JanusLayoutReader.GetPropertyValue(info, "Font", typeof(Font), null);
            this.fontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontBold", typeof(TriState), this.GetDefaultFontBold());
            this.fontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontItalic", typeof(TriState), TriState.Empty);
            this.fontName = (string)JanusLayoutReader.GetPropertyValue(info, "FontName", typeof(string), "");
            this.fontSize = (float)JanusLayoutReader.GetPropertyValue(info, "FontSize", typeof(float), 0.0F);
            this.fontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontStrikeout", typeof(TriState), TriState.Empty);
            this.fontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontUnderline", typeof(TriState), TriState.Empty);
            this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(Color), Color.Empty);
            this.foreColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "ForeColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.foregroundThemeStyle = (ForegroundThemeStyle)JanusLayoutReader.GetPropertyValue(info, "ForegroundThemeStyle", typeof(ForegroundThemeStyle), this.GetDefaultForegroundThemeStyle());
        }

        /// <summary>
        /// Writes only properties that differ from their unset marker or their computed default,
        /// using the same tests as ShouldSerialize. After Reset nothing but a non-None
        /// PredefinedStyle is written.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.predefinedStyle != PredefinedStyle.None)
                info.AddValue("PredefinedStyle", this.predefinedStyle);
            if (this.alpha != AlphaEmpty)
                info.AddValue("Alpha", this.alpha);
            if (!this.backColor.IsEmpty)
                info.AddValue("BackColor", this.backColor);
            if (this.backColorAlphaMode != AlphaMode.Empty)
                info.AddValue("BackColorAlphaMode", this.backColorAlphaMode);
            if (this.backColorGradient != Color.Empty)
                info.AddValue("BackColorGradient", this.backColorGradient);
            if (this.backColorGradientAlphaMode != AlphaMode.Empty)
                info.AddValue("BackColorGradientAlphaMode", this.backColorGradientAlphaMode);
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
                info.AddValue("BackgroundGradientMode", this.backgroundGradientMode);
            // Theme styles and FontBold are compared against the defaults for the current
            // predefinedStyle. A GroupHeader style with FontBold True therefore writes no FontBold
            // entry, and Deserialize restores True from the same default.
            if (this.backgroundThemeStyle != this.GetDefaultBackgroundThemeStyle())
                info.AddValue("BackgroundThemeStyle", this.backgroundThemeStyle);
            if (this.blend != -1.0F)
                info.AddValue("Blend", this.blend);
            if (this.BlendGradient != -1.0f)
                info.AddValue("BlendGradient", this.blendGradient);
            if (this.font != null)
                info.AddValue("Font", this.font);
            if (this.fontBold != this.GetDefaultFontBold())
                info.AddValue("FontBold", this.fontBold);
            if (this.fontItalic != TriState.Empty)
                info.AddValue("FontItalic", this.fontItalic);
            if (this.fontName != "")
                info.AddValue("FontName", this.fontName);
            if (this.fontSize != 0.0F)
                info.AddValue("FontSize", this.fontSize);
            if (this.fontStrikeout != TriState.Empty)
                info.AddValue("FontStrikeout", this.fontStrikeout);
            if (this.fontUnderline != TriState.Empty)
                info.AddValue("FontUnderline", this.fontUnderline);
            if (!this.foreColor.IsEmpty)
                info.AddValue("ForeColor", this.foreColor);
            if (this.foreColorAlphaMode != AlphaMode.Empty)
                info.AddValue("ForeColorAlphaMode", this.foreColorAlphaMode);
            if (this.foregroundThemeStyle != this.GetDefaultForegroundThemeStyle())
                info.AddValue("ForegroundThemeStyle", this.foregroundThemeStyle);
        }
        #endregion

        #region Variables
        /// <summary>
        /// Marks an alpha that was never set. GetAlpha and GetBlendColor both treat it as fully
        /// opaque (255).
        /// </summary>
        public const int AlphaEmpty = -1;

        /// <summary>
        /// The element this style belongs to. Its ExplorerBar is the control that gets relayouts
        /// and repaints and that supplies DefaultBlend and BlendColor. When it is null those fall
        /// back to 0 and SystemColors.Window.
        /// </summary>
        internal ExplorerBarElement owner;
        private PredefinedStyle predefinedStyle;
        private AlphaMode backColorAlphaMode;
        private AlphaMode foreColorAlphaMode;
        private Color backColorGradient;
        private BackgroundGradientMode backgroundGradientMode;
        /// <summary>
        /// Theme-derived gradient mode, filled by SetThemeColors and returned by the
        /// BackgroundGradientMode getter while backgroundGradientMode is Empty.
        /// </summary>
        private BackgroundGradientMode defaultBackgroundGradientMode;
        /// <summary>
        /// Cached foreground brush built on first use by CachedForeBrush and released by Dispose.
        /// </summary>
        private Brush foreBrush;

        private int alpha = AlphaEmpty;
        /// <summary>
        /// Cleared on copies made by the copy constructor and by GetUpdatedStyle, so changing a
        /// derived style does not make the owner's control relayout or repaint.
        /// </summary>
        private bool canRaiseEvents = true;
        /// <summary>
        /// Both blend fields use -1 for "not set": GetBlend and GetGradientIsBlended then use the
        /// control's DefaultBlend, or 0 without a control. Otherwise the setters keep them within 0
        /// to 1.
        /// </summary>
        private float blendGradient = -1;
        private float blend = -1;
        /// <summary>
        /// The default colours come from SetThemeColors for the predefined style. BackColor,
        /// BackColorGradient and ForeColor return them whenever the style's own colour is empty.
        /// </summary>
        internal Color defaultForeColor = Color.Empty;
        private Color defaultBackColorGradient = Color.Empty;
        private Color defaultBackColor = Color.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Represents text formatting options used to display image and text data in a <see cref="ExplorerBarElement"/> object.
        /// </summary>
        internal ExplorerBarFormatStyle(ExplorerBarElement owner)
        {
            // The owner is set before Reset, so the style is already attached when its defaults
            // are assigned.
            this.owner = owner;
            this.Reset();
        }

        internal ExplorerBarFormatStyle(PredefinedStyle predefinedStyle)
        {
            this.predefinedStyle = predefinedStyle;
            // predefinedStyle is assigned before Reset because Reset's defaults for FontBold and
            // both theme styles are computed from it.
            this.Reset();
        }

        internal ExplorerBarFormatStyle(ExplorerBarElement owner, PredefinedStyle predefinedStyle)
        {
            this.owner = owner;
            this.predefinedStyle = predefinedStyle;
            this.Reset();
        }

        internal ExplorerBarFormatStyle()
        {
            this.Reset();
        }
        #endregion

        /// <summary>
        /// Gets the owner <see cref="ExplorerBar"></see> control for the <see cref="ExplorerBarElement"></see> style object.
        /// </summary>
        [Browsable(false)]
        public ExplorerBar ExplorerBar { get { return this.owner == null ? null : this.owner.ExplorerBar; } }

        /// <summary>
        /// Resets the style to its default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Returns every own setting to its unset marker or predefined default.
            // predefinedStyle, owner, the theme-derived default colours and any cached brush or
            // pen are left as they are.
            backColor = Color.Empty;
            backColorAlphaMode = AlphaMode.Empty;
            backColorGradient = Color.Empty;
            backgroundGradientMode = BackgroundGradientMode.Empty;
            backColorGradientAlphaMode = AlphaMode.Empty;
            blendGradient = -1.0f;
            this.font = null;
            // For GroupHeader and SpecialGroupHeader styles the reset value of FontBold is True,
            // not Empty.
            fontBold = this.GetDefaultFontBold();
            fontItalic = TriState.Empty;
            fontName = "";
            fontSize = 0; //default is 0
            fontStrikeout = TriState.Empty;
            fontUnderline = TriState.Empty;
            foreColor = Color.Empty;
            foreColorAlphaMode = AlphaMode.Empty;
            blend = -1;
            alpha = AlphaEmpty;
            backgroundThemeStyle = this.GetDefaultBackgroundThemeStyle();
            foregroundThemeStyle = this.GetDefaultForegroundThemeStyle();
        }

        /// <summary>
        /// Gets whether the object should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Returns true as soon as any single setting differs from its unset marker or
            // predefined default. The checks are independent, so their order does not change the
            // result; IsEmpty is its negation.
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
                return true;
            if (this.backColorGradientAlphaMode != AlphaMode.Empty)
                return true;
            if (this.blendGradient != -1.0F)
                return true;
            if (this.backColorGradient != Color.Empty)
                return true;
            if (!this.backColor.IsEmpty)
                return true;
            if (this.backColorAlphaMode != AlphaMode.Empty)
                return true;
            if (this.font != null)
                return true;
            if (this.fontBold != this.GetDefaultFontBold())
                return true;
            if (this.fontItalic != TriState.Empty)
                return true;
            if (this.fontUnderline != TriState.Empty)
                return true;
            if (this.fontStrikeout != TriState.Empty)
                return true;
            if (this.fontName != "")
                return true;
            if (this.fontSize != 0)
                return true;
            if (!this.foreColor.IsEmpty)
                return true;
            if (this.foreColorAlphaMode != AlphaMode.Empty)
                return true;
            if (blend != -1)
                return true;
            if (this.alpha != AlphaEmpty)
                return true;
            if (this.backgroundThemeStyle != this.GetDefaultBackgroundThemeStyle())
                return true;
            if (this.foregroundThemeStyle != this.GetDefaultForegroundThemeStyle())
                return true;
            return false;
        }

        /// <summary>
        /// Returns true only when every setting is at its unset marker. Unlike ShouldSerialize,
        /// FontBold is compared with TriState.Empty rather than with the predefined default, so a
        /// reset GroupHeader style (FontBold True) gives false here. GetUpdatedStyle uses this to
        /// decide whether an override style has anything to add.
        /// </summary>
        internal bool ShouldSerializeInternal()
        {
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
                return false;
            if (this.backColorGradientAlphaMode != AlphaMode.Empty)
                return false;
            if (this.blendGradient != - 1.0F)
                return false;
            if (this.backColorGradient != Color.Empty)
                return false;
            if (!this.backColor.IsEmpty)
                return false;
            if (this.backColorAlphaMode != AlphaMode.Empty)
                return false;
            if (this.font != null)
                return false;
            if (this.fontBold != TriState.Empty)
                return false;
            if (this.fontItalic != TriState.Empty)
                return false;
            if (this.fontUnderline != TriState.Empty)
                return false;
            if (this.fontStrikeout != TriState.Empty)
                return false;
            if (this.fontName != "")
                return false;
            if (this.fontSize != 0)
                return false;
            if (!this.foreColor.IsEmpty)
                return false;
            if (this.foreColorAlphaMode != AlphaMode.Empty)
                return false;
            if (this.blend != -1)
                return false;
            if (this.alpha != AlphaEmpty)
                return false;
            if (this.backgroundThemeStyle != this.GetDefaultBackgroundThemeStyle())
                return false;
            if (this.foregroundThemeStyle != this.GetDefaultForegroundThemeStyle())
                return false;
            return true;
        }

        /// <summary>
        /// Creates a copy of the <see cref="ExplorerBarFormatStyle"></see> object passed as parameter.
        /// </summary>
        /// <param name="baseStyle"></param>
        public ExplorerBarFormatStyle(ExplorerBarFormatStyle baseStyle)
        {
            // BackColor, BackgroundGradientMode, BackColorGradient and ForeColor are read through
            // their getters, which resolve theme defaults. Those defaults therefore become
            // explicit values in the copy. predefinedStyle and the default colour fields are not
            // copied.
            this.alpha = baseStyle.alpha;
            this.backColor = baseStyle.BackColor;
            this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
            this.backColorGradient = baseStyle.BackColorGradient;
            this.blendGradient = baseStyle.blendGradient;
            this.backColorGradientAlphaMode = baseStyle.backColorGradientAlphaMode;
            this.backColorAlphaMode = baseStyle.BackColorAlphaMode;
            // When the base has a whole Font, the copy gets its own clone, so UpdateFont or
            // Dispose on the copy never disposes the base's instance. The separate flags are
            // cleared because the cloned font stands for the whole font.
            if (baseStyle.font != null)
            {
                this.font = (Font)baseStyle.font.Clone();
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
            this.backgroundThemeStyle = baseStyle.backgroundThemeStyle;
            this.foregroundThemeStyle = baseStyle.foregroundThemeStyle;
            this.owner = baseStyle.owner;
            // Copies never raise relayouts or repaints on the owner's control, even though they
            // share its owner.
            this.canRaiseEvents = false;
            this.foreColor = baseStyle.ForeColor;
            this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;
            this.blend = baseStyle.blend;
        }
        #region Internal Methods

        /// <summary>
        /// Sets the alpha value and both alpha modes directly, with no range or enum checks and no
        /// relayout.
        /// </summary>
        internal void SetAlpha(int alpha, AlphaMode backColorAlphaMode, AlphaMode foreColorAlphaMode)
        {
            this.alpha = alpha;
            this.backColorAlphaMode = backColorAlphaMode;
            this.foreColorAlphaMode = foreColorAlphaMode;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Builds the effective style by taking a copy of this style and overwriting each value
        /// that the override style has set. Example: this style has BackColor Blue and Alpha -1,
        /// and the override has Alpha 128 and BackColor Empty; the result keeps Blue and takes
        /// Alpha 128. Callers receive either this very instance or a new copy.
        /// </summary>
        internal ExplorerBarFormatStyle GetUpdatedStyle(ExplorerBarFormatStyle style)
        {
            // No copy is made when there is no override, or when the override has no predefined
            // style and every value at its unset marker.
            if (style == null
                || (style.predefinedStyle == PredefinedStyle.None && style.ShouldSerializeInternal()))
                return this;

            ExplorerBarFormatStyle updatedStyle = new ExplorerBarFormatStyle(this);
            // Each value below is taken from the override only when it is not at its unset marker,
            // so unset override values never clear values inherited from this style.
            if (style.alpha != AlphaEmpty)
                updatedStyle.alpha = style.alpha;

            if (style.BackgroundGradientMode != BackgroundGradientMode.Empty)
                updatedStyle.backgroundGradientMode = style.BackgroundGradientMode;

            if (style.backColorGradientAlphaMode != AlphaMode.Empty)
                updatedStyle.backColorGradientAlphaMode = style.backColorGradientAlphaMode;

            if (style.blendGradient != -1.0F)
                updatedStyle.blendGradient = style.blendGradient;

            if (style.BackColorGradient != Color.Empty)
                updatedStyle.backColorGradient = style.BackColorGradient;

            Color backColor = style.BackColor;
            if (!backColor.IsEmpty)
                updatedStyle.backColor = style.BackColor;
            if (style.backColorAlphaMode != AlphaMode.Empty)
                updatedStyle.backColorAlphaMode = style.backColorAlphaMode;

            if (!style.ForeColor.IsEmpty)
                updatedStyle.foreColor = style.ForeColor;

            if (style.foreColorAlphaMode != AlphaMode.Empty)
                updatedStyle.foreColorAlphaMode = style.foreColorAlphaMode;

            // An override with an owner also moves the copy to that owner, and keeps events off so
            // the copy stays silent.
            if (style.owner != null)
            {
                updatedStyle.owner = style.owner;
                updatedStyle.canRaiseEvents = false;
            }
            // Theme styles are tested against Empty, not against the override's predefined
            // default, so a header override's default theme style still replaces this style's.
            if (style.backgroundThemeStyle != BackgroundThemeStyle.Empty)
                updatedStyle.backgroundThemeStyle = style.backgroundThemeStyle;

            if (style.foregroundThemeStyle != ForegroundThemeStyle.Empty)
                updatedStyle.foregroundThemeStyle = style.foregroundThemeStyle;

            if (style.blend != -1.0f)
                updatedStyle.blend = style.blend;

            // An override font replaces the copy's font outright as a clone. Otherwise the
            // override's individual font flags are merged one by one.
            if (style.font != null)
                updatedStyle.font = (Font)style.font.Clone();
            else
            {
                if (style.fontBold != TriState.Empty)
                    updatedStyle.fontBold = style.fontBold;

                if (style.fontItalic != TriState.Empty)
                    updatedStyle.fontItalic = style.fontItalic;

                if (style.fontName != "")
                    updatedStyle.fontName = style.fontName;

                if (style.fontSize != 0.0f)
                    updatedStyle.fontSize = style.fontSize;

                if (style.fontUnderline != TriState.Empty)
                    updatedStyle.fontUnderline = style.fontUnderline;

                if (style.FontStrikeout != TriState.Empty)
                    updatedStyle.fontStrikeout = style.fontStrikeout;

                // If the copy already holds a cloned font, it is rebuilt so the merged flags take
                // effect. Example: Tahoma 8pt plus override FontBold True gives Tahoma 8pt Bold.
                // Without a font the flags wait for GetDefaultFont.
                if (updatedStyle.font != null)
                    updatedStyle.UpdateFont();
            }
            return updatedStyle;
        }
        #endregion

        /// <summary>
        /// Gets or sets the level of alpha (transparency).
        /// </summary>
        [DefaultValue(-1)]
        [Description("Gets or sets a value specifying the level of alpha (transparency).")]
        public int Alpha
        {
            get
            {
                return this.alpha;
            }
            set
            {
                // Only -1 (unset) and 0 to 255 are accepted; any other value throws before the
                // field changes.
                if (value < -1 || value > 255)
                    throw new ArgumentOutOfRangeException();

                // Setting the same value again does nothing, so no needless relayout is requested.
                if (value != this.alpha)
                {
                    this.alpha = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Explicit background colour; Color.Empty means the theme default applies.
        /// </summary>
        private Color backColor = Color.Empty;

        /// <summary>
        /// Gets or sets the background color for the <see cref="ExplorerBarElement"></see> object.
        /// </summary>
        [Description("The background color for this ExplorerBarFormatStyle.")]
        public Color BackColor
        {
            get
            {
                // While no colour has been set, the theme default filled in by SetThemeColors is
                // returned, which may itself be Color.Empty.
                if (this.backColor.IsEmpty)
                    return this.defaultBackColor;
                return this.backColor;
            }
            set
            {
                if (value != this.backColor)
                {
                    this.backColor = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resets the background color of the <see cref="BackColor"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            // Resets through the property, so the owner's control is relaid out when the colour
            // actually changes.
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Determines whether the <see cref="BackColor"></see> property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Tests the field rather than the property, so a theme-derived default colour is never
            // reported as needing serialization.
            return !this.backColor.IsEmpty;
        }

        #region Predefined Style Properties Returning Methods

        internal PredefinedStyle GetPredefinedStyle()
        {
            return this.predefinedStyle;
        }

        /// <summary>
        /// Only the field changes. FontBold and the theme styles already assigned keep their values
        /// until Reset runs, and the default colours keep theirs until SetThemeColors runs again.
        /// </summary>
        internal void SetPredefinedStyle(PredefinedStyle value)
        {
            this.predefinedStyle = value;
        }

        /// <summary>
        /// Maps the header and group background predefined styles to their matching theme
        /// backgrounds; every other predefined style maps to Empty.
        /// </summary>
        private BackgroundThemeStyle GetDefaultBackgroundThemeStyle()
        {
            switch (this.predefinedStyle)
            {
                case PredefinedStyle.SpecialGroupHeader:
                    return BackgroundThemeStyle.SpecialGroupHeader;
                case PredefinedStyle.GroupHeader:
                    return BackgroundThemeStyle.GroupHeader;
                case PredefinedStyle.GroupBackground:
                    return BackgroundThemeStyle.Items;
                default:
                    return BackgroundThemeStyle.Empty;
            }
        }

        private ForegroundThemeStyle GetDefaultForegroundThemeStyle()
        {
            switch (this.predefinedStyle)
            {
                case PredefinedStyle.SpecialGroupHeader:
                    return ForegroundThemeStyle.SpecialGroupHeader;
                case PredefinedStyle.GroupHeader:
                    return ForegroundThemeStyle.GroupHeader;
                case PredefinedStyle.GroupBackground:
                    return ForegroundThemeStyle.Item;
                default:
                    return ForegroundThemeStyle.Empty;
            }
        }

        /// <summary>
        /// The private accessors below only read or write the theme-derived defaults that
        /// SetThemeColors normally fills in.
        /// </summary>
        private Color GetDefaultBackColorGradient()
        {
            return this.defaultBackColorGradient;
        }

        private void SetDefaultBackColorGradient(Color value)
        {
            this.defaultBackColorGradient = value;
        }

        private BackgroundGradientMode GetDefaultBackgroundGradientMode()
        {
            return this.defaultBackgroundGradientMode;
        }

        private void SetDefaultBackgroundGradientMode(BackgroundGradientMode value)
        {
            this.defaultBackgroundGradientMode = value;
        }

        private Color GetDefaultBackColor()
        {
            return this.defaultBackColor;
        }

        private void SetDefaultBackColor(Color value)
        {
            this.defaultBackColor = value;
        }

        /// <summary>
        /// Headers default to bold; every other predefined style leaves FontBold unset.
        /// </summary>
        private TriState GetDefaultFontBold()
        {
            return this.predefinedStyle == PredefinedStyle.GroupHeader
                || this.predefinedStyle == PredefinedStyle.SpecialGroupHeader
                    ? TriState.True : TriState.Empty;
        }

        private Color GetDefaultForeColor()
        {
            return this.defaultForeColor;
        }

        private void SetDefaultForeColor(Color value)
        {
            this.defaultForeColor = value;
        }
        #endregion

        #region Internal Property Editable

        /// <summary>
        /// Indicates the alpha mode to use when painting the background.
        /// </summary>
        [DefaultValue(AlphaMode.Empty)]
        [Description("Specifies the level of alpha (transparency) to use in the background.")]
        public AlphaMode BackColorAlphaMode
        {
            get
            {
                return this.backColorAlphaMode;
            }
            set
            {
                // Rejects values that are not defined members of AlphaMode before anything
                // changes.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.backColorAlphaMode)
                {
                    this.backColorAlphaMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Explicit foreground colour; Color.Empty means the theme default, or the control's
        /// ForeColor fallback from SetThemeColors, applies.
        /// </summary>
        internal Color foreColor = Color.Empty;

        /// <summary>
        /// Gets or sets the foreground color for the ExplorerBarElement object.
        /// </summary>
        [Description("The foreground color for this ExplorerBarFormatStyle.")]
        public Color ForeColor
        {
            get
            {
                // Falls back to defaultForeColor while no colour has been set.
                return this.foreColor.IsEmpty ? this.defaultForeColor : this.foreColor;
            }
            set
            {
                if (value != this.foreColor)
                {
                    this.foreColor = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Determines whether the foreColor property needs to be serialize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            // Tests the field, so a theme-derived foreground is never serialized.
            return !this.foreColor.IsEmpty;
        }

        /// <summary>
        /// Indicates the alpha mode to use when painting foreground items.
        /// </summary>
        [DefaultValue(AlphaMode.Empty)]
        [Description("Specifies the level of alpha (transparency) to use in the foreground.")]
        public AlphaMode ForeColorAlphaMode
        {
            get
            {
                return this.foreColorAlphaMode;
            }
            set
            {
                // Unlike the other alpha mode setters, this accepts any value without an enum
                // check.
                if (value != this.foreColorAlphaMode)
                {
                    this.foreColorAlphaMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        private Font font = null;

        /// <summary>
        /// Gets or sets the Font object used by this <see cref="ExplorerBarElement"></see> object.
        /// </summary>
        [Description("The Font object used by this ExplorerBarFormatStyle.")]
        [DefaultValue(null)]
        public Font Font
        {
            // Returns only the explicitly stored or already built font, not a font derived from a
            // base font; GetDefaultFont does that.
            get
            {
                return this.font;
            }
            // The instance stored here is the one that UpdateFont replaces and disposes when a
            // font flag changes, and that Dispose releases.
            set
            {
                if (value != this.font)
                {
                    this.font = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resolves the font to draw with. An existing font wins. With every font flag unset,
        /// baseFont itself is returned. Otherwise baseFont is cloned, rebuilt with the flags,
        /// stored and returned. Because the result is stored, later calls return it even if a
        /// different baseFont is passed.
        /// </summary>
        internal Font GetDefaultFont(Font baseFont)
        {
            if (this.font != null)
                return this.font;

            if (this.fontBold == TriState.Empty &&
                this.fontItalic == TriState.Empty &&
                this.fontName == "" &&
                this.fontSize == 0 &&
                this.fontUnderline == TriState.Empty &&
                this.fontStrikeout == TriState.Empty)
            {
                return baseFont;
            }
            else
            {
                try
                {
                    // The clone is needed because UpdateFont disposes the font it replaces;
                    // rebuilding baseFont directly would dispose the caller's font.
                    this.font = (Font)baseFont.Clone();
                    this.UpdateFont();
                    return this.font;
                }
                catch
                {
                    // Any failure, such as a null baseFont or a face name Font cannot use, leaves
                    // no stored font and falls back to baseFont.
                    this.font = null;
                    return baseFont;
                }

            }
        }

        /// <summary>
        /// Rebuilds the stored font with the overrides applied: a non-empty name, a positive size,
        /// and each TriState that is not Empty. Unset values keep the current font's. Example:
        /// Tahoma 8.25pt Italic with fontSize 10, FontBold True, FontStrikeout False and the rest
        /// unset becomes Tahoma 10pt Bold|Italic.
        /// </summary>
        private void UpdateFont()
        {
            if (this.font != null)
            {
                string name = this.font.Name;
                // SizeInPoints matches the unit of the Font(string, float, FontStyle) constructor
                // below, which measures size in points.
                float size = this.font.SizeInPoints;
                bool bold;
                bool italic;
                bool strikeout;
                bool underline;

                FontStyle style = FontStyle.Regular;
                if (this.fontName != null && this.fontName.Length > 0)
                    name = this.fontName;
                if (this.fontSize > 0)
                    size = this.fontSize;
                // Each TriState resolves in the same way: Empty keeps the current font's setting,
                // False forces it off, and True forces it on.
                if (this.fontBold == TriState.Empty)
                    bold = this.font.Bold;
                else if (this.fontBold == TriState.False)
                    bold = false;
                else
                    bold = true;

                if (this.fontItalic == TriState.Empty)
                    italic = this.font.Italic;
                else if (this.fontItalic == TriState.False)
                    italic = false;
                else
                    italic = true;

                if (this.fontStrikeout == TriState.Empty)
                    strikeout = this.font.Strikeout;
                else if (this.fontStrikeout == TriState.False)
                    strikeout = false;
                else
                    strikeout = true;

                if (this.fontUnderline == TriState.Empty)
                    underline = this.font.Underline;
                else if (this.fontUnderline == TriState.False)
                    underline = false;
                else
                    underline = true;

                if (bold) style |= FontStyle.Bold;
                if (italic) style |= FontStyle.Italic;
                if (strikeout) style |= FontStyle.Strikeout;
                if (underline) style |= FontStyle.Underline;
                // The replaced font is disposed before the new one is created, so only one
                // instance is held at a time.
                this.font.Dispose();

                this.font = null;
                this.font = new Font(name, size, style);
            }
        }

        /// <summary>
        /// TriState.Empty means the base or current font decides; True or False forces the style.
        /// </summary>
        private TriState fontBold = TriState.Empty;

        /// <summary>
        /// Gets or sets whether the Font object used by the <see cref="ExplorerBarElement"></see> object is bold.
        /// </summary>
        [Description("Indicates whether the Font object of this ExplorerBarFormatStyle is bold.")]
        public TriState FontBold
        {
            get
            {
                return this.fontBold;
            }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.fontBold)
                {
                    this.fontBold = value;
                    // Each font flag setter rebuilds the stored font at once when one exists.
                    // Without one, the flag is only recorded for GetDefaultFont or
                    // GetUpdatedStyle.
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines whether the fontBold property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFontBold()
        {
            // Compares with the predefined default, so a header style's bold True is not written.
            return this.fontBold != this.GetDefaultFontBold();
        }

        /// <summary>
        /// Resets the fontBold property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFontBold()
        {
            // Goes through the property, so an existing font is rebuilt and a relayout is
            // requested when the value changes.
            this.FontBold = this.GetDefaultFontBold();
        }

        private TriState fontItalic = TriState.Empty;

        /// <summary>
        /// Gets or sets whether the Font object used by the <see cref="ExplorerBarElement"></see> object is italic.
        /// </summary>
        [DefaultValue(TriState.Empty)]
        [Description("Indicates whether the Font object of this ExplorerBarFormatStyle is italic.")]
        public TriState FontItalic
        {
            get
            {
                return this.fontItalic;
            }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.fontItalic)
                {
                    this.fontItalic = value;
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }

        internal TriState fontUnderline = TriState.Empty;

        /// <summary>
        /// Gets or sets whether the Font object used by this <see cref="ExplorerBarElement"></see> object is underlined.
        /// </summary>
        [DefaultValue(TriState.Empty)]
        [Description("Indicates whether the Font object of this ExplorerBarFormatStyle is underlined.")]
        public TriState FontUnderline
        {
            get
            {
                return this.fontUnderline;
            }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.fontUnderline)
                {
                    this.fontUnderline = value;
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }

        private TriState fontStrikeout = TriState.Empty;

        /// <summary>
        /// Gets or sets whether the Font object of this <see cref="ExplorerBarElement"></see> object specifies a horizontal line through the font.
        /// </summary>
        [Description("Indicates whether the Font object of this ExplorerBarFormatStyle specifies a horizontal line through the font.")]
        [DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
        {
            get
            {
                return this.fontStrikeout;
            }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.fontStrikeout)
                {
                    this.fontStrikeout = value;
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// An empty name means the current font's face name is kept; UpdateFont also treats null as
        /// unset.
        /// </summary>
        private string fontName = "";

        /// <summary>
        /// Gets or sets the face name of the font used by this <see cref="ExplorerBarElement"></see> object.
        /// </summary>
        [Description("The face name of the font used by the ExplorerBarFormatSrtyle class.")]
        [DefaultValue("")]
        public string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                if (value != this.fontName)
                {
                    this.fontName = value;
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }

        private float fontSize = 0;

        /// <summary>
        /// Gets or sets the size of the Font object used by this <see cref="ExplorerBarElement"></see> object. The size is specified in points.
        /// </summary>
        [DefaultValue(0.0f)]
        [Description("The size of the Font object used by this ExplorerBarFormatStyle object.")]
        public float FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                // Negative sizes are rejected. 0 means unset, and UpdateFont applies only sizes
                // above 0.
                if (value < 0.0f)
                    throw new ArgumentOutOfRangeException();

                if (value != this.fontSize)
                {
                    this.fontSize = value;
                    if (this.font != null)
                        this.UpdateFont();
                    this.InvalidateStyle();
                }
            }
        }
        #endregion

        /// <summary>
        /// Used for changes that can affect size or position, such as fonts and colours. It asks
        /// the control for a full relayout, and only when the style is attached and allowed to
        /// raise events.
        /// </summary>
        private void InvalidateStyle()
        {
            if (this.ExplorerBar != null)
                if (this.canRaiseEvents)
                    this.ExplorerBar.Relayout();
        }

        /// <summary>
        /// Used after theme colours change; it asks only for a repaint, under the same owner and
        /// canRaiseEvents conditions as InvalidateStyle.
        /// </summary>
        private void InvalidateColours()
        {
            if (this.ExplorerBar != null)
                if (this.canRaiseEvents)
                    this.ExplorerBar.Invalidate();
        }



        /// <summary>
        /// Disposes locally instantiated resources uses in creating the style.
        /// </summary>
        internal void Dispose()
        {
            // Releases the cached brushes, the pen and the stored font, and nulls each field so a
            // later call or lazy getter starts again.
            if (this.backBrush != null)
            {
                this.backBrush.Dispose();
                this.backBrush = null;
            }
            if (this.foreBrush != null)
            {
                this.foreBrush.Dispose();
                this.foreBrush = null;
            }
            if (this.backBrushPen != null)
            {
                this.backBrushPen.Dispose();
                this.backBrushPen = null;
            }
            if (this.font != null)
            {
                this.font.Dispose();
                this.font = null;
            }
        }

        /// <summary>
        /// Returns a new brush for the background, or null when the style has no background colour
        /// and no gradient. Gradient modes other than Empty and Solid, with a non-empty rectangle,
        /// produce a linear gradient; everything else produces a solid brush. The caller owns the
        /// returned brush.
        /// </summary>
        internal Brush GetBackBrush(Rectangle bounds)
        {
            Brush b = null;
            if (this.IsBlended() && bounds.Width > 0 && bounds.Height > 0)
            {
                //Add one to make sure only bounds graddedated until 2nd to last pixel
                bounds.X--;
                bounds.Width++;
                // With bounds (10, 0, 100, 20) the two steps above give (9, 0, 101, 20): the
                // gradient starts one pixel earlier while the right edge stays at 110. Each end
                // colour is first blended toward BlendBackColor, the start by GetBlend and the end
                // by GetGradientIsBlended.
                Color c = this.GetBlendColor(this.BlendBackColor, this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode);
                Color c2 = this.GetBlendColor(this.BlendBackColor, this.BackColorGradient, this.GetGradientIsBlended(), this.alpha, this.backColorGradientAlphaMode);
                b = GraphicUtilities.GDrawLinearGradient(c, c2, bounds, this.BackgroundGradientMode);
            }
            else
            {
                // A non-zero blend mixes BackColor toward the blend colour, and the alpha mode is
                // applied inside GetBlendColor. With blend 0 the plain BackColor is used, with
                // alpha from GetAlpha, for example Alpha 128 with UseAlpha gives alpha 128.
                if (this.GetBlend() != 0f && !this.BackColor.IsEmpty)
                    b = new SolidBrush(this.GetBlendColor(this.BlendBackColor, this.BackColor, this.GetBlend(), this.alpha, this.backColorAlphaMode));
                else if (this.BackColor.IsEmpty)
                    return null;
                else
                    b = new SolidBrush(Color.FromArgb(this.GetAlpha(this.Alpha, this.BackColorAlphaMode), this.BackColor));
            }
            return b;
        }

        /// <summary>
        /// Gradient brushes depend on the bounds, so in that case any stored brush is disposed and
        /// a fresh one is built on every call. The brush built by GetBackBrush here is returned but
        /// not stored in backBrush.
        /// </summary>
        internal Brush GetCachedBackBrush(Rectangle bounds)
        {
            if (this.backBrush == null || this.IsBlended())
            {
                if (this.backBrush != null)
                {
                    this.backBrush.Dispose();
                    this.backBrush = null;
                }
                return this.GetBackBrush(bounds);
            }
            else
                return this.backBrush;
        }

        private Brush backBrush = null;

        /// <summary>
        /// UseAlpha passes the alpha through, with unset (-1) treated as 255. Transparent gives 0,
        /// and every other mode, Empty included, gives 255.
        /// </summary>
        internal int GetAlpha(int baseAlpha, AlphaMode alphaMode)
        {
            if (alphaMode == AlphaMode.UseAlpha)
            {
                if (baseAlpha == AlphaEmpty)
                    return 255;
                else
                    return baseAlpha;
            }
            else if (alphaMode == AlphaMode.Transparent)
                return 0;
            else
                return 255;
        }

        /// <summary>
        /// Created on first use from the BackColor of that moment and reused until Dispose clears
        /// it.
        /// </summary>
        internal Pen BackBrushPen
        {
            get
            {
                if (this.backBrushPen == null)
                    this.backBrushPen = new Pen(this.BackColor);
                return this.backBrushPen;
            }
        }
        private Pen backBrushPen = null;

        /// <summary>
        /// Mixes two colours channel by channel, giving weight blend to the first. Example: white
        /// with (0, 120, 215) at blend 0.25 gives 63.75, 153.75 and 225, rounded to (64, 154, 225).
        /// If either colour is empty, the other is returned unchanged and the alpha mode is
        /// ignored.
        /// </summary>
        private Color GetBlendColor(Color firstBlendColor, Color secondBlendColor, float blend, int alpha, AlphaMode alphaMode)
        {
            if (firstBlendColor == Color.Empty)
                return secondBlendColor;
            if (secondBlendColor == Color.Empty)
                return firstBlendColor;

            float rBlend = ((float)firstBlendColor.R) * blend + ((float)secondBlendColor.R) * (1 - blend);
            // Math.Round with no midpoint mode rounds halves to even, so 126.5 becomes 126 while
            // 127.5 becomes 128.
            int r = (int)Math.Round((double)rBlend, 0);
            float gBlend = ((float)firstBlendColor.G) * blend + ((float)secondBlendColor.G) * (1 - blend);
            int g = (int)Math.Round((double)gBlend, 0);
            float bBlend = ((float)firstBlendColor.B) * blend + ((float)secondBlendColor.B) * (1 - blend);
            int b = (int)Math.Round((double)bBlend, 0);

            //Error handling, values above 255 will crash
            if (r > 255)
                r = 255;
            if (g > 255)
                g = 255;
            if (b > 255)
                b = 255;

            // An unset alpha mode is treated as Opaque, so the default branch returns a fully
            // opaque colour.
            if (alphaMode == AlphaMode.Empty)
                alphaMode = AlphaMode.Opaque;

            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return Color.Transparent;
                // Transparent discards the mixed colour entirely. UseAlpha keeps it, with alpha
                // capped at 255 and an unset alpha treated as 255.
                case AlphaMode.UseAlpha:
                    if (alpha == AlphaEmpty || alpha > 255)
                        alpha = 255;
                    return Color.FromArgb(alpha, r, g, b);
                default:
                    return Color.FromArgb(r, g, b);
            }
        }

        /// <summary>
        /// Uses the resolved gradient mode, so a theme default gradient also counts as blended.
        /// </summary>
        internal bool IsBlended()
        {
            return this.BackgroundGradientMode != BackgroundGradientMode.Empty && this.BackgroundGradientMode != BackgroundGradientMode.Solid;
        }

        /// <summary>
        /// Gets or sets the background color of the second color in a linear gradient pattern.
        /// </summary>
        [Description("Specifies the background color used in a linear gradient pathern.")]
        public Color BackColorGradient
        {
            get
            {
                // While no gradient colour has been set, the theme default from SetThemeColors is
                // returned.
                if (this.backColorGradient.IsEmpty)
                    return this.GetDefaultBackColorGradient();
                return this.backColorGradient;
            }
            set
            {
                if (value != this.backColorGradient)
                {
                    this.backColorGradient = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resets the background color of the <see cref="BackColorGradient"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColorGradient()
        {
            this.BackColorGradient = Color.Empty;
        }

        /// <summary>
        /// Determines whether the <see cref="BackColorGradient"></see> property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorGradient()
        {
            // Tests the field, so a theme-derived gradient colour is never serialized.
            return !this.backColorGradient.IsEmpty;
        }

        private AlphaMode backColorGradientAlphaMode = AlphaMode.Empty;

        /// <summary>
        /// Gets or sets the alpha (transparency) level to use in the background of the second color in a linear gradient pattern. Ignored if not using a <see cref="BackgroundGradientMode">gradient mode</see>.
        /// </summary>
        [Description("Specifies the level of alpha (transparency) to use in the background of the second color in a linear gradient pattern.")]
        [DefaultValue(AlphaMode.Empty)]
        public AlphaMode BackColorGradientAlphaMode
        {
            get
            {
                return this.backColorGradientAlphaMode;
            }
            set
            {
                // Rejects values that are not defined members of AlphaMode.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.backColorGradientAlphaMode)
                {
                    this.backColorGradientAlphaMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets the percentage of the blend color to blend with the second color of a linear gradient background.
        /// </summary>
        [DefaultValue(-1.0f)]
        [Description("Indicates the percentage of the BlendColor to blend with the BackColorGradient.")]
        public float BlendGradient
        {
            get
            {
                return this.blendGradient;
            }
            set
            {
                // Accepts 0 to 1, or -1 to go back to the control's default blend; for example 1.5
                // or -0.5 throws.
                if ((value < 0f || value > 1.0f) && value != -1.0F)
                    throw new ArgumentOutOfRangeException();

                if (value != this.blendGradient)
                {
                    this.blendGradient = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Returns the blend weight for the gradient's end colour: the own value when set,
        /// otherwise the control's DefaultBlend, or 0 when the style has no control.
        /// </summary>
        internal float GetGradientIsBlended()
        {
            if (this.blendGradient == -1.0F)
                return this.ExplorerBar == null ? 0 : this.ExplorerBar.DefaultBlend;
            else
                return this.blendGradient;
        }

        /// <summary>
        /// Built once from the resolved ForeColor and this style's alpha settings, then reused
        /// until Dispose, even if those settings change later.
        /// </summary>
        internal Brush CachedForeBrush
        {
            get
            {
                if (this.foreBrush == null)
                    this.foreBrush = GraphicUtilities.GetTransparentBrush(this.ForeColor, this.alpha, this.foreColorAlphaMode);
                return this.foreBrush;
            }
        }

        /// <summary>
        /// Returns a new brush each call. The passed colour is used only when this style resolves
        /// to no foreground colour at all; this style's alpha value and mode apply in both cases.
        /// </summary>
        internal Brush GetForeBrush(Color foreColor)
        {
            if (this.ForeColor.IsEmpty)
                return GraphicUtilities.GetTransparentBrush(foreColor, alpha, foreColorAlphaMode);
            else
                return GraphicUtilities.GetTransparentBrush(this.ForeColor, this.alpha, this.foreColorAlphaMode);
        }

        /// <summary>
        /// Indicates the percentage of the BlendColor to blend with the BackColor.
        /// </summary>
        [Description("Indicates the percentage of the BlendColor to blend with the BackColor.")]
        [DefaultValue(-1.0f)]
        public float Blend
        {
            get
            {
                return this.blend;
            }
            set
            {
                // Accepts 0 to 1, or -1 to use the control's DefaultBlend; any other value throws.
                if ((value < 0f || value > 1.0f) && value != -1.0F)
                    throw new ArgumentOutOfRangeException();

                if (value != this.blend)
                {
                    this.blend = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Initialised by Reset to the theme foreground for the predefined style.
        /// </summary>
        private ForegroundThemeStyle foregroundThemeStyle;

        /// <summary>
        /// Gets or sets a value that determines which <see cref="VisualStyle">visual style</see> foreground is used to draw an ExplorerBar group or item when using visual styles.
        /// </summary>
        [Description("Determines which predefined foreground is used to draw an area when using themes.")]
        public ForegroundThemeStyle ForegroundThemeStyle
        {
            get
            {
                return this.foregroundThemeStyle;
            }
            set
            {
                if (this.foregroundThemeStyle != value)
                {
                    this.foregroundThemeStyle = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="ForegroundThemeStyle"></see> property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForegroundThemeStyle()
        {
            // Needs serialization only when it differs from the default for the current predefined
            // style.
            return !this.GetDefaultForegroundThemeStyle().Equals(this.foregroundThemeStyle);
        }

        /// <summary>
        /// Resets the <see cref="ForegroundThemeStyle"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForegroundThemeStyle()
        {
            // Writes the field directly, so unlike the setter it requests no relayout.
            this.foregroundThemeStyle = this.GetDefaultForegroundThemeStyle();
        }

        /// <summary>
        /// Initialised by Reset to the theme background for the predefined style.
        /// </summary>
        private BackgroundThemeStyle backgroundThemeStyle;

        /// <summary>
        /// Gets or sets a value that determines which <see cref="VisualStyle">visual style</see> background is used to draw an ExplorerBar group or item when using visual styles.
        /// </summary>
        [Description("Determines which predefined background is used to draw an area when using themes.")]
        public BackgroundThemeStyle BackgroundThemeStyle
        {
            get
            {
                return this.backgroundThemeStyle;
            }
            set
            {
                if (this.backgroundThemeStyle != value)
                {
                    this.backgroundThemeStyle = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="BackgroundThemeStyle"></see> property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundThemeStyle()
        {
            // Needs serialization only when it differs from the default for the current predefined
            // style.
            return !this.GetDefaultBackgroundThemeStyle().Equals(this.backgroundThemeStyle);
        }

        /// <summary>
        /// Resets the <see cref="BackgroundThemeStyle"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundThemeStyle()
        {
            // Writes the field directly, so unlike the setter it requests no relayout.
            this.backgroundThemeStyle = this.GetDefaultBackgroundThemeStyle();
        }

        /// <summary>
        /// Blend weight for BackColor: the own value when set, otherwise the control's
        /// DefaultBlend, or 0 without a control, which GetBackBrush treats as no blending.
        /// </summary>
        internal float GetBlend()
        {
            if (this.blend == -1.0F)
                return this.ExplorerBar == null ? 0 : this.ExplorerBar.DefaultBlend;
            else
                return this.blend;
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the background of an ExplorerBar item or group if blended and, if so, the direction of the linear gradient.
        /// </summary>
        [Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
        {
            get
            {
                // Empty defers to the theme's gradient mode, so assigning Empty restores the theme
                // behaviour rather than forcing no gradient.
                return this.backgroundGradientMode == BackgroundGradientMode.Empty ?
                    this.GetDefaultBackgroundGradientMode() : this.backgroundGradientMode;
            }
            set
            {
                if (this.backgroundGradientMode != value)
                {
                    this.backgroundGradientMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="BackgroundGradientMode"></see> property needs to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundGradientMode()
        {
            // Only an explicitly set mode is serialized; a theme-derived gradient mode is not.
            return !(this.backgroundGradientMode == BackgroundGradientMode.Empty);
        }
        #region BlendColor Editable or Nonserializable
        /// <summary>
        /// Resets the <see cref="BackgroundGradientMode"></see> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundGradientMode()
        {
            // Sets Empty through the property, so the theme mode applies again and a relayout is
            // requested if the value changed.
            this.BackgroundGradientMode = BackgroundGradientMode.Empty;
        }

        internal Color BlendBackColor
        {
            get
            {
                // The colour that BackColor and BackColorGradient are blended toward; without a
                // control it is the system window colour.
                return this.ExplorerBar != null ? this.ExplorerBar.BlendColor : SystemColors.Window;
            }
        }

        /// <summary>
        /// Plain storage: setting VisualStyle triggers no relayout or repaint.
        /// </summary>
        private VisualStyle visualStyle;

        internal VisualStyle VisualStyle
        {
            get { return this.visualStyle; }
            set { this.visualStyle = value; }
        }
        #endregion

        /// <summary>
        /// Recomputes the theme-derived defaults for this style's predefined style from the given
        /// colour set. Everything is cleared first, so a predefined style with no case keeps empty
        /// defaults. FontUnderline is also cleared here, unlike the other font flags.
        /// </summary>
        internal void SetThemeColors(VisualStyleColors vsColors)
        {
            this.defaultBackColor = Color.Empty;
            this.defaultBackColorGradient = Color.Empty;
            this.defaultBackgroundGradientMode = BackgroundGradientMode.Empty;
            this.defaultForeColor = Color.Empty;
            this.fontUnderline = TriState.Empty;

            switch (this.predefinedStyle)
            {
                case PredefinedStyle.ControlBackground:
                    this.defaultBackColor = vsColors.ControlBackColor;
                    this.defaultBackColorGradient = vsColors.ControlBackColorGradient;
                    this.defaultBackgroundGradientMode = vsColors.ControlBackColorGradientMode;
                    break;
                case PredefinedStyle.GroupHeader:
                    this.defaultBackColor = vsColors.BarBackColor;
                    this.defaultBackColorGradient = vsColors.BarBackColorGradient;
                    this.defaultBackgroundGradientMode = vsColors.BarBackgroundGradientMode;
                    this.defaultForeColor = vsColors.BarForeColor;
                    break;
                case PredefinedStyle.GroupBackground:
                    this.defaultBackColor = vsColors.GroupBackColor;
                    this.defaultBackColorGradient = vsColors.GroupBackColorGradient;
                    this.defaultBackgroundGradientMode = vsColors.GroupBackgroundGradientMode;
                    this.defaultForeColor = vsColors.GroupForeColor;
                    break;
                case PredefinedStyle.SpecialGroupHeader:
                    this.defaultBackColor = vsColors.SpecialGroupBackColor;
                    this.defaultBackColorGradient = vsColors.SpecialGroupBackColorGradient;
                    this.defaultBackgroundGradientMode = vsColors.SpecialGroupBackgroundGradientMode;
                    this.defaultForeColor = vsColors.SpecialGroupForeColor;
                    break;
                // Pressed, Hot and Selected return early: they set only a background colour and
                // the button gradient mode, skip the foreground fallback, and request no repaint.
                case PredefinedStyle.Pressed:
                    this.defaultBackColor = vsColors.BarPressedBorderColor;
                    this.defaultBackgroundGradientMode = vsColors.ButtonGradientMode;
                    return;
                case PredefinedStyle.Hot:
                    this.defaultBackColor = vsColors.BarButtonCheckedColor;
                    this.defaultBackgroundGradientMode = vsColors.ButtonGradientMode;
                    return;
                case PredefinedStyle.Selected:
                    this.defaultBackColor = vsColors.BarButtonHotColor;
                    this.defaultBackgroundGradientMode = vsColors.ButtonGradientMode;
                    return;
                // Disabled changes only the foreground colour; its background defaults stay empty.
                case PredefinedStyle.Disabled:
                    this.defaultForeColor = vsColors.BarDisabledColor;
                    break;
            }

            // A style still without a foreground colour takes the control's ForeColor, so
            // ForeColor is not left empty when a control is present.
            if (this.defaultForeColor.IsEmpty && this.ExplorerBar != null)
                this.defaultForeColor = this.ExplorerBar.ForeColor;

            // Colour changes only need a repaint, not a relayout, and the request is made only for
            // an attached style that can raise events.
            this.InvalidateColours();
        }
    
        #region Other names
        // The painting code calls these members; each forwards to the member above.

        internal Brush GetCachedForeBrush()
        {
            // Same brush instance and caching as CachedForeBrush.
            return this.CachedForeBrush;
        }

        internal Color DefaultForeColor
        {
            // Returns the stored theme-derived foreground, not ForeColor, so an explicit
            // foreground colour is not reflected here.
            get { return this.GetDefaultForeColor(); }
        }

        internal bool IsEmpty()
        {
            // Empty means that nothing differs from its unset marker or predefined default, so a
            // header style with FontBold True still counts as empty.
            return !this.ShouldSerialize();
        }
        #endregion
}
}
