namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// The scheme items of a <see cref="ComboBox"/> whose CSS classes were set, as written in the page.
	/// </summary>
	public class ComboBoxStoredSchemeItemsList : StoredSchemeItemsList
	{
	}

	/// <summary>
	/// The scheme items of an <see cref="IntegerUpDown"/> whose CSS classes were set, as written in the page.
	/// </summary>
	public class IntegerUpDownStoredSchemeItemsList : StoredSchemeItemsList
	{
	}
}

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	/// <summary>
	/// The scheme items of a <see cref="CalendarCombo"/> whose CSS classes were set, as written in the page.
	/// </summary>
	public class CalendarComboStoredSchemeItemsList : StoredSchemeItemsList
	{
		public override void Add(int id, string css)
		{
			this.Add(new CalendarComboStoredSchemeItem(id, css));
		}
	}
}
