/*
 * Implements a custom-painted scroll bar made of five parts: two arrow buttons, two page areas and
 * a thumb, kept in the parts array at the indices given by the ArrowDecrement to ArrowIncrement
 * constants. Mouse input finds the part under the cursor with GetMouseButton and marks it hot or
 * pressed. While a part is held, a press timer calls PerformScroll, which computes a clamped
 * target, raises Scroll through OnScroll and then assigns Value, which raises ValueChanged and
 * repaints. Repaint lays the parts out for the current orientation and redraws at once, using the
 * shadow painter when shadows are requested and the Appearance object otherwise. Value always
 * stays between Minimum and Maximum - LargeChange + 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Janus.Windows.UI.Internal;
using System.Drawing.Drawing2D;

namespace Janus.Windows.EditControls
{
    internal partial class ScrollBarControl : Control
    {

        /// <summary>
        /// Indices into parts and also the codes PerformScroll accepts; EndScroll has no part of
        /// its own and is only a scroll code, which is why GetMouseButton scans indices 0 to 4.
        /// </summary>
        internal const int ArrowDecrement = 0;
        internal const int PageDecrement = 1;
        internal const int Thumb = 2;
        internal const int PageIncrement = 3;
        internal const int ArrowIncrement = 4;
        internal const int EndScroll = 5;
        /// <summary>
        /// Drives auto-repeat for a held part; every tick after the first runs at 30 ms, whatever
        /// interval the timer had when it started.
        /// </summary>
        private Timer pressTimer;
        /// <summary>
        /// Polls every 50 ms while a part is hot so the hot state can be cleared once the cursor is
        /// outside the client area.
        /// </summary>
        private Timer hoverTimer;
        private ScrollBarType orientation;
        private bool draggingThumb;
        private int dragOffset;
        /// <summary>
        /// Value at the start of a thumb drag; OnMouseLeave compares it with value so that
        /// EndScroll and ValueChanged are raised only if the drag moved the bar.
        /// </summary>
        private int dragStartValue;
        private ScrollEventHandler scrollHandler;
        private EventHandler valueChangedHandler;

        /// <summary>
        /// When null, OnPaint only fills the control with the system control colour and TrackMouse
        /// does nothing.
        /// </summary>
        internal UIControlAppearance Appearance;

        /// <summary>
        /// Besides creating both timers, turns on user painting with double buffering so OnPaint
        /// draws the whole surface itself and frequent Repaint calls do not flicker.
        /// </summary>
        private void InitializeTimers()
        {
            this.pressTimer = new Timer();
            this.pressTimer.Tick +=
                new EventHandler(this.PressTimer_Tick);

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.hoverTimer = new Timer();
            this.hoverTimer.Enabled = false;
            this.hoverTimer.Interval = 50;
            this.hoverTimer.Tick += new EventHandler(this.HoverTimer_Tick);
        }

        /// <summary>
        /// ScrollBarPart is a struct, so a change of state has to be written through parts[index];
        /// changing a local copy, as the draw methods hold, would not persist.
        /// </summary>
        private ScrollBarControl.ScrollBarPart[] parts;
        private int largeChange;
        private int minimum;
        private int maximum;
        private int value;
        private int smallChange;
        private bool shadowed;
        /// <summary>
        /// Index of the part the left button went down on, or -1 when none; hotIndex uses the same
        /// scheme for the part under the cursor.
        /// </summary>
        private int pressedIndex;
        private int hotIndex;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Appearance == null)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                return;
            }
            this.DrawScrollBar(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.pressTimer != null)
                {
                    this.pressTimer.Dispose();
                }
                if (this.hoverTimer != null)
                {
                    this.hoverTimer.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public ScrollBarType Orientation
        {
            get
            {
                return this.orientation;
            }
        }

        /// <summary>
        /// Fakes a mouse move at the current cursor position so the pressed part's IsPressed shows
        /// whether the cursor is still over it, then scrolls only if it is; any exception in a tick
        /// is swallowed.
        /// </summary>
        protected void PressTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.pressedIndex != -1)
                {
                    Point p = Cursor.Position;
                    p = this.PointToClient(p);
                    OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));
                    if (parts[this.pressedIndex].IsPressed)
                    {
                        this.PerformScroll(this.pressedIndex);
                    }
                }
                // Every tick after the first runs at 30 ms, which sets the repeat rate while the
                // button stays down.
                if (this.pressTimer.Interval != 30)
                {
                    this.pressTimer.Interval = 30;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Clears the hot part if the cursor has left the client area, then stops the timer in
        /// either case; SetHot turns it back on the next time a part becomes hot.
        /// </summary>
        protected void HoverTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                Point p = Cursor.Position;
                p = this.PointToClient(p);
                if (!this.ClientRectangle.Contains(p))
                    TrackMouse(true, 0, 0);
                this.hoverTimer.Enabled = false;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Forces the thickness to the system scroll bar size; setting Width or Height raises a
        /// nested resize, so this call returns and the nested one reaches Repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (orientation == ScrollBarType.Vertical)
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
            this.Repaint();
        }
        /// <summary>
        /// Negative values become 0. MaximumValue depends on largeChange, so a bigger page can
        /// leave value out of range: with maximum 100, raising largeChange from 10 to 20 makes
        /// MaximumValue 81, and a value of 90 is pulled down to 81.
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
                    if (this.value > this.MaximumValue)
                    {
                        this.Value = this.MaximumValue;
                    }
                    this.Repaint();
                }
            }
        }
        /// <summary>
        /// Raising the minimum above the current value moves value up through the Value setter,
        /// which also raises ValueChanged.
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
                    if (this.value < this.minimum)
                    {
                        this.Value = this.minimum;
                    }
                    this.Repaint();
                }
            }
        }
        /// <summary>
        /// Lowering the maximum can pull value down to the new MaximumValue through the Value
        /// setter.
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
                    if (this.value > this.MaximumValue)
                    {
                        this.Value = this.MaximumValue;
                    }
                    this.Repaint();
                }
            }
        }
        /// <summary>
        /// Clamps to minimum first and MaximumValue second, so if MaximumValue falls below minimum
        /// the result is MaximumValue; e.g. minimum 0, maximum 100, largeChange 10 turns 95 into
        /// 91. ValueChanged and the repaint happen only when the clamped value differs.
        /// </summary>
        public int Value
        {
            get
            {
                return this.value;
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
                if (value != this.value)
                {
                    this.value = value;
                    this.OnValueChanged(new EventArgs());
                    Repaint();
                }
            }
        }
        /// <summary>
        /// Negative values become 0; unlike LargeChange it does not enter MaximumValue, so no clamp
        /// or repaint follows.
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
        /// Counts both ends, so 0 to 100 gives 101.
        /// </summary>
        private int Range
        {
            get
            {
                return this.maximum - this.minimum + 1;
            }
        }
        /// <summary>
        /// Highest reachable value, chosen so that the last page of largeChange positions ends at
        /// maximum: 0 to 100 with largeChange 10 gives 91.
        /// </summary>
        private int MaximumValue
        {
            get
            {
                return this.maximum - this.largeChange + 1;
            }
        }
        /// <summary>
        /// Invalidate followed by Update paints straight away, so new part rectangles show before
        /// this returns; any exception is swallowed.
        /// </summary>
        internal void Repaint()
        {
            try
            {
                if (this.orientation == ScrollBarType.Horizontal)
                {
                    this.UpdateHorizontalRectangles();
                }
                else
                {
                    this.UpdateVerticalRectangles();
                }
                this.Invalidate();
                this.Update();
            }
            catch 
            {
            }
        }
        /// <summary>
        /// A pressed page area is filled solid black, otherwise with the appearance's scroll bar
        /// brush; a hidden area draws nothing.
        /// </summary>
        private void DrawPageArea(Graphics g, int index)
        {
            ScrollBarControl.ScrollBarPart sb = this.parts[index];
            if (sb.IsVisible)
            {
                if (sb.IsPressed)
                {
                    Brush brushInverted = new SolidBrush(Color.Black);
                    g.FillRectangle(brushInverted, sb.Rectangle);
                    brushInverted.Dispose();
                    brushInverted = null;
                }
                else
                {
                    g.FillRectangle(
                          this.Appearance.ScrollBarBrush, sb.Rectangle);
                }

            }
        }
        internal bool Shadowed
        {
            get
            {
                return this.shadowed;
            }
            set
            {
                if (value != shadowed)
                {
                    shadowed = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// The shadow painter is used only when this control and the global shadow options both ask
        /// for it, and if any shadow call fails the whole bar is drawn again the plain way.
        /// </summary>
        private void DrawScrollBar(Graphics g)
        {
            if (this.shadowed && Janus.Windows.UI.Internal.ShadowOptions.IsShadowRequested())
            {
                if (!this.DrawWithShadow(g))
                {
                    this.DrawNoShadow(g);
                }
            }
            else
            {
                this.DrawNoShadow(g);
            }
        }

        /// <summary>
        /// Arrows first, then the thumb through DrawArrowButton, which gives it a button face but
        /// no glyph, then both page areas.
        /// </summary>
        private void DrawNoShadow(Graphics g)
        {
            DrawArrowButton(g, 0);
            DrawArrowButton(g, 4);
            DrawArrowButton(g, 2);
            DrawPageArea(g, 1);
            DrawPageArea(g, 3);
        }
        /// <summary>
        /// enable is true when the control is disabled: arrows get the enabled flag, track pieces
        /// get the disabled flag, and the thumb is drawn only while the control is enabled. Returns
        /// false at the first visible part that fails to draw, which sends the caller to
        /// DrawNoShadow.
        /// </summary>
        private bool DrawWithShadow(Graphics g)
        {
            ScrollBarControl.ScrollBarPart sb;

            bool enable = !this.Enabled;
            if (this.orientation == ScrollBarType.Vertical)
            {
                sb = this.parts[ArrowDecrement];
                if (sb.IsVisible && !ShadowPainter.DrawUpArrow(g, sb.Rectangle, sb.IsHot, sb.IsPressed, !enable))
                    return false;
                sb = this.parts[ArrowIncrement];
                if (sb.IsVisible && !ShadowPainter.DrawDownArrow(g, sb.Rectangle, sb.IsHot, sb.IsPressed, !enable))
                    return false;
                sb = this.parts[Thumb];
                if (sb.IsVisible && !enable && !ShadowPainter.DrawVerticalThumb(g, sb.Rectangle, sb.IsHot, sb.IsPressed))
                    return false;
                sb = this.parts[PageDecrement];
                if (sb.IsVisible && !ShadowPainter.DrawVerticalTrackTop(g, sb.Rectangle, sb.IsHot, sb.IsPressed, enable))
                    return false;
                sb = this.parts[PageIncrement];
                if (sb.IsVisible && !ShadowPainter.DrawVerticalTrackBottom(g, sb.Rectangle, sb.IsHot, sb.IsPressed, enable))
                    return false;
            }
            else
            {
                sb = this.parts[ArrowDecrement];
                if (sb.IsVisible && !ShadowPainter.DrawLeftArrow(g, sb.Rectangle, sb.IsHot, sb.IsPressed, !enable))
                    return false;
                sb = this.parts[ArrowIncrement];
                if (sb.IsVisible && !ShadowPainter.DrawRightArrow(g, sb.Rectangle, sb.IsHot, sb.IsPressed, !enable))
                    return false;
                sb = this.parts[Thumb];
                if (sb.IsVisible && !enable && !ShadowPainter.DrawHorizontalThumb(g, sb.Rectangle, sb.IsHot, sb.IsPressed))
                    return false;
                sb = this.parts[PageDecrement];
                if (sb.IsVisible && !ShadowPainter.DrawHorizontalTrackLeft(g, sb.Rectangle, sb.IsHot, sb.IsPressed, enable))
                    return false;
                sb = this.parts[PageIncrement];
                if (sb.IsVisible && !ShadowPainter.DrawHorizontalTrackRight(g, sb.Rectangle, sb.IsHot, sb.IsPressed, enable))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Draws the button face, then for the two arrow indices a glyph with direction -1 for the
        /// decrement arrow and 1 for the increment arrow, picking the vertical or horizontal glyph
        /// by orientation.
        /// </summary>
        private void DrawArrowButton(Graphics g, int index)
        {
            ScrollBarControl.ScrollBarPart sb = this.parts[index];
            Brush buttonFrameBrush = this.Appearance.ControlBrush;
            Pen textPen = this.Appearance.ControlTextPen;
            bool disposeTextPen = false;

            if (!sb.IsVisible)
            {
                return;
            }
            bool down = sb.IsPressed;
            // With a pop-up button appearance, a pressed part whose paint state is Selected gets a
            // face that is not pushed in, while the glyph is still drawn with IsPressed.
            if (down && sb.PaintState == ScrollBarControl.PartState.Selected && this.Appearance.ButtonAppearance == ButtonAppearance.PopUp)
                down = false;
            this.Appearance.DrawScrollArrowButton(g,
                                          sb.Rectangle,
                                          sb.IsHot, down);

            int drawMode = index;
            switch (drawMode)
            {
                case ArrowDecrement:

                    if (this.orientation == ScrollBarType.Vertical)
                        this.Appearance.DrawVerticalScrollArrow(g, sb.Rectangle, -1, sb.IsPressed, sb.IsHot, Enabled);
                    else
                        this.Appearance.DrawHorizontalScrollArrow(g, sb.Rectangle, -1, sb.IsPressed, sb.IsHot, Enabled);
                    break;
                case ArrowIncrement:
                    if (this.orientation == ScrollBarType.Vertical)
                        this.Appearance.DrawVerticalScrollArrow(g, sb.Rectangle, 1, sb.IsPressed, sb.IsHot, Enabled);
                    else
                        this.Appearance.DrawHorizontalScrollArrow(g, sb.Rectangle, 1, sb.IsPressed, sb.IsHot, Enabled);
                    break;

            }

            if (disposeTextPen)
            {
                textPen.Dispose();
                textPen = null;
            }
        }
        /// <summary>
        /// Same bounds as the Value setter but with no side effects, so PerformScroll can put the
        /// target in the Scroll event before Value is assigned.
        /// </summary>
        private int ClampValue(int index)
        {
            if (index < this.minimum)
            {
                index = this.minimum;
            }
            if (index > this.MaximumValue)
                index = this.MaximumValue;
            return index;
        }
        /// <summary>
        /// Maps a part index to a ScrollEventType and a clamped target, then OnScroll raises Scroll
        /// and assigns Value; e.g. value 95, largeChange 10 and maximum 100 on PageIncrement gives
        /// 105, clamped to 91. Thumb and EndScroll report the current value unchanged.
        /// </summary>
        private void PerformScroll(int index)
        {
            int newValue = this.value;
            switch (index)
            {
                case ArrowDecrement:
                    newValue = this.ClampValue(this.value - this.smallChange);
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.SmallDecrement, newValue));
                    break;
                case ArrowIncrement:
                    newValue = this.ClampValue(this.value + this.smallChange);
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.SmallIncrement, newValue));
                    break;
                case PageDecrement:
                    newValue = this.ClampValue(this.value - this.largeChange);
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.LargeDecrement, newValue));
                    break;
                case PageIncrement:
                    newValue = this.ClampValue(this.value + this.largeChange);
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.LargeIncrement, newValue));
                    break;
                case Thumb:
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, this.value));
                    break;
                case EndScroll:
                    this.OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, this.value));
                    break;
            }
        }

        /// <summary>
        /// During a drag all movement goes to DragThumb. With the left button held on a part, that
        /// part shows as pressed only while the cursor is over it, which also decides whether
        /// PressTimer_Tick scrolls; with no button down only hot tracking runs.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.draggingThumb)
            {
                DragThumb(e.X, e.Y);
                return;
            }
            if (e.Button == MouseButtons.Left && this.pressedIndex != -1)
            {
                int newIndex = GetMouseButton(e.X, e.Y);
                if (newIndex != this.pressedIndex)
                {
                    SetPressed(this.pressedIndex, false);
                }
                else
                {
                    SetPressed(this.pressedIndex, true);
                }
            }
            if (e.Button == MouseButtons.None)
            {
                TrackMouse(false, e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Release goes through the leave logic, which ends any thumb drag, clears hot and
            // pressed state and stops the press timer.
            OnMouseLeave(new EventArgs());
        }

        /// <summary>
        /// Returns the lowest index of a visible part containing the point, or -1.
        /// </summary>
        private int GetMouseButton(int x, int y)
        {
            for (int i = 0; i <= 4; i++)
            {
                ScrollBarControl.ScrollBarPart sb = this.parts[i];
                if (sb.IsVisible && sb.Rectangle.Contains(x, y))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Runs only when an appearance exists and reports that hot state has to be drawn in the
        /// current shadow mode. outOfRange clears the hot part; otherwise hot moves to the part
        /// under the point, or to none.
        /// </summary>
        private void TrackMouse(bool outOfRange, int x, int y)
        {
            if (this.Appearance == null || !this.Appearance.RequireScrollBarComputation(this.Shadowed && Janus.Windows.UI.Internal.ShadowOptions.IsShadowRequested()))
                return;
            if (outOfRange)
            {
                SetHot(this.hotIndex, false);
                this.hotIndex = -1;
                return;
            }

            int index = GetMouseButton(x, y);

            if (index != this.hotIndex)
            {
                SetHot(this.hotIndex, false);
                this.hotIndex = index;
                SetHot(this.hotIndex, true);
            }
        }

        /// <summary>
        /// EndScroll carries the current value, so the Value setter sees no change; that is why
        /// ValueChanged is raised explicitly after a drag that moved the bar.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.draggingThumb)
            {
                this.draggingThumb = false;
                if (this.pressedIndex == Thumb)
                {
                    if (this.value != this.dragStartValue)
                    {
                        PerformScroll(EndScroll);
                        OnValueChanged(new EventArgs());
                    }
                }
            }
            TrackMouse(true, 0, 0);
            // Has to run before pressedIndex is reset, because SetPressed takes the index.
            SetPressed(this.pressedIndex, false);
            this.pressedIndex = -1;
            this.pressTimer.Enabled = false;
        }

        /// <summary>
        /// Does nothing with no part, when disabled, for a hidden part or when the state is
        /// unchanged. Only the part's own rectangle is repainted, and only when the appearance
        /// needs hot state drawn.
        /// </summary>
        private void SetHot(int index, bool hot)
        {
            if (index == -1 || !Enabled)
                return;
            ScrollBarControl.ScrollBarPart sb = this.parts[index];
            if (sb.IsHot == hot || sb.IsVisible == false)
                return;
            this.parts[index].IsHot = hot;
            if (this.Appearance != null)
            {
                if (this.Appearance.RequireScrollBarComputation(this.shadowed && Janus.Windows.UI.Internal.ShadowOptions.IsShadowRequested()))
                {
                    this.Invalidate(sb.Rectangle);
                    this.Update();
                }

            }

            // The hover timer runs while a part is hot, so HoverTimer_Tick can clear it if the
            // cursor goes away.
            this.hoverTimer.Enabled = hot;
        }

        /// <summary>
        /// The accessors are marked Synchronized, which locks the instance so concurrent
        /// subscriptions cannot lose a handler.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.scrollHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.scrollHandler -= value;
            }
        }

        /// <summary>
        /// Handlers run before Value changes and see the clamped target in NewValue; Value is then
        /// set from e.NewValue, so a handler that changes NewValue moves the bar there, clamped
        /// again by the setter.
        /// </summary>
        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (scrollHandler != null)
            {
                scrollHandler(this, e);
            }
            Value = e.NewValue;
        }

        public event EventHandler ValueChanged
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.valueChangedHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.valueChangedHandler -= value;
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (valueChangedHandler != null)
            {
                valueChangedHandler(this, e);
            }
        }


        /// <summary>
        /// Replays a mouse-down that another control received, with coordinates already turned into
        /// this control's client space, then captures the mouse so the following moves and the
        /// release come here.
        /// </summary>
        internal void ForwardMouseDown(MouseEventArgs e, int newX, int newY)
        {
            e = new MouseEventArgs(e.Button, e.Clicks, newX, newY, e.Delta);
            this.OnMouseDown(e);
            this.Capture = true;
        }
        /// <summary>
        /// Per-part hit and paint state; the constructor starts a part visible, not hot and not
        /// pressed.
        /// </summary>
        private struct ScrollBarPart
        {
            internal bool IsPressed;
            internal bool IsHot;
            internal Rectangle Rectangle;
            internal bool IsVisible;
            internal PartState PaintState;

            internal ScrollBarPart(PartState state)
            {
                IsPressed = false;
                IsHot = false;
                Rectangle = Rectangle.Empty;
                PaintState = state;
                IsVisible = true;
            }
        }

        private enum PartState
        {
            Normal,
            Hover,
            Selected,
            Pressed
        }
        /// <summary>
        /// SetHot returns early once the control is disabled, so the hot flag is also cleared
        /// directly on the part; pressed state is cleared and everything repainted afterwards.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            SetHot(this.hotIndex, false);
            if (this.hotIndex != -1)
            {
                this.parts[this.hotIndex].IsHot = false;
                this.hotIndex = -1;
            }
            SetPressed(this.pressedIndex, false);
            this.Repaint();
        }
        protected override void OnVisibleChanged(EventArgs e)
        {

            base.OnVisibleChanged(e);
        }
    }
}
