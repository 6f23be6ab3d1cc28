/*
 * Logical combining operators for the grid: None, And, Or and Xor.
 */
namespace Janus.Windows.GridEX
{
	public enum LogicalOperator
	{
		None,
		And,
		Or,
		Xor
	}
}
