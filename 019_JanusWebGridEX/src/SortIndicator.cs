/*
 * Sort indicator choices, with Automatic (1) before None and the two directions.
 */
namespace Janus.Web.GridEX
{
	public enum SortIndicator
	{
		Automatic = 0x00000001,
		None = 0x00000002,
		Ascending = 0x00000003,
		Descending = 0x00000004
	}
}
