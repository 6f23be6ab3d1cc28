// The kinds of layout row.
namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Values count from zero in declaration order: GroupByBox is 0, EmptyRow is 9.
    /// </summary>
    internal enum LayoutRowType
    {
        GroupByBox,
        ColumnHeader,
        DataRow,
        NewRow,
        GroupHeaderRow,
        GroupTotalRow,
        TotalRow,
        FilterRow,
        Space,
        EmptyRow,
    }
}
