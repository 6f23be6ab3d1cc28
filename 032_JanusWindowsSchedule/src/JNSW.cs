using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// A header cell of the schedule (a day, owner, time row or week-range label): its bounds, the
	/// date or range it stands for, its text and where it sits. Written from its callers.
	/// </summary>
	internal class JNSW
	{
		// bounds of the cell
		internal Rectangle yq;
		// the week a week-range label covers
		internal DateRange yh;
		private DateTime date;
		private string text = "";
		private int column;
		private int row;
		private DayOfWeek dayOfWeek;
		private ScheduleFormatStyle style;

		internal JNSW(Rectangle bounds, string text)
		{
			this.yq = bounds;
			this.text = text;
		}

		internal JNSW(DateTime date, Rectangle bounds)
		{
			this.date = date;
			this.yq = bounds;
		}

		internal JNSW(Rectangle bounds, DateTime date)
		{
			this.yq = bounds;
			this.date = date;
		}

		internal DateTime a()
		{
			return this.date;
		}

		internal void a(DateTime date)
		{
			this.date = date;
		}

		/// <summary>
		/// The column of the cell.
		/// </summary>
		internal int b()
		{
			return this.column;
		}

		internal void b(int column)
		{
			this.column = column;
		}

		/// <summary>
		/// The time row of the cell.
		/// </summary>
		internal void c(int row)
		{
			this.row = row;
		}

		internal DayOfWeek getHeaderBackgroundColumn()
		{
			return this.dayOfWeek;
		}

		internal void setHeaderBackgroundColumn(DayOfWeek dayOfWeek)
		{
			this.dayOfWeek = dayOfWeek;
		}

		internal void setHeaderBackgroundText(string text)
		{
			this.text = text;
		}

		internal void setupDrawing(ScheduleFormatStyle style)
		{
			this.style = style;
		}
	}

	/// <summary>
	/// The header cells of the schedule in the order they were laid out.
	/// </summary>
	internal class JNSV : CollectionBase
	{
		internal JNSW a(int index)
		{
			return (JNSW)List[index];
		}

		internal void a(JNSW header)
		{
			List.Add(header);
		}
	}
}
