/*
 * Lays out, paints and drives keyboard and mouse interaction for one ribbon group, either as full
 * columns of items or as a collapsed tile that opens the group's commands in a popup.
 * CalculateFullItemWidth builds layout items for the visible commands, packs them into columns no
 * taller than SmallItemHeight × MaxItemRows, and records the expanded, title and collapsed widths.
 * CalculateGroupWidth and AdjustGroupWidth later recompute the width and turn IsVerticalLayout on
 * when the items no longer fit. ComputeLayout then places the title bar, dialog launcher, image
 * and items, and Paint draws whichever form is active from those rectangles. Keyboard navigation
 * walks the columns list built during width calculation, so calculation and layout must run before
 * navigation or painting. A timer fades popupOpacity as the hot state changes in horizontal
 * layout, and the title and background drawing read that value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.UI;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Acts as a navigation container over its own items and as a drop-down whose popup shows the
    /// group's commands.
    /// </summary>
    internal class RibbonGroupLayoutItem : RibbonItemBase, RibbonItemContainer, IRibbonPopupDropDown
    {
        /// <summary>
        /// Per-column grouping of Items built by CalculateFullItemWidth; a new entry starts when
        /// the item kind changes or a forced break occurs, and navigation indexes it by each item's
        /// ColumnIndex.
        /// </summary>
        private IList<RibbonGroupColumnLayoutItem> columns;
        /// <summary>
        /// Holds only the gallery columns from the last CalculateFullItemWidth; null when there are
        /// none, because it is cleared there and created lazily by AddGroupColumn.
        /// </summary>
        internal IList<RibbonGroupColumnLayoutItem> groupColumns;

        /// <summary>
        /// When true the group is drawn collapsed: a single tile with image and title that opens a
        /// popup, with no items laid out or painted.
        /// </summary>
        public bool IsVerticalLayout;

        /// <summary>
        /// Width needed for the title text plus 2 pixels; CalculateFullItemWidth also copies it
        /// into minimumRequiredWidth.
        /// </summary>
        internal int titleRequiredWidth;
        internal int minimumRequiredWidth;
        /// <summary>
        /// Button group height plus 2; compared with titleRequiredWidth in AutoSizeColumns.
        /// </summary>
        internal int collapsedRequiredWidth;
        /// <summary>
        /// requiredWidth of the full column layout from CalculateFullItemWidth, taken before it is
        /// widened for the title.
        /// </summary>
        internal int expandedRequiredWidth;

        /// <summary>
        /// Text rectangle computed by DrawHelper for the collapsed title; Paint draws outlines
        /// around it.
        /// </summary>
        private Rectangle contentTextBounds;
        private bool singleLineTitle;
        /// <summary>
        /// In vertical layout, the measured width of the aggregated-text character, at least 12,
        /// passed to DrawHelper for text bounds and outline drawing.
        /// </summary>
        private int titleHeight;
        /// <summary>
        /// Title bar area along the group's bottom in horizontal layout; Rectangle.Empty in
        /// vertical layout, which makes DrawTitleBar draw nothing and gives it zero height in the
        /// background arithmetic.
        /// </summary>
        private Rectangle titleContentBounds;
        /// <summary>
        /// Recreated by each ComputeLayout when the group shows a dialog button in horizontal
        /// layout, otherwise null; the mouse, key tip and navigation code test it for null.
        /// </summary>
        internal RibbonDialogBoxButtonItem dialogLauncherButton;
        private Ribbon ribbon;
        /// <summary>
        /// Non-null only while a fade runs: EnsurePopupOpacityToTarget creates it and
        /// StopFadeInTimer disposes it.
        /// </summary>
        private Timer popupTimer;
        /// <summary>
        /// Alpha (0–255) for hot-state fills; any value below 255 means a fade is in progress and
        /// sends the title and background down their hot drawing path.
        /// </summary>
        private int popupOpacity;
        /// <summary>
        /// Large-image-sized frame behind the group image; empty when no image is shown.
        /// </summary>
        private Rectangle imageFrameBounds;
        /// <summary>
        /// True from ShowDropDown until the group popup is disposed; picks the pressed look for a
        /// collapsed group.
        /// </summary>
        private bool droppedDown;
        private bool designerItemVisible;

        internal RibbonGroupLayoutItem(RibbonGroup group, Ribbon ribbon, RibbonItemOwner owner)
            : base(group, owner, null)
        {
            if (group != null)
            {
                // The title counts as single-line unless the untitled resource text occurs after
                // the first character; the flag controls the aggregated character in GroupText and
                // how collapsed text is measured.
                singleLineTitle = group.Text.IndexOf(Localization.Resources.Untitled) <= 0;
            }
            this.ribbon = ribbon;
            // Starts fully opaque, the resting value at which no fade is drawn.
            popupOpacity = 255;
        }

        public RibbonGroup Group
        {
            get
            {
                // Null when the underlying item is not a RibbonGroup.
                return Item as RibbonGroup;
            }
        }

        public string GroupText
        {
            get
            {
                // A multi-line title in collapsed form gets the aggregated character appended;
                // every other case returns the plain text.
                if (IsVerticalLayout && !singleLineTitle)
                    return Group.Text + Localization.Resources.AggregatedGroupTextCharacter;

                return Group.Text;
            }
        }

        public bool DesignerItemVisible
        {
            get
            {
                return designerItemVisible;
            }
            set
            {
                // The designer item is forced hidden while the ribbon has popup commands, checked
                // through both the field and the property.
                if (ribbon != null && ribbon.popupCommands != null
                    && ribbon.PopupCommands != null)
                {
                    value = false;
                }
                // Only a real change triggers RefreshLayout, so setting the same value again does
                // no layout work.
                if (designerItemVisible != value)
                {
                    designerItemVisible = value;
                    ribbon.RefreshLayout();
                }
            }
        }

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
                    // Leaving the group also clears the launcher's hot state so it does not stay
                    // highlighted.
                    if (!value && dialogLauncherButton != null)
                    {
                        dialogLauncherButton.Hot = false;
                    }
                    // Fading is started only in horizontal layout.
                    if (!IsVerticalLayout)
                    {
                        this.EnsurePopupOpacityToTarget();
                    }
                }
            }
        }

        public bool DroppedDown
        {
            get
            {
                return droppedDown;
            }
            set
            {
                // Repaints only on change, so a collapsed tile switches between its pressed and
                // normal backgrounds.
                if (droppedDown != value)
                {
                    droppedDown = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Creates groupColumns on first use.
        /// </summary>
        private void AddGroupColumn(RibbonGroupColumnLayoutItem column)
        {
            if (groupColumns == null)
            {
                groupColumns = new List<RibbonGroupColumnLayoutItem>();
            }
            groupColumns.Add(column);
        }

        /// <summary>
        /// Recomputes requiredWidth from the existing Items, which CalculateFullItemWidth must
        /// already have built. In vertical layout the width comes from the title text and the large
        /// image size; otherwise items are packed into columns by height, and if
        /// minimumRequiredWidth exceeds the packed width the group turns vertical and the method
        /// recurses into the vertical branch.
        /// </summary>
        public void CalculateGroupWidth(Graphics g, TextRenderer textRenderer, Font font)
        {
            if (IsVerticalLayout)
            {
                titleHeight = (int)textRenderer.MeasureString(g, Localization.Resources.AggregatedGroupTextCharacter, Group.ForegroundStyle,
                    font, 0, 0).Width;
                // Keeps a floor of 12 pixels for the measured character width.
                if (titleHeight < 12)
                    titleHeight = 12;

                int width = 0;

                // Multi-line titles take their width from DrawHelper's column measurement, and
                // when the laid-out text reaches within 4 pixels of that width one more
                // titleHeight is added.
                if (!singleLineTitle)
                {
                    width = DrawHelper.GetMaxColumnWidth(
                        g, textRenderer, Group, Group.ForegroundStyle,
                        font, 0, titleHeight);

                    // Measured in a box two font lines tall using the ribbon font.
                    RectangleF stringBounds = DrawHelper.CalculateTextBounds(g, Group.Text, new Rectangle(0, 0, width, font.Height * 2), ParentRibbon.Font);
                    if (stringBounds.Right > width - 4)
                    {
                        width += titleHeight;
                    }
                }
                else
                {
                    width = (int)textRenderer.MeasureString(g, Group.Text, Group.ForegroundStyle,
                        font, 0, 0).Width;
                }

                // At least the large image width plus 10; e.g. 32-pixel images and a 25-pixel
                // title give 42.
                if (width > ParentRibbon.LargeImageSize.Width + 10)
                    requiredWidth = width;
                else
                    requiredWidth = ParentRibbon.LargeImageSize.Width + 10;

                textRenderer.CanUseCompatibleText = false;
                return;
            }

            int itemSpace = Group.ItemsSpace;
            int columnWidth = 0;
            // Column capacity in pixels, e.g. SmallItemHeight 22 and MaxItemRows 3 give 66.
            int maxColumnHeight = ParentRibbon.SmallItemHeight * ParentRibbon.MaxItemRows;
            int columnHeight = 0;
            int totalWidth = 0;

            foreach (RibbonItemLayoutItemBase item in Items)
            {
                item.CalculateFullItemWidth(g, textRenderer, font);

                int itemHeight = GetItemHeight(item, maxColumnHeight);
                // The item does not fit below the current column: the column's width and one gap
                // go into the total and a new column starts with this item.
                if (columnHeight + itemHeight > maxColumnHeight)
                {
                    totalWidth += columnWidth + itemSpace;
                    columnHeight = itemHeight;
                    columnWidth = item.requiredWidth;
                }
                else if (item.requiredWidth > columnWidth)
                {
                    columnWidth = item.requiredWidth;
                    columnHeight += itemHeight + itemSpace;
                }
                else
                {
                    columnHeight += itemHeight + itemSpace;
                }
                // Each item is given the group's current bottom edge.
                item.GroupBottom = bounds.Bottom;
            }
            if (dialogLauncherButton != null)
            {
                dialogLauncherButton.GroupBottom = bounds.Bottom;
            }
            // Adds the last, still open column; an empty group keeps totalWidth at 0.
            if (columnWidth > 0)
                totalWidth += columnWidth;

            // The title needs more room than the items, so the group switches to collapsed form;
            // the recursive call takes the vertical branch and returns, so it goes only one level
            // deep.
            if (minimumRequiredWidth > totalWidth)
            {
                IsVerticalLayout = true;
                CalculateGroupWidth(g, textRenderer, font);
                return;
            }
            // Adds 4 pixels of padding, e.g. columns of 40 and 60 with a gap of 2 give 102 + 4 =
            // 106.
            requiredWidth = totalWidth + 4;
        }

        /// <summary>
        /// Invalidates and synchronously repaints the given rectangle of the hosting control when
        /// one is attached.
        /// </summary>
        private void InvalidateBounds(Rectangle rect)
        {
            if (ParentRibbon != null && ParentRibbon.ParentControl != null)
            {
                ParentRibbon.ParentControl.Invalidate(rect);
                ParentRibbon.ParentControl.Update();
            }
        }

        /// <summary>
        /// Moves keyboard focus into the column at columnIndex, keeping the row given by
        /// relativeIndex where it can; forward counts rows from the top, backward from the bottom.
        /// Separators are skipped by recursing into the following column in the same direction, an
        /// item inside another container hands over to that container, and a container item selects
        /// its own first or last item. Returns false when columnIndex falls outside columns.
        /// </summary>
        public bool MoveToNextColumn(int columnIndex, int relativeIndex, bool forward)
        {
            if (columnIndex < columns.Count && columnIndex >= 0)
            {
                RibbonGroupColumnLayoutItem column = columns[columnIndex];
                int maxIndex = ParentRibbon.MaxItemRows - 1;
                // For columns with more than MaxItemRows + 1 items whose count is not a multiple
                // of 3, the highest row becomes count % 3; with MaxItemRows 3, a 7-item column
                // gives 5 > 2 and 7 % 3 = 1, so rows above 1 clamp to 1, while a 4-item column
                // keeps 2.
                if (column.Items.Count - 2 > maxIndex && column.Items.Count % 3 != 0)
                {
                    maxIndex = column.Items.Count % 3;
                }
                if (relativeIndex > maxIndex)
                {
                    relativeIndex = maxIndex;
                }
                // Short columns clamp to their last item.
                if (relativeIndex > column.Items.Count - 1)
                {
                    relativeIndex = column.Items.Count - 1;
                }
                // A large-button column is entered at its first item whatever row was asked for.
                if (column.CommandType == CommandType.LargeButton)
                {
                    relativeIndex = 0;
                }

                RibbonItemLayoutItemBase item;
                if (forward)
                {
                    item = column.Items[relativeIndex];
                }
                else
                {
                    // Backward entry counts from the bottom; when the count leaves a partial block
                    // of rows the index moves one step toward the last item. E.g. 4 items,
                    // MaxItemRows 3, relativeIndex 1: remainder 1 < 3, the index drops to 0 and
                    // item 4 − 0 − 1 = 3, the last one, is chosen.
                    int remainder = column.Items.Count % 3;
                    if (relativeIndex > 0 && remainder > 0 && ParentRibbon.MaxItemRows > remainder)
                    {
                        relativeIndex--;
                    }
                    item = column.Items[column.Items.Count - relativeIndex - 1];
                }

                // Separators can't take focus, so the same row is tried in the next column over.
                if (item.Command is SeparatorCommand)
                {
                    if (forward)
                    {
                        return MoveToNextColumn(columnIndex + 1, relativeIndex, forward);
                    }
                    return MoveToNextColumn(columnIndex - 1, relativeIndex, forward);
                }

                // The item sits inside a nested container, which picks its own entry point.
                if (item.Parent is RibbonItemContainer && item.Parent != this)
                {
                    if (forward)
                    {
                        return ((RibbonItemContainer)item.Parent).MoveRight(null);
                    }
                    return ((RibbonItemContainer)item.Parent).MoveLeft(null);
                }

                if (item is RibbonItemContainer)
                {
                    if (forward)
                    {
                        return ((RibbonItemContainer)item).SelectFirstItem();
                    }
                    return ((RibbonItemContainer)item).SelectLastItem();
                }

                // A plain item becomes the ribbon's active input item directly.
                ParentRibbon.ActiveInputItem = item;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The key tip is centred horizontally on the group and hangs from its bottom edge; e.g.
        /// bounds X 100, width 60 and a tip 10 wide give x 125.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, TextRenderer textRenderer, Font font, string keyTip)
        {
            int width = (int)textRenderer.MeasureString(g, keyTip, font, 0, 0).Width;
            int x = bounds.X + (bounds.Width - width) / 2;
            int y = bounds.Bottom - 1;
            return new Point(x, y);
        }

        /// <summary>
        /// Rebuilds Items and columns from the group's visible commands, measuring each and packing
        /// them top to bottom into columns no taller than SmallItemHeight × MaxItemRows. Alongside
        /// the pixel packing it groups items into RibbonGroupColumnLayoutItem columns by kind and
        /// stamps each item with its ColumnIndex and a row number cycling 0 to MaxItemRows − 1. It
        /// resets IsVerticalLayout and finally records the expanded, title, minimum and collapsed
        /// widths used by later sizing passes.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, TextRenderer textRenderer, Font font)
        {
            Items = new List<RibbonItemLayoutItemBase>();
            IsVerticalLayout = false;

            RibbonItemLayoutItemBase item;
            int itemSpace = Group.ItemsSpace;
            int columnWidth = 0;
            int maxColumnHeight = ParentRibbon.SmallItemHeight * ParentRibbon.MaxItemRows;
            int columnHeight = 0;
            int totalWidth = 0;
            int rowIndex = 0;
            columns = new List<RibbonGroupColumnLayoutItem>();
            // Cleared so only gallery columns found in this pass end up in it.
            groupColumns = null;
            RibbonGroupColumnLayoutItem column = null;
            // Set when a height overflow must also start a new column object although the item
            // kind has not changed.
            bool startNewColumn = false;
            // Latches once any button group or container control is seen; after that every height
            // overflow forces a new column object.
            bool hasCompositeItems = false;

            foreach (CommandBase command in Group.Commands)
            {
                if (command.Visible)
                {
                    item = base.CreateLayoutItem(command);
                    item.CalculateFullItemWidth(g, textRenderer, font);

                    int itemHeight = GetItemHeight(item, maxColumnHeight);
                    // Overflow closes the pixel column, resets the row counter and carries the
                    // item's height plus one gap into the new column.
                    if (columnHeight + itemHeight > maxColumnHeight)
                    {
                        rowIndex = 0;
                        totalWidth += columnWidth + itemSpace;
                        columnHeight = itemHeight + itemSpace;
                        if (column != null)
                        {
                            column.Width = columnWidth;
                            // A forced break also applies when the overflowing item is a container
                            // control, or a button group whose height differs from the ribbon's
                            // standard button group height.
                            if (hasCompositeItems || item.CommandType == CommandType.ContainerControl ||
                                (item.CommandType == CommandType.ButtonGroup && itemHeight != ribbon.GetButtonGroupHeight()))
                            {
                                startNewColumn = true;
                            }
                        }
                        columnWidth = item.requiredWidth;
                    }
                    else if (item.requiredWidth > columnWidth)
                    {
                        columnWidth = item.requiredWidth;
                        columnHeight += itemHeight + itemSpace;
                    }
                    else
                    {
                        columnHeight += itemHeight + itemSpace;
                    }

                    CommandType columnType = item.CommandType;
                    // Button groups and container controls are filed as small-button columns, so
                    // they share a column object with neighbouring small buttons unless a forced
                    // break occurs.
                    if (columnType == CommandType.ButtonGroup || columnType == CommandType.ContainerControl)
                    {
                        hasCompositeItems = true;
                        columnType = CommandType.SmallButton;
                    }

                    // A new column object starts at the first item, on a change of kind, or on a
                    // forced break; a previous column still without a width takes the running
                    // pixel width.
                    if (column == null || columnType != column.CommandType || startNewColumn)
                    {
                        startNewColumn = false;
                        if (column != null && column.Width <= 0)
                        {
                            column.Width = columnWidth;
                        }
                        rowIndex = 0;
                        column = new RibbonGroupColumnLayoutItem(ribbon, columnType);
                        columns.Add(column);
                        // Gallery columns are also tracked in groupColumns.
                        if (columnType == CommandType.Gallery)
                        {
                            AddGroupColumn(column);
                        }
                    }

                    // The row wraps to 0 after MaxItemRows items, so with 3 rows the fourth item
                    // placed in a column is row 0 again.
                    item.RelativeColumnIndex = rowIndex;
                    item.ColumnIndex = columns.Count - 1;
                    column.Items.Add(item);
                    Items.Add(item);
                    rowIndex++;
                    if (rowIndex >= ParentRibbon.MaxItemRows)
                    {
                        rowIndex = 0;
                    }
                }
            }

            // The last column object receives the final pixel width.
            if (column != null)
            {
                column.Width = columnWidth;
            }

            // Container controls are stretched to their column's full width; ComputeColumnLayout
            // lays them out with this layoutWidth.
            foreach (RibbonGroupColumnLayoutItem groupColumn in columns)
            {
                foreach (RibbonItemLayoutItemBase columnItem in groupColumn.Items)
                {
                    if (columnItem.CommandType == CommandType.ContainerControl)
                    {
                        columnItem.layoutWidth = groupColumn.Width;
                    }
                }
            }

            // In design mode a designer item is appended after the commands and packed by the same
            // height rules, but only its own kind decides a column break and it never forces one.
            if (DesignerItemVisible && ParentRibbon.IsDesignMode())
            {
                item = new RibbonGroupDesignerItem(ribbon, this);
                item.CalculateFullItemWidth(g, textRenderer, font);

                int designerItemHeight = GetItemHeight(item, maxColumnHeight);
                if (columnHeight + designerItemHeight > maxColumnHeight)
                {
                    rowIndex = 0;
                    totalWidth += columnWidth + itemSpace;
                    columnHeight = designerItemHeight + itemSpace;
                    columnWidth = item.requiredWidth;
                }
                else if (item.requiredWidth > columnWidth)
                {
                    columnWidth = item.requiredWidth;
                    columnHeight += designerItemHeight + itemSpace;
                }
                else
                {
                    columnHeight += designerItemHeight + itemSpace;
                }

                CommandType designerType = item.CommandType;
                if (column == null || designerType != column.CommandType)
                {
                    rowIndex = 0;
                    column = new RibbonGroupColumnLayoutItem(ribbon, designerType);
                    columns.Add(column);
                }

                item.RelativeColumnIndex = rowIndex;
                item.ColumnIndex = columns.Count - 1;
                column.Items.Add(item);
                Items.Add(item);
                rowIndex++;
                if (rowIndex >= ParentRibbon.MaxItemRows)
                {
                    rowIndex = 0;
                }
            }

            // Adds the last open pixel column.
            if (columnWidth > 0)
                totalWidth += columnWidth;

            // Padding of 4, plus 4 more because IsVerticalLayout was reset at the top; e.g.
            // totalWidth 102 gives 110, which is kept as expandedRequiredWidth.
            requiredWidth = totalWidth + 4;
            if (!IsVerticalLayout)
                requiredWidth += 4;
            expandedRequiredWidth = requiredWidth;

            // Title width is the measured GroupText plus 1 pixel, and 2 more in vertical layout.
            int textWidth = (int)textRenderer.MeasureString(g, GroupText, Group.ForegroundStyle, font, 0, 0).Width + 1;
            if (IsVerticalLayout)
                textWidth += 2;

            // E.g. text measuring 80 gives textWidth 81 and titleRequiredWidth 83; the required
            // width is then raised to at least that.
            titleRequiredWidth = textWidth + 2;
            minimumRequiredWidth = titleRequiredWidth;
            // The collapsed tile is the button group height plus 2 wide.
            collapsedRequiredWidth = ribbon.GetButtonGroupHeight() + 2;
            if (titleRequiredWidth > requiredWidth)
                requiredWidth = titleRequiredWidth;
        }

        /// <summary>
        /// Places the group in the given rectangle: the image frame for collapsed groups or when
        /// showImage is set, then either the bottom title bar with its launcher or the collapsed
        /// title text, then bounds, then the item columns and optional centring. bounds is assigned
        /// before the column layout because ComputeColumnLayout starts from it.
        /// </summary>
        public override void ComputeLayout(Graphics g, TextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (showImage || IsVerticalLayout)
            {
                imageFrameBounds = new Rectangle(left,
                                  top + 5,
                                  ParentRibbon.LargeImageSize.Width,
                                  ParentRibbon.LargeImageSize.Height);

                Size smallImageSize = ParentRibbon.SmallImageSize;
                // The small image is centred in the frame above a band of 20% of the frame height
                // plus 1; e.g. a 32×32 frame and 16×16 image give pushHeight 7 and offsets x 8, y
                // (32 − 16 − 7) / 2 = 4. DrawImageBackGround paints that band.
                int pushHeight = (int)(imageFrameBounds.Height * 0.2) + 1;
                imageBounds = new Rectangle(imageFrameBounds.X + (imageFrameBounds.Width - smallImageSize.Width) / 2,
                                  imageFrameBounds.Y + (imageFrameBounds.Height - smallImageSize.Height - pushHeight) / 2,
                                  smallImageSize.Width,
                                  smallImageSize.Height);
            }
            else
            {
                imageFrameBounds = Rectangle.Empty;
                imageBounds = Rectangle.Empty;
            }

            int titleWidth = 0;
            if (!IsVerticalLayout)
            {
                titleWidth = width;
                // The title bar spans the width minus one pixel each side and sits
                // GroupTitleHeight above the bottom.
                titleContentBounds = new Rectangle(left + 1, top + itemHeight - ribbon.GroupTitleHeight - 1,
                                  width - 2, ribbon.GroupTitleHeight);

                if (Group.DialogButtonVisible)
                {
                    dialogLauncherButton = new RibbonDialogBoxButtonItem(ParentRibbon, this);
                    // 15×14 launcher 17 pixels in from the right edge, centred on the title bar;
                    // the title text loses 18 pixels to make room.
                    dialogLauncherButton.bounds = new Rectangle(left + width - 17,
                                  titleContentBounds.Top + (titleContentBounds.Height - 16) / 2, 15, 14);
                    titleWidth -= 18;
                }
                else
                {
                    dialogLauncherButton = null;
                }

                // The title text rectangle is one pixel taller than the title bar and keeps the
                // shortened width.
                textBounds = new Rectangle(left, top + itemHeight - ribbon.GroupTitleHeight - 1,
                           titleWidth, ribbon.GroupTitleHeight + 1);
            }
            else
            {
                //Calculate Title dimensions
                titleWidth = (int)textRenderer.MeasureString(g, GroupText, Group.ForegroundStyle,
                    ParentRibbon.Font, 0, 0).Width;
                dialogLauncherButton = null;

                titleWidth = width;
                // The collapsed title starts 12 pixels below the large image and gets two font
                // lines of height.
                textBounds = new Rectangle(left, top + ParentRibbon.LargeImageSize.Height + 12,
                                 titleWidth, ParentRibbon.Font.Height * 2);
                // The style's font is fetched for measuring and reset right after the text bounds
                // are computed.
                Font groupFont = Group.ForegroundStyle.GetFont(ParentRibbon.Font);

                contentTextBounds = DrawHelper.CalculateTextBounds(g, textRenderer, Group.Text, textBounds,
                    groupFont, titleHeight, singleLineTitle);
                Group.ForegroundStyle.ResetFont();

                // Items are neither laid out nor painted in this form, so their controls are
                // removed and the title bar rectangle is emptied.
                RemoveItemControls();
                titleContentBounds = Rectangle.Empty;
            }

            bounds = new Rectangle(left, top, width, itemHeight);

            //Calculate content dimensions.
            if (!IsVerticalLayout)
            {
                ComputeColumnLayout(g, textRenderer, width);

                // Optional vertical centring of the items inside each column.
                if (Group.CenterItems)
                    CenterItemsInColumns();
            }

            // Re-centres the image horizontally when the layout is vertical.
            CalculateContentBounds();
        }

        /// <summary>
        /// Positions Items column by column starting 4 pixels in and 2 pixels down from the group's
        /// top-left. A new column starts when the next item's bottom would pass top +
        /// maxColumnHeight + 2, moving x right by the widest item of the previous column plus
        /// ItemsSpace. Items shorter than SmallItemHeight still advance y by a full small row.
        /// </summary>
        private void ComputeColumnLayout(Graphics g, TextRenderer textRenderer, int width)
        {
            //Apply custom position for columns
            int customColumnX = this.bounds.Left + 4;
            int customColumnY = this.bounds.Top + 2;
            int itemSpace = this.Group.ItemsSpace;
            int columnWidth = 0;
            int maxColumnHeight = ParentRibbon.SmallItemHeight * ParentRibbon.MaxItemRows;

            foreach (RibbonItemLayoutItemBase item in Items)
            {
                int componentHeight = GetItemHeight(item, ParentRibbon.SmallItemHeight * ParentRibbon.MaxItemRows);
                // E.g. maxColumnHeight 66, top 0, spacing 0: items 22 high go to y 2, 24 and 46
                // (46 + 22 = 68 is not past 68), and a fourth at y 68 wraps to a new column.
                if (customColumnY + componentHeight > this.bounds.Top + maxColumnHeight + 2)
                {
                    customColumnY = this.bounds.Top + 2;
                    customColumnX += columnWidth + itemSpace;
                    columnWidth = 0;
                }

                item.GroupBottom = bounds.Bottom;
                item.ComputeLayout(g, textRenderer,
                    customColumnX, customColumnY, item.layoutWidth, componentHeight);
                // The minimum step is one small row, applied after ComputeLayout so the item keeps
                // its own height.
                if (componentHeight < ParentRibbon.SmallItemHeight)
                    componentHeight = ParentRibbon.SmallItemHeight;

                customColumnY += componentHeight + itemSpace;

                // Column width follows the laid-out bounds, not requiredWidth.
                if (item.bounds.Width > columnWidth)
                    columnWidth = item.bounds.Width;
            }

            // The launcher also learns the group's bottom edge.
            if (dialogLauncherButton != null)
            {
                dialogLauncherButton.GroupBottom = bounds.Bottom;
            }
        }

        /// <summary>
        /// Centres each column's items within the full column height using the group's item
        /// spacing.
        /// </summary>
        private void CenterItemsInColumns()
        {
            int maxColumnHeight = ParentRibbon.SmallItemHeight * ParentRibbon.MaxItemRows;
            foreach (RibbonGroupColumnLayoutItem column in columns)
            {
                column.CenterItems(maxColumnHeight, this.Group.ItemsSpace);
            }
        }

        /// <summary>
        /// Returns false for a minimized ribbon or a missing group, and true at once when the title
        /// alone is wider than both the expanded and collapsed widths. Otherwise, in horizontal
        /// layout with AllowAutoSizeItems, it returns true on the first column whose
        /// AutoSizeColumnItems reports true and stops there.
        /// </summary>
        public bool AutoSizeColumns(bool respectMaximumWidth)
        {
            if (ribbon != null && ribbon.IsMinimized())
                return false;

            if (Group == null)
                return false;

            if (titleRequiredWidth > expandedRequiredWidth && titleRequiredWidth > collapsedRequiredWidth)
                return true;

            if (Group.AllowAutoSizeItems && !IsVerticalLayout)
            {
                foreach (RibbonGroupColumnLayoutItem column in columns)
                {
                    if (column.AutoSizeColumnItems(respectMaximumWidth))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches columns from last to first, applies one size step to the first column that can
        /// auto-size and recomputes the group width, so at most one column changes per call. With
        /// sizeColumns set the group is then forced into collapsed form and its width recomputed
        /// through the vertical branch.
        /// </summary>
        public void AdjustGroupWidth(Graphics g, TextRenderer textRenderer, bool sizeColumns, Font font)
        {
            if (Group == null)
                return;

            if (Group.AllowAutoSizeItems)
            {
                // Right to left, so the rightmost eligible column is adjusted first.
                for (int i = columns.Count - 1; i >= 0; i--)
                {
                    RibbonGroupColumnLayoutItem column = columns[i];

                    if (column.AutoSizeColumnItems(true))
                    {
                        column.AdjustColumnWidth();
                        CalculateGroupWidth(g, textRenderer, font);
                        break;
                    }
                }
            }

            if (sizeColumns)
            {
                IsVerticalLayout = true;
                CalculateGroupWidth(g, textRenderer, font);
            }
        }

        /// <summary>
        /// Only collapsed groups recentre; e.g. width 60 puts a 32-pixel frame at bounds.X + 14 and
        /// a 16-pixel image at bounds.X + 22.
        /// </summary>
        private void CalculateContentBounds()
        {
            if (IsVerticalLayout)
            {
                int width = this.bounds.Width;
                int left = 0;

                if (!imageFrameBounds.IsEmpty)
                {
                    left = (width - imageBounds.Width) / 2;
                    left += this.bounds.X;
                    imageBounds.X = left;

                    left = (width - imageFrameBounds.Width) / 2;
                    left += this.bounds.X;
                    imageFrameBounds.X = left;
                }
            }
        }

        /// <summary>
        /// Asks the ribbon's popup manager to close every popup except this group's.
        /// </summary>
        public void ClosePopups()
        {
            if (ribbon != null)
            {
                RibbonPopupManager popupManager = ribbon.popupManager;
                popupManager.CloseOtherPopups(this);
            }
        }

        /// <summary>
        /// Closes other popups, marks the group dropped down and opens a popup with the group's
        /// commands at the group's top-left in screen coordinates.
        /// </summary>
        public void ShowDropDown()
        {
            ClosePopups();
            DroppedDown = true;
            RibbonGroupPopup popup = new RibbonGroupPopup(ribbon, Group.Commands, this, Group);
            // The disposed handler is what clears DroppedDown again.
            popup.Disposed += new EventHandler(popup_Disposed);
            popup.ShowPopup(ParentRibbon.PointToScreen(new Point(bounds.X, bounds.Top)));
        }

        private void popup_Disposed(object sender, EventArgs e)
        {
            DroppedDown = false;
        }

        /// <summary>
        /// Paints the horizontal title bar: the plain gradient, or while hot or fading the hot
        /// gradient at popupOpacity alpha, then a faint left edge line, the centred title text and
        /// the dialog launcher.
        /// </summary>
        private void DrawTitleBar(Graphics g, TextRenderer textRenderer, Appearance appearance, Font font, Color foreColor)
        {
            Rectangle brushBounds = titleContentBounds;
            // The brush rectangle starts one pixel above the fill, shifting the gradient upward.
            brushBounds.Y -= 1;
            if (brushBounds.Width <= 0 || brushBounds.Height <= 0)
                return;

            // An empty title bar, as in vertical layout, draws nothing.
            if (titleContentBounds.Width <= 0 || titleContentBounds.Height <= 0)
                return;

            if (Hot || popupOpacity != 255)
            {
                // Partly transparent hot colours need the plain gradient underneath.
                if (popupOpacity < 255)
                {
                    using (Brush brush = new LinearGradientBrush(brushBounds, appearance.StartColor, appearance.EndColor, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, titleContentBounds);
                    }
                }

                using (Brush hotBrush = new LinearGradientBrush(brushBounds, Color.FromArgb(popupOpacity, appearance.TitleHotStartColor),
                    Color.FromArgb(popupOpacity, appearance.TitleHotEndColor), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(hotBrush, titleContentBounds);
                }

                using (Pen linePen = new Pen(Color.FromArgb(10, Color.White)))
                {
                    // Both points share X, so this is a vertical line down the bar's left edge;
                    // alpha 10 when hot, 30 otherwise.
                    g.DrawLine(linePen, titleContentBounds.Left, titleContentBounds.Y, titleContentBounds.X, titleContentBounds.Bottom - 1);
                }
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(brushBounds, appearance.StartColor, appearance.EndColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, titleContentBounds);
                }

                using (Pen linePen = new Pen(Color.FromArgb(30, Color.White)))
                {
                    g.DrawLine(linePen, titleContentBounds.Left, titleContentBounds.Y, titleContentBounds.X, titleContentBounds.Bottom - 1);
                }
            }

            textRenderer.StringAlignment = StringAlignment.Center;
            textRenderer.LineAlignment = StringAlignment.Center;
            // Long titles are cut with an ellipsis inside textBounds.
            textRenderer.Trimming = StringTrimming.EllipsisCharacter;

            textRenderer.DrawString(g, GroupText, textBounds,
                Group.ForegroundStyle, font, foreColor, appearance.HighlightTextColor, Item.IsEnabled);

            // Relies on ComputeLayout having created the launcher for a visible dialog button.
            if (Group.DialogButtonVisible)
            {
                dialogLauncherButton.Paint(g, textRenderer, appearance, font, foreColor, Rectangle.Empty);
            }
        }

        /// <summary>
        /// Fills the collapsed tile with two vertical gradients, a top band of 20% of the height
        /// minus 3 and the rest below. E.g. bounds height 90 inflates to 86; titleContentBounds is
        /// empty here, so height is 87 and topHeight is (int)17.4 − 3 = 14.
        /// </summary>
        private void FillVerticalGroupBackground(Graphics g, Appearance appearance)
        {
            Rectangle r = bounds;
            r.Inflate(-2, -2);
            int height = r.Height - titleContentBounds.Height + 1;
            int topHeight = (int)(height * 0.2) - 3;

            Rectangle topBounds = new Rectangle(r.X, r.Y, r.Width, topHeight);
            Rectangle bottomBounds = new Rectangle(r.X, topBounds.Bottom, r.Width, height - topHeight);

            Brush topBrush = new LinearGradientBrush(topBounds, appearance.CollapsedTopStartColor, appearance.CollapsedTopEndColor, LinearGradientMode.Vertical);
            // The bottom brush covers the band grown by one pixel at top and bottom.
            Brush bottomBrush = new LinearGradientBrush(Rectangle.Inflate(bottomBounds, 0, 1), appearance.CollapsedBottomStartColor, appearance.CollapsedBottomEndColor, LinearGradientMode.Vertical);

            g.FillRectangle(topBrush, topBounds);
            g.FillRectangle(bottomBrush, bottomBounds);

            topBrush.Dispose();
            bottomBrush.Dispose();
        }

        /// <summary>
        /// Hot fill at popupOpacity alpha: a 20% top band and the rest down to the title bar, using
        /// collapsed or normal colour sets according to the layout.
        /// </summary>
        private void FillHotGroupBackground(Graphics g, Appearance appearance)
        {
            Rectangle r = bounds;
            r.Inflate(-1, -2);
            int height = r.Height - titleContentBounds.Height + 1;
            int topHeight = (int)(height * 0.2);

            Rectangle topBounds = new Rectangle(r.X, r.Y, r.Width, topHeight);
            Rectangle bottomBounds = new Rectangle(r.X, topBounds.Bottom, r.Width, height - topHeight);

            Brush topBrush;
            Brush bottomBrush;
            if (IsVerticalLayout)
            {
                topBrush = new LinearGradientBrush(topBounds, Color.FromArgb(popupOpacity, appearance.CollapsedHotTopColor),
                    Color.FromArgb(popupOpacity, appearance.CollapsedHotTopColor), LinearGradientMode.Vertical);
                bottomBrush = new LinearGradientBrush(bottomBounds, Color.FromArgb(popupOpacity, appearance.CollapsedHotBottomStartColor),
                    Color.FromArgb(popupOpacity, appearance.CollapsedHotBottomEndColor), LinearGradientMode.Vertical);
            }
            else
            {
                topBrush = new LinearGradientBrush(topBounds, Color.FromArgb(popupOpacity, appearance.HotTopStartColor),
                    Color.FromArgb(popupOpacity, appearance.HotTopEndColor), LinearGradientMode.Vertical);
                // In horizontal layout the bottom gradient is anchored one pixel higher than its
                // fill; the rectangle is restored before filling.
                bottomBounds.Y -= 1;
                bottomBrush = new LinearGradientBrush(bottomBounds, Color.FromArgb(popupOpacity, appearance.HotBottomStartColor),
                    Color.FromArgb(popupOpacity, appearance.HotBottomEndColor), LinearGradientMode.Vertical);
                bottomBounds.Y += 1;
            }

            g.FillRectangle(topBrush, topBounds);
            g.FillRectangle(bottomBrush, bottomBounds);

            topBrush.Dispose();
            bottomBrush.Dispose();
        }

        /// <summary>
        /// Draws the hot look: fill, rounded border and a white inner highlight. While a fade runs,
        /// the border falls back to the normal colours of the current layout.
        /// </summary>
        private void DrawHotGroupBackground(Graphics g, Appearance appearance)
        {
            FillHotGroupBackground(g, appearance);

            Color borderStart = appearance.HotBorderStartColor;
            Color borderEnd = appearance.HotBorderEndColor;

            if (IsVerticalLayout)
            {
                borderStart = appearance.CollapsedHotBorderStartColor;
                borderEnd = appearance.CollapsedHotBorderEndColor;
            }

            if (popupOpacity < 255)
            {
                if (!IsVerticalLayout)
                {
                    borderStart = appearance.BorderStartColor;
                    borderEnd = appearance.BorderEndColor;
                }
                else
                {
                    borderStart = appearance.CollapsedBorderStartColor;
                    borderEnd = appearance.CollapsedBorderEndColor;
                }
            }

            Rectangle brushBounds = bounds;
            brushBounds.Height += 1;

            LinearGradientBrush borderBrush = new LinearGradientBrush(brushBounds, borderStart, borderEnd, LinearGradientMode.Vertical);
            Pen borderPen = new Pen(borderBrush);

            Rectangle r = bounds;
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath gp = new GraphicsPath();
            // 6-pixel corner arcs joined by straight edges trace a rounded rectangle whose right
            // and bottom edges lie one pixel inside bounds.
            gp.AddArc(r.X, r.Y, 6, 6, -180, 90);
            gp.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            gp.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            gp.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            gp.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            gp.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            gp.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
            gp.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);

            g.DrawPath(borderPen, gp);
            gp.Dispose();
            r.Inflate(-1, -1);

            g.SmoothingMode = oldMode;

            LinearGradientBrush highlightBrush = new LinearGradientBrush(brushBounds, Color.FromArgb(125, Color.White),
                Color.FromArgb(125, Color.White), LinearGradientMode.Vertical);
            Pen highlightPen = new Pen(highlightBrush);

            // For the blue scheme or the enum's default value the highlight is a full inner ring;
            // other schemes skip the bottom edge and stop the sides above the title bar.
            if (ribbon.Office2007ColorScheme == Office2007ColorScheme.Blue ||
                ribbon.Office2007ColorScheme == default(Office2007ColorScheme))
            {
                g.DrawLine(highlightPen, r.X + 1, r.Y, r.Right - 2, r.Y);
                g.DrawLine(highlightPen, r.Right - 1, r.Y + 1, r.Right - 1, r.Bottom - 2);
                g.DrawLine(highlightPen, r.Right - 2, r.Bottom - 1, r.X + 1, r.Bottom - 1);
                g.DrawLine(highlightPen, r.X, r.Bottom - 2, r.X, r.Y + 1);
            }
            else
            {
                g.DrawLine(highlightPen, r.X + 1, r.Y, r.Right - 2, r.Y);
                g.DrawLine(highlightPen, r.Right - 1, r.Y + 1, r.Right - 1, r.Bottom - 2 - titleContentBounds.Height);
                g.DrawLine(highlightPen, r.X, r.Bottom - 2 - titleContentBounds.Height, r.X, r.Y + 1);
            }

            highlightBrush.Dispose();
            highlightPen.Dispose();
            borderBrush.Dispose();
            borderPen.Dispose();
        }

        /// <summary>
        /// Pressed look of a collapsed group while its popup is open: a top gradient band about 20%
        /// of the height, a lower band, a 4-pixel shadow fading down from the top, then the rounded
        /// outer border and a soft inner highlight on the left and bottom.
        /// </summary>
        public void DrawSelectedVerticalGroupBackground(Graphics g, Appearance colorScheme)
        {
            Rectangle r;
            SmoothingMode oldMode = g.SmoothingMode;

            // Draw outer line
            GraphicsPath path = new GraphicsPath();
            path.AddArc(bounds.X, bounds.Y, 6, 6, -180, 90);
            path.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
            path.AddArc(bounds.Right - 7, bounds.Y, 6, 6, -90, 90);
            path.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 3);
            path.AddArc(bounds.Right - 7, bounds.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(bounds.Right - 3, bounds.Bottom - 1, bounds.X + 2, bounds.Bottom - 1);
            path.AddArc(bounds.X, bounds.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(bounds.X, bounds.Bottom - 3, bounds.X, bounds.Y + 2);

            g.SmoothingMode = SmoothingMode.None;

            Rectangle titleBack = bounds;
            titleBack.Inflate(-1, -1);
            // E.g. height 90 gives Math.Round(18) − 1 = 17.
            int titleHeight = Convert.ToInt32(Math.Round(bounds.Height * 0.2f)) - 1;
            titleBack = new Rectangle(titleBack.X, titleBack.Y,
            titleBack.Width, titleHeight + 1);

            Rectangle titleBrushRect = titleBack;
            titleBrushRect.Y -= 1;
            titleBrushRect.Height += 2;

            Brush b1 = new LinearGradientBrush(titleBrushRect, colorScheme.LowGradientColor, colorScheme.HighGradientColor, LinearGradientMode.Vertical);
            titleBack.Height += 1;
            g.FillRectangle(b1, titleBack);
            b1.Dispose();

            // The lower band runs from the end of the top band to 2 pixels above the bottom.
            titleBack = Rectangle.FromLTRB(titleBack.X, titleBack.Y + titleHeight, titleBack.Right, bounds.Bottom - 2);
            titleBrushRect = titleBack;
            b1 = new LinearGradientBrush(titleBrushRect, colorScheme.RaftingLowGradientColor, colorScheme.RaftingHighGradientColor, LinearGradientMode.Vertical);
            titleBack.Y += 1;
            g.FillRectangle(b1, titleBack);
            b1.Dispose();

            r = bounds;
            r.Inflate(-1, 0);
            r.Height = 4;
            LinearGradientBrush lgb3 = new LinearGradientBrush(r,
                colorScheme.BorderFace,
                Color.FromArgb(0, colorScheme.BorderFace), LinearGradientMode.Vertical);

            // The blend ramps from the border colour at the top to transparent across the 4
            // pixels.
            Blend blend = new Blend();
            blend.Positions = new float[] { 0.0f, 0.25f, 0.50f, 0.75f, 1 };
            blend.Factors = new float[] { 0f, 0.3f, 0.66f, 0.9f, 1f };
            lgb3.Blend = blend;

            r.Height -= 1;
            r.Y += 1;
            g.FillRectangle(lgb3, r);
            lgb3.Dispose();

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw outer line
            r = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, bounds.Height + 2);
            LinearGradientBrush lgb2 = new LinearGradientBrush(r, colorScheme.Border1, colorScheme.Border2, LinearGradientMode.Vertical);
            using (Pen linePen = new Pen(lgb2))
            {
                g.DrawPath(linePen, path);
                path.Dispose();
            }
            lgb2.Dispose();

            // Draw inner line/highlight
            lgb2 = new LinearGradientBrush(r, Color.FromArgb(40, Color.White),
                Color.FromArgb(8, Color.White), LinearGradientMode.Vertical);
            // Focuses the highlight blend at 20% of the height.
            lgb2.SetSigmaBellShape(0.2f, 0.5f);
            using (Pen linePen2 = new Pen(lgb2))
            {
                g.DrawLine(linePen2, bounds.X + 1, bounds.Y + 2, bounds.X + 1, bounds.Bottom - 3);
            }
            Rectangle bottomRect = new Rectangle(bounds.X + 1, bounds.Bottom - 2, bounds.Width - 2, 2);
            // Two-pixel highlight strip along the bottom inside the border.
            g.FillRectangle(lgb2, bottomRect);
            lgb2.Dispose();

            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Normal collapsed tile: the hot drawing when hot, otherwise the two-band fill, a rounded
        /// border in collapsed colours and an inner white ring fading from alpha 125 to 40.
        /// </summary>
        internal void DrawVerticalGroupBackground(Graphics g, Appearance colorScheme)
        {
            if (Hot)
            {
                DrawHotGroupBackground(g, colorScheme);
                return;
            }

            this.FillVerticalGroupBackground(g, colorScheme);

            Color outerStart = colorScheme.CollapsedBorderStartColor;
            Color outerEnd = colorScheme.CollapsedBorderEndColor;

            Rectangle r = this.bounds;
            r.Height += 1;

            LinearGradientBrush borderBrush = new LinearGradientBrush(r, outerStart, outerEnd, LinearGradientMode.Vertical);
            LinearGradientBrush highlightBrush = new LinearGradientBrush(r, Color.FromArgb(125, Color.White),
                Color.FromArgb(40, Color.White), LinearGradientMode.Vertical);
            Pen borderPen = new Pen(borderBrush);

            Rectangle outerBorder = this.bounds;
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath po = new GraphicsPath();
            po.AddArc(outerBorder.X, outerBorder.Y, 6, 6, -180, 90);
            po.AddLine(outerBorder.X + 2, outerBorder.Y, outerBorder.Right - 3, outerBorder.Y);
            po.AddArc(outerBorder.Right - 7, outerBorder.Y, 6, 6, -90, 90);
            po.AddLine(outerBorder.Right - 1, outerBorder.Y + 2, outerBorder.Right - 1,
                outerBorder.Bottom - 3);
            po.AddArc(outerBorder.Right - 7, outerBorder.Bottom - 7, 6, 6, 0, 90);
            po.AddLine(outerBorder.Right - 3, outerBorder.Bottom - 1,
                outerBorder.X + 2, outerBorder.Bottom - 1);
            po.AddArc(outerBorder.X, outerBorder.Bottom - 7, 6, 6, 90, 90);
            po.AddLine(outerBorder.X, outerBorder.Bottom - 3, outerBorder.X, outerBorder.Y + 2);

            g.DrawPath(borderPen, po);
            po.Dispose();

            outerBorder.Inflate(-1, -1);

            g.SmoothingMode = oldMode;

            Pen highlightPen = new Pen(highlightBrush);
            g.DrawLine(highlightPen, outerBorder.X + 1, outerBorder.Y, outerBorder.Right - 2, outerBorder.Y);
            g.DrawLine(highlightPen, outerBorder.Right - 1, outerBorder.Y + 1, outerBorder.Right - 1, outerBorder.Bottom - 2);
            g.DrawLine(highlightPen, outerBorder.Right - 2, outerBorder.Bottom - 1, outerBorder.X + 1, outerBorder.Bottom - 1);
            g.DrawLine(highlightPen, outerBorder.X, outerBorder.Bottom - 2, outerBorder.X, outerBorder.Y + 1);

            highlightPen.Dispose();
            borderBrush.Dispose();
            borderPen.Dispose();
            highlightBrush.Dispose();
        }

        /// <summary>
        /// Normal expanded group frame; hot or fading groups take the hot drawing instead. A white
        /// shadow copy of the rounded outline is drawn one pixel down and right, its left side
        /// stopping above the title bar, then the border gradient outline at the true position.
        /// </summary>
        private void DrawGroupBackground(Graphics g, Appearance appearance)
        {
            if (Hot || popupOpacity != 255)
            {
                DrawHotGroupBackground(g, appearance);
                return;
            }

            Color outerStart = appearance.BorderStartColor;
            Color outerEnd = appearance.BorderEndColor;

            Rectangle r = this.bounds;
            r.Height += 1;

            LinearGradientBrush b = new LinearGradientBrush(r, Color.FromArgb(150, Color.White),
                Color.FromArgb(150, Color.White), LinearGradientMode.Vertical);
            // The border brush reaches one pixel past the rectangle at each end.
            LinearGradientBrush b2 = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1),
                    outerStart, outerEnd,
                    LinearGradientMode.Vertical);
            Pen p2 = new Pen(b2);
            Pen p = new Pen(b);
            r = this.bounds;
            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            r.Offset(1, 1);
            GraphicsPath gp2 = new GraphicsPath();
            g.DrawArc(p, r.X, r.Y, 6, 6, -180, 90);
            g.DrawLine(p, r.X + 2, r.Y, r.Right - 3, r.Y);
            g.DrawArc(p, r.Right - 7, r.Y, 6, 6, -90, 90);
            g.DrawLine(p, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            g.DrawArc(p, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            g.DrawLine(p, r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            g.DrawArc(p, r.X, r.Bottom - 7, 6, 6, 90, 90);
            g.DrawLine(p, r.X, r.Bottom - 3 - titleContentBounds.Height, r.X, r.Y + 2);
            g.DrawPath(p, gp2);
            gp2.Dispose();

            r.Offset(-1, -1);

            gp2 = new GraphicsPath();
            gp2.AddArc(r.X, r.Y, 6, 6, -180, 90);
            gp2.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            gp2.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            gp2.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            gp2.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            gp2.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            gp2.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
            gp2.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);

            g.DrawPath(p2, gp2);
            gp2.Dispose();
            g.SmoothingMode = mode;

            b.Dispose();
            p.Dispose();
            b2.Dispose();
            p2.Dispose();
        }

        /// <summary>
        /// Framed backdrop for the group image: a translucent white gradient, a solid band of 20%
        /// of the frame height plus 1 at the bottom matching the gap left in ComputeLayout, and an
        /// anti-aliased rounded border.
        /// </summary>
        private void DrawImageBackGround(Graphics g, Appearance appearance)
        {
            Rectangle r = this.imageFrameBounds;

            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(r.X, r.Y, 6, 6, -180, 90);
            gp.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            gp.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            gp.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 4);
            gp.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
            gp.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            gp.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
            gp.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);

            Rectangle sr = r;
            sr.Inflate(-1, -1);
            Brush brushDrag = new LinearGradientBrush(sr, Color.FromArgb(80, Color.White), Color.FromArgb(160, Color.White), LinearGradientMode.Vertical);
            g.FillRectangle(brushDrag, sr);
            brushDrag.Dispose();

            int pushHeight = (int)(r.Height * 0.2) + 1;

            Rectangle pushBounds = new Rectangle(r.X + 1, r.Bottom - 1 - pushHeight, r.Width - 2, pushHeight);

            using (Brush brush = new SolidBrush(appearance.StartColor))
            {
                g.FillRectangle(brush, pushBounds);
            }

            using (Pen linePen = new Pen(appearance.CollapsedBorderStartColor))
            {
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawPath(linePen, gp);
                g.SmoothingMode = mode;
            }
            gp.Dispose();
        }

        /// <summary>
        /// Builds a rounded-corner region covering bounds, reaching its right and bottom edges.
        /// </summary>
        private Region CreateTabRegion()
        {
            Rectangle r = this.bounds;
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(r.X, r.Y, 6, 6, -180, 90);
            gp.AddLine(r.X + 2, r.Y, r.Right - 2, r.Y);
            gp.AddArc(r.Right - 6, r.Y, 6, 6, -90, 90);
            gp.AddLine(r.Right, r.Y + 2, r.Right, r.Bottom - 2);
            gp.AddArc(r.Right - 7, r.Bottom - 6, 6, 6, 0, 90);
            gp.AddLine(r.Right - 2, r.Bottom, r.X + 2, r.Bottom);
            gp.AddArc(r.X, r.Bottom - 6, 6, 6, 90, 90);
            gp.AddLine(r.X, r.Bottom - 2, r.X, r.Y + 2);
            return new Region(gp);
        }

        /// <summary>
        /// Collapsed groups draw the pressed or normal tile, the title in the ribbon's dark fore
        /// colour and a double outline around the text bounds. Expanded groups draw the title bar,
        /// then the frame over it, then only items whose bounds meet clipRectangle. In either form
        /// the group image and its frame come last when imageBounds is set.
        /// </summary>
        public override void Paint(Graphics g, TextRenderer textRenderer, Appearance colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (IsVerticalLayout)
            {
                if (DroppedDown)
                {
                    DrawSelectedVerticalGroupBackground(g, colorScheme);
                }
                else
                {
                    DrawVerticalGroupBackground(g, colorScheme);
                }

                textRenderer.CanUseCompatibleText = true;
                textRenderer.StringAlignment = StringAlignment.Center;
                textRenderer.LineAlignment = StringAlignment.Near;

                foreColor = ribbon.ForeColorDark;

                textRenderer.DrawString(g, GroupText, textBounds, Group.ForegroundStyle, font, foreColor,
                    colorScheme.HighlightTextColor, Item.IsEnabled);

                // A white copy one pixel lower sits beneath the border line as a highlight.
                Rectangle r2 = contentTextBounds;
                r2.Offset(0, 1);

                using (Pen linePen2 = new Pen(Color.FromArgb(130, Color.White)))
                {
                    DrawHelper.DrawRectangle(g, titleHeight, r2, 1, linePen2);
                }

                Color colorBorder = colorScheme.TextBorder;
                // Disabled groups use the disabled text border colour.
                if (!Item.IsEnabled)
                {
                    colorBorder = colorScheme.TextBorderDisabled;
                }

                using (Pen linePen = new Pen(colorBorder))
                {
                    DrawHelper.DrawRectangle(g, titleHeight, contentTextBounds, 1, linePen);
                }
            }
            else
            {
                DrawTitleBar(g, textRenderer, colorScheme, font, foreColor);

                DrawGroupBackground(g, colorScheme);
                foreach (RibbonItemLayoutItemBase item in Items)
                {
                    // Items outside the repaint area are skipped; each painted item gets the full
                    // clip rectangle and the dark fore colour.
                    Rectangle itemIntersection = Rectangle.Intersect(clipRectangle, item.bounds);
                    if (itemIntersection.Width > 0 && itemIntersection.Height > 0)
                    {
                        item.Paint(g, textRenderer, colorScheme, font, ribbon.ForeColorDark, clipRectangle);
                    }
                }
            }

            if (!imageBounds.IsEmpty)
            {
                DrawImageBackGround(g, colorScheme);

                DrawHelper.DrawImage(g, Group.Icon, Group.Image, Group.ImageIndex, Group.ImageKey,
                    ParentRibbon.GetImageList(ParentRibbon), imageBounds, Group.IsEnabled, false);
            }
        }

        /// <summary>
        /// Disabled groups go straight to the base handler. A left press on a collapsed group opens
        /// the popup without reaching the base handler; in expanded form the launcher's pushed
        /// state follows whether the press landed inside it, then the base handler runs.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (!Group.Enabled)
            {
                base.OnMouseDown(e);
                return;
            }

            if (IsVerticalLayout)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ShowDropDown();
                    return;
                }
            }
            else
            {
                if (dialogLauncherButton != null && e.Button == MouseButtons.Left)
                {
                    bool expectedPushed = dialogLauncherButton.bounds.Contains(e.X, e.Y);
                    if (expectedPushed != dialogLauncherButton.Pushed)
                    {
                        dialogLauncherButton.Pushed = expectedPushed;
                    }
                }
                base.OnMouseDown(e);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (dialogLauncherButton != null && Group.Enabled)
            {
                // The launcher's hot state follows the pointer.
                dialogLauncherButton.Hot = dialogLauncherButton.bounds.Contains(e.X, e.Y);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// A pushed launcher is reset on release, and releasing inside it ends the ribbon popup
        /// with CommandClicked and raises the group's click. A release outside a pushed launcher
        /// does nothing more; the base handler runs only when the launcher was not pushed or the
        /// group is disabled.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (dialogLauncherButton != null && dialogLauncherButton.Pushed && Group.Enabled)
            {
                dialogLauncherButton.Pushed = false;
                dialogLauncherButton.Hot = false;
                if (dialogLauncherButton.bounds.Contains(e.X, e.Y))
                {
                    ribbon.EndPopup(CommandCloseReason.CommandClicked);
                    this.Group.CommandClick();
                    return;
                }
            }
            else
            {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Finds where a dragged command would land. Collapsed groups refuse drops, and an empty
        /// group offers index 0 over its whole bounds. Otherwise the point must lie in the content
        /// area above the title bar, and the column is chosen by X alone.
        /// </summary>
        internal override RibbonItemDropInfo GetDropInfo(Point pt, CommandBase command)
        {
            if (IsVerticalLayout)
            {
                return null;
            }
            RibbonItemDropInfo info;
            if (Items.Count == 0)
            {
                info = new RibbonItemDropInfo();
                info.BaseBounds = this.bounds;
                info.ItemIndex = 0;

                return info;
            }

            Rectangle r = this.bounds;
            r.Inflate(-2, -2);
            r.Height -= titleContentBounds.Height;

            if (r.Contains(pt))
            {
                foreach (RibbonGroupColumnLayoutItem layoutItem in columns)
                {
                    Rectangle columnBounds = layoutItem.Bounds;
                    if (columnBounds.X <= pt.X && columnBounds.Right >= pt.X)
                    {
                        // Dropping a column's only command back onto it counts as no drop.
                        if (layoutItem.Items.Count == 1 && layoutItem.Items[0].Command == command)
                        {
                            return null;
                        }
                        // Above the column's top: insert before its first item, with the marker on
                        // that item's row.
                        if (pt.Y < columnBounds.Y)
                        {
                            info = new RibbonItemDropInfo();
                            RibbonItemLayoutItemBase item = layoutItem.Items[0];
                            info.BaseBounds = new Rectangle(columnBounds.X, item.bounds.Y, columnBounds.Width, item.bounds.Height);
                            info.ItemIndex = Items.IndexOf(item);
                            return info;
                        }
                        // Otherwise the marker goes below the last item; the index is that item's,
                        // plus one when the dragged command is not already in this column.
                        RibbonItemLayoutItemBase item2 = layoutItem.Items[layoutItem.Items.Count - 1];
                        info = new RibbonItemDropInfo();
                        info.BaseBounds = new Rectangle(columnBounds.X, item2.bounds.Y + item2.bounds.Height, columnBounds.Width, item2.bounds.Height);
                        info.ItemIndex = Items.IndexOf(item2);
                        if (!layoutItem.ContainsItem(command))
                        {
                            info.ItemIndex++;
                        }
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a fade only when none is running, from 100 when becoming hot or 200 when leaving.
        /// A running fade carries on from its current opacity, and each tick reads Hot to choose
        /// the direction.
        /// </summary>
        void EnsurePopupOpacityToTarget()
        {
            if (popupTimer == null)
            {
                if (Hot)
                {
                    popupOpacity = 100;
                }
                else
                {
                    popupOpacity = 200;
                }

                popupTimer = new Timer();
                // First step after 100 ms, later steps every 50 ms.
                popupTimer.Interval = 100;
                popupTimer.Tick += new EventHandler(popupTimer_Tick);
                popupTimer.Start();
            }
        }

        /// <summary>
        /// Stops, unhooks and disposes the timer and clears the field so a new fade can start.
        /// </summary>
        void StopFadeInTimer()
        {
            if (popupTimer != null)
            {
                popupTimer.Stop();
                popupTimer.Tick -= new EventHandler(popupTimer_Tick);
                popupTimer.Dispose();
                popupTimer = null;
            }
        }

        /// <summary>
        /// Hot: opacity rises 55 per tick, 100 → 155 → 210 → 255 (clamped), then stops. Not hot: it
        /// falls 55 per tick, 200 → 145 → 90, and on dropping below 100 it is set back to 255 and
        /// stops, returning drawing to the normal look.
        /// </summary>
        void popupTimer_Tick(object sender, EventArgs e)
        {
            if (Hot)
            {
                popupOpacity += 55;
                if (popupOpacity >= 255)
                {
                    popupOpacity = 255;
                    StopFadeInTimer();
                }
                else
                    popupTimer.Interval = 50;
            }
            else
            {
                popupOpacity -= 55;
                if (popupOpacity < 100)
                {
                    popupOpacity = 255;
                    StopFadeInTimer();
                }
                else
                    popupTimer.Interval = 50;
            }

            // Each tick repaints just this group's rectangle at once.
            if (ParentRibbon != null && ParentRibbon.ParentControl != null)
            {
                ParentRibbon.ParentControl.Invalidate(bounds);
                ParentRibbon.ParentControl.Update();
            }
        }

        #region RibbonItemContainer Members

        /// <summary>
        /// Selects the last non-separator item, preferring that item's own last item if it is a
        /// container; a container that cannot select inside becomes active itself. False when Items
        /// holds nothing but separators or is empty.
        /// </summary>
        bool RibbonItemContainer.SelectLastItem()
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                RibbonItemLayoutItemBase item = Items[i];
                if (!(item.Command is SeparatorCommand))
                {
                    if ((item is RibbonItemContainer) &&
                        ((RibbonItemContainer)item).SelectLastItem())
                    {
                        return true;
                    }

                    ParentRibbon.ActiveInputItem = item;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of SelectLastItem from the front: first non-separator item, descending into
        /// containers.
        /// </summary>
        bool RibbonItemContainer.SelectFirstItem()
        {
            foreach (RibbonItemLayoutItemBase item in Items)
            {
                if (!(item.Command is SeparatorCommand))
                {
                    if (item is RibbonItemContainer && ((RibbonItemContainer)item).SelectFirstItem())
                        return true;

                    ParentRibbon.ActiveInputItem = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no current item, enters at the first item, or at the launcher when no item can be
        /// selected. Otherwise tries the next item in the current column, then the first row of the
        /// next column through MoveToNextColumn.
        /// </summary>
        bool RibbonItemContainer.MoveNext(RibbonItemLayoutItemBase selectedItem)
        {
            if (selectedItem == null)
            {
                if (((RibbonItemContainer)this).SelectFirstItem())
                {
                    return true;
                }

                if (dialogLauncherButton != null)
                {
                    ParentRibbon.ActiveInputItem = dialogLauncherButton;
                    return true;
                }

                return false;
            }

            RibbonGroupColumnLayoutItem column = columns[selectedItem.ColumnIndex];
            if (column.SelectNext(selectedItem))
            {
                return true;
            }

            int relativeIndex = 0;
            int columnIndex = selectedItem.ColumnIndex + 1;

            return MoveToNextColumn(columnIndex, relativeIndex, true);
        }

        /// <summary>
        /// Mirror of MoveNext: last item or launcher on entry; otherwise the previous item in the
        /// column, then the bottom of the previous column, since relativeIndex 0 counts from the
        /// end when moving backward.
        /// </summary>
        bool RibbonItemContainer.MovePrevious(RibbonItemLayoutItemBase selectedItem)
        {
            if (selectedItem == null)
            {
                if (((RibbonItemContainer)this).SelectLastItem())
                {
                    return true;
                }

                if (dialogLauncherButton != null)
                {
                    ParentRibbon.ActiveInputItem = dialogLauncherButton;
                    return true;
                }

                return false;
            }

            RibbonGroupColumnLayoutItem column = columns[selectedItem.ColumnIndex];
            if (column.SelectPrevious(selectedItem))
            {
                return true;
            }

            int relativeIndex = 0;
            int columnIndex = selectedItem.ColumnIndex - 1;

            return MoveToNextColumn(columnIndex, relativeIndex, false);
        }

        /// <summary>
        /// Right arrow keeps the current row in the next column; from a large button it aims at the
        /// middle row, e.g. MaxItemRows 3 gives row 1.
        /// </summary>
        bool RibbonItemContainer.MoveRight(RibbonItemLayoutItemBase selectedItem)
        {
            if (selectedItem == null)
            {
                return ((RibbonItemContainer)this).SelectFirstItem();
            }

            RibbonGroupColumnLayoutItem column = columns[selectedItem.ColumnIndex];
            if (column.MoveRight(selectedItem))
            {
                return true;
            }

            int relativeIndex = selectedItem.RelativeColumnIndex;
            int columnIndex = selectedItem.ColumnIndex + 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
            {
                relativeIndex = ParentRibbon.MaxItemRows / 2;
            }

            return MoveToNextColumn(columnIndex, relativeIndex, true);
        }

        /// <summary>
        /// Mirror of MoveRight toward the previous column.
        /// </summary>
        bool RibbonItemContainer.MoveLeft(RibbonItemLayoutItemBase selectedItem)
        {
            if (selectedItem == null)
            {
                return ((RibbonItemContainer)this).SelectLastItem();
            }

            RibbonGroupColumnLayoutItem column = columns[selectedItem.ColumnIndex];
            if (column.MoveLeft(selectedItem))
            {
                return true;
            }

            int relativeIndex = selectedItem.RelativeColumnIndex;
            int columnIndex = selectedItem.ColumnIndex - 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
            {
                relativeIndex = ParentRibbon.MaxItemRows / 2;
            }

            return MoveToNextColumn(columnIndex, relativeIndex, false);
        }

        /// <summary>
        /// Down arrow. From the launcher, focus goes to the quick access toolbar when it sits below
        /// the ribbon, choosing the item under the group's horizontal centre. Nested items defer to
        /// their container or climb to the ancestor that is a direct child of this group. When the
        /// column has nothing further below, focus goes to the launcher, or failing that to the
        /// quick access toolbar below the ribbon.
        /// </summary>
        bool RibbonItemContainer.MoveDown(RibbonItemLayoutItemBase selectedItem)
        {
            int columnIndex = -1;
            if (selectedItem == null)
            {
                columnIndex = 0;
            }
            else
            {
                if (selectedItem == dialogLauncherButton)
                {
                    return ribbon.quickAccess != null &&
                        ribbon.QuickAccessPosition == QuickAccessPosition.BelowRibbon &&
                        ribbon.quickAccess.SelectedItem(bounds.X + bounds.Width / 2);
                }

                if (selectedItem.Parent != this)
                {
                    if (selectedItem.Parent is RibbonItemContainer)
                    {
                        return ((RibbonItemContainer)selectedItem.Parent).MoveDown(selectedItem);
                    }

                    selectedItem = selectedItem.Parent;

                    while (selectedItem != null)
                    {
                        if (selectedItem.Parent == this)
                        {
                            break;
                        }

                        selectedItem = selectedItem.Parent;
                    }
                }

                // An item with no ancestor directly under this group can't be navigated from here.
                if (selectedItem == null)
                {
                    return false;
                }

                columnIndex = selectedItem.ColumnIndex;
            }

            RibbonGroupColumnLayoutItem column = null;
            if (columnIndex >= 0 && columns.Count > columnIndex)
            {
                column = columns[columnIndex];
            }

            if (column != null)
            {
                bool ret = column.MoveDown(selectedItem);

                if (!ret)
                {
                    if (dialogLauncherButton != null)
                    {
                        ribbon.ActiveInputItem = dialogLauncherButton;
                        ret = true;
                    }
                    else
                    {
                        if (ribbon.QuickAccessPosition == QuickAccessPosition.BelowRibbon &&
                            ribbon.quickAccess != null)
                        {
                            ret = ribbon.quickAccess.SelectedItem(bounds.X + bounds.Width / 2);
                        }
                    }
                }

                return ret;
            }

            return false;
        }

        /// <summary>
        /// Up arrow. Entering with no item selects the launcher first when there is one, otherwise
        /// column 0. From the launcher it enters column 0 with no current item. Nested items defer
        /// to their container or climb to the direct child, as in MoveDown.
        /// </summary>
        bool RibbonItemContainer.MoveUp(RibbonItemLayoutItemBase selectedItem)
        {
            int columnIndex = -1;
            if (selectedItem == null)
            {
                columnIndex = 0;

                if (dialogLauncherButton != null)
                {
                    ribbon.ActiveInputItem = dialogLauncherButton;
                    return true;
                }
            }
            else
            {
                if (selectedItem.Parent != this)
                {
                    if (selectedItem.Parent is RibbonItemContainer)
                    {
                        return ((RibbonItemContainer)selectedItem.Parent).MoveUp(selectedItem);
                    }

                    selectedItem = selectedItem.Parent;

                    while (selectedItem != null)
                    {
                        if (selectedItem.Parent == this)
                        {
                            break;
                        }

                        selectedItem = selectedItem.Parent;
                    }
                }

                if (selectedItem == null)
                {
                    return false;
                }

                if (selectedItem == dialogLauncherButton)
                {
                    selectedItem = null;
                    columnIndex = 0;
                }
                else
                    columnIndex = selectedItem.ColumnIndex;
            }

            RibbonGroupColumnLayoutItem column = null;
            if (columnIndex >= 0 && columns.Count > columnIndex)
            {
                column = columns[columnIndex];
            }

            return column != null && column.MoveUp(selectedItem);
        }

        /// <summary>
        /// Hit test: a nested container resolves its own command, a plain item returns its command,
        /// a point inside the group but on no item returns the group itself, and a point outside
        /// returns null.
        /// </summary>
        CommandBase RibbonItemContainer.GetCommandAt(int x, int y)
        {
            if (bounds.Contains(x, y))
            {
                foreach (RibbonItemLayoutItemBase item in Items)
                {
                    if (item.bounds.Contains(x, y))
                    {
                        if (item is RibbonItemContainer)
                        {
                            return ((RibbonItemContainer)item).GetCommandAt(x, y);
                        }

                        return item.Command;
                    }
                }

                return Group;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search through Items and nested containers, returning the first layout item
        /// bound to command, or null.
        /// </summary>
        RibbonItemLayoutItemBase RibbonItemContainer.GetCommandLayoutItem(CommandBase command)
        {
            foreach (RibbonItemLayoutItemBase item in this.Items)
            {
                if (item.Command == command)
                {
                    return item;
                }

                if (item is RibbonItemContainer)
                {
                    RibbonItemLayoutItemBase layoutItemResult = ((RibbonItemContainer)item).GetCommandLayoutItem(command);
                    if (layoutItemResult != null)
                    {
                        return layoutItemResult;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects key tips for the launcher, each item with a key tip, nested containers and, in
        /// collapsed form, the group itself. A tooltip window is created for each tip but shown
        /// only when showToolTip is set; in collapsed form only the group's own tip is shown,
        /// because nested containers then receive false.
        /// </summary>
        void RibbonItemContainer.AddKeyTips(Graphics g, TextRenderer textRenderer, Font font, IList<KeyTipBindingItem> keyTips, bool showToolTip)
        {
            bool useCompatibleTextRendering = this.ParentRibbon.UseCompatibleTextRendering;
            // The launcher tip needs both a launcher and a non-empty DialogButtonKeyTip.
            if (this.dialogLauncherButton != null && this.Group.DialogButtonKeyTip.Length > 0)
            {
                TooltipForm toolTip = new TooltipForm(font, useCompatibleTextRendering, this.Group.DialogButtonKeyTip, this.Group.Ribbon.keyTipStyle);
                toolTip.DisableScreenBounds = true;
                toolTip.IsEnabled = this.Group.IsEnabled;
                if (!IsVerticalLayout && showToolTip)
                {
                    toolTip.Show(this.ParentRibbon.ParentControl, this.ParentRibbon.PointToScreen(dialogLauncherButton.GetKeyTipLocation(g, textRenderer, font, this.Group.DialogButtonKeyTip)));
                }
                KeyTipBindingItem tip = new KeyTipBindingItem(this.Group.DialogButtonKeyTip, this.Group, this.dialogLauncherButton, toolTip, toolTip.IsEnabled);
                keyTips.Add(tip);
            }

            foreach (RibbonItemLayoutItemBase item2 in this.Items)
            {
                if (item2 is RibbonItemContainer)
                {
                    ((RibbonItemContainer)item2).AddKeyTips(g, textRenderer, font, keyTips, IsVerticalLayout ? false : showToolTip);
                }
                else if (item2.Command is IRibbonKeyTip)
                {
                    IRibbonKeyTip keyTip = (IRibbonKeyTip)item2.Command;
                    if (keyTip.HasKeyTip)
                    {
                        TooltipForm toolTip = new TooltipForm(font, useCompatibleTextRendering, keyTip.KeyTip, this.Group.Ribbon.keyTipStyle);
                        toolTip.DisableScreenBounds = true;
                        toolTip.IsEnabled = item2.Command.IsEnabled;
                        if (!IsVerticalLayout && showToolTip)
                        {
                            toolTip.Show(this.ParentRibbon.ParentControl, this.ParentRibbon.ParentControl.PointToScreen(item2.GetKeyTipLocation(g, textRenderer, font, keyTip.KeyTip)));
                        }
                        KeyTipBindingItem tip2 = new KeyTipBindingItem(keyTip.KeyTip, item2.Command, item2, toolTip, toolTip.IsEnabled);
                        keyTips.Add(tip2);
                    }
                }
            }
            if (IsVerticalLayout)
            {
                // The collapsed group's tip sits at the group's bottom centre through
                // GetKeyTipLocation.
                IRibbonKeyTip keyTip = this.Group;
                if (keyTip.HasKeyTip)
                {
                    TooltipForm toolTip = new TooltipForm(font, useCompatibleTextRendering, keyTip.KeyTip, this.Group.Ribbon.keyTipStyle);
                    toolTip.DisableScreenBounds = true;
                    toolTip.IsEnabled = this.Group.IsEnabled;
                    if (showToolTip)
                    {
                        toolTip.Show(this.ParentRibbon.ParentControl, this.ParentRibbon.PointToScreen(GetKeyTipLocation(g, textRenderer, font, keyTip.KeyTip)));
                    }
                    KeyTipBindingItem tip = new KeyTipBindingItem(keyTip.KeyTip, this.Group, this, toolTip, toolTip.IsEnabled);
                    keyTips.Add(tip);
                }
            }
        }

        /// <summary>
        /// Delegates to RemoveItemControls.
        /// </summary>
        void RibbonItemContainer.RemoveControls()
        {
            RemoveItemControls();
        }
        #endregion

        #region IRibbonPopupDropDown Members

        /// <summary>
        /// Opens the same popup as a left click on a collapsed group.
        /// </summary>
        void IRibbonPopupDropDown.DropDown(bool selectFirstItem)
        {
            ShowDropDown();
        }
        #endregion
    }
}
