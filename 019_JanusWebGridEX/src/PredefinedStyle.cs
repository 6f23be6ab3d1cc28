/*
 * Predefined style slots whose values run 1 to 0x0E, then 0x11, 0x13 and 0x15 to 0x1A, so the
 * numbers are not contiguous and make gaps if used as array indexes.
 */
namespace Janus.Web.GridEX
{
	public enum PredefinedStyle
	{
		None = 0x00000001,
		RowFormatStyle = 0x00000002,
		AlternatingRowFormatStyle = 0x00000003,
		NewRowFormatStyle = 0x00000004,
		HeaderFormatStyle = 0x00000005,
		GroupByBoxFormatStyle = 0x00000006,
		GroupByBoxInfoFormatStyle = 0x00000007,
		GroupRowFormatStyle = 0x00000008,
		GroupIndentFormatStyle = 0x00000009,
		GroupRowIndentJunctionFormatStyle = 0x0000000A,
		GroupTotalRowFormatStyle = 0x0000000B,
		TotalRowFormatStyle = 0x0000000C,
		PreviewRowFormatStyle = 0x0000000D,
		FilterRowFormatStyle = 0x0000000E,
		/// <summary>
		/// 0x0F and 0x10 are skipped, as are 0x12 and 0x14 below.
		/// </summary>
		SelectedFormatStyle = 0x00000011,
		LinkFormatStyle = 0x00000013,
		TableHeaderFormatStyle = 0x00000015,
		PageNavigatorFormatStyle = 0x00000016,
		EditorsFormatStyle = 0x00000017,
		FocusCellFormatStyle = 0x00000018,
		RowHotFormatStyle = 0x00000019,
		RowPressedFormatStyle = 0x0000001A
	}
}
