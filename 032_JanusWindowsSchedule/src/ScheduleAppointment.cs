using System;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents an appointment shown by a <see cref="Schedule"/>.
	/// </summary>
	public class ScheduleAppointment
	{
		internal DateTime startTime;
		internal DateTime endTime;
		internal object dbItem;
		internal int dataRowIndex = -1;
		internal RecurrenceState recurrenceState;
		internal int privateIndex = -1;
		internal int publicIndex = -1;
		internal int apz;
	}
}
