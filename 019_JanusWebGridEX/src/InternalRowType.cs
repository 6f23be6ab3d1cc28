/*
 * Internal row kinds 1 to 12 whose numbers differ from the public RowType, so TotalRow is 5 here
 * but 4 there.
 */
namespace Janus.Web.GridEX
{
	internal enum InternalRowType
	{
		RowColumnHeaders = 0x00000001,
		RowTableHeader = 0x00000002,
		Row = 0x00000003,
		RowWithPreview = 0x00000004,
		TotalRow = 0x00000005,
		RowPreview = 0x00000006,
		RowSpacing = 0x00000007,
		RowGroupHeader = 0x00000008,
		NewRecord = 0x00000009,
		NewRecordSeparator = 0x0000000A,
		FilterRow = 0x0000000B,
		RowGroupFooter = 0x0000000C
	}
}
