// Themed background of a UICheckBase shown as a button. Built on the Windows Forms button
// renderer, which draws the plain look where visual styles are off.
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.EditControls
{
	internal class ThemedButtonRenderer
	{
		// The Office 2003 call: hot, flat (pushed) and enabled choose the state; the other flags draw the frame.
		internal void DrawBackground(Graphics g, Rectangle bounds, bool hot, bool flat, bool enabled, bool focused, bool drawFrame, bool fill)
		{
			DrawBackground(g, bounds, hot, flat, enabled, focused);
		}

		internal void DrawBackground(Graphics g, Rectangle bounds, bool hot, bool pushed, bool enabled, bool focused)
		{
			PushButtonState state = !enabled ? PushButtonState.Disabled
				: (pushed ? PushButtonState.Pressed : (hot ? PushButtonState.Hot : (focused ? PushButtonState.Default : PushButtonState.Normal)));
			ButtonRenderer.DrawButton(g, bounds, focused, state);
		}
	}
}
