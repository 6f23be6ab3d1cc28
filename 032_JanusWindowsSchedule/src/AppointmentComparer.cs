/*
 * Orders ScheduleAppointment objects for sorting through the non-generic IComparer. Keys are tried
 * in turn until one differs: start date, start time of day, duration with the longest first, text,
 * then index. An appointment with a MasterAppointment uses that master's index. The last key is
 * the recurring info's OriginalDate.
 */
using System.Collections;

namespace Janus.Windows.Schedule
{
    internal class AppointmentComparer : IComparer
    {
        internal AppointmentComparer()
        {
        }
        #region IComparer Members

        /// <summary>
        /// Null arguments or the same reference compare as equal; any other object must be a
        /// ScheduleAppointment or the cast throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || y == null)
                return 0;
            if (x == y)
                return 0;

            ScheduleAppointment foo = (ScheduleAppointment)x;
            ScheduleAppointment bar = (ScheduleAppointment)y;

            int cmp;
            System.DateTime day, day2;
            System.TimeSpan minutes, minutes2;
            string text, text2;
            int index, index2;
            System.DateTime od, od2;

            day = foo.StartTime.Date;
            day2 = bar.StartTime.Date;
            cmp = day.CompareTo(day2);
            
            if (cmp == 0)
            {
                minutes = foo.StartTime.TimeOfDay;
                minutes2 = bar.StartTime.TimeOfDay;
                cmp = minutes.CompareTo(minutes2);
            }
            if (cmp == 0)
            {
                minutes = foo.Duration;
                minutes2 = bar.Duration;
                // Negated so longer appointments sort first: durations of 2h and 1h give -(1) =
                // -1, so the 2h one comes earlier.
                cmp = -minutes.CompareTo(minutes2);
            }
            if (cmp == 0)
            {
                text = foo.Text;
                text2 = bar.Text;
                cmp = text.CompareTo(text2);
            }
            if (cmp == 0)
            {
                index = foo.Index;
                index2 = bar.Index;
                // Appointments sharing a master get the same index here and fall through to the
                // OriginalDate comparison.
                if (foo.MasterAppointment != null)
                    index = foo.MasterAppointment.Index;
                if (bar.MasterAppointment != null)
                    index2 = bar.MasterAppointment.Index;

                cmp = index.CompareTo(index2);
            }
            // If only one has recurring info, it sorts first; if neither does, the result stays 0.
            if (cmp == 0)
            {
                if (foo.GetRecurringInfo() != null)
                {
                    if (bar.GetRecurringInfo() != null)
                    {
                        od = foo.GetRecurringInfo().OriginalDate;
                        od2 = bar.GetRecurringInfo().OriginalDate;
                        cmp = od.CompareTo(od2);
                    }
                    else return -1;
                }
                else if (bar.GetRecurringInfo() != null)
                    return 1;
            }

            return cmp;
        }

        #endregion
    }
}
