/*
 * Models one displayed month as a 6-by-7 grid of CalendarDay cells plus seven header cells, all
 * created once in the constructor and then reused. FindDay maps a date to its cell by counting
 * days from firstDate. HitTest maps a point to a cell by dividing its offset from the top-left
 * cell by cellSize. IsInRange and FindDay both check the date against range.Start and range.End.
 */
using System;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarMonth
	{
		private DateRange range;
		private DateTime firstDate;
		private int day;
		private int month;
		private int year;
		private Internal.JNSBC info;
		private CalendarDay[] headers;
		private CalendarDay[,] dates;
		private System.Drawing.Size size;
		private System.Drawing.Size cellSize;

		internal CalendarMonth()
		{
			headers = new CalendarDay[7];
			// dates is indexed [row, column]: six week rows by seven weekday columns.
			dates = new CalendarDay[6, 7];

			for (int d = 0; d < 7; d++)
			{
				headers[d] = new CalendarDay();
				for (int e = 0; e < 6; e++)
					dates[e, d] = new CalendarDay();
			}

			info.c = true;
			info.d = true;
		}

		internal int Day
		{
			get
			{
				return day;
			}
			set
			{
				day = value;
			}
		}

		internal int Month
		{
			get
			{
				return month;
			}
			set
			{
				month = value;
			}
		}

		internal int Year
		{
			get
			{
				return year;
			}
			set
			{
				year = value;
			}
		}

		internal string Title
		{
			get
			{
				System.DateTime d = new System.DateTime(year, month, 1);
				return d.ToString(b.a(""), Internal.JNSBB.a());
			}
		}

		internal Internal.JNSBC Info
		{
			get
			{
				return info;
			}
		}

		internal Rectangle Bounds
		{
			get
			{
				return info.adz;
			}
			set
			{
				info.adz = value;
			}
		}


		internal CalendarDay GetHeader(int d)
		{
			return headers[d];
		}


		internal CalendarDay GetDay(int d, int e)
		{
			return dates[d, e];
		}


		internal Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}


		internal bool IsInRange(object d)
		{
			if (d == null)
				return false;
			// A null date gives false. The tests here are strict, whereas FindDay also accepts
			// dates equal to Start or End.
			if (Internal.JNSBB.a(d, range.Start) > 0 &&
				Internal.JNSBB.a(d, range.End) < 0)
				return true;
			return false;
		}


		internal DateRange Range
		{
			get
			{
				return range;
			}
		}


		internal CalendarDay FindDay(object d)
		{
			if (d is DateTime &&
				(Internal.JNSBB.a(d, range.Start) >= 0 &&
				Internal.JNSBB.a(d, range.End) <= 0))
			{
				int e;
				System.DateTime h = (DateTime) d;
				// Within firstDate's month the index is the difference in day numbers. Otherwise
				// it is the whole days between the two midnights, so the time of day cannot shift
				// the cell. For example, firstDate Jan 29 and date Feb 3 give index 5, which is
				// row 0, column 5.
				if (h.Month == firstDate.Month)
					e = h.Day - firstDate.Day;
				else
				{
					System.DateTime i = h.Date;
					System.DateTime j = firstDate.Date;
					e = i.Subtract(j).Days;
				}
				int f = e / 7;
				int g = e % 7;
				return dates[f, g];
			}
			return null;
		}


		internal CalendarDay HitTest(int d, int e) {
			CalendarDay f = dates[0, 0];
			CalendarDay g = dates[5, 6];
			// Points outside the span from the top-left cell to the bottom-right cell return null.
			if (e < f.Bounds.Top ||
				e > g.Bounds.Bottom)
				return null;

			if (d < f.Bounds.Left ||
				d > g.Bounds.Right)
				return null;

			d -= f.Bounds.Left;
			e -= f.Bounds.Top;
			// For example, with cells 20 high and 30 wide, an offset of (65, 45) gives row 2,
			// column 2.
			int h = e / cellSize.Height;
			int i = d / cellSize.Width;

			return dates[h, i];
		}
	}
}
