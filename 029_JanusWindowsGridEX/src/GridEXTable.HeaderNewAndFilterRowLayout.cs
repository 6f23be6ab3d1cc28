/*
 * Builds the layout rows that a GridEXTable draws around its data rows: the column header block,
 * the new row and the filter row, each as a LayoutRowInfo that holds positioned LayoutItems. Each
 * of the three Layout overloads first checks cellLayoutMode and, for one of its values, returns
 * the result of BuildLayout or CreateGridEXLayoutRow instead. Otherwise it measures heights and
 * places group indent and row header items at the left. It then lays out header or cell items from
 * left to right in Position order, using row.Left and row.Top as a moving cursor. Indent width
 * that no row header item takes is added to the first item of each line and recorded as its
 * LeftMargin. Items before startColumn are kept but hidden, and each overload ends by turning the
 * accumulated row.Top into the row's height and setting Location to the origin.
 */
using System;
using System.Collections;
using System.Drawing;
using Janus.Windows.GridEX.Internal;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;


namespace Janus.Windows.GridEX
{
    public partial class GridEXTable : JanusTableBase, IFormatStyleOwner , IJanusXmlLayoutsSupport
    {

        #region "Internal Methods"
        /// <summary>
        /// Lays out the column header block for column sets: an optional table header strip, an
        /// optional line of column-set captions (flat multi header), then one line of column
        /// headers per column-set row, where a header may span several lines. member and nextMember
        /// decide how the left indent is built, and member is also what a header selector binds to;
        /// forceHeader places the header lines even when ShouldDisplayHeaderColumns is false.
        /// </summary>
        internal LayoutRowInfo Layout(Graphics g, JanusRow member, JanusRow nextMember, GridEXFormatStyle formatStyle, int startColumn, bool forceHeader)
        {
            // In UseColumns mode the whole layout comes from BuildLayout; everything below handles
            // column sets.
            if (cellLayoutMode == CellLayoutMode.UseColumns)
                return BuildLayout(g, member, nextMember, formatStyle, startColumn, forceHeader);

            int tableHeaderLeft = 0;
            int tableheaderWidth = 0;
            int rowHeaderWidth = 0;
            int newRowHeight = 0;
            int tableHeaderHeight = GetTableHeaderHeight(g);
            // setHeaderHeightArray keeps one height per column-set row; it is filled only when
            // headers are shown, and is read again when the header lines are placed and when the
            // heights of row-spanning headers are summed.
            int[] setHeaderHeightArray = new int[this.columnSetRowCount];
            Font font = GridEX.Font;

            LayoutItem layoutItem;
            // Layout
            LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.ColumnHeader,this);

            //Process the Heights of the Headers
            if (ShouldDisplayHeaderColumns || forceHeader)
            {
                int tempHeight;
                // Each column-set row is as tall as its tallest header font times headerLines,
                // never less than the image height plus 2, and then gets 4 pixels of padding.
                // Example: a 13-pixel font, 2 header lines and 16-pixel images give 26, which
                // beats 18, so the entry is 30.
                for (int x = 0; x < this.columnSetRowCount; x++)
                {
                    tempHeight = formatStyle.GetFont(font).Height * this.headerLines;
                    if (tempHeight < (GridEX.ImageSize.Height + 2)) { tempHeight = GridEX.ImageSize.Height + 2; }
                    foreach (GridEXColumnSet cs in columnSetsValue)
                    {
                        for (int y = 0; y < cs.ColumnCount; y++)
                        {

                            if (cs[x, y] != null)
                            {
                                if (cs[x, y].HeaderStyle != null)
                                {
                                    // The merged style is disposed only when it is a new object
                                    // and not formatStyle itself, which the caller still uses.
                                    GridEXFormatStyle tempStyle = formatStyle.Merge(cs[x, y].HeaderStyle);
                                    int tempNewHeight = tempStyle.GetFont(font).Height * this.headerLines;
                                    if (tempNewHeight > tempHeight) { tempHeight = tempNewHeight; }
                                    if (tempStyle != formatStyle)
                                    {
                                        tempStyle.Dispose(); tempStyle = null;
                                    }
                                }
                                // A header spanning several slots is measured once, at its first
                                // slot, and the loop jumps past the rest whether or not the header
                                // has its own style. Example: ColumnSpan 3 at y = 0 sets y to 2,
                                // and the loop's increment moves on to slot 3.
                                y += cs[x, y].ColumnSpan - 1;//Skip this.
                            }
                        }
                    }

                    setHeaderHeightArray[x] = tempHeight + 4;
                    row.Height += setHeaderHeightArray[x];
                }
            }

