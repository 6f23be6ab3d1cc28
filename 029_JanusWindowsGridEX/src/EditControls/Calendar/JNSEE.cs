/*
 * Holds a start and an end value as objects; each must be null or a DateTime when it is set
 * through its property.
 */
using System;
using System.Security.Permissions;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal struct JNSEE
	{
		private object start;
		private object end;
		
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public JNSEE(object Start, object End)
		{
			// Unlike the property setters, the constructor stores Start and End without checking
			// their type.
			this.start = Start;
			this.end = End;
		}
		#endregion

		public object Start
		{
			get
			{
				return this.start;
			}
			set
			{
				// Anything other than null or a DateTime, such as a string date, throws
				// ArgumentException.
				if (value != null && !(value is DateTime))
					throw new ArgumentException();
					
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
					throw new ArgumentException();
					
				this.end = value;
			}
		}
	}
}
