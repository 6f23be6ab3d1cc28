/*
 * Lays out, paints and handles mouse input for one tab entry in a backstage view's tab list. The
 * width pass (CalculateFullItemWidth) must run before the layout pass (ComputeLayout). The width
 * pass sets the drawsImage and drawsText flags, and the layout pass reads them to build
 * areaBounds, imageArea and textAreaBounds. Paint, GetKeyTipLocation and the background helpers
 * then draw from those rectangles. The colours for the selected and hot looks all come from one
 * base colour: the owning menu's BackColor, or a fixed orange when there is no menu.
 */
namespace Janus.Windows.Ribbon
{
    internal class BackstageTabItem : LayoutItem
    {
        /// <summary>
        /// The tab whose text, font, image and enabled state drive every measurement and paint
        /// step. Most members dereference it without a null check.
        /// </summary>
        private BackstageTab backstageTab;

        /// <summary>
        /// Source of the base colour for the backgrounds. It stays null when the host is not a
        /// BackstagePopup, and DrawButtonBackground then falls back to its built-in orange.
        /// </summary>
        private BackstageMenu backstageMenu;

        public BackstageTabItem(BackstageTab backStageTab, ICommandHost owner, LayoutItem layoutItemOwner) : base(backStageTab, owner, layoutItemOwner)
        {
            this.backstageTab = backStageTab;
            // A tab item's host is the backstage view (BackstageItemsPanel hands it its own host, the BackstagePopup).
            BackstagePopup backstageOwner = owner as BackstagePopup;
            if (backstageOwner != null)
            {
                this.backstageMenu = backstageOwner.OwnerMenu;
            }
        }

        public BackstageTab Tab
        {
            get
            {
                return this.backstageTab;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return Janus.Windows.Ribbon.CommandType.BackstageTab;
            }
        }

        public override void CalculateFullItemWidth(System.Drawing.Graphics g, Janus.Windows.Ribbon.RibbonTextRenderer textRenderer, System.Drawing.Font font)
        {
            if (this.backstageTab != null && this.backstageTab.Font != null)
            {
                font = this.backstageTab.Font;
            }
            if (base.Owner != null)
            {
                // A tab shows an image if it has an Icon, an Image, an ImageIndex inside the
                // owner's image list, or a non-blank ImageKey. Because && binds tighter than ||,
                // the index range check applies only to the ImageIndex case.
                this.drawsImage = (this.backstageTab.Icon != null || this.backstageTab.Image != null || base.Owner.GetImageList(base.Command) != null && this.backstageTab.ImageIndex >= 0 && this.backstageTab.ImageIndex < base.Owner.GetImageList(base.Command).Images.Count || this.backstageTab.ImageKey != null && this.backstageTab.ImageKey.Trim().Length > 0);
                textRenderer.ShowHotkeyPrefix = false;
                int num = 0;
                if (this.TabText.Length > 0)
                {
                    // Text alone gets 4 extra pixels of padding. When an image is present, the
                    // image's 6-pixel gap covers the spacing instead.
                    num = (int)textRenderer.MeasureText(g, this.TabText, this.backstageTab.ForegroundStyle, font, 0, 0).Width;
                    this.drawsText = true;
                    if (!this.drawsImage)
                    {
                        num += 4;
                    }
                }
                else
                {
                    this.drawsText = false;
                }
                int num2 = 0;
                if (this.drawsImage)
                {
                    System.Drawing.Size size = this.TabImageSize;
                    num2 = size.Width + 6;
                }
                // Example with a 16-pixel-wide image and 60 pixels of text: 22 + 60 = 82, then 82
                // + 28 = 110. Text only gives 64 + 28 = 92. With no text and no image, the floor
                // below lifts 0 to 22, so the width is 50.
                this.Width = num2 + num;
                // The floor uses the small image size even when no image is drawn, so an empty tab
                // still keeps a minimum width.
                if (this.Width < this.TabImageSize.Width + 6)
                {
                    this.Width = this.TabImageSize.Width + 6;
                }
                this.Width += 28;
            }
            // Runs even when Owner is null. In that case the current Width is assigned unchanged.
            this.AssignItemWidth(this.Width);
        }

