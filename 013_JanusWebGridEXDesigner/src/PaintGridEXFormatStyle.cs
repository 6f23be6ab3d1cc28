/*
 * Holds one grid format style and turns it into painting resources: colours, blend weights,
 * gradient settings, alpha modes, font attributes, and image and text alignment. A predefined
 * style kind chosen at construction fixes the defaults that Reset restores, that IsDefault
 * compares against and that the designer's Reset/ShouldSerialize pairs use. Styles are layered by
 * Merge, which copies the base through the copy constructor and overwrites each value the overlay
 * has set, and ApplyDefaults fills alpha values that are still unset. Painting code then asks for
 * a background brush, fore brush, font or display colour; solid brushes and built fonts stay
 * cached in fields until DisposeResources releases them. Most setters tell the owner, when there
 * is one, to invalidate its layout when their value really changes.
 */
using System;
using System.Drawing;
using Janus.Web.GridEX.Designer.Internal;

namespace Janus.Web.GridEX.Designer
{
    public class PaintGridEXFormatStyle
    {
        /// <summary>
        /// Set only by the owner-aware constructor. InvalidateLayout notifies it and GridEX reads
        /// the grid through it, and both steps are skipped while it is null, as in every copy made
        /// by the copy constructor.
        /// </summary>
        internal IPreviewStyleOwner owner = null;

        /// <summary>
        /// Free-form key. Reset, IsDefault and the copy constructor never touch it, so merged and
        /// defaulted copies start with an empty key.
        /// </summary>
        private string key = "";
        /// <summary>
        /// Factor in 0..1 that shrinks font sizes when a font is built; 1 leaves sizes unchanged.
        /// Merge takes the overlay's factor whenever it is not 1.
        /// </summary>
        private float fontScale = 1f;
        /// <summary>
        /// Opacity used when an alpha mode is UseAlpha. Reset stores GridEXPreview.gb here and Merge treats
        /// that value as unset, while ApplyDefaults replaces only -1.
        /// </summary>
        private int alpha;

        /// <summary>
        /// When set, it wins over the separate font attributes, because GetFont returns it as is.
        /// It is either assigned through Font or built and cached by GetFont and CreateStyleFont.
        /// </summary>
        private Font font = null;

        private Color backColor;

        /// <summary>
        /// End colour of a gradient fill, used only while IsGradient holds; Empty counts as unset
        /// for Merge.
        /// </summary>
        private Color backColorGradient = Color.Empty;

        private BackgroundGradientMode backgroundGradientMode = BackgroundGradientMode.Empty;

        /// <summary>
        /// Empty means unset: ApplyDefaults fills it from the caller's default, and Merge leaves
        /// the base value in place.
        /// </summary>
        private AlphaMode backColorAlphaMode = AlphaMode.Empty;

        private Color foreColor;

        /// <summary>
        /// Same Empty-means-unset rule as backColorAlphaMode, applied to the fore brush.
        /// </summary>
        private AlphaMode foreColorAlphaMode = AlphaMode.Empty;

        /// <summary>
        /// True while the font came from the Font setter, so DisposeResources leaves that font
        /// alone. The copy constructor does not copy this flag.
        /// </summary>
        private bool fontAssigned = false;

        private Appearance appearance;

        private Image backgroundImage = null;
        private ImageHorizontalAlignment imageHorizontalAlignment = ImageHorizontalAlignment.Empty;
        private ImageVerticalAlignment imageVerticalAlignment = ImageVerticalAlignment.Empty;

        private BackgroundImageDrawMode backgroundImageDrawMode = BackgroundImageDrawMode.Empty;

        /// <summary>
        /// TriState font flags: when CreateStyleFont rebuilds the font, Empty keeps the base font's
        /// flag, False clears it and True sets it.
        /// </summary>
        private TriState fontBold = TriState.Empty;

        private TriState fontItalic = TriState.Empty;
        /// <summary>
        /// No initialiser: Reset or the copy constructor always sets it, and its default is True
        /// only for LinkFormatStyle.
        /// </summary>
        private TriState fontUnderline;
        private TriState fontStrikeout = TriState.Empty;

        /// <summary>
        /// An empty name and a size of 0 both mean keep the base font's value.
        /// </summary>
        private string fontName = "";

        private float fontSize = 0;

        /// <summary>
        /// Cached solid brush. For gradients, GetBackgroundBrush disposes and rebuilds it on every
        /// call, because the brush depends on the target rectangle.
        /// </summary>
        private Brush backgroundBrush = null;

        /// <summary>
        /// When true, BaseBackColor passes the grid colour through ToSimpleColor.
        /// </summary>
        private bool useSimpleColors = false;

        /// <summary>
        /// Built on first use of ForeBrush and kept until DisposeResources clears it.
        /// </summary>
        private Brush foreBrush = null;

        /// <summary>
        /// Reset takes the defaults from TextAlignment_ and LineAlignment_; Merge treats
        /// TextAlignment.Empty as unset.
        /// </summary>
        private TextAlignment textAlignment;
        private TextAlignment lineAlignment;

        /// <summary>
        /// Weight of the base colour when blending, in 0..1; -1 means take the grid's value through
        /// BlendValue. blendGradient plays the same part for the gradient's end colour through
        /// BlendGradientValue.
        /// </summary>
        private float blend = -1;
        private float blendGradient = -1;

        /// <summary>
        /// Chooses the defaults used by Reset, IsDefault and the Reset/ShouldSerialize pairs. Only
        /// constructors set it, and the copy constructor always sets None.
        /// </summary>
        private PredefinedStyle predefinedStyle = PredefinedStyle.None;

        /// <summary>
        /// Owner-less style of kind None, so all its colours and alignments start Empty.
        /// </summary>
        internal PaintGridEXFormatStyle()
            : this(PredefinedStyle.None)
        {
        }

