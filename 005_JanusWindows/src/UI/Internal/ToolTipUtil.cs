// Chooses the panels' tooltip window.
namespace Janus.Windows.UI.Internal
{
	internal static class ToolTipUtil
	{
		/// <summary>
		/// The custom tooltip (a layered window with a fade and a shadow) needs layered windows on a
		/// display of 16 bits or more (ThemeSupport.c); elsewhere the standard ToolTip component serves.
		/// </summary>
		internal static bool UseCustomToolTip()
		{
			return ThemeSupport.c();
		}
	}
}
