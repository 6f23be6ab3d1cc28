/*
 * Holds the appearance settings of one schedule element: back color, gradient color and mode, fore
 * color, font flags, blend fractions and alpha settings. Each setting has a sentinel that means
 * "unset": Color.Empty, TriState.Empty, AlphaMode.Empty or -1. When a color or gradient mode is
 * unset, its getter returns a default that SetUIManager computes from the predefined style and the
 * visual style. Override layers a parent style's set values onto a copy of this one. Brushes and
 * fonts are built on demand and cached until Clean disposes them. Setters tell the owner to
 * re-layout, except while construction has turned that off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Describes the visual appearance of a calendar element.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Localizable(true)]
	public class ScheduleFormatStyle : IJanusXmlLayoutsSupport
	{
		#region Serialization

		/// <summary>
		/// Designates the Key in a Layout for this object.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			// The layout key comes from the key field, which Deserialize reads from "Key" and
			// Serialize writes only when it is not the empty string.
			get { return key; }
		}

		/// <summary>
		/// The style is written as one element, not as a collection, so CollectionElementName has
		/// nothing to name.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Each property is read with its "unset" sentinel as the fallback, so a layout that
			// lacks a property leaves it unset and the getters fall back to the computed defaults.
			// Fields are assigned directly, so the setters' range checks and owner notification
			// are bypassed. Font and fontScale are not read.
			this.predefinedStyle = (PredefinedStyle)JanusLayoutReader.GetPropertyValue(info, "PredefinedStyle", typeof (PredefinedStyle), PredefinedStyle.None);
			this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof (Color), Color.Empty);
			this.bold = (TriState)JanusLayoutReader.GetPropertyValue(info, "Bold", typeof (TriState), TriState.Empty);
			this.italic = (TriState)JanusLayoutReader.GetPropertyValue(info, "Italic", typeof (TriState), TriState.Empty);
			this.strikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, "Strikeout", typeof (TriState), TriState.Empty);
			this.underline = (TriState)JanusLayoutReader.GetPropertyValue(info, "Underline", typeof (TriState), TriState.Empty);
			this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof (Color), Color.Empty);
			this.blend = (float)JanusLayoutReader.GetPropertyValue(info, "Blend", typeof (float), -1.0f);
			this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, "BlendGradient", typeof (float), -1.0f);
			this.backgroundGradient = (Color)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradient", typeof (Color), Color.Empty);
			this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradientMode", typeof (BackgroundGradientMode), BackgroundGradientMode.Empty);
			// Serialize compares key against the empty string, so this fallback keeps a missing
			// key from being written back.
			this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof (string), "");
			// The stored names differ from the field names: "BackColorAlphaMode" feeds
			// backgroundColorAlpha and "BackgroundAlpha" feeds alpha. These strings must stay
			// identical to the ones Serialize writes.
			this.backgroundColorAlpha = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorAlphaMode", typeof (AlphaMode), AlphaMode.Empty);
			this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, "BackgroundAlpha", typeof (int), -1);
			this.foregroundColorAlpha = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "ForeColorAlphaMode", typeof (AlphaMode), AlphaMode.Empty);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// A value is written only when it differs from its sentinel, so a style with nothing
			// set produces no entries. Font, fontScale and the computed defaults are never
			// written.
			if (!this.backColor.IsEmpty)
				info.AddValue("BackColor", this.backColor);
			if (this.bold != TriState.Empty)
				info.AddValue("Bold", this.bold);
			if (this.italic != TriState.Empty)
				info.AddValue("Italic", this.italic);
			if (this.strikeout != TriState.Empty)
				info.AddValue("Strikeout", this.strikeout);
			if (this.underline != TriState.Empty)
				info.AddValue("Underline", this.underline);
			if (!this.foreColor.IsEmpty)
				info.AddValue("ForeColor", this.foreColor);
			if (this.predefinedStyle != PredefinedStyle.None)
				info.AddValue("PredefinedStyle", this.predefinedStyle);
			// Blend values are compared to exactly -1, the sentinel the Blend setter accepts
			// alongside 0 to 1.
			if (this.blend != -1)
				info.AddValue("Blend", this.blend);
			if (this.blendGradient != -1)
				info.AddValue("BlendGradient", this.blendGradient);
			if (!this.backgroundGradient.IsEmpty)
				info.AddValue("BackgroundGradient", this.backgroundGradient);
			if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
				info.AddValue("BackgroundGradientMode", this.backgroundGradientMode);
			if (this.key != "")
				info.AddValue("Key", this.key);
			if (this.alpha != -1)
				info.AddValue("BackgroundAlpha", this.alpha);
			if (this.foregroundColorAlpha != AlphaMode.Empty)
				info.AddValue("ForeColorAlphaMode", this.foregroundColorAlpha);
			if (this.backgroundColorAlpha != AlphaMode.Empty)
				info.AddValue("BackColorAlphaMode", this.backgroundColorAlpha);
		}

		#endregion

		/// <summary>
		/// This is null when the style was made by the public constructor. When set, it receives
		/// layout invalidations and supplies the schedule-level fallbacks DefaultAlpha,
		/// DefaultBlend, BlendColor and the alpha modes.
		/// </summary>
		internal JNSF owner;
		/// <summary>
		/// Explicitly set values follow. Color.Empty or TriState.Empty means "not set" and makes
		/// the getters use the default* fields.
		/// </summary>
		private Color backColor;
		private Color backgroundGradient;
		private BackgroundGradientMode backgroundGradientMode;
		private Color foreColor;
		/// <summary>
		/// This is either a font assigned through Font, or one cached by UIManagerFontInfo,
		/// Override or the copy paths. ApplyBoldItalicEtc replaces it in place and disposes the old
		/// instance.
		/// </summary>
		private Font font;
		internal TriState bold;
		private TriState italic;
		private TriState underline;
		private TriState strikeout;

		/// <summary>
		/// These cached brushes are created by GetBackColorBrush and GetFontColorBrush, and Clean
		/// disposes them and sets them to null.
		/// </summary>
		private Brush backColorBrush;
		private Brush fontColorBrush;
		/// <summary>
		/// Selects which branch of SetUIManager fills the default colors. None leaves the default
		/// colors empty in every branch.
		/// </summary>
		private PredefinedStyle predefinedStyle;
		private BackgroundGradientMode defaultBackgroundGradientMode;
		/// <summary>
		/// The FontScale setter keeps this between 0 and 2. ApplyBoldItalicEtc compares it with
		/// fontScaleApplied to decide whether to resize the font.
		/// </summary>
		private float fontScale = 1;
		// Scale already included in the size of font.
		private float fontScaleApplied = 1;
		/// <summary>
		/// Used only as the layout identifier. The copy paths do not carry it over.
		/// </summary>
		private string key;
		internal string name = "";
		/// <summary>
		/// The constructors clear this flag around Reset so that building a style does not
		/// invalidate its owner.
		/// </summary>
		private bool invalidateOwnerOnAmbientChanges = true;

		/// <summary>
		/// SetUIManager fills these, and the BackColor, BackColorGradient, ForeColor and
		/// BackgroundGradientMode getters return them when the explicit value is empty.
		/// </summary>
		private Color defaultBackColor = Color.Empty;
		private Color defaultBackgroundGradient = Color.Empty;
		private Color defaultFontColor = Color.Empty;
		/// <summary>
		/// A value of -1 means unset. GetBlend then uses the owner's DefaultBlend, or 0 without an
		/// owner.
		/// </summary>
		private float blend = -1;
		private float blendGradient = -1;
		/// <summary>
		/// Valid values run from -1 to 255, where -1 is unset. Reset replaces the field's initial 0
		/// with -1.
		/// </summary>
		private int alpha;
		private AlphaMode backgroundColorAlpha;
		private AlphaMode foregroundColorAlpha;
		/// <summary>
		/// Records the last visual style passed to SetUIManager. It decides whether the Office2007
		/// color-scheme overload is used.
		/// </summary>
		internal VisualStyle visualStyle = VisualStyle.Standard;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleFormatStyle"/> class.
		/// </summary>
		public ScheduleFormatStyle() : this(PredefinedStyle.None)
		{
		}

		/// <summary>
		/// Reset clears every explicit value and computes defaults for VisualStyle.Default using
		/// system colors. Owner notification is off during Reset and on again afterwards.
		/// </summary>
		internal ScheduleFormatStyle(PredefinedStyle predefinedStyle)
		{
			this.predefinedStyle = predefinedStyle;
			this.invalidateOwnerOnAmbientChanges = false;
			Reset();
			this.invalidateOwnerOnAmbientChanges = true;
		}

		/// <summary>
		/// The owner is stored before Reset runs, but notification stays off, so the owner gets no
		/// invalidation call while its own style is being built.
		/// </summary>
		internal ScheduleFormatStyle(JNSF owner, PredefinedStyle predefinedStyle)
		{
			this.owner = owner;
			this.predefinedStyle = predefinedStyle;
			this.invalidateOwnerOnAmbientChanges = false;
			Reset();
			this.invalidateOwnerOnAmbientChanges = true;
		}

		/// <summary>
		/// Gets the <see cref="Schedule"/> instance associated with this <see cref="ScheduleFormatStyle" />.
		/// </summary>
		[Browsable(false)]
		public Schedule Schedule
		{
			// Returns null for a style without an owner.
			get { return owner == null ? null : owner.Schedule; }
		}

		/// <summary>
		/// Resets the <see cref="ScheduleFormatStyle"/> instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public void Reset()
		{
			// Every explicit appearance value goes back to its sentinel, while predefinedStyle and
			// key are kept. The font reference is dropped here without being disposed.
			this.backColor = Color.Empty;
			alpha = -1;
			backgroundColorAlpha = AlphaMode.Empty;
			foregroundColorAlpha = AlphaMode.Empty;
			font = null;
			bold = TriState.Empty;
			italic = TriState.Empty;
			strikeout = TriState.Empty;
			underline = TriState.Empty;
			this.foreColor = Color.Empty;
			fontScale = 1.0F;
            blend = -1;
			this.blendGradient = -1;
			this.backgroundGradient = Color.Empty;
            this.backgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Empty;
			// Defaults are recomputed for the current predefinedStyle, with a null scheme and so
			// with system colors. This also clears whatever defaults an earlier SetUIManager call
			// left.
			SetUIManager(VisualStyle.Default, null, Office2007ColorScheme.Default, Color.Empty, null);
			InvalidateFormatStyleLayout();
		}

		/// <summary>
		/// Gets a value indicating whether to serialize the <see cref="ScheduleFormatStyle" />.
		/// </summary>
		/// <returns>
		/// <c>true</c> if need to serialize the object; otherwise <c>false</c>.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public bool ShouldSerialize()
		{
			// Unlike the layout Serialize, this also counts an assigned font and a non-1
			// fontScale. It ignores predefinedStyle, key and the computed defaults.
			if (!this.backColor.IsEmpty)
				return true;
			if (this.font != null)
				return true;
			if (this.bold != TriState.Empty)
				return true;
			if (this.italic != TriState.Empty)
				return true;
			if (this.strikeout != TriState.Empty)
				return true;
			if (this.underline != TriState.Empty)
				return true;
			if (!this.foreColor.IsEmpty)
				return true;
			if (this.fontScale != 1)
				return true;
			if (this.blend != -1)
				return true;
			if (this.blendGradient != -1)
				return true;
			if (!this.backgroundGradient.IsEmpty)
				return true;
			if (this.backgroundGradientMode != Janus.Windows.Schedule.BackgroundGradientMode.Empty)
                return true;

			if (this.alpha != -1)
				return true;
			if (this.backgroundColorAlpha != AlphaMode.Empty)
				return true;
			if (this.foregroundColorAlpha != AlphaMode.Empty)
				return true;

			return false;
		}

		/// <summary>
		/// A predefined style whose owner is a Schedule never counts. Any other style counts only
		/// when none of its explicit appearance values is set.
		/// </summary>
		internal bool IsOwner
		{
			get
			{
				if (this.predefinedStyle != PredefinedStyle.None && this.owner is Schedule)
					return false;
				return this.IsEmptyExceptForUI;
			}
		}


		/// <summary>
		/// Checks only the explicit fields. The default* values from SetUIManager, the font and
		/// fontScale are not looked at, so a style that carries only a font still reports empty.
		/// </summary>
		internal bool IsEmptyExceptForUI
		{
			get
			{
				if (!this.backColor.IsEmpty)
					return false;
				if (this.bold != TriState.Empty)
					return false;
				if (this.italic != TriState.Empty)
					return false;
				if (this.strikeout != TriState.Empty)
					return false;
				if (this.underline != TriState.Empty)
					return false;
				if (!this.foreColor.IsEmpty)
					return false;
				if (this.blend != -1)
					return false;
				if (this.blendGradient != -1)
					return false;
				if (!this.backgroundGradient.IsEmpty)
					return false;
				if (this.backgroundGradientMode != Janus.Windows.Schedule.BackgroundGradientMode.Empty)
                    return false;

				if (this.alpha != -1)
					return false;
				if (this.backgroundColorAlpha != AlphaMode.Empty)
					return false;
				if (this.foregroundColorAlpha != AlphaMode.Empty)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleFormatStyle"/> class based 
		/// on another <see cref="ScheduleFormatStyle"/>.
		/// </summary>
		/// <param name="baseStyle">The base style used to create the copy.</param>
		public ScheduleFormatStyle(ScheduleFormatStyle baseStyle)
		{
			// The copy is not predefined, so its own default* fields stay at their initial values.
			// To keep the look, colors and gradient mode are copied through the getters, which
			// turns the base's defaults into explicit values. For example, if the base has an
			// empty backColor but a default of (255,244,188), the copy stores (255,244,188) as its
			// own backColor.
			this.predefinedStyle = PredefinedStyle.None;
			this.backColor = baseStyle.BackColor;
			// A font already carries its bold, italic and other styles, so the clone keeps the
			// font and clears the flags. Without a font, only the flags are copied.
			// fontScaleApplied is copied so that a later ApplyBoldItalicEtc rescales from the
			// right size.
			if (baseStyle.font != null)
			{
				this.font = (Font)baseStyle.font.Clone();
				this.fontScaleApplied = baseStyle.fontScaleApplied;
				this.bold = TriState.Empty;
				this.italic = TriState.Empty;
				this.strikeout = TriState.Empty;
				this.underline = TriState.Empty;
			}
			else
			{
				this.font = null;
				this.bold = baseStyle.bold;
				this.italic = baseStyle.italic;
				this.strikeout = baseStyle.strikeout;
				this.underline = baseStyle.underline;
			}
			this.foreColor = baseStyle.ForeColor;
			this.fontScale = baseStyle.fontScale;
			this.blend = baseStyle.blend;
			this.blendGradient = baseStyle.blendGradient;
			this.backgroundGradient = baseStyle.BackColorGradient;
			this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
			// The owner is shared, so GetBlend, BlendColor and GetBackgroundAlpha on the copy
			// still consult the same schedule-level values.
			this.owner = baseStyle.owner;
			this.alpha = baseStyle.alpha;
			this.backgroundColorAlpha = baseStyle.backgroundColorAlpha;
			this.foregroundColorAlpha = baseStyle.foregroundColorAlpha;
			// Unset alpha values are resolved from the base owner's schedule-level settings at
			// copy time. The copy therefore keeps these values even if the owner later changes.
			if (alpha == -1 && baseStyle.owner != null)
				alpha = baseStyle.owner.DefaultAlpha;
			if (backgroundColorAlpha == AlphaMode.Empty && baseStyle.owner != null)
				backgroundColorAlpha = baseStyle.owner.BackColorAlphaMode;
			if (foregroundColorAlpha == AlphaMode.Empty && baseStyle.owner != null)
				foregroundColorAlpha = baseStyle.owner.ForeColorAlphaMode;
			// Setters on a copy never notify the owner, even though it shares the owner reference.
			this.invalidateOwnerOnAmbientChanges = false;
		}

		/// <summary>
		/// Starts from the public constructor, so Reset has run and the copy has no owner. Colors
		/// are taken through the getters, so the source's defaults become explicit values. Unlike
		/// the copy constructor, unset alpha values are copied as they are and not resolved from an
		/// owner. Key is not copied.
		/// </summary>
		internal ScheduleFormatStyle CloneEx()
		{
			ScheduleFormatStyle style = new ScheduleFormatStyle();
			style.predefinedStyle = PredefinedStyle.None;
			style.backColor = this.BackColor;
			if (this.font != null)
			{
				style.font = (Font)this.font.Clone();
				style.fontScaleApplied = this.fontScaleApplied;
				style.bold = TriState.Empty;
				style.italic = TriState.Empty;
				style.strikeout = TriState.Empty;
				style.underline = TriState.Empty;
			}
			else
			{
				style.bold = this.bold;
				style.italic = this.italic;
				style.strikeout = this.strikeout;
				style.underline = this.underline;
			}
			style.alpha = this.alpha;
			style.backgroundColorAlpha = this.backgroundColorAlpha;
			style.foregroundColorAlpha = this.foregroundColorAlpha;
			style.foreColor = this.ForeColor;
			style.fontScale = this.fontScale;

			style.blend = this.blend;
			style.blendGradient = this.blendGradient;
			style.backgroundGradient = this.BackColorGradient;
			style.backgroundGradientMode = this.BackgroundGradientMode;
			return style;
		}

		/// <summary>
		/// The setter accepts 0 to 2 inclusive and throws outside that range. With a cached font,
		/// the font is rebuilt at the new scale. For example, a 10pt font with fontScaleApplied 1
		/// becomes 15pt when the scale is set to 1.5. No layout invalidation is raised.
		/// </summary>
		internal float FontScale
		{
			get
			{
				return this.fontScale;
			}

			set
			{
				if (value < 0 || value > 2)
					throw new ArgumentOutOfRangeException();
				this.fontScale = value;
				if (this.font != null)
					ApplyBoldItalicEtc();
			}
		}

		/// <summary>
		/// Returns a style in which every value the parent sets wins over this style's value. When
		/// the parent is null, or is neither predefined nor set in any way, the same instance is
		/// returned, not a copy.
		/// </summary>
		internal ScheduleFormatStyle Override(ScheduleFormatStyle parentStyle)
		{
			// Skip this parent completely if it doesn't do anything
			if (parentStyle == null || (parentStyle.predefinedStyle == PredefinedStyle.None && parentStyle.IsEmptyExceptForUI))
				return this;

			// The copy constructor turns this style's resolved defaults into explicit values. The
			// parent's values are then laid over them.
			ScheduleFormatStyle style = new ScheduleFormatStyle(this);
			// A parent scale of exactly 1 counts as unset and leaves this style's scale in place.
			if (parentStyle.fontScale != 1)
				style.fontScale = parentStyle.fontScale;
			// The parent's colors and gradient mode are read through its getters, so a predefined
			// parent's computed defaults also override this style. Blend, alpha and the alpha
			// modes are read from the raw fields and override only when explicitly set.
			Color backColor = parentStyle.BackColor;
			if (!backColor.IsEmpty)
				style.backColor = parentStyle.BackColor;
			if (parentStyle.alpha != -1)
				style.alpha = parentStyle.alpha;
			if (parentStyle.backgroundColorAlpha != AlphaMode.Empty)
				style.backgroundColorAlpha = parentStyle.backgroundColorAlpha;
			if (parentStyle.foregroundColorAlpha != AlphaMode.Empty)
				style.foregroundColorAlpha = parentStyle.foregroundColorAlpha;
			Color foreColor = parentStyle.ForeColor;
			if (!foreColor.IsEmpty)
				style.foreColor = parentStyle.ForeColor;
			if (parentStyle.blend != -1)
				style.blend = parentStyle.blend;
			if (parentStyle.blendGradient != -1)
				style.blendGradient = parentStyle.blendGradient;
			if (!parentStyle.BackColorGradient.IsEmpty)
				style.backgroundGradient = parentStyle.BackColorGradient;
			if (parentStyle.BackgroundGradientMode != Janus.Windows.Schedule.BackgroundGradientMode.Empty)
				style.backgroundGradientMode = parentStyle.BackgroundGradientMode;

			// In order to coordinate with font assignment we need to check to 
			// see if font is defined.
			if (parentStyle.font != null)
			{
				// The parent's Font object is assigned by reference, so both styles hold the same
				// instance. The copy's flags keep the values copied from this style.
				style.font = parentStyle.font;
				style.fontScaleApplied = parentStyle.fontScaleApplied;
			}
			else
			{
				// Without a parent font, the set flags are merged one by one. If the copy holds a
				// font cloned from this style, it is rebuilt with the merged flags. For example,
				// an Arial 10 regular font plus a parent bold of True gives Arial 10 bold.
				if (parentStyle.bold != TriState.Empty)
					style.bold = parentStyle.bold;
				if (parentStyle.italic != TriState.Empty)
					style.italic = parentStyle.italic;
				if (parentStyle.strikeout != TriState.Empty)
					style.strikeout = parentStyle.strikeout;
				if (parentStyle.underline != TriState.Empty)
					style.underline = parentStyle.underline;
				if (style.font != null)
					style.ApplyBoldItalicEtc();
			}

			return style;
		}

		/// <summary>
		/// Gets or sets the background color for the <see cref="ScheduleFormatStyle"/>.
		/// </summary>
		/// <value>A <see cref="Color"/> instance.</value>
		[Description("The background color of this ScheduleFormatStyle.")]
		public Color BackColor
		{
			// Returns the explicit color, or the default when none is set. Assigning Color.Empty
			// clears the explicit value so that the default shows again. Only a real change raises
			// an owner invalidation.
			get
			{
				if (this.backColor.IsEmpty)
					return this.defaultBackColor;
				return this.backColor;
			}

			set
			{
				if (value != backColor)
				{
					this.backColor = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color for a linear gradient pathern.
		/// </summary>
		/// <value>A <see cref="Color"/> instance.</value>
		[Description("Specifies the background color used in a linear gradient pathern.")]
		public Color BackColorGradient
		{
			// Follows the same fallback and clearing rules as BackColor. GetBackColorBrush uses it
			// as the far end of a gradient.
			get
			{
				if (this.backgroundGradient.IsEmpty)
					return this.defaultBackgroundGradient;
				return this.backgroundGradient;
			}

			set
			{
				if (value != this.backgroundGradient)
				{
					this.backgroundGradient = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="BackColorGradient"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public void ResetBackColorGradient()
		{
			// Assigning Color.Empty returns the property to the default computed by SetUIManager.
			this.BackColorGradient = Color.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="BackColorGradient"/> should be serialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if the color should be serialized; otherwise, <c>false</c>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public bool ShouldSerializeBackColorGradient()
		{
			// Checks the raw field, so a default that comes only from the predefined style is not
			// serialized.
			return !this.backgroundGradient.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the gradient mode.
		/// </summary>
		/// <value>A <see cref="BackgroundGradientMode"/> value.</value>
		[Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
		{
			// Returns the explicit mode, or the default mode set by SetUIManager. IsGradient and
			// GetBackColorBrush read it through this getter.
			get
			{
                if (this.backgroundGradientMode == Janus.Windows.Schedule.BackgroundGradientMode.Empty)
					return this.defaultBackgroundGradientMode;
				return this.backgroundGradientMode;
			}

			set
			{
				if (this.backgroundGradientMode != value)
				{
					this.backgroundGradientMode = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// This pair follows the designer's ShouldSerialize/Reset convention for
		/// BackgroundGradientMode. It checks and clears only the explicit value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public bool ShouldSerializeBackgroundGradientMode()
		{
            return !this.backgroundGradientMode.Equals(Janus.Windows.Schedule.BackgroundGradientMode.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		 public void ResetBackgroundGradientMode()
		{
			this.BackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Empty;
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public void ResetBackColor()
		{
            // Clears the explicit color through the setter, so the owner is invalidated when the
            // value changes.
            this.BackColor = Color.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="BackColor"/> should be serialized.
		/// </summary>
		/// <value>
		///	<c>true</c> if the color should be serialized; otherwise, <c>false</c>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public bool ShouldSerializeBackColor()
		{
			// A default color from the predefined style alone does not make this true.
			return !this.backColor.IsEmpty;
		}

        /// <summary>
        /// Gets or sets the color for the text in the element
        /// </summary>
        /// <value>A <see cref="Color"/> instance.</value>
        [Description("Specifies the foreground color of the ScheduleFormatStyle.")]
		public Color ForeColor
		{
			// Falls back to the color chosen by SetUIManager. GetFontColor and GetFontColorBrush
			// then fall back again to the caller's color when this is empty too.
			get
			{
				if (this.foreColor.IsEmpty)
					return this.defaultFontColor;
				return this.foreColor;
			}

			set
			{
				if (value != foreColor)
				{
					this.foreColor = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="ForeColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public void ResetForeColor()
		{
			this.ForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="ForeColor"/> should be serialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if the color should be serialized; otherwise, <c>false</c>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		 public bool ShouldSerializeForeColor()
		{
			// Checks only the explicitly set fore color.
			return !this.foreColor.IsEmpty;
		}

		/// <summary>
		/// An assigned font is treated as unscaled, since fontScaleApplied is reset to 1. The flags
		/// are not applied to it here.
		/// </summary>
		internal Font Font
		{
			get
			{
				return this.font;
			}
			set
			{
				if (value != this.font)
				{
					this.font = value;
					this.fontScaleApplied = 1;
					InvalidateFormatStyleLayout();
				}
			}
		}

        /// <summary>
        /// At scale 1 the given font is adopted as is. Otherwise a new font of the same family is
        /// made at size times scale, for example 8pt times 1.25 gives 10pt. The previously held
        /// font is disposed, but the given font is not.
        /// </summary>
        private void ScaleFont(Font windowsFont)
        {
            if (this.fontScale == 1)
                this.font = windowsFont;
            else
            {
                Font oldFont = this.font;
                this.font = new Font(windowsFont.FontFamily, windowsFont.Size * this.fontScale);
                if (oldFont != null)
                    oldFont.Dispose();
            }
        }

		/// <summary>
		/// Returns the font to draw with. A cached font wins, regardless of windowsFont. With no
		/// flags and scale 1 the caller's font is returned without being stored. In every other
		/// case it is cloned, marked as unscaled and rebuilt, and the result is cached. For
		/// example, a 9pt windowsFont with fontScale 1.2 and no flags gives a cached 10.8pt font.
		/// </summary>
		internal Font UIManagerFontInfo(Font windowsFont)
		{
			if (this.font != null)
				return this.font;

			if (this.bold == TriState.Empty && this.italic == TriState.Empty
				&& this.strikeout == TriState.Empty && this.underline == TriState.Empty)
			{
				// No font customization. If font scale is 1 return passed in font, otherwise 
				// need to return adjusted version.
				if (this.fontScale == 1)
					return windowsFont;
				this.fontScaleApplied = 1;

				this.font = (Font)windowsFont.Clone();
				ApplyBoldItalicEtc();
				return this.font;

			} // else we have some font customizations to apply - in this case just clone.
			this.font = (Font)windowsFont.Clone();
			this.fontScaleApplied = 1;
			ApplyBoldItalicEtc();
			return this.font;
		}

		// Applies the font customizations (bold, italic, etc) of this instance to the base
		// font family and size.
		internal void ApplyBoldItalicEtc()
		{
			// Each flag maps the same way: False forces the style off, Empty keeps whatever the
			// current font has, and any other value forces it on.
			if (this.font != null)
			{
				// Can't modify font - have to create a new one.
				String baseName = this.font.Name;
				// The new font is made from the name and point size. Its family, unit and style
				// are not copied.
				Single baseSize = this.font.SizeInPoints;

				// Determine style
				Boolean newBold;
				Boolean newItalic;
				Boolean newStrikeout;
				Boolean newUnderline;
				FontStyle newFontStyle = FontStyle.Regular;

				if (this.bold == TriState.False)
					newBold = false;
				else if (this.bold == TriState.Empty)
					newBold = font.Bold;
				else
					newBold = true;

				if (this.italic == TriState.False)
					newItalic = false;
				else if (this.italic == TriState.Empty)
					newItalic = font.Italic;
				else
					newItalic = true;

				if (this.strikeout == TriState.False)
					newStrikeout = false;
				else if (this.strikeout == TriState.Empty)
					newStrikeout = font.Strikeout;
				else
					newStrikeout = true;

				if (this.underline == TriState.False)
					newUnderline = false;
				else if (this.underline == TriState.Empty)
					newUnderline = font.Underline;
				else
					newUnderline = true;

				// Build bitmask of FontStyle
				if (newBold)
					newFontStyle |= FontStyle.Bold;
				if (newItalic)
					newFontStyle |= FontStyle.Italic;
				if (newStrikeout)
					newFontStyle |= FontStyle.Strikeout;
				if (newUnderline)
					newFontStyle |= FontStyle.Underline;

				// Adjust size from the scale already in the font to fontScale - we want this version of the font to include it
				if (this.fontScale != this.fontScaleApplied)
					baseSize = baseSize / this.fontScaleApplied * this.fontScale;

				// Clear old font that has already been cloned.
				this.font.Dispose();
				this.font = null;

				// Create a Font instance with the Scaled and adjusted font size
				this.font = new Font(baseName, baseSize, newFontStyle);
				// Recording the applied scale means repeated calls do not compound it.
				this.fontScaleApplied = this.fontScale;
			}
		}

		/// <summary>
		/// Gets or sets whether a font is bold.
		/// </summary>
		/// <value>A <see cref="TriState"/> value.</value>
		[Description("Indicates whether the Font object used is bold."), DefaultValue(TriState.Empty)]
		public TriState FontBold
		{
			get
			{
				return this.bold;
			}
			set
			{
				// Values that are not TriState members throw. A change rebuilds any cached font
				// right away and then notifies the owner.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.bold)
				{
					this.bold = value;
					if (this.font != null)
						ApplyBoldItalicEtc();
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a font is italic
		/// </summary>
		/// <value>A <see cref="TriState"/> value.</value>
		[Description("Indicates whether the Font object used is italic."), DefaultValue(TriState.Empty)]
		public TriState FontItalic
		{
			get
			{
				return this.italic;
			}
			set
			{
				// Validates and rebuilds in the same way as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.italic)
				{
					this.italic = value;
					if (this.font != null)
						ApplyBoldItalicEtc();
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Returns null when the alpha mode is Transparent, so callers must handle a null brush. An
		/// unset mode is treated as Opaque. UseAlpha applies one alpha to both ends, with -1
		/// becoming 255.
		/// </summary>
		private Brush CreateGradientBrush(Color leftColor,
			Color rightColor, Rectangle rect, BackgroundGradientMode LinearGradient,
			int backgroundAlpha, AlphaMode alphaMode)
		{
			if (alphaMode == AlphaMode.Empty)
				alphaMode = AlphaMode.Opaque;

			switch (alphaMode)
			{
				case AlphaMode.Transparent:
					return null;
				case AlphaMode.UseAlpha:
					if (backgroundAlpha == -1)
						backgroundAlpha = 255;
					leftColor = Color.FromArgb(backgroundAlpha, leftColor);
					rightColor = Color.FromArgb(backgroundAlpha, rightColor);
					break;
			}

			// Horizontal uses 0°, Vertical 90°, Diagonal 45° and DiagonalBackwards 225°. Any other
			// mode, such as Solid, gives a solid brush of the first color.
			switch (LinearGradient)
			{
				case BackgroundGradientMode.Horizontal:
					return new LinearGradientBrush(rect, leftColor, rightColor, 0f);
				case BackgroundGradientMode.Vertical:
					return new LinearGradientBrush(rect, leftColor, rightColor, 90f);
				case BackgroundGradientMode.Diagonal:
					return new LinearGradientBrush(rect, leftColor, rightColor, 45.0f);
				case BackgroundGradientMode.DiagonalBackwards:
                    return new LinearGradientBrush(rect, leftColor, rightColor, 225.0f);
				default:
					return new SolidBrush(leftColor);
			}
		}

		/// <summary>
		/// Gets or sets whether the Font object used is underlined.
		/// </summary>
		/// <value>A <see cref="TriState"/> value.</value>
		[Description("Specifies whether the Font object used is underlined."), DefaultValue(TriState.Empty)]
		public TriState FontUnderline
		{
			get
			{
				return this.underline;
			}
			set
			{
				// Validates and rebuilds in the same way as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.underline)
				{
					this.underline = value;
					if (this.font != null)
						ApplyBoldItalicEtc();
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a font has horizontal line through it.
		/// </summary>
		/// <value>A <see cref="TriState"/> value.</value>
		[Description("Specifies whether the Font object used has a horizontal line through the font."), DefaultValue(TriState.Empty)]
		public TriState FontStrikeout
		{
			get
			{
				return this.strikeout;
			}
			set
			{
				// Validates and rebuilds in the same way as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();

				if (value != this.strikeout)
				{
					this.strikeout = value;
					if (this.font != null)
						ApplyBoldItalicEtc();
					InvalidateFormatStyleLayout();
				}
			}
		}

		private void InvalidateFormatStyleLayout()
		{
			// Does nothing without an owner or while construction has turned notification off.
			if (this.invalidateOwnerOnAmbientChanges
				&& this.owner != null)
				this.owner.InvalidateFormatStyleLayout();
		}

		/// <summary>
		/// After this call, the next GetBackColorBrush, GetFontColorBrush or UIManagerFontInfo call
		/// builds fresh objects.
		/// </summary>
		internal void Clean()
		{
			// Get rid of any operating system resources
			if (this.backColorBrush != null)
			{
				this.backColorBrush.Dispose();
				this.backColorBrush = null;
			}
			if (this.fontColorBrush != null)
			{
				this.fontColorBrush.Dispose();
				this.fontColorBrush = null;
			}
			if (this.font != null)
			{
				this.font.Dispose();
				this.font = null;
			}
		}

		/// <summary>
		/// Reads the resolved mode, so a default from SetUIManager counts. For example, a Header
		/// style under Office2003 is vertical and therefore a gradient. Empty and Solid are the
		/// modes that are not gradients.
		/// </summary>
		internal bool IsGradient
		{
			get
			{
				return (this.BackgroundGradientMode != Janus.Windows.Schedule.BackgroundGradientMode.Empty && this.BackgroundGradientMode != Janus.Windows.Schedule.BackgroundGradientMode.Solid);
			}
		}

		/// <summary>
		/// Solid brushes do not depend on rect, so they are cached and reused across calls.
		/// Gradient brushes are tied to a rectangle, so they are rebuilt on every call. The result
		/// can be null: for a transparent alpha mode, for an empty color, or for a gradient whose
		/// rectangle has no area.
		/// </summary>
		internal Brush GetBackColorBrush(Rectangle rect)
		{

			if (this.backColorBrush == null || this.IsGradient)
			{
				if (this.backColorBrush != null)
				{
					this.backColorBrush.Dispose();
					this.backColorBrush = null;
				}

				if (this.IsGradient)
				{
					// Adjust rect by 1 in both left and width directions to match well with
					// looks of Windows Forms 2.0 appearance (which has discrepancy which cannot
					// be resolved through rendering changes alone)
					rect.X -= 1;
					// For example, (10,5,100,20) becomes (9,5,101,20).
					rect.Width += 1;
					// LinearGradientBrush rejects a rectangle with zero width or height. In that
					// case the brush stays null.
					if (rect.Width > 0 && rect.Height > 0)
					{
						// Each end is first mixed with BlendColor, the start by GetBlend and the
						// end by GetBlendGradient.
						this.backColorBrush = CreateGradientBrush(
                            BlendColors(BlendColor, BackColor, GetBlend()), BlendColors(BlendColor, BackColorGradient, this.GetBlendGradient()),
							rect, this.BackgroundGradientMode, this.alpha, this.backgroundColorAlpha);
					}
				}
				else
				{
					// If we have  blend, blend this color with the blend color.
					if (this.GetBlend() != 0 && !BackColor.IsEmpty)
					{
						this.backColorBrush = this.CreateSolidBrush(
                            BlendColors(BlendColor, BackColor, GetBlend()), this.alpha, this.backgroundColorAlpha);
					}
					else
					{
                        this.backColorBrush = this.CreateSolidBrush(BackColor, this.alpha, this.backgroundColorAlpha);
					}
				}
			}
			return this.backColorBrush;
		}
		private Brush CreateSolidBrush(Color color, int alpha, AlphaMode alphaMode)
		{
			// Returns null for an empty color or a transparent mode. An unset mode is treated as
			// Opaque. UseAlpha with -1 uses full opacity, 255.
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
					return new SolidBrush(Color.FromArgb(alpha, color));
				default:
					return new SolidBrush(color);
			}
		}
		private Color BlendColors(Color appendColor, Color baseColor, float percent)
		{
			// When either color is empty, the other is returned unmixed.
			if (appendColor == Color.Empty)
				return baseColor;
			if (baseColor == Color.Empty)
				return appendColor;

			// percent is the weight of appendColor. For example, white mixed into (0,0,128) at
			// 0.25 gives R = 63.75 → 64, G = 64, B = 63.75 + 96 = 159.75 → 160. Math.Round uses
			// round-half-to-even.
			float rcomp = appendColor.R * percent + baseColor.R * (1 - percent);
			int rval = (int)Math.Round(rcomp, 0);

			float gcomp = appendColor.G * percent + baseColor.G * (1 - percent);
			int gval = (int)Math.Round(gcomp, 0);

			float bcomp = appendColor.B * percent + baseColor.B * (1 - percent);
			int bval = (int)Math.Round(bcomp, 0);

			if (rval > 255)
				rval = 255;
			if (gval > 255)
				gval = 255;
			if (bval > 255)
				bval = 255;

			// The three-argument FromArgb makes the result fully opaque, whatever the inputs'
			// alpha.
			return Color.FromArgb(rval, gval, bval);
		}

		internal int GetBackgroundAlpha()
		{
			// The fallback order is: this style's mode, then the owner's BackColorAlphaMode.
			// Transparent gives 0. UseAlpha gives this style's alpha, then the owner's
			// DefaultAlpha, then 255. Every other mode gives 255.
			AlphaMode lalphaMode = this.backgroundColorAlpha;
			if (lalphaMode == AlphaMode.Empty && owner != null)
				lalphaMode = owner.BackColorAlphaMode;
			switch (lalphaMode)
			{
				case AlphaMode.Transparent:
					return 0;
				case AlphaMode.UseAlpha:
					if (this.alpha == -1)
					{
						if (this.owner != null)
							return owner.DefaultAlpha;
						return 255;
					}
					else
						return this.alpha;
				default:
					return 255;
			}
		}


		/// <summary>
		/// The caller's color is used when ForeColor resolves to empty. Only this style's own
		/// ForeColorAlphaMode is checked. Transparent yields Color.Empty, and UseAlpha applies
		/// alpha, with -1 becoming 255.
		/// </summary>
		internal Color GetFontColor(Color defaultColor)
		{
			Color lfontColor = this.ForeColor;
			if (lfontColor == Color.Empty)
				lfontColor = defaultColor;

			// If fontColorAlpha is transparent, return Color.Empty. Otherwise, return and use the style's color as is
			if (this.foregroundColorAlpha == AlphaMode.Transparent)
				return Color.Empty;
			else if (this.foregroundColorAlpha == AlphaMode.UseAlpha)
			{
				int lalpha = this.alpha;
				if (lalpha == -1)
					lalpha = 255;
				return Color.FromArgb(lalpha, lfontColor);
			}
			else
				return lfontColor;
		}

		/// <summary>
		/// The first call fixes the cached brush. Later calls return it unchanged, whatever
		/// defaultColor they pass. The brush is null for an empty color or a transparent mode.
		/// </summary>
		internal Brush GetFontColorBrush(Color defaultColor)
		{
			Color lfontColor = this.ForeColor;
			if (lfontColor == Color.Empty)
				lfontColor = defaultColor;
			if (fontColorBrush == null)
			{
				fontColorBrush = CreateSolidBrush(lfontColor, this.alpha, this.foregroundColorAlpha);
			}
			return fontColorBrush;
		}

		internal PredefinedStyle GetPredefinedStyle()
		{
			return this.predefinedStyle;
		}

		/// <summary>
		/// Gets or sets the 0.0F - 1.0F percentage to blend BackColor with BlendColor.
		/// </summary>
		/// <value>
		/// A <see langword="float"/> value.
		/// </value>
		[Description("Indicates the percentage of the BlendColor to blend with the BackColor."), DefaultValue(-1.0f)]
		public float Blend
		{
			get { return blend; }
			// Accepts 0 to 1, or -1 to clear. For example, 1.5 and -0.5 both throw.
			set
			{
				if (value < 0 || value > 1)
				{
					if (value != -1)
						throw new ArgumentOutOfRangeException();
				}

				if (value != blend)
				{
					blend = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the 0.0F - 1.0F percentage to blend BackColorGradient with BlendColor.
		/// </summary>
		/// <value>
		/// A <see langword="float"/> value.
		/// </value>
		[Description("Indicates the percentage of the BlendColor to blend with the BackColorGradient."), DefaultValue(-1.0f)]
		public float BlendGradient
		{
			get { return blendGradient; }
			set
			{
				// Follows the same rule as Blend: 0 to 1, or -1 to clear.
				if (value < 0 || value > 1)
				{
					if (value != -1)
						throw new ArgumentOutOfRangeException();
				}

				if (value != blendGradient)
				{
					blendGradient = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		internal float GetBlend()
		{
			// An unset blend falls back to the owner's DefaultBlend, or to 0 without an owner,
			// which means no mixing.
			if (this.blend == -1)
			{
				if (this.owner != null)
					return owner.DefaultBlend;
				return 0;
			}
			return this.blend;
		}

		internal String Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		internal float GetBlendGradient()
		{
			// Also falls back to DefaultBlend, so both ends of a gradient share the schedule-level
			// blend unless this is set.
			if (this.blendGradient == -1)
			{
				if (this.owner != null)
					return this.owner.DefaultBlend;
				return 0;
			}
			return this.blendGradient;
		}

		internal Color BlendColor
		{
			get
			{
				// Without an owner, the system window color is mixed in.
				if (this.owner != null)
					return this.owner.BlendColor;
				return SystemColors.Window;
			}
		}

		internal Color GetEffectiveBackground()
		{
			// With no back color and no blend, Color.Empty is returned. With an empty back color
			// but a nonzero blend, BlendColors returns BlendColor itself. For example, blend 0.3
			// on an empty back color gives the plain blend color.
			if (this.BackColor.IsEmpty && this.GetBlend() == 0)
				return this.BackColor;
			Color background = BlendColors(this.BlendColor, this.BackColor, this.GetBlend());
			return background;
		}

		/// <summary>
		/// Gets or sets the 0-255 value to use for alpha calculations.  This is used when the <see cref="ScheduleFormatStyle" /> 
		/// is combined in some way with other <see cref="ScheduleFormatStyle" /> instances.  If not specified, a value of 255 
		/// is used as a default value.  A value of -1 (default) indicates to use what is specified at the Schedule level or to use
		/// a value of 255 if that is not set.
		/// </summary>
		/// <value>
		/// A <see langword="int"/> value.
		/// </value>
		[Description("Represents the alpha component that will be applied to colors in the FormatStyle."), DefaultValue(-1)]
		public int Alpha
		{
			get { return alpha; }
			set
			{
				// Accepts -1 to clear, or 0 to 255.
				if (value < -1 || value > 255)
					throw new ArgumentOutOfRangeException();
				if (value != alpha)
				{
					alpha = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets an AlphaMode value indicating how to combine the BackColor with the background.  If not specified
		/// (i.e. a value of <see cref="AlphaMode.Empty" />, which is the default), the value at the Schedule level or Opaque
		/// is used.
		/// </summary>
		/// <value>An <see cref="AlphaMode" /> value.</value>
		[Description("Determines how alpha should be combined with the background color."), DefaultValue(AlphaMode.Empty)]
		public AlphaMode BackColorAlphaMode
		{
			get { return this.backgroundColorAlpha; }
			set
			{
				// Values that are not AlphaMode members throw.
				if (!Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();

				if (value != this.backgroundColorAlpha)
				{
					this.backgroundColorAlpha = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets an AlphaMode value indicating how to combine the ForeColor with the background.  If not specified
		/// (i.e. a value of <see cref="AlphaMode.Empty" />, which is the default), the value at the Schedule level or Opaque
		/// is used.
		/// </summary>
		/// <value>An <see cref="AlphaMode" /> value.</value>
		[Description("Determines how alpha should be combined with the foreground color."), DefaultValue(AlphaMode.Empty)]
		public AlphaMode ForeColorAlphaMode
		{
			get { return this.foregroundColorAlpha; }
			set
			{
				// Values that are not AlphaMode members throw.
				if (!Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();

				if (value != this.foregroundColorAlpha)
				{
					this.foregroundColorAlpha = value;
					InvalidateFormatStyleLayout();
				}
			}
		}

		internal void SetUIManager(Office2007ColorScheme office2007ColorScheme, Color office2007CustomColor, Office2007ControlRenderer renderer)
		{
			// Default is replaced with the global default scheme converted by
			// JNSAT.ConvertColorScheme, and an empty custom color is replaced with the global
			// custom color. Only the default fields named in a case are assigned. The calling
			// overload has already cleared the rest.
			if (office2007ColorScheme == Office2007ColorScheme.Default)
				office2007ColorScheme = JNSAT.ConvertColorScheme(VisualStyleManager.DefaultOffice2007ColorScheme);
			if (office2007CustomColor.IsEmpty)
				office2007CustomColor = VisualStyleManager.DefaultOffice2007CustomColor;

			switch (office2007ColorScheme)
			{
				case Office2007ColorScheme.Default:
				case Office2007ColorScheme.Blue:
					// Appointment and Day leave the defaults empty. Trailing, TimeNavigator and
					// SelectedInactive read from renderer, so it must not be null for them.
					switch (this.predefinedStyle)
					{
						case PredefinedStyle.Appointment:
							break;
						case PredefinedStyle.Day:
							break;
						case PredefinedStyle.Trailing:
							defaultFontColor = renderer.DisabledTextColor;
							break;
						case PredefinedStyle.WorkHour:
							defaultBackColor = Color.FromArgb(255, 255, 255);
							break;
						case PredefinedStyle.Hour:
							defaultBackColor = Color.FromArgb(230, 237, 247);
							break;
						case PredefinedStyle.AllDay:
							defaultBackColor = Color.FromArgb(165, 191, 225);
							break;
						case PredefinedStyle.TimeNavigator:
							defaultBackColor = Color.FromArgb(227, 239, 255);
							defaultFontColor = renderer.ControlTextColor;
							break;
						case PredefinedStyle.Header:
							defaultBackColor = Color.FromArgb(229, 236, 246);
							defaultBackgroundGradient = Color.FromArgb(210, 223, 240);
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Vertical;
							break;
						case PredefinedStyle.Selected:
							defaultBackColor = Color.FromArgb(41, 76, 122);
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
							break;
						case PredefinedStyle.SelectedInactive:
							defaultBackColor = renderer.SelectedInactiveBackColor;
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
							break;
						case PredefinedStyle.AlternatingDay:
							defaultBackColor = Color.FromArgb(165, 191, 225);
							break;
					}
					break;
				case Office2007ColorScheme.Silver:
				case Office2007ColorScheme.Black:
					// Silver and Black share one set of fixed colors. A scheme matched by no case
					// sets no defaults at all.
					switch (this.predefinedStyle)
					{
						case PredefinedStyle.Appointment:
							break;
						case PredefinedStyle.Day:
							break;
						case PredefinedStyle.Trailing:
							defaultFontColor = renderer.DisabledTextColor;
							break;
						case PredefinedStyle.WorkHour:
							defaultBackColor = Color.FromArgb(255, 255, 255);
							break;
						case PredefinedStyle.Hour:
							defaultBackColor = Color.FromArgb(232, 234, 236);
							break;
						case PredefinedStyle.AllDay:
							defaultBackColor = Color.FromArgb(199, 203, 209);
							break;
						case PredefinedStyle.TimeNavigator:
							defaultBackColor = Color.FromArgb(240, 241, 242);
							defaultFontColor = renderer.ControlTextColor;
							break;
						case PredefinedStyle.Header:
							defaultBackColor = Color.FromArgb(220, 223, 226);
							defaultBackgroundGradient = Color.FromArgb(206, 209, 214);
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Vertical;
							break;
						case PredefinedStyle.Selected:
							defaultBackColor = Color.FromArgb(76, 83, 92);
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
							break;
						case PredefinedStyle.SelectedInactive:
							defaultBackColor = renderer.SelectedInactiveBackColor;
							defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
							break;
						case PredefinedStyle.AlternatingDay:
							defaultBackColor = Color.FromArgb(199, 203, 209);
							break;
					}
					break;
				case Office2007ColorScheme.Custom:
					// Custom schemes derive every default color from the one custom color.
					this.PerformLightCustomLogic(office2007CustomColor, renderer);
					break;
			}
		}

		/// <summary>
		/// Derives the default colors of this style from a custom Office2007ColorScheme color.
		/// </summary>
		/// <param name="baseColor">The base Office2007ColorScheme.Custom color to base predicated colors on.</param>
		/// <param name="renderer">The renderer we  can  bind to in case we need something we can't override.</param>
		private void PerformLightCustomLogic(Color baseColor, Office2007ControlRenderer renderer)
		{
			// GetBrightness returns the HSL lightness, from 0 to 1.
			float brightness = baseColor.GetBrightness();

			// if a darker custom color is provided then take 10% of white to combine with it, and try again
			if (brightness <= .25)
			{
				// Very light colors are instead pulled toward black, so that the derived colors
				// stay visible.
				baseColor = JNSAT.CalculateColor(baseColor, Color.White, 10);
			}
			else if (brightness >= .75)
			{
				baseColor = JNSAT.CalculateColor(baseColor, Color.Black, 20);
			}

			// Each case mixes the adjusted color with white or black through JNSAT.CalculateColor.
			// Trailing, TimeNavigator and SelectedInactive take colors from renderer.
			switch (this.predefinedStyle)
			{
				case PredefinedStyle.Appointment:
				case PredefinedStyle.Day:
					break;
				case PredefinedStyle.Trailing:
					defaultFontColor = renderer.DisabledTextColor;
					break;
				case PredefinedStyle.WorkHour:
					defaultBackColor = Color.FromArgb(255, 255, 255);
					break;
				case PredefinedStyle.Hour:
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.White, 90);
					break;
				case PredefinedStyle.AllDay:
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.White, 65);
					break;
				case PredefinedStyle.TimeNavigator:
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.White, 80);
					defaultFontColor = renderer.ControlTextColor;
					break;
				case PredefinedStyle.Header:
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.White, 85);
					defaultBackgroundGradient = JNSAT.CalculateColor(baseColor, Color.White, 80);
					defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Vertical;
					break;
				case PredefinedStyle.Selected:
					// baseColor is first mixed toward white and then toward black. This
					// reassignment affects only this case.
					baseColor = JNSAT.CalculateColor(baseColor, Color.White, 20);
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.Black, 15);
					defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
					break;
				case PredefinedStyle.SelectedInactive:
					defaultBackColor = renderer.SelectedInactiveBackColor;
					defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
					break;
				case PredefinedStyle.AlternatingDay:
					defaultBackColor = JNSAT.CalculateColor(baseColor, Color.White, 65);
					break;
			}
		}

        /// <summary>
        /// Sets the default colors of this style for the given visual style.
        /// </summary>
        /// <param name="visualStyle">The <see cref="VisualStyle" /> to apply.</param>
        /// <param name="uiManager">The color scheme to take the colors from; if null, system colors are used.</param>
        /// <param name="office2007ColorScheme">The <see cref="Office2007ColorScheme" /> to use if the <c>visualStyle</c>
        /// parameter value is <see cref="VisualStyle.Office2007"/>.</param>
        /// <param name="office2007CustomColor">The custom color to use if <c>office2007ColorScheme</c> parameter
        /// value is Custom.</param>
        /// <param name="renderer">The Office2007ControlRenderer to use.  Can be null if the VisualStyle is not 
        /// set to Office2007.</param>
        internal void SetUIManager(VisualStyle visualStyle, JanusColorScheme uiManager, Office2007ColorScheme office2007ColorScheme, Color office2007CustomColor, Office2007ControlRenderer renderer)
        {
            // Seven colors are taken from the color scheme when one is given, or from the system
            // colors when it is null. In the scheme branch, HighlightText comes from
            // WindowTextColor. In the system branch it comes from SystemColors.HighlightText.
            Color JanusColorSchemeFrameFace, JanusColorSchemeBgFace, JanusColorSchemeMenuMark, JanusColorSchemeFrameShadowLight, HighlightText, ButtonText, GrayText;
            if (uiManager != null)
            {
                JanusColorSchemeFrameFace = uiManager.ControlColor;
                JanusColorSchemeFrameShadowLight = uiManager.ControlDarkColor;

                JanusColorSchemeBgFace = uiManager.WindowColor;
                JanusColorSchemeMenuMark = uiManager.HighlightColor;

                ButtonText = uiManager.ControlTextColor;
                HighlightText = uiManager.WindowTextColor;
                GrayText = uiManager.GrayTextColor;
            }
            else
            {
                JanusColorSchemeFrameFace = SystemColors.Control;
                JanusColorSchemeBgFace = SystemColors.Window;
                JanusColorSchemeFrameShadowLight = SystemColors.ControlDark;
                JanusColorSchemeMenuMark = SystemColors.Highlight;
                ButtonText = SystemColors.ControlText;
                HighlightText = SystemColors.HighlightText;
                GrayText = SystemColors.GrayText;
            }


            // Clear defaults
            this.defaultBackColor = Color.Empty;
            // All defaults are cleared first, so nothing from an earlier visual style or
            // predefined style lingers into the new one.
            this.defaultBackgroundGradient = Color.Empty;
            this.defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Empty;
            this.defaultFontColor = Color.Empty;


            this.visualStyle = visualStyle;
            // Office2007 hands off to the color-scheme overload and returns before the owner
            // invalidation at the end of this method.
            if (this.visualStyle == VisualStyle.Office2007)
            {
                this.SetUIManager(office2007ColorScheme, office2007CustomColor, renderer);
                return;
            }

                // For other UI manager handle each case
            if (this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.VS2005)
            {
                // TimeNavigator and Header start from a mix of control and window colors and run a
                // gradient to the control color. TimeNavigator runs horizontally, Header
                // vertically. Selected mixes highlight and window colors at 0.5.
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.Trailing:
                        this.defaultFontColor = GrayText;
                        defaultBackColor = Color.Empty;
                        break;
                    case PredefinedStyle.WorkHour:
                        this.defaultBackColor = Color.FromArgb(255, 255, 213);
                        break;
                    case PredefinedStyle.Appointment:
                        this.defaultBackColor = JanusColorSchemeBgFace;
                        break;
                    case PredefinedStyle.Hour:
                        defaultBackColor = Color.FromArgb(255, 244, 188);
                        break;
                    case PredefinedStyle.AllDay:
                        defaultBackColor = JanusColorSchemeFrameShadowLight;
                        break;
                    case PredefinedStyle.TimeNavigator:
                        defaultBackColor = JNSAT.CalculateColor(JanusColorSchemeFrameFace, JanusColorSchemeBgFace, .27f);
                        defaultBackgroundGradient = JanusColorSchemeFrameFace;
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Horizontal;
                        break;
                    case PredefinedStyle.Header:
                        defaultBackColor = JNSAT.CalculateColor(JanusColorSchemeFrameFace, JanusColorSchemeBgFace, .27f);
                        defaultBackgroundGradient = JanusColorSchemeFrameFace;
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Vertical;
                        break;
                    case PredefinedStyle.Selected:
                        defaultBackColor = JNSAT.CalculateColor(JanusColorSchemeMenuMark, JanusColorSchemeBgFace, .5f);
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
                        defaultFontColor = HighlightText;
                        break;
                    case PredefinedStyle.SelectedInactive:
                        defaultBackColor = JanusColorSchemeFrameFace;
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
                        defaultFontColor = ButtonText;
                        break;
                    default:
                        defaultBackColor = Color.Empty;
                        break;
                }
            }
            else
            {
                // Other visual styles use flat colors with no gradients. Day and AlternatingDay
                // fall into the default case and get no back color.
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.WorkHour:
                        defaultBackColor = Color.FromArgb(255, 255, 192);
                        break;
                    case PredefinedStyle.Appointment:
                        defaultBackColor = JanusColorSchemeBgFace;
                        break;
                    case PredefinedStyle.Hour:
                        defaultBackColor = Color.FromArgb(192, 192, 0);
                        break;
                    case PredefinedStyle.AllDay:
                        defaultBackColor = JanusColorSchemeFrameShadowLight;
                        break;

                    case PredefinedStyle.TimeNavigator:
                        defaultBackColor = JanusColorSchemeFrameFace;
                        break;
                    case PredefinedStyle.Header:
                        defaultBackColor = JanusColorSchemeFrameFace;
                        break;
                    case PredefinedStyle.Selected:
                        defaultBackColor = JanusColorSchemeMenuMark;
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
                        defaultFontColor = HighlightText;
                        break;
                    case PredefinedStyle.SelectedInactive:
                        defaultBackColor = JanusColorSchemeFrameFace;
                        defaultBackgroundGradientMode = Janus.Windows.Schedule.BackgroundGradientMode.Solid;
                        defaultFontColor = ButtonText;
                        break;
                    case PredefinedStyle.Trailing:
                        defaultFontColor = GrayText;
                        defaultBackColor = Color.Empty;
                        break;
                    default:
                        defaultBackColor = Color.Empty;
                        break;
                }
            }
            // The owner is notified only when notification is enabled. Calls made from the
            // constructors therefore stay silent.
            InvalidateFormatStyleLayout();
        }
    }
}
