/*
 * Draws a progress bar whose filled part is proportional to Value within Minimum..Maximum, and
 * raises ValueChanged whenever Value changes. Property setters keep Minimum <= Value <= Maximum
 * and invalidate the control. OnPaint then rebuilds the drawing each time. When UseThemes is on
 * and JNSCW.b allows it, a JNSCX theme object draws the bar. Otherwise the two UIFormatStyle
 * objects, merged with defaults chosen by VisualStyle, paint the background, the border and the
 * fill. The picture is drawn into an off-screen bitmap, mirrored for right-to-left layout, and the
 * optional percentage text is drawn last on top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI;
using BorderStyle = Janus.Windows.UI.BorderStyle;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Represents a control that indicates the progress of an operation.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    [DefaultProperty("Value")]
    [ToolboxItem(true)]
    [LicenseProvider(typeof(UIBarsLicenseProvider))]
    public class UIProgressBar : System.Windows.Forms.Control, IFormatStyleOwner
    {
        /// <summary>
        /// Holds the result of LicenseManager.Validate, set only when ValidateLicense runs, and
        /// read back through a().
        /// </summary>
        private UIBarsLicenseProvider.bm license;
        private System.ComponentModel.Container components = null;
        private BorderStyle _BorderStyle = BorderStyle.SunkenLight3D;
        private int _Value = 0;
        private int _Maximum = 100;
        private int _Minimum = 0;
        private bool _UseThemes = true;
        private Color _FlatBorderColor = SystemColors.ControlDark;
        /// <summary>
        /// The two format styles are created in the constructor with this control as owner and
        /// exposed read-only, so designers serialize their contents rather than replacing them.
        /// </summary>
        private UIFormatStyle _ProgressFormatStyle = null;
        private UIFormatStyle _BackgroundFormatStyle;
        private bool _ShowPercentage = false;
        private StringAlignment _StringAlignment = StringAlignment.Center;
        private Janus.Windows.UI.VisualStyle _VisualStyle = Janus.Windows.UI.VisualStyle.Standard;
        /// <summary>
        /// Key into the inherited Events list under which ValueChanged handlers are stored.
        /// </summary>
        private static readonly object EventValueChanged = new object(); 
        /// <summary>
        /// Key used to lock and unlock LicenseManager.CurrentContext while the temporary license
        /// context is installed.
        /// </summary>
        private static readonly object LicenseContextUser = new object();
 
        /// <summary>
        /// Created at the start of OnPaint only when themed drawing applies, and cleared again at
        /// the end of the same paint, so it never outlives one paint.
        /// </summary>
        private JNSCX theme = null; 


        /// <summary>
        /// Initializes a new instance of the <see cref="UIProgressBar"/> class.
        /// </summary>
        public UIProgressBar() {
            // Validation runs only when the control is constructed from code outside its own
            // assembly, so the library can create instances internally without a license check.
            if (Assembly.GetCallingAssembly() != GetType().Assembly)
                ValidateLicense();
            InitializeComponent();

            // ResizeRedraw repaints on every resize because the fill width depends on the client
            // width. UserPaint, DoubleBuffer and AllPaintingInWmPaint route all drawing through
            // OnPaint without flicker. SupportsTransparentBackColor allows a transparent
            // BackColor.
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Passing this as owner lets style edits reach IFormatStyleOwner.PropertyChange, which
            // repaints the control.
            _BackgroundFormatStyle = new UIFormatStyle(this);
            _ProgressFormatStyle = new UIFormatStyle(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="UIProgressBar"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards to the stored license object, so it depends on ValidateLicense having assigned
        /// it.
        /// </summary>
        internal UIBarsLicenseProvider.bn a() { return license.a(); }

        #region License

        /// <summary>
        /// Stores the validated license for this control type in the license field.
        /// </summary>
        private void ValidateLicense() {
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
                // Locking on the LicenseManager type serializes the swap of the global
                // CurrentContext, so concurrent constructors cannot see each other's temporary
                // context.
                lock (typeof(LicenseManager)) {
                    LicenseContext licenseContext = LicenseManager.CurrentContext;
                    try {
                        // Installs a JNSDD context and locks it with LicenseContextUser, so
                        // Validate runs under that context and other code cannot replace it
                        // meanwhile.
                        LicenseManager.CurrentContext = new Janus.Windows.UI.JNSDD();
                        LicenseManager.LockContext(LicenseContextUser);
                        license = (UIBarsLicenseProvider.bm)LicenseManager.Validate(typeof(UIProgressBar), this);
                    } finally {
                        // The finally block unlocks and restores the caller's original context
                        // even when Validate throws, for example because no valid license is
                        // found.
                        LicenseManager.UnlockContext(LicenseContextUser);
                        LicenseManager.CurrentContext = licenseContext;
                    }
                }
            } else {
                // Outside runtime usage, such as in a designer, the current context is used
                // unchanged.
                license = (UIBarsLicenseProvider.bm)LicenseManager.Validate(typeof(UIProgressBar), this);
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Called by the owned format styles when one of their properties changes, so the control
        /// repaints.
        /// </summary>
        void IFormatStyleOwner.PropertyChange()
        {
            this.Invalidate();
        }
        Control IFormatStyleOwner.Owner
        {
            get
            {
                return this;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Color BackColor
        {
            // Hidden from the property grid and IntelliSense, because the drawn colors come from
            // the format styles and VisualStyle instead.
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        #region Properties

        /// <summary>
        /// Determines the border style for the control
        /// </summary>
        [DefaultValue(BorderStyle.SunkenLight3D)]
        [Description("The border style of the control.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _BorderStyle;
            }
            set
            {
                // Each setter repaints only on a real change, which avoids needless paints when
                // designers or bindings assign the same value again.
                if (_BorderStyle != value)
                {
                    _BorderStyle = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the current position of the progress bar.
        /// </summary>
        [DefaultValue(0)]
        [Description("Represents the current position for the progress bar, in the range specified by the Minimum and Maximum properties.")]
        [Bindable(true)]
        public int Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Assigning the current value again is ignored, so no event is raised.
                if (_Value != value)
                {
                    // Out-of-range values throw before anything changes, so _Value always stays
                    // within Minimum..Maximum.
                    if ((value > _Maximum) ||
                        (value < _Minimum))
                        throw new Exception(global::b.a("ᒐ") + value.ToString() + global::b.a("ᒐᒉᓒᓜᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓟᓊᓕᓒᓍᒉᓟᓊᓕᓞᓎᒉᓏᓘᓛᒉᒐᒿᓊᓕᓞᓎᒐᒗᒉᒐᒿᓊᓕᓞᓎᒐᒉᓜᓑᓘᓞᓕᓍᒉᓋᓎᒉᓋᓎᓝᓠᓎᓎᓗᒉᒐᒶᓒᓗᓒᓖᓞᓖᒐᒉᓊᓗᓍᒉᒐᒶᓊᓡᓒᓖᓞᓖᒐᒗ"));

                    _Value = value;
                    // Handlers run before the repaint, so they see the new Value while the old bar
                    // is still on screen.
                    this.OnValueChanged(EventArgs.Empty);
                    // Update forces the paint to happen synchronously, so the bar advances even
                    // when the UI thread is busy in a loop that sets Value.
                    this.Invalidate(); this.Update();
                }
            }
        }
        /// <summary>
        /// Gets or sets the upper bound of the range the progress bar is working with. 
        /// </summary>
        [DefaultValue(100)]
        [Description("Represents the maximum value of the range of the control.")]
        public int Maximum
        {
            get
            {
                return _Maximum;
            }
            set
            {
                if (_Maximum != value)
                {
                    // Lowering Maximum below Minimum drags Minimum down with it, keeping Minimum
                    // <= Maximum. For example, with range 0..100, setting Maximum to -10 gives the
                    // range -10..-10.
                    if (value < _Minimum)
                    {
                        _Minimum = value;
                    }
                    _Maximum = value;
                    // The clamp goes through the Value setter, so ValueChanged fires. For example,
                    // with Value 80, setting Maximum to 50 sets Value to 50.
                    if (this.Value > _Maximum)
                    {
                        this.Value = _Maximum;
                    }
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the lower bound of the range of the progress bar.
        /// </summary>
        [DefaultValue(0)]
        [Description("Represents the minimum value of the range of the control.")]
        public int Minimum
        {
            get
            {
                return _Minimum;
            }
            set
            {
                if (_Minimum != value)
                {
                    // Mirrors the Maximum setter: raising Minimum above Maximum pushes Maximum up,
                    // and a Value below the new Minimum is raised through the setter, which raises
                    // ValueChanged.
                    if (value > _Maximum)
                    {
                        _Maximum = value;
                    }
                    _Minimum = value;
                    if (this.Value < _Minimum)
                    {
                        this.Value = _Minimum;
                    }
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use Windows XP Visual Styles to draw the control.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        public bool UseThemes
        {
            get
            {
                return _UseThemes;
            }
            set
            {
                if (this._UseThemes != value)
                {
                    this._UseThemes = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the flat border color of the control. This only takes effect rendering with the border styles Flat, FixedSingle and Thick.
        /// </summary>
        [Description("The color of the border of the control when it´s border is Flat.")]
        public Color FlatBorderColor
        {
            get
            {
                return _FlatBorderColor;
            }
            set
            {
                if (_FlatBorderColor != value)
                {
                    _FlatBorderColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets the <see cref="UIFormatStyle">progress style</see> of the control.
        /// </summary>
        [Description("The format style properties used to draw the progress bar of the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle ProgressFormatStyle
        {
            get
            {
                return _ProgressFormatStyle;
            }
        }
        /// <summary>
        /// Gets the <see cref="UIFormatStyle">background style</see> of the control.
        /// </summary>
        [Description("The format style properties used to draw the background of the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle BackgroundFormatStyle
        {
            get
            {
                return _BackgroundFormatStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies whether to show the progress bar with a percentage text.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies whether a text, representing the percentage of the value, will be draw in the control.")]
        public bool ShowPercentage
        {
            get
            {
                return _ShowPercentage;
            }
            set
            {
                if (_ShowPercentage != value)
                {
                    _ShowPercentage = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment for the text displayed in the control.
        /// </summary>
        [DefaultValue(StringAlignment.Center)]
        [Description("Determines how the the text is aligned")]
        public StringAlignment StringAlignment
        {
            get
            {
                return _StringAlignment;
            }
            set
            {
                if (_StringAlignment != value)
                {
                    _StringAlignment = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="VisualStyle">appearance</see> style of the control.
        /// </summary>
        [Description("Specifies after which appearance style the control will be formatted")]
        [DefaultValue(Janus.Windows.UI.VisualStyle.Standard)]
        public VisualStyle VisualStyle
        {
            get
            {
                return _VisualStyle;
            }
            set
            {
                // Undefined enum values are rejected, and Default is stored as OfficeXP, so
                // _VisualStyle never holds Default.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                if (value == Janus.Windows.UI.VisualStyle.Default)
                    value = Janus.Windows.UI.VisualStyle.OfficeXP;
                if (_VisualStyle != value)
                {
                    _VisualStyle = value;
                    this.Invalidate();
                }
            }
        }

#endregion
        /// <summary>
        /// Resets the FlatBorderColor property to its default value.
        /// </summary>
        public void ResetFlatBorderColor()
        {
            // Reset and ShouldSerialize follow the designer naming pattern for FlatBorderColor,
            // whose default is a system color and so cannot be stated in a DefaultValue attribute.
            this.FlatBorderColor = SystemColors.ControlDark;
        }
        /// <summary>
        /// Indicates whether the FlatBorderColor property needs to be serialized.
        /// </summary>
        public bool ShouldSerializeFlatBorderColor()
        {
            return (!_FlatBorderColor.Equals(SystemColors.ControlDark));
        }

        /// <summary>
        /// Chooses background colors from VisualStyle. Office2003 gets a horizontal gradient, and
        /// every other style gets plain SystemColors.Control.
        /// </summary>
        private UIFormatStyle CreateDefaultBackgroundStyle()
        {
            UIFormatStyle defaultStyle = new UIFormatStyle();
            if (VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
            {
                defaultStyle.BackColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.25f);
                defaultStyle.BackColorGradient = SystemColors.Control;
                defaultStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
            }
            else
                defaultStyle.BackColor = SystemColors.Control;

            // The drawn style is whatever a() returns for the default combined with the
            // user-editable BackgroundFormatStyle, so user settings take part on every paint.
            defaultStyle = defaultStyle.a(this.BackgroundFormatStyle);
            return defaultStyle;
        }

        /// <summary>
        /// Chooses the fill colors from VisualStyle and then combines them with ProgressFormatStyle
        /// the same way the background does.
        /// </summary>
        private UIFormatStyle CreateDefaultProgressStyle()
        {
            UIFormatStyle defaultStyle = new UIFormatStyle();

            // OfficeXP and Office2003 derive a pale bar color from Highlight, with ControlText
            // text. The other styles use Highlight with HighlightText.
            if (_VisualStyle == Janus.Windows.UI.VisualStyle.OfficeXP || _VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
            {
                Color baseColor = DrawingHelper.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
                Color barColor = DrawingHelper.a(baseColor, SystemColors.Window, 0.33f);
                // Brightness is the mean of R, G and B scaled to 0..1. At 0.85 or more the bar
                // would be too pale, so darkness = brightness - 0.45 is used. For example,
                // brightness 0.9 gives darkness 0.45, and 1 - 0.45 = 0.55 is passed as the weight
                // toward black before the Window blend.
                float brightness = (barColor.R + barColor.G + barColor.B) / 3f / 255;
                if (brightness >= 0.85f)
                {
                    float darkness = brightness - 0.45f;
                    barColor = DrawingHelper.a(DrawingHelper.a(baseColor, Color.Black, 1f - darkness), SystemColors.Window, 0.33f);
                }
                defaultStyle.BackColor = barColor;
                defaultStyle.ForeColor = SystemColors.ControlText;
            }
            else
            {
                defaultStyle.BackColor = SystemColors.Highlight;
                defaultStyle.ForeColor = SystemColors.HighlightText;
            }

            defaultStyle = defaultStyle.a(ProgressFormatStyle);

            return defaultStyle;
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">An PaintEventArgs containing the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The theme is created only when UseThemes is on and JNSCW.b, given whether the style
            // is Office2003, returns true. Otherwise the format-style branch below draws
            // everything.
            if (_UseThemes &&
                JNSCW.b(this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003))
                theme = new JNSCX(global::b.a("ᒹᓛᓘᓐᓎᓜᓜᒫᓊᓛ"), VisualStyle == Janus.Windows.UI.VisualStyle.Office2003);

            // This is a local copy, because the non-Office2003 theme path temporarily overwrites
            // it with a percentage.
            int value = _Value;
            UIFormatStyle barStyle = this.CreateDefaultProgressStyle();

            Rectangle textBounds = base.ClientRectangle;
            // Drawing goes to an off-screen bitmap of the full control size, so the whole image
            // can be mirrored for right-to-left layout before it reaches the screen.
            Bitmap bitmap = new Bitmap(base.Width, base.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            if (theme != null)
            {
                if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
                {
                    // The track is drawn over the full client area, and the filled part is drawn
                    // again inside a rectangle inset by 3 pixels on each side.
                    theme.a(graphics, base.ClientRectangle, false, false, true, true, true);
                    Rectangle progressBounds = base.ClientRectangle;
                    progressBounds.Inflate(-3, -3);
                    // Integer scaling of the inset width. For example, a 206-pixel-wide control
                    // gives 200, and Value 30 in 0..100 gives 200*30/100 = 60. An empty range
                    // gives no fill.
                    if (_Maximum - _Minimum > 0)
                        progressBounds.Width = (int)(((long)progressBounds.Width * ((long)value - _Minimum)) / ((long)_Maximum - _Minimum));
                    else
                        progressBounds.Width = 0;
                    if (progressBounds.Width > 0)
                    {
                        theme.a(graphics, progressBounds, true, false, true, true, true);
                    }
                }
                else
                {
                    // This theme call takes a 0..100 percentage instead of a width. For example,
                    // Value 50 in 0..200 gives 25.
                    if (_Maximum - _Minimum > 0)
                        value = (int)(((float)(value - _Minimum) /
                            (float)(_Maximum - _Minimum)) * 100);// porcentaje
                    else
                        value = 0;
                    theme.cth(graphics, base.ClientRectangle, value);
                    barStyle.ForeColor = SystemColors.ControlText;

                    // Restores the raw value, so the percentage text below is computed from Value
                    // rather than from the already-converted number.
                    value = _Value;
                }
                // Inset by 3 pixels to match the fill area, so the percentage text is placed over
                // the track.
                textBounds.Inflate(-3, -3);
            }
            else
            {
                // Unthemed path: the background is painted first, then the border, then the fill.
                UIFormatStyle bgStyle = this.CreateDefaultBackgroundStyle();
                DrawingHelper.a(graphics, bgStyle, e.ClipRectangle, base.ClientRectangle);
                Rectangle bounds = base.ClientRectangle;
                // Standard honours the chosen BorderStyle, while every other visual style always
                // uses a flat border. The returned rectangle becomes the area inside the border.
                if (_BorderStyle != BorderStyle.None)
                {
                    if (VisualStyle == Janus.Windows.UI.VisualStyle.Standard)
                        bounds = DrawingHelper.a(graphics, bgStyle.BackColor, _FlatBorderColor, base.ClientRectangle, this._BorderStyle);
                    else
                        bounds = DrawingHelper.a(graphics, bgStyle.BackColor, _FlatBorderColor, base.ClientRectangle, BorderStyle.Flat);
                }
                bgStyle.DisposeInternal();
                // The text area is the whole inner track, taken before the width is cut to the
                // filled part, so the text stays positioned over the full bar.
                bounds.Inflate(-3, -3);
                textBounds = bounds;
                // Float scaling truncated to int. For example, an inner width of 150 and Value 1
                // in 0..3 gives 50. An empty range gives no fill.
                if (_Maximum - _Minimum > 0)
                    bounds.Width = (int)(((float)bounds.Width * (value - _Minimum)) / (_Maximum - _Minimum));
                else
                    bounds.Width = 0;

                // The fill bounds are passed to barStyle.a before drawing, and nothing is drawn
                // when the fill width is 0.
                barStyle.a(bounds);
                if (bounds.Width > 0)
                {
                    DrawingHelper.a(graphics, barStyle, e.ClipRectangle, bounds);
                    // Visual styles other than Standard also get a Highlight pen outline around
                    // the filled part.
                    if (VisualStyle != Janus.Windows.UI.VisualStyle.Standard)
                        DrawingHelper.a(graphics, SystemPens.Highlight, bounds);
                }
            }
            // Mirroring the whole bitmap makes the fill grow from the right edge in right-to-left
            // layout.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            e.Graphics.DrawImage(bitmap, base.ClientRectangle);
            graphics.Dispose();
            graphics = null;
            bitmap.Dispose();
            bitmap = null;

            // The text is drawn directly on the screen graphics after the mirrored bitmap, so it
            // is not flipped. Right-to-left reading order comes from DirectionRightToLeft instead.
            if (_ShowPercentage)
            {
                int percentage = 0;
                // Uses the same formula as the themed percentage and stays 0 when Minimum equals
                // Maximum.
                if (_Maximum - _Minimum > 0)
                    percentage = (int)(((float)(value - _Minimum) / (float)(_Maximum - _Minimum)) * 100);
                string s = percentage.ToString() + global::b.a("ᒎ");
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags |= StringFormatFlags.NoWrap;
                sf.Alignment = this._StringAlignment;
                if (this.RightToLeft == RightToLeft.Yes)
                    sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                // In the themed non-Office2003 path the text color was forced to ControlText
                // above, while the other paths use the merged progress style's foreground.
                e.Graphics.DrawString(s, barStyle.ctx(this.Font), barStyle.a(), textBounds, sf);
                sf.Dispose();
                sf = null;
            }

            // theme.ctc() is called and the field is cleared, so the next paint decides afresh
            // whether to theme from the current settings.
            if (theme != null)
            {
                theme.ctc();
                theme = null;
            }
            barStyle.DisposeInternal();
            base.OnPaint(e);
        }

        /// <summary>
        /// Occurs when the value of the Value property changes. 
        /// </summary>
        [Description("Event fired when the Value property has changed.")]
        public event EventHandler ValueChanged
        {
            add
            {
                // Handlers are stored in the inherited Events list under a static key, not in a
                // field for each event.
                this.Events.AddHandler(EventValueChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventValueChanged, value);
            }
        }
        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Reads the handler list at call time, so handlers removed earlier are not called and
            // a missing list raises nothing.
            EventHandler handler = Events[EventValueChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

    
    }
}
