/*
 * Tracks which of a Schedule's appointments are selected, keeping each appointment's selected flag
 * in step with its place in an internal ArrayList. Add, Remove and Clear change the list and then
 * call OnClear, which notifies the owning schedule. InternalClear and Replace change the list
 * without any notification. Add follows the schedule's MultiSelect setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Janus.Windows.Schedule
{
    public class ScheduleSelectedAppointments : ICollection
    {
        private ArrayList items = null;
        internal Schedule schedule = null;

        internal ScheduleSelectedAppointments(Schedule schedule)
        {
            this.items = new ArrayList();
            this.schedule = schedule;
        }

        public bool Contains(ScheduleAppointment appointment)
        {
            return this.items.Contains(appointment);
        }

        public void Clear()
        {
            // The Count guard means clearing an empty selection raises no notifications.
            if (this.items.Count > 0)
            {
                foreach (ScheduleAppointment appointment in this.items)
                {
                    appointment.selected = false;
                }
                this.items.Clear();
                OnClear();
            }
        }

        /// <summary>
        /// Deselects exactly as Clear does but skips OnClear, so the schedule receives no update
        /// calls.
        /// </summary>
        internal void InternalClear()
        {
            if (this.items.Count > 0)
            {
                foreach (ScheduleAppointment appointment in this.items)
                {
                    appointment.selected = false;
                }
                this.items.Clear();
            }
        }

        private void OnClear()
        {
            // Both calls run on every selection change, the appointment update first. The null
            // collection, null appointment and EditType.None name no particular edit.
            this.schedule.OnAppointmentUpdated((ScheduleAppointmentCollection)null, (ScheduleAppointment)null, EditType.None);
            this.schedule.OnSelectedAppointmentsUpdated();
        }

        public void Remove(ScheduleAppointment appointment)
        {
            if (this.items.Contains(appointment))
            {
                appointment.selected = false;
                this.items.Remove(appointment);
                OnClear();
            }
        }

        public ScheduleAppointment this[int index]
        {
            get
            {
                return (ScheduleAppointment)this.items[index];
            }
        }

        public void Add(ScheduleAppointment appointment)
        {
            if (!this.items.Contains(appointment))
            {
                // An appointment that is already selected, or that is neither in the schedule's
                // Appointments nor recurring, is silently ignored.
                if (this.schedule.Appointments.Contains(appointment) || appointment.IsRecurring)
                {
                    // In single-select mode the earlier selection is dropped first, and that Clear
                    // raises its own notifications. Selecting B while A is selected therefore
                    // notifies the schedule twice: once for the empty selection, then once for B.
                    if ((!schedule.MultiSelect) && (this.Count > 0))
                    {
                        this.Clear();
                    }
                    appointment.selected = true;
                    this.items.Add(appointment);
                    OnClear();
                }
            }
        }

        public void Replace(int oldIndex, ScheduleAppointment newApp)
        {
            // Overwrites the slot in place; an out-of-range index throws from the ArrayList.
            ((ScheduleAppointment)this.items[oldIndex]).selected = false;
            this.items[oldIndex] = newApp;
            newApp.selected = true;
        }

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public Object SyncRoot
        {
            get
            {
                return this.items.SyncRoot;
            }
        }

        public void CopyTo(Array array, int index)
        {
            this.items.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public bool IsReadOnly
        {
            get
            {
                return this.items.IsReadOnly;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return this.items.IsSynchronized;
            }
        }
    }
}
