namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Defines an interface that exposes the TimeLineFilterCondition used by an object to filter information.
	/// </summary>
	public interface IFilterCondition
	{
		/// <summary>
		/// Gets the filter condition.
		/// </summary>
		/// <value>The TimeLineFilterCondition used by the current object.</value>
		TimeLineFilterCondition FilterCondition { get;}
	}
}
