/*
 * Paints the parts of docking panels in an Office 2007 look: captions, caption borders and
 * buttons, auto-hide strips and tabs, splitters, bar group buttons, resize bars and tab
 * separators. It builds on the Office 2003 painter and overrides its drawing methods. Most colors
 * are looked up by PanelColors key from the panel style set; bar group buttons in the hot,
 * selected and pressed states use fixed RGB values instead. Several overrides only choose colors
 * or shift bounds and then call the base method. The shared helper a fills strips, splitters and
 * strip corners with one vertical gradient measured against the container control's height.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;


namespace Janus.Windows.UI.Dock
{
	internal class Office2007PanelPainter : Office2003PanelPainter
	{

		/// <summary>
		/// The base is always given false, so no base style set is built. When createScheme is
		/// true, an Office2007 style set is built here from the manager's Office color scheme and
		/// custom color.
		/// </summary>
		internal Office2007PanelPainter(UIPanelManager manager, bool createScheme) : base(manager, false)
		{
			if (createScheme)
				PanelStyles = new JNSB(PanelVisualStyle.Office2007, true,
					ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);
		}

		/// <summary>
		/// The captionFormatStyle argument is not used. A new style is built from scheme colors and
		/// passed to the base method in its place.
		/// </summary>
		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
		{
			UIFormatStyle formatStyle = new UIFormatStyle();
			if (panel.IsActive)
			{
                formatStyle.BackColor = GetPanelStyles().a(PanelColors.ActiveCaption);
                formatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.ActiveCaptionGradient);
                // Active captions are shrunk by one pixel at the top and bottom. For example, Y=0
                // and Height=20 becomes Y=1 and Height=18.
                captionBounds.Inflate(0, -1);
			}
			else
			{
				switch ( captionStyle  )
				{
					case  PanelCaptionStyle.Dark:
						formatStyle.BackColor = GetPanelStyles().a(PanelColors.DarkCaption);
						formatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.DarkCaptionGradient);
						break;
					case  PanelCaptionStyle.Light:
						formatStyle.BackColor = GetPanelStyles().a(PanelColors.LightCaption);
						formatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.LightCaptionGradient);
						break;
					default:
						formatStyle.BackColor = GetPanelStyles().a(PanelColors.Caption);
						formatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.CaptionGradient);
						break;
				}
			}
			base.DrawPanelCaptionBackground (g,captionStyle,panel,captionBounds,formatStyle);
		}

		internal override void DrawGradientBackground2(Graphics g, Rectangle bounds, Color color1, Color color2, System.Drawing.Drawing2D.LinearGradientMode mode)
		{
			using (System.Drawing.Drawing2D.LinearGradientBrush br1 = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2,mode))
					g.FillRectangle(br1, bounds);
		}

		public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
		{
			// The outer border uses the panel's own caption border color. A white highlight is
			// then drawn one pixel inside it.
			Color clr = panel.GetBorderCaptionColor();
            PanelPainterBase.DrawBorderColor(g, captionBounds, clr);
			Rectangle captionBounds2 = captionBounds;
			captionBounds2.Inflate(-1 , -1);
			// Every caption style except Dark gets white lines along the inner left and top edges.
			if (panel.CaptionStyle2003 != PanelCaptionStyle.Dark)
				using (Pen clr2 = new Pen(Color.White))
				{
					g.DrawLine(clr2, captionBounds2.X + 0, captionBounds2.Y + 0, captionBounds2.X + 0, captionBounds2.Bottom - 1);
					g.DrawLine(clr2, captionBounds2.X + 0, captionBounds2.Y + 0, captionBounds2.Right - 1, captionBounds2.Y + 0);
				}
		}

		internal override void  DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
		{
			// Strip corners and strip backgrounds go through a with the same two colors, so a
			// corner blends with the strip next to it.
			Color color = PanelStyles.a(PanelColors.AutoHideStrip);
			Color color2 = PanelStyles.a(PanelColors.AutoHideStripGradient);;

			a(g,sender,bounds,color,color2);
		}

		internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
		{
			Color color = PanelStyles.a(PanelColors.AutoHideStrip);
			Color color2 = PanelStyles.a(PanelColors.AutoHideStripGradient);;

			a(g,sender,bounds,color,color2);
		}

		public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
		{
			// Without a panel manager, nothing is painted.
			if (GetPanelManager() != null)
			a(g,sender,rect, GetPanelStyles().a(PanelColors.Splitter), GetPanelStyles().a(PanelColors.SplitterGradient));
		}

		/// <summary>
		/// Fills rect with color, or with a vertical gradient to gradientColor when that color is
		/// not empty. It returns at once if rect has no area or there is no manager or container
		/// control.
		/// </summary>
		internal void a(Graphics g, Control sender, Rectangle rect, Color color, Color gradientColor)
		{
			if (rect.Width <= 0 || rect.Height <= 0 || GetPanelManager() == null || GetPanelManager().ContainerControl == null)
				return;

			Brush br;
			if (!gradientColor.IsEmpty)
			{
				// The gradient spans the full container height rather than rect's height, so
				// separate pieces painted with it share one continuous gradient.
				int newHeight2 = GetPanelManager().ContainerControl.Height;
				Point point = Point.Empty;
				if (sender != null)
				{
					// point.Y becomes the Y that the manager's a returns for sender and rect's
					// location, minus rect.Y. With no sender, it stays 0.
					point = GetPanelManager().a(sender, rect.Location);
					point.Y -= rect.Y;
				}

				// The gradient rectangle starts point.Y pixels above rect. For example, if point.Y
				// is 50 and the container is 400 high, the gradient runs from y=-50 to y=350, and
				// rect's top gets the color 50 pixels into it.
				Rectangle gradientRect = new Rectangle(0, -point.Y, rect.Width, newHeight2);
				br = new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
						color, gradientColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
			}
			else
				br = new SolidBrush(color);
			g.FillRectangle(br, rect);
			br.Dispose();
			br = null;
		}

		public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
		{
			bool b = false;
			bool h = false;
			bool s = false;
			UIFormatStyle border = new UIFormatStyle();

			// Selected and Hot together set s, Selected alone sets b, Hot alone sets h, and
			// Pressed without the other two sets s. With no flags set, the scheme's button colors
			// are used.
			if ((state & ButtonState.Selected) != ButtonState.Normal)
			{
				// Selected
				if ((state & ButtonState.Hot) != ButtonState.Normal)
				{
					// and Hot
					s = true;
				}
				else
				{
					// and not Hot
					b = true;
				}
			}
			else if ((state & ButtonState.Hot) != ButtonState.Normal)
			{
				// not Selected and Hot
				h = true;
			}
			else if ((state & ButtonState.Pressed) != ButtonState.Normal)
			{
				// not Selected and not Hot, but Pressed
				s = true;
			}

			Color topColor = Color.Empty, topColorGradient = Color.Empty;
			Color bottomColor = Color.Empty, bottomColorGradient = Color.Empty;

			if (s) // selected
			{
				topColor = Color.FromArgb(255, 189, 105);
				topColorGradient = Color.FromArgb(255, 172, 66);

				bottomColor = Color.FromArgb(251, 140, 60);
				bottomColorGradient = Color.FromArgb(254, 217, 105);
			}
			else if (b) // button
			{
				topColor = Color.FromArgb(255, 217, 170);
				topColorGradient = Color.FromArgb(255, 187, 110);

				bottomColor = Color.FromArgb(255, 171, 63);
				bottomColorGradient = Color.FromArgb(254, 225, 122);
			}
			else if (h) // hot
			{
				topColor = Color.FromArgb(255, 254, 228);
				topColorGradient = Color.FromArgb(255, 232, 167);

				bottomColor = Color.FromArgb(255, 215, 103);
				bottomColorGradient = Color.FromArgb(255, 230, 158);
			}
			else
			{
                topColor = GetPanelStyles().a(PanelColors.OutlookButton);
                topColorGradient = GetPanelStyles().a(PanelColors.OutlookButtonLightGradient);
                bottomColor = GetPanelStyles().a(PanelColors.OutlookButtonGradient);
                bottomColorGradient = GetPanelStyles().a(PanelColors.OutlookButtonDarkGradient);
			}

			// The top band takes 40 percent of the height, truncated to an integer. For example, a
			// height of 25 gives a top of 10 and a bottom of 15.
			int topHeight = (int) (bounds.Height * 0.40);
			Rectangle topRect = new Rectangle(bounds.X, bounds.Y, bounds.Width, topHeight);
			Rectangle bottomRect = new Rectangle(bounds.X, topRect.Bottom, bounds.Width, bounds.Height - topHeight);

			using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(topRect, topColor, topColorGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				g.FillRectangle(br, topRect);
			// The bottom brush is created one pixel higher than the area it fills. Y is restored
			// before the fill, so the bottom gradient is shifted up by one pixel.
			bottomRect.Y -= 1;
			using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(bottomRect, bottomColor, bottomColorGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
			{
				bottomRect.Y += 1;
				g.FillRectangle(br, bottomRect);
			}
		}

		public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			using (Pen p = new Pen(GetPanelStyles().a(PanelColors.Border)))
				bounds = JNSCB.a(g, p, bounds);

			using (Pen p = new Pen(Color.White))
				g.DrawLine(p, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);

			// The background gradient starts below the one-pixel white top line so it does not
			// cover it.
			bounds.Y += 1;
			bounds.Height -= 1;

			FillVerticalGradient(g, bounds, GetPanelStyles().a(PanelColors.OutlookResizeBar), GetPanelStyles().a(PanelColors.OutlookResizeBarGradient));
		}

		public override void DrawResizeBarGrabHandle(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			//draw top..
			int x = bounds.Left + ((bounds.Width - 19) / 2);
			Brush br1 = new SolidBrush(GetPanelStyles().a(PanelColors.Border));
			Brush br2 = new SolidBrush(Color.FromArgb(249, 249, 251));
			Brush br3 = new SolidBrush(Color.FromArgb(130, GetPanelStyles().a(PanelColors.Border)));

			for (int i = 0; i < 5; i++)
			{
				Rectangle r = new Rectangle(x, bounds.Top + 3, 2, 2);
				// Each dot is a 2x2 square in the border color, then a 2x2 light square offset one
				// pixel down and right. Last comes a 1x1 border-colored pixel with alpha 130 at
				// that offset position.
				g.FillRectangle(br1, r);

				r.Offset(1, 1);
				g.FillRectangle(br2, r);

				r.Size = new Size(1, 1);
				g.FillRectangle(br3, r);

				x += 4;
			}

			br1.Dispose();
			br1 = null;
			br2.Dispose();
			br2 = null;
			br3.Dispose();
			br3 = null;
		}

		public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
		{
			// The state is compared for equality, not as flags, so a combined state such as
			// Pressed together with Hot matches neither test.
			bool b = state == ButtonState.Pressed;
			bool h = state == ButtonState.Hot;

			Color textColor;

			if (h || b)
			{
				Color topColor = captionFormatStyle.BackColor;
				Color bottomColor = captionFormatStyle.BackColorGradient;
				// An empty gradient color falls back to the top color, which gives a flat fill.
				if (bottomColor.IsEmpty)
					bottomColor = topColor;

				FillVerticalGradient(g, buttonBounds, topColor, bottomColor);

				Color borderColor;
				if (b)
					borderColor = this.PanelStyles.a(PanelColors.PressedElementBorder);
				else
					borderColor = this.PanelStyles.a(PanelColors.HotElementBorder);

				Pen pen = new Pen(borderColor);
				JNSCB.a(g, pen, buttonBounds);
				pen.Dispose();

				textColor = captionFormatStyle.ForeColor;
			}
			else if (panel != null && panel.IsActive)
			{
				textColor = captionFormatStyle.ForeColor;
			}
			else
			{
				switch ( titleStyle )
				{
					case PanelCaptionStyle.Dark:
						textColor = this.PanelStyles.a(PanelColors.DarkCaptionText);
						break;
					case PanelCaptionStyle.Light:
						textColor = this.PanelStyles.a(PanelColors.LightCaptionText);
						break;
					default:
						// In the default style, f() on the style set chooses between the
						// dark-caption and normal caption text colors.
						if (this.PanelStyles.f())
							textColor = this.PanelStyles.a(PanelColors.DarkCaptionText);
						else
							textColor = this.PanelStyles.a(PanelColors.CaptionText);
						break;
				}
			}

			// use textColor;
			if (buttonType == PanelButtonType.CaptionButton)
			{
				if (buttonImage != null)
				{
					Rectangle rect = buttonBounds;
					// The image is right-aligned in the button. The text area then loses the
					// image's width plus a 2-pixel gap.
					rect.X = rect.Right - buttonImage.Width;
					rect.Width = buttonImage.Width;
					JNSCB.a(g, buttonImage, rect, textColor);
					buttonBounds.Width -= buttonImage.Width + 2;
				}

				// X moves right by 2 while Width stays the same, so the text area also extends 2
				// pixels further to the right.
				buttonBounds.X += 2;
				UIFormatStyle format =null;
                // An info-text style is passed only when the panel has non-empty InfoText. It
                // depends on whether the panel contains focus and whether it is floating.
                if (panel != null && panel.InfoText.Length > 0)
                {
                    format = panel.GetInfoTextFormatStyle(panel.ContainsFocus, panel.IsFloating());
                }
                DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, format);

			}
			else if (buttonType == PanelButtonType.ScrollLeft)
			{
				Pen pen = new Pen(captionFormatStyle.ForeColor);
				buttonBounds.Height -= 1;
				// The last integer argument is -1 here and 1 for ScrollRight. The height is first
				// reduced by one pixel.
				JNSCB.a(g, buttonBounds.Height, buttonBounds, -1, pen);
				pen.Dispose();
			}
			else if (buttonType == PanelButtonType.ScrollRight)
			{
				Pen pen = new Pen(captionFormatStyle.ForeColor);
				buttonBounds.Height -= 1;
				JNSCB.a(g, buttonBounds.Height, buttonBounds, 1, pen);
				pen.Dispose();
			}
			else
			{
				if (buttonImage != null)
					JNSCB.a(g, buttonImage, buttonBounds, textColor);
			}
		}

		internal override void DrawSeparator(Graphics g, Color borderColor, Rectangle bounds)
		{
			// The borderColor parameter is not used; the scheme's tab separator color is drawn
			// instead. The line runs along the rightmost column, from 3 pixels below the top to 4
			// pixels above Bottom.
			Pen p = new Pen(GetPanelStyles().a(PanelColors.TabSeparator));
			g.DrawLine(p, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 4));
			p.Dispose();
		}

		internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)
		{
			Color borderColor = GetPanelStyles().a(PanelColors.Border);

			// A left strip tab moves right 4 and loses 3 in width. For example, X=0 and Width=20
			// become X=4 and Width=17. A right strip tab moves left 1 and also loses 3.
			if (isLeftStrip)
			{
				bounds.X += 4;
				bounds.Width -= 3;
			}
			else
			{
				bounds.X -= 1;
				bounds.Width -= 3;
			}

			// The gradient mode is forced to vertical on the style object passed in before it is
			// painted.
			formatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
			JNSCB.a(g, formatStyle, bounds, bounds);

			using (Pen p = new Pen(borderColor))
				JNSCB.a(g, p, bounds);

			using (Pen p = new Pen(Color.White))
			{
				g.DrawLine(p, bounds.X + 1, bounds.Y + 1, bounds.Right - 2, bounds.Y + 1);
				g.DrawLine(p, bounds.X + 1, bounds.Y + 1, bounds.X + 1, bounds.Bottom - 2);
			}
		}

		internal override void DrawAutoHideTabVerticalForeground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, Rectangle bounds, bool drawText, bool drawImage)
		{
			// The shift here follows panel.DockStyle, while the matching background override uses
			// isLeftStrip. Left-docked panels move right 3, all others move left 2, and both lose
			// 3 in width.
			if (panel.DockStyle == PanelDockStyle.Left)
			{
				bounds.X += 3;
				bounds.Width -= 3;
			}
			else
			{
				bounds.X -= 2;
				bounds.Width -= 3;
			}

			base.DrawAutoHideTabVerticalForeground (g,panel,formatStyle,font,state,bounds,drawText,drawImage);
		}

		internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)
		{
			Color borderColor = GetPanelStyles().a(PanelColors.Border);

			// This mirrors the vertical case on the Y axis. A top strip tab moves down 4, any
			// other moves up 1, and both lose 3 in height.
			if (isTopStrip)
			{
				bounds.Y += 4;
				bounds.Height -= 3;
			}
			else
			{
				bounds.Y -= 1;
				bounds.Height -= 3;
			}

			formatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
			JNSCB.a(g, formatStyle, bounds, bounds);

			using (Pen p = new Pen(borderColor))
				JNSCB.a(g, p, bounds);

			using (Pen p = new Pen(Color.White))
			{
				g.DrawLine(p, bounds.X + 1, bounds.Y + 1, bounds.Right - 2, bounds.Y + 1);
				g.DrawLine(p, bounds.X + 1, bounds.Y + 1, bounds.X + 1, bounds.Bottom - 2);
			}
		}

		internal override void DrawAutoHideTabHorizontalForeground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, Rectangle bounds, bool drawText, bool drawImage)
		{
			// Top-docked panels move the foreground down 3 and all others move it up 2. Both lose
			// 3 in height before the base draws text and image.
			if (panel.DockStyle == PanelDockStyle.Top)
			{
				bounds.Y += 3;
				bounds.Height -= 3;
			}
			else
			{
				bounds.Y -= 2;
				bounds.Height -= 3;
			}

			base.DrawAutoHideTabHorizontalForeground (g,panel,formatStyle,font,state,bounds,drawText,drawImage);
		}

	}
}
