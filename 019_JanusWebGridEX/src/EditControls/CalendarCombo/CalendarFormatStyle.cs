// The format styles of the calendar combo and its drop-down calendar: a grid format style (the callers use its style
// attributes) that knows its owner and which of the defined styles it is, with the markup names of the calendar's
// styles.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	public class CalendarFormatStyle : GridEXFormatStyle
	{
		internal const string HeaderFormatStyleName = "HeaderFormatStyle";
		internal const string DaysFormatStyleName = "DaysFormatStyle";
		internal const string DayHeadersFormatStyleName = "DayHeadersFormatStyle";
		internal const string SelectedFormatStyleName = "SelectedFormatStyle";
		internal const string MonthBackgroundStyleName = "MonthBackgroundStyle";

		private object owner;
		private DefinedCalendarFormatStyle definedStyle;

		public CalendarFormatStyle()
		{
		}

		internal CalendarFormatStyle(object owner)
		{
			this.owner = owner;
		}

		internal CalendarFormatStyle(object owner, DefinedCalendarFormatStyle definedStyle) : this(owner)
		{
			this.definedStyle = definedStyle;
		}

		/// <summary>
		/// A copy of another style.
		/// </summary>
		internal CalendarFormatStyle(Style style) : base(style)
		{
			if (style != null)
			{
				CalendarFormatStyle calendarStyle = style as CalendarFormatStyle;
				if (calendarStyle != null)
				{
					this.owner = calendarStyle.owner;
					this.definedStyle = calendarStyle.definedStyle;
				}
			}
		}

		internal object Owner
		{
			get { return this.owner; }
		}

		internal DefinedCalendarFormatStyle DefinedStyle
		{
			get { return this.definedStyle; }
		}
	}
}
