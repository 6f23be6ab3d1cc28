// A start and an end time (DateRangeConverter builds it from Start and End).
using System;
using System.ComponentModel;

namespace Janus.Windows.Schedule
{
	[Serializable]
	[TypeConverter(typeof(Janus.Windows.Schedule.Design.DateRangeConverter))]
	public struct DateRange
	{
		private DateTime start;
		private DateTime end;

		public DateRange(DateTime start, DateTime end)
		{
			this.start = start;
			this.end = end;
		}

		public DateTime Start
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		public DateTime End
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
		}
	}
}
