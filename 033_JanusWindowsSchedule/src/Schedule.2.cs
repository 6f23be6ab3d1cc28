using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Schema;
using Janus.Windows.Schedule.Design.UI;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Tab;
using Janus.Windows.Schedule.Design;


namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The main control of Janus Schedule control suite.
	/// </summary>
    public partial class Schedule : ScrollableBase, IFormatStyleOwner, JNSG, JNSH, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, Janus.Windows.Common.ITextBoxOwner, System.Configuration.IPersistComponentSettings
	{
		private void a(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day, JNSL dayColumn)
		{
			if (this.E())
			{
				this.b(slots, appointment, day, dayColumn);
				return;
			}
			int durationMinutes = (int)appointment.VisibleDuration(day).TotalMinutes;
			int startMinutes = (int)appointment.VisibleStartTime(day).TotalMinutes;
			int slotCount = (startMinutes % this.jj + durationMinutes) / this.jj;
			int top = this.jz;
			if (this.mj != null)
			{
				top = this.mj.Bottom;
			}
			if ((startMinutes % this.jj + durationMinutes) % this.jj != 0)
			{
				slotCount++;
			}
			if (slotCount == 0)
			{
				slotCount++;
			}
			int firstSlot = startMinutes / this.jj;
			if (firstSlot + slotCount > 1440)
			{
				slotCount = 1440 - firstSlot;
			}
			if (this.b(slots, appointment, day))
			{
				for (int slot = firstSlot; slot < firstSlot + slotCount; slot++)
				{
					slots[slot] = appointment;
				}
				appointment.apz = this.jx.IndexOf(slots);
				appointment.BoundsTop = firstSlot * this.lj + top - this.aip.c() * this.lj;
				appointment.BoundsHeight = slotCount * this.lj;
				this.a(appointment, day, firstSlot, slotCount, dayColumn, true);
				return;
			}
			int rowIndex = this.jx.IndexOf(slots);
			if (rowIndex == this.jx.Count - 1)
			{
				ScheduleAppointment[] nextRow = new ScheduleAppointment[slots.Length];
				this.jx.Add(nextRow);
				this.a(nextRow, appointment, day, dayColumn);
				return;
			}
			this.a((ScheduleAppointment[])this.jx[rowIndex + 1], appointment, day, dayColumn);
		}

		private void b(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day, JNSL dayColumn)
		{
			int durationMinutes = (int)appointment.VisibleDuration(day).TotalMinutes;
			int startMinutes = (int)appointment.VisibleStartTime(day).TotalMinutes;
			int length = Math.Max(durationMinutes, this.jj);
			int top = this.jz;
			if (this.mj != null)
			{
				top = this.mj.Bottom;
			}
			top--;
			if (length == 0)
			{
				length++;
			}
			bool fitsInDay = true;
			int firstMinute = startMinutes;
			if (firstMinute + this.jj > slots.Length)
			{
				firstMinute = slots.Length - this.jj;
				fitsInDay = false;
			}
			if (firstMinute + length > 1440)
			{
				length = 1440 - firstMinute;
			}
			if (this.a(slots, appointment, day))
			{
				for (int minute = firstMinute; minute < firstMinute + length; minute++)
				{
					slots[minute] = appointment;
				}
				appointment.apz = this.jx.IndexOf(slots);
				appointment.BoundsTop = (int)((double)firstMinute / (double)this.jj * (double)this.lj + (double)top - this.aip.c() * (double)this.lj);
				int visibleMinutes = Math.Max(durationMinutes, MinuteInterval);
				appointment.BoundsHeight = (int)Math.Round((double)visibleMinutes / (double)MinuteInterval * (double)this.lj);
				this.a(appointment, day, firstMinute, length, dayColumn, fitsInDay);
				return;
			}
			int rowIndex = this.jx.IndexOf(slots);
			if (rowIndex == this.jx.Count - 1)
			{
				ScheduleAppointment[] nextRow = new ScheduleAppointment[slots.Length];
				this.jx.Add(nextRow);
				this.b(nextRow, appointment, day, dayColumn);
				return;
			}
			this.b((ScheduleAppointment[])this.jx[rowIndex + 1], appointment, day, dayColumn);
		}

		internal void n()
		{
			if (this.ju != ScheduleView.DayView)
			{
				ArrayList appointments = this.kd;
				IComparer comparer = new JNSC();
				appointments.Sort(comparer);
				return;
			}
			foreach (PRIREREL ownerGroup in this.akr)
			{
				ArrayList appointments = ownerGroup.a();
				IComparer comparer = new JNSA();
				appointments.Sort(comparer);
			}
		}

		private void o()
		{
			try
			{
				if (!base.Created)
				{
					return;
				}
				int slotCount = (int)this.interval * 24;
				if (this.E())
				{
					slotCount = 1440;
				}
				bool hasHiddenBelow = false;
				bool hasHiddenAbove = false;
				if (this.jy)
				{
					this.ah();
					this.jy = false;
				}
				else
				{
					this.n();
				}
				try
				{
					foreach (JNSB resetItem in this.ot)
					{
						resetItem.bq = Rectangle.Empty;
						resetItem.bcv();
					}
				}
				catch
				{
				}
				Rectangle bounds = this.ClientRectangle;
				bounds.Y += this.jz;
				bounds.Height -= this.jz;
				foreach (JNSL dayColumn in this.mn)
				{
					dayColumn.a(false);
					dayColumn.b(false);
					this.jx = new ArrayList();
					this.appointmentArray = new ScheduleAppointment[slotCount];
					this.jx.Add(this.appointmentArray);
					ArrayList appointments;
					if (this.aq())
					{
						appointments = this.akr.a(dayColumn.a(), dayColumn.a()).a();
					}
					else if (this.CurrentOwner == null)
					{
						appointments = this.akr.a(dayColumn.a()).a();
					}
					else
					{
						appointments = this.akr.a(dayColumn.a(), this.CurrentOwner).a();
					}
					this.kd = appointments;
					foreach (ScheduleAppointment appointment in appointments)
					{
						if (!this.ld || appointment.DurationInHours < 24)
						{
							if (appointment.StartTime.Date <= dayColumn.a())
							{
								this.a(this.appointmentArray, appointment, dayColumn.a(), dayColumn);
							}
						}
					}
					foreach (JNSB item in this.ot)
					{
						if (!(item.bz != dayColumn.a()) && item.a() == dayColumn.a())
						{
							ScheduleAppointment itemAppointment = item.a();
							int left = 0;
							int width = 0;
							int lastRow = itemAppointment.apz;
							for (int row = itemAppointment.apz + 1; row < this.jx.Count; row++)
							{
								if (!this.b((ScheduleAppointment[])this.jx[row], itemAppointment, dayColumn.a()))
								{
									break;
								}
								lastRow = row;
							}
							width = dayColumn.kj.Width + this.hg;
							left = dayColumn.kj.Left - this.hg;
							if (this.E())
							{
								width -= 11;
								left++;
							}
							int rowWidth = width / this.jx.Count;
							if (rowWidth < 10)
							{
								if (lastRow > width / 10)
								{
									lastRow = width / 10;
								}
								rowWidth = 10;
							}
							width = rowWidth * (lastRow - itemAppointment.apz + 1) - this.hg;
							left += rowWidth * itemAppointment.apz;
							Rectangle itemBounds = new Rectangle(left, itemAppointment.BoundsTop, width, itemAppointment.BoundsHeight);
							if (itemAppointment.BoundsTop < this.jz + this.ClientRectangle.Top)
							{
								item.q = false;
							}
							else
							{
								item.q = true;
							}
							itemBounds = Rectangle.Intersect(bounds, itemBounds);
							if (itemBounds.Right > dayColumn.kj.Right - this.hg)
							{
								itemBounds.Width = Math.Max(0, dayColumn.kj.Right - itemBounds.X - this.hg);
							}
							if (itemBounds.Height > 0 && itemBounds.Width > 0)
							{
								item.bq = itemBounds;
								if (this.lw != null && this.lw.rh == item.a())
								{
									using (Graphics graphics = base.CreateGraphics())
									{
										item.a(graphics, this.lw);
									}
								}
							}
							else
							{
								item.bq = Rectangle.Empty;
							}
							if (width > 0 && itemAppointment.BoundsHeight > 0)
							{
								if (itemAppointment.BoundsTop + 2 >= this.i())
								{
									dayColumn.b(true);
									hasHiddenBelow = true;
								}
								else if (itemAppointment.BoundsTop + itemAppointment.BoundsHeight <= this.jz + 5 + this.ClientRectangle.Top)
								{
									dayColumn.a(true);
									hasHiddenAbove = true;
								}
							}
							dayColumn.a(this.jx.Count);
						}
					}
				}
				if (!this.E())
				{
					if (hasHiddenAbove)
					{
						this.a(this.dates[0], 1, new Rectangle(this.ml - 24, this.jz + 2, 20, 8), HiddenAppointmentMode.Manual);
					}
					if (hasHiddenBelow)
					{
						this.a(this.dates[0], -1, new Rectangle(this.ml - 24, this.i() - 9, 20, 8), HiddenAppointmentMode.Manual);
					}
				}
				else
				{
					foreach (JNSL column in this.mn)
					{
						if (column.a())
						{
							Rectangle upArrowBounds = new Rectangle(column.kj.Right - 16, column.kj.Top + 2, 13, 13);
							column.jr = new JNSAR(column.a(), upArrowBounds);
						}
						else
						{
							column.jr = null;
						}
						if (column.b())
						{
							Rectangle downArrowBounds = new Rectangle(column.kj.Right - 16, column.kj.Bottom - 15, 13, 13);
							column.jq = new JNSAR(column.a(), downArrowBounds);
						}
						else
						{
							column.jq = null;
						}
					}
				}
				this.aI();
				this.f(0);
				this.aH();
				this.ov = 0;
				foreach (JNSB visibleItem in this.ot)
				{
					if (visibleItem.bq.Left > this.ml - 6)
					{
						visibleItem.bdb();
						if (visibleItem.bq.Bottom > bounds.Bottom)
						{
							visibleItem.bq.Height = bounds.Bottom - visibleItem.bq.Top;
							visibleItem.r = false;
						}
						else
						{
							visibleItem.r = true;
						}
						visibleItem.bn = true;
					}
					else
					{
						visibleItem.bq = Rectangle.Empty;
					}
					if (visibleItem.bq.Right > this.ClientRectangle.Right)
					{
						visibleItem.bq = Rectangle.Empty;
					}
				}
				this.jx = null;
				if (this.mj != null)
				{
					this.mj.BringToFront();
				}
				this.qe = false;
				if (this.ju == ScheduleView.DayView)
				{
					if (this.ot.Count == 0 && this.ou.Count == 0 && this.E() && this.ShowFindAppointmentButtons)
					{
						using (Graphics findGraphics = base.CreateGraphics())
						{
							this.h(findGraphics);
							return;
						}
					}
					this.M();
				}
			}
			catch
			{
			}
		}

		private void p()
		{
			foreach (JNSL dayColumn in this.mn)
			{
				if (dayColumn.e())
				{
					if (this.E())
					{
						Rectangle arrowBounds = new Rectangle(dayColumn.kj.Right - 16, dayColumn.kj.Bottom - 15, 13, 13);
						dayColumn.b(true);
						dayColumn.jq = new JNSAR(dayColumn.a(), arrowBounds);
					}
					else
					{
						Rectangle indicatorBounds = new Rectangle(dayColumn.kj.Right - 21, dayColumn.kj.Bottom - 9, 20, 8);
						this.a(dayColumn.a(), -1, indicatorBounds, this.aky);
					}
				}
				else
				{
					dayColumn.b(false);
					dayColumn.jq = null;
				}
			}
			this.aH();
			this.ov = 0;
		}

		private int a(int x, int y)
		{
			foreach (JNSB item in this.ou)
			{
				if (item.bq.Contains(x, y))
				{
					y += this.lj + this.hn;
					int result = this.a(x, y);
					return result;
				}
			}
			return y;
		}


		private void a(JNSB item, DateTime fromDate)
		{
			int columnWidth = this.mj.wi;
			int width = 0;
			int margin = this.hg;
			int left = this.ml - this.hg - this.ms * columnWidth;
			left += margin;
			ScheduleAppointment appointment = item.a();
			DateTime endTime = appointment.EndTime;
			bool startsHere = false;
			bool endsHere = false;
			foreach (JNSL dayColumn in this.mn)
			{
				if (dayColumn.a().a(appointment.Owner))
				{
					DateTime day = dayColumn.a();
					if (day == appointment.StartTime.Date)
					{
						startsHere = true;
					}
					else
					{
						startsHere = false;
					}
					if (day <= endTime && day.AddDays(1.0) >= endTime)
					{
						endsHere = true;
					}
					else
					{
						endsHere = false;
					}
					if (fromDate <= day && appointment.EndTime > day)
					{
						width += columnWidth;
						if (width <= 0)
						{
							continue;
						}
						width -= margin * 2;
						if (this.hg == 0)
						{
							if (startsHere)
							{
								left += 5;
								width -= 5;
							}
							if (endsHere)
							{
								width -= 5;
							}
							else
							{
								width--;
							}
						}
						this.a(item, width, startsHere, endsHere, left);
						if (dayColumn.a() < this.dates[this.dates.Count - 1].Date && dayColumn.a() < appointment.endTime.Date)
						{
							JNSB nextItem = this.k(appointment);
							this.a(nextItem, dayColumn.a().AddDays(1.0));
						}
						return;
					}
					left += columnWidth;
				}
				else
				{
					left += columnWidth;
				}
			}
		}

		private void a(JNSB item, int width, bool startsHere, bool endsHere, int left)
		{
			int top = this.lj + this.ClientRectangle.Top + 1;
			if (this.aq() && this.amw)
			{
				top += this.lj;
			}
			top -= this.hl * this.lj;
			this.kc = this.a(left, top);
			item.bq = new Rectangle(left, this.kc, width, this.lj);
			if (this.lw != null && this.lw.rh == item.a())
			{
				using (Graphics graphics = base.CreateGraphics())
				{
					item.a(graphics, this.lw);
				}
			}
			item.c(startsHere);
			item.f(endsHere);
			if (!startsHere)
			{
				item.e(true);
			}
			if (!endsHere)
			{
				item.d(true);
			}
			if (item.bq.Right >= this.ml)
			{
				item.bn = true;
			}
		}

		private void a(JNSB item)
		{
			if (this.aq())
			{
				this.a(item, item.a().ara.Date);
				return;
			}
			int columnWidth = this.mj.wi;
			int width = 0;
			int margin = this.hg;
			int left = this.ml - this.hg;
			left += margin;
			ScheduleAppointment appointment = item.a();
			DateTime endTime = appointment.EndTime;
			bool startsHere = false;
			bool endsHere = false;
			DateTime startTime = appointment.StartTime;
			DateTime startDate = startTime.Date;
			DateTime firstDate = this.mn.a(0).a();
			if (this.DayColumns < this.mn.Count && this.rg > 0 && this.ms > 0)
			{
				firstDate = this.mn.a(this.ms).a();
			}
			foreach (DateTime day in this.mj.b())
			{
				if (day >= firstDate)
				{
					DateTime appointmentStart = appointment.StartTime;
					if (appointmentStart.Date <= day && appointment.EndTime > day)
					{
						width += columnWidth;
					}
					else if (appointment.StartTime.Date > day)
					{
						left += columnWidth;
					}
					if (day == startDate)
					{
						startsHere = true;
					}
					if (day <= endTime && day.AddDays(1.0) >= endTime)
					{
						endsHere = true;
					}
				}
			}
			width -= margin * 2;
			if (this.hg == 0)
			{
				if (startsHere)
				{
					left += 5;
					width -= 5;
				}
				if (endsHere)
				{
					width -= 5;
				}
				else
				{
					width--;
				}
			}
			int top = this.lj + this.ClientRectangle.Top + 1;
			if (this.aq() && this.amw)
			{
				top += this.lj;
			}
			top -= this.hl * (this.lj + this.hn);
			this.kc = this.a(left, top);
			item.bq = new Rectangle(left, this.kc, width, this.lj);
			if (this.lw != null && this.lw.rh == item.a())
			{
				using (Graphics graphics = base.CreateGraphics())
				{
					item.a(graphics, this.lw);
				}
			}
			item.c(startsHere);
			item.f(endsHere);
			if (!startsHere)
			{
				item.e(true);
			}
			if (!endsHere)
			{
				item.d(true);
			}
			item.bn = true;
		}

		internal bool a(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day)
		{
			int durationMinutes = (int)appointment.VisibleDuration(day).TotalMinutes;
			int startMinutes = (int)appointment.VisibleStartTime(day).TotalMinutes;
			int length = Math.Max(durationMinutes, this.jj);
			if (length == 0)
			{
				length++;
			}
			int first = startMinutes;
			if (first + this.jj > slots.Length)
			{
				first = slots.Length - this.jj;
			}
			if (length + first > slots.Length)
			{
				length = slots.Length - first;
			}
			for (int index = first; index < first + length; index++)
			{
				if (slots[index] != null)
				{
					return false;
				}
			}
			return true;
		}

		internal bool b(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day)
		{
			if (this.E())
			{
				return this.a(slots, appointment, day);
			}
			int durationMinutes = (int)appointment.VisibleDuration(day).TotalMinutes;
			int startMinutes = (int)appointment.VisibleStartTime(day).TotalMinutes;
			int length = (startMinutes % this.jj + durationMinutes) / this.jj;
			if ((startMinutes % this.jj + durationMinutes) % this.jj != 0)
			{
				length++;
			}
			if (length == 0)
			{
				length++;
			}
			int first = startMinutes / this.jj;
			if (length + first > slots.Length)
			{
				length = slots.Length - first;
			}
			for (int index = first; index < first + length; index++)
			{
				if (slots[index] != null)
				{
					return false;
				}
			}
			return true;
		}

		internal int a(DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Sunday:
					return 1;
				case DayOfWeek.Monday:
					return 2;
				case DayOfWeek.Tuesday:
					return 3;
				case DayOfWeek.Wednesday:
					return 4;
				case DayOfWeek.Thursday:
					return 5;
				case DayOfWeek.Friday:
					return 6;
				case DayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		internal int a(ScheduleDayOfWeek day)
		{
			switch (day)
			{
				case ScheduleDayOfWeek.Sunday:
					return 1;
				case ScheduleDayOfWeek.Monday:
					return 2;
				case ScheduleDayOfWeek.Tuesday:
					return 3;
				case ScheduleDayOfWeek.Wednesday:
					return 4;
				case ScheduleDayOfWeek.Thursday:
					return 5;
				case ScheduleDayOfWeek.Friday:
					return 6;
				case ScheduleDayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		private int b(int x, int y)
		{
			foreach (JNSB item in this.ot)
			{
				if (item.bq.Contains(x, y + 1))
				{
					y += this.lj + this.hn;
					int result = this.b(x, y);
					return result;
				}
			}
			return y;
		}

		private void q()
		{
			if (!base.Created)
			{
				return;
			}
			foreach (JNSL dayColumn in this.mn)
			{
				dayColumn.e(false);
			}
			foreach (JNSB item in this.ot)
			{
				item.bq = Rectangle.Empty;
				item.bcv();
			}
			if (this.jy)
			{
				DateRange dateRange = new DateRange(this.mn.a(0).a(), this.mn.a(this.mn.Count - 1).a().AddDays(1.0));
				if (this.aq() || this.CurrentOwner != null)
				{
					this.kd = this.appointments.GetAppointmentsByDateRangeAndOwner(dateRange, true, this.alq);
				}
				else
				{
					this.kd = this.appointments.GetAppointmentsByDateRange(dateRange, true);
				}
				this.jy = false;
			}
			else
			{
				this.n();
			}
			foreach (ScheduleAppointment appointment in this.kd)
			{
				foreach (JNSL column in this.mn)
				{
					DateTime endTime = appointment.EndTime;
					if (endTime > appointment.StartTime && endTime.TimeOfDay.TotalHours == 0.0)
					{
						endTime = endTime.Subtract(new TimeSpan(24, 0, 0));
					}
					if (column.a() >= appointment.StartTime.Date && column.a() <= endTime)
					{
						int left = column.kj.Left;
						int top = column.kj.Top + this.lj + this.hn;
						JNSB weekItem = this.a(left, top, column, appointment, this.WeekFont, false);
						if (weekItem != null)
						{
							weekItem.bq = new Rectangle(column.kj.Left + 4, weekItem.cr, column.kj.Width - 8, this.lj);
							if (column.a() != appointment.StartTime.Date)
							{
								weekItem.c(false);
							}
							if (column.a() != endTime.Date)
							{
								weekItem.f(false);
							}
							if (this.lw != null && this.lw.rh == weekItem.a())
							{
								using (Graphics graphics = base.CreateGraphics())
								{
									weekItem.a(graphics, this.lw);
								}
							}
						}
					}
				}
			}
			this.aI();
			this.p();
			this.f(0);
			this.qe = false;
		}







		private bool a(Graphics graphics)
		{
			if (this.mj != null)
			{
				this.mj.vz = false;
			}
			foreach (JNSB item in this.ou)
			{
				item.bn = false;
				item.bq = Rectangle.Empty;
				item.bcv();
			}
			if (!this.ld)
			{
				if (this.ke == null)
				{
					this.ke = new ArrayList();
				}
				else
				{
					this.ke.Clear();
				}
				return false;
			}
			if (this.jy)
			{
				DateRange dateRange = new DateRange(this.mn.a(0).a(), this.mn.a(this.mn.Count - 1).a());
				if (!this.aq() && this.CurrentOwner != null)
				{
					this.ke = this.appointments.GetAppointmentsByDateRangeAndOwner(dateRange, false, this.alq);
				}
				else
				{
					this.ke = this.appointments.GetAppointmentsByDateRange(dateRange, false);
				}
			}
			else
			{
				ArrayList allDayAppointments = this.ke;
				IComparer comparer = new JNSA();
				allDayAppointments.Sort(comparer);
			}
			foreach (ScheduleAppointment appointment in this.ke)
			{
				if (appointment.DurationInHours >= 24)
				{
					JNSB allDayItem = this.k(appointment);
					if (allDayItem != null)
					{
						this.a(allDayItem);
						if (allDayItem.bq.Left + 1 < this.ml - this.hn || allDayItem.bq.Left + 1 > this.ClientRectangle.Right)
						{
							allDayItem.bq = Rectangle.Empty;
						}
						if (this.mj != null)
						{
							this.mj.Invalidate();
						}
					}
				}
			}
			if (this.mj != null && this.d())
			{
				this.mj.vy = true;
				this.mj.Invalidate();
			}
			this.aG();
			this.akz = 0;
			int requiredHeight = this.J() + 2;
			if (this.jz < requiredHeight)
			{
				this.jz = requiredHeight;
				if (this.mj != null)
				{
					this.mj.Height = this.jz;
					this.g(graphics);
					return true;
				}
			}
			return false;
		}






		internal void a(Graphics graphics, Rectangle bounds, Rectangle imageBounds, Image image, Rectangle clip)
		{
			Rectangle area = Rectangle.Intersect(clip, bounds);
			if (area.Width == 0 || area.Height == 0)
			{
				return;
			}
			Brush brush = null;
			if (this.ju == ScheduleView.MonthView && this.E())
			{
				brush = new SolidBrush(this.aN().u);
			}
			else
			{
				brush = new SolidBrush(this.s());
			}
			graphics.FillRectangle(brush, area);
			brush.Dispose();
			brush = null;
			area = Rectangle.Intersect(clip, imageBounds);
			if (area.Width == 0 || area.Height == 0)
			{
				return;
			}
			if (image != null)
			{
				switch (this.imageDrawMode)
				{
					case ImageDrawMode.Centered:
						JNSAF.DrawCenteredTiledImage(graphics, image, imageBounds, area);
						break;
					case ImageDrawMode.Stretched:
						JNSAF.DrawImageNoClip(graphics, image, imageBounds, area);
						break;
					case ImageDrawMode.Tiled:
						JNSAF.DrawTiledImage(graphics, image, imageBounds, area);
						break;
				}
			}
			if (this.WatermarkImage.Image != null)
			{
				this.agt.a(graphics, imageBounds);
			}
		}




		[DefaultValue(ImageDrawMode.Stretched)]
		[Category("Appearance")]
		[Description("Specifies how the background image of the Schedule is drawn")]
		public ImageDrawMode BackgroundImageDrawMode
		{
			get
			{
				return this.imageDrawMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ImageDrawMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.imageDrawMode)
				{
					this.imageDrawMode = value;
					this.Invalidate(this.agv);
				}
			}
		}
	}
}
