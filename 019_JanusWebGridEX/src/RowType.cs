/*
 * Public row kinds 1 to 7, numbered differently from the internal InternalRowType.
 */
namespace Janus.Web.GridEX
{
	public enum RowType
	{
		Record = 0x00000001,
		GroupHeader = 0x00000002,
		GroupFooter = 0x00000003,
		TotalRow = 0x00000004,
		NewRecord = 0x00000005,
		FilterRow = 0x00000006,
		MiscRecord = 0x00000007
	}
}
