/*
 * Numeric format masks where General is 0, so it is the unset default.
 */
namespace Janus.Web.GridEX
{
	public enum NumericEditFormatMask
	{
		General = 0x00000000,
		Currency = 0x00000001,
		Number = 0x00000002,
		Percent = 0x00000003
	}
}
