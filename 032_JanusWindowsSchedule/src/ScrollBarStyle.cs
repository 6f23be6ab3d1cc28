/*
 * Holds the colors and button appearance of a scroll bar and paints its buttons, hover states,
 * arrows and track with them. Any color left Empty is resolved when read, from the attached color
 * scheme if there is one and from system colors otherwise. Pens and brushes are built lazily on
 * first read and cached in fields. Setters and SetColorScheme dispose only the cached objects that
 * depend on the changed value, then notify the owner through OnAreaStyleChanged. With no owner, as
 * after the parameterless constructor, no notification is sent and the style counts as themed.
 * Layout persistence writes only values that differ from their defaults and restores those same
 * defaults when an entry is absent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using StringArray = System.Collections.Specialized.StringCollection;


namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents the GUI settings of a ScrollBar.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ScrollBarStyle : IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Implementation
        /// <summary>
        /// Always null; this style supplies no identifier of its own to the layout reader or
        /// writer.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        /// <summary>
        /// Always false: the style is read and written as one object, not as a list of elements.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Always null, since the style is not a collection and has no element name to give.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Each default passed to the reader matches the field initializer, so an entry missing
        /// from the layout restores the default value. The fields are written directly rather than
        /// through the setters. That skips the 0–1 range checks on the blend values and the
        /// per-property invalidation, so the cached objects are cleared by the three calls at the
        /// end instead.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.buttonAppearance = (Appearance)JanusLayoutReader.GetPropertyValue(info, "ButtonAppearance", typeof(Appearance), Appearance.Light3D);
            this.controlColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ControlColor", typeof(Color), Color.Empty);
            this.controlTextColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ControlTextColor", typeof(Color), Color.Empty);
            this.hoverBaseColor = (Color)JanusLayoutReader.GetPropertyValue(info, "HoverBaseColor", typeof(Color), Color.Empty);
            this.hoverBlendColor = (Color)JanusLayoutReader.GetPropertyValue(info, "HoverBlendColor", typeof(Color), Color.Empty);
            this.scrollBarColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ScrollBarColor", typeof(Color), Color.Empty);
            this.hoverBlend = (float)JanusLayoutReader.GetPropertyValue(info, "HoverBlend", typeof(float), 0.667f);
            this.hoverSelectedBlend = (float)JanusLayoutReader.GetPropertyValue(info, "HoverSelectedBlend", typeof(float), 0.5F);

            // Re-derives the four shadow and highlight colors from the newly read ControlColor and
            // drops the control and track brushes. The text helpers and the hover helpers each
            // need their own call below, because no setter ran to clear them.
            InvalidateControlPaintingHelpers();
            InvalidateControlTextPaintingHelpers();
            InvalidateHoverColor();
        }

        /// <summary>
        /// Writes only values that differ from the defaults used in Deserialize, so a style left at
        /// its defaults produces no entries. The float fields are compared exactly: a HoverBlend of
        /// 0.667f is omitted and comes back as 0.667f through the reader's default.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.buttonAppearance != Appearance.Light3D) info.AddValue("ButtonAppearance", this.buttonAppearance);
            if (!this.controlColor.IsEmpty) info.AddValue("ControlColor", this.controlColor);
            if (!this.controlTextColor.IsEmpty) info.AddValue("ControlTextColor", this.controlTextColor);
            if (!this.hoverBaseColor.IsEmpty) info.AddValue("HoverBaseColor", this.hoverBaseColor);
            if (!this.hoverBlendColor.IsEmpty) info.AddValue("HoverBlendColor", this.hoverBlendColor);
            if (!this.scrollBarColor.IsEmpty) info.AddValue("ScrollBarColor", this.scrollBarColor);
            if (this.hoverBlend != 0.667f) info.AddValue("HoverBlend", this.hoverBlend);
            if (this.hoverSelectedBlend != 0.5F) info.AddValue("HoverSelectedBlend", this.hoverSelectedBlend);
        }
        #endregion

        /// <summary>
        /// Defaults to Light3D, the same value used by the DefaultValue attribute, Serialize, Reset
        /// and ShouldSerialize.
        /// </summary>
        private Appearance buttonAppearance = Appearance.Light3D;
        /// <summary>
        /// Null when built by the parameterless constructor. In that case change notifications are
        /// dropped, IsStyleXPUsed returns true and ButtonColorPen falls back to a darkened
        /// ControlColor.
        /// </summary>
        ScrollableBase owner;
        /// <summary>
        /// Empty means no explicit color is set. The ControlColor getter then resolves it from the
        /// scheme or from SystemColors.Control, and only a non-Empty value is persisted.
        /// </summary>
        private Color controlColor = Color.Empty;
        /// <summary>
        /// Internal, so other code in the assembly can read the stored, unresolved value. Writing
        /// the field directly bypasses the setter, which leaves the cached text brush and pen
        /// holding the old color.
        /// </summary>
        internal Color controlTextColor = Color.Empty;
        private Color scrollBarColor = Color.Empty;
        /// <summary>
        /// The four derived colors start as system colors. InvalidateControlPaintingHelpers
        /// overwrites them with shades of ControlColor, and they change only through the internal
        /// SetXxx methods.
        /// </summary>
        private Color shadowColor = SystemColors.ControlLight;
        private Color buttonHighlightColor = SystemColors.ControlLightLight;
        private Color buttonShadowColor = SystemColors.ControlDark;
        private Color buttonDarkShadowColor = SystemColors.ControlDarkDark;
        private Color hoverBlendColor = Color.Empty;
        /// <summary>
        /// Fraction of HoverBlendColor in the mix for the plain hover fill. The setter keeps it
        /// within 0 to 1, but Deserialize does not.
        /// </summary>
        private float hoverBlend = 0.667f;
        private Color hoverBaseColor = Color.Empty;
        private float hoverSelectedBlend = 0.5F;
        /// <summary>
        /// When non-null, supplies the fallback colors for every Empty color property; it is set
        /// only through SetColorScheme.
        /// </summary>
        private JanusColorScheme colorScheme;

        /// <summary>
        /// Cached GDI+ objects. A null field means the object is rebuilt from the current colors on
        /// its next read. The Invalidate methods and Dispose dispose an object and set its field
        /// back to null.
        /// </summary>
        private SolidBrush controlSolidBrush;
        private Brush controlTextSolidBrush;
        private Pen controlTextPen;
        private Brush backBrush;
        private Pen shadowPen;
        private Pen buttonColorPen;
        private Pen lightHighliteShadowPen;
        private Brush highlightSolidBrush;
        private Pen buttonShadowPen;
        private Brush buttonShadowSolidBrush;
        private Pen darkDarkShadowPen;
        private SolidBrush hoverSolidBrush;
        private SolidBrush hoverSelectedSolidBrush;
        private Pen hoverBasePen;

        /// <summary>
        /// Binds the style to the control that is notified of changes and whose FlatBorderColor and
        /// ThemedAreas it reads.
        /// </summary>
        internal ScrollBarStyle(ScrollableBase owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Leaves owner null, so the style is used standalone: changes notify no one and
        /// IsStyleXPUsed reports true.
        /// </summary>
        internal ScrollBarStyle()
        {

        }
        /// <summary>
        /// Notifies the owner that the visual style changed.
        /// </summary>
        private void OnVisualStyleChanged()
        {
            // The null check lets an ownerless style run every invalidation path without failing.
            if (this.owner != null)
                this.owner.OnAreaStyleChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the appearance of scroll bar buttons.
        /// </summary>
        [Description("Determines the appearance of the buttons of the scroll bar.")]
        [DefaultValue(Appearance.Light3D)]
        public Appearance ButtonAppearance
        {
            get { return this.buttonAppearance; }
            set
            {
                // Enum.IsDefined rejects integers cast to Appearance that match none of its
                // members, such as (Appearance)99.
                if (!Enum.IsDefined(typeof(Appearance), value))
                    throw new InvalidEnumArgumentException();

                // Assigning the current value raises no notification.
                if (value != this.buttonAppearance)
                {
                    this.buttonAppearance = value;
                    this.OnVisualStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether de flat appearance is used.
        /// </summary>
        /// <returns><b>true</b> if the flat appearance is used.</returns>
        internal bool IsFlatUsed
        {
            get
            {
                // An ownerless style or a themed owner always counts as flat. For example, with no
                // owner and Light3D selected, this still returns true.
                if (IsStyleXPUsed)
                    return true;
                Appearance appearance = this.buttonAppearance;
                if (appearance == Appearance.Flat || appearance == Appearance.FlatBorderless || appearance == Appearance.PopUp)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether de flat appearance is used.
        /// </summary>
        /// <returns><b>true</b> if the flat appearance is used.</returns>
        internal bool IsFlatBorderlessUsed
        {
            get
            {
                // Unlike IsFlatUsed, PopUp is excluded and the theming state is ignored: only Flat
                // and FlatBorderless return true.
                Appearance appearance = this.buttonAppearance;
                if (appearance == Appearance.Flat || appearance == Appearance.FlatBorderless)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the ScrollBar buttons.
        /// </summary>
        [Description("The background color of the buttons of the ScrollBar.")]
        public Color ControlColor
        {
            get
            {
                // An Empty field resolves to the scheme's ControlColor when a scheme is set,
                // otherwise to SystemColors.Control.
                if (this.controlColor.IsEmpty)
                    return (this.colorScheme != null) ? this.colorScheme.ControlColor : SystemColors.Control;
                return this.controlColor;
            }
            set
            {
                // The check compares against the stored field, not the resolved color. Explicitly
                // assigning the same color as the fallback therefore still stores it, and it is
                // then serialized.
                if (value != this.controlColor)
                {
                    this.controlColor = value;
                    this.InvalidateControlPaintingHelpers();
                }
            }
        }
        /// <summary>
        /// Determines whether to persist the ControlColor property.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlColor()
        {
            // Persist only when an explicit color is stored, not when the value comes from the
            // scheme or system fallback.
            return !this.controlColor.IsEmpty;
        }

        /// <summary>
        /// Resets the ControlColor property to its default value.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlColor()
        {
            // Goes through the setter so the derived colors and cached objects are rebuilt for the
            // fallback color.
            this.ControlColor = Color.Empty;
        }

        /// <summary>
        /// Invalidates all paint objects.
        /// </summary>
        private void InvalidateControlPaintingHelpers()
        {
            // Drops the cached control brush, then re-derives the four shade colors from the
            // resolved ControlColor. Each SetXxx disposes its own pens and brushes and notifies
            // the owner only if its color actually changed, so one call here can raise several
            // notifications.
            if (this.controlSolidBrush != null)
            {
                this.controlSolidBrush.Dispose();
                this.controlSolidBrush = null;
            }

            // ControlPaint.Dark and Light are called with a percentage of 0, while DarkDark and
            // LightLight take the color alone.
            this.SetButtonShadowColor(ControlPaint.Dark(this.ControlColor, 0.0F));
            this.SetButtonDarkShadowColor(ControlPaint.DarkDark(this.ControlColor));
            this.SetShadowColor(ControlPaint.Light(this.ControlColor, 0.0F));
            this.SetButtonHighlightColor(ControlPaint.LightLight(this.ControlColor));

            // The checkered track texture is built from ControlColor, so the cached track brush
            // must be rebuilt as well.
            this.InvalidateHoverPaintingHelpers();

            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the brush of the control color.
        /// </summary>
        internal SolidBrush BackBrush
        {
            get
            {
                // Created from the resolved ControlColor on first read. The returned brush is
                // owned and cached by this style, so callers must not dispose it.
                if (this.controlSolidBrush == null)
                    this.controlSolidBrush = new SolidBrush(this.ControlColor);
                return this.controlSolidBrush;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the ScrollBar buttons.
        /// </summary>
        [Description("The foreground color of the buttons of the ScrollBar.")]
        public Color ControlTextColor
        {
            get
            {
                // An Empty field resolves to the scheme's ControlTextColor, otherwise to
                // SystemColors.ControlText.
                if (this.controlTextColor.IsEmpty)
                    return (this.colorScheme != null) ? this.colorScheme.ControlTextColor : SystemColors.ControlText;
                return this.controlTextColor;
            }
            set
            {
                // Only an actual change disposes the text brush and pen and notifies the owner.
                if (this.controlTextColor != value)
                {
                    this.controlTextColor = value;
                    this.InvalidateControlTextPaintingHelpers();
                }
            }
        }

        /// <summary>
        /// Determines whether to persist the ControlTextColor property.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlTextColor()
        {
            // True only when an explicit text color is stored.
            return !this.controlTextColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Resets the ControlTextColor property to its default value.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlTextColor()
        {
            // Going through the setter clears the cached text brush and pen.
            this.ControlTextColor = Color.Empty;
        }

        /// <summary>
        /// Invalidates all paint objects.
        /// </summary>
        private void InvalidateControlTextPaintingHelpers()
        {
            // Both the text brush and the text pen are built from ControlTextColor, so both are
            // dropped together.
            if (this.controlTextSolidBrush != null)
            {
                this.controlTextSolidBrush.Dispose();
                this.controlTextSolidBrush = null;
            }

            if (this.controlTextPen != null)
            {
                this.controlTextPen.Dispose();
                this.controlTextPen = null;
            }
            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the brush of the control text color.
        /// </summary>
        internal Brush ForeBrush
        {
            get
            {
                // Cached and owned by this style, and rebuilt after a text-color change or a
                // scheme change.
                if (this.controlTextSolidBrush == null)
                    this.controlTextSolidBrush = new SolidBrush(this.ControlTextColor);
                return this.controlTextSolidBrush;
            }
        }

        /// <summary>
        /// Gets the pen of the control text color.
        /// </summary>
        internal Pen ForePen
        {
            get
            {
                // A one-pixel pen in the resolved text color, used to draw the foreground arrows.
                if (this.controlTextPen == null)
                    this.controlTextPen = new Pen(this.ControlTextColor);
                return this.controlTextPen;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the ScrollBar.
        /// </summary>
        [Description("The background color of the ScrollBar.")]
        public Color ScrollBarColor
        {
            get
            {
                // With a scheme set, the fallback is the scheme's ControlColor, the same as the
                // button fallback. In that case ScrollbarBrush finds the two colors equal and uses
                // the checkered texture.
                if (this.scrollBarColor.IsEmpty)
                    return (this.colorScheme != null) ? this.colorScheme.ControlColor : SystemColors.ScrollBar;
                return this.scrollBarColor;
            }
            set
            {
                // Only the track brush depends on this color, so only that brush is invalidated.
                if (this.scrollBarColor != value)
                {
                    this.scrollBarColor = value;
                    this.InvalidateHoverPaintingHelpers();
                }
            }
        }

        /// <summary>
        /// Determines whether to persist the ScrollBarColor property.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeScrollBarColor()
        {
            // True only when an explicit track color is stored.
            return !this.scrollBarColor.IsEmpty;
        }

        /// <summary>
        /// Resets the ScrollBarColor property to its default value.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollBarColor()
        {
            // Going through the setter drops the cached track brush so it is rebuilt from the
            // fallback color.
            this.ScrollBarColor = Color.Empty;
        }

        /// <summary>
        /// Gets the scrollbar brush.
        /// </summary>
        internal Brush ScrollbarBrush
        {
            get
            {
                // The brush is built once and cached until one of its inputs changes. A solid
                // brush is used unless the track color matches the button color, or equals
                // SystemColors.ScrollBar, in which case a checkered texture is used.
                if (this.backBrush == null)
                {
                    // ToArgb compares channel values only, so a named color and an unnamed color
                    // with the same ARGB count as equal. Equals, on the other hand, also compares
                    // how the color was created.
                    if (this.ScrollBarColor.ToArgb() == this.ControlColor.ToArgb() || this.ScrollBarColor.Equals(SystemColors.ScrollBar))
                    {
                        // Fills an 8x8 tile in which pixel (i, j) is ControlColor when i + j is
                        // even and buttonHighlightColor when it is odd. For example, (0,0) and
                        // (1,1) are the control color, and (1,0) and (0,1) are the highlight.
                        // TextureBrush repeats this tile across the track.
                        Bitmap bitmap = new Bitmap(8, 8);
                        for (int i = 0; i < bitmap.Width; i = i + 2)
                        {
                            for (int j = 0; j < bitmap.Height; j++)
                            {
                                try
                                {
                                    if (j % 2 == 0)
                                        bitmap.SetPixel(i, j, this.ControlColor);
                                    else
                                        bitmap.SetPixel(i, j, this.buttonHighlightColor);
                                }
                                catch { }//Ignore exceptions
                            }
                        }
                        // The odd columns use the opposite phase of the even columns, which
                        // completes the checkerboard.
                        for (int i = 1; i < bitmap.Width; i = i + 2)
                        {
                            for (int j = 0; j < bitmap.Height; j++)
                            {
                                try
                                {
                                    if (j % 2 == 0)
                                        bitmap.SetPixel(i, j, this.buttonHighlightColor);
                                    else
                                        bitmap.SetPixel(i, j, this.ControlColor);
                                }
                                catch { }//Ignore exceptions
                            }
                        }
                        // The bitmap is disposed right after the texture brush is built from it.
                        this.backBrush = new TextureBrush(bitmap);
                        bitmap.Dispose();
                        bitmap = null;
                    }
                    else
                        this.backBrush = new SolidBrush(this.ScrollBarColor);
                }

                return this.backBrush;
            }
        }

        /// <summary>
        /// Forces the destruction of scrollbar objects and to be reconstructed.
        /// </summary>
        private void InvalidateHoverPaintingHelpers()
        {
            // Disposes only the cached track brush. Its inputs are ScrollBarColor, ControlColor
            // and buttonHighlightColor, which is why the control, highlight and dark-shadow paths
            // also call this method.
            if (this.backBrush != null)
            {
                this.backBrush.Dispose();
                this.backBrush = null;
            }
            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the shadow color.
        /// </summary>
        internal Color ShadowColor
        {
            // Holds the last value given to SetShadowColor, normally a light shade of
            // ControlColor.
            get { return this.shadowColor; }
        }

        /// <summary>
        /// Sets the shadow color.
        /// </summary>
        /// <param name="value"></param>
        internal void SetShadowColor(Color value)
        {
            // An unchanged color keeps the cached pen and sends no notification.
            if (this.shadowColor != value)
            {
                this.shadowColor = value;
                this.InvalidateShadowColor();
            }
        }

        /// <summary>
        /// Gets the shadow helper.
        /// </summary>
        internal Pen ShadowPen
        {
            get
            {
                // Cached one-pixel pen in shadowColor. Painting overloads that take a color swap
                // this field out temporarily.
                if (this.shadowPen == null)
                    this.shadowPen = new Pen(this.shadowColor);
                return this.shadowPen;
            }
        }

        /// <summary>
        /// Only ShadowPen is built from shadowColor, so only that pen is dropped.
        /// </summary>
        private void InvalidateShadowColor()
        {
            if (this.shadowPen != null)
            {
                this.shadowPen.Dispose();
                this.shadowPen = null;
            }
            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the ButtonHighligth color.
        /// </summary>
        internal Color ButtonHighlightColor
        {
            // Also used as the odd pixels of the checkered track texture and as the highlight pass
            // of embossed arrows.
            get { return this.buttonHighlightColor; }
        }

        /// <summary>
        /// Sets the ButtonHighligth color.
        /// </summary>
        /// <param name="value"></param>
        internal void SetButtonHighlightColor(Color value)
        {
            // A change also reaches the track brush through InvalidateButtonHighligthObjects,
            // because the checkered texture uses this color.
            if (this.buttonHighlightColor != value)
            {
                this.buttonHighlightColor = value;
                this.InvalidateButtonHighligthObjects();
            }
        }

        /// <summary>
        /// Gets the pen used to draw flat borders.
        /// </summary>
        internal Pen ButtonColorPen
        {
            get
            {
                // Uses the owner's FlatBorderColor when an owner exists, otherwise a darkened
                // ControlColor. None of the Invalidate methods in this class clear this pen, so
                // once built it keeps its color until Dispose.
                if (this.buttonColorPen == null)
                {
                    if (this.owner != null)
                        this.buttonColorPen = new Pen(this.owner.FlatBorderColor);
                    else
                        this.buttonColorPen = new Pen(ControlPaint.Dark(this.ControlColor, 0.0F));
                }
                return this.buttonColorPen;
            }
        }

        /// <summary>
        /// Gets the ButtonHighlight helper.
        /// </summary>
        internal Pen ButtonHighlightPen
        {
            get
            {
                // Built from buttonHighlightColor. The painting overloads that take a color may
                // swap this field temporarily.
                if (this.lightHighliteShadowPen == null)
                    this.lightHighliteShadowPen = new Pen(this.buttonHighlightColor);

                return this.lightHighliteShadowPen;
            }
        }

        /// <summary>
        /// Gets the ButtonHighlight brush.
        /// </summary>
        internal Brush ButtonHighlightBrush
        {
            get
            {
                // Cached solid brush in buttonHighlightColor, owned by this style.
                if (this.highlightSolidBrush == null)
                    this.highlightSolidBrush = new SolidBrush(this.buttonHighlightColor);
                return this.highlightSolidBrush;
            }
        }

        /// <summary>
        /// Drops the highlight pen and brush, then the track brush. InvalidateHoverPaintingHelpers
        /// already notifies the owner, so the call at the end makes a second notification.
        /// </summary>
        private void InvalidateButtonHighligthObjects()
        {
            if (this.lightHighliteShadowPen != null)
            {
                this.lightHighliteShadowPen.Dispose();
                this.lightHighliteShadowPen = null;
            }

            if (this.highlightSolidBrush != null)
            {
                this.highlightSolidBrush.Dispose();
                this.highlightSolidBrush = null;
            }

            this.InvalidateHoverPaintingHelpers();
            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the ButtonShadow color.
        /// </summary>
        internal Color ButtonShadowColor
        {
            // Normally the ControlPaint.Dark shade of ControlColor, set through
            // SetButtonShadowColor.
            get { return this.buttonShadowColor; }
        }

        /// <summary>
        /// Sets the ButtonShadow color.
        /// </summary>
        /// <param name="value"></param>
        internal void SetButtonShadowColor(Color value)
        {
            // An unchanged color keeps the cached pen and brush.
            if (this.buttonShadowColor != value)
            {
                this.buttonShadowColor = value;
                this.InvalidateButtonShadowObjects();
            }
        }

        /// <summary>
        /// Gets the ButtonShadow helper.
        /// </summary>
        internal Pen ButtonShadowPen
        {
            get
            {
                // Cached one-pixel pen in buttonShadowColor. It is also used for flat arrows and
                // disabled flat borders.
                if (this.buttonShadowPen == null)
                    this.buttonShadowPen = new Pen(this.buttonShadowColor);
                return this.buttonShadowPen;
            }
        }

        /// <summary>
        /// Gets the ButtonShadow helper.
        /// </summary>
        internal Brush ButtonShadowBrush
        {
            get
            {
                // Cached solid brush in buttonShadowColor, owned by this style.
                if (this.buttonShadowSolidBrush == null)
                    this.buttonShadowSolidBrush = new SolidBrush(this.buttonShadowColor);
                return this.buttonShadowSolidBrush;
            }
        }

        /// <summary>
        /// The shadow pen and the cached ButtonShadowBrush are cleared here.
        /// </summary>
        private void InvalidateButtonShadowObjects()
        {
            // Both cached objects built from buttonShadowColor are released here, and the owner is
            // notified once.
            if (this.buttonShadowPen != null)
            {
                this.buttonShadowPen.Dispose();
                this.buttonShadowPen = null;
            }

            if (this.buttonShadowSolidBrush != null)
            {
                this.buttonShadowSolidBrush.Dispose();
                this.buttonShadowSolidBrush = null;
            }

            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets the ButtonDarkShadow color.
        /// </summary>
        internal Color ButtonDarkShadowColor
        {
            // Normally the ControlPaint.DarkDark shade of ControlColor, set through
            // SetButtonDarkShadowColor.
            get { return this.buttonDarkShadowColor; }
        }

        /// <summary>
        /// Sets the ButtonDarkShadow color.
        /// </summary>
        /// <param name="value"></param>
        internal void SetButtonDarkShadowColor(Color value)
        {
            // An unchanged color keeps the cached pen.
            if (this.buttonDarkShadowColor != value)
            {
                this.buttonDarkShadowColor = value;
                this.InvalidateButtonDarkShadowColor();
            }
        }

        /// <summary>
        /// Gets the DarkDarkShadow helper.
        /// </summary>
        internal Pen ButtonDarkShadowPen
        {
            get
            {
                // Cached one-pixel pen in buttonDarkShadowColor. It draws the border of a
                // disabled, unpressed PopUp button in the appearance-only PaintButton overload.
                if (this.darkDarkShadowPen == null)
                    this.darkDarkShadowPen = new Pen(this.buttonDarkShadowColor);

                return this.darkDarkShadowPen;
            }
        }

        /// <summary>
        /// Force repainting of objects adn controls.
        /// </summary>
        private void InvalidateButtonDarkShadowColor()
        {
            // Besides the dark pen, this also drops the track brush, and the owner is notified
            // twice.
            if (this.darkDarkShadowPen != null)
            {
                this.darkDarkShadowPen.Dispose();
                this.darkDarkShadowPen = null;
            }

            this.InvalidateHoverPaintingHelpers();
            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Gets or sets color applied as blend color when doing the hover effect.
        /// </summary>
        public Color HoverBlendColor
        {
            get
            {
                // An Empty field resolves to the scheme's WindowColor, otherwise to
                // SystemColors.Window.
                if (this.hoverBlendColor.IsEmpty)
                    return (this.colorScheme != null) ? this.colorScheme.WindowColor : SystemColors.Window;
                return this.hoverBlendColor;
            }
            set
            {
                // Both hover brushes and the hover pen are rebuilt after a change.
                if (this.hoverBlendColor != value)
                {
                    this.hoverBlendColor = value;
                    this.InvalidateHoverColor();
                }
            }
        }

        /// <summary>
        /// Resets HoverBlendColor to it's default value.
        ///	This method is invoked at design-time by the PropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverBlendColor()
        {
            // Going through the setter drops the cached hover objects.
            this.HoverBlendColor = Color.Empty;
        }

        /// <summary>
        /// Determines whether to persist the HoverBlendColor property.
        /// This method is invoked at design-time by the PropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverBlendColor()
        {
            // True only when an explicit blend color is stored.
            return !this.hoverBlendColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the amount of blend.
        /// </summary>
        [Description("Represents the percentage of the HoverBlendColor to blend whit the HoverBaseColor.")]
        [DefaultValue(0.667f)]
        public float HoverBlend
        {
            get { return this.hoverBlend; }
            set
            {
                // Both bounds are inclusive: 0 gives pure HoverBaseColor and 1 gives pure
                // HoverBlendColor.
                if (value < 0 || value > 1)
                    throw new ArgumentOutOfRangeException("value", "HoverBlend should be a value between 0 and 1");
                if (this.hoverBlend != value)
                {
                    this.hoverBlend = value;
                    this.InvalidateHoverColor();
                }
            }
        }

        /// <summary>
        ///  Gets or sets color applied as blend when doing the hover effect.
        /// </summary>
        [Description("Represents the color that will be blended with the HoverBlendColor when a flat apperance is used.")]
        public Color HoverBaseColor
        {
            get
            {
                // An Empty field resolves to the scheme's HighlightColor, otherwise to
                // SystemColors.Highlight.
                if (this.hoverBaseColor.IsEmpty)
                    return (this.colorScheme != null) ? this.colorScheme.HighlightColor : SystemColors.Highlight;
                return this.hoverBaseColor;
            }
            set
            {
                // A change affects both hover fills and the hover border pen.
                if (this.hoverBaseColor != value)
                {
                    this.hoverBaseColor = value;
                    this.InvalidateHoverColor();
                }
            }
        }

        /// <summary>
        /// Resets the HoverBaseColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverBaseColor()
        {
            // Going through the setter drops the cached hover objects.
            this.HoverBaseColor = Color.Empty;
        }

        /// <summary>
        /// Determines whether to persist the HoverBaseColor property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverBaseColor()
        {
            // True only when an explicit base color is stored.
            return !this.hoverBaseColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the amount of blend while the mouse is captre and the button is pressed.
        /// </summary>
        [DefaultValue(.5F)]
        [Description("Represents the percentage of the HoverBlendColor to blend with the HoverBaseColor when the mouse is captured by the button.")]
        public float HoverSelectedBlend
        {
            get { return this.hoverSelectedBlend; }
            set
            {
                // Uses the same inclusive 0–1 range as HoverBlend. Values outside it throw before
                // anything is stored.
                if (value < 0 || value > 1)
                    throw new ArgumentOutOfRangeException("value", "HoverSelectedBlend should be a value between 0 and 1");
                if (this.hoverSelectedBlend != value)
                {
                    this.hoverSelectedBlend = value;
                    this.InvalidateHoverColor();
                }
            }
        }

        /// <summary>
        /// Gets Unchecked button hover brush.
        /// </summary>
        internal SolidBrush HoverBrush
        {
            get
            {
                // Mixes HoverBlendColor into HoverBaseColor by hoverBlend. For example, a blend
                // channel of 255, a base channel of 0 and the default 0.667 give 255 * 0.667 =
                // 170.085, which truncates to 170.
                if (this.hoverSolidBrush == null)
                    this.hoverSolidBrush = new SolidBrush(this.GetHoverColor(this.HoverBlendColor, this.HoverBaseColor, hoverBlend));
                return this.hoverSolidBrush;
            }
        }

        /// <summary>
        /// Gets Checked button hover brush.
        /// </summary>
        internal SolidBrush HoverSelectedBrush
        {
            get
            {
                // The same mix as HoverBrush, weighted by hoverSelectedBlend. At the default 0.5,
                // channels of 255 and 0 give 127.5, which truncates to 127.
                if (this.hoverSelectedSolidBrush == null)
                    this.hoverSelectedSolidBrush = new SolidBrush(this.GetHoverColor(this.HoverBlendColor, this.HoverBaseColor, (float)this.hoverSelectedBlend));
                return this.hoverSelectedSolidBrush;
            }
        }

        internal Pen HoverBasePen
        {
            get
            {
                // Draws flat hover borders in the resolved HoverBaseColor.
                if (this.hoverBasePen == null)
                    this.hoverBasePen = new Pen(this.HoverBaseColor);
                return this.hoverBasePen;
            }
        }

        /// <summary>
        /// Interpolates each channel linearly as source * blend + dest * (1 - blend), truncating
        /// toward zero. Blend 1 returns the source channels and blend 0 returns the dest channels.
        /// With blend kept in 0..1 every channel stays within 0..255, and the result is fully
        /// opaque because the alpha of both inputs is ignored.
        /// </summary>
        Color GetHoverColor(Color source, Color dest, float blend)
        {
            int r = (int)((float)source.R * blend + (float)dest.R * (1 - blend));
            int g = (int)((float)source.G * blend + (float)dest.G * (1 - blend));
            int b = (int)((float)source.B * blend + (float)dest.B * (1 - blend));

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Drops every object built from the hover colors or blend amounts, then notifies the owner
        /// once.
        /// </summary>
        private void InvalidateHoverColor()
        {
            if (this.hoverSolidBrush != null)
            {
                this.hoverSolidBrush.Dispose();
                this.hoverSolidBrush = null;
            }

            if (this.hoverSelectedSolidBrush != null)
            {
                this.hoverSelectedSolidBrush.Dispose();
                this.hoverSelectedSolidBrush = null;
            }

            if (this.hoverBasePen != null)
            {
                this.hoverBasePen.Dispose();
                this.hoverBasePen = null;
            }

            this.OnVisualStyleChanged();
        }

        /// <summary>
        /// Paints with the style's own ButtonAppearance.
        /// </summary>
        internal void PaintButton(Graphics g, Rectangle bounds, bool enabled, bool pressed)
        {
            this.PaintButton(g, bounds, enabled, pressed, this.ButtonAppearance);
        }

        /// <summary>
        /// Draws the hover border that fits the appearance, then fills the rectangle returned by
        /// the border call, so the fill stays inside the border. Flat and FlatBorderless buttons
        /// use the hover fill: the selected blend when pressed, the plain blend when enabled. Every
        /// other case keeps the control brush.
        /// </summary>
        internal void PaintHover(Graphics g, Rectangle bounds, bool enabled, bool pressed)
        {
            Brush hoverBrush = this.BackBrush;
            Brush foreBrush = this.ForeBrush;
            if (pressed)
            {
                switch (this.ButtonAppearance)
                {
                    // Pressed flat buttons get the base-color border and the stronger selected
                    // blend.
                    case Appearance.Flat:
                    case Appearance.FlatBorderless:
                        hoverBrush = this.HoverSelectedBrush;
                        bounds = UIRenderer.DrawFlatRectangle(g, this.HoverBasePen, bounds);
                        break;
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                    case Appearance.PopUp:
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                }
            }
            else
            {
                switch (this.ButtonAppearance)
                {
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.Raised);
                        break;
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    // A disabled FlatBorderless button gets no border and is filled with the
                    // control color.
                    case Appearance.FlatBorderless:
                        if (enabled)
                        {
                            bounds = UIRenderer.DrawFlatRectangle(g, this.HoverBasePen, bounds);
                            hoverBrush = this.HoverBrush;
                        }
                        break;
                    // A disabled Flat button gets the flat border pen when it has an owner,
                    // otherwise the button shadow pen.
                    case Appearance.Flat:
                        if (enabled)
                        {
                            bounds = UIRenderer.DrawFlatRectangle(g, this.HoverBasePen, bounds);
                            hoverBrush = this.HoverBrush;
                        }
                        else if (this.owner != null)
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                    // An enabled PopUp button shows a raised border on hover, while a disabled one
                    // falls back to a flat border.
                    case Appearance.PopUp:
                        if (enabled)
                            bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        else if (this.owner != null)
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                }
            }

            if (hoverBrush != null)
                g.FillRectangle(hoverBrush, bounds);
        }

        /// <summary>
        /// Draws the border for the given appearance and then always fills the returned rectangle
        /// with the control brush. No hover colors are used, and flat styles are bordered with
        /// ButtonColorPen.
        /// </summary>
        internal void PaintButton(Graphics g, Rectangle bounds, bool enabled, bool pressed, Appearance visualStyle)
        {
            Brush hoverBrush = this.BackBrush;
            Brush foreBrush = this.ForeBrush;
            if (pressed)
            {
                switch (visualStyle)
                {
                    case Appearance.Flat:
                    case Appearance.FlatBorderless:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                    case Appearance.PopUp:
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                }
            }
            else
            {
                switch (visualStyle)
                {
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.Raised);
                        break;
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    // An unpressed FlatBorderless button gets a border only while enabled. When
                    // disabled, the whole rectangle is filled.
                    case Appearance.FlatBorderless:
                        if (enabled)
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    case Appearance.Flat:
                        if (enabled)
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    // A disabled PopUp button is outlined with the dark-shadow pen.
                    case Appearance.PopUp:
                        if (enabled)
                            bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonDarkShadowPen, bounds);
                        break;
                }
            }

            if (hoverBrush != null)
                g.FillRectangle(hoverBrush, bounds);
        }

        /// <summary>
        /// When color differs from ControlColor, the four shade pen fields are replaced by pens
        /// derived from color for the duration of the call. ButtonShadowPen, ShadowPen,
        /// ButtonDarkShadowPen and ButtonHighlightPen, including any reads by UIRenderer through
        /// this style, return those shades. The saved pens are put back before filling with
        /// backBrush, which the caller owns and which may be null to skip the fill.
        /// </summary>
        internal void PaintButton(Graphics g, Rectangle bounds, bool enabled, bool pressed, Appearance visualStyle, Color color, Brush backBrush)
        {
            Pen bpPen = this.buttonShadowPen;
            Pen shPen = this.shadowPen;
            Pen dcPen = this.darkDarkShadowPen;
            Pen hlPen = this.lightHighliteShadowPen;

            // The saved fields may be null, and restoring null simply lets the getters rebuild the
            // cached pens later.
            if (color != this.ControlColor)
            {
                this.buttonShadowPen = new Pen(ControlPaint.Dark(color, 0.0F));
                this.shadowPen = new Pen(ControlPaint.Light(color, 0.0F));
                this.darkDarkShadowPen = new Pen(ControlPaint.DarkDark(color));
                this.lightHighliteShadowPen = new Pen(ControlPaint.LightLight(color));
            }
            if (pressed)
            {
                switch (visualStyle)
                {
                    // This overload has no FlatBorderless case, so such a button gets no border
                    // and is filled over its full bounds.
                    case Appearance.Flat:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                    case Appearance.PopUp:
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                }
            }
            else
            {
                switch (visualStyle)
                {
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.Raised);
                        break;
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    case Appearance.Flat:
                        if (enabled)
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    case Appearance.PopUp:
                        if (enabled)
                            bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                }
            }
            // Repeats the comparison made on entry, so the temporary pens are disposed and the
            // saved ones restored exactly when they were swapped in.
            if (this.ControlColor != color)
            {
                this.buttonShadowPen.Dispose();
                this.shadowPen.Dispose();
                this.darkDarkShadowPen.Dispose();
                this.lightHighliteShadowPen.Dispose();
                this.buttonShadowPen = bpPen;
                this.shadowPen = shPen;
                this.darkDarkShadowPen = dcPen;
                this.lightHighliteShadowPen = hlPen;
            }
            if (backBrush != null)
                g.FillRectangle(backBrush, bounds);
        }

        /// <summary>
        /// Paints the specified button.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="enabled"></param>
        /// <param name="pressed"></param>
        internal void PaintButton(Graphics g, Rectangle bounds, bool enabled, bool pressed, Appearance visualStyle, Color color)
        {
            // Always swaps in pens derived from color, even when it equals ControlColor, and
            // restores them before filling. Pressed Flat buttons fill with the selected hover
            // brush, and enabled unpressed Flat buttons with the plain hover brush. Any other case
            // fills with a temporary brush of color, or leaves the rectangle unfilled when color
            // is Color.Empty.
            Brush backBrush = null;
            Pen bpPen = this.buttonShadowPen;
            Pen shPen = this.shadowPen;
            Pen dcPen = this.darkDarkShadowPen;
            Pen hlPen = this.lightHighliteShadowPen;

            this.buttonShadowPen = new Pen(ControlPaint.Dark(color, 0.0F));
            this.shadowPen = new Pen(ControlPaint.Light(color, 0.0F));
            this.darkDarkShadowPen = new Pen(ControlPaint.DarkDark(color));
            this.lightHighliteShadowPen = new Pen(ControlPaint.LightLight(color));

            if (pressed)
            {
                switch (visualStyle)
                {
                    case Appearance.Flat:
                        backBrush = this.HoverSelectedBrush;
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                        break;
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                    case Appearance.PopUp:
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                }
            }
            else
            {
                switch (visualStyle)
                {
                    case Appearance.Regular:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.Raised);
                        break;
                    case Appearance.Light3D:
                        bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    case Appearance.Flat:
                        if (enabled)
                        {
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonColorPen, bounds);
                            backBrush = this.HoverBrush;
                        }
                        break;
                    case Appearance.PopUp:
                        if (enabled)
                            bounds = UIRenderer.DrawRectangleBorder(g, this, bounds, BorderStyle.RaisedLight3D);
                        else
                            bounds = UIRenderer.DrawFlatRectangle(g, this.ButtonShadowPen, bounds);
                        break;
                }
            }

            // The temporary pens are released here, and the cached or null fields are restored,
            // before the fill below.
            this.buttonShadowPen.Dispose();
            this.shadowPen.Dispose();
            this.darkDarkShadowPen.Dispose();
            this.lightHighliteShadowPen.Dispose();
            this.buttonShadowPen = bpPen;
            this.shadowPen = shPen;
            this.darkDarkShadowPen = dcPen;
            this.lightHighliteShadowPen = hlPen;
            if (backBrush == null)
            {
                if (color != Color.Empty)
                {
                    // A brush created just for this fill is disposed at once. The hover brushes
                    // used in the other branch are cached and are not disposed.
                    backBrush = new SolidBrush(color);
                    g.FillRectangle(backBrush, bounds);
                    backBrush.Dispose();
                    backBrush = null;
                }
            }
            else
                g.FillRectangle(backBrush, bounds);
        }

        /// <summary>
        /// Paint a single arrow button.
        /// </summary>
        internal void PaintArrowButton(Graphics g, Rectangle r, int direction, bool enabled, bool pressed, bool paintFore)
        {
            // Rectangle is a struct passed by value, so these offsets never move the caller's
            // rectangle. Enabled buttons in non-Flat styles shift the arrow one pixel down and
            // right.
            if (enabled && this.ButtonAppearance != Appearance.Flat)
                r.Offset(1, 1);
            // Without a foreground color the arrow is drawn disabled. Flat uses a single shadow
            // arrow. The other styles draw a highlight arrow one pixel down and right, then a
            // shadow arrow at the original spot, which gives an etched look.
            if (!paintFore)
            {
                if (this.ButtonAppearance == Appearance.Flat)
                    this.DrawArrow(g, r.Width, r, direction, this.ButtonShadowPen);
                else
                {
                    r.Offset(1, 1);
                    this.DrawArrow(g, r.Width, r, direction, this.ButtonHighlightPen);
                    r.Offset(-1, -1);
                    this.DrawArrow(g, r.Width, r, direction, this.ButtonShadowPen);
                }
            }
            else
            {
                // A pressed Flat arrow draws a shadow copy at +1,+1 and then the foreground at
                // -1,-1 from the starting point, and returns early so it is not drawn a third
                // time.
                if (this.ButtonAppearance == Appearance.Flat)
                {
                    if (pressed)
                    {
                        r.Offset(1, 1);
                        this.DrawArrow(g, r.Width, r, direction, this.ButtonShadowPen);
                        r.Offset(-2, -2);
                        this.DrawArrow(g, r.Width, r, direction, this.ForePen);
                        return;
                    }
                }
                this.DrawArrow(g, r.Width, r, direction, this.ForePen);
            }
        }


        /// <summary>
        /// Draws an up arrow
        /// </summary>
        internal void PaintArrowButton(Graphics g, Rectangle r)
        {
            // Draws stacked horizontal lines from r's top-left corner, each one row lower, one
            // pixel further right and two pixels shorter. The widest row is at the top. For
            // example, a width of 10 gives rows of length 5 and 3, then a two-pixel vertical tip.
            // An even half-width is reduced by one so the rows narrow to a single centre pixel,
            // and a width below 2 draws nothing.
            Pen fore = this.ForePen;
            int ArrowWidth = r.Width;
            int ArrowHeight = ArrowWidth / 2;
            if ((ArrowHeight % 2) == 0)
                ArrowHeight--;
            int y = r.Top;
            int x = r.Left;
            //Upper arrow.
            while (ArrowHeight >= 0)
            {
                if (ArrowHeight == 1)
                    g.DrawLine(fore, x, y - 1, x, y);
                else
                    g.DrawLine(fore, x, y, x + ArrowHeight - 1, y);
                ++x;
                ArrowHeight -= 2;
                ++y;
            }
        }

        /// <summary>
        /// Paint the specified horizontal arrow.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="r"></param>
        /// <param name="pressed"></param>
        /// <param name="enabled"></param>
        internal void PaintHorizontalArrowButton(Graphics g, Rectangle r, int direction, bool enabled, bool pressed, bool paintFore)
        {
            // Uses the resolved ControlTextColor and the style's ButtonAppearance.
            this.PaintArrowButton(g, r, ControlTextColor, direction, enabled, pressed, paintFore, ButtonAppearance);
        }

        /// <summary>
        /// Paint the specified arrow.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="r"></param>
        /// <param name="pressed"></param>
        /// <param name="enabled"></param>
        internal void PaintArrowButton(Graphics g, Rectangle r, Color color, int direction, bool enabled, bool pressed, bool paintFore, Appearance visualStyle)
        {
            // Uses r.Height as the arrow size, and the color-based DrawArrow, which draws vertical
            // lines and so points the arrow left or right. The offsets, the emboss and the pressed
            // Flat handling follow the pen-based overload, except that the disabled non-Flat arrow
            // is finished in the passed color instead of the shadow color.
            if (enabled && visualStyle != Appearance.Flat)
                r.Offset(1, 1);
            if (!paintFore)
            {
                if (visualStyle == Appearance.Flat)
                    this.DrawArrow(g, r.Height, r, direction, this.ButtonShadowColor);
                else
                {
                    r.Offset(1, 1);
                    this.DrawArrow(g, r.Height, r, direction, this.ButtonHighlightColor);
                    r.Offset(-1, -1);
                    this.DrawArrow(g, r.Height, r, direction, color);
                }
            }
            else
            {
                if (visualStyle == Appearance.Flat)
                {
                    if (pressed)
                    {
                        r.Offset(1, 1);
                        this.DrawArrow(g, r.Height, r, direction, this.ButtonShadowColor);
                        r.Offset(-2, -2);
                        this.DrawArrow(g, r.Height, r, direction, color);
                        return;
                    }
                }
                this.DrawArrow(g, r.Height, r, direction, color);
            }
        }

        /// <summary>
        /// Resets Appearance properties.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Each assignment goes through its setter, so cached objects are invalidated and the
            // owner may be notified several times. HoverBlend and HoverSelectedBlend are not reset
            // here.
            this.ControlColor = Color.Empty;
            this.ControlTextColor = Color.Empty;
            this.ScrollBarColor = Color.Empty;
            this.HoverBaseColor = Color.Empty;
            this.HoverBlendColor = Color.Empty;
            this.ButtonAppearance = Appearance.Light3D;
        }

        /// <summary>
        /// Determines whether to persist the Style properties.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Checks the same six values that Reset clears. The blend amounts are not considered
            // here, although Serialize writes them when they are not at their defaults.
            if (!this.controlColor.IsEmpty)
                return true;

            if (!this.controlTextColor.IsEmpty)
                return true;

            if (!this.scrollBarColor.IsEmpty)
                return true;

            if (!this.hoverBlendColor.IsEmpty)
                return true;

            if (!this.hoverBaseColor.IsEmpty)
                return true;

            if (this.buttonAppearance != Appearance.Light3D)
                return true;

            return false;
        }

        /// <summary>
        /// Diaposes all resources.
        /// </summary>
        internal void Dispose()
        {
            // Disposes each cached pen and brush and sets its field to null, so a later read of
            // any property rebuilds it. A second call finds every field null and does nothing.
            if (this.controlSolidBrush != null)
            {
                this.controlSolidBrush.Dispose();
                this.controlSolidBrush = null;
            }
            if (this.highlightSolidBrush != null)
            {
                this.highlightSolidBrush.Dispose();
                this.highlightSolidBrush = null;
            }
            if (this.buttonShadowSolidBrush != null)
            {
                this.buttonShadowSolidBrush.Dispose();
                this.buttonShadowSolidBrush = null;
            }
            if (this.buttonShadowPen != null)
            {
                this.buttonShadowPen.Dispose();
                this.buttonShadowPen = null;
            }
            if (this.darkDarkShadowPen != null)
            {
                this.darkDarkShadowPen.Dispose();
                this.darkDarkShadowPen = null;
            }
            if (this.shadowPen != null)
            {
                this.shadowPen.Dispose();
                this.shadowPen = null;
            }
            if (this.lightHighliteShadowPen != null)
            {
                this.lightHighliteShadowPen.Dispose();
                this.lightHighliteShadowPen = null;
            }
            if (this.controlTextSolidBrush != null)
            {
                this.controlTextSolidBrush.Dispose();
                this.controlTextSolidBrush = null;
            }
            if (this.controlTextPen != null)
            {
                this.controlTextPen.Dispose();
                this.controlTextPen = null;
            }
            if (this.hoverSolidBrush != null)
            {
                this.hoverSolidBrush.Dispose();
                this.hoverSolidBrush = null;
            }
            if (this.hoverBasePen != null)
            {
                this.hoverBasePen.Dispose();
                this.hoverBasePen = null;
            }
            if (this.buttonColorPen != null)
            {
                this.buttonColorPen.Dispose();
                this.buttonColorPen = null;
            }
            if (this.hoverSelectedSolidBrush != null)
            {
                this.hoverSelectedSolidBrush.Dispose();
                this.hoverSelectedSolidBrush = null;
            }
            if (this.backBrush != null)
            {
                this.backBrush.Dispose();
                this.backBrush = null;
            }
        }

        #region Others
        /// <summary>
        /// Draws an arrow that points up or down, with direction +1 for down and -1 for up. The
        /// half-width is forced odd and centred in r. For example, a width of 16 gives 8, then 7,
        /// and an arrow height of 4 with rows of 7, 5 and 3 pixels plus a two-pixel tip. For
        /// direction +1 the widest row sits at the top; for -1 drawing starts at the bottom and
        /// moves up.
        /// </summary>
        private void DrawArrow(Graphics g, int width, Rectangle r, int direction, Pen pen)
        {
            int ArrowWidth = width / 2;
            if ((ArrowWidth % 2) == 0)
                ArrowWidth--;
            int ArrowHeight = ArrowWidth / 2 + 1;
            int y;
            if (direction > 0)
                y = r.Top + (r.Height - ArrowHeight) / 2;
            else
                y = r.Top + (r.Height - ArrowHeight) / 2 + ArrowHeight - 1;
            int x = r.Left + (r.Width - ArrowWidth) / 2;
            while (ArrowWidth >= 0)
            {
                if (ArrowWidth == 1)
                    g.DrawLine(pen, x, y - direction, x, y);
                else
                    g.DrawLine(pen, x, y, x + ArrowWidth - 1, y);
                ++x;
                ArrowWidth -= 2;
                y += direction;
            }
        }

        /// <summary>
        /// The horizontal counterpart of the pen-based DrawArrow: it draws vertical lines and steps
        /// x by direction, so +1 points right and -1 points left. A pen is created from color for
        /// each call and disposed at the end. For example, a size of 12 gives 6, then 5, with
        /// columns of 5 and 3 pixels plus a two-pixel horizontal tip.
        /// </summary>
        private void DrawArrow(Graphics g, int width, Rectangle r, int direction, Color color)
        {
            //Draw the arrow.
            Pen arrowPen = new Pen(color);
            int ArrowWidth = width / 2;
            if ((ArrowWidth % 2) == 0)
                ArrowWidth--;
            int ArrowHeight = ArrowWidth / 2 + 1;
            int y;
            int x;
            if (direction > 0)
                x = r.Left + (r.Width - ArrowHeight) / 2;
            else
                x = r.Left + (r.Width - ArrowHeight) / 2 + ArrowHeight - 1;
            // Centres the tallest column vertically. Each later column starts one row lower, so
            // the shorter columns stay centred.
            y = r.Top + (r.Height - ArrowWidth) / 2;
            while (ArrowWidth >= 0)
            {
                if (ArrowWidth == 1)
                    g.DrawLine(arrowPen, x - direction, y, x, y);
                else
                    g.DrawLine(arrowPen, x, y, x, y + ArrowWidth - 1);
                x += direction;
                ArrowWidth -= 2;
                ++y;
            }
            arrowPen.Dispose();
            arrowPen = null;
        }
        #endregion

        #region Visual Styles Support
        /// <summary>
        /// Stores the scheme first so the invalidations below derive their colors from it. Every
        /// Empty color then follows the new scheme, and passing null returns them to system colors.
        /// </summary>
        internal void SetColorScheme(JanusColorScheme colorScheme)
        {
            this.colorScheme = colorScheme;
            InvalidateControlPaintingHelpers();
            InvalidateControlTextPaintingHelpers();
            InvalidateHoverColor();
        }

        /// <summary>
        /// Gets a value indicating whether the current OS supports visualstyles.
        /// </summary>
        internal bool IsStyleXPUsed
        {
            get
            {
                // True when there is no owner, or when the owner's ThemedAreas includes ScrollBars
                // and VisualStyleHelper.UseAreaStyle(false) returns true. When true, IsFlatUsed
                // also reports true.
                return this.owner == null || ((this.owner.ThemedAreas & ThemedArea.ScrollBars) != 0 && VisualStyleHelper.UseAreaStyle(false));
            }
        }
        #endregion
    }
}
