/*
 * Lists three daily recurrence modes: UseInterval, WeekDays and WeekendDays.
 */
namespace Janus.Windows.TimeLine
{
	public enum DailyRecurrenceMode
	{
		UseInterval,
		WeekDays,
		WeekendDays
	}
}
