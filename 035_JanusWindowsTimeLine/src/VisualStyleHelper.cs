using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Tells whether the control's areas can be drawn with the operating system's visual styles.
	/// </summary>
	internal static class VisualStyleHelper
	{
		/// <summary>
		/// True for the Office and VS visual styles, which the control themes itself, and otherwise
		/// when the system has visual styles turned on for this application.
		/// </summary>
		internal static bool IsThemeActive(bool ownTheme)
		{
			return ownTheme || VisualStyleRenderer.IsSupported;
		}
	}
}
