namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The layout keys WorkingHoursSchema writes its two parts under and reads them back from.
	/// </summary>
	internal static class ScheduleSerializationStrings
	{
		internal const string WorkingHoursRange = "WorkingHoursRange";
		internal const string Exceptions = "Exceptions";
	}
}
