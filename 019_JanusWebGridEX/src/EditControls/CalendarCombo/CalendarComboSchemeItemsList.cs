using System;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	/// <summary>
	/// Represents a list used to get or set the appearance information for a <see cref="CalendarCombo"/> controls' items.
	/// </summary>
	public class CalendarComboSchemeItemsList: BaseSchemeItemsList
	{
		//
		// Functions
		//

		// Constructor
		public CalendarComboSchemeItemsList() : base(typeof(CalendarComboSchemeItem).GetEnumValues().Length) {}

		/// <summary>
		/// Gets or sets the string shown in the specified calendar combo item.
		/// </summary>
		/// <remarks>
		/// Setting this property to a <c>null</c> value will restore the item value to its default.
		/// </remarks>
		public string this[CalendarComboSchemeItem itemID]
		{
			// A null entry in itemListStrings means no custom text was set, so the getter falls
			// back to the entry at the same index in defaultStrings; for example, reading
			// SelectButtonText before any set returns "Select" once LoadDefaults has run.
			get
			{
				// Enum.IsDefined rejects integers cast to the enum that match no member, such as
				// (CalendarComboSchemeItem)999, before the value is used as an array index.
				if (! Enum.IsDefined(typeof(CalendarComboSchemeItem), itemID))
				{
					throw new InvalidEnumArgumentException();
				}

				// Both arrays are indexed by the enum's numeric value, so every member's value
				// must lie within the arrays' bounds.
				string s = itemListStrings[(int)itemID];

				if (s == null)
					return defaultStrings[(int)itemID];
				
				return s;
			}
			// Assigning null clears the custom text so later reads return the default again; an
			// empty string is stored as given and is returned instead of the default.
			set
			{
				// The same check as in the getter keeps undefined values from being written into
				// the array.
				if (! Enum.IsDefined(typeof(CalendarComboSchemeItem), itemID))
				{
					throw new InvalidEnumArgumentException();
				}

				itemListStrings[(int)itemID] = value;
			}
		}
		
		//
		// Base Overrides
		//

		protected override void LoadDefaults()
		{
			// The base call runs first, so any entries it fills for these items are overwritten by
			// the strings below.
			base.LoadDefaults();
			
			defaultStrings[(int)CalendarComboSchemeItem.SelectButtonText] = "Select";
			defaultStrings[(int)CalendarComboSchemeItem.WeekCountButtonText] = "Week Count";
			// This item holds one short day name, while the Day1 to Day7 entries below hold the
			// full names in order starting from Sunday.
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFull] = "Sun";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay1] = "Sunday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay2] = "Monday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay3] = "Tuesday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay4] = "Wednesday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay5] = "Thursday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay6] = "Friday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderFullDay7] = "Saturday";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartial] = "S";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay1] = "Su";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay2] = "Mo";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay3] = "Tu";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay4] = "We";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay5] = "Th";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay6] = "Fr";
			defaultStrings[(int)CalendarComboSchemeItem.WeekdayHeaderPartialDay7] = "Sa";
			defaultStrings[(int)CalendarComboSchemeItem.YearLeft] = "Previous Year";
			defaultStrings[(int)CalendarComboSchemeItem.MonthLeft] = "Previous Month";
			// All twelve month names share one entry, and LineSeparator follows each name,
			// including the last one.
			defaultStrings[(int)CalendarComboSchemeItem.MonthNames] = "January" + LineSeparator + "February" + LineSeparator + "March" + LineSeparator + "April" + LineSeparator + "May" + LineSeparator + "June" + LineSeparator + "July" + LineSeparator + "August" + LineSeparator + "September" + LineSeparator + "October" + LineSeparator + "November" + LineSeparator + "December" + LineSeparator;
			defaultStrings[(int)CalendarComboSchemeItem.MonthRight] = "Next Month";
			defaultStrings[(int)CalendarComboSchemeItem.YearRight] = "Next Year";
			defaultStrings[(int)CalendarComboSchemeItem.TodayButtonText] = "Today";
			defaultStrings[(int)CalendarComboSchemeItem.Year] = "Year";
			defaultStrings[(int)CalendarComboSchemeItem.Month] = "Month";
			// Four unit names share this entry, with LineSeparator only between them and none at
			// the end, unlike MonthNames.
			defaultStrings[(int)CalendarComboSchemeItem.Days] = "Days" + LineSeparator + "Weeks" + LineSeparator + "Months" + LineSeparator + "Years";
			defaultStrings[(int)CalendarComboSchemeItem.Weeks] = "Week";
			defaultStrings[(int)CalendarComboSchemeItem.WeeksHeaderFull] = "All";
			defaultStrings[(int)CalendarComboSchemeItem.WeeksHeaderPartial] = "W";

		}
	}
}
