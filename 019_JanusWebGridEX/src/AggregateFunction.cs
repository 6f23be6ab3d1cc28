/*
 * Aggregate function choices numbered 1 to 8, so an unset AggregateFunction field (0) matches no
 * member.
 */
namespace Janus.Web.GridEX
{
	public enum AggregateFunction
	{
		None = 0x00000001,
		Count = 0x00000002,
		Sum = 0x00000003,
		Average = 0x00000004,
		Min = 0x00000005,
		Max = 0x00000006,
		StdDeviation = 0x00000007,
		ValueCount = 0x00000008
	}
}
