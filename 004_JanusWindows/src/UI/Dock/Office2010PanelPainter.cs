/*
 * Paints the docked-panel chrome (bar group buttons, panel captions and caption buttons, MDI tabs,
 * auto-hide and horizontal tabs, tab strips, resize bar and floating border) by overriding drawing
 * methods of Office2007PanelPainter. The constructor builds the panel style table and an office
 * painter from the manager's color scheme, then fills twelve private colors once through
 * LoadSchemeColors; every drawing method reads those colors and nothing shown here recomputes
 * them. Several methods repeat the same three looks: a pressed look with fading inset strokes, a
 * selected look with an inner glow, and a hot look with an outer glow. Each GDI+ pen, brush, path
 * and region is disposed after use, and any change to SmoothingMode or Clip is undone before the
 * method returns.
 */
namespace Janus.Windows.UI.Dock

{
	using System.Drawing;

	using System.Drawing.Drawing2D;

	using Janus.Windows.UI.Dock;

	using Janus.Windows.UI;

	using Janus.Windows.UI.Internal;
	using Janus.Windows.UI.Dock.Internal;

	using Janus.Windows.Common;



	internal class Office2010PanelPainter : Janus.Windows.UI.Dock.Office2007PanelPainter

	{



		/// <summary>
		/// Passes false to the base constructor and then replaces its panel styles with an
		/// Office2010 set. LoadSchemeColors runs last, after PanelStyles and officePainter are
		/// assigned, and reads the scheme through GetPanelManager.
		/// </summary>
		internal Office2010PanelPainter(UIPanelManager manager) : base(manager, false)

		{

			PanelStyles = new JNSB(PanelVisualStyle.Office2010, true, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);

			officePainter = new Janus.Windows.UI.JNSCP(manager.OfficeColorScheme, manager.OfficeCustomColor);

			yl = 3;

			LoadSchemeColors();

		}



		/// <summary>
		/// Picks the hot, selected, pressed and tab colors for the manager's scheme. A scheme of
		/// Default is first swapped for the application-wide default scheme. Blue, Silver and Black
		/// use fixed values. Custom derives every color from one base color. Any other value
		/// returns at once and leaves all twelve color fields at Color.Empty.
		/// </summary>
		private void LoadSchemeColors()

		{

			OfficeColorScheme officeColorScheme = GetPanelManager().OfficeColorScheme;

			if (officeColorScheme == OfficeColorScheme.Default)

			{

				officeColorScheme = Janus.Windows.Common.VisualStyleManager.DefaultOfficeColorScheme;

			}

			Color officeCustomColor;

			switch (officeColorScheme)

			{

			// A scheme that is still Default at this point gets the Blue colors.
			case OfficeColorScheme.Default:

			case OfficeColorScheme.Blue:

				this.selectedBackColor = Color.FromArgb(179, 203, 229);

				this.selectedGlowColor = Color.FromArgb(200, 216, 235, 247);

				this.glowHighlightColor = Color.FromArgb(255, 255, 255);

				this.hotBackColor = Color.FromArgb(194, 218, 240);

				this.hotGlowColor = Color.FromArgb(200, 216, 235, 247);

				this.pressedBackColor = Color.FromArgb(159, 183, 214);

				this.pressedBorderColor = Color.FromArgb(117, 142, 171);

				this.pressedBorderGradientColor = Color.FromArgb(135, 160, 188);

				this.tabHotColor = Color.FromArgb(214, 223, 234);

				this.tabHotGradientColor = Color.FromArgb(200, 215, 233);

				this.selectedInnerBorderColor = Color.FromArgb(110, Color.White);

				this.hotInnerBorderColor = Color.FromArgb(220, Color.White);

				return;

			case OfficeColorScheme.Silver:

				this.glowHighlightColor = Color.FromArgb(255, 255, 255);

				this.selectedBackColor = Color.FromArgb(207, 215, 222);

				this.selectedGlowColor = Color.FromArgb(220, 234, 236, 240);

				this.pressedBackColor = Color.FromArgb(192, 199, 207);

				this.hotBackColor = Color.FromArgb(225, 229, 235);

				this.hotGlowColor = Color.FromArgb(220, 245, 245, 245);

				this.pressedBorderColor = Color.FromArgb(142, 152, 163);

				this.pressedBorderGradientColor = Color.FromArgb(158, 167, 178);

				this.tabHotColor = Color.FromArgb(229, 232, 235);

				this.tabHotGradientColor = Color.FromArgb(231, 233, 235);

				this.selectedInnerBorderColor = Color.FromArgb(130, Color.White);

				this.hotInnerBorderColor = Color.FromArgb(220, Color.White);

				return;

			case OfficeColorScheme.Black:

				this.glowHighlightColor = Color.FromArgb(170, 170, 170);

				this.selectedBackColor = Color.FromArgb(72, 72, 72);

				this.selectedGlowColor = Color.FromArgb(110, 150, 150, 150);

				this.pressedBackColor = Color.FromArgb(72, 72, 72);

				this.hotBackColor = Color.FromArgb(80, 80, 80);

				this.hotGlowColor = Color.FromArgb(110, 150, 150, 150);

				this.pressedBorderColor = Color.FromArgb(40, 40, 40);

				this.pressedBorderGradientColor = Color.FromArgb(52, 52, 52);

				this.tabHotColor = Color.FromArgb(148, 149, 151);

				this.tabHotGradientColor = Color.FromArgb(127, 127, 127);

				this.selectedInnerBorderColor = Color.FromArgb(30, Color.White);

				this.hotInnerBorderColor = Color.FromArgb(100, Color.White);

				return;

			case OfficeColorScheme.Custom:

				// An empty custom color falls back to the application-wide default custom color,
				// so a base color is always present for the brightness test.
				officeCustomColor = GetPanelManager().OfficeCustomColor;

				if (officeCustomColor.IsEmpty)

				{

					officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOfficeCustomColor;

				}

				// GetBrightness returns HSL lightness in the range 0 to 1, computed as (max + min)
				// / 2 of the RGB channels. For example (40, 60, 90) gives (90 + 40) / 510 ≈ 0.25
				// and takes the dark branch, while (240, 240, 250) gives 490 / 510 ≈ 0.96 and
				// takes the light branch after the extra step at the 0.85 test.
				float brightness = officeCustomColor.GetBrightness();

				if (brightness < 0.35f)

				{

					// Dark base colors derive every color from JNSB.a with Color.White and a
					// separate number for each color. Pressed reuses the selected back color and
					// hot reuses the selected glow, and the inner borders take the low
					// Black-scheme alphas of 30 and 100.
					this.glowHighlightColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 67);

					this.selectedBackColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 29);

					this.selectedGlowColor = Color.FromArgb(110, Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 59));

