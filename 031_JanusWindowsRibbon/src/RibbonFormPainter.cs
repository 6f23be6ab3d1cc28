using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Contains static methods that provide drawing functionality inside a ribbon form.
	/// </summary>
	internal class RibbonFormPainter
	{
		/// <summary>
		/// Draws a solid triangle one horizontal row at a time, each row two pixels shorter than
		/// the one before. direction is added to y after every row, so a positive value gives a
		/// downward-pointing arrow and a negative value gives an upward one; a magnitude above 1
		/// leaves gaps between rows. For example, bounds 16 wide gives rows of 7, 5, 3 and 1
		/// pixels.
		/// </summary>
		internal static void DrawVerticalArrow(Graphics graphics, Rectangle bounds, int direction, bool shaded, Color color)
		{
			// The arrow's widest row is half the bounds width, made odd so that cutting one pixel
			// from each side per row ends on a single-pixel tip. A width of 16 gives 8, which
			// becomes 7; a width of 0 or 1 gives -1, and the loop below then draws nothing.
			int length = bounds.Width / 2;
			if (length % 2 == 0)
			{
				length--;
			}
			// Number of rows: for length 7 this is 7 / 2 + 1 = 4, matching rows of 7, 5, 3 and 1.
			int depth = length / 2 + 1;
			int y;
			if (direction > 0)
			{
				// A downward arrow starts at the top of a band depth rows tall, centred vertically
				// in bounds.
				y = bounds.Top + (bounds.Height - depth) / 2;
			}
			else
			{
				// An upward arrow starts on the last row of that same centred band and climbs, so
				// both directions fill the same rows.
				y = bounds.Top + (bounds.Height - depth) / 2 + depth - 1;
			}
			// Centres the widest row horizontally. Each later row moves x one pixel right, which
			// keeps it centred under the row before.
			int x = bounds.Left + (bounds.Width - length) / 2;
			Pen pen = null;
			if (shaded)
			{
				// The shaded pen's gradient rectangle is twice the arrow's size and starts half a
				// size up and to the left. The arrow therefore sits in its middle, where the black
				// shades from alpha 80 toward alpha 245 along the diagonal.
				Rectangle rectangle = new Rectangle(x - length / 2, y - depth / 2, length * 2, depth * 2);
				Color color1 = Color.FromArgb(80, Color.Black);
				Color color2 = Color.FromArgb(245, Color.Black);
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.ForwardDiagonal);
				pen = new Pen(linearGradientBrush);
				linearGradientBrush.Dispose();
			}
			else
			{
				pen = new Pen(color);
			}
			// length stays odd, so it steps 7, 5, 3, 1 and then -1, and the loop ends right after
			// the one-pixel row.
			while (length >= 0)
			{
				// On the one-pixel row the integer form would have both ends at x. A half-pixel
				// float segment gives the tip a non-zero length.
				if (length == 1)
				{
					graphics.DrawLine(pen, (float)x, (float)y, (float)x + 0.5f, (float)y);
				}
				else
				{
					graphics.DrawLine(pen, x, y, x + length - 1, y);
				}
				x++;
				length -= 2;
				y += direction;
			}
			pen.Dispose();
		}

		/// <summary>
		/// Same row-by-row triangle as DrawVerticalArrow, turned on its side: each column is two
		/// pixels shorter than the last and x moves by direction after each one. A positive
		/// direction points right and a negative one points left. The arrow length is still taken
		/// from bounds.Width and centred against bounds.Height.
		/// </summary>
		internal static void DrawHorizontalArrow(Graphics graphics, Rectangle bounds, int direction, bool shaded, Color color)
		{
			int length = bounds.Width / 2;
			if (length % 2 == 0)
			{
				length--;
			}
			int depth = length / 2 + 1;
			int y;
			int x;
			if (direction > 0)
			{
				// A right-pointing arrow starts at the left column of a band depth columns wide,
				// centred in bounds; a left-pointing one starts at that band's right column.
				x = bounds.Left + (bounds.Width - depth) / 2;
			}
			else
			{
				x = bounds.Left + (bounds.Width - depth) / 2 + depth - 1;
			}
			// Centres the tallest column vertically. Each later column starts one row lower, so it
			// stays centred.
			y = bounds.Top + (bounds.Height - length) / 2;
			Pen pen = null;
			if (shaded)
			{
				Rectangle rectangle = new Rectangle(x - depth / 2, y - length / 2, depth * 2, length * 2);
				Color color1 = Color.FromArgb(80, Color.Black);
				Color color2 = Color.FromArgb(245, Color.Black);
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.ForwardDiagonal);
				pen = new Pen(linearGradientBrush);
				linearGradientBrush.Dispose();
			}
			else
			{
				pen = new Pen(color);
			}
			while (length >= 0)
			{
				if (length == 1)
				{
					// The one-pixel column is drawn as a short horizontal segment from the
					// previous column to this one, so the tip has a non-zero length.
					graphics.DrawLine(pen, x - direction, y, x, y);
				}
				else
				{
					graphics.DrawLine(pen, x, y, x, y + length - 1);
				}
				x += direction;
				length -= 2;
				y++;
			}
			pen.Dispose();
		}

		/// <summary>
		/// Paints the round button in one look. First comes a thick, half-transparent gradient ring
		/// with extra arcs. Then the ellipse is filled with an upper gradient, a darker lower half
		/// is painted over it, a radial glow rises from the bottom centre, and a final outline is
		/// drawn whose opacity changes with height. Antialiasing is on throughout and the caller's
		/// SmoothingMode is restored at the end.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rectangle = bounds;
			Pen pen;
			LinearGradientBrush linearGradientBrush = null;
			// Horizontal gradient (angle 0) at alpha 128 for the 3-pixel ring, spread over bounds
			// grown by one pixel on each side.
			linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(128, colors.bF), Color.FromArgb(128, colors.bG), 0f);
			Pen pen2 = new Pen(Color.FromArgb(96, colors.bF), 2f);
			rectangle = Rectangle.Inflate(bounds, 1, 1);
			rectangle.Height--;
			pen = new Pen(linearGradientBrush, 3f);
			// bounds shrinks by one pixel on every side here, and every later shape in this method
			// uses the smaller value. The 3-pixel pen, centred on this ellipse, reaches about half
			// a pixel past the caller's bounds.
			bounds.Inflate(-1, -1);
			graphics.DrawEllipse(pen, bounds);
			// GDI+ angles run clockwise from the positive x axis, so 90° to 180° is the
			// bottom-left quarter. It gets a second, 2-pixel stroke at alpha 96.
			graphics.DrawArc(pen2, bounds, 90f, 90f);
			rectangle = bounds;
			rectangle.Width++;
			// Starting at 180° and sweeping 270° covers left, top and right and ends at the
			// bottom. This strokes every part of the ring except the bottom-left quarter a second
			// time, on a rectangle one pixel wider.
			graphics.DrawArc(pen, rectangle, 180f, 270f);
			pen2.Dispose();
			pen.Dispose();
			linearGradientBrush.Dispose();
			rectangle = bounds;
			// The brush covers only the top half plus one row, but the fill below covers the whole
			// ellipse. With the brush's default tiling the gradient repeats in the lower half, and
			// the lower-half fill further down paints over that part.
			rectangle.Height = rectangle.Height / 2 + 1;
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, colors.bI, colors.bJ, LinearGradientMode.Vertical);
			graphics.FillEllipse(linearGradientBrush2, bounds);
			linearGradientBrush2.Dispose();
			rectangle = bounds;
			// Rectangle for the lower gradient: the bottom half of bounds, raised by one row so it
			// meets the upper fill.
			rectangle.Y += rectangle.Height / 2;
			rectangle.Height = rectangle.Height / 2;
			rectangle.Offset(0, -1);
			linearGradientBrush2 = new LinearGradientBrush(rectangle, colors.bK, colors.bL, LinearGradientMode.Vertical);
			GraphicsPath graphicsPath = new GraphicsPath();
			rectangle = bounds;
			// The ellipse is raised one row, and an arc from 0° to 180° keeps its lower half.
			// FillPath closes the arc with a straight chord, so this fills a half-disc.
			rectangle.Y--;
			graphicsPath.AddArc(rectangle, 0f, 180f);
			graphics.FillPath(linearGradientBrush2, graphicsPath);
			linearGradientBrush2.Dispose();
			graphicsPath.Dispose();
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
			// For a PathGradientBrush, blend position 0 is the path boundary and 1 is the centre
			// point. The factors give 80% of the centre colour halfway in, fading to the
			// transparent surround colour at the rim.
			Blend blend = new Blend();
			blend.Factors = new float[]
			{
				0f,
				0.8f,
				1f
			};
			blend.Positions = new float[]
			{
				0f,
				0.5f,
				1f
			};
			pathGradientBrush.Blend = blend;
			// The glow's centre sits on the bottom edge at mid-width, so the colour spreads up
			// from the bottom of the button.
			pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)bounds.Bottom);
			pathGradientBrush.CenterColor = colors.bM;
			pathGradientBrush.SurroundColors = new Color[]
			{
				Color.Transparent
			};
			graphics.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			graphicsPath.Dispose();
			// A vertical (90°) outline gradient from opaque to alpha 128. SetSigmaBellShape(0.5)
			// peaks the second colour at mid-height, so the ring is most opaque at the top and
			// bottom and most transparent at its sides.
			linearGradientBrush2 = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(255, colors.bH), Color.FromArgb(128, colors.bH), 90f);
			linearGradientBrush2.SetSigmaBellShape(0.5f);
			pen = new Pen(linearGradientBrush2);
			graphics.DrawEllipse(pen, bounds);
			pen.Dispose();
			linearGradientBrush2.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}


		/// <summary>
		/// Paints the round button with every layer scaled by alpha, which must be 0 to 255 because
		/// Color.FromArgb rejects values outside that range. It draws the ring (colours chosen by
		/// comparing colors.a() with the enum's default value), a heavier arc at lower right, the
		/// upper gradient, a thin white top arc, the lower half, a coloured glow, a white glow and
		/// the outline. The caller's SmoothingMode is restored at the end.
		/// </summary>
		internal static void DrawApplicationButtonGlow(Graphics graphics, Rectangle bounds, int alpha, RibbonColors colors)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen;
			LinearGradientBrush linearGradientBrush = null;
			if (colors.a() == default(VisualStyle))
			{
				// The ring uses half the requested alpha; for example, alpha 255 gives 127 after
				// integer division.
				linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(alpha / 2, colors.bF), Color.FromArgb(alpha / 2, colors.bG), 0f);
			}
			else
			{
				linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(alpha / 2, colors.aJ), Color.FromArgb(alpha / 2, colors.aK), 0f);
			}
			Rectangle rectangle = Rectangle.Inflate(bounds, 1, 1);
			rectangle.Height--;
			pen = new Pen(linearGradientBrush, 3f);
			bounds.Inflate(-1, -1);
			graphics.DrawEllipse(pen, bounds);
			// Sweeping 270° from 180° strokes the left, top and right of the ring a second time
			// with the same 3-pixel pen.
			graphics.DrawArc(pen, bounds, 180f, 270f);
			rectangle = bounds;
			rectangle.Width++;
			pen.Dispose();
			pen = new Pen(linearGradientBrush, 4f);
			// A 4-pixel pen from -15° through 90° thickens the lower-right part of the ring,
			// starting just above the right-hand point.
			graphics.DrawArc(pen, bounds, -15f, 105f);
			pen.Dispose();
			linearGradientBrush.Dispose();
			rectangle = bounds;
			rectangle.Height = rectangle.Height / 2 + 1;
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.bO), Color.FromArgb(alpha, colors.bP), LinearGradientMode.Vertical);
			graphics.FillEllipse(linearGradientBrush2, bounds);
			linearGradientBrush2.Dispose();
			pen = new Pen(Color.FromArgb(alpha / 4, Color.White), 1f);
			// One pixel inside the ellipse, the arc from 180° sweeping 180° covers the upper half.
			// It is drawn at a quarter of alpha in white, so alpha 255 gives 63.
			graphics.DrawArc(pen, new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2), 180f, 180f);
			pen.Dispose();
			rectangle = bounds;
			rectangle.Y += rectangle.Height / 2;
			rectangle.Height = rectangle.Height / 2;
			rectangle.Offset(0, -1);
			linearGradientBrush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.bQ), Color.FromArgb(alpha, colors.bR), LinearGradientMode.Vertical);
			GraphicsPath graphicsPath = new GraphicsPath();
			rectangle = bounds;
			// The lower half-disc is drawn from an ellipse raised by one row, the same way as in
			// the other round-button routines.
			rectangle.Offset(0, -1);
			graphicsPath.AddArc(rectangle, 0f, 180f);
			graphics.FillPath(linearGradientBrush2, graphicsPath);
			linearGradientBrush2.Dispose();
			graphicsPath.Dispose();
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
			Blend blend = new Blend();
			blend.Factors = new float[]
			{
				0f,
				0.8f,
				1f
			};
			// The glow reaches 80% of its centre colour 60% of the way in from the rim, a little
			// further in than the 50% used in the plain look.
			blend.Positions = new float[]
			{
				0f,
				0.6f,
				1f
			};
			pathGradientBrush.Blend = blend;
			pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)bounds.Bottom);
			pathGradientBrush.CenterColor = Color.FromArgb(alpha, colors.bS);
			pathGradientBrush.SurroundColors = new Color[]
			{
				Color.Transparent
			};
			graphics.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			// A second path brush on the same ellipse adds a white glow. With factors of 0.3 at
			// position 0.8 it stays faint until close to the bottom-centre point.
			pathGradientBrush = new PathGradientBrush(graphicsPath);
			blend = new Blend();
			blend.Factors = new float[]
			{
				0f,
				0.3f,
				1f
			};
			blend.Positions = new float[]
			{
				0f,
				0.8f,
				1f
			};
			pathGradientBrush.Blend = blend;
			pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)bounds.Bottom);
			// alpha * 8 / 10 keeps 80% of the alpha with integer maths; alpha 255 gives 204.
			// Multiplying first avoids the loss that 8 / 10 == 0 would cause.
			pathGradientBrush.CenterColor = Color.FromArgb(alpha * 8 / 10, Color.White);
			pathGradientBrush.SurroundColors = new Color[]
			{
				Color.Transparent
			};
			graphics.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			graphicsPath.Dispose();
			pen = new Pen(Color.FromArgb(alpha, colors.bN));
			graphics.DrawEllipse(pen, bounds);
			pen.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a third look of the round button. It has the same ring as the first look (the
		/// ring colour again depends on comparing colors.a() with the enum default), an upper fill
		/// with a bell-shaped gradient, a white ring two pixels in, the lower half, a coloured glow
		/// and a white glow from the bottom centre, and an outline drawn one pixel inside the
		/// already reduced bounds. The caller's SmoothingMode is restored at the end.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen;
			LinearGradientBrush linearGradientBrush = null;
			if (colors.a() == default(VisualStyle))
			{
				linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(128, colors.bF), Color.FromArgb(128, colors.bG), 0f);
			}
			else
			{
				linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(128, colors.aY), Color.FromArgb(128, colors.aY), 0f);
			}
			Pen pen2 = new Pen(Color.FromArgb(96, colors.bF), 2f);
			Rectangle rectangle = Rectangle.Inflate(bounds, 1, 1);
			rectangle.Height--;
			pen = new Pen(linearGradientBrush, 3f);
			bounds.Inflate(-1, -1);
			graphics.DrawEllipse(pen, bounds);
			graphics.DrawArc(pen2, bounds, 90f, 90f);
			rectangle = bounds;
			rectangle.Width++;
			graphics.DrawArc(pen, rectangle, 180f, 270f);
			pen2.Dispose();
			pen.Dispose();
			linearGradientBrush.Dispose();
			rectangle = bounds;
			rectangle.Height = rectangle.Height / 2 + 1;
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, colors.bU, colors.bV, LinearGradientMode.Vertical);
			// SetSigmaBellShape(0.8, 0.5) puts the peak of the second colour 80% of the way down
			// the brush rectangle, at half strength. The top of the button keeps most of the first
			// colour.
			linearGradientBrush2.SetSigmaBellShape(0.8f, 0.5f);
			graphics.FillEllipse(linearGradientBrush2, bounds);
			linearGradientBrush2.Dispose();
			pen = new Pen(Color.FromArgb(128, Color.White));
			// A half-transparent white ring two pixels inside the ellipse. It is drawn before the
			// lower fill, so that fill partly covers the ring's bottom half.
			graphics.DrawEllipse(pen, Rectangle.Inflate(bounds, -2, -2));
			pen.Dispose();
			rectangle = bounds;
			rectangle.Y += rectangle.Height / 2;
			rectangle.Height = rectangle.Height / 2;
			rectangle.Offset(0, -1);
			linearGradientBrush2 = new LinearGradientBrush(rectangle, colors.bW, colors.bX, LinearGradientMode.Vertical);
			GraphicsPath graphicsPath = new GraphicsPath();
			rectangle = bounds;
			rectangle.Offset(0, -1);
			graphicsPath.AddArc(rectangle, 0f, 180f);
			graphics.FillPath(linearGradientBrush2, graphicsPath);
			linearGradientBrush2.Dispose();
			graphicsPath.Dispose();
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds);
			graphicsPath.Dispose();
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
			Blend blend = new Blend();
			blend.Factors = new float[]
			{
				0f,
				0.8f,
				1f
			};
			blend.Positions = new float[]
			{
				0f,
				0.6f,
				1f
			};
			pathGradientBrush.Blend = blend;
			pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)bounds.Bottom);
			pathGradientBrush.CenterColor = colors.bY;
			pathGradientBrush.SurroundColors = new Color[]
			{
				Color.Transparent
			};
			graphics.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			// White glow: alpha 190 at the bottom-centre point, fading to fully transparent white
			// at the rim. With factor 0.15 at position 0.7 it stays weak until near the centre
			// point.
			pathGradientBrush = new PathGradientBrush(graphicsPath);
			blend = new Blend();
			blend.Factors = new float[]
			{
				0f,
				0.15f,
				1f
			};
			blend.Positions = new float[]
			{
				0f,
				0.7f,
				1f
			};
			pathGradientBrush.Blend = blend;
			pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + bounds.Width / 2), (float)bounds.Bottom);
			pathGradientBrush.CenterColor = Color.FromArgb(190, Color.White);
			pathGradientBrush.SurroundColors = new Color[]
			{
				Color.FromArgb(0, Color.White)
			};
			graphics.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			graphicsPath.Dispose();
			pen = new Pen(colors.bT);
			graphics.DrawEllipse(pen, Rectangle.Inflate(bounds, -1, -1));
			pen.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Fills a rectangle as two stacked vertical-gradient bands, with the upper band about 37%
		/// of bounds.Height tall. It returns the lower band, which callers pass to DrawGlow.
		/// SmoothingMode is left at None, and the caller resets it afterwards.
		/// </summary>
		private static Rectangle FillGlassGradient(Graphics graphics, Rectangle rectangle, Rectangle bounds, bool extend, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd)
		{
			int alpha = 255;
			graphics.SmoothingMode = SmoothingMode.None;
			// The width loses one pixel, which carries into both bands and into the returned
			// rectangle.
			rectangle.Width--;
			// Split point as a fraction of the full bounds height. For bounds.Height 22, 22 * 0.37
			// = 8.14 rounds to 8, so split is 7 and the upper band is 8 rows tall. Math.Round on a
			// double rounds halves to even.
			int split = Convert.ToInt32(Math.Round((double)(bounds.Height * 0.37f))) - 1;
			rectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, split + 1);
			// extend makes the upper band two rows taller, and the lower band's start moves down
			// by the same two rows further on.
			if (extend)
			{
				rectangle.Height += 2;
			}
			Rectangle rect = rectangle;
			// The brush rectangle starts one row above the band and ends one row below it. The
			// filled rows therefore lie inside the gradient's range and never reach the point
			// where the tiled gradient starts over.
			rect.Y--;
			rect.Height += 2;
			Brush brush = new LinearGradientBrush(rect, Color.FromArgb(alpha, topStart), Color.FromArgb(alpha, topEnd), LinearGradientMode.Vertical);
			// The upper fill is one row taller than the band, so it overlaps the first row of the
			// lower band and no seam is left between them.
			rectangle.Height++;
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			// The lower band starts split rows below the original top, which is one row above the
			// end of the upper band. It ends two rows above bounds.Bottom.
			rectangle = Rectangle.FromLTRB(rectangle.X, rectangle.Y + split, rectangle.Right, bounds.Bottom - 2);
			if (extend)
			{
				rectangle.Y += 2;
			}
			rect = rectangle;
			brush = new LinearGradientBrush(rect, Color.FromArgb(alpha, bottomStart), Color.FromArgb(alpha, bottomEnd), LinearGradientMode.Vertical);
			// The lower band's fill starts one row below its gradient rectangle. That shifted
			// rectangle is what gets returned. A LinearGradientBrush cannot be made on an empty
			// rectangle, so bounds must be tall enough for this band to have a positive height.
			rectangle.Y++;
			rectangle.Height--;
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			return rectangle;
		}

		/// <summary>
		/// Fills a rectangle as two vertical-gradient bands of equal height and returns the lower
		/// one for glow placement. Unlike FillGlassGradient it checks each brush rectangle and
		/// skips a band whose height is not positive. The colours are used exactly as passed,
		/// without an alpha override.
		/// </summary>
		private static Rectangle FillHalfGradient(Graphics graphics, Rectangle rectangle, Rectangle bounds, bool extend, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd)
		{
			rectangle.Width--;
			// For a height of 20 the upper band covers rows 0 to 9. The lower band starts at row
			// 10 and runs to two rows above bounds.Bottom.
			int half = rectangle.Height / 2;
			rectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, half);
			if (extend)
			{
				rectangle.Height += 2;
			}
			Rectangle rect = rectangle;
			// Each brush rectangle starts one row above its band, so the band's first row already
			// shows a slight step away from the start colour.
			rect.Y--;
			rect.Height++;
			Brush brush;
			if (rect.Height > 0)
			{
				brush = new LinearGradientBrush(rect, topStart, topEnd, LinearGradientMode.Vertical);
				graphics.FillRectangle(brush, rectangle);
				brush.Dispose();
			}
			rectangle = Rectangle.FromLTRB(rectangle.X, rectangle.Y + half, rectangle.Right, bounds.Bottom - 2);
			if (extend)
			{
				rectangle.Y += 2;
			}
			rect = rectangle;
			rect.Y--;
			rect.Height++;
			if (rect.Height > 0)
			{
				brush = new LinearGradientBrush(rect, bottomStart, bottomEnd, LinearGradientMode.Vertical);
				graphics.FillRectangle(brush, rectangle);
				brush.Dispose();
			}
			return rectangle;
		}

		/// <summary>
		/// Like the half and glass fills, but the four colours are first passed through
		/// RibbonUtilities.BlendColors with white using amount, and the split falls near a quarter
		/// of the height. The lower band reaches all the way to bounds.Bottom, and the width is not
		/// reduced. The lower band is returned.
		/// </summary>
		private static Rectangle FillLightenedGradient(Graphics graphics, Rectangle rectangle, Rectangle bounds, bool extend, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd, float amount)
		{
			topStart = RibbonUtilities.BlendColors(topStart, Color.White, amount);
			topEnd = RibbonUtilities.BlendColors(topEnd, Color.White, amount);
			bottomStart = RibbonUtilities.BlendColors(bottomStart, Color.White, amount);
			bottomEnd = RibbonUtilities.BlendColors(bottomEnd, Color.White, amount);
			// height / 4 + 1, plus one more when the height is not a multiple of 4. A height of 16
			// gives 5, and a height of 18 gives 4 + 1 + 1 = 6.
			int split = rectangle.Height / 4 + 1;
			if (rectangle.Height % 4 != 0)
			{
				split++;
			}
			rectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, split);
			if (extend)
			{
				rectangle.Height += 2;
			}
			Rectangle rect = rectangle;
			rect.Y--;
			rect.Height += 2;
			Brush brush = new LinearGradientBrush(rect, topStart, topEnd, LinearGradientMode.Vertical);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			rectangle = Rectangle.FromLTRB(rectangle.X, rectangle.Y + split, rectangle.Right, bounds.Bottom);
			if (extend)
			{
				rectangle.Y += 2;
			}
			rect = rectangle;
			rect.Y--;
			rect.Height++;
			brush = new LinearGradientBrush(rect, bottomStart, bottomEnd, LinearGradientMode.Vertical);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			return rectangle;
		}

		/// <summary>
		/// Paints a soft elliptical highlight across the top edge of bounds. The ellipse is 15 rows
		/// tall, starts 8 rows above bounds.Top and spans the middle part of the width. Its centre
		/// point is on the top edge, so the colour is strongest there and fades to transparent at
		/// the ellipse rim. Nothing is clipped to bounds, so the upper half falls above it.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = Rectangle.Empty;
			// The incoming colour's alpha is replaced by 180.
			color = Color.FromArgb(180, color);
			// The width is bounds.Width / 3 * 2 in integer maths, so 50 gives 16 * 2 = 32, placed
			// bounds.Width / 6 = 8 pixels in from the left.
			rectangle = new Rectangle(bounds.X + bounds.Width / 6, bounds.Top - 8, bounds.Width / 3 * 2, 15);
			// An empty ellipse rectangle would make the path brush invalid, so very narrow bounds
			// draw nothing.
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddEllipse(rectangle);
				PathGradientBrush brush = new PathGradientBrush(graphicsPath);
				brush.CenterColor = color;
				brush.SurroundColors = new Color[] { Color.FromArgb(0, color) };
				brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, bounds.Y);
				graphics.FillRectangle(brush, rectangle);
				brush.Dispose();
				graphicsPath.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}
		/// <summary>
		/// Paints a glow that rises from the bottom edge, clipped to bounds. The ellipse starts 10
		/// rows below the top, extends 20 rows past the bottom and spans all but about a third of
		/// the width. Its centre point is at the bottom centre of bounds. The caller's clip and
		/// SmoothingMode are restored at the end.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = Rectangle.Empty;
			// bounds.Width - bounds.Width / 3 keeps the remainder: a width of 50 gives 34, while
			// the top-highlight overload gives 32 for the same width.
			rectangle = new Rectangle(bounds.X + bounds.Width / 6, bounds.Top + 10, bounds.Width - bounds.Width / 3, bounds.Height + 20);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				Region clip = graphics.Clip;
				// Clipping to bounds keeps the parts of the ellipse below bounds off the surface.
				Region region = new Region(bounds);
				graphics.Clip = region;
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddEllipse(rectangle);
				PathGradientBrush brush = new PathGradientBrush(graphicsPath);
				brush.CenterColor = color;
				brush.SurroundColors = new Color[] { Color.FromArgb(0, color) };
				brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, bounds.Y + bounds.Height);
				graphics.FillRectangle(brush, bounds);
				brush.Dispose();
				graphics.Clip = clip;
				region.Dispose();
				clip.Dispose();
				graphicsPath.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}
		/// <summary>
		/// Paints a glow whose ellipse starts at the vertical middle of bounds and is as tall as
		/// bounds, so only its upper half is inside the clip. The centre point is on the bottom
		/// edge at mid-width. The clip and SmoothingMode are restored at the end.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = Rectangle.Empty;
			rectangle = new Rectangle(bounds.X, bounds.Top + bounds.Height / 2, bounds.Width, bounds.Height);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				Region clip = graphics.Clip;
				Region region = new Region(bounds);
				graphics.Clip = region;
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddEllipse(rectangle);
				PathGradientBrush brush = new PathGradientBrush(graphicsPath);
				brush.CenterColor = color;
				brush.SurroundColors = new Color[] { Color.FromArgb(0, color) };
				brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, bounds.Y + bounds.Height);
				graphics.FillRectangle(brush, bounds);
				brush.Dispose();
				graphics.Clip = clip;
				region.Dispose();
				clip.Dispose();
				graphicsPath.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}

		/// <summary>
		/// Paints flat elliptical glows that overhang bounds by a third of its width on each side,
		/// clipped to bounds. A 20-row ellipse centred on the bottom edge is filled twice, first
		/// with a fixed colour and then with 125-alpha white. An 18-row ellipse centred on the top
		/// edge gets a 100-alpha white fill. The colour argument is reassigned before it is read.
		/// </summary>
		internal static void d(Graphics graphics, Rectangle bounds, Color color)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				Region clip = graphics.Clip;
				Region region = new Region(bounds);
				graphics.Clip = region;
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// Horizontally the ellipse starts bounds.Width / 3 to the left and is bounds.Width
				// + 2 * (bounds.Width / 3) wide. A width of 30 gives an ellipse from X - 10 that
				// is 50 wide.
				Rectangle rectangle = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top + bounds.Height - 10, bounds.Width + bounds.Width / 3 * 2, 20);
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					PathGradientBrush brush = new PathGradientBrush(graphicsPath);
					color = Color.FromArgb(255, 252, 219);
					brush.CenterColor = color;
					brush.SurroundColors = new Color[] { Color.FromArgb(0, Color.White) };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
					graphics.FillPath(brush, graphicsPath);
					// The second pass reuses the same brush with only its centre colour changed,
					// so the white is layered over the first fill in the same elliptical falloff.
					brush.CenterColor = Color.FromArgb(125, Color.White);
					graphics.FillPath(brush, graphicsPath);
					graphicsPath.Dispose();
					brush.Dispose();
					rectangle = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top - 9, bounds.Width + bounds.Width / 3 * 2, 18);
					graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					brush = new PathGradientBrush(graphicsPath);
					color = Color.FromArgb(100, Color.White);
					brush.CenterColor = color;
					brush.SurroundColors = new Color[] { Color.Transparent };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
					graphics.FillPath(brush, graphicsPath);
					brush.Dispose();
				}
				graphics.Clip = clip;
				region.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}
		/// <summary>
		/// Paints a faint highlight on the four edges of bounds, then the same pair of bottom and
		/// top elliptical glows as the fixed-colour overload, but with the caller's colour at the
		/// bottom and a flatter 14-row ellipse at the top. Everything is clipped to bounds, and the
		/// clip and SmoothingMode are restored.
		/// </summary>
		internal static void e(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = Rectangle.Empty;
			rectangle = bounds;
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				Region clip = graphics.Clip;
				Region region = new Region(bounds);
				graphics.Clip = region;
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(rectangle);
				PathGradientBrush brush = new PathGradientBrush(graphicsPath);
				// The rectangle path brush runs from Color.Empty (all four components zero, so
				// fully transparent) at the centre to 10-alpha white at the boundary. Only the
				// edges of bounds get any tint.
				brush.CenterColor = Color.Empty;
				brush.SurroundColors = new Color[] { Color.FromArgb(10, Color.White) };
				brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
				graphics.FillRectangle(brush, bounds);
				brush.Dispose();
				graphicsPath.Dispose();
				rectangle = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top + bounds.Height - 9, bounds.Width + bounds.Width / 3 * 2, 18);
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					brush = new PathGradientBrush(graphicsPath);
					brush.CenterColor = color;
					brush.SurroundColors = new Color[] { Color.FromArgb(0, Color.White) };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
					graphics.FillPath(brush, graphicsPath);
					brush.CenterColor = Color.FromArgb(125, Color.White);
					graphics.FillPath(brush, graphicsPath);
					graphicsPath.Dispose();
					brush.Dispose();
					rectangle = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top - 7, bounds.Width + bounds.Width / 3 * 2, 14);
					graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					brush = new PathGradientBrush(graphicsPath);
					color = Color.FromArgb(100, Color.White);
					brush.CenterColor = color;
					brush.SurroundColors = new Color[] { Color.Transparent };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
					graphics.FillPath(brush, graphicsPath);
					brush.Dispose();
				}
				graphics.Clip = clip;
				region.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}
		/// <summary>
		/// Paints wide, bell-shaped glows clipped to bounds. The ellipses are 22 rows tall, centred
		/// on the bottom and top edges, overhang by a quarter of the width on each side, and have
		/// their centre points shifted 4 rows down. The bottom one is filled at full colour and
		/// then at alpha 55; the top one at alpha 35. The clip and SmoothingMode are restored.
		/// </summary>
		internal static void f(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = Rectangle.Empty;
			rectangle = bounds;
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				Region clip = graphics.Clip;
				Region region = new Region(bounds);
				graphics.Clip = region;
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				rectangle = new Rectangle(bounds.X - bounds.Width / 4, bounds.Top + bounds.Height - 11, bounds.Width + bounds.Width / 2, 22);
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					PathGradientBrush brush = new PathGradientBrush(graphicsPath);
					brush.CenterColor = color;
					// The surround colour keeps alpha 8, so the rim of the ellipse still carries a
					// faint tint instead of fading to nothing.
					brush.SurroundColors = new Color[] { Color.FromArgb(8, color) };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2 + 4);
					// SetSigmaBellShape(0.5) makes the falloff from the centre point follow a bell
					// curve instead of a straight line.
					brush.SetSigmaBellShape(0.5f);
					graphics.FillPath(brush, graphicsPath);
					brush.CenterColor = Color.FromArgb(55, color);
					graphics.FillPath(brush, graphicsPath);
					graphicsPath.Dispose();
					brush.Dispose();
					rectangle = new Rectangle(bounds.X - bounds.Width / 4, bounds.Top - 11, bounds.Width + bounds.Width / 2, 22);
					graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(rectangle);
					brush = new PathGradientBrush(graphicsPath);
					brush.CenterColor = Color.FromArgb(35, color);
					brush.SurroundColors = new Color[] { Color.Transparent };
					brush.CenterPoint = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2 + 4);
					brush.SetSigmaBellShape(0.5f);
					graphics.FillPath(brush, graphicsPath);
					brush.Dispose();
				}
				graphics.Clip = clip;
				region.Dispose();
				graphics.SmoothingMode = smoothingMode;
			}
		}

		/// <summary>
		/// Fills bounds with a radial glow centred on its bottom edge, clipped to bounds. The wide
		/// form uses an ellipse that overhangs by a quarter of the width and keeps an 8-alpha rim.
		/// The narrow form overhangs by an eighth and fades to transparent. SmoothingMode is set to
		/// AntiAlias and left that way, so the callers set it again afterwards. The caller's clip
		/// is restored.
		/// </summary>
		private static void DrawGlow(Graphics graphics, Rectangle bounds, Color color, bool wide)
		{
			Rectangle rectangle = Rectangle.Empty;
			if (!wide)
			{
				// The ellipse is twice as tall as bounds and starts at its top, so the half inside
				// the clip is the upper half, with the centre point on the bottom edge.
				rectangle = new Rectangle(bounds.X - bounds.Width / 8, bounds.Top + 1, bounds.Width + bounds.Width / 4, bounds.Height * 2 - 2);
			}
			else
			{
				rectangle = new Rectangle(bounds.X - bounds.Width / 4, bounds.Top - 1, bounds.Width + bounds.Width / 2, bounds.Height * 2 + 2);
			}
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				Region clip = graphics.Clip;
				Region region = new Region(bounds);
				graphics.Clip = region;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddEllipse(rectangle);
				PathGradientBrush brush = new PathGradientBrush(graphicsPath);
				brush.CenterColor = color;
				if (wide)
				{
					brush.SurroundColors = new Color[] { Color.FromArgb(8, color) };
				}
				else
				{
					brush.SurroundColors = new Color[] { Color.Transparent };
				}
				brush.CenterPoint = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height);
				graphics.FillRectangle(brush, bounds);
				brush.Dispose();
				graphics.Clip = clip;
				region.Dispose();
				clip.Dispose();
				graphicsPath.Dispose();
			}
		}

		/// <summary>
		/// Paints a button background with a gradient border, a two-band fill, glows, an inner
		/// border and a top shine. A colour set whose colors.a() equals VisualStyle.Office2010 goes
		/// to the flat routine f instead. simple picks the half-gradient fill and drops the second
		/// glow and the side shading; it also makes the top shine one row shorter. The caller's
		/// SmoothingMode is restored at the end.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				f(graphics, bounds, colors);
				return;
			}
			int alpha = 255;
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.None;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
			// The border brush starts one row above bounds and is one row taller, so the top and
			// bottom border rows are inside the gradient's range.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.aX), Color.FromArgb(alpha, colors.aY), LinearGradientMode.Vertical);
			// Blend with positions {0, 0.63, 1} and factors {0, 0, 1}: the first colour holds for
			// the upper 63% and then blends fully into the second by the bottom.
			Blend blend = new Blend();
			float[] positions = new float[3];
			positions[1] = 0.63f;
			positions[2] = 1f;
			blend.Positions = positions;
			float[] factors = new float[3];
			factors[2] = 1f;
			blend.Factors = factors;
			linearGradientBrush.Blend = blend;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				// Eight segments trace the rectangle's edge with the corner pixel left out at all
				// four corners. This is the same outline that a(graphics, bounds, pen,
				// BorderFlags.All) produces.
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush.Dispose();
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			if (simple)
			{
				// extend is true, so the upper band is two rows taller and the lower band starts
				// two rows lower. The returned lower band is where the glows go.
				r = FillHalfGradient(graphics, r, bounds, true, colors.aZ, colors.ba, colors.bd, colors.be);
			}
			else
			{
				r = FillGlassGradient(graphics, r, bounds, true, colors.aZ, colors.ba, colors.bd, colors.be);
			}
			DrawGlow(graphics, r, colors.bb, true);
			if (!simple)
			{
				DrawGlow(graphics, r, colors.bc, false);
			}
			// r goes back to the full inner rectangle for the side shading below, replacing the
			// band returned by the fill.
			r = Rectangle.Inflate(bounds, -1, -1);
			rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			// The inner border's gradient rectangle starts one row up and is three rows taller
			// than the inner rectangle.
			rectangle.Height += 3;
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.bf), Color.FromArgb(alpha, colors.bh), LinearGradientMode.Vertical);
			// InterpolationColors replaces the two colours given to the constructor. The middle
			// colour holds from 50% to 75% of the height, between the start and end colours.
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
			{
				colors.bf,
				colors.bg,
				colors.bg,
				colors.bh
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.75f,
				1f
			};
			linearGradientBrush2.InterpolationColors = colorBlend;
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				// DrawRectangle covers Width + 1 columns, so the width is cut by one to keep the
				// right edge inside bounds.
				rectangle2.Width--;
				graphics.DrawRectangle(pen, rectangle2);
				// Short segments at both bottom corners thicken the inner border there.
				graphics.DrawLine(pen, rectangle2.X, rectangle2.Bottom - 1, rectangle2.X + 2, rectangle2.Bottom - 1);
				graphics.DrawLine(pen, rectangle2.Right, rectangle2.Bottom - 1, rectangle2.Right - 2, rectangle2.Bottom - 1);
				Pen pen2 = new Pen(colors.bg);
				// Segments in the held middle colour run down both sides from half to
				// three-quarters of the height, the same band the ColorBlend holds.
				graphics.DrawLine(pen2, rectangle2.Right, rectangle2.Y + rectangle2.Height / 2, rectangle2.Right, rectangle2.Y + 3 * rectangle2.Height / 4);
				graphics.DrawLine(pen2, rectangle2.X, rectangle2.Y + rectangle2.Height / 2, rectangle2.X, rectangle2.Y + 3 * rectangle2.Height / 4);
				pen2.Dispose();
			}
			linearGradientBrush2.Dispose();
			graphics.SmoothingMode = SmoothingMode.None;
			r.Inflate(-1, -1);
			LinearGradientBrush linearGradientBrush3;
			if (!simple)
			{
				// Side shading: a vertical brush with factors {0, 1, 0} at {0, 0.5, 1} goes from
				// alpha 12 at the top and bottom to alpha 40 at mid-height. It is painted in
				// 2-pixel strips down each side.
				linearGradientBrush3 = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(12, colors.aX), Color.FromArgb(40, colors.aX), LinearGradientMode.Vertical);
				blend = new Blend();
				float[] positions2 = new float[3];
				positions2[1] = 0.5f;
				positions2[2] = 1f;
				blend.Positions = positions2;
				float[] factors2 = new float[3];
				factors2[1] = 1f;
				blend.Factors = factors2;
				linearGradientBrush3.Blend = blend;
				graphics.FillRectangle(linearGradientBrush3, r.X, r.Y, 2, r.Height);
				graphics.FillRectangle(linearGradientBrush3, r.Right - 2, r.Y, 2, r.Height);
				linearGradientBrush3.Dispose();
			}
			rectangle = bounds;
			if (simple)
			{
				// The top shine is 4 rows tall for simple and 5 otherwise. It starts at alpha 168
				// and fades to transparent, and it is inset one pixel on each side.
				rectangle.Height = 4;
			}
			else
			{
				rectangle.Height = 5;
			}
			rectangle.Inflate(-1, 0);
			linearGradientBrush3 = new LinearGradientBrush(rectangle, Color.FromArgb(168, colors.aX), Color.Transparent, LinearGradientMode.Vertical);
			graphics.FillRectangle(linearGradientBrush3, rectangle);
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Flat form of the next routine, used when the colour set matches VisualStyle.Office2010.
		/// It draws a 120-alpha solid fill, the edge-and-ellipse highlight from e(Graphics,
		/// Rectangle, Color), an inner border with clipped corners and an outer gradient border.
		/// The caller's SmoothingMode is restored.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			int alpha = 120;
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			// The reduced rectangle works out to bounds.Height - 1 rows, so bounds one row tall or
			// less draws nothing.
			if (rectangle.Height <= 0)
			{
				return;
			}
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			Brush brush = new SolidBrush(Color.FromArgb(alpha, colors.aM));
			graphics.FillRectangle(brush, rect);
			brush.Dispose();
			e(graphics, rect, Color.FromArgb(alpha, Color.FromArgb(alpha, colors.aS)));
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(Color.FromArgb(alpha, colors.aQ)))
			{
				a(graphics, rectangle2, pen, BorderFlags.All);
			}
			// The outer border's gradient is at least 67 rows tall. On a 22-row button the bottom
			// border sits about a third of the way through the gradient, so short buttons use only
			// its upper part. Taller buttons stretch it to bounds.Height + 1 rows.
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.aJ), Color.FromArgb(alpha, colors.aK), LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a semi-transparent (alpha 120) button background: half-gradient fill, narrow
		/// glow, inner border, a white highlight along the inner border's bottom and an outer
		/// border with a four-stop gradient. A colour set matching VisualStyle.Office2010 goes to c
		/// instead. The caller's SmoothingMode is restored.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				c(graphics, bounds, colors);
				return;
			}
			int alpha = 120;
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			// extend is false here, so the two bands split evenly and neither is lengthened.
			r = FillHalfGradient(graphics, r, bounds, false, Color.FromArgb(alpha, colors.aM), Color.FromArgb(alpha, colors.aN), Color.FromArgb(alpha, colors.aO), Color.FromArgb(alpha, colors.aP));
			DrawGlow(graphics, r, Color.FromArgb(alpha, colors.aS), false);
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.aQ), Color.FromArgb(alpha, colors.aR), LinearGradientMode.Vertical);
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				rectangle2.Width--;
				rectangle2.Height--;
				graphics.DrawRectangle(pen, rectangle2);
			}
			linearGradientBrush.Dispose();
			// A horizontal white gradient with factors {0, 1, 0} at {0, 0.5, 1} is alpha 32 at
			// both ends and alpha 192 at the centre, giving a highlight that is brightest mid-way.
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle2, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
			Blend blend = new Blend(3);
			blend.Positions = new float[]
			{
				0f,
				0.5f,
				1f
			};
			blend.Factors = new float[]
			{
				0f,
				1f,
				0f
			};
			linearGradientBrush2.Blend = blend;
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				// The highlight lies on rectangle2.Bottom, which is the bottom row of the inner
				// border just drawn.
				graphics.DrawLine(pen, rectangle2.Right, rectangle2.Bottom, rectangle2.X, rectangle2.Bottom);
			}
			linearGradientBrush2.Dispose();
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush3 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.aJ), Color.FromArgb(alpha, colors.aL), LinearGradientMode.Vertical);
			// Four stops hold the second colour from 50% to 63% of the gradient height. The
			// gradient is at least 67 rows, as in the other outer borders.
			ColorBlend colorBlend = new ColorBlend(4);
			colorBlend.Colors = new Color[]
			{
				Color.FromArgb(alpha, colors.aJ),
				Color.FromArgb(alpha, colors.aK),
				Color.FromArgb(alpha, colors.aK),
				Color.FromArgb(alpha, colors.aL)
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.63f,
				1f
			};
			linearGradientBrush3.InterpolationColors = colorBlend;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush3))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints an opaque button background: glass or half fill with two glows (the second only
		/// when not simple), an inner border whose middle colour holds from 40% to 60%, a white
		/// highlight along its bottom, an outer border and a top shine. A colour set matching
		/// VisualStyle.Office2010 goes to d(Graphics, Rectangle, RibbonColors) instead.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				d(graphics, bounds, colors);
				return;
			}
			int alpha = 255;
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			if (simple)
			{
				r = FillHalfGradient(graphics, r, bounds, false, colors.bu, colors.bv, colors.by, colors.bz);
			}
			else
			{
				r = FillGlassGradient(graphics, r, bounds, false, colors.bu, colors.bv, colors.by, colors.bz);
			}
			DrawGlow(graphics, r, colors.bw, true);
			if (!simple)
			{
				DrawGlow(graphics, r, colors.bx, false);
			}
			Rectangle rect = Rectangle.Inflate(bounds, -1, -1);
			rect.Y--;
			rect.Height++;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(alpha, colors.bA), Color.FromArgb(alpha, colors.bC), LinearGradientMode.Vertical);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
			{
				colors.bA,
				colors.bB,
				colors.bB,
				colors.bC
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.4f,
				0.6f,
				1f
			};
			linearGradientBrush.InterpolationColors = colorBlend;
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				rectangle2.Width--;
				rectangle2.Height--;
				graphics.DrawRectangle(pen, rectangle2);
			}
			linearGradientBrush.Dispose();
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle2, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
			Blend blend = new Blend(3);
			blend.Positions = new float[]
			{
				0f,
				0.5f,
				1f
			};
			blend.Factors = new float[]
			{
				0f,
				1f,
				0f
			};
			linearGradientBrush2.Blend = blend;
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				graphics.DrawLine(pen, rectangle2.Right, rectangle2.Bottom, rectangle2.X, rectangle2.Bottom);
			}
			linearGradientBrush2.Dispose();
			// The outer border gradient is exactly one row taller than bounds and starts one row
			// above it.
			rect = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
			LinearGradientBrush linearGradientBrush3 = new LinearGradientBrush(rect, Color.FromArgb(alpha, colors.bs), Color.FromArgb(alpha, colors.bt), LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush3))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = SmoothingMode.None;
			rect = bounds;
			rect.Inflate(-1, 0);
			// The top shine is 3 rows tall for simple and 4 otherwise, starting at alpha 192 and
			// fading to transparent.
			if (simple)
			{
				rect.Height = 3;
			}
			else
			{
				rect.Height = 4;
			}
			LinearGradientBrush linearGradientBrush4 = new LinearGradientBrush(rect, Color.FromArgb(192, colors.bi), Color.Transparent, LinearGradientMode.Vertical);
			graphics.FillRectangle(linearGradientBrush4, rect);
			linearGradientBrush4.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Flat form used for the Office2010 colour set: a solid fill, an inner border with clipped
		/// corners, a glow from d(Graphics, Rectangle, Color) and an outer gradient border at least
		/// 67 rows tall. Nothing is drawn when bounds is one row tall or less.
		/// </summary>
		internal static void d(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			Brush brush = new SolidBrush(colors.bu);
			graphics.FillRectangle(brush, rect);
			brush.Dispose();
			SmoothingMode sm = graphics.SmoothingMode;
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(colors.bA))
			{
				a(graphics, rectangle2, pen, BorderFlags.All);
			}
			// The glow is painted after the inner border and is clipped to rect, which includes
			// the border's pixels, so it lies on top of that border.
			d(graphics, rect, colors.bw);
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, colors.bs, colors.bj, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = sm;
		}

		/// <summary>
		/// Flat form used for the Office2010 colour set: a solid fill with the wide bell-shaped
		/// glow from f(Graphics, Rectangle, Color), then an outer gradient border at least 67 rows
		/// tall. There is no inner border.
		/// </summary>
		internal static void e(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			Brush brush = new SolidBrush(colors.bk);
			graphics.FillRectangle(brush, rect);
			brush.Dispose();
			f(graphics, rect, colors.bm);
			SmoothingMode sm = graphics.SmoothingMode;
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, colors.bi, colors.bj, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = sm;
		}

		/// <summary>
		/// Paints a button background starting with the outer border, then the fill, glows, inner
		/// border, a white highlight along the inner border's bottom and, when not simple, a top
		/// shine. A colour set matching VisualStyle.Office2010 goes to e(Graphics, Rectangle,
		/// RibbonColors) instead. The caller's SmoothingMode is restored.
		/// </summary>
		internal static void d(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				e(graphics, bounds, colors);
				return;
			}
			int alpha = 255;
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.bi), Color.FromArgb(alpha, colors.bj), LinearGradientMode.Vertical);
			Blend blend = new Blend();
			float[] positions = new float[3];
			positions[1] = 0.63f;
			positions[2] = 1f;
			blend.Positions = positions;
			float[] factors = new float[3];
			factors[2] = 1f;
			blend.Factors = factors;
			linearGradientBrush.Blend = blend;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush.Dispose();
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			// The fill is drawn without antialiasing so the band edges land on whole pixels;
			// antialiasing is turned back on for the glows.
			graphics.SmoothingMode = SmoothingMode.None;
			if (simple)
			{
				r = FillHalfGradient(graphics, r, bounds, false, colors.bk, colors.bl, colors.bn, colors.bo);
			}
			else
			{
				// The glass fill gets bounds one row taller, which moves the end of its lower band
				// down by one row.
				bounds.Height++;
				r = FillGlassGradient(graphics, r, bounds, false, colors.bk, colors.bl, colors.bn, colors.bo);
			}
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			bounds.Height--;
			DrawGlow(graphics, r, colors.bm, true);
			if (!simple)
			{
				// The second glow uses a fixed 144-alpha white instead of a colour from the colour
				// set.
				DrawGlow(graphics, r, Color.FromArgb(144, Color.White), false);
			}
			rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height += 3;
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, colors.bp), Color.FromArgb(alpha, colors.br), LinearGradientMode.Vertical);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
			{
				colors.bp,
				colors.bq,
				colors.bq,
				colors.br
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.75f,
				1f
			};
			linearGradientBrush2.InterpolationColors = colorBlend;
			r = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				r.Width--;
				graphics.DrawRectangle(pen, r);
				graphics.DrawLine(pen, r.X, r.Bottom - 1, r.X + 2, r.Bottom - 1);
				graphics.DrawLine(pen, r.Right, r.Bottom - 1, r.Right - 2, r.Bottom - 1);
			}
			linearGradientBrush2.Dispose();
			LinearGradientBrush linearGradientBrush3 = new LinearGradientBrush(r, Color.FromArgb(0, Color.White), Color.FromArgb(160, Color.White), LinearGradientMode.Horizontal);
			// SetSigmaBellShape(0.5, 0.95) puts the 160-alpha white peak at the centre of the
			// bottom highlight at 95% strength, fading to transparent at both ends.
			linearGradientBrush3.SetSigmaBellShape(0.5f, 0.95f);
			using (Pen pen = new Pen(linearGradientBrush3))
			{
				graphics.DrawLine(pen, r.Right, r.Bottom, r.X, r.Bottom);
			}
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = SmoothingMode.None;
			if (!simple)
			{
				rectangle = bounds;
				rectangle.Inflate(-1, 0);
				rectangle.Height = 4;
				LinearGradientBrush linearGradientBrush4 = new LinearGradientBrush(rectangle, Color.FromArgb(192, colors.bi), Color.Transparent, LinearGradientMode.Vertical);
				graphics.FillRectangle(linearGradientBrush4, rectangle);
				linearGradientBrush4.Dispose();
			}
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a button background in three states: selected takes priority over hot, and
		/// neither gives the normal look. Each state uses a different palette passed through
		/// FillLightenedGradient, followed by its own glows. Then come a lightened top line (not
		/// drawn when hot), a bottom line (only when selected) and a 3-row top shine (when hot or
		/// selected).
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, RibbonColors colors, bool hot, bool selected)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.None;
			// bounds loses a row and a column. The fill rectangle is then widened by one pixel on
			// each side, and original keeps that widened rectangle for the lines drawn later.
			bounds.Height--;
			bounds.Width--;
			Rectangle rectangle = bounds;
			rectangle.Inflate(1, 0);
			Rectangle original = rectangle;
			float amount = 0.75f;
			if (selected)
			{
				amount = 1f;
				// In the selected state the lower colours are first blended with colors.bw through
				// RibbonUtilities.BlendColors at 0.75, before FillLightenedGradient blends all
				// four with white at amount 1.
				Color bottomStart = RibbonUtilities.BlendColors(colors.bd, colors.bw, 0.75f);
				Color bottomEnd = RibbonUtilities.BlendColors(colors.be, colors.bw, 0.75f);
				rectangle = FillLightenedGradient(graphics, rectangle, bounds, false, colors.aZ, colors.ba, bottomStart, bottomEnd, amount);
				// The glows in the selected state are drawn one pixel wider on each side than the
				// returned band.
				DrawGlow(graphics, Rectangle.Inflate(rectangle, 1, 0), colors.bw, true);
				DrawGlow(graphics, Rectangle.Inflate(rectangle, 1, 0), colors.bx, true);
			}
			else if (hot)
			{
				amount = 1f;
				rectangle = FillLightenedGradient(graphics, rectangle, bounds, false, RibbonUtilities.BlendColors(colors.aZ, Color.White, 0.75f), colors.aZ, colors.bA, colors.bA, amount);
				DrawGlow(graphics, rectangle, colors.bw, false);
				DrawGlow(graphics, rectangle, colors.bx, false);
			}
			else
			{
				rectangle = FillLightenedGradient(graphics, rectangle, bounds, false, colors.bk, colors.bl, colors.bn, colors.bo, amount);
				DrawGlow(graphics, rectangle, colors.bm, true);
			}
			graphics.SmoothingMode = SmoothingMode.None;
			rectangle = original;
			// The top line colour comes from blending colors.bi with white at 0.5.
			if (!hot)
			{
				using (Pen pen = new Pen(RibbonUtilities.BlendColors(colors.bi, Color.White, 0.5f)))
				{
					graphics.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);
					if (selected)
					{
						graphics.DrawLine(pen, rectangle.X, rectangle.Bottom, rectangle.Right - 1, rectangle.Bottom);
					}
				}
			}
			if (hot || selected)
			{
				rectangle.Height = 3;
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 0, 0), Color.FromArgb(192, colors.bi), Color.Transparent, LinearGradientMode.Vertical);
				graphics.FillRectangle(linearGradientBrush, rectangle);
				linearGradientBrush.Dispose();
			}
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Flat form used for the Office2010 colour set by a(Graphics, Rectangle, RibbonColors,
		/// bool): a fill of one colour, an outer gradient border at least 67 rows tall, then three
		/// inner rings with clipped corners at alpha 255, 125 and 35. Nothing is drawn when bounds
		/// is one row tall or less.
		/// </summary>
		internal static void f(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			Brush brush = new LinearGradientBrush(rect, colors.aZ, colors.aZ, LinearGradientMode.Vertical);
			graphics.FillRectangle(brush, rect);
			SmoothingMode sm = graphics.SmoothingMode;
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, colors.aX, colors.aY, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
			}
			linearGradientBrush.Dispose();
			int[] alphas = new int[] { 255, 125, 35 };
			graphics.SmoothingMode = sm;
			// Each pass moves bounds in by one more pixel. For bounds 40 x 22 the rings are 38 x
			// 20, 36 x 18 and 34 x 16, each fainter than the last. bounds is a copy, so the
			// caller's rectangle is unchanged.
			for (int i = 0; i < 3; i++)
			{
				bounds.Inflate(-1, -1);
				linearGradientBrush = new LinearGradientBrush(bounds, Color.FromArgb(alphas[i], colors.bf), Color.FromArgb(alphas[i], colors.bg), LinearGradientMode.Vertical);
				using (Pen pen = new Pen(linearGradientBrush))
				{
					a(graphics, bounds, pen, BorderFlags.All);
				}
				linearGradientBrush.Dispose();
			}
		}

		/// <summary>
		/// Traces a rectangle's edge inside bounds using its last row and column (Right - 1, Bottom
		/// - 1). For each corner whose flag is set it leaves out the corner pixel and steps
		/// diagonally through it. The eight segments run clockwise from the top-left.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, Pen pen, BorderFlags flags)
		{
			// Each corner flag becomes a one-pixel inset. With TopLeft set, the top edge starts at
			// X + 1, the left edge stops at Y + 1 and the last segment joins them. With the flag
			// clear those ends meet at the corner and the joining segment shrinks to a point.
			int topLeft = (flags & BorderFlags.TopLeft) == 0 ? 0 : 1;
			int topRight = (flags & BorderFlags.TopRight) == 0 ? 0 : 1;
			int bottomLeft = (flags & BorderFlags.BottomLeft) == 0 ? 0 : 1;
			int bottomRight = (flags & BorderFlags.BottomRight) == 0 ? 0 : 1;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(bounds.X + topLeft, bounds.Top, bounds.Right - 1 - topRight, bounds.Top);
			graphicsPath.AddLine(bounds.Right - 1 - topRight, bounds.Top, bounds.Right - 1 - topRight, bounds.Top + topRight);
			graphicsPath.AddLine(bounds.Right - 1, bounds.Top + topRight, bounds.Right - 1, bounds.Bottom - 1 - bottomRight);
			graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 1 - bottomRight, bounds.Right - 1 - bottomRight, bounds.Bottom - 1 - bottomRight);
			graphicsPath.AddLine(bounds.Right - 1 - bottomRight, bounds.Bottom - 1, bounds.X + bottomLeft, bounds.Bottom - 1);
			graphicsPath.AddLine(bounds.X + bottomLeft, bounds.Bottom - 1, bounds.X + bottomLeft, bounds.Bottom - 1 - bottomLeft);
			graphicsPath.AddLine(bounds.X, bounds.Bottom - 1 - bottomLeft, bounds.X, bounds.Y + topLeft);
			graphicsPath.AddLine(bounds.X, bounds.Top + topLeft, bounds.X + topLeft, bounds.Top + topLeft);
			graphics.DrawPath(pen, graphicsPath);
			graphicsPath.Dispose();
		}

		/// <summary>
		/// Strokes a rounded rectangle inside bounds: four antialiased 4 x 4 arcs (radius 2) at the
		/// corners joined by straight edges on the last row and column. The caller's SmoothingMode
		/// is restored.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, Pen pen)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawArc(pen, bounds.X, bounds.Y, 4, 4, -180, 90);
			graphics.DrawArc(pen, bounds.Right - 5, bounds.Y, 4, 4, -90, 90);
			graphics.DrawArc(pen, bounds.Right - 5, bounds.Bottom - 5, 4, 4, 0, 90);
			graphics.DrawArc(pen, bounds.X, bounds.Bottom - 5, 4, 4, 90, 90);
			graphics.DrawLine(pen, bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
			graphics.DrawLine(pen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 2);
			graphics.DrawLine(pen, bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 2);
			graphics.DrawLine(pen, bounds.X + 2, bounds.Bottom - 1, bounds.Right - 3, bounds.Bottom - 1);
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a split button with the button part highlighted. The button part gets a solid
		/// fill, a gradient border with clipped corners and three inner rings of falling alpha,
		/// rounded only on the side away from the drop-down. The drop-down part gets a fill and
		/// glow only when dropDownActive. An outline around the drop-down part is left open on the
		/// side facing the button. vertical means the button part is above the drop-down instead of
		/// to its left.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, Rectangle buttonBounds, Rectangle dropDownBounds, RibbonColors colors, bool dropDownActive, bool vertical)
		{
			Rectangle rect = buttonBounds;
			rect.Inflate(-1, -1);
			using (Brush brush = new SolidBrush(colors.aZ))
			{
				graphics.FillRectangle(brush, rect);
			}
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle rectangle = buttonBounds;
			Rectangle rectangle2 = buttonBounds;
			rectangle2.Y--;
			rectangle2.Height++;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle2, colors.aX, colors.aY, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			// Vertical layout clips the two top corners and horizontal layout the two left ones.
			// The corners that touch the drop-down part stay square.
			BorderFlags borderFlags = vertical ? (BorderFlags.TopLeft | BorderFlags.TopRight) : (BorderFlags.TopLeft | BorderFlags.BottomLeft);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, buttonBounds, pen, borderFlags);
			}
			linearGradientBrush.Dispose();
			// Three rings at alpha 255, 125 and 35, each one pixel further in, give the button
			// part an inner glow that fades inward.
			int[] alphas = new int[] { 255, 125, 35 };
			for (int i = 0; i < 3; i++)
			{
				rectangle.Inflate(-1, -1);
				linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(alphas[i], colors.bf), Color.FromArgb(alphas[i], colors.bg), LinearGradientMode.Vertical);
				using (Pen pen = new Pen(linearGradientBrush))
				{
					GraphicsPath graphicsPath = new GraphicsPath();
					if (vertical)
					{
						// The vertical ring rounds the top corners with 4 x 4 arcs and ends with a
						// straight bottom edge at the drop-down side.
						graphicsPath.AddArc(rectangle.X, rectangle.Y, 4, 4, -180f, 90f);
						graphicsPath.AddLine(rectangle.X + 5, rectangle.Y, rectangle.Right - 3, rectangle.Y);
						graphicsPath.AddArc(rectangle.Right - 5, rectangle.Y, 4, 4, -90f, 90f);
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 1);
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Bottom - 1, rectangle.X, rectangle.Bottom - 1);
						graphicsPath.AddLine(rectangle.X, rectangle.Bottom - 1, rectangle.X, rectangle.Y + 3);
					}
					else
					{
						// The horizontal ring rounds the top-left and bottom-left corners and
						// keeps the right edge, which faces the drop-down, straight.
						graphicsPath.AddArc(rectangle.X, rectangle.Y, 4, 4, -180f, 90f);
						graphicsPath.AddLine(rectangle.X + 3, rectangle.Y, rectangle.Right - 1, rectangle.Y);
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Y, rectangle.Right - 1, rectangle.Bottom - 1);
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Bottom - 1, rectangle.X + 2, rectangle.Bottom - 1);
						graphicsPath.AddArc(rectangle.X, rectangle.Bottom - 5, 4, 4, 90f, 90f);
						graphicsPath.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X, rectangle.Y + 3);
					}
					graphics.DrawPath(pen, graphicsPath);
					graphicsPath.Dispose();
				}
				linearGradientBrush.Dispose();
			}
			rectangle = dropDownBounds;
			if (vertical)
			{
				// The vertical drop-down outline is one row taller, so its open top edge reaches
				// into the button part's last row.
				rectangle.Height++;
			}
			if (dropDownActive)
			{
				// When the drop-down is active, its fill and outline use the caller's
				// SmoothingMode instead of antialiasing.
				graphics.SmoothingMode = smoothingMode;
				rect = dropDownBounds;
				rect.Inflate(-1, -1);
				if (vertical)
				{
					rect.Height++;
				}
				using (Brush brush = new SolidBrush(colors.bu))
				{
					graphics.FillRectangle(brush, rect);
				}
				d(graphics, rect, colors.bw);
			}
			else
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
			}
			if (dropDownActive)
			{
				linearGradientBrush = new LinearGradientBrush(bounds, colors.aX, colors.aY, LinearGradientMode.Vertical);
			}
			else
			{
				linearGradientBrush = new LinearGradientBrush(bounds, colors.aJ, colors.aK, LinearGradientMode.Vertical);
			}
			using (Pen pen = new Pen(linearGradientBrush))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				if (vertical)
				{
					// The vertical outline covers the right, bottom and left sides, with clipped
					// bottom corners, and has no top edge.
					graphicsPath.AddLine(rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 2);
					graphicsPath.AddLine(rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right - 2, rectangle.Bottom - 2);
					graphicsPath.AddLine(rectangle.Right - 2, rectangle.Bottom - 1, rectangle.X + 1, rectangle.Bottom - 1);
					graphicsPath.AddLine(rectangle.X + 1, rectangle.Bottom - 1, rectangle.X + 1, rectangle.Bottom - 2);
					graphicsPath.AddLine(rectangle.X, rectangle.Bottom - 2, rectangle.X, rectangle.Y);
				}
				else
				{
					// The horizontal outline covers the top, right and bottom sides and has no
					// left edge, which is the side facing the button.
					graphicsPath.AddLine(rectangle.X + 1, rectangle.Top, rectangle.Right - 2, rectangle.Top);
					graphicsPath.AddLine(rectangle.Right - 2, rectangle.Top, rectangle.Right - 2, rectangle.Top + 1);
					graphicsPath.AddLine(rectangle.Right - 1, rectangle.Top + 1, rectangle.Right - 1, rectangle.Bottom - 2);
					graphicsPath.AddLine(rectangle.Right - 2, rectangle.Bottom - 2, rectangle.Right - 2, rectangle.Bottom - 1);
					graphicsPath.AddLine(rectangle.Right - 2, rectangle.Bottom - 1, rectangle.X + 1, rectangle.Bottom - 1);
				}
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a split button in the flat look. Only the active part (the drop-down when
		/// dropDownActive, otherwise the button) gets a fill, the edge highlight from e(Graphics,
		/// Rectangle, Color) and an inner border whose clipped corners lie on its outer side. Then
		/// an outer border goes around the whole control, with a separator line between the two
		/// parts. The caller's SmoothingMode is restored.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, Rectangle buttonBounds, Rectangle dropDownBounds, RibbonColors colors, bool dropDownActive, bool vertical)
		{
			Rectangle rect = !dropDownActive ? buttonBounds : dropDownBounds;
			rect.Inflate(-1, -1);
			Brush brush = new SolidBrush(colors.aM);
			graphics.FillRectangle(brush, rect);
			brush.Dispose();
			e(graphics, rect, colors.aS);
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle rectangle = rect;
			BorderFlags borderFlags = BorderFlags.All;
			using (Pen pen = new Pen(colors.aQ))
			{
				if (vertical)
				{
					if (!dropDownActive)
					{
						borderFlags = BorderFlags.TopLeft | BorderFlags.TopRight;
					}
					else
					{
						rectangle.Height++;
						borderFlags = BorderFlags.BottomLeft | BorderFlags.BottomRight;
					}
				}
				else if (!dropDownActive)
				{
					borderFlags = BorderFlags.TopLeft | BorderFlags.BottomLeft;
				}
				else
				{
					// In horizontal layout the drop-down's inner border is moved one pixel left
					// and made one wider, so its left edge lines up with the separator.
					rectangle.X--;
					rectangle.Width++;
					borderFlags = BorderFlags.TopRight | BorderFlags.BottomRight;
				}
				a(graphics, rectangle, pen, borderFlags);
			}
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bounds, colors.aJ, colors.aK, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
				if (vertical)
				{
					// The separator runs along the button part's last row (vertical) or last
					// column (horizontal), stopping one pixel short of the outer border at each
					// end.
					graphics.DrawLine(pen, bounds.X + 1, buttonBounds.Bottom - 1, bounds.Right - 2, buttonBounds.Bottom - 1);
				}
				else
				{
					graphics.DrawLine(pen, buttonBounds.Right - 1, bounds.Y + 1, buttonBounds.Right - 1, bounds.Bottom - 2);
				}
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Flat form used for the Office2010 colour set by e(Graphics, Rectangle, RibbonColors,
		/// bool): a fill of one colour, the edge highlight, an inner border with clipped corners
		/// and an outer border at least 67 rows tall. Nothing is drawn when bounds is one row tall
		/// or less.
		/// </summary>
		internal static void g(Graphics graphics, Rectangle bounds, RibbonColors colors)
		{
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			Rectangle rect = bounds;
			rect.Inflate(-1, -1);
			Brush brush = new LinearGradientBrush(rect, colors.aM, colors.aM, LinearGradientMode.Vertical);
			graphics.FillRectangle(brush, rect);
			e(graphics, rect, colors.aS);
			SmoothingMode sm = graphics.SmoothingMode;
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(colors.aQ))
			{
				a(graphics, rectangle2, pen, BorderFlags.All);
			}
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, colors.aJ, colors.aK, LinearGradientMode.Vertical);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush))
			{
				a(graphics, bounds, pen, BorderFlags.All);
			}
			linearGradientBrush.Dispose();
			graphics.SmoothingMode = sm;
		}

		/// <summary>
		/// Paints an opaque button background: glass or half fill, narrow glow, inner border,
		/// bottom white highlight and an outer border with a four-stop gradient. A colour set
		/// matching VisualStyle.Office2010 goes to g instead. The fill and glow are drawn before
		/// the height check, so for very short bounds only they appear.
		/// </summary>
		internal static void e(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				g(graphics, bounds, colors);
				return;
			}
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			if (simple)
			{
				r = FillHalfGradient(graphics, r, bounds, false, colors.aM, colors.aN, colors.aO, colors.aP);
			}
			else
			{
				r = FillGlassGradient(graphics, r, bounds, false, colors.aM, colors.aN, colors.aO, colors.aP);
			}
			DrawGlow(graphics, r, colors.aS, false);
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(255, colors.aQ), Color.FromArgb(255, colors.aR), LinearGradientMode.Vertical);
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				rectangle2.Width--;
				rectangle2.Height--;
				graphics.DrawRectangle(pen, rectangle2);
			}
			linearGradientBrush.Dispose();
			// The highlight brush needs a non-empty rectangle, so it is skipped when the inner
			// border has shrunk to nothing.
			if (rectangle2.Height > 0 && rectangle2.Width > 0)
			{
				LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle2, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
				Blend blend = new Blend(3);
				blend.Positions = new float[]
				{
					0f,
					0.5f,
					1f
				};
				blend.Factors = new float[]
				{
					0f,
					1f,
					0f
				};
				linearGradientBrush2.Blend = blend;
				using (Pen pen = new Pen(linearGradientBrush2))
				{
					graphics.DrawLine(pen, rectangle2.Right, rectangle2.Bottom, rectangle2.X, rectangle2.Bottom);
				}
				linearGradientBrush2.Dispose();
			}
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			Rectangle rect = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush3 = new LinearGradientBrush(rect, colors.aJ, colors.aL, LinearGradientMode.Vertical);
			ColorBlend colorBlend = new ColorBlend(4);
			colorBlend.Colors = new Color[]
			{
				colors.aJ,
				colors.aK,
				colors.aK,
				colors.aL
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.63f,
				1f
			};
			linearGradientBrush3.InterpolationColors = colorBlend;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush3))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Paints a neutral grey button background from fixed RGB values instead of the colour set,
		/// with the same layers as the other opaque backgrounds. When the colour set matches
		/// VisualStyle.Office2010 it only strokes an outer border with clipped corners in colors.r
		/// and returns.
		/// </summary>
		internal static void f(Graphics graphics, Rectangle bounds, RibbonColors colors, bool simple)
		{
			if (colors.a() == VisualStyle.Office2010)
			{
				using (Pen pen = new Pen(colors.r))
				{
					a(graphics, bounds, pen, BorderFlags.All);
				}
				return;
			}
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			Rectangle r = bounds;
			r.Inflate(-1, -1);
			Color glossTop = Color.FromArgb(250, 250, 250);
			Color glossBottom = Color.FromArgb(228, 228, 228);
			Color bodyTop = Color.FromArgb(202, 202, 202);
			Color bodyBottom = Color.FromArgb(214, 214, 214);
			Color innerTop = Color.FromArgb(247, 247, 247);
			Color innerBottom = Color.FromArgb(230, 230, 230);
			Color outerTop = Color.FromArgb(212, 212, 212);
			Color outerBottom = Color.FromArgb(222, 222, 222);
			if (simple)
			{
				r = FillHalfGradient(graphics, r, bounds, false, glossTop, glossBottom, bodyTop, bodyBottom);
			}
			else
			{
				r = FillGlassGradient(graphics, r, bounds, false, glossTop, glossBottom, bodyTop, bodyBottom);
			}
			Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
			rectangle.Y--;
			rectangle.Height++;
			if (rectangle.Height <= 0)
			{
				return;
			}
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, Color.FromArgb(255, innerTop), Color.FromArgb(255, innerBottom), LinearGradientMode.Vertical);
			Rectangle rectangle2 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				rectangle2.Width--;
				rectangle2.Height--;
				graphics.DrawRectangle(pen, rectangle2);
			}
			linearGradientBrush.Dispose();
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle2, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
			Blend blend = new Blend(3);
			blend.Positions = new float[]
			{
				0f,
				0.5f,
				1f
			};
			blend.Factors = new float[]
			{
				0f,
				1f,
				0f
			};
			linearGradientBrush2.Blend = blend;
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				graphics.DrawLine(pen, rectangle2.Right, rectangle2.Bottom, rectangle2.X, rectangle2.Bottom);
			}
			linearGradientBrush2.Dispose();
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush3 = new LinearGradientBrush(rectangle, outerTop, outerBottom, LinearGradientMode.Vertical);
			// The outer gradient holds its second colour from the 50% mark to the end, so only the
			// top half of the border shades.
			ColorBlend colorBlend = new ColorBlend(4);
			colorBlend.Colors = new Color[]
			{
				outerTop,
				outerBottom,
				outerBottom,
				outerBottom
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.63f,
				1f
			};
			linearGradientBrush3.InterpolationColors = colorBlend;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush3))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush3.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Builds a bottom glow by stacking solid fills of a translucent colour. Each pass is
		/// narrower and taller than the last, so overlapping alpha makes the middle of the bottom
		/// edge the densest. A second loop then layers edgeColor in strips that grow upward from
		/// the bottom row. step = (height - 2) / 4 sets both the growth and the inset.
		/// </summary>
		private static void DrawBottomGlow(Graphics graphics, Rectangle bounds, Color color, Color edgeColor)
		{
			int height = bounds.Height;
			int step = (height - 2) / 4;
			// The first pass covers the bottom step + 2 rows across the full width. For a height
			// of 18, step is 4 and this pass is 6 rows.
			Rectangle rectangle = Rectangle.FromLTRB(bounds.X, bounds.Bottom - 2 - step, bounds.Right, bounds.Bottom);
			graphics.SmoothingMode = SmoothingMode.None;
			Brush brush = new SolidBrush(color);
			int inset = 0;
			bool done = false;
			// Pass 0 narrows by one pixel on each side and grows up by step; pass 1 narrows by
			// step and grows up by step. Later passes narrow by step only. The loop stops after
			// the fill at i == 4, or before the next fill once the rectangle is narrower than 2 *
			// step. With a step of 0 the rectangle does not change and five fills land on the same
			// area.
			for (int i = 0; !done; i++)
			{
				graphics.FillRectangle(brush, rectangle);
				switch (i)
				{
					case 0:
						rectangle.Inflate(-1, 0);
						rectangle.Y -= step;
						rectangle.Height += step;
						continue;
					case 1:
						rectangle.Inflate(-step, 0);
						rectangle.Y -= step;
						rectangle.Height += step;
						continue;
					case 4:
						done = true;
						continue;
				}
				if (rectangle.Width < step * 2)
				{
					done = true;
				}
				rectangle.Inflate(-step, 0);
			}
			brush.Dispose();
			brush = new SolidBrush(edgeColor);
			inset = 0;
			// The edge strips stop once their top would rise above Bottom - 2 - 2 * step. For a
			// height of 18 that is ten rows above the bottom.
			rectangle = Rectangle.FromLTRB(bounds.X, bounds.Bottom - 2 - step * 2, bounds.Right, bounds.Bottom);
			Rectangle rectangle2 = new Rectangle(bounds.X, bounds.Bottom - 1, bounds.Width, 1);
			while (true)
			{
				// inset follows 0, 1, then max(step, 1). The strip grows up by inset each pass, so
				// after the first pass it always climbs and the loop ends.
				rectangle2.Height += inset;
				rectangle2.Y -= inset;
				if (rectangle.Y > rectangle2.Y)
				{
					break;
				}
				graphics.FillRectangle(brush, rectangle2);
				// The first two strips, the bottom row and then the bottom two rows, are filled
				// three times, which builds up their alpha.
				if (inset <= 1)
				{
					graphics.FillRectangle(brush, rectangle2);
					graphics.FillRectangle(brush, rectangle2);
				}
				rectangle2.Inflate(-inset, 0);
				if (inset == 0)
				{
					inset++;
				}
				else if (inset == 1)
				{
					inset = Math.Max(step, 1);
				}
			}
			brush.Dispose();
		}

		/// <summary>
		/// Fills the full height of bounds several times, narrowing the rectangle from both sides
		/// each time with insets of 0, 1, 1 and then 2 per pass. Overlapping alpha makes the colour
		/// strongest at the horizontal centre. It stops when the left edge plus the next inset
		/// reaches the centre.
		/// </summary>
		private static void DrawTopHighlight(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = bounds;
			int center = rectangle.X + rectangle.Width / 2;
			graphics.SmoothingMode = SmoothingMode.None;
			Brush brush = new SolidBrush(color);
			int inset = 0;
			bool first = true;
			while (rectangle.X + inset < center)
			{
				rectangle.Inflate(-inset, 0);
				graphics.FillRectangle(brush, rectangle);
				if (first && inset > 0)
				{
					first = false;
				}
				else if (inset < 2)
				{
					inset++;
				}
			}
			brush.Dispose();
		}

		/// <summary>
		/// Fills bounds several times, cutting step rows from both top and bottom each time, so
		/// alpha builds toward the vertical middle. step is at least 1, which ends the loop. For a
		/// height of 20, step is 2 and the heights are 20, 16, 12, 8 and 4.
		/// </summary>
		private static void DrawVerticalBands(Graphics graphics, Rectangle bounds, Color color)
		{
			int step = Math.Max(1, (bounds.Height - 2) / 8);
			Brush brush = new SolidBrush(color);
			Rectangle rectangle = bounds;
			while (rectangle.Height > 0)
			{
				graphics.FillRectangle(brush, rectangle);
				rectangle.Inflate(0, -step);
			}
			brush.Dispose();
		}

		/// <summary>
		/// Layers three fills from the top edge, step + 2 rows, then 2 rows, then 1 row, so alpha
		/// is greatest along the top row. For a height of 24, half is 12 and step is 2, giving 4, 2
		/// and 1 rows, inset two pixels on each side.
		/// </summary>
		private static void DrawTopEdge(Graphics graphics, Rectangle bounds, Color color)
		{
			int half = bounds.Height / 2;
			int step = (half - 2) / 4;
			Rectangle rectangle = Rectangle.FromLTRB(bounds.X + 2, bounds.Top, bounds.Right - 2, bounds.Top + 2 + step);
			graphics.SmoothingMode = SmoothingMode.None;
			Brush brush = new SolidBrush(color);
			graphics.FillRectangle(brush, rectangle);
			rectangle.Height -= step;
			graphics.FillRectangle(brush, rectangle);
			rectangle.Height--;
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
		}

		/// <summary>
		/// Paints a caption button background. pressed gets a vertical gradient fill and takes
		/// priority over hot, which gets a solid fill. Either state adds a rounded border. hot also
		/// adds four inner rings at alpha 80, 50, 30 and 10. With neither flag set nothing is
		/// drawn.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, RibbonColors colors, bool pressed, bool hot)
		{
			Rectangle rectangle = bounds;
			rectangle.Inflate(-1, -1);
			if (pressed)
			{
				Color startColor = colors.cE;
				Color endColor = colors.cB;
				using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, endColor, LinearGradientMode.Vertical))
				{
					graphics.FillRectangle(linearGradientBrush, rectangle);
				}
			}
			else if (hot)
			{
				using (Brush brush = new SolidBrush(colors.cI))
				{
					graphics.FillRectangle(brush, rectangle);
				}
			}
			if (pressed || hot)
			{
				Color color = colors.CaptionHotButtonBorder1;
				using (Pen pen = new Pen(color))
				{
					a(graphics, bounds, pen);
				}
				if (hot)
				{
					int[] alphas = new int[] { 80, 50, 30, 10 };
					for (int i = 0; i < 4; i++)
					{
						color = Color.FromArgb(alphas[i], colors.CaptionHotButtonBorder1);
						// bounds is a copy and moves in one pixel per ring. Each ring is four
						// separate lines, so the last line overlaps the bottom pixels of the left
						// line.
						bounds.Inflate(-1, -1);
						using (Pen pen = new Pen(color))
						{
							graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
							graphics.DrawLine(pen, bounds.Right - 1, bounds.Y + 1, bounds.Right - 1, bounds.Bottom - 1);
							graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.X, bounds.Y + 1);
							graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Paints a layered caption button background for pressed (checked first) or hot, and draws
		/// nothing otherwise. After taking twelve colours from the colour set for the state, it
		/// fills the body, darkens the lower half, stacks the highlight, band, edge and bottom glow
		/// helpers, then draws a bell-shaped inner border and a four-stop outer border. The
		/// caller's SmoothingMode is restored.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, RibbonColors colors, bool pressed, bool hot)
		{
			Color outerTop;
			Color outerMiddle;
			Color outerBottom;
			Color highlight;
			Color bands;
			Color background;
			Color lowerBackground;
			Color glowStart;
			Color glowEnd;
			Color edge;
			Color innerTop;
			Color innerBottom;
			if (pressed)
			{
				outerTop = colors.dU;
				outerMiddle = colors.dV;
				outerBottom = colors.dW;
				lowerBackground = colors.dO;
				highlight = colors.dX;
				bands = colors.dY;
				innerTop = colors.dS;
				innerBottom = colors.dT;
				background = colors.dN;
				glowStart = colors.dP;
				glowEnd = colors.dQ;
				edge = colors.dR;
			}
			else if (hot)
			{
				outerTop = colors.eg;
				outerMiddle = colors.eh;
				outerBottom = colors.ei;
				lowerBackground = colors.ea;
				highlight = colors.ej;
				bands = colors.ek;
				innerTop = colors.ee;
				innerBottom = colors.ef;
				background = colors.dZ;
				glowStart = colors.eb;
				glowEnd = colors.ec;
				edge = colors.ed;
			}
			else
			{
				return;
			}
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.None;
			Brush brush = new SolidBrush(background);
			Rectangle rectangle = bounds;
			rectangle.Inflate(-1, -1);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			int middle = bounds.Y + bounds.Height / 2;
			// The lower half starts at the vertical middle of bounds. The rectangle is kept, and
			// its height is reduced by one row later for DrawBottomGlow.
			rectangle = Rectangle.FromLTRB(bounds.X + 1, middle, bounds.Right - 1, bounds.Bottom - 1);
			brush = new SolidBrush(lowerBackground);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			DrawTopHighlight(graphics, Rectangle.Inflate(bounds, -2, -2), highlight);
			DrawVerticalBands(graphics, Rectangle.Inflate(bounds, -2, -2), bands);
			// bounds is widened by one pixel on each side before DrawTopEdge, which insets by two,
			// so the edge lands one pixel inside bounds.
			DrawTopEdge(graphics, Rectangle.Inflate(bounds, 1, -2), edge);
			rectangle.Height--;
			DrawBottomGlow(graphics, rectangle, glowStart, glowEnd);
			Rectangle rect = Rectangle.Inflate(bounds, -1, -1);
			rect.Y--;
			rect.Height++;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, innerTop, innerBottom, LinearGradientMode.Vertical);
			linearGradientBrush.SetSigmaBellShape(0.5f);
			rectangle = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(linearGradientBrush))
			{
				rectangle.Width--;
				rectangle.Height--;
				graphics.DrawRectangle(pen, rectangle);
			}
			linearGradientBrush.Dispose();
			// The outer gradient here is exactly bounds.Height + 1 rows, with no 67-row minimum.
			int height = bounds.Height + 1;
			rect = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rect, outerTop, outerBottom, LinearGradientMode.Vertical);
			ColorBlend colorBlend = new ColorBlend(4);
			colorBlend.Colors = new Color[]
			{
				outerTop,
				outerMiddle,
				outerMiddle,
				outerBottom
			};
			colorBlend.Positions = new float[]
			{
				0f,
				0.5f,
				0.63f,
				1f
			};
			linearGradientBrush2.InterpolationColors = colorBlend;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(linearGradientBrush2))
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
				graphicsPath.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
				graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
				graphicsPath.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
				graphics.DrawPath(pen, graphicsPath);
				graphicsPath.Dispose();
			}
			linearGradientBrush2.Dispose();
			graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Draws the restore glyph one pixel inside bounds, using StateButtonGlyphColor1 for lines
		/// and colors.cv for the frame fill. The state flags do not change the output.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			Color color = colors.StateButtonGlyphColor1;
			bounds.Inflate(-1, -1);
			using (Pen pen = new Pen(color))
			{
				using (Brush brush = new SolidBrush(colors.cv))
				{
					DrawRestoreGlyph(graphics, bounds, brush, pen, color);
				}
			}
		}
		/// <summary>
		/// Chooses the restore gradient's colours in priority order pressed, hot, inactive, active.
		/// Each state passes four colour-set values to DrawRestoreGradient.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			if (pressed)
			{
				DrawRestoreGradient(graphics, bounds, colors.cB, colors.cC, colors.cD, colors.cE);
				return;
			}
			if (hot)
			{
				DrawRestoreGradient(graphics, bounds, colors.cF, colors.cG, colors.cH, colors.cI);
				return;
			}
			if (!active)
			{
				DrawRestoreGradient(graphics, bounds, colors.cy, colors.cz, colors.cA, colors.cx);
				return;
			}
			DrawRestoreGradient(graphics, bounds, colors.cu, colors.cv, colors.cw, colors.cx);
		}

		/// <summary>
		/// Draws a small window icon. height - 1 is split into five parts: the coloured top bar,
		/// the frame's top thickness, the hollow interior, the side and bottom thickness, and a
		/// shadow. The frame is a filled gradient ring around the interior; the shadow lies under
		/// the frame and along the top of the interior. Only the X and Y of bounds are read,
		/// because width and height are passed separately.
		/// </summary>
		private static void DrawWindowGlyph(Graphics graphics, Rectangle bounds, int width, int height, Color topColor, Color frameStart, Color frameEnd, Color shadowColor)
		{
			height--;
			int[] parts = new int[5];
			// Base weights are 1, 2, 3, 1, 1 units out of 8, or 1, 1, 2, 1, 1 out of 6 when the
			// height is under 8. Both callers pass heights of at least 7, so unit is at least 1.
			int divisor = 8;
			if (height < divisor)
			{
				divisor = 6;
			}
			int unit = height / divisor;
			int remainder = height % divisor;
			parts[0] = unit;
			if (divisor == 6)
			{
				parts[1] = unit;
				parts[2] = unit * 2;
			}
			else
			{
				parts[1] = unit * 2;
				parts[2] = unit * 3;
			}
			parts[3] = unit;
			parts[4] = unit;
			int step = 0;
			// The leftover rows are handed out up to one unit at a time in the order interior,
			// top, side, interior, top, interior, bar, shadow. For a height of 14, 13 rows give
			// unit 1 with remainder 5, and the parts become 1, 4, 5, 2, 1.
			while (remainder > 0)
			{
				int extra = unit;
				if (extra > remainder)
				{
					extra = remainder;
				}
				switch (step)
				{
					case 0:
					case 3:
					case 5:
						parts[2] += extra;
						break;
					case 1:
					case 4:
						parts[1] += extra;
						break;
					case 2:
						parts[3] += extra;
						break;
					case 6:
						parts[0] += extra;
						break;
					case 7:
						parts[4] += extra;
						break;
				}
				remainder -= extra;
				step++;
			}
			// The frame starts one row below bounds.Y plus the bar, and the interior is set in by
			// the side thickness on the left and right.
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + 1 + parts[0], width, parts[1] + parts[2] + parts[3]);
			Rectangle rectangle2 = new Rectangle(rectangle.X + parts[3], rectangle.Y + parts[1], width - parts[3] * 2, parts[2]);
			Region region = new Region(rectangle);
			region.Exclude(rectangle2);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 0, 1), frameStart, frameEnd, LinearGradientMode.Vertical);
			graphics.FillRegion(linearGradientBrush, region);
			region.Dispose();
			linearGradientBrush.Dispose();
			// The shadow is drawn only when shadowColor is not Color.Empty and its part has at
			// least one row.
			if (!shadowColor.IsEmpty && parts[4] > 0)
			{
				Brush brush = new SolidBrush(shadowColor);
				rectangle = new Rectangle(rectangle.X, rectangle.Bottom, rectangle.Width, parts[4]);
				graphics.FillRectangle(brush, rectangle);
				rectangle = new Rectangle(rectangle2.X, rectangle2.Y, rectangle2.Width, parts[4]);
				graphics.FillRectangle(brush, rectangle);
				brush.Dispose();
			}
			// The top bar is drawn last, directly above the frame, across the full glyph width.
			rectangle = new Rectangle(bounds.X, bounds.Y + 1, width, parts[0]);
			Brush brush2 = new SolidBrush(topColor);
			graphics.FillRectangle(brush2, rectangle);
			brush2.Dispose();
		}
		/// <summary>
		/// Draws the help glyph bitmap with state colours: pressed, then hot, then active, then
		/// inactive. Color.Black and an RGB (0, 0, 128) value go to
		/// RibbonUtilities.DrawInternalImage with the chosen pair. Nothing is drawn if the bitmap
		/// cannot be obtained.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			Color topColor = Color.Empty;
			Color bottomColor = Color.Empty;
			if (pressed)
			{
				topColor = colors.cC;
				bottomColor = colors.cD;
			}
			else if (hot)
			{
				topColor = colors.cG;
				bottomColor = colors.cH;
			}
			else if (active)
			{
				topColor = colors.cv;
				bottomColor = colors.cw;
			}
			else
			{
				topColor = colors.cz;
				bottomColor = colors.cA;
			}
			Image image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetFrameHelpGlyph());
			if (image != null)
			{
				RibbonUtilities.DrawInternalImage(graphics, image, bounds, Color.Black, Color.FromArgb(0, 0, 128), topColor, bottomColor);
			}
		}
		/// <summary>
		/// Single-colour form of the help glyph, passing colors.aB as both colours, whatever the
		/// state flags.
		/// </summary>
		internal static void d(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			Color color = colors.aB;
			Image image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetFrameHelpGlyphSingleColor());
			if (image != null)
			{
				RibbonUtilities.DrawInternalImage(graphics, image, bounds, Color.Black, Color.FromArgb(0, 0, 128), color, color);
			}
		}
		/// <summary>
		/// Paints the close button and its glyph. Unlike the other caption buttons, hot is checked
		/// before pressed for the fill. Both states get a rounded border. hot adds two fading inner
		/// rings at alpha 75 and 30, while pressed alone adds an inner border with clipped corners
		/// whose gradient runs from transparent to a fixed colour. The glyph is then drawn one
		/// pixel in and one pixel to the right.
		/// </summary>
		internal static void e(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			Rectangle rectangle = bounds;
			rectangle.Inflate(-1, -1);
			if (hot)
			{
				using (Brush brush = new SolidBrush(colors.ex))
				{
					graphics.FillRectangle(brush, rectangle);
				}
			}
			else if (pressed)
			{
				Color startColor = colors.ev;
				Color endColor = colors.ew;
				using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, endColor, LinearGradientMode.Vertical))
				{
					// The pressed fill blends only 15% of the way by 40% of the height, jumps to
					// 45% by the 45% mark, then finishes at the bottom, which leaves a sharp step
					// near mid-height.
					Blend blend = new Blend(4);
					blend.Positions = new float[]
					{
						0f,
						0.4f,
						0.45f,
						1f
					};
					blend.Factors = new float[]
					{
						0f,
						0.15f,
						0.45f,
						1f
					};
					linearGradientBrush.Blend = blend;
					graphics.FillRectangle(linearGradientBrush, rectangle);
				}
			}
			if (pressed || hot)
			{
				Rectangle rectangle2 = bounds;
				Color color = colors.eu;
				using (Pen pen = new Pen(color))
				{
					a(graphics, rectangle2, pen);
				}
				if (hot)
				{
					int[] alphas = new int[]
					{
						75,
						30
					};
					for (int i = 0; i < 2; i++)
					{
						color = Color.FromArgb(alphas[i], colors.eu);
						rectangle2.Inflate(-1, -1);
						using (Pen pen2 = new Pen(color))
						{
							graphics.DrawLine(pen2, rectangle2.X, rectangle2.Y, rectangle2.Right - 1, rectangle2.Y);
							graphics.DrawLine(pen2, rectangle2.Right - 1, rectangle2.Y + 1, rectangle2.Right - 1, rectangle2.Bottom - 1);
							graphics.DrawLine(pen2, rectangle2.X, rectangle2.Bottom - 1, rectangle2.X, rectangle2.Y + 1);
							graphics.DrawLine(pen2, rectangle2.X, rectangle2.Bottom - 1, rectangle2.Right - 1, rectangle2.Bottom - 1);
						}
					}
				}
				else
				{
					rectangle2.Inflate(-1, -1);
					using (Brush brush2 = new LinearGradientBrush(bounds, Color.Transparent, Color.FromArgb(239, 112, 112), LinearGradientMode.Vertical))
					{
						using (Pen pen3 = new Pen(brush2))
						{
							a(graphics, rectangle2, pen3, BorderFlags.All);
						}
					}
				}
			}
			Color color2 = colors.StateButtonGlyphColor1;
			if (pressed)
			{
				// When pressed, the glyph outline takes the border colour; otherwise it uses
				// StateButtonGlyphColor1. The shadow pen uses the same colour at alpha 160.
				color2 = colors.eu;
			}
			Pen pen4 = new Pen(Color.FromArgb(160, color2));
			bounds.Inflate(-1, -1);
			bounds.Offset(1, 0);
			Pen pen5 = new Pen(color2);
			Brush brush3 = new SolidBrush(colors.cv);
			DrawCloseGlyph(graphics, pen4, pen5, brush3, bounds);
			brush3.Dispose();
			pen5.Dispose();
			pen4.Dispose();
		}
		/// <summary>
		/// Chooses the close gradient's colours in priority order pressed, hot, inactive, active.
		/// The glyph size is bounds.Height - 16, which DrawCloseGradient raises to at least 11.
		/// </summary>
		internal static void f(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot)
		{
			if (pressed)
			{
				DrawCloseGradient(graphics, bounds, bounds.Height - 16, colors.cB, colors.cC, colors.cD, colors.cE);
				return;
			}
			if (hot)
			{
				DrawCloseGradient(graphics, bounds, bounds.Height - 16, colors.cF, colors.cG, colors.cH, colors.cI);
				return;
			}
			if (!active)
			{
				DrawCloseGradient(graphics, bounds, bounds.Height - 16, colors.cy, colors.cz, colors.cA, colors.cx);
				return;
			}
			DrawCloseGradient(graphics, bounds, bounds.Height - 16, colors.cu, colors.cv, colors.cw, colors.cx);
		}
		/// <summary>
		/// Point is a struct, so the parameter is a copy. This returns a moved copy and leaves the
		/// caller's point as it was.
		/// </summary>
		private static Point OffsetPoint(Point point, int dx, int dy)
		{
			point.Offset(dx, dy);
			return point;
		}
		/// <summary>
		/// Builds an X as one polygon. A template of (column, row) index pairs is mapped through xs
		/// and ys, which are derived from the glyph height. The shadow polygon is pushed 1 to 2
		/// pixels outward and drawn first; the outline is pushed 1 pixel outward, then filled and
		/// stroked. Nothing is drawn when the height works out under 4.
		/// </summary>
		private static void DrawCloseGlyph(Graphics graphics, Pen shadowPen, Pen outlinePen, Brush fillBrush, Rectangle bounds)
		{
			int height = (bounds.Height - 2) * 3 / 5;
			if (height < 4)
			{
				return;
			}
			// Arm thickness is at least 3, and the gap between arms equals it. For bounds 18 tall:
			// height 9, arm 3, width 12, size 7, halfGap 2, halfSize 4.
			int arm = (height - 2) / 2;
			if (arm < 3)
			{
				arm = 3;
			}
			int gap = arm;
			int width = arm + gap + arm + 3;
			int size = arm + gap + 1;
			int x = bounds.X + (bounds.Width - width) / 2;
			int y = bounds.Y + (bounds.Height - height) / 2;
			int halfGap = (gap + 1) / 2;
			int halfSize = (size + 1) / 2;
			// Eight x offsets. For the 18-tall example they are {1, 3, 5, 5, 7, 9, 6, 4}.
			int[] xs = new int[]
			{
				1,
				arm,
				arm + halfGap,
				arm + gap + 1 - halfGap,
				arm + gap + 1,
				arm + gap + arm,
				arm + gap + arm - halfSize + 1,
				halfSize
			};
			// Six y offsets. For the 18-tall example they are {1, 3, 4, 4, 7, 5}.
			int[] ys = new int[]
			{
				1,
				halfGap + 1,
				halfSize,
				size - halfSize + 1,
				size,
				size - halfGap
			};
			// Each entry indexes xs and ys, and the list ends back at the first point. In the
			// 18-tall example the first three map to (1, 1), (3, 1) and (5, 3): the top-left arm's
			// flat end and the crossing point. Later ones reach (9, 1), (9, 7), (1, 7) and the
			// side notches at (6, 4) and (4, 4).
			Point[] points = new Point[]
			{
				new Point(0, 0),
				new Point(1, 0),
				new Point(2, 1),
				new Point(3, 1),
				new Point(4, 0),
				new Point(5, 0),
				new Point(6, 2),
				new Point(6, 3),
				new Point(5, 4),
				new Point(4, 4),
				new Point(3, 5),
				new Point(2, 5),
				new Point(1, 4),
				new Point(0, 4),
				new Point(7, 3),
				new Point(7, 2),
				new Point(0, 0)
			};
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new Point(xs[points[i].X] + x, ys[points[i].Y] + y);
			}
			List<Point> list = new List<Point>();
			// Shadow vertices: arm ends (template points 0, 5, 8 and 13) get two outward offsets
			// each, which squares off their corners. Points next to the crossing move two pixels
			// away from the centre.
			list.Add(OffsetPoint(points[0], -1, -1));
			list.Add(OffsetPoint(points[1], 1, -1));
			list.Add(OffsetPoint(points[2], 0, -2));
			list.Add(OffsetPoint(points[3], 0, -2));
			list.Add(OffsetPoint(points[4], -1, -1));
			list.Add(OffsetPoint(points[5], 1, -1));
			list.Add(OffsetPoint(points[5], 1, 1));
			list.Add(OffsetPoint(points[6], 2, 0));
			list.Add(OffsetPoint(points[7], 2, 0));
			list.Add(OffsetPoint(points[8], 1, -1));
			list.Add(OffsetPoint(points[8], 1, 1));
			list.Add(OffsetPoint(points[9], -1, 1));
			list.Add(OffsetPoint(points[10], 0, 2));
			list.Add(OffsetPoint(points[11], 0, 2));
			list.Add(OffsetPoint(points[12], 1, 1));
			list.Add(OffsetPoint(points[13], -1, 1));
			list.Add(OffsetPoint(points[13], -1, -1));
			list.Add(OffsetPoint(points[14], -2, 0));
			list.Add(OffsetPoint(points[15], -2, 0));
			list.Add(OffsetPoint(points[0], -1, 1));
			List<Point> list2 = new List<Point>();
			// Outline vertices are each moved one pixel outward. Points 5, 8 and 13 appear twice,
			// moved along both axes.
			list2.Add(OffsetPoint(points[0], 0, -1));
			list2.Add(OffsetPoint(points[1], 0, -1));
			list2.Add(OffsetPoint(points[2], 0, -1));
			list2.Add(OffsetPoint(points[3], 0, -1));
			list2.Add(OffsetPoint(points[4], 0, -1));
			list2.Add(OffsetPoint(points[5], 0, -1));
			list2.Add(OffsetPoint(points[5], 1, 0));
			list2.Add(OffsetPoint(points[6], 1, 0));
			list2.Add(OffsetPoint(points[7], 1, 0));
			list2.Add(OffsetPoint(points[8], 1, 0));
			list2.Add(OffsetPoint(points[8], 0, 1));
			list2.Add(OffsetPoint(points[9], 0, 1));
			list2.Add(OffsetPoint(points[10], 0, 1));
			list2.Add(OffsetPoint(points[11], 0, 1));
			list2.Add(OffsetPoint(points[12], 0, 1));
			list2.Add(OffsetPoint(points[13], 0, 1));
			list2.Add(OffsetPoint(points[13], -1, 0));
			list2.Add(OffsetPoint(points[14], -1, 0));
			list2.Add(OffsetPoint(points[15], -1, 0));
			list2.Add(OffsetPoint(points[0], -1, 0));
			// The shadow goes first, so the fill and outline cover its inner part and only the
			// outer fringe shows.
			graphics.DrawPolygon(shadowPen, list.ToArray());
			Point[] outline = list2.ToArray();
			graphics.FillPolygon(fillBrush, outline);
			graphics.DrawPolygon(outlinePen, outline);
		}
		/// <summary>
		/// Builds an X from eleven row bands of height unit (plus leftover rows). Each row is drawn
		/// as edge-coloured blocks beside gradient blocks, which move outward above and below the
		/// solid centre rows 4 and 5. A size under 11 is raised to 11 and marked small, which drops
		/// the outermost upper and lower arm rows.
		/// </summary>
		private static void DrawCloseGradient(Graphics graphics, Rectangle bounds, int size, Color edgeColor, Color startColor, Color endColor, Color lowerEdgeColor)
		{
			bool small = false;
			if (size < 11)
			{
				size = 11;
				small = true;
			}
			int unit = size / 11;
			int[] rows = new int[11];
			int remainder = size % 11;
			for (int i = 0; i < 11; i++)
			{
				rows[i] = unit;
			}
			int step = 0;
			float inner = 2f;
			int gap = unit;
			int middle = unit;
			// The leftover rows set the arm widths. 8 or more gives inner 5 with a doubled gap and
			// middle; 5 to 7 gives inner 4; 3 or 4 gives inner 3; less gives inner 2. outer is
			// always inner + 1, and both are multiplied by unit later.
			if (remainder >= 8)
			{
				inner = 5f;
				gap = unit * 2;
				middle = unit * 2;
			}
			else if (remainder >= 5)
			{
				inner = 4f;
			}
			else if (remainder >= 3)
			{
				inner = 3f;
			}
			float outer = inner + 1f;
			// Leftover rows go out one unit at a time to rows 4, 6, 3, 9, 0, 10, 1, 8, 2, 7 and 5,
			// in that order. For a size of 14, unit is 1, remainder 3 and inner 3, and rows 4, 6
			// and 3 each gain one row.
			while (remainder > 0)
			{
				int extra = unit;
				if (extra > remainder)
				{
					extra = remainder;
				}
				switch (step)
				{
					case 0:
						rows[4] += extra;
						break;
					case 1:
						rows[6] += extra;
						break;
					case 2:
						rows[3] += extra;
						break;
					case 3:
						rows[9] += extra;
						break;
					case 4:
						rows[0] += extra;
						break;
					case 5:
						rows[10] += extra;
						break;
					case 6:
						rows[1] += extra;
						break;
					case 7:
						rows[8] += extra;
						break;
					case 8:
						rows[2] += extra;
						break;
					case 9:
						rows[7] += extra;
						break;
					case 10:
						rows[5] += extra;
						break;
				}
				remainder -= extra;
				step++;
			}
			inner *= (float)unit;
			outer *= (float)unit;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + (bounds.Height - size) / 2, bounds.Width, size);
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, endColor, LinearGradientMode.Vertical);
			SolidBrush solidBrush = new SolidBrush(edgeColor);
			// The upper arms are drawn upward from just above the centre block. Each pass
			// subtracts the next row's height before drawing, and the edge and gradient blocks
			// step outward by unit, or by gap after row 2.
			int top = bounds.Y + bounds.Height / 2 - rows[4] - unit;
			int left = bounds.X + bounds.Width / 2;
			int right = left - unit + middle;
			top++;
			int start = 3;
			if (small)
			{
				start = 2;
			}
			for (int j = start; j >= 0; j--)
			{
				top -= rows[j];
				if (j == 0)
				{
					// Row 0, the top, draws only outer-width caps in the edge colour, with no
					// gradient block.
					graphics.FillRectangle(solidBrush, left - outer + (float)unit, (float)top, outer, (float)rows[j]);
					graphics.FillRectangle(solidBrush, (float)right, (float)top, outer, (float)rows[j]);
				}
				else
				{
					graphics.FillRectangle(solidBrush, left, top, unit, rows[j]);
					graphics.FillRectangle(solidBrush, right, top, unit, rows[j]);
					graphics.FillRectangle(linearGradientBrush, left - inner, (float)top, inner, (float)rows[j]);
					graphics.FillRectangle(linearGradientBrush, (float)(right + unit), (float)top, inner, (float)rows[j]);
					if (j == 2)
					{
						left -= gap;
						right += gap;
					}
					else
					{
						left -= unit;
						right += unit;
					}
				}
			}
			left = bounds.X + bounds.Width / 2;
			right = left;
			top = bounds.Y + bounds.Height / 2 - rows[4] - unit;
			top++;
			// The solid centre spans rows 4 and 5 and is drawn with the gradient brush, (inner -
			// unit) * 2 + middle wide.
			graphics.FillRectangle(linearGradientBrush, left - inner + (float)unit, (float)top, (inner - (float)unit) * 2f + (float)middle, (float)(rows[4] + rows[5]));
			top += rows[4] + rows[5];
			solidBrush.Dispose();
			solidBrush = new SolidBrush(lowerEdgeColor);
			inner += (float)unit;
			left += unit;
			right = right + middle - unit * 2;
			start = 6;
			if (small)
			{
				start = 7;
			}
			// The lower arms are drawn downward in the lower edge colour. Row 9 uses the outer
			// width and row 7 steps out by gap; the loop starts at row 7 instead of 6 when small.
			for (int row = start; row < 10; row++)
			{
				graphics.FillRectangle(solidBrush, left, top, unit, rows[row]);
				graphics.FillRectangle(solidBrush, right, top, unit, rows[row]);
				if (row == 9)
				{
					graphics.FillRectangle(linearGradientBrush, left - outer, (float)top, outer, (float)rows[row]);
					graphics.FillRectangle(linearGradientBrush, (float)(right + unit), (float)top, outer, (float)rows[row]);
				}
				else
				{
					graphics.FillRectangle(linearGradientBrush, left - inner, (float)top, inner, (float)rows[row]);
					graphics.FillRectangle(linearGradientBrush, (float)(right + unit), (float)top, inner, (float)rows[row]);
					if (row == 7)
					{
						left -= gap;
						right += gap;
					}
					else
					{
						left -= unit;
						right += unit;
					}
				}
				top += rows[row];
			}
			// Row 10, the bottom, gets caps one unit wider than outer on each side.
			outer += (float)unit;
			graphics.FillRectangle(solidBrush, left - outer, (float)top, outer, (float)rows[10]);
			graphics.FillRectangle(solidBrush, (float)(right + unit), (float)top, outer, (float)rows[10]);
			solidBrush.Dispose();
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Draws the minimize glyph one pixel inside bounds with a 160-alpha shadow pen, a
		/// full-colour outline pen and colors.cv as fill. The state flags do not change the output.
		/// </summary>
		internal static void a(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot, bool enabled)
		{
			Color color = colors.StateButtonGlyphColor1;
			Pen pen = new Pen(Color.FromArgb(160, color));
			bounds.Inflate(-1, -1);
			using (Pen pen2 = new Pen(color))
			{
				using (Brush brush = new SolidBrush(colors.cv))
				{
					DrawMinimizeGlyph(graphics, pen, pen2, brush, bounds);
				}
			}
		}
		/// <summary>
		/// Chooses the minimize bar's colours in priority order pressed, hot, inactive, enabled,
		/// with disabled reusing the inactive colours. The bar is Math.Ceiling(bounds.Width / 4.0)
		/// wide, so a width of 27 gives 7.
		/// </summary>
		internal static void b(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot, bool enabled)
		{
			if (pressed)
			{
				DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling((double)bounds.Width / 4.0), colors.cB, colors.cC, colors.cD, colors.cE);
				return;
			}
			if (hot)
			{
				DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling((double)bounds.Width / 4.0), colors.cF, colors.cG, colors.cH, colors.cI);
				return;
			}
			if (!active)
			{
				DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling((double)bounds.Width / 4.0), colors.cy, colors.cz, colors.cA, colors.cx);
				return;
			}
			if (enabled)
			{
				DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling((double)bounds.Width / 4.0), colors.cu, colors.cv, colors.cw, colors.cx);
				return;
			}
			DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling((double)bounds.Width / 4.0), colors.cy, colors.cz, colors.cA, colors.cx);
		}
		/// <summary>
		/// Draws a horizontal bar size wide and size / 6 rows tall (at least one), centred
		/// horizontally. A topColor line sits just above it and a bottomColor line on the row just
		/// below it. For bounds 27 x 27 and size 7 the bar is one row, ending 10 rows above the
		/// bottom.
		/// </summary>
		private static void DrawMinimizeBar(Graphics graphics, Rectangle bounds, int size, Color topColor, Color startColor, Color endColor, Color bottomColor)
		{
			Rectangle rectangle = new Rectangle(bounds.X + (bounds.Width - size) / 2, bounds.Bottom - (bounds.Height - size) / 2 - size / 6, size, size / 6);
			if (rectangle.Height == 0)
			{
				rectangle.Height = 1;
			}
			Brush brush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), startColor, endColor, 90f);
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			Pen pen = new Pen(topColor);
			graphics.DrawLine(pen, rectangle.X, rectangle.Y - 1, rectangle.Right - 1, rectangle.Y - 1);
			pen.Dispose();
			pen = new Pen(bottomColor);
			graphics.DrawLine(pen, rectangle.X, rectangle.Bottom, rectangle.Right - 1, rectangle.Bottom);
			pen.Dispose();
		}
		/// <summary>
		/// Glyph size as an odd number of at least 9. Height 18 gives 16 * 3 / 5 = 9, arm 3, size
		/// 9; height 30 gives 16, arm 7, size 17. arm * 2 + 3 is odd for any arm.
		/// </summary>
		private static int GetGlyphSize(int height)
		{
			int size = (height - 2) * 3 / 5;
			int arm = (size - 2) / 2;
			size = arm * 2 + 3;
			return Math.Max(9, size);
		}
		/// <summary>
		/// Draws a flat rectangle in the lower part of bounds: (bounds.Width - 2) / 3 + 2 wide and
		/// (bounds.Height - 2) / 5 tall, with its top three-fifths of the way down. A drop-shadow
		/// gradient offset by one pixel is added only when the shadow is more than 6 rows tall.
		/// Then comes the shadow-pen rectangle, an outline with clipped corners and the interior
		/// fill. For bounds 20 x 20 the bar is 8 wide, 3 tall and 12 rows down.
		/// </summary>
		private static void DrawMinimizeGlyph(Graphics graphics, Pen shadowPen, Pen outlinePen, Brush fillBrush, Rectangle bounds)
		{
			int third = (bounds.Width - 2) / 3;
			int width = third + 2;
			int height = (bounds.Height - 2) / 5;
			Rectangle rectangle = new Rectangle(bounds.X + (bounds.Width - width) / 2, bounds.Y + bounds.Height / 5 * 3, width, height);
			Rectangle rectangle2 = new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width + 1, rectangle.Height + 1);
			if (rectangle2.Height > 6)
			{
				Brush brush = new LinearGradientBrush(new Rectangle(rectangle2.X, rectangle2.Y - 1, rectangle2.Width, rectangle2.Height + 1), Color.FromArgb(96, 0, 0, 0), Color.FromArgb(16, 0, 0, 0), 90f);
				graphics.FillRectangle(brush, rectangle2);
			}
			graphics.DrawRectangle(shadowPen, rectangle);
			graphics.DrawLines(outlinePen, new Point[]
			{
				new Point(rectangle.X + 1, rectangle.Y),
				new Point(rectangle.Right - 1, rectangle.Y),
				new Point(rectangle.Right, rectangle.Y + 1),
				new Point(rectangle.Right, rectangle.Bottom - 1),
				new Point(rectangle.Right - 1, rectangle.Bottom),
				new Point(rectangle.X + 1, rectangle.Bottom),
				new Point(rectangle.X, rectangle.Bottom - 1),
				new Point(rectangle.X, rectangle.Y + 1)
			});
			rectangle.Offset(1, 1);
			rectangle.Width--;
			rectangle.Height--;
			graphics.FillRectangle(fillBrush, rectangle);
		}
		/// <summary>
		/// Draws the maximize glyph one pixel inside bounds with StateButtonGlyphColor1 lines and
		/// colors.cv fill. The state flags do not change the output.
		/// </summary>
		internal static void c(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot, bool enabled)
		{
			Color color = colors.StateButtonGlyphColor1;
			bounds.Inflate(-1, -1);
			using (Pen pen = new Pen(color))
			{
				using (Brush brush = new SolidBrush(colors.cv))
				{
					DrawMaximizeGlyph(graphics, bounds, brush, pen, color);
				}
			}
		}
		/// <summary>
		/// Chooses the maximize gradient's colours in priority order pressed, hot, inactive,
		/// enabled, with disabled reusing the inactive colours.
		/// </summary>
		internal static void d(Graphics graphics, Rectangle bounds, RibbonColors colors, bool active, bool pressed, bool hot, bool enabled)
		{
			if (pressed)
			{
				DrawMaximizeGradient(graphics, bounds, colors.cB, colors.cC, colors.cD, colors.cE);
				return;
			}
			if (hot)
			{
				DrawMaximizeGradient(graphics, bounds, colors.cF, colors.cG, colors.cH, colors.cI);
				return;
			}
			if (!active)
			{
				DrawMaximizeGradient(graphics, bounds, colors.cy, colors.cz, colors.cA, colors.cx);
				return;
			}
			if (enabled)
			{
				DrawMaximizeGradient(graphics, bounds, colors.cu, colors.cv, colors.cw, colors.cx);
				return;
			}
			DrawMaximizeGradient(graphics, bounds, colors.cy, colors.cz, colors.cA, colors.cx);
		}
		/// <summary>
		/// Sizes a window icon from GetGlyphSize, five-quarters as wide as tall (9 tall gives 11
		/// wide), centres it in bounds, then draws its shadow and its frame on top.
		/// </summary>
		private static void DrawMaximizeGlyph(Graphics graphics, Rectangle bounds, Brush brush, Pen pen, Color color)
		{
			int height = GetGlyphSize(bounds.Height);
			int width = height * 5 / 4;
			Rectangle rect = new Rectangle(bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
			DrawWindowShadow(graphics, rect, color);
			DrawWindowFrame(graphics, rect, brush, pen, color);
		}
		/// <summary>
		/// Draws a window frame whose border is a third of the height, limited to 3 to 5 pixels.
		/// The clip excludes the interior so the fill lands only on the border band. Over it come a
		/// 128-alpha outline, an outline with clipped corners in pen and the interior outline. The
		/// caller's clip is restored. For an 11 x 9 icon, the 10 x 8 frame has border 3 and a 4 x 2
		/// interior.
		/// </summary>
		private static void DrawWindowFrame(Graphics graphics, Rectangle bounds, Brush brush, Pen pen, Color color)
		{
			Rectangle rectangle = bounds;
			rectangle.Width--;
			rectangle.Height--;
			int border = rectangle.Height / 3;
			border = Math.Max(border, 3);
			border = Math.Min(border, 5);
			Rectangle rect = new Rectangle(rectangle.X + border, rectangle.Y + border, rectangle.Width - border * 2, rectangle.Height - border * 2);
			Region clip = graphics.Clip;
			Region region;
			// The exclusion starts from a copy of the current clip when there is one, so the frame
			// also stays inside the caller's clip.
			if (clip != null)
			{
				region = clip.Clone();
			}
			else
			{
				region = new Region(bounds);
			}
			region.Exclude(new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1));
			graphics.Clip = region;
			graphics.FillRectangle(brush, new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 1, rectangle.Height - 1));
			Pen pen2 = new Pen(Color.FromArgb(128, color));
			graphics.DrawRectangle(pen2, rectangle);
			pen2.Dispose();
			graphics.DrawLines(pen, new Point[]
			{
				new Point(rectangle.X + 1, rectangle.Y),
				new Point(rectangle.Right - 1, rectangle.Y),
				new Point(rectangle.Right, rectangle.Y + 1),
				new Point(rectangle.Right, rectangle.Bottom - 1),
				new Point(rectangle.Right - 1, rectangle.Bottom),
				new Point(rectangle.X + 1, rectangle.Bottom),
				new Point(rectangle.X, rectangle.Bottom - 1),
				new Point(rectangle.X, rectangle.Y + 1)
			});
			graphics.DrawRectangle(pen, rect);
			graphics.Clip = clip;
			region.Dispose();
			region = null;
		}
		/// <summary>
		/// Draws faint shadow lines for a window icon, sized with the same border rule as
		/// DrawWindowFrame. 64-alpha lines run under the interior's top edge and below the frame.
		/// 24-alpha lines trace the interior's left side, its second row, the frame's right side
		/// from a fifth of the way down, and a second row below the frame.
		/// </summary>
		private static void DrawWindowShadow(Graphics graphics, Rectangle bounds, Color color)
		{
			Rectangle rectangle = bounds;
			rectangle.Width--;
			rectangle.Height--;
			int border = rectangle.Height / 3;
			border = Math.Max(border, 3);
			border = Math.Min(border, 5);
			Rectangle rectangle2 = new Rectangle(rectangle.X + border, rectangle.Y + border, rectangle.Width - border * 2, rectangle.Height - border * 2);
			Pen pen = new Pen(Color.FromArgb(64, color));
			graphics.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 1, rectangle2.Right - 1, rectangle2.Y + 1);
			graphics.DrawLine(pen, rectangle.X + 2, rectangle.Bottom + 1, rectangle.Right, rectangle.Bottom + 1);
			pen.Dispose();
			pen = new Pen(Color.FromArgb(24, color));
			graphics.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 1, rectangle2.X + 1, rectangle2.Bottom);
			graphics.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 2, rectangle2.Right - 1, rectangle2.Y + 2);
			graphics.DrawLine(pen, rectangle.Right + 1, rectangle.Y + rectangle.Height / 5 + 1, rectangle.Right + 1, rectangle.Bottom + 1);
			graphics.DrawLine(pen, rectangle.X + 2, rectangle.Bottom + 2, bounds.Right, rectangle.Bottom + 2);
			pen.Dispose();
			pen = null;
		}
		/// <summary>
		/// Draws a square window glyph at least 7 pixels on a side and about a third of the bounds
		/// width (rounded up), centred in bounds.
		/// </summary>
		private static void DrawMaximizeGradient(Graphics graphics, Rectangle bounds, Color topColor, Color frameStart, Color frameEnd, Color shadowColor)
		{
			int width = (int)Math.Ceiling((double)bounds.Width / 3.0);
			if (width < 7)
			{
				width = 7;
			}
			int height = width;
			int offset = (bounds.Width - width) / 2;
			DrawWindowGlyph(graphics, new Rectangle(bounds.X + offset, bounds.Y + (bounds.Height - height) / 2, width, height), width, height, topColor, frameStart, frameEnd, shadowColor);
		}
		/// <summary>
		/// Draws two overlapping windows. The back one is shifted right by border + 1; the front
		/// one is moved left and down from it by border + shift + 1 and border + shift. The front
		/// shadow comes first, then the back window is drawn with the front window's area clipped
		/// out, then the front frame goes on top. For bounds 18 tall: height 9, width 10, border 3,
		/// shift 1, so the front is 5 left and 4 down.
		/// </summary>
		private static void DrawRestoreGlyph(Graphics graphics, Rectangle bounds, Brush brush, Pen pen, Color color)
		{
			int height = GetGlyphSize(bounds.Height);
			int width = height * 5 / 4 - 1;
			int border = (height - 1) / 3;
			border = Math.Max(border, 3);
			border = Math.Min(border, 5);
			int totalHeight = height + border;
			Rectangle rectangle = new Rectangle(bounds.X + (bounds.Width - width - border - 1) / 2, bounds.Y + (bounds.Height - totalHeight) / 2, width, height);
			rectangle.Offset(border + 1, 0);
			int shift = (border <= 3) ? 1 : 2;
			Rectangle rectangle2 = rectangle;
			rectangle2.Offset(-(border + shift + 1), border + shift);
			DrawWindowShadow(graphics, rectangle2, color);
			Region clip = graphics.Clip;
			Region region;
			if (clip != null)
			{
				region = clip.Clone();
			}
			else
			{
				// With no current clip, the exclusion starts from a parameterless Region, which is
				// infinite, so only the front window's area is removed.
				region = new Region();
			}
			region.Exclude(rectangle2);
			graphics.Clip = region;
			DrawWindowShadow(graphics, rectangle, color);
			DrawWindowFrame(graphics, rectangle, brush, pen, color);
			graphics.Clip = clip;
			region.Dispose();
			DrawWindowFrame(graphics, rectangle2, brush, pen, color);
		}
		/// <summary>
		/// Draws two overlapping window glyphs from DrawWindowGlyph: a back one shifted right by
		/// half a width and up, and a front one lower and left. The front one's area is clipped out
		/// while the back one is drawn. For a width of 27: size 9, width 7, height 9; the back
		/// glyph is 3 to the right and 1 up, and the front one is 1 down.
		/// </summary>
		private static void DrawRestoreGradient(Graphics graphics, Rectangle bounds, Color topColor, Color frameStart, Color frameEnd, Color shadowColor)
		{
			int size = (int)Math.Ceiling((double)bounds.Width / 3.0);
			if (size < 9)
			{
				size = 9;
			}
			int width = size * 2 / 3 + 1;
			size = width + width / 2;
			int height = width + 2;
			int x = bounds.X + (bounds.Width - width) / 2 - 1;
			Rectangle rectangle = new Rectangle(x, bounds.Y + (bounds.Height - height) / 2 + height / 8, width, height);
			// The clip region starts from bounds, so the back glyph is also cut to bounds. The
			// front glyph is drawn after the caller's clip is put back.
			Region region = new Region(bounds);
			region.Exclude(new Rectangle(rectangle.X, rectangle.Y + 1, rectangle.Width - 1, rectangle.Height));
			Region clip = graphics.Clip;
			graphics.Clip = region;
			DrawWindowGlyph(graphics, new Rectangle(x + width / 2, bounds.Y + (bounds.Height - height) / 2 - height / 8, size, height), width, height, topColor, frameStart, frameEnd, shadowColor);
			graphics.Clip = clip;
			DrawWindowGlyph(graphics, rectangle, width, height, topColor, frameStart, frameEnd, shadowColor);
			region.Dispose();
			clip.Dispose();
		}
	}
}
