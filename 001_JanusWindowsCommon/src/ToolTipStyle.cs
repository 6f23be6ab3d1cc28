/*
 * Tooltip drawing styles; Standard is the zero value.
 */
namespace Janus.Windows.Common
{
    public enum ToolTipStyle
    {
        Standard,
        Office2007,
        Office2010,
    }
}
