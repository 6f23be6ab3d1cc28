namespace Janus.Windows.Common
{
    /// <summary>
    /// A group header total of a field owner.
    /// </summary>
    public interface IJanusGroupHeaderTotal
    {
    }
}
