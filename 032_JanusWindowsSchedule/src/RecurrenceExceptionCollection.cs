using System;
using System.Collections;
using Janus.Windows.Common.Layouts;
using System.Collections.Generic;


namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents a collection of <see cref="Janus.Windows.Schedule.RecurrenceException"/> objects.
    /// </summary>
    public class RecurrenceExceptionCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return "RecurrenceException";
            }
        }

        /// <summary>
        /// Entries are read in order as RecurrenceException0, RecurrenceException1 and so on until
        /// the first missing index. Existing exceptions that match no entry are removed at the end.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue propertyValue = info["RecurrenceException" + i];
            List<RecurrenceException> recurrenceExceptionsToRemove = new List<RecurrenceException>();
            foreach (RecurrenceException recurrenceException in this.List)
            {
                recurrenceExceptionsToRemove.Add(recurrenceException);
            }

            while (propertyValue != null)
            {
                RecurrenceException exception = new RecurrenceException();
                // deserializeAppointment starts out false for the first read, which only has to fill
                // OriginalDate so an existing exception can be found.
                exception.pattern = this.recurrencePattern;
                exception.deserializeAppointment = false;
                propertyValue.DeserializeObject(exception);
                if (this.recurrencePattern != null)
                {
                    // When the pattern is set and an exception already has this OriginalDate, that
                    // exception is updated in place rather than replaced.
                    RecurrenceException originalException = this[exception.OriginalDate];
                    if (originalException == null)
                    {
                        exception.deserializeAppointment = true;
                        // The entry is read a second time with deserializeAppointment true, so the full state
                        // is loaded before the exception is added.
                        propertyValue.DeserializeObject(exception);
                        List.Add(exception);
                    }
                    else
                    {
                        recurrenceExceptionsToRemove.Remove(originalException);
                        propertyValue.DeserializeObject(originalException);
                    }
                }
                else
                {
                    exception.deserializeAppointment = true;
                    propertyValue.DeserializeObject(exception);
                    List.Add(exception);
                }
                exception.deserializeAppointment = true;
                i++;
                propertyValue = info["RecurrenceException" + i];
            }
            // Removal goes through List, which triggers OnRemoveComplete and drops the cached
            // recurrence.
            foreach (RecurrenceException exceptionToRemove in recurrenceExceptionsToRemove)
            {
                if (this.Contains(exceptionToRemove))
                    this.List.Remove(exceptionToRemove);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (RecurrenceException exception in this)
            {
                // The numbering must stay gap-free, because Deserialize stops at the first missing
                // index.
                info.AddValue("RecurrenceException" + i, exception);
                i++;
            }
        }
        #endregion

        private RecurrencePattern recurrencePattern;

        internal RecurrenceExceptionCollection(RecurrencePattern pattern)
        {
            this.recurrencePattern = pattern;
        }

        /// <summary>
        /// Gets the Schedule containing the exceptions.
        /// </summary>
        public Schedule Schedule
        {
            get
            {
                if (this.recurrencePattern != null)
                    return this.recurrencePattern.Schedule;
                return null;
            }
        }

        /// <summary>
        /// Gets the recurrence pattern that this exceptions belongs to.
        /// </summary>
        public RecurrencePattern RecurrencePattern
        {
            get { return this.recurrencePattern; }
        }

        internal void Add(RecurrenceException exception)
        {
            // Adding marks the appointment as an exception; Appointment must not be null.
            exception.Appointment.recurrenceState = RecurrenceState.Exception;
            this.List.Add(exception);
        }

        internal void Remove(RecurrenceException exception)
        {
            if (this.List.Contains(exception))
                this.List.Remove(exception);
        }

        /// <summary>
        /// Removes the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Remove(ScheduleAppointment exception)
        {
            if (exception.RecurrenceException != null &&
                this.List.Contains(exception.RecurrenceException))
                this.List.Remove(exception.RecurrenceException);
        }

        /// <summary>
        /// Gets an exception by its index.
        /// </summary>
        public RecurrenceException this[int index]
        {
            get { return (RecurrenceException)this.List[index]; }
        }

        /// <summary>
        /// Gets an exception by its original date.
        /// </summary>
        public RecurrenceException this[DateTime date]
        {
            get
            {
                foreach (RecurrenceException exception in this.List)
                {
                    if (date == exception.OriginalDate)
                    {
                        return exception;
                    }
                }
                return null;
            }
        }

        internal RecurrenceExceptionCollection GetExceptions(DateRange range)
        {
            // The collection is built with no pattern, so its Schedule is null and removing from
            // it leaves the cache alone.
            RecurrenceExceptionCollection exceptions = new RecurrenceExceptionCollection(null);
            ScheduleAppointment app;
            foreach (RecurrenceException exception in this.List)
            {
                app = exception.Appointment;
                // The range bounds are inclusive, so an appointment that only touches the range at
                // its start or end counts as overlapping.
                if (app.EndTime >= range.Start && app.StartTime <= range.End) //intersect
                {
                    exceptions.List.Add(exception);
                }
            }
            return exceptions;
        }

        /// <summary>
        /// Clears the contents of the collection.
        /// </summary>
        public new void Clear()
        {
            // Removes items one at a time from the end so that OnRemoveComplete runs for each;
            // CollectionBase.Clear would only raise OnClear.
            for (int i = List.Count - 1; i >= 0; i--)
                RemoveAt(i);
        }

        /// <summary>
        /// Determines whether the collection contains the specified exception.
        /// </summary>
        public bool Contains(RecurrenceException exception)
        {
            return List.Contains(exception);
        }

        /// <summary>
        /// Performs additional custom processes after removing an element from the <see cref="T:System.Collections.CollectionBase"/> instance.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="value"/> can be found.</param>
        /// <param name="value">The value of the element to remove from <paramref name="index"/>.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            RecurrenceException ex = (RecurrenceException)value;
            if (Schedule != null)
                Schedule.RemoveCachedRecurrence(ex.Appointment);
        }
    }
}
