/*
 * Contract pairing a read-write VisualStyleManager reference with a read-write string ColorScheme
 * property.
 */
namespace Janus.Windows.Common
{
    /// <summary>
    /// Defines a control that supports visual styles.
    /// </summary>
    public interface ISupportVisualStyles
    {
        VisualStyleManager VisualStyleManager { get; set; }

        string ColorScheme { get; set; }
    }
}
