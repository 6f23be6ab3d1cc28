/*
 * Expands a working-hour recurrence pattern into the concrete hour ranges that fall inside a date
 * range. GetHourRanges clips the request against the pattern's start and end dates and counts the
 * calendar days the range touches. It then passes the first day and that count to the helper for
 * the pattern's RecurrenceType. Each helper walks the days one at a time and applies a per-day
 * occurrence test. For every match it clones the pattern's HourRange for that day of the week,
 * using the pattern's start and end times.
 */
namespace Janus.Windows.Schedule
{
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using Janus.Windows.Schedule.EditControls;

  /// <summary>
  /// Represents the days hours that occur in a specified range of times on a certain day of the week.
  /// </summary>
  internal class WorkingHourRecurrenceEvaluator : RecurrenceCalculator
  {
    #region Variable declaration

    /// <summary>
    /// The first day of the week goes into MonthViewStartDay, which the Nth helpers pass to
    /// GetOccurrenceDate; the work week goes into WeekDays.
    /// </summary>
    internal WorkingHourRecurrenceEvaluator(WorkingHourRecurrencePattern pattern, ScheduleDayOfWeek firstDayOfWeek, ScheduleDayOfWeek workWeek)
      : base(pattern)
    {
      this.MonthViewStartDay = firstDayOfWeek;
      this.WeekDays = workWeek;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Returns the recurrence pattern as a WorkingHourRecurrencePattern object.
    /// </summary>
    private WorkingHourRecurrencePattern Pattern
    {
      // This is an as-cast, so it yields null when rpBase holds some other pattern type.
      get
      {
        return this.rpBase as WorkingHourRecurrencePattern;
      }
    }
    internal ScheduleHourRange[] GetHourRanges(DateRange g)
    {
      // appointmentStartTime holds the pattern end date from GetPatternEndDate. The Nth helpers
      // compare days against it directly, and the other helpers pass it to their occurrence tests.
      DateTime appointmentStartTime = base.GetPatternEndDate();
      ArrayList arrayList = null;

      // No ranges when the pattern end date falls before the range start or the range ends on
      // or before the pattern start.
      if (appointmentStartTime < g.Start || g.End <= this.Pattern.PatternStartDate)
      {
        return new ScheduleHourRange[0];
      }
      // Counts the days touched, measuring from midnight of the start day and rounding any
      // fraction up. A start of 3 March 14:00 and an end of 5 March 06:00 give 2.25 days, so there
      // are 3 iterations, for 3, 4 and 5 March. An end of exactly 5 March 00:00 gives 2, which
      // leaves 5 March out.
      TimeSpan timeSpan2 = g.End - g.Start.Date;
      double iterationCount = timeSpan2.TotalDays;
      if (iterationCount > (int)iterationCount)
      {
        iterationCount++;
      }
      int iterations = (int)iterationCount;

      // A range whose end equals its start at midnight measures zero days, yet it still gets one
      // iteration for that day. A negative count leaves every loop empty.
      if (iterations == 0 && g.End >= g.Start)
      {
        iterations = iterations + 1;
      }

      switch (this.Pattern.RecurrenceType)
      {
        case RecurrenceType.Daily:
          arrayList = this.GetDailyHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
        case RecurrenceType.Weekly:
          arrayList = this.GetWeeklyHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
        case RecurrenceType.Monthly:
          arrayList = this.GetMonthlyHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
        case RecurrenceType.MontNth:
          arrayList = this.GetMonthlyNthHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
        case RecurrenceType.Yearly:
          arrayList = this.GetYearlyHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
        case RecurrenceType.YearNth:
          arrayList = this.GetYearlyNthHourRanges(g.Start.Date, appointmentStartTime, iterations);
          break;
      }

      // Copies the matches into a typed array in day order; an empty list gives an empty array.
      if (arrayList.Count > 0)
      {
        ScheduleHourRange[] hourRanges = new ScheduleHourRange[arrayList.Count];

        for (int i = 0; i < arrayList.Count; i++)
        {
          ScheduleHourRange hourRange = (ScheduleHourRange)arrayList[i];
          hourRanges.SetValue(hourRange, i);
        }

        return hourRanges;
      }

      return new ScheduleHourRange[0];
    }
    /// <summary>
    /// Yearly variant: IsYearlyOccurrence decides each day in the window.
    /// </summary>
    internal ArrayList GetYearlyHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();

      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);

