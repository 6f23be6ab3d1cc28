using System.Drawing;
using System.Windows.Forms;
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
	
		/// <summary>
		/// Draws a push button with the system theme and its centred text. Returns false, having
		/// drawn nothing, when the system draws no themed buttons.
		/// </summary>
		internal static bool DrawThemedButton(Graphics g, Rectangle bounds, Font font, string text, bool hot, bool pressed)
		{
			if (!VisualStyleRenderer.IsSupported || bounds.Width <= 0 || bounds.Height <= 0)
				return false;
			PushButtonState state = pressed ? PushButtonState.Pressed : (hot ? PushButtonState.Hot : PushButtonState.Normal);
			ButtonRenderer.DrawButton(g, bounds, text, font, false, state);
			return true;
		}
	}
}
