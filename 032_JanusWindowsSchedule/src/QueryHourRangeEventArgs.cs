using System;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Contains parameters of the QueryHourRange event.
	/// </summary>
	public class QueryHourRangeEventArgs : EventArgs
	{
		#region Constructors

		/// <summary>
		/// Carries the hour ranges for one date and owner; handlers change HourRanges itself, since
		/// there is no setter to replace the collection.
		/// </summary>
		internal QueryHourRangeEventArgs (ScheduleHourRangeCollection hourRanges, DateTime date, ScheduleAppointmentOwner owner)
		{
			this.hourRanges = hourRanges;
			this.day = date;
			this.owner = owner;
		}

		#endregion Constructors

        #region Public
        /// <summary>
		/// When implementing the event handler for this event, use this property to query the date that the hour ranges are in.
		/// </summary>
		/// <value>DateTime value.</value>
		public System.DateTime Date
		{
			// Date for which the hour ranges are being queried.
			get
			{
				return	day;
			}
		}

		/// <summary>
		/// When implementing the event handler for this event, use this property to query the appointment owner for whom these hour ranges are defined.
		/// </summary>
		/// <value>ScheduleAppointmentOwner object.</value>
		public ScheduleAppointmentOwner Owner
		{
			get
			{
				return owner;
			}
		}

		/// <summary>
		/// When implementing the event handler for this event, use this property to specify the working/non-working hours for this date and appointment owner.
		/// </summary>
		/// <value>ScheduleHourRangeCollection object.</value>
		public ScheduleHourRangeCollection HourRanges
		{
			// A handler fills or edits this collection to mark the working and non-working hours.
			get
			{
				return hourRanges;
			}
		}

        #endregion Public

        #region Fields

        private DateTime day;
        private ScheduleAppointmentOwner owner;
        private ScheduleHourRangeCollection hourRanges; 

        #endregion Fields
	}
}
