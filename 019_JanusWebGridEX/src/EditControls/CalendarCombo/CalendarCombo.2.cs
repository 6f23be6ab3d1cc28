using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	public enum DateFormat
	{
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
        Separator
    }

    public delegate void DayRenderEventHandler (object sender, DayRenderEventArgs args);
    public delegate void DayPreRenderEventHandler (object sender, DayRenderEventArgs args);

    internal enum DefinedCalendarFormatStyle
    {
        HeaderFormatStyle = 1,
        SelectedFormatStyle,
        ButtonFormatStyle,
        DropDownButtonFormatStyle,
        HotFormatStyle,
    }

    internal interface ICalendarComboOwner
    {
        CalendarCombo CalendarCombo { get; }
    }
}
