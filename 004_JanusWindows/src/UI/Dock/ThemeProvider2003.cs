/*
 * Restyles the ThemeProvider2005 panel theme by taking each element's colors from fixed
 * PanelColorScheme entries, or from the renderer for auto-hide tabs and the tab strip, rather than
 * from the styles callers pass in. Most overrides either build a fresh UIFormatStyle from those
 * colors or overwrite the caller's one. They then hand drawing to the base method of the same
 * name. The rest call the base DrawGradientBackground helpers or static BaseThemeProvider routines
 * directly. Panel buttons, selected tabs and bar-group buttons choose their colors by testing
 * ButtonState flags in a fixed order.
 */
#region Using directives

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Tab;

#endregion

namespace Janus.Windows.UI.Dock
{
	internal class ThemeProvider2003 : ThemeProvider2005
	{
		#region Construction

		/// <summary>
		/// Uses the protected base constructor, whose body does not assign _renderer, and then
		/// creates the renderer here. The second argument is true, where ThemeProvider2005's public
		/// constructor passes false. The manager's OfficeColorScheme and OfficeCustomColor go to
		/// the renderer as well.
		/// </summary>
		internal ThemeProvider2003(UIPanelManager manager)
			: base(manager, false)
		{
			_renderer = new PanelOfficeRenderer(PanelVisualStyle.VS2005, true, PanelManager,
			                                               manager.OfficeColorScheme, manager.OfficeCustomColor);
		}

		#endregion

		#region Functions

