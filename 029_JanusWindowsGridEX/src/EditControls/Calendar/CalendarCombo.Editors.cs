using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	/// <summary>
	/// The members the calendar cell editor (CalendarCellEditor) calls on its combo, under the names it calls.
	/// </summary>
	internal partial class CalendarCombo
	{
		internal object b()
		{
			return this.Value;
		}

		internal void a(object value)
		{
			this.Value = value;
		}

		// The edit style, as the constructor sets it (a(object) above would take it for a value).
		internal new void a(EditStyle editStyle)
		{
			base.a(editStyle);
		}

		internal void b(object value)
		{
			this.SetValue(value);
		}

		internal void a(string todayButtonText)
		{
			this.TodayButtonText = todayButtonText;
		}

		internal void b(string noneButtonText)
		{
			this.NoneButtonText = noneButtonText;
		}

		internal void c(string customFormat)
		{
			this.CustomFormat = customFormat;
		}
	}
}
