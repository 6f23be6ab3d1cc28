/*
 * Two combo styles, Combo (1) and DropDownList (2), so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum ComboStyle
	{
		Combo = 0x00000001,
		DropDownList = 0x00000002
	}
}
