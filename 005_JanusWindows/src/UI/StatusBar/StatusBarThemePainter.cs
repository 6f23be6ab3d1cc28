// What UIStatusBar draws with the window theme during a themed paint: the bar (STATUS class), a panel's
// pane, the size grip, and a progress panel's bar filled to a percentage (PROGRESS class).
using System;
using System.Drawing;

namespace Janus.Windows.UI.StatusBar
{
	internal class StatusBarThemePainter : IDisposable
	{
		// STATUS parts (0 the bar itself) and PROGRESS parts.
		private const int SP_PANE = 1;
		private const int SP_GRIPPER = 3;
		private const int PP_BAR = 1;
		private const int PP_CHUNK = 3;

		private IntPtr statusTheme;
		private IntPtr progressTheme;

		internal StatusBarThemePainter()
		{
			statusTheme = BRARORA.OpenThemeData(IntPtr.Zero, "STATUS");
			progressTheme = BRARORA.OpenThemeData(IntPtr.Zero, "PROGRESS");
		}

		internal void DrawBackground(Graphics g, Rectangle bounds)
		{
			DrawPart(g, statusTheme, 0, 0, bounds);
		}

		internal void DrawPane(Graphics g, Rectangle bounds)
		{
			DrawPart(g, statusTheme, SP_PANE, 0, bounds);
		}

		internal void DrawGripper(Graphics g, Rectangle bounds)
		{
			DrawPart(g, statusTheme, SP_GRIPPER, 0, bounds);
		}

		// percent: 0 to 100 of the bar's inner width is filled.
		internal void DrawProgress(Graphics g, Rectangle bounds, int percent)
		{
			DrawPart(g, progressTheme, PP_BAR, 0, bounds);
			Rectangle inner = Rectangle.Inflate(bounds, -2, -2);
			inner.Width = inner.Width * Math.Max(0, Math.Min(100, percent)) / 100;
			if (inner.Width > 0 && inner.Height > 0)
				DrawPart(g, progressTheme, PP_CHUNK, 0, inner);
		}

		private static void DrawPart(Graphics g, IntPtr theme, int part, int state, Rectangle bounds)
		{
			if (theme == IntPtr.Zero || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			IntPtr hdc = g.GetHdc();
			try
			{
				BRARORA.Rect rect = BRARORA.Rect.FromRectangle(bounds);
				BRARORA.DrawThemeBackground(theme, hdc, part, state, rect, rect);
			}
			finally
			{
				g.ReleaseHdc(hdc);
			}
		}

		public void Dispose()
		{
			if (statusTheme != IntPtr.Zero)
				BRARORA.CloseThemeData(ref statusTheme);
			if (progressTheme != IntPtr.Zero)
				BRARORA.CloseThemeData(ref progressTheme);
			statusTheme = IntPtr.Zero;
			progressTheme = IntPtr.Zero;
		}
	}
}
