/*
 * Draws and drives a custom scroll bar whose parts live in the buttons array: 0 and 4 are the
 * arrows that step by SmallChange, 1 and 3 are the page areas that step by LargeChange, and 2 is
 * the thumb. A left press picks a part with FindButtonAtPoint. Arrows and page areas scroll once
 * through PerformClick and then repeat from Timer while held; the thumb starts tracking, and
 * trackingThumb maps the pointer to a value. Every step goes through OnScroll, which raises Scroll
 * and then applies e.NewValue through the clamping Value setter, which raises ValueChanged and
 * repaints. Hover state is cleared by sliderTimer once the pointer leaves, and mouse up shares its
 * teardown with mouse leave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    internal partial class JNSAT : Control
    {
        /// <summary>
        /// Repeat timer for a held arrow or page area. OnMouseDown arms it at 500 ms, its first
        /// tick drops the interval to 30 ms, and OnMouseLeave stops it.
        /// </summary>
        private System.Windows.Forms.Timer Timer;
        /// <summary>
        /// Hover timer, armed whenever a part turns hot. It disables itself after a single tick.
        /// </summary>
        private System.Windows.Forms.Timer sliderTimer;
        private ScrollBarType type;
        /// <summary>
        /// Set by a left press on part 2 and cleared in OnMouseLeave, which OnMouseUp also reaches.
        /// While it is set, every mouse move goes only to trackingThumb.
        /// </summary>
        private bool isTraking;
        /// <summary>
        /// Distance along the bar from the grab point to the thumb's leading edge. Subtracting it
        /// while dragging keeps the thumb under the same point instead of jumping its edge to the
        /// cursor.
        /// </summary>
        private int thumbOffset;
        /// <summary>
        /// Value at the start of a thumb drag. It is restored when the pointer strays too far, and
        /// it is compared at the end to decide whether EndScroll and ValueChanged fire.
        /// </summary>
        private int trakingValue;
        internal ControlStyle ControlStyle;

        /// <summary>
        /// Part states indexed by part number; hit testing looks only at slots 0 to 4. ScrollButton
        /// is a struct, so every state change must be written through this array, not through a
        /// local copy.
        /// </summary>
        private ScrollButton[] buttons = new ScrollButton[10];
        /// <summary>
        /// Besides the page step, this also lowers the highest reachable value, because
        /// MaximumValue subtracts it from maxValue.
        /// </summary>
        private int largeChange = 1;
        private int minValue = 0;
        /// <summary>
        /// Scaling in trackingThumb uses this raw maximum, while every clamp uses MaximumValue.
        /// </summary>
        private int maxValue = int.MaxValue;
        private int value = 0;
        private int smallChange = 1;
        private bool isOffice2007Style = true;
        /// <summary>
        /// Index of the part pressed with the left button, or -1 when none is pressed.
        /// </summary>
        private int clicked = -1;
        /// <summary>
        /// Index of the part currently drawn hot under the pointer, or -1 when none is hot.
        /// </summary>
        private int highlight = -1;

        // Methods
        private void Init()
        {
            // The repeat timer gets its interval in OnMouseDown and Timer_Tick, not here.
            this.Timer = new Timer();
            this.Timer.Tick += new EventHandler(this.Timer_Tick);
            // With AllPaintingInWmPaint set and OnPaintBackground left empty, OnPaint alone must
            // cover the whole client area.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Clears the highlighted button once the mouse is no longer over the control
            this.sliderTimer = new Timer();
            this.sliderTimer.Enabled = false;
            // A 50 ms delay lets SetButtonHighlightState arm the timer and have the outside-check
            // run shortly afterwards.
            this.sliderTimer.Interval = 50;
            this.sliderTimer.Tick += new EventHandler(sliderTimer_Tick);
        }

        /// <summary>
        /// Mirrors a part's bounds for a horizontal bar in right-to-left layout and returns them
        /// unchanged in every other case. Bounds are stored in left-to-right terms, so hit tests,
        /// painting and invalidation pass through here. Example: with a client width of 200, a part
        /// at X 10 with width 17 (right edge 27) becomes X 173 and spans 173 to 190.
        /// </summary>
        private System.Drawing.Rectangle TransformRectangle(System.Drawing.Rectangle ar)
        {
            if (this.type == ScrollBarType.Horizontal && base.RightToLeft == RightToLeft.Yes)
            {
                Rectangle rectangle = new Rectangle(base.ClientRectangle.Right - ar.Right, ar.Y, ar.Width, ar.Height);
                return rectangle;
            }
            return ar;
        }

        /// <summary>
        /// State of one part. IsPressed drives the pressed look and the repeat click, IsHot drives
        /// the hover look, Bounds holds the unmirrored rectangle, and IsVisible gates both hit
        /// testing and painting.
        /// </summary>
        private struct ScrollButton
        {
            internal bool IsPressed;
            internal bool IsHot;
            internal Rectangle Bounds;
            internal bool IsVisible;
            internal JNSAT.ScrollAreaType AreaType;
            internal ScrollButton(JNSAT.ScrollAreaType type)
            {
                this.IsPressed = false;
                this.IsHot = false;
                this.Bounds = Rectangle.Empty;
                this.AreaType = type;
                this.IsVisible = true;
            }
        }


        // Properties
        public ScrollBarType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                // Values outside the enum are rejected. Setting the current type does nothing; any
                // other type lays the parts out again.
                if (!Enum.IsDefined(typeof(ScrollBarType), value))
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value != this.type)
                {
                    this.type = value;
                    this.ResetButtons();
                }
            }
        }

        /// <summary>
        /// The orientation is stored before Init creates the timers and sets the paint styles.
        /// </summary>
        internal JNSAT(ScrollBarType type)
        {
            this.type = type;
            this.Init();
        }

        /// <summary>
        /// With no ControlStyle, only the system control colour is painted. Otherwise the Office
        /// 2007 path runs, and that path may itself fall back to ControlStyle drawing.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            if (this.ControlStyle == null)
            {
                pe.Graphics.FillRectangle(SystemBrushes.Control, base.ClientRectangle);
            }
            else
            {
                this.PaintControlWithOffice2007Renderer(pe.Graphics);
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// Does nothing, so the background is never erased separately from the part painting in
        /// OnPaint.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Unhooks and disposes both timers, clears the part array and the style, and disposes the
        /// Events list that holds the Scroll and ValueChanged handlers, all before the base
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.sliderTimer != null)
                {
                    this.sliderTimer.Tick -= new EventHandler(sliderTimer_Tick);
                    this.sliderTimer.Dispose();
                    this.sliderTimer = null;
                }

                if (this.Timer != null)
                {
                    this.Timer.Tick -= new EventHandler(this.Timer_Tick);
                    this.Timer.Dispose();
                    this.Timer = null;
                }

                this.buttons = null;
                this.ControlStyle = null;
                base.Events.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only the left button presses parts. Other buttons reach just the base handler.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Find out which button was pressed (or scroll thumb)
            this.clicked = this.FindButtonAtPoint(e.X, e.Y);

            // Select the button (or thumb)
            this.SetButtonSelectState(this.clicked, true);

            // A result of -1 means the press hit no visible part, so nothing scrolls and no timer
            // starts.
            if (this.clicked != -1)
            {

                // Find out what to do here
                switch (this.clicked)
                {
                    // If the thumb is clicked then start tacking..
                    case 2:
                        {
                            this.isTraking = true;
                            // ThumbTrack carries the unchanged value, so the Value assignment
                            // inside OnScroll changes nothing here.
                            this.OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, this.value));
                            this.trakingValue = this.value;

                            // We may have clicked on the thumb, but not exactly in the middle, so get the offset of the mouse
                            // (within the thumb) and store it so that we can calculate the new scroll position when the
                            // thumb is moved.
                            if (this.type == ScrollBarType.Vertical)
                            {
                                thumbOffset = e.Y - this.buttons[2].Bounds.Top;
                            }
                            else if (RightToLeft == RightToLeft.No)
                            {
                                thumbOffset = e.X - this.buttons[2].Bounds.Left;
                            }
                            else
                            {
                                // In right-to-left layout the offset is measured back from the
                                // mirrored thumb's right edge. This matches the mirrored x that
                                // trackingThumb uses.
                                thumbOffset = this.TransformRectangle(this.buttons[2].Bounds).Right - e.X;
                            }
                        }
                        break;

                    // Any other button performs its click and starts the repeat timer
                    default:
                        {
                            // Takes one step immediately. Timer then repeats it after 500 ms and
                            // afterwards every 30 ms until release or leave.
                            this.PerformClick(clicked);
                            Timer.Interval = 500;
                            Timer.Enabled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Auto-repeat. Each tick replays a mouse move at the current cursor position, which
        /// unpresses the held part when the pointer has slid off it and presses it again on return,
        /// and then clicks only while the part is pressed. Any exception in the tick is swallowed.
        /// </summary>
        protected void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // If there is a button pressed, then simulate a mouse move
                if (this.clicked != -1)
                {
                    Point p = System.Windows.Forms.Cursor.Position;
                    // Cursor.Position is in screen coordinates, so it is converted to client
                    // coordinates before hit testing.
                    p = base.PointToClient(p);

                    // The synthetic event reports the left button, so OnMouseMove runs its
                    // pressed-part check rather than the hover branch.
                    OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));

                    if (this.buttons[this.clicked].IsPressed)
                    {
                        // Press the button
                        this.PerformClick(this.clicked);
                    }
                }

                // After the first tick the timer repeats at a faster interval
                if (Timer.Interval != 30)
                {
                    Timer.Interval = 30;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the hover state only when the cursor is outside the client area, then stops
        /// itself. The next hot transition in SetButtonHighlightState arms it again.
        /// </summary>
        protected void sliderTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
                p = base.PointToClient(p);

                if (!base.ClientRectangle.Contains(p))
                {
                    // Unselect any highlighted buttons
                    this.SetButtonHighlightState(0, 0, false);
                }

                // Stop the hover timer
                sliderTimer.Enabled = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pins the bar's thickness to the system scroll bar metric for its orientation. After
        /// correcting the size it returns early, because the resize raised by that assignment comes
        /// back here and then lays out the parts with the final size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.type == ScrollBarType.Vertical)
            {
                if (base.Width != SystemInformation.VerticalScrollBarWidth)
                {
                    base.Width = SystemInformation.VerticalScrollBarWidth;
                    return;
                }
            }
            else if (base.Height != SystemInformation.HorizontalScrollBarHeight)
            {
                base.Height = SystemInformation.HorizontalScrollBarHeight;
                return;
            }

            this.ResetButtons();
        }

        /// <summary>
        /// Negative input is stored as 0. A change lays the parts out again; Value is not
        /// re-clamped here against the new MaximumValue.
        /// </summary>
        public int LargeChange
        {
            get
            {
                return this.largeChange;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (value != this.largeChange)
                {
                    this.largeChange = value;
                    this.ResetButtons();
                }
            }
        }


        /// <summary>
        /// When the new minimum is above the current value, Value is raised to it through the
        /// setter, which fires ValueChanged and repaints.
        /// </summary>
        public int Minimum
        {
            get
            {
                return this.minValue;
            }
            set
            {
                if (value != this.minValue)
                {
                    this.minValue = value;

                    // If the new minimum value is greater than the current
                    // value, then reset the current value
                    if (this.value < this.minValue)
                    {
                        this.Value = this.minValue;
                    }

                    this.ResetButtons();
                }
            }
        }


        /// <summary>
        /// The comparison is against MaximumValue, not against the raw maximum. With Maximum 100
        /// and LargeChange 10, a current value above 91 is lowered to 91.
        /// </summary>
        public int Maximum
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                if (value != this.maxValue)
                {
                    this.maxValue = value;

                    // If the new maximum value is less than the current
                    // value, then reset the current value
                    if (this.value > this.MaximumValue)
                    {
                        this.Value = this.MaximumValue;
                    }

                    this.ResetButtons();
                }
            }
        }


        /// <summary>
        /// Clamps into Minimum..MaximumValue. Example: with Minimum 0, Maximum 100 and LargeChange
        /// 10 the range is 0..91, so setting 95 stores 91. Only a real change fires ValueChanged
        /// and repaints.
        /// </summary>
        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (value < this.minValue)
                {
                    value = this.minValue;
                }
                if (value > this.MaximumValue)
                {
                    value = this.MaximumValue;
                }

                // If the value hasnt changed, then dont do anything
                if (value != this.value)
                {
                    // Set the new value and re-render buttons
                    this.value = value;

                    // Fire OnValueChanged event..
                    this.OnValueChanged(new EventArgs());

                    // The class's own Refresh recomputes the part rectangles before repainting,
                    // because the thumb and page areas depend on the value.
                    this.Refresh();
                }
            }
        }


        /// <summary>
        /// Negative input is stored as 0. Unlike LargeChange, a change here does not affect the
        /// layout.
        /// </summary>
        public int SmallChange
        {
            get
            {
                return this.smallChange;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (value != this.smallChange)
                {
                    this.smallChange = value;
                }
            }
        }


        /// <summary>
        /// Counts values inclusively, so Minimum 0 and Maximum 100 give 101.
        /// </summary>
        private int Range
        {
            get
            {
                return (this.maxValue - this.minValue) + 1;
            }
        }

        /// <summary>
        /// Highest value Value can hold, chosen so that one large change still fits up to Maximum.
        /// Maximum 100 with LargeChange 10 gives 91, and LargeChange 0 gives 101.
        /// </summary>
        internal int MaximumValue
        {
            get
            {
                return (this.maxValue - this.largeChange) + 1;
            }
        }

        /// <summary>
        /// Hides Control.Refresh for calls made through this type. It lays out the part rectangles
        /// for the current orientation, invalidates, and paints synchronously with Update, and it
        /// swallows any exception.
        /// </summary>
        internal new void Refresh()
        {
            try
            {
                // Force an update on the current button area
                if (this.type == ScrollBarType.Horizontal)
                {
                    this.ResetButtonRecsForHorizontal();
                }
                else
                {
                    this.ResetButtonRecsForVertical();
                }
                this.Invalidate();
                this.Update();
            }

            catch
            {
            }
        }

        /// <summary>
        /// Paints part t, which PaintControl uses for page areas 1 and 3, in its mirrored bounds. A
        /// pressed part is filled solid black, any other with the ControlStyle.c brush, and an
        /// invisible part is skipped.
        /// </summary>
        private void PaintThumb(Graphics g, int t)
        {
            JNSAT.ScrollButton button = this.buttons[t];
            System.Drawing.Rectangle rectangle = this.TransformRectangle(button.Bounds);
            if (button.IsVisible)
            {
                if (button.IsPressed)
                {
                    Brush brush = new SolidBrush(Color.Black);
                    g.FillRectangle(brush, rectangle);
                    brush.Dispose();
                    brush = null;
                    return;
                }
                g.FillRectangle(this.ControlStyle.c(), rectangle);
            }
        }

        /// <summary>
        /// A change only invalidates; the flag is read again at paint time and in the hover checks.
        /// </summary>
        internal bool IsOffice2007Style
        {
            get
            {
                return this.isOffice2007Style;
            }
            set
            {
                if (value != this.isOffice2007Style)
                {
                    this.isOffice2007Style = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The JNSCY renderers are tried only when the Office 2007 flag is on and JNSCY.a() returns
        /// true. If any part fails to render there, the whole bar is drawn again with PaintControl.
        /// </summary>
        private void PaintControlWithOffice2007Renderer(Graphics g)
        {
            if (this.isOffice2007Style && JNSCY.a())
            {
                if (!this.TryRenderOffice2007Style(g))
                {
                    this.PaintControl(g);
                }
            }
            else
            {
                this.PaintControl(g);
            }
        }

        /// <summary>
        /// Paints in a fixed order: both arrows, then part 2 through PaintButton, then page areas 1
        /// and 3 through PaintThumb.
        /// </summary>
        private void PaintControl(Graphics g)
        {
            this.PaintButton(g, 0);
            this.PaintButton(g, 4);
            this.PaintButton(g, 2);
            this.PaintThumb(g, 1);
            this.PaintThumb(g, 3);
        }


        /// <summary>
        /// Draws each visible part with its own JNSCY routine and returns false at the first
        /// routine that reports failure, so the caller can repaint everything. Vertical bounds are
        /// used as stored. Horizontal bounds are mirrored first, and in right-to-left layout the f
        /// and g routines trade places between parts 0 and 4.
        /// </summary>
        private bool TryRenderOffice2007Style(Graphics g)
        {
            JNSAT.ScrollButton button;
            Rectangle rectangle;
            bool disabled = !base.Enabled;
            if (this.type == ScrollBarType.Vertical)
            {
                button = this.buttons[0];
                if (button.IsVisible && !JNSCY.b(g, button.Bounds, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
                button = this.buttons[4];
                if (button.IsVisible && !JNSCY.c(g, button.Bounds, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
                button = this.buttons[2];
                // A disabled bar draws no thumb, and the skipped thumb still counts as rendered.
                if (button.IsVisible && !disabled && !JNSCY.a(g, button.Bounds, button.IsHot, button.IsPressed))
                {
                    return false;
                }
                button = this.buttons[1];
                if (button.IsVisible && !JNSCY.e(g, button.Bounds, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
                button = this.buttons[3];
                if (button.IsVisible && !JNSCY.d(g, button.Bounds, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
            }
            else
            {
                button = this.buttons[0];
                rectangle = this.TransformRectangle(button.Bounds);
                if (button.IsVisible)
                {
                    if (RightToLeft == RightToLeft.No)
                    {
                        if (!JNSCY.f(g, rectangle, button.IsHot, button.IsPressed, disabled))
                        {
                            return false;
                        }
                    }
                    else if (!JNSCY.g(g, rectangle, button.IsHot, button.IsPressed, disabled))
                    {
                        return false;
                    }
                }
                button = this.buttons[4];
                rectangle = this.TransformRectangle(button.Bounds);
                if (button.IsVisible)
                {
                    if (RightToLeft == RightToLeft.No)
                    {
                        if (!JNSCY.g(g, rectangle, button.IsHot, button.IsPressed, disabled))
                        {
                            return false;
                        }
                    }
                    else if (!JNSCY.f(g, rectangle, button.IsHot, button.IsPressed, disabled))
                    {
                        return false;
                    }
                }
                button = this.buttons[2];
                rectangle = this.TransformRectangle(button.Bounds);
                if (button.IsVisible && !disabled && !JNSCY.b(g, rectangle, button.IsHot, button.IsPressed))
                {
                    return false;
                }
                button = this.buttons[1];
                rectangle = this.TransformRectangle(button.Bounds);
                if (button.IsVisible && !JNSCY.i(g, rectangle, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
                button = this.buttons[3];
                rectangle = this.TransformRectangle(button.Bounds);
                if (button.IsVisible && !JNSCY.h(g, rectangle, button.IsHot, button.IsPressed, disabled))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Draws part t: first the common background through ControlStyle, then, for arrows 0 and 4
        /// only, the arrow with a direction of -1 or 1. When ButtonAppearance is PopUp, a pressed
        /// part whose AreaType is Thumb gets an unpressed background.
        /// </summary>
        private void PaintButton(Graphics g, int t)
        {
            JNSAT.ScrollButton thumb = this.buttons[t];
            this.ControlStyle.a();
            Pen pen = this.ControlStyle.b();
            bool deletePen = false;
            if (!thumb.IsVisible)
            {
                return;
            }
            Rectangle reuglarClientRectangle = this.TransformRectangle(thumb.Bounds);
            bool flag2 = thumb.IsPressed;
            if (flag2 && thumb.AreaType == JNSAT.ScrollAreaType.Thumb && this.ControlStyle.ButtonAppearance == ButtonAppearance.PopUp)
            {
                flag2 = false;
            }
            this.ControlStyle.a(g, reuglarClientRectangle, thumb.IsHot, flag2);
            switch (t)
            {
                case 0:
                    if (this.type == ScrollBarType.Vertical)
                    {
                        // Vertical arrows receive the stored bounds. These equal the mirrored
                        // bounds because mirroring applies only to horizontal bars.
                        this.ControlStyle.a(g, thumb.Bounds, -1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                        break;
                    }
                    if (RightToLeft == RightToLeft.No)
                    {
                        this.ControlStyle.b(g, reuglarClientRectangle, -1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                        break;
                    }
                    // Right-to-left layout swaps the direction passed for each horizontal arrow,
                    // to match their mirrored positions.
                    this.ControlStyle.b(g, reuglarClientRectangle, 1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                    break;

                case 4:
                    if (this.type == ScrollBarType.Vertical)
                    {
                        this.ControlStyle.a(g, thumb.Bounds, 1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                        break;
                    }
                    if (RightToLeft == RightToLeft.No)
                    {
                        this.ControlStyle.b(g, reuglarClientRectangle, 1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                        break;
                    }
                    this.ControlStyle.b(g, reuglarClientRectangle, -1, thumb.IsPressed, thumb.IsHot, base.Enabled);
                    break;
            }
            if (deletePen)
            {
                pen.Dispose();
                pen = null;
            }
        }

        /// <summary>
        /// Applies the same clamp as the Value setter without storing the result. With Minimum 0
        /// and MaximumValue 91, -5 becomes 0 and 120 becomes 91.
        /// </summary>
        private int FixValue(int value)
        {
            if (value < this.minValue)
            {
                value = this.minValue;
            }
            if (value > this.MaximumValue)
            {
                value = this.MaximumValue;
            }
            return value;
        }

        /// <summary>
        /// Turns a part index into a ScrollEventArgs for OnScroll, which then applies the new
        /// value. Arrows move by SmallChange and page areas by LargeChange, both clamped: value 5
        /// with SmallChange 10 and Minimum 0 gives SmallDecrement with 0. Parts 2 and 5 report the
        /// current value as ThumbTrack or EndScroll, and any other index returns without raising
        /// anything.
        /// </summary>
        private void PerformClick(int button)
        {
            int me = this.value;
            ScrollEventArgs e;

            // Find the button that is clicked
            switch (button)
            {
                case 0:
                    me = this.FixValue(this.value - this.smallChange);
                    e = new ScrollEventArgs(ScrollEventType.SmallDecrement, me);
                    break;

                case 4:
                    me = this.FixValue(this.value + this.smallChange);
                    e = new ScrollEventArgs(ScrollEventType.SmallIncrement, me);
                    break;

                case 1:
                    me = this.FixValue(this.value - this.largeChange);
                    e = new ScrollEventArgs(ScrollEventType.LargeDecrement, me);
                    break;

                case 3:
                    me = this.FixValue(this.value + this.largeChange);
                    e = new ScrollEventArgs(ScrollEventType.LargeIncrement, me);
                    break;

                case 2:
                    e = new ScrollEventArgs(ScrollEventType.ThumbTrack, this.value);
                    break;

                case 5:
                    e = new ScrollEventArgs(ScrollEventType.EndScroll, this.value);
                    break;

                default:
                    return;
            }

            // Fire off the scroll event
            this.OnScroll(e);
        }

        /// <summary>
        /// Runs in one of three modes. While tracking, only the thumb moves. With the left button
        /// held after a press on a part, the press follows whether the pointer is still on that
        /// part. With no button down, the hover highlight follows the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (isTraking)
            {
                this.trackingThumb(e.X, e.Y);
                return;
            }

            // Check any of the 3 button that could be pressed
            if (e.Button == MouseButtons.Left && this.clicked != -1)
            {
                // First see if we are still on the same button
                int newbutton = this.FindButtonAtPoint(e.X, e.Y);
                // Leaving the part unpresses it, so Timer stops clicking until the pointer returns
                // to that part.
                if (newbutton != this.clicked)
                {
                    // Un-press this button
                    this.SetButtonSelectState(this.clicked, false);
                }
                else
                {
                    this.SetButtonSelectState(this.clicked, true);
                }
            }

            if (e.Button == MouseButtons.None)
            {
                this.SetButtonHighlightState(e.X, e.Y, true);
            }
        }
        #region //SliderMoveMent

        /// <summary>
        /// Maps the pointer to a value during a thumb drag. The pointer is accepted anywhere within
        /// an inflated box around the control; outside it, the value snaps back to trakingValue.
        /// The value is written straight to the field, so ValueChanged waits until OnMouseLeave
        /// ends the drag, and PerformClick(2) raises ThumbTrack with the new value.
        /// </summary>
        private void trackingThumb(int x, int y)
        {
            System.Drawing.Rectangle scrollbarExtents;

            // Get the out bounds that we want this to work over..
            Rectangle extents = this.ClientRectangle;

            if (this.clicked == 2)
            {

                if (this.type == ScrollBarType.Vertical)
                {
                    // Allow 8 * the width of the scrollbar to either side before it scurries back again
                    scrollbarExtents = System.Drawing.Rectangle.Inflate(extents, extents.Width * 8, SystemInformation.VerticalScrollBarArrowHeight * 2);
                    // Inflate widens each side by the amount given. A bar 17 pixels wide with
                    // 17-pixel arrows therefore accepts the pointer up to 136 pixels left or right
                    // and 34 pixels above or below.
                    if (scrollbarExtents.Contains(x, y))
                    {
                        // Find out the total amount of movement that can take place
                        int totalMovement = this.buttons[4].Bounds.Top - this.buttons[0].Bounds.Bottom;

                        // Now find out the new point.  We allow ourselves to use the ofsett so that we can
                        // apply the thumb accurately
                        int newValue = y - this.thumbOffset;

                        // Get the movement in terms of against the client area
                        newValue = newValue - this.buttons[0].Bounds.Bottom;
                        if (newValue < 0)
                        {
                            newValue = 0;
                        }
                        if (newValue > totalMovement)
                        {
                            newValue = totalMovement;
                        }

                        // Divide the new value by the total to get a float value which represents the scollbar positions..
                        float f = (float)newValue / totalMovement;

                        // Calculate the new value based on the value and the min-max
                        var newscrollValue = this.minValue + (int)Math.Ceiling((double)(this.maxValue - this.minValue) * f);

                        // Wrap it to ensure its valid
                        if (newscrollValue < this.minValue)
                        {
                            newscrollValue = this.minValue;
                        }

                        // Because scaling uses the raw maximum, the far end of the track asks for
                        // Maximum itself. This clamp caps it at MaximumValue, for example 100
                        // becomes 91 with LargeChange 10.
                        if (newscrollValue > this.MaximumValue)
                        {
                            newscrollValue = this.MaximumValue;
                        }

                        // Check if we have a new scroll value
                        if (newscrollValue != this.value)
                        {
                            // We need to set our value and invalidate
                            this.value = newscrollValue;
                            this.Refresh();

                            // Fire the scroll event
                            this.PerformClick(2);
                        }
                    }
                    else
                    {
                        // Outside the box, the drag is undone to the starting value and is still
                        // reported as ThumbTrack.
                        this.value = this.trakingValue;
                        this.Refresh();

                        // Fire the scroll event
                        this.PerformClick(2);
                    }
                }
                else
                {
                    // Allow 8 * the width of the scrollbar to either side before it scurries back again
                    scrollbarExtents = System.Drawing.Rectangle.Inflate(this.ClientRectangle,
                        SystemInformation.HorizontalScrollBarArrowWidth * 2,
                        this.ClientRectangle.Height * 8);
                    // Here the box reaches twice the arrow width past each end of the bar and
                    // eight times the bar height above and below it.
                    if (scrollbarExtents.Contains(x, y))
                    {
                        // Find out the total amount of movement that can take place
                        int totalMovement = this.buttons[4].Bounds.Left - this.buttons[0].Bounds.Right;

                        if (RightToLeft == RightToLeft.Yes)
                        {
                            // Mirrors x so that the rest of the calculation runs in left-to-right
                            // terms, matching how bounds are stored and how thumbOffset was
                            // measured.
                            x = this.ClientRectangle.Right - x;
                        }

                        // Now find out the new point.  We allow ourselves to use the ofsett so that we can
                        // apply the thumb accurately
                        int newValue = x - thumbOffset;

                        // Get the movement in terms of against the client area
                        newValue = newValue - this.buttons[0].Bounds.Right;
                        if (newValue < 0)
                        {
                            newValue = 0;
                        }
                        if (newValue > totalMovement)
                        {
                            newValue = totalMovement;
                        }

                        // Divide the new value by the total to get a float value which represents the scollbar positions..
                        float f = (float)newValue / totalMovement;

                        // Calculate the new value based on the value and the min-max
                        int newscrollValue = this.minValue + (int)Math.Ceiling((double)(this.maxValue - this.minValue) * f);

                        // Wrap it to ensure its valid
                        if (newscrollValue < this.minValue)
                        {
                            newscrollValue = this.minValue;
                        }
                        if (newscrollValue > this.MaximumValue)
                        {
                            newscrollValue = this.MaximumValue;
                        }

                        // Check if we have a new scroll value
                        if (newscrollValue != this.value)
                        {
                            // We need to set our value and invalidate
                            this.value = newscrollValue;
                            this.Refresh();

                            // Fire the scroll event
                            this.PerformClick(2);
                        }
                    }
                    else
                    {
                        this.value = this.trakingValue;
                        this.Refresh();

                        // Fire the scroll event
                        this.PerformClick(2);
                    }
                }
            }
        }
        #endregion
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Every release, of any button, goes through the same teardown as leaving the control.
            OnMouseLeave(EventArgs.Empty);
        }

        // Selects the button out of the MousePoint it was passed
        private int FindButtonAtPoint(int x, int y)
        {
            // Tests parts 0 to 4 in index order against their mirrored bounds and returns the
            // first visible hit, or -1 when there is none.
            for (int i = 0; i <= 4; i++)
            {
                Rectangle transformed = TransformRectangle(this.buttons[i].Bounds);
                if (this.buttons[i].IsVisible &&
                    transformed.Contains(x, y))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Moves the hover highlight to the part under (x, y). With state false it clears the
        /// highlight instead and ignores x and y. Nothing happens when ControlStyle.a returns false
        /// for the current Office 2007 flag.
        /// </summary>
        private void SetButtonHighlightState(int x, int y, bool state)
        {
            if (!this.ControlStyle.a(this.IsOffice2007Style && JNSCY.a()))
            {
                return;
            }
            else if (!state)
            {
                SetButtonHighlightState(this.highlight, false);
                this.highlight = -1;
                return;
            }

            int button = this.FindButtonAtPoint(x, y);

            // Only a change of part repaints, and the old part goes cold before the new one goes
            // hot.
            if (button != this.highlight)
            {
                SetButtonHighlightState(this.highlight, false);
                this.highlight = button;
                SetButtonHighlightState(this.highlight, true);
            }
        }

        /// <summary>
        /// Ends a thumb drag. EndScroll and ValueChanged fire only when the value moved away from
        /// trakingValue, because the drag wrote the field directly and raised no ValueChanged of
        /// its own. Then the hover and press states are cleared, clicked is reset, and the repeat
        /// timer stops.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (this.isTraking == true)
            {
                // We have finished tracking
                this.isTraking = false;

                // If the scroll value has moved, then fir ethe change event off
                if (this.clicked == 2 && this.value != this.trakingValue)
                {
                    // Fire off the scrolled event and the changed event
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, this.value));
                    // OnScroll with the current value changes nothing, so ValueChanged has to be
                    // raised here explicitly.
                    this.OnValueChanged(EventArgs.Empty);
                }
            }

            this.SetButtonHighlightState(0, 0, false);

            // Unselect any highlighted buttons
            this.SetButtonSelectState(this.clicked, false);
            this.clicked = -1;

            // Reset color of button
            this.Timer.Enabled = false;
        }

        /// <summary>
        /// Sets IsHot on one part and arms sliderTimer when the part turns hot or disarms it when
        /// it turns cold. The call is skipped for -1, for a disabled control, for an invisible
        /// part, or when the state is unchanged.
        /// </summary>
        private void SetButtonHighlightState(int button, bool state)
        {
            if (button == -1 || !base.Enabled)
            {
                return;
            }
            // Get the button we need, see if its state is changing
            // so that we can check if we need to update the 
            // display
            JNSAT.ScrollButton __button = this.buttons[button];
            if (__button.IsHot == state || !__button.IsVisible)
            {
                return;
            }

            // Set the state on the button
            this.buttons[button].IsHot = state;

            if (this.ControlStyle != null)
            {
                // Only the part's mirrored rectangle is repainted, and only when ControlStyle.a
                // returns true for the current style.
                if (this.ControlStyle.a(this.isOffice2007Style && JNSCY.a()))
                {
                    base.Invalidate(this.TransformRectangle(__button.Bounds));
                    base.Update();
                }
            }
            this.sliderTimer.Enabled = state;
        }

        /// <summary>
        /// Presses or releases one part and repaints only its area. A part whose AreaType is Thumb
        /// is never marked pressed here, only released, and -1 or an unchanged state is ignored.
        /// </summary>
        private void SetButtonSelectState(int button, bool state)
        {
            if (button == -1)
            {
                return;
            }

            JNSAT.ScrollButton __button = this.buttons[button];
            if (__button.IsPressed == state)
            {
                return;
            }

            if (__button.AreaType != JNSAT.ScrollAreaType.Thumb || !state)
            {
                this.buttons[button].IsPressed = state;
            }

            if (__button.IsVisible)
            {
                base.Invalidate(this.TransformRectangle(this.buttons[button].Bounds));
                base.Update();
            }
        }

        // Events
        private static object ScrollEventKey = new object();
        /// <summary>
        /// Keys under which the Scroll and ValueChanged handlers are stored in the control's Events
        /// list.
        /// </summary>
        private static object ValueChangedEventKey = new object();

        public event ScrollEventHandler Scroll
        {
            add
            {
                base.Events.AddHandler(ScrollEventKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(ScrollEventKey, value);
            }
        }

        /// <summary>
        /// Raises Scroll first and then applies e.NewValue through the Value setter. A handler that
        /// changes NewValue therefore changes the value that gets clamped and stored.
        /// </summary>
        protected virtual void OnScroll(ScrollEventArgs e)
        {
            ScrollEventHandler moveProc = base.Events[ScrollEventKey] as ScrollEventHandler;
            if (moveProc != null)
            {
                moveProc(this, e);
            }
            this.Value = e.NewValue;
        }

        //
        public event EventHandler ValueChanged
        {
            add
            {
                base.Events.AddHandler(ValueChangedEventKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(ValueChangedEventKey, value);
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            // The handler is read from the Events list on every call, so handlers added or removed
            // take effect immediately.
            EventHandler valueChangedProc = (EventHandler)base.Events[ValueChangedEventKey];
            if (valueChangedProc != null)
            {
                valueChangedProc(this, e);
            }
        }

        //
        internal void OnMouseDown(MouseEventArgs e, int x, int y)
        {
            // Re-issues a mouse down at the given coordinates, keeping the button, click count and
            // wheel delta from e, and then calls JNSBA.a with this control.
            e = new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta);
            this.OnMouseDown(e);
            JNSBA.a(this, true);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Clears the current hot and pressed parts before the layout is redone for the new
            // enabled state.
            this.SetButtonHighlightState(highlight, false);
            this.SetButtonSelectState(clicked, false);
            this.ResetButtons();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }



        #region Nested Types

        /// <summary>
        /// Kinds of part stored in ScrollButton.AreaType. Thumb is tested in SetButtonSelectState
        /// and PaintButton.
        /// </summary>
        private enum ScrollAreaType
        {
            NotSet,
            Arrow,
            Thumb,
            Page
        }

        #endregion
    }
}
