/*
 * Records one occurrence of a recurrence pattern that was changed or deleted, identified by the
 * date it originally fell on, and saves and loads it as a Janus XML layout. The pattern id comes
 * from the linked pattern when one is attached, and otherwise from the id read from the layout.
 * Loading can also rebuild the embedded appointment and mark it as belonging to this exception.
 */
namespace Janus.Windows.Schedule
{
    using Janus.Windows.Common.Layouts;
    using System;

    public class RecurrenceException : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// When false, Deserialize reads only the pattern id, deleted flag and original date, and
        /// leaves the Appointment element untouched.
        /// </summary>
        internal bool deserializeAppointment = true;
        private Guid patternId = Guid.Empty;
        internal RecurrencePattern pattern;
        private ScheduleAppointment appointment;
        private DateTime originalDate = DateTime.MinValue;
        internal bool deleted;

        internal RecurrenceException()
        {
        }

        internal RecurrenceException(ScheduleAppointment appointment, RecurrencePattern pattern, DateTime originalDate)
        {
            this.originalDate = originalDate;
            this.pattern = pattern;
            this.appointment = appointment;
        }

        /// <summary>
        /// The linked pattern's id takes precedence, so the stored field only matters while no
        /// pattern is attached, for example right after Deserialize.
        /// </summary>
        internal Guid PatternId
        {
            get
            {
                if (this.RecurrencePattern != null)
                {
                    return this.RecurrencePattern.PatternId;
                }
                return this.patternId;
            }
            set
            {
                this.patternId = value;
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
				return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Absent properties fall back to Guid.Empty, false and DateTime.MinValue, which are
        /// exactly the values Serialize leaves out, so a save and load round trip restores them.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.patternId = (Guid) JanusLayoutReader.GetPropertyValue(info, @"Pattern", typeof(Guid), Guid.Empty);
            this.deleted = (bool) JanusLayoutReader.GetPropertyValue(info, @"Deleted", typeof(bool), false);
            this.originalDate = (DateTime) JanusLayoutReader.GetPropertyValue(info, @"OriginalDate", typeof(DateTime), DateTime.MinValue);
            if (this.deserializeAppointment)
            {
                PropertyValue reader = info[@"Appointment"];
                if (reader != null)
                {
                    // A new appointment is filled first and only then linked back and flagged as
                    // an Exception; an existing appointment is refilled in place and keeps its
                    // current links and state.
                    if (this.appointment == null)
                    {
                        this.appointment = new ScheduleAppointment();
                        reader.DeserializeObject(this.appointment);
                        this.appointment.SetRecurrenceException(this);
                        this.appointment.recurrenceState = RecurrenceState.Exception;
                    }
                    else
                    {
                        reader.DeserializeObject(this.appointment);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only non-default values: a non-deleted exception with no original date and no
        /// pattern id writes at most its Appointment element.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.deleted)
            {
                info.AddValue(@"Deleted", this.deleted);
            }
            if (this.originalDate != DateTime.MinValue)
            {
                info.AddValue(@"OriginalDate", this.originalDate);
            }
            // Reads PatternId rather than the field, so an attached pattern's id is what gets
            // saved.
            if (!this.PatternId.Equals(Guid.Empty))
            {
                info.AddValue(@"Pattern", this.PatternId);
            }
            if (this.appointment != null)
            {
                info.AddValue(@"Appointment", this.appointment);
            }
        }

        public RecurrencePattern RecurrencePattern
        {
            get
            {
                return this.pattern;
            }
        }

        public ScheduleAppointment Appointment
        {
            get
            {
                return this.appointment;
            }
            set
            {
                this.appointment = value;
            }
        }

        public DateTime OriginalDate
        {
            get
            {
                return this.originalDate;
            }
        }

        public bool Deleted
        {
            get
            {
                return this.deleted;
            }
            set
            {
                // The appointment is notified only on an actual change, so assigning the current
                // value again raises no callback.
                if (this.deleted != value)
                {
                    this.deleted = value;
                    if (this.appointment != null)
                    {
                        this.appointment.OnExceptionDeletedChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the object under the element name RecurrenceExceptionStorage and serializes it
        /// through the Serialize method above.
        /// </summary>
        internal string ToLayoutString()
        {
            return new JanusLayoutWriter(new PropertyValue(@"RecurrenceExceptionStorage", this), true).ToString();
        }
    }
}
