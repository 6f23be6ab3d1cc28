// Members of 033 Schedule.BackgroundImageDrawMode.cs, as the first commit holds them, that repeat methods and properties built from
// 032 (Schedule.AppointmentLayout.cs: HourEvenOdd, the button and all-day texts, CustomDateFormat, the default alpha settings,
// AcceptsTab, WatermarkImage, the watermark painter, and the private helpers that lay appointments into day
// columns and weeks), under other names. The project leaves this file out of the build.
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
    public partial class Schedule : ScrollableBase, JNSE, JNSAI, JNSAJ, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, JNSD, Janus.Windows.Common.ITextBoxOwner, System.Configuration.IPersistComponentSettings
	{
		private void a(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day, JNSL dayColumn)
		{
			if (this.E())
			{
				this.b(slots, appointment, day, dayColumn);
				return;
			}
			int durationMinutes = (int)appointment.b(day).TotalMinutes;
			int startMinutes = (int)appointment.a(day).TotalMinutes;
			int slotCount = (startMinutes % this.afm + durationMinutes) / this.afm;
			int top = this.agc;
			if (this.aim != null)
			{
				top = this.aim.Bottom;
			}
			if ((startMinutes % this.afm + durationMinutes) % this.afm != 0)
			{
				slotCount++;
			}
			if (slotCount == 0)
			{
				slotCount++;
			}
			int firstSlot = startMinutes / this.afm;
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
				appointment.apz = this.aga.IndexOf(slots);
				appointment.a(firstSlot * this.ahm + top - this.aip.c() * this.ahm);
				appointment.b(slotCount * this.ahm);
				this.a(appointment, day, firstSlot, slotCount, dayColumn, true);
				return;
			}
			int rowIndex = this.aga.IndexOf(slots);
			if (rowIndex == this.aga.Count - 1)
			{
				ScheduleAppointment[] nextRow = new ScheduleAppointment[slots.Length];
				this.aga.Add(nextRow);
				this.a(nextRow, appointment, day, dayColumn);
				return;
			}
			this.a((ScheduleAppointment[])this.aga[rowIndex + 1], appointment, day, dayColumn);
		}

		private void b(ScheduleAppointment[] slots, ScheduleAppointment appointment, DateTime day, JNSL dayColumn)
		{
			int durationMinutes = (int)appointment.b(day).TotalMinutes;
			int startMinutes = (int)appointment.a(day).TotalMinutes;
			int length = Math.Max(durationMinutes, this.afm);
			int top = this.agc;
			if (this.aim != null)
			{
				top = this.aim.Bottom;
			}
			top--;
			if (length == 0)
			{
				length++;
			}
			bool fitsInDay = true;
			int firstMinute = startMinutes;
			if (firstMinute + this.afm > slots.Length)
			{
				firstMinute = slots.Length - this.afm;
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
				appointment.apz = this.aga.IndexOf(slots);
				appointment.a((int)((double)firstMinute / (double)this.afm * (double)this.ahm + (double)top - this.aip.c() * (double)this.ahm));
				int visibleMinutes = Math.Max(durationMinutes, MinuteInterval);
				appointment.b((int)Math.Round((double)visibleMinutes / (double)MinuteInterval * (double)this.ahm));
				this.a(appointment, day, firstMinute, length, dayColumn, fitsInDay);
				return;
			}
			int rowIndex = this.aga.IndexOf(slots);
			if (rowIndex == this.aga.Count - 1)
			{
				ScheduleAppointment[] nextRow = new ScheduleAppointment[slots.Length];
				this.aga.Add(nextRow);
				this.b(nextRow, appointment, day, dayColumn);
				return;
			}
			this.b((ScheduleAppointment[])this.aga[rowIndex + 1], appointment, day, dayColumn);
		}

		internal void n()
		{
			if (this.afx != ScheduleView.DayView)
			{
				ArrayList appointments = this.agg;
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
				int slotCount = (int)this.amf * 24;
				if (this.E())
				{
					slotCount = 1440;
				}
				bool hasHiddenBelow = false;
				bool hasHiddenAbove = false;
				if (this.agb)
				{
					this.ah();
					this.agb = false;
				}
				else
				{
					this.n();
				}
				try
				{
					foreach (JNSB resetItem in this.aku)
					{
						resetItem.bq = Rectangle.Empty;
						resetItem.bcv();
					}
				}
				catch
				{
				}
				Rectangle bounds = this.ClientRectangle;
				bounds.Y += this.agc;
				bounds.Height -= this.agc;
				foreach (JNSL dayColumn in this.aiq)
				{
					dayColumn.a(false);
					dayColumn.b(false);
					this.aga = new ArrayList();
					this.afz = new ScheduleAppointment[slotCount];
					this.aga.Add(this.afz);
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
					this.agg = appointments;
					foreach (ScheduleAppointment appointment in appointments)
					{
						if (!this.ahg || appointment.c() < 24)
						{
							if (appointment.StartTime.Date <= dayColumn.a())
							{
								this.a(this.afz, appointment, dayColumn.a(), dayColumn);
							}
						}
					}
					foreach (JNSB item in this.aku)
					{
						if (!(item.bz != dayColumn.a()) && item.a() == dayColumn.a())
						{
							ScheduleAppointment itemAppointment = item.a();
							int left = 0;
							int width = 0;
							int lastRow = itemAppointment.apz;
							for (int row = itemAppointment.apz + 1; row < this.aga.Count; row++)
							{
								if (!this.b((ScheduleAppointment[])this.aga[row], itemAppointment, dayColumn.a()))
								{
									break;
								}
								lastRow = row;
							}
							width = dayColumn.kj.Width + this.adn;
							left = dayColumn.kj.Left - this.adn;
							if (this.E())
							{
								width -= 11;
								left++;
							}
							int rowWidth = width / this.aga.Count;
							if (rowWidth < 10)
							{
								if (lastRow > width / 10)
								{
									lastRow = width / 10;
								}
								rowWidth = 10;
							}
							width = rowWidth * (lastRow - itemAppointment.apz + 1) - this.adn;
							left += rowWidth * itemAppointment.apz;
							Rectangle itemBounds = new Rectangle(left, itemAppointment.a(), width, itemAppointment.b());
							if (itemAppointment.a() < this.agc + this.ClientRectangle.Top)
							{
								item.q = false;
							}
							else
							{
								item.q = true;
							}
							itemBounds = Rectangle.Intersect(bounds, itemBounds);
							if (itemBounds.Right > dayColumn.kj.Right - this.adn)
							{
								itemBounds.Width = Math.Max(0, dayColumn.kj.Right - itemBounds.X - this.adn);
							}
							if (itemBounds.Height > 0 && itemBounds.Width > 0)
							{
								item.bq = itemBounds;
								if (this.ahz != null && this.ahz.rh == item.a())
								{
									using (Graphics graphics = base.CreateGraphics())
									{
										item.a(graphics, this.ahz);
									}
								}
							}
							else
							{
								item.bq = Rectangle.Empty;
							}
							if (width > 0 && itemAppointment.b() > 0)
							{
								if (itemAppointment.a() + 2 >= this.i())
								{
									dayColumn.b(true);
									hasHiddenBelow = true;
								}
								else if (itemAppointment.a() + itemAppointment.b() <= this.agc + 5 + this.ClientRectangle.Top)
								{
									dayColumn.a(true);
									hasHiddenAbove = true;
								}
							}
							dayColumn.a(this.aga.Count);
						}
					}
				}
				if (!this.E())
				{
					if (hasHiddenAbove)
					{
						this.a(this.aft[0], 1, new Rectangle(this.aio - 24, this.agc + 2, 20, 8), HiddenAppointmentMode.Manual);
					}
					if (hasHiddenBelow)
					{
						this.a(this.aft[0], -1, new Rectangle(this.aio - 24, this.i() - 9, 20, 8), HiddenAppointmentMode.Manual);
					}
				}
				else
				{
					foreach (JNSL column in this.aiq)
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
				this.akw = 0;
				foreach (JNSB visibleItem in this.aku)
				{
					if (visibleItem.bq.Left > this.aio - 6)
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
				this.aga = null;
				if (this.aim != null)
				{
					this.aim.BringToFront();
				}
				this.amd = false;
				if (this.afx == ScheduleView.DayView)
				{
					if (this.aku.Count == 0 && this.akv.Count == 0 && this.E() && this.ShowFindAppointmentButtons)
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
			foreach (JNSL dayColumn in this.aiq)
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
			this.akw = 0;
		}

		private int a(int x, int y)
		{
			foreach (JNSB item in this.akv)
			{
				if (item.bq.Contains(x, y))
				{
					y += this.ahm + this.adu;
					int result = this.a(x, y);
					return result;
				}
			}
			return y;
		}

		/// <summary>
		/// Indicates the mode of the alternating backcolor presisted on day view in hour-rows.
		/// </summary>
		/// <returns>One of the HourEvenOdd values. The default value is HourEvenOdd.None.</returns>
        [DefaultValue(HourEvenOdd.None)]
		[Description("The mode of the alternating backcolor on day view")]
		[Category("Appearance")]
		public HourEvenOdd HourEvenOdd
		{
			get
			{
				return this.age;
			}
			set
			{
				if (!Enum.IsDefined(typeof(HourEvenOdd), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.age != value)
				{
					this.age = value;
					base.Invalidate();
				}
			}
		}

		private void a(JNSB item, DateTime fromDate)
		{
			int columnWidth = this.aim.wi;
			int width = 0;
			int margin = this.adn;
			int left = this.aio - this.adn - this.aiv * columnWidth;
			left += margin;
			ScheduleAppointment appointment = item.a();
			DateTime endTime = appointment.EndTime;
			bool startsHere = false;
			bool endsHere = false;
			foreach (JNSL dayColumn in this.aiq)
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
						if (this.adn == 0)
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
						if (dayColumn.a() < this.aft[this.aft.Count - 1].Date && dayColumn.a() < appointment.aqy.Date)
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
			int top = this.ahm + this.ClientRectangle.Top + 1;
			if (this.aq() && this.amw)
			{
				top += this.ahm;
			}
			top -= this.ads * this.ahm;
			this.agf = this.a(left, top);
			item.bq = new Rectangle(left, this.agf, width, this.ahm);
			if (this.ahz != null && this.ahz.rh == item.a())
			{
				using (Graphics graphics = base.CreateGraphics())
				{
					item.a(graphics, this.ahz);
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
			if (item.bq.Right >= this.aio)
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
			int columnWidth = this.aim.wi;
			int width = 0;
			int margin = this.adn;
			int left = this.aio - this.adn;
			left += margin;
			ScheduleAppointment appointment = item.a();
			DateTime endTime = appointment.EndTime;
			bool startsHere = false;
			bool endsHere = false;
			DateTime startTime = appointment.StartTime;
			DateTime startDate = startTime.Date;
			DateTime firstDate = this.aiq.a(0).a();
			if (this.DayColumns < this.aiq.Count && this.ang > 0 && this.aiv > 0)
			{
				firstDate = this.aiq.a(this.aiv).a();
			}
			foreach (DateTime day in this.aim.b())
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
			if (this.adn == 0)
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
			int top = this.ahm + this.ClientRectangle.Top + 1;
			if (this.aq() && this.amw)
			{
				top += this.ahm;
			}
			top -= this.ads * (this.ahm + this.adu);
			this.agf = this.a(left, top);
			item.bq = new Rectangle(left, this.agf, width, this.ahm);
			if (this.ahz != null && this.ahz.rh == item.a())
			{
				using (Graphics graphics = base.CreateGraphics())
				{
					item.a(graphics, this.ahz);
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
			int durationMinutes = (int)appointment.b(day).TotalMinutes;
			int startMinutes = (int)appointment.a(day).TotalMinutes;
			int length = Math.Max(durationMinutes, this.afm);
			if (length == 0)
			{
				length++;
			}
			int first = startMinutes;
			if (first + this.afm > slots.Length)
			{
				first = slots.Length - this.afm;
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
			int durationMinutes = (int)appointment.b(day).TotalMinutes;
			int startMinutes = (int)appointment.a(day).TotalMinutes;
			int length = (startMinutes % this.afm + durationMinutes) / this.afm;
			if ((startMinutes % this.afm + durationMinutes) % this.afm != 0)
			{
				length++;
			}
			if (length == 0)
			{
				length++;
			}
			int first = startMinutes / this.afm;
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
			foreach (JNSB item in this.aku)
			{
				if (item.bq.Contains(x, y + 1))
				{
					y += this.ahm + this.adu;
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
			foreach (JNSL dayColumn in this.aiq)
			{
				dayColumn.e(false);
			}
			foreach (JNSB item in this.aku)
			{
				item.bq = Rectangle.Empty;
				item.bcv();
			}
			if (this.agb)
			{
				DateRange dateRange = new DateRange(this.aiq.a(0).a(), this.aiq.a(this.aiq.Count - 1).a().AddDays(1.0));
				if (this.aq() || this.CurrentOwner != null)
				{
					this.agg = this.afp.a(dateRange, true, this.alq);
				}
				else
				{
					this.agg = this.afp.a(dateRange, true);
				}
				this.agb = false;
			}
			else
			{
				this.n();
			}
			foreach (ScheduleAppointment appointment in this.agg)
			{
				foreach (JNSL column in this.aiq)
				{
					DateTime endTime = appointment.EndTime;
					if (endTime > appointment.StartTime && endTime.TimeOfDay.TotalHours == 0.0)
					{
						endTime = endTime.Subtract(new TimeSpan(24, 0, 0));
					}
					if (column.a() >= appointment.StartTime.Date && column.a() <= endTime)
					{
						int left = column.kj.Left;
						int top = column.kj.Top + this.ahm + this.adu;
						JNSB weekItem = this.a(left, top, column, appointment, this.WeekFont, false);
						if (weekItem != null)
						{
							weekItem.bq = new Rectangle(column.kj.Left + 4, weekItem.cr, column.kj.Width - 8, this.ahm);
							if (column.a() != appointment.StartTime.Date)
							{
								weekItem.c(false);
							}
							if (column.a() != endTime.Date)
							{
								weekItem.f(false);
							}
							if (this.ahz != null && this.ahz.rh == weekItem.a())
							{
								using (Graphics graphics = base.CreateGraphics())
								{
									weekItem.a(graphics, this.ahz);
								}
							}
						}
					}
				}
			}
			this.aI();
			this.p();
			this.f(0);
			this.amd = false;
		}

		[DefaultValue("Next Appointment")]
		[Description("Represents the text on the find next appointmnet button")]
		public string NextAppointmentText
		{
			get
			{
				return this.agi;
			}
			set
			{
				if (this.agi != value)
				{
					this.agi = value;
					this.m();
				}
			}
		}

		[DefaultValue("Previous Appointment")]
		[Description("Represents the text on the find previous appointmnet button")]
		public string PreviousAppointmentText
		{
			get
			{
				return this.agj;
			}
			set
			{
				if (this.agj != value)
				{
					this.agj = value;
					this.m();
				}
			}
		}

		[DefaultValue("Click to add appointment")]
		[Description("Represents the text on the new appointment button")]
		public string NewAppointmentText
		{
			get
			{
				return this.agk;
			}
			set
			{
				if (this.agk != value)
				{
					this.agk = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue("From")]
		[Description("Represents the text on the all-day appointments used to specify the start time of the Appointment")]
		public string FromText
		{
			get
			{
				return this.agl;
			}
			set
			{
				if (this.agl != value)
				{
					this.agl = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue("To")]
		[Description("Represents the text on the all-day appointments used to specify the end time of the Appointment")]
		public string ToText
		{
			get
			{
				return this.agm;
			}
			set
			{
				if (this.agm != value)
				{
					this.agm = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue("")]
		[Category("Dates/Times")]
		[Description("Indicates the custom date-time format string for the header in the Schedule")]
		public string CustomDateFormat
		{
			get
			{
				return this.agn;
			}
			set
			{
				if (this.agn != value)
				{
					this.agn = value;
					this.at();
				}
			}
		}

		private bool a(Graphics graphics)
		{
			if (this.aim != null)
			{
				this.aim.vz = false;
			}
			foreach (JNSB item in this.akv)
			{
				item.bn = false;
				item.bq = Rectangle.Empty;
				item.bcv();
			}
			if (!this.ahg)
			{
				if (this.agh == null)
				{
					this.agh = new ArrayList();
				}
				else
				{
					this.agh.Clear();
				}
				return false;
			}
			if (this.agb)
			{
				DateRange dateRange = new DateRange(this.aiq.a(0).a(), this.aiq.a(this.aiq.Count - 1).a());
				if (!this.aq() && this.CurrentOwner != null)
				{
					this.agh = this.afp.a(dateRange, false, this.alq);
				}
				else
				{
					this.agh = this.afp.a(dateRange, false);
				}
			}
			else
			{
				ArrayList allDayAppointments = this.agh;
				IComparer comparer = new JNSA();
				allDayAppointments.Sort(comparer);
			}
			foreach (ScheduleAppointment appointment in this.agh)
			{
				if (appointment.c() >= 24)
				{
					JNSB allDayItem = this.k(appointment);
					if (allDayItem != null)
					{
						this.a(allDayItem);
						if (allDayItem.bq.Left + 1 < this.aio - this.adu || allDayItem.bq.Left + 1 > this.ClientRectangle.Right)
						{
							allDayItem.bq = Rectangle.Empty;
						}
						if (this.aim != null)
						{
							this.aim.Invalidate();
						}
					}
				}
			}
			if (this.aim != null && this.d())
			{
				this.aim.vy = true;
				this.aim.Invalidate();
			}
			this.aG();
			this.akz = 0;
			int requiredHeight = this.J() + 2;
			if (this.agc < requiredHeight)
			{
				this.agc = requiredHeight;
				if (this.aim != null)
				{
					this.aim.Height = this.agc;
					this.g(graphics);
					return true;
				}
			}
			return false;
		}

		[DefaultValue(AlphaMode.Opaque)]
		[Category("Appearance")]
		[Description("Determines the default AlphaMode used in format styles with AlphaMode empty.")]
		public AlphaMode DefaultAlphaMode
		{
			get
			{
				return this.ago;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value == AlphaMode.Empty)
				{
					throw new InvalidOperationException(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᒉᓎᓖᓙᓝᓢ"));
				}
				if (this.ago != value)
				{
					this.ago = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue(AlphaMode.Empty)]
		[Category("Appearance")]
		[Description("Represents the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
		public AlphaMode DefaultBackColorAlphaMode
		{
			get
			{
				return this.agp;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.agp)
				{
					this.agp = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue(AlphaMode.Empty)]
		[Category("Appearance")]
		[Description("Represents the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
		public AlphaMode DefaultForeColorAlphaMode
		{
			get
			{
				return this.agq;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.agq)
				{
					this.agq = value;
					base.Invalidate();
				}
			}
		}

		[DefaultValue(255)]
		[Description("Determines the default alpha level used in format styles with Alpha property empty.")]
		[Category("Appearance")]
		public int DefaultAlpha
		{
			get
			{
				return this.agr;
			}
			set
			{
				if (value < 0 || value > 255)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (this.agr != value)
				{
					this.agr = value;
					base.Invalidate();
				}
			}
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether the Tab key is handled by the control to select items.")]
		public bool AcceptsTab
		{
			get
			{
				return this.ags;
			}
			set
			{
				this.ags = value;
			}
		}

		internal void a(Graphics graphics, Rectangle bounds, Rectangle imageBounds, Image image, Rectangle clip)
		{
			Rectangle area = Rectangle.Intersect(clip, bounds);
			if (area.Width == 0 || area.Height == 0)
			{
				return;
			}
			Brush brush = null;
			if (this.afx == ScheduleView.MonthView && this.E())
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
				switch (this.agu)
				{
					case ImageDrawMode.Centered:
						ScheduleHelper.b(graphics, image, imageBounds, area);
						break;
					case ImageDrawMode.Stretched:
						ScheduleHelper.c(graphics, image, imageBounds, area);
						break;
					case ImageDrawMode.Tiled:
						ScheduleHelper.a(graphics, image, imageBounds, area);
						break;
				}
			}
			if (this.WatermarkImage.Image != null)
			{
				this.agt.a(graphics, imageBounds);
			}
		}

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Indicates how to draw a watermark image in the background.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ScheduleWatermarkImage WatermarkImage
		{
			get
			{
				if (this.agt == null)
				{
					this.agt = new ScheduleWatermarkImage(this);
				}
				return this.agt;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWatermarkImage()
		{
			return this.agt != null && this.agt.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWatermarkImage()
		{
			this.WatermarkImage.Reset();
		}

	}
}
