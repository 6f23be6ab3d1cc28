/*
 * Shows a popup list of seven consecutive months, each in a row itemHeight pixels tall, and lets
 * the user pick one by dragging. ShowPopup sizes and places the control, sets the first month to
 * three months before the given date, and saves a parent handle. Moving the mouse over the list
 * sets SelectedMonth. Moving above or below the list scrolls by one month and starts a 150 ms
 * timer that keeps scrolling in that direction. Releasing the mouse calls ClosePopup, which stops
 * scrolling, restores the saved handle and passes SelectedMonth, possibly null, to owner.
 */
using Janus.Windows.GridEX.Internal;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class MonthPickerPopup : Control
	{
		private Timer scrollTimer;

		internal JNSX owner;

		private int scrollDirection;

		protected int itemHeight;

		internal Color selectedBackColor;

		internal Color selectedForeColor;

		private object selectedMonth;

		private DateTime firstMonth;

		private IntPtr previousParent;

		public MonthPickerPopup()
		{
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			this.InitializeTimer();
		}

		private void InitializeTimer()
		{
			this.scrollTimer = new Timer();
			this.scrollTimer.Interval = 150;
			this.scrollTimer.Tick += this.OnScrollTimerTick;
		}

		protected void OnScrollTimerTick(object sender, EventArgs e)
		{
			// Each tick moves the shown months by scrollDirection, which is -1 or 1 while the
			// timer runs; the FirstMonth setter repaints.
			this.FirstMonth = this.firstMonth.AddMonths(this.scrollDirection);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Rectangle clientRectangle = base.ClientRectangle;
			this.scrollDirection = 0;
			if (clientRectangle.Contains(e.X, e.Y))
			{
				int num = e.Y - clientRectangle.Top;
				// For example, with itemHeight 20, a pointer 45 pixels below the top selects the
				// month two after firstMonth.
				int months = num / this.itemHeight;
				this.SelectedMonth = this.firstMonth.AddMonths(months);
			}
			else
			{
				this.SelectedMonth = null;
				if (e.Y < clientRectangle.Top)
				{
					this.FirstMonth = this.firstMonth.AddMonths(-1);
					this.scrollDirection = -1;
				}
				else if (e.Y > clientRectangle.Bottom)
				{
					this.FirstMonth = this.firstMonth.AddMonths(1);
					this.scrollDirection = 1;
				}
			}
			// The timer runs only while the pointer is above or below the list, so moving back
			// over it stops the auto-scroll.
			this.scrollTimer.Enabled = !(this.scrollDirection == 0);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.ClosePopup(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags = (StringFormatFlags.NoClip | StringFormatFlags.NoWrap);
			Brush brush = new SolidBrush(this.ForeColor);
			Brush brush2 = new SolidBrush(this.BackColor);
			Rectangle clientRectangle = base.ClientRectangle;
			int i = clientRectangle.Top;
			DateTime dateTime = this.firstMonth;
			for (int j = 0; j < 7; j++)
			{
				Rectangle rect = new Rectangle(clientRectangle.Left, i, clientRectangle.Width, this.itemHeight);
				// The selected row is matched by month and year only, so any DateTime in that
				// month highlights it.
				if (this.selectedMonth != null && dateTime.Month == ((DateTime)this.selectedMonth).Month && dateTime.Year == ((DateTime)this.selectedMonth).Year)
				{
					Brush brush3 = new SolidBrush(this.selectedBackColor);
					e.Graphics.FillRectangle(brush3, rect);
					brush3.Dispose();
					brush3 = new SolidBrush(this.selectedForeColor);
					e.Graphics.DrawString(dateTime.ToString(global::b.a("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ"), Application.CurrentCulture), base.Font, brush3, rect, stringFormat);
					brush3.Dispose();
				}
				else
				{
					e.Graphics.FillRectangle(brush2, rect);
					e.Graphics.DrawString(dateTime.ToString(global::b.a("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ"), Application.CurrentCulture), base.Font, brush, rect, stringFormat);
				}
				i += this.itemHeight;
				dateTime = dateTime.AddMonths(1);
			}
			brush.Dispose();
			brush = null;
			brush2.Dispose();
			brush2 = null;
			stringFormat.Dispose();
			JNSBA.a(e.Graphics, SystemPens.WindowFrame, base.ClientRectangle);
		}

		internal object SelectedMonth
		{
			get
			{
				return this.selectedMonth;
			}
			set
			{
				if (value != null && !(value is DateTime))
				{
					throw new ArgumentException();
				}
				// This compares references of boxed values, so assigning an equal DateTime in a
				// new box still counts as a change and repaints.
				if (this.selectedMonth != value)
				{
					this.selectedMonth = value;
					this.InvalidateAll();
					// Update paints the invalidated area at once, so the highlight follows the
					// mouse during a drag.
					base.Update();
				}
			}
		}

		private void InvalidateAll()
		{
			Region region = new Region(base.ClientRectangle);
			base.Invalidate(region);
			region.Dispose();
		}

		internal DateTime FirstMonth
		{
			get
			{
				return this.firstMonth;
			}
			set
			{
				if (this.firstMonth != value)
				{
					this.firstMonth = value;
					this.InvalidateAll();
					base.Update();
				}
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Adds an extended window style bit on top of the base parameters.
				createParams.ExStyle |= 128;
				return createParams;
			}
		}

		internal void ShowPopup(Point pt, Size sz, DateTime d)
		{
			this.itemHeight = sz.Height;
			// For example, with sz.Height 20 the popup moves up 61 pixels and becomes 142 high.
			// That is seven rows plus two border pixels, with d's month in the fourth row at the
			// original point.
			pt.Y -= this.itemHeight * 3 + 1;
			sz.Height = sz.Height * 7 + 2;
			base.Size = sz;
			this.FirstMonth = d.AddMonths(-3);
			// The handle returned here is kept so ClosePopup can pass it back.
			this.previousParent = JNSDJ.cif(base.Handle, IntPtr.Zero);
			base.Location = pt;
			JNSDJ.a(base.Handle, new IntPtr(-1), 0, 0, 0, 0, 67);
			JNSBA.a(this, true);
		}

		internal void ClosePopup(bool cancel)
		{
			// Scrolling is stopped before the result is handed on, so no later tick changes the
			// shown months.
			this.scrollTimer.Enabled = false;
			this.scrollDirection = 0;
			JNSDJ.cif(base.Handle, this.previousParent);
			this.previousParent = IntPtr.Zero;
			this.owner.a(this.SelectedMonth);
		}
	}
}
