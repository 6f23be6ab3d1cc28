/*
 * Draws the two small orange triangle glyphs for the expanded and collapsed states. Each Draw
 * method builds its 16 by 16 bitmap once, keeps it in a static field, and after that only blits it
 * centred in the given bounds. The private Paint methods place an 8 by 8 shape in the middle of
 * the 16 by 16 area, raised by one pixel. They lay a soft glow or shadow under a filled, outlined
 * polygon.
 */
using System.Drawing;

namespace Janus.Windows.TimeLine.Internal {
	static class ExpandGlyphs {
		static Bitmap collapsedGlyph;
		static Bitmap expandedGlyph;

		static internal void DrawCollapsedGlyph(Graphics graphics, Rectangle bounds)
		{
			if (collapsedGlyph == null)
				collapsedGlyph = CreateCollapsedGlyph();
			// DrawImageUnscaled keeps the 16 by 16 size, so the top-left corner is the bounds
			// centre minus 8. For bounds (10, 20, 30, 40) the centre is (25, 40), so the glyph
			// lands at (17, 32).
			graphics.DrawImageUnscaled(collapsedGlyph, new Point(bounds.X + bounds.Width / 2 - 8, bounds.Y + bounds.Height / 2 - 8));
		}

		static internal void DrawExpandedGlyph(Graphics graphics, Rectangle bounds)
		{
			if (expandedGlyph == null)
				expandedGlyph = CreateExpandedGlyph();
			graphics.DrawImageUnscaled(expandedGlyph, new Point(bounds.X + bounds.Width / 2 - 8, bounds.Y + bounds.Height / 2 - 8));
		}

