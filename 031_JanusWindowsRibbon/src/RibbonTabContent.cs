/*
 * The ribbon's tab content: the group elements (RibbonGroupItem) of the selected tab, laid out left to right
 * in the area under the tab row. Groups that do not fit are collapsed from the right into their
 * one-button form. The content paints the groups, sends them the mouse, walks the keyboard focus
 * through them (FocusDownFrom, FocusNextFrom, FocusLeftFrom, FocusRightFrom, FocusUpFrom, FocusPreviousFrom, FocusFirstElement, FocusLastElement) and collects their key tips.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class RibbonTabContent
    {
        // The space between two groups.
        private const int GroupSpacing = 2;

        private Ribbon ribbon;
        private ICommandHost owner;
        private List<RibbonGroupItem> items;
        private RibbonTab tab;
        private bool itemsDirty;
        private int overflow;
        private RibbonGroupItem hotItem;
        private RibbonGroupItem pressedItem;
        public Rectangle Bounds;

        public RibbonTabContent(Ribbon ribbon, ICommandHost owner)
        {
            this.ribbon = ribbon;
            this.owner = owner;
            this.items = new List<RibbonGroupItem>();
            this.itemsDirty = true;
        }

        public IList<RibbonGroupItem> Items
        {
            get { return this.items; }
        }

        public void InvalidateLayout()
        {
            this.itemsDirty = true;
        }

        // Builds the group elements of the selected tab.
        public void BuildItems()
        {
            this.items.Clear();
            this.hotItem = null;
            this.pressedItem = null;
            this.tab = this.ribbon.SelectedTab;
            if (this.tab != null)
            {
                foreach (RibbonGroup group in this.tab.Groups)
                {
                    if (group.Visible || this.ribbon.IsInDesignMode)
                    {
                        this.items.Add(new RibbonGroupItem(group, this.ribbon, this.owner));
                    }
                }
            }
            this.itemsDirty = false;
        }

        // Measures the groups, collapses the rightmost ones until the rest fit and places them.
        public void ComputeLayout(Graphics g, Rectangle bounds)
        {
            this.Bounds = bounds;
            if (this.itemsDirty || this.tab != this.ribbon.SelectedTab)
            {
                this.BuildItems();
            }
            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            Font font = this.ribbon.Font;
            int total = 0;
            foreach (RibbonGroupItem item in this.items)
            {
                item.CalculateFullItemWidth(g, textRenderer, font);
                total += item.Width + GroupSpacing;
            }
            for (int i = this.items.Count - 1; i >= 0 && total > bounds.Width; i--)
            {
                RibbonGroupItem item = this.items[i];
                int before = item.Width;
                item.SetVertical(g, textRenderer, true, font);
                total += item.Width - before;
            }
            this.overflow = System.Math.Max(0, total - bounds.Width);
            int left = bounds.Left + GroupSpacing;
            foreach (RibbonGroupItem item in this.items)
            {
                item.ComputeLayout(g, textRenderer, left, bounds.Top, item.Width, bounds.Height);
                left += item.Width + GroupSpacing;
            }
        }

        // The width the groups take beyond the content area.
        internal int GetOverflowWidth()
        {
            return this.overflow;
        }

        public void Paint(Graphics g, Rectangle clipRectangle)
        {
            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            foreach (RibbonGroupItem item in this.items)
            {
                if (item.areaBounds.IntersectsWith(clipRectangle))
                {
                    item.Paint(g, textRenderer, this.ribbon.bes, this.ribbon.Font, this.ribbon.ForeColorDark, clipRectangle);
                }
            }
        }

        // The element of a group, or of the group that lays out a command.
        public RibbonGroupItem FindItem(RibbonGroup group)
        {
            foreach (RibbonGroupItem item in this.items)
            {
                if (item.Group == group)
                {
                    return item;
                }
            }
            return null;
        }

        public RibbonGroupItem FindItem(CommandBase command)
        {
            // A command inside a button group or a command box counts as its group's too.
            foreach (RibbonGroupItem item in this.items)
            {
                if (item.CommandLayoutItems != null && Navigator(item).GetCommandLayoutItem(command) != null)
                {
                    return item;
                }
            }
            return null;
        }

        // The command at a point of the content.
        public CommandBase GetCommandAt(int x, int y)
        {
            RibbonGroupItem item = this.GetItemAt(x, y);
            return item != null ? Navigator(item).GetCommandAt(x, y) : null;
        }

        public RibbonGroupItem GetItemAt(int x, int y)
        {
            foreach (RibbonGroupItem item in this.items)
            {
                if (item.areaBounds.Contains(x, y))
                {
                    return item;
                }
            }
            return null;
        }

        public bool OnMouseDown(MouseEventArgs e)
        {
            this.pressedItem = this.GetItemAt(e.X, e.Y);
            if (this.pressedItem == null)
            {
                return false;
            }
            this.pressedItem.OnMouseDown(e);
            return true;
        }

        public bool OnMouseUp(MouseEventArgs e)
        {
            RibbonGroupItem item = this.pressedItem != null ? this.pressedItem : this.GetItemAt(e.X, e.Y);
            this.pressedItem = null;
            if (item == null)
            {
                return false;
            }
            item.OnMouseUp(e);
            return true;
        }

        public bool OnMouseMove(MouseEventArgs e)
        {
            RibbonGroupItem item = this.pressedItem != null ? this.pressedItem : this.GetItemAt(e.X, e.Y);
            if (item != this.hotItem)
            {
                if (this.hotItem != null)
                {
                    this.hotItem.Hot = false;
                }
                this.hotItem = item;
                if (item != null)
                {
                    item.Hot = true;
                }
            }
            if (item == null)
            {
                return false;
            }
            item.OnMouseMove(e);
            return true;
        }

        public void OnMouseLeave()
        {
            if (this.hotItem != null)
            {
                this.hotItem.Hot = false;
                this.hotItem = null;
            }
        }

        // Closes the popup open on a collapsed group before another one opens.
        public void ClosePopup(RibbonGroupItem group)
        {
            if (this.ribbon.ChildMenu != null)
            {
                this.ribbon.CloseDropDown(CommandCloseReason.CloseCalled);
            }
        }

        // Builds the content again for a newly selected tab while the minimized ribbon shows it in
        // its popup.
        internal void RebuildForMinimizedPopup()
        {
            this.itemsDirty = true;
            if (this.ribbon.ChildMenu != null)
            {
                this.ribbon.ChildMenu.RemeasureItems();
            }
        }

        // The group that holds an element: the element itself, the group that lays it out, or the
        // group whose command items hold it.
        private int IndexOf(LayoutItem element)
        {
            for (LayoutItem item = element; item != null; item = item.LayoutItemOwner)
            {
                RibbonGroupItem group = item as RibbonGroupItem;
                if (group != null && this.items.Contains(group))
                {
                    return this.items.IndexOf(group);
                }
            }
            for (int i = 0; i < this.items.Count; i++)
            {
                if (this.items[i].CommandLayoutItems != null && this.items[i].CommandLayoutItems.Contains(element))
                {
                    return i;
                }
            }
            return -1;
        }

        private static ILayoutNavigator Navigator(RibbonGroupItem group)
        {
            return group;
        }

        // Focuses the first element from the group at index on, or the last one from index back.
        private bool SelectFrom(int index, bool forward)
        {
            for (int i = index; i >= 0 && i < this.items.Count; i += forward ? 1 : -1)
            {
                if (forward ? Navigator(this.items[i]).SelectFirstItem() : Navigator(this.items[i]).SelectLastItem())
                {
                    return true;
                }
            }
            return false;
        }

        // Down from the tab row enters the first group; inside a group it moves down there.
        internal void FocusDownFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            if (index < 0)
            {
                this.SelectFrom(0, true);
                return;
            }
            Navigator(this.items[index]).MoveDown(from);
        }

        // Up inside a group; false when the element is in the group's top row.
        internal bool FocusUpFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            return index >= 0 && Navigator(this.items[index]).MoveUp(from);
        }

        // Left inside a group, then into the group before it.
        internal void FocusLeftFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            if (index < 0)
            {
                this.SelectFrom(this.items.Count - 1, false);
                return;
            }
            if (!Navigator(this.items[index]).MoveLeft(from))
            {
                this.SelectFrom(index - 1, false);
            }
        }

        // Right inside a group, then into the group after it.
        internal void FocusRightFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            if (index < 0)
            {
                this.SelectFrom(0, true);
                return;
            }
            if (!Navigator(this.items[index]).MoveRight(from))
            {
                this.SelectFrom(index + 1, true);
            }
        }

        // Focuses the first element of the content; false when there is none.
        internal bool FocusFirstElement()
        {
            return this.SelectFrom(0, true);
        }

        // Focuses the last element of the content.
        internal void FocusLastElement()
        {
            this.SelectFrom(this.items.Count - 1, false);
        }

        // The next element in tab order; false after the last one.
        internal bool FocusNextFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            if (index < 0)
            {
                return this.SelectFrom(0, true);
            }
            return Navigator(this.items[index]).MoveNext(from) || this.SelectFrom(index + 1, true);
        }

        // The previous element in tab order; false before the first one.
        internal bool FocusPreviousFrom(LayoutItem from)
        {
            int index = this.IndexOf(from);
            if (index < 0)
            {
                return this.SelectFrom(this.items.Count - 1, false);
            }
            return Navigator(this.items[index]).MovePrevious(from) || this.SelectFrom(index - 1, false);
        }

        // The key tips of every group of the content.
        internal void AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip)
        {
            foreach (RibbonGroupItem item in this.items)
            {
                Navigator(item).AddKeyTips(g, textRenderer, font, keyTips, showToolTip);
            }
        }
    }
}
