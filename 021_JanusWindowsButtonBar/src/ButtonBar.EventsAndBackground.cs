/*
 * Paints the button bar and exposes its events. DrawBackground fills the invalidated area and
 * draws the border. When asked to draw items, it paints the selected group's items and then the
 * group headers on top of them. Group and item format styles are built by layering clones:
 * control-wide state styles, then per-group or per-item overrides, then a state style chosen from
 * the enabled flags and _suggestedItemState. Each clone's graphics resources are released after it
 * is drawn. Before any built-in drawing, each area is offered to DrawButtonBarArea subscribers,
 * and built-in drawing is skipped when they mark it handled. The visual style, colour scheme and
 * custom colour setters all go through RefreshStyles, which turns each Default style into a
 * concrete ButtonBarStyle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.ButtonBar
{
    public partial class ButtonBar : Control
    {
        /// <summary>
        /// Tiles the image from the top-left of bounds, row by row. x advances by the image width
        /// until it reaches bounds.Right, then resets while y advances by the image height. The
        /// last tile in a row or column is drawn whole, so anything past bounds is trimmed only by
        /// the current graphics clip. Example: a 30×20 image in bounds (0,0,100,50) draws columns
        /// at x 0, 30, 60, 90 and rows at y 0, 20, 40, which is twelve tiles.
        /// </summary>
        private void DrawHorizontalImageStrip(Graphics graphics, Image image, Rectangle bounds, Rectangle clipRectangle)
        {
            int x = bounds.X;
            int y = bounds.Y;
            while (y < bounds.Bottom)
            {
                while (x < bounds.Right)
                {
                    Rectangle imageRectangle = new Rectangle(x, y, image.Width, image.Height);
                    graphics.DrawImage(image, imageRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    x += image.Width;
                }
                // Returns x to the left edge for the next row; without this reset the inner loop
                // would not run again after the first row.
                x = bounds.X;
                y += image.Height;
            }
        }

        /// <summary>
        /// Centres the image at its natural size, using integer division for the offsets. When the
        /// image is larger than bounds, the offset goes negative and the image overhangs both sides
        /// equally. Example: bounds X=10, Width=100 and a 40-wide image give x = 10 + 60/2 = 40.
        /// </summary>
        private void DrawCenterImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipRectangle)
        {
            int x = bounds.X + (bounds.Width - image.Width) / 2;
            int y = bounds.Y + (bounds.Height - image.Height) / 2;
            graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Scales the whole source image, measured in pixels, to fill bounds exactly, without
        /// keeping its aspect ratio.
        /// </summary>
        private void DrawStretchedImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipRectangle)
        {
            graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Event fired when a new ButtonBarGroup is about to be selected by either a programmatic modification or user interaction.
        /// </summary>
        [Description("Event fired when a new ButtonBarGroup is about to be selected by either a programmatic modification or user interaction.")]
        public event GroupCancelEventHandler SelectingGroup
        {
            // Handlers live in the control's shared Events list under their key rather than in a
            // delegate field, so an event with no subscribers costs no per-instance storage.
            add { Events.AddHandler(EventSelectingGroup, value); }
            remove { Events.RemoveHandler(EventSelectingGroup, value); }
        }

        /// <summary>
        /// Raises the <see cref="SelectingGroup"/> event.
        /// </summary>
        /// <param name="e">An <see cref="GroupCancelEventArgs"/> object that contains the event data.</param>
        protected virtual void OnSelectingGroup(GroupCancelEventArgs e)
        {
            // A handler may set the cancel flag on e; this method does not read it, so the
            // decision stays in e for the code that raised the event.
            GroupCancelEventHandler handler = Events[EventSelectingGroup] as GroupCancelEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new ButtonBarGroup is selected by either a programmatic modification or user interaction.
        /// </summary>
        [Description("Event fired when a new ButtonBarGroup is selected by either a programmatic modification or user interaction.")]
        public event EventHandler GroupSelected
        {
            add { Events.AddHandler(EventGroupSelected, value); }
            remove { Events.RemoveHandler(EventGroupSelected, value); }
        }

        /// <summary>
        /// Raises the <see cref="GroupSelected"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnGroupSelected(EventArgs e)
        {
            EventHandler handler = Events[EventGroupSelected] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new ButtonBarItem is about to be selected by either a programmatic modification or user interaction.
        /// </summary>
        [Description("Event fired when a new ButtonBarItem is about to be selected by either a programmatic modification or user interaction.")]
        public event ItemCancelEventHandler SelectingItem
        {
            add { Events.AddHandler(EventSelectingItem, value); }
            remove { Events.RemoveHandler(EventSelectingItem, value); }
        }

        /// <summary>
        /// Raises the <see cref="SelectingItem"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemCancelEventArgs"/> object that contains the event data.</param>
        protected virtual void OnSelectingItem(ItemCancelEventArgs e)
        {
            // As with groups, any cancellation is recorded only in e and is not acted on here.
            ItemCancelEventHandler handler = Events[EventSelectingItem] as ItemCancelEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when a new ButtonBarItem is selected by either a programmatic modification or user interaction.
        /// </summary>
        [Description("Event fired when a new ButtonBarItem is selected by either a programmatic modification or user interaction.")]
        public event EventHandler ItemSelected
        {
            add { Events.AddHandler(EventItemSelected, value); }
            remove { Events.RemoveHandler(EventItemSelected, value); }
        }

        /// <summary>
        /// Raises the <see cref="ItemSelected"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnItemSelected(EventArgs e)
        {
            EventHandler handler = Events[EventItemSelected] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the user clicks on a ButtonBarItem.
        /// </summary>
        [Description("Event fired when the user clicks on a ButtonBarItem.")]
        public event ItemEventHandler ItemClick
        {
            add { Events.AddHandler(EventItemClick, value); }
            remove { Events.RemoveHandler(EventItemClick, value); }
        }

        /// <summary>
        /// Raises the <see cref="ItemClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> with the event data.</param>
        protected virtual void OnItemClick(ItemEventArgs e)
        {
            ItemEventHandler handler = Events[EventItemClick] as ItemEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the user clicks on a ButtonBarGroup.
        /// </summary>
        [Description("Event fired when the user clicks on a ButtonBarGroup.")]
        public event GroupEventHandler GroupClick
        {
            add { Events.AddHandler(EventGroupClick, value); }
            remove { Events.RemoveHandler(EventGroupClick, value); }
        }

        /// <summary>
        /// Raises the <see cref="GroupClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="GroupEventArgs"/> with the event data.</param>
        protected virtual void OnGroupClick(GroupEventArgs e)
        {
            GroupEventHandler handler = Events[EventGroupClick] as GroupEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the user renamed a ButtonBarGroup.
        /// </summary>
        [Description("Event fired when the user renamed a ButtonBarGroup.")]
        public event GroupEventHandler GroupRenamed
        {
            add { Events.AddHandler(EventGroupRenamed, value); }
            remove { Events.RemoveHandler(EventGroupRenamed, value); }
        }

        /// <summary>
        /// Raises the <see cref="GroupRenamed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="GroupEventArgs"/> with the event data.</param>
        protected virtual void OnGroupRenamed(GroupEventArgs e)
        {
            GroupEventHandler handler = Events[EventGroupRenamed] as GroupEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the user renamed a ButtonBarItem.
        /// </summary>
        [Description("Event fired when the user renamed a ButtonBarItem.")]
        public event ItemEventHandler ItemRenamed
        {
            add { Events.AddHandler(EventItemRenamed, value); }
            remove { Events.RemoveHandler(EventItemRenamed, value); }
        }

        /// <summary>
        /// Raises the <see cref="ItemRenamed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> with the event data.</param>
        protected virtual void OnItemRenamed(ItemEventArgs e)
        {
            ItemEventHandler handler = Events[EventItemRenamed] as ItemEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when an area of the ButtonBar control is drawn.
        /// </summary>
        public event DrawButtonBarAreaEventHandler DrawButtonBarArea
        {
            add { Events.AddHandler(EventDrawButtonBarArea, value); }
            remove { Events.RemoveHandler(EventDrawButtonBarArea, value); }
        }

        /// <summary>
        /// Raises the <see cref="DrawButtonBarArea"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DrawButtonBarAreaEventArgs"/> object that contains the event data.</param>
        protected virtual void OnDrawButtonBarArea(DrawButtonBarAreaEventArgs e)
        {
            // A handler signals that it painted the area by setting Handled on e; the drawing
            // methods in this class read that flag to skip their own painting.
            DrawButtonBarAreaEventHandler handler = Events[EventDrawButtonBarArea] as DrawButtonBarAreaEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { Events.AddHandler(EventLayoutLoad, value); }
            remove { Events.RemoveHandler(EventLayoutLoad, value); }
        }

        /// <summary>
        /// Raises the <see cref="LayoutLoad"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            // The handler is read from Events at call time, so subscribers added or removed during
            // a layout load are honoured on the next raise.
            EventHandler handler = Events[EventLayoutLoad] as EventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(EventCurrentLayoutChanged, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="CurrentLayoutChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler handler = Events[EventCurrentLayoutChanged] as EventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs before the CurrentLayout property changes
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(EventCurrentLayoutChanging, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanging, value); }
        }

        /// <summary>
        /// Raises the <see cref="CurrentLayoutChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> object that contains the event data.</param>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            // Handlers can set Cancel on e; the flag is returned to the caller through e and is
            // not examined here.
            CancelEventHandler handler = Events[EventCurrentLayoutChanging] as CancelEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Paints every visible group header that overlaps the clip, giving DrawButtonBarArea
        /// subscribers the first chance to draw each one. Returns without drawing anything while showGroupHeaders
        /// is false.
        /// </summary>
        private void DrawGroupsHeaders(Graphics g, Rectangle clipRectangle)
        {
            if (!showGroupHeaders)
                return;
            bool handled = false;
            // Looked up once before the loop rather than once per group.
            bool hasDrawGroupHeaderHandler = HasOwnerDrawnArea(OwnerDrawnArea.GroupHeader);
            foreach (ButtonBarGroup group in groups)
            {
                if (!group.Visible)
                    continue;
                // Only the intersection decides whether to skip the group; drawing still receives
                // the full group.Bounds and relies on the graphics clip.
                Rectangle groupBounds = Rectangle.Intersect(clipRectangle, group.Bounds);
                if (groupBounds.Width <= 0 || groupBounds.Height <= 0)
                    continue;
                // Built per group because enabled state and _suggestedItemState differ from group
                // to group; it is released at the end of the same iteration.
                ButtonBarFormatStyle formatStyle = GetGroupFormatStyle(group);
                if (hasDrawGroupHeaderHandler)
                {
                    DrawButtonBarAreaEventArgs e = new DrawButtonBarAreaEventArgs(g, this, ButtonBarArea.GroupHeader,
                                                                                  group.Bounds, group);
                    OnDrawButtonBarArea(e);
                    handled = e.Handled;
                }
                if (!handled)
                    DrawGroupHeader(g, group, group.Bounds, formatStyle, true);
                // Releases the graphics resources this per-group clone created while drawing.
                formatStyle.ReleaseGraphicsResources();
            }
        }

        /// <summary>
        /// Builds a group's style by successive Clone calls: GroupsStateStyles combined with the
        /// group's own StateStyles, then layered onto the groups background style. A disabled group
        /// or disabled control takes the disabled style regardless of interaction state. Example: a
        /// selected group on an enabled control yields the background style cloned with the normal
        /// style and then with SelectedFormatStyle.
        /// </summary>
        private ButtonBarFormatStyle GetGroupFormatStyle(ButtonBarGroup group)
        {
            ButtonBarStateStyles stateStyle = GroupsStateStyles.Clone(group.StateStyles);
            ButtonBarFormatStyle formatStyle = GetGroupsBackgroundFormatStyle();
            formatStyle = formatStyle.Clone(stateStyle.FormatStyle);
            if (!group.Enabled || !Enabled)
                return formatStyle.Clone(stateStyle.DisabledFormatStyle);
            // SelectedFocus maps to the pressed style and Focus maps to the hot style; any other
            // state keeps the normal style built above.
            switch (group._suggestedItemState)
            {
                case ItemState.SelectedFocus:
                    return formatStyle.Clone(stateStyle.PressedFormatStyle);
                case ItemState.Selected:
                    return formatStyle.Clone(stateStyle.SelectedFormatStyle);
                case ItemState.Focus:
                    return formatStyle.Clone(stateStyle.HotFormatStyle);
            }
            return formatStyle;
        }

        /// <summary>
        /// Uses the same state rules as GetGroupFormatStyle, but starts from a new copy of the
        /// merged normal style rather than the background style. An item also counts as disabled
        /// when its owning group is disabled.
        /// </summary>
        private ButtonBarFormatStyle GetItemFormatStyle(ButtonBarItem item, ButtonBarStateStyles itemsGroupStateStyles)
        {
            ButtonBarStateStyles stateStyle = itemsGroupStateStyles.Clone(item.StateStyles);
            ButtonBarFormatStyle formatStyle = new ButtonBarFormatStyle(stateStyle.FormatStyle);
            if (!item.Enabled || !item.Group.Enabled || !Enabled)
                return formatStyle.Clone(stateStyle.DisabledFormatStyle);
            switch (item._suggestedItemState)
            {
                case ItemState.SelectedFocus:
                    return formatStyle.Clone(stateStyle.PressedFormatStyle);
                case ItemState.Selected:
                    return formatStyle.Clone(stateStyle.SelectedFormatStyle);
                case ItemState.Focus:
                    return formatStyle.Clone(stateStyle.HotFormatStyle);
            }
            return formatStyle;
        }

        /// <summary>
        /// Paints the selected group's background and then its items, with the graphics clip
        /// narrowed to scrollArea throughout. The caller's clip is restored at the end.
        /// </summary>
        private void DrawCurrentGroupItems(Graphics g, Rectangle clipRectangle, ButtonBarStateStyles groupStateStyles, ButtonBarFormatStyle groupFormatStyle)
        {
            // With no groups the method leaves before touching the clip, so there is nothing to
            // restore.
            if (Groups.Count <= 0)
                return;
            // The caller's clip is kept so it can be put back once the items are drawn.
            Region originalClip = g.Clip;
            // This region is owned here: it is disposed each time it is replaced and once more at
            // the end.
            Region itemsRegion = new Region(scrollArea);
            g.Clip = itemsRegion;

            bool hasDrawGroupBackgroundHandler = HasOwnerDrawnArea(OwnerDrawnArea.GroupBackground);
            bool hasDrawItemsHandler = HasOwnerDrawnArea(OwnerDrawnArea.Items);
            bool handled = false;
            // Draw groups background.

            ButtonBarFormatStyle itemsFormatStyle = groupFormatStyle.Clone(groupsBackgroundFormatStyle);
            // The background style stacks the passed group style, groupsBackgroundFormatStyle, and the selected group's own
            // BackgroundFormatStyle, in that order.
            itemsFormatStyle = itemsFormatStyle.Clone(SelectedGroup.BackgroundFormatStyle);
            // When en is set, the background area keeps scrollArea's starting edge but extends to bn's far
            // edge along the orientation. The clip is then narrowed back to scrollArea before the items
            // are drawn.
            if (en)
            {
                Rectangle itemsBackgroundBounds = scrollArea;
                if (orientation == ButtonBarOrientation.Horizontal)
                {
                    // Example: with scrollArea.Left = 5 and bn.Right = 200 the width becomes 195, so the
                    // background reaches bn's right edge.
                    itemsBackgroundBounds.Width = bn.Right - scrollArea.Left;
                }
                else
                {
                    itemsBackgroundBounds.Height = bn.Bottom - scrollArea.Top;
                }
                // The previous region is disposed before it is replaced, so each Region is
                // released exactly once.
                itemsRegion.Dispose();
                itemsRegion = new Region(itemsBackgroundBounds);
                g.Clip = itemsRegion;

                if (hasDrawGroupBackgroundHandler)
                {
                    DrawButtonBarAreaEventArgs e = new DrawButtonBarAreaEventArgs(g, this, ButtonBarArea.GroupBackground,
                                                                                  itemsBackgroundBounds, null);
                    OnDrawButtonBarArea(e);
                    handled = e.Handled;
                }
                if (!handled)
                    DrawGroupBackground(g, itemsBackgroundBounds, itemsFormatStyle.GetBackgroundDrawingStyle(itemsBackgroundBounds), clipRectangle);
                // Narrowing the clip back to scrollArea keeps the items inside scrollArea even though the
                // background extended further.
                itemsRegion.Dispose();
                itemsRegion = new Region(scrollArea);
                g.Clip = itemsRegion;
            }
            else
            {
                if (hasDrawGroupBackgroundHandler)
                {
                    DrawButtonBarAreaEventArgs e = new DrawButtonBarAreaEventArgs(g, this, ButtonBarArea.GroupBackground,
                                                                                  scrollArea, null);
                    OnDrawButtonBarArea(e);
                    handled = e.Handled;
                }
                if (!handled)
                    DrawGroupBackground(g, scrollArea, itemsFormatStyle.GetBackgroundDrawingStyle(scrollArea), clipRectangle);
            }

            // Draw items
            handled = false;
            // Items are tested against the part of the invalidated area that lies inside scrollArea.
            Rectangle clipBounds = Rectangle.Intersect(clipRectangle, scrollArea);

            // The two branches differ in the rectangle used to skip items and in the DrawItem
            // overload they call.
            if (selectedGroup.View == ButtonBarView.LargeIcons)
            {
                foreach (ButtonBarItem item in selectedGroup.Items)
                {
                    if (!item.Visible)
                    {
                        // Hidden items get empty rectangles so their stored Bounds, ImageRectangle
                        // and TextRectangle no longer describe an earlier position.
                        item.SetBounds(Rectangle.Empty);
                        item.ImageRectangle = Rectangle.Empty;
                        item.TextRectangle = Rectangle.Empty;
                        continue;
                    }
                    // In large-icon view only item.Bounds decides whether the item needs painting.
                    Rectangle itemClipBounds = Rectangle.Intersect(clipBounds, item.Bounds);
                    if (itemClipBounds.IsEmpty)
                        continue;
                    ButtonBarFormatStyle itemFormatStyle = GetItemFormatStyle(item, groupStateStyles);
                    if (hasDrawItemsHandler)
                    {
                        DrawButtonBarAreaEventArgs e = new DrawButtonBarAreaEventArgs(g, this, ButtonBarArea.Item,
                                                                                      item.Bounds, item);
                        OnDrawButtonBarArea(e);
                        handled = e.Handled;
                    }
                    if (!handled)
                        DrawItem(g, item, item.Bounds, itemFormatStyle, true);
                    itemFormatStyle.ReleaseGraphicsResources();
                }
            }
            else
            {
                foreach (ButtonBarItem item in selectedGroup.Items)
                {
                    if (!item.Visible)
                    {
                        item.SetBounds(Rectangle.Empty);
                        item.ImageRectangle = Rectangle.Empty;
                        item.TextRectangle = Rectangle.Empty;
                        continue;
                    }
                    // Here TextRectangle is unioned with Bounds, so an item whose text alone
                    // overlaps the clip is still painted.
                    Rectangle itemClipBounds = Rectangle.Intersect(clipBounds, Rectangle.Union(item.Bounds, item.TextRectangle));
                    if (itemClipBounds.IsEmpty)
                        continue;
                    ButtonBarFormatStyle itemFormatStyle = GetItemFormatStyle(item, groupStateStyles);
                    if (hasDrawItemsHandler)
                    {
                        DrawButtonBarAreaEventArgs e = new DrawButtonBarAreaEventArgs(g, this, ButtonBarArea.Item,
                                                                                      item.Bounds, item);
                        OnDrawButtonBarArea(e);
                        handled = e.Handled;
                    }
                    // Small icons are drawn as list items in their bounds, as in DrawElement.
                    if (!handled)
                        DrawListItem(g, item, item.Bounds, itemFormatStyle, true);
                    itemFormatStyle.ReleaseGraphicsResources();
                }
            }
            // The caller's clip is restored before the region is disposed.
            g.Clip = originalClip;
            itemsRegion.Dispose();
            itemsRegion = null;
            itemsFormatStyle.ReleaseGraphicsResources();
        }

        /// <summary>
        /// Returns the first item in collection order whose Visible flag is set. Returns null for a
        /// null group or a group with no visible items.
        /// </summary>
        private ButtonBarItem GetFirstVisibleItemFromGroup(ButtonBarGroup group)
        {
            if (group == null)
                return null;
            foreach (ButtonBarItem item in group.Items)
            {
                if (item.Visible)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Scans from the end of the collection; returns null when the group is null or has no
        /// visible items.
        /// </summary>
        private ButtonBarItem GetLastVisibleItemFromGroup(ButtonBarGroup group)
        {
            if (group == null)
                return null;
            for (int i = group.Items.Count - 1; i >= 0; i--)
            {
                ButtonBarItem item = group.Items[i];
                if (item.Visible)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Searches selectedGroup's items after position index, so an index of -1 starts at the first item.
        /// index is a position in selectedGroup.Items, not a count of visible items.
        /// </summary>
        private ButtonBarItem GetNextVisibleItem(int index)
        {
            ButtonBarGroup group = selectedGroup;
            if (group == null)
                return null;
            for (int i = index + 1; i < group.Items.Count; i++)
            {
                ButtonBarItem item = group.Items[i];
                if (item.Visible)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Searches backwards from index - 1, so an index equal to selectedGroup.Items.Count starts at the
        /// last item. Returns null when nothing earlier is visible.
        /// </summary>
        private ButtonBarItem GetPreviousVisibleItem(int index)
        {
            ButtonBarGroup group = selectedGroup;
            if (group == null)
                return null;
            for (int i = index - 1; i >= 0; i--)
            {
                ButtonBarItem item = group.Items[i];
                if (item.Visible)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Shows or hides scrollUpPane and scrollDownPane from where anchorItem and selectedGroup's first and last visible items sit
        /// relative to scrollArea. It uses vertical edges when orientation is Vertical and horizontal edges
        /// otherwise. It reads item Bounds as they stand, so those rectangles must already reflect
        /// the current layout.
        /// </summary>
        private void UpdateScrollButtons()
        {
            ButtonBarItem firstItem = GetFirstVisibleItemFromGroup(selectedGroup);
            ButtonBarItem lastItem = GetLastVisibleItemFromGroup(selectedGroup);
            if (orientation == ButtonBarOrientation.Vertical)
            {
                // With no height available both are hidden and the remaining checks are skipped.
                if (scrollArea.Height <= 0)
                {
                    scrollUpPane.SetScrollButtonVisibility(false);
                    scrollDownPane.SetScrollButtonVisibility(false);
                    return;
                }
                
                // scrollUpPane shows when anchorItem is an item other than the first visible one, or when anchorItem is the
                // first visible item but starts above scrollArea. Example: anchorItem at index 0 with Bounds.Top =
                // -12 and scrollArea.Top = 0 shows scrollUpPane.
                if (anchorItem != null && firstItem != null &&
                   (anchorItem.Index != firstItem.Index ||
                   anchorItem.Bounds.Top < scrollArea.Top))
                    scrollUpPane.SetScrollButtonVisibility(true);
                else
                    scrollUpPane.SetScrollButtonVisibility(false);

                if (selectedGroup != null && lastItem != null)
                {
                    if (selectedGroup.View == ButtonBarView.LargeIcons)
                    {
                        // In large-icon view, a null anchorItem hides scrollDownPane and ends the method.
                        if (anchorItem == null)
                        {
                            scrollDownPane.SetScrollButtonVisibility(false);
                            return;
                        }
                        // Large icons test the bottom of the last item's TextRectangle rather than
                        // its Bounds. scrollDownPane stays hidden once anchorItem already is the last visible item.
                        Rectangle textBounds = lastItem.TextRectangle;
                        if (textBounds.Bottom > scrollArea.Bottom && anchorItem.Index != lastItem.Index)
                            scrollDownPane.SetScrollButtonVisibility(true);
                        else
                            scrollDownPane.SetScrollButtonVisibility(false);
                    }
                    else
                    {
                        // Other views show scrollDownPane whenever the last visible item's Bounds extends past
                        // scrollArea's bottom, without consulting anchorItem.
                        Rectangle lastItemBounds = lastItem.Bounds;
                        if (lastItemBounds.Bottom > scrollArea.Bottom)
                            scrollDownPane.SetScrollButtonVisibility(true);
                        else
                            scrollDownPane.SetScrollButtonVisibility(false);
                    }
                }
                else
                    scrollDownPane.SetScrollButtonVisibility(false);
            }
            else
            {
                // With no width available both are hidden and the remaining checks are skipped.
                if (scrollArea.Width <= 0)
                {
                    scrollUpPane.SetScrollButtonVisibility(false);
                    scrollDownPane.SetScrollButtonVisibility(false);
                    return;
                }
                // Same rule as the vertical case, comparing Left edges instead of Top edges.
                if (anchorItem != null && firstItem != null &&
                   (anchorItem.Index != firstItem.Index ||
                   anchorItem.Bounds.Left < scrollArea.Left))
                    scrollUpPane.SetScrollButtonVisibility(true);
                else
                    scrollUpPane.SetScrollButtonVisibility(false);

                if (selectedGroup != null && selectedGroup.Items.Count > 0)
                {
                    ButtonBarItem item = GetLastVisibleItemFromGroup(selectedGroup);
                    if (item != null)
                    {
                        Rectangle lastItemBounds = item.Bounds;
                        // Hides scrollDownPane when the last visible item's right edge plus 10 still fits
                        // within scrollArea, or when anchorItem already is that item. Example: Right = 195 and
                        // scrollArea.Right = 200 give 205 > 200, so the checks continue; Right = 190 gives
                        // 200 <= 200, which hides scrollDownPane.
                        if (lastItemBounds.Right + 10 <= scrollArea.Right || anchorItem == item)
                        {
                            scrollDownPane.SetScrollButtonVisibility(false);
                            return;
                        }
                        if (anchorItem == null)
                        {
                            scrollDownPane.SetScrollButtonVisibility(false);
                            return;
                        }
                        Rectangle ownerBounds = item.Bounds;
                        // scrollDownPane shows only when the last visible item does not share anchorItem's left edge.
                        if (ownerBounds.Left != anchorItem.Bounds.Left)
                            scrollDownPane.SetScrollButtonVisibility(true);
                        else
                            scrollDownPane.SetScrollButtonVisibility(false);
                    }
                    else
                        scrollDownPane.SetScrollButtonVisibility(false);
                }
                else
                    scrollDownPane.SetScrollButtonVisibility(false);
            }
        }

        /// <summary>
        /// Applies the resolved visual style of one themed area to the matching format styles, then
        /// calls RefreshStyles to turn them into concrete styles. Border changes no styles: it only
        /// triggers a layout update and returns early.
        /// </summary>
        internal void InitializeVisualStyle(ThemedArea theme)
        {
            if (theme == ThemedArea.Border)
            {
                UpdateLayout(false);
                return;
            }
            // The area's own style is used, or the control's VisualStyle when the area is set to
            // Default.
            VisualStyle visualStyle = GetVisualStyle(theme);
            switch (theme)
            {
                case ThemedArea.Background:
                    GroupsBackgroundFormatStyle.SetStyle(visualStyle);
                    break;
                case ThemedArea.Groups:
                    GroupsStateStyles.FormatStyle.SetStyle(visualStyle);
                    GroupsStateStyles.HotFormatStyle.SetStyle(visualStyle);
                    // Groups is the only case here that sets styles and also requests a layout
                    // update.
                    UpdateLayout(false);
                    break;
                case ThemedArea.Items:
                    ItemsStateStyles.HotFormatStyle.SetStyle(visualStyle);
                    ItemsStateStyles.SelectedFormatStyle.SetStyle(visualStyle);
                    ItemsStateStyles.PressedFormatStyle.SetStyle(visualStyle);
                    ItemsStateStyles.FormatStyle.SetStyle(visualStyle);
                    break;
                case ThemedArea.Border:
                    UpdateLayout(false);
                    break;
            }

            // Reached for every area except Border, so styles set above are resolved together with
            // all the others.
            RefreshStyles();
        }

        /// <summary>
        /// Re-resolves groupsBackgroundFormatStyle and the normal, hot, selected, pressed and disabled styles for both
        /// groups and items. The setters for VisualStyle, OfficeColorScheme and OfficeCustomColor
        /// call it so that stored renderers match the current settings.
        /// </summary>
        private void RefreshStyles()
        {
            RefreshBackgroundStyle(groupsBackgroundFormatStyle);
            RefreshBackgroundStyle(GroupsStateStyles.FormatStyle);
            RefreshBackgroundStyle(GroupsStateStyles.HotFormatStyle);
            RefreshBackgroundStyle(GroupsStateStyles.SelectedFormatStyle);
            RefreshBackgroundStyle(GroupsStateStyles.PressedFormatStyle);
            RefreshBackgroundStyle(GroupsStateStyles.DisabledFormatStyle);
            RefreshBackgroundStyle(ItemsStateStyles.FormatStyle);
            RefreshBackgroundStyle(ItemsStateStyles.HotFormatStyle);
            RefreshBackgroundStyle(ItemsStateStyles.SelectedFormatStyle);
            RefreshBackgroundStyle(ItemsStateStyles.PressedFormatStyle);
            RefreshBackgroundStyle(ItemsStateStyles.DisabledFormatStyle);

        }

        /// <summary>
        /// Turns a Default style into a concrete ButtonBarStyle. The format style's own VisualStyle
        /// is used, or the control's when that is also Default. Each recognised VisualStyle maps to
        /// the ButtonBarStyle of the same name, and any other value maps to
        /// ButtonBarStyle.Office2000.
        /// </summary>
        private void RefreshBackgroundStyle(ButtonBarFormatStyle formatStyle)
        {
            ButtonBarStyle style = formatStyle.ButtonBarStyle;
            // An explicitly chosen, non-Default style is kept as is, and only its renderer is
            // refreshed below.
            if (style == ButtonBarStyle.Default)
            {
                VisualStyle visualStyle = formatStyle.VisualStyle;

                if(visualStyle == VisualStyle.Default)
                    visualStyle = this.VisualStyle;

                switch (visualStyle)
                {
                    case VisualStyle.Office2003:
                        style = ButtonBarStyle.Office2003;
                        break;
                    case VisualStyle.VS2005:
                        style = ButtonBarStyle.VS2005;
                        break;
                    case VisualStyle.VS2010:
                        style = ButtonBarStyle.VS2010;
                        break;
                    case VisualStyle.Office2007:
                        style = ButtonBarStyle.Office2007;
                        break;
                    case VisualStyle.Office2010:
                        style = ButtonBarStyle.Office2010;
                        break;
                    default:
                        style = ButtonBarStyle.Office2000;
                        break;
                }
            }

            // Only ButtonBarStyle.Office2007 and Office2010 get a renderer, built from the current
            // OfficeColorScheme and OfficeCustomColor; all other styles pass null.
            Office2007ControlRenderer renderingOffice2007 = null;
            if (style == ButtonBarStyle.Office2007)
                renderingOffice2007 = Office2007SchemeInformation.GetControlRenderer(StyleHelper.MapOfficeColorScheme(this.OfficeColorScheme), OfficeCustomColor);
            else if (style == ButtonBarStyle.Office2010)
                renderingOffice2007 = Office2010SchemeInformation.GetControlRenderer(StyleHelper.MapOfficeColorScheme(this.OfficeColorScheme), OfficeCustomColor);

            // SetStyle receives the concrete style, the appearance options and either the renderer
            // or null.
            formatStyle.SetStyle(style, GetAppearanceOptions(), renderingOffice2007);
        }

        /// <summary>
        /// Fills the invalidated area, draws the border, and when drawItems is true paints the
        /// selected group's items and the group headers. bn is reassigned as painting proceeds.
        /// While items and headers are drawn it holds the area inside the border; on return it
        /// holds the rectangle left by the final border painting.
        /// </summary>
        private void DrawBackground(Graphics g, Rectangle clipRectangle, bool drawItems)
        {
            ButtonBarFormatStyle defaultFormatStyle = GetGroupsBackgroundFormatStyle();
            Rectangle clientArea = ClientRectangle;

            VisualStyle visualStyle = GetVisualStyle(ThemedArea.Background);
            // Schemed backgrounds take their brush from painter, which is created on first use from the
            // control's style, colour scheme and custom colour.
            if (ShouldPaintSchemedArea(ThemedArea.Background))
            {
                if (painter == null)
                    painter = new ButtonBarPainter(this.VisualStyle, this.OfficeColorScheme, OfficeCustomColor);

                // The brush angle is 90 for a horizontal bar and 0 otherwise.
                float angle = 0;
                if (orientation == ButtonBarOrientation.Horizontal)
                    angle = 90;
                // The brush is sized to the whole ClientRectangle but only clipRectangle is
                // filled, so a partial repaint lines up with a full repaint.
                Brush brush = painter.GetBrush(ClientRectangle, visualStyle, angle);
                if (brush != null)
                {
                    g.FillRectangle(brush, clipRectangle);
                    brush.Dispose();
                    brush = null;
                }
            }
            else
            {
                // A copy is used so that the fallback BackColor assigned below leaves
                // GroupsBackgroundFormatStyle unchanged.
                ButtonBarFormatStyle backFormatStyle = new ButtonBarFormatStyle(GroupsBackgroundFormatStyle);
                if (backFormatStyle.BackColor.IsEmpty)
                {
                    backFormatStyle.BackColor = GetBackgroundColor();
                }
                // This brush belongs to backFormatStyle and is released through
                // ReleaseGraphicsResources rather than disposed here.
                Brush brush = backFormatStyle.GetBackgroundDrawingStyle(ClientRectangle);
                if (brush != null)
                {
                    g.FillRectangle(brush, clipRectangle);
                    backFormatStyle.ReleaseGraphicsResources();
                }
            }

            bn = clientArea;

            // deflates background to allow for the border style to be drawn
            newBorderStyle borderStyle = newBorderStyle.SunkenLight3D;
            // A schemed border is allowed one pixel, so the inner area shrinks by one on each
            // side. Other non-None borders take the inner area that skinShadows.DrawBorder returns.
            if (ShouldPaintSchemedArea(ThemedArea.Border) && GetBorderStyle() != Janus.Windows.ButtonBar.BorderStyle.None)
            {
                if (painter == null)
                    painter = new ButtonBarPainter(this.VisualStyle, this.OfficeColorScheme, OfficeCustomColor);
                clientArea.Inflate(-1, -1);
            }
            else
            {
                if (GetBorderStyle() == Janus.Windows.ButtonBar.BorderStyle.Standard)
                    borderStyle = newBorderStyle.Sunken;
                else if (GetBorderStyle() == Janus.Windows.ButtonBar.BorderStyle.Flat)
                    borderStyle = newBorderStyle.Flat;
                if (GetBorderStyle() != Janus.Windows.ButtonBar.BorderStyle.None)
                {
                    skinShadows.SetBackgroundColor(GetBackgroundColor());
                    skinShadows.SetForeColor(FlatBorderColor);
                    // This first DrawBorder call supplies the inner rectangle used for items and
                    // headers; the border is drawn again at the end, on top of them.
                    clientArea = skinShadows.DrawBorder(g, skinShadows, ClientRectangle, borderStyle);
                }
            }

            bn = clientArea;
            if (drawItems)
            {
                // groupsMeasured and itemsMeasured gate one-time resource painting: once set to true here, the matching
                // call is skipped on later paints.
                if (!groupsMeasured)
                {
                    PaintButtonBarGraphicResources(g);
                    groupsMeasured = true;
                }
                if (!itemsMeasured)
                {
                    PaintSelectedGroupGraphicResources(g, selectedGroup);
                    itemsMeasured = true;
                }

                // Items are drawn only for a selected group that is not a Container. They are
                // drawn before the headers, so the headers paint over them.
                if (selectedGroup != null && !selectedGroup.Container)
                {
                    // Item state styles layer itemsStateStyles with the selected group's ItemsStateStyles.
                    ButtonBarStateStyles styles = new ButtonBarStateStyles(itemsStateStyles);
                    styles = styles.Clone(selectedGroup.ItemsStateStyles);
                    DrawCurrentGroupItems(g, clipRectangle, styles, defaultFormatStyle);
                }

                // Draw groups headers

                DrawGroupsHeaders(g, clipRectangle);
            }
            // The border is redrawn last, starting from the full client rectangle, so nothing
            // painted inside can cover it.
            clientArea = ClientRectangle;
            bn = clientArea;
            if (ShouldPaintSchemedArea(ThemedArea.Border) && GetBorderStyle() != Janus.Windows.ButtonBar.BorderStyle.None)
            {
                Pen borderPen;
                // Schemed border styles stroke with a copy of painter.BorderPen that is disposed right
                // after use; other styles paint with painter's painter.
                if (StyleHelper.IsSchemed(GetVisualStyle(ThemedArea.Border)))
                {
                    borderPen = new Pen(painter.BorderPen);
                    clientArea = StyleHelper.PaintBorder(g, borderPen, clientArea);
                    borderPen.Dispose();
                    borderPen = null;
                }
                else
                    clientArea = StyleHelper.PaintBorder(g, painter.GetPainter(), clientArea);
            }
            else if (GetBorderStyle() != Janus.Windows.ButtonBar.BorderStyle.None)
            {
                skinShadows.SetBackgroundColor(GetBackgroundColor());
                skinShadows.SetForeColor(FlatBorderColor);
                clientArea = skinShadows.DrawBorder(g, skinShadows, ClientRectangle, borderStyle);
            }

            bn = clientArea;
            // Releases the style built at the start, which was shared by the items and headers.
            defaultFormatStyle.ReleaseGraphicsResources();
        }

        [Category("Appearance"), Description("Specifies how the background image of the ButtonBar is drawn."), DefaultValue(ImageDrawMode.Stretched)]
        public ImageDrawMode BackgroundImageDrawMode
        {
            get { return backgroundImageDrawMode; }
            // Undefined enum values throw; an actual change repaints only the scrollArea area.
            set
            {
                if (!Enum.IsDefined(typeof(ImageDrawMode), value))
                    throw new InvalidEnumArgumentException();
                if (value != backgroundImageDrawMode)
                {
                    backgroundImageDrawMode = value;
                    Invalidate(scrollArea);
                }
            }
        }

        [DefaultValue(SelectionArea.Image), Description("Specifies which part of the ButtonBarItem objects will be selected when the mouse pointer moves over them."), Category("Appearance")]
        public SelectionArea SelectionArea
        {
            get { return selectionArea; }
            set
            {
                // Changing which part of an item reacts to the pointer updates the hot item
                // immediately.
                if (selectionArea != value)
                {
                    selectionArea = value;
                    UpdateHotItem();
                }
            }
        }

        /// <summary>
        /// Returns the style set for one area in VisualStyleAreas. Falls back to the control's
        /// VisualStyle when that style is Default or when the theme matches no case.
        /// </summary>
        internal VisualStyle GetVisualStyle(ThemedArea theme)
        {
            VisualStyle visualStyle = VisualStyle.Default;
            switch (theme)
            {
                case ThemedArea.Background:
                    visualStyle = VisualStyleAreas.BackgroundStyle;
                    break;
                case ThemedArea.Border:
                    visualStyle = VisualStyleAreas.ControlBorderStyle;
                    break;
                case ThemedArea.Groups:
                    visualStyle = VisualStyleAreas.GroupsStyle;
                    break;
                case ThemedArea.Items:
                    visualStyle = VisualStyleAreas.ItemsStyle;
                    break;
            }

            if(visualStyle == VisualStyle.Default)
                visualStyle = this.VisualStyle;

            return visualStyle;
        }

        [Category("Appearance"), Description("Returns the ButtonBarAreasStyle object used to specify the Style for the areas in the ButtonBar control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonBarVisualStyleAreas VisualStyleAreas
        {
            get { return visualStyleAreas; }
        }

        [Description("Specifies the the appearance for the ButtonBar control."), Category("Appearance")]
        public VisualStyle VisualStyle
        {
            // When janusColorScheme is set, its style takes precedence over the stored visualStyle, and any value not
            // listed here reads back as Standard.
            get
            {
                if (janusColorScheme != null)
                {
                    switch (janusColorScheme.VisualStyle)
                    {
                        case Janus.Windows.Common.VisualStyle.Office2003:
                            return VisualStyle.Office2003;
                        case Janus.Windows.Common.VisualStyle.Office2007:
                            return VisualStyle.Office2007;
                        case Janus.Windows.Common.VisualStyle.Office2010:
                            return VisualStyle.Office2010;
                        case Janus.Windows.Common.VisualStyle.VS2005:
                            return VisualStyle.VS2005;
                        case Janus.Windows.Common.VisualStyle.VS2010:
                            return VisualStyle.VS2010;
                        default:
                            return VisualStyle.Standard;
                    }
                }
                return visualStyle;
            }
            set
            {
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                // Default is stored as Standard, so ShouldSerializeVisualStyle treats the two the
                // same.
                if (value == VisualStyle.Default)
                    value = VisualStyle.Standard;

                // On a real change, groupsBackgroundFormatStyle and the group and item format styles listed here are reset
                // to Default and re-resolved for the new style. A layout update follows.
                if (visualStyle != value)
                {
                    visualStyle = value;
                    groupsBackgroundFormatStyle.SetStyle(ButtonBarStyle.Default);
                    GroupsStateStyles.FormatStyle.SetStyle(ButtonBarStyle.Default);
                    ItemsStateStyles.FormatStyle.SetStyle(ButtonBarStyle.Default);
                    ItemsStateStyles.HotFormatStyle.SetStyle(ButtonBarStyle.Default);
                    ItemsStateStyles.SelectedFormatStyle.SetStyle(ButtonBarStyle.Default);
                    ItemsStateStyles.PressedFormatStyle.SetStyle(ButtonBarStyle.Default);
                    RefreshStyles();
                    UpdateLayout(false);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            // Compares the stored visualStyle rather than the getter, so a style that comes from janusColorScheme is
            // never serialized.
            return visualStyle != VisualStyle.Standard;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            VisualStyle = VisualStyle.Standard;
        }

        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010."),
          Localizable(false),
          DefaultValue(OfficeColorScheme.Default)]
        public OfficeColorScheme OfficeColorScheme
        {
            get
            {
                // When janusColorScheme is set, its colour scheme, mapped to this enum, takes precedence over
                // officeColorScheme.
                if (janusColorScheme != null)
                    return StyleHelper.MapOfficeColorScheme(janusColorScheme.OfficeColorScheme);
                return officeColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof(OfficeColorScheme), value))
                    throw new InvalidEnumArgumentException();
                // A change re-resolves renderers and invalidates child controls as well.
                if (value != officeColorScheme)
                {
                    officeColorScheme = value;
                    RefreshStyles();
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.
        /// </summary>
        [Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
        public Color OfficeCustomColor
        {
            get
            {
                // When appearance options exist they supply the colour. The setter still stores
                // officeCustomColor, which is read only when there are no options.
                if (GetAppearanceOptions() != null)
                    return GetAppearanceOptions().OfficeCustomColor;
                return officeCustomColor;
            }
            set
            {
                if (officeCustomColor != value)
                {
                    officeCustomColor = value;
                    RefreshStyles();
                    Invalidate(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Localizable(false), Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme"), Browsable(false), Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        public Office2007ColorScheme Office2007ColorScheme
        {
            // Converts to and from OfficeColorScheme, so this property keeps no value of its own.
            get { return StyleHelper.MapOffice2007ColorScheme(OfficeColorScheme); }
            set { OfficeColorScheme = StyleHelper.MapOfficeColorScheme(value); }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            // Always false, so the designer writes only OfficeColorScheme and never this property.
            return false;
        }
    }
}
