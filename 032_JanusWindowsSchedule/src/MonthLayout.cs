/*
 * Keeps the geometry and dates of one month grid: a row of 7 day-header cells and a 6×7 grid of
 * day cells, all created once and reused. Layout places every cell from the title rectangle, the
 * day size and a side margin. FillDays then gives each cell its date and flags and records
 * firstDate and displayedRange. GetDay and HitTest map a date or a mouse point back to a cell, so
 * they need Layout and FillDays to have run first.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	internal class MonthLayout
	{
		private string headerFormat;
		private WorkingHoursSchema workingHoursSchema;
		private DateRange displayedRange;
		private DateTime firstDate;
		private int index;
		private int month;
		private bool showNextMonthDays;
		private bool showPreviousMonthDays;
		private int year;
		private DateTime minDate;
		private DateTime maxDate;
		private Rectangle titleBounds;
		private MonthLayoutCell[] dayHeaders;
		/// <summary>
		/// Indexed [week, column]: 6 rows and 7 columns, where column 0 is the first day of the
		/// week chosen in FillDays.
		/// </summary>
		private MonthLayoutCell[,] days;
		private Size monthSize;
		private Rectangle leftBounds;
		private Rectangle rightBounds;
		private Size daySize;

		internal MonthLayout(WorkingHoursSchema schema, string headerFormat)
		{
			this.headerFormat = headerFormat;
			dayHeaders = new MonthLayoutCell[7];
			days = new MonthLayoutCell[6, 7];
			for (int i = 0; i < 7; i++)
			{
				dayHeaders[i] = new MonthLayoutCell();
				for (int week = 0; week < 6; week++)
				{
					days[week, i] = new MonthLayoutCell();
				}
			}
			workingHoursSchema = schema;
		}
		internal int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		internal int Month
		{
			get
			{
				return month;
			}
			set
			{
				month = value;
			}
		}
		public bool ShowNextMonthDays
		{
			get
			{
				return showNextMonthDays;
			}
			set
			{
				showNextMonthDays = value;
			}
		}
		public bool ShowPreviousMonthDays
		{
			get
			{
				return showPreviousMonthDays;
			}
			set
			{
				showPreviousMonthDays = value;
			}
		}
		internal int Year
		{
			get
			{
				return year;
			}
			set
			{
				year = value;
			}
		}
		internal DateTime MinDate
		{
			get
			{
				return minDate;
			}
			set
			{
				minDate = value;
			}
		}
		internal DateTime MaxDate
		{
			get
			{
				return maxDate;
			}
			set
			{
				maxDate = value;
			}
		}
		internal string Title
		{
			get
			{
				// Builds the first of the month, so Year and Month must already hold a valid month
				// or the DateTime constructor throws.
				DateTime dateTime = new DateTime(year, month, 1);
				return dateTime.ToString(headerFormat, Application.CurrentCulture);
			}
		}
		internal Rectangle TitleBounds
		{
			get
			{
				return titleBounds;
			}
			set
			{
				titleBounds = value;
			}
		}
		internal MonthLayoutCell GetDayHeader(int i)
		{
			return dayHeaders[i];
		}
		internal MonthLayoutCell GetDay(int week, int day)
		{
			return days[week, day];
		}
		internal Size MonthSize
		{
			get
			{
				return monthSize;
			}
			set
			{
				monthSize = value;
			}
		}
		internal void Layout(int dayWidth, int dayHeight, int tw, Point location)
		{
			daySize = new Size(dayWidth, dayHeight);
			// Offset moves the stored title rectangle in place, so TitleBounds must hold
			// coordinates relative to the month before each Layout call.
			titleBounds.Offset(location);
			int top = titleBounds.Bottom;
			int left = tw + titleBounds.Left;
			int day;
			for (day = 0; day < 7; day++)
			{
				// Header cells are one pixel taller than day cells, and the top++ after the loop
				// skips that pixel so that week 0 starts at the header's bottom edge.
				dayHeaders[day].Bounds = new Rectangle(left, top, dayWidth, dayHeight + 1);
				left += dayWidth;
			}
			top++;
			for (int week = 0; week < 6; week++)
			{
				top += dayHeight;
				left = tw + titleBounds.Left;
				for (day = 0; day < 7; day++)
				{
					days[week, day].Bounds = new Rectangle(left, top, dayWidth, dayHeight);
					left += dayWidth;
				}
			}
			// With a title at left 0, tw = 10 and dayWidth = 20, the cells span 10..150, so the
			// width is 160, which leaves a tw margin on both sides.
			MonthSize = new Size(days[5, 6].Bounds.Right + tw, days[5, 6].Bounds.Bottom);
			// The left and right strips are tw wide and cover everything below the title.
			leftBounds = new Rectangle(titleBounds.Left, titleBounds.Bottom, tw, MonthSize.Height - titleBounds.Height);
			rightBounds = new Rectangle(dayHeaders[6].Bounds.Right, titleBounds.Bottom, tw, leftBounds.Height);
		}
		/// <summary>
		/// This overload starts the grid at location.X + tw + th instead of at the title's left
		/// edge. Its height adds up as title height + 1 + 6 × dayHeight, plus one more dayHeight
		/// for the header row. The width kept is the one already in MonthSize.
		/// </summary>
		internal void Layout(int dayWidth, int dayHeight, int tw, int th, Point location)
		{
			daySize = new Size(dayWidth, dayHeight);
			titleBounds.Offset(location);
			int top = titleBounds.Bottom;
			int left = tw + th + location.X;
			int day;
			for (day = 0; day < 7; day++)
			{
				dayHeaders[day].Bounds = new Rectangle(left, top, dayWidth, dayHeight + 1);
				left += dayWidth;
			}
			top++;
			int height;
			Rectangle rectangle = TitleBounds;
			height = rectangle.Height + 1;
			for (int week = 0; week < 6; week++)
			{
				top += dayHeight;
				height += dayHeight;
				left = location.X + th + tw;
				for (day = 0; day < 7; day++)
				{
					days[week, day].Bounds = new Rectangle(left, top, dayWidth, dayHeight);
					left += dayWidth;
				}
			}
			MonthSize = new Size(MonthSize.Width, height + dayHeight);
			leftBounds = new Rectangle(titleBounds.Left, titleBounds.Bottom, th, height - titleBounds.Height);
			rightBounds = new Rectangle(dayHeaders[6].Bounds.Right, titleBounds.Bottom, th, leftBounds.Height);
		}
		internal void FillDays(bool showPreviousDays, bool showNextDays, CalendarDayOfWeek firstDayOfWeek)
		{
			DateTime firstOfMonth = new DateTime(year, month, 1);
			DateTime rangeStart = DateTime.MinValue;
			DateTime rangeEnd = DateTime.MinValue;
			DateTimeFormatInfo currentInfo = DateTimeFormatInfo.CurrentInfo;
			int weekStart;
			int monthStartDay;
			if (firstDayOfWeek == CalendarDayOfWeek.Default)
			{
				weekStart = (int)currentInfo.FirstDayOfWeek;
			}
			else
			{
				weekStart = (int)firstDayOfWeek;
			}
			// offset is the number of days from the week's first day to the 1st. A month starting
			// Wednesday (3) with Monday (1) weeks gives 2. A month starting Sunday (0) with Monday
			// weeks gives 7 − 1 = 6.
			monthStartDay = (int)firstOfMonth.DayOfWeek;
			int offset;
			if (monthStartDay > weekStart)
			{
				offset = monthStartDay - weekStart;
			}
			else if (monthStartDay < weekStart)
			{
				offset = 7 - (weekStart - monthStartDay);
			}
			else
			{
				offset = 0;
			}
			DateTime date;
			// When the 1st falls on the week's first day and previous days are shown, row 0 holds
			// the whole previous week.
			if (offset == 0 && showPreviousDays)
			{
				date = firstOfMonth.AddDays(-7.0);
			}
			else
			{
				date = firstOfMonth.AddDays((double)(-offset));
			}
			// firstDate is the date of cell [0, 0], which GetDay counts from, even when that cell
			// is hidden.
			firstDate = date;
			for (int week = 0; week < 6; week++)
			{
				for (int dayIndex = 0; dayIndex < 7; dayIndex++)
				{
					MonthLayoutCell day = days[week, dayIndex];
					day.Date = date;
					// Days outside MinDate..MaxDate are marked through Enabled = false before styling,
					// and ApplyWorkingHoursStyle reads that flag.
					if (date < minDate || date > maxDate)
					{
						day.Enabled = false;
					}
					else
					{
						day.Enabled = true;
					}
					ApplyWorkingHoursStyle(day, date);
					day.Visible = true;
					day.Selected = false;
					day.Hot = false;
					day.Trailing = false;
					// Days before the 1st follow showPreviousDays and days after the month follow
					// showNextDays. Such a day is either drawn as trailing or hidden.
					if (date.Month != month)
					{
						if (date < firstOfMonth)
						{
							if (showPreviousDays)
							{
								day.Trailing = true;
							}
							else
							{
								day.Visible = false;
							}
						}
						else if (showNextDays)
						{
							day.Trailing = true;
						}
						else
						{
							day.Visible = false;
						}
					}
					if (day.Visible)
					{
						day.Text = date.Day.ToString(Application.CurrentCulture);
						// MinValue means no visible day has been seen yet, so the range runs from
						// the first visible cell to the last.
						if (rangeStart == DateTime.MinValue)
						{
							rangeStart = date;
						}
						rangeEnd = date;
					}
					date = date.AddDays(1.0);
				}
			}
			displayedRange = new DateRange(rangeStart, rangeEnd);
		}
		internal Rectangle LeftBounds
		{
			get
			{
				return leftBounds;
			}
		}
		internal Rectangle RightBounds
		{
			get
			{
				return rightBounds;
			}
		}
		private void ApplyWorkingHoursStyle(MonthLayoutCell e, DateTime d)
		{
			if (e.Enabled && workingHoursSchema != null)
			{
				// The lookup covers the whole day, from midnight to the next midnight.
				ScheduleHourRange scheduleHourRange = workingHoursSchema.HourRangeFromDateRange(new DateRange(d, d.AddDays(1.0)));
				if (scheduleHourRange != null)
				{
					e.FormatStyle = scheduleHourRange.FormatStyle;
				}
				else
				{
					e.FormatStyle = null;
				}
			}
			else
			{
				e.FormatStyle = null;
			}
		}
		internal bool IsWithinRange(DateTime date)
		{
			bool result;
			// Both bounds are exclusive. A date equal to DisplayedRange.Start or End gives false,
			// as does MinValue.
			if (date == DateTime.MinValue)
			{
				result = false;
			}
			else
			{
				if (date > displayedRange.Start && date < displayedRange.End)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		internal DateRange DisplayedRange
		{
			get
			{
				return displayedRange;
			}
		}
		internal MonthLayoutCell GetDay(DateTime date)
		{
			MonthLayoutCell result;
			// Cell dates are at midnight, so the time of day is dropped before the inclusive
			// comparison.
			date = date.Date;
			if (date >= displayedRange.Start && date <= displayedRange.End)
			{
				int dayOfMonth;
				if (date.Month == firstDate.Month)
				{
					dayOfMonth = date.Day - firstDate.Day;
				}
				else
				{
					DateTime dateTime = date.Date;
					DateTime date2 = firstDate.Date;
					dayOfMonth = dateTime.Subtract(date2).Days;
				}
				// With firstDate on 27 Feb and a date of 3 Mar, the offset is 4 days, which is
				// week 0, column 4.
				int week = dayOfMonth / 7;
				int day = dayOfMonth % 7;
				result = days[week, day];
			}
			else
			{
				result = null;
			}
			return result;
		}
		internal MonthLayoutCell HitTest(int mouseX, int mouseY, bool valid)
		{
			MonthLayoutCell result;
			try
			{
				MonthLayoutCell firstDay = days[0, 0];
				MonthLayoutCell lastDay = days[5, 6];
				// days[0,0].Top lies below the header row, so points on the headers fall outside
				// the grid. Right and Bottom are accepted as well, and the clamps below keep those
				// edge pixels on row 5 or column 6.
				if (mouseY < firstDay.Bounds.Top || mouseY > lastDay.Bounds.Bottom)
				{
					result = null;
				}
				else
				{
					if (mouseX < firstDay.Bounds.Left || mouseX > lastDay.Bounds.Right)
					{
						result = null;
					}
					else
					{
						mouseX -= firstDay.Bounds.Left;
						mouseY -= firstDay.Bounds.Top;
						// daySize is set only by Layout, so calling this earlier divides by zero.
						int week = mouseY / daySize.Height;
						int dayIndex = mouseX / daySize.Width;
						if (week > 5)
						{
							week = 5;
						}
						if (dayIndex > 6)
						{
							dayIndex = 6;
						}
						MonthLayoutCell day = days[week, dayIndex];
						// When valid is false, hidden cells are returned as they are.
						if (day.Visible || !valid)
						{
							result = day;
						}
						else
						{
							int column = dayIndex;
							// In week 0 the hidden cells are previous-month days at the start of
							// the row, so the scan moves right to the first visible day. In later
							// rows the hidden cells are next-month days at the end, so the scan
							// moves left. The first pass reads the same cell again, and leaving
							// the row returns null.
							if (week == 0)
							{
								while (!day.Visible)
								{
									if (column > 6)
									{
										return null;
									}
									day = days[week, column];
									column++;
								}
							}
							else
							{
								while (!day.Visible)
								{
									if (column < 0)
									{
										return null;
									}
									day = days[week, column];
									column--;
								}
							}
							result = day;
						}
					}
				}
			}
			catch
			{
				// Failures are passed on to the caller.
				throw;
			}
			return result;
		}
	}
}
