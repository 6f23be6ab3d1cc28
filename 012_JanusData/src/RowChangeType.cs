namespace Janus.Data
{
    /// <summary>Defines the type of change made to a row.</summary>
    public enum RowChangeType
    {
        Change,
        Delete,
        Add,
        Move,
        ChildRowReset,
        VisibleChanged,
        ExpandedChanged,
        TotalChanged,
        BeforeDelete,
        BeforeMove = 9
    }
}
