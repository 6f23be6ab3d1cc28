// The parts of the scroll bar (two arrows, two page areas and the thumb) laid out along its orientation,
// the press that scrolls (repeated by the press timer) and the thumb drag.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal partial class ScrollBarControl
    {
        // The thumb is never shorter than this along the bar.
        private const int MinimumThumbLength = 8;

        internal ScrollBarControl(ScrollBarType orientation)
        {
            this.orientation = orientation;
            this.parts = new ScrollBarPart[5];
            for (int i = 0; i < this.parts.Length; i++)
                this.parts[i] = new ScrollBarPart(PartState.Normal);
            this.pressedIndex = -1;
            this.hotIndex = -1;
            this.maximum = 100;
            this.largeChange = 10;
            this.smallChange = 1;
            this.InitializeTimers();
            if (orientation == ScrollBarType.Vertical)
                this.Width = SystemInformation.VerticalScrollBarWidth;
            else
                this.Height = SystemInformation.HorizontalScrollBarHeight;
        }

        private void UpdateHorizontalRectangles()
        {
            Rectangle client = this.ClientRectangle;
            int arrow = Math.Min(SystemInformation.HorizontalScrollBarArrowWidth, client.Width / 2);
            int start = client.Left + arrow;
            int end = client.Right - arrow;
            this.parts[ArrowDecrement].Rectangle = new Rectangle(client.Left, client.Top, arrow, client.Height);
            this.parts[ArrowIncrement].Rectangle = new Rectangle(end, client.Top, arrow, client.Height);
            int thumbStart, thumbLength;
            this.MeasureThumb(end - start, out thumbStart, out thumbLength);
            this.parts[Thumb].Rectangle = new Rectangle(start + thumbStart, client.Top, thumbLength, client.Height);
            this.parts[PageDecrement].Rectangle = new Rectangle(start, client.Top, thumbStart, client.Height);
            this.parts[PageIncrement].Rectangle = Rectangle.FromLTRB(start + thumbStart + thumbLength, client.Top, end, client.Bottom);
            this.UpdateVisibleParts(thumbLength);
        }

        private void UpdateVerticalRectangles()
        {
            Rectangle client = this.ClientRectangle;
            int arrow = Math.Min(SystemInformation.VerticalScrollBarArrowHeight, client.Height / 2);
            int start = client.Top + arrow;
            int end = client.Bottom - arrow;
            this.parts[ArrowDecrement].Rectangle = new Rectangle(client.Left, client.Top, client.Width, arrow);
            this.parts[ArrowIncrement].Rectangle = new Rectangle(client.Left, end, client.Width, arrow);
            int thumbStart, thumbLength;
            this.MeasureThumb(end - start, out thumbStart, out thumbLength);
            this.parts[Thumb].Rectangle = new Rectangle(client.Left, start + thumbStart, client.Width, thumbLength);
            this.parts[PageDecrement].Rectangle = new Rectangle(client.Left, start, client.Width, thumbStart);
            this.parts[PageIncrement].Rectangle = Rectangle.FromLTRB(client.Left, start + thumbStart + thumbLength, client.Right, end);
            this.UpdateVisibleParts(thumbLength);
        }

        // Where the thumb starts in the track and how long it is: its length is the page's share of the range,
        // its place the value's share of what is left.
        private void MeasureThumb(int trackLength, out int thumbStart, out int thumbLength)
        {
            thumbStart = 0;
            thumbLength = 0;
            if (trackLength <= 0 || this.Range <= 0 || this.largeChange >= this.Range)
                return;
            thumbLength = Math.Max(MinimumThumbLength, (int)((long)trackLength * Math.Max(this.largeChange, 1) / this.Range));
            if (thumbLength > trackLength)
            {
                thumbLength = 0;
                return;
            }
            int scrollable = this.MaximumValue - this.minimum;
            if (scrollable > 0)
                thumbStart = (int)((long)(trackLength - thumbLength) * (this.value - this.minimum) / scrollable);
        }

        private void UpdateVisibleParts(int thumbLength)
        {
            bool thumb = thumbLength > 0 && this.Enabled;
            this.parts[Thumb].IsVisible = thumb;
            this.parts[PageDecrement].IsVisible = true;
            this.parts[PageIncrement].IsVisible = true;
            this.parts[ArrowDecrement].IsVisible = true;
            this.parts[ArrowIncrement].IsVisible = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !this.Enabled)
                return;
            int index = this.GetMouseButton(e.X, e.Y);
            if (index == -1)
                return;
            this.pressedIndex = index;
            this.SetPressed(index, true);
            if (index == Thumb)
            {
                this.draggingThumb = true;
                this.dragStartValue = this.value;
                Rectangle thumb = this.parts[Thumb].Rectangle;
                this.dragOffset = this.orientation == ScrollBarType.Vertical ? e.Y - thumb.Top : e.X - thumb.Left;
                return;
            }
            this.PerformScroll(index);
            this.pressTimer.Interval = SystemInformation.DoubleClickTime / 2;
            this.pressTimer.Enabled = true;
        }

        // Moves the thumb under the mouse and scrolls to the value its new place stands for.
        private void DragThumb(int x, int y)
        {
            Rectangle before = this.parts[PageDecrement].Rectangle;
            Rectangle after = this.parts[PageIncrement].Rectangle;
            Rectangle thumb = this.parts[Thumb].Rectangle;
            int trackStart, trackLength, thumbLength, position;
            if (this.orientation == ScrollBarType.Vertical)
            {
                trackStart = before.Top;
                trackLength = after.Bottom - before.Top;
                thumbLength = thumb.Height;
                position = y - this.dragOffset;
            }
            else
            {
                trackStart = before.Left;
                trackLength = after.Right - before.Left;
                thumbLength = thumb.Width;
                position = x - this.dragOffset;
            }
            int free = trackLength - thumbLength;
            if (free <= 0)
                return;
            int offset = Math.Max(0, Math.Min(free, position - trackStart));
            int newValue = this.ClampValue(this.minimum + (int)((long)offset * (this.MaximumValue - this.minimum) / free));
            if (newValue != this.value)
                this.OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, newValue));
        }

        private void SetPressed(int index, bool pressed)
        {
            if (index == -1)
                return;
            ScrollBarPart part = this.parts[index];
            if (part.IsPressed == pressed)
                return;
            this.parts[index].IsPressed = pressed;
            this.parts[index].PaintState = pressed ? PartState.Pressed : PartState.Normal;
            if (part.IsVisible)
            {
                this.Invalidate(part.Rectangle);
                this.Update();
            }
        }
    }
}
