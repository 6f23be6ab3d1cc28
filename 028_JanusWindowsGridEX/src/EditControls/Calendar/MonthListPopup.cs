/*
 * Draws seven consecutive months in a popup frame and lets the mouse pick one. Hovering selects
 * the month under the pointer, while moving above or below the list scrolls it by one month and
 * keeps scrolling on a 150 ms timer. Releasing the button closes the list and passes the
 * selection, or null, to owner.a. Drop must run first, because it sets lineHeight, creates the
 * frame and takes capture; HideDropDown later disposes that frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class MonthListPopup : Control
	{
		protected Timer timer;
		internal JNSU owner;
		private int scrollDirection;
		private bool hiding; //to prevent from double motion
		protected int lineHeight;
		internal bool dropped;
		private JNSAN frame;
		internal GridEXFormatStyle formatStyle;
		private object selectedDate;
		private DateTime firstMonth;

		public MonthListPopup()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);

			// Construct the timer.
			// If the user keeps the mouse outside the calendar rectangle
			// start scrolling.
			InitTimer();
		}

		private void InitTimer()
		{
			timer = new Timer();
			timer.Interval = 150;
			timer.Tick += new EventHandler(this.OnTimerTick);
		}

		protected void OnTimerTick(object e, EventArgs f)
		{
			// Each tick moves the first row by scrollDirection months, which OnMouseMove sets to
			// -1, 0 or 1.
			FirstMonth = firstMonth.AddMonths(scrollDirection);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Rectangle s = this.ClientRectangle;

			scrollDirection = 0;
			if (s.Contains(e.X, e.Y))
			{
				// The row index comes from the pointer's vertical offset. For example, lineHeight
				// 16 and an offset of 40 give row 2, so the third listed month is selected.
				int n = e.Y - s.Top;
				int ng = n / lineHeight;
				Date = firstMonth.AddMonths(ng);
			}
			else
			{
				// Mouse outside...
				Date = null;

				if (e.Y < s.Top)
				{
					FirstMonth = firstMonth.AddMonths(-1);
					scrollDirection = -1;
				}
				else if (e.Y > s.Bottom)
				{
					FirstMonth = firstMonth.AddMonths(1);
					scrollDirection = 1;
				}
			}

			// The timer runs only while the pointer is above or below the list; moving back
			// inside, or off to one side, stops the scrolling.
			timer.Enabled = (scrollDirection != 0);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			UnDrop(false);
		}

		internal virtual void UnDrop(bool cancel)
		{
			// hiding is true while HideDropDown tears down the frame, so an UnDrop arriving during
			// that returns at once.
			if (hiding)
				return;

			timer.Enabled = false;
			Capture = false;
			HideDropDown(cancel);
			dropped = false;

			if (owner != null)
				owner.a(selectedDate);
		}


		internal void HideDropDown(bool e)
		{
			if (!hiding)
			{
				hiding = true;

				frame.Hide();
				Hide();
				// The list is removed from the frame before the frame is disposed, so disposing
				// the frame does not also dispose this control.
				frame.Controls.Remove(this);
				frame.Dispose();
				frame = null;
				hiding = false;
			}
		}

		internal virtual void Drop(Point location, Size szHeader, DateTime month)
		{
			dropped = true;
			this.lineHeight = szHeader.Height;

			// The list opens three rows above location, so the passed month lands in the fourth of
			// seven rows, matching firstMonth being set three months earlier.
			location.Y = location.Y - (this.lineHeight * 3) - 1;

			// The height is seven rows plus 2 pixels; for example, lineHeight 16 gives 114.
			szHeader.Height = szHeader.Height * 7 + 2;
			this.Size = szHeader;

			this.firstMonth = month.AddMonths(-3);
			this.frame = new JNSAN();
			// The frame receives UnDrop as its callback.
			this.frame.xp = new JNSCI(this.UnDrop);
			this.frame.Controls.Add(this);

			Dock = DockStyle.Fill;
			Location = new Point(0, 0);

			frame.Location = location;
			frame.Size = new Size(Width, this.Height);

			Show();
			frame.TopMost = true;
			frame.Show();

			Visible = true;
			Capture = true;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle rect;
			Rectangle r;
			Brush foreBrush;
			Brush backBrush;

			DateTime date;
			int num2;
			int num1;


			StringFormat format1 = new StringFormat();
			format1.Alignment = StringAlignment.Center;
			format1.LineAlignment = StringAlignment.Center;
			format1.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;

			foreBrush = new SolidBrush(ForeColor);
			backBrush = new SolidBrush(BackColor);

			r = this.ClientRectangle;
			num1 = r.Top;


			date = this.firstMonth;

			for (num2 = 0; num2 < 7; num2++, num1 += lineHeight, date = date.AddMonths(1))
			{
				rect = new Rectangle(r.Left, num1, r.Width, this.lineHeight);

				if (selectedDate != null)
				{
					// The row for the selected month and year is drawn with formatStyle's brushes
					// instead of the plain colors. Each brush is disposed after use, and a null
					// brush skips that step.
					if (date.Month == ((DateTime)selectedDate).Month && date.Year == ((DateTime)selectedDate).Year)
					{
						Brush bk = formatStyle.a(rect);
						if (bk != null)
						{
							e.Graphics.FillRectangle(bk, rect);
							bk.Dispose();
						}

						Brush fr = formatStyle.a();
						if (fr != null)
						{
							e.Graphics.DrawString(date.ToString(b.a(""), Application.CurrentCulture), Font, fr, rect, format1);
							fr.Dispose();
						}
						this.formatStyle.bvf();
						continue;
					}
				}

				e.Graphics.FillRectangle(backBrush, rect);
				e.Graphics.DrawString(date.ToString(b.a(""), Application.CurrentCulture), Font, foreBrush, rect, format1);
			}


			foreBrush.Dispose();
			foreBrush = null;
			backBrush.Dispose();
			backBrush = null;

			Internal.JNSBB.a(e.Graphics, SystemPens.WindowFrame, ClientRectangle);
		}

		internal object Date
		{
			get
			{
				return selectedDate;
			}
			set
			{
				if (value != null && !(value is System.DateTime))
					throw new ArgumentException();

				// Boxed values are compared by reference here, so assigning an equal but newly
				// boxed DateTime still repaints.
				if (selectedDate != value) {
					selectedDate = value;
					InvalidateClient();
					Update();
				}
			}
		}

		private void InvalidateClient()
		{
			Region r = new Region(ClientRectangle);
			Invalidate(r);
		}

		internal System.DateTime FirstMonth
		{
			get
			{
				return firstMonth;
			}
			set
			{
				if (firstMonth != value)
				{
					firstMonth = value;
					InvalidateClient();
					Update();
				}
			}
		}
	}
}
