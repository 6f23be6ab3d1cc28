using System;
using System.Collections;
using System.Windows.Forms;

using Janus.Windows.Common.Layouts;
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// RecurrencePattern object.
	/// </summary>
	/// <remarks>
	/// RecurrencePattern contains setting for a recurring <see cref="ScheduleAppointment">appointment</see>.
	/// </remarks>
	/// <seealso cref="RecurrencePatternBase">RecurrencePatternBase class</seealso>
	public class RecurrencePattern : RecurrencePatternBase, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// When set, the Exceptions element is kept aside during deserialization and loaded later
		/// through LoadPendingExceptions.
		/// </summary>
		internal bool deferExceptionLoading;
		// set while a copy is being made, so the changes made to it do not drop its exceptions
		internal bool isCopying;
		private PropertyValue pendingExceptions;
		private RecurrenceExceptionCollection exceptions;
		internal ScheduleAppointment masterAppointment;
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
		{
			base.ReadLayout(info);
			this.id = (Guid)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ID", typeof(Guid), Guid.Empty);
			this.originalDate = (DateTime)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "OriginalDate", typeof(DateTime), DateTime.MinValue);
			// Stored even when deferring; it stays pending until LoadPendingExceptions runs.
			this.pendingExceptions = info["Exceptions"];
			if (!this.deferExceptionLoading)
			{
				this.LoadPendingExceptions();
			}
		}
		/// <summary>
		/// Loads deferred exceptions at most once, then drops the pending value; an instance built
		/// with the Guid constructor has no collection, so one is created here.
		/// </summary>
		internal void LoadPendingExceptions()
		{
			if (this.pendingExceptions != null)
			{
				if (this.exceptions == null)
				{
					this.exceptions = new RecurrenceExceptionCollection(this);
				}
				this.pendingExceptions.DeserializeObject(this.exceptions);
				this.pendingExceptions = null;
			}
		}
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
		{
			base.WriteLayout(info);
			if (this.originalDate != DateTime.MinValue)
			{
				info.AddValue("OriginalDate", this.originalDate);
			}
			if (!this.id.Equals(Guid.Empty))
			{
				info.AddValue("ID", this.id);
			}
			// Assumes exceptions is not null, which holds only for instances built by the public
			// constructor or after exceptions have been loaded.
			if (this.serializeExceptions && this.exceptions.Count > 0)
			{
				info.AddValue("Exceptions", this.exceptions);
			}
		}
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Froms the XML string.
		/// </summary>
		/// <param name="xml">The XML.</param>
		/// <returns></returns>
		public static RecurrencePattern FromXMLString(string xml)
		{
			RecurrencePattern recurrencePattern = new RecurrencePattern();
			Janus.Windows.Common.Layouts.JanusLayoutReader info = Janus.Windows.Common.Layouts.JanusLayoutReader.FromString(xml);
			Janus.Windows.Common.Layouts.PropertyValue propertyValue = info["RecurrencePattern"];
			if (propertyValue != null)
			{
				propertyValue.DeserializeObject(recurrencePattern);
			}
			return recurrencePattern;
		}
		internal bool serializeExceptions = true;
		private Guid id = Guid.Empty;
		private DateTime originalDate = DateTime.MinValue;
		internal DateTime occurrenceDate = DateTime.MinValue;

		/// <summary>
		/// Creates a new RecurrencePattern.
		/// </summary>
		public RecurrencePattern()
		{
			this.exceptions = new RecurrenceExceptionCollection(this);
			this.id = Guid.NewGuid();
		}

		/// <summary>
		/// Leaves exceptions null until LoadPendingExceptions creates the collection.
		/// </summary>
		internal RecurrencePattern(Guid id)
		{
			this.id = id;
		}
		/// <summary>
		/// Copies pattern settings to a new pattern owned by e. The isCopying flag is set during the copy
		/// so that InvalidateOwner does not clear exceptions or move the master appointment.
		/// </summary>
		internal RecurrencePattern Clone(ScheduleAppointment e)
		{
			// The public constructor gives the copy a new ID, so the clone's PatternId differs
			// from this pattern's.
			RecurrencePattern recurrencePattern = new RecurrencePattern();
			recurrencePattern.isCopying = true;
			recurrencePattern.masterAppointment = e;
			recurrencePattern.DailyRecurrenceMode = this.DailyRecurrenceMode;
			recurrencePattern.DayOfMonth = base.DayOfMonth;
			recurrencePattern.DayOfWeek = base.DayOfWeek;
			recurrencePattern.Duration = base.Duration;
			recurrencePattern.EndTime = base.EndTime;
			recurrencePattern.Interval = this.Interval;
			recurrencePattern.MonthOfYear = base.MonthOfYear;
			recurrencePattern.OccurrenceInMonth = this.OccurrenceInMonth;
			recurrencePattern.Occurrences = base.Occurrences;
			recurrencePattern.PatternEndDate = base.PatternEndDate;
			recurrencePattern.PatternStartDate = base.PatternStartDate;
			recurrencePattern.RecurrenceEndMode = this.RecurrenceEndMode;
			recurrencePattern.RecurrenceType = this.RecurrenceType;
			recurrencePattern.originalDate = this.originalDate;
			recurrencePattern.StartTime = base.StartTime;
			if (this.exceptions.Count > 0)
			{
				foreach (RecurrenceException recurrenceException in this.exceptions)
				{
					// Only the original date and the Deleted flag are copied into each exception.
					RecurrenceException copiedException = new RecurrenceException(e, recurrencePattern, recurrenceException.OriginalDate);
					copiedException.Deleted = recurrenceException.Deleted;
					recurrencePattern.exceptions.Add(copiedException);
				}
			}
			recurrencePattern.isCopying = false;
			return recurrencePattern;
		}
		internal Guid PatternId
		{
			get
			{
				return this.id;
			}
		}

		/// <summary>
		/// The time up to which the reminders of the occurrences have been shown; an occurrence whose
		/// reminder time is at or before it raises no reminder.
		/// </summary>
		private DateTime reminderTime = DateTime.MinValue;

		internal DateTime GetReminderTime()
		{
			return this.reminderTime;
		}

		internal void SetReminderTime(DateTime value)
		{
			this.reminderTime = value;
		}
		/// <summary>
		/// Gets the <see cref="Schedule"/> that owns this item.
		/// </summary>
		/// <value>The schedule.</value>
		public Schedule Schedule
		{
			get
			{
				if (this.MasterAppointment != null)
				{
					return this.MasterAppointment.Schedule;
				}
				return null;
			}
		}
		/// <summary>
		/// Gets the exceptions.
		/// </summary>
		/// <value>The exceptions.</value>
		public RecurrenceExceptionCollection Exceptions
		{
			get
			{
				return this.exceptions;
			}
		}

		/// <summary>
		/// Gets the master appointment.
		/// </summary>
		/// <value>The master appointment.</value>
		public ScheduleAppointment MasterAppointment
		{
			get
			{
				return this.masterAppointment;
			}
		}

		/// <summary>
		/// Gets the first occurrence date.
		/// </summary>
		/// <returns>Date.</returns>
		public DateTime GetFirstOccurrenceDate()
		{
			RecurrenceCalculator calculator = new ScheduleRecurrenceManager(this);
			return calculator.GetFirstOccurrence(base.PatternStartDate);
		}

		/// <summary>
		/// Gets the occurrence of the recurring Appointment that falls on the given Month, Day and Year.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <returns>Array of ScheduleAppointments that offer all the info on the occurrence.</returns>
		public ScheduleAppointment[] GetOccurrence(DateTime date)
		{
			// Covers the whole calendar day, from midnight to the next midnight.
			DateRange range = new DateRange(date.Date, date.Date.AddDays(1.0));
			return this.GetOccurrences(range);
		}

		/// <summary>
		/// Gets the occurrences.
		/// </summary>
		/// <param name="range">The range.</param>
		/// <returns></returns>
		public ScheduleAppointment[] GetOccurrences(DateRange range)
		{
			ScheduleRecurrenceManager calculator = new ScheduleRecurrenceManager(this);
			ScheduleAppointment[] occurrences = calculator.GetOccurrences(range);
			if (occurrences.Length > 0)
			{
				DateTime start = range.Start;
				// When both bounds fall at midnight, the calculator's result is returned
				// unfiltered; otherwise occurrences are kept if they overlap the range.
				if (start.TimeOfDay != TimeSpan.Zero || range.End.TimeOfDay != TimeSpan.Zero)
				{
					ArrayList matches = new ArrayList();
					ScheduleAppointment[] candidates = occurrences;
					for (int j = 0; j < candidates.Length; j++)
					{
						ScheduleAppointment scheduleAppointment = candidates[j];
						if (scheduleAppointment.StartTime < range.Start)
						{
							// The end is compared inclusively, so an occurrence ending exactly at
							// range.Start is kept.
							if (scheduleAppointment.EndTime >= range.Start)
							{
								matches.Add(scheduleAppointment);
							}
						}
						else if (scheduleAppointment.StartTime < range.End)
						{
							matches.Add(scheduleAppointment);
						}
					}
					occurrences = new ScheduleAppointment[matches.Count];
					for (int i = 0; i < matches.Count; i++)
					{
						ScheduleAppointment match = (ScheduleAppointment)matches[i];
						occurrences[i] = match;
					}
				}
			}
			return occurrences;
		}

		/// <summary>
		/// Gets the first occurrence after this date.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <returns></returns>
		public ScheduleAppointment FindNextOccurrence(DateTime date)
		{
			ScheduleRecurrenceManager calculator = new ScheduleRecurrenceManager(this);
			ScheduleAppointment scheduleAppointment = calculator.GetFirstOccurrence(date.Date);
			// If the first occurrence on that day starts before the given time, the search
			// restarts from the next day.
			if (scheduleAppointment != null && scheduleAppointment.StartTime < date)
			{
				return calculator.GetFirstOccurrence(date.Date.AddDays(1.0));
			}
			return scheduleAppointment;
		}

		/// <summary>
		/// Gets the last occurrence before this date.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <returns></returns>
		public ScheduleAppointment FindPreviousOccurrence(DateTime date)
		{
			ScheduleRecurrenceManager calculator = new ScheduleRecurrenceManager(this);
			ScheduleAppointment scheduleAppointment = calculator.GetLastOccurrence(date.Date);
			// Mirrors FindNextOccurrence, stepping back one day when the found occurrence starts
			// after the given time.
			if (scheduleAppointment != null && scheduleAppointment.StartTime > date)
			{
				return calculator.GetLastOccurrence(date.Date.AddDays(-1.0));
			}
			return scheduleAppointment;
		}

		/// <summary>
		/// After a pattern change, existing exceptions are dropped and the master appointment is
		/// moved to the first valid occurrence date while keeping its times of day.
		/// </summary>
		internal override void InvalidateOwner()
		{
			if (!this.isCopying)
			{
				this.Exceptions.Clear();
				if (this.Schedule != null && this.MasterAppointment != null)
				{
					RecurrenceCalculator calculator = new ScheduleRecurrenceManager(this);
					DateTime dateTime = calculator.GetFirstOccurrence(this.MasterAppointment.StartTime.Date);
					if (this.MasterAppointment.StartTime.Date != dateTime)
					{
						this.MasterAppointment.Move(dateTime.Add(this.StartTime), dateTime.Add(this.EndTime));
					}
					this.MasterAppointment.OnChanged(AppointmentChange.RecurrencePattern);
					this.Schedule.RecurrencePatternChanged(this.MasterAppointment, true);
				}
			}
		}
		internal DateTime OriginalDate
		{
			get
			{
				DateTime result;
				// A set occurrenceDate takes precedence over the stored original date.
				if (this.occurrenceDate != DateTime.MinValue)
				{
					result = this.occurrenceDate;
				}
				else
				{
					result = this.originalDate;
				}
				return result;
			}
			set
			{
				if (this.originalDate != value)
				{
					this.originalDate = value;
					if (this.Schedule != null)
					{
						this.Schedule.RecurrenceOriginalDateChanged(this.MasterAppointment);
					}
				}
			}
		}
		/// <summary>
		/// Converts this instance to XML format string.
		/// </summary>
		/// <returns></returns>
		public string ToString()
		{
			Janus.Windows.Common.Layouts.PropertyValue value = new Janus.Windows.Common.Layouts.PropertyValue("RecurrencePattern", this);
			Janus.Windows.Common.Layouts.JanusLayoutWriter janusLayoutWriter = new Janus.Windows.Common.Layouts.JanusLayoutWriter(value, true);
			return janusLayoutWriter.ToString();
		}
	}
}
