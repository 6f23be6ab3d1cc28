namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Defines a set of grouping intervals that can be applied to a <see cref="Group">TimeLine Group</see>.
	/// </summary>
	public enum GroupInterval
	{
		/// <summary>
		/// Use the default grouping interval, defined by the <see cref="IGroup.FormatString"/> property of the Group. 
		/// </summary>
		Default,
		/// <summary>
		/// Group by value as is.
		/// </summary>
		Value,
		/// <summary>
		/// Group by the column text value.
		/// </summary>
		Text,
		/// <summary>
		/// Allows to group a text type column using groups in the sequence A-D, E-H, I-L, etc. 
		/// </summary>
		Alphabetical,
		/// <summary>
		/// Allows to group by the date.
		/// </summary>
		Date,
		/// <summary>
		/// Allows to group a date type column by the month.
		/// </summary>
		Month,
		/// <summary>
		/// Allows to group a date type column by the quarter of the year.
		/// </summary>
		Quarter,
		/// <summary>
		/// Allows to group a date type column by the year.
		/// </summary>
		Year,
		/// <summary>
		/// Allows to group a date type column by hour.
		/// </summary>
		Hour,
		/// <summary>
		/// Allows to group a date type column by minute.
		/// </summary>
		Minute,
		/// <summary>
		/// Allows to group a date type column by second.
		/// </summary>
		Second
	}
}
