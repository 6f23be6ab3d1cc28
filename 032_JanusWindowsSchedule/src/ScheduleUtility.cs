/*
 * Static helpers for colour mixing, small wrappers that assert a code-access permission around a
 * single Windows Forms or GDI+ call, weekday-flag and month-occurrence date arithmetic, recurrence
 * summaries, border, shadow and image painting, and loose value and text comparison. The date
 * helpers build on one another: GetOccurrenceDate calls IsWithinWeek, which calls GetPreviousDate,
 * which picks a target weekday through GetFirstDayOfWeek and ToScheduleDayOfWeek.
 * GetRecurrenceDescription formats day sets through GetDayNames, and ContainsValue repeats
 * CompareValues over a collection. No fields are kept, so calls share no state and need no
 * particular order.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Every member is static, so the helpers are called on the type and never need an instance.
    /// </summary>
    internal class ScheduleUtility
    {
        /// <summary>
        /// Moves from color1 toward color2 by percent using integer arithmetic: with R values 200
        /// and 100 and percent 25, 200*75/100 = 150 plus 100*25/100 = 25 gives 175. Each division
        /// truncates, and the result is opaque because alpha is not carried over.
        /// </summary>
        internal static Color BlendColors(Color color1, Color color2, int percent)
        {
            // A percent above 100 is capped so color2 never gets more than full weight.
            if (percent > 100)
            {
                percent = 100;
            }
            int red = (color1.R * (100 - percent) / 100) + (color2.R * percent / 100);
            int green = (color1.G * (100 - percent) / 100) + (color2.G * percent / 100);
            int blue = (color1.B * (100 - percent) / 100) + (color2.B * percent / 100);
            // Each channel is capped at 255, the largest value Color.FromArgb accepts for a
            // channel.
            if (red > 255)
            {
                red = 255;
            }
            if (green > 255)
            {
                green = 255;
            }
            if (blue > 255)
            {
                blue = 255;
            }
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Wraps Graphics.FromHdc in an assertion of unmanaged-code permission, so the code-access
        /// security stack walk stops here instead of demanding that permission from callers. The
        /// returned Graphics is a new object that belongs to the caller, who should dispose it.
        /// </summary>
        internal static System.Drawing.Graphics GraphicsFromHdc(System.IntPtr hdc)
        {
            System.Security.Permissions.SecurityPermission securityPermission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();
            try
            {
                return System.Drawing.Graphics.FromHdc(hdc);
            }
            finally
            {
                // Reverting in finally ends the assertion whether FromHdc returns or throws, so
                // the elevated permission does not outlast this call.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sets AllowDrop with full clipboard UI permission asserted; the assertion is reverted in
        /// finally, as in the other wrappers here.
        /// </summary>
        internal static void SetAllowDrop(System.Windows.Forms.Control control, bool allowDrop)
        {
            System.Security.Permissions.UIPermission uIPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionClipboard.AllClipboard);
            uIPermission.Assert();
            try
            {
                control.AllowDrop = allowDrop;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Turns mouse capture on or off under an asserted all-windows UI permission, reverted in
        /// finally.
        /// </summary>
        internal static void SetCapture(System.Windows.Forms.Control control, bool capture)
        {
            System.Security.Permissions.UIPermission uIPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                control.Capture = capture;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gives focus to the control under the same all-windows assertion; the bool from Focus is
        /// discarded, so callers cannot tell whether focus actually moved.
        /// </summary>
        internal static void FocusControl(System.Windows.Forms.Control control)
        {
            System.Security.Permissions.UIPermission uIPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                control.Focus();
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Reads Parent under the all-windows assertion; the result is null for a control that has
        /// not been added to a container.
        /// </summary>
        internal static System.Windows.Forms.Control GetParent(System.Windows.Forms.Control control)
        {
            System.Security.Permissions.UIPermission uIPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                return control.Parent;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Resolves an image reference to a position in imageList: a non-empty key takes priority
        /// and is looked up by name, otherwise index is used only if it lies inside the list. A
        /// missing list, an unknown key or an out-of-range index all give -1, and an unknown key
        /// does not fall back to index. Example: empty key, index 3 and five images give 3; index 7
        /// gives -1.
        /// </summary>
        internal static int GetImageIndex(System.Windows.Forms.ImageList imageList, int index, string key)
        {
            if (imageList != null)
            {
                if (key.Length > 0)
                {
                    if (imageList.Images.ContainsKey(key))
                    {
                        return imageList.Images.IndexOfKey(key);
                    }
                }
                else if (index >= 0 && index < imageList.Images.Count)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Makes magenta pixels of the bitmap transparent in place and returns the same instance; a
        /// null bitmap comes back as null, and any exception from the conversion is swallowed and
        /// turned into a null result.
        /// </summary>
        public static Bitmap MakeTransparent(Bitmap bitmap)
        {
            try
            {
                if (bitmap != null)
                {
                    bitmap.MakeTransparent(System.Drawing.Color.Magenta);
                }
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first day at or after date whose weekday is the target chosen by
        /// GetFirstDayOfWeek, which searches the flags starting from the weekday of reference and
        /// wraps past Saturday. Example: flags Monday|Friday and a Wednesday reference make Friday
        /// the target; if date is a Tuesday the result is date plus three days. Only the target
        /// weekday counts, so other flagged days between date and the target are passed over.
        /// </summary>
        public static System.DateTime GetNextDate(System.DateTime date, ScheduleDayOfWeek daysOfWeek, System.DateTime reference)
        {
            System.DayOfWeek dayOfWeek = GetFirstDayOfWeek(daysOfWeek, (int)reference.DayOfWeek);
            System.DateTime result = date;
            // Offset 0 lets date itself match, and seven consecutive offsets cover each weekday
            // once.
            for (int i = 0; i < 8; i++)
            {
                result = date.AddDays(i);
                if (result.DayOfWeek == dayOfWeek)
                {
                    return result;
                }
            }
            return date;
        }

        /// <summary>
        /// Walks back from date to the most recent day whose weekday is the first flagged day at or
        /// after date's own weekday, wrapping past Saturday. Example: date a Wednesday with only
        /// Friday flagged targets Friday and returns the Friday five days earlier; with Wednesday
        /// flagged it returns date itself. IsWithinWeek calls this with a single first-day flag to
        /// find the start of a week.
        /// </summary>
        public static System.DateTime GetPreviousDate(System.DateTime date, ScheduleDayOfWeek daysOfWeek)
        {
            System.DayOfWeek dayOfWeek = GetFirstDayOfWeek(daysOfWeek, (int)date.DayOfWeek);
            System.DateTime result = date;
            for (int i = 0; i < 8; i++)
            {
                result = date.AddDays(-i);
                if (result.DayOfWeek == dayOfWeek)
                {
                    return result;
                }
            }
            return date;
        }

        /// <summary>
        /// Maps one schedule day flag to DayOfWeek; None, combined flags and any other value fall
        /// to the default and yield Sunday.
        /// </summary>
        internal static System.DayOfWeek ToDayOfWeek(ScheduleDayOfWeek day)
        {
            ScheduleDayOfWeek scheduleDayOfWeek = day;
            switch (scheduleDayOfWeek)
            {
                case ScheduleDayOfWeek.Sunday:
                    return System.DayOfWeek.Sunday;
                case ScheduleDayOfWeek.Monday:
                    return System.DayOfWeek.Monday;
                case ScheduleDayOfWeek.Tuesday:
                    return System.DayOfWeek.Tuesday;
                case ScheduleDayOfWeek.Wednesday:
                    return System.DayOfWeek.Wednesday;
                case ScheduleDayOfWeek.Thursday:
                    return System.DayOfWeek.Thursday;
                case ScheduleDayOfWeek.Friday:
                    return System.DayOfWeek.Friday;
                case ScheduleDayOfWeek.Saturday:
                    return System.DayOfWeek.Saturday;
                default:
                    return System.DayOfWeek.Sunday;
            }
        }

        /// <summary>
        /// Finds the first weekday present in the flags, scanning from startDay (0 = Sunday, as in
        /// DayOfWeek) up to Saturday and then wrapping from Sunday to the day before startDay;
        /// startDay itself is checked first. Example: Monday|Thursday with startDay 3 (Wednesday)
        /// gives Thursday, and with startDay 5 (Friday) wraps to Monday. With no flags set the
        /// result is Sunday.
        /// </summary>
        internal static System.DayOfWeek GetFirstDayOfWeek(ScheduleDayOfWeek daysOfWeek, int startDay)
        {
            for (int day = startDay; day < 7; day++)
            {
                System.DayOfWeek dayOfWeek = (System.DayOfWeek)day;
                ScheduleDayOfWeek scheduleDayOfWeek = ToScheduleDayOfWeek(dayOfWeek);
                if ((daysOfWeek & scheduleDayOfWeek) != ScheduleDayOfWeek.None)
                {
                    return dayOfWeek;
                }
            }
            // The second pass covers the days the first pass skipped, so each of the seven days is
            // examined once.
            for (int day = 0; day < startDay; day++)
            {
                System.DayOfWeek earlierDay = (System.DayOfWeek)day;
                ScheduleDayOfWeek earlierScheduleDay = ToScheduleDayOfWeek(earlierDay);
                if ((daysOfWeek & earlierScheduleDay) != ScheduleDayOfWeek.None)
                {
                    return earlierDay;
                }
            }
            return System.DayOfWeek.Sunday;
        }

        /// <summary>
        /// Finds the start of the week containing weekDate, with firstDayOfWeek as the week's first
        /// day, and reports whether date falls before the start of the following week, comparing
        /// calendar days with times ignored. Only that upper bound is tested; in GetOccurrenceDate
        /// date is never earlier than weekDate. Example: first day Monday and weekDate Wednesday
        /// the 10th give a week start of Monday the 8th, so Sunday the 14th is true and Monday the
        /// 15th false.
        /// </summary>
        internal static bool IsWithinWeek(System.DateTime weekDate, System.DateTime date, ScheduleDayOfWeek firstDayOfWeek)
        {
            System.DateTime weekStart = GetPreviousDate(weekDate, firstDayOfWeek);
            if (weekStart.AddDays(7.0).Date > date.Date)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Translates the Common color-scheme enum into this namespace's own enum member by member;
        /// any value without a same-named case becomes Default.
        /// </summary>
        internal static Office2007ColorScheme ToScheduleColorScheme(Janus.Windows.Common.Office2007ColorScheme colorScheme)
        {
            Janus.Windows.Common.Office2007ColorScheme office2007ColorScheme = colorScheme;
            switch (office2007ColorScheme)
            {
                case Janus.Windows.Common.Office2007ColorScheme.Black:
                    return Office2007ColorScheme.Black;
                case Janus.Windows.Common.Office2007ColorScheme.Blue:
                    return Office2007ColorScheme.Blue;
                case Janus.Windows.Common.Office2007ColorScheme.Custom:
                    return Office2007ColorScheme.Custom;
                case Janus.Windows.Common.Office2007ColorScheme.Silver:
                    return Office2007ColorScheme.Silver;
                default:
                    return Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Reverse of ToScheduleColorScheme, with the same fallback to Default.
        /// </summary>
        internal static Janus.Windows.Common.Office2007ColorScheme ToCommonColorScheme(Office2007ColorScheme colorScheme)
        {
            Office2007ColorScheme office2007ColorScheme = colorScheme;
            switch (office2007ColorScheme)
            {
                case Office2007ColorScheme.Black:
                    return Janus.Windows.Common.Office2007ColorScheme.Black;
                case Office2007ColorScheme.Blue:
                    return Janus.Windows.Common.Office2007ColorScheme.Blue;
                case Office2007ColorScheme.Custom:
                    return Janus.Windows.Common.Office2007ColorScheme.Custom;
                case Office2007ColorScheme.Silver:
                    return Janus.Windows.Common.Office2007ColorScheme.Silver;
                default:
                    return Janus.Windows.Common.Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Finds the date in date's month that matches occurrence for the flagged weekdays, using
        /// the integer value of occurrence as the count to reach. For occurrences other than Last,
        /// each flagged day counts once and the day where the count reaches that value is returned.
        /// Example: only Monday flagged, occurrence value 2, month starting on a Wednesday: Mondays
        /// fall on the 6th and 13th, so the 13th is returned. If the month has too few matches, the
        /// result is the month's last day, the value date holds after the loop.
        /// </summary>
        internal static System.DateTime GetOccurrenceDate(System.DateTime date, ScheduleDayOfWeek daysOfWeek, OccurrenceInMonth occurrence, ScheduleDayOfWeek firstDayOfWeek)
        {
            int count = 0;
            System.DateTime firstOfMonth = new System.DateTime(date.Year, date.Month, 1);
            int daysInMonth = System.DateTime.DaysInMonth(date.Year, date.Month);
            System.DateTime lastDate = System.DateTime.MinValue;
            // All seven flags together: with this set, Last is simply the final day of the month
            // and needs no scan.
            ScheduleDayOfWeek allDays = ScheduleDayOfWeek.Sunday | ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday | ScheduleDayOfWeek.Saturday;
            if (occurrence == OccurrenceInMonth.Last && daysOfWeek == allDays)
            {
                return firstOfMonth.AddDays((daysInMonth - 1));
            }
            // previous is the first counted day of the current group; for Last it lets several
            // flagged days in one week count as a single step.
            System.DateTime previous = System.DateTime.MinValue;
            for (int day = 0; day < daysInMonth; day++)
            {
                date = firstOfMonth.AddDays(day);
                if ((ToScheduleDayOfWeek(date.DayOfWeek) & daysOfWeek) != ScheduleDayOfWeek.None)
                {
                    if (occurrence != OccurrenceInMonth.Last)
                    {
                        count++;
                        previous = date;
                    }
                    else if (previous == System.DateTime.MinValue || !IsWithinWeek(previous, date, firstDayOfWeek))
                    {
                        // For Last, a new group starts only when this day falls outside the week
                        // begun by previous, with firstDayOfWeek as the week start; so with
                        // Monday|Tuesday flagged, a Monday and the following Tuesday raise count
                        // only once.
                        count++;
                        previous = date;
                    }
                    // For Last there is no early return: lastDate is overwritten on every flagged
                    // day while count equals 4 or the integer value of Last, so after the loop it
                    // holds the latest such day.
                    if (count == (int)occurrence)
                    {
                        if (occurrence != OccurrenceInMonth.Last)
                        {
                            return date;
                        }
                        lastDate = date;
                    }
                    else if (count == 4 && occurrence == OccurrenceInMonth.Last)
                    {
                        lastDate = date;
                    }
                }
            }
            // A Last search whose count never reached that point falls through to date, which is
            // then the month's final day.
            if (occurrence == OccurrenceInMonth.Last && lastDate != System.DateTime.MinValue)
            {
                return lastDate;
            }
            return date;
        }

        /// <summary>
        /// Counts flagged weekdays from the 1st of date's month and stops at date when date itself
        /// is flagged, so the count is date's ordinal among those days. Example: Mondays on the
        /// 6th, 13th, 20th and 27th with date the 20th give 3. If date is not a flagged day nothing
        /// stops the loop, and the count covers the whole scanned range.
        /// </summary>
        internal static OccurrenceInMonth GetOccurrenceInMonth(System.DateTime date, ScheduleDayOfWeek daysOfWeek)
        {
            int count = 0;
            System.DateTime firstOfMonth = new System.DateTime(date.Year, date.Month, 1);
            {
                int daysInMonth = System.DateTime.DaysInMonth(date.Year, date.Month);
                System.DateTime current;
                // The bound is inclusive, so the scan reaches the first day of the following month
                // when date is not matched earlier.
                for (int day = 0; day <= daysInMonth; day++)
                {
                    current = firstOfMonth.AddDays(day);
                    if ((ToScheduleDayOfWeek(current.DayOfWeek) & daysOfWeek) != ScheduleDayOfWeek.None)
                    {
                        count++;
                        if (current == date.Date)
                        {
                            break;
                        }
                    }
                }
            }
            // The count is cast directly, so the result is whichever OccurrenceInMonth member has
            // that integer value, or an unnamed value if none does.
            return (OccurrenceInMonth)count;
        }

        /// <summary>
        /// Inverse of ToDayOfWeek; Sunday is reached through default, which also catches any value
        /// outside the named days.
        /// </summary>
        internal static ScheduleDayOfWeek ToScheduleDayOfWeek(System.DayOfWeek day)
        {
            System.DayOfWeek dayOfWeek = day;
            switch (dayOfWeek)
            {
                case System.DayOfWeek.Monday:
                    return ScheduleDayOfWeek.Monday;
                case System.DayOfWeek.Tuesday:
                    return ScheduleDayOfWeek.Tuesday;
                case System.DayOfWeek.Wednesday:
                    return ScheduleDayOfWeek.Wednesday;
                case System.DayOfWeek.Thursday:
                    return ScheduleDayOfWeek.Thursday;
                case System.DayOfWeek.Friday:
                    return ScheduleDayOfWeek.Friday;
                case System.DayOfWeek.Saturday:
                    return ScheduleDayOfWeek.Saturday;
                default:
                    return ScheduleDayOfWeek.Sunday;
            }
        }

        /// <summary>
        /// Decides whether range lies within working hours: the weekday of range.Start must be
        /// flagged in workingDays, a range of one day or longer is accepted outright, and a shorter
        /// range must start no earlier than hours.StartTime and end no later than hours.EndTime by
        /// time of day. Example: hours 09:00 to 17:00 on a flagged Monday accept 10:00 to 11:30 but
        /// reject 16:30 to 17:30.
        /// </summary>
        public static bool IsInHourRange(DateRange range, ScheduleDayOfWeek workingDays, ScheduleHourRange hours)
        {
            System.TimeSpan startTime = hours.StartTime;
            System.TimeSpan endTime = hours.EndTime;
            {
                ScheduleDayOfWeek scheduleDayOfWeek = ToScheduleDayOfWeek(range.Start.DayOfWeek);
                if ((workingDays & scheduleDayOfWeek) != ScheduleDayOfWeek.None)
                {
                    // Length in fractional days; exactly 24 hours gives 1 and takes the accept-all
                    // branch.
                    double totalDays = range.End.Subtract(range.Start).TotalDays;
                    if (totalDays < 1d)
                    {
                        if (range.End.Date > range.Start.Date && range.End.TimeOfDay >= range.Start.TimeOfDay)
                        {
                            return true;
                        }
                    }
                    if (totalDays < 1d)
                    {
                        // A range ending exactly at midnight of a later day is treated as ending
                        // at 24:00, so 22:00 to 00:00 is compared as ending at one full day; left
                        // at zero, that end would pass any end bound.
                        System.TimeSpan timeSpan = range.End.TimeOfDay;
                        if (timeSpan == System.TimeSpan.Zero)
                        {
                            if (range.End.Date > range.Start.Date)
                            {
                                timeSpan = new System.TimeSpan(1, 0, 0, 0);
                            }
                        }
                        if (range.Start.TimeOfDay >= startTime && timeSpan <= endTime)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lists the flagged day names in Monday-to-Sunday order, each followed by a comma and a
        /// space, then cuts the last two characters, so Monday|Friday gives "Monday, Friday". At
        /// least one flag must be set, because the cut needs a string of two or more characters.
        /// </summary>
        public static string GetDayNames(ScheduleDayOfWeek days)
        {
            string str = "";
            if ((days & ScheduleDayOfWeek.Monday) != ScheduleDayOfWeek.None)
            {
                str += "Monday, ";
            }
            if ((days & ScheduleDayOfWeek.Tuesday) != ScheduleDayOfWeek.None)
            {
                str += "Tuesday, ";
            }
            if ((days & ScheduleDayOfWeek.Wednesday) != ScheduleDayOfWeek.None)
            {
                str += "Wednesday, ";
            }
            if ((days & ScheduleDayOfWeek.Thursday) != ScheduleDayOfWeek.None)
            {
                str += "Thursday, ";
            }
            if ((days & ScheduleDayOfWeek.Friday) != ScheduleDayOfWeek.None)
            {
                str += "Friday, ";
            }
            if ((days & ScheduleDayOfWeek.Saturday) != ScheduleDayOfWeek.None)
            {
                str += "Saturday, ";
            }
            if ((days & ScheduleDayOfWeek.Sunday) != ScheduleDayOfWeek.None)
            {
                str += "Sunday, ";
            }
            str = str.Remove(str.Length - 2, 2);
            return str;
        }

        /// <summary>
        /// Builds an English summary of a recurrence pattern: a part chosen by RecurrenceType, then
        /// the effective start date and the start and end times, all formatted with the current
        /// culture. Example: a weekly pattern with interval 2 and Monday|Wednesday yields
        /// "Recurrence: 2 weeks on Monday, Wednesday. Effective: " followed by the date and times;
        /// with interval 1 the interval words are left out. A type that is not listed adds nothing
        /// after the prefix.
        /// </summary>
        public static string GetRecurrenceDescription(WorkingHourRecurrencePattern pattern)
        {
            string str = "Recurrence: ";
            System.DateTime startTime;
            System.DateTime endTime;
            {
                RecurrenceType recurrenceType = pattern.RecurrenceType;
                switch (recurrenceType)
                {
                    case RecurrenceType.Daily:
                        switch (pattern.DailyRecurrenceMode)
                        {
                            case DailyRecurrenceMode.UseInterval:
                                if (pattern.Interval == 1)
                                {
                                    str += "day";
                                }
                                else
                                {
                                    str = str + pattern.Interval + " days";
                                }
                                break;
                            case DailyRecurrenceMode.WeekDays:
                                str += "weekdays";
                                break;
                            case DailyRecurrenceMode.WeekendDays:
                                str += "weekendsdays";
                                break;
                        }
                        break;
                    case RecurrenceType.Weekly:
                        if (pattern.Interval > 1)
                        {
                            str = str + pattern.Interval + " weeks on ";
                        }
                        str += GetDayNames(pattern.DayOfWeek);
                        break;
                    case RecurrenceType.Monthly:
                        if (pattern.Interval <= 1)
                        {
                            str = str + "Day " + pattern.DayOfMonth + " of every month";
                        }
                        else
                        {
                            str = str + "Day " + pattern.DayOfMonth + " of every " + pattern.Interval + " months";
                        }
                        break;
                    case RecurrenceType.MontNth:
                        // OccurrenceInMonth is appended through its enum member name, and the day
                        // names come from GetDayNames, so at least one day flag is needed here
                        // too.
                        str = str + pattern.OccurrenceInMonth + " " + GetDayNames(pattern.DayOfWeek);
                        if (pattern.Interval <= 1)
                        {
                            str += " of every month";
                        }
                        else
                        {
                            str = str + " of every " + pattern.Interval + " months";
                        }
                        break;
                    case RecurrenceType.Yearly:
                        // GetMonthName takes a 1-based month number from the current culture's
                        // calendar, so MonthOfYear must lie in that range.
                        str = str + System.Globalization.DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear) + " " + pattern.DayOfMonth;
                        break;
                    case RecurrenceType.YearNth:
                        str = str + pattern.OccurrenceInMonth + " " + GetDayNames(pattern.DayOfWeek);
                        str = str + " of " + System.Globalization.DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear);
                        break;
                }
                str = str + ". Effective: " + pattern.PatternStartDate.ToShortDateString();
                // The TimeSpans are added to today's date only so they can be printed in the
                // culture's short time format; the date part is never shown.
                startTime = System.DateTime.Today.Add(pattern.StartTime);
                endTime = System.DateTime.Today.Add(pattern.EndTime);
                str = str + " From: " + startTime.ToShortTimeString() + " To: " + endTime.ToShortTimeString();
            }
            return str;
        }

        /// <summary>
        /// Paints a small soft shadow as five horizontal lines, each reaching four pixels to the
        /// right, stacked one pixel apart from location downward. Each row's alpha is startAlpha
        /// plus alphaStep times the row number and fades by alphaFade across a 6-pixel gradient,
        /// with negative alphas clamped to 0. Example: startAlpha 60, alphaStep -10 and alphaFade
        /// 20 give rows 60 to 40, 50 to 30, 40 to 20, 30 to 10 and 20 to 0.
        /// </summary>
        public static void DrawShadow(System.Drawing.Graphics graphics, System.Drawing.Point location, int startAlpha, int alphaStep, Color color, int alphaFade)
        {
            System.Drawing.Size size = new System.Drawing.Size(6, 6);
            if (size.Width > 0 && size.Height > 0)
            {
                for (int line = 0; line < 5; line++)
                {
                    int alpha = startAlpha + alphaStep * line;
                    int endAlpha = alpha - alphaFade;
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }
                    if (endAlpha < 0)
                    {
                        endAlpha = 0;
                    }
                    Color startColor = Color.FromArgb(alpha, color);
                    Color endColor = Color.FromArgb(endAlpha, color);
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(location, size);
                    // Angle 0 makes the gradient run horizontally across the 6-pixel rectangle
                    // placed at the current row.
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, startColor, endColor, 0f);
                    Pen pen = new Pen(linearGradientBrush);
                    System.Drawing.Point point = location;
                    point.X += 4;
                    graphics.DrawLine(pen, location, point);
                    // The pen and brush are created and disposed for each row because every row
                    // has its own alphas.
                    pen.Dispose();
                    pen = null;
                    linearGradientBrush.Dispose();
                    linearGradientBrush = null;
                    // location is a struct parameter, so moving it down a row affects only this
                    // method.
                    location.Offset(0, 1);
                }
            }
        }

        /// <summary>
        /// Draws a one-pixel frame on the inner edge of bounds, using Right - 1 and Bottom - 1
        /// because a Rectangle's Right and Bottom lie just outside it, and returns the area inside
        /// the frame. Example: bounds (0, 0, 10, 10) get lines on x = 0, x = 9, y = 0 and y = 9 and
        /// return (1, 1, 8, 8).
        /// </summary>
        public static System.Drawing.Rectangle DrawBorder(System.Drawing.Graphics graphics, Pen pen, System.Drawing.Rectangle bounds)
        {
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
            graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            bounds.Inflate(-1, -1);
            return bounds;
        }

        /// <summary>
        /// Draws a flat, light 3D or two-ring 3D frame with pens taken from style and returns the
        /// area left inside it. Top and left edges use one pen and bottom and right another, so
        /// swapping them makes the frame look raised or sunken. Flat, RaisedLight3D and
        /// SunkenLight3D shrink bounds by 1 on each side; Raised and Sunken add an inner ring and
        /// shrink by 2. A null style or None draws nothing and returns bounds unchanged.
        /// </summary>
        public static System.Drawing.Rectangle DrawBorder(System.Drawing.Graphics graphics, ScrollBarStyle style, System.Drawing.Rectangle bounds, BorderStyle borderStyle)
        {
            if (style == null || borderStyle == BorderStyle.None)
            {
                return bounds;
            }
            Pen pen = null;
            if (borderStyle == BorderStyle.Flat)
            {
                // Flat is a single ring in the button colour, drawn by the pen overload.
                return DrawBorder(graphics, style.ButtonColorPen, bounds);
            }
            BorderStyle currentStyle = borderStyle;
            // Picks the pen for the outer top and left edges.
            switch (currentStyle)
            {
                case BorderStyle.RaisedLight3D:
                case BorderStyle.Raised:
                    pen = style.ShadowPen;
                    break;
                case BorderStyle.SunkenLight3D:
                    pen = style.ButtonShadowPen;
                    break;
                case BorderStyle.Sunken:
                    pen = style.ButtonDarkShadowPen;
                    break;
            }
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
            graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            currentStyle = borderStyle;
            // Picks the pen for the outer bottom and right edges, paired with the top-left pen
            // chosen above.
            switch (currentStyle)
            {
                case BorderStyle.Raised:
                    pen = style.ButtonDarkShadowPen;
                    break;
                case BorderStyle.RaisedLight3D:
                    pen = style.ButtonShadowPen;
                    break;
                case BorderStyle.SunkenLight3D:
                    pen = style.ShadowPen;
                    break;
                case BorderStyle.Sunken:
                    pen = style.ShadowPen;
                    break;
            }
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            // Raised and Sunken get a second ring one pixel further in, with highlight and shadow
            // swapped between them: Raised uses highlight on top-left and shadow on bottom-right,
            // Sunken the reverse.
            if (borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
            {
                bounds.Inflate(-1, -1);
                if (borderStyle == BorderStyle.Raised)
                {
                    pen = style.ButtonHighlightPen;
                }
                else
                {
                    pen = style.ButtonShadowPen;
                }
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
                graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
                if (borderStyle == BorderStyle.Raised)
                {
                    pen = style.ButtonShadowPen;
                }
                else
                {
                    pen = style.ButtonHighlightPen;
                }
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
            // This final shrink steps past the outer ring, or past the inner ring when a second
            // one was drawn.
            if (borderStyle != BorderStyle.None)
            {
                bounds.Inflate(-1, -1);
            }
            return bounds;
        }

        /// <summary>
        /// Covers bounds with copies of the image at natural size, row by row from the top-left
        /// corner; the last column and row start inside bounds but may extend past them, so the
        /// Graphics clip decides what shows. Example: a 16x16 image in a 40x20 rectangle draws
        /// three columns in each of two rows.
        /// </summary>
        public static void DrawImageTiled(System.Drawing.Graphics graphics, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip)
        {
            int x = bounds.X;
            int y = bounds.Y;
            while (y < bounds.Bottom)
            {
                while (x < bounds.Right)
                {
                    System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(x, y, image.Width, image.Height);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
                    x += image.Width;
                }
                // x returns to the left edge before each new row.
                x = bounds.X;
                y += image.Height;
            }
        }

        /// <summary>
        /// Draws the image at natural size centred in bounds; integer halving truncates the offset,
        /// and an image larger than bounds gets a negative offset and overflows both sides.
        /// Example: bounds 100 wide and an image 40 wide place the image 30 pixels in.
        /// </summary>
        public static void DrawImageCentered(System.Drawing.Graphics graphics, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip)
        {
            int x = bounds.X + ((bounds.Width - image.Width) / 2);
            int y = bounds.Y + ((bounds.Height - image.Height) / 2);
            graphics.DrawImage(image, new System.Drawing.Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Scales the whole image to fill bounds exactly, without keeping its aspect ratio.
        /// </summary>
        public static void DrawImageStretched(System.Drawing.Graphics graphics, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip)
        {
            graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Builds a short text identifier for the component from its runtime type; fields, owners
        /// and format conditions get their index plus the key when one is set, so a field at index
        /// 2 with key Start gives SOField[2],Key:'Start'. The type checks run in order and the
        /// first match wins. A format style is named only when its owner is the same instance as
        /// owner, compared by reference; anything else gives an empty string.
        /// </summary>
        public static string GetObjectName(Schedule owner, object component)
        {
            string result = "";
            if (component is Schedule)
            {
                Schedule schedule = (Schedule)component;
                result = "SOSchedule";
                // A sited Schedule also carries its site name.
                if (schedule.Site != null)
                {
                    result = result + " " + schedule.Site.Name + " Site";
                }
            }
            else if (component is ScheduleFieldCollection)
            {
                result = "SOFields";
            }
            else if (component is ScheduleAppointmentOwnerCollection)
            {
                result = "SOOwners";
            }
            else if (component is ScheduleStoredFilterCollection)
            {
                result = "SOStoredFilters";
            }
            else if (component is ScheduleField)
            {
                ScheduleField scheduleField = (ScheduleField)component;
                result = "SOField[" + scheduleField.Index + "]";
                if (scheduleField.Key.Length > 0)
                {
                    result = result + ",Key:'" + scheduleField.Key + "'";
                }
            }
            else if (component is ScheduleAppointmentOwner)
            {
                ScheduleAppointmentOwner scheduleAppointmentOwner = (ScheduleAppointmentOwner)component;
                result = "SOOwner[" + scheduleAppointmentOwner.Index + "]";
                if (scheduleAppointmentOwner.Key.Length > 0)
                {
                    result = result + ",Key:'" + scheduleAppointmentOwner.Key + "'";
                }
            }
            else if (component is ScheduleFormatConditionCollection)
            {
                result = "SOFormatConditions";
            }
            else if (component is ScheduleFormatCondition)
            {
                ScheduleFormatCondition scheduleFormatCondition = (ScheduleFormatCondition)component;
                result = "SOFormatCondition[" + scheduleFormatCondition.Index + "]";
                if (scheduleFormatCondition.Key.Length > 0)
                {
                    result = result + ",Key:'" + scheduleFormatCondition.Key + "'";
                }
            }
            else
            {
                if (component is ScheduleFormatStyle)
                {
                    ScheduleFormatStyle scheduleFormatStyle = (ScheduleFormatStyle)component;
                    if ((object)scheduleFormatStyle.owner == (object)owner)
                    {
                        result = scheduleFormatStyle.GetIdentifier();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Treats both null and DBNull as a missing value.
        /// </summary>
        public static bool IsNull(object value)
        {
            if (value == null)
            {
                return true;
            }
            if (System.Convert.IsDBNull(value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports whether value equals values or, when values is enumerable, any of its elements,
        /// through CompareValues so the same null, DBNull and case rules apply. Any IEnumerable is
        /// walked element by element, including a string, whose elements are its characters.
        /// </summary>
        public static bool ContainsValue(object value, object values, System.Collections.IComparer comparer, bool ignoreCase)
        {
            System.Collections.IEnumerable enumerable = values as System.Collections.IEnumerable;
            if (enumerable != null)
            {
                foreach (object current in enumerable)
                {
                    if (CompareValues(value, current, comparer, ignoreCase) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            return CompareValues(value, values, comparer, ignoreCase) == 0;
        }

        /// <summary>
        /// Overload that compares strings case-insensitively.
        /// </summary>
        public static int CompareValues(object value1, object value2, System.Collections.IComparer comparer)
        {
            return CompareValues(value1, value2, comparer, true);
        }

        /// <summary>
        /// Orders two values, returning a negative, zero or positive number. A supplied comparer
        /// decides everything; otherwise DBNull counts as null, two strings are compared in the
        /// current culture honouring ignoreCase, null sorts before any non-null value and two nulls
        /// are equal, an IComparable first value uses CompareTo, and other objects are equal only
        /// when they are the same reference. Any exception gives 1, so comparing the int 5 with the
        /// string "5" makes Int32.CompareTo throw and yields 1.
        /// </summary>
        public static int CompareValues(object value1, object value2, System.Collections.IComparer comparer, bool ignoreCase)
        {
            int result = 0;
            try
            {
                if (comparer == null)
                {
                    if (value1 == System.DBNull.Value)
                    {
                        value1 = null;
                    }
                    if (value2 == System.DBNull.Value)
                    {
                        value2 = null;
                    }
                    if (value1 is string && value2 is string)
                    {
                        result = System.String.Compare((string)value1, (string)value2, ignoreCase, System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        if (value1 != null)
                        {
                            if (value2 != null)
                            {
                                if (value1 is System.IComparable)
                                {
                                    result = ((System.IComparable)value1).CompareTo(value2);
                                }
                                else
                                {
                                    // With object operands, == is a reference comparison, and
                                    // unequal non-comparable values always report 1.
                                    if (value1 == value2)
                                    {
                                        result = 0;
                                    }
                                    else
                                    {
                                        result = 1;
                                    }
                                }
                            }
                            else
                            {
                                result = 1;
                            }
                        }
                        else
                        {
                            if (value2 != null)
                            {
                                result = -1;
                            }
                        }
                    }
                }
                else
                {
                    result = comparer.Compare(value1, value2);
                }
            }
            catch
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Case-insensitive substring test: both arguments must be strings, and both are
        /// upper-cased with the current culture before searching, so "Meeting room" contains
        /// "ROOM". An empty value matches any string because IndexOf returns 0 for it.
        /// </summary>
        public static bool ContainsText(object text, object value)
        {
            if (!(text is string) || !(value is string))
            {
                return false;
            }
            text = ((string)text).ToUpper();
            value = ((string)value).ToUpper();
            int index = ((string)text).IndexOf((string)value);
            if (index > -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same string and case rules as ContainsText, testing the end of text.
        /// </summary>
        public static bool EndsWithText(object text, object value)
        {
            if (!(text is string) || !(value is string))
            {
                return false;
            }
            text = ((string)text).ToUpper();
            value = ((string)value).ToUpper();
            return ((string)text).EndsWith((string)value);
        }

        /// <summary>
        /// Same string and case rules as ContainsText, testing the start of text; both StartsWith
        /// and EndsWith compare using the current culture.
        /// </summary>
        public static bool StartsWithText(object text, object value)
        {
            if (!(text is string) || !(value is string))
            {
                return false;
            }
            text = ((string)text).ToUpper();
            value = ((string)value).ToUpper();
            return ((string)text).StartsWith((string)value);
        }

        /// <summary>
        /// Weights color1 by ratio and color2 by 1 - ratio and rounds each channel; Color.Empty on
        /// either side returns the other colour unchanged. Example: R values 200 and 100 with ratio
        /// 0.25 give 50 + 75 = 125. Unlike BlendColors the weight is a fraction and the result is
        /// rounded rather than truncated; alpha is again dropped.
        /// </summary>
        public static System.Drawing.Color MixColors(System.Drawing.Color color1, System.Drawing.Color color2, float ratio)
        {
            if (color1 == System.Drawing.Color.Empty)
            {
                return color2;
            }
            if (color2 == System.Drawing.Color.Empty)
            {
                return color1;
            }
            float redValue = (float)color1.R * ratio + (float)color2.R * (1f - ratio);
            int red = (int)System.Math.Round((double)redValue, 0);
            float greenValue = (float)color1.G * ratio + (float)color2.G * (1f - ratio);
            int green = (int)System.Math.Round((double)greenValue, 0);
            float blueValue = (float)color1.B * ratio + (float)color2.B * (1f - ratio);
            int blue = (int)System.Math.Round((double)blueValue, 0);
            if (red > 255)
            {
                red = 255;
            }
            if (green > 255)
            {
                green = 255;
            }
            if (blue > 255)
            {
                blue = 255;
            }
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// True for the Office2003, VS2005 and Office2007 visual styles only.
        /// </summary>
        internal static bool IsOfficeStyle(VisualStyle style)
        {
            if (style == VisualStyle.Office2003 || style == VisualStyle.VS2005 || style == VisualStyle.Office2007)
            {
                return true;
            }
            return false;
        }
    }
}
