using System;
using System.Collections;

namespace Janus.Windows.Schedule {
	/// <summary>
	/// Unsorted list of appointments; the lookups scan in insertion order, so each costs time in
	/// proportion to Count.
	/// </summary>
	internal class DayAppointmentsCollection : ICollection {
		#region Private variables

		private ArrayList appointments;

		#endregion
		#region Constructors

		internal DayAppointmentsCollection() {
			appointments=new ArrayList();
		}

		#endregion
		#region Properties

		public int Count {
			get {
				return (appointments.Count);
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Remove all appointments from the appointment list
		/// </summary>
		public void Clear() {
			appointments.Clear();
		}

		/// <summary>
		/// Adds an appointment to the list of Appointments
		/// </summary>
		/// <param name="app">The Appointment that you wish to add</param>
		public void Add(DayAppointments app) {
			// No check for duplicates, so the same appointment can be added more than once.
			appointments.Add(app);
		}

		/// <summary>
		/// removes an appointment from the Appointment list.
		/// </summary>
		/// <param name="app">The Appointment to remove from the collection</param>
		public void Remove(DayAppointments app) {
			// Removes only the first matching entry; an appointment that is not in the list is
			// ignored without error.
			appointments.Remove(app);
		}

		#endregion
		#region Element access

		/// <summary>
		/// Search for appointments by start date.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public DayAppointments this[DateTime st] {
			get {
				// Returns the first appointment whose start equals st exactly, ticks included;
				// null when none match.
				foreach(DayAppointments appointment in appointments) {
					if(appointment.Date==st)
						return appointment;
				}
				return null;
			}
		}
		/// <summary>
		/// search for the appointments by date and owner.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public DayAppointments this[DateTime st, ScheduleAppointmentOwner so] {
			get {
				foreach(DayAppointments appointment in appointments) {
					// The == test catches the same reference, and Equals catches an equal owner
					// that is a different object. A null Owner gets past == only when so is also
					// null; otherwise Equals throws.
					if(appointment.Date==st && (appointment.Owner==so || appointment.Owner.Equals(so))) {
						return appointment;
					}
				}
				return null;
			}
		}

		#endregion
		#region ICollection Members

		public void CopyTo(Array array, int index) {
			appointments.CopyTo(array, index);
		}

		public bool IsSynchronized {
			get {
				return appointments.IsSynchronized;
			}
		}

		public object SyncRoot {
			get {
				return appointments.SyncRoot;
			}
		}

		#endregion
		#region IEnumerable Members
		public IEnumerator GetEnumerator() {
			return appointments.GetEnumerator();
		}
		#endregion

	}
}
