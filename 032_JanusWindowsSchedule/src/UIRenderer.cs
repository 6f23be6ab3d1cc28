// Border helpers of the scroll bar buttons.
using System.Drawing;

namespace Janus.Windows.Schedule
{
	internal static class UIRenderer
	{
		/// <summary>
		/// Draws a one-pixel outline with the pen and returns the area inside it.
		/// </summary>
		internal static Rectangle DrawFlatRectangle(Graphics g, Pen pen, Rectangle bounds)
		{
			g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			bounds.Inflate(-1, -1);
			return bounds;
		}

		/// <summary>
		/// Draws a 3D border with the style's button pens and returns the area inside it. The light
		/// variants draw one line, the others two.
		/// </summary>
		internal static Rectangle DrawRectangleBorder(Graphics g, ScrollBarStyle style, Rectangle bounds, BorderStyle borderStyle)
		{
			switch (borderStyle)
			{
				case BorderStyle.Flat:
					return DrawFlatRectangle(g, style.ButtonShadowPen, bounds);
				case BorderStyle.RaisedLight3D:
					return DrawEdge(g, style.ButtonHighlightPen, style.ButtonShadowPen, bounds);
				case BorderStyle.SunkenLight3D:
					return DrawEdge(g, style.ButtonShadowPen, style.ButtonHighlightPen, bounds);
				case BorderStyle.Raised:
					bounds = DrawEdge(g, style.ButtonColorPen, style.ButtonDarkShadowPen, bounds);
					return DrawEdge(g, style.ButtonHighlightPen, style.ButtonShadowPen, bounds);
				case BorderStyle.Sunken:
					bounds = DrawEdge(g, style.ButtonShadowPen, style.ButtonHighlightPen, bounds);
					return DrawEdge(g, style.ButtonDarkShadowPen, style.ButtonColorPen, bounds);
			}
			return bounds;
		}

		private static Rectangle DrawEdge(Graphics g, Pen topLeft, Pen bottomRight, Rectangle bounds)
		{
			int right = bounds.Right - 1;
			int bottom = bounds.Bottom - 1;
			g.DrawLine(topLeft, bounds.X, bounds.Y, right, bounds.Y);
			g.DrawLine(topLeft, bounds.X, bounds.Y, bounds.X, bottom);
			g.DrawLine(bottomRight, bounds.X, bottom, right, bottom);
			g.DrawLine(bottomRight, right, bounds.Y, right, bottom);
			bounds.Inflate(-1, -1);
			return bounds;
		}
	}
}
