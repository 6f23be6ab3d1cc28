/*
 * Finds occurrences of a recurring pattern by checking calendar days one at a time against the
 * pattern's type, interval and end rules. GetOccurrenceFrom begins by asking GetPatternEndDate for
 * the last allowed date. It then walks forward from a start day and hands each day to the
 * Is…Occurrence test for the pattern's RecurrenceType. The first day that passes is returned.
 * Weekly logic depends on firstDayOfWeek through GetNextWeekStart, and the daily weekday modes
 * test days against the weekDays set. When no day qualifies, the pattern's start date is returned.
 */
using System;

namespace Janus.Windows.TimeLine
{
  internal class RecurrenceCalculator
  {
    /// <summary>
    /// The recurrence settings every calculation reads; it is only read here, never modified.
    /// </summary>
    internal RecurrencePatternBase pattern;
    /// <summary>
    /// The first day of a week, used to decide where a week ends when counting weekly occurrences;
    /// it defaults to Sunday.
    /// </summary>
    internal DayOfWeek firstDayOfWeek;
    /// <summary>
    /// Set of days combined as bit flags, tested by the daily modes that pick days by weekday; it
    /// starts with all seven days.
    /// </summary>
    internal DayOfWeek weekDays;

    internal RecurrenceCalculator(RecurrencePatternBase pattern)
    {
      this.pattern = pattern;
      this.firstDayOfWeek = DayOfWeek.Sunday;
      this.weekDays = DayOfWeek.Sunday | DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday | DayOfWeek.Saturday;
    }

