namespace Janus.Data
{
    /// <summary>
    /// The row in which a user types the values to filter the root table by. It stands for no item of the data
    /// source: the value of each field is kept in the row itself.
    /// </summary>
    public class JanusFilterRow : JanusRow
    {
        private readonly DataSourceManager manager;
        private readonly FieldValueTable values = new FieldValueTable();

        internal JanusFilterRow(DataSourceManager manager)
        {
            this.manager = manager;
        }

        public override JanusRow ParentRow
        {
            get
            {
                return this.manager.RootRow;
            }
        }

        public override DataSourceManager DataSourceManager
        {
            get
            {
                return this.manager;
            }
        }

        /// <summary>
        /// The filter row's position among the rows: before the new row (-1) and the rows of the data source.
        /// </summary>
        public override int RowManagerPosition
        {
            get
            {
                return -2;
            }
        }

        public override object GetValue(JanusFieldBase field)
        {
            return field == null ? null : this.values[field];
        }

        public override void SetValue(JanusFieldBase field, object newValue)
        {
            if (field != null)
            {
                this.values[field] = newValue;
            }
        }

        public override void SetValue(JanusFieldBase field, string dataMember, object newValue)
        {
            this.SetValue(field, newValue);
        }
    }
}
