/*
 * Implements a self-drawn scroll bar control that can be horizontal or vertical and splits its
 * client area into five regions indexed in areas: 0 is the first arrow, 1 the page region before
 * the thumb, 2 the thumb, 3 the page region after the thumb and 4 the second arrow. LayoutAreas
 * places the arrows from system metrics and then lays out the thumb and page regions from Minimum,
 * Maximum, LargeChange and Value. Mouse input uses HitTest to turn a point into one of those
 * indices. PerformScroll turns an index into a ScrollEventType and a clamped new value, and
 * OnScroll raises Scroll and then assigns Value, which raises ValueChanged and moves the thumb. A
 * repeat timer keeps scrolling while an arrow or page region is held, a hot-track timer clears the
 * hover state once the cursor has left, and painting is handed to StyledScrollBar.Renderer.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// The bar's thickness is forced to the system scroll bar size in OnResize, so only its length
    /// follows the size the owner sets.
    /// </summary>
    internal class RibbonScrollBar : Control
    {
        /// <summary>
        /// Mutable value type kept in an array, so reading an element gives a copy, and changes
        /// must be written back through the array index, as SetAreaHot and SetAreaPressed do.
        /// </summary>
        private struct ScrollArea
        {
            internal bool Pressed;
            internal bool Hot;
            internal Rectangle Bounds;
            internal bool Visible;
            internal RibbonScrollBar.ScrollAreaType AreaType;
            /// <summary>
            /// A constructed area starts visible, not pressed and not hot, with empty bounds. An
            /// array slot left at its default has Visible false, so HitTest and the drawing code
            /// skip slots that were never laid out.
            /// </summary>
            internal ScrollArea(RibbonScrollBar.ScrollAreaType type)
            {
                this.Pressed = false;
                this.Hot = false;
                this.Bounds = Rectangle.Empty;
                this.AreaType = type;
                this.Visible = true;
            }
        }

        /// <summary>
        /// DrawArea reads AreaType only to tell the thumb apart from the arrows and page regions,
        /// which get the pressed and normal backgrounds under different conditions.
        /// </summary>
        private enum ScrollAreaType
        {
            NotSet,
            Arrow,
            Thumb,
            Page
        }
        /// <summary>
        /// The repeat timer's interval is not set here, because OnMouseDown sets it on every press.
        /// The hot-track timer starts disabled with a 50 ms interval and is switched on by
        /// SetAreaHot.
        /// </summary>
        private void InitializeTimers()
        {
            this.repeatTimer = new System.Windows.Forms.Timer();
            this.repeatTimer.Tick += new EventHandler(this.OnRepeatTimerTick);
            this.hotTrackTimer = new System.Windows.Forms.Timer();
            this.hotTrackTimer.Enabled = false;
            this.hotTrackTimer.Interval = 50;
            this.hotTrackTimer.Tick += new EventHandler(this.OnHotTrackTimerTick);
        }

        private Timer repeatTimer;
        private Timer hotTrackTimer;
        /// <summary>
        /// True from a left press on the thumb until ReleaseMouse, and while it is set OnMouseMove
        /// sends every move to DragThumb.
        /// </summary>
        private bool draggingThumb;
        /// <summary>
        /// Distance along the bar from the thumb's leading edge to the pointer at the press, so
        /// that during a drag the grab point stays under the cursor instead of the thumb's edge
        /// jumping to it.
        /// </summary>
        private int dragOffset;
        /// <summary>
        /// Value at the moment the thumb was pressed. DragThumb restores it when the pointer leaves
        /// the drag zone, and ReleaseMouse compares against it to decide whether a drag changed
        /// anything.
        /// </summary>
        private int dragStartValue;
        private bool mouseOver;
        /// <summary>
        /// Only slots 0 to 4 are laid out, hit-tested and drawn, so the remaining slots keep their
        /// default values.
        /// </summary>
        private RibbonScrollBar.ScrollArea[] areas = new RibbonScrollBar.ScrollArea[10];
        private RibbonScrollBarColors colors;
        private Office2007ColorScheme colorScheme;
        private Color baseColor;
        /// <summary>
        /// Serves as both the page step and the visible share of the range, so it sets the thumb
        /// length and, through MaximumValue, the highest reachable value.
        /// </summary>
        private int largeChange = 1;
        private ScrollBarType barType;
        private int maximum = 0x7fffffff;
        private int minimum;
        private int smallChange = 1;
        private int currentValue;
        private bool showBackground = true;
        /// <summary>
        /// Index of the area under the pointer at the last left press, or -1 when nothing is
        /// pressed. The layout methods copy it into the Pressed flag of the areas they rebuild.
        /// </summary>
        private int pressedArea = -1;
        /// <summary>
        /// Index of the area the pointer hovers over with no button down, or -1.
        /// </summary>
        private int hotArea = -1;

        /// <summary>
        /// User painting with double buffering and paint-only-in-WM_PAINT makes the control draw
        /// itself in one pass, ResizeRedraw repaints it whenever its size changes, and the
        /// transparent back color lets the parent show through behind the drawn parts.
        /// </summary>
        internal RibbonScrollBar(ScrollBarType type)
        {
            this.barType = type;
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.colors = new RibbonScrollBarColors();
            this.InitializeTimers();
        }

        /// <summary>
        /// Assigning the value it already holds does nothing, while a new value only stores it and
        /// schedules a repaint.
        /// </summary>
        internal Office2007ColorScheme ColorScheme
        {
            get
            {
                return this.colorScheme;
            }
            set
            {
                if (this.colorScheme != value)
                {
                    this.colorScheme = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Like ColorScheme, a changed color is stored and the control repainted, and an equal one
        /// is ignored.
        /// </summary>
        internal Color BaseColor
        {
            get
            {
                return this.baseColor;
            }
            set
            {
                if (this.baseColor != value)
                {
                    this.baseColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The base OnPaint is not called, so all drawing, and the Paint event, are left to
        /// PaintScrollBar.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            this.PaintScrollBar(pe.Graphics);
        }

        /// <summary>
        /// Both timers are stopped and their Tick handlers detached before disposal, so the
        /// handlers, which read the cursor and the area array, are no longer called once the
        /// control is being torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.repeatTimer.Enabled = false;
                this.repeatTimer.Tick -= new EventHandler(this.OnRepeatTimerTick);
                this.repeatTimer.Dispose();
                this.hotTrackTimer.Enabled = false;
                this.hotTrackTimer.Tick -= new EventHandler(this.OnHotTrackTimerTick);
                this.hotTrackTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Switching orientation re-lays out every area, because arrows, track and thumb are
        /// measured along the other axis.
        /// </summary>
        public ScrollBarType BarType
        {
            get
            {
                return this.barType;
            }
            set
            {
                // Rejects values cast from integers that are not members of ScrollBarType.
                if (!Enum.IsDefined(typeof(ScrollBarType), value))
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value != this.barType)
                {
                    this.barType = value;
                    this.LayoutAreas();
                }
            }
        }

        /// <summary>
        /// Lets the owner tell whether the user is in the middle of a thumb drag, during which the
        /// value moves without ValueChanged being raised.
        /// </summary>
        internal bool IsDraggingThumb
        {
            get
            {
                return this.draggingThumb;
            }
        }

        /// <summary>
        /// A left press marks the area under the pointer as pressed. It then either starts a thumb
        /// drag or scrolls once and arms the auto-repeat timer.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Other buttons are ignored apart from the base handling.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            this.pressedArea = this.HitTest(e.X, e.Y);
            // SetAreaPressed ignores -1, so a press outside every visible area presses nothing and
            // starts no timer.
            this.SetAreaPressed(this.pressedArea, true);
            if (this.pressedArea != -1)
            {
                int area = this.pressedArea;

                // A thumb press starts no repeat timer. It reports ThumbTrack with the unchanged
                // value, so OnScroll's assignment to Value finds no change and raises no
                // ValueChanged.
                if (area == 2)
                {
                    this.draggingThumb = true;
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, this.currentValue));
                    this.dragStartValue = this.currentValue;

                    // Example: a vertical thumb whose top is at y = 40, pressed at y = 47, gives
                    // dragOffset 7, and DragThumb later subtracts 7 from the pointer position to
                    // find where the thumb's top belongs.
                    if (this.barType == ScrollBarType.Vertical)
                    {
                        this.dragOffset = e.Y - this.areas[2].Bounds.Top;
                        return;
                    }

                    this.dragOffset = e.X - this.areas[2].Bounds.Left;
                    return;
                }
                // Arrows and page regions scroll once at once. The timer then waits 500 ms before
                // the first repeat, and OnRepeatTimerTick shortens the interval to 30 ms.
                this.PerformScroll(this.pressedArea);
                this.repeatTimer.Interval = 500;
                this.repeatTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Replays the current cursor position through OnMouseMove as a left-button move, so that
        /// the pressed flag shows whether the pointer is still over the pressed area, and scrolls
        /// only while it is. Holding a page region therefore stops once the thumb has moved under
        /// the pointer, because the pressed flag is then cleared before the check. Exceptions from
        /// a tick are swallowed, and the timer keeps running.
        /// </summary>
        protected void OnRepeatTimerTick(object sender, EventArgs e)
        {
            try
            {
                if (this.pressedArea != -1)
                {
                    Point position = Cursor.Position;
                    position = this.PointToClient(position);
                    this.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, position.X, position.Y, 0));
                    if (this.areas[this.pressedArea].Pressed)
                    {
                        this.PerformScroll(this.pressedArea);
                    }
                }
                // After the first repeat, which followed the 500 ms delay, every later repeat
                // comes 30 ms apart.
                if (this.repeatTimer.Interval != 30)
                {
                    this.repeatTimer.Interval = 30;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs 50 ms after an area became hot. If the cursor is by then outside the client area,
        /// the hot highlight is cleared. The timer is switched off after this one check either way,
        /// so each hot change gets a single delayed check.
        /// </summary>
        protected void OnHotTrackTimerTick(object sender, EventArgs e)
        {
            try
            {
                Point position = Cursor.Position;
                position = this.PointToClient(position);
                if (!this.ClientRectangle.Contains(position))
                {
                    this.UpdateHotArea(true, 0, 0);
                }
                this.hotTrackTimer.Enabled = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forces the thickness to the system metric. Setting Width or Height raises another resize
        /// in which the check passes and LayoutAreas runs, and returning right away avoids laying
        /// out at the wrong size first. Example: a vertical bar resized to width 30 is set back to
        /// the system width, and the layout happens in the nested call.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.barType == ScrollBarType.Vertical)
            {
                if (this.Width != SystemInformation.VerticalScrollBarWidth)
                {
                    this.Width = SystemInformation.VerticalScrollBarWidth;
                    return;
                }
            }
            else if (this.Height != SystemInformation.HorizontalScrollBarHeight)
            {
                this.Height = SystemInformation.HorizontalScrollBarHeight;
                return;
            }
            this.LayoutAreas();
        }

        /// <summary>
        /// Negative values are stored as 0. Changing it re-lays out the areas because the thumb
        /// length and MaximumValue depend on it, and a value of 0 makes the layout fall back to the
        /// system thumb size.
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
                    this.LayoutAreas();
                }
            }
        }

        /// <summary>
        /// The new minimum is stored before the comparison so that the Value setter clamps against
        /// it. Going through Value also raises ValueChanged when the value has to move.
        /// </summary>
        public int Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                if (value != this.minimum)
                {
                    this.minimum = value;
                    if (this.currentValue < this.minimum)
                    {
                        this.Value = this.minimum;
                    }
                    this.LayoutAreas();
                }
            }
        }

        /// <summary>
        /// The current value is compared with MaximumValue, not with maximum. Example: maximum 99
        /// and LargeChange 10 give 90, so a value of 95 is pulled down to 90.
        /// </summary>
        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                if (value != this.maximum)
                {
                    this.maximum = value;
                    if (this.currentValue > this.MaximumValue)
                    {
                        this.Value = this.MaximumValue;
                    }
                    this.LayoutAreas();
                }
            }
        }

        /// <summary>
        /// Clamps into minimum..MaximumValue. Example: with minimum 0, maximum 99 and LargeChange
        /// 10, setting 120 stores 90 and setting -5 stores 0. Only a real change raises
        /// ValueChanged and then moves the thumb, so ValueChanged handlers run before the thumb is
        /// repainted.
        /// </summary>
        public int Value
        {
            get
            {
                return this.currentValue;
            }
            set
            {
                if (value < this.minimum)
                {
                    value = this.minimum;
                }
                if (value > this.MaximumValue)
                {
                    value = this.MaximumValue;
                }
                if (value != this.currentValue)
                {
                    this.currentValue = value;
                    this.OnValueChanged(new EventArgs());
                    this.UpdateThumb();
                }
            }
        }

        /// <summary>
        /// Negative values are stored as 0. No layout is needed because only the arrow step depends
        /// on it.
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
        /// Rebuilds all five areas. The arrows are sized from system metrics and placed at the two
        /// ends of the client area, and then the orientation-specific method fills the track
        /// between them. Example: a vertical bar 200 px tall with 17 px arrows puts the arrows at
        /// 0..17 and 183..200, which leaves a 166 px track. Arrow areas are rebuilt unpressed and
        /// not hot.
        /// </summary>
        private void LayoutAreas()
        {
            Rectangle client = this.ClientRectangle;

            if (this.barType == ScrollBarType.Vertical)
            {
                int width = SystemInformation.VerticalScrollBarWidth;
                int arrowHeight = SystemInformation.VerticalScrollBarArrowHeight;
                var area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Arrow);
                area.Bounds = new Rectangle(client.Left, client.Top, width, arrowHeight);
                this.areas[0] = area;
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Arrow);
                area.Bounds = new Rectangle(client.Left, client.Bottom - arrowHeight, width, arrowHeight);
                this.areas[4] = area;
                this.LayoutVerticalAreas();
            }
            else
            {
                int height = SystemInformation.HorizontalScrollBarHeight;
                int arrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
                var area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Arrow);
                area.Bounds = new Rectangle(client.Left, client.Top, arrowWidth, height);
                this.areas[0] = area;
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Arrow);
                area.Bounds = new Rectangle(client.Right - arrowWidth, client.Top, arrowWidth, height);
                this.areas[4] = area;
                this.LayoutHorizontalAreas();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Computes the vertical thumb and the two page regions inside the track between the
        /// arrows, carrying over the Pressed flag for whichever of them is the pressed area.
        /// </summary>
        private void LayoutVerticalAreas()
        {
            Rectangle client = this.ClientRectangle;
            // The track runs from the first arrow's bottom edge to the second arrow's top edge,
            // across the full client width.
            Rectangle track = new Rectangle(client.Left, this.areas[0].Bounds.Bottom, client.Width, this.areas[4].Bounds.Top - this.areas[0].Bounds.Bottom);
            var area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Thumb);
            Rectangle thumb;

            // When the control is disabled or the track is shorter than 8 px there is no thumb,
            // and the code further down makes the whole track page region 1 and hides region 3.
            if (!this.Enabled || track.Height < 8)
            {
                thumb = Rectangle.Empty;
                area.Visible = false;
            }
            else
            {
                int thumbSize = 0;
                float ratio;
                // The thumb length is the track length times the visible share of the range.
                // Example: a 100 px track with minimum 0, maximum 99 and LargeChange 10 gives
                // Range 100 and a 10 px thumb. Results under 8 px are raised to 8.
                if (this.largeChange > 0)
                {
                    ratio = (float)this.largeChange / (float)this.Range;
                    thumbSize = (int)((float)track.Height * ratio);
                    if (thumbSize < 8)
                    {
                        thumbSize = 8;
                    }
                }
                else
                {
                    // LargeChange is never negative, so this branch runs only for 0, which uses
                    // the system's default thumb height.
                    thumbSize = SystemInformation.VerticalScrollBarThumbHeight;
                }
                // An empty or inverted range makes the thumb fill the whole track.
                if (this.Range <= 0 || this.maximum <= this.minimum)
                {
                    thumbSize = track.Height;
                }
                float offset = 0f;
                // The offset is the value's fraction of its movable span, scaled by the free
                // pixels. Example: with 10 px thumb, 100 px track, minimum 0 and LargeChange 10, a
                // value of 45 gives 45 / 90 × 90 = 45 px. If no span is left to move in, the thumb
                // fills the track.
                if (this.Range - this.largeChange > 0)
                {
                    offset = (float)(this.currentValue - this.minimum) / (float)(this.Range - this.largeChange);
                    offset *= (float)(track.Height - thumbSize);
                }
                else
                {
                    thumbSize = track.Height;
                    offset = 0f;
                }
                int thumbTop = track.Top;
                // At the minimum the offset is skipped, so the thumb sits flush with the track's
                // top.
                if (this.currentValue > this.minimum)
                {
                    thumbTop += (int)offset;
                }
                if (thumbTop < track.Top)
                {
                    thumbTop = track.Top;
                }
                // At the highest reachable value, or when truncation would push the thumb past the
                // track, its bottom is pinned to the track's bottom. Example: a value of 90 in the
                // case above puts the thumb's top at track.Bottom - 10.
                if (this.currentValue == this.MaximumValue || thumbTop + thumbSize > track.Bottom)
                {
                    thumbTop = track.Bottom - thumbSize;
                }
                thumb = new Rectangle(client.Left, thumbTop, client.Width, thumbSize);
            }
            area.Bounds = thumb;
            // Keeps the pressed look when the thumb is laid out again in the middle of a press, as
            // UpdateThumb does after every drag step.
            if (this.pressedArea == 2)
            {
                area.Pressed = true;
            }
            this.areas[2] = area;
            // The page regions fill the gaps before and after the thumb. A gap of zero length is
            // hidden, so HitTest and the drawing code skip it.
            if (area.Visible)
            {
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
                if (thumb.Top > track.Top)
                {
                    area.Bounds = new Rectangle(track.Left, track.Top, track.Width, thumb.Top - track.Top);
                }
                else
                {
                    area.Bounds = Rectangle.Empty;
                    area.Visible = false;
                }
                if (1 == this.pressedArea)
                {
                    area.Pressed = true;
                }
                this.areas[1] = area;
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
                if (thumb.Bottom < track.Bottom)
                {
                    area.Bounds = new Rectangle(track.Left, thumb.Bottom, track.Width, track.Bottom - thumb.Bottom);
                }
                else
                {
                    area.Bounds = Rectangle.Empty;
                    area.Visible = false;
                }
                if (3 == this.pressedArea)
                {
                    area.Pressed = true;
                }
                this.areas[3] = area;
                return;
            }
            // With no thumb, region 1 covers the whole track and region 3 is hidden, so a press
            // anywhere on the track gives a large decrement.
            area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
            area.Bounds = track;
            this.areas[1] = area;
            area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
            area.Visible = false;
            this.areas[3] = area;
        }

        /// <summary>
        /// Same algorithm as the vertical layout, applied along X, with the thumb spanning the full
        /// client height. The largeChange != 0 test matches the vertical &gt; 0 test because the
        /// setter keeps the value non-negative.
        /// </summary>
        private void LayoutHorizontalAreas()
        {
            Rectangle client = this.ClientRectangle;
            Rectangle track = new Rectangle(this.areas[0].Bounds.Right, client.Top, this.areas[4].Bounds.Left - this.areas[0].Bounds.Right, client.Height);
            Rectangle thumb;
            var area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Thumb);
            if (track.Width < 8 || !this.Enabled)
            {
                thumb = Rectangle.Empty;
                area.Visible = false;
            }
            else
            {
                int thumbSize = 0;
                float ratio;
                if (this.largeChange != 0)
                {
                    ratio = (float)this.largeChange / (float)this.Range;
                    thumbSize = (int)((float)track.Width * ratio);
                    if (thumbSize < 8)
                    {
                        thumbSize = 8;
                    }
                }
                else
                {
                    thumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
                }
                if (this.Range <= 0 || this.maximum <= this.minimum)
                {
                    thumbSize = track.Width;
                }
                float offset = 0f;
                if (this.Range - this.largeChange > 0)
                {
                    offset = (float)(this.currentValue - this.minimum) / (float)(this.Range - this.largeChange);
                    offset *= (float)(track.Width - thumbSize);
                }
                else
                {
                    thumbSize = track.Width;
                    offset = 0f;
                }
                int thumbLeft = track.Left;
                if (this.currentValue > this.minimum)
                {
                    thumbLeft += (int)offset;
                }
                if (thumbLeft < track.Left)
                {
                    thumbLeft = track.Left;
                }
                if (this.currentValue == this.MaximumValue || thumbLeft + thumbSize > track.Right)
                {
                    thumbLeft = track.Right - thumbSize;
                }
                thumb = new Rectangle(thumbLeft, this.ClientRectangle.Top, thumbSize, this.ClientRectangle.Height);
            }
            area.Bounds = thumb;
            if (this.pressedArea == 2)
            {
                area.Pressed = true;
            }
            this.areas[2] = area;
            if (area.Visible)
            {
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
                if (thumb.Left > track.Left)
                {
                    area.Bounds = new Rectangle(track.Left, track.Top, thumb.Left - track.Left, track.Height);
                }
                else
                {
                    area.Bounds = Rectangle.Empty;
                    area.Visible = false;
                }
                if (1 == this.pressedArea)
                {
                    area.Pressed = true;
                }
                this.areas[1] = area;
                area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
                if (thumb.Right < track.Right)
                {
                    area.Bounds = new Rectangle(thumb.Right, track.Top, track.Right - thumb.Right, track.Height);
                }
                else
                {
                    area.Bounds = Rectangle.Empty;
                    area.Visible = false;
                }
                if (3 == this.pressedArea)
                {
                    area.Pressed = true;
                }
                this.areas[3] = area;
                return;
            }
            area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
            area.Bounds = track;
            this.areas[1] = area;
            area = new RibbonScrollBar.ScrollArea(ScrollAreaType.Page);
            area.Visible = false;
            this.areas[3] = area;
        }

        /// <summary>
        /// Number of integer positions from minimum to maximum inclusive. Example: minimum 0 and
        /// maximum 99 give 100.
        /// </summary>
        private int Range
        {
            get
            {
                return this.maximum - this.minimum + 1;
            }
        }

        /// <summary>
        /// Highest value at which a full page of LargeChange still fits below maximum. Example:
        /// maximum 99 and LargeChange 10 give 90.
        /// </summary>
        private int MaximumValue
        {
            get
            {
                return this.maximum - this.largeChange + 1;
            }
        }

        /// <summary>
        /// Passed to the renderer for every area to pick the hover look. It is set by OnMouseEnter
        /// and cleared by ResetMouseState, and a change repaints the control.
        /// </summary>
        internal bool IsMouseOver
        {
            get
            {
                return this.mouseOver;
            }
            set
            {
                if (this.mouseOver != value)
                {
                    this.mouseOver = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Lays out again only the thumb and the page regions, leaving the arrows where they are.
        /// It then invalidates and calls Update to paint at once, so the thumb keeps up with the
        /// pointer during a drag. Exceptions are swallowed.
        /// </summary>
        internal void UpdateThumb()
        {
            try
            {
                if (this.barType == ScrollBarType.Horizontal)
                {
                    this.LayoutHorizontalAreas();
                }
                else
                {
                    this.LayoutVerticalAreas();
                }
                this.Invalidate();
                this.Update();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Darkens a visible, pressed area with 140-alpha black.
        /// </summary>
        private void DrawPressedOverlay(Graphics g, int index)
        {
            ScrollArea area = this.areas[index];
            if (area.Visible && area.Pressed)
            {
                Brush brush = new SolidBrush(Color.FromArgb(140, Color.Black));
                g.FillRectangle(brush, area.Bounds);
                brush.Dispose();
                brush = null;
            }
        }

        /// <summary>
        /// Stores the flag and repaints only when it changes.
        /// </summary>
        internal bool ShowBackground
        {
            get
            {
                return this.showBackground;
            }
            set
            {
                if (value != this.showBackground)
                {
                    this.showBackground = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Creates a renderer for each paint, draws the background, and then draws each visible
        /// area with its own part code for each index and orientation. The thumb is skipped while
        /// the control is disabled.
        /// </summary>
        private void DrawScrollBar(Graphics g)
        {
            ScrollArea area;
            bool disabled = !this.Enabled;

            StyledScrollBar.Renderer renderer = new StyledScrollBar.Renderer(this);
            renderer.DrawScrollBackground(g, this.ClientRectangle, this.barType == ScrollBarType.Vertical);
            if (this.barType == ScrollBarType.Vertical)
            {
                area = this.areas[0];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 0);
                }
                area = this.areas[4];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 1);
                }
                area = this.areas[2];
                if (area.Visible && !disabled)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 4);
                }
                area = this.areas[1];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 6);
                }
                area = this.areas[3];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 7);
                    return;
                }
            }
            else
            {
                area = this.areas[0];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 2);
                }
                area = this.areas[4];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 3);
                }
                area = this.areas[2];
                if (area.Visible && !disabled)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 5);
                }
                area = this.areas[1];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 8);
                }
                area = this.areas[3];
                if (area.Visible)
                {
                    renderer.DrawScrollButton(g, area.Bounds, this.IsMouseOver, area.Hot, area.Pressed, this.Enabled, 9);
                }
            }
        }

        /// <summary>
        /// Single entry point used by OnPaint.
        /// </summary>
        private void PaintScrollBar(Graphics g)
        {
            this.DrawScrollBar(g);
        }

        /// <summary>
        /// Insets the area by 1 px across the bar's thickness, paints a background that depends on
        /// its state, and then draws the glyph for its index.
        /// </summary>
        private void DrawArea(Graphics g, int index)
        {
            ScrollArea area = this.areas[index];
            if (!area.Visible)
            {
                return;
            }
            Rectangle bounds = area.Bounds;
            bool vertical = this.barType == ScrollBarType.Vertical;
            if (!vertical)
            {
                bounds.Inflate(0, -1);
            }
            else
            {
                bounds.Inflate(-1, 0);
            }
            // A pressed arrow or page region gets the pressed background only while it is also
            // hot, whereas a pressed thumb always gets it.
            if (area.Pressed)
            {
                if (area.Hot || area.AreaType == RibbonScrollBar.ScrollAreaType.Thumb)
                {
                    this.DrawPressedBackground(g, bounds, vertical);
                }
            }
            else if (area.Hot)
            {
                this.DrawHotBackground(g, bounds, vertical);
            }
            else if (area.AreaType == RibbonScrollBar.ScrollAreaType.Thumb || this.IsMouseOver)
            {
                this.DrawNormalBackground(g, bounds, vertical);
            }

            switch (index)
            {
            default:
                return;

            // Direction -1 points toward the start of the bar and +1 toward the end. Swapping the
            // two colors between the arrows keeps colors.q at the tip and colors.p at the base in
            // both directions.
            case 0:
                if (vertical)
                {
                    this.DrawVerticalArrow(g, bounds, -1, this.colors.q, this.colors.p);
                    return;
                }
                this.DrawHorizontalArrow(g, bounds, -1, this.colors.q, this.colors.p);
                return;

            case 4:
                if (vertical)
                {
                    this.DrawVerticalArrow(g, bounds, 1, this.colors.p, this.colors.q);
                    return;
                }
                this.DrawHorizontalArrow(g, bounds, 1, this.colors.p, this.colors.q);
                return;

            case 2:
                if (vertical)
                {
                    if (bounds.Height > 12)
                    {
                        int left = bounds.X + (bounds.Width - 8) / 2 + 1;
                        int top = bounds.Y + (bounds.Height - 8) / 2 + 1;
                        Pen darkPen = new Pen(Color.FromArgb(102, Color.Black));
                        Pen lightPen = new Pen(Color.FromArgb(76, Color.White));
                        for (int line = 0; line < 4; line++)
                        {
                            int lineY = top + line * 2;
                            g.DrawLine(darkPen, left, lineY, left + 7, lineY);
                            g.DrawLine(lightPen, left, lineY + 1, left + 7, lineY + 1);
                        }
                        return;
                    }
                }
                else
                {
                    if (bounds.Width > 12)
                    {
                        int left = bounds.X + (bounds.Width - 8) / 2 + 1;
                        int top = bounds.Y + (bounds.Height - 8) / 2 + 1;
                        Pen darkPen = new Pen(Color.FromArgb(102, Color.Black));
                        Pen lightPen = new Pen(Color.FromArgb(76, Color.White));
                        for (int line = 0; line < 4; line++)
                        {
                            int lineX = left + line * 2;
                            g.DrawLine(darkPen, lineX, top, lineX, top + 7);
                            g.DrawLine(lightPen, lineX + 1, top, lineX + 1, top + 7);
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Paints the idle look in layers: a banded gradient fill, a translucent white inner
        /// rectangle, shadow lines, glows that depend on orientation, and a border with cut
        /// corners. The Graphics smoothing mode is saved and restored.
        /// </summary>
        public void DrawNormalBackground(Graphics g, Rectangle bounds, bool vertical)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            LinearGradientMode gradientMode;
            // The gradient runs across the bar's thickness, so a vertical bar gets a horizontal
            // gradient.
            if (vertical)
            {
                gradientMode = LinearGradientMode.Horizontal;
            }
            else
            {
                gradientMode = LinearGradientMode.Vertical;
            }
            var gradientBounds = bounds;
            gradientBounds.Inflate(-1, -1);
            gradientBounds.Width -= 1;
            LinearGradientBrush brush = new LinearGradientBrush(gradientBounds, Color.White, Color.Black, gradientMode);
            // Two stops at 0.45 make a hard edge: the fill blends b to c over the first 45 %,
            // jumps to d, reaches e at 75 % and returns to d at the end. The white and black given
            // to the brush are replaced by this blend.
            ColorBlend blend = new ColorBlend();
            Color[] blendColors = new Color[5];
            blendColors[0] = colors.b;
            blendColors[1] = colors.c;
            blendColors[2] = colors.d;
            blendColors[3] = colors.e;
            blendColors[4] = colors.d;
            blend.Colors = blendColors;
            blend.Positions = new float[]
            {
                0f,
                0.45f,
                0.45f,
                0.75f,
                1f
            };
            brush.InterpolationColors = blend;
            // The fill stops 1 px short on the right and bottom, which leaves that row and column
            // for the border path drawn at Right - 1 and Bottom - 1.
            g.FillRectangle(brush, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1));
            brush.Dispose();
            Pen pen = new Pen(Color.FromArgb(158, Color.White));
            Rectangle innerBounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
            g.DrawRectangle(pen, innerBounds);
            pen.Dispose();
            // Faint lines in the border color along the inner left and bottom edges.
            pen = new Pen(Color.FromArgb(64, this.colors.acg), 1f);
            g.DrawLine(pen, bounds.X + 1, bounds.Y + 1, bounds.X + 1, bounds.Bottom - 1);
            g.DrawLine(pen, bounds.X + 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
            pen.Dispose();
            if (vertical)
            {
                this.DrawTopGlow(g, bounds);
                this.DrawBottomGlow(g, bounds, this.colors.acg, 5, 64);
            }
            else
            {
                this.DrawLeftHighlight(g, bounds, this.colors.acg);
                this.DrawRightShade(g, bounds, this.colors.acg);
            }
            // The border is drawn last so that it covers the edges of the fill and glows.
            GraphicsPath borderPath = this.CreateBorderPath(bounds);
            pen = new Pen(this.colors.acg);
            g.DrawPath(pen, borderPath);
            pen.Dispose();
            borderPath.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Same layering as the normal background, with the hot colors, a brighter inner highlight
        /// at alpha 224 and no shadow lines.
        /// </summary>
        public void DrawHotBackground(Graphics g, Rectangle bounds, bool vertical)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            LinearGradientMode gradientMode;
            if (vertical)
            {
                gradientMode = LinearGradientMode.Horizontal;
            }
            else
            {
                gradientMode = LinearGradientMode.Vertical;
            }
            var gradientBounds = bounds;
            gradientBounds.Inflate(-1, -1);
            LinearGradientBrush brush = new LinearGradientBrush(gradientBounds, Color.White, Color.Black, gradientMode);
            ColorBlend blend = new ColorBlend();
            Color[] blendColors = new Color[5];
            blendColors[0] = colors.g;
            blendColors[1] = colors.h;
            blendColors[2] = colors.i;
            blendColors[3] = colors.i;
            blendColors[4] = colors.j;
            blend.Colors = blendColors;
            // Here the band after the hard edge at 0.45 stays flat on i until 65 % and then blends
            // to j.
            blend.Positions = new float[]
            {
                0f,
                0.45f,
                0.45f,
                0.65f,
                1f
            };
            brush.InterpolationColors = blend;
            g.FillRectangle(brush, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1));
            brush.Dispose();
            Pen pen = new Pen(Color.FromArgb(224, Color.White));
            Rectangle innerBounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
            g.DrawRectangle(pen, innerBounds);
            pen.Dispose();
            if (vertical)
            {
                this.DrawTopGlow(g, bounds);
                this.DrawBottomGlow(g, bounds, this.colors.f, 5, 64);
            }
            else
            {
                this.DrawLeftHighlight(g, bounds, this.colors.f);
                this.DrawRightShade(g, bounds, this.colors.f);
            }
            GraphicsPath borderPath = this.CreateBorderPath(bounds);
            pen = new Pen(this.colors.f);
            g.DrawPath(pen, borderPath);
            pen.Dispose();
            borderPath.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Same layering as the other two backgrounds, but the fill is inset 1 px on every side,
        /// the shadow lines use alpha 56, and the bottom glow is twice as strong, at alpha 128.
        /// </summary>
        public void DrawPressedBackground(Graphics g, Rectangle bounds, bool vertical)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            LinearGradientMode gradientMode;
            if (vertical)
            {
                gradientMode = LinearGradientMode.Horizontal;
            }
            else
            {
                gradientMode = LinearGradientMode.Vertical;
            }
            var gradientBounds = bounds;
            gradientBounds.Inflate(-1, -1);
            LinearGradientBrush brush = new LinearGradientBrush(gradientBounds, Color.White, Color.Black, gradientMode);
            ColorBlend blend = new ColorBlend();
            Color[] blendColors = new Color[5];
            blendColors[0] = colors.l;
            blendColors[1] = colors.m;
            blendColors[2] = colors.n;
            blendColors[3] = colors.n;
            blendColors[4] = colors.o;
            blend.Colors = blendColors;
            blend.Positions = new float[]
            {
                0f,
                0.45f,
                0.45f,
                0.65f,
                1f
            };
            brush.InterpolationColors = blend;
            g.FillRectangle(brush, new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3));
            brush.Dispose();
            Pen pen = new Pen(Color.FromArgb(224, Color.White));
            Rectangle innerBounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
            g.DrawRectangle(pen, innerBounds);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(56, this.colors.k), 1f);
            g.DrawLine(pen, bounds.X + 1, bounds.Y + 1, bounds.X + 1, bounds.Bottom - 1);
            g.DrawLine(pen, bounds.X + 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
            pen.Dispose();
            if (vertical)
            {
                this.DrawTopGlow(g, bounds);
                this.DrawBottomGlow(g, bounds, this.colors.k, 5, 128);
            }
            else
            {
                this.DrawLeftHighlight(g, bounds, this.colors.k);
                this.DrawRightShade(g, bounds, this.colors.k);
            }
            GraphicsPath borderPath = this.CreateBorderPath(bounds);
            pen = new Pen(this.colors.k);
            g.DrawPath(pen, borderPath);
            pen.Dispose();
            borderPath.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Fills the lower half of an 8 px-tall ellipse centered on the top edge, so a white glow
        /// bulges 4 px inward. The path gradient fades from alpha 128 at the middle of the top edge
        /// to alpha 16 at the rim.
        /// </summary>
        private void DrawTopGlow(Graphics g, Rectangle bounds)
        {
            var path = new GraphicsPath();
            path.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Y);
            bounds.Height = 8;
            bounds.Y -= bounds.Height / 2;
            path.AddArc(bounds, 0f, 180f);
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)(bounds.Y + bounds.Height / 2));
            brush.CenterColor = Color.FromArgb(128, Color.White);
            Color[] surroundColors = new Color[1];
            surroundColors[0] = Color.FromArgb(16, Color.White);
            brush.SurroundColors = surroundColors;
            g.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Fills the right half of a 6 px-wide ellipse centered on the left edge, which gives a
        /// white highlight 3 px deep that fades from alpha 128 to 64 left to right. The gradient
        /// rectangle is 1 px wider than the arc.
        /// </summary>
        private void DrawLeftHighlight(Graphics g, Rectangle bounds, Color color)
        {
            color = Color.White;
            var path = new GraphicsPath();
            path.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y);
            bounds.Width = 6;
            bounds.X -= bounds.Width / 2;
            path.AddArc(bounds, 270f, 180f);
            bounds.Width += 1;
            LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(128, color), Color.FromArgb(64, color), LinearGradientMode.Horizontal);
            g.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// After a 1 px inset, fills the left half of an 8 px-wide ellipse centered on the right
        /// edge, which gives a shade 4 px deep that darkens from alpha 16 to 128 toward the edge.
        /// </summary>
        private void DrawRightShade(Graphics g, Rectangle bounds, Color color)
        {
            bounds.Inflate(-1, -1);
            var path = new GraphicsPath();
            path.AddLine(bounds.Right - 1, bounds.Y, bounds.Right, bounds.Bottom);
            bounds.X = bounds.Right - 4;
            bounds.Width = 8;
            path.AddArc(bounds, 90f, 180f);
            LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(16, color), Color.FromArgb(128, color), LinearGradientMode.Horizontal);
            g.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// After a 1 px inset, builds a quarter-ellipse region from the middle of the bottom edge
        /// to the right edge, rising glowHeight pixels. It is filled with a vertical gradient from
        /// alpha 16 at the top to the given alpha at the bottom.
        /// </summary>
        private void DrawBottomGlow(Graphics g, Rectangle bounds, Color color, int glowHeight, int alpha)
        {

            bounds.Inflate(-1, -1);
            bounds.Width -= 1;
            var path = new GraphicsPath();
            path.AddLine(bounds.X + bounds.Width / 2, bounds.Bottom, bounds.Right, bounds.Bottom);
            bounds.Y = bounds.Bottom - glowHeight;
            bounds.Height = glowHeight * 2;
            path.AddArc(bounds, 0f, -90f);
            path.AddLine(bounds.X + bounds.Width / 2, bounds.Top, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(16, color), Color.FromArgb(alpha, color), LinearGradientMode.Vertical);
            g.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Consecutive AddLine calls in one figure are joined end to start, so the 1 px gaps left
        /// at the corners become short diagonals, which gives the border its cut corners.
        /// </summary>
        private GraphicsPath CreateBorderPath(Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(bounds.X + 1, bounds.Y, bounds.Right - 2, bounds.Y);
            path.AddLine(bounds.Right - 1, bounds.Y + 1, bounds.Right - 1, bounds.Bottom - 2);
            path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
            path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
            return path;
        }

        /// <summary>
        /// Draws a filled triangle as stacked horizontal rows that shrink by 2 px and step 1 px
        /// inward. Example: width 15 gives lineLength 15 / 2 + 2 = 9, already odd, and height 9 / 2
        /// + 1 = 5, so the rows are 9, 7, 5, 3 and 1 px wide. For direction +1 the widest row is at
        /// the top and the arrow points down, and for -1 drawing starts at the bottom row and the
        /// arrow points up.
        /// </summary>
        private void DrawVerticalArrow(Graphics g, Rectangle bounds, int direction, Color startColor, Color endColor)
        {
            int lineLength = bounds.Width / 2 + 2;
            // An odd length lets each row lose one pixel on each side and end in a single centered
            // pixel.
            if (lineLength % 2 == 0)
            {
                lineLength--;
            }
            int arrowHeight = lineLength / 2 + 1;
            int y;
            if (direction > 0)
            {
                y = bounds.Top + (bounds.Height - arrowHeight) / 2;
            }
            else
            {
                y = bounds.Top + (bounds.Height - arrowHeight) / 2 + arrowHeight - 1;
            }
            int x = bounds.Left + (bounds.Width - lineLength) / 2;
            Rectangle arrowBounds;
            if (direction > 0)
            {
                arrowBounds = new Rectangle(x, y - 1, lineLength, arrowHeight + 1);
            }
            else
            {
                arrowBounds = new Rectangle(x, y - arrowHeight, lineLength, arrowHeight);
            }
            Brush brush = new LinearGradientBrush(arrowBounds, startColor, endColor, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush);
            // Rows continue until the length drops below zero, which gives exactly arrowHeight
            // rows.
            while (lineLength >= 0)
            {
                if (lineLength == 1)
                {
                    // The one-pixel tip is drawn as a short line that reaches back into the
                    // previous row.
                    g.DrawLine(pen, x, y - direction, x, y);
                }
                else
                {
                    g.DrawLine(pen, x, y, x + lineLength - 1, y);
                }
                x++;
                lineLength -= 2;
                y += direction;
            }
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Same construction as DrawVerticalArrow with the axes swapped: vertical columns sized
        /// from the height that step along X by direction, so +1 points right and -1 points left.
        /// </summary>
        public void DrawHorizontalArrow(Graphics g, Rectangle bounds, int direction, Color startColor, Color endColor)
        {
            int lineLength = bounds.Height / 2 + 2;
            if (lineLength % 2 == 0)
            {
                lineLength--;
            }
            int arrowWidth = lineLength / 2 + 1;
            int y;
            int x;
            if (direction > 0)
            {
                x = bounds.Left + (bounds.Width - arrowWidth) / 2;
            }
            else
            {
                x = bounds.Left + (bounds.Width - arrowWidth) / 2 + arrowWidth - 1;
            }
            y = bounds.Top + (bounds.Height - lineLength) / 2;
            Rectangle arrowBounds;
            if (direction > 0)
            {
                arrowBounds = new Rectangle(x - 1, y, arrowWidth + 1, lineLength);
            }
            else
            {
                arrowBounds = new Rectangle(x - arrowWidth, y, arrowWidth, lineLength);
            }
            Brush brush = new LinearGradientBrush(arrowBounds, startColor, endColor, LinearGradientMode.Horizontal);
            Pen pen = new Pen(brush);
            while (lineLength >= 0)
            {
                if (lineLength == 1)
                {
                    g.DrawLine(pen, x - direction, y, x, y);
                }
                else
                {
                    g.DrawLine(pen, x, y, x, y + lineLength - 1);
                }
                x += direction;
                lineLength -= 2;
                y++;
            }
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Applies the same limits as the Value setter without assigning, so the event from
        /// PerformScroll already carries the value Value will store.
        /// </summary>
        private int ClampValue(int newValue)
        {
            if (newValue < this.minimum)
            {
                newValue = this.minimum;
            }
            if (newValue > this.MaximumValue)
            {
                newValue = this.MaximumValue;
            }
            return newValue;
        }

        /// <summary>
        /// Maps an area index to a scroll event and raises it through OnScroll, which also applies
        /// the new value. Example: with value 5 and SmallChange 1, index 0 gives SmallDecrement
        /// with NewValue 4, and at value 0 the event is still raised, with NewValue 0. Indices
        /// without a case return without raising anything.
        /// </summary>
        private void PerformScroll(int area)
        {
            int newValue = this.currentValue;
            ScrollEventArgs args;

            switch (area)
            {
            default:
                return;

            case 0:
                newValue = this.ClampValue(this.currentValue - this.smallChange);
                args = new ScrollEventArgs(ScrollEventType.SmallDecrement, newValue);
                break;

            case 4:
                newValue = this.ClampValue(this.currentValue + this.smallChange);
                args = new ScrollEventArgs(ScrollEventType.SmallIncrement, newValue);
                break;

            case 1:
                newValue = this.ClampValue(this.currentValue - this.largeChange);
                args = new ScrollEventArgs(ScrollEventType.LargeDecrement, newValue);
                break;

            case 3:
                newValue = this.ClampValue(this.currentValue + this.largeChange);
                args = new ScrollEventArgs(ScrollEventType.LargeIncrement, newValue);
                break;

            // The thumb and end-of-drag cases report the current value, which DragThumb has
            // already set, so OnScroll changes nothing.
            case 2:
                args = new ScrollEventArgs(ScrollEventType.ThumbTrack, this.currentValue);
                break;

            // Index 5 is not a laid-out area. ReleaseMouse passes it to report the end of a drag.
            case 5:
                args = new ScrollEventArgs(ScrollEventType.EndScroll, this.currentValue);
                break;
            }
            // Handlers see the event before Value is assigned, so Value still holds the old value
            // while Scroll runs.
            this.OnScroll(args);
        }

        /// <summary>
        /// While dragging, moves go to DragThumb. With a left press held, the pressed flag follows
        /// the pointer, clearing when it leaves the pressed area and returning when it comes back,
        /// and the repeat timer scrolls only while the flag is set. With no button down, the hover
        /// highlight is updated.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.draggingThumb)
            {
                this.DragThumb(e.X, e.Y);
                return;
            }
            if (e.Button == MouseButtons.Left && this.pressedArea != -1)
            {
                int area = this.HitTest(e.X, e.Y);
                if (area != this.pressedArea)
                {
                    this.SetAreaPressed(this.pressedArea, false);
                }
                else
                {
                    this.SetAreaPressed(this.pressedArea, true);
                }
            }
            if (e.Button == MouseButtons.None)
            {
                this.UpdateHotArea(false, e.X, e.Y);
            }
        }

        /// <summary>
        /// Turns the pointer position into a value while the thumb is held. Inside a generous zone
        /// around the bar the thumb follows the pointer, and outside it the thumb snaps back to the
        /// value it had at the press.
        /// </summary>
        private void DragThumb(int x, int y)
        {
            Rectangle dragBounds;
            Rectangle client = this.ClientRectangle;
            if (this.pressedArea == 2)
            {
                if (this.barType == ScrollBarType.Vertical)
                {
                    // The zone reaches eight bar widths to each side and two arrow heights beyond
                    // each end.
                    dragBounds = Rectangle.Inflate(client, client.Width * 8, SystemInformation.VerticalScrollBarArrowHeight * 2);
                    if (dragBounds.Contains(x, y))
                    {
                        int trackLength = this.areas[4].Bounds.Top - this.areas[0].Bounds.Bottom;
                        // Example: first arrow bottom at 17, dragOffset 7 and pointer y at 69 give
                        // a position of 45 px into the track, clamped to 0..trackLength.
                        int position = y - this.dragOffset - this.areas[0].Bounds.Bottom;
                        if (position < 0)
                        {
                            position = 0;
                        }
                        if (position > trackLength)
                        {
                            position = trackLength;
                        }
                        float ratio = (float)position / (float)trackLength;
                        // Example: position 45 of a 100 px track with minimum 0 and maximum 99
                        // gives 0 + 99 × 0.45 = 44, which is then limited to MaximumValue.
                        int newValue = this.minimum + (int)((float)(this.maximum - this.minimum) * ratio);
                        if (newValue < this.minimum)
                        {
                            newValue = this.minimum;
                        }
                        if (newValue > this.MaximumValue)
                        {
                            newValue = this.MaximumValue;
                        }
                        // The field is set directly, not through Value, so no ValueChanged is
                        // raised while dragging. PerformScroll(2) reports ThumbTrack with the
                        // value that is already stored, and ReleaseMouse raises ValueChanged once
                        // at the end.
                        if (newValue != this.currentValue)
                        {
                            this.currentValue = newValue;
                            this.UpdateThumb();
                            this.PerformScroll(2);
                            return;
                        }
                    }
                    else
                    {
                        // Outside the zone the value returns to where the drag started, and
                        // ThumbTrack is reported again even when the value was already there.
                        this.currentValue = this.dragStartValue;
                        this.UpdateThumb();
                        this.PerformScroll(2);
                        return;
                    }
                }
                else
                {
                    dragBounds = Rectangle.Inflate(this.ClientRectangle, SystemInformation.HorizontalScrollBarArrowWidth * 2, this.ClientRectangle.Height * 8);
                    if (dragBounds.Contains(x, y))
                    {
                        int trackLength = this.areas[4].Bounds.Left - this.areas[0].Bounds.Right;
                        int position = x - this.dragOffset - this.areas[0].Bounds.Right;
                        if (position < 0)
                        {
                            position = 0;
                        }
                        if (position > trackLength)
                        {
                            position = trackLength;
                        }
                        float ratio = (float)position / (float)trackLength;
                        // This branch scales the position by Range, maximum - minimum + 1.
                        int newValue = this.minimum + (int)((float)(this.maximum - this.minimum + 1) * ratio);
                        if (newValue < this.minimum)
                        {
                            newValue = this.minimum;
                        }
                        if (newValue > this.MaximumValue)
                        {
                            newValue = this.MaximumValue;
                        }
                        if (newValue != this.currentValue)
                        {
                            this.currentValue = newValue;
                            this.UpdateThumb();
                            this.PerformScroll(2);
                            return;
                        }
                    }
                    else
                    {
                        this.currentValue = this.dragStartValue;
                        this.UpdateThumb();
                        this.PerformScroll(2);
                    }
                }
            }
        }

        /// <summary>
        /// A release outside the client area resets everything, hover included, through
        /// OnMouseLeave. A release inside only ends the press or drag and keeps the hover state.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this.ClientRectangle.Contains(e.X, e.Y))
            {
                this.OnMouseLeave(new EventArgs());
                return;
            }
            this.ReleaseMouse();
        }

        /// <summary>
        /// Checks areas 0 to 4 in order and returns the first visible one that contains the point,
        /// or -1. Hidden zero-length page regions can never be hit.
        /// </summary>
        private int HitTest(int x, int y)
        {
            for (int index = 0; index <= 4; index++)
            {
                ScrollArea area = this.areas[index];
                if (area.Visible && area.Bounds.Contains(x, y))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// With clear set, drops the hover highlight. Otherwise it moves the highlight to whichever
        /// area is under the point, and only when that area differs from the current one.
        /// </summary>
        private void UpdateHotArea(bool clear, int x, int y)
        {
            if (clear)
            {
                this.SetAreaHot(this.hotArea, false);
                this.hotArea = -1;
                return;
            }
            int area = this.HitTest(x, y);
            if (area != this.hotArea)
            {
                this.SetAreaHot(this.hotArea, false);
                this.hotArea = area;
                this.SetAreaHot(this.hotArea, true);
            }
        }

        /// <summary>
        /// ResetMouseState calls the base OnMouseLeave itself, so the MouseLeave event is still
        /// raised.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.ResetMouseState();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.IsMouseOver = true;
        }

        /// <summary>
        /// Drops hover and press state in one step: it raises MouseLeave, clears IsMouseOver and
        /// the hot area, and ends any press or drag. It is internal so that code outside the
        /// control can use it too.
        /// </summary>
        internal void ResetMouseState()
        {
            base.OnMouseLeave(EventArgs.Empty);
            this.IsMouseOver = false;
            this.UpdateHotArea(true, 0, 0);
            this.ReleaseMouse();
        }

        /// <summary>
        /// Ends a press. A thumb drag that changed the value reports EndScroll and raises the
        /// ValueChanged that was held back during the drag. Example: dragging from 20 to 35 gives
        /// EndScroll with 35 and then ValueChanged, whereas dragging back to 20 before letting go
        /// gives neither.
        /// </summary>
        private void ReleaseMouse()
        {
            if (this.draggingThumb)
            {
                this.draggingThumb = false;
                if (this.pressedArea == 2 && this.currentValue != this.dragStartValue)
                {
                    this.PerformScroll(5);
                    this.OnValueChanged(new EventArgs());
                }
            }
            this.SetAreaPressed(this.pressedArea, false);
            this.pressedArea = -1;
            // Stopping the timer here ends auto-repeat however the press finishes.
            this.repeatTimer.Enabled = false;
        }

        /// <summary>
        /// Ignores -1, a disabled control, an area already in the requested state and a hidden
        /// area. Otherwise it repaints just that area at once.
        /// </summary>
        private void SetAreaHot(int index, bool hot)
        {
            if (index == -1 || !this.Enabled)
            {
                return;
            }
            ScrollArea area = this.areas[index];
            if (area.Hot == hot || !area.Visible)
            {
                return;
            }
            // Written through the index because area is a copy of the struct.
            this.areas[index].Hot = hot;
            this.Invalidate(area.Bounds);
            this.Update();
            // Becoming hot arms the 50 ms check in OnHotTrackTimerTick, and losing hot disarms it.
            this.hotTrackTimer.Enabled = hot;
        }

        /// <summary>
        /// Unlike SetAreaHot, this stores the flag even for a hidden area and even when the control
        /// is disabled, and repaints only when the area is visible.
        /// </summary>
        private void SetAreaPressed(int index, bool pressed)
        {
            if (index == -1)
            {
                return;
            }
            ScrollArea area = this.areas[index];
            if (area.Pressed == pressed)
            {
                return;
            }
            this.areas[index].Pressed = pressed;
            if (area.Visible)
            {
                this.Invalidate(this.areas[index].Bounds);
                this.Update();
            }
        }

        /// <summary>
        /// Raised for every arrow, page, thumb-track and end-of-drag step before the new value is
        /// applied.
        /// </summary>
        public event ScrollEventHandler Scroll;

        /// <summary>
        /// Every scroll path ends here, so the Value setter's clamping and change check decide
        /// whether ValueChanged follows.
        /// </summary>
        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (this.Scroll != null)
            {
                this.Scroll(this, e);
            }
            this.Value = e.NewValue;
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised by the Value setter when the value really changes and by ReleaseMouse after a
        /// drag that changed it, but not for each drag step.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Clears hover and press and then lays out the areas again, which hides the thumb on
        /// disable and brings it back on enable.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.SetAreaHot(this.hotArea, false);
            this.SetAreaPressed(this.pressedArea, false);
            this.LayoutAreas();
        }

        /// <summary>
        /// Adds nothing beyond the base behavior.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
    }
}
