/*
 * Grid line choices from Default (1) to Outline (6), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum GridLines
	{
		Default = 0x00000001,
		None = 0x00000002,
		Vertical = 0x00000003,
		Horizontal = 0x00000004,
		Both = 0x00000005,
		Outline = 0x00000006
	}
}
