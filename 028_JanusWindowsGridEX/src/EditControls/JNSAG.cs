/*
 * Draws and drives the scrolling list shown under an edit control. Drop hosts the control in a new
 * top-level JNSAN form placed below the owner's screen rectangle, and UnDrop tears that form down
 * and reports back through the owner's OnDropListHide. Rows are stacked from topIndex, each as
 * tall as the larger of the font height plus two and the image height plus two, and the window is
 * sized to the first eight rows, with a scroll bar beyond that. DrawItems records the last painted
 * row in itemHovered, which CoordToItem and the SelectedItem setter treat as the bottom of the
 * visible range. Mouse movement and navigation keys change SelectedItem, which scrolls to keep it
 * in view.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSAG : ScrollableBase
    {
        /// <summary>
        /// Returns the JNSAU subclass when asserting unmanaged-code permission succeeds, and the
        /// base list when the assertion throws a SecurityException.
        /// </summary>
        public static JNSAG CreateInstaceByPermission()
        {
            SecurityPermission permission = new SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            try
            {
                permission.Assert();
                return new JNSAU();
            }
            catch (SecurityException)
            {
                return new JNSAG();
            }
        }

        private ImageList _imageList;
        private bool showImages;
        private GridEXValueListItemCollection listItems;
        private StringFormat stringFormat;
        private Brush brush, bkBrush;
        /// <summary>
        /// Control that dropped the list; set by Drop and cleared by UnDrop right after it is
        /// notified.
        /// </summary>
        protected JNSR owner;
        /// <summary>
        /// Form hosting the list while it is dropped; null when closed.
        /// </summary>
        private JNSAN form;
        /// <summary>
        /// Guards DropForm and UnDrop against re-entry while the form is being hidden and disposed.
        /// </summary>
        private bool ClosingDrop;
        /// <summary>
        /// Index of the first visible row.
        /// </summary>
        private int topIndex;
        /// <summary>
        /// After each paint, holds the index of the last row drawn, which marks the bottom of the
        /// visible range.
        /// </summary>
        private int itemHovered = -1;
        private bool enableItemHover = true;
        /// <summary>
        /// Cleared by ActiveDropControlStatus when the unmanaged-code demand fails; the owner reads
        /// it before each drop.
        /// </summary>
        internal bool initDropSubscribed = true;
        private GridEXValueListItem selectedItem;
        private GridEXFormatStyle _selectedStyle;

		internal JNSAG()
		{
			this.SetStyle(ControlStyles.DoubleBuffer,true);
			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;            
            // A button release on the base control while dropped returns capture to the list so it
            // keeps tracking the mouse.
            this.BaseControl.MouseUp += new MouseEventHandler(this.OnBaseControl_MouseUp);			
            this.RightToLeft = RightToLeft.Inherit;
            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.WindowText;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

        private void OnBaseControl_MouseUp(object sender, MouseEventArgs me)
        {
            if (this.DropDown)
                this.Capture = true;
        }

        public ImageList ImageList
        {
            get { return this._imageList; }
            set
            {
                if (value != this._imageList)
                {
                    this._imageList = value;
                }
            }
        }

        public bool ShowImages
        {
            get { return this.showImages; }
            set { this.showImages = value; }
        }

        public GridEXValueListItemCollection ListItems
        {
            get { return this.listItems; }
            set
            {
                if (value != this.listItems)
                {
                    this.listItems = value;
                    this.selectedItem = null;
                }
            }
        }

        public StringFormat StringFormat
        {
            get
            {
                if (this.stringFormat == null)
                {
                    // Built on first use and cached, so the right-to-left direction is taken from
                    // the setting at that moment.
                    this.stringFormat = (StringFormat)StringFormat.GenericDefault.Clone();
                    this.stringFormat.Alignment = StringAlignment.Near;
                    this.stringFormat.FormatFlags = (StringFormatFlags.NoClip | StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox);
                    this.stringFormat.LineAlignment = StringAlignment.Center;
                    if (RightToLeft == RightToLeft.Yes)
                        this.stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                }
                return this.stringFormat;
            }
        }

        /// <summary>
        /// Converts a point in client coordinates to a row index. Returns -1 when there is no list,
        /// or when the point is outside the client area with no button pressed.
        /// </summary>
        private int CoordToItem(MouseButtons button, int x, int y)
        {
            if (IsDisposed)
                return -1;

            Rectangle interiorBounds = Rectangle.Empty;
            int index;

            interiorBounds = ClientRectangle;
            index = 0;
            if (this.listItems == null || !interiorBounds.Contains(x, y) && button == MouseButtons.None)
                return -1;
            // Dragging above or below the list with a button held returns the row just outside the
            // visible range, which scrolls through SelectedItem one row per move. Example: with
            // topIndex 5 a point above yields 4; below, with row 12 last drawn, it yields 13,
            // clamped to Count-1.
            if (y < interiorBounds.Top)
            {
                index = this.topIndex - 1;
                if (index < 0)
                {
                    index = 0;
                }
                return (index);
            }
            if (y > interiorBounds.Bottom)
            {
                index = itemHovered + 1;
                if (index > this.listItems.Count - 1)
                {
                    index = this.listItems.Count - 1;
                }
                return index;
            }

            Graphics g = this.CreateGraphics();
            g.PageUnit = GraphicsUnit.Pixel;
            // Rows are at least the font height plus two pixels tall; with images shown, the image
            // height plus two wins when larger. Example: a 13-pixel font gives 15, and a 16-pixel
            // image gives 18.
            int iih = (int)Font.GetHeight(g) + 2;
            g.Dispose(); g = null;

            int top = interiorBounds.Top;
            for (int i = this.topIndex; i < this.listItems.Count; i++)
            {
                GridEXValueListItem item = this.listItems[i];
                int itemHeight = 2;
                if (this.showImages)
                {
                    if (item.Image != null)
                        itemHeight += item.Image.Height;
                    else if (this.ImageList != null)
                        itemHeight += this.ImageList.ImageSize.Height;
                }
                if (itemHeight < iih)
                    itemHeight = iih;

                if (y >= top && y < top + itemHeight)
                    return i;
                top += itemHeight;
                if (top > interiorBounds.Bottom)
                    break;
            }
            // A point inside the client area but below the last row maps to the last drawn row.
            return itemHovered;
        }

        /// <summary>
        /// Adjust the size of the DropDown so that it will always show a number of complete elements.
        /// </summary>
        protected void AdjustSize(int width)
        {
            // An empty list is sized to a single row, using the taller of the font height and the
            // image height.
            if (this.listItems == null || this.listItems.Count == 0)
            {
                int iheight = FontHeight;

                if (showImages && this.ImageList != null)
                {
                    if (ImageList.ImageSize.Height > iheight)
                        iheight = ImageList.ImageSize.Height;
                }

                this.Height = iheight + 2;
                SaveSettings(false);
                return;
            }
            
            // Width is the widest item, with optional image and text each padded by two pixels,
            // but never less than the requested width; height sums only the first eight row
            // heights.
            Graphics g = CreateGraphics();
            g.PageUnit = GraphicsUnit.Pixel;

            int Height = 0;
            int maxWidth = width;
            int count = 0;
            int minItemHeight = (int)Font.GetHeight(g) + 2;

            foreach (GridEXValueListItem item in this.listItems)
            {
                count++;
                int w = 2;
                int itemHeight = 2;
                if (this.showImages)
                {
                    if (item.Image != null)
                    {
                        w += item.Image.Width + 2;
                        itemHeight += item.Image.Height;
                    }
                    else if (this.ImageList != null)
                    {
                        w += this.ImageList.ImageSize.Width + 2;
                        itemHeight += this.ImageList.ImageSize.Height;
                    }
                }
                if (item.Text.Length != 0)
                    w += (int)g.MeasureString(item.Text, Font, 0, this.StringFormat).Width + 2;
                if (w > maxWidth)
                    maxWidth = w;
                if (minItemHeight > itemHeight)
                    itemHeight = minItemHeight;
                if (count <= 8)
                    Height += itemHeight;
            }
            
            // Example: three 15-pixel rows with BorderWidth 1 give 45 + 2 = 47 pixels of height.
            maxWidth += this.BorderWidth * 2;
            Height += this.BorderWidth * 2;

            // Beyond eight items, a vertical scroll bar spanning every index with a page of eight
            // rows is set up, and the window widens by its width.
            if (this.listItems.Count > 8)
                maxWidth += SystemInformation.VerticalScrollBarWidth;

            g.Dispose();
            Size = new Size(maxWidth, Height);
            Width = maxWidth;

            if (this.listItems.Count > 8)
            {
                SetUpScrollBar(0, this.listItems.Count - 1, 8, this.topIndex);
                SaveSettings(true);
            }
            else
            {
                // Eight or fewer rows all fit, so scrolling is reset to the top.
                this.TopIndex = 0;
                SaveSettings(false);
            }
		}

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the button inside the list accepts the highlighted row; releasing it
            // outside cancels.
            UnDrop(!ClientRectangle.Contains(e.X, e.Y));
        }

        internal bool DrawValueList
        {
            get { return this.enableItemHover; }
            set
            {
                if (this.enableItemHover != value)
                {
                    this.enableItemHover = value;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            DrawItems(graphics);
            JNSCD customize = null;
            // When every themed area is enabled, a JNSCD instance is passed to CustomDraw;
            // otherwise null is passed.
            if (IsThemedArea(ThemedArea.All))
                customize = new JNSCD(null, null, null, null);
            CustomDraw(e.Graphics, customize);
        }

        /// <summary>
        /// Left empty because DrawItems fills each drawn row, and fills the whole client area when
        /// the list is empty.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        
        /// <summary>
        /// Paints rows from topIndex until one reaches the bottom edge; the last row may be only
        /// partly inside the client area.
        /// </summary>
        private void DrawItems(Graphics g)
        {

            if (this.listItems != null && this.listItems.Count > 0)
            {
                Rectangle r = ClientRectangle;

                int top = r.Top;
                int idealHeight = (int)Font.GetHeight(g) + 2;
                for (int i = this.topIndex; i < this.listItems.Count; i++)
                {
                    // itemHovered ends as the index of the last row painted, whether it is fully
                    // visible or not.
                    itemHovered = i;
                    GridEXValueListItem item = this.listItems[i];
                    int itemHeight = 2;
                    Image im = item.GetImage(this.ImageList);
                    if (showImages)
                    {
                        if (im != null || ImageList != null)
                        {
                            if (im != null)
                                itemHeight += im.Height;
                            else
                                itemHeight += ImageList.ImageSize.Height;
                        }
                    }
                    if (itemHeight < idealHeight)
                        itemHeight = idealHeight;

                    Rectangle rectitem = new Rectangle(r.Left, top, r.Width, itemHeight);
                    DrawItem(g, i, rectitem);
                    top += itemHeight;
                    if (top >= r.Bottom)
                        return;
                }
            }
            else
            {
                g.FillRectangle(Back, ClientRectangle);
            }
            ReleaseObjects();
        }

        /// <summary>
        /// Fore and Back are created lazily from the current colors and disposed by ReleaseObjects,
        /// so the next paint picks up any color change.
        /// </summary>
        private Brush Fore
        {
            get
            {
                if (this.brush == null)
                {
                    this.brush = new SolidBrush(ForeColor);
                }
                return this.brush;
            }
        }

        private Brush Back
        {
            get
            {
                if (this.bkBrush == null)
                {
                    this.bkBrush = new SolidBrush(BackColor);
                }
                return this.bkBrush;
            }
        }
        
        private void ReleaseObjects()
        {
            if (this.bkBrush != null)
            {
                this.bkBrush.Dispose();
                this.bkBrush = null;
            }
            if (this.brush != null)
            {
                this.brush.Dispose();
                this.brush = null;
            }
            this.SelectedStyle.ReleaseCaches();
        }

        // draws the specified item
        private void DrawItem(Graphics g, int itemNumber, Rectangle rect)
        {
            Brush fore;
            GridEXValueListItem item = this.listItems[itemNumber];
            Brush tempBrush;
                
            // The selected row uses the selected style's gradient and foreground, falling back to
            // the system highlight colors when the style supplies none.
            if (item == this.selectedItem )
            {
                tempBrush = SelectedStyle.GetTripleGradientBrush(rect);
                if (tempBrush == null)
                {
                    g.FillRectangle(SystemBrushes.Highlight, rect);
                }
                else
                {
                    g.FillRectangle(tempBrush, rect);
                }
                fore = SelectedStyle.ForegroundBrush;
                if (fore == null)
                    fore = SystemBrushes.HighlightText;
            }
            else
            {
                g.FillRectangle(Back, rect);
                fore = Fore;
            }     
            
            Image im = item.GetImage(this.ImageList);
            JNSBB.DrawImageList(g, fore, item.Text,
                        im, rect,
                        ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, StringFormat, Font, RightToLeft == RightToLeft.Yes);
        }

        internal virtual void Drop(Rectangle rect, JNSR owner)
        {
            OnDrop(rect, owner);
        }

        /// <summary>
        /// The list is measured before being docked into the new form; the form is placed one pixel
        /// below the anchor rectangle and kept inside the virtual screen horizontally.
        /// </summary>
        private void OnDrop(Rectangle rect, JNSR owner)
        {
            Cursor = System.Windows.Forms.Cursors.Arrow;
            Visible = false;         				
            form = new JNSAN();
            // The form's ShowingChanged callback is wired to UnDrop.
            form.ShowingChanged = new JNSCI(this.UnDrop);
            this.DropDown = true;
            this.owner = owner;
            this.AdjustSize((int) rect.Width);

            form.Controls.Add(this);       
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Location = new Point(0, 0); 
            Point newLocation = new Point(rect.X, rect.Bottom + 1);
            if (newLocation.X + this.Width > SystemInformation.VirtualScreen.Right)
                newLocation.X = SystemInformation.VirtualScreen.Right - this.Width;
            if (newLocation.X < SystemInformation.VirtualScreen.Left)
                newLocation.X = SystemInformation.VirtualScreen.Left;

            // If the list would run past the bottom of the screen, it flips above the anchor when
            // there is more room above, shrinking to stop at the top edge if needed; otherwise it
            // shrinks to the room below. Example: with an anchor from 880 to 900, a screen ending
            // at 1000 and a 150-pixel list, 1051 exceeds 1000 and 880 exceeds 100, so the list
            // opens at 730.
            if (newLocation.Y + this.Height > SystemInformation.VirtualScreen.Bottom)
            {
                if (rect.Y > (SystemInformation.VirtualScreen.Bottom - rect.Bottom))
                {
                    newLocation.Y = rect.Y - Height;
                    if (newLocation.Y < SystemInformation.VirtualScreen.Top)
                    {
                        newLocation.Y = SystemInformation.VirtualScreen.Top;
                        Height = rect.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                else
                {
                    Height = SystemInformation.VirtualScreen.Bottom - rect.Bottom;

                }
            }
            form.Location = newLocation;
            form.Size = new Size(Width, Height);
            this.Show();
            form.TopMost = true;

			form.Show();

            this.BaseControl.SetCursor();
		}

        /// <summary>
        /// Records whether the unmanaged-code demand succeeds; any exception, not only a security
        /// one, clears the flag.
        /// </summary>
        internal void ActiveDropControlStatus()
        {
            SecurityPermission permission = new SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            try
            {
                permission.Demand();
                this.initDropSubscribed = true;
            }
            catch
            {
                this.initDropSubscribed = false;
            }
        }

        // hides the dropdown
        internal virtual void UnDrop(bool cancel)
        {
            // Returns at once when the list is not dropped or DropForm is already closing, so
            // repeated calls close the list and notify the owner only once.
            if (!this.DropDown || this.ClosingDrop)
                return;
            this.Capture = false;
            DropForm(cancel);
            DropDown = false;
            // owner is cleared after notifying, so a later UnDrop cannot report the same drop
            // twice.
            if (this.owner != null)
            {
                this.owner.OnDropListHide(cancel);
                this.owner = null;
            }
        }

        /// <summary>
        /// The list is removed from the form before the form is disposed, so the list survives for
        /// the next drop.
        /// </summary>
        internal void DropForm(bool visible)
        {
            if (!ClosingDrop && form != null)
            {
                this.ClosingDrop = true;
                form.Hide();
                Hide();
                form.Controls.Remove(this);
                form.Dispose();
                form = null;
                ClosingDrop = false;
            }
        }

        protected int TopIndex
        {
            get { return this.topIndex; }
            // Keeps the top row between 0 and Count-8, so a scrolled list always shows a full last
            // page. Example: with 20 items a request for 15 becomes 12; with 5 items any value
            // becomes 0.
            set
            {
                // if no listItems, set to 0
                if (this.listItems == null)
                    value = 0;
                // otherwise make sure its within range
                else if (value > this.listItems.Count - 8)
                    value = this.listItems.Count - 8;
                if (value < 0)
                    value = 0;
                // and set the scrollbar value if needed
                if (value != this.topIndex)
                {
                    this.topIndex = value;
                    // Keeps the scroll bar position in step with the new top row.
                    this.BaseControl.OnVListScroll(this.topIndex);
                    Invalidate();
                }
            }
        }

        protected     internal override void OnScrollBarScroll(int scrollCode)
        {
            // Only single-step scroll codes update TopIndex, reading the position back from the
            // scroll bar; all other codes return without change.
            ScrollEventType sc = (ScrollEventType)scrollCode;
            switch (sc)
            {
                case ScrollEventType.SmallIncrement:
                    this.TopIndex = this.BaseControl.GetScrollPosition();
                    break;
                case ScrollEventType.SmallDecrement:
                    this.TopIndex = this.BaseControl.GetScrollPosition();
                    break;
                default:
                    return;
           }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hovering selects the row under the pointer. When there is no list, CoordToItem
            // returns -1, so the Count check below is never reached.
            int i = CoordToItem(e.Button, e.X, e.Y);
            if (i >= 0 && i < this.listItems.Count)
            {
                this.SelectedItem = this.listItems[i];
            }
            return;
        }

        public GridEXValueListItem SelectedItem
        {
            get { return this.selectedItem; }
            set 
            {
                // Scrolls so the new selection is visible: above the view it becomes the top row,
                // and below the last drawn row it becomes the eighth row. Example: selecting index
                // 20 with rows 5 to 12 visible sets TopIndex to 13.
                if (value != this.selectedItem)
                {
                    this.selectedItem = value;
                    if (this.selectedItem != null)
                    {
                        int index = this.listItems.IndexOf(this.selectedItem);
                        if (index < this.topIndex)
                            this.TopIndex = index;
                        else if (index > this.itemHovered)
                            this.TopIndex = index - 7;
                    }
                    Invalidate();
                }
            }
        }

        private void SelectItemByIndex(int selectedIndex)
        {
            if (listItems == null)
                return;
            // Clamps the index into the list; an empty list clamps it to -1, which is then
            // skipped.
            if (selectedIndex < 0)
                selectedIndex = 0;
            if (selectedIndex > listItems.Count -1)
                selectedIndex = listItems.Count - 1;
            
            if (selectedIndex != -1)
                this.SelectedItem = listItems[selectedIndex];
        }

        /// <summary>
        /// Handles navigation keys while the list is open and returns true when a key was consumed.
        /// Page keys move seven rows and Up or Down one row. End passes Count and relies on
        /// clamping to reach the last item. Enter, F4 and Alt+Up accept, and Escape cancels.
        /// </summary>
        internal virtual bool DropedProcessDialogKey(Keys keyData)
        {
            int index;
            switch (keyData)
            {
                case Keys.PageUp:
                    if (this.selectedItem == null)
                        index = 0;
                    else
                        index = this.listItems.IndexOf(this.selectedItem) - 7;
                    SelectItemByIndex(index);
                    break;
                case Keys.PageDown:
                    if (this.selectedItem == null)
                        index = 0;
                    else
                        index = this.listItems.IndexOf(this.selectedItem) + 7;
                    SelectItemByIndex(index);
                    break;
                case Keys.Down:
                    index = this.listItems.IndexOf(this.selectedItem) + 1;
                    SelectItemByIndex(index);
                    break;
                case Keys.Up:
                    index = this.listItems.IndexOf(this.selectedItem) - 1;
                    SelectItemByIndex(index);
                    break;
                case Keys.Home:
                    SelectItemByIndex(0);
                    break;
                case Keys.End:
                    if (this.listItems != null)
                        SelectItemByIndex(this.listItems.Count);
                    break;
                case Keys.Enter:
                case Keys.F4:
                case Keys.Alt | Keys.Up:
                    if (this.DropDown)
                        UnDrop(false);
                    break;
                case Keys.Escape:
                    if (this.DropDown)
                        UnDrop(true);
                    break;
                default:
                    return false;
            }
            return true;
        }

        internal GridEXFormatStyle SelectedStyle
        {
            get
            {
                // Created on first use from the predefined selected style when none has been
                // assigned.
                if (this._selectedStyle == null)
                    this._selectedStyle = new GridEXFormatStyle(PredefinedStyle.SelectedFormatStyle);
                return this._selectedStyle;
            }
            set
            {
                this._selectedStyle = value;
            }
        }
    }
}
