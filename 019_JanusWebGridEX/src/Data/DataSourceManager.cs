/*
 * Adapts the shared data-source manager base class to the GridEX web grid. Its factory overrides
 * return grid-specific tables, columns, filter conditions, value lists and row caches, and its
 * row-lifecycle hooks (row read, expanding, collapsing, row-manager change, child lists, new-row
 * objects) are passed on to the owning grid. The remaining members walk the row tree from RootRow
 * to collect group rows, visible rows, loaded checked rows, and checked or unchecked rows. A
 * cached checked-rows collection is rebuilt lazily whenever the internal modified flag is set.
 */
using Janus.Web.Common;
using Janus.Data;
using System.Collections;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Data
{
	internal class DataSourceManager: Janus.Data.DataSourceManager
	{
		/// <summary>
		/// Set once by the constructor. The factory methods and OnDataRowRead tolerate a null
		/// value, but the other hooks dereference it directly.
		/// </summary>
		private GridEX grid;
		private CheckedRowsCollection checkedRows;
		/// <summary>
		/// Other internal code sets this to force a rebuild; the CheckedRowsCollection getter
		/// clears it.
		/// </summary>
		internal bool checkedRowsModified;

		internal DataSourceManager(GridEX owner)
			: base()
		{
			grid = owner;
			checkedRows = new CheckedRowsCollection(this);
		}

		/// <summary>
		/// When the flag is set, a fresh collection built from this manager replaces the cached one
		/// and the flag is reset. Reads between modifications therefore return the same instance.
		/// </summary>
		internal CheckedRowsCollection CheckedRowsCollection
		{
			get
			{
				if (checkedRowsModified)
				{
					checkedRows = new CheckedRowsCollection(this);
					checkedRowsModified = false;
				}

				return checkedRows;
			}
		}
		/// <summary>
		/// Returns null when there is no root row; otherwise RootRow is cast to JanusTableRow, so
		/// the root must be a table row.
		/// </summary>
		internal Janus.Data.JanusNewDataRow JanusNewDataRow
		{
			get
			{
				if (this.RootRow == null)
				{
					return null;
				}
				else
				{
					return ((Janus.Data.JanusTableRow)this.RootRow).NewRow;
				}
			}
		}
		internal Janus.Data.JanusTotalRow JanusTotalRow
		{
			get
			{
				if (this.RootRow == null)
				{
					return null;
				}
				else
				{
					return ((Janus.Data.JanusTableRow)this.RootRow).TotalRow;
				}
			}
		}
	
		/// <summary>
		/// The total row joins the row manager's rows only for the BottomScrollable position; every
		/// other position leaves it out.
		/// </summary>
		protected override bool IncludeTotalRowInRowManager()
		{
			return grid.TotalRowPosition == TotalRowPosition.BottomScrollable;
		}

		/// <summary>
		/// Returns 0 when no root row exists yet.
		/// </summary>
		internal int RecordCount
		{
			get
			{
				if (this.RootRow == null)
					return 0;
				return ((Janus.Data.JanusTableRow)RootRow).RecordCount;
			}
		}
		/// <summary>
		/// View-state tracking starts right after creation so later changes are recorded; it is
		/// skipped when the grid is null or has view state disabled.
		/// </summary>
		protected override Janus.Data.JanusTableBase CreateJanusTable()
		{
			GridEXTable table = new GridEXTable();
			
			if (grid != null && grid.ViewStateEnabled)
			{
				((System.Web.UI.IStateManager)table).TrackViewState();
			}
			
			return table;
		}
		protected override Janus.Data.JanusFieldBase CreateJanusField()
		{
			GridEXColumn column = new GridEXColumn();

			if (grid != null && grid.ViewStateEnabled)
			{
				((System.Web.UI.IStateManager)column).TrackViewState();
			}

			return column;
		}
		public override Janus.Data.IJanusCondition CreateJanusCondition()
		{
			GridEXFilterCondition condition = new GridEXFilterCondition();

			if (grid != null && grid.ViewStateEnabled)
			{
				((System.Web.UI.IStateManager)condition).TrackViewState();
			}

			return condition;
		}
		/// <summary>
		/// Unlike the table, column and condition factories, value lists are not put into
		/// view-state tracking here.
		/// </summary>
		protected override Janus.Data.JanusValueItemCollectionBase CreateValueList()
		{
			return new GridEXValueListItemCollection();
		}

		protected override object CreateNewRow(JanusNewDataRow row)
		{
			return grid.GetNewRowObject(row);
		}

		/// <summary>
		/// Depth-first walk that adds a row only if it is a group row of both the given table and
		/// group. It descends only into rows whose children are already loaded, so unloaded
		/// branches are not loaded by this walk. Parents are added before their descendants, and a
		/// null row ends that branch.
		/// </summary>
		internal void FindGroupRows(ArrayList list, JanusRow row, JanusTableBase table, JanusGroupBase group)
		{
			if (row != null)
			{
				if (row is JanusGroupRow && row.Table == table && row.Group == group)
				{
					list.Add(row);
				}
				if (row.ChildrenLoaded)
				{
					foreach (JanusRow childrow in row.GetChildRows())
					{
						FindGroupRows(list, childrow, table, group);
					}
				}
			}
		}
		/// <summary>
		/// A null RootRow yields an empty list, because FindGroupRows ignores null.
		/// </summary>
		internal ArrayList GetGroupRows(JanusTableBase table, JanusGroupBase group)
		{
			ArrayList rows = new ArrayList();

			FindGroupRows(rows, (JanusRow)this.RootRow, table, group);

			return rows;
		}
		/// <summary>
		/// Keeps only the Visible rows returned by GetDataRows; with no root row or a null array
		/// the result is empty.
		/// </summary>
		internal ArrayList GetRows(JanusTableBase table)
		{
			ArrayList list = new ArrayList();

			if (this.RootRow != null)
			{
				JanusRow[] rows = ((JanusRow)this.RootRow).GetDataRows(table);
				if (rows != null)
				{
					foreach (JanusRow row in rows)
					{
						if (row.Visible)
						{
							list.Add(row);
						}
					}
				}
			}

			return list;
		}
		/// <summary>
		/// In a non-hierarchical grid every checked loaded row is kept. In a hierarchical grid a
		/// checked row is kept when grid.akd is true, and when it is false the row must also have
		/// its children loaded.
		/// </summary>
		internal ArrayList GetLoadedRows(JanusTableBase table)
		{
			if (this.RootRow == null) return new ArrayList();

			ArrayList list = new ArrayList();

			JanusRow[] rows = ((JanusRow)this.RootRow).GetLoadedDataRows(table);

			if (rows != null)
			{
				foreach (JanusRow row in rows)
				{
					if (grid.Hierarchical)
					{
						if ((!grid.akd && row.ChildrenLoaded && row.IsChecked) || (grid.akd && row.IsChecked))
						{
							list.Add(row);
						}
					}
					else if (row.IsChecked)
					{
						list.Add(row);
					}
				}
			}

			return list;
		}

        /// <summary>
        /// Any CheckedState other than Unchecked counts, so the test is not limited to fully
        /// checked rows. Only data rows are collected, and recursion follows Rows only where
        /// children are loaded.
        /// </summary>
        private void FindCheckedRows(ArrayList tocheck, JanusRow row)
        {
            if (row is JanusDataRow && row.CheckedState != CheckedState.Unchecked)
            {
                tocheck.Add(row);
            }
            if (row.ChildrenLoaded)
            {
                foreach (JanusRow childrow in row.Rows)
                {
                    FindCheckedRows(tocheck, childrow);
                }
            }
        }

        internal ArrayList GetCheckedRows()
        {
            if (this.RootRow != null)
            {
                ArrayList tocheck = new ArrayList();
                FindCheckedRows(tocheck, (JanusRow)this.RootRow);

                return tocheck;
            }

            return new ArrayList();
        }

        internal ArrayList GetUncheckedRows()
        {
            if (this.RootRow != null)
            {
                ArrayList tocheck = new ArrayList();
                FindUncheckedRows(tocheck, (JanusRow)this.RootRow);

                return tocheck;
            }

            return new ArrayList();
        }

        /// <summary>
        /// Uses IsChecked rather than CheckedState, and collects data rows from loaded branches
        /// only.
        /// </summary>
        private void FindUncheckedRows(ArrayList tocheck, JanusRow row)
        {
            if (row is JanusDataRow && row.IsChecked == false)
            {
                tocheck.Add(row);
            }
            if (row.ChildrenLoaded)
            {
                foreach (JanusRow childrow in row.Rows)
                {
                    FindUncheckedRows(tocheck, childrow);
                }
            }
        }


		/// <summary>
		/// Position -2 gives the new row and -1 gives the total row (either may be null without a
		/// root row). Positions 0 and up index RowManager, and anything below -2, such as -3,
		/// returns null.
		/// </summary>
		internal JanusRow GetRow(int position)
		{
			switch (position)
			{
				case -2: return this.JanusNewDataRow;
				case -1: return this.JanusTotalRow;
			}

			if (position >= 0)
				return this.RowManager[position];

			return null;
		}
		protected override JanusRowCache CreateRowCache()
		{
			return new GridEXRowCache();
		}
		protected override void OnDataRowRead(DataHolderRow dataRow)
		{
			if (grid != null)
			{
				grid.OnDataRowRead(dataRow);
			}
		}
		/// <summary>
		/// The grid's answer is returned to the base unchanged.
		/// </summary>
		protected override bool OnCollapsingRow(JanusRow row)
		{
			return grid.OnCollapsing(row);
		}
		protected override void OnRowCollapsed(JanusRow row)
		{
			grid.OnCollapsed(row);
		}
		protected override bool OnExpandingRow(JanusRow row)
		{
			return grid.OnExpanding(row);
		}
		protected override void OnRowExpanded(JanusRow row)
		{
			grid.OnExpanded(row);
		}
		/// <summary>
		/// Any change to the row manager cancels the grid's pending callbacks.
		/// </summary>
		protected override void OnRowManagerChange()
		{
			if (grid != null)
			{
				grid.CancelPendingCallbacks();
			}
		}
		protected override IList GetCustomChildList(JanusRow row, JanusTableBase childTable)
		{
			return grid.GetChildRowSource(row, (GridEXTable) childTable);
		}
		/// <summary>
		/// Maps each of the sixteen Outlook date ranges to the grid's localized built-in text, with
		/// NullDate using the empty-date text; any other value gives an empty string.
		/// </summary>
		protected override string GetNameOfOutlookRange(OutlookDateRange range)
		{
			GridEXBuiltInTextList BuiltInTexts = grid.BuiltInTexts;
			switch (range)
			{
				case OutlookDateRange.BeyondNextMonth: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateBeyondNextMonth];
				case OutlookDateRange.EarlierThisMonth: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateEarlierThisMonth];
				case OutlookDateRange.LastMonth: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateLastMonth];
				case OutlookDateRange.LastWeek: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateLastWeek];
				case OutlookDateRange.LaterThisMonth: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateLaterThisMonth];
				case OutlookDateRange.NextMonth: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateNextMonth];
				case OutlookDateRange.NextWeek: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateNextWeek];
				case OutlookDateRange.NullDate: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateEmpty];
				case OutlookDateRange.Older: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateOlder];
				case OutlookDateRange.ThreeWeeksAgo: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateThreeWeeksAgo];
				case OutlookDateRange.ThreeWeeksAway: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateThreeWeeksAway];
				case OutlookDateRange.Today: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateToday];
				case OutlookDateRange.Tomorrow: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateTomorrow];
				case OutlookDateRange.TwoWeeksAgo: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateTwoWeeksAgo];
				case OutlookDateRange.TwoWeeksAway: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateTwoWeeksAway];
				case OutlookDateRange.Yesterday: 
					return BuiltInTexts[GridEXBuiltInText.OutlookDateYesterday];
			}
			return "";
		}
		/// <summary>
		/// Base defaults are applied first, then each column's non-null DefaultValue overwrites
		/// them. A null DefaultValue leaves the base value in place.
		/// </summary>
		protected override void SetDefaultValues(JanusNewDataRow dataRow)
		{
			base.SetDefaultValues(dataRow);
			if (dataRow != null && dataRow.Table != null)
			{
				GridEXTable gridexTable = (GridEXTable) dataRow.Table;
				foreach(GridEXColumn column in gridexTable.Columns)
				{
					if (column.DefaultValue != null)
					{
						dataRow.SetValue(column, column.DefaultValue);
					}
				}
			}
		}
	}
}
