using System;
using System.ComponentModel;

using Janus.Windows.TimeLine.Design;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a time interval with start and end times.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(Janus.Windows.TimeLine.Design.DateRangeConverter))]
	public struct DateRange
	{
        private DateTime dateTimeStart;
        private DateTime dateTimeEnd;

		#region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="DateRange"/> structure.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
		public DateRange(
			DateTime start, DateTime end)
		{
			this.dateTimeStart = start;
			this.dateTimeEnd = end;
		}

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
		public DateTime Start
		{
			get
			{
				return this.dateTimeStart;
			}
			set
			{
				this.dateTimeStart = value;
			}
		}

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
		public DateTime End
		{
			get
			{
				return this.dateTimeEnd;
			}
			set
			{
				this.dateTimeEnd = value;
			}
		}

		#endregion

		#region Private

        internal bool IsEmpty
        {
            get
            {
                if (this.Start == DateTime.MinValue)
                {
                    return true;
                }

                if (this.End == DateTime.MinValue)
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this.Start = DateTime.MinValue;
                    this.End = DateTime.MinValue;
                }
            }
        }

		#endregion
	}
}
