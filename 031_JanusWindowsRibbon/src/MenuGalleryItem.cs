/*
 * Lays out, paints and handles input for a gallery shown inside a popup menu window, as a grid of
 * equally sized cells with title rows between groups. CalculateFullItemWidth builds the layout
 * items from the gallery's visible items, measures one cell size for all of them and derives the
 * viewport. It must run before ComputeLayout, which reads the rows and sizes it sets, places every
 * cell at the current scroll offset and configures the vertical scroll bar. BuildRows stores each
 * cell's row and column index; the arrow-key methods use these to move the hover item, and hand
 * off to the menu window when the grid has no item further up or down. Changes to hover, selection
 * and scroll position repaint or reposition through the menu window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class MenuGalleryItem : LayoutItem, ICommandLayout
    {
        #region | Fields |

        /// <summary>
        /// Layout items in display order: one per visible gallery item, title items as separators,
        /// plus a designer item at the end in design mode. Rebuilt on every CalculateFullItemWidth
        /// call.
        /// </summary>
        internal IList<LayoutItem> items;

        private Gallery gallery;

        /// <summary>
        /// Space offered to the gallery. ComputeLayout writes the field directly, while the
        /// property setter also recalculates the viewport.
        /// </summary>
        private Size boxSize;

        /// <summary>
        /// Size the gallery asks for, in pixels; it includes the scroll bar width when scrollable
        /// and is never smaller than boxSize.
        /// </summary>
        private Size viewportSize;

        /// <summary>
        /// Column count used by BuildRows; CalculateViewportSize overwrites it with the count that
        /// fits the box.
        /// </summary>
        private int itemsPerRow;

        private int itemHeight;

        private int itemWidth;

        private PopupMenuWindow menuOwner;

        /// <summary>
        /// Set when rows exceed the gallery's row limit or drop-down resizing is allowed; nothing
        /// in this class sets it back to false.
        /// </summary>
        internal bool scrollable;

        private int separatorHeight;

        /// <summary>
        /// Total height of all rows summed by LayoutItems, used as the scroll bar range.
        /// </summary>
        private int contentHeight;

        /// <summary>
        /// Pixel offset subtracted from the top of every row; LayoutItems may pull it below zero,
        /// and ComputeLayout clamps it back to zero.
        /// </summary>
        private int scrollPosition;

        private LayoutItem hoverItem;

        private NewCommandDesignerItem contextMenu;

        private StyledScrollBar scrollBar;

        private LayoutItem selectedItem;

        private CommandBase selectedCommand;

        private Boolean displayDescription;

        private int minColumns;

        /// <summary>
        /// Upper column limit from the gallery; zero means no limit in CalculateViewportSize.
        /// </summary>
        private int maxColumns;

        private bool mandatoryGrouping;

        /// <summary>
        /// Grid built by BuildRows: each separator sits alone in its row, and other items fill rows
        /// up to ItemsPerRow.
        /// </summary>
        private IList<List<LayoutItem>> rows;

        #endregion

        #region | Constructor, Dispose |

        /// <summary>
        /// Shows item descriptions by default.
        /// </summary>
        public MenuGalleryItem(Gallery gallery, ICommandHost owner, int proposedColumns, PopupMenuWindow menuOwner)
            : this(gallery, owner, proposedColumns, menuOwner, true)
        {
        }

        public MenuGalleryItem(Gallery gallery, ICommandHost owner, int proposedColumns, PopupMenuWindow menuOwner, bool displayDescription)
            : base(gallery, owner, null)
        {
            this.gallery = gallery;
            this.menuOwner = menuOwner;
            // A positive proposed count fixes both the starting column count and the minimum, so a
            // resize never shrinks below it; otherwise both come from the gallery.
            if (proposedColumns > 0)
            {
                this.itemsPerRow = proposedColumns;
                this.minColumns = proposedColumns;
            }
            else
            {
                this.itemsPerRow = gallery.MaxGalleryColumns;
                this.minColumns = gallery.MinColumns;
            }
            this.maxColumns = gallery.MaxGalleryColumns;
            this.clickable = true;
            this.isShown = true;
            this.displayDescription = displayDescription;
        }

        /// <summary>
        /// Every command type is accepted.
        /// </summary>
        bool ICommandLayout.CanAddCommand(CommandType commandType)
        {
            return true;
        }

        /// <summary>
        /// Adding is delegated to the menu window together with this gallery; without a menu window
        /// the call does nothing.
        /// </summary>
        void ICommandLayout.AddNewCommand(CommandBase command, bool editItem)
        {
            if (this.menuOwner != null)
            {
                this.menuOwner.AddDesignCommand(command, this.Gallery, editItem);
            }
        }

        /// <summary>
        /// Without a menu window the point is returned unchanged.
        /// </summary>
        Point ICommandLayout.PointToScreen(Point clientPoint)
        {
            if (this.menuOwner != null)
            {
                return this.menuOwner.PointToScreen(clientPoint);
            }
            return clientPoint;
        }

        Control ICommandLayout.Control
        {
            get
            {
                return this.menuOwner;
            }
        }

        ImageList ICommandLayout.DesingerImageList
        {
            get
            {
                if (this.Ribbon != null)
                {
                    return this.Ribbon.imageList1;
                }
                return null;
            }
        }

        /// <summary>
        /// Unhooks the handlers attached in UpdateScrollBar so the bar no longer calls into this
        /// item after disposal.
        /// </summary>
        public override void Dispose()
        {
            if (this.scrollBar != null)
            {
                this.scrollBar.MouseUp -= new MouseEventHandler(this.ScrollBar_MouseUp);
                this.scrollBar.MouseDown -= new MouseEventHandler(this.ScrollBar_MouseDown);
                this.scrollBar.b(new ScrollEventHandler(this.ScrollBar_Scroll));
            }
            base.Dispose();
        }

        #endregion

        #region | Properties |

        #region | Accessible role |

        public override AccessibleRole AccessibleRole
        {
            get
            {
                return AccessibleRole.ListItem;
            }
        }

        #endregion

        #region | Ribbon |

        public Janus.Windows.Ribbon.Ribbon Ribbon
        {
            get
            {
                if (this.gallery != null)
                {
                    return this.gallery.Ribbon;
                }
                return null;
            }
        }

        #endregion

        #region | Mandatory grouping |

        public bool MandatoryGrouping
        {
            get
            {
                return this.mandatoryGrouping;
            }
            set
            {
                // Only a real change invalidates the ribbon layout, which avoids needless
                // relayouts.
                if (this.mandatoryGrouping != value)
                {
                    this.mandatoryGrouping = value;
                    if (this.Ribbon != null)
                    {
                        this.Ribbon.InvalidateRibbonLayout();
                    }
                }
            }
        }

        #endregion

        #region | Command type |

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Gallery;
            }
        }

        #endregion

        #region | Scroll position |

        public int ScrollPosition
        {
            get
            {
                return this.scrollPosition;
            }
            set
            {
                // The menu window recalculates item positions so cells move to the new offset.
                if (this.scrollPosition != value)
                {
                    this.scrollPosition = value;
                    if (this.menuOwner != null)
                    {
                        this.menuOwner.RecalculateItemPositions();
                    }
                }
            }
        }

        #endregion

        #region | Gallery |

        public Gallery Gallery
        {
            get
            {
                return this.gallery;
            }
        }

        #endregion

        #region | Box |

        public Size BoxSize
        {
            get
            {
                return this.boxSize;
            }
            set
            {
                // Setting a new box recomputes the column count, rows and viewport at once.
                if (this.boxSize != value)
                {
                    this.boxSize = value;
                    this.CalculateViewportSize();
                }
            }
        }

        #endregion

        #region | Viewport |

        public Size ViewportSize
        {
            get
            {
                return this.viewportSize;
            }
            set
            {
                if (this.viewportSize != value)
                {
                    this.viewportSize = value;
                }
            }
        }

        #endregion

        #region | Hot |

        public override bool Hot
        {
            get
            {
                return base.Hot;
            }
            set
            {
                // Losing hot state clears the hover item, which also ends its mouse-leave handling
                // and repaints.
                if (base.Hot != value)
                {
                    base.Hot = value;
                    if (!this.Hot)
                    {
                        this.HoverItem = null;
                    }
                }
            }
        }

        #endregion

        #region | Hover item |

        public LayoutItem HoverItem
        {
            get
            {
                return this.hoverItem;
            }
            set
            {
                // The order matters: the old item is un-highlighted and gets mouse-leave first,
                // then the new item gets mouse-enter and its super tip is shown, and only then is
                // it stored and marked hot. A null value just clears the hover.
                if (this.hoverItem != value)
                {
                    if (this.hoverItem != null)
                    {
                        this.hoverItem.Hot = false;
                        if (this.hoverItem.Command is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)this.hoverItem.Command).InvokeMouseLeave();
                        }
                    }
                    if (value != null)
                    {
                        if (value.Command is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                        }
                        if (value.Owner.Ribbon != null)
                        {
                            value.Owner.Ribbon.ShowSuperTip(value);
                        }
                    }
                    this.hoverItem = value;
                    if (this.hoverItem != null)
                    {
                        this.hoverItem.Hot = true;
                    }
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region | Items per row |

        public int ItemsPerRow
        {
            get
            {
                return this.itemsPerRow;
            }
            set
            {
                // Rows are rebuilt at once because the arrow-key methods read rowIndex and
                // groupIndex, which depend on the column count.
                if (this.itemsPerRow != value)
                {
                    this.itemsPerRow = value;
                    this.BuildRows();
                }
            }
        }

        #endregion

        #region | Context menu |

        public NewCommandDesignerItem ContextMenu
        {
            get
            {
                // Created lazily on first access for this gallery's owner.
                if (this.contextMenu == null)
                {
                    this.contextMenu = new NewCommandDesignerItem(this.Owner, this, true);
                }
                return this.contextMenu;
            }
            set
            {
                // The replaced menu is disposed, so the property owns whichever instance it holds.
                if (this.contextMenu != value)
                {
                    if (this.contextMenu != null)
                    {
                        this.contextMenu.Dispose();
                    }
                    this.contextMenu = value;
                }
            }
        }

        #endregion

        #region | Command Base |

        internal CommandBase SelectedCommand
        {
            get
            {
                return this.selectedCommand;
            }
            set
            {
                if (this.selectedCommand != value)
                {
                    this.selectedCommand = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region | Selected item |

        internal LayoutItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (this.selectedItem != value)
                {
                    this.selectedItem = value;
                    this.Invalidate();
                }
            }
        }
        #endregion
        #endregion

        #region | Invalidate |

        /// <summary>
        /// Repaints only this gallery's area of the menu window; without a menu window nothing
        /// happens.
        /// </summary>
        public override void Invalidate()
        {
            if (this.menuOwner != null)
            {
                this.menuOwner.Invalidate(this.areaBounds);
            }
        }
        #endregion

        #region | Find item at |

        /// <summary>
        /// Returns the first item in items order whose laid-out bounds contain the point,
        /// separators included, or null. Bounds already include the scroll offset, so the point is
        /// in menu window coordinates.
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
        #endregion

        #region | Sizes |
        /// <summary>
        /// Size priority is the gallery's fixed image size, then the item's icon, then its image,
        /// then the image list's size. Empty when no preview is available, and the width and height
        /// measures treat empty as no image.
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
            return Size.Empty;
        }

        /// <summary>
        /// A fixed gallery width wins; with no gallery items the width is 100. Otherwise the widest
        /// item is used. Example: a 32 pixel image beside text measuring 60 gives 36 + 63 + 4 =
        /// 103; with the text above the image, 36 is replaced by the larger 63, giving 67.
        /// </summary>
        protected int CalculateItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.gallery.ItemsWidth > 0)
            {
                return this.gallery.ItemsWidth;
            }
            if (this.gallery.GalleryItems.Count == 0)
            {
                return 100;
            }
            int maxWidth = 0;
            // Side by side means text and image share a line; only TextAboveImage and
            // ImageAboveText stack them.
            bool sideBySide = this.gallery.ItemsTextImageRelation != TextImageRelation.TextAboveImage && !(this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText);
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                int width = 0;
                Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    width = imageSize.Width + 4;
                }
                if (item.Text.Length > 0 && item.Style2 != CommandStyle.Image)
                {
                    int textWidth = (int)textRenderer.MeasureText(g, item.Text, item.ForegroundStyle, font, 0, 0).Width + 3;
                    // Text sits next to the image, or there is no image: the description may widen
                    // the text column, and the text width is added to the image width.
                    if (sideBySide | imageSize.IsEmpty)
                    {
                        if (item.Description.Length > 0)
                        {
                            int descriptionWidth = RibbonUtilities.countChars(g, textRenderer, item.Description, item.DescriptionForegroundStyle, font, textWidth, 0);
                            if (descriptionWidth > textWidth)
                            {
                                textWidth = descriptionWidth;
                            }
                        }
                        width += textWidth;
                    }
                    else if (textWidth > width)
                    {
                        width = textWidth;
                    }
                }
                width += 4;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }
            // Items without text or image fall back to the owner's large image width, so the cell
            // width is never zero here.
            if (maxWidth == 0)
            {
                return this.Owner.LargeImageSize.Width;
            }
            return maxWidth;
        }

        /// <summary>
        /// A fixed gallery height wins, and an empty gallery uses the large image height. Otherwise
        /// the tallest item wins, never less than the owner's small item height. Example with a 32
        /// pixel image and a font 13 high: stacked gives 36 + 17 + 4 = 57; side by side with a
        /// description gives 16 + 32 = 48 against 36, so 48 + 4 = 52.
        /// </summary>
        protected int CalculateItemHeight(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.gallery.ItemsHeight > 0)
            {
                return this.gallery.ItemsHeight;
            }
            if (this.gallery.GalleryItems.Count == 0)
            {
                return this.Owner.LargeImageSize.Height;
            }
            int maxHeight = this.Owner.SmallItemHeight;
            bool sideBySide = this.gallery.ItemsTextImageRelation != TextImageRelation.TextAboveImage && !(this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText);
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                int height = 0;
                Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    height = imageSize.Height + 4;
                }
                if (item.Text.Length > 0 && item.Style2 != CommandStyle.Image)
                {
                    // Stacked text, or text with no image, adds one text line under the image
                    // height.
                    if (!sideBySide | imageSize.IsEmpty)
                    {
                        height += font.Height + 4;
                    }
                    else
                    {
                        int textHeight = font.Height + 3;
                        if (item.Description.Length > 0)
                        {
                            // A description reserves two more text lines next to the image.
                            textHeight += (font.Height + 3) * 2;
                        }
                        if (textHeight > height)
                        {
                            height = textHeight;
                        }
                    }
                }
                height += 4;
                if (height > maxHeight)
                {
                    maxHeight = height;
                }
            }
            return maxHeight;
        }
        #endregion

        #region | Layout |

        /// <summary>
        /// Order matters: the offset is clamped first, cells are placed against the new bounds, and
        /// the viewport is then recomputed from the box. The scroll bar spans the content height,
        /// pages by the visible height and steps by one row.
        /// </summary>
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int height)
        {
            if (this.scrollPosition < 0)
            {
                this.scrollPosition = 0;
            }
            Font font = this.Owner.Font;
            this.areaBounds = new Rectangle(left, top, width, height);
            // Writes the field rather than BoxSize so the setter's recalculation does not run
            // twice; CalculateViewportSize below does it once.
            this.boxSize = new Size(width, height);
            this.LayoutItems(g, textRenderer, font, left, top);
            this.CalculateViewportSize();
            if (this.scrollable)
            {
                this.UpdateScrollBar(this.areaBounds, 0, this.contentHeight - 1, this.areaBounds.Height, this.scrollPosition, this.itemHeight);
            }
        }
        #endregion

        #region | Compute item widths |

        /// <summary>
        /// Rebuilds the items and rows, then measures. The cell sizes must be known before
        /// CalculateViewportSize, which divides by them, and the resulting viewport width becomes
        /// this item's width.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            this.items = new List<LayoutItem>();
            foreach (GalleryItem galleryItem in this.gallery.GalleryItems)
            {
                if (galleryItem.Visible)
                {
                    if (galleryItem.ItemType == GalleryItemType.GalleryTitle)
                    {
                        this.items.Add(new MenuSeparatorItem(galleryItem, this.Owner));
                    }
                    else
                    {
                        this.items.Add(new GalleryItemLayoutItem(galleryItem, this.Owner, this, this.displayDescription));
                    }
                }
            }
            if (this.Ribbon != null && this.Ribbon.IsInDesignMode)
            {
                this.items.Add(new NewGalleryItemDesignerItem(this.Ribbon, this.gallery));
            }
            this.BuildRows();
            // Separator height used for the viewport; LayoutItems asks each separator for its own
            // height instead.
            this.separatorHeight = font.Height + 6;
            this.itemWidth = this.CalculateItemWidth(g, textRenderer, font);
            this.itemHeight = this.CalculateItemHeight(g, textRenderer, font);
            this.CalculateViewportSize();
            this.Width = this.viewportSize.Width;
        }

        /// <summary>
        /// Has two modes. With a box, rows and columns are fitted to the offered space. Without a
        /// box, height comes from the item count and the gallery's row limit. Both modes store the
        /// column count through ItemsPerRow, which rebuilds the rows. Does nothing until items
        /// exist.
        /// </summary>
        private void CalculateViewportSize()
        {
            if (this.items == null)
            {
                return;
            }
            int columns = this.itemsPerRow;
            int visibleRows = this.gallery.MaxGalleryRows;
            int itemCount = 0;
            int separatorCount = 0;
            // Separators are counted apart because each takes a full row of separator height.
            foreach (LayoutItem item in this.items)
            {
                if (item.CommandType == CommandType.Separator)
                {
                    separatorCount++;
                }
                else
                {
                    itemCount++;
                }
            }
            int height = 0;
            Size box = this.BoxSize;
            if (!box.IsEmpty)
            {
                // Example: a 300 pixel box, a 17 pixel scroll bar and 67 pixel cells give 283 / 67
                // = 4 columns, then clamped to the minimum and, when set, the maximum.
                if (this.scrollable)
                {
                    columns = (this.BoxSize.Width - SystemInformation.VerticalScrollBarWidth) / this.itemWidth;
                }
                else
                {
                    columns = this.BoxSize.Width / this.itemWidth;
                }
                if (columns < this.minColumns)
                {
                    columns = this.minColumns;
                }
                if (columns > this.maxColumns && this.maxColumns > 0)
                {
                    columns = this.maxColumns;
                }
                this.ItemsPerRow = columns;
                // Example: a 200 pixel box with 57 pixel rows gives 3 visible rows (171 pixels),
                // limited by the gallery's maximum and raised to its minimum.
                visibleRows = this.BoxSize.Height / this.itemHeight;
                if (this.gallery.MaxGalleryRows > 0 && visibleRows > this.gallery.MaxGalleryRows)
                {
                    visibleRows = this.gallery.MaxGalleryRows;
                }
                if (visibleRows < this.gallery.MinRows)
                {
                    visibleRows = this.gallery.MinRows;
                }
                int rowsHeight = visibleRows * this.itemHeight;
                if (this.BoxSize.Height > rowsHeight)
                {
                    // When the rows fit within the limit, the box is trimmed to whole rows.
                    // BoxSize reads the trimmed field, so the height becomes 171 in the example.
                    if (visibleRows <= this.gallery.MaxGalleryRows)
                    {
                        this.boxSize = new Size(this.boxSize.Width, rowsHeight);
                    }
                    height = this.BoxSize.Height;
                }
                else
                {
                    height = rowsHeight;
                }
            }
            else
            {
                if (columns < this.minColumns)
                {
                    columns = this.minColumns;
                }
                // Ceiling division that gives at least one row: 10 items in 4 columns give 3 rows,
                // 8 give 2, and 0 give 1.
                int rowCount = itemCount / columns;
                if (rowCount == 0 || itemCount % columns != 0)
                {
                    rowCount++;
                }
                if (visibleRows <= 0)
                {
                    visibleRows = rowCount + separatorCount;
                }
                if (visibleRows < this.gallery.MinRows)
                {
                    visibleRows = this.gallery.MinRows;
                }
                this.ItemsPerRow = columns;
                // More rows than the gallery's maximum switches on scrolling, and the height is
                // capped to that maximum.
                if (rowCount > this.gallery.MaxGalleryRows && this.gallery.MaxGalleryRows > 0)
                {
                    this.scrollable = true;
                }
                if (this.gallery.MaxGalleryRows > 0 && rowCount > this.gallery.MaxGalleryRows)
                {
                    rowCount = this.gallery.MaxGalleryRows;
                }
                height = rowCount * this.itemHeight + separatorCount * this.separatorHeight;
                // One extra pixel for the line that Paint draws under the gallery when it has
                // commands.
                if (this.gallery.Commands.Count > 0)
                {
                    height++;
                }
            }
            Size viewport = new Size(columns * this.itemWidth, height);
            if (this.gallery.AllowDropDownResize)
            {
                this.scrollable = true;
            }
            if (this.scrollable)
            {
                // The scroll bar gets its own column, and the height is kept to at least two arrow
                // buttons so the bar stays usable.
                viewport.Width += SystemInformation.VerticalScrollBarWidth;
                if (viewport.Height < SystemInformation.VerticalScrollBarArrowHeight * 2)
                {
                    viewport.Height = SystemInformation.VerticalScrollBarArrowHeight * 2;
                }
            }
            // The viewport never shrinks below the offered box.
            if (viewport.Width < this.boxSize.Width)
            {
                viewport.Width = this.boxSize.Width;
            }
            if (viewport.Height < this.boxSize.Height)
            {
                viewport.Height = this.boxSize.Height;
            }
            this.viewportSize = viewport;
        }

        /// <summary>
        /// rowIndex is the number of rows already added, which is the index the current row will
        /// get; groupIndex is the item's column in it. Example with 3 columns and items A B C D, a
        /// title, then E: rows are [A,B,C], [D], [title], [E], D is row 1 column 0, and E is row 3
        /// column 0.
        /// </summary>
        public void BuildRows()
        {
            this.rows = new List<List<LayoutItem>>();
            List<LayoutItem> list = new List<LayoutItem>();
            foreach (LayoutItem jnsw in this.items)
            {
                if (jnsw.CommandType == CommandType.Separator)
                {
                    // A separator closes the open row and then forms a one-item row of its own.
                    if (list.Count > 0)
                    {
                        this.rows.Add(list);
                        list = new List<LayoutItem>();
                    }
                    list.Add(jnsw);
                    this.rows.Add(list);
                    list = new List<LayoutItem>();
                }
                else
                {
                    if (list.Count >= this.ItemsPerRow)
                    {
                        this.rows.Add(list);
                        list = new List<LayoutItem>();
                        list.Add(jnsw);
                    }
                    else
                    {
                        list.Add(jnsw);
                    }
                    ((GalleryItemLayoutItem)jnsw).rowIndex = this.rows.Count;
                    ((GalleryItemLayoutItem)jnsw).groupIndex = list.Count - 1;
                }
            }
            if (list.Count > 0)
            {
                this.rows.Add(list);
            }
        }

        /// <summary>
        /// Places rows top to bottom starting above the area by the scroll offset, so rows scrolled
        /// off get negative positions. Separators span the width minus the scroll bar, and other
        /// items get one cell each. Each row advances by the height of its last item.
        /// </summary>
        private void LayoutItems(Graphics g, RibbonTextRenderer textRenderer, Font font, int left, int top)
        {
            int y = top;
            int x = left;
            int width;
            int height = 0;
            this.contentHeight = 0;
            y -= this.ScrollPosition;
            foreach (List<LayoutItem> row in this.rows)
            {
                foreach (LayoutItem item in row)
                {
                    if (item.CommandType == CommandType.Separator)
                    {
                        width = this.areaBounds.Width;
                        if (this.scrollable)
                        {
                            width -= SystemInformation.VerticalScrollBarWidth;
                        }
                        height = ((MenuSeparatorItem)item).GetHeight(font);
                    }
                    else
                    {
                        width = this.itemWidth;
                        height = this.itemHeight;
                    }
                    item.ComputeLayout(g, textRenderer, x, y, width, height);
                    x += this.itemWidth;
                }
                y += height;
                x = left;
                this.contentHeight += height;
            }
            // When the content ends above the area's bottom, the offset is pulled back by the gap.
            // Example: bottom 300, content ending at 260, so the offset drops by 40. It applies on
            // the next layout and bypasses the setter, so no repositioning is triggered here.
            if (y < this.areaBounds.Bottom)
            {
                this.scrollPosition -= this.areaBounds.Bottom - y;
            }
        }
        #endregion

        #region | Scrolling |
        /// <summary>
        /// The bar is created once and its handlers attached once. Colors come from the ribbon when
        /// there is one. The bar is enabled only when the range exceeds one page, and a
        /// non-positive page size falls back to the step size. Any exception during setup is caught
        /// and ignored.
        /// </summary>
        internal void UpdateScrollBar(Rectangle bounds, int minimum, int maximum, int largeChange, int value, int smallChange)
        {
            try
            {
                if (this.scrollBar == null)
                {
                    this.scrollBar = new StyledScrollBar(ScrollBarType.Vertical);
                    this.scrollBar.a(new ScrollEventHandler(this.ScrollBar_Scroll));
                    this.scrollBar.MouseDown += new MouseEventHandler(this.ScrollBar_MouseDown);
                    this.scrollBar.MouseUp += new MouseEventHandler(this.ScrollBar_MouseUp);
                }
                if (this.Ribbon != null)
                {
                    this.scrollBar.a(this.Ribbon.EffectiveOfficeColorScheme);
                    this.scrollBar.a(this.Ribbon.EffectiveOfficeCustomColor);
                }
                this.scrollBar.b(minimum);
                this.scrollBar.c(maximum);
                if (largeChange > 0)
                {
                    this.scrollBar.a(largeChange);
                }
                else
                {
                    this.scrollBar.a(smallChange);
                }
                this.scrollBar.e(smallChange);
                this.scrollBar.d(value);
                if (maximum <= largeChange)
                {
                    this.scrollBar.Enabled = false;
                }
                else
                {
                    this.scrollBar.Enabled = true;
                }
                int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
                // Right-to-left menus put the bar on the left edge, others on the right, always at
                // full area height.
                if (this.menuOwner.RightToLeft == RightToLeft.Yes)
                {
                    this.scrollBar.Location = new Point(bounds.X, bounds.Top);
                }
                else
                {
                    this.scrollBar.Location = new Point(bounds.Right - scrollBarWidth, bounds.Top);
                }
                this.scrollBar.Size = new Size(scrollBarWidth, bounds.Height);
                // Added to the menu window's controls only once, although this method runs on
                // every layout.
                if (!this.menuOwner.Controls.Contains(this.scrollBar))
                {
                    this.menuOwner.Controls.Add(this.scrollBar);
                }
            }
            catch
            {
            }
        }

        private void ScrollBar_MouseUp(object sender, MouseEventArgs e)
        {
            this.menuOwner.PressedScrollBar = null;
        }

        /// <summary>
        /// While the bar is pressed, the menu window is told which bar holds the mouse; MouseUp
        /// clears it.
        /// </summary>
        private void ScrollBar_MouseDown(object sender, MouseEventArgs e)
        {
            this.menuOwner.PressedScrollBar = this.scrollBar;
        }

        /// <summary>
        /// Scrolling goes through ScrollPosition so the menu window repositions the cells.
        /// </summary>
        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.ScrollPosition = e.NewValue;
        }
        #endregion

        #region | Key commands |
        /// <summary>
        /// Moves to the nearest row above that has a non-separator item in the same column,
        /// skipping short rows and title rows. If none exists, the menu window selects its previous
        /// entry. Example: from column 2, a one-item row above is skipped.
        /// </summary>
        public void SelectUp()
        {
            if (this.HoverItem != null)
            {
                GalleryItemLayoutItem current = (GalleryItemLayoutItem)this.HoverItem;
                int startRow = current.rowIndex - 1;
                int column = current.groupIndex;
                for (int rowIndex = startRow; rowIndex >= 0; rowIndex--)
                {
                    List<LayoutItem> row = this.rows[rowIndex];
                    if (row.Count > column)
                    {
                        LayoutItem candidate = row[column];
                        if (candidate.CommandType != CommandType.Separator)
                        {
                            this.HoverItem = candidate;
                            return;
                        }
                    }
                }
                if (this.menuOwner != null)
                {
                    this.menuOwner.SelectPrevious();
                }
            }
        }

        /// <summary>
        /// Same search downward; past the last row, the menu window selects its next entry.
        /// </summary>
        public void SelectDown()
        {
            if (this.HoverItem != null)
            {
                GalleryItemLayoutItem current = (GalleryItemLayoutItem)this.HoverItem;
                int startRow = current.rowIndex + 1;
                int column = current.groupIndex;
                for (int rowIndex = startRow; rowIndex < this.rows.Count; rowIndex++)
                {
                    List<LayoutItem> row = this.rows[rowIndex];
                    if (row.Count > column)
                    {
                        LayoutItem candidate = row[column];
                        if (candidate.CommandType != CommandType.Separator)
                        {
                            this.HoverItem = candidate;
                            return;
                        }
                    }
                }
                if (this.menuOwner != null)
                {
                    this.menuOwner.SelectNext();
                }
            }
        }

        /// <summary>
        /// Moves to the nearest non-separator item to the left in the same row and wraps to the
        /// row's last item at the left edge. A one-item row leaves the hover unchanged.
        /// </summary>
        public void SelectLeft()
        {
            if (this.HoverItem != null && this.ItemsPerRow > 0)
            {
                GalleryItemLayoutItem current = (GalleryItemLayoutItem)this.HoverItem;
                List<LayoutItem> row = this.rows[current.rowIndex];
                if (row.Count == 1)
                {
                    return;
                }
                int startColumn = current.groupIndex - 1;
                for (int column = startColumn; column >= 0; column--)
                {
                    LayoutItem candidate = row[column];
                    if (candidate.CommandType != CommandType.Separator)
                    {
                        this.HoverItem = candidate;
                        return;
                    }
                }
                for (int column = row.Count - 1; column >= 0; column--)
                {
                    LayoutItem candidate = row[column];
                    if (candidate.CommandType != CommandType.Separator)
                    {
                        this.HoverItem = candidate;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SelectLeft: moves right, and from the last column wraps to the row's first
        /// item.
        /// </summary>
        public void SelectRight()
        {
            if (this.HoverItem != null && this.ItemsPerRow > 0)
            {
                GalleryItemLayoutItem current = (GalleryItemLayoutItem)this.HoverItem;
                List<LayoutItem> row = this.rows[current.rowIndex];
                if (row.Count == 1)
                {
                    return;
                }
                int startColumn = current.groupIndex + 1;
                for (int column = startColumn; column < row.Count; column++)
                {
                    LayoutItem candidate = row[column];
                    if (candidate.CommandType != CommandType.Separator)
                    {
                        this.HoverItem = candidate;
                        return;
                    }
                }
                for (int column = 0; column < row.Count; column++)
                {
                    LayoutItem candidate = row[column];
                    if (candidate.CommandType != CommandType.Separator)
                    {
                        this.HoverItem = candidate;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the click only for a hovered item whose command is enabled and clickable.
        /// </summary>
        public void ClickHoverItem()
        {
            if (this.HoverItem != null && this.HoverItem.Command.Enabled && this.HoverItem.Command.CanBeClicked)
            {
                this.HoverItem.Command.InvokeOnClick();
            }
        }

        /// <summary>
        /// Only the sign of delta matters: a negative value passes the sum of the two bar readings
        /// to the bar, and a positive value their difference. The position is then copied back from
        /// the bar, so it stays within whatever the bar allows. Does nothing before the bar exists.
        /// </summary>
        public void ScrollBy(int delta)
        {
            if (this.scrollBar != null)
            {
                if (delta < 0)
                {
                    this.scrollBar.d(this.scrollBar.k() + this.scrollBar.l());
                }
                else if (delta > 0)
                {
                    this.scrollBar.d(this.scrollBar.k() - this.scrollBar.l());
                }
                this.ScrollPosition = this.scrollBar.k();
            }
        }

        /// <summary>
        /// Searches backward for a clickable non-separator item and hovers it. Returns false when
        /// there is none, so the caller can move elsewhere.
        /// </summary>
        internal bool SelectLastItem()
        {
            if (this.items != null)
            {
                for (int index = this.items.Count - 1; index >= 0; index--)
                {
                    LayoutItem item = this.items[index];
                    if (item.CommandType != CommandType.Separator && item.clickable)
                    {
                        this.HoverItem = item;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Forward counterpart of SelectLastItem.
        /// </summary>
        internal bool SelectFirstItem()
        {
            if (this.items != null)
            {
                foreach (LayoutItem item in this.items)
                {
                    if (item.CommandType != CommandType.Separator && item.clickable)
                    {
                        this.HoverItem = item;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region | Events |

        /// <summary>
        /// The owner's mouse-down item is always overwritten, with null when the point misses every
        /// cell. Only the left button marks the item pushed, but any button is forwarded to it.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            LayoutItem item = this.GetItemAt(e.X, e.Y);
            this.Owner.MouseDownItem = item;
            if (item != null && e.Button == MouseButtons.Left)
            {
                item.Pushed = true;
            }
            if (item != null)
            {
                item.OnMouseDown(e);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            // Titles never take hover, so moving over one clears the current hover item.
            LayoutItem item = this.GetItemAt(e.X, e.Y);
            if (item != null && item.CommandType == CommandType.Separator)
            {
                item = null;
            }
            // Dragging with a button held moves the mouse-down item along, and with the left
            // button it also marks the item pushed.
            if (item != null && e.Button != MouseButtons.None)
            {
                this.Owner.MouseDownItem = item;
                if (e.Button == MouseButtons.Left)
                {
                    item.Pushed = true;
                }
            }
            this.HoverItem = item;
        }

        /// <summary>
        /// Acts only on enabled commands under the pointer. The gallery invokes the click itself
        /// only when the item is not marked pushed and the left button was released; the item's own
        /// handler runs in either case.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            LayoutItem item = this.GetItemAt(e.X, e.Y);
            if (item != null && item.Command.Enabled)
            {
                if (!item.Pushed && e.Button == MouseButtons.Left)
                {
                    item.Command.InvokeOnClick();
                }
                item.OnMouseUp(e);
            }
        }

        #endregion

        #region | Paint |

        /// <summary>
        /// Maps the gallery's text alignment to vertical and horizontal string alignment. Drawing
        /// is clipped to the gallery area, and the previous clip is restored afterwards. Designer
        /// frames are drawn only when the menu is in design mode.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            ContentAlignment verticalAlignment = this.gallery.ItemsTextAlignment;
            if (verticalAlignment == ContentAlignment.BottomLeft || verticalAlignment == ContentAlignment.BottomCenter || verticalAlignment == ContentAlignment.BottomRight)
            {
                textRenderer.LineAlignment = StringAlignment.Far;
            }
            else
            if (verticalAlignment == ContentAlignment.TopLeft || verticalAlignment == ContentAlignment.TopCenter || verticalAlignment == ContentAlignment.TopRight)
            {
                textRenderer.LineAlignment = StringAlignment.Near;
            }
            else
            {
                textRenderer.LineAlignment = StringAlignment.Center;
            }
            ContentAlignment horizontalAlignment = this.gallery.ItemsTextAlignment;
            switch (horizontalAlignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                    textRenderer.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomRight:
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                    textRenderer.Alignment = StringAlignment.Far;
                    break;
                default:
                    textRenderer.Alignment = StringAlignment.Center;
                    break;
            }
            // The clip is swapped for the gallery bounds so cells scrolled partly out of view are
            // cut at the edge.
            Region region = g.Clip;
            Region region2 = new Region(this.areaBounds);
            g.Clip = region2;
            textRenderer.Trimming = StringTrimming.EllipsisCharacter;
            foreach (LayoutItem item in this.items)
            {
                item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
            }
            if (this.menuOwner.designInMenu)
            {
                this.DrawDesignerSelection(g);
            }
            // Draws a line along the bottom edge when the gallery has commands, matching the extra
            // pixel that CalculateViewportSize adds.
            if (this.gallery.Commands.Count > 0)
            {
                using (Pen pen = new Pen(colorScheme.r))
                {
                    g.DrawLine(pen, this.areaBounds.X, this.areaBounds.Bottom - 1, this.areaBounds.Right - 1, this.areaBounds.Bottom - 1);
                }
            }
            region2.Dispose();
            g.Clip = region;
            region.Dispose();
        }

        /// <summary>
        /// Draws a dotted frame for the selected item and a solid frame for the first cell showing
        /// the selected command. With several components selected in the designer, it draws a
        /// dotted frame on the first cell for each selected gallery item.
        /// </summary>
        private void DrawDesignerSelection(Graphics g)
        {
            if (this.SelectedItem != null)
            {
                this.DrawSelectionFrame(g, this.SelectedItem.areaBounds, DashStyle.Dot);
            }
            if (this.SelectedCommand != null)
            {
                using (IEnumerator<LayoutItem> enumerator = this.items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        LayoutItem item = enumerator.Current;
                        if (item.Command == this.SelectedCommand)
                        {
                            this.DrawSelectionFrame(g, item.areaBounds, DashStyle.Solid);
                            break;
                        }
                    }
                }
            }
            System.ComponentModel.Design.ISelectionService selectionService = (System.ComponentModel.Design.ISelectionService)this.Owner.Site.GetService(typeof(System.ComponentModel.Design.ISelectionService));
            if (selectionService != null && selectionService.SelectionCount > 1)
            {
                foreach (System.ComponentModel.Component component in selectionService.GetSelectedComponents())
                {
                    if (component is GalleryItem)
                    {
                        foreach (LayoutItem item in this.items)
                        {
                            if (item.Command == component)
                            {
                                this.DrawSelectionFrame(g, item.areaBounds, DashStyle.Dot);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void DrawSelectionFrame(Graphics g, Rectangle bounds, DashStyle dashStyle)
        {
            Pen pen = new Pen(Color.Black);
            pen.DashStyle = dashStyle;
            // Frames 4 pixels tall or less are grown to 4 and raised by 2 to stay visible.
            // Example: a 2 pixel cell at y 100 gets a frame from 98 to 102.
            if (bounds.Height <= 4)
            {
                bounds.Y -= 2;
                bounds.Height = 4;
            }
            RibbonUtilities.DrawRectangleCorner(g, pen, bounds);
            pen.Dispose();
        }

        #endregion

    }
}