    /// <summary>
    /// Returns the first qualifying date on or after start, clamped up to the pattern start. A
    /// start past PatternEndDate, or a scan that finds nothing, yields PatternStartDate. The scan
    /// covers at most the whole days between start and the pattern end date, so an open-ended
    /// pattern can be scanned for a very large number of days.
    /// </summary>
    internal DateTime GetOccurrenceFrom(DateTime start)
    {
      DateTime endDate = this.GetPatternEndDate();
      if (start < this.pattern.PatternStartDate)
        start = this.pattern.PatternStartDate;
      if (start > this.pattern.PatternEndDate)
        return this.pattern.PatternStartDate;
      // Truncated whole days; the loops below use <= so the final day is still tested.
      int dayCount = (int) endDate.Subtract(start).TotalDays;
      bool newMonth = true;
      int day = -1;
      DateTime dateTime = start;
      switch (this.pattern.RecurrenceType)
      {
        // The target day number depends on the month, so it is recomputed on the first scanned day
        // and again at each first of a month before the day test runs.
        case RecurrenceType.MontNth:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (dateTime.Day == 1)
              newMonth = true;
            if (newMonth)
            {
              DateTime andOccurrenceNumber = TimeLineHelper.GetOccurrenceDate(dateTime, this.pattern.DayOfWeek, this.pattern.OccurrenceInMonth);
              day = andOccurrenceNumber.Day;
              newMonth = false;
            }
            if (this.IsMonthNthOccurrence(dateTime, endDate, day))
              return dateTime;
          }
          break;
        case RecurrenceType.Daily:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (this.IsDailyOccurrence(dateTime, endDate))
              return dateTime;
          }
          break;
        case RecurrenceType.Weekly:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (this.IsWeeklyOccurrence(dateTime, endDate))
              return dateTime;
          }
          break;
        case RecurrenceType.Monthly:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (this.IsMonthlyOccurrence(dateTime, endDate))
              return dateTime;
          }
          break;
        case RecurrenceType.Yearly:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (this.IsYearlyOccurrence(dateTime, endDate))
              return dateTime;
          }
          break;
        // Only the month named by MonthOfYear gets a target day; newMonth stays set through other
        // months so that month's first scanned day triggers the computation.
        case RecurrenceType.YearNth:
          for (int index = 0; index <= dayCount; ++index)
          {
            dateTime = start.AddDays((double) index);
            if (dateTime.Day == 1)
              newMonth = true;
            if (dateTime >= this.pattern.PatternStartDate && dateTime <= endDate)
            {
              if (newMonth && dateTime.Month == this.pattern.MonthOfYear)
              {
                DateTime andOccurrenceNumber = TimeLineHelper.GetOccurrenceDate(dateTime, this.pattern.DayOfWeek, this.pattern.OccurrenceInMonth);
                day = andOccurrenceNumber.Day;
                newMonth = false;
              }
              if (dateTime.Day == day && dateTime.Month == this.pattern.MonthOfYear)
                return dateTime;
            }
          }
          break;
      }
      return this.pattern.PatternStartDate;
    }

    /// <summary>
    /// Returns the next firstDayOfWeek strictly after date, pushed out by Interval-1 more weeks.
    /// Days are shifted to 1..7 before comparing. For example, with Sunday first and date on a
    /// Wednesday, currentDay 4 against firstDay 1 gives 7-3 = 4 days ahead. The same weekday gives
    /// a full 7, and with Interval 2 another 7 days are added.
    /// </summary>
    internal DateTime GetNextWeekStart(DateTime date)
    {
      int currentDay = (int) (date.DayOfWeek + 1);
      int firstDay = (int) (TimeLineHelper.ToSystemDayOfWeek(this.firstDayOfWeek) + 1);
      int daysToAdd = 0;
      if (currentDay > firstDay)
        daysToAdd = 7 - (currentDay - firstDay);
      else if (currentDay == firstDay)
        daysToAdd = 7;
      else if (currentDay < firstDay)
        daysToAdd = 7 - (7 - (firstDay - currentDay));
      DateTime dateTime = date.AddDays((double) daysToAdd);
      if (this.pattern.Interval > 1)
      {
        double days = (double) (7 * (this.pattern.Interval - 1));
        dateTime = dateTime.AddDays(days);
      }
      return dateTime;
    }

    /// <summary>
    /// Gives the last date the pattern may produce. An open-ended pattern yields DateTime.MaxValue
    /// and an explicit end date is returned as stored. In every other case the date of the final
    /// occurrence is worked out from Occurrences and Interval, starting at PatternStartDate plus
    /// StartTime.
    /// </summary>
    internal DateTime GetPatternEndDate()
    {
      if (this.pattern.RecurrenceEndMode == RecurrenceEndMode.NoEndDate)
        return DateTime.MaxValue;
      if (this.pattern.RecurrenceEndMode == RecurrenceEndMode.EndDate)
        return this.pattern.PatternEndDate;
      DateTime add = this.pattern.PatternStartDate.Add(this.pattern.StartTime);
      switch (this.pattern.RecurrenceType)
      {
        case RecurrenceType.MontNth:
          // Moves Occurrences*Interval months past the first of the start month, e.g. a January
          // start with 3 occurrences at interval 1 lands on April 1, and then takes the configured
          // weekday occurrence in that month.
          DateTime andOccurrenceNumber = TimeLineHelper.GetOccurrenceDate(new DateTime(add.Year, add.Month, 1).AddMonths(this.pattern.Occurrences * this.pattern.Interval), this.pattern.DayOfWeek, this.pattern.OccurrenceInMonth);
          return andOccurrenceNumber;
        case RecurrenceType.Daily:
          if (this.pattern.DailyRecurrenceMode == DailyRecurrenceMode.UseInterval)
          {
            // Adds Interval days once per occurrence after the first, e.g. a Jan 1 start with
            // Interval 2 and 3 occurrences gives Jan 5.
            for (int index = 1; index < this.pattern.Occurrences; ++index)
              add = add.AddDays((double) this.pattern.Interval);
            break;
          }
          bool flag = this.pattern.DailyRecurrenceMode == DailyRecurrenceMode.WeekDays;
          int counted = 0;
          DateTime current = add;
          int offset = 0;
          // Steps one day at a time and counts only days that fit the mode, so current ends on the
          // day that made the count reach Occurrences.
          while (counted < this.pattern.Occurrences)
          {
            current = add.AddDays((double) offset);
            ++offset;
            int matchingDay = (int) TimeLineHelper.ToTimeLineDayOfWeek(current.DayOfWeek) & (int) this.weekDays;
            if (flag)
            {
              if (matchingDay != 0)
                ++counted;
            }
            else if (matchingDay == 0)
              ++counted;
          }
          add = current;
          break;
        case RecurrenceType.Monthly:
          // The day is clamped to the month's length, e.g. DayOfMonth 31 landing in April gives
          // April 30; the result carries no time of day.
          for (int index = 1; index < this.pattern.Occurrences; ++index)
            add = add.AddMonths(this.pattern.Interval);
          if (DateTime.DaysInMonth(add.Year, add.Month) < this.pattern.DayOfMonth)
            return new DateTime(add.Year, add.Month, DateTime.DaysInMonth(add.Year, add.Month));
          return new DateTime(add.Year, add.Month, this.pattern.DayOfMonth);
        case RecurrenceType.Yearly:
          int firstIndex = 0;
          // When the start itself is an occurrence it counts as the first one; otherwise an extra
          // Interval of years is added to reach the last one.
          if (this.IsYearlyOccurrence(add, add))
            firstIndex = 1;
          for (int index = firstIndex; index < this.pattern.Occurrences; ++index)
            add = add.AddYears(this.pattern.Interval);
          // Clamps to the month length, so DayOfMonth 29 in February of a non-leap year becomes
          // February 28.
          if (DateTime.DaysInMonth(add.Year, this.pattern.MonthOfYear) < this.pattern.DayOfMonth)
            return new DateTime(add.Year, this.pattern.MonthOfYear, DateTime.DaysInMonth(add.Year, this.pattern.MonthOfYear));
          return new DateTime(add.Year, this.pattern.MonthOfYear, this.pattern.DayOfMonth);
        case RecurrenceType.YearNth:
          DateTime andOccurrenceNumber1 = TimeLineHelper.GetOccurrenceDate(new DateTime(add.Year, add.Month, 1).AddYears(this.pattern.Occurrences * this.pattern.Interval), this.pattern.DayOfWeek, this.pattern.OccurrenceInMonth);
          return andOccurrenceNumber1;
        case RecurrenceType.Weekly:
          // Occurrences are counted first in the remainder of the starting week and then week by
          // week. Each later week start comes from GetNextWeekStart, so the Interval skipping is
          // applied there.
          int found = 0;
          int dayOfWeek = (int) add.DayOfWeek;
          int firstDay = (int) TimeLineHelper.ToSystemDayOfWeek(this.firstDayOfWeek);
          // Days from the start to the end of its week. With Sunday first and a Wednesday start
          // (3) this is 6-3 = 3, covering Wednesday through Saturday; a start on the first day
          // keeps all 6.
          int daysLeft = 6;
          if (dayOfWeek < firstDay)
            daysLeft = firstDay - dayOfWeek - 1;
          else if (dayOfWeek > firstDay)
            daysLeft = 6 - (dayOfWeek - firstDay);
          int day = dayOfWeek;
          for (int index = 0; index <= daysLeft; ++index)
          {
            if (((int) this.pattern.DayOfWeek & (int) TimeLineHelper.ToTimeLineDayOfWeek((System.DayOfWeek) day)) != 0)
            {
              ++found;
              if (found == this.pattern.Occurrences)
                return add.AddDays((double) index);
            }
            ++day;
            // Wraps Saturday (6) back to Sunday (0) so the weekday tracks the date index.
            if (day > 6)
              day = 0;
          }
          DateTime weekStart = add;
          while (found < this.pattern.Occurrences)
          {
            weekStart = this.GetNextWeekStart(weekStart);
            for (int index = 0; index < 7; ++index)
            {
              DateTime candidate = weekStart.AddDays((double) index);
              if (((int) this.pattern.DayOfWeek & (int) TimeLineHelper.ToTimeLineDayOfWeek(candidate.DayOfWeek)) != 0)
              {
                add = candidate;
                ++found;
                if (found == this.pattern.Occurrences)
                  return add;
              }
            }
          }
          return add;
        default:
          return DateTime.MaxValue;
      }
      return add;
    }

    /// <summary>
    /// Accepts a date whose day equals the target day worked out by the caller for that month. The
    /// month must also lie on the Interval sequence, which is found by stepping from
    /// PatternStartDate month by month. Stepping stops once the stepped date passes date.
    /// </summary>
    internal bool IsMonthNthOccurrence(DateTime date, DateTime endDate, int day)
    {
      if (date.Day == day)
      {
        DateTime dateTime;
        int months = 0;
        do
        {
          dateTime = this.pattern.PatternStartDate.AddMonths(months);
          if (dateTime.Month == date.Month && dateTime.Year == date.Year)
            return true;
          months += this.pattern.Interval;
        }
        while (dateTime < date);
      }
      return false;
    }

    internal bool IsMonthlyOccurrence(DateTime date, DateTime endDate)
    {
      // Also accepts the last day of a short month when DayOfMonth exceeds its length, e.g.
      // DayOfMonth 31 matches April 30.
      if (date >= this.pattern.PatternStartDate && date <= endDate && (date.Day == this.pattern.DayOfMonth || this.pattern.DayOfMonth > 28 && DateTime.DaysInMonth(date.Year, date.Month) == date.Day && DateTime.DaysInMonth(date.Year, date.Month) < this.pattern.DayOfMonth))
      {
        DateTime dateTime;
        int months = 0;
        do
        {
          // Only month and year are compared, so the day part of the stepped date does not matter.
          dateTime = this.pattern.PatternStartDate.AddMonths(months);
          if (dateTime.Month == date.Month && dateTime.Year == date.Year)
            return true;
          months += this.pattern.Interval;
        }
        while (dateTime < date);
      }
      return false;
    }

    internal bool IsYearlyOccurrence(DateTime date, DateTime endDate)
    {
      // Requires an exact day and month within range; this test applies no Interval and no
      // clamping of short months.
      return date >= this.pattern.PatternStartDate && date <= endDate && date.Day == this.pattern.DayOfMonth && this.pattern.MonthOfYear == date.Month;
    }

    internal bool IsDailyOccurrence(DateTime date, DateTime endDate)
    {
      if (date >= this.pattern.PatternStartDate && date <= endDate)
      {
        if (this.pattern.DailyRecurrenceMode == DailyRecurrenceMode.UseInterval)
        {
          // TotalDays is truncated, so with Interval 3 from a Jan 1 start the days Jan 1, 4 and 7
          // match.
          int totalDays = (int) date.Subtract(this.pattern.PatternStartDate).TotalDays;
          int interval = this.pattern.Interval;
          if (totalDays % interval == 0)
            return true;
        }
        else
        {
          DayOfWeek dayOfWeek = TimeLineHelper.ToTimeLineDayOfWeek(date.DayOfWeek);
          int num = (int) dayOfWeek;
          DayOfWeek daysOfWeekUsedInPattern = this.weekDays;
          int num1 = (int) daysOfWeekUsedInPattern;
          int num2 = num & num1;
          bool flag = num2 != 0;
          // WeekDays mode accepts days in the weekDays set; the other day-based mode accepts the
          // days outside it.
          if (this.pattern.DailyRecurrenceMode == DailyRecurrenceMode.WeekDays)
            return flag;
          return !flag;
        }
      }
      return false;
    }

    internal bool IsWeeklyOccurrence(DateTime date, DateTime endDate)
    {
      if (date >= this.pattern.PatternStartDate && date <= endDate && ((int) TimeLineHelper.ToTimeLineDayOfWeek(date.DayOfWeek) & (int) this.pattern.DayOfWeek) != 0)
      {
        // With Interval 1 any matching weekday is enough; otherwise the date has to fall a whole
        // multiple of Interval weeks after the first occurrence.
        if (this.pattern.Interval == 1)
          return true;
        int weeks = 0;
        DateTime dateTime = TimeLineHelper.GetFirstOccurrence(this.pattern.PatternStartDate, this.pattern.DayOfWeek, date);
        DateTime dateTime1;
        do
        {
          dateTime1 = dateTime.AddDays((double) weeks * 7.0);
          // A plain DateTime equality, so the time of day has to match as well as the date.
          if (dateTime1 == date)
            return true;
          weeks += this.pattern.Interval;
        }
        while (dateTime1 < date);
      }
      return false;
    }
  }
}
