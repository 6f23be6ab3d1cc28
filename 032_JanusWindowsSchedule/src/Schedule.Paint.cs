/*
 * The schedule's own painting and the events that start its layout. The layout runs when the
 * control is created and whenever its client area changes; a paint draws the background, the day
 * view's slots and time ruler or the month and week cells, the header cells, the appointments
 * and the outline of a dragged one. The mouse goes to the appointment under it, or to the one
 * pressed while the button is down; the all-day area hands its mouse events on to the schedule.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.RedrawControls();
		}

		protected override void OnClientResize()
		{
			base.OnClientResize();
			this.RedrawControls();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			// The appointments changed since the last layout: the view is laid out again first.
			if (this.appointmentLayoutPending && this.shownDays != null)
				this.UpdateUI(g);
			this.PaintBackground(g, this.ClientRectangle, this.ClientRectangle, this.BackgroundImage, e.ClipRectangle);
			if (this.shownDays == null)
			{
				return;
			}
			if (this.previousView == ScheduleView.DayView || this.previousView == ScheduleView.WorkWeek)
			{
				this.PaintDaySlots(g, e.ClipRectangle);
			}
			else
			{
				this.PaintCells(g, e.ClipRectangle);
			}
			if (this.headerCells != null)
			{
				foreach (StorageInfo header in this.headerCells)
				{
					if (header.storeBounds.IntersectsWith(e.ClipRectangle))
					{
						this.PaintHeaderCell(g, header, header.getHot(), header.storeBounds, true);
					}
				}
			}
			foreach (AppointmentDrawer drawer in this.drawers)
			{
				if (drawer.Visible && !drawer.Bounds.IsEmpty && drawer.Bounds.IntersectsWith(e.ClipRectangle))
				{
					DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, this, OwnerDrawnArea.Appointments, drawer.Bounds, drawer.Appointment);
					this.RaiseDrawScheduleArea(drawArgs);
					if (!drawArgs.Handled)
					{
						drawer.Draw(g);
					}
				}
			}
			// Office 2007 marks a week or month cell that hides appointments with an arrow at its bottom right.
			if (this.previousView != ScheduleView.DayView && this.previousView != ScheduleView.WorkWeek)
			{
				foreach (ScheduleDay cell in this.shownDays)
				{
					if (cell.DatesHeaderScrollDown != null)
						this.GetOffice2007Colors().PaintExpandArrow(g, cell.DatesHeaderScrollDown.storeBounds, 1, cell.DatesHeaderScrollDown.getHot());
				}
			}
			if (this.dragImage != null && (this.allDayArea == null || !this.allDayArea.Bounds.Contains(this.dragImage.location)))
			{
				this.dragImage.Draw(g);
			}
		}

		/// <summary>
		/// Fills each slot of the day columns in its hour style (working or not, alternating as
		/// HourEvenOdd says) with a line under it, and writes the hours in the time ruler left of dayColumnsLeft.
		/// </summary>
		private void PaintDaySlots(Graphics g, Rectangle clip)
		{
			int slotsPerHour = (int)this.interval;
			foreach (ScheduleDay day in this.shownDays)
			{
				foreach (AppointmentView slot in day.Slots)
				{
					if (!slot.rect.IntersectsWith(clip))
					{
						continue;
					}
					StorageInfo row = new StorageInfo(slot.rect, slot.GetIntervalStartTime());
					row.setWorkingTime(slot.GetIsWorkingTime());
					ScheduleFormatStyle style = this.GetRowStyle(row, this.HourBackgroundStyle, this.AlternatingHourBackgroundStyle,
						this.WorkingHourBackgroundStyle, this.AlternatingWorkingHourBackgroundStyle);
					Brush brush = style.GetBackBrush(slot.rect);
					if (brush != null)
					{
						g.FillRectangle(brush, slot.rect);
					}
					style.DisposeResources();
					Pen pen = slot.GetViewMinute() % slotsPerHour == slotsPerHour - 1 ? SystemPens.ControlDark : SystemPens.ControlLight;
					g.DrawLine(pen, slot.rect.Left, slot.rect.Bottom - 1, slot.rect.Right - 1, slot.rect.Bottom - 1);
				}
			}
			if (this.shownDays.Count == 0)
			{
				return;
			}
			int rulerRight = this.dayColumnsLeft - this.columnGap;
			foreach (AppointmentView slot in this.shownDays.GetDay(0).Slots)
			{
				if (slot.GetViewMinute() % slotsPerHour != 0 || slot.rect.Bottom <= this.allDayAreaHeight)
				{
					continue;
				}
				Rectangle hour = new Rectangle(this.ClientRectangle.Left, slot.rect.Top, rulerRight - this.ClientRectangle.Left, slot.rect.Height);
				if (!hour.IntersectsWith(clip))
				{
					continue;
				}
				g.DrawLine(SystemPens.ControlDark, hour.Left + 4, hour.Top, hour.Right - 4, hour.Top);
				// The hours as the print document writes its times: the culture's short time, or HH:mm.
				DateTime start = slot.GetIntervalStartTime();
				string text = this.TimeFormat == TimeFormat.TwelveHours ? start.ToShortTimeString() : start.ToString("HH:mm");
				TextRenderer.DrawText(g, text, this.DayFont, hour, this._ControlTextColor,
					TextFormatFlags.Right | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
			}
		}

		/// <summary>
		/// Fills the month and week cells in the month days' style (the alternating one for days
		/// outside the range), frames them and writes each cell's text at its top.
		/// </summary>
		private void PaintCells(Graphics g, Rectangle clip)
		{
			foreach (ScheduleDay cell in this.shownDays)
			{
				if (!cell.Bounds.IntersectsWith(clip))
				{
					continue;
				}
				ScheduleFormatStyle style = new ScheduleFormatStyle(cell.InRange ? this.MonthDaysFormatStyle : this.AlternatingMonthDaysFormatStyle);
				Brush brush = style.GetBackBrush(cell.Bounds);
				if (brush != null)
				{
					g.FillRectangle(brush, cell.Bounds);
				}
				style.DisposeResources();
				g.DrawRectangle(SystemPens.ControlDark, cell.Bounds.X, cell.Bounds.Y, cell.Bounds.Width - 1, cell.Bounds.Height - 1);
				Rectangle textBounds = new Rectangle(cell.Bounds.X + 2, cell.Bounds.Y + 1, cell.Bounds.Width - 4, this.MonthFont.Height + 2);
				TextRenderer.DrawText(g, cell.Text, this.MonthFont, textBounds, this._ControlTextColor,
					TextFormatFlags.Right | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is AllDayAreaControl)
			{
				e.Control.MouseDown += new MouseEventHandler(this.Schedule_MouseDown);
				e.Control.MouseMove += new MouseEventHandler(this.Schedule_MouseMove);
				e.Control.MouseUp += new MouseEventHandler(this.Schedule_MouseUp);
				e.Control.DoubleClick += new EventHandler(this.Schedule_DoubleClick);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.pressedDrawer = null;
			// A click on a cell's Office 2007 arrow does what the mark of hidden appointments (HiddenAppointmentsButton) does.
			if (this.shownDays != null && this.previousView != ScheduleView.DayView && this.previousView != ScheduleView.WorkWeek)
			{
				foreach (ScheduleDay cell in this.shownDays)
				{
					if (cell.DatesHeaderScrollDown != null && cell.DatesHeaderScrollDown.storeBounds.Contains(e.Location))
					{
						HiddenAppointmentsButton.ShowHiddenAppointments(this, cell.Date, this.hiddenAppointmentMode, true);
						return;
					}
				}
			}
			AppointmentDrawer drawer = this.DrawerAt(e.Location);
			this.clickedSlot = drawer == null ? this.SlotAt(e.Location) : null;
			if (drawer != null)
			{
				drawer.OnMouseDown(e);
			}
			else
			{
				// A click where no appointment lies drops the in-place edit that a click on an
				// appointment left pending.
				foreach (AppointmentDrawer pending in this.drawers)
					pending.Stop();
				if (this.textEditor != null)
					this.EndEdit();
			}
		}

		// The day view slot last clicked where no appointment lies: a character typed there adds an appointment.
		private AppointmentView clickedSlot;

		private AppointmentView SlotAt(Point point)
		{
			if (this.shownDays == null || (this.previousView != ScheduleView.DayView && this.previousView != ScheduleView.WorkWeek))
				return null;
			foreach (ScheduleDay day in this.shownDays)
			{
				foreach (AppointmentView slot in day.Slots)
				{
					if (slot.rect.Contains(point))
						return slot;
				}
			}
			return null;
		}

		/// <summary>
		/// A character typed into the clicked empty slot adds a one-slot appointment there (for the
		/// owner the view shows: the slot's, or CurrentOwner), unless an AddingAppointment handler
		/// cancels, and edits its text in place starting with that character.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			AppointmentView slot = this.clickedSlot;
			if (e.Handled || slot == null || this.textEditor != null || char.IsControl(e.KeyChar))
				return;
			this.clickedSlot = null;
			DateTime start = slot.GetIntervalStartTime();
			ScheduleAppointment appointment = this.CreateAppointment(start, start.AddMinutes(this.MinuteInterval), "");
			ScheduleAppointmentOwner owner = this.IsOwnerView() ? slot.GetDay().Owner : this.CurrentOwner;
			if (owner != null)
				appointment.Owner = owner.Value;
			this.Appointments.Add(appointment);
			if (appointment.owningCollection == null)
				return;
			this.RedrawControls();
			AppointmentDrawer drawer = this.FindDrawer(appointment);
			if (drawer == null)
				return;
			drawer.IsNewAppointment = true;
			drawer.BeginEdit();
			if (this.textEditor != null)
			{
				this.textEditor.textBox.Text = e.KeyChar.ToString();
				this.textEditor.textBox.SelectionStart = 1;
			}
			e.Handled = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			AppointmentDrawer drawer = e.Button != MouseButtons.None ? this.pressedDrawer : this.DrawerAt(e.Location);
			// While the schedule drags its own appointment (ownDragRunning), no hover changes the drag type.
			if (drawer != null && !this.ownDragRunning)
			{
				drawer.OnMouseMove(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.pressedDrawer != null)
			{
				this.pressedDrawer.OnMouseUp(e);
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (this.pressedDrawer != null)
			{
				this.pressedDrawer.OnDoubleClick(e);
			}
		}

		/// <summary>
		/// The shown appointment at a point of the client area: an all-day one, or one of the day
		/// columns and month cells.
		/// </summary>
		private AppointmentDrawer DrawerAt(Point point)
		{
			foreach (AppointmentDrawer drawer in this.allDayDrawers)
			{
				if (drawer.Visible && drawer.Bounds.Contains(point))
				{
					return drawer;
				}
			}
			foreach (AppointmentDrawer drawer in this.drawers)
			{
				if (drawer.Visible && drawer.Bounds.Contains(point))
				{
					return drawer;
				}
			}
			return null;
		}

		/// <summary>
		/// The user's vertical scroll moves the day views to the slot at its value, and the month and
		/// week views by the weeks it moved from the middle.
		/// </summary>
		protected internal override void OnVerticalScroll(ScrollEventType eventType)
		{
			base.OnVerticalScroll(eventType);
			if (this.shownDays == null || this.shownDays.Count == 0 || !this.Created)
			{
				return;
			}
			int value = this.VertScrollBar.Value;
			if (this.previousView == ScheduleView.DayView || this.previousView == ScheduleView.WorkWeek)
			{
				int minute = value + this.GetPageScrollMinimumAmt();
				AppointmentView slot = this.shownDays.GetDay(0).Slots.GetRelative(minute);
				if (slot == null || (this.topSlot != null && this.topSlot.GetViewMinute() == minute))
				{
					return;
				}
				this.topSlot = slot;
				this.topSlotIndex = minute;
			}
			else
			{
				// A line moves a week and a page the shown weeks; the thumb moves by its distance
				// from the middle.
				int weeks;
				switch (eventType)
				{
					case ScrollEventType.SmallIncrement: weeks = 1; break;
					case ScrollEventType.SmallDecrement: weeks = -1; break;
					case ScrollEventType.LargeIncrement: weeks = this.monthWeeks; break;
					case ScrollEventType.LargeDecrement: weeks = -this.monthWeeks; break;
					case ScrollEventType.ThumbPosition: weeks = value - this.weekScrollPosition; break;
					default: return;
				}
				if (weeks == 0)
				{
					return;
				}
				this.layoutDate = this.layoutDate.AddDays(7 * weeks);
			}
			this.RedrawControls();
			this.Invalidate();
		}
	}
}
