/*
 * Two aggregation scopes, AllRows or RootRows, with AllRows as the zero default.
 */
namespace Janus.Data
{
    public enum SelfReferencingAggregationMode
    {
        AllRows,
        RootRows
    }
}
