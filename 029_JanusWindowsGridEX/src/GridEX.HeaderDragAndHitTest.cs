/*
 * Gives the grid live feedback while a header is dragged, and maps points to grid elements. aa
 * runs on each drag step. It takes the layout row under the pointer and stores it in headerDrag.targetRow. It
 * then compares that row with the dragged item in headerDrag.draggedItem and calls headerDrag.a with whether the drop is
 * allowed. On header rows it scrolls sideways in 80-pixel steps near the edges. It also works out
 * a target position in headerDrag.targetPosition, where -1 means none, and a zero-width marker rectangle that is
 * drawn in screen coordinates with headerDrag.DrawArrows. The public FromPoint and HitTest methods turn
 * the cursor position into client coordinates and look up the layout item under the point with
 * this.e.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// GridEX
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport,
        Janus.Windows.Common.ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        /// <summary>
        /// Handles one drag step: checks the field choosers, then the header row or group-by box
        /// under the pointer, and finishes by drawing or erasing the arrows. Every exit sets the
        /// acceptance flag through headerDrag.a. Only the header-row path may also scroll the grid.
        /// </summary>
        // Whether a header of the layout is the one being dragged: the drag carries a copy of it (the layout's own
        // items are released when it is laid out again), so the two are matched by kind, column, set and group.
        private bool IsDraggedHeader(LayoutItem item)
        {
            LayoutItem dragged = headerDrag == null ? null : headerDrag.draggedItem;
            return dragged != null && item != null && item.ItemType == dragged.ItemType && item.Column == dragged.Column
                && item.ColumnSet == dragged.ColumnSet && item.Group == dragged.Group;
        }

        private void aa()
        {
            // The pointer is read in screen coordinates before headerDrag.Move() and only then turned into
            // client coordinates, so the row lookup below uses client space.
            Point pt = Control.MousePosition;
            headerDrag.Move();
            pt = this.PointToClient(pt);
            // A drop over the visible field chooser (fieldChooser), where a dropped column is hidden, is
            // accepted straight away and skips all grid-side handling; the chooser is tested with
            // the screen position, not the client point.
            if (fieldChooser != null && fieldChooser.IsMouseOver())
            {
                headerDrag.a(true);
                return;
            }
            // Later code reads the row through both row and headerDrag.targetRow, so the two must stay the same
            // object for the rest of the call.
            LayoutRowInfo row = this.GetRowAt(pt);
            headerDrag.targetRow = row;
            if (row != null)
            {
                int frozenX;
                switch (row.rowType)
                {
                    case LayoutRowType.ColumnHeader:
                        // A group-by box header can be dropped back onto the header row only when
                        // it carries a column (bau not null) and that column's table is the table
                        // of this row.
                        if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
                        {
                            headerDrag.a(headerDrag.draggedItem.Column != null && row.Table == headerDrag.draggedItem.Column.Table);
                        }
                        else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
                        {
                            // A dragged column whose Position is below this.GetFrozenColumnCount() is accepted only
                            // while it is hidden. Any other column is accepted only on a header
                            // row of its own table.
                            if (headerDrag.draggedItem.Column.Position < this.GetFrozenColumnCount())
                                headerDrag.a(!headerDrag.draggedItem.Column.Visible);
                            else
                                headerDrag.a(row.Table == headerDrag.draggedItem.Column.Table);
                        }
                        else {
                            // Any remaining item type (a column set header) must belong to the
                            // row's table.
                            headerDrag.a(row.Table == headerDrag.draggedItem.ColumnSet.Table);
                        }
                        
                        // Once the drop is rejected, no scrolling and no marker work happens, and
                        // any arrows already drawn are left as they are.
                        if (!headerDrag.a())
                            break;

                        // frozenX marks where back-scrolling starts. With this.GetFrozenColumnCount() at zero it
                        // stays 0, so in left-to-right layout the grid scrolls back only when pt.X
                        // is below 8, the first 8 pixels of the client area.
                        frozenX = 0;
                        if (this.GetFrozenColumnCount() != 0)
                        {
                            frozenX = row.GetRightEdge(this.GetFrozenColumnCount()) - 8;
                        }

                        bool scrollBack = false;

                        if (this.RightToLeft != RightToLeft.Yes)
                            scrollBack = pt.X < frozenX + 8;
                        else {
                            // Right-to-left mirrors the boundary from the right edge. With a
                            // 600-pixel right edge and row.a returning 108, frozenX becomes 100
                            // and then 500, so scrolling back starts once pt.X passes 492.
                            frozenX = this.ClientRectangle.Right - frozenX; 
                            scrollBack = pt.X > frozenX - 8;
                        }
                        if (scrollBack)
                        {
                            // Back-scrolling needs the pointer inside the client area and the scroll value horizontalScrollOffset
                            // above zero. Each step moves the scroll value horizontalScrollOffset back by 80, so 200
                            // becomes 120.
                            if (pt.X > 0 && this.horizontalScrollOffset > 0)
                            {
                                // The arrows and the drag header image are erased before scrolling
                                // and Update repaints at once, so neither is left behind on the
                                // moved content. headerDrag.Move() then redraws the drag image at its new
                                // place.
                                headerDrag.EraseArrows();
                                headerDrag.EraseHeader();
                                this.ScrollHorizontallyTo(this.horizontalScrollOffset - 80);
                                this.Update();
                                headerDrag.Move();
                            }
                        }
                        else
                        {
                            bool scrollForward = false;

                            // Forward scrolling starts within 8 pixels of the trailing edge, which
                            // is the right edge in left-to-right layout and the left edge in
                            // right-to-left layout.
                            if (this.RightToLeft != RightToLeft.Yes)
                                scrollForward = pt.X > this.ClientRectangle.Right - 8;
                            else
                                scrollForward = pt.X < this.ClientRectangle.Left + 8; 
                            if (scrollForward)
                            {
                                int tableWidth = row.Table.GetTableWidth();
                                // Scrolls only while part of the table lies past the visible
                                // width. Example: tableWidth 1000, client width 700, horizontalScrollOffset 250 gives
                                // 750 > 700, so newPos is 330. Since 1000 - 330 = 670 is less than
                                // 700, newPos is clamped to 300, which lines the table end up with
                                // the client edge.
                                if (tableWidth - this.horizontalScrollOffset > this.ClientRectangle.Width)
                                {
                                    headerDrag.EraseArrows();
                                    headerDrag.EraseHeader();
                                    int newPos = this.horizontalScrollOffset + 80;
                                    if (tableWidth - newPos < this.ClientRectangle.Width)
                                    {
                                        newPos = tableWidth - this.ClientRectangle.Width;
                                    }
                                    this.ScrollHorizontallyTo(newPos);
                                    this.Update();
                                    headerDrag.Move();
                                }
                            }
                        }

                        Rectangle marker = Rectangle.Empty;

                        // The target is reset before the scan, so it stays -1 if no header under
                        // the pointer fits the dragged item's kind.
                        headerDrag.targetPosition = -1;
                        foreach (LayoutItem column in row.items)
                        {
                            // Each cell's client rectangle is computed before the type test, so
                            // after the loop marker holds the last cell visited even when nothing
                            // matched.
                            marker = this.AdjustCalcRectangle(column.GetBounds(), column.Scrollable);
                            if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader || headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
                            {
                                if (column.ItemType == LayoutItemType.ColumnHeader &&
                                    marker.Contains(pt))
                                {
                                    // Hovering over the dragged header itself ends the scan with
                                    // no target, so no arrows show.
                                    if (IsDraggedHeader(column))
                                        break;

                                    if (this.RightToLeft != RightToLeft.Yes)
                                    {
                                        // The pointer is in the right half of the header. For a
                                        // header spanning 100 to 200 with the pointer at 160, the
                                        // marker is placed at 200 and the target is the column's
                                        // bcs plus one, meaning after it.
                                        if (pt.X - marker.X > marker.Right - pt.X)
                                        {
                                            marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                            // Reordering by target index is done only in
                                            // UseColumns layout. In any other cell layout mode,
                                            // dropping onto a column header is refused.
                                            if (headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                                            {
                                                headerDrag.targetPosition = column.Column.Position + 1;
                                                // A target index below this.GetFrozenColumnCount() is refused, so a
                                                // column cannot be dropped in front of that
                                                // boundary.
                                                if (headerDrag.targetPosition < this.GetFrozenColumnCount())
                                                {
                                                    headerDrag.targetPosition = -1;
                                                    headerDrag.a(false);
                                                }
                                            }
                                            else
                                            {
                                                headerDrag.targetPosition = -1;
                                                headerDrag.a(false);
                                            }
                                        }
                                        else
                                        {
                                            // Left half of the header: the marker sits on the left
                                            // edge and the target is the column's own bcs, meaning
                                            // before it.
                                            marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                            if (headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                                            {
                                                headerDrag.targetPosition = column.Column.Position;
                                                if (headerDrag.targetPosition < this.GetFrozenColumnCount())
                                                {
                                                    headerDrag.targetPosition = -1;
                                                    headerDrag.a(false);
                                                }
                                                else if (this.GetFrozenColumnCount() != 0)
                                                {
                                                    // When this.GetFrozenColumnCount() is nonzero, the x position from
                                                    // row.a(this.GetFrozenColumnCount()) is mapped through this.a(rect,
                                                    // false). The drop is refused if that boundary lies
                                                    // right of the marker, which keeps left-edge drops
                                                    // from landing inside the frozenX region.
                                                    Rectangle frozenRect = Rectangle.Empty;

                                                    frozenRect.X = row.GetRightEdge(this.GetFrozenColumnCount());
                                                    frozenRect = this.AdjustCalcRectangle(frozenRect, false);
                                                    if (frozenRect.X > marker.X)
                                                    {
                                                        headerDrag.targetPosition = -1;
                                                        headerDrag.a(false);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                headerDrag.targetPosition = -1;
                                                headerDrag.a(false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // In right-to-left layout the halves swap. When the
                                        // pointer is nearer the header's left edge, the marker
                                        // goes on that edge and the target is after the column.
                                        // The same UseColumns and this.GetFrozenColumnCount() checks as the
                                        // left-to-right branches apply.
                                        if (marker.Right - pt.X > pt.X - marker.X)
                                        {
                                            marker = new Rectangle(marker.X, marker.Top, 0, marker.Height);
                                            if (headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                                            {
                                                headerDrag.targetPosition = column.Column.Position + 1;
                                                if (headerDrag.targetPosition < this.GetFrozenColumnCount())
                                                {
                                                    headerDrag.targetPosition = -1;
                                                    headerDrag.a(false);
                                                }
                                            }
                                            else
                                            {
                                                headerDrag.targetPosition = -1;
                                                headerDrag.a(false);
                                            }
                                        }
                                        else
                                        {
                                            marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                            if (headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                                            {
                                                headerDrag.targetPosition = column.Column.Position;
                                                if (headerDrag.targetPosition < this.GetFrozenColumnCount())
                                                {
                                                    headerDrag.targetPosition = -1;
                                                    headerDrag.a(false);
                                                }
                                                else if (this.GetFrozenColumnCount() != 0)
                                                {
                                                    // This repeats the boundary check from the
                                                    // left-to-right branch. The marker is now on the
                                                    // header's right edge, and a boundary right of it
                                                    // refuses the drop.
                                                    Rectangle frozenRect = Rectangle.Empty;

                                                    frozenRect.X = row.GetRightEdge(this.GetFrozenColumnCount());
                                                    frozenRect = this.AdjustCalcRectangle(frozenRect, false);
                                                    if (frozenRect.X > marker.X)
                                                    {
                                                        headerDrag.targetPosition = -1;
                                                        headerDrag.a(false);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                headerDrag.targetPosition = -1;
                                                headerDrag.a(false);
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                            else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnSetHeader)
                            {
                                // Column set headers are compared only with other column set
                                // headers, and their targets use the set's Position. These targets
                                // get no layout-mode or this.GetFrozenColumnCount() checks.
                                if (column.ItemType == LayoutItemType.ColumnSetHeader &&
                                    marker.Contains(pt))
                                {
                                    if (!IsDraggedHeader(column))
                                    {
                                        if (this.RightToLeft != RightToLeft.Yes)
                                        {
                                            if (pt.X - marker.X > marker.Right - pt.X)
                                            {
                                                marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                                headerDrag.targetPosition = column.ColumnSet.Position + 1;
                                            }
                                            else
                                            {
                                                marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                                headerDrag.targetPosition = column.ColumnSet.Position;
                                            }
                                        }
                                        else
                                        {
                                            // In right-to-left layout the near-left half gives
                                            // Position + 1 with the marker on the left edge. The
                                            // other half gives Position with the marker on the
                                            // right edge.
                                            if (marker.Right - pt.X > pt.X - marker.X)
                                            {
                                                marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                                headerDrag.targetPosition = column.ColumnSet.Position + 1;
                                            }
                                            else
                                            {
                                                marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                                headerDrag.targetPosition = column.ColumnSet.Position;
                                            }
                                        }
                                    }
                                    else
                                        headerDrag.targetPosition = -1;
                                    break;
                                }
                            }
                        }
                        // When no header matched, a target of 0 is still offered for an empty
                        // layout. That covers UseColumns when Columns.a() returns null, and
                        // UseColumnSets with no visible set. The marker comes from cmz() and takes
                        // the dragged header's height.
                        if (headerDrag.targetPosition == -1)
                        {
                            if (headerDrag.targetRow.Table.CellLayoutMode == CellLayoutMode.UseColumns &&
                                headerDrag.targetRow.Table.Columns.GetFirstVisibleColumn() == null)
                            {
                                headerDrag.targetPosition = 0;
                                marker = headerDrag.targetRow.GetBounds();
                                marker.Height = headerDrag.draggedItem.Bounds.Height;
                            }
                            else if (headerDrag.targetRow.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
                            {
                                int visibleSets = 0;
                                foreach (GridEXColumnSet cs in headerDrag.targetRow.Table.ColumnSets)
                                {
                                    if (cs.Visible)
                                        visibleSets++;
                                }
                                if (visibleSets == 0)
                                {
                                    headerDrag.targetPosition = 0;
                                    marker = headerDrag.targetRow.GetBounds();
                                    marker.Height = headerDrag.draggedItem.Bounds.Height;
                                }
                            }
                        }
                        if (headerDrag.targetPosition != -1)
                        {
                            // A marker on either vertical edge of the dragged header itself, at
                            // the same top, means the drop would not move it, so the arrows are
                            // erased. Only a marker on another header, or at another height, is
                            // drawn.
                            Rectangle col = this.AdjustCalcRectangle(headerDrag.draggedItem.GetBounds(), headerDrag.draggedItem.Scrollable);
                            if ((marker.X != col.X && marker.X != col.Right) || marker.Y != col.Y)
                            {
                                // The marker's x is clamped into the client area before turning it
                                // into screen coordinates. This way arrows for a header that is
                                // partly scrolled out still show at the visible edge.
                                if (marker.X < 0)
                                    marker.X = 0;
                                if (marker.X > this.ClientRectangle.Right)
                                    marker.X = this.ClientRectangle.Right;
                                marker.Location = this.PointToScreen(marker.Location);
                                headerDrag.DrawArrows(marker);
                            }
                            else
                                headerDrag.EraseArrows();
                        }
                        else
                            headerDrag.EraseArrows();
                        break;
                    case LayoutRowType.GroupByBox:
                        // Only column headers and group-by box headers may be dropped into the
                        // group-by box. Acceptance starts from the AllowGroup of the table given
                        // by headerDrag.draggedItem.a(). A column header also needs the column's own AllowGroup.
                        if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader || headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
                        {
                            headerDrag.a(headerDrag.draggedItem.Table.AllowGroup);
                            if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader &&
                                !headerDrag.draggedItem.Column.AllowGroup)
                                headerDrag.a(false);
                            // When the dragged item's table is the root table, or its parent table
                            // does not group by the item's column (CanGroupBy), the box row must belong
                            // to that same table. Otherwise it must belong to the parent table, or to
                            // RootTable when there is none.
                            if (headerDrag.draggedItem.Table._IsRoot() || headerDrag.draggedItem.Table.ParentTable == null || headerDrag.draggedItem.Column == null || !headerDrag.draggedItem.Table.ParentTable.CanGroupBy(headerDrag.draggedItem.Column))
                            {
                                if (row.Table != headerDrag.draggedItem.Table)
                                    headerDrag.a(false);
                            }
                            else
                            {
                                GridEXTable parentTable = headerDrag.draggedItem.Table.ParentTable;
                                if (parentTable == null)
                                    parentTable = this.RootTable;
                                if (parentTable != row.Table)
                                    headerDrag.a(false);
                            }
                        }
                        else
                            headerDrag.a(false);
                        if (row != null && row.Table != null && headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
                        {
                            // When the row's table cannot group by the column, acceptance is
                            // worked out again, which can overturn the result above. The table
                            // from headerDrag.draggedItem.Table.ParentTable must be null or the row's table; a null falls
                            // back to row.azx. That table must not allow child-table groups,
                            // through an explicit False or a Default that inherits a false
                            // grid-level AllowChildTableGroups. The column must come from another
                            // table. Then both AllowGroup flags decide; in every other case the
                            // drop is refused.
                            if (!row.Table.CanGroupBy(headerDrag.draggedItem.Column))
                            {
                                GridEXTable groupTable = headerDrag.draggedItem.Table.ParentTable;

                                if (groupTable == null || groupTable == row.Table)
                                {
                                    if (groupTable == null)
                                        groupTable = row.Table;
                                    if (groupTable.AllowChildTableGroups == InheritableBoolean.False ||
                                        (groupTable.AllowChildTableGroups == InheritableBoolean.Default &&
                                        !this.AllowChildTableGroups))
                                    {
                                        if (groupTable != headerDrag.draggedItem.Column.Table)
                                            headerDrag.a(headerDrag.draggedItem.Table.AllowGroup &&
                                                headerDrag.draggedItem.Column.AllowGroup);
                                        else
                                            headerDrag.a(false);
                                    }
                                    else
                                        headerDrag.a(false);
                                }
                                else
                                    headerDrag.a(false);
                            }
                        }
                        if (headerDrag.a())
                        {
                            marker = Rectangle.Empty;

                            headerDrag.targetPosition = -1;
                            foreach (LayoutItem column in row.items)
                            {
                                // In left-to-right layout the first group header whose right edge
                                // is past the pointer is used. Its left half gives the group's
                                // Index and its right half gives Index + 1.
                                if (this.RightToLeft != RightToLeft.Yes)
                                {
                                    marker = this.AdjustCalcRectangle(column.GetBounds(), column.Scrollable);
                                    if (marker.Right > pt.X && column.ItemType == LayoutItemType.GroupByBoxHeader)
                                    {
                                        if (pt.X - marker.X < marker.Width / 2)
                                        {
                                            marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                            if (column.ItemType == LayoutItemType.GroupByBoxHeader)
                                            {
                                                headerDrag.targetPosition = column.Group.Index;
                                            }
                                        }
                                        else
                                        {
                                            marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                            headerDrag.targetPosition = column.Group.Index + 1;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    // In right-to-left layout the first group header whose left
                                    // edge is before the pointer is used, and the index mapping is
                                    // mirrored. The half nearer the header's left edge gives Index
                                    // + 1, the other half gives Index.
                                    marker = this.AdjustCalcRectangle(column.GetBounds(), column.Scrollable);
                                    if (marker.X < pt.X && column.ItemType == LayoutItemType.GroupByBoxHeader)
                                    {
                                        if (pt.X - marker.X < marker.Width / 2)
                                        {
                                            marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                            if (column.ItemType == LayoutItemType.GroupByBoxHeader)
                                            {
                                                headerDrag.targetPosition = column.Group.Index + 1;
                                            }
                                        }
                                        else
                                        {
                                            marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                            headerDrag.targetPosition = column.Group.Index;
                                        }
                                        break;
                                    }
                                }
                            }
                            // With no header hit, the drop is placed at the end of the box. With
                            // groups present the target is the last group's Index + 1. With none
                            // the target is 0 and the marker is taken from the GroupByBoxInfo
                            // item.
                            if (headerDrag.targetPosition == -1)
                            {
                                headerDrag.targetPosition = headerDrag.targetRow.Table.Groups.Count;

                                GridEXGroup lastGroup = null;
                                LayoutItemType itemType = LayoutItemType.GroupByBoxInfo;

                                if (headerDrag.targetRow.Table.Groups.Count > 0)
                                {
                                    lastGroup = headerDrag.targetRow.Table.Groups[headerDrag.targetRow.Table.Groups.Count - 1];
                                    itemType = LayoutItemType.GroupByBoxHeader;
                                    headerDrag.targetPosition = lastGroup.Index + 1;
                                }
                                else
                                {
                                    headerDrag.targetPosition = 0;
                                }


                                // The loop keeps the last matching cell. That is the last group's
                                // header, or the info item when lastGroup is null because only the
                                // info item has a null group, and its edge becomes the marker.
                                foreach (LayoutItem cell in headerDrag.targetRow.Items)
                                {
                                    if (cell.ItemType == itemType && cell.Group == lastGroup)
                                    {
                                        marker = this.AdjustCalcRectangle(cell.GetBounds(), cell.Scrollable);
                                        if (lastGroup == null)
                                        {
                                            marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                        }
                                        else if (this.RightToLeft != RightToLeft.Yes)
                                        {
                                            marker = new Rectangle(marker.Right, marker.Top, 0, marker.Height);
                                        }
                                        else
                                        {
                                            marker = new Rectangle(marker.Left, marker.Top, 0, marker.Height);
                                        }
                                    }
                                }
                            }
                            if (headerDrag.targetPosition != -1)
                            {
                                // A column header being dropped into the box always shows arrows
                                // at the computed place.
                                if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
                                {
                                    if (marker.X < 0)
                                        marker.X = 0;
                                    if (marker.X > this.ClientRectangle.Right)
                                        marker.X = this.ClientRectangle.Right;
                                    marker.Location = this.PointToScreen(marker.Location);
                                    headerDrag.DrawArrows(marker);
                                }
                                else if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
                                {
                                    // A group header moved within its own table shows arrows only
                                    // when the target changes its order. For a group at Index 2,
                                    // targets 2 and 3 would leave it in place and are skipped. An
                                    // Index of -1 bypasses the second check.
                                    if (headerDrag.draggedItem.Table == headerDrag.targetRow.Table && headerDrag.draggedItem.Group.Index != headerDrag.targetPosition &&
                                        (headerDrag.draggedItem.Group.Index + 1 != headerDrag.targetPosition || headerDrag.draggedItem.Group.Index == -1))
                                    {
                                        Rectangle headerRect = this.AdjustCalcRectangle(headerDrag.draggedItem.GetBounds(), headerDrag.draggedItem.Scrollable);
                                        if (marker.X != headerRect.X && marker.X != headerRect.Right)
                                        {
                                            if (marker.X < 0)
                                                marker.X = 0;
                                            if (marker.X > this.ClientRectangle.Right)
                                                marker.X = this.ClientRectangle.Right;
                                            marker.Location = this.PointToScreen(marker.Location);
                                            headerDrag.DrawArrows(marker);
                                        }
                                        else
                                            headerDrag.EraseArrows();
                                    }
                                    else
                                    {
                                        // A group header dragged in from another table's box
                                        // always shows arrows, because any target there is a real
                                        // move.
                                        if (headerDrag.draggedItem.Table != headerDrag.targetRow.Table)
                                        {
                                            if (marker.X < 0)
                                                marker.X = 0;
                                            if (marker.X > this.ClientRectangle.Right)
                                                marker.X = this.ClientRectangle.Right;
                                            marker.Location = this.PointToScreen(marker.Location);
                                            headerDrag.DrawArrows(marker);
                                        }
                                        else
                                            headerDrag.EraseArrows();
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        // Any other row type under the pointer refuses the drop.
                        headerDrag.a(false);
                        break;
                }
            }
            else
                headerDrag.a(false);
        }

        /// <summary>
        /// Gets the column under the mouse cursor.
        /// </summary>
        /// <returns>The column, or null if there is no column at that point.</returns>
        public GridEXColumn ColumnFromPoint()
        {
            // Cursor.Position is in screen coordinates, so it is turned into client coordinates
            // before the lookup.
            Point pt = this.PointToClient(Cursor.Position);
            return this.ColumnFromPoint(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets the column at the specified client coordinates.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>The column, or null if there is no column at that point.</returns>
        public GridEXColumn ColumnFromPoint(int x, int y)
        {
            // Only item types tied to a single column return that column through bau. Row headers,
            // group rows, expand boxes and every other type give null.
            LayoutItem item = this.GetItemAt(x, y);
            switch (item.ItemType)
            {
                case LayoutItemType.Cell:
                case LayoutItemType.ColumnHeader:
                case LayoutItemType.TotalRowCell:
                case LayoutItemType.GroupTotalCell:
                case LayoutItemType.CardHeader:
                case LayoutItemType.CardCell:
                case LayoutItemType.FilterRowCell:
                case LayoutItemType.CellColumnButton:
                case LayoutItemType.CellDropDownButton:
                case LayoutItemType.CellUpButton:
                case LayoutItemType.CellDownButton:
                    return item.Column;
                default:
                    return null;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Both visibility events go through ab, so the grid also resets its drag and dropdown
            // state when a parent container is shown or hidden.
            ab();
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);
            ab();
        }

        /// <summary>
        /// Keeps fieldChooser's visibility in line with the grid, clears the hot item, repaints the grid and
        /// closes any open dropdown on the current cell.
        /// </summary>
        private void ab()
        {
            if (fieldChooser != null)
            {
                fieldChooser.Visible = this.Visible;
            }
            this.SetHotItem(null);
            this.Invalidate();
            CurrentCellDroppedDown = false;
        }

        /// <summary>
        /// Gets the column set under the mouse cursor.
        /// </summary>
        /// <returns>The column set, or null if there is no column set header at that point.</returns>
        public GridEXColumnSet ColumnSetFromPoint()
        {
            Point pt = this.PointToClient(Cursor.Position);
            return this.ColumnSetFromPoint(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets the column set at the specified client coordinates.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>The column set, or null if there is no column set header at that point.</returns>
        public GridEXColumnSet ColumnSetFromPoint(int x, int y)
        {
            LayoutItem item = this.GetItemAt(x, y);
            // Only a column set header counts; a column header inside a set still returns null.
            if (item.ItemType == LayoutItemType.ColumnSetHeader)
            {
                return item.ColumnSet;
            }
            return null;
        }

        /// <summary>
        /// Gets the group whose header in the group by box is at the specified client coordinates.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>The group, or null if there is no group header at that point.</returns>
        public GridEXGroup GroupByBoxHeaderFromPoint(int x, int y)
        {
            LayoutItem item = this.GetItemAt(x, y);
            if (item.ItemType == LayoutItemType.GroupByBoxHeader)
            {
                return item.Group;
            }
            return null;
        }

        /// <summary>
        /// Gets the position of the row under the mouse cursor.
        /// </summary>
        /// <returns>The row position, or -3 if there is no row at that point.</returns>
        public int RowPositionFromPoint()
        {
            Point pt = this.PointToClient(Cursor.Position);
            return this.RowPositionFromPoint(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets the position of the row at the specified client coordinates.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>The row position, or -3 if there is no row at that point.</returns>
        public int RowPositionFromPoint(int x, int y)
        {
            // Table view looks up the layout row. Data, new, group header, group total and total
            // rows return their position row.e. Other rows, or no row at all, give -3.
            if (viewMode == View.TableView)
            {
                LayoutRowInfo row = this.GetRowAt(new Point(x, y));
                if (row == null)
                    return -3;
                switch (row.rowType)
                {
                    case LayoutRowType.DataRow:
                    case LayoutRowType.NewRow:
                    case LayoutRowType.GroupHeaderRow:
                    case LayoutRowType.GroupTotalRow:
                    case LayoutRowType.TotalRow:
                        return row.position;
                    default:
                        return -3;
                }
            }
            // Card view looks up the card under the point through GetCardAt, giving card.a() or -3
            // when no card is there.
            CardLayoutInfo card = this.GetCardAt(new Point(x, y));
            if (card != null)
            {
                return card.GetRowPosition();
            }
            return -3;
        }

        /// <summary>
        /// Gets the area of the grid under the mouse cursor.
        /// </summary>
        /// <returns>The grid area.</returns>
        public GridArea HitTest()
        {
            Point pt = this.PointToClient(Control.MousePosition);
            return this.HitTest(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets the area of the grid at the specified client coordinates.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>The grid area.</returns>
        public GridArea HitTest(int x, int y)
        {
            // Points outside the client rectangle return None before any layout work.
            if (!this.ClientRectangle.Contains(x, y))
                return GridArea.None;

            // this.t() is called again and again until layoutCurrent becomes true, so the lookup below runs
            // only once layoutCurrent is set.
            while (!layoutCurrent)
            {
                this.t();
            }

            LayoutItem item = this.GetItemAt(x, y);
            // An empty spot is reported as the group-by box when it falls inside the rectangle
            // of the group-by box (ClientRectangleGroupByBox), and as background otherwise.
            if (item == null || item.ItemType == LayoutItemType.EmptyItem)
            {
                if (this.ClientRectangleGroupByBox.Contains(x, y))
                    return GridArea.GroupByBox;
                return GridArea.BackGround;
            }

            if (viewMode == View.TableView)
            {
                switch (item.ItemType)
                {
                    case LayoutItemType.Cell:
                    case LayoutItemType.EmptyCell:
                    case LayoutItemType.CellDropDownButton:
                    case LayoutItemType.CellUpButton:
                    case LayoutItemType.CellDownButton:
                        // Reaching the row type can throw for some items. Any exception is
                        // swallowed, and the cell is then reported as a plain cell instead of a
                        // new-row cell.
                        try
                        {
                            if (item.LayoutRow.GridEXRow.RowType == RowType.NewRecord)
                                return GridArea.NewRowCell;
                        }
                        catch
                        {
                        }
                        return GridArea.Cell;
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.EmptyHeader:
                        return GridArea.ColumnHeader;
                    case LayoutItemType.ColumnSetHeader:
                        return GridArea.ColumnSetHeader;
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.GroupExpandBox:
                    case LayoutItemType.CardExpandBox:
                    case LayoutItemType.SelfReferencingExpandBox:
                        return GridArea.ExpandBox;
                    case LayoutItemType.FilterRowCell:
                        return GridArea.FilterRow;
                    case LayoutItemType.GroupByBoxConnector:
                        return GridArea.GroupByBox;
                    case LayoutItemType.GroupByBoxInfo:
                        return GridArea.GroupByBoxInfoText;
                    case LayoutItemType.GroupByBoxHeader:
                        return GridArea.GroupByBoxHeader;
                    case LayoutItemType.GroupHeaderRow:
                        return GridArea.GroupRow;
                    case LayoutItemType.GroupIndent:
                        return GridArea.GroupIndent;
                    case LayoutItemType.GroupTotalCell:
                        return GridArea.GroupTotalRow;
                    case LayoutItemType.PreviewRow:
                        return GridArea.PreviewRow;
                    case LayoutItemType.RowHeader:
                        return GridArea.RowHeader;
                    case LayoutItemType.TotalRowCell:
                        return GridArea.TotalRow;
                    case LayoutItemType.CellColumnButton:
                        return GridArea.CellButton;
                    case LayoutItemType.EmptyItem:
                        return GridArea.BackGround;
                    case LayoutItemType.TableHeader:
                        return GridArea.TableHeader;
                    case LayoutItemType.RowSelector:
                        // A row selector reports a group-row checkbox when its row is a group
                        // header row, and a cell otherwise. This reads the item's bat as a layout
                        // row.
                        if (((LayoutRowInfo)item.LayoutRow).rowType == LayoutRowType.GroupHeaderRow)
                            return GridArea.GroupRowCheckBox;
                        return GridArea.Cell;
                    default:
                        // Item types not listed still report the group-by box when they sit on the
                        // group-by box row, and background otherwise.
                        if (((LayoutRowInfo)item.LayoutRow).rowType == LayoutRowType.GroupByBox)
                            return GridArea.GroupByBox;
                        return GridArea.BackGround;
                }
            }

            // Card view knows fewer areas: caption, column header, cell, expand box and cell
            // button. Every other item is background.
            switch (item.ItemType)
            {
                case LayoutItemType.CardCaption:
                    return GridArea.CardCaption;
                case LayoutItemType.CardHeader:
                    return GridArea.CardColumnHeader;
                case LayoutItemType.CardCell:
                case LayoutItemType.CellDropDownButton:
                case LayoutItemType.CellUpButton:
                case LayoutItemType.CellDownButton:
                    // This is the same new-row test as in table view: a thrown exception falls
                    // back to a plain cell.
                    try
                    {
                        if (item.LayoutRow.GridEXRow.RowType == RowType.NewRecord)
                            return GridArea.NewRowCell;
                    }
                    catch
                    {
                    }
                    return GridArea.Cell;
                case LayoutItemType.CardExpandBox:
                    return GridArea.ExpandBox;
                case LayoutItemType.CellColumnButton:
                    return GridArea.CellButton;
                default:
                    return GridArea.BackGround;
            }
        }
    }
}
