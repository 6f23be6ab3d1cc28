/*
 * Implements a pop-up list that an owner opens under a bounds rectangle. The list paints its items
 * itself and closes again when a choice is made or cancelled. Opening through a(Rectangle,
 * IJanusDropHostControl) sizes the list with d and places it on the virtual screen. It then passes
 * the window to SetParent with a zero parent and marks the list open. Closing through c(bool)
 * restores the saved parent and tells the owner whether the choice was cancelled. Mouse, keyboard
 * and scroll-bar input all end in the Selected setter, which scrolls the pick into view through
 * FirstItemIndex. Sizing, hit-testing and painting measure rows by the same height rule, and
 * painting records lastVisibleItemIndex for the other code to read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Pop-up list shown under a combo box editing control; it draws items itself, scrolls by
    /// FirstItemIndex, and reports closing to the owner passed to a(Rectangle, IJanusDropHostControl).
    /// </summary>
    internal class DropDownList : ScrollSurface
    {

        /// <summary>
        /// Default for itemVisibleCount, the row count that sizing, FirstItemIndex clamping and
        /// page scrolling all work from.
        /// </summary>
        private const int c_defaultItemVisibleCount = 8;
        // Whether the list is open: set by a(Rectangle, IJanusDropHostControl), cleared by c(bool).
        private bool isOpen;

        private const int WS_CHILD = 0x40000000;
        private const int WS_CLIPCHILDREN = 0x02000000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_CANCELMODE = 0x001F;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_NOACTIVATE = 3;

        private const int SYMBOL_CHARSET = 2;

        private ImageList images;

        private int itemVisibleCount = c_defaultItemVisibleCount;
        /// <summary>
        /// Any value of zero or less leaves the width uncapped, because d only caps the width when
        /// this is positive.
        /// </summary>
        private int dropDownWidth = -1;

        private bool droppedDown = true;
        private bool ownerDrawText = false;
        internal DropDownAnimation animation = DropDownAnimation.System;

        private UIComboBoxItemCollection items = null;
        /// <summary>
        /// Value returned by SetParent when the list opens; c hands it back to SetParent on close
        /// and then zeroes it.
        /// </summary>
        private IntPtr savedWindowValue = IntPtr.Zero;

        private StringFormat stringFormat = null;

        internal bool cw = true;

        protected IJanusDropHostControl owner;

        int firstItemIndex = 0; // first visible item index

        /// <summary>
        /// Records the Y of the last mouse event that changed the selection, so later moves at that
        /// same height skip hit-testing.
        /// </summary>
        private int hotItemY = -1; // hot item y-position

        private int indentWidth = 0; // indent column width

        /// <summary>
        /// Set only while painting, so it is -1 until the first paint and afterwards reflects the
        /// last paint, not any later scroll. GetItemIndexAt and Selected both read it.
        /// </summary>
        private int lastVisibleItemIndex = -1; // last item visible index

        private UIComboBoxItem selected = null; // highlighted item
        private UIFormatStyle listFormatStyle;  // list items
        private UIFormatStyle selectedFormatStyle; // selected item in list

        internal DropDownList()
        {
            // User painting with double buffering makes every row and the background come from
            // OnPaint. The scroll bar's MouseUp is hooked so that OnScrollBarMouseUp sees releases
            // on the scroll bar.
            this.SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            BorderStyle = Janus.Windows.UI.BorderStyle.Flat;
            this.VerticalScrollBar.MouseUp += new MouseEventHandler(this.OnScrollBarMouseUp);
            this.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // The window is created as a parentless child that is topmost and a tool window,
                // which keeps it off the taskbar. WS_CLIPCHILDREN keeps the list's painting off
                // its scroll bar child.
                CreateParams createParams = base.CreateParams;
                createParams.Parent = IntPtr.Zero;
                createParams.Style = WS_CHILD | WS_CLIPCHILDREN;
                createParams.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                return createParams;
            }
        }

        protected override void WndProc(ref Message msg)
        {
            // Cancel-mode and application-activation messages close the list as cancelled, and the
            // message still reaches the base handler afterwards.
            if (msg.Msg == WM_CANCELMODE || msg.Msg == WM_ACTIVATEAPP)
            {
                c(true);
            }
            else if (msg.Msg == WM_MOUSEACTIVATE)
            {
                // Base processing runs first, and then the result is overwritten with
                // MA_NOACTIVATE. A click on the list therefore does not activate it, and
                // activation stays with the window that opened it.
                base.WndProc(ref msg);
                msg.Result = new IntPtr(MA_NOACTIVATE);
                return;
            }
            base.WndProc(ref msg);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DropDownListAccessibleObject(this);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // A press on an item selects it and records its Y, so the mouse move that follows at
            // that height does not hit-test again. A result of -1 or an empty list changes
            // nothing.
            if (ClientArea.Contains(e.X, e.Y))
            {
                int itemIndex = GetItemIndexAt(e.Button, e.X, e.Y);
                if (itemIndex != -1 && this.items.Count > 0)
                {
                    Selected = this.items[itemIndex];
                    hotItemY = e.Y;
                }
                base.OnMouseDown(e);
                return;
            }

            Point point = new Point(e.X, e.Y);
            // Outside the item area the press may be on the scroll bar child. The UI permission is
            // asserted only around GetChildAtPoint and is reverted in finally.
            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Assert();
            Control child = null;
            try
            {
                child = GetChildAtPoint(point);
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }

            if (object.ReferenceEquals(child, VerticalScrollBar))
            {
                // The point goes through screen coordinates into the scroll bar's own client
                // coordinates before the press is forwarded, and the list stays open.
                point = PointToScreen(point);
                point = child.PointToClient(point);
                ((ScrollBarControl)child).ForwardMouseDown(e, point.X, point.Y);
                return;
            }

            // Any other press outside the items closes the list as cancelled.
            base.OnMouseDown(e);
            c(true);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releasing the scroll bar while the list is open sends the list back to DrawingHelper.a with
        /// true.
        /// </summary>
        private void OnScrollBarMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isOpen)
            {
                DrawingHelper.a(this, true);
            }
        }

        public ImageList Images
        {
            get { return images; }
            set { if (value != images) images = value; }
        }

        public int ItemVisibleCount
        {
            get { return itemVisibleCount; }
            set { itemVisibleCount = value; }
        }

        public int DropDownWidth
        {
            get { return dropDownWidth; }
            set { dropDownWidth = value; }
        }

        public UIComboBoxItemCollection Items
        {
            get
            {
                return items;
            }
            set
            {
                if (value != items)
                    items = value;
            }
        }

        public StringFormat StringFormat
        {
            get
            {
                // Built on first read and disposed at the end of every OnPaint. Each paint
                // therefore starts from these settings and the current RightToLeft, even after
                // PaintItem has changed LineAlignment.
                if (stringFormat == null)
                {
                    stringFormat = (StringFormat)StringFormat.GenericDefault.Clone();
                    // With no hotkey prefix, an ampersand in item text is drawn as itself.
                    stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                    stringFormat.LineAlignment = StringAlignment.Center;            
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    
                    if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    {
                        stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }
                }
                return stringFormat;
            }
        }

        public int IndentWidth
        {
            get { return indentWidth; }
            set { indentWidth = value; }
        }

        /// <summary>
        /// Sizes the list to its content. The width is the widest non-separator row plus 4, plus a
        /// scroll bar width when there are more items than itemVisibleCount. That width is then
        /// raised to minWidth and afterwards cut to dropDownWidth when that is positive, so
        /// dropDownWidth wins over minWidth. The height adds only the first itemVisibleCount
        /// non-separator rows, plus 4.
        /// </summary>
        internal void d(int minWidth)
        {
            // With no items the list is one row tall: the font height, or the image height plus 2
            // when images are taller, then plus 2. Example: a 13px font with 16px images gives 16
            // + 2 + 2 = 20.
            if (items == null || items.Count == 0)
            {
                int defaultHeight = FontHeight;

                if (Images != null)
                {
                    if (Images.ImageSize.Height > defaultHeight)
                    {
                        defaultHeight = Images.ImageSize.Height + 2;
                    }
                }

                Height = defaultHeight + 2;
                VerticalScrollNeeded = false;
            }
            else
            {
                System.Drawing.Graphics graphics = CreateGraphics();
                graphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;

                int height = 0;
                int maxWidth = 0;
                int itemIndex = 0;

                // A row is at least Font.Height + 2 tall, and a row with an image is 2 + image
                // height + 2. Example: a 13px font gives 15 and a 16px image gives 20, so the row
                // is 20.
                int defaultHeight = Font.Height + 2;

                foreach (UIComboBoxItem item in Items)
                {
                    if (!item.IsSeparator)
                    {
                        // Separators neither count toward itemVisibleCount nor add height, which
                        // matches how PaintItems and GetItemIndexAt skip them.
                        itemIndex++;
                        
                        int maxTextWidth = 2;
                        int itemHeight = 2;

                        Image itemImage = item.GetImage(Images);
                        if (itemImage != null)
                        {
                            // Example: a 16px-wide image, text measured at 50 and indent level 2
                            // with IndentWidth 10 give 2 + 22 + 52 + 20 = 96. The border allowance
                            // below then makes it 100.
                            maxTextWidth += itemImage.Width + 6;
                            itemHeight += itemImage.Height + 2;
                        }

                        if (item.Text.Length != 0)
                        {
                            maxTextWidth += (int)graphics.MeasureString(item.Text, Font, 0, this.StringFormat).Width + 2;
                        }

                        if (item.IndentLevel > 0)
                        {
                            maxTextWidth += item.IndentLevel * IndentWidth;
                        }

                        if (maxTextWidth > maxWidth)
                            maxWidth = maxTextWidth;

                        if (defaultHeight > itemHeight)
                            itemHeight = defaultHeight;

                        if (itemIndex <= itemVisibleCount)
                            height += itemHeight;
                    }
                }

                // Add 4px to account for possible 2px left and right borders.
                maxWidth += 4;
                height += 4;

                // This test counts separators too, because it compares Items.Count rather than the
                // counted rows.
                if (Items.Count > itemVisibleCount)
                {
                    maxWidth += SystemInformation.VerticalScrollBarWidth;
                }

                if (maxWidth < minWidth)
                {
                    maxWidth = minWidth;
                }

                if (dropDownWidth > 0 && maxWidth > dropDownWidth)
                {
                    maxWidth = dropDownWidth;
                }

                graphics.Dispose();
                graphics = null;

                Size = new Size(maxWidth, height);

                // The scroll range is set from the item count and itemVisibleCount, starting at
                // the current firstItemIndex.
                if (Items.Count > itemVisibleCount)
                {
                    this.SetVerticalScrollValues(this.Items.Count - 1, 1, this.itemVisibleCount, firstItemIndex);
                    VerticalScrollNeeded = true;
                }
                else
                {
                    VerticalScrollNeeded = false;
                }
            }
        }

        /// <summary>
        /// Maps a client point to an item index. It returns -1 when there are no items, and also
        /// when the point is outside the client area with no button down. With a button held, a
        /// point above the area yields firstItemIndex - 1 and a point below yields
        /// lastVisibleItemIndex + 1, each kept inside the list. Dragging past an edge therefore
        /// scrolls one item per mouse move.
        /// </summary>
        private int GetItemIndexAt(System.Windows.Forms.MouseButtons button, int x, int y)
        {
            Rectangle rect = ClientArea;
            int itemIndex = 0;

            if (items == null || (!rect.Contains(x, y) && button == System.Windows.Forms.MouseButtons.None))
            {
                return -1;
            }

            if (y < rect.Top)
            {
                itemIndex = firstItemIndex - 1;
                if (itemIndex < 0)
                {
                    itemIndex = 0;
                }
                return itemIndex;
            }
            else if (y > rect.Bottom)
            {
                itemIndex = lastVisibleItemIndex + 1;
                if (itemIndex > this.Items.Count - 1)
                {
                    itemIndex = this.Items.Count - 1;
                }
                return itemIndex;
            }

            if (!IsHandleCreated)
                return -1;

            int defaultHeight = Font.Height + 2;
            
            int y1 = rect.Top;

            // Walks the rows from firstItemIndex with the same height rule as PaintItems. A point
            // in the space after the last row, for example below a short list, returns
            // lastVisibleItemIndex.
            for (int index = firstItemIndex; index < this.items.Count; index++)
            {
                UIComboBoxItem item = this.items[index];

                if (!item.IsSeparator)
                {
                    int itemHeight = 2; // measureString start from top and don't take in account upper and lower margins.

                    Image itemImage = item.GetImage(Images);
                    if (itemImage != null)
                    {
                        itemHeight += itemImage.Height + 2;
                    }

                    if (defaultHeight > itemHeight)
                    {
                        itemHeight = defaultHeight;
                    }

                    if (y >= y1 && y < y1 + itemHeight)
                    {
                        return index;
                    }

                    y1 += itemHeight;
                    // The walk stops once the running Y passes the bottom, so rows below the
                    // visible ones are never matched.
                    if (y1 > rect.Bottom)
                        break;
                }
            }

            return lastVisibleItemIndex;
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A left release inside the client area accepts the highlighted item. A release
            // outside, as at the end of a drag off the list, closes it as cancelled.
            if (e.Button == (System.Windows.Forms.MouseButtons.Left))
            {
                c(!ClientArea.Contains(e.X, e.Y));
            }
        }

        internal bool DroppedDown
        {
            get { return droppedDown; }
            set
            {
                if (droppedDown != value)
                {
                    droppedDown = value;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            this.PaintItems(e.Graphics, e.ClipRectangle);


            this.DrawBorder(e.Graphics);

            if (stringFormat != null)
            {
                stringFormat.Dispose();
                stringFormat = null;
            }
        }

        /// <summary>
        /// Paints the background, then the rows from firstItemIndex downward until a row reaches
        /// the bottom of the client area. A row that PaintItem declines does not advance Y, so the
        /// next row takes its place. Both format styles are disposed at the end.
        /// </summary>
        private void PaintItems(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRectangle)
        {
            // Works on a copy of ListFormatStyle, and the copy is disposed once all rows are
            // drawn.
            UIFormatStyle formatStyle = new UIFormatStyle(ListFormatStyle);

            Brush backBrush = formatStyle.GetBackgroundBrush(base.ClientArea);
            // When the style gives no background brush, the client area is filled with BackColor
            // instead.
            if (backBrush == null)
            {
                backBrush = new SolidBrush(BackColor);
                graphics.FillRectangle(backBrush, this.ClientArea);
                backBrush.Dispose();
                backBrush = null;
            }
            else
            {
                DrawingHelper.a(graphics, formatStyle, clipRectangle, base.ClientArea);
            }


            if ((this.items != null) && (this.items.Count > 0))
            {
                Rectangle rect = this.ClientArea;
                int defaultItemYPos = rect.Top;
                int defaultHeight = Font.Height + 2;

                for (int itemIndex = firstItemIndex; itemIndex < items.Count; itemIndex++)
                {
                    UIComboBoxItem item = items[itemIndex];

                    int itemXPos = rect.Left;
                    int itemIndentSize = item.IndentLevel * this.IndentWidth;
                    int itemRightMargin = rect.Right;

                    // Adjust for RightToLeft
                    if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    {
                        itemRightMargin-= (itemIndentSize + 1);
                        itemXPos++;
                    }
                    else
                    {
                        itemXPos += itemIndentSize;
                    }

                    // A separator is drawn as two gray lines, 3 and 1 pixels above the current Y,
                    // and takes no height of its own.
                    if (item.IsSeparator)
                    {
                        Pen linePen = new Pen(Color.Gray);
                        graphics.DrawLine(linePen, itemXPos, defaultItemYPos - 3, itemRightMargin, defaultItemYPos - 3);
                        graphics.DrawLine(linePen, itemXPos, defaultItemYPos - 1, itemRightMargin, defaultItemYPos - 1);
                        linePen.Dispose();
                        linePen = null;
                    }
                    else
                    {
                        // Recorded before the bottom check, so a row cut off by the bottom edge
                        // still counts as the last visible one.
                        lastVisibleItemIndex = itemIndex;

                        int itemHeight = 2; // measureString start from top and don't take in account upper and lower margins.
                        Image itemImage = item.GetImage(Images);
                        if (itemImage != null)
                        {
                            itemHeight += itemImage.Size.Height + 2;
                        }

                        if (itemHeight < defaultHeight)
                        {
                            itemHeight = defaultHeight;
                        }

                        Rectangle itemRectangle = new Rectangle(itemXPos,
                                                                defaultItemYPos,
                                                                rect.Width - itemIndentSize,
                                                                itemHeight);

                        if (this.PaintItem(graphics, item, itemRectangle, clipRectangle, formatStyle))
                        {
                            defaultItemYPos += itemHeight;
                        }

                        if (defaultItemYPos >= rect.Bottom)
                        {
                            break;
                        }
                    }
                }
            }

            formatStyle.Dispose();

            this.DisposeStyles();
        }
        
        private void DisposeStyles()
        {
            SelectedFormatStyle.Dispose();

            ListFormatStyle.Dispose();
        }

        public bool OwnerDrawText
        {
            get { return ownerDrawText; }
            set { ownerDrawText = value; }
        }

        /// <summary>
        /// Draws one row. It returns false without drawing when the item's font family offers none
        /// of the five styles tried, and the caller then does not advance Y. The item's style is
        /// merged onto the list style, and for the selected row the selected style is merged on
        /// top. Missing brushes fall back to the system highlight colours for the selected row and
        /// to ForeColor for any other row.
        /// </summary>
        private bool PaintItem(System.Drawing.Graphics graphics, UIComboBoxItem item, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle, UIFormatStyle listStyle)
        {
            System.Drawing.Brush foreBrush;
            UIFormatStyle itemStyle = listStyle.Merge(item.FormatStyle);
            // Only the brush made from ForeColor is created here, so only that brush is disposed.
            // The others come from SystemBrushes or the style and are left alone.
            bool disposeForeBrush = false;
            Brush backBrush;

            if (item == Selected)
            {
                itemStyle = itemStyle.Merge(SelectedFormatStyle);
                backBrush = itemStyle.GetBackgroundBrush(bounds);
                if (backBrush == null)
                {
                    graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                }
                else
                {
                    DrawingHelper.a(graphics, itemStyle, clipRectangle, bounds);
                }

                foreBrush = itemStyle.ForeBrush;
                if (foreBrush == null)
                {
                    foreBrush = SystemBrushes.HighlightText;
                }
            }
            else
            {
                DrawingHelper.a(graphics, itemStyle, clipRectangle, bounds);
                foreBrush = itemStyle.ForeBrush;
                if (foreBrush == null)
                {
                    foreBrush = new SolidBrush(ForeColor);
                    disposeForeBrush = true;
                }
            }

            Image itemImage = item.GetImage(Images);
            int imageIndex = item.GetImageIndex(Images);
            bool rightToLeft = RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            System.Drawing.Font itemFont = null;

            // Without a font family, or with OwnerDrawText off, the text uses the style's font;
            // otherwise the item is drawn in its own family.
            if (item.fFamily == null || !OwnerDrawText)
            {
                itemFont = itemStyle.GetFont(this.Font);
                DrawingHelper.a(graphics, foreBrush, item.Text, itemImage, imageIndex, Images, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, this.StringFormat, itemFont, rightToLeft, true, Color.Empty);
            }
            else
            {
                // The first available style in the order Regular, Bold, Italic, Strikeout,
                // Underline is stored on the item. StyleAvailable then lets later paints skip the
                // search.
                if (!item.StyleAvailable)
                {
                    if (item.fFamily.IsStyleAvailable(FontStyle.Regular))
                    {
                        item.fStyle = FontStyle.Regular;
                    }
                    else if (item.fFamily.IsStyleAvailable(FontStyle.Bold))
                    {
                        item.fStyle = FontStyle.Bold;
                    }
                    else if (item.fFamily.IsStyleAvailable(FontStyle.Italic))
                    {
                        item.fStyle = FontStyle.Italic;
                    }
                    else if (item.fFamily.IsStyleAvailable(FontStyle.Strikeout))
                    {
                        item.fStyle = FontStyle.Strikeout;
                    }
                    else if (item.fFamily.IsStyleAvailable(FontStyle.Underline))
                    {
                        item.fStyle = FontStyle.Underline;
                    }
                    else
                    {
                        // No usable style: what was made is released, and the row is reported as
                        // not drawn.
                        itemStyle.Dispose();
                        if (disposeForeBrush)
                        {
                            foreBrush.Dispose();
                            foreBrush = null;
                        }
                        return false;
                    }
                    item.StyleAvailable = true;
                }

                itemFont = new System.Drawing.Font(item.fFamily, Font.Size, item.fStyle);
                // A font taller than the row plus 2 is rebuilt 2 points smaller and top-aligned.
                // Example: a row 15 high and a font 19 high give 19 > 17, so the font shrinks.
                if ((int)itemFont.GetHeight() > bounds.Height + 2)
                {
                    itemFont.Dispose();
                    itemFont = new System.Drawing.Font(item.fFamily, Font.Size - 2, item.fStyle);
                    this.StringFormat.LineAlignment = StringAlignment.Near;
                }
                else
                {
                    this.StringFormat.LineAlignment = StringAlignment.Center;
                }

                BRARORA.LOGFONT logFont = new BRARORA.LOGFONT();
                // The unmanaged-code permission is asserted only for ToLogFont and is reverted in
                // finally.
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                try
                {
                    itemFont.ToLogFont(logFont);
                }
                finally
                {
                    System.Security.CodeAccessPermission.RevertAssert();
                }

                if (logFont.bxu == SYMBOL_CHARSET)
                {
                    // Symbol fonts show the item name in a readable font followed by a sample.
                    Font editFont = new Font(Font.FontFamily, Font.Size - 3f);
                    // The name is measured in the control's family 3 points smaller. The bounds
                    // then move right by that width plus 2 so that "..." is drawn after the name
                    // in the item's own font.
                    int editFontWidth = (int)graphics.MeasureString(item.Text, editFont, 0, this.StringFormat).Width + 2;
                    DrawingHelper.a(graphics, foreBrush, item.Text, itemImage, imageIndex, Images, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, this.StringFormat, editFont, rightToLeft, true, Color.Empty);
                    editFont.Dispose();
                    editFont = null;
                    bounds.X += editFontWidth;
                    bounds.Width -= editFontWidth;
                    graphics.DrawString("...", itemFont, foreBrush, bounds, this.StringFormat);
                }
                else
                {
                    DrawingHelper.a(graphics, foreBrush, item.Text, itemImage, imageIndex, Images, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, this.StringFormat, itemFont, rightToLeft, true, Color.Empty);
                }

                itemFont.Dispose();
                itemFont = null;
            }

            itemStyle.Dispose();

            if (disposeForeBrush)
            {
                foreBrush.Dispose();
                foreBrush = null;
            }

            return true;
        }

        /// <summary>
        /// Opens the list under bounds for owner. It sizes the list with d, using the bounds width
        /// as the minimum, and keeps the value SetParent returns for c. It then places the list on
        /// the virtual screen, scrolls the selection to the top row and sets isOpen before showing
        /// the window.
        /// </summary>
        internal void a(System.Drawing.Rectangle bounds, IJanusDropHostControl owner)
        {
            Cursor = Cursors.Arrow;

            this.owner = owner;
            Width = bounds.Width;
            d(bounds.Width);
            this.savedWindowValue = BRARORA.SetParent(this.Handle, IntPtr.Zero);

            // The list starts one pixel below the bounds. A list that runs past the right edge is
            // shifted left, and one left of the screen is pinned to its left edge.
            Point point = new Point(bounds.X, bounds.Bottom + 1);

            Rectangle rect = System.Windows.Forms.SystemInformation.VirtualScreen;
            if ((point.X + Width) > rect.Right)
            {
                point.X = rect.Right - Width;
            }
            if (point.X < rect.Left)
            {
                point.X = SystemInformation.VirtualScreen.Left;
            }
            // When the list runs off the bottom, it goes above if there is more room above than
            // below. If it is still too tall there, it is pinned to the top and shrunk to the room
            // above. Otherwise it stays below and is cut to the room below. Example: screen bottom
            // 1080, bounds 900 to 920 and height 200 give 921 + 200 > 1080 and 900 > 160, so Y is
            // 700.
            if ((point.Y + Height) > rect.Bottom)
            {
                //if we fit above 
                if (bounds.Y > rect.Bottom - bounds.Bottom)
                {
                    point.Y = bounds.Y - Height;
                    if (point.Y < SystemInformation.VirtualScreen.Top)
                    {
                       point.Y = SystemInformation.VirtualScreen.Top;
                       Height = bounds.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                //otherwise show below
                else
                {
                    Height = rect.Bottom - bounds.Bottom;
                }
            }
            Location = point;

            // FirstItemIndex clamps this, so a selection near the end shows as part of the last
            // full page.
            if (this.Selected != null)
            {
                this.FirstItemIndex = this.Selected.index;
            }

            this.isOpen = true;
            // Hidden first, so that showing it maps the window: made without WS_VISIBLE while the control counts
            // as visible, it is never shown under Mono.
            Visible = false;
            Show();
            // Created as a control, the list creates its children's windows (the scroll bar), which showing a
            // child window without a parent does not do under Mono.
            CreateControl();
            
            VerticalScrollBar.Invalidate();
        }

        /// <summary>
        /// Closes the list only if it is open, so a second call returns at once. It restores the
        /// saved parent and raises an accessibility focus event for the selection only when
        /// accepting. It then tells the owner with the same cancel flag and drops the owner
        /// reference.
        /// </summary>
        internal void c(bool cancel)
        {
            if (!this.isOpen)
            {
                return;
            }

            DrawingHelper.a(this, false);
            this.isOpen = false;
            BRARORA.cst(Handle, 0);
            BRARORA.SetParent(Handle, this.savedWindowValue);
            this.savedWindowValue = IntPtr.Zero;
            if (!cancel)
            {
                if (Selected != null)
                {
                    // Exceptions from the accessibility notification are swallowed, so they cannot
                    // stop the owner from being told.
                    try
                    {
                        AccessibilityNotifyClients(AccessibleEvents.Focus, Selected.index);
                    }
                    catch
                    {
                    }
                }
            }
            if (owner != null)
            {
                owner.OnDropListHide(cancel);
                owner = null;
            }
        }

        /// <summary>
        /// The top row index, clamped to the range 0 through Items.Count - itemVisibleCount, and 0
        /// when there are no items. Example: with 20 items and 8 visible, 15 becomes 12 and -1
        /// becomes 0; with 5 items every value becomes 0. Only a real change moves the scroll bar
        /// and repaints.
        /// </summary>
        protected int FirstItemIndex
        {
            get { return firstItemIndex; }
            set
            {
                int itemIndex = value;

                if (this.items == null)
                {
                    itemIndex = 0;
                }
                else if (itemIndex > (this.items.Count - this.itemVisibleCount))
                {
                    itemIndex = this.items.Count - this.itemVisibleCount;
                }

                if (itemIndex < 0)
                {
                    itemIndex = 0;
                }

                if (itemIndex != firstItemIndex)
                {
                    firstItemIndex = itemIndex;
                    VerticalScrollBar.Value = firstItemIndex;
                    Invalidate();
                }
            }
        }

        protected internal override void OnScrollBarScroll(int scrollCode)
        {
            // Scroll codes 0 and 1 copy the scroll bar's value into FirstItemIndex, which clamps
            // it; all other codes are ignored.
            switch (scrollCode)
            {
                case 0:
                    FirstItemIndex = VerticalScrollBar.Value;
                    return;
                case 1:
                    FirstItemIndex = VerticalScrollBar.Value;
                    return;

                default:
                    return;
            }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover highlights the item under the pointer. Moves at the Y of the last selection
            // change are skipped, and with a button held off the list each move steps one item.
            if (e.Y != hotItemY)
            {
                int itemIndex = GetItemIndexAt(e.Button, e.X, e.Y);
                if (itemIndex != -1 && this.items.Count > 0)
                {
                    Selected = this.items[itemIndex];
                    hotItemY = e.Y;
                }
            }
        }

        /// <summary>
        /// Setting a new item scrolls it into view and, while the list is open, raises an
        /// accessibility focus event. Setting null scrolls to the top through FirstItemIndex = -1,
        /// which clamps to 0. Every change repaints.
        /// </summary>
        public UIComboBoxItem Selected
        {
            get { return selected; }
            set
            {
                if (value != selected)
                {
                    selected = value;
                    if (selected != null)
                    {
                        // Scrolls just enough that the new pick shows: as the top row going up, as the last
                        // visible row going down.
                        int itemIndex = Items.IndexOf(selected);
                        if (itemIndex < firstItemIndex)
                        {
                            FirstItemIndex = itemIndex;
                        }
                        else if (itemIndex > lastVisibleItemIndex)
                        {
                            // Example: with 8 visible rows and item 15 below the last visible row,
                            // the top becomes 8, so rows 8 to 15 show.
                            FirstItemIndex = itemIndex - (itemVisibleCount - 1);
                        }
                        
                        if (this.isOpen)
                        {
                            try
                            {
                                AccessibilityNotifyClients(AccessibleEvents.Focus, itemIndex);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        FirstItemIndex = -1;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Scrolls to visible current item.
        /// </summary>
        internal void l()
        {
            // Makes the selection the top row unless fewer than itemVisibleCount rows would remain
            // from it; in that case the last page shows. Example: with 20 items, 8 visible and
            // index 15, 15 + 8 >= 20, so the top is 12. An item already in view is still moved up
            // to the top.
            int itemIndex = Items.IndexOf(selected);
            if (itemIndex < firstItemIndex)
            {
                FirstItemIndex = itemIndex;
            }
            else
            {
                int value = itemIndex;
                if ((value + itemVisibleCount) >= (Items.Count))
                {
                    value = Items.Count - itemVisibleCount;
                }
                FirstItemIndex = value;
            }

        }

        /// <summary>
        /// Clamps index into the list and selects that item. Example: 25 in a 10-item list selects
        /// item 9. With an empty list the clamp gives -1 and nothing changes.
        /// </summary>
        private void SelectIndex(int index)
        {
            if (this.items == null)
                return;

            if (index < 0)
            {
                index = 0;
            }

            if (index > this.items.Count - 1)
            {
                index = this.items.Count - 1;
            }

            if (index != -1 && this.items.Count > 0)
            {
                this.Selected = this.items[index];
            }
        }

        /// <summary>
        /// Returns true for each key it consumes. Page Up and Page Down move seven items, or go to
        /// item 0 when nothing is selected; Up and Down move one. Home and End go to the ends, End
        /// by passing Items.Count for SelectIndex to clamp. Enter, F4 and Alt+Up accept, Escape
        /// cancels, and Left and Right are swallowed; any other key returns false.
        /// </summary>
        internal virtual bool DropedProcessDialogKey(Keys keyData)
        {
            Keys key = keyData;
            int num;
            switch (key)
            {
                case Keys.Prior:
                    if (Selected != null)
                    {
                        num = Items.IndexOf(Selected) - 7;
                    }
                    else
                    {
                        num = 0;
                    }
                    this.SelectIndex(num);
                    return true;

                case Keys.Next:
                    if (Selected != null)
                    {
                        num = Items.IndexOf(Selected) + 7;
                    }
                    else
                    {
                        num = 0;
                    }
                    SelectIndex(num);
                    return true;

                case Keys.Down:
                    num = Items.IndexOf(Selected) + 1;
                    SelectIndex(num);
                    return true;

                case Keys.Up:
                    num = Items.IndexOf(Selected) - 1;
                    SelectIndex(num);
                    return true;

                case Keys.Home:
                    SelectIndex(0);
                    return true;

                case Keys.End:
                    if (Items != null)
                    {
                        SelectIndex(this.Items.Count);
                    }
                    return true;

                case Keys.Enter:
                case Keys.F4:
                case Keys.Alt | Keys.Up:
                    if (this.isOpen)
                    {
                        c(false);
                    }
                    return true;

                case Keys.Escape:
                    if (this.isOpen)
                    {
                        c(true);
                    }
                    return true;

                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Defaults to window colours; recreated after every paint because PaintItems disposes it.
        /// </summary>
        // The combo box (036) drives the list through these names.
        internal void SetItems(UIComboBoxItemCollection items) { this.Items = items; }
        internal void SetImageList(ImageList imageList) { this.Images = imageList; }
        internal void SetMaxDropDownItems(int count) { this.ItemVisibleCount = count; }
        internal void SetMaxDropDownWidth(int width) { this.DropDownWidth = width; }
        internal void SetItemsFormatStyle(UIFormatStyle style) { this.ListFormatStyle = style; }
        internal void SetSelectedItemFormatStyle(UIFormatStyle style) { this.SelectedFormatStyle = style; }
        // The highlighted item.
        internal UIComboBoxItem ChosenItem { get { return this.Selected; } }
        /// <summary>
        /// ApplyDrop and SelectItem go through the Selected setter, so they scroll and repaint just
        /// like a mouse pick.
        /// </summary>
        internal void ApplyDrop(UIComboBoxItem item) { this.Selected = item; }
        internal void EnsureChosenVisible() { this.l(); }
        internal bool ListExpanded { get { return this.DroppedDown; } }
        internal void AdjustWidth(int minWidth) { this.d(minWidth); }
        /// <summary>
        /// ShowDrop and Display open the list through a; AcceptChanges and the Cancel setter close
        /// it through c with the given flag.
        /// </summary>
        internal void ShowDrop(System.Drawing.Rectangle bounds, IJanusDropHostControl owner) { this.a(bounds, owner); }
        internal void AcceptChanges(bool cancel) { this.c(cancel); }
        // The font picker (005) drives the list through these names.
        internal void SelectItem(UIComboBoxItem item) { this.Selected = item; }
        internal UIComboBoxItem SelectedItem { get { return this.Selected; } }
        internal ImageList ImageList { get { return this.Images; } set { this.Images = value; } }
        internal UIFormatStyle ItemsFormatStyle { get { return this.ListFormatStyle; } set { this.ListFormatStyle = value; } }
        internal UIFormatStyle SelectedItemFormatStyle { get { return this.SelectedFormatStyle; } set { this.SelectedFormatStyle = value; } }
        internal int MaxDropDownItemsLink { get { return this.ItemVisibleCount; } set { this.ItemVisibleCount = value; } }
        internal int MaxDropDownWidth { get { return this.DropDownWidth; } set { this.DropDownWidth = value; } }
        internal void Display(System.Drawing.Rectangle bounds, IJanusDropHostControl owner) { this.a(bounds, owner); }
        // The font picker hands its list its images, whether font names are drawn in their own font, and
        // whether the drop closes cancelled, and scrolls it by the wheel, under these names.
        internal ImageList ImageListFinal { get { return this.Images; } set { this.Images = value; } }
        /// <summary>
        /// Maps to OwnerDrawText, which makes PaintItem draw items that have a font family in that
        /// family.
        /// </summary>
        internal bool UseFontInFontNames { get { return this.OwnerDrawText; } set { this.OwnerDrawText = value; } }
        internal bool Cancel { set { this.c(value); } }
        internal void OnMouseWheel(int delta) { this.ScrollByWheel(delta); }

        /// <summary>
        /// Created on first read with a Window background and ControlText text. Assigning null
        /// brings these defaults back on the next read.
        /// </summary>
        internal UIFormatStyle ListFormatStyle
        {
            get
            {
                if (listFormatStyle == null)
                {
                    listFormatStyle = new UIFormatStyle();
                    listFormatStyle.BackColor = SystemColors.Window;
                    listFormatStyle.ForeColor = SystemColors.ControlText;

                }
                return listFormatStyle;
            }
            set
            {
                listFormatStyle = value;
            }
        }

        /// <summary>
        /// Created on first read with a Highlight background and HighlightText text. PaintItem
        /// merges it over the item's style for the selected row.
        /// </summary>
        internal UIFormatStyle SelectedFormatStyle
        {
            get
            {
                if (selectedFormatStyle == null)
                {
                    selectedFormatStyle = new UIFormatStyle();
                    selectedFormatStyle.BackColor = SystemColors.Highlight;
                    selectedFormatStyle.ForeColor = SystemColors.HighlightText;
                }
                return selectedFormatStyle;
            }
            set
            {
                selectedFormatStyle = value;
            }
        }
    }
}
