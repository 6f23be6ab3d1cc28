// Written for this build: the base class ScheduleStoredFilter (033) names and no part holds; the filter
// uses none of its members, so it holds none.
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Base class of the objects a Schedule keeps in its collections.
	/// </summary>
	public abstract class ScheduleObject
	{
	}
}