        public override void ComputeLayout(System.Drawing.Graphics g, Janus.Windows.Ribbon.RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (base.Owner != null)
            {
                // The full rectangle is kept for the background. The image and text areas are then
                // inset 6 pixels on each side.
                this.areaBounds = new System.Drawing.Rectangle(left, top, width, itemHeight);
                left += 6;
                width -= 12;
                if (this.drawsImage)
                {
                    int width2 = this.TabImageSize.Width;
                    int height = this.TabImageSize.Height;
                    if (!this.drawsText)
                    {
                        // The image is centred vertically. For example, itemHeight 40 and image
                        // height 16 put it at top + 12. It sits one pixel further right when there
                        // is no text.
                        this.imageArea = new System.Drawing.Rectangle(left + 15, top + (itemHeight - height) / 2, width2, height);
                    }
                    else
                    {
                        this.imageArea = new System.Drawing.Rectangle(left + 14, top + (itemHeight - height) / 2, width2, height);
                    }
                    // Example: left 0, width 200 and a 16-pixel image give left 6 and width 188
                    // after the inset. That puts imageArea at x 20 and the text area at x 38 with
                    // width 168. The return stops the text-only bounds below from replacing this.
                    this.textAreaBounds = new System.Drawing.Rectangle(left + width2 + 16, top, width - width2 - 4, itemHeight);
                    return;
                }
                // Without an image, the same example gives a text area at x 20 with width 184.
                this.textAreaBounds = new System.Drawing.Rectangle(left + 14, top, width - 4, itemHeight);
            }
        }

