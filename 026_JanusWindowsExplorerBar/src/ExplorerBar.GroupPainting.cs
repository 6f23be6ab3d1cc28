/*
 * Paints the side panel's groups, their expand and close buttons, and picks each group's image.
 * For each visible group, a header style is chosen from its state (disabled, pressed, hot or
 * selected). The header is painted by an owner-draw handler or by the built-in code, and then an
 * expanded group's items area is filled, bordered and given its watermark. Buttons are drawn per
 * visual style and usually finish with a black glyph recoloured to a state colour. Resize, font
 * and visibility changes all call m. System colour changes refresh the colour holders and re-apply
 * visual style to every stored format style. Field normalColors is created lazily and shared by the themed
 * drawing paths.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;
using System.Reflection.Emit;
using System.ComponentModel;
using Janus.Windows.ExplorerBar.Design;
using System.Configuration;
using Janus.Windows.Common.Layouts;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Specialized ExplorerBar that enables the creation and grouping of applications shortcuts.
    /// </summary>
    public partial class ExplorerBar : Control, JNSD, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
    {
        #region Custom Functions

        /// <summary>
        /// Pushes the four scroll values into scrollBar in a fixed order: minimum, maximum, large change,
        /// then value.
        /// </summary>
        internal void UpdateScrollBar(int minimum, int maximum, int largeChange, int value)
        {
            // Any exception from the scrollBar calls is swallowed, including a NullReferenceException
            // when scrollBar is null, so the caller always continues.
            try
            {
                scrollBar.SetMinimum(minimum);
                scrollBar.SetMaximum(maximum);
                // A large change of zero or below is replaced by 1, so scrollBar never receives a
                // non-positive page size. For example, 0 or -5 becomes 1, and 120 stays 120.
                if (largeChange > 0)
                {
                    scrollBar.SetLargeChange(largeChange);
                }
                else
                {
                    scrollBar.SetLargeChange(1);
                }
                scrollBar.SetWindowValue(value);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds the control-wide style. The style first receives alpha, GetBackColorAlphaMode() and GetForeColorAlphaMode(), and only if
        /// that leaves BackColor empty is the effective back colour filled in. ForeColor is always
        /// overwritten with the effective fore colour, whatever a set.
        /// </summary>
        private ExplorerBarFormatStyle CreateControlFormatStyle()
        {
            ExplorerBarFormatStyle style = new ExplorerBarFormatStyle();
            style.SetAlpha(alpha, GetBackColorAlphaMode(), GetForeColorAlphaMode());
            if (style.BackColor.IsEmpty)
                style.BackColor = this.GetEffectiveBackColor();
            style.ForeColor = this.GetEffectiveForeColor();
            return style;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // m runs after the base handler has raised Resize, so subscribers see the event before
            // m runs. The font and visibility handlers below follow the same order.
            Relayout();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A font change calls m, in the same order as a resize.
            Relayout();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Showing or hiding the control also calls m after the base event.
            Relayout();
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.SystemColorsChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            // The base event is raised first, then jt, jv, ju and visualStyleColors each receive GetManagerColorScheme() in turn.
            // RefreshVisualStyle runs last and replaces visualStyleColors with a new VisualStyleColors, so visualStyleColors's update here
            // applies to the object that is about to be replaced.
            base.OnSystemColorsChanged(e);
            jt.UpdateColors(this.GetManagerColorScheme());
            jv.UpdateColors(this.GetManagerColorScheme());
            ju.UpdateColors(this.GetManagerColorScheme());
            visualStyleColors.UpdateColors(this.GetManagerColorScheme());
            this.RefreshVisualStyle();
        }
        /// <summary>
        /// Clears office2007Painter and passes the visual style, Office 2007 scheme and custom colour to scrollBar. It
        /// then rebuilds visualStyleColors from those same three values and hands backgroundItemStyle and the stored format styles
        /// to ApplyThemeColors. itemStateStyles has all five of its states passed, while itemCustomGroupStateStyles and itemSubItemStateStyles have only their normal and
        /// disabled styles passed.
        /// </summary>
        private void RefreshVisualStyle()
        {
            office2007Painter = null;
            // When scrollBar is null its three updates are skipped, but visualStyleColors and the format styles are
            // still rebuilt.
            if (scrollBar != null)
            {
                scrollBar.SetVisualStyle(VisualStyle);
                scrollBar.SetColorScheme(Office2007ColorScheme);
                scrollBar.SetCustomColor(Office2007CustomColor);
            }
            visualStyleColors = new VisualStyleColors(VisualStyle, Office2007ColorScheme, Office2007CustomColor);
            ApplyThemeColors(backgroundItemStyle);
            ApplyThemeColors(itemCustomGroupStateStyles.FormatStyle);
            ApplyThemeColors(itemCustomGroupStateStyles.DisabledFormatStyle);
            ApplyThemeColors(itemStateStyles.FormatStyle);
            ApplyThemeColors(itemStateStyles.HotFormatStyle);
            ApplyThemeColors(itemStateStyles.SelectedFormatStyle);
            ApplyThemeColors(itemStateStyles.PressedFormatStyle);
            ApplyThemeColors(itemStateStyles.DisabledFormatStyle);
            ApplyThemeColors(itemSubItemStateStyles.FormatStyle);
            ApplyThemeColors(itemSubItemStateStyles.DisabledFormatStyle);
        }
        /// <summary>
        /// When layoutDone is false, a(graphics) runs before any group, so whatever it draws lies
        /// underneath the headers and items.
        /// </summary>
        private void PaintControl(Graphics graphics, Rectangle clipRectangle)
        {
            if (!layoutDone)
            {
                AdjustSize(graphics);
            }
            PaintGroups(graphics, clipRectangle);
        }
        /// <summary>
        /// Layers styles from general to specific. The copy of itemStateStyles's items style is merged with the
        /// group's items style, and then with the item's own style when an item is given. Each
        /// merge goes through a on the previous result, and UpdateUseDescriptionColor() runs before any of it.
        /// </summary>
        internal void ApplyContainerFormatStyle(ExplorerBarContainerControl container, ExplorerBarGroup group, ExplorerBarItem item)
        {
            this.UpdateUseDescriptionColor();
            bool themedItems = this.IsAreaThemed(ThemedArea.Items);
            ExplorerBarFormatStyle style = new ExplorerBarFormatStyle(this.itemStateStyles.FormatStyle);
            style = style.GetUpdatedStyle(group.ItemsStateStyles.FormatStyle);
            if (item != null)
            {
                style = style.GetUpdatedStyle(item.StateStyles.FormatStyle);
            }
            container.ExplorerBarFormatStyle = style;
            // When item areas are themed and the merged style asks for a theme background, normalColors is
            // created if missing, so later themed drawing finds an instance.
            if (themedItems && (style.BackgroundThemeStyle != BackgroundThemeStyle.None) && (normalColors == null))
            {
                normalColors = new JNSQ();
            }
        }
        /// <summary>
        /// VS2005 item areas never get a border, whatever the group says. Otherwise Default defers
        /// to showGroupBorder, True shows the border and False hides it. For example, a group with
        /// ShowGroupBorder True under VS2005 still returns false.
        /// </summary>
        internal bool ShowsGroupBorder(ExplorerBarGroup group)
        {
            VisualStyle itemsStyle = this.GetAreaVisualStyle(ExplorerArea.Items);
            if (itemsStyle == VisualStyle.VS2005)
            {
                return false;
            }
            if (group.ShowGroupBorder == TriState.Empty)
                return this.showGroupBorder;
            if (group.ShowGroupBorder == TriState.True)
                return true;
            return false;
        }
        /// <summary>
        /// Merges baseStyles with the item's state styles. It then copies the item's own back
        /// colour, gradient colour and gradient mode over the merged result, so those three come
        /// from the item alone, even when the item leaves them empty.
        /// </summary>
        private ExplorerBarFormatStyle GetItemFormatStyle(ExplorerBarItem item, ExplorerBarStateStyles baseStyles)
        {
            ExplorerBarStateStyles styles = baseStyles.GetUpdatedStyles(item.StateStyles);
            styles.FormatStyle.BackColor = item.StateStyles.FormatStyle.BackColor;
            styles.FormatStyle.BackColorGradient = item.StateStyles.FormatStyle.BackColorGradient;
            styles.FormatStyle.BackgroundGradientMode = item.StateStyles.FormatStyle.BackgroundGradientMode;
            ExplorerBarFormatStyle style = new ExplorerBarFormatStyle(styles.FormatStyle);
            // The state layers apply only when the item, the control and the item's group are all
            // enabled; otherwise only the disabled layer is added.
            if ((item.Enabled && Enabled) && item.Group.Enabled)
            {
                bool selected;
                selected = false;
                // selected is true when lv is set and this item is lu, or when this item is pressedItem and
                // its _state is Focus.
                if (((this.lv == true) && (item == this.lu)) || ((item == this.pressedItem) && (item._state == ItemState.Focus)))
                {
                    selected = true;
                }
                // Precedence is: selected with Focus gives Pressed, Focus alone gives Hot,
                // selected alone gives Selected, and anything else gives the plain merged style.
                // For example, item pressedItem in Focus state always gets Pressed, because the test above
                // marks it selected.
                if ((selected && (item._state == ItemState.Focus)))
                {
                    return style.GetUpdatedStyle(styles.PressedFormatStyle);
                }
                if (item._state == ItemState.Focus)
                {
                    return style.GetUpdatedStyle(styles.HotFormatStyle);
                }
                if (selected)
                {
                    return style.GetUpdatedStyle(styles.SelectedFormatStyle);
                }
            }
            else
            {
                return style.GetUpdatedStyle(styles.DisabledFormatStyle);
            }            
            return style;
        }
        /// <summary>
        /// Special groups start from a copy of itemSubItemStateStyles and all others from itemCustomGroupStateStyles. The group's own state
        /// styles are then merged on top.
        /// </summary>
        private ExplorerBarFormatStyle GetGroupHeaderFormatStyle(ExplorerBarGroup group)
        {
            ExplorerBarStateStyles styles;
            if (group.SpecialGroup)
            {
                styles = new ExplorerBarStateStyles(this.itemSubItemStateStyles);
            }
            else
            {
                styles = new ExplorerBarStateStyles(this.itemCustomGroupStateStyles);
            }
            styles = styles.GetUpdatedStyles(group.StateStyles);
            ExplorerBarFormatStyle style = new ExplorerBarFormatStyle(styles.FormatStyle);
            // The state from group.a() maps SelectedFocus to Pressed, Focus to Hot and Selected to
            // Selected. A disabled group or control gets the disabled layer, and any other state
            // returns the merged style unchanged.
            if (group.Enabled && Enabled)
            {
                if (group.State == ItemState.SelectedFocus)
                {
                    return style.GetUpdatedStyle(styles.PressedFormatStyle);
                }
                if (group.State == ItemState.Focus)
                {
                    return style.GetUpdatedStyle(styles.HotFormatStyle);
                }
                if (group.State == ItemState.Selected)
                {
                    return style.GetUpdatedStyle(styles.SelectedFormatStyle);
                }
            }
            else
            {
                return style.GetUpdatedStyle(styles.DisabledFormatStyle);
            }     
            return style;
        }
        private void PaintGroups(Graphics graphics, Rectangle clipRectangle)
        {            
            bool themedItems = this.IsAreaThemed(ThemedArea.Items);
            Color borderColor = Color.Empty;
            bool ownerDrawHeaders = this.IsExplorerBarElementOwnerDrawn(OwnerDrawnArea.GroupHeader);
            bool ownerDrawItems = this.IsExplorerBarElementOwnerDrawn(OwnerDrawnArea.Item);
            bool handled = false;
            // normalColors is created here whenever useDescriptionColor is set, so the themed drawing below has an instance
            // even if ApplyContainerFormatStyle never made one.
            if (normalColors == null && useDescriptionColor)
            {
                normalColors = new JNSQ();
            }
            // Groups are painted in groups order, and hidden groups are skipped entirely, border
            // included.
            foreach (ExplorerBarGroup @group in this.groups)
            {
                if (@group.Visible)
                {
                    // Header painting is skipped when the clip misses the header bounds GetHeaderBounds(). The
                    // border colour below is still derived from the header style even then.
                    Rectangle visibleArea = Rectangle.Intersect(clipRectangle, @group.GetHeaderBounds());
                    ExplorerBarFormatStyle headerStyle = GetGroupHeaderFormatStyle(@group);
                    // The header back colour becomes the default border colour for the items area,
                    // with alpha from headerStyle.a applied when it is not 255. For example, an
                    // alpha of 128 turns an opaque blue header into a half-transparent blue
                    // border.
                    borderColor = headerStyle.BackColor;
                    int alpha = headerStyle.GetAlpha(headerStyle.Alpha, headerStyle.BackColorAlphaMode);
                    if (alpha != 255)
                    {
                        borderColor = Color.FromArgb(alpha, borderColor);
                    }
                    if (!visibleArea.IsEmpty)
                    {
                        // With owner-drawn headers, the DrawExplorerBarArea handler runs first and
                        // can set Handled to suppress the built-in header painting.
                        handled = false;
                        if (ownerDrawHeaders)
                        {
                            DrawExplorerBarAreaEventArgs headerArgs = new DrawExplorerBarAreaEventArgs(graphics, this, ExplorerBarArea.GroupHeader, @group.GetHeaderBounds(), @group);
                            OnDrawExplorerBarArea(headerArgs);
                            handled = headerArgs.Handled;
                        }
                        if (!handled)
                        {
                            // The built-in header is painted with the state style chosen above;
                            // the final true is passed on to a.
                            DrawGroupHeader(graphics, @group, @group.GetHeaderBounds(), headerStyle, true);
                        }
                        // Only the control-wide VS2005 style draws a line one pixel below the
                        // header. Themed headers take a colour from HelperFunctions.BlendColors on normalColors.m and normalColors.n with
                        // 0.83. Otherwise the header style's brush for GetHeaderBounds() is used, and no line is
                        // drawn when that brush is null.
                        if (VisualStyle == VisualStyle.VS2005)
                        {
                            bool themedHeader = this.IsAreaThemed(ThemedArea.GroupHeader);
                            Pen linePen = null;
                            Brush lineBrush;
                            if (themedHeader)
                            {
                                linePen = new Pen(HelperFunctions.BlendColors(normalColors.m, normalColors.n, 0.83f));
                            }
                            else
                            {
                                lineBrush = headerStyle.GetCachedBackBrush(@group.GetHeaderBounds());
                                if (lineBrush != null)
                                {
                                    linePen = new Pen(lineBrush);
                                }
                            }
                            if (linePen != null)
                            {
                                graphics.DrawLine(linePen, @group.GetHeaderBounds().X, @group.GetHeaderBounds().Bottom + 1, @group.GetHeaderBounds().Right - 1, @group.GetHeaderBounds().Bottom + 1);
                                linePen.Dispose();
                                linePen = null;
                            }
                        }
                    }
                    // headerStyle.Dispose() is called once the header and line are finished; the style
                    // is not used again for this group.
                    headerStyle.Dispose();
                    // The items area is painted only for an expanded group that has items and containerMode
                    // false, and only where GetItemsAreaBounds() meets the clip.
                    if (@group.Expanded && (@group.Items.Count > 0) && !@group.containerMode)
                    {
                        visibleArea = Rectangle.Intersect(clipRectangle, @group.GetItemsAreaBounds());
                        if (!visibleArea.IsEmpty)
                        {
                            // The control's items styles are copied and then merged with the
                            // group's items styles, as in ApplyContainerFormatStyle.
                            ExplorerBarStateStyles itemsStyles = new ExplorerBarStateStyles(itemStateStyles);                            
                            itemsStyles = itemsStyles.GetUpdatedStyles(@group.ItemsStateStyles);
                            handled = false;
                            if (ownerDrawItems)
                            {
                                DrawExplorerBarAreaEventArgs itemsArgs = new DrawExplorerBarAreaEventArgs(graphics, this, ExplorerBarArea.Items, @group.GetItemsAreaBounds(), @group);
                                OnDrawExplorerBarArea(itemsArgs);
                                handled = itemsArgs.Handled;
                            }
                            if (!handled)
                            {
                                // Without item theming, or when the merged style asks for no theme
                                // background, the area is filled with the style's brush for GetItemsAreaBounds().
                                // Otherwise the themed background is tried first, and the brush
                                // becomes the fallback when a returns false.
                                if (!themedItems || itemsStyles.FormatStyle.BackgroundThemeStyle == BackgroundThemeStyle.None)
                                {
                                    DrawGroupBackground(graphics, @group, @group.GetItemsAreaBounds(), itemsStyles.FormatStyle.GetCachedBackBrush(@group.GetItemsAreaBounds()), clipRectangle);
                                }
                                else
                                {
                                    if (!DrawThemedBackground(graphics, itemsStyles.FormatStyle.BackgroundThemeStyle, @group.GetItemsAreaBounds(), @group.GetItemsAreaBounds(), ExplorerArea.Items, false, @group.SpecialGroup, @group.Enabled, false))
                                    {
                                        DrawGroupBackground(graphics, @group, @group.GetItemsAreaBounds(), itemsStyles.FormatStyle.GetCachedBackBrush(@group.GetItemsAreaBounds()), clipRectangle);
                                    }
                                }
                            }
                            // Themed item areas always use white for the border, replacing the
                            // header-derived colour.
                            if (themedItems)
                            {
                                borderColor = Color.White;
                            }
                            // Items are drawn after the background, then the watermark is drawn
                            // over GetItemsAreaBounds(), and itemsStyles.ReleaseCachedResources() is called last.
                            DrawGroupItems(graphics, @group, clipRectangle, itemsStyles, borderColor);
                            @group.WatermarkImage.PaintImage(graphics, @group.GetItemsAreaBounds());
                            itemsStyles.ReleaseCachedResources();
                        }
                    }
                    // The border is drawn for every expanded group with a non-empty GetItemsAreaBounds(), even when
                    // it has no items or containerMode is set.
                    if (@group.Expanded && (@group.GetItemsAreaBounds() != Rectangle.Empty))
                    {
                        if (themedItems)
                        {
                            borderColor = Color.White;
                        }
                        PaintGroupBorder(graphics, @group, @group.GetItemsAreaBounds(), borderColor);
                    }
                }
            }
        }
        /// <summary>
        /// Draws only when ShowsGroupBorder allows it and group.expanded is set; the passed colour may be
        /// replaced below.
        /// </summary>
        internal void PaintGroupBorder(Graphics graphics, ExplorerBarGroup group, Rectangle bounds, Color borderColor)
        {
            if (this.ShowsGroupBorder(group) && group.expanded)
            {
                bool themedItems = this.IsAreaThemed(ThemedArea.Items);
                VisualStyle itemsStyle = this.GetAreaVisualStyle(ExplorerArea.Items);
                // Themed or Office item areas ignore the passed colour: Office 2007 uses GetOffice2007Painter().j and
                // the others use white. Other non-Standard styles keep the colour and widen the
                // bounds by one pixel instead.
                if (themedItems || (itemsStyle == VisualStyle.Office2003 || itemsStyle == VisualStyle.Office2007))
                {
                    if (itemsStyle == VisualStyle.Office2007)
                        borderColor = this.visualStyleColors.j;
                    else
                        borderColor = Color.White;
                }
                else if (itemsStyle != VisualStyle.Standard)
                {
                    bounds.Width += 1;
                }
                Pen borderPen = new Pen(borderColor);
                // Without a visible caption, meaning ShowGroupCaption is false or the header
                // height is 0, the whole rectangle is outlined through HelperFunctions.DrawBorder.
                if (!group.ShowGroupCaption || group.HeaderHeight == 0)
                {
                    // Container groups move up one pixel and grow by one, so the bottom edge stays
                    // put. For example, Y 50 and Height 100 become Y 49 and Height 101, and the
                    // bottom is still 150.
                    if (group.Container)
                    {
                        bounds.Y -= 1;
                        bounds.Height += 1;
                    }
                    HelperFunctions.DrawBorder(graphics, borderPen, bounds);
                }
                else
                {
                    // With a caption, Office 2003 gets a closed rectangle drawn one pixel inside
                    // the right and bottom edges. Other styles draw only the left, right and
                    // bottom edges, leaving the top open below the header.
                    if (itemsStyle == VisualStyle.Office2003)
                    {
                        graphics.DrawRectangle(borderPen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                    }
                    else
                    {
                        graphics.DrawLine(borderPen, bounds.Left, bounds.Top, bounds.Left, bounds.Top + bounds.Height - 1);
                        graphics.DrawLine(borderPen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Top + bounds.Height - 1);
                        graphics.DrawLine(borderPen, bounds.Left, bounds.Top + bounds.Height - 1, bounds.Right - 1, bounds.Top + bounds.Height - 1);
                    }
                }
                borderPen.Dispose();
                borderPen = null;
            }
        }
        /// <summary>
        /// Looks up an image index by key, and only when the group has neither Image nor Icon.
        /// Disabled groups try DisabledImageKey, and Focus or SelectedFocus groups try
        /// FocusImageKey. A miss on either falls through to ImageKey. The result -1 means no key
        /// matched, and any exception also yields -1.
        /// </summary>
        private int GetGroupImageIndexFromKey(ExplorerBarGroup group)
        {
            if (group.Image == null && group.Icon == null)
            {
                try
                {
                    if (ImageList != null)
                    {
                        if (!group.Enabled || !Enabled)
                        {
                            // An empty key, or one that images does not hold, is skipped rather than
                            // treated as an error.
                            if (group.DisabledImageKey.Length > 0 && images.Images.ContainsKey(group.DisabledImageKey))
                            {
                                return images.Images.IndexOfKey(group.DisabledImageKey);
                            }
                        }
                        else if (group.State == ItemState.Focus || group.State == ItemState.SelectedFocus)
                        {
                            if (group.FocusImageKey.Length > 0 && images.Images.ContainsKey(group.FocusImageKey))
                            {
                                return images.Images.IndexOfKey(group.FocusImageKey);
                            }
                        }
                        if (group.ImageKey.Length > 0 && images.Images.ContainsKey(group.ImageKey))
                        {
                            return images.Images.IndexOfKey(group.ImageKey);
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
        /// Follows the same state order as the key lookup but by index, with each index checked
        /// against images's image count. It then falls back to the control-wide key defaultGroupImageKey and then the
        /// index defaultGroupImageIndex. For example, with 5 images, a disabled group with DisabledImageIndex 7 is out
        /// of range, so an ImageIndex of 2 is returned.
        /// </summary>
        private int GetGroupImageIndex(ExplorerBarGroup group)
        {
            if (group.Image == null && group.Icon == null)
            {
                try
                {
                    if (images != null)
                    {
                        if (!group.Enabled || !Enabled)
                        {
                            if (group.DisabledImageIndex >= 0 && group.DisabledImageIndex < images.Images.Count)
                            {
                                return group.DisabledImageIndex;
                            }
                        }
                        else if (group.State == ItemState.Focus || group.State == ItemState.SelectedFocus)
                        {
                            if (group.FocusImageIndex >= 0 && group.FocusImageIndex < images.Images.Count)
                            {
                                return group.FocusImageIndex;
                            }
                        }
                        if (group.ImageIndex >= 0 && group.ImageIndex < images.Images.Count)
                        {
                            return group.ImageIndex;
                        }
                        if (defaultGroupImageKey.Length > 0 && images.Images.ContainsKey(defaultGroupImageKey))
                        {
                            return images.Images.IndexOfKey(defaultGroupImageKey);
                        }
                        if (defaultGroupImageIndex >= 0 && defaultGroupImageIndex < images.Images.Count)
                        {
                            return defaultGroupImageIndex;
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
        /// Image wins outright. A group that has only an Icon gets null here, because both index
        /// lookups return -1 when Icon is set.
        /// </summary>
        private Image GetGroupImage(ExplorerBarGroup group)
        {
            if (group.Image != null)
            {
                return group.Image;
            }
            try
            {
                if (images != null)
                {
                    // Keys are tried before indexes, and a -1 from the key lookup triggers the
                    // index lookup.
                    int index = this.GetGroupImageIndexFromKey(group);
                    if (index == -1)
                    {
                        index = this.GetGroupImageIndex(group);
                    }
                    // The index is range-checked again before images is read; any exception from the
                    // lookups yields null.
                    if (index >= 0 && index < images.Images.Count)
                    {
                        return images.Images[index];
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// Recolours only the pure black pixels of the glyph to color and draws the glyph at its
        /// own size, centred in bounds.
        /// </summary>
        private void DrawTintedGlyph(Graphics graphics, Image glyph, Rectangle bounds, Color color)
        {
            ImageAttributes attributes = new ImageAttributes();
            ColorMap colorMap = new ColorMap();
            colorMap.NewColor = color;
            colorMap.OldColor = Color.Black;
            ColorMap[] remapTable;
            ColorMap[] maps = new ColorMap[1];
            maps[0] = colorMap;
            remapTable = maps;
            attributes.SetRemapTable(remapTable);
            // Centring uses integer division. For example, a 9x9 glyph in a 16x16 box at (10,20)
            // lands at (13,23), since (16-9)/2 is 3; a glyph larger than bounds gets negative
            // offsets and overhangs.
            Rectangle target = new Rectangle(bounds.Left + (bounds.Width - glyph.Width) / 2,
                    bounds.Top + (bounds.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
            graphics.DrawImage(glyph, target, 0, 0, glyph.Width, glyph.Height, GraphicsUnit.Pixel, attributes);
            attributes.Dispose();

        }
        private void PaintCloseButton(Graphics graphics, ExplorerBarGroup group, ExplorerBarFormatStyle style)
        {
            // hot needs both the group and the control enabled, and then group.b().
            bool enabled = group.Enabled && this.Enabled;
            bool hot = (enabled == true) && group.ExpandButtonDown;
            // Nothing is drawn unless ShowCloseButton is set and group.GetCloseButtonBounds() is not empty.
            if (group.ShowCloseButton && group.GetCloseButtonBounds() != Rectangle.Empty)
            {
                bool themed = this.IsAreaThemed(ThemedArea.GroupHeader);
                VisualStyle visualStyle = this.GetAreaVisualStyle(ExplorerArea.GroupHeader);
                VisualStyle currentStyle = visualStyle;
                // Office 2007 hands the button to GetOffice2007Painter(). Office 2003 uses normalColors when themed, and
                // otherwise draws a fill and frame only when hot. VS2005 draws the same hot-only
                // fill and frame. Other styles use normalColors when themed and return without a glyph, or
                // otherwise use HelperFunctions.DrawBorder. Every path except that themed return then adds the tinted
                // close glyph.
                switch (currentStyle)
                {
                    case VisualStyle.Office2007:
                        this.GetOffice2007Painter().DrawItemBackground(graphics, group.GetCloseButtonBounds(), hot, enabled);
                        break;
                    case VisualStyle.Office2003:
                        if (themed)
                        {
                            this.normalColors.a(graphics, group.GetCloseButtonBounds(), hot, enabled);
                            break;
                        }
                        else
                        {
                            if (hot)
                            {
                                // The hot fill comes from GetHotButtonBackColor. The frame uses
                                // the system highlight colour unless GetManagerColorScheme() supplies its own, and the
                                // pen is disposed in finally even if the frame drawing throws.
                                Brush hotBrush = new SolidBrush(this.GetHotButtonBackColor());
                                if (hotBrush != null)
                                {
                                    graphics.FillRectangle(hotBrush, group.GetCloseButtonBounds());
                                }
                                Color frameColor = SystemColors.Highlight;
                                if (this.GetManagerColorScheme() != null)
                                {
                                    frameColor = this.GetManagerColorScheme().HighlightColor;
                                }
                                Pen framePen = new Pen(frameColor);
                                try
                                {
                                    HelperFunctions.DrawBorder(graphics, framePen, group.GetCloseButtonBounds());
                                }
                                finally
                                {
                                    if (framePen != null)
                                    {
                                        framePen.Dispose();
                                    }
                                }
                                hotBrush.Dispose();
                                hotBrush = null;
                            }
                            break;
                        }
                    case VisualStyle.VS2005:
                        if (hot)
                        {
                            Brush vsBrush = new SolidBrush(this.GetHotButtonBackColor());
                            if (vsBrush != null)
                            {
                                graphics.FillRectangle(vsBrush, group.GetCloseButtonBounds());
                            }
                            Color vsFrameColor = SystemColors.Highlight;
                            if (this.GetManagerColorScheme() != null)
                            {
                                vsFrameColor = this.GetManagerColorScheme().HighlightColor;
                            }
                            Pen vsFramePen = new Pen(vsFrameColor);
                            try
                            {
                                HelperFunctions.DrawBorder(graphics, vsFramePen, group.GetCloseButtonBounds());
                            }
                            finally
                            {
                                if (vsFramePen != null)
                                {
                                    vsFramePen.Dispose();
                                }
                            }
                            vsBrush.Dispose();
                            vsBrush = null;
                        }
                        break;
                    default:
                        if (themed)
                        {
                            this.normalColors.a(graphics, group.GetCloseButtonBounds(), group.CloseButtonDown, hot, enabled);
                            return;
                        }
                        else
                        {
                            HelperFunctions.DrawButtonFrame(graphics, group.GetCloseButtonBounds(), hot, style, group.CloseButtonDown);
                            break;
                        }
                }
                Image glyph = HelperFunctions.MakeTransparent(HeaderButtonImages.c());
                Rectangle bounds = group.GetCloseButtonBounds();
                if (glyph != null)
                {
                    // The glyph colour is grey text when disabled. A hot special group outside
                    // VS2005 gets control text, and everything else gets the style's fore colour.
                    // Each colour is taken from GetManagerColorScheme() when it exists and from SystemColors
                    // otherwise.
                    Color glyphColor;
                    if (enabled)
                    {
                        if (group.SpecialGroup && visualStyle != VisualStyle.VS2005 && hot)
                        {
                            if (this.GetManagerColorScheme() != null)
                            {
                                glyphColor = this.GetManagerColorScheme().ControlTextColor;
                            }
                            else
                            {
                                glyphColor = SystemColors.ControlText;
                            }
                        }
                        else
                        {
                            glyphColor = style.ForeColor;
                        }
                    }
                    else if (this.GetManagerColorScheme() != null)
                    {
                        glyphColor = this.GetManagerColorScheme().GrayTextColor;
                    }
                    else
                    {
                        glyphColor = SystemColors.GrayText;
                    }
                    this.DrawTintedGlyph(graphics, glyph, bounds, glyphColor);
                }
            }
        }
        /// <summary>
        /// Takes the control, highlight and window colours from GetManagerColorScheme(), or from the system when GetManagerColorScheme() is
        /// null. It combines control with highlight at 0.1, and that result with window at 0.33.
        /// </summary>
        private Color GetHotButtonBackColor()
        {
            Color controlColor, highlightColor, windowColor;
            if (this.GetManagerColorScheme() != null)
            {
                controlColor = this.GetManagerColorScheme().ControlColor;
                highlightColor = this.GetManagerColorScheme().HighlightColor;
                windowColor = this.GetManagerColorScheme().WindowColor;
            }
            else
            {
                controlColor = SystemColors.Control;
                windowColor = SystemColors.Window;
                highlightColor = SystemColors.Highlight;
            }
            Color blended = HelperFunctions.BlendColors(controlColor, highlightColor, 0.1f);
            Color result = HelperFunctions.BlendColors(blended, windowColor, 0.33f);
            // Brightness averages R, G and B and scales the result to 0..1; white gives 1.0 and a
            // mid grey of 128 gives about 0.50.
            float brightness = (result.R + result.G + result.B) / 3f / 255f;
            // Colours that are too light are rebuilt: blended is first combined with black at 1 -
            // (brightness - 0.45), and then with window at 0.33. For example, a brightness of 0.9
            // gives a factor of 0.55.
            if (brightness >= 0.85f)
            {
                float darkness = brightness - 0.45f;
                return HelperFunctions.BlendColors(HelperFunctions.BlendColors(blended, Color.Black, 1f - darkness), windowColor, 0.33f);
            }
            return result;
        }
        private void PaintExpandButton(Graphics graphics, ExplorerBarGroup group, bool hot, ExplorerBarFormatStyle style, bool expanded)
        {
            bool enabled = group.Enabled && this.Enabled;
            // Only expandable groups whose GetExpandButtonBounds() is not empty get a button.
            if (group.Expandable && group.GetExpandButtonBounds() != Rectangle.Empty)
            {
                // An image from images replaces all other drawing. Expanded groups look for
                // ExpandButtonImageKey and then ExpandButtonImageIndex; collapsed groups look for
                // CollapsedButtonImageKey and then CollapsedButtonImageIndex.
                Image customImage = null;
                if (expanded)
                {
                    if (this.images != null)
                    {
                        if (group.ExpandButtonImageKey.Length > 0 && this.images.Images.ContainsKey(group.ExpandButtonImageKey))
                        {
                            customImage = this.images.Images[group.ExpandButtonImageKey];
                        }
                        else
                        {
                            if (group.ExpandButtonImageIndex >= 0 && group.ExpandButtonImageIndex < this.images.Images.Count)
                            {
                                customImage = this.images.Images[group.ExpandButtonImageIndex];
                            }
                        }
                    }
                }
                else if (this.images != null)
                {
                    if (group.CollapsedButtonImageKey.Length > 0 && this.images.Images.ContainsKey(group.CollapsedButtonImageKey))
                    {
                        customImage = this.images.Images[group.CollapsedButtonImageKey];
                    }
                    else
                    {
                        if (group.CollapsedButtonImageIndex >= 0 && group.CollapsedButtonImageIndex < this.images.Images.Count)
                        {
                            customImage = this.images.Images[group.CollapsedButtonImageIndex];
                        }
                    }
                }
                if (customImage != null)
                {
                    // The image is drawn into GetExpandButtonBounds() from a source region of its size at the
                    // image's top-left corner, so it is clipped rather than scaled.
                    graphics.DrawImage(customImage, group.GetExpandButtonBounds(), 0, 0, group.GetExpandButtonBounds().Width, group.GetExpandButtonBounds().Height, GraphicsUnit.Pixel);
                    return;
                }
                VisualStyle visualStyle = this.GetAreaVisualStyle(ExplorerArea.GroupHeader);
                bool themed = this.IsAreaThemed(ThemedArea.GroupHeader);
                VisualStyle currentStyle = visualStyle;
                // Themed VS2005 uses the system tree view open or closed glyph, chosen from
                // group.Expanded rather than the expanded argument, and then returns. Themed
                // default styles also return after normalColors draws. All other paths fall through to the
                // tinted glyph.
                switch (currentStyle)
                {
                    case VisualStyle.Office2007:
                        this.GetOffice2007Painter().DrawItemBackground(graphics, group.GetExpandButtonBounds(), hot, enabled);
                        break;
                    case VisualStyle.Office2003:
                        if (themed)
                        {
                            this.normalColors.a(graphics, group.GetExpandButtonBounds(), hot, enabled);
                        }
                        else
                        {
                            // The unthemed Office 2003 button draws only its hot state, with the
                            // same fill and frame as the close button.
                            if (hot)
                            {
                                Brush hotBrush = new SolidBrush(this.GetHotButtonBackColor());
                                if (hotBrush != null)
                                {
                                    graphics.FillRectangle(hotBrush, group.GetExpandButtonBounds());
                                }
                                Color frameColor = SystemColors.Highlight;
                                if (this.GetManagerColorScheme() != null)
                                {
                                    frameColor = this.GetManagerColorScheme().HighlightColor;
                                }
                                Pen framePen = new Pen(frameColor);
                                try
                                {
                                    HelperFunctions.DrawBorder(graphics, framePen, group.GetExpandButtonBounds());
                                }
                                finally
                                {
                                    if (framePen != null)
                                    {
                                        framePen.Dispose();
                                    }
                                }
                                hotBrush.Dispose();
                                hotBrush = null;
                            }
                        }
                        break;
                    case VisualStyle.VS2005:
                        if (themed)
                        {
                            System.Windows.Forms.VisualStyles.VisualStyleElement element;
                            if (group.Expanded)
                            {
                                element = System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened;
                            }
                            else
                            {
                                element = System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed;
                            }
                            System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
                            renderer.DrawBackground(graphics, group.GetExpandButtonBounds());
                            return;
                        }
                        break;
                    default:
                        if (themed)
                        {
                            this.normalColors.a(graphics, group.GetExpandButtonBounds(), group.SpecialGroup, expanded, hot, enabled);
                            return;
                        }
                        else
                        {
                            HelperFunctions.DrawButtonFrame(graphics, group.GetExpandButtonBounds(), hot, style, false);
                            break;
                        }
                }
                // The glyph set depends on the control-wide VisualStyle, not on the header style
                // used above. A glyph that fails to load leaves glyph null, and nothing more is
                // drawn.
                Image glyph = null;
                if (expanded)
                {
                    try
                    {
                        if (this.VisualStyle != VisualStyle.VS2005)
                        {
                            glyph = HelperFunctions.MakeTransparent(HeaderButtonImages.b());
                        }
                        else
                        {
                            glyph = HelperFunctions.MakeTransparent(HeaderButtonImages.e());
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        if (this.VisualStyle != VisualStyle.VS2005)
                        {
                            glyph = HelperFunctions.MakeTransparent(HeaderButtonImages.a());
                        }
                        else
                        {
                            glyph = HelperFunctions.MakeTransparent(HeaderButtonImages.d());
                        }
                    }
                    catch
                    {

                    }
                }
                if (glyph != null)
                {
                    // The colour rules match the close button, except that a special group also
                    // gets control text whenever the header style is VS2005, hot or not.
                    Color glyphColor;
                    if (enabled)
                    {
                        if (group.SpecialGroup)
                        {
                            if (hot || visualStyle == VisualStyle.VS2005)
                            {
                                if (this.GetManagerColorScheme() != null)
                                {
                                    glyphColor = this.GetManagerColorScheme().ControlTextColor;
                                }
                                else
                                {
                                    glyphColor = SystemColors.ControlText;
                                }
                            }
                            else
                            {
                                glyphColor = style.ForeColor;
                            }
                        }
                        else
                        {
                            glyphColor = style.ForeColor;
                        }
                    }
                    else if (this.GetManagerColorScheme() != null)
                    {
                        glyphColor = this.GetManagerColorScheme().GrayTextColor;
                    }
                    else
                    {
                        glyphColor = SystemColors.GrayText;
                    }
                    this.DrawTintedGlyph(graphics, glyph, group.GetExpandButtonBounds(), glyphColor);
                }
            }
        }

        /// <summary>
        /// Hidden from the designer and from IntelliSense; reads and writes go straight to the base
        /// control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), Description("The background color for the control.")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid, with an empty string as its default; reads and writes go
        /// straight to the base control.
        /// </summary>
        [Browsable(false), DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// When ForeColor is still the system control text colour and GetManagerColorScheme() exists, GetManagerColorScheme()'s
        /// ControlTextColor is used instead. Any other fore colour is returned exactly as set.
        /// </summary>
        [SpecialName]
        internal Color GetEffectiveForeColor()
        {
            if (this.ForeColor == SystemColors.ControlText && (this.GetManagerColorScheme() != null))
            {
                return this.GetManagerColorScheme().ControlTextColor;
            }
            return base.ForeColor;
        }

        /// <summary>
        /// A back colour left at SystemColors.Window, which ShouldSerializeBackColor treats as the
        /// default, is replaced by GetManagerColorScheme().WindowColor when GetManagerColorScheme() exists.
        /// </summary>
        [SpecialName]
        internal Color GetEffectiveBackColor()
        {
            if ((!this.ShouldSerializeBackColor() && (this.GetManagerColorScheme() != null)))
            {
                return this.GetManagerColorScheme().WindowColor;
            }
            return this.BackColor;
        }
        /// <summary>
        /// Determines which predefined background is used to draw an area when using Windows XP Visual Styles.
        /// </summary>
        [DefaultValue(BackgroundThemeStyle.ControlBackground), Description("Determines which predefined background is used to draw an area when using Windows XP Visual Styles."), Category("Appearance")]
        public BackgroundThemeStyle BackgroundThemeStyle
        {
            get
            {
                return this.backgroundThemeStyle;
            }
            // None is rejected with ArgumentException. Setting the current value does nothing, and
            // a new value repaints the control together with its child controls.
            set
            {
                if (value == BackgroundThemeStyle.None)
                {
                    throw new ArgumentException();
                }
                if (backgroundThemeStyle != value)
                {
                    this.backgroundThemeStyle = value;
                    this.Invalidate(true);
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="P:Janus.Windows.ExplorerBar.ExplorerBar.BackColor"/> property differs from its default value, which is <see cref="F:System.Drawing.SystemColors.Window"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Color.Equals also compares the named-colour state, so an ARGB value equal to Window
            // but created from numbers still counts as changed.
            return !this.BackColor.Equals(SystemColors.Window);
        }

        /// <summary>
        /// After a reset, ShouldSerializeBackColor returns false and the effective back colour
        /// follows GetManagerColorScheme() again.
        /// </summary>
        public override void ResetBackColor()
        {
            this.BackColor = SystemColors.Window;
        }
        /// <summary>
        /// Empty or negative bounds draw nothing. The corner radius is 4 for Office 2003 and 2
        /// otherwise. Default corners mean rounded left corners in Office 2003 and none elsewhere.
        /// </summary>
        private void PaintHeaderBackground(Graphics graphics, Rectangle bounds, ExplorerBarFormatStyle style)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            Brush brush = style.GetCachedBackBrush(bounds);
            VisualStyle visualStyle = this.GetAreaVisualStyle(ExplorerArea.GroupHeader);
            int radius = 2;
            if (visualStyle == VisualStyle.Office2003)
            {
                radius = 4;
            }
            HeaderRoundCorners corners = this.groupHeaderRoundCorners;
            if (corners == HeaderRoundCorners.UseDefault)
            {
                if (visualStyle == VisualStyle.Office2003)
                {
                    corners = HeaderRoundCorners.Left;
                }
                else
                {
                    corners = HeaderRoundCorners.None;
                }
            }
            GraphicsPath path = HelperFunctions.CreateRoundedPath(bounds, corners, radius);
            // A null brush leaves the path unfilled, and the Office 2003 outline below is skipped
            // as well.
            if (brush != null)
                graphics.FillPath(brush, path);
            // Office 2003 also draws an antialiased outline in the fill brush and redraws each
            // rounded corner as a 4-pixel diagonal. The previous smoothing mode is restored
            // afterwards. For example, with radius 4 the left corner line runs from (Left+1,
            // Top+4) to (Left+4, Top+1).
            if ((visualStyle == VisualStyle.Office2003) && (brush != null))
            {
                SmoothingMode smoothing = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Pen pen = new Pen(brush);
                graphics.DrawPath(pen, path);
                if (visualStyle == VisualStyle.Office2003)
                {
                    pen.Width = 4;
                }
                if (corners == HeaderRoundCorners.Left || corners == HeaderRoundCorners.Both)
                {
                    graphics.DrawLine(pen, bounds.Left + 1, bounds.Top + radius, bounds.Left + radius, bounds.Top + 1);
                }
                if (corners == HeaderRoundCorners.Right || corners == HeaderRoundCorners.Both)
                {
                    graphics.DrawLine(pen, bounds.Right - radius - 1, bounds.Top + 1, bounds.Right - 2, bounds.Top + radius);
                }              
                pen.Dispose();
                pen = null;
                graphics.SmoothingMode = smoothing;
            }
            // The path is disposed on every path through the method, including when the brush is
            // null.
            path.Dispose();
            path = null;
        }
        /// <summary>
        /// Swaps Near and Far only when RightToLeft is Yes; every other value passes through
        /// unchanged.
        /// </summary>
        private Alignment AdjustAlignmentForRightToLeft(Alignment alignment)
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                if (alignment == Alignment.Far)
                {
                    alignment = Alignment.Near;
                }
                else if (alignment == Alignment.Near)
                {
                    alignment = Alignment.Far;
                }
            }
            return alignment;
        }
    }
}
