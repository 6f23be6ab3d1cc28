/*
 * Names of built-in format styles, one per grid element such as rows, headers, group rows, cards,
 * selection, links and the focus cell, with None for none.
 */
namespace Janus.Windows.GridEX
{
	public enum PredefinedStyle
	{
		None,
		RowFormatStyle,
		AlternatingRowFormatStyle,
		NewRowFormatStyle,
		HeaderFormatStyle,
		GroupByBoxFormatStyle,
		GroupByBoxInfoFormatStyle,
		GroupRowFormatStyle,
		GroupTotalRowFormatStyle,
		TotalRowFormatStyle,
		PreviewRowFormatStyle,
		FilterRowFormatStyle,
		CardCaptionFormatStyle,
		CardColumnHeaderFormatStyle,
		SelectedFormatStyle,
		SelectedInactiveFormatStyle,
		LinkFormatStyle,
		RowWithErrorsFormatStyle,
		TableHeaderFormatStyle,
		FocusCellFormatStyle
	}
}
