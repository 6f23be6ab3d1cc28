/*
 * Builds, sizes, paints and navigates the column of items shown for a backstage menu's visible
 * commands. CalculateFullItemWidth rebuilds CommandLayoutItems from the menu's commands and must
 * run before ComputeLayout and Paint, which stack and draw that list. Two selections are kept
 * apart: the Owner's SelectedItem, read and written through the a() pair, holds the current
 * backstage tab, while the base class's selected child holds the hover or keyboard highlight.
 * Mouse handlers and SelectNext/SelectPrevious move both. In design mode the panel appends a
 * designer add item, draws dotted frames around designer-selected commands and accepts new
 * commands through ICommandLayout.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Child hit-testing and selected-child tracking come from ContainerItem; ICommandLayout lets
    /// the designer add item query and extend the menu's commands.
    /// </summary>
    internal class BackstageItemsPanel : ContainerItem, ICommandLayout
    {
        private global::Janus.Windows.Ribbon.BackstageMenu backstageMenu;
        /// <summary>
        /// When true, the next CalculateFullItemWidth highlights the first layout item if nothing
        /// is highlighted, then clears the flag.
        /// </summary>
        internal bool nm;

        public BackstageItemsPanel(BackstageMenu backStageMenu, ICommandHost owner) : base(null, owner, null)
        {
            this.backstageMenu = backStageMenu;
            // The Ribbon is taken from the menu so that the design-mode checks and color-scheme
            // lookups below have a source.
            this.Ribbon = backStageMenu.Ribbon;
        }

        /// <summary>
        /// Reads the current backstage tab from the Owner; with no Owner there is no current tab
        /// and null is returned.
        /// </summary>
        [SpecialName]
        public LayoutItem a()
        {
            if (((LayoutItem) this).Owner != null)
            {
                return ((LayoutItem) this).Owner.SelectedItem;
            }
            return null;
        }

        /// <summary>
        /// Sets the current tab on the Owner; the call does nothing when there is no Owner.
        /// </summary>
        [SpecialName]
        public void a(LayoutItem g)
        {
            if (((LayoutItem) this).Owner != null)
            {
                ((LayoutItem) this).Owner.SelectedItem = g;
            }
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // The list is rebuilt from scratch on every call, so items from earlier passes are
            // dropped.
            this.CommandLayoutItems = new List<LayoutItem>();
            LayoutItem item = null;
            int val = 0;
            LayoutItem j = null;
            foreach (global::Janus.Windows.Ribbon.CommandBase base2 in this.backstageMenu.Commands)
            {
                if (base2.Visible)
                {
                    item = this.CreateLayoutItem(base2);
                    if (base2 is BackstageTab)
                    {
                        // Only the first visible tab is remembered; it becomes the default current
                        // tab further down.
                        if (j == null)
                        {
                            j = item;
                        }
                    }
                    item.CalculateFullItemWidth(g, textRenderer, font);
                    // The panel is as wide as its widest item.
                    val = Math.Max(item.Width, val);
                    this.CommandLayoutItems.Add(item);
                }
            }
            if ((this.nm && (this.CommandLayoutItems.Count > 0)) && (base.GetSelectedChild() == null))
            {
                base.SetSelectedChild(this.CommandLayoutItems[0]);
                this.nm = false;
            }
            // The designer add item goes last, after every command item, and counts toward the
            // width.
            if (this.Ribbon.IsInDesignMode)
            {
                BackstageNewCommandDesignerItem jnsap = new BackstageNewCommandDesignerItem(this.Ribbon, this);
                jnsap.CalculateFullItemWidth(g, textRenderer, font);
                val = Math.Max(jnsap.Width, val);
                this.CommandLayoutItems.Add(jnsap);
            }
            // Falls back to the first visible tab when no tab is current; if the menu has no
            // visible tab, j is null and there is still no current tab.
            if (this.a() == null)
            {
                this.a(j);
            }
            // Example: items exist but all measure 0 wide, so the width falls back to 150; with no
            // items outside design mode the panel collapses to width 0 and returns early.
            if (val == 0)
            {
                if (this.Ribbon.IsInDesignMode || (this.CommandLayoutItems.Count > 0))
                {
                    val = 150;
                }
                else
                {
                    this.Width = 0;
                    this.AssignItemWidth(0);
                    return;
                }
            }
            // Adds 12 pixels to the widest item: a widest item of 138 gives a panel width of 150.
            this.Width = val + 12;
            this.AssignItemWidth(this.Width);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int barHeight)
        {
            int num = left;
            // Items are stacked from 6 pixels below the panel top, all starting at the panel's
            // left edge.
            int num2 = top + 6;
            if (this.CommandLayoutItems != null)
            {
                foreach (LayoutItem jnsw in this.CommandLayoutItems)
                {
                    // Row height is GetAdjustedHeight of the item, given SmallItemHeight times
                    // MaxItemRows, plus 4.
                    int num3 = this.GetAdjustedHeight(jnsw, ((LayoutItem) this).Owner.SmallItemHeight * ((LayoutItem) this).Owner.MaxItemRows) + 4;
                    jnsw.ComputeLayout(g, textRenderer, num, num2, width, num3);
                    // The minimum is applied after the item is laid out, so the item keeps its own
                    // height but the next row still moves down by at least SmallItemHeight + 4,
                    // plus a 2-pixel gap. Example: SmallItemHeight 22 and an adjusted height of 10
                    // give the item 14 pixels, and the next row starts 28 pixels lower.
                    if (num3 < (((LayoutItem) this).Owner.SmallItemHeight + 4))
                    {
                        num3 = ((LayoutItem) this).Owner.SmallItemHeight + 4;
                    }
                    num2 += num3 + 2;
                }
            }
            // The panel's bounds span the whole bar height, not only the height of the stacked
            // items.
            this.areaBounds = new Rectangle(left, top, this.Width, barHeight);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            LayoutItem item = this.GetChildAt(e.X, e.Y);
            // Pressing a tab makes it the current tab; any other hit, or a miss, is recorded as
            // the Owner's MouseDownItem, which OnMouseMove compares against.
            if ((item != null) && (item.CommandType == Janus.Windows.Ribbon.CommandType.BackstageTab))
            {
                this.a(item);
            }
            else
            {
                ((LayoutItem) this).Owner.MouseDownItem = item;
            }
            if (item != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only the left button shows an item as pushed, but every button is forwarded
                    // to the item.
                    item.Pushed = true;
                }
                item.OnMouseDown(e);
                // In design mode a click also selects the item's command in the designer.
                if (((this.Ribbon != null) && this.Ribbon.IsInDesignMode) && (item.Command != null))
                {
                    this.Ribbon.SelectComponentInDesigner((Component) item.Command);
                }
            }
            else
            {
                ((LayoutItem) this).Owner.MouseDownItem = this;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            LayoutItem item = this.GetChildAt(e.X, e.Y);
            // While a button is held and the pointer is over something other than the pressed
            // item, the highlight is cleared.
            if ((e.Button != MouseButtons.None) && (item != ((LayoutItem) this).Owner.MouseDownItem))
            {
                base.SetSelectedChild((LayoutItem) null);
            }
            else
            {
                base.SetSelectedChild(item);
                if (item != null)
                {
                    item.OnMouseMove(e);
                }
                else if (this.Ribbon != null)
                {
                    // Over empty panel space, the super tip is hidden.
                    this.Ribbon.ShowSuperTip(null);
                }
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            LayoutItem item = this.GetChildAt(e.X, e.Y);
            if (item != null)
            {
                item.OnMouseUp(e);
            }
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            this.PaintBackground(g, colorScheme, this.areaBounds);
            // The caller's foreColor is ignored: items are drawn in black, or in white under a
            // dark scheme.
            foreColor = Color.Black;
            if ((this.Ribbon != null) && this.Ribbon.IsDarkScheme())
            {
                foreColor = Color.White;
            }
            foreach (LayoutItem jnsw in this.CommandLayoutItems)
            {
                // Only items that intersect the clip rectangle are painted, and each receives the
                // full clip rectangle.
                Rectangle rectangle = Rectangle.Intersect(clipRectangle, jnsw.areaBounds);
                if ((rectangle.Width > 0) && (rectangle.Height > 0))
                {
                    jnsw.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
                }
            }
            if ((this.Ribbon != null) && this.Ribbon.IsInDesignMode)
            {
                // Designer selection frames are drawn last so that they sit on top of the items.
                this.a(g);
            }
        }

        /// <summary>
        /// For each designer-selected component that is a CommandBase, draws a dotted frame around
        /// the first layout item whose Component is that component.
        /// </summary>
        protected void a(Graphics g)
        {
            if (this.Ribbon.Site != null)
            {
                ISelectionService service = (ISelectionService) this.Ribbon.Site.GetService(typeof(ISelectionService));
                if (service != null)
                {
                    foreach (Component component in service.GetSelectedComponents())
                    {
                        if (component is CommandBase)
                        {
                            foreach (LayoutItem jnsw in this.CommandLayoutItems)
                            {
                                if (jnsw.Component == component)
                                {
                                    this.DrawSelectionFrame(g, jnsw.areaBounds, DashStyle.Dot);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DrawSelectionFrame(Graphics g, Rectangle r, DashStyle dashStyle)
        {
            Pen pen = new Pen(Color.Black) { DashStyle = dashStyle };
            // Very flat bounds still get a visible frame: a rectangle at Y 100 with height 0
            // becomes Y 98 with height 4.
            if (r.Height <= 4)
            {
                r.Y -= 2;
                r.Height = 4;
            }
            RibbonUtilities.DrawRectangleCorner(g, pen, r);
            pen.Dispose();
        }

        /// <summary>
        /// Only small buttons, large buttons and backstage tabs get layout items; every other
        /// command type yields null.
        /// </summary>
        public override LayoutItem CreateLayoutItem(global::Janus.Windows.Ribbon.CommandBase command)
        {
            switch (command.CommandType)
            {
                case Janus.Windows.Ribbon.CommandType.SmallButton:
                case Janus.Windows.Ribbon.CommandType.LargeButton:
                    return new ButtonItem(command, ((LayoutItem) this).Owner, this);

                case Janus.Windows.Ribbon.CommandType.BackstageTab:
                    return new BackstageTabItem((BackstageTab) command, ((LayoutItem) this).Owner, this);
            }
            return null;
        }

        // The designer's add item (BackstageNewCommandDesignerItem) drops new commands into the panel: the kinds it lays out.
        bool ICommandLayout.CanAddCommand(CommandType commandType)
        {
            return commandType == Janus.Windows.Ribbon.CommandType.SmallButton
                || commandType == Janus.Windows.Ribbon.CommandType.LargeButton
                || commandType == Janus.Windows.Ribbon.CommandType.BackstageTab;
        }

        void ICommandLayout.AddNewCommand(CommandBase command, bool editItem)
        {
            this.AddNewCommand(command, editItem);
        }

        Point ICommandLayout.PointToScreen(Point clientPoint)
        {
            // Without an Owner the point is returned unchanged, as if client and screen
            // coordinates were the same.
            return ((LayoutItem) this).Owner != null ? ((LayoutItem) this).Owner.PointToScreen(clientPoint) : clientPoint;
        }

        Control ICommandLayout.Control
        {
            get { return ((LayoutItem) this).Owner != null ? ((LayoutItem) this).Owner.ParentControl : null; }
        }

        ImageList ICommandLayout.DesingerImageList
        {
            get { return this.Ribbon != null ? this.Ribbon.ImageList : null; }
        }

        internal void AddNewCommand(CommandBase command, bool editItem)
        {
            if (this.backstageMenu != null)
            {
                if (this.Ribbon != null)
                {
                    // The designer is told the menu is about to change before the command is added
                    // to its Commands collection.
                    this.Ribbon.RaiseComponentChanging(this.backstageMenu, "Add");
                }
                this.backstageMenu.Commands.Add(command);
            }
        }

        private void PaintBackground(Graphics g, RibbonColors colorScheme, Rectangle bounds)
        {
            Color color = Color.Empty;
            Color color2 = Color.Empty;
            // Both gradient colors stay Color.Empty for any scheme not listed here.
            switch (this.Ribbon.EffectiveOfficeColorScheme)
            {
                case OfficeColorScheme.Custom:
                    {
                        Color baseColor = this.Ribbon.EffectiveOfficeCustomColor;
                        // The custom scheme derives both gradient colors by blending its base
                        // color with white, at weights 0.43 and 0.6.
                        color = RibbonUtilities.BlendColors(baseColor, Color.White, 0.43f);
                        color2 = RibbonUtilities.BlendColors(baseColor, Color.White, 0.6f);
                        break;
                    }
                case OfficeColorScheme.Blue:
                    color = Color.FromArgb(0xed, 0xf5, 0xfc);
                    color2 = Color.FromArgb(0xc3, 0xd4, 0xeb);
                    break;

                case OfficeColorScheme.Silver:
                    color = Color.FromArgb(0xfb, 0xfc, 0xfd);
                    color2 = Color.FromArgb(0xe0, 0xe3, 0xe7);
                    break;

                case OfficeColorScheme.Black:
                    color = Color.FromArgb(0x71, 0x71, 0x71);
                    color2 = Color.FromArgb(0x3a, 0x3a, 0x3a);
                    break;
            }
            Rectangle rect = bounds;
            // The gradient is computed over the bounds stretched to a fixed minimum height, while
            // the fill covers areaBounds.
            rect.Height = Math.Max(bounds.Height, 0x1e5);
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                Brush brush = new LinearGradientBrush(rect, color, color2, LinearGradientMode.Vertical);
                try
                {
                    g.FillRectangle(brush, this.areaBounds);
                }
                finally
                {
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }
                // Six one-pixel vertical lines are drawn inward from the right edge, each in
                // colorScheme.H with its alpha taken from the table in order.
                for (int j = 0; j < 6; j++)
                {
                    Pen pen = new Pen(Color.FromArgb(new int[] { 0x41, 0x25, 30, 0x16, 13, 4 }[j], colorScheme.H));
                    try
                    {
                        g.DrawLine(pen, (bounds.Right - 1) - j, bounds.Y, (bounds.Right - 1) - j, bounds.Bottom - 1);
                    }
                    finally
                    {
                        if (pen != null)
                        {
                            pen.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the highlight forward. The search starts after the highlighted child, or else
        /// after the current tab, or else at 0. A trailing separator is excluded and the search
        /// wraps to 0 past the end. Separators are skipped, and a gallery is taken only when its
        /// SelectFirstItem returns true. A chosen tab also becomes the current tab, and focus moves
        /// to the Owner's parent control.
        /// </summary>
        public virtual void SelectNext()
        {
            if (this.CommandLayoutItems == null)
            {
                return;
            }
            int index = 0;
            if (base.GetSelectedChild() != null)
            {
                // IndexOf returns -1 for an item not in the list, which makes the start index 0.
                index = this.CommandLayoutItems.IndexOf(base.GetSelectedChild()) + 1;
            }
            else if (this.a() != null)
            {
                index = this.CommandLayoutItems.IndexOf(this.a()) + 1;
            }
            int count = this.CommandLayoutItems.Count;
            if (count <= 0)
            {
                return;
            }
            LayoutItem jnsw = this.CommandLayoutItems[count - 1];
            if (jnsw.CommandType == Janus.Windows.Ribbon.CommandType.Separator)
            {
                count--;
            }
            // Example: five items ending in a separator give a count of 4; with index 3
            // highlighted the start becomes 4, which is past 3, so the search wraps to 0.
            if (index > (count - 1))
            {
                index = 0;
            }
            for (int i = index; i < count; i++)
            {
                LayoutItem item = this.CommandLayoutItems[i];
                if (item.CommandType != Janus.Windows.Ribbon.CommandType.Separator)
                {
                    if ((item.CommandType != Janus.Windows.Ribbon.CommandType.Gallery) || ((MenuGalleryItem) item).SelectFirstItem())
                    {
                        if (item.CommandType == Janus.Windows.Ribbon.CommandType.BackstageTab)
                        {
                            this.a(item);
                            if ((((LayoutItem) this).Owner != null) && (((LayoutItem) this).Owner.ParentControl != null))
                            {
                                RibbonUtilities.SetFocus(((LayoutItem) this).Owner.ParentControl);
                            }
                        }
                        base.SetSelectedChild(this.CommandLayoutItems[i]);
                        return;
                    }
                }
                else if (index == (count - 1))
                {
                    // When the start index is the last position and that item is a separator, the
                    // highlight is cleared and the panel repainted.
                    base.SetSelectedChild((LayoutItem) null);
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Moves the highlight backward. The search starts before the highlighted child, or else
        /// before the current tab, or else at the last item. Separators are skipped, and a chosen
        /// tab becomes current and takes focus as in SelectNext.
        /// </summary>
        public virtual void SelectPrevious()
        {
            if (this.CommandLayoutItems == null)
            {
                return;
            }
            int index = -1;
            if (base.GetSelectedChild() != null)
            {
                index = this.CommandLayoutItems.IndexOf(base.GetSelectedChild()) - 1;
            }
            else if (this.a() != null)
            {
                index = this.CommandLayoutItems.IndexOf(this.a()) - 1;
            }
            int count = this.CommandLayoutItems.Count;
            if (count <= 0)
            {
                return;
            }
            // Example: with the first item highlighted the start index is -1, which wraps to the
            // last index.
            if (index < 0)
            {
                index = this.CommandLayoutItems.Count - 1;
            }
            int num3 = 0;
            for (int i = index; i >= 0; i--)
            {
                num3 = i;
                LayoutItem jnsw = this.CommandLayoutItems[i];
                if (jnsw.CommandType == Janus.Windows.Ribbon.CommandType.Separator)
                {
                    // Separators are skipped unless the search started at index 0; in that case
                    // the last non-separator item is chosen instead, and the method returns if
                    // there is none.
                    if (index != 0)
                    {
                        continue;
                    }
                    jnsw = this.GetLastSelectableItem();
                    num3 = this.CommandLayoutItems.IndexOf(jnsw);
                    if (jnsw == null)
                    {
                        return;
                    }
                }
                if (jnsw.CommandType == Janus.Windows.Ribbon.CommandType.BackstageTab)
                {
                    this.a(jnsw);
                    if ((((LayoutItem) this).Owner != null) && (((LayoutItem) this).Owner.ParentControl != null))
                    {
                        RibbonUtilities.SetFocus(((LayoutItem) this).Owner.ParentControl);
                    }
                }
                // num3 holds the fallback item's index when one was chosen, so the highlight lands
                // on that item and not on the separator.
                base.SetSelectedChild(this.CommandLayoutItems[num3]);
                return;
            }
        }

        /// <summary>
        /// Scans from the end of the list and returns the last item that is not a separator, or
        /// null when every item is a separator or the list is empty.
        /// </summary>
        private LayoutItem GetLastSelectableItem()
        {
            for (int i = this.CommandLayoutItems.Count - 1; i >= 0; i--)
            {
                LayoutItem item = this.CommandLayoutItems[i];
                if (item.CommandType != Janus.Windows.Ribbon.CommandType.Separator)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
