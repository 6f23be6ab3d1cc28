/*
 * Each member is a distinct power of two, 1 through 128, and none is zero.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal enum InternalRowType
    {
        Root = 1,
        Record = 2,
        GroupHeaderRow = 4,
        GroupTotalRow = 8,
        TotalRow = 16,
        NewRecord = 32,
        FilterRow = 64,
        EmptyRow = 128
    }
}
