namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Defines a set of aggregate functions that can be applied to grouped records.
	/// </summary>
	public enum AggregateFunction
	{
		/// <summary>
		/// No group aggregate function.
		/// </summary>
		None,
		/// <summary>
		/// The count of records aggregate function.
		/// </summary>
		Count,
		/// <summary>
		/// The sum aggregate function.
		/// </summary>
		Sum,
		/// <summary>
		/// The average aggregate function.
		/// </summary>
		Average,
		/// <summary>
		/// The minimum value aggregate function.
		/// </summary>
		Min,
		/// <summary>
		/// The maximum value aggregate function.
		/// </summary>
		Max,	
		/// <summary>
		/// The standard deviation aggregate function.
		/// </summary>
		StdDeviation,
		/// <summary>
		/// Number of different values
		/// </summary>
		ValueCount
	}
}
