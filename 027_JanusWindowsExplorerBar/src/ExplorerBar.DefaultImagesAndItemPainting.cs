/*
 * Picks the image for each command item from its per-state image indexes and keys, works out which
 * visual style applies to each area, and paints item backgrounds, icons or images, text, focus
 * rectangles and separator lines for each theme. The group item loop at the end sets the clip to
 * group.d() and visits each visible item. For each one it may raise OnDrawExplorerBarArea so the
 * host can draw the item, and otherwise calls the item painter. The item painter uses g, f and e
 * to find the image, the background painter to fill the area and the themed text painter for the
 * label. Format styles are built in layers (base, group items state, item state, then a focus
 * style) and are finished with un() after painting. The default image index and key exclude each
 * other: setting one clears the other.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Security;
using System.Security.Permissions;
using System.Xml.Serialization;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
    public partial class ExplorerBar : System.Windows.Forms.Control, JNST, System.ComponentModel.ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, System.Windows.Forms.IMessageFilter, ISupportVisualStyles, System.Configuration.IPersistComponentSettings
    {
        /// <summary>
        /// The image list index value of the default image that is displayed in the items.
        /// This property has no effect if Image or ImageKey are set, or if the ImageList property is null.
        /// </summary>
        [DefaultValue(-1)]
        [Category("Appearance")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Specifies the default image list index value of the image displayed in the items.")]
        public int DefaultItemImageIndex
        {
            get
            {
                
                return jv;
                
            }
            set
            {
                
                // Only a real change clears the key and calls o(); assigning the current index
                // again does nothing, so an existing DefaultItemImageKey survives it.
                if (jv != value)
                {
                    jv = value;
                    // An index and a key are never both set, so e() reaches the jv fallback only
                    // after the jw test has been skipped for an empty key.
                    jw = string.Empty;
                    o();
                }
                
            }
        }
        
        /// <summary>
        /// The key accessor for the default image in the ImageList that is 
        /// displayed in the items.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the default image in the ImageList displayed in the items.")]
        [DefaultValue("")]
        public string DefaultItemImageKey
        {
            get
            {
                
                return jw;
                
            }
            set
            {
                
                // Null is stored as an empty string, so e() can test jw.Length without a null
                // check.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (jw != value)
                {
                    jw = value;
                    // Choosing a key resets the index to -1, which the range test in e() (jv >= 0)
                    // treats as no default index.
                    jv = -1;
                    o();
                }
                
            }
        }
        
        /// <summary>
        /// The image list index value of the default image that is displayed in the groups.
        /// </summary>
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Description("Specifies the default image list index value of the image displayed in the groups.")]
        [DefaultValue(-1)]
        [Category("Appearance")]
        public int DefaultGroupImageIndex
        {
            get
            {
                
                return jx;
                
            }
            set
            {
                
                // Same rule as the item default: a changed index clears the group key, and an
                // unchanged one leaves it alone.
                if (jx != value)
                {
                    jx = value;
                    jy = string.Empty;
                    o();
                }
                
            }
        }
        
        /// <summary>
        /// The key accessor for the default image in the ImageList that is 
        /// displayed in the groups.
        /// </summary>
        [Category("Appearance")]
        [Description("The key accessor for the default image in the ImageList displayed in the groups.")]
        [DefaultValue("")]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        public string DefaultGroupImageKey
        {
            get
            {
                
                return jy;
                
            }
            set
            {
                
                // Null becomes an empty string, the same as for the item key.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (jy != value)
                {
                    jy = value;
                    // A group key resets the group index to -1, so only one group default is in
                    // force.
                    jx = -1;
                    o();
                }
                
            }
        }
        
        /// <summary>
        /// Finds an image list index for a command item from its state; returns -1 for other item
        /// types, for items that have their own Image or Icon, when it is null, or when no
        /// candidate falls in range. The state image is tried first: disabled, else selected (item
        /// == iw), else focused. After that come ImageIndex, then the default key jw, then the
        /// default index jv. Example: an enabled focused item with ImageFocusIndex 7 and ImageIndex
        /// 2 in a five-image list fails the range test on 7 and returns 2.
        /// </summary>
        private int e(ExplorerBarItem item)
        {
            if (item.ItemType != ItemType.Command)
            {
                return -1;
            }
            if (item.Image == null && item.Icon == null)
            {
                try
                {
                    if (it != null)
                    {
                        // Disabled wins over selected and focus, and an item counts as disabled
                        // when it, the control or its group is disabled.
                        if (!(item.Enabled && Enabled && item.Group.Enabled))
                        {
                            if (item.ImageDisabledIndex >= 0 && item.ImageDisabledIndex < it.Images.Count)
                            {
                                return item.ImageDisabledIndex;
                            }
                        }
                        else
                        {
                            // Selection is tested before focus, so an item that is both iw and
                            // focused gets its selected image and never its focus image.
                            if (item == iw)
                            {
                                if (item.ImageSelectedIndex >= 0 && item.ImageSelectedIndex < it.Images.Count)
                                {
                                    return item.ImageSelectedIndex;
                                }
                            }
                            else if (item.qg == ItemState.Focus || item.qg == ItemState.SelectedFocus)
                            {
                                if (item.ImageFocusIndex >= 0 && item.ImageFocusIndex < it.Images.Count)
                                {
                                    return item.ImageFocusIndex;
                                }
                            }
                        }
                        // When the state image is missing or out of range, every state falls back
                        // to the plain ImageIndex.
                        if (item.ImageIndex >= 0 && item.ImageIndex < it.Images.Count)
                        {
                            return item.ImageIndex;
                        }
                        // The default key is tried before the default index; because the setters
                        // clear each other, at most one of these two branches can match.
                        if (jw.Length > 0 && it.Images.ContainsKey(jw))
                        {
                            return it.Images.IndexOfKey(jw);
                        }
                        if (jv >= 0 && jv < it.Images.Count)
                        {
                            return jv;
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the image list gives -1 and does not escape into
                    // painting.
                    return -1;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// The key-based counterpart of e(): it tries the disabled, selected or focus key by the
        /// same state order, then ImageKey. It does not consult the default key jw; that fallback
        /// lives in e(), which g() calls only when this method returns -1. Each key must be
        /// non-empty and present in it.Images before IndexOfKey is used.
        /// </summary>
        private int f(ExplorerBarItem item)
        {
            if (item.ItemType != ItemType.Command)
            {
                return -1;
            }
            if (item.Image == null && item.Icon == null)
            {
                try
                {
                    if (it != null)
                    {
                        if (!(item.Enabled && Enabled && item.Group.Enabled))
                        {
                            // ContainsKey is checked first, so a key missing from the list falls
                            // through to ImageKey instead of returning IndexOfKey's -1 here.
                            if (item.ImageDisabledKey.Length > 0 &&
                                it.Images.ContainsKey(item.ImageDisabledKey))
                            {
                                return it.Images.IndexOfKey(item.ImageDisabledKey);
                            }
                        }
                        else
                        {
                            if (item == iw)
                            {
                                if (item.ImageSelectedKey.Length > 0 && it.Images.ContainsKey(item.ImageSelectedKey))
                                {
                                    return it.Images.IndexOfKey(item.ImageSelectedKey);
                                }
                            }
                            else if (item.qg == ItemState.Focus || item.qg == ItemState.SelectedFocus)
                            {
                                if (item.ImageFocusKey.Length > 0 && it.Images.ContainsKey(item.ImageFocusKey))
                                {
                                    return it.Images.IndexOfKey(item.ImageFocusKey);
                                }
                            }
                        }
                        if (item.ImageKey.Length > 0 && it.Images.ContainsKey(item.ImageKey))
                        {
                            return it.Images.IndexOfKey(item.ImageKey);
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
        /// Returns the picture to draw for a command item: item.Image when set, otherwise the image
        /// list entry whose index f() (keys) or, failing that, e() (indexes and defaults) resolves.
        /// An item with only an Icon gets null, because f() and e() both return -1 when an Icon is
        /// set; the item painter draws the Icon separately.
        /// </summary>
        private Image g(ExplorerBarItem item)
        {
            if (item.ItemType != ItemType.Command)
            {
                return null;
            }
            if (item.Image != null)
            {
                return item.Image;
            }
            try
            {
                if (it != null)
                {
                    int index = f(item);
                    // Keys take priority over indexes. For example, an item with a valid ImageKey
                    // and an ImageIndex of 2 uses the key's position, and 2 is used only when no
                    // key resolves.
                    if (index == -1)
                    {
                        index = e(item);
                    }
                    if (index >= 0 && index < it.Images.Count)
                    {
                        return it.Images[index];
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        
        [DefaultValue(ForegroundThemeStyle.None)]
        [Description("Determines which predefined foreground is as the default used to draw an area when using themes.")]
        [Category("Appearance")]
        public ForegroundThemeStyle DefaultForegroundThemeStlye
        {
            get
            {
                
                return jz;
                
            }
            set
            {
                
                // The equality test runs first, so assigning None throws ArgumentException only
                // when the current value differs. The item painter puts jz in place of a None
                // ForegroundThemeStyle.
                if (jz != value)
                {
                    if (value == ForegroundThemeStyle.None)
                    {
                        throw new ArgumentException();
                    }
                    jz = value;
                    // Invalidate(true) also repaints child controls, since the new default can
                    // change any item's text.
                    Invalidate(true);
                }
                
            }
        }
        
        /// <summary>
        /// Draws text with the theme's foreground. For VS2005 or VS2010, or when b(visualStyle) is
        /// true, the format style's own brush is used, and nothing is drawn if that brush is null.
        /// Otherwise the ForegroundThemeStyle decides: GroupHeader and SpecialGroupHeader are
        /// passed to jp.a with a special flag. Item uses jp.x for Office2003 or jp.c(isHot) for
        /// other styles when enabled, and a gray text color when disabled. Any other foreground
        /// style draws nothing.
        /// </summary>
        private void a(System.Drawing.Graphics graphics, string text, Font font, ExplorerBarFormatStyle formatStyle, Rectangle 
            bounds, ExplorerArea area, JNSL textRenderer, bool isHot, bool isEnabled)
        {
            Brush brush = null;
            VisualStyle visualStyle = b(area);
            if (visualStyle == VisualStyle.VS2005 || visualStyle == VisualStyle.VS2010 || b(visualStyle))
            {
                if (formatStyle.a() != null)
                {
                    textRenderer.a(graphics, text, bounds, font, formatStyle.a());
                }
                return;
            }
            switch (formatStyle.ForegroundThemeStyle)
            {
                case ForegroundThemeStyle.GroupHeader:
                    jp.a(graphics, font, text, visualStyle, false, bounds, textRenderer, isHot, isEnabled);
                    break;
                case ForegroundThemeStyle.SpecialGroupHeader:
                    jp.a(graphics, font, text, visualStyle, true, bounds, textRenderer, isHot, isEnabled);
                    break;
                case ForegroundThemeStyle.Item:
                    if (isEnabled)
                    {
                        if (visualStyle == VisualStyle.Office2003)
                        {
                            brush = new SolidBrush(jp.x);
                        }
                        else
                        {
                            brush = jp.c(isHot);
                        }
                        if (brush != null)
                        {
                            textRenderer.a(graphics, text, bounds, font, brush);
                        }
                    }
                    else
                    {
                        // The gray comes from k().GrayTextColor when k() is present, and from the
                        // system GrayText color otherwise.
                        if (k() != null)
                        {
                            brush = new SolidBrush(k().GrayTextColor);
                        }
                        else
                        {
                            brush = new SolidBrush(SystemColors.GrayText);
                        }
                        textRenderer.a(graphics, text, bounds, font, brush);
                    }
                    break;
            }
            // Only the Item case assigns brush, and whatever it assigned, including the brush
            // returned by jp.c, is disposed here.
            if (brush != null)
            {
                brush.Dispose();
                brush = null;
            }
        }
        
        /// <summary>
        /// Resolves the visual style for one area. The matching VisualStyleAreas setting is used,
        /// and the control's VisualStyle is used when that setting is Default or the area is not
        /// one of the six listed. Example: GroupHeader with GroupHeaderStyle Default and
        /// VisualStyle Office2007 gives Office2007.
        /// </summary>
        internal VisualStyle b(ExplorerArea area)
        {
            VisualStyle style = Janus.Windows.ExplorerBar.VisualStyle.Default;
            switch (area)
            {
                case ExplorerArea.Background:
                    style = VisualStyleAreas.BackgroundStyle;
                    break;
                case ExplorerArea.GroupHeader:
                    style = VisualStyleAreas.GroupHeaderStyle;
                    break;
                case ExplorerArea.Items:
                    style = VisualStyleAreas.ItemsStyle;
                    break;
                case ExplorerArea.Border:
                    style = VisualStyleAreas.BorderStyle;
                    break;
                case ExplorerArea.HoverItem:
                    style = VisualStyleAreas.HoverItemStyle;
                    break;
                case ExplorerArea.SelectedItem:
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
        /// Paints a themed background and returns true when a painter ran or there was nothing to
        /// paint. It returns false when no painter applied (jp null, or for headers kc false),
        /// which tells the caller that nothing was drawn. Office2007, Office2010 and VS2010 go to
        /// h(), j() and i() respectively, and the other styles go to jp.
        /// </summary>
        internal bool a(System.Drawing.Graphics graphics, BackgroundThemeStyle themeStyle, Rectangle bounds, Rectangle 
            clipBounds, ExplorerArea area, bool isHot, bool isSelected, bool isEnabled, bool reserved)
        {
            VisualStyle visualStyle = b(area);
            // An empty clip means nothing is visible; returning true keeps the caller from drawing
            // anything in its place.
            if (clipBounds.Width <= 0 || clipBounds.Height <= 0)
            {
                return true;
            }
            HeaderRoundCorners roundCorners;
            switch (themeStyle)
            {
                case BackgroundThemeStyle.ControlBackground:
                    if (visualStyle == VisualStyle.Office2007)
                    {
                        h().a(graphics, bounds, clipBounds);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.Office2010)
                    {
                        ((JNSI)j()).a(graphics, bounds, clipBounds);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.VS2010)
                    {
                        i().a(graphics, bounds, clipBounds);
                        return true;
                    }
                    if (jp != null)
                    {
                        jp.a(graphics, bounds, clipBounds, visualStyle);
                        return true;
                    }
                    break;
                case BackgroundThemeStyle.Items:
                    if (visualStyle == VisualStyle.Office2007)
                    {
                        h().PaintGroupBackground(graphics, bounds, clipBounds, isHot, isSelected);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.Office2010)
                    {
                        j().PaintGroupBackground(graphics, bounds, clipBounds, isHot, isSelected);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.VS2010)
                    {
                        i().PaintGroupBackground(graphics, bounds, clipBounds, isEnabled, isHot, isSelected);
                        return true;
                    }
                    if (jp != null)
                    {
                        jp.a(graphics, bounds, clipBounds, visualStyle, isHot, isSelected);
                        return true;
                    }
                    break;
                case BackgroundThemeStyle.GroupHeader:
                case BackgroundThemeStyle.SpecialGroupHeader:
                    // Header corners come from hr. Default is resolved per style: Office2003
                    // rounds the left corner only, VS2005 and VS2010 round none, and every other
                    // style rounds both.
                    roundCorners = hr;
                    if (roundCorners == HeaderRoundCorners.Default)
                    {
                        if (visualStyle == VisualStyle.Office2003)
                        {
                            roundCorners = HeaderRoundCorners.Left;
                        }
                        else if (visualStyle == VisualStyle.VS2005
                                || visualStyle == VisualStyle.VS2010)
                        {
                            roundCorners = HeaderRoundCorners.None;
                        }
                        else
                        {
                            roundCorners = HeaderRoundCorners.Both;
                        }
                    }
                    if (visualStyle == VisualStyle.Office2007)
                    {
                        h().a(graphics, bounds, (themeStyle == BackgroundThemeStyle.SpecialGroupHeader), roundCorners);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.Office2010)
                    {
                        j().a(graphics, bounds, (themeStyle == BackgroundThemeStyle.SpecialGroupHeader), roundCorners);
                        return true;
                    }
                    else if (visualStyle == VisualStyle.VS2010)
                    {
                        i().a(graphics, bounds, (themeStyle == BackgroundThemeStyle.SpecialGroupHeader),
                                roundCorners);
                        return true;
                    }
                    // Unlike the other cases, the generic header painter also requires kc, so with
                    // kc false a header falls through and returns false.
                    if (jp != null && kc)
                    {
                        jp.a(graphics, bounds, (themeStyle == BackgroundThemeStyle.SpecialGroupHeader), visualStyle, roundCorners);
                        return true;
                    }
                    break;
                case BackgroundThemeStyle.GroupHeaderInverted:
                    if (jp != null)
                    {
                        jp.a(graphics, bounds, false);
                        return true;
                    }
                    break;
                default:
                    // Theme styles not listed here report as handled, so nothing else is drawn for
                    // them.
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Paints one item. It lays out the image and text bounds, then draws the background, the
        /// icon or image, the text and focus rectangle, and finally a separator line for separator
        /// items. It changes formatStyle in place (its ForegroundThemeStyle, lv and ForeColor) and
        /// ends with un() and ua() on every path, since it never returns early. With drawText false
        /// it skips the text and the focus rectangle but still draws the rest.
        /// </summary>
        private void a(System.Drawing.Graphics graphics, ExplorerBarItem item, Rectangle bounds, ExplorerBarFormatStyle 
            formatStyle, bool drawText)
        {
            JNSL textRenderer = new JNSL(!UseCompatibleTextRendering);
            textRenderer.c(jd);
            // Bounds lose one pixel on each side, and the text then moves a further 2 pixels plus
            // the indent. Example: X 10, Width 100, Indent 8 gives bounds X 11, Width 98 and text
            // X 21, Width 88.
            bounds.Inflate(-1, 0);
            Rectangle textBounds = bounds;
            Rectangle imageBounds = bounds;
            textBounds.X += 2;
            textBounds.Width -= 2;
            if (item.Indent != 0)
            {
                textBounds.X += item.Indent;
                textBounds.Width -= item.Indent;
            }
            int imageHeight = 0;
            int imageWidth = 0;
            Size imageSize = Size.Empty;
            bool drawHotBorder = false;
            bool drawDashedBorder = false;
            VisualStyle visualStyle = b(ExplorerArea.Items);
            // VS2005 items are treated as unthemed even when this.a(ThemedArea.Items) is true.
            bool isThemed = this.a(ThemedArea.Items) &&
                    !(visualStyle == VisualStyle.VS2005);
            System.Drawing.Image image = g(item);
            bool enabled = item.Enabled && Enabled && item.Group.Enabled;
            int imgBoundsRight = 0;
            int firstTextShiftX = bounds.X;
            Alignment textAlignement = this.a(item.TextAlignment);
            Alignment imageAlignment = this.a(item.ImageAlignment);
            // A None foreground theme style takes the control default jz; this writes into the
            // passed style object.
            if (formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
            {
                formatStyle.ForegroundThemeStyle = jz;
            }
            if (item.ItemType == ItemType.Command)
            {
                if (image != null || item.Icon != null)
                {
                    imageSize = this.a(item);
                    imageHeight = imageSize.Height;
                    imageWidth = imageSize.Width;
                    int shiftY = 0;
                    // Taller bounds centre the image: Top 40, Height 24 and image 16 give Y 44.
                    // Otherwise the image sits 2 pixels above the bottom: Bottom 60 and image 16
                    // give Y 42.
                    if (bounds.Height > imageHeight)
                    {
                        shiftY = ((bounds.Height - imageHeight) / 2) + bounds.Top;
                    }
                    else
                    {
                        shiftY = bounds.Bottom - 2 - imageHeight;
                    }
                    if (imageAlignment == Alignment.Near)
                    {
                        // Near image: placed 5 pixels plus the indent from the left. Near text
                        // then starts 4 pixels right of the image and loses image width + 9.
                        // Example: Left 11, indent 0, image 16 gives image X 16 and text X 36.
                        imageBounds = new Rectangle(bounds.Left + 5 + item.Indent, shiftY, 
                                imageWidth, imageHeight);
                        if (textAlignement == Alignment.Near)
                        {
                            textBounds.X = imageBounds.Right + 4;
                            textBounds.Width -= imageBounds.Width + 9;
                        }
                    }
                    else if (imageAlignment == Alignment.Far)
                    {
                        // Far image: its right edge is 5 pixels inside the bounds, and only Far
                        // text is narrowed by image width + 9.
                        imageBounds = new Rectangle(bounds.Right - imageWidth - 5, 
                                shiftY, imageWidth, imageHeight);
                        if (textAlignement == Alignment.Far)
                        {
                            textBounds.Width -= imageBounds.Width + 9;
                        }
                    }
                    else
                    {
                        
                        // A centred image is also shifted right by the indent.
                        int imgLeft = bounds.Left + item.Indent + 
                                ((bounds.Width - imageWidth) / 2);
                        imageBounds = new Rectangle(imgLeft, shiftY, imageWidth, 
                                imageHeight);
                    }
                    // These two values are kept for placing the focus rectangle later.
                    firstTextShiftX = imageBounds.Left;
                    imgBoundsRight = imageBounds.Right;
                }

                if (enabled)
                {
                    // Only Focus, not SelectedFocus, marks the item as hot here. For Standard or
                    // Office2007 hover styles, an lv left at Default is set to True.
                    if (item.qg == ItemState.Focus)
                    {
                        VisualStyle vsHotBorder = b(ExplorerArea.HoverItem);
                        if (!isThemed || formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.Item)
                        {
                            if (vsHotBorder == VisualStyle.Standard ||
                                    vsHotBorder == VisualStyle.Office2007)
                            {
                                if (formatStyle.lv == TriState.Default)
                                {
                                    formatStyle.lv = TriState.True;
                                }
                            }
                        }
                        drawHotBorder = true;
                    }
                    // && binds tighter than ||: a dashed border is drawn when ix is set and the
                    // item is iw, or when the item is iu and focused.
                    if (ix && item == iw || item == iu && item.qg == ItemState.Focus)
                    {
                        drawDashedBorder = true;
                    }
                }
            }
            else if (item.ItemType == ItemType.Description && formatStyle.ForeColor == hh.FormatStyle.ml)
            {
                // A description item whose ForeColor equals hh.FormatStyle.ml is given the control
                // text color, taken from k() when it is present.
                Color highlightedDescription = SystemColors.ControlText;
                if (k() != null)
                {
                    highlightedDescription = k().ControlTextColor;
                }
                formatStyle.ForeColor = highlightedDescription;
            }
            if (!kc || (ThemedAreas & ThemedArea.Items) == ThemedArea.None)
            {
                // Unthemed path: fill with the style's brush. The hot or dashed outline follows
                // only when a brush exists and the style is not Standard.
                Brush brush = formatStyle.b(bounds);
                if (brush != null)
                {
                    graphics.FillRectangle(brush, bounds);
                    if ((drawHotBorder || drawDashedBorder) && visualStyle != VisualStyle.Standard)
                    {
                        Color hotBorderColor = SystemColors.Highlight;
                        if (k() != null)
                        {
                            hotBorderColor = k().HighlightColor;
                        }
                        using (Pen borderPenHot = new Pen(hotBorderColor))
                        {
                            JNSV.a(graphics, borderPenHot, bounds);
                        }
                    }
                }
            }
            else
            {
                // For the Items background style, the painter lays out against group.d() while the
                // item strip, widened one pixel each side, is passed as the clip.
                Rectangle itemsAreaBounds = bounds;
                if (formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Items)
                {
                    itemsAreaBounds = item.Group.d();
                    bounds.X -= 1;
                    bounds.Width += 2;
                }
                // Standard passes SpecialGroup as the selected flag; the other styles pass the
                // dashed-border flag.
                if (visualStyle == VisualStyle.Standard)
                {
                    this.a(graphics, formatStyle.BackgroundThemeStyle, itemsAreaBounds, bounds, 
                            ExplorerArea.Items, drawHotBorder, item.Group.SpecialGroup, 
                            enabled, false);
                }
                else
                {
                    this.a(graphics, formatStyle.BackgroundThemeStyle, itemsAreaBounds, bounds, 
                            ExplorerArea.Items, drawHotBorder, drawDashedBorder, enabled, false);
                }
            }
            // An Icon takes precedence over any image.
            if (item.Icon != null && item.ItemType == ItemType.Command)
            {
                JNSV.a(graphics, item.Icon, imageBounds, enabled, formatStyle.BackColor);
            }
            else
            {
                if (image != null)
                {
                    if (enabled)
                    {
                        int index = f(item);
                        if (index == -1)
                        {
                            index = e(item);
                        }
                        // it.Draw is used only when the resolved index is in range and the list's
                        // image size equals imageBounds; otherwise the picture is scaled into
                        // imageBounds.
                        if (index >= 0 && it != null && index < it.Images.Count 
                            && it.ImageSize == imageBounds.Size)
                        {
                            it.Draw(graphics, imageBounds.X, imageBounds.Y, 
                                imageBounds.Width, imageBounds.Height, index);
                        }
                        else
                        {
                            graphics.DrawImage(image, imageBounds);
                        }
                    }
                    else
                    {
                        // Disabled images are drawn from a scaled copy, shown disabled against
                        // BackColor and then disposed.
                        Bitmap imageDisabled = new Bitmap(image, imageBounds.Size);
                        ControlPaint.DrawImageDisabled(graphics, imageDisabled, imageBounds.X, 
                            imageBounds.Y, formatStyle.BackColor);
                        imageDisabled.Dispose();
                        imageDisabled = null;
                    }
                }
            }
            if (textAlignement == Alignment.Near)
            {
                textRenderer.a(StringAlignment.Near);
            }
            else if (textAlignement == Alignment.Far)
            {
                // Far and Center text push imgBoundsRight to the bounds' right edge, so the focus
                // rectangle can reach it.
                textRenderer.a(StringAlignment.Far);
                imgBoundsRight = bounds.Right;
            }
            else
            {
                textRenderer.a(StringAlignment.Center);
                imgBoundsRight = bounds.Right;
            }
            textRenderer.b(StringAlignment.Center);
            Font font = formatStyle.a(Font);
            textRenderer.a(StringTrimming.EllipsisCharacter);
            textRenderer.a(item.a());
            if (item.ItemType != ItemType.Separator)
            {
                if (drawText)
                {
                    if (enabled)
                    {
                        Brush textBrush = null;
                        // The style's own text brush is used when the item is unthemed or has no
                        // foreground theme style; otherwise the themed text painter runs.
                        if (!isThemed || 
                            formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
                        {
                            textBrush = formatStyle.a();
                            if (textBrush != null)
                            {
                                textRenderer.a(graphics, item.Text, textBounds, font, textBrush);
                            }
                        }
                        else
                        {
                            if (item.ItemType == ItemType.Description)
                            {
                                // Description items on the themed path are drawn in the
                                // GroupHeader foreground, and the change stays on formatStyle.
                                formatStyle.ForegroundThemeStyle = ForegroundThemeStyle.GroupHeader;
                            }
                            this.a(graphics, item.Text, font, formatStyle, textBounds, ExplorerArea.Items, 
                                textRenderer, drawHotBorder, true);
                        }
                        // The focus rectangle needs ShowFocusRectangle, keyboard focus inside the
                        // control, the item being kh, and hp.
                        if (ShowFocusRectangle && ContainsFocus && item == kh && hp)
                        {
                            Color focusColor = SystemColors.ControlText;
                            if (k() != null)
                            {
                                focusColor = k().ControlTextColor;
                            }
                            Pen focusRectPen = new Pen(focusColor);
                            // The rectangle is as wide as the measured text and starts at the
                            // image's left edge, then moves by alignment. Example, Far: text right
                            // 120 and width 50 give 70, used only if it is left of the image edge.
                            int textWidth = (int)textRenderer.a(graphics, item.Text, font, 
                                item.Bounds.Width).Width;
                            Rectangle focusBounds = item.Bounds;
                            focusBounds.Width = textWidth;
                            focusBounds.X = firstTextShiftX;
                            if (textAlignement == Alignment.Near)
                            {
                                focusBounds.X = bounds.X + 2;
                            }
                            else if (textAlignement == Alignment.Far)
                            {
                                int startRectOffset = textBounds.Right - textWidth;
                                if (startRectOffset < focusBounds.X)
                                {
                                    focusBounds.X = startRectOffset;
                                }
                            }
                            else
                            {
                                // Centred text uses the whole item bounds.
                                focusBounds = item.Bounds;
                            }
                            
                            // The rectangle is widened to reach imgBoundsRight, then shrunk one
                            // pixel on every side.
                            if (imgBoundsRight > focusBounds.Right)
                            {
                                focusBounds.Width = imgBoundsRight - focusBounds.Left;
                            }
                            focusBounds.Inflate(-1, -1);
                            focusRectPen.DashStyle = DashStyle.Dot;
                            JNSV.a(graphics, focusRectPen, focusBounds);
                            focusRectPen.Dispose();
                            focusRectPen = null;
                        }
                    }
                    else
                    {
                        // Disabled text: the themed painter receives isEnabled false, which
                        // selects the gray brush for Item styles.
                        if (!isThemed || 
                            formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
                        {
                            Brush textBrush = formatStyle.a();
                            if (textBrush != null)
                            {
                                textRenderer.a(graphics, item.Text, textBounds, font, textBrush);
                            }
                        }
                        else
                        {
                            this.a(graphics, item.Text, font, formatStyle, textBounds, ExplorerArea.Items, 
                                textRenderer, drawHotBorder, false);
                        }
                    }
                }
            }
            if (item.ItemType == ItemType.Separator)
            {
                if (this.a(visualStyle))
                {
                    // The separator starts 8 pixels in, at mid height. Example: Left 10, Width
                    // 100, Top 50, Height 6 gives a line at Y 53 from X 18 to 103 for Office2010,
                    // or to 102 for other styles.
                    int penX = 
                        item.Bounds.Left + 8;
                    int penY = 
                        item.Bounds.Top + item.Bounds.Height / 2;
                    if (visualStyle == VisualStyle.Office2010)
                    {
                        using (Pen p = new Pen(((JNSI)j()).j))
                        {
                            graphics.DrawLine(p, penX, penY, penX + item.Bounds.Width - 15,
                                penY);
                        }
                    }
                    else
                    {
                        graphics.DrawLine(SystemPens.ControlLightLight, penX, penY,
                                penX + item.Bounds.Width - 16, penY);
                        // Office2007 adds a second line one pixel lower and one pixel right, using
                        // h().j.
                        if (visualStyle == VisualStyle.Office2007)
                        {
                            using (Pen p = new Pen(h().j))
                            {
                                graphics.DrawLine(p, penX + 1, penY + 1,
                                    penX + item.Bounds.Width - 15, penY + 1);
                            }
                        }
                    }
                }
            }
            formatStyle.un();
            textRenderer.ua();
        }
        
        internal void a(DrawExplorerBarAreaEventArgs args)
        {
            // Lets internal callers raise the owner-draw event.
            OnDrawExplorerBarArea(args);
        }
        
        /// <summary>
        /// Builds a fresh format style for an area by layering. Headers start from hb (special
        /// group) or ha, then apply the group state style, then hg or hf when the enabled group is
        /// focused. Items and item areas start from hc and apply the group items state style. Items
        /// then apply their own state style, then he when the enabled item is focused.
        /// </summary>
        private ExplorerBarFormatStyle a(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle baseStyle = null;
                if (group.SpecialGroup)
                {
                    baseStyle = new ExplorerBarFormatStyle(hb);
                }
                else
                {
                    baseStyle = new ExplorerBarFormatStyle(ha);
                }
                ExplorerBarFormatStyle style = baseStyle.a(group.StateStyles.FormatStyle);
                bool enabled = Enabled && group.Enabled;
                if (group.a() == ItemState.Focus ||
                        group.a() == ItemState.SelectedFocus)
                {
                    if (enabled)
                    {
                        if (group.SpecialGroup)
                        {
                            style = style.a(hg);
                        }
                        else
                        {
                            style = style.a(hf);
                        }
                    }
                }
                
                return style;
                
            }
            else
            {
                ExplorerBarGroup group = null;
                ExplorerBarItem item = null;
                if (area == ExplorerArea.Items)
                {
                    item = (ExplorerBarItem)target;
                    group = item.Group;
                }
                else
                {
                    group = (ExplorerBarGroup)target;
                }
                ExplorerBarFormatStyle style = new ExplorerBarFormatStyle(hc);
                style = style.a(group.ItemsStateStyles.FormatStyle);
                if (area == ExplorerArea.Items)
                {
                    style = style.a(item.StateStyles.FormatStyle);
                    bool enabled = Enabled && group.Enabled && item.Enabled;
                    if (item.qg == ItemState.Focus || item.qg == ItemState.SelectedFocus)
                    {
                        if (enabled)
                        {
                            style = style.a(he);
                        }
                    }
                    return style;
                }
                
                return style;
                
            }
            
        }
        
        /// <summary>
        /// Background uses y() with gz over ClientRectangle. Headers use group.c(), items use
        /// item.Bounds, and other areas use group.d() as the brush rectangle.
        /// </summary>
        internal Brush b(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.Background)
            {
                ExplorerBarFormatStyle style = y();
                style = style.a(gz);
                return style.b(ClientRectangle);
            }
            else if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarFormatStyle style = this.a(area, target);
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                if (style != null)
                {
                    return style.a(group.c());
                }
            }
            else
            {
                ExplorerBarItem item = null;
                ExplorerBarGroup group = null;
                if (area == ExplorerArea.Items)
                {
                    item = (ExplorerBarItem)target;
                    ExplorerBarFormatStyle itemStyle = this.a(area, target);
                    return itemStyle.a(item.Bounds);
                }
                else
                {
                    group = (ExplorerBarGroup)target;
                    ExplorerBarFormatStyle groupStyle = this.a(area, target);
                    return groupStyle.a(group.d());
                }
            }
            return null;
        }
        
        /// <summary>
        /// Background color comes from C(); every other area reads BackColor from the layered style
        /// of a(area, target).
        /// </summary>
        internal Color c(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.Background)
            {
                return C();
            }
            else if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarFormatStyle style = this.a(area, target);
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                if (style != null)
                {
                    return style.BackColor;
                }
            }
            else if (area == ExplorerArea.Items)
            {
                ExplorerBarItem item = (ExplorerBarItem)target;
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.BackColor;
            }
            else
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.BackColor;
            }
            return Color.Empty;
        }
        
        /// <summary>
        /// Foreground brush from the layered style; separators have no text and return null.
        /// </summary>
        internal Brush d(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.uk(B());
            }
            else
            {
                ExplorerBarItem item = (ExplorerBarItem)target;
                if (item.ItemType == ItemType.Separator)
                {
                    return null;
                }
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.uk(B());
            }
        }
        
        /// <summary>
        /// Separators have no text color and return Color.Empty.
        /// </summary>
        internal Color e(ExplorerArea area, object target)
        {
            if (area == ExplorerArea.GroupHeader)
            {
                ExplorerBarGroup group = (ExplorerBarGroup)target;
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.ForeColor;
            }
            else
            {
                ExplorerBarItem item = (ExplorerBarItem)target;
                if (item.ItemType == ItemType.Separator)
                {
                    return Color.Empty;
                }
                ExplorerBarFormatStyle style = this.a(area, target);
                return style.ForeColor;
            }
        }
        
        /// <summary>
        /// Paints one area outside the normal paint pass. Background is handed over whole. A header
        /// is painted with e(group) over group.c(). An Items area runs the group item loop, then
        /// draws the group watermark on top. Any other area paints a single item without text.
        /// </summary>
        internal void a(System.Drawing.Graphics graphics, ExplorerArea area, object target)
        {
            if (area == ExplorerArea.Background)
            {
                this.a(graphics, ClientRectangle, ClientRectangle);
                return;
            }
            ExplorerBarGroup group = null;
            ExplorerBarItem item = null;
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
                ExplorerBarFormatStyle headerStyle = null;
                if (group.SpecialGroup)
                {
                    headerStyle = new ExplorerBarFormatStyle(hb);
                }
                else
                {
                    headerStyle = new ExplorerBarFormatStyle(ha);
                }
                ExplorerBarFormatStyle main = e(group);
                this.a(graphics, group, group.c(), main, false);
                main.un();
                
                headerStyle.un();
                return;
            }
            
            ExplorerBarFormatStyle itemsStyle = new ExplorerBarFormatStyle(hc);
            itemsStyle = itemsStyle.a(group.ItemsStateStyles.FormatStyle);
            if (area == ExplorerArea.Items)
            {
                if (!this.a(ThemedArea.Items))
                {
                    this.a(graphics, group, group.d(), 
                            itemsStyle.b(group.d()), group.d());
                    
                }
                else
                {
                    // jp is created on first use here, so the themed branch always has it.
                    if (jp == null)
                    {
                        jp = new JNSW();
                    }

                    this.a(graphics, group, group.d(), jp.a(),
                            group.d());
                }
               
                group.WatermarkImage.a(graphics, group.d());
            }
            else
            {
                ExplorerBarStateStyles stateStyles = new ExplorerBarStateStyles(hh);
                stateStyles = stateStyles.a(item.Group.ItemsStateStyles);
                // The single item is painted with drawText false, so no label or focus rectangle
                // is drawn.
                ExplorerBarFormatStyle itemStyle = this.a(item, stateStyles);
                this.a(graphics, item, item.Bounds, itemStyle, false);
                itemStyle.un();
            }
            itemsStyle.un();
        }
        
        /// <summary>
        /// Paints every visible, non-container item of a group that meets the clip. The graphics
        /// clip is set to group.d() for the loop and restored afterwards. When items are owner
        /// drawn, the host gets the event first, and the built-in painter runs only if it is not
        /// marked handled. Nothing is drawn when the control has no groups.
        /// </summary>
        private void a(System.Drawing.Graphics graphics, ExplorerBarGroup group, System.Drawing.Rectangle clipBounds, 
            ExplorerBarStateStyles stateStyles, System.Drawing.Color backColor)
        {
            if (Groups.Count <= 0)
            {
                return;
            }
            bool handled = false;
            Rectangle visibleClip = Rectangle.Intersect(clipBounds, group.d());
            int groupHeight = group.d().Height;
            bool drawOwner = this.a(Janus.Windows.ExplorerBar.OwnerDrawnArea.Item);
            // The caller's clip is saved so it can be restored after the loop.
            Region oldClip = graphics.Clip;
            Region newClip = new Region(group.d());
            graphics.Clip = newClip;
            b(ExplorerArea.Items);
            foreach (ExplorerBarItem item in group.Items)
            {
                if (item.Visible && !item.Container)
                {
                    // Items wholly outside the visible part of the group are skipped.
                    Rectangle bounds = Rectangle.Intersect(visibleClip, item.Bounds);
                    if (!bounds.IsEmpty)
                    {
                        ExplorerBarFormatStyle formatStyle = 
                            this.a(item, stateStyles);
                        if (drawOwner)
                        {
                            DrawExplorerBarAreaEventArgs e = 
                                new DrawExplorerBarAreaEventArgs(graphics, this,
                                ExplorerBarArea.Items, item.Bounds, item);
                            OnDrawExplorerBarArea(e);
                            handled = e.Handled;
                        }
                        if (!handled)
                        {
                            this.a(graphics, item, item.Bounds, formatStyle, true);
                        }
                        // Each item's style is finished with un() whether the host or the built-in
                        // painter drew it.
                        formatStyle.un();
                    }
                }
            }

            newClip.Dispose();
            newClip = null;
            graphics.Clip = oldClip;
            oldClip.Dispose();
        }
    }
}
