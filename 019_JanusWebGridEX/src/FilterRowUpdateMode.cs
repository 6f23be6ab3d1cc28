/*
 * Here Default is 0, unlike most of these enums, so it is the unset value.
 */
namespace Janus.Web.GridEX
{
	public enum FilterRowUpdateMode
	{
		Default = 0x00000000,
		WhenReturnKeyIsPressed = 0x00000001,
		WhenValueChanges = 0x00000002
	}
}
