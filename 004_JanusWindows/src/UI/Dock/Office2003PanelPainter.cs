/*
 * Paints the docking-panel chrome in an Office 2003 look onto a caller-supplied Graphics: floating
 * borders, captions and caption buttons, panel and MDI tabs, auto-hide strips with their corners
 * and tabs, resize bars and grab handles. Each override is a stateless drawing call that reads
 * colours from the PanelStyles object built at construction, from the panel manager, or from the
 * UIFormatStyle passed in. Shared helpers build the gradient brushes (plain or glossy) and the
 * rounded or slanted tab outlines that the overrides fill and stroke. Every brush, pen, path and
 * region created here is disposed before the method returns, and any SmoothingMode or Clip changed
 * on the Graphics is put back.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    internal class Office2003PanelPainter : PanelPainterBase
    {
        /// <summary>
        /// Corner radius in pixels for CreateTabPath; each corner arc is drawn in a square twice
        /// this size, so 5 gives 10x10 arc boxes. It is protected, so subclasses can change it.
        /// </summary>
        protected int tabCornerRadius = 5;

        /// <summary>
        /// For subclasses: passes createColorScheme through to the base and leaves PanelStyles for
        /// the subclass to set up.
        /// </summary>
        protected Office2003PanelPainter(UIPanelManager manager, bool createColorScheme) : base(manager, createColorScheme)
        {
        }

        /// <summary>
        /// Builds the Office 2003 PanelStyles from the base ColorScheme and the manager's
        /// OfficeColorScheme and OfficeCustomColor, so the colours follow those manager settings at
        /// construction time.
        /// </summary>
        internal Office2003PanelPainter(UIPanelManager manager) : base(manager, false)
        {
            PanelStyles = new JNSB(PanelVisualStyle.Office2003, false, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);
        }

        /// <summary>
        /// Re-reads the style colours through PanelStyles.Refresh instead of building a new styles
        /// object.
        /// </summary>
        public override void ResetDefaultColors()
        {
            PanelStyles.Refresh();
        }

        /// <summary>
        /// Paints the background first, then strokes the border twice with the same pen, the second
        /// time inset one pixel on every side, giving a two-pixel frame.
        /// </summary>
        public override void DrawFloatingBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
        {
            DrawBackground(g, null, borderRect);
            Pen pen = new Pen(PanelStyles.a(PanelColors.FloatingWindowBorder));
            JNSCB.a(g, pen, borderRect);
            borderRect.Inflate(-1, -1);
            JNSCB.a(g, pen, borderRect);
            pen.Dispose();
        }

        /// <summary>
        /// Fills the MDI client area top to bottom, from BackColorGradient to BackColor; each
        /// colour is first passed through JNSCB.a with white and its blend amount, but only when
        /// that amount is nonzero.
        /// </summary>
        public override void DrawMdiBackground(Graphics g, Control sender, Rectangle bounds, UIFormatStyle style)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            Color color1 = style.BackColorGradient;
            if (style.GetBlendGradient() != 0f)
            {
                color1 = JNSCB.a(color1, Color.White, style.GetBlendGradient());
            }
            Color color2 = style.BackColor;
            if (style.GetBlend() != 0f)
            {
                color2 = JNSCB.a(color2, Color.White, style.GetBlend());
            }
            // The brush spans a rectangle one pixel larger on each side than the area filled, so
            // the filled rows sit inside the gradient and not on the brush's wrap-around edge.
            // Every gradient brush in this class is built this way.
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Vertical);
            g.FillRectangle(linearGradientBrush, bounds);
            linearGradientBrush.Dispose();
        }

        /// <summary>
        /// A caption with a size of zero or less is skipped. A nonzero BackgroundGradientMode on
        /// the format style overrides the caption style and is handled by JNSCB.a. Otherwise Dark
        /// and Light captions get a plain vertical gradient and every other caption style gets the
        /// glossy one.
        /// </summary>
        public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            if (captionBounds.Width > 0 && captionBounds.Height > 0)
            {
                if (captionFormatStyle.BackgroundGradientMode != 0)
                {
                    JNSCB.a(g, captionFormatStyle, captionBounds, captionBounds);
                    return;
                }
                switch (captionStyle)
                {
                    case PanelCaptionStyle.Dark:
                        FillVerticalGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
                        return;
                    case PanelCaptionStyle.Light:
                        FillVerticalGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
                        return;
                    default:
                        DrawGradientBackground2(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient, LinearGradientMode.Vertical);
                        return;
                }
            }
        }

        /// <summary>
        /// Returns a vertical or horizontal gradient brush whose Blend is built by JNSCB.a from
        /// bounds.Height, even for horizontal modes, with its Factors replaced. The caller owns the
        /// brush and must dispose it.
        /// </summary>
        internal LinearGradientBrush CreateGlossyBrush(Rectangle bounds, Color color1, Color color2, LinearGradientMode mode)
        {
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, mode);
            Blend blend = null;
            blend = JNSCB.a(bounds.Height);
            // A factor of 0 gives color1 and 1 gives color2. The two middle factors are nearly
            // equal (0.17 and 0.19) or equal (0.5 and 0.5), so the colour stays near that mix
            // between their positions before it climbs to color2. The set used is chosen by the
            // result of PanelStyles.b().
            if (!PanelStyles.b())
            {
                blend.Factors = new float[]
                {
                    0f,
                    0.17f,
                    0.19f,
                    1f,
                    1f
                };
            }
            else
            {
                blend.Factors = new float[]
                {
                    0f,
                    0.5f,
                    0.5f,
                    1f,
                    1f
                };
            }
            linearGradientBrush.Blend = blend;
            return linearGradientBrush;
        }

        /// <summary>
        /// Fills bounds with the glossy brush and disposes it; it is virtual, so subclasses can
        /// change the caption look used by DrawPanelCaptionBackground.
        /// </summary>
        internal virtual void DrawGradientBackground2(Graphics g, Rectangle bounds, Color color1, Color color2, LinearGradientMode mode)
        {
            LinearGradientBrush linearGradientBrush = CreateGlossyBrush(bounds, color1, color2, mode);
            g.FillRectangle(linearGradientBrush, bounds);
            linearGradientBrush.Dispose();
            linearGradientBrush = null;
        }

        /// <summary>
        /// Builds an open outline of the three outer sides of a tab with rounded corners; the side
        /// that touches the tab strip is left open. For Top and for any other alignment except
        /// Bottom, with bounds (0,0,80,20) and radius 5: a line up the left from (0,20) to (0,5),
        /// an arc in (0,0,10,10) from 180 to 270 degrees, a line along the top from (5,0) to
        /// (75,0), an arc in (70,0,10,10), then a line down to (80,20).
        /// </summary>
        internal GraphicsPath CreateTabPath(Rectangle bounds, TabAlignment alignment)
        {
            int num = tabCornerRadius;
            GraphicsPath graphicsPath = new GraphicsPath();
            // Bottom tabs mirror the shape: the arcs turn with negative sweeps and the open side
            // is the top edge.
            if (alignment == TabAlignment.Bottom)
            {
                graphicsPath.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom - num);
                graphicsPath.AddArc(bounds.X, bounds.Bottom - num * 2, num * 2, num * 2, 180f, -90f);
                graphicsPath.AddLine(bounds.X + num, bounds.Bottom, bounds.Right - num, bounds.Bottom);
                graphicsPath.AddArc(bounds.Right - num * 2, bounds.Bottom - num * 2, num * 2, num * 2, 90f, -90f);
                graphicsPath.AddLine(bounds.Right, bounds.Bottom - num, bounds.Right, bounds.Top);
            }
            else
            {
                graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y + num);
                graphicsPath.AddArc(bounds.X, bounds.Y, num * 2, num * 2, -180f, 90f);
                graphicsPath.AddLine(bounds.X + num, bounds.Y, bounds.Right - num, bounds.Y);
                graphicsPath.AddArc(bounds.Right - num * 2, bounds.Y, num * 2, num * 2, -90f, 90f);
                graphicsPath.AddLine(bounds.Right, bounds.Y + num, bounds.Right, bounds.Bottom);
            }
            return graphicsPath;
        }

        /// <summary>
        /// Builds the MDI tab outline: a slanted left edge about as wide as the tab is tall, a flat
        /// top, a rounded top-right corner of radius 3, and a straight right side, left open at the
        /// bottom. For bounds (10,0,100,20), num3 is 5: lines (8,20) to (12,18), (12,18) to (27,3),
        /// (27,3) to (32,0), then the top line from (35,0) to (107,0), an arc in (104,0,6,6), and
        /// (110,3) down to (110,20).
        /// </summary>
        internal GraphicsPath CreateMdiTabPath(Rectangle bounds)
        {
            int num = 3;
            GraphicsPath graphicsPath = new GraphicsPath();
            float num2 = (float)bounds.Height / 4f;
            // Convert.ToInt32 rounds half to even, so a height of 10 gives 2.5 and num3 of 2,
            // while 14 gives 3.5 and 4.
            int num3 = System.Convert.ToInt32(num2);
            graphicsPath.AddLine(bounds.X - 2, bounds.Bottom, bounds.X + 2, bounds.Bottom - 2);
            graphicsPath.AddLine(bounds.X + 2, bounds.Bottom - 2, bounds.X + bounds.Height - 3, bounds.Top + 3);
            graphicsPath.AddLine(bounds.X + bounds.Height - 3, bounds.Top + 3, bounds.X + bounds.Height + 2, bounds.Top);
            // This segment starts num3 pixels after the previous one ends; GraphicsPath joins
            // them, so the top edge has a short extra run after the slant.
            graphicsPath.AddLine(bounds.X + bounds.Height + num3, bounds.Top, bounds.Right - num, bounds.Top);
            graphicsPath.AddArc(bounds.Right - num * 2, bounds.Y, num * 2, num * 2, 270f, 90f);
            graphicsPath.AddLine(bounds.Right, bounds.Y + num, bounds.Right, bounds.Bottom);
            return graphicsPath;
        }

        /// <summary>
        /// Fills the slanted MDI tab path with a gradient from BackColor to BackColorGradient, each
        /// mixed with white through JNSCB.a when its blend is set, then strokes the path in the
        /// panel Border colour with anti-aliasing. Tabs with a size of zero or less are skipped.
        /// </summary>
        public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isSelected)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                Color borderColor = GetPanelStyles().a(PanelColors.Border);
                Color color1 = formatStyle.BackColor;
                if (formatStyle.GetBlend() != 0f)
                {
                    color1 = JNSCB.a(color1, Color.White, formatStyle.Blend);
                }
                Color color2 = formatStyle.BackColorGradient;
                if (formatStyle.GetBlendGradient() != 0f)
                {
                    color2 = JNSCB.a(color2, Color.White, formatStyle.GetBlendGradient());
                }
                // A selected tab gets one extra pixel of height. That pixel is kept through the
                // restore below, so the brush rectangle is one row taller as well.
                if (isSelected)
                {
                    bounds.Height++;
                }
                // The path is built on bounds widened by one pixel on each side and raised by one
                // pixel. For an unselected (10,5,60,20) the path uses (9,4,62,21). The next two
                // lines undo this before the brush is made, so the brush uses (10,5,60,20).
                bounds.Inflate(1, 1);
                bounds.Height--;
                GraphicsPath path = CreateMdiTabPath(bounds);
                bounds.Height++;
                bounds.Inflate(-1, -1);
                Brush brush;
                // Only the Normal state gets the glossy blend; every other ButtonState uses a
                // plain linear gradient.
                if (state == ButtonState.Normal)
                {
                    brush = CreateGlossyBrush(bounds, color1, color2, LinearGradientMode.Vertical);
                }
                else
                {
                    brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Vertical);
                }
                g.FillPath(brush, path);
                brush.Dispose();
                // The caller's smoothing mode is saved and put back after the anti-aliased border,
                // so later drawing on the same Graphics is not affected.
                SmoothingMode smoothingMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Pen pen = new Pen(borderColor, 1f);
                g.DrawPath(pen, path);
                pen.Dispose();
                path.Dispose();
                g.SmoothingMode = smoothingMode;
            }
        }

        /// <summary>
        /// Draws a two-line etched divider at the right edge of bounds. A TabSeparator-coloured
        /// line runs at Right-1 from Y+3 to Bottom-4, and a white line runs at Right from Y+4 to
        /// Bottom-3, one pixel to the right and lower. The borderColor argument does not affect the
        /// drawing.
        /// </summary>
        internal override void DrawSeparator(Graphics g, Color borderColor, Rectangle bounds)
        {
            Pen pen = new Pen(GetPanelStyles().a(PanelColors.TabSeparator));
            g.DrawLine(pen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 4));
            pen.Dispose();
            pen = new Pen(Color.White);
            g.DrawLine(pen, new Point(bounds.Right, bounds.Y + 4), new Point(bounds.Right, bounds.Bottom - 3));
            pen.Dispose();
        }

        /// <summary>
        /// Paints an auto-hide tab on a top or bottom strip. The Normal state uses the glossy
        /// Caption to CaptionGradient fill with a Border outline. Other states use the non-glossy
        /// path further down.
        /// </summary>
        internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                if (state == ButtonState.Normal)
                {
                    LinearGradientBrush linearGradientBrush;
                    // An angle of 90 degrees runs the gradient from Caption at the top to
                    // CaptionGradient at the bottom; 270 reverses it for bottom strips, so Caption
                    // sits on the bottom edge.
                    if (isTopStrip)
                    {
                        linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), GetPanelStyles().a(PanelColors.Caption), GetPanelStyles().a(PanelColors.CaptionGradient), 90f);
                    }
                    else
                    {
                        linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), GetPanelStyles().a(PanelColors.Caption), GetPanelStyles().a(PanelColors.CaptionGradient), 270f);
                    }
                    Blend blend = null;
                    // This copies the glossy blend from CreateGlossyBrush inline, because this
                    // brush is built from an angle and not from a LinearGradientMode.
                    blend = JNSCB.a(bounds.Height);
                    if (!PanelStyles.b())
                    {
                        blend.Factors = new float[]
                        {
                            0f,
                            0.17f,
                            0.19f,
                            1f,
                            1f
                        };
                    }
                    else
                    {
                        blend.Factors = new float[]
                        {
                            0f,
                            0.5f,
                            0.5f,
                            1f,
                            1f
                        };
                    }
                    linearGradientBrush.Blend = blend;
                    g.FillRectangle(linearGradientBrush, bounds);
                    linearGradientBrush.Dispose();
                    linearGradientBrush = null;
                    Color borderColor = GetPanelStyles().a(PanelColors.Border);
                    Pen pen = new Pen(borderColor);
                    JNSCB.a(g, pen, bounds);
                    pen.Dispose();
                    return;
                }
                // Non-normal states use the format style colours without gloss and a hot-element
                // border. For bottom strips the colours are swapped, so the gradient mirrors the top strip's.
                LinearGradientBrush linearGradientBrush2;
                if (isTopStrip)
                {
                    linearGradientBrush2 = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, 90f);
                }
                else
                {
                    linearGradientBrush2 = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColorGradient, formatStyle.BackColor, 90f);
                }
                g.FillRectangle(linearGradientBrush2, bounds);
                linearGradientBrush2.Dispose();
                linearGradientBrush2 = null;
                Color borderColor2 = GetPanelStyles().a(PanelColors.HotElementBorder);
                Pen pen2 = new Pen(borderColor2);
                JNSCB.a(g, pen2, bounds);
                pen2.Dispose();
            }
        }

        /// <summary>
        /// Same scheme as the horizontal version for left and right strips. The blend is sized from
        /// the width, Caption is on the left for left strips and on the right (180 degrees) for
        /// right strips, and Normal tabs get an extra inner line.
        /// </summary>
        internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                if (state == ButtonState.Normal)
                {
                    LinearGradientBrush lgb;
                    if (isLeftStrip)
                    {
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), GetPanelStyles().a(PanelColors.Caption), GetPanelStyles().a(PanelColors.CaptionGradient), LinearGradientMode.Horizontal);
                    }
                    else
                    {
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), GetPanelStyles().a(PanelColors.Caption), GetPanelStyles().a(PanelColors.CaptionGradient), 180f);
                    }
                    Blend blend = null;
                    // The Blend is sized from bounds.Width here, because this gradient runs across
                    // the tab horizontally.
                    blend = JNSCB.a(bounds.Width);
                    if (!PanelStyles.b())
                    {
                        blend.Factors = new float[]
                        {
                            0f,
                            0.17f,
                            0.19f,
                            1f,
                            1f
                        };
                    }
                    else
                    {
                        blend.Factors = new float[]
                        {
                            0f,
                            0.5f,
                            0.5f,
                            1f,
                            1f
                        };
                    }
                    lgb.Blend = blend;
                    g.FillRectangle(lgb, bounds);
                    lgb.Dispose();
                    lgb = null;
                    Color borderColor = GetPanelStyles().a(PanelColors.Border);
                    Pen pen = new Pen(borderColor);
                    JNSCB.a(g, pen, bounds);
                    // Extra vertical line one pixel inside the right edge, from Y+3 to Bottom-3,
                    // drawn with the Border pen after the outline.
                    g.DrawLine(pen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));
                    pen.Dispose();
                    return;
                }
                LinearGradientBrush linearGradientBrush;
                if (isLeftStrip)
                {
                    linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Horizontal);
                }
                else
                {
                    linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColorGradient, formatStyle.BackColor, LinearGradientMode.Horizontal);
                }
                g.FillRectangle(linearGradientBrush, bounds);
                linearGradientBrush.Dispose();
                linearGradientBrush = null;
                Color borderColor2 = GetPanelStyles().a(PanelColors.HotElementBorder);
                Pen pen2 = new Pen(borderColor2);
                JNSCB.a(g, pen2, bounds);
                pen2.Dispose();
            }
        }

        /// <summary>
        /// Fills an auto-hide strip with the manager's strip colours so that BackColorAutoHideStrip
        /// lies along the strip's outer edge. Top and Left strips start with it, while Bottom and
        /// every other dock value, which falls through to the last line, start with the gradient
        /// colour. DrawAutoHideStripCorner follows the same order so corners meet the strips
        /// seamlessly.
        /// </summary>
        internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
        {
            Color color = GetPanelManager().BackColorAutoHideStrip;
            Color color2 = GetPanelManager().BackColorGradientAutoHideStrip;
            if (stripDock == AutoHideStripDock.Top)
            {
                FillVerticalGradient(g, bounds, color, color2);
                return;
            }
            if (stripDock == AutoHideStripDock.Bottom)
            {
                FillVerticalGradient(g, bounds, color2, color);
                return;
            }
            if (stripDock == AutoHideStripDock.Left)
            {
                FillHorizontalGradient(g, bounds, color, color2);
                return;
            }
            FillHorizontalGradient(g, bounds, color2, color);
        }

        public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                if (panel != null && (state == ButtonState.Selected || state == ButtonState.Pressed))
                {
                    bounds.Inflate(1, 0);
                    GraphicsPath path = CreateTabPath(bounds, alignment);
                    bounds.Inflate(-1, 0);
                    LinearGradientBrush lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
                    g.FillPath(lgb, path);
                    lgb.Dispose();
                    Pen pen = new Pen(panel.GetBorderPanelColor());
                    SmoothingMode smoothingMode = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawPath(pen, path);
                    g.SmoothingMode = smoothingMode;
                    pen.Dispose();
                    path.Dispose();
                    formatStyle.DisposeInternal();
                    return;
                }
                if (alignment != TabAlignment.Top)
                {
                    bounds.Y++;
                }
                else
                {
                    bounds.Y--;
                }
                DrawSeparator(g, Color.Empty, bounds);
            }
        }

        public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
        {
            Pen pen = new Pen(borderColor);
            if (dockStyle == PanelDockStyle.Top)
            {
                FillVerticalGradient(g, bounds, formatStyle.BackColorGradient, formatStyle.BackColor);
                g.DrawLine(pen, new Point(bounds.X, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
            }
            else
            {
                FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
                g.DrawLine(pen, bounds.Location, new Point(bounds.Right - 1, bounds.Top));
            }
            pen.Dispose();
        }

        public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
        {
            Color borderColor = panel.GetBorderCaptionColor();
            PanelPainterBase.DrawBorderColor(g, captionBounds, borderColor);
        }

        /// <summary>
        /// Fills the square where two auto-hide strips meet by splitting it along a diagonal. Each
        /// triangle gets the same gradient as the strip it touches. For TopLeft and BottomRight the
        /// diagonal runs from the top-left to the bottom-right corner; otherwise it runs from the
        /// top-right to the bottom-left.
        /// </summary>
        internal override void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
        {
            Color color = GetPanelManager().BackColorAutoHideStrip;
            Color color2 = GetPanelManager().BackColorGradientAutoHideStrip;
            Region region;
            if (cornerAlignment == ContentAlignment.TopLeft || cornerAlignment == ContentAlignment.BottomRight)
            {
                region = CreateUpperRightTriangle(bounds);
            }
            else
            {
                region = CreateUpperLeftTriangle(bounds);
            }
            // The current clip is saved so it can be put back at the end. Without that, later
            // painting would stay confined to the last triangle.
            Region clip = g.Clip;
            g.Clip = region;
            LinearGradientBrush lgb = null;
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                // Upper triangle: TopLeft and TopRight use the top strip's vertical gradient,
                // BottomLeft uses the left strip's horizontal one, and BottomRight uses the right
                // strip's reversed horizontal one. Any other ContentAlignment leaves the brush
                // null, and nothing is filled.
                switch (cornerAlignment)
                {
                    case ContentAlignment.TopLeft:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Vertical);
                        break;
                    case ContentAlignment.TopRight:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Vertical);
                        break;
                    case ContentAlignment.BottomLeft:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Horizontal);
                        break;
                    case ContentAlignment.BottomRight:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Horizontal);
                        break;
                }
            }
            if (lgb != null)
            {
                g.FillRectangle(lgb, bounds);
                lgb.Dispose();
                lgb = null;
            }
            region.Dispose();
            if (cornerAlignment == ContentAlignment.TopLeft || cornerAlignment == ContentAlignment.BottomRight)
            {
                region = CreateLowerLeftTriangle(bounds);
            }
            else
            {
                region = CreateLowerRightTriangle(bounds);
            }
            g.Clip = region;
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                // Lower triangle: TopLeft uses the left strip's gradient, TopRight the right
                // strip's reversed one, and both bottom corners the bottom strip's reversed
                // vertical gradient. The brush was reset to null above, so an unmatched alignment
                // fills nothing here either.
                switch (cornerAlignment)
                {
                    case ContentAlignment.TopLeft:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Horizontal);
                        break;
                    case ContentAlignment.TopRight:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Horizontal);
                        break;
                    case ContentAlignment.BottomLeft:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Vertical);
                        break;
                    case ContentAlignment.BottomRight:
                        lgb = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Vertical);
                        break;
                }
            }
            if (lgb != null)
            {
                g.FillRectangle(lgb, bounds);
                lgb.Dispose();
                lgb = null;
            }
            g.Clip = clip;
            clip.Dispose();
            region.Dispose();
            region = null;
        }

        /// <summary>
        /// Region covering the triangle with corners top-left, top-right and bottom-right, the part
        /// above the top-left to bottom-right diagonal; the path is disposed once the Region is
        /// built.
        /// </summary>
        private Region CreateUpperRightTriangle(Rectangle bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.StartFigure();
            graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Top);
            graphicsPath.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
            graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
            graphicsPath.CloseFigure();
            Region result = new Region(graphicsPath);
            graphicsPath.Dispose();
            return result;
        }

        /// <summary>
        /// Region for the triangle with corners top-left, bottom-left and bottom-right, the part
        /// below that same diagonal.
        /// </summary>
        private Region CreateLowerLeftTriangle(Rectangle bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.StartFigure();
            graphicsPath.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom);
            graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
            graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
            graphicsPath.CloseFigure();
            Region result = new Region(graphicsPath);
            graphicsPath.Dispose();
            return result;
        }

        /// <summary>
        /// Region for the triangle with corners top-left, top-right and bottom-left, the part above
        /// the top-right to bottom-left diagonal.
        /// </summary>
        private Region CreateUpperLeftTriangle(Rectangle bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.StartFigure();
            graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Y);
            graphicsPath.AddLine(bounds.Right, bounds.Y, bounds.X, bounds.Bottom);
            graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y);
            graphicsPath.CloseFigure();
            Region result = new Region(graphicsPath);
            graphicsPath.Dispose();
            return result;
        }

        /// <summary>
        /// Region for the triangle with corners top-right, bottom-right and bottom-left, the part
        /// below the top-right to bottom-left diagonal.
        /// </summary>
        private Region CreateLowerRightTriangle(Rectangle bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.StartFigure();
            graphicsPath.AddLine(bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
            graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Bottom);
            graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Y);
            graphicsPath.CloseFigure();
            Region result = new Region(graphicsPath);
            graphicsPath.Dispose();
            return result;
        }

        /// <summary>
        /// First picks the glyph and text colour from the button state. Hot or pressed buttons get
        /// a gradient fill and a HotElementBorder outline and use the caption ForeColor. Active
        /// panels also use ForeColor. Otherwise the colour comes from the caption style. The button
        /// type then decides what is drawn with that colour.
        /// </summary>
        public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
        {
            bool isPressed = state == ButtonState.Pressed;
            bool isHot = state == ButtonState.Hot;
            Color color;
            if (isHot || isPressed)
            {
                Color color2 = captionFormatStyle.BackColor;
                Color color3 = captionFormatStyle.BackColorGradient;
                // An empty BackColorGradient falls back to BackColor, so the gradient becomes a
                // flat fill.
                if (color3.IsEmpty)
                {
                    color3 = color2;
                }
                FillVerticalGradient(g, buttonBounds, color2, color3);
                Pen pen = new Pen(PanelStyles.a(PanelColors.HotElementBorder));
                JNSCB.a(g, pen, buttonBounds);
                pen.Dispose();
                color = captionFormatStyle.ForeColor;
            }
            else if (panel != null && panel.IsActive)
            {
                color = captionFormatStyle.ForeColor;
            }
            else
            {
                switch (titleStyle)
                {
                    case PanelCaptionStyle.Dark:
                        color = PanelStyles.a(PanelColors.DarkCaptionText);
                        break;
                    case PanelCaptionStyle.Light:
                        color = PanelStyles.a(PanelColors.LightCaptionText);
                        break;
                    default:
                        color = PanelStyles.a(PanelColors.CaptionText);
                        break;
                }
            }
            // A caption button draws its optional image flush against the right edge. It then
            // narrows the text area by the image width plus 2 and shifts it 2 pixels right before
            // drawing the caption text.
            if (buttonType == PanelButtonType.CaptionButton)
            {
                if (buttonImage != null)
                {
                    Rectangle bounds = buttonBounds;
                    bounds.X = bounds.Right - buttonImage.Width;
                    bounds.Width = buttonImage.Width;
                    JNSCB.a(g, buttonImage, bounds, color);
                    buttonBounds.Width -= buttonImage.Width + 2;
                }
                buttonBounds.X += 2;
                UIFormatStyle captionFormatStyle2 = null;
                // An info-text style is looked up only when the panel has non-empty InfoText,
                // using its focus and floating state; otherwise null is passed.
                if (panel != null && panel.InfoText.Length > 0)
                {
                    captionFormatStyle2 = panel.GetInfoTextFormatStyle(panel.ContainsFocus, panel.IsFloating());
                }
                DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, captionFormatStyle2);
                return;
            }
            // Scroll buttons ignore the image and colour chosen above and draw with the caption
            // ForeColor, one pixel shorter. The -1 and 1 arguments differ only between ScrollLeft
            // and ScrollRight.
            if (buttonType == PanelButtonType.ScrollLeft)
            {
                Pen pen2 = new Pen(captionFormatStyle.ForeColor);
                buttonBounds.Height--;
                JNSCB.a(g, buttonBounds.Height, buttonBounds, -1, pen2);
                pen2.Dispose();
                return;
            }
            if (buttonType == PanelButtonType.ScrollRight)
            {
                Pen pen3 = new Pen(captionFormatStyle.ForeColor);
                buttonBounds.Height--;
                JNSCB.a(g, buttonBounds.Height, buttonBounds, 1, pen3);
                pen3.Dispose();
                return;
            }
            // Any other button type only draws its image, tinted with the chosen colour, if an
            // image is given.
            if (buttonImage != null)
            {
                JNSCB.a(g, buttonImage, buttonBounds, color);
            }
        }

        /// <summary>
        /// Fills the resize bar with the manager's vertical resize-bar gradient; empty bounds draw
        /// nothing, through FillVerticalGradient.
        /// </summary>
        public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
            FillVerticalGradient(g, bounds, GetPanelManager().BackColorResizeBar, GetPanelManager().BackColorGradientResizeBar);
        }

        /// <summary>
        /// Draws a vertical column of small raised dots, centred in a 4-pixel-wide column and kept
        /// 5 pixels away from the top and bottom. The three colours are fixed and not taken from
        /// the panel styles.
        /// </summary>
        public override void DrawGrabItem(Graphics g, Rectangle bounds)
        {
            Brush brush = null;
            Brush brush2 = null;
            Brush brush3 = null;
            brush = new SolidBrush(Color.FromArgb(40, 50, 71));
            brush2 = new SolidBrush(Color.FromArgb(249, 249, 251));
            brush3 = new SolidBrush(Color.FromArgb(97, 116, 142));
            Rectangle rect = bounds;
            rect.X += (rect.Width - 4) / 2;
            rect.Inflate(0, -5);
            // Each pass draws one dot and moves down 4 pixels. For a 30-pixel-high bounds,
            // rect.Height goes 20, 16, 12, 8 and draws four dots, then stops at 4.
            while (rect.Height > 4)
            {
                Rectangle rectangle = new Rectangle(rect.Left + 1, rect.Top + 2, 2, 2);
                g.FillRectangle(brush, rectangle);
                // The light square is offset one pixel down and right as a highlight. The 1x1 fill
                // then repaints the pixel where it overlaps the dark square.
                rectangle.Offset(1, 1);
                g.FillRectangle(brush2, rectangle);
                rectangle.Size = new Size(1, 1);
                g.FillRectangle(brush3, rectangle);
                rect.Y += 4;
                rect.Height -= 4;
            }
            brush.Dispose();
            brush = null;
            brush2.Dispose();
            brush2 = null;
            brush3.Dispose();
            brush3 = null;
        }

        /// <summary>
        /// The border colour comes from the manager's DefaultPanelSettings, not from the panel
        /// argument, so every bar group button outline is painted the same colour.
        /// </summary>
        public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
        {
            Color borderColor = GetPanelManager().DefaultPanelSettings.BorderPanelColor;
            Pen pen = new Pen(borderColor);
            JNSCB.a(g, pen, bounds);
            pen.Dispose();
        }

        /// <summary>
        /// Plain top-to-bottom fill from BackColor to BackColorGradient; the state argument does
        /// not change it.
        /// </summary>
        public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
        }

        /// <summary>
        /// Top-to-bottom fill from color1 to color2, skipped for zero or negative sizes. Most of
        /// the flat gradients in this painter go through this method.
        /// </summary>
        internal void FillVerticalGradient(Graphics g, Rectangle bounds, Color color1, Color color2)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Vertical);
            g.FillRectangle(linearGradientBrush, bounds);
            linearGradientBrush.Dispose();
            linearGradientBrush = null;
        }

        /// <summary>
        /// Left-to-right counterpart of FillVerticalGradient, with the same empty-size check.
        /// </summary>
        internal void FillHorizontalGradient(Graphics g, Rectangle bounds, Color color1, Color color2)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Horizontal);
            g.FillRectangle(linearGradientBrush, bounds);
            linearGradientBrush.Dispose();
            linearGradientBrush = null;
        }
    }
}
