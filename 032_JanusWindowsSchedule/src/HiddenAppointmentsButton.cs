/*
 * Marks appointments that don't fit in the visible area. It draws either an up or down arrow
 * followed by three dots, or, while ShowingDescription is true, the day's short date centred in a
 * bordered box. When the mouse is released outside description mode, the stored schedule, day and
 * mode are passed to ShowHiddenAppointments. That method either switches the schedule to day view
 * on that date or scrolls the schedule to the date. Colours are picked once, in the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	internal class HiddenAppointmentsButton : Control
	{
		private Container components = null;

		#region Constructors

	    internal HiddenAppointmentsButton(Schedule schedule, DateTime date, int direction, HiddenAppointmentMode mode)
	    {
	        this.schedule = schedule;
	        this.day = date;
	        this.direction = direction;
            this.mode = mode;

			// Together these flags paint each frame in one buffered pass, so the arrow doesn't
			// flicker when redrawn.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();

			// Colors come from the schedule's colour scheme when one is set, otherwise from
			// the system tooltip colors.
			if (schedule.GetActiveColorScheme()!=null)
			{
				BackColor = schedule.GetActiveColorScheme().InfoColor;
				ForeColor = schedule.GetActiveColorScheme().ControlTextColor;
			}
			else
			{
				BackColor = SystemColors.Info;				
				ForeColor = SystemColors.ControlText;
			}
		}
		#endregion Constructors

		#region Generated Designer Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		#endregion Generated Designer Code

		#region Private Properties
		/// <summary>
		/// A value of 1 draws the arrow pointing up; any other value, including the default -1,
		/// draws it pointing down.
		/// </summary>
		private int direction = -1;
		public int Direction
		{
			set
			{
				// Repaints only on a real change, so setting the same value costs nothing.
				if (direction != value)
				{
					direction = value;
					this.Invalidate();
				}
			}
			get
			{
				return direction;
			}
		}
		#endregion Private Properties

		#region Overriden Methods
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// While the date is shown, releasing the mouse does nothing.
			if(!ShowingDescription)
				ShowHiddenAppointments(schedule, day, this.mode, ClientRectangle.Contains(e.X, e.Y));
		}

		// What a click on a mark of hidden appointments does (also on a week or month cell's Office 2007 arrow).
		internal static void ShowHiddenAppointments(Schedule schedule, DateTime day, HiddenAppointmentMode mode, bool inside)
		{
			if (mode == HiddenAppointmentMode.Day)
			{
				// In Day mode the view changes only if the release happened inside the button's
				// bounds, so a press dragged off the button is ignored. Other modes ignore this
				// flag and call EnsureVisible on the day.
				if (inside)
				{
					schedule.View = ScheduleView.DayView;
					schedule.Date = day;

					schedule.showingAppointment = true;

				}
			}
			else
			{
				schedule.EnsureVisible(day, null);
			}
		}

		bool showingDescription = false;
		public bool ShowingDescription
		{
			get
			{
				return showingDescription;
			}
			set
			{
				showingDescription = value;
			}
		}        

		protected override void OnPaint(PaintEventArgs e)
		{
            Brush background = new SolidBrush(base.BackColor);

			if (!showingDescription)
			{                
				Brush brush = new SolidBrush(this.ForeColor);
				Point[] points = new Point[3];
				Rectangle client = ClientRectangle;
				int x0 = client.Left;
				int y0 = client.Top;
				Rectangle up;

				// For the up arrow, the base runs along y0+6 from x0+1 to x0+10 and the apex is at
				// (x0+5, y0+1). For the down arrow, the base is at y0+2 and the apex at y0+6.
				if (direction == 1)
				{
					points[0] = new Point(x0 + 1, y0 + 6);
					points[1] = new Point(x0 + 10, y0 + 6);
					points[2] = new Point(x0 + 5, y0 + 1);

					up = new Rectangle(x0 + 10, y0 + 4, 2, 2);
				}
				else
				{
					points[0] = new Point(x0 + 2, y0 + 2);
					points[1] = new Point(x0 + 9, y0 + 2);
					points[2] = new Point(x0 + 5, y0 + 6);

					up = new Rectangle(x0 + 10, y0 + 2, 2, 2);
				}

                // The background fill is a fixed 19×7 pixels from the client origin, whatever the
                // control's size.
                e.Graphics.FillRectangle(background, x0, y0, 19, 7);

				using (Pen pen = new Pen(brush))
				{
					e.Graphics.DrawRectangle(pen, x0, y0, ClientRectangle.Right - 1, ClientRectangle.Height - 1);
				}

				e.Graphics.FillPolygon(brush, points);

				// The three 2×2 dots are spaced 3 pixels apart, at x0+10, x0+13 and x0+16, so the
				// last one ends at x0+18, inside the 19-pixel fill.
				Rectangle point1 = new Rectangle(up.X, up.Y, 2, 2);
				e.Graphics.FillRectangle(brush, point1);

				point1.X += 3;
				e.Graphics.FillRectangle(brush, point1);

				point1.X += 3;
				e.Graphics.FillRectangle(brush, point1);

				brush.Dispose();
			}
			else
			{
				e.Graphics.FillRectangle(background, ClientRectangle);
				using (Pen pen = new Pen(this.ForeColor))
				{
					e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
				}

				// The helper is given the negation of UseCompatibleTextRendering. The date is
				// centred both ways and ends in an ellipsis when it doesn't fit.
				TextDrawingHelper workspace = new TextDrawingHelper(!schedule.UseCompatibleTextRendering);
				workspace.SetAlignment(StringAlignment.Center);
				workspace.SetLineAlignment(StringAlignment.Center);
                workspace.SetTrimming(StringTrimming.EllipsisCharacter);

                workspace.DrawString(e.Graphics, day.ToShortDateString(), ClientRectangle, Font, this.ForeColor);
			}
            background.Dispose();
		}
		#endregion Overriden Methods

	    #region Prechanged fields declarations
		internal DateTime day;
        internal HiddenAppointmentMode mode;
        internal Schedule schedule;
		#endregion Prechanged fields declarations
	}
}
