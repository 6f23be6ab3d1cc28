using System.Collections;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		// Answers that the table works out once per rendering and keeps (null until worked out).
		private bool? hasRenderedRows;
		private bool? matchingCaptionCells;
		private bool? matchingStrictCells;
		private bool? hasTemplateColumns;
		private bool? hasPreviewRowTemplate;

		// The columns that use each format condition key (GridEXTable.Methods.cs).
		private Hashtable formatsByKey;

		// The custom groups, stored filters, groups, group header totals and other child objects that the
		// table's markup gives (GridEXTable.ParsedObjects.cs), kept until the table resolves them.
		private ArrayList db;
		private ArrayList dc;
		private ArrayList dd;
		private ArrayList de;
		private ArrayList df;

		/// <summary>
		/// The template of the preview row.
		/// </summary>
		private System.Web.UI.ITemplate _previewRowTemplate;

		/// <summary>
		/// Whether the user can add rows to the table (its setting, else its parent's, else the grid's).
		/// </summary>
		internal bool CanAddRows()
		{
			return this.AllowAddNewValue();
		}

		/// <summary>
		/// Whether the user can edit the table's rows.
		/// </summary>
		internal bool CanEditRows()
		{
			return this.allowEditValue();
		}

		/// <summary>
		/// Whether the user can delete the table's rows.
		/// </summary>
		internal bool CanDeleteRows()
		{
			return this.allowDeleteValue();
		}

		/// <summary>
		/// The key that names the table in the grid's client names and in its table lookup.
		/// </summary>
		internal string GetClientKey()
		{
			return this.Key;
		}
		/// <summary>
		/// Expands the table's rows that the client posted as expanded (their row ids, separated by '|').
		/// </summary>
		internal void ExpandPostedRows(string expandedRows)
		{
			foreach (string id in expandedRows.Split('|'))
			{
				GridEXRow row = this.GridEX.RowMap.GetRow(id);
				if (row != null && row.Table == this)
					row.Expanded = true;
			}
		}

		/// <summary>
		/// Writes the captions of the table's visible columns as the header of a clipboard text, laid out as its
		/// rows' lines are (GridEXRow.AppendClipString): one line in column order, or one line per column-set row
		/// with a slot for each column of each visible set. Tells whether it wrote anything.
		/// </summary>
		internal bool AppendClipHeader(System.Text.StringBuilder sb, char d1, char d2)
		{
			int start = sb.Length;
			if (this.CellLayoutMode == CellLayoutMode.UseColumns)
			{
				GridEXColumn[] sortedColumns = new GridEXColumn[this.Columns.Count];
				foreach (GridEXColumn column in this.Columns)
					sortedColumns[column.Position] = column;
				bool first = true;
				foreach (GridEXColumn column in sortedColumns)
				{
					if (!column.Visible)
						continue;
					if (!first)
						sb.Append(d1);
					first = false;
					AppendClipCaption(sb, column);
				}
				return sb.Length > start;
			}
			GridEXColumnSet[] sortedSets = new GridEXColumnSet[this.ColumnSets.Count];
			foreach (GridEXColumnSet set in this.ColumnSets)
				sortedSets[set.Position] = set;
			for (int row = 0; row < this.ColumnSetRowCount; row++)
			{
				if (row > 0)
					sb.Append(d2);
				bool first = true;
				foreach (GridEXColumnSet set in sortedSets)
				{
					if (!set.Visible)
						continue;
					for (int slot = 0; slot < set.ColumnCount; slot++)
					{
						if (!first)
							sb.Append(d1);
						first = false;
						GridEXColumn column = set[row, slot];
						if (column != null && column.Visible && column.ColumnSetRow == row && column.ColumnSetColumn == slot)
							AppendClipCaption(sb, column);
					}
				}
			}
			return sb.Length > start;
		}

		private static void AppendClipCaption(System.Text.StringBuilder sb, GridEXColumn column)
		{
			sb.Append('"').Append(column.Caption.Replace("\"", "\"\"")).Append('"');
		}
		/// <summary>
		/// Hands the table, once its grid holds it, the parts its markup gave (AddParsedSubObject, GridEXTable.ParsedObjects.cs):
		/// the custom groups, groups, group header totals, sort keys and stored filters join their collections with
		/// their columns resolved, and the filter condition is applied. The child tables do the same.
		/// </summary>
		internal void SetOwner()
		{
			if (db != null)
			{
				foreach (GridEXCustomGroup customGroup in db)
				{
					customGroup.SetTable(this);
					customGroup.init();
					customGroup.SetTable(null);
					CustomGroups.Add(customGroup);
				}
				db = null;
			}
			if (dd != null)
			{
				foreach (GridEXGroup group in dd)
				{
					group.SetTableTemp(this);
					group.bindlist();
					group.SetTableTemp(null);
					Groups.Add(group);
				}
				dd = null;
			}
			if (de != null)
			{
				foreach (GridEXGroupHeaderTotal total in de)
				{
					total.SetTable(this);
					total.LoadViewStateUseColumn();
					total.SetTable(null);
					GroupHeaderTotals.Add(total);
				}
				de = null;
			}
			if (dc != null)
			{
				foreach (GridEXSortKey key in dc)
				{
					SortKeys.Add(key);
					key.SetColumnByIndex();
				}
				dc = null;
			}
			if (df != null)
			{
				foreach (GridEXStoredFilter filter in df)
				{
					StoredFilters.Add(filter);
					filter.ResolveColumns();
				}
				df = null;
			}
			GridEXFilterCondition condition = _UseFilterCondition as GridEXFilterCondition;
			if (condition != null)
			{
				condition.tableOverride = this;
				condition.InitializeParsedConditions();
				condition.tableOverride = null;
				FilterCondition = condition;
				_UseFilterCondition = null;
			}
			foreach (GridEXTable child in ChildTables)
				child.SetOwner();
		}
	}
}
