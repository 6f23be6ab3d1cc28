using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Tells whether the areas are drawn with the operating system's themes.
	/// </summary>
	internal static class ThemeHelper
	{
		internal static bool CanUseThemes(VisualStyle style)
		{
			if (style != VisualStyle.Standard && style != VisualStyle.Default)
				return false;
			return Application.RenderWithVisualStyles && VisualStyleRenderer.IsSupported;
		}
	}
}
