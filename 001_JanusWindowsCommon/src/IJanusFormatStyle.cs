namespace Janus.Windows.Common
{
    /// <summary>
    /// A format style of a Janus control.
    /// </summary>
    public interface IJanusFormatStyle
    {
    }
}
