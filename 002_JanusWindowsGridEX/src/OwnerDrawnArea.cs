/*
 * Grid areas that can be owner drawn, such as cells, headers, group rows and the background.
 */
namespace Janus.Windows.GridEX
{
	public enum OwnerDrawnArea
	{
		Cell,
		NewRowCell,
		CardCell,
		NewCardCell,
		GroupTotalCell,
		TotalRowCell,
		PreviewRow,
		GroupByBoxBackground,
		GroupByBoxInfoText,
		ColumnHeader,
		CardCaption,
		CardColumnHeader,
		RowHeader,
		GroupRow,
		ControlBackground
	}
}
