namespace Janus.Windows.Common
{
    /// <summary>
    /// A sort key of a field owner.
    /// </summary>
    public interface IJanusSortKey
    {
    }
}
