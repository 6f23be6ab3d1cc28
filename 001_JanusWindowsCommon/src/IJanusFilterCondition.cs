namespace Janus.Windows.Common
{
    /// <summary>
    /// A filter condition of a field owner.
    /// </summary>
    public interface IJanusFilterCondition
    {
    }
}
