using System;
using System.Collections;


namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a collection of ScheduleAppointments selected in a Schedule control.
	/// </summary>
	public class ScheduleSelectedAppointments : ICollection
	{
		private ArrayList	list;
		internal Schedule	schedule;

		internal ScheduleSelectedAppointments( Schedule schedule )
		{
			list = new ArrayList();
			this.schedule = schedule;
		}

		/// <summary>
		/// Determines whether the collection contains the specified appointment.
		/// </summary>
		/// <param name="appointment">The appointment to locate in the collection.</param>
		/// <returns>true if the appointment is contained in the collection; otherwise, false.</returns>
		public bool Contains(ScheduleAppointment appointment)
		{
			return list.Contains( appointment );
		}

		/// <summary>
		/// Clears all selected appointments in the collection.
		/// </summary>
		public void Clear()
		{
			if ( list.Count > 0 )
			{
				foreach (ScheduleAppointment app in list)
				{
					app.isSelected = false;
				}
				list.Clear();

				raiseTimeSelectionEvent();
			}
		}

		// the method is like Clear but without raising the selection notifications
		internal void RemoveAll()
		{
			if ( list.Count > 0 )
			{
				foreach (ScheduleAppointment app in list)
				{
					app.isSelected = false;
				}
				list.Clear();
			}

		}

		private void raiseTimeSelectionEvent()
		{
			schedule.EndEdit();
			schedule.OnSelectionChanged();
		}

		/// <summary>
		/// Removes the appointment specified from the collection.
		/// </summary>
		/// <param name="appointment"></param>
		public void Remove(ScheduleAppointment appointment)
		{
			if(list.Contains(appointment))
			{
				appointment.isSelected = false;
				list.Remove( appointment);
				raiseTimeSelectionEvent();
			}
			
		}

		/// <summary>
		/// Gets the appointment at the specified index within the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the appointment.</param>
		/// <returns></returns>
		public ScheduleAppointment this[int index]
		{
			get
			{
				return (ScheduleAppointment)list[index];
			}
		}

		/// <summary>
		/// Adds a new appointment to the collection.
		/// </summary>
		/// <param name="appointment">The ScheduleAppointment to add.</param>
		public void Add(ScheduleAppointment appointment )
		{
			if (!list.Contains(appointment))
				if (schedule.Appointments.Contains(appointment) || appointment.IsRecurring)
				{
					if ( !schedule.MultiSelect && this.Count > 0 )
					{
						this.Clear();
					}
					appointment.isSelected = true;
					list.Add( appointment);
					raiseTimeSelectionEvent();
				}
		}

		public void Replace( int oldIndex, ScheduleAppointment newApp)
		{
			((ScheduleAppointment)list[oldIndex]).isSelected = false;
			list[oldIndex]= newApp;
			newApp.isSelected = true;
		}
		/// <summary>
		/// Returns the number of appointments in the collection.
		/// </summary>
		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		///		Gets an object that can be used
		///		to synchronize access to the collection.
		/// </summary>
        /// <value></value>
        /// <returns>An object that can be used to synchronize access to the collection.</returns>
        public object SyncRoot
		{
			get { return list.SyncRoot; }
		}

		/// <summary>
		///		Gets a value indicating
		///		whether access to the collection is synchronized (thread-safe).
		/// </summary>
        /// <value></value>
        /// <returns>true if access to the collection is synchronized (thread-safe); otherwise, false.</returns>
        public bool IsSynchronized
		{
			get { return list.IsSynchronized; }
		}

		/// <summary>
		/// Copies the collection to an array, starting at a particular index.
		/// </summary>
		/// <param name="array">The array to receive the appointments.</param>
		/// <param name="index"></param>
		public void CopyTo( Array array, int index)
		{
			list.CopyTo( array, index);
		}

		/// <summary>
		/// Creates an enumerator for this collection.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		/// <summary>
		/// Returns true if the collection is read only, false otherwise.
		/// </summary>
		public bool IsReadOnly
		{
			get 
			{
				return list.IsReadOnly;
			}
		}
	}
}
