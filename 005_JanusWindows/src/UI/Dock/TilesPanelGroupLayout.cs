/*
 * Lays out the visible panels of a UIPanelGroup side by side or stacked, and lets the user move
 * the bar between two neighbouring panels by dragging it. A left mouse press on a splitter
 * rectangle held in wg starts a drag. BeginSplitterDrag works out the screen area the bar may
 * travel in from both panels' minimum and maximum sizes, draws a reversible frame and installs
 * this object as an application message filter. Mouse moves redraw the frame clamped to that area.
 * Mouse up, or one filtered key message, ends the drag through a, which either resizes the two
 * panels and stores their new lengths in TileSize or just removes the frame.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
    internal partial class TilesPanelGroupLayout : PanelGroupLayout, IMessageFilter
    {
        #region Types

        /// <summary>
        /// Orientation of the tiling; the value a is the one IsHorizontal tests for, and it is the
        /// default of tileOrientation.
        /// </summary>
        internal enum TileDirection
        {
            a = 0,
            b = 1,
        }
        /// <summary>
        /// One draggable bar: the constructor stores the bar's bounds in a and the panels on either
        /// side of it in b and c, in that order.
        /// </summary>
        internal struct TileSplitter
        {
            internal Rectangle a;
            internal UIPanelBase b;
            internal UIPanelBase c;

            internal TileSplitter(Rectangle bounds, UIPanelBase first, UIPanelBase second)
            {
                a = bounds;
                b = first;
                c = second;
            }
        }
        #endregion Types

        /// <summary>
        /// Fixed at construction; every size and position calculation below branches on it through
        /// IsHorizontal.
        /// </summary>
        private TilesPanelGroupLayout.TileDirection tileOrientation = TilesPanelGroupLayout.TileDirection.a;
        /// <summary>
        /// Read by d for hit testing, by GetCursor and by ProcessPaint; a null array means no
        /// splitter can be hit, painted or dragged.
        /// </summary>
        protected TilesPanelGroupLayout.TileSplitter[] wg;
        /// <summary>
        /// Index into wg of the bar being dragged, or -1 when no drag is in progress; the mouse
        /// handlers use it to tell whether a drag is active.
        /// </summary>
        private int splitterIndex = -1;
        /// <summary>
        /// Screen-coordinate area the dragged bar may occupy, computed once per drag in
        /// BeginSplitterDrag.
        /// </summary>
        private Rectangle dragBounds;
        /// <summary>
        /// Screen rectangle of the frame currently drawn for the dragged bar, or Rectangle.Empty
        /// when none is on screen.
        /// </summary>
        private Rectangle splitterRectangle;
        /// <summary>
        /// Screen position of the bar when the drag began; a measures the panels' size change
        /// against it.
        /// </summary>
        private Point dragStart;

        internal TilesPanelGroupLayout(UIPanelGroup group, TilesPanelGroupLayout.TileDirection orientation) : base(group)
        {
            tileOrientation = orientation;
            splitterIndex = -1;
            wg = null;
        }

        /// <summary>
        /// Installed only between BeginSplitterDrag and a. Returning true keeps a message from
        /// being dispatched, so the messages in the last group of cases are swallowed for the
        /// length of the drag.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                // Message 256 with a WParam of 27 ends the drag as a cancel; the coordinates
                // passed to a are ignored in that case.
                case 256:
                    if ((int)m.WParam == 27)
                    {
                        a(0, 0, true);
                    }
                    break;
                // Message 15 takes the drag frame off screen through h and then lets the message
                // go through.
                case 15:
                    h();
                    break;
                case 162:
                case 165:
                case 168:
                case 172:
                case 517:
                case 520:
                case 524:
                    return true;
            }
            return false;
        }
        private bool IsHorizontal()
        {
            return tileOrientation == TilesPanelGroupLayout.TileDirection.a;
        }
        internal override bool AcceptsGroups
        {
            get { return true; }
        }

        /// <summary>
        /// A drag can start only with the left button; the returned value is false only when a
        /// splitter drag has begun.
        /// </summary>
        internal override bool ProcessMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                splitterIndex = d(e.X, e.Y);
            }
            if (splitterIndex != -1)
            {
                BeginSplitterDrag(e.X, e.Y);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When a drop asks for a new group with the same orientation as this group's style, the
        /// panel is put straight into this group instead. The index is offset by the target group's
        /// DockIndex, so target index 1 in a group at DockIndex 2 becomes index 3 here.
        /// </summary>
        internal override void ProcessChildDropInfo(PanelDropInfo layout)
        {
            if (layout.CreateNewGroup && layout.Orientation == panelGroup.GroupStyle)
            {
                layout.CreateNewGroup = false;
                layout.TargetIndex = layout.TargetGroup.DockIndex + layout.TargetIndex;
                layout.TargetGroup = panelGroup;
            }
        }

        internal override bool IsTab
        {
            get { return false; }
        }

        /// <summary>
        /// Only a root floating window holding more than one visible panel is dragged as a whole
        /// group.
        /// </summary>
        internal override bool ShouldDragGroup()
        {
            return panelGroup.IsRootFloatingWindow && VisiblePanels.Count > 1;
        }

        /// <summary>
        /// While a drag is active the move only updates the drag frame and returns false; otherwise
        /// it returns true.
        /// </summary>
        internal override bool ProcessMouseMove(MouseEventArgs e)
        {
            if (splitterIndex != -1)
            {
                MoveSplitter(e.X, e.Y);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A release during a drag commits it: a applies the frame's final position, not the
        /// release point.
        /// </summary>
        internal override bool ProcessMouseUp(MouseEventArgs e)
        {
            if (splitterIndex != -1)
            {
                a(e.X, e.Y, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Paints the background of every splitter rectangle with the panel manager's layout style;
        /// nothing is drawn without a manager.
        /// </summary>
        internal override void ProcessPaint(PaintEventArgs e)
        {
            if (wg != null)
            {
                UIPanelManager uIPanelManager = null;
                if (panelGroup != null)
                {
                    uIPanelManager = panelGroup.PanelManager;
                }
                if (uIPanelManager != null)
                {
                    PanelPainterBase painter = uIPanelManager.PanelLayoutStyle;
                    foreach (TilesPanelGroupLayout.TileSplitter splitter in wg)
                    {
                        painter.DrawBackground(e.Graphics, panelGroup, splitter.a);
                    }
                }
            }
        }

        internal override bool ProcessCloseButtonClick(UIPanelBase panel)
        {
            return false;
        }

        /// <summary>
        /// Rescales every visible panel's TileSize so that their sum equals the group's length
        /// minus one SizingBarSize per gap. The resized panel and one neighbour then share their
        /// combined TileSize, with the panel keeping its current pixel length.
        /// </summary>
        internal override void OnPanelResize(UIPanelBase panel)
        {
            if (!VisiblePanels.Contains(panel))
            {
                return;
            }
            if (VisiblePanels.Count < 1)
            {
                RefreshGroupLayout();
                return;
            }
            int totalSize = 0;
            foreach (UIPanelBase item in VisiblePanels)
            {
                totalSize += item.TileSize;
            }
            int available = 0;
            if (IsHorizontal())
            {
                available = panelGroup.Width;
            }
            else
            {
                available = panelGroup.Height;
            }
            // Example: width 300, SizingBarSize 4 and three panels leave 300 - 2*4 = 292 to share.
            available -= panelGroup.SizingBarSize * (VisiblePanels.Count - 1);
            // With TileSizes 100, 100 and 100 the ratio is 292/300 and each panel truncates to 97.
            float ratio = (float)available / (float)totalSize;
            foreach (UIPanelBase item in VisiblePanels)
            {
                item.TileSize = (int)((float)item.TileSize * ratio);
            }
            totalSize = 0;
            foreach (UIPanelBase item in VisiblePanels)
            {
                totalSize += item.TileSize;
            }
            // Truncation loses pixels (291 against 292 here), so the resized panel absorbs the
            // difference: 97 - (291 - 292) = 98.
            if (totalSize != available)
            {
                panel.TileSize -= totalSize - available;
            }
            // Passing true first takes the next panel in the list, or the previous one when the
            // panel is last, without regard to visibility.
            int index = VisiblePanels.IndexOf(panel);
            UIPanelBase neighbor = this.FindAdjacentPanel(index, true);
            if (neighbor == null)
            {
                neighbor = this.FindAdjacentPanel(index, false);
            }
            if (neighbor == null)
            {
                RefreshGroupLayout();
                return;
            }
            int currentSize = 0;
            if (IsHorizontal())
            {
                currentSize = panel.Width;
            }
            else
            {
                currentSize = panel.Height;
            }
            // Example: if the panel is now 120 wide and the neighbour's TileSize is 97, the pair
            // total 218 becomes 120 and 98.
            totalSize = panel.TileSize + neighbor.TileSize;
            panel.TileSize = currentSize;
            neighbor.TileSize = totalSize - currentSize;
            RefreshGroupLayout();
        }

        /// <summary>
        /// Looks forward from index first, then backward, and returns the nearest match or null
        /// when none exists. With ignoreVisibility false, panels whose Visible is false are
        /// skipped.
        /// </summary>
        private UIPanelBase FindAdjacentPanel(int index, bool ignoreVisibility)
        {
            int found = -1;
            for (int i = index + 1; i < VisiblePanels.Count; i++)
            {
                UIPanelBase candidate = (UIPanelBase)VisiblePanels[i];
                if (ignoreVisibility || candidate.Visible)
                {
                    found = i;
                    break;
                }
            }
            if (found == -1)
            {
                for (int i = index - 1; i >= 0; i--)
                {
                    UIPanelBase candidate = (UIPanelBase)VisiblePanels[i];
                    if (ignoreVisibility || candidate.Visible)
                    {
                        found = i;
                        break;
                    }
                }
            }
            if (found == -1)
            {
                return null;
            }
            return (UIPanelBase)VisiblePanels[found];
        }

        private int GetLength(Size size)
        {
            if (IsHorizontal())
            {
                return size.Width;
            }
            return size.Height;
        }

        /// <summary>
        /// Width is the sum of the panels' minimum widths plus one SizingBarSize per gap; height is
        /// the largest minimum height plus the caption bar height when that height is positive.
        /// Example: 100x50 and 80x70 with a bar of 4 give 184 by 70 plus the caption.
        /// </summary>
        internal override Size MinimumSize
        {
            get
            {
                int width = 0;
                int height = -1;
                foreach (UIPanelBase item in VisiblePanels)
                {
                    Size minimumSize = item.GetMinimumSize();
                    width += minimumSize.Width;
                    if (height < minimumSize.Height)
                    {
                        height = minimumSize.Height;
                    }
                }
                width += (VisiblePanels.Count - 1) * panelGroup.SizingBarSize;
                if (height > 0)
                {
                    height += panelGroup.GetCaptionBarHeight();
                }
                return new Size(width, height);
            }
        }

        /// <summary>
        /// Width is summed only while panels report a nonzero maximum width. A zero from any panel
        /// stops the sum, and the bar and caption additions are then skipped.
        /// </summary>
        internal override Size MaximumSize
        {
            get
            {
                int width = 0;
                int height = 0;
                bool limited = VisiblePanels.Count > 0;
                foreach (UIPanelBase item in VisiblePanels)
                {
                    Size maximumSize = item.GetMaximumSize();
                    if (limited)
                    {
                        if (maximumSize.Width == 0)
                        {
                            limited = false;
                        }
                        else
                        {
                            width += maximumSize.Width;
                        }
                    }
                    // Height takes a panel's maximum height whenever the current value is zero or
                    // larger, so it tends toward the smallest maximum.
                    if (height > maximumSize.Height || height == 0)
                    {
                        height = maximumSize.Height;
                    }
                }
                if (limited)
                {
                    width += (VisiblePanels.Count - 1) * panelGroup.SizingBarSize;
                    if (height > 0)
                    {
                        height += panelGroup.GetCaptionBarHeight();
                    }
                }
                return new Size(width, height);
            }
        }

        /// <summary>
        /// Over a hit splitter the cursor is a vertical split for horizontal tiling and a
        /// horizontal split otherwise.
        /// </summary>
        internal override Cursor GetCursor(Point point)
        {
            if (wg != null)
            {
                int index = d(point.X, point.Y);
                if (index != -1)
                {
                    if (IsHorizontal())
                    {
                        return Cursors.VSplit;
                    }
                    return Cursors.HSplit;
                }
            }
            return base.GetCursor(point);
        }

        /// <summary>
        /// Returns the index of the first splitter whose rectangle contains the point and whose two
        /// panels are both visible, or -1, including when wg is null.
        /// </summary>
        protected int d(int x, int y)
        {
            if (wg != null)
            {
                for (int i = 0; i < wg.Length; i++)
                {
                    TilesPanelGroupLayout.TileSplitter splitter = wg[i];
                    if (splitter.a.Contains(x, y) && splitter.b.Visible && splitter.c.Visible)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Computes the drag limits, shows the frame and starts filtering messages; a must run
        /// afterwards to undo each of these.
        /// </summary>
        private void BeginSplitterDrag(int x, int y)
        {
            splitterIndex = d(x, y);
            if (splitterIndex == -1)
            {
                return;
            }
            TilesPanelGroupLayout.TileSplitter splitter = wg[splitterIndex];
            int num;
            if (!IsHorizontal())
            {
                // The area spans both panels along the tiling axis, starting at the first panel's
                // edge and across the full display width.
                Rectangle area = new Rectangle(DisplayRectangle.Left, splitter.b.Top, DisplayRectangle.Width, splitter.b.Height + splitter.c.Height);
                Rectangle firstRange;
                // firstRange holds the positions allowed by the first panel: cut to its maximum
                // from the top, moved down by its minimum, then grown by the bar's thickness.
                firstRange = new Rectangle(area.Left, area.Top, area.Width, area.Height);
                num = splitter.b.GetMaximumSize().Height;
                if (num > 0 && num < firstRange.Height)
                {
                    firstRange.Height = num;
                }
                num = splitter.b.GetMinimumSize().Height;
                if (num > 0)
                {
                    firstRange.Y += num;
                    firstRange.Height -= num;
                }
                firstRange.Height += splitter.a.Height;
                Rectangle secondRange;
                // secondRange holds the positions allowed by the second panel: cut to its maximum
                // from the bottom, shortened by its minimum, then grown by the bar's thickness.
                secondRange = new Rectangle(area.Left, area.Top, area.Width, area.Height);
                num = splitter.c.GetMaximumSize().Height;
                if (num > 0 && num < secondRange.Height)
                {
                    secondRange.Y = secondRange.Bottom - num;
                    secondRange.Height = num;
                }
                num = splitter.c.GetMinimumSize().Height;
                if (num > 0)
                {
                    secondRange.Height -= num;
                }
                secondRange.Height += splitter.a.Height;
                // Example: panels at top 0 with heights 100 and 100, a bar 4 high, minimums 30 and
                // 20 and no maximums give 30..204 and 0..184, which intersect to 30..184.
                dragBounds = Rectangle.Intersect(firstRange, secondRange);
                // When the constraints cannot both be met the bar is confined to where it already
                // is, so it cannot move.
                if (dragBounds.IsEmpty)
                {
                    dragBounds = splitter.a;
                }
            }
            else
            {
                Rectangle area = new Rectangle(splitter.b.Left, DisplayRectangle.Top, splitter.b.Width + splitter.c.Width, DisplayRectangle.Height);
                Rectangle firstRange;
                firstRange = new Rectangle(area.Left, area.Top, area.Width, area.Height);
                num = splitter.b.GetMaximumSize().Width;
                if (num > 0 && num < firstRange.Width)
                {
                    firstRange.Width = num;
                }
                num = splitter.b.GetMinimumSize().Width;
                if (num > 0)
                {
                    firstRange.X += num;
                    firstRange.Width -= num;
                }
                firstRange.Width += splitter.a.Width;
                Rectangle secondRange;
                secondRange = new Rectangle(area.Left, area.Top, area.Width, area.Height);
                num = splitter.c.GetMaximumSize().Width;
                if (num > 0 && num < secondRange.Width)
                {
                    secondRange.X = secondRange.Right - num;
                    secondRange.Width = num;
                }
                num = splitter.c.GetMinimumSize().Width;
                if (num > 0)
                {
                    secondRange.Width -= num;
                }
                secondRange.Width += splitter.a.Width;
                dragBounds = Rectangle.Intersect(firstRange, secondRange);
                if (dragBounds.IsEmpty)
                {
                    dragBounds = splitter.a;
                }
            }
            // The drag limits and the frame are kept in screen coordinates, the same space
            // GetSplitterRectangle converts the mouse point into.
            dragBounds.Location = panelGroup.PointToScreen(dragBounds.Location);
            splitterRectangle = splitter.a;
            splitterRectangle.Location = panelGroup.PointToScreen(splitterRectangle.Location);
            DrawingUtilities.DrawReversibleFrames(new Rectangle[] { splitterRectangle });
            // Recorded after conversion so that a compares two screen positions.
            dragStart = splitterRectangle.Location;
            // From here on PreFilterMessage sees the application's messages until a removes the
            // filter.
            Application.AddMessageFilter(this);
        }
        /// <summary>
        /// Centres a bar of SizingBarSize thickness on the mouse and clamps it inside dragBounds.
        /// Example: bar 4 and limits 30..184: a mouse at 150 gives 148, and a mouse at 190 gives
        /// 188, which is clamped to 184 - 4 = 180.
        /// </summary>
        private Rectangle GetSplitterRectangle(int x, int y)
        {
            Point point = panelGroup.PointToScreen(new Point(x, y));
            Rectangle empty = Rectangle.Empty;
            int position;
            if (!IsHorizontal())
            {
                position = point.Y - panelGroup.SizingBarSize / 2;
                if (position < dragBounds.Y)
                {
                    position = dragBounds.Y;
                }
                else if (position + panelGroup.SizingBarSize > dragBounds.Bottom)
                {
                    position = dragBounds.Bottom - panelGroup.SizingBarSize;
                }
                empty = new Rectangle(dragBounds.X, position, dragBounds.Width, panelGroup.SizingBarSize);
            }
            else
            {
                position = point.X - panelGroup.SizingBarSize / 2;
                if (position < dragBounds.Left)
                {
                    position = dragBounds.Left;
                }
                else if (position + panelGroup.SizingBarSize > dragBounds.Right)
                {
                    position = dragBounds.Right - panelGroup.SizingBarSize;
                }
                empty = new Rectangle(position, dragBounds.Y, panelGroup.SizingBarSize, dragBounds.Height);
            }
            return empty;
        }
        /// <summary>
        /// Redraws only when the clamped rectangle changes, drawing the old rectangle again before
        /// drawing the new one; the code always pairs draws this way to remove a frame.
        /// </summary>
        private void MoveSplitter(int x, int y)
        {
            Rectangle rectangle = GetSplitterRectangle(x, y);
            if (rectangle != splitterRectangle)
            {
                DrawingUtilities.DrawReversibleFrames(new Rectangle[] { splitterRectangle });
                splitterRectangle = rectangle;
                DrawingUtilities.DrawReversibleFrames(new Rectangle[] { splitterRectangle });
            }
        }
        /// <summary>
        /// Draws the current frame once more to take it off screen and forgets it, so a later draw
        /// of an empty rectangle is all that follows.
        /// </summary>
        internal void h()
        {
            DrawingUtilities.DrawReversibleFrames(new Rectangle[] { splitterRectangle });
            splitterRectangle = Rectangle.Empty;
        }
        /// <summary>
        /// Ends a drag. When cancel is false it moves the bar's two panels by the frame's
        /// displacement from dragStart; when cancel is true it releases mouse capture. Either way
        /// it clears the drag state and removes the message filter.
        /// </summary>
        internal void a(int x, int y, bool cancel)
        {
            DrawingUtilities.DrawReversibleFrames(new Rectangle[] { splitterRectangle });
            if (!cancel)
            {
                TilesPanelGroupLayout.TileSplitter splitter = wg[splitterIndex];
                if (panelGroup.PanelManager != null)
                {
                    panelGroup.PanelManager.OnPanelSizing("BeginSizing", panelGroup);
                }
                // The panel sizes are changed with panel events detached, and the layout is
                // refreshed only after they are attached again.
                DetachPanelEvents();
                if (!IsHorizontal())
                {
                    int size = splitter.b.Height;
                    // The first panel grows by the displacement and the second shrinks by the same
                    // amount, keeping their sum: a drag from 100 to 130 adds 30 to one and takes
                    // 30 from the other.
                    size += splitterRectangle.Y - dragStart.Y;
                    splitter.b.Height = size;
                    size = splitter.c.Height;
                    size += dragStart.Y - splitterRectangle.Y;
                    splitter.c.Height = size;
                    // Every visible panel's TileSize is reset to its actual length, so the next
                    // OnPanelResize scales from the sizes just set.
                    foreach (UIPanelBase item in VisiblePanels)
                    {
                        item.TileSize = item.Height;
                    }
                }
                else
                {
                    int size = splitter.b.Width;
                    size += splitterRectangle.X - dragStart.X;
                    splitter.b.Width = size;
                    size = splitter.c.Width;
                    size += dragStart.X - splitterRectangle.X;
                    splitter.c.Width = size;
                    foreach (UIPanelBase item in VisiblePanels)
                    {
                        item.TileSize = item.Width;
                    }
                }
                AttachPanelEvents();
                RefreshGroupLayout();
                if (panelGroup.PanelManager != null)
                {
                    panelGroup.PanelManager.OnPanelSized("EndSizing", panelGroup);
                }
            }
            else
            {
                panelGroup.Capture = false;
            }
            // Resetting splitterIndex to -1 makes the mouse handlers treat later events as outside
            // any drag.
            dragBounds = Rectangle.Empty;
            splitterIndex = -1;
            Application.RemoveMessageFilter(this);
            splitterRectangle = Rectangle.Empty;
        }
    }
}
