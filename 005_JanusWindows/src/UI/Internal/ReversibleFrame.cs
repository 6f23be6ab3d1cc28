// The sizing bar shown while a panel is resized: a frame drawn in reverse video on the screen, so
// drawing it a second time at the same place erases it.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal static class ReversibleFrame
	{
		/// <summary>
		/// Inverts the bar's area (screen coordinates); a bar no thicker than width is filled whole,
		/// a larger area gets a frame width pixels wide.
		/// </summary>
		internal static void Draw(Rectangle bounds, int width)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			if (bounds.Width <= width || bounds.Height <= width)
				ControlPaint.FillReversibleRectangle(bounds, Color.Black);
			else
				ControlPaint.DrawReversibleFrame(bounds, Color.Black, FrameStyle.Thick);
		}
	}
}
