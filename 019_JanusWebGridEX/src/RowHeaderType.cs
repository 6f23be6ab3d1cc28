/*
 * Internal row header kinds where None is 0, so an unset field reads as None, while the other
 * kinds run 1 to 11.
 */
namespace Janus.Web.GridEX
{
	internal enum RowHeaderType
	{
		None = 0x00000000,
		ColumnHeader = 0x00000001,
		ColumnDefinition = 0x00000002,
		Row = 0x00000003,
		RowWithPreview = 0x00000004,
		RowPreview = 0x00000005,
		ColumnSetHeader = 0x00000006,
		RowParent = 0x00000007,
		TotalRow = 0x00000008,
		NewRecord = 0x00000009,
		FilterRow = 0x0000000A,
		GroupFooter = 0x0000000B
	}
}
