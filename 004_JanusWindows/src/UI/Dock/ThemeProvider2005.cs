/*
 * Draws docking-panel chrome (captions, tabs, auto-hide strips, borders, resize bars and MDI tabs)
 * as gradient or solid fills with small-cornered tab outlines. Colors come from PanelColorScheme,
 * from the _renderer created by the public constructor, or from the UIFormatStyle passed in. Two
 * DrawGradientBackground helpers do most of the fills: one paints a vertical gradient inside each
 * rectangle, and the other paints a horizontal gradient anchored to the container control so
 * separately painted areas line up. Two GetTabGraphicsPath overloads build the open tab outlines
 * that the tab methods fill and then stroke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
	internal class ThemeProvider2005 : BaseThemeProvider
	{
		/// <summary>
		/// The body leaves _renderer unassigned so a subclass can create its own renderer;
		/// createColorScheme is only forwarded to the base.
		/// </summary>
		protected ThemeProvider2005(UIPanelManager manager, bool createColorScheme) : base(manager, createColorScheme)
		{
		}

		/// <summary>
		/// Public construction always passes false for the color-scheme flag and builds a VS2005
		/// renderer from the manager's Office color settings.
		/// </summary>
		internal ThemeProvider2005(UIPanelManager manager) : base(manager, false)
		{
			_renderer = new PanelOfficeRenderer(PanelVisualStyle.VS2005, false, PanelManager, manager.OfficeColorScheme, manager.OfficeCustomColor);
		}

		/// <summary>
		/// Caption height is the larger of the font height plus 5 and the caption style's height
		/// plus 2. Example: a 13 px font gives 18 and a style height of 20 gives 22, so 22 is
		/// returned. The style is read from panel.CaptionFormatStyle, not from the captionStyle
		/// argument.
		/// </summary>
		public override int GetCaptionSize(UIPanelBase panel, Font font, UIFormatStyle captionStyle)
		{
			int size = -1;

			size = font.Height;
			size += 5;

			CaptionFormatStyleInfo formatStyle = panel.CaptionFormatStyle;
			int buttonSize = GetFormatStyleSize(formatStyle).Height;
			buttonSize += 2;
			if (buttonSize > size)
			{
				size = buttonSize;
			}
			
			return size;
		}

		/// <summary>
		/// A caption style with any gradient mode other than None is drawn by DrawingHelper.
		/// Otherwise a panel containing focus gets a vertical gradient of the style's two colors,
		/// and any other panel gets the BaseThemeProvider default.
		/// </summary>
		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel,
		                                                Rectangle captionBounds, UIFormatStyle captionFormatStyle)
		{
            if (captionBounds.Width<=0 || captionBounds.Height<=0)
            {
                return;
            }

			if (captionFormatStyle.BackgroundGradientMode != UIFormatStyle.UIGradientMode.None)
			{
				DrawingHelper.DrawCaptionBackground(g, captionFormatStyle, captionBounds, captionBounds);
			}
			else if (panel.ContainsFocus)
			{
				DrawGradientBackground(g, captionBounds, captionFormatStyle.BackColor, captionFormatStyle.BackColorGradient);
			}
			else
			{
				BaseThemeProvider.DrawPanelCaptionBackground(g, captionBounds, captionFormatStyle);
			}
		}
		
		/// <summary>
		/// Uses the container-aligned horizontal gradient, so splitter areas in different controls
		/// line up.
		/// </summary>
		public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
		{
            DrawGradientBackground(g, sender, rect, PanelColorScheme.BackColorSplitter, PanelColorScheme.BackColorGradientSplitter); 
		}

		/// <summary>
		/// The strip and its corner share one color pair, so the corner square matches the strips
		/// it joins.
		/// </summary>
		internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
		{
			DrawGradientBackground(g, sender, bounds, PanelColorScheme.BackColorAutoHideStrip, PanelColorScheme.BackColorGradientAutoHideStrip);
		}

		internal override void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
		{
			DrawGradientBackground(g, sender, bounds, PanelColorScheme.BackColorAutoHideStrip, PanelColorScheme.BackColorGradientAutoHideStrip);
		}

		#region Autohide button
		
		/// <summary>
		/// Draws a side-strip auto-hide tab as a filled, outlined tab shape: Left-shaped on the
		/// left strip and Right-shaped otherwise. The state argument does not change the drawing.
		/// </summary>
		internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle,
		                                                         ButtonState state, Rectangle bounds, bool isLeftStrip)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			// The path is built one pixel wider on each side, and then the rectangle is restored
			// for the brush; the caller's bounds is a copy and stays unchanged.
			bounds.Inflate(1, 0);
			GraphicsPath path;
			if (isLeftStrip)
			{
				path = GetTabGraphicsPath(bounds, TabStripAlignment.Left);
			}
			else
			{
				path = GetTabGraphicsPath(bounds, TabStripAlignment.Right);
			}
			bounds.Inflate(-1, 0);

			Brush brush;
			// An empty gradient color selects a solid fill. Otherwise the fill is a vertical
			// gradient whose brush extends one pixel past bounds on every side.
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				brush =
					new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor,
					                        formatStyle.BackColorGradient, LinearGradientMode.Vertical);
			}
			else
			{
				brush = new SolidBrush(formatStyle.BackColor);
			}
			g.FillPath(brush, path);
			brush.Dispose();

			// The outline uses panel.BorderColor, and the brush, pen and path are all disposed
			// after drawing.
			Pen pen = new Pen(panel.BorderColor);
			g.DrawPath(pen, path);
			pen.Dispose();
			path.Dispose();
		}

		/// <summary>
		/// Top-strip tabs use the Bottom-shaped path, which is open along its top edge with cut
		/// lower corners; bottom-strip tabs use the Top shape. Here the path is grown one pixel
		/// vertically instead of horizontally.
		/// </summary>
		internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel,
		                                                           UIFormatStyle formatStyle, ButtonState state,
		                                                           Rectangle bounds, bool isTopStrip)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			bounds.Inflate(0, 1);
			GraphicsPath path;
			if (isTopStrip)
			{
				path = GetTabGraphicsPath(bounds, TabStripAlignment.Bottom);
			}
			else
			{
				path = GetTabGraphicsPath(bounds, TabStripAlignment.Top);
			}
			bounds.Inflate(0, -1);

			Brush brush;
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				brush =
					new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor,
					                        formatStyle.BackColorGradient, LinearGradientMode.Vertical);
			}
			else
			{
				brush = new SolidBrush(formatStyle.BackColor);
			}
			g.FillPath(brush, path);
			brush.Dispose();

			Pen pen = new Pen(panel.BorderColor);
			g.DrawPath(pen, path);
			pen.Dispose();
			path.Dispose();
		}

		#endregion
		/// <summary>
		/// A tab that has a panel and whose state is exactly Selected or Pressed gets a filled,
		/// outlined tab shape in formatStyle's colors and panel.BorderColor. Any other tab gets its
		/// caption background and a separator, both shifted one pixel.
		/// </summary>
		public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment,
		                                                 UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
		{
            if (bounds.Width<=0 || bounds.Height<=0)
            {
                return;
            }

			if (panel != null)
			{
				if (state == ButtonState.Selected || state == ButtonState.Pressed)
				{
					bounds.Inflate(1, 0);
					GraphicsPath path;
					if (alignment == TabAlignment.Top)
					{
						path = GetTabGraphicsPath(bounds, TabStripAlignment.Top);
					}
					else
					{
						path = GetTabGraphicsPath(bounds, TabStripAlignment.Bottom);
					}
					bounds.Inflate(-1, 0);

					Brush brush;
					if (!formatStyle.BackColorGradient.IsEmpty)
					{
						brush =
							new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor,
							                        formatStyle.BackColorGradient, LinearGradientMode.Vertical);
					}
					else
					{
						brush = new SolidBrush(formatStyle.BackColor);
					}
					g.FillPath(brush, path);
					brush.Dispose();

					Pen pen = new Pen(panel.BorderColor);
					g.DrawPath(pen, path);
					pen.Dispose();
					path.Dispose();

					// Returning after the selected shape means the separator and caption
					// background below are skipped.
					formatStyle.InvalidateCachedValues();
					return;
				}
			}
			// The one-pixel shift (down for bottom tabs, up for top tabs) applies to both the
			// background and the separator that follow.
			if (alignment != TabAlignment.Top)
			{
				bounds.Y += 1;
			}
			else
			{
				bounds.Y -= 1;
			}
			DrawingHelper.DrawCaptionBackground(g, formatStyle, bounds, bounds);
			DrawSeparator(g, PanelColorScheme.GetColors(PanelColors.TabSeparator), bounds);
		}

		public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			DrawGradientBackground(g, bounds, PanelColorScheme.BackColorResizeBar, PanelColorScheme.BackColorGradientResizeBar);
		}

		/// <summary>
		/// Fills with the splitter background, passing no sender so the gradient starts at x = 0 of
		/// the surface. It then draws two nested one-pixel rectangles in the renderer's
		/// FloatingWindowBorder color to make a 2 px frame.
		/// </summary>
		public override void DrawFloatingBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
		{
			DrawBackground(g, null, borderRect);
			
			Pen borderLightPen = new Pen(_renderer.GetColor(PanelColors.FloatingWindowBorder));
			DrawingHelper.DrawRectangle(g, borderLightPen, borderRect);
			borderRect.Inflate(-1, -1);
			DrawingHelper.DrawRectangle(g, borderLightPen, borderRect);
			borderLightPen.Dispose();
		}
		
		/// <summary>
		/// A non-zero Blend or BlendGradient mixes the matching color toward white before use. The
		/// outline comes from the sloped single-rectangle GetTabGraphicsPath.
		/// </summary>
		public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state,
		                                          Rectangle bounds, bool isSelected)
		{
            if (bounds.Width<=0 || bounds.Height<=0)
            {
                return;
            }

			Color borderColor = this.PanelColorScheme.GetColors(PanelColors.Border);
			Color backColor = formatStyle.BackColor;
			if (formatStyle.Blend != 0)
			{
				backColor = DrawingHelper.MixColors(backColor, Color.White, formatStyle.Blend);
			}
			Color backColorGradient = formatStyle.BackColorGradient;
			if (formatStyle.BlendGradient != 0)
			{
				backColorGradient = DrawingHelper.MixColors(backColorGradient, Color.White, formatStyle.BlendGradient);
			}

			// A selected tab is one pixel taller. The path rectangle is bounds grown by one on
			// each side, minus one pixel of height. For (0,0,100,20) that gives (-1,-1,102,22)
			// when selected and (-1,-1,102,21) when not.
			if (isSelected)
			{
				bounds.Height += 1;
			}
			bounds.Inflate(1, 1);
			bounds.Height -= 1;
			GraphicsPath path = GetTabGraphicsPath(bounds);
			bounds.Height += 1;
			bounds.Inflate(-1, -1);
			
			Brush brush;
			if (!backColorGradient.IsEmpty)
			{
				brush =
					new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), backColor,
					                        backColorGradient, LinearGradientMode.Vertical);
			}
			else
			{
				brush = new SolidBrush(backColor);
			}
			g.FillPath(brush, path);
			brush.Dispose();

			// Anti-aliasing is switched on only for the outline stroke, and the previous mode is
			// restored, so the fill and later drawing keep the caller's setting.
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = new Pen(borderColor, 1.0f);
			g.DrawPath(pen, path);
			pen.Dispose();
			path.Dispose();
			g.SmoothingMode = oldSmoothingMode;
		}
		
		/// <summary>
		/// The border color is PanelManager.DefaultPanelSettings.BorderPanelColor for every state.
		/// </summary>
		public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
		{
			Color borderColor = PanelManager.DefaultPanelSettings.BorderPanelColor;
			Pen borderPen = new Pen(borderColor);
			DrawingHelper.DrawRectangle(g, borderPen, bounds);
			borderPen.Dispose();
		}

		/// <summary>
		/// Uses the caller's formatStyle as given: a vertical gradient when the gradient color is
		/// non-empty, and a solid fill otherwise. state is not read.
		/// </summary>
		public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
		{
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				DrawGradientBackground(g, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
			}
			else
			{
				SolidBrush brush = new SolidBrush(formatStyle.BackColor);
				g.FillRectangle(brush, bounds);
				brush.Dispose();
			}
		}

		/// <summary>
		/// Builds an open path for an MDI tab: a left edge slanting up across about bounds.Height
		/// pixels, a flat top, a rounded top-right corner of radius 3, and a straight right edge
		/// down to the bottom. Example with (0,0,100,20): m is 5, and the points run (-2,20),
		/// (2,18), (17,3), (22,0), then (25,0) to (97,0), the arc in (94,0,6,6), and (100,3) to
		/// (100,20).
		/// </summary>
		internal GraphicsPath GetTabGraphicsPath(Rectangle bounds)
		{
			int indent = 3;
			GraphicsPath path = new GraphicsPath();

			float l = bounds.Height / 4.0f;
			// Convert.ToInt32 rounds halves to even, so a height of 10 gives 2.5 and m = 2, while
			// a height of 14 gives 3.5 and m = 4.
			int m = Convert.ToInt32(l);

			path.AddLine(bounds.X - 2, bounds.Bottom, bounds.X + 2, bounds.Bottom - 2);
			path.AddLine(bounds.X + 2, bounds.Bottom - 2, bounds.X + bounds.Height - 3, bounds.Top + 3);
			path.AddLine(bounds.X + bounds.Height - 3, bounds.Top + 3, bounds.X + bounds.Height + 2, bounds.Top);
			// GraphicsPath joins this line's start to the previous end point, so the step from
			// Height+2 to Height+m becomes a straight top segment.
			path.AddLine(bounds.X + bounds.Height + m, bounds.Top, bounds.Right - indent, bounds.Top);

			path.AddArc(bounds.Right - indent * 2, bounds.Y, indent * 2, indent * 2, 270, 90);

			// The figure is left open. FillPath closes it along the bottom, while DrawPath strokes
			// only the listed segments, so the bottom edge is not stroked.
			path.AddLine(bounds.Right, bounds.Y + indent, bounds.Right, bounds.Bottom);

			return path;
		}

		/// <summary>
		/// Outlines three sides of bounds with 2-pixel diagonal corners. Top and Bottom cut the
		/// corners on the edge they name and leave the opposite edge open. Right leaves the right
		/// edge open with corners on the left, and Left leaves the left edge open with corners on
		/// the right. Any other alignment returns an empty path.
		/// </summary>
		internal GraphicsPath GetTabGraphicsPath(Rectangle bounds, TabStripAlignment alignment)
		{
			GraphicsPath path = new GraphicsPath();

			switch (alignment)
			{
				case TabStripAlignment.Bottom:
					path.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom - 3);
					path.AddLine(bounds.X, bounds.Bottom - 3, bounds.X + 2, bounds.Bottom - 1);
					path.AddLine(bounds.X + 2, bounds.Bottom - 1, bounds.Right - 3, bounds.Bottom - 1);
					path.AddLine(bounds.Right - 3, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 3);
					path.AddLine(bounds.Right - 1, bounds.Bottom - 3, bounds.Right - 1, bounds.Y);
					break;
				case TabStripAlignment.Top:
					path.AddLine(bounds.X, bounds.Bottom - 1, bounds.X, bounds.Y + 2);
					path.AddLine(bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y);
					path.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
					path.AddLine(bounds.Right - 3, bounds.Y, bounds.Right - 1, bounds.Y + 2);
					path.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 1);
					break;

				case TabStripAlignment.Right:
					path.AddLine(bounds.Right - 1, bounds.Y, bounds.X + 2, bounds.Y);
					path.AddLine(bounds.X + 2, bounds.Y, bounds.X, bounds.Y + 2);
					path.AddLine(bounds.X, bounds.Y + 2, bounds.X, bounds.Bottom - 3);
					path.AddLine(bounds.X, bounds.Bottom - 3, bounds.X + 2, bounds.Bottom - 1);
					path.AddLine(bounds.X + 2, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
					break;

				case TabStripAlignment.Left:
					path.AddLine(bounds.X, bounds.Y, bounds.Right - 3, bounds.Y);
					path.AddLine(bounds.Right - 3, bounds.Y, bounds.Right - 1, bounds.Y + 2);
					path.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 3);
					path.AddLine(bounds.Right - 1, bounds.Bottom - 3, bounds.Right - 3, bounds.Bottom - 1);
					path.AddLine(bounds.Right - 3, bounds.Bottom - 1, bounds.X, bounds.Bottom - 1);
					break;
			}
			return path;
		}

		/// <summary>
		/// Fills bounds with a vertical gradient, or with a solid color when backColorGradient is
		/// empty. The brush spans one pixel beyond the fill on every side, so the fill lies inside
		/// the gradient's first span rather than where the default tiling repeats it.
		/// </summary>
		internal void DrawGradientBackground(Graphics graphics, Rectangle bounds, Color backColor, Color backColorGradient)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			Brush brush;
			if (!backColorGradient.IsEmpty)
			{
				brush = new LinearGradientBrush(
					Rectangle.Inflate(bounds, 1, 1),
					backColor, backColorGradient,
					LinearGradientMode.Vertical);
			}
			else
			{
				brush = new SolidBrush(backColor);
			}
			graphics.FillRectangle(brush, bounds);
			brush.Dispose();
			brush = null;
		}
		internal void DrawGradientBackground(Graphics graphics, Control sender, Rectangle bounds, Color backColor, Color backColorGradient)
		{
			// Returns without painting when bounds is empty or there is no manager or container
			// control.
			if (bounds.Width <= 0 || bounds.Height <= 0 || PanelManager == null || PanelManager.ContainerControl==null)
			{
				return;
			}

			Brush brush;
			if (!backColorGradient.IsEmpty)
			{
				// The gradient spans the container width, but never less than 700 pixels.
				int width = PanelManager.ContainerControl.Width;
				if (width < 700)
				{
					width = 700;
				}
				Point p = Point.Empty;
				if (sender != null)
				{
					p = PanelManager.PointToClient(sender, bounds.Location);
				}
				// Starting the brush at -p.X anchors it to the container's left edge rather than
				// to bounds, so controls painted separately show one continuous gradient.
				Rectangle r = new Rectangle(-p.X, 0, width, bounds.Height);

                brush = new LinearGradientBrush(r,
                                                backColor, backColorGradient,
                    LinearGradientMode.Horizontal);

                // The blend ramps from backColor to backColorGradient over the first 700 pixels
                // and holds the gradient color after that. Example: a width of 1400 gives
                // positions 0, 0.5 and 1, so x 0–700 ramps and 700–1400 is flat. A width of 500 is
                // raised to 700, giving position 1, so the visible 500 pixels are all ramp.
                Blend blend = new Blend(3);
                blend.Positions = new float[3]
                                      {
                                          0.0f,
                                          700.0f/width,
                                          1.0f
									};
                blend.Factors = new float[3]
									{
                                        0.0f,
                                        1.0f,
                                        1.0f
									};
				((LinearGradientBrush)brush).Blend = blend;
			}
			else
			{
				brush = new SolidBrush(backColor);
			}
			graphics.FillRectangle(brush, bounds);
			brush.Dispose();
			brush = null;
		}
		
		/// <summary>
		/// Strips with a gradient go through the container-aligned helper; the others go through
		/// DrawingHelper's caption background.
		/// </summary>
		public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
		{
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				DrawGradientBackground(g, sender, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
				
			}
			else
			{
				DrawingHelper.DrawCaptionBackground(g, formatStyle, bounds, bounds);
			}
			
            Pen graypen = new Pen(borderColor);
            
            // A top-docked strip gets its border line along its bottom row, and every other dock
            // style gets it along the top row.
            if (dockStyle == PanelDockStyle.Top)
            {
                g.DrawLine(graypen, new Point(bounds.X, bounds.Bottom - 1),
                    new Point(bounds.Right - 1, bounds.Bottom - 1));
            }
            else
            {
                g.DrawLine(graypen, bounds.Location, new Point(bounds.Right - 1,
                                                               bounds.Top));
            }

			graypen.Dispose();
		}
	}
}
