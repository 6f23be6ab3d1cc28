/*
 * Paints the explorer bar and drives its mouse interaction. OnPaint draws the background, or
 * raises the owner-draw event for it. It then draws the remaining content through b inside a clip
 * of the client rectangle, and draws the border last. A single routine paints each item: it lays
 * out the image and text, picks a themed or plain background, and adds focus cues and separator
 * lines. Format styles are built by layering control-wide styles, group item styles, item styles
 * and hover styles. Mouse down records the pressed header, close button or item, and mouse up
 * compares that record with the pointer to close, toggle, activate or click. Hover state is kept
 * in hotHeaderGroup for headers and nh for items, and each change repaints only the affected bounds.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Configuration;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.ExplorerBar.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using VS = Janus.Windows.ExplorerBar.VisualStyle;

namespace Janus.Windows.ExplorerBar
{
    public partial class ExplorerBar : Control, JNSD, ISupportInitialize, IVisualStyleManagerListener, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
    {
        #region Properties

        /// <summary>
        /// The value is only stored in hotArea. Nothing is invalidated, so a change shows up at the next
        /// paint.
        /// </summary>
        [DefaultValue(OwnerDrawnArea.None), Category("Behavior"), TypeConverter(typeof(FlagsEnumConverter)), Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor)), Description("Gets or sets a value specifying which area of a ExplorerBar control needs to be drawn manually.")]
        public OwnerDrawnArea OwnerDrawnArea
        {
            get
            {
                return hotArea;
            }
            set
            {
                hotArea = value;
            }
        }

        [Category("Appearance"), Description("Specifies which parts of the ExplorerBar will be drawn using Windows XP Visual Styles."), TypeConverter(typeof(FlagsEnumConverter)), Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor))]
        public ThemedArea ThemedAreas
        {
            // When GetManagerColorScheme() returns an object, its UseThemes flag decides between All and None and the
            // stored themedAreas is ignored. In that case a value assigned through the setter does not read
            // back.
            get
            {
                if (this.GetManagerColorScheme() != null)
                {
                    if (this.GetManagerColorScheme().UseThemes == true)
                    {
                        return ThemedArea.All;
                    }

                    return ThemedArea.None;
                }

                return this.themedAreas;
            }
            set
            {
                // The scroll bar check below reads the ThemedAreas getter, not the new value. So
                // while GetManagerColorScheme() is non-null, the scroll bar follows UseThemes rather than the value
                // just assigned.
                if (this.themedAreas != value)
                {
                    this.themedAreas = value;

                    // We need to initialize the scrolling process, so we show the ScrollBar.
                    if ((ThemedAreas & ThemedArea.ScrollBar) != ThemedArea.None)
                    {
                        ScrollBarStyle.UseVisualStyles = true;
                    }
                    else
                    {
                        ScrollBarStyle.UseVisualStyles = false;
                    }

                    // Passing true also invalidates child controls, so themed parts drawn by
                    // children repaint as well.
                    this.Invalidate(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemedAreas()
        {
            // This checks the raw field rather than the getter, so it matches ResetThemedAreas and
            // makes All the effective default for designer serialization.
            return !(this.themedAreas == ThemedArea.All);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemedAreas()
        {
            ThemedAreas = ThemedArea.All;
        }

        /// <summary>
        /// UpdateUseDescriptionColor() recomputes this on every paint. Relayout() runs only when the value actually flips, not
        /// once per paint.
        /// </summary>
        private bool UseDescriptionColor
        {
            get
            {
                return this.useDescriptionColor;
            }
            set
            {
                if (this.useDescriptionColor != value)
                {
                    this.useDescriptionColor = value;
                    this.Relayout();
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExplorerBarItem ActiveItem
        {
            get
            {
                return activeItem;
            }
            set
            {
                // Reassigning the same item does nothing, so SelectedItem and the repaint are
                // skipped.
                if (activeItem == value)
                {
                    return;
                }

                // While kx is false, only null is accepted. A non-null item is silently ignored,
                // but clearing always works.
                if (!kx && value != null)
                {
                    return;
                }

                activeItem = value;

                if (activeItem != null)
                {
                    // Container items and an already focused control skip the HelperFunctions.FocusControl(this) call,
                    // which is the same call OnMouseDown makes when kx is set.
                    if (!ActiveItem.Container && !this.Focused)
                    {
                        HelperFunctions.FocusControl(this);
                    }

                    // Setting an item clears the explicit group, so ActiveGroup falls back to the
                    // item's own group.
                    activeGroup = null;
                }

                // SelectedItem is kept in step with the active item, including when it is cleared
                // to null.
                SelectedItem = value;
                this.Invalidate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExplorerBarGroup ActiveGroup
        {
            get
            {
                // An explicitly activated group wins. Otherwise the active item's group is
                // reported, and null when neither exists.
                if (activeGroup != null)
                {
                    return activeGroup;
                }

                if (activeItem != null)
                {
                    return activeItem.Group;
                }

                return null;
            }
            set
            {
                if (activeGroup == value)
                {
                    return;
                }

                // This uses the same kx gate as ActiveItem: non-null groups are ignored while kx
                // is false.
                if (!kx && value != null)
                {
                    return;
                }

                activeGroup = value;

                // A group and an item are never active at the same time. Activating a group drops
                // the item, but setting null clears only activeGroup and leaves activeItem in place.
                if (activeGroup != null)
                {
                    activeItem = null;
                }

                this.Invalidate();
            }
        }

        #endregion

        #region Drawing Functionality
        /// <summary>
        /// Paints one item into bounds with the given style. drawText set to false skips the text,
        /// which the single-area repaint uses. The style passed in is changed in place (theme
        /// fallbacks, cn, ForeColor), and Dispose() is called on it at the end.
        /// </summary>
        private void DrawItem(System.Drawing.Graphics graphics, ExplorerBarItem item, System.Drawing.Rectangle bounds, ExplorerBarFormatStyle formatStyle, bool drawText)
        {
            JNSN textFormat = new JNSN(UseCompatibleTextRendering == false);
            textFormat.c(useMnemonic);

            // Shrinks one pixel on each side horizontally. Example: bounds (0,0,200,24) becomes
            // X=1, Width=198, and the text then starts at X=3 with Width=196.
            bounds.Inflate(-1, 0);

            System.Drawing.Rectangle imageBounds = bounds;
            System.Drawing.Rectangle textBounds = bounds;

            textBounds.X += 2;
            textBounds.Width -= 2;

            if (item.Indent != 0)
            {
                textBounds.X += item.Indent;
                textBounds.Width -= item.Indent;
            }

            int imageHeight = 0;
            int imageWidth = 0;
            System.Drawing.Size imageSize = System.Drawing.Size.Empty;
            bool isHot = false;
            bool isHighlighted = false;
            VS itemsStyle = this.GetAreaVisualStyle(ExplorerArea.Items);
            // Items are drawn by the theme when that area is themed, except for VS2005. Office2007
            // forces themed drawing even when the area is not themed.
            bool useThemes = this.IsAreaThemed(ThemedArea.Items) && !(itemsStyle == VS.VS2005);

            if (!useThemes && itemsStyle == VS.Office2007)
            {
                useThemes = true;
            }

            System.Drawing.Image image = GetItemImage(item);
            // An item counts as enabled only when the item, the control and its group are all
            // enabled. Disabled items get no hover or highlight and a greyed image.
            bool enabled = item.Enabled && this.Enabled && item.Group.Enabled;
            // contentLeft and contentRight track the horizontal extent of the image. The focus
            // rectangle later uses them.
            int contentRight = 0;
            int contentLeft = bounds.X;
            Alignment textAlignment = this.AdjustAlignmentForRightToLeft(item.TextAlignment);
            Alignment imageAlignment = this.AdjustAlignmentForRightToLeft(item.ImageAlignment);

            // An undefined foreground theme style falls back to the control-wide foregroundThemeStyle. The change is
            // written into the caller's style object.
            if (formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.Empty)
            {
                formatStyle.ForegroundThemeStyle = foregroundThemeStyle;
            }

            if (item.ItemType == ItemType.LinkButton)
            {
                if (image != null || item.Icon != null)
                {
                    imageSize = this.GetImageSize(item);
                    imageHeight = imageSize.Height;
                    imageWidth = imageSize.Width;
                    int imageTop = 0;

                    // Images that fit are centred vertically. Example: row height 24, image 16,
                    // top 0 gives imageTop = (24-16)/2 + 0 = 4. Taller images are bottom-aligned 2
                    // px above the bottom and can start above the row.
                    if (bounds.Height > imageHeight)
                    {
                        imageTop = ((bounds.Height - imageHeight) / 2) + bounds.Top;
                    }
                    else
                    {
                        imageTop = bounds.Bottom - 2 - imageHeight;
                    }

                    if (imageAlignment == Alignment.Near)
                    {
                        // A near image sits 5 px plus the indent from the left. Text is pushed
                        // past it only when the text is also near. Example: X=1, image 16 gives
                        // image (6,4,16,16), text X = 22+4 = 26, Width = 196-25 = 171.
                        imageBounds = new System.Drawing.Rectangle(bounds.Left + 5 + item.Indent, imageTop, imageWidth, imageHeight);

                        if (textAlignment == Alignment.Near)
                        {
                            textBounds.X = imageBounds.Right + 4;
                            textBounds.Width -= imageBounds.Width + 9;
                        }
                    }
                    else if (imageAlignment == Alignment.Far)
                    {
                        imageBounds = new System.Drawing.Rectangle(bounds.Right - imageWidth - 5, imageTop, imageWidth, imageHeight);

                        if (textAlignment == Alignment.Far)
                        {
                            // A far image shrinks the text width by the image width plus 9 only
                            // for far text. Near text keeps its full width and can run under the
                            // image.
                            textBounds.Width -= imageBounds.Width + 9;
                        }
                    }
                    else
                    {
                        // A centred image is placed in the middle of the row, offset by the
                        // indent. Example: X=1, Width=198, image 16, indent 0 gives 1 + 91 = 92.
                        // Text bounds are left unchanged.
                        int imageLeft = (bounds.Left + item.Indent) + (bounds.Width - imageWidth) / 2;
                        imageBounds = new System.Drawing.Rectangle(imageLeft, imageTop, imageWidth, imageHeight);
                    }

                    contentLeft = imageBounds.Left;
                    contentRight = imageBounds.Right;
                }

                if (enabled)
                {
                    // Focus on an item means the pointer is over it; SetHotItem() sets this. When drawing
                    // plainly or with the Item foreground theme, Standard and Office2007 hover
                    // styles turn an undefined cn into True.
                    if (item._state == ItemState.Focus)
                    {
                        VS hoverStyle = this.GetAreaVisualStyle(ExplorerArea.HoverItem);

                        if (!useThemes || formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.Item)
                        {
                            if (hoverStyle == VS.Standard ||
                                hoverStyle == VS.Office2007)
                            {
                                if (formatStyle.FontUnderline == TriState.Empty)
                                {
                                    formatStyle.FontUnderline = TriState.True;
                                }
                            }
                        }

                        isHot = true;
                    }

                    // An item is highlighted when lv is set and it equals lu, or when it equals pressedItem
                    // while hovered.
                    if (lv && item == lu ||
                        item == pressedItem && item._state == ItemState.Focus)
                    {
                        isHighlighted = true;
                    }
                }
            }
            else if (item.ItemType == ItemType.Description && formatStyle.ForeColor == itemStateStyles.FormatStyle.DefaultForeColor)
            {
                // Description items whose fore color still equals itemStateStyles.FormatStyle.DefaultForeColor get the
                // control text colour, taken from GetManagerColorScheme() when that object exists.
                System.Drawing.Color descriptionColor = System.Drawing.SystemColors.ControlText;

                if (this.GetManagerColorScheme() != null)
                {
                    descriptionColor = this.GetManagerColorScheme().ControlTextColor;
                }

                formatStyle.ForeColor = descriptionColor;
            }

            // The plain path fills the row with the style's brush. Hot or highlighted rows also
            // get an outline in the highlight colour, except under the Standard items style. A
            // null brush draws nothing at all.
            if (!useDescriptionColor || (ThemedAreas & ThemedArea.Items) == ThemedArea.None)
            {
                System.Drawing.Brush backBrush = formatStyle.GetCachedBackBrush(bounds);

                if (backBrush != null)
                {
                    graphics.FillRectangle(backBrush, bounds);

                    if ((isHot || isHighlighted) &&
                        itemsStyle != VS.Standard)
                    {
                        System.Drawing.Color highlightColor = System.Drawing.SystemColors.Highlight;

                        if (this.GetManagerColorScheme() != null)
                        {
                            highlightColor = this.GetManagerColorScheme().HighlightColor;
                        }

                        using (System.Drawing.Pen highlightPen = new Pen(highlightColor))
                        {
                            HelperFunctions.DrawBorder(graphics, highlightPen, bounds);
                        }
                    }
                }
            }
            else
            {
                System.Drawing.Rectangle themeBounds = bounds;

                // With the Items background theme, the theme is drawn against the whole group area
                // GetItemsAreaBounds(). The row is widened by one pixel on each side, which undoes the earlier
                // Inflate.
                if (formatStyle.BackgroundThemeStyle == Janus.Windows.ExplorerBar.BackgroundThemeStyle.Items)
                {
                    themeBounds = item.Group.GetItemsAreaBounds();
                    bounds.X -= 1;
                    bounds.Width += 2;
                }

                if (itemsStyle == VS.Standard)
                {
                    // The Standard style passes the group's SpecialGroup flag in the argument slot
                    // where the other styles pass isHighlighted.
                    this.DrawThemedBackground(graphics, formatStyle.BackgroundThemeStyle, themeBounds, bounds, ExplorerArea.Items, isHot, item.Group.SpecialGroup,
                           enabled, false);
                }
                else
                {
                    this.DrawThemedBackground(graphics, formatStyle.BackgroundThemeStyle, themeBounds, bounds, ExplorerArea.Items, isHot, isHighlighted, enabled, false);
                }
            }

            if (item.Icon != null && item.ItemType == ItemType.LinkButton)
            {
                // An icon wins over an image, but only for ordinary items. Other item types fall
                // through to the image branch.
                HelperFunctions.DrawIcon(graphics, item.Icon, imageBounds, enabled, formatStyle.BackColor);
            }
            else
            {
                if (image != null)
                {
                    if (enabled)
                    {
                        // The index comes from f(), with e() as the fallback. The image list images is
                        // used only when the index is in range and its ImageSize equals the target
                        // size exactly. Otherwise the image is scaled into imageBounds with
                        // DrawImage.
                        int imageIndex = GetItemImageKeyIndex(item);

                        if (imageIndex == -1)
                        {
                            imageIndex = GetItemImageIndex(item);
                        }

                        if (imageIndex >= 0 && this.images != null && imageIndex < this.images.Images.Count && this.images.ImageSize == imageBounds.Size)
                        {
                            this.images.Draw(graphics, imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height, imageIndex);
                        }
                        else
                        {
                            graphics.DrawImage(image, imageBounds);
                        }
                    }
                    else
                    {
                        // If this is disabled, we will create a new Bitmap using this Bitmap as a reference
                        // that has the tranparency removed to construct the bitmap for the Disabled image
                        // of the control.
                        System.Drawing.Bitmap disabledImage = new System.Drawing.Bitmap(image, imageBounds.Size);

                        System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, disabledImage, imageBounds.X, imageBounds.Y,
                                                                            formatStyle.BackColor);
                        // The temporary disabled bitmap is disposed right after drawing, so a new
                        // one is created on every paint of a disabled item.
                        disabledImage.Dispose();
                        disabledImage = null;
                    }
                }
            }

            if (textAlignment == Alignment.Near)
            {
                textFormat.a(System.Drawing.StringAlignment.Near);
            }
            else if (textAlignment == Alignment.Far)
            {
                textFormat.a(System.Drawing.StringAlignment.Far);
                // For far and centred text, contentRight moves to the row's right edge. This lets
                // the focus rectangle stretch to it later.
                contentRight = bounds.Right;
            }
            else
            {
                textFormat.a(System.Drawing.StringAlignment.Center);
                contentRight = bounds.Right;
            }

            // Text is always centred vertically in the row, whatever the horizontal alignment.
            textFormat.b(System.Drawing.StringAlignment.Center);

            {
                System.Drawing.Font font = formatStyle.GetDefaultFont(Font);

                // Text that does not fit is trimmed with an ellipsis rather than wrapped past the
                // row.
                textFormat.a(System.Drawing.StringTrimming.EllipsisCharacter);
                textFormat.a(item.WordWrap);

                // Separators never draw text. They only get the background and, for some styles,
                // the lines below.
                if (item.ItemType != ItemType.Separator)
                {
                    if (drawText)
                    {
                        if (enabled)
                        {
                            System.Drawing.Brush textBrush = null;

                            // When visual styles draw the items, the control does not draw the text itself.
                            if (useThemes == false || formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
                            {
                                textBrush = formatStyle.GetCachedForeBrush();

                                if (textBrush != null)
                                {
                                    textFormat.a(graphics, item.Text, textBounds, font, textBrush);
                                }
                            }
                            else
                            {
                                // Under themed drawing, description items switch their foreground
                                // theme to GroupHeader before the text is drawn.
                                if (item.ItemType == ItemType.Description)
                                {
                                    formatStyle.ForegroundThemeStyle = ForegroundThemeStyle.GroupHeader;
                                }

                                this.DrawThemedText(graphics, item.Text, font, formatStyle, textBounds, ExplorerArea.Items, textFormat, isHot, true);
                            }

                            // A dotted focus box is drawn only around the active item, only while
                            // the control contains focus, and only when both ShowFocusRectangle
                            // and kt are set. Its width is the measured text width, limited to the
                            // item's width.
                            if (this.ShowFocusRectangle && this.ContainsFocus && item == activeItem && this.kt)
                            {
                                System.Drawing.Color focusColor = System.Drawing.SystemColors.ControlText;

                                if (this.GetManagerColorScheme() != null)
                                {
                                    focusColor = this.GetManagerColorScheme().ControlTextColor;
                                }

                                System.Drawing.Pen focusPen = new System.Drawing.Pen(focusColor);
                                int textWidth = (int)textFormat.a(graphics, item.Text, font, item.Bounds.Width).Width;
                                System.Drawing.Rectangle focusBounds = item.Bounds;

                                focusBounds.Width = textWidth;
                                focusBounds.X = contentLeft;

                                // Near text starts the box at bounds.X + 2, ignoring any image
                                // offset. Far text moves the box left to the text's left edge only
                                // if that lies left of the image. Centred text uses the whole item
                                // bounds.
                                if (textAlignment == Alignment.Near)
                                {
                                    focusBounds.X = bounds.X + 2;
                                }
                                else if (textAlignment == Alignment.Far)
                                {
                                    int textLeft = textBounds.Right - textWidth;

                                    if (textLeft < focusBounds.X)
                                    {
                                        focusBounds.X = textLeft;
                                    }
                                }
                                else
                                {
                                    focusBounds = item.Bounds;
                                }

                                // The box is stretched right to cover the image or, for far or
                                // centred text, up to the row's edge.
                                if (contentRight > focusBounds.Right)
                                {
                                    focusBounds.Width = contentRight - focusBounds.Left;
                                }

                                // Shrinking by one pixel keeps the dotted outline inside the item,
                                // so it stays clear of the neighbouring rows.
                                focusBounds.Inflate(-1, -1);
                                focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                                HelperFunctions.DrawBorder(graphics, focusPen, focusBounds);
                                focusPen.Dispose();
                                focusPen = null;
                            }
                        }
                        else
                        {
                            if (useThemes == false || formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
                            {
                                System.Drawing.Brush disabledBrush = formatStyle.GetCachedForeBrush();

                                if (disabledBrush != null)
                                {
                                    textFormat.a(graphics, item.Text, textBounds, font, disabledBrush);
                                }
                            }
                            else
                            {
                                this.DrawThemedText(graphics, item.Text, font, formatStyle, textBounds, ExplorerArea.Items, textFormat, isHot, false);
                            }
                        }
                    }
                }

                if (item.ItemType == ItemType.Separator)
                {
                    // Only the Office2003 and Office2007 styles draw separator lines; other styles
                    // leave just the background. The line is inset 8 px on each side. Example:
                    // left 10, width 200 runs from x=18 to x=202 at the vertical middle.
                    if (itemsStyle == VS.Office2003 || itemsStyle == VS.Office2007)
                    {
                        System.Drawing.Rectangle itemBounds = item.Bounds;
                        int lineLeft = itemBounds.Left + 8;
                        System.Drawing.Rectangle separatorBounds = item.Bounds;
                        int lineY = separatorBounds.Top + item.Bounds.Height / 2;
                        graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, lineLeft, lineY, (lineLeft + item.Bounds.Width) - 16,
                                     lineY);

                        // Office2007 adds a second line one pixel right and down in GetOffice2007Painter().i, which
                        // gives the separator a shadow.
                        if (itemsStyle == VS.Office2007)
                        {
                            System.Drawing.Pen shadowPen = new System.Drawing.Pen(visualStyleColors.i);

                            try
                            {
                                graphics.DrawLine(shadowPen, lineLeft + 1, lineY + 1, (lineLeft + item.Bounds.Width) - 15, lineY + 1);
                            }
                            finally
                            {
                                if (shadowPen != null)
                                {
                                    shadowPen.Dispose();
                                }
                            }
                        }
                    }
                }

                // Dispose() is called on the style passed in, and uj() on the text format built at the
                // top.
                formatStyle.Dispose();
                textFormat.uj();
            }
        }
        #endregion

        /// <summary>
        /// Lets other types raise the owner-draw event through the protected OnDrawExplorerBarArea.
        /// </summary>
        internal void RaiseDrawExplorerBarArea(DrawExplorerBarAreaEventArgs args)
        {
            this.OnDrawExplorerBarArea(args);
        }

        /// <summary>
        /// Resolves the style for an area. Each GetUpdatedStyle(...) call on a style returns a combined style
        /// that replaces the variable. Headers start from specialFormatStyle for special groups and groupsFormatStyle for others,
        /// then add the group's state style. For hovered or pressed headers (Focus or
        /// SelectedFocus) of enabled groups, hoverSpecialGroupFormatStyle or hoverFormatStyle is added on top.
        /// </summary>
        private ExplorerBarFormatStyle GetAreaFormatStyle(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle baseStyle = null;

                if (group.SpecialGroup == true)
                {
                    baseStyle = new ExplorerBarFormatStyle(this.specialFormatStyle);
                }
                else
                {
                    baseStyle = new ExplorerBarFormatStyle(this.groupsFormatStyle);
                }

                ExplorerBarFormatStyle headerStyle = baseStyle.GetUpdatedStyle(group.StateStyles.FormatStyle);
                bool groupEnabled = this.Enabled && group.Enabled;

                if (group.State == ItemState.Focus || group.State == ItemState.SelectedFocus)
                {
                    if (groupEnabled)
                    {
                        if (group.SpecialGroup == true)
                        {
                            headerStyle = headerStyle.GetUpdatedStyle(this.hoverSpecialGroupFormatStyle);
                        }
                        else
                        {
                            headerStyle = headerStyle.GetUpdatedStyle(this.hoverFormatStyle);
                        }
                    }
                }

                return headerStyle;
            }
            else
            {
                ExplorerBarGroup group = null;
                ExplorerBarItem item = null;
                ExplorerBarFormatStyle result;

                if (area == ExplorerArea.Items)
                {
                    // target must be an ExplorerBarItem for Items and an ExplorerBarGroup for
                    // every other area. The casts throw InvalidCastException otherwise.
                    item = (ExplorerBarItem)target;
                    group = item.Group;
                }
                else
                {
                    group = (ExplorerBarGroup)target;
                }

                // Non-header areas start from itemsFormatStyle and add the group's item styles. Items then add
                // their own style, and hoverItemStyle is added while they are hovered or pressed and fully
                // enabled.
                ExplorerBarFormatStyle itemsStyle = new ExplorerBarFormatStyle(this.itemsFormatStyle);
                itemsStyle = itemsStyle.GetUpdatedStyle(group.ItemsStateStyles.FormatStyle);

                if (area == ExplorerArea.Items)
                {
                    // Using the specific format style of the item.
                    itemsStyle = itemsStyle.GetUpdatedStyle(item.StateStyles.FormatStyle);

                    bool itemEnabled = this.Enabled && group.Enabled && item.Enabled;

                    if (item._state == ItemState.Focus || item._state == ItemState.SelectedFocus)
                    {
                        if (itemEnabled)
                        {
                            itemsStyle = itemsStyle.GetUpdatedStyle(this.hoverItemStyle);
                        }
                    }

                    result = itemsStyle;
                }
                else
                {
                    result = itemsStyle;
                }

                return result;
            }
        }

        internal System.Drawing.Brush GetAreaBackBrush(ExplorerArea area, object target)
        {
            // Background brushes come from CreateControlFormatStyle() layered with backgroundItemStyle and sized to the client area.
            // Headers use the header bounds GetHeaderBounds(), items their Bounds, and other group areas the
            // group area GetItemsAreaBounds().
            if (area == ExplorerArea.Background)
            {
                ExplorerBarFormatStyle backgroundStyle = CreateControlFormatStyle();
                backgroundStyle = backgroundStyle.GetUpdatedStyle(backgroundItemStyle);
                return backgroundStyle.GetCachedBackBrush(this.ClientRectangle);
            }
            else if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarFormatStyle headerStyle = this.GetAreaFormatStyle(area, target);
                ExplorerBarGroup header = (ExplorerBarGroup)target;

                if (headerStyle != null)
                {
                    return headerStyle.GetBackBrush(header.GetHeaderBounds());
                }
            }
            else
            {
                ExplorerBarGroup group = null;
                ExplorerBarItem item = null;

                if (area == ExplorerArea.Items)
                {
                    item = (ExplorerBarItem)target;
                    ExplorerBarFormatStyle itemStyle = this.GetAreaFormatStyle(area, target);
                    return itemStyle.GetBackBrush(item.Bounds);
                }
                else
                {
                    group = (ExplorerBarGroup)target;
                    ExplorerBarFormatStyle groupStyle = this.GetAreaFormatStyle(area, target);
                    return groupStyle.GetBackBrush(group.GetItemsAreaBounds());
                }
            }

            return null;
        }

        internal Color GetAreaBackColor(ExplorerArea area, object target)
        {
            // Background colour comes from A(). Every other area returns the BackColor of the
            // style resolved by GetAreaFormatStyle(area, target).
            if (area == ExplorerArea.Background)
            {
                return GetEffectiveBackColor();
            }
            else
            {
                if (area == ExplorerArea.GroupHeader)
                {
                    ExplorerBarFormatStyle fs = this.GetAreaFormatStyle(area, target);
                    ExplorerBarGroup group = (ExplorerBarGroup)target;

                    if (fs != null)
                    {
                        return fs.BackColor;
                    }
                }
                else
                {
                    if (area == ExplorerArea.Items)
                    {
                        ExplorerBarItem item = (ExplorerBarItem)target;
                        ExplorerBarFormatStyle fs = this.GetAreaFormatStyle(area, target);

                        return fs.BackColor;
                    }
                    else
                    {
                        ExplorerBarGroup group = (ExplorerBarGroup)target;
                        ExplorerBarFormatStyle fs = this.GetAreaFormatStyle(area, target);

                        return fs.BackColor;
                    }
                }
            }

            return Color.Empty;
        }

        /// <summary>
        /// Returns the text brush built by te(z()) from the resolved style. Separators, which draw
        /// no text, get null.
        /// </summary>
        internal Brush GetAreaForeBrush(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle formatStyle = this.GetAreaFormatStyle(area, target);

                return formatStyle.GetForeBrush(GetEffectiveForeColor());
            }
            else
            {
                ExplorerBarItem item = (ExplorerBarItem)target;

                if (item.ItemType == ItemType.Separator)
                {
                    return null;
                }

                ExplorerBarFormatStyle formatStyle = this.GetAreaFormatStyle(area, target);

                return formatStyle.GetForeBrush(GetEffectiveForeColor());
            }
        }

        /// <summary>
        /// This is the colour counterpart of the brush above. Separators return Color.Empty.
        /// </summary>
        internal Color GetAreaForeColor(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle fs = this.GetAreaFormatStyle(area, target);
                return fs.ForeColor;
            }
            else
            {
                ExplorerBarItem item = (ExplorerBarItem)target;

                if (item.ItemType == ItemType.Separator)
                {
                    return Color.Empty;
                }

                ExplorerBarFormatStyle fs = this.GetAreaFormatStyle(area, target);
                return fs.ForeColor;
            }
        }

        /// <summary>
        /// Repaints a single area on the given graphics. Background repaints the whole client area.
        /// A header is drawn with the style from e(group), and Items repaints every item of the
        /// group followed by its watermark.
        /// </summary>
        internal void DrawArea(System.Drawing.Graphics graphics, ExplorerArea area, object target)
        {
            if (area == ExplorerArea.Background)
            {
                this.PaintBackground(graphics, this.ClientRectangle, this.ClientRectangle);
                return;
            }

            ExplorerBarGroup group = null;
            ExplorerBarItem item = null;
            ExplorerBarFormatStyle baseStyle;
            ExplorerBarFormatStyle headerStyle;

            if (area == ExplorerArea.Items)
            {
                item = (ExplorerBarItem)target;
                group = item.Group;
            }
            else
            {
                group = (ExplorerBarGroup)target;
            }

            if (area == ExplorerArea.GroupHeader)
            {
                baseStyle = null;

                if (group.SpecialGroup == true)
                {
                    baseStyle = new ExplorerBarFormatStyle(specialFormatStyle);
                }
                else
                {
                    baseStyle = new ExplorerBarFormatStyle(groupsFormatStyle);
                }

                headerStyle = GetGroupHeaderFormatStyle(group);
                this.DrawGroupHeader(graphics, group, group.GetHeaderBounds(), headerStyle, false);

                headerStyle.Dispose();

                baseStyle.Dispose();
                return;
            }

            ExplorerBarFormatStyle itemsStyle = new ExplorerBarFormatStyle(itemsFormatStyle);
            itemsStyle = itemsStyle.GetUpdatedStyle(group.ItemsStateStyles.FormatStyle);

            if (area == ExplorerArea.Items)
            {
                // Unthemed groups paint items with the style built above. Themed groups use
                // normalColors.a(), and normalColors is created on demand because OnPaint discards it after each
                // paint.
                if (!this.IsAreaThemed(ThemedArea.Items))
                {
                    this.DrawGroupBackground(graphics, group, group.GetItemsAreaBounds(), itemsStyle.GetCachedBackBrush(group.GetItemsAreaBounds()), group.GetItemsAreaBounds());
                }
                else
                {
                    if (normalColors == null)
                    {
                        normalColors = new JNSQ();
                    }

                    this.DrawGroupBackground(graphics, group, group.GetItemsAreaBounds(), normalColors.a(), group.GetItemsAreaBounds());
                }

                group.WatermarkImage.PaintImage(graphics, group.GetItemsAreaBounds());
            }
            else
            {
                ExplorerBarStateStyles stateStyles = new ExplorerBarStateStyles(itemStateStyles);
                stateStyles = stateStyles.GetUpdatedStyles(item.Group.ItemsStateStyles);
                ExplorerBarFormatStyle itemStyle = this.GetItemFormatStyle(item, stateStyles);
                this.DrawItem(graphics, item, item.Bounds, itemStyle, false);
                itemStyle.Dispose();
            }

            itemsStyle.Dispose();
        }

        /// <summary>
        /// Paints the visible, non-container items of a group that intersect both clipBounds and
        /// the group area. Drawing is clipped to the group area, and the previous clip is restored
        /// at the end.
        /// </summary>
        private void DrawGroupItems(System.Drawing.Graphics graphics, ExplorerBarGroup group, System.Drawing.Rectangle clipBounds, ExplorerBarStateStyles stateStyles, System.Drawing.Color backColor)
        {
            // With no groups at all, nothing is drawn and the clip is left untouched.
            if (this.Groups.Count <= 0)
            {
                return;
            }

            bool handled = false;
            System.Drawing.Rectangle visibleBounds = System.Drawing.Rectangle.Intersect(clipBounds, group.GetItemsAreaBounds());
            // When owner drawing of items is on, each item first goes to the event. If a handler
            // sets Handled, that item's default painting is skipped; the flag is re-read for every
            // item.
            bool ownerDrawItems = this.IsExplorerBarElementOwnerDrawn(Janus.Windows.ExplorerBar.OwnerDrawnArea.Item);
            System.Drawing.Region previousClip = graphics.Clip;
            System.Drawing.Region groupClip = new System.Drawing.Region(group.GetItemsAreaBounds());
            graphics.Clip = groupClip;

            // Draw Items.
            foreach (ExplorerBarItem item in group.Items)
            {
                if (item.Visible == true && item.Container == false)
                {
                    System.Drawing.Rectangle itemVisibleBounds = System.Drawing.Rectangle.Intersect(visibleBounds, item.Bounds);

                    if (itemVisibleBounds.IsEmpty == false)
                    {
                        ExplorerBarFormatStyle itemStyle = this.GetItemFormatStyle(item, stateStyles);

                        if (ownerDrawItems)
                        {
                            DrawExplorerBarAreaEventArgs args = new DrawExplorerBarAreaEventArgs(graphics, this, ExplorerBarArea.Items, item.Bounds, item);
                            this.OnDrawExplorerBarArea(args);
                            handled = args.Handled;
                        }

                        if (!handled)
                        {
                            this.DrawItem(graphics, item, item.Bounds, itemStyle, true);
                        }

                        itemStyle.Dispose();
                    }
                }
            }

            groupClip.Dispose();
            groupClip = null;
            graphics.Clip = previousClip;
            previousClip.Dispose();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // inPaint blocks re-entry while a paint is already running, and an empty clip rectangle
            // skips all custom drawing. In both cases only the base paint runs.
            if (e.ClipRectangle == System.Drawing.Rectangle.Empty || inPaint)
            {
                base.OnPaint(e);
                return;
            }

            inPaint = true;

            // The description-colour flag is refreshed first because the background and item
            // drawing read useDescriptionColor.
            this.UpdateUseDescriptionColor();

            if (normalColors == null && useDescriptionColor)
            {
                normalColors = new JNSQ();
            }

            System.Drawing.Region previousClip = e.Graphics.Clip;
            // layoutArea starts as the full client rectangle for the background and the content clip. The
            // border step at the end then replaces it with the area left inside the border.
            layoutArea = this.ClientRectangle;
            bool handled = false;

            if (this.IsExplorerBarElementOwnerDrawn(Janus.Windows.ExplorerBar.OwnerDrawnArea.Background))
            {
                DrawExplorerBarAreaEventArgs args = new DrawExplorerBarAreaEventArgs(e.Graphics, this, ExplorerBarArea.Background, layoutArea, null);
                this.OnDrawExplorerBarArea(args);
                handled = args.Handled;
            }

            if (!handled)
            {
                this.PaintBackground(e.Graphics, layoutArea, e.ClipRectangle);
            }

            System.Drawing.Region contentClip = new System.Drawing.Region(layoutArea);
            e.Graphics.Clip = contentClip;
            this.PaintControl(e.Graphics, e.ClipRectangle);
            contentClip.Dispose();
            contentClip = null;
            e.Graphics.Clip = previousClip;
            previousClip.Dispose();

            // The border is drawn last, after the clip is restored, so content cannot paint over
            // it.
            this.DrawBorder(e.Graphics);

            // normalColors lives only for one paint. It is rebuilt on the next one, so theme changes are
            // picked up.
            if (normalColors != null)
            {
                normalColors.un();
                normalColors = null;
            }

            base.OnPaint(e);
            inPaint = false;
        }

        /// <summary>
        /// Draws the border and stores the rectangle returned by the drawing call in layoutArea.
        /// BorderStyle None leaves both the graphics and layoutArea unchanged.
        /// </summary>
        internal void DrawBorder(System.Drawing.Graphics graphics)
        {
            if (GetBorderStyle() == BorderStyle.None)
            {
                return;
            }

            if (!this.IsAreaThemed(ThemedArea.Border))
            {
                // Unthemed borders use the background colour from CreateControlFormatStyle() with backgroundItemStyle, plus
                // FlatBorderColor and the configured style.
                ExplorerBarFormatStyle backgroundStyle = CreateControlFormatStyle();
                backgroundStyle = backgroundStyle.GetUpdatedStyle(backgroundItemStyle);
                layoutArea = HelperFunctions.DrawBorder(graphics, backgroundStyle.BackColor, FlatBorderColor, this.ClientRectangle, GetBorderStyle());
                return;
            }

            if (normalColors == null)
            {
                normalColors = new JNSQ();
            }

            // An undefined border style falls back to the control's visual style.
            VS borderStyle = VisualStyleAreas.BorderStyle;

            if (borderStyle == VS.Default)
            {
                borderStyle = this.VisualStyle;
            }

            // Office2007 uses GetOffice2007Painter(), Office2003 a pen from normalColors.g and VS2005 a pen from normalColors.n. Any
            // other style draws normalColors.a() first and then a ControlLightLight line inside the
            // rectangle that call returns.
            if (borderStyle == VS.Office2007)
            {
                layoutArea = GetOffice2007Painter().DrawGroupContainerBorder(graphics, this.ClientRectangle);
            }
            else if (borderStyle == VS.Office2003)
            {
                using (System.Drawing.Pen borderPen = new System.Drawing.Pen(normalColors.g))
                {
                    layoutArea = HelperFunctions.DrawBorder(graphics, borderPen, this.ClientRectangle);
                }
            }
            else if (borderStyle == VS.VS2005)
            {
                using (System.Drawing.Pen borderPen = new System.Drawing.Pen(normalColors.n))
                {
                    layoutArea = HelperFunctions.DrawBorder(graphics, borderPen, this.ClientRectangle);
                }
            }
            else
            {
                layoutArea = HelperFunctions.DrawBorder(graphics, normalColors.ComboBorderBrush, this.ClientRectangle);
                layoutArea = HelperFunctions.DrawBorder(graphics, System.Drawing.SystemPens.ControlLightLight, layoutArea);
            }
        }

        private void UpdateUseDescriptionColor()
        {
            // This is true only when at least one area is themed and JNSQ.a returns true for the
            // Office2003 check. The setter calls Relayout() only when the value changes.
            UseDescriptionColor = ThemedAreas != ThemedArea.None && JNSQ.a(this.VisualStyle == VS.Office2003);
        }

        /// <summary>
        /// Toggles a group. The Collapsing or Expanding event is raised according to the current
        /// Expanded state, and a cancel stops everything before any change. The new state passed to
        /// c() is the opposite of expanded, not of Expanded.
        /// </summary>
        internal void ToggleGroup(ExplorerBarGroup group)
        {
            GroupCancelEventArgs cancelArgs = new GroupCancelEventArgs(group);
            bool expand = !group.expanded;

            if (group.Expanded)
            {
                this.OnGroupCollapsing(cancelArgs);
            }
            else
            {
                this.OnGroupExpanding(cancelArgs);
            }

            if (cancelArgs.Cancel)
            {
                return;
            }

            GroupEventArgs args = new GroupEventArgs(group);
            group.expanded = expand;

            // The effect path runs only at run time, with an effect chosen and me and mo both
            // false. mc is set only around i(group), and groups with no items get neither the
            // effect nor the reset below.
            if (backEffect != Janus.Windows.ExplorerBar.Effect.None && !this.DesignMode && !me && !mo)
            {
                if (group.Items.Count > 0)
                {
                    mc = true;
                    this.frameInterval = this.animationSpeed;
                    this.AnimateGroup(group);
                    mc = false;
                }
            }
            else
            {
                // Without the effect, lm is reset to 30, layoutDone is cleared, the hovered item is
                // dropped and the whole control repaints.
                lm = 30;
                layoutDone = false;
                this.SetHotItem((ExplorerBarItem)null);
                this.Invalidate();
            }

            // The after-event is chosen by the state the group ended in, not the one requested.
            if (group.Expanded)
            {
                this.OnGroupExpanded(args);
            }
            else
            {
                this.OnGroupCollapsed(args);
            }
        }

        /// <summary>
        /// Hit-tests items of visible groups in groups order and returns the first visible item
        /// containing the point. Containers and disabled items are not filtered here; OnMouseDown
        /// filters them.
        /// </summary>
        private ExplorerBarItem FindItemAt(int x, int y)
        {
            if (groups.Count > 0)
            {
                foreach (ExplorerBarGroup group in groups)
                {
                    if (!group.Visible)
                    {
                        continue;
                    }

                    foreach (ExplorerBarItem item in group.Items)
                    {
                        if (item.Visible && item.Bounds.Contains(x, y))
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            // Leaving the control clears both hover trackers, which returns the last item and
            // header to Normal and repaints them.
            base.OnMouseLeave(e);
            this.SetHotItem((ExplorerBarItem)null);
            this.SetHotHeaderGroup((ExplorerBarGroup)null);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A release acts on the header only when it is enabled and either a() reports true or
            // its state is Selected or SelectedFocus. The a(false) call then clears that pressed
            // flag.
            if (GetHotHeaderGroup() != null &&
                (GetHotHeaderGroup().CloseButtonDown || GetHotHeaderGroup().State == ItemState.Selected || GetHotHeaderGroup().State == ItemState.SelectedFocus) &&
                GetHotHeaderGroup().Enabled)
            {
                GetHotHeaderGroup().CloseButtonDown = false;

                // closeButtonPressed records that the press started on the close button. The group is hidden only
                // when the release is still inside that button, and the Closing handler can cancel
                // it.
                if (closeButtonPressed)
                {
                    // The close button of the group was pressed.
                    if (hotHeaderGroup.GetCloseButtonBounds().Contains(e.X, e.Y))
                    {
                        ExplorerBarGroup closingGroup = hotHeaderGroup;
                        GroupCancelEventArgs cancelArgs = new GroupCancelEventArgs(closingGroup);
                        this.OnGroupClosing(cancelArgs);

                        if (!cancelArgs.Cancel)
                        {
                            closingGroup.Visible = false;
                            this.OnGroupClosed(new GroupEventArgs(closingGroup));
                        }
                    }
                }
                else if (GetPressedGroup() == GetHotHeaderGroup())
                {
                    ExplorerBarGroup group = GetHotHeaderGroup();

                    // OnGroupClick is skipped when the release point lies inside group.GetExpandButtonBounds(), but
                    // activation and the toggle still happen.
                    if (!group.GetExpandButtonBounds().Contains(e.X, e.Y))
                    {
                        this.OnGroupClick(new GroupEventArgs(GetHotHeaderGroup()));
                    }

                    // Goes through the ActiveGroup setter, so it is ignored while kx is false, yet
                    // expanding and collapsing still happen.
                    ActiveGroup = group;

                    if (group.Expandable)
                    {
                        group.Expanded = !group.Expanded;
                        this.Invalidate(group.GetHeaderBounds());
                    }

                    // The header that was put into SelectedFocus on mouse down goes back to Focus,
                    // since the pointer is still over it.
                    if (hotHeaderGroup != null)
                    {
                        GetHotHeaderGroup().State = ItemState.Focus;
                    }
                }
            }
            else if (GetPressedItem() != null && GetPressedItem() == GetItemAt(e.X, e.Y))
            {
                ItemEventArgs args = new ItemEventArgs(GetPressedItem());
                SelectedItem = GetPressedItem();
                ActiveItem = GetPressedItem();
                args.Item.InvokeOnClick();
            }

            // The pressed state is always cleared, whatever branch ran, so the next press starts
            // fresh.
            closeButtonPressed = false;
            this.SetPressedGroup((ExplorerBarGroup)null);
            this.SetPressedItem((ExplorerBarItem)null);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            nd = false;

            // Only the left button presses headers or items; nd is reset for every button.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            if (kx)
            {
                HelperFunctions.FocusControl(this);
            }

            // Headers are tested before items, so a point on a header never presses an item.
            ExplorerBarGroup group = this.FindGroupHeaderAt(e.X, e.Y);

            if (group != null && group.Enabled && this.Enabled)
            {
                // Pressing the close button sets the group's pressed flag without changing the
                // hover state. Pressing elsewhere on the header marks it SelectedFocus and makes
                // it the hovered header.
                closeButtonPressed = group.GetCloseButtonBounds().Contains(e.X, e.Y);

                if (closeButtonPressed)
                {
                    group.CloseButtonDown = true;
                }
                else
                {
                    group.State = ItemState.SelectedFocus;
                    this.SetHotHeaderGroup(group);
                }

                this.SetPressedGroup(group);
                return;
            }

            ExplorerBarItem item = this.FindItemAt(e.X, e.Y);

            // Only visible, enabled, non-container items of type Item in enabled groups can be
            // pressed. Separators and descriptions are ignored.
            if (item != null && item.Visible && item.ItemType == ItemType.LinkButton && this.Enabled && item.Enabled && item.Group.Enabled && !item.Container)
            {
                this.SetPressedItem(item);
            }
        }

        private ExplorerBarGroup GetHotHeaderGroup()
        {
            return hotHeaderGroup;
        }

        /// <summary>
        /// Tracks the header under the pointer. Switching headers resets the old one to Normal and
        /// repaints both. The header bounds are inflated by one pixel so its edges repaint too.
        /// </summary>
        private void SetHotHeaderGroup(ExplorerBarGroup group)
        {
            if (hotHeaderGroup != group)
            {
                System.Drawing.Rectangle invalidBounds = System.Drawing.Rectangle.Empty;

                if (hotHeaderGroup != null)
                {
                    GetHotHeaderGroup().CloseButtonDown = false;
                    hotHeaderGroup.ExpandButtonDown = false;
                    hotHeaderGroup.State = ItemState.Normal;
                    invalidBounds = hotHeaderGroup.GetHeaderBounds();
                    invalidBounds.Inflate(1, 1);
                    this.Invalidate(invalidBounds);
                }

                hotHeaderGroup = group;

                if (hotHeaderGroup != null)
                {
                    // A new hover header shows Focus unless it is already Selected or
                    // SelectedFocus, or b() is true.
                    if (hotHeaderGroup.State != ItemState.Selected && hotHeaderGroup.State != ItemState.SelectedFocus && !hotHeaderGroup.ExpandButtonDown)
                    {
                        hotHeaderGroup.State = ItemState.Focus;
                    }

                    invalidBounds = hotHeaderGroup.GetHeaderBounds();
                    invalidBounds.Inflate(1, 1);
                    this.Invalidate(invalidBounds);
                }
            }
            else if (hotHeaderGroup != null && hotHeaderGroup.State != ItemState.SelectedFocus)
            {
                if (group.ExpandButtonDown || closeButtonPressed)
                {
                    hotHeaderGroup.State = ItemState.Normal;
                    return;
                }

                hotHeaderGroup.State = ItemState.Focus;
                System.Drawing.Rectangle headerBounds = hotHeaderGroup.GetHeaderBounds();
                headerBounds.Inflate(1, 1);
                this.Invalidate(headerBounds);
            }
        }

        private ExplorerBarItem GetHotItem()
        {
            return hotItem;
        }

        /// <summary>
        /// Tracks the item under the pointer. The previous item returns to Normal, even from
        /// SelectedFocus. The new item shows Focus unless it is SelectedFocus, and both rows are
        /// repainted.
        /// </summary>
        private void SetHotItem(ExplorerBarItem item)
        {
            if (item == hotItem)
            {
                return;
            }

            if (hotItem != null)
            {
                hotItem._state = ItemState.Normal;
                this.Invalidate(hotItem.Bounds);
            }

            hotItem = item;

            if (hotItem != null)
            {
                if (hotItem._state != ItemState.SelectedFocus)
                {
                    hotItem._state = ItemState.Focus;
                }

                this.Invalidate(hotItem.Bounds);
            }
        }
    }
}
