/*
 * Comparison operators numbered 1 to 18, including range tests (Between, NotBetween), null and
 * empty checks, and set membership (In, NotIn); zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum ConditionOperator
	{
		Equal = 0x00000001,
		NotEqual = 0x00000002,
		GreaterThan = 0x00000003,
		LessThan = 0x00000004,
		GreaterThanOrEqualTo = 0x00000005,
		LessThanOrEqualTo = 0x00000006,
		Between = 0x00000007,
		NotBetween = 0x00000008,
		Contains = 0x00000009,
		NotContains = 0x0000000A,
		BeginsWith = 0x0000000B,
		EndsWith = 0x0000000C,
		IsNull = 0x0000000D,
		NotIsNull = 0x0000000E,
		IsEmpty = 0x0000000F,
		NotIsEmpty = 0x00000010,
		In = 0x00000011,
		NotIn = 0x00000012
	}
}
