using Janus.Windows.Common.Layouts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents an abstraction of the working hours used by the Schedule control.
    /// </summary>
    public class WorkingHoursSchema : IJanusXmlLayoutsSupport
    {
        private ICalendarOwner schedule;
        private ScheduleHourRangeCollection workingHoursRange;
        private WorkingHourExceptionCollection exceptions;

        #region IJanusXmlLayoutsSupport Members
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
        /// Deserializes a layout information.
        /// </summary>
        /// <param name="info">The layout to load information from.</param>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            PropertyValue wh = info[ScheduleSerializationStrings.WorkingHoursRange];
            this.workingHoursRange = new ScheduleHourRangeCollection(schedule);
            if (wh != null)
                wh.DeserializeObject(this.workingHoursRange);
            PropertyValue ex = info[ScheduleSerializationStrings.Exceptions];
            this.exceptions = new WorkingHourExceptionCollection(schedule);
            if (ex != null)
                ex.DeserializeObject(this.exceptions);
        }
        /// <summary>
        /// Saves information to a layout.
        /// </summary>
        /// <param name="info">The layout to save information to.</param>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.workingHoursRange.Count > 0)
                info.AddValue(ScheduleSerializationStrings.WorkingHoursRange, this.workingHoursRange);
            if (this.exceptions.Count > 0)
                info.AddValue(ScheduleSerializationStrings.Exceptions, this.exceptions);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingHoursSchema"/> class.
        /// </summary>
        /// <param name="owner">The owner element.</param>
        internal WorkingHoursSchema(ICalendarOwner owner)
        {
            this.schedule = owner;
            this.workingHoursRange = new ScheduleHourRangeCollection(this.schedule);
            this.exceptions = new WorkingHourExceptionCollection(this.schedule);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingHoursSchema"/> class.
        /// </summary>
        /// <param name="owner">The owner Schedule element.</param>
        /// <param name="hourRangeCollection">The ScheduleHourRangeCollection which will serve as a data store for this store.</param>
        internal WorkingHoursSchema(ICalendarOwner owner, ScheduleHourRangeCollection hourRangeCollection)
        {
            this.schedule = owner;
            this.workingHoursRange = hourRangeCollection;
            this.exceptions = new WorkingHourExceptionCollection(this.schedule);
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the Schedule object this instance belongs to.
        /// </summary>
        public Schedule Schedule
        {
            get
            { return (schedule != null) ? schedule.Schedule : null; }
        }
        /// <summary>
        /// A collection containing ScheduleHourRage items used to customize the background of the Schedule control or to specify the non-working hours.
        /// </summary>
        [Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
        Description("Represents the collection of ScheduleHourRange objects used to format the background of the Schedule control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScheduleHourRangeCollection WorkingHoursRange
        {
            get { return workingHoursRange; }
        }

        /// <summary>
        /// A collection containing ScheduleExceptionDay used to customize the background of the Schedule control or to specify the non-working hours.
        /// </summary>
        [Editor(typeof(CollectionEditor), typeof(UITypeEditor)), 
        Description("Represents the collection of ScheduleExceptionDay objects that will follow a different working time."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WorkingHourExceptionCollection Exceptions
        {
            get { return this.exceptions; }
        }
        #endregion
        /// <summary>
        /// Adds the hour ranges of the exceptions that fall in the interval requested
        /// </summary>
        /// <param name="period">The interval to check.</param>
        /// <param name="coll">The collection the hour ranges are added to.</param>
        internal void AddExceptionOccurences(DateRange period, ScheduleHourRangeCollection coll)
        {
            foreach (WorkingHourException ex in this.exceptions)
            {
                DateRange er = ex.DateRange;
                if (er.Start < period.End)
                    if (ex.DateRange.End > period.Start && ScheduleUtility.IsInHourRange(period, ex.HourRange.DayOfWeek, ex.HourRange))
                        coll.Add(ex.HourRange);
            }
        }
        internal ScheduleHourRange HourRangeFromDateRange(DateRange period)
        {
            foreach (WorkingHourException ex in this.exceptions)
            {
                DateRange er = ex.DateRange;
                if (er.Start < period.End)
                    if (ex.DateRange.End > period.Start && ScheduleUtility.IsInHourRange(period, ex.HourRange.DayOfWeek, ex.HourRange))
                        return ex.HourRange;
            }
            ScheduleHourRange[] occurences;
            foreach (ScheduleHourRange whex in workingHoursRange)
            {
                if (whex.RecurrencePattern != null)
                {
                    occurences = whex.RecurrencePattern.GetOccurrences(period);
                    if (occurences.Length <= 0)
                        continue;
                    return occurences[0];
                }
                else if (ScheduleUtility.IsInHourRange(period, whex.DayOfWeek, whex))
                    return whex;
            }
            return null;
        }
        internal ScheduleHourRangeCollection GetOptimized(DateRange period)
        {
            ScheduleHourRangeCollection rc = new ScheduleHourRangeCollection(null);
            AddExceptionOccurences(period, rc);
            foreach (ScheduleHourRange whex in workingHoursRange)
            {
                if (whex.RecurrencePattern != null)
                    rc.AddRange(whex.RecurrencePattern.GetOccurrences(period));
                else if (ScheduleUtility.IsInHourRange(period, whex.DayOfWeek, whex))
                    rc.Add(whex);
            }
            return rc;
        }
        /// <summary>
        /// Gets a ScheduleHourRageCollection that covers a specified period
        /// </summary>
        /// <param name="period">The period to create the optimized HourRangeCollection for</param>
        /// <param name="specialHours">Additional working hours that are included before the ones of this instance</param>
        /// <returns>a ScheduleHourRageCollection that covers the specified period</returns>
        internal ScheduleHourRangeCollection GetOptimized(DateRange period, WorkingHoursSchema specialHours)
        {
            ScheduleHourRangeCollection rc = new ScheduleHourRangeCollection(null);
            specialHours.AddExceptionOccurences(period, rc);
            AddExceptionOccurences(period, rc);
            foreach (ScheduleHourRange whex in specialHours.WorkingHoursRange)
            {
                if (whex.RecurrencePattern != null)
                    rc.AddRange(whex.RecurrencePattern.GetOccurrences(period));
                else if (ScheduleUtility.IsInHourRange(period, whex.DayOfWeek, whex))
                    rc.Add(whex);
            }
            foreach (ScheduleHourRange whex in workingHoursRange)
            {
                
                if (whex.RecurrencePattern != null)
                    rc.AddRange(whex.RecurrencePattern.GetOccurrences(period));
                else if (ScheduleUtility.IsInHourRange(period, whex.DayOfWeek, whex))
                    rc.Add(whex);
            }
            return rc;
        }
        internal void Clear()
        {
            this.exceptions.Clear();
            this.WorkingHoursRange.Clear();
        }

        /// <summary>
        /// Returns true if this instance contains user-defined configurations.
        /// </summary>
        internal bool HasContent()
        {
            if (this.exceptions.Count > 0)
                return true;
            if (this.workingHoursRange.Count > 0)
                return true;
            return false;
        }
    }
}
