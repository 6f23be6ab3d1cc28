/*
 * Numeric value types listed out of order, with values 5 to 15 that match System.TypeCode, so
 * Int32 is 9 in both.
 */
namespace Janus.Web.GridEX
{
	public enum NumericEditValueType
	{
		Byte = 0x00000006,
		Decimal = 0x0000000F,
		Double = 0x0000000E,
		Int16 = 0x00000007,
		Int32 = 0x00000009,
		Int64 = 0x0000000B,
		SByte = 0x00000005,
		Single = 0x0000000D,
		UInt16 = 0x00000008,
		UInt32 = 0x0000000A,
		UInt64 = 0x0000000C
	}
}
