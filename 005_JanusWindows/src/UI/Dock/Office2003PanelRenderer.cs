/*
 * Paints the Office 2003 look of docking panels with GDI+: floating borders, the MDI area, panel
 * captions and buttons, MDI and panel tabs, auto-hide strips, tabs and corners, resize bars, grab
 * handles and bar-group buttons. Most methods fill a rectangle or a shape with a
 * LinearGradientBrush built from a UIFormatStyle or from colors read through the bdj field and
 * this.a(), then outline it. Shared helpers supply the vertical, horizontal and blended gradient
 * fills, the open tab outlines and the triangular clip regions. Brushes, pens and paths are
 * created per call and disposed in the same call, except the brush and paths the factory helpers
 * return to their caller. Graphics settings a method changes (SmoothingMode, Clip) are saved first
 * and put back before it returns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>
    /// Overrides the JNSBY drawing methods. Colors come either from the caller's UIFormatStyle or
    /// from lookups on bdj and this.a(); the only instance state used here is bdj.
    /// </summary>
    internal class Office2003PanelRenderer : JNSBY
    {
        #region Constructors

        /// <summary>
        /// Passes createColorScheme straight to the base and assigns nothing itself, so bdj holds
        /// whatever the base constructor leaves in it.
        /// </summary>
        protected Office2003PanelRenderer(UIPanelManager manager, bool createColorScheme) :
            base(manager, createColorScheme)
        {
        }

        internal Office2003PanelRenderer(UIPanelManager manager) :
            base(manager, false)
        {
            // The base is told not to create a color scheme; bdj is then assigned a JNSBV built
            // for PanelVisualStyle.Office2003, which all later bdj lookups in this class read
            // from.
            bdj = new JNSBV(PanelVisualStyle.Office2003, false);
        }

        #endregion

        #region Draw Methods

        public override void ResetDefaultColors()
        {
            bdj.crr();
        }

        public override void DrawFloatingBorder(Graphics g, UIPanelBase panel, System.Drawing.Rectangle borderRect)
        {
            // The background goes first so that the two frame passes below are painted on top of
            // it.
            DrawBackground(g, borderRect);

            Pen pen = new Pen(bdj.a(PanelColors.FloatingWindowBorder));

            // The same pen is applied to borderRect and then to borderRect shrunk by one pixel per
            // side. For a 200x100 frame at (0,0) the second pass gets (1,1,198,98), so the two
            // rectangles sit one pixel apart.
            DrawingHelper.a(g, pen, borderRect);
            borderRect.Inflate(-1, -1);
            DrawingHelper.a(g, pen, borderRect);

            pen.Dispose();
        }

        public override void DrawMdiBackground(Graphics g, System.Drawing.Rectangle bounds, UIFormatStyle style)
        {
            // Returns for zero or negative sizes, so nothing is painted for collapsed bounds.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            // The top color here is BackColorGradient and the bottom color is BackColor. That is
            // the reverse of the order FillVerticalGradient callers use for captions.
            Color color1 = style.BackColorGradient;

            // Only a nonzero c() value changes the top color, which is then passed through
            // DrawingHelper.a together with Color.White. A zero value keeps BackColorGradient as
            // it is.
            if (style.c() != 0f)
            {
                color1 = DrawingHelper.a(color1, Color.White, style.c());
            }

            Color color2 = style.BackColor;

            if (style.b() != 0f)
            {
                color2 = DrawingHelper.a(color2, Color.White, style.b());
            }

            // The brush rectangle is one pixel larger than the filled one on every side. A
            // LinearGradientBrush tiles past its own rectangle, so a brush exactly the size of the
            // fill can leave a line of the opposite end color along an edge.
            LinearGradientBrush brush = new LinearGradientBrush
                (Rectangle.Inflate(bounds, 1, 1),
                    color1,
                    color2,
                    LinearGradientMode.Vertical);

            g.FillRectangle(brush, bounds);
            brush.Dispose();
        }

        public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, System.Drawing.Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            if (captionBounds.Width <= 0 || captionBounds.Height <= 0)
            {
                return;
            }
            // Dark and Light take the same plain vertical gradient. Every other caption style,
            // including any value not listed, gets the shaped blend from CreateBlendedBrush.
            switch (captionStyle)
            {
                case PanelCaptionStyle.Dark:
                    FillVerticalGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
                    break;

                case PanelCaptionStyle.Light:
                    FillVerticalGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
                    break;

                default:
                    FillBlendedGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient, LinearGradientMode.Vertical);
                    break;
            }
        }

        /// <summary>
        /// Paints BackColor-to-gradient fills from top to bottom, with color1 at the top. Callers
        /// swap the arguments to flip the direction.
        /// </summary>
        internal void FillVerticalGradient(Graphics g, System.Drawing.Rectangle bounds, Color color1, Color color2)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            // Same pattern as the other fills: the brush covers bounds grown by one pixel on each
            // side, while only bounds itself is painted.
            LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Vertical);
            g.FillRectangle(brush, bounds);
            brush.Dispose();
            brush = null;
        }

        /// <summary>
        /// Horizontal counterpart of FillVerticalGradient, with color1 on the left. It is used only
        /// for the Left and Right auto-hide strips.
        /// </summary>
        private void FillHorizontalGradient(Graphics g, System.Drawing.Rectangle bounds, Color color1, Color color2)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Horizontal);
            g.FillRectangle(brush, bounds);
            brush.Dispose();
            brush = null;
        }

        /// <summary>
        /// Returns a brush the caller must dispose. Its falloff is set by Blend.Factors, where 0
        /// means all color1 and 1 means all color2 at each blend position.
        /// </summary>
        internal LinearGradientBrush CreateBlendedBrush(System.Drawing.Rectangle bounds, Color color1, Color color2, LinearGradientMode mode)
        {

            LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, mode);
            Blend blend = null;

            // The blend object comes from DrawingHelper.a, keyed on the height; only its Factors
            // are overwritten here. GDI+ requires Factors and Positions to have equal lengths, so
            // these five factors depend on that blend having five positions.
            blend = DrawingHelper.a(bounds.Height);

            // When bdj.b() is false, color1 gives way to about 19 percent of color2 by the third
            // position and then jumps to full color2. When it is true, the blend holds an even
            // half mix before the jump.
            if (!bdj.b())
            {
                blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f, 1f };
            }
            else
            {
                blend.Factors = new float[] { 0f, 0.5f, 0.5f, 1f, 1f };
            }

            brush.Blend = blend;

            return brush;
        }

        private void FillBlendedGradient(Graphics g, System.Drawing.Rectangle bounds, Color color1, Color color2, LinearGradientMode mode)
        {
            LinearGradientBrush brush = CreateBlendedBrush(bounds, color1, color2, mode);
            g.FillRectangle(brush, bounds);
            brush.Dispose();
            brush = null;
        }

        /// <summary>
        /// Builds an open outline: down the left side, a rounded bottom-left corner, along the
        /// bottom, a rounded bottom-right corner and up the right side, leaving the top edge open.
        /// The caller disposes the path.
        /// </summary>
        internal GraphicsPath CreateBottomTabPath(System.Drawing.Rectangle bounds)
        {
            // Corner radius in pixels. Each arc is drawn in a square twice this size.
            int curveInset = 5;

            GraphicsPath path = new GraphicsPath();

            // For bounds (0,0,60,20) this left edge runs from (0,0) to (0,15). The first arc fits
            // in (0,10,10,10), the bottom line runs (5,20)-(55,20), the second arc fits in
            // (50,10,10,10), and the right edge runs (60,15)-(60,0).
            path.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom - curveInset);
            // GDI+ angles run clockwise from the positive x axis, so starting at 180 and sweeping
            // -90 goes from the left point of the circle to its bottom point.
            path.AddArc(bounds.X, bounds.Bottom - (curveInset * 2), curveInset * 2, curveInset * 2, 180, -90);
            path.AddLine(bounds.X + curveInset, bounds.Bottom, bounds.Right - curveInset, bounds.Bottom);
            // Starting at 90 and sweeping -90 goes from the bottom point to the right point, which
            // brings the path back up the right side.
            path.AddArc(bounds.Right - (curveInset * 2), bounds.Bottom - (curveInset * 2), curveInset * 2, curveInset * 2, 90, -90);
            path.AddLine(bounds.Right, bounds.Bottom - curveInset, bounds.Right, bounds.Top);

            return path;
        }

        /// <summary>
        /// Builds an open tab outline whose left edge slants up and to the right over a run equal
        /// to the tab height. It has a small rounded top-right corner of radius 3, a straight right
        /// side, and no bottom edge.
        /// </summary>
        internal GraphicsPath CreateMdiTabPath(System.Drawing.Rectangle bounds)
        {
            int curveInset = 3;

            GraphicsPath path = new GraphicsPath();
            // A quarter of the height, rounded by Convert.ToInt32, which rounds halves to even. A
            // height of 20 gives 5, and a height of 18 gives 4.5, which becomes 4.
            float num = bounds.Height / 4f;
            int num2 = Convert.ToInt32(num);

            // A short kink from two pixels left of the tab down at the bottom, followed by the
            // long slant. With X=0, Bottom=20 and Height=20, the points go (-2,20), (2,18),
            // (17,3).
            path.AddLine(bounds.X - 2, bounds.Bottom, bounds.X + 2, bounds.Bottom - 2);
            path.AddLine(bounds.X + 2, bounds.Bottom - 2, bounds.X + bounds.Height - 3, bounds.Top + 3);
            // The slant ends flat two pixels past X+Height. The next line starts num2 pixels past
            // X+Height, and GraphicsPath joins the gap within the figure with a straight segment.
            path.AddLine(bounds.X + bounds.Height - 3, bounds.Top + 3, bounds.X + bounds.Height + 2, bounds.Top);
            path.AddLine(bounds.X + bounds.Height + num2, bounds.Top, bounds.Right - curveInset, bounds.Top);
            // A sweep of 90 degrees from 270 goes from the top of the circle to its right side,
            // rounding the top-right corner inside a 6x6 box.
            path.AddArc(bounds.Right - (curveInset * 2), bounds.Y, curveInset * 2, curveInset * 2, 270, 90);
            path.AddLine(bounds.Right, bounds.Y + curveInset, bounds.Right, bounds.Bottom);

            return path;
        }

        /// <summary>
        /// Draws two parallel lines along the same slant that CreateMdiTabPath uses. The color1
        /// line falls on the path's own slant, from (X,Bottom) to (X+Height-3,Top+3). The color2
        /// line is one pixel to the right and below, and is drawn first, so where they overlap
        /// color1 is on top.
        /// </summary>
        internal void DrawSlantedEdge(Graphics g, System.Drawing.Rectangle bounds, Color color1, Color color2)
        {
            Pen blackPen = new Pen(color1);
            Pen whitePen = new Pen(color2);

            g.DrawLine(whitePen, bounds.X + 1, bounds.Bottom, bounds.X + bounds.Height - 2, bounds.Top + 4);
            g.DrawLine(blackPen, bounds.X, bounds.Bottom, bounds.X + bounds.Height - 3, bounds.Top + 3);

            blackPen.Dispose();
            whitePen.Dispose();
        }

        public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds, bool isSelected)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            // The tab outline color comes from the Border entry of this.a(), not from formatStyle.
            Color borderColor = this.a().a(PanelColors.Border);
            Color color1 = formatStyle.BackColor;
            if (formatStyle.b() != 0f)
            {
                color1 = DrawingHelper.a(color1, Color.White, formatStyle.Blend);
            }
            Color color2 = formatStyle.BackColorGradient;
            if (formatStyle.c() != 0f)
            {
                color2 = DrawingHelper.a(color2, Color.White, formatStyle.c());
            }

            // Fill tabs
            if (isSelected)
            {
                // A selected tab gets one extra pixel of height, so its shape reaches one row
                // lower than unselected tabs.
                bounds.Height += 1;
            }
            // The path is built on bounds grown by one pixel on the left, right and top only. For
            // (10,0,80,20) unselected, this gives (9,-1,82,21) for the path.
            bounds.Inflate(1, 1);
            bounds.Height -= 1;
            GraphicsPath path = CreateMdiTabPath(bounds);
            // These two lines undo the adjustment, leaving bounds at its entry value plus the
            // selected extra pixel. The brush below is therefore sized from the tab rectangle, not
            // from the path.
            bounds.Height += 1;
            bounds.Inflate(-1, -1);
            Brush brush;
            // Only Normal tabs use the shaped blend. Hot, pressed and other states get a plain
            // linear gradient.
            if (state == ButtonState.Normal)
            {
                brush = CreateBlendedBrush(bounds, color1, color2, LinearGradientMode.Vertical);
            }
            else
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color1, color2, LinearGradientMode.Vertical);
            }
            g.FillPath(brush, path);
            brush.Dispose();

            // Draw tabs outline
            SmoothingMode smoothingMode = g.SmoothingMode;
            // Antialiasing is switched on only for the outline. The saved mode is restored after
            // the path is disposed, so later drawing on this Graphics is unaffected.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Pen borderPen = new Pen(borderColor, 1F);
            g.DrawPath(borderPen, path);
            borderPen.Dispose();

            path.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        internal override void DrawSeparator(Graphics g, Color borderColor, System.Drawing.Rectangle bounds)
        {
            Pen borderPen;

            // Draw tabs separator
            borderPen = new Pen(this.a().a(PanelColors.TabSeparator));
            // The separator sits on the rightmost column, inset 3 pixels from the top and 4 from
            // the bottom, in the TabSeparator color.
            g.DrawLine(borderPen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 4));
            borderPen.Dispose();

            borderPen = new Pen(Color.White);
            // A white line one column further right and one pixel lower pairs with the colored
            // line above.
            g.DrawLine(borderPen, new Point(bounds.Right, bounds.Y + 4), new Point(bounds.Right, bounds.Bottom - 3));
            borderPen.Dispose();
        }

        internal override void DrawAutoHideTabHorizontalBackground(Graphics g,
            UIPanelBase panel,
            UIFormatStyle formatStyle,
            ButtonState state,
            System.Drawing.Rectangle bounds, bool isTopStrip)
        {
            // Zero-sized tabs return before any brush is created.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            LinearGradientBrush brush;

            // Draw background
            if (state != ButtonState.Normal)
            {
                // A gradient angle of 90 degrees runs from the top of the rectangle to its bottom.
                if (isTopStrip)
                {
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        formatStyle.BackColor,
                        formatStyle.BackColorGradient,
                        90f);
                }
                else
                {
                    // The bottom strip swaps the colours, so the gradient mirrors the top strip
                    // toward the panel edge.
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        formatStyle.BackColorGradient,
                        formatStyle.BackColor,
                        90f);
                }
                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;

                // Draw tabs outline
                Color hotBorderColor = this.a().a(PanelColors.HotElementBorder);
                // Hot and pressed tabs are outlined with the HotElementBorder color; Normal tabs
                // use Border below.
                Pen borderPen = new Pen(hotBorderColor);
                DrawingHelper.a(g, borderPen, bounds);
                borderPen.Dispose();
            }
            else
            {
                if (isTopStrip)
                {
                    // Normal tabs ignore formatStyle and use the caption colors. An angle of 90
                    // runs the gradient downward for the top strip, and 270 runs it upward for the
                    // bottom strip, so Caption sits on the edge away from the panel in both.
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        this.a().a(PanelColors.Caption),
                        this.a().a(PanelColors.CaptionGradient),
                        90f);
                }
                else
                {
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        this.a().a(PanelColors.Caption),
                        this.a().a(PanelColors.CaptionGradient),
                        270f);
                }

                Blend blend = null;

                // The blend is keyed on the height, since this gradient runs vertically; the
                // vertical tab variant keys it on the width.
                blend = DrawingHelper.a(bounds.Height);

                // Same two factor sets as CreateBlendedBrush, applied here to a brush whose angle
                // CreateBlendedBrush cannot express.
                if (!bdj.b())
                {
                    blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f, 1f };
                }
                else
                {
                    blend.Factors = new float[] { 0f, 0.5f, 0.5f, 1f, 1f };
                }
                brush.Blend = blend;

                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;

                // Draw tabs outline
                Color borderColor = this.a().a(PanelColors.Border);
                Pen borderPen = new Pen(borderColor);
                DrawingHelper.a(g, borderPen, bounds);
                borderPen.Dispose();
            }
        }

        /// <summary>
        /// Mirror of the horizontal variant for the left and right auto-hide strips. The gradients
        /// run across the width, and Normal tabs also get a separator line on the right.
        /// </summary>
        internal override void DrawAutoHideTabVerticalBackground(Graphics g,
            UIPanelBase panel,
            UIFormatStyle formatStyle,
            ButtonState state,
            System.Drawing.Rectangle bounds, bool isLeftStrip)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            LinearGradientBrush brush;

            // Draw background
            if (state != ButtonState.Normal)
            {
                // Horizontal mode puts BackColor on the left for the left strip. The right strip
                // swaps the two colors.
                if (isLeftStrip)
                {
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        formatStyle.BackColor,
                        formatStyle.BackColorGradient,
                        LinearGradientMode.Horizontal);
                }
                else
                {
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        formatStyle.BackColorGradient,
                        formatStyle.BackColor,
                        LinearGradientMode.Horizontal);
                }
                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;

                // Draw tabs outline
                Color hotBorderColor = this.a().a(PanelColors.HotElementBorder);
                Pen borderPen = new Pen(hotBorderColor);
                DrawingHelper.a(g, borderPen, bounds);
                borderPen.Dispose();
            }
            else
            {
                if (isLeftStrip)
                {
                    // Horizontal mode runs left to right for the left strip, while 180 degrees
                    // runs right to left for the right strip, so Caption sits on the outer edge of
                    // either strip.
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        this.a().a(PanelColors.Caption),
                        this.a().a(PanelColors.CaptionGradient),
                        LinearGradientMode.Horizontal);
                }
                else
                {
                    brush = new LinearGradientBrush(
                        Rectangle.Inflate(bounds, 1, 1),
                        this.a().a(PanelColors.Caption),
                        this.a().a(PanelColors.CaptionGradient),
                        180f);
                }

                Blend blend = null;

                // Keyed on the width because the gradient direction is horizontal here.
                blend = DrawingHelper.a(bounds.Width);

                if (!bdj.b())
                {
                    blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f, 1f };
                }
                else
                {
                    blend.Factors = new float[] { 0f, 0.5f, 0.5f, 1f, 1f };
                }
                brush.Blend = blend;

                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;

                // Draw tabs outline
                Color borderColor = this.a().a(PanelColors.Border);
                Pen borderPen = new Pen(borderColor);
                // The same pen is reused for the separator below, which is why it is disposed only
                // after that line.
                DrawingHelper.a(g, borderPen, bounds);

                // Draw tabs separator
                g.DrawLine(borderPen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));
                borderPen.Dispose();
            }
        }

        /// <summary>
        /// Fills the whole strip with a two-color gradient whose direction depends on the docking
        /// side. Unlike the tab methods, it has no size check of its own; FillVerticalGradient and
        /// FillHorizontalGradient return early on empty bounds.
        /// </summary>
        internal override void DrawAutoHideStripBackground(Graphics g, System.Drawing.Rectangle bounds, AutoHideStripDock stripDock)
        {
            Color color1 = this.a().BackColorAutoHideStrip;
            Color color2 = this.a().BackColorGradientAutoHideStrip;

            // Top and Left put color1 at the start of the gradient. Bottom and the default branch
            // swap the colors so the order flips, and the default branch covers Right and any
            // other value.
            switch (stripDock)
            {
                case AutoHideStripDock.Top:
                    FillVerticalGradient(g, bounds, color1, color2);
                    break;

                case AutoHideStripDock.Bottom:
                    FillVerticalGradient(g, bounds, color2, color1);
                    break;

                case AutoHideStripDock.Left:
                    FillHorizontalGradient(g, bounds, color1, color2);
                    break;

                default:
                    FillHorizontalGradient(g, bounds, color2, color1);
                    break;
            }
        }

        /// <summary>
        /// Only a selected or pressed tab with a non-null panel is drawn as a rounded shape. Every
        /// other case draws only a separator line.
        /// </summary>
        public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            if (panel != null && (state == ButtonState.Selected
                || state == ButtonState.Pressed))
            {
                // Draw tab
                bounds.Inflate(1, 1);
                // Same grow, shrink and restore steps as in DrawMdiTabBackground. For (10,0,80,20)
                // the path gets (9,-1,82,21), and bounds returns to (10,0,80,20) for the brush.
                bounds.Height -= 1;
                GraphicsPath path = CreateBottomTabPath(bounds);
                bounds.Height += 1;
                bounds.Inflate(-1, -1);

                LinearGradientBrush brush = new LinearGradientBrush(
                    Rectangle.Inflate(bounds, 1, 1),
                    formatStyle.BackColor,
                    formatStyle.BackColorGradient,
                    LinearGradientMode.Vertical);

                g.FillPath(brush, path);
                brush.Dispose();

                // The outline color is taken from panel.ac(), which is why this branch needs panel
                // to be non-null.
                Pen borderPen = new Pen(panel.ac());
                SmoothingMode smoothingMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawPath(borderPen, path);
                g.SmoothingMode = smoothingMode;
                borderPen.Dispose();
                path.Dispose();

                // DisposeInternal is called on the caller's formatStyle in this branch only. The
                // separator branch leaves the style untouched.
                formatStyle.DisposeInternal();
            }
            else
            {
                // Draw separator
                bounds.Y += 1;
                // Bounds is moved down one pixel first, so the separator is inset 4 and 3 pixels
                // from the original top, not 3 and 4.
                DrawSeparator(g,Color.Empty, bounds);
            }
        }

        public override void DrawTabStrip(Graphics g,
           System.Drawing.Rectangle bounds,
           UIFormatStyle formatStyle,
           Color borderColor, PanelDockStyle dockStyle)
        {
            // One pen serves whichever border line is drawn below.
            Pen pen = new Pen(borderColor);

            // Only Top gets this order. Every other dock style, not just Bottom, takes the else
            // branch.
            if (dockStyle == PanelDockStyle.Top)
            {
                // For a top-docked strip the gradient runs from BackColorGradient at the top to
                // BackColor at the bottom. A single border row is drawn on its last pixel row,
                // Bottom-1.
                FillVerticalGradient(g, bounds, formatStyle.BackColorGradient, formatStyle.BackColor);
                g.DrawLine(pen, new Point(bounds.X, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
            }
            else
            {
                // The colors are reversed and the border goes on the first row, along Top.
                FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
                g.DrawLine(pen, bounds.Location, new Point(bounds.Right - 1, bounds.Top));
            }
            pen.Dispose();
        }


        public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, System.Drawing.Rectangle captionBounds)
        {
            // The border color is read from the panel through n() and then handed on to the static
            // JNSBY.a together with the caption bounds.
            Color borderColor = panel.n();
            JNSBY.a(g, captionBounds, borderColor);
        }

        /// <summary>
        /// Splits the corner square along one diagonal into two triangles and fills each, through a
        /// clip region, with its own gradient of the two auto-hide strip colors.
        /// </summary>
        internal override void DrawAutoHideStripCorner(Graphics g, System.Drawing.Rectangle bounds, ContentAlignment cornerAlignment)
        {
            Color color1 = bdj.a(PanelColors.AutoHideStrip);
            Color color2 = bdj.a(PanelColors.AutoHideStripGradient);

            Region clip;
            // TopLeft and BottomRight cut from the top-left to the bottom-right corner. Every
            // other alignment cuts from the top-right to the bottom-left corner.
            if (cornerAlignment == ContentAlignment.TopLeft ||
                cornerAlignment == ContentAlignment.BottomRight)
            {
                clip = CreateUpperRightTriangle(bounds);
            }
            else
            {
                clip = CreateUpperLeftTriangle(bounds);
            }

            // Fill triangle
            Region oldClip = g.Clip;
            // The previous clip is saved above and reinstated at the end. Both triangles are
            // filled with the full bounds rectangle, and the clip alone decides which pixels
            // change.
            g.Clip = clip;
            LinearGradientBrush brush = null;
            // Alignments outside the four corners match no case, so brush stays null and nothing
            // is filled. The clip is still set and then restored.
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                switch (cornerAlignment)
                {
                    case ContentAlignment.TopLeft:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color1,
                            color2,
                            LinearGradientMode.Vertical);
                        break;

                    case ContentAlignment.BottomRight:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color2,
                            color1,
                            LinearGradientMode.Horizontal);
                        break;

                    case ContentAlignment.BottomLeft:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color1,
                            color2,
                            LinearGradientMode.Horizontal);
                        break;

                    case ContentAlignment.TopRight:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color1,
                            color2,
                            LinearGradientMode.Vertical);
                        break;
                }
            }
            // Brush is reset to null after each use. The second switch then leaves it null for
            // unmatched alignments, so the first brush is not disposed twice.
            if (brush != null)
            {
                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;
            }

            // The first triangle is disposed once its fill is done. The region for the other half
            // replaces it as the clip below.
            clip.Dispose();

            if (cornerAlignment == ContentAlignment.TopLeft ||
               cornerAlignment == ContentAlignment.BottomRight)
            {
                clip = CreateLowerLeftTriangle(bounds);
            }
            else
            {
                clip = CreateLowerRightTriangle(bounds);
            }
            // Second half: the same colors, but with the gradient direction or color order changed
            // relative to the first triangle. For example, TopLeft goes vertical above the
            // diagonal and horizontal below it.
            g.Clip = clip;
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                switch (cornerAlignment)
                {
                    case ContentAlignment.TopLeft:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color1,
                            color2,
                            LinearGradientMode.Horizontal);
                        break;

                    case ContentAlignment.BottomRight:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color2,
                            color1,
                            LinearGradientMode.Vertical);
                        break;

                    case ContentAlignment.TopRight:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color2,
                            color1,
                            LinearGradientMode.Horizontal);
                        break;

                    case ContentAlignment.BottomLeft:
                        brush = new LinearGradientBrush(
                            Rectangle.Inflate(bounds, 1, 1),
                            color2,
                            color1,
                            LinearGradientMode.Vertical);
                        break;
                }
            }
            if (brush != null)
            {
                g.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;
            }

            // Restores the clip saved before any triangle was applied, then disposes the last
            // triangle region.
            g.Clip = oldClip;
            clip.Dispose();
            clip = null;
        }
        /// <summary>
        /// Triangle with corners top-left, top-right and bottom-right, which is the part above the
        /// top-left to bottom-right diagonal. The caller owns the returned region.
        /// </summary>
        private Region CreateUpperRightTriangle(System.Drawing.Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Top);
            path.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
            path.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
            path.CloseFigure();
            // The Region is built from the path before the path is disposed, so the returned
            // region stands on its own.
            Region region = new Region(path);
            path.Dispose();
            return region;
        }

        /// <summary>
        /// Triangle with corners top-left, bottom-left and bottom-right, the complement of
        /// CreateUpperRightTriangle in the same square.
        /// </summary>
        private Region CreateLowerLeftTriangle(System.Drawing.Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom);
            path.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
            path.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
            path.CloseFigure();
            Region region = new Region(path);
            path.Dispose();
            return region;
        }

        /// <summary>
        /// Triangle with corners top-left, top-right and bottom-left, which lies above the
        /// top-right to bottom-left diagonal.
        /// </summary>
        private Region CreateUpperLeftTriangle(System.Drawing.Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Y);
            path.AddLine(bounds.Right, bounds.Y, bounds.X, bounds.Bottom);
            path.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y);
            path.CloseFigure();
            Region region = new Region(path);
            path.Dispose();
            return region;
        }

        /// <summary>
        /// Triangle with corners top-right, bottom-right and bottom-left, the complement of
        /// CreateUpperLeftTriangle.
        /// </summary>
        private Region CreateLowerRightTriangle(System.Drawing.Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLine(bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
            path.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Bottom);
            path.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Y);
            path.CloseFigure();
            Region region = new Region(path);
            path.Dispose();
            return region;
        }

        public override void DrawPanelButton(Graphics g,
            PanelCaptionStyle titleStyle,
            UIPanelBase panel,
            PanelButtonType buttonType,
            System.Drawing.Rectangle buttonBounds,
            ButtonState state,
            Font font,
            UIFormatStyle captionFormatStyle,
            Image buttonImage)
        {
            // Only Pressed counts as selected and only Hot counts as hot. Every other state,
            // including Selected, draws without a background.
            bool selected = (state == ButtonState.Pressed);
            bool isHot = (state == ButtonState.Hot);
            Color foreColor;

            if (isHot || selected)
            {
                Color backColor = captionFormatStyle.BackColor;
                Color backColor2 = captionFormatStyle.BackColorGradient;
                // With no gradient color set, both ends of the gradient are BackColor, so the hot
                // or pressed fill is flat.
                if (backColor2.IsEmpty)
                {
                    backColor2 = backColor;
                }
                FillVerticalGradient(g, buttonBounds, backColor, backColor2);

                // Draw border
                Pen borderPen = new Pen(bdj.a(PanelColors.HotElementBorder));
                DrawingHelper.a(g, borderPen, buttonBounds);
                borderPen.Dispose();

                foreColor = captionFormatStyle.ForeColor;
            }
            else
            {
                // A panel that contains focus and passes d() keeps the style's ForeColor.
                // Otherwise the text color comes from bdj according to the caption style, and
                // unlisted styles use CaptionText.
                if (panel != null && panel.ContainsFocus && panel.d())
                {
                    foreColor = captionFormatStyle.ForeColor;
                }
                else
                {
                    switch (titleStyle)
                    {
                        case PanelCaptionStyle.Dark:
                            foreColor = bdj.a(PanelColors.DarkCaptionText);
                            break;

                        case PanelCaptionStyle.Light:
                            foreColor = bdj.a(PanelColors.LightCaptionText);
                            break;

                        default:
                            foreColor = bdj.a(PanelColors.CaptionText);
                            break;
                    }
                }
            }

            if (buttonType == PanelButtonType.CaptionButton)
            {
                if (buttonImage != null)
                {
                    System.Drawing.Rectangle imageBounds = buttonBounds;

                    // The image is aligned to the right edge of the button. For bounds
                    // (0,0,100,18) and a 16-pixel image, the image box is (84,0,16,18).
                    imageBounds.X = imageBounds.Right - buttonImage.Width;
                    imageBounds.Width = buttonImage.Width;

                    DrawingHelper.a(g, buttonImage, imageBounds, foreColor);

                    // The text area loses the image width plus two pixels. Continuing the example,
                    // the width drops to 82, and the X shift below moves the text area to
                    // (2,0,82,18), whose right edge stops exactly at the image.
                    buttonBounds.Width -= buttonImage.Width + 2;
                }
                // The text is indented by two pixels whether or not there is an image.
                buttonBounds.X += 2;

                UIFormatStyle newFormatStyle = null;

                // A second style is obtained only when InfoText has characters; otherwise null is
                // passed and only captionFormatStyle applies.
                if (panel != null && panel.InfoText.Length > 0)
                {
                    // The caption has a sub title
                    newFormatStyle = panel.a(panel.ContainsFocus, panel.D());
                }

                DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, newFormatStyle);
            }
            else if (buttonType == PanelButtonType.ScrollLeft)
            {
                Pen blackPen = new Pen(captionFormatStyle.ForeColor);
                // Both scroll buttons shrink the height by one pixel and pass the same arguments
                // to DrawingHelper.a, except the direction value: -1 here and 1 for ScrollRight.
                buttonBounds.Height -= 1;
                DrawingHelper.a(g, buttonBounds.Height, buttonBounds, -1, blackPen);
                blackPen.Dispose();
            }
            else if (buttonType == PanelButtonType.ScrollRight)
            {
                Pen blackPen = new Pen(captionFormatStyle.ForeColor);
                buttonBounds.Height -= 1;
                DrawingHelper.a(g, buttonBounds.Height, buttonBounds, 1, blackPen);
                blackPen.Dispose();
            }
            else
            {
                // Any other button type draws only its image, over the full button bounds and
                // tinted with the chosen foreColor, and draws nothing when the image is null.
                if (buttonImage != null)
                {
                    DrawingHelper.a(g, buttonImage, buttonBounds, foreColor);
                }
            }
        }


        public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            // The panel argument is not consulted. The colors come from the style that this.a().a
            // returns for PanelCaptionStyle.Dark and false.
            UIFormatStyle formatStyle = this.a().a(PanelCaptionStyle.Dark, false);
            FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
        }

        public override void DrawGrabItem(Graphics g, System.Drawing.Rectangle bounds)
        {
            Brush brush1 = null;
            Brush brush2 = null;
            Brush brush3 = null;

            // Three solid brushes are layered to form each dot of the grip.
            brush1 = new SolidBrush(Color.FromArgb(40, 50, 71));
            brush2 = new SolidBrush(Color.FromArgb(249, 249, 251));
            brush3 = new SolidBrush(Color.FromArgb(97, 116, 142));

            System.Drawing.Rectangle rect = bounds;
            // Only Left and Height of rect are used below, so this shift places a 4-pixel column
            // in the horizontal middle of bounds. The Inflate then trims 5 pixels from the top and
            // bottom.
            rect.X += (rect.Width - 4) / 2;
            rect.Inflate(0, -5);

            // One dot is drawn every 4 pixels while more than 4 pixels remain. Bounds (0,0,10,30)
            // leave a height of 20, giving dots with tops at 7, 11, 15 and 19.
            while (rect.Height > 4)
            {
                // Each dot is a 2x2 square, then another 2x2 square shifted one pixel right and
                // down, then a single pixel at the shifted corner. This gives a 3x3 footprint in
                // which the later brushes cover the earlier ones.
                System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(rect.Left + 1, rect.Top + 2, 2, 2);
                g.FillRectangle(brush1, rect2);
                rect2.Offset(1, 1);
                g.FillRectangle(brush2, rect2);
                rect2.Size = new Size(1, 1);
                g.FillRectangle(brush3, rect2);

                rect.Y += 4;
                rect.Height -= 4;
            }

            brush1.Dispose();
            brush1 = null;
            brush2.Dispose();
            brush2 = null;
            brush3.Dispose();
            brush3 = null;
        }

        public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel,
            System.Drawing.Rectangle bounds, ButtonState state)
        {
            // The border color comes from this.a().DefaultPanelSettings.BorderPanelColor; panel
            // and state do not affect the result.
            Color borderColor = this.a().DefaultPanelSettings.BorderPanelColor;
            Pen pen = new Pen(borderColor);
            DrawingHelper.a(g, pen, bounds);
            pen.Dispose();
        }

        public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel,
            System.Drawing.Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            // Every state gets the same top-to-bottom gradient from BackColor to
            // BackColorGradient; panel and state are not read.
            FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
        }

        #endregion
    }
}
