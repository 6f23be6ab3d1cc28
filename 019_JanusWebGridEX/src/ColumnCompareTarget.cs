/*
 * Comparison target choices, Value (1) or Text (2), so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum ColumnCompareTarget
	{
		Value = 0x00000001,
		Text = 0x00000002
	}
}
