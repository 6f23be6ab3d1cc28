/*
 * Ties a recurrence pattern to a TimeLineHourRange and expands it into per-day copies of that
 * range for a requested window. GetOccurrences first normalises the window to whole days. It then
 * hands the window to WorkingHourRecurrenceCalculator, together with the owning container's first
 * day of week and work week. The pattern also redraws its owner when changed outside an edit, and
 * can write itself out as layout XML.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
    using System;
	using System.Windows.Forms;

#pragma warning disable

    public class WorkingHourRecurrencePattern : RecurrencePatternBase
    {
        internal TimeLineHourRange hourRange;

        #region Public Properties

		/// <summary>
		/// Gets the hour range.
		/// </summary>
		/// <value>The hour range.</value>
		public TimeLineHourRange HourRange
		{
			get { return this.hourRange; }
		}
        #endregion

        #region Base

        internal override void InvalidateOwner()
        {
            // The redraw is skipped while isEditing is set, so the changes between BeginEdit and
            // EndEdit cause one redraw, when EndEdit calls this after clearing the flag.
            if (!this.isEditing && this.HourRange != null)
            {
                this.HourRange.DoTimeLineInvalidate();
            }
        }
        // To calculate the occurrence 
        /// <summary>
        /// Gets the occurrences.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public TimeLineHourRange[] GetOccurrences(DateRange range)
        {
            // These are fallbacks, used when the hour range has no container.
            DayOfWeek firstDay = DayOfWeek.Sunday;
            DayOfWeek workWeek = DayOfWeek.Monday | DayOfWeek.Tuesday;

            if (this.hourRange != null && this.hourRange._container != null)
            {
                firstDay = this.hourRange._container.FirstDayOfWeek;
                workWeek = this.hourRange._container.WorkWeek;
            }
            // Example: a Start of 5 Jan 10:30 becomes 5 Jan 00:00 and an End of 7 Jan 09:00
            // becomes 8 Jan 00:00, so the calculator walks three whole days; an End already at
            // midnight stays as it is.
            if (range.Start.TimeOfDay != TimeSpan.Zero)
            {
                range.Start = range.Start.Date;
            }
            if (range.End.TimeOfDay != TimeSpan.Zero)
            {
                range.End = range.End.Date.AddDays(1.0);
            }
            WorkingHourRecurrenceCalculator calculator = new WorkingHourRecurrenceCalculator(this, firstDay, workWeek);
            return calculator.GetOccurrences(range);
        }

        /// <summary>
        /// Gets the occurrence.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        public TimeLineHourRange[] GetOccurrence(DateTime date)
        {
            // A one-day window from midnight to the next midnight covers only the given date.
            DateRange range = new DateRange(date.Date, date.Date.AddDays(1));
            return GetOccurrences(range);
        }

        internal string GetLayoutXml()
        {
            PropertyValue p = new PropertyValue("RecurrencePattern", this);
            JanusLayoutWriter w = new JanusLayoutWriter(p, true);
            return w.ToString();
        }
        #endregion

    }
#pragma warning restore
}
