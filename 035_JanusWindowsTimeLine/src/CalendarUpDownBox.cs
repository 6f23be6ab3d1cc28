using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.TimeLine
{
	class CalendarUpDownBox : Control
	{
		#region Fields
		protected Timer dragTimer;
		private IntPtr previousWindow;
		internal Calendar calendarOwner;

		public bool useCompatibleTextRendering;

		public DateTime max = DateTime.MaxValue.AddMonths(-1);
        public DateTime min = DateTime.MinValue.AddMonths( 1);

		private int iDragOff;
		protected int headerSize;

		internal bool isDrop;
		internal Color borderColor;
		internal TimeLineFormatStyle formatStyle;

		private object oSelectedDate;

		private DateTime firstDate;
		#endregion

		#region Constructor
		internal CalendarUpDownBox(bool useCompatibleTextRendering)
		{
			this.useCompatibleTextRendering = useCompatibleTextRendering; 
			this.Init();
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		#endregion

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x80;
				return cp;
			}
		}

		#region Protected Functions
		private void Init()
		{
			dragTimer = new Timer();
			dragTimer.Interval = 150;
			dragTimer.Tick += new EventHandler(this.dateView_Tick);
			this.TabIndex = 0;
			this.Size = new Size(0, 0);
		}
		protected void dateView_Tick(object sender, EventArgs e)
		{
			this.CurrentTime = this.firstDate.AddMonths(iDragOff);
		}
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Rectangle cr = this.ClientRectangle;

			this.iDragOff = 0;
			if (cr.Contains(e.X, e.Y))
			{
				int heightItem = (e.Y - cr.Top);
				int day = heightItem / headerSize;
				this.Selection = this.firstDate.AddMonths(day);
			}
			else
			{
				this.Selection = System.DateTime.MinValue;
				try
				{
					if (e.Y < cr.Top)
					{
						this.iDragOff = -1;
						this.CurrentTime = this.firstDate.AddMonths(-1);
					}
					else
						if (e.Y > cr.Bottom)
					{
						this.iDragOff = 1;
						this.CurrentTime = this.firstDate.AddMonths(1);
					}
				}
				catch
				{
					this.iDragOff = 0;
					this.CurrentTime = this.firstDate;
				}
			}
			this.dragTimer.Enabled = (this.iDragOff != 0);
		}
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			UnDrop(false);
		}
		#endregion

		#region Internal Functions
		internal virtual void UnDrop(bool cancel)
		{
			// Release our hold on the desktop window
			DesktopParent.DetachFromDesktop(this.Handle, this.previousWindow);
			dragTimer.Enabled = false;

			// Ensure that our capture is released
			TimeLineHelper.SetCapture(this, false);

			this.isDrop = false;

			// Calendar has been dropped, now redraw
			// the parent screen

			if (this.calendarOwner != null)
				this.calendarOwner.Callback(this.Selection);
		}
		internal virtual void Drop(Point pt,
							 Size szHeader,
							 DateTime month)
		{
			// Flag us as beeing dropped
			this.isDrop = true;

			// Update our item height
			headerSize = szHeader.Height;

			// Leave 2 headers above and below our row for selection
			pt.Y = pt.Y - (headerSize * 3) - 1;

			// Change the height to slim down our form
			szHeader.Height = (szHeader.Height * 7) + 2;

			// Size ourself
			this.Size = szHeader;

			// Store the selected month
			this.CurrentTime =
				month.AddMonths(-3);

			// Lock the desktop window as our active window 
			// so that our control will work correctly
			previousWindow = DesktopParent.AttachToDesktop(this.Handle,
													  IntPtr.Zero);

			// Move the form to the correct position
			this.Location = pt;

			// Make us visible
			Visible = true;

			// Set our capture so that we hold the mouse 
			// close to us at all times
			TimeLineHelper.SetCapture(this, true);
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
            TextDrawer painter
                = new TextDrawer(!this.useCompatibleTextRendering);

            painter.Alignment = StringAlignment.Center;
            painter.LineAlignment = StringAlignment.Center;

            // Initialize our brush & bounds
            Brush emptyBrush = new SolidBrush(this.BackColor);
            Rectangle rectBounds = this.ClientRectangle;

			int top = rectBounds.Top + 1;
			DateTime last = this.firstDate;
            Rectangle rectHeader;
            Brush hotBrush;

            // Loop and paint 7 header nodes for our date range
            for (int i = 0; i < 7; top += headerSize, last = last.AddMonths(1), ++i)
            {
                rectHeader =
					new Rectangle(rectBounds.Left, top,
									 rectBounds.Width, headerSize);

                // Draw the fill
                if (this.oSelectedDate != null &&
					last.Month == ((DateTime)this.oSelectedDate).Month &&
					last.Year == ((DateTime)this.oSelectedDate).Year)
				{
					hotBrush =
						this.formatStyle.
						GetBackBrush(rectHeader);
					if (hotBrush != null)
						e.Graphics.FillRectangle(hotBrush, rectHeader);

					painter.DrawString(e.Graphics,
								last.ToString("MMMM yyyy", Application.CurrentCulture),
								rectHeader,
								this.Font,
								this.formatStyle.
								GetForeBrush(SystemColors.HighlightText));
				}
				else
				{
					// Draw the blank background
					e.Graphics.FillRectangle(emptyBrush, rectHeader);

					// Draw the label text
					painter.DrawString(e.Graphics,
						last.ToString("MMMM yyyy", Application.CurrentCulture),
						rectHeader,
						this.Font,
						this.ForeColor);
				}
            }

            // Free the brushes
            painter.Dispose();
            emptyBrush.Dispose(); emptyBrush = null;

			// Draw our border
			Pen pen = new Pen(this.borderColor);
			TimeLineHelper.DrawBorder(e.Graphics, pen, this.ClientRectangle);
			pen.Dispose(); pen = null;

			// Flush our GDI+
			formatStyle.DisposeStyleCachedData();
		}
		internal Object Selection
		{
			get
			{
				return this.oSelectedDate;
			}
			set
			{
				if (value != null &&
					!(value is DateTime))
					throw new ArgumentException();

				if (this.oSelectedDate != value)
				{
					this.oSelectedDate = value;
					this.Invalidate();
					this.Update();
				}
			}
		}

		internal DateTime CurrentTime
		{
			get
			{
				return this.firstDate;
			}
			set
			{
				if (this.firstDate != value &&
					value.AddMonths(6) <= max &&
					value.AddMonths(3) >= min)
				{
					this.firstDate = value;
					this.Invalidate();
					this.Update();
				}
			}
		}
		#endregion
    }
}
