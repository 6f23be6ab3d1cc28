using System;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents the reminder settings of a <see cref="ScheduleAppointment"/>.
	/// </summary>
	public class Reminder : IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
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
			enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), false);
			// The defaults here (15 minutes, 5 minutes, not snoozed, MaxValue) must match those
			// Serialize and HasNonDefaultValues compare against, since only non-default values are
			// written; a missing element therefore restores the default.
			this.reminderInterval = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, "ReminderInterval", typeof(TimeSpan), new TimeSpan(0, 15, 0));
			this.snoozedInterval = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, "SnoozedInterval", typeof(TimeSpan), new TimeSpan(0, 5, 0));
			// The layout key "Snoozed" holds the active flag, and "SnoozedFor" holds the snoozed
			// flag; the names must stay paired with Serialize for saved layouts to round-trip.
			this.active = (bool)JanusLayoutReader.GetPropertyValue(info, "Snoozed", typeof(bool), true);
			// Snooze state is read only when active, mirroring Serialize, which writes it only in
			// that case.
			if (active)
			{
				this.snoozed = (bool)JanusLayoutReader.GetPropertyValue(info, "SnoozedFor", typeof(bool), false);
				this.snoozedTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "SnoozedTime", typeof(DateTime), DateTime.MaxValue);
			}
		}
		
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (enabled) info.AddValue("Enabled", enabled);
			if (this.reminderInterval != new TimeSpan(0, 15, 0)) 	info.AddValue("ReminderInterval", this.reminderInterval);
			if (this.snoozedInterval != new TimeSpan(0, 5, 0)) info.AddValue("SnoozedInterval", this.snoozedInterval);
			// Active defaults to true, so only false is written.
			if (!this.active) info.AddValue("Snoozed", this.active);
			if (this.active)
			{
				if (this.snoozed) info.AddValue("SnoozedFor", this.snoozed);
				if (this.snoozedTime != DateTime.MaxValue) info.AddValue("SnoozedTime", this.snoozedTime);
			}

		}

		#endregion

		internal ScheduleAppointment appointment;
		internal bool enabled;
		bool snoozed;
		bool active = true;
		DateTime snoozedTime = DateTime.MaxValue;
		TimeSpan snoozedInterval = new TimeSpan(0, 5, 0);
		TimeSpan reminderInterval = new TimeSpan(0, 15, 0);

		public Reminder(ScheduleAppointment appointment)
		{
			if (appointment == null) throw new ArgumentNullException();

			this.appointment = appointment;
		}

		void UpdateReminderState(bool reschedule, bool snoozeChanged)
		{
			appointment.OnReminderChanged(reschedule, snoozeChanged);
		}

		internal bool HasNonDefaultValues()
		{
			if (enabled)
				return true;

			if (this.reminderInterval != new TimeSpan(0, 15, 0))
				return true;

			if (this.snoozedInterval != new TimeSpan(0, 5, 0))
				return true;

			if (!this.active)
				return true;

			// Always true at this point, because the inactive case already returned.
			if (this.active)
			{
				if (this.snoozed) return true;
				if (this.snoozedTime != DateTime.MaxValue) return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the appointment to which this reminder belongs.
		/// </summary>
		public ScheduleAppointment Appointment
		{
			get { return appointment; }
		}

		internal Reminder CloneDetached()
		{
			// The copy shares every setting but is unlinked from the appointment, so its setters
			// must not be used, as they call into the appointment.
			Reminder reminder = (Reminder)this.MemberwiseClone();
			reminder.appointment = null;
			return reminder;
		}

		/// <summary>
		/// Snoozes the reminder for the length of time specified by the <see cref="SnoozedInterval"/> property.
		/// </summary>
		public void Snooze()
		{
			this.snoozed = true;
			// Example: snoozing at 10:00 with the default 5-minute interval gives a next alert at
			// 10:05, returned by GetReminderDateTime until Enabled clears the snoozed flag.
			this.snoozedTime = DateTime.Now.Add(snoozedInterval);

			UpdateReminderState(true, true);
		}

		internal bool Active
		{
			get { return active; }
			set
			{
				if (active != value)
				{
					this.active = value;
				}
			}
		}

		internal DateTime SnoozedTime
		{
			get { return snoozedTime; }
			set { snoozedTime = value; }
		}

		/// <summary>
		/// Gets the time at which the next reminder occurs.
		/// </summary>
		/// <returns>A <see cref="DateTime"/> structure that represents the time at which the next reminder occurs.</returns>
		/// <remarks>
		/// If the reminder <see cref="Snoozed"/> then return value is the time at which the reminder snoozes. Otherwise, 
		/// the return value is the appointment <see cref="ScheduleAppointment.StartTime"/> minus the <see cref="ReminderInterval"/>.
		/// </remarks>
		public DateTime GetReminderDateTime()
		{
            // A snoozed time overrides the start-based time. Example: a 9:00 start with a
            // 15-minute interval alerts at 8:45.
            if (snoozed)
            {
                return this.snoozedTime;
            }
            DateTime dateTime = appointment.StartTime.Subtract(ReminderInterval);
            return dateTime;
 		}

        private bool CheckRecurrenceReminder()
        {
            DateTime dateTime = appointment.StartTime.Subtract(ReminderInterval);
            // When the first alert time of a recurring appointment has already passed but is not
            // before the value the pattern reports, the pattern is moved to now and no reschedule
            // is requested.
            if (appointment.RecurrencePattern != null && dateTime <= DateTime.Now && dateTime >= appointment.RecurrencePattern.GetReminderTime())
            {
                appointment.RecurrencePattern.SetReminderTime(DateTime.Now);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Gets or sets whether the appointment generates a reminder or not.
		/// </summary>
		/// <remarks>
		/// If the value of this property is the default value, that is reminders are not enabled, then there is no reminder
		/// generated for the appointment. A reminder can be enabled by setting the <see cref="Enabled"/> property to <b>true</b>. 
		/// It is also possible to specify the reminder time by using the <see cref="ReminderInterval"/> property (default 15 minutes). 
		/// </remarks>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					// Handlers may cancel the change; the field stays unchanged when they do.
					AppointmentChangeCancelEventArgs e = new AppointmentChangeCancelEventArgs(appointment, AppointmentChange.ReminderEnabled, value);
					appointment.OnChanging(e);
                    if (!e.Cancel)
					{
						this.enabled = value;

						// The reschedule flag passed on is true unless the recurrence check clears
						// it or the appointment is not an occurrence; the second test overrides
						// the first.
						bool r = true;
                        if (!value && appointment.IsRecurring)
                        {
                            r = this.CheckRecurrenceReminder();
                        }
                        if (appointment.recurrenceState != RecurrenceState.Occurrence)
                        {
                            r = false;
                        }
						this.UpdateReminderState(r, false);
						// Changing Enabled in either direction drops any snooze, so the next alert
						// falls back to start time minus ReminderInterval.
						this.snoozed = false;

						appointment.OnChanged(AppointmentChange.ReminderEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the reminder has been snoozed.
		/// </summary>
		/// <remarks>
		/// A reminder becomes snoozed when the <see cref="Snooze"/> method is called.         
		/// </remarks>
		public bool Snoozed
		{
			get { return this.snoozed; }
		}

		/// <summary>
		/// Gets or sets the interval between the last reminder and a snoozed one.
		/// </summary>
		/// <returns>A <see cref="TimeSpan"/> structure that represents the interval between the last reminder and a snoozed one.</returns>
		public TimeSpan SnoozedInterval
		{
			get { return this.snoozedInterval; }
			set
			{
				if (this.snoozedInterval != value)
				{
					this.snoozedInterval = value;

					// Unlike the other setters, this change raises no cancellable event and cannot
					// be vetoed. An active snooze keeps its old time until Snooze is called again.
					UpdateReminderState(true,true);
				}
            }
        }

		/// <summary>
		/// Gets or sets the interval between appointment's start time and the last reminder preceding it.
		/// </summary>
		/// <returns>A <see cref="TimeSpan"/> structure that represents the interval between the appointment's start time and the last reminder preceding it.</returns>
		public TimeSpan ReminderInterval
		{
			get { return this.reminderInterval; }
			set
			{
				if (this.reminderInterval != value)
				{
					AppointmentChangeCancelEventArgs e = new AppointmentChangeCancelEventArgs(appointment, AppointmentChange.ReminderInterval, value);
					appointment.OnChanging(e);

					if (!e.Cancel)
					{
						// Handlers may replace the proposed interval, so the stored value is the
						// one from the event args, not the one assigned.
						value = (TimeSpan)e.NewValue;

						this.reminderInterval = value;

						UpdateReminderState(true, false);

						appointment.OnChanged(AppointmentChange.ReminderInterval);
					}
				}
			}
		}
	}
}
