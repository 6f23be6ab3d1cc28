/*
 * Orders schedule appointments for sorting. Earlier start comes first, then longer duration, then
 * text, then the owning series' index. Recurrence exceptions are placed ahead of appointments that
 * are otherwise tied.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Janus.Windows.Schedule
{
    class ScheduleAppointmentComparer : IComparer
    {
        internal ScheduleAppointmentComparer()
        {
        }
        #region IComparer Members
        public int Compare(object x, object y)
        {
            // A null on either side counts as equal rather than throwing, and so does comparing an
            // instance with itself.
            if (x == null || y == null)
            {
                return 0;
            }
            if (x == y)
            {
                return 0;
            }

            ScheduleAppointment a1 = (ScheduleAppointment)x;
            ScheduleAppointment a2 = (ScheduleAppointment)y;

            int result = 0;
            result = a1.StartTime.CompareTo(a2.StartTime);
            if (result == 0)
            {
                // The result is negated so that, for equal starts, a 2-hour appointment sorts
                // before a 30-minute one.
                result = -(a1.Duration.CompareTo(a2.Duration));
                if (result == 0)
                {
                    result = a1.StartTime.CompareTo(a2.StartTime);
                }
                if (result == 0)
                {
                    result = a1.Text.CompareTo(a2.Text);
                }
                if (result == 0)
                {
                    // Occurrences compare by their master appointment's Index, so items from one
                    // recurring series tie here and fall through to the exception check.
                    int id1 = a1.Index;
                    int id2 = a2.Index;
                    if (a1.MasterAppointment != null)
                        id1 = a1.MasterAppointment.Index;
                    if (a2.MasterAppointment != null)
                        id2 = a2.MasterAppointment.Index;

                    result = id1.CompareTo(id2);
                }
                if (result == 0)
                {
                    // An exception sorts before a non-exception (-1 or 1), and two exceptions
                    // compare by OriginalDate.
                    if (a1.RecurrenceException != null)
                    {
                        if (a2.RecurrenceException != null)
                        {
                            result = a1.RecurrenceException.OriginalDate.CompareTo(a2.RecurrenceException.OriginalDate);        
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                        if (a2.RecurrenceException != null)
                        {
                            return 1;
                        }
                }
            }
            return result;
        }
        #endregion
    }
}
