namespace Janus.Web.Common
{
	/// <summary>
	/// Represents a logical operator.
	/// </summary>
	public enum JanusLogicalOperator
	{
		None,
		And,
		Or,
		Xor
	}
}
