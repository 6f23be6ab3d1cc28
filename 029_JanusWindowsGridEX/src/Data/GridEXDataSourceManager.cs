using System.Collections;
using System.Collections.Generic;
using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
    // The grid's data source manager: Janus.Data's manager, whose tables and fields are the grid's tables and
    // columns, kept by the grid it serves.
    internal class GridEXDataSourceManager : DataSourceManager
    {
        private readonly GridEX grid;

        // Set while the grid hands the manager the list of a newly bound currency manager.
        internal bool RootListReleased;

        internal GridEXDataSourceManager(GridEX grid)
        {
            this.grid = grid;
        }

        // The grid the manager serves.
        internal GridEX Grid
        {
            get { return this.grid; }
        }

        // The root table's new row and total row; null while nothing is bound.
        internal JanusNewDataRow NewRow
        {
            get { return this.RootRow == null ? null : this.RootRow.NewRow; }
        }

        internal JanusTotalRow TotalRow
        {
            get { return this.RootRow == null ? null : this.RootRow.TotalRow; }
        }

        private FilterRowDataRow filterRow;

        // The data row of the grid's filter row over the root table, made again when the root table changes; null
        // while nothing is bound.
        internal FilterRowDataRow FilterRow
        {
            get
            {
                JanusTableBase rootTable = this.RootTable as JanusTableBase;
                if (rootTable == null)
                    return null;
                if (this.filterRow == null || this.filterRow.Table != rootTable)
                    this.filterRow = new FilterRowDataRow(rootTable);
                return this.filterRow;
            }
        }

        private JNSO emptyRow;

        // The data-less row the grid's empty rows below the last record stand on.
        internal JanusRow EmptyRow
        {
            get
            {
                if (this.emptyRow == null)
                    this.emptyRow = new JNSO(this);
                return this.emptyRow;
            }
        }

        // The number of the root table's records that the filter lets through; 0 while nothing is bound.
        internal int RecordCount
        {
            get
            {
                JanusTableBase rootTable = this.RootTable as JanusTableBase;
                if (this.RootRow == null || rootTable == null)
                    return 0;
                return this.RootRow.GetDataRows(rootTable).Length;
            }
        }

        // The root table's records that are checked (GetCheckedRows) and those that are not (GetUncheckedRows).
        internal ArrayList GetCheckedRows()
        {
            return this.GetRowsOfCheckState(true);
        }

        internal ArrayList GetUncheckedRows()
        {
            return this.GetRowsOfCheckState(false);
        }

        private ArrayList GetRowsOfCheckState(bool isChecked)
        {
            ArrayList rows = new ArrayList();
            JanusTableBase rootTable = this.RootTable as JanusTableBase;
            if (this.RootRow == null || rootTable == null)
                return rows;
            foreach (JanusRow row in this.RootRow.GetDataRows(rootTable))
            {
                if ((row.CheckedState == CheckedState.Checked) == isChecked)
                    rows.Add(row);
            }
            return rows;
        }

        // Once the grid no longer keeps row settings, it drops the grid rows it keeps but for the current one.
        internal void ReleaseKeptRows()
        {
            this.grid.ReleaseKeptRows();
        }

        // The rows to print in the order they are shown: the root table's rows (GetRootPrintRows), or those of every table of a
        // hierarchical grid (GetAllPrintRows). includeCollapsed adds the rows under collapsed groups and parents; selectionOnly
        // keeps the selected rows alone.
        internal ArrayList GetRootPrintRows(bool includeCollapsed, bool selectionOnly)
        {
            return this.GetPrintRows(includeCollapsed, selectionOnly, false);
        }

        internal ArrayList GetAllPrintRows(bool includeCollapsed, bool selectionOnly)
        {
            return this.GetPrintRows(includeCollapsed, selectionOnly, true);
        }

        private ArrayList GetPrintRows(bool includeCollapsed, bool selectionOnly, bool childTables)
        {
            ArrayList rows = new ArrayList();
            if (this.RootRow == null)
                return rows;
            List<JanusRow> shown = new List<JanusRow>();
            this.RootRow.FillList(shown, true);
            foreach (JanusRow row in shown)
            {
                this.AddPrintRow(rows, row, selectionOnly, childTables);
                if (includeCollapsed && !row.Expanded)
                    this.AddCollapsedRows(rows, row, selectionOnly, childTables);
            }
            return rows;
        }

        private void AddCollapsedRows(ArrayList rows, JanusRow parent, bool selectionOnly, bool childTables)
        {
            if (!parent.CanHaveChildren() || (!childTables && !(parent is JanusGroupRow) && parent.Table != this.RootTable))
                return;
            foreach (JanusRow row in parent.Rows)
            {
                if (!row.Visible)
                    continue;
                this.AddPrintRow(rows, row, selectionOnly, childTables);
                this.AddCollapsedRows(rows, row, selectionOnly, childTables);
            }
        }

        private void AddPrintRow(ArrayList rows, JanusRow row, bool selectionOnly, bool childTables)
        {
            if (row.IsVirtualRow() || row is JanusNewDataRow || row is FilterRowDataRow)
                return;
            if (!childTables && row.Table != this.RootTable)
                return;
            if (selectionOnly && !(row.Tag is GridRowState && ((GridRowState)row.Tag).IsSelected()))
                return;
            rows.Add(row);
        }

        // A row's expand or collapse asks the grid first (ExpandingRow, CollapsingRow) and tells it after; the grid
        // then lays its rows out again and repaints.
        protected override bool OnExpandingRow(JanusRow row)
        {
            return this.grid.CanExpandRow(row);
        }

        protected override bool OnCollapsingRow(JanusRow row)
        {
            return this.grid.CanCollapseRow(row);
        }

        protected override void OnRowExpanded(JanusRow row)
        {
            this.grid.NotifyRowExpanded(row);
        }

        protected override void OnRowCollapsed(JanusRow row)
        {
            this.grid.NotifyRowCollapsed(row);
            this.grid.Relayout();
        }

        // The manager's rows were made again (a total row, group footers or the new row shown or hidden, rows
        // expanded or hidden): the grid lays its rows out again and repaints.
        protected override void OnRowManagerChange()
        {
            this.grid.Relayout();
        }

        protected override void OnNonGroupRowManagerChange()
        {
            this.grid.Relayout();
        }

        protected override JanusTableBase CreateJanusTable()
        {
            return new GridEXTable();
        }

        protected override JanusFieldBase CreateJanusField()
        {
            return new GridEXColumn();
        }
    }
}