        /// <summary>
        /// predefinedStyle must be set before Reset, because Reset reads the default properties,
        /// which switch on it.
        /// </summary>
        internal PaintGridEXFormatStyle(PredefinedStyle predefinedStyle)
        {
            this.predefinedStyle = predefinedStyle;
            this.Reset();
        }

        /// <summary>
        /// Reset writes the fields directly, so constructing does not notify the new owner.
        /// </summary>
        internal PaintGridEXFormatStyle(IPreviewStyleOwner owner, PredefinedStyle predefinedStyle)
        {
            this.owner = owner;
            this.predefinedStyle = predefinedStyle;
            this.Reset();
        }

        /// <summary>
        /// Exposes the owner as object. DisplayBackColor casts it to JNSE, so an owner that reaches
        /// that path must be one.
        /// </summary>
        internal object Owner
        {
            get
            {
                return this.owner;
            }
        }

        /// <summary>
        /// Null-safe route to the owner's grid. BlendValue, BlendGradientValue and BaseBackColor
        /// fall back to fixed values when it returns null.
        /// </summary>
        internal GridEXPreview GridEX
        {
            get
            {
                if (this.owner == null)
                {
                    return null;
                }
                return this.owner.GridEX;
            }
        }

        /// <summary>
        /// Restores every painting value to the default of this style's kind. It writes fields
        /// directly, so the owner is not notified. The key, the owner and any cached brushes are
        /// left as they are, and the font field is cleared.
        /// </summary>
        public void Reset()
        {
            this.alpha = GridEXPreview.gb;
            this.appearance = Appearance_;
            this.backColor = BackColor_;
            this.backColorAlphaMode = AlphaMode.Empty;
            this.backgroundImage = null;
            this.backgroundImageDrawMode = BackgroundImageDrawMode.Empty;

            this.font = null;
            this.fontBold = TriState.Empty;
            this.fontItalic = TriState.Empty;
            this.fontName = "";
            this.fontSize = 0;
            this.fontStrikeout = TriState.Empty;
            this.fontUnderline = FontUnderline_;

            this.foreColor = ForeColor_;
            this.foreColorAlphaMode = AlphaMode.Empty;

            this.imageHorizontalAlignment = ImageHorizontalAlignment.Empty;
            this.imageVerticalAlignment = ImageVerticalAlignment.Empty;

            this.lineAlignment = LineAlignment_;
            this.textAlignment = TextAlignment_;

            this.fontScale = 1f;

            this.blend = -1;
            this.blendGradient = -1;

            this.backColorGradient = Color.Empty;
            this.backgroundGradientMode = BackgroundGradientMode.Empty;
        }