        private void DrawSelectedBackground(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Drawing.Color baseColor)
        {
            System.Drawing.Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
            System.Drawing.Rectangle rect = bounds;
            System.Drawing.Color color = baseColor;
            if (rect.Height > 0 && rect.Width > 0)
            {
                // Both gradient stops are baseColor, so this fill is uniform. It is skipped for
                // empty rectangles, which the gradient brush cannot take.
                using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, baseColor, color, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(linearGradientBrush, bounds);
                }
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            System.Drawing.Color color2 = System.Windows.Forms.ControlPaint.Light(baseColor);
            this.DrawGlow(g, bounds, baseColor);
            // Bright bases (brightness above 120) get a stronger darkening for the edge colour, so
            // the border stays visible against them.
            int num = Janus.Windows.Ribbon.RibbonUtilities.GetBrightness(baseColor);
            if (num > 120)
            {
                color2 = Janus.Windows.Ribbon.RibbonUtilities.GetDarkerColor(baseColor, 0.35f);
            }
            else
            {
                color2 = Janus.Windows.Ribbon.RibbonUtilities.GetDarkerColor(baseColor, 0.1f);
            }
            int[] array = new int[]
            {
                255,
                80,
                25
            };
            // Draws three top and bottom lines with alpha 255, 80 and 25, moving one pixel inward
            // each time, which gives a 3-pixel fading edge. Afterwards bounds has lost 3 pixels at
            // the top and 3 at the bottom, and the arrow below is centred in that smaller
            // rectangle.
            for (int i = 0; i < 3; i++)
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(array[i], color2)))
                {
                    g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                    g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                }
                bounds.Inflate(0, -1);
            }
            // Smoothing is restored here, before the arrow, so the arrow is drawn in the caller's
            // smoothing mode.
            g.SmoothingMode = smoothingMode;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            // The arrow is a left-pointing wedge 8 pixels wide and 16 tall against the right edge.
            // Its tip is at num5, and num2, num3 and num4 are its top, tip and bottom y values.
            float num2 = bounds.Y + (bounds.Height - 15) / 2f;
            float num3 = num2 + 8f;
            float num4 = num2 + 16f;
            float num5 = (float)(bounds.Right - 8);
            float right = (float)bounds.Right;
            int[] array2 = new int[]
            {
                135,
                55,
                32,
                18,
                8
            };
            // Five shadow passes with falling alpha (135 down to 8). Each pass moves the tip one
            // pixel left and the ends one pixel outward, so the shadow fades around the arrow.
            for (int j = 0; j < 5; j++)
            {
                System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(num5, num2, right - num5, num4 - num2);
                using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.RectangleF.Inflate(rect2, 1f, 1f), System.Drawing.Color.FromArgb(array2[j] - 8, color2), System.Drawing.Color.FromArgb(array2[j], color2), System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                {
                    using (System.Drawing.Pen pen2 = new System.Drawing.Pen(brush))
                    {
                        g.DrawLine(pen2, right, num2, num5 + 0.5f, num3);
                        g.DrawLine(pen2, num5 + 1f, num3 + 1f, right, num4);
                    }
                }
                num5 -= 1f;
                num2 -= 1f;
                num4 += 1f;
            }
            // The coordinates are reset, because the shadow loop moved them, before the white fill
            // goes on top.
            num2 = bounds.Y + (bounds.Height - 15) / 2f;
            num3 = num2 + 8f;
            num4 = num2 + 16f;
            num5 = (float)(bounds.Right - 8);
            right = (float)bounds.Right;
            graphicsPath.AddLine(right, num2 + 1f, num5 + 1f, num3);
            graphicsPath.AddLine(num5 + 1f, num3, right, num4 - 1f);
            // FillPath closes the two lines into a triangle. The triangle is inset by one pixel at
            // the top, bottom and tip so the shadow shows around it.
            g.FillPath(System.Drawing.Brushes.White, graphicsPath);
            graphicsPath.Dispose();
        }

        internal void DrawGlow(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Drawing.Color baseColor)
        {
            System.Drawing.Rectangle glowBounds = System.Drawing.Rectangle.Empty;
            glowBounds = bounds;
            // Empty or negative bounds return before the clip or smoothing mode is changed, so
            // nothing needs to be restored.
            if (glowBounds.Width <= 0 || glowBounds.Height <= 0)
            {
                return;
            }
            int num = Janus.Windows.Ribbon.RibbonUtilities.GetBrightness(baseColor);
            System.Drawing.Region clip = g.Clip;
            System.Drawing.Region region = new System.Drawing.Region(bounds);
            // Clipping to bounds lets the oversized ellipses below spill outside the rectangle
            // without drawing outside it.
            g.Clip = region;
            System.Drawing.Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddRectangle(glowBounds);
            System.Drawing.Drawing2D.PathGradientBrush pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath);
            // A faint darkening wash is used for bright bases and a faint white wash for dark
            // ones. Both fade to fully transparent at the rectangle's edges.
            if (num > 120)
            {
                pathGradientBrush.CenterColor = System.Drawing.Color.FromArgb(5, System.Drawing.Color.Black);
            }
            else
            {
                pathGradientBrush.CenterColor = System.Drawing.Color.FromArgb(35, System.Drawing.Color.White);
            }
            System.Drawing.Color[] array = new System.Drawing.Color[1];
            array[0] = System.Drawing.Color.Empty;
            pathGradientBrush.SurroundColors = array;
            pathGradientBrush.CenterPoint = new System.Drawing.Point(glowBounds.X + glowBounds.Width / 2, glowBounds.Y + glowBounds.Height / 2);
            g.FillRectangle(pathGradientBrush, bounds);
            pathGradientBrush.Dispose();
            graphicsPath.Dispose();
            double num2 = 2.0;
            double num3 = 2.0;
            double num4 = 2.0;
            // Dark bases have every channel doubled. Bright bases are scaled by 1 plus the
            // channel's distance from 255. For example, R = 200 gives a factor of about 1.216 and
            // a value of 243. Either way, values are capped at 255.
            if (num > 120)
            {
                num2 = 1f + (1f - baseColor.R / 255f);
                num3 = 1f + (1f - baseColor.G / 255f);
                num4 = 1f + (1f - baseColor.B / 255f);
            }
            double num5 = System.Math.Min(baseColor.R * num2, 255.0);
            double num6 = System.Math.Min(baseColor.G * num3, 255.0);
            double num7 = System.Math.Min(baseColor.B * num4, 255.0);
            System.Drawing.Color color = System.Drawing.Color.FromArgb(255, Janus.Windows.Ribbon.RibbonUtilities.BlendColors(System.Drawing.Color.FromArgb((int)num5, (int)num6, (int)num7), System.Drawing.Color.White, 0.85f));
            // The ellipse is about twice as wide and three times as tall as bounds, and its centre
            // lands near the bottom edge (top - h/2 + 3h/2). Only its upper half survives the
            // clip, which forms a glow rising from the bottom.
            glowBounds = new System.Drawing.Rectangle(bounds.X - bounds.Width / 2, bounds.Top - bounds.Height / 2, bounds.Width + bounds.Width / 2 * 2, bounds.Height * 3);
            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddEllipse(glowBounds);
            pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath);
            pathGradientBrush.CenterColor = color;
            System.Drawing.Color[] array2 = new System.Drawing.Color[1];
            array2[0] = System.Drawing.Color.FromArgb(0, System.Drawing.Color.White);
            pathGradientBrush.SurroundColors = array2;
            pathGradientBrush.CenterPoint = new System.Drawing.Point(glowBounds.X + glowBounds.Width / 2, glowBounds.Y + glowBounds.Height / 2);
            g.FillPath(pathGradientBrush, graphicsPath);
            graphicsPath.Dispose();
            pathGradientBrush.Dispose();
            // The second ellipse is two-thirds as wide and starts at x + w/6, so it is centred on
            // the same point. It is semi-transparent (alpha 160) with a different blend weight,
            // which gives a brighter core inside the wider glow.
            glowBounds = new System.Drawing.Rectangle(bounds.X + bounds.Width / 6, bounds.Top - bounds.Height / 2, bounds.Width / 3 * 2, bounds.Height * 3);
            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddEllipse(glowBounds);
            pathGradientBrush = new System.Drawing.Drawing2D.PathGradientBrush(graphicsPath);
            color = System.Drawing.Color.FromArgb(160, Janus.Windows.Ribbon.RibbonUtilities.BlendColors(System.Drawing.Color.FromArgb((int)num5, (int)num6, (int)num7), System.Drawing.Color.White, 0.65f));
            pathGradientBrush.CenterColor = color;
            System.Drawing.Color[] array3 = new System.Drawing.Color[1];
            array3[0] = System.Drawing.Color.Transparent;
            pathGradientBrush.SurroundColors = array3;
            pathGradientBrush.CenterPoint = new System.Drawing.Point(glowBounds.X + glowBounds.Width / 2, glowBounds.Y + glowBounds.Height / 2);
            g.FillPath(pathGradientBrush, graphicsPath);
            pathGradientBrush.Dispose();
            graphicsPath.Dispose();
            // The caller's clip and smoothing mode are put back so later painting is not confined
            // to this tab.
            g.Clip = clip;
            region.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        internal override void DrawButtonBackground(System.Drawing.Graphics g, System.Drawing.Rectangle rect, Janus.Windows.Ribbon.RibbonColors colorScheme, Janus.Windows.Ribbon.CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
        {
            System.Drawing.Color color = System.Drawing.Color.FromArgb(252, 161, 10);
            if (this.backstageMenu != null)
            {
                // The owning menu's BackColor replaces the default orange whenever a menu was
                // found at construction.
                color = this.backstageMenu.BackColor;
            }
            // Selected takes priority over hot. If neither is set, nothing is drawn.
            if (selected)
            {
                this.DrawSelectedBackground(g, rect, color);
            }
            else if (hot)
            {
                int num = Janus.Windows.Ribbon.RibbonUtilities.GetBrightness(color);
                System.Drawing.Color color2;
                System.Drawing.Color color3;
                // Bright bases get a stronger white blend for the fill (0.25) and a weaker
                // lightening for the edge lines (0.3). Dark bases use 0.15 and 0.6.
                if (num > 120)
                {
                    color3 = Janus.Windows.Ribbon.RibbonUtilities.BlendColors(color, System.Drawing.Color.White, 0.25f);
                    color2 = Janus.Windows.Ribbon.RibbonUtilities.GetLightColor(color, 0.3f);
                }
                else
                {
                    color3 = Janus.Windows.Ribbon.RibbonUtilities.BlendColors(color, System.Drawing.Color.White, 0.15f);
                    color2 = Janus.Windows.Ribbon.RibbonUtilities.GetLightColor(color, 0.6f);
                }
                using (System.Drawing.Pen pen = new System.Drawing.Pen(color2))
                {
                    g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                    g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                }
                // The fill is inset one pixel so it does not cover the edge lines just drawn. It
                // is then drawn at alpha 100 over the existing background.
                System.Drawing.Rectangle rect2 = System.Drawing.Rectangle.Inflate(rect, -1, -1);
                using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, color3)))
                {
                    g.FillRectangle(solidBrush, rect2);
                }
                // Near-opaque white lines just inside the top and bottom edges add a highlight.
                using (System.Drawing.Pen pen2 = new System.Drawing.Pen(System.Drawing.Color.FromArgb(200, System.Drawing.Color.White)))
                {
                    g.DrawLine(pen2, rect.X, rect.Y + 1, rect.Right - 1, rect.Y + 1);
                    g.DrawLine(pen2, rect.X, rect.Bottom - 2, rect.Right - 1, rect.Bottom - 2);
                }
            }
        }

        public override void Paint(System.Drawing.Graphics g, Janus.Windows.Ribbon.RibbonTextRenderer textRenderer, Janus.Windows.Ribbon.RibbonColors colorScheme, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Rectangle clipRect)
        {
            if (base.Command != null)
            {
                if (base.Owner != null)
                {
                    if (this.backstageTab != null && this.backstageTab.Font != null)
                    {
                        font = this.backstageTab.Font;
                    }
                    // Active counts as hot. An active tab therefore always passes the
                    // enabled-or-active test below, and it gets the hot look even when it is
                    // disabled.
                    bool flag = base.Hot || base.Active;
                    bool flag2 = base.Pushed;
                    if (base.Selected || ((this.backstageTab.IsEnabled || base.Active) && (flag || flag2)))
                    {
                        // The background always uses areaBounds, the full unpadded rectangle set
                        // by ComputeLayout.
                        this.DrawButtonBackground(g, this.areaBounds, colorScheme, Janus.Windows.Ribbon.CommandSizeStyle.Small, flag, base.Selected, flag2);
                    }
                    if (this.drawsText)
                    {
                        System.Drawing.Rectangle rectangle = this.textAreaBounds;
                        // Text is centred horizontally and aligned to the top of textAreaBounds.
                        textRenderer.Alignment = System.Drawing.StringAlignment.Center;
                        textRenderer.LineAlignment = System.Drawing.StringAlignment.Near;
                        textRenderer.DrawText(g, this.TabText, rectangle, this.backstageTab.ForegroundStyle, font, foreColor, colorScheme.en, this.backstageTab.IsEnabled);
                        textRenderer.ShowHotkeyPrefix = false;
                    }
                    if (this.drawsImage)
                    {
                        // The image is drawn greyed or normal according to IsEnabled, using the
                        // same image sources that CalculateFullItemWidth checked when it set
                        // drawsImage.
                        Janus.Windows.Ribbon.RibbonUtilities.DrawButtonImage(g, this.backstageTab.Icon, this.backstageTab.Image, this.backstageTab.ImageIndex, this.backstageTab.ImageKey, base.Owner.GetImageList(base.Command), this.imageArea, this.backstageTab.IsEnabled, base.Owner.Ribbon.IsCompositionEnabled, colorScheme);
                    }
                }
            }
        }

        public string TabText
        {
            get
            {
                return this.backstageTab.Text;
            }
        }

        public System.Drawing.Size TabImageSize
        {
            get
            {
                // Every tab image uses the owner's small image size, and this property
                // dereferences Owner with no null check. Callers here only read it after checking
                // Owner.
                return base.Owner.SmallImageSize;
            }
        }

        public override System.Drawing.Point GetKeyTipLocation(System.Drawing.Graphics g, Janus.Windows.Ribbon.RibbonTextRenderer textRenderer, System.Drawing.Font font, string keyTip)
        {
            if (this.backstageTab != null && this.backstageTab.Font != null)
            {
                font = this.backstageTab.Font;
            }
            // A one-character key tip is not measured as itself; the string from a.bpk is measured
            // in its place.
            if (keyTip.Length == 1)
            {
                keyTip = global::a.bpk("ᓀ");
            }
            System.Drawing.SizeF sizeF = textRenderer.MeasureText(g, keyTip, font, 0, 0);
            // The tip is placed to the left of the text area, overlapping it by 4 pixels, and
            // above the vertical midline. Example: textAreaBounds at x 38, y 0, height 40 and a
            // tip measuring 12 by 14 give (30, 2).
            int x = this.textAreaBounds.X - (int)sizeF.Width + 4;
            int y = this.textAreaBounds.Y + this.textAreaBounds.Height / 2 - (int)sizeF.Height - 4;
            return new System.Drawing.Point(x, y);
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // Enabled tabs whose command accepts mouse events go through this branch. Every
            // button's mouse-up is forwarded to the command after the click or menu handling.
            if (base.Command is Janus.Windows.Ribbon.IMouseEventTarget && this.backstageTab.IsEnabled)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Any open child drop-down is closed before the tab's click runs, with the
                    // reason recorded as CommandClicked.
                    if (base.Ribbon != null && base.Ribbon.ChildMenu != null)
                    {
                        base.Ribbon.CloseDropDown(Janus.Windows.Ribbon.CommandCloseReason.CommandClicked);
                    }
                    this.backstageTab.InvokeOnClick();
                }
                else if (base.Owner != null && base.Owner.MouseDownItem == this && e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    base.Owner.ShowQuickCustomizeMenu(base.Command);
                }
                ((Janus.Windows.Ribbon.IMouseEventTarget)base.Command).InvokeMouseUp(e);
                return;
            }
            // Disabled tabs, or commands without mouse handling, only respond to a right-click
            // that started on this item.
            if (e.Button == System.Windows.Forms.MouseButtons.Right && base.Owner != null && base.Owner.MouseDownItem == this)
            {
                if (base.Owner != null && base.Command.CommandType != Janus.Windows.Ribbon.CommandType.Separator)
                {
                    base.Owner.ShowQuickCustomizeMenu(base.Command);
                }
            }
        }
    }
}
