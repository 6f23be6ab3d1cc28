/*
 * Paints every part of a docking-panel interface onto a caller-supplied Graphics: inner areas,
 * captions and their buttons, panel, MDI and auto-hide tabs, borders, splitters, grips, group
 * buttons and items, and chevrons. Most public methods are virtual. Composite methods such as
 * DrawTab, DrawGroupItem, DrawGripArea and the auto-hide tab methods call their background,
 * content and border steps in a fixed order, so a subclass can replace one step and keep the rest.
 * Colours, settings and image sizes come from the shared UIPanelManager held by the painter.
 * Per-element colours and fonts come from the UIFormatStyle passed to each call. Every pen and
 * most brushes created here are disposed before the method returns.
 */
using System.Drawing;

using Janus.Windows.UI;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
    internal partial class PanelPainter
    {
        /// <summary>
        /// Returned as-is by GetVisualStyle; visible to subclasses.
        /// </summary>
        protected Janusm visualStyle;

        /// <summary>
        /// Read by most drawing methods for default colours, splitter and auto-hide strip colours,
        /// panel settings, MDI tab settings and image sizes.
        /// </summary>
        private UIPanelManager panelManager;

        /// <summary>
        /// Delegates to the two-argument constructor, passing true as the second argument.
        /// </summary>
        internal PanelPainter(UIPanelManager manager) : this(manager, true)
        {
        }

        /// <summary>
        /// Gives callers outside the class hierarchy read access to visualStyle.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal Janusm GetVisualStyle()
        {
            return this.visualStyle;
        }

        /// <summary>
        /// Fills bounds with one of three default colours chosen by areaStyle: InnerWorkspace,
        /// InnerContainer or InnerWindow. Any other style leaves brush null, so nothing is drawn.
        /// </summary>
        internal virtual void DrawInnerArea(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, PanelInnerAreaStyle areaStyle)
        {
            System.Drawing.Brush brush = null;
            PanelInnerAreaStyle style = areaStyle;
            if (style == PanelInnerAreaStyle.AppWorkspace)
            {
                brush = new System.Drawing.SolidBrush(this.panelManager.GetDefaultColor(PanelColors.InnerWorkspace));
            }
            else if (style == PanelInnerAreaStyle.ContainerPanel)
            {
                brush = new System.Drawing.SolidBrush(this.panelManager.GetDefaultColor(PanelColors.InnerContainer));
            }
            else if (style == PanelInnerAreaStyle.Window)
            {
                brush = new System.Drawing.SolidBrush(this.panelManager.GetDefaultColor(PanelColors.InnerWindow));
            }

            // Only a brush created above is used, and it is disposed straight after the fill.
            if (brush != null)
            {
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
                brush = null;
            }
        }

        /// <summary>
        /// The border rectangle is moved one pixel down and right and shrunk by one pixel. The far
        /// edges therefore stay where they were. For example, bounds (0,0,100,20) become
        /// (1,1,99,19), so the right edge is still 100 and the bottom is still 20.
        /// </summary>
        public virtual void DrawRaisedBorder(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Rectangle borderBounds = bounds;
            borderBounds.Offset(1, 1);
            borderBounds.Width -= 1;
            borderBounds.Height -= 1;

            // The border is drawn with the system Control and ControlDark colours and
            // BorderStyle.Raised, not with panel-manager colours.
            Janus.Windows.UI.Janusf.a(graphics, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, borderBounds, BorderStyle.Raised);
        }

        /// <summary>
        /// Returns the larger of two values: the font height plus 6, and the panel image's size
        /// height (from panelManager.a) plus 7. For example, a 13-pixel font gives 19 and a
        /// 16-pixel image gives 23, so 23 is returned. Without an image, the value depends on
        /// whatever size panelManager.a reports.
        /// </summary>
        public virtual int GetCaptionHeight(UIPanelBase panel, System.Drawing.Font font, UIFormatStyle formatStyle)
        {
            // The initial -1 is overwritten on the next line before it is ever read.
            int height = -1;
            height = font.Height;
            height += 6;

            Janus.Windows.UI.Internal.Janush image = panel.am();
            int imageHeight = this.panelManager.a(image).Height;
            imageHeight += 7;

            if (imageHeight > height)
            {
                height = imageHeight;
            }

            return height;
        }

        /// <summary>
        /// Fills the button with formatStyle, then draws its glyph, then optional caption text,
        /// then an optional hover border. Janusq.e and Janusq.f are drawn through Janusf.a with
        /// direction -1 and 1. Other kinds draw the given image in a square at the right end of
        /// bounds.
        /// </summary>
        public virtual void DrawCaptionButton(System.Drawing.Graphics graphics, PanelCaptionStyle captionStyle, UIPanelBase panel, Janusq buttonKind, System.Drawing.Rectangle bounds, ButtonState state, System.Drawing.Font font, UIFormatStyle formatStyle, System.Drawing.Image image)
        {
            Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);

            // Janusq.e and Janusq.f take the same path and differ only in the -1 or 1 passed. The
            // last argument is true for every state except ButtonState.Disabled.
            if (buttonKind == Janusq.e)
            {
                System.Drawing.Pen leftPen = new System.Drawing.Pen(formatStyle.ForeColor);
                // The glyph is drawn one pixel lower. Y is restored right after, so the caption
                // text and hover border below still use the caller's bounds.
                ++bounds.Y;
                Janus.Windows.UI.Janusf.a(graphics, bounds.Height, bounds, -1, leftPen, state != ButtonState.Disabled);
                --bounds.Y;
                leftPen.Dispose();
            }
            else if (buttonKind == Janusq.f)
            {
                System.Drawing.Pen rightPen = new System.Drawing.Pen(formatStyle.ForeColor);
                ++bounds.Y;
                Janus.Windows.UI.Janusf.a(graphics, bounds.Height, bounds, 1, rightPen, state != ButtonState.Disabled);
                --bounds.Y;
                rightPen.Dispose();
            }
            else
            {
                if (image != null)
                {
                    // The image square is as wide as bounds is tall and sits against the right
                    // edge. For example, bounds (10,2,40,16) give imageBounds (34,2,16,16).
                    System.Drawing.Rectangle imageBounds = bounds;
                    imageBounds.X = imageBounds.Right - imageBounds.Height;
                    imageBounds.Width = imageBounds.Height;
                    Janus.Windows.UI.Janusf.a(graphics, image, imageBounds, formatStyle.ForeColor);
                }
            }

            // For Janusq.c the button also shows the panel caption through DrawCaptionText. A null
            // info style is passed, so no InfoText is drawn for it.
            if (buttonKind == Janusq.c)
            {
                this.DrawCaptionText(graphics, captionStyle, panel, bounds, font, formatStyle, null);
            }

            // States ButtonState.Normal and ButtonState.Disabled get no outline. Every other state gets a
            // HotElementBorder outline drawn on top of the glyph and text.
            switch (state)
            {
                case ButtonState.Normal:
                case ButtonState.Disabled:
                    {
                        break;
                    }
                default:
                    {
                        System.Drawing.Pen borderPen = new System.Drawing.Pen(this.panelManager.GetDefaultColor(PanelColors.HotElementBorder));
                        Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
                        borderPen.Dispose();
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills the tab strip with formatStyle and then draws one dividing line in lineColor. The
        /// line goes along the bottom edge for PanelDockStyle.Top and along the top edge for every
        /// other dock style.
        /// </summary>
        public virtual void DrawTabArea(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, UIFormatStyle formatStyle, System.Drawing.Color lineColor, PanelDockStyle dockStyle)
        {
            Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);

            System.Drawing.Pen linePen = new System.Drawing.Pen(lineColor);
            if (dockStyle == PanelDockStyle.Top)
            {
                // Bottom and Right are exclusive in System.Drawing.Rectangle, so subtracting 1
                // keeps the line inside bounds.
                graphics.DrawLine(linePen, new System.Drawing.Point(bounds.X, bounds.Bottom - 1), new System.Drawing.Point(bounds.Right - 1, bounds.Bottom - 1));
            }
            else
            {
                graphics.DrawLine(linePen, bounds.Location, new System.Drawing.Point(bounds.Right - 1, bounds.Top));
            }

            linePen.Dispose();
        }

        /// <summary>
        /// The background is painted first so the image and text drawn by DrawTabContent land on
        /// top of it. Either step can be overridden on its own.
        /// </summary>
        public virtual void DrawTab(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds)
        {
            this.DrawTabBackground(graphics, panel, formatStyle, state, bounds);
            DrawTabContent(graphics, panel, formatStyle, state, bounds);
        }

        /// <summary>
        /// States ButtonState.Selected and ButtonState.Pressed get a raised look. The rectangle grows one pixel on each
        /// side and one pixel taller, the left and top edges get a ControlLightLight highlight, and
        /// the right edge gets the MDI border colour. All other states are filled as given and get
        /// a short separator at the right edge.
        /// </summary>
        public virtual void DrawMdiTabBackground(System.Drawing.Graphics graphics, UIMdiTabGroup tabGroup, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds, bool isActive)
        {
            System.Drawing.Color borderColor = this.panelManager.TabbedMdiSettings.BorderColor;
            if (state == ButtonState.Selected || state == ButtonState.Pressed)
            {
                // For example, bounds (10,0,50,20) become (9,0,52,21). The highlight is drawn at
                // x=9 and the border line at x=61.
                bounds.Inflate(1, 0);
                bounds.Height += 1;
                Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);
                graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, new System.Drawing.Point(bounds.X, bounds.Top), new System.Drawing.Point(bounds.X, bounds.Bottom - 1));
                graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, new System.Drawing.Point(bounds.X, bounds.Top), new System.Drawing.Point(bounds.Right, bounds.Top));

                System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
                graphics.DrawLine(borderPen, new System.Drawing.Point(bounds.Right, bounds.Top), new System.Drawing.Point(bounds.Right, bounds.Bottom - 1));
                borderPen.Dispose();
            }
            else
            {
                Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);

                System.Drawing.Pen separatorPen = new System.Drawing.Pen(borderColor);
                // The separator stops 3 pixels short of the top and bottom, so neighbouring tabs
                // are split by a short line rather than a full-height edge.
                graphics.DrawLine(separatorPen, new System.Drawing.Point(bounds.Right - 1, bounds.Y + 3), new System.Drawing.Point(bounds.Right - 1, bounds.Bottom - 3));
                separatorPen.Dispose();
            }
        }

        /// <summary>
        /// Lays the tab out from left to right: 4 pixels of padding, the image, 4 more pixels, then
        /// the text up to the right edge. With no image the text starts at bounds.X. For example,
        /// X=100 with a 16-wide image puts the image at 104 and the text at 124.
        /// </summary>
        public virtual void DrawMdiTabContent(System.Drawing.Graphics graphics, UIMdiTabGroup tabGroup, UIMdiChildTab tab, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipBounds)
        {
            string text = tab.Text;
            System.Drawing.Font font = formatStyle.b(tabGroup.Font);

            int x = bounds.X;
            // All content is moved down 2 pixels; the text is moved one more pixel further down
            // below.
            bounds.Y += 2;
            Janus.Windows.UI.Internal.Janush image = tab.e();
            Size imageSize = tab.f();
            // The image step runs only when image.a() returns false. The image.d branch and the
            // image.a branch reserve the same width.
            if (!image.a())
            {
                if (image.d != null)
                {
                    x += 4;
                    System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(x, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    // The image.d image is skipped when its right edge would pass
                    // clipBounds.Right. Its space is still reserved, so the text does not move
                    // into it.
                    if (imageBounds.Right <= clipBounds.Right)
                    {
                        Janus.Windows.UI.Janusf.a(graphics, image.d, imageBounds, true, System.Drawing.SystemColors.Control);
                    }

                    x += imageSize.Width + 4;
                }
                else
                {
                    x += 4;
                    image.a(graphics, new System.Drawing.Rectangle(x, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height));

                    x += imageSize.Width + 4;
                }
            }

            // Text is drawn only when it is non-empty, the style has a fore brush, and there is
            // positive width left after the image.
            if (text != null && text.Length > 0 && formatStyle.ForeBrush != null)
            {
                System.Drawing.Rectangle textBounds = System.Drawing.Rectangle.FromLTRB(x, bounds.Y + 1, bounds.Right, bounds.Bottom);
                if (textBounds.Width > 0)
                {
                    System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    // Trimming comes from the tab group's TabbedMdiSettings, so long captions are
                    // cut according to that setting. NoWrap keeps them on one line.
                    format.Trimming = tabGroup.PanelManager.TabbedMdiSettings.TabCaptionTrimming;
                    format.FormatFlags = StringFormatFlags.NoWrap;

                    graphics.DrawString(text, font, formatStyle.ForeBrush, textBounds, format);
                    format.Dispose();
                }
            }
        }

        /// <summary>
        /// Plain style fill, equivalent to FillStyleBackground.
        /// </summary>
        public virtual void DrawBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, UIFormatStyle formatStyle)
        {
            Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);
        }

        /// <summary>
        /// States ButtonState.Selected and ButtonState.Pressed are widened by a pixel on each side, filled, and given a
        /// ControlLightLight left edge plus bottom and right lines in the panel's bf() colour.
        /// Other states are moved down one pixel, filled, and given a short separator through
        /// DrawTabSeparator.
        /// </summary>
        public virtual void DrawTabBackground(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Color borderColor = panel.bf();

            if (state == ButtonState.Selected || state == ButtonState.Pressed)
            {
                bounds.Inflate(1, 0);

                Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);

                graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, bounds.Location, new System.Drawing.Point(bounds.X, bounds.Bottom));

                System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
                graphics.DrawLine(borderPen, new System.Drawing.Point(bounds.X, bounds.Bottom), new System.Drawing.Point(bounds.Right, bounds.Bottom));
                graphics.DrawLine(borderPen, new System.Drawing.Point(bounds.Right, bounds.Bottom), new System.Drawing.Point(bounds.Right, bounds.Y));
                borderPen.Dispose();
            }
            else
            {
                // Only Y changes and the height stays the same, so the fill reaches one pixel
                // below the original bottom.
                ++bounds.Y;
                Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);
                this.DrawTabSeparator(graphics, borderColor, bounds);
            }
        }

        /// <summary>
        /// Draws a vertical line one pixel inside the right edge, inset 3 pixels from the top and
        /// bottom. For bounds (0,0,60,20) it runs from (59,3) to (59,17).
        /// </summary>
        internal virtual void DrawTabSeparator(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Pen separatorPen = new System.Drawing.Pen(color);
            graphics.DrawLine(separatorPen, new System.Drawing.Point(bounds.Right - 1, bounds.Y + 3), new System.Drawing.Point(bounds.Right - 1, bounds.Bottom - 3));
            separatorPen.Dispose();
        }

        /// <summary>
        /// Unlike DrawMdiTabContent, the 4-pixel gap before the text is always added. Text
        /// therefore starts at X+4 with no image, and at X+4+width+4 with one. For example, X=0
        /// with a 16-wide image puts the image at 4 and the text at 24.
        /// </summary>
        public virtual void DrawTabContent(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds)
        {
            // The font comes from the panel's a method given this format style.
            System.Drawing.Font font = panel.a(formatStyle);

            int x = bounds.X;
            Janus.Windows.UI.Internal.Janush image = panel.am();
            if (!image.a())
            {
                Size imageSize = this.panelManager.a(image);
                x += 4;

                // The image is centred vertically: a 16-pixel image in a 24-pixel tab starting at
                // Y=0 is drawn at Y=4.
                DrawImage(graphics, image, x, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize);

                x += imageSize.Width;
            }

            x += 4;
            if ((panel.Text != null) && (panel.Text.Length > 0) && (formatStyle.ForeBrush != null))
            {
                System.Drawing.Rectangle textBounds = System.Drawing.Rectangle.FromLTRB(x, bounds.Y, bounds.Right, bounds.Bottom);
                if (textBounds.Width > 0)
                {
                    System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    format.FormatFlags = StringFormatFlags.NoWrap;

                    graphics.DrawString(panel.Text, font, formatStyle.ForeBrush, textBounds, format);
                    format.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills the whole splitter rectangle with the manager's BackColorSplitter.
        /// </summary>
        public virtual void DrawSplitter(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.panelManager.BackColorSplitter);
            graphics.FillRectangle(brush, bounds);
            brush.Dispose();
        }

        /// <summary>
        /// By default the caption style is ignored and the caption is just a style fill.
        /// </summary>
        public virtual void DrawCaptionBackground(System.Drawing.Graphics graphics, PanelCaptionStyle captionStyle, UIPanelBase panel, System.Drawing.Rectangle bounds, UIFormatStyle formatStyle)
        {
            FillStyleBackground(graphics, bounds, formatStyle);
        }

        /// <summary>
        /// Static, so other painters can reuse the style fill without an instance.
        /// </summary>
        internal static void FillStyleBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, UIFormatStyle formatStyle)
        {
            Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);
        }

        /// <summary>
        /// Draws an optional image, the panel Text and then the panel InfoText inside one caption
        /// rectangle. Each drawn piece narrows bounds for the next. The same StringFormat is used
        /// for both strings; its Alignment is switched from the text alignment to the info-text
        /// alignment before InfoText is drawn.
        /// </summary>
        public virtual void DrawCaptionText(System.Drawing.Graphics graphics, PanelCaptionStyle captionStyle, UIPanelBase panel, System.Drawing.Rectangle bounds, System.Drawing.Font font, UIFormatStyle textStyle, UIFormatStyle infoTextStyle)
        {
            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault);

            if (panel != null)
            {
                PanelTextAlignment alignment = panel.RealTextAlignment;
                if (alignment == PanelTextAlignment.Center)
                {
                    format.Alignment = StringAlignment.Center;
                }
                else if (alignment == PanelTextAlignment.Near)
                {
                    format.Alignment = StringAlignment.Near;
                }
                else if (alignment == PanelTextAlignment.Far)
                {
                    format.Alignment = StringAlignment.Far;
                }
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }

            format.Trimming = StringTrimming.EllipsisCharacter;
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoWrap;

            // RealCaptionDisplayMode decides what appears. Image draws only the image, Text only
            // the text and info text, and ImageAndText both.
            string text = panel.Text;
            PanelCaptionDisplayMode displayMode = PanelCaptionDisplayMode.Text;
            displayMode = panel.RealCaptionDisplayMode;
            if ((displayMode == PanelCaptionDisplayMode.Image) || (displayMode == PanelCaptionDisplayMode.ImageAndText))
            {
                Janus.Windows.UI.Internal.Janush image = panel.am();
                if (!image.a())
                {
                    Size imageSize = this.panelManager.a(image);
                    // A Near image is drawn at the left edge and the text area starts after it
                    // plus a 4-pixel gap. Any other alignment puts the image 4 pixels in from the
                    // right edge and narrows the text area by the same amount. For example, width
                    // 200 with a 16-wide image leaves 180.
                    if (panel.RealImageAlignment == PanelImageAlignment.Near)
                    {
                        DrawImage(graphics, image, bounds.X, bounds.Top + (bounds.Height - imageSize.Height) / 2, imageSize);

                        bounds.X += imageSize.Width + 4;
                        bounds.Width -= imageSize.Width + 4;
                    }
                    else
                    {
                        DrawImage(graphics, image, bounds.Right - imageSize.Width - 4, bounds.Top + (bounds.Height - imageSize.Height) / 2, imageSize);

                        bounds.Width -= imageSize.Width + 4;
                    }
                }
            }

            if ((displayMode == PanelCaptionDisplayMode.ImageAndText) || (displayMode == PanelCaptionDisplayMode.Text))
            {
                // Main text needs a font, non-empty text and a fore brush. InfoText placement
                // below still runs when main text is skipped.
                if ((font != null) && (text.Length > 0) && (textStyle.ForeBrush != null))
                {
                    graphics.DrawString(text, font, textStyle.ForeBrush, bounds, format);
                }

                // The space for InfoText depends on the main text's alignment. Near places it
                // after the measured text. Far places it before the text by cutting the measured
                // width off the right. Center leaves bounds unchanged, so both strings share the
                // whole rectangle.
                if (panel.InfoText.Length > 0)
                {
                    if (panel.RealTextAlignment == PanelTextAlignment.Near)
                    {
                        // The measured width gets 4 pixels of gap. For example, width 200 and text
                        // measuring 60 give 64, so X moves by 64 and Width becomes 200 - 68 = 132,
                        // leaving 4 more pixels free on the right.
                        System.Drawing.SizeF textSize = graphics.MeasureString(text, font, 0, format);
                        textSize.Width += 4f;

                        if (textSize.Width < bounds.Width)
                        {
                            bounds.X += (int)textSize.Width;
                            bounds.Width -= (int)textSize.Width + 4;
                        }
                        else
                        {
                            // When the main text fills the caption, bounds becomes empty. Width is
                            // then 0, so the InfoText block below is skipped.
                            bounds = System.Drawing.Rectangle.Empty;
                        }
                    }
                    else
                    {
                        if (panel.RealTextAlignment == PanelTextAlignment.Far)
                        {
                            System.Drawing.SizeF farTextSize = graphics.MeasureString(text, font, 0, format);
                            farTextSize.Width += 4f;

                            if (farTextSize.Width < bounds.Width)
                            {
                                bounds.Width -= (int)farTextSize.Width;
                            }
                            else
                            {
                                bounds = System.Drawing.Rectangle.Empty;
                            }
                        }
                    }
                }

                // InfoText is drawn only if some width is left and infoTextStyle supplies both a
                // font through b and a fore brush. Callers that pass a null infoTextStyle never
                // get InfoText.
                if ((panel.InfoText.Length > 0) && (bounds.Width > 0))
                {
                    PanelTextAlignment infoAlignment = panel.RealInfoTextAlignment;
                    switch (infoAlignment)
                    {
                        case PanelTextAlignment.Center:
                            {
                                format.Alignment = StringAlignment.Center;
                                break;
                            }
                        case PanelTextAlignment.Near:
                            {
                                format.Alignment = StringAlignment.Near;
                                break;
                            }
                        case PanelTextAlignment.Far:
                            {
                                format.Alignment = StringAlignment.Far;
                                break;
                            }
                    }

                    System.Drawing.Font infoFont = infoTextStyle != null ? infoTextStyle.b(font) : null;
                    if ((infoFont != null) && (infoTextStyle != null) && (infoTextStyle.ForeBrush != null))
                    {
                        graphics.DrawString(panel.InfoText, infoFont, infoTextStyle.ForeBrush, bounds, format);
                    }
                }
            }

            format.Dispose();
        }

        /// <summary>
        /// When image.d is set it is drawn through Janusf.a with true and SystemColors.Control.
        /// Otherwise the image draws itself through its a method into the same rectangle.
        /// </summary>
        internal static void DrawImage(System.Drawing.Graphics graphics, Janus.Windows.UI.Internal.Janush image, int x, int y, System.Drawing.Size size)
        {
            if (image.d != null)
            {
                Janus.Windows.UI.Janusf.a(graphics, image.d, new System.Drawing.Rectangle(x, y, size.Width, size.Height), true, System.Drawing.SystemColors.Control);
            }
            else
            {
                image.a(graphics, new System.Drawing.Rectangle(x, y, size.Width, size.Height));
            }
        }

        /// <summary>
        /// Skips drawing for an empty colour or one with zero alpha, so no pen is created for an
        /// invisible border.
        /// </summary>
        internal static void DrawBorderIfVisible(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Color color)
        {
            if (!color.IsEmpty && (color.A > 0))
            {
                System.Drawing.Pen borderPen = new System.Drawing.Pen(color);
                Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
                borderPen.Dispose();
            }
        }

        /// <summary>
        /// Goes through DrawBorderIfVisible, so an empty or fully transparent av() colour draws no
        /// border.
        /// </summary>
        public virtual void DrawPanelBorder(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Color borderColor = panel.av();
            DrawBorderIfVisible(graphics, bounds, borderColor);
        }

        /// <summary>
        /// Uses the default BorderPanelColor when panel is null, otherwise the panel's bf() colour.
        /// Unlike DrawPanelBorder, it always draws, even for a transparent colour.
        /// </summary>
        public virtual void DrawContainerBorder(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            if (panel == null)
            {
                DrawBorder(graphics, bounds, this.panelManager.DefaultPanelSettings.BorderPanelColor);
            }
            else
            {
                DrawBorder(graphics, bounds, panel.bf());
            }
        }

        /// <summary>
        /// No-op in the base painter; subclasses can override it.
        /// </summary>
        public virtual void Prepare() {}

        /// <summary>
        /// Unconditional counterpart of DrawBorderIfVisible.
        /// </summary>
        internal static void DrawBorder(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Color color)
        {
            System.Drawing.Pen borderPen = new System.Drawing.Pen(color);
            Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
            borderPen.Dispose();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public UIPanelManager GetPanelManager()
        {
            return this.panelManager;
        }

        /// <summary>
        /// Fills the grip area with the panel's bf() colour.
        /// </summary>
        public virtual void DrawGripBackground(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(panel.bf());
            graphics.FillRectangle(brush, bounds);
            brush.Dispose();
        }

        /// <summary>
        /// Draws nine dots 4 pixels apart, centred in a 35-pixel span: the first dot is at x, the
        /// last at x+32, and that last dot's offset pixel ends at x+35. For example, width 100
        /// starting at 0 puts the first dot at 32. The dots sit 2 pixels below the top.
        /// </summary>
        public virtual void DrawGrip(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            int x = bounds.Left + (bounds.Width - 35) / 2;
            System.Drawing.Brush darkBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(40, 50, 71));
            System.Drawing.Brush lightBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(249, 249, 251));
            System.Drawing.Brush middleBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(97, 116, 142));

            for (int dot = 0; dot < 9; ++dot)
            {
                // Each dot is a 2x2 square in the first colour, then a 2x2 square in the second
                // colour moved by (1,1). Its top-left pixel is then repainted 1x1 in the third
                // colour, so three colours overlap in one dot.
                System.Drawing.Rectangle dotBounds = new System.Drawing.Rectangle(x, bounds.Top + 2, 2, 2);
                graphics.FillRectangle(darkBrush, dotBounds);
                dotBounds.Offset(1, 1);
                graphics.FillRectangle(lightBrush, dotBounds);
                dotBounds.Size = new System.Drawing.Size(1, 1);
                graphics.FillRectangle(middleBrush, dotBounds);

                x += 4;
            }

            darkBrush.Dispose();
            darkBrush = null;
            lightBrush.Dispose();
            lightBrush = null;
            middleBrush.Dispose();
            middleBrush = null;
        }

        /// <summary>
        /// Background first, so the grip dots are painted on top of it.
        /// </summary>
        public virtual void DrawGripArea(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds)
        {
            this.DrawGripBackground(graphics, panel, bounds);

            DrawGrip(graphics, panel, bounds);
        }

        public virtual void DrawGroupButton(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, ButtonState state, Janus.Windows.UI.Internal.Janush image, UIFormatStyle formatStyle)
        {
            this.DrawGroupButtonBackground(graphics, panel, bounds, state, formatStyle);
            this.DrawGroupButtonImage(graphics, panel, bounds, image, state, formatStyle);
        }

        /// <summary>
        /// No background for state ButtonState.Normal. Every other state reuses DrawGroupItemBackground, so
        /// overriding that method also changes group buttons.
        /// </summary>
        public virtual void DrawGroupButtonBackground(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            if (state != ButtonState.Normal)
            {
                this.DrawGroupItemBackground(graphics, panel, bounds, state, formatStyle);
            }
        }

        /// <summary>
        /// Centres the image in bounds. For example, a 16x16 image in 24x24 bounds is offset by 4
        /// in each direction. A null image draws nothing.
        /// </summary>
        public virtual void DrawGroupButtonImage(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, Janus.Windows.UI.Internal.Janush image, ButtonState state, UIFormatStyle formatStyle)
        {
            System.Drawing.Rectangle imageBounds = bounds;
            if (image != null)
            {
                Size imageSize = this.panelManager.a(image);
                imageBounds.Y += (imageBounds.Height - imageSize.Height) / 2;
                imageBounds.X += (imageBounds.Width - imageSize.Width) / 2;

                DrawImage(graphics, image, imageBounds.X, imageBounds.Y, imageSize);
            }
        }

        /// <summary>
        /// Draws a column of dots centred on a 4-pixel strip, with 5 pixels trimmed from the top
        /// and bottom. A dot is drawn every 4 pixels while more than 4 pixels of height remain. For
        /// example, height 40 leaves 30 after trimming, and dots are drawn at heights 30, 26, …, 6:
        /// seven dots.
        /// </summary>
        public virtual void DrawVerticalGrip(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Brush darkBrush = null;
            System.Drawing.Brush lightBrush = null;
            // The dark colour comes from Janusf.a given ControlDark, Window and 0.75. The light
            // dots use Window directly.
            System.Drawing.Color darkColor = Janus.Windows.UI.Janusf.a(System.Drawing.SystemColors.ControlDark, System.Drawing.SystemColors.Window, 0.75f);
            darkBrush = new System.Drawing.SolidBrush(darkColor);
            lightBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Window);

            System.Drawing.Rectangle gripBounds = bounds;
            gripBounds.X += (gripBounds.Width - 4) / 2;
            gripBounds.Inflate(0, -5);
            while (gripBounds.Height > 4)
            {
                // The light square is at (left+2, y+1) and the dark square is one pixel up and
                // left of it. Because the dark square is drawn second, it covers most of the light
                // one and leaves a light edge on the bottom and right.
                System.Drawing.Rectangle dotBounds = new System.Drawing.Rectangle(gripBounds.Left + 2, gripBounds.Y + 1, 2, 2);
                graphics.FillRectangle(lightBrush, dotBounds);
                dotBounds.Offset(-1, -1);
                graphics.FillRectangle(darkBrush, dotBounds);

                gripBounds.Y += 4;
                gripBounds.Height -= 4;
            }

            darkBrush.Dispose();
            darkBrush = null;
            lightBrush.Dispose();
            lightBrush = null;
        }

        /// <summary>
        /// Background, then content, then border. The border comes last so the fill and content
        /// cannot cover it.
        /// </summary>
        public virtual void DrawGroupItem(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, ButtonState state, Janus.Windows.UI.Internal.Janush image, string text, UIFormatStyle formatStyle, System.Drawing.Font font)
        {
            this.DrawGroupItemBackground(graphics, panel, bounds, state, formatStyle);

            this.DrawGroupItemContent(graphics, panel, bounds, text, image, state, formatStyle, font);

            this.DrawGroupItemBorder(graphics, panel, bounds, state);
        }

        /// <summary>
        /// The brush comes from formatStyle.a for these bounds. When it returns null, the item
        /// background is left untouched.
        /// </summary>
        public virtual void DrawGroupItemBackground(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            System.Drawing.Brush brush = formatStyle.a(bounds);
            if (brush != null)
            {
                graphics.FillRectangle(brush, bounds);
            }
        }

        /// <summary>
        /// Indents the content 8 pixels, or 12 when panel.ac() returns true. An image is drawn at
        /// the indent, centred vertically, and the text starts 8 pixels after it. For example, X=0,
        /// indent 8 and a 16-wide image put the image at 8 and the text at 32. The string drawn is
        /// the panel's Text property.
        /// </summary>
        public virtual void DrawGroupItemContent(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, string text, Janus.Windows.UI.Internal.Janush image, ButtonState state, UIFormatStyle formatStyle, System.Drawing.Font font)
        {
            System.Drawing.Brush foreBrush = formatStyle.ForeBrush;
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.FormatFlags |= StringFormatFlags.NoWrap;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;

            System.Drawing.Rectangle textBounds = bounds;
            int indent = 8;
            if (panel.ac())
            {
                indent = 12;
            }

            textBounds.X += indent;
            textBounds.Width -= indent;

            System.Drawing.Rectangle contentBounds = textBounds;
            if (image != null)
            {
                System.Drawing.Size imageSize = this.panelManager.a((object)image);
                DrawImage(graphics, image, contentBounds.X, contentBounds.Y + (contentBounds.Height - imageSize.Height) / 2, imageSize);

                // FromLTRB keeps the original top, bottom and right edges and only moves the left
                // edge past the image.
                textBounds = System.Drawing.Rectangle.FromLTRB(contentBounds.X + imageSize.Width + 8, bounds.Top, bounds.Right, bounds.Bottom);
            }

            if ((foreBrush != null) && (textBounds.Width > 0))
            {
                graphics.DrawString(panel.Text, font, foreBrush, textBounds, format);
            }

            format.Dispose();
            format = null;
        }

        /// <summary>
        /// Uses the parent group's bf() colour when the panel belongs to a group, so all items in a
        /// group share one border colour.
        /// </summary>
        public virtual void DrawGroupItemBorder(System.Drawing.Graphics graphics, UIPanelBase panel, System.Drawing.Rectangle bounds, ButtonState state)
        {
            System.Drawing.Color borderColor;
            if (panel.ParentGroup != null)
            {
                borderColor = panel.ParentGroup.bf();
            }
            else
            {
                borderColor = panel.bf();
            }

            System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
            Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
            borderPen.Dispose();
        }

        /// <summary>
        /// Centres the image returned by Janusf.a in bounds at its natural size; the state and
        /// format style do not change it.
        /// </summary>
        internal virtual void DrawChevron(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            System.Drawing.Image chevron = Janus.Windows.UI.Janusf.a("ChevronOutlook.bmp");
            System.Drawing.Rectangle chevronBounds = new System.Drawing.Rectangle(bounds.X + (bounds.Width - chevron.Width) / 2, bounds.Top + (bounds.Height - chevron.Height) / 2, chevron.Width, chevron.Height);

            graphics.DrawImage(chevron, chevronBounds);
        }

        /// <summary>
        /// Fills the strip with the manager's BackColorAutoHideStrip colour and disposes the brush.
        /// </summary>
        internal virtual void DrawAutoHideStrip(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, AutoHideStripDock dock)
        {
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.panelManager.BackColorAutoHideStrip);
            if (brush != null)
            {
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
            }
        }

        /// <summary>
        /// Same fill as DrawAutoHideStrip, with the same colour.
        /// </summary>
        internal virtual void DrawAutoHideStripBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.ContentAlignment alignment)
        {
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.panelManager.BackColorAutoHideStrip);
            if (brush != null)
            {
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
            }
        }

        /// <summary>
        /// Background, then image and optional text.
        /// </summary>
        internal virtual void DrawHorizontalAutoHideTab(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, System.Drawing.Font font, ButtonState state, System.Drawing.Rectangle bounds, bool showText, bool selected)
        {
            this.DrawHorizontalAutoHideTabBackground(graphics, panel, formatStyle, state, bounds, selected);
            this.DrawHorizontalAutoHideTabContent(graphics, panel, formatStyle, font, state, bounds, showText);
        }

        /// <summary>
        /// Fills with the brush from formatStyle.a, which is disposed here after use. It then
        /// outlines bounds and draws a short separator 3 pixels in from the top and bottom, both in
        /// the default panel border colour rather than the panel's own.
        /// </summary>
        internal virtual void DrawHorizontalAutoHideTabBackground(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds, bool selected)
        {
            System.Drawing.Color borderColor = this.panelManager.DefaultPanelSettings.BorderPanelColor;
            System.Drawing.Brush brush = formatStyle.a(bounds);
            if (brush != null)
            {
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
            }

            System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
            Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
            graphics.DrawLine(borderPen, new System.Drawing.Point(bounds.Right - 1, bounds.Y + 3), new System.Drawing.Point(bounds.Right - 1, bounds.Bottom - 3));
            borderPen.Dispose();
        }

        /// <summary>
        /// Same layout as DrawTabContent: 4 pixels, the image, 4 pixels, then the text. The text is
        /// drawn only when showText is true.
        /// </summary>
        internal virtual void DrawHorizontalAutoHideTabContent(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, System.Drawing.Font font, ButtonState state, System.Drawing.Rectangle bounds, bool showText)
        {
            int x = bounds.X;
            Janus.Windows.UI.Internal.Janush image = panel.am();
            Size imageSize = this.panelManager.a(image);
            if (!image.a())
            {
                x += 4;
                DrawImage(graphics, image, x, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize);

                x += imageSize.Width;
            }

            x += 4;
            if (showText && (panel.Text != null) && (panel.Text.Length > 0) && (formatStyle.ForeBrush != null))
            {
                System.Drawing.Rectangle textBounds = System.Drawing.Rectangle.FromLTRB(x, bounds.Y, bounds.Right, bounds.Bottom);
                if (textBounds.Width > 0)
                {
                    System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    format.FormatFlags = StringFormatFlags.NoWrap;

                    graphics.DrawString(panel.Text, font, formatStyle.ForeBrush, textBounds, format);
                    format.Dispose();
                }
            }
        }

        /// <summary>
        /// Background, then image and optional text, stacked vertically.
        /// </summary>
        internal virtual void DrawVerticalAutoHideTab(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, System.Drawing.Font font, ButtonState state, System.Drawing.Rectangle bounds, bool showText, bool selected)
        {
            this.DrawVerticalAutoHideTabBackground(graphics, panel, formatStyle, state, bounds, selected);
            this.DrawVerticalAutoHideTabContent(graphics, panel, formatStyle, font, state, bounds, showText);
        }

        /// <summary>
        /// Same look as the horizontal version, except the fill uses Janusf.a with formatStyle
        /// instead of a brush from formatStyle.a.
        /// </summary>
        internal virtual void DrawVerticalAutoHideTabBackground(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, System.Drawing.Rectangle bounds, bool selected)
        {
            System.Drawing.Color borderColor = this.panelManager.DefaultPanelSettings.BorderPanelColor;
            Janus.Windows.UI.Janusf.a(graphics, formatStyle, bounds, bounds);

            System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor);
            Janus.Windows.UI.Janusf.a(graphics, borderPen, bounds);
            graphics.DrawLine(borderPen, new System.Drawing.Point(bounds.Right - 1, bounds.Y + 3), new System.Drawing.Point(bounds.Right - 1, bounds.Bottom - 3));
            borderPen.Dispose();
        }

        /// <summary>
        /// Stacks the content downwards: 4 pixels, the image centred horizontally, 4 pixels, then
        /// the text. For example, Y=0 with a 16-high image puts the image at 4 and the text at 24.
        /// </summary>
        internal virtual void DrawVerticalAutoHideTabContent(System.Drawing.Graphics graphics, UIPanelBase panel, UIFormatStyle formatStyle, System.Drawing.Font font, ButtonState state, System.Drawing.Rectangle bounds, bool showText)
        {
            int y = bounds.Y;
            Janus.Windows.UI.Internal.Janush image = panel.am();
            if (!image.a())
            {
                Size imageSize = this.panelManager.a(image);
                y += 4;
                DrawImage(graphics, image, bounds.X + (bounds.Width - imageSize.Width) / 2, y, imageSize);

                y += imageSize.Height;
            }

            y += 4;
            if (showText && (panel.Text != null) && (panel.Text.Length > 0) && (formatStyle.ForeBrush != null))
            {
                System.Drawing.Rectangle textBounds = System.Drawing.Rectangle.FromLTRB(bounds.X, y, bounds.Right, bounds.Bottom);
                // The text area is checked on height, not width, because it extends down the
                // strip.
                if (textBounds.Height > 0)
                {
                    System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    // DirectionVertical rotates the text to run down the tab. NoWrap keeps it on
                    // one line, with an ellipsis when it is too long.
                    format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.DirectionVertical;

                    graphics.DrawString(panel.Text, font, formatStyle.ForeBrush, textBounds, format);
                    format.Dispose();
                }
            }
        }
    }
}
