using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// A header cell of the schedule (a day, owner, time row or week-range label): its bounds, the
	/// date or range it stands for, its text and where it sits.
	/// </summary>
	internal class StorageInfo
	{
		// bounds of the cell
		internal Rectangle storeBounds;
		// the week a week-range label covers
		internal DateRange headerRange;
		private DateTime date;
		private string text = "";
		private int column;
		private int row;
		private DayOfWeek dayOfWeek;
		private ScheduleFormatStyle style;
		private object owner;
		private int imageIndex = -1;
		private bool hot;
		private object dayColumn;
		private bool workingTime;

		internal StorageInfo(Rectangle bounds, string text)
		{
			this.storeBounds = bounds;
			this.text = text;
		}

		internal StorageInfo(DateTime date, Rectangle bounds)
		{
			this.date = date;
			this.storeBounds = bounds;
		}

		internal StorageInfo(Rectangle bounds, DateTime date)
		{
			this.storeBounds = bounds;
			this.date = date;
		}

		internal StorageInfo(int row, Rectangle bounds)
		{
			this.row = row;
			this.storeBounds = bounds;
		}

		internal DateTime getDate()
		{
			return this.date;
		}

		internal void setDate(DateTime date)
		{
			this.date = date;
		}

		/// <summary>
		/// The column of the cell.
		/// </summary>
		internal int getColumn()
		{
			return this.column;
		}

		internal void setColumn(int column)
		{
			this.column = column;
		}

		/// <summary>
		/// The time row of the cell.
		/// </summary>
		internal void setRow(int row)
		{
			this.row = row;
		}

		// whether a printed time row lies in working hours
		internal void setWorkingTime(bool workingTime)
		{
			this.workingTime = workingTime;
		}

		internal bool getWorkingTime()
		{
			return this.workingTime;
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

		internal string getHeaderBackgroundText()
		{
			return this.text;
		}

		/// <summary>
		/// The owner an owner header stands for.
		/// </summary>
		internal object getOwner()
		{
			return this.owner;
		}

		internal void setOwner(object owner)
		{
			this.owner = owner;
		}

		internal void setImageIndex(int imageIndex)
		{
			this.imageIndex = imageIndex;
		}

		/// <summary>
		/// True while the mouse is over the header.
		/// </summary>
		internal bool getHot()
		{
			return this.hot;
		}

		internal void setHot(bool hot)
		{
			this.hot = hot;
		}

		/// <summary>
		/// The day column a time row belongs to.
		/// </summary>
		internal void setDayColumn(object dayColumn)
		{
			this.dayColumn = dayColumn;
		}
	}

	/// <summary>
	/// The header cells of the schedule in the order they were laid out.
	/// </summary>
	internal class StorageArea : CollectionBase
	{
		internal StorageInfo getItem(int index)
		{
			return (StorageInfo)List[index];
		}

		internal void addItem(StorageInfo header)
		{
			List.Add(header);
		}
	}
}
