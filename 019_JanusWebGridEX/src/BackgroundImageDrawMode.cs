/*
 * Background image draw modes, where Empty (1) and None (2) are separate values.
 */
namespace Janus.Web.GridEX
{
	public enum BackgroundImageDrawMode
	{
		Empty = 0x00000001,
		None = 0x00000002,
		UseBackgroundPosition = 0x00000003,
		UseBackgroundRepeat = 0x00000004
	}
}
