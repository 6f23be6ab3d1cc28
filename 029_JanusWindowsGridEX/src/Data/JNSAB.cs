using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
    // The grid's data source manager: Janus.Data's manager, whose tables and fields are the grid's tables and
    // columns, kept by the grid it serves.
    internal class JNSAB : DataSourceManager
    {
        private readonly GridEX grid;

        // Set while the grid hands the manager the list of a newly bound currency manager.
        internal bool RootListReleased;

        internal JNSAB(GridEX grid)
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

        private JNSDC filterRow;

        // The data row of the grid's filter row over the root table, made again when the root table changes; null
        // while nothing is bound.
        internal JNSDC FilterRow
        {
            get
            {
                JanusTableBase rootTable = this.RootTable as JanusTableBase;
                if (rootTable == null)
                    return null;
                if (this.filterRow == null || this.filterRow.Table != rootTable)
                    this.filterRow = new JNSDC(rootTable);
                return this.filterRow;
            }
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
