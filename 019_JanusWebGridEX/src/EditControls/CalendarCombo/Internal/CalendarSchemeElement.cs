namespace Janus.Web.GridEX.EditControls.CalendarCombo.Internal
{
	/// <summary>
	/// Represents the Calendar component scheme element enum.
	/// </summary>
	internal enum CalendarSchemeElement
	{
		/// <summary>
		/// Determines the Day scheme element.
		/// </summary>
		Day,

		/// <summary>
		/// Determines the DayHeaders scheme element.
		/// </summary>
		DayHeaders,

		/// <summary>
		/// Determines the DayInvalid scheme element.
		/// </summary>
		DayInvalid,
		
		/// <summary>
		/// Determines the DaySelected scheme element.
		/// </summary>
		DaySelected,
		
		/// <summary>
		/// Determines the Header scheme element.
		/// </summary>
		Header,
		
		/// <summary>
		/// Determines the ScrollableMonths scheme element.
		/// </summary>
		ScrollableMonths,
		
		/// <summary>
		/// Determines the ScrollableMonthHot scheme element.
		/// </summary>
		ScrollableMonthHot,
		
		/// <summary>
		/// Determines the ScrollableMonthItem scheme element.
		/// </summary>
		ScrollableMonthItem,
		
		/// <summary>
		/// Determines the DateEditor scheme element.
		/// </summary>
		DateEditor,
		
		/// <summary>
		/// Determines the CalendarMonths scheme element.
		/// </summary>
		CalendarMonths,
		
		/// <summary>
		/// Determines the TodayButton scheme element.
		/// </summary>
		TodayButton,

		/// <summary>
		/// Determines the TodayHotButton scheme element.
		/// </summary>
		TodayHotButton,
		
		/// <summary>
		/// Determines the NoneButton scheme element.
		/// </summary>
		NoneButton,
		
		/// <summary>
		/// Determines the NoneHotButton scheme element.
		/// </summary>
		NoneHotButton,
		
		/// <summary>
		/// Determines the DropDownButton scheme element.
		/// </summary>
		DropDownButton,
		
		/// <summary>
		/// Determines the DropDownHotButton scheme element.
		/// </summary>
		DropDownHotButton,
		
		/// <summary>
		/// Determines the DropDownPressedButton Button scheme element.
		/// </summary>
		DropDownPressedButton,

		/// <summary>
		/// Determines the DayBold scheme element.
		/// </summary>
		DayBold,

		/// <summary>
		/// Determines the scheme element of the calendar's other cells.
		/// </summary>
		Default
	}
}
