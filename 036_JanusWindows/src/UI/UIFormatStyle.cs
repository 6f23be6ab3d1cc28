/*
 * Holds an optional set of formatting values for UI drawing, where each setting has an unset
 * sentinel (-1 for alpha and blends, Color.Empty, an Empty enum member, null, an empty name, zero
 * size) and only non-sentinel values count. Public setters validate and store a value, then route
 * through PropertyChanged, which keeps the cached empty flag current and notifies the owning
 * object. ApplyTo merges another style's set values over a copy of this one. The layout
 * Serialize/Deserialize pair writes and reads only set values. Rendering helpers turn the values
 * into blended colors, cached brushes and fonts built from the separate font parts and a scale
 * ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI
{
	/// <summary>
	/// Represents a format that can be applied to UI controls.
	/// </summary>
	[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public partial class UIFormatStyle : IJanusXmlLayoutsSupport
    {
        #region ISupportXmlLayouts Members

        /// <summary>
        /// Returns null, so the style exposes no identifier through the layout interface.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reports that the style is not a collection, which is why CollectionElementName below has
        /// no element name to give and returns null.
        /// </summary>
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
        /// Restores the fields directly from a layout, bypassing the setters, so no validation runs
        /// and the owner is not notified. Each read passes the field's unset sentinel as the
        /// default value, mirroring Serialize, which omits unset values. The scale ratio and the
        /// cached brushes are not part of the layout and keep whatever they held.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, nameof(Alpha), typeof(int),
                -1);
            this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, nameof(BackColor), typeof(Color),
                Color.Empty);
            this.backColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, nameof(BackColorAlphaMode), typeof(AlphaMode),
                AlphaMode.Empty);
            this.backgroundImage = (Image)JanusLayoutReader.GetPropertyValue(info, nameof(BackgroundImage), typeof(Image),
                null);
            this.backgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(info, nameof(BackgroundImageDrawMode), typeof(BackgroundImageDrawMode),
                BackgroundImageDrawMode.Empty);
            this.font = (Font)JanusLayoutReader.GetPropertyValue(info, nameof(Font), typeof(Font),
                null);
            // A font read from the layout is marked as coming from outside, so UpdateFontObject
            // and DisposeInternal will not dispose it. The flag is only raised here; a layout
            // without a font leaves it as it was.
            if (this.font != null)
            {
                this.fontInitialized = true;
            }
            this.fontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, nameof(FontBold), typeof(TriState),
                TriState.Empty);
            this.fontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, nameof(FontItalic), typeof(TriState),
                TriState.Empty);
            this.fontName = (string)JanusLayoutReader.GetPropertyValue(info, nameof(FontName), typeof(string),
                string.Empty);
            this.fontSize = (float)JanusLayoutReader.GetPropertyValue(info, nameof(FontSize), typeof(float),
                0f);
            this.fontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, nameof(FontStrikeout), typeof(TriState),
                TriState.Empty);
            this.fontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(info, nameof(FontUnderline), typeof(TriState),
                TriState.Empty);
            this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, nameof(ForeColor), typeof(Color),
                Color.Empty);
            this.foreColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, nameof(ForeColorAlphaMode), typeof(AlphaMode),
                AlphaMode.Empty);
            this.blend = (float)JanusLayoutReader.GetPropertyValue(info, nameof(Blend), typeof(float),
                -1.0f);
            this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, nameof(BlendGradient), typeof(float),
                -1.0f);
            this.backColorGradient = (Color)JanusLayoutReader.GetPropertyValue(info, nameof(BackColorGradient), typeof(Color),
                Color.Empty);
            this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, nameof(BackgroundGradientMode), typeof(BackgroundGradientMode),
                BackgroundGradientMode.Empty);
            // The fields were assigned directly and PropertyChanged never ran, so the cached empty
            // flag is recomputed from all of them in one pass.
            this.empty = IsEmpty();
        }

        /// <summary>
        /// Writes only values that differ from their unset sentinel, so a freshly reset style
        /// writes nothing, and Deserialize falls back to the same sentinels for the omitted
        /// entries. The scale ratio is not written.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.alpha != -1)
            {
                info.AddValue(nameof(Alpha), this.alpha);
            }
            if (this.backColor != Color.Empty)
            {
                info.AddValue(nameof(BackColor), this.backColor);
            }
            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue(nameof(BackColorAlphaMode), this.backColorAlphaMode);
            }
            if (this.backgroundImage != null)
            {
                info.AddValue(nameof(BackgroundImage), this.backgroundImage);
            }
            if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
            {
                info.AddValue(nameof(BackgroundImageDrawMode), this.backgroundImageDrawMode);
            }
            // A font object is written only while it is marked as coming from outside. A font
            // built by GetRenderingFont is normally unmarked and is left out; the separate font
            // parts below are written instead.
            if (this.font != null && this.fontInitialized)
            {
                info.AddValue(nameof(Font), this.font);
            }
            if (this.fontBold != TriState.Empty)
            {
                info.AddValue(nameof(FontBold), this.fontBold);
            }
            if (this.fontItalic != TriState.Empty)
            {
                info.AddValue(nameof(FontItalic), this.fontItalic);
            }
            if (this.fontName != string.Empty)
            {
                info.AddValue(nameof(FontName), this.fontName);
            }
            if (this.fontSize != 0)
            {
                info.AddValue(nameof(FontSize), this.fontSize);
            }
            if (this.fontStrikeout != TriState.Empty)
            {
                info.AddValue(nameof(FontStrikeout), this.fontStrikeout);
            }
            if (this.fontUnderline != TriState.Empty)
            {
                info.AddValue(nameof(FontUnderline), this.fontUnderline);
            }
            if (this.foreColor != Color.Empty)
            {
                info.AddValue(nameof(ForeColor), this.foreColor);
            }
            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue(nameof(ForeColorAlphaMode), this.foreColorAlphaMode);
            }
            if (this.blend != -1)
            {
                info.AddValue(nameof(Blend), this.blend);
            }
            if (this.blendGradient != -1)
            {
                info.AddValue(nameof(BlendGradient), this.blendGradient);
            }
            if (this.backColorGradient != Color.Empty)
            {
                info.AddValue(nameof(BackColorGradient), this.backColorGradient);
            }
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                info.AddValue(nameof(BackgroundGradientMode), this.backgroundGradientMode);
            }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Receives PropertyChange after each change and after Reset; it is null for styles made
        /// with the public constructor, so those notify no one.
        /// </summary>
        internal IFormatStyleOwner owner;
        /// <summary>
        /// -1 means unset; otherwise 0 to 255, as enforced by the Alpha setter.
        /// </summary>
        private int alpha = -1;
        private Color backColor;
        private Color backColorGradient;
        private BackgroundGradientMode backgroundGradientMode;
        private AlphaMode backColorAlphaMode;
        private Color foreColor;
        private AlphaMode foreColorAlphaMode;
        /// <summary>
        /// Set true by the Font setter, the copy constructor, ApplyTo and Deserialize whenever they
        /// store a font from outside, and cleared when Font is set to null. While it is false,
        /// UpdateFontObject and DisposeInternal dispose the current font object.
        /// </summary>
        private bool fontInitialized;
        private Font font;
        private Image backgroundImage;
        private BackgroundImageDrawMode backgroundImageDrawMode;
        private TriState fontBold;
        private TriState fontItalic;
        private TriState fontUnderline;
        private TriState fontStrikeout;
        /// <summary>
        /// Multiplier applied to font sizes, where 1 means unchanged; the ScaleRatio setter limits
        /// it to 0..1. It is neither serialized nor checked by IsEmpty.
        /// </summary>
        private float fontScale = 1.0f;
        /// <summary>
        /// Cached result of IsEmpty. PropertyChanged keeps it current so that Empty can be read
        /// without scanning every field.
        /// </summary>
        private bool empty = true;
        private string fontName = "";
        private float fontSize;
        /// <summary>
        /// Built on demand by GetBackgroundBrush and GetForegroundBrush and reused until
        /// DisposeInternal releases them. The copy constructor does not copy them, so each style
        /// owns its own brushes.
        /// </summary>
        private Brush bgBrush;
        private Brush fgBrush;
        /// <summary>
        /// -1 means unset; otherwise the 0..1 weight of the window color mixed into BackColor (for
        /// blend) or into BackColorGradient (for blendGradient).
        /// </summary>
        private float blend = -1;
        private float blendGradient = -1;
        #endregion

        #region Consructors
        /// <summary>
        /// Creates a <see cref="UIFormatStyle"/>.
        /// </summary>
        public UIFormatStyle()
		{
		}

		/// <summary>
		/// Reset runs while owner is still null, so constructing a style sends no change
		/// notification to the owner being attached.
		/// </summary>
		internal UIFormatStyle(IFormatStyleOwner owner)
		{
            this.Reset();
			this.owner = owner;
		}
        #endregion

        #region Properties

        internal object GetOwner()
        {
            return this.owner;
        }

        /// <summary>
        /// Reads the cached flag rather than calling IsEmpty. It is only as current as the last
        /// PropertyChanged, Reset, Deserialize, copy or ApplyTo.
        /// </summary>
        internal bool Empty
        {
            get
            {
                return this.empty;
            }
        }
      
        #endregion
        #region public params
        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Writes each sentinel directly instead of going through the setters, so no
            // per-property notifications fire and the owner hears of the change once at the end.
            // The cached brushes and the outside-font flag are left untouched, and the old font
            // object is dropped without being disposed.
            this.alpha = -1;
            this.backColor = Color.Empty;
            this.backColorAlphaMode = AlphaMode.Empty;
            this.backgroundImage = null;
            this.backgroundImageDrawMode = BackgroundImageDrawMode.Empty;
            this.font = null;
            this.fontBold = TriState.Empty;
            this.fontItalic = TriState.Empty;
            this.fontName = "";
            this.fontSize = 0;
            this.fontStrikeout = TriState.Empty;
            this.fontUnderline = TriState.Empty;
            this.foreColor = Color.Empty;
            this.foreColorAlphaMode = AlphaMode.Empty;
            this.fontScale = 1.0f;
            this.blend = -1;
            this.blendGradient = -1;
            this.backColorGradient = Color.Empty;
            this.backgroundGradientMode = BackgroundGradientMode.Empty;
            this.empty = true;
            if (this.owner != null)
            {
                this.owner.PropertyChange();
            }
        }

        /// <summary>
        /// Compares each setting against its unset sentinel and returns false at the first one that
        /// is set. The scale ratio and the outside-font flag are not considered, so a style whose
        /// only change is ScaleRatio still counts as empty.
        /// </summary>
        internal bool IsEmpty()
        {
            if (this.alpha != -1)
            {
                return false;
            }
            if (this.BackColor != Color.Empty)
            {
                return false;
            }
            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                return false;
            }
            if (this.backgroundImage != null)
            {
                return false;
            }
            if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
            {
                return false;
            }
            if (this.font != null)
            {
                return false;
            }
            if (this.FontBold != TriState.Empty)
            {
                return false;
            }
            if (this.fontItalic != TriState.Empty)
            {
                return false;
            }
            if (this.fontName != "")
            {
                return false;
            }
            if (this.fontSize != 0)
            {
                return false;
            }
            if (this.fontStrikeout != TriState.Empty)
            {
                return false;
            }
            if (this.fontUnderline != TriState.Empty)
            {
                return false;
            }
            if (this.ForeColor != Color.Empty)
            {
                return false;
            }
            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                return false;
            }
            if (this.Blend != -1)
            {
                return false;
            }
            if (this.BlendGradient != -1)
            {
                return false;
            }
            if (this.backColorGradient != Color.Empty)
            {
                return false;
            }
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clones the <see cref="UIFormatStyle"/>.
        /// </summary>
        /// <param name="formatStyle">The <see cref="UIFormatStyle"/> to clone.</param>
        internal UIFormatStyle(UIFormatStyle formatStyle)
		{
			// Copies each setting from the source. The owner and the cached brushes are not
			// copied, so the copy starts unowned and builds its own brushes.
			this.alpha = formatStyle.Alpha;
			this.backColor = formatStyle.BackColor;
            this.backColorAlphaMode = formatStyle.BackColorAlphaMode;
			this.backgroundImage = formatStyle.backgroundImage;
			this.backgroundImageDrawMode = formatStyle.backgroundImageDrawMode;

            // A source font object already carries bold, italic, name, size and the other flags,
            // so the copy clones it and clears the separate font parts. The clone is marked as
            // coming from outside, which means DisposeInternal on the copy leaves it alone.
            if (formatStyle.font != null)
            {
                this.font = (Font)formatStyle.font.Clone();
                this.fontBold = TriState.Empty;
                this.fontItalic = TriState.Empty;
                this.fontName = "";
                this.fontSize = 0;
                this.fontStrikeout = TriState.Empty;
                this.fontUnderline = TriState.Empty;
                this.fontInitialized = true;
            }
            else
            {
                // Without a font object only the separate parts are carried over, and the
                // outside-font flag keeps its default of false.
                this.font = null;
                this.fontBold = formatStyle.FontBold;
                this.fontItalic = formatStyle.fontItalic;
                this.fontName = formatStyle.fontName;
                this.fontSize = formatStyle.fontSize;
                this.fontStrikeout = formatStyle.fontStrikeout;
                this.fontUnderline = formatStyle.fontUnderline;
            }

			this.foreColor = formatStyle.ForeColor;
            this.foreColorAlphaMode = formatStyle.foreColorAlphaMode;

			this.fontScale = formatStyle.fontScale;
			this.blend = formatStyle.Blend;
			this.blendGradient = formatStyle.BlendGradient;
			this.backColorGradient = formatStyle.BackColorGradient;
            this.backgroundGradientMode = formatStyle.BackgroundGradientMode;
            // The empty flag is taken from the source rather than recomputed with IsEmpty.
            this.empty = formatStyle.empty;
        }

        /// <summary>
        /// Gets or sets the ratio by which the font size is to be scaled. Value 1.0 means no scale.
        /// </summary>
        internal float ScaleRatio 
        {
            get {
                return fontScale;
            }
            // Accepts only 0 through 1; anything else throws. An existing font has already been
            // scaled by the old ratio, so ScaleFont runs with the quotient new/old and the field
            // is then set to the new ratio. Example: an old ratio of 0.5 on a 10pt base gives a
            // 5pt font; setting 0.8 scales it by 1.6 to 8pt, the same as 10pt times 0.8. Without a
            // font only the field changes, and fonts built later pick up the new ratio.
            set 
            {
                if ((value < 0) || (value > 1))
                {
                    throw new ArgumentOutOfRangeException();
                }
                float previousScale = fontScale;
                fontScale = value; // negative font's scale is not allowed
                if (font != null)
                {
                    fontScale = value / previousScale;
                    this.ScaleFont(font);
                    fontScale = value;
                }
            }
        }

        /// <summary>
        /// Merges target over this style. The result starts as a copy of this style, and each value
        /// target has set replaces the copy's value, so target wins wherever both are set. A null
        /// or empty target returns this very instance rather than a copy, so changes to that result
        /// reach this style too. With preserveBackgroundImage true, the background settings (alpha,
        /// back colors, back alpha mode, image, draw mode, blends, gradient mode) stay as this
        /// style has them.
        /// </summary>
        internal UIFormatStyle ApplyTo(UIFormatStyle targetFormatStyle, bool preserveBackgroundImage)
        {
            if (targetFormatStyle == null || targetFormatStyle.Empty)
            {
                return this;
            }
            UIFormatStyle newFormatStyle = new UIFormatStyle(this);

            //if ScaleRatio was never initialized, it will remain 
            //at whatever it was on the source and we don't really want that
            if (targetFormatStyle.fontScale != 1)
            {
                newFormatStyle.fontScale = targetFormatStyle.fontScale;
            }

            if (!preserveBackgroundImage)
            {
                if (targetFormatStyle.Alpha != -1)
                {
                    newFormatStyle.alpha = targetFormatStyle.Alpha;
                }
                if (targetFormatStyle.BackColor != Color.Empty)
                {
                    newFormatStyle.backColor = targetFormatStyle.BackColor;
                }
                if (targetFormatStyle.BackColorAlphaMode != AlphaMode.Empty)
                {
                    newFormatStyle.backColorAlphaMode = targetFormatStyle.BackColorAlphaMode;
                }
                if (targetFormatStyle.backgroundImage != null)
                {
                    newFormatStyle.backgroundImage = targetFormatStyle.backgroundImage;
                }
                if (targetFormatStyle.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
                {
                    newFormatStyle.backgroundImageDrawMode = targetFormatStyle.backgroundImageDrawMode;
                }
                if (targetFormatStyle.Blend != -1)
                {
                    newFormatStyle.blend = targetFormatStyle.Blend;
                }
                if (targetFormatStyle.blendGradient != -1)
                {
                    newFormatStyle.blendGradient = targetFormatStyle.BlendGradient;
                }
                if (targetFormatStyle.BackColorGradient != Color.Empty)
                {
                    newFormatStyle.backColorGradient = targetFormatStyle.BackColorGradient;
                }
                if (targetFormatStyle.BackgroundGradientMode != BackgroundGradientMode.Empty)
                {
                    newFormatStyle.backgroundGradientMode = targetFormatStyle.BackgroundGradientMode;
                }
            }

            // The foreground color and its alpha mode are taken from target whatever
            // preserveBackgroundImage says.
            if (!targetFormatStyle.ForeColor.IsEmpty)
            {
                newFormatStyle.foreColor = targetFormatStyle.ForeColor;
            }
            if (targetFormatStyle.foreColorAlphaMode != AlphaMode.Empty)
            {
                newFormatStyle.foreColorAlphaMode = targetFormatStyle.foreColorAlphaMode;
            }

            // A target font object replaces whatever font the copy had and is cloned, so the two
            // styles do not share one instance. The copy's separate font parts are left as they
            // were.
            if (targetFormatStyle.font != null)
            {
                newFormatStyle.font = (Font)targetFormatStyle.font.Clone();
                newFormatStyle.fontInitialized = true;
            }
            else
            {
                // Without a target font object, target's set font parts are laid over the copy's
                // parts one at a time.
                if (targetFormatStyle.FontBold != TriState.Empty)
                {
                    newFormatStyle.fontBold = targetFormatStyle.FontBold;
                }
                if (targetFormatStyle.fontItalic != TriState.Empty)
                {
                    newFormatStyle.fontItalic = targetFormatStyle.fontItalic;
                }
                if (targetFormatStyle.fontName != "")
                {
                    newFormatStyle.fontName = targetFormatStyle.fontName;
                }
                if (targetFormatStyle.fontSize != 0)
                {
                    newFormatStyle.fontSize = targetFormatStyle.fontSize;
                }
                if (targetFormatStyle.fontStrikeout != TriState.Empty)
                {
                    newFormatStyle.fontStrikeout = targetFormatStyle.fontStrikeout;
                }
                if (targetFormatStyle.fontUnderline != TriState.Empty)
                {
                    newFormatStyle.fontUnderline = targetFormatStyle.fontUnderline;
                }

                // If the copy inherited a font object from this style, that font is rebuilt so the
                // overlaid parts appear in it. That font is a clone marked as coming from outside,
                // so UpdateFontObject replaces it without disposing the old instance.
                if (newFormatStyle.font != null)
                {
                    // Update font object.
                    newFormatStyle.UpdateFontObject();
                }
            }

            // An empty target already returned at the top, so this always marks the result as
            // customized.
            if (!targetFormatStyle.empty)
            {
                newFormatStyle.empty = false;
            }
            return newFormatStyle;
        }

        /// <summary>
        /// Applies every set value of target, including the background ones.
        /// </summary>
        internal UIFormatStyle ApplyTo(UIFormatStyle targetFormatStyle)
        {
            return this.ApplyTo(targetFormatStyle, false);
        }
        #endregion

        #region FormatStyle

        #region Alpha

        /// <summary>
        /// Represents the alpha component that will be applied to the colors in the <see cref="UIFormatStyle"/>.
        /// </summary>
        /// <KeyWords>Alpha Blending</KeyWords>
        [Description("Represents the alpha component that will be applied to the colors in the FormatStyle.")]
        [DefaultValue(-1)]
        public int Alpha
        {
            get
            {
                return this.alpha;
            }
            set
            {
                if (value < -1 || value > 255)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value != this.alpha)
                {
                    this.alpha = value;
                    // Passing true only when the value returns to -1 lets PropertyChanged choose
                    // between a full rescan and simply marking the style customized. The setters
                    // below follow the same pattern with their own sentinels.
                    this.PropertyChanged(value == -1);
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.Alpha"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAlpha()
        {
            // Goes through the setter, so the owner is notified and the empty flag is updated like
            // any other change.
            this.Alpha = -1;
        }

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.Alpha"/> should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAlpha()
        {
            // ShouldSerializeAlpha and ResetAlpha follow the ShouldSerialize/Reset naming that the
            // Windows Forms designer looks up by reflection for a property. The pairs below work
            // the same way for their properties.
            return (this.alpha != -1);
        }

        #endregion

        #region BackColor

        /// <summary>
        /// Represents the background color of the <see cref="UIFormatStyle"/>.
        /// </summary>
        [Description("Represents the background color of the UIFormatStyle.")]
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                if (value != this.backColor)
                {
                    this.backColor = value;
                    this.PropertyChanged(value.IsEmpty);
                }
            }
        }

        /// <summary>
        /// Returns the back color as it is drawn. When Blend is nonzero and BackColor is set, the
        /// window color is mixed in with weight Blend. Example: with a window color of
        /// (255,255,255), BackColor (0,0,200) and Blend 0.25, the result is (64,64,214), because
        /// 255*0.25 + 200*0.75 = 213.75, which rounds to 214. An unset BackColor yields
        /// Color.Empty.
        /// </summary>
        internal Color GetRenderingBackColor()
        {
            if (this.Blending != 0)
            {
                if (this.BackColor != Color.Empty)
                {
                    return this.GetBlendColor(WindowColor, this.BackColor, this.Blending);
                }
            }
            if (this.BackColor != Color.Empty)
            {
                return this.BackColor;
            }
            return Color.Empty;
        }

        /// <summary>
        /// Applies the same rule to the gradient end color using BlendGradient. The difference is
        /// that an unset BackColorGradient falls back to the system window color instead of
        /// Color.Empty, so the caller gets a usable end color.
        /// </summary>
        internal Color GetRenderingBackColorGradient()
        {
            if (this.BlendingGradient != 0)
            {
                if (this.BackColorGradient != Color.Empty)
                {
                    return this.GetBlendColor(WindowColor, this.BackColorGradient, this.BlendingGradient);
                }
            }
            if (this.BackColorGradient != Color.Empty)
            {
                return this.BackColorGradient;
            }
            return SystemColors.Window;
        }

        /// <summary>
        /// Represents the background color used in a linear gradient pattern.
        /// </summary>
        [Description("Represents the background color used in a linear gradient pattern.")]
        public Color BackColorGradient
        {
            get
            {
                return this.backColorGradient;
            }
            set
            {
                if (value != this.backColorGradient)
                {
                    this.backColorGradient = value;
                    this.PropertyChanged(value.IsEmpty);
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.BackColorGradient"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColorGradient()
        {
            this.BackColorGradient = Color.Empty;
        }

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.BackColorGradient"/> property should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorGradient()
        {
            return (this.backColorGradient != Color.Empty);
        }
    
        
        /// <summary>
        /// Specifies if a linear gradient will be applied and its direction.
        /// </summary>
        [Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
        {
            get
            {
                return this.backgroundGradientMode;
            }
            set
            {
              
                if (this.backgroundGradientMode != value)
                {
                    
                    this.backgroundGradientMode = value;                    
                    this.PropertyChanged(value == BackgroundGradientMode.Empty);
                }
            }
        }      

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.BackgroundGradientMode"/> property should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundGradientMode()
        {
            return (this.backgroundGradientMode != BackgroundGradientMode.Empty);
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.BackgroundGradientMode"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundGradientMode()
        {
            this.BackgroundGradientMode = BackgroundGradientMode.Empty;
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.BackColor"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.BackColor"/> property should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return (this.backColor != Color.Empty);
        }
        #endregion

        #region BackColorAlphaMode

        /// <summary>
        /// Determines how alpha should be combined with the background color.
        /// </summary>
        [DefaultValue(AlphaMode.Empty), Description("Determines how alpha should be combined with the background color.")]
        public AlphaMode BackColorAlphaMode
        {
            get
            {
                return this.backColorAlphaMode;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to AlphaMode that match no member, which a
                // plain cast would let through.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.backColorAlphaMode)
                {
                    this.backColorAlphaMode = value;
                    this.PropertyChanged(value == AlphaMode.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.BackColorAlphaMode"/> property to its defualt value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColorAlphaMode()
        {
            this.BackColorAlphaMode = AlphaMode.Empty;
        }

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.BackColorAlphaMode"/>  property should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorAlphaMode()
        {
            return (this.backColorAlphaMode != AlphaMode.Empty);
        }
        #endregion

        #region ForeColor

        /// <summary>
        /// Specifies the foreground color of the <see cref="UIFormatStyle"/>.
        /// </summary>
        [Description("Specifies the foreground color of the UIFormatStyle.")]
        public Color ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                if (value != this.foreColor)
                {
                    this.foreColor = value;
                    this.PropertyChanged(this.foreColor.IsEmpty);
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="UIFormatStyle.ForeColor"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Determines if <see cref="UIFormatStyle.ForeColor"/> property should be serialized at run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            return (this.foreColor != Color.Empty);
        }

        #endregion

        #region ForeColorAlphaMode

        /// <summary>
        /// Determines how <see cref="UIFormatStyle.Alpha"/> should be combined with the foreground color.
        /// </summary>
        [Description("Determines how Alpha should be combined with the foreground color."), DefaultValue(AlphaMode.Empty)]
        public AlphaMode ForeColorAlphaMode
        {
            get
            {
                return this.foreColorAlphaMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.foreColorAlphaMode)
                {
                    this.foreColorAlphaMode = value;
                    this.PropertyChanged(this.foreColorAlphaMode == AlphaMode.Empty);
                }
            }
        }

        #endregion

        #region Font

        /// <summary>
        /// Represent the font used to draw a text.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represent the font used to draw a text.")]
        public Font Font
        {
            get
            {
                return this.font;
            }
            set
            {
                // The values are compared as objects, so only a different instance counts as a
                // change, not an equal font. A non-null font is marked as coming from outside, so
                // this class never disposes it; setting null clears that mark. Existing separate
                // font parts are not applied to the new font here.
                if ((object)value != (object)this.font)
                {
                    this.font = value;
                    this.fontInitialized = (value != null);
                    this.PropertyChanged(!fontInitialized);
                }
            }
        }

        /// <summary>
        /// Called only by the ScaleRatio setter. A factor of 1 reuses the given font instance; any
        /// other factor creates a new font with the size multiplied and the family, style and unit
        /// kept.
        /// </summary>
        private void ScaleFont(Font baseFont)
        {
            if (fontScale == 1)
            {
                this.font = baseFont;
            }
            else
            {
                this.font = new Font(baseFont.FontFamily, baseFont.Size * fontScale, baseFont.Style, baseFont.Unit);
            }
        }
        /// <summary>
        /// Resolves the font to draw with, and a font object of the style's own always wins.
        /// Otherwise a font is built from inheritedFont scaled by the ratio, adjusted by the set
        /// parts through UpdateFontObject, and stored in font, so later calls return it without
        /// looking at inheritedFont again. Only when no part is set and the ratio is 1 is
        /// inheritedFont returned unchanged, with nothing stored.
        /// </summary>
        internal Font GetRenderingFont(Font inheritedFont)
        {
            if (this.font != null)
            {
                return this.font;
            }
            // If style is empty (and no modified font..)
            if (this.fontBold == TriState.Empty &&
                this.fontItalic == TriState.Empty &&
                this.fontName.Length <= 0 &&
                this.fontSize == 0 &&
                this.fontStrikeout == TriState.Empty &&
                this.fontUnderline == TriState.Empty)
            {
                // Return the inherited font...
                if (fontScale == 1) // no font modification is required.
                {
                    return inheritedFont;
                }
                // Example: a 10pt inherited font with ratio 0.8 becomes 8pt. UpdateFontObject then
                // only carries over that font's own bold, italic and other flags, since no parts
                // are set and there is no FontSize to rescale.
                this.font = new Font(inheritedFont.FontFamily, inheritedFont.Size * fontScale, inheritedFont.Style, inheritedFont.Unit); // font needs to be modified.
                this.UpdateFontObject();
                return this.font;
            }
            // Example: with a 10pt inherited font, ratio 0.8, FontBold True and FontSize 12, an
            // 8pt intermediate font is built first. UpdateFontObject then uses 12 times 0.8 to
            // produce a bold 9.6pt font and disposes the 8pt intermediate, since that font carries
            // no outside-font mark.
            this.font = new Font(inheritedFont.FontFamily, inheritedFont.Size * fontScale, inheritedFont.Style, inheritedFont.Unit);
            this.UpdateFontObject();
            return this.font;
        }

        /// <summary>
        /// Represents the background image.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represents the background image")]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set
            {
                if ((object)backgroundImage != (object)value)
                {
                    backgroundImage = value;
                    // Compared by reference, so assigning a different Image object counts as a
                    // change. The style only holds the reference; nothing in this class disposes
                    // the image.
                    this.PropertyChanged(value == null);
                }
            }
        }

        /// <summary>
        /// Determines how the background image is drawn.
        /// </summary>
        [Description("Determines how the background image is drawn."), DefaultValue(BackgroundImageDrawMode.Empty)]
        public BackgroundImageDrawMode BackgroundImageDrawMode
        {
            get { return backgroundImageDrawMode; }
            set
            {
                if (!Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != backgroundImageDrawMode)
                {
                    backgroundImageDrawMode = value;
                    this.PropertyChanged(value == BackgroundImageDrawMode.Empty);
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="Font"/> to reflect any changes in the <see cref="UIFormatStyle"/> properties.
        /// </summary>
        private void UpdateFontObject()
        {
            // Rebuilds the font object from the current font plus the set parts. The name and
            // point size start from the current font and are replaced by FontName and FontSize
            // when those are set. Each TriState keeps the current font's flag on Empty and forces
            // it off or on for False or True. The new font is created with the name, size and
            // style only, which means the default point unit.
            if (this.font != null)
            {
                // Get supported properties...
                string fontName = this.font.Name;
                float fontSize = this.font.SizeInPoints;
                bool fontBold, fontItalic, fontStrikeout, fontUnderline;
                FontStyle fontStyle = FontStyle.Regular;
                // A null or empty FontName counts as unset here, so the current font's name is
                // kept.
                if (this.fontName != null && this.fontName.Length > 0)
                {
                    fontName = this.fontName;
                }
                if (this.fontSize > 0.0f)
                {
                    fontSize = this.fontSize;
                }
                if (this.fontBold == TriState.Empty)
                {
                    fontBold = this.font.Bold;
                }
                else if (this.fontBold == TriState.False)
                {
                    fontBold = false;
                }
                else
                {
                    fontBold = true;
                }
                if (this.fontItalic == TriState.Empty)
                {
                    fontItalic = this.font.Italic;
                }
                else if (this.fontItalic == TriState.False)
                {
                    fontItalic = false;
                }
                else
                {
                    fontItalic = true;
                }
                if (this.fontStrikeout == TriState.Empty)
                {
                    fontStrikeout = this.font.Strikeout;
                }
                else if (this.fontStrikeout == TriState.False)
                {
                    fontStrikeout = false;
                }
                else
                {
                    fontStrikeout = true;
                }
                if (this.fontUnderline == TriState.Empty)
                {
                    fontUnderline = this.font.Underline;
                }
                else if (this.fontUnderline == TriState.False)
                {
                    fontUnderline = false;
                }
                else
                {
                    fontUnderline = true;
                }
                if (fontBold)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (fontItalic)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (fontStrikeout)
                {
                    fontStyle |= FontStyle.Strikeout;
                }
                if (fontUnderline)
                {
                    fontStyle |= FontStyle.Underline;
                }

                //account for ScaleRatio
                if (fontScale != 1 && this.fontSize > 0.0f)
                {
                    fontSize *= fontScale;
                }

                // Only an unmarked font, one the style built itself, is disposed; fonts marked as
                // coming from outside are left to whoever supplied them. The new font keeps the
                // current mark, so rebuilding an outside font yields one that this class also
                // never disposes.
                if (!this.fontInitialized)
                {
                    this.font.Dispose();
                }
                this.font = null;
                this.font = new Font(fontName, fontSize, fontStyle);
            }
        }

        /// <summary>
        /// Indicate whether the Font object used is bold. 
        /// </summary>
        [DefaultValue(TriState.Empty), Description("Indicate whether the Font object used is bold.")]
        public TriState FontBold
        {
            get { return fontBold; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != fontBold)
                {
                    fontBold = value;
                    // An existing font object is rebuilt before the owner is notified, so the
                    // owner already sees the new style in the font. Without a font object the
                    // value is only stored and takes effect when GetRenderingFont next builds one.
                    // The italic, underline and strikeout setters work the same way.
                    if (font != null)
                    {
                        this.UpdateFontObject();
                    }
                    this.PropertyChanged(value == TriState.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the Font object used is italic. 
        /// </summary>
        [DefaultValue(TriState.Empty), Description("Indicates whether the Font object used is italic.")]
        public TriState FontItalic
        {
            get { return fontItalic; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != fontItalic)
                {
                    fontItalic = value;
                    if (font != null)
                    {
                        this.UpdateFontObject();
                    }
                    this.PropertyChanged(value == TriState.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the Font object used is underline 
        /// </summary>
        [DefaultValue(TriState.Empty), Description("Indicates whether the Font object used is underline")]
        public TriState FontUnderline
        {
            get { return fontUnderline; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != fontUnderline)
                {
                    fontUnderline = value;
                    if (font != null)
                    {
                        this.UpdateFontObject();
                    }
                    this.PropertyChanged(fontUnderline == TriState.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the Font object used has a horizontal line through the font.
        /// </summary>
        [Description("Indicates whether the Font object used has a horizontal line through the font."), DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
        {
            get { return fontStrikeout; }
            set
            {
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != fontStrikeout)
                {
                    fontStrikeout = value;
                    if (font != null)
                    {
                        this.UpdateFontObject();
                    }
                    this.PropertyChanged(value == TriState.Empty);
                }
            }
        }

        /// <summary>
        /// Represents the font name.
        /// </summary>
        [DefaultValue("")]
        public string FontName
        {
            get { return fontName; }
            set
            {
                // Unlike the TriState setters, this does not rebuild an existing font object; the
                // name takes effect the next time UpdateFontObject runs.
                if (value != this.fontName)
                {
                    this.fontName = value;
                    this.PropertyChanged(this.fontName.Length == 0);
                }
            }
        }

        /// <summary>
        /// Represents the font size.
        /// </summary>
        [DefaultValue(0.0f)]
        public float FontSize
        {
            get { return fontSize; }
            set
            {
                // Negative sizes throw; 0 means unset, in which case the font's own size is used.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value != fontSize)
                {
                    fontSize = value;
                    this.PropertyChanged(value == 0);
                }
            }
        }
        #endregion

        /// <summary>
        /// useDefaultValues is true when the changed property returned to its unset value, and a
        /// non-default value marks the style customized directly. Returning to a default can only
        /// make the style empty if it was customized before. So an already empty style skips the
        /// scan, while a customized one runs the full IsEmpty check because other settings may
        /// still be set. The owner, if any, is notified either way.
        /// </summary>
        private void PropertyChanged(bool useDefaultValues)
        {
            if (!useDefaultValues)
            {
                // This marks the FormatStyle as customized.
                this.empty = false;
            }
            else if (!this.empty)
            {
                this.empty = this.IsEmpty();
            }
            if (this.owner != null)
            {
                this.owner.PropertyChange();
            }
        }

        /// <summary>
        /// Releases the cached brushes, and releases the font only when it carries no outside-font
        /// mark; marked fonts are left for their supplier. The fields are set to null so that later
        /// calls to GetBackgroundBrush, GetForegroundBrush or GetRenderingFont build fresh objects.
        /// </summary>
        internal void DisposeInternal()
        {
            if (bgBrush != null)
            {
                bgBrush.Dispose();
                bgBrush = null;
            }
            if (fgBrush != null)
            {
                fgBrush.Dispose();
                fgBrush = null;
            }
            if (font != null && !fontInitialized)
            {
                font.Dispose();
                font = null;
            }
        }
        #endregion

        #region Brushes

        /// <summary>
        /// True for any gradient mode other than Empty and Solid.
        /// </summary>
        bool StyleRequiresGradient
        {
            get
            {
                return this.BackgroundGradientMode != BackgroundGradientMode.Empty && this.BackgroundGradientMode != BackgroundGradientMode.Solid;
            }
        }

        /// <summary>
        /// A solid brush is built once and reused on later calls whatever rectangle is passed. A
        /// gradient brush depends on the rectangle, so it is disposed and rebuilt on every call.
        /// Property setters do not refresh the cached brush; only DisposeInternal drops it.
        /// </summary>
        internal Brush GetBackgroundBrush(Rectangle backgroundrectangle)
        {
            if (this.bgBrush == null || this.StyleRequiresGradient)
            {
                if (this.bgBrush != null)
                {
                    this.bgBrush.Dispose();
                    this.bgBrush = null;
                }
                if (this.StyleRequiresGradient)
                {
                    // A 1 pixel increase in the rectangle size is needed to 
                    // ensure the gradient rectangle draws correctly
                    backgroundrectangle.X -= 1;
                    // Example: (10,10,100,20) becomes (9,9,101,21). Only the left and top edges
                    // move out, while the right and bottom edges stay at 110 and 30. Rectangle is
                    // a value type, so the caller's rectangle is unchanged.
                    backgroundrectangle.Width += 1;
                    backgroundrectangle.Y -= 1;
                    backgroundrectangle.Height += 1;

                    // Ensure that GraidentBrush rectangle is not empty
                    if (backgroundrectangle.Width > 0  && backgroundrectangle.Height > 0)
                    {
                        // If the inflated rectangle still has no area, no brush is made and null
                        // is returned. Both gradient ends pass through GetBlendColor with the
                        // window color. As a result, an unset BackColor or BackColorGradient
                        // becomes the window color, and a zero blend returns the style color as an
                        // opaque RGB value.
                        this.bgBrush = JNSCB.GetBrush(this.GetBlendColor(WindowColor, this.BackColor, this.Blending), this.GetBlendColor(WindowColor, this.BackColorGradient, this.BlendingGradient), backgroundrectangle, this.BackgroundGradientMode, this.Alpha, this.BackColorAlphaMode);
                    }
                }
                else
                {
                    // Solid brushes use the blended color only when blending is nonzero and
                    // BackColor is set. Otherwise BackColor goes to JNSCB.GetBrush as it is, even
                    // when it is Color.Empty.
                    if (this.Blending != 0 && this.BackColor != Color.Empty)
                    {
                        this.bgBrush = JNSCB.GetBrush(this.GetBlendColor(WindowColor, this.BackColor, this.Blending), this.Alpha, this.BackColorAlphaMode);
                    }
                    else
                    {
                        this.bgBrush = JNSCB.GetBrush(this.BackColor, this.Alpha, this.BackColorAlphaMode);
                    }
                }
            }
            return this.bgBrush;
        }

        /// <summary>
        /// Mixes two colors channel by channel, weighting color1 by blendPercentage and color2 by
        /// the remainder, and rounds each channel. If either color is Color.Empty, the other is
        /// returned unchanged. The mixed result is opaque, since alpha is not carried over, and
        /// halves round to even, so 62.5 gives 62. Example: white with (100,0,50) at weight 0.4
        /// gives red 102 + 60 = 162, green 102 and blue 102 + 30 = 132.
        /// </summary>
        internal Color GetBlendColor(Color color1, Color color2, float blendPercentage)
        {
            if (color1 == Color.Empty) return color2;
            if (color2 == Color.Empty) return color1;

            float r = color1.R * blendPercentage + (color2.R * (1f - (blendPercentage)));
            int R = (int)Math.Round(r, 0);
            float g = color1.G * blendPercentage + (color2.G * (1f - (blendPercentage)));
            int G = (int)Math.Round(g, 0);
            float b = color1.B * blendPercentage + (color2.B * (1f - (blendPercentage)));
            int B = (int)Math.Round(b, 0);
            if (R > 255)
            {
                R = 255;
            }
            if (G > 255)
            {
                G = 255;
            }
            if (B > 255)
            {
                B = 255;
            }
            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Transparent gives Color.Empty. UseAlpha replaces the fore color's alpha with Alpha, or
        /// with 255 when Alpha is unset; any other mode returns ForeColor as stored. Example: Alpha
        /// 128 with a red ForeColor yields ARGB (128,255,0,0).
        /// </summary>
        internal Color GetForeColorWithAlpha()
        {
            if (this.ForeColorAlphaMode == AlphaMode.Transparent)
            {
                return Color.Empty;
            }
            if (this.ForeColorAlphaMode == AlphaMode.UseAlpha)
            {
                return Color.FromArgb(this.alpha == -1 ? 255 : this.alpha, this.ForeColor);
            }
            return this.ForeColor;
        }

        /// <summary>
        /// Built on the first call from ForeColor, alpha and the foreground alpha mode, then
        /// reused. Later changes to those properties reach the brush only after DisposeInternal
        /// clears it.
        /// </summary>
        internal Brush GetForegroundBrush()
        {
            if (this.fgBrush == null)
            {
                this.fgBrush = JNSCB.GetBrush(this.ForeColor, this.alpha, this.foreColorAlphaMode);
            }
            return this.fgBrush;
        }
        #endregion

        #region Color

        /// <summary>
        /// Decides whether BackColor should be drawn as the full highlight color. For each
        /// selection and focus state, a tint is derived from the scheme's control, window and
        /// highlight colors through JNSCB.GetMixColor. When BackColor matches that tint according
        /// to JNSCB.CompareColors, the highlight color is returned; otherwise BackColor comes back
        /// unchanged.
        /// </summary>
        internal Color GetHighlightColor(bool selected, bool hasFocus, JanusColorScheme colorScheme)
        {
            Color ctrl = JNSCB.GetColor(ColorName.Control, colorScheme);
            Color window = JNSCB.GetColor(ColorName.Window, colorScheme);
            Color highlight = JNSCB.GetColor(ColorName.Highlight, colorScheme);
            Color c;
            if (selected && hasFocus)
            {
                // Selected and focused: the tint is an even mix of highlight and window.
                c = JNSCB.GetMixColor(highlight, window, 0.5f);
                if (JNSCB.CompareColors(c, this.BackColor))
                {
                    return highlight;
                }
                return this.BackColor;
            }
            // A BackColor equal to the highlight color is returned as it is, before any
            // state-specific tint is computed.
            if (JNSCB.CompareColors(highlight, this.BackColor))
            {
                return this.BackColor;
            }
            if (hasFocus)
            {
                // Focused but not selected: control and highlight are mixed by 0.8, then that
                // result is mixed with window by 0.53.
                c = JNSCB.GetMixColor(ctrl, highlight, 0.8f);
                c = JNSCB.GetMixColor(c, window, 0.53f);
                if (JNSCB.CompareColors(c, this.BackColor))
                {
                    return highlight;
                }
            }
            else if (selected)
            {
                // Selected without focus: control and highlight are mixed by 0.1, then that result
                // is mixed with window by 0.33.
                c = JNSCB.GetMixColor(ctrl, highlight, 0.1f);
                Color c2 = JNSCB.GetMixColor(c, window, 0.33f);
                // r is the tint's average brightness on a 0..1 scale. A very light tint, at 0.85
                // or more, is redone from a darkened base: t = r - 0.45, and c is mixed with black
                // by 1 - t before the window mix. Example: r = 0.9 gives t = 0.45 and a black mix
                // factor of 0.55.
                float r = (float)(c2.R + c2.G + c2.B) / 3.0f / 255.0f;
                if (r >= 0.85f)
                {
                    float t = r - 0.45f;
                    c2 = JNSCB.GetMixColor(JNSCB.GetMixColor(c, Color.Black, 1.0f - t), window, 0.33f);
                }
                if (JNSCB.CompareColors(c2, this.BackColor))
                {
                    return highlight;
                }
            }
            return this.BackColor;
        }
        #endregion
        #region Advanced Blending

        /// <summary>
        /// Indicates the percentage of the Window color to blend with the BackColor.
        /// </summary>
        [Description("Indicates the percentage of the Window color to blend with the BackColor."), DefaultValue(-1.0f)]
        public float Blend
        {
            get
            {
                return this.blend;
            }
            set
            {
                // Accepts 0 through 1, or exactly -1 for unset. For example, 1.5 and -0.5 throw,
                // while -1 passes.
                if (value < 0 || value > 1)
                {
                    if (value != -1)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                if (value != this.blend)
                {
                    this.blend = value;
                    this.PropertyChanged(this.blend == -1);
                }
            }
        }

        /// <summary>
        /// Indicates the percentage of the Window color to blend with the BackColorGradient.
        /// </summary>
        [Description("Indicates the percentage of the Window color to blend with the BackColorGradient."), DefaultValue(-1.0f)]
        public float BlendGradient
        {
            get
            {
                return this.blendGradient;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    if (value != -1)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                if (value != this.blendGradient)
                {
                    this.blendGradient = value;
                    this.PropertyChanged(value == -1);
                }
            }
        }


        /// <summary>
        /// Maps the unset value -1 to 0 so the rendering code can test for a nonzero weight; an
        /// explicit Blend of 0 therefore behaves the same as unset.
        /// </summary>
        internal float Blending
        {
            get
            {
                if (this.Blend == -1)
                {
                    return 0;
                }
                return this.Blend;
            }
        }
        /// <summary>
        /// Applies the same mapping to BlendGradient for the gradient end color.
        /// </summary>
        internal float BlendingGradient
        {
            get
            {
                if (this.BlendGradient == -1)
                {
                    return 0;
                }
                return this.BlendGradient;
            }
        }

        /// <summary>
        /// Always the system window color, independent of any color scheme passed to
        /// GetHighlightColor. It is the first operand of every blend in this class.
        /// </summary>
        internal Color WindowColor
        {
            get
            {
                return SystemColors.Window;
            }
        }


        #endregion
    }
}
