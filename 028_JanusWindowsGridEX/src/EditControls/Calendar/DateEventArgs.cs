/*
 * Carries a single DateTime, fixed at construction and read-only, as an event payload.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class DateEventArgs : System.EventArgs
	{
		private System.DateTime date;

		public DateEventArgs(System.DateTime date)
		{
			this.date = date;
		}

		public System.DateTime Date
		{
			get
			{
				return date;
			}
		}
	}
}
