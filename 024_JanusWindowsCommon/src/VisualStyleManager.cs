/*
 * Declares the global visual style choices, numbered explicitly from 0 to 3, and the two tooltip
 * styles, Standard and Office2007.
 */
using Janus.Windows.Common.Layouts;
using System.Drawing.Design;
using Janus.Windows.Common.Design;

namespace Janus.Windows.Common
{
    /// <summary>Specifies the global visual style applied to the application.</summary>
    public enum VisualStyle
    {
        Standard = 0,
        Office2003 = 1,
        VS2005 = 2,
        Office2007 = 3,
    }

    /// <summary>
    /// Specifies the type of Tooltip Style.
    /// </summary>
    public enum ToolTipStyle
    {
        Standard,
        Office2007,
    }
}
