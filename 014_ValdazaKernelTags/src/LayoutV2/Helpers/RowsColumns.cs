namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    /// <summary>
    /// Generic rows/columns information holding class.
    /// </summary>
    public sealed class RowsColumns
    {
        /// <summary>
        /// Number of columns.
        /// </summary>
        public readonly int Columns;
        /// <summary>
        /// Number of rows.
        /// </summary>
        public readonly int Rows;

        public RowsColumns(int columns, int rows)
        {
            this.Columns = columns;
            this.Rows = rows;
        }
    }
}
