using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Schedule;
using System.Security.Permissions;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.CodeDom;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections;

namespace Janus.Windows.Schedule
{
    internal class ScheduleHelper
    {

        #region Private

        #region Public Methods

        /// <summary>
        /// Blends between two colors. a specified percentage
        /// </summary>
        /// <param name="up">First color.</param>
        /// <param name="high">Second color.</param>
        /// <param name="percent">Should be between 0 - 100.</param>
        /// <returns></returns>
        internal static Color Blend(Color up, Color high, int percent)
        {
            if (percent > 100) percent = 100;
            int R1 = (up.R * (100 - percent) / 100) + (high.R * percent / 100);
            int G1 = (up.G * (100 - percent) / 100) + (high.G * percent / 100);
            int B1 = (up.B * (100 - percent) / 100) + (high.B * percent / 100);
            if (R1 > 255) R1 = 255;
            if (G1 > 255) G1 = 255;
            if (B1 > 255) B1 = 255;


            return Color.FromArgb(R1, G1, B1);
        }

        /// <summary>
        /// Security Demand-protected Graphics Interface method.
        /// </summary>
        /// <param name="hdc">The HDC.</param>
        /// <returns></returns>
        internal static Graphics FromHdc(IntPtr hdc)
        {
            SecurityPermission lowSecurityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            lowSecurityPermission.Assert();
            try
            {
                return Graphics.FromHdc(hdc);
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        internal static void SetControlAllowDrop(Control ctrl, bool value)
        {
            UIPermission clipPermission = new UIPermission(UIPermissionClipboard.AllClipboard);
            clipPermission.Assert();

            try
            {
                ctrl.AllowDrop = value;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        internal static void SetControlCapture(Control ctrl, bool value)
        {
            UIPermission clipPermission = new UIPermission(UIPermissionWindow.AllWindows);
            clipPermission.Assert();

            try
            {
                ctrl.Capture = value;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        internal static void InvokeControlFocus(Control ctrl)
        {
            UIPermission clipPermission = new UIPermission(UIPermissionWindow.AllWindows);
            clipPermission.Assert();

            try
            {
                ctrl.Focus();
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }


        internal static Control GetControlParent(Control ctrl)
        {
            UIPermission clipPermission = new UIPermission(UIPermissionWindow.AllWindows);
            clipPermission.Assert();

            try
            {
                return ctrl.Parent;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        internal static int GetImageIndex(ImageList ilist, int nImageIndex, string strImageIndexKey)
        {
            if (ilist != null)
            {
                if (strImageIndexKey.Length > 0)
                {
                    if (ilist.Images.ContainsKey(strImageIndexKey))
                        return ilist.Images.IndexOfKey(strImageIndexKey);
                }
                else if (nImageIndex >= 0 && nImageIndex < ilist.Images.Count)
                    return nImageIndex;
            }
            return -1;
        }

        /// <summary>
        /// Make the specified image transparent by making Magenta color transparent 
        /// </summary>
        /// <param name="img">Image instance on which Magenta pixels are to be made transparent</param>
        /// <returns>Image instance that has all Magenta pixels made transparent</returns>
        public static Bitmap MakeTransparentImage(System.Drawing.Bitmap img)
        {
            //
            //  Let's just make sure we have an image first
            //
            if (img == null)
            {
                return null;
            }

            try
            {
                //
                //  We found an image so we may as well make what color we want transparent
                //
                img.MakeTransparent(System.Drawing.Color.Magenta);
                return img;
            }
            catch
            {
                // The image could not be made transparent
                return null;
            }
        }

        /// <summary>
        /// This method calcuates the day of this week from entered parameter day of week, 
        /// and the start date of the week.Although this function may even work for some arbitrary DOW and Start of week,
        /// the ideal use is for a regular week and weekly patterns.
        /// </summary>
        /// <param name="dateStartWeek">The start of the week</param>
        /// <param name="dayValue"></param>
        /// <param name="patternStart"></param>
        /// <returns></returns>
        public static DateTime GetDateOfDayOfWeek(DateTime dateStartWeek, ScheduleDayOfWeek dayValue, DateTime patternStart)
        {
            DayOfWeek dow = GetEquivalentDOW(dayValue, (int)patternStart.DayOfWeek);
            DateTime	nalDate = dateStartWeek ;
            for(int i=0;i<8;i++)
            {
                nalDate = dateStartWeek.AddDays(i);
                if(nalDate.DayOfWeek == dow)
                    return nalDate;
            } 

            return dateStartWeek;
        }


        /// <summary>
        /// This method calcuates the day of this week from entered parameter day of week, 
        /// and the start date of the week.Although this function may even work for some arbitrary DOW and Start of week,
        /// the ideal use is for a regular week and weekly patterns.
        /// </summary>
        /// <param name="dateStartWeek">The start of the week</param>
        /// <param name="dayValue"></param>
        /// <returns></returns>
        public static DateTime GetDateOfDayOfWeek(DateTime dateStartWeek, ScheduleDayOfWeek dayValue)
        {

            DayOfWeek dow = GetEquivalentDOW(dayValue, (int)dateStartWeek.DayOfWeek);

			DateTime	nalDate = dateStartWeek ;
            for (int i = 0; i < 8; i++)
			{
				nalDate = dateStartWeek.AddDays(-i);
				if(nalDate.DayOfWeek == dow)
					return nalDate;
			} 

			return dateStartWeek;
		}

        /// <summary>
        /// Convert ScheduleDayOfWeek enumerator to System.DayOfWeek enumerator
        /// </summary>
        /// <param name="d">Day Of Week as defined in ScheduleDayOfWeek</param>
        /// <returns>Day Of Week as defined in System.DayOfWeek</returns>
        internal static DayOfWeek GetDOW(ScheduleDayOfWeek d)
        {
            switch (d)
            {
                case ScheduleDayOfWeek.Monday:
                    return DayOfWeek.Monday;
                case ScheduleDayOfWeek.Tuesday:
                    return DayOfWeek.Tuesday;
                case ScheduleDayOfWeek.Wednesday:
                    return DayOfWeek.Wednesday;
                case ScheduleDayOfWeek.Thursday:
                    return DayOfWeek.Thursday;
                case ScheduleDayOfWeek.Friday:
                    return DayOfWeek.Friday;
                case ScheduleDayOfWeek.Saturday:
                    return DayOfWeek.Saturday;
                case ScheduleDayOfWeek.Sunday:
                    return DayOfWeek.Sunday;
                default:
                    return DayOfWeek.Sunday;

            }
        }

		/// <summary>
        /// This method returns the closest day of week represented by global shift (and day of start) in the entered days of week.
		/// </summary>
		/// <param name="d"></param>
		/// <param name="shift"></param>
		/// <returns></returns>
        internal static DayOfWeek GetEquivalentDOW(ScheduleDayOfWeek d, int shift)
		{
			for(int i = shift;i<7;i++)
			{
				DayOfWeek aDOW = (DayOfWeek)i;
				ScheduleDayOfWeek cs = GetDOW(aDOW);
				if((d & cs)!=0)
					return aDOW;
			}
			for(int i = 0;i<shift;i++)
			{
				DayOfWeek aDOW = (DayOfWeek)i;
				ScheduleDayOfWeek cs = GetDOW(aDOW);
				if((d & cs)!=0)
					return aDOW;
			}

			return DayOfWeek.Sunday;
		}

		/// <summary>
        /// Whether plan start falls in last week of month defined by pattern end date.
		/// </summary>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <param name="dow"></param>
		/// <returns></returns>
        internal static bool CheckLastWeek(DateTime startDate, DateTime endDate, ScheduleDayOfWeek dow)
		{
			DateTime equivalentDate = GetDateOfDayOfWeek(startDate, dow);

			if(equivalentDate.AddDays(7).Date > endDate.Date)
				return true;
			else
				return false;
		}

        internal static OfficeColorScheme ConvertFromOffice2003ColorScheme(Janus.Windows.Common.OfficeColorScheme val)
        {
            switch (val)
            {
                case Janus.Windows.Common.OfficeColorScheme.Black:
                    return OfficeColorScheme.Black;
                case Janus.Windows.Common.OfficeColorScheme.Blue:
                    return OfficeColorScheme.Blue;
                case Janus.Windows.Common.OfficeColorScheme.Custom:
                    return OfficeColorScheme.Custom;
                case Janus.Windows.Common.OfficeColorScheme.Silver:
                    return OfficeColorScheme.Silver;
                default:
                    return OfficeColorScheme.Default;

            }
        }

        internal static Janus.Windows.Common.OfficeColorScheme ConvertToOffice2003ColorScheme(OfficeColorScheme val)
        {
            switch(val)
            {
                case OfficeColorScheme.Black:
                    return Janus.Windows.Common.OfficeColorScheme.Black;
                case OfficeColorScheme.Blue:
                    return Janus.Windows.Common.OfficeColorScheme.Blue;
                case OfficeColorScheme.Custom:
                    return Janus.Windows.Common.OfficeColorScheme.Custom;
                case OfficeColorScheme.Silver:
                    return Janus.Windows.Common.OfficeColorScheme.Silver;
                default:
                    return Janus.Windows.Common.OfficeColorScheme.Default;
            }
        }


        internal static OfficeColorScheme ConvertFromOffice2007ColorScheme(Office2007ColorScheme val)
        {
            switch (val)
            {
                case Office2007ColorScheme.Black:
                    return OfficeColorScheme.Black;
                case Office2007ColorScheme.Blue:
                    return OfficeColorScheme.Blue;
                case Office2007ColorScheme.Silver:
                    return OfficeColorScheme.Silver;
                case Office2007ColorScheme.Custom:
                    return OfficeColorScheme.Custom;
                default:
                    return OfficeColorScheme.Default;
            }

        }

        internal static Office2007ColorScheme ConvertToOffice2007ColorScheme(OfficeColorScheme val)
        {
            switch (val)
            {
                case OfficeColorScheme.Black:
                    return Office2007ColorScheme.Black;
                case OfficeColorScheme.Blue:
                    return Office2007ColorScheme.Blue;
                case OfficeColorScheme.Silver:
                    return Office2007ColorScheme.Silver;
                case OfficeColorScheme.Custom:
                    return Office2007ColorScheme.Custom;
                default:
                    return Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Given the starting date(January 1, 2003) and list of days of week, a month, and a sequential number of times,
        /// this method tells you what day a month it'll be.For example, if you enter January 1, [11001101] (Thursdays, Fridays, Mondays) ,January,and '[4th]',
        /// it'll return 'January 23'[ if Jan 23 is not Thu-Fri-Mon but Thu-Fri of previous month.],
        /// it. Try it. Yes, this is a complicated function.
        /// </summary>
        /// <param name="dateStartYear">Due to the design, a 01/01/YYYY must start a period. </param>
        /// <param name="dayValue"></param>
        /// <param name="weekNum">If the week falls in last week of month as defined by pattern's end date, it'll return last day possible day of the month, not necessarily as: Jan 29,30,31</param>
        /// <returns></returns>
        internal static DateTime GetSomeDayOfMonth(DateTime dateStartYear, ScheduleDayOfWeek dayValue, OccurrenceInMonth weekNum, ScheduleDayOfWeek patternEndDOW)
        {
            int initialCount = 0;
            DateTime monthStart = new DateTime(dateStartYear.Year, dateStartYear.Month, 1);
            int daysOfMonth = DateTime.DaysInMonth(dateStartYear.Year, dateStartYear.Month);
            DateTime theDate = DateTime.MinValue;

            ScheduleDayOfWeek fullBitFlag = ScheduleDayOfWeek.Sunday | ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday | ScheduleDayOfWeek.Saturday;
            
            // If all days of week and last  selected, simply return last day of month. Don't bother calc.
            if(weekNum == OccurrenceInMonth.Last && dayValue == fullBitFlag)
                return monthStart.AddDays(daysOfMonth - 1);

            DateTime lastDate = DateTime.MinValue;

            for (int i = 0; i < daysOfMonth; i++)
            {
                dateStartYear = monthStart.AddDays(i);
                if ((GetDOW(dateStartYear.DayOfWeek) & dayValue) != (ScheduleDayOfWeek)0)
                {
                    if (weekNum != OccurrenceInMonth.Last)
                    {
                        initialCount++;
                        lastDate = dateStartYear;
                    }
                    else
                    {
                        if (lastDate == DateTime.MinValue || !CheckLastWeek(lastDate, dateStartYear, patternEndDOW))
                        {
                            initialCount++;
                            lastDate = dateStartYear;
                        }
                    }                
                    if (initialCount == (int)weekNum)
                    {
                        if (weekNum != OccurrenceInMonth.Last)
                            return dateStartYear;
                        else
                            theDate = dateStartYear;
                    }
                    else if (initialCount == 4 && weekNum == OccurrenceInMonth.Last)
                        theDate = dateStartYear;
                }
            }
            if (weekNum == OccurrenceInMonth.Last && theDate != DateTime.MinValue) return theDate;
            else return dateStartYear;
        }

        // From a given a date and days of week, it tells in what occurence of the month it falls.
        internal static OccurrenceInMonth GetWeekNumFromDate(DateTime d, ScheduleDayOfWeek dayValue)
        {
            OccurrenceInMonth wnum = 0;
            DateTime monthStart = new DateTime(d.Year, d.Month, 1);
            int daysOfMonth = DateTime.DaysInMonth(d.Year, d.Month);
            for (int i = 0; i < daysOfMonth; i++)
            {
                DateTime currentDayofMonth = monthStart.AddDays(i);
                if ((GetDOW(currentDayofMonth.DayOfWeek) & dayValue) != (ScheduleDayOfWeek)0)
                {
                    wnum++;
                    if (currentDayofMonth == d.Date) break;
                }
            }

            return (OccurrenceInMonth)wnum;

        }

        internal static ScheduleDayOfWeek GetDOW(DayOfWeek dt)
        {

            switch (dt)
            {
                case DayOfWeek.Sunday:
                    return ScheduleDayOfWeek.Sunday;
                case DayOfWeek.Monday:
                    return ScheduleDayOfWeek.Monday;
                case DayOfWeek.Tuesday:
                    return ScheduleDayOfWeek.Tuesday;
                case DayOfWeek.Wednesday:
                    return ScheduleDayOfWeek.Wednesday;
                case DayOfWeek.Thursday:
                    return ScheduleDayOfWeek.Thursday;
                case DayOfWeek.Friday:
                    return ScheduleDayOfWeek.Friday;
                case DayOfWeek.Saturday:
                    return ScheduleDayOfWeek.Saturday;
                default:
                    return ScheduleDayOfWeek.Sunday;
            }

        }

        /// <summary>
        /// Checks if any time segment of a time period appears on 
        /// a given schedule in standard hour range.
        /// (This method IGNORES dates for purpose of this testing).
        /// </summary>
        /// <param name="period">Period of time to check schedule against</param>
        /// <returns>True if the time perios falls partly or wholly within schedule </returns>
        public static bool InBetweenTime(DateRange period, ScheduleDayOfWeek appliesTo, ScheduleHourRange hrRange)
        {
            TimeSpan sStart = hrRange.StartTime;
            TimeSpan sEnd = hrRange.EndTime;
            ScheduleDayOfWeek dow;
            dow = ScheduleHelper.GetDOW(period.Start.DayOfWeek);

            if ((appliesTo & dow) != (ScheduleDayOfWeek)0)
            {
                double totDayDiff = period.End.Subtract(period.Start).TotalDays;

                if (totDayDiff < 1) // If the appointment doesn't go further than the next day 
                {
                    if ((period.End.Date > period.Start.Date) && (period.End.TimeOfDay >= period.Start.TimeOfDay)) // Whether appoinment spans on other day and high-ends at midnight or so
                        return true;
                }

                if (totDayDiff < 1)// If the appointment doesn't go further than the next day 
                {
                    TimeSpan apptEnd = period.End.TimeOfDay;
                    if (period.End.Date > period.Start.Date)
                        apptEnd = apptEnd.Add(new TimeSpan(1, 0, 0, 0));//24:00 and later
                    if (period.Start.TimeOfDay < sEnd && apptEnd > sStart) // If the time of appointment overlaps the workday shift
                        return true;
                }
                else
                    return true;        // Else it applies to any time segment in the appointment

            }
            return false;
        }

        /// <summary>
        /// Return the string equivalent of the ScheduleDayOfWeek bit flag 
        /// </summary>
        /// <param name="d">ScheduleDayOfWeek Bit Flag</param>
        /// <returns>A comma-separated string of Days</returns>
        /// <remarks>Example; StringDayOfWeek(ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday); this function returns "Monday, Tuesday, Wednesday"</remarks>
        public static string StringDayOfWeek(ScheduleDayOfWeek d)
        {
            string dayStr = "";
            if ((d & ScheduleDayOfWeek.Monday) != (ScheduleDayOfWeek)0)	dayStr += "Monday, ";
            if ((d & ScheduleDayOfWeek.Tuesday) != (ScheduleDayOfWeek)0)	dayStr += "Tuesday, ";
            if ((d & ScheduleDayOfWeek.Wednesday) != (ScheduleDayOfWeek)0) dayStr += "Wednesday, ";
            if ((d & ScheduleDayOfWeek.Thursday) != (ScheduleDayOfWeek)0)	dayStr += "Thursday, ";
            if ((d & ScheduleDayOfWeek.Friday) != (ScheduleDayOfWeek)0)	dayStr += "Friday, ";
            if ((d & ScheduleDayOfWeek.Saturday) != (ScheduleDayOfWeek)0)	dayStr += "Saturday, ";
            if ((d & ScheduleDayOfWeek.Sunday) != (ScheduleDayOfWeek)0)	dayStr += "Sunday, ";

            if (dayStr.Length >= 2)
                dayStr = dayStr.Remove(dayStr.Length - 2, 2);
            return dayStr;
        }

        /// <summary>
        /// Construct a string representation of the recurrence pattern.
        /// </summary>
        /// <param name="pattern">A WorkingHourRecurrencePattern</param>
        /// <returns>A string to display the recurrence pattern</returns>
        public static string RecurrenceAsString(WorkingHourRecurrencePattern pattern)
        {
            // Build recurrence string.
            string recur = "Occurs every ";
            DateTime from;
            DateTime to;
            switch (pattern.RecurrenceType)
            {
                case RecurrenceType.Daily:
                    switch (pattern.DailyRecurrenceMode)
                    {
                        case DailyRecurrenceMode.UseInterval:
                            // Use interval 
                            if (pattern.Interval == 1)
                                recur += "day";
                            else
                                recur += pattern.Interval + " days";

                            break;
                        case DailyRecurrenceMode.WeekDays:
                            recur += "week day";
                            break;
                        case DailyRecurrenceMode.WeekendDays:
                            recur += "weekend day";
                            break;

                    } break;
                case RecurrenceType.Weekly:

                    if (pattern.Interval > 1)
                        recur += pattern.Interval + " weeks on ";
                    recur += StringDayOfWeek(pattern.DayOfWeek);

                    break;
                case RecurrenceType.Monthly:

                    if (pattern.Interval > 1)
                        recur += "day " + pattern.DayOfMonth + " of every " + pattern.Interval + " months";
                    else
                        recur += "day " + pattern.DayOfMonth + " of every month";
                    break;
                case RecurrenceType.MontNth:
                    recur += pattern.OccurrenceInMonth + " " + StringDayOfWeek(pattern.DayOfWeek);
                    if (pattern.Interval > 1)
                        recur += " of every " + pattern.Interval + " months";
                    else
                        recur += " of every month";
                    break;
                case RecurrenceType.Yearly:
                    recur += DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear) + " " + pattern.DayOfMonth;
                    break;
                case RecurrenceType.YearNth:
                    recur += pattern.OccurrenceInMonth + " " + StringDayOfWeek(pattern.DayOfWeek);
                    recur += " of " + DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear);
                    break;
            }

            // Compute start and end.
            recur += " effective " + pattern.PatternStartDate.ToShortDateString();
            from = DateTime.Today.Add(pattern.StartTime);
            to = DateTime.Today.Add(pattern.EndTime);

            recur += " from " + from.ToShortTimeString() + " to " +
                to.ToShortTimeString();
            return recur;
        }

        /// <summary>
        /// Draws a gradient from left to right of the color passed in as the edge color.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="point"></param>
        /// <param name="EdgeColor"></param>
        /// <param name="nColorShift"></param>
        public static void DrawEdgeDepthBox(Graphics g, Point point, int woffset, int hoffset, Color EdgeColor, int nColorShift)
        {
            Size size = new Size(6, 6);

            if (size.Width <= 0 || size.Height <= 0) // No Depth Effect
                return;

            for (int i = 0; i < 5; ++i)
            {
                int highA = woffset + (hoffset * i);
                int lowA = highA - nColorShift;

                if (highA < 0)
                    highA = 0;

                if (lowA < 0)
                    lowA = 0;

                Color highColor = Color.FromArgb(highA, EdgeColor);
                Color lowColor = Color.FromArgb(lowA, EdgeColor);
                Rectangle rect3 = new Rectangle(point, size);
                LinearGradientBrush brush = new LinearGradientBrush(rect3, highColor, lowColor, 0.0f);
                Pen pen = new Pen(brush);

                Point pt = new Point(point.X + 4, point.Y);

                g.DrawLine(pen, point, pt);
                pen.Dispose();
                pen = null;
                brush.Dispose();
                brush = null;
                point.Offset(0, 1);
            }

        }

        #region Scroll Bar Drawing
        #region Borders

        /// <summary>
        /// Draws the border using the specified style. A 1 pixel border.
        /// </summary>
        /// <param name="g">Graphic instance to draw the border on.</param>
        /// <param name="pen">Pen used to draw the border.</param>
        /// <param name="rectangle">Rectangle defining the border to be drawn.</param>
        public static Rectangle BorderStyleRectangle(Graphics g, Pen pen, Rectangle rectangle)
        {
            g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
            g.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
            g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
            g.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
            rectangle.Inflate(-1, -1);
            return rectangle;
        }

        public static Rectangle BorderStyleRectangle(Graphics g, ScrollBarStyle lightStyle, Rectangle r, BorderStyle borderStyel)
        {
            if (lightStyle == null || borderStyel == BorderStyle.None)
                return r;

            Pen pen = null;

            if (borderStyel == BorderStyle.Flat)
                return BorderStyleRectangle(g, lightStyle.ButtonColorPen, r);

            switch (borderStyel)
            {
                case BorderStyle.Raised:
                case BorderStyle.RaisedLight3D:
                    pen = lightStyle.ShadowPen;// RaisedLight3D
                    break;
                case BorderStyle.SunkenLight3D:
                    pen = lightStyle.ButtonShadowPen;
                    break;
                case BorderStyle.Sunken:
                    pen = lightStyle.ButtonDarkShadowPen;
                    break;
            }

            // left, top: outer style
            g.DrawLine(pen, r.Left, r.Bottom - 1, r.Left, r.Top);
            g.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Top);


            switch (borderStyel)
            {
                case BorderStyle.Raised:
                    pen = lightStyle.ButtonDarkShadowPen;
                    break;
                case BorderStyle.RaisedLight3D:
                    pen = lightStyle.ButtonShadowPen;
                    break;
                case BorderStyle.SunkenLight3D:
                    pen = lightStyle.ShadowPen;
                    break;
                case BorderStyle.Sunken:
                    pen = lightStyle.ShadowPen;
                    break;
            }

            // right, bottom
            g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            // if raised or sunked then white one more layer inside
            if (borderStyel == BorderStyle.Raised || borderStyel == BorderStyle.Sunken)
            {
                r.Inflate(-1, -1);
                if (borderStyel == BorderStyle.Raised) pen = lightStyle.ButtonHighlightPen;
                else pen = lightStyle.ButtonShadowPen;
                g.DrawLine(pen, r.Left, r.Bottom - 1, r.Left, r.Top);
                g.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Top);
                if (borderStyel == BorderStyle.Raised) pen = lightStyle.ButtonShadowPen;
                else pen = lightStyle.ButtonHighlightPen;
                g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }
            if (borderStyel != BorderStyle.None)
                r.Inflate(-1, -1);

            return r;
        }

        /// <summary>
        /// Draws a tiled image inside the given Rectangle.
        /// </summary>
        /// <param name="g">Graphic instance to draw the Image.</param>
        /// <param name="image">Image instance to draw.</param>
        /// <param name="rect">Rectangle to draw the image in.</param>
        /// <param name="clip">Rectangle to clip the painting to.</param>
        public static void DrawTiledImage(Graphics g, Image image, Rectangle rect, Rectangle clip)
        {
            // Get tiling Image.
            // Tile from top to bottom, left to right.
            int nXRect = rect.X;
            int nYRect = rect.Y;
            while (nYRect < rect.Bottom)
            {
                while (nXRect < rect.Right)
                {
                    Rectangle rectDest = new Rectangle(nXRect, nYRect, image.Width, image.Height);
                    // I use DrawImage instead of TextureBrush because the clipping 
                    // is better controlled with the former.
                    g.DrawImage(image, rectDest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    nXRect += image.Width;
                }
                nXRect = rect.X;
                nYRect += image.Height;
            }

        }

        public static void DrawCenteredTiledImage(Graphics g, Image image, Rectangle rect, Rectangle clip)
        {
            int cx;
            int cy;
            cx = rect.X + (rect.Width - image.Width) / 2;
            cy = rect.Y + (rect.Height - image.Height) / 2;
            g.DrawImage(image, new Rectangle(cx, cy, image.Width, image.Height), 0, 0,
                image.Width, image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Draws the company logo 
        /// This version ignores the clip rectangle and uses the actual image in order to draw.
        /// </summary>
        /// <param name="g">Graphic instance to draw image on.</param>
        /// <param name="logo">Image instance to draw (logo).</param>
        /// <param name="rect">Destination rectangle.</param>
        /// <param name="clip">Ignored.</param>
        public static void DrawImageNoClip(Graphics g, Image logo, Rectangle rect, Rectangle clip)
        {
            // Draw company logo.
            g.DrawImage(logo, rect, 0, 0, logo.Width, logo.Height, GraphicsUnit.Pixel);
        }

        #endregion
        #endregion
        /// <summary>
        /// Return user-defined name of a schedule
        /// </summary>
        /// <param name="schedule">A schedule object</param>
        /// <param name="scheduleAware">An obj that is schedule-aware, e.g, an obj has an internal schedule</param>
        /// <returns>User-defined name of schedule</returns>
        public static string NameOfDSWorkBounds(Schedule schedule, object scheduleAware)
        {
            string name = "";
            if (scheduleAware is Schedule)
            {
                Schedule schTemp = (Schedule)scheduleAware;
                name = "Working Schedule";
                if (schTemp.Site != null)
                    name += " of The Site '" + schTemp.Site.Name + "'";
            }
            else if (scheduleAware is ScheduleFieldCollection)
                name = "Available User Fields";
            else if (scheduleAware is ScheduleAppointmentOwnerCollection)
                name = "Borrowers";
            else if (scheduleAware is ScheduleStoredFilterCollection)
                name = "Pre-Defined Filters For User Fields";
            else if (scheduleAware is ScheduleField)
            {
                ScheduleField tmField = (ScheduleField)scheduleAware;
                name = "UserField " + tmField.Index;
                if (tmField.Key.Length > 0)
                    name += "(" + tmField.Key + ")";
            }
            else if (scheduleAware is ScheduleAppointmentOwner)
            {
                ScheduleAppointmentOwner so = (ScheduleAppointmentOwner)scheduleAware;
                name = "Borrower " + so.Index;
                if (so.Key.Length > 0)
                    name += "(" + so.Key + ")";
            }
            else if (scheduleAware is ScheduleFormatConditionCollection)
                name = "Format Conditions Owned by Schedule";
            else if (scheduleAware is ScheduleFormatCondition)
            {
                ScheduleFormatCondition sfc = (ScheduleFormatCondition)scheduleAware;
                name = "Format Condition " + sfc.Index;
                if (sfc.Key.Length > 0)
                    name += "(" + sfc.Key + ")";
            }
            else if (scheduleAware is ScheduleFormatStyle)
            {
                ScheduleFormatStyle sfs = (ScheduleFormatStyle)scheduleAware ;
                if ((object)sfs.owner == (object)schedule)	// It's a shared style
                    name = sfs.GetIdentifier();
            }

            return name;
        }

        /// <summary>
        /// A utility method that determines whether given an object is DbNull or null as Nothing or object null
        /// </summary>
        /// <param name="a">Object instance to be tested against null, nothing, dbnull</param>
        /// <returns>True if object instance is DbNull, nothing or null. false otherwise.</returns>
        public static bool IsNullOrDBNull(object a)
        {
            //An initial DBNull or null check here
            if (a == null || Convert.IsDBNull(a))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A general  function to compare two objects. This should be generic as possible.
        /// </summary>
        /// <param name="val1">Object1</param>
        /// <param name="val2">Object 2</param>
        /// <param name="ic">An IComparer instance. Passing null means this method inits a default comparison in place.</param>
        /// <param name="ignoreCase">A boolean value whether string related comparison should be case-sensitive or not</param>
        public static bool IsEqualTo(object val1, object val2, IComparer ic, bool ignoreCase)
        {
            //We want to check if it's an IEnumerable
            IEnumerable iVal2Enum = val2 as IEnumerable;
            if (iVal2Enum != null)
            {
                //Is IEnumerable indeed.
                foreach (object v2 in iVal2Enum)
                {
                    if (ScheduleHelper.CompareTo(val1, v2, ic, ignoreCase) == 0)
                        return true;
                }
                return false;
            }
            else
                return (ScheduleHelper.CompareTo(val1, val2, ic, ignoreCase) == 0);
        }

        /// <summary>
        /// A general  function to compare two objects. This should be generic as possible.
        /// </summary>
        /// <param name="val1">Object1</param>
        /// <param name="val2">Object 2</param>
        /// <param name="ic">An IComparer instance. Passing null means this method inits a default comparison in place.</param>
        public static int CompareTo(object val1, object val2, IComparer ic)
        {
            return ScheduleHelper.CompareTo(val1, val2, ic, true);
        }

        /// <summary>
        /// A general  function to compare two objects. This should be generic as possible.
        /// </summary>
        /// <param name="val1">Object1</param>
        /// <param name="val2">Object 2</param>
        /// <param name="ic">An IComparer instance. Passing null means this method inits a default comparison in place.</param>
        /// <param name="ignoreCase">A boolean value whether string related comparison should be case-sensitive or not</param>
        public static int CompareTo(object val1, object val2, IComparer ic, bool ignoreCase)
        {
            bool optionStrictServ = true; 
            int result = 0;
            try
            {
                if (ic == null)
                {
                    // Check for DbNull's or null's or nothings here
                    if (val1 == null)
                        val1 = DBNull.Value;
                    if (val2 == null)
                        val2 = DBNull.Value;

                    string vs = val1 as string;
                    string vs2 = val2 as string;
                    if (vs != null && vs2 != null)
                    {
                        result = string.Compare(vs, vs2, ignoreCase);
                        return result;
                    }

                    if (val1 != DBNull.Value)
                    {
                        if (val2 != DBNull.Value)
                        {
                            IComparable icVSV1 = val1 as IComparable;
                            if (icVSV1 != null)
                            {
                                if (val2.GetType() == val1.GetType())
                                    // Never run into invalid cast exceptions here
                                    result = icVSV1.CompareTo(val2);
                                else if (optionStrictServ)
                                {
                                    //the user entered a string, so convert it to the 
                                    //native field type, then do the comparison
                                    //boolean is probably the only non-trivial case.
                                    if (val1 is bool && val2 is string)
                                    {
                                        vs2 = vs2.ToUpper();

                                        if (vs2 == "0")
                                            val2 = false;
                                        else if (vs2 == bool.FalseString.ToUpper())
                                            val2 = false;
                                        else if (vs2 == bool.TrueString.ToUpper())
                                            val2 = true;
                                        else if (vs2 == "-1" || vs2 == "1")
                                            val2 = true;
                                        else
                                            //uncovertable type.
                                            return 1;

                                        return ((IComparable)val1).CompareTo(val2);
                                    }

                                    if (val1 is IConvertible && val2 is IConvertible)
                                    {
                                        try
                                        {
                                            if (IsConvertibleTo(val2, val1.GetType()))
                                            {
                                                if (val1.GetType().IsEnum &&
                                                    val2.GetType() == Enum.GetUnderlyingType(val1.GetType()))
                                                {
                                                    val1 = Convert.ChangeType(val1, val2.GetType());
                                                    result = ((IComparable)val1).CompareTo(val2);
                                                }
                                                else
                                                {
                                                    val2 = Convert.ChangeType(val2, val1.GetType());
                                                    result = icVSV1.CompareTo(val2);
                                                }
                                            }
                                            else
                                                result = 1;

                                            return result;
                                        }
                                        catch
                                        {
                                            // Conversion failed
                                        }
                                    }
                                    result = 1;
                                }
                                else
                                    result = 1;

                                return result;
                            }
                            if (val1.Equals(val2))
                                result = 0;
                            else
                                // No chance to compare objects that do not implement IComparable
                                result = 1;
                        }
                        else
                            // First value valid but second invalid, first greater than second
                            result = 1;
                    }
                    else if (val2 != DBNull.Value)
                        // Second value valid but first invalid, second greater than first
                        result = -1;
                }
                else
                    result = ic.Compare(val1, val2);
            }
            catch
            {
                // Verry bad something happend: objects so different that can not be compared
                result = 1;
            }

            return result;
        }

        private static bool IsConvertibleTo(object value, Type type)
        {
            if (value == null)
                return false;

            if (value == DBNull.Value)
                return false;

            if (value is string)
            {
                string svalue = value as string;
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Boolean:
                        bool bLocalValue = false;
                        return bool.TryParse(svalue, out bLocalValue);
                    case TypeCode.Byte:
                        byte btLocalValue = 0;
                        return byte.TryParse(svalue, out btLocalValue);
                    case TypeCode.Char:
                        char chLocalValue = ' ';
                        return char.TryParse(svalue, out chLocalValue);
                    case TypeCode.DateTime:
                        DateTime dtLocalValue = DateTime.MinValue;
                        return DateTime.TryParse(svalue, out dtLocalValue);
                    case TypeCode.Decimal:
                        decimal decLocalValue = new decimal(0);
                        return decimal.TryParse(svalue, out decLocalValue);
                    case TypeCode.Double:
                        double dbLocalValue = 0;
                        return double.TryParse(svalue, out dbLocalValue);
                    case TypeCode.Int16:
                        Int16 i16LocalValue = 0;
                        return Int16.TryParse(svalue, out i16LocalValue);
                    case TypeCode.Int32:
                        Int32 i32LocalValue = 0;
                        return Int32.TryParse(svalue, out i32LocalValue);
                    case TypeCode.Int64:
                        Int64 i64LocalValue = 0;
                        return Int64.TryParse(svalue, out i64LocalValue);
                    case TypeCode.SByte:
                        sbyte sbLocalValue = 0;
                        return sbyte.TryParse(svalue, out sbLocalValue);
                    case TypeCode.Single:
                        Single singleLocalValue = 0;
                        return Single.TryParse(svalue, out singleLocalValue);
                    case TypeCode.String:
                        return true;
                    case TypeCode.UInt16:
                        UInt16 ui16LocalValue = 0;
                        return UInt16.TryParse(svalue, out ui16LocalValue);
                    case TypeCode.UInt32:
                        UInt32 ui32LocalValue = 0;
                        return UInt32.TryParse(svalue, out ui32LocalValue);
                    case TypeCode.UInt64:
                        UInt64 ui64LocalValue = 0;
                        return UInt64.TryParse(svalue, out ui64LocalValue);
                    default:
                        return false;
                }
            }
            else
            {
                if (IsConvertibleType(value.GetType()) && IsConvertibleType(type))
                    return true;

                if (type == typeof(string))
                    return true;
            }

            return false;
        }

        private static bool IsConvertibleType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                case TypeCode.DBNull:
                case TypeCode.DateTime:
                case TypeCode.String:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Case insensitive string comparison
        /// </summary>
        /// <param name="val1">The first object, which should be an Instance of string</param>
        /// <param name="val2">The second object which should be an Instance of string</param>
        /// <returns>A boolean value whether first string contains the second string.</returns>
        public static bool ContainedIn(object val1, object val2)
        {
            if (!(val1 is string && val2 is string))
                return false;

            val1 = ((string)val1).ToUpper();
            val2 = ((string)val2).ToUpper();
            int success = ((string)val1).IndexOf((string)val2);
            if (success > -1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Case insensitive string comparison 
        /// </summary>
        /// <param name="val1">The first object, which should be an Instance of string</param>
        /// <param name="val2">The second object which should be an Instance of string</param>
        /// <returns>A boolean value whether the first string ends with the second string.</returns>
        public static bool EndsWith(object val1, object val2)
        {
            if (!(val1 is string && val2 is string))
                return false;

            val1 = ((string)val1).ToUpper();
            val2 = ((string)val2).ToUpper();
            return ((string)val1).EndsWith((string)val2);
        }

        /// <summary>
        /// Case insensitive string comparison 
        /// </summary>
        /// <param name="val1">The first object, which should be an Instance of string</param>
        /// <param name="val2">The second object which should be an Instance of string</param>
        /// <returns>A boolean value whether the first string begins with the second string.</returns>
        public static bool BeginsWith(object val1, object val2)
        {
            if (!(val1 is string && val2 is string))
                return false;

            val1 = ((string)val1).ToUpper();
            val2 = ((string)val2).ToUpper();
            return ((string)val1).StartsWith((string)val2);
        }

        /// <summary>
        /// Shades the specified color by using a specified percentage i.e. and the same hue as the original color
        /// </summary>
        /// <param name="original">The current color that needs to be manipulated.</param>
        /// <param name="blend">The color that we want to blend with.</param>
        /// <param name="level">The number that represents the percentage of the effect (0-1).</param>
        /// <returns></returns>
        public static Color Blend(Color original, Color blend, float level)
        {
            //Check for null colors.
            if (original == Color.Empty) return blend;
            if (blend == Color.Empty) return original;




            float newRed = (float)original.R * level + (float)blend.R * (1 - level);
            int red = (int)Math.Round(newRed, 0);
            float newGreen = (float)original.G * level + (float)blend.G * (1 - level);
            int green = (int)Math.Round(newGreen, 0);
            float newBlue = (float)original.B * level + (float)blend.B * (1 - level);
            int blue = (int)Math.Round(newBlue, 0);

            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            return Color.FromArgb(red, green, blue);
        }
        #endregion

        /// <summary>
        /// Checks if VisualStyle supports painting from global VisualStyleManager (Office2003 and up)
        /// </summary>
        /// <param name="style">The VisualStyle to identify</param>
        /// <returns>true if the visual style supports painting from global VisualStyleManager; false otherwise.</returns>
        internal static bool UseVisualStyleManagerSupport(VisualStyle style)
        {
            switch (style)
            {
                case VisualStyle.Office2003:
                case VisualStyle.VS2005:
                case VisualStyle.Office2007:
                case VisualStyle.Office2010:
                case VisualStyle.VS2010:
                    return true;
                default:
                    return false;
            }
        }

        #endregion//Private
		
    }
}
