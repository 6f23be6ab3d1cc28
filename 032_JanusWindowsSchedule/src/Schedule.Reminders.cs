using System;
using System.Collections;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// The appointment whose reminder is due next.
		/// </summary>
		internal ScheduleAppointment _reminderAppointment;

		/// <summary>
		/// Waits for the reminder of _reminderAppointment.
		/// </summary>
		private Timer reminderTimer;

		/// <summary>
		/// The reminders already raised, by appointment, with the time they were due; a snoozed reminder
		/// is due again at another time and is raised again.
		/// </summary>
		private Hashtable raisedReminders = new Hashtable();

		/// <summary>
		/// Takes an appointment's reminder into account: when it is enabled, not yet raised and due before
		/// the reminder that is waiting, it becomes the next one.
		/// </summary>
		internal void SetReminders(ScheduleAppointment appointment)
		{
			if (appointment == null || !appointment.Reminder.Enabled)
				return;
			DateTime due = appointment.Reminder.GetReminderDateTime();
			if (this.raisedReminders.ContainsKey(appointment) && (DateTime)this.raisedReminders[appointment] == due)
				return;
			if (this._reminderAppointment != null && this._reminderAppointment.Reminder.GetReminderDateTime() <= due)
				return;
			this._reminderAppointment = appointment;
			this.StartReminderTimer(due);
		}

		/// <summary>
		/// Looks for the next reminder among all the appointments again.
		/// </summary>
		internal void ResetReminders()
		{
			this._reminderAppointment = null;
			if (this.reminderTimer != null)
				this.reminderTimer.Stop();
			if (this.appointments == null)
				return;
			foreach (ScheduleAppointment appointment in this.appointments)
				this.SetReminders(appointment);
		}

		/// <summary>
		/// An appointment's start or reminder changed: the next reminder is looked for again.
		/// </summary>
		internal void UpdateReminders(ScheduleAppointment appointment)
		{
			this.raisedReminders.Remove(appointment);
			this.ResetReminders();
		}

		private void StartReminderTimer(DateTime due)
		{
			if (this.DesignMode)
				return;
			if (this.reminderTimer == null)
			{
				this.reminderTimer = new Timer();
				this.reminderTimer.Tick += new EventHandler(this.OnReminderTimerTick);
			}
			this.reminderTimer.Stop();
			// A timer waits at most int.MaxValue milliseconds; a later reminder is looked at again then.
			double wait = (due - DateTime.Now).TotalMilliseconds;
			this.reminderTimer.Interval = (int)Math.Max(1, Math.Min(wait, int.MaxValue));
			this.reminderTimer.Start();
		}

		private void OnReminderTimerTick(object sender, EventArgs e)
		{
			this.reminderTimer.Stop();
			ScheduleAppointment appointment = this._reminderAppointment;
			if (appointment == null)
				return;
			DateTime due = appointment.Reminder.GetReminderDateTime();
			if (due > DateTime.Now)
			{
				this.StartReminderTimer(due);
				return;
			}
			this.raisedReminders[appointment] = due;
			this.OnReminder(new AppointmentEventArgs(appointment));
			this.ResetReminders();
		}
	}
}
