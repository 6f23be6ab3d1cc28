using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Colour mixing and outline drawing for the standard look.
	/// </summary>
	internal static class ColorUtil
	{
		/// <summary>
		/// Mixes color with lightColor: amount 0 gives color, 1 gives lightColor.
		/// </summary>
		internal static Color GetColorWithLightScheme(Color color, Color lightColor, float amount)
		{
			int r = (int)(color.R + (lightColor.R - color.R) * amount);
			int g = (int)(color.G + (lightColor.G - color.G) * amount);
			int b = (int)(color.B + (lightColor.B - color.B) * amount);
			return Color.FromArgb(color.A, r, g, b);
		}

		/// <summary>
		/// Draws the outline of bounds inside it, so the right and bottom lines fall on the last pixels.
		/// </summary>
		internal static void DrawRectangle(Graphics graphics, Pen pen, Rectangle bounds)
		{
			graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}
	
		/// <summary>
		/// The outline of bounds with its top corners rounded by radius on the sides roundCorners names
		/// (UseDefault and Both round both, None neither).
		/// </summary>
		internal static GraphicsPath GetRoundedRectPath(Rectangle bounds, HeaderRoundCorners roundCorners, int radius)
		{
			bool left = roundCorners != HeaderRoundCorners.None && roundCorners != HeaderRoundCorners.Right;
			bool right = roundCorners != HeaderRoundCorners.None && roundCorners != HeaderRoundCorners.Left;
			int diameter = radius * 2;
			GraphicsPath path = new GraphicsPath();
			if (left)
			{
				path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
			}
			else
			{
				path.AddLine(bounds.Left, bounds.Top, bounds.Left, bounds.Top);
			}
			if (right)
			{
				path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
			}
			else
			{
				path.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Top);
			}
			path.AddLine(bounds.Right, bounds.Bottom, bounds.Left, bounds.Bottom);
			path.CloseFigure();
			return path;
		}
	}
}