        /// <summary>
        /// True when every painting value equals what Reset would set for this kind; key and
        /// fontScale are not compared. Merge uses it to skip overlays of kind None that set
        /// nothing.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                if (alpha != GridEXPreview.gb)
                {
                    return false;
                }
                if (appearance != Appearance_)
                {
                    return false;
                }
                if (backColor != BackColor_)
                {
                    return false;
                }
                if (backColorAlphaMode != AlphaMode.Empty)
                {
                    return false;
                }
                if (backgroundImage != null)
                {
                    return false;
                }
                if (backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
                {
                    return false;
                }
                if (font != null)
                {
                    return false;
                }
                if (fontBold != TriState.Empty)
                {
                    return false;
                }
                if (fontItalic != TriState.Empty)
                {
                    return false;
                }
                if (fontName != "")
                {
                    return false;
                }
                if (fontSize != 0)
                {
                    return false;
                }
                if (fontStrikeout != TriState.Empty)
                {
                    return false;
                }
                if (fontUnderline != FontUnderline_)
                {
                    return false;
                }
                if (foreColor != ForeColor_)
                {
                    return false;
                }
                if (foreColorAlphaMode != AlphaMode.Empty)
                {
                    return false;
                }
                if (imageHorizontalAlignment != ImageHorizontalAlignment.Empty)
                {
                    return false;
                }
                if (imageVerticalAlignment != ImageVerticalAlignment.Empty)
                {
                    return false;
                }
                if (lineAlignment != LineAlignment_)
                {
                    return false;
                }
                if (textAlignment != TextAlignment_)
                {
                    return false;
                }
                if (blend != -1)
                {
                    return false;
                }
                if (blendGradient != -1)
                {
                    return false;
                }
                if (backColorGradient != Color.Empty)
                {
                    return false;
                }
                if (backgroundGradientMode != BackgroundGradientMode.Empty)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Builds a detached copy: the kind becomes None and no owner is set, so setters on the
        /// copy notify nobody and its blend values fall back as for a style without a grid.
        /// Reference values such as the background image are shared, but a font is cloned so the
        /// copy can rebuild or dispose it on its own.
        /// </summary>
        public PaintGridEXFormatStyle(PaintGridEXFormatStyle formatStyle)
        {
            this.predefinedStyle = PredefinedStyle.None;

            this.alpha = formatStyle.alpha;
            this.appearance = formatStyle.appearance;
            this.backColor = formatStyle.backColor;
            this.backColorAlphaMode = formatStyle.backColorAlphaMode;

            this.backgroundImage = formatStyle.backgroundImage;
            this.backgroundImageDrawMode = formatStyle.backgroundImageDrawMode;
            // A whole font already carries its style, so the separate attributes are cleared and
            // only the cloned font is kept. Without a font, the attributes are copied one by one.
            if (formatStyle.font != null)
            {
                this.font = ((Font)(formatStyle.font.Clone()));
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
                this.fontBold = formatStyle.fontBold;
                this.fontItalic = formatStyle.fontItalic;
                this.fontName = formatStyle.fontName;
                this.fontSize = formatStyle.fontSize;
                this.fontStrikeout = formatStyle.fontStrikeout;
                this.fontUnderline = formatStyle.fontUnderline;

            }
            this.foreColor = formatStyle.foreColor;
            this.foreColorAlphaMode = formatStyle.foreColorAlphaMode;
            this.imageHorizontalAlignment = formatStyle.imageHorizontalAlignment;
            this.imageVerticalAlignment = formatStyle.imageVerticalAlignment;

            this.textAlignment = formatStyle.textAlignment;
            this.lineAlignment = formatStyle.lineAlignment;
            this.fontScale = formatStyle.fontScale;

            this.blend = formatStyle.blend;
            this.blendGradient = formatStyle.blendGradient;

            this.backColorGradient = formatStyle.backColorGradient;
            this.backgroundGradientMode = formatStyle.backgroundGradientMode;
        }

        /// <summary>
        /// Accepts 0 to 1 inclusive. A change rebuilds an existing font through CreateFont at the
        /// current font's size times the new factor, e.g. 10 pt and 0.5 give 5 pt, but it does not
        /// notify the owner.
        /// </summary>
        internal float FontScale
        {
            get
            {
                return fontScale;
            }
            set
            {
                if (value < 0f || value > 1f)
                {
                    throw new global::System.ArgumentOutOfRangeException();
                }
                fontScale = value;
                if (font != null)
                {
                    this.CreateFont(font);
                }
            }
        }

        /// <summary>
        /// Returns a copy in which values that are still unset take the caller's defaults; the
        /// receiver is unchanged. Example: alpha -1 with defaultAlpha 128 gives 128, while an alpha
        /// of 200 stays 200.
        /// </summary>
        internal PaintGridEXFormatStyle ApplyDefaults(int defaultAlpha, AlphaMode defaultBackColorAlphaMode, AlphaMode defaultForeColorAlphaMode)
        {
            PaintGridEXFormatStyle result = new PaintGridEXFormatStyle(this);
            if (result.alpha == -1)
            {
                result.alpha = defaultAlpha;
            }
            if (result.backColorAlphaMode == AlphaMode.Empty)
            {
                result.backColorAlphaMode = defaultBackColorAlphaMode;
            }
            if (result.foreColorAlphaMode == AlphaMode.Empty)
            {
                result.foreColorAlphaMode = defaultForeColorAlphaMode;
            }
            return result;
        }

        /// <summary>
        /// Layers formatStyle over this style and returns the result: each value the overlay has
        /// set replaces the base value, and unset values keep the base. With foreOnly true, only
        /// fore colour, fore alpha mode, image alignment, font values and font scale are taken.
        /// Example: a Row base with Window back colour, merged with an overlay of Red back colour
        /// and FontBold True, gives Red back colour and bold.
        /// </summary>
        internal PaintGridEXFormatStyle Merge(PaintGridEXFormatStyle formatStyle, bool foreOnly)
        {
            // Nothing to layer: the receiver itself is returned rather than a copy, so changes to
            // the result reach this style. A predefined overlay is never skipped this way.
            if (formatStyle == null || (formatStyle.predefinedStyle == PredefinedStyle.None && formatStyle.IsDefault))
            {
                return this;
            }
            // Copying first leaves the base unmodified; the copy has kind None and no owner.
            PaintGridEXFormatStyle result = new PaintGridEXFormatStyle(this);
            if (formatStyle.fontScale != 1f)
            {
                result.fontScale = formatStyle.fontScale;
            }
            if (!foreOnly)
            {
                // GridEXPreview.gb counts as unset for alpha, matching what Reset stores.
                if (formatStyle.alpha != GridEXPreview.gb)
                {
                    result.alpha = formatStyle.alpha;
                }
                // Appearance.Empty is the unset marker here, so a predefined overlay's own
                // default, such as RaisedLight for headers, is applied.
                if (formatStyle.appearance != Appearance.Empty)
                {
                    result.appearance = formatStyle.appearance;
                }
                if (!formatStyle.BackColor.IsEmpty)
                {
                    result.backColor = formatStyle.BackColor;
                }
                if (formatStyle.backColorAlphaMode != AlphaMode.Empty)
                {
                    result.backColorAlphaMode = formatStyle.backColorAlphaMode;
                }
                if (formatStyle.backgroundImage != null)
                {
                    result.backgroundImage = formatStyle.backgroundImage;
                }
                if (formatStyle.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
                {
                    result.backgroundImageDrawMode = formatStyle.backgroundImageDrawMode;
                }
                if (formatStyle.textAlignment != TextAlignment.Empty)
                {
                    result.textAlignment = formatStyle.textAlignment;
                }
                if (formatStyle.lineAlignment != TextAlignment.Empty)
                {
                    result.lineAlignment = formatStyle.lineAlignment;
                }
                if (formatStyle.blend != -1f)
                {
                    result.blend = formatStyle.blend;
                }
                if (formatStyle.blendGradient != -1f)
                {
                    result.blendGradient = formatStyle.blendGradient;
                }
                if (formatStyle.backColorGradient != Color.Empty)
                {
                    result.backColorGradient = formatStyle.backColorGradient;
                }
                if (formatStyle.backgroundGradientMode != BackgroundGradientMode.Empty)
                {
                    result.backgroundGradientMode = formatStyle.backgroundGradientMode;
                }
            }
            // Fore values are layered even when foreOnly is true.
            if (!formatStyle.ForeColor.IsEmpty)
            {
                result.foreColor = formatStyle.foreColor;
            }
            if (formatStyle.foreColorAlphaMode != AlphaMode.Empty)
            {
                result.foreColorAlphaMode = formatStyle.foreColorAlphaMode;
            }
            if (formatStyle.imageHorizontalAlignment != ImageHorizontalAlignment.Empty)
            {
                result.imageHorizontalAlignment = formatStyle.imageHorizontalAlignment;
            }
            if (formatStyle.imageVerticalAlignment != ImageVerticalAlignment.Empty)
            {
                result.imageVerticalAlignment = formatStyle.imageVerticalAlignment;
            }
            // A whole font in the overlay replaces the result's font as a clone. GetFont returns
            // it directly, so the result's separate attributes no longer shape the font it
            // returns.
            if (formatStyle.font != null)
            {
                if (result.font != null)
                {
                    result.font.Dispose();
                }
                result.font = ((Font)(formatStyle.font.Clone()));
            }
            else
            {
                // Otherwise each attribute the overlay has set is copied; an empty name, size 0
                // and TriState.Empty count as unset.
                if (formatStyle.fontBold != TriState.Empty)
                {
                    result.fontBold = formatStyle.fontBold;
                }
                if (formatStyle.fontItalic != TriState.Empty)
                {
                    result.fontItalic = formatStyle.fontItalic;
                }
                if (formatStyle.fontName != "")
                {
                    result.fontName = formatStyle.fontName;
                }
                if (formatStyle.fontSize != 0f)
                {
                    result.fontSize = formatStyle.fontSize;
                }
                if (formatStyle.fontStrikeout != TriState.Empty)
                {
                    result.fontStrikeout = formatStyle.fontStrikeout;
                }
                if (formatStyle.fontUnderline != TriState.Empty)
                {
                    result.fontUnderline = formatStyle.fontUnderline;
                }
                // If the result already holds a font, it is rebuilt so the merged attributes take
                // effect. The font replaced here is the copy's own clone.
                if (result.font != null)
                {
                    result.CreateStyleFont();
                }
            }
            return result;
        }

        /// <summary>
        /// Full merge, fore and back values alike.
        /// </summary>
        internal PaintGridEXFormatStyle Merge(PaintGridEXFormatStyle formatStyle)
        {
            return this.Merge(formatStyle, false);
        }

        [global::System.ComponentModel.DefaultValue("")]
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        /// <summary>
        /// Accepts -1 through 255, and anything else throws ArgumentOutOfRangeException. Only a
        /// real change notifies the owner.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(-1)]
        public int Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                if (value < -1 || value > 255)
                {
                    throw new global::System.ArgumentOutOfRangeException();
                }
                if (value != alpha)
                {
                    this.alpha = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// An Empty back colour means the style has none of its own. DisplayBackColor then falls
        /// back to the owner's or the window colour, and Merge treats it as unset.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if (value != backColor)
                {
                    this.backColor = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Picks the background colour to show, in this order: the back colour blended with
        /// BaseBackColor when a blend applies, then the plain back colour, then the owner's v()
        /// result, then the system window colour. Example: blend 0.25 over a white base with back
        /// colour (0, 0, 255) gives (63, 63, 255).
        /// </summary>
        internal Color DisplayBackColor
        {
            get
            {
                // A blend of 0 skips mixing. When blend is -1, BlendValue may take the value from
                // the grid.
                if (BlendValue != 0 && !backColor.IsEmpty)
                {
                    return this.BlendColors(BaseBackColor, backColor, BlendValue);
                }
                if (!BackColor.IsEmpty)
                {
                    return BackColor;
                }
                // The cast requires the owner to be a JNSE.
                if (this.Owner != null)
                {
                    return ((BorderedScrollControl)(this.Owner)).GetBackColor();
                }
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// End colour of a gradient fill; GetBackgroundBrush mixes it with the base colour by
        /// BlendGradientValue.
        /// </summary>
        public Color BackColorGradient
        {
            get
            {
                return backColorGradient;
            }
            set
            {
                if (value != backColorGradient)
                {
                    this.backColorGradient = value;
                    InvalidateLayout();
                }
            }
        }

        public void ResetBackColorGradient()
        {
            this.BackColorGradient = Color.Empty;
        }

        /// <summary>
        /// The designer finds Reset and ShouldSerialize methods by name; the gradient colour is
        /// persisted only when it is not Empty.
        /// </summary>
        public bool ShouldSerializeBackColorGradient()
        {
            return !backColorGradient.IsEmpty;
        }

        /// <summary>
        /// Empty and Solid both give a plain fill. Any other mode makes IsGradient true, and the
        /// background brush is then rebuilt for each rectangle.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(BackgroundGradientMode.Empty)]
        public BackgroundGradientMode BackgroundGradientMode
        {
            get
            {
                return backgroundGradientMode;
            }
            set
            {
                if (backgroundGradientMode != value)
                {
                    backgroundGradientMode = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Goes through the setter, so the owner is notified when the colour actually changes.
        /// </summary>
        public void ResetBackColor()
        {
            this.BackColor = BackColor_;
        }

        /// <summary>
        /// Persisted only when it differs from the kind's default, e.g. any value other than
        /// Control for a header style.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return !(backColor.Equals(BackColor_));
        }

        /// <summary>
        /// Undefined enum values throw InvalidEnumArgumentException. Empty leaves the mode for
        /// ApplyDefaults or a merge base to supply, and the mode is passed with alpha to JNSAC.a
        /// when brushes are built.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(AlphaMode.Empty)]
        public AlphaMode BackColorAlphaMode
        {
            get
            {
                return backColorAlphaMode;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != backColorAlphaMode)
                {
                    backColorAlphaMode = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Empty counts as unset for Merge; the fore brush is built from this colour together with
        /// alpha and the fore alpha mode.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                if (value != foreColor)
                {
                    this.foreColor = value;
                    InvalidateLayout();
                }
            }
        }

        public void ResetForeColor()
        {
            this.ForeColor = ForeColor_;
        }

        /// <summary>
        /// Persisted only when it differs from the kind's default, such as Blue for link and
        /// preview styles.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return !(foreColor.Equals(ForeColor_));
        }

        /// <summary>
        /// Same rules as BackColorAlphaMode, applied to the fore brush.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(AlphaMode.Empty)]
        public AlphaMode ForeColorAlphaMode
        {
            get
            {
                return foreColorAlphaMode;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != foreColorAlphaMode)
                {
                    foreColorAlphaMode = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Assigning a font marks it as caller-provided so DisposeResources keeps it, and assigning
        /// null clears the mark. The font is stored as given; fontScale and the separate attributes
        /// apply only when a font is later rebuilt.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                // Compares references, so assigning an equal but different Font object still
                // counts as a change.
                if ((object)value != (object)font)
                {
                    font = value;
                    fontAssigned = (value != null);
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Replaces font with f at the current scale. When the scale is 1, f itself is stored;
        /// otherwise a new font is built from f's family and f.Size times fontScale, with regular
        /// style. Example: 12 and 0.75 give 9.
        /// </summary>
        private void CreateFont(Font f)
        {
            if (fontScale == 1)
            {
                font = f;
                return;
            }
            Font old = font;
            font = new Font(f.FontFamily, f.Size * fontScale);
            if (old != null && !fontAssigned)
            {
                old.Dispose();
            }
            fontAssigned = false;
        }

        /// <summary>
        /// Resolves the font to paint with, given the base font f. A font already held is returned
        /// as is. With no attribute set and scale 1, the caller's f itself is returned; otherwise f
        /// is cloned, restyled by CreateStyleFont and cached, so later calls return that font
        /// whatever f they pass. Example: f Arial 10 pt with fontBold True and scale 0.8 gives
        /// Arial 8 pt bold.
        /// </summary>
        internal Font GetFont(Font f)
        {
            if (font != null)
            {
                return font;
            }
            // No attribute overrides, so only the scale can change the base font.
            if (fontBold == TriState.Empty && fontItalic == TriState.Empty && fontName == "" && fontSize == 0 && fontStrikeout == TriState.Empty && fontUnderline == TriState.Empty)
            {
                if (fontScale == 1)
                {
                    return f;
                }
                // Cloning keeps the caller's f intact, because CreateStyleFont disposes the font
                // it replaces.
                font = (Font)f.Clone();
                this.CreateStyleFont();
                return font;
            }
            // Attributes are set: same clone-then-restyle path.
            font = (Font)f.Clone();
            this.CreateStyleFont();
            return font;
        }

        /// <summary>
        /// Checked with Enum.IsDefined; Merge treats Appearance.Empty as unset.
        /// </summary>
        public Appearance Appearance
        {
            get
            {
                return appearance;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(Appearance), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != appearance)
                {
                    appearance = value;
                    InvalidateLayout();
                }
            }
        }

        public void ResetAppearance()
        {
            this.Appearance = Appearance_;
        }

        /// <summary>
        /// Persisted unless it equals the kind's default, which is RaisedLight only for headers.
        /// </summary>
        public bool ShouldSerializeAppearance()
        {
            return !(appearance == Appearance_);
        }

        /// <summary>
        /// No equality check, so every assignment notifies the owner. Copies and merges share the
        /// image by reference.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                this.backgroundImage = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Empty counts as unset for Merge, which takes this value even in a fore-only merge;
        /// ImageVerticalAlignment below follows the same rules.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(ImageHorizontalAlignment.Empty)]
        public ImageHorizontalAlignment ImageHorizontalAlignment
        {
            get
            {
                return imageHorizontalAlignment;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(ImageHorizontalAlignment), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != imageHorizontalAlignment)
                {
                    imageHorizontalAlignment = value;
                    InvalidateLayout();
                }
            }
        }

        [global::System.ComponentModel.DefaultValue(ImageVerticalAlignment.Empty)]
        public ImageVerticalAlignment ImageVerticalAlignment
        {
            get
            {
                return imageVerticalAlignment;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(ImageVerticalAlignment), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != imageVerticalAlignment)
                {
                    imageVerticalAlignment = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Checked with Enum.IsDefined; Empty counts as unset for Merge.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(BackgroundImageDrawMode.Empty)]
        public BackgroundImageDrawMode BackgroundImageDrawMode
        {
            get
            {
                return backgroundImageDrawMode;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != backgroundImageDrawMode)
                {
                    backgroundImageDrawMode = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Rebuilds the current font with the separate attributes applied, and does nothing when
        /// there is no font. Name and size come from the attributes when they are set and otherwise
        /// from the current font, and each TriState flag falls back to the current font when Empty.
        /// The size is then multiplied by fontScale, and the current font, unless it was assigned,
        /// is disposed before the new one replaces it.
        /// </summary>
        private void CreateStyleFont()
        {
            if (font != null)
            {
                string text = font.Name;
                // SizeInPoints matches the Font(string, float, FontStyle) constructor below, which
                // takes its size in points.
                float num = font.SizeInPoints;
                bool bold;
                bool italic;
                bool strikeout;
                bool underline;
                FontStyle fontStyle = FontStyle.Regular;
                // A null or empty fontName keeps the current name.
                if (fontName != null && fontName.Length > 0)
                {
                    text = fontName;
                }
                if (fontSize > 0)
                {
                    num = fontSize;
                }
                // Empty keeps the current font's flag, False forces it off and True forces it on;
                // the three flags below follow the same rule.
                if (fontBold == TriState.Empty)
                {
                    bold = font.Bold;
                }
                else if (fontBold == TriState.False)
                {
                    bold = false;
                }
                else
                {
                    bold = true;
                }
                if (fontItalic == TriState.Empty)
                {
                    italic = font.Italic;
                }
                else if (fontItalic == TriState.False)
                {
                    italic = false;
                }
                else
                {
                    italic = true;
                }
                if (fontStrikeout == TriState.Empty)
                {
                    strikeout = font.Strikeout;
                }
                else if (fontStrikeout == TriState.False)
                {
                    strikeout = false;
                }
                else
                {
                    strikeout = true;
                }
                if (fontUnderline == TriState.Empty)
                {
                    underline = font.Underline;
                }
                else if (fontUnderline == TriState.False)
                {
                    underline = false;
                }
                else
                {
                    underline = true;
                }
                if (bold)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (italic)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (strikeout)
                {
                    fontStyle |= FontStyle.Strikeout;
                }
                if (underline)
                {
                    fontStyle |= FontStyle.Underline;
                }
                // Example: fontSize 10 with fontScale 0.5 gives 5 points.
                if (fontScale != 1)
                {
                    num *= fontScale;
                }

                // An old font built by this style is released here, which is why GetFont and Merge
                // hand this method a clone rather than a shared font; an assigned font is kept.
                if (!fontAssigned)
                {
                    font.Dispose();
                }
                fontAssigned = false;
                font = null;
                font = new Font(text, num, fontStyle);

            }
        }

        /// <summary>
        /// Checked with Enum.IsDefined. On a change, an existing font is rebuilt at once so the
        /// flag shows, and then the owner is notified; FontItalic, FontUnderline and FontStrikeout
        /// work the same way.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(TriState.Empty)]
        public TriState FontBold
        {
            get
            {
                return fontBold;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TriState), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != fontBold)
                {
                    fontBold = value;
                    if (font != null)
                    {
                        CreateStyleFont();
                    }
                    InvalidateLayout();
                }
            }
        }

        [global::System.ComponentModel.DefaultValue(TriState.Empty)]
        public TriState FontItalic
        {
            get
            {
                return fontItalic;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TriState), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != fontItalic)
                {
                    fontItalic = value;
                    if (font != null)
                    {
                        CreateStyleFont();
                    }
                    InvalidateLayout();
                }
            }
        }


        /// <summary>
        /// Has no DefaultValue attribute because its default depends on the kind;
        /// ResetFontUnderline and ShouldSerializeFontUnderline handle persistence instead.
        /// </summary>
        public TriState FontUnderline
        {
            get
            {
                return fontUnderline;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TriState), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != fontUnderline)
                {
                    fontUnderline = value;
                    if (font != null)
                    {
                        CreateStyleFont();
                    }
                    InvalidateLayout();
                }
            }
        }

        [global::System.ComponentModel.DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
        {
            get
            {
                return fontStrikeout;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TriState), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != fontStrikeout)
                {
                    fontStrikeout = value;
                    if (font != null)
                    {
                        CreateStyleFont();
                    }
                    InvalidateLayout();
                }
            }
        }

        public void ResetFontUnderline()
        {
            this.FontUnderline = FontUnderline_;
        }

        /// <summary>
        /// Persisted unless it equals the kind's default, which is True only for link styles.
        /// </summary>
        public bool ShouldSerializeFontUnderline()
        {
            return !(fontUnderline == FontUnderline_);
        }

        /// <summary>
        /// Empty means keep the base font's name. A change only notifies the owner; a cached font
        /// picks the new name up the next time CreateStyleFont runs.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        public string FontName
        {
            get
            {
                return fontName;
            }
            set
            {
                if (value != fontName)
                {
                    fontName = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Negative values throw, and 0 means keep the base font's size. Like FontName, a change
        /// notifies the owner without rebuilding a cached font.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(0f)]
        public float FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                if (value < 0)
                {
                    throw new global::System.ArgumentOutOfRangeException();
                }
                if (value != fontSize)
                {
                    fontSize = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Only notifies the owner; the brushes and fonts cached in this style stay as they are.
        /// </summary>
        private void InvalidateLayout()
        {
            if (owner != null)
            {
                owner.InvalidateFormatStyleLayout();
            }
        }

        /// <summary>
        /// Releases cached painting resources and clears the fields, so the next request builds
        /// fresh ones. A font set through the Font setter is kept, since this style did not create
        /// it.
        /// </summary>
        internal void DisposeResources()
        {
            if (backgroundBrush != null)
            {
                backgroundBrush.Dispose();
                backgroundBrush = null;
            }
            if (foreBrush != null)
            {
                foreBrush.Dispose();
                foreBrush = null;
            }
            if (font != null && (!fontAssigned))
            {
                font.Dispose();
                font = null;
            }
        }

        /// <summary>
        /// Empty and Solid both mean a single-colour fill.
        /// </summary>
        private bool IsGradient
        {
            get
            {
                return (backgroundGradientMode != BackgroundGradientMode.Empty && backgroundGradientMode != BackgroundGradientMode.Solid);
            }
        }

        /// <summary>
        /// Returns the brush for filling rect. A solid brush is built once and reused for any
        /// rectangle. A gradient brush is rebuilt on each call after the previous one is disposed,
        /// because its geometry follows rect; for an empty rectangle the result is null.
        /// </summary>
        internal Brush GetBackgroundBrush(Rectangle rect)
        {
            if (backgroundBrush == null || this.IsGradient)
            {
                if (backgroundBrush != null)
                {
                    backgroundBrush.Dispose();
                    backgroundBrush = null;
                }

                if (this.IsGradient)
                {
                    // Widens the gradient area one pixel to the left. rect is a struct copy, so
                    // the caller's rectangle is unchanged.
                    rect.X -= 1;
                    rect.Width += 1;

                    // A zero or negative size after widening leaves backgroundBrush null.
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        // Both ends are mixed with BaseBackColor, the start by BlendValue and the
                        // end by BlendGradientValue, and are then passed to JNSAC.a with alpha and
                        // the back alpha mode.
                        backgroundBrush = PaintHelper.CreateBackgroundBrush(this.BlendColors(BaseBackColor, backColor, BlendValue), this.BlendColors(BaseBackColor, backColorGradient, BlendGradientValue), rect, backgroundGradientMode, alpha, backColorAlphaMode);
                    }
                }
                else if (BlendValue != 0 && !backColor.IsEmpty)
                {
                    // Solid fill with a blend: the back colour is mixed with BaseBackColor by
                    // BlendValue.
                    backgroundBrush = PaintHelper.CreateBrush(this.BlendColors(BaseBackColor, backColor, BlendValue), alpha, backColorAlphaMode);
                }
                else
                {
                    // No blend or no back colour: the back colour is passed as is, even when it is
                    // Empty.
                    backgroundBrush = PaintHelper.CreateBrush(backColor, alpha, backColorAlphaMode);
                }
            }
            return backgroundBrush;
        }

        /// <summary>
        /// Maps system colours to fixed named colours: dark ones become Gray or Black, and light
        /// ones White, Silver or Gainsboro. Non-system colours and unlisted system colours come
        /// back unchanged.
        /// </summary>
        internal Color ToSimpleColor(Color color)
        {
            if (color.IsSystemColor)
            {
                switch (color.ToKnownColor())
                {
                    case KnownColor.AppWorkspace:
                    case KnownColor.ControlDark:
                    case KnownColor.Desktop:
                    case KnownColor.GrayText:
                        return Color.Gray;
                    case KnownColor.ActiveCaptionText:
                    case KnownColor.HighlightText:
                    case KnownColor.InactiveCaption:
                    case KnownColor.Info:
                    case KnownColor.Window:
                        return Color.White;
                    case KnownColor.ActiveBorder:
                    case KnownColor.Control:
                    case KnownColor.ControlLight:
                    case KnownColor.InactiveBorder:
                    case KnownColor.Menu:
                    case KnownColor.ScrollBar:
                        return Color.Silver;
                    case KnownColor.ActiveCaption:
                    case KnownColor.ControlDarkDark:
                    case KnownColor.ControlText:
                    case KnownColor.Highlight:
                    case KnownColor.HotTrack:
                    case KnownColor.InactiveCaptionText:
                    case KnownColor.InfoText:
                    case KnownColor.MenuText:
                    case KnownColor.WindowFrame:
                    case KnownColor.WindowText:
                        return Color.Black;
                    case KnownColor.ControlLightLight:
                        return Color.Gainsboro;
                }
            }

            return color;
        }

        /// <summary>
        /// Mixes two colours channel by channel, with num as the weight of the first: each channel
        /// is first times num plus second times (1 - num), truncated to int. An Empty colour
        /// returns the other colour unchanged, and a mixed result is always opaque.
        /// </summary>
        private Color BlendColors(Color color, Color color2, float num)
        {
            if (color == Color.Empty)
            {
                return color2;
            }

            if (color2 == Color.Empty)
            {
                return color;
            }

            // Example: num 0.5 with first (200, 100, 0) and second (0, 0, 100) gives (100, 50,
            // 50). With num 1 the result is the first colour, and with num 0 the second.
            int num2 = (int)(color.R * num + color2.R * (1f - num));
            int num3 = (int)(color.G * num + color2.G * (1f - num));
            int num4 = (int)(color.B * num + color2.B * (1f - num));

            return Color.FromArgb(num2, num3, num4);
        }

        /// <summary>
        /// Built on first use from fore colour, alpha and fore alpha mode, and reused until
        /// DisposeResources clears it.
        /// </summary>
        internal Brush ForeBrush
        {
            get
            {
                if (foreBrush == null)
                {
                    foreBrush = PaintHelper.CreateBrush(foreColor, alpha, foreColorAlphaMode);
                }
                return foreBrush;
            }
        }

        /// <summary>
        /// Checked with Enum.IsDefined. The default depends on the kind, hence the Reset and
        /// ShouldSerialize pair below.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TextAlignment), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != textAlignment)
                {
                    textAlignment = value;
                    InvalidateLayout();
                }
            }
        }

        public void ResetTextAlignment()
        {
            this.TextAlignment = TextAlignment_;
        }

        public bool ShouldSerializeTextAlignment()
        {
            return !(textAlignment == TextAlignment_);
        }

        /// <summary>
        /// Same rules as TextAlignment, with its own per-kind default.
        /// </summary>
        public TextAlignment LineAlignment
        {
            get
            {
                return lineAlignment;
            }
            set
            {
                if (!global::System.Enum.IsDefined(typeof(TextAlignment), value))
                {
                    throw new global::System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value != lineAlignment)
                {
                    lineAlignment = value;
                    InvalidateLayout();
                }
            }
        }

        public void ResetLineAlignment()
        {
            this.LineAlignment = LineAlignment_;
        }

        public bool ShouldSerializeLineAlignment()
        {
            return !(lineAlignment == LineAlignment_);
        }

        /// <summary>
        /// Hidden from the property grid and read-only, since only constructors set the kind.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public PredefinedStyle PredefinedStyle
        {
            get
            {
                return this.predefinedStyle;
            }
        }

        /// <summary>
        /// Default back colour per kind, used by Reset, IsDefault and the back colour
        /// Reset/ShouldSerialize pair; kinds not listed, None included, get Empty.
        /// </summary>
        private Color BackColor_
        {
            get
            {
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.RowFormatStyle:
                        return SystemColors.Window;
                    case PredefinedStyle.HeaderFormatStyle:
                    case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    case PredefinedStyle.GroupRowFormatStyle:
                    case PredefinedStyle.CardCaptionFormatStyle:
                    case PredefinedStyle.SelectedInactiveFormatStyle:
                        return SystemColors.Control;
                    case PredefinedStyle.GroupByBoxFormatStyle:
                        return SystemColors.ControlDark;
                    case PredefinedStyle.AlternatingRowFormatStyle:
                        return SystemColors.Control;
                    case PredefinedStyle.SelectedFormatStyle:
                        return SystemColors.Highlight;
                    default:
                        return Color.Empty;
                }
            }
        }

        /// <summary>
        /// Only headers default to RaisedLight; every other kind is Empty.
        /// </summary>
        private Appearance Appearance_
        {
            get
            {
                if (this.predefinedStyle == PredefinedStyle.HeaderFormatStyle)
                {
                    return Appearance.RaisedLight;
                }

                return Appearance.Empty;
            }
        }


        /// <summary>
        /// Default fore colour per kind; kinds not listed, None included, get Empty.
        /// </summary>
        private Color ForeColor_
        {
            get
            {
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.RowFormatStyle:
                        return SystemColors.WindowText;
                    case PredefinedStyle.HeaderFormatStyle:
                    case PredefinedStyle.GroupRowFormatStyle:
                    case PredefinedStyle.CardCaptionFormatStyle:
                    case PredefinedStyle.SelectedInactiveFormatStyle:
                        return SystemColors.ControlText;
                    case PredefinedStyle.SelectedFormatStyle:
                        return SystemColors.HighlightText;
                    case PredefinedStyle.GroupByBoxInfoFormatStyle:
                        return SystemColors.ControlDark;
                    case PredefinedStyle.PreviewRowFormatStyle:
                    case PredefinedStyle.LinkFormatStyle:
                        return Color.Blue;
                    case PredefinedStyle.RowWithErrorsFormatStyle:
                        return Color.Red;
                    default:
                        return Color.Empty;
                }
            }
        }

        /// <summary>
        /// Link styles default to underlined; all others leave underline unset.
        /// </summary>
        private TriState FontUnderline_
        {
            get
            {
                if (this.predefinedStyle == PredefinedStyle.LinkFormatStyle)
                {
                    return TriState.True;
                }

                return TriState.Empty;
            }
        }

        /// <summary>
        /// Center for the row, alternating row, group row, group-by-box info, card caption and card
        /// column header kinds; every other kind is Empty.
        /// </summary>
        private TextAlignment LineAlignment_
        {
            get
            {
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.RowFormatStyle:
                    case PredefinedStyle.AlternatingRowFormatStyle:
                    case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    case PredefinedStyle.GroupRowFormatStyle:
                    case PredefinedStyle.CardCaptionFormatStyle:
                    case PredefinedStyle.CardColumnHeaderFormatStyle:
                        return TextAlignment.Center;
                    default:
                        return TextAlignment.Empty;
                }
            }
        }

        /// <summary>
        /// Near for the same kinds that LineAlignment_ centres; every other kind is Empty.
        /// </summary>
        private TextAlignment TextAlignment_
        {
            get
            {
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.RowFormatStyle:
                    case PredefinedStyle.AlternatingRowFormatStyle:
                    case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    case PredefinedStyle.GroupRowFormatStyle:
                    case PredefinedStyle.CardCaptionFormatStyle:
                    case PredefinedStyle.CardColumnHeaderFormatStyle:
                        return TextAlignment.Near;
                    default:
                        return TextAlignment.Empty;
                }
            }
        }

        /// <summary>
        /// Accepts 0 to 1, or exactly -1 meaning take the grid's value; anything else throws. A
        /// blend of 1 shows only the base colour, and 0 only the style's own colour.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(-1f)]
        public float Blend
        {
            get
            {
                return this.blend;
            }
            set
            {
                // -1 lies outside the valid range, so this inner check lets that sentinel through.
                if (value < 0f || value > 1f)
                {
                    if (value != -1f)
                    {
                        throw new global::System.ArgumentOutOfRangeException();
                    }
                }

                if (value != this.blend)
                {
                    this.blend = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Same rules as Blend, for the gradient's end colour.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(-1f)]
        public float BlendGradient
        {
            get
            {
                return this.blendGradient;
            }
            set
            {
                if (value < 0f || value > 1f)
                {
                    if (value != -1f)
                    {
                        throw new global::System.ArgumentOutOfRangeException();
                    }
                }

                if (value != this.blendGradient)
                {
                    this.blendGradient = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Effective blend: the set value; for -1 the grid's b() result; or 0 without a grid, which
        /// leaves the style's own colour unmixed.
        /// </summary>
        internal float BlendValue
        {
            get
            {
                if (this.blend == -1)
                {
                    if (this.GridEX != null)
                    {
                        return this.GridEX.b();
                    }
                    return 0f;
                }
                return this.blend;
            }
        }

        /// <summary>
        /// Same fallback as BlendValue, applied to blendGradient.
        /// </summary>
        internal float BlendGradientValue
        {
            get
            {
                if (this.blendGradient == -1)
                {
                    if (this.GridEX != null)
                    {
                        return this.GridEX.b();
                    }
                    return 0f;
                }
                return this.blendGradient;
            }
        }

        /// <summary>
        /// Colour mixed under the style's colours: the grid's c() result, or the system window
        /// colour without a grid, simplified by ToSimpleColor when useSimpleColors is set.
        /// </summary>
        internal Color BaseBackColor
        {
            get
            {
                Color resultColor;
                if (this.GridEX != null)
                {
                    resultColor = this.GridEX.c();
                }
                else
                {
                    resultColor = SystemColors.Window;
                }

                if (this.useSimpleColors)
                {
                    resultColor = this.ToSimpleColor(resultColor);
                }

                return resultColor;
            }
        }

        /// <summary>
        /// Back colour after blending and alpha. With no back colour and no blend it returns Empty.
        /// With no back colour but a blend it returns the base colour, because BlendColors returns
        /// its first argument when the second is Empty.
        /// </summary>
        internal Color GetBlendedBackColor()
        {
            if (this.backColor.IsEmpty && this.BlendValue == 0)
            {
                return this.backColor;
            }

            Color color = this.BlendColors(this.BaseBackColor, this.backColor, this.BlendValue);
            // Transparent forces alpha 0, and UseAlpha takes the alpha field, which Color.FromArgb
            // needs to be within 0..255. Any other mode keeps the opaque mixed colour.
            switch (this.backColorAlphaMode)
            {
                case AlphaMode.Transparent:
                    color = Color.FromArgb(0, color);
                    break;
                case AlphaMode.UseAlpha:
                    color = Color.FromArgb(this.alpha, color);
                    break;
            }

            return color;
        }

    }
}
