/*
 * Paints docking chrome in the VS2010 look on top of the VS2005 painter: captions, caption
 * buttons, bar group buttons, auto-hide and panel tabs, MDI tabs, tab strips and large
 * backgrounds. Hot, selected or pressed elements take colors from PanelStyles, looked up with
 * PanelColors keys, or a hard-coded two-band fill: a vertical gradient in the upper half and a
 * second fill in the lower half. Splitter, MDI, app-workspace, auto-hide strip and gradient tab
 * strip backgrounds all go through DrawGradientBackgroundVertical, which stretches the gradient
 * over the container control's height and lays a 20 percent hatch over it. Brushes, pens, paths
 * and regions created here are disposed after use, and methods that change SmoothingMode or Clip
 * put the old value back.
 */
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Tab;
using System.Drawing;
using Janus.Windows.UI.Dock.Internal;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI.Dock
{
	internal class VS2010PanelPainter : VS2005PanelPainter
	{
		/// <summary>
		/// The base is always built with false, so a color scheme exists only when createScheme is
		/// true. Callers passing false must set PanelStyles themselves before any method that reads it runs.
		/// </summary>
		internal VS2010PanelPainter(UIPanelManager manager, bool createScheme) : base(manager, false)
		{
			if (createScheme)
			{
				PanelStyles = new JNSB(PanelVisualStyle.VS2010, false, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);
			}
		}

		/// <summary>
		/// Caption height is the font height plus 7, raised to the small icon's image-space height
		/// plus 2 when that is larger; a font height of 15 gives 22, but an icon space 24 high
		/// gives 26.
		/// </summary>
		public override int GetCaptionSize(UIPanelBase panel, Font font, UIFormatStyle captionStyle)
		{
			int result = -1;
			result = font.Height;
			result += 7;
			PanelIcon ss = panel.GetSmallIcon();
			int num1 = GetPanelManager().GetImageSpace(ss).Height;
			num1 += 2;
			if (num1 > result)
				result = num1;
			return result;
		}

		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
		{
			UIFormatStyle style = new UIFormatStyle();
			// Only captions for which panel.IsActive is true get the warm two-band gradient; the others
			// use the caption format style.
			if (panel.IsActive)
			{

				// The caption shrinks by one pixel per side and splits into an upper band of half
				// the height, rounded down, and a lower band taking the rest; an inner height of
				// 21 gives bands of 10 and 11 rows.
				Rectangle inner = Rectangle.Inflate(captionBounds, -1, -1);

				int halfHeight = inner.Height / 2;
				Rectangle upRect = new Rectangle(inner.X, inner.Y, inner.Width, halfHeight);
				Rectangle downRect = new Rectangle(inner.X, upRect.Bottom, inner.Width, inner.Height - halfHeight);

				Color c1 = Color.FromArgb(255, 251, 240);
				Color c2 = Color.FromArgb(255, 243, 207);
				Color c3 = Color.FromArgb(255, 236, 166);
				// c3 and c4 are equal, so the lower band is drawn as one flat color even though a
				// gradient brush paints it.
				Color c4 = Color.FromArgb(255, 236, 166);

				// LinearGradientBrush throws on a rectangle with zero width or height, so each
				// band is skipped when the caption is too small to give it area.
				if (upRect.Width > 0 && upRect.Height > 0)
				{
					using (Brush b = new LinearGradientBrush(upRect, c1, c2, LinearGradientMode.Vertical))
					{
						g.FillRectangle(b, upRect);
					}
				}

				// The brush is built on a rectangle one row above the lower band, and the band is
				// then filled at its own position; the size check is unaffected by the shift.
				downRect.Y -= 1;
				if (downRect.Width > 0 && downRect.Height > 0)
				{
					using (Brush b = new LinearGradientBrush(downRect, c3, c4, LinearGradientMode.Vertical))
					{
						downRect.Y += 1;
						g.FillRectangle(b, downRect);
					}
				}
			}
			else
			{
				// Inactive captions use DrawContainerCaptionBackground when the format style's
				// gradient mode is Empty, and JNSCB.a with the caption bounds passed twice
				// otherwise.
				if (captionBounds.Width > 0 && captionBounds.Height > 0)
				{
					if (captionFormatStyle.BackgroundGradientMode == BackgroundGradientMode.Empty)
						DrawContainerCaptionBackground(g, captionBounds, captionFormatStyle);
					else
						JNSCB.a(g, captionFormatStyle, captionBounds, captionBounds);
				}
			}
		}

		/// <summary>
		/// States are compared with ==, so only an exact Pressed, Selected or Hot value is painted
		/// and any other value leaves the button untouched. Pressed is checked before Selected,
		/// which is checked before Hot, and each painted state ends with a HotElementBorder
		/// outline.
		/// </summary>
		public override void DrawBarGroupSmallButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
		{
			bool isPressed = state == ButtonState.Pressed;
			bool isHot = state == ButtonState.Hot;
			bool isSelected = state == ButtonState.Selected;

			if (isHot || isPressed || isSelected)
			{
				if (isPressed)
				{
					using (Brush b = new SolidBrush(PanelStyles.a(PanelColors.PressedElement)))
					{
						g.FillRectangle(b, bounds);
					}
				}
				else
				{
					if (isSelected)
					{
						using (Brush b = new SolidBrush(PanelStyles.a(PanelColors.SelectedElement)))
						{
							g.FillRectangle(b, bounds);
						}
					}
					else
					{
						if (isHot)
						{
							// The same two-band fill as an active caption: bounds shrunk by one, a
							// gradient in the upper half and the second pair of colors in the
							// lower half.
							Rectangle inner = Rectangle.Inflate(bounds, -1, -1);

							int halfHeight = inner.Height / 2;
							Rectangle upRect = new Rectangle(inner.X, inner.Y, inner.Width, halfHeight);
							Rectangle downRect = new Rectangle(inner.X, upRect.Bottom, inner.Width, inner.Height - halfHeight);

							Color c1 = Color.FromArgb(255, 251, 240);
							Color c2 = Color.FromArgb(255, 243, 207);
							Color c3 = Color.FromArgb(255, 236, 166);
							Color c4 = Color.FromArgb(255, 236, 166);

							if (upRect.Width > 0 && upRect.Height > 0)
							{
								using (Brush b = new LinearGradientBrush(upRect, c1, c2, LinearGradientMode.Vertical))
								{
									g.FillRectangle(b, upRect);
								}
							}

							downRect.Y -= 1;
							if (downRect.Width > 0 && downRect.Height > 0)
							{
								using (Brush b = new LinearGradientBrush(downRect, c3, c4, LinearGradientMode.Vertical))
								{
									downRect.Y += 1;
									g.FillRectangle(b, downRect);
								}
							}
						}
					}
				}

				using (Pen p = new Pen(PanelStyles.a(PanelColors.HotElementBorder)))
				{
					JNSCB.a(g, p, bounds);
				}
			}
		}

		/// <summary>
		/// Only hot or pressed buttons get a background. Content then depends on type: a caption
		/// button gets its image at the right edge and its text from DrawPanelCaptionForeground;
		/// scroll buttons go to JNSCB.a; any other type draws its image when one is given.
		/// </summary>
		public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
		{
			bool isPressed = state == ButtonState.Pressed;
			bool isHot = state == ButtonState.Hot;

			Color foreColor;

			// Hot or pressed buttons, and buttons on an active panel, use the caption format's
			// ForeColor. An inactive or null panel gets white at alpha 186.
			if (isHot || isPressed)
			{
				if (isPressed)
				{
					using (Brush b = new SolidBrush(PanelStyles.a(PanelColors.PressedElement)))
					{
						g.FillRectangle(b, buttonBounds);
					}
				}
				else
				{
					if (isHot)
					{
						Rectangle inner = Rectangle.Inflate(buttonBounds, -1, -1);

						int halfHeight = inner.Height / 2;
						Rectangle upRect = new Rectangle(inner.X, inner.Y, inner.Width, halfHeight);
						Rectangle downRect = new Rectangle(inner.X, upRect.Bottom, inner.Width, inner.Height - halfHeight);

						Color c1 = Color.FromArgb(255, 251, 240);
						Color c2 = Color.FromArgb(255, 243, 207);
						Color c3 = Color.FromArgb(255, 236, 166);
						Color c4 = Color.FromArgb(255, 236, 166);

						if (upRect.Width > 0 && upRect.Height > 0)
						{
							using (Brush b = new LinearGradientBrush(upRect, c1, c2, LinearGradientMode.Vertical))
							{
								g.FillRectangle(b, upRect);
							}
						}

						downRect.Y -= 1;
						if (downRect.Width > 0 && downRect.Height > 0)
						{
							using (Brush b = new LinearGradientBrush(downRect, c3, c4, LinearGradientMode.Vertical))
							{
								downRect.Y += 1;
								g.FillRectangle(b, downRect);
							}
						}
					}
				}

				using (Pen p = new Pen(PanelStyles.a(PanelColors.HotElementBorder)))
				{
					JNSCB.a(g, p, buttonBounds);
				}

				foreColor = captionFormatStyle.ForeColor;
			}
			else
				if (panel != null && panel.IsActive)
			{
				foreColor = captionFormatStyle.ForeColor;
			}
			else
			{
				foreColor = Color.FromArgb(186, Color.White);
			}

			if (buttonType == PanelButtonType.CaptionButton)
			{
				if (buttonImage != null)
				{
					// The image is right-aligned, and the text area loses the image width plus a 2
					// pixel gap. With bounds X 10, width 100 and a 16 wide image, the image sits
					// at X 94, the text width becomes 82, and X then moves to 12.
					Rectangle rect = buttonBounds;
					rect.X = rect.Right - buttonImage.Width;
					rect.Width = buttonImage.Width;
					JNSCB.a(g, buttonImage, rect, foreColor);
					buttonBounds.Width -= buttonImage.Width + 2;
				}

				buttonBounds.X += 2;

				UIFormatStyle previewCaptionFormatStyle = null;
				// An info text style is fetched only when the panel has non-empty InfoText;
				// otherwise null is passed to DrawPanelCaptionForeground.
				if (panel != null && panel.InfoText.Length > 0)
					previewCaptionFormatStyle = panel.GetInfoTextFormatStyle(panel.ContainsFocus, panel.IsFloating());

				DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, previewCaptionFormatStyle);
			}
			else if (buttonType == PanelButtonType.ScrollLeft)
			{
				// Scroll arrows use the caption ForeColor, not the state-dependent foreColor. The
				// bounds lose one row of height first, and the left button passes -1 where the
				// right button passes 1.
				Pen pen = new Pen(captionFormatStyle.ForeColor);

				buttonBounds.Height -= 1;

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
			else if (buttonImage != null)
			{
				JNSCB.a(g, buttonImage, buttonBounds, foreColor);
			}
		}

		/// <summary>
		/// Unlike the small button, state is read as flags. Selected together with Hot counts as
		/// pressed and Selected alone as selected; otherwise Hot is checked, then Pressed.
		/// </summary>
		public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
		{
            bool isSelected = false;
            bool isHot = false;
            bool isPressed = false;
            
			UIFormatStyle hotStyle = new UIFormatStyle();

			if ((state & ButtonState.Selected) != ButtonState.None)
			{
                if ((state & ButtonState.Hot) != ButtonState.None)
                {
                    isPressed = true;
                }
                else
                {
                    isSelected = true;
                }
			}
			else if ((state & ButtonState.Hot) != ButtonState.None)
			{
				isHot = true;
			}
			else if ((state & ButtonState.Pressed) != ButtonState.None)
			{
				isPressed = true;
			}

            // Pressed and hot put colors on the scratch hotStyle that the final fill paints, while
            // the plain case copies the caller's format style colors. The selected case paints a
            // two-band fill directly.
            if (isPressed)
            {
                hotStyle.BackColor = GetPanelStyles().a(PanelColors.PressedElement);
                hotStyle.BackColorGradient = GetPanelStyles().a(PanelColors.PressedElementGradient);

            }
            else if (isSelected)
			{
				Rectangle inner = Rectangle.Inflate(bounds, -1, -1);
				int halfHeight = inner.Height / 2;

				Rectangle upRect = new Rectangle(inner.X, inner.Y, inner.Width, halfHeight);
				Rectangle downRect = new Rectangle(inner.X, upRect.Bottom, inner.Width, inner.Height - halfHeight);

				Color c1 = Color.FromArgb(255, 251, 240);
				Color c2 = Color.FromArgb(255, 243, 207);
				// The lower band is filled with a SolidBrush in c3, so only the upper band is a
				// gradient.
				Color c3 = Color.FromArgb(255, 232, 166);

				if (upRect.Width > 0 && upRect.Height > 0)
				{
					using (Brush b = new LinearGradientBrush(upRect, c1, c2, LinearGradientMode.Vertical))
					{
						g.FillRectangle(b, upRect);
					}
				}

				downRect.Y -= 1;

				if (downRect.Width > 0 && downRect.Height > 0)
				{
					using (Brush b = new SolidBrush(c3))
					{
						downRect.Y += 1;
						g.FillRectangle(b, downRect);
					}
				}
			}
			else if (isHot)
			{
				// Hot uses a fixed RGB pair, the same one used for hot MDI tabs and hot panel tabs
				// below.
				hotStyle.BackColor = Color.FromArgb(111, 119, 118);
				hotStyle.BackColorGradient = Color.FromArgb(79, 95, 116);
			}
			else
			{
				hotStyle.BackColor = formatStyle.BackColor;
				hotStyle.BackColorGradient = formatStyle.BackColorGradient;
			}

			// An empty BackColorGradient gives a solid fill in BackColor; otherwise
			// FillVerticalGradient runs between the two colors over the full bounds.
			if (!hotStyle.BackColorGradient.IsEmpty)
			{
				FillVerticalGradient(g, bounds, hotStyle.BackColor, hotStyle.BackColorGradient);
			}
			else
			{
				using (Brush b = new SolidBrush(hotStyle.BackColor))
				{
					g.FillRectangle(b, bounds);
				}
			}
		}


		/// <summary>
		/// Returns without drawing for empty bounds or when the manager or its ContainerControl is
		/// null, because the gradient height comes from the container.
		/// </summary>
		internal virtual void DrawGradientBackgroundVertical(Graphics g, Control sender, Rectangle bounds, Color color1, Color color2)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0 || GetPanelManager() == null || GetPanelManager().ContainerControl == null)
				return;

			Brush fb;

			if (!color2.IsEmpty)
			{
				// The gradient rectangle is as tall as the container and starts loc.Y rows above
				// the origin. loc is what GetPanelManager().a returns for sender and
				// bounds.Location, minus bounds.Y. With loc.Y 40 and a container 600 high, the
				// gradient spans rows -40 to 559, and only the slice under bounds is painted. A
				// null sender leaves loc at zero.
				int containerControlHeight = GetPanelManager().ContainerControl.Height;
				Point loc = Point.Empty;
				if (sender != null)
				{
					loc = GetPanelManager().a(sender, bounds.Location);
					loc.Y -= bounds.Y;
				}


				Rectangle rect = new Rectangle(0, -loc.Y, bounds.Width, containerControlHeight);

				fb = new LinearGradientBrush(rect, color1, color2, LinearGradientMode.Vertical);
			}
			else
			{
				fb = new SolidBrush(color1);
			}

			g.FillRectangle(fb, bounds);

			fb.Dispose();
			fb = null;

			// The hatch color is color1 blended toward white. The 0.85 factor is passed to JNSCB.a
			// unchanged.
			Color fcolor = JNSCB.a(color1, Color.White, 0.85f);

			// The hatch's transparent background lets the fill show between the hatch pixels.
			using (HatchBrush h = new HatchBrush(HatchStyle.Percent20, fcolor, Color.Transparent))
			{
				g.FillRectangle(h, bounds);
			}
		}

		/// <summary>
		/// Plain, MDI and AppWorkspace backgrounds all use the Splitter and SplitterGradient pair
		/// from the panel styles.
		/// </summary>
		public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
		{
			DrawGradientBackgroundVertical(g, sender, rect, GetPanelStyles().a(PanelColors.Splitter), GetPanelStyles().a(PanelColors.SplitterGradient));
		}

		/// <summary>
		/// Auto-hide strips use the manager's own strip colors instead of the panel styles.
		/// </summary>
		internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
		{
			DrawGradientBackgroundVertical(g, sender, bounds, GetPanelManager().BackColorAutoHideStrip, GetPanelManager().BackColorGradientAutoHideStrip);
		}

		internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				// The path is built on bounds 2 pixels taller at top and bottom, and the bounds
				// then return to their size for the brush. A top strip gets a Bottom-aligned path;
				// any other strip gets a Top-aligned one.
				bounds.Inflate(0, 2);
				GraphicsPath gp;

				if (isTopStrip)
					gp = CreateTabPath(bounds, TabStripAlignment.Bottom);
				else
					gp = CreateTabPath(bounds, TabStripAlignment.Top);
				bounds.Inflate(0, -2);
				Brush b;
				// The gradient rectangle is inflated by one pixel so the brush reaches the path
				// edges.
				if (!formatStyle.BackColorGradient.IsEmpty)
					b = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
				else
					b = new SolidBrush(formatStyle.BackColor);
				g.FillPath(b, gp);

				b.Dispose();

				// The outline color is what JNSCB.a returns for the back color, black and 0.85.
				using (Pen borderPen = new Pen(JNSCB.a(formatStyle.BackColor, Color.Black, 0.85f)))
				{
					g.DrawPath(borderPen, gp);
				}

				gp.Dispose();
			}
		}

		internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				// Bounds widen by 2 per side for the path but shrink back by only 1, so the brush
				// base stays one pixel wider per side. A 20 wide tab gives a 24 wide path and a 22
				// wide base, which the brush rectangle inflates to 24. This gradient runs
				// horizontally.
				bounds.Inflate(2, 0);

				GraphicsPath gp;

				if (isLeftStrip)
					gp = CreateTabPath(bounds, TabStripAlignment.Left);
				else
					gp = CreateTabPath(bounds, TabStripAlignment.Right);

				bounds.Inflate(-1, 0);
				Brush b;
				if (!formatStyle.BackColorGradient.IsEmpty)
					b = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Horizontal);
				else
					b = new SolidBrush(formatStyle.BackColor);

				g.FillPath(b, gp);

				b.Dispose();

				using (Pen borderPen = new Pen(JNSCB.a(formatStyle.BackColor, Color.Black, 0.85f)))
				{
					g.DrawPath(borderPen, gp);
				}

				gp.Dispose();
			}
		}

		public override void DrawMdiBackground(Graphics g, Control sender, Rectangle bounds, UIFormatStyle style)
		{
			DrawGradientBackgroundVertical(g, sender, bounds, GetPanelStyles().a(PanelColors.Splitter), GetPanelStyles().a(PanelColors.SplitterGradient));
		}

		/// <summary>
		/// Only AppWorkspace gets the container-wide gradient; every other inner-area style goes to
		/// the base painter.
		/// </summary>
		internal override void DrawInnerAreaBackground(Graphics g, Control sender, Rectangle rect, PanelInnerAreaStyle style)
		{   
			PanelInnerAreaStyle iaStyle = style;

			switch (iaStyle)
			{
				case PanelInnerAreaStyle.AppWorkspace:
					DrawGradientBackgroundVertical(g, sender, rect, GetPanelStyles().a(PanelColors.Splitter), GetPanelStyles().a(PanelColors.SplitterGradient));
					break;

				default:
					base.DrawInnerAreaBackground(g, sender, rect, style);
					break;
			}
		}

		public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isSelected)
		{
			// Only Hot, Selected and Pressed tabs are painted; any other state draws nothing.
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				if (state == ButtonState.Hot || state == ButtonState.Selected ||
					state == ButtonState.Pressed)
				{
					Rectangle newBounds = bounds;

					// The path uses bounds one pixel taller above and below, while the fill bands
					// use the unchanged bounds.
					newBounds.Inflate(0, 1);
					GraphicsPath gp = CreateTabPath(newBounds, TabStripAlignment.Top);
					Color borderColor = PanelStyles.a(PanelColors.HotElementBorder);

					if (state == ButtonState.Selected || state == ButtonState.Pressed)
					{
						// Clipping to the tab path keeps the rectangular two-band fill inside the
						// tab shape. Both regions are disposed once the old clip is back.
						Region oldClip = g.Clip;
						Region newClip = new Region(gp);

						g.Clip = newClip;

						Rectangle inner = bounds;
						int halfHeight = inner.Height / 2;

						Rectangle upRect = new Rectangle(inner.X, inner.Y, inner.Width, halfHeight);
						Rectangle downRect = new Rectangle(inner.X, upRect.Bottom, inner.Width, inner.Height - halfHeight);

						Color c1 = Color.FromArgb(255, 251, 240);
						Color c2 = Color.FromArgb(255, 243, 207);
						Color c3 = Color.FromArgb(255, 236, 166);
						Color c4 = Color.FromArgb(255, 236, 166);

						if (upRect.Width > 0 && upRect.Height > 0)
						{
							using (Brush b = new LinearGradientBrush(upRect, c1, c2, LinearGradientMode.Vertical))
							{
								g.FillRectangle(b, upRect);
							}
						}

						downRect.Y -= 1;
						if (downRect.Width > 0 && downRect.Height > 0)
						{
							using (Brush b = new LinearGradientBrush(downRect, c3, c4, LinearGradientMode.Vertical))
							{
								downRect.Y += 1;
								g.FillRectangle(b, downRect);
							}
						}

						g.Clip = oldClip;
						newClip.Dispose();
						oldClip.Dispose();
					}
					else if (state == ButtonState.Hot)
					{
						// Hot tabs fill the path with the fixed hot gradient and use a fixed
						// border color; selected and pressed tabs keep HotElementBorder.
						Color c1 = Color.FromArgb(111, 119, 118);
						Color c2 = Color.FromArgb(79, 95, 116);
						borderColor = Color.FromArgb(155, 167, 183);

						using (Brush b = new LinearGradientBrush(bounds, c1, c2, LinearGradientMode.Vertical))
						{
							g.FillPath(b, gp);
						}
					}

					// Anti-aliasing is on only for the outline, and the previous mode is restored
					// after the path is disposed.
					SmoothingMode oldsm = g.SmoothingMode;
					g.SmoothingMode = SmoothingMode.AntiAlias;

					using (Pen p = new Pen(borderColor, 1))
					{
						g.DrawPath(p, gp);
					}

					gp.Dispose();

					g.SmoothingMode = oldsm;
				}
			}
		}

		public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
		{
			// Strips with a gradient use the container-wide gradient and hatch; the rest go to
			// JNSCB.a with the format style.
			if (!formatStyle.BackColorGradient.IsEmpty)
			{
				DrawGradientBackgroundVertical(g, sender, bounds, formatStyle.BackColor, formatStyle.BackColorGradient);
			}
			else
			{
				JNSCB.a(g, formatStyle, bounds, bounds);
			}

			// An empty border color skips the line. A Top-docked strip gets the line on its bottom
			// row, and any other dock gets it on its top row.
			if (!borderColor.IsEmpty)
			{
				using (Pen borderPen = new Pen(borderColor))
				{
					if (dockStyle == PanelDockStyle.Top)
					{
						// Up.
						g.DrawLine(borderPen, new Point(bounds.X, bounds.Bottom - 1),
							new Point(bounds.Right - 1, bounds.Bottom - 1));
					}
					else
					{
						// Down.
						g.DrawLine(borderPen, bounds.Location, new Point(bounds.Right - 1, bounds.Top));
					}
				}
			}
		}

		public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				// A null panel always takes the plain branch, even when Selected, Pressed or Hot,
				// because the selected border color comes from the panel.
				if (panel != null && (state == ButtonState.Selected || state == ButtonState.Pressed || state == ButtonState.Hot))
				{
					GraphicsPath gp;
					// Top alignment gets a Top path; every other alignment gets a Bottom path.
					if (alignment == TabAlignment.Top)
						gp = CreateTabPath(bounds, TabStripAlignment.Top);
					else
						gp = CreateTabPath(bounds, TabStripAlignment.Bottom);

					Color borderColor;

					if (state == ButtonState.Hot)
					{
						Color c1 = Color.FromArgb(111, 119, 118);
						Color c2 = Color.FromArgb(79, 95, 116);
						borderColor = Color.FromArgb(155, 167, 183);

						using (Brush b = new LinearGradientBrush(bounds, c1, c2, LinearGradientMode.Vertical))
						{
							g.FillPath(b, gp);
						}
					}
					else
					{
						// The border of a selected or pressed tab comes from panel.GetBorderPanelColor(), not from
						// the format style.
						borderColor = panel.GetBorderPanelColor();
						Brush b;
						if (!formatStyle.BackColorGradient.IsEmpty)
							b = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), formatStyle.BackColor, formatStyle.BackColorGradient, LinearGradientMode.Vertical);
						else
							b = new SolidBrush(formatStyle.BackColor);
						g.FillPath(b, gp);

						b.Dispose();
					}

					SmoothingMode oldsm = g.SmoothingMode;
					g.SmoothingMode = SmoothingMode.AntiAlias;

					using (Pen p = new Pen(borderColor, 1))
					{
						g.DrawPath(p, gp);
					}

					gp.Dispose();

					g.SmoothingMode = oldsm;

					formatStyle.DisposeInternal();
				}
				else
				{
					// Not selected.

					if (alignment == TabAlignment.Top)
					{
						// Unselected tabs move one pixel: up for Top alignment, down for any
						// other.
						bounds.Y -= 1;
					}
					else
					{
						bounds.Y += 1;
					}

					// The shifted bounds are painted from the format style, then get a separator
					// in the TabSeparator color.
					JNSCB.a(g, formatStyle, bounds, bounds);

					DrawSeparator(g, GetPanelStyles().a(PanelColors.TabSeparator), bounds);
				}
			}
		}
	
	}
}
