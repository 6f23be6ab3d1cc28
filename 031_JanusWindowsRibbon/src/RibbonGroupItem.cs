/*
 * Sizes, lays out, paints and keyboard-navigates one ribbon group. The group shows its visible
 * commands as columns of ItemSubGroup blocks, or collapses ("vertical") into a single button with
 * its title, image and arrow that opens a GroupPopupWindow holding the same commands.
 * CalculateFullItemWidth must run first: it rebuilds CommandLayoutItems and groupLayout from
 * Group.Commands and resets vertical to false. Measure and SetVertical then size the group and may
 * collapse it, and ComputeLayout places the caption, dialog button, picture and items before Paint
 * draws them in the Office2010 or the older style. Hot-track fades step hotTrackOpacity on a
 * Timer, and the ILayoutNavigator members move the keyboard selection using the groupIndex and
 * rowIndex that layout stores on each item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Janus.Windows.Ribbon
{
    internal partial class RibbonGroupItem : ContainerItem, ILayoutNavigator, IDropDownCommand, Janus.Windows.Ribbon.Design.ISupportsDesignerMouse
    {
        
        #region Private members

        /// <summary>
        /// Sub groups in left-to-right order, rebuilt by CalculateFullItemWidth; each layout item's
        /// groupIndex is a position in this list, and navigation, design-time drop hit testing and
        /// AdjustSubItemHeight all walk it.
        /// </summary>
        private IList<ItemSubGroup> groupLayout;
        /// <summary>
        /// Gallery sub groups only; stays null until AddGalleryGroup adds the first one, and
        /// CalculateFullItemWidth sets it back to null on each rebuild.
        /// </summary>
        internal IList<ItemSubGroup> galleryGroupLayout;
        /// <summary>
        /// True while the group is collapsed to a single button. CalculateFullItemWidth clears it;
        /// Measure and SetVertical set it. Layout, painting, mouse handling and key tips all branch
        /// on it.
        /// </summary>
        public bool vertical;
        /// <summary>
        /// Set by CalculateFullItemWidth to the caption text width plus 2; fullWidth gets the same
        /// value, and Measure collapses the group when fullWidth exceeds the width of its item
        /// columns.
        /// </summary>
        internal int fullHeight;
        internal int fullWidth;
        /// <summary>
        /// CalculateFullItemWidth sets height to SmallItemHeight + 2 and width to the Width it
        /// computed, before the title-width minimum is applied.
        /// </summary>
        internal int height;
        internal int width;
        /// <summary>
        /// Baseline rectangle of the collapsed title, computed in the vertical branch of
        /// ComputeLayout and used to place the arrow drawn after the text.
        /// </summary>
        private Rectangle titleTextBounds;
        /// <summary>
        /// True when the group text has no line break after its first character; IndexOf returning
        /// -1 (no break) or 0 (break at the very start) both count as single row.
        /// </summary>
        private bool isSingleRow;
        /// <summary>
        /// In collapsed mode, the width of a three-character sample measured in Measure (at least
        /// 12); passed as the arrow width and to CalculateBaseLineRectangle.
        /// </summary>
        private int titleWidth;
        /// <summary>
        /// Caption band along the bottom of the expanded group; Rectangle.Empty while collapsed,
        /// which makes the caption painters return early.
        /// </summary>
        private Rectangle titleRectangle;
        /// <summary>
        /// Launcher button in the caption; ComputeLayout recreates it on every pass when
        /// DialogButtonVisible is set and the group is expanded, otherwise it is null.
        /// </summary>
        internal GroupDialogButtonItem dialogBox;
        /// <summary>
        /// Non-null only while a fade is running; RunHotTrackTimer creates it and StopHotTrackTimer
        /// disposes it and sets it back to null.
        /// </summary>
        private Timer hotTrackTimer;
        /// <summary>
        /// Alpha used by the hot-track painters. 255 is the resting value; a value below 255 means
        /// a fade is in progress, which the painters treat like the hot state.
        /// </summary>
        private int hotTrackOpacity;

        /// <summary>
        /// Large-image slot of the group, used when the group is collapsed or holds a large button;
        /// otherwise Rectangle.Empty.
        /// </summary>
        private Rectangle pictureRectangle;
        /// <summary>
        /// Small-image box centred inside pictureRectangle. When it is not empty, Paint draws the
        /// group image there.
        /// </summary>
        private Rectangle subImageRectangle;
        /// <summary>
        /// Backing field of PopupOpened; true from ShowPopup until the popup window is disposed.
        /// </summary>
        private bool popupOpened;
        /// <summary>
        /// Backing field of ContentCenter, which is also exposed as DesignerMouseIn.
        /// </summary>
        private bool customContentCenter;
        /// <summary>
        /// When false, the Office2010 expanded painter skips DrawGroupShadow.
        /// </summary>
        private bool hotTrack = true;

        #endregion

        #region Constructors

        /// <summary>
        /// The group may be null. In that case isSingleRow keeps its default of false, but most
        /// other members dereference Group without a check.
        /// </summary>
        internal RibbonGroupItem(RibbonGroup group, Ribbon ribbon, ICommandHost owner)
            : base(group, owner, null)
        {
            if (group != null)
            {
                // For example, "Font\r\nStyle" has the break at index 4, so the title is treated
                // as two rows.
                isSingleRow = group.Text.IndexOf(Environment.NewLine) <= 0;
            }

            Ribbon = ribbon;
            // Starts at the resting alpha, so the first paint shows no fade.
            hotTrackOpacity = 255;
        }
        #endregion

        /// <summary>
        /// Resolves through an "as" cast, so it is null when the underlying command is not a
        /// RibbonGroup.
        /// </summary>
        public RibbonGroup Group
        {
            get
            {
                return this.Command as RibbonGroup;
            }
        }

        #region Accessibility

        /// <summary>
        /// Uses the group's own role when one is set; otherwise it reports a toolbar.
        /// </summary>
        public override AccessibleRole AccessibleRole
        {
            get
            {
                if (this.Group != null && this.Group.AccessibleRole != AccessibleRole.Default)
                    return this.Group.AccessibleRole;
                return AccessibleRole.ToolBar;
            }
        }

        /// <summary>
        /// Tries, in order: an explicit AccessibleName, the group text with line breaks removed (so
        /// "Font\r\nStyle" gives "FontStyle", with no space), then the base name when both are
        /// empty.
        /// </summary>
        public override string AccessibleName
        {
            get
            {
                if (Group != null && Group.AccessibleName != null && Group.AccessibleName.Length > 0)
                    return Group.AccessibleName;
                if (Group != null && Group.Text != null)
                {
                    string s = Group.Text.Replace(Environment.NewLine, "");
                    if (s.Length > 0)
                        return s;
                }
                return base.AccessibleName;
            }
        }

        /// <summary>
        /// Falls back from an explicit description to the super tip text, and from there to the
        /// base description.
        /// </summary>
        public override string AccessibleDescription
        {
            get
            {
                if (this.Group != null)
                {
                    if (Group.AccessibleDescription != null && Group.AccessibleDescription.Length > 0)
                        return Group.AccessibleDescription;
                    if (this.Group.SuperTipSettings != null)
                    {
                        string s = this.Group.SuperTipSettings.Text;
                        if (s != null && s.Length > 0)
                            return s;
                    }
                }
                return base.AccessibleDescription;
            }
        }

        /// <summary>
        /// Only a collapsed group exposes a default action, the localized expand text; an expanded
        /// group uses the base value.
        /// </summary>
        public override string DefaultAcction
        {
            get
            {
                if (this.vertical)
                    return RibbonLocalizedStrings.GroupExpandVertical;
                return base.DefaultAcction;
            }
        }

        /// <summary>
        /// Opens the popup when the group is collapsed; on an expanded group it does nothing.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (vertical)
                ShowPopup();
        }

        #endregion
        #region Public properties
        /// <summary>
        /// A collapsed multi-row title gets one extra trailing line break, so "A\r\nB" is returned
        /// as "A\r\nB\r\n". Every other case returns Group.Text unchanged.
        /// </summary>
        public string Text
        {
            get
            {
                if (!this.vertical || this.isSingleRow)
                    return this.Group.Text;
                return this.Group.Text + Environment.NewLine;
            }
        }

        /// <summary>
        /// Its value is also the designer's mouse-in flag, through
        /// ISupportsDesignerMouse.DesignerMouseIn.
        /// </summary>
        public bool ContentCenter
        {
            get
            {
                return customContentCenter;
            }
            set
            {
                // When the ribbon draws the form's title bar and is already hosted on a form, any
                // assignment is forced to false.
                if (Ribbon != null && Ribbon.HandlesTitleBar
                    && Ribbon.FindForm() != null)
                    value = false;

                // The ribbon is repainted only on a real change, so repeated assignments of the
                // same value cost nothing.
                if (customContentCenter != value)
                {
                    customContentCenter = value;
                    Ribbon.Invalidate();
                }
            }
        }

        /// <summary>
        /// The setter acts only on a change of state. Leaving the hot state also clears the dialog
        /// button's hot state, and an expanded group starts the opacity fade; a collapsed group
        /// switches state without any fade.
        /// </summary>
        public override bool Hot
        {
            get
            {
                return base.Hot;
            }
            set
            {
                if (base.Hot != value)
                {
                    base.Hot = value;

                    if (!value && dialogBox != null)
                    {
                        dialogBox.Hot = false;
                    }

                    if (!vertical)
                        RunHotTrackTimer();
                }
            }
        }

        /// <summary>
        /// Any change clears Hot, which can start a fade-out on an expanded group, and then
        /// repaints the group.
        /// </summary>
        public bool PopupOpened
        {
            get { return popupOpened; }
            set
            {
                if (popupOpened != value)
                {
                    popupOpened = value;
                    Hot = false;
                    Invalidate();
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the gallery list on first use, so galleryGroupLayout stays null for groups that
        /// have no gallery.
        /// </summary>
        private void AddGalleryGroup(ItemSubGroup subGroup)
        {
            if (galleryGroupLayout == null)
                galleryGroupLayout = new List<ItemSubGroup>();
            galleryGroupLayout.Add(subGroup);
        }

        #region Layout methods


        /// <summary>
        /// In collapsed mode, only Width is computed, from the title. When expanded, it repeats the
        /// column packing of CalculateFullItemWidth; if the title (fullWidth) is wider than the
        /// columns, it sets vertical and calls itself once more. That second call takes the
        /// vertical branch, which never recurses, so the recursion ends there.
        /// </summary>
        public void Measure(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (vertical)
            {
                // Measures a fixed three-character sample rather than the title itself; the
                // result, with a floor of 12, is the arrow width used later in painting.
                titleWidth = (int)textRenderer.MeasureText(g, "AAA", Group.ForegroundStyle, font, 0, 0).Width;
                if (titleWidth < 12)
                    titleWidth = 12;

                int maxWidth = 0;
                // For a multi-row title, countChars gives a width for the text at titleWidth. If
                // the measured character ranges end within 4 pixels of that width, one more
                // titleWidth is added; for example, 40 with a right edge of 38 (more than 36)
                // becomes 40 + titleWidth.
                if (!isSingleRow)
                {
                    maxWidth = RibbonUtilities.countChars(g, textRenderer, Group.Text, Group.ForegroundStyle, font, 0, titleWidth);
                    RectangleF layoutRectangle = RibbonUtilities.MeasureStringCharRanges(g, Group.Text,
                        new Rectangle(0, 0, maxWidth, font.Height * 2), Owner.Font
                    );

                    if (layoutRectangle.Right > maxWidth - 4)
                        maxWidth += titleWidth;
                }
                else
                {
                    maxWidth = (int)textRenderer.MeasureText(g, Group.Text, Group.ForegroundStyle, font, 0, 0).Width;
                }

                // The width is at least the large image width plus 10; for example, a 32 pixel
                // large image gives a minimum of 42.
                if (maxWidth > Owner.LargeImageSize.Width + 10)
                    Width = maxWidth;
                else
                    Width = Owner.LargeImageSize.Width + 10;

                // Office2010 adds 2 pixels to the collapsed width.
                if (Owner.VisualStyle == VisualStyle.Office2010)
                    Width += 2;


                // Leaves the shared renderer in horizontal mode; the painters set VerticalText
                // again before drawing a collapsed title.
                textRenderer.VerticalText = false;
            }
            
            else
            {
                // Despite its name, this is the gap between items (ItemsSpace), added both between
                // rows and between columns.
                int itemWidth = Group.ItemsSpace;

                int subWidth = 0;
                // Column height is SmallItemHeight * MaxItemRows, for example 22 * 3 = 66.
                int subHeight = Owner.SmallItemHeight * Owner.MaxItemRows;

                int subY = 0;
                int maxX = 0;

                int i;
                // Packs items top-down into columns. With a column height of 66, a gap of 2 and
                // adjusted heights of 22, subY goes 0, 24, 48, and the third item (48 + 22 = 70)
                // starts a new column.
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    item.CalculateFullItemWidth(g, textRenderer, font);
                    i = GetAdjustedHeight(item, subHeight);

                    // On overflow, maxX moves past the finished column plus one gap, and the new
                    // column starts at the item's height without a trailing gap.
                    if ((subY + i) > subHeight)
                    {
                        maxX += subWidth + itemWidth;
                        subY = i;
                        subWidth = item.Width;
                    }
                    else
                    {
                        if (item.Width > subWidth)
                        {
                            subWidth = item.Width;
                            subY += i + itemWidth;
                        }
                        else
                            subY += i + itemWidth;
                    }

                    // Every item's ComputeFrom is set to the bottom of this group's current area.
                    item.ComputeFrom = areaBounds.Bottom;
                }

                if (dialogBox != null)
                    dialogBox.ComputeFrom = areaBounds.Bottom;

                // The last column has no overflow to add it, so its width is added here.
                if (subWidth > 0)
                    maxX += subWidth;

                // fullWidth comes from the last CalculateFullItemWidth. It is compared with the
                // item columns alone, without padding.
                if (fullWidth > maxX)
                {
                    vertical = true;
                    Measure(g, textRenderer, font); // reexecutare
                    return;
                }

                // Falls back to a 4 pixel padding on each side when there is no ribbon.
                Padding margin = Ribbon != null ? Ribbon.GroupPadding : new Padding(4);

                if (!vertical)
                {
                    Width = maxX + margin.Left + margin.Right;
                }
                else
                    Width = maxX + 4;
            }

        }


        /// <summary>
        /// Indicates if hot track is enabled
        /// </summary>
        public bool HotTrack
        {
            get { return hotTrack; }
            set { hotTrack = value; }
        }


        /// <summary>
        /// Moves keyboard focus into the sub group at groupIndex. Going forward, it counts
        /// groupItemRow from the top; going backward, it counts from the bottom. It returns false
        /// when groupIndex is outside groupLayout, which is also where the separator-skipping
        /// recursion stops.
        /// </summary>
        public bool MoveIntoDirection(int groupIndex, int groupItemRow, bool forward)
        {
            if (groupIndex < groupLayout.Count && groupIndex >= 0)
            {
                ItemSubGroup tabGroup = groupLayout[groupIndex];
                // Clamps the row. With MaxItemRows 3 the limit starts at 2. For 7 items, 7 - 2 = 5
                // > 2 and 7 % 3 = 1, so the limit becomes 1; for 6 items the remainder is 0, so
                // the limit stays 2.
                int maxRows = Owner.MaxItemRows - 1;
                if ((tabGroup.items.Count - 2) > (maxRows) && (tabGroup.items.Count % 3) != 0)
                {
                    maxRows = tabGroup.items.Count % 3;
                }

                if (groupItemRow > maxRows)
                    groupItemRow = maxRows;

                if (groupItemRow > tabGroup.items.Count - 1)
                    groupItemRow = tabGroup.items.Count - 1;

                // A large-button sub group has one item per column, so the row is always 0.
                if (tabGroup.commandsType == CommandType.LargeButton)
                    groupItemRow = 0;

                LayoutItem item;
                if (forward)
                    item = tabGroup.items[groupItemRow];
                else
                {
                    // Going backward with a partly filled last column, the row moves up one. For
                    // example, with 5 items, MaxItemRows 3 and row 1: the overlap is 2, the row
                    // becomes 0, and item index 5 - 0 - 1 = 4 is chosen.
                    int overlap = tabGroup.items.Count % 3;
                    if (groupItemRow > 0 && overlap > 0 && Owner.MaxItemRows > overlap)
                        groupItemRow--;
                    item = tabGroup.items[tabGroup.items.Count - groupItemRow - 1];
                }

                // A separator cannot take focus, so the search moves one more sub group in the
                // same direction and keeps the row.
                if (item.Command is SeparatorCommand)
                {
                    if (forward)
                        return MoveIntoDirection(groupIndex + 1, groupItemRow, forward);
                    else
                        return MoveIntoDirection(groupIndex - 1, groupItemRow, forward);
                }

                // An item owned by another navigator (for example, a part of a button group) hands
                // the move to that owner, starting from no current selection.
                if (item.Owner is ILayoutNavigator && item.Owner != this)
                {
                    if (forward)
                        return ((ILayoutNavigator)item.Owner).MoveRight(null);
                    else
                        return ((ILayoutNavigator)item.Owner).MoveLeft(null);
                }

                // A nested navigator selects its first child when moving forward and its last
                // child when moving backward.
                if (item is ILayoutNavigator)
                {
                    if (forward)
                        return ((ILayoutNavigator)item).SelectFirstItem();
                    else
                        return ((ILayoutNavigator)item).SelectLastItem();
                }

                Owner.ActiveInputItem = item;

                return true;
            }

            return false;
        }
        #endregion
        #region Painting methods

       
        /// <summary>
        /// A one-character key tip is measured as "." so its left edge is centred as if it were
        /// narrow. The tip is centred under the group's bottom edge; for example, X 100, width 60
        /// and a text width of 6 give x = 127.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, String keyTip)
        {
            if (keyTip.Length == 1)
                keyTip = ".";
            int textWidth = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
            int x = areaBounds.X + (areaBounds.Width - textWidth) / 2;
            int y = areaBounds.Bottom - 1;
            return new Point(x, y);
        }

        /// <summary>
        /// Rebuilds the layout items and sub groups from the visible commands and computes the
        /// expanded Width. It must run before Measure, ComputeLayout, painting and navigation,
        /// which all read CommandLayoutItems and groupLayout. Because it always resets vertical to
        /// false, a previous collapse is undone until Measure or SetVertical collapses the group
        /// again.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            CommandLayoutItems = new List<LayoutItem>();
            vertical = false;

            // itemWidth is the gap between items, and width is the column height (SmallItemHeight
            // * MaxItemRows), not a width.
            int itemWidth = Group.ItemsSpace;
            int subWidth = 0;
            int width = Owner.SmallItemHeight * Owner.MaxItemRows;

            int totalHeight = 0;
            int totalWidth = 0;
            int row = 0;

            this.groupLayout = new List<ItemSubGroup>();
            this.galleryGroupLayout = null;

            ItemSubGroup lastGroup = null;
            bool ignoreSizingState = false;
            bool subItemAdded = false;
            bool startNewGroup = true;

            // Invisible commands get no layout item, so they take part in neither layout,
            // navigation, key tips nor hit testing.
            foreach (CommandBase command in Group.Commands)
            {
                if (!command.Visible)
                    continue;

                LayoutItem item = CreateLayoutItem(command);
                item.CalculateFullItemWidth(g, textRenderer, font);

                int heightMargin = GetAdjustedHeight(item, width);
                // The item does not fit under the column so far, so a new column starts. The
                // finished column's width goes to the current sub group, and the running height
                // restarts at this item plus a gap.
                if (totalHeight + heightMargin > width)
                {
                    row = 0;

                    totalWidth += subWidth + itemWidth;
                    totalHeight = heightMargin + itemWidth;

                    if (lastGroup != null)
                    {
                        lastGroup.Width = subWidth;
                        // After a column that held button groups or container controls, or when
                        // this item is a container control or a button group that is not one small
                        // row high, the next item is forced into a new sub group.
                        if ((subItemAdded
                            || item.CommandType == CommandType.ContainerControl
                            || (item.CommandType == CommandType.ButtonGroup
                            && heightMargin != Ribbon.SmallItemHeight))
                            )
                        {
                            ignoreSizingState = true;
                            startNewGroup = false;
                        }
                        else
                        {
                            startNewGroup = true;
                        }
                    }

                    subWidth = item.Width;
                }
                else
                {
                    if (item.Width > subWidth)
                    {
                        subWidth = item.Width;
                        totalHeight += heightMargin + itemWidth;
                    }
                    else
                        totalHeight += heightMargin + itemWidth;
                }

                // Button groups and container controls are grouped as small buttons, so they share
                // a sub group with neighbouring small buttons.
                CommandType commandType = item.CommandType;
                if (commandType == CommandType.ButtonGroup ||
                    commandType == CommandType.ContainerControl)
                {
                    subItemAdded = true;
                    commandType = CommandType.SmallButton;
                }

                // A new sub group starts for the first item, on any change of command type, or
                // when a column break forced one.
                if (lastGroup == null || commandType != lastGroup.commandsType ||
                    ignoreSizingState)
                {
                    // schimbam groupul
                    ignoreSizingState = false;

                    // A sub group whose width was never set gets the current column width before
                    // it is closed.
                    if (startNewGroup && lastGroup != null && lastGroup.Width <= 0)
                        lastGroup.Width = subWidth;

                    row = 0;

                    lastGroup = new ItemSubGroup(Ribbon, commandType);
                    lastGroup.Width = subWidth;
                    groupLayout.Add(lastGroup);

                    if (commandType == CommandType.Gallery)
                        AddGalleryGroup(lastGroup);
                }

                // rowIndex cycles from 0 to MaxItemRows - 1 and restarts at each column break and
                // each new sub group; together with groupIndex, it is what the navigation methods
                // use.
                item.rowIndex = row;
                item.groupIndex = groupLayout.Count - 1;

                lastGroup.items.Add(item);
                CommandLayoutItems.Add(item);

                row++;
                if (row >= Owner.MaxItemRows)
                    row = 0;
            }

            // Closes the last sub group with the width of the column that was still open.
            if (lastGroup != null)
                lastGroup.Width = subWidth;

            // A second pass is needed because AdjustedGroupForVersion compares a button group with
            // the sub group after it, which exists only once every sub group has been built.
            for (int groupIndex = 0; groupIndex < groupLayout.Count; groupIndex++)
            {
                ItemSubGroup itemGroup = groupLayout[groupIndex];
                foreach (LayoutItem item in itemGroup.items)
                {
                    if (item.CommandType == CommandType.ButtonGroup)
                    {
                        totalWidth = AdjustedGroupForVersion(item as ButtonGroupItem, groupIndex, totalWidth, width);
                    }

                }
            }


            // Adds the last open column, which no overflow has counted yet.
            if (subWidth > 0)
                totalWidth += subWidth;

            Padding margin = Ribbon != null ? Ribbon.GroupPadding : new Padding(4);
            // vertical was cleared at the top of this method, so the expanded width is the columns
            // plus left and right padding.
            if (!vertical)
            {
                Width = totalWidth + margin.Left + margin.Right;
            }
            else
                Width = totalWidth + 4;

            this.width = Width;

            // calculeaza latimea titlului
            int titleWidth = (int)textRenderer.MeasureText(g, Text, Group.ForegroundStyle, font, 0, 0).Width + 1;
            // vertical is false in this method, so the extra 2 pixels are not added here.
            if (vertical)
                titleWidth += 2;

            int galleryGroupWidth = 0;
            // galleryGroupWidth is 0, so a title measured at 60 gives fullHeight = fullWidth = 62,
            // and height becomes SmallItemHeight + 2.
            fullHeight = titleWidth + galleryGroupWidth + 2;
            fullWidth = fullHeight;
            height = Ribbon.SmallItemHeight + galleryGroupWidth + 2;

            // The group is never narrower than its title; for example, columns of 50 plus padding
            // of 8 give 58, which is raised to 62.
            if (fullHeight > Width)
                Width = fullHeight;
        }



        /// <summary>
        /// Applies only to button groups in Office2010, and returns the running total. In the last
        /// sub group, the button group loses its border and 6 pixels, and so does the total.
        /// Elsewhere, it loses the border and 6 pixels (but the total does not) when the items
        /// above it in its sub group are at least as tall as the whole next sub group; for example,
        /// 44 against 44.
        /// </summary>
        private int AdjustedGroupForVersion(ButtonGroupItem item, int groupIndex, int totalHeight, int width)
        {
            ItemSubGroup itemGroup = groupLayout[groupIndex];

            if (item != null && Owner.VisualStyle == VisualStyle.Office2010)
            {
                if (groupIndex == groupLayout.Count - 1)
                {
                    item.DrawBorder = false;
                    item.Width -= 6;
                    totalHeight -= 6;
                }
                else
                {
                    ItemSubGroup nextGroup = groupLayout[groupIndex + 1];
                    int nextGroupTotalHeight = 0;
                    foreach (LayoutItem subItem in nextGroup.items)
                    {
                        nextGroupTotalHeight += GetAdjustedHeight(subItem, width);
                    }

                    int groupTotalHeight = 0;
                    foreach (LayoutItem subItem in itemGroup.items)
                    {
                        if (subItem == item)
                            break;

                        groupTotalHeight += GetAdjustedHeight(subItem, width);
                    }

                    if (groupTotalHeight >= nextGroupTotalHeight)
                    {
                        item.DrawBorder = false;
                        item.Width -= 6;
                    }
                }
            }

            return totalHeight;
        }

        // True when one of the group's items is a large button.
        private bool HasLargeItem
        {
            get
            {
                foreach (LayoutItem item in CommandLayoutItems)
                    if (item.CommandType == CommandType.LargeButton)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Places the picture, caption, dialog button and text area for either mode, then sets
        /// areaBounds. LayoutGroup reads areaBounds, so the expanded items are placed last, and
        /// ComputePictureRectangle then centres the picture when the group is collapsed.
        /// </summary>
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (HasLargeItem || vertical)
            {
                // The picture sits 5 pixels below the top in Office2007 and 1 pixel below in the
                // other styles.
                int top2 = Owner.VisualStyle == VisualStyle.Office2007 ? 5 : 1;

                pictureRectangle = new Rectangle(left, top + top2, Owner.LargeImageSize.Width, Owner.LargeImageSize.Height);
                Size size = Owner.SmallImageSize;
                // The small image is centred above a band of 20% of the picture height plus 1. For
                // a 32x32 slot and a 16x16 image, h = 7, the X offset is 8 and the Y offset is (32
                // - 16 - 7) / 2 = 4.
                int h = (int)(pictureRectangle.Height * 0.2) + 1;

                Rectangle imageRectangle = new Rectangle(
                    pictureRectangle.X + (pictureRectangle.Width - size.Width) / 2,
                    pictureRectangle.Y + (pictureRectangle.Height - size.Height - h) / 2,
                    size.Width,
                    size.Height
                );

                subImageRectangle = imageRectangle;
            }
            else
            {
                pictureRectangle = Rectangle.Empty;
                subImageRectangle = Rectangle.Empty;
            }



            int textWidth = 0;
            int titleTop;
            if (!vertical)
            {
                textWidth = width;
                // The caption band fills the bottom _barBaseHeight of the item height, inset one
                // pixel on each side.
                titleRectangle = new Rectangle(left + 1, top + itemHeight - Ribbon._barBaseHeight - 1, width - 2, Ribbon._barBaseHeight);

                if (Group.DialogButtonVisible)
                {
                    // The dialog button is created again on each layout pass, as a 15x14 box 17
                    // pixels from the right edge and vertically centred in the caption; the
                    // caption text loses 18 pixels so it does not run under the button.
                    dialogBox = new GroupDialogButtonItem(Owner, this);
                    dialogBox.areaBounds = new Rectangle(left + width - 17, titleRectangle.Top + (titleRectangle.Height - 16) / 2, 15, 14);
                    textWidth -= 18;

                    if (Owner.VisualStyle == VisualStyle.Office2010)
                        dialogBox.areaBounds.Offset(-1, 3);
                }
                else
                    dialogBox = null;

                // The caption text area is one pixel taller than titleRectangle and starts at the
                // group's left edge.
                textAreaBounds = new Rectangle(left, top + itemHeight - Ribbon._barBaseHeight - 1,
                    textWidth, Ribbon._barBaseHeight + 1);
            }
            else
            {
                textWidth = (int)textRenderer.MeasureText(g, Text, Group.ForegroundStyle, Owner.Font, 0, 0).Width;

                dialogBox = null;
                textWidth = width;

                // The collapsed title sits below the large image, 12 pixels lower in Office2007
                // and 4 pixels lower otherwise, in an area two font lines tall.
                titleTop = top + Owner.LargeImageSize.Height;
                if (Owner.VisualStyle == VisualStyle.Office2007)
                    titleTop += 12;
                else
                    titleTop += 4;

                textAreaBounds = new Rectangle(left, titleTop, textWidth, Owner.Font.Height * 2);

                // Takes the style font for the baseline calculation, then ResetFont is called on
                // the style once the bounds are known. Office2010 raises the result by 3 pixels.
                Font font = Group.ForegroundStyle.GetFont(Owner.Font);
                titleTextBounds = RibbonUtilities.CalculateBaseLineRectangle(g, textRenderer, Group.Text, textAreaBounds, font, titleWidth, isSingleRow);
                if (Owner.VisualStyle == VisualStyle.Office2010)
                    titleTextBounds.Y -= 3;

                Group.ForegroundStyle.ResetFont();
                // A collapsed group shows its commands only in the popup, so hosted controls are
                // taken off the parent control.
                RemoveContainersControlFromParent();

                titleRectangle = Rectangle.Empty;
            }

            // Set after the branches because LayoutGroup and ComputePictureRectangle both read
            // areaBounds.
            areaBounds = new Rectangle(left, top, width, itemHeight);

            if (!vertical)
            {
                LayoutGroup(g, textRenderer, width);
                if (Group.CenterItems)
                    AdjustSubItemHeight();
            }

            ComputePictureRectangle();
        }

        /// <summary>
        /// Places every item from the top-left corner inside the group padding, one column at a
        /// time. A column ends when the next item's bottom would pass the group top plus the column
        /// height plus 2. For example, with top 0, padding 3, a column of 66, a gap of 2 and items
        /// 22 high, y goes 3, 27, 51, and 51 + 22 = 73 &gt; 68 starts a new column.
        /// </summary>
        private void LayoutGroup(Graphics g, RibbonTextRenderer textRenderer, int width)
        {

            int x = areaBounds.Left + Ribbon.GroupPadding.Left;
            int y = areaBounds.Top + Ribbon.GroupPadding.Top;
            int itemWidth = Group.ItemsSpace;

            int maxWidth = 0;
            int subHeight = Owner.SmallItemHeight * Owner.MaxItemRows;

            foreach (LayoutItem item in CommandLayoutItems)
            {
                int realHeight = GetAdjustedHeight(item, Owner.SmallItemHeight * Owner.MaxItemRows);

                if ((y + realHeight) > areaBounds.Top + subHeight + 2)
                {
                    y = areaBounds.Top + Ribbon.GroupPadding.Top;
                    // The next column starts after the widest area placed in this column plus one
                    // gap.
                    x += maxWidth + itemWidth;
                    maxWidth = 0;
                }

                item.ComputeFrom = areaBounds.Bottom;
                item.ComputeLayout(g, textRenderer, x, y, item.Width, realHeight);

                // An item shorter than a small row still advances y by a full small row.
                if (realHeight < Owner.SmallItemHeight)
                    realHeight = Owner.SmallItemHeight;

                y += realHeight + itemWidth;

                if (item.areaBounds.Width > maxWidth)
                    maxWidth = item.areaBounds.Width;

            }

            if (dialogBox != null)
                dialogBox.ComputeFrom = areaBounds.Bottom;
        }


        /// <summary>
        /// Adjusts the height of the items in each sub group.
        /// This method is called only if CenterItems is True
        /// </summary>
        private void AdjustSubItemHeight()
        {
            // Gives each sub group the column height and the item gap to spread its items over.
            int subHeight = Owner.SmallItemHeight * Owner.MaxItemRows;
            foreach (ItemSubGroup group in groupLayout)
            {
                // ItemSubGroup.ComputeLayout spreads the items of a sub group's last column over the height.
                group.ComputeLayout(subHeight, Group.ItemsSpace);
            }
        }

        /// <summary>
        /// One call performs at most one shrink step: scanning from the last sub group back to the
        /// first, the first one that can resize does so, and the group is measured again.
        /// Independently, makeVertical collapses the group and measures it again; both steps can
        /// happen in the same call.
        /// </summary>
        public void SetVertical(Graphics g, RibbonTextRenderer textRenderer, bool makeVertical, Font font)
        {
            if (Group != null)
            {
                if (Group.AllowAutoSizeItems)
                {
                    for (int i = groupLayout.Count - 1; i >= 0; i--)
                    {
                        ItemSubGroup group = groupLayout[i];
                        if (group.ResizeToNextSize(true))
                        {
                            group.PerformNextResize();
                            Measure(g, textRenderer, font);
                            break;
                        }
                    }
                }

                if (makeVertical)
                {
                    vertical = true;
                    Measure(g, textRenderer, font);
                }
            }
        }




       
        /// <summary>
        /// Only while the group is collapsed: both image rectangles are centred horizontally in the
        /// group. For example, X 200 and width 50 place a 32 pixel picture at 209 and a 16 pixel
        /// image at 217.
        /// </summary>
        private void ComputePictureRectangle()
        {
            if (vertical)
            {
                int optimalWidth = areaBounds.Width;
                int pos = 0;

                if (!this.pictureRectangle.IsEmpty)
                {
                    pos = (optimalWidth - this.subImageRectangle.Width) / 2;
                    pos += areaBounds.X;
                    this.subImageRectangle.X = pos;

                    pos = (optimalWidth - this.pictureRectangle.Width) / 2;
                    pos += areaBounds.X;
                    this.pictureRectangle.X = pos;
                }
            }
        }

        #endregion


        #region Popup Methods

        /// <summary>
        /// Passes this item to the ribbon's tab content ClosePopup; it does nothing when there is
        /// no ribbon.
        /// </summary>
        public void ClosePopups()
        {
            if (Ribbon != null)
            {
                RibbonTabContent popupCoordinator = Ribbon.tabContent;
                popupCoordinator.ClosePopup(this);
            }
        }

        /// <summary>
        /// Closes other popups first, then marks this one as open (which also clears Hot). The
        /// Disposed handler resets PopupOpened when the window goes away. The popup opens at the
        /// group's top-left corner in screen coordinates, 2 pixels lower in Office2010.
        /// </summary>
        public void ShowPopup()
        {
            ClosePopups();

            this.PopupOpened = true;

            GroupPopupWindow tabPopup = new GroupPopupWindow(Ribbon, Group.Commands, this, Group);
            tabPopup.Disposed += new EventHandler(OnPopupDisposed);
            Rectangle r = areaBounds;

            if (Owner.VisualStyle == VisualStyle.Office2010)
                r.Y += 2;

            tabPopup.ShowMenuInternal(Owner.PointToScreen(new Point(r.X, r.Top)));
        }

        /// <summary>
        /// Resetting PopupOpened also repaints the group as closed.
        /// </summary>
        private void OnPopupDisposed(object sender, EventArgs e)
        {
            this.PopupOpened = false;

        }

        #endregion

        #region Paint methods

        /// <summary>
        /// Used by the Office2010 expanded painter: it draws only the caption text, bottom-aligned,
        /// and the dialog button. It returns early while titleRectangle is empty.
        /// </summary>
        private void DrawOffice2003NonVerticalHotTrackedRectangle(Graphics graphics, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor)
        {
            Rectangle rectangle = titleRectangle;
            rectangle.Y -= 1;

            if (rectangle.Width <= 0 || rectangle.Height <= 0)
                return;

            if (titleRectangle.Width <= 0 || titleRectangle.Height <= 0)
                return;

            textRenderer.Alignment = StringAlignment.Center;
            textRenderer.LineAlignment = StringAlignment.Far;
            textRenderer.Trimming = StringTrimming.EllipsisCharacter;

            textRenderer.DrawText(graphics, this.Text, textAreaBounds, Group.ForegroundStyle, font,
                foreColor, colorScheme.RibbonGroupTextSmoothing, Group.IsEnabled
            );

            if (Group.DialogButtonVisible)
            {
                dialogBox.Paint(graphics, textRenderer, colorScheme, font, foreColor, Rectangle.Empty);
            }
        }

        /// <summary>
        /// Caption band for the older style. When the group is hot or fading, the normal gradient
        /// is laid down first (only during a fade) and the hot gradient is drawn over it at
        /// hotTrackOpacity, so the fade blends the two. A faint white line marks the left edge, and
        /// the text is centred in both directions.
        /// </summary>
        private void DrawOffice2003NonVerticalGroupTextarea(Graphics graphics, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor)
        {
            Rectangle bgBounds = titleRectangle;
            bgBounds.Y -= 1;

            if (bgBounds.Width <= 0 || bgBounds.Height <= 0)
                return;

            if (titleRectangle.Width <= 0 || titleRectangle.Height <= 0)
                return;

            if (Hot || this.hotTrackOpacity != 255)
            {
                if (this.hotTrackOpacity < 255)
                {
                    using (Brush bgDownBrush = new LinearGradientBrush(bgBounds, colorScheme.RibbonGroupTextBottomGradientStart, colorScheme.RibbonGroupTextBottomGradientEnd, LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(bgDownBrush, titleRectangle);
                    }
                }

                using (Brush brush = new LinearGradientBrush(bgBounds,
                    Color.FromArgb(this.hotTrackOpacity, colorScheme.RibbonGroupTextRectangleGradientStart),
                    Color.FromArgb(this.hotTrackOpacity, colorScheme.RibbonGroupTextRectangleGradientEnd),
                    LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, titleRectangle);
                }

                using (Pen pen3 = new Pen(Color.FromArgb(10, Color.White)))
                {
                    graphics.DrawLine(pen3, titleRectangle.Left, titleRectangle.Y, titleRectangle.X, titleRectangle.Bottom - 1);
                }
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(bgBounds, colorScheme.RibbonGroupTextBottomGradientStart, colorScheme.RibbonGroupTextBottomGradientEnd, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, titleRectangle);
                }

                using (Pen pen4 = new Pen(Color.FromArgb(30, Color.White)))
                {
                    graphics.DrawLine(pen4, titleRectangle.Left, titleRectangle.Y, titleRectangle.X, titleRectangle.Bottom - 1);
                }
            }

            textRenderer.Alignment = StringAlignment.Center;
            textRenderer.LineAlignment = StringAlignment.Center;
            textRenderer.Trimming = StringTrimming.EllipsisCharacter;

            textRenderer.DrawText(graphics, this.Text, textAreaBounds, Group.ForegroundStyle, font,
                foreColor, colorScheme.RibbonGroupTextSmoothing, Group.IsEnabled
            );

            if (Group.DialogButtonVisible)
            {
                dialogBox.Paint(graphics, textRenderer, colorScheme, font, foreColor, Rectangle.Empty);
            }
        }

        /// <summary>
        /// Fills the area above the caption in two vertical gradients. For an area 90 high with a
        /// 17 pixel caption: the inset height is 86, h = 86 - 17 + 1 = 70, the top band is 14 - 3 =
        /// 11 and the bottom band is 59.
        /// </summary>
        private void DrawOffice2003SubTabNormal(Graphics graphics, RibbonColors colorScheme)
        {
            Rectangle rectangle = areaBounds;
            rectangle.Inflate(-2, -2);

            int h = rectangle.Height - titleRectangle.Height + 1;
            int h1 = (int)(h * 0.2) - 3;

            Rectangle r1 = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, h1);
            Rectangle r2 = new Rectangle(rectangle.X, r1.Bottom, rectangle.Width, h - h1);

            Brush brush1 = new LinearGradientBrush(r1, colorScheme.RibbonGroupNormalTopGradientStart, colorScheme.RibbonGroupNormalTopGradientEnd, LinearGradientMode.Vertical);
            // The lower gradient is built on a rectangle one pixel larger at the top and bottom,
            // so the filled band lies inside a single repeat of the tiled gradient.
            Brush brush2 = new LinearGradientBrush(Rectangle.Inflate(r2, 0, 1), colorScheme.RibbonGroupNormalBottomGradientStart, colorScheme.RibbonGroupNormalBottomGradientEnd, LinearGradientMode.Vertical);

            graphics.FillRectangle(brush1, r1);
            graphics.FillRectangle(brush2, r2);

            brush1.Dispose();
            brush2.Dispose();
        }

        /// <summary>
        /// Hot background for the sub-tab area: a blended gradient over the group, 3 pixels
        /// narrower and one pixel taller, then a light overlay whose alpha scales with the fade. At
        /// an opacity of 100, the alpha is 60 when collapsed (out of 155) and 82 when expanded (out
        /// of 210).
        /// </summary>
        private void DrawOffice2003SubTab(Graphics graphics, RibbonColors colorScheme)
        {
            Rectangle r = areaBounds;
            r.Height += 1;
            r.Width -= 3;

            Rectangle r1 = r;
            r1.Y -= 1;
            r1.Height += 1;
            LinearGradientBrush brush = new LinearGradientBrush(r1, colorScheme.RibbonGroupHotTrakedTopGradientStart, colorScheme.RibbonGroupHotTrakedBottomGradientStart, LinearGradientMode.Vertical);

            Blend blend = new Blend(5);
            blend.Positions = new float[] { 0f, 0.15f, 0.35f, 0.9f, 1f };
            blend.Factors = new float[] { 0f, 0.3f, 0.35f, 1f, 1f };
            brush.Blend = blend;

            graphics.FillRectangle(brush, r);
            brush.Dispose();

            double i;
            if (vertical)
            {
                i = hotTrackOpacity / 255d * 155d;
                RibbonFormPainter.b(graphics, r, Color.FromArgb((int)i, colorScheme.RibbonGroupHotTrakedLight));
            }
            else
            {
                double alpha = hotTrackOpacity / 255d * 210d;
                RibbonFormPainter.c(graphics, r, Color.FromArgb((int)alpha, colorScheme.RibbonGroupHotTrakedLight));
            }
        }

        /// <summary>
        /// The inset area above the caption is split into a top band of 20% and the rest, both
        /// drawn at hotTrackOpacity. Collapsed groups use the vertical colours. For expanded
        /// groups, the lower brush is built one pixel higher than the area it fills, and r2 is
        /// moved back before filling.
        /// </summary>
        private void DrawOffice2003HotTrackedRectangle(Graphics graphics, RibbonColors colorScheme)
        {
            Rectangle bgBounds = areaBounds;
            bgBounds.Inflate(-1, -2);
            int bgMaxHeight = bgBounds.Height - titleRectangle.Height + 1;

            int bgTopHeight = (int)(bgMaxHeight * 0.2);

            Rectangle r1 = new Rectangle(bgBounds.X, bgBounds.Y, bgBounds.Width, bgTopHeight);
            Rectangle r2 = new Rectangle(bgBounds.X, r1.Bottom, bgBounds.Width, bgMaxHeight - bgTopHeight);

            Brush BgTopBrush, BgBottomBrush;

            if (vertical)
            {
                BgTopBrush = new LinearGradientBrush(r1,
                    Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupVerticalTopBackground),
                    Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupVerticalTopBackground),
                    LinearGradientMode.Vertical);
                BgBottomBrush = new LinearGradientBrush(r2,
                    Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupVerticalBottomBackground),
                    Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupVerticalBottomGradientEnd),
                    LinearGradientMode.Vertical);
            }
            else
            {
                BgTopBrush = new LinearGradientBrush(r1,
                 Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupHotTrakedTopGradientStart),
                 Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupHotTrakedTopGradientEnd),
                 LinearGradientMode.Vertical
                 );

                r2.Y -= 1;
                BgBottomBrush = new LinearGradientBrush(r2,
                  Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupHotTrakedBottomGradientStart),
                  Color.FromArgb(hotTrackOpacity, colorScheme.RibbonGroupHotTrakedBottomGradientEnd),
                  LinearGradientMode.Vertical
                );

                r2.Y += 1;
            }

            graphics.FillRectangle(BgTopBrush, r1);
            graphics.FillRectangle(BgBottomBrush, r2);

            BgTopBrush.Dispose();
            BgBottomBrush.Dispose();
        }

        /// <summary>
        /// Background drawn while the popup is open: a blended dark gradient over the group, 3
        /// pixels narrower and extended 2 pixels above and below.
        /// </summary>
        private void DrawOffice2003PressedGroup(Graphics graphics, RibbonColors colorScheme)
        {
            Rectangle r = areaBounds;
            r.Width -= 3;
            r.Inflate(0, 2);

            Rectangle r1 = r;
            r1.Y -= 1;
            r1.Height += 1;
            LinearGradientBrush brush = new LinearGradientBrush(r1, colorScheme.DarkTabGroupTopGradientStart, colorScheme.DarkTabGroupBottomGradientStart, LinearGradientMode.Vertical);
            r.Height += 1;

            Blend blend = new Blend(5);
            blend.Positions = new float[] { 0f, 0.2f, 0.66f, 0.95f, 1f };
            blend.Factors = new float[] { 0f, 0.05f, 0.8f, 0.95f, 1f };
            brush.Blend = blend;

            graphics.FillRectangle(brush, r);
            brush.Dispose();
        }

        /// <summary>
        /// Fills the hot background, then draws a rounded border with corners 6 pixels across.
        /// While a fade runs (opacity below 255), the border uses the normal dark colours instead
        /// of the hot ones. The inner white line goes all the way round for the blue colour scheme;
        /// otherwise it covers the top and the sides down to the caption.
        /// </summary>
        private void DrawOffice2003HotTrackedGroupBorder(Graphics g, RibbonColors colorScheme)
        {
            DrawOffice2003HotTrackedRectangle(g, colorScheme);

            Color borderColor1 = colorScheme.RibbonGroupHotTrakedBorderStart;
            Color borderColor2 = colorScheme.RibbonGroupHotTrakedBorderEnd;
            if (vertical)
            {
                borderColor1 = colorScheme.RibbonGroupVerticalHotTrakedBorderStart;
                borderColor2 = colorScheme.RibbonGroupVerticalHotTrakedBorderEnd;
            }

            if (hotTrackOpacity < 255)
            {
                if (!vertical)
                {
                    borderColor1 = colorScheme.DarkTabGroupTopColor1;
                    borderColor2 = colorScheme.DarkTabGroupTopColor2;
                }
                else
                {
                    borderColor1 = colorScheme.DarkTabGroupBackColor1;
                    borderColor2 = colorScheme.DarkTabGroupBackColor2;
                }
            }

            Rectangle r = areaBounds;
            r.Height += 1;
            LinearGradientBrush brush = new LinearGradientBrush(r, borderColor1, borderColor2, LinearGradientMode.Vertical);
            Pen pen1 = new Pen(brush);
            Rectangle r1 = areaBounds;

            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath path = new GraphicsPath();
            path.AddArc(r1.X, r1.Y, 6, 6, -180, 90);
            path.AddLine(r1.X + 2, r1.Y, r1.Right - 3, r1.Y);

            path.AddArc(r1.Right - 7, r1.Y, 6, 6, -90, 90);
            path.AddLine(r1.Right - 1, r1.Y + 2, r1.Right - 1, r1.Bottom - 3);

            path.AddArc(r1.Right - 7, r1.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(r1.Right - 3, r1.Bottom - 1, r1.X + 2, r1.Bottom - 1);

            path.AddArc(r1.X, r1.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(r1.X, r1.Bottom - 3, r1.X, r1.Y + 2);

            g.DrawPath(pen1, path);
            r1.Inflate(-1, -1);
            g.SmoothingMode = oldMode;

            LinearGradientBrush innerBrush = new LinearGradientBrush(r,
                Color.FromArgb(125, Color.White), Color.FromArgb(125, Color.White),
                LinearGradientMode.Vertical);
            Pen innerPen = new Pen(innerBrush);

            if (Ribbon.OfficeColorScheme == OfficeColorScheme.Blue)
            {
                g.DrawLine(innerPen, r1.X + 1, r1.Y, r1.Right - 2, r1.Y);
                g.DrawLine(innerPen, r1.Right - 1, r1.Y + 1, r1.Right - 1, r1.Bottom - 2);
                g.DrawLine(innerPen, r1.Right - 2, r1.Bottom - 1, r1.X + 1, r1.Bottom - 1);
                g.DrawLine(innerPen, r1.X, r1.Bottom - 2, r1.X, r1.Y + 1);
            }
            else
            {
                g.DrawLine(innerPen, r1.X + 1, r1.Y, r1.Right - 2, r1.Y);
                g.DrawLine(innerPen, r1.Right - 1, r1.Y + 1, r1.Right - 1, r1.Bottom - 2 - titleRectangle.Height);
                g.DrawLine(innerPen, r1.X, r1.Bottom - 2 - titleRectangle.Height, r1.X, r1.Y + 1);
            }

            innerBrush.Dispose();
            innerPen.Dispose();
            path.Dispose();
            brush.Dispose();
            pen1.Dispose();
        }

        /// <summary>
        /// Used for a collapsed group whose popup is open in the older style. The top band is
        /// round(height * 0.2) - 1 high; for a height of 90 that is 17, filled 19 pixels tall. The
        /// rest is filled down to two pixels above the bottom. After that come a 4 pixel inner
        /// stroke fading to transparent, the outline, and a soft white left edge and bottom band.
        /// </summary>
        public void DrawOffice2003NonVerticalNormalGroup(Graphics graphics, RibbonColors colorScheme)
        {
            Rectangle inflatedRectangle;
            SmoothingMode oldSmoothingMode = graphics.SmoothingMode;

            GraphicsPath path = new GraphicsPath();
            path.AddArc(areaBounds.X, areaBounds.Y, 6, 6, -180, 90);
            path.AddLine(areaBounds.X + 2, areaBounds.Y, areaBounds.Right - 3, areaBounds.Y);

            path.AddArc(areaBounds.Right - 7, areaBounds.Y, 6, 6, -90, 90);
            path.AddLine(areaBounds.Right - 1, areaBounds.Y + 2, areaBounds.Right - 1, areaBounds.Bottom - 3);

            path.AddArc(areaBounds.Right - 7, areaBounds.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(areaBounds.Right - 3, areaBounds.Bottom - 1, areaBounds.X + 2, areaBounds.Bottom - 1);

            path.AddArc(areaBounds.X, areaBounds.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(areaBounds.X, areaBounds.Bottom - 3, areaBounds.X, areaBounds.Y + 2);

            graphics.SmoothingMode = SmoothingMode.None;

            Rectangle topRectangle = areaBounds;
            topRectangle.Inflate(-1, -1);

            int topHeight = (int)Math.Round(areaBounds.Height * 0.2f) - 1;

            topRectangle = new Rectangle(topRectangle.X, topRectangle.Y, topRectangle.Width, topHeight + 1);

            inflatedRectangle = topRectangle;
            inflatedRectangle.Y--;
            inflatedRectangle.Height += 2;

            Brush brush = new LinearGradientBrush(inflatedRectangle, colorScheme.DarkTabGroupTopGradientStart, colorScheme.DarkTabGroupTopGradientMid, LinearGradientMode.Vertical);
            topRectangle.Height++;

            graphics.FillRectangle(brush, topRectangle);
            brush.Dispose();

            Rectangle bottomRectangle = Rectangle.FromLTRB(topRectangle.X, topRectangle.Y + topHeight, topRectangle.Right,
                areaBounds.Bottom - 2
                );

            inflatedRectangle = bottomRectangle;
            brush = new LinearGradientBrush(inflatedRectangle, colorScheme.DarkTabGroupBottomGradientStart, colorScheme.DarkTabGroupBottomGradientMid, LinearGradientMode.Vertical);

            bottomRectangle.Y++;

            graphics.FillRectangle(brush, bottomRectangle);
            brush.Dispose();

            inflatedRectangle = this.areaBounds;
            inflatedRectangle.Inflate(-1, 0);
            inflatedRectangle.Height = 4;

            LinearGradientBrush gradientBrush1 = new LinearGradientBrush(inflatedRectangle,
                colorScheme.DarkTabGroupInnerStroke,
                Color.FromArgb(0, colorScheme.DarkTabGroupInnerStroke), LinearGradientMode.Vertical);

            Blend blend = new Blend();
            blend.Positions = new float[] { 0f, 0.25f, 0.5f, 0.75f, 1f };
            blend.Factors = new float[] { 0f, 0.3f, 0.66f, 0.9f, 1f };
            gradientBrush1.Blend = blend;

            inflatedRectangle.Height -= 1;
            inflatedRectangle.Y += 1;

            graphics.FillRectangle(gradientBrush1, inflatedRectangle);
            gradientBrush1.Dispose();

            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            inflatedRectangle = new Rectangle(this.areaBounds.X, this.areaBounds.Top - 1, this.areaBounds.Width, this.areaBounds.Height + 2);
            LinearGradientBrush normalOutlineBrush = new LinearGradientBrush(inflatedRectangle,
                colorScheme.DarkTabGroupOuterStrokeTopEnd, colorScheme.DarkTabGroupOuterStrokeBottom, LinearGradientMode.Vertical);

            using (Pen pen1 = new Pen(normalOutlineBrush))
            {
                graphics.DrawPath(pen1, path);
                path.Dispose();
            }

            normalOutlineBrush.Dispose();

            normalOutlineBrush = new LinearGradientBrush(inflatedRectangle, Color.FromArgb(40, Color.White), Color.FromArgb(8, Color.White), LinearGradientMode.Vertical);
            normalOutlineBrush.SetSigmaBellShape(0.2f, 0.5f);

            using (Pen pen1 = new Pen(normalOutlineBrush))
            {
                graphics.DrawLine(pen1, areaBounds.X + 1, areaBounds.Y + 2, areaBounds.X + 1, areaBounds.Bottom - 3);
            }

            Rectangle rOutline = new Rectangle(areaBounds.X + 1, areaBounds.Bottom - 2, areaBounds.Width - 2, 2);
            graphics.FillRectangle(normalOutlineBrush, rOutline);
            normalOutlineBrush.Dispose();
            graphics.SmoothingMode = oldSmoothingMode;
        }

        #endregion

        #region Paint for Normal 2003
        /// <summary>
        /// A hot collapsed group draws only the hot border. Otherwise it fills the normal
        /// background and draws a rounded border with an inner white line that fades from 125 to 40
        /// alpha.
        /// </summary>
        internal void PaintOffice2003Normal(Graphics g, RibbonColors colorScheme)
        {
            if (Hot)
            {
                DrawOffice2003HotTrackedGroupBorder(g, colorScheme);
                return;
            }

            DrawOffice2003SubTabNormal(g, colorScheme);

            Color groupBackColor1 = colorScheme.DarkTabGroupBackColor1;
            Color groupBackColor2 = colorScheme.DarkTabGroupBackColor2;

            Rectangle r = areaBounds;
            r.Height += 1;
            LinearGradientBrush brush = new LinearGradientBrush(r, groupBackColor1, groupBackColor2, LinearGradientMode.Vertical);
            LinearGradientBrush innerBrush = new LinearGradientBrush(r,
                Color.FromArgb(125, Color.White), Color.FromArgb(40, Color.White),
                LinearGradientMode.Vertical);

            Pen pen1 = new Pen(brush);
            Rectangle r1 = areaBounds;

            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath path = new GraphicsPath();
            path.AddArc(r1.X, r1.Y, 6, 6, -180, 90);
            path.AddLine(r1.X + 2, r1.Y, r1.Right - 3, r1.Y);

            path.AddArc(r1.Right - 7, r1.Y, 6, 6, -90, 90);
            path.AddLine(r1.Right - 1, r1.Y + 2, r1.Right - 1, r1.Bottom - 3);

            path.AddArc(r1.Right - 7, r1.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(r1.Right - 3, r1.Bottom - 1, r1.X + 2, r1.Bottom - 1);

            path.AddArc(r1.X, r1.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(r1.X, r1.Bottom - 3, r1.X, r1.Y + 2);

            g.DrawPath(pen1, path);
            r1.Inflate(-1, -1);
            g.SmoothingMode = oldMode;

            Pen innerPen = new Pen(innerBrush);
            g.DrawLine(innerPen, r1.X + 1, r1.Y, r1.Right - 2, r1.Y);
            g.DrawLine(innerPen, r1.Right - 1, r1.Y + 1, r1.Right - 1, r1.Bottom - 2);
            g.DrawLine(innerPen, r1.Right - 2, r1.Bottom - 1, r1.X + 1, r1.Bottom - 1);
            g.DrawLine(innerPen, r1.X, r1.Bottom - 2, r1.X, r1.Y + 1);

            innerPen.Dispose();
            brush.Dispose();
            pen1.Dispose();
            innerBrush.Dispose();
            path.Dispose();
        }

        #endregion

        #region Paint for Hot Track 2003

        /// <summary>
        /// Draws only the separator at the right edge, not an outline. It is a gradient line at
        /// Right - 2 with shadow lines beside it, plus a bottom line whose alpha is 255 times the
        /// fade ratio. The shape covers the group padding above and below.
        /// </summary>
        private void DrawOffice2003HotTrackGroup(Graphics g, RibbonColors colorScheme)
        {
            DrawOffice2003SubTab(g, colorScheme);

            Padding margin = Ribbon != null ? Ribbon.GroupPadding : Padding.Empty;

            Rectangle r = new Rectangle(areaBounds.X, areaBounds.Y - margin.Top, areaBounds.Width, areaBounds.Height + margin.Top + margin.Bottom - 1);

            Rectangle r2 = r;
            Color topBottomColorWhite = colorScheme.DarkTabGroupTopColor2;
            // The selected tab of a contextual tab set tints the group with the set's colour (as the
            // tab item does).
            if (Ribbon.SelectedTab != null && Ribbon.SelectedTab.ParentCommandContainer is RibbonContextualTab)
            {
                Color clr = ((RibbonContextualTab)Ribbon.SelectedTab.ParentCommandContainer).BackColor;
                topBottomColorWhite = Color.FromArgb(178, RibbonUtilities.BlendColors(Color.White, RibbonUtilities.BlendColors(colorScheme.RibbonContextGroupHotTrakedStartColor, clr, 0.4f), 0.25f));
            }

            LinearGradientBrush brush = new LinearGradientBrush(r2, colorScheme.DarkTabGroupTopColor1, topBottomColorWhite, LinearGradientMode.Vertical);
            Blend blend = new Blend(4);
            blend.Positions = new float[] { 0f, 0.33f, 0.85f, 1f };
            blend.Factors = new float[] { 0f, 0.6f, 1f, 1f };
            brush.Blend = blend;

            Pen pen1 = new Pen(brush);
            g.DrawLine(pen1, r.Right - 2, r.Top, r.Right - 2, r.Bottom - 1);

            LinearGradientBrush brush2 = new LinearGradientBrush(r2, Color.FromArgb(25, colorScheme.RibbonContextGroupHotTrakedShadowColor), colorScheme.RibbonContextGroupHotTrakedShadowColor, LinearGradientMode.Vertical);
            Pen pen12 = new Pen(brush2);
            g.DrawLine(pen12, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

            brush2.Dispose();
            pen12.Dispose();

            // d is the fade ratio; for example, an opacity of 200 gives 0.78, so the bottom line's
            // alpha is 199 and the inner shadow runs from 20 to 176.
            double d = hotTrackOpacity / 255d;
            pen12 = new Pen(Color.FromArgb((int)(255d * d), colorScheme.RibbonContextGroupHotTrakedShadowColor));
            g.DrawLine(pen12, r.X, r.Bottom - 1, r.Right - 4, r.Bottom - 1);
            pen12.Dispose();

            brush2 = new LinearGradientBrush(r2, Color.FromArgb((int)(26d * d), colorScheme.RibbonContextGroupHotTrakedShadowColor),
               Color.FromArgb((int)(225d * d), colorScheme.RibbonContextGroupHotTrakedShadowColor), LinearGradientMode.Vertical);
            blend = new Blend(3);
            blend.Positions = new float[] { 0f, 0.3f, 1f };
            blend.Factors = new float[] { 0f, 1f, 1f };

            brush2.Blend = blend;
            pen12 = new Pen(brush2);
            g.DrawLine(pen12, r.Right - 3, r.Top, r.Right - 3, r.Bottom - 1);

            brush2.Dispose();
            pen12.Dispose();

            pen1.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// The right-edge separator. While the popup is open, the pressed fill is drawn first and
        /// execution then falls through to the normal separator. A hot or fading group uses the hot
        /// variant and returns.
        /// </summary>
        private void DrawGroupShadow(Graphics g, RibbonColors colorScheme)
        {
            if (PopupOpened)
            {
                DrawOffice2003PressedGroup(g, colorScheme);
            }
            else if (Hot || this.hotTrackOpacity != 255)
            {
                DrawOffice2003HotTrackGroup(g, colorScheme);
                return;
            }

            Padding margin = Ribbon != null ? Ribbon.GroupPadding : Padding.Empty;

            Rectangle r = new Rectangle(areaBounds.X, areaBounds.Y - margin.Top, areaBounds.Width, areaBounds.Height + margin.Top + margin.Bottom - 1);

            Rectangle r2 = r;
            Color endColor = colorScheme.DarkTabGroupTopColor2;
            // The selected tab of a contextual tab set tints the group with the set's colour (as the
            // tab item does).
            if (Ribbon.SelectedTab != null && Ribbon.SelectedTab.ParentCommandContainer is RibbonContextualTab)
            {
                Color clr = ((RibbonContextualTab)Ribbon.SelectedTab.ParentCommandContainer).BackColor;
                endColor = Color.FromArgb(178, RibbonUtilities.BlendColors(Color.White, RibbonUtilities.BlendColors(colorScheme.RibbonContextGroupHotTrakedStartColor, clr, 0.4f), 0.25f));
            }

            LinearGradientBrush brush = new LinearGradientBrush(r2, colorScheme.DarkTabGroupTopColor1, endColor, LinearGradientMode.Vertical);
            Blend blend = new Blend(4);
            blend.Positions = new float[] { 0f, 0.33f, 0.85f, 1f };
            blend.Factors = new float[] { 0f, 0.6f, 1f, 1f };
            brush.Blend = blend;

            Pen pen1 = new Pen(brush);
            g.DrawLine(pen1, r.Right - 2, r.Top, r.Right - 2, r.Bottom - 1);

            // The shadow lines on both sides of the separator reuse the separator's blend, running
            // from alpha 40 to 128.
            LinearGradientBrush shadowBrush = new LinearGradientBrush(r2,
                Color.FromArgb(40, colorScheme.RibbonContextGroupHotTrakedShadowColor),
                Color.FromArgb(128, colorScheme.RibbonContextGroupHotTrakedShadowColor), LinearGradientMode.Vertical);
            shadowBrush.Blend = blend;

            Pen shadowPen = new Pen(shadowBrush);
            g.DrawLine(shadowPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            g.DrawLine(shadowPen, r.Right - 3, r.Top, r.Right - 3, r.Bottom - 1);

            shadowBrush.Dispose();
            shadowPen.Dispose();
            pen1.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Outline of the expanded group in the older style. A hot or fading group gets the hot
        /// border instead. Otherwise a semi-white outline is drawn one pixel right and down, with
        /// its left side ending above the caption, and the dark outline is then drawn at the true
        /// position, giving a raised edge.
        /// </summary>
        private void DrawOffice2003NonVerticalGroup(Graphics g, RibbonColors colorScheme)
        {
            if (Hot || this.hotTrackOpacity != 255)
            {
                DrawOffice2003HotTrackedGroupBorder(g, colorScheme);
                return;
            }

            Color topColor1 = colorScheme.DarkTabGroupTopColor1;
            Color topColor2 = colorScheme.DarkTabGroupTopColor2;

            Rectangle rect1 = areaBounds;
            rect1.Height += 1;

            Brush brush = new LinearGradientBrush(rect1,
                Color.FromArgb(150, Color.White), Color.FromArgb(150, Color.White),
                LinearGradientMode.Vertical);
            Brush brush1 = new LinearGradientBrush(Rectangle.Inflate(rect1, 0, 1),
                topColor1, topColor2, LinearGradientMode.Vertical);

            Pen topPen = new Pen(brush1);
            Pen bottomPen = new Pen(brush);
            Rectangle r = areaBounds;

            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            r.Offset(1, 1);
            GraphicsPath path = new GraphicsPath();
            g.DrawArc(bottomPen, r.X, r.Y, 6, 6, -180, 90);
            g.DrawLine(bottomPen, r.X + 2, r.Y, r.Right - 3, r.Y);

            g.DrawArc(bottomPen, r.Right - 7, r.Y, 6, 6, -90, 90);
            g.DrawLine(bottomPen, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);

            g.DrawArc(bottomPen, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            g.DrawLine(bottomPen, r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);

            g.DrawArc(bottomPen, r.X, r.Bottom - 7, 6, 6, 90, 90);
            g.DrawLine(bottomPen, r.X, r.Bottom - 3 - titleRectangle.Height, r.X, r.Y + 2);

            g.DrawPath(bottomPen, path);
            path.Dispose();

            r.Offset(-1, -1);



            path = new GraphicsPath();

            path.AddArc(r.X, r.Y, 6, 6, -180, 90);
            path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);

            path.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);

            path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);

            path.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);

            g.DrawPath(topPen, path);
            path.Dispose();
            g.SmoothingMode = oldMode;

            brush.Dispose();
            bottomPen.Dispose();
            brush1.Dispose();
            topPen.Dispose();
        }

        #endregion

        #region HOT TRACKING

        /// <summary>
        /// Box behind the collapsed group's image: a white gradient from 80 to 160 alpha, a bottom
        /// band of 20% of the height plus 1 in the caption colour (7 pixels for a 32 pixel box),
        /// and an anti-aliased rounded border.
        /// </summary>
        private void DrawSubImageBox(Graphics g, RibbonColors colorScheme)
        {
            Rectangle r1 = pictureRectangle;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(r1.X, r1.Y, 6, 6, -180, 90);
            path.AddLine(r1.X + 2, r1.Y, r1.Right - 3, r1.Y);

            path.AddArc(r1.Right - 7, r1.Y, 6, 6, -90, 90);
            path.AddLine(r1.Right - 1, r1.Y + 2, r1.Right - 1, r1.Bottom - 4);

            path.AddArc(r1.Right - 7, r1.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(r1.Right - 3, r1.Bottom - 1, r1.X + 2, r1.Bottom - 1);

            path.AddArc(r1.X, r1.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(r1.X, r1.Bottom - 3, r1.X, r1.Y + 2);

            Rectangle inflatedRect = r1;
            inflatedRect.Inflate(-1, -1);

            Brush brush = new LinearGradientBrush(inflatedRect, Color.FromArgb(80, Color.White), Color.FromArgb(160, Color.White), LinearGradientMode.Vertical);
            g.FillRectangle(brush, inflatedRect);
            brush.Dispose();

            int height = (int)(r1.Height * 0.2) + 1;

            Rectangle r2 = new Rectangle(r1.X + 1, r1.Bottom - 1 - height, r1.Width - 2, height);
            using (Brush brush1 = new SolidBrush(colorScheme.RibbonGroupTextBottomGradientStart))
            {
                g.FillRectangle(brush1, r2);
            }

            Pen pen = new Pen(colorScheme.DarkTabGroupBackColor1);
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(pen, path);

            g.SmoothingMode = oldMode;
            pen.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Office2010 version of the image box: one pixel smaller, filled with the normal top
        /// gradient and outlined with the hot border gradient.
        /// </summary>
        private void DrawHotTrackedVerticalImage(Graphics g, RibbonColors colorScheme)
        {
            Rectangle r = pictureRectangle;
            r.Width -= 1;
            r.Height -= 1;

            GraphicsPath path = new GraphicsPath();
            path.AddArc(r.X, r.Y, 6, 6, -180, 90);
            path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);

            path.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 4);

            path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);

            path.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);

            Rectangle inflatedRect = r;
            inflatedRect.Inflate(-1, -1);

            Brush brush2 = new LinearGradientBrush(inflatedRect, colorScheme.RibbonGroupNormalTopGradientStart, colorScheme.RibbonGroupNormalTopGradientEnd, LinearGradientMode.Vertical);
            g.FillRectangle(brush2, inflatedRect);
            brush2.Dispose();

            Brush borderBrush = new LinearGradientBrush(r, colorScheme.RibbonGroupHotTrakedBoder1, colorScheme.RibbonGroupHotTrakedBoder2, LinearGradientMode.Vertical);
            Pen pen = new Pen(borderBrush);

            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(pen, path);
            g.SmoothingMode = oldMode;

            pen.Dispose();
            borderBrush.Dispose();
            path.Dispose();
        }


        #endregion

        /// <summary>
        /// Office2010 painting. A collapsed group gets its shadow, the vertical title in the dark
        /// text colour, the arrow under the title, and the image box. An expanded group gets its
        /// shadow (only when HotTrack is set), its caption, and every item whose bounds meet the
        /// clip rectangle.
        /// </summary>
        private void InternalPaintOffice2010(Graphics graphics, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle r)
        {
            if (vertical)
            {
                DrawGroupShadow(graphics, colorScheme);
                textRenderer.VerticalText = true;
                textRenderer.Alignment = StringAlignment.Center;
                textRenderer.LineAlignment = StringAlignment.Near;

                foreColor = Ribbon.ForeColorDark;

                textRenderer.DrawText(graphics, this.Text, textAreaBounds, Group.ForegroundStyle,
                    font, foreColor, colorScheme.RibbonGroupTextSmoothing, Group.IsEnabled
                );

                Rectangle textShadowRectangle = titleTextBounds;
                textShadowRectangle.Offset(0, 1);

                RibbonFormPainter.DrawVerticalArrow(graphics, textShadowRectangle, 1, clickable, colorScheme.RibbonInactiveGroupTextColor);

                if (!this.subImageRectangle.IsEmpty)
                {
                    DrawHotTrackedVerticalImage(graphics, colorScheme);

                    RibbonUtilities.DrawButtonImage(graphics, Group.Icon, Group.Image, Group.ImageIndex,
                       Group.ImageKey,
                       Owner.GetImageList(Group),
                       this.subImageRectangle, Group.IsEnabled, false, colorScheme
                       );
                }
            }
            else
            {
                if (HotTrack)
                    DrawGroupShadow(graphics, colorScheme);

                DrawOffice2003NonVerticalHotTrackedRectangle(graphics, textRenderer, colorScheme, font, foreColor);

                foreach (LayoutItem item in CommandLayoutItems)
                {
                    Rectangle r1 = Rectangle.Intersect(r, item.areaBounds);
                    if (r1.Width > 0 && r1.Height > 0)
                        item.Paint(graphics, textRenderer, colorScheme, font, Ribbon.ForeColorDark, r);
                }
            }
        }

        /// <summary>
        /// Office2010 is handed off and returns. In the older style, the image box at the end is
        /// drawn in both modes whenever subImageRectangle is set, which also covers expanded groups
        /// that contain a large button.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {

            if (Owner.VisualStyle == VisualStyle.Office2010)
            {
                InternalPaintOffice2010(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
                return;
            }

            if (vertical)
            {
                // While the popup is open, the collapsed group uses the pressed-looking painter
                // instead of the normal one.
                if (PopupOpened)
                    DrawOffice2003NonVerticalNormalGroup(g, colorScheme);
                else
                    PaintOffice2003Normal(g, colorScheme);

                textRenderer.VerticalText = true;
                textRenderer.Alignment = StringAlignment.Center;
                textRenderer.LineAlignment = StringAlignment.Near;

                foreColor = Ribbon.ForeColorDark;
                textRenderer.DrawText(g, this.Text, textAreaBounds, Group.ForegroundStyle,
                    font, foreColor, colorScheme.RibbonGroupTextSmoothing, Group.IsEnabled
                );

                // The arrow is drawn twice: first one pixel lower in semi-transparent white as a
                // highlight, then in place in the group text colour, or the inactive colour when
                // the group is disabled.
                Rectangle r1 = titleTextBounds;
                r1.Offset(0, 1);

                using (Pen shadow = new Pen(Color.FromArgb(130, Color.White)))
                {
                    RibbonUtilities.DrawVerticalArrow(g, this.titleWidth, r1, 1, shadow);
                }

                Color col = colorScheme.RibbonGroupTextColor;
                if (!Group.IsEnabled)
                {
                    col = colorScheme.RibbonInactiveGroupTextColor;
                }

                using (Pen titleBarLine = new Pen(col))
                {
                    RibbonUtilities.DrawVerticalArrow(g, titleWidth, titleTextBounds, 1, titleBarLine);
                }
            }
            else
            {
                DrawOffice2003NonVerticalGroupTextarea(g, textRenderer, colorScheme, font, foreColor);
                DrawOffice2003NonVerticalGroup(g, colorScheme);

                // Items are painted only when they meet the clip rectangle, and always in the
                // ribbon's dark text colour.
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    Rectangle r1 = Rectangle.Intersect(clipRectangle, item.areaBounds);
                    if (r1.Width > 0 && r1.Height > 0)
                        item.Paint(g, textRenderer, colorScheme, font, Ribbon.ForeColorDark, clipRectangle);
                }
            }

            if (!this.subImageRectangle.IsEmpty)
            {
                DrawSubImageBox(g, colorScheme);

                RibbonUtilities.DrawButtonImage(g, Group.Icon, Group.Image, Group.ImageIndex,
                    Group.ImageKey, Owner.GetImageList(Group),
                    this.subImageRectangle, Group.IsEnabled, false, colorScheme);
            }
        }

        #region Mouse Support
        /// <summary>
        /// A disabled group passes the event to the base only. A left click on a collapsed group
        /// opens the popup without calling the base. On an expanded group, the dialog button's
        /// pushed state follows whether the press landed on it, and the base still handles the
        /// event.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (!Group.Enabled)
            {
                base.OnMouseDown(e);
                return;
            }

            if (vertical)
            {
                if (e.Button == MouseButtons.Left)
                    ShowPopup();
            }
            else
            {
                if (dialogBox != null && e.Button == MouseButtons.Left)
                {
                    bool pushed = dialogBox.areaBounds.Contains(e.X, e.Y);
                    if (pushed != dialogBox.Pushed)
                        dialogBox.Pushed = pushed;
                }

                base.OnMouseDown(e);
            }


        }
        /// <summary>
        /// The dialog button's hot state follows the pointer while the group is enabled.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (dialogBox != null && Group.Enabled)
            {
                dialogBox.Hot = dialogBox.areaBounds.Contains(e.X, e.Y);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Releasing a pushed dialog button clears its state. If the pointer is still over it, the
        /// open drop-downs are closed first, then the group's dialog click fires. In that case the
        /// base never sees the release.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (dialogBox != null && dialogBox.Pushed && Group.Enabled)
            {
                dialogBox.Pushed = false;
                dialogBox.Hot = false;

                if (dialogBox.areaBounds.Contains(e.X, e.Y))
                {
                    Ribbon.CloseDropDown(CommandCloseReason.CommandClicked);
                    Group.PerformDialogButtonClick();
                }
            }
            else
                base.OnMouseUp(e);
        }

        #endregion

        #region Design Mode support

        /// <summary>
        /// Design-time drop target. A collapsed group accepts nothing. An empty group offers its
        /// whole area at index 0. Otherwise the point must lie inside the area minus a 2 pixel
        /// border and the caption, and the sub group column under its X decides the target.
        /// </summary>
        internal override Janus.Windows.Ribbon.Design.DesignerDropInfo GetDropInfo(Point pt, CommandBase command)
        {
            if (vertical)
                return null;

            if (CommandLayoutItems.Count == 0)
            {
                Janus.Windows.Ribbon.Design.DesignerDropInfo di2 = new Janus.Windows.Ribbon.Design.DesignerDropInfo();
                di2.Bounds = areaBounds;
                di2.Index = 0;
                return di2;
            }

            Rectangle clip = areaBounds;
            clip.Inflate(-2, -2);
            clip.Height -= titleRectangle.Height;

            if (clip.Contains(pt))
            {
                foreach (ItemSubGroup subGroup in groupLayout)
                {
                    Rectangle r = subGroup.GetBounds();

                    if (r.X <= pt.X && r.Right >= pt.X)
                    {
                        // calculam ce item trebuie
                        if (subGroup.items.Count == 1 && subGroup.items[0].Command == command)
                            return null;

                        // Above the sub group's bounds, the target is the first item's slot. Below
                        // them, it is the slot after the last item, whose index is advanced unless
                        // the dragged command already belongs to that sub group.
                        if (pt.Y < r.Y)
                        {
                            Janus.Windows.Ribbon.Design.DesignerDropInfo di = new Janus.Windows.Ribbon.Design.DesignerDropInfo();
                            LayoutItem firstcommand = subGroup.items[0];
                            di.Bounds = new Rectangle(r.X, firstcommand.areaBounds.Y, r.Width, firstcommand.areaBounds.Height);
                            di.Index = CommandLayoutItems.IndexOf(firstcommand);
                            return di;
                        }
                        else
                        {
                            LayoutItem lastCommand = subGroup.items[subGroup.items.Count - 1];
                            Janus.Windows.Ribbon.Design.DesignerDropInfo di = new Janus.Windows.Ribbon.Design.DesignerDropInfo();
                            di.Bounds = new Rectangle(r.X, lastCommand.areaBounds.Y + lastCommand.areaBounds.Height, r.Width, lastCommand.areaBounds.Height);
                            di.Index = CommandLayoutItems.IndexOf(lastCommand);

                            if (!subGroup.Contains(command))
                                di.Index++;

                            return di;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region HotTrack Support

        /// <summary>
        /// Starts a fade only when none is running. Entering the hot state starts at 100 and rises
        /// by 55 per tick (100, 155, 210, then clamped to 255), and leaving starts at 200 and falls
        /// (200, 145, then 90 ends it). The first tick comes after 100 ms and later ticks after 50
        /// ms. A fade already running keeps its opacity and follows Hot on each tick.
        /// </summary>
        private void RunHotTrackTimer()
        {
            if (hotTrackTimer == null)
            {
                if (Hot)
                    this.hotTrackOpacity = 100;
                else
                    this.hotTrackOpacity = 200;

                hotTrackTimer = new Timer();
                hotTrackTimer.Interval = 100;

                hotTrackTimer.Tick += OnAnimateHotTrackItem;
                hotTrackTimer.Start();
            }
        }
        /// <summary>
        /// Stopping always restores the resting opacity of 255, even when no timer exists, and
        /// clears the field so the next fade can start.
        /// </summary>
        private void StopHotTrackTimer()
        {
            if (hotTrackTimer != null)
            {

                hotTrackTimer.Stop();
                hotTrackTimer.Tick -= OnAnimateHotTrackItem;
                hotTrackTimer.Dispose();
                hotTrackTimer = null;
            }

            hotTrackOpacity = 255;
        }

        /// <summary>
        /// The tick's direction comes from the current Hot value, not the value when the fade
        /// started. A fade-out that drops below 100 snaps back to 255, the resting value. After
        /// each step, the group plus a 2 pixel margin is invalidated and updated at once.
        /// </summary>
        private void OnAnimateHotTrackItem(object state, EventArgs e)
        {
            if (Hot)
            {
                hotTrackOpacity += 55;
                if (hotTrackOpacity >= 255)
                {
                    hotTrackOpacity = 255;
                    StopHotTrackTimer();
                }
                else
                    hotTrackTimer.Interval = 50;
            }
            else
            {
                hotTrackOpacity -= 55;
                if (hotTrackOpacity < 100)
                {
                    hotTrackOpacity = 255;
                    StopHotTrackTimer();
                }
                else
                    hotTrackTimer.Interval = 50;


            }

            if (Owner != null && Owner.ParentControl != null)
            {
                Rectangle r = areaBounds;
                r.Inflate(2, 2);
                Owner.ParentControl.Invalidate(r);
                Owner.ParentControl.Update();
            }
        }
        #endregion

        #region SelectHandlingMethods

        /// <summary>
        /// Selects the last item that is not a separator. A nested navigator first tries its own
        /// last child; if that fails, the item itself becomes active. It returns false when there
        /// are no items or only separators.
        /// </summary>
        bool ILayoutNavigator.SelectLastItem()
        {
            for (int i = CommandLayoutItems.Count - 1; i >= 0; i--)
            {
                LayoutItem item = CommandLayoutItems[i];
                if (!(item.Command is SeparatorCommand))
                {
                    if (item is ILayoutNavigator)
                        if (((ILayoutNavigator)item).SelectLastItem())
                            return true;

                    Owner.ActiveInputItem = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of SelectLastItem: the first item that is not a separator, trying a nested
        /// navigator's first child before the item itself.
        /// </summary>
        bool ILayoutNavigator.SelectFirstItem()
        {
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (!(item.Command is SeparatorCommand))
                {
                    if (item is ILayoutNavigator)
                        if (((ILayoutNavigator)item).SelectFirstItem())
                            return true;
                    Owner.ActiveInputItem = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no selection, it falls back from the first item to the dialog button. Otherwise the
        /// current sub group moves down if it can; if not, focus goes to the top row of the next
        /// sub group, and false comes back when there is none.
        /// </summary>
        bool ILayoutNavigator.MoveNext(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                if (((ILayoutNavigator)this).SelectFirstItem())
                    return true;

                if (dialogBox != null)
                {
                    Owner.ActiveInputItem = dialogBox;
                    return true;
                }

                return false;
            }

            ItemSubGroup group = this.groupLayout[selectedItem.groupIndex];

            if (group.SelectNextDown(selectedItem))
                return true;

            int rowNumber = 0;
            int nextGroupIndex = selectedItem.groupIndex + 1;
            return MoveIntoDirection(nextGroupIndex, rowNumber, true);
        }

        /// <summary>
        /// Mirror of MoveNext: the last item or the dialog button, then the sub group's upward
        /// move, then the previous sub group entered from the bottom.
        /// </summary>
        bool ILayoutNavigator.MovePrevious(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                if (((ILayoutNavigator)this).SelectLastItem())
                    return true;

                if (dialogBox != null)
                {
                    Owner.ActiveInputItem = dialogBox;
                    return true;
                }

                return false;
            }

            ItemSubGroup group = this.groupLayout[selectedItem.groupIndex];

            if (group.SelectPreviousDown(selectedItem))
                return true;

            int row = 0;
            int subIndex = selectedItem.groupIndex - 1;
            return MoveIntoDirection(subIndex, row, false);
        }

        /// <summary>
        /// Keeps the current row when crossing into the next sub group. From a large button, the
        /// middle row is used instead; for example, MaxItemRows 3 gives row 1.
        /// </summary>
        bool ILayoutNavigator.MoveRight(LayoutItem selectedItem)
        {
            if (selectedItem == null)
                return ((ILayoutNavigator)this).SelectFirstItem();

            ItemSubGroup group = groupLayout[selectedItem.groupIndex];
            if (group.SelectNextRight(selectedItem))
                return true;

            int row = selectedItem.rowIndex;
            int groupIndex = selectedItem.groupIndex + 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                row = Owner.MaxItemRows / 2;

            return MoveIntoDirection(groupIndex, row, true);
        }

        /// <summary>
        /// Mirror of MoveRight toward the previous sub group, entered from the bottom with the same
        /// row rule.
        /// </summary>
        bool ILayoutNavigator.MoveLeft(LayoutItem selectedItem)
        {
            if (selectedItem == null)
                return ((ILayoutNavigator)this).SelectLastItem();

            ItemSubGroup group = groupLayout[selectedItem.groupIndex];
            if (group.SelectNextLeft(selectedItem))
                return true;

            int row = selectedItem.rowIndex;
            int groupIndex = selectedItem.groupIndex - 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                row = Owner.MaxItemRows / 2;

            return MoveIntoDirection(groupIndex, row, false);
        }

        /// <summary>
        /// From the dialog button, focus goes to the quick access bar below the ribbon, at the
        /// group's centre X, if that bar exists. Otherwise the sub group of the selection (the
        /// first one when nothing is selected) tries to move down. When that fails, focus goes to
        /// the dialog button, or else to the quick access bar below the ribbon.
        /// </summary>
        bool ILayoutNavigator.MoveDown(LayoutItem selectedItem)
        {
            int groupIndex = -1;

            if (selectedItem == null)
                groupIndex = 0;
            else
            {
                if (selectedItem == this.dialogBox)
                {
                    return Ribbon.quickAccessBar != null
                        && Ribbon.QuickAccessPosition == QuickAccessPosition.BelowRibbon
                        && Ribbon.quickAccessBar.ProcessMouseMove(this.areaBounds.X + this.areaBounds.Width / 2);
                }

                // An element inside a container of the group (a button group, a command box) moves
                // through that container; otherwise the walk goes up to the group's own element.
                if (selectedItem.LayoutItemOwner != this)
                {
                    if (selectedItem.LayoutItemOwner is ILayoutNavigator)
                    {
                        return ((ILayoutNavigator)selectedItem.LayoutItemOwner).MoveDown(selectedItem);
                    }
                    else
                    {
                        selectedItem = selectedItem.LayoutItemOwner;
                        while (selectedItem != null)
                        {
                            if (selectedItem.LayoutItemOwner == this)
                            {
                                break;
                            }

                            selectedItem = selectedItem.LayoutItemOwner;
                        }
                    }
                }

                // The walk found no ancestor owned by this group, so the move is refused.
                if (selectedItem == null)
                    return false;

                groupIndex = selectedItem.groupIndex;
            }


            ItemSubGroup group = null;
            if (groupIndex >= 0 && groupLayout.Count > groupIndex)
                group = groupLayout[groupIndex];

            if (group != null)
            {
                bool nextCommandHovered = group.SelectFirstUp(selectedItem);
                if (!nextCommandHovered)
                {
                    if (dialogBox != null)
                    {
                        Owner.ActiveInputItem = dialogBox;
                        return true;
                    }
                    else if (Ribbon.quickAccessBar != null
                        && Ribbon.QuickAccessPosition == QuickAccessPosition.BelowRibbon)
                        nextCommandHovered = Ribbon.quickAccessBar.ProcessMouseMove(this.areaBounds.X + this.areaBounds.Width / 2);
                }

                return nextCommandHovered;
            }

            return false;
        }

        /// <summary>
        /// With no selection, the dialog button takes focus when there is one. From the dialog
        /// button, the walk restarts in the first sub group with no current item. Otherwise the sub
        /// group of the selected element moves up, and false comes back when there is no such sub
        /// group.
        /// </summary>
        bool ILayoutNavigator.MoveUp(LayoutItem selectedItem)
        {
            int groupIndex = -1;

            if (selectedItem == null)
            {
                groupIndex = 0;
                if (dialogBox != null)
                {
                    Owner.ActiveInputItem = dialogBox;
                    return true;
                }
            }
            else
            {
                // An element inside a container of the group (a button group, a command box) moves
                // through that container; otherwise the walk goes up to the group's own element.
                if (selectedItem.LayoutItemOwner != this)
                {
                    if (selectedItem.LayoutItemOwner is ILayoutNavigator)
                    {
                        return ((ILayoutNavigator)selectedItem.LayoutItemOwner).MoveUp(selectedItem);
                    }
                    else
                    {
                        selectedItem = selectedItem.LayoutItemOwner;
                        while (selectedItem != null)
                        {
                            if (selectedItem.LayoutItemOwner == this)
                            {
                                break;
                            }

                            selectedItem = selectedItem.LayoutItemOwner;
                        }
                    }
                }

                if (selectedItem == null)
                    return false;

                if (selectedItem == dialogBox)
                {
                    selectedItem = null;
                    groupIndex = 0;
                }
                else
                    groupIndex = selectedItem.groupIndex;

            }

            ItemSubGroup group = null;
            if (groupIndex >= 0 && groupLayout.Count > groupIndex)
                group = groupLayout[groupIndex];

            return group != null && group.SelectLastDown(selectedItem);
        }

        /// <summary>
        /// A point inside the group resolves to the deepest item under it, through nested
        /// navigators. Empty space and the caption resolve to the group's own command, and points
        /// outside return null.
        /// </summary>
        CommandBase ILayoutNavigator.GetCommandAt(int x, int y)
        {
            if (areaBounds.Contains(x, y))
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    if (item.areaBounds.Contains(x, y))
                    {
                        if (item is ILayoutNavigator)
                        {
                            return ((ILayoutNavigator)item).GetCommandAt(x, y);
                        }

                        return item.Command;
                    }
                }

                return this.Command;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search: each item's own command is checked before its nested navigator is
        /// searched.
        /// </summary>
        LayoutItem ILayoutNavigator.GetCommandLayoutItem(CommandBase command)
        {
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (item.Command == command)
                    return item;

                if (item is ILayoutNavigator)
                {
                    LayoutItem cmd = ((ILayoutNavigator)item).GetCommandLayoutItem(command);
                    if (cmd != null)
                        return cmd;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects key tips: the dialog button first, then the items (nested navigators recurse),
        /// then, while collapsed, the group's own tip. Windows are created and added to keyTips
        /// even when they are not shown. A collapsed group shows only its own tip, because the item
        /// tips and the dialog tip are never shown in that state.
        /// </summary>
        void ILayoutNavigator.AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip)
        {
            bool useCompatibleTextRendering = Owner.UseCompatibleTextRendering;
            if (dialogBox != null && Group.DialogButtonKeyTip.Length > 0)
            {
                KeyTipWindow keyTipToolTip = new KeyTipWindow(font, useCompatibleTextRendering,
                    Group.DialogButtonKeyTip, Group.Ribbon.VisualStyle, Group.Ribbon.ColorScheme);

                keyTipToolTip.CenterText = true;
                keyTipToolTip.Persistent = true;
                keyTipToolTip.IsEnabled = Group.IsEnabled;

                if (!vertical)
                {
                    if (showToolTip)
                        keyTipToolTip.Show(Owner.ParentControl, Owner.PointToScreen(dialogBox.GetKeyTipLocation(g, textRenderer, font, Group.DialogButtonKeyTip)));
                }

                KeyTipItem keyTip = new KeyTipItem(Group.DialogButtonKeyTip, Group, dialogBox, keyTipToolTip, keyTipToolTip.IsEnabled);
                keyTips.Add(keyTip);
            }

            // Nested navigators get showToolTip forced to false while the group is collapsed, so
            // their tips are collected but not shown.
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (item is ILayoutNavigator)
                {
                    ((ILayoutNavigator)item).AddKeyTips(g, textRenderer, font, keyTips, vertical ? false : showToolTip);
                }
                else if (item.Command is IKeyTipProvider)
                {
                    IKeyTipProvider currentCommand = (IKeyTipProvider)item.Command;
                    if (currentCommand.HasKeyTip)
                    {
                        KeyTipWindow keyTipToolTip = new KeyTipWindow(font, useCompatibleTextRendering,
                            currentCommand.KeyTip, Owner.VisualStyle, Group.Ribbon.ColorScheme
                            );

                        keyTipToolTip.CenterText = true;
                        keyTipToolTip.Persistent = true;
                        keyTipToolTip.IsEnabled = item.Command.IsEnabled;

                        if (!vertical)
                        {
                            if (showToolTip)
                                keyTipToolTip.Show(Owner.ParentControl,
                                    Owner.ParentControl.PointToScreen(item.GetKeyTipLocation(g, textRenderer, font, currentCommand.KeyTip)));
                        }

                        KeyTipItem keyTip = new KeyTipItem(currentCommand.KeyTip, item.Command, item, keyTipToolTip, keyTipToolTip.IsEnabled);

                        keyTips.Add(keyTip);
                    }
                }
            }


            if (vertical)
            {
                // The group's own tip is placed under the collapsed button by GetKeyTipLocation
                // and points back at this item.
                IKeyTipProvider subCommand = Group;

                if (subCommand.HasKeyTip)
                {
                    KeyTipWindow keyTipToolTip = new KeyTipWindow(font, useCompatibleTextRendering,
                        subCommand.KeyTip, Owner.VisualStyle, Group.Ribbon.ColorScheme
                        );


                    keyTipToolTip.CenterText = true;
                    keyTipToolTip.Persistent = true;
                    keyTipToolTip.IsEnabled = Group.IsEnabled;

                    if (showToolTip)
                        keyTipToolTip.Show(Owner.ParentControl,
                            Owner.PointToScreen(GetKeyTipLocation(g, textRenderer, font, subCommand.KeyTip)));

                    KeyTipItem keyTip = new KeyTipItem(subCommand.KeyTip, Group, this, keyTipToolTip, keyTipToolTip.IsEnabled);
                    keyTips.Add(keyTip);
                }
            }
        }

        /// <summary>
        /// Called by parent navigators; it runs the same removal that ComputeLayout uses when the
        /// group collapses.
        /// </summary>
        void ILayoutNavigator.RemoveControls()
        {
            RemoveContainersControlFromParent();
        }

        // Takes the controls of the group's container items, and of those inside its button groups
        // and command boxes, off the host control, as those containers do in RemoveControls.
        private void RemoveContainersControlFromParent()
        {
            if (Owner != null && Owner.ParentControl != null)
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    if (item is ContainerControlItem)
                    {
                        Control control = ((ContainerControlItem)item).Control;
                        // Only controls that the parent currently hosts are removed, so repeated
                        // calls do nothing more.
                        if (Owner.ParentControl.Controls.Contains(control))
                        {
                            Owner.ParentControl.Controls.Remove(control);
                        }
                    }
                    else if (item is ILayoutNavigator)
                    {
                        ((ILayoutNavigator)item).RemoveControls();
                    }
                }
            }
        }

        /// <summary>
        /// selectFirstItem is ignored; dropping down always opens the group popup.
        /// </summary>
        void IDropDownCommand.DropDown(bool selectFirstItem)
        {
            ShowPopup();
        }

        /// <summary>
        /// The designer's mouse-in state is stored and read as ContentCenter, including the rule
        /// that forces it to false on a form whose title bar the ribbon draws.
        /// </summary>
        bool Janus.Windows.Ribbon.Design.ISupportsDesignerMouse.DesignerMouseIn
        {
            get { return ContentCenter; }
            set { ContentCenter = value; }
        }

        #endregion
    }
}
