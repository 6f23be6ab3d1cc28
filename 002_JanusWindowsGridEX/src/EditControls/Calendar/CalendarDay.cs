/*
 * Holds the state of one day cell in a month grid: its date, display text, screen bounds, and the
 * selected, hot, today and trailing flags. Each property only reads or writes its backing field
 * and nothing is derived or checked. Whoever fills the grid must keep these values consistent with
 * each other.
 */
using System;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarDay
	{
		private DateTime date;

		private bool isSelected;

		private bool isHot;

		private Rectangle bounds;

		private string text;

		private bool isToday;

		private bool isTrailing;

		internal CalendarDay()
		{
		}

		internal DateTime Date
		{
			get
			{
				return this.date;
			}
			set
			{
				this.date = value;
			}
		}

		internal bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				this.isSelected = value;
			}
		}

		internal bool IsHot
		{
			get
			{
				return this.isHot;
			}
			set
			{
				this.isHot = value;
			}
		}

		internal Rectangle Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}

		internal string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		internal bool IsToday
		{
			get
			{
				return this.isToday;
			}
			set
			{
				this.isToday = value;
			}
		}

		internal bool IsTrailing
		{
			get
			{
				return this.isTrailing;
			}
			set
			{
				this.isTrailing = value;
			}
		}
	}
}
