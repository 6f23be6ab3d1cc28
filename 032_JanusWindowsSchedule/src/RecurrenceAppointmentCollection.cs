using System;
using System.Collections;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// RecurrenceAppointmentCollection collection.
	/// </summary>
	public class RecurrenceAppointmentCollection : CollectionBase
	{
		private Schedule schedule;

		internal RecurrenceAppointmentCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}
		/// <summary>
		/// Gets the schedule.
		/// </summary>
		/// <value>The schedule.</value>
		public Schedule Schedule
		{
			get
			{
				return this.schedule;
			}
		}
		/// <summary>
		/// Drops the appointment only if it no longer has a pattern; this does nothing if the
		/// appointment is not in the list.
		/// </summary>
		internal void RemoveIfNotRecurring(ScheduleAppointment e)
		{
			if (e.RecurrencePattern == null)
			{
				this.List.Remove(e);
			}
		}
		/// <summary>
		/// Does not check for duplicates, so an appointment added twice appears twice.
		/// </summary>
		internal void AddIfRecurring(ScheduleAppointment e)
		{
			if (e.RecurrencePattern != null)
			{
				this.List.Add(e);
			}
		}
		internal void Remove(ScheduleAppointment e)
		{
			if (this.List.Contains(e))
				this.List.Remove(e);
		}
		internal void RemoveNonRecurring()
		{
			// Iterates backwards so that removals do not shift items still to be visited.
			for (int i = this.List.Count - 1; i >= 0; i--)
			{
				ScheduleAppointment e = (ScheduleAppointment)this.List[i];
				this.RemoveIfNotRecurring(e);
			}
		}

		/// <summary>
		/// Determines whether the collection contains the specified appointment.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		/// <returns>
		/// 	<c>true</c> if [contains] [the specified appointment]; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(ScheduleAppointment appointment)
		{
			return this.List.Contains(appointment);
		}
		internal ScheduleAppointment FindByPatternId(Guid guid)
		{
			foreach (ScheduleAppointment current in this)
			{
				// Every stored appointment is expected to have a pattern; one whose pattern was
				// cleared but not yet removed makes this throw.
				if (current.RecurrencePattern.PatternId.Equals(guid))
				{
					return current;
				}
			}
			return null;
		}
		/// <summary>
		/// Gets the <see cref="ScheduleAppointment"/> at the specified index.
		/// </summary>
		public ScheduleAppointment this[int index]
		{
			get
			{
				return (ScheduleAppointment)this.List[index];
			}
		}
	}
}
