/*
 * Paints docking-panel parts (captions, caption buttons, state buttons, splitter, tab strips and
 * borders) by overriding drawing methods of Janusp. Most overrides read colors from this.b().a by
 * PanelColors key. Some build a fresh UIFormatStyle from them and pass it to the matching base
 * method; the others draw straight onto the Graphics with GDI+ pens, brushes and paths, disposing
 * each after use. The constructor sets wz to a Janusm built for PanelVisualStyle.Office2003.
 */
namespace Janus.Windows.UI.Dock
{
	internal class Janusr : Janusp
	{
		/// <summary>
		/// Caption background: the incoming formatStyle is not used, and base receives a new style
		/// holding only BackColor and BackColorGradient.
		/// </summary>
		public override void a(global::System.Drawing.Graphics graphics, PanelCaptionStyle captionStyle, UIPanelBase panel, global::System.Drawing.Rectangle bounds, UIFormatStyle formatStyle)
		{
			UIFormatStyle style = new UIFormatStyle();
			// Both tests must hold; a panel that holds focus but has RealUseActiveCaptionStyle
			// false still falls through to the colors for captionStyle.
			if ((((global::System.Windows.Forms.Control)panel).ContainsFocus && panel.RealUseActiveCaptionStyle))
			{
				style.BackColor = this.b().a(PanelColors.ActiveCaption);
				style.BackColorGradient = this.b().a(PanelColors.ActiveCaptionGradient);
			}
			else
			{
				PanelCaptionStyle selectedStyle = captionStyle;
				switch (selectedStyle)
				{
					case PanelCaptionStyle.Dark:
					style.BackColor = this.b().a(PanelColors.DarkCaption);
					style.BackColorGradient = this.b().a(PanelColors.DarkCaptionGradient);
					break;
					case PanelCaptionStyle.Light:
					style.BackColor = this.b().a(PanelColors.LightCaption);
					style.BackColorGradient = this.b().a(PanelColors.LightCaptionGradient);
					break;
					default:
					style.BackColor = this.b().a(PanelColors.Caption);
					style.BackColorGradient = this.b().a(PanelColors.CaptionGradient);
					break;
				}
			}
			base.a(graphics, captionStyle, panel, bounds, style);
		}
		/// <summary>
		/// Caption button: when state has both Pressed and Hot, the pressed colors win; with
		/// neither flag the new style stays empty before formatStyle.a is applied.
		/// </summary>
		public override void a(global::System.Drawing.Graphics graphics, PanelCaptionStyle captionStyle, UIPanelBase panel, Janusq button, global::System.Drawing.Rectangle bounds, ButtonState state, global::System.Drawing.Font font, UIFormatStyle formatStyle, global::System.Drawing.Image image)
		{
			UIFormatStyle style = new UIFormatStyle();
			bool pressed = ((state & ButtonState.Pressed) == ButtonState.Pressed);
			bool hot = ((state & ButtonState.Hot) == ButtonState.Hot);
			if (pressed)
			{
				style.ForeColor = this.b().a(PanelColors.PressedElementText);
				style.BackColor = this.b().a(PanelColors.PressedElement);
				style.BackColorGradient = this.b().a(PanelColors.PressedElementGradient);
			}
			else
			{
				if (hot)
				{
					style.ForeColor = this.b().a(PanelColors.HotElementText);
					style.BackColor = this.b().a(PanelColors.HotElement);
					style.BackColorGradient = this.b().a(PanelColors.HotElementGradient);
				}
			}
			// The result of formatStyle.a(style) replaces style, so base gets that result rather
			// than the colors set above.
			style = formatStyle.a(style);
			base.a(graphics, captionStyle, panel, button, bounds, state, font, style, image);
		}
		/// <summary>
		/// Mapping: Selected with Hot counts as pressed, Selected alone as selected, Hot alone as
		/// hot, and Pressed counts only when neither Selected nor Hot is set; e.g. Hot|Pressed gets
		/// the hot colors. Any other state gets the OutlookButton colors.
		/// </summary>
		public override void a(global::System.Drawing.Graphics graphics, UIPanelBase panel, global::System.Drawing.Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
		{
			bool selected = false;
			bool hot = false;
			bool pressed = false;
			UIFormatStyle style = new UIFormatStyle();
			if ((state & ButtonState.Selected) != 0)
			{
				if ((state & ButtonState.Hot) != 0)
				{
					pressed = true;
				}
				else
				{
					selected = true;
				}
			}
			else
			{
				if ((state & ButtonState.Hot) != 0)
				{
					hot = true;
				}
				else
				{
					if ((state & ButtonState.Pressed) != 0)
					{
						pressed = true;
					}
				}
			}
			if (pressed)
			{
				style.BackColor = this.b().a(PanelColors.PressedElement);
				style.BackColorGradient = this.b().a(PanelColors.PressedElementGradient);
			}
			else
			{
				if (selected)
				{
					style.BackColor = this.b().a(PanelColors.SelectedElement);
					style.BackColorGradient = this.b().a(PanelColors.SelectedElementGradient);
				}
				else
				{
					if (hot)
					{
						style.BackColor = this.b().a(PanelColors.HotElement);
						style.BackColorGradient = this.b().a(PanelColors.HotElementGradient);
					}
					else
					{
						style.BackColor = this.b().a(PanelColors.OutlookButton);
						style.BackColorGradient = this.b().a(PanelColors.OutlookButtonGradient);
					}
				}
			}
			base.a(graphics, panel, bounds, state, style);
		}
		public override void b(global::System.Drawing.Graphics graphics, UIPanelBase panel, global::System.Drawing.Rectangle bounds)
		{
			// Always fills with the dark caption pair, whatever panel is passed.
			this.b(graphics, bounds, this.b().a(PanelColors.DarkCaption), this.b().a(PanelColors.DarkCaptionGradient));
		}
		public override void a(global::System.Drawing.Graphics graphics, global::System.Drawing.Rectangle bounds)
		{
			global::System.Drawing.Brush brush = new global::System.Drawing.SolidBrush(this.b().a(PanelColors.Splitter));
			graphics.FillRectangle(brush, bounds);
			brush.Dispose();
		}
		/// <summary>
		/// Nothing is drawn when bounds has zero or negative width or height.
		/// </summary>
		public override void a(global::System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, global::System.Drawing.Rectangle bounds)
		{
			if ((bounds.Width > 0 && bounds.Height > 0))
			{
				if (!((object)panel == null))
				{
					// Equality tests, so a combined state such as Selected|Hot skips the path and
					// takes the fallback below.
					if (state == ButtonState.Selected || state == ButtonState.Pressed)
					{
						// The path rectangle is one pixel wider on each side and starts one pixel
						// higher, but keeps the same bottom: bounds (10,20,30,15) gives
						// (9,19,32,16), bottom 35 both times.
						bounds.Inflate(1, 1);
						bounds.Height--;
						global::System.Drawing.Drawing2D.GraphicsPath path;
						path = this.e(bounds);
						bounds.Height++;
						bounds.Inflate(-1, -1);
						// The gradient runs from CaptionGradient at the top to Caption at the
						// bottom, the reverse of the caption pair order used elsewhere.
						global::System.Drawing.Drawing2D.LinearGradientBrush brush = new global::System.Drawing.Drawing2D.LinearGradientBrush(global::System.Drawing.Rectangle.Inflate(bounds, 1, 1), this.b().a(PanelColors.CaptionGradient), this.b().a(PanelColors.Caption), global::System.Drawing.Drawing2D.LinearGradientMode.Vertical);
						graphics.FillPath(brush, path);
						brush.Dispose();
						global::System.Drawing.Pen pen = new global::System.Drawing.Pen(this.b().a(PanelColors.Border));
						// Smoothing is switched to anti-alias only for the outline and then
						// restored, so later drawing on this Graphics is unaffected.
						global::System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
						graphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
						graphics.DrawPath(pen, path);
						graphics.SmoothingMode = oldSmoothingMode;
						pen.Dispose();
						path.Dispose();
						formatStyle.ab();
						return;
					}
				}
				// Fallback for a null panel or any other state: the area is moved down one pixel
				// and passed to this.a with Color.Empty.
				bounds.Y = bounds.Y + 1;
				this.a(graphics, global::System.Drawing.Color.Empty, bounds);
			}
		}
		public override void a(global::System.Drawing.Graphics graphics, UIPanelBase panel, global::System.Drawing.Rectangle bounds)
		{
			global::System.Drawing.Color borderColor = this.b().a(PanelColors.Border);
			Janusa.b(graphics, bounds, borderColor);
		}
		public override void a(global::System.Drawing.Graphics graphics, global::System.Drawing.Rectangle bounds, UIFormatStyle formatStyle, global::System.Drawing.Color backColor, PanelDockStyle dockStyle)
		{
			global::System.Drawing.Pen pen = new global::System.Drawing.Pen(this.b().a(PanelColors.Border));
			// With Top docking the gradient order is reversed and the border line sits on the last
			// pixel row (Bottom - 1); for every other dock style it runs along the top row.
			if (dockStyle == PanelDockStyle.Top)
			{
				this.b(graphics, bounds, this.b().a(PanelColors.TabStripGradient), this.b().a(PanelColors.TabStrip));
				graphics.DrawLine(pen, new global::System.Drawing.Point(bounds.X, (bounds.Bottom - 1)), new global::System.Drawing.Point((bounds.Right - 1), (bounds.Bottom - 1)));
			}
			else
			{
				this.b(graphics, bounds, this.b().a(PanelColors.TabStrip), this.b().a(PanelColors.TabStripGradient));
				graphics.DrawLine(pen, bounds.Location, new global::System.Drawing.Point((bounds.Right - 1), bounds.Top));
			}
			pen.Dispose();
		}
		public override void a(global::System.Drawing.Graphics graphics, UIPanelBase panel, global::System.Drawing.Rectangle bounds, ButtonState state)
		{
			global::System.Drawing.Color borderColor = this.b().a(PanelColors.Border);
			global::System.Drawing.Pen pen = new global::System.Drawing.Pen(borderColor);
			// The pen is built here and disposed after Janusf.a returns.
			global::Janus.Windows.UI.Janusf.a(graphics, pen, bounds);
			pen.Dispose();
		}
		public override void d(global::System.Drawing.Graphics graphics, UIPanelBase panel, global::System.Drawing.Rectangle bounds)
		{
			Janusa.a(graphics, bounds, this.b().a(PanelColors.Border));
		}
		internal Janusr(UIPanelManager manager) : base(manager, false)
		{
			// The base constructor receives false and the manager; wz is then replaced with a
			// Janusm for Office2003 with true.
			this.wz = new Janusm(PanelVisualStyle.Office2003, true);
		}
	}
}
