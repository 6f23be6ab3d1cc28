using Janus.Web.GridEX.EditControls.Design;

namespace Janus.Web.GridEX.EditControls.CalendarCombo.Design
{
	/// <summary>
	/// Maps the child tags of a <see cref="CalendarCombo"/> to the objects the control takes.
	/// </summary>
	internal class CalendarComboControlBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("ButtonsStyle", typeof(ControlStyle));
			_filteredProperties.Add("DropDownCalendar", typeof(Calendar));
			_filteredProperties.Add("ClientEvents", typeof(CalendarComboClientEvents));
			_filteredProperties.Add("StoredSchemeItem", typeof(StoredSchemeItem));
		}
	}

	/// <summary>
	/// Maps the child tags of a <see cref="Calendar"/>: its format styles and its stored date lists, each
	/// told apart by its NamingProperty.
	/// </summary>
	internal class CalendarBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("FormatStyle", typeof(CalendarFormatStyle));
			_filteredProperties.Add("StoredDates", typeof(StoredDateTimeCollection));
		}
	}

	/// <summary>
	/// Maps the child tags of the combo's <see cref="ControlStyle"/>: its format styles, told apart by their
	/// NamingProperty.
	/// </summary>
	internal class ControlStyleControlBuilder : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("FormatStyle", typeof(CalendarFormatStyle));
		}
	}

	/// <summary>
	/// Maps the dates of a <see cref="StoredDateTimeCollection"/>.
	/// </summary>
	internal class JNSBN : PRIREREL
	{
		protected override void FillFilteredProperties()
		{
			_filteredProperties.Add("StoredDateTime", typeof(StoredDateTime));
		}
	}
}
