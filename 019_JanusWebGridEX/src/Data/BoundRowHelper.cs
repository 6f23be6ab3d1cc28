using Janus.Data;

namespace Janus.Web.GridEX.Data
{
	/// <summary>
	/// Answers about the bound rows: the kind of grid row each one makes, its group and its child tables.
	/// </summary>
	internal static class BoundRowHelper
	{
		/// <summary>
		/// The kind of grid row that a bound row makes: a new row, a group footer (the total row of a group),
		/// the table's total row, a group header or a record.
		/// </summary>
		internal static RowType GetRowType(JanusRow row)
		{
			if (row is JanusNewDataRow)
			{
				return RowType.NewRecord;
			}
			if (row is JanusFilterRow)
			{
				return RowType.FilterRow;
			}
			if (row is JanusTotalRow)
			{
				return row.ParentRow is JanusGroupRow ? RowType.GroupFooter : RowType.TotalRow;
			}
			if (row is JanusGroupRow)
			{
				return RowType.GroupHeader;
			}
			return RowType.Record;
		}

		/// <summary>
		/// The grid group of a group row, or null when the row belongs to no group.
		/// </summary>
		internal static GridEXGroup GetGroup(JanusRow row)
		{
			return row == null ? null : row.Group as GridEXGroup;
		}

		/// <summary>
		/// The row of the given child table under a bound row: the row itself when it is that table's row,
		/// else the child table row of that table, or null.
		/// </summary>
		internal static JanusTableRow GetChildTableRow(JanusRow row, GridEXTable table)
		{
			JanusTableRow tableRow = row as JanusTableRow;
			if (tableRow != null && tableRow.Table == table)
			{
				return tableRow;
			}
			foreach (JanusRow child in row.GetChildRows())
			{
				tableRow = child as JanusTableRow;
				if (tableRow != null && tableRow.Table == table)
				{
					return tableRow;
				}
			}
			return null;
		}
	}
}
