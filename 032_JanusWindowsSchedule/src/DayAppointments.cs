/*
 * Holds the appointments that fall on one calendar date, optionally narrowed to a single owner, as
 * a list fetched from the parent collection. The constructor stores the date and owner and then
 * fills the list through Refresh. Changing Owner later does not refetch anything; the new owner
 * only takes effect on the next Refresh call.
 */
namespace Janus.Windows.Schedule
{
    using System;
    using System.Collections;

    internal class DayAppointments
    {
        private ScheduleAppointmentOwner owner;
        private ScheduleAppointmentCollection parentCollection;
        public DateTime Date;
        private ArrayList appointments = new ArrayList();

        internal DayAppointments(ScheduleAppointmentCollection parentCollection, DateTime date, bool AllDay, ScheduleAppointmentOwner user)
        {
            this.parentCollection = parentCollection;
            this.Date = date;
            this.owner = user;
            this.Refresh();
        }

        public ScheduleAppointmentOwner Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        public ArrayList Appointments
        {
            get
            {
                return this.appointments;
            }
        }

        /// <summary>
        /// Replaces the list object rather than updating it, so a reference taken earlier from
        /// Appointments keeps the old contents. With no owner it takes every appointment of the
        /// date; otherwise it filters by the owner's Value.
        /// </summary>
        internal void Refresh()
        {
            if (this.owner == null)
            {
                this.appointments = this.parentCollection.GetAppointmentsForDay(this.Date);
            }
            else
            {
                this.appointments = this.parentCollection.GetAppointmentsPerDay(this.Date, this.owner.Value);
            }
        }
    }
}
