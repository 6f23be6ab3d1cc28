using System;

namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Specifies the color scheme used when the VisualStyle of the control is Office2007.
	/// </summary>
	public enum Office2007ColorScheme
	{
		/// <summary>The scheme of the system.</summary>
		Default = 0,
		/// <summary>Blue.</summary>
		Blue = 1,
		/// <summary>Silver.</summary>
		Silver = 2,
		/// <summary>Black.</summary>
		Black = 3,
		/// <summary>Derived from Office2007CustomColor.</summary>
		Custom = 4
	}

	/// <summary>
	/// Specifies the portion of the date that is being edited.
	/// </summary>
	public enum DatePortion
	{
		/// <summary>No portion.</summary>
		None,
		/// <summary>The year.</summary>
		Year,
		/// <summary>The month.</summary>
		Month,
		/// <summary>The day.</summary>
		Day,
		/// <summary>The hour.</summary>
		Hour,
		/// <summary>The minute.</summary>
		Minute,
		/// <summary>The second.</summary>
		Second,
		/// <summary>The AM/PM designator.</summary>
		AMPM
	}

	// The kind of a date segment in the masked edit, from its format characters.
	internal enum PortionType
	{
		Month,
		MonthAbbreviation,
		MonthName,
		Day,
		Year,
		DayName,
		Hour12,
		Hour24,
		Minute,
		Second,
		Designator,
		Literal,
		DateSeparator,
		TimeSeparator
	}
}
