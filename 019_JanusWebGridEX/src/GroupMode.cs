/*
 * Group expansion choices, Default, Expanded or Collapsed, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum GroupMode
	{
		Default = 0x00000001,
		Expanded = 0x00000002,
		Collapsed = 0x00000003
	}
}
