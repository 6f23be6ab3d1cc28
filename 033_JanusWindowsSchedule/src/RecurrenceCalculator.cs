/*
 * Computes where a recurring appointment's pattern ends and where its first occurrence falls,
 * using the pattern held in rpBase. GetPatternEndDate turns an end date or an occurrence count
 * into a concrete end date, with a dedicated calculation for each recurrence type.
 * GetFirstOccurrence walks forward one day at a time up to that end date and returns the first day
 * accepted by the predicate matching the recurrence type. The predicates test a single date and
 * share the same stepping idea: they move from the pattern start in multiples of Interval until
 * the date's month, year or week is reached or passed. MonthViewStartDay and WeekDays decide where
 * weeks begin and which days count as business days.
 */
using System;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Serves for computing the end date and occurrence count for recurring appointments.
    /// </summary>
    /// <remarks>For internal use only.</remarks>
    internal class RecurrenceCalculator
    {
        /// <summary>
        /// Every calculation reads this pattern; nothing in this class modifies it.
        /// </summary>
        internal RecurrencePatternBase rpBase;
        /// <summary>
        /// The day a week starts on. It drives the weekly counting and is passed to
        /// GetSomeDayOfMonth for the Nth-weekday patterns. The constructor also sets it to Sunday.
        /// </summary>
        internal ScheduleDayOfWeek MonthViewStartDay = ScheduleDayOfWeek.Sunday;
        /// <summary>
        /// The set of business days used by the weekday and weekend daily modes. The constructor
        /// sets it to Monday through Friday.
        /// </summary>
        internal ScheduleDayOfWeek WeekDays;

        internal RecurrenceCalculator(RecurrencePatternBase pattern)
        {
            rpBase = pattern;

            MonthViewStartDay = ScheduleDayOfWeek.Sunday;
            WeekDays = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
        }

        /// <summary>
        /// Clamps the search start to the pattern start, then tests each day up to the pattern end
        /// with the predicate for the recurrence type. When the start lies after PatternEndDate, or
        /// no day matches, the result is PatternStartDate.
        /// </summary>
        internal DateTime GetFirstOccurrence(DateTime date)
        {
            DateTime maxDate = this.GetPatternEndDate();
            if (date < this.rpBase.PatternStartDate)
            {
                date = this.rpBase.PatternStartDate;
            }
            if (date > this.rpBase.PatternEndDate)
            {
                return this.rpBase.PatternStartDate;
            }

            // With no end date, maxDate is DateTime.MaxValue, so the scan can run until the first
            // match.
            int totalDays = (int)maxDate.Subtract(date).TotalDays;
            bool first = true;
            int number = -1;

            DateTime d = date;
            switch (this.rpBase.RecurrenceType)
            {
                case RecurrenceType.Daily:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        if (this.IsDailyOccurrence(d, maxDate))
                            return d;
                    }
                    break;
                case RecurrenceType.Weekly:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        if (this.IsWeeklyOccurrence(d, maxDate))
                            return d;
                    }
                    break;
                case RecurrenceType.Monthly:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        if (this.IsMonthlyOccurrence(d, maxDate))
                            return d;
                    }
                    break;
                case RecurrenceType.MontNth:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        // The Nth weekday's day number is computed on the first day scanned and
                        // again each time a month begins, so each month is tested against its own
                        // date.
                        if (d.Day == 1)
                            first = true;
                        if (first)
                        {
                            DateTime p = ScheduleHelper.GetSomeDayOfMonth(d, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay);
                            number = p.Day;
                            first = false;
                        }
                        if (this.IsMonthNthOccurrence(d, maxDate, number))
                            return d;
                    }
                    break;
                case RecurrenceType.Yearly:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        if (this.IsYearlyOccurrence(d, maxDate))
                            return d;
                    }
                    break;
                case RecurrenceType.YearNth:
                    for (int i = 0; i <= totalDays; i++)
                    {
                        d = date.AddDays(i);
                        if (d.Day == 1)
                            first = true;
                        // Unlike the other cases, YearNth checks the range inline and only
                        // considers days in MonthOfYear, recomputing the Nth day when the scan
                        // reaches the first of a month.
                        if (d >= this.rpBase.PatternStartDate && d <= maxDate)
                        {
                            if (first && d.Month == this.rpBase.MonthOfYear)
                            {
                                number = ScheduleHelper.GetSomeDayOfMonth(d, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay).Day;
                                first = false;
                            }
                            if (d.Day == number && d.Month == this.rpBase.MonthOfYear)
                            {
                                return d;
                            }
                        }
                    }
                    break;
            }

            return this.rpBase.PatternStartDate;
        }

        /// <summary>
        /// Returns the next start-of-week day strictly after date, then skips Interval-1 further
        /// weeks. Example with weeks starting Sunday: from a Wednesday, 4 - 1 = 3 gives 7 - 3 = 4
        /// days, landing on Sunday; from a Sunday, it moves a full 7 days.
        /// </summary>
        internal DateTime GetNextWeekStart(DateTime date)
        {
            int currentDayNumber = (int)date.DayOfWeek + 1;
            int patternDayNumber = (int)ScheduleHelper.GetDOW(this.MonthViewStartDay) + 1;
            int addDays = 0;

            if (currentDayNumber > patternDayNumber)
            {
                addDays = 7 - (currentDayNumber - patternDayNumber);
            }
            else if (currentDayNumber == patternDayNumber)
            {
                addDays = 7;
            }
            else
            {
                // This simplifies to patternDayNumber - currentDayNumber. Example: weeks start
                // Monday (2) and the date is Sunday (1), so the move is one day.
                addDays = 7 - (7 - (patternDayNumber - currentDayNumber));
            }

            date = date.AddDays(addDays);

            if (this.rpBase.Interval > 1)
            {
                date = date.AddDays(7 * (this.rpBase.Interval - 1));
            }

            return date;
        }

        /// <summary>
        /// NoEndDate yields MaxValue. EndDate adds EndTime only when it is shorter than a day.
        /// Occurrences counts forward from the start date plus StartTime. Unlisted recurrence types
        /// fall through to MaxValue.
        /// </summary>
        internal DateTime GetPatternEndDate()
        {
            if (this.rpBase.RecurrenceEndMode == RecurrenceEndMode.NoEndDate)
                return DateTime.MaxValue;

            switch (this.rpBase.RecurrenceEndMode)
            {
                case RecurrenceEndMode.EndDate:
                    if (this.rpBase.EndTime.TotalDays < 1.0)
                    {
                        return this.rpBase.PatternEndDate.Add(this.rpBase.EndTime);
                    }
                    return this.rpBase.PatternEndDate.Date;
                case RecurrenceEndMode.Occurrences:
                    DateTime endDate = this.rpBase.PatternStartDate.Add(this.rpBase.StartTime);
                    switch (this.rpBase.RecurrenceType)
                    {
                        case RecurrenceType.Daily:
                            if (this.rpBase.DailyRecurrenceMode == DailyRecurrenceMode.EveryDay)
                            {
                                // Example: 3 occurrences every 2 days add 4 days; with 1
                                // occurrence the loop does not run and the start is returned.
                                for (int i = 1; i < this.rpBase.Occurrences; i++)
                                {
                                    endDate = endDate.AddDays(this.rpBase.Interval);
                                }
                            }
                            else
                            {
                                bool isBusinessDay = this.rpBase.DailyRecurrenceMode == DailyRecurrenceMode.WeekDays;

                                // If every day of the week is a business day, weekend mode falls
                                // back to stepping by Interval as in every-day mode.
                                if (this.rpBase.DailyRecurrenceMode == DailyRecurrenceMode.WeekendDays &&
                                    this.WeekDays == (ScheduleDayOfWeek.Sunday | ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday | ScheduleDayOfWeek.Saturday))
                                {
                                    for (int i = 1; i < this.rpBase.Occurrences; i++)
                                    {
                                        endDate = endDate.AddDays(this.rpBase.Interval);
                                    }
                                    return endDate;
                                }

                                int counter = 0;
                                DateTime currentDate = endDate;
                                int skip = 0;

                                // Counts matching days one day at a time, starting with the start
                                // day itself; Interval is not used here. Example with
                                // Monday–Friday business days: 3 business days from a Friday count
                                // Friday, Monday and Tuesday, so the end is Tuesday.
                                while (counter < this.rpBase.Occurrences)
                                {
                                    currentDate = endDate.AddDays(skip++);
                                    ScheduleDayOfWeek currentDayOfWeek = ScheduleHelper.GetDOW(currentDate.DayOfWeek);
                                    bool isWeekDay = (this.WeekDays & currentDayOfWeek) != 0;

                                    if (isBusinessDay)
                                    {
                                        if (isWeekDay)
                                            counter++;
                                    }
                                    else
                                    {
                                        if (!isWeekDay)
                                            counter++;
                                    }
                                }
                                endDate = currentDate;
                            }
                            return endDate;
                        case RecurrenceType.MontNth:
                            DateTime nth = ScheduleHelper.GetSomeDayOfMonth(endDate, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay);
                            // If this month's Nth weekday falls on or after the start day, the
                            // start month holds the first occurrence, so only Occurrences-1
                            // further intervals are added. Example: 3 occurrences monthly from
                            // January lands in March.
                            if (nth.Day >= endDate.Day)
                                endDate = new DateTime(endDate.Year, endDate.Month, 1).AddMonths((this.rpBase.Occurrences - 1) * this.rpBase.Interval);
                            else
                                endDate = new DateTime(endDate.Year, endDate.Month, 1).AddMonths(this.rpBase.Occurrences * this.rpBase.Interval);

                            return ScheduleHelper.GetSomeDayOfMonth(endDate, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay);
                        case RecurrenceType.Monthly:
                            int condition = 0;
                            // When the start day is on or before DayOfMonth, the start month
                            // already holds the first occurrence, so one fewer month step is
                            // taken.
                            if (this.rpBase.PatternStartDate.Day <= this.rpBase.DayOfMonth)
                                condition++;

                            for (int i = condition; i < this.rpBase.Occurrences; i++)
                            {
                                endDate = endDate.AddMonths(this.rpBase.Interval);
                            }
                            // DayOfMonth values beyond the month's length clamp to its last day,
                            // and the result carries no time of day. Example: DayOfMonth 31 in
                            // February gives the 28th or 29th.
                            if (DateTime.DaysInMonth(endDate.Year, endDate.Month) < this.rpBase.DayOfMonth)
                            {
                                return new DateTime(endDate.Year, endDate.Month, DateTime.DaysInMonth(endDate.Year, endDate.Month));
                            }
                            else
                            {
                                return new DateTime(endDate.Year, endDate.Month, this.rpBase.DayOfMonth);

                            }
                        case RecurrenceType.YearNth:
                            DateTime yearStart = new DateTime(endDate.Year, this.rpBase.MonthOfYear, 1);
                            // Same rule as the monthly Nth case, applied to years: the start year
                            // counts only if its Nth weekday falls on or after the pattern start.
                            if (ScheduleHelper.GetSomeDayOfMonth(yearStart, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay).Date >= this.rpBase.PatternStartDate.Date)
                                endDate = yearStart.AddYears((this.rpBase.Occurrences - 1) * this.rpBase.Interval);
                            else
                                endDate = yearStart.AddYears(this.rpBase.Occurrences * this.rpBase.Interval);
                            return ScheduleHelper.GetSomeDayOfMonth(endDate, this.rpBase.DayOfWeek, this.rpBase.OccurrenceInMonth, this.MonthViewStartDay);
                        case RecurrenceType.Yearly:
                            int condition1 = 0;
                            // The start date counts as the first occurrence only if it is itself a
                            // yearly match; otherwise one more interval step is taken.
                            if (this.IsYearlyOccurrence(endDate, endDate))
                                condition1 = 1;

                            for (int i = condition1; i < this.rpBase.Occurrences; i++)
                            {
                                endDate = endDate.AddYears(this.rpBase.Interval);
                            }
                            if (DateTime.DaysInMonth(endDate.Year, this.rpBase.MonthOfYear) < this.rpBase.DayOfMonth)
                            {
                                return new DateTime(endDate.Year, this.rpBase.MonthOfYear, DateTime.DaysInMonth(endDate.Year, this.rpBase.MonthOfYear));
                            }
                            else
                            {
                                return new DateTime(endDate.Year, this.rpBase.MonthOfYear, this.rpBase.DayOfMonth);

                            }
                        case RecurrenceType.Weekly:
                            int count = 0;

                            // The first pass scans from the start date towards the week's end,
                            // counting days whose bit is set in DayOfWeek. Example with weeks
                            // starting Sunday: a Wednesday start gives addDays 7 - 3 = 4, so
                            // offsets 0 to 4 are scanned.
                            int patternDayNumber = (int)endDate.DayOfWeek;
                            int startDayNumber = (int)ScheduleHelper.GetDOW(this.MonthViewStartDay);

                            int addDays = 6;

                            if (patternDayNumber < startDayNumber)
                            {
                                addDays = 7 - (7 - (startDayNumber - patternDayNumber));
                            }
                            else if (patternDayNumber > startDayNumber)
                            {
                                addDays = 7 - patternDayNumber;
                            }

                            int modifiedPatternDayNumber = patternDayNumber;
                            DateTime weekEnd = endDate;

                            for (int i = 0; i <= addDays; i++)
                            {

                                if ((this.rpBase.DayOfWeek & ScheduleHelper.GetDOW((DayOfWeek)modifiedPatternDayNumber)) != 0)
                                {
                                    count++;
                                    weekEnd = endDate.AddDays(i);
                                    if (count == this.rpBase.Occurrences)
                                        return endDate.AddDays(i);
                                }
                                modifiedPatternDayNumber++;
                                if (modifiedPatternDayNumber > 6)
                                {
                                    modifiedPatternDayNumber = 0;
                                }
                            }

                            // Later passes resume from the last matched date, or from the start
                            // when none matched. Only the first pass may step one day and scan 6
                            // days when resuming on a week-start day; all others jump with
                            // GetNextWeekStart, which also skips Interval-1 weeks.
                            DateTime weekStart = weekEnd;
                            bool fixOddity = false;
                            while (count < this.rpBase.Occurrences)
                            {
                                int weekDaysForward = 7;
                                if (fixOddity == false && weekStart.DayOfWeek == ScheduleHelper.GetDOW(this.MonthViewStartDay))
                                {
                                    weekStart = weekStart.AddDays(1);
                                    weekDaysForward = 6;
                                }
                                else
                                    weekStart = this.GetNextWeekStart(weekStart);

                                for (int i = 0; i < weekDaysForward; i++)
                                {
                                    DateTime currentDate = weekStart.AddDays(i);
                                    if ((this.rpBase.DayOfWeek & ScheduleHelper.GetDOW(currentDate.DayOfWeek)) != 0)
                                    {
                                        endDate = currentDate;
                                        count++;
                                        if (count == this.rpBase.Occurrences)
                                            return endDate;
                                    }

                                }
                                fixOddity = true;
                            }
                            return endDate;
                    }
                    break;
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// Accepts a date only when its day equals the precomputed day, then steps months from the
        /// pattern start by Interval until the date's month and year are hit or passed. rangeEnd is
        /// not consulted.
        /// </summary>
        internal bool IsMonthNthOccurrence(DateTime forDate, DateTime rangeEnd, int day)
        {
            if (forDate.Day == day)
            {
                DateTime self = this.rpBase.PatternStartDate;
                int counter = 0;

                do
                {
                    self = this.rpBase.PatternStartDate.AddMonths(counter);
                    if (self.Month == forDate.Month && self.Year == forDate.Year)
                        return true;

                    counter += this.rpBase.Interval;

                } while (self < forDate);
            }

            return false;
        }

        internal bool IsMonthlyOccurrence(DateTime forDate, DateTime rangeEnd)
        {
            // Besides an exact DayOfMonth match, a DayOfMonth above 28 also matches the last day
            // of a shorter month. Example: DayOfMonth 31 matches 30 April.
            if (forDate >= this.rpBase.PatternStartDate && forDate <= rangeEnd && (forDate.Day == this.rpBase.DayOfMonth ||( this.rpBase.DayOfMonth > 28 && DateTime.DaysInMonth(forDate.Year,forDate.Month) == forDate.Day && DateTime.DaysInMonth(forDate.Year,forDate.Month) < this.rpBase.DayOfMonth)))
            {
                DateTime self = this.rpBase.PatternStartDate;
                int counter = 0;

                do
                {
                    self = this.rpBase.PatternStartDate.AddMonths(counter);
                    if (self.Month == forDate.Month && self.Year == forDate.Year)
                        return true;

                    counter += this.rpBase.Interval;

                } while (self < forDate);
            }

            return false;
        }

        internal bool IsYearlyOccurrence(DateTime forDate, DateTime rangeEnd)
        {
            // Requires the exact day and month, then steps years from the pattern start by
            // Interval to see whether forDate's year is reached.
            if (forDate >= this.rpBase.PatternStartDate && forDate <= rangeEnd && forDate.Day == this.rpBase.DayOfMonth && this.rpBase.MonthOfYear == forDate.Month)
            {
                DateTime self = this.rpBase.PatternStartDate;
                int counter = 0;

                do
                {
                    self = this.rpBase.PatternStartDate.AddYears(counter);
                    if (self.Year == forDate.Year)
                        return true;

                    counter += this.rpBase.Interval;

                } while (self < forDate);
            }

            return false;
        }

        internal bool IsDailyOccurrence(DateTime forDate, DateTime rangeEnd)
        {
            if (forDate >= this.rpBase.PatternStartDate && forDate <= rangeEnd)
            {
                if (this.rpBase.DailyRecurrenceMode == DailyRecurrenceMode.EveryDay)
                {
                    // Uses whole days since the pattern start. Example: Interval 3 from 1 January
                    // accepts 7 January (6 % 3 = 0) and rejects 8 January.
                    if ((int)forDate.Subtract(this.rpBase.PatternStartDate).TotalDays % this.rpBase.Interval == 0)
                        return true;
                }
                else
                {
                    // In weekday and weekend modes, only membership in WeekDays decides; Interval
                    // is not applied.
                    ScheduleDayOfWeek currentDayOfWeek = ScheduleHelper.GetDOW(forDate.DayOfWeek);
                    bool isWeekDay = (this.WeekDays & currentDayOfWeek) != 0;

                    if (this.rpBase.DailyRecurrenceMode == DailyRecurrenceMode.WeekDays)
                        return isWeekDay;
                    else return !isWeekDay;
                }
            }

            return false;
        }


        internal bool IsWeeklyOccurrence(DateTime forDate, DateTime rangeEnd)
        {
            if (forDate >= this.rpBase.PatternStartDate && forDate <= rangeEnd && (ScheduleHelper.GetDOW(forDate.DayOfWeek) & this.rpBase.DayOfWeek) != 0)
            {
                // With Interval 1, any date inside the range whose weekday is in the pattern is an
                // occurrence.
                if (this.rpBase.Interval == 1)
                    return true;

                DateTime weekOccured;
                int counter = 0;
                DateTime start = ScheduleHelper.GetDateOfDayOfWeek(this.rpBase.PatternStartDate, this.MonthViewStartDay);
                DateTime end = ScheduleHelper.GetDateOfDayOfWeek(start, this.rpBase.DayOfWeek, forDate);

                // Candidates advance from the first computed date in steps of 7 × Interval days
                // until one equals forDate or passes it.
                do
                {
                    weekOccured = end.AddDays(counter * 7);
                    if (weekOccured == forDate.Date)
                        return true;

                    if (this.rpBase.Interval == 0)
                        return false;

                    counter += this.rpBase.Interval;
                    end = ScheduleHelper.GetDateOfDayOfWeek(ScheduleHelper.GetDateOfDayOfWeek(this.rpBase.PatternStartDate, this.MonthViewStartDay), this.rpBase.DayOfWeek, forDate);
                } while (weekOccured < forDate);
            }

            return false;
        }
    }
}
