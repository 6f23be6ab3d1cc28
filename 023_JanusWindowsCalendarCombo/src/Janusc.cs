using System;
using System.Drawing;

namespace Janus.Windows.CalendarCombo
{
	// A cell of a MonthView: its bounds (g), its date, and whether the date falls in the view's month (d).
	internal class Janusc
	{
		private Rectangle bounds;
		private DateTime date;
		private bool inMonth;

		internal Janusc(Rectangle bounds, DateTime date, bool inMonth)
		{
			this.bounds = bounds;
			this.date = date;
			this.inMonth = inMonth;
		}

		internal Rectangle g()
		{
			return bounds;
		}

		internal bool d()
		{
			return inMonth;
		}

		internal DateTime GetDate()
		{
			return date;
		}
	}
}
