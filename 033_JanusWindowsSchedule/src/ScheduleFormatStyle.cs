/*
 * Holds the explicit look of one Schedule element (colors, gradient, blend, alpha and font flags)
 * beside a set of default values chosen from the current visual style and predefined element kind,
 * and turns both into cached GDI+ brushes and fonts for painting. Each public getter returns the
 * explicit value or, when the field still holds its unset sentinel, the default that
 * SetFormatStyle filled in. Setters validate, store and call InvalidateStyle, which reaches the
 * owner only while invalidation is enabled. Override layers one style over another into a new
 * instance. The XML layout interface saves and restores only values that differ from their
 * sentinels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Drawing.Drawing2D;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Specifies properties that contain information about the style to apply to an element of a Schedule.
    /// </summary>
    [Localizable(true)]
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ScheduleFormatStyle : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Supplies the parent Schedule and the fallback blend, blend color, alpha and alpha modes,
        /// and receives layout invalidation. It is null for a free-standing style, and the getters
        /// then use fixed fallbacks such as blend 0, alpha 255 and the system window color.
        /// </summary>
        internal IFormatStyleOwner owner;

        /// <summary>
        /// Explicit colors and gradient mode; Color.Empty or BackgroundGradientMode.Empty means
        /// unset, so the matching public getter substitutes the per-scheme default field.
        /// </summary>
        private Color backColor;
        private Color backColorGradient;
        private BackgroundGradientMode backgroundGradientMode;
        private Color foreColor;

        /// <summary>
        /// Materialized font, null until ResolveFont builds one or SetFont assigns one. While it is
        /// non-null, changes to the four font TriStates are applied at once by rebuilding it in
        /// UpdateFont, and DisposeResources releases it.
        /// </summary>
        private Font font;
        /// <summary>
        /// TriState.Empty means keep the flag of the base font; True or False force the flag on or
        /// off when the font is built.
        /// </summary>
        internal TriState fontBold;
        private TriState fontItalic;
        private TriState fontStrikeout;
        private TriState fontUnderline;

        /// <summary>
        /// Lazily built brushes reused across paints; DisposeResources releases them, and
        /// SetFormatStyle calls that so they are rebuilt after the defaults change.
        /// </summary>
        private Brush backBrush;
        private Brush foreBrush;

        /// <summary>
        /// Chooses which case of the scheme switches fills the default fields; None matches no
        /// case, so its defaults stay empty.
        /// </summary>
        private PredefinedStyle predefinedStyle;
        /// <summary>
        /// Gradient mode supplied by the visual style, used by the BackgroundGradientMode getter
        /// when no explicit mode is set.
        /// </summary>
        private BackgroundGradientMode defaultBackgroundGradientMode;

        /// <summary>
        /// -1 means unset; the alpha helpers then use the owner's DefaultAlpha or 255. The Alpha
        /// setter accepts -1 through 255.
        /// </summary>
        private int alpha;
        private AlphaMode backColorAlphaMode;
        private AlphaMode foreColorAlphaMode;
        /// <summary>
        /// -1 is the unset sentinel for both blend factors; GetBlend and GetBlendGradient then take
        /// the owner's DefaultBlend, or 0 with no owner. Explicit values lie between 0 and 1.
        /// </summary>
        private float blend = -1f;
        private float blendGradient = -1f;

        /// <summary>
        /// Name written to and read from the XML layout; Serialize skips it when it is the empty
        /// string.
        /// </summary>
        private string identifier;

        /// <summary>
        /// Lets the layout reader and writer identify this style by its stored name.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return this.identifier; }
        }

        /// <summary>
        /// A single style rather than a collection, so no collection element name is given below.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        // Load data from reader.
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Each property is read with its unset sentinel passed as the default value. Fields
            // are assigned directly, so the setters' range and enum checks and the owner
            // notification do not run here; the font and fontScale are not part of the layout.
            this.predefinedStyle = (PredefinedStyle)JanusLayoutReader.GetPropertyValue(info, "PredefinedStyle", typeof(PredefinedStyle), PredefinedStyle.None);
            this.backColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(Color), Color.Empty);
            this.fontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontBold", typeof(TriState), TriState.Empty);
            this.fontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontItalic", typeof(TriState), TriState.Empty);
            this.fontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontStrikeout", typeof(TriState), TriState.Empty);
            this.fontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontUnderline", typeof(TriState), TriState.Empty);
            this.foreColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(Color), Color.Empty);

            this.blend = (float)JanusLayoutReader.GetPropertyValue(info, "Blend", typeof(float), -1.0f);
            this.blendGradient = (float)JanusLayoutReader.GetPropertyValue(info, "BlendGradient", typeof(float), -1.0f);
            this.backColorGradient = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColorGradient", typeof(Color), Color.Empty);

            this.backgroundGradientMode = (BackgroundGradientMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundGradientMode", typeof(BackgroundGradientMode), BackgroundGradientMode.Empty);

            this.identifier = (string)JanusLayoutReader.GetPropertyValue(info, "Identifier", typeof(string), "");

            this.backColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "BackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.alpha = (int)JanusLayoutReader.GetPropertyValue(info, "Alpha", typeof(int), -1);
            this.foreColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(info, "ForeColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);

        }

        // Write data to writer
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Writes only values that differ from their unset sentinels, the same sentinels
            // Deserialize passes as defaults. Example: a style with only BackColor and Blend 0.4
            // set writes just those two entries. The materialized font and fontScale are not
            // written.
            if (!this.backColor.IsEmpty)
            {
                info.AddValue("BackColor", this.backColor);
            }
            if (this.fontBold != TriState.Empty)
            {
                info.AddValue("FontBold", this.fontBold);
            }
            if (this.fontItalic != TriState.Empty)
            {
                info.AddValue("FontItalic", this.fontItalic);
            }
            if (this.fontStrikeout != TriState.Empty)
            {
                info.AddValue("FontStrikeout", this.fontStrikeout);
            }
            if (this.fontUnderline != TriState.Empty)
            {
                info.AddValue("FontUnderline", this.fontUnderline);
            }
            if (!this.foreColor.IsEmpty)
            {
                info.AddValue("ForeColor", this.foreColor);
            }
            if (this.predefinedStyle != PredefinedStyle.None)
            {
                info.AddValue("PredefinedStyle", this.predefinedStyle);
            }
            if (this.blend != -1.0f)
            {
                info.AddValue("Blend", this.blend);
            }
            if (this.blendGradient != -1.0f)
            {
                info.AddValue("BlendGradient", this.blendGradient);
            }
            if (!this.backColorGradient.IsEmpty)
            {
                info.AddValue("BackColorGradient", this.backColorGradient);
            }
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                info.AddValue("BackgroundGradientMode", this.backgroundGradientMode);
            }
            if (this.identifier != "")
            {
                info.AddValue("Identifier", this.identifier);
            }
            if (this.alpha != -1)
            {
                info.AddValue("Alpha", this.alpha);
            }
            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue("ForeColorAlphaMode", this.foreColorAlphaMode);
            }
            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                info.AddValue("BackColorAlphaMode", this.backColorAlphaMode);
            }

        }

        /// <summary>
        /// Initializes a new instance of the ScheduleFormatStyle class.
        /// </summary>
        public ScheduleFormatStyle() : this(PredefinedStyle.None)
        {
        }

        internal string formatStyleKey = "";

        /// <summary>
        /// Multiplier applied to the base font size when a font is materialized; 1 means unscaled,
        /// and SetFontScale accepts 0 through 2.
        /// </summary>
        private float fontScale = 1.0f;
        /// <summary>
        /// Gates InvalidateStyle; the constructors switch it off while Reset runs so that building
        /// a style does not call back into the owner.
        /// </summary>
        private bool invalidationEnabled = true;

        /// <summary>
        /// Per-scheme fallbacks filled by SetFormatStyle and the scheme methods; SetFormatStyle
        /// clears them first on every call, so no value carries over from a previous visual style.
        /// </summary>
        private Color defaultBackColor = Color.Empty;
        private Color defaultBackColorGradient = Color.Empty;
        private Color defaultForeColor = Color.Empty;

        /// <summary>
        /// Records the visual style last passed to SetFormatStyle.
        /// </summary>
        internal VisualStyle currentVisualStyle = VisualStyle.Standard;

        /// <summary>
        /// Creates an instance of ScheduleFormatStyle.
        /// </summary>
        internal ScheduleFormatStyle(PredefinedStyle predefinedStyle)
        {
            // The predefined style has to be stored before Reset, because Reset calls
            // SetFormatStyle, whose switches pick the defaults from it.
            this.predefinedStyle = predefinedStyle;
            // Invalidation is suspended around Reset so construction does not notify; it is
            // switched back on afterwards so later setter calls do.
            this.invalidationEnabled = false;
            this.Reset();
            this.invalidationEnabled = true;
        }

        internal ScheduleFormatStyle(IFormatStyleOwner owner, PredefinedStyle predefinedStyle)
        {
            // The owner is stored before Reset so owner-dependent code sees it, while invalidation
            // stays off until Reset returns, so the owner gets no layout call during construction.
            this.owner = owner;
            this.predefinedStyle = predefinedStyle;
            this.invalidationEnabled = false;
            this.Reset();
            this.invalidationEnabled = true;
        }

        /// <summary>
        /// Gets the parent Schedule object.
        /// </summary>
        /// <value>The parent Schedule object.</value>
        [Browsable(false)]
        public Schedule Schedule
        {
            get
            {
                // Without an owner there is no parent to ask, so null is returned instead of
                // dereferencing.
                if (this.owner == null)
                {
                    return null;
                }

                return this.owner.Schedule;
            }
        }

        /// <summary>
        /// Resets the format style to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Clears every explicit value back to its sentinel; predefinedStyle, owner and
            // identifier are not touched, so the style keeps its role and its name.
            this.backColor = System.Drawing.Color.Empty;
            this.alpha = -1;
            this.backColorAlphaMode = AlphaMode.Empty;
            this.foreColorAlphaMode = AlphaMode.Empty;
            this.font = null;
            this.fontBold = TriState.Empty;
            this.fontItalic = TriState.Empty;
            this.fontStrikeout = TriState.Empty;
            this.fontUnderline = TriState.Empty;
            this.foreColor = Color.Empty;
            this.fontScale = 1.0f;
            this.blend = -1.0f;
            this.blendGradient = -1.0f;
            this.backColorGradient = Color.Empty;
            this.backgroundGradientMode = BackgroundGradientMode.Empty;

            // Recomputes the default fields; with a null color scheme SetFormatStyle starts from
            // the system colors, and the Office scheme and custom color arguments only matter in
            // its Office branches.
            this.SetFormatStyle(VisualStyle.Default, null, OfficeColorScheme.Default, Color.Empty, null);
            // Notifies the owner only when invalidation is enabled, which is not the case while a
            // constructor is running.
            this.InvalidateStyle();
        }

        /// <summary>
        /// Gets a value indicating whether the member should be serialized to the designer-generated code.
        /// </summary>
        /// <returns>True if the member should be serialized, False otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Returns true as soon as any explicit value differs from its sentinel. It checks
            // exactly the fields IsEmpty checks, so it always equals the negation of IsEmpty;
            // predefinedStyle and identifier play no part.
            if (!backColor.IsEmpty)
            {
                return true;
            }
            if (font != null)
            {
                return true;
            }
            if (fontBold != TriState.Empty)
            {
                return true;
            }
            if (fontItalic != TriState.Empty)
            {
                return true;
            }
            if (fontStrikeout != TriState.Empty)
            {
                return true;
            }
            if (fontUnderline != TriState.Empty)
            {
                return true;
            }
            if (!foreColor.IsEmpty)
            {
                return true;
            }
            if (this.fontScale != 1.0f)
            {
                return true;
            }
            if (this.blend != -1.0f)
            {
                return true;
            }
            if (this.blendGradient != -1.0f)
            {
                return true;
            }
            if (!this.backColorGradient.IsEmpty)
            {
                return true;
            }
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                return true;
            }
            if (this.alpha != -1)
            {
                return true;
            }
            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                return true;
            }
            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                return true;
            }


            return false;
        }

        internal bool IsDefault()
        {
            // A predefined style owned directly by the Schedule is never reported as default, even
            // with no explicit values. For any other owner, or none (the type test fails on null),
            // the answer is IsEmpty.
            if (this.predefinedStyle != PredefinedStyle.None)
            {
                if (this.owner is Schedule)
                {
                    return false;
                }
            }
            return this.IsEmpty();
        }

        internal bool IsEmpty()
        {
            // Empty means every explicit field still holds its sentinel: empty colors and gradient
            // mode, no font, scale 1, Empty TriStates and alpha modes, and -1 for alpha and both
            // blends. Override treats an empty style without a predefined style as a no-op.
            if (!backColor.IsEmpty)
            {
                return false;
            }
            if (this.font != null)
            {
                return false;
            }
            if (this.fontScale != 1.0f)
            {
                return false;
            }
            if (this.fontBold != TriState.Empty)
            {
                return false;
            }
            if (this.fontItalic != TriState.Empty)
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
            if (!foreColor.IsEmpty)
            {
                return false;
            }
            if (this.blend != -1.0f)
            {
                return false;
            }
            if (this.blendGradient != -1.0f)
            {
                return false;
            }
            if (!this.backColorGradient.IsEmpty)
            {
                return false;
            }
            if (this.backgroundGradientMode != BackgroundGradientMode.Empty)
            {
                return false;
            }
            if (this.alpha != -1)
            {
                return false;
            }
            if (this.foreColorAlphaMode != AlphaMode.Empty)
            {
                return false;
            }
            if (this.backColorAlphaMode != AlphaMode.Empty)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initializes a new instance of the ScheduleFormatStyle class.
        /// </summary>
        /// <param name="baseStyle">The style whose values are copied.</param>
        public ScheduleFormatStyle(ScheduleFormatStyle baseStyle)
        {
            // The copy is always a plain style, even when the base was predefined, and its own
            // default fields keep their empty initial values.
            this.predefinedStyle = PredefinedStyle.None;
            // BackColor, ForeColor, BackColorGradient and BackgroundGradientMode are read through
            // the base's getters, so its scheme defaults become explicit values in the copy.
            // Example: a Header base with no back color of its own passes its default back color
            // on as an explicit BackColor.
            this.backColor = baseStyle.BackColor;
            // A materialized font already carries its bold, italic, strikeout and underline state,
            // so it is cloned and the TriStates cleared; without a font the TriStates are copied
            // so a later ResolveFont applies them.
            if (baseStyle.font != null)
            {
                this.font = (Font)baseStyle.font.Clone();
                this.fontBold = TriState.Empty;
                this.fontItalic = TriState.Empty;
                this.fontStrikeout = TriState.Empty;
                this.fontUnderline = TriState.Empty;
            }
            else
            {
                this.font = null;
                this.fontBold = baseStyle.fontBold;
                this.fontItalic = baseStyle.fontItalic;
                this.fontStrikeout = baseStyle.fontStrikeout;
                this.fontUnderline = baseStyle.fontUnderline;
            }
            this.foreColor = baseStyle.ForeColor;
            this.fontScale = baseStyle.fontScale;
            this.blend = baseStyle.blend;
            this.blendGradient = baseStyle.blendGradient;
            this.backColorGradient = baseStyle.BackColorGradient;
            this.backgroundGradientMode = baseStyle.BackgroundGradientMode;
            // The copy shares the base's owner, so its blend and blend-color fallbacks come from
            // the same place.
            this.owner = baseStyle.owner;
            this.alpha = baseStyle.alpha;
            this.backColorAlphaMode = baseStyle.backColorAlphaMode;
            this.foreColorAlphaMode = baseStyle.foreColorAlphaMode;

            // Unset alpha and alpha modes are filled from the owner at copy time, so the copy
            // keeps those values even if the owner's defaults change later. Example: base alpha -1
            // with owner DefaultAlpha 200 gives the copy alpha 200.
            if (this.alpha == -1 && baseStyle.owner != null)
            {
                this.alpha = baseStyle.owner.DefaultAlpha;
            }

            if (this.backColorAlphaMode == AlphaMode.Empty && baseStyle.owner != null)
            {
                this.backColorAlphaMode = baseStyle.owner.BackColorAlphaMode;
            }

            if (this.foreColorAlphaMode == AlphaMode.Empty && baseStyle.owner != null)
            {
                this.foreColorAlphaMode = baseStyle.owner.ForeColorAlphaMode;
            }



            // Invalidation is left off, so changes made later through the copy's setters never
            // call the owner.
            this.invalidationEnabled = false;
        }

        internal ScheduleFormatStyle Clone()
        {
            // Starts from a fresh reset instance with no owner, so the clone notifies nobody and
            // its getters use the ownerless fallbacks. Colors go through this style's getters,
            // turning its defaults into explicit values, while unset alpha values stay -1 instead
            // of being filled from an owner.
            ScheduleFormatStyle formatStyle = new ScheduleFormatStyle();

            formatStyle.predefinedStyle = PredefinedStyle.None;
            formatStyle.backColor = this.BackColor;
            // Same font rule as the copy constructor: a cloned font with cleared TriStates, or the
            // TriStates alone when no font is materialized.
            if (this.font != null)
            {
                formatStyle.font = (Font)this.font.Clone();
                formatStyle.fontBold = TriState.Empty;
                formatStyle.fontItalic = TriState.Empty;
                formatStyle.fontStrikeout = TriState.Empty;
                formatStyle.fontUnderline = TriState.Empty;
            }
            else
            {
                formatStyle.fontBold = this.fontBold;
                formatStyle.fontItalic = this.fontItalic;
                formatStyle.fontStrikeout = this.fontStrikeout;
                formatStyle.fontUnderline = this.fontUnderline;
            }

            formatStyle.alpha = this.alpha;
            formatStyle.backColorAlphaMode = this.backColorAlphaMode;
            formatStyle.foreColorAlphaMode = this.foreColorAlphaMode;

            formatStyle.foreColor = this.ForeColor;
            formatStyle.fontScale = this.fontScale;
            formatStyle.blend = this.blend;
            formatStyle.blendGradient = this.blendGradient;
            formatStyle.backColorGradient = this.BackColorGradient;
            formatStyle.backgroundGradientMode = this.BackgroundGradientMode;

            return formatStyle;
        }

        internal float GetFontScale()
        {
            return this.fontScale;
        }

        internal void SetFontScale(float value)
        {
            // Accepts 0 through 2 inclusive; 2.5 or -0.1 throws. A materialized font is rescaled
            // at once, otherwise the scale takes effect when ResolveFont next builds a font.
            if (value < 0 || value > 2)
            {
                throw new ArgumentOutOfRangeException();
            }

            this.fontScale = value;
            if (this.font != null)
            {
                ApplyFontScale(this.font);
            }
        }

        /// <summary>
        /// Overrides the ScheduleFormatStyle applied at this ScheduleFormatStyle.
        /// </summary>
        /// <param name="anotherStyle">ScheduleFormatStyle to override. By passing null this method will return this instance.</param>
        /// <remarks>Unless anotherStyle is null or empty, this method will return a new instance of a ScheduleFormatStyle.</remarks>
        /// <returns>A new ScheduleFormatStyle</returns>
        internal ScheduleFormatStyle Override(ScheduleFormatStyle anotherStyle)
        {
            // A null style, or a plain style with no explicit values, changes nothing, so this
            // same instance is returned without a copy. A predefined style with no explicit values
            // still falls through and yields a new copy of this style.
            if (anotherStyle == null || (anotherStyle.predefinedStyle == PredefinedStyle.None && anotherStyle.IsEmpty()))
            {
                return this;
            }

            // The copy constructor bakes this style's resolved colors and owner alpha fallbacks
            // into the result; the checks below then replace individual values.
            ScheduleFormatStyle newFormatStyle = new ScheduleFormatStyle(this);

            // Each value of anotherStyle replaces the base value only when it differs from its
            // sentinel; a scale of exactly 1 leaves the base scale in place.
            if (anotherStyle.fontScale != 1.0)
            {
                newFormatStyle.fontScale = anotherStyle.fontScale;
            }



            // BackColor, ForeColor, BackColorGradient and BackgroundGradientMode are read through
            // anotherStyle's getters, so its scheme defaults override as well, while alpha, alpha
            // modes and blends come from its fields and override only when set explicitly.
            // Example: base BackColor red with blend 0.2, overridden by a plain style with only
            // ForeColor blue, gives a red back color, blend 0.2 and blue text.
            if (!anotherStyle.BackColor.IsEmpty)
            {
                newFormatStyle.backColor = anotherStyle.BackColor;
            }

            if (anotherStyle.alpha != -1)
            {
                newFormatStyle.alpha = anotherStyle.alpha;
            }

            if (anotherStyle.backColorAlphaMode != AlphaMode.Empty)
            {
                newFormatStyle.backColorAlphaMode = anotherStyle.backColorAlphaMode;
            }

            if (anotherStyle.foreColorAlphaMode != AlphaMode.Empty)
            {
                newFormatStyle.foreColorAlphaMode = anotherStyle.foreColorAlphaMode;
            }


            if (!anotherStyle.ForeColor.IsEmpty)
            {
                newFormatStyle.foreColor = anotherStyle.ForeColor;
            }

            if (anotherStyle.blend != -1.0f)
            {
                newFormatStyle.blend = anotherStyle.blend;
            }

            if (anotherStyle.blendGradient != -1.0f)
            {
                newFormatStyle.blendGradient = anotherStyle.blendGradient;
            }

            if (!anotherStyle.BackColorGradient.IsEmpty)
            {
                newFormatStyle.backColorGradient = anotherStyle.BackColorGradient;
            }

            if (anotherStyle.BackgroundGradientMode != BackgroundGradientMode.Empty)
            {
                newFormatStyle.backgroundGradientMode = anotherStyle.BackgroundGradientMode;
            }

            // An explicit font on anotherStyle wins outright: the copy's own font is disposed and
            // replaced by a clone, and anotherStyle's TriStates are ignored because the clone
            // carries its own style.
            if (anotherStyle.font != null)
            {
                if (newFormatStyle.font != null)
                {
                    newFormatStyle.font.Dispose();
                }
                newFormatStyle.font = (Font)anotherStyle.font.Clone();
            }
            else
            {
                // Without an overriding font, each TriState that anotherStyle sets replaces the
                // base flag, one by one.
                if (anotherStyle.fontBold != TriState.Empty)
                {
                    newFormatStyle.fontBold = anotherStyle.fontBold;
                }
                if (anotherStyle.fontItalic != TriState.Empty)
                {
                    newFormatStyle.fontItalic = anotherStyle.fontItalic;
                }
                if (anotherStyle.fontStrikeout != TriState.Empty)
                {
                    newFormatStyle.fontStrikeout = anotherStyle.fontStrikeout;
                }
                if (anotherStyle.fontUnderline != TriState.Empty)
                {
                    newFormatStyle.fontUnderline = anotherStyle.fontUnderline;
                }

                // A font inherited from the base must be rebuilt so the merged TriStates show in
                // it; with no font the flags wait until ResolveFont builds one.
                if (newFormatStyle.font != null)
                {
                    newFormatStyle.UpdateFont();
                }
            }


            return newFormatStyle;
        }

        /// <summary>
        /// Gets or sets the background color of the ScheduleFormatStyle.
        /// </summary>
        /// <value>The background color.</value>
        [Description("The background color of this ScheduleFormatStyle.")]
        public Color BackColor
        {
            // Reading falls back to the scheme default when no explicit color is set; the setter
            // stores the raw value, so assigning Color.Empty returns the property to its default.
            get { return this.backColor.IsEmpty ? this.defaultBackColor : this.backColor; }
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
        /// Gets or sets the background color to use in the linear gradient pattern of the ScheduleFormatStyle.
        /// </summary>
        /// <value>The background color gradient.</value>
        [Description("Specifies the background color used in a linear gradient pathern.")]
        public Color BackColorGradient
        {
            // Same fallback rule as BackColor, using the default gradient color chosen by the
            // visual style.
            get { return this.backColorGradient.IsEmpty ? this.defaultBackColorGradient : backColorGradient; }
            set
            {
                if (value != backColorGradient)
                {
                    backColorGradient = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resets the BackColorGradient property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColorGradient()
        {
            // Assigning Empty through the property restores the scheme default and notifies the
            // owner when the value actually changed.
            this.BackColorGradient = Color.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether the member should be serialized to the designer-generated code.
        /// </summary>
        /// <returns>True if the member should be serialized, False otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColorGradient()
        {
            // Tests the raw field, so a gradient color that comes only from the scheme default is
            // not serialized.
            return !this.backColorGradient.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the background gradient mode of the ScheduleFormatStyle.
        /// </summary>
        /// <value>The background gradient mode.</value>
        [Description("Specifies if a linear gradient will be applied and its direction.")]
        public BackgroundGradientMode BackgroundGradientMode
        {
            // An unset mode yields the visual style's default mode, which may itself be Empty.
            get { return this.backgroundGradientMode == BackgroundGradientMode.Empty ? defaultBackgroundGradientMode : this.backgroundGradientMode; }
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
        /// Gets a value indicating whether the member should be serialized to the designer-generated code.
        /// </summary>
        /// <returns>True if the member should be serialized, False otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundGradientMode()
        {
            // Only an explicitly chosen mode is serialized, never one supplied by the scheme.
            return !this.backgroundGradientMode.Equals(BackgroundGradientMode.Empty);
        }

        /// <summary>
        /// Rests the BackgroundGradientMode property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundGradientMode()
        {
            // Going through the property means the owner is notified only if a mode had been set.
            this.BackgroundGradientMode = BackgroundGradientMode.Empty;
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            // Assigning Empty brings back the scheme default on the next read.
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether the member should be serialized to the designer-generated code.
        /// </summary>
        /// <returns>True if the member should be serialized, False otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Tests the raw field, so a back color coming only from the scheme default is not
            // written to designer code.
            return !this.backColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the foreground color of the ScheduleFormatStyle.
        /// </summary>
        /// <value>The foreground color.</value>
        [Description("Specifies the foreground color of the ScheduleFormatStyle.")]
        public Color ForeColor
        {
            // Falls back to the scheme's default fore color when none is set explicitly; the
            // default may itself be empty.
            get { return this.foreColor.IsEmpty ? this.defaultForeColor : foreColor; }
            set
            {
                if (value != foreColor)
                {
                    foreColor = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForeColor()
        {
            // Assigning Empty brings back the scheme default fore color on the next read.
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether the member should be serialized to the designer-generated code.
        /// </summary>
        /// <returns>True if the member should be serialized, False otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            // Tests the raw field, so only an explicit fore color is serialized.
            return !this.foreColor.IsEmpty;
        }

        internal Font GetFont()
        {
            // Returns only the materialized font, which is null until ResolveFont or SetFont
            // assigns one; callers that need a usable font go through ResolveFont.
            return this.font;
        }

        internal void SetFont(Font value)
        {
            // Compares by reference, so assigning the same Font object again does nothing and does
            // not notify.
            if (value != this.font)
            {
                this.font = value;
                this.InvalidateStyle();
            }
        }

        private void ApplyFontScale(Font f)
        {
            // At scale 1 the given font is adopted as it is. Otherwise a new font with the same
            // family and style and the size multiplied by the scale is built first, and only then
            // is the previously stored font disposed, since f may be that same object. Example:
            // size 10 at scale 1.5 becomes 15.
            if (this.fontScale == 1.0f)
            {
                this.font = f;
            }
            else
            {
                Font old = this.font;
                this.font = new Font(f.FontFamily, f.Size * this.fontScale, f.Style);
                if (old != null)
                {
                    old.Dispose();
                }
            }
        }

        internal Font ResolveFont(Font f)
        {
            // Once a font is materialized it is returned for every later call, whatever base font
            // is passed, until DisposeResources or SetFormatStyle clears it.
            if (this.font != null)
            {
                return this.font;
            }
            // With no font flag set and scale 1 the caller's font is returned as is, and nothing
            // is cached or owned here.
            if (this.fontBold == TriState.Empty && this.fontItalic == TriState.Empty && this.fontStrikeout == TriState.Empty &&
                this.fontUnderline == TriState.Empty)
            {
                if (this.fontScale == 1.0)
                {
                    return f;
                }

                // Otherwise a private clone is made, so the caller's font is neither changed nor
                // disposed; it is scaled first and then restyled from the TriStates.
                this.font = (Font)f.Clone();
                this.ApplyFontScale(this.font);
                this.UpdateFont();
                return this.font;
            }
            // Same clone, scale and restyle sequence when any flag is set. Example: a 9 point
            // regular base font with FontBold True at scale 1 becomes a 9 point bold font.
            this.font = (Font)f.Clone();
            this.ApplyFontScale(this.font);
            this.UpdateFont();
            return this.font;
        }

        internal void UpdateFont()
        {
            // Rebuilds the materialized font from its own name and point size so that each Empty
            // TriState keeps the current flag while True or False forces it. The size is read in
            // points and the new Font uses the point unit, so a font defined in another unit keeps
            // its visual size.
            if (this.font != null)
            {
                string family = this.font.Name;
                float size = this.font.SizeInPoints;

                bool b, i, s, u;
                FontStyle fontStyle = FontStyle.Regular;

                if (this.fontBold == TriState.Empty)
                {
                    b = this.font.Bold;
                }
                else if (this.fontBold == TriState.False)
                {
                    b = false;
                }
                else
                {
                    b = true;
                }

                if (this.fontItalic == TriState.Empty)
                {
                    i = this.font.Italic;
                }
                else if (this.fontItalic == TriState.False)
                {
                    i = false;
                }
                else
                {
                    i = true;
                }

                if (this.fontStrikeout == TriState.Empty)
                {
                    s = this.font.Strikeout;
                }
                else if (this.fontStrikeout == TriState.False)
                {
                    s = false;
                }
                else
                {
                    s = true;
                }

                if (this.fontUnderline == TriState.Empty)
                {
                    u = this.font.Underline;
                }
                else if (this.fontUnderline == TriState.False)
                {
                    u = false;
                }
                else
                {
                    u = true;
                }

                // The four flags are combined into one style. Example: a bold italic font with
                // FontItalic False and the other TriStates Empty ends up Bold only.
                if (b)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (i)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (s)
                {
                    fontStyle |= FontStyle.Strikeout;
                }
                if (u)
                {
                    fontStyle |= FontStyle.Underline;
                }

                // The old font is disposed before the new one replaces it, so any reference handed
                // out earlier by ResolveFont or GetFont becomes unusable after a flag change.
                this.font.Dispose();
                this.font = null;
                this.font = new Font(family, size, fontStyle);
            }
        }

        /// <summary>
        /// Indicates whether the Font object used is bold.
        /// </summary>
        [Description("Indicates whether the Font object used is bold."), DefaultValue(TriState.Empty)]
        public TriState FontBold
        {
            get { return this.fontBold; }
            set
            {
                // Rejects values outside the TriState enum. A materialized font is rebuilt at
                // once; otherwise the flag is applied the next time ResolveFont builds a font.
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.fontBold)
                {
                    this.fontBold = value;
                    if (this.font != null)
                    {
                        this.UpdateFont();
                    }
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Indicates whether the Font object used is italic.
        /// </summary>
        [Description("Indicates whether the Font object used is italic."), DefaultValue(TriState.Empty)]
        public TriState FontItalic
        {
            get { return this.fontItalic; }
            set
            {
                // Same validation, rebuild and notify order as FontBold.
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.fontItalic)
                {
                    this.fontItalic = value;
                    if (this.font != null)
                    {
                        this.UpdateFont();
                    }
                    this.InvalidateStyle();
                }
            }
        }

        private Brush CreateGradientBrush(Color linearGradientStart, Color linearGradientEnd, Rectangle rect, BackgroundGradientMode
                                                                                                 mode, int alpha, AlphaMode am)
        {
            // An unset alpha mode counts as Opaque, which leaves both colors with whatever alpha
            // they already carry. Transparent gives no brush at all, so callers receive null.
            if (am == AlphaMode.Empty)
            {
                am = AlphaMode.Opaque;
            }
            switch (am)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    // UseAlpha replaces the alpha channel of both ends; an unset alpha of -1
                    // becomes fully opaque 255. Example: alpha 128 turns two opaque colors into
                    // half-transparent ones.
                    if (alpha == -1)
                    {
                        alpha = 255;
                    }
                    linearGradientStart = Color.FromArgb(alpha, linearGradientStart);
                    linearGradientEnd = Color.FromArgb(alpha, linearGradientEnd);
                    break;
            }

            // Horizontal, Vertical, Diagonal and DiagonalBackwards map to gradient angles 0, 90,
            // 45 and 225 degrees; Solid, Empty and any other mode give a solid brush of the start
            // color only.
            switch (mode)
            {
                case BackgroundGradientMode.Horizontal:
                    return new LinearGradientBrush(rect, linearGradientStart, linearGradientEnd, 0.0f);
                case BackgroundGradientMode.Vertical:
                    return new LinearGradientBrush(rect, linearGradientStart, linearGradientEnd, 90.0f);
                case BackgroundGradientMode.Diagonal:
                    return new LinearGradientBrush(rect, linearGradientStart, linearGradientEnd, 45.0f);
                case BackgroundGradientMode.DiagonalBackwards:
                    return new LinearGradientBrush(rect, linearGradientStart, linearGradientEnd, 225.0f);
                default:
                    return new SolidBrush(linearGradientStart);
            }
        }

        /// <summary>
        /// Specifies whether the Font object used is underlined.
        /// </summary>
        [Description("Specifies whether the Font object used is underlined."), DefaultValue(TriState.Empty)]
        public TriState FontUnderline
        {
            get { return this.fontUnderline; }
            set
            {
                // Same validation, rebuild and notify order as FontBold.
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.fontUnderline)
                {
                    this.fontUnderline = value;
                    if (this.font != null)
                    {
                        this.UpdateFont();
                    }
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Specifies whether the Font object used has a horizontal line through the font.
        /// </summary>
        [Description("Specifies whether the Font object used has a horizontal line through the font."),
         DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
        {
            get { return this.fontStrikeout; }
            set
            {
                // Same validation, rebuild and notify order as FontBold.
                if (!Enum.IsDefined(typeof(TriState), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.fontStrikeout)
                {
                    this.fontStrikeout = value;
                    if (this.font != null)
                    {
                        this.UpdateFont();
                    }
                    this.InvalidateStyle();
                }
            }
        }

        private void InvalidateStyle()
        {
            // Does nothing without an owner or while invalidation is suspended.
            if (this.invalidationEnabled && this.owner != null)
            {
                this.owner.InvalidateFormatStyleLayout();
            }
        }

        internal void DisposeResources()
        {
            // Each cached object is set to null after disposal, so calling this twice is harmless
            // and the lazy getters rebuild on their next use.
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

        internal bool HasGradient()
        {
            // Uses the resolved mode, so a scheme default such as Vertical counts; Empty and Solid
            // are the only modes treated as having no gradient.
            return this.BackgroundGradientMode != BackgroundGradientMode.Empty &&
                   !(this.BackgroundGradientMode == BackgroundGradientMode.Solid);
        }

        internal Brush GetBackBrush(Rectangle rect)
        {
            // A solid brush is cached and reused; a gradient brush depends on the rectangle, so it
            // is disposed and rebuilt on every call.
            if (this.backBrush == null || this.HasGradient())
            {
                if (this.backBrush != null)
                {
                    this.backBrush.Dispose();
                    this.backBrush = null;
                }

                if (HasGradient())
                {
                    // The gradient rectangle is widened by one pixel to the left. Example: (10, 0,
                    // 100, 20) becomes (9, 0, 101, 20).
                    rect.X -= 1;
                    rect.Width += 1;

                    // A rectangle with no width or height leaves the brush null, and null is
                    // returned.
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        // Each end is first mixed with the blend color using its own blend factor,
                        // then alpha is applied from the raw alpha and backColorAlphaMode fields,
                        // where unset values mean opaque.
                        this.backBrush = CreateGradientBrush(
                            BlendColors(GetBlendColor(), BackColor, GetBlend()),
                            BlendColors(this.GetBlendColor(), BackColorGradient, this.GetBlendGradient()),
                            rect,
                            this.BackgroundGradientMode,
                            alpha, this.backColorAlphaMode);
                    }
                }
                else if (GetBlend() != 0f && !BackColor.IsEmpty)
                {
                    // A non-zero blend mixes the blend color into the back color. Example: blend
                    // color white, back color (100, 150, 200) and blend 0.2 give (131, 171, 211).
                    this.backBrush = CreateSolidBrush(
                        BlendColors(this.GetBlendColor(), BackColor, GetBlend()),
                        this.alpha, this.backColorAlphaMode);
                }
                else
                {
                    // No blend: the resolved back color as it is, which may be empty, in which
                    // case CreateSolidBrush returns null.
                    this.backBrush = CreateSolidBrush(
                        BackColor, this.alpha, this.backColorAlphaMode);
                }
            }
            return this.backBrush;
        }

        private Brush CreateSolidBrush(Color linearGradientStart, int alpha, AlphaMode am)
        {
            // Returns null for an empty color or a Transparent mode, so callers must skip painting
            // on null. An unset mode counts as Opaque and keeps the color's own alpha.
            if (linearGradientStart == Color.Empty)
            {
                return null;
            }
            if (am == AlphaMode.Empty)
            {
                am = AlphaMode.Opaque;
            }

            switch (am)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    // UseAlpha with an unset alpha of -1 gives 255, a fully opaque brush.
                    if (alpha == -1)
                    {
                        alpha = 255;
                    }
                    return new SolidBrush(Color.FromArgb(alpha, linearGradientStart));
                default:
                    return new SolidBrush(linearGradientStart);
            }
        }

        private Color BlendColors(Color baseColor, Color secondaryColor, float alpha)
        {
            // An empty color on either side makes the other color the result unchanged, so mixing
            // only happens when both colors are real.
            if (baseColor == Color.Empty)
            {
                return secondaryColor;
            }
            if (secondaryColor == Color.Empty)
            {
                return baseColor;
            }

            // Calculate red
            float basedRed = (baseColor.R * alpha) + (secondaryColor.R * (1f - alpha));
            // alpha is the weight of baseColor and 1 - alpha that of secondaryColor, and each sum
            // is rounded to the nearest integer. Example: base red 255, secondary red 100 and
            // alpha 0.2 give 51 + 80 = 131.
            int red = (int)Math.Round(basedRed, 0);

            // Calculate green
            float basedGreen = (baseColor.G * alpha) + (secondaryColor.G * (1f - alpha));
            int green = (int)Math.Round(basedGreen, 0);

            // Calculate blue
            float basedBlue = (baseColor.B * alpha) + (secondaryColor.B * (1f - alpha));
            int blue = (int)Math.Round(basedBlue, 0);

            // Weights from 0 to 1 keep every channel within 255; only the upper bound is clamped.
            if (red > 255)
            {
                red = 255;
            }
            if (green > 255)
            {
                green = 255;
            }
            if (blue > 255)
            {
                blue = 255;
            }

            // The three-argument FromArgb makes the result fully opaque, so any alpha on either
            // input is dropped.
            return Color.FromArgb(red, green, blue);
        }

        internal int GetBackAlpha()
        {
            // Resolves the effective back alpha: the mode comes from this style or else the owner;
            // Transparent gives 0, UseAlpha gives the explicit alpha, then the owner's
            // DefaultAlpha, then 255, and every other mode gives 255. Example: mode Empty, owner
            // mode UseAlpha, alpha -1 and owner DefaultAlpha 180 give 180.
            AlphaMode am = this.backColorAlphaMode;

            if (am == AlphaMode.Empty && this.owner != null)
            {
                am = this.owner.BackColorAlphaMode;
            }

            switch (am)
            {
                case AlphaMode.Transparent:
                    return 0;
                case AlphaMode.UseAlpha:
                    if (this.alpha == -1)
                    {
                        if (this.owner != null)
                        {
                            return this.owner.DefaultAlpha;
                        }
                        return 255;
                    }
                    return this.alpha;
            }
            return 255;
        }

        internal Color GetForeColor(Color defaultColor)
        {
            // The caller's default is used only when neither an explicit nor a scheme fore color
            // exists.
            Color foreColor = this.ForeColor;
            if (foreColor == Color.Empty)
            {
                foreColor = defaultColor;
            }

            // Only this style's own ForeColorAlphaMode is consulted, not the owner's; Transparent
            // returns Color.Empty.
            if (this.ForeColorAlphaMode == AlphaMode.Transparent)
            {
                return Color.Empty;
            }

            if (this.ForeColorAlphaMode == AlphaMode.UseAlpha)
            {
                // An unset alpha of -1 means 255. Example: alpha 100 with a black fore color gives
                // black at alpha 100.
                int a = this.alpha == -1 ? 255 : this.alpha;
                return Color.FromArgb(a, foreColor);
            }

            return foreColor;
        }

        internal Brush GetForeBrush(Color defaultColor)
        {
            Color foreColor = this.ForeColor;
            if (foreColor == Color.Empty)
            {
                foreColor = defaultColor;
            }

            // The brush is built from the color resolved on the first call and reused until
            // DisposeResources, so later default colors are ignored while it is cached. When the
            // color is empty or the mode Transparent the result is null and a new attempt is made
            // on the next call.
            if (this.foreBrush == null)
            {
                this.foreBrush = CreateSolidBrush(foreColor, alpha, this.foreColorAlphaMode);
            }

            return this.foreBrush;
        }

        internal PredefinedStyle GetPredefinedStyle()
        {
            return predefinedStyle;
        }

        /// <summary>
        /// Indicates the percentage of the BlendColor to blend with the BackColor.
        /// </summary>
        [Description("Indicates the percentage of the BlendColor to blend with the BackColor."),
         DefaultValue(-1.0f)]
        public float Blend
        {
            get { return this.blend; }
            set
            {
                // Accepts 0 through 1 or exactly -1, the unset sentinel. Example: 0.5 and -1 pass,
                // while 1.5 and -0.5 throw.
                if (value < 0.0f || value > 1.0f)
                {
                    if (value != -1.0f)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                if (value != this.blend)
                {
                    this.blend = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Indicates the percentage of the BlendColor to blend with the BackColorGradient.
        /// </summary>
        [Description("Indicates the percentage of the BlendColor to blend with the BackColorGradient.")
         , DefaultValue(-1.0f)]
        public float BlendGradient
        {
            get { return this.blendGradient; }
            set
            {
                // Same range rule as Blend: 0 through 1, or -1 to clear the value.
                if (value < 0.0f || value > 1.0f)
                {
                    if (value != -1.0f)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                if (value != this.blendGradient)
                {
                    this.blendGradient = value;
                    this.InvalidateStyle();
                }
            }
        }

        internal float GetBlend()
        {
            // An unset blend takes the owner's DefaultBlend, or 0, meaning no mixing, when there
            // is no owner.
            if (this.blend == -1.0)
            {
                if (this.owner != null)
                {
                    return this.owner.DefaultBlend;
                }
                else
                {
                    return 0f;
                }
            }

            return this.blend;
        }

        internal string GetIdentifier()
        {
            return this.identifier;
        }

        internal void SetIdentifier(string value)
        {
            this.identifier = value;
        }

        internal float GetBlendGradient()
        {
            // Falls back to the same owner DefaultBlend as GetBlend, so both gradient ends share
            // one default factor.
            if (this.blendGradient == -1.0)
            {
                if (this.owner != null)
                {
                    return this.owner.DefaultBlend;
                }
                else
                {
                    return 0f;
                }
            }
            return this.blendGradient;
        }

        internal Color GetBlendColor()
        {
            // The color mixed into the back colors: the owner's BlendColor, or the system window
            // color without an owner.
            if (this.owner != null)
            {
                return this.owner.BlendColor;
            }
            return SystemColors.Window;
        }

        internal Color GetBlendedBackColor()
        {
            // Only an empty color with zero blend is returned untouched. With an empty back color
            // and a non-zero blend, BlendColors returns the blend color itself, so the element
            // takes on the blend color.
            if (BackColor.IsEmpty && this.GetBlend() == 0)
            {
                return BackColor;
            }

            Color response = this.BlendColors(this.GetBlendColor(), BackColor, GetBlend());
            return response;
        }

        /// <summary>
        /// Represents the alpha component that will be applied to colors in the FormatStyle.
        /// </summary>
        [Description("Represents the alpha component that will be applied to colors in the FormatStyle."),
         DefaultValue(-1)]
        public int Alpha
        {
            get { return this.alpha; }
            set
            {
                // Accepts -1, the unset sentinel, through 255; 256 or -2 throws.
                if (value < -1 || value > 255)
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (value != this.alpha)
                {
                    this.alpha = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines how alpha should be combined with the background color.
        /// </summary>
        [Description("Determines how alpha should be combined with the background color."),
         DefaultValue(AlphaMode.Empty)]
        public AlphaMode BackColorAlphaMode
        {
            get { return this.backColorAlphaMode; }
            set
            {
                // Rejects values not defined in AlphaMode; an unchanged value does not notify.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.backColorAlphaMode)
                {
                    this.backColorAlphaMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Determines how alpha should be combined with the foreground color.
        /// </summary>
        [Description("Determines how alpha should be combined with the foreground color."),
         DefaultValue(AlphaMode.Empty)]
        public AlphaMode ForeColorAlphaMode
        {
            get { return this.foreColorAlphaMode; }
            set
            {
                // Same validation and notify rule as BackColorAlphaMode.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.foreColorAlphaMode)
                {
                    this.foreColorAlphaMode = value;
                    this.InvalidateStyle();
                }
            }
        }

        internal void SetOffice2007Scheme(
            OfficeColorScheme scheme,
            Color customColor,
            Office2007ControlRenderer office2007Renderer
            )
        {
            // A Default scheme is swapped for the application-wide default scheme and an empty
            // custom color for the default custom color before dispatch, so the inner Default case
            // is reached only if that conversion itself yields Default.
            if (scheme == OfficeColorScheme.Default)
            {
                scheme = VisualStyleManager.DefaultOfficeColorScheme.ToOfficeColorScheme();
            }

            if (customColor.IsEmpty)
            {
                customColor = VisualStyleManager.DefaultOfficeCustomColor;
            }

            // Blue, Silver and Black assign fixed default colors per predefined style, Appointment
            // and Day keep empty defaults, and Custom derives every default from the custom color.
            switch (scheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Appointment:
                        case PredefinedStyle.Day:
                            break;
                        case PredefinedStyle.Trailing:
                            // The renderer is fetched only when a style needs it and none was
                            // passed, using the resolved scheme and custom color.
                            if (office2007Renderer == null)
                            {
                                office2007Renderer =
                                    Office2007SchemeInformation.GetControlRenderer(scheme.Convert(), customColor)
                                    ;
                            }
                            this.defaultForeColor = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = Color.FromArgb(230, 237, 247);
                            break;
                        case PredefinedStyle.AllDay:
                            this.defaultBackColor = Color.FromArgb(165, 191, 225);
                            break;
                        case PredefinedStyle.TimeNavigator:
                            this.defaultBackColor = Color.FromArgb(227, 239, 255);
                            if (office2007Renderer == null)
                            {
                                office2007Renderer =
                                    Office2007SchemeInformation.GetControlRenderer(scheme.Convert(), customColor)
                                    ;
                            }
                            this.defaultForeColor = office2007Renderer.ControlTextColor;
                            break;
                        case PredefinedStyle.Header:
                            this.defaultBackColor = Color.FromArgb(229, 236, 246);
                            this.defaultBackColorGradient = Color.FromArgb(210, 223, 240);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                            break;
                        case PredefinedStyle.Selected:
                            this.defaultBackColor = Color.FromArgb(41, 76, 122);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            if (office2007Renderer == null)
                            {
                                office2007Renderer = Office2007SchemeInformation.GetControlRenderer(
                                    scheme.Convert(), customColor);
                            }
                            this.defaultBackColor = office2007Renderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:

                            this.defaultBackColor = Color.FromArgb(165, 191, 225);
                            break;

                    }

                    break;
                case OfficeColorScheme.Silver:
                case OfficeColorScheme.Black:
                    // Same structure as the Blue branch with its own constants; Silver and Black
                    // share these values in this version.
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Appointment:
                        case PredefinedStyle.Day:
                            break;
                        case PredefinedStyle.Trailing:
                            if (office2007Renderer == null)
                            {
                                office2007Renderer =
                                    Office2007SchemeInformation.GetControlRenderer(scheme.Convert(), customColor)
                                    ;
                            }
                            this.defaultForeColor = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = Color.FromArgb(232, 234, 236);
                            break;
                        case PredefinedStyle.AllDay:
                            this.defaultBackColor = Color.FromArgb(199, 203, 209);
                            break;
                        case PredefinedStyle.TimeNavigator:
                            this.defaultBackColor = Color.FromArgb(240, 241, 242);
                            if (office2007Renderer == null)
                            {
                                office2007Renderer =
                                    Office2007SchemeInformation.GetControlRenderer(scheme.Convert(), customColor)
                                    ;
                            }
                            this.defaultForeColor = office2007Renderer.ControlTextColor;
                            break;
                        case PredefinedStyle.Header:
                            this.defaultBackColor = Color.FromArgb(220, 223, 226);
                            this.defaultBackColorGradient = Color.FromArgb(206, 209, 214);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                            break;
                        case PredefinedStyle.Selected:
                            this.defaultBackColor = Color.FromArgb(76, 83, 92);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            if (office2007Renderer == null)
                            {
                                office2007Renderer = Office2007SchemeInformation.GetControlRenderer(
                                    scheme.Convert(), customColor);
                            }
                            this.defaultBackColor = office2007Renderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:

                            this.defaultBackColor = Color.FromArgb(199, 203, 209);
                            break;
                    }
                    break;
                case OfficeColorScheme.Custom:
                    // The custom color, already defaulted above, drives every default through
                    // brightness-based mixing.
                    this.SetOffice2007CustomScheme(customColor, office2007Renderer);
                    break;
            }
        }

        /// <summary>
        /// Depends only on the given window color and system colors, not on any Office scheme;
        /// AlternatingDay and None match no case, so their defaults stay empty.
        /// </summary>
        internal void SetVS2010Scheme(Color windowColor)
        {
            switch (this.predefinedStyle)
            {
                case PredefinedStyle.Appointment:
                    this.defaultBackColor = windowColor;
                    break;
                case PredefinedStyle.Day:

                    break;
                case PredefinedStyle.Trailing:
                    // Uses the system gray text color directly rather than a color scheme's gray
                    // text.
                    this.defaultForeColor = SystemColors.GrayText;
                    break;
                case PredefinedStyle.WorkHour:
                    this.defaultBackColor = Color.FromArgb(255, 255, 255);
                    break;
                case PredefinedStyle.Hour:
                    this.defaultBackColor = Color.FromArgb(241, 243, 248);
                    break;
                case PredefinedStyle.AllDay:
                    this.defaultBackColor = Color.FromArgb(70, 90, 125);
                    break;
                case PredefinedStyle.TimeNavigator:
                    this.defaultBackColor = Color.FromArgb(247, 248, 249);
                    this.defaultBackColorGradient = Color.FromArgb(206, 212, 223);

                    this.defaultForeColor = Color.Black;
                    break;
                case PredefinedStyle.Header:
                    // Header derives both gradient ends by mixing fixed colors with white through
                    // ScheduleHelper.Blend.
                    this.defaultBackColor = ScheduleHelper.Blend(Color.FromArgb(188, 199, 216), Color.White, 75);
                    this.defaultBackColorGradient = ScheduleHelper.Blend(Color.FromArgb(70, 90, 125), Color.White, 50);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                    break;
                case PredefinedStyle.Selected:
                    this.defaultBackColor = Color.FromArgb(156, 199, 230);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                    break;
                case PredefinedStyle.SelectedInactive:
                    this.defaultBackColor = Color.FromArgb(229, 235, 241);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                    break;
            }
        }

        /// <summary>
        /// Resolves the scheme and custom color like the Office 2007 version, but dereferences the
        /// renderer without a null check, so callers must pass one whenever Trailing,
        /// SelectedInactive or a custom scheme's TimeNavigator can be reached.
        /// </summary>
        internal void SetOffice2010Scheme(OfficeColorScheme scheme, Color customColor, Office2007ControlRenderer office2007Renderer)
        {
            if (scheme == OfficeColorScheme.Default)
                scheme = VisualStyleManager.DefaultOfficeColorScheme.ToOfficeColorScheme();

            if (customColor.IsEmpty)
                customColor = VisualStyleManager.DefaultOfficeCustomColor;

            switch (scheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Appointment:
                        case PredefinedStyle.Day:
                            break;
                        case PredefinedStyle.Trailing:
                            this.defaultForeColor = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = Color.FromArgb(230, 237, 247);
                            break;
                        case PredefinedStyle.AllDay:
                            this.defaultBackColor = Color.FromArgb(165, 191, 225);
                            break;
                        case PredefinedStyle.TimeNavigator:
                            this.defaultBackColor = Color.FromArgb(207, 221, 238);
                            this.defaultForeColor = Color.Black;
                            break;
                        case PredefinedStyle.Header:
                            this.defaultBackColor = Color.FromArgb(225, 237, 250);
                            this.defaultBackColorGradient = Color.FromArgb(208, 223, 238);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                            break;
                        case PredefinedStyle.Selected:
                            this.defaultBackColor = Color.FromArgb(41, 76, 122);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            this.defaultBackColor = office2007Renderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:
                            this.defaultBackColor = Color.FromArgb(165, 191, 225);
                            break;

                    }

                    break;
                case OfficeColorScheme.Silver:
                    // In this version Silver and Black each have their own table.
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Appointment:
                        case PredefinedStyle.Day:
                            break;
                        case PredefinedStyle.Trailing:
                            this.defaultForeColor = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = Color.FromArgb(232, 234, 236);
                            break;
                        case PredefinedStyle.AllDay:
                            this.defaultBackColor = Color.FromArgb(204, 210, 217);
                            break;
                        case PredefinedStyle.TimeNavigator:
                            this.defaultBackColor = Color.FromArgb(233, 237, 241);
                            this.defaultForeColor = Color.Black;
                            break;
                        case PredefinedStyle.Header:
                            this.defaultBackColor = Color.FromArgb(241, 243, 244);
                            this.defaultBackColorGradient = Color.FromArgb(233, 237, 241);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                            break;
                        case PredefinedStyle.Selected:
                            this.defaultBackColor = Color.FromArgb(76, 83, 92);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            this.defaultBackColor = office2007Renderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:
                            this.defaultBackColor = Color.FromArgb(199, 203, 209);
                            break;
                    }
                    break;
                case OfficeColorScheme.Black:
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Appointment:
                        case PredefinedStyle.Day:
                            break;
                        case PredefinedStyle.Trailing:
                            this.defaultForeColor = office2007Renderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = Color.FromArgb(232, 234, 236);
                            break;
                        case PredefinedStyle.AllDay:
                            this.defaultBackColor = Color.FromArgb(139, 139, 139);
                            break;
                        case PredefinedStyle.TimeNavigator:
                            this.defaultBackColor = Color.FromArgb(191, 191, 191);
                            this.defaultForeColor = Color.Black;
                            break;
                        case PredefinedStyle.Header:
                            this.defaultBackColor = Color.FromArgb(179, 179, 179);
                            this.defaultBackColorGradient = Color.FromArgb(161, 161, 161);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                            break;
                        case PredefinedStyle.Selected:
                            this.defaultBackColor = Color.FromArgb(76, 83, 92);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            this.defaultBackColor = office2007Renderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:
                            this.defaultBackColor = Color.FromArgb(199, 203, 209);
                            break;
                    }
                    break;
                case OfficeColorScheme.Custom:
                    this.SetOffice2010CustomScheme(customColor, office2007Renderer);
                    break;
            }

        }

        private void SetOffice2010CustomScheme(Color customColor, Office2007ControlRenderer officeRenderer)
        {
            // GetBrightness returns the HSL lightness from 0 to 1, the mean of the largest and
            // smallest RGB channel. Example: (40, 40, 80) gives (80 + 40) / 2 / 255, about 0.24,
            // which takes the dark branch.
            float brightness = customColor.GetBrightness();

            if (brightness <= 0.35)
            {
                // Dark colors are first mixed with white and use their own weights for AllDay,
                // TimeNavigator and Header; the remaining styles use the same weights as the other
                // branch.
                customColor = ScheduleHelper.Blend(customColor, Color.White, 10);

                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.AllDay:
                        this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 55);
                        break;
                    case PredefinedStyle.TimeNavigator:
                        this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 75);
                        this.defaultForeColor = officeRenderer.ControlTextColor;
                        break;
                    case PredefinedStyle.Header:
                        this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 65);
                        this.defaultBackColorGradient = ScheduleHelper.Blend(customColor, Color.White, 55);
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                        break;
                    default:
                        // The nested switch covers the remaining styles; Appointment, Day and None
                        // match no case and keep empty defaults.
                        switch (this.predefinedStyle)
                        {
                            case PredefinedStyle.Trailing:
                                this.defaultForeColor = officeRenderer.DisabledTextColor;
                                break;
                            case PredefinedStyle.WorkHour:
                                this.defaultBackColor = Color.FromArgb(255, 255, 255);
                                break;
                            case PredefinedStyle.Hour:
                                this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 90);
                                break;
                            case PredefinedStyle.Selected:
                                // Selected mixes the custom color with white and then with black;
                                // the change to customColor stays local to this call.
                                customColor = ScheduleHelper.Blend(customColor, Color.White, 20);
                                this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.Black, 15);
                                this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                                break;
                            case PredefinedStyle.SelectedInactive:
                                this.defaultBackColor = officeRenderer.SelectedInactiveBackColor;
                                this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                                break;
                            case PredefinedStyle.AlternatingDay:

                                this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 65);
                                break;

                        }
                        break;
                }

                // The early return keeps the dark branch from also running the assignments below.
                return;
            }

            // Very bright colors are mixed toward black, and colors strictly between 0.35 and 0.85
            // are used unchanged. Example: (200, 220, 240) has brightness (240 + 200) / 2 / 255,
            // about 0.86, so it is darkened.
            if (brightness >= 0.85)
            {
                customColor = ScheduleHelper.Blend(customColor, Color.Black, 25);
            }

            switch (this.predefinedStyle)
            {
                case PredefinedStyle.AllDay:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 26);
                    break;
                case PredefinedStyle.TimeNavigator:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 60);
                    this.defaultForeColor = officeRenderer.ControlTextColor;
                    break;
                case PredefinedStyle.Header:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 78);
                    this.defaultBackColorGradient = ScheduleHelper.Blend(customColor, Color.White, 60);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                    break;
                default:
                    switch (this.predefinedStyle)
                    {
                        case PredefinedStyle.Trailing:
                            this.defaultForeColor = officeRenderer.DisabledTextColor;
                            break;
                        case PredefinedStyle.WorkHour:
                            this.defaultBackColor = Color.FromArgb(255, 255, 255);
                            break;
                        case PredefinedStyle.Hour:
                            this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 90);

                            break;
                        case PredefinedStyle.Selected:
                            customColor = ScheduleHelper.Blend(customColor, Color.White, 20);
                            this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.Black, 15);
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.SelectedInactive:
                            this.defaultBackColor = officeRenderer.SelectedInactiveBackColor;
                            this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                            break;
                        case PredefinedStyle.AlternatingDay:

                            this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 65);
                            break;

                    }
                    break;
            }
        }

        private void SetOffice2007CustomScheme(Color customColor, Office2007ControlRenderer officeRenderer)
        {
            // Uses the thresholds 0.25 and 0.75 rather than those of the Office 2010 variant, and
            // one shared set of weights follows. Example: a brightness of 0.5 leaves the custom
            // color unchanged.
            float brightness = customColor.GetBrightness();

            if (brightness <= .25)
            {
                customColor = ScheduleHelper.Blend(customColor, Color.White, 10);
            }
            else if (brightness >= .75)
            {
                customColor = ScheduleHelper.Blend(customColor, Color.Black, 20);
            }

            switch (this.predefinedStyle)
            {
                case PredefinedStyle.Trailing:
                    // A missing renderer is fetched for the Custom scheme using the adjusted
                    // custom color, not the one passed in.
                    if (officeRenderer == null)
                    {
                        officeRenderer =
                            Office2007SchemeInformation.GetControlRenderer(Janus.Windows.Common.OfficeColorScheme.Custom, customColor)
                            ;
                    }
                    this.defaultForeColor = officeRenderer.DisabledTextColor;
                    break;
                case PredefinedStyle.WorkHour:
                    this.defaultBackColor = Color.FromArgb(255, 255, 255);
                    break;
                case PredefinedStyle.Hour:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 90);
                    break;
                case PredefinedStyle.AllDay:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 65);
                    break;
                case PredefinedStyle.TimeNavigator:
                    if (officeRenderer == null)
                    {
                        officeRenderer =
                            Office2007SchemeInformation.GetControlRenderer(Janus.Windows.Common.OfficeColorScheme.Custom, customColor)
                            ;
                    }
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 80);
                    this.defaultForeColor = officeRenderer.ControlTextColor;
                    break;
                case PredefinedStyle.Header:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 85);
                    this.defaultBackColorGradient = ScheduleHelper.Blend(customColor, Color.White, 80);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                    break;
                case PredefinedStyle.Selected:
                    // The extra mix with white applies only to Selected and is local to this call.
                    customColor = ScheduleHelper.Blend(customColor, Color.White, 20);
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.Black, 15);
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                    break;
                case PredefinedStyle.SelectedInactive:
                    if (officeRenderer == null)
                    {
                        officeRenderer =
                            Office2007SchemeInformation.GetControlRenderer(Janus.Windows.Common.OfficeColorScheme.Custom, customColor)
                            ;
                    }
                    this.defaultBackColor = officeRenderer.SelectedInactiveBackColor;
                    this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                    break;
                case PredefinedStyle.AlternatingDay:
                    this.defaultBackColor = ScheduleHelper.Blend(customColor, Color.White, 65);
                    break;

            }
        }

        internal void SetFormatStyle(VisualStyle visualStyle, JanusColorScheme cs,
                                     OfficeColorScheme scheme, Color customColor, Office2007ControlRenderer
                                                                                       office2007Renderer)
        {
            // Cached brushes and any materialized font are released first, so the next paint
            // rebuilds them from the new defaults.
            this.DisposeResources();

            // System colors are the baseline; a supplied color scheme replaces every one of them.
            Color controlColor = SystemColors.Control;
            Color windowColor = SystemColors.Window;
            Color controlDarkColor = SystemColors.ControlDark;
            Color highlightColor = SystemColors.Highlight;
            Color controlTextColor = SystemColors.ControlText;
            Color hightlightTextColor = SystemColors.HighlightText;
            Color grayText = SystemColors.GrayText;
            if (cs != null)
            {
                controlColor = cs.ControlColor;
                controlDarkColor = cs.ControlDarkColor;
                windowColor = cs.WindowColor;
                highlightColor = cs.HighlightColor;
                controlTextColor = cs.ControlTextColor;
                hightlightTextColor = cs.WindowTextColor;
                grayText = cs.GrayTextColor;
            }

            // Previous defaults are cleared so a style that no case below touches ends with empty
            // defaults instead of values from the last visual style.
            this.defaultBackColor = Color.Empty;
            this.defaultBackColorGradient = Color.Empty;
            this.defaultBackgroundGradientMode = BackgroundGradientMode.Empty;
            this.defaultForeColor = Color.Empty;

            this.currentVisualStyle = visualStyle;

            // Office 2007, Office 2010 and VS2010 are handed to their own methods and return here;
            // every other visual style is handled inline.
            if (visualStyle == VisualStyle.Office2007)
            {
                this.SetOffice2007Scheme(scheme, customColor, office2007Renderer);
                return;
            }
            else if (visualStyle == VisualStyle.Office2010)
            {
                this.SetOffice2010Scheme(scheme, customColor, office2007Renderer);
                return;
            }
            else if (visualStyle == VisualStyle.VS2010)
            {
                this.SetVS2010Scheme(windowColor);
                return;
            }
            else if (visualStyle == VisualStyle.Office2003 || visualStyle == VisualStyle.VS2005)
            {
                // Office 2003 and VS2005 share one table built from the scheme colors, with mixed
                // gradients for TimeNavigator and Header; AlternatingDay and None fall to the
                // default case and get no back color.
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.Trailing:
                        this.defaultForeColor = grayText;
                        this.defaultBackColor = Color.Empty;
                        break;
                    case PredefinedStyle.WorkHour:
                        this.defaultBackColor = Color.FromArgb(255, 255, 213);
                        break;
                    case PredefinedStyle.Appointment:
                        this.defaultBackColor = windowColor;
                        break;
                    case PredefinedStyle.Hour:
                        this.defaultBackColor = Color.FromArgb(255, 244, 188);
                        break;
                    case PredefinedStyle.AllDay:
                        this.defaultBackColor = controlDarkColor;
                        break;
                    case PredefinedStyle.TimeNavigator:
                        this.defaultBackColor = ScheduleHelper.Blend(controlColor, windowColor, .27f);
                        this.defaultBackColorGradient = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Horizontal;
                        break;
                    case PredefinedStyle.Header:
                        this.defaultBackColor = ScheduleHelper.Blend(controlColor, windowColor, .27f);
                        this.defaultBackColorGradient = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Vertical;
                        break;
                    case PredefinedStyle.Selected:
                        this.defaultBackColor = ScheduleHelper.Blend(highlightColor, windowColor, .5f);
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                        this.defaultForeColor = hightlightTextColor;
                        break;
                    case PredefinedStyle.SelectedInactive:
                        this.defaultBackColor = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                        this.defaultForeColor = controlTextColor;
                        break;
                    default:
                        this.defaultBackColor = Color.Empty;
                        break;
                }
            }
            else
            {
                // Any other visual style uses flat scheme colors without gradients; only Selected
                // and SelectedInactive set a gradient mode, Solid.
                switch (this.predefinedStyle)
                {
                    case PredefinedStyle.WorkHour:
                        this.defaultBackColor = Color.FromArgb(255, 255, 192);
                        break;
                    case PredefinedStyle.Appointment:
                        this.defaultBackColor = windowColor;
                        break;
                    case PredefinedStyle.Hour:
                        this.defaultBackColor = Color.FromArgb(192, 192, 0);
                        break;
                    case PredefinedStyle.AllDay:
                        this.defaultBackColor = controlDarkColor;
                        break;
                    case PredefinedStyle.TimeNavigator:
                        this.defaultBackColor = controlColor;
                        break;
                    case PredefinedStyle.Header:
                        this.defaultBackColor = controlColor;
                        break;
                    case PredefinedStyle.Selected:
                        this.defaultBackColor = highlightColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                        this.defaultForeColor = hightlightTextColor;
                        break;
                    case PredefinedStyle.SelectedInactive:
                        this.defaultBackColor = controlColor;
                        this.defaultBackgroundGradientMode = BackgroundGradientMode.Solid;
                        this.defaultForeColor = controlTextColor;
                        break;
                    case PredefinedStyle.Trailing:
                        this.defaultForeColor = grayText;
                        this.defaultBackColor = Color.Empty;
                        break;
                    default:
                        this.defaultBackColor = Color.Empty;
                        break;
                }
            }

            // Tells the owner that layout may depend on the new defaults; skipped while
            // invalidation is suspended, as during construction.
            this.InvalidateStyle();
        }
    }
}
