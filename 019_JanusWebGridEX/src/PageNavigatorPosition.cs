/*
 * Navigator placement, Top (1), Bottom (2) or Both (3).
 */
namespace Janus.Web.GridEX
{
	public enum PageNavigatorPosition
	{
		Top = 0x00000001,
		Bottom = 0x00000002,
		Both = 0x00000003
	}
}
