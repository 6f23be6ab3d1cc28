/*
 * Lays out, paints and drives an in-ribbon gallery: a grid of equally sized item cells beside a
 * right-hand column of scroll-up, scroll-down and expand buttons. CalculateFullItemWidth builds
 * the cell list and measures one shared cell size. ComputeLayout then flows the cells into rows
 * shifted by the scroll row and places the buttons, and Paint and the mouse handlers read those
 * bounds. While IsCollapsed is true, these steps and DropDown pass to the DropDownButtonItem base
 * instead. Scrolling runs through ScrollPosition, which clamps, stores the row on the gallery and
 * relays out; a held scroll button repeats through a timer.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms.Design;
    using System.Drawing;
    using System.Collections;
    using System.Windows.Forms;
    using System.Drawing.Imaging;

    internal class GalleryLayoutItem : DropDownButtonItem, ILayoutNavigator, IDropDownCommand
    {
        /// <summary>
        /// Number of cell columns. It is first set from maxColumns or the visible item count, then
        /// ComputeLayout replaces it with MaxGalleryColumns unless columnsShrunk is set.
        /// </summary>
        private int columns;
        /// <summary>
        /// Cells for the gallery's items of type Item. Each CalculateFullItemWidth call rebuilds
        /// it, and it is null until the first call.
        /// </summary>
        private IList<LayoutItem> items;
        private Gallery gallery;
        /// <summary>
        /// One width and one height shared by every cell, measured in CalculateFullItemWidth.
        /// </summary>
        private int itemWidth;
        private int itemHeight;
        /// <summary>
        /// Area where cells are drawn and clipped: areaBounds inset by 2 horizontally and 5
        /// vertically, with the 15-pixel button column removed on the right.
        /// </summary>
        private Rectangle itemsBounds;
        private GalleryScrollButton pushedButton;
        private GalleryScrollButton hotButton;
        private GalleryScrollButton scrollUpButton;
        private GalleryScrollButton scrollDownButton;
        private GalleryScrollButton expandButton;
        /// <summary>
        /// First row shown. A value of -1, which can come from previousCurrentItemRow, makes the
        /// next ComputeLayout reset it to 0 and scroll to the selected item.
        /// </summary>
        private int scrollPosition;
        /// <summary>
        /// Created on the first press of a scroll button and disposed when scrolling stops, so at
        /// most one exists at a time.
        /// </summary>
        private Timer scrollTimer;
        /// <summary>
        /// Total rows minus visible rows, set by ComputeLayout. It is negative when every row fits,
        /// and ScrollPosition then clamps to 0.
        /// </summary>
        private int maxScrollPosition;
        /// <summary>
        /// Background and border rectangle: areaBounds inset 3 pixels at top and bottom. The scroll
        /// buttons are stacked inside its right edge.
        /// </summary>
        private Rectangle galleryBounds;
        private Ribbon ribbon;
        private LayoutItem hotItem;
        /// <summary>
        /// Lets an empty gallery report collapsed, together with a negative column count, when
        /// MinGalleryColumns is not positive.
        /// </summary>
        internal bool collapseWhenEmpty;
        // Set once the group has taken columns away (ItemSubGroup): the layout keeps the shrunk count.
        internal bool columnsShrunk;

        /// <summary>
        /// Resumes the scroll row stored on the gallery. It takes maxColumns when positive,
        /// otherwise one column per visible gallery item, so all visible items start on one row.
        /// </summary>
        public GalleryLayoutItem(Gallery gallery, ICommandHost owner, LayoutItem itemOwner, int maxColumns) : base(gallery, owner, itemOwner)
        {
            this.gallery = gallery;
            this.scrollPosition = 0;
            if (this.gallery != null)
            {
                this.scrollPosition = this.gallery.previousCurrentItemRow;
            }
            if (maxColumns > 0)
            {
                this.columns = maxColumns;
            }
            else
            {
                int visibleCount = 0;
                foreach (GalleryItem item in gallery.GalleryItems)
                {
                    if (item.Visible)
                    {
                        visibleCount++;
                    }
                }
                this.columns = visibleCount;
            }
            this.ribbon = gallery.Ribbon;
            // Set when IndexOf returns -1 or 0, that is, when the looked-up string is absent from
            // the gallery text or appears only at its very start.
            this.forceParseNewLines = (gallery.Text.IndexOf(global::a.bjq("ᒉ")) <= 0);
        }

        public override CommandType CommandType
        {
            get
            {
                return Janus.Windows.Ribbon.CommandType.Gallery;
            }
        }

        public virtual int Columns
        {
            get
            {
                return this.columns;
            }
            set
            {
                if (this.columns != value)
                {
                    this.columns = value;
                }
            }
        }

        /// <summary>
        /// When MinGalleryColumns is not positive and there are no cells, the gallery collapses
        /// only if collapseWhenEmpty is set and columns is negative. In every other case it
        /// collapses once columns falls below MinColumns; for example, MinColumns 3 and columns 2
        /// give true.
        /// </summary>
        internal bool IsCollapsed
        {
            get
            {
                if (this.gallery.MinGalleryColumns <= 0)
                {
                    if ((this.items == null) || (this.items.Count == 0))
                    {
                        if (this.collapseWhenEmpty && (this.columns < 0))
                        {
                            return true;
                        }
                        return false;
                    }
                }
                if (this.columns >= this.gallery.MinColumns)
                {
                    return false;
                }
                return true;
            }
        }

        public override bool Hot
        {
            get
            {
                return base.Hot;
            }
            // Losing hot clears the hot scroll button and the hot cell first, so their highlight
            // and mouse-leave handling end before the base state changes.
            set
            {
                if (base.Hot != value)
                {
                    if (!value)
                    {
                        this.HotButton = null;
                        this.HotItem = null;
                    }
                    base.Hot = value;
                }
            }
        }

        /// <summary>
        /// Reruns ComputeLayout over the current areaBounds with a graphics object taken from the
        /// ribbon, so the cell positions follow a new scroll row.
        /// </summary>
        private void RecalculateLayout()
        {
            System.Drawing.Graphics graphics = this.ribbon.CreateGraphics();
            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!Owner.UseCompatibleTextRendering);
            this.ComputeLayout(graphics, textRenderer, this.areaBounds.Left, this.areaBounds.Top, this.areaBounds.Width, this.areaBounds.Height);
            graphics.Dispose();
        }

        internal void EnsureVisible(GalleryItem galleryItem)
        {
            if (this.items != null)
            {
                GalleryItemLayoutItem found = null;
                foreach (GalleryItemLayoutItem layoutItem in this.items)
                {
                    if (layoutItem.Command == galleryItem)
                    {
                        found = layoutItem;
                        break;
                    }
                }
                if (found != null)
                {
                    // Scrolls so the item's row becomes the last visible row. Example: rowIndex 5
                    // with 2 visible rows sets ScrollPosition to 4, showing rows 4 and 5; the
                    // setter clamps results below 0 or above maxScrollPosition.
                    int visibleRows = (this.itemsBounds.Height / this.itemHeight);
                    this.ScrollPosition = (found.rowIndex - (visibleRows - 1));
                }
            }
        }

        public new bool Active
        {
            get
            {
                return base.Active;
            }
            // Mirrors the active state onto the expand button's hot state once that button has
            // been created.
            set
            {
                base.Active = value;
                if (this.expandButton != null)
                {
                    if (value)
                    {
                        this.expandButton.Hot = true;
                    }
                    else
                    {
                        this.expandButton.Hot = false;
                    }
                }
            }
        }

        public GalleryScrollButton HotButton
        {
            get
            {
                return this.hotButton;
            }
            // Moves the highlight from the old button to the new one. A newly hot button clears
            // the owner's FocusItem when that item is not this gallery.
            set
            {
                if (this.hotButton != value)
                {
                    if (this.hotButton != null)
                    {
                        this.hotButton.Hot = false;
                    }
                    this.hotButton = value;
                    if (this.hotButton != null)
                    {
                        this.hotButton.Hot = true;
                        if (Owner.FocusItem != this)
                        {
                            Owner.FocusItem = null;
                        }
                    }
                }
            }
        }

        internal LayoutItem HotItem
        {
            get
            {
                return this.hotItem;
            }
            // Sends mouse leave to the old cell's command before mouse enter to the new one, then
            // updates the super tip. The super tip receives null when the pointer has left every
            // cell.
            set
            {
                if (this.hotItem != value)
                {
                    if (this.hotItem != null)
                    {
                        this.hotItem.Hot = false;
                        if (this.hotItem.Command is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)this.hotItem.Command).InvokeMouseLeave();
                        }
                    }
                    if ((value != null) && (value.Command is IMouseEventTarget))
                    {
                        ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                    }
                    this.hotItem = value;
                    if (this.hotItem != null)
                    {
                        this.hotItem.Hot = true;
                    }
                    if (Owner.Ribbon != null)
                    {
                        Owner.Ribbon.ShowSuperTip(this.hotItem);
                    }
                }
            }
        }

        public GalleryScrollButton PushedButton
        {
            get
            {
                return this.pushedButton;
            }
            // Releasing a button stops the repeat timer before unpushing it, and pushing a new one
            // acts on it at once through PressScrollButton. Setting the same button again does
            // nothing, so no extra scroll step happens.
            set
            {
                if (this.pushedButton != value)
                {
                    if (this.pushedButton != null)
                    {
                        this.StopScrollTimer();
                        this.pushedButton.Pushed = false;
                    }
                    this.pushedButton = value;
                    if (this.pushedButton != null)
                    {
                        this.PressScrollButton(this.pushedButton);
                    }
                }
            }
        }

        public int ScrollPosition
        {
            get
            {
                return this.scrollPosition;
            }
            // Clamps to maxScrollPosition first and to 0 second, so a negative maximum (all rows
            // fit) still yields 0, and reaching either end stops the repeat timer. Example: 3 rows
            // with 1 visible give a maximum of 2, so 5 becomes 2.
            set
            {
                if (value > this.maxScrollPosition)
                {
                    this.StopScrollTimer();
                    value = this.maxScrollPosition;
                }
                if (value < 0)
                {
                    this.StopScrollTimer();
                    value = 0;
                }
                if (this.scrollPosition != value)
                {
                    this.scrollPosition = value;
                    if (this.gallery != null)
                    {
                        // Stored on the gallery so that a layout item created later for the same
                        // gallery starts at this row.
                        this.gallery.previousCurrentItemRow = this.scrollPosition;
                    }
                    // Cells hold absolute bounds, so they must be laid out again before the
                    // repaint.
                    this.RecalculateLayout();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns an empty size when no preview is available. Otherwise it returns the first of:
        /// the gallery's fixed ImageSize, the icon's size, the image's size, or the image list's
        /// size.
        /// </summary>
        private Size GetImageSize(GalleryItem item)
        {
            bool hasImage = RibbonUtilities.PreviewAvailable(item.Icon, item.Image, this.gallery.ImageList, item.ImageIndex, item.ImageKey);
            if (hasImage)
            {
                if (!this.gallery.ImageSize.IsEmpty)
                {
                    return this.gallery.ImageSize;
                }
                if (item.Icon != null)
                {
                    return item.Icon.Size;
                }
                if (item.Image != null)
                {
                    return item.Image.Size;
                }
                if (this.gallery.ImageList != null)
                {
                    return this.gallery.ImageList.ImageSize;
                }
            }
            return System.Drawing.Size.Empty;
        }

        /// <summary>
        /// A positive ItemsWidth wins. Otherwise the widest item decides, with the owner's large
        /// image width as the floor.
        /// </summary>
        protected virtual int GetItemWidth(System.Drawing.Graphics graphics, RibbonTextRenderer textRenderer, System.Drawing.Font font)
        {
            if (this.gallery.ItemsWidth > 0)
            {
                return this.gallery.ItemsWidth;
            }
            System.Drawing.Size largeImageSize = Owner.LargeImageSize;
            int width = largeImageSize.Width;
            bool textAboveOrBelow = ((this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText) || (this.gallery.ItemsTextImageRelation == TextImageRelation.TextAboveImage));
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                // Each item gets its image width plus 4 and, unless it shows only an image, its
                // measured text plus 3. These combine by max when text sits above or below the
                // image and by sum when beside it, then 4 more is added. Example: image 32 and
                // text 40 give 36 + 43 + 4 = 83 beside, or max(36, 43) + 4 = 47 stacked.
                int currentWidth = 0;
                System.Drawing.Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    currentWidth = imageSize.Width + 4;
                }
                if ((item.Text.Length > 0) && (item.Style2 != CommandStyle.Image))
                {
                    int textWidth = ((int)textRenderer.MeasureText(graphics, item.Text, item.ForegroundStyle, font, 0, 0).Width) + 3;
                    if (textAboveOrBelow)
                    {
                        if (textWidth > currentWidth)
                        {
                            currentWidth = textWidth;
                        }
                    }
                    else
                    {
                        currentWidth += textWidth;
                    }
                }
                currentWidth += 4;
                if (currentWidth > width)
                {
                    width = currentWidth;
                }
            }
            if (width == 0)
            {
                return Owner.LargeImageSize.Width;
            }
            return width;
        }

        /// <summary>
        /// A positive ItemsHeight wins, and with no items the large image height is used. Otherwise
        /// the tallest item decides, with SmallItemHeight as the floor.
        /// </summary>
        protected virtual int GetItemHeight(System.Drawing.Graphics graphics, RibbonTextRenderer textRenderer, System.Drawing.Font font)
        {
            if (this.gallery.ItemsHeight > 0)
            {
                return this.gallery.ItemsHeight;
            }
            if (this.gallery.GalleryItems.Count == 0)
            {
                return Owner.LargeImageSize.Height;
            }
            bool textAboveOrBelow = ((this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText) || (this.gallery.ItemsTextImageRelation == TextImageRelation.TextAboveImage));
            int height = Owner.SmallItemHeight;
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                // Heights combine the opposite way to widths: summed when stacked, maxed when side
                // by side. Example: image 32 and font height 13 give 36 + 17 + 4 = 57 stacked, or
                // max(36, 17) + 4 = 40 side by side.
                int currentHeight = 0;
                Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    currentHeight = imageSize.Height + 4;
                }
                if ((item.Text.Length > 0) && (item.Style2 != CommandStyle.Image))
                {
                    int textHeight = font.Height + 4;
                    if (textAboveOrBelow)
                    {
                        currentHeight += textHeight;
                    }
                    else if (textHeight > currentHeight)
                    {
                        currentHeight = textHeight;
                    }
                }
                currentHeight += 4;
                if (currentHeight > height)
                {
                    height = currentHeight;
                }
            }
            return height;
        }

        /// <summary>
        /// Reports whether the group may take another column away: never while collapsed, yes while
        /// columns exceed MinColumns, and at MinColumns only when force is true.
        /// </summary>
        public bool ResizeToNextSize(bool force)
        {
            if (this.IsCollapsed)
            {
                return false;
            }
            if (this.columns > this.gallery.MinColumns)
            {
                return true;
            }
            if (force)
            {
                return true;
            }
            return false;
        }

        // True when no further column can be taken away.
        internal bool IsAtMinimumSize()
        {
            return !this.ResizeToNextSize(false);
        }

        /// <summary>
        /// Creates the three buttons once, then stacks them in a 15-pixel column at the right of
        /// galleryBounds, splitting its height into thirds.
        /// </summary>
        public void LayoutScrollButtons()
        {
            if (this.scrollUpButton == null)
            {
                this.scrollUpButton = new GalleryScrollButton(this.ribbon, this.gallery, GalleryScrollButton.ScrollButtonType.ScrollUp);
            }
            if (this.scrollDownButton == null)
            {
                this.scrollDownButton = new GalleryScrollButton(this.ribbon, this.gallery, GalleryScrollButton.ScrollButtonType.ScrollDown);
            }
            if (this.expandButton == null)
            {
                this.expandButton = new GalleryScrollButton(this.ribbon, this.gallery, GalleryScrollButton.ScrollButtonType.Expand);
            }
            int buttonHeight = this.galleryBounds.Height / 3;
            int remainder = this.galleryBounds.Height % 3;
            int y = this.galleryBounds.Top;
            int x = this.galleryBounds.Right - 15;
            Rectangle bounds = new Rectangle(x, y, 15, buttonHeight);
            // The remainder of the division adds one pixel each to the first buttons, and y++
            // moves the next button down by that pixel. Example: height 62 gives 20 with remainder
            // 2, so up and down are 21 high and expand is 20, filling all 62.
            if (remainder > 0)
            {
                bounds.Height += 1;
                y++;
                remainder--;
            }
            this.scrollUpButton.areaBounds = bounds;
            y += buttonHeight;
            bounds = new Rectangle(x, y, 15, buttonHeight);
            if (remainder > 0)
            {
                bounds.Height += 1;
                y++;
                remainder--;
            }
            this.scrollDownButton.areaBounds = bounds;
            y += buttonHeight;
            bounds = new Rectangle(x, y, 15, buttonHeight);
            this.expandButton.areaBounds = bounds;
        }

        /// <summary>
        /// Rebuilds the cell list and the cell size on every call, so later layout and hit testing
        /// see the gallery's current items.
        /// </summary>
        public override void CalculateFullItemWidth(System.Drawing.Graphics graphics, RibbonTextRenderer textRenderer, System.Drawing.Font font)
        {
            this.items = new List<LayoutItem>();
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                if (item.ItemType == GalleryItemType.Item)
                {
                    this.items.Add(new GalleryItemLayoutItem(item, Owner, this, false));
                }
            }
            this.itemWidth = this.GetItemWidth(graphics, textRenderer, font);
            this.itemHeight = this.GetItemHeight(graphics, textRenderer, font);
            // With no cells, the width is the large image height when there is a ribbon, or 48
            // otherwise. When the gallery is collapsed, the base calculation runs before that
            // width is assigned.
            if (this.items.Count == 0)
            {
                if (this.ribbon != null)
                {
                    base.Width = Owner.LargeImageSize.Height;
                }
                else
                {
                    base.Width = 48;
                }
                if (this.IsCollapsed)
                {
                    base.CalculateFullItemWidth(graphics, textRenderer, font);
                }
                base.AssignItemWidth(base.Width);
            }
            else
            {
                if (this.IsCollapsed)
                {
                    base.CalculateFullItemWidth(graphics, textRenderer, font);
                }
                else
                {
                    // Adds the 15-pixel button column and 4 pixels of border to the cells.
                    // Example: 3 columns of 50 give 150 + 15 + 4 = 169.
                    base.Width = (((this.itemWidth * this.columns) + 15) + 4);
                }
                base.AssignItemWidth(base.Width);
            }
        }

        public override void ComputeLayout(System.Drawing.Graphics graphics, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            // A zero width empties the area bounds but still positions the scroll buttons from the
            // existing galleryBounds.
            if (width == 0)
            {
                base.areaBounds = Rectangle.Empty;
                this.LayoutScrollButtons();
            }
            else
            {
                bool scrollToSelection = false;
                // The -1 marker is reset to 0 for the flow below, and the selected item is brought
                // into view once the row count is known.
                if (this.scrollPosition == -1)
                {
                    scrollToSelection = true;
                    this.scrollPosition = 0;
                }
                if (!this.IsCollapsed)
                {
                    // Unless a group has shrunk the columns, the count resets to
                    // MaxGalleryColumns. A count that is not positive then becomes as many cells
                    // as fit the width; for example, width 200 and cell width 50 give 4.
                    if (!this.columnsShrunk)
                        this.columns = this.gallery.MaxGalleryColumns;
                    if ((this.columns <= 0) && (this.itemWidth > 0))
                    {
                        this.columns = width / this.itemWidth;
                    }
                    base.areaBounds = new Rectangle(left, top, width, itemHeight);
                    this.galleryBounds = new Rectangle(left, top + 3, width, itemHeight - 6);
                    this.itemsBounds = new Rectangle(left + 2, top + 5, width - 4 - 15, base.areaBounds.Height - 10);
                    int x = this.itemsBounds.X;
                    int y = this.itemsBounds.Y;
                    // Starting the flow scrollPosition rows higher places earlier rows above
                    // itemsBounds, where Paint clips them away.
                    y -= this.scrollPosition * this.itemHeight;
                    int right = left + width - 15 - 2;
                    this.LayoutScrollButtons();
                    int row = 1;
                    foreach (GalleryItemLayoutItem layoutItem in this.items)
                    {
                        // A cell that would cross into the button column starts a new row.
                        // rowIndex records the zero-based row that EnsureVisible uses.
                        if ((x + this.itemWidth) > right)
                        {
                            y += this.itemHeight;
                            x = this.itemsBounds.X;
                            row++;
                        }
                        layoutItem.ComputeLayout(graphics, textRenderer, x, y, this.itemWidth, this.itemHeight);
                        layoutItem.ComputeFrom = this.ComputeFrom;
                        layoutItem.rowIndex = row - 1;
                        x += this.itemWidth;
                    }
                    int visibleRows = this.itemsBounds.Height / this.itemHeight;
                    if (visibleRows < 1)
                    {
                        visibleRows = 1;
                    }
                    // Example: 7 cells at 3 per row take 3 rows; with 1 visible row, the maximum
                    // scroll is 2.
                    this.maxScrollPosition = row - visibleRows;
                    if (scrollToSelection && (this.gallery.SelectedItem != null))
                    {
                        this.EnsureVisible(this.gallery.SelectedItem);
                    }
                    // Up is clickable anywhere but the top row, and down only before the last
                    // scroll row. PressScrollButton ignores buttons that are not clickable.
                    this.scrollUpButton.clickable = (this.scrollPosition != 0);
                    this.scrollDownButton.clickable = this.scrollPosition < this.maxScrollPosition;
                }
                else
                {
                    base.ComputeLayout(graphics, textRenderer, left, top, width, itemHeight);
                }
            }
        }

        /// <summary>
        /// Returns the first cell whose bounds contain the point, or null when none does or the
        /// cells have not been built.
        /// </summary>
        internal LayoutItem GetItemAt(int x, int y)
        {
            if (this.items != null)
            {
                foreach (LayoutItem item in this.items)
                {
                    if (item.areaBounds.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public override void Paint(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Rectangle clipRectangle)
        {
            if (this.IsCollapsed)
            {
                base.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
            }
            else
            {
                System.Drawing.Color backColor = colorScheme.GalleryBackground;
                if (base.Hot)
                {
                    backColor = colorScheme.ax;
                }
                using (Brush brush = new SolidBrush(backColor))
                {
                    g.FillRectangle(brush, this.galleryBounds);
                }
                using (Pen pen = new Pen(colorScheme.ay))
                {
                    RibbonUtilities.DrawRectangleCorner(g, pen, this.galleryBounds);
                }
                // Vertical text alignment follows the top or bottom row of ItemsTextAlignment, and
                // horizontal alignment follows its left or right column. Any middle or center
                // value maps to Center.
                switch (this.gallery.ItemsTextAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        textRenderer.LineAlignment = (StringAlignment.Near);
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        textRenderer.LineAlignment = (StringAlignment.Far);
                        break;

                    default:
                        textRenderer.LineAlignment = (StringAlignment.Center);
                        break;
                }
                switch (this.gallery.ItemsTextAlignment)
                {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.TopLeft:
                        textRenderer.Alignment = (StringAlignment.Near);
                        break;

                    case ContentAlignment.BottomRight:
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                        textRenderer.Alignment = (StringAlignment.Far);
                        break;

                    default:
                        textRenderer.Alignment = (StringAlignment.Center);
                        break;
                }
                // Cells are clipped to itemsBounds so partly scrolled rows are cut at the edge,
                // and cells wholly outside it are skipped. The previous clip is restored
                // afterwards.
                System.Drawing.Region clipRegion = new Region(this.itemsBounds);
                System.Drawing.Region oldClip = g.Clip;
                g.Clip = clipRegion;
                foreach (LayoutItem item in this.items)
                {
                    Rectangle visibleBounds = Rectangle.Intersect(this.itemsBounds, item.areaBounds);
                    if ((visibleBounds.Width > 0) && (visibleBounds.Height > 0))
                    {
                        item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
                    }
                }
                clipRegion.Dispose();
                g.Clip = oldClip;
                oldClip.Dispose();
                // The buttons are drawn after the clip is restored, since they lie outside
                // itemsBounds.
                this.scrollUpButton.c(g, colorScheme);
                this.scrollDownButton.c(g, colorScheme);
                this.expandButton.c(g, colorScheme);
            }
        }

        /// <summary>
        /// A scroll button under the pointer takes precedence and clears the hot cell. Otherwise
        /// the cell under the pointer becomes hot and receives the move.
        /// </summary>
        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.IsCollapsed)
            {
                base.OnMouseMove(e);
            }
            else
            {
                GalleryScrollButton button = this.GetScrollButtonAt(e.X, e.Y);
                this.HotButton = button;
                if ((button != null))
                {
                    this.HotItem = null;
                }
                else
                {
                    LayoutItem item = this.GetItemAt(e.X, e.Y);
                    this.HotItem = item;
                    if (item != null)
                    {
                        item.OnMouseMove(e);
                    }
                }
            }
        }

        /// <summary>
        /// Any release unpushes the scroll button, which stops repeat scrolling, before the cell
        /// under the pointer receives the event.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.IsCollapsed)
            {
                base.OnMouseUp(e);
            }
            else
            {
                this.PushedButton = null;
                LayoutItem item = this.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    item.OnMouseUp(e);
                }
            }
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.IsCollapsed)
            {
                base.OnMouseDown(e);
            }
            else
            {
                GalleryScrollButton button = this.GetScrollButtonAt(e.X, e.Y);
                // Only a left press pushes a scroll button. A left press elsewhere passes null,
                // which releases any pushed button.
                if ((e.Button == MouseButtons.Left))
                {
                    this.PushedButton = button;
                }
                if (button == null)
                {
                    LayoutItem item = this.GetItemAt(e.X, e.Y);
                    // The owner records the pressed cell, or null when the press misses every
                    // cell.
                    Owner.MouseDownItem = item;
                    if ((item != null) && (e.Button == MouseButtons.Left))
                    {
                        item.Pushed = true;
                    }
                    if (item != null)
                    {
                        item.OnMouseDown(e);
                    }
                }
                else if ((e.Button == MouseButtons.Right))
                {
                    // A right press on a scroll button opens the ribbon's quick customize menu for
                    // the gallery's own command.
                    if ((this.ribbon != null))
                    {
                        ((ICommandHost)this.ribbon).ShowQuickCustomizeMenu(((LayoutItem)this).Command);
                    }
                }
            }
        }

        /// <summary>
        /// Tests up, then down, then expand. Buttons not yet created are skipped, so this returns
        /// null before the first layout.
        /// </summary>
        internal GalleryScrollButton GetScrollButtonAt(int x, int y)
        {
            if (this.scrollUpButton != null && this.scrollUpButton.areaBounds.Contains(x, y))
            {
                return this.scrollUpButton;
            }
            if (this.scrollDownButton != null && this.scrollDownButton.areaBounds.Contains(x, y))
            {
                return this.scrollDownButton;
            }
            if (this.expandButton != null && this.expandButton.areaBounds.Contains(x, y))
            {
                return this.expandButton;
            }
            return null;
        }

        /// <summary>
        /// Does nothing on a button that is not clickable. Up and down move one row at once and
        /// start the repeat timer; expand opens the drop-down without selecting a first item.
        /// </summary>
        public void PressScrollButton(GalleryScrollButton button)
        {
            if (button.clickable)
            {
                button.Pushed = true;
                switch (button.ButtonType)
                {
                    case GalleryScrollButton.ScrollButtonType.ScrollUp:
                        this.ScrollPosition = this.ScrollPosition - 1;
                        this.StartScrollTimer();
                        break;

                    case GalleryScrollButton.ScrollButtonType.ScrollDown:
                        this.ScrollPosition = this.ScrollPosition + 1;
                        this.StartScrollTimer();
                        break;

                    case GalleryScrollButton.ScrollButtonType.Expand:
                        this.DropDown(false);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Creates and starts the timer only if none exists, so repeated presses never stack
        /// timers. The first repeat waits 500 ms.
        /// </summary>
        private void StartScrollTimer()
        {
            if (this.scrollTimer == null)
            {
                this.scrollTimer = new Timer();
                this.scrollTimer.Interval = 500;
                this.scrollTimer.Tick += this.ScrollTimer_Tick;
                this.scrollTimer.Start();
            }
        }

        /// <summary>
        /// Unhooks and disposes the timer and clears the field, so the next press starts a fresh
        /// 500 ms delay.
        /// </summary>
        private void StopScrollTimer()
        {
            if (this.scrollTimer != null)
            {
                this.scrollTimer.Stop();
                this.scrollTimer.Tick -= this.ScrollTimer_Tick;
                this.scrollTimer.Dispose();
                this.scrollTimer = null;
            }
        }

        private void ScrollTimer_Tick(object sender, System.EventArgs e)
        {
            // After the first tick, repeats speed up to every 100 ms until the button is released
            // or an end stops the timer.
            this.scrollTimer.Interval = 100;
            if (this.pushedButton != null)
            {
                // Any pushed button other than scroll up scrolls down here, but only up and down
                // ever start the timer.
                if (this.pushedButton.ButtonType == GalleryScrollButton.ScrollButtonType.ScrollUp)
                {
                    this.ScrollPosition = this.ScrollPosition - 1;
                }
                else
                {
                    this.ScrollPosition = this.ScrollPosition + 1;
                }
            }
        }

        public override void DropDown(bool selectFirstItem)
        {
            // MayOpenDropDown gates both the collapsed path and the expanded path.
            if (((DropDownCommand)this.gallery).MayOpenDropDown())
            {
                if (this.IsCollapsed)
                {
                    base.DropDown(selectFirstItem);
                }
                else
                {
                    // The popup is positioned through the parent control when that is a command
                    // host. Otherwise it goes through the owner when the owner is a Ribbon, or
                    // through the owner directly.
                    ICommandHost control = Owner.ParentControl as ICommandHost;
                    if ((control == null) && (Owner is Ribbon))
                    {
                        control = (Ribbon)Owner;
                    }
                    PopupMenuWindow dropDown = new PopupMenuWindow(control, this.gallery.Commands, null, this.gallery);
                    System.Drawing.Point location;
                    if (control != null)
                    {
                        location = control.PointToScreen(base.areaBounds.Location);
                    }
                    else
                    {
                        location = Owner.PointToScreen(base.areaBounds.Location);
                    }
                    dropDown.ownerSize = base.areaBounds.Size;
                    // Column count for the popup: how many cells fit the visible width. Example:
                    // itemsBounds 150 wide with 50-wide cells gives 3.
                    dropDown.PopupWidth = (this.itemsBounds.Width / this.itemWidth);
                    dropDown.selectFirstAvailable = selectFirstItem;
                    dropDown.ShowMenuInternal(location);
                    // Releases the pushed expand button once ShowMenuInternal returns.
                    this.PushedButton = null;
                }
            }
        }

        /// <summary>
        /// Selecting the first or last item makes the whole gallery the owner's active input item;
        /// it does not pick a cell.
        /// </summary>
        bool ILayoutNavigator.SelectLastItem()
        {
            Owner.ActiveInputItem = this;
            return true;
        }

        bool ILayoutNavigator.SelectFirstItem()
        {
            Owner.ActiveInputItem = this;
            return true;
        }

        bool ILayoutNavigator.MoveNext(LayoutItem selectedItem)
        {
            return ((ILayoutNavigator)this).MoveRight(selectedItem);
        }

        bool ILayoutNavigator.MovePrevious(LayoutItem selectedItem)
        {
            return ((ILayoutNavigator)this).MoveLeft(selectedItem);
        }

        /// <summary>
        /// With nothing selected, moving right selects the gallery. Otherwise the move is handed to
        /// the owning layout item, if it navigates, with this gallery as the starting point.
        /// </summary>
        bool ILayoutNavigator.MoveRight(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectFirstItem();
            }
            return (this.LayoutItemOwner is ILayoutNavigator) && ((ILayoutNavigator)this.LayoutItemOwner).MoveRight(this);
        }

        bool ILayoutNavigator.MoveLeft(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectLastItem();
            }
            return (this.LayoutItemOwner is ILayoutNavigator) && ((ILayoutNavigator)this.LayoutItemOwner).MoveLeft(this);
        }

        /// <summary>
        /// Up and down always go to the owner, so arrow keys never move between cells here.
        /// </summary>
        bool ILayoutNavigator.MoveDown(LayoutItem selectedItem)
        {
            return (this.LayoutItemOwner is ILayoutNavigator) && ((ILayoutNavigator)this.LayoutItemOwner).MoveDown(this);
        }

        bool ILayoutNavigator.MoveUp(LayoutItem selectedItem)
        {
            return (this.LayoutItemOwner is ILayoutNavigator) && ((ILayoutNavigator)this.LayoutItemOwner).MoveUp(this);
        }

        /// <summary>
        /// Inside the gallery, a hit cell yields its command and any other point yields the
        /// gallery's command; outside the gallery it yields null.
        /// </summary>
        CommandBase ILayoutNavigator.GetCommandAt(int x, int y)
        {
            if (this.areaBounds.Contains(x, y))
            {
                LayoutItem item = this.GetItemAt(x, y);
                if (item != null)
                {
                    return item.Command;
                }
                return ((LayoutItem)this).Command;
            }
            return null;
        }

        /// <summary>
        /// Searches the cells built by CalculateFullItemWidth for the one showing the given
        /// command.
        /// </summary>
        LayoutItem ILayoutNavigator.GetCommandLayoutItem(CommandBase command)
        {
            foreach (LayoutItem item in this.items)
            {
                if (item.Command == command)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// When the gallery has a key tip, shows a centered key tip window at GetKeyTipLocation,
        /// converted to screen coordinates of the parent control. It then records the window and
        /// its enabled state in keyTips.
        /// </summary>
        void ILayoutNavigator.AddKeyTips(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, System.Drawing.Font font, IList<KeyTipItem> keyTips, bool showToolTip)
        {
            IKeyTipProvider keyTipOwner = this.gallery;
            if (keyTipOwner.HasKeyTip)
            {
                KeyTipWindow keyTipWindow = new KeyTipWindow(font, Owner.UseCompatibleTextRendering, keyTipOwner.KeyTip, this.ribbon.VisualStyle, Owner.ColorScheme);
                keyTipWindow.CenterText = true;
                keyTipWindow.IsEnabled = this.gallery.IsEnabled;
                keyTipWindow.Show(Owner.ParentControl, Owner.ParentControl.PointToScreen(this.GetKeyTipLocation(g, textRenderer, font, keyTipOwner.KeyTip)));
                KeyTipItem keyTip = new KeyTipItem(keyTipOwner.KeyTip, this.gallery, this, keyTipWindow, keyTipWindow.IsEnabled);
                keyTips.Add(keyTip);
            }
        }

        /// <summary>
        /// Removes the hosted controls of container cells from the parent control, and recurses
        /// into cells that navigate.
        /// </summary>
        void ILayoutNavigator.RemoveControls()
        {
            if (((Owner != null) && (Owner.ParentControl != null)))
            {
                foreach (LayoutItem item in this.items)
                {
                    if (item is ContainerControlItem)
                    {
                        Control control = ((ContainerControlItem)item).Control;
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
        /// Routes the interface call to the public DropDown override.
        /// </summary>
        void IDropDownCommand.DropDown(bool selectFirstItem)
        {
            this.DropDown(selectFirstItem);
        }

        /// <summary>
        /// Places the key tip 8 pixels in from the expand button's left edge and 3 above its
        /// bottom. Before the buttons exist, the base location is used.
        /// </summary>
        public override Point GetKeyTipLocation(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, System.Drawing.Font font, string keyTip)
        {
            if (this.expandButton != null)
            {
                int x = this.expandButton.areaBounds.X + 8;
                int y = this.expandButton.areaBounds.Bottom - 3;
                return new Point(x, y);
            }
            return base.GetKeyTipLocation(g, textRenderer, font, keyTip);
        }
    }
}
