/*
 * Internal tags, 1 to 10, for grid parts such as headers, rows, the group-by box, the pager, and
 * the filter and total rows.
 */
namespace Janus.Web.GridEX
{
	internal enum InternalGridEXObjectType
	{
		ColumnHeaders = 0x00000001,
		TableHeader = 0x00000002,
		RootTable = 0x00000003,
		TableRows = 0x00000004,
		GroupByBox = 0x00000005,
		PagerNavigator = 0x00000006,
		NewRecord = 0x00000007,
		RowSeparator = 0x00000008,
		FilterRow = 0x00000009,
		TotalRow = 0x0000000A
	}
}
