using System;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Contains parameters of the ValidatingAppointmentText event.
	/// </summary>
	public class ValidatingAppointmentTextEventArgs : EventArgs
	{		
		#region Constructors

        /// <summary>
        /// The proposed text is kept apart from the appointment, so handlers can compare it with
        /// the current text before the edit is applied.
        /// </summary>
        internal ValidatingAppointmentTextEventArgs(ScheduleAppointment app, string newValue)
        {
			this.appointment = app;   
			this.newValue = newValue;        
		}
		
		#endregion Constructors

		#region Public

		/// <summary>
		/// Gets the edited text.
		/// </summary>
		/// <value>String value.</value>
		public string ProposedValue
		{
			get
			{
				return newValue;
			}
		}

		/// <summary>
		/// Gets the edited appointment.
		/// </summary>
		/// <value>ScheduleAppointment object.</value>
		public ScheduleAppointment Appointment
		{
			get
			{
				return appointment;
			}
		}


		/// <summary>
		/// Defaults to false, so the edit is accepted unless a handler cancels it.
		/// </summary>
		bool cancel = false;
		/// <summary>
		/// True if the event must be canceled.
		/// </summary>
		/// <value>Boolean value.</value>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

        #endregion Public

        #region Fields

        private ScheduleAppointment appointment;
        private string newValue = "";         

        #endregion Fields
	}
}