		/// <summary>
		/// The colors in captionFormatStyle are not used. An active panel gets the ActiveCaption
		/// pair whatever captionStyle is. Otherwise Dark and Light map to their own pairs and every
		/// other style falls to the plain Caption pair. The new style then goes to the base method,
		/// which decides how to paint it.
		/// </summary>
		public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel,
		                                                Rectangle captionBounds, UIFormatStyle captionFormatStyle)
		{
			UIFormatStyle formatStyle = new UIFormatStyle();

			if (panel.IsActive)
			{
				formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.ActiveCaption);
				formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.ActiveCaptionGradient);
			}
			else
			{
				switch (captionStyle)
				{
					case PanelCaptionStyle.Dark:
						formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.DarkCaption);
						formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.DarkCaptionGradient);
						break;
					case PanelCaptionStyle.Light:
						formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.LightCaption);
						formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.LightCaptionGradient);
						break;
					default:
						formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.Caption);
						formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.CaptionGradient);
						break;
				}
			}

			base.DrawPanelCaptionBackground(g, captionStyle, panel, captionBounds, formatStyle);
		}

		/// <summary>
		/// Splitter areas use the sender overload of DrawGradientBackground, so the horizontal
		/// gradient is aligned to the container rather than to rect.
		/// </summary>
		public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
		{
			DrawGradientBackground(g, sender, rect, PanelColorScheme.GetColors(PanelColors.Splitter),
			                       PanelColorScheme.GetColors(PanelColors.SplitterGradient));
		}

		/// <summary>
		/// The strip and its corners share one color pair, so a corner matches the strips it joins
		/// whatever the dock side.
		/// </summary>
		internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds,
		                                                   AutoHideStripDock stripDock)
		{
			DrawGradientBackground(g, sender, bounds, PanelColorScheme.GetColors(PanelColors.AutoHideStrip),
			                       PanelColorScheme.GetColors(PanelColors.AutoHideStripGradient));
		}

		/// <summary>
		/// Same pair as the strip background; cornerAlignment does not affect the colors.
		/// </summary>
		internal override void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds,
		                                               ContentAlignment cornerAlignment)
		{
			DrawGradientBackground(g, sender, bounds, PanelColorScheme.GetColors(PanelColors.AutoHideStrip),
			                       PanelColorScheme.GetColors(PanelColors.AutoHideStripGradient));
		}

		/// <summary>
		/// Flags are tested in priority order: Pressed wins over Hot, and Hot wins over Disabled. A
		/// disabled button changes only its text color, and a button with none of these flags sets
		/// no state colors at all.
		/// </summary>
		public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel,
		                                     PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state,
		                                     Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
		{
			UIFormatStyle formatStyle = new UIFormatStyle();
			bool pressed = (state & ButtonState.Pressed) == ButtonState.Pressed;
			bool hot = (state & ButtonState.Hot) == ButtonState.Hot;
			bool disabled = (state & ButtonState.Disabled) == ButtonState.Disabled;

			if (pressed)
			{
				formatStyle.ForeColor = PanelColorScheme.GetColors(PanelColors.PressedElementText);
				formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.PressedElement);
				formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.PressedElementGradient);
			}
			else if (hot)
			{
				formatStyle.ForeColor = PanelColorScheme.GetColors(PanelColors.HotElementText);
				formatStyle.BackColor = PanelColorScheme.GetColors(PanelColors.HotElement);
				formatStyle.BackColorGradient = PanelColorScheme.GetColors(PanelColors.HotElementGradient);
			}
			else if (disabled)
			{
				formatStyle.ForeColor = PanelColorScheme.GetColors(PanelColors.DisabledText);
			}

			// The base receives the result of Combine on the caption style, not the bare state
			// style.
			formatStyle = captionFormatStyle.Combine(formatStyle);

			base.DrawPanelButton(g, titleStyle, panel, buttonType, buttonBounds, state, font, formatStyle, buttonImage);
		}

		/// <summary>
		/// Only a tab that has a panel and whose state is exactly Selected or Pressed is drawn as a
		/// filled outline. The test is equality, so a combined value such as Selected|Hot does not
		/// match. Every other tab gets only a separator line and no background fill.
		/// </summary>
		public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment,
		                                                 UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
		{
			// A zero or negative size returns before any path or brush is created.
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			if (panel != null)
			{
				if (state == ButtonState.Selected || state == ButtonState.Pressed)
				{
					// The path is built on bounds one pixel wider on each side, and then the
					// inflate is undone. Example: (10,0,60,20) gives a path over (9,0,62,20).
					// Rectangle is a struct passed by value, so the caller's rectangle is
					// unchanged either way.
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

					// The fill is always solid SelectedTab and the outline is Border.
					// formatStyle's colors are not read here.
					Brush brush = new SolidBrush(PanelColorScheme.GetColors(PanelColors.SelectedTab));
					g.FillPath(brush, path);
					brush.Dispose();

					Pen pen = new Pen(PanelColorScheme.GetColors(PanelColors.Border));
					g.DrawPath(pen, path);
					pen.Dispose();
					path.Dispose();

					formatStyle.InvalidateCachedValues();
					// Returning here means no separator is drawn over a selected tab.
					return;
				}
			}
			// The separator moves one pixel down for bottom-aligned tabs and one pixel up for
			// top-aligned ones, and is drawn in TabSeparator color.
			if (alignment != TabAlignment.Top)
			{
				bounds.Y += 1;
			}
			else
			{
				bounds.Y -= 1;
			}

			DrawSeparator(g, PanelColorScheme.GetColors(PanelColors.TabSeparator), bounds);
		}


		/// <summary>
		/// This writes the renderer's AutoHideTab pair into the caller's formatStyle, so the object
		/// passed in keeps these colors after the call. The base then fills a gradient when
		/// AutoHideTabGradient is non-empty, and a solid color otherwise.
		/// </summary>
		internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel,
		                                                           UIFormatStyle formatStyle, ButtonState state,
		                                                           Rectangle bounds, bool isTopStrip)
		{
			formatStyle.BackColor = _renderer.GetColor(PanelColors.AutoHideTab);
			formatStyle.BackColorGradient = _renderer.GetColor(PanelColors.AutoHideTabGradient);

			base.DrawAutoHideTabHorizontalBackground(g, panel, formatStyle, state, bounds, isTopStrip);
		}


		/// <summary>
		/// Same color override as the horizontal version, before the base draws the left- or
		/// right-shaped tab.
		/// </summary>
		internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel,
		                                                         UIFormatStyle formatStyle, ButtonState state,
		                                                         Rectangle bounds, bool isLeftStrip)
		{
			formatStyle.BackColor = _renderer.GetColor(PanelColors.AutoHideTab);
			formatStyle.BackColorGradient = _renderer.GetColor(PanelColors.AutoHideTabGradient);

			base.DrawAutoHideTabVerticalBackground(g, panel, formatStyle, state, bounds, isLeftStrip);
		}

		/// <summary>
		/// Every state gets the same Border-colored rectangle; state is not consulted.
		/// </summary>
		public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds,
		                                              ButtonState state)
		{
			Color borderColor = PanelColorScheme.GetColors(PanelColors.Border);
			Pen borderPen = new Pen(borderColor);
			DrawingHelper.DrawRectangle(g, borderPen, bounds);
			borderPen.Dispose();
		}

		/// <summary>
		/// State maps to one of four color pairs. Selected together with Hot counts as down,
		/// Selected alone as selected, and Hot alone as hot. Pressed without Selected or Hot counts
		/// as down, and anything else uses the OutlookButton pair. Selected is tested first, so
		/// Selected|Pressed without Hot is drawn as selected.
		/// </summary>
		public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds,
		                                                  ButtonState state, UIFormatStyle formatStyle)
		{
			bool selected = false;
			bool hot = false;
			bool down = false;
			UIFormatStyle style = new UIFormatStyle();
			if ((state & ButtonState.Selected) != 0)
			{
				if ((state & ButtonState.Hot) != 0)
				{
					down = true;
				}
				else
				{
					selected = true;
				}
			}
			else if ((state & ButtonState.Hot) != 0)
			{
				hot = true;
			}
			else if ((state & ButtonState.Pressed) != 0)
			{
				down = true;
			}

			if (down)
			{
				style.BackColor = PanelColorScheme.GetColors(PanelColors.PressedElement);
				style.BackColorGradient = PanelColorScheme.GetColors(PanelColors.PressedElementGradient);
			}
			else if (selected)
			{
				style.BackColor = PanelColorScheme.GetColors(PanelColors.SelectedElement);
				style.BackColorGradient = PanelColorScheme.GetColors(PanelColors.SelectedElementGradient);
			}
			else if (hot)
			{
				style.BackColor = PanelColorScheme.GetColors(PanelColors.HotElement);
				style.BackColorGradient = PanelColorScheme.GetColors(PanelColors.HotElementGradient);
			}
			else
			{
				style.BackColor = PanelColorScheme.GetColors(PanelColors.OutlookButton);
				style.BackColorGradient = PanelColorScheme.GetColors(PanelColors.OutlookButtonGradient);
			}

			// The caller's formatStyle is replaced by the new style. The base draws a gradient
			// when the chosen gradient color is non-empty, and a solid fill otherwise.
			base.DrawBarGroupButtonBackground(g, panel, bounds, state, style);
		}

		/// <summary>
		/// As with the auto-hide tabs, the renderer's TabStrip pair is written into the caller's
		/// formatStyle before the base paints the strip and its border line.
		/// </summary>
		public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle,
		                                  Color borderColor, PanelDockStyle dockStyle)
		{
			formatStyle.BackColor = _renderer.GetColor(PanelColors.TabStrip);
			formatStyle.BackColorGradient = _renderer.GetColor(PanelColors.TabStripGradient);

			base.DrawTabStrip(g, sender, bounds, formatStyle, borderColor, dockStyle);
		}

		/// <summary>
		/// Caption and panel borders both use the scheme's Border color, not the panel's own
		/// BorderColor.
		/// </summary>
		public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
		{
			Color borderColor = PanelColorScheme.GetColors(PanelColors.Border);

			BaseThemeProvider.DrawCaptionBorder(g, captionBounds, borderColor);
		}

		public override void DrawPanelBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
		{
			BaseThemeProvider.DrawBorder(g, borderRect, PanelColorScheme.GetColors(PanelColors.Border));
		}


		/// <summary>
		/// Resize bars use the overload without a sender, so their gradient runs vertically within
		/// bounds instead of across the container.
		/// </summary>
		public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			DrawGradientBackground(g, bounds, PanelColorScheme.GetColors(PanelColors.OutlookResizeBar),
			                       PanelColorScheme.GetColors(PanelColors.OutlookResizeBarGradient));
		}

		#endregion
	}
}
