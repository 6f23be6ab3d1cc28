/*
 * Holds a start and an end date as objects, and either one may be null.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal struct DateRange
	{
		private object start;
		private object end;

		/// <summary>
		/// The constructor stores its arguments directly, without the DateTime checks that the
		/// setters apply.
		/// </summary>
		public DateRange(object Start, object End)
		{
			start = Start;
			end = End;
		}

		public object Start
		{
			get
			{
				return start;
			}
			set
			{
				// Only null or a DateTime is accepted; any other value throws ArgumentException.
				if (value != null && !(value is DateTime))
					throw new ArgumentException();
				start = value;
			}
		}

		public object End
		{
			get
			{
				return end;
			}
			set
			{
				if (value != null && !(value is DateTime))
					throw new ArgumentException();
				end = value;
			}
		}
	};
}
