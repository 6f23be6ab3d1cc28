/*
 * Formatting strategy choices, default, IFormattable or string format, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum FormatMode
	{
		UseDefault = 0x00000001,
		UseIFormattable = 0x00000002,
		UseStringFormat = 0x00000003
	}
}