					this.pressedBackColor = this.selectedBackColor;

					this.hotBackColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 32);

					this.hotGlowColor = this.selectedGlowColor;

					this.pressedBorderColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 16);

					this.pressedBorderGradientColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 21);

					this.tabHotColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 58);

					this.tabHotGradientColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 50);

					this.selectedInnerBorderColor = Color.FromArgb(30, Color.White);

					this.hotInnerBorderColor = Color.FromArgb(100, Color.White);

					return;

				}

				else

				{

					// Colors brighter than 0.85 are first passed through JNSB.a with Color.Black
					// and 25. Every light-branch color below is then derived from that result
					// rather than from the original custom color.
					if (brightness > 0.85)

					{

						officeCustomColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.Black, 25);

					}

					this.selectedBackColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 38);

					this.selectedGlowColor = Color.FromArgb(200, Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 68));

					this.glowHighlightColor = Color.FromArgb(255, 255, 255);

					this.hotBackColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 50);

					this.hotGlowColor = Color.FromArgb(200, Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 70));

					this.pressedBackColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 20);

					this.selectedInnerBorderColor = Color.FromArgb(110, Color.White);

					this.hotInnerBorderColor = Color.FromArgb(220, Color.White);

					this.tabHotColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 63);

					this.tabHotGradientColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.White, 50);

					// Unlike the other light-branch colors, the two pressed border colors are
					// derived with Color.Black instead of Color.White.
					this.pressedBorderColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.Black, 15);

					this.pressedBorderGradientColor = Janus.Windows.UI.Dock.JNSB.a(officeCustomColor, Color.Black, 2);

					return;

				}

			default:

				return;

			}

		}



		/// <summary>
		/// Draws only the background of a bar group button. Selected together with Hot counts as
		/// hot. Selected alone counts as selected. Hot without Selected counts as hot. Pressed
		/// counts only when neither Selected nor Hot is set. With none of these flags set, nothing
		/// is drawn. For example, Selected|Hot gives the hot look, and Pressed|Hot also gives the
		/// hot look.
		/// </summary>
		public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)

		{

			bool isSelected = false;

			bool isHot = false;

			bool isPressed = false;

			if ((state & ButtonState.Selected) != ButtonState.Normal)

			{

				if ((state & ButtonState.Hot) != ButtonState.Normal)

				{

					isHot = true;

				}

				else

				{

					isSelected = true;

				}

			}

			else if ((state & ButtonState.Hot) != ButtonState.Normal)

			{

				isHot = true;

			}

			else if ((state & ButtonState.Pressed) != ButtonState.Normal)

			{

				isPressed = true;

			}

			Rectangle rectangle = bounds;

			// The painted area starts 2 pixels inside bounds on every side. For example, bounds of
			// 100x30 give a 96x26 rectangle.
			rectangle.Inflate(-2, -2);

			if (isPressed)

			{

				using (Brush brush = new SolidBrush(this.pressedBackColor))

				{

					g.FillRectangle(brush, rectangle);

				}

				using (Brush brush2 = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), this.pressedBorderColor, this.pressedBorderGradientColor, LinearGradientMode.Vertical))

				{

					using (Pen pen = new Pen(brush2))

					{

						Janus.Windows.UI.JNSCB.a(g, pen, rectangle);

					}

				}

				// Each of the four loop passes moves one pixel further in and strokes a vertical
				// gradient. The pass runs from pressedBorderColor at alpha 125, 45, 28, 12 to
				// pressedBorderGradientColor at alpha 90, 0, 0, 0. A 96x26 start gives strokes at
				// 94x24, 92x22, 90x20 and 88x18.
				int[] array = new int[]

				{

					125,

					45,

					28,

					12

				};

				int[] array2 = new int[]

				{

					90,

					0,

					0,

					0

				};

				for (int i = 0; i < 4; i++)

				{

					rectangle.Inflate(-1, -1);

					using (Brush brush3 = new LinearGradientBrush(rectangle, Color.FromArgb(array[i], this.pressedBorderColor), Color.FromArgb(array2[i], this.pressedBorderGradientColor), LinearGradientMode.Vertical))

					{

						using (Pen pen2 = new Pen(brush3))

						{

							Janus.Windows.UI.JNSCB.a(g, pen2, rectangle);

						}

					}

				}

			}

			else if (isSelected)

			{

				// Selected and hot share this layout: a Border-colored outline on the inset
				// rectangle, then a fill and glow one pixel further in, then four inner-border
				// lines. The lines stop short of the corners, so corner pixels are not drawn twice
				// with the translucent pen.
				using (Pen pen3 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen3, rectangle);

				}

				rectangle.Inflate(-1, -1);

				using (Brush brush4 = new SolidBrush(this.selectedBackColor))

				{

					g.FillRectangle(brush4, rectangle);

				}

				Janus.Windows.UI.JNSCP.DrawInnerGlowBackground(g, rectangle, this.selectedGlowColor, this.glowHighlightColor);

				using (Pen pen4 = new Pen(this.selectedInnerBorderColor))

				{

					g.DrawLine(pen4, rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);

					g.DrawLine(pen4, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);

					g.DrawLine(pen4, rectangle.X, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);

					g.DrawLine(pen4, rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right - 1, rectangle.Y + 1);

				}

			}

			else if (isHot)

			{

				using (Pen pen5 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen5, rectangle);

				}

				rectangle.Inflate(-1, -1);

				using (Brush brush5 = new SolidBrush(this.hotBackColor))

				{

					g.FillRectangle(brush5, rectangle);

				}

				Janus.Windows.UI.JNSCP.DrawOuterGlowBackground2(g, rectangle, this.hotGlowColor, this.glowHighlightColor);

				using (Pen pen6 = new Pen(this.hotInnerBorderColor))

				{

					g.DrawLine(pen6, rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);

					g.DrawLine(pen6, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);

					g.DrawLine(pen6, rectangle.X, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);

					g.DrawLine(pen6, rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right - 1, rectangle.Y + 1);

				}

			}

			// The surrounding edge lines are placed relative to the rectangle, which by now is
			// inset 3 from bounds. The column at X - 3 is therefore the first column of bounds,
			// and the column at Right + 2 is its last.
			if (isSelected || isHot)

			{

				SmoothingMode smoothingMode = g.SmoothingMode;

				// Anti-aliasing is on only for the top and side lines and is restored before the
				// bottom rows are drawn.
				g.SmoothingMode = SmoothingMode.AntiAlias;

				Color black = Color.Black;

				using (Pen pen7 = new Pen(Color.FromArgb(5, black)))

				{

					g.DrawLine(pen7, rectangle.X - 1, rectangle.Y - 2, rectangle.Right, rectangle.Y - 2);

				}

				using (Pen pen8 = new Pen(Color.FromArgb(14, black)))

				{

					g.DrawLine(pen8, rectangle.X - 2, rectangle.Y, rectangle.X - 2, rectangle.Bottom);

					g.DrawLine(pen8, rectangle.Right + 1, rectangle.Y, rectangle.Right + 1, rectangle.Bottom);

				}

				using (Pen pen9 = new Pen(Color.FromArgb(6, black)))

				{

					g.DrawLine(pen9, rectangle.X - 3, rectangle.Y, rectangle.X - 3, rectangle.Bottom);

					g.DrawLine(pen9, rectangle.Right + 2, rectangle.Y, rectangle.Right + 2, rectangle.Bottom);

				}

				g.SmoothingMode = smoothingMode;

				// Three horizontal rows under the button, at alpha 25, 14 and 5, form a fade that
				// weakens with distance from the button.
				using (Pen pen10 = new Pen(Color.FromArgb(25, black)))

				{

					g.DrawLine(pen10, rectangle.X + 1, rectangle.Bottom + 1, rectangle.Right - 2, rectangle.Bottom + 1);

				}

				using (Pen pen11 = new Pen(Color.FromArgb(14, black)))

				{

					g.DrawLine(pen11, rectangle.X + 1, rectangle.Bottom + 2, rectangle.Right - 2, rectangle.Bottom + 2);

				}

				using (Pen pen12 = new Pen(Color.FromArgb(5, black)))

				{

					g.DrawLine(pen12, rectangle.X + 1, rectangle.Bottom + 3, rectangle.Right - 2, rectangle.Bottom + 3);

				}

				// Fills the bottom-left corner as three 4x1 strips stepping down one row at a
				// time. Each strip is a horizontal gradient of black from alpha 3 to 26, 2 to 17,
				// and 1 to 7.
				Rectangle rectangle4 = new Rectangle(rectangle.X - 3, rectangle.Bottom + 1, 4, 1);

				int[] array3 = new int[]

				{

					3,

					2,

					1

				};

				int[] array4 = new int[]

				{

					26,

					17,

					7

				};

				for (int j = 0; j < 3; j++)

				{

					using (Brush brush6 = new LinearGradientBrush(rectangle4, Color.FromArgb(array3[j], black), Color.FromArgb(array4[j], black), LinearGradientMode.Horizontal))

					{

						g.FillRectangle(brush6, rectangle4);

					}

					rectangle4.Offset(0, 1);

				}

				array3 = new int[]

				{

					25,

					15,

					5

				};

				// The bottom-right corner reuses the same three-row layout, starting at Right - 1.
				// Each strip fades from black at alpha 25, 15 and 5 to transparent.
				rectangle4 = new Rectangle(rectangle.Right - 1, rectangle.Bottom + 1, 4, 1);

				for (int k = 0; k < 3; k++)

				{

					using (Brush brush7 = new LinearGradientBrush(rectangle4, Color.FromArgb(array3[k], black), Color.Transparent, LinearGradientMode.Horizontal))

					{

						g.FillRectangle(brush7, rectangle4);

					}

					rectangle4.Offset(0, 1);

				}

			}



		}



		/// <summary>
		/// Draws nothing when the panel manager is null. Otherwise it passes the Splitter and
		/// SplitterGradient colors to this.a.
		/// </summary>
		public override void DrawBackground(Graphics g, System.Windows.Forms.Control sender, Rectangle rect)

		{

			if (GetPanelManager() != null)

			{

				this.a(g, sender, rect, GetPanelStyles().a(PanelColors.Splitter), GetPanelStyles().a(PanelColors.SplitterGradient));

			}

		}



		/// <summary>
		/// Only the exact states Selected and Pressed get the office look. A combined flag value
		/// goes to the else branch. A Selected or Pressed tab with zero width or height draws
		/// nothing at all, not even through the base method.
		/// </summary>
		public override void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isSelected)

		{

			if (state == ButtonState.Selected || state == ButtonState.Pressed)

			{

				if (bounds.Width > 0 && bounds.Height > 0)

				{

					Color color;

					if (state == ButtonState.Pressed)

					{

						color = GetPanelStyles().a(PanelColors.PressedElementBorder);

					}

					else

					{

						color = GetPanelStyles().a(PanelColors.SelectedElementBorder);

					}

					// The tab path is built from bounds grown by 1 and then used as the clip.
					// Bounds are grown 2 more before the office painter fills them, so the fill
					// overruns the path and the clip trims it to the tab shape.
					bounds.Inflate(1, 1);

					GraphicsPath path = this.CreateMdiTabPath(bounds);

					Region region = new Region(path);

					Region clip = g.Clip;

					g.Clip = region;

					bounds.Inflate(2, 2);

					if (state == ButtonState.Pressed)

					{

						this.officePainter.DrawConfigButtonPressed(g, bounds);

					}

					else

					{

						this.officePainter.DrawConfigButtonChecked(g, bounds);

					}

					// The clip is restored before the outline is stroked, so the anti-aliased
					// outline is not cut off at the path edge.
					g.Clip = clip;

					SmoothingMode smoothingMode = g.SmoothingMode;

					g.SmoothingMode = SmoothingMode.AntiAlias;

					using (Pen pen = new Pen(color))

					{

						g.DrawPath(pen, path);

					}

					path.Dispose();

					g.SmoothingMode = smoothingMode;

					region.Dispose();

					return;

				}

			}

			else

			{

				// Other states use the base tab background. Hot adds a white outer glow, clipped
				// to the tab path, whose rectangle is moved right by bounds.Height - yl and
				// narrowed by the same amount. For example, X = 10, Width = 80, Height = 22 and yl
				// = 3 give X = 29 and Width = 61.
				base.DrawMdiTabBackground(g, tabControl, formatStyle, state, bounds, isSelected);

				if (state == ButtonState.Hot)

				{

					Rectangle rectangle = bounds;

					GraphicsPath path2 = this.CreateMdiTabPath(rectangle);

					rectangle.X += bounds.Height - this.yl;

					rectangle.Width -= bounds.Height - this.yl;

					Region region2 = new Region(path2);

					Region clip2 = g.Clip;

					g.Clip = region2;

					Janus.Windows.UI.JNSCP.DrawOuterGlowBackground2(g, rectangle, Color.White, Color.White);

					g.Clip = clip2;

					region2.Dispose();

					path2.Dispose();

				}

			}



		}



		/// <summary>
		/// The chosen colors live only in a local UIFormatStyle, so the caller's captionFormatStyle
		/// is never read or changed here.
		/// </summary>
		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)

		{

			UIFormatStyle uIFormatStyle = new UIFormatStyle();

			// When panel.IsActive is true, the office painter fills the caption and the caption style
			// is ignored.
			if (panel.IsActive)

			{

				this.officePainter.DrawConfigButtonChecked(g, captionBounds);

			}

			else

			{

				switch (captionStyle)

				{

				case PanelCaptionStyle.Dark:

					uIFormatStyle.BackColor = GetPanelStyles().a(PanelColors.DarkCaption);

					uIFormatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.DarkCaptionGradient);

					break;

				case PanelCaptionStyle.Light:

					uIFormatStyle.BackColor = GetPanelStyles().a(PanelColors.LightCaption);

					uIFormatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.LightCaptionGradient);

					break;

				default:

					uIFormatStyle.BackColor = GetPanelStyles().a(PanelColors.Caption);

					uIFormatStyle.BackColorGradient = GetPanelStyles().a(PanelColors.CaptionGradient);

					break;

				}

				// A caption with zero width or height gets its colors chosen but nothing painted.
				if (captionBounds.Width > 0 && captionBounds.Height > 0)

				{

					switch (captionStyle)

					{

					// Dark and Light captions use FillVerticalGradient, while every other caption
					// style goes through DrawGradientBackground2.
					case PanelCaptionStyle.Dark:

						FillVerticalGradient(g, captionBounds, uIFormatStyle.BackColor, uIFormatStyle.BackColorGradient);

						break;

					case PanelCaptionStyle.Light:

						FillVerticalGradient(g, captionBounds, uIFormatStyle.BackColor, uIFormatStyle.BackColorGradient);

						break;

					default:

						DrawGradientBackground2(g, captionBounds, uIFormatStyle.BackColor, uIFormatStyle.BackColorGradient, LinearGradientMode.Vertical);

						break;

					}

				}

			}

			return;

		}



		/// <summary>
		/// The border color comes from the panel itself rather than from the painter's style table.
		/// </summary>
		public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)

		{

			Color color = panel.GetBorderCaptionColor();

			PanelPainterBase.DrawBorderColor(g, captionBounds, color);

		}



		/// <summary>
		/// The text and glyph color is chosen in this order. Pressed or hot buttons get the office
		/// painter background and captionFormatStyle.ForeColor. Buttons on an active panel also get
		/// ForeColor, but with no painted background. All others get a color by caption style, and
		/// the default style switches to DarkCaptionText when PanelStyles.f() returns true.
		/// </summary>
		public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)

		{

			bool flag = state == ButtonState.Pressed;

			bool flag2 = state == ButtonState.Hot;

			Color color;

			if (flag2 || flag)

			{

				if (flag)

				{

					this.officePainter.DrawConfigButtonPressed(g, buttonBounds);

				}

				else

				{

					this.officePainter.DrawConfigButtonHot(g, buttonBounds);

				}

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

					color = this.PanelStyles.a(PanelColors.DarkCaptionText);

					break;

				case PanelCaptionStyle.Light:

					color = this.PanelStyles.a(PanelColors.LightCaptionText);

					break;

				default:

					if (this.PanelStyles.f())

					{

						color = this.PanelStyles.a(PanelColors.DarkCaptionText);

					}

					else

					{

						color = this.PanelStyles.a(PanelColors.CaptionText);

					}

					break;

				}

			}

			// For a caption button, the image is anchored to the right edge and the text area
			// loses the image width plus 2. The text area then moves 2 right without losing that
			// width. For example, X = 0, Width = 120 and a 16-pixel image put the image at X =
			// 104, leaving text at X = 2 with Width = 102.
			if (buttonType == PanelButtonType.CaptionButton)

			{

				if (buttonImage != null)

				{

					Rectangle rect = buttonBounds;

					rect.X = rect.Right - buttonImage.Width;

					rect.Width = buttonImage.Width;

					Janus.Windows.UI.JNSCB.a(g, buttonImage, rect, color);

					buttonBounds.Width -= buttonImage.Width + 2;

				}

				buttonBounds.X += 2;

				UIFormatStyle searchStyle = null;

				// A null panel, or a panel with empty InfoText, passes a null info-text style to
				// the foreground drawing.
				if (panel != null && panel.InfoText.Length > 0)

				{

					searchStyle = panel.GetInfoTextFormatStyle(panel.ContainsFocus, panel.IsFloating());

				}

				this.DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, searchStyle);

				return;

			}

			// The scroll buttons ignore the computed color and always use
			// captionFormatStyle.ForeColor. The height is reduced by one first, and -1 or 1 is
			// passed as the direction for left or right.
			if (buttonType == PanelButtonType.ScrollLeft)

			{

				Pen pen = new Pen(captionFormatStyle.ForeColor);

				buttonBounds.Height--;

				Janus.Windows.UI.JNSCB.a(g, buttonBounds.Height, buttonBounds, -1, pen);

				pen.Dispose();

				return;

			}

			if (buttonType == PanelButtonType.ScrollRight)

			{

				Pen pen2 = new Pen(captionFormatStyle.ForeColor);

				buttonBounds.Height--;

				Janus.Windows.UI.JNSCB.a(g, buttonBounds.Height, buttonBounds, 1, pen2);

				pen2.Dispose();

				return;

			}

			// Any other button type draws only its image, and only when an image is given.
			if (buttonImage != null)

			{

				Janus.Windows.UI.JNSCB.a(g, buttonImage, buttonBounds, color);

			}

			return;

		}



		/// <summary>
		/// Uses the same state rules and looks as DrawBarGroupButtonBackground and then draws the
		/// foreground. A disabled panel overrides the incoming state with Disabled, and that is the
		/// state the foreground receives.
		/// </summary>
		public override void DrawBarGroupButton(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, PanelIcon image, string text, UIFormatStyle formatStyle, Font font)

		{

			if (!panel.Enabled)

			{

				state = ButtonState.Disabled;

			}

			bool isSelected = false;

			bool isHot = false;

			bool isPressed = false;

			if ((state & ButtonState.Selected) != ButtonState.Normal)

			{

				if ((state & ButtonState.Hot) != ButtonState.Normal)

				{

					isHot = true;

				}

				else

				{

					isSelected = true;

				}

			}

			else if ((state & ButtonState.Hot) != ButtonState.Normal)

			{

				isHot = true;

			}

			else if ((state & ButtonState.Pressed) != ButtonState.Normal)

			{

				isPressed = true;

			}

			Rectangle rectangle = bounds;

			// The inset is 4 pixels horizontally and 2 vertically, with one more pixel taken off
			// the bottom. This differs from the uniform 2-pixel inset in
			// DrawBarGroupButtonBackground. For example, bounds of 100x30 give 92x25.
			rectangle.Inflate(-4, -2);

			rectangle.Height--;

			if (isPressed)

			{

				using (Brush brush = new SolidBrush(this.pressedBackColor))

				{

					g.FillRectangle(brush, rectangle);

				}

				using (Brush brush2 = new LinearGradientBrush(Rectangle.Inflate(rectangle, 1, 1), this.pressedBorderColor, this.pressedBorderGradientColor, LinearGradientMode.Vertical))

				{

					using (Pen pen = new Pen(brush2))

					{

						Janus.Windows.UI.JNSCB.a(g, pen, rectangle);

					}

				}

				int[] array = new int[]

				{

					125,

					45,

					28,

					12

				};

				int[] array2 = new int[]

				{

					90,

					0,

					0,

					0

				};

				for (int i = 0; i < 4; i++)

				{

					rectangle.Inflate(-1, -1);

					using (Brush brush3 = new LinearGradientBrush(rectangle, Color.FromArgb(array[i], this.pressedBorderColor), Color.FromArgb(array2[i], this.pressedBorderGradientColor), LinearGradientMode.Vertical))

					{

						using (Pen pen2 = new Pen(brush3))

						{

							Janus.Windows.UI.JNSCB.a(g, pen2, rectangle);

						}

					}

				}

			}

			else if (isSelected)

			{

				using (Pen pen3 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen3, rectangle);

				}

				rectangle.Inflate(-1, -1);

				using (Brush brush4 = new SolidBrush(this.selectedBackColor))

				{

					g.FillRectangle(brush4, rectangle);

				}

				Janus.Windows.UI.JNSCP.DrawInnerGlowBackground(g, rectangle, this.selectedGlowColor, this.glowHighlightColor);

				using (Pen pen4 = new Pen(this.selectedInnerBorderColor))

				{

					g.DrawLine(pen4, rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);

					g.DrawLine(pen4, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);

					g.DrawLine(pen4, rectangle.X, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);

					g.DrawLine(pen4, rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right - 1, rectangle.Y + 1);

				}

			}

			else if (isHot)

			{

				using (Pen pen5 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen5, rectangle);

				}

				rectangle.Inflate(-1, -1);

				using (Brush brush5 = new SolidBrush(this.hotBackColor))

				{

					g.FillRectangle(brush5, rectangle);

				}

				Janus.Windows.UI.JNSCP.DrawOuterGlowBackground2(g, rectangle, this.hotGlowColor, this.glowHighlightColor);

				using (Pen pen6 = new Pen(this.hotInnerBorderColor))

				{

					g.DrawLine(pen6, rectangle.X, rectangle.Y, rectangle.Right - 1, rectangle.Y);

					g.DrawLine(pen6, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Bottom - 2);

					g.DrawLine(pen6, rectangle.X, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);

					g.DrawLine(pen6, rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right - 1, rectangle.Y + 1);

				}

			}

			if (isSelected || isHot)

			{

				SmoothingMode smoothingMode = g.SmoothingMode;

				g.SmoothingMode = SmoothingMode.AntiAlias;

				Color black = Color.Black;

				using (Pen pen7 = new Pen(Color.FromArgb(5, black)))

				{

					g.DrawLine(pen7, rectangle.X - 1, rectangle.Y - 2, rectangle.Right, rectangle.Y - 2);

				}

				using (Pen pen8 = new Pen(Color.FromArgb(14, black)))

				{

					g.DrawLine(pen8, rectangle.X - 2, rectangle.Y, rectangle.X - 2, rectangle.Bottom);

					g.DrawLine(pen8, rectangle.Right + 1, rectangle.Y, rectangle.Right + 1, rectangle.Bottom);

				}

				using (Pen pen9 = new Pen(Color.FromArgb(6, black)))

				{

					g.DrawLine(pen9, rectangle.X - 3, rectangle.Y, rectangle.X - 3, rectangle.Bottom);

					g.DrawLine(pen9, rectangle.Right + 2, rectangle.Y, rectangle.Right + 2, rectangle.Bottom);

				}

				g.SmoothingMode = smoothingMode;

				using (Pen pen10 = new Pen(Color.FromArgb(25, black)))

				{

					g.DrawLine(pen10, rectangle.X + 1, rectangle.Bottom + 1, rectangle.Right - 2, rectangle.Bottom + 1);

				}

				using (Pen pen11 = new Pen(Color.FromArgb(14, black)))

				{

					g.DrawLine(pen11, rectangle.X + 1, rectangle.Bottom + 2, rectangle.Right - 2, rectangle.Bottom + 2);

				}

				using (Pen pen12 = new Pen(Color.FromArgb(5, black)))

				{

					g.DrawLine(pen12, rectangle.X + 1, rectangle.Bottom + 3, rectangle.Right - 2, rectangle.Bottom + 3);

				}

				Rectangle rectangle4 = new Rectangle(rectangle.X - 3, rectangle.Bottom + 1, 4, 1);

				int[] array3 = new int[]

				{

					3,

					2,

					1

				};

				int[] array4 = new int[]

				{

					26,

					17,

					7

				};

				for (int j = 0; j < 3; j++)

				{

					using (Brush brush6 = new LinearGradientBrush(rectangle4, Color.FromArgb(array3[j], black), Color.FromArgb(array4[j], black), LinearGradientMode.Horizontal))

					{

						g.FillRectangle(brush6, rectangle4);

					}

					rectangle4.Offset(0, 1);

				}

				array3 = new int[]

				{

					25,

					15,

					5

				};

				rectangle4 = new Rectangle(rectangle.Right - 1, rectangle.Bottom + 1, 4, 1);

				for (int k = 0; k < 3; k++)

				{

					using (Brush brush7 = new LinearGradientBrush(rectangle4, Color.FromArgb(array3[k], black), Color.Transparent, LinearGradientMode.Horizontal))

					{

						g.FillRectangle(brush7, rectangle4);

					}

					rectangle4.Offset(0, 1);

				}

			}

			// The foreground rectangle is computed from the original bounds (inset 4 by 3), not
			// from the shrunken painting rectangle.
			this.DrawBarGroupButtonForeground(g, panel, Rectangle.Inflate(bounds, -4, -3), text, image, state, formatStyle, font);

			return;

		}



		/// <summary>
		/// Draws nothing. The per-state border strokes come from DrawBarGroupButton and
		/// DrawBarGroupButtonBackground.
		/// </summary>
		public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)

		{

		}



		/// <summary>
		/// The outline sits 3 pixels in horizontally and 2 vertically. The gradient fill goes one
		/// pixel further in on each side.
		/// </summary>
		public override void DrawResizeBar(Graphics g, UIPanelBase panel, Rectangle bounds)

		{

			Rectangle rectangle = bounds;

			rectangle.Inflate(-3, -2);

			using (Pen pen = new Pen(this.PanelStyles.a(PanelColors.Border)))

			{

				Janus.Windows.UI.JNSCB.a(g, pen, rectangle);

			}

			rectangle.Inflate(-1, -1);

			Rectangle rectangle2 = rectangle;

			// The brush rectangle starts one pixel above the filled area and ends at the same
			// bottom, so the gradient start falls just outside the painted area.
			rectangle2.Y--;

			rectangle2.Height++;

			using (Brush brush = new LinearGradientBrush(rectangle2, this.PanelStyles.a(PanelColors.OutlookResizeBar), this.PanelStyles.a(PanelColors.OutlookResizeBarGradient), LinearGradientMode.Vertical))

			{

				g.FillRectangle(brush, rectangle);

			}

			return;

		}



		/// <summary>
		/// An empty borderColor falls back to the style table's Border color.
		/// </summary>
		public override void DrawTabStrip(Graphics g, System.Windows.Forms.Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)

		{

			if (borderColor.IsEmpty)

			{

				borderColor = GetPanelStyles().a(PanelColors.Border);

			}

			this.a(g, sender, bounds, GetPanelStyles().a(PanelColors.AutoHideStrip), GetPanelStyles().a(PanelColors.AutoHideStripGradient));

			using (Pen pen = new Pen(borderColor))

			{

				// A Top-docked strip gets its border line on the bottom row. Every other dock
				// style gets it on the top row.
				if (dockStyle == PanelDockStyle.Top)

				{

					g.DrawLine(pen, new Point(bounds.X, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));

				}

				else

				{

					g.DrawLine(pen, bounds.Location, new Point(bounds.Right - 1, bounds.Top));

				}

			}

			return;

		}



		/// <summary>
		/// Only the Hot state with a non-empty size is drawn here. Other states go to the base
		/// method, and a Hot tab with zero width or height draws nothing.
		/// </summary>
		public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, System.Windows.Forms.TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)

		{

			if (state == ButtonState.Hot)

			{

				if (bounds.Width > 0 && bounds.Height > 0)

				{

					// The tab path uses bounds narrowed by 2 on each side. The gradient brush
					// covers bounds narrowed by 3, then grown by 1, so it spans the path's width
					// and one pixel beyond it vertically.
					bounds.Inflate(-2, 0);

					SmoothingMode smoothingMode = g.SmoothingMode;

					using (GraphicsPath graphicsPath = this.CreateTabPath(bounds, alignment))

					{

						bounds.Inflate(-1, 0);

						using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.tabHotColor, this.tabHotGradientColor, LinearGradientMode.Vertical))

						{

							g.FillPath(linearGradientBrush, graphicsPath);

						}

						Pen pen = new Pen(panel.GetBorderPanelColor());

						// Anti-aliasing is switched on after the gradient fill, so only the
						// outline and the highlight are smoothed. The original mode is restored at
						// the end.
						g.SmoothingMode = SmoothingMode.AntiAlias;

						g.DrawPath(pen, graphicsPath);

						pen.Dispose();

					}

					formatStyle.DisposeInternal();

					// A second path, built from bounds narrowed by 3 and one pixel shorter, is
					// stroked in white at alpha 204 just inside the outline.
					using (Pen pen2 = new Pen(Color.FromArgb(204, Color.White)))

					{

						bounds.Height--;

						GraphicsPath graphicsPath2 = this.CreateTabPath(bounds, alignment);

						g.DrawPath(pen2, graphicsPath2);

						graphicsPath2.Dispose();

					}

					g.SmoothingMode = smoothingMode;

					return;

				}

			}

			else

			{

				base.DrawTabHorizontalBackground(g, panel, alignment, formatStyle, state, bounds);

			}

			return;

		}



		/// <summary>
		/// The rectangle is first moved off the strip edge. A top strip shifts down 4, a bottom
		/// strip shifts up 1, and both lose 3 in height. For example, Y = 0 and Height = 24 become
		/// Y = 4, Height = 21 on a top strip, or Y = -1, Height = 21 on a bottom strip.
		/// </summary>
		internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)

		{

			if (isTopStrip)

			{

				bounds.Y += 4;

				bounds.Height -= 3;

			}

			else

			{

				bounds.Y--;

				bounds.Height -= 3;

			}

			// Normal gets a plain filled tab with a border. Hot gets the hot button look. Selected
			// gets the pressed button look. Any other state draws nothing.
			ButtonState buttonState = state;

			if (buttonState != ButtonState.Normal)

			{

				if (buttonState != ButtonState.Hot)

				{

					if (buttonState != ButtonState.Selected)

					{

						return;

					}

					using (Brush brush = new SolidBrush(this.pressedBackColor))

					{

						g.FillRectangle(brush, bounds);

					}

					using (Brush brush2 = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.pressedBorderColor, this.pressedBorderGradientColor, LinearGradientMode.Vertical))

					{

						using (Pen pen = new Pen(brush2))

						{

							Janus.Windows.UI.JNSCB.a(g, pen, bounds);

						}

					}

					int[] array = new int[]

					{

						125,

						45,

						28,

						12

					};

					int[] array2 = new int[]

					{

						90,

						0,

						0,

						0

					};

					for (int i = 0; i < 4; i++)

					{

						bounds.Inflate(-1, -1);

						using (Brush brush3 = new LinearGradientBrush(bounds, Color.FromArgb(array[i], this.pressedBorderColor), Color.FromArgb(array2[i], this.pressedBorderGradientColor), LinearGradientMode.Vertical))

						{

							using (Pen pen2 = new Pen(brush3))

							{

								Janus.Windows.UI.JNSCB.a(g, pen2, bounds);

							}

						}

					}

					return;

				}

				using (Pen pen3 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen3, bounds);

				}

				bounds.Inflate(-1, -1);

				using (Brush brush4 = new SolidBrush(this.hotBackColor))

				{

					g.FillRectangle(brush4, bounds);

				}

				Janus.Windows.UI.JNSCP.DrawOuterGlowBackground2(g, bounds, this.hotGlowColor, this.glowHighlightColor);

				using (Pen pen4 = new Pen(this.hotInnerBorderColor))

				{

					g.DrawLine(pen4, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);

					g.DrawLine(pen4, bounds.X, bounds.Y + 1, bounds.X, bounds.Bottom - 2);

					g.DrawLine(pen4, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);

					g.DrawLine(pen4, bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Y + 1);

				}

			}

			else

			{

				Color color = GetPanelStyles().a(PanelColors.Border);

				// The caller's formatStyle is changed here, so it keeps the Vertical gradient mode
				// after the call.
				formatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;

				Janus.Windows.UI.JNSCB.a(g, formatStyle, bounds, bounds);

				using (Pen pen5 = new Pen(color))

				{

					Janus.Windows.UI.JNSCB.a(g, pen5, bounds);

				}

			}

			return;

		}



		/// <summary>
		/// This is the vertical counterpart of DrawAutoHideTabHorizontalBackground. A left strip
		/// shifts right 4, a right strip shifts left 1, and both lose 3 in width. The Normal fill
		/// uses a Horizontal gradient mode, which is written into the caller's formatStyle.
		/// </summary>
		internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)

		{

			if (isLeftStrip)

			{

				bounds.X += 4;

				bounds.Width -= 3;

			}

			else

			{

				bounds.X--;

				bounds.Width -= 3;

			}

			ButtonState buttonState = state;

			if (buttonState != ButtonState.Normal)

			{

				if (buttonState != ButtonState.Hot)

				{

					if (buttonState != ButtonState.Selected)

					{

						return;

					}

					using (Brush brush = new SolidBrush(this.pressedBackColor))

					{

						g.FillRectangle(brush, bounds);

					}

					using (Brush brush2 = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.pressedBorderColor, this.pressedBorderGradientColor, LinearGradientMode.Vertical))

					{

						using (Pen pen = new Pen(brush2))

						{

							Janus.Windows.UI.JNSCB.a(g, pen, bounds);

						}

					}

					int[] array = new int[]

					{

						125,

						45,

						28,

						12

					};

					int[] array2 = new int[]

					{

						90,

						0,

						0,

						0

					};

					for (int i = 0; i < 4; i++)

					{

						bounds.Inflate(-1, -1);

						using (Brush brush3 = new LinearGradientBrush(bounds, Color.FromArgb(array[i], this.pressedBorderColor), Color.FromArgb(array2[i], this.pressedBorderGradientColor), LinearGradientMode.Vertical))

						{

							using (Pen pen2 = new Pen(brush3))

							{

								Janus.Windows.UI.JNSCB.a(g, pen2, bounds);

							}

						}

					}

					return;

				}

				using (Pen pen3 = new Pen(this.PanelStyles.a(PanelColors.Border)))

				{

					Janus.Windows.UI.JNSCB.a(g, pen3, bounds);

				}

				bounds.Inflate(-1, -1);

				using (Brush brush4 = new SolidBrush(this.hotBackColor))

				{

					g.FillRectangle(brush4, bounds);

				}

				Janus.Windows.UI.JNSCP.DrawOuterGlowBackground2(g, bounds, this.hotGlowColor, this.glowHighlightColor);

				using (Pen pen4 = new Pen(this.hotInnerBorderColor))

				{

					g.DrawLine(pen4, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);

					g.DrawLine(pen4, bounds.X, bounds.Y + 1, bounds.X, bounds.Bottom - 2);

					g.DrawLine(pen4, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);

					g.DrawLine(pen4, bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Y + 1);

				}

			}

			else

			{

				Color color = GetPanelStyles().a(PanelColors.Border);

				formatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;

				Janus.Windows.UI.JNSCB.a(g, formatStyle, bounds, bounds);

				using (Pen pen5 = new Pen(color))

				{

					Janus.Windows.UI.JNSCB.a(g, pen5, bounds);

				}

			}

			return;

		}



		/// <summary>
		/// Calls DrawBackground with a null sender, so nothing is filled when the panel manager is
		/// null. The FloatingWindowBorder outline is then drawn over the same rectangle.
		/// </summary>
		public override void DrawFloatingBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)

		{

			this.DrawBackground(g, null, borderRect);

			Pen pen = new Pen(this.PanelStyles.a(PanelColors.FloatingWindowBorder));

			Janus.Windows.UI.JNSCB.a(g, pen, borderRect);

			pen.Dispose();

		}



		/// <summary>
		/// The office painter is built once in the constructor from the manager's scheme and custom
		/// color. It supplies the checked, hot and pressed backgrounds for MDI tabs, active
		/// captions and caption buttons.
		/// </summary>
		private Janus.Windows.UI.JNSCP officePainter;
		private int yl;



		/// <summary>
		/// This and the other eleven color fields are set only by LoadSchemeColors. They stay
		/// Color.Empty if the scheme value matches none of the handled cases.
		/// </summary>
		private Color selectedBackColor;



		private Color selectedGlowColor;



		private Color hotBackColor;



		private Color hotGlowColor;



		private Color pressedBackColor;



		private Color pressedBorderColor;



		private Color pressedBorderGradientColor;



		private Color selectedInnerBorderColor;



		private Color hotInnerBorderColor;



		private Color tabHotColor;



		private Color tabHotGradientColor;



		private Color glowHighlightColor;

	}

}
