/*
 * Static helpers for the TimeLine control. They blend colours and map between the control's
 * colour-scheme enums and the shared ones. They convert between the control's flag-style DayOfWeek
 * and System.DayOfWeek and use that to find recurrence dates and build recurrence descriptions.
 * They draw small expand and chevron glyphs, borders and dotted pens, wrap a few Control members
 * in code-access permission asserts, and compare values for sorting and grouping while tolerating
 * null and DBNull. The class holds no fields, so calls need no set order. The date methods share
 * ToTimeLineDayOfWeek, the glyph makers share MixColors and DrawBorder, and the Compare overloads
 * funnel into CompareValues or CompareDates.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.TimeLine
{
	internal class TimeLineHelper
	{
		/// <summary>
		/// Mixes two colours by a percentage, where color is the share of acolor (0 to 100) and the
		/// rest comes from bcolor. Each term is divided by 100 with integer truncation. Example:
		/// bcolor.R 200, acolor.R 100, color 25 gives 200*75/100 + 100*25/100 = 150 + 25 = 175. The
		/// result is always opaque.
		/// </summary>
		internal static Color BlendColor(Color bcolor, Color acolor, int color)
		{
			// Percentages above 100 are clamped so the bcolor share never turns negative.
			if (color > 100)
			{
				color = 100;
			}
			int num = bcolor.R * (100 - color) / 100 + acolor.R * color / 100;
			int num2 = bcolor.G * (100 - color) / 100 + acolor.G * color / 100;
			int num3 = bcolor.B * (100 - color) / 100 + acolor.B * color / 100;
			if (num > 255)
			{
				num = 255;
			}
			if (num2 > 255)
			{
				num2 = 255;
			}
			if (num3 > 255)
			{
				num3 = 255;
			}
			return Color.FromArgb(num, num2, num3);
		}

		internal static OfficeColorScheme ToOfficeColorScheme(Janus.Windows.Common.OfficeColorScheme color)
		{
			// Maps each named scheme to its counterpart; any other value falls to Default.
			switch (color)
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

		internal static Janus.Windows.Common.OfficeColorScheme ToCommonOfficeColorScheme(OfficeColorScheme color)
		{
			switch (color)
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

		internal static DateTime GetLastDayOfWeek(DateTime dateTime, System.DayOfWeek dayOfWeek)
		{
			// Both values use System.DayOfWeek numbering (Sunday 0 to Saturday 6). dayOfWeek is
			// taken as the day a week begins.
			int num = (int)dayOfWeek;
			int num2 = (int)dateTime.DayOfWeek;
			int days;
			// Returns the sixth day after the latest dayOfWeek on or before dateTime, keeping the
			// time of day. Example with dayOfWeek Monday (1): Wednesday (3) adds 6-(3-1)=4 and
			// gives Sunday. Sunday (0) adds 1-0-1=0 and stays Sunday. Monday itself adds 6.
			if (num2 > num)
			{
				days = 6 - (num2 - num);
			}
			else if (num2 == num)
			{
				days = 6;
			}
			else
			{
				days = num - num2 - 1;
			}
			return dateTime.AddDays(days);
		}

		internal static Graphics CreateGraphics(IntPtr hdc)
		{
			// Asserts the unmanaged-code permission so callers further up the stack are not
			// demanded it while Graphics.FromHdc runs.
			SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			securityPermission.Assert();
			try
			{
				return Graphics.FromHdc(hdc);
			}
			finally
			{
				// Runs in finally so the assert is removed even when FromHdc throws.
				CodeAccessPermission.RevertAssert();
			}
		}

		internal static bool IsOfficeVisualStyle(VisualStyle visualStyle)
		{
			// Five listed styles count as Office-like; every other VisualStyle returns false.
			switch (visualStyle)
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

		internal static OfficeColorScheme ToOfficeColorScheme(Office2007ColorScheme color)
		{
			// Unlisted Office2007ColorScheme values map to Default, and the reverse mapping below
			// does the same.
			switch (color)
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

		internal static Office2007ColorScheme ToOffice2007ColorScheme(OfficeColorScheme color)
		{
			switch (color)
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

		internal static void SetAllowDrop(Control control, bool value)
		{
			// Asserts full clipboard permission for the duration of the AllowDrop setter only;
			// RevertAssert in finally ends it even on failure. SetCapture and FocusControl follow
			// the same pattern with window permission.
			UIPermission uIPermission = new UIPermission(UIPermissionClipboard.AllClipboard);
			uIPermission.Assert();
			try
			{
				control.AllowDrop = value;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		internal static void SetCapture(Control control, bool value)
		{
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();
			try
			{
				control.Capture = value;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		internal static void FocusControl(Control control)
		{
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();
			try
			{
				control.Focus();
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary> 
		/// Gets the string representation of the specified days. 
		/// </summary> 
		/// <param name="dayOfWeek">The day</param>
		/// <returns>A string</returns> 
		public static string GetDaysText(DayOfWeek dayOfWeek)
		{
			// dayOfWeek here is the control's flags enum, so several days can be set at once.
			// Pieces are appended in fixed Monday-to-Sunday order, whatever the bit order.
			string text = global::a.apr("");
			if ((dayOfWeek & DayOfWeek.Monday) != 0)
			{
				text += global::a.apr("ᒶᓘᓗᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Tuesday) != 0)
			{
				text += global::a.apr("ᒽᓞᓎᓜᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Wednesday) != 0)
			{
				text += global::a.apr("ᓀᓎᓍᓗᓎᓜᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Thursday) != 0)
			{
				text += global::a.apr("ᒽᓑᓞᓛᓜᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Friday) != 0)
			{
				text += global::a.apr("ᒯᓛᓒᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Saturday) != 0)
			{
				text += global::a.apr("ᒼᓊᓝᓞᓛᓍᓊᓢᒕᒉ");
			}
			if ((dayOfWeek & DayOfWeek.Sunday) != 0)
			{
				text += global::a.apr("ᒼᓞᓗᓍᓊᓢᒕᒉ");
			}
			// Drops the final two characters of the joined text. Text shorter than two characters,
			// such as when no day flag is set, is returned as built.
			if (text.Length >= 2)
			{
				text = text.Remove(text.Length - 2, 2);
			}
			return text;
		}

		/// <summary> 
		/// Gets the string representation of the specified recurrence pattern. 
		/// </summary> 
		/// <param name="pattern">The pattern</param>
		/// <returns>A string</returns> 
		public static string GetPatternText(WorkingHourRecurrencePattern pattern)
		{
			// Builds a one-line description: a fixed prefix, then a part chosen by RecurrenceType,
			// then the pattern start date and the time range. RecurrenceType or
			// DailyRecurrenceMode values with no case add nothing in the middle.
			string str = global::a.apr("ᒸᓌᓌᓞᓛᓜᒉᓎᓟᓎᓛᓢᒉ");
			switch (pattern.RecurrenceType)
			{
			case RecurrenceType.Daily:
				switch (pattern.DailyRecurrenceMode)
				{
				case DailyRecurrenceMode.UseInterval:
					// An interval of exactly 1 gets the singular text. Any other value, including
					// 0, is written out as a number.
					if (pattern.Interval == 1)
					{
						str += global::a.apr("ᓍᓊᓢ");
					}
					else
					{
						str = str + pattern.Interval + global::a.apr("ᒉᓍᓊᓢᓜ");
					}
					break;
				case DailyRecurrenceMode.WeekDays:
					str += global::a.apr("ᓠᓎᓎᓔᓍᓊᓢ");
					break;
				case DailyRecurrenceMode.WeekendDays:
					str += global::a.apr("ᓠᓎᓎᓔᓎᓗᓍᒉᓍᓊᓢ");
					break;
				}
				break;
			case RecurrenceType.Weekly:
				// Weekly patterns only mention the interval when it is above 1. The selected days
				// always follow via GetDaysText.
				if (pattern.Interval > 1)
				{
					str = str + pattern.Interval + global::a.apr("ᒉᓠᓎᓎᓔᓜᒉᓘᓗᒉ");
				}
				str += TimeLineHelper.GetDaysText(pattern.DayOfWeek);
				break;
			case RecurrenceType.Monthly:
				if (pattern.Interval <= 1)
				{
					str = str + global::a.apr("ᓍᓊᓢᒉ") + pattern.DayOfMonth + global::a.apr("ᒉᓘᓏᒉᓎᓟᓎᓛᓢᒉᓖᓘᓗᓝᓑ");
				}
				else
				{
					str = str + global::a.apr("ᓍᓊᓢᒉ") + pattern.DayOfMonth + global::a.apr("ᒉᓘᓏᒉᓎᓟᓎᓛᓢᒉ") + pattern.Interval + global::a.apr("ᒉᓖᓘᓗᓝᓑᓜ");
				}
				break;
			case RecurrenceType.MontNth:
				// OccurrenceInMonth is concatenated as an enum, so its member name appears in the
				// text.
				str = str + pattern.OccurrenceInMonth + global::a.apr("ᒉ") + TimeLineHelper.GetDaysText(pattern.DayOfWeek);
				if (pattern.Interval <= 1)
				{
					str += global::a.apr("ᒉᓘᓏᒉᓎᓟᓎᓛᓢᒉᓖᓘᓗᓝᓑ");
				}
				else
				{
					str = str + global::a.apr("ᒉᓘᓏᒉᓎᓟᓎᓛᓢᒉ") + pattern.Interval + global::a.apr("ᒉᓖᓘᓗᓝᓑᓜ");
				}
				break;
			case RecurrenceType.Yearly:
				// GetMonthName takes the month number 1 to 13 in the current culture and throws
				// ArgumentOutOfRangeException outside that range.
				str = str + DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear) + global::a.apr("ᒉ") + pattern.DayOfMonth;
				break;
			case RecurrenceType.YearNth:
				str = str + pattern.OccurrenceInMonth + global::a.apr("ᒉ") + TimeLineHelper.GetDaysText(pattern.DayOfWeek) + global::a.apr("ᒉᓘᓏᒉ") + DateTimeFormatInfo.CurrentInfo.GetMonthName(pattern.MonthOfYear);
				break;
			}
			str = str + global::a.apr("ᒉᓎᓏᓏᓎᓌᓝᓒᓟᓎᒉ") + pattern.PatternStartDate.ToShortDateString();
			// StartTime and EndTime are time-of-day spans. Adding them to today's date yields
			// DateTime values that ToShortTimeString can format in the current culture.
			DateTime time = DateTime.Today.Add(pattern.StartTime);
			DateTime time2 = DateTime.Today.Add(pattern.EndTime);
			str = str + global::a.apr("ᒉᓏᓛᓘᓖᒉ") + time.ToShortTimeString() + global::a.apr("ᒉᓝᓘᒉ") + time2.ToShortTimeString();
			return str;
		}

		/// <summary>
		/// Finds the matching day of itemStart's month. It scans from day 1 and counts days whose
		/// flag is set in dayOfWeek, returning the day where the count equals the numeric value of
		/// occurrenceInMonth. Example: dayOfWeek Monday in a month starting on a Wednesday, with an
		/// occurrence value of 2, counts the 6th and then returns the 13th.
		/// </summary>
		internal static DateTime GetOccurrenceDate(DateTime itemStart, DayOfWeek dayOfWeek, OccurrenceInMonth occurrenceInMonth)
		{
			int num = 0;
			DateTime d = new DateTime(itemStart.Year, itemStart.Month, 1);
			int num2 = DateTime.DaysInMonth(itemStart.Year, itemStart.Month);
			DateTime lastFound = DateTime.MinValue;
			DayOfWeek dayOfWeek2 = DayOfWeek.Sunday | DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday | DayOfWeek.Saturday;
			// When every weekday is selected, Last simply means the month's final date, so the
			// scan is skipped.
			if (occurrenceInMonth == OccurrenceInMonth.Last && dayOfWeek == dayOfWeek2)
			{
				return d.AddDays(num2 - 1);
			}
			for (int i = 0; i < num2; i++)
			{
				// itemStart is reused as the scan cursor. After a full scan with no hit, it holds
				// the month's last day, which becomes the fallback result.
				itemStart = d.AddDays(i);
				if ((TimeLineHelper.ToTimeLineDayOfWeek(itemStart.DayOfWeek) & dayOfWeek) != 0)
				{
					num++;
					if (num == (int)occurrenceInMonth)
					{
						return itemStart;
					}
					// For Last, the fourth matching day is remembered. It is returned below when
					// the count never equals Last's numeric value.
					if (num == 4 && occurrenceInMonth == OccurrenceInMonth.Last)
					{
						lastFound = itemStart;
					}
				}
			}
			if (occurrenceInMonth == OccurrenceInMonth.Last && lastFound != DateTime.MinValue)
			{
				return lastFound;
			}
			return itemStart;
		}

		/// <summary>
		/// Counts how many days with a selected weekday fall on or before dateTime in its month,
		/// and casts that count to OccurrenceInMonth. The stop test uses full DateTime equality, so
		/// a dateTime with a non-midnight time never stops the loop and every match in the scanned
		/// span is counted.
		/// </summary>
		internal static OccurrenceInMonth GetOccurrenceInMonth(DateTime dateTime, DayOfWeek dayOfWeek)
		{
			int num = 0;
			DateTime dateTime2 = new DateTime(dateTime.Year, dateTime.Month, 1);
			int num2 = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
			for (int i = 0; i <= num2; i++)
			{
				DateTime dateTime3 = dateTime2.AddDays(i);
				if ((TimeLineHelper.ToTimeLineDayOfWeek(dateTime3.DayOfWeek) & dayOfWeek) != 0)
				{
					num++;
					if (dateTime3 == dateTime)
					{
						break;
					}
				}
			}
			return (OccurrenceInMonth)num;
		}

		public static DateTime GetFirstOccurrence(DateTime startDate, DayOfWeek dayOfWeek, DateTime itemStart)
		{
			// Takes the first selected weekday at or after itemStart's weekday, wrapping past
			// Saturday. It then returns the first date from startDate onward that falls on that
			// weekday; eight steps cover a whole week.
			System.DayOfWeek dayOfWeek2 = TimeLineHelper.GetNextDayOfWeek(dayOfWeek, (int)itemStart.DayOfWeek);
			DateTime result = startDate;
			for (int i = 0; i < 8; i++)
			{
				result = startDate.AddDays(i);
				if (result.DayOfWeek == dayOfWeek2)
				{
					return result;
				}
			}
			return startDate;
		}

		/// <summary>
		/// Searches the flags from startDay (System numbering) up to Saturday, then wraps from
		/// Sunday up to startDay-1. Example: Tuesday|Thursday with startDay 5 (Friday) checks 5 and
		/// 6, then 0, 1 and 2, and returns Tuesday. No flag set returns Sunday.
		/// </summary>
		internal static System.DayOfWeek GetNextDayOfWeek(DayOfWeek dayOfWeek, int startDay)
		{
			for (int i = startDay; i < 7; i++)
			{
				System.DayOfWeek dayOfWeek2 = (System.DayOfWeek)i;
				DayOfWeek dayOfWeek3 = TimeLineHelper.ToTimeLineDayOfWeek(dayOfWeek2);
				if ((dayOfWeek & dayOfWeek3) != 0)
				{
					return dayOfWeek2;
				}
			}
			for (int i = 0; i < startDay; i++)
			{
				System.DayOfWeek dayOfWeek2 = (System.DayOfWeek)i;
				DayOfWeek dayOfWeek3 = TimeLineHelper.ToTimeLineDayOfWeek(dayOfWeek2);
				if ((dayOfWeek & dayOfWeek3) != 0)
				{
					return dayOfWeek2;
				}
			}
			return System.DayOfWeek.Sunday;
		}

		internal static System.DayOfWeek GetSystemDayOfWeek(DayOfWeek dayOfWeek)
		{
			// Only single-flag values map one to one. Combined flags or no flag fall to Sunday.
			switch (dayOfWeek)
			{
			case DayOfWeek.Sunday:
				return System.DayOfWeek.Sunday;
			case DayOfWeek.Monday:
				return System.DayOfWeek.Monday;
			case DayOfWeek.Tuesday:
				return System.DayOfWeek.Tuesday;
			case DayOfWeek.Wednesday:
				return System.DayOfWeek.Wednesday;
			case DayOfWeek.Thursday:
				return System.DayOfWeek.Thursday;
			case DayOfWeek.Friday:
				return System.DayOfWeek.Friday;
			case DayOfWeek.Saturday:
				return System.DayOfWeek.Saturday;
			default:
				return System.DayOfWeek.Sunday;
			}
		}

		/// <summary>
		/// Draws a 14x14 expand/collapse glyph and returns a Bitmap the caller must dispose. color
		/// sets the outer border, color2 the gradient end and color3 the bevel lines. flag true
		/// draws a minus only; false adds the vertical stroke for a plus.
		/// </summary>
		internal static Image CreatePlusMinusImage(Color color, Color color2, Color color3, bool flag)
		{
			Bitmap bitmap = new Bitmap(14, 14);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Transparent);
			// The box starts at (1,1) and is 11x11, leaving a transparent one-pixel margin around
			// it.
			Rectangle rectangle = new Rectangle(1, 1, 1 + 10, 1 + 10);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.White, color2, LinearGradientMode.ForwardDiagonal);
			// The blend keeps the fill near white until 30% of the diagonal, where it reaches 10%
			// of color2, and then it ramps to full color2.
			Blend blend = new Blend(3);
			blend.Positions = new float[]
			{
				0f,
				0.3f,
				1f
			};
			blend.Factors = new float[]
			{
				0f,
				0.1f,
				1f
			};
			linearGradientBrush.Blend = blend;
			graphics.FillRectangle(linearGradientBrush, rectangle);
			linearGradientBrush.Dispose();
			// MixColors weights its first colour by percent, so this border is halfway between
			// color and white.
			Pen pen = new Pen(TimeLineHelper.MixColors(color, Color.White, 0.5f));
			TimeLineHelper.DrawBorder(graphics, pen, rectangle);
			pen.Dispose();
			// Top and left bevel lines come from color3 lightened toward white. Right and bottom
			// lines below come from color3 darkened toward black, which gives a raised look.
			pen = new Pen(TimeLineHelper.MixColors(color3, Color.White, 0.75f));
			graphics.DrawLine(pen, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);
			graphics.DrawLine(pen, rectangle.X + 1, rectangle.Y, rectangle.Right - 2, rectangle.Y);
			pen.Dispose();
			pen = new Pen(TimeLineHelper.MixColors(color3, Color.Black, 0.75f));
			graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Y + 1, rectangle.Right - 1, rectangle.Bottom - 2);
			graphics.DrawLine(pen, rectangle.X + 1, rectangle.Bottom - 1, rectangle.Right - 2, rectangle.Bottom - 1);
			// Shrinks the box to (4,4,4,4). The bar then runs from x 4 to 8 at y 4+4/2=6, and the
			// optional upright stands at x 6.
			rectangle.Inflate(-3, -3);
			rectangle.Width -= 1;
			rectangle.Height -= 1;
			graphics.DrawLine(pen, rectangle.X, rectangle.Y + rectangle.Height / 2, rectangle.Right, rectangle.Y + rectangle.Height / 2);
			if (!flag)
			{
				graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y, rectangle.X + rectangle.Width / 2, rectangle.Bottom);
			}
			pen.Dispose();
			graphics.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Same frame and bevel as CreatePlusMinusImage, but the centre holds a double chevron.
		/// flag true points it up, false points it down. The caller owns the returned Bitmap.
		/// </summary>
		internal static Image CreateChevronImage(Color color, Color color2, Color color3, bool flag)
		{
			Bitmap bitmap = new Bitmap(14, 14);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Transparent);
			Rectangle rectangle = new Rectangle(1, 1, 1 + 10, 1 + 10);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.White, color2, LinearGradientMode.ForwardDiagonal);
			Blend blend = new Blend(3);
			blend.Positions = new float[]
			{
				0f,
				0.3f,
				1f
			};
			blend.Factors = new float[]
			{
				0f,
				0.1f,
				1f
			};
			linearGradientBrush.Blend = blend;
			graphics.FillRectangle(linearGradientBrush, rectangle);
			linearGradientBrush.Dispose();
			Pen pen = new Pen(TimeLineHelper.MixColors(color, Color.White, 0.5f));
			TimeLineHelper.DrawBorder(graphics, pen, rectangle);
			pen.Dispose();
			pen = new Pen(TimeLineHelper.MixColors(color3, Color.White, 0.75f));
			graphics.DrawLine(pen, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);
			graphics.DrawLine(pen, rectangle.X + 1, rectangle.Y, rectangle.Right - 2, rectangle.Y);
			pen.Dispose();
			pen = new Pen(TimeLineHelper.MixColors(color3, Color.Black, 0.75f));
			graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Y + 1, rectangle.Right - 1, rectangle.Bottom - 2);
			graphics.DrawLine(pen, rectangle.X + 1, rectangle.Bottom - 1, rectangle.Right - 2, rectangle.Bottom - 1);
			rectangle.Inflate(-3, -3);
			rectangle.Width -= 1;
			rectangle.Height -= 1;
			// With the inner box (4,4,4,4), the first stroke pair joins (4,6), (6,4) and (8,6)
			// into an up-pointing mark. The second pair repeats it one pixel lower to double the
			// line.
			if (flag)
			{
				graphics.DrawLine(pen, rectangle.X, rectangle.Y + rectangle.Height / 2, rectangle.X + rectangle.Width / 2, rectangle.Y);
				graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y, rectangle.Right, rectangle.Y + rectangle.Height / 2);
				graphics.DrawLine(pen, rectangle.X, rectangle.Y + 1 + rectangle.Height / 2, rectangle.X + rectangle.Width / 2, rectangle.Y + 1);
				graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + 1, rectangle.Right, rectangle.Y + rectangle.Height / 2 + 1);
			}
			else
			{
				// Moves the box down one pixel so the down-pointing pair, from (4,5) through (6,7)
				// to (8,5) plus its copy below, sits within the same area.
				rectangle.Y += 1;
				graphics.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
				graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2, rectangle.Right, rectangle.Y);
				graphics.DrawLine(pen, rectangle.X, rectangle.Y + 1, rectangle.X + rectangle.Width / 2, rectangle.Y + 1 + rectangle.Height / 2);
				graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2 + 1, rectangle.Right, rectangle.Y + 1);
			}
			pen.Dispose();
			graphics.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Resolves an image index for a list that may be null. A non-empty key wins: a missing key
		/// gives -1 and never falls back to imageIndex. An empty key uses imageIndex only when it
		/// is within range. imageKey must not be null when imageList is set.
		/// </summary>
		internal static int GetImageIndex(ImageList imageList, int imageIndex, string imageKey)
		{
			if (imageList != null)
			{
				if (imageKey.Length > 0)
				{
					if (imageList.Images.ContainsKey(imageKey))
					{
						return imageList.Images.IndexOfKey(imageKey);
					}
				}
				else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
				{
					return imageIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Makes magenta pixels transparent on the passed bitmap itself and returns that same
		/// instance. Null passes through, and any exception during the call returns null instead.
		/// </summary>
		public static Bitmap MakeTransparent(Bitmap image)
		{
			try
			{
				if (image != null)
				{
					image.MakeTransparent(Color.Magenta);
				}
				return image;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Tests only the weekday of range.Start against dayOfWeek. Ranges of one whole day or
		/// more, by integer TotalDays, match outright when that weekday is selected. Shorter ranges
		/// must start at or after hourRange.StartTime and end at or before hourRange.EndTime.
		/// </summary>
		public static bool IsInHourRange(DateRange range, DayOfWeek dayOfWeek, TimeLineHourRange hourRange)
		{
			TimeSpan startTime = hourRange.StartTime;
			TimeSpan endTime = hourRange.EndTime;
			DayOfWeek dayOfWeek2 = TimeLineHelper.ToTimeLineDayOfWeek(range.Start.DayOfWeek);
			if ((dayOfWeek & dayOfWeek2) != 0)
			{
				TimeSpan timeOfDay;
				if ((int)range.End.Subtract(range.Start).TotalDays < 1)
				{
					timeOfDay = range.End.TimeOfDay;
					// An end at midnight of a later date counts as 24:00. Example: 22:00 to the
					// next day's 00:00 against hours 08:00 to 24:00 compares 24h with 24h and
					// matches.
					if (timeOfDay == TimeSpan.Zero && range.End.Date > range.Start.Date)
					{
						timeOfDay = new TimeSpan(1, 0, 0, 0);
					}
					if (range.Start.TimeOfDay >= startTime && timeOfDay <= endTime)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary> 
		/// Converts the specified DayOfWeek to TimeLine DayOfWeek enum. 
		/// </summary> 
		public static DayOfWeek ToTimeLineDayOfWeek(System.DayOfWeek value)
		{
			// Every System value has an explicit case except Sunday, which the default returns.
			switch (value)
			{
			case System.DayOfWeek.Monday:
				return DayOfWeek.Monday;
			case System.DayOfWeek.Tuesday:
				return DayOfWeek.Tuesday;
			case System.DayOfWeek.Wednesday:
				return DayOfWeek.Wednesday;
			case System.DayOfWeek.Thursday:
				return DayOfWeek.Thursday;
			case System.DayOfWeek.Friday:
				return DayOfWeek.Friday;
			case System.DayOfWeek.Saturday:
				return DayOfWeek.Saturday;
			default:
				return DayOfWeek.Sunday;
			}
		}

		/// <summary> 
		/// Converts the specified DayOfWeek to System DayOfWeek enum. 
		/// </summary> 
		public static System.DayOfWeek ToSystemDayOfWeek(DayOfWeek value)
		{
			// Only single-flag values map directly. Combined flags or no flag yield Sunday.
			switch (value)
			{
			case DayOfWeek.Monday:
				return System.DayOfWeek.Monday;
			case DayOfWeek.Tuesday:
				return System.DayOfWeek.Tuesday;
			case DayOfWeek.Wednesday:
				return System.DayOfWeek.Wednesday;
			case DayOfWeek.Thursday:
				return System.DayOfWeek.Thursday;
			case DayOfWeek.Friday:
				return System.DayOfWeek.Friday;
			case DayOfWeek.Saturday:
				return System.DayOfWeek.Saturday;
			default:
				return System.DayOfWeek.Sunday;
			}
		}

		/// <summary>
		/// Draws a one-pixel outline on the inner edge of rect, using Right-1 and Bottom-1. It
		/// returns rect shrunk by one pixel on each side for the content. Example: (0,0,10,10) puts
		/// lines at x 0 and 9 and returns (1,1,8,8).
		/// </summary>
		public static Rectangle DrawBorder(Graphics graphics, Pen pen, Rectangle rect)
		{
			graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
			graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
			graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			rect.Inflate(-1, -1);
			return rect;
		}

		/// <summary>
		/// Draws a themed border from the scroll bar style's pens and returns the remaining inner
		/// rectangle. A null style or None draws nothing and returns rect unchanged. Flat draws one
		/// ring with ButtonColorPen.
		/// </summary>
		public static Rectangle DrawBorder(Graphics graphics, ScrollBarStyle scrollBarStyle, Rectangle rect, BorderStyle border)
		{
			if (scrollBarStyle == null || border == BorderStyle.None)
			{
				return rect;
			}
			Pen pen = null;
			if (border == BorderStyle.Flat)
			{
				return TimeLineHelper.DrawBorder(graphics, scrollBarStyle.ButtonColorPen, rect);
			}
			// The first pen paints the top and left edges: highlight for Raised and RaisedLight3D,
			// shadow for SunkenLight3D, and dark shadow for Sunken.
			switch (border)
			{
			case BorderStyle.RaisedLight3D:
			case BorderStyle.Raised:
				pen = scrollBarStyle.ButtonHighlightPen;
				break;
			case BorderStyle.SunkenLight3D:
				pen = scrollBarStyle.ButtonShadowPen;
				break;
			case BorderStyle.Sunken:
				pen = scrollBarStyle.ButtonDarkShadowPen;
				break;
			}
			graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
			graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
			// The second pen paints the bottom and right edges, as the counterpart of the first.
			// Example: Raised pairs highlight with dark shadow, while Sunken pairs dark shadow
			// with highlight.
			switch (border)
			{
			case BorderStyle.RaisedLight3D:
				pen = scrollBarStyle.ButtonShadowPen;
				break;
			case BorderStyle.SunkenLight3D:
				pen = scrollBarStyle.ButtonHighlightPen;
				break;
			case BorderStyle.Raised:
				pen = scrollBarStyle.ButtonDarkShadowPen;
				break;
			case BorderStyle.Sunken:
				pen = scrollBarStyle.ButtonHighlightPen;
				break;
			}
			graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			// Raised and Sunken add a second ring one pixel inside. Raised uses ShadowPen at
			// top-left and ButtonShadowPen at bottom-right, and Sunken swaps them, so these styles
			// shrink rect by two pixels in total.
			if (border == BorderStyle.Raised || border == BorderStyle.Sunken)
			{
				rect.Inflate(-1, -1);
				if (border == BorderStyle.Raised)
				{
					pen = scrollBarStyle.ShadowPen;
				}
				else
				{
					pen = scrollBarStyle.ButtonShadowPen;
				}
				graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
				graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
				if (border == BorderStyle.Raised)
				{
					pen = scrollBarStyle.ButtonShadowPen;
				}
				else
				{
					pen = scrollBarStyle.ShadowPen;
				}
				graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			}
			if (border != BorderStyle.None)
			{
				rect.Inflate(-1, -1);
			}
			return rect;
		}

		public static bool IsNumeric(object value)
		{
			try
			{
				if (value == null)
				{
					return false;
				}
				Convert.ToDouble(value);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool IsNullOrDBNull(object value)
		{
			return value == null || Convert.IsDBNull(value);
		}

		/// <summary>
		/// percent is the weight of color1 and 1-percent that of color2. Example: (200,0,0) with
		/// white at 0.75 gives R 150+63.75≈214 and G/B 63.75≈64. If either colour is Empty, the
		/// other is returned unchanged. The result is opaque.
		/// </summary>
		public static Color MixColors(Color color1, Color color2, float percent)
		{
			if (color1 == Color.Empty)
			{
				return color2;
			}
			if (color2 == Color.Empty)
			{
				return color1;
			}
			float num = (float)color1.R * percent + (float)color2.R * (1f - percent);
			// Math.Round with digits uses round-half-to-even, so 126.5 becomes 126 and 127.5
			// becomes 128.
			int num2 = (int)Math.Round((double)num, 0);
			float num3 = (float)color1.G * percent + (float)color2.G * (1f - percent);
			int num4 = (int)Math.Round((double)num3, 0);
			float num5 = (float)color1.B * percent + (float)color2.B * (1f - percent);
			int num6 = (int)Math.Round((double)num5, 0);
			if (num2 > 255)
			{
				num2 = 255;
			}
			if (num4 > 255)
			{
				num4 = 255;
			}
			if (num6 > 255)
			{
				num6 = 255;
			}
			return Color.FromArgb(num2, num4, num6);
		}

		/// <summary>
		/// Case-insensitive substring test. Both values are upper-cased with the current culture.
		/// Non-string arguments give false, and an empty search string gives true because IndexOf
		/// returns 0. EndsWithText and StartsWithText apply the same rules.
		/// </summary>
		public static bool ContainsText(object firstString, object searchString)
		{
			if (!(firstString is string) || !(searchString is string))
			{
				return false;
			}
			firstString = ((string)firstString).ToUpper();
			searchString = ((string)searchString).ToUpper();
			int num = ((string)firstString).IndexOf((string)searchString);
			return num > -1;
		}

		public static bool EndsWithText(object firstString, object secondString)
		{
			if (!(firstString is string) || !(secondString is string))
			{
				return false;
			}
			firstString = ((string)firstString).ToUpper();
			secondString = ((string)secondString).ToUpper();
			return ((string)firstString).EndsWith((string)secondString);
		}

		public static bool StartsWithText(object firstString, object secondString)
		{
			if (!(firstString is string) || !(secondString is string))
			{
				return false;
			}
			firstString = ((string)firstString).ToUpper();
			secondString = ((string)secondString).ToUpper();
			return ((string)firstString).StartsWith((string)secondString);
		}

		/// <summary>
		/// Compares two date-like values at the precision of groupInterval. DBNull and values that
		/// Convert.ToDateTime rejects become null, and null sorts before any date; two nulls
		/// compare equal. An interval outside the four cases leaves 0, and any exception also
		/// returns 0.
		/// </summary>
		private static int CompareDates(object value1, object value2, GroupInterval groupInterval)
		{
			int num = 0;
			try
			{
				if (value1 == DBNull.Value)
				{
					value1 = null;
				}
				if (value2 == DBNull.Value)
				{
					value2 = null;
				}
				if (value1 != null && !(value1 is DateTime))
				{
					try
					{
						value1 = Convert.ToDateTime(value1);
					}
					catch
					{
						value1 = null;
					}
				}
				if (value2 != null && !(value2 is DateTime))
				{
					try
					{
						value2 = Convert.ToDateTime(value2);
					}
					catch
					{
						value2 = null;
					}
				}
				if (value1 != null)
				{
					if (value2 != null)
					{
						DateTime dateTime = (DateTime)value1;
						DateTime dateTime2 = (DateTime)value2;
						switch (groupInterval)
						{
						case GroupInterval.Date:
							dateTime = dateTime.Date;
							dateTime2 = dateTime2.Date;
							num = DateTime.Compare(dateTime, dateTime2);
							break;
						case GroupInterval.Month:
							if (dateTime.Year > dateTime2.Year)
							{
								num = 1;
							}
							else if (dateTime.Year < dateTime2.Year)
							{
								num = -1;
							}
							else if (dateTime.Month > dateTime2.Month)
							{
								num = 1;
							}
							else if (dateTime.Month < dateTime2.Month)
							{
								num = -1;
							}
							else
							{
								num = 0;
							}
							break;
						case GroupInterval.Quarter:
						{
							// Quarter number from month. Example: May gives (5-1)/3+1 = 2, and
							// December gives 4.
							int num2 = (dateTime.Month - 1) / 3 + 1;
							int num3 = (dateTime2.Month - 1) / 3 + 1;
							if (dateTime.Year > dateTime2.Year)
							{
								num = 1;
							}
							else if (dateTime.Year < dateTime2.Year)
							{
								num = -1;
							}
							else if (num2 > num3)
							{
								num = 1;
							}
							else if (num2 < num3)
							{
								num = -1;
							}
							else
							{
								num = 0;
							}
							break;
						}
						case GroupInterval.Year:
							if (dateTime.Year > dateTime2.Year)
							{
								num = 1;
							}
							else if (dateTime.Year < dateTime2.Year)
							{
								num = -1;
							}
							else
							{
								num = 0;
							}
							break;
						}
					}
					else
					{
						num = 1;
					}
				}
				else if (value2 != null)
				{
					num = -1;
				}
			}
			catch
			{
			}
			return num;
		}

		/// <summary>
		/// Shortcut for CompareValues with ignoreCase true.
		/// </summary>
		public static int Compare(object value1, object value2, IComparer comparer)
		{
			return TimeLineHelper.CompareValues(value1, value2, comparer, true);
		}

		/// <summary>
		/// Like CompareValues, but when both values are non-null and of different types, y is
		/// converted to x's type with Convert.ChangeType before CompareTo. A failed conversion
		/// makes x rank greater (1).
		/// </summary>
		internal static int CompareConverted(object x, object y, IComparer comparer, bool ignoreCase)
		{
			int num = 0;
			try
			{
				if (comparer == null)
				{
					if (x == DBNull.Value)
					{
						x = null;
					}
					if (y == DBNull.Value)
					{
						y = null;
					}
					if (x is string && y is string)
					{
						num = string.Compare((string)x, (string)y, ignoreCase, CultureInfo.CurrentCulture);
					}
					else if (x != null)
					{
						if (y != null)
						{
							if (x is IComparable)
							{
								if (y.GetType() == x.GetType())
								{
									num = ((IComparable)x).CompareTo(y);
								}
								else
								{
									try
									{
										object value = Convert.ChangeType(y, x.GetType());
										num = ((IComparable)x).CompareTo(value);
									}
									catch
									{
										num = 1;
									}
								}
							}
							else if (x == y)
							{
								num = 0;
							}
							else
							{
								num = 1;
							}
						}
						else
						{
							num = 1;
						}
					}
					else if (y != null)
					{
						num = -1;
					}
				}
				else
				{
					num = comparer.Compare(x, y);
				}
			}
			catch
			{
				num = 1;
			}
			return num;
		}

		/// <summary>
		/// A supplied comparer is used as is. Otherwise DBNull is treated as null, strings compare
		/// in the current culture with optional case folding, and null sorts first. IComparable
		/// values use CompareTo, so mismatched types such as an int against a string throw
		/// ArgumentException there, and the catch turns that into 1.
		/// </summary>
		public static int CompareValues(object value1, object value2, IComparer comparer, bool ignoreCase)
		{
			int num = 0;
			try
			{
				if (comparer == null)
				{
					if (value1 == DBNull.Value)
					{
						value1 = null;
					}
					if (value2 == DBNull.Value)
					{
						value2 = null;
					}
					if (value1 is string && value2 is string)
					{
						num = string.Compare((string)value1, (string)value2, ignoreCase, CultureInfo.CurrentCulture);
					}
					else if (value1 != null)
					{
						if (value2 != null)
						{
							if (value1 is IComparable)
							{
								num = ((IComparable)value1).CompareTo(value2);
							}
							else if (value1 == value2)
							{
								num = 0;
							}
							else
							{
								num = 1;
							}
						}
						else
						{
							num = 1;
						}
					}
					else if (value2 != null)
					{
						num = -1;
					}
				}
				else
				{
					num = comparer.Compare(value1, value2);
				}
			}
			catch
			{
				num = 1;
			}
			return num;
		}

		/// <summary>
		/// A comparer takes precedence. The four date intervals go to CompareDates, and every other
		/// interval goes to a case-insensitive CompareValues.
		/// </summary>
		public static int Compare(object value1, object value2, IComparer comparer, GroupInterval groupInterval)
		{
			int num = 0;
			try
			{
				if (comparer == null)
				{
					if (groupInterval == GroupInterval.Date || groupInterval == GroupInterval.Month || groupInterval == GroupInterval.Quarter || groupInterval == GroupInterval.Year)
					{
						num = TimeLineHelper.CompareDates(value1, value2, groupInterval);
					}
					else
					{
						num = TimeLineHelper.Compare(value1, value2, null);
					}
				}
				else
				{
					num = comparer.Compare(value1, value2);
				}
			}
			catch
			{
				num = 1;
			}
			return num;
		}

		/// <summary>
		/// Builds an 8x8 checkerboard texture, c1 where x+y is even and c2 elsewhere, with both
		/// forced to full alpha. The result is a one-pixel-wide pen painted with that pattern.
		/// </summary>
		public static Pen CreateDottedPen(Color c1, Color c2)
		{
			Bitmap bitmap = new Bitmap(8, 8);
			Graphics graphics = Graphics.FromImage(bitmap);
			Brush brush = new SolidBrush(Color.FromArgb(255, c2));
			graphics.FillRectangle(brush, 0, 0, 8, 8);
			brush.Dispose();
			graphics.Dispose();
			brush = null;
			Color color = Color.FromArgb(255, c1);
			for (int i = 0; i < 8; i++)
			{
				if (i % 2 == 0)
				{
					for (int j = 0; j < 8; j += 2)
					{
						bitmap.SetPixel(i, j, color);
					}
				}
				else
				{
					for (int j = 1; j < 8; j += 2)
					{
						bitmap.SetPixel(i, j, color);
					}
				}
			}
			if (c2.Equals(Color.Empty))
			{
				bitmap.MakeTransparent(c2);
			}
			brush = new TextureBrush(bitmap);
			Pen result = new Pen(brush, 1f);
			bitmap.Dispose();
			bitmap = null;
			brush.Dispose();
			brush = null;
			return result;
		}

		/// <summary>
		/// Returns a design-time label for an object of the timeline. Collections get fixed texts,
		/// and items get their index plus their key when it is non-empty. Checks run in the order
		/// shown, and a value of no listed type keeps the initial text.
		/// </summary>
		public static string GetDisplayName(TimeLine timeLine, object val)
		{
			string text = global::a.apr("");
			if (val is TimeLine)
			{
				TimeLine timeLine2 = (TimeLine)val;
				text = global::a.apr("ᒽᓒᓖᓎᒵᓒᓗᓎᒉᒬᓘᓗᓝᓛᓘᓕ");
				if (timeLine2.Site != null)
				{
					text = text + global::a.apr("ᒉᒑ") + timeLine2.Site.Name + global::a.apr("ᒒ");
				}
			}
			else if (val is TimeLineFieldCollection)
			{
				text = global::a.apr("ᒯᓒᓎᓕᓍᓜ");
			}
			else if (val is TimeLineStoredFilterCollection)
			{
				text = global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ");
			}
			else if (val is TimeLineField)
			{
				TimeLineField timeLineField = (TimeLineField)val;
				text = global::a.apr("ᓄ") + timeLineField.Index + global::a.apr("ᓆ");
				if (timeLineField.Key.Length > 0)
				{
					text = text + global::a.apr("ᒉᒖᒉᒐ") + timeLineField.Key + global::a.apr("ᒐ");
				}
			}
			else if (val is TimeLineGroupHeaderTotalCollection)
			{
				text = global::a.apr("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ");
			}
			else if (val is TimeLineGroupHeaderTotal)
			{
				TimeLineGroupHeaderTotal timeLineGroupHeaderTotal = (TimeLineGroupHeaderTotal)val;
				// Group header totals take their position from ParentCollection.IndexOf.
				text = global::a.apr("ᓄ") + timeLineGroupHeaderTotal.ParentCollection.IndexOf(timeLineGroupHeaderTotal) + global::a.apr("ᓆ");
				if (timeLineGroupHeaderTotal.Key.Length > 0)
				{
					text = text + global::a.apr("ᒉᒖᒉᒐ") + timeLineGroupHeaderTotal.Key + global::a.apr("ᒐ");
				}
			}
			else if (val is TimeLineFormatConditionCollection)
			{
				text = global::a.apr("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ");
			}
			else if (val is TimeLineFormatCondition)
			{
				TimeLineFormatCondition formatCondition = (TimeLineFormatCondition)val;
				text = global::a.apr("ᓄ") + formatCondition.Index + global::a.apr("ᓆ");
				if (formatCondition.Key.Length > 0)
				{
					text = text + global::a.apr("ᒉᒖᒉᒐ") + formatCondition.Key + global::a.apr("ᒐ");
				}
			}
			else if (val is TimeLineGroupCollection)
			{
				text = global::a.apr("ᒰᓛᓘᓞᓙᓜ");
			}
			else if (val is TimeLineGroup)
			{
				TimeLineGroup timeLineGroup = (TimeLineGroup)val;
				text = global::a.apr("ᓄ") + timeLineGroup.Index + global::a.apr("ᓆ");
				// Groups use the key of their field when it has one, or else the field's index. A
				// group without a field shows only its own index.
				if (timeLineGroup.Field != null)
				{
					if (timeLineGroup.Field.Key.Length > 0)
					{
						text = text + global::a.apr("ᒉᒖᒉᒐ") + timeLineGroup.Field.Key + global::a.apr("ᒐ");
					}
					else
					{
						string text2 = text;
						text = string.Concat(new string[]
						{
							text2,
							global::a.apr("ᒉᒖᒉᒯᓒᓎᓕᓍᓄ"),
							timeLineGroup.Field.Index.ToString(),
							global::a.apr("ᓆ")
						});
					}
				}
			}
			else if (val is TimeLineFormatStyle)
			{
				TimeLineFormatStyle timeLineFormatStyle = (TimeLineFormatStyle)val;
				// Format styles only show their identifier when they belong to the timeline passed
				// in; styles from another owner keep the initial text.
				if (timeLineFormatStyle.owner == timeLine)
				{
					text = timeLineFormatStyle.identifier;
				}
			}
			return text;
		}

		/// <summary>
		/// True when no other element of siblings has the same non-empty key.
		/// </summary>
		internal static bool IsKeyUnique(object item, string key, System.Collections.IEnumerable siblings)
		{
			if (string.IsNullOrEmpty(key) || siblings == null)
				return true;
			foreach (object other in siblings)
			{
				if (other == item)
					continue;
				// Reads each sibling's public Key property by reflection. Siblings without it, or
				// whose Key is not a string, never match. The match is ordinal and case-sensitive,
				// and the item itself is skipped by reference.
				System.Reflection.PropertyInfo keyProperty = other.GetType().GetProperty("Key");
				if (keyProperty != null && key.Equals(keyProperty.GetValue(other, null) as string))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Rounds Left and Top half-to-even and rounds the width up by one extra pixel, while the
		/// height is only rounded. Example: (10.4, 5.6, 20.5, 30.2) gives x 10, y 6, width 20+1=21,
		/// height 30.
		/// </summary>
		internal static Rectangle ToRectangle(RectangleF r)
		{
			int num = (int)Math.Round((double)r.Left, 0);
			int num2 = (int)Math.Round((double)r.Top, 0);
			int num3 = 0;
			int num4 = 0;
			// When Left plus Width reaches int.MaxValue, the width is cut so the right edge stays
			// at int.MaxValue. With a non-positive left, it is set to int.MaxValue itself. Height
			// gets the same treatment below.
			if (r.Width + num >= int.MaxValue)
			{
				if (num > 0)
				{
					num3 = 2147483647 - num;
				}
				else
				{
					num3 = 2147483647;
				}
			}
			else
			{
				num3 = (int)Math.Round((double)r.Width, 0);
				num3++;
			}
			if (r.Height + num2 >= int.MaxValue)
			{
				if (num2 > 0)
				{
					num4 = 2147483647 - num2;
				}
				else
				{
					num4 = 2147483647;
				}
			}
			else
			{
				num4 = (int)Math.Round((double)r.Height, 0);
			}
			return new Rectangle(num, num2, num3, num4);
		}
	}
}
