/*
 * Implements a self-painted WinForms slider that turns mouse and keyboard input into an integer
 * Value kept between Minimum and Maximum. Each change of Value, whether from dragging the thumb,
 * clicking the channel, the auto-repeat timer or a key, passes through the Value setter. That
 * setter clamps the value, raises Scroll and ValueChanged, flags the layout rectangles for
 * recomputation and forces a repaint. OnPaint recomputes slotrc and thumbrc when flagged and draws
 * into an off-screen bitmap, either through a themed JNSCX renderer or through the Print* methods.
 * It then adds the focus border and tick marks and copies the bitmap to the screen. Compute and
 * computemove convert between values and pixel positions along the channel, and the license is
 * validated in the constructor before anything else is set up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;
namespace Janus.Windows.EditControls
{
    [LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
    [ToolboxItem(true)]
    [DefaultProperty("Value")]
    [DefaultEvent("ValueChanged")]
    
    internal partial class Slider : Control
    {
        #region Events

        /// <summary>
        /// Occurs when the position of the slider has changed, either through mouse or keyboard actions or programmatically.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler ValueChanged
        {
            // Handlers go into the control's shared Events list under the static valueChangedEvent
            // key rather than into a delegate field, so an instance with no subscribers stores
            // nothing for this event.
            add { base.Events.AddHandler(valueChangedEvent, value); }
            remove { base.Events.RemoveHandler(valueChangedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="E:ValueChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> containing the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // The as-cast yields null when nobody has subscribed, and the null check then skips
            // the call.
            EventHandler eh = base.Events[valueChangedEvent] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when a scrolling event has occurred that may change the value of the slider.
        /// </summary>
        [Category("Action")]
        public event EventHandler Scroll;

        /// <summary>
        /// Raises the <see cref="E:Scroll"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> containing the event data.</param>
        protected virtual void OnScroll(EventArgs e)
        {
            // Scroll is a field-like event, so this null check is what keeps raising it without
            // subscribers from throwing. The Value setter raises Scroll before ValueChanged.
            if (Scroll != null)
                Scroll(this, e);
        }
        #endregion
        #region Fields

        /// <summary>
        /// Owned by components, so disposing the control also disposes the timer. Its Tick runs
        /// autorepeat while the mouse button is held in the channel.
        /// </summary>
        private System.Windows.Forms.Timer timer;		// timer to implement auto-repeat
        /// <summary>
        /// Key passed to LicenseManager.LockContext and UnlockContext in ValidateLicense. The same
        /// instance must be used for both calls, which one static object guarantees.
        /// </summary>
        private static readonly object contextLock = new object();
        /// <summary>
        /// Static key under which ValueChanged handlers are filed in base.Events, shared by all
        /// instances.
        /// </summary>
        private static readonly object valueChangedEvent = new object();
        /// <summary>
        /// Created in InitializeComponent to own the timer, and disposed in Dispose.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Read in OnPaint. When false, no themed renderer is created and the Print* methods draw
        /// the slider.
        /// </summary>
        private bool useThemes = true;
        /// <summary>
        /// Set by RecalcRects and cleared by OnPaint after it recomputes. Several layout changes
        /// between two paints therefore cost only one recomputation.
        /// </summary>
        private bool hasValue = true;					// whether the rectangles must be recomputed
        private int smallChange = 1;					// how much to move when an arrow key is pressed
        /// <summary>
        /// Backing field of ShowThumbWithNoRange.
        /// </summary>
        private bool autoHide = true;
        /// <summary>
        /// Backing field of PageSize.
        /// </summary>
        private int largeChange = 5;					// how much to move when pgup or pgdwn (mouse click on channel)
        private int value = 0;							// current position of the slider
        /// <summary>
        /// Backing field of Maximum; upRange backs Minimum. The Maximum and Minimum setters keep
        /// upRange no greater than downRange.
        /// </summary>
        private int downRange = 10;
        private int upRange = 0;
        /// <summary>
        /// Set only when a mouse press lands on the thumb. It is cleared by mouse up, by mouse
        /// leave, or by Escape during a drag.
        /// </summary>
        private bool captured;							// is the thumb being dragged?
        private VisualStyle visualStyle = VisualStyle.Standard;
        private System.Windows.Forms.TickStyle tickstyle = System.Windows.Forms.TickStyle.BottomRight;
        private Color backColor = SystemColors.Control;
        private Orientation orientation = Orientation.Horizontal;
        /// <summary>
        /// Hover and pressed drawing states passed to DrawTrackBar. They are changed only through
        /// the SlideHover and Push properties, so a repaint happens only on a real change.
        /// </summary>
        private bool slideHover = false;
        private bool push = false;
        /// <summary>
        /// Non-null only while OnPaint runs: it is created at the start of a themed paint and
        /// cleaned up and cleared at its end. The tick painters test it to pick their pen color.
        /// </summary>
        private JNSCX visualStyleManager = null;
        /// <summary>
        /// Escape during a drag assigns this back to Value.
        /// </summary>
        private int dragValue;							// the value before the drag
        /// <summary>
        /// Set by OnMouseDown from which side of the thumb the channel was clicked, and read by
        /// computeslide on each step; true means toward larger values.
        /// </summary>
        private bool directionUp = true;				// used for pg up and pg down mechanism
        /// <summary>
        /// Reference rectangle for the background, the tick positions and the value-to-pixel
        /// mapping in Compute and computemove.
        /// </summary>
        private Rectangle slotrc;						// dims of the Channel through which the thumb moves
        /// <summary>
        /// Passed to the channel painters as the thumb's drawing area. It is also hit-tested
        /// against the mouse for hover, push and drag.
        /// </summary>
        private Rectangle thumbrc;						// the bounding box for thumb used in hit testing

        /// <summary>
        /// Assigned by ValidateLicense in the constructor and read by GetLicenseFeature.
        /// </summary>
        private UIBarsLicenseProvider.BarsLicense license;

        #endregion
        #region Constructor / Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Slider()
        {
            // Runs first, so a license failure throws out of the constructor before the timer or
            // any control styles are set up.
            ValidateLicense();
            // Creates the components container and the auto-repeat timer, and wires the timer's
            // Tick to autorepeat.
            InitializeComponent();

            // ResizeRedraw repaints the whole control on each resize. OnResize additionally flags
            // the rectangles for recomputation.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // UserPaint with AllPaintingInWmPaint routes all drawing, background included, through
            // OnPaint. DoubleBuffer further reduces flicker on top of the bitmap OnPaint already
            // composes.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Lets the control take focus, which the keyboard handling and the dotted focus border
            // in OnPaint depend on.
            SetStyle(ControlStyles.Selectable, true);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components, and with them the timer, are released only when disposing is
            // true; during finalization they are left alone.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            timer = new System.Windows.Forms.Timer(this.components);
            timer.Tick += new EventHandler(autorepeat);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Delegates to the license object obtained in the constructor, so it relies on
        /// ValidateLicense having assigned the license field.
        /// </summary>
        internal UIBarsLicenseProvider.BarsLicense GetLicenseFeature()
        {
            return license.ImportFeatureBars();
        }
        /// <summary>
        /// Validates the license of the control.
        /// </summary>
        private void ValidateLicense()
        {
            // At run time, validation happens under a temporarily substituted license context. At
            // design time, the current context is used as it stands.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                // Locking the LicenseManager type object serializes this global context swap with
                // other code that locks the same object, so two constructions cannot interleave
                // their save and restore.
                lock (typeof(LicenseManager))
                {
                    // Saved so the finally block can put the process-wide context back even when
                    // validation throws.
                    LicenseContext savedContext = LicenseManager.CurrentContext;
                    try
                    {
                        // Installs a JNSDD instance as the global context for the Validate call.
                        // LockContext then blocks other code from replacing it until UnlockContext
                        // is called with the same key.
                        LicenseManager.CurrentContext = new Janus.Windows.UI.JNSDD();
                        LicenseManager.LockContext(contextLock);
                        // LicenseManager.Validate throws a LicenseException when no valid license
                        // is granted, so reaching the assignment means a license object came back.
                        license =
                            (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(Slider), this);
                    }
                    finally
                    {
                        // Unlocking has to come before restoring the saved context, because the
                        // context cannot be reassigned while it is locked.
                        LicenseManager.UnlockContext(contextLock);
                        LicenseManager.CurrentContext = savedContext;
                    }
                }
            }
            else
            {
                // Design-time path, which validates against whatever context the designer has in
                // place.
                license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(Slider), this);
            }
        }
        /// <summary>
        /// Gets or sets the background image displayed on the <see cref="Slider"/> control.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue("")
        ]
        public new Image BackgroundImage
        {
            // Redeclared only to carry designer attributes; reads and writes go straight to the
            // base property.
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        /// <summary>
        /// Gets or sets a value representing the amount by which the <see cref="Value"/> property is incremented or decremented on page up, page down or a click on the channel.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(5)]
        [Description("The amount of change when keyboard buttons are pressed")]
        public int PageSize
        {
            // There is no validation. The amount is applied as-is by PageUp, PageDown and channel
            // clicks, and results past the limits are clamped. With 0, those actions leave Value
            // unchanged and raise no events.
            get { return largeChange; }
            set { largeChange = value; }
        }

        /// <summary>
        /// Gets or sets a value representing the amount by which the <see cref="Value"/> property is incremented or decremented when an arrow key is pressed.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(1)]
        [Description("The amount of change when scroll buttons are pressed")]
        public int SmallChange
        {
            // Used unvalidated by the arrow keys. A value of 0 makes the arrow keys do nothing,
            // and no events fire.
            get { return smallChange; }
            set { smallChange = value; }
        }

        /// <summary>
        /// Gets or sets whether the thumb is shown when there is no range.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("This property determines if the buttons and thumb hide when there is no range to show")]
        public bool ShowThumbWithNoRange
        {
            get { return autoHide; }
            set
            {
                // Repaints only when the flag actually changes.
                if (autoHide != value)
                {
                    autoHide = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the slider's current position.
        /// </summary>
        [
        Category("Behavior"),
        RefreshProperties(RefreshProperties.All),
        Description("Position of the slider"),
        ]
        public int Value
        {
            get { return value; }
            set
            {
                // Out-of-range assignments are clamped rather than rejected. With Minimum 0 and
                // Maximum 10, setting 15 stores 10 and setting -4 stores 0.
                if (value < upRange)
                { value = upRange; }

                if (value > downRange)
                { value = downRange; }

                // The comparison happens after clamping, so an assignment that clamps to the
                // current value raises nothing. For example, setting 15 when Value is already 10
                // has no effect.
                if (this.value != value)
                {
                    this.value = value;
                    // Both events fire before the rectangles are flagged, so handlers already read
                    // the new Value while the old thumb is still on screen.
                    OnScroll(EventArgs.Empty);
                    OnValueChanged(EventArgs.Empty);					// fire the event
                    RecalcRects();
                    // Update forces the pending paint right away, so the thumb follows a drag or
                    // key press without waiting for the message queue to empty.
                    base.Update();

                }
            }
        }

        /// <summary>
        /// Gets or sets maximum value.
        /// </summary>
        [Category("Behavior")]
        [ Description("Maximum value")]
        public int Maximum
        {
            get { return downRange; }
            set
            {
                if (downRange != value)
                {
                    // Lowering Maximum below Minimum drags Minimum down with it. For example,
                    // Minimum 0 with Maximum set to -3 leaves both at -3.
                    if (value < upRange)
                    { upRange = value; }

                    downRange = value;
                    // Clamps through the Value property rather than the field, so Scroll and
                    // ValueChanged fire when the current value no longer fits. Value 8 with
                    // Maximum set to 5 becomes 5.
                    if (Value > downRange)
                    { Value = downRange; }

                    // The value-to-pixel scale has changed, so the layout is flagged and repainted
                    // even when Value stays the same.
                    RecalcRects();
                }
            }
        }

        /// <summary>
        /// Gets or sets minimum value.
        /// </summary>
        [
        Category("Behavior"),
        Description("Minimum value")
        ]
        public int Minimum
        {
            get { return upRange; }
            set
            {
                if (upRange != value)
                {
                    // Mirror of Maximum: raising Minimum above Maximum pushes Maximum up to the
                    // same number.
                    if (value > downRange)
                    { downRange = value; }

                    upRange = value;
                    // Clamps through the property, so events fire. Value 2 with Minimum set to 4
                    // becomes 4.
                    if (Value < upRange)
                    { Value = upRange; }

                    RecalcRects();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the slider is drawn with the themed renderer when it is available.
        /// </summary>
        [Category("Appearance"), DefaultValue(true)]
        public bool UseThemes
        {
            get { return useThemes; }
            set
            {
                // Only repaints on a change; the new setting is read by the next OnPaint.
                if (useThemes != value)
                {
                    useThemes = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the override style of the slider.
        /// </summary>
        [Category("Appearance"), DefaultValue(VisualStyle.OfficeXP)]
        public VisualStyle VisualStyle
        {
            get { return visualStyle; }
            set
            {
                // Integers cast to VisualStyle that name no member are rejected with
                // InvalidEnumArgumentException.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                // This setter never stores Standard; it maps Standard to OfficeXP first, so
                // assigning either gives the same result. The field still starts out as Standard
                // until the setter is used.
                if (value == VisualStyle.Standard)
                    value = VisualStyle.OfficeXP;
                if (visualStyle != value)
                {
                    visualStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tick style of the <see cref="Slider"/> control.
        /// </summary>
        [Category("Appearance"), DefaultValue(TickStyle.BottomRight)]
        public TickStyle TickStyle
        {
            get { return tickstyle; }
            set
            {
                if (tickstyle != value)
                {
                    tickstyle = value;
                    // The channel and tick painters both branch on tickstyle, so the layout is
                    // flagged and a repaint scheduled.
                    RecalcRects();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the default color of the <see cref="Slider"/> control.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Drawing.Color"/> object that indicates the background color of the <see cref="Slider"/> control.
        /// </value>
        [Category("Appearance")]
        [Description("Background color of the control")]
        public Color BackColor
        {
            // Hides Control.BackColor and keeps the color in backColor, which the Print* methods
            // fill and shade with. The base property is not touched by this setter.
            get { return backColor; }
            set
            {
                if (backColor != value)
                {
                    backColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="BackColor"/> property should be persisted in source code. Informs to Visual Studio of the BackColor modification.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the property value has been modified; otherwise, <c>false</c>.
        /// </returns>
        [Browsable(false)]
        public bool ShouldSerializeBackColor()
        {
            // Follows the designer's ShouldSerialize naming pattern. The color is written to
            // designer code only when it differs from SystemColors.Control, the field's initial
            // value.
            return !backColor.Equals(SystemColors.Control);
        }

        /// <summary>
        /// Reset the BackColor property to the default value.
        /// </summary>
        public void ResetBackColor()
        {
            // Goes through the property, so the control repaints only if the color actually
            // changes.
            BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="Slider"/> is displayed horizontally or vertically.
        /// </summary>
        [Category("Appearance")]
        [Description("Horizontal or vertical orientation of the Slider")]
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                if (orientation != value)
                {
                    // Width and height are read before the swap, so a 150 by 45 horizontal slider
                    // becomes 45 by 150 when turned vertical.
                    int h = Height, w = Width;
                    orientation = value;
                    Size = new Size(h, w);
                    // A square control keeps its size when swapped and gets no resize, so the
                    // explicit flag here is what makes its layout recompute.
                    RecalcRects();
                }
            }
        }

        #endregion
        #region Private Properties

        private bool SlideHover
        {
            get { return slideHover; }
            set
            {
                // Invalidating only on a change keeps ordinary mouse moves, inside or outside the
                // thumb, from repainting on every message.
                if (slideHover != value)
                {
                    slideHover = value;
                    Invalidate();
                }
            }
        }

        private bool Push
        {
            get { return push; }
            set
            {
                // Same rule as SlideHover: a repaint happens only when the pressed state flips.
                if (push != value)
                {
                    push = value;
                    Invalidate();
                }
            }
        }
        #endregion
        #region Non-Public Methods
        /// <summary>
        /// Called when the layout of the <see cref="Slider"/> has changed.
        /// </summary>
        internal void RecalcRects()
        {
            // Computes nothing itself. It sets the flag that makes the next OnPaint recompute
            // slotrc and thumbrc, and Invalidate schedules that paint, so calls from several
            // setters in a row cost one recomputation.
            hasValue = true;
            Invalidate();
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Event Handler for the EvGotFocus event
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaints so OnPaint draws the dotted focus border now that ContainsFocus is true.
            Invalidate();
        }

        /// <summary>
        /// Event Handler for the EvLostFocus event
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            DrawingHelper.Paint_ProgressBar(this, false);
            // The repaint removes the focus border, which OnPaint draws only while focus is inside
            // the control.
            Invalidate();
        }

        /// <summary>
        /// Event Handler for the Resize EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A new size makes slotrc and thumbrc stale, so they are flagged before the repaint
            // that ResizeRedraw triggers.
            RecalcRects();
        }

        /// <summary>
        /// Event Handler for the Paint EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Must run before any drawing, because everything below uses slotrc and thumbrc as
            // they stand at this point. The flag is cleared so later paints reuse them until the
            // next layout change.
            if (hasValue)					// if the rectangles must be recomputed
            {
                computerects();
                hasValue = false;
            }
            // A renderer is created only when UseThemes is on and VisualStyleSupport reports
            // themed drawing as available. The boolean passed in both calls selects the Office2003
            // variant.
            if (useThemes
                && VisualStyleSupport.VisualStyleAvailable(VisualStyle == VisualStyle.Office2003))
            {
                visualStyleManager =
                    new JNSCX(
                        global::b.a("ᒹᓛᓘᓐᓎᓜᓜᒫᓊᓛ"),
                        VisualStyle == VisualStyle.Office2003);
            }

            // Everything is drawn into a client-sized bitmap first, so the finished image can be
            // mirrored for right-to-left layout before it reaches the screen.
            var image = new Bitmap(Width, Height);
            var g = Graphics.FromImage(image);


            if (visualStyleManager != null)
            {
                // The Office2003 themed path gets only the client rectangle and fixed flags, with
                // neither slotrc nor thumbrc. Other themed styles go through DrawTrackBar with
                // both rectangles plus the enabled, hover, pushed and focused states.
                if (VisualStyle == VisualStyle.Office2003)
                {
                    visualStyleManager.Paint(
                        g,
                        ClientRectangle,
                        false,
                        false,
                        true,
                        true,
                        true);
                }
                else
                {
                    visualStyleManager.DrawTrackBar(
                        g,
                        ClientRectangle,
                        slotrc,
                        thumbrc,
                        orientation,
                        tickstyle,
                        Enabled,
                        SlideHover,
                        Push,
                        Focused);
                }
            }
            else
            {
                // Unthemed order is background and sunken slot first, then the thumb, so the thumb
                // covers the slot where they overlap.
                PrintBackground(g);

                if (orientation == Orientation.Horizontal)
                {
                    PrintChannel(g, thumbrc);
                }
                else
                {
                    PrintVerticalChannel(g, thumbrc);
                }
            }

            // The dotted border is drawn whenever focus is anywhere inside the control, over
            // whatever was painted before.
            if (ContainsFocus)
            {
                var p = new Pen(SystemColors.ControlText);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                Janus.Windows.UI.DrawingHelper.DrawBorderLine(g, p, ClientRectangle);

                p.Dispose();
                p = null;
            }

            // draw a horizontal channel or a vertical one
            if (orientation == Orientation.Vertical)
            {
                // A vertical slider gets short horizontal strokes stacked along the slot's height,
                // and a horizontal one gets short vertical strokes along its width, hence the
                // crossed method names.
                PrintHorizontalTicks(g);
            }
            else
            {
                PrintVerticalTicks(g);
            }

            // Only the picture is mirrored; slotrc, thumbrc and all mouse arithmetic stay in
            // unmirrored coordinates.
            if (RightToLeft == RightToLeft.Yes)
                image.RotateFlip(RotateFlipType.RotateNoneFlipX);

            e.Graphics.DrawImage(image, ClientRectangle);

            // A new Graphics and bitmap are created on every paint, so both are released here each
            // time.
            g.Dispose();
            g = null;
            image.Dispose();
            image = null;

            // The renderer lives for this one paint only. Setting the field back to null is what
            // the tick painters test to know themed drawing is not in progress.
            if (visualStyleManager != null)
            {
                visualStyleManager.CleanUp();
                visualStyleManager = null;
            }

            // The base call raises the Paint event after the slider is drawn, so subscribers draw
            // on top of it.
            base.OnPaint(e);
        }

        /// <summary>
        /// Fills only the slot rectangle with backColor and frames it as sunken. The rest of the
        /// bitmap keeps whatever it held when created.
        /// </summary>
        private void PrintBackground(Graphics g)
        {
            var fillColorBrush = new SolidBrush(backColor);
            g.FillRectangle(fillColorBrush, slotrc);
            fillColorBrush.Dispose();
            fillColorBrush = null;

            DrawingHelper.DrawBorderBox(
                g,
                backColor,
                SystemColors.ControlDark,
                slotrc,
                Janus.Windows.UI.BorderStyle.Sunken);
        }

        /// <summary>
        /// Draws the thumb of a horizontal slider into rcChanThumbThere, which OnPaint passes as
        /// thumbrc. With ticks on both sides it is a raised rectangle; with ticks at the bottom or
        /// none it ends in a point at the bottom; with ticks at the top the point is at the top.
        /// Highlights go on the top and left edges and shadows on the right and bottom edges.
        /// </summary>
        private void PrintChannel(Graphics g, Rectangle rcChanThumbThere)
        {
            var fillColorBrush = new SolidBrush(backColor);

            if (tickstyle == System.Windows.Forms.TickStyle.Both)
            {
                // fill rectangle so that there is no background from control underneath
                // and nothing overlaps
                rcChanThumbThere = DrawingHelper.DrawBorderBox(
                    g,
                    backColor,
                    SystemColors.ControlDark,
                    rcChanThumbThere,
                    Janus.Windows.UI.BorderStyle.Raised);

                g.FillRectangle(fillColorBrush, rcChanThumbThere);
            }
            else
            {
                // Four shades derived from backColor give a two-pixel bevel: LightLight and
                // DarkDark on the outer edge, Light and Dark one pixel inside. The using blocks
                // dispose all four pens even if drawing throws.
                using (var pen_Light = new Pen(ControlPaint.Light(backColor, 0f)))
                using (var pen_Dark = new Pen(ControlPaint.Dark(backColor, 0f)))
                using (var pen_DarkDark = new Pen(ControlPaint.DarkDark(backColor)))
                using (var pen_LightLight = new Pen(ControlPaint.LightLight(backColor)))
                {
                    if ((tickstyle == System.Windows.Forms.TickStyle.BottomRight)
                        || (tickstyle == System.Windows.Forms.TickStyle.None))
                    {
                        // Outline with a flat top and sides ending 6 pixels above the bottom,
                        // closing through a point on the bottom edge. It is filled before the
                        // edges are drawn, so the bevel lines sit on top of the fill.
                        var gp = new System.Drawing.Drawing2D.GraphicsPath();

                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Right - 1, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 6);

                        gp.AddLine(
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Bottom - 6,
                            rcChanThumbThere.Right - 6,
                            rcChanThumbThere.Bottom - 1);

                        gp.AddLine(
                            rcChanThumbThere.Right - 6,
                            rcChanThumbThere.Bottom - 1,
                            rcChanThumbThere.Left,
                            rcChanThumbThere.Bottom - 6);

                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Bottom - 6, rcChanThumbThere.Left, rcChanThumbThere.Top);

                        g.FillPath(fillColorBrush, gp);
                        gp.Dispose();

                        // Outer highlight along the top and the left side, then an inner highlight
                        // one pixel further in.
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top);
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Top, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 6);

                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 1);
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 1, rcChanThumbThere.Left + 1, rcChanThumbThere.Bottom - 6);

                        // Shadow down the right side: darkest on the outer column, lighter one
                        // pixel inside.
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 6);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 2, rcChanThumbThere.Bottom - 6);

                        // The two lower slanted edges: highlights on the left slope, shadows on
                        // the right slope.
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 6, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 2, rcChanThumbThere.Bottom - 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 2);
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 6, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 3, rcChanThumbThere.Bottom - 5, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 2);
                    }
                    else if (tickstyle == System.Windows.Forms.TickStyle.TopLeft)
                    {
                        // Upside-down version for top ticks: flat bottom, with the slanted edges
                        // rising to a point on the top edge.
                        var gp = new System.Drawing.Drawing2D.GraphicsPath();

                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top + 5);
                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Left + 5, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5);

                        gp.AddLine(
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Top + 5,
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Bottom - 1);

                        gp.AddLine(
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Bottom - 1,
                            rcChanThumbThere.Left,
                            rcChanThumbThere.Bottom - 1);

                        g.FillPath(fillColorBrush, gp);
                        gp.Dispose();
                        // outside
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top + 5);
                        // The left slope up to the point catches the light like the left side
                        // below it.
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top);
                        // inside
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 5);
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top + 1);

                        // outside
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Left + 5, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5);
                        // Everything from the point round the right side and along the bottom is
                        // shaded as shadow.
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1);
                        // inside
                        g.DrawLine(pen_Dark, rcChanThumbThere.Left + 5, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 5);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 5, rcChanThumbThere.Right - 2, rcChanThumbThere.Bottom - 2);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Bottom - 2, rcChanThumbThere.Left + 1, rcChanThumbThere.Bottom - 2);
                    }
                }
            }

            fillColorBrush.Dispose();
            fillColorBrush = null;
        }

        /// <summary>
        /// Vertical counterpart of PrintChannel, with the same four-shade bevel. With ticks on both
        /// sides it is a raised rectangle; with ticks on the right or none it points right; with
        /// ticks on the left it points left.
        /// </summary>
        private void PrintVerticalChannel(Graphics g, Rectangle rcChanThumbThere)
        {
            var fillColorBrush = new SolidBrush(backColor);

            if (tickstyle == System.Windows.Forms.TickStyle.Both)
            {
                // fill rectangle so that there is no background from control underneath
                // and nothing overlaps
                rcChanThumbThere = DrawingHelper.DrawBorderBox(
                    g,
                    backColor,
                    SystemColors.ControlDark,
                    rcChanThumbThere,
                    Janus.Windows.UI.BorderStyle.Raised);

                g.FillRectangle(fillColorBrush, rcChanThumbThere);
            }
            else
            {
                using (var pen_Light = new Pen(ControlPaint.Light(backColor, 0f)))
                using (var pen_Dark = new Pen(ControlPaint.Dark(backColor, 0f)))
                using (var pen_DarkDark = new Pen(ControlPaint.DarkDark(backColor)))
                using (var pen_LightLight = new Pen(ControlPaint.LightLight(backColor)))
                {
                    if ((tickstyle == System.Windows.Forms.TickStyle.BottomRight)
                        || (tickstyle == System.Windows.Forms.TickStyle.None))
                    {
                        // Outline with a flat left side; the top and bottom run to 6 pixels short
                        // of the right and meet at a point on the right edge, 5 pixels below the
                        // top.
                        var gp = new System.Drawing.Drawing2D.GraphicsPath();
                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Top, rcChanThumbThere.Right - 6, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Right - 6, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5);

                        gp.AddLine(
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Top + 5,
                            rcChanThumbThere.Right - 6,
                            rcChanThumbThere.Bottom - 1);

                        gp.AddLine(
                            rcChanThumbThere.Right - 6,
                            rcChanThumbThere.Bottom - 1,
                            rcChanThumbThere.Left,
                            rcChanThumbThere.Bottom - 1);

                        g.FillPath(fillColorBrush, gp);
                        gp.Dispose();
                        // outside
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top);
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Top, rcChanThumbThere.Right - 6, rcChanThumbThere.Top);
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Right - 6, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5);
                        // inside
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 1);
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 6, rcChanThumbThere.Top + 1);
                        g.DrawLine(pen_Light, rcChanThumbThere.Right - 6, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 5);

                        // outside
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 5, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Bottom - 1);
                        // inside
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 5, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 2);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 6, rcChanThumbThere.Bottom - 2, rcChanThumbThere.Left + 1, rcChanThumbThere.Bottom - 2);
                    }
                    else if (tickstyle == System.Windows.Forms.TickStyle.TopLeft)
                    {
                        // Mirror image for left ticks: a flat right side, with the slopes meeting
                        // at a point on the left edge.
                        var gp = new System.Drawing.Drawing2D.GraphicsPath();

                        gp.AddLine(rcChanThumbThere.Left, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Left + 5, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top);
                        gp.AddLine(rcChanThumbThere.Right - 1, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 1);

                        gp.AddLine(
                            rcChanThumbThere.Right - 1,
                            rcChanThumbThere.Bottom - 1,
                            rcChanThumbThere.Left + 5,
                            rcChanThumbThere.Bottom - 1);

                        gp.AddLine(rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top + 5);

                        g.FillPath(fillColorBrush, gp);
                        gp.Dispose();

                        // outside
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top);
                        g.DrawLine(pen_LightLight, rcChanThumbThere.Left + 5, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Top);
                        // inside
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 5, rcChanThumbThere.Left + 5, rcChanThumbThere.Top + 1);
                        g.DrawLine(pen_Light, rcChanThumbThere.Left + 5, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 1, rcChanThumbThere.Top + 1);

                        // outside
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Top, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Right - 1, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 1);
                        g.DrawLine(pen_DarkDark, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 1, rcChanThumbThere.Left, rcChanThumbThere.Top + 5);
                        // inside
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Top + 1, rcChanThumbThere.Right - 2, rcChanThumbThere.Bottom - 2);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Right - 2, rcChanThumbThere.Bottom - 2, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 2);
                        g.DrawLine(pen_Dark, rcChanThumbThere.Left + 5, rcChanThumbThere.Bottom - 2, rcChanThumbThere.Left + 1, rcChanThumbThere.Top + 5);
                    }
                }
            }

            fillColorBrush.Dispose();
            fillColorBrush = null;
        }

        /// <summary>
        /// Draws ticks for a vertical slider, one stroke per integer from Minimum to Maximum
        /// inclusive, evenly spaced down the slot starting 5 pixels below its top. Here x holds the
        /// vertical position and y the horizontal one. With slotrc.Y 10, Height 110 and range 0 to
        /// 10, the spacing is 10, giving eleven ticks at 15, 25 and so on up to 115.
        /// </summary>
        private void PrintHorizontalTicks(Graphics g)
        {
            var rcClient = slotrc;
            rcClient.Inflate(0, 0);
            float y = 0;
            float off = 2;
            float x = rcClient.Y + 5;
            
            // The usable length is the slot height minus 5 pixels at each end, divided by the
            // number of steps between Minimum and Maximum.
            float freq = ((float)(rcClient.Height - 10) / (downRange - upRange));
            Pen p;
            // ControlDark while a themed renderer is active, ForeColor otherwise.
            if (visualStyleManager != null)
            {
                p = new Pen(SystemColors.ControlDark);
            }
            else
            {
                p = new Pen(ForeColor);
            }
            
            if ((tickstyle == System.Windows.Forms.TickStyle.Both)
                || (tickstyle == System.Windows.Forms.TickStyle.TopLeft))			// ticks?
            {
                // Left-side ticks start 6 pixels in from the client's left edge.
                y = ClientRectangle.X + 6;

                for (var i = upRange; i < downRange + 1; ++i)
                {
                    // End ticks are 3 pixels long and inner ones 2. Because spacing is even and
                    // both ends look alike, drawing downward from Minimum gives the same picture
                    // as upward, even though Compute puts Minimum at the bottom.
                    if ((i == upRange)
                        || (i == downRange))
                    { off = 3; }
                    else
                    { off = 2; }

                    g.DrawLine(p, y, x, y + off, x);
                    x += freq;
                }
            }

            // Reset because the first loop has already moved x past the last tick.
            x = rcClient.Y + 5;		// set the beginning of ticks
            if ((tickstyle == System.Windows.Forms.TickStyle.Both)
                || (tickstyle == System.Windows.Forms.TickStyle.BottomRight))	// bottom/right ticks?
            {
                // Right-side ticks begin 10 pixels to the right of the slot's right edge.
                y = rcClient.Right + 10;

                for (var i = upRange; i < downRange + 1; ++i)
                {
                    if ((i == upRange)
                        || (i == downRange))
                    { off = 3; }
                    else
                    { off = 2; }

                    g.DrawLine(p, y, x, y + off, x);
                    x += freq;		// move ticks
                }
            }

            p.Dispose();
            p = null;
        }

        /// <summary>
        /// Draws ticks for a horizontal slider, one stroke per integer from Minimum to Maximum
        /// inclusive, evenly spaced across the slot starting 5 pixels in from its left. With
        /// slotrc.X 10, Width 110 and range 0 to 10, ticks fall at x 15, 25 and so on to 115. End
        /// ticks are 3 pixels long and inner ones 2.
        /// </summary>
        private void PrintVerticalTicks(Graphics g)
        {
            var rcClient = slotrc;
            float y = 0;
            float off = 2;
            float x = rcClient.X + 5;
            // The slot width less 5 pixels at each end, divided by the number of steps.
            var freq = ((float)(rcClient.Width - 10) / (downRange - upRange));
            Pen p;
            if (visualStyleManager != null)
            {
                p = new Pen(SystemColors.ControlDark);
            }
            else
            {
                p = new Pen(ForeColor);
            }
            
            if ((tickstyle == System.Windows.Forms.TickStyle.Both)
                || (tickstyle == System.Windows.Forms.TickStyle.TopLeft))			// ticks?
            {
                // Top ticks start 6 pixels below the client's top edge.
                y = ClientRectangle.Y + 6;

                for (var i = upRange; i < downRange + 1; ++i)
                {
                    if ((i == upRange)
                        || (i == downRange))
                    { off = 3; }
                    else
                    { off = 2; }

                    g.DrawLine(p, x, y, x, y + off);
                    x += freq;
                }
            }

            // Reset to the first tick position for the bottom row.
            x = rcClient.X + 5;
            
            if ((tickstyle == System.Windows.Forms.TickStyle.Both)
                || (tickstyle == System.Windows.Forms.TickStyle.BottomRight))	// bottom/right ticks?
            {
                // Bottom ticks begin 10 pixels below the slot's bottom edge.
                y = rcClient.Bottom + 10;

                for (var i = upRange; i < downRange + 1; ++i)
                {
                    if ((i == upRange)
                        || (i == downRange))
                    { off = 3; }
                    else
                    { off = 2; }

                    g.DrawLine(p, x, y, x, y + off);
                    x += freq;		// move ticks
                }
            }
            p.Dispose();
            p = null;
        }

        /// <summary>
        /// Converts the pointer coordinate along the slider's axis into a value and assigns it
        /// through Value, which clamps it. Dragging past the right end of a 0 to 10 slider makes
        /// computemove return more than 10, which ends up as 10.
        /// </summary>
        private void moveslider(int x, int y)
        {
            int newVal = Value;
            if (orientation == Orientation.Vertical)
                newVal = computemove(y);
            else
                newVal = computemove(x);

            this.Value = newVal;
        }

        /// <summary>
        /// Occurs when the mouse moves over the control
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // During a drag, the value comes from the pointer's absolute position each time, not
            // from how far it has moved since the press.
            if (captured)				// are we dragging the thumb?
            {
                moveslider(e.X, e.Y);
            }

            else
            {
                // When not dragging, only the hover state is tracked, and it repaints only when it
                // flips.
                if (thumbrc.Contains(e.X, e.Y))
                {
                    SlideHover = true;
                }
                else
                {
                    SlideHover = false;
                }
            }
        }

        /// <summary>
        /// Event Handler for the MouseDown EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            DrawingHelper.FocusProgressBar_FixQuirk_UserClick(this);

            // A press on the thumb starts a drag: the current value is kept for Escape, captured
            // makes OnMouseMove follow the pointer, and the channel paging below is skipped.
            if (thumbrc.Contains(e.X, e.Y))
            {
                Push = true;
                dragValue = Value;

                captured = true;
                return;
            }
            else
            {
                Push = false;
            }

            // The channel hit area is the slot grown by 3 pixels on every side. A slot at 10,10
            // sized 110 by 20 accepts clicks in 7,7 sized 116 by 26.
            Rectangle rc = slotrc;
            rc.Inflate(3, 3);
            if (rc.Contains(e.X, e.Y))			// is our mouse click in the channel?
            {
                if (orientation == Orientation.Vertical)
                {
                    // On a vertical slider larger values are drawn higher, so a click above the
                    // thumb's position means paging toward larger values.
                    if (e.Y < Compute(Value))
                        directionUp = true;
                    else
                        directionUp = false;
                }
                else
                {
                    // if we have clicked after the thumb indicator			
                    if (e.X > Compute(Value))
                        directionUp = true;
                    else
                        directionUp = false;
                }

                // One page step happens immediately on the press. The timer then repeats it
                // through autorepeat, first after 500 ms and then every 30 ms, until the thumb
                // reaches the pointer or the button is released.
                computeslide();
                timer.Interval = 500;
                timer.Enabled = true;
            }
        }	// we control the movement of our slider.

        /// <summary>
        /// Event Handler for the MouseLeave EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the control clears hover, ends any drag and stops channel paging.
            SlideHover = false;

            if (captured)
            {
                captured = false;
            }
            timer.Stop();
            timer.Enabled = false;
        }

        /// <summary>
        /// Event Handler for the MouseUp EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Releasing ends a drag where it is; Value already holds the last dragged position, so
            // nothing is restored.
            if (captured)				// if we are dragging the thumb
            {
                captured = false;
            }

            timer.Stop();
            timer.Enabled = false;

            // Clears the pressed look, repainting only if it was set.
            Push = false;
        }

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to 
        /// process.</param>
        /// <returns>
        /// true if the key was processed by the control; otherwise, false.
        /// </returns>
        /// <PermissionSet><IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/></PermissionSet>
        protected override bool IsInputKey(Keys keyData)
        {
            // Returning true makes WinForms deliver these keys to OnKeyDown instead of using them
            // to move focus between controls. All other keys keep the base behavior.
            switch (keyData)				// only some keys are of interest here
            {
                case Keys.PageDown:
                case Keys.PageUp:
                case Keys.Left:				// arrow kets are...
                case Keys.Up:
                case Keys.Right:			// ...needed..
                case Keys.Down:				// ...for operation
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Event Handler for the KeyDown EventHandler
        /// </summary>
        /// <param name="e">The event parameters</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base call raises KeyDown first, so a subscriber that sets Handled suppresses the
            // built-in handling.
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            var newValue = Value;				// keep a reference
            switch (e.KeyData)				// switch through the keys of interest
            {
                case Keys.Escape:			// if ESC is pressed
                    // Escape acts only during a drag: Value goes back to what it was at the press,
                    // raising events, and the drag ends.
                    if (captured)
                    {
                        Value = dragValue;// restore the slider
                        captured = false;
                    }
                    break;

                case Keys.Left:
                case Keys.Up:

                    // Left and Up lower a horizontal slider but raise a vertical one, whose larger
                    // values sit higher; Right and Down do the reverse. With SmallChange 1 and
                    // Value 3, Up gives 4 on a vertical slider and 2 on a horizontal one.
                    if (orientation == Orientation.Vertical)
                    {
                        newValue += SmallChange;
                        if (newValue > Maximum)
                            newValue = Maximum;
                    }
                    else
                    {
                        newValue -= SmallChange;
                        if (newValue < Minimum)
                            newValue = Minimum;
                    }
                    Value = newValue;
                    // Marks the key as consumed once Value has been assigned.
                    e.Handled = true;
                    break;

                case Keys.Right:
                case Keys.Down:

                    if (orientation == Orientation.Vertical)
                    {
                        newValue -= SmallChange;
                        if (newValue < Minimum)
                            newValue = Minimum;
                    }
                    else
                    {
                        newValue += SmallChange;
                        if (newValue > Maximum)
                            newValue = Maximum;
                    }
                    Value = newValue;
                    e.Handled = true;
                    break;


                // PageDown raises a horizontal slider and lowers a vertical one by PageSize. With
                // Value 3, PageSize 5 and range 0 to 10, it gives 8 horizontally and clamps to 0
                // vertically.
                case Keys.PageDown:
                    if (orientation == Orientation.Vertical)
                    {
                        newValue -= PageSize;
                        if (newValue < Minimum)
                            newValue = Minimum;
                    }
                    else
                    {
                        newValue += PageSize;
                        if (newValue > Maximum)
                            newValue = Maximum;
                    }
                    Value = newValue;
                    e.Handled = true;
                    break;

                // PageUp is the reverse. From Value 3 with PageSize 5 it clamps to 0 horizontally
                // and gives 8 vertically.
                case Keys.PageUp:
                    if (orientation == Orientation.Vertical)
                    {
                        newValue += PageSize;
                        if (newValue > Maximum)
                            newValue = Maximum;
                    }
                    else
                    {
                        newValue -= PageSize;
                        if (newValue < Minimum)
                            newValue = Minimum;
                    }
                    Value = newValue;
                    e.Handled = true;
                    break;

                // Home and End change nothing and are not marked handled.
                case Keys.Home:
                case Keys.End:		// don't handle Home/End
                    break;
            }
        }

        /// <summary>
        /// Used for the autorepeating mechanism.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        protected void autorepeat(object sender, EventArgs e)
        {
            // Each tick performs one page step toward the pointer. An exception from the step is
            // caught and dropped, so the timer keeps ticking until mouse up or leave stops it.
            try
            {
                computeslide();
                // After the 500 ms first delay set by OnMouseDown, the interval drops to 30 ms for
                // the rest of the hold.
                if (timer.Interval != 30)
                {
                    // continue with a shorter interleave
                    timer.Interval = 30;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Moves the slider one page towards the mouse position.
        /// </summary> 
        private void computeslide()
        {
            var newValue = Value;					// keep a reference, we'll work with it
            // Uses the live cursor position rather than the original click point, so moving the
            // pointer while holding the button changes where paging stops.
            var pt = PointToClient(Cursor.Position);		// client position of the mouse

            if (directionUp)					// if we were to increase 
            {
                if (orientation == Orientation.Horizontal)
                {
                    // Paging toward larger values on a horizontal slider stops once the thumb's
                    // position reaches or passes the pointer. A thumb at 60 with the pointer at 90
                    // steps; once it is at 90 or beyond, Value is left alone.
                    if (Compute(Value) >= pt.X)
                        return;
                }
                else
                {
                    // Vertically, larger values sit higher, so increasing stops once the thumb is
                    // at or above the pointer.
                    if (Compute(Value) <= pt.Y)
                        return;
                }

                // Moves one page, clamped to Maximum.
                newValue += PageSize;					// change with the value set
                if (newValue > Maximum)
                    newValue = Maximum;
            }
            else					// in the direction DOWN
            {
                if (orientation == Orientation.Horizontal)
                {
                    // Paging toward smaller values stops once the thumb is at or left of the
                    // pointer horizontally, or at or below it vertically.
                    if (Compute(Value) <= pt.X)
                        return;
                }
                else
                {
                    if (Compute(Value) >= pt.Y)
                        return;
                }
                newValue -= PageSize;
                if (newValue < Minimum)
                    newValue = Minimum;
            }
            // Goes through the property, so events and the repaint happen. When clamping leaves
            // the value unchanged, nothing fires.
            Value = newValue;						// do the assignment

            return;
        }

        /// <summary>
        /// This method will convert the ticks from a linear scale to the actual rectangle size.
        /// </summary>
        /// <param name="tick">The value to convert.</param>
        /// <returns>The int value.</returns>
        private int Compute(int tick)
        {
            // Maps a value to a pixel coordinate by applying its fraction of the range to the slot
            // shrunk by 5 pixels on each side. With slotrc.X 10, Width 110 and range 0 to 10,
            // value 5 is 50 percent, giving 10 + 100 * 50 / 100 = 60. The horizontal result is
            // measured from slotrc.X, not the shrunk rectangle's X.
            float pix = tick;
            Rectangle rc = slotrc;
            rc.Inflate(-5, -5);

            // With a zero range, every value maps to 0 percent.
            if (Maximum - Minimum > 0)
            {
                pix = (pix - Minimum) / (Maximum - Minimum) * 100f;	// gives percentage
            }
            else
            {
                pix = 0f;
            }

            if (orientation == Orientation.Horizontal)
            {
                pix = (slotrc.X) + (rc.Width * pix / 100f);
            }
            else
            {
                // Vertical positions count up from the bottom. With slotrc.Y 10 and Height 110,
                // the inner rectangle has Bottom 115 and Height 100, so value 5 maps to 115 - 50 -
                // 5 = 60 and Minimum maps to 110.
                pix = (rc.Bottom) - (rc.Height * pix / 100f) - 5f;
            }

            // Math.Round with no mode rounds a midpoint to the even neighbour.
            return (int)System.Math.Round((double)pix, 0);
        }

        /// <summary>
        /// This method will convert the rectangle mouse position to the corresponding tick value.
        /// </summary>
        /// <param name="mouseMove">The mouse position to convert.</param>
        /// <returns>The int value.</returns>
        private int computemove(int mouseMove)
        {
            // Maps a pointer coordinate back to a value using the slot shrunk by 5 pixels per
            // side. A pointer beyond the slot yields a value outside the range, which the Value
            // setter clamps.
            var pix = mouseMove;

            var rc = slotrc;
            rc.Inflate(-5, -5);

            // With Maximum equal to Minimum the range is 0, and the result is always Minimum.
            var range = Maximum - Minimum;

            if (orientation == Orientation.Horizontal)
            {
                // The horizontal offset is taken from the inner rectangle's left edge. With inner
                // X 15 and Width 100 on a 0 to 10 slider, pointer x 65 gives 50, then 0.5 * 10 =
                // 5.
                mouseMove -= rc.X;

                pix = (int)System.Math.Round((((float)mouseMove / (float)rc.Width) * range)) + Minimum;	// gives proportion
            }
            else
            {
                // The vertical distance is measured upward from the inner bottom. With inner
                // Bottom 115 and Height 100, pointer y 65 gives 50, which is value 5 on a 0 to 10
                // slider.
                mouseMove = rc.Bottom - mouseMove;	// we want to work with the reverted rectangle's bottom

                pix = (int)System.Math.Round((((float)mouseMove / (float)rc.Height) * range)) + Minimum;
            }

            return (int)pix;
        }
        #endregion
    }
}
