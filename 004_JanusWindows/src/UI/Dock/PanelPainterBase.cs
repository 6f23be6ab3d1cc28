/*
 * Draws the chrome of a docking-panel system with GDI+: panel captions and caption buttons, panel
 * and MDI tabs, borders, resize bars, bar-group buttons and auto-hide strips. A painter is built
 * around a UIPanelManager, which supplies default colors, image spacing, back colors and the
 * text-rendering mode. At construction it also keeps a color scheme and, optionally, a JNSB style
 * object. Composite calls such as DrawTabHorizontal, DrawResizeBar and DrawBarGroupButton run
 * background, foreground and border steps in that order, so each later step paints over the
 * earlier one. Apart from a few static helpers, the drawing methods are virtual, so a subclass can
 * replace one step and keep the rest.
 */
using System.Drawing;
using Janus.Windows.UI.Dock.Internal;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
    /// <summary>
    /// Base painter that owns no controls. Callers pass in the Graphics, the bounds and the format
    /// styles, and it only paints into them.
    /// </summary>
    internal class PanelPainterBase
    {
        /// <summary>
        /// Style object used for the floating-window border color. It stays null when the protected
        /// constructor is called with createScheme false, and then GetPanelStyles returns null
        /// until something assigns it.
        /// </summary>
        protected JNSB PanelStyles;
        /// <summary>
        /// Source of default colors, image space, back colors and settings for almost every method.
        /// It is set once in the constructor.
        /// </summary>
        private UIPanelManager _panelManager;
        /// <summary>
        /// Color scheme taken from the manager at construction. It is used for MDI tab images and
        /// grab-dot colors, and it is handed to the JNSB style object.
        /// </summary>
        protected JanusColorScheme ColorScheme;
        /// <summary>
        /// Read once from the manager. Every SmartTextRenderer here gets its negation, so a later
        /// change on the manager does not affect this painter.
        /// </summary>
        private bool _compatibleTextRendering;

        /// <summary>
        /// Public-facing constructor that always builds the JNSB style object.
        /// </summary>
        internal PanelPainterBase(UIPanelManager manager) : this(manager, true)
        {
        }

        /// <summary>
        /// When createScheme is true, builds a JNSB with the Standard visual style from the scheme
        /// and the manager's office color settings. Otherwise PanelStyles is left unset.
        /// </summary>
        protected PanelPainterBase(UIPanelManager manager, bool createScheme)
        {
            this._panelManager = manager;
            this._compatibleTextRendering = _panelManager.UseCompatibleTextRendering;
            // The scheme must be read before the JNSB is built, because the JNSB constructor takes
            // it as an argument.
            this.ColorScheme = _panelManager.GetJanusColorScheme();
            if (createScheme) PanelStyles = new JNSB(PanelVisualStyle.Standard, false, ColorScheme, manager.OfficeColorScheme, manager.OfficeCustomColor);

        }

        internal JNSB GetPanelStyles()
        {
            return PanelStyles;
        }

        /// <summary>
        /// Fills rect with the manager's default color for the given inner-area style. A style
        /// other than the three handled cases creates no brush, so nothing is painted.
        /// </summary>
        internal virtual void DrawInnerAreaBackground(Graphics g, Control sender, Rectangle rect, PanelInnerAreaStyle style)
        {
            Brush panelBrush = null;
            switch (style)
            {
                case PanelInnerAreaStyle.AppWorkspace:

                    panelBrush = new SolidBrush(_panelManager.GetDefaultColor(PanelColors.InnerWorkspace));
                    break;

                case PanelInnerAreaStyle.ContainerPanel:

                    panelBrush = new SolidBrush(_panelManager.GetDefaultColor(PanelColors.InnerContainer));
                    break;

                case PanelInnerAreaStyle.Window:

                    panelBrush = new SolidBrush(_panelManager.GetDefaultColor(PanelColors.InnerWindow));
                    break;
            }

            if (panelBrush != null)
            {
                g.FillRectangle(panelBrush, rect);
                panelBrush.Dispose();

                panelBrush = null;
            }

        }

        /// <summary>
        /// Draws the border from a rectangle shifted one pixel right and down and then made one
        /// pixel smaller. The left and top edges move in while the right and bottom edges stay put:
        /// (10,10,100,50) becomes (11,11,99,49), whose Right is still 110.
        /// </summary>
        public virtual void DrawFloatingBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
        {
            Rectangle rectShadow = borderRect;
            rectShadow.Offset(1, 1);
            rectShadow.Width -= 1;
            rectShadow.Height -= 1;

            JNSCB.DrawRectangle(g, PanelStyles.GetDefaultColor(PanelColors.FloatingWindowBorder), rectShadow, BorderStyle.Raised);
        }

        /// <summary>
        /// Returns the larger of the text-based height and the icon-based height. Example: a font
        /// height of 13 gives 13+6=19, and an image space 16 high gives 16+7=23, so the result is
        /// 23. Any exception is swallowed. A null font therefore returns -1, and a failure after
        /// the font step returns the value computed so far.
        /// </summary>
        public virtual int GetCaptionSize(UIPanelBase panel, Font font, UIFormatStyle captionStyle)
        {
            int captionHeight = -1;
            try
            {
                captionHeight = font.Height;
                // Adds 6 pixels in total on top of the font height.
                captionHeight += 4 - 1 + 3;//4 border And 3 Round
                
                PanelIcon imageHolder = panel.GetSmallIcon();
                // Only the height of the manager's image space for the panel's small icon is used
                // here.
                int imgAreaSize = _panelManager.GetImageSpace(imageHolder).Height;
                imgAreaSize += 1 + 1 + 5;//Top and Bottom border 1 pixel and point image space 1 pixel
                if (imgAreaSize > captionHeight)
                {
                    captionHeight = imgAreaSize;
                }

            }
            catch
            {
            }

			return captionHeight;
        }

        /// <summary>
        /// Paints in layers: an optional hot or pressed background, then the glyph, image or
        /// caption text, and finally a hot border for states other than Normal and Disabled.
        /// </summary>
        public virtual void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, 
            Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
        {
            // ButtonState is tested with bit masks, so a combined state such as hot plus pressed
            // counts as both.
            bool pressed = (state & ButtonState.Pressed) == ButtonState.Pressed;
            bool hot = (state & ButtonState.Hot) == ButtonState.Hot;
            Brush brs;


            // The background is filled only when pressed, or when hot with a non-empty rectangle.
            // Normal and disabled buttons keep whatever the caption already painted behind them.
            if (pressed || (hot && (buttonBounds.Width > 0 && buttonBounds.Height > 0)))
            {
                if (!captionFormatStyle.BackColorGradient.IsEmpty)
                {
                    // The gradient brush rectangle is one pixel larger on every side than the area
                    // filled, so the gradient runs slightly past the button edges.
                    LinearGradientBrush lgb = new LinearGradientBrush(Rectangle.Inflate(buttonBounds, 1, 1), captionFormatStyle.BackColor,
                        captionFormatStyle.BackColorGradient, LinearGradientMode.Vertical);
                    g.FillRectangle(lgb, buttonBounds);
                    lgb.Dispose(); lgb = null;
                }
                else
                {
                    brs = new SolidBrush(captionFormatStyle.BackColor);
                    g.FillRectangle(brs, buttonBounds);
                    brs.Dispose(); brs = null;
                }
            }

            if (buttonType == PanelButtonType.ScrollLeft)
            {
                Pen pen = new Pen(captionFormatStyle.ForeColor);
                // The triangle is drawn one pixel lower, and Y is restored afterwards. The hot
                // border drawn at the end therefore still uses the original bounds.
                buttonBounds.Y += 1;
                // Passing -1 points the triangle left and 1 points it right. The last argument is
                // false only when the state is exactly Disabled, not when Disabled is combined
                // with other flags.
                JNSCB.FillEqualTraingle(g, buttonBounds.Height, buttonBounds, -1, pen, !(state == ButtonState.Disabled));
                buttonBounds.Y -= 1;
                pen.Dispose();

            }
            else if (buttonType == PanelButtonType.ScrollRight)
            {
                Pen pen = new Pen(captionFormatStyle.ForeColor);
                buttonBounds.Y += 1;
                JNSCB.FillEqualTraingle(g, buttonBounds.Height, buttonBounds, 1, pen, !(state == ButtonState.Disabled));
                buttonBounds.Y -= 1;
                pen.Dispose();

            }
            else if (buttonImage != null)
            {
                // The image is drawn in a square at the right end of the button, with the side
                // equal to the button height. Example: X=100, Width=40, Height=16 gives a 16x16
                // square at X=124.
                Rectangle drawImageBounds = buttonBounds;

                drawImageBounds.X = drawImageBounds.Right - drawImageBounds.Height;
                drawImageBounds.Width = drawImageBounds.Height;
                JNSCB.DrawImage(g, buttonImage, drawImageBounds, captionFormatStyle.ForeColor);
            }

            if (buttonType == PanelButtonType.CaptionButton)
            {
                UIFormatStyle infoFormatStyle = null;
                // Info text is styled only when the panel exists and has info text. The style
                // depends on whether the panel holds focus and whether it floats.
                if (panel != null && panel.InfoText.Length > 0)
                    infoFormatStyle = panel.GetInfoTextFormatStyle(panel.ContainsFocus, panel.IsFloating());
                // A caption button uses its whole bounds as the text area, so the caption text and
                // info text are drawn inside the button.
                DrawPanelCaptionForeground(g, titleStyle, panel, buttonBounds, font, captionFormatStyle, infoFormatStyle);

            }

            switch (state)
            {
                case ButtonState.Normal:
                    break;
                case ButtonState.Disabled:
                    break;

                // Any state other than exactly Normal or Disabled, including combined flags, gets
                // a border in the hot-element color.
                default:
                    Pen p = new Pen(_panelManager.GetDefaultColor(PanelColors.HotElementBorder));
                    JNSCB.DrawRectangle(g, p, buttonBounds);
                    p.Dispose();

                    break;

            }
        }

        /// <summary>
        /// Fills the strip from formatStyle, then draws a single border line on the edge that faces
        /// the docked content. A Top dock draws on the bottom row (Bottom-1); every other dock
        /// style draws on the top row.
        /// </summary>
        public virtual void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
        {
            JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

            Pen p = new Pen(borderColor);

            if (dockStyle == PanelDockStyle.Top)
                g.DrawLine(p, new Point(bounds.X, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
            else
                g.DrawLine(p, bounds.Location, new Point(bounds.Right - 1, bounds.Top));
            p.Dispose();
        }

        /// <summary>
        /// For Top alignment the tab moves down one pixel before both the background and the
        /// foreground, so the text and icon follow the same shift.
        /// </summary>
        public virtual void DrawTabHorizontal(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            if (alignment == TabAlignment.Top)
            {
                bounds.Offset(0, 1);
            }
            DrawTabHorizontalBackground(g, panel, alignment, formatStyle, state, bounds);
            DrawTabHorizontalForeground(g, panel, formatStyle, state, bounds);
        }


        /// <summary>
        /// A selected or pressed tab is widened by one pixel on each side and made one pixel
        /// taller, so it overlaps its neighbours. It gets light left and top edges and a right edge
        /// in the MDI border color. Other tabs keep their bounds and get only a short separator
        /// line inset three pixels at the top and bottom.
        /// </summary>
        public virtual void DrawMdiTabBackground(Graphics g, UIMdiTabGroup tabControl, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isSelectedTab)
        {
            Color borderColor = _panelManager.TabbedMdiSettings.BorderColor;
            if (state == ButtonState.Selected || state == ButtonState.Pressed)
            {
                bounds.Inflate(1, 0);
                bounds.Height += 1;
                JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

                // Left.
                g.DrawLine(SystemPens.ControlLightLight, new Point(bounds.X, bounds.Top), new Point(bounds.X, bounds.Bottom - 1));

                // Top.
                g.DrawLine(SystemPens.ControlLightLight, new Point(bounds.X, bounds.Top), new Point(bounds.Right, bounds.Top));

                // Right.
                Pen p = new Pen(borderColor);
                // The right edge is drawn at the bounds.Right column, which lies just past the
                // filled area of the widened rectangle.
                g.DrawLine(p, new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom - 1));
                p.Dispose();
            }
            else
            {
                JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

                Pen p = new Pen(borderColor);
                g.DrawLine(p, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));
                p.Dispose();
            }
        }

        /// <summary>
        /// Lays out the icon then the caption, left to right, starting two pixels inside the tab. X
        /// advances past the icon width plus 2, so the text always starts after the icon slot.
        /// </summary>
        public virtual void DrawMdiTabForeground(Graphics g, UIMdiTabGroup tabControl, UIMdiChildTab tab, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, 
            Rectangle clipRect)
        {
            string caption = tab.Text;
            Font font = formatStyle.GetRenderingFont(tabControl.Font);
            int X = bounds.X + 2;

            PanelIcon imageHolder = tab.GetImageHolder();
            Size size = tab.GetIconSize();

            // An empty image holder skips the icon entirely, and the text then starts at
            // bounds.X+2.
            if (!imageHolder.Empty)
            {
                if (imageHolder.Image != null)
                {
                    // The icon is centred vertically and then pushed two pixels down.
                    Rectangle drawRectangle = new Rectangle(X, bounds.Y + (bounds.Height - size.Height) / 2 + 2, size.Width, size.Height);
                    // The bitmap icon is drawn only if its right edge fits inside clipRect. X
                    // still advances, so a clipped icon leaves a gap rather than letting the text
                    // slide left.
                    if (drawRectangle.Right <= clipRect.Right)
                        JNSCB.DrawImage(g, imageHolder.Image, drawRectangle, true, JNSCB.GetColor(ColorName.Control, ColorScheme));

                    X += size.Width + 2;

                }
                else
                {
                    // A holder without a bitmap draws itself. This branch has no clip check.
                    imageHolder.Draw(g, new Rectangle(X, bounds.Y + (bounds.Height - size.Height) / 2 + 2, size.Width, size.Height), true);
                    X += size.Width + 2;
                }
            }

            // Text is skipped when the caption is null or empty, or when the format style has no
            // fore color.
            if (caption != null && caption.Length > 0 && formatStyle.ForeColor != Color.Empty)
            {
                // The text area runs from after the icon to the right edge of the tab and starts
                // one pixel below the top, matching the icon's downward shift.
                Rectangle textRectangle = Rectangle.FromLTRB(X, bounds.Y + 1, bounds.Right, bounds.Bottom);
                if (textRectangle.Width > 0)
                {

                    SmartTextRenderer textRenderer = new SmartTextRenderer(!_compatibleTextRendering);
                    textRenderer.SetStringAlignment(StringAlignment.Near);
                    textRenderer.SetStringVerticalAlignment(StringAlignment.Center);
                    // Trimming comes from the tab control's manager settings, not from this
                    // painter's manager field.
                    textRenderer.StringTrimming = tabControl.PanelManager.TabbedMdiSettings.TabCaptionTrimming;
                    textRenderer.Measure = false;
                    textRenderer.Draw(g, caption, textRectangle, font, formatStyle.ForeColor);
                    textRenderer.Dispose();
                }
            }
        }


        public virtual void DrawMdiBackground(Graphics g, Control sender, Rectangle bounds, UIFormatStyle style)
        {
            JNSCB.DrawFormattedRectangle(g, style, bounds, bounds);
        }

        /// <summary>
        /// A selected or pressed tab is widened by one pixel on each side and outlined in the panel
        /// border color along the bottom and right. A light edge goes on the left for Bottom
        /// alignment and on the top otherwise. An unselected tab shifts one pixel up for Top
        /// alignment and one pixel down otherwise, then gets a separator.
        /// </summary>
        public virtual void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            Color borderColor = panel.BorderPanelColor;
            if (state == ButtonState.Selected || state == ButtonState.Pressed)
            {
                bounds.Inflate(1, 0);
                JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

                Pen p = new Pen(borderColor);
                g.DrawLine(p, new Point(bounds.X, bounds.Bottom), new Point(bounds.Right, bounds.Bottom));
                g.DrawLine(p, new Point(bounds.Right, bounds.Bottom), new Point(bounds.Right, bounds.Y));
                if (alignment == TabAlignment.Bottom)
                    g.DrawLine(SystemPens.ControlLightLight, bounds.Location, new Point(bounds.X, bounds.Bottom));
                else
                    g.DrawLine(SystemPens.ControlLightLight, bounds.Location, new Point(bounds.Right, bounds.Top));
                p.Dispose();
            }
            else
            {
                // With Top alignment, DrawTabHorizontal has already moved the bounds down one
                // pixel. This step moves them back up, so unselected top tabs end at their
                // original Y while selected ones stay one pixel lower.
                if (alignment != TabAlignment.Top)
                    bounds.Y += 1;
                else
                    bounds.Y -= 1;
                JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

                DrawSeparator(g, borderColor, bounds);
            }
        }

        /// <summary>
        /// Draws a vertical line one pixel inside the right edge, inset three pixels at the top and
        /// bottom. Example: Y=0 and Height=20 give a line from y=3 to y=17.
        /// </summary>
        internal virtual void DrawSeparator(Graphics g, Color borderColor, Rectangle bounds)
        {
            Pen pen = new Pen(borderColor);
            g.DrawLine(pen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));
            pen.Dispose();
        }

        /// <summary>
        /// Places an optional icon four pixels in from the left, then leaves another four-pixel gap
        /// before the text. With a 16-pixel icon, the text starts at bounds.X+24; without one, it
        /// starts at bounds.X+4.
        /// </summary>
        public virtual void DrawTabHorizontalForeground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            Font font = panel.GetCaptionFont(formatStyle);
            int X = bounds.X;

            PanelIcon imageHolder = panel.GetSmallIcon();
            if (!imageHolder.Empty)
            {
                Size size = _panelManager.GetImageSpace(imageHolder);
                X += 4;
                // The icon is centred vertically in the tab and drawn dimmed or normal according
                // to panel.Enabled.
                DrawPanelIcon(g, imageHolder, X, bounds.Y + (bounds.Height - size.Height) / 2, size, panel.Enabled);
                X = X + size.Width;
            }

            X += 4;
            if (panel.Text != null && panel.Text.Length > 0 && formatStyle.ForeColor != Color.Empty)
            {
                // The text area runs from X to the right edge. When the icon and gaps already use
                // up the tab width, the width is not positive and the text is skipped.
                Rectangle textRectangle = Rectangle.FromLTRB(X, bounds.Y, bounds.Right, bounds.Bottom);
                if (textRectangle.Width > 0)
                {
                    SmartTextRenderer textRenderer = new SmartTextRenderer(!_compatibleTextRendering);
                    textRenderer.SetStringVerticalAlignment(StringAlignment.Center);
                    textRenderer.StringTrimming = StringTrimming.EllipsisCharacter;
                    textRenderer.Measure = false;
                    textRenderer.Draw(g, panel.Text, textRectangle, font, formatStyle.ForeColor);
                    textRenderer.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills rect with the manager's splitter back color. Nothing is painted if no manager is
        /// set.
        /// </summary>
        public virtual void DrawBackground(Graphics g, Control sender, Rectangle rect)
        {
            if (_panelManager != null)
            {
                Brush brs = new SolidBrush(_panelManager.BackColorSplitter);
                if (brs != null)
                {
                    g.FillRectangle(brs, rect);
                    brs.Dispose();
                }
            }
        }

        /// <summary>
        /// The base implementation ignores the caption style and the panel and only fills the
        /// background from the format style.
        /// </summary>
        public virtual void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            DrawContainerCaptionBackground(g, captionBounds, captionFormatStyle);
        }

        internal static void DrawContainerCaptionBackground(Graphics g, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            JNSCB.DrawFormattedRectangle(g, captionFormatStyle, captionBounds, captionBounds);
        }

        /// <summary>
        /// Draws, in order, the optional icon, the caption text, and then the info text in whatever
        /// room the caption leaves. One SmartTextRenderer is reused for both texts, and its
        /// horizontal alignment is switched between them.
        /// </summary>
        public virtual void DrawPanelCaptionForeground(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, Rectangle textBounds, 
            Font font, UIFormatStyle captionFormatStyle, UIFormatStyle infoTextStyle)
        {
            SmartTextRenderer textRenderer = new SmartTextRenderer(!_compatibleTextRendering);

            if (panel != null)
            {
                // The caption text alignment follows the panel's TextAlignment. An unhandled value
                // leaves the renderer's default alignment.
                switch (panel.TextAlignment)
                {
                    case PanelTextAlignment.Center:
                        textRenderer.SetStringAlignment(StringAlignment.Center);
                        break;

                    case PanelTextAlignment.Near:
                        textRenderer.SetStringAlignment(StringAlignment.Near);
                        break;

                    case PanelTextAlignment.Far:
                        textRenderer.SetStringAlignment(StringAlignment.Far);
                        break;
                }
            }
            else
            {
                textRenderer.SetStringAlignment(StringAlignment.Near);
            }
            
            textRenderer.StringTrimming = StringTrimming.EllipsisCharacter;
            
            textRenderer.SetStringVerticalAlignment(StringAlignment.Center);
            textRenderer.Measure = false;

            string caption = panel.Text;
            // Defaults to text-only when there is no panel, so the icon branch is skipped.
            PanelCaptionDisplayMode captionDisplayMode = PanelCaptionDisplayMode.Text;
            if (panel != null)
            {
                captionDisplayMode = panel.GetCaptionDisplayMode();
                if (captionDisplayMode == PanelCaptionDisplayMode.Image ||
                    captionDisplayMode == PanelCaptionDisplayMode.ImageAndText)
                {
                    PanelIcon imageHolder = panel.GetSmallIcon();
                    if (!imageHolder.Empty)
                    {
                        Size size = _panelManager.GetImageSpace(imageHolder);
                        if (panel.ImageAlignment == PanelImageAlignment.Near)
                        {
                            // A near-aligned icon sits at the left edge, and the text area moves
                            // right by the icon width plus 4 pixels.
                            DrawPanelIcon(g, imageHolder, textBounds.X, textBounds.Top + (textBounds.Height - size.Height) / 2, size, panel.Enabled);
                            textBounds.X += size.Width + 4;
                            textBounds.Width -= size.Width + 4;
                        }
                        else
                        {
                            // A far-aligned icon sits four pixels in from the right edge. The text
                            // area only narrows, so its left edge does not move.
                            DrawPanelIcon(g, imageHolder, textBounds.Right - size.Width - 4, textBounds.Top + (textBounds.Height - size.Height) / 2, size, panel.Enabled);
                            textBounds.Width -= size.Width + 4;
                        }
                    }
                }
            }

            if (captionDisplayMode == PanelCaptionDisplayMode.ImageAndText ||
                captionDisplayMode == PanelCaptionDisplayMode.Text)
            {
                if (font != null && caption.Length > 0 && captionFormatStyle.ForeColor != Color.Empty)
                {
                    textRenderer.Draw(g, caption, textBounds, font, captionFormatStyle.ForeColor);
                    
                }

                // Cuts the caption's share out of the text area so the info text does not overlap
                // it. With Near alignment and a 200-pixel area, a caption measuring 60 becomes 64
                // with padding. X then moves by 64 and the width becomes 200-68=132. With Far
                // alignment the width becomes 136, keeping the left part for the info text.
                if (panel.InfoText.Length > 0)
                {
                    if (panel.TextAlignment == PanelTextAlignment.Near)
                    {
                        SizeF textSize = textRenderer.MeasureString(g, caption, font, 0);
                        textSize.Width += 4;
                        // When the caption leaves no room, the area is emptied, and the width test
                        // below then suppresses the info text.
                        if (textSize.Width < textBounds.Width)
                        {
                            textBounds.X += (int) textSize.Width;
                            textBounds.Width -= ((int) textSize.Width) + 4;
                        }
                        else
                        {
                            textBounds = Rectangle.Empty;
                        }
                    }
                    else if (panel.TextAlignment == PanelTextAlignment.Far)
                    {
                        SizeF textSize = textRenderer.MeasureString(g, caption, font, 0);
                        textSize.Width += 4;
                        if (textSize.Width < textBounds.Width)
                        {
                            textBounds.Width -= ((int)textSize.Width);
                        }
                        else
                        {
                            textBounds = Rectangle.Empty;
                        }
                    }
                }

                // With Center caption alignment, nothing was cut out, so the info text shares the
                // full area with the caption.
                if (panel.InfoText.Length > 0 && textBounds.Width > 0)
                {
                    switch (panel.GetInfoTextAlignment())
                    {
                        case PanelTextAlignment.Center:
                            textRenderer.SetStringAlignment(StringAlignment.Center);
                            break;

                        case PanelTextAlignment.Near:
                            textRenderer.SetStringAlignment(StringAlignment.Near);
                            break;

                        case PanelTextAlignment.Far:
                            textRenderer.SetStringAlignment(StringAlignment.Far);
                            break;

                            // Any other info alignment keeps the alignment already set for the
                            // caption.
                            default:
                            break;
                            
                    }

                    if (infoTextStyle != null)
                    {
                        // The info font is derived from the caption font. The info text is drawn
                        // only if that font exists and the info style has a fore color.
                        Font f = infoTextStyle.GetRenderingFont(font);
                        if (f != null && infoTextStyle != null && infoTextStyle.ForeColor != Color.Empty)
                        {
                            textRenderer.Draw(g, panel.InfoText, textBounds, f, infoTextStyle.ForeColor);
                        }
                    }
                }
            }
            textRenderer.Dispose();
        }

        /// <summary>
        /// A bitmap icon is drawn through JNSCB.DrawImage against SystemColors.Control. A holder
        /// without a bitmap draws itself. Both paths use the same x, y and size.
        /// </summary>
        internal static void DrawPanelIcon(Graphics g, PanelIcon imageHolder, int x, int y, Size size, bool enabled)
        {
            if (imageHolder.Image != null)
            {
                JNSCB.DrawImage(g, imageHolder.Image, new Rectangle(x, y, size.Width, size.Height), enabled, SystemColors.Control);
            }
            else
            {
                imageHolder.Draw(g, new Rectangle(x, y, size.Width, size.Height), enabled);    
            }
        }

        /// <summary>
        /// Empty or fully transparent colors (alpha 0) draw nothing.
        /// </summary>
        internal static void DrawBorderColor(Graphics g, Rectangle borderRectangle, Color borderColor)
        {
            if (!borderColor.IsEmpty && borderColor.A > 0)
            {
                Pen p = new Pen(borderColor);
                JNSCB.DrawRectangle(g, p, borderRectangle);
                p.Dispose();
            }
        }

        /// <summary>
        /// Goes through DrawBorderColor, so an empty or transparent caption border color is
        /// skipped.
        /// </summary>
        public virtual void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
        {
            Color panelColor = panel.GetBorderCaptionColor();
            DrawBorderColor(g, captionBounds, panelColor);
        }

        /// <summary>
        /// With no panel, the manager's default border color is used. Unlike DrawBorderColor,
        /// DrawInnerBorder draws even when the color is empty or transparent.
        /// </summary>
        public virtual void DrawPanelBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
        {
            if (panel == null)
            {
                DrawInnerBorder(g, borderRect, _panelManager.DefaultPanelSettings.BorderPanelColor);
            }
            else
            {
                DrawInnerBorder(g, borderRect, panel.BorderPanelColor);
            }
        }

        /// <summary>
        /// Does nothing in this class. Being virtual, it can be overridden to recompute colors.
        /// </summary>
        public virtual void ResetDefaultColors()
        {
        }

        /// <summary>
        /// Draws the outline in the given color with no check on its alpha or emptiness.
        /// </summary>
        internal static void DrawInnerBorder(Graphics g, Rectangle borderRectangle, Color borderColor)
        {
            Pen p = new Pen(borderColor);
            JNSCB.DrawRectangle(g, p, borderRectangle);
            p.Dispose();
        }

        #region "Added for 2002

        public UIPanelManager GetPanelManager()
        {
            return _panelManager;
        }

        

        /// <summary>
        /// Fills the whole bar with the manager's resize-bar back color, before
        /// DrawResizeBarGrabHandle paints over it.
        /// </summary>
        public virtual void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
            Brush br = new SolidBrush(GetPanelManager().BackColorResizeBar);
            g.FillRectangle(br, bounds);
            br.Dispose();
        }

        /// <summary>
        /// Draws nine dots at four-pixel steps along the top of the bar, two pixels below the top
        /// edge. The last dot's offset square ends 35 pixels after startX, so subtracting 35 from
        /// the width centres the whole row.
        /// </summary>
        public virtual void DrawResizeBarGrabHandle(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
            int startX = bounds.Left + (bounds.Width - 35) / 2;
            
            Brush br1 = new SolidBrush(Color.FromArgb(40, 50, 71));
            Brush br2 = new SolidBrush(Color.FromArgb(249, 249, 251));
            Brush br3 = new SolidBrush(Color.FromArgb(97, 116, 142));
            
            for (int i = 0; i < 9; ++i)
            {
                // Each dot is a 2x2 square, then a 2x2 square offset one pixel right and down,
                // then a 1x1 pixel at that offset position, each in its own brush. Later fills
                // cover parts of earlier ones.
                Rectangle r = new Rectangle(startX, bounds.Top + 2, 2, 2);
                g.FillRectangle(br1, r);
                r.Offset(1, 1);
                g.FillRectangle(br2, r);

                r.Size = new Size(1, 1);
                g.FillRectangle(br3, r);

                startX += 4;
            }


            br1.Dispose(); br1 = null;
            br2.Dispose(); br2 = null;
            br3.Dispose(); br3 = null;

        }

        /// <summary>
        /// The background must come first, or it would cover the grab handle.
        /// </summary>
        public virtual void DrawResizeBar(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
            DrawResizeBarBackground(g, panel, bounds);
            DrawResizeBarGrabHandle(g, panel, bounds);
        }


        /// <summary>
        /// Draws the background step (which does nothing in the Normal state), then a centred 16x16
        /// icon.
        /// </summary>
        public virtual void DrawBarGroupSmallButton(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, PanelIcon image,
            UIFormatStyle formatStyle)
        {
            DrawBarGroupSmallButtonBackground(g, panel, bounds, state, formatStyle);
            DrawBarGroupSmallButtonForeground(g, panel, bounds, image, state, formatStyle);
            
        }

        public virtual void DrawBarGroupSmallButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            // A Normal-state small button paints no background, so the surface behind it shows
            // through.
            if (state != ButtonState.Normal)
                DrawBarGroupButtonBackground(g, panel, bounds, state, formatStyle);
        }

        public virtual void DrawBarGroupSmallButtonForeground(Graphics g, UIPanelBase panel, Rectangle bounds, PanelIcon imageHolder,
            ButtonState state, UIFormatStyle formatStyle)
        {
            Rectangle imgBounds = bounds;
    
            if (imageHolder != null)
            {
                // The icon size is fixed at 16x16 and centred. Example: a 24x24 button puts the
                // icon four pixels in from the left and top.
                Size imageSize = new Size(16, 16);
                imgBounds.Y += (imgBounds.Height - imageSize.Height) / 2;
                imgBounds.X += (imgBounds.Width - imageSize.Width) / 2;

		        DrawPanelIcon(g, imageHolder, imgBounds.X, imgBounds.Y, imageSize, panel.Enabled);
            }
        }


        /// <summary>
        /// Draws a column of dots centred horizontally. The rectangle loses five pixels at the top
        /// and bottom, and a dot is placed for every four pixels while more than four remain.
        /// Example: a height of 30 becomes 20, and dots are drawn at remaining heights 20, 16, 12
        /// and 8, which makes four dots.
        /// </summary>
        public virtual void DrawGrabItem(Graphics g, Rectangle bounds)
        {
            Brush brsD = null;
            Brush brsL = null;

            // The dark dot color is built by combining ControlDark and Window from the scheme with
            // a 0.75 factor.
            Color clrDot = JNSCB.GetColor(JNSCB.GetColor(ColorName.ControlDark, ColorScheme), JNSCB.GetColor(ColorName.Window, ColorScheme), 0.75f);
            brsD = new SolidBrush(clrDot);
            brsL = new SolidBrush(JNSCB.GetColor(ColorName.Window, ColorScheme));

            Rectangle r = bounds;
            r.X += (r.Width - 4) / 2;
            r.Inflate(0, -5);
            while (r.Height > 4)
            {
                // The light square is drawn first, and the dark square one pixel up and left is
                // drawn over it, leaving only the light square's lower-right edge visible.
                Rectangle r2 = new Rectangle(r.Left + 2, r.Y + 1, 2, 2);
                g.FillRectangle(brsL, r2);
                r2.Offset(-1, -1);
                g.FillRectangle(brsD, r2);
                r.Y += 4;
                r.Height -= 4;
            }

            brsD.Dispose(); brsD = null;
            brsL.Dispose(); brsL = null;
        }

        /// <summary>
        /// A disabled panel forces the Disabled state whatever the caller passed. The background,
        /// foreground and border are then drawn in that order, so the border stays on top.
        /// </summary>
        public virtual void DrawBarGroupButton(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, PanelIcon image, string text, 
            UIFormatStyle formatStyle, Font font)
        {
            if (!panel.Enabled)
                state = ButtonState.Disabled;

            DrawBarGroupButtonBackground(g, panel, bounds, state, formatStyle);
            DrawBarGroupButtonForeground(g, panel, bounds, text, image, state, formatStyle, font);
            DrawBarGroupButtonBorder(g, panel, bounds, state);
        }

        public virtual void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            // Fills bounds only when the style returns a brush.
            Brush backBrush = formatStyle.GetBackgroundBrush(bounds);
            if (backBrush != null)
                g.FillRectangle(backBrush, bounds);
        }

        /// <summary>
        /// Text starts 8 pixels in, or 12 pixels when the panel is right-to-left. With an icon, the
        /// text starts 8 pixels after the icon and spans the full height of the bounds.
        /// </summary>
        public virtual void DrawBarGroupButtonForeground(Graphics g, UIPanelBase panel, Rectangle bounds, string text, PanelIcon image, 
            ButtonState state, UIFormatStyle formatStyle, Font font)
        {
            Brush backBrush = formatStyle.GetForegroundBrush();

            SmartTextRenderer textPainter = new SmartTextRenderer(!_compatibleTextRendering);
            textPainter.Measure = false;
            textPainter.StringTrimming = StringTrimming.EllipsisCharacter;
            textPainter.SetStringAlignment(StringAlignment.Near);
            textPainter.SetStringVerticalAlignment(StringAlignment.Center);

            Rectangle textBounds = bounds;
            int leftSpace = 8;
            if ((panel.RightToLeft == RightToLeft.Yes))
                leftSpace = 12;

            textBounds.X += leftSpace;
            textBounds.Width -= leftSpace;
            
            Rectangle drawImage = textBounds;
            if (image != null)
            {
                Size size = _panelManager.GetImageSpace(image);
                DrawPanelIcon(g, image, drawImage.X, drawImage.Y + (drawImage.Height - size.Height) / 2, size, panel.Enabled);
                // Example: bounds.X=0 with a 16-pixel icon draws the icon at x=8, and the text
                // rectangle starts at 8+16+8=32.
                textBounds = Rectangle.FromLTRB(drawImage.X + size.Width + 8, bounds.Top, bounds.Right, bounds.Bottom);
            }

            // The text is drawn with the style's foreground brush. It is skipped when the style
            // gives no brush or when no width is left.
            if (backBrush != null && textBounds.Width > 0)
            {
                textPainter.Draw(g, panel.Text, textBounds, font, backBrush);
            }

            textPainter.Dispose();
        }

        public virtual void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
        {
            Color panelColor;

            // A button inside a group takes its border color from the parent group. Otherwise it
            // uses the panel's own color.
            if (panel.ParentGroup != null)
            {
                panelColor = panel.ParentGroup.BorderPanelColor;
            }
            else
            {
                panelColor = panel.BorderPanelColor;
            }
            Pen p = new Pen(panelColor);
            JNSCB.DrawRectangle(g, p, bounds);
            p.Dispose();
        }

        /// <summary>
        /// In the Office2010 visual style, draws two equal triangles pointing the same way, in
        /// place of the glyph image. Every other style draws the arrow glyph image centred in the
        /// bounds.
        /// </summary>
        internal virtual void DrawBarGroupChevron(Graphics g, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            if (GetPanelManager().VisualStyle == PanelVisualStyle.Office2010)
            {
                // The lower triangle uses white at alpha 80, or the fore color at alpha 80 when
                // disabled. The upper one uses the solid fore color.
                Color color = state != ButtonState.Disabled ? Color.FromArgb(80, Color.White) : Color.FromArgb(80, formatStyle.ForeColor);
                Color colorSelected = formatStyle.ForeColor;

                Pen p = new Pen(color);
                Pen p2 = new Pen(colorSelected);
                Rectangle rect = bounds;
                // The rectangle is inset and then split. Example: (0,0,20,20) becomes (3,0,14,20),
                // then (3,1,14,20), then (4,2,12,18). The translucent copy moves to Y=5 and the
                // solid one to Y=4, so the translucent triangle sits one pixel below the solid
                // one.
                rect.Inflate(-3, 0);
                rect.Offset(0, 1);
                rect.Inflate(-1, -1);

                Rectangle rectDown = rect;
                rectDown.Offset(0, 3);
                rect.Offset(0, 2);

                JNSCB.FillEqualTraingle(g, rectDown.Width, rectDown, 1, p);
                JNSCB.FillEqualTraingle(g, rect.Width, rect, 1, p2);

                return;
            }

            Image image = JNSCB.GetImage(PanelGlyphs.GetImageArrow());

            Rectangle chevronBounds = new Rectangle(bounds.X + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
            g.DrawImage(image, chevronBounds);
        }

        /// <summary>
        /// The dock side is not used here. The whole strip is filled with the manager's auto-hide
        /// back color.
        /// </summary>
        internal virtual void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
        {
            Brush brs = new SolidBrush(_panelManager.BackColorAutoHideStrip);
            if (brs != null)
            {
                g.FillRectangle(brs, bounds);
                brs.Dispose();
            }
        }

        /// <summary>
        /// Corners use the same auto-hide back color as the strip, so the strips join without a
        /// seam.
        /// </summary>
        internal virtual void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
        {
            Brush brs = new SolidBrush(GetPanelManager().BackColorAutoHideStrip);
            if (brs != null)
            {
                g.FillRectangle(brs, bounds);
                brs.Dispose();
            }
        }

        /// <summary>
        /// Draws the background first, then the icon and text on top.
        /// </summary>
        internal virtual void DrawAutoHideTabHorizontal(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, 
            Rectangle bounds, bool drawText, bool drawImage, bool isTopStrip)
        {
            DrawAutoHideTabHorizontalBackground(g, panel, formatStyle, state, bounds, isTopStrip);
            DrawAutoHideTabHorizontalForeground(g, panel, formatStyle, font, state, bounds, drawText, drawImage);
        }

        /// <summary>
        /// Uses the manager's default border color, not the panel's own, then draws a separator
        /// line inset three pixels at the top and bottom along the right edge.
        /// </summary>
        internal virtual void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, 
            bool isTopStrip)
        {
            Color borderColor = _panelManager.DefaultPanelSettings.BorderPanelColor;

            Brush backBrush = formatStyle.GetBackgroundBrush(bounds);
            if (backBrush != null)
            {
                g.FillRectangle(backBrush, bounds);
                backBrush.Dispose();
            }

            Pen p = new Pen(borderColor);
            JNSCB.DrawRectangle(g, p, bounds);

            g.DrawLine(p, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));

            p.Dispose();
        }

        /// <summary>
        /// Same layout as DrawTabHorizontalForeground: four pixels before the icon, then four more
        /// before the text. The drawImage and drawText flags can suppress either part.
        /// </summary>
        internal virtual void DrawAutoHideTabHorizontalForeground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, 
            Rectangle bounds, bool drawText, bool drawImage)
        {
            int X = bounds.X;

            if (drawImage)
            {
                PanelIcon imageHolder = panel.GetSmallIcon();
                Size size = _panelManager.GetImageSpace(imageHolder);
                if (!imageHolder.Empty)
                {
                    X += 4;
                    DrawPanelIcon(g, imageHolder, X, bounds.Y + (bounds.Height - size.Height) / 2, size, panel.Enabled);
                    X = X + size.Width;
                }
            }
            

            X += 4;
            if (drawText && panel.Text != null && panel.Text.Length > 0 && formatStyle.ForeColor != Color.Empty)
            {
                Rectangle textRectangle = Rectangle.FromLTRB(X, bounds.Y, bounds.Right, bounds.Bottom);

                if (textRectangle.Width > 0)
                {
                    SmartTextRenderer textRenderer = new SmartTextRenderer(!_compatibleTextRendering);
                    textRenderer.SetStringVerticalAlignment(StringAlignment.Center);
                    textRenderer.SetStringAlignment(StringAlignment.Near);
                    textRenderer.StringTrimming = StringTrimming.EllipsisCharacter;
                    textRenderer.Measure = false;
                    textRenderer.Draw(g, panel.Text, textRectangle, font, formatStyle.ForeColor);
                    textRenderer.Dispose();
                }
            }
        }

        /// <summary>
        /// The background must come first so the vertical icon and text paint over it.
        /// </summary>
        internal virtual void DrawAutoHideTabVertical(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, 
            Rectangle bounds, bool drawText, bool drawImage, bool isLeftStrip)
        {
            DrawAutoHideTabVerticalBackground(g, panel, formatStyle, state, bounds, isLeftStrip);
            DrawAutoHideTabVerticalForeground(g, panel, formatStyle, font, state, bounds, drawText, drawImage);
        }

        /// <summary>
        /// The background is drawn from the format style, then the manager's default border and a
        /// separator line one pixel inside the right edge.
        /// </summary>
        internal virtual void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, 
            bool isLeftStrip)
        {
            Color borderColor = _panelManager.DefaultPanelSettings.BorderPanelColor;
            JNSCB.DrawFormattedRectangle(g, formatStyle, bounds, bounds);

            Pen p = new Pen(borderColor);
            JNSCB.DrawRectangle(g, p, bounds);

            g.DrawLine(p, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 3));

            p.Dispose();
        }

        /// <summary>
        /// Lays out top to bottom: an icon centred horizontally four pixels below the top, then
        /// four more pixels, then the text. With a 16-pixel icon, the text starts at bounds.Y+24.
        /// </summary>
        internal virtual void DrawAutoHideTabVerticalForeground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, Font font, ButtonState state, 
            Rectangle bounds, bool drawText, bool drawImage)
        {
            int Y = bounds.Y;

            if (drawImage)
            {
                PanelIcon imageHolder = panel.GetSmallIcon();
                if (!imageHolder.Empty)
                {
                    Size size = _panelManager.GetImageSpace(imageHolder);
                    Y += 4;
                    DrawPanelIcon(g, imageHolder, bounds.X + (bounds.Width - size.Width) / 2, Y, size, panel.Enabled);
                    Y = Y + size.Height;
                }
            }

            Y += 4;
            if (drawText && panel.Text != null && panel.Text.Length > 0 && formatStyle.ForeColor != Color.Empty)
            {
                Rectangle textRectangle = Rectangle.FromLTRB(bounds.X, Y, bounds.Right, bounds.Bottom);
                // The height is checked here, not the width, because the text runs down the tab.
                if (textRectangle.Height > 0)
                {
                    SmartTextRenderer textRenderer = new SmartTextRenderer(!_compatibleTextRendering);
                    textRenderer.StringTrimming = StringTrimming.EllipsisCharacter;
                    textRenderer.SetStringVerticalAlignment(StringAlignment.Near);
                    // The renderer draws the text vertically, near-aligned, so it starts just
                    // below the icon.
                    textRenderer.Vertical = true;
                    textRenderer.Measure = false;
                    textRenderer.Draw(g, panel.Text, textRectangle, font, formatStyle.ForeColor);
                    textRenderer.Dispose();
                }
            }
        }
#endregion
    }
}
