namespace Janus.Windows.GridEX.EditControls.Calendar
{
	/// <summary>
	/// Handles the choice of a date in the calendar combo's drop-down.
	/// </summary>
	internal delegate void CalendarDateEventHandler(object sender, CalendarDateEventArgs e);
}
