/*
 * Holds the settings of a recurring schedule pattern: recurrence type, interval, day, week and
 * month selectors, a time-of-day span, date bounds and an end mode. Property setters validate
 * these settings, and the layout reader and writer persist them. WriteLayout skips each value
 * equal to its default, and ReadLayout falls back to that same default, so a saved and reloaded
 * pattern keeps its values. Setters that change a value call InvalidateOwner, which subclasses
 * override; DailyRecurrenceMode calls it only while the type is Daily. BeginEdit lifts the
 * start/end time ordering check until EndEdit reconciles start, end and duration.
 */
using System;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	public class RecurrencePatternBase : IJanusXmlLayoutsSupport
	{
		#region Constants
		/// <summary>
		/// Property names used by both WriteLayout and ReadLayout. If a key is renamed, layouts
		/// saved under the old name are no longer matched when read, and that property falls back
		/// to its default.
		/// </summary>
		private const string DailyRecurrenceModeKey = "UNREADABLE_KEY_DAILY_RECURRENCE_MODE";
		private const string DayOfMonthKey = "UNREADABLE_KEY_DAY_OF_MONTH";
		private const string DayOfWeekKey = "UNREADABLE_KEY_DAY_OF_WEEK";
		private const string DurationKey = "UNREADABLE_KEY_DURATION";
		private const string EndTimeKey = "UNREADABLE_KEY_END_TIME";
		private const string IntervalKey = "UNREADABLE_KEY_INTERVAL";
		private const string MonthOfYearKey = "UNREADABLE_KEY_MONTH_OF_YEAR";
		private const string OccurrenceInMonthKey = "UNREADABLE_KEY_OCCURRENCE_IN_MONTH";
		private const string OccurrencesKey = "UNREADABLE_KEY_OCCURRENCES";
		private const string PatternEndDateKey = "UNREADABLE_KEY_PATTERN_END_DATE";
		private const string PatternStartDateKey = "UNREADABLE_KEY_PATTERN_START_DATE";
		private const string RecurrenceEndModeKey = "UNREADABLE_KEY_RECURRENCE_END_MODE";
		private const string RecurrenceTypeKey = "UNREADABLE_KEY_RECURRENCE_TYPE";
		private const string StartTimeKey = "UNREADABLE_KEY_START_TIME";

		/// <summary>
		/// Message texts passed to the exceptions thrown by the range and ordering checks in the
		/// setters below.
		/// </summary>
		private const string DayOfMonthRangeMessage = "UNREADABLE_MESSAGE_DAY_OF_MONTH_RANGE";
		private const string EndTimeBeforeStartTimeMessage = "UNREADABLE_MESSAGE_END_TIME_BEFORE_START_TIME";
		private const string MonthOfYearRangeMessage = "UNREADABLE_MESSAGE_MONTH_OF_YEAR_RANGE";
		private const string IntervalRangeMessage = "UNREADABLE_MESSAGE_INTERVAL_RANGE";
		private const string PatternEndBeforeStartMessage = "UNREADABLE_MESSAGE_PATTERN_END_BEFORE_START";
		#endregion

		#region Variables
		/// <summary>
		/// Set by BeginEdit and cleared by EndEdit. While it is true, the StartTime and EndTime
		/// setters skip their end-before-start check, so the two values can be changed in any
		/// order.
		/// </summary>
		internal bool bDefining;
		private ScheduleDayOfWeek dayOfWeek;
		private DailyRecurrenceMode dailyRecurrenceMode;
		/// <summary>
		/// These initial values match the defaults that WriteLayout omits and that ReadLayout falls
		/// back to.
		/// </summary>
		private RecurrenceType recurrenceType = RecurrenceType.Daily;
		private OccurrenceInMonth occurrenceInMonth = OccurrenceInMonth.First;
		private int dayOfMonth = 1;
		private TimeSpan duration = TimeSpan.Zero;
		private TimeSpan startTime = TimeSpan.Zero;
		private TimeSpan endTime = TimeSpan.Zero;
		private int monthOfYear = 1;
		private int occurrences = 10;
		private int interval = 1;
		private RecurrenceEndMode recurrenceEndMode = RecurrenceEndMode.Occurrences;
		/// <summary>
		/// MinValue and MaxValue leave the date range open at both ends, so either bound can be set
		/// first without failing the order checks in the date setters.
		/// </summary>
		private DateTime patternStartDate = DateTime.MinValue;
		private DateTime patternEndDate = DateTime.MaxValue;
		#endregion

		public RecurrencePatternBase()
		{
		}

		#region " IJanusXmlLayoutsSupport "

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				// Returns no identifier and declares this object a single element rather than a
				// collection, so the layout system treats it as one plain object.
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return null;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.ReadLayout(info);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			this.WriteLayout(info);
		}

		internal void WriteLayout(JanusLayoutWriter writer)
		{
			// Writes only the values that differ from their defaults. For example, an interval of
			// 1 writes nothing, while an interval of 2 writes the interval key with 2.
			if (dailyRecurrenceMode != DailyRecurrenceMode.UseInterval)
				writer.AddValue(DailyRecurrenceModeKey, dailyRecurrenceMode);
			if (dayOfMonth != 1)
				writer.AddValue(DayOfMonthKey, dayOfMonth);
			if (dayOfWeek != ScheduleDayOfWeek.Monday)
				writer.AddValue(DayOfWeekKey, dayOfWeek);
			if (duration != TimeSpan.Zero)
				writer.AddValue(DurationKey, duration);
			if (endTime != TimeSpan.Zero)
				writer.AddValue(EndTimeKey, endTime);
			if (interval != 1)
				writer.AddValue(IntervalKey, interval);
			if (monthOfYear != 1)
				writer.AddValue(MonthOfYearKey, monthOfYear);
			if (occurrenceInMonth != OccurrenceInMonth.First)
				writer.AddValue(OccurrenceInMonthKey, occurrenceInMonth);
			if (occurrences != 10)
				writer.AddValue(OccurrencesKey, occurrences);
			if (patternEndDate != DateTime.MaxValue)
				writer.AddValue(PatternEndDateKey, patternEndDate);
			if (patternStartDate != DateTime.MinValue)
				writer.AddValue(PatternStartDateKey, patternStartDate);
			if (recurrenceEndMode != RecurrenceEndMode.Occurrences)
				writer.AddValue(RecurrenceEndModeKey, recurrenceEndMode);
			if (recurrenceType != RecurrenceType.Daily)
				writer.AddValue(RecurrenceTypeKey, recurrenceType);
			if (startTime != TimeSpan.Zero)
				writer.AddValue(StartTimeKey, startTime);
		}

		internal void ReadLayout(JanusLayoutReader reader)
		{
			// Each fallback equals the value WriteLayout skips, so an omitted key comes back as
			// its default. Fields are assigned directly, which skips setter validation and
			// InvalidateOwner and makes the read order irrelevant.
			dailyRecurrenceMode = (DailyRecurrenceMode)JanusLayoutReader.GetPropertyValue(reader, DailyRecurrenceModeKey, typeof(DailyRecurrenceMode), DailyRecurrenceMode.UseInterval);
			dayOfMonth = (int)JanusLayoutReader.GetPropertyValue(reader, DayOfMonthKey, typeof(int), 1);
			dayOfWeek = (ScheduleDayOfWeek)JanusLayoutReader.GetPropertyValue(reader, DayOfWeekKey, typeof(ScheduleDayOfWeek), ScheduleDayOfWeek.Monday);
			duration = (TimeSpan)JanusLayoutReader.GetPropertyValue(reader, DurationKey, typeof(TimeSpan), TimeSpan.Zero);
			recurrenceEndMode = (RecurrenceEndMode)JanusLayoutReader.GetPropertyValue(reader, RecurrenceEndModeKey, typeof(RecurrenceEndMode), RecurrenceEndMode.Occurrences);
			endTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(reader, EndTimeKey, typeof(TimeSpan), TimeSpan.Zero);
			interval = (int)JanusLayoutReader.GetPropertyValue(reader, IntervalKey, typeof(int), 1);
			monthOfYear = (int)JanusLayoutReader.GetPropertyValue(reader, MonthOfYearKey, typeof(int), 1);
			occurrenceInMonth = (OccurrenceInMonth)JanusLayoutReader.GetPropertyValue(reader, OccurrenceInMonthKey, typeof(OccurrenceInMonth), OccurrenceInMonth.First);
			occurrences = (int)JanusLayoutReader.GetPropertyValue(reader, OccurrencesKey, typeof(int), 10);
			patternEndDate = (DateTime)JanusLayoutReader.GetPropertyValue(reader, PatternEndDateKey, typeof(DateTime), DateTime.MaxValue);
			patternStartDate = (DateTime)JanusLayoutReader.GetPropertyValue(reader, PatternStartDateKey, typeof(DateTime), DateTime.MinValue);
			recurrenceType = (RecurrenceType)JanusLayoutReader.GetPropertyValue(reader, RecurrenceTypeKey, typeof(RecurrenceType), RecurrenceType.Daily);
			startTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(reader, StartTimeKey, typeof(TimeSpan), TimeSpan.Zero);
		}

		#endregion

		#region " Public Methods & Properties "

		public RecurrenceType RecurrenceType
		{
			get
			{
				return recurrenceType;
			}
			set
			{
				// The value is checked before the equality test, so an undefined value always
				// throws, even when it equals the current one.
				if (!Enum.IsDefined(typeof(RecurrenceType), value))
					throw new InvalidEnumArgumentException();
				if (recurrenceType != value)
				{
					recurrenceType = value;
					InvalidateOwner();
				}
			}
		}

		public OccurrenceInMonth OccurrenceInMonth
		{
			get
			{
				return occurrenceInMonth;
			}
			set
			{
				if (occurrenceInMonth != value)
				{
					// This check runs only when the value differs, so assigning the current value
					// again never throws.
					if (!Enum.IsDefined(typeof(OccurrenceInMonth), value))
						throw new InvalidEnumArgumentException();
					occurrenceInMonth = value;
					InvalidateOwner();
				}
			}
		}

		public ScheduleDayOfWeek DayOfWeek
		{
			get
			{
				return dayOfWeek;
			}
			set
			{
				// Only zero and negative values are rejected. Any positive value passes, including
				// OR-combined day flags.
				if (value <= 0)
					throw new InvalidEnumArgumentException();
				if (dayOfWeek != value)
				{
					dayOfWeek = value;
					InvalidateOwner();
				}
			}
		}

		public DailyRecurrenceMode DailyRecurrenceMode
		{
			get
			{
				return dailyRecurrenceMode;
			}
			set
			{
				if (dailyRecurrenceMode != value)
				{
					dailyRecurrenceMode = value;
					// A changed mode affects the owner only for daily patterns, so other
					// recurrence types skip the invalidation.
					if (this.RecurrenceType == RecurrenceType.Daily)
						InvalidateOwner();
				}
			}
		}

		public int DayOfMonth
		{
			get
			{
				return dayOfMonth;
			}
			set
			{
				if (dayOfMonth != value)
				{
					// The range is 1 to 31 for every month, so 31 is accepted even when
					// monthOfYear is 2.
					if (value < 1 || value > 31)
						throw new InvalidOperationException(DayOfMonthRangeMessage);
					dayOfMonth = value;
					InvalidateOwner();
				}
			}
		}

		public TimeSpan Duration
		{
			get
			{
				// A zero stored duration is derived from the times instead. For example, a start
				// of 9:00 and an end of 17:30 give 8:30.
				if (duration == TimeSpan.Zero)
					return EndTime.Subtract(StartTime);
				return duration;
			}
			set
			{
				if (duration != value)
				{
					duration = value;
					// Moves the end time rather than the start. For example, a start of 9:00 with
					// a duration of 2:00 sets the end to 11:00, without the EndTime ordering
					// check.
					endTime = startTime.Add(duration);
					InvalidateOwner();
				}
			}
		}

		public TimeSpan StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				if (startTime != value)
				{
					// Outside edit mode, the start may not pass the end. With the default end of
					// zero, setting a start of 9:00 throws unless EndTime is set first or
					// BeginEdit was called.
					if (!bDefining && endTime < value)
						throw new ArgumentException(EndTimeBeforeStartTimeMessage);
					startTime = value;
					// Duration is recomputed only when the end is strictly after the start.
					// Otherwise the previous duration is kept, and EndEdit uses it.
					if (endTime > startTime)
						duration = endTime.Subtract(startTime);
					InvalidateOwner();
				}
			}
		}

		public TimeSpan EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				if (endTime != value)
				{
					// Mirrors the StartTime check: outside edit mode, an end earlier than the
					// current start throws.
					if (!bDefining && value < startTime)
						throw new ArgumentException(EndTimeBeforeStartTimeMessage);
					endTime = value;
					if (endTime > startTime)
						duration = endTime.Subtract(startTime);
					InvalidateOwner();
				}
			}
		}

		public int MonthOfYear
		{
			get
			{
				return monthOfYear;
			}
			set
			{
				if (monthOfYear != value)
				{
					// The month must be between 1 and 12.
					if (value <= 0 || value > 12)
						throw new InvalidOperationException(MonthOfYearRangeMessage);
					monthOfYear = value;
					InvalidateOwner();
				}
			}
		}

		public int Occurrences
		{
			get
			{
				return occurrences;
			}
			set
			{
				if (occurrences != value)
				{
					// The occurrence count must be positive. Zero or a negative value throws an
					// exception that has no message.
					if (value <= 0)
						throw new InvalidOperationException();
					occurrences = value;
					InvalidateOwner();
				}
			}
		}

		public int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				if (interval != value)
				{
					// The interval must be positive, so 0 or a negative value throws.
					if (value <= 0)
						throw new ArgumentException(IntervalRangeMessage);
					interval = value;
					InvalidateOwner();
				}
			}
		}

		public RecurrenceEndMode RecurrenceEndMode
		{
			get
			{
				return recurrenceEndMode;
			}
			set
			{
				if (recurrenceEndMode != value)
				{
					recurrenceEndMode = value;
					InvalidateOwner();
				}
			}
		}

		public DateTime PatternStartDate
		{
			get
			{
				return patternStartDate;
			}
			set
			{
				// The time of day is dropped before comparing, so any time on a date equals that
				// date at midnight and causes no change.
				value = value.Date;
				if (patternStartDate != value)
				{
					if (patternEndDate < value)
						throw new ArgumentException(PatternEndBeforeStartMessage);
					patternStartDate = value;
					InvalidateOwner();
				}
			}
		}

		public DateTime PatternEndDate
		{
			get
			{
				return patternEndDate;
			}
			set
			{
				value = value.Date;
				if (patternEndDate != value)
				{
					// An end date equal to the start date is allowed, and only an earlier date
					// throws.
					if (value < patternStartDate)
						throw new ArgumentException(PatternEndBeforeStartMessage);
					patternEndDate = value;
					InvalidateOwner();
				}
			}
		}

		public void BeginEdit()
		{
			// Suspends the start/end ordering checks until EndEdit runs.
			bDefining = true;
		}

		public void EndEdit()
		{
			bDefining = false;
			// If the edit left the end before the start, the end is rebuilt from the kept
			// duration. For example, a start of 10:00, an end of 9:00 and a duration of 2:00 give
			// an end of 12:00. The duration is then recomputed from the final times, which gives
			// 2:00 here.
			if (endTime < startTime)
				endTime = startTime.Add(duration);
			duration = endTime.Subtract(startTime);
			// Invalidates the owner unconditionally, even if nothing changed during the edit.
			InvalidateOwner();
		}

		public void SetDefaultValuesForDate(DateTime date)
		{
			// Fields are assigned directly, which skips validation and InvalidateOwner. The
			// occurrence in the month is computed from the dayOfWeek just set, so that assignment
			// must come first.
			dayOfMonth = date.Day;
			dayOfWeek = ScheduleUtility.ToScheduleDayOfWeek(date.DayOfWeek);
			monthOfYear = date.Month;
			occurrenceInMonth = ScheduleUtility.GetOccurrenceInMonth(date, dayOfWeek);
		}

		#endregion

		/// <summary>
		/// Does nothing here. Setters and EndEdit call it, and subclasses override it to tell their
		/// owner that the pattern changed.
		/// </summary>
		internal virtual void InvalidateOwner()
		{
		}
	}
}
