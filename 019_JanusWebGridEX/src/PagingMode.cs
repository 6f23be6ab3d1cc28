/*
 * Paging scope choices, AllRows (1) or ParentRecords (2), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum PagingMode
	{
		AllRows = 0x00000001,
		ParentRecords = 0x00000002
	}
}
