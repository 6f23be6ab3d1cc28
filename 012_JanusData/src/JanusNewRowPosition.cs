/*
 * Positions for a new row, with None as the zero value.
 */
namespace Janus.Data
{
    public enum JanusNewRowPosition
    {
        None,
        Top,
        Bottom
    }
}
