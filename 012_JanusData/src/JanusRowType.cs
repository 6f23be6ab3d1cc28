namespace Janus.Data
{
    /// <summary>Defines the types of rows used in a data source</summary>
    public enum JanusRowType
    {
        DataRow,
        GroupHeaderRow,
        GroupTotalRow,
        NewDataRow,
        TableHeaderRow,
        TableTotalRow,
        Empty
    }
}