            // With a flat multi header, one extra line above the column headers carries the
            // column-set captions; its height follows columnSetHeaderLines and each set's
            // HeaderStyle in the same way: at least the image height plus 2, then 4 pixels of
            // padding.
            if (IsFlatMultiHeader())
            {
                newRowHeight = formatStyle.GetFont(font).Height * this.columnSetHeaderLines;
                if (newRowHeight < (GridEX.ImageSize.Height + 2)) { newRowHeight = GridEX.ImageSize.Height + 2; }
                foreach (GridEXColumnSet cs in columnSetsValue)
                {
                    if (cs.HeaderStyle != null)
                    {
                        GridEXFormatStyle tempStyle = formatStyle.Merge(cs.HeaderStyle);
                        int tempNewHeight = tempStyle.GetFont(font).Height * this.columnSetHeaderLines;
                        if (tempNewHeight > newRowHeight) { newRowHeight = tempNewHeight; }
                        if (tempStyle != formatStyle)
                        {
                            tempStyle.Dispose(); tempStyle = null;
                        }

                    }
                }
                newRowHeight = newRowHeight + 4;
                row.Height += newRowHeight;

            }

            // With the table header drawn inside the table and no member or no next member, the
            // header block starts below the table header, and when row headers are shown the group
            // indent plus row header width becomes one RowHeader item as tall as all the header
            // lines. tableHeaderLeft stays 0 in this branch.
            if ((member == null || nextMember == null) && TableHeaderInternal)
            {
                row.Top = tableHeaderHeight;
                tableheaderWidth = GetGroupIndent(true);
                if (ShouldDisplayRowHeaders)
                {
                    tableheaderWidth += RowHeaderWidth;
                    layoutItem = new LayoutItem(LayoutItemType.RowHeader, row, null, new System.Drawing.Rectangle(row.Left, row.Top, tableheaderWidth, row.Height));

                    if (TableHeaderInternal)
                    {
                        layoutItem.Borders |= BorderFlags.ConnectorTop;
                    }
                    row.Items.Add(layoutItem);
                    // Row header and indent items are shown only when startColumn is 0.
                    layoutItem.Visible = (startColumn == 0);
                    // row.Left moves past the row header, and tableheaderWidth is cleared so that
                    // the first header item does not add that width a second time.
                    row.Left += tableheaderWidth;
                    tableheaderWidth = 0;
                }
            }
            else
            {
                // row.Height is raised by the table header height only for the indent step and
                // taken back afterwards, so any height read during AddIndentItems and the
                // visibility pass includes the table header; row.Top then moves below the table
                // header.
                row.Height += tableHeaderHeight;
                // The headers over the root rows (no row of their own) cover the indent of the rows below them, as
                // those under a table header do; AddIndentItems has no row to indent for.
                tableheaderWidth = member == null ? GetGroupIndent(true) : AddIndentItems(row, member, false, true);
                foreach (LayoutItem li in row.Items)
                {
                    li.Visible = startColumn == 0;
                }

                // tableHeaderLeft records row.Left after the indent items are added; the
                // TableHeader item and the final row.Left start there.
                tableHeaderLeft = row.Left;

                row.Top += tableHeaderHeight;
                row.Height -= tableHeaderHeight;


                if (ShouldDisplayRowHeaders)
                {
                    tableheaderWidth += RowHeaderWidth;
                    layoutItem = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, tableheaderWidth, row.Height));

                    if (TableHeaderInternal)
                    {
                        layoutItem.Borders = layoutItem.Borders| BorderFlags.ConnectorTop;
                    }

