/*
 * Sorts and labels date values by the calendar bucket they fall into relative to a fixed "today":
 * Refresh builds a 23-slot table of OutlookDateRange entries in chronological order, from nulls
 * through "older", last month, past weeks, each day of the current week, future weeks, up to
 * "beyond next month". GetOutlookIndex returns the first slot whose IsValid accepts a value, and
 * both Compare and GetOutlookRangeName use that slot index. The week layout depends on
 * CultureInfo.CurrentCulture at the time Refresh runs. Setting Today rebuilds the table, so
 * callers must set it before comparing if they want a different reference date.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace Janus.Web.GridEX.Internal
{
	/// <summary>
	/// Compares date values by the calendar-relative range they fall into.
	/// </summary>
	internal class DateRangeComparer : IComparer
	{
		#region Private Members

		/// <summary>
		/// Slot table indexed by bucket. Slot order is the sort order, and the indexes must match
		/// the cases in GetOutlookDateName.
		/// </summary>
		private OutlookDateRange[] array;
		private GridEX grid;
		/// <summary>
		/// Captured once at construction, so the buckets do not shift at midnight unless Today is
		/// reassigned.
		/// </summary>
		private DateTime today;

		/// <summary>
		/// The grid must be non-null before Refresh runs, because every caption is read from
		/// grid.BuiltInTexts.
		/// </summary>
		internal DateRangeComparer(GridEX grid)
		{
			this.grid = grid;
			this.today = DateTime.Today;
			Refresh(null);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Today date, which is used to calculate the initial ranges.
		/// </summary>
		internal DateTime Today
		{
			get { return today; }
			// Any change rebuilds every range against the new date, using null as the null marker.
			set { today = value; Refresh(null); }
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Maps a slot index to its built-in caption. Slots 0 and 9–15 have no case here: the
		/// current-week days get their names in Refresh, and slot 0 uses the empty-date text.
		/// </summary>
		private string GetOutlookDateName(int index)
		{
			GridEXBuiltInText key;
			switch (index)
			{
				case 1:
					key = GridEXBuiltInText.OutlookDateOlder;
					break;
				case 2:
					key = GridEXBuiltInText.OutlookDateLastMonth;
					break;
				case 3:
					key = GridEXBuiltInText.OutlookDateEarlierThisMonth;
					break;
				case 4:
					key = GridEXBuiltInText.OutlookDateThreeWeeksAgo;
					break;
				case 5:
					key = GridEXBuiltInText.OutlookDateTwoWeeksAgo;
					break;
				case 6:
					key = GridEXBuiltInText.OutlookDateLastWeek;
					break;
				case 17:
					key = GridEXBuiltInText.OutlookDateNextWeek;
					break;
				case 18:
					key = GridEXBuiltInText.OutlookDateTwoWeeksAway;
					break;
				case 19:
					key = GridEXBuiltInText.OutlookDateThreeWeeksAway;
					break;
				case 20:
					key = GridEXBuiltInText.OutlookDateLaterThisMonth;
					break;
				case 21:
					key = GridEXBuiltInText.OutlookDateNextMonth;
					break;
				case 22:
					key = GridEXBuiltInText.OutlookDateBeyondNextMonth;
					break;
				case 8:
					key = GridEXBuiltInText.OutlookDateToday;
					break;
				case 7:
					key = GridEXBuiltInText.OutlookDateYesterday;
					break;
				case 16:
					key = GridEXBuiltInText.OutlookDateTomorrow;
					break;
				default:
					key = GridEXBuiltInText.OutlookDateEmpty;
					break;
			}
			return grid.BuiltInTexts[key];
		}

		/// <summary>
		/// Builds all 23 slots. Slots 9–15 hold the seven days of the current week, and slot 8
		/// stays an unused Empty placeholder whose caption is reused for the "today" day slot.
		/// </summary>
		private void Refresh(object nullDate)
		{
			array = new OutlookDateRange[23];
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
			DateTime dateTime;
			DateTime dateTime2;
			DateTime dateTime3 = Today;
			DateTime dateTime4 = this.StartOfWeek(calendar, dateTimeFormatInfo, dateTime3);
			DateTime dateTime5 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime3);
			array[0] = new OutlookDateRange(nullDate, DateRangeType.NullDate, this.GetOutlookDateName(0));
			dateTime = StartOfMonth(dateTime3.AddMonths(-1));
			// Matches any date before the first day of last month, for example before 1 February
			// when today is 10 March.
			array[1] = new OutlookDateRange(dateTime, dateTime, DateRangeType.LessThanMinimum, this.GetOutlookDateName(1));
			dateTime2 = this.EndOfMonth(calendar, dateTime);
			array[2] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(2));
			dateTime = calendar.AddWeeks(dateTime4, -3);
			// When the week three weeks before the current one starts inside last month, "earlier
			// this month" is dropped and last month is trimmed. Example: today 10 March with the
			// week starting 8 March gives 15 February, so last month becomes 1–14 February and the
			// weekly slots cover 15–21 February, 22–28 February and 1–7 March.
			if (dateTime > StartOfMonth(dateTime3))
			{
				array[3] = new OutlookDateRange(StartOfMonth(dateTime3), dateTime.AddDays(-1.0), DateRangeType.DateRange, this.GetOutlookDateName(3));
			}
			else
			{
				array[2].max = dateTime.AddDays(-1.0);
				array[3] = new OutlookDateRange(null, DateRangeType.Empty, string.Empty);
			}
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[4] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(4));
			dateTime = dateTime2.AddDays(1.0);
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[5] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(5));
			dateTime = dateTime2.AddDays(1.0);
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[6] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(6));
			dateTime = dateTime3.AddDays(-1.0);
			array[7] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, this.GetOutlookDateName(7));
			// If today is the first day of the week, "last week" would end on yesterday, so it is
			// shortened by one day to avoid overlapping slot 7.
			if (array[6].max == dateTime)
			{
				array[6].max = dateTime.AddDays(-1.0);
			}
			array[8] = new OutlookDateRange(null, DateRangeType.Empty, string.Empty);
			dateTime = dateTime3.AddDays(1.0);
			array[16] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, this.GetOutlookDateName(16));
			dateTime = dateTime4;
			// Walks the current week from its first to its last day, filling slots 9 to 15. When
			// yesterday or tomorrow falls in this week, that day gets the matching caption here
			// and the standalone slot is marked Empty, so it never matches.
			int num = 9;
			while (dateTime <= dateTime5)
			{
				if (dateTime == array[7].min)
				{
					array[7].rangeType = DateRangeType.Empty;
					array[num] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, this.GetOutlookDateName(7));
				}
				else if (dateTime == dateTime3)
				{
					array[num] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, this.GetOutlookDateName(8));
				}
				else if (dateTime == array[16].min)
				{
					array[16].rangeType = DateRangeType.Empty;
					array[num] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, this.GetOutlookDateName(16));
				}
				else
				{
					// Other days of the week use the culture's full day name.
					string dayName = dateTimeFormatInfo.GetDayName(calendar.GetDayOfWeek(dateTime));
					array[num] = new OutlookDateRange(dateTime, dateTime, DateRangeType.DateRange, dayName);
				}
				num++;
				dateTime = dateTime.AddDays(1.0);
			}
			dateTime = dateTime5.AddDays(1.0);
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[17] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(17));
			dateTime = dateTime2.AddDays(1.0);
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[18] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(18));
			dateTime = dateTime2.AddDays(1.0);
			dateTime2 = this.EndOfWeek(calendar, dateTimeFormatInfo, dateTime);
			array[19] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(19));
			// "Later this month" only exists when the third future week ends before the month's
			// last day. Otherwise next month begins the day after that week, which can fall in the
			// middle of a month.
			if (dateTime2 < this.EndOfMonth(calendar, dateTime3))
			{
				array[20] = new OutlookDateRange(dateTime2.AddDays(1.0), this.EndOfMonth(calendar, dateTime3), DateRangeType.DateRange, this.GetOutlookDateName(20));
				dateTime = StartOfMonth(dateTime3.AddMonths(1));
			}
			else
			{
				array[20] = new OutlookDateRange(null, DateRangeType.Empty, string.Empty);
				dateTime = dateTime2.AddDays(1.0);
			}
			dateTime2 = this.EndOfMonth(calendar, dateTime);
			array[21] = new OutlookDateRange(dateTime, dateTime2, DateRangeType.DateRange, this.GetOutlookDateName(21));
			DateTime max = dateTime2.AddDays(1.0);
			// Open-ended slot that matches the first day after next month and everything later.
			array[22] = new OutlookDateRange(max, max, DateRangeType.GreaterThanMaximum, this.GetOutlookDateName(22));
		}

		/// <summary>
		/// First match wins, so slot order decides overlaps. A non-DateTime, non-null value matches
		/// nothing and falls back to slot 0, sorting with nulls.
		/// </summary>
		private int GetOutlookIndex(object value)
		{
			for (int i = 0; i < array.Length; i++)
			{
				OutlookDateRange range = array[i];
				if (range.IsValid(value))
					return i;
			}
			return 0;
		}

		#endregion

		#region IComparer Members

		/// <summary>
		/// Orders by slot index only, so two dates in the same bucket compare as equal. For
		/// example, 3 and 5 February both map to slot 2 and return 0.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			return GetOutlookIndex(x).CompareTo(GetOutlookIndex(y));
		}

		#endregion

		#region Private Members
		private DateTime StartOfWeek(Calendar calendar, DateTimeFormatInfo dtfi, DateTime day)
		{
			DayOfWeek dayOfWeek = calendar.GetDayOfWeek(day);
			DayOfWeek firstDayOfWeek = dtfi.FirstDayOfWeek;
			// Steps back to the culture's first day of the week. Example: first day Monday (1) and
			// day Sunday (0) gives 1, adjusted to −6, which is the previous Monday. A Wednesday
			// (3) gives −2.
			int num = (int)(firstDayOfWeek - dayOfWeek);
			if (num > 0)
			{
				num -= 7;
			}
			return day.AddDays((double)num);
		}

		private DateTime EndOfWeek(Calendar calendar, DateTimeFormatInfo dtfi, DateTime day)
		{
			return this.StartOfWeek(calendar, dtfi, day).AddDays(6.0);
		}

		private DateTime StartOfMonth(DateTime day)
		{
			return new DateTime(day.Year, day.Month, 1);
		}

		/// <summary>
		/// The number of days comes from the culture calendar, applied to the DateTime year and
		/// month.
		/// </summary>
		private DateTime EndOfMonth(Calendar calendar, DateTime day)
		{
			return new DateTime(day.Year, day.Month, calendar.GetDaysInMonth(day.Year, day.Month));
		}
		#endregion

		#region Internal Members

		/// <summary>
		/// Gets the caption of the range in which the value falls.
		/// </summary>
		internal string GetOutlookRangeName(object value)
		{
			// Returns the caption of the first matching slot, or slot 0's caption when nothing
			// matches.
			int index = GetOutlookIndex(value);
			return array[index].name;
		}

		#endregion

		#region Internal Types
		internal enum DateRangeType
		{
			NullDate,
			DateRange,
			LessThanMinimum,
			GreaterThanMaximum,
			Empty
		}

		/// <summary>
		/// One bucket. Min and max are date-only bounds for DateRange entries, and nullValue is
		/// used only by the NullDate entry.
		/// </summary>
		internal class OutlookDateRange
		{
			internal object nullValue;
			internal DateTime min;
			internal DateTime max;
			internal string name;
			internal DateRangeComparer.DateRangeType rangeType;

			internal OutlookDateRange(DateTime min, DateTime max, DateRangeComparer.DateRangeType rangeType, string name)
			{
				this.min = min;
				this.max = max;
				this.name = name;
				this.rangeType = rangeType;
			}

			internal OutlookDateRange(object nullValue, DateRangeComparer.DateRangeType rangeType, string name)
			{
				this.nullValue = nullValue;
				this.name = name;
				this.rangeType = rangeType;
			}

			internal bool IsValid(object value)
			{
				if (this.rangeType == DateRangeComparer.DateRangeType.NullDate)
				{
					// Matches null, DBNull.Value, or the exact nullValue reference given to
					// Refresh.
					if (value == null || value == DBNull.Value || value == this.nullValue)
					{
						return true;
					}
					return false;
				}
				else
				{
					DateTime dt;
					if (value is DateTime)
					{
						dt = (DateTime)value;
					}
					else
					{
						// Any non-DateTime value fails every non-null slot.
						return false;
					}
					switch (this.rangeType)
					{
						case DateRangeComparer.DateRangeType.LessThanMinimum:
							return dt < this.min;
						case DateRangeComparer.DateRangeType.GreaterThanMaximum:
							return dt >= this.max;
						case DateRangeComparer.DateRangeType.DateRange:
							{
								// Max is inclusive by whole day: a value at 14:30 on the max date
								// still matches because the bound is moved to the next midnight.
								DateTime max = this.max.AddDays(1.0);
								return dt >= this.min && dt < max;
							}
					}
					// Empty and NullDate types reach here and never match a date.
					return false;
				}
			}
		}
		#endregion
	}
}
