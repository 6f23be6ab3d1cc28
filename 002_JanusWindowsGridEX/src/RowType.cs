/*
 * Kinds of grid rows: record, new record, group header, footer, total, filter.
 */
namespace Janus.Windows.GridEX
{
	public enum RowType
	{
		Record,
		NewRecord,
		GroupHeader,
		GroupFooter,
		TotalRow,
		FilterRow
	}
}
