using System;
using System.Globalization;

namespace Janus.Data.Internal
{
    /// <summary>
    /// Sorts date values into Outlook-style buckets such as Yesterday, Last Week or Next Month. It
    /// uses a table of 23 entries, and the position of a matching entry in the table is the
    /// OutlookDateRange value it returns.
    /// </summary>
    internal class OutlookDateRangeCalculator
    {
        /// <summary>
        /// Selects how a RangeEntry tests a value. The default case of Matches returns false for
        /// Empty, so Empty entries never match a date.
        /// </summary>
        internal enum DateRangeType
        {
            NullDate,
            DateRange,
            LessThanMinimum,
            GreaterThanMaximum,
            Empty,
        }
        internal class RangeEntry
        {
            /// <summary>
            /// Compared with == on object, which is reference equality. Only this exact instance,
            /// null or DBNull.Value counts as a null date.
            /// </summary>
            internal object NullValue;
            internal DateTime Min;
            internal DateTime Max;
            internal string Name;
            internal DateRangeType RangeType;
            internal RangeEntry(DateTime min, DateTime max, DateRangeType rangeType, string name)
            {
                Min = min;
                Max = max;
                Name = name;
                RangeType = rangeType;
            }
            internal RangeEntry(object nullValue, DateRangeType rangeType, string name)
            {
                NullValue = nullValue;
                Name = name;
                RangeType = rangeType;
            }
            internal bool Matches(object value)
            {
                if (RangeType == DateRangeType.NullDate)
                {
                    if (value == null || value == DBNull.Value || value == NullValue) { return true; }
                    else { return false; }
                }
                DateTime date;
                // Any value that is not a boxed DateTime fails every entry except the NullDate
                // one.
                if (value is DateTime) { date = (DateTime)value; } else { return false; }
                switch (RangeType)
                {
                    case DateRangeType.LessThanMinimum:
                        return date < Min;
                    case DateRangeType.GreaterThanMaximum:
                        return date >= Max;
                    case DateRangeType.DateRange:
                        // Max is an inclusive day, so the test runs up to the start of the next
                        // day. With Min and Max both today, a value at 23:59 today still matches.
                        DateTime endExclusive = Max.AddDays(1);
                        return date >= Min && date < endExclusive;
                    default:
                        return false;
                }
            }
        }
        private RangeEntry[] ranges;
        private DataSourceManager dataSourceManager;
        /// <summary>
        /// Read once in the constructor, so every range stays relative to the day the calculator
        /// was created.
        /// </summary>
        private DateTime today;
        internal OutlookDateRangeCalculator(DataSourceManager manager)
        {
            dataSourceManager = manager;
            today = System.DateTime.Today;
            BuildRanges(null);
        }
        private string GetRangeName(OutlookDateRange range)
        {
            return dataSourceManager.GetOutlookRangeName(range);
        }
        private void BuildRanges(object nullValue)
        {
            // Slots 9 to 15 hold the seven days of the current week. Slots 3, 8 and 20 may be
            // Empty placeholders, which keeps every index equal to its enum value.
            ranges = new RangeEntry[23];
            // Week boundaries and day names follow the current culture as it is when the ranges
            // are built.
            Calendar calendar = CultureInfo.CurrentCulture.Calendar;
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            DateTime start;
            DateTime end;
            DateTime weekStart = GetWeekStart(calendar, format, today);
            DateTime weekEnd = GetWeekEnd(calendar, format, today);
            ranges[0] = new RangeEntry(nullValue, DateRangeType.NullDate, GetRangeName(OutlookDateRange.NullDate));
            start = GetMonthStart(today.AddMonths(-1));
            ranges[1] = new RangeEntry(start, start, DateRangeType.LessThanMinimum, GetRangeName(OutlookDateRange.Older));
            end = GetMonthEnd(calendar, start);
            ranges[2] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.LastMonth));
            // The first day of the week three weeks before the current one.
            start = calendar.AddWeeks(weekStart, -3);
            // If that week begins after the first of this month, the days between become Earlier
            // This Month. Otherwise Last Month is cut off the day before that week so the two
            // ranges don't overlap.
            if (start > GetMonthStart(today))
            {
                ranges[3] = new RangeEntry(GetMonthStart(today), start.AddDays(-1), DateRangeType.DateRange, GetRangeName(OutlookDateRange.EarlierThisMonth));
            }
            else
            {
                ranges[2].Max = start.AddDays(-1);
                ranges[3] = new RangeEntry(null, DateRangeType.Empty, "");
            }
            end = GetWeekEnd(calendar, format, start);
            ranges[4] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.ThreeWeeksAgo));
            // Each later week starts the day after the previous week ends, so the weeks run back
            // to back.
            start = end.AddDays(1);
            end = GetWeekEnd(calendar, format, start);
            ranges[5] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.TwoWeeksAgo));
            start = end.AddDays(1);
            end = GetWeekEnd(calendar, format, start);
            ranges[6] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.LastWeek));
            start = today.AddDays(-1);
            ranges[7] = new RangeEntry(start, start, DateRangeType.DateRange, GetRangeName(OutlookDateRange.Yesterday));
            ranges[8] = new RangeEntry(null, DateRangeType.Empty, "");
            start = today.AddDays(1);
            ranges[16] = new RangeEntry(start, start, DateRangeType.DateRange, GetRangeName(OutlookDateRange.Tomorrow));
            start = weekStart;
            int index = 9;
            // Runs seven times, weekStart through weekEnd, and fills slots 9 to 15.
            while (start <= weekEnd)
            {
                if (start == ranges[7].Min)
                {
                    // Yesterday falls inside the current week here, so the separate Yesterday slot
                    // is switched off and the weekday slot carries the Yesterday name. Such a date
                    // is then reported as the weekday slot's index.
                    ranges[7].RangeType = DateRangeType.Empty;
                    ranges[index] = new RangeEntry(start, start, DateRangeType.DateRange, GetRangeName(OutlookDateRange.Yesterday));
                }
                else if (start == today)
                {
                    ranges[index] = new RangeEntry(start, start, DateRangeType.DateRange, GetRangeName(OutlookDateRange.Today));
                }
                else if (start == ranges[16].Min)
                {
                    // Same handling for tomorrow when it lies inside the current week.
                    ranges[16].RangeType = DateRangeType.Empty;
                    ranges[index] = new RangeEntry(start, start, DateRangeType.DateRange, GetRangeName(OutlookDateRange.Tomorrow));
                }
                else
                {
                    // Any other day gets the culture's day name, such as "Thursday".
                    string dayName = format.GetDayName(calendar.GetDayOfWeek(start));
                    ranges[index] = new RangeEntry(start, start, DateRangeType.DateRange, dayName);
                }
                index++;
                start = start.AddDays(1);
            }
            start = weekEnd.AddDays(1);
            end = GetWeekEnd(calendar, format, start);
            ranges[17] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.NextWeek));
            start = end.AddDays(1);
            end = GetWeekEnd(calendar, format, start);
            ranges[18] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.TwoWeeksAway));
            start = end.AddDays(1);
            end = GetWeekEnd(calendar, format, start);
            ranges[19] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.ThreeWeeksAway));
            // If the week three weeks ahead ends before the month's last day, Later This Month
            // covers the rest of the month and Next Month starts on the first of next month.
            // Otherwise Next Month starts the day after that week.
            if (end < GetMonthEnd(calendar, today))
            {
                ranges[20] = new RangeEntry(end.AddDays(1), GetMonthEnd(calendar, today), DateRangeType.DateRange, GetRangeName(OutlookDateRange.LaterThisMonth));
                start = GetMonthStart(today.AddMonths(1));
            }
            else
            {
                ranges[20] = new RangeEntry(null, DateRangeType.Empty, "");
                start = end.AddDays(1);
            }
            end = GetMonthEnd(calendar, start);
            ranges[21] = new RangeEntry(start, end, DateRangeType.DateRange, GetRangeName(OutlookDateRange.NextMonth));
            end.AddDays(1);
            // Matches dates on or after its Max. Because GetDateRange checks entries in index
            // order, the Next Month entry at index 21 is tested before this one.
            ranges[22] = new RangeEntry(end, end, DateRangeType.GreaterThanMaximum, GetRangeName(OutlookDateRange.BeyondNextMonth));
        }
        /// <summary>
        /// Returns the first matching entry in index order, cast to the enum. A value that matches
        /// nothing, such as a string, also yields NullDate.
        /// </summary>
        internal OutlookDateRange GetDateRange(object value)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                RangeEntry entry = ranges[i];
                if (entry.Matches(value)) { return (OutlookDateRange)i; }
            }
            return OutlookDateRange.NullDate;
        }
        private static DateTime GetWeekStart(Calendar calendar, DateTimeFormatInfo format, DateTime date)
        {
            DayOfWeek dayOfWeek = calendar.GetDayOfWeek(date);
            DayOfWeek firstDay = format.FirstDayOfWeek;
            // Example: with weeks starting on Monday (1), a Sunday (0) gives an offset of 1, which
            // is adjusted to -6 and lands on the previous Monday. A Wednesday (3) gives -2.
            int offset = (int)firstDay - (int)dayOfWeek;
            if (offset > 0) { offset -= 7; }
            return date.AddDays(offset);
        }
        private static DateTime GetWeekEnd(Calendar calendar, DateTimeFormatInfo format, DateTime date)
        { return GetWeekStart(calendar, format, date).AddDays(6); }
        private static DateTime GetMonthStart(DateTime date)
        { return new DateTime(date.Year, date.Month, 1); }
        /// <summary>
        /// Uses the calendar's day count for the month, so February of a leap year ends on the
        /// 29th.
        /// </summary>
        private static DateTime GetMonthEnd(Calendar calendar, DateTime date)
        { return new DateTime(date.Year, date.Month, calendar.GetDaysInMonth(date.Year, date.Month)); }
        internal string GetRangeText(OutlookDateRange range)
        {
            // The enum value is used directly as the table index. A value outside 0 to 22 throws
            // IndexOutOfRangeException.
            int index = (int)range;
            return ranges[index].Name;
        }
    }
}
