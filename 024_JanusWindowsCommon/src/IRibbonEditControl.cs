/*
 * Contract with a single read-write flag, ActAsRibbonEditControl, for edit controls.
 */
namespace Janus.Windows.Common
{
    /// <summary>
    /// Defines an edit control that can act as a ribbon edit control.
    /// </summary>
    public interface IRibbonEditControl
    {
        bool ActAsRibbonEditControl { get; set; }
    }
}
