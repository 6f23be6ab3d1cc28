    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;

namespace Janus.Windows.GridEX
{
    public partial class GridEX
    {
        /// <summary>
        /// Returns true whenever there is nothing to commit: currentGridEXRow is null, currentGridEXRow is not a new-record
        /// row, CurrentTable.i() is true, or currentTable names a table other than CurrentTable.
        /// Passing null applies the commit whichever table is current. Only when UpdateData() is
        /// reached does the result depend on it: on success n(0) runs before true is returned, on
        /// failure false is returned with no further call.
        /// </summary>
        internal bool CommitNewRecord(GridEXTable currentTable)
        {
            if (this.currentGridEXRow != null && this.currentGridEXRow.RowType == RowType.NewRecord && !this.CurrentTable.i())
            {
                if (currentTable == null || currentTable == this.CurrentTable)
                {
                    if (this.UpdateData())
                    {
                        this.n(0);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// A null table resets every row in rowMap; otherwise only rows whose Table is that very table.
        /// Each matching row gets e() and has formatConditionsApplied cleared, and Relayout() runs once after the loop even
        /// when no row matched.
        /// </summary>
        internal void ResetRowLayouts(GridEXTable table)
        {
            foreach (GridEXRow row in this.rowMap)
            {
                if (table == null || row.Table == table)
                {
                    row.e();
                    row.formatConditionsApplied = false;
                }
            }
            this.Relayout();
        }
    }
}
