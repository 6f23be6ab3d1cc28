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
