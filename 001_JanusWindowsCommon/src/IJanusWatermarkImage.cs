namespace Janus.Windows.Common
{
    /// <summary>
    /// The watermark image of a Janus control.
    /// </summary>
    public interface IJanusWatermarkImage
    {
    }
}
