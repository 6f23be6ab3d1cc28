namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The element names a layout file and a layout string keep the schedule's settings under
	/// (written and read back by Schedule.LayoutsAndDataMembers).
	/// </summary>
	internal static class ScheduleLayoutConstants
	{
		internal const string SCHEDULE_XML_LAYOUT_GROUP = "ScheduleLayout";
		internal const string SCHEDULE_XML_FILE_LAYOUT_INFORMATIONS = "ScheduleLayoutFile";
		internal const string SCHEDULE_XML_LAYOUTS = "Layouts";
	}

	/// <summary>
	/// The texts of the exceptions the layout methods throw.
	/// </summary>
	internal static class TSMessageString
	{
		internal const string IVALID_LAYOUT_DATA = "The layout data is not valid.";
		internal const string TRANSACTION_WAITING = "A data source update is still in progress.";
	}
}
