/*
 * Holds the control's working-time settings as two collections bound to the same TimeLine: regular
 * hour ranges and date-specific exceptions. GetWorkingHoursRange answers a single lookup. It
 * checks exceptions first and then the regular ranges, expanding any recurrence pattern into
 * occurrences for the tested span. GetWorkingHoursRanges instead gathers every matching exception
 * and range into a new list. Deserialize replaces both collections with new instances, so
 * references taken earlier from WorkingHoursRange or Exceptions no longer belong to the schema.
 */
using Janus.Windows.Common;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the working hour property of the <see cref="TimeLine"/> control.
	/// </summary>
    public class WorkingHoursSchema :  IJanusXmlLayoutsSupport
	{
		private TimeLine timeLine;
		private TimeLineHourRangeCollection workingHoursRange;
		private WorkingHourExceptionCollection workingHoursExceptions;

		internal WorkingHoursSchema(TimeLine timeLine)
		{
			this.timeLine = timeLine;
            this.workingHoursRange = new TimeLineHourRangeCollection(this.timeLine);
            this.workingHoursExceptions = new WorkingHourExceptionCollection(this.timeLine);
		}

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }


        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Missing entries leave the new collections empty, which matches Serialize, since it
            // skips empty collections.
            PropertyValue p = info["WorkingHoursRanges.Xml"];
            this.workingHoursRange = new TimeLineHourRangeCollection(this.timeLine);
            if (p != null)
                p.DeserializeObject(this.workingHoursRange);


            p = info["Exceptions"];
            this.workingHoursExceptions = new WorkingHourExceptionCollection(this.timeLine);
            if (p != null)
                p.DeserializeObject(this.workingHoursExceptions);


        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (workingHoursRange.Count > 0)
                info.AddValue("WorkingHoursRanges.Xml", this.workingHoursRange);
            if (this.workingHoursExceptions.Count > 0)
                info.AddValue("Exceptions", this.workingHoursExceptions);

        }

		/// <summary>
		/// Represents the collection of TimeLineHourRange objects used to format the background of the TimeLine control. 
		/// </summary>
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the collection of TimeLineHourRange objects used to format the background of the TimeLine control.")]
		public TimeLineHourRangeCollection WorkingHoursRange
		{
			get{ return this.workingHoursRange; }
		}

		/// <summary>
		/// Represents the collection of TimeLineExceptionDay objects that will follow a different working time.
		/// </summary>
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the collection of TimeLineExceptionDay objects that will follow a different working time.")]
		public WorkingHourExceptionCollection Exceptions
		{
			get{ return this.workingHoursExceptions; }
		}

        /// <summary>
        /// Appends the hour range of each exception whose dates overlap timeToTest and whose hour
        /// range matches it. Overlap is half-open: an exception ending at 12:00 does not overlap a
        /// test span starting at 12:00, because End &gt; Start fails when the times are equal.
        /// </summary>
        internal void AddToList(DateRange timeToTest, TimeLineHourRangeCollection range)
        {
            //testing exceptions
            foreach (WorkingHourException exc in this.workingHoursExceptions)
            {
                DateRange excRange = exc.DateRange;
                if (excRange.Start < timeToTest.End)
                {
                    if (exc.DateRange.End > timeToTest.Start)
                        if (TimeLineHelper.IsInHourRange(timeToTest, exc.HourRange.DayOfWeek, exc.HourRange))
                            range.Add(exc.HourRange);
                }
            }

        }

        /// <summary>
        /// Gets the working hours range at a specified date.
        /// </summary>
        /// <param name="timeToTest">The time to test.</param>
        internal TimeLineHourRange GetWorkingHoursRange(DateRange timeToTest)
        {
            //testing exceptions
            foreach (WorkingHourException exc in this.workingHoursExceptions)
            {
                DateRange excRange = exc.DateRange;
                // Exceptions are checked before any regular range, so the first overlapping,
                // matching exception in collection order wins.
                if (excRange.Start < timeToTest.End)
                {
                    if (exc.DateRange.End > timeToTest.Start && TimeLineHelper.IsInHourRange(timeToTest, exc.HourRange.DayOfWeek, exc.HourRange))
                        return exc.HourRange;
                }
            }
            //testing day range
            foreach (TimeLineHourRange range in this.WorkingHoursRange)
            {
                // A range with a recurrence pattern is not tested itself. Instead, its occurrences
                // within timeToTest are tested in turn, and the first match is returned.
                if (range.RecurrencePattern != null)
                {
                    TimeLineHourRange[] ranges = range.RecurrencePattern.GetOccurrences(timeToTest);
                    foreach (TimeLineHourRange item in ranges)
                    {
                        if (TimeLineHelper.IsInHourRange(timeToTest, item.DayOfWeek, item))
                            return item;
                    }
                }
                else if (TimeLineHelper.IsInHourRange(timeToTest, range.DayOfWeek, range))
                    return range;
            }
            // Null when neither an exception nor a regular range matches.
            return null;
        }

        internal TimeLineHourRangeCollection GetWorkingHoursRanges(DateRange timeToTest)
        {
            // The result list is created with no TimeLine. Exceptions come first, then regular
            // ranges in collection order.
            TimeLineHourRangeCollection list = new TimeLineHourRangeCollection(null);
            this.AddToList(timeToTest, list);
            foreach (TimeLineHourRange range in this.WorkingHoursRange)
            {
                if (range.RecurrencePattern != null)
                {
                    // Every occurrence the pattern yields for the span is added, without the
                    // IsInHourRange test that plain ranges go through.
                    list.AddRange(range.RecurrencePattern.GetOccurrences(timeToTest));
                    continue;
                }

                //testing day range
                if (TimeLineHelper.IsInHourRange(timeToTest, range.DayOfWeek, range))
                    list.Add(range);
            }
            return list;
        }
        
        /// <summary>
        /// Clears both collections in place, unlike Deserialize, which swaps in new ones.
        /// </summary>
        internal void Reset()
        {
            this.workingHoursExceptions.Clear();
            this.workingHoursRange.Clear();
        }

        /// <summary>
        /// Mirrors Serialize: true when either collection holds at least one entry.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (workingHoursExceptions.Count > 0)
                return true;
            if (this.workingHoursRange.Count > 0)
                return true;
            return false;
        }
    }
}
