/*
 * Finishes the interactive resizing of columns, column sets and card widths, and tracks a header
 * being dragged so drop arrows show where a column, column set or group would land. The resize
 * endings read the cursor, clamp it against bounds held in ayr, erase the reversible guide line
 * drawn during the drag, raise a cancellable sizing event and apply the width it returns.
 * doDragDrop runs repeatedly during a header drag and works on the drag state kept in azd. It
 * picks the layout row under the cursor, decides whether the source may land there, scrolls near
 * the edges, and sets dropTargetColumn and the arrow position. The point lookups all start from
 * GetAreaData or GetRowInfo on client coordinates; the parameterless overloads convert the screen
 * cursor position first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

#pragma warning disable 1591

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a data grid.
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
    {
        #region Resizing Functions

        /// <summary>
        /// Ends a column or column set header resize. It clamps the release x, erases the guide
        /// line, and unless cancel is true turns the distance between the release x and the
        /// header's right edge into a new width. Example, left to right: a 100 pixel column whose
        /// right edge is at 250, released at x 269, gives 100 + (269 - 250 + 1) = 120.
        /// </summary>
        void endResizeColumn(bool cancel)
        {
            // azb is cleared before anything else, so it is reset on the cancel path as well as on
            // the apply path.
            azb = false;
            Point myPos = Cursor.Position;

            // Cursor.Position is in screen coordinates, while the layout rectangles used below are
            // in client coordinates.
            myPos = PointToClient(myPos);
            int x = myPos.X;

            // Left to right, ayr.x is a minimum: a release left of it is treated as a release at
            // ayr.x.
            if (RightToLeft == RightToLeft.No)
            {
                if (x < ayr.x)
                {
                    x = ayr.x;
                }
            }
            else
            {
                // Right to left the comparison flips, so ayr.x acts as a maximum, because the
                // header grows toward the left.
                if (x > ayr.x)
                {
                    x = ayr.x;
                }
            }

            // GetCellRectangle maps the header's layout rectangle for its column index to the
            // on-screen rectangle that both the guide line and the width math use.
            Rectangle rect = GetCellRectangle(aza.CellRectangle, aza.ColumnIndex);

            // A value of -1 means no guide line was drawn. Otherwise the same reversible line,
            // from the header top to the client bottom at ayr.noReleaseX, is drawn again in screen
            // coordinates so the line from the drag is taken off the screen.
            if (ayr.noReleaseX != -1)
            {
                Point p1 = PointToScreen(new Point(ayr.noReleaseX, rect.Top));
                Point p2 = PointToScreen(new Point(ayr.noReleaseX, ClientRectangle.Bottom));
                JNSBA.DrawReversibleLine((Control)this, p1, p2, Color.Black);
            }

            // When cancel is true, neither sizing event is raised and the widths stay as they
            // were.
            if (!cancel)
            {
                if (aza.ElementType == LayoutItemType.ColumnHeader)
                {

                    // The +1 counts the release pixel as part of the column. Right to left,
                    // growth is measured from the left edge, so releasing left of it widens the
                    // column.
                    int newWidth = 0;
                    if (RightToLeft == RightToLeft.No)
                        newWidth = aza.Column.Width + (x - rect.Right + 1);
                    else
                        newWidth = aza.Column.Width + (rect.Left - x + 1);

                    // SizingColumn handlers may cancel or change ProposedWidth, so the width
                    // applied is always read back from the event args, never from newWidth.
                    SizingColumnEventArgs e = new SizingColumnEventArgs(aza.Column, newWidth, false);
                    OnSizingColumn(e);
                    if (!e.Cancel)
                    {
                        // When bbh is set and the table uses the SingleStack layout, the width
                        // goes through the table's SetCellHeaderWidth instead of the column's
                        // Width property.
                        if (bbh)
                        {
                            if (aza.Column.Table.CellLayoutMode == CellLayoutMode.SingleStack)
                            {
                                GridEXTable table = aza.Column.Table;
                                table.SetCellHeaderWidth(aza.Column, e.ProposedWidth);
                            }
                            else
                                aza.Column.Width = e.ProposedWidth;
                        }
                        else
                            aza.Column.Width = e.ProposedWidth;
                    }
                }
                else if (aza.ElementType == LayoutItemType.ColumnSetHeader)
                {
                    // A column set uses the same rule. Right to left, growth is measured from its
                    // left edge: a 200 pixel set with its left edge at 100, released at 79, gives
                    // 200 + (100 - 79 + 1) = 222.
                    int newWidth = 0;
                    if (RightToLeft == RightToLeft.No)
                        newWidth = aza.ColumnSet.Width + (x - rect.Right + 1);
                    else
                        newWidth = aza.ColumnSet.Width + (rect.Left - x + 1);

                    // SizingColumnSet lets handlers cancel or adjust the width in the same way as
                    // the column event.
                    SizingColumnSetEventArgs ee = new SizingColumnSetEventArgs(aza.ColumnSet, newWidth, false);
                    OnSizingColumnSet(ee);
                    if (!ee.Cancel)
                        aza.ColumnSet.Width = ee.ProposedWidth;
                }
                // UpdateUI runs for either header type whenever cancel is false, even if a handler
                // canceled the event.
                UpdateUI();
            }
        }

        /// <summary>
        /// Ends a card-width drag. It clamps the release x, clears one guide line per rectangle in
        /// bav, and unless cancel is true turns the x into a card width. To do that it removes half
        /// of baq, divides by ayr.cl + 1 and subtracts CardSpacing.
        /// </summary>
        void endResizeCards(bool cancel)
        {
            Point myPos = Cursor.Position;

            myPos = PointToClient(myPos);
            int x = myPos.X;

            // Unlike the column resize, both bounds apply here whatever RightToLeft is: ayr.x is
            // the minimum and ayr.xb the maximum.
            if (x < ayr.x)
            {
                x = ayr.x;
            }
            if (x > ayr.xb)
            {
                x = ayr.xb;
            }

            if (ayr.noReleaseX != -1)
            {
                // Each rectangle in bav had a guide line down its on-screen left edge, so each
                // line is redrawn in screen coordinates to erase it.
                foreach (Rectangle rect1 in bav)
                {
                    Rectangle rect = GetCellRectangle(rect1, false);
                    Point p1 = PointToScreen(rect.Location);
                    Point p2 = PointToScreen(new Point(rect.Left, rect.Bottom));
                    JNSBA.DrawReversibleLine((Control)this, p1, p2, Color.Black);
                }
            }

            if (!cancel)
            {
                if (RightToLeft == RightToLeft.No)
                {
                    // This uses integer division. With x 430, baq 20, ayr.cl 1 and CardSpacing 5,
                    // (430 - 10) / 2 - 5 gives 205.
                    x = (x - baq / 2) / (ayr.cl + 1) - CardSpacing;
                }
                else
                {
                    // Right to left, the x is first mirrored into a distance from the client right
                    // edge so the same formula applies.
                    x = this.ClientRectangle.Right - x;
                    x = (x - baq / 2) / (ayr.cl + 1) - CardSpacing;
                }

                // Handlers may cancel or replace the width; CardWidth is assigned only when the
                // event is not canceled.
                SizingCardsEventArgs e = new SizingCardsEventArgs(x, false);
                OnSizingCards(e);
                if (!e.Cancel)
                    CardWidth = e.ProposedWidth;
            }
            else
            {
                // On cancel no width is applied; SetSelectedCards is called with bao instead.
                SetSelectedCards(bao);
            }
            // ayr.cl returns to -1, ayq is cleared and the default cursor is restored on every
            // path, canceled or not.
            ayr.cl = -1;
            ayq = false;
            Cursor = Cursors.Default;
        }

        #endregion

        #region Mouse Move/Down Functions

        /// <summary>
        /// Handles one step of a header drag. It moves the drag image through azd.Move and finds
        /// the layout row under the cursor. It then either erases the feedback or computes
        /// azd.dropTargetColumn and draws arrows at the insertion edge. Each validity check passes
        /// its verdict to azd.Erase, and the method stops wherever azd.IsTarget then reports false.
        /// </summary>
        private void doDragDrop()
        {
            Point pos = Cursor.Position;
            // The screen position is read before azd.Move and converted to client coordinates
            // after it.
            azd.Move();
            pos = PointToClient(pos);

            // If bbg is visible and its HitTest succeeds, the feedback is erased with true and no
            // grid row is examined at all.
            if (bbg != null && bbg.Visible && bbg.HitTest())
            {
                azd.Erase(true);
                return;
            }

            // The row under the cursor is stored in azd.resultTable, which the fallback branches
            // below read back.
            JNSCJ rowData = GetRowInfo(pos);

            azd.resultTable = rowData;
            if (rowData != null)
            {
                switch (rowData.RowType)
                {
                    // Over a column header row, a group-by-box header or a column set may only
                    // land in its own table. A column header follows the same rule, except that a
                    // column whose Position is before VisiblePosition is accepted only if it is
                    // hidden.
                    case LayoutRowType.ColumnHeader:
                        if (azd.elementSource.ElementType == LayoutItemType.GroupByBoxHeader)
                            azd.Erase(rowData.BaseTable == azd.elementSource.Column.Table);
                        else if (azd.elementSource.ElementType == LayoutItemType.ColumnHeader)
                        {
                            if (azd.elementSource.Column.Position < VisiblePosition)
                            {
                                azd.Erase(!azd.elementSource.Column.Visible);
                            }
                            else
                                azd.Erase(rowData.BaseTable == azd.elementSource.Column.Table);
                        }
                        else
                            azd.Erase(rowData.BaseTable == azd.elementSource.ColumnSet.Table);

                        // An invalid spot stops the method here, so no scrolling or arrows happen
                        // over a foreign table.
                        if (!azd.IsTarget())
                            return;

                        // When VisiblePosition is not 0, offsetStart is 8 pixels left of the right
                        // edge of the cell at VisiblePosition, so the left scroll zone reaches
                        // that edge. With VisiblePosition 0 the zone is the first 8 pixels.
                        int offsetStart = 0;
                        if (VisiblePosition != 0)
                            offsetStart = rowData.GetCellRectangle(VisiblePosition).Right - 8;

                        bool startDrop = false;
                        if (RightToLeft != RightToLeft.Yes)
                            startDrop = pos.X < offsetStart + 8;
                        else
                        {
                            // Right to left, the zone is mirrored against the client right edge.
                            offsetStart = this.ClientRectangle.Right - offsetStart;
                            startDrop = pos.X > offsetStart - 8;
                        }

                        if (startDrop)
                        {
                            // Scrolls left by 80 pixels only when the cursor x is positive and
                            // GetMinOffset is above zero. Arrows and header image are erased
                            // before the scroll, and azd.Move runs after Update so they are drawn
                            // over the repainted grid.
                            if (pos.X > 0 && GetMinOffset() > 0)
                            {
                                azd.EraseArrows();
                                azd.EraseHeader();
                                HorizontalOffset = axy - 80;
                                Update();
                                azd.Move();
                            }
                        }
                        else
                        {
                            // The opposite scroll zone is the last 8 client pixels on the trailing
                            // side.
                            bool endDrop = false;
                            if (RightToLeft != RightToLeft.Yes)
                                endDrop = pos.X > this.ClientRectangle.Right - 8;
                            else
                                endDrop = pos.X < this.ClientRectangle.Left + 8;

                            if (endDrop)
                            {
                                int endOffset = rowData.BaseTable.GetMaxOffset();

                                // Scrolls right by 80 only while the content past axy is wider
                                // than the client area, and clamps the new offset so the content
                                // ends at the client edge. With endOffset 1000, width 600 and axy
                                // 350, the offset 430 is cut to 400.
                                if (endOffset - axy > this.ClientRectangle.Width)
                                {
                                    azd.EraseArrows();
                                    azd.EraseHeader();
                                    int newOffset = axy + 80;
                                    if (endOffset - newOffset < this.ClientRectangle.Width)
                                        newOffset = endOffset - this.ClientRectangle.Width;

                                    HorizontalOffset = newOffset;
                                    Update();
                                    azd.Move();
                                }
                            }
                        }

                        // dropTargetColumn stays -1 unless a header under the cursor yields an
                        // insertion position.
                        Rectangle rect = Rectangle.Empty;
                        azd.dropTargetColumn = -1;
                        foreach (JNSCK row1 in rowData.Columns)
                        {
                            rect = GetCellRectangle(row1.CellRectangle, row1.ColumnIndex);

                            // Column and group-by-box sources only look at column headers that
                            // contain the cursor.
                            if (azd.elementSource.ElementType == LayoutItemType.ColumnHeader
                                || azd.elementSource.ElementType == LayoutItemType.GroupByBoxHeader)
                            {
                                if (row1.ElementType != LayoutItemType.ColumnHeader)
                                    continue;

                                if (!rect.Contains(pos))
                                    continue;

                                // Hovering over the dragged header itself stops the search with no
                                // target.
                                if (row1 == azd.elementSource)
                                    break;

                                if (RightToLeft != RightToLeft.Yes)
                                {

                                    // Left to right, a cursor past the middle of the header
                                    // targets its right edge and VisiblePosition + 1. Otherwise it
                                    // targets the left edge and the header's own VisiblePosition.
                                    // In both cases only a SingleStack table keeps the target;
                                    // other layouts reset to -1 and pass false to azd.Erase.
                                    if (pos.X - rect.X > (rect.Right - pos.X))
                                    {
                                        rect = new Rectangle(rect.Right, rect.Top, 0, rect.Height);
                                        if (azd.elementSource.Column.Table.CellLayoutMode == CellLayoutMode.SingleStack)
                                        {
                                            azd.dropTargetColumn = row1.Column.VisiblePosition + 1;
                                            // A target before the grid's VisiblePosition is
                                            // refused. For example, with VisiblePosition 3, a
                                            // header at position 1 gives 2 and is rejected.
                                            if (azd.dropTargetColumn >= VisiblePosition)
                                                break;
                                            azd.dropTargetColumn = -1;
                                            azd.Erase(false);
                                            break;
                                        }
                                        azd.dropTargetColumn = -1;
                                        azd.Erase(false);
                                        break;

                                    }
                                    // Left half of the header: the arrow goes at its left edge.
                                    rect = new Rectangle(rect.Left, rect.Top, 0, rect.Height);
                                    if (azd.elementSource.Column.Table.CellLayoutMode == CellLayoutMode.SingleStack)
                                    {
                                        azd.dropTargetColumn = row1.Column.VisiblePosition;

                                        if (azd.dropTargetColumn < VisiblePosition)
                                        {
                                            azd.dropTargetColumn = -1;
                                            azd.Erase(false);
                                            break;
                                        }
                                        // With VisiblePosition 0 every left edge is accepted
                                        // without the on-screen check below.
                                        if (VisiblePosition == 0)
                                            break;

                                        // A left-edge drop must also not lie left of the on-screen
                                        // start of the cell at VisiblePosition. Only X is filled
                                        // in and mapped, which is all the comparison reads.
                                        Rectangle rectFirst = Rectangle.Empty;
                                        rectFirst.X = rowData.GetCellRectangle(VisiblePosition).X;
                                        rectFirst = GetCellRectangle(rectFirst, false);
                                        if (rectFirst.X <= rect.X)
                                            break;

                                        azd.dropTargetColumn = -1;
                                        azd.Erase(false);
                                        break;
                                    }
                                    azd.dropTargetColumn = -1;
                                    azd.Erase(false);
                                    break;
                                }

                                // Right to left, the halves mean the opposite. The left half is
                                // the trailing side, so the arrow goes at the left edge with
                                // VisiblePosition + 1, and the right half gives the right edge
                                // with the header's own VisiblePosition, with the same checks as
                                // left to right.
                                if (rect.Right - pos.X > (pos.X - rect.X))
                                {
                                    rect = new Rectangle(rect.X, rect.Top, 0, rect.Height);
                                    if (azd.elementSource.Column.Table.CellLayoutMode == CellLayoutMode.SingleStack)
                                    {
                                        azd.dropTargetColumn = row1.Column.VisiblePosition + 1;
                                        if (azd.dropTargetColumn >= VisiblePosition)
                                            break;
                                        azd.dropTargetColumn = -1;
                                        azd.Erase(false);
                                        break;
                                    }
                                    azd.dropTargetColumn = -1;
                                    azd.Erase(false);
                                    break;
                                }
                                rect = new Rectangle(rect.Right, rect.Top, 0, rect.Height);
                                if (azd.elementSource.Column.Table.CellLayoutMode == CellLayoutMode.SingleStack)
                                {
                                    azd.dropTargetColumn = row1.Column.VisiblePosition;

                                    if (azd.dropTargetColumn < VisiblePosition)
                                    {
                                        azd.dropTargetColumn = -1;
                                        azd.Erase(false);
                                        break;
                                    }
                                    if (VisiblePosition == 0)
                                        break;

                                    Rectangle rectFirst = Rectangle.Empty;
                                    rectFirst.X = rowData.GetCellRectangle(VisiblePosition).X;
                                    rectFirst = GetCellRectangle(rectFirst, false);
                                    if (rectFirst.X <= rect.X)
                                        break;

                                    azd.dropTargetColumn = -1;
                                    azd.Erase(false);
                                    break;
                                }
                                azd.dropTargetColumn = -1;
                                azd.Erase(false);
                                break;
                            }
                            else if (azd.elementSource.ElementType == LayoutItemType.ColumnSetHeader)
                            {
                                // Column set sources only consider column set headers that contain
                                // the cursor. The half under the cursor chooses Position or
                                // Position + 1, mirrored right to left, and there is no
                                // SingleStack check.
                                if (row1.ElementType == LayoutItemType.ColumnSetHeader)
                                {
                                    if (!rect.Contains(pos))
                                        continue;

                                    // Pointing at the dragged column set itself leaves the target
                                    // at -1.
                                    if (row1 != azd.elementSource)
                                    {
                                        if (RightToLeft != RightToLeft.Yes)
                                        {

                                            if (pos.X - rect.X > (rect.Right - pos.X))
                                            {
                                                rect = new Rectangle(rect.Right, rect.Top, 0, rect.Height);
                                                azd.dropTargetColumn = row1.ColumnSet.Position + 1;
                                                break;
                                            }
                                            rect = new Rectangle(rect.Left, rect.Top, 0, rect.Height);
                                            azd.dropTargetColumn = row1.ColumnSet.Position;
                                            break;
                                        }
                                        else
                                        {
                                            if (rect.Right - pos.X > (pos.X - rect.X))
                                            {
                                                rect = new Rectangle(rect.Left, rect.Top, 0, rect.Height);
                                                azd.dropTargetColumn = row1.ColumnSet.Position + 1;
                                                break;
                                            }
                                            rect = new Rectangle(rect.Right, rect.Top, 0, rect.Height);
                                            azd.dropTargetColumn = row1.ColumnSet.Position;
                                            break;
                                        }
                                    }
                                    azd.dropTargetColumn = -1;
                                    break;
                                }
                            }
                        }

                        // If no header gave a target, a SingleStack table with no column set
                        // accepts insertion at 0. The arrow is placed at the row's own
                        // CellRectangle, with its height taken from the dragged header.
                        if (azd.dropTargetColumn == -1)
                        {
                            if (azd.resultTable.BaseTable.CellLayoutMode == CellLayoutMode.SingleStack &&
                                azd.resultTable.Table.Columns.GetColumnSet() == null)
                            {
                                azd.dropTargetColumn = 0;
                                rect = azd.resultTable.CellRectangle;
                                rect.Height = azd.elementSource.HeaderRectangle.Height;
                            }
                        }

                        if (azd.dropTargetColumn != -1)
                        {
                            // An edge that touches either side of the dragged header at the same
                            // top is where the header already sits, so the arrows are erased there
                            // instead of drawn.
                            Rectangle baseRect = GetCellRectangle(azd.elementSource.CellRectangle, azd.elementSource.ColumnIndex);
                            if ((rect.X != baseRect.X && rect.X != baseRect.Right) || rect.Y != baseRect.Y)
                            {
                                // The x is clamped to the client width before the conversion to
                                // screen coordinates, so the arrows for a partly scrolled header
                                // stay on the visible edge.
                                if (rect.X < 0)
                                    rect.X = 0;

                                if (rect.X > this.ClientRectangle.Right)
                                    rect.X = this.ClientRectangle.Right;

                                rect.Location = PointToScreen(rect.Location);
                                azd.DrawArrows(rect);
                            }
                            else
                                azd.EraseArrows();
                        }
                        else
                            azd.EraseArrows();
                        break;
                    // Over the group-by box, only column and group-by-box headers are candidates.
                    // The table must allow grouping, and a column must allow grouping too.
                    case LayoutRowType.GroupByBox:
                        if (azd.elementSource.ElementType == LayoutItemType.ColumnHeader
                            || azd.elementSource.ElementType == LayoutItemType.GroupByBoxHeader)
                        {
                            azd.Erase(azd.elementSource.Table.AllowGroup);

                            if (azd.elementSource.ElementType == LayoutItemType.ColumnHeader &&
                                !azd.elementSource.Column.AllowGroup)
                                azd.Erase(false);

                            // For child tables or child records, the box row must belong to the
                            // source's own table. Otherwise it must belong to the source's root
                            // table, or to axo when GetRootTable returns null.
                            if (azd.elementSource.Table.IsChildTable || azd.elementSource.Table.IsChildRecords)
                            {
                                if (rowData.Table != azd.elementSource.Table)
                                    azd.Erase(false);
                            }
                            else
                            {
                                GridEXTable tableCompare1 = azd.elementSource.Table.GetRootTable();
                                if (tableCompare1 == null)
                                    tableCompare1 = axo;
                                if (tableCompare1 != rowData.Table)
                                    azd.Erase(false);
                            }
                        }
                        else
                            azd.Erase(false);

                        if (!azd.IsTarget())
                            return;

                        Rectangle rect1 = Rectangle.Empty;
                        azd.dropTargetColumn = -1;

                        // Left to right, the first group header whose right edge passes the cursor
                        // is used: its left half inserts at its Group.Index and its right half at
                        // Index + 1. Right to left, the first header that starts left of the
                        // cursor is used, with the halves swapped.
                        foreach (JNSCK row in rowData.Columns)
                        {
                            if (RightToLeft != RightToLeft.Yes)
                            {
                                rect1 = GetCellRectangle(row.CellRectangle, row.ColumnIndex);
                                if (rect1.Right > pos.X && row.ElementType == LayoutItemType.GroupByBoxHeader)
                                {
                                    // Example: for a header from 100 to 160, an x of 120 is in the
                                    // left half because 20 is less than 30, so the arrow goes at
                                    // 100.
                                    if ((pos.X - rect1.X) < (rect1.Width / 2))
                                    {
                                        rect1 = new Rectangle(rect1.Left, rect1.Top, 0, rect1.Height);
                                        if (row.ElementType == LayoutItemType.GroupByBoxHeader)
                                            azd.dropTargetColumn = row.Group.Index;
                                        break;
                                    }
                                    rect1 = new Rectangle(rect1.Right, rect1.Top, 0, rect1.Height);
                                    azd.dropTargetColumn = row.Group.Index + 1;
                                    break;
                                }
                            }
                            else
                            {
                                rect1 = GetCellRectangle(row.CellRectangle, row.ColumnIndex);
                                if (rect1.X < pos.X && row.ElementType == LayoutItemType.GroupByBoxHeader)
                                {
                                    if ((pos.X - rect1.X) < (rect1.Width / 2))
                                    {
                                        rect1 = new Rectangle(rect1.Left, rect1.Top, 0, rect1.Height);
                                        if (row.ElementType == LayoutItemType.GroupByBoxHeader)
                                            azd.dropTargetColumn = row.Group.Index + 1;
                                        break;
                                    }
                                    rect1 = new Rectangle(rect1.Right, rect1.Top, 0, rect1.Height);
                                    azd.dropTargetColumn = row.Group.Index;
                                    break;
                                }
                            }
                        }
                        // Past all the group headers the drop goes at the end. That is the last
                        // group's Index + 1, or 0 when there are no groups. The arrow goes after
                        // the last header, or at the left edge of the info item when there are no
                        // groups.
                        if (azd.dropTargetColumn == -1)
                        {
                            azd.dropTargetColumn = azd.resultTable.BaseTable.Groups.Count;
                            GridEXGroup group = null;
                            LayoutItemType condType = LayoutItemType.GroupByBoxInfo;
                            if (azd.resultTable.BaseTable.Groups.Count > 0)
                            {
                                group = azd.resultTable.BaseTable.Groups[azd.resultTable.BaseTable.Groups.Count - 1];
                                condType = LayoutItemType.GroupByBoxHeader;
                                azd.dropTargetColumn = group.Index + 1;
                            }
                            else
                            {
                                azd.dropTargetColumn = 0;
                            }
                            foreach (JNSCK row1 in azd.resultTable.Columns)
                            {
                                // With no groups, group is null, so only an info item whose Group
                                // is also null matches.
                                if (row1.ElementType == condType && row1.Group == group)
                                {
                                    rect1 = GetCellRectangle(row1.CellRectangle, row1.ColumnIndex);
                                    if (group == null)
                                    {
                                        rect1 = new Rectangle(rect1.Left, rect1.Top, 0, rect1.Height);
                                    }
                                    else
                                    {
                                        if (RightToLeft != RightToLeft.Yes)
                                        {
                                            rect1 = new Rectangle(rect1.Right, rect1.Top, 0, rect1.Height);
                                        }
                                        else
                                        {
                                            rect1 = new Rectangle(rect1.Left, rect1.Top, 0, rect1.Height);
                                        }
                                    }
                                }
                            }
                        }

                        if (azd.dropTargetColumn == -1)
                            return;

                        // A column source gets arrows whenever the checks above pass; its position
                        // is not compared with any existing group.
                        if (azd.elementSource.ElementType == LayoutItemType.ColumnHeader)
                        {
                            if (rect1.X < 0)
                                rect1.X = 0;

                            if (rect1.X > this.ClientRectangle.Right)
                                rect1.X = this.ClientRectangle.Right;

                            rect1.Location = PointToScreen(rect1.Location);
                            azd.DrawArrows(rect1);
                        }
                        else if (azd.elementSource.ElementType == LayoutItemType.GroupByBoxHeader)
                        {
                            // A group header moved within its own table gets arrows only for a new
                            // slot. Index and Index + 1 are the slots on either side of it, so
                            // with Index 2, targets 2 and 3 are skipped.
                            if (azd.elementSource.Table == azd.resultTable.BaseTable &&
                                azd.elementSource.Group.Index != azd.dropTargetColumn &&
                                azd.elementSource.Group.Index + 1 != azd.dropTargetColumn)
                            {
                                Rectangle sourceRectangle = GetCellRectangle(azd.elementSource.CellRectangle, azd.elementSource.ColumnIndex);

                                // The arrow is also suppressed when its edge coincides with either
                                // side of the dragged header.
                                if (rect1.X != sourceRectangle.X && rect1.X != sourceRectangle.Right)
                                {
                                    if (rect1.X < 0)
                                        rect1.X = 0;

                                    if (rect1.X > this.ClientRectangle.Right)
                                        rect1.X = this.ClientRectangle.Right;

                                    rect1.Location = PointToScreen(rect1.Location);
                                    azd.DrawArrows(rect1);
                                }
                                else
                                    azd.EraseArrows();
                            }
                            else if (azd.elementSource.Table != azd.resultTable.BaseTable)
                            {
                                // A group header dragged from another table always shows arrows at
                                // the computed edge.
                                if (rect1.X < 0)
                                    rect1.X = 0;

                                if (rect1.X > this.ClientRectangle.Right)
                                    rect1.X = this.ClientRectangle.Right;

                                rect1.Location = PointToScreen(rect1.Location);
                                azd.DrawArrows(rect1);
                            }
                            else
                                azd.EraseArrows();
                        }
                        else
                            break;
                        break;
                    // Any other row type under the cursor is not a drop target.
                    default:
                        azd.Erase(false);
                        break;
                }
                return;
            }
            // No layout row under the cursor also means no target.
            azd.Erase(false);
        }

        /// <summary>
        /// Gets the column in the specified location.
        /// </summary>
        /// <returns>The column, if the point is a column header area; otherwise null.</returns>
        public GridEXColumn ColumnFromPoint()
        {
            // Converts the screen cursor position to client coordinates and defers to the point
            // overload.
            Point pos = this.PointToClient(Cursor.Position);
            return ColumnFromPoint(pos.X, pos.Y);
        }

        /// <summary>
        /// Gets the column in the specified location.
        /// </summary>
        /// <param name="x">The x-coordinate, in client coordinates, where we want to find a column.</param>
        /// <param name="y">The y-coordinate, in client coordinates, where we want to find a column.</param>
        /// <returns>The column, if the point is a column header area; otherwise null.</returns>
        public GridEXColumn ColumnFromPoint(int x, int y)
        {
            // Elements tied to a single column return its Column: data, card, total, group total
            // and filter cells, column and card headers, and the cell buttons. Anything else,
            // including column set headers and empty items, gives null.
            JNSCK rowdata = GetAreaData(x, y);
            if (rowdata == null)
                return null;

            switch (rowdata.ElementType)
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
                case LayoutItemType.CellDownButton:
                case LayoutItemType.CellUpButton:
                    return rowdata.Column;
                default:
                    return null;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Whenever visibility changes, bbg is matched to the grid, CurrentCellDroppedDown is
            // set to false and the cursor is refreshed.
            base.OnVisibleChanged(e);
            if (bbg != null)
                bbg.Visible = this.Visible;
            CurrentCellDroppedDown = false;
            UpdateCursor(null);
        }
        /// <summary>
        /// Raises the ParentVisibleChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            // When a parent's visibility changes, only the cursor is refreshed; bbg and the
            // drop-down state are left as they are.
            base.OnParentVisibleChanged(e);
            UpdateCursor(null);
        }

        /// <summary>
        /// Gets the column set in the specified location.
        /// </summary>
        /// <returns>The column set, if the point is a column set header area; otherwise null.</returns>
        public GridEXColumnSet ColumnSetFromPoint()
        {
            Point pos = this.PointToClient(Cursor.Position);
            return ColumnSetFromPoint(pos.X, pos.Y);
        }

        /// <summary>
        /// Gets the column set in the specified location.
        /// </summary>
        /// <param name="x">The x-coordinate, in client coordinates, where we want to find a column set.</param>
        /// <param name="y">The y-coordinate, in client coordinates, where we want to find a column set.</param>
        /// <returns>The column set, if the point is a column set header area; otherwise null.</returns>
        public GridEXColumnSet ColumnSetFromPoint(int x, int y)
        {
            // Only a column set header yields a column set; cells and column headers inside a set
            // return null.
            JNSCK row = GetAreaData(x, y);
            if (row == null)
                return null;
            switch (row.ElementType)
            {
                case LayoutItemType.ColumnSetHeader:
                    return row.ColumnSet;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the group by box header in the specified location.
        /// </summary>
        /// <param name="x">The x-coordinate, in client coordinates, where we want to find a group.</param>
        /// <param name="y">The y-coordinate, in client coordinates, where we want to find a group.</param>
        /// <returns>The group, if the point is a group by box header area; otherwise null.</returns>
        public GridEXGroup GroupByBoxHeaderFromPoint(int x, int y)
        {
            // Only headers in the group-by box return their Group; the box's info text and
            // connectors give null.
            JNSCK row = GetAreaData(x, y);
            if (row == null)
                return null;
            switch (row.ElementType)
            {
                case LayoutItemType.GroupByBoxHeader:
                    return row.Group;
                default:
                    return null;
            }

        }

        /// <summary>
        /// Gets the zero based index of an item this grid displays under the cursor based on its current layout.
        /// </summary>
        /// <returns>The zero based index of an item.</returns>
        public int RowPositionFromPoint()
        {
            Point pos = this.PointToClient(Cursor.Position);
            return RowPositionFromPoint(pos.X, pos.Y);
        }

        /// <summary>
        /// Gets the zero based index of an item this grid displays under a specified location based on its current layout.
        /// </summary>
        /// <param name="x">The x-coordinate, in client coordinates, where we want to find the item index.</param>
        /// <param name="y">The y-coordinate, in client coordinates, where we want to find the item index.</param>
        /// <returns>The zero based index of an item.</returns>
        public int RowPositionFromPoint(int x, int y)
        {
            // The single-column view resolves whole layout rows through GetRowInfo. Other views
            // return the RowPosition that GetAreaData reports for the element.
            if (axx == View.SingleColumn)
            {
                JNSCJ rowData = GetRowInfo(new Point(x, y));
                if (rowData != null)
                {
                    switch (rowData.RowType)
                    {
                        case LayoutRowType.DataRow:
                        case LayoutRowType.NewRow:
                        case LayoutRowType.GroupHeaderRow:
                        case LayoutRowType.GroupTotalRow:
                        case LayoutRowType.TotalRow:
                            // Row types that carry data return RowData.RowIndex. Column headers,
                            // other rows and rows without RowData all give emptyCurrentRow.
                            if (rowData.RowData != null)
                                return rowData.RowData.RowIndex;
                            else
                                return emptyCurrentRow;
                        case LayoutRowType.ColumnHeader:
                            return emptyCurrentRow;
                        default:
                            return emptyCurrentRow;
                    }
                }
            }
            else
            {
                JNSCH rowData = GetAreaData(new Point(x, y));
                if (rowData != null)
                    return rowData.RowPosition;
            }

            // emptyCurrentRow is also the result when nothing lies under the point.
            return emptyCurrentRow;
        }

        #endregion

        #region Animation Functions
        /// <summary>
        /// Gets the item in a specified location.
        /// </summary>
        /// <returns>The item this object displays under the cursor.</returns>
        public GridArea HitTest()
        {
            Point pos = this.PointToClient(Cursor.Position);
            return HitTest(pos.X, pos.Y);
        }

        /// <summary>
        /// Gets the item in a specified location.
        /// </summary>
        /// <param name="x">The x-coordinate, in client coordinates, where we want to find the item.</param>
        /// <param name="y">The y-coordinate, in client coordinates, where we want to find the item.</param>
        /// <returns>The item this object displays under the point.</returns>
        public GridArea HitTest(int x, int y)
        {

            // Points outside the client area return None before any layout lookup.
            if (!this.ClientRectangle.Contains(x, y))
                return GridArea.None;

            // An empty spot counts as GroupByBox when it falls inside GetGroupByBoxOffset, and as
            // BackGround otherwise.
            JNSCK row = GetAreaData(x, y);
            if (row == null || row.ElementType == LayoutItemType.EmptyItem)
            {
                if (GetGroupByBoxOffset().Contains(x, y))
                    return GridArea.GroupByBox;

                return GridArea.BackGround;
            }

            if (axx == View.SingleColumn)
            {
                switch (row.ElementType)
                {
                    case LayoutItemType.EmptyCell:
                    case LayoutItemType.Cell:
                    case LayoutItemType.CellDropDownButton:
                    case LayoutItemType.CellUpButton:
                    case LayoutItemType.CellDownButton:
                        // Rows of type NewRecord report NewRowCell. If reading RowData.GridEXRow
                        // throws, the exception is swallowed and the element counts as a plain
                        // Cell.
                        try
                        {
                            if ((row.RowData.GridEXRow).RowType == RowType.NewRecord)
                                return GridArea.NewRowCell;
                        }
                        catch
                        {
                        }
                        return GridArea.Cell;
                    case LayoutItemType.EmptyHeader:
                    case LayoutItemType.ColumnHeader:
                        return GridArea.ColumnHeader;
                    case LayoutItemType.ColumnSetHeader:
                        return GridArea.ColumnSetHeader;
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.GroupExpandBox:
                    case LayoutItemType.CardExpandBox:
                        return GridArea.ExpandBox;
                    case LayoutItemType.FilterRowCell:
                        return GridArea.FilterRow;
                    case LayoutItemType.GroupByBoxConnector:
                        return GridArea.GroupByBox;
                    case LayoutItemType.GroupByBoxInfo:
                        return GridArea.GroupByBoxInfoText;
                    case LayoutItemType.GroupByBoxHeader:
                        return GridArea.GroupByBoxHeader;
                    case LayoutItemType.TableHeader:
                        return GridArea.TableHeader;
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
                    default:
                        // Unlisted elements cast RowData to JNSCJ and report GroupByBox when that
                        // row is the group-by box row.
                        if (((JNSCJ)row.RowData).RowType == LayoutRowType.GroupByBox)
                            return GridArea.GroupByBox;

                        return GridArea.BackGround;
                }
            }

            // In the other views only card elements are told apart, and every element type not
            // listed here returns BackGround.
            switch (row.ElementType)
            {
                case LayoutItemType.CardCaption:
                    return GridArea.CardCaption;
                case LayoutItemType.CardHeader:
                    return GridArea.CardColumnHeader;
                case LayoutItemType.CardCell:
                case LayoutItemType.CellDropDownButton:
                case LayoutItemType.CellUpButton:
                case LayoutItemType.CellDownButton:
                    // This is the same guarded new-record check as in the single-column branch.
                    try
                    {
                        if ((row.RowData.GridEXRow).RowType == RowType.NewRecord)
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

        #endregion
    }

}
