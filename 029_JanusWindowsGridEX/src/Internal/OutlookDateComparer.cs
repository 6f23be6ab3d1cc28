/*
 * Sorts and labels date values by buckets relative to a reference date, such as yesterday, a
 * weekday of the current week, next week or later this month. BuildRanges fills a fixed array of
 * 23 DateRangeItem slots in time order, with labels taken from the grid's built-in texts. Compare
 * and GetRangeName both map a value to the first slot that contains it, so the slot index serves
 * as the sort key. Slots that do not apply to the reference date are made Empty, which matches
 * nothing. The ranges are built from DateTime.Today at construction and rebuilt only when
 * ReferenceDate is set.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Collections;
    using System.Globalization;

    internal class OutlookDateComparer : IComparer
    {
        /// <summary>
        /// Slot 0 is the null bucket and slots 1 to 7 run from older through yesterday. Slot 8 is
        /// an unused placeholder, slots 9 to 15 are the seven days of the reference week, and slots
        /// 16 to 22 run from tomorrow to beyond next month.
        /// </summary>
        private DateRangeItem[] ranges;
        private GridEX owner;
        private DateTime today;

        internal OutlookDateComparer(GridEX grid)
        {
            this.owner = grid;
            this.today = DateTime.Today;
            this.BuildRanges(null);
        }

        internal DateTime ReferenceDate
        {
            get
            {
                return this.today;
            }
            set
            {
                this.today = value;
                this.BuildRanges(null);
            }
        }

        /// <summary>
        /// Maps a slot index to its built-in label. Index 8 gives the today text used inside the
        /// week loop, and index 0 or any index not listed gives the empty-date text.
        /// </summary>
        private string GetRangeText(int dayOffset)
        {
            GridEXBuiltInText textType;
            if (dayOffset == 1)
            {
                textType = GridEXBuiltInText.OutlookDateOlder;
            }
            else if (dayOffset == 2)
            {
                textType = GridEXBuiltInText.OutlookDateLastMonth;
            }
            else if (dayOffset == 3)
            {
                textType = GridEXBuiltInText.OutlookDateEarlierThisMonth;
            }
            else if (dayOffset == 4)
            {
                textType = GridEXBuiltInText.OutlookDateThreeWeeksAgo;
            }
            else if (dayOffset == 5)
            {
                textType = GridEXBuiltInText.OutlookDateTwoWeeksAgo;
            }
            else if (dayOffset == 6)
            {
                textType = GridEXBuiltInText.OutlookDateLastWeek;
            }
            else if (dayOffset == 0x11)
            {
                textType = GridEXBuiltInText.OutlookDateNextWeek;
            }
            else if (dayOffset == 0x12)
            {
                textType = GridEXBuiltInText.OutlookDateTwoWeeksAway;
            }
            else if (dayOffset == 0x13)
            {
                textType = GridEXBuiltInText.OutlookDateThreeWeeksAway;
            }
            else if (dayOffset == 20)
            {
                textType = GridEXBuiltInText.OutlookDateLaterThisMonth;
            }
            else if (dayOffset == 0x15)
            {
                textType = GridEXBuiltInText.OutlookDateNextMonth;
            }
            else if (dayOffset == 0x16)
            {
                textType = GridEXBuiltInText.OutlookDateBeyondNextMonth;
            }
            else if (dayOffset == 8)
            {
                textType = GridEXBuiltInText.OutlookDateToday;
            }
            else if (dayOffset == 7)
            {
                textType = GridEXBuiltInText.OutlookDateYesterday;
            }
            else if (dayOffset == 0x10)
            {
                textType = GridEXBuiltInText.OutlookDateTomorrow;
            }
            else
            {
                textType = GridEXBuiltInText.OutlookDateEmpty;
            }
            return this.owner.BuiltInTexts[textType];
        }

        /// <summary>
        /// rangeValue becomes the null bucket's extra null marker; both callers shown pass null.
        /// Week bounds follow the current culture's first day of week.
        /// </summary>
        private void BuildRanges(object rangeValue)
        {
            this.ranges = new DateRangeItem[0x17];
            Calendar calendar = CultureInfo.CurrentCulture.Calendar;
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            DateTime minValue = DateTime.MinValue;
            DateTime maxValue = DateTime.MaxValue;
            DateTime date = this.ReferenceDate;
            DateTime weekStart = this.GetWeekStart(calendar, dateTimeFormat, date);
            DateTime weekEnd = this.GetWeekEnd(calendar, dateTimeFormat, date);
            this.ranges[0] = new DateRangeItem(rangeValue, DateRangeType.NullDate, this.GetRangeText(0));
            // Anything before the first day of the previous month counts as older. The previous
            // month follows as a whole month until it is trimmed below.
            minValue = this.GetMonthStart(date.AddMonths(-1));
            this.ranges[1] = new DateRangeItem(minValue, minValue, DateRangeType.LessThanMinimum, this.GetRangeText(1));
            maxValue = this.GetMonthEnd(calendar, minValue);
            this.ranges[2] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(2));
            // Three weeks ago starts 21 days before the reference week's start. If that start is
            // still inside the current month, the days from the month start up to it form earlier
            // this month; otherwise last month is cut to end the day before it, and slot 3 is
            // Empty.
            minValue = calendar.AddWeeks(weekStart, -3);
            if (minValue > this.GetMonthStart(date))
            {
                this.ranges[3] = new DateRangeItem(this.GetMonthStart(date), minValue.AddDays(-1.0), DateRangeType.DateRange, this.GetRangeText(3));
            }
            else
            {
                this.ranges[2].Maximum = minValue.AddDays(-1.0);
                this.ranges[3] = new DateRangeItem(null, DateRangeType.Empty, global::a.ciu(""));
            }
            // Slots 4 to 6 are three consecutive whole weeks that end the day before the reference
            // week.
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[4] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(4));
            minValue = maxValue.AddDays(1.0);
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[5] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(5));
            minValue = maxValue.AddDays(1.0);
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[6] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(6));
            minValue = date.AddDays(-1.0);
            this.ranges[7] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, this.GetRangeText(7));
            // When the reference date is the first day of its week, yesterday is last week's final
            // day. Last week is then cut short by a day, so that yesterday falls in slot 7 rather
            // than in the earlier slot 6 that a first-match lookup would find.
            if (this.ranges[6].Maximum == minValue)
            {
                this.ranges[6].Maximum = minValue.AddDays(-1.0);
            }
            // Slot 8 stays Empty because today gets its own slot inside the week loop below.
            this.ranges[8] = new DateRangeItem(null, DateRangeType.Empty, global::a.ciu(""));
            minValue = date.AddDays(1.0);
            this.ranges[0x10] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, this.GetRangeText(0x10));
            minValue = weekStart;
            int index = 9;
            // Fills slots 9 to 15 with one single-day range per day of the reference week.
            // Yesterday or tomorrow inside the week take their slot here with their own label, and
            // slot 7 or 16 is made Empty so the first-match lookup cannot sort them out of order;
            // other days get the culture's day name. For example, with Sunday as the first day and
            // a Wednesday reference date, the slots read Sunday, Monday, Yesterday, Today,
            // Tomorrow, Friday, Saturday.
            while (minValue <= weekEnd)
            {
                if (minValue == this.ranges[7].Minimum)
                {
                    this.ranges[7].RangeType = DateRangeType.Empty;
                    this.ranges[index] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, this.GetRangeText(7));
                }
                else if (minValue == date)
                {
                    this.ranges[index] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, this.GetRangeText(8));
                }
                else if (minValue == this.ranges[0x10].Minimum)
                {
                    this.ranges[0x10].RangeType = DateRangeType.Empty;
                    this.ranges[index] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, this.GetRangeText(0x10));
                }
                else
                {
                    string str = dateTimeFormat.GetDayName(calendar.GetDayOfWeek(minValue));
                    this.ranges[index] = new DateRangeItem(minValue, minValue, DateRangeType.DateRange, str);
                }
                index++;
                minValue = minValue.AddDays(1.0);
            }
            // Slots 17 to 19 are the three whole weeks after the reference week.
            minValue = weekEnd.AddDays(1.0);
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[0x11] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(0x11));
            minValue = maxValue.AddDays(1.0);
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[0x12] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(0x12));
            minValue = maxValue.AddDays(1.0);
            maxValue = this.GetWeekEnd(calendar, dateTimeFormat, minValue);
            this.ranges[0x13] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(0x13));
            // If three weeks away ends before this month's end, the remaining days form later this
            // month and next month starts on its first day. Otherwise slot 20 is Empty, and next
            // month starts the day after three weeks away and runs to the end of that day's month.
            if (maxValue < this.GetMonthEnd(calendar, date))
            {
                this.ranges[20] = new DateRangeItem(maxValue.AddDays(1.0), this.GetMonthEnd(calendar, date), DateRangeType.DateRange, this.GetRangeText(20));
                minValue = this.GetMonthStart(date.AddMonths(1));
            }
            else
            {
                this.ranges[20] = new DateRangeItem(null, DateRangeType.Empty, global::a.ciu(""));
                minValue = maxValue.AddDays(1.0);
            }
            maxValue = this.GetMonthEnd(calendar, minValue);
            this.ranges[0x15] = new DateRangeItem(minValue, maxValue, DateRangeType.DateRange, this.GetRangeText(0x15));
            // The last bucket uses next month's end date with type GreaterThanMaximum, so it
            // matches that day and later; slot 21 claims that day first, which leaves only later
            // dates to slot 22.
            this.ranges[0x16] = new DateRangeItem(maxValue, maxValue, DateRangeType.GreaterThanMaximum, this.GetRangeText(0x16));
        }

        /// <summary>
        /// Returns the first slot that contains the value, so slot order settles any overlap. A
        /// value that matches no slot, including any value that is not a DateTime, gets 0, just
        /// like a null.
        /// </summary>
        private int GetRangeIndex(object val)
        {
            for (int i = 0; i < this.ranges.Length; i++)
            {
                if (this.ranges[i].Contains(val))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares slot indices only, so two dates in the same bucket compare equal regardless of
        /// their order in time.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            return this.GetRangeIndex(x).CompareTo(this.GetRangeIndex(y));
        }

        /// <summary>
        /// Steps back to the culture's first day of week: the gap of first minus current becomes
        /// zero or negative, with 7 subtracted when it is positive. For example, Monday as the
        /// first day and a Sunday date give 1 - 0 = 1, then -6, so the result is six days back.
        /// </summary>
        private DateTime GetWeekStart(Calendar calendar, DateTimeFormatInfo dtfi, DateTime dtSelectedVal)
        {
            DayOfWeek dayOfWeek = calendar.GetDayOfWeek(dtSelectedVal);
            DayOfWeek firstDayOfWeek = dtfi.FirstDayOfWeek;
            int num = ((int) firstDayOfWeek) - ((int) dayOfWeek);
            if (num > 0)
            {
                num -= 7;
            }
            return dtSelectedVal.AddDays((double) num);
        }

        private DateTime GetWeekEnd(Calendar calendar, DateTimeFormatInfo dtfi, DateTime dtSelectedVal)
        {
            return this.GetWeekStart(calendar, dtfi, dtSelectedVal).AddDays(6.0);
        }

        private DateTime GetMonthStart(DateTime d)
        {
            return new DateTime(d.Year, d.Month, 1);
        }

        private DateTime GetMonthEnd(Calendar calendar, DateTime d)
        {
            return new DateTime(d.Year, d.Month, calendar.GetDaysInMonth(d.Year, d.Month));
        }

        internal string GetRangeName(object val)
        {
            int index = this.GetRangeIndex(val);
            return this.ranges[index].Name;
        }

        /// <summary>
        /// One bucket: either a null bucket that holds an extra null marker, or a span from Minimum
        /// to Maximum whose meaning depends on RangeType.
        /// </summary>
        internal class DateRangeItem
        {
            internal object NullValue;
            internal DateTime Minimum;
            internal DateTime Maximum;
            internal string Name;
            internal OutlookDateComparer.DateRangeType RangeType;

            internal DateRangeItem(DateTime min, DateTime max, OutlookDateComparer.DateRangeType rangeType, string name)
            {
                this.Minimum = min;
                this.Maximum = max;
                this.Name = name;
                this.RangeType = rangeType;
            }

            internal DateRangeItem(object nullValue, OutlookDateComparer.DateRangeType rangeType, string name)
            {
                this.NullValue = nullValue;
                this.Name = name;
                this.RangeType = rangeType;
            }

            /// <summary>
            /// DateRange treats Maximum as a whole day, so a span whose Minimum and Maximum are
            /// both yesterday's midnight still contains yesterday at 15:30. LessThanMinimum matches
            /// values strictly before Minimum, GreaterThanMaximum matches Maximum or later, and
            /// Empty matches nothing.
            /// </summary>
            internal bool Contains(object val)
            {
                if (this.RangeType == OutlookDateComparer.DateRangeType.NullDate)
                {
                    // null, DBNull and the stored marker all count as missing dates; the marker is
                    // compared by reference.
                    if (((val == null) || (val == DBNull.Value)) || (val == this.NullValue))
                    {
                        return true;
                    }
                    return false;
                }
                DateTime time;
                if (!(val is DateTime))
                {
                    return false;
                }
                time = (DateTime) val;
                switch (this.RangeType)
                {
                    case OutlookDateComparer.DateRangeType.LessThanMinimum:
                        return (time < this.Minimum);

                    case OutlookDateComparer.DateRangeType.GreaterThanMaximum:
                        return (time >= this.Maximum);

                    case OutlookDateComparer.DateRangeType.DateRange:
                    {
                        DateTime time2 = this.Maximum.AddDays(1.0);
                        if ((time >= this.Minimum) && (time < time2))
                        {
                            return true;
                        }
                        break;
                    }
                }
                return false;
            }
        }

        internal enum DateRangeType
        {
            NullDate,
            DateRange,
            LessThanMinimum,
            GreaterThanMaximum,
            Empty
        }
    }
}
