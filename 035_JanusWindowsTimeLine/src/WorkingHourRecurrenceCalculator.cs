/*
 * Expands a working-hour recurrence pattern into per-day hour ranges over a requested date window.
 * GetOccurrences checks the window against the pattern's bounds, counts the days it spans and
 * picks one Recur* method by RecurrenceType. Each Recur* method walks the window one day at a time
 * and decides with a base-class predicate, or its own nth-weekday test, whether the day matches.
 * For each match it clones the pattern's HourRange for that weekday, using the pattern's StartTime
 * and EndTime. The pattern is read through GetPattern on each use, so changes made to it between
 * calls are picked up.
 */
using System.Collections;
using System;
using Janus.Windows.Common.Layouts;
using DayOfWeek=Janus.Windows.TimeLine.DayOfWeek;

namespace Janus.Windows.TimeLine
{
    using System;
	using System.Collections;
	using System.Windows.Forms;

#pragma warning disable
	
	internal class WorkingHourRecurrenceCalculator : RecurrenceCalculator
	{
		#region Constructors

		/// <summary>
		/// workWeek is a combination of day flags, for example Monday | Tuesday from the pattern's
		/// fallback, and is kept in weekDays next to firstDayOfWeek.
		/// </summary>
		internal WorkingHourRecurrenceCalculator(WorkingHourRecurrencePattern pattern, DayOfWeek firstDayOfWeek, DayOfWeek workWeek) : base(pattern)
		{
			this.firstDayOfWeek = firstDayOfWeek;
			this.weekDays = workWeek;
		}
		#endregion

        #region Properties
        [System.Runtime.CompilerServices.SpecialName]
		private WorkingHourRecurrencePattern GetPattern()
		{
			// The as-cast yields null if the pattern given to the base constructor is not a
			// WorkingHourRecurrencePattern, and every Recur* method dereferences the result, so
			// this calculator must be built from such a pattern.
			return this.pattern as WorkingHourRecurrencePattern;
		}
        #endregion

		#region Methods
		internal TimeLineHourRange[] GetOccurrences(DateRange range)
		{
			// This local holds the value of GetPatternEndDate, not the start date; it is passed to
			// each Recur* method as the last date allowed.
			DateTime patternStartDate = this.GetPatternEndDate();

			ArrayList occurrenceDates = null;

			// A window that starts after that end bound, or ends on or before the pattern's start
			// date, cannot hold an occurrence, so an empty array is returned without walking any
			// days.
			if (patternStartDate < range.Start || range.End <= this.GetPattern().PatternStartDate)
			{
				return new TimeLineHourRange[0];
			}

			double num;
			// Whole days in the window, rounded up: 2.25 days becomes 3.25 after the increment and
			// truncates to 3, so a partial last day is still visited.
			num = range.End.Subtract(range.Start).TotalDays;
			if (num > (int)num)
				++num;

			int count = (int)num;

			if (count == 0 && range.End > range.Start)
			{
				count++;
			}
			// Every branch starts from the window's midnight, so the day-by-day walk lines up with
			// calendar dates.
			switch (this.GetPattern().RecurrenceType)
			{
				case RecurrenceType.Daily:
					occurrenceDates = RecurDaily(range.Start.Date, patternStartDate, count);
					break;
				case RecurrenceType.Weekly:
					occurrenceDates = RecurWeekly(range.Start.Date, patternStartDate, count);
					break;
				case RecurrenceType.Monthly:
					occurrenceDates = RecurMonthly(range.Start.Date, patternStartDate, count);
					break;
				case RecurrenceType.MontNth:
					occurrenceDates = RecurMonthNth(range.Start.Date, patternStartDate, count);
					break;
				case RecurrenceType.Yearly:
					occurrenceDates = RecurYearly(range.Start.Date, patternStartDate, count);
					break;
				case RecurrenceType.YearNth:
					occurrenceDates = RecurYearNth(range.Start.Date, patternStartDate, count);
					break;
			}

			// Copies the untyped ArrayList into a typed array; no matches gives an empty array.
			if (occurrenceDates.Count > 0)
			{
				TimeLineHourRange[] occurrences = new TimeLineHourRange[occurrenceDates.Count];

				for (int i = 0; i < occurrenceDates.Count; i++)
				{
					TimeLineHourRange hourRange = (TimeLineHourRange)occurrenceDates[i];
					occurrences.SetValue(hourRange, i);
				}

				return occurrences;
			}
			else
			{
				return new TimeLineHourRange[0];
			}
		}

		internal System.Collections.ArrayList RecurDaily(DateTime rangeStart, DateTime patternStart, int count)
		{
			DateTime recurrentDate;
			ArrayList hourRanges = new ArrayList();

			for (int i = 0; i < count; i++)
			{

				// Visits count consecutive days from rangeStart; IsDailyOccurrence decides each
				// day, and each match yields one hour range cloned for that day's weekday.
				recurrentDate = rangeStart.AddDays(i);
				if (IsDailyOccurrence(recurrentDate, patternStart))
				{
					TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
					hourRanges.Add(hourRange);
				}

			}

			return hourRanges;
		}

