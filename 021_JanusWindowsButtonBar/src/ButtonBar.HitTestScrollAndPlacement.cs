/*
 * Sets up the theme presets, answers hit-test and point-lookup queries, scrolls the items of the
 * group held in dp, and works out where each item of a group sits. Point queries turn the cursor's
 * screen position into client coordinates and pass it on to FindItemAt or FindGroupAt. HitTest
 * chooses between those two by comparing Y with bo's top and bottom. Scrolling moves every item of
 * dp by one item's size, moves df to the next or previous item, and switches IsVisible on an and
 * ak. PlaceItemsIconsXY and PlaceItemsTextsXY lay items out forward from df and then backward
 * before it, writing the bounds that the scroll methods later offset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a control containing <see cref="ButtonBarItem"/> objects.
    /// </summary>
    public partial class ButtonBar
    {
        /// <summary>
        /// Applies one preset. ScrollLocation and KeepSelection are set through their properties,
        /// so a changed value also runs their setters. For ScrollLocation that means resetting an
        /// and scrollUpPane and calling ReCalcItems; for KeepSelection it means a repaint. selectionArea, ea and itemAppearance are
        /// assigned directly, with no side effect. The same style preset then goes to the three
        /// item state styles and the two group state styles.
        /// </summary>
        private void InitializeThemes()
        {
            ScrollLocation = ScrollLocation.ItemsLevel;
            KeepSelection = true;

            selectionArea = SelectionArea.FullItem;
            ea = true;

            itemAppearance = ItemAppearance.Flat;

            ItemsStateStyles.SelectedFormatStyle.SetStyle(ButtonBarStyle.VS2005);
            ItemsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.VS2005);
            ItemsStateStyles.PressedFormatStyle.SetStyle(ButtonBarStyle.VS2005);
            GroupsStateStyles.FormatStyle.SetStyle(ButtonBarStyle.VS2005);
            GroupsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.VS2005);
        }

        /// <summary>
        /// Runs the same steps as InitializeThemes; only the preset passed to every SetStyle call
        /// differs. A change to the shared settings has to be made in both methods.
        /// </summary>
        private void InitializeThemesVista()
        {
            ScrollLocation = ScrollLocation.ItemsLevel;
            KeepSelection = true;

            selectionArea = SelectionArea.FullItem;
            ea = true;

            itemAppearance = ItemAppearance.Flat;

            ItemsStateStyles.SelectedFormatStyle.SetStyle(ButtonBarStyle.VS2010);
            ItemsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.VS2010);
            ItemsStateStyles.PressedFormatStyle.SetStyle(ButtonBarStyle.VS2010);
            GroupsStateStyles.FormatStyle.SetStyle(ButtonBarStyle.VS2010);
            GroupsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.VS2010);
        }

        /// <summary>
        /// Unlike the other two presets, this one sets HeaderGroupVisible to false and sets only
        /// the three item state styles. GroupsStateStyles keep whatever styles they already had.
        /// </summary>
        private void InitializeThemesOfficeCommonDialog()
        {
            this.HeaderGroupVisible = false;
            ScrollLocation = ScrollLocation.ItemsLevel;
            KeepSelection = true;
            selectionArea = SelectionArea.FullItem;
            itemAppearance = ItemAppearance.Flat;
            ItemsStateStyles.SelectedFormatStyle.SetStyle(ButtonBarStyle.CommonDialog);
            ItemsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.CommonDialog);
            ItemsStateStyles.PressedFormatStyle.SetStyle(ButtonBarStyle.CommonDialog);
            
            ea = true;
        }

        /// <summary>
        /// Indicates how drop targets in a drag-and-drop operation will be represented
        /// </summary>
        [Description("Specifies how the drop target will be represented in a drag operation.")]
        [DefaultValue(DragStyle.DropLine)]
        [Category("Behavior")]
        public DragStyle DragStyle
        {
            get
            {
                return dragStyle;
            }
            set
            {
                // The value is stored only when it changes. No repaint or relayout follows, so the
                // new style only affects code that reads DragStyle afterwards.
                if (dragStyle != value)
                {
                    dragStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets a HitTest value for the current position of the mouse.
        /// </summary>
        /// <returns>
        /// A HitTest value.
        /// </returns>
        public HitTest HitTest()
        {
            // Cursor.Position is in screen coordinates. PointToClient converts it so it can be
            // compared with the client-space bounds that the layout methods write.
            Point point = System.Windows.Forms.Cursor.Position;
            point = PointToClient(point);
            return this.HitTest(point);
        }

        /// <summary>
        /// Gets a HitTest value for the specified location.
        /// </summary>
        /// <param name="x">
        /// A horizontal location.
        /// </param>
        /// <param name="y">
        /// A vertical location.
        /// </param>
        /// <returns>
        /// A HitTest value.
        /// </returns>
        public HitTest HitTest(int x, int y)
        {
            Point point = new Point(x, y);
            return this.HitTest(point);
        }

        /// <summary>
        /// Gets a HitTest value for the specified point.
        /// </summary>
        /// <param name="point">
        /// Where to get the HitTest.
        /// </param>
        /// <returns>
        /// A HitTest value.
        /// </returns>
        public HitTest HitTest(Point point)
        {
            ButtonBarItem item = null;
            // A point above scrollArea.Top or below scrollArea.Bottom is tested only against groups, and a point
            // inside that band only against items. So a group is never reported inside the band
            // and an item never outside it. Example: with scrollArea spanning Y 30 to 200, Y = 10 can only
            // give ButtonBarGroup or None, and Y = 100 can only give ButtonBarItem or None.
            if (point.Y < scrollArea.Top || point.Y > scrollArea.Bottom)
            {
                if (GetGroupFromPoint(point.X, point.Y) != null)
                    return Janus.Windows.ButtonBar.HitTest.ButtonBarGroup;
            }
            else
            {
                item = this.GetItemFromPoint(point.X, point.Y);
                if (item != null)
                {
                    return Janus.Windows.ButtonBar.HitTest.ButtonBarItem;
                }
            }
            // Reached when the lookup chosen above found nothing.
            return Janus.Windows.ButtonBar.HitTest.None;
        }

        /// <summary>
        /// Gets the item at the current mouse position.
        /// </summary>
        /// <returns>
        /// A ButtonBarItem object that represents the current position of the mouse in the control.
        /// </returns>
        public ButtonBarItem GetItemFromPoint()
        {
            Point point = System.Windows.Forms.Cursor.Position;
            point = PointToClient(point);
            return this.GetItemFromPoint(point.X, point.Y);
        }

        /// <summary>
        /// Gets the ButtonBarItem located at the special coordinates specified.
        /// </summary>
        /// <param name="x">The horizontal position to retrieve an item.
        /// </param>
        /// <param name="y">The vertical position to retrieve an item.
        /// </param>
        /// <returns>
        /// A ButtonBarItem object.
        /// </returns>
        public ButtonBarItem GetItemFromPoint(int x, int y)
        {
            // Both coordinate overloads forward to FindItemAt, so every item lookup in the control
            // follows its rules.
            return this.FindItemAt(x, y);
        }

        /// <summary>
        /// Gets the ButtonBarItem located at the special coordinates specified.
        /// </summary>
        /// <param name="point">
        /// The System.Drawing.Point object that specifies the coordinate where you want to retrieve the item.
        /// </param>
        /// <returns>
        /// A ButtonBarItem object located at the specified point.
        /// </returns>
        public ButtonBarItem GetItemFromPoint(Point point)
        {
            return this.FindItemAt(point.X, point.Y);
        }

        /// <summary>
        /// Gets the group at the current mouse position.
        /// </summary>
        /// <returns>
        /// A ButtonBarGroup object that represents the current position of the mouse in the control.
        /// </returns>
        public ButtonBarGroup GetGroupFromPoint()
        {
            // Same conversion as GetItemFromPoint(), but the client point goes to FindGroupAt.
            Point point = System.Windows.Forms.Cursor.Position;
            point = PointToClient(point);
            return this.FindGroupAt(point.X, point.Y);
        }

        /// <summary>
        /// Gets the ButtonBarGroup located at the special coordinates specified.
        /// </summary>
        /// <param name="x">The horizontal position to retrieve a group.
        /// </param>
        /// <param name="y">The vertical position to retrieve a group.
        /// </param>
        /// <returns>
        /// A ButtonBarGroup object.
        /// </returns>
        public ButtonBarGroup GetGroupFromPoint(int x, int y)
        {
            return this.FindGroupAt(x, y);
        }

        /// <summary>
        /// Gets the ButtonBarGroup located at the special coordinates specified.
        /// </summary>
        /// <param name="point">
        /// The System.Drawing.Point object that specifies the coordinate where you want to retrieve the group.
        /// </param>
        /// <returns>
        /// A ButtonBarGroup object located at the specified point.
        /// </returns>
        public ButtonBarGroup GetGroupFromPoint(Point point)
        {
            return this.FindGroupAt(point.X, point.Y);
        }

        /// <summary>
        /// Indicates if the ButtonBarItem appears sunken while its selected.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates if the ButtonBarItem appears sunken while its selected.")]
        public bool KeepSelection
        {
            get
            {
                return bh;
            }
            set
            {
                // Only a real change updates selectedItem and repaints; assigning the current value again
                // does nothing.
                if (bh != value)
                {
                    bh = value;
                    // When selectedItem is not null, its itemState becomes Normal when the option is turned
                    // off and Selected when it is turned on. Invalidate then repaints with that
                    // state.
                    if (selectedItem != null)
                    {
                        if (!value)
                            selectedItem.itemState = ItemState.Normal;
                        else
                            selectedItem.itemState = ItemState.Selected;
                    }
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears skinShadows, then closes itemTextPopup and drops the reference. Because of the null check, Reset can
        /// run any number of times without closing itemTextPopup twice. The small-icon scroll steps call it
        /// after every shift.
        /// </summary>
        private void Reset()
        {
            skinShadows.Clear();
            if (itemTextPopup != null)
            {
                itemTextPopup.Close();
                itemTextPopup = null;
            }
        }

        /// <summary>
        /// The handler named for the up button calls ScrollDown. ScrollDown adds offsets, so items
        /// move toward larger coordinates and the item before anchorItem comes into view.
        /// </summary>
        private void ScrollButtonUp(object sender, EventArgs e)
        {
            ScrollDown();
        }

        /// <summary>
        /// The handler named for the down button calls ScrollUp, which subtracts the offsets that
        /// ScrollDown adds.
        /// </summary>
        private void ScrollButtonDown(object sender, EventArgs e)
        {
            ScrollUp();
        }

        /// <summary>
        /// Moves every item of selectedGroup by the size of the item before anchorItem so that earlier item comes into
        /// view, then updates the visibility of scrollDownPane and scrollUpPane. Returns false without moving anything
        /// when anchorItem is null or no item comes before it; otherwise returns true.
        /// </summary>
        internal bool ScrollDown()
        {
            bool isHorizontal = false;
            if (orientation == ButtonBarOrientation.Horizontal)
                isHorizontal = true;

            // The last visible item is captured before the shift. Its bounds, read again after the
            // shift, decide whether scrollDownPane has to be shown.
            ButtonBarItem item = GetLastVisibleItem(selectedGroup);
            if (anchorItem == null)
                return false;

            // GetItemBefore gives null when anchorItem is the first item, and then nothing is moved.
            ButtonBarItem firstItem = this.GetItemBefore(anchorItem.itemIndex);
            if (firstItem == null)
                return false;

            int y, x, newY, newX;
            bool fullItem;
            if (selectedGroup.View == ButtonBarView.SmallIcons)
            {
                // In small-icon view one step is the previous item's height in vertical
                // orientation, or its width in horizontal. Example: a previous item 22 pixels high
                // moves every item of selectedGroup down by 22.
                y = firstItem.itemBounds.Height;
                x = firstItem.itemBounds.Width;
                // Set the new location of all items in the group.
                foreach (ButtonBarItem itemTemp in selectedGroup.Items)
                {
                    // Only itemY or itemX changes here. Image and caption positions are not
                    // touched in this branch.
                    if (!isHorizontal)
                        itemTemp.itemY += y;
                    else
                        itemTemp.itemX += x;
                }
                // Only scrollArea's rectangle is invalidated, because only item positions changed.
                Invalidate(scrollArea);
                Reset();
                // With no last visible item, scrollDownPane is hidden. Otherwise scrollDownPane is only ever switched on
                // here, when the last item still reaches past scrollArea's bottom (vertical) or right edge
                // (horizontal). It is never switched off in this branch.
                if (item == null)
                {
                    scrollDownPane.IsVisible = false;
                }
                else
                {
                    if (!isHorizontal)
                    {
                        if (item.itemBounds.Bottom > scrollArea.Bottom && !scrollDownPane.IsVisible)
                            scrollDownPane.IsVisible = true;
                    }
                    else
                    {
                        if (item.itemBounds.Right > scrollArea.Right && !scrollDownPane.IsVisible)
                            scrollDownPane.IsVisible = true;
                    }
                }
            }
            else
            {
                // Large-icon step. Vertically it is the item height plus the caption height plus
                // 10, e.g. 36 + 30 + 10 = 76. Horizontally it is the width plus 25, e.g. 36 + 25 =
                // 61, which is the same stride PlaceItemsIconsXY uses between large icons. With
                // SelectionArea.FullItem the step drops to the item's own height or width.
                newY = firstItem.itemBounds.Height + firstItem.imageTextBounds.Height + 10;
                newX = firstItem.itemBounds.Width + 25;
                fullItem = false;
                if (this.SelectionArea == SelectionArea.FullItem)
                {
                    fullItem = true;
                    newY = firstItem.itemBounds.Height;
                    newX -= 25;
                }

                foreach (ButtonBarItem itemTemp in selectedGroup.Items)
                {
                    if (!isHorizontal)
                    {
                        // Once itemY has moved, the dependent positions are rebuilt from the new
                        // bounds rather than shifted. Normally the caption goes 2 pixels below the
                        // item. With FullItem the image goes 5 pixels below the item's top and the
                        // caption 2 pixels below the image.
                        itemTemp.itemY += newY;
                        if (!fullItem)
                            itemTemp.imageTextY = itemTemp.itemBounds.Bottom + 2;
                        else
                        {
                            itemTemp.imageY = itemTemp.itemBounds.Y + 5;
                            itemTemp.imageTextY = itemTemp.imageBounds.Bottom + 2;
                        }
                    }
                    else
                    {
                        // Horizontally, the caption X (or, with FullItem, the image X) is shifted
                        // by the same step. With FullItem the caption is also aligned to the
                        // item's new left edge.
                        itemTemp.itemX += newX;
                        if (!fullItem)
                            itemTemp.imageTextX = itemTemp.imageTextX + newX;
                        else
                        {
                            itemTemp.imageX = itemTemp.imageX + newX;
                            itemTemp.imageTextX = itemTemp.itemBounds.Left;
                        }
                    }
                }

                Invalidate(scrollArea);
                // Show the scroll button if needed.
                if (!isHorizontal)
                {
                    // scrollDownPane is switched on when the caption of the last visible item still reaches
                    // past scrollArea's bottom or right edge.
                    if (item.imageTextBounds.Bottom > scrollArea.Bottom && !scrollDownPane.IsVisible)
                        scrollDownPane.IsVisible = true;
                }
                else
                {
                    if (item.imageTextBounds.Right > scrollArea.Right && !scrollDownPane.IsVisible)
                        scrollDownPane.IsVisible = true;
                }
            }
            // anchorItem moves to the item just revealed. The exception is horizontal small-icon view,
            // where anchorItem becomes whatever item covers the point one pixel inside scrollArea's top-left
            // corner; that lookup can return null.
            if (selectedGroup.View == ButtonBarView.LargeIcons || !isHorizontal)
                anchorItem = firstItem;
            else
                anchorItem = this.GetItemFromPoint(scrollArea.Left + 1, scrollArea.Top + 1);

            // scrollUpPane is hidden once anchorItem is item 0. A null anchorItem leaves scrollUpPane as it was.
            if (anchorItem != null && anchorItem.Index == 0)
            {
                this.scrollUpPane.IsVisible = false;
            }
            return true;
        }

        /// <summary>
        /// Does the reverse of ScrollDown: every item of selectedGroup moves back by anchorItem's own size, and anchorItem
        /// advances toward the next item. It returns nothing. The whole body sits inside a
        /// catch-all, so any exception ends the call quietly and keeps whatever positions had
        /// already changed.
        /// </summary>
        internal void ScrollUp()
        {
            try
            {
                bool isHorizontal = false;
                if (orientation == ButtonBarOrientation.Horizontal)
                    isHorizontal = true;

                // The last visible item is read before the shift, so its bounds after the shift
                // decide whether scrollDownPane is hidden.
                ButtonBarItem item = GetLastVisibleItem(selectedGroup);
                if (anchorItem == null)
                    return;

                // GetItemAfter gives the item following anchorItem, or null at the end; the branches below
                // check for it before moving anchorItem.
                ButtonBarItem firstItem = GetItemAfter(anchorItem.itemIndex);
                int newY, newX;
                bool fullItem = false;
                if (selectedGroup.View == ButtonBarView.SmallIcons)
                {
                    // The step is anchorItem's height (vertical) or width (horizontal), read before anchorItem
                    // changes. Example: anchorItem 22 pixels high moves every item up by 22.
                    foreach (ButtonBarItem itemTemp in selectedGroup.Items)
                    {
                        if (!isHorizontal)
                            itemTemp.itemY -= anchorItem.itemBounds.Height;
                        else
                            itemTemp.itemX -= anchorItem.itemBounds.Width;
                    }
                    Invalidate(scrollArea);
                    Reset();
                    // anchorItem advances only while it still comes before the last visible item. In
                    // horizontal orientation it becomes the item one pixel inside scrollArea's top-left
                    // corner instead.
                    if (item != null && anchorItem.Index < item.itemIndex)
                    {
                        if (!isHorizontal)
                            anchorItem = firstItem;
                        else
                            anchorItem = this.GetItemFromPoint(scrollArea.Left + 1, scrollArea.Top + 1);
                    }

                    // scrollUpPane is shown as soon as anchorItem is past item 0.
                    if (anchorItem != null && anchorItem.Index > 0 && !scrollUpPane.IsVisible)
                        scrollUpPane.IsVisible = true;

                    if (!isHorizontal)
                    {
                        // scrollDownPane is hidden when there is no last visible item, or when that item's
                        // bottom or right edge now lies inside scrollArea.
                        if (item == null || item.itemBounds.Bottom < scrollArea.Bottom)
                            scrollDownPane.IsVisible = false;
                    }
                    else
                    {
                        if (item == null || item.itemBounds.Right < scrollArea.Right)
                            scrollDownPane.IsVisible = false;
                    }
                }
                else
                {
                    // Uses the same step sizes as ScrollDown's large-icon branch, but measured on
                    // anchorItem. Example: anchorItem 36 high with a 30-pixel caption gives 36 + 30 + 10 = 76
                    // vertically, or 36 with FullItem.
                    newY = anchorItem.itemBounds.Height + anchorItem.imageTextBounds.Height + 10;
                    newX = anchorItem.itemBounds.Width + 25;

                    fullItem = false;
                    if (this.SelectionArea == SelectionArea.FullItem)
                    {
                        fullItem = true;
                        newY = anchorItem.itemBounds.Height;
                        newX = newX - 25;
                    }

                    foreach (ButtonBarItem itemTemp in selectedGroup.Items)
                    {
                        if (!isHorizontal)
                        {
                            // As in ScrollDown, the caption and image Y are rebuilt from the moved
                            // bounds rather than shifted by the step.
                            itemTemp.itemY -= newY;
                            if (!fullItem)
                                itemTemp.imageTextY = itemTemp.itemBounds.Bottom + 2;
                            else
                            {
                                itemTemp.imageY = itemTemp.itemBounds.Y + 5;
                                itemTemp.imageTextY = itemTemp.imageBounds.Bottom + 2;
                            }
                        }
                        else
                        {
                            itemTemp.itemX -= newX;
                            if (!fullItem)
                                itemTemp.imageTextX = itemTemp.imageTextX - newX;
                            else
                            {
                                itemTemp.imageTextX = itemTemp.itemBounds.Left;
                                itemTemp.imageX = itemTemp.imageX - newX;
                            }
                        }
                    }
                    Invalidate(scrollArea);
                    // anchorItem advances only when a following item exists and has a larger index.
                    if (firstItem != null && anchorItem.Index < firstItem.itemIndex)
                        anchorItem = firstItem;

                    if (anchorItem != null && anchorItem.Index > 0 && !scrollUpPane.IsVisible)
                        scrollUpPane.IsVisible = true;

                    if (!isHorizontal)
                    {
                        if (item.imageTextBounds.Bottom < scrollArea.Bottom)
                            scrollDownPane.IsVisible = false;
                    }
                    else
                    {
                        if (item.imageTextBounds.Right < scrollArea.Right)
                            scrollDownPane.IsVisible = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets or sets the site of the <see cref="ButtonBar"/>.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // base.Site is assigned first because DesignMode is answered from the site.
                // DesignHelper.Initialize then runs on every site assignment made while in design
                // mode.
                base.Site = value;
                if (DesignMode)
                {
                    Janus.Windows.ButtonBar.Design.DesignHelper.Initialize();
                }
            }
        }

        /// <summary>
        /// Gets or sets the System.Windows.Forms.ImageList that contains the System.Drawing.Image objects used by the ButtonBarGroup objects and ButtonBarItem objects with small icons.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The ImageList that contains the Image objects used by the ButtonBarGroup objects and ButtonBarItem objects with small icons.")]
        public ImageList SmallImageList
        {
            get
            {
                return smallImageList;
            }
            set
            {
                // Assigning the same ImageList is ignored. Any different value, null included,
                // stores it and recalculates with ReCalcItems(false).
                if (smallImageList != value)
                {
                    smallImageList = value;
                    this.ReCalcItems(false);
                }
            }
        }
        /// <summary>
        /// Indicates the location of the scroll buttons in the ButtonBar.
        /// </summary>
        [DefaultValue(ScrollLocation.ItemsLevel)]
        [Category("Behavior")]
        [Description("Indicates the location of the scroll buttons in the ButtonBar.")]
        public ScrollLocation ScrollLocation
        {
            get
            {
                return scrollLocation;
            }
            set
            {
                // On a real change, scrollDownPane and scrollUpPane are both made visible, given empty bounds and handed
                // the new location before ReCalcItems(true) runs.
                if (scrollLocation != value)
                {
                    scrollLocation = value;
                    scrollDownPane.IsVisible = true;
                    scrollDownPane.Bounds = Rectangle.Empty;
                    scrollDownPane.ScrollLocation = value;
                    scrollUpPane.IsVisible = true;
                    scrollUpPane.Bounds = Rectangle.Empty;
                    scrollUpPane.ScrollLocation = value;
                    ReCalcItems(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the System.Windows.Forms.ImageList that contains the System.Drawing.Image objects to use when displaying ButtonBarItems as large icons in the ButtonBar.
        /// </summary>
        [Category("Appearance")]
        [Description("The ImageList that contains the Image objects to use when displaying ButtonBarItems as large icons in the ButtonBar.")]
        [DefaultValue(null)]
        public ImageList LargeImageList
        {
            get
            {
                return largeImageList;
            }
            set
            {
                // Same rule as SmallImageList: only a different ImageList, null included, triggers
                // ReCalcItems(false).
                if (largeImageList != value)
                {
                    largeImageList = value;
                    this.ReCalcItems(false);
                }
            }
        }

        /// <summary>
        /// The group icon size is taken from the first of these that applies: smallImageSize if it is not
        /// empty, then the group's Icon, then its Image, then smallImageList's ImageSize, then 16x16. Example:
        /// with smallImageSize empty, no Icon and a 24x24 Image, the result is 24x24 even when smallImageList holds 16x16
        /// images.
        /// </summary>
        private System.Drawing.Size GetGroupIconSize(ButtonBarGroup bbg)
        {
            if (this.smallImageSize != Size.Empty)
                return smallImageSize;
            if (bbg.Icon != null)
                return bbg.Icon.Size;
            if (bbg.Image != null)
                return bbg.Image.Size;
            if (smallImageList != null)
                return smallImageList.ImageSize;
            return new Size(16, 16);

        }

        /// <summary>
        /// Follows the same chain per item, chosen by the group's View. Large icons use largeImageSize, then
        /// Icon, Image, largeImageList's ImageSize, then 32x32. Small icons use smallImageSize, then Icon, Image, smallImageList's
        /// ImageSize, then 16x16. A non-empty smallImageSize or largeImageSize overrides even an item's own Icon.
        /// </summary>
        private System.Drawing.Size GetItemIconSize(ButtonBarItem item)
        {
            if (item.Group.View == ButtonBarView.LargeIcons)
            {
                if (this.largeImageSize != Size.Empty)
                    return largeImageSize;
                if (item.Icon != null)
                    return item.Icon.Size;
                if (item.Image != null)
                    return item.Image.Size;
                if (largeImageList != null)
                    return largeImageList.ImageSize;
                return new Size(32, 32);
            }
            else
            {
                if (this.smallImageSize != Size.Empty)
                    return smallImageSize;
                if (item.Icon != null)
                    return item.Icon.Size;
                if (item.Image != null)
                    return item.Image.Size;
                if (smallImageList != null)
                    return smallImageList.ImageSize;
                return new Size(16, 16);
            }
        }

        /// <summary>
        /// The row height is the larger of the font's line height and the icon height, plus 6.
        /// Example: a 13-pixel font with a 16x16 icon gives 22; with a 32x32 icon it gives 38.
        /// </summary>
        private int GetLargestItemHeightInGroup(System.Drawing.Graphics g, ButtonBarGroup bbg)
        {
            int totalHeight;

            ButtonBarFormatStyle formatStyle = GetGroupFormatStyle(bbg);
            // When the group's state has the Focus flag, groupsHotFormatStyle is merged in, so the height is
            // measured with the merged font.
            if ((bbg.groupState & ItemState.Focus) != 0)
                formatStyle = formatStyle.Merge(groupsHotFormatStyle);

            Font font = formatStyle.GetFont(this.Font);
            totalHeight = (int)font.GetHeight(g);
            Size iconSize = this.GetGroupIconSize(bbg);
            if (iconSize.Height > totalHeight)
                totalHeight = iconSize.Height;

            return totalHeight + 6;
        }

        /// <summary>
        /// This item overload uses the same formula. The caller passes a style already merged for
        /// the item, and the icon size comes from GetItemIconSize.
        /// </summary>
        private int GetLargestItemHeightInGroup(System.Drawing.Graphics g, ButtonBarItem item, ButtonBarFormatStyle formatStyle)
        {
            int totalHeight;

            Font font = formatStyle.GetFont(this.Font);
            totalHeight = (int)font.GetHeight(g);
            Size iconSize = GetItemIconSize(item);
            if (iconSize.Height > totalHeight)
                totalHeight = iconSize.Height;
            return totalHeight + 6;
        }

        /// <summary>
        /// Lays out the visible items of bbg around anchorItem. A forward pass runs from anchorItem to the end and
        /// a backward pass from just before anchorItem down to item 0, so earlier items can end up left of
        /// or above scrollArea. Hidden items are skipped and keep their old bounds.
        /// </summary>
        private void PlaceItemsIconsXY(System.Drawing.Graphics g, ButtonBarGroup bbg)
        {
            // The group's item styles are merged over the control's. Each item then merges its own
            // StateStyles on top, and that per-item style is disposed after use.
            ButtonBarStateStyles bbgs = this.ItemsStateStyles.Merge(bbg.ItemsStateStyles);
            ButtonBarFormatStyle formatStyle = bbgs.FormatStyle;
            ButtonBarFormatStyle formatStyleTemp = null;
            ButtonBarTextFormat stringFormat = new ButtonBarTextFormat(!this.UseCompatibleTextRendering);
            stringFormat.SetAlignment(StringAlignment.Center);
            stringFormat.SetLineAlignment(StringAlignment.Center);
            stringFormat.SetHotkeyPrefix(co);
            int totalWidth, totalHeight, height;
            // In this method itemWidth carries the running top Y and totalWidth the running left
            // X. totalHeight carries the current item's width and height its height.
            int itemWidth = this.scrollArea.Top;
            Font font = null;

            // When anchorItem is null or hidden, the layout restarts from the first visible item of selectedGroup at
            // scrollArea.Left. Otherwise it keeps anchorItem's current left edge, which preserves any scroll
            // offset.
            if (anchorItem == null || !anchorItem.Visible)
            {
                anchorItem = this.GetFirstVisibleItem(selectedGroup);
                totalWidth = this.scrollArea.Left;
            }
            else
            {
                totalWidth = anchorItem.itemBounds.Left;
            }

            // Nothing is placed when no visible item exists.
            if (anchorItem == null)
            {
                stringFormat.Dispose();
                return;
            }

            if (bbg.View == ButtonBarView.LargeIcons)
            {
                stringFormat.SetWordWrap(true);
                Size roundSize;
                totalHeight = 32;
                height = 32;

                int textTemp = (int)formatStyle.GetFont(Font).GetHeight(g);
                // All large icons share one top Y, chosen to centre a 32-pixel icon plus two
                // caption lines within scrollArea's height. Example: scrollArea height 100 and a 13-pixel font
                // give (100 - (32 + 3 + 26)) / 2 = 19. The forward row then always starts at
                // scrollArea.Left + 12.
                itemWidth = (scrollArea.Height - (height + 3 + textTemp * 2)) / 2;
                totalWidth = this.scrollArea.Left + 12;

                #region Forward Items
                for (int i = anchorItem.itemIndex; i < bbg.Items.Count; i++)
                {
                    ButtonBarItem bbi = bbg.Items[i];
                    if (bbi.Visible)
                    {
                        formatStyleTemp = bbgs.Merge(bbi.StateStyles).FormatStyle;
                        font = formatStyleTemp.GetFont(this.Font);
                        Size size = GetItemIconSize(bbi);
                        roundSize = size;
                        totalHeight = roundSize.Width;
                        height = roundSize.Height;

                        Rectangle roundRect = new Rectangle(totalWidth, itemWidth, totalHeight, height);
                        // Inflating by 2 turns a 32x32 icon at X 12 into 36x36 at X 10. Its
                        // caption box starts 10 pixels further left, is 20 wider (56) and
                        // initially runs to scrollArea.Bottom. It then shrinks to the wrapped text height
                        // plus 6. The next item starts at 12 + 36 + 25 = 73.
                        roundRect.Inflate(2, 2);
                        bbi.itemBounds = roundRect;
                        Rectangle imageTextBounds = new Rectangle(roundRect.Left - 10, bbi.itemBounds.Bottom, bbi.itemBounds.Width + 20, scrollArea.Bottom - bbi.itemBounds.Bottom);
                        SizeF imageTextSize = stringFormat.MeasureString(g, bbi.Text, font, imageTextBounds.Width);
                        imageTextBounds.Height = (int)imageTextSize.Height + 6;
                        bbi.imageTextBounds = imageTextBounds;
                        totalWidth = totalWidth + bbi.itemBounds.Width + 25;
                        formatStyleTemp.Dispose();
                    }
                }
                #endregion

                #region Backward ITems
                // The backward pass starts 5 pixels left of anchorItem's caption box and places earlier
                // items leftward. Their boxes are the icon width plus 4, inflated only vertically,
                // and their captions are not measured. Example: a caption left edge of 0 gives
                // totalWidth = -5 - 56 = -61, an item at X -51 and a caption at -61; the next item
                // starts from -66.
                if (anchorItem.itemIndex > 0)
                {
                    Rectangle rect = anchorItem.imageTextBounds;
                    totalWidth = rect.Left - 5;
                    for (int i = anchorItem.itemIndex - 1; i >= 0; i--)
                    {
                        ButtonBarItem bbi = bbg.Items[i];
                        if (bbi.Visible)
                        {
                            Size size = GetItemIconSize(bbi);
                            roundSize = size;
                            totalHeight = roundSize.Width + 4;
                            height = roundSize.Height;

                            totalWidth -= totalHeight + 20;
                            Rectangle roundRect = new Rectangle(totalWidth + 10, itemWidth, totalHeight, height);
                            roundRect.Inflate(0, 2);
                            bbi.itemBounds = roundRect;
                            Rectangle imageTextBounds = new Rectangle(totalWidth, bbi.itemBounds.Bottom, bbi.itemBounds.Width + 20, scrollArea.Bottom - bbi.itemBounds.Bottom);
                            bbi.imageTextBounds = imageTextBounds;
                            totalWidth = roundRect.Left - 15;
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Small icons flow downward in columns from scrollArea.Top. An item's width is its icon
                // width plus 9, plus the text width plus 3 when the text is not empty. Example: a
                // 16-pixel icon with text 40 wide gives 68.
                int totalColumnWidth = 0;
                ArrayList itemsPerColumn = new ArrayList();
                #region Forward Items
                for (int i = anchorItem.itemIndex; i < bbg.Items.Count; i++)
                {
                    ButtonBarItem bbi = bbg.Items[i];
                    if (bbi.Visible)
                    {
                        formatStyleTemp = bbgs.Merge(bbi.StateStyles).FormatStyle;
                        Size imageSize = this.GetItemIconSize(bbi);
                        totalHeight = imageSize.Width + 9;
                        if (bbi.Text.Length > 0)
                        {
                            font = formatStyleTemp.GetFont(this.Font);
                            totalHeight += (int)stringFormat.MeasureString(g, bbi.Text, font, 0).Width + 3;
                        }

                        bbi.textIndent = 0;
                        height = this.GetLargestItemHeightInGroup(g, bbi, formatStyleTemp);
                        // An item that would pass scrollArea.Bottom starts a new column at scrollArea.Top, shifted
                        // right by the widest width of the column just finished. Example: with scrollArea
                        // from 0 to 100 and rows 22 high, items sit at Y 0, 22, 44 and 66, and the
                        // fifth starts the next column.
                        if (height + itemWidth > this.scrollArea.Bottom)
                        {
                            totalWidth = totalWidth + totalColumnWidth;
                            itemWidth = this.scrollArea.Top;

                            // Every item of the finished column gets that column's widest width as
                            // imageTextWidth, so the column shares one width. The new column's
                            // width starts from the current item.
                            foreach (ButtonBarItem item in itemsPerColumn)
                            {
                                item.imageTextWidth = totalColumnWidth;
                            }

                            totalColumnWidth = totalHeight;
                            itemsPerColumn.Clear();
                        }

                        if (totalHeight > totalColumnWidth)
                        {
                            totalColumnWidth = totalHeight;
                        }

                        bbi.itemBounds = new Rectangle(totalWidth, itemWidth, totalHeight, height);

                        itemWidth += height;
                        itemsPerColumn.Add(bbi);
                        formatStyleTemp.Dispose();
                    }
                }

                // The last column gets its width here, since the loop only sets widths when a
                // column overflows.
                foreach (ButtonBarItem item in itemsPerColumn)
                {
                    item.imageTextWidth = totalColumnWidth;
                }
                itemsPerColumn.Clear();
                #endregion

                #region Backword Items
                // The backward pass builds columns upward from scrollArea.Bottom at scrollArea.Left. When a column
                // fills, its items are shifted left by its widest width and up so the top one sits
                // at scrollArea.Top. Example: with scrollArea from 0 to 100 and rows 22 high, items land at 78,
                // 56, 34 and 12, and then shift up by 12 to 66, 44, 22 and 0.
                if (anchorItem.itemIndex > 0)
                {
                    totalColumnWidth = 0;
                    itemWidth = scrollArea.Bottom;
                    totalWidth = scrollArea.Left;
                    for (int i = anchorItem.itemIndex - 1; i >= 0; i--)
                    {
                        ButtonBarItem bbi = bbg.Items[i];
                        if (bbi.Visible)
                        {
                            formatStyleTemp = bbgs.Merge(bbi.StateStyles).FormatStyle;
                            Size imageSize = GetItemIconSize(bbi);
                            totalHeight = imageSize.Width + 9;
                            if (bbi.Text.Length > 0)
                            {
                                font = formatStyleTemp.GetFont(this.Font);
                                totalHeight += (int)stringFormat.MeasureString(g, bbi.Text, font, 0).Width + 3;
                            }

                            if (totalHeight > totalColumnWidth)
                            {
                                totalColumnWidth = totalHeight;
                            }

                            bbi.textIndent = 0;
                            height = this.GetLargestItemHeightInGroup(g, bbi, formatStyleTemp);
                            itemWidth -= height;
                            bbi.itemBounds = new Rectangle(totalWidth, itemWidth, totalHeight, height);
                            itemsPerColumn.Add(bbi);

                            if ((itemWidth - height) < this.scrollArea.Top)
                            {
                                totalWidth = totalWidth - totalColumnWidth;
                                int itemsY = itemWidth - this.scrollArea.Top;

                                foreach (ButtonBarItem item in itemsPerColumn)
                                {
                                    item.imageTextWidth = totalColumnWidth;
                                    item.itemX = item.itemX - totalColumnWidth;
                                    item.itemY = item.itemY - System.Math.Abs(itemsY);
                                }
                                itemWidth = scrollArea.Bottom;
                                totalColumnWidth = 0;
                                itemsPerColumn.Clear();
                            }
                            formatStyleTemp.Dispose();
                        }
                    }
                }
                // The final partial column is shifted the same way. When no backward pass ran, the
                // list is empty (it was cleared above), so this loop does nothing.
                int newColWidth = itemWidth - this.scrollArea.Top;
                foreach (ButtonBarItem item in itemsPerColumn)
                {
                    item.imageTextWidth = totalColumnWidth;
                    item.itemX = item.itemX - totalColumnWidth;
                    item.itemY = item.itemY - System.Math.Abs(newColWidth);
                }
                itemsPerColumn.Clear();
                #endregion

            }
            // The formatStyle disposed here is the merged FormatStyle of bbgs taken at the start.
            stringFormat.Dispose();
            formatStyle.Dispose();
        }

        /// <summary>
        /// Lays out items with the caption under the icon. Vertical orientation stacks full-width
        /// items; horizontal places full-height items side by side. Both go forward from anchorItem and
        /// then backward before it. Unlike PlaceItemsIconsXY, this method also writes imageBounds
        /// and always starts at scrollArea.Left.
        /// </summary>
        private void PlaceItemsTextsXY(System.Drawing.Graphics g, ButtonBarGroup bbg)
        {
            ButtonBarStateStyles bbgs = this.ItemsStateStyles.Merge(bbg.ItemsStateStyles);
            ButtonBarFormatStyle formatStyle;
            int itemWidth = this.scrollArea.Top;
            int maxHeight, maxWidth, totalHeight, totalWidth = this.scrollArea.Left, viewableHeight;

            if (anchorItem == null || !anchorItem.Visible)
            {
                anchorItem = this.GetFirstVisibleItem(selectedGroup);
            }

            Size roundSize;
            int width, height;
            // width and height start from largeImageList's image size or 32. In horizontal orientation this
            // height, not the per-item sizes, is used to centre the row.
            if (largeImageList != null)
            {
                roundSize = largeImageList.ImageSize;
                width = roundSize.Width;
                height = largeImageList.ImageSize.Height;
            }
            else
            {
                width = 32;
                height = 32;
            }

            if (anchorItem == null)
                return;
            ButtonBarTextFormat stringFormat = new ButtonBarTextFormat(!this.UseCompatibleTextRendering);
            stringFormat.SetAlignment(StringAlignment.Center);
            stringFormat.SetWordWrap(true);
            stringFormat.SetHotkeyPrefix(co);
            if (orientation == ButtonBarOrientation.Vertical)
            {
                // Each item spans scrollArea.Width, with the icon centred horizontally 5 pixels below the
                // item's top. The caption starts 2 pixels below the icon, wraps to that width, and
                // is widened by 1 and centred. The item ends 5 pixels below the caption. Example:
                // top 0, a 32-pixel icon and a 26-pixel caption give a caption from 39 to 65 and
                // an item 70 high.
                maxHeight = this.scrollArea.Width;
                #region Forward Items
                for (int i = anchorItem.itemIndex; i < bbg.Items.Count; i++)
                {
                    ButtonBarItem bbi = bbg.Items[i];
                    if (bbi.Visible)
                    {
                        formatStyle = bbgs.Merge(bbi.StateStyles).FormatStyle;
                        Size imageSize = this.GetItemIconSize(bbi);
                        width = imageSize.Width;
                        height = imageSize.Height;

                        maxWidth = (maxHeight - width) / 2;
                        Font font = formatStyle.GetFont(this.Font);

                        Rectangle imageTextBounds = new Rectangle(totalWidth, itemWidth + height + 7, maxHeight, (int)font.GetHeight(g));
                        SizeF imageTextSize = stringFormat.MeasureString(g, bbi.Text, font, imageTextBounds.Width);
                        imageTextBounds.Height = (int)imageTextSize.Height;
                        imageTextBounds.Width += 1;
                        imageTextBounds.X = totalWidth + ((maxHeight - imageTextBounds.Width) / 2);
                        bbi.imageTextBounds = imageTextBounds;

                        Rectangle rect2 = bbi.imageTextBounds;
                        totalHeight = rect2.Bottom + 5 - itemWidth;
                        bbi.itemBounds = new Rectangle(totalWidth, itemWidth, maxHeight, totalHeight);
                        bbi.imageBounds = new Rectangle(maxWidth, itemWidth + 5, width, height);
                        Rectangle rect3 = bbi.itemBounds;
                        itemWidth = rect3.Bottom;
                        formatStyle.Dispose();
                    }
                }
                #endregion

                #region Backward Items
                // The backward pass walks upward from anchorItem's top. Each item is the caption height
                // plus the icon height plus 12, matching the forward total. Example: anchorItem at 70 with
                // 70-pixel items puts the previous item at 0.
                if (anchorItem.itemIndex > 0)
                {
                    Rectangle rect = anchorItem.itemBounds;
                    itemWidth = rect.Top;
                    for (int i = anchorItem.itemIndex - 1; i >= 0; i--)
                    {
                        ButtonBarItem bbi = bbg.Items[i];
                        if (bbi.Visible)
                        {
                            formatStyle = bbgs.Merge(bbi.StateStyles).FormatStyle;

                            Size imageSize = this.GetItemIconSize(bbi);
                            width = imageSize.Width;
                            height = imageSize.Height;

                            maxWidth = (maxHeight - width) / 2;
                            Font font = formatStyle.GetFont(this.Font);

                            Rectangle imageTextBounds = new Rectangle(totalWidth, 0, maxHeight, (int)font.GetHeight(g));
                            SizeF imageTextSize = stringFormat.MeasureString(g, bbi.Text, font, imageTextBounds.Width);
                            // Here the whole size is replaced by the measured text size plus 1 in
                            // width, so the caption box is centred on its text. The forward pass
                            // replaces only the height.
                            imageTextBounds.Size = imageTextSize.ToSize();
                            imageTextBounds.Width += 1;
                            imageTextBounds.X = totalWidth + ((maxHeight - imageTextBounds.Width) / 2);
                            bbi.imageTextBounds = imageTextBounds;

                            Rectangle rect1 = bbi.imageTextBounds;
                            totalHeight = rect1.Height + height + 12;
                            itemWidth -= totalHeight;

                            bbi.itemBounds = new Rectangle(totalWidth, itemWidth, maxHeight, totalHeight);
                            bbi.imageBounds = new Rectangle(maxWidth, itemWidth + 5, width, height);
                            // The caption Y was left at 0 above and is set here, 2 pixels below
                            // the icon, which matches the forward pass.
                            bbi.imageTextY = bbi.imageBounds.Bottom + 2;
                            formatStyle.Dispose();
                        }
                    }
                }
                #endregion

            }
            else
            {
                // Every item spans the viewable height and is its icon width plus 24 wide, which
                // leaves 12 pixels on each side. textHeight is the truncated font height times
                // two. Example: viewable 100, icon 32 and a 13-pixel font give a shared icon top
                // of (100 - 32 - 26) / 2 = 21 below scrollArea.Top, with captions 4 pixels below the icon.
                viewableHeight = this.scrollArea.Bottom - this.scrollArea.Top;
                formatStyle = bbgs.FormatStyle;
                int textHeight = (int)formatStyle.GetFont(Font).GetHeight(g) * 2;
                formatStyle.Dispose();

                int verticalLoc = itemWidth;

                verticalLoc += (viewableHeight - height - textHeight) / 2;
                #region Forward Items
                for (int i = anchorItem.itemIndex; i < bbg.Items.Count; i++)
                {
                    ButtonBarItem bbi = bbg.Items[i];
                    if (bbi.Visible)
                    {
                        formatStyle = bbgs.Merge(bbi.StateStyles).FormatStyle;

                        Size imageSize = this.GetItemIconSize(bbi);
                        width = imageSize.Width;
                        height = imageSize.Height;
                        maxHeight = width + 24;
                        maxWidth = (maxHeight - width) / 2 + totalWidth;
                        Font font = formatStyle.GetFont(this.Font);

                        Rectangle imageTextBounds = new Rectangle(totalWidth, verticalLoc + height + 4, maxHeight, (int)font.GetHeight(g));
                        SizeF imageTextSize = stringFormat.MeasureString(g, bbi.Text, font, imageTextBounds.Width);
                        imageTextBounds.Height = (int)imageTextSize.Height;
                        bbi.imageTextBounds = imageTextBounds;

                        bbi.itemBounds = new Rectangle(totalWidth, itemWidth, maxHeight, viewableHeight);
                        bbi.imageBounds = new Rectangle(maxWidth, verticalLoc, width, height);

                        Rectangle rect3 = bbi.itemBounds;
                        // The next item starts at this item's right edge. Example: 32-pixel icons
                        // advance the row by 56.
                        totalWidth = rect3.Right;
                        formatStyle.Dispose();
                    }
                }
                #endregion

                #region Backward Itens
                // The backward pass moves leftward from anchorItem's left edge, giving each earlier item
                // the same icon-plus-24 width and the shared icon top.
                if (anchorItem.itemIndex > 0)
                {
                    totalWidth = anchorItem.itemBounds.Left;
                    for (int i = anchorItem.itemIndex - 1; i >= 0; i--)
                    {
                        ButtonBarItem bbi = bbg.Items[i];
                        if (bbi.Visible)
                        {
                            formatStyle = bbgs.Merge(bbi.StateStyles).FormatStyle;

                            Size imageSize = this.GetItemIconSize(bbi);
                            width = imageSize.Width;
                            height = imageSize.Height;
                            maxHeight = width + 24;
                            totalHeight = maxHeight;
                            totalWidth -= totalHeight;
                            maxWidth = (maxHeight - width) / 2 + totalWidth;

                            Font font = formatStyle.GetFont(this.Font);
                            Rectangle imageTextBounds = new Rectangle(totalWidth, verticalLoc + height + 4, maxHeight, (int)font.GetHeight(g));
                            imageTextBounds.Height = (int)stringFormat.MeasureString(g, bbi.Text, font, imageTextBounds.Width).Height;
                            bbi.imageTextBounds = imageTextBounds;

                            bbi.itemBounds = new Rectangle(totalWidth, itemWidth, maxHeight, viewableHeight);
                            bbi.imageBounds = new Rectangle(maxWidth, verticalLoc, width, height);

                            formatStyle.Dispose();
                        }
                    }
                }
                #endregion
            }
            stringFormat.Dispose();
        }
    }
}
