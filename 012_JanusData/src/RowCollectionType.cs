namespace Janus.Data
{
    /// <summary>Defines the internal types of row collections.  Identifies where a collection of rows belongs.</summary>
    public enum RowCollectionType
    {
        /// <summary>The collection is the data source's DataRows collection.</summary>
        DataRows,

        /// <summary>The collection is the TableRows collection.  Returned by DataSource.Rows.</summary>
        TableRows,
        
        /// <summary>The collection is a group row's rows collection.</summary>
        GroupRows,

        /// <summary>The collection is a custom group rows collections.  Used internally by the component.</summary>
        CustomGroupRows
    }
}
