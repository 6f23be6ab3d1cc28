/*
 * Filter operators starting at Default (1), so an int cast to ConditionOperator shifts meaning:
 * Equal (2 here) becomes NotEqual there.
 */
namespace Janus.Web.GridEX
{
	public enum FilterConditionOperator
	{
		Default = 0x00000001,
		Equal = 0x00000002,
		NotEqual = 0x00000003,
		GreaterThan = 0x00000004,
		GreaterThanOrEqual = 0x00000005,
		LessThan = 0x00000006,
		LessThanOrEqual = 0x00000007,
		Contains = 0x00000008,
		NotContains = 0x00000009,
		EndsWith = 0x0000000A,
		BeginsWith = 0x0000000B,
		IsEmpty = 0x0000000C,
		NotIsEmpty = 0x0000000D
	}
}
