/*
 * Sort direction, with Ascending as the zero value and therefore the default.
 */
namespace Janus.Data
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
