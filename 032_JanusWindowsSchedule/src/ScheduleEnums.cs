using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	internal enum MenuType
	{
		Month,
		User
	}
	/// <summary>
	/// Implemented by objects that hold format styles; it supplies the alpha and blend settings
	/// used when colors are worked out.
	/// </summary>
	internal interface IFormatStyleOwner
	{
		Schedule Schedule { get;}
		void InvalidateFormatStyleLayout();
        int DefaultAlpha { get; }
        AlphaMode BackColorAlphaMode { get; }
        AlphaMode ForeColorAlphaMode { get; }
		float DefaultBlend { get;  }
		Color BlendColor { get;}
	}
	internal enum PredefinedStyle
	{
		None,
		Hour,
		Appointment,
		AllDay,
		TimeNavigator,
		Header,
		Selected,
		SelectedInactive,
		Trailing,
		WorkHour,
		Day,
		AlternatingDay
	}
	/// <summary>
	/// Defines how header name must be displayed on MonthView
	/// </summary>
	public enum MonthViewHeaderNaming
	{
		/// <summary>
		/// Based on the view mode: Month, Work week, Work 2 weeks or Work month.
		/// </summary>
		Automatic,
		/// <summary>
		/// Display header on the format month start - month end (local date format).
        /// </summary>
        Range,
		/// <summary>
		/// Always display the month start.
		/// </summary>
		MainMonth
	}
	/// <summary>
	/// Defines an ownerDrawn area enum.
	/// </summary>
	[Flags]
	public enum OwnerDrawnArea
	{
		/// <summary>
		/// No area is owner drawn.
		/// </summary>
		None=0,
		/// <summary>
		/// Owner draw of the all day area.
		/// </summary>
		AllDayArea=1 << 0,
		/// <summary>
		/// Owner draw of the appointments.
		/// </summary>
		Appointments=1 << 1,
		/// <summary>
		/// Owner draw of the background.
		/// </summary>
		ControlBackground=1 << 2,
		/// <summary>
		/// Owner draw of the date headers.
		/// </summary>
		DateHeader=1 << 3,
		/// <summary>
		/// Owner draw of the day row.
		/// </summary>
		DayViewRow=1 << 4,
		/// <summary>
		/// Owner draw of the day.
		/// </summary>
		MonthViewDay=1 << 5,
		/// <summary>
		/// Owner draw of the owner header.
		/// </summary>
		OwnerHeader=1 << 6,
		/// <summary>
		/// Owner draw of the list item.
		/// </summary>
		OwnerListItem=1 << 7,
		/// <summary>
		/// Owner draw of the scroll day button.
		/// </summary>
		ScrollDayButton=1 << 8,
		/// <summary>
		/// Owner draw of the time navigator area.
		/// </summary>
		TimeNavigator=1 << 9,
		/// <summary>
		/// Owner draw of the each day.
		/// </summary>
		WeekViewDay=1 << 10,
		/// <summary>
		/// Owner draw of the week header.
		/// </summary>
		WeekHeader=1 << 11,
		/// <summary>
		/// Owner draw of each area.
		/// </summary>
		All=OwnerHeader|OwnerListItem|DateHeader|WeekHeader|WeekViewDay|MonthViewDay|TimeNavigator|Appointments|AllDayArea|DayViewRow|ControlBackground|ScrollDayButton,
	}
	internal delegate void OwnersListChangedCallback(ListChangedEventArgs e);
	/// <summary>
	/// Implemented by calendar parts that need the owning Schedule's date limits and week settings.
	/// </summary>
	internal interface ICalendarOwner
	{
		/// <summary>
		/// Gets Schedule control.
		/// </summary>
		Schedule Schedule { get;}
		/// <summary>
		/// Gets the minimum avaliable date.
		/// </summary>
		DateTime MinDate { get;}
		/// <summary>
		/// Gets the First day of week.
		/// </summary>
		ScheduleDayOfWeek FirstDayOfWeek { get;}
		/// <summary>
		/// Gets the Work week day.
		/// </summary>
		ScheduleDayOfWeek WorkWeek { get;}
		/// <summary>
		/// Invalidates the hours.
		/// </summary>
		void InvalidateHour();
	}

	internal enum FindButtonType
	{
		FindNext,
		FindPrevious
	}
	/// <summary>
	/// Represents the ThemedArea enum.
	/// </summary>
	[Flags]
	public enum ThemedArea
	{
		/// <summary>
		/// Represents none.
		/// </summary>
		None=0,
		/// <summary>
		/// Represents the scroll bars area.
		/// </summary>
		ScrollBars=1<<0,
		/// <summary>
		/// Represents the date and owner headers area.
		/// </summary>
		Headers=1<<1,
		/// <summary>
		/// Represents the time navigator area.
		/// </summary>
		TimeNavigator=1<<2,
		/// <summary>
		/// Represents the all day area.
		/// </summary>
		AllDayArea=1<<3,
		/// <summary>
		/// Represents the grid lines.
		/// </summary>
		GridLine=1<<4,
		/// <summary>
		/// Represents the Schedule control border.
		/// </summary>
		ControlBorder=1<<5,
		/// <summary>
		/// Represents the appointments.
		/// </summary>
		AppointmetsOutLine=1<<6,
		/// <summary>
		/// Represents all.
		/// </summary>
		All=1<<7|ScrollBars|Headers|TimeNavigator|AllDayArea|GridLine|ControlBorder|AppointmetsOutLine,
	}
	/// <summary>
	/// Represents the ScrollBarType enum.
	/// </summary>
	internal enum ScrollBarType
	{
		/// <summary>
		/// Represents the Vertical scroll bar.
		/// </summary>
		Vertical,
		/// <summary>
		/// Represents the Horizontal scroll bar.
		/// </summary>
		Horizontal
	}
	/// <summary>
	/// Represents the LayoutPage enum.
	/// </summary>
	public enum LayoutPages
	{
		/// <summary>
		/// Represents one page layout.
		/// </summary>
		OnePage,
		/// <summary>
		/// Represents two pages layout.
		/// </summary>
		TwoPages,
	}
	internal enum ScrollAreaType
	{
		NotSet,
		Arrow,
		Thumb,
		Page
	}
	/// <summary>
	/// Represents the availables Views.
	/// </summary>
	public enum ScheduleView
	{
		/// <summary>
		/// Represents the DayView.
		/// </summary>
		DayView,
		/// <summary>
		/// Represents the MonthView.
		/// </summary>
		MonthView,		
		/// <summary>
		/// Represents the WeekView.
		/// </summary>
		WeekView,
		/// <summary>
		/// Represents the WorkWeek View.
		/// </summary>
		WorkWeek,
	}
	/// <summary>
	/// Represents the Recurrence State.
	/// </summary>
	public enum RecurrenceState
	{
		/// <summary>
		/// With no comments of its own, the members are named as they stand.
		/// </summary>
		NotRecurring,
		Exception,
		Master,
		Occurrence
	}
	/// <summary>
	/// Represents the recurrence type.
	/// </summary>
	public enum RecurrenceType
	{
		/// <summary>
		/// Represents the recurrence on days.
		/// </summary>
		Daily = 1,
		/// <summary>
		/// Represents the recurrence on weeks.
		/// </summary>
		Weekly = 2,
		/// <summary>
		/// Represents the recurrence on months.
		/// </summary>
		Monthly = 3,
		/// <summary>
		/// Values start at 1, so a zero RecurrenceType matches no member.
		/// </summary>
		MontNth = 4,
		/// <summary>
		/// Represents the recurrence on years.
		/// </summary>
		Yearly = 5,
		YearNth = 6,
	}
	/// <summary>
	/// Represents the RecurrerenceEndMode.
	/// </summary>
	public enum RecurrenceEndMode
	{
		/// <summary>
		/// The recurrence will have an end date.
		/// </summary>
		EndDate,
		/// <summary>
		/// The recurrence will stop after certain occurrences.
		/// </summary>
        Occurrences,
		/// <summary>
		/// The recurrence will has no end date.
		/// </summary>
		NoEndDate
	}
	/// <summary>
	/// Represents the OccurrenceInMonth.
	/// </summary>
	public enum OccurrenceInMonth
	{
		/// <summary>
		/// First is 1, so each value from First to Fourth is its position in the month; Last comes
		/// after them as 5.
		/// </summary>
		First = 1,
		Second,
		Third,
		Fourth,
		Last
	}
	/// <summary>
	/// Specifies flags that indicates what properties must be serialized and used in undo manager.
	/// </summary>
	[Flags]
	internal enum PersistenceMode
	{
		None=0,
		Fields=1,
		FormatConditions=2,
		StoredFilters=4,
		FilterCondition=8,
		InternalImageList=16, 
		AppearanceProperties=32, 
		OtherProperties=64, 		      
		Dates=128,
        /// <summary>
        /// Owners is the highest bit, 256; a new member needs the next power of two and must also
        /// be added to All.
        /// </summary>
        Owners = 256,
		All=Fields|Dates|Owners|FormatConditions|AppearanceProperties|InternalImageList|OtherProperties|FilterCondition|StoredFilters
	}
	/// <summary>
	/// Defines the time hint appearance.
	/// </summary>
	public enum TimeHintOnAppointments
	{
		/// <summary>
		/// Show time hint depending on width and hight of appointment.
		/// </summary>
		Automatic,
		/// <summary>
		/// Do not show time hint.
		/// </summary>
		Never,
		/// <summary>
		/// Always show time hint.
		/// </summary>
		Always
	}
	/// <summary>
	/// Specifies the time format.
	/// </summary>
	public enum TimeFormat
	{
		/// <summary>
		/// The time format are displayed as 09:00 AM format.
		/// </summary>
		TwelveHours,
		/// <summary>
		/// The time format are displayed as 09:00 format.
		/// </summary>
		TwentyFourHours
	}
	/// <summary>
	/// Defines the Schedule appearance.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Appearance customized by the user
		/// </summary>
		Default,
		/// <summary>
		/// Standard appearance.
		/// </summary>
		Standard,
		/// <summary>
		/// Office 2003 appearance.
		/// </summary>
		Office2003,
		/// <summary>
		/// Visual Studio 2005 appearance.
		/// </summary>
		VS2005,
		/// <summary>
		/// Office 2007 appearance.
		/// </summary>
		Office2007,
		/// <summary>
		/// Office 2010 appearance.
		/// </summary>
		Office2010,
		/// <summary>
		/// Visual Studio 2010 appearance.
		/// </summary>
		VS2010
	}
	/// <summary>
	/// Defines the behavior of scroll bar.
	/// </summary>
	public enum VerticalScrollBar
	{
		/// <summary>
		/// The scroll bar will be visible according to the appointments.
		/// </summary>
		Automatic,
		/// <summary>
		/// The scroll bar will be always visible.
		/// </summary>
		Always,
		/// <summary>
		/// The scroll bar will never be visible.
		/// </summary>
		Never
	}
	/// <summary>
	/// Defines the scroll bars visibility.
	/// </summary>
	internal enum ScrollBars
	{
		None,
		Automatic,
		Vertical,
		Horizontal,
		Both
	}
	internal enum ScheduleArea
	{
		Headers,
		TimeNavigator,
		AllDayArea,
		GridLine, 
		ControlBorder,
		AppointmetsBorder
	}
	/// <summary>
	/// Specifies the way to handle colors.
	/// </summary>
	public enum WashMode
	{
		/// <summary>
		/// Specifies that the colors are handled automatically by the system.
		/// </summary>
		System,
		/// <summary>
		/// Specifies that the colors are handled by the Schedule control. The BlendColor property is used to give the color to the Schedule.
		/// </summary>
		UseWashColor
	}
	/// <summary>
	/// Specifies the event argument for the ValidatingAppointmentTextEventHandler delegate.
	/// </summary>	
	public delegate void ValidatingAppointmentTextEventHandler(object sender, ValidatingAppointmentTextEventArgs e);
	/// <summary>
	/// Specifies the event argument for the QueryHourRangeEventHandler delegate.
	/// </summary>	
	public delegate void QueryHourRangeEventHandler(object sender, QueryHourRangeEventArgs e);
	/// <summary>
	/// Specifies the event argument for the RemovingRecurrentAppointmentEventHandler delegate.
	/// </summary>
	public delegate void RemovingRecurrentAppointmentEventHandler(object sender, RemovingRecurrentAppointmentEventArgs e);
	internal delegate void ItemChangedCallback(ItemChangedEventArgs e);
	/// <summary>
	/// Represents the possible states of a TriState enumeration.
	/// </summary>
	public enum TriState
	{
		/// <summary>
		/// None element.
		/// </summary>
		Empty,
		/// <summary>
		/// Represents the False property.
		/// </summary>
		False,
        /// <summary>
        /// Represents the True property.
        /// </summary>
        True
	}
	internal delegate void CancelCallback(bool cancel);
	/// <summary>
	/// Defines how the schedule looks after the first create.
	/// </summary>
	public enum Office2007ColorScheme
	{
		Default,
		Blue,
		Silver,
		Black,
		Custom
	}
	/// <summary>
	/// Defines the days of the week.
	/// </summary>
	[Flags]
	public enum ScheduleDayOfWeek
	{
		None=0,
		/// <summary>
		/// Represents the Sunday day of week.
		/// </summary>
		Sunday=1<<0,
		/// <summary>
		/// Represents the Monday day of week.
		/// </summary>
		Monday=1<<1,
		/// <summary>
		/// Represents the Tuesday day of week.
		/// </summary>
		Tuesday=1<<2,
		/// <summary>
		/// Represents the Wednesday day of week.
		/// </summary>
		Wednesday=Tuesday<<1,
		/// <summary>
		/// Represents the Thursday day of week.
		/// </summary>
		Thursday=Tuesday<<2,
		/// <summary>
		/// Represents the Friday day of week.
		/// </summary>
		Friday=1<<5,
		/// <summary>
		/// Represents the Saturday day of week.
		/// </summary>
		Saturday=1<<6
	}
	/// <summary>
	/// Defines the Logical Operator.
	/// </summary>
	public enum LogicalOperator
	{
		/// <summary>
		/// Corresponds to no operator being applied.
		/// </summary>
		None,
		/// <summary>
		/// Corresponds to And operator.
		/// </summary>
		And,
		/// <summary>
		/// Corresponds to Or operator.
		/// </summary>
		Or,
		/// <summary>
		/// Corresponds to Xor operator.
		/// </summary>
		Xor
	}
}
