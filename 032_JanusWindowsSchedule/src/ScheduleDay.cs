using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// One day column of the day views, or one day cell of the week and month views: its date, owner,
	/// bounds, header, time slots, hour ranges and overflow state.
	/// </summary>
	internal class ScheduleDay
	{
		// bounds of the column or cell
		public Rectangle Bounds = Rectangle.Empty;
		private DateTime date;
		private ScheduleAppointmentOwner owner;
		private string text = string.Empty;
		private ScheduleHourRangeCollection hourRanges;
		private AppointmentViewCollection slots = new AppointmentViewCollection();

		internal ScheduleDay(DateTime date)
		{
			this.date = date;
		}

		internal ScheduleDay(DateTime date, ScheduleAppointmentOwner owner)
		{
			this.date = date;
			this.owner = owner;
		}

		internal ScheduleDay(DateTime date, Rectangle bounds)
		{
			this.date = date;
			this.Bounds = bounds;
		}

		internal ScheduleDay(DateTime date, Rectangle bounds, string text)
		{
			this.date = date;
			this.Bounds = bounds;
			this.text = text;
		}

		public DateTime Date
		{
			get { return this.date; }
			set { this.date = value; }
		}

		public ScheduleAppointmentOwner Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		// the date header drawn above the cell (Office 2007 month view), or null
		internal StorageInfo Header;
		// the buttons that scroll to appointments hidden above or below the visible part
		internal StorageInfo DatesHeaderScrollUp;
		internal StorageInfo DatesHeaderScrollDown;
		// appointments are hidden above (ProceedExceededCell) or below (ProceedExceededCellDown)
		internal bool ProceedExceededCell;
		internal bool ProceedExceededCellDown;
		// the cell holds more appointments than it can show
		internal bool HasHiddenAppointments;
		// false for the cells of days outside the month being shown
		internal bool InRange = true;
		// the 1-based column of the cell within its row (the page column when printing)
		internal int Column;
		// the position of the day in the collection
		internal int Index;
		// the week row of a month cell
		internal int WeekIndex;
		internal bool NeedsVerticalScroll;
		// the number of side-by-side appointment columns laid out in the day
		internal int ColumnCount;
		// the style a cell is drawn with on top of the month-day style, or null
		internal ScheduleFormatStyle FormatStyle;
		// the printed time rows of a day column
		internal StorageArea Rows = new StorageArea();

		/// <summary>
		/// The time slots of a day column.
		/// </summary>
		internal AppointmentViewCollection Slots
		{
			get { return this.slots; }
		}

		/// <summary>
		/// The display and working hours of the day; an owner's hours in owner view.
		/// </summary>
		internal ScheduleHourRangeCollection HourRanges
		{
			get { return this.hourRanges; }
		}

		internal void SetHourRanges(ScheduleHourRangeCollection hourRanges)
		{
			this.hourRanges = hourRanges;
		}
	}

	/// <summary>
	/// The day columns of the schedule, in display order.
	/// </summary>
	internal class ScheduleDayCollection : CollectionBase
	{
		public ScheduleDay this[int index]
		{
			get { return (ScheduleDay)List[index]; }
		}

		public int Add(ScheduleDay day)
		{
			day.Index = List.Count;
			return List.Add(day);
		}

		public ScheduleDay this[DateTime date]
		{
			get { return this.GetDay(date); }
		}

		internal ScheduleDay GetDay(int index)
		{
			return (ScheduleDay)List[index];
		}

		/// <summary>
		/// The first day with this date, or null.
		/// </summary>
		internal ScheduleDay GetDay(DateTime date)
		{
			foreach (ScheduleDay day in List)
			{
				if (day.Date == date)
					return day;
			}
			return null;
		}

		/// <summary>
		/// The day with this date and owner, or null; a null owner matches the first day of the date.
		/// </summary>
		internal ScheduleDay GetDay(DateTime date, ScheduleAppointmentOwner owner)
		{
			foreach (ScheduleDay day in List)
			{
				if (day.Date == date && (owner == null || day.Owner == owner))
					return day;
			}
			return null;
		}
	}
}