		internal System.Collections.ArrayList RecurYearNth(DateTime rangeStart, DateTime patternStart, int count)
		{
			ArrayList hourRanges = new ArrayList();
			// firstDayInMonth limits the nth-weekday lookup to once per month; it starts true so
			// that a window opening mid-month still runs the lookup, and it is set again on each
			// 1st.
			bool firstDayInMonth = true;
			int dayOfMonth = -1;
			{
				for (int i = 0; i < count; i++)
				{
					DateTime recurrentDate;
					recurrentDate = rangeStart.AddDays(i);
					if (recurrentDate.Day == 1)
						firstDayInMonth = true;

					// Only days from the pattern's start date up to the end bound are considered.
					if (recurrentDate >= this.GetPattern().PatternStartDate && recurrentDate <= patternStart)
					{

						// Trace with MonthOfYear 3: the first in-bound March day computes
						// dayOfMonth from GetOccurrenceDate for the pattern's DayOfWeek and
						// OccurrenceInMonth, and later March days reuse that number.
						if (firstDayInMonth && recurrentDate.Month == this.GetPattern().MonthOfYear)
						{
							dayOfMonth = TimeLineHelper.GetOccurrenceDate(recurrentDate, this.GetPattern().DayOfWeek, this.GetPattern().OccurrenceInMonth).Day;
							firstDayInMonth = false;
						}
						// Both day and month are checked because dayOfMonth keeps its last value,
						// or -1 before any lookup, through the other months.
						if (recurrentDate.Day == dayOfMonth && recurrentDate.Month == this.GetPattern().MonthOfYear)
						{
							TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
							hourRanges.Add(hourRange);
						}
					}
				}
			}

			return hourRanges;
		}

		internal System.Collections.ArrayList RecurMonthNth(DateTime rangeStart, DateTime patternStart, int count)
		{
			DateTime recurrentDate;
			ArrayList hourRanges = new ArrayList();

			bool firstDayInMonth = true;
			int dayOfMonth = -1;
			for (int i = 0; i < count; i++)
			{
				recurrentDate = rangeStart.AddDays(i);
				if (recurrentDate.Day == 1)
					firstDayInMonth = true;

				if (recurrentDate >= this.GetPattern().PatternStartDate && recurrentDate <= patternStart)
				{
					if (firstDayInMonth)
					{
						// The once-per-month lookup works as in RecurYearNth but runs for every
						// month; the resulting day number goes to IsMonthNthOccurrence, which
						// makes the final decision.
						dayOfMonth = TimeLineHelper.GetOccurrenceDate(recurrentDate, this.GetPattern().DayOfWeek, this.GetPattern().OccurrenceInMonth).Day;
						firstDayInMonth = false;
					}

					if (base.IsMonthNthOccurrence(recurrentDate, patternStart, dayOfMonth))
					{
						TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
						hourRanges.Add(hourRange);
					}
				}

			}


			return hourRanges;
		}

		internal System.Collections.ArrayList RecurMonthly(DateTime rangeStart, DateTime patternStart, int count)
		{
			DateTime recurrentDate;
			ArrayList hourRanges = new ArrayList();

			for (int i = 0; i < count; i++)
			{
				// The walk is the same as in RecurDaily, with IsMonthlyOccurrence as the test.
				recurrentDate = rangeStart.AddDays(i);
				if (IsMonthlyOccurrence(recurrentDate, patternStart))
				{
					TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
					hourRanges.Add(hourRange);
				}
			}


			return hourRanges;
		}

		internal System.Collections.ArrayList RecurWeekly(DateTime rangeStart, DateTime patternStart, int count)
		{
			DateTime recurrentDate;
			ArrayList hourRanges = new ArrayList();


			for (int i = 0; i < count; i++)
			{
				// The walk is the same as in RecurDaily, with IsWeeklyOccurrence as the test.
				recurrentDate = rangeStart.AddDays(i);
				if (IsWeeklyOccurrence(recurrentDate, patternStart))
				{
					TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
					hourRanges.Add(hourRange);
				}
			}

			return hourRanges;
		}

		internal System.Collections.ArrayList RecurYearly(DateTime rangeStart, DateTime patternStart, int count)
		{
			DateTime recurrentDate;
			ArrayList hourRanges = new ArrayList();


			for (int i = 0; i < count; i++)
			{
				// The walk is the same as in RecurDaily, with IsYearlyOccurrence as the test.
				recurrentDate = rangeStart.AddDays(i);
				if (IsYearlyOccurrence(recurrentDate, patternStart))
				{
					TimeLineHourRange hourRange = this.GetPattern().HourRange.ClonByDayOfWeek(TimeLineHelper.ToTimeLineDayOfWeek(recurrentDate.DayOfWeek), this.GetPattern().StartTime, this.GetPattern().EndTime);
					hourRanges.Add(hourRange);
				}
			}

			return hourRanges;
		}

		#endregion
	}
#pragma warning restore
}
