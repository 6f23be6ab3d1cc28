/*
 * Grid line drawing styles valued 1 to 3, so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum GridLineStyle
	{
		Default = 0x00000001,
		SmallDots = 0x00000002,
		Solid = 0x00000003
	}
}
