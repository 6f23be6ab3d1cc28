// Enumerations of the schedule's settings and states (AllowAppointmentDrag and BorderFlags combine as flags).
namespace Janus.Windows.Schedule
{
	public enum AlphaMode
	{
		Empty,
		Opaque,
		Transparent,
		UseAlpha,
		Inherit
	}

	public enum BackgroundGradientMode
	{
		Empty,
		Solid,
		Vertical,
		Horizontal,
		Diagonal,
		DiagonalBackwards
	}

	public enum BorderStyle
	{
		None,
		Flat,
		RaisedLight3D,
		Raised,
		SunkenLight3D,
		Sunken
	}

	[System.Flags]
	public enum BorderFlags
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}

	public enum DailyRecurrenceMode
	{
		UseInterval,
		WeekDays,
		WeekendDays,
		// every Interval days, as UseInterval
		EveryDay = UseInterval
	}

	public enum DataMemberMapping
	{
		StartTimeMember,
		EndTimeMember,
		TextMember,
		DescriptionMember,
		OwnerMember,
		Custom
	}

	public enum ConditionOperator
	{
		Equal,
		NotEqual,
		GreaterThan,
		LessThan,
		GreaterThanOrEqualTo,
		LessThanOrEqualTo,
		Between,
		NotBetween,
		Contains,
		NotContains,
		BeginsWith,
		EndsWith,
		IsNull,
		NotIsNull,
		IsEmpty,
		NotIsEmpty,
		In,
		NotIn
	}

	public enum HourEvenOdd
	{
		None,
		Even,
		Odd
	}

	[System.Flags]
	public enum AllowAppointmentDrag
	{
		None = 0,
		Move = 1,
		Resize = 2,
		All = Move | Resize
	}

	public enum HiddenAppointmentMode
	{
		Off,
		Automatic,
		Manual,
		Day
	}

	/// <summary>
	/// The length of the time slots of the day view; each value is the number of slots in an hour.
	/// </summary>
	public enum Interval
	{
		OneMinute = 60,
		TwoMinutes = 30,
		ThreeMinutes = 20,
		FourMinutes = 15,
		FiveMinutes = 12,
		SixMinutes = 10,
		TenMinutes = 6,
		FifteenMinutes = 4,
		TwentyMinutes = 3,
		ThirtyMinutes = 2,
		SixtyMinutes = 1
	}

	public enum AppointmentState
	{
		Normal,
		Focus
	}

	public enum DayViewPrintMode
	{
		PagePerDay,
		PagePerView
	}

	public enum ImageDrawMode
	{
		Centered,
		Stretched,
		Tiled
	}

	public enum ClockStyle
	{
		None,
		Standard,
		Modern,
		Enhanced
	}

	public enum OfficeScrollBarStyle
	{
		Light,
		Dark
	}

	public enum ImageSource
	{
		ImageList,
		ExternalImageList
	}

	public enum HideSelection
	{
		HideSelection,
		HighlightInactive,
		Selection
	}

	public enum OfficeColorScheme
	{
		Default,
		Blue,
		Silver,
		Black,
		Custom
	}

	/// <summary>
	/// How a header or button is drawn.
	/// </summary>
	public enum Appearance
	{
		Flat,
		FlatBorderless,
		Regular,
		PopUp,
		Light3D
	}

	/// <summary>
	/// Whether the user adds appointments by typing in an empty slot.
	/// </summary>
	public enum AddNewMode
	{
		None,
		Automatic
	}

	/// <summary>
	/// What a mouse drag does to an appointment.
	/// </summary>
	internal enum DragType
	{
		Move,
		ResizeLeft,
		ResizeRight
	}

	/// <summary>
	/// Which end of an appointment a resize drag changes.
	/// </summary>
	internal enum AppointmentDragType
	{
		StartTimeChange,
		EndTimeChange
	}

	/// <summary>
	/// The first day of the week of a printed month grid; Default takes it from the culture.
	/// </summary>
	internal enum CalendarDayOfWeek
	{
		Default,
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday
	}
}
