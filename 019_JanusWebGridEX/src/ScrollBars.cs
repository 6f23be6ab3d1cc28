/*
 * Scroll bar choices where None is 1 and Both is 4, so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum ScrollBars
	{
		None = 0x00000001,
		Horizontal = 0x00000002,
		Vertical = 0x00000003,
		Both = 0x00000004
	}
}
