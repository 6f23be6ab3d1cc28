namespace Janus.Windows.Schedule
{
	/// <summary>
	/// An object that filters the appointments of a schedule through a ScheduleFilterCondition
	/// (a filter condition itself, or a stored filter).
	/// </summary>
	public interface IFilterCondition
	{
		ScheduleFilterCondition FilterCondition { get; }
	}
}
