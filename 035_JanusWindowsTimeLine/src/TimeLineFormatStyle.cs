/*
 * Keeps the look of one element of a TimeLine control: colours, gradient, alpha, blend, background
 * image and font settings. Each setting has an unset value (Color.Empty, TriState.Empty,
 * AlphaMode.Empty or -1) that lets another source show through. Unset colours fall back to scheme
 * colours that SetColorScheme picks from the predefined style, the visual style and a colour
 * scheme or Office renderer. Unset blend and alpha fall back to the owning control's defaults.
 * ApplyStyle and the copying constructors merge styles into new instances that raise no repaint,
 * and painting code asks GetBackBrush, GetForeBrush, GetFont and GetForeColor for resolved drawing
 * objects, which stay cached until DisposeStyleCachedData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Janus.Windows.Common;
using Janus.Windows.TimeLine.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the formatting style of an element in a TimeLine control.
	/// </summary>
	[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
	public class TimeLineFormatStyle : IJanusXmlLayoutsSupport
	{
		private Image backgroundImage;
		/// <summary>
		/// Alpha level used when an alpha mode is UseAlpha. -1 means unset: the brush helpers read
		/// it as 255, and GetAlphaLevel replaces it with the control's DefaultAlpha.
		/// </summary>
		private int alpha;
		/// <summary>
		/// AlphaMode.Empty means unset. The brush helpers draw it as Opaque, while GetAlphaLevel
		/// first asks the control's DefaultBackColorAlphaMode and DefaultAlphaMode.
		/// </summary>
		private AlphaMode backColorAlphaMode;
		private AlphaMode foreColorAlphaMode;
		private BackgroundImageDrawMode backgroundImageDrawMode;
		private Color backColor;
		private Color backColorGradient;
		private BackgroundGradientMode backgroundGradientMode;
		private Color foreColor;
		private Font font;
		/// <summary>
		/// Tri-state font flags. Empty keeps whatever the current font has, while False and True
		/// force that style off or on when FontChanged rebuilds the font.
		/// </summary>
		internal TriState fontBold;
		private TriState fontItalic;
		private TriState fontUnderline;
		private TriState fontStrikeOut;
		/// <summary>
		/// Brushes built lazily by GetBackBrush and GetForeBrush and owned by this style;
		/// DisposeStyleCachedData disposes them and clears the cache.
		/// </summary>
		private Brush backBrush;
		private Brush foreBrush;
		/// <summary>
		/// Chooses the branch of SetColorScheme that supplies the scheme colours. It has to be
		/// assigned before Reset or SetColorScheme runs, which is why the constructors set it
		/// first.
		/// </summary>
		private PredefinedStyle predefinedStyle;
		/// <summary>
		/// Scheme gradient direction that BackgroundGradientMode returns while no explicit mode is
		/// set. SetColorScheme resets it to Empty and then sets Solid, Horizontal or Vertical for
		/// some predefined styles.
		/// </summary>
		private BackgroundGradientMode colorBackSchemeGradientMode;

		#region IJanusXmlLayoutsSupport Members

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
		/// Restores the stored settings straight into the fields, using the keys Serialize writes.
		/// Each key's unset value is the default, so a key that was never written comes back unset.
		/// Fields are assigned directly, so no repaint is raised, and sizeRatio, owner and the
		/// scheme colours keep their current values. The fontStrikeOut key is spelled
		/// "FontStrikeout" on both sides and must stay matched.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.predefinedStyle = (PredefinedStyle)JanusLayoutReader.GetPropertyValue(info, "PredefinedStyle", typeof(PredefinedStyle), PredefinedStyle.None);
			this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(Color), Color.Empty);
			this.fontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontBold", typeof(TriState), TriState.Empty);
			this.fontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontItalic", typeof(TriState), TriState.Empty);
			this.fontStrikeOut = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontStrikeout", typeof(TriState), TriState.Empty);
			this.fontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontUnderline", typeof(TriState), TriState.Empty);
			this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(Color), Color.Empty);
			// A missing Blend or BlendGradient key restores -1, the marker Reset uses, so GetBlend
			// and GetBlendGradient fall back to the control's DefaultBlend again.
			this.blend = (float)JanusLayoutReader.GetPropertyValue(info, "Blend", typeof(float), -1f);
			this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, "BlendGradient", typeof(float), -1f);
			this.backColorGradient = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColorGradient", typeof(Color), Color.Empty);
			this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradientMode", typeof(BackgroundGradientMode), BackgroundGradientMode.Empty);
			this.backColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
			this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, "Alpha", typeof(int), -1);
			this.backgroundImage = (Image)JanusLayoutReader.GetPropertyValue(info, "BackgroundImage", typeof(Image), null);
			this.backgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundImageDrawMode", typeof(BackgroundImageDrawMode), BackgroundImageDrawMode.Empty);
			this.font = (Font)JanusLayoutReader.GetPropertyValue(info, "Font", typeof(Font), null);
			this.foreColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "ForeColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
			this.backgroundImage = (Image)JanusLayoutReader.GetPropertyValue(info, "BackgroundImage", typeof(Image), null);
			this.backgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundImageDrawMode", typeof(BackgroundImageDrawMode), BackgroundImageDrawMode.Empty);
		}
		/// <summary>
		/// Writes only settings that differ from their unset value, so a style left at its defaults
		/// produces no entries and Deserialize restores the absent ones as unset. The raw fields
		/// are written rather than the property getters, so scheme colours chosen by SetColorScheme
		/// are never stored. sizeRatio is not part of the layout.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (!this.backColor.IsEmpty)
				info.AddValue("BackColor", this.backColor);
			if (this.fontBold != TriState.Empty)
				info.AddValue("FontBold", this.fontBold);
			if (this.fontItalic != TriState.Empty)
				info.AddValue("FontItalic", this.fontItalic);
			if (this.fontStrikeOut != TriState.Empty)
				info.AddValue("FontStrikeout", this.fontStrikeOut);
			if (this.fontUnderline != TriState.Empty)
				info.AddValue("FontUnderline", this.fontUnderline);
			if (!this.foreColor.IsEmpty)
				info.AddValue("ForeColor", this.foreColor);
			// None is the unset value here, so only predefined styles record their kind.
			if (this.predefinedStyle != PredefinedStyle.None)
				info.AddValue("PredefinedStyle", this.predefinedStyle);
			if (this.blend != -1)
				info.AddValue("Blend", this.blend);
			if (this.blendGradient != -1)
				info.AddValue("BlendGradient", this.blendGradient);
			if (this.backColorGradient != System.Drawing.Color.Empty)
				info.AddValue("BackColorGradient", this.backColorGradient);
			if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
				info.AddValue("BackgroundGradientMode", this.backgroundGradientMode);
			if (this.backColorAlphaMode != AlphaMode.Empty)
				info.AddValue("BackColorAlphaMode", this.backColorAlphaMode);
			if (this.backgroundImage != null)
				info.AddValue("BackgroundImage", this.backgroundImage);
			if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
				info.AddValue("BackgroundImageDrawMode", this.backgroundImageDrawMode);
			if (this.alpha != -1)
				info.AddValue("Alpha", this.alpha);
			if (this.foreColorAlphaMode != AlphaMode.Empty)
				info.AddValue("ForeColorAlphaMode", this.foreColorAlphaMode);
			if (this.backgroundImage != null)
				info.AddValue("BackgroundImage", this.backgroundImage);
			if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
				info.AddValue("BackgroundImageDrawMode", this.backgroundImageDrawMode);
			if (this.font != null)
				info.AddValue("Font", this.font);
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineFormatStyle"/> class.
		/// </summary>
		public TimeLineFormatStyle() : this(PredefinedStyle.None)
		{
		}

		/// <summary>
		/// Builds a style for a predefined element without an owner, so the OnStyleChanged call at
		/// the end of Reset repaints nothing.
		/// </summary>
		internal TimeLineFormatStyle(PredefinedStyle predefinedStyle)
		{
			this.predefinedStyle = predefinedStyle;
			Reset();
		}

		/// <summary>
		/// The owner is assigned before Reset so that the OnStyleChanged call at the end of Reset
		/// can already reach and repaint the owner's control. predefinedStyle is set first because
		/// the SetColorScheme call inside Reset switches on it.
		/// </summary>
		internal TimeLineFormatStyle(IFormatStyleOwner owner, PredefinedStyle predefinedStyle)
		{
			this.owner = owner;
			this.predefinedStyle = predefinedStyle;
			Reset();
		}

		/// <summary>
		/// Indicates the background image displayed.
		/// </summary>
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get { return this.backgroundImage; }
			// Stores the image as given and repaints the control, even when the same image is
			// assigned again.
			set
			{
				this.backgroundImage = value;
				OnStyleChanged();
			}
		}
	    
		/// <summary>
		/// Specifies the alpha quality of a Style for both BackColor and ForeColor properties. 
		/// </summary>
		[DefaultValue(-1)]
		public int Alpha
		{
			get { return this.alpha; }
			set
			{
				// Accepts -1 (unset) through 255. For example 128 is stored, while 256 or -2
				// throws. Assigning the current value raises no repaint.
				if (value < -1 || value > 255)
					throw new ArgumentOutOfRangeException();

				if (value != this.alpha)
				{
					this.alpha = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Controls how the alpha (transparency) level of the BackColor is applied when rendering a BackColor.
		/// </summary>
		[DefaultValue(AlphaMode.Empty)]
		public AlphaMode BackColorAlphaMode
		{
			get { return this.backColorAlphaMode; }
			set
			{
				// Integers cast to AlphaMode that name no declared member are rejected before
				// anything is stored.
				if (!Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();
				if (value != this.backColorAlphaMode)
				{
					this.backColorAlphaMode = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Controls how the alpha (transparency) level of the ForeColor is applied when rendering the text.
		/// </summary>
		[DefaultValue(AlphaMode.Empty)]
		public AlphaMode ForeColorAlphaMode
		{
			get { return this.foreColorAlphaMode; }
			set
			{
				// A change repaints the control. GetForeColor and GetForeBrush read this mode, and
				// Empty is drawn as opaque colour.
				if (value != this.foreColorAlphaMode)
				{
					this.foreColorAlphaMode = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Indicates how the Background image is displayed.
		/// </summary>
		[DefaultValue(BackgroundImageDrawMode.Empty)]
		public BackgroundImageDrawMode BackgroundImageDrawMode
		{
			get { return this.backgroundImageDrawMode; }
			set
			{
				// Integers cast to the enum that name no declared member are rejected, and an
				// unchanged value raises no repaint.
				if (!Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
					throw new InvalidEnumArgumentException();
				if (value != this.backgroundImageDrawMode)
				{
					this.backgroundImageDrawMode = value;
					OnStyleChanged();
				}
			}
		}

		internal string identifier = "";
		/// <summary>
		/// Link from the style to its TimeLine control. When it is null, repaints are skipped and
		/// GetBlend, GetAlphaLevel and DefaultBackColor use their built-in fallbacks instead of the
		/// control's defaults.
		/// </summary>
		internal IFormatStyleOwner owner;
		/// <summary>
		/// Scale factor for the font size, where 1 means unscaled. SetSizeRatio keeps it between 0
		/// and 2.
		/// </summary>
		private float sizeRatio = 1f;
		/// <summary>
		/// When false, OnStyleChanged never repaints. The copying constructors clear it, so merged
		/// styles built from other styles do not invalidate the control.
		/// </summary>
		private bool shouldFireStyleChanged = true;
		/// <summary>
		/// Fraction of the control's blend colour mixed into BackColor and BackColorGradient. -1
		/// means unset, which makes GetBlend and GetBlendGradient take the control's DefaultBlend,
		/// or 0 without a control.
		/// </summary>
		private float blend = -1f;
		private float blendGradient = -1f;
		/// <summary>
		/// Scheme colours filled by SetColorScheme. ForeColor, BackColor and BackColorGradient
		/// return them while the matching explicit colour is Empty, and they are never serialized.
		/// </summary>
		private Color colorTextScheme = Color.Empty;
		private Color colorBackScheme = Color.Empty;
		private Color colorBackSchemeGradient = Color.Empty;
		/// <summary>
		/// Visual style last passed to SetColorScheme.
		/// </summary>
		internal VisualStyle vStyle = VisualStyle.Standard;

		/// <summary>
		/// Resolves the control through the owner and gives null when the style has no owner.
		/// </summary>
		internal TimeLine TimeLineControl
		{
			get 
			{
				if (this.owner == null)
					return null;
			
				return this.owner.TimeLine;
			}	

		}

		/// <summary>
		/// Resets the style.
		/// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			// Returns every setting to its unset marker. predefinedStyle and owner are kept, so
			// the element keeps its kind and its control.
			backColor = Color.Empty;
			this.font = null;
			this.fontBold = TriState.Empty;
			this.fontItalic = TriState.Empty;
			this.fontStrikeOut = TriState.Empty;
			this.fontUnderline = TriState.Empty;
			this.foreColor = Color.Empty;
			this.sizeRatio = 1f;
			this.blend = -1f;
			this.blendGradient = -1f;
			this.backColorGradient = Color.Empty;
			this.backgroundGradientMode = BackgroundGradientMode.Empty;
			this.backColorAlphaMode = AlphaMode.Empty;
			this.alpha = -1;
			this.foreColorAlphaMode = AlphaMode.Empty;
			this.backgroundImage = null;
			this.backgroundImageDrawMode = BackgroundImageDrawMode.Empty;

			// Scheme colours are rebuilt for VisualStyle.Default from the system colours, since
			// neither a scheme nor a renderer is passed.
			this.SetColorScheme(VisualStyle.Default, null, null);

			// The repaint fires on every Reset, even when no setting actually changed.
			OnStyleChanged();
		}

		/// <summary>
		/// Indicates whether any property settings for the TimeLineFormatStyle requires serialization.
		/// </summary>
		/// <returns>True if any property settings for the TimeLineFormatStyle requires serialization; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			// Unlike the layout Serialize, this also counts an explicit font and a size ratio
			// other than 1. A scaled style therefore counts as set even though sizeRatio is not
			// written to layouts. PredefinedStyle is not considered.
			if (!this.backColor.IsEmpty)
				return true;
			if (this.font != null)
				return true;
			if (this.fontBold != TriState.Empty)
				return true;
			if (this.fontItalic != TriState.Empty)
				return true;
			if (this.fontStrikeOut != TriState.Empty)
				return true;
			if (this.fontUnderline != TriState.Empty)
				return true;
			if (!this.foreColor.IsEmpty)
				return true;
			if (this.sizeRatio != 1f)
				return true;
			if (this.blend != -1)
				return true;
			if (this.blendGradient != -1)
				return true;
			if (this.backColorGradient != System.Drawing.Color.Empty)
				return true;
			if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
				return true;
			if (this.backColorAlphaMode != AlphaMode.Empty)
				return true;
			if (this.alpha != -1)
				return true;
			if (this.foreColorAlphaMode != AlphaMode.Empty)
				return true;
			if (this.backgroundImage != null)
				return true;
			if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
				return true;
			return false;
		}

		internal bool IsDefaultColor
		{
			get
			{
				// A predefined style owned directly by the TimeLine control is never treated as
				// default, whatever its settings. Any other style is default exactly when
				// UseGroupStyle finds nothing set.
				return (this.predefinedStyle != 0 && (object)this.owner is TimeLine) ? false : UseGroupStyle();
			}
		}
	
		/// <summary>
		/// Looks only at the four font flags. It gives true when none of them is set, regardless of
		/// colours, font object or image.
		/// </summary>
		internal bool UseGroupColor()
		{
			if (this.fontBold != TriState.Empty)
				return false;
			if (this.fontItalic != TriState.Empty)
				return false;
			if (this.fontUnderline != TriState.Empty)
				return false;
			if (this.fontStrikeOut != TriState.Empty)
				return false;
			return true;
		}
		/// <summary>
		/// Gives true when no explicit setting is present. The font object and sizeRatio are not
		/// checked, so a style that only holds a font still reports true. ApplyStyle uses this to
		/// skip default styles that carry nothing.
		/// </summary>
		internal bool UseGroupStyle()
		{
			if (!this.backColor.IsEmpty)
				return false;
			if (this.fontBold != TriState.Empty)
				return false;
			if (this.fontItalic != TriState.Empty)
				return false;
			if (this.fontUnderline != TriState.Empty)
				return false;
			if (this.fontStrikeOut != TriState.Empty)
				return false;
			if (!this.foreColor.IsEmpty)
				return false;
			if (blend != -1f)
				return false;
			if (blendGradient != -1f)
				return false;
			if (backColorGradient != System.Drawing.Color.Empty)
				return false;
			if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
				return false;
			if (backgroundImage != null)
				return false;
			if (backgroundImageDrawMode != BackgroundImageDrawMode.Empty)
				return false;
			if (backColorAlphaMode != AlphaMode.Empty)
				return false;
			if (foreColorAlphaMode != AlphaMode.Empty)
				return false;
			if (alpha != -1)
				return false;
			return true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineFormatStyle"/> class.
		/// </summary>
		/// <param name="baseStyle">The style whose settings are copied.</param>
		public TimeLineFormatStyle(TimeLineFormatStyle baseStyle)
		{
			// Makes a copy that raises no repaint. The colour getters are used, so scheme colours
			// of baseStyle become explicit colours of the copy, while the copy's own scheme fields
			// stay at their initial values. For example, a Selected style with an empty backColor
			// hands its scheme back colour to the copy as an explicit backColor.
			this.predefinedStyle = PredefinedStyle.None;
			this.backColor = baseStyle.BackColor;
			// With a font present, the copy gets its own clone and empty flags, so the cloned
			// font's own style is what the copy draws with. Without a font, the flags are copied
			// so that GetFont can apply them later.
			if (baseStyle.font != null)
			{
				this.font = (Font)baseStyle.font.Clone();
				this.fontBold = this.fontItalic = this.fontStrikeOut = this.fontUnderline = TriState.Empty;
			}
			else
			{
				this.font = null;
				this.fontBold = baseStyle.fontBold;
				this.fontItalic = baseStyle.fontItalic;
				this.fontStrikeOut = baseStyle.fontStrikeOut;
				this.fontUnderline = baseStyle.fontUnderline;
			}
			this.foreColor = baseStyle.ForeColor;
			this.sizeRatio = baseStyle.sizeRatio;
			this.blend = baseStyle.blend;
			this.blendGradient = baseStyle.blendGradient;
			this.backColorGradient = baseStyle.BackColorGradient;
			this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
			// The owner is shared so that the copy still reaches the control's blend and alpha
			// defaults, while the cleared flag below keeps it from repainting.
			this.owner = baseStyle.owner;
			this.shouldFireStyleChanged = false;
			this.backColorAlphaMode = baseStyle.backColorAlphaMode;
			this.alpha = baseStyle.alpha;
			this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;
			this.backgroundImage = baseStyle.backgroundImage;
			this.backgroundImageDrawMode = baseStyle.backgroundImageDrawMode;
			this.alpha = baseStyle.alpha;
			this.backColorAlphaMode = baseStyle.backColorAlphaMode;
			this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;
		}

        // A copy of baseStyle whose empty font and colours are filled with the given defaults.
        internal TimeLineFormatStyle(TimeLineFormatStyle baseStyle, Font defaultFont, Color defaultForeColor, Color defaultBackColor) : this(baseStyle)
        {
            // The default font is cloned so that this style can dispose its font independently.
            // The copy already took baseStyle's scheme colours, so the default colours apply only
            // where baseStyle had neither an explicit nor a scheme colour.
            if (this.font == null && defaultFont != null)
                this.font = (Font)defaultFont.Clone();
            if (this.foreColor.IsEmpty)
                this.foreColor = defaultForeColor;
            if (this.backColor.IsEmpty)
                this.backColor = defaultBackColor;
        }

        // A copy of baseStyle with the colours of a visual style.
        internal TimeLineFormatStyle(TimeLineFormatStyle baseStyle, VisualStyle visualStyle, JanusColorScheme scheme, Office2007ControlRenderer renderer) : this(baseStyle)
        {
            // Only the scheme fields change here. Explicit colours taken from baseStyle still win
            // in the getters.
            this.SetColorScheme(visualStyle, scheme, renderer);
        }

        // Gives the style the colours of a visual style; the Office styles take theirs from the renderer.
        internal void ChangeVisualStyle(VisualStyle visualStyle, JanusColorScheme scheme, Office2007ControlRenderer renderer)
        {
            // Only scheme fields change, so explicit colours keep priority, and no repaint is
            // raised by this call.
            this.SetColorScheme(visualStyle, scheme, renderer);
        }

        /// <summary>
        /// Copies baseStyle the same way as the copy constructor, then gives each still-unset alpha
        /// setting its default. For example, a base alpha of -1 with defaultAlphaLevel 200 gives
        /// 200, while an explicit 100 stays 100. Passing -1 and AlphaMode.Empty, as GetStyle and
        /// ApplyStyle do, leaves those settings unset.
        /// </summary>
        internal TimeLineFormatStyle(TimeLineFormatStyle baseStyle, int defaultAlphaLevel, AlphaMode defaultBackColorAlphaMode, AlphaMode  defaultForeColorAlphaMode)
        {
			this.predefinedStyle = PredefinedStyle.None;
			this.backColor = baseStyle.BackColor;
			if (baseStyle.font != null)
			{
				this.font = (Font)baseStyle.font.Clone();
				this.fontBold = this.fontItalic = this.fontStrikeOut = this.fontUnderline = TriState.Empty;
			}
			else
			{
				this.font = null;
				this.fontBold = baseStyle.fontBold;
				this.fontItalic = baseStyle.fontItalic;
				this.fontStrikeOut = baseStyle.fontStrikeOut;
				this.fontUnderline = baseStyle.fontUnderline;
			}
			this.foreColor = baseStyle.ForeColor;
			this.sizeRatio = baseStyle.sizeRatio;
			this.blend = baseStyle.blend;
			this.blendGradient = baseStyle.blendGradient;
			this.backColorGradient = baseStyle.BackColorGradient;
			this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
			this.owner = baseStyle.owner;
			this.shouldFireStyleChanged = false;
			this.backColorAlphaMode = baseStyle.backColorAlphaMode;
			this.alpha = baseStyle.alpha;
			this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;
			this.backgroundImage = baseStyle.backgroundImage;
			this.backgroundImageDrawMode = baseStyle.backgroundImageDrawMode;

			if (this.alpha == -1 )
				this.alpha = defaultAlphaLevel;

			if (this.backColorAlphaMode == AlphaMode.Empty)
				this.backColorAlphaMode = defaultBackColorAlphaMode;

			if (foreColorAlphaMode == AlphaMode.Empty)
				this.foreColorAlphaMode = defaultForeColorAlphaMode;
        }

		/// <summary>
		/// Copies through the public getters. Alpha and the mode getters return the raw values, but
		/// BackColor, ForeColor, BackColorGradient and BackgroundGradientMode return scheme
		/// fallbacks, which become explicit in the clone. The clone has no owner, so its setters
		/// repaint nothing, and the font is cloned so that each style can dispose its own.
		/// </summary>
		internal TimeLineFormatStyle Clone()
		{
			TimeLineFormatStyle style = new TimeLineFormatStyle();

			style.predefinedStyle = PredefinedStyle.None;
			style.alpha = this.Alpha;
			style.backColorAlphaMode = this.BackColorAlphaMode;
			style.foreColorAlphaMode = this.ForeColorAlphaMode;
			style.backColor = this.BackColor;
			if (this.font != null)
			{
                style.font = (Font)this.font.Clone();
                style.fontBold = style.fontItalic = style.fontStrikeOut = style.fontUnderline = TriState.Empty;
			}
			else
			{
                style.fontBold = this.fontBold;
                style.fontItalic = this.fontItalic;
                style.fontStrikeOut = this.fontStrikeOut;
                style.fontUnderline = this.fontUnderline;
			}
			style.foreColor = this.ForeColor;
            style.sizeRatio = sizeRatio;
            style.blend = this.blend;
            style.blendGradient = this.blendGradient;
            style.backColorGradient = this.BackColorGradient;
            style.backgroundGradientMode = this.BackgroundGradientMode;
            style.backgroundImage = this.BackgroundImage;
            style.backgroundImageDrawMode = this.BackgroundImageDrawMode;

			return style;
		}
       
        /// <summary>
        /// Copies baseStyle without alpha defaults and then fixes blend and blendGradient to their
        /// resolved values, so -1 becomes the control's DefaultBlend, or 0 without a control. For
        /// example, a blend of -1 with DefaultBlend 0.3 gives a copy whose blend is 0.3.
        /// </summary>
        internal static TimeLineFormatStyle GetStyle(TimeLineFormatStyle baseStyle,JNSAA group)
        {
            TimeLineFormatStyle style = new TimeLineFormatStyle(baseStyle, -1, AlphaMode.Empty, AlphaMode.Empty);

            style.blend = baseStyle.GetBlend();
			style.blendGradient = baseStyle.GetBlendGradient();

            return style;
        }

		internal float GetSizeRatio()
		{
			return this.sizeRatio;
		}

		/// <summary>
		/// Accepts 0 through 2 inclusive, and an existing font is rescaled at once. FontResize
		/// multiplies the font's current size. A 10pt font with ratio 1.5 becomes 15pt, and a
		/// second call with 1.5 makes it 22.5pt.
		/// </summary>
		internal void SetSizeRatio(float value)
		{
			if (value < 0f || value > 2)
				throw new ArgumentOutOfRangeException();
			this.sizeRatio = value;

			if (this.font != null)
                FontResize(this.font);
		}

		/// <summary>
		/// Returns this unchanged when there is no default style, or when the default style is a
		/// non-predefined style with nothing set. Otherwise it makes a copy of this style that
		/// raises no repaint, and each set value of defaultStyle overrides it, so defaultStyle wins
		/// wherever both are set. For example, ForeColor Red here and Blue in defaultStyle gives
		/// Blue, while an empty ForeColor in defaultStyle keeps Red.
		/// </summary>
		internal TimeLineFormatStyle ApplyStyle(TimeLineFormatStyle defaultStyle)
		{
			if (defaultStyle == null ||
				defaultStyle.PredefinedStyle == PredefinedStyle.None && defaultStyle.UseGroupStyle())
				return this;

			TimeLineFormatStyle newStyle = new TimeLineFormatStyle(this, -1, AlphaMode.Empty, AlphaMode.Empty);

			if (defaultStyle.sizeRatio != 1)
				newStyle.sizeRatio = defaultStyle.sizeRatio;

			// The BackColor getter includes defaultStyle's scheme colour. A predefined default
			// style with a scheme back colour therefore overrides even an explicit back colour of
			// this style.
			Color backColor = defaultStyle.BackColor;
			if (!backColor.IsEmpty)
				newStyle.backColor = defaultStyle.BackColor;

			if (!defaultStyle.ForeColor.IsEmpty)
				newStyle.foreColor = defaultStyle.ForeColor;
			
			if (defaultStyle.blend != -1f)
				newStyle.blend = defaultStyle.blend;

			if (defaultStyle.blendGradient != -1)
				newStyle.blendGradient = defaultStyle.blendGradient;

            if (defaultStyle.BackColorGradient != Color.Empty)
                newStyle.backColorGradient = defaultStyle.BackColorGradient;
            if (defaultStyle.BackgroundGradientMode != BackgroundGradientMode.Empty)
                newStyle.backgroundGradientMode = defaultStyle.BackgroundGradientMode;
			if (defaultStyle.alpha != -1)
				newStyle.alpha = defaultStyle.alpha;
			if (defaultStyle.backColorAlphaMode != AlphaMode.Empty)
				newStyle.backColorAlphaMode = defaultStyle.backColorAlphaMode;
			if (defaultStyle.foreColorAlphaMode != AlphaMode.Empty)
				newStyle.foreColorAlphaMode = defaultStyle.foreColorAlphaMode;
			if (defaultStyle.backgroundImage != null)
				newStyle.backgroundImage = defaultStyle.backgroundImage;
			if (defaultStyle.backgroundImageDrawMode  != BackgroundImageDrawMode.Empty)
				newStyle.backgroundImageDrawMode = defaultStyle.backgroundImageDrawMode;

			// A font on the default style is taken as the same instance, not cloned, and its flags
			// are not applied. Otherwise only the set flags override, and when the copy holds a
			// font, FontChanged rebuilds it with the merged flags.
			if (defaultStyle.font != null)
				newStyle.font = defaultStyle.font;
			else
			{
				if (defaultStyle.fontBold != TriState.Empty)
					newStyle.fontBold = defaultStyle.fontBold;
				if (defaultStyle.fontItalic != TriState.Empty)
					newStyle.fontItalic = defaultStyle.fontItalic;
				
				if (defaultStyle.fontStrikeOut != TriState.Empty)
					newStyle.fontStrikeOut = defaultStyle.fontStrikeOut;
				if (defaultStyle.fontUnderline != TriState.Empty)
					newStyle.fontUnderline = defaultStyle.fontUnderline;
				if (newStyle.font != null)
					newStyle.FontChanged();
			}
		
			return newStyle;
		}

		#region Color Property
		/// <summary>
		/// Specifies the background color.
		/// </summary>
		[Description("The background color of this TimeLineFormatStyle.")]		
		public System.Drawing.Color BackColor
		{
			// Returns the scheme colour chosen by SetColorScheme while no explicit colour is set;
			// that scheme colour can itself be Empty.
			get 
			{
				// check if the back color is the default value
				if (this.backColor.IsEmpty)
					return colorBackScheme;
				return this.backColor; 
			}
			// Assigning Color.Empty hands the property back to the scheme colour.
			set
			{
				if (value != this.backColor)
				{
					this.backColor = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the background color used in a linear gradient pathern.
		/// </summary>
		[Description("Specifies the background color used in a linear gradient pathern.")]
		public System.Drawing.Color BackColorGradient
		{
			get 
			{
				// check if the Color is the default value
				if (this.backColorGradient.IsEmpty)
					return colorBackSchemeGradient;
				return this.backColorGradient;
			}
			set 
			{
				if (value != this.backColorGradient)
				{
					this.backColorGradient = value;
					OnStyleChanged();
				}
			}
		}
        /// <summary>
        /// Resets the <see cref="BackColorGradient"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColorGradient()
		{
			// Goes through the property so that a real change repaints the control.
			this.BackColorGradient = System.Drawing.Color.Empty;
		}

        /// <summary>
        /// Determines whether the <see cref="BackColorGradient"/> property should be serialized by the System.ComponentModel.Design.Serialization.CodeDomSerializer.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorGradient()
        {
            // Checks the raw field, so a scheme colour never makes the designer write a value.
            return !this.backColorGradient.IsEmpty;
        }

        [Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
        {
            // Returns the scheme mode while no explicit mode is set, so UsingGradient can be true
            // for a style nobody configured.
            get
            {
                if (this.backgroundGradientMode == BackgroundGradientMode.Empty)
                    return colorBackSchemeGradientMode;
                return this.backgroundGradientMode;
            }
            set
            {
                if (this.backgroundGradientMode != value)
                {
                    this.backgroundGradientMode = value;
                    OnStyleChanged();
                }
            }


        }

        /// <summary>
        /// Determines whether the <see cref="BackgroundGradientMode"/> property should be serialized by the System.ComponentModel.Design.Serialization.CodeDomSerializer.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundGradientMode()
        {
            // Checks the raw field, so a gradient mode that comes only from the scheme is not
            // serialized.
            return this.backgroundGradientMode.Equals(BackgroundGradientMode.Empty) == false;
        }
        /// <summary>
        /// Resets the <see cref="BackgroundGradientMode"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundGradientMode()
        {
            this.BackgroundGradientMode = BackgroundGradientMode.Empty;
        }


        
        /// <summary>
        /// Resets the <see cref="BackColor"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Determines whether the <see cref="BackColor"/> property should be serialized by the System.ComponentModel.Design.Serialization.CodeDomSerializer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Checks the raw field rather than the getter, so scheme back colours are not written.
            return !this.backColor.IsEmpty;
        }
        /// <summary>
		/// Gets or sets the foreground color of the item.
        /// </summary>
		[Description("Specifies the foreground color of the TimeLineFormatStyle.")]
        public System.Drawing.Color ForeColor
		{
			// Returns the scheme text colour while no explicit colour is set; that scheme colour
			// can itself be Empty.
			get 
			{
				// check if the color is the default value
				if (this.foreColor.IsEmpty)
					return colorTextScheme;
				return this.foreColor;
			}
			set 
			{
				if (value != this.foreColor)
				{
					this.foreColor = value;
					OnStyleChanged();
				}
			}
		}

        /// <summary>
        /// Resets the <see cref="ForeColor"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor()
        {
            this.ForeColor = System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Determines whether the <see cref="ForeColor"/> property should be serialized by the System.ComponentModel.Design.Serialization.CodeDomSerializer.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            // Checks the raw field rather than the getter, so scheme text colours are not written.
            return !this.foreColor.IsEmpty;
        }
		#endregion

		#region Font Property

		/// <summary>
		/// Stores the font as given, without applying the flags or sizeRatio. The style can later
		/// dispose it in FontChanged or DisposeStyleCachedData.
		/// </summary>
		internal Font Font
		{
			get { return this.font; }
			set
			{
				if (value != this.font)
				{
					this.font = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Builds a scaled copy with the same family and style. For example, a 10pt font with ratio
		/// 1.5 gives 15pt, while ratio 1 takes the font as is.
		/// </summary>
		private void FontResize(System.Drawing.Font font)
		{
			if (this.sizeRatio == 1)
			{
				this.font = font;
				return;
			}
			this.font = new Font(font.FontFamily, font.Size * this.sizeRatio, font.Style);
		}

		/// <summary>
		/// A cached font always wins, so after the first call the fontDefault argument is ignored
		/// until DisposeStyleCachedData or Reset clears the font. With no flags and ratio 1, the
		/// default font is returned uncached. Otherwise a clone is rebuilt with the flags and
		/// scaled, and then kept.
		/// </summary>
		internal Font GetFont(Font fontDefault)
		{
			if (this.font != null)
				return this.font;
			if (this.fontBold == TriState.Empty &&
				this.fontItalic == TriState.Empty &&
				this.fontStrikeOut == TriState.Empty &&
				this.fontUnderline == TriState.Empty
				)
			{
				// only sizes changed.
				if (this.sizeRatio == 1)
					return fontDefault;
				// Only the size differs here. For example, an 8pt default with ratio 1.25 gives a
				// cached 10pt font.
				this.font = (Font)fontDefault.Clone();
				FontChanged();
				FontResize(this.font);
				return this.font;
			}
			// Flags are applied first and the size second. A 9pt regular default with fontBold
			// True and ratio 2 gives an 18pt bold font.
			this.font = (Font)fontDefault.Clone();
			FontChanged();
			FontResize(this.font);
			return this.font;
		}

		/// <summary>
		/// Rebuilds the held font from its name and point size. Each Empty flag keeps the font's
		/// current style, and False or True overrides it. For example, a 9pt bold font with
		/// fontBold False and fontItalic True becomes 9pt italic.
		/// </summary>
		internal void FontChanged()
		{
			if (this.font != null)
			{
				string fontName = this.font.Name;
				float fontSize = this.font.SizeInPoints;
				bool isBold, isItalic, isStrikeOut, isUnderline;
				FontStyle fontStyle = FontStyle.Regular;

				if (this.fontBold == TriState.Empty)
					isBold = this.font.Bold;
				else if (this.fontBold == TriState.False)
					isBold = false;
				else
					isBold = true;

				if (this.fontItalic == TriState.Empty)
					isItalic = this.font.Italic;
				else if (this.fontItalic == TriState.False)
					isItalic = false;
				else
					isItalic = true;

				if (this.fontStrikeOut == TriState.Empty)
					isStrikeOut = this.font.Strikeout;
				else if (this.fontStrikeOut == TriState.False)
					isStrikeOut = false;
				else
					isStrikeOut = true;

				if (this.fontUnderline == TriState.Empty)
					isUnderline = this.font.Underline;
				else if (this.fontUnderline == TriState.False)
					isUnderline = false;
				else
					isUnderline = true;

				if (isBold)
					fontStyle |= FontStyle.Bold;
				if (isItalic)
					fontStyle |= FontStyle.Italic;
				if (isStrikeOut)
					fontStyle |= FontStyle.Strikeout;
				if (isUnderline)
					fontStyle |= FontStyle.Underline;

				// The old font is disposed before it is replaced, because the style owns its font.
				// Another holder of the same Font object would be left with a disposed font.
				this.font.Dispose();
				this.font = null;
				this.font = new Font(fontName, fontSize, fontStyle);
			}
		}

        /// <summary>
        /// Specifies whether the Font is bold.
        /// </summary>
		[Description("Indicates whether the Font object used is bold.")]		
		[DefaultValue(TriState.Empty)]
        public TriState FontBold 
		{
			get { return this.fontBold; }
			set
			{
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.fontBold)
				{
					this.fontBold = value;
					// With a font held, the font is rebuilt at once with the new flag. Without
					// one, the flag waits until GetFont clones a default font.
					if (this.font != null)
						FontChanged();					
					OnStyleChanged();
				}
			}
		}
        /// <summary>
        /// Specifies whether the Font is italic.
        /// </summary>
        [DefaultValue(TriState.Empty)]
		[Description("Indicates whether the Font object used is italic.")]
        public TriState FontItalic 
		{
			get { return this.fontItalic; }
			set
			{
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.fontItalic)
				{
					this.fontItalic = value;
					// Same as FontBold: an existing font is rebuilt immediately, otherwise GetFont
					// applies the flag later.
					if (this.font != null)
						FontChanged();
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Builds the background brush. Empty alpha mode counts as Opaque, and Transparent returns
		/// null, so callers must handle a missing brush. UseAlpha puts the same alpha on both
		/// gradient ends, with -1 read as 255. The gradient mode chooses the angle of the
		/// LinearGradientBrush; any other mode, such as Solid or Empty, gives a solid brush of the
		/// first colour.
		/// </summary>
		private System.Drawing.Brush GetBrushBackColorAlpha(Color color, Color colorGradient, Rectangle rectangle, BackgroundGradientMode mode, int alpha, AlphaMode alphaMode)
		{

            if (alphaMode == AlphaMode.Empty)
                alphaMode = AlphaMode.Opaque;

            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                        alpha = 255;
                    color = Color.FromArgb(alpha, color);
                    colorGradient = Color.FromArgb(alpha, colorGradient);
                    break;
            }


            switch (mode)
			{
				case BackgroundGradientMode.Horizontal:
					return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, colorGradient, 0f);
				case BackgroundGradientMode.Vertical:
					return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, colorGradient, 90);
				case BackgroundGradientMode.Diagonal:
					return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, colorGradient, 45);
				case BackgroundGradientMode.DiagonalBackwards:
					return new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color, colorGradient, 225);
				default:
					return new System.Drawing.SolidBrush(color);
			}
		}

        /// <summary>
        /// Returns null for an empty colour or Transparent mode. UseAlpha with alpha 128 on red
        /// gives a brush colour of (128, 255, 0, 0), and an unset alpha gives 255.
        /// </summary>
        private System.Drawing.Brush GetBrushAlpha(Color color, int alpha, AlphaMode alphaMode)
        {
            if (color == Color.Empty)
                return null;
            if (alphaMode == AlphaMode.Empty)
                alphaMode = AlphaMode.Opaque;
            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                        alpha = 255;
                    return new System.Drawing.SolidBrush(Color.FromArgb(alpha, color));
                default:
                    return new System.Drawing.SolidBrush(color);
            }
        }
        /// <summary>
        /// Specifies whether the font is underlined. 
        /// </summary>
        [Description("Specifies whether the Font object used is underlined.")]
        [DefaultValue(TriState.Empty)]
        public TriState FontUnderline
		{
			get { return this.fontUnderline; }
			set
			{
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.fontUnderline)
				{
					this.fontUnderline = value;
					// Same as FontBold: an existing font is rebuilt immediately, otherwise GetFont
					// applies the flag later.
					if (this.font != null)
						FontChanged();
					OnStyleChanged();
				}
			}
		}

        /// <summary>
        /// Specifies whether the font has a horizontal line through it. 
        /// </summary>
		[DefaultValue(TriState.Empty)]
		[Description("Specifies whether the Font object used has a horizontal line through the font.")]
		public TriState FontStrikeout
		{
			get { return this.fontStrikeOut; }
			set
			{
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.fontStrikeOut)
				{
					this.fontStrikeOut = value;
					// Same as FontBold: an existing font is rebuilt immediately, otherwise GetFont
					// applies the flag later.
					if (this.font != null)
						FontChanged();
					OnStyleChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// Repaints the owner TimeLine control after the style has changed.
		/// </summary>
		internal void OnStyleChanged()
		{
			// Styles made by the copying constructors never repaint, and styles without an owner
			// or control do nothing.
			if (this.shouldFireStyleChanged && this.TimeLineControl != null)
				this.TimeLineControl.Invalidate();
		}


		/// <summary>
		/// After this, GetBackBrush, GetForeBrush and GetFont rebuild from the current settings. A
		/// font assigned through Font is dropped as well, so GetFont rebuilds it from its default
		/// argument.
		/// </summary>
		internal void DisposeStyleCachedData()
		{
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
			if (this.font != null)
			{
				this.font.Dispose();
				this.font = null;
			}
		}
      

		internal bool UsingGradient
		{
			get
			{
                // Uses the resolved mode, so a scheme gradient also counts; for example, an
                // Office2003 Header style gets Vertical.
                return BackgroundGradientMode != BackgroundGradientMode.Empty &&
                    BackgroundGradientMode != BackgroundGradientMode.Solid;
			}
		}
      

		/// <summary>
		/// Resolves the text colour: explicit colour, then scheme colour, then defaultForeColor.
		/// Transparent mode gives Color.Empty, and UseAlpha applies alpha, reading -1 as 255. Empty
		/// mode is returned as the plain colour.
		/// </summary>
		internal System.Drawing.Color GetForeColor(System.Drawing.Color defaultForeColor)
		{

			// first up all check if this Cell has its own ForeColor
			System.Drawing.Color clr = this.ForeColor;
			if (clr == Color.Empty)
				clr = defaultForeColor;
			if (ForeColorAlphaMode == AlphaMode.Transparent)
				return Color.Empty;
			if (ForeColorAlphaMode == AlphaMode.UseAlpha)
			{
				int foreAlpha = this.alpha == -1 ? 255 : this.alpha;
				return Color.FromArgb(foreAlpha, clr);
			}
			return clr;
		}

		// returns a brush with the desired background color used when erasing item. Used as a member here
		// in order to be easier to have double-buffering.
		internal System.Drawing.Brush GetBackBrush(Rectangle r)
		{
			// A solid brush is cached and reused whatever rectangle is passed later. A gradient
			// brush depends on the rectangle, so it is rebuilt on every call and the previous one
			// is disposed.
			if (this.backBrush == null || this.UsingGradient)
			{
				if (this.backBrush != null)
				{
					this.backBrush.Dispose();
					this.backBrush = null;
				}

				if (this.UsingGradient)
				{
					// Grows the rectangle one pixel up and to the left; for example (10, 20, 100,
					// 30) becomes (9, 19, 101, 31). LinearGradientBrush cannot be built on an
					// empty rectangle, so a non-positive size leaves the brush null.
					r.X -= 1;
					r.Width += 1;
					r.Y -= 1;
					r.Height += 1;
					if (r.Width > 0 && r.Height > 0)
						this.backBrush = GetBrushBackColorAlpha(GetBackColor(DefaultBackColor, this.BackColor, GetBlend()), GetBackColor(DefaultBackColor, this.BackColorGradient, GetBlendGradient()), r, this.BackgroundGradientMode, this.alpha, this.backColorAlphaMode);
				}
				else
				{
					// The control's blend colour is mixed in only for a non-zero blend and a back
					// colour. Otherwise the back colour is used as is, and an empty one yields a
					// null brush.
					if (GetBlend() != 0 && !this.BackColor.IsEmpty)
						this.backBrush = GetBrushAlpha(GetBackColor(DefaultBackColor, this.BackColor, GetBlend()), this.alpha, this.backColorAlphaMode);

					else
						this.backBrush = GetBrushAlpha(this.BackColor, this.alpha, this.backColorAlphaMode);
				}
			}
			return this.backBrush;
		}

		/// <summary>
		/// Mixes each channel linearly and truncates the result. White as defaultBackColor, (0, 0,
		/// 255) as color and blend 0.25 give (63, 63, 255). Either colour being Empty returns the
		/// other unmixed, and the result is always opaque because alpha is applied later by the
		/// brush helpers.
		/// </summary>
		System.Drawing.Color GetBackColor(System.Drawing.Color defaultBackColor, System.Drawing.Color color, float blend)
        {
            if (defaultBackColor == System.Drawing.Color.Empty)
                return color;
            if (color == System.Drawing.Color.Empty)
                return defaultBackColor;
            int r = (int)(defaultBackColor.R * blend + color.R * (1f - blend));
            int g = (int)(defaultBackColor.G * blend + color.G * (1f - blend));
            int b = (int)(defaultBackColor.B * blend + color.B * (1f - blend));
            return System.Drawing.Color.FromArgb(r, g, b);
        }

		/// <summary>
		/// Resolves the back colour alpha. The mode falls back to the control's
		/// DefaultBackColorAlphaMode, then DefaultAlphaMode. Transparent gives 0, and UseAlpha
		/// gives alpha, or the control's DefaultAlpha when unset, or 255 without a control. Every
		/// other mode gives 255.
		/// </summary>
		internal int GetAlphaLevel()
		{
			AlphaMode mode = this.BackColorAlphaMode;
			if (mode == AlphaMode.Empty)
			{
				if (this.owner != null && this.TimeLineControl != null)
				{
					mode = this.TimeLineControl.DefaultBackColorAlphaMode;
					if (mode == AlphaMode.Empty)
						mode = this.TimeLineControl.DefaultAlphaMode;
				}
			}
			if (mode == AlphaMode.Transparent)
				return 0;
			else if (mode == AlphaMode.UseAlpha)
			{
				if (this.alpha == -1)
				{
					if (this.TimeLineControl != null)
						return this.TimeLineControl.DefaultAlpha;
					return 255;
				}
				return this.alpha;
			}
			return 255;
		}
		/// <summary>
		/// The brush is cached on first use, so defaultForeColor only matters on that call until
		/// DisposeStyleCachedData clears the cache.
		/// </summary>
		internal System.Drawing.Brush GetForeBrush(Color defaultForeColor)
		{
			// first up all check if this Cell has its own ForeColor
			System.Drawing.Color clr = this.ForeColor;
			if (clr == Color.Empty)
				clr = defaultForeColor;

			if (this.foreBrush == null) 
			{	
				this.foreBrush = this.GetBrushAlpha(clr, this.alpha, this.ForeColorAlphaMode);
			}
			return this.foreBrush;
		}

		internal PredefinedStyle PredefinedStyle
		{
			get { return this.predefinedStyle; }
		}

        /// <summary>
        /// Gets or sets the percent of the(BlendColor) to blend with the BackColor
		/// Resume this property allow to override the default style blending.
        /// </summary>
		[DefaultValue(-1f)]
		[Description("Indicates the percentage of the BlendColor to blend with the BackColor.")]
        public float Blend
        {
            get { return blend; }
            // Accepts 0 through 1, or exactly -1 to unset. For example, 0.5 is stored, 1.5 throws,
            // and -1 returns to the control's DefaultBlend.
            set
            {
                if (value < 0 || value > 1)
                    if (value != -1)
                        throw new ArgumentOutOfRangeException();

                if (value != blend)
                {
                    this.blend = value;
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the percent of the(BlendColor) to blend with the BackColorGradient
		/// Resume this property allow to override the default style blending.
        /// </summary>
		[DefaultValue(-1f)]
		[Description("Indicates the percentage of the BlendColor to blend with the BackColorGradient.")]
        public float BlendGradient
        {
            get { return blendGradient; }
            set
            {
                // Same range as Blend: 0 through 1, or -1 for unset.
                if (value < 0 || value > 1)
                    if (value != -1)
                        throw new ArgumentOutOfRangeException();

                if (value != blendGradient)
                {
                    this.blendGradient = value;
                    OnStyleChanged();
                }
            }
        }

		internal float GetBlend()
        {
            // Unset blend resolves to the control's DefaultBlend, or to 0 without a control, and 0
            // makes GetBackBrush skip blending.
            if (blend == -1)
			{
				if (this.owner != null && this.TimeLineControl != null)
					return this.TimeLineControl.DefaultBlend;
				return 0;
			}
            return blend;
        }

		internal float GetBlendGradient()
		{
			// Uses the same DefaultBlend fallback as GetBlend, so an unset gradient blend follows
			// the control-wide value.
			if (blendGradient == -1)
			{
				if (this.owner != null && this.TimeLineControl != null)
					return this.TimeLineControl.DefaultBlend;
				return 0;
			}
			return blendGradient;
		}

        internal Color DefaultBackColor
        {
            get
            {
                // Colour that GetBackBrush mixes into the back colours: the control's BlendColor,
                // or the system window colour without a control.
                if (this.TimeLineControl != null)
                    return TimeLineControl.BlendColor;
                return System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Recomputes only the scheme fallbacks for the current predefinedStyle. Base colours come
        /// from the scheme or from the system colours when it is null. Office2007 and Office2010
        /// take colours only from the renderer, and none at all without one. Other styles handle a
        /// few predefined kinds directly, and the rest receive back colours by visual style. No
        /// repaint is raised.
        /// </summary>
        internal void SetColorScheme(VisualStyle vStyle, JanusColorScheme scheme, Office2007ControlRenderer office2007Renderer)
        { 
            Color controlColor;
            Color windowColor;
            Color highlightColor;
            Color controlText;
            Color highlightText;
            Color grayText;

            if (scheme != null)
            {

                controlColor = scheme.ControlColor;
                windowColor = scheme.WindowColor;
                highlightColor = scheme.HighlightColor;
                controlText = scheme.ControlTextColor;
                highlightText = scheme.HighlightTextColor;
                grayText = scheme.GrayTextColor;

            }
            else
            {
                controlColor = SystemColors.Control;
                windowColor = SystemColors.Window;
                highlightColor = SystemColors.Highlight;
                controlText = SystemColors.ControlText;
                highlightText = SystemColors.HighlightText;
                grayText = SystemColors.GrayText;
            }

            // Cleared on every call, so a style whose branch sets nothing ends with no scheme text
            // colour, gradient colour or gradient mode.
            colorTextScheme = Color.Empty;
            colorBackSchemeGradient = Color.Empty;
            colorBackSchemeGradientMode = BackgroundGradientMode.Empty;
            this.vStyle = vStyle;

            if (vStyle == VisualStyle.Office2007 || vStyle == VisualStyle.Office2010)
            {
                // Office styles start from no scheme back colour. Only Selected and
                // SelectedInactive get one from the renderer, and Days takes nothing.
                colorBackScheme = Color.Empty;
                if (office2007Renderer != null)
                {
                    switch (predefinedStyle)
                    {
                        case PredefinedStyle.Days:
                            break;
                        case PredefinedStyle.Trailing:
                            this.colorTextScheme = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.LowerScale:
                            // Under Office2010, LowerScale keeps no scheme text colour.
                            if (vStyle != VisualStyle.Office2010)
                                this.colorTextScheme = office2007Renderer.ControlTextColor;
                            break;
                        case PredefinedStyle.UpperScale:
                            this.colorTextScheme = office2007Renderer.ControlTextColor;
                            break;
                        case PredefinedStyle.Selected:
                            colorBackScheme = office2007Renderer.SelectedBackColor;
                            colorTextScheme = office2007Renderer.SelectedForeColor;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            this.colorTextScheme = office2007Renderer.SelectedInactiveForeColor;
                            this.colorBackScheme = office2007Renderer.SelectedInactiveBackColor;
                            break;
                    }
                }                
                return;
            }
            else
            {
                // Colors for styles other than Office 2007 and Office 2010
                switch (predefinedStyle)
                {
                    // Trailing sets only its text colour and then continues to the back colour
                    // switches below, which leave it without a scheme back colour.
                    case PredefinedStyle.Trailing:
                        this.colorTextScheme = grayText;
                        break;
                    case PredefinedStyle.LowerScale:
                        this.colorBackScheme = windowColor;
                        return;
                    case PredefinedStyle.Selected:
                        // Selected gets a back colour from TimeLineHelper.MixColors of highlight
                        // and window colours with weight .5, a Solid mode and the highlight text
                        // colour.
                        colorBackScheme = TimeLineHelper.MixColors(highlightColor, windowColor, .5f);
                        colorBackSchemeGradientMode = BackgroundGradientMode.Solid;
                        this.colorTextScheme = highlightText;
                        return;
                    case PredefinedStyle.SelectedInactive:
                        colorBackScheme = controlColor;
                        colorBackSchemeGradientMode = BackgroundGradientMode.Solid;
                        this.colorTextScheme = controlText;
                        return;
                    case PredefinedStyle.Item:
                        this.colorBackScheme = windowColor;
                        return;
                    case PredefinedStyle.ItemBar:
                        this.colorBackScheme = Color.Blue;
                        return;
                    case PredefinedStyle.EstimatedItemBar:
                        this.colorBackScheme = Color.Yellow;
                        return;
                }
            }

			// Office2003 and VS2005 give group rows a horizontal gradient and headers and upper
			// scales a vertical one. Both run from the mixed control colour to the plain control
			// colour.
			if (vStyle == VisualStyle.Office2003 || vStyle == VisualStyle.VS2005)
			{
                switch (predefinedStyle)
                {
                    case PredefinedStyle.GroupRow:
		                colorBackScheme = TimeLineHelper.MixColors(controlColor, windowColor, .27f);
						colorBackSchemeGradient = controlColor;
						colorBackSchemeGradientMode = BackgroundGradientMode.Horizontal;
						break;
					case PredefinedStyle.RowHeader:
                    case PredefinedStyle.Header:
					case PredefinedStyle.UpperScale:
						colorBackScheme = TimeLineHelper.MixColors(controlColor, windowColor, .27f);
						colorBackSchemeGradient = controlColor;
						colorBackSchemeGradientMode = BackgroundGradientMode.Vertical;
						break;
					default:
						colorBackScheme = Color.Empty;
						break;
				}
				return;
			}
            // Other visual styles give header-like elements the plain control colour and every
            // other remaining kind no scheme back colour.
            switch (predefinedStyle)
			{
				case PredefinedStyle.RowHeader:
				case PredefinedStyle.GroupRow:
				case PredefinedStyle.Header:
				case PredefinedStyle.UpperScale:
                    colorBackScheme = controlColor;
					break;
				default:
					colorBackScheme = Color.Empty;
					break;

			}
		}
	}
}