		static private void PaintCollapsedGlyph(Graphics graphics, Rectangle bounds)
		{
			Rectangle outer = bounds;
			Rectangle r = new Rectangle(0, 0, 8, 8);
			r.X = bounds.X + (bounds.Width - r.Width) / 2;
			// In a 16 by 16 area this gives X = (16 - 8) / 2 = 4 and Y = 4 - 1 = 3, so the square
			// spans (4, 3) to (12, 11). The full area stays in outer for the glow ellipse.
			r.Y = bounds.Y + (bounds.Height - r.Height) / 2 - 1;
			bounds = r;
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.StartFigure();
			// The triangle runs from the top-left corner to the middle of the square and back to
			// the bottom-left: (4, 3), (8, 7), (4, 11). This is an arrow pointing right.
			path.AddLine(new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
			path.AddLine(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), new Point(bounds.X, bounds.Bottom));
			path.AddLine(new Point(bounds.X, bounds.Bottom), new Point(bounds.X, bounds.Y));
			path.CloseFigure();

			Color borderColor = Color.FromArgb(255, 134, 26);
			Color fillColor = Color.FromArgb(255, 177, 26);
			Color glowColor = Color.FromArgb(255, 226, 185);

			// With the tip at (3, 7) and n = 16, the glow triangle reaches (3, -1), (11, 7) and
			// (3, 15). It is larger than the arrow, so its gradient shows around the arrow's
			// edges.
			var glowArea = CreateArrowPath(new Point(bounds.X - 1, bounds.Y + bounds.Height / 2), 16);
			var glowEllipse = new System.Drawing.Drawing2D.GraphicsPath();
			glowEllipse.AddEllipse(new Rectangle(outer.X, outer.Y, 10, 16));
			var glow = new System.Drawing.Drawing2D.PathGradientBrush(glowEllipse);
			glow.CenterPoint = new PointF(bounds.X, bounds.Y + bounds.Height / 2 - 1);
			glow.CenterColor = glowColor;
			glow.SurroundColors = new Color[] { Color.Transparent };

			var blend = new System.Drawing.Drawing2D.Blend();
			blend.Positions = new float[] { 1, 1, 0.25f };
			var blendFactor = blend.Factors = new float[3];
			blendFactor[1] = 0.75f;
			blendFactor[2] = 1f;

			glow.FocusScales = new PointF(0.33f, 0.33f);
			// The caller's clip is saved and put back after the glow. This keeps the glow inside
			// the small rectangle (3, 2, 7, 11) without clipping the arrow fill and border drawn
			// next.
			var region = graphics.Clip;
			var glowRegion = new Region(new Rectangle(bounds.X - 1, bounds.Y - 1, 7, 11));
			graphics.Clip = glowRegion;
			graphics.FillPath(glow, glowArea);
			glow.Dispose();
			graphics.Clip = region;

			Pen borderPen = new Pen(borderColor);
			Brush brush = new SolidBrush(fillColor);
			graphics.FillPath(brush, path);
			graphics.DrawPath(borderPen, path);
			borderPen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Builds a closed triangle whose vertical left edge has length n and is centred on p, with
		/// its tip n / 2 pixels to the right. Integer division drops the remainder for odd n.
		/// </summary>
		static private System.Drawing.Drawing2D.GraphicsPath CreateArrowPath(Point p, int n)
		{
			System.Drawing.Drawing2D.GraphicsPath path =
				new System.Drawing.Drawing2D.GraphicsPath();
			path.StartFigure();
			path.AddLine(new Point(p.X, p.Y - n / 2), new Point(p.X + n / 2, p.Y));
			path.AddLine(new Point(p.X + n / 2, p.Y), new Point(p.X, p.Y + n / 2));
			path.AddLine(new Point(p.X, p.Y + n / 2), new Point(p.X, p.Y - n / 2));
			path.CloseFigure();
			return path;
		}

		static private Bitmap CreateCollapsedGlyph()
		{
			Bitmap b = new Bitmap(16, 16);
			Rectangle r = new Rectangle(0, 0, 16, 16);
			Graphics g = Graphics.FromImage(b);
			g.FillRectangle(Brushes.Transparent, r);
			ExpandGlyphs.PaintCollapsedGlyph(g, r);
			g.Dispose();
			return b;
		}

		static private Bitmap CreateExpandedGlyph()
		{
			Bitmap b = new Bitmap(16, 16);
			Rectangle r = new Rectangle(0, 0, 16, 16);
			Graphics g = Graphics.FromImage(b);
			g.FillRectangle(Brushes.Transparent, r);
			PaintExpandedGlyph(g, r);
			g.Dispose();
			return b;
		}

		static private void PaintExpandedGlyph(Graphics graphics, Rectangle bounds)
		{
			Rectangle r = new Rectangle(0, 0, 8, 8);
			r.X = bounds.X + (bounds.Width - r.Width) / 2;
			r.Y = bounds.Y + (bounds.Height - r.Height) / 2 - 1;
			bounds = r;
			Color borderColor = Color.FromArgb(255, 134, 26);
			Color fillColor = Color.FromArgb(255, 177, 26);
			Color glowColor = Color.FromArgb(255, 255, 226, 185);

			// The shadow box starts 4 pixels left of the 8 by 8 square. For the standard area it
			// is (0, 3, 9, 9), with Right 9 and Bottom 12, and the polygon fills its lower-right
			// half.
			Rectangle shadowBounds = new System.Drawing.Rectangle(bounds.X - 4, bounds.Y, 9, 9);
			System.Drawing.Drawing2D.GraphicsPath shadowPath =
				new System.Drawing.Drawing2D.GraphicsPath();
			shadowPath.AddPolygon(new System.Drawing.Point[] {
new System.Drawing.Point(shadowBounds.X, shadowBounds.Bottom),
new System.Drawing.Point(shadowBounds.Right, shadowBounds.Bottom),
new System.Drawing.Point(shadowBounds.Right, shadowBounds.Y)});
			System.Drawing.Drawing2D.PathGradientBrush shadowBrush =
				new System.Drawing.Drawing2D.PathGradientBrush(shadowPath);
			shadowBrush.CenterColor = System.Drawing.Color.FromArgb(192, fillColor);
			shadowBrush.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(80, glowColor) };
			graphics.FillPath(shadowBrush, shadowPath);
			shadowBrush.Dispose();
			shadowBrush = null;

			System.Drawing.Drawing2D.LinearGradientBrush lineBrush =
				new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(shadowBounds.X + 1, shadowBounds.Y, shadowBounds.Width, shadowBounds.Height),
 System.Drawing.Color.Transparent, glowColor, 0f);
			// The sigma bell makes each line brightest at its middle and fade to transparent at
			// both ends. The first line lies on the shadow's bottom edge; the second, with a 90
			// degree gradient, lies on its right edge.
			lineBrush.SetSigmaBellShape(0.5f, 0.95f);
			System.Drawing.Pen linePen = new System.Drawing.Pen(lineBrush);
			graphics.DrawLine(linePen, shadowBounds.X + 3, shadowBounds.Bottom, shadowBounds.Right - 1, shadowBounds.Bottom);
			linePen.Dispose();
			lineBrush.Dispose();
			lineBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(shadowBounds.X, shadowBounds.Y + 1, shadowBounds.Width, shadowBounds.Height),
 System.Drawing.Color.Transparent, glowColor, 90);
			lineBrush.SetSigmaBellShape(0.5f, 0.95f);
			linePen = new System.Drawing.Pen(lineBrush);
			graphics.DrawLine(linePen, shadowBounds.Right, shadowBounds.Y + 2, shadowBounds.Right, shadowBounds.Bottom);
			linePen.Dispose();
			lineBrush.Dispose();

			Brush brush = new SolidBrush(fillColor);
			Pen pen = new Pen(fillColor);
			// A fill-coloured line is drawn first along the bottom and right sides, from (3, 11)
			// to (8, 11) and up to (8, 6). It reaches one pixel beyond the polygon's ends and
			// covers its cut corner at (8, 11).
			graphics.DrawLines(pen, new Point[] {
					new Point(bounds.X - 1, bounds.Bottom),
					new Point(bounds.X + bounds.Width / 2, bounds.Bottom),
					new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2 - 1)});
			pen.Dispose();
			Point[] pArray = new Point[6];
			// The six points trace a triangle pointing to the lower right with trimmed corners:
			// (4, 11), (7, 11), (8, 10), (8, 7), (7, 7), (4, 10). It is filled first and then
			// outlined in the border colour.
			pArray[0] = new Point(bounds.X, bounds.Bottom);
			pArray[1] = new Point(bounds.X + bounds.Width / 2 - 1, bounds.Bottom);
			pArray[2] = new Point(bounds.X + bounds.Width / 2, bounds.Bottom - 1);
			pArray[3] = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			pArray[4] = new Point(bounds.X + bounds.Width / 2 - 1, bounds.Y + bounds.Height / 2);
			pArray[5] = new Point(bounds.X, bounds.Bottom - 1);
			pen = new Pen(borderColor);
			graphics.FillPolygon(brush, pArray);
			graphics.DrawPolygon(pen, pArray);
			pen.Dispose();
			brush.Dispose();
		}
	}
	class JNSAA {
		public JNSAA()
		{
		}
	}
}
