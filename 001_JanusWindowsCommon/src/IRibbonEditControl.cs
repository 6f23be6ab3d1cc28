/*
 * A single read-write flag through which implementing controls switch their behavior mode.
 */
namespace Janus.Windows.Common
{
    public interface IRibbonEditControl
    {
        /// <summary>
        /// If set to true, the control behaves as a ribbon edit control.
        /// </summary>
        bool ActAsRibbonEditControl { get; set; }

    }
}
