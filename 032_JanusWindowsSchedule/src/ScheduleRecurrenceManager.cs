/*
 * Expands a recurrence pattern into concrete appointments, building on RecurrenceCalculator and
 * reusing its per-day tests and pattern end date. GetOccurrences widens the requested range for
 * occurrences that cross midnight, counts the days to scan and hands them to one generator per
 * recurrence type. Each generator walks day by day, skips dates that have an exception entry and
 * clones the master appointment at the pattern's times. Non-deleted exception appointments are
 * then appended and every result is linked back to the master. GetFirstOccurrence and
 * GetLastOccurrence scan forward or backward with the same day tests and let a closer exception
 * appointment win. GetReminderOccurrence runs GetOccurrences over a window near the current time
 * and picks the occurrence whose reminder comes next.
 */
using System;
using System.Collections;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Summary description for ScheduleRecurrenceManager.
    /// </summary>
    internal class ScheduleRecurrenceManager : RecurrenceCalculator
    {
        /// <summary>
        /// Copies the owning schedule's first day of week and work week into the calculator
        /// settings; MonthViewStartDay is passed to every ScheduleUtility.GetOccurrenceDate call
        /// below. A pattern with no schedule keeps whatever the base constructor set.
        /// </summary>
        internal ScheduleRecurrenceManager(RecurrencePattern pattern) : base(pattern)
        {
            if (pattern.Schedule != null)
            {
                this.MonthViewStartDay = pattern.Schedule.FirstDayOfWeek;
                this.WeekDays = pattern.Schedule.WorkWeek;
            }
        }

        /// <summary>
        /// Gets recurrence pattern associated with the recurrence manager.
        /// </summary>
        private RecurrencePattern Pattern
        {
            // rpBase is the pattern given to the base constructor. The as-cast yields null for any
            // other type, and the members below assume it is a RecurrencePattern.
            get {return this.rpBase as RecurrencePattern;}
        }

        /// <summary>
        /// Gets reminder occurrence.
        /// </summary>
        /// <returns></returns>
        internal ScheduleAppointment GetReminderOccurrence()
        {
            // The search window starts at the later of the pattern start date and the current time
            // less the reminder interval. It spans
            // about one repeat interval plus a margin, so at least one occurrence with a reminder
            // should fall inside it.
            DateTime now = DateTime.Now;
            // Example: at 10:00 with a 15-minute reminder interval, now becomes 9:45, and only
            // reminders later than 9:45 count in the first loop below.
            now = now.Subtract(this.Pattern.MasterAppointment.Reminder.ReminderInterval);

            DateTime startDate = this.Pattern.PatternStartDate;

            // The later of the two is used, so a pattern that starts in the future is searched
            // from its own start.
            if (now > startDate)
                startDate = now;

            DateTime endDate = startDate;

            switch (this.Pattern.RecurrenceType)
            {
                case RecurrenceType.Daily:
                case RecurrenceType.Weekly:
                    // Example: a weekly pattern with Interval 2 gets 7*2+1 = 15 days. Daily
                    // patterns use the same formula, so they also get a week per interval unit.
                    endDate = endDate.AddDays(7 * this.Pattern.Interval + 1);
                    break;
                case RecurrenceType.Monthly:
                    // Interval 3 gives a window of 4 months.
                    endDate = endDate.AddMonths(this.Pattern.Interval + 1);
                    break;
                case RecurrenceType.YearNth:
                case RecurrenceType.Yearly:
                case RecurrenceType.MontNth:
                    // Year-nth, yearly and month-nth patterns all get Interval+1 years.
                    endDate = endDate.AddYears(this.Pattern.Interval + 1);
                    break;
            }

            // The range runs from midnight of the start day to midnight after the end day, so the
            // last day is fully covered. For example, a start of Mar 3 9:45 with a 15-day window
            // gives Mar 3 00:00 to Mar 19 00:00.
            DateRange dateRange = new DateRange(startDate.Date, endDate.Date.AddDays(1));
            // This overload includes exceptions and returns an empty array rather than null, so
            // the loop below also sees non-deleted exception appointments that fall in the window.
            ScheduleAppointment[] occurrences = GetOccurrences(dateRange);

            DateTime minDateTime = DateTime.MaxValue;
            ScheduleAppointment occurrence = null;

            if (occurrences != null)
            {
                // Deleted exceptions are skipped. The first occurrence in array order whose
                // enabled reminder falls after the current time less the reminder interval is
                // taken, and the loop stops
                // there. Later entries are not compared against it.
                foreach (ScheduleAppointment occ in occurrences)
                {
                    if (occ.RecurrenceState == RecurrenceState.Exception)
                    {
                        // Only deleted exceptions are dropped; an edited exception appointment is
                        // considered like any generated occurrence.
                        if (occ.RecurrenceException != null && occ.RecurrenceException.Deleted == true)
                            continue;
                    }

                    if (occ.Reminder != null)
                    {
                        // A reminder counts only when it is both enabled and active.
                        if (occ.Reminder.Enabled && occ.Reminder.Active)
                        {
                            DateTime reminderDateTime = occ.Reminder.GetReminderDateTime();
                            if (reminderDateTime < minDateTime && reminderDateTime > now)
                            {
                                minDateTime = reminderDateTime;
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                }
            }

            // Every non-deleted exception of the pattern is checked here, not just those in the
            // window. The reminder only has to be earlier than the best found so far, with no
            // comparison against now, so an exception with an earlier enabled reminder replaces
            // the pick.
            foreach (RecurrenceException ex in this.Pattern.Exceptions)
            {
                if (ex.Deleted == true)
                    continue;

                ScheduleAppointment exOcc = ex.Appointment;

                if (exOcc.Reminder != null)
                {
                    if (exOcc.Reminder.Enabled && exOcc.Reminder.Active)
                    {
                        DateTime reminderDateTime = exOcc.Reminder.GetReminderDateTime();
                        if (reminderDateTime < minDateTime)
                        {
                            minDateTime = reminderDateTime;
                            occurrence = exOcc;
                        }
                    }
                }
            }
            return occurrence;
        }

        /// <summary>
        /// Gets first occurrence that starts at the specified date.
        /// </summary>
        /// <param name="startDate">Start date.</param>
        /// <returns>Occurrence that begins at the specified date.</returns>
        internal ScheduleAppointment GetFirstOccurrence(DateTime startDate)
        {
            // The scan covers startDate through the pattern's end date. A startDate earlier than
            // the pattern start is raised to it, and a start after the end yields null.
            DateTime endDate = this.GetPatternEndDate();
            if (startDate < this.rpBase.PatternStartDate)
                startDate = this.rpBase.PatternStartDate;

            if (startDate > endDate)
                return null;

            // Only whole days are counted: a span of 3.6 days gives 3, and the loops below run i =
            // 0 to 3 inclusive, which is four candidate dates.
            int daysTotal = (int)endDate.Subtract(startDate).TotalDays;
            bool startMonth = true;
            int occurrenceInMonthDay = -1;
            DateTime testDate = startDate;
            ScheduleAppointment occurrence = null;

            switch (this.Pattern.RecurrenceType)
            {
                case RecurrenceType.Daily:
                    // Each type scans forward one day at a time and stops at the first date that
                    // the base day test accepts and that has no entry in Exceptions. A date with
                    // an exception is passed over because the exception's own appointment is
                    // weighed after the switch.
                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsDailyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                // The occurrence starts at testDate plus the pattern's start time
                                // and lasts Duration; for example, 09:00 plus 1.5 hours ends at
                                // 10:30.
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.Weekly:
                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsWeeklyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.Monthly:
                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsMonthlyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.MontNth:

                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);
                        
                        // startMonth begins true, so the first month scanned gets its target day
                        // even when it is entered mid-month. From then on it is re-armed on each
                        // 1st.
                        if (testDate.Day == 1)
                            startMonth = true;

                        if (startMonth)
                        {
                            // The returned date's Day is cached as the day of this month on which
                            // the configured weekday position falls. It is computed once per month
                            // rather than for every scanned day.
                            DateTime reqDateTime = ScheduleUtility.GetOccurrenceDate(testDate,
                                this.Pattern.DayOfWeek, this.Pattern.OccurrenceInMonth, this.MonthViewStartDay);
                            occurrenceInMonthDay = reqDateTime.Day;
                            startMonth = false;
                        }

                        if (IsMonthNthOccurrence(testDate, endDate, occurrenceInMonthDay) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;

                            }
                        }
                    }
                    break;
                case RecurrenceType.Yearly:
                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsYearlyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.YearNth:
                    for (int i = 0; i <= daysTotal; i++)
                    {
                        testDate = startDate.AddDays(i);

                        if (testDate.Day == 1)
                            startMonth = true;

                        // Dates before the pattern start or after the end date are ignored
                        // entirely, including for the month cache.
                        if (testDate >= this.rpBase.PatternStartDate &&
                            testDate <= endDate)
                        {
                            if (startMonth)
                            {
                                // While startMonth stays true through other months nothing is
                                // computed; the first scanned day of MonthOfYear sets the cached
                                // day.
                                if (testDate.Month == this.rpBase.MonthOfYear)
                                {
                                    DateTime reqDateTime = ScheduleUtility.GetOccurrenceDate(testDate,
                                        this.rpBase.DayOfWeek,
                                        this.rpBase.OccurrenceInMonth,
                                        this.MonthViewStartDay);

                                    occurrenceInMonthDay = reqDateTime.Day;
                                    startMonth = false;
                                }
                            }

                            // Only the cached day inside MonthOfYear matches. Until the target
                            // month has been reached the cache is -1, which no Day equals.
                            if (testDate.Day == occurrenceInMonthDay &&
                                testDate.Month == this.Pattern.MonthOfYear)
                            {
                                RecurrenceException ex = this.Pattern.Exceptions[testDate];
                                if (ex == null)
                                {
                                    DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                    ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                        occDateTime, occDateTime.Add(this.Pattern.Duration));
                                    occurrence = occ;
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }

            // minDateTime starts at the maximum date, so when nothing was generated any exception
            // on or after startDate can be returned.
            DateTime minDateTime = DateTime.MaxValue;

            // A generated occurrence on startDate itself cannot be beaten, so it is linked to the
            // master and returned at once. The comparison uses startDate as passed, so it matches
            // only when startDate has no time of day.
            if (occurrence != null)
            {
                DateTime occurrenceDateTime = occurrence.StartTime;
                minDateTime = occurrenceDateTime.Date;

                if (minDateTime == startDate)
                {
                    occurrence.SetMasterAppointment(this.Pattern.MasterAppointment);
                    return occurrence;
                }
            }

            // Exception appointments can sit on any date. Each non-deleted one on or after
            // startDate and earlier than the current best replaces it. Example: startDate Mar 5,
            // generated occurrence Mar 10, exception moved to Mar 8: the exception is returned.
            // One landing exactly on startDate ends the search.
            foreach (RecurrenceException ex in this.Pattern.Exceptions)
            {
                if (ex.Deleted == true)
                    continue;

                ScheduleAppointment exOcc = ex.Appointment;

                if (exOcc.StartTime.Date < minDateTime)
                {
                    if (exOcc.StartTime.Date >= startDate)
                    {
                        occurrence = exOcc;
                        minDateTime = exOcc.StartTime.Date;
                        
                        if (minDateTime == startDate)
                            return occurrence;
                    }
                }
            }

            // The result is the generated occurrence or the earliest qualifying exception, or null
            // when neither exists.
            return occurrence;
        }

        /// <summary>
        /// Gets last occurrence that starts at the specified date.
        /// </summary>
        /// <param name="startDate">Start date.</param>
        /// <returns>Occurrence that starts at the specified date.</returns>
        internal ScheduleAppointment GetLastOccurrence(DateTime startDate)
        {
            // The parameter is the upper bound. It becomes endDate, and the scan always starts
            // from the pattern start. GetPatternEndDate is not consulted here; the bound is what
            // the day tests receive as their end.
            DateTime endDate = startDate;
            startDate = this.Pattern.PatternStartDate;

            if (endDate < startDate)
                return null;

            // Example: pattern start Jan 1 00:00 and bound Jan 10 12:00 give 9.5 days, truncated
            // to 9, so the loops run i = 9 down to 0, testing Jan 10 back to Jan 1.
            int daysTotal = (int)endDate.Subtract(startDate).TotalDays;
            bool startMonth = true;
            int occurrenceInMonthDay = -1;
            DateTime testDate = startDate;
            ScheduleAppointment occurrence = null;

            switch (this.Pattern.RecurrenceType)
            {
                case RecurrenceType.Daily:
                    // Scanning backwards from the bound, the first accepted date without an
                    // exception entry is the latest generated occurrence.
                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsDailyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.Weekly:
                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsWeeklyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.Monthly:
                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsMonthlyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.MontNth:
                    // Walking backwards, day 1 is the last day seen in a month. Instead of the
                    // forward scan's day-1 reset, this case recomputes the target day whenever the
                    // month changes. startMonth begins true so the first month reached is computed
                    // as well.
                    int currentMonth = startDate.Month;

                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);

                        if (testDate.Month != currentMonth)
                        {
                            startMonth = true;
                            currentMonth = testDate.Month;
                        }

                        if (startMonth)
                        {
                            DateTime reqDateTime = ScheduleUtility.GetOccurrenceDate(testDate,
                                this.Pattern.DayOfWeek,
                                this.Pattern.OccurrenceInMonth,
                                this.MonthViewStartDay);
                            
                            occurrenceInMonthDay = reqDateTime.Day;
                            startMonth = false;
                        }

                        if (IsMonthNthOccurrence(testDate, endDate, occurrenceInMonthDay) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.Yearly:
                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);
                        if (IsYearlyOccurrence(testDate, endDate) == true)
                        {
                            RecurrenceException ex = this.Pattern.Exceptions[testDate];
                            if (ex == null)
                            {
                                DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                    occDateTime, occDateTime.Add(this.Pattern.Duration));
                                occurrence = occ;
                                break;
                            }
                        }
                    }
                    break;
                case RecurrenceType.YearNth:
                    for (int i = daysTotal; i >= 0; i--)
                    {
                        testDate = startDate.AddDays(i);

                        // The day-1 reset still works backwards here: once a month's 1st is
                        // passed, the flag is armed for the earlier month reached next. It is
                        // consumed only on reaching a day in MonthOfYear.
                        if (testDate.Day == 1)
                            startMonth = true;

                        if (testDate >= this.rpBase.PatternStartDate &&
                            testDate <= endDate)
                        {
                            if (startMonth)
                            {
                                if (testDate.Month == this.rpBase.MonthOfYear)
                                {
                                    DateTime reqDateTime = ScheduleUtility.GetOccurrenceDate(testDate,
                                        this.rpBase.DayOfWeek,
                                        this.rpBase.OccurrenceInMonth,
                                        this.MonthViewStartDay);

                                    occurrenceInMonthDay = reqDateTime.Day;
                                    startMonth = false;
                                }
                            }

                            if (testDate.Day == occurrenceInMonthDay &&
                                testDate.Month == this.Pattern.MonthOfYear)
                            {
                                RecurrenceException ex = this.Pattern.Exceptions[testDate];
                                if (ex == null)
                                {
                                    DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                                    ScheduleAppointment occ = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                        occDateTime, occDateTime.Add(this.Pattern.Duration));
                                    occurrence = occ;
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }

            // A generated occurrence that falls on the date of the bound is returned directly.
            DateTime minDateTime = startDate;

            // The generated occurrence is linked to the master before the bound test, so it
            // carries the master whether it is returned here or at the end.
            if (occurrence != null)
            {
                DateTime occurrenceDateTime = occurrence.StartTime;
                minDateTime = occurrenceDateTime.Date;
                occurrence.SetMasterAppointment(this.Pattern.MasterAppointment);

                // It is returned at once when it falls on the bound's date, since no later date is
                // allowed.
                if (minDateTime == endDate.Date)
                {
                    return occurrence;
                }
            }

            // A non-deleted exception appointment later than the current best and no later than
            // the bound replaces it. Each replacement is strictly later, so the result is the
            // latest such appointment.
            foreach (RecurrenceException ex in this.Pattern.Exceptions)
            {
                if (ex.Deleted == true)
                    continue;

                ScheduleAppointment exOcc = ex.Appointment;

                if (exOcc.StartTime.Date > minDateTime)
                {
                    if (exOcc.StartTime.Date <= endDate)
                    {
                        occurrence = exOcc;
                        minDateTime = exOcc.StartTime.Date;

                        if (minDateTime == startDate)
                            return occurrence;
                    }
                }
            }

            return occurrence;
        }

        /// <summary>
        /// Generates all occurrences for the specified date range.
        /// </summary>
        /// <param name="dateRange">Date range to generate occurrences in.</param>
        /// <returns>Appointments that occur in specified date range.</returns>
        internal ScheduleAppointment[] GetOccurrences(DateRange dateRange)
        {
            // Callers of this overload get an empty array instead of null when nothing falls in
            // the range.
            ScheduleAppointment[] appointments = GetOccurrences(dateRange, true);
            if (appointments == null)
                return new ScheduleAppointment[0];

            return appointments;
        }

        /// <summary>
        /// Generates occurrences for the specified date range.
        /// </summary>
        /// <param name="dateRange">Date range to generate occurrences in.</param>
        /// <param name="includeExceptions">Specifies if to use exceptions.</param>
        /// <returns>Appointments that occur in specified date range.</returns>
        internal ScheduleAppointment[] GetOccurrences(DateRange dateRange, bool includeExceptions)
        {
            // Exceptions are fetched for the range as requested, before the range may be widened
            // below.
            DateTime endDate = this.GetPatternEndDate();
            RecurrenceExceptionCollection exceptions = null;

            if (includeExceptions == true)
                exceptions = this.Pattern.Exceptions.GetExceptions(dateRange);

            ArrayList arrayAppointments = null;

            // then we have nothing to generate
            if (dateRange.Start > endDate || dateRange.End <= this.Pattern.PatternStartDate)
            {
                // When the range lies wholly after the pattern end or ends by the pattern start,
                // generation is skipped. An empty list is still created when exceptions fall in
                // the range, so those exception appointments are returned.
                if (exceptions != null && exceptions.Count > 0)
                    arrayAppointments = new ArrayList();
                else
                    return null;
            }
            else
            {
                // This is the occurrence start on the range's first day, used to tell whether an
                // occurrence runs past midnight.
                DateTime startRangeTime = dateRange.Start.Add(this.Pattern.StartTime);

                // not the whole day
                if (startRangeTime.Date != dateRange.Start.Add(this.Pattern.EndTime).Date &&
                    this.Pattern.EndTime != new TimeSpan(1, 0, 0, 0))
                {
                    // Example: StartTime 22:00, EndTime 1.02:00 and Duration 4 h put the end on
                    // the next date. Start Jan 10 00:00 moves back to Jan 9 20:00 and then to Jan
                    // 9, picking up the occurrence that began Jan 9 and runs into Jan 10. An
                    // EndTime of exactly one day ends at midnight and does not trigger this.
                    dateRange.Start = dateRange.Start.Subtract(this.Pattern.Duration).Date;

                    // Widening never reaches before the pattern start.
                    if (dateRange.Start < this.Pattern.PatternStartDate)
                        dateRange.Start = this.Pattern.PatternStartDate;

                    // The guard keeps End from passing DateTime.MaxValue after Duration and a day
                    // are added. Otherwise End is truncated to its date, pushed by Duration and
                    // then one more day; for example, Jan 11 00:00 plus 4 h stays Jan 11, then
                    // becomes Jan 12.
                    if (dateRange.End <= DateTime.MaxValue.Subtract(this.Pattern.Duration).AddDays(-1))
                        dateRange.End = dateRange.End.Date.Add(this.Pattern.Duration).Date.AddDays(1);

                    // End is clamped to the pattern's end date, and one day is added when Start is
                    // at midnight so that the end date's own day is still counted.
                    if (dateRange.End > endDate)
                    {
                        dateRange.End = endDate;
                        if (dateRange.Start.TimeOfDay == TimeSpan.Zero)
                            dateRange.End = dateRange.End.AddDays(1);
                    }
                }
                
                // Fractional day counts round up, and an empty but valid range counts as one day.
                // Jan 9 to Jan 10 06:00 is 1.25 days, which gives 2, and Start equal to End gives
                // 1.
                double daysTotal = dateRange.End.Subtract(dateRange.Start).TotalDays;

                if (daysTotal > (int)daysTotal)
                    daysTotal++;

                int daysTotalInt = (int)daysTotal;
                if(daysTotalInt == 0 && 
                    dateRange.End >= dateRange.Start)
                {
                    daysTotalInt++;
                }

                // Each generator receives the range start truncated to midnight, the pattern end
                // date as its last allowed date, and the day count as an exclusive loop bound.
                switch (this.Pattern.RecurrenceType)
                {
                    case RecurrenceType.Daily:
                        arrayAppointments = GetDailyOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                    case RecurrenceType.Weekly:
                        arrayAppointments = GetWeeklyOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                    case RecurrenceType.Monthly:
                        arrayAppointments = GetMonthlyOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                    case RecurrenceType.MontNth:
                        arrayAppointments = GetMonthNthOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                    case RecurrenceType.Yearly:
                        arrayAppointments = GetYearlyOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                    case RecurrenceType.YearNth:
                        arrayAppointments = GetYearNthOccurrences(dateRange.Start.Date,
                            endDate, daysTotalInt, includeExceptions);
                        break;
                }
            }

            // add exception appointments that are placed in a given range
            if (exceptions != null && exceptions.Count > 0)
            {
                // Deleted exceptions are dropped. The generators already skipped every date with
                // an exception entry, so a deleted exception removes that occurrence from the
                // result.
                foreach (RecurrenceException ex in exceptions)
                {
                    if (ex.Deleted == true)
                        continue;

                    arrayAppointments.Add(ex.Appointment);
                }
            }

            // Every appointment, whether generated or an exception, is linked back to the master
            // before being copied into the array. An empty result comes back as null.
            if (arrayAppointments != null && arrayAppointments.Count > 0)
            {
                ScheduleAppointment[] occurrences = new ScheduleAppointment[arrayAppointments.Count];
                for (int i = 0; i < arrayAppointments.Count; i++)
                {
                    ScheduleAppointment appointment = (ScheduleAppointment)arrayAppointments[i];
                    appointment.SetMasterAppointment(this.Pattern.MasterAppointment);
                    occurrences.SetValue(appointment, i);
                }
                return occurrences;
            }

            return null;
        }

        /// <summary>
        /// Generates daily occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetDailyOccurrences(DateTime start, DateTime now, int daysTotal, bool includeExceptions)
        {
            DateTime testDate;
            ArrayList arrayAppointments = new ArrayList();
            // daysTotal is exclusive: with start Jan 9 and daysTotal 3 the dates tested are Jan 9,
            // 10 and 11. A date with any entry in Exceptions is skipped, deleted or not, because
            // GetOccurrences adds the live ones itself. With includeExceptions false, such dates
            // therefore yield nothing.
            for (int i = 0; i < daysTotal; i++)
            {
                testDate = start.AddDays(i);
                if (IsDailyOccurrence(testDate, now) == true)
                {
                    RecurrenceException ex = this.Pattern.Exceptions[testDate];
                    if (ex == null)
                    {
                        // Here the end is testDate plus EndTime, not start plus Duration as in the
                        // weekly generator.
                        ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                            testDate.Add(this.Pattern.StartTime), testDate.Add(this.Pattern.EndTime));
                        arrayAppointments.Add(apt);
                    }
                }
            }
            return arrayAppointments;
        }

        /// <summary>
        /// Gets yearly occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetYearNthOccurrences(DateTime start,
            DateTime now, int daysTotal, bool includeExceptions)
        {
            ArrayList arrayAppointments = new ArrayList();
            bool startMonth = true;
            int occurrenceInMonthDay = -1;

            // The flag starts true and re-arms on each 1st. The target day is computed only on a
            // day of MonthOfYear inside the pattern span and reused for the rest of that month.
            for (int i = 0; i < daysTotal; i++)
            {
                DateTime testDate = start.AddDays(i);

                if (testDate.Day == 1)
                    startMonth = true;

                // Days before the pattern start or after now, the last allowed date, produce
                // nothing and leave the flag unchanged.
                if (testDate >= this.Pattern.PatternStartDate &&
                    testDate <= now)
                {

                    if (startMonth)
                    {
                        if (testDate.Month == this.Pattern.MonthOfYear)
                        {
                            occurrenceInMonthDay = ScheduleUtility.GetOccurrenceDate(testDate,
                                this.Pattern.DayOfWeek,
                                this.Pattern.OccurrenceInMonth,
                                this.MonthViewStartDay).Day;

                            startMonth = false;
                        }
                    }

                    // Example: with MonthOfYear 11 and a cached day of 28, only Nov 28 of each
                    // scanned year creates an appointment.
                    if (testDate.Day == occurrenceInMonthDay &&
                        testDate.Month == this.Pattern.MonthOfYear)
                    {
                        RecurrenceException ex = this.Pattern.Exceptions[testDate];
                        if (ex == null)
                        {
                            ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                testDate.Add(this.Pattern.StartTime), testDate.Add(this.Pattern.EndTime));
                            arrayAppointments.Add(apt);
                        }
                    }
                }
            }

            return arrayAppointments;
        }

        /// <summary>
        /// Gets month occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetMonthNthOccurrences(DateTime start,
            DateTime now, int daysTotal, bool includeExceptions)
        {
            DateTime testDate;
            ArrayList arrayAppointments = new ArrayList();
            bool startMonth = true;
            int occurrenceInMonthDay = -1;

            // Unlike the year-nth generator, the target day is computed for every month in range,
            // once per month, and passed with the date to IsMonthNthOccurrence.
            for (int i = 0; i < daysTotal; i++)
            {
                testDate = start.AddDays(i);

                if (testDate.Day == 1)
                    startMonth = true;

                // Only days inside the pattern span can compute the cache or produce an
                // appointment, so a scan starting before the pattern start computes the day on the
                // first day it reaches inside the span.
                if (testDate >= this.Pattern.PatternStartDate &&
                    testDate <= now)
                {

                    if (startMonth)
                    {
                        occurrenceInMonthDay = ScheduleUtility.GetOccurrenceDate(testDate,
                            this.Pattern.DayOfWeek,
                            this.Pattern.OccurrenceInMonth,
                            this.MonthViewStartDay).Day;

                        startMonth = false;
                    }

                    if (IsMonthNthOccurrence(testDate, now, occurrenceInMonthDay) == true)
                    {
                        RecurrenceException ex = this.Pattern.Exceptions[testDate];
                        if (ex == null)
                        {
                            ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                                testDate.Add(this.Pattern.StartTime), testDate.Add(this.Pattern.EndTime));
                            arrayAppointments.Add(apt);
                        }
                    }
                }
            }

            return arrayAppointments;
        }

        /// <summary>
        /// Generates monthly occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetMonthlyOccurrences(DateTime start,
            DateTime now, int daysTotal, bool includeExceptions)
        {
            DateTime testDate;
            ArrayList arrayAppointments = new ArrayList();

            for (int i = 0; i < daysTotal; i++)
            {
                testDate = start.AddDays(i);
                // The base day test alone decides which dates are monthly occurrences; no
                // per-month cache is kept here.
                if (IsMonthlyOccurrence(testDate, now) == true)
                {
                    RecurrenceException ex = this.Pattern.Exceptions[testDate];
                    if (ex == null)
                    {
                        ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                            testDate.Add(this.Pattern.StartTime), testDate.Add(this.Pattern.EndTime));
                        arrayAppointments.Add(apt);
                    }
                }
            }
            return arrayAppointments;
        }

        /// <summary>
        /// Generates weekly occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetWeeklyOccurrences(DateTime start,
            DateTime now, int daysTotal, bool includeExceptions)
        {
            DateTime testDate;
            ArrayList arrayAppointments = new ArrayList();

            for (int i = 0; i < daysTotal; i++)
            {
                testDate = start.AddDays(i);
                if (IsWeeklyOccurrence(testDate, now) == true)
                {
                    RecurrenceException ex = this.Pattern.Exceptions[testDate];
                    if (ex == null)
                    {
                        // Weekly occurrences end at their start plus Duration, whereas the other
                        // generators end at testDate plus EndTime.
                        DateTime occDateTime = testDate.Add(this.Pattern.StartTime);
                        ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                            occDateTime, occDateTime.Add(this.Pattern.Duration));
                        arrayAppointments.Add(apt);
                    }
                }
            }
            return arrayAppointments;
        }

        /// <summary>
        /// Generates yearly occurrences.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="now">Last date to generate occurrences for.</param>
        /// <param name="daysTotal">Number of days to add occurrences for.</param>
        /// <param name="includeExceptions">Pass appointment or not.</param>
        /// <returns>Generated occurrences.</returns>
        internal ArrayList GetYearlyOccurrences(DateTime start, DateTime now,
            int daysTotal, bool includeExceptions)
        {
            DateTime testDate;
            ArrayList arrayAppointments = new ArrayList();

            for (int i = 0; i < daysTotal; i++)
            {
                testDate = start.AddDays(i);
                // The base day test decides, and the same exception-date skip as in the other
                // generators applies.
                if (IsYearlyOccurrence(testDate, now) == true)
                {
                    RecurrenceException ex = this.Pattern.Exceptions[testDate];
                    if (ex == null)
                    {
                        ScheduleAppointment apt = this.Pattern.MasterAppointment.CreateSimilarAppointment(
                            testDate.Add(this.Pattern.StartTime), testDate.Add(this.Pattern.EndTime));
                        arrayAppointments.Add(apt);
                    }
                }
            }
            return arrayAppointments;
        }
    }
}
