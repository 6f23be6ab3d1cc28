namespace Janus.Windows.Common
{
    /// <summary>
    /// A field (column) of a field owner.
    /// </summary>
    public interface IJanusField
    {
    }
}
