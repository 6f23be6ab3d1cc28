/*
 * Declares the shared types of the calendar combo edit control: enums for date format, weekday
 * abbreviation, edit mode, first day of week, scheme items, client events and format styles, plus
 * two render delegates and an owner interface. Several enums number their members explicitly, so
 * the numbers are fixed and don't depend on member order.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	public enum DateFormat
	{
		/// <summary>
		/// Numbering starts at 1, so default(DateFormat), which is 0, names none of the three
		/// members.
		/// </summary>
		Long = 1,
		Short = 2,
		Custom = 3,
	}

	public enum DayOfWeekAbbreviation
	{
		UseFirstLetter = 1,
		UseAbbreviatedName = 2,
	}

    public enum EditType
    {
        NoEdit = 1,
        Masked = 2,
        Free = 3,
    }

    /// <summary>
    /// Sunday through Saturday carry 0 to 6, the same numbers as System.DayOfWeek; Default is 7,
    /// outside that range.
    /// </summary>
    public enum CalendarDayOfWeek : int
    {
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Default = 7
    }

    public enum CalendarComboSchemeItem
    {
        /// <summary>
        /// Only Day has an explicit value and the rest count up from it, so DayBold is 1 and
        /// WeeksHeaderPartial is 51; inserting or reordering a member shifts every later value.
        /// </summary>
        Day = 0,
        DayBold,
        DayHeaders,
        DayInvalid,
        DaySelected,
        DaysArea,
        Header,
        ScrollableMonths,
        ScrollableMonthHot,
        ScrollableMonthItem,
        DateEditor,
        CalendarMonths,
        Today,
        TodayButton,
        TodayHotButton,
        NoneButton,
        NoneHotButton,
        DropDownButton,
        DropDownHotButton,
        DropDownPressedButton,
        WeekNumbers,
        Separator,
        SelectButtonText,
        WeekCountButtonText,
        WeekdayHeaderFull,
        WeekdayHeaderFullDay1,
        WeekdayHeaderFullDay2,
        WeekdayHeaderFullDay3,
        WeekdayHeaderFullDay4,
        WeekdayHeaderFullDay5,
        WeekdayHeaderFullDay6,
        WeekdayHeaderFullDay7,
        WeekdayHeaderPartial,
        WeekdayHeaderPartialDay1,
        WeekdayHeaderPartialDay2,
        WeekdayHeaderPartialDay3,
        WeekdayHeaderPartialDay4,
        WeekdayHeaderPartialDay5,
        WeekdayHeaderPartialDay6,
        WeekdayHeaderPartialDay7,
        YearLeft,
        MonthLeft,
        MonthNames,
        MonthRight,
        YearRight,
        TodayButtonText,
        Year,
        Month,
        Days,
        Weeks,
        WeeksHeaderFull,
        WeeksHeaderPartial
    }

    /// <summary>
    /// The client events of the CalendarCombo, named as the client script knows them.
    /// </summary>
    internal enum CalendarComboClientEventsNames
    {
        Load,
        DatesChanged,
        NoneButtonClick,
        TodayClick,
        ValueChanged
    }

    /// <summary>
    /// Both delegates take DayRenderEventArgs, so one handler method can be attached to either.
    /// </summary>
    public delegate void DayRenderEventHandler (object sender, DayRenderEventArgs args);
    public delegate void DayPreRenderEventHandler (object sender, DayRenderEventArgs args);

    internal enum DefinedCalendarFormatStyle
    {
        /// <summary>
        /// HeaderFormatStyle is 1 and the rest follow in order, ending with HotFormatStyle at 5.
        /// </summary>
        HeaderFormatStyle = 1,
        SelectedFormatStyle,
        ButtonFormatStyle,
        DropDownButtonFormatStyle,
        HotFormatStyle,
    }

    /// <summary>
    /// Lets a type expose a CalendarCombo through a read-only property.
    /// </summary>
    internal interface ICalendarComboOwner
    {
        CalendarCombo CalendarCombo { get; }
    }
}
