using System;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;

using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.Schedule
{
	public class WorkingHourRecurrencePattern : RecurrencePatternBase
	{
		#region Variables
		internal ScheduleHourRange hourRange;
		#endregion

		#region " Public Methods & Properties "

		public WorkingHourRecurrencePattern()
		{
		}

		/// <summary>
		/// A missing "RecurrencePattern" entry is not an error; the pattern keeps all its defaults.
		/// </summary>
		public static WorkingHourRecurrencePattern FromXMLString(string xml)
		{
			WorkingHourRecurrencePattern res = new WorkingHourRecurrencePattern();
			JanusLayoutReader reader = JanusLayoutReader.FromString(xml);

			PropertyValue retVal = reader["RecurrencePattern"];

			if (retVal != null)
			{
				retVal.DeserializeObject(res);
			}

			return res;
		}


		#endregion	

		public ScheduleHourRange HourRange
		{
			get
			{
				return this.hourRange;
			}
		}

		internal override void InvalidateOwner()
		{
			// Skipped while editing and when the pattern is not attached to an hour range.
			if(!bDefining && HourRange!=null)
				HourRange.InvalidateOwner();
		}

		
		/// <summary>
		/// Gets all the occurrences of this schedule hour range in the specified range.
		/// </summary>
		public ScheduleHourRange[] GetOccurrences(DateRange range)
		{
			// Fallbacks used when there is no hour range or calendar component: weeks start on
			// Sunday and Monday to Friday are working days.
			ScheduleDayOfWeek firstDayOfWeek=ScheduleDayOfWeek.Sunday;
			ScheduleDayOfWeek workingDays=
				ScheduleDayOfWeek.Monday | 
				ScheduleDayOfWeek.Tuesday |
				ScheduleDayOfWeek.Wednesday |
				ScheduleDayOfWeek.Thursday |
				ScheduleDayOfWeek.Friday;

			if(this.hourRange != null && this.hourRange.Owner != null)			
			{
				firstDayOfWeek = this.hourRange.Owner.FirstDayOfWeek;
				workingDays = this.hourRange.Owner.WorkWeek;
			}


			// A start with a time part is widened back to that day's midnight.
			if(range.Start.TimeOfDay != System.TimeSpan.Zero)
				range.Start = range.Start.Date;

			// An end with a time part is widened to the following midnight, so the partial last
			// day is included whole.
			if(range.End.TimeOfDay!=System.TimeSpan.Zero)
				range.End = range.End.Date.AddDays(1);

			
			WorkingHourRecurrenceEvaluator r = new WorkingHourRecurrenceEvaluator(this,firstDayOfWeek,workingDays);

			return r.GetHourRanges(range);
		}

		
		/// <summary>
		/// Gets all the occurrences of this schedule hour range for the provided date.
		/// </summary>
		public ScheduleHourRange[] GetOccurrence(System.DateTime date)
		{
			DateRange range = new DateRange(date.Date,date.Date.AddDays(1));

			return GetOccurrences(range);
		}

		/// <summary>
		/// Produces the same "RecurrencePattern" wrapper that FromXMLString reads back.
		/// </summary>
		public string ToString()
		{
			PropertyValue pv = new PropertyValue("RecurrencePattern",this);
			JanusLayoutWriter w = new JanusLayoutWriter(pv,true);
			return w.ToString();
		}
	}
}
