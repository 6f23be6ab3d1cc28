/*
 * Draws a seven-row month list that drops over a calendar. ShowDropDown sizes the control to seven
 * rows, reparents its handle to IntPtr.Zero (keeping the previous parent) and captures the mouse.
 * While captured, mouse moves make the month under the pointer the SelectedValue. Holding the
 * pointer above or below the list starts a 100 ms timer that shifts FirstMonth by one month per
 * tick. Releasing the button ends the drop-down through CloseDropDown, which restores the parent,
 * stops the timer, releases capture and passes SelectedValue to the calendar field when one is
 * set.
 */
namespace Janus.Windows.Schedule
{
    using Janus.Windows.Schedule.Design;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal class MonthPickerPopup : Control
    {
        protected Timer timer;
        /// <summary>
        /// Pixel height of one month row, set by ShowDropDown. OnMouseMove divides by it, so
        /// ShowDropDown must run before the pointer moves over the control.
        /// </summary>
        protected int itemHeight;
        internal bool isDroppedDown;
        internal Calendar calendar;
        internal Color borderColor = SystemColors.ControlDark;
        public DateTime MaxDate;
        public DateTime MinDate;
        /// <summary>
        /// Months per timer tick: -1, 0 or +1, set by OnMouseMove.
        /// </summary>
        private int scrollDirection;
        internal ScheduleFormatStyle formatStyle;
        /// <summary>
        /// Holds null or a boxed DateTime, as the SelectedValue setter enforces. DateTime.MinValue
        /// means the pointer is outside the list.
        /// </summary>
        private object selectedValue;
        private IntPtr previousParent;
        /// <summary>
        /// Month shown in the top row; the other six rows follow it month by month.
        /// </summary>
        internal DateTime firstMonth;
        public bool UseTextRenderer;
        private string format;
        private Calendar.bh handler;

        internal MonthPickerPopup(bool useTextRenderer)
        {
            TabStop = true;
            // One-month margins inside DateTime's range. The FirstMonth setter also requires the
            // month six months after a candidate to stay at or below MaxDate.
            this.MaxDate = DateTime.MaxValue.AddMonths(-1);
            this.MinDate = DateTime.MinValue.AddMonths(1);
            // Default row format, applied with Application.CurrentCulture in OnPaint.
            this.Format = global::a.bck("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ");
            this.UseTextRenderer = useTextRenderer;
            this.InitializeTimer();
            // With Opaque and AllPaintingInWmPaint set, OnPaint itself fills every row; double
            // buffering keeps the repeated synchronous repaints during timer scrolling from
            // flickering.
            base.SetStyle(ControlStyles.Opaque, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.Selectable, true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds extended style bit 0x80, WS_EX_TOOLWINDOW in Win32, to the window created
                // for this control.
                createParams.ExStyle |= 0x80;
                return createParams;
            }
        }

        public string Format
        {
            get
            {
                return this.format;
            }
            set
            {
                this.format = value;
            }
        }

        private void InitializeTimer()
        {
            this.timer = new Timer();
            this.timer.Interval = 100;
            this.timer.Tick += new EventHandler(this.Timer_Tick);
            base.TabIndex = 0;
            // Starts at zero size, so nothing is visible until ShowDropDown sets the real size.
            base.Size = new Size(0, 0);
        }

        protected void Timer_Tick(object sender, EventArgs e)
        {
            // Goes through the FirstMonth setter, so ticks past the allowed range change nothing.
            // At 100 ms per tick the list moves ten months a second.
            this.FirstMonth = this.firstMonth.AddMonths(this.scrollDirection);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Rectangle clientRectangle = base.ClientRectangle;
            this.scrollDirection = 0;
            if (clientRectangle.Contains(e.X, e.Y))
            {
                // Rows are counted from the top edge. With itemHeight 20 and e.Y 45, the row is
                // 45/20 = 2, so the value becomes firstMonth plus two months.
                int num = e.Y - clientRectangle.Top;
                int num2 = num / this.itemHeight;
                this.SelectedValue = this.firstMonth.AddMonths(num2);
            }
            else
            {
                // Outside the control the selection becomes DateTime.MinValue, and that is what
                // CloseDropDown passes on if the button is released there. Only vertical overshoot
                // sets a direction, so a pointer to the left or right of the list scrolls nothing.
                this.SelectedValue = DateTime.MinValue;
                try
                {
                    if (e.Y < clientRectangle.Top)
                    {
                        this.scrollDirection = -1;
                    }
                    else if (e.Y > clientRectangle.Bottom)
                    {
                        this.scrollDirection = 1;
                    }
                }
                catch
                {
                    this.scrollDirection = 0;
                    this.FirstMonth = this.firstMonth;
                }
            }
            // The timer runs only while a direction is set, so moving back inside stops scrolling
            // at once.
            this.timer.Enabled = this.scrollDirection != 0;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.timer.Enabled = false;
            // Any button release ends the drop-down, whether the pointer is inside the list or
            // outside it.
            this.CloseDropDown(false);
        }

        /// <summary>
        /// Hides, restores the saved parent, stops scrolling, releases capture and clears
        /// isDroppedDown, all before the calendar receives SelectedValue.
        /// </summary>
        internal void CloseDropDown(bool accept)
        {
            base.Visible = false;
            NativeMethods.SetParent(base.Handle, this.previousParent);
            this.timer.Enabled = false;
            ScheduleUtility.SetCapture(this, false);
            this.isDroppedDown = false;
            if (this.calendar != null)
            {
                this.calendar.a(this.SelectedValue);
            }
        }

        internal void ShowDropDown(Point location, Size itemSize, DateTime date)
        {
            this.isDroppedDown = true;
            this.itemHeight = itemSize.Height;
            // Example with itemHeight 20: the top moves up 3*20+1 = 61 pixels and the height
            // becomes 7*20+2 = 142. With firstMonth three months before date, the row for date
            // starts 1+3*20 = 61 pixels into the control, which lands on the passed location's
            // original Y.
            location.Y -= (this.itemHeight * 3) + 1;
            itemSize.Height = (itemSize.Height * 7) + 2;
            base.Size = itemSize;
            this.firstMonth = date.AddMonths(-3);
            // The returned handle is kept so CloseDropDown can put the window back under its old
            // parent.
            this.previousParent = NativeMethods.SetParent(base.Handle, IntPtr.Zero);
            NativeMethods.SetWindowPos(base.Handle, (IntPtr) (-1), 0, 0, 0, 0, 0x43);
            base.Location = location;
            ScheduleUtility.SetCapture(this, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextDrawingHelper originalString = new TextDrawingHelper(this.UseTextRenderer);
            originalString.SetAlignment(StringAlignment.Center);
            originalString.SetLineAlignment(StringAlignment.Center);
            Brush brush = new SolidBrush(this.BackColor);
            Rectangle clientRectangle = this.ClientRectangle;
            // Leaves one pixel above the first row; the border is drawn last, over the full client
            // rectangle.
            int y = clientRectangle.Top + 1;
            DateTime c = this.firstMonth;
            for (int i = 0; i < 7; i++)
            {
                Rectangle rectangle1 = new Rectangle(clientRectangle.Left, y, clientRectangle.Width, this.itemHeight);
                // Only month and year are compared, so any day of the selected month highlights
                // its row; a null selection highlights none.
                if ((this.selectedValue != null) && (c.Month == ((DateTime) this.selectedValue).Month) && (c.Year == ((DateTime) this.selectedValue).Year))
                {
                    // A null brush from the format style leaves the row unfilled, but the
                    // highlighted text is still drawn.
                    Brush brush2 = this.formatStyle.GetBackBrush(rectangle1);
                    if (brush2 != null)
                    {
                        e.Graphics.FillRectangle(brush2, rectangle1);
                    }
                    originalString.DrawString(e.Graphics, c.ToString(this.Format, Application.CurrentCulture), rectangle1, this.Font, this.formatStyle.GetForeColor(SystemColors.HighlightText));
                }
                else
                {
                    e.Graphics.FillRectangle(brush, rectangle1);
                    originalString.DrawString(e.Graphics, c.ToString(this.Format, Application.CurrentCulture), rectangle1, this.Font, this.ForeColor);
                }
                y += this.itemHeight;
                c = c.AddMonths(1);
            }
            // Brush and pen are created per paint and disposed here.
            brush.Dispose();
            brush = null;
            Pen pen = new Pen(this.borderColor);
            ScheduleUtility.DrawBorder(e.Graphics, pen, this.ClientRectangle);
            pen.Dispose();
            pen = null;
        }

        internal object SelectedValue
        {
            get
            {
                return this.selectedValue;
            }
            set
            {
                // Rejects anything but null or a DateTime with ArgumentException.
                if ((value != null) && !(value is DateTime))
                {
                    throw new ArgumentException();
                }
                if (this.selectedValue != value)
                {
                    this.selectedValue = value;
                    // Invalidate followed by Update repaints synchronously, so the highlight
                    // follows the pointer without waiting for the message queue.
                    base.Invalidate();
                    base.Update();
                }
            }
        }

        internal DateTime FirstMonth
        {
            get
            {
                return this.firstMonth;
            }
            set
            {
                // A value is accepted only if all seven shown months stay within MinDate/MaxDate,
                // or if it moves forward toward MinDate; otherwise it is silently ignored, which
                // stops the timer scroll at the ends.
                if (((this.firstMonth != value) && (value.AddMonths(6) <= this.MaxDate)) && ((value >= this.MinDate) || (value > this.firstMonth)))
                {
                    // Repaints synchronously as SelectedValue does, so each timer tick shows at
                    // once.
                    this.firstMonth = value;
                    base.Invalidate();
                    base.Update();
                }
            }
        }

        internal Calendar.bh Handler
        {
            get
            {
                return this.handler;
            }
            set
            {
                this.handler = value;
            }
        }
    }
}
