/*
 * Condition joiners None (1), And, Or and Xor, so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum LogicalOperator
	{
		None = 0x00000001,
		And = 0x00000002,
		Or = 0x00000003,
		Xor = 0x00000004
	}
}
