using System;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	/// <summary>
	/// A day of the drop-down calendar as it is rendered: its date and whether it lies outside the shown month,
	/// is today or is selected.
	/// </summary>
	public class DayInfo
	{
		public DateTime Day;
		public bool IsOutsideMonth;
		public bool IsToday;
		public bool IsSelected;
	}

	/// <summary>
	/// The data of the DayPreRender and DayRender events: the day, and the writer of its cell, to which a
	/// handler can add attributes before the cell opens or content before it closes.
	/// </summary>
	public class DayRenderEventArgs : EventArgs
	{
		private DayInfo day;
		private HtmlTextWriter writer;

		public DayRenderEventArgs(DayInfo day, HtmlTextWriter writer)
		{
			this.day = day;
			this.writer = writer;
		}

		public DayInfo Day
		{
			get { return day; }
		}

		public HtmlTextWriter Writer
		{
			get { return writer; }
		}
	}
}
