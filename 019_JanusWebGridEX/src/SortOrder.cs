/*
 * Sort orders Unsorted (1), Ascending (2) and Descending (3), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum SortOrder
	{
		Unsorted = 0x00000001,
		Ascending = 0x00000002,
		Descending = 0x00000003
	}
}
