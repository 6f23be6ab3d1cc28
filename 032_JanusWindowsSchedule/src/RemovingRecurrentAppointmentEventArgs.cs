using System;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Contains parameters of the RemovingRecurrentAppointment event.
	/// </summary>
	public class RemovingRecurrentAppointmentEventArgs : EventArgs
	{
        #region Constructors

        /// <summary>
        /// Holds the recurring appointment, not the single occurrence being removed.
        /// </summary>
        internal RemovingRecurrentAppointmentEventArgs(ScheduleAppointment app) 
        {  
            recurrentAppointment = app;
        } 

        #endregion Constructors

        #region Public

		/// <summary>
		/// When implementing this event's handler, use this property to query the recurrent appointment whose instance is being removed.
		/// </summary>
		/// <value>ScheduleAppointment object.</value>
		public ScheduleAppointment RecurrentAppointment
		{
			get
			{
				return recurrentAppointment;
			}
		}

		/// <summary>
		/// Gets and sets whether the Removing event must be canceled.
		/// </summary>
		/// <value>Boolean value.</value>
		public bool Cancel
		{
			// Defaults to false; a handler sets it to keep the occurrence.
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the entire series must be removed.
		/// </summary>
		/// <value>Boolean value.</value>
		public bool DeleteTheSeries
		{
            // Defaults to false, meaning only the occurrence is removed; true removes the whole
            // series.
            get
            {
                return deleteTheSeries;
            }
            set
            {
                deleteTheSeries = value;
            }
        }
         
        #endregion Public   

        #region Fields
        private ScheduleAppointment recurrentAppointment;
        private bool cancel = false;
        private bool deleteTheSeries;
        #endregion Fields
	}
}
