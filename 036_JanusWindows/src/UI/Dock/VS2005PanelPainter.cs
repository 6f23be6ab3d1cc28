/*
 * Paints docking panel chrome by overriding the drawing hooks of JNSB, using gradient fills and
 * rounded tab outlines. Tab backgrounds share one pattern. The bounds are widened by a pixel, an
 * open outline is built by CreateTabPath or CreateMdiTabPath, and the bounds are narrowed again.
 * The outline is then filled with a vertical gradient or a solid brush from the format style and
 * stroked with a pen. Strip, splitter and tab strip backgrounds go through FillContainerGradient,
 * which shifts a horizontal gradient left by an offset computed from the sender. Every brush, pen
 * and path is created per call and disposed before returning.
 */
using System;
using System.Drawing;
using Janus.Windows.UI.Dock.Internal;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI.Dock
{
    internal class VS2005PanelPainter : PanelPainterBase
    {
        /// <summary>
        /// Lets derived classes pass createColorScheme themselves; unlike the internal constructor,
        /// it does not build the VS2005 palette.
        /// </summary>
        protected VS2005PanelPainter(UIPanelManager manager, bool createColorScheme) : base(manager, createColorScheme)
		{
		}

        internal VS2005PanelPainter(UIPanelManager manager) : base(manager, false)
		{
            // The palette is built for the VS2005 style; DrawFloatingBorder reads its border
            // color from it.
            PanelStyles = new JNSB(PanelVisualStyle.VS2005, false, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);
		}

        /// <summary>
        /// Returns the larger of the font height plus 5 and the height from a().a(newItems) plus 2.
        /// For example, a 13-pixel font gives 18 and a 16-pixel height gives 18, so the caption is
        /// 18.
        /// </summary>
        public override int GetCaptionSize(UIPanelBase panel, Font font, UIFormatStyle captionStyle)
        {
            int size = -1;
            size = font.Height;
            size += 5;

            PanelIcon newItems = panel.GetSmallIcon();
            int imageSize = GetPanelManager().GetImageSpace(newItems).Height;
            imageSize += 2;

            if (imageSize > size)
            {
                size = imageSize;
            }

            return size;
        }

		/// <summary>
		/// Zero-width or zero-height captions are skipped. Otherwise the first matching case wins:
		/// a gradient mode set in the format style, then a focused panel drawn as a vertical
		/// gradient, then JNSB.a.
		/// </summary>
		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
		{
			if (captionBounds.Width > 0 && captionBounds.Height > 0)
			{

                if (captionFormatStyle.BackgroundGradientMode != BackgroundGradientMode.Empty)
                {
                    JNSCB.a(g, captionFormatStyle, captionBounds, captionBounds);
                }
                else if (panel.ContainsFocus)
                {
                    FillVerticalGradient(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
                }
                else
                {
                    DrawContainerCaptionBackground(g, captionBounds, captionFormatStyle);
                }
			}
		}

        /// <summary>
        /// The splitter colors go through FillContainerGradient, which draws nothing if a() or its
        /// ContainerControl is null.
        /// </summary>
        public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
        {
            FillContainerGradient(g, sender, rect, GetPanelManager().BackColorSplitter, GetPanelManager().BackColorGradientSplitter);
        }

		internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
		{
			FillContainerGradient(g, sender, bounds, GetPanelManager().BackColorAutoHideStrip, GetPanelManager().BackColorGradientAutoHideStrip);
		}

		/// <summary>
		/// Uses the same colors and container gradient as DrawAutoHideStripBackground;
		/// cornerAlignment does not change the drawing.
		/// </summary>
		internal override void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
		{
			FillContainerGradient(g, sender, bounds, GetPanelManager().BackColorAutoHideStrip, GetPanelManager().BackColorGradientAutoHideStrip);
		}

        /// <summary>
        /// A left strip gets a Left outline, which is open on its left edge; a right strip gets a
        /// Right outline, which is open on its right edge.
        /// </summary>
        internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                // Widening by one pixel on each side puts the outline's vertical edges just
                // outside the tab; the next inflate restores bounds before the brush rectangle is
                // taken from them.
                bounds.Inflate(1, 0);
                GraphicsPath gp;
                if (isLeftStrip)
                {
                    gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Left);
                }
                else
                {
                    gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Right);
                }
                bounds.Inflate(-1, 0);
                Brush brush;
				if (!(formatStyle).BackColorGradient.IsEmpty)
                {
                    // The brush rectangle is one pixel larger than bounds on every side so that
                    // the whole outline lies inside the gradient.
                    brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
                }
				else
                {
                    brush = new SolidBrush(formatStyle.BackColor);
                }
                g.FillPath(brush, gp);
                brush.Dispose();

                // The outline color comes from panel.GetBorderPanelColor(), so panel must not be null here.
                Pen penTab = new Pen(panel.GetBorderPanelColor());
                g.DrawPath(penTab, gp);
                penTab.Dispose();
                gp.Dispose();
            }
        }

        /// <summary>
        /// A top strip uses the Bottom outline and a bottom strip the Top outline, so the open side
        /// of the tab faces the strip's outer edge. Bounds are widened vertically, then restored.
        /// </summary>
        internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                bounds.Inflate(0, 1);
                GraphicsPath gp;
                if (isTopStrip)
                {
                    gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Bottom);
                }
                else
                {
                    gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Top);
                }
                bounds.Inflate(0, -1);

                Brush brush;
				if (!(formatStyle).BackColorGradient.IsEmpty)
                {
                    brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
                }
				else
                {
                    brush = new SolidBrush(formatStyle.BackColor);
                }
                g.FillPath(brush, gp);
                brush.Dispose();

                Pen penTab = new Pen(panel.GetBorderPanelColor());
                g.DrawPath(penTab, gp);
                penTab.Dispose();
                gp.Dispose();
            }
        }

        /// <summary>
        /// Only a selected or pressed tab with a non-null panel gets the filled and stroked
        /// outline. Every other tab, including any tab with a null panel, gets a shifted flat fill
        /// plus a separator.
        /// </summary>
        public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment,
            UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            if (bounds.Width > 0 && bounds.Height > 0)
            {

                // When a tab is selected change the background color of the tab
                if (panel != null && (state == ButtonState.Selected || state == ButtonState.Pressed))
                {
                    // Widening by one pixel lets the outline's left and right edges sit just
                    // outside the tab's bounds; the next branch restores the width.
                    bounds.Inflate(1, 0);
                    GraphicsPath gp;
                    if (alignment == TabAlignment.Top)
                    {
                        gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Top);
                    }
                    else
                    {
                        gp = CreateTabPath(bounds, Janus.Windows.UI.Tab.TabStripAlignment.Bottom);
                    }
                    bounds.Inflate(-1, 0);
                    Brush brush;
                    if (!(formatStyle).BackColorGradient.IsEmpty)
                    {
                        brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
                    }
                    else
                    {
                        brush = new SolidBrush(formatStyle.BackColor);
                    }
                    g.FillPath(brush, gp);
                    brush.Dispose();

                    Pen penTab = new Pen(panel.GetBorderPanelColor());
                    g.DrawPath(penTab, gp);
                    penTab.Dispose();
                    gp.Dispose();

                    // Called only after a selected or pressed tab has been painted.
                    formatStyle.DisposeInternal();
                }
                else
                {
                    // Unselected tabs move one pixel: down for bottom-aligned tabs and up for
                    // top-aligned ones.
                    if (alignment != TabAlignment.Top)
                    {
                        bounds.Y += 1;
                    }
                    else
                    {
                        bounds.Y -= 1;
                    }
                    
                    JNSCB.a(g, formatStyle, bounds, bounds);

                    DrawSeparator(g, GetPanelStyles().a(PanelColors.TabSeparator), bounds);
                }
            }
        }

		public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
            FillVerticalGradient(g, bounds, GetPanelManager().BackColorResizeBar, GetPanelManager().BackColorGradientResizeBar);
		}

		public override void DrawFloatingBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
		{
            DrawBackground(g, null, borderRect);
            Pen penBorder = new Pen(this.PanelStyles.a(PanelColors.FloatingWindowBorder));
            JNSCB.a(g, penBorder, borderRect);
            borderRect.Inflate(-1, -1);
            JNSCB.a(g, penBorder, borderRect);
            penBorder.Dispose();
		}

		/// <summary>
		/// The border color comes from PanelColors.Border. Each back color is changed by JNSCB.a
		/// against white only when the matching b() or c() value is non-zero.
		/// </summary>
		public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isSelected)
		{
            if (bounds.Width > 0 && bounds.Height > 0)
            {
				Color borderColor = GetPanelStyles().a(PanelColors.Border);
				
                Color backColor = formatStyle.BackColor;
				if (formatStyle.GetBlend() != 0)
				{
					backColor = JNSCB.a(backColor, Color.White, formatStyle.Blend);
				}

                Color backColorGradient = formatStyle.BackColorGradient;
				if (formatStyle.GetBlendGradient() != 0)
				{
					backColorGradient = JNSCB.a(backColorGradient, Color.White, formatStyle.GetBlendGradient());
				}
				// For a selected tab, the one-pixel height increase stays in bounds after the path
				// is built, so its fill reaches one row lower than an unselected tab's. For
				// example, bounds (10,5,80,20) unselected give a path rectangle of (9,4,82,21);
				// the bounds are then restored to (10,5,80,20).
				if (isSelected) bounds.Height += 1;
                bounds.Inflate(1, 1);
                bounds.Height -= 1;
				GraphicsPath gp = CreateMdiTabPath(bounds);
                bounds.Height += 1;
                bounds.Inflate(-1, -1);

                Brush brush;
				if (!backColorGradient.IsEmpty)
                {
                    brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), backColor, backColorGradient, LinearGradientMode.Vertical);
                }
				else
                {
					brush = new SolidBrush(backColor);
                }
                g.FillPath(brush, gp);
                brush.Dispose();

                // Anti-aliasing is turned on only for the slanted outline, and the caller's
                // smoothing mode is restored afterwards.
                SmoothingMode oldSmoothingMode = g.SmoothingMode;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                Pen tabPen = new Pen(borderColor, 1);
                g.DrawPath(tabPen, gp);
                tabPen.Dispose();
                gp.Dispose();
                g.SmoothingMode = oldSmoothingMode;
            }
		}

        public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
        {
            Color color = GetPanelManager().DefaultPanelSettings.BorderPanelColor;
            Pen penBorder = new Pen(color);
            JNSCB.a(g, penBorder, bounds);
            penBorder.Dispose();
        }

        /// <summary>
        /// The state is not used; the fill depends only on whether BackColorGradient is empty.
        /// </summary>
        public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            if (!formatStyle.BackColorGradient.IsEmpty)
            {
                FillVerticalGradient(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
            }
            else
            {
                Brush brush = new SolidBrush(formatStyle.BackColor);
                g.FillRectangle(brush, bounds);
                brush.Dispose();
            }
        }

        /// <summary>
        /// Builds an open outline: a slanted left edge, a flat top ending three pixels before the
        /// right edge, a quarter-circle corner of radius widthExtra, and a straight right edge down
        /// to the bottom. The bottom is left open, and FillPath closes it when filling.
        /// </summary>
        internal GraphicsPath CreateMdiTabPath(Rectangle rectangle)
        {
            int widthExtra = 3; //Sizes of the width of the extra side.

            GraphicsPath gp = new GraphicsPath();
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value.
            // A height of 20 gives 5, and a height of 18 gives 4.5, which becomes 4.
            float angleSize = rectangle.Height / 4.0f; //Get angle size
            int angleSizeInt = Convert.ToInt32(angleSize);

            // The slant starts two pixels left of X at the bottom and rises to about X plus Height
            // at the top. The tab's sloped side is therefore roughly as wide as the tab is tall.
            gp.AddLine(rectangle.X - 2, rectangle.Bottom, rectangle.X + 2, rectangle.Bottom - 2);
            gp.AddLine(rectangle.X + 2, rectangle.Bottom - 2, rectangle.X + rectangle.Height - 3, rectangle.Top + 3);
            gp.AddLine(rectangle.X + rectangle.Height - 3, rectangle.Top + 3, rectangle.X + rectangle.Height + 2, rectangle.Top);
            gp.AddLine(rectangle.X + rectangle.Height + angleSizeInt, rectangle.Top, rectangle.Right - widthExtra, rectangle.Top);

            // The arc's box is the top-right 6x6 square, and a sweep from 270 to 360 degrees
            // rounds that corner.
            gp.AddArc(rectangle.Right - widthExtra * 2, rectangle.Y, widthExtra * 2, widthExtra * 2, 270, 90);

            gp.AddLine(rectangle.Right, rectangle.Y + widthExtra, rectangle.Right, rectangle.Bottom);
            return gp;
        }

        /// <summary>
        /// Each case draws three sides with two-pixel chamfered corners and leaves open the side
        /// named by the opposite alignment. The right and bottom coordinates use Right-1 and
        /// Bottom-1 so the pen stays on the last pixel inside the rectangle. For example, Top on
        /// (0,0,20,10) gives (0,9), (0,2), (2,0), (17,0), (19,2), (19,9). An alignment without a
        /// case returns an empty path.
        /// </summary>
        internal GraphicsPath CreateTabPath(Rectangle rectangle, Janus.Windows.UI.Tab.TabStripAlignment alignment)
        {
            GraphicsPath gp = new GraphicsPath();

			switch (alignment)
            {
                case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:

                    gp.AddLine(rectangle.X, rectangle.Y, rectangle.X, rectangle.Bottom - 3);
                    gp.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X + 2, rectangle.Bottom - 1);
                    gp.AddLine(rectangle.X + 2, rectangle.Bottom - 1, rectangle.Right - 3, rectangle.Bottom - 1);
                    gp.AddLine(rectangle.Right - 3, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 3);
                    gp.AddLine(rectangle.Right - 1, rectangle.Bottom - 3, rectangle.Right - 1, rectangle.Y);

                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Top:

                    gp.AddLine(rectangle.X, rectangle.Bottom - 1, rectangle.X, rectangle.Y + 2);
                    gp.AddLine(rectangle.X, rectangle.Y + 2, rectangle.X + 2, rectangle.Y);
                    gp.AddLine(rectangle.X + 2, rectangle.Y, rectangle.Right - 3, rectangle.Y);
                    gp.AddLine(rectangle.Right - 3, rectangle.Y, rectangle.Right - 1, rectangle.Y + 2);
                    gp.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 1);


                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Right:

                    gp.AddLine(rectangle.Right - 1, rectangle.Y, rectangle.X + 2, rectangle.Y);
                    gp.AddLine(rectangle.X + 2, rectangle.Y, rectangle.X, rectangle.Y + 2);
                    gp.AddLine(rectangle.X, rectangle.Y + 2, rectangle.X, rectangle.Bottom - 3);
                    gp.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X + 2, rectangle.Bottom - 1);
                    gp.AddLine(rectangle.X + 2, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);


                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Left:

                    gp.AddLine(rectangle.X, rectangle.Y, rectangle.Right - 3, rectangle.Y);
                    gp.AddLine(rectangle.Right - 3, rectangle.Y, rectangle.Right - 1, rectangle.Y + 2);
                    gp.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 3);
                    gp.AddLine(rectangle.Right - 1, rectangle.Bottom - 3, rectangle.Right - 3, rectangle.Bottom - 1);
                    gp.AddLine(rectangle.Right - 3, rectangle.Bottom - 1, rectangle.X, rectangle.Bottom - 1);


                    break;

            }

            return gp;
        }
		
		/// <summary>
		/// Returns early on empty rectangles, because LinearGradientBrush throws on a zero-sized
		/// rectangle. An empty backColorGradient gives a solid fill.
		/// </summary>
		internal void FillVerticalGradient(Graphics g, Rectangle rectangle, Color backColor, Color backColorGradient)
		{
            if (rectangle.Width <= 0 || rectangle.Height <= 0) return;
            Brush brush;
			if (!backColorGradient.IsEmpty)
			{
				// The gradient rectangle is one pixel larger on every side than the fill
				// rectangle, so the gradient's own edge rows fall outside the painted area.
				brush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1),
					backColor, backColorGradient,
					LinearGradientMode.Vertical);
			}
			else
			{
				brush = new SolidBrush(backColor);
			}
			g.FillRectangle(brush, rectangle);
            brush.Dispose();
            brush = null;
		}

		internal void FillContainerGradient(Graphics g, Control sender, Rectangle rectangle, Color backColor, Color backColorGradient)
		{
            // Nothing is drawn for an empty rectangle, or when a() or its ContainerControl is
            // null.
            if (rectangle.Width <= 0 || rectangle.Height <= 0 || GetPanelManager() == null || GetPanelManager().ContainerControl == null) return;
            Brush brush;
			if (!backColorGradient.IsEmpty)
			{
                // The gradient spans at least 700 pixels even in narrow containers.
                int questWidth = GetPanelManager().ContainerControl.Width;
                if (questWidth < 700) questWidth = 700;
                Point location = Point.Empty;
                // With no sender the offset is zero, so the gradient starts at x=0 of the
                // rectangle's coordinate space.
                if (sender != null) location = GetPanelManager().a(sender, rectangle.Location);
                Rectangle rectTemp = new Rectangle(-location.X, 0, questWidth, rectangle.Height);
				brush = new LinearGradientBrush(rectTemp,
					backColor, backColorGradient, LinearGradientMode.Horizontal);

                // Set the color blending.
                Blend blend = new Blend(3);
                // The blend reaches the full gradient color at 700 pixels and stays flat after
                // that. For a container 1400 pixels wide the positions are 0, 0.5 and 1. For any
                // width below 700 the middle position is 1, so the gradient runs over the whole
                // span.
                blend.Positions = new float[] { 0, 700f / questWidth, 1f };
                blend.Factors = new float[] { 0, 1, 1 };
                ((LinearGradientBrush)brush).Blend = blend;

			}
			else
			{
				brush = new SolidBrush(backColor);
			}
			g.FillRectangle(brush, rectangle);
            brush.Dispose();
            brush = null;
		}

		/// <summary>
		/// The fill uses the container gradient when BackColorGradient is set and JNSCB.a
		/// otherwise. A one-pixel border line is then drawn along the bottom edge for Top docking
		/// and along the top edge for every other dock style.
		/// </summary>
		public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
		{
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				FillContainerGradient(g, sender, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
			}
			else
			{
				JNSCB.a(g, formatStyle, bounds, bounds);
			}
			Pen penTabStrip = new Pen(borderColor);
			if (dockStyle == PanelDockStyle.Top)
			{
				g.DrawLine(penTabStrip,
					new Point(bounds.X, bounds.Bottom - 1),
					new Point(bounds.Right - 1, bounds.Bottom - 1));
			}
			else
			{
				g.DrawLine(penTabStrip,
					bounds.Location,
					new Point(bounds.Right - 1, bounds.Top));
			}
			penTabStrip.Dispose();
		}
    }
}
