/*
 * Hosts a filter-editing group box inside a panel and scrolls it by moving the group box, not the
 * panel. The offsets live in scrollX and scrollY. The ScrollX and ScrollY setters keep them in
 * step with the scroll bars and place the group box with a 2,4 margin. Resizing the client or the
 * group box recomputes the scroll ranges, and focus or selection changes inside the group box
 * scroll the affected control into view. Filter and selection changes from the group box are
 * raised again as this control's Changed and SelectedFilterChanged events.
 */
namespace Janus.Windows.TimeLine.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class AdvancedFilterUIEditor : ScrollableBase
    {
        private GroupBoxBase groupBox;
        private Panel panel1;
        private int scrollX;
        private int scrollY;

        public AdvancedFilterUIEditor()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            this.InitializeComponent();
        }

        /// <summary>
        /// The group box starts at (2,4), the same margin ContentBounds adds and the scroll setters
        /// subtract, so a zero scroll puts it at its resting position.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.groupBox = new GroupBoxBase();
            this.groupBox.Location = new Point(2, 4);
            this.groupBox.Resize += new System.EventHandler(this.OnGroupBoxResize);
            this.groupBox.SelectedFilterChanged += new System.EventHandler(this.OnGroupBoxSelectedFilterChanged);
            this.groupBox.FilterChanged += new System.EventHandler(this.OnGroupBoxFilterChanged);
            this.groupBox.FocusChanged += new System.EventHandler(this.OnGroupBoxFocusChanged);
            this.panel1.Controls.Add(this.groupBox);
            this.Controls.Add(this.panel1);
            this.ThemedAreas = ThemedArea.None;
            this.ScrollBarStyle.ButtonAppearance = Janus.Windows.TimeLine.Appearance.Light3D;
        }

        private void OnGroupBoxFocusChanged(object sender, EventArgs e)
        {
            Control control1 = this.groupBox.GetLastFocusedControl();
            this.EnsureControlVisible(control1);
        }

        private void EnsureControlVisible(Control ctrl)
        {
            this.BringControlIntoView(ctrl);
        }

        private void OnGroupBoxSelectedFilterChanged(object sender, EventArgs e)
        {
            this.OnSelectedFilterChanged(e);
        }

        /// <summary>
        /// Converts the control's bounds to panel coordinates, picks the nearest location that fits
        /// inside the panel, and scrolls by the difference. For a panel 200 wide and a control at X
        /// 180 with width 50, the right edge 230 overflows, so the target X is 150 and ScrollX
        /// grows by 30. A control at X -20 gets target 0 and ScrollX drops by 20. When the control
        /// is larger than the panel, the left and top edges win.
        /// </summary>
        private void BringControlIntoView(Control ctrl)
        {
            if (ctrl != null)
            {
                Rectangle item1 = ctrl.Bounds;
                if (ctrl is TextBox)
                {
                    // Text boxes are padded by 3 by 2 pixels so a small margin around them is also
                    // brought into view.
                    item1.Inflate(3, 2);
                }
                Point point1 = item1.Location;
                // The bounds are relative to the control's own parent, which may be a nested group
                // box, so they pass through screen coordinates to reach panel coordinates.
                point1 = ctrl.Parent.PointToScreen(point1);
                point1 = this.panel1.PointToClient(point1);
                item1.Location = point1;
                Point point2 = item1.Location;
                if (item1.Right > this.panel1.ClientRectangle.Right)
                {
                    Rectangle rectangle1 = this.panel1.ClientRectangle;
                    point2.X = rectangle1.Right - item1.Width;
                }
                if (point2.X < 0)
                {
                    point2.X = 0;
                }
                if (item1.Bottom > this.panel1.ClientRectangle.Bottom)
                {
                    point2.Y = this.panel1.ClientRectangle.Bottom - item1.Height;
                }
                if (point2.Y < 0)
                {
                    point2.Y = 0;
                }
                this.ScrollX = this.scrollX + (item1.X - point2.X);
                this.ScrollY = this.scrollY + (item1.Y - point2.Y);
            }
        }

        public event System.EventHandler SelectedFilterChanged;

        protected virtual void OnSelectedFilterChanged(EventArgs e)
        {
            if (this.SelectedFilterChanged != null)
            {
                this.SelectedFilterChanged(this, e);
            }
        }

        private void OnGroupBoxFilterChanged(object sender, EventArgs e)
        {
            this.OnChanged(e);
        }

        public event System.EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            if (this.Changed != null)
            {
                this.Changed(this, e);
            }
        }

        private void OnGroupBoxResize(object sender, EventArgs e)
        {
            this.UpdateScrollBars();
        }

        protected override void OnClientResize()
        {
            base.OnClientResize();
            if (this.panel1 != null)
            {
                this.panel1.Bounds = this.ClientRectangle;
            }
            this.UpdateScrollBars();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.PaintBackground(e.Graphics, this.ClientRectangle, null, this.GetBackgroundColor());
        }

        /// <summary>
        /// The group box size plus 2 pixels on each side horizontally and 4 vertically, moved to
        /// the origin: a 300 by 100 group box gives 304 by 108.
        /// </summary>
        private Rectangle ContentBounds
        {
            get
            {
                if (this.groupBox == null)
                {
                    return Rectangle.Empty;
                }
                Rectangle rectangle1 = this.groupBox.Bounds;
                rectangle1.Inflate(2, 4);
                rectangle1.Offset(-rectangle1.Left, -rectangle1.Top);
                return rectangle1;
            }
        }

        private void UpdateScrollBars()
        {
            if (this.groupBox == null)
            {
                return;
            }
            Rectangle rectangle1 = this.ContentBounds;
            Rectangle rectangle2 = this.ClientRectangle;
            // Content larger than the client gets a bar with range 0 to the content size, a page
            // equal to the client size, and the current offset. Otherwise the offset is reset to 0
            // before the bar is hidden, so no scroll remains while the bar is gone.
            if (rectangle1.Width > rectangle2.Width)
            {
                this.ShowHorizontalScrollBar(true);
                this.SetHorizontalScrollRange(0, this.ContentBounds.Width, this.ClientRectangle.Width, this.scrollX);
            }
            else
            {
                this.ScrollX = 0;
                this.ShowHorizontalScrollBar(false);
            }
            if (rectangle1.Height > rectangle2.Height)
            {
                this.ShowVerticalScrollBar(true);
                this.SetVerticalScrollRange(0, this.ContentBounds.Height, this.ClientRectangle.Height, this.scrollY);
            }
            else
            {
                this.ScrollY = 0;
                this.ShowVerticalScrollBar(false);
            }
        }

        private int ScrollX
        {
            get
            {
                return this.scrollX;
            }
            set
            {
                // Negative values clamp to 0. The field is then read back from the bar so it holds
                // whatever value the bar accepted. The group box then moves left by that amount
                // from its 2-pixel margin, and ScrollY does the same vertically with 4.
                if (value < 0)
                {
                    value = 0;
                }
                this.HorizontalScrollingBar.Value = value;
                this.scrollX = this.HorizontalScrollingBar.Value;
                this.groupBox.Left = -(this.scrollX - 2);
            }
        }

        private int ScrollY
        {
            get
            {
                return this.scrollY;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                this.VerticalScrollingBar.Value = value;
                this.scrollY = this.VerticalScrollingBar.Value;
                this.groupBox.Top = -(this.scrollY - 4);
            }
        }

        /// <summary>
        /// Scroll codes 7 and 8 resync the horizontal offset from the bar, and codes 0 and 1 resync
        /// the vertical one; any other code is ignored.
        /// </summary>
        protected override void OnScrollBarScroll(int scrollCode)
        {
            int num1 = scrollCode;
            switch (num1)
            {
                case 7:
                case 8:
                    this.ScrollX = this.HorizontalScrollingBar.Value;
                    return;
                case 0:
                case 1:
                    this.ScrollY = this.VerticalScrollingBar.Value;
                    return;
            }
        }

        public TimeLineFilterCondition FilterCondition
        {
            get
            {
                return this.groupBox.FilterCondition;
            }
            set
            {
                this.groupBox.FilterCondition = value;
            }
        }

        public TimeLine TimeLineControl
        {
            get
            {
                return this.groupBox.TimeLineControl;
            }
            set
            {
                this.groupBox.TimeLineControl = value;
            }
        }

        public TimeLineFilterCondition SelectedCondition
        {
            get
            {
                return this.groupBox.SelectedCondition;
            }
            set
            {
                this.groupBox.SelectedCondition = value;
                // After selecting, the nested group box that shows the condition is looked up and
                // scrolled into view; nothing scrolls when no group box shows it.
                GroupBoxBase base1 = this.groupBox.FindGroupBox(value);
                if (base1 != null)
                {
                    this.EnsureControlVisible(base1);
                }
            }
        }
    }
}
