/*
 * Lays out, paints and routes input for the quick access bar drawn on the ribbon.
 * CreateQuickaccessLayout builds one layout item for each visible quick access command, plus an
 * optional customize item. ComputeLayout rebuilds those items when isUpdateLayout is set, then
 * measures them, places them in a row from the given origin and marks all of them shown. Shrink
 * then hides one more item from the right on each call and places an overflow item after the
 * remaining ones. The ribbon passes form mouse events to FormMouseMove, FormMouseDown and
 * FormMouseUp, and the ILayoutNavigator members move keyboard focus across items, the customize or
 * overflow item, the tab strip and the control box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
    internal class QuickAccessToolbar : ILayoutNavigator
    {
        /// <summary>
        /// Area of the bar in ribbon client coordinates. ComputeLayout stretches it from the given
        /// x to the ribbon's right edge.
        /// </summary>
        public Rectangle bounds;
        protected Ribbon ribbon;
        /// <summary>
        /// Layout items in command order. Each item's isShown flag tells whether it sits in the bar
        /// or has overflowed. The list is null until CreateQuickaccessLayout has run.
        /// </summary>
        public IList<LayoutItem> items;

        /// <summary>
        /// Width taken by the content. ComputeLayout sets it to the item widths plus 2 plus the
        /// customize width. Shrink sets it to the shown item widths plus 2 plus the overflow item's
        /// width, leaving out the customize item.
        /// </summary>
        internal int fullWidth;

        /// <summary>
        /// If true, then recalculate the sizes of the items.
        /// </summary>
        protected bool isUpdateLayout;

        /// <summary>
        /// The current item under the mouse.
        /// </summary>
        private LayoutItem hotItem;

        /// <summary>
        /// The customzie quick access menu item.
        /// </summary>
        protected internal QuickAccessCustomizeItem customizeItem;

        /// <summary>
        /// The menu expand item.
        /// </summary>
        protected internal QuickAccessOverflowItem popupItem;

        /// <summary>
        /// Indicates that the mouse button was pressed and is not yet released.
        /// </summary>
        private bool pushed;
        /// <summary>
        /// Created on first use by AccessibilityObject and reused after that.
        /// </summary>
        private AccessibleObject accessibilityObject;

        #region Constructor.

        public QuickAccessToolbar(Ribbon ribbon)
        {
            this.ribbon = ribbon;
            this.isUpdateLayout = true;
        }

        #endregion

        #region Property definitions.
        /// <summary>
        /// Returns the ribbon instance.
        /// </summary>
        public Ribbon Ribbon
        {
            get
            {
                return this.ribbon;
            }
        }
        internal AccessibleObject AccessibilityObject
        {
            get
            {
                if (this.accessibilityObject == null)
                {
                    this.accessibilityObject = new QuickAccessToolbarAccessibleObject(this);
                }

                return accessibilityObject;
            }
        }
        /// <summary>
        /// Gets or sets the item under the mouse.
        /// </summary>
        internal LayoutItem ItemUnderMouse
        {
            get
            {
                return this.hotItem;
            }
        }

        /// <summary>
        /// Set the item under the mouse.
        /// </summary>
        /// <param name="value">The new item under mouse.</param>
        internal void SetItemUnderMouse(LayoutItem value)
        {
            // The hot state, the mouse enter/leave calls and the supertip change only when the
            // item changes. For the same item, Hot is only set back on if something else cleared
            // it.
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
                if (value != null && value.Command is IMouseEventTarget)
                {
                    ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                }

                this.hotItem = value;
                if (this.hotItem != null)
                {
                    this.hotItem.Hot = true;
                }
                if (this.ribbon != null)
                {
                    this.ribbon.ShowSuperTip(this.hotItem);
                }
            }
            else
            {
                if (this.hotItem != null && !this.hotItem.Hot)
                {
                    this.hotItem.Hot = true;
                }
            }
        }

        internal bool Contains(LayoutItem item)
        {
            // The customize and overflow items are not in items, so they are matched first by
            // reference.
            if (item == this.customizeItem)
            {
                return true;
            }
            if (item == this.popupItem)
            {
                return true;
            }
            return this.items != null && this.items.Contains(item);
        }
        #endregion
        #region Quick access commands.

        /// <summary>
        /// Creates the layout items for the child items defined in QuickAccessCommands.
        /// </summary>
        private LayoutItem CreateLayoutFromCommand(CommandBase item)
        {
            // The type checks run in this order. Any other command falls through to a button item,
            // and the as-cast passes null when the command is not a ButtonCommand.
            if (item is DropDownCommand)
            {
                return new QuickAccessDropDownItem(item as DropDownCommand, this.ribbon, this);
            }
            if (item is RibbonGroup)
            {
                return new QuickAccessGroupItem(item as RibbonGroup, this.ribbon, this);
            }
            if (item is SeparatorCommand)
            {
                // A separator gets null as its third argument, where the other items get this
                // toolbar.
                return new SeparatorLayoutItem(item, this.ribbon, null);
            }
            return new QuickAccessButtonItem(item as ButtonCommand, this.ribbon, this);
        }

        /// <summary>
        /// Creates the layout items for the child items defined in QuickAccessCommands.
        /// </summary>
        internal void CreateQuickaccessLayout()
        {
            // The list is replaced, not updated. Commands that are not Visible get no layout item
            // at all, so they never show up in the overflow either.
            this.items = new List<LayoutItem>();
            LayoutItem lItem;
            foreach (CommandBase item in this.ribbon.QuickAccessCommands)
            {
                if (!item.Visible)
                {
                    continue;
                }
                lItem = this.CreateLayoutFromCommand(item);
                this.items.Add(lItem);
            }

            if (this.ribbon.ShowCustomizeButton)
            {
                this.customizeItem = new QuickAccessCustomizeItem(this.ribbon, this);
            }
            else
            {
                this.customizeItem = null;
            }
            // Cleared so that ComputeLayout does not rebuild until Refresh sets the flag again.
            this.isUpdateLayout = false;
        }

        /// <summary>
        /// Returns whether any popups are open.
        /// </summary>
        public bool AnyPopupOpen()
        {
            // Checks the isShown flag on the customize item and on each item. items must already
            // exist, so this runs only after CreateQuickaccessLayout.
            if (this.customizeItem != null && this.customizeItem.isShown)
            {
                return true;
            }
            foreach (LayoutItem item in this.items)
            {
                if (item.isShown)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Shrinking quick access commands.

        /// <summary>
        /// Squeezes all of the items in.
        /// </summary>
        public virtual void Shrink(Graphics g)
        {
            // The customize item is hidden on the first shrink, which leaves its place to the
            // overflow item.
            if (this.customizeItem != null && this.customizeItem.isShown)
            {
                this.customizeItem.isShown = false;
            }

            // The overflow item is created once and then reused. ComputeLayout resets it to null,
            // so Shrink must run after each ComputeLayout for the overflow item to appear.
            if (this.popupItem == null)
            {
                this.popupItem = new QuickAccessOverflowItem(this.ribbon, this);
            }

            // Each call hides only the rightmost item that is still shown. Shown items therefore
            // always form a prefix of items.
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                LayoutItem item = this.items[i];
                if (item.isShown)
                {
                    item.isShown = false;
                    break;
                }
            }

            this.fullWidth = 0;

            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            // Uses the widths measured by the last ComputeLayout. Shrink does not measure the
            // items again.
            foreach (LayoutItem item in this.items)
            {
                if (item.isShown)
                {
                    this.fullWidth += item.Width;
                }
            }

            if (this.fullWidth > 0)
            {
                this.fullWidth += 2;
            }

            if (this.popupItem != null)
            {
                this.popupItem.CalculateFullItemWidth(g, null, null);
                // The overflow item sits right after the shown items. For example, with two shown
                // items 22 wide, fullWidth becomes 44 + 2 = 46, the overflow item is placed at
                // bounds.X + 46, and fullWidth then grows by the overflow item's width.
                this.popupItem.ComputeLayout(g, null, this.bounds.X + this.fullWidth, this.bounds.Y, this.popupItem.Width, this.bounds.Height);
                this.fullWidth += this.popupItem.Width;
            }
        }

        #endregion

        #region Layout management.

        /// <summary>
        /// Updates the rectangle coordinates for each control in the layout.
        /// </summary>
        public virtual void ComputeLayout(Graphics g, int x, int y)
        {
            // Calculate the required sizes for each item if needed.
            if (this.isUpdateLayout)
            {
                this.CreateQuickaccessLayout();
            }

            // Dropping the overflow item here means a full relayout starts with every item back in
            // the bar.
            this.popupItem = null;

            // Calculate the bounds.
            // The bounds are the 'QuckAccessToolbar'. Therefore they
            // need to start at the end of the Ribbon and go to the end of the form.
            Rectangle clientRect = this.ribbon.ClientRectangle;

            // bottom is the distance from y to the bottom of the ribbon's client area, and it is
            // used as the bar's height.
            int bottom = clientRect.Bottom - y;
            if (this.items.Count > 0 || this.ribbon.ShowCustomizeButton)
            {
                int totalItemSize = 0;
                this.fullWidth = 0;
                // Items get the bar height less 2 pixels of border at the top and 2 at the bottom.
                // For example, with y 0 and a client bottom of 26, the bounds are 26 high and the
                // items 22 high, placed at y 2.
                int clientHeight = bottom - 4;
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);

                foreach (LayoutItem item in this.items)
                {
                    item.CalculateFullItemWidth(g, textRenderer, this.ribbon.Font);
                    totalItemSize += item.Width;
                }

                if (totalItemSize > 0)
                {
                    totalItemSize += 2; // between groups
                }

                if (this.customizeItem != null)
                {
                    this.customizeItem.CalculateFullItemWidth(g, textRenderer, this.ribbon.Font);
                    totalItemSize += this.customizeItem.Width;
                }

                this.fullWidth = totalItemSize;
                // Calculate the bounding Rectangle (in non-client co-ordinates)
                // that will surround all of the child items.
                this.bounds = new Rectangle(x, y, this.ribbon.ClientRectangle.Width - x, bottom);

                // The starting location for our 'layout system'.
                x += 2; //border
                y += 2; //border

                foreach (LayoutItem item in this.items)
                {
                    // Every item is marked shown, which undoes any earlier Shrink.
                    item.ComputeLayout(g, null, x, y, item.Width, clientHeight);
                    item.isShown = true;
                    x += item.areaBounds.Width;
                }

                // Adds a 2-pixel gap between the last item and the customize item.
                x += 2; //border

                if (this.customizeItem != null)
                {
                    this.customizeItem.ComputeLayout(g, null, x, y, this.customizeItem.Width, clientHeight);
                    this.customizeItem.isShown = true;
                }
                return;
            }
            // With no items and no customize button, only the bounds are set. fullWidth and the
            // item positions are left as they were.
            this.bounds = new Rectangle(x, y, this.ribbon.ClientRectangle.Width - x, bottom);
        }

        /// <summary>
        /// Returns a list of each non-visible child item.  This is used for creating the
        /// QuickAccessToolStrip menu on demand.
        /// </summary>
        internal ArrayList GetNonVisibleChildItems()
        {
            // Returns the hidden items in command order. The customize item is always appended
            // when it exists, shown or not.
            ArrayList list = new ArrayList();
            foreach (LayoutItem item in this.items)
            {
                if (!item.isShown)
                {
                    list.Add(item);
                }
            }
            if (this.customizeItem != null)
            {
                list.Add(this.customizeItem);
            }
            return list;
        }

        /// <summary>
        /// Given a X,Y coord, returns the Item at that point (or null).
        /// </summary>
        internal virtual LayoutItem GetItemAt(Point pt)
        {
            // Hits are checked in priority order: the customize item if shown, then the overflow
            // item, then the first shown item whose area contains the point.
            if (this.customizeItem != null && this.customizeItem.isShown && this.customizeItem.areaBounds.Contains(pt))
            {
                return this.customizeItem;
            }

            if (this.popupItem != null && this.popupItem.areaBounds.Contains(pt))
            {
                return this.popupItem;
            }

            if (this.items != null)
            {
                foreach (LayoutItem item in this.items)
                {
                    if (item.isShown && item.areaBounds.Contains(pt))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Event bubbling (Paint, MouseDown, MouseUp).

        public virtual void OnPaint(Graphics g, RibbonColors colorScheme, Rectangle clipRectangle)
        {
            // An empty or negative area is skipped before any brush is created.
            if (this.bounds.Width <= 0 || this.bounds.Height <= 0)
            {
                return;
            }

            Brush back = null;

            if (this.ribbon.VisualStyle == VisualStyle.Office2010)
            {
                back = new LinearGradientBrush(this.bounds, colorScheme.tab2010QuickAcess1, colorScheme.tab2010QuickAcess2, LinearGradientMode.Vertical);
            }
            else
            {
                back = new SolidBrush(colorScheme.tab2010QuickAcess1);
            }

            g.FillRectangle(back, this.bounds);
            back.Dispose();

            if (this.ribbon.VisualStyle == VisualStyle.Office2010)
            {
                this.OnPaintByOffice2010(g, colorScheme);
            }
            else
            {
                this.DrawBorder(g, colorScheme, this.bounds);
            }

            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            foreach (LayoutItem item in this.items)
            {
                // Hidden items and items outside the clip rectangle are not painted. The overflow
                // item is painted whenever it exists.
                if (!item.isShown)
                {
                    continue;
                }
                Rectangle productArea = Rectangle.Intersect(clipRectangle, item.areaBounds);

                if (productArea.Width <= 0 || productArea.Height <= 0)
                {
                    continue;
                }
                item.Paint(g, textRenderer, this.ribbon.ColorScheme, null, this.ribbon.ForeColorDark, clipRectangle);
            }

            if (this.customizeItem != null && this.customizeItem.isShown)
            {
                this.customizeItem.Paint(g, textRenderer, this.ribbon.ColorScheme, null, this.ribbon.ForeColorDark, clipRectangle);
            }

            if (this.popupItem != null)
            {
                this.popupItem.Paint(g, textRenderer, this.ribbon.ColorScheme, null, this.ribbon.ForeColorDark, clipRectangle);
            }
        }

        /// <summary>
        /// Call MouseLeave
        /// </summary>
        /// <param name="pt">The point under the mouse.</param>
        /// <returns>Whether the mouse operation was successful.</returns>
        public bool FormMouseMove(Point pt)
        {
            LayoutItem item = this.GetItemAt(pt);

            // Always called, so moving off every item clears the hot item and its supertip.
            this.SetItemUnderMouse(item);

            if (item != null)
            {
                // The item gets a move event with no button and zero clicks. The return value is
                // true only when the pointer is over an item.
                item.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Call MouseDown.
        /// </summary>
        /// <param name="pt">The point under the mouse.</param>
        /// <param name="btn">Extended mouse button used for the click.</param>
        /// <returns>Whethe the mouse operation was successful.</returns>
        public bool FormMouseDown(Point pt, MouseButtons btn)
        {
            // The supertip is hidden before the press is handled. The pressed item is recorded on
            // the ribbon even when it is null.
            this.ribbon.ShowSuperTip(null);
            LayoutItem item = this.GetItemAt(pt);
            ((ICommandHost)this.ribbon).MouseDownItem = item;

            if (item != null && btn == MouseButtons.Left)
            {
                item.Pushed = true;
            }
            if (item != null)
            {
                item.OnMouseDown(new MouseEventArgs(btn, 1, pt.X, pt.Y, 0));
                // pushed is set only while a button is still physically down, so FormMouseUp acts
                // only on a real release.
                if (Control.MouseButtons != MouseButtons.None)
                {
                    // Perhaps we have a mouse capture so we can track the up.
                    this.pushed = true;
                }

                return true;
            }
            else
            {
                // Perhaps we have a mouse capture and the up should then get released.
                // Only make this be true if we handle a click (i.e. only the quick access toolbar)
                // Otherwsie it is handled else where...
                if (this.bounds.Contains(pt))
                {
                    this.pushed = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Call MouseUp.
        /// </summary>
        /// <param name="pt">The point under the mouse.</param>
        /// <param name="btn">Extended mouse button used for the click.</param>
        /// <returns>Whether the mouse operation was successful.</returns>
        public bool FormMouseUp(Point pt, MouseButtons btn)
        {
            // A release does anything only after a press was claimed. pushed is cleared here
            // whatever the release hits.
            if (this.pushed && this.ribbon != null)
            {
                // Only fire if we were actually pushed down...
                this.pushed = false;
                LayoutItem item = this.GetItemAt(pt);
                if (btn == MouseButtons.Right && item == null)
                {
                    // A right click on the bar outside its items: the customize menu without a
                    // command (toolbar position and minimize entries only).
                    this.ribbon.ShowQuickCustomizeMenu(null);
                }
                if (item != null)
                {
                    // mouseUpIn is true on the ribbon only while the item handles the release.
                    this.ribbon.mouseUpIn = true;
                    item.OnMouseUp(new MouseEventArgs(btn, 1, pt.X, pt.Y, 0));
                    this.ribbon.mouseUpIn = false;
                    ((ICommandHost)this.ribbon).MouseDownItem = null;

                    return true;
                }
                else
                {
                    ((ICommandHost)this.ribbon).MouseDownItem = null;
                }
            }
            return false;
        }
        #endregion

        #region Other painting.

        /// <summary>
        /// Forces a refresh of anything that was based on the layout.
        /// </summary>
        internal void Refresh()
        {
            // Makes the next ComputeLayout rebuild the items from QuickAccessCommands, and
            // repaints the bar.
            this.isUpdateLayout = true;
            this.Invalidate(false);
        }

        /// <summary>
        /// Forces the given area to be repainted (if the given rect is not null).
        /// </summary>
        /// <param name="update">Indicates whether a synchronous repaint should take place.  This is a costly operation
        /// and should only be done if the user intends to immediately see the results when the window is small.</param>
        internal virtual void Invalidate(bool update)
        {
            if(this.ribbon != null)
            {
                // Only the ribbon area covered by bounds is invalidated.
                this.ribbon.Invalidate(this.bounds);
            }
        }

        #endregion

        #region Coordinate mapping.
        /// <summary>
        /// Gets the screen coordinates of the specified client point.
        /// </summary>
        internal virtual Point PointToScreen(LayoutItem item, Point clientPt)
        {
            // Items owned by a popup, such as those moved into the overflow window, are mapped
            // through that popup. All others are mapped through the ribbon.
            if (item.Owner is PopupMenuWindow)
            {
                return item.Owner.PointToScreen(clientPt);
            }
            return this.ribbon.PointToScreen(clientPt);
        }
        #endregion
        private void DrawBorder(Graphics g, RibbonColors profile, Rectangle rect)
        {
            // Draws border-colour lines along the top and bottom edges. The rectangle is then
            // inset one pixel vertically, and a second pair of lines in the back colour is drawn
            // just inside the first pair.
            using (Pen shadowPen = new Pen(profile.tab2010QuickAccessBorbder))
            {
                g.DrawLine(shadowPen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(shadowPen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }

            rect.Inflate(0, -1);
            using (Pen highlightPen = new Pen(profile.tab2010QuickAccessBorbderBack))
            {
                g.DrawLine(highlightPen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(highlightPen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
        }

        // Office 2010 OnPaint.
        private void OnPaintByOffice2010(Graphics g, RibbonColors profile)
        {
#region OuterBorder
            // Left top - Top line - Right top
            // Left side                   Right side
            // Left bottom - Bottom line  - Right bottom

            // Info
            // X, Y starts at the left-top
            // Width - X Width and Y is an int for the width of the rect.

            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Draw graphics path
            Color c2 = profile.tab2010QuickAccessBorbder;

            // A translucent white vertical gradient pen draws the rounded outline first, shifted
            // one pixel right and down. The same outline is then drawn at the original place in
            // the border colour, so a light edge shows below and to the right of it. The corner
            // arcs are 6 pixels.
            LinearGradientBrush lightBilging = new LinearGradientBrush(this.bounds, Color.FromArgb(150, Color.White), Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);
            Pen pen1 = new Pen(c2);
            Pen lPen = new Pen(lightBilging);

            Rectangle rect = this.bounds;
            // outer border
            rect.Offset(1, 1);
            rect.Height -= 1; // Off by 1
            rect.Width -= 1; // Off by 1
            GraphicsPath outerBorderPath = new GraphicsPath();
            outerBorderPath.AddArc(rect.X, rect.Y, 6, 6, -180, 90);
            outerBorderPath.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);

            outerBorderPath.AddArc(rect.Right - 7, rect.Y, 6, 6, -90, 90);
            outerBorderPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);

            outerBorderPath.AddArc(rect.Right - 7, rect.Bottom - 7, 6, 6, 0, 90);
            outerBorderPath.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);

            outerBorderPath.AddArc(rect.X, rect.Bottom - 7, 6, 6, 90, 90);
            outerBorderPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);

            g.DrawPath(lPen, outerBorderPath);
            outerBorderPath.Dispose();

            #region Inner Border
            // Inner border
            rect.Offset(-1, -1);
            outerBorderPath = new GraphicsPath();
            outerBorderPath.AddArc(rect.X, rect.Y, 6, 6, -180, 90);
            outerBorderPath.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);

            outerBorderPath.AddArc(rect.Right - 7, rect.Y, 6, 6, -90, 90);
            outerBorderPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);

            outerBorderPath.AddArc(rect.Right - 7, rect.Bottom - 7, 6, 6, 0, 90);
            outerBorderPath.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);

            outerBorderPath.AddArc(rect.X, rect.Bottom - 7, 6, 6, 90, 90);
            outerBorderPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);

            g.DrawPath(pen1, outerBorderPath);
            outerBorderPath.Dispose();
            #endregion

            // The smoothing mode saved on entry is restored before the pens and brush are
            // disposed.
            g.SmoothingMode = mode;

            lightBilging.Dispose();
            lPen.Dispose();
            pen1.Dispose();
            #endregion
        }
        /// <summary>
        /// Given a x location, will select the specified item in the list.
        /// </summary>
        public bool ProcessMouseMove(int x)
        {
            // The hit test uses a fixed y 2 pixels below the top of the bar, so only x decides. On
            // a miss, a point left of the bar selects the first item, and any other point selects
            // the last item by the SelectLastItem order.
            LayoutItem item = this.GetItemAt(new Point(x, this.bounds.Y + 2));

            if (item != null)
            {
                this.ribbon.SetFocusedItem(item);
                return true;
            }
            else
            {
                if (x < this.bounds.X)
                {
                    return ((ILayoutNavigator)this).SelectFirstItem();
                }
                return ((ILayoutNavigator)this).SelectLastItem();
            }
        }

        private int GetLastVisibleItem()
        {
            // Returns 0 when no item is shown, which is the same result as when only the first
            // item is shown.
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                if (this.items[i].isShown)
                {
                    return i;
                }
            }
            return 0;
        }
        #region IAccessible and IKeyboardSupport.

        /// <summary>
        /// Gets the first item in the layout that is visible.  This method is used
        /// by the IAccessible and IKeyboardSupport interfaces.
        /// </summary>
        bool ILayoutNavigator.MoveNext(LayoutItem selectedItem)
        {
            // A null selection starts at the first item. The customize or overflow item maps to
            // Count + 1, which matches no branch, so focus moves on to the selected tab. After the
            // last shown item, the index is raised to Count. For example, with five items of which
            // indexes 0 to 2 are shown, moving from index 2 gives 3, which becomes 5, and focus
            // goes to the customize item if shown, otherwise the overflow item.
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectFirstItem();
            }

            int index = -1;
            if (selectedItem == this.customizeItem || selectedItem == this.popupItem)
            {
                index = this.items.Count + 1;
            }
            else
            {
                // IndexOf returns -1 for an item not in the list, which makes index 0, the first
                // item.
                index = this.items.IndexOf(selectedItem) + 1;

                int lastIndex = this.GetLastVisibleItem();

                if (index > lastIndex)
                {
                    index = this.items.Count;
                }
            }

            LayoutItem next = null;
            if (index < this.items.Count)
            {
                next = (LayoutItem)this.items[index];
            }
            else if (this.items.Count == index)
            {
                if (this.customizeItem != null || this.popupItem != null)
                {
                    // Work out what is visible and return that item.
                    if (this.customizeItem != null && this.customizeItem.isShown)
                    {
                        next = this.customizeItem;
                    }
                    else
                    {
                        next = popupItem;
                    }
                }
            }

            if (next != null)
            {
                this.ribbon.SetFocusedItem(next);
                return true;
            }

            // When no bar item follows, focus leaves the bar for the tab item of the selected tab.
            if (this.ribbon != null)
            {
                RibbonTabItem activeTab = this.ribbon.tabStrip.FindItem(this.ribbon.SelectedTab);
                if (activeTab != null)
                {
                    this.ribbon.SetFocusedItem(activeTab);
                    return true;
                }
            }

            return false;
        }

        bool ILayoutNavigator.MovePrevious(LayoutItem selectedItem)
        {
            return ((ILayoutNavigator)this).MoveLeft(selectedItem);
        }

        /// <summary>
        /// Gets the first item in the layout that is visible and selectable.  This method is used
        /// by the IAccessible and IKeyboardSupport interfaces.
        /// </summary>
        bool ILayoutNavigator.MoveRight(LayoutItem selectedItem)
        {
            // Works out the index the same way as MoveNext, but wraps instead of leaving. From the
            // customize or overflow item, focus goes to the control box when the bar is above the
            // ribbon and the button exists, and to the first item otherwise.
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectFirstItem();
            }

            int index = -1;
            if (selectedItem == this.customizeItem || selectedItem == this.popupItem)
            {
                index = this.items.Count + 1;
            }
            else
            {
                index = this.items.IndexOf(selectedItem) + 1;

                int lastIndex = this.GetLastVisibleItem();

                if (index > lastIndex)
                {
                    index = this.items.Count;
                }
            }

            LayoutItem next = null;
            if (index < this.items.Count)
            {
                next = (LayoutItem)this.items[index];
            }
            else if (this.items.Count == index && (this.customizeItem != null || this.popupItem != null))
            {
                // Work out what is visible and return that item.
                if (this.customizeItem != null && this.customizeItem.isShown)
                {
                    next = this.customizeItem;
                }
                else
                {
                    next = popupItem;
                }
            }
            else if (this.ribbon.QuickAccessPosition == QuickAccessPosition.AboveRibbon && this.ribbon.controlBoxButton != null)
            {
                next = this.ribbon.controlBoxButton;
            }
            else if (this.items.Count > 0)
            {
                next = (LayoutItem)this.items[0];
            }

            if (next != null)
            {
                this.ribbon.SetFocusedItem(next);
                return true;
            }
            return false;
        }
        /// <param name="selectedItem">Could be null</param>
        bool ILayoutNavigator.MoveLeft(LayoutItem selectedItem)
        {
            // A null selection goes to the last item. From the customize or overflow item, the
            // step goes to the last entry in items.
            if (selectedItem == null)
            {
                // Last item.
                return ((ILayoutNavigator)this).SelectLastItem();
            }
            int index = -1;
            if (selectedItem == this.customizeItem || selectedItem == this.popupItem)
            {
                index = this.items.Count - 1;
            }
            else
            {
                index = this.items.IndexOf(selectedItem) - 1;
            }

            LayoutItem next = null;
            // Going left past the first item wraps around, in this order: the control box when
            // above the ribbon, then the shown customize item, then the overflow item, then the
            // last item.
            if (index >= 0)
            {
                next = (LayoutItem)this.items[index];
            }
            else if (this.ribbon.QuickAccessPosition == QuickAccessPosition.AboveRibbon && this.ribbon.controlBoxButton != null)
            {
                // Since index is < 0 => no more items to select.
                next = this.ribbon.controlBoxButton;
            }
            else if (this.customizeItem != null && this.customizeItem.isShown)
            {
                next = this.customizeItem;
            }
            else if (this.popupItem != null)
            {
                next = this.popupItem;
            }
            else if (this.items.Count > 0)
            {
                next = ((LayoutItem)this.items[this.items.Count - 1]);
            }

            if (next != null)
            {
                this.ribbon.SetFocusedItem(next);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only when the bar is above the ribbon. It picks the tab under the horizontal center
        /// of the selected item, probing 6 pixels below the top of the tab strip, and selects it.
        /// selectedItem must not be null. When no tab is under that point, focus goes to the
        /// current tab but the result is still false.
        /// </summary>
        bool ILayoutNavigator.MoveDown(LayoutItem selectedItem)
        {
            if (this.ribbon.QuickAccessPosition == QuickAccessPosition.AboveRibbon)
            {
                int location = selectedItem.areaBounds.X + selectedItem.areaBounds.Width / 2;

                RibbonTabItem ribbonPage = ribbon.tabStrip.GetItemAt(location, this.ribbon.tabStrip.Bounds.Top + 6);
                if (ribbonPage != null)
                {
                    this.ribbon.SelectedTab = ribbonPage.Tab;
                    this.ribbon.SetFocusedItem(ribbonPage);
                    return true;
                }
                else
                {
                    ribbon.SetFocusedItem(this.ribbon.tabStrip.FindItem(this.ribbon.SelectedTab));
                }
            }
            return false;
        }

        bool ILayoutNavigator.MoveUp(LayoutItem selectedItem)
        {
            // Acts only when the bar is below the ribbon. A minimized ribbon picks the tab under
            // the item's center, as in MoveDown. Otherwise the last element of the tab content
            // takes focus. Only a hit on a tab returns true.
            if (this.ribbon.QuickAccessPosition == QuickAccessPosition.BelowRibbon)
            {
                if (this.ribbon.Minimized)
                {
                    int x = selectedItem.areaBounds.X + selectedItem.areaBounds.Width / 2;
                    RibbonTabItem ribbonItem = this.ribbon.tabStrip.GetItemAt(x, this.ribbon.tabStrip.Bounds.Top + 6);
                    if (ribbonItem != null)
                    {
                        this.ribbon.SelectedTab = ribbonItem.Tab;
                        this.ribbon.SetFocusedItem(ribbonItem);
                        return true;
                    }
                    else
                    {
                        this.ribbon.SetFocusedItem(this.ribbon.tabStrip.FindItem(this.ribbon.SelectedTab));
                    }
                }
                else if (this.ribbon.tabContent != null)
                {
                    this.ribbon.tabContent.FocusLastElement();
                }
            }
            return false;
        }

        bool ILayoutNavigator.SelectLastItem()
        {
            // The last item is chosen in this order: the customize item if shown, then the
            // overflow item, then the last entry in items.
            if (this.customizeItem != null && this.customizeItem.isShown)
            {
                this.ribbon.SetFocusedItem(this.customizeItem);
                return true;
            }

            if (this.popupItem != null)
            {
                this.ribbon.SetFocusedItem(this.popupItem);
                return true;
            }

            if (this.items.Count > 0)
            {
                this.ribbon.SetFocusedItem((LayoutItem)this.items[this.items.Count - 1]);
                return true;
            }
            return false;
        }

        bool ILayoutNavigator.SelectFirstItem()
        {
            if (this.items.Count > 0)
            {
                this.ribbon.SetFocusedItem((LayoutItem)this.items[0]);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Used internally for the KeyTips.
        /// </summary>
        void ILayoutNavigator.AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip)
        {
            // Numbers only shown items. Because shown items are a prefix of items, each one gets
            // its position, up to 9, and this matches the overflow window's numbering. With
            // showToolTip false the tip windows are still built and stored, but not shown.
            int number = 1;
            string totalKeyTipSequence = "";
            bool isEnded = false;
            string roman = "IidiiiiviiviiiixiXxixiixiiixivivixviiviiiixixxIidiiiiviiviiiixixxxxxxxxxxxxxixiiixiii";


            foreach (LayoutItem item in this.items)
            {
                if (item.isShown)
                {
                    string currentKeyTip;
                    if (!isEnded)
                    {
                        currentKeyTip = totalKeyTipSequence + number;
                    }
                    else
                    {
                        currentKeyTip = totalKeyTipSequence + roman.Substring(number, 1);
                    }

                    KeyTipWindow keyTipTip = new KeyTipWindow(font, ribbon.UseCompatibleTextRendering, currentKeyTip, ribbon.VisualStyle, ribbon.ColorScheme);
                    keyTipTip.CenterText = true;
                    keyTipTip.Persistent = true;
                    keyTipTip.IsEnabled = item.Command.IsEnabled;
                    if (showToolTip)
                    {
                        keyTipTip.Show(ribbon, item.GetKeyTipLocation(g, textRenderer, font, currentKeyTip));
                    }
                    KeyTipItem commandKeyTips = new KeyTipItem(currentKeyTip, item.Command, item, keyTipTip, keyTipTip.IsEnabled);
                    keyTips.Add(commandKeyTips);
                    if (!isEnded && totalKeyTipSequence.Length > 0)
                    {
                        number--;
                        if (number <= 0)
                        {
                            isEnded = true;
                        }
                    }
                    else
                    {
                        number++;
                    }
                    // For more than 9.
                    if (!isEnded && number > 9)
                    {
                        totalKeyTipSequence = "";
                        number = 9;
                    }
                }
            }

            // The overflow item gets the fixed tip "OO" with no command. Its window is shown
            // whatever showToolTip is.
            if (this.popupItem != null)
            {
                KeyTipWindow keyTipTip = new KeyTipWindow(font, ribbon.UseCompatibleTextRendering, "OO", ribbon.VisualStyle, ribbon.ColorScheme); // not for storage just for calculation
                keyTipTip.CenterText = true;
                keyTipTip.Persistent = true;
                keyTipTip.Show(ribbon, popupItem.GetKeyTipLocation(g, textRenderer, font, "OO"));
                KeyTipItem commandKeyTips = new KeyTipItem("OO", null, popupItem, keyTipTip, keyTipTip.IsEnabled); // no command.
                keyTips.Add(commandKeyTips);
            }
        }

        /// <summary>
        /// Returns the CommandBase-derived object at the given location.
        /// </summary>
        /// <returns>The CommandBase object at the given location, if one is found.  otherwise, null
        /// is returned.</returns>
        CommandBase ILayoutNavigator.GetCommandAt(int x, int y)
        {
            // Only shown command items are hit-tested. The customize and overflow items never
            // yield a command.
            if (this.bounds.Contains(x, y))
            {
                foreach (LayoutItem layout in this.items)
                {
                    if (layout.isShown && layout.areaBounds.Contains(x, y))
                    {
                        return layout.Command;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the layout item that belongs to the given command, or null.
        /// </summary>
        LayoutItem ILayoutNavigator.GetCommandLayoutItem(CommandBase command)
        {
            // Also searches hidden items and returns the first one whose command matches.
            foreach (LayoutItem layout in this.items)
            {
                if (layout.Command == command)
                {
                    return layout;
                }
            }
            return null;
        }

        /// <summary>
        /// Has nothing to remove, so the body is empty.
        /// </summary>
        void ILayoutNavigator.RemoveControls()
        {
        }

        #endregion
    }
}
