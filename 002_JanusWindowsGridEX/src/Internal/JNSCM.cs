/*
 * Sorts and labels dates by Outlook-style relative groups around TodayDate. BuildRanges fills 23
 * slots using the current culture's calendar and first day of the week. It runs on construction
 * and again whenever TodayDate is set. A value's group is the first slot whose Contains accepts
 * it. Compare orders values by slot index, so dates in the same group compare equal. GetRangeName
 * returns that slot's text, which comes from the grid's built-in texts or a weekday name.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCM : IComparer
	{
		private DateGroup[] ranges;
		private GridEX grid;
		private DateTime todayDate;

		internal JNSCM(GridEX grid)
		{
			this.grid = grid;
            todayDate = DateTime.Today;
			BuildRanges(null);
		}

		#region Properties
		internal DateTime TodayDate
		{
			get
			{
				return todayDate;
			}
			set
			{
				todayDate = value;
				BuildRanges(null);
			}
		}

		#endregion

		#region OutlookText

		/// <summary>
		/// Maps a slot index to a built-in text. Unlisted indexes, including 0, fall to the
		/// empty-date text.
		/// </summary>
		private string GetRangeText(int index)
		{
			GridEXBuiltInText textType;
			switch (index)
			{
				case 1:
					textType = GridEXBuiltInText.OutlookDateOlder;
					break;
				case 2:
					textType = GridEXBuiltInText.OutlookDateLastMonth;
					break;
				case 3:
					textType = GridEXBuiltInText.OutlookDateEarlierThisMonth;
					break;
				case 4:
					textType = GridEXBuiltInText.OutlookDateThreeWeeksAgo;
					break;
				case 5:
					textType = GridEXBuiltInText.OutlookDateTwoWeeksAgo;
					break;
				case 6:
					textType = GridEXBuiltInText.OutlookDateLastWeek;
					break;
				case 17:
					textType = GridEXBuiltInText.OutlookDateNextWeek;
					break;
				case 18:
					textType = GridEXBuiltInText.OutlookDateTwoWeeksAway;
					break;
				case 19:
					textType = GridEXBuiltInText.OutlookDateThreeWeeksAway;
					break;
				case 20:
					textType = GridEXBuiltInText.OutlookDateLaterThisMonth;
					break;
				case 21:
					textType = GridEXBuiltInText.OutlookDateNextMonth;
					break;
				case 22:
					textType = GridEXBuiltInText.OutlookDateBeyondNextMonth;
					break;
				case 8:
					textType = GridEXBuiltInText.OutlookDateToday;
					break;
				case 7:
					textType = GridEXBuiltInText.OutlookDateYesterday;
					break;
				case 16:
					textType = GridEXBuiltInText.OutlookDateTomorrow;
					break;
				default:
					textType = GridEXBuiltInText.OutlookDateEmpty;
					break;
			}
			return grid.BuiltInTexts[textType];
		}
		#endregion

		#region Ranges
		/// <summary>
		/// Slot layout: 0 null; 1 before last month; 2 last month; 3 earlier this month; 4-6 three,
		/// two and one weeks ago; 7 yesterday; 8 unused; 9-15 each day of the current week; 16
		/// tomorrow; 17-19 the next three weeks; 20 later this month; 21 next month; 22 beyond.
		/// Slot order matters because lookup takes the first match.
		/// </summary>
		private void BuildRanges(object nullValue)
		{
			ranges = new DateGroup[23];
			System.Globalization.Calendar calendar = System.Globalization.CultureInfo.CurrentCulture.Calendar;
			System.Globalization.DateTimeFormatInfo format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			DateTime from, to;

			DateTime today = TodayDate;
			DateTime weekStart = GetWeekStart(calendar, format, today);
			DateTime weekEnd = GetWeekEnd(calendar, format, today);

			ranges[0] = new DateGroup(nullValue, DateRangeType.NullDate, GetRangeText(0));

			from = GetMonthStart(today.AddMonths(-1));
			// If today is in month M, this slot matches anything earlier than the first day of
			// month M-1.
			ranges[1] = new DateGroup(from, from, DateRangeType.LessThanMinimum, GetRangeText(1));

			to = GetMonthEnd(calendar, from);
			ranges[2] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(2));

			from = calendar.AddWeeks(weekStart, -3);
			// When three weeks before the current week still starts after this month's first day,
			// slot 3 fills the gap. Otherwise last month is cut short to end the day before slot
			// 4, and slot 3 becomes Empty, which matches nothing.
			if (from > GetMonthStart(today))
			{
				ranges[3] = new DateGroup(GetMonthStart(today), from.AddDays(-1), DateRangeType.DateRange, GetRangeText(3));
			}
			else
			{
				ranges[2].max = from.AddDays(-1);
				ranges[3] = new DateGroup(null, DateRangeType.Empty, "");
			}

			// Slots 4-6 are three consecutive whole weeks starting three weeks before weekStart,
			// so slot 6 ends the day before weekStart.
			to = GetWeekEnd(calendar, format, from);
			ranges[4] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(4));

			from = to.AddDays(1);
			to = GetWeekEnd(calendar, format, from);
			ranges[5] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(5));

			from = to.AddDays(1);
			to = GetWeekEnd(calendar, format, from);
			ranges[6] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(6));

			from = today.AddDays(-1);
			ranges[7] = new DateGroup(from, from, DateRangeType.DateRange, GetRangeText(7));

			// Today gets its slot inside the current-week loop below, so slot 8 is a placeholder.
			ranges[8] = new DateGroup(null, DateRangeType.Empty, "");

			from = today.AddDays(1);
			ranges[16] = new DateGroup(from, from, DateRangeType.DateRange, GetRangeText(16));

			from = weekStart;
			int index = 9;
			// Fills slots 9-15, one per day from weekStart to weekEnd. If yesterday or tomorrow
			// falls in this week, the standalone slot 7 or 16 is set to Empty. Without this,
			// yesterday would match slot 7 before reaching its weekday slot.
			while (from <= weekEnd)
			{
				if (from == ranges[7].min)
				{
					ranges[7].rangeType = DateRangeType.Empty;
					ranges[index] = new DateGroup(from, from, DateRangeType.DateRange, GetRangeText(7));
				}
				else if (from == today)
				{
					ranges[index] = new DateGroup(from, from, DateRangeType.DateRange, GetRangeText(8));
				}
				else if (from == ranges[16].min)
				{
					ranges[16].rangeType = DateRangeType.Empty;
					ranges[index] = new DateGroup(from, from, DateRangeType.DateRange, GetRangeText(16));
				}
				else
				{
					string dayName = format.GetDayName(calendar.GetDayOfWeek(from));
					ranges[index] = new DateGroup(from, from, DateRangeType.DateRange, dayName);
				}
				index++;
				from = from.AddDays(1);
			}

			from = weekEnd.AddDays(1);
			to = GetWeekEnd(calendar, format, from);
			ranges[17] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(17));

			from = to.AddDays(1);
			to = GetWeekEnd(calendar, format, from);
			ranges[18] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(18));

			from = to.AddDays(1);
			to = GetWeekEnd(calendar, format, from);
			ranges[19] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(19));

			// If the third week ahead ends before this month does, slot 20 covers the rest of the
			// month and next month starts on its first day. Otherwise slot 21 begins the day after
			// slot 19 and runs to the end of that day's month.
			if (to < GetMonthEnd(calendar, today))
			{
				ranges[20] = new DateGroup(to.AddDays(1), GetMonthEnd(calendar, today), DateRangeType.DateRange, GetRangeText(20));
				from = GetMonthStart(today.AddMonths(1));
			}
			else
			{
				ranges[20] = new DateGroup(null, DateRangeType.Empty, "");
				from = to.AddDays(1);
			}

			to = GetMonthEnd(calendar, from);
			ranges[21] = new DateGroup(from, to, DateRangeType.DateRange, GetRangeText(21));

			// Slot 22 matches every date from the day after slot 21 ends onward.
			to = to.AddDays(1);
			ranges[22] = new DateGroup(to, to, DateRangeType.GreaterThanMaximum, GetRangeText(22));
		}

		#endregion

		/// <summary>
		/// Linear scan where the first matching slot wins. Values that match no slot, such as
		/// non-DateTime objects, return 0 and so group with null.
		/// </summary>
		private int GetRangeIndex(object value)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				DateGroup range = ranges[i];
				if (range.Contains(value))
				{
					return i;
				}
			}
			return 0;
		}

		#region IComparer Members

		int IComparer.Compare(object x, object y) 
		{
			return GetRangeIndex(x).CompareTo(GetRangeIndex(y));
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Steps back to the culture's first day of the week. With Monday first: Wednesday gives
		/// offset 1-3=-2. Sunday gives 1-0=1, which is positive, so it becomes -6 and lands on the
		/// previous Monday.
		/// </summary>
		private DateTime GetWeekStart(System.Globalization.Calendar calendar, System.Globalization.DateTimeFormatInfo format, DateTime date)
		{
			DayOfWeek day = calendar.GetDayOfWeek(date);
			DayOfWeek firstDay = format.FirstDayOfWeek;
			int offset = firstDay - day;
			if (offset > 0)
				offset -= 7;
			return date.AddDays(offset);
		}

		private DateTime GetWeekEnd(System.Globalization.Calendar calendar, System.Globalization.DateTimeFormatInfo format, DateTime date)
		{
			return GetWeekStart(calendar, format, date).AddDays(6);
		}

		private DateTime GetMonthStart(DateTime date)
		{
			return new DateTime(date.Year, date.Month, 1);
		}

		private DateTime GetMonthEnd(System.Globalization.Calendar calendar, DateTime date)
		{
			return new DateTime(date.Year, date.Month, calendar.GetDaysInMonth(date.Year, date.Month));
		}
		#endregion

        #region Public Methods
        internal string GetRangeName(object value)
        {
            int index = GetRangeIndex(value);
            return ranges[index].name;
        }
        #endregion

		#region DateRangeType enum
		internal enum DateRangeType
		{
			NullDate,
			DateRange,
			LessThanMinimum,
			GreaterThanMaximum,
			Empty
		}
		#endregion

		#region DateGroup class
		internal class DateGroup
		{
			internal object nullValue;
			internal DateTime min;
			internal DateTime max;
			internal string name;
			internal DateRangeType rangeType;

			internal DateGroup(DateTime min, DateTime max, DateRangeType rangeType, string name)
			{
				this.min = min;
				this.max = max;
				this.name = name;
				this.rangeType = rangeType;
			}

			internal DateGroup(object nullValue, DateRangeType rangeType, string name)
			{
				this.nullValue = nullValue;
				this.name = name;
				this.rangeType = rangeType;
			}

			/// <summary>
			/// NullDate accepts null, DBNull or the stored nullValue. Other types need a DateTime.
			/// DateRange treats max as a whole inclusive day by testing below max plus one day, so
			/// any time on the max date matches. Empty falls through to false.
			/// </summary>
			internal bool Contains(object value)
			{
				if (rangeType == DateRangeType.NullDate)
				{
                    return value == null || value == System.DBNull.Value || value == nullValue;
				}

				DateTime date;
				if (value is DateTime)
					date = (DateTime) value;
				else
					return false;

				switch (rangeType)
				{
					case DateRangeType.LessThanMinimum:
						return date < min;
					case DateRangeType.GreaterThanMaximum:
						return date >= max;
					case DateRangeType.DateRange:
                        DateTime upper = max.AddDays(1);
                        return date >= min && date < upper;
				}
				return false;
			}
		}
		#endregion
	}
}
