/*
 * Unlike JanusNewRowPosition, Default is zero here, and None is set to 3 explicitly.
 */
namespace Janus.Data
{
    public enum NewRowPosition
    {
        Default,
        TopRow,
        BottomRow,
        None = 3
    }
}
