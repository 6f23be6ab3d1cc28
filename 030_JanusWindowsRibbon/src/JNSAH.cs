/*
 * Paints ribbon-style chrome with GDI+. It draws three kinds of round glossy orb, several
 * rectangular button and tab backgrounds chosen by flat, hot and pressed flags, and small caption
 * glyphs: a bar, one window frame, two overlapping frames and a cross. Each entry point takes its
 * colors from a JNSAT instance and builds the picture in layers. First comes a corner-trimmed
 * outline path, then a two-band vertical gradient from one of the Fill*Gradient helpers, then
 * radial glows from DrawGlow, which are clipped to the lower band those helpers return, and
 * finally inner frame lines and shadow strips. No state is kept between calls, and every routine
 * creates and disposes its own pens, brushes, paths and regions. The Graphics SmoothingMode is
 * changed along the way, and so is its Clip inside DrawGlow and DrawRestoreGlyph; most entry
 * points put the saved mode back at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Holds static painting routines only. Each method receives the target Graphics and rectangle,
    /// and most also receive a JNSAT instance whose color fields pick the palette; nothing is
    /// stored on the class.
    /// </summary>
    internal class JNSAH
    {
        /// <summary>
        /// Draws a round orb inside bounds in five layers: a gradient ring, a top-half fill, a
        /// lower-half fill, a radial glow rising from the bottom, and a thin edge stroke.
        /// Everything is drawn with anti-aliasing, and the caller's smoothing mode is restored at
        /// the end.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, JNSAT scheme)
        {
            // Saved so that it can be put back once drawing ends; without this, the anti-aliasing
            // set below would leak into whatever the caller draws next.
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen2;
            // The brush rectangle is one pixel larger than bounds on every side, so it covers the
            // whole 3px stroke. Angle 0 makes the color run left to right, from bA to bB, both at
            // alpha 128.
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(128, scheme.bA), Color.FromArgb(128, scheme.bB), 0f);
            Pen pen = new Pen(Color.FromArgb(96, scheme.bA), 2f);
            pen2 = new Pen(linearGradientBrush, 3f);
            // Shrinks the ellipse by one pixel on each side, so the wide pens centered on its
            // outline spill less beyond the original bounds; every later shape uses this reduced
            // rectangle.
            bounds.Inflate(-1, -1);
            graphics.DrawEllipse(pen2, bounds);
            // GDI+ measures angles clockwise from the positive x axis, so 90 to 180 degrees is the
            // lower-left quarter, which gets an extra 2px darker stroke.
            graphics.DrawArc(pen, bounds, 90f, 90f);
            Rectangle inflate = bounds;
            // The arc rectangle is one pixel wider, so the 270-degree pass (left edge, over the
            // top, down to the bottom) lands half a pixel further right than the full ellipse
            // drawn above.
            inflate.Width++;
            graphics.DrawArc(pen2, inflate, 180f, 270f);
            pen.Dispose();
            pen2.Dispose();
            linearGradientBrush.Dispose();
            Rectangle rectangle = bounds;
            // The brush spans only the top half plus one row, so its gradient runs fully from bD
            // to bE across the upper half; the lower half it tiles into is painted over next.
            rectangle.Height = (rectangle.Height / 2) + 1;
            LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle, scheme.bD, scheme.bE, LinearGradientMode.Vertical);
            graphics.FillEllipse(linearGradientBrush2, bounds);
            linearGradientBrush2.Dispose();
            rectangle = bounds;
            // Puts the brush rectangle on the lower half, moved up one pixel so that its gradient
            // starts where the upper fill ends.
            rectangle.Y += rectangle.Height / 2;
            rectangle.Height /= 2;
            rectangle.Offset(0, -1);
            linearGradientBrush2 = new LinearGradientBrush(rectangle, scheme.bF, scheme.bG, LinearGradientMode.Vertical);
            GraphicsPath graphicsPath = new GraphicsPath();
            rectangle = bounds;
            rectangle.Y--;
            // An arc from 0 to 180 degrees sweeps right, bottom, left; FillPath closes it with a
            // chord, which makes a lower half-disc. Because the rectangle is raised one pixel, the
            // chord sits just above the middle and overlaps the top fill, leaving no gap row.
            graphicsPath.AddArc(rectangle, 0f, 180f);
            graphics.FillPath(linearGradientBrush2, graphicsPath);
            linearGradientBrush2.Dispose();
            graphicsPath.Dispose();
            graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(bounds);
            var pathGradientBrush = new PathGradientBrush(graphicsPath);
            var blend = new Blend();
            // Blend positions run from the path edge (0) toward the center point (1). The factor
            // is the share of CenterColor, so the glow is already 80% bH halfway in.
            blend.Factors = new float[] { 0f, 0.8f, 1f };
            blend.Positions = new float[] { 0f, 0.5f, 1f };
            pathGradientBrush.Blend = blend;
            // The center point is the bottom-middle of the ellipse rather than its middle, so the
            // glow climbs from the lower rim and fades to Transparent toward the top.
            pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + (bounds.Width / 2)), (float)bounds.Bottom);
            pathGradientBrush.CenterColor = scheme.bH;
            pathGradientBrush.SurroundColors = new Color[] { Color.Transparent };
            graphics.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            graphicsPath.Dispose();
            // At a 90-degree angle the brush runs top to bottom. SetSigmaBellShape(0.5f) puts the
            // end color at mid-height, so this 1px edge is fully opaque bC at top and bottom and
            // half-transparent bC at the sides.
            var brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(255, scheme.bC), Color.FromArgb(128, scheme.bC), 90f);
            brush.SetSigmaBellShape(0.5f);
            pen2 = new Pen(brush);
            graphics.DrawEllipse(pen2, bounds);
            pen2.Dispose();
            brush.Dispose();
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Same orb layout as the three-argument overload, but every layer is scaled by alpha, and
        /// it uses a second palette (bI to bN) plus an extra white highlight and glow. With alpha
        /// 200, for example, the ring gets 100, the highlight arc 50, the white glow 160, and the
        /// fills and outline 200. Color.FromArgb throws for alpha outside 0 to 255.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, int alpha, JNSAT scheme)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen graphicsPen;
            // Halving keeps the ring fainter than the fill; the same brush is used for the 3px and
            // the 4px pens.
            LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(alpha / 2, scheme.bA), Color.FromArgb(alpha / 2, scheme.bB), 0f);
            graphicsPen = new Pen(brush, 3f);
            bounds.Inflate(-1, -1);
            graphics.DrawEllipse(graphicsPen, bounds);
            graphics.DrawArc(graphicsPen, bounds, 180f, 270f);
            graphicsPen.Dispose();
            graphicsPen = new Pen(brush, 4f);
            // A 4px arc from -15 degrees (just above the right edge) sweeping 105 degrees to the
            // bottom thickens the lower-right part of the ring.
            graphics.DrawArc(graphicsPen, bounds, -15f, 105f);
            graphicsPen.Dispose();
            brush.Dispose();
            Rectangle rectangle = bounds;
            rectangle.Height = (rectangle.Height / 2) + 1;
            LinearGradientBrush brush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bJ), Color.FromArgb(alpha, scheme.bK), LinearGradientMode.Vertical);
            graphics.FillEllipse(brush2, bounds);
            brush2.Dispose();
            graphicsPen = new Pen(Color.FromArgb(alpha / 4, Color.White), 1f);
            // Inset one pixel, the arc from 180 through 360 degrees traces the upper inner rim as
            // a faint white line at a quarter of alpha.
            graphics.DrawArc(graphicsPen, new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2), 180f, 180f);
            graphicsPen.Dispose();
            rectangle = bounds;
            rectangle.Y += rectangle.Height / 2;
            rectangle.Height /= 2;
            rectangle.Offset(0, -1);
            brush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bL), Color.FromArgb(alpha, scheme.bM), LinearGradientMode.Vertical);
            GraphicsPath graphicsPath = new GraphicsPath();
            rectangle = bounds;
            // Moved up one pixel so the lower half-disc overlaps the top fill at the seam, as in
            // the other orb routines.
            rectangle.Offset(0, -1);
            graphicsPath.AddArc(rectangle, 0f, 180f);
            graphics.FillPath(brush2, graphicsPath);
            brush2.Dispose();
            graphicsPath.Dispose();
            graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(bounds);
            var pathGradientBrush = new PathGradientBrush(graphicsPath);
            var blend = new Blend();
            // Factor 0.8 is reached only at 60% of the way in, so this glow grows more slowly than
            // in the first orb (0.5).
            blend.Factors = new float[] { 0f, 0.8f, 1f };
            blend.Positions = new float[] { 0f, 0.6f, 1f };
            pathGradientBrush.Blend = blend;
            pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + (bounds.Width / 2)), (float)bounds.Bottom);
            pathGradientBrush.CenterColor = Color.FromArgb(alpha, scheme.bN);
            pathGradientBrush.SurroundColors = new Color[] { Color.Transparent };
            graphics.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            // A second brush on the same path adds a white bloom at the bottom center: factor 0.3
            // at 80% in keeps it dim until close to the center point, then it rises to (alpha * 8)
            // / 10 white.
            pathGradientBrush = new PathGradientBrush(graphicsPath);
            blend = new Blend();
            blend.Factors = new float[] { 0f, 0.3f, 1f };
            blend.Positions = new float[] { 0f, 0.8f, 1f };
            pathGradientBrush.Blend = blend;
            pathGradientBrush.CenterPoint = new PointF((float)(bounds.X + (bounds.Width / 2)), (float)bounds.Bottom);
            pathGradientBrush.CenterColor = Color.FromArgb((alpha * 8) / 10, Color.White);
            pathGradientBrush.SurroundColors = new Color[] { Color.Transparent };
            graphics.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            graphicsPath.Dispose();
            // A 1px outline in bI, at full alpha, is drawn last so it sits over the ring and
            // glows.
            graphicsPen = new Pen(Color.FromArgb(alpha, scheme.bI));
            graphics.DrawEllipse(graphicsPen, bounds);
            graphicsPen.Dispose();
            graphics.SmoothingMode = oldMode;
        }

        /// <summary>
        /// A third orb style, built like the first overload, using fill colors bP to bT. It adds a
        /// sigma-bell top fill, a white inner ring, and a second white radial bloom, and ends with
        /// a bO outline inset one pixel.
        /// </summary>
        internal static void b(Graphics graphics, Rectangle bounds, JNSAT scheme)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen2;
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(System.Drawing.Rectangle.Inflate(bounds, 1, 1),
                System.Drawing.Color.FromArgb(128, scheme.bA), System.Drawing.Color.FromArgb(128, scheme.bB), 0f);
            Pen pen = new Pen(System.Drawing.Color.FromArgb(96, scheme.bA), 2f);
            pen2 = new Pen(linearGradientBrush, 3f);
            bounds.Inflate(-1, -1);
            graphics.DrawEllipse(pen2, bounds);
            graphics.DrawArc(pen, bounds, 90f, 90f);
            System.Drawing.Rectangle rectangle = bounds;
            rectangle.Width++;
            graphics.DrawArc(pen2, rectangle, 180f, 270f);
            pen.Dispose();
            pen2.Dispose();
            linearGradientBrush.Dispose();
            System.Drawing.Rectangle rectangle2 = bounds;
            rectangle2.Height = (rectangle2.Height / 2) + 1;
            LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rectangle2, scheme.bP,
                scheme.bQ, LinearGradientMode.Vertical);
            // The gradient peaks at 80% of the top half, and the end color bQ is reached at only
            // 50% strength, so the top never becomes solid bQ.
            linearGradientBrush2.SetSigmaBellShape(0.8f, 0.5f);
            graphics.FillEllipse(linearGradientBrush2, bounds);
            linearGradientBrush2.Dispose();
            System.Drawing.Pen pen3 = new Pen(System.Drawing.Color.FromArgb(128, System.Drawing.Color.White));
            // A half-transparent white ring, inset two pixels from the reduced bounds, gives an
            // inner rim highlight before the lower fill goes on top of its lower half.
            graphics.DrawEllipse(pen3, System.Drawing.Rectangle.Inflate(bounds, -2, -2));
            pen3.Dispose();
            rectangle2 = bounds;
            rectangle2.Y += rectangle2.Height / 2;
            rectangle2.Height /= 2;
            rectangle2.Offset(0, -1);
            linearGradientBrush2 = new LinearGradientBrush(rectangle2, scheme.bR, scheme.bS, LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            rectangle2 = bounds;
            rectangle2.Offset(0, -1);
            graphicsPath.AddArc(rectangle2, 0f, 180f);
            graphics.FillPath(linearGradientBrush2, graphicsPath);
            linearGradientBrush2.Dispose();
            graphicsPath.Dispose();
            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddEllipse(bounds);
            var pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath);
            var blend = new System.Drawing.Drawing2D.Blend();
            blend.Factors = new float[] { 0f, 0.8f, 1f };
            blend.Positions = new float[] { 0f, 0.6f, 1f };
            pathGradientBrush.Blend = blend;
            pathGradientBrush.CenterPoint = new System.Drawing.PointF((float)(bounds.X + (bounds.Width / 2)), (float)bounds.Bottom);
            pathGradientBrush.CenterColor = scheme.bT;
            pathGradientBrush.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.Transparent };
            graphics.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath);
            blend = new System.Drawing.Drawing2D.Blend();
            // The bloom stays weak (factor 0.15) until 70% in, then rises to 190-alpha white at
            // the bottom-center point.
            blend.Factors = new float[] { 0f, 0.15f, 1f };
            blend.Positions = new float[] { 0f, 0.7f, 1f };
            pathGradientBrush.Blend = blend;
            pathGradientBrush.CenterPoint = new System.Drawing.PointF((float)(bounds.X + (bounds.Width / 2)), (float)bounds.Bottom);
            pathGradientBrush.CenterColor = System.Drawing.Color.FromArgb(190, System.Drawing.Color.White);
            pathGradientBrush.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(0, System.Drawing.Color.White) };
            graphics.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            graphicsPath.Dispose();
            pen3 = new Pen(scheme.bO);
            // The final outline is inset one more pixel, so it runs inside the ring strokes rather
            // than over them.
            graphics.DrawEllipse(pen3, System.Drawing.Rectangle.Inflate(bounds, -1, -1));
            pen3.Dispose();
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Fills area as two vertical gradient bands, split at about 37% of bounds.Height, and
        /// returns the rectangle actually filled by the lower band; callers hand that rectangle to
        /// DrawGlow. Both bands are forced to full opacity. Example: bounds.Height 22 with area
        /// already inset to height 20 gives split = round(8.14) - 1 = 7, so the top band is 8 rows
        /// (10 when shifted) before the extra row added below.
        /// </summary>
        private static Rectangle FillGlassGradient(Graphics graphics, Rectangle area, Rectangle bounds, bool shifted, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd)
        {
            // Each color is rebuilt with alpha 255, so any translucency in the scheme colors is
            // discarded here.
            int alpha = 255;
            // Turns smoothing off and does not restore it; each caller saves its own mode and
            // restores it itself.
            graphics.SmoothingMode = SmoothingMode.None;
            // DrawRectangle-style edges elsewhere cover Width + 1 pixels; dropping a column keeps
            // the fill inside the inner frame drawn later.
            area.Width--;
            // Math.Round rounds midpoints to even by default, so the split can differ by one from
            // round-half-up only when 0.37 * Height ends in exactly .5.
            int split = Convert.ToInt32(Math.Round((double)(bounds.Height * 0.37f))) - 1;
            area = new Rectangle(area.X, area.Y, area.Width, split + 1);
            // When shifted is true, the top band is two rows taller, which moves the split line
            // down.
            if (shifted)
            {
                area.Height += 2;
            }
            // The brush rectangle starts one row above the fill and is two rows taller.
            // LinearGradientBrush tiles by default, so a brush smaller than the fill would wrap
            // and show a line of the start color at an edge.
            Rectangle rectangle = area;
            rectangle.Y--;
            rectangle.Height += 2;
            Brush brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, topStart), Color.FromArgb(alpha, topEnd), LinearGradientMode.Vertical);
            // The extra row makes the top band overlap the start of the lower band, so no
            // background row shows at the split.
            area.Height += 1;
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            // The lower band starts at area.Y + split, inside the top band's last rows, and ends
            // two pixels above bounds.Bottom, leaving room for the outline drawn by the caller.
            area = Rectangle.FromLTRB(area.X, area.Y + split, area.Right, bounds.Bottom - 2);
            if (shifted)
            {
                area.Y += 2;
            }
            rectangle = area;
            // The brush is built over the band before the adjustment below, so the gradient begins
            // one row above the filled area and its start color is already slightly advanced at
            // the first painted row.
            brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, bottomStart), Color.FromArgb(alpha, bottomEnd), LinearGradientMode.Vertical);
            area.Y += 1;
            area.Height--;
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            return area;
        }
        /// <summary>
        /// Splits area at exactly half its own height into two vertical gradient bands and returns
        /// the lower band's rectangle. Unlike FillGlassGradient, it keeps the colors' own alpha and
        /// leaves the smoothing mode alone. Example: area height 20 gives a top band of 10 rows (12
        /// when shifted) and a lower band from area.Y + 10 down to bounds.Bottom - 2.
        /// </summary>
        private static Rectangle FillHalfGradient(Graphics graphics, Rectangle area, Rectangle bounds, bool shifted, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd)
        {
            area.Width--;
            int half = area.Height / 2;
            area = new Rectangle(area.X, area.Y, area.Width, half);
            if (shifted)
            {
                area.Height += 2;
            }
            Rectangle rectangle = area;
            rectangle.Y--;
            rectangle.Height++;
            // LinearGradientBrush throws for a zero-height rectangle, so a band is skipped
            // entirely when there is no height; this happens on very short bounds.
            if (rectangle.Height > 0)
            {
                Brush brush = new LinearGradientBrush(rectangle, topStart, topEnd, LinearGradientMode.Vertical);
                graphics.FillRectangle(brush, area);
                brush.Dispose();
            }
            // When the caller passes shifted, the lower band's top moves down two rows below; the
            // bottom edge stays fixed at bounds.Bottom - 2.
            area = Rectangle.FromLTRB(area.X, area.Y + half, area.Right, bounds.Bottom - 2);
            if (shifted)
            {
                area.Y += 2;
            }
            rectangle = area;
            rectangle.Y--;
            rectangle.Height++;
            if (rectangle.Height > 0)
            {
                Brush brush2 = new LinearGradientBrush(rectangle, bottomStart, bottomEnd, LinearGradientMode.Vertical);
                graphics.FillRectangle(brush2, area);
                brush2.Dispose();
            }
            return area;
        }
        /// <summary>
        /// Two-band gradient used by the tab-style routine. The four colors are first passed
        /// through JNSBH.a together with Color.White and amount, and the split is about a quarter
        /// of the height. Example: area height 22 gives split 22 / 4 + 1 = 6, and because 22 % 4 is
        /// not 0 it becomes 7. Unlike the other helpers, the lower band runs to bounds.Bottom
        /// itself.
        /// </summary>
        private static Rectangle FillLightGradient(Graphics graphics, Rectangle area, Rectangle bounds, bool shifted, Color topStart, Color topEnd, Color bottomStart, Color bottomEnd, float amount)
        {
            topStart = JNSBH.a(topStart, Color.White, amount);
            topEnd = JNSBH.a(topEnd, Color.White, amount);
            bottomStart = JNSBH.a(bottomStart, Color.White, amount);
            bottomEnd = JNSBH.a(bottomEnd, Color.White, amount);
            int split = (area.Height / 4) + 1;
            if ((area.Height % 4) != 0)
            {
                split++;
            }
            area = new Rectangle(area.X, area.Y, area.Width, split);
            if (shifted)
            {
                area.Height += 2;
            }
            Rectangle rectangle = area;
            rectangle.Y--;
            // The brush extends one row above and one row below the fill so the tiling
            // LinearGradientBrush never repeats inside it.
            rectangle.Height += 2;
            Brush brush = new LinearGradientBrush(rectangle, topStart, topEnd, LinearGradientMode.Vertical);
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            // The returned lower band begins at area.Y + split, which lies inside the top band;
            // the top band is painted first and is partly covered.
            area = Rectangle.FromLTRB(area.X, area.Y + split, area.Right, bounds.Bottom);
            if (shifted)
            {
                area.Y += 2;
            }
            rectangle = area;
            rectangle.Y--;
            rectangle.Height++;
            brush = new LinearGradientBrush(rectangle, bottomStart, bottomEnd, LinearGradientMode.Vertical);
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            return area;
        }
        /// <summary>
        /// Paints a radial glow that fades from color at the bottom-middle of area outward to the
        /// rim of an ellipse wider than area. Painting is clipped to area so that only the upper
        /// part of the ellipse appears. A wide glow uses a bigger ellipse and keeps a faint tint at
        /// its rim.
        /// </summary>
        private static void DrawGlow(Graphics graphics, Rectangle area, Color color, bool wide)
        {
            Rectangle rectangle = Rectangle.Empty;
            if (!wide)
            {
                // Narrow case: the ellipse overhangs each side by an eighth of the width and is
                // almost twice as tall as area. Example: area 40x10 at (0,0) gives an ellipse at
                // (-5, 1), 50 wide and 18 high.
                rectangle = new Rectangle(area.X - (area.Width / 8), area.Top + 1, area.Width + (area.Width / 4), (area.Height * 2) - 2);
            }
            else
            {
                // Wide case: the overhang is a quarter of the width on each side and the height is
                // 2 * Height + 2, starting a row above area.
                rectangle = new Rectangle(area.X - (area.Width / 4), area.Top - 1, area.Width + (area.Width / 2), (area.Height * 2) + 2);
            }
            // GraphicsPath and PathGradientBrush need an ellipse with real size, so empty or
            // inverted areas paint nothing.
            if ((rectangle.Width <= 0) || (rectangle.Height <= 0))
            {
                return;
            }
            // The caller's clip is saved and put back after the fill, so the area clip cannot leak
            // into later drawing.
            Region clip = graphics.Clip;
            Region region2 = new Region(area);
            graphics.Clip = region2;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(rectangle);
            PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
            pathGradientBrush.CenterColor = color;
            if (wide)
            {
                // Alpha 8 leaves a faint wash of the glow color reaching the ellipse rim, where
                // the narrow case fades to nothing.
                pathGradientBrush.SurroundColors = new Color[] { Color.FromArgb(8, color) };
            }
            else
            {
                pathGradientBrush.SurroundColors = new Color[] { Color.Transparent };
            }
            // The center point is the bottom-middle of area, not the ellipse center, so the
            // brightest point sits on the lower edge of the band.
            pathGradientBrush.CenterPoint = new Point(area.X + (area.Width / 2), area.Y + area.Height);
            graphics.FillRectangle(pathGradientBrush, area);
            pathGradientBrush.Dispose();
            graphics.Clip = clip;
            region2.Dispose();
            clip.Dispose();
            graphicsPath.Dispose();
        }
        /// <summary>
        /// Button background with clipped corners, fully opaque, and two-band fill; flat selects
        /// the half split, otherwise the 37% glass split is used. Order matters: outline, band fill
        /// (with shifted true), glows on the returned lower band, a gradient inner frame with small
        /// corner ticks and side accents, soft side shading on the glass form only, and a top
        /// shadow strip of 4 (flat) or 5 rows.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            int alpha = 255;
            Rectangle rectangle;
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
            // Blend factor 0 up to position 0.63 keeps the outline solid aS over the top 63% of
            // the height, then it moves to aT toward the bottom.
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.aS), Color.FromArgb(alpha, scheme.aT), LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();
            blend.Positions = new float[] { 0f, 0.63f, 1f };
            blend.Factors = new float[] { 0f, 0f, 1f };
            brush.Blend = blend;
            Pen pen = new Pen(brush);
            try
            {
                // The eight segments trace the bounds' outer edge but pull in by one pixel at each
                // corner, so the corner pixels are never stroked and the outline looks slightly
                // rounded; AddLine joins each segment's end to the next segment's start.
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen, path);
                path.Dispose();
            }
            finally
            {
                if (pen != null)
                {
                    ((IDisposable)pen).Dispose();
                }
            }
            brush.Dispose();
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            if (flat)
            {
                toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, true, scheme.aU, scheme.aV, scheme.aY, scheme.aZ);
            }
            else
            {
                // shifted is true here only, so this background's lower band and glow start two
                // rows lower than in the other button routines.
                toBeInflated = FillGlassGradient(graphics, toBeInflated, bounds, true, scheme.aU, scheme.aV, scheme.aY, scheme.aZ);
            }
            // Both glows take the rectangle returned by the fill helper, so they are clipped to
            // the lower band; the narrow second glow is added only for the glass form.
            DrawGlow(graphics, toBeInflated, scheme.aW, true);
            if (!flat)
            {
                DrawGlow(graphics, toBeInflated, scheme.aX, false);
            }
            // The frame brush starts a row above the inner rectangle and is three rows taller, so
            // the interpolated colors stay fixed as the frame grows.
            toBeInflated = Rectangle.Inflate(bounds, -1, -1);
            rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            rectangle.Height += 3;
            LinearGradientBrush brush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.ba), Color.FromArgb(alpha, scheme.bc), LinearGradientMode.Vertical);
            ColorBlend blend2 = new ColorBlend();
            // ba at the top, then bb held from 50% to 75% of the height, then bc at the bottom;
            // the flat middle stretch puts bb on the side segments drawn below.
            blend2.Colors = new Color[] { scheme.ba, scheme.bb, scheme.bb, scheme.bc };
            blend2.Positions = new float[] { 0f, 0.5f, 0.75f, 1f };
            brush2.InterpolationColors = blend2;
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            Pen pen2 = new Pen(brush2);
            try
            {
                // DrawRectangle covers Width + 1 pixels, so the width is reduced to keep the right
                // edge inside the outer outline; the height is left unchanged.
                frame.Width--;
                graphics.DrawRectangle(pen2, frame);
                // Two-pixel ticks one row above the frame's bottom, at the left and right ends,
                // fill the inner corners.
                graphics.DrawLine(pen2, frame.X, frame.Bottom - 1, frame.X + 2, frame.Bottom - 1);
                graphics.DrawLine(pen2, frame.Right, frame.Bottom - 1, frame.Right - 2, frame.Bottom - 1);
                Pen pen3 = new Pen(scheme.bb);
                // Lines in the solid middle color cover the side edges from half to three quarters
                // of the frame height, e.g. rows Y+10 to Y+15 on a 20-row frame.
                graphics.DrawLine(pen3, frame.Right, frame.Y + (frame.Height / 2), frame.Right, frame.Y + ((3 * frame.Height) / 4));
                graphics.DrawLine(pen3, frame.X, frame.Y + (frame.Height / 2), frame.X, frame.Y + ((3 * frame.Height) / 4));
                pen3.Dispose();
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush2.Dispose();
            graphics.SmoothingMode = SmoothingMode.None;
            // After two insets the rectangle sits two pixels inside bounds; the side strips are
            // drawn against that inner edge.
            toBeInflated.Inflate(-1, -1);
            if (!flat)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(toBeInflated, 1, 1), Color.FromArgb(12, scheme.aS), Color.FromArgb(40, scheme.aS), LinearGradientMode.Vertical);
                blend = new System.Drawing.Drawing2D.Blend();
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                // Factors 0, 1, 0 place the 40-alpha end color at mid-height and the 12-alpha
                // start color at the top and bottom of each 2px side strip.
                blend.Factors = new float[] { 0f, 1f, 0f };
                brush.Blend = blend;
                graphics.FillRectangle(brush, toBeInflated.X, toBeInflated.Y, 2, toBeInflated.Height);
                graphics.FillRectangle(brush, toBeInflated.Right - 2, toBeInflated.Y, 2, toBeInflated.Height);
                brush.Dispose();
            }
            // The shadow strip runs the full width less one pixel on each side; it fades from aS
            // at alpha 168 to transparent over its height.
            rectangle = bounds;
            if (flat)
            {
                rectangle.Height = 4;
            }
            else
            {
                rectangle.Height = 5;
            }
            rectangle.Inflate(-1, 0);
            brush = new LinearGradientBrush(rectangle, Color.FromArgb(168, scheme.aS), Color.Transparent, LinearGradientMode.Vertical);
            graphics.FillRectangle(brush, rectangle);
            brush.Dispose();
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Translucent version of the button drawn by the flat/glass overloads: every scheme color
        /// is used at alpha 120, the fill is always the half split, and there is one narrow glow, a
        /// frame, a highlighted bottom line and a corner-trimmed outline. The flat argument does
        /// not change the drawing.
        /// </summary>
        internal static void b(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            int alpha = 120;
            Rectangle rectangle;
            SmoothingMode oldMode = graphics.SmoothingMode;
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, false, Color.FromArgb(alpha, scheme.aH), Color.FromArgb(alpha, scheme.aI), Color.FromArgb(alpha, scheme.aJ), Color.FromArgb(alpha, scheme.aK));
            DrawGlow(graphics, toBeInflated, Color.FromArgb(alpha, scheme.aN), false);
            rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            // Only one extra row here: the brush starts one row above the inner rectangle and ends
            // at its bottom.
            rectangle.Height++;
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.aL), Color.FromArgb(alpha, scheme.aM), LinearGradientMode.Vertical);
            toBeInflated = Rectangle.Inflate(bounds, -1, -1);
            using (Pen pen = new Pen(brush))
            {
                // Both dimensions are reduced, so the DrawRectangle outline (which covers Width +
                // 1 by Height + 1 pixels) fits exactly inside the inner rectangle.
                toBeInflated.Width--;
                toBeInflated.Height--;
                graphics.DrawRectangle(pen, toBeInflated);
            }
            brush.Dispose();
            // A horizontal gradient with factors 0, 1, 0 is brightest at the middle of the bottom
            // line (alpha 192 white) and fades to alpha 32 at both ends.
            LinearGradientBrush brush2 = new LinearGradientBrush(toBeInflated, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(3);
            blend.Positions = new float[] { 0f, 0.5f, 1f };
            blend.Factors = new float[] { 0f, 1f, 0f };
            brush2.Blend = blend;
            using (Pen pen = new Pen(brush2))
            {
                graphics.DrawLine(pen, toBeInflated.Right, toBeInflated.Bottom, toBeInflated.X, toBeInflated.Bottom);
            }
            brush2.Dispose();
            // The outline gradient covers at least 67 rows, so on short buttons only its upper
            // part shows. Example: bounds height 22 keeps the height 67, the aF stretch starts
            // about 33 rows down, and the visible outline mostly runs from aE toward aF. Taller
            // bounds stretch the gradient to fit.
            int outlineHeight = 67;
            if ((bounds.Height + 1) > outlineHeight)
            {
                outlineHeight = bounds.Height + 1;
            }
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, outlineHeight);
            LinearGradientBrush brush3 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.aE), Color.FromArgb(alpha, scheme.aG), LinearGradientMode.Vertical);
            ColorBlend blend2 = new ColorBlend(4);
            blend2.Colors = new Color[] { Color.FromArgb(alpha, scheme.aE), Color.FromArgb(alpha, scheme.aF), Color.FromArgb(alpha, scheme.aF), Color.FromArgb(alpha, scheme.aG) };
            blend2.Positions = new float[] { 0f, 0.5f, 0.63f, 1f };
            brush3.InterpolationColors = blend2;
            // Anti-aliasing is turned on only for the outline path; the fills above were drawn in
            // the caller's mode.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen2 = new Pen(brush3);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen2, path);
                path.Dispose();
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush3.Dispose();
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Opaque button background using the bn to bx palette: band fill, wide glow (plus a narrow
        /// one in the glass form), an inner frame, a highlighted bottom line, a corner-trimmed
        /// outline, and a top shadow of 3 (flat) or 4 rows.
        /// </summary>
        internal static void c(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            int alpha = 255;
            Rectangle rectangle;
            SmoothingMode oldMode = graphics.SmoothingMode;
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            if (flat)
            {
                toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, false, scheme.bp, scheme.bq, scheme.bt, scheme.bu);
            }
            else
            {
                toBeInflated = FillGlassGradient(graphics, toBeInflated, bounds, false, scheme.bp, scheme.bq, scheme.bt, scheme.bu);
            }
            DrawGlow(graphics, toBeInflated, scheme.br, true);
            if (!flat)
            {
                DrawGlow(graphics, toBeInflated, scheme.bs, false);
            }
            rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            rectangle.Height++;
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bv), Color.FromArgb(alpha, scheme.bx), LinearGradientMode.Vertical);
            ColorBlend blend = new ColorBlend();
            blend.Colors = new Color[] { scheme.bv, scheme.bw, scheme.bw, scheme.bx };
            // The middle color bw is held from 40% to 60% of the height, a narrower band than in
            // the other frames.
            blend.Positions = new float[] { 0f, 0.4f, 0.6f, 1f };
            brush.InterpolationColors = blend;
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            Pen pen = new Pen(brush);
            try
            {
                // Reducing both dimensions keeps the 1px rectangle inside the inner area; frame
                // keeps these reduced values for the bottom highlight below.
                frame.Width--;
                frame.Height--;
                graphics.DrawRectangle(pen, frame);
            }
            finally
            {
                if (pen != null)
                {
                    ((IDisposable)pen).Dispose();
                }
            }
            brush.Dispose();
            LinearGradientBrush brush2 = new LinearGradientBrush(frame, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Horizontal);
            System.Drawing.Drawing2D.Blend blend2 = new System.Drawing.Drawing2D.Blend(3);
            blend2.Positions = new float[] { 0f, 0.5f, 1f };
            blend2.Factors = new float[] { 0f, 1f, 0f };
            brush2.Blend = blend2;
            Pen pen2 = new Pen(brush2);
            try
            {
                // The line runs along frame.Bottom, the frame's own bottom edge, and brightens it
                // toward the middle.
                graphics.DrawLine(pen2, frame.Right, frame.Bottom, frame.X, frame.Bottom);
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush2.Dispose();
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
            LinearGradientBrush brush3 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bn), Color.FromArgb(alpha, scheme.bo), LinearGradientMode.Vertical);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen3 = new Pen(brush3);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen3, path);
                path.Dispose();
            }
            finally
            {
                if (pen3 != null)
                {
                    ((IDisposable)pen3).Dispose();
                }
            }
            brush3.Dispose();
            graphics.SmoothingMode = SmoothingMode.None;
            // Uses bounds directly, inset by one pixel horizontally only, so the shadow starts on
            // the top outline row.
            rectangle = bounds;
            rectangle.Inflate(-1, 0);
            if (flat)
            {
                rectangle.Height = 3;
            }
            else
            {
                rectangle.Height = 4;
            }
            brush3 = new LinearGradientBrush(rectangle, Color.FromArgb(192, scheme.bd), Color.Transparent, LinearGradientMode.Vertical);
            graphics.FillRectangle(brush3, rectangle);
            brush3.Dispose();
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Opaque button background in the bd to bm palette, drawn outline first: corner-trimmed
        /// outline, band fill, wide glow (plus a 144-alpha white narrow glow in the glass form), an
        /// inner frame with corner ticks, a sigma-bell bottom highlight, and a 4-row top shadow in
        /// the glass form only.
        /// </summary>
        internal static void d(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            int alpha = 255;
            Rectangle rectangle;
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 1);
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bd), Color.FromArgb(alpha, scheme.be), LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();
            blend.Positions = new float[] { 0f, 0.63f, 1f };
            blend.Factors = new float[] { 0f, 0f, 1f };
            brush.Blend = blend;
            Pen pen = new Pen(brush);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen, path);
                path.Dispose();
            }
            finally
            {
                if (pen != null)
                {
                    ((IDisposable)pen).Dispose();
                }
            }
            brush.Dispose();
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            // The band fill is drawn without anti-aliasing so the band edges stay on whole pixels.
            graphics.SmoothingMode = SmoothingMode.None;
            if (flat)
            {
                toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, false, scheme.bf, scheme.bg, scheme.bi, scheme.bj);
            }
            else
            {
                // Making bounds one row taller moves the glass split (37% of the height) and the
                // lower band's bottom edge (bounds.Bottom - 2) down by one row.
                bounds.Height++;
                toBeInflated = FillGlassGradient(graphics, toBeInflated, bounds, false, scheme.bf, scheme.bg, scheme.bi, scheme.bj);
            }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            bounds.Height--;
            DrawGlow(graphics, toBeInflated, scheme.bh, true);
            if (!flat)
            {
                DrawGlow(graphics, toBeInflated, Color.FromArgb(144, Color.White), false);
            }
            rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            rectangle.Height += 3;
            LinearGradientBrush brush2 = new LinearGradientBrush(rectangle, Color.FromArgb(alpha, scheme.bk), Color.FromArgb(alpha, scheme.bm), LinearGradientMode.Vertical);
            ColorBlend blend2 = new ColorBlend();
            blend2.Colors = new Color[] { scheme.bk, scheme.bl, scheme.bl, scheme.bm };
            blend2.Positions = new float[] { 0f, 0.5f, 0.75f, 1f };
            brush2.InterpolationColors = blend2;
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            Pen pen2 = new Pen(brush2);
            try
            {
                frame.Width--;
                graphics.DrawRectangle(pen2, frame);
                graphics.DrawLine(pen2, frame.X, frame.Bottom - 1, frame.X + 2, frame.Bottom - 1);
                graphics.DrawLine(pen2, frame.Right, frame.Bottom - 1, frame.Right - 2, frame.Bottom - 1);
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush2.Dispose();
            LinearGradientBrush brush3 = new LinearGradientBrush(frame, Color.FromArgb(0, Color.White), Color.FromArgb(160, Color.White), LinearGradientMode.Horizontal);
            // The highlight peaks at 50% of the width; the 0.95 scale means 95% of the 160-alpha
            // white is reached at the center before falling off.
            brush3.SetSigmaBellShape(0.5f, 0.95f);
            Pen pen3 = new Pen(brush3);
            try
            {
                graphics.DrawLine(pen3, frame.Right, frame.Bottom, frame.X, frame.Bottom);
            }
            finally
            {
                if (pen3 != null)
                {
                    ((IDisposable)pen3).Dispose();
                }
            }
            brush3.Dispose();
            graphics.SmoothingMode = SmoothingMode.None;
            // Only the glass form gets the 4-row shadow strip in bd at alpha 192.
            if (!flat)
            {
                LinearGradientBrush brush4;
                rectangle = bounds;
                rectangle.Inflate(-1, 0);
                rectangle.Height = 4;
                brush4 = new LinearGradientBrush(rectangle, Color.FromArgb(192, scheme.bd), Color.Transparent, LinearGradientMode.Vertical);
                graphics.FillRectangle(brush4, rectangle);
                brush4.Dispose();
            }
            graphics.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Paints a tab-like item whose look depends on pressed (checked first) and hot; when
        /// neither is set, the normal state is drawn. Each state uses FillLightGradient with its
        /// own colors plus glows. After that, a top edge line (not hot), a bottom edge line
        /// (pressed only), and a 3-row shadow (hot or pressed) are drawn.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, JNSAT scheme, bool hot, bool pressed)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;
            // Width and height each lose a pixel so lines drawn on Right - 1 and Bottom stay
            // inside the original rectangle.
            bounds.Height--;
            bounds.Width--;
            Rectangle myRectangle = bounds;
            // The fill rectangle is widened by one pixel on each side, so the gradient reaches the
            // full width again after the width was reduced.
            myRectangle.Inflate(1, 0);
            // A copy of the widened rectangle is kept because the fill helper returns a different
            // rectangle, and the edge lines below need the original one.
            Rectangle myRectangle2 = myRectangle;
            float amount = 0.75f;
            if (pressed)
            {
                // Pressed uses amount 1 and bottom colors derived from aY and aZ with br through
                // JNSBH.a; both glows are wide and drawn one pixel wider than the returned band.
                amount = 1f;
                Color color2 = JNSBH.a(scheme.aY, scheme.br, 0.75f);
                Color color3 = JNSBH.a(scheme.aZ, scheme.br, 0.75f);
                myRectangle = FillLightGradient(graphics, myRectangle, bounds, false, scheme.aU, scheme.aV, color2, color3, amount);
                DrawGlow(graphics, Rectangle.Inflate(myRectangle, 1, 0), scheme.br, true);
                DrawGlow(graphics, Rectangle.Inflate(myRectangle, 1, 0), scheme.bs, true);
            }
            else if (hot)
            {
                if (hot)
                {
                    // amount becomes 1 in the hot state; the normal state keeps 0.75.
                    amount = 1f;
                }
                // The hot top band starts from aU passed through JNSBH.a with White at 0.75 and
                // ends at aU itself, and the lower band is solid bv.
                myRectangle = FillLightGradient(graphics, myRectangle, bounds, false, JNSBH.a(scheme.aU, Color.White, 0.75f), scheme.aU, scheme.bv, scheme.bv, amount);
                DrawGlow(graphics, myRectangle, scheme.br, false);
                DrawGlow(graphics, myRectangle, scheme.bs, false);
            }
            else
            {
                // The normal state uses the bf to bj palette and a single wide glow in bh.
                myRectangle = FillLightGradient(graphics, myRectangle, bounds, false, scheme.bf, scheme.bg, scheme.bi, scheme.bj, amount);
                DrawGlow(graphics, myRectangle, scheme.bh, true);
            }
            graphics.SmoothingMode = SmoothingMode.None;
            myRectangle = myRectangle2;
            if (!hot)
            {
                // The edge color is bd passed through JNSBH.a with White at 0.5; a hot item gets
                // no edge lines.
                using (Pen pen = new Pen(JNSBH.a(scheme.bd, Color.White, 0.5f)))
                {
                    graphics.DrawLine(pen, myRectangle.X, myRectangle.Y, myRectangle.Right - 1, myRectangle.Y);
                    if (pressed)
                    {
                        graphics.DrawLine(pen, myRectangle.X, myRectangle.Bottom, myRectangle.Right - 1, myRectangle.Bottom);
                    }
                }
            }
            if (hot || pressed)
            {
                // A 3-row strip at the top fades from bd at alpha 192 to transparent and marks the
                // hot or pressed state.
                myRectangle.Height = 3;
                LinearGradientBrush brush2 = new LinearGradientBrush(Rectangle.Inflate(myRectangle, 0, 0), Color.FromArgb(192, scheme.bd), Color.Transparent, LinearGradientMode.Vertical);
                graphics.FillRectangle(brush2, myRectangle);
                brush2.Dispose();
            }
            graphics.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Opaque button in the aE to aN palette: band fill, narrow glow, inner frame, bottom
        /// highlight and a corner-trimmed outline whose gradient covers at least 67 rows, as in the
        /// translucent overload.
        /// </summary>
        internal static void e(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            if (flat)
            {
                toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, false, scheme.aH, scheme.aI, scheme.aJ, scheme.aK);
            }
            else
            {
                toBeInflated = FillGlassGradient(graphics, toBeInflated, bounds, false, scheme.aH, scheme.aI, scheme.aJ, scheme.aK);
            }
            DrawGlow(graphics, toBeInflated, scheme.aN, false);
            Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            rectangle.Height++;
            // The method stops here if the inner rectangle has no height, because the
            // LinearGradientBrush below would throw; the fill and glow have already been drawn by
            // then.
            if (rectangle.Height <= 0)
            {
                return;
            }
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(0xff, scheme.aL), Color.FromArgb(0xff, scheme.aM), LinearGradientMode.Vertical);
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            using (Pen pen = new Pen(brush))
            {
                frame.Width--;
                frame.Height--;
                graphics.DrawRectangle(pen, frame);
            }
            brush.Dispose();
            // The horizontal highlight brush also needs positive width and height.
            if ((frame.Height > 0) && (frame.Width > 0))
            {
                LinearGradientBrush brush2 = new LinearGradientBrush(frame, Color.FromArgb(0x20, Color.White), Color.FromArgb(0xc0, Color.White), LinearGradientMode.Horizontal);
                System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(3);
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                blend.Factors = new float[] { 0f, 1f, 0f };
                brush2.Blend = blend;
                Pen pen2 = new Pen(brush2);
                try
                {
                    graphics.DrawLine(pen2, frame.Right, frame.Bottom, frame.X, frame.Bottom);
                }
                finally
                {
                    if (pen2 != null)
                    {
                        ((IDisposable)pen2).Dispose();
                    }
                }
                brush2.Dispose();
            }
            // 0x43 is 67, the same minimum gradient height used by the translucent overload.
            int outlineHeight = 0x43;
            if ((bounds.Height + 1) > outlineHeight)
            {
                outlineHeight = bounds.Height + 1;
            }
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, outlineHeight);
            LinearGradientBrush brush4 = new LinearGradientBrush(rectangle, scheme.aE, scheme.aG, LinearGradientMode.Vertical);
            ColorBlend blend2 = new ColorBlend(4);
            blend2.Colors = new Color[] { scheme.aE, scheme.aF, scheme.aF, scheme.aG };
            blend2.Positions = new float[] { 0f, 0.5f, 0.63f, 1f };
            brush4.InterpolationColors = blend2;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen3 = new Pen(brush4);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen3, path);
                path.Dispose();
            }
            finally
            {
                if (pen3 != null)
                {
                    ((IDisposable)pen3).Dispose();
                }
            }
            brush4.Dispose();
            graphics.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Fixed light-gray button that ignores the scheme colors. It has the same layout as the
        /// opaque aE overload: band fill, inner frame, bottom highlight, and an outline whose
        /// gradient covers at least 67 rows. There is no glow.
        /// </summary>
        internal static void f(Graphics graphics, Rectangle bounds, JNSAT scheme, bool flat)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            Rectangle toBeInflated = bounds;
            toBeInflated.Inflate(-1, -1);
            Color topStart = Color.FromArgb(250, 250, 250);
            Color topEnd = Color.FromArgb(228, 228, 228);
            Color bottomStart = Color.FromArgb(202, 202, 202);
            Color bottomEnd = Color.FromArgb(214, 214, 214);
            Color innerStart = Color.FromArgb(247, 247, 247);
            Color innerEnd = Color.FromArgb(230, 230, 230);
            Color outerStart = Color.FromArgb(212, 212, 212);
            Color outerEnd = Color.FromArgb(222, 222, 222);
            if (flat)
            {
                toBeInflated = FillHalfGradient(graphics, toBeInflated, bounds, false, topStart, topEnd, bottomStart, bottomEnd);
            }
            else
            {
                toBeInflated = FillGlassGradient(graphics, toBeInflated, bounds, false, topStart, topEnd, bottomStart, bottomEnd);
            }
            Rectangle rectangle = Rectangle.Inflate(bounds, -1, -1);
            rectangle.Y--;
            rectangle.Height++;
            if (rectangle.Height <= 0)
            {
                return;
            }
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(0xff, innerStart), Color.FromArgb(0xff, innerEnd), LinearGradientMode.Vertical);
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            using (Pen pen = new Pen(brush))
            {
                frame.Width--;
                frame.Height--;
                graphics.DrawRectangle(pen, frame);
            }
            brush.Dispose();
            LinearGradientBrush brush2 = new LinearGradientBrush(frame, Color.FromArgb(0x20, Color.White), Color.FromArgb(0xc0, Color.White), LinearGradientMode.Horizontal);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(3);
            blend.Positions = new float[] { 0f, 0.5f, 1f };
            blend.Factors = new float[] { 0f, 1f, 0f };
            brush2.Blend = blend;
            Pen pen2 = new Pen(brush2);
            try
            {
                graphics.DrawLine(pen2, frame.Right, frame.Bottom, frame.X, frame.Bottom);
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush2.Dispose();
            int outlineHeight = 0x43;
            if ((bounds.Height + 1) > outlineHeight)
            {
                outlineHeight = bounds.Height + 1;
            }
            rectangle = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, outlineHeight);
            LinearGradientBrush brush4 = new LinearGradientBrush(rectangle, outerStart, outerEnd, LinearGradientMode.Vertical);
            ColorBlend blend2 = new ColorBlend(4);
            // The outline goes from outerStart at the top to outerEnd by the middle and then stays
            // outerEnd.
            blend2.Colors = new Color[] { outerStart, outerEnd, outerEnd, outerEnd };
            blend2.Positions = new float[] { 0f, 0.5f, 0.63f, 1f };
            brush4.InterpolationColors = blend2;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen3 = new Pen(brush4);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen3, path);
                path.Dispose();
            }
            finally
            {
                if (pen3 != null)
                {
                    ((IDisposable)pen3).Dispose();
                }
            }
            brush4.Dispose();
            graphics.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Builds a layered block at the bottom of area from solid fills, widest at the base and
        /// narrowing upward, then adds a second color in thin rows that rise from the bottom edge.
        /// When a color is translucent, the overlapping fills add up, so the center bottom comes
        /// out densest.
        /// </summary>
        private static void FillBottomSteps(Graphics graphics, Rectangle area, Color color, Color secondColor)
        {
            int height = area.Height;
            // A quarter of the height (less two) sets both the vertical rise and the horizontal
            // inset of each layer.
            int step = (height - 2) / 4;
            Rectangle rectangle = Rectangle.FromLTRB(area.X, (area.Bottom - 2) - step, area.Right, area.Bottom);
            graphics.SmoothingMode = SmoothingMode.None;
            Brush brush = new SolidBrush(color);
            int pass = 0;
            // The first fill is a full-width strip step + 2 rows tall at the bottom. Pass 0 insets
            // it by 1 pixel and raises its top by step; pass 1 insets by step and raises again;
            // later passes only inset by step. Pass 4, or an earlier pass on a layer narrower than
            // 2 * step, is the last. Example: height 18, width 40 gives step 4 and fills of widths
            // 40, 38, 30, 22 and 14, with tops 6, 10, 14, 14 and 14 rows above the bottom.
            for (bool done = false; !done; pass++)
            {
                graphics.FillRectangle(brush, rectangle);
                switch (pass)
                {
                    case 0:
                        rectangle.Inflate(-1, 0);
                        rectangle.Y -= step;
                        rectangle.Height += step;
                        break;

                    case 1:
                        rectangle.Inflate(-step, 0);
                        rectangle.Y -= step;
                        rectangle.Height += step;
                        break;

                    case 4:
                        done = true;
                        break;

                    default:
                        if (rectangle.Width < (step * 2))
                        {
                            done = true;
                        }
                        rectangle.Inflate(-step, 0);
                        break;
                }
            }
            brush.Dispose();
            brush = new SolidBrush(secondColor);
            int grow = 0;
            // Only the top of this rectangle is used: it is the highest point, 2 + 2 * step rows
            // above the bottom, that the rising rows may reach.
            rectangle = Rectangle.FromLTRB(area.X, (area.Bottom - 2) - (step * 2), area.Right, area.Bottom);
            Rectangle row = new Rectangle(area.X, area.Bottom - 1, area.Width, 1);
            // The row starts as the bottom line. It grows by 0, then 1, then step rows upward each
            // pass, and insets by the same amount on both sides. The first two rows are filled
            // three times, which makes a translucent color stronger there. Example with step 4:
            // row tops at 1, 2, 6 and 10 rows above the bottom are filled, and the next (14)
            // passes the limit and ends the loop.
            while (true)
            {
                row.Height += grow;
                row.Y -= grow;
                if (rectangle.Y > row.Y)
                {
                    break;
                }
                graphics.FillRectangle(brush, row);
                if (grow <= 1)
                {
                    graphics.FillRectangle(brush, row);
                    graphics.FillRectangle(brush, row);
                }
                row.Inflate(-grow, 0);
                if (grow == 0)
                {
                    grow++;
                }
                else if (grow == 1)
                {
                    grow = step;
                }
            }
            brush.Dispose();
        }
        /// <summary>
        /// Fills rows of the same height that narrow symmetrically until their left edge reaches
        /// the horizontal center, so a translucent color builds up toward the middle.
        /// </summary>
        private static void FillTaperedRows(Graphics graphics, Rectangle area, Color color)
        {
            Rectangle rectangle = area;
            int center = rectangle.X + (rectangle.Width / 2);
            graphics.SmoothingMode = SmoothingMode.None;
            Brush brush = new SolidBrush(color);
            int inflateAmount = 0;
            bool flag = true;
            // Insets go 0, 1, 1, then 2 on every later pass: flag holds the inset at 1 for one
            // extra pass before it may rise to 2. Example: width 20 at X 0 (center 10) gives fills
            // at widths 20, 18, 16, 12, 8 and 4.
            while ((rectangle.X + inflateAmount) < center)
            {
                rectangle.Inflate(-inflateAmount, 0);
                graphics.FillRectangle(brush, rectangle);
                if (flag && (inflateAmount > 0))
                {
                    flag = false;
                }
                else if (inflateAmount < 2)
                {
                    inflateAmount++;
                }
            }
            brush.Dispose();
        }
        /// <summary>
        /// Fills the same rectangle again and again, trimming step rows from both top and bottom
        /// each time, until nothing is left. Example: height 18 gives step 2 and fills of heights
        /// 18, 14, 10, 6 and 2, all centered vertically.
        /// </summary>
        private static void FillShrinkingRows(Graphics graphics, Rectangle area, Color color)
        {
            // The step is at least one row, so the loop always ends even on short areas.
            int step = Math.Max(1, (area.Height - 2) / 8);
            Brush brush = new SolidBrush(color);
            Rectangle rectangle = area;
            while (rectangle.Height > 0)
            {
                graphics.FillRectangle(brush, rectangle);
                rectangle.Inflate(0, -step);
            }
            brush.Dispose();
        }
        /// <summary>
        /// Fills three strips that get shorter, all starting at the top edge, inset two pixels from
        /// each side. Example: area height 20 gives half 10 and step 2, so the strips are 4, 2 and
        /// 1 rows tall.
        /// </summary>
        private static void FillTopBand(Graphics graphics, Rectangle area, Color color)
        {
            int half = area.Height / 2;
            int step = (half - 2) / 4;
            Rectangle rectangle = Rectangle.FromLTRB(area.X + 2, area.Top, area.Right - 2, (area.Top + 2) + step);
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
        /// Paints a pressed or hot item background from solid fills; pressed takes priority, and
        /// nothing is drawn when neither flag is set. Layers: background, a lower-half fill,
        /// tapered rows, shrinking rows, a top band, bottom steps, a sigma-bell inner frame, and a
        /// corner-trimmed outline. Each state has its own twelve scheme colors.
        /// </summary>
        internal static void b(Graphics graphics, Rectangle bounds, JNSAT scheme, bool pressed, bool hot)
        {
            Color borderTop;
            Color borderMiddle;
            Color borderBottom;
            Color lowerFill;
            Color taperColor;
            Color rowsColor;
            Color innerBorderStart;
            Color innerBorderEnd;
            Color background;
            Color stepColor;
            Color secondStepColor;
            Color topBandColor;
            if (pressed)
            {
                borderTop = scheme.dP;
                borderMiddle = scheme.dQ;
                borderBottom = scheme.dR;
                lowerFill = scheme.dJ;
                taperColor = scheme.dS;
                rowsColor = scheme.dT;
                innerBorderStart = scheme.dN;
                innerBorderEnd = scheme.dO;
                background = scheme.dI;
                stepColor = scheme.dK;
                secondStepColor = scheme.dL;
                topBandColor = scheme.dM;
            }
            else
            {
                if (!hot)
                {
                    // Leaving before the smoothing mode is saved means an idle item draws nothing
                    // and changes no Graphics state.
                    return;
                }
                borderTop = scheme.eb;
                borderMiddle = scheme.ec;
                borderBottom = scheme.ed;
                lowerFill = scheme.dV;
                taperColor = scheme.ee;
                rowsColor = scheme.ef;
                innerBorderStart = scheme.dZ;
                innerBorderEnd = scheme.ea;
                background = scheme.dU;
                stepColor = scheme.dW;
                secondStepColor = scheme.dX;
                topBandColor = scheme.dY;
            }
            SmoothingMode mode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;
            Brush brush = new SolidBrush(background);
            Rectangle area = bounds;
            area.Inflate(-1, -1);
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            // The lower fill covers from the vertical middle of bounds to one pixel above its
            // bottom, inside the outline.
            int middle = bounds.Y + (bounds.Height / 2);
            area = Rectangle.FromLTRB(bounds.X + 1, middle, bounds.Right - 1, bounds.Bottom - 1);
            brush = new SolidBrush(lowerFill);
            graphics.FillRectangle(brush, area);
            brush.Dispose();
            FillTaperedRows(graphics, Rectangle.Inflate(bounds, -2, -2), taperColor);
            FillShrinkingRows(graphics, Rectangle.Inflate(bounds, -2, -2), rowsColor);
            // Inflating by +1 horizontally and -2 vertically, combined with FillTopBand's own 2px
            // side inset, leaves the band one pixel inside bounds on each side.
            FillTopBand(graphics, Rectangle.Inflate(bounds, 1, -2), topBandColor);
            // The lower-half rectangle loses its bottom row before the step layers use it, so the
            // steps stop one row higher.
            area.Height--;
            FillBottomSteps(graphics, area, stepColor, secondStepColor);
            Rectangle toBeInflated = Rectangle.Inflate(bounds, -1, -1);
            toBeInflated.Y--;
            toBeInflated.Height++;
            LinearGradientBrush brush2 = new LinearGradientBrush(toBeInflated, innerBorderStart, innerBorderEnd, LinearGradientMode.Vertical);
            // The frame color peaks at innerBorderEnd at mid-height and returns to
            // innerBorderStart at the top and bottom.
            brush2.SetSigmaBellShape(0.5f);
            Rectangle frame = Rectangle.Inflate(bounds, -1, -1);
            using (Pen pen = new Pen(brush2))
            {
                frame.Width--;
                frame.Height--;
                graphics.DrawRectangle(pen, frame);
            }
            brush2.Dispose();
            // Unlike the other outlines, this gradient spans exactly the bounds height plus one
            // row, with no 67-row minimum.
            int outlineHeight = bounds.Height + 1;
            Rectangle rectangle2 = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, outlineHeight);
            LinearGradientBrush brush3 = new LinearGradientBrush(rectangle2, borderTop, borderBottom, LinearGradientMode.Vertical);
            ColorBlend blend = new ColorBlend(4);
            blend.Colors = new Color[] { borderTop, borderMiddle, borderMiddle, borderBottom };
            blend.Positions = new float[] { 0f, 0.5f, 0.63f, 1f };
            brush3.InterpolationColors = blend;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen2 = new Pen(brush3);
            try
            {
                GraphicsPath path = new GraphicsPath();
                path.AddLine(bounds.X + 1, bounds.Top, bounds.Right - 2, bounds.Top);
                path.AddLine(bounds.Right - 2, bounds.Top, bounds.Right - 2, bounds.Top + 1);
                path.AddLine(bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
                path.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
                path.AddLine(bounds.X + 1, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2);
                path.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
                path.AddLine(bounds.X, bounds.Top + 1, bounds.X + 1, bounds.Top + 1);
                graphics.DrawPath(pen2, path);
                path.Dispose();
            }
            finally
            {
                if (pen2 != null)
                {
                    ((IDisposable)pen2).Dispose();
                }
            }
            brush3.Dispose();
            graphics.SmoothingMode = mode;
        }
        /// <summary>
        /// Draws the two-window glyph, choosing colors in priority order pressed, hot, active,
        /// inactive. Active and inactive share scheme.cs as the shadow color.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, JNSAT scheme, bool active, bool pressed, bool hot)
        {
            if (pressed)
            {
                DrawRestoreGlyph(graphics, bounds, scheme.cw, scheme.cx, scheme.cy, scheme.cz);
            }
            else if (hot)
            {
                DrawRestoreGlyph(graphics, bounds, scheme.cA, scheme.cB, scheme.cC, scheme.cD);
            }
            else if (active)
            {
                DrawRestoreGlyph(graphics, bounds, scheme.cp, scheme.cq, scheme.cr, scheme.cs);
            }
            else
            {
                DrawRestoreGlyph(graphics, bounds, scheme.ct, scheme.cu, scheme.cv, scheme.cs);
            }
        }
        /// <summary>
        /// Draws a window outline in a width by height cell: a solid title strip, a gradient frame
        /// with a hollow middle, and an optional shadow under the frame and at the top of the
        /// hollow. Only area.X and area.Y are read from area. The height less one is split into
        /// five parts: title rows, frame-top rows, hollow rows, side and bottom thickness, and
        /// shadow rows.
        /// </summary>
        private static void DrawWindowShape(Graphics graphics, Rectangle area, int width, int height, Color titleColor, Color startColor, Color endColor, Color shadowColor)
        {
            int[] parts = new int[5];
            int divisor = 8;
            // Example: height 12 becomes 11, which is not below 8. unit is 1 and the remainder is
            // 3, so the base parts {1, 2, 3, 1, 1} become {1, 3, 4, 2, 1}, with the hollow, the
            // frame top and the thickness each getting one extra row.
            height--;
            if (height < divisor)
            {
                // Below 8 rows the smaller split {1, 1, 2, 1, 1} in units is used so each part
                // still gets at least one unit.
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
            // The leftover rows are handed out at most one unit at a time, mostly to the hollow
            // and the frame top, then to the thickness, title and shadow, so the shape grows
            // evenly as the cell gets taller.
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
            // The frame rectangle starts below the title and is filled as a region that excludes
            // the inner hollow, so the hollow keeps whatever was already drawn there.
            Rectangle rect = new Rectangle(area.X, area.Y + 1 + parts[0], width, (parts[1] + parts[2]) + parts[3]);
            Rectangle rect2 = new Rectangle(rect.X + parts[3], rect.Y + parts[1], width - (parts[3] * 2), parts[2]);
            Region region = new Region(rect);
            region.Exclude(rect2);
            // The brush is one row taller at each end than the frame so the tiling gradient does
            // not wrap at its top and bottom rows.
            LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), startColor, endColor, LinearGradientMode.Vertical);
            graphics.FillRegion(brush, region);
            region.Dispose();
            brush.Dispose();
            // Color.Empty turns the shadow off; no shadow is drawn when the shadow part has no
            // rows either.
            if (!shadowColor.IsEmpty && (parts[4] > 0))
            {
                Brush brush2 = new SolidBrush(shadowColor);
                rect = new Rectangle(rect.X, rect.Bottom, rect.Width, parts[4]);
                graphics.FillRectangle(brush2, rect);
                rect = new Rectangle(rect2.X, rect2.Y, rect2.Width, parts[4]);
                graphics.FillRectangle(brush2, rect);
                brush2.Dispose();
            }
            // The title strip is drawn last, directly above the frame, starting one row below
            // area.Y.
            rect = new Rectangle(area.X, area.Y + 1, width, parts[0]);
            Brush brush3 = new SolidBrush(titleColor);
            graphics.FillRectangle(brush3, rect);
            brush3.Dispose();
        }
        /// <summary>
        /// Chooses two colors in the same pressed, hot, active order. It then fetches an image with
        /// JNSBH.a(JNSBV.c()) and, when one is returned, passes it with the bounds, black, a fixed
        /// dark blue and the chosen colors to JNSBH.a.
        /// </summary>
        internal static void b(Graphics graphics, Rectangle bounds, JNSAT scheme, bool active, bool pressed, bool hot)
        {
            Color c1 = Color.Empty; Color c2 = Color.Empty;
            if (pressed)
            {
                c1 = scheme.cx;
                c2 = scheme.cy;
            }
            else if (hot)
            {
                c1 = scheme.cB;
                c2 = scheme.cC;
            }
            else if (active)
            {
                c1 = scheme.cq;
                c2 = scheme.cr;
            }
            else
            {
                c1 = scheme.cu;
                c2 = scheme.cv;
            }

            System.Drawing.Image img = JNSBH.a(JNSBV.c());
            if (img != null)
                JNSBH.a(graphics, img, bounds, Color.Black, Color.FromArgb(0, 0, 0x80), c1, c2);
        }
        /// <summary>
        /// Draws the cross glyph in the pressed, hot, active or inactive colors; the size passed is
        /// the bounds height less 16 pixels.
        /// </summary>
        internal static void c(Graphics graphics, Rectangle bounds, JNSAT scheme, bool active, bool pressed, bool hot)
        {
            if (pressed)
            {
                DrawCrossShape(graphics, bounds, bounds.Height - 16, scheme.cw, scheme.cx, scheme.cy, scheme.cz);
            }
            else if (hot)
            {
                DrawCrossShape(graphics, bounds, bounds.Height - 16, scheme.cA, scheme.cB, scheme.cC, scheme.cD);
            }
            else if (active)
            {
                DrawCrossShape(graphics, bounds, bounds.Height - 16, scheme.cp, scheme.cq, scheme.cr, scheme.cs);
            }
            else
            {
                DrawCrossShape(graphics, bounds, bounds.Height - 16, scheme.ct, scheme.cu, scheme.cv, scheme.cs);
            }
        }

        /// <summary>
        /// Builds a cross from filled rectangles in eleven row bands: a solid center block across
        /// bands 4 and 5, and two diagonal arms above and below that step outward each band. Arms
        /// are gradient filled; their inner edge pixels use innerColor in the upper half and
        /// lowerColor in the lower half. The top ends use innerColor, band 9 uses the gradient, and
        /// band 10 uses lowerColor as wider end caps.
        /// </summary>
        private static void DrawCrossShape(Graphics graphics, Rectangle bounds, int size, Color innerColor, Color startColor, Color endColor, Color lowerColor)
        {
            bool small = false;
            // Sizes under 11 are raised to 11 and flagged small, which makes both halves start one
            // band closer to the center.
            if (size < 11)
            {
                size = 11;
                small = true;
            }
            int unit = size / 11;
            int[] rows = new int[11];
            int remainder = size % 11;
            for (int index = 0; index < 11; index++)
            {
                rows[index] = unit;
            }
            int step = 0;
            float armWidth = 2f;
            int shift = unit;
            int gap = unit;
            // The remainder chooses the arm thickness in units: 8 or more gives 5 units and
            // doubles shift and gap, 5 to 7 gives 4, 3 or 4 gives 3, otherwise 2. Example: bounds
            // height 35 gives size 19, unit 1 and remainder 8, so the arms are 5 units thick with
            // a double gap.
            if (remainder >= 8)
            {
                armWidth = 5f;
                shift = unit * 2;
                gap = unit * 2;
            }
            else if (remainder >= 5)
            {
                armWidth = 4f;
            }
            else if (remainder >= 3)
            {
                armWidth = 3f;
            }
            float endWidth = armWidth + 1f;
            // Extra rows go out one unit at a time in the order of bands 4, 6, 3, 9, 0, 10, 1, 8,
            // 2, 7, 5, so the center bands grow first. In the size-19 example, bands 4, 6, 3, 9,
            // 0, 10, 1 and 8 each gain one row.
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
            // Thicknesses were counted in units up to here; multiplying by unit turns them into
            // pixels for large glyphs.
            armWidth *= unit;
            endWidth *= unit;
            // The gradient brush spans the glyph's full height, centered vertically in bounds, so
            // every arm piece samples the same top-to-bottom color run.
            Rectangle rect = new Rectangle(bounds.X, bounds.Y + ((bounds.Height - size) / 2), bounds.Width, size);
            LinearGradientBrush brush = new LinearGradientBrush(rect, startColor, endColor, LinearGradientMode.Vertical);
            Brush brush2 = new SolidBrush(innerColor);
            // y starts at the top of band 4, one unit above it plus one pixel, and then moves
            // upward by each band's height before that band is drawn.
            int y = (bounds.Y + (bounds.Height / 2)) - rows[4] - unit;
            int left = bounds.X + (bounds.Width / 2);
            // right is the pixel column of the right arm's inner edge, gap - unit away from the
            // center column left.
            int right = (left - unit) + gap;
            y++;
            int firstRow = 3;
            if (small)
            {
                firstRow = 2;
            }
            for (int row = firstRow; row >= 0; row--)
            {
                y -= rows[row];
                if (row == 0)
                {
                    graphics.FillRectangle(brush2, ((float)left) - endWidth + unit, (float)y, endWidth, (float)rows[row]);
                    graphics.FillRectangle(brush2, (float)right, (float)y, endWidth, (float)rows[row]);
                }
                else
                {
                    graphics.FillRectangle(brush2, left, y, unit, rows[row]);
                    graphics.FillRectangle(brush2, right, y, unit, rows[row]);
                    graphics.FillRectangle(brush, ((float)left) - armWidth, (float)y, armWidth, (float)rows[row]);
                    graphics.FillRectangle(brush, (float)(right + unit), (float)y, armWidth, (float)rows[row]);
                    // Below band 2 the arms step outward by shift rather than by unit, so with a
                    // large remainder the upper bends are wider apart.
                    if (row == 2)
                    {
                        left -= shift;
                        right += shift;
                    }
                    else
                    {
                        left -= unit;
                        right += unit;
                    }
                }
            }
            left = bounds.X + (bounds.Width / 2);
            right = left;
            y = (bounds.Y + (bounds.Height / 2)) - rows[4] - unit;
            y++;
            // The center block spans bands 4 and 5; its width covers both arms' inner edges plus
            // the gap between them.
            graphics.FillRectangle(brush, (left - armWidth) + unit, (float)y, ((armWidth - unit) * 2f) + gap, (float)(rows[4] + rows[5]));
            y += rows[4] + rows[5];
            brush2.Dispose();
            brush2 = new SolidBrush(lowerColor);
            // The lower arms are one unit thicker and start one unit further out, so they differ
            // from the upper half.
            armWidth += unit;
            left += unit;
            right = ((right + gap) - unit) - unit;
            int startRow = 6;
            if (small)
            {
                startRow = 7;
            }
            for (int row = startRow; row < 10; row++)
            {
                graphics.FillRectangle(brush2, left, y, unit, rows[row]);
                graphics.FillRectangle(brush2, right, y, unit, rows[row]);
                if (row == 9)
                {
                    graphics.FillRectangle(brush, ((float)left) - endWidth, (float)y, endWidth, (float)rows[row]);
                    graphics.FillRectangle(brush, (float)(right + unit), (float)y, endWidth, (float)rows[row]);
                }
                else
                {
                    graphics.FillRectangle(brush, ((float)left) - armWidth, (float)y, armWidth, (float)rows[row]);
                    graphics.FillRectangle(brush, (float)(right + unit), (float)y, armWidth, (float)rows[row]);
                    // After band 7 the lower arms step out by shift, mirroring the upper half's
                    // wider step after band 2.
                    if (row == 7)
                    {
                        left -= shift;
                        right += shift;
                    }
                    else
                    {
                        left -= unit;
                        right += unit;
                    }
                }
                y += rows[row];
            }
            // Band 10's caps are one unit wider than band 9's and use lowerColor, ending the lower
            // arms.
            endWidth += unit;
            graphics.FillRectangle(brush2, ((float)left) - endWidth, (float)y, endWidth, (float)rows[10]);
            graphics.FillRectangle(brush2, (float)(right + unit), (float)y, endWidth, (float)rows[10]);
        }
        /// <summary>
        /// Draws the bar glyph. Pressed, then hot, pick their own colors; the active colors need
        /// both active and allowed, and anything else falls to the inactive colors. The bar is a
        /// quarter of the bounds width, rounded up.
        /// </summary>
        internal static void a(Graphics graphics, Rectangle bounds, JNSAT scheme, bool active, bool pressed, bool hot, bool allowed)
        {
            if (pressed)
            {
                DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling(bounds.Width / 4d), scheme.cw, scheme.cx, scheme.cy, scheme.cz);
            }
            else if (hot)
            {
                DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling(bounds.Width / 4d), scheme.cA, scheme.cB, scheme.cC, scheme.cD);
            }
            else if (active && allowed)
            {
                DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling(bounds.Width / 4d), scheme.cp, scheme.cq, scheme.cr, scheme.cs);
            }
            else
            {
                DrawMinimizeBar(graphics, bounds, (int)Math.Ceiling(bounds.Width / 4d), scheme.ct, scheme.cu, scheme.cv, scheme.cs);
            }
        }
        /// <summary>
        /// Draws a horizontal bar size pixels wide and size / 6 rows tall (at least one), centered
        /// horizontally and placed toward the bottom, with a topColor line just above and a
        /// bottomColor line just below. Example: bounds 26x22 gives size 7, bar height 1, X offset
        /// 9 and top 8 rows above the bottom.
        /// </summary>
        private static void DrawMinimizeBar(Graphics graphics, Rectangle bounds, int size, Color topColor, Color startColor, Color endColor, Color bottomColor)
        {
            Rectangle rectangle = new Rectangle(bounds.X + ((bounds.Width - size) / 2), (bounds.Bottom - ((bounds.Height - size) / 2)) - (size / 6), size, size / 6);
            if (rectangle.Height == 0)
            {
                rectangle.Height = 1;
            }
            // The brush rectangle is inflated by one pixel so a one-row bar still gets a valid
            // gradient that does not wrap inside it.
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
        /// Draws the single-window glyph with the same color priority and allowed rule as the bar
        /// glyph.
        /// </summary>
        internal static void b(Graphics graphics, Rectangle bounds, JNSAT scheme, bool active, bool pressed, bool hot, bool allowed)
        {
            if (pressed)
            {
                DrawMaximizeGlyph(graphics, bounds, scheme.cw, scheme.cx, scheme.cy, scheme.cz);
            }
            else if (hot)
            {
                DrawMaximizeGlyph(graphics, bounds, scheme.cA, scheme.cB, scheme.cC, scheme.cD);
            }
            else if (active && allowed)
            {
                DrawMaximizeGlyph(graphics, bounds, scheme.cp, scheme.cq, scheme.cr, scheme.cs);
            }
            else
            {
                DrawMaximizeGlyph(graphics, bounds, scheme.ct, scheme.cu, scheme.cv, scheme.cs);
            }
        }
        /// <summary>
        /// The window is square, a third of the bounds width rounded up and never under 7 pixels,
        /// centered in bounds; for width 26 that is 9.
        /// </summary>
        private static void DrawMaximizeGlyph(Graphics graphics, Rectangle bounds, Color titleColor, Color startColor, Color endColor, Color shadowColor)
        {
            int size = (int)Math.Ceiling(bounds.Width / 3d);
            if (size < 7)
            {
                size = 7;
            }
            int height = size;
            int x = (bounds.Width - size) / 2;
            DrawWindowShape(graphics, new Rectangle(bounds.X + x, bounds.Y + ((bounds.Height - height) / 2), size, height), size, height, titleColor, startColor, endColor, shadowColor);
        }
        /// <summary>
        /// Draws two overlapping windows. The back window sits half a width to the right and is
        /// raised; it is clipped so it does not show through the front one, and the front window is
        /// drawn afterwards without that clip.
        /// </summary>
        private static void DrawRestoreGlyph(Graphics graphics, Rectangle bounds, Color titleColor, Color startColor, Color endColor, Color shadowColor)
        {
            int size = (int)Math.Ceiling(bounds.Width / 3d);
            if (size < 9)
            {
                size = 9;
            }
            // Example: bounds width 26 gives size 9, so width is 7, size becomes 10 and height 9;
            // the front window sits at X + 8, one row below center (height / 8 = 1), and the back
            // window at X + 11, one row above.
            int width = (size * 2) / 3;
            width++;
            size = width + (width / 2);
            int height = width + 2;
            int x = ((bounds.X + ((bounds.Width - width) / 2)) - 1);
            Rectangle rect = new Rectangle(x, bounds.Y + ((bounds.Height - height) / 2) + (height / 8), width, height);
            // The clip excludes the front window's area, one column narrower and one row lower, so
            // the back frame is cut where the front one will sit.
            Region region = new Region(bounds);
            region.Exclude(new Rectangle(rect.X, rect.Y + 1, rect.Width - 1, rect.Height));
            Region clip = graphics.Clip;
            graphics.Clip = region;
            DrawWindowShape(graphics, new Rectangle(x + (width / 2), (bounds.Y + ((bounds.Height - height) / 2)) - (height / 8), size, height), width, height, titleColor, startColor, endColor, shadowColor);
            // The caller's clip is put back before the region objects are disposed and before the
            // front window is drawn.
            graphics.Clip = clip;
            region.Dispose();
            clip.Dispose();
            DrawWindowShape(graphics, rect, width, height, titleColor, startColor, endColor, shadowColor);
        }
    }
}
