/*
 * A pair of bounds, each of which is either null or a boxed DateTime.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal struct DateRange
	{
		private object start;

		private object end;

		public DateRange(object Start, object End)
		{
			this.start = Start;
			this.end = End;
		}

		public object Start
		{
			get
			{
				return this.start;
			}
			set
			{
				// The setters reject any other type with ArgumentException, but the constructor
				// stores its arguments without this check.
				if (value != null && !(value is DateTime))
				{
					throw new ArgumentException();
				}
				this.start = value;
			}
		}

		public object End
		{
			get
			{
				return this.end;
			}
			set
			{
				if (value != null && !(value is DateTime))
				{
					throw new ArgumentException();
				}
				this.end = value;
			}
		}
	}
}
