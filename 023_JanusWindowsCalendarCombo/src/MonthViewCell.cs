using System;
using System.Drawing;

namespace Janus.Windows.CalendarCombo
{
	// A cell of a MonthView: its bounds (GetBounds), its date, and whether the date falls in the view's month (IsInMonth).
	internal class MonthViewCell
	{
		private Rectangle bounds;
		private DateTime date;
		private bool inMonth;

		internal MonthViewCell(Rectangle bounds, DateTime date, bool inMonth)
		{
			this.bounds = bounds;
			this.date = date;
			this.inMonth = inMonth;
		}

		internal Rectangle GetBounds()
		{
			return bounds;
		}

		internal bool IsInMonth()
		{
			return inMonth;
		}

		internal DateTime GetDate()
		{
			return date;
		}
	}
}