        if (this.IsYearlyOccurrence(nthTimeSpan, appointmentStartTime))
        {
          ScheduleHourRange hourRange =
            this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
          arrayList.Add(hourRange);
        }
      }
      return arrayList;
    }

    /// <summary>
    /// isFirstDate starts true and is raised again on every 1st of a month. As a result, the
    /// occurrence day is computed once per month, on the first in-bounds day that falls in
    /// MonthOfYear. Until then occurrence stays -1, so no day can match.
    /// </summary>
    internal ArrayList GetYearlyNthHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();
      bool isFirstDate = true;
      int occurrence = -1;

      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);

        if (nthTimeSpan.Day == 1)
        {
          isFirstDate = true;
        }

        // Only days between PatternStartDate and the pattern end date are considered, with both
        // ends included.
        if (nthTimeSpan >= this.Pattern.PatternStartDate && nthTimeSpan <= appointmentStartTime)
        {
          if (isFirstDate && nthTimeSpan.Month == this.Pattern.MonthOfYear)
          {
            occurrence =
              ScheduleUtility.GetOccurrenceDate(nthTimeSpan,
                      this.Pattern.DayOfWeek, this.Pattern.OccurrenceInMonth, this.MonthViewStartDay).Day;
            isFirstDate = false;
          }

          // A day matches only when it is the computed day of the month and lies in MonthOfYear.
          if (nthTimeSpan.Day == occurrence && nthTimeSpan.Month == this.Pattern.MonthOfYear)
          {
            ScheduleHourRange hourRange =
              this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
            arrayList.Add(hourRange);
          }
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Computes the occurrence day once per month, as the yearly Nth case does, but for every
    /// month. The match itself is decided by IsMonthNthOccurrence from the base class.
    /// </summary>
    internal ArrayList GetMonthlyNthHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();
      bool isFirstDate = true;
      int occurrence = -1;

      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);

        if (nthTimeSpan.Day == 1)
        {
          isFirstDate = true;
        }

        if (nthTimeSpan >= this.Pattern.PatternStartDate && nthTimeSpan <= appointmentStartTime)
        {
          if (isFirstDate)
          {
            occurrence =
              ScheduleUtility.GetOccurrenceDate(nthTimeSpan,
                      this.Pattern.DayOfWeek, this.Pattern.OccurrenceInMonth, this.MonthViewStartDay).Day;
            isFirstDate = false;
          }

          if (base.IsMonthNthOccurrence(nthTimeSpan, appointmentStartTime, occurrence))
          {
            ScheduleHourRange hourRange =
              this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
            arrayList.Add(hourRange);
          }
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Monthly variant: IsMonthlyOccurrence decides each day.
    /// </summary>
    internal ArrayList GetMonthlyHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();

      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);

        if (this.IsMonthlyOccurrence(nthTimeSpan, appointmentStartTime))
        {
          ScheduleHourRange hourRange =
            this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
          arrayList.Add(hourRange);
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Weekly variant: IsWeeklyOccurrence decides each day.
    /// </summary>
    internal ArrayList GetWeeklyHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();
      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);
        if (this.IsWeeklyOccurrence(nthTimeSpan, appointmentStartTime))
        {
          ScheduleHourRange hourRange =
            this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
          arrayList.Add(hourRange);
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Daily variant: IsDailyOccurrence decides each day.
    /// </summary>
    internal ArrayList GetDailyHourRanges(DateTime startTime, DateTime appointmentStartTime, int iterations)
    {
      DateTime nthTimeSpan;
      ArrayList arrayList = new ArrayList();
      for (int i = 0; i < iterations; i++)
      {
        nthTimeSpan = startTime.AddDays(i);
        if (this.IsDailyOccurrence(nthTimeSpan, appointmentStartTime))
        {
          ScheduleHourRange hourRange =
            this.Pattern.HourRange.CloneFor(ScheduleUtility.ToScheduleDayOfWeek(nthTimeSpan.DayOfWeek), this.Pattern.StartTime, this.Pattern.EndTime);
          arrayList.Add(hourRange);
        }
      }
      return arrayList;
    }

    #endregion
  }
}
