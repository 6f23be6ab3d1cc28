/*
 * Filter editor kinds 1 to 5, including SameAsEditType, so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum FilterEditType
	{
		NoEdit = 0x00000001,
		TextBox = 0x00000002,
		SameAsEditType = 0x00000003,
		Combo = 0x00000004,
		DropDownList = 0x00000005
	}
}
