/*
 * Models one displayed month as a fixed grid of 6 rows by 7 columns of day cells, plus seven
 * header cells, all created once and reused. FindDay maps a date inside the month's range to a
 * cell by counting days from firstDate. HitTest maps a point to a cell from the first and last
 * cells' bounds and the cell size. Both rely on range, firstDate, the cell bounds and cellSize
 * being set before they are called.
 */
using Janus.Windows.GridEX.Internal;
using System;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarMonth
	{
		private DateRange range;

		private DateTime firstDate;

		private int index;

		private int month;

		private int year;

		private JNSBB layout;

		private CalendarDay[] dayHeaders;

		private CalendarDay[,] days;

		private Size monthSize;

		private Size cellSize;

		internal CalendarMonth()
		{
			// Every slot is filled here, so GetDay and GetDayHeader return a cell for any index in
			// range and throw for indices outside it.
			this.dayHeaders = new CalendarDay[7];
			this.days = new CalendarDay[6, 7];
			for (int i = 0; i < 7; i++)
			{
				this.dayHeaders[i] = new CalendarDay();
				for (int j = 0; j < 6; j++)
				{
					this.days[j, i] = new CalendarDay();
				}
			}
			this.layout.c = true;
			this.layout.d = true;
		}

		internal int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		internal int Month
		{
			get
			{
				return this.month;
			}
			set
			{
				this.month = value;
			}
		}

		internal int Year
		{
			get
			{
				return this.year;
			}
			set
			{
				this.year = value;
			}
		}

		internal string Title
		{
			get
			{
				DateTime date = new DateTime(this.year, this.month, 1);
				return date.ToString(global::b.a("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ"), JNSBA.a());
			}
		}

		internal JNSBB Layout
		{
			get
			{
				return this.layout;
			}
		}

		internal Rectangle Bounds
		{
			get
			{
				return this.layout.ait;
			}
			set
			{
				this.layout.ait = value;
			}
		}

		internal CalendarDay GetDayHeader(int pos)
		{
			return this.dayHeaders[pos];
		}

		internal CalendarDay GetDay(int r, int c)
		{
			return this.days[r, c];
		}

		internal Size MonthSize
		{
			get
			{
				return this.monthSize;
			}
			set
			{
				this.monthSize = value;
			}
		}

		internal bool Contains(object o)
		{
			if (o == null)
			{
				return false;
			}
			if (JNSBA.a(o, this.range.Start) >= 0 && JNSBA.a(o, this.range.End) <= 0)
			{
				return true;
			}
			return false;
		}

		internal DateRange Range
		{
			get
			{
				return this.range;
			}
		}

		internal CalendarDay FindDay(object o)
		{
			if (!(o is DateTime) || JNSBA.a(o, this.range.Start) < 0 || JNSBA.a(o, this.range.End) > 0)
			{
				return null;
			}
			DateTime dateTime = (DateTime)o;
			int day;
			if (dateTime.Month == this.firstDate.Month)
			{
				// Within firstDate's month the offset is a plain day-number difference; for
				// example, firstDate on the 3rd and a date on the 10th gives 7.
				day = dateTime.Day - this.firstDate.Day;
			}
			else
			{
				// Across a month boundary the difference in whole days is used instead, so
				// trailing days before or after the month still line up.
				day = dateTime.Date.Subtract(this.firstDate.Date).Days;
			}
			// The offset fills the grid row by row: 7 gives row 1, column 0, and 15 gives row 2,
			// column 1.
			int num = day / 7;
			int num2 = day % 7;
			return this.days[num, num2];
		}

		internal CalendarDay HitTest(int x, int y)
		{
			CalendarDay firstDay = this.days[0, 0];
			CalendarDay lastDay = this.days[5, 6];
			if (y < firstDay.Bounds.Top || y >= lastDay.Bounds.Bottom)
			{
				return null;
			}
			if (x < firstDay.Bounds.Left || x >= lastDay.Bounds.Right)
			{
				return null;
			}
			x -= firstDay.Bounds.Left;
			y -= firstDay.Bounds.Top;
			// For example, with cells 20 pixels high, a point 45 pixels below the first cell's top
			// falls in row 2.
			int num = y / this.cellSize.Height;
			int num2 = x / this.cellSize.Width;
			return this.days[num, num2];
		}
	}
}
