/*
 * Editor kinds numbered 1 to 9, from NoEdit through the calendar, combo and multi-column variants
 * to CheckBox.
 */
namespace Janus.Web.GridEX
{
	public enum EditType
	{
		NoEdit = 0x00000001,
		TextBox = 0x00000002,
		CalendarDropDown = 0x00000003,
		CalendarCombo = 0x00000004,
		Combo = 0x00000005,
		DropDownList = 0x00000006,
		MultiColumnCombo = 0x00000007,
		MultiColumnDropDown = 0x00000008,
		CheckBox = 0x00000009
	}
}
