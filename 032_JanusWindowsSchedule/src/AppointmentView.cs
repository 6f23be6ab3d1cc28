using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// One time slot (row) of a day column in the day views: its slot index, bounds, start time,
	/// weekday and working-time state.
	/// </summary>
	internal class AppointmentView
	{
		internal Rectangle rect;
		private int viewMinute;
		private DateTime intervalStartTime;
		private DayOfWeek dayOfWeek;
		private bool isWorkingTime;
		private ScheduleDay day;

		internal AppointmentView(int viewMinute, Rectangle rect)
		{
			this.viewMinute = viewMinute;
			this.rect = rect;
		}

		internal int GetViewMinute()
		{
			return this.viewMinute;
		}

		internal void SetViewMinute(int viewMinute)
		{
			this.viewMinute = viewMinute;
		}

		/// <summary>
		/// The number of slots above the first visible one: the slot index of the top slot.
		/// </summary>
		internal int GetOffset()
		{
			return this.viewMinute;
		}

		internal DateTime GetIntervalStartTime()
		{
			return this.intervalStartTime;
		}

		internal void SetIntervalStartTime(DateTime time)
		{
			this.intervalStartTime = time;
		}

		internal DayOfWeek GetDayOfTheWeek()
		{
			return this.dayOfWeek;
		}

		internal void SetDayOfTheWeek(DayOfWeek dayOfWeek)
		{
			this.dayOfWeek = dayOfWeek;
		}

		internal bool GetIsWorkingTime()
		{
			return this.isWorkingTime;
		}

		internal void SetIsWorkingTime(bool isWorkingTime)
		{
			this.isWorkingTime = isWorkingTime;
		}

		internal ScheduleDay GetDay()
		{
			return this.day;
		}

		internal void SetDay(ScheduleDay day)
		{
			this.day = day;
		}
	}

	/// <summary>
	/// The time slots of one day column, kept in slot order.
	/// </summary>
	internal class AppointmentViewCollection : CollectionBase
	{
		internal void AddSubView(AppointmentView slot)
		{
			List.Add(slot);
		}

		/// <summary>
		/// The slots above the visible area are added from the bottom up; once they are all in,
		/// this puts them in slot order so the visible slots follow them.
		/// </summary>
		internal void MinuteRectsApplied()
		{
			InnerList.Reverse();
		}

		/// <summary>
		/// The slot with this slot index, or null.
		/// </summary>
		internal AppointmentView GetRelative(int viewMinute)
		{
			foreach (AppointmentView slot in List)
			{
				if (slot.GetViewMinute() == viewMinute)
					return slot;
			}
			return null;
		}
	}
}
