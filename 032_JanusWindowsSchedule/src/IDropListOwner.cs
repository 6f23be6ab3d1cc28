// Interfaces that Schedule implements and its helpers call (Schedule.cs implements both;
// ScheduleFilterCondition holds an IConditionContainer).
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Told when a drop-down list closes, with whether it was cancelled.
	/// </summary>
	internal interface IDropListOwner
	{
		void OnDropListHide(bool cancel);
	}

	/// <summary>
	/// Holds conditions and gives them the Schedule they belong to.
	/// </summary>
	internal interface IConditionContainer
	{
		Schedule Schedule { get; }
	}
}
