// The kinds of layout row, moved from 002 Internal/LayoutRowType.cs (this generation names the same values).
namespace Janus.Windows.GridEX.Internal
{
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
