/*
 * Sorts and captions date values by placing each in one of 23 groups built relative to Today. The
 * groups run from empty values through older dates, last month, recent weeks and each day of the
 * current week, to coming weeks and months. FindGroupIndex returns the first group whose Matches
 * accepts a value. Compare and GetGroupCaption both use that index, so values sort by group
 * position and tie within a group. Slots with nothing to cover get the None kind and never match.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Janus.Windows.GridEX.Internal
{
	internal partial class OutlookDateGroupComparer : IComparer
	{
		internal DateTime Today
		{
			get
			{
				return this.today;
			}
			set
			{
				// Rebuilds every group with a null empty value, replacing any earlier table.
				this.today = value;
				this.BuildGroups(null);
			}
		}

		/// <summary>
		/// Maps a group index to the grid's built-in caption; index 0 and any unlisted index get
		/// the empty-date text.
		/// </summary>
		private string GetGroupText(int index)
		{
			GridEXBuiltInText value;
			switch (index)
			{
			case 1:
				value = GridEXBuiltInText.OutlookDateOlder;
				break;
			case 2:
				value = GridEXBuiltInText.OutlookDateLastMonth;
				break;
			case 3:
				value = GridEXBuiltInText.OutlookDateEarlierThisMonth;
				break;
			case 4:
				value = GridEXBuiltInText.OutlookDateThreeWeeksAgo;
				break;
			case 5:
				value = GridEXBuiltInText.OutlookDateTwoWeeksAgo;
				break;
			case 6:
				value = GridEXBuiltInText.OutlookDateLastWeek;
				break;
			case 17:
				value = GridEXBuiltInText.OutlookDateNextWeek;
				break;
			case 18:
				value = GridEXBuiltInText.OutlookDateTwoWeeksAway;
				break;
			case 19:
				value = GridEXBuiltInText.OutlookDateThreeWeeksAway;
				break;
			case 20:
				value = GridEXBuiltInText.OutlookDateLaterThisMonth;
				break;
			case 21:
				value = GridEXBuiltInText.OutlookDateNextMonth;
				break;
			case 22:
				value = GridEXBuiltInText.OutlookDateBeyondNextMonth;
				break;
			case 8:
				value = GridEXBuiltInText.OutlookDateToday;
				break;
			case 7:
				value = GridEXBuiltInText.OutlookDateYesterday;
				break;
			case 16:
				value = GridEXBuiltInText.OutlookDateTomorrow;
				break;
			default:
				value = GridEXBuiltInText.OutlookDateEmpty;
				break;
			}
			return this.grid.BuiltInTexts[value];
		}

		/// <summary>
		/// Fills the slots in index order; later groups reuse dates computed for earlier ones.
		/// </summary>
		private void BuildGroups(object emptyValue)
		{
			this.groups = new OutlookDateGroupComparer.DateGroup[23];
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
			DateTime currentDate = this.Today;
			DateTime weekStart = this.GetStartOfWeek(calendar, dateTimeFormat, currentDate);
			DateTime weekEnd = this.GetEndOfWeek(calendar, dateTimeFormat, currentDate);
			this.groups[0] = new OutlookDateGroupComparer.DateGroup(emptyValue, OutlookDateGroupComparer.DateGroupKind.NullValue, this.GetGroupText(0));
			// Older is everything before the first day of last month; last month starts out
			// running to its final day.
			DateTime dateTime = this.GetFirstDayOfMonth(currentDate.AddMonths(-1));
			this.groups[1] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Before, this.GetGroupText(1));
			DateTime endDate = this.GetLastDayOfMonth(calendar, dateTime);
			this.groups[2] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(2));
			dateTime = calendar.AddWeeks(weekStart, -3);
			// Three weeks before this week's start decides the split: with the week starting on
			// the 29th that is the 8th, later than the 1st, so group 3 is the 1st to the 7th;
			// starting on the 22nd it is the 1st, so group 3 is disabled and last month ends the
			// day before.
			if (dateTime > this.GetFirstDayOfMonth(currentDate))
			{
				this.groups[3] = new OutlookDateGroupComparer.DateGroup(this.GetFirstDayOfMonth(currentDate), dateTime.AddDays(-1.0), OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(3));
			}
			else
			{
				this.groups[2].EndDate = dateTime.AddDays(-1.0);
				this.groups[3] = new OutlookDateGroupComparer.DateGroup(null, OutlookDateGroupComparer.DateGroupKind.None, "");
			}
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[4] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(4));
			// Each following week starts the day after the previous one ends, giving two weeks ago
			// and then last week.
			dateTime = endDate.AddDays(1.0);
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[5] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(5));
			dateTime = endDate.AddDays(1.0);
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[6] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(6));
			dateTime = currentDate.AddDays(-1.0);
			this.groups[7] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(7));
			// Slot 8 never matches; today is matched by its slot in the current-week loop.
			this.groups[8] = new OutlookDateGroupComparer.DateGroup(null, OutlookDateGroupComparer.DateGroupKind.None, "");
			dateTime = currentDate.AddDays(1.0);
			this.groups[TomorrowGroup] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(TomorrowGroup));
			dateTime = weekStart;
			// Slots 9 to 15 hold one day each of the current week. Yesterday and tomorrow take
			// their captions here when they fall in the week, disabling slots 7 and 16. Other days
			// get the culture's day name.
			int num = 9;
			while (dateTime <= weekEnd)
			{
				if (dateTime == this.groups[7].StartDate)
				{
					this.groups[7].Kind = OutlookDateGroupComparer.DateGroupKind.None;
					this.groups[num] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(7));
				}
				else if (dateTime == currentDate)
				{
					this.groups[num] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(8));
				}
				else if (dateTime == this.groups[TomorrowGroup].StartDate)
				{
					this.groups[TomorrowGroup].Kind = OutlookDateGroupComparer.DateGroupKind.None;
					this.groups[num] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(TomorrowGroup));
				}
				else
				{
					string dayName = dateTimeFormat.GetDayName(calendar.GetDayOfWeek(dateTime));
					this.groups[num] = new OutlookDateGroupComparer.DateGroup(dateTime, dateTime, OutlookDateGroupComparer.DateGroupKind.Range, dayName);
				}
				num++;
				dateTime = dateTime.AddDays(1.0);
			}
			// Next week, two weeks away and three weeks away follow the current week back to back.
			dateTime = weekEnd.AddDays(1.0);
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[NextWeekGroup] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(NextWeekGroup));
			dateTime = endDate.AddDays(1.0);
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[TwoWeeksAwayGroup] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(TwoWeeksAwayGroup));
			dateTime = endDate.AddDays(1.0);
			endDate = this.GetEndOfWeek(calendar, dateTimeFormat, dateTime);
			this.groups[ThreeWeeksAwayGroup] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(ThreeWeeksAwayGroup));
			// If three weeks away ends on the 25th of a 30-day month, group 20 is the 26th to the
			// 30th and next month starts on the 1st; otherwise next month starts the day after
			// three weeks away ends.
			if (endDate < this.GetLastDayOfMonth(calendar, currentDate))
			{
				this.groups[LaterThisMonthGroup] = new OutlookDateGroupComparer.DateGroup(endDate.AddDays(1.0), this.GetLastDayOfMonth(calendar, currentDate), OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(LaterThisMonthGroup));
				dateTime = this.GetFirstDayOfMonth(currentDate.AddMonths(1));
			}
			else
			{
				this.groups[LaterThisMonthGroup] = new OutlookDateGroupComparer.DateGroup(null, OutlookDateGroupComparer.DateGroupKind.None, "");
				dateTime = endDate.AddDays(1.0);
			}
			endDate = this.GetLastDayOfMonth(calendar, dateTime);
			this.groups[NextMonthGroup] = new OutlookDateGroupComparer.DateGroup(dateTime, endDate, OutlookDateGroupComparer.DateGroupKind.Range, this.GetGroupText(NextMonthGroup));
			// Next month is checked first and keeps its last day, so only later dates reach this
			// From group.
			this.groups[BeyondNextMonthGroup] = new OutlookDateGroupComparer.DateGroup(endDate, endDate, OutlookDateGroupComparer.DateGroupKind.From, this.GetGroupText(BeyondNextMonthGroup));
		}

		/// <summary>
		/// Earlier slots win any overlap; a value no slot accepts, such as a non-date object, falls
		/// into slot 0.
		/// </summary>
		private int FindGroupIndex(object value)
		{
			for (int index = 0; index < this.groups.Length; index++)
			{
				OutlookDateGroupComparer.DateGroup group = this.groups[index];
				if (group.Matches(value))
				{
					return index;
				}
			}
			return 0;
		}

		/// <summary>
		/// Sorting by slot puts empty values first, then groups from oldest to farthest ahead;
		/// dates in one group compare equal.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			int num = this.FindGroupIndex(x);
			int value = this.FindGroupIndex(y);
			return num.CompareTo(value);
		}

		/// <summary>
		/// Steps back to the culture's first weekday, keeping the time of day: with Monday first, a
		/// Wednesday gives -2 days, and a Sunday gives 1, which becomes 1 - 7 = -6.
		/// </summary>
		private DateTime GetStartOfWeek(Calendar calendar, DateTimeFormatInfo format, DateTime date)
		{
			DayOfWeek dayOfWeek = calendar.GetDayOfWeek(date);
			DayOfWeek firstDayOfWeek = format.FirstDayOfWeek;
			int num = (int)firstDayOfWeek - (int)dayOfWeek;
			if (num > 0)
			{
				num -= 7;
			}
			return date.AddDays((double)num);
		}

		private DateTime GetEndOfWeek(Calendar calendar, DateTimeFormatInfo format, DateTime date)
		{
			return this.GetStartOfWeek(calendar, format, date).AddDays(6.0);
		}

		/// <summary>
		/// Built from year and month alone, so the time of day is dropped; GetLastDayOfMonth does
		/// the same.
		/// </summary>
		private DateTime GetFirstDayOfMonth(DateTime date)
		{
			return new DateTime(date.Year, date.Month, 1);
		}

		private DateTime GetLastDayOfMonth(Calendar calendar, DateTime date)
		{
			return new DateTime(date.Year, date.Month, calendar.GetDaysInMonth(date.Year, date.Month));
		}

		internal string GetGroupCaption(object value)
		{
			int num = this.FindGroupIndex(value);
			return this.groups[num].Text;
		}

		private const int EmptyGroup = 0;

		private const int OlderGroup = 1;

		private const int LastMonthGroup = 2;

		private const int EarlierThisMonthGroup = 3;

		private const int ThreeWeeksAgoGroup = 4;

		private const int TwoWeeksAgoGroup = 5;

		private const int LastWeekGroup = 6;

		private const int YesterdayGroup = 7;

		private const int TodayGroup = 8;

		private const int FirstDayOfWeekGroup = 9;

		private const int LastDayOfWeekGroup = 15;

		private const int TomorrowGroup = 16;

		private const int NextWeekGroup = 17;

		private const int TwoWeeksAwayGroup = 18;

		private const int ThreeWeeksAwayGroup = 19;

		private const int LaterThisMonthGroup = 20;

		private const int NextMonthGroup = 21;

		private const int BeyondNextMonthGroup = 22;

		/// <summary>
		/// One entry per slot constant above, rebuilt whole by BuildGroups.
		/// </summary>
		private OutlookDateGroupComparer.DateGroup[] groups;

		private GridEX grid;

		private DateTime today;

		internal partial class DateGroup
		{
			internal bool Matches(object value)
			{
				if (this.Kind == OutlookDateGroupComparer.DateGroupKind.NullValue)
				{
					// EmptyValue is compared by reference, since both operands are typed object.
					return value == null || value == DBNull.Value || value == this.EmptyValue;
				}
				if (!(value is DateTime))
				{
					return false;
				}
				DateTime dateTime = (DateTime)value;
				switch (this.Kind)
				{
				case OutlookDateGroupComparer.DateGroupKind.Before:
					return dateTime < this.StartDate;
				case OutlookDateGroupComparer.DateGroupKind.From:
					return dateTime >= this.EndDate;
				case OutlookDateGroupComparer.DateGroupKind.Range:
				{
					// Includes all of the EndDate day: anything before the following midnight
					// matches.
					DateTime dateTime2 = this.EndDate.AddDays(1.0);
					return dateTime >= this.StartDate && dateTime < dateTime2;
				}
				// None never matches.
				default:
					return false;
				}
			}

			internal object EmptyValue;

			internal DateTime StartDate;

			internal DateTime EndDate;

			internal string Text;

			internal OutlookDateGroupComparer.DateGroupKind Kind;
		}

		internal enum DateGroupKind
		{
			NullValue,
			Range,
			Before,
			From,
			None
		}
	}
}
