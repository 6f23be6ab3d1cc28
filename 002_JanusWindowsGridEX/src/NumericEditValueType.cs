/*
 * Numeric value types whose codes equal the matching System.TypeCode values.
 */
namespace Janus.Windows.GridEX
{
	public enum NumericEditValueType
	{
		Byte = 6,
		Decimal = 15,
		Double = 14,
		Int16 = 7,
		Int32 = 9,
		Int64 = 11,
		SByte = 5,
		Single = 13,
		UInt16 = 8,
		UInt32 = 10,
		UInt64 = 12
	}
}
