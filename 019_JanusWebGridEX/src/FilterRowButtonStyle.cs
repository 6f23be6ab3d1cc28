/*
 * Filter row button choices 1 to 4, with Default distinct from None.
 */
namespace Janus.Web.GridEX
{
	public enum FilterRowButtonStyle
	{
		Default = 0x00000001,
		None = 0x00000002,
		ClearButton = 0x00000003,
		ConditionOperatorDropDown = 0x00000004
	}
}
