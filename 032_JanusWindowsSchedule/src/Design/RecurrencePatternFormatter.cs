using System;
using System.Globalization;
using System.Text;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// The text a property grid shows for a working-hour recurrence pattern: its kind, interval,
	/// day settings, hours and range, e.g. "Weekly every 2, Monday, Friday, 08:00-12:00, from 01/05/2024".
	/// </summary>
	internal static class RecurrencePatternFormatter
	{
		internal static string Format(WorkingHourRecurrencePattern pattern)
		{
			StringBuilder text = new StringBuilder();
			text.Append(pattern.RecurrenceType.ToString());
			if (pattern.Interval > 1)
				text.Append(" every ").Append(pattern.Interval.ToString(CultureInfo.CurrentCulture));
			switch (pattern.RecurrenceType)
			{
				case RecurrenceType.Weekly:
					text.Append(", ").Append(pattern.DayOfWeek.ToString());
					break;
				case RecurrenceType.Monthly:
					text.Append(", day ").Append(pattern.DayOfMonth.ToString(CultureInfo.CurrentCulture));
					break;
				case RecurrenceType.MontNth:
					text.Append(", ").Append(pattern.OccurrenceInMonth.ToString()).Append(' ').Append(pattern.DayOfWeek.ToString());
					break;
				case RecurrenceType.Yearly:
					text.Append(", ").Append(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Math.Max(1, Math.Min(12, pattern.MonthOfYear))))
						.Append(' ').Append(pattern.DayOfMonth.ToString(CultureInfo.CurrentCulture));
					break;
				case RecurrenceType.YearNth:
					text.Append(", ").Append(pattern.OccurrenceInMonth.ToString()).Append(' ').Append(pattern.DayOfWeek.ToString())
						.Append(" of ").Append(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Math.Max(1, Math.Min(12, pattern.MonthOfYear))));
					break;
			}
			text.Append(", ").Append(FormatTime(pattern.StartTime)).Append('-').Append(FormatTime(pattern.EndTime));
			text.Append(", from ").Append(pattern.PatternStartDate.ToShortDateString());
			if (pattern.RecurrenceEndMode == RecurrenceEndMode.EndDate)
				text.Append(" to ").Append(pattern.PatternEndDate.ToShortDateString());
			else if (pattern.RecurrenceEndMode == RecurrenceEndMode.Occurrences)
				text.Append(", ").Append(pattern.Occurrences.ToString(CultureInfo.CurrentCulture)).Append(" times");
			return text.ToString();
		}

		private static string FormatTime(TimeSpan time)
		{
			return new DateTime(2000, 1, 1).Add(time).ToString("HH:mm", CultureInfo.CurrentCulture);
		}
	}
}
