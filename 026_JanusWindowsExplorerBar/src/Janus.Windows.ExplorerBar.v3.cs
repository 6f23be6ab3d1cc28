/*
 * Paints and animates the control's groups. DrawGroupHeader lays out a header's caption, image and
 * text around the expand and close buttons. It then paints either the plain look or, when themed,
 * the themed background with text, buttons and image on top, through DrawThemedBackground and
 * DrawThemedText; both resolve a per-area visual style through GetAreaVisualStyle. AnimateGroup
 * renders the area below a group once into an off-screen bitmap and slides it 15 pixels per frame,
 * paced by IsFrameDue, whose shared interval frameInterval shrinks with every frame. GetItemImage picks an
 * item's image by its state, trying keys through GetItemImageKeyIndex before indexes through
 * GetItemImageIndex, with control-level defaults that the Default* properties keep mutually
 * exclusive.
 */
namespace Janus.Windows.ExplorerBar
{
    public partial class ExplorerBar : System.Windows.Forms.Control, Janus.Windows.ExplorerBar.JNSD, System.ComponentModel.ISupportInitialize, Janus.Windows.Common.IVisualStyleManagerListener, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, System.Windows.Forms.IMessageFilter, Janus.Windows.Common.ISupportVisualStyles, System.Configuration.IPersistComponentSettings
    {
        /// <summary>
        /// Paints one group header inside bounds. When graphics is null the method creates its own
        /// from the control and disposes it at the end; a caller-supplied graphics is left open.
        /// The passed style object is written to (ForegroundThemeStyle and cn), so those changes
        /// stay visible to the caller after the call. drawText only gates the caption text;
        /// background, buttons, image and focus cue are drawn regardless.
        /// </summary>
        private void DrawGroupHeader(System.Drawing.Graphics graphics, Janus.Windows.ExplorerBar.ExplorerBarGroup group, System.Drawing.Rectangle bounds, Janus.Windows.ExplorerBar.ExplorerBarFormatStyle style, bool drawText)
        {
            // With the caption hidden nothing is painted, not even the focus rectangle, and the
            // graphics argument is never touched.
            if (!group.ShowGroupCaption)
            {
                return;
            }
            System.Drawing.Rectangle textBounds = bounds;
            System.Drawing.Rectangle captionBounds = bounds;
            bool ownsGraphics = false;
            // Themed when the header area is themed or resolves to Office2007. The themed path
            // paints the background first and puts text, buttons and image on top of it
            // afterwards.
            bool themed = this.IsAreaThemed(Janus.Windows.ExplorerBar.ThemedArea.GroupHeader) || this.GetAreaVisualStyle(Janus.Windows.ExplorerBar.ExplorerArea.GroupHeader) == Janus.Windows.ExplorerBar.VisualStyle.Office2007;
            bool enabled = default(bool);
            bool focused = default(bool);
            System.Drawing.Image groupImage = default(System.Drawing.Image);
            System.Drawing.Rectangle imageBounds = default(System.Drawing.Rectangle);
            System.Drawing.Size imageSize = default(System.Drawing.Size);
            int imageHeight = 0;
            int imageWidth = 0;
            int imageTop = 0;
            int centeredLeft = 0;
            Janus.Windows.ExplorerBar.Alignment imageAlignment = default(Janus.Windows.ExplorerBar.Alignment);
            System.Drawing.Bitmap disabledIcon = null;
            int imageIndex = 0;
            Janus.Windows.ExplorerBar.JNSN textRenderer = default(Janus.Windows.ExplorerBar.JNSN);
            Janus.Windows.ExplorerBar.Alignment textAlignment = default(Janus.Windows.ExplorerBar.Alignment);
            System.Drawing.Font font = default(System.Drawing.Font);
            System.Drawing.Bitmap themedDisabledIcon = null;
            int themedImageIndex = 0;
            System.Drawing.Color focusColor = default(System.Drawing.Color);
            System.Drawing.Pen focusPen = default(System.Drawing.Pen);
            System.Drawing.Rectangle focusBounds = default(System.Drawing.Rectangle);
            // Reserves room for the expand button: the caption rectangle narrows by the button
            // width and, for a left-aligned button, moves right by the same amount, so image and
            // text are laid out beside the button.
            if (group.Expandable)
            {
                System.Drawing.Rectangle expandButtonBounds = group.GetHeaderBounds();
                if (expandButtonBounds.Height > 0 && group.GetExpandButtonBounds() != System.Drawing.Rectangle.Empty)
                {
                    captionBounds.Width -= group.GetExpandButtonBounds().Width;
                    if (group.ExpandButtonAlign == Janus.Windows.ExplorerBar.ButtonAlignment.Left)
                    {
                        captionBounds.X += group.GetExpandButtonBounds().Width;
                    }
                }
            }
            // Same reservation for the close button; both can apply. With a 20-pixel expand button
            // and a 16-pixel close button on a 200-pixel header the caption ends up 164 pixels
            // wide.
            if (group.ShowCloseButton && group.GetCloseButtonBounds() != System.Drawing.Rectangle.Empty)
            {
                captionBounds.Width = captionBounds.Width - group.GetCloseButtonBounds().Width;
                if (group.CloseButtonAlign == Janus.Windows.ExplorerBar.ButtonAlignment.Left)
                {
                    captionBounds.X = captionBounds.X + group.GetCloseButtonBounds().Width;
                }
            }
            textBounds = captionBounds;
            // Text is inset 2 pixels on every side, except in VS2005 where only the left and right
            // edges are inset and the full caption height is kept.
            if (this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.VS2005)
            {
                textBounds.Inflate(-2, -2);
            }
            else
            {
                textBounds.Inflate(-2, 0);
            }
            // Lets callers paint outside a paint event; ownsGraphics makes sure only a Graphics
            // created here is disposed at the end.
            if (graphics == null)
            {
                graphics = CreateGraphics();
                ownsGraphics = true;
            }
            enabled = Enabled && group.Enabled;
            focused = false;
            // A style without a foreground theme takes the control default held in foregroundThemeStyle
            // (DefaultForegroundThemeStlye); the assignment changes the passed style object
            // itself.
            if (style.ForegroundThemeStyle == default(Janus.Windows.ExplorerBar.ForegroundThemeStyle))
            {
                style.ForegroundThemeStyle = foregroundThemeStyle;
            }
            // focused is only true for an enabled header in the Focus or SelectedFocus state, so a
            // disabled group is never painted focused even while it holds that state. With a
            // themed Item foreground the style's cn flag is also set to True.
            if (enabled)
            {
                if (group.State == Janus.Windows.ExplorerBar.ItemState.Focus || group.State == Janus.Windows.ExplorerBar.ItemState.SelectedFocus)
                {
                    focused = true;
                    if (themed && style.ForegroundThemeStyle == Janus.Windows.ExplorerBar.ForegroundThemeStyle.Item)
                    {
                        style.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
                    }
                }
            }
            // Plain look, or themed look whose background theme is None: the background and the
            // buttons are painted here, before image and text, so those land on top.
            if (!themed || style.BackgroundThemeStyle == Janus.Windows.ExplorerBar.BackgroundThemeStyle.None)
            {
                this.PaintHeaderBackground(graphics, bounds, style);
                if (group.Expandable)
                {
                    this.PaintExpandButton(graphics, group, focused, style, group.Expanded);
                }
                if (group.ShowCloseButton)
                {
                    PaintCloseButton(graphics, group, style);
                }
            }
            // The image is laid out when the group has an image or an icon; otherwise imageBounds
            // stays Empty and both image steps below draw nothing.
            groupImage = GetGroupImage(group);
            imageBounds = System.Drawing.Rectangle.Empty;
            if (groupImage != null || group.Icon != null)
            {
                imageSize = this.GetImageSize(group);
                imageHeight = imageSize.Height;
                imageWidth = imageSize.Width;
                imageTop = 0;
                // Vertical placement: centered when the header is taller than the image, otherwise
                // bottom-aligned 2 pixels above the bottom edge. Example: header top 10, height 25
                // and a 16-pixel image give a top of (25 - 16) / 2 + 10 = 14; a 16-pixel-high
                // header gives bottom - 2 - 16.
                if (bounds.Height > imageHeight)
                {
                    imageTop = (bounds.Height - imageHeight) / 2 + bounds.Top;
                }
                else
                {
                    imageTop = bounds.Bottom - 2 - imageHeight;
                }
                // Only used for centered alignment: half of the caption width left over after the
                // image, e.g. (100 - 16) / 2 = 42.
                centeredLeft = (captionBounds.Width - imageWidth) / 2;
                imageAlignment = this.AdjustAlignmentForRightToLeft(group.ImageAlignment);
                // Near puts the image 5 pixels inside the caption's left edge and starts the text
                // 6 pixels past it; Far puts it 5 pixels inside the right edge and trims the text
                // width by the image width plus 9; anything else centers the image and leaves the
                // text rectangle alone. Example for Near with caption X 20 and a 16-pixel image:
                // image X 25, text X 41 + 6 = 47.
                if (imageAlignment == Janus.Windows.ExplorerBar.Alignment.Near)
                {
                    imageBounds = new System.Drawing.Rectangle(captionBounds.X + 5, imageTop, imageWidth, imageHeight);
                    textBounds.X = imageBounds.Right + 6;
                    textBounds.Width -= imageBounds.Width + 9;
                }
                else if (imageAlignment == Janus.Windows.ExplorerBar.Alignment.Far)
                {
                    imageBounds = new System.Drawing.Rectangle(captionBounds.Right - imageWidth - 5, imageTop, imageWidth, imageHeight);
                    textBounds.Width -= imageBounds.Width + 9;
                }
                else
                {
                    imageBounds = new System.Drawing.Rectangle(captionBounds.X + centeredLeft, imageTop, imageWidth, imageHeight);
                }
                // Unthemed images are drawn here; the themed path repeats the same choice after
                // its background is painted so the background does not cover the image.
                if (!themed)
                {
                    // An icon wins over an image. A disabled icon is first copied into a bitmap of
                    // the layout size, because ControlPaint.DrawImageDisabled takes an Image, and
                    // that temporary bitmap is disposed straight after drawing.
                    if (group.Icon != null)
                    {
                        if (enabled)
                        {
                            graphics.DrawIcon(group.Icon, imageBounds);
                        }
                        else
                        {
                            using (System.Drawing.Bitmap iconBitmap = group.Icon.ToBitmap())
                            {
                                disabledIcon = new System.Drawing.Bitmap(iconBitmap, imageBounds.Size);
                            }
                            System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, disabledIcon, imageBounds.X, imageBounds.Y, style.BackColor);
                            disabledIcon.Dispose();
                            disabledIcon = null;
                        }
                    }
                    else if (enabled)
                    {
                        // Index from f, falling back to g when f gives -1. images draws the image
                        // directly only when the index is inside its Images and its ImageSize
                        // equals the layout size; in every other case the image from h is drawn
                        // scaled into imageBounds.
                        imageIndex = GetGroupImageIndexFromKey(group);
                        if (imageIndex == -1)
                        {
                            imageIndex = GetGroupImageIndex(group);
                        }
                        if (imageIndex >= 0 && this.images != null && imageIndex < this.images.Images.Count && this.images.ImageSize == imageBounds.Size)
                        {
                            this.images.Draw(graphics, imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height, imageIndex);
                        }
                        else
                        {
                            graphics.DrawImage(groupImage, imageBounds);
                        }
                    }
                    else
                    {
                        // Disabled images are drawn grayed at their own size at the layout's
                        // top-left corner, against the style's BackColor.
                        System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, groupImage, imageBounds.X, imageBounds.Y, style.BackColor);
                    }
                }
            }
            // The renderer flag is the inverse of UseCompatibleTextRendering. Horizontal alignment
            // follows the group's TextAlignment, with anything but Near or Far treated as center;
            // vertical alignment is always centered and overlong captions end in an ellipsis.
            textRenderer = new Janus.Windows.ExplorerBar.JNSN(!UseCompatibleTextRendering);
            textRenderer.c(this.useMnemonic);
            textAlignment = this.AdjustAlignmentForRightToLeft(group.TextAlignment);
            if (textAlignment == Janus.Windows.ExplorerBar.Alignment.Near)
            {
                textRenderer.a(System.Drawing.StringAlignment.Near);
            }
            else if (textAlignment == Janus.Windows.ExplorerBar.Alignment.Far)
            {
                textRenderer.a(System.Drawing.StringAlignment.Far);
            }
            else
            {
                textRenderer.a(System.Drawing.StringAlignment.Center);
            }
            textRenderer.b(System.Drawing.StringAlignment.Center);
            textRenderer.a(System.Drawing.StringTrimming.EllipsisCharacter);
            font = style.GetDefaultFont(Font);
            this.GetAreaVisualStyle(Janus.Windows.ExplorerBar.ExplorerArea.GroupHeader);
            // Plain text is drawn only when the style supplies a brush; with a null brush the
            // caption has no text at all.
            if (!themed)
            {
                if (drawText)
                {
                    if (style.GetCachedForeBrush() != null)
                    {
                        textRenderer.a(graphics, group.Text, textBounds, font, style.GetCachedForeBrush());
                    }
                    drawText = false;
                }
            }
            // Themed order: background, then text, then expand button, close button and image, so
            // each of them lands on top of the background.
            if (themed)
            {
                this.DrawThemedBackground(graphics, style.BackgroundThemeStyle, bounds, bounds, Janus.Windows.ExplorerBar.ExplorerArea.GroupHeader, focused, false, enabled, group.Expandable);
                if (drawText)
                {
                    // With a foreground theme the text goes through DrawThemedText; with None it
                    // falls back to the style's plain brush, as on the unthemed path.
                    if (style.ForegroundThemeStyle != Janus.Windows.ExplorerBar.ForegroundThemeStyle.None)
                    {
                        this.DrawThemedText(graphics, group.Text, font, style, textBounds, Janus.Windows.ExplorerBar.ExplorerArea.GroupHeader, textRenderer, focused, enabled);
                    }
                    else if (style.GetCachedForeBrush() != null)
                    {
                        textRenderer.a(graphics, group.Text, textBounds, font, style.GetCachedForeBrush());
                    }
                }
                this.PaintExpandButton(graphics, group, focused, style, group.Expanded);
                if (group.ShowCloseButton)
                {
                    PaintCloseButton(graphics, group, style);
                }
                // Same icon-before-image choice and same images size check as the unthemed path, now
                // drawn over the themed background.
                if (group.Icon != null)
                {
                    if (enabled)
                    {
                        graphics.DrawIcon(group.Icon, imageBounds);
                    }
                    else
                    {
                        using (System.Drawing.Bitmap themedIconBitmap = group.Icon.ToBitmap())
                        {
                            themedDisabledIcon = new System.Drawing.Bitmap(themedIconBitmap, imageBounds.Size);
                        }
                        System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, themedDisabledIcon, imageBounds.X, imageBounds.Y, style.BackColor);
                        themedDisabledIcon.Dispose();
                        themedDisabledIcon = null;
                    }
                }
                else if (groupImage != null)
                {
                    if (enabled)
                    {
                        themedImageIndex = GetGroupImageIndexFromKey(group);
                        if (themedImageIndex == -1)
                        {
                            themedImageIndex = GetGroupImageIndex(group);
                        }
                        if (themedImageIndex >= 0 && this.images != null && themedImageIndex < this.images.Images.Count && this.images.ImageSize == imageBounds.Size)
                        {
                            this.images.Draw(graphics, imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height, themedImageIndex);
                        }
                        else
                        {
                            graphics.DrawImage(groupImage, imageBounds);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, groupImage, imageBounds.X, imageBounds.Y, style.BackColor);
                    }
                }
            }
            // The dotted focus rectangle needs ShowFocusRectangle, focus inside the control, this
            // group being the one held in activeGroup, and kt set; it sits 2 pixels inside the header
            // bounds. Its color is GetManagerColorScheme().ControlTextColor when GetManagerColorScheme() returns an object, otherwise the
            // system ControlText color.
            if (this.ShowFocusRectangle && this.ContainsFocus && (object)group == (object)this.activeGroup && this.kt)
            {
                focusColor = System.Drawing.SystemColors.ControlText;
                if ((object)GetManagerColorScheme() != null)
                {
                    focusColor = GetManagerColorScheme().ControlTextColor;
                }
                focusPen = new System.Drawing.Pen(focusColor);
                focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                focusBounds = bounds;
                focusBounds.Inflate(-2, -2);
                Janus.Windows.ExplorerBar.HelperFunctions.DrawBorder(graphics, focusPen, focusBounds);
                focusPen.Dispose();
                focusPen = null;
            }
            textRenderer.uj();
            style.Dispose();
            // Disposes only a Graphics created at the start of this call.
            if (ownsGraphics)
            {
                graphics.Dispose();
                graphics = null;
            }
        }
        /// <summary>
        /// Slides the content below a group header in or out. The client area and the region below
        /// the header are rendered once into contentBitmap, with unpainted pixels made transparent
        /// through a magenta key; each frame repaints frameBitmap, copies the content onto it at a
        /// new offset and blits the whole frame to the screen. The loop runs on the calling thread
        /// and only returns after the last frame, then repaints the control.
        /// </summary>
        private void AnimateGroup(Janus.Windows.ExplorerBar.ExplorerBarGroup group)
        {
            // animationRunning stays true while the frames run and is set back to false just before the final
            // repaint in both branches.
            this.animationRunning = true;
            long lastTicks = 0L;
            System.Drawing.Bitmap contentBitmap = null;
            System.Drawing.Bitmap frameBitmap = null;
            bool relayout = false;
            System.Drawing.Rectangle previousBounds = default(System.Drawing.Rectangle);
            System.Drawing.Graphics contentGraphics = null;
            System.Drawing.Graphics frameGraphics = null;
            System.Drawing.Graphics contentBitmapGraphics = null;
            System.Drawing.Graphics frameBitmapGraphics = null;
            System.Drawing.Graphics screenGraphics = null;
            System.Drawing.BufferedGraphicsContext bufferContext = null;
            System.Drawing.BufferedGraphics contentBuffer = null;
            System.Drawing.BufferedGraphics frameBuffer = null;
            bool animating = default(bool);
            int offset = 0;
            Janus.Windows.ExplorerBar.ExplorerBarFormatStyle groupStyle = null;
            Janus.Windows.ExplorerBar.ExplorerBarFormatStyle headerStyle = null;
            System.Drawing.Rectangle collapseBounds = default(System.Drawing.Rectangle);
            System.Drawing.Rectangle collapseTarget = default(System.Drawing.Rectangle);
            bool wasVisible = false;
            bool isVisible = false;
            System.Drawing.Rectangle expandBounds = default(System.Drawing.Rectangle);
            System.Drawing.Rectangle expandTarget = default(System.Drawing.Rectangle);
            System.DateTime now = System.DateTime.Now;
            lastTicks = now.Ticks;
            contentBitmap = null;
            frameBitmap = null;
            relayout = false;
            // The old layoutArea is kept as previousBounds and handed to every frame's background repaint,
            // while layoutArea is reset to the current client area and sizes all bitmaps and buffers.
            previousBounds = this.layoutArea;
            this.layoutArea = ClientRectangle;
            contentGraphics = null;
            frameGraphics = null;
            screenGraphics = CreateGraphics();
            bufferContext = System.Drawing.BufferedGraphicsManager.Current;
            UpdateUseDescriptionColor();
            animating = true;
            offset = 0;
            // DrawThemedText dereferences normalColors without a null check and DrawThemedBackground returns
            // false without it for non-Office2007 styles, so normalColors is created here when useDescriptionColor is set or
            // the background area is themed.
            if (this.useDescriptionColor && this.normalColors == null)
            {
                this.normalColors = new Janus.Windows.ExplorerBar.JNSQ();
            }
            // Special groups copy their style from specialFormatStyle and derive the header style with hoverSpecialGroupFormatStyle; other
            // groups use groupsFormatStyle and hoverFormatStyle. Dispose() is called on both copies at the end.
            if (group.SpecialGroup)
            {
                groupStyle = new Janus.Windows.ExplorerBar.ExplorerBarFormatStyle(this.specialFormatStyle);
                headerStyle = groupStyle.GetUpdatedStyle(this.hoverSpecialGroupFormatStyle);
            }
            else
            {
                groupStyle = new Janus.Windows.ExplorerBar.ExplorerBarFormatStyle(this.groupsFormatStyle);
                headerStyle = groupStyle.GetUpdatedStyle(this.hoverFormatStyle);
            }
            if (this.IsAreaThemed(Janus.Windows.ExplorerBar.ThemedArea.Background) && this.normalColors == null)
            {
                this.normalColors = new Janus.Windows.ExplorerBar.JNSQ();
            }
            // Expanded is already false here, so this branch is the collapse: the content moves up
            // 15 pixels per frame.
            if (!group.Expanded)
            {
                group.expanded = true;
                this.PaintExpandButton(screenGraphics, group, true, headerStyle, true);
                if (group.ShowCloseButton)
                {
                    PaintCloseButton(screenGraphics, group, headerStyle);
                }
                // Returns without animating when the client area has no width or no height,
                // clearing expanded first.
                if (this.layoutArea.Width <= 0 || this.layoutArea.Height <= 0)
                {
                    group.expanded = false;
                    this.animationRunning = false;
                    screenGraphics.Dispose();
                    headerStyle.Dispose();
                    groupStyle.Dispose();
                    return;
                }
                // Both bitmaps are as tall as the client area plus the group's GetItemsAreaBounds() height, leaving
                // room for the whole slide distance.
                contentBitmap = new System.Drawing.Bitmap(this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height, screenGraphics);
                frameBitmap = new System.Drawing.Bitmap(this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height, screenGraphics);
                frameBitmapGraphics = System.Drawing.Graphics.FromImage(frameBitmap);
                // Each bitmap gets a BufferedGraphics over it; drawing goes to the buffer's
                // Graphics and Render() copies the buffer into the bitmap, which is why Render
                // runs before MakeTransparent and before any frame uses the bitmaps.
                frameBuffer = bufferContext.Allocate(frameBitmapGraphics, new System.Drawing.Rectangle(0, 0, this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height));
                frameGraphics = frameBuffer.Graphics;
                contentBitmapGraphics = System.Drawing.Graphics.FromImage(contentBitmap);
                contentBuffer = bufferContext.Allocate(contentBitmapGraphics, new System.Drawing.Rectangle(0, 0, this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height));
                contentGraphics = contentBuffer.Graphics;
                // Antialiased text for the content image in every style except Office2003, and
                // except Standard when the items area is themed.
                if (this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.Office2003)
                {
                    if (this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.Standard || !this.IsAreaThemed(Janus.Windows.ExplorerBar.ThemedArea.Items))
                    {
                        contentGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    }
                }
                // Magenta marks every pixel the content painting leaves untouched; MakeTransparent
                // then clears those pixels so the repainted background shows through them in each
                // frame.
                collapseBounds = new System.Drawing.Rectangle(0, 0, this.layoutArea.Width, this.layoutArea.Bottom + group.GetItemsAreaBounds().Height);
                contentGraphics.FillRectangle(System.Drawing.Brushes.Magenta, collapseBounds);
                this.PaintBackground(contentGraphics, collapseBounds);
                this.PaintControl(contentGraphics, collapseBounds);
                this.PaintControl(frameGraphics, collapseBounds);
                contentBuffer.Render();
                frameBuffer.Render();
                contentBitmap.MakeTransparent(System.Drawing.Color.Magenta);
                if (this.backEffect == Janus.Windows.ExplorerBar.Effect.Fade)
                {
                    this.FadeBackground(contentGraphics, group.GetItemsAreaBounds(), 190);
                }
                // Screen output is clipped to everything below the header: the full width with a
                // single column, only the group's own column when Columns is above 1.
                if (this.Columns <= 1)
                {
                    screenGraphics.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(this.layoutArea.X, group.GetHeaderBounds().Bottom, this.layoutArea.Width, this.layoutArea.Height - group.GetHeaderBounds().Bottom));
                }
                else
                {
                    screenGraphics.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(group.GetItemsAreaBounds().X, group.GetHeaderBounds().Bottom, group.GetItemsAreaBounds().Width, this.layoutArea.Height - group.GetHeaderBounds().Bottom));
                }
                {
                    System.Drawing.Rectangle client = ClientRectangle;
                    // collapseTarget starts right under the header and spans the client width and
                    // the full bitmap height.
                    collapseTarget = new System.Drawing.Rectangle(client.Left, group.GetHeaderBounds().Bottom, ClientRectangle.Width, contentBitmap.Height);
                    while (animating)
                    {
                        // The loop polls without sleeping; a frame is drawn only when IsFrameDue
                        // reports that enough time has passed since lastTicks.
                        if (this.IsFrameDue(lastTicks))
                        {
                            System.DateTime frameTime = System.DateTime.Now;
                            lastTicks = frameTime.Ticks;
                            // Collapse step of 15 pixels up per frame. With a GetItemsAreaBounds() height of 100
                            // the offsets run 15, 30 ... 105, so the seventh frame ends the loop
                            // and snaps the content top to header bottom - 100 + 1.
                            offset += 15;
                            collapseTarget.Y -= 15;
                            if (offset >= group.GetItemsAreaBounds().Height)
                            {
                                group.expanded = false;
                                System.Drawing.Rectangle headerBounds = group.GetHeaderBounds();
                                collapseTarget.Y = headerBounds.Bottom - group.GetItemsAreaBounds().Height + 1;
                                animating = false;
                            }
                            // Each frame repaints the frame buffer for previousBounds, copies the
                            // content slice starting at the header's bottom edge into
                            // collapseTarget, renders the buffer into frameBitmap and blits that
                            // bitmap unscaled at the control's origin.
                            this.PaintBackground(frameGraphics, previousBounds);
                            frameGraphics.DrawImage(contentBitmap, collapseTarget, collapseTarget.Left, group.GetHeaderBounds().Bottom, collapseTarget.Width, collapseTarget.Height, System.Drawing.GraphicsUnit.Pixel);
                            frameBuffer.Render();
                            screenGraphics.DrawImageUnscaled(frameBitmap, 0, 0);
                        }
                    }
                    // After the loop layoutArea loses the group's GetItemsAreaBounds() height, and the control with its
                    // children is invalidated and updated at once so the final layout replaces the
                    // last frame.
                    this.layoutArea.Height -= group.GetItemsAreaBounds().Height;
                    group.expanded = false;
                    this.animationRunning = false;
                    this.AdjustSize(screenGraphics);
                    Invalidate(true);
                    Update();
                }
            }
            else
            {
                // Expand: this.a(screenGraphics) may change scrollBar.Visible. If scrollBar became visible it is
                // hidden for the duration of the animation, layoutDone is set and a relayout is requested;
                // its visibility is restored after the last frame.
                wasVisible = this.scrollBar.Visible;
                this.AdjustSize(screenGraphics);
                isVisible = this.scrollBar.Visible;
                if (isVisible != wasVisible)
                {
                    if (isVisible)
                    {
                        this.scrollBar.Visible = false;
                        this.layoutDone = true;
                        relayout = true;
                    }
                }
                this.PaintExpandButton(screenGraphics, group, true, headerStyle, false);
                if (group.ShowCloseButton)
                {
                    PaintCloseButton(screenGraphics, group, headerStyle);
                }
                if (this.layoutArea.Width <= 0 || this.layoutArea.Height <= 0)
                {
                    this.animationRunning = false;
                    screenGraphics.Dispose();
                    headerStyle.Dispose();
                    groupStyle.Dispose();
                    return;
                }
                // In this branch the bitmaps are as tall as layoutArea plus the bottom of GetItemsAreaBounds(), while the
                // buffers over them cover layoutArea plus GetItemsAreaBounds()'s height.
                contentBitmap = new System.Drawing.Bitmap(this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Bottom, screenGraphics);
                contentBitmapGraphics = System.Drawing.Graphics.FromImage(contentBitmap);
                contentBuffer = bufferContext.Allocate(contentBitmapGraphics, new System.Drawing.Rectangle(0, 0, this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height));
                contentGraphics = contentBuffer.Graphics;
                if (this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.Office2003)
                {
                    if (this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.Standard || !this.IsAreaThemed(Janus.Windows.ExplorerBar.ThemedArea.Items))
                    {
                        contentGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    }
                }
                frameBitmap = new System.Drawing.Bitmap(this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Bottom, screenGraphics);
                frameBitmapGraphics = System.Drawing.Graphics.FromImage(frameBitmap);
                frameBuffer = bufferContext.Allocate(frameBitmapGraphics, new System.Drawing.Rectangle(0, 0, this.layoutArea.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Height));
                frameGraphics = frameBuffer.Graphics;
                expandBounds = new System.Drawing.Rectangle(0, 0, ClientRectangle.Width, this.layoutArea.Height + group.GetItemsAreaBounds().Bottom);
                contentGraphics.FillRectangle(System.Drawing.Brushes.Magenta, expandBounds);
                this.PaintBackground(contentGraphics, expandBounds);
                this.PaintControl(contentGraphics, expandBounds);
                this.PaintControl(frameGraphics, expandBounds);
                contentBuffer.Render();
                frameBuffer.Render();
                contentBitmap.MakeTransparent(System.Drawing.Color.Magenta);
                if (this.backEffect == Janus.Windows.ExplorerBar.Effect.Fade)
                {
                    this.FadeBackground(contentGraphics, group.GetItemsAreaBounds(), 190);
                }
                if (this.Columns <= 1)
                {
                    screenGraphics.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(this.layoutArea.X, group.GetHeaderBounds().Bottom, this.layoutArea.Width, this.layoutArea.Height - group.GetHeaderBounds().Bottom));
                }
                else
                {
                    screenGraphics.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(group.GetHeaderBounds().X, group.GetHeaderBounds().Bottom, group.GetHeaderBounds().Width, this.layoutArea.Height - group.GetHeaderBounds().Bottom));
                }
                {
                    System.Drawing.Rectangle client = ClientRectangle;
                    // The expand target starts one GetItemsAreaBounds() height above the header bottom, so the
                    // content starts outside the clip, which begins at the header bottom, and
                    // moves down into view.
                    expandTarget = new System.Drawing.Rectangle(client.Left, group.GetHeaderBounds().Bottom - group.GetItemsAreaBounds().Height, ClientRectangle.Width, contentBitmap.Height);
                    while (animating)
                    {
                        if (this.IsFrameDue(lastTicks))
                        {
                            lastTicks = System.DateTime.Now.Ticks;
                            // The test adds 15 before comparing, so with a GetItemsAreaBounds() height of 100 the
                            // loop stops on the frame where offset goes from 90 to 105 and snaps
                            // the content to the header bottom; seven frames, as for a collapse.
                            expandTarget.Y += 15;
                            if (offset + 15 >= group.GetItemsAreaBounds().Height)
                            {
                                expandTarget.Y = group.GetHeaderBounds().Bottom;
                                animating = false;
                            }
                            offset += 15;
                            this.PaintBackground(frameGraphics, previousBounds);
                            frameGraphics.DrawImage(contentBitmap, expandTarget, expandTarget.Left, group.GetHeaderBounds().Bottom, expandTarget.Width, expandTarget.Height, System.Drawing.GraphicsUnit.Pixel);
                            frameBuffer.Render();
                            screenGraphics.DrawImageUnscaled(frameBitmap, 0, 0);
                        }
                    }
                    this.animationRunning = false;
                    this.scrollBar.Visible = isVisible;
                    this.layoutArea.Height -= group.GetItemsAreaBounds().Height;
                    // When scrollBar's visibility changed, Relayout() runs a full relayout instead of a plain
                    // invalidate; Update() then paints at once in either case.
                    if (relayout)
                    {
                        Relayout();
                    }
                    else
                    {
                        Invalidate(true);
                    }
                    Update();
                }
            }
            // Disposes the buffers, bitmaps and graphics created above, including the screen
            // Graphics.
            if (contentBuffer != null)
            {
                contentBuffer.Dispose();
            }
            if (frameBuffer != null)
            {
                frameBuffer.Dispose();
            }
            if (frameGraphics != null)
            {
                frameGraphics.Dispose();
            }
            if (frameBitmapGraphics != null)
            {
                frameBitmapGraphics.Dispose();
            }
            if (contentBitmapGraphics != null)
            {
                contentBitmapGraphics.Dispose();
            }
            if (contentBitmap != null)
            {
                contentBitmap.Dispose();
            }
            if (frameBitmap != null)
            {
                frameBitmap.Dispose();
            }
            if (contentGraphics != null)
            {
                contentGraphics.Dispose();
            }
            if (screenGraphics != null)
            {
                screenGraphics.Dispose();
            }
            headerStyle.Dispose();
            groupStyle.Dispose();
        }
        /// <summary>
        /// True once frameInterval milliseconds (10,000 ticks each) have passed since startTicks; each true
        /// result shortens frameInterval by 5, so later frames come faster. Example: frameInterval at 30 gives waits of
        /// 30, 25, then 20 ms; once frameInterval reaches zero or below every call returns true. This method
        /// never resets frameInterval.
        /// </summary>
        internal bool IsFrameDue(long startTicks)
        {
            long elapsed = System.DateTime.Now.Ticks - startTicks;
            if (elapsed >= frameInterval * 10000L)
            {
                frameInterval = frameInterval - 5;
                return true;
            }
            return false;
        }
        [System.ComponentModel.Description("Indicates whether a border is drawn around a group.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowGroupBorder
        {
            get
            {
                return this.showGroupBorder;
            }
            // A real change relayouts through Relayout() when me is set and otherwise only invalidates;
            // assigning the current value does nothing.
            set
            {
                if (this.showGroupBorder != value)
                {
                    this.showGroupBorder = value;
                    if (this.me)
                    {
                        Relayout();
                    }
                    else
                    {
                        Invalidate(true);
                    }
                }
            }
        }
        [System.ComponentModel.Description("Indicates which effect to use when groups are expanded/collapsed.")]
        [System.ComponentModel.DefaultValue(Janus.Windows.ExplorerBar.Effect.Fade)]
        [System.ComponentModel.Category("Behavior")]
        public Janus.Windows.ExplorerBar.Effect Effect
        {
            get
            {
                return this.backEffect;
            }
            // No repaint; AnimateGroup reads the value on the next expand or collapse to decide
            // whether to take the Fade step.
            set
            {
                this.backEffect = value;
            }
        }
        [System.ComponentModel.TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [System.ComponentModel.DefaultValue(-1)]
        [System.ComponentModel.Description("Specifies the default image list index value of the image displayed in the items.")]
        [System.ComponentModel.Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Category("Appearance")]
        public int DefaultItemImageIndex
        {
            get
            {
                return this.defaultItemImageIndex;
            }
            // Index and key are exclusive: a new index clears DefaultItemImageKey, and Relayout() runs
            // after any real change.
            set
            {
                if (this.defaultItemImageIndex != value)
                {
                    this.defaultItemImageIndex = value;
                    this.defaultItemImageKey = "";
                    Relayout();
                }
            }
        }
        [System.ComponentModel.TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [System.ComponentModel.Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Description("The key accessor for the default image in the ImageList displayed in the items.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string DefaultItemImageKey
        {
            get
            {
                return this.defaultItemImageKey;
            }
            // null is stored as an empty string, so this setter never leaves defaultItemImageKey null for the
            // defaultItemImageKey.Length check in GetItemImageIndex. A new key sets the default index to -1.
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (this.defaultItemImageKey != value)
                {
                    this.defaultItemImageKey = value;
                    this.defaultItemImageIndex = -1;
                    Relayout();
                }
            }
        }
        [System.ComponentModel.Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue(-1)]
        [System.ComponentModel.Description("Specifies the default image list index value of the image displayed in the groups.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        public int DefaultGroupImageIndex
        {
            get
            {
                return this.defaultGroupImageIndex;
            }
            // Same exclusivity for groups: a new index clears DefaultGroupImageKey and Relayout() runs.
            set
            {
                if (this.defaultGroupImageIndex != value)
                {
                    this.defaultGroupImageIndex = value;
                    this.defaultGroupImageKey = "";
                    Relayout();
                }
            }
        }
        [System.ComponentModel.Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [System.ComponentModel.Description("The key accessor for the default image in the ImageList displayed in the groups.")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("Appearance")]
        public string DefaultGroupImageKey
        {
            get
            {
                return this.defaultGroupImageKey;
            }
            // null becomes an empty string and a new key resets DefaultGroupImageIndex to -1
            // before Relayout() runs.
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (this.defaultGroupImageKey != value)
                {
                    this.defaultGroupImageKey = value;
                    this.defaultGroupImageIndex = -1;
                    Relayout();
                }
            }
        }
        /// <summary>
        /// Returns an index into images's Images, or -1. Only plain items without their own Image or
        /// Icon get one. A state index is tried first; a missing or out-of-range state index falls
        /// through to ImageIndex, then to the default key defaultItemImageKey, then to the default index defaultItemImageIndex. Any
        /// exception also gives -1.
        /// </summary>
        private int GetItemImageIndex(Janus.Windows.ExplorerBar.ExplorerBarItem item)
        {
            if (item.ItemType != Janus.Windows.ExplorerBar.ItemType.LinkButton)
            {
                return -1;
            }
            if (item.Image == null && item.Icon == null)
            {
                try
                {
                    if (this.images != null)
                    {
                        // Disabled wins over selection and focus: a disabled item, group or
                        // control shows ImageDisabledIndex even for the item held in lu. Otherwise
                        // being lu beats the Focus and SelectedFocus states.
                        if (!item.Enabled || !Enabled || !item.Group.Enabled)
                        {
                            if (item.ImageDisabledIndex >= 0 && item.ImageDisabledIndex < this.images.Images.Count)
                            {
                                return item.ImageDisabledIndex;
                            }
                        }
                        else if ((object)item == (object)this.lu)
                        {
                            if (item.ImageSelectedIndex >= 0 && item.ImageSelectedIndex < this.images.Images.Count)
                            {
                                return item.ImageSelectedIndex;
                            }
                        }
                        else if (item._state == Janus.Windows.ExplorerBar.ItemState.Focus || item._state == Janus.Windows.ExplorerBar.ItemState.SelectedFocus)
                        {
                            if (item.ImageFocusIndex >= 0 && item.ImageFocusIndex < this.images.Images.Count)
                            {
                                return item.ImageFocusIndex;
                            }
                        }
                        if (item.ImageIndex >= 0 && item.ImageIndex < this.images.Images.Count)
                        {
                            return item.ImageIndex;
                        }
                        if (this.defaultItemImageKey.Length > 0 && this.images.Images.ContainsKey(this.defaultItemImageKey))
                        {
                            return this.images.Images.IndexOfKey(this.defaultItemImageKey);
                        }
                        if (this.defaultItemImageIndex >= 0 && this.defaultItemImageIndex < this.images.Images.Count)
                        {
                            return this.defaultItemImageIndex;
                        }
                    }
                }
                catch
                {
                    return -1;
                }
            }
            return -1;
        }
        /// <summary>
        /// Key counterpart of GetItemImageIndex with the same state order, ending at ImageKey; it
        /// has no control-level default fallback, so an empty or unknown key gives -1. The key
        /// properties are read through .Length, so they are expected to be non-null.
        /// </summary>
        private int GetItemImageKeyIndex(Janus.Windows.ExplorerBar.ExplorerBarItem item)
        {
            if (item.ItemType != Janus.Windows.ExplorerBar.ItemType.LinkButton)
            {
                return -1;
            }
            if (item.Image == null && item.Icon == null)
            {
                try
                {
                    if (this.images != null)
                    {
                        if (!item.Enabled || !Enabled || !item.Group.Enabled)
                        {
                            if (item.ImageDisabledKey.Length > 0 && this.images.Images.ContainsKey(item.ImageDisabledKey))
                            {
                                return this.images.Images.IndexOfKey(item.ImageDisabledKey);
                            }
                        }
                        else if ((object)item == (object)this.lu)
                        {
                            if (item.ImageSelectedKey.Length > 0 && this.images.Images.ContainsKey(item.ImageSelectedKey))
                            {
                                return this.images.Images.IndexOfKey(item.ImageSelectedKey);
                            }
                        }
                        else if (item._state == Janus.Windows.ExplorerBar.ItemState.Focus || item._state == Janus.Windows.ExplorerBar.ItemState.SelectedFocus)
                        {
                            if (item.ImageFocusKey.Length > 0 && this.images.Images.ContainsKey(item.ImageFocusKey))
                            {
                                return this.images.Images.IndexOfKey(item.ImageFocusKey);
                            }
                        }
                        if (item.ImageKey.Length > 0 && this.images.Images.ContainsKey(item.ImageKey))
                        {
                            return this.images.Images.IndexOfKey(item.ImageKey);
                        }
                    }
                }
                catch
                {
                    return -1;
                }
            }
            return -1;
        }
        /// <summary>
        /// An item's own Image is returned as is. Otherwise the key index is tried before the
        /// numeric one, so a key beats an index even across states: a selected item with no
        /// selected key but an ImageKey found at position 3 gets image 3 even when
        /// ImageSelectedIndex is set. Items with an Icon and no Image get null, since both lookups
        /// return -1 for them.
        /// </summary>
        private System.Drawing.Image GetItemImage(Janus.Windows.ExplorerBar.ExplorerBarItem item)
        {
            if (item.ItemType != Janus.Windows.ExplorerBar.ItemType.LinkButton)
            {
                return null;
            }
            if (item.Image != null)
            {
                return item.Image;
            }
            try
            {
                if (this.images != null)
                {
                    int index = GetItemImageKeyIndex(item);
                    if (index == -1)
                    {
                        index = GetItemImageIndex(item);
                    }
                    if (index >= 0 && index < this.images.Images.Count)
                    {
                        return this.images.Images[index];
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        [System.ComponentModel.DefaultValue(Janus.Windows.ExplorerBar.ForegroundThemeStyle.None)]
        [System.ComponentModel.Description("Determines which predefined foreground is as the default used to draw an area when using themes.")]
        [System.ComponentModel.Category("Appearance")]
        public Janus.Windows.ExplorerBar.ForegroundThemeStyle DefaultForegroundThemeStlye
        {
            get
            {
                return this.foregroundThemeStyle;
            }
            // The default enum value is rejected with ArgumentException because DrawGroupHeader
            // replaces that value with foregroundThemeStyle; the check only runs when the value actually changes.
            set
            {
                if (this.foregroundThemeStyle != value)
                {
                    if (value == default(Janus.Windows.ExplorerBar.ForegroundThemeStyle))
                    {
                        throw new System.ArgumentException();
                    }
                    this.foregroundThemeStyle = value;
                    Invalidate(true);
                }
            }
        }
        /// <summary>
        /// VS2005 and Office2007 areas skip theming and use the style's brush, drawing nothing when
        /// it is null. Other styles switch on ForegroundThemeStyle: the two header kinds go to normalColors
        /// with the special flag, Item picks an enabled or gray brush, and any other value draws
        /// nothing.
        /// </summary>
        private void DrawThemedText(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, Janus.Windows.ExplorerBar.ExplorerBarFormatStyle style, System.Drawing.Rectangle bounds, Janus.Windows.ExplorerBar.ExplorerArea area, Janus.Windows.ExplorerBar.JNSN textRenderer, bool focused, bool enabled)
        {
            System.Drawing.Brush brush = null;
            Janus.Windows.ExplorerBar.VisualStyle areaStyle = this.GetAreaVisualStyle(area);
            if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.VS2005 || areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2007)
            {
                if (style.GetCachedForeBrush() != null)
                {
                    textRenderer.a(graphics, text, bounds, font, style.GetCachedForeBrush());
                }
                return;
            }
            switch (style.ForegroundThemeStyle)
            {
                case Janus.Windows.ExplorerBar.ForegroundThemeStyle.GroupHeader:
                    normalColors.a(graphics, font, text, areaStyle, false, bounds, textRenderer, focused, enabled);
                    break;
                case Janus.Windows.ExplorerBar.ForegroundThemeStyle.SpecialGroupHeader:
                    normalColors.a(graphics, font, text, areaStyle, true, bounds, textRenderer, focused, enabled);
                    break;
                case Janus.Windows.ExplorerBar.ForegroundThemeStyle.Item:
                    // Enabled item text: Office2003 wraps normalColors.x in a new brush, other styles take
                    // the brush from normalColors.c(focused). Disabled text uses GetManagerColorScheme().GrayTextColor when GetManagerColorScheme()
                    // returns an object, else the system GrayText color.
                    if (enabled)
                    {
                        if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2003)
                        {
                            brush = new System.Drawing.SolidBrush(normalColors.x);
                        }
                        else
                        {
                            brush = normalColors.c(focused);
                        }
                        if (brush != null)
                        {
                            textRenderer.a(graphics, text, bounds, font, brush);
                        }
                    }
                    else
                    {
                        if ((object)GetManagerColorScheme() != null)
                        {
                            brush = new System.Drawing.SolidBrush(GetManagerColorScheme().GrayTextColor);
                        }
                        else
                        {
                            brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.GrayText);
                        }
                        textRenderer.a(graphics, text, bounds, font, brush);
                    }
                    break;
            }
            // The brush from whichever Item branch ran is disposed here; the header branches leave
            // brush null.
            if (brush != null)
            {
                brush.Dispose();
                brush = null;
            }
        }
        /// <summary>
        /// Maps an area to its override in VisualStyleAreas. Areas outside the switch, and
        /// overrides set to Default, resolve to the control's VisualStyle, so Default only comes
        /// back when VisualStyle itself is Default.
        /// </summary>
        internal Janus.Windows.ExplorerBar.VisualStyle GetAreaVisualStyle(Janus.Windows.ExplorerBar.ExplorerArea area)
        {
            Janus.Windows.ExplorerBar.VisualStyle style = Janus.Windows.ExplorerBar.VisualStyle.Default;
            switch (area)
            {
                case Janus.Windows.ExplorerBar.ExplorerArea.Background:
                    style = VisualStyleAreas.BackgroundStyle;
                    break;
                case Janus.Windows.ExplorerBar.ExplorerArea.GroupHeader:
                    style = VisualStyleAreas.GroupHeaderStyle;
                    break;
                case Janus.Windows.ExplorerBar.ExplorerArea.Items:
                    style = VisualStyleAreas.ItemsStyle;
                    break;
                case Janus.Windows.ExplorerBar.ExplorerArea.Border:
                    style = VisualStyleAreas.BorderStyle;
                    break;
                case Janus.Windows.ExplorerBar.ExplorerArea.HoverItem:
                    style = VisualStyleAreas.HoverItemStyle;
                    break;
                case Janus.Windows.ExplorerBar.ExplorerArea.SelectedItem:
                    style = VisualStyleAreas.SelectedItemStyle;
                    break;
            }
            if (style == Janus.Windows.ExplorerBar.VisualStyle.Default)
            {
                style = this.VisualStyle;
            }
            return style;
        }
        /// <summary>
        /// Returns true when the background was painted or needs no painting, and false when a
        /// non-Office2007 style needs normalColors and normalColors is null. Office2007 paints through GetOffice2007Painter(), every other
        /// style through normalColors. Theme styles outside the switch, such as None, return true without
        /// drawing.
        /// </summary>
        internal bool DrawThemedBackground(System.Drawing.Graphics graphics, Janus.Windows.ExplorerBar.BackgroundThemeStyle themeStyle, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipBounds, Janus.Windows.ExplorerBar.ExplorerArea area, bool highlighted, bool selected, bool enabled, bool expandable)
        {
            Janus.Windows.ExplorerBar.VisualStyle areaStyle = GetAreaVisualStyle(area);
            // An empty clip rectangle counts as done, so callers never fall back to a plain
            // background for it.
            if (clipBounds.Width <= 0 || clipBounds.Height <= 0)
            {
                return true;
            }
            Janus.Windows.ExplorerBar.HeaderRoundCorners corners = default(Janus.Windows.ExplorerBar.HeaderRoundCorners);
            switch (themeStyle)
            {
                case Janus.Windows.ExplorerBar.BackgroundThemeStyle.ControlBackground:
                    if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2007)
                    {
                        GetOffice2007Painter().DrawContentBackground(graphics, bounds, clipBounds);
                        return true;
                    }
                    if (normalColors != null)
                    {
                        normalColors.a(graphics, bounds, clipBounds, areaStyle);
                        return true;
                    }
                    return false;
                case Janus.Windows.ExplorerBar.BackgroundThemeStyle.Items:
                    if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2007)
                    {
                        GetOffice2007Painter().DrawGroupContainerBackground(graphics, bounds, clipBounds, highlighted, selected);
                        return true;
                    }
                    if (normalColors != null)
                    {
                        normalColors.a(graphics, bounds, clipBounds, areaStyle, highlighted, selected);
                        return true;
                    }
                    return false;
                case Janus.Windows.ExplorerBar.BackgroundThemeStyle.GroupHeader:
                case Janus.Windows.ExplorerBar.BackgroundThemeStyle.SpecialGroupHeader:
                    // Header corners come from groupHeaderRoundCorners; while groupHeaderRoundCorners holds its default value they follow
                    // the style: Left for Office2003, None for VS2005, Both for every other style.
                    corners = groupHeaderRoundCorners;
                    if (groupHeaderRoundCorners == default(Janus.Windows.ExplorerBar.HeaderRoundCorners))
                    {
                        if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2003)
                        {
                            corners = Janus.Windows.ExplorerBar.HeaderRoundCorners.Left;
                        }
                        else if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.VS2005)
                        {
                            corners = Janus.Windows.ExplorerBar.HeaderRoundCorners.None;
                        }
                        else
                        {
                            corners = Janus.Windows.ExplorerBar.HeaderRoundCorners.Both;
                        }
                    }
                    if (areaStyle == Janus.Windows.ExplorerBar.VisualStyle.Office2007)
                    {
                        GetOffice2007Painter().DrawGroupBackground(graphics, bounds, themeStyle == Janus.Windows.ExplorerBar.BackgroundThemeStyle.SpecialGroupHeader, corners);
                        return true;
                    }
                    if (normalColors != null)
                    {
                        normalColors.a(graphics, bounds, themeStyle == Janus.Windows.ExplorerBar.BackgroundThemeStyle.SpecialGroupHeader, areaStyle, corners);
                        return true;
                    }
                    return false;
                // The inverted header has no Office2007 branch; it always uses normalColors and ignores the
                // resolved area style.
                case Janus.Windows.ExplorerBar.BackgroundThemeStyle.GroupHeaderInverted:
                    if (normalColors != null)
                    {
                        normalColors.a(graphics, bounds, false);
                        return true;
                    }
                    return false;
                default:
                    return true;
            }
        }
    }
}
