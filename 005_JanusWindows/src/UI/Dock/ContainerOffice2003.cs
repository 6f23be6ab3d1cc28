/*
 * Two panel-container renderers for the docking framework look up colors in a PanelColorTable
 * built for their visual style, and pass drawing on to their base renderers. The Office 2003
 * renderer overrides caption, button, tab, tab strip, resize bar, border and background drawing.
 * Most of these overrides map the panel or button state to a pair of color-table entries, put them
 * into a UIFormatStyle, and call the base method. A few draw directly with GDI+ brushes and pens
 * that they dispose themselves. The standard renderer only sets its color table in its constructor
 * and inherits all drawing from ContainerRendererBase.
 */
namespace Janus.Windows.UI.Dock
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;

/// <summary>
/// Office 2003 look for docked panel containers, layered over ContainerOfficeRendererBase, which
/// does the actual shape drawing for most parts.
/// </summary>
internal class ContainerOffice2003 : ContainerOfficeRendererBase
	{
        #region Constructors
		internal ContainerOffice2003(UIPanelManager manager) : base(manager,false)
        {
            // Every GetColorTable lookup in the overrides below is made after this field is set to
            // the Office2003 table.
            this.colorTable = new PanelColorTable(PanelVisualStyle.Office2003,true);
        }
		#endregion

        #region Public methods

        public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            // A fresh style is built here and passed to the base call in place of
            // captionFormatStyle, so only the two back colors chosen below reach the base drawing.
            UIFormatStyle style = new UIFormatStyle();
            // Focus on the active panel takes precedence over the caption style: a focused, active
            // Dark-style panel gets ActiveCaption colors, not DarkCaption.
            if (panel.ContainsFocus && panel.IsActivePanel())
            {
                style.BackColor = this.GetColorTable().GetColor(PanelColors.ActiveCaption);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.ActiveCaptionGradient);
            }
            else
            {
                switch (captionStyle)
                {
                    case PanelCaptionStyle.Dark:
                        style.BackColor = this.GetColorTable().GetColor(PanelColors.DarkCaption);
                        style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.DarkCaptionGradient);
                        break;

                    case PanelCaptionStyle.Light:
                        style.BackColor = this.GetColorTable().GetColor(PanelColors.LightCaption);
                        style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.LightCaptionGradient);
                        break;

                    // Any caption style other than Dark or Light uses the plain caption colors.
                    default:
                        style.BackColor = this.GetColorTable().GetColor(PanelColors.Caption);
                        style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.CaptionGradient);
                        break;
                }
            }
            base.DrawPanelCaptionBackground(g, captionStyle, panel, captionBounds, style);
        }

        public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
        {
            UIFormatStyle style = new UIFormatStyle();
            // The states are tested in the order pressed, hot, disabled. For example, Pressed|Hot
            // gets the pressed colors, and a disabled button only changes ForeColor, leaving its
            // back colors empty.
            bool flag = (state & ButtonState.Pressed) == ButtonState.Pressed;
            bool flag2 = (state & ButtonState.Hot) == ButtonState.Hot;
            bool flag3 = (state & ButtonState.Disabled) == ButtonState.Disabled;
            if (flag)
            {
                style.ForeColor = this.GetColorTable().GetColor(PanelColors.PressedElementText);
                style.BackColor = this.GetColorTable().GetColor(PanelColors.PressedElement);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.PressedElementGradient);
            }
            else if (flag2)
            {
                style.ForeColor = this.GetColorTable().GetColor(PanelColors.HotElementText);
                style.BackColor = this.GetColorTable().GetColor(PanelColors.HotElement);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.HotElementGradient);
            }
            else if (flag3)
            {
                style.ForeColor = this.GetColorTable().GetColor(PanelColors.DisabledText);
            }
            // The state colors are combined with the caption's own format style, and the combined
            // result is what the base method draws with.
            style = captionFormatStyle.Combine(style);
            base.DrawPanelButton(g, titleStyle, panel, buttonType, buttonBounds, state, font, style, buttonImage);
        }

        public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            // flag marks a selected look, flag2 a hot look, and flag3 a pressed look. Selected|Hot
            // maps to the pressed look, while Hot|Pressed without Selected maps to hot, because
            // Pressed is only checked when neither Selected nor Hot is set.
            bool flag = false;
            bool flag2 = false;
            bool flag3 = false;
            UIFormatStyle style = new UIFormatStyle();
            if ((state & ButtonState.Selected) != 0)
            {
                if ((state & ButtonState.Hot) != 0)
                {
                    flag3 = true;
                }
                else
                {
                    flag = true;
                }
            }
            else if ((state & ButtonState.Hot) != 0)
            {
                flag2 = true;
            }
            else if ((state & ButtonState.Pressed) != 0)
            {
                flag3 = true;
            }
            if (flag3)
            {
                style.BackColor = this.GetColorTable().GetColor(PanelColors.PressedElement);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.PressedElementGradient);
            }
            else if (flag)
            {
                style.BackColor = this.GetColorTable().GetColor(PanelColors.SelectedElement);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.SelectedElementGradient);
            }
            else if (flag2)
            {
                style.BackColor = this.GetColorTable().GetColor(PanelColors.HotElement);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.HotElementGradient);
            }
            else
            {
                // With no Selected, Hot or Pressed bit set, the button gets the resting
                // Outlook-style colors.
                style.BackColor = this.GetColorTable().GetColor(PanelColors.OutlookButton);
                style.BackColorGradient = this.GetColorTable().GetColor(PanelColors.OutlookButtonGradient);
            }
            // The formatStyle argument is not forwarded; the base method receives only the style
            // built here.
            base.DrawBarGroupButtonBackground(g, panel, bounds, state, style);
        }

        public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
            // The resize bar reuses the Dark caption color pair, so it matches dark captions.
            this.FillGradient(g, bounds, this.GetColorTable().GetColor(PanelColors.DarkCaption), this.GetColorTable().GetColor(PanelColors.DarkCaptionGradient));
        }

        /// <summary>
        /// Draws background inside the Panel Container.
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object.</param>
        /// <param name="rect">background area in graphic parameter.</param>
        public override void DrawBackground(Graphics g, Rectangle rect)
        {
            // The whole container area is filled with the Splitter color.
            System.Drawing.Brush brush = new SolidBrush(this.GetColorTable().GetColor(PanelColors.Splitter));
            g.FillRectangle(brush, rect);
            brush.Dispose();
        }

		/// <summary>
		/// Draws background of a horizontal tab.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> object.</param>
		/// <param name="panel">Source Panel object.</param>
		/// <param name="formatStyle"><see cref="UIFormatStyle"/> object.</param>
		/// <param name="state">Button's state drawn.</param>
		/// <param name="bounds">Drawing area.</param>
		public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            // Empty or negative bounds draw nothing.
            if ((bounds.Width > 0) && (bounds.Height > 0))
            {
                // This is an equality test, not a bit test. Only a state of exactly Selected or
                // Pressed, with a non-null panel, gets the filled tab; a combined state such as
                // Selected|Hot falls through to the separator branch.
                if ((panel != null) && ((state == ButtonState.Selected) || (state == ButtonState.Pressed)))
                {
                    // The path is built from bounds grown by one pixel on each side with the
                    // height then reduced by one, after which bounds is restored. For example,
                    // (10,5,40,20) becomes (9,4,42,22), then (9,4,42,21) for the path, and goes
                    // back to (10,5,40,20).
                    bounds.Inflate(1, 1);
                    bounds.Height--;
                    GraphicsPath path = this.GetTabPath(bounds);
                    bounds.Height++;
                    bounds.Inflate(-1, -1);
                    // The brush rectangle is bounds inflated by one pixel, here (9,4,42,22), so it
                    // covers the grown path. The vertical gradient runs from CaptionGradient at
                    // the top to Caption at the bottom.
                    LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.GetColorTable().GetColor(PanelColors.CaptionGradient), this.GetColorTable().GetColor(PanelColors.Caption), LinearGradientMode.Vertical);
                    g.FillPath(brush, path);
                    brush.Dispose();
                    Pen pen = new Pen(this.GetColorTable().GetColor(PanelColors.Border));
                    // The smoothing mode is saved and restored, so anti-aliasing applies only to
                    // this outline and not to later drawing on the same Graphics.
                    SmoothingMode sRGB = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawPath(pen, path);
                    g.SmoothingMode = sRGB;
                    pen.Dispose();
                    path.Dispose();
                    formatStyle.ClearCachedValues();
                }
                else
                {
                    // Tabs that are not selected get only a separator, drawn one pixel lower, with
                    // Color.Empty passed as its color.
                    bounds.Y++;
                    DrawSeparator(g, Color.Empty, bounds);
                }
            }
        }

        public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
        {
            Color lColor = this.GetColorTable().GetColor(PanelColors.Border);
            ContainerRendererBase.DrawRectangle(g, captionBounds, lColor);
        }

        public override void DrawTabStrip(Graphics g, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
        {
            // An empty border color from the caller falls back to the table's Border color.
            if (borderColor.IsEmpty)
            {
                borderColor = this.GetColorTable().GetColor(PanelColors.Border);
            }
            // This changes the caller's formatStyle object. The gradient is forced to vertical,
            // and only the colors the caller left empty are filled in below.
            formatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
            if (formatStyle.BackColor.IsEmpty)
            {
                // A top-docked strip gets the two strip colors swapped, so its gradient runs
                // TabStripGradient to TabStrip instead of TabStrip to TabStripGradient. The two
                // checks are independent, so a caller-set BackColor keeps its value while an empty
                // gradient is still filled.
                if (dockStyle == PanelDockStyle.Top)
                {
                    formatStyle.BackColor = this.GetColorTable().GetColor(PanelColors.TabStripGradient);
                }
                else
                {
                    formatStyle.BackColor = this.GetColorTable().GetColor(PanelColors.TabStrip);
                }
            }
            if (formatStyle.BackColorGradient.IsEmpty)
            {
                if (dockStyle == PanelDockStyle.Top)
                {
                    formatStyle.BackColorGradient = this.GetColorTable().GetColor(PanelColors.TabStrip);
                }
                else
                {
                    formatStyle.BackColorGradient = this.GetColorTable().GetColor(PanelColors.TabStripGradient);
                }
            }
            base.DrawTabStrip(g, bounds, formatStyle, borderColor, dockStyle);
        }


        /// <summary>
        /// The state is ignored, so every button state gets the same rounded Border-colored
        /// outline.
        /// </summary>
        public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
        {
            Color lColor = this.GetColorTable().GetColor(PanelColors.Border);
            Pen lPen = new Pen(lColor);
            GraphicsHelper.DrawRoundRectangle(g, lPen, bounds);
            lPen.Dispose();
        }

        public override void DrawPanelBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
        {
            Color lColor = this.GetColorTable().GetColor(PanelColors.Border);
            ContainerRendererBase.DrawBorderRectangle(g, borderRect, lColor);
        }
		#endregion 
	}

/// <summary>
/// Standard-look container renderer whose only change is selecting the Standard color table.
/// </summary>
internal class ContainerStandard : ContainerRendererBase
	{
        #region Constructors
		internal ContainerStandard(UIPanelManager manager) : base(manager,false)
        {
            this.colorTable = new PanelColorTable(PanelVisualStyle.Standard, true);            
        }
		#endregion
    }
}
