namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the comparison operator to use for filtering the field values.
	/// </summary>
	public enum ConditionOperator
	{
		/// <summary>
		/// Field equals value comparison operator.
		/// </summary>
		Equal,
		/// <summary>
		/// Field does not equal value comparison operator.
		/// </summary>
		NotEqual,
		/// <summary>
		/// Field greater than value comparison operator.
		/// </summary>
		GreaterThan,
		/// <summary>
		/// Field less than value comparison operator.
		/// </summary>
		LessThan,
		/// <summary>
		/// Field greater than or equal to value comparison operator.
		/// </summary>
		GreaterThanOrEqualTo,
		/// <summary>
		/// Field less than or equal to value comparison operator.
		/// </summary>
		LessThanOrEqualTo,
		/// <summary>
		/// Field between comparison operator.
		/// </summary>
		Between,
		/// <summary>
		/// Field not between comparison operator.
		/// </summary>
		NotBetween,
		/// <summary>
		/// Field contains comparison operator.
		/// </summary>
		Contains,
		/// <summary>
		/// Field does not contains comparison operator.
		/// </summary>
		NotContains,
		/// <summary>
		/// Field begins with comparison operator.
		/// </summary>
		BeginsWith,
		/// <summary>
		/// Field ends with comparison operator.
		/// </summary>
		EndsWith,
		/// <summary>
		/// Field is null comparison operator.
		/// </summary>
		IsNull,
		/// <summary>
		/// Field is not null comparison operator.
		/// </summary>
		NotIsNull,
		/// <summary>
		/// Field is empty comparison operator.
		/// </summary>
		IsEmpty,
		/// <summary>
		/// Field is not empty comparison operator.
		/// </summary>
		NotIsEmpty,
		/// <summary>
		/// Field is contained in a set of values comparison operator.
		/// </summary>
		In,
		/// <summary>
		/// Field is not contained in a set of values comparison operator.
		/// </summary>
		NotIn
	}
}
