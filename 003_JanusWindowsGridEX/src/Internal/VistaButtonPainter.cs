/*
 * Paints parts of a combo-style box in a light, glass-like look, keyed on ComboStyle and the
 * enabled, hot, pressed and focused flags: the drop-down arrow, the button background, the editor
 * background and the outer border. Each public overload named a picks colors from the nested
 * Palette or a theme element and paints into the caller's Graphics. All outlines go through
 * DrawBorderPath, which draws a one-pixel frame whose corners can be cut by one pixel. Pens and
 * brushes are created per call and disposed within it. Only the theme overload can return false;
 * the others return true.
 */
using Janus.Windows.Common;
using System.Windows.Forms;
using System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Stateless painter; every member is static, so calls need no setup and share no state except
    /// the read-only palette.
    /// </summary>
    internal static class VistaButtonPainter
    {
        /// <summary>
        /// Fixed colors for borders and fills. Each four-step fill set is meant for a ColorBlend
        /// with a hard split at its midpoint, and four-argument values carry an alpha for the
        /// translucent highlights and shadows.
        /// </summary>
        private static class Palette
        {
            internal static readonly Color BorderDark = Color.FromArgb(171, 173, 179);
            internal static readonly Color BorderLight = Color.FromArgb(227, 233, 239);
            internal static readonly Color DisabledBorder = Color.FromArgb(175, 175, 175);
            internal static readonly Color HotBorder = Color.FromArgb(60, 127, 177);
            internal static readonly Color PressedBorder = Color.FromArgb(44, 98, 139);
            internal static readonly Color HotHighlightTop = Color.FromArgb(250, 255, 255, 255);
            internal static readonly Color HotHighlightBottom = Color.FromArgb(133, 255, 255, 255);
            internal static readonly Color HotInnerBorder = Color.FromArgb(255, 250, 253, 254);
            internal static readonly Color NormalFill1 = Color.FromArgb(243, 243, 243);
            internal static readonly Color NormalFill2 = Color.FromArgb(235, 235, 235);
            internal static readonly Color NormalFill3 = Color.FromArgb(221, 221, 221);
            internal static readonly Color NormalFill4 = Color.FromArgb(205, 205, 205);
            internal static readonly Color PressedFill1 = Color.FromArgb(235, 247, 254);
            internal static readonly Color PressedFill2 = Color.FromArgb(196, 229, 246);
            internal static readonly Color PressedFill3 = Color.FromArgb(152, 209, 239);
            internal static readonly Color PressedFill4 = Color.FromArgb(100, 172, 212);
            internal static readonly Color PressedShadowStrong = Color.FromArgb(150, 51, 51, 51);
            internal static readonly Color PressedShadowLight = Color.FromArgb(90, 51, 51, 51);
            internal static readonly Color HotFill1 = Color.FromArgb(255, 234, 246, 253);
            internal static readonly Color HotFill2 = Color.FromArgb(255, 217, 240, 252);
            internal static readonly Color HotFill3 = Color.FromArgb(255, 190, 230, 253);
            internal static readonly Color HotFill4 = Color.FromArgb(255, 167, 217, 245);
        }


        /// <summary>
        /// Draws the arrow two pixels narrower than the bounds, e.g. a 17-pixel-wide box gives
        /// width 15. Enabled uses the system text color and disabled uses the gray border color.
        /// The pen is disposed once DrawArrow returns.
        /// </summary>
        public static void a(Graphics graphics, Rectangle bounds, bool enabled)
        {
            int width = bounds.Width - 2;
            Pen pen = enabled ? new Pen(SystemColors.ControlText) : new Pen(VistaButtonPainter.Palette.DisabledBorder);
            ControlStyle.DrawArrow(graphics, width, bounds, 1, pen);
            pen.Dispose();
        }
        /// <summary>
        /// For any style but DropDownList, fills the bounds with backColor and returns true. For
        /// DropDownList, paints a themed push button and returns false when the current theme lacks
        /// the element, so the caller learns that nothing was drawn.
        /// </summary>
        public static bool a(Graphics graphics, Color backColor, Rectangle bounds, ComboStyle style, bool enabled, bool hot, bool pressed)
        {
            if (style != ComboStyle.DropDownList)
            {
                SolidBrush solidBrush = new SolidBrush(backColor);
                graphics.FillRectangle(solidBrush, bounds);
                solidBrush.Dispose();
                return true;
            }
            // Grows the area one pixel per side so the themed button's own edge covers the outer
            // ring, e.g. (5,5,20,18) becomes (4,4,22,20).
            bounds.Inflate(1, 1);
            VisualStyles.VisualStyleElement element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            // Disabled wins over pressed, which wins over hot; otherwise the normal element stays.
            if (!enabled)
            {
                element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Disabled;
            }
            else if (pressed)
            {
                element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
            }
            else if (hot)
            {
                element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot;
            }
            if (!VisualStyles.VisualStyleRenderer.IsElementDefined(element))
            {
                return false;
            }
            VisualStyles.VisualStyleRenderer renderer = new VisualStyles.VisualStyleRenderer(element);
            renderer.DrawBackground(graphics, bounds);
            return true;
        }

        /// <summary>
        /// Paints a drop-down button face only when pressed or hot; in the normal state nothing is
        /// drawn and it still returns true. Pressed takes priority over hot. leftSide together with
        /// rounded decides which outer corners are cut.
        /// </summary>
        public static bool a(Graphics graphics, Rectangle bounds, bool leftSide, bool enabled, bool pressed, bool hot, bool rounded)
        {
            Color borderColor = VistaButtonPainter.Palette.BorderDark;
            if (pressed || hot)
            {
                if (pressed)
                {
                    borderColor = VistaButtonPainter.Palette.PressedBorder;
                    // The fill is inset one pixel on every side so it does not cover the border
                    // drawn later at the bounds edge.
                    Rectangle rectangle = bounds;
                    rectangle.Inflate(-1, -1);
                    Drawing2D.LinearGradientBrush fillBrush = new Drawing2D.LinearGradientBrush(rectangle, VistaButtonPainter.Palette.PressedFill1, VistaButtonPainter.Palette.PressedFill3, Drawing2D.LinearGradientMode.Vertical);
                    Drawing2D.ColorBlend colorBlend = new Drawing2D.ColorBlend();
                    // The repeated 0.5 makes a hard step: the top half fades Fill1 to Fill2 and
                    // the bottom half Fill3 to Fill4. InterpolationColors replaces the two colors
                    // given to the brush constructor.
                    colorBlend.Positions = new float[]
					{
						0f,
						0.5f,
						0.5f,
						1f
					};
                    colorBlend.Colors = new Color[]
					{
						VistaButtonPainter.Palette.PressedFill1,
						VistaButtonPainter.Palette.PressedFill2,
						VistaButtonPainter.Palette.PressedFill3,
						VistaButtonPainter.Palette.PressedFill4
					};
                    fillBrush.InterpolationColors = colorBlend;
                    graphics.FillRectangle(fillBrush, rectangle);
                    fillBrush.Dispose();
                    // Inner shadows need more than four pixels each way, or the 3-pixel strips
                    // would overlap the whole face.
                    if (bounds.Width > 4 && bounds.Height > 4)
                    {
                        // Strips for left, top and right shadows, e.g. bounds (0,0,20,18) give
                        // left (0,1,3,16), top (0,0,19,3) and right (17,1,2,16).
                        Rectangle rectangle2 = new Rectangle(bounds.X, bounds.Y + 1, 3, bounds.Height - 2);
                        Rectangle rectangle3 = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, 3);
                        Rectangle rectangle4 = new Rectangle(bounds.Right - 3, bounds.Y + 1, 2, bounds.Height - 2);
                        // Each gradient spans its strip grown by one pixel, and the strips then
                        // shrink or shift, so only the darker part of each fade is painted. The
                        // right strip shares the left-to-right direction, so it is darker on its
                        // inner side.
                        Drawing2D.LinearGradientBrush linearGradientBrush = new Drawing2D.LinearGradientBrush(Rectangle.Inflate(rectangle2, 1, 1), VistaButtonPainter.Palette.PressedShadowLight, Color.Transparent, Drawing2D.LinearGradientMode.Horizontal);
                        Drawing2D.LinearGradientBrush linearGradientBrush2 = new Drawing2D.LinearGradientBrush(Rectangle.Inflate(rectangle4, 1, 1), VistaButtonPainter.Palette.PressedShadowLight, Color.Transparent, Drawing2D.LinearGradientMode.Horizontal);
                        Drawing2D.LinearGradientBrush linearGradientBrush3 = new Drawing2D.LinearGradientBrush(Rectangle.Inflate(rectangle3, 1, 1), VistaButtonPainter.Palette.PressedShadowStrong, Color.Transparent, Drawing2D.LinearGradientMode.Vertical);
                        rectangle2.Width--;
                        rectangle3.Height--;
                        rectangle4.X++;
                        // The strong top shadow goes first so the lighter side shadows paint over
                        // its ends.
                        graphics.FillRectangle(linearGradientBrush3, rectangle3);
                        graphics.FillRectangle(linearGradientBrush, rectangle2);
                        graphics.FillRectangle(linearGradientBrush2, rectangle4);
                        linearGradientBrush3.Dispose();
                        linearGradientBrush.Dispose();
                        linearGradientBrush2.Dispose();
                    }
                }
                else if (hot)
                {
                    borderColor = VistaButtonPainter.Palette.HotBorder;
                    // Same midpoint-split blend as the pressed fill, using the hot colors.
                    Drawing2D.LinearGradientBrush linearGradientBrush4 = new Drawing2D.LinearGradientBrush(bounds, VistaButtonPainter.Palette.HotFill1, VistaButtonPainter.Palette.HotFill4, Drawing2D.LinearGradientMode.Vertical);
                    Drawing2D.ColorBlend hotBlend = new Drawing2D.ColorBlend();
                    hotBlend.Positions = new float[]
					{
						0f,
						0.5f,
						0.5f,
						1f
					};
                    hotBlend.Colors = new Color[]
					{
						VistaButtonPainter.Palette.HotFill1,
						VistaButtonPainter.Palette.HotFill2,
						VistaButtonPainter.Palette.HotFill3,
						VistaButtonPainter.Palette.HotFill4
					};
                    linearGradientBrush4.InterpolationColors = hotBlend;
                    // Inset only horizontally, so the hot fill keeps the full height under the
                    // border.
                    graphics.FillRectangle(linearGradientBrush4, Rectangle.Inflate(bounds, -1, 0));
                    linearGradientBrush4.Dispose();
                }
                Pen pen = new Pen(borderColor);
                try
                {
                    // Only the outer corners are cut: left ones for a left-side button, right ones
                    // otherwise, and none unless rounded.
                    VistaButtonPainter.DrawBorderPath(graphics, bounds, pen, leftSide && rounded, !leftSide && rounded);
                }
                finally
                {
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                }
                // Hot adds a near-white inner frame one pixel inside the border, with the same
                // corner rule.
                if (hot)
                {
                    Rectangle rect = Rectangle.Inflate(bounds, -1, -1);
                    Brush brush = new Drawing2D.LinearGradientBrush(rect, VistaButtonPainter.Palette.HotHighlightTop, VistaButtonPainter.Palette.HotHighlightBottom, Drawing2D.LinearGradientMode.Vertical);
                    try
                    {
                        Pen pen2 = new Pen(VistaButtonPainter.Palette.HotInnerBorder);
                        try
                        {
                            VistaButtonPainter.DrawBorderPath(graphics, rect, pen2, leftSide && rounded, !leftSide && rounded);
                        }
                        finally
                        {
                            if (pen2 != null)
                            {
                                pen2.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Draws the editor's outer frame; DropDownList draws nothing and returns true. Disabled
        /// uses a flat gray, focused a blue vertical gradient, and otherwise a dark-to-light gray
        /// gradient.
        /// </summary>
        public static bool a(Graphics graphics, Rectangle bounds, ComboStyle style, bool enabled, bool focused)
        {
            if (style == ComboStyle.DropDownList)
            {
                return true;
            }
            Brush brush;
            if (!enabled)
            {
                brush = new SolidBrush(VistaButtonPainter.Palette.DisabledBorder);
            }
            else if (focused)
            {
                Color color = Color.FromArgb(255, 61, 123, 173);
                Color color2 = Color.FromArgb(255, 183, 217, 237);
                brush = new Drawing2D.LinearGradientBrush(bounds, color, color2, Drawing2D.LinearGradientMode.Vertical);
                // Factors give the share of the second color: the dark blue holds only at the very
                // top, reaching 95% light by 7% of the height, e.g. about 1.4 pixels in a 20-pixel
                // box.
                Drawing2D.Blend blend = new Drawing2D.Blend(3);
                blend.Positions = new float[]
					{
						0f,
						0.07f,
						1f
					};
                blend.Factors = new float[]
					{
						0f,
						0.95f,
						1f
					};
                ((Drawing2D.LinearGradientBrush)brush).Blend = blend;
            }
            else
            {
                brush = new Drawing2D.LinearGradientBrush(bounds, VistaButtonPainter.Palette.BorderDark, VistaButtonPainter.Palette.BorderLight, Drawing2D.LinearGradientMode.Vertical);
                // The color moves to 90% light within the first 5% of the height, holds there down
                // to 95%, then reaches full light at the bottom, so the top edge reads darkest.
                Drawing2D.Blend blend2 = new Drawing2D.Blend(4);
                blend2.Positions = new float[]
					{
						0f,
						0.05f,
						0.95f,
						1f
					};
                blend2.Factors = new float[]
					{
						0f,
						0.9f,
						0.9f,
						1f
					};
                ((Drawing2D.LinearGradientBrush)brush).Blend = blend2;
            }
            // A pen built from the gradient brush carries the fade along the frame; all four
            // corners are cut.
            Pen pen = new Pen(brush);
            try
            {
                VistaButtonPainter.DrawBorderPath(graphics, bounds, pen, true, true);
            }
            finally
            {
                if (pen != null)
                {
                    pen.Dispose();
                }
            }
            // A translucent white frame one pixel inside gives the inner glow.
            bounds.Inflate(-1, -1);
            Pen pen2 = new Pen(Color.FromArgb(190, Color.White));
            try
            {
                VistaButtonPainter.DrawBorderPath(graphics, bounds, pen2, true, true);
            }
            finally
            {
                if (pen2 != null)
                {
                    pen2.Dispose();
                }
            }
            // The brush outlives both pens built from it and is disposed last.
            brush.Dispose();
            return true;
        }
        /// <summary>
        /// Traces a closed one-pixel frame on the bounds' inner pixels, using Right-1 and Bottom-1
        /// because a one-pixel pen at x draws that pixel column. A round flag pulls the horizontal
        /// edges in by one and adds one-pixel steps, so the corner pixel is skipped. For example,
        /// (0,0,10,8) with both flags runs the top from (1,0) to (8,0), steps to (8,1), and runs
        /// the right side at x=9 from y=1 to 6. With a flag off, its step segments collapse to
        /// points.
        /// </summary>
        private static void DrawBorderPath(Graphics graphics, Rectangle bounds, Pen pen, bool roundLeft, bool roundRight)
        {
            int leftOffset = roundLeft ? 1 : 0;
            int rightOffset = roundRight ? 1 : 0;
            int bottomLeftOffset = leftOffset;
            int bottomRightOffset = rightOffset;
            Drawing2D.GraphicsPath graphicsPath = new Drawing2D.GraphicsPath();
            graphicsPath.AddLine(bounds.X + leftOffset, bounds.Top, bounds.Right - 1 - rightOffset, bounds.Top);
            graphicsPath.AddLine(bounds.Right - 1 - rightOffset, bounds.Top, bounds.Right - 1 - rightOffset, bounds.Top + rightOffset);
            graphicsPath.AddLine(bounds.Right - 1, bounds.Top + rightOffset, bounds.Right - 1, bounds.Bottom - 1 - bottomRightOffset);
            graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 1 - bottomRightOffset, bounds.Right - 1 - bottomRightOffset, bounds.Bottom - 1 - bottomRightOffset);
            graphicsPath.AddLine(bounds.Right - 1 - bottomRightOffset, bounds.Bottom - 1, bounds.X + bottomLeftOffset, bounds.Bottom - 1);
            graphicsPath.AddLine(bounds.X + bottomLeftOffset, bounds.Bottom - 1, bounds.X + bottomLeftOffset, bounds.Bottom - 1 - bottomLeftOffset);
            graphicsPath.AddLine(bounds.X, bounds.Bottom - 1 - bottomLeftOffset, bounds.X, bounds.Y + leftOffset);
            graphicsPath.AddLine(bounds.X, bounds.Top + leftOffset, bounds.X + leftOffset, bounds.Top + leftOffset);
            // GraphicsPath joins consecutive AddLine segments, so one DrawPath strokes the whole
            // frame as a single figure.
            graphics.DrawPath(pen, graphicsPath);
            graphicsPath.Dispose();
        }
    }

}