                    row.Items.Add(layoutItem);
                    layoutItem.Visible = (startColumn == 0);
                    row.Left += tableheaderWidth;
                    tableheaderWidth = 0;
                }
            }

            {

                // The block below places header items with row.Left as the horizontal cursor and
                // row.Top as the vertical one, while row.Height is reused as the height of the
                // line being placed.
                int headerWidth = 0;
                int maxRight = 0;
                int startLeft = row.Left;
                // allColumnsWidth tracks the right edge of the column sets placed so far on the
                // current line, so row.Left can be snapped to each set's edge.
                int allColumnsWidth = startLeft;
                int setHeaderRowWidth = 0;
                // rowHeaderWidth holds the indent width that no row header item has taken; it is
                // added to the first item of a line and then cleared.
                rowHeaderWidth = tableheaderWidth;
                // processTop marks the first line placed when no table header is drawn inside the
                // table; it chooses that line's top border flags and is cleared after each line.
                bool processTop = !TableHeaderInternal;


                //Copy the columnsets to an array. so they are in the right place.
                GridEXColumnSet[] arColumnSet = new GridEXColumnSet[columnSetsValue.Count];

                // Column sets are placed by Position, not by collection order. Positions must run
                // from 0 to Count-1 with no repeats: a value outside that range throws, and a
                // repeat leaves a null slot that the next loop dereferences.
                for (int x = 0; x < columnSetsValue.Count; x++)
                {
                    GridEXColumnSet cs = columnSetsValue[x];
                    int index = cs.Position;
                    arColumnSet[index] = cs;
                }

                //Find the Visible Columns
                int firstVisible = -1, lastVisible = -1;
                // firstVisible and lastVisible are the positions of the outermost visible sets and
                // drive the left and right border flags; with no visible set both stay -1 and no
                // item matches them.
                for (int n = 0; n < arColumnSet.Length; n++)
                {
                    if (arColumnSet[n].Visible)
                    {
                        if (firstVisible == -1)
                        {
                            firstVisible = n;
                        }
                        lastVisible = n;
                    }
                }




                // Caption line: one ColumnSetHeader item per visible set, cs.Width wide, with the
                // leftover indent added to the first one and recorded as its LeftMargin. Example:
                // an indent of 20 with no row headers and sets of 150 and 200 give items 170 and
                // 200 wide.
                if (IsFlatMultiHeader())
                {
                    row.Height = newRowHeight;
                    allColumnsWidth = startLeft + rowHeaderWidth;
                    row.Left = startLeft;

                    for (int i = 0; i < columnSetsValue.Count; i++)
                    {
                        GridEXColumnSet cs = arColumnSet[i];
                        if (cs.Visible)
                        {

                            setHeaderRowWidth = cs.Width + rowHeaderWidth;
                            layoutItem = new LayoutItem(LayoutItemType.ColumnSetHeader, row, null, new Rectangle(row.Left, row.Top, setHeaderRowWidth, row.Height));

                            // The first visible caption connects to its left only when a row
                            // header stands beside it, and every other caption connects to its
                            // neighbour; the last visible caption gets a plain right border and
                            // the others get right connectors.
                            if (i == firstVisible)
                            {
                                if (ShouldDisplayRowHeaders)
                                {
                                    layoutItem.Borders |= BorderFlags.ConnectorLeft;
                                }

                            }
                            else
                                layoutItem.Borders |= BorderFlags.ConnectorLeft;

                            if (processTop)
                                layoutItem.Borders |= BorderFlags.ConnectorTop;

                            if (i == lastVisible)
                            {
                                layoutItem.Borders |= BorderFlags.Right;
                            }
                            else
                                layoutItem.Borders |= BorderFlags.ConnectorRight;

                            row.Left += setHeaderRowWidth;
                            if (rowHeaderWidth != 0)
                            {
                                layoutItem.LeftMargin = rowHeaderWidth;
                                rowHeaderWidth = 0;
                            }
                            layoutItem.ColumnSet = cs;
                            layoutItem.Visible = cs.Position >= startColumn;
                            row.Items.Add(layoutItem);
                        }
                    }
                    // After the caption line the cursor moves down by its height, and the header
                    // lines below no longer count as the first line.
                    row.Top += row.Height;
                    processTop = false;
                }


                if (ShouldDisplayHeaderColumns || forceHeader)
                {
                    // One pass per column-set row; each pass restarts at startLeft and restores
                    // the leftover indent, so the first item of every line absorbs it.
                    for (int x = 0; x < this.columnSetRowCount; x++)
                    {
                        row.Height = setHeaderHeightArray[x];
                        rowHeaderWidth = tableheaderWidth;
                        allColumnsWidth = startLeft + rowHeaderWidth;
                        row.Left = startLeft;
                        for (int i = 0; i < columnSetsValue.Count; i++)
                        {
                            GridEXColumnSet cs = arColumnSet[i];
                            if (cs.Visible)
                            {
                                for (int j = 0, n = cs.ColumnCount; j < n; ++j)
                                {
                                    GridEXColumn column = cs[x, j];
                                    // A header item is created only at the slot where a visible
                                    // column is anchored, given by its RowIndex and ColumnIndex;
                                    // the other slots it covers fall to the last branch below.
                                    if (column != null && column.Visible && column.RowIndex == x && column.ColumnIndex == j)
                                    {
                                        headerWidth = column.Width + rowHeaderWidth;

                                        //Set the current row Height to the current Header Height with multiple column values. 
                                        int currentRowHeight = 0;
                                        // A header spanning rows is as tall as the sum of the set
                                        // rows it covers. Example: RowSpan 2 from row 0 with
                                        // entries 30 and 24 gives 54, while a single-row header
                                        // takes the current line's height.
                                        if (column.RowSpan > 1)
                                        {
                                            for (int y = column.RowIndex; y < column.RowIndex + column.RowSpan; y++)
                                            {
                                                currentRowHeight += setHeaderHeightArray[y];
                                            }
                                        }
                                        else { currentRowHeight = row.Height; }


                                        Rectangle r = new Rectangle(row.Left, row.Top, headerWidth, currentRowHeight);
                                        layoutItem = new LayoutItem(LayoutItemType.ColumnHeader, row, column, r);

                                        // Every header except the one in the first slot of the
                                        // first visible set connects to its left neighbour; this
                                        // assignment replaces any flags set earlier.
                                        if (i != firstVisible || j != 0)
                                        {
                                            layoutItem.Borders = BorderFlags.ConnectorLeft;
                                        }


                                        if (processTop && x == 0)
                                        {

                                            if (IsFlatMultiHeader() || TableHeaderInternal)
                                            {
                                                layoutItem.Borders |= BorderFlags.Top;
                                            }
                                            else
                                                layoutItem.Borders |= BorderFlags.ConnectorTop;
                                        }
                                        else
                                        {
                                            layoutItem.Borders |= BorderFlags.ConnectorTop;
                                        }

                                        // The right border is plain only for the header that
                                        // reaches the last slot of the last visible set, counting
                                        // its ColumnSpan; every header item also gets a bottom
                                        // border.
                                        if (i == lastVisible && j + column.ColumnSpan == n)
                                        {
                                            layoutItem.Borders |= BorderFlags.Right;
                                        }
                                        else
                                            layoutItem.Borders |= BorderFlags.ConnectorRight;

                                        layoutItem.Borders |= BorderFlags.Bottom;

                                        // For a selector column whose header shows a selector, the
                                        // header item is bound to member, which may be null here.
                                        if (column.ActAsSelector && column.UseHeaderSelector)
                                        {
                                            layoutItem.BoundRow = member;
                                        }
                                        layoutItem.ColumnSet = cs;
                                        // row.Left advances by the item's full width, leftover
                                        // indent included, so the next slot starts right after it.
                                        row.Left += layoutItem.Bounds.Width;

                                        if (rowHeaderWidth != 0)
                                        {
                                            layoutItem.LeftMargin = rowHeaderWidth;
                                            rowHeaderWidth = 0;
                                        }

                                        if (maxRight < r.Right)
                                            maxRight = r.Right;

                                        row.Items.Add(layoutItem);
                                        // Header items of sets positioned before startColumn are
                                        // still added, but hidden.
                                        layoutItem.Visible = (cs.Position >= startColumn);
                                    }
                                    else if (column == null || !column.Visible)
                                    {
                                        // An empty slot, or one holding a hidden column, still
                                        // takes its width on this line as an EmptyHeader item one
                                        // set row tall and tagged with row index x; it also
                                        // absorbs any leftover indent.
                                        int tempWidth = cs.GetColumnWidth(j) + rowHeaderWidth;
                                        int tempHeight = row.Height;
                                        Rectangle r = new Rectangle(row.Left, row.Top, tempWidth, tempHeight);
                                        layoutItem = new LayoutItem(LayoutItemType.EmptyHeader, row, null, r);
                                        layoutItem.LeftMargin = rowHeaderWidth;
                                        layoutItem.RowIndex = x;
                                        layoutItem.ColumnSet = cs;
                                        row.Left += layoutItem.Bounds.Width;
                                        if (rowHeaderWidth != 0)
                                        {

                                            rowHeaderWidth = 0;
                                        }
                                        if (maxRight < r.Right)
                                        {
                                            maxRight = r.Right;

                                        }
                                        row.Items.Add(layoutItem);

                                        layoutItem.Visible = (cs.Position >= startColumn);

                                    }
                                    else
                                    {
                                        // A slot covered by a visible column anchored elsewhere
                                        // gets no item. If the column starts on a line above,
                                        // row.Left skips the slot's width; a horizontal
                                        // continuation on this same line adds nothing, since
                                        // row.Left already moved by the anchor item's width.
                                        if (column.RowIndex != x)
                                            row.Left += cs.GetColumnWidth(j) + rowHeaderWidth;

                                        rowHeaderWidth = 0;
                                    }

                                }
                                // After each set, row.Left is snapped to the set's right edge,
                                // taken from allColumnsWidth and cs.Width, whatever the slots
                                // added up to. Example: startLeft 0, an indent of 20 and sets of
                                // 150 and 200 put row.Left at 170 and then at 370.
                                row.Left = allColumnsWidth + cs.Width;
                                allColumnsWidth = row.Left;
                            }
                        }
                        row.Top += row.Height;
                        processTop = false;
                    }






                }



                // The TableHeader item spans GetTableWidth(true) from tableHeaderLeft at the very
                // top and is added after all header lines; it is visible only when startColumn is
                // 0.
                if (TableHeaderInternal)
                {
                    Rectangle r = new Rectangle(tableHeaderLeft, 0, GetTableWidth(true), tableHeaderHeight);
                    layoutItem = new LayoutItem(LayoutItemType.TableHeader, row, null, r);
                    row.Items.Add(layoutItem);
                    layoutItem.Visible = startColumn == 0;
                }


                // row.Top, which has advanced past the table header and every line, becomes
                // row.Height; Width is set to 0 and Left goes back to tableHeaderLeft.
                row.Width = 0;
                row.Left = tableHeaderLeft;
                row.Height = row.Top;
            }
            row.Location = new Point(0, 0);
            return row;
        }
        /// <summary>
        /// Lays out the new row for member outside UseColumnSets mode: indent and row header items,
        /// one Cell item per visible column in Position order and, when the new row sits at the
        /// top, a 4-pixel separator below it.
        /// </summary>
        internal LayoutRowInfo Layout(Graphics g, GridEXRow member, JanusRow nextMember, GridEXFormatStyle formatStyle, int startColumn)
        {
            if (cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                return CreateGridEXLayoutRow(g, member, nextMember, formatStyle, startColumn);
            }
            int tableheaderWidth = 0;
            int rowHeaderWidth = 0;
            Font font = GridEX.Font;
            int newRowCellHeight = 0;
            LayoutItem layoutItem;
            // Layout
            LayoutRowInfo row;
            Size gexNewRowSize = GridEX.ImageSize;
            newRowCellHeight = gexNewRowSize.Height;
            row = new LayoutRowInfo(LayoutRowType.NewRow,this);
            // A rowHeight of -1 selects automatic height: the line is as tall as its tallest
            // visible cell, measured with member's row style merged into formatStyle.
            if (this.rowHeight == -1)
            {
                GridEXFormatStyle rowStyle = formatStyle.Merge(member.RowStyle);
                Font rowFont = rowStyle.GetFont(font);
                // The base height of each cell is the row font's height, rounded, plus 2.
                int fontHeight = JNSCK.RoundToInt(rowFont.GetHeight(g)) + 2;
                row.Height = 0;
                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        int rowHeight = fontHeight;
                        // A bound image cell takes the cell's own ImageSize, then the column's
                        // BoundImageSize, then the size of an Image held in the cell value, in
                        // that order, each plus the column's top and bottom margins; with none of
                        // these the base height stands, without margins.
                        if (column.ColumnType == ColumnType.BoundImage)
                        {
                            if (member.Cells[column.Index].ImageSize.IsEmpty)
                            {
                                if (column.BoundImageSize != Size.Empty)
                                {
                                    rowHeight = column.BoundImageSize.Height + column.TopMargin + column.BottomMargin;
                                }
                                else
                                {
                                    Image image = member.Cells[column.Index].Value as Image;
                                    if (image != null)
                                        rowHeight = image.Size.Height + column.TopMargin + column.BottomMargin;
                                }
                            }
                            else
                            {
                                rowHeight = member.Cells[column.Index].ImageSize.Height + column.TopMargin + column.BottomMargin;
                            }
                        }
                        else if (column.ColumnType == ColumnType.Link
                            || column.ColumnType == ColumnType.Text
                            || column.ColumnType == ColumnType.ImageAndText)
                        {
                            GridEXFormatStyle formatStyle1 = rowStyle.Merge(column.CellStyle);
                            GridEXFormatStyle formatStyle2 = formatStyle1.Merge(member.Cells[column.Index].FormatStyle);
                            Font cellFont = formatStyle2.GetFont(font);
                            // Text is measured only when the cell font differs from the row font
                            // or the column wraps, on the column's actual width less its side
                            // margins and 2, within MinLines and MaxLines; otherwise the base
                            // height is kept.
                            if (cellFont != rowFont || column.WordWrap)
                            {
                                TextFormat wordWrap = column.GetStringFormat(formatStyle2, !GridEX.UseCompatibleTextRendering);
                                rowHeight = JNSCK.GetBestHeight(g, cellFont, member.Cells[column.Index].Text, wordWrap, column.ActualWidth - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                                wordWrap.Dispose();
                            }
                            // An image-and-text cell is at least as tall as the grid's image
                            // height before its margins are added.
                            if (column.ColumnType == ColumnType.ImageAndText && rowHeight < newRowCellHeight) rowHeight = newRowCellHeight;
                            rowHeight += column.TopMargin + column.BottomMargin;
                            // Each merged style is disposed only when Merge produced a new object,
                            // never the one it was merged from.
                            if (formatStyle2 != formatStyle1)
                                formatStyle2.Dispose();

                            if (formatStyle1 != rowStyle)
                                formatStyle1.Dispose();
                        }
                        else if (column.ColumnType == ColumnType.ImageAndText)
                        {
                            rowHeight = newRowCellHeight + column.TopMargin + column.BottomMargin;
                        }
                        else if (column.ColumnType == ColumnType.CheckBox)
                        {
                            // A check box cell uses a fixed 14 pixels (16 - 2) plus its margins.
                            rowHeight = 16 - 2 + column.TopMargin + column.BottomMargin;
                        }
                        if (row.Height < rowHeight)
                            row.Height = rowHeight;
                    }
                }
                // The line is at least the image height plus 2, and then gets 2 more. Example: a
                // 13-pixel font gives 15 per text cell; 16-pixel images raise this to 18, and the
                // line ends at 20.
                if (row.Height < newRowCellHeight + 2)
                    row.Height = newRowCellHeight + 2;

                row.Height += 2;

                // rowStyle is disposed only when it is distinct from formatStyle.
                if (rowStyle != formatStyle)
                    rowStyle.Dispose();
            }
            else
                row.Height = this.rowHeight;

            // With an internal table header and no next member, only the group indent and the row
            // header are placed at the left, as in the header block.
            if (nextMember == null && TableHeaderInternal)
            {
                tableheaderWidth = GetGroupIndent(true);
                // When startColumn is not 0, any items already in row.Items are hidden; the cells
                // below set their own visibility by Position.
                if (startColumn != 0)
                {
                    foreach (LayoutItem li in row.Items)
                    {
                        li.Visible = false;
                    }
                }
                // Here rowHeaderWidth stores the left where the row header starts, not a width;
                // the separator later starts from it.
                rowHeaderWidth = row.Left;
                if (ShouldDisplayRowHeaders)
                {
                    tableheaderWidth += RowHeaderWidth;
                    layoutItem = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, tableheaderWidth, row.Height));
                    layoutItem.Borders |= BorderFlags.ConnectorTop;
                    layoutItem.Visible = (startColumn == 0);
                    row.Items.Add(layoutItem);
                    row.Left += tableheaderWidth;
                    tableheaderWidth = 0;
                }
            }
            else
            {

                // For a top new row, the height is raised by the separator's 4 pixels only while
                // AddIndentItems runs and then taken back, so any height that call reads includes
                // the separator.
                if (NewRowPosition == NewRowPosition.TopRow)
                    row.Height += 4;

                tableheaderWidth = AddIndentItems(row, member.GetJanusRow(), false, true);
                if (startColumn != 0)
                {
                    foreach (LayoutItem li in row.Items)
                    {
                        li.Visible = false;
                    }
                }
                rowHeaderWidth = row.Left;
                if (NewRowPosition == NewRowPosition.TopRow)
                    row.Height -= 4;

                if (ShouldDisplayRowHeaders)
                {
                    tableheaderWidth += RowHeaderWidth;
                    layoutItem = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, tableheaderWidth, row.Height));
                    layoutItem.Borders |= BorderFlags.ConnectorTop;
                    layoutItem.Visible = startColumn == 0;
                    row.Items.Add(layoutItem);
                    row.Left += tableheaderWidth;
                    tableheaderWidth = 0;
                }
            }

            {
                // Columns are ordered by Position into li, so positions must run from 0 to
                // Count-1, each used once; these entries only carry the column, and the items with
                // bounds are built in the next loop.
                LayoutItem[] li = new LayoutItem[Columns.Count];
                for (int n = 0; n < Columns.Count; n++)
                {
                    GridEXColumn column = Columns[n];
                    int index = column.Position;
                    li[index] = new LayoutItem(LayoutItemType.Cell, row, column);
                }
                for (int n = 0; n < li.Length; n++)
                {
                    if (li[n].Column.Visible)
                    {
                        // The first visible cell absorbs the leftover indent, which is non-zero
                        // only without row headers, and adds it to the left margin that SetMargins
                        // gives it; later cells are just their column's width.
                        int cellWidth = li[n].Column.Width + tableheaderWidth;
                        Rectangle r = new Rectangle(row.Left, row.Top, cellWidth, row.Height);
                        layoutItem = new LayoutItem(LayoutItemType.Cell, row, li[n].Column, r);

                        // Horizontal grid lines give each cell a bottom border and vertical ones a
                        // right border; Both gives both.
                        if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
                            layoutItem.Borders = BorderFlags.Bottom;

                        if (GridLines == GridLines.Both || this.GridLines == GridLines.Vertical)
                            layoutItem.Borders |= BorderFlags.Right;

                        // Cells of columns before startColumn stay in the layout but are hidden.
                        if (layoutItem.Column.Position < startColumn) layoutItem.Visible = false;
                        layoutItem.SetMargins(li[n].Column);
                        row.Left += layoutItem.Bounds.Width;
                        if (tableheaderWidth != 0)
                        {
                            layoutItem.LeftMargin += tableheaderWidth;
                            tableheaderWidth = 0;
                        }
                        row.Items.Add(layoutItem);
                    }
                }

                row.Top += row.Height;

                // For a top new row, a NewRowSeparator item 4 pixels tall is placed directly under
                // the cells, running from the row header's left to the end of the last cell.
                if (NewRowPosition == NewRowPosition.TopRow)
                {

                    //We should add a thin a line to seperate the New row.
                    int separatorWidth = row.Left - rowHeaderWidth;
                    row.Height = 4;
                    row.Left = rowHeaderWidth;
                    Rectangle r = new Rectangle(row.Left, row.Top, separatorWidth, row.Height);
                    layoutItem = new LayoutItem(LayoutItemType.NewRowSeparator, row, null, r);
                    row.Left += layoutItem.Bounds.Width;
                    row.Items.Add(layoutItem);
                }
                // row.Top and row.Height become the same total. In the top-row case, a 20-pixel
                // line starting at 0 leaves Top at 20, and the 4-pixel separator brings both to
                // 24.
                row.Height = row.Top = row.Top + row.Height;
                row.Location = new Point(0, 0);

                return row;
            }
        }
        /// <summary>
        /// Lays out the filter row outside UseColumnSets mode: indent and row header at the left,
        /// one FilterRowCell per visible column in Position order, then a 4-pixel separator that is
        /// always added.
        /// </summary>
        internal LayoutRowInfo Layout(Graphics g, GridEXFormatStyle formatStyle, int startColumn)
        {
            if (cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                return CreateGridEXLayoutRow(g, formatStyle, startColumn);
            }
            Rectangle r;
            int tableheaderWidth = 0;
            int rowHeaderWidth = 0;
            Font font = GridEX.Font;
            int newRowCellHeight = GridEX.ImageSize.Height;
            // An image height under 16 is replaced by 17 as the minimum cell height used below.
            if (newRowCellHeight < 16) { newRowCellHeight = 17; }

            LayoutItem layoutItem;
            // Layout
            LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.FilterRow, this);
            if (this.rowHeight == -1)
            {
                // The filter row uses formatStyle as it is, with no row style merged in, so
                // nothing is disposed at the end of this block.
                GridEXFormatStyle rowStyle = formatStyle;
                Font rowFont = rowStyle.GetFont(font);
                int fontHeight = JNSCK.RoundToInt(rowFont.GetHeight(g)) + 2;
                row.Height = 0;



                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        int rowHeight = fontHeight;
                        // Only text, image-and-text and check box columns change the base height;
                        // columns of other types keep it.
                        if (column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText)
                        {
                            GridEXFormatStyle formatStyle1 = rowStyle.Merge(column.CellStyle);
                            Font cellFont = formatStyle1.GetFont(font);
                            // Text is not measured here: a cell font that differs from the row
                            // font just sets the rounded font height, without the 2 that the base
                            // height adds. Example: a 13-pixel row font gives a base of 15, and an
                            // 18-pixel cell font gives 18.
                            if (cellFont != rowFont) rowHeight = JNSCK.RoundToInt(cellFont.GetHeight(g));
                            if (column.ColumnType == ColumnType.ImageAndText && rowHeight < newRowCellHeight)
                                rowHeight = newRowCellHeight;
                            rowHeight += column.TopMargin + column.BottomMargin;
                            if (formatStyle1 != rowStyle)
                                formatStyle1.Dispose();
                        }
                        else if (column.ColumnType == ColumnType.CheckBox)
                        {
                            rowHeight = 16 - 2 + column.TopMargin + column.BottomMargin;
                        }
                        if (row.Height < rowHeight)
                            row.Height = rowHeight;
                    }
                }
                // Example: with images smaller than 16 the minimum becomes 17 + 2 = 19, and the
                // final 2 make at least 21.
                if (row.Height < newRowCellHeight + 2)
                    row.Height = newRowCellHeight + 2;

                row.Height += 2;
            }
            else
                row.Height = this.rowHeight;

            // The filter row always takes the group indent of the whole table rather than per-row
            // indent items.
            tableheaderWidth = GetGroupIndent(true);
            if (startColumn != 0)
            {
                foreach (LayoutItem li in row.Items)
                {
                    li.Visible = false;
                }
            }

            rowHeaderWidth = row.Left;

            if (ShouldDisplayRowHeaders)
            {
                tableheaderWidth += RowHeaderWidth;

                layoutItem = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, tableheaderWidth, row.Height));
                // The row header item gets right and bottom borders, plus a top connector when a
                // table header or column headers sit above it.
                layoutItem.Borders = BorderFlags.Right | BorderFlags.Bottom;
                if (TableHeaderInternal || ShouldDisplayHeaderColumns) layoutItem.Borders |= BorderFlags.ConnectorTop;
                layoutItem.Visible = startColumn == 0;
                row.Items.Add(layoutItem);
                row.Left += tableheaderWidth;
                tableheaderWidth = 0;
            }

            {
                LayoutItem[] li = new LayoutItem[Columns.Count];
                for (int n = 0; n < Columns.Count; n++)
                {
                    GridEXColumn column = Columns[n];
                    int index = column.Position;
                    li[index] = new LayoutItem(LayoutItemType.FilterRowCell, row, column);
                }

                for (int n = 0; n < li.Length; n++)
                {
                    if (li[n].Column.Visible)
                    {
                        int cellWidth = li[n].Column.Width + tableheaderWidth;
                        r = new Rectangle(row.Left, row.Top, cellWidth, row.Height);
                        layoutItem = new LayoutItem(LayoutItemType.FilterRowCell, row, li[n].Column, r);
                        // The GridLines setting picks right and bottom borders for each filter
                        // cell.
                        if (GridLines == GridLines.Both || GridLines == GridLines.Vertical)
                            layoutItem.Borders = BorderFlags.Right;
                        if (GridLines == GridLines.Both || GridLines == GridLines.Horizontal)
                            layoutItem.Borders |= BorderFlags.Bottom;

                        if (layoutItem.Column.Position < startColumn) layoutItem.Visible = false;

                        layoutItem.SetMargins(li[n].Column);
                        row.Left += layoutItem.Bounds.Width;
                        if (tableheaderWidth != 0)
                        {
                            layoutItem.LeftMargin += tableheaderWidth;
                            tableheaderWidth = 0;
                        }
                        row.Items.Add(layoutItem);
                    }
                }

                // After the cells, the separator is always added, reusing the NewRowSeparator type
                // and running from the row header's left to the end of the last cell.
                row.Top += row.Height;


                //Add a thin line to separate the filter row.
                int separatorWidth = row.Left - rowHeaderWidth;
                row.Height = 4;
                row.Left = rowHeaderWidth;
                r = new Rectangle(row.Left, row.Top, separatorWidth, row.Height);
                layoutItem = new LayoutItem(LayoutItemType.NewRowSeparator, row, null, r);
                row.Left += layoutItem.Bounds.Width;
                row.Items.Add(layoutItem);
                // The total adds 4 for the separator to the cells' height. Example: a 21-pixel
                // line starting at 0 gives 25.
                row.Height = row.Top = row.Top + row.Height;

                row.Location = new Point(0, 0);
                return row;
            }
        }
        #endregion
    }
}
