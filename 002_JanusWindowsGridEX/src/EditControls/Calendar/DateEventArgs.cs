/*
 * Event data carrying one DateTime, fixed at construction and exposed read-only.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class DateEventArgs : EventArgs
	{
		private DateTime date;

		public DateEventArgs(DateTime date)
		{
			this.date = date;
		}

		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}
	}
}
