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

    internal class GalleryLayoutItem : JNSBO, JNSL, JNSR
    {
        private int columns;
        private IList<JNSI> items;
        private Gallery gallery;
        private int itemWidth;
        private int itemHeight;
        private Rectangle itemsBounds;
        private JNSDE pushedButton;
        private JNSDE hotButton;
        private JNSDE scrollUpButton;
        private JNSDE scrollDownButton;
        private JNSDE expandButton;
        private int scrollPosition;
        private Timer scrollTimer;
        private int maxScrollPosition;
        private Rectangle galleryBounds;
        private Ribbon ribbon;
        private JNSI hotItem;
        internal bool collapseWhenEmpty;

        public GalleryLayoutItem(Gallery gallery, JNSC owner, JNSI itemOwner, int maxColumns) : base(gallery, owner, itemOwner)
        {
            this.gallery = gallery;
            this.scrollPosition = 0;
            if (this.gallery != null)
            {
                this.scrollPosition = this.gallery.g;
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
            base.b = (gallery.Text.IndexOf(global::a.bjq("ᒉ")) <= 0);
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
                if (this.columns >= this.gallery.b())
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

        private void RecalculateLayout()
        {
            System.Drawing.Graphics graphics = this.ribbon.CreateGraphics();
            JNST textRenderer = new JNST(!base.a().UseCompatibleTextRendering);
            this.ComputeLayout(graphics, textRenderer, this.me.Left, this.me.Top, this.me.Width, this.me.Height);
            graphics.Dispose();
        }

        internal void EnsureVisible(GalleryItem galleryItem)
        {
            if (this.items != null)
            {
                JNSBD found = null;
                foreach (JNSBD layoutItem in this.items)
                {
                    if (layoutItem.a() == galleryItem)
                    {
                        found = layoutItem;
                        break;
                    }
                }
                if (found != null)
                {
                    int visibleRows = (this.itemsBounds.Height / this.itemHeight);
                    this.ScrollPosition = (found.afz - (visibleRows - 1));
                }
            }
        }

        public override bool Active
        {
            get
            {
                return base.Active;
            }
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

        public JNSDE HotButton
        {
            get
            {
                return this.hotButton;
            }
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
                        if (base.a().FocusItem != this)
                        {
                            base.a().FocusItem = null;
                        }
                    }
                }
            }
        }

        internal JNSI HotItem
        {
            get
            {
                return this.hotItem;
            }
            set
            {
                if (this.hotItem != value)
                {
                    if (this.hotItem != null)
                    {
                        this.hotItem.b();
                        this.hotItem.Hot = false;
                        if (this.hotItem.a() is JNSF)
                        {
                            ((JNSF)this.hotItem.a()).InvokeMouseLeave();
                        }
                    }
                    if ((value != null) && (value.a() is JNSF))
                    {
                        ((JNSF)value.a()).InvokeMouseEnter();
                    }
                    this.hotItem = value;
                    if (this.hotItem != null)
                    {
                        this.hotItem.Hot = true;
                    }
                    if (base.a().Ribbon != null)
                    {
                        base.a().Ribbon.d(this.hotItem);
                    }
                }
            }
        }

        public JNSDE PushedButton
        {
            get
            {
                return this.pushedButton;
            }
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
                        this.gallery.g = this.scrollPosition;
                    }
                    this.RecalculateLayout();
                    this.Invalidate();
                }
            }
        }

        private Size GetImageSize(GalleryItem item)
        {
            bool hasImage = JNSBH.a(item.Icon, item.Image, this.gallery.ImageList, item.ImageIndex, item.ImageKey);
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

        protected virtual int GetItemWidth(System.Drawing.Graphics graphics, JNST textRenderer, System.Drawing.Font font)
        {
            if (this.gallery.ItemsWidth > 0)
            {
                return this.gallery.ItemsWidth;
            }
            System.Drawing.Size largeImageSize = base.a().LargeImageSize;
            int width = largeImageSize.Width;
            bool textAboveOrBelow = ((this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText) || (this.gallery.ItemsTextImageRelation == TextImageRelation.TextAboveImage));
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                int currentWidth = 0;
                System.Drawing.Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    currentWidth = imageSize.Width + 4;
                }
                if ((item.Text.Length > 0) && (item.b() != CommandStyle.Image))
                {
                    int textWidth = ((int)textRenderer.a(graphics, item.Text, item.ForegroundStyle, font, 0, 0).Width) + 3;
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
                return base.a().LargeImageSize.Width;
            }
            return width;
        }

        protected virtual int GetItemHeight(System.Drawing.Graphics graphics, JNST textRenderer, System.Drawing.Font font)
        {
            if (this.gallery.ItemsHeight > 0)
            {
                return this.gallery.ItemsHeight;
            }
            if (this.gallery.GalleryItems.Count == 0)
            {
                return base.a().LargeImageSize.Height;
            }
            bool textAboveOrBelow = ((this.gallery.ItemsTextImageRelation == TextImageRelation.ImageAboveText) || (this.gallery.ItemsTextImageRelation == TextImageRelation.TextAboveImage));
            int height = base.a().SmallItemHeight;
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                int currentHeight = 0;
                Size imageSize = this.GetImageSize(item);
                if (!imageSize.IsEmpty)
                {
                    currentHeight = imageSize.Height + 4;
                }
                if ((item.Text.Length > 0) && (item.b() != CommandStyle.Image))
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

        public bool CanShrink(bool force)
        {
            if (this.IsCollapsed)
            {
                return false;
            }
            if (this.columns > this.gallery.b())
            {
                return true;
            }
            if (force)
            {
                return true;
            }
            return false;
        }

        public void LayoutScrollButtons()
        {
            if (this.scrollUpButton == null)
            {
                this.scrollUpButton = new JNSDE(this.ribbon, JNSDE.ScrollButtonType.ScrollUp);
            }
            if (this.scrollDownButton == null)
            {
                this.scrollDownButton = new JNSDE(this.ribbon, JNSDE.ScrollButtonType.ScrollDown);
            }
            if (this.expandButton == null)
            {
                this.expandButton = new JNSDE(this.ribbon, JNSDE.ScrollButtonType.Expand);
            }
            int buttonHeight = this.galleryBounds.Height / 3;
            int remainder = this.galleryBounds.Height % 3;
            int y = this.galleryBounds.Top;
            int x = this.galleryBounds.Right - 15;
            Rectangle bounds = new Rectangle(x, y, 15, buttonHeight);
            if (remainder > 0)
            {
                bounds.Height += 1;
                y++;
                remainder--;
            }
            this.scrollUpButton.me = bounds;
            y += buttonHeight;
            bounds = new Rectangle(x, y, 15, buttonHeight);
            if (remainder > 0)
            {
                bounds.Height += 1;
                y++;
                remainder--;
            }
            this.scrollDownButton.me = bounds;
            y += buttonHeight;
            bounds = new Rectangle(x, y, 15, buttonHeight);
            this.expandButton.me = bounds;
        }

        public override void CalculateFullItemWidth(System.Drawing.Graphics graphics, JNST textRenderer, System.Drawing.Font font)
        {
            this.items = new List<JNSI>();
            foreach (GalleryItem item in this.gallery.GalleryItems)
            {
                if (item.ItemType == GalleryItemType.Item)
                {
                    this.items.Add(new JNSBD(item, base.a(), this, false));
                }
            }
            this.itemWidth = this.GetItemWidth(graphics, textRenderer, font);
            this.itemHeight = this.GetItemHeight(graphics, textRenderer, font);
            if (this.items.Count == 0)
            {
                if (this.ribbon != null)
                {
                    base.mj = this.ribbon.u().Height;
                }
                else
                {
                    base.mj = 48;
                }
                if (this.IsCollapsed)
                {
                    base.CalculateFullItemWidth(graphics, textRenderer, font);
                }
                base.mm = base.mj;
            }
            else
            {
                if (this.IsCollapsed)
                {
                    base.CalculateFullItemWidth(graphics, textRenderer, font);
                }
                else
                {
                    base.mj = (((this.itemWidth * this.columns) + 15) + 4);
                }
                base.mm = base.mj;
            }
        }

        public override void ComputeLayout(System.Drawing.Graphics graphics, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            if (width == 0)
            {
                base.me = Rectangle.Empty;
                this.LayoutScrollButtons();
            }
            else
            {
                bool scrollToSelection = false;
                if (this.scrollPosition == -1)
                {
                    scrollToSelection = true;
                    this.scrollPosition = 0;
                }
                if (!this.IsCollapsed)
                {
                    this.columns = this.gallery.MaxGalleryColumns;
                    if ((this.columns <= 0) && (this.itemWidth > 0))
                    {
                        this.columns = width / this.itemWidth;
                    }
                    base.me = new Rectangle(left, top, width, itemHeight);
                    this.galleryBounds = new Rectangle(left, top + 3, width, itemHeight - 6);
                    this.itemsBounds = new Rectangle(left + 2, top + 5, width - 4 - 15, base.me.Height - 10);
                    int x = this.itemsBounds.X;
                    int y = this.itemsBounds.Y;
                    y -= this.scrollPosition * this.itemHeight;
                    int right = left + width - 15 - 2;
                    this.LayoutScrollButtons();
                    int row = 1;
                    foreach (JNSBD layoutItem in this.items)
                    {
                        if ((x + this.itemWidth) > right)
                        {
                            y += this.itemHeight;
                            x = this.itemsBounds.X;
                            row++;
                        }
                        layoutItem.ComputeLayout(graphics, textRenderer, x, y, this.itemWidth, this.itemHeight);
                        layoutItem.f = this.f;
                        layoutItem.afz = row - 1;
                        x += this.itemWidth;
                    }
                    int visibleRows = this.itemsBounds.Height / this.itemHeight;
                    if (visibleRows < 1)
                    {
                        visibleRows = 1;
                    }
                    this.maxScrollPosition = row - visibleRows;
                    if (scrollToSelection && (this.gallery.SelectedItem != null))
                    {
                        this.EnsureVisible(this.gallery.SelectedItem);
                    }
                    this.scrollUpButton.mg = (this.scrollPosition != 0);
                    this.scrollDownButton.mg = this.scrollPosition < this.maxScrollPosition;
                }
                else
                {
                    base.ComputeLayout(graphics, textRenderer, left, top, width, itemHeight);
                }
            }
        }

        internal JNSI GetItemAt(int x, int y)
        {
            if (this.items != null)
            {
                foreach (JNSI item in this.items)
                {
                    if (item.me.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public override void Paint(System.Drawing.Graphics g, JNST textRenderer, JNSAT colorScheme, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Rectangle clipRectangle)
        {
            if (this.IsCollapsed)
            {
                base.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
            }
            else
            {
                System.Drawing.Color backColor = colorScheme.ar;
                if (base.Hot)
                {
                    backColor = colorScheme.@as;
                }
                using (Brush brush = new SolidBrush(backColor))
                {
                    g.FillRectangle(brush, this.galleryBounds);
                }
                using (Pen pen = new Pen(colorScheme.at))
                {
                    JNSBH.a(g, pen, this.galleryBounds);
                }
                switch (this.gallery.ItemsTextAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        textRenderer.b(StringAlignment.Near);
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        textRenderer.b(StringAlignment.Far);
                        break;

                    default:
                        textRenderer.b(StringAlignment.Center);
                        break;
                }
                switch (this.gallery.ItemsTextAlignment)
                {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.TopLeft:
                        textRenderer.a(StringAlignment.Near);
                        break;

                    case ContentAlignment.BottomRight:
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                        textRenderer.a(StringAlignment.Far);
                        break;

                    default:
                        textRenderer.a(StringAlignment.Center);
                        break;
                }
                System.Drawing.Region clipRegion = new Region(this.itemsBounds);
                System.Drawing.Region oldClip = g.Clip;
                g.Clip = clipRegion;
                foreach (JNSI item in this.items)
                {
                    Rectangle visibleBounds = Rectangle.Intersect(this.itemsBounds, item.me);
                    if ((visibleBounds.Width > 0) && (visibleBounds.Height > 0))
                    {
                        item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
                    }
                }
                clipRegion.Dispose();
                g.Clip = oldClip;
                this.scrollUpButton.a(g, colorScheme);
                this.scrollDownButton.a(g, colorScheme);
                this.expandButton.a(g, colorScheme);
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.IsCollapsed)
            {
                base.OnMouseMove(e);
            }
            else
            {
                JNSDE button = this.GetScrollButtonAt(e.X, e.Y);
                this.HotButton = button;
                if ((button != null))
                {
                    this.HotItem = null;
                }
                else
                {
                    JNSI item = this.GetItemAt(e.X, e.Y);
                    this.HotItem = item;
                    if (item != null)
                    {
                        item.OnMouseMove(e);
                    }
                }
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.IsCollapsed)
            {
                base.OnMouseUp(e);
            }
            else
            {
                this.PushedButton = null;
                JNSI item = this.GetItemAt(e.X, e.Y);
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
                JNSDE button = this.GetScrollButtonAt(e.X, e.Y);
                if ((e.Button == MouseButtons.Left))
                {
                    this.PushedButton = button;
                }
                if (button == null)
                {
                    JNSI item = this.GetItemAt(e.X, e.Y);
                    base.a().MouseDownItem = item;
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
                    if ((this.ribbon != null))
                    {
                        ((JNSC)this.ribbon).ShowQuickCustomizeMenu(base.a());
                    }
                }
            }
        }

        internal JNSDE GetScrollButtonAt(int x, int y)
        {
            if (this.scrollUpButton != null && this.scrollUpButton.me.Contains(x, y))
            {
                return this.scrollUpButton;
            }
            if (this.scrollDownButton != null && this.scrollDownButton.me.Contains(x, y))
            {
                return this.scrollDownButton;
            }
            if (this.expandButton != null && this.expandButton.me.Contains(x, y))
            {
                return this.expandButton;
            }
            return null;
        }

        public void PressScrollButton(JNSDE button)
        {
            if (button.mg)
            {
                button.Pushed = true;
                switch (button.a())
                {
                    case JNSDE.ScrollButtonType.ScrollUp:
                        this.ScrollPosition = this.ScrollPosition - 1;
                        this.StartScrollTimer();
                        break;

                    case JNSDE.ScrollButtonType.ScrollDown:
                        this.ScrollPosition = this.ScrollPosition + 1;
                        this.StartScrollTimer();
                        break;

                    case JNSDE.ScrollButtonType.Expand:
                        this.DropDown(false);
                        break;

                    default:
                        break;
                }
            }
        }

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
            this.scrollTimer.Interval = 100;
            if (this.pushedButton != null)
            {
                if (this.pushedButton.a() == JNSDE.ScrollButtonType.ScrollUp)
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
            if (((DropDownCommand)this.gallery).c())
            {
                if (this.IsCollapsed)
                {
                    base.DropDown(selectFirstItem);
                }
                else
                {
                    JNSC control = base.a().ParentControl as JNSC;
                    if ((control == null) && (base.a() is Ribbon))
                    {
                        control = (Ribbon)base.a();
                    }
                    JNSO dropDown = new JNSO(control, this.gallery.Commands, null, this.gallery);
                    System.Drawing.Point location;
                    if (control != null)
                    {
                        location = control.PointToScreen(base.me.Location);
                    }
                    else
                    {
                        location = base.a().PointToScreen(base.me.Location);
                    }
                    dropDown.pj = base.me.Size;
                    dropDown.b((this.itemsBounds.Width / this.itemWidth));
                    dropDown.ns = selectFirstItem;
                    dropDown.a(location);
                    this.PushedButton = null;
                }
            }
        }

        bool JNSL.SelectLastItem()
        {
            base.a().ActiveInputItem = this;
            return true;
        }

        bool JNSL.SelectFirstItem()
        {
            base.a().ActiveInputItem = this;
            return true;
        }

        bool JNSL.MoveNext(JNSI selectedItem)
        {
            return ((JNSL)this).MoveRight(selectedItem);
        }

        bool JNSL.MovePrevious(JNSI selectedItem)
        {
            return ((JNSL)this).MoveLeft(selectedItem);
        }

        bool JNSL.MoveRight(JNSI selectedItem)
        {
            if (selectedItem == null)
            {
                return ((JNSL)this).SelectFirstItem();
            }
            return (this.ms is JNSL) && ((JNSL)this.ms).MoveRight(this);
        }

        bool JNSL.MoveLeft(JNSI selectedItem)
        {
            if (selectedItem == null)
            {
                return ((JNSL)this).SelectLastItem();
            }
            return (this.ms is JNSL) && ((JNSL)this.ms).MoveLeft(this);
        }

        bool JNSL.MoveDown(JNSI selectedItem)
        {
            return (this.ms is JNSL) && ((JNSL)this.ms).MoveDown(this);
        }

        bool JNSL.MoveUp(JNSI selectedItem)
        {
            return (this.ms is JNSL) && ((JNSL)this.ms).MoveUp(this);
        }

        CommandBase JNSL.GetCommandAt(int x, int y)
        {
            if (this.me.Contains(x, y))
            {
                JNSI item = this.GetItemAt(x, y);
                if (item != null)
                {
                    return item.a();
                }
                return base.a();
            }
            return null;
        }

        JNSI JNSL.GetCommandLayoutItem(CommandBase command)
        {
            foreach (JNSI item in this.items)
            {
                if (item.a() == command)
                {
                    return item;
                }
            }
            return null;
        }

        void JNSL.AddKeyTips(System.Drawing.Graphics g, JNST textRenderer, System.Drawing.Font font, IList<JNSAG> keyTips, bool showToolTip)
        {
            JNSE keyTipOwner = this.gallery;
            if (keyTipOwner.HasKeyTip)
            {
                JNSAF keyTipWindow = new JNSAF(font, base.a().UseCompatibleTextRendering, keyTipOwner.KeyTip, this.ribbon.ft);
                keyTipWindow.b(true);
                keyTipWindow.vy = this.gallery.IsEnabled;
                keyTipWindow.a(base.a().ParentControl, base.a().ParentControl.PointToScreen(this.GetKeyTipLocation(g, textRenderer, font, keyTipOwner.KeyTip)));
                JNSAG keyTip = new JNSAG(keyTipOwner.KeyTip, this.gallery, this, keyTipWindow, keyTipWindow.vy);
                keyTips.Add(keyTip);
            }
        }

        void JNSL.RemoveControls()
        {
            if (((base.a() != null) && (base.a().ParentControl != null)))
            {
                foreach (JNSI item in this.items)
                {
                    if (item is JNSAK)
                    {
                        Control control = ((JNSAK)item).a();
                        if (base.a().ParentControl.Controls.Contains(control))
                        {
                            base.a().ParentControl.Controls.Remove(control);
                        }
                    }
                    else if (item is JNSL)
                    {
                        ((JNSL)item).RemoveControls();
                    }
                }
            }
        }

        void JNSR.DropDown(bool selectFirstItem)
        {
            this.DropDown(selectFirstItem);
        }

        public override Point GetKeyTipLocation(System.Drawing.Graphics g, JNST textRenderer, System.Drawing.Font font, string keyTip)
        {
            if (this.expandButton != null)
            {
                int x = this.expandButton.me.X + 8;
                int y = this.expandButton.me.Bottom - 3;
                return new Point(x, y);
            }
            return base.GetKeyTipLocation(g, textRenderer, font, keyTip);
        }
    }
}
