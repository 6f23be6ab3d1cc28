using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Draws the arrow of an expand box under the mouse: a collapsed row's arrow pointing right (a) and an
	/// expanded row's arrow pointing down to the right (b), in the hot colour.
	/// </summary>
	internal static class ExpandBoxHotArrow
	{
		private static readonly Color HotColor = Color.FromArgb(28, 196, 247);

		private static Rectangle GetArrowRect(Rectangle rect)
		{
			return new Rectangle(rect.X + (rect.Width - 8) / 2, rect.Y + (rect.Height - 8) / 2 - 1, 8, 8);
		}

		internal static void a(Graphics g, Rectangle rect)
		{
			Rectangle r = GetArrowRect(rect);
			Point[] points = new Point[] { new Point(r.X, r.Y), new Point(r.X + r.Width / 2, r.Y + r.Height / 2), new Point(r.X, r.Bottom) };
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.HighQuality;
			using (Pen pen = new Pen(HotColor, 1.5f))
			{
				g.DrawPolygon(pen, points);
			}
			g.SmoothingMode = oldSmoothingMode;
		}

		internal static void b(Graphics g, Rectangle rect)
		{
			Rectangle r = GetArrowRect(rect);
			r.Y -= 1;
			Point[] points = new Point[] { new Point(r.X, r.Bottom), new Point(r.X + r.Width / 2 + 1, r.Bottom), new Point(r.X + r.Width / 2 + 1, r.Y + r.Height / 2 - 1) };
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Brush brush = new SolidBrush(HotColor))
			{
				g.FillPolygon(brush, points);
			}
			using (Pen pen = new Pen(Color.FromArgb(38, 160, 218)))
			{
				g.DrawPolygon(pen, points);
			}
			g.SmoothingMode = oldSmoothingMode;
		}
	}
}
