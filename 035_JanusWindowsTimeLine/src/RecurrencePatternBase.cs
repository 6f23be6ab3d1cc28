using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.TimeLine
{
	public class RecurrencePatternBase : IJanusXmlLayoutsSupport
	{
		internal bool isEditing = false;
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.OnDeserialize(info);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			this.OnSerialize(info);
		}
		#endregion
		internal void OnSerialize(JanusLayoutWriter e)
		{
			if(this.dailyRecurrenceMode != default(DailyRecurrenceMode))
				e.AddValue("DailyRecurrenceMode", this.dailyRecurrenceMode);
			if(this.dayOfMonth != 1)
				e.AddValue("DayOfMonth", this.dayOfMonth);
			if(this.dayOfWeek != Janus.Windows.TimeLine.DayOfWeek.Monday)
				e.AddValue("DayOfWeek", this.dayOfWeek);
			if(this.duration != TimeSpan.Zero)
				e.AddValue("Duration", this.duration);
			if (this.endTime != TimeSpan.Zero)
				e.AddValue("EndTime", this.endTime);
			if(this.interval != 1)
				e.AddValue("Interval", this.interval);
			if(this.monthOfYear != 1)
				e.AddValue("MonthOfYear", this.monthOfYear);
			if(this.occurrenceInMonth != OccurrenceInMonth.First)
				e.AddValue("OccurrenceInMonth", this.occurrenceInMonth);
			if(this.occurrences != 10)
				e.AddValue("Occurrences", this.occurrences);
			if(this.patternEndDate != DateTime.MaxValue)
				e.AddValue("PatternEndDate", this.patternEndDate);
			if(this.patternStartDate != DateTime.MinValue)
				e.AddValue("PatternStartDate", this.patternStartDate);
			if(this.recurrenceEndMode != RecurrenceEndMode.Occurrences)
				e.AddValue("RecurrenceEndMode", this.recurrenceEndMode);
			if(this.recurrenceType != RecurrenceType.Daily)
				e.AddValue("RecurrenceType", this.recurrenceType);
			if (this.startTime != TimeSpan.Zero)
				e.AddValue("StartTime", this.startTime);
		}

		internal void OnDeserialize(JanusLayoutReader e)
		{
			this.dailyRecurrenceMode = (DailyRecurrenceMode)JanusLayoutReader.GetPropertyValue(e, "DailyRecurrenceMode", typeof(DailyRecurrenceMode), Janus.Windows.TimeLine.DailyRecurrenceMode.UseInterval);
			this.dayOfMonth = (int)JanusLayoutReader.GetPropertyValue(e, "DayOfMonth", typeof(int), 1);
			this.dayOfWeek = (DayOfWeek)JanusLayoutReader.GetPropertyValue(e, "DayOfWeek", typeof(DayOfWeek), Janus.Windows.TimeLine.DayOfWeek.Monday);
			this.duration = (TimeSpan)JanusLayoutReader.GetPropertyValue(e, "Duration", typeof(TimeSpan), TimeSpan.Zero);
			this.recurrenceEndMode = (RecurrenceEndMode)JanusLayoutReader.GetPropertyValue(e, "RecurrenceEndMode", typeof(RecurrenceEndMode), Janus.Windows.TimeLine.RecurrenceEndMode.Occurrences);
			this.endTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(e, "EndTime", typeof(TimeSpan), TimeSpan.Zero);
			this.interval = (int)JanusLayoutReader.GetPropertyValue(e, "Interval", typeof(int), 1);
			this.monthOfYear = (int)JanusLayoutReader.GetPropertyValue(e, "MonthOfYear", typeof(int), 1);
			this.occurrenceInMonth = (OccurrenceInMonth)JanusLayoutReader.GetPropertyValue(e, "OccurrenceInMonth", typeof(OccurrenceInMonth), Janus.Windows.TimeLine.OccurrenceInMonth.First);
			this.occurrences = (int)JanusLayoutReader.GetPropertyValue(e, "Occurrences", typeof(int), 10);
			this.patternEndDate = (DateTime)JanusLayoutReader.GetPropertyValue(e, "PatternEndDate", typeof(DateTime), DateTime.MaxValue);
			this.patternStartDate = (DateTime)JanusLayoutReader.GetPropertyValue(e, "PatternStartDate", typeof(DateTime), DateTime.MinValue);
			this.recurrenceType = (RecurrenceType)JanusLayoutReader.GetPropertyValue(e, "RecurrenceType", typeof(RecurrenceType), Janus.Windows.TimeLine.RecurrenceType.Daily);
			this.startTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(e, "StartTime", typeof(TimeSpan), TimeSpan.Zero);
		}
		#region Fields

		private RecurrenceType recurrenceType = RecurrenceType.Daily;
		private OccurrenceInMonth occurrenceInMonth = OccurrenceInMonth.First;
		private DayOfWeek dayOfWeek;
		private DailyRecurrenceMode dailyRecurrenceMode;
		private int dayOfMonth = 1;

		private TimeSpan duration = TimeSpan.Zero;
		private TimeSpan startTime = TimeSpan.Zero;
		private TimeSpan endTime = TimeSpan.Zero;

		private int monthOfYear = 1;
		private int occurrences = 10;
		private int interval = 1;

		private RecurrenceEndMode recurrenceEndMode = RecurrenceEndMode.Occurrences;
		private DateTime patternStartDate = DateTime.MinValue;
		private DateTime patternEndDate = DateTime.MaxValue;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the type of the recurrence pattern.
		/// </summary>
		/// <value>The type of the recurrence pattern.</value>
		public RecurrenceType RecurrenceType
		{
			get { return recurrenceType; }
			set
			{
				if(!Enum.IsDefined(typeof(RecurrenceType), value))
					throw new InvalidEnumArgumentException();

				if (recurrenceType != value) 
				{
					recurrenceType = value;
					InvalidateOwner();
				}
			}
		}
		/// <summary>
		/// Gets or sets the determined occurrence in month.
		/// </summary>
		/// <value>The determined occurrence in month.</value>
		public OccurrenceInMonth OccurrenceInMonth
		{
			get { return occurrenceInMonth; }
			set
			{
				if (occurrenceInMonth != value)
				{
					if (!Enum.IsDefined(typeof(OccurrenceInMonth), value))
						throw new InvalidEnumArgumentException();

					occurrenceInMonth = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the day of week for this pattern.
		/// </summary>
		/// <value>The day of week for this pattern.</value>
		public DayOfWeek DayOfWeek
		{
			get { return dayOfWeek; }
			set
			{
				if (value <= 0)
					throw new InvalidEnumArgumentException();

				if (this.dayOfWeek != value)
				{
					this.dayOfWeek = value;
					this.InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the daily recurrence mode.
		/// </summary>
		/// <value>The daily recurrence mode.</value>
		public DailyRecurrenceMode DailyRecurrenceMode
		{
			get { return dailyRecurrenceMode; }
			set
			{
				if (dailyRecurrenceMode != value)
				{
					dailyRecurrenceMode = value;
					if (this.RecurrenceType == RecurrenceType.Daily) 
					{
						InvalidateOwner();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the day of month.
		/// </summary>
		/// <value>The day of month.</value>
		public int DayOfMonth
		{
			get { return dayOfMonth; }
			set
			{
				if (dayOfMonth != value)
				{
					if (value < 1 || value > 31)
						throw new InvalidOperationException("DayOfMonth must be between 1 and 31");

					dayOfMonth = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
		/// <value>The duration.</value>
		public TimeSpan Duration
		{
			get 
			{
				if (duration == TimeSpan.Zero) 
				{
					return EndTime.Subtract(StartTime);
				}
				else
					return duration; 
			}
			set
			{
				if (duration != value)
				{
					duration = value;
					endTime = startTime.Add(duration);
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the start time of the series.
		/// </summary>
		/// <value>The start time of the series.</value>
		public TimeSpan StartTime
		{
			get { return startTime; }
			set
			{
				if (startTime != value)
				{
					if (!isEditing && endTime < value)
						throw new ArgumentException("EndTime could not be less than StartTime");
					startTime = value;
					if (endTime > startTime)
					{
						duration = endTime.Subtract(startTime);
					}
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the end time of the series.
		/// </summary>
		/// <value>The end time of the series.</value>
		public TimeSpan EndTime
		{

			get { return endTime; }
			set
			{
				if (endTime != value)
				{
					if (!isEditing && value < startTime)
						throw new ArgumentException("EndTime could not be less than StartTime");
					endTime = value;
					if (endTime > startTime)
						duration = endTime.Subtract(startTime);
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the month of year.
		/// </summary>
		/// <value>The month of year.</value>
		public int MonthOfYear
		{
			get { return monthOfYear; }
			set
			{
				if (monthOfYear != value)
				{
					if (value <= 0 || value > 12)
						throw new InvalidOperationException("MonthOfYear must be between 1 and 12");

					monthOfYear = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the occurrences.
		/// </summary>
		/// <value>The occurrences.</value>
		public int Occurrences
		{
			get { return occurrences; }
			set
			{
				if (occurrences != value)
				{
					if (value <= 0)
						throw new InvalidOperationException();

					occurrences = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the interval.
		/// </summary>
		/// <value>The interval.</value>
		public int Interval
		{
			get { return interval; }
			set
			{
				if (interval != value)
				{
					interval = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the recurrence end mode.
		/// </summary>
		/// <value>The recurrence end mode.</value>
		public RecurrenceEndMode RecurrenceEndMode
		{
			get { return recurrenceEndMode; }
			set
			{
				if (recurrenceEndMode != value)
				{
					recurrenceEndMode = value;
					InvalidateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the pattern start date.
		/// </summary>
		/// <value>The pattern start date.</value>
		public DateTime PatternStartDate
		{
			get { return patternStartDate; }
			set
			{
				value = value.Date; // "Remove time component"
				if (patternStartDate != value)
				{
					if (patternEndDate < value) 
					{
						throw new ArgumentException("PatternEndDate most be greeter than or equal to PatternEndDate");
					}
					patternStartDate = value;
					InvalidateOwner();
				}
			}

		}

		/// <summary>
		/// Gets or sets the pattern end date.
		/// </summary>
		/// <value>The pattern end date.</value>
		public DateTime PatternEndDate
		{
			get { return this.patternEndDate; }
			set
			{
				value = value.Date; // "Remove time component"
				if (this.patternEndDate != value)
				{
					if (value < this.patternStartDate)
						throw new ArgumentException("PatternEndDate most be greeter than or equal to PatternStartDate");
					this.patternEndDate = value;
					this.InvalidateOwner();
				}
			}
		}

		#endregion
		#region Methods
		/// <summary>
		/// Begins the edit.
		/// </summary>
		public void BeginEdit()
		{
			this.isEditing = true;
		}

		/// <summary>
		/// Ends the edit.
		/// </summary>
		public void EndEdit()
		{
			isEditing = false;
			// Some corrections;
			if (endTime < startTime)
				endTime = startTime.Add(duration);
			duration = endTime.Subtract(startTime);
			InvalidateOwner();
		}

		/// <summary>
		/// Sets default values for dates.
		/// </summary>
		/// <param name="date">An intial date.</param>
		public void SetDefaultValuesForDate(DateTime date)
		{
			dayOfMonth = date.Day;
			dayOfWeek = TimeLineHelper.ToTimeLineDayOfWeek(date.DayOfWeek);
			monthOfYear = date.Month;
			occurrenceInMonth = TimeLineHelper.GetOccurrenceInMonth(date, dayOfWeek);
		}

		internal virtual void InvalidateOwner()
		{
		}
		#endregion
	}
}
