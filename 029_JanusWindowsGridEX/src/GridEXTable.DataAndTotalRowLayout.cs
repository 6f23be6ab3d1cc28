/*
 * Builds the pixel layout for three kinds of rows in a grid table: total rows, data rows with an
 * optional preview text band under the cells, and space rows that sit between two rows. The total
 * and data builders hand off to column-set builders when the table uses column sets. Otherwise
 * they work out a row height from fonts, images and margins, unless the rowHeight field holds a
 * fixed value. They then add indent items, an optional row header and one item per visible column
 * in column-position order, moving a running Left coordinate along. Merged format styles are
 * temporary objects and are disposed whenever they differ from the style they came from. The
 * table's grid-line setting picks right and bottom borders, and items left of leftCellIndex are
 * marked non-scrollable.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using System.IO.Compression;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Defines a Table in a GridEX object.
	/// </summary>
	/// <remarks>
	/// A <b>GridEXTable</b> defines the behavior and appearance of a table on the GridEX control.
	/// <para align="left">You access each table available to a GridEX control through the <see cref="GridEX.Tables">Tables</see> collection.</para>
	/// </remarks>
	public partial class GridEXTable : JanusTableBase, Internal.IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
        #region Layout Algorithm
        /// <summary>
        /// Returns the layout of a total row: a 4-pixel separator band on top, with indent items,
        /// an optional row header and total cells below it. Worked height with a 16-pixel image
        /// size, a 15-pixel text height and zero margins: the floor is 18, raised to 20, plus 2
        /// gives 22 for the cells, and the separator band brings the whole row to 26.
        /// </summary>
        internal Internal.LayoutRowInfo BuildTotalRowLayout(Graphics graphics, GridEXRow row, JanusRow parent,
               GridEXFormatStyle formatStyle, int leftCellIndex)
        {
            // Column-set layouts use a different placement algorithm, so this method handles only
            // the plain column layout.
            if (cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                return BuildGroupTotalPartialRow(graphics, row, parent, formatStyle, leftCellIndex);
            }
            Font font = GridEX.Font;
            int dataRowMinHeight = 0;
            // The image size plus 2 pixels is the smallest height a cell showing an image needs.
            dataRowMinHeight = GridEX.ImageSize.Height;
            dataRowMinHeight += 2;
            int rowHeaderWidth = 0;
            int left = 0;
            LayoutItem cItem;
            LayoutRowInfo rItem = new LayoutRowInfo(LayoutRowType.TotalRow, this);
            int totalRowHeight;
            // A rowHeight of -1 means measure the content; any other value is used as the row
            // height before the separator band is added.
            if (this.rowHeight == -1)
            {
                GridEXFormatStyle headerRowStyle = formatStyle.Merge(row.RowStyle);
                Font headerRowFont = headerRowStyle.GetFont(font);
                // This is the default cell text height: the merged row font's height rounded to an
                // integer plus 2. Cells that keep this font exactly are not measured again.
                int headerRowHeight = JNSCK.RoundToInt(headerRowFont.GetHeight(graphics)) + 2;
                rItem.Height = dataRowMinHeight;
                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        totalRowHeight = headerRowHeight;
                        GridEXFormatStyle cellFormatStyle = headerRowStyle.Merge(row.Cells[column.Index].FormatStyle);
                        Font cellFont = cellFormatStyle.GetFont(font);
                        // Font has no == operator, so this is a reference comparison. Only cells
                        // whose merged style yields a different Font object are measured with
                        // GetBestHeight.
                        if (cellFont != headerRowFont)
                        {
                            TextFormat stringAlignment = column.GetStringFormat(cellFormatStyle, !GridEX.UseCompatibleTextRendering);
                            // The measuring width is the column width less its left and right
                            // margins and 2 more pixels. MinLines and MaxLines bound how many
                            // lines the text may take.
                            totalRowHeight = JNSCK.GetBestHeight(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment, column.Width - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                            stringAlignment.Dispose();
                        }
                        // A cell with an image is never shorter than the image floor, even when
                        // its text is shorter.
                        if (row.Cells[column.Index].HasImage() && totalRowHeight < dataRowMinHeight)
                            totalRowHeight = dataRowMinHeight;
                        totalRowHeight += column.TopMargin + column.BottomMargin;
                        // Merge returns a new style object when something was merged. Dispose it
                        // only then, so the shared header style is not disposed while the loop
                        // still uses it.
                        if (cellFormatStyle != headerRowStyle)
                            cellFormatStyle.Dispose();
                        if (rItem.Height < totalRowHeight)
                            rItem.Height = totalRowHeight;
                    }
                }
                // Even with no visible columns, or only short ones, the cell area is at least two
                // pixels taller than the image floor, and then gets 2 more pixels of padding.
                if (rItem.Height < dataRowMinHeight + 2)
                    rItem.Height = dataRowMinHeight + 2;
                rItem.Height += 2;
                if (headerRowStyle != formatStyle)
                    headerRowStyle.Dispose();
            }
            else
                rItem.Height = this.rowHeight;
            // The 4-pixel band is added before AddIndentItems so the indent items span the
            // separator band too. It is removed again just below so the cells sit under the band.
            rItem.Height += 4;
            // AddIndentItems returns the indent width. That width is not left as an empty gap: it
            // is folded into the row header, or into the first visible cell when there is no
            // header.
            rowHeaderWidth = this.AddIndentItems(rItem, row.GetJanusRow(), false, true);
            // When the view starts at a later cell, the indent items must stay fixed in place
            // rather than scroll.
            if (leftCellIndex != 0)
                foreach (LayoutItem cellLayout in rItem.items)
                    cellLayout.Scrollable = false;

            left = rItem.Left;
            rItem.Height -= 4;
            rItem.Top += 4;

            // The row header takes over the indent width, and the carried width is then set to
            // zero so the first cell is not widened by it as well.
            if (ShouldDisplayRowHeaders)
            {
                rowHeaderWidth += RowHeaderWidth;
                cItem = new LayoutItem(LayoutItemType.RowHeader, rItem, null, new Rectangle(rItem.Left, rItem.Top, rowHeaderWidth, rItem.Height));
                cItem.HeaderBorders |= BorderFlags.ConnectorTop;
                cItem.Scrollable = leftCellIndex == 0;
                rItem.items.Add(cItem);
                rItem.Left += rowHeaderWidth;
                rowHeaderWidth = 0;
            }

            // Columns are placed into an array indexed by Position, so the next loop walks them in
            // display order. This assumes each Position is a distinct index from 0 to Count-1.
            LayoutItem[] cellarr = new LayoutItem[Columns.Count];
            for (int t = 0; t < Columns.Count; t++)
            {
                GridEXColumn col = Columns[t];
                int index = col.Position;
                // These placeholder items only carry their column; the real cell items are made in
                // the next loop.
                cellarr[index] = new LayoutItem(LayoutItemType.TotalRowCell, rItem, col);
            }

            for (int c = 0; c < cellarr.Length; c++)
            {
                if (cellarr[c].Column.Visible)
                {
                    // With no row header, the first visible cell grows by the indent width. Its
                    // LeftMargin grows by the same amount below, so its text starts where the
                    // column actually begins.
                    int width = cellarr[c].Column.Width + rowHeaderWidth;
                    Rectangle rect = new Rectangle(rItem.Left, rItem.Top, width, rItem.Height);
                    cItem = new LayoutItem(LayoutItemType.TotalRowCell, rItem, cellarr[c].Column, rect);

                    // The grid-line setting is read per cell. Vertical or Both sets a right
                    // border; Horizontal or Both adds a bottom border.
                    if (GetDefaultOrGridEXGridLines() == GridLines.Both ||
                       GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        cItem.Borders = BorderFlags.Right;

                    if (GetDefaultOrGridEXGridLines() == GridLines.Both ||
                        GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                        cItem.Borders = cItem.Borders | BorderFlags.Bottom;

                    // Cells before leftCellIndex are frozen and do not scroll horizontally.
                    if (cItem.Column.Position < leftCellIndex)
                        cItem.Scrollable = false;

                    cItem.SetMargins(cellarr[c].Column);

                    rItem.Left += cItem.Bounds.Width;

                    if (rowHeaderWidth != 0)
                    {
                        cItem.LeftMargin += rowHeaderWidth;
                        rowHeaderWidth = 0;
                    }
                    rItem.items.Add(cItem);
                }
            }

            // Top moves down by the cell height, then comes back by the cell height plus 4.
            // Together with the earlier +4, Top ends where it was before the band was reserved.
            rItem.Top += rItem.Height;

            // contentWidth spans from the position captured after the indent items to the right
            // edge of the last visible cell; the separator band gets this width.
            int contentWidth = rItem.Left - left;
            rItem.Top -= rItem.Height + 4;
            rItem.Left = left;

            Rectangle separatorRect = new Rectangle(rItem.Left, rItem.Top, contentWidth, 4);
            cItem = new LayoutItem(LayoutItemType.TotalRowSeparator, rItem, null, separatorRect);
            rItem.Left += cItem.Bounds.Width;
            rItem.items.Add(cItem);
            // This restores the 4 pixels removed earlier, so the row's height covers both the
            // separator band and the cells.
            rItem.Height += 4;

            rItem.Location = new Point(0, 0);

            return rItem;
        }

        /// <summary>
        /// Returns the layout of a data row: indent or row-header items, then one cell per visible
        /// column, and, when a preview is shown, a preview item spanning the row below the cells.
        /// The indent items are stretched to cover the preview as well.
        /// </summary>
        internal Internal.LayoutRowInfo BuildDataRowLayout(Graphics graphics, GridEXRow row, JanusRow parent, GridEXFormatStyle formatStyle,
                                  int specifiedWidth, int leftCellIndex)
        {
            // Column-set layouts are built by BuildPartialRow, which also receives specifiedWidth.
            if (cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                return BuildPartialRow(graphics, row, parent, formatStyle, specifiedWidth, leftCellIndex);
            }
            Size headerRowMinSize = GridEX.ImageSize;
            Font font = GridEX.Font;
            int dataRowMinHeight = headerRowMinSize.Height;
            int left = 0, columnCount = 0;
            LayoutItemType type = LayoutItemType.Cell;
            LayoutRowInfo rItem = new LayoutRowInfo(LayoutRowType.DataRow, this);

            // A row whose underlying JanusRow is a JNSO is laid out as an EmptyRow, which changes
            // how the indent is handled below.
            if (row.GetJanusRow() != null && row.GetJanusRow() is JNSO)
                rItem.rowType = LayoutRowType.EmptyRow;

            // When rowHeight is -1, the height is the tallest visible cell, measured per column
            // type, with a floor of the image height plus 3.
            if (this.rowHeight == -1)
            {
                GridEXFormatStyle rowStlye = formatStyle.Merge(row.RowStyle);
                GridEXFormatStyle groupStyle = rowStlye.WithConditionStyle(row.GetJanusRow());

                Font groupFont = groupStyle.GetFont(font);
                // The base cell height is the conditional row font's height rounded to an integer
                // plus 3. Text cells that keep this font and do not wrap use it unchanged.
                int groupRowHeight = JNSCK.RoundToInt(groupFont.GetHeight(graphics)) + 3;

                // Height starts at 0 and grows to the tallest visible cell. The floor applied
                // after the loop covers rows with no visible columns.
                rItem.Height = 0;
                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        int cellHeight = groupRowHeight;

                        switch (column.ColumnType)
                        {
                            // For bound images, the cell's own ImageSize comes first, then the
                            // column's BoundImageSize, then the size of an Image held in the cell
                            // value. If none of these applies, the base text height is kept.
                            case ColumnType.BoundImage:
                                if (row.Cells[column.Index].ImageSize.IsEmpty)
                                {
                                    if (column.BoundImageSize != Size.Empty)
                                    {
                                        cellHeight = column.BoundImageSize.Height + column.TopMargin + column.BottomMargin;
                                    }
                                    else
                                    {
                                        Image boundImage = row.Cells[column.Index].Value as Image;
                                        if (boundImage != null)
                                            cellHeight = boundImage.Size.Height + column.TopMargin + column.BottomMargin;
                                    }
                                }
                                else
                                    cellHeight = row.Cells[column.Index].ImageSize.Height + column.TopMargin + column.BottomMargin;
                                break;
                            case ColumnType.Link:
                            case ColumnType.Text:
                            case ColumnType.ImageAndText:
                                // Cell styles are layered in order: conditional row style, then
                                // column style, then the cell's own style, then the cell's
                                // FormatStyle. The last one wins.
                                GridEXFormatStyle colGroupstyle = groupStyle.Merge(column.CellStyle);

                                GridEXFormatStyle cellStyle = colGroupstyle.Merge(row.Cells[column.Index].GetCellStyle());
                                GridEXFormatStyle cellFormatStyle = cellStyle.Merge(row.Cells[column.Index].FormatStyle);

                                Font cellFont = cellFormatStyle.GetFont(font);
                                // A word-wrapping column is measured even when it keeps the row
                                // font, because its text may take more than one line.
                                if (cellFont != groupFont || column.WordWrap)
                                {
                                    TextFormat stringAlignment = column.GetStringFormat(cellFormatStyle, !GridEX.UseCompatibleTextRendering);
                                    cellHeight = JNSCK.GetBestHeight(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment, column.Width - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                                    // For multi-line wrapping, the measured height is taken 2
                                    // pixels lower. If that equals the base height, the base
                                    // height is kept; otherwise the 2 pixels are added back. With
                                    // a base of 16, a best height of 18 gives 16, and a best
                                    // height of 32 stays 32.
                                    if (column.WordWrap && column.MaxLines > 1)
                                    {
                                        cellHeight = JNSCK.GetBestHeight(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment,
                                            column.Width - column.LeftMargin - column.RightMargin - 2,
                                            column.MinLines, column.MaxLines) - 2;
                                        if (cellHeight != groupRowHeight)
                                            cellHeight += 2;
                                        stringAlignment.WordWrap = false;
                                    }
                                    else if (cellFont == groupFont && column.WordWrap && column.MaxLines == 1)
                                    {
                                        cellHeight = groupRowHeight;
                                    }
                                    stringAlignment.Dispose();
                                }

                                // Image-and-text cells are never shorter than the image size, even
                                // when their text is short.
                                if (column.ColumnType == ColumnType.ImageAndText
                                 && cellHeight < dataRowMinHeight)
                                    cellHeight = dataRowMinHeight;

                                // A cell image taller than the text raises the cell height to the
                                // image height.
                                Image image = row.Cells[column.Index].Image;
                                if (image != null && cellHeight < image.Height)
                                    cellHeight = image.Height;

                                cellHeight += column.TopMargin + column.BottomMargin;
                                // When the image sits above or below the text rather than beside
                                // it, the cell needs the image's height plus 4 more pixels.
                                if (cellFormatStyle.ImageVerticalAlignment == ImageVerticalAlignment.TopOfText ||
                                    cellFormatStyle.ImageVerticalAlignment == ImageVerticalAlignment.BottomOfText)
                                {
                                    Image groupExpandIcon = row.Cells[column.Index].GetImage(GridEX.GetImageList());
                                    if (groupExpandIcon != null)
                                    {
                                        cellHeight += groupExpandIcon.Height + 4;
                                    }
                                }

                                // These styles are disposed innermost first, and each only if
                                // Merge produced a new object, so styles still in use for later
                                // columns survive.
                                if (cellFormatStyle != cellStyle)
                                    cellFormatStyle.Dispose();

                                if (cellStyle != colGroupstyle)
                                    cellStyle.Dispose();

                                if (colGroupstyle != groupStyle)
                                    colGroupstyle.Dispose();
                                break;

                            // Image columns take the larger of the image floor plus margins and
                            // the base text height.
                            case ColumnType.Image:
                                if (dataRowMinHeight + column.TopMargin + column.BottomMargin > groupRowHeight)
                                    cellHeight = dataRowMinHeight + column.TopMargin + column.BottomMargin;
                                else
                                    cellHeight = groupRowHeight;
                                break;

                            // Check-box columns use a fixed 14-pixel height plus the column
                            // margins, whatever the font.
                            case ColumnType.CheckBox:
                                cellHeight = 14 + column.TopMargin + column.BottomMargin;
                                break;

                        }// end switch

                        if (rItem.Height < cellHeight)
                            rItem.Height = cellHeight;
                    }// end if column.visible
                }

                // This floor keeps image-sized content from being clipped when every visible cell
                // turned out shorter.
                if (rItem.Height < dataRowMinHeight + 3)
                    rItem.Height = dataRowMinHeight + 3;

                if (groupStyle != rowStlye)
                    groupStyle.Dispose();
                if (rowStlye != formatStyle)
                    rowStlye.Dispose();
            }
            else
            {
                rItem.Height = this.rowHeight;
            }
            int specialWidth = 0;            

            // Empty rows get no indent items. The group indent width goes to the row header, or,
            // with no header, is carried into the first visible cell's width.
            if (rItem.rowType == LayoutRowType.EmptyRow)
            {
                specialWidth = GetGroupIndent(true);
                if (ShouldDisplayRowHeaders)
                {
                    specialWidth += RowHeaderWidth;
                    LayoutItem cItem = new LayoutItem(LayoutItemType.RowHeader, rItem, null, new Rectangle(rItem.Left, rItem.Top, specialWidth, rItem.Height));
                    cItem.HeaderBorders = BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
                    cItem.Scrollable = leftCellIndex == 0;
                    rItem.items.Add(cItem);
                    rItem.Left += specialWidth;
                    specialWidth = 0;
                }
            }
            else
            {
                // Regular data rows get their hierarchy and group indent items from
                // AddIndentItems.
                this.AddIndentItems(rItem, row.GetJanusRow());
            }

            if (leftCellIndex != 0)
                foreach (LayoutItem cellLayout in rItem.items)
                    cellLayout.Scrollable = false;

            // columnCount remembers how many indent and header items come before the cells. Only
            // these leading items are stretched to cover the preview band.
            columnCount = rItem.items.Count;
            left = rItem.Left;

            LayoutItem[] cellarr = new LayoutItem[Columns.Count];
            for (int t = 0; t < Columns.Count; t++)
            {
                GridEXColumn col = Columns[t];
                int index = col.Position;
                // Placeholders are indexed by Position so the cells are added in display order;
                // their item type is never used.
                cellarr[index] = new LayoutItem(LayoutItemType.ColumnHeader, rItem, col);
            }

            for (int c = 0; c < cellarr.Length; c++)
            {
                if (cellarr[c].Column.Visible)
                {
                    // The carried indent width widens only the first visible cell. Unlike the
                    // total row, its left margin is not increased.
                    int width = cellarr[c].Column.Width + specialWidth;
                    specialWidth = 0;
                    Rectangle rect = new Rectangle(rItem.Left, rItem.Top, width, rItem.Height);
                    LayoutItem cItem = new LayoutItem(type, rItem, cellarr[c].Column, rect);

                    if (GetDefaultOrGridEXGridLines() == GridLines.Both ||
                       GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        cItem.Borders = BorderFlags.Right;

                    if (GetDefaultOrGridEXGridLines() == GridLines.Both ||
                        GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                        cItem.Borders = cItem.Borders | BorderFlags.Bottom;

                    if (cItem.Column.Position < leftCellIndex)
                        cItem.Scrollable = false;

                    cItem.SetMargins(cellarr[c].Column);

                    rItem.Left += cItem.Bounds.Width;

                    rItem.items.Add(cItem);
                }
            }

            // DetailAreaHeight receives the running Left minus one, which is the x position one
            // pixel before the right edge of the last cell.
            rItem.DetailAreaHeight = rItem.Left - 1;

            if (row.PreviewRowVisible)
            {
                string text = row.PreviewRowText;
                // Preview text that is too long is cut down by TruncateText before it is measured.
                if (!JNSCK.IsTextLengthValid(text))
                    text = JNSCK.TruncateText(text);
                if (text.Length > 0)
                {
                    GridEXFormatStyle emptyStyle, groupStyle, cellFormatStyle;

                    // Preview styles are layered: row style, conditional style, the grid's preview
                    // style, then the table's own preview style if one is set.
                    emptyStyle = formatStyle.Merge(row.RowStyle);

                    groupStyle = emptyStyle.WithConditionStyle(row.GetJanusRow());
                    cellFormatStyle = groupStyle.Merge(GridEX.PreviewRowFormatStyle);
                    if (previewRowFormatStyleValue != null)
                    {
                        GridEXFormatStyle tmpCFS = cellFormatStyle.Merge(previewRowFormatStyleValue);
                        cellFormatStyle.Dispose();
                        cellFormatStyle = tmpCFS;
                    }

                    // The preview band starts right below the cells, so Top moves down by the cell
                    // height.
                    rItem.Top += rItem.Height;
                    // The preview spans all the columns' total width, but never more than the
                    // width the caller specified.
                    int wdt = GetColumnsTotalWidth();
                    if (wdt > specifiedWidth)
                        wdt = specifiedWidth;

                    // Text is measured against the width less the akc field plus 2, and one more
                    // pixel when vertical grid lines are drawn. The full width is restored for the
                    // item bounds.
                    int indent = akc + 2;
                    if (this.GetDefaultOrGridEXGridLines() == GridLines.Both ||
                        this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        indent++;
                    wdt -= indent;
                    SizeF minSize = new SizeF(0,0);
                    LayoutItem cItem = new LayoutItem(LayoutItemType.PreviewRow, rItem, null);
                    TextFormat strAl = cItem.GetStringFormat(formatStyle, !GridEX.UseCompatibleTextRendering);
                    strAl.WordWrap = true;
                    minSize = strAl.MeasureString(graphics, text, cellFormatStyle.GetFont(font), wdt);

                    wdt += indent;
                    // A test string with previewRowLines lines of "L" gives the height cap; for 3
                    // lines it is "L", "L", "L" joined by line breaks. With previewRowLines at 0
                    // or 1 the cap is one line.
                    String testString = "L";
                    for (int i = 1; i < this.previewRowLines; i++)
                        testString += "\r\nL"; //test string to measure this.previewRowLines lines of text.
                    // The preview height is the measured wrapped height, capped at previewRowLines
                    // lines, plus 6 pixels for the item's margins.
                    rItem.Height = (int)minSize.Height;
                    int testHeight = (int)strAl.MeasureString(graphics, testString, cellFormatStyle.GetFont(font), wdt).Height;
                    if (rItem.Height > testHeight)
                        rItem.Height = testHeight;
                    rItem.Height += 6;

                    Rectangle rect = new Rectangle(left, rItem.Top, wdt, rItem.Height);
                    // With horizontal-only grid lines, data cells skip drawing their bottom border
                    // so no line separates them from their preview.
                    if (this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                    {
                        foreach (LayoutItem ci in rItem.items)
                        {
                            if (ci.ItemType == LayoutItemType.Cell)
                                ci.DrawBottomBorder = false;
                        }
                    }
                    cItem = new LayoutItem(LayoutItemType.PreviewRow, rItem, null, rect);
                    if (this.GetDefaultOrGridEXGridLines() == GridLines.Both ||
                        this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        cItem.Borders = BorderFlags.Right;

                    if (this.GetDefaultOrGridEXGridLines() == GridLines.Both ||
                        this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                        cItem.Borders = cItem.Borders | BorderFlags.Bottom;
                    
                    // The preview item scrolls only when no leading cells are frozen.
                    cItem.Scrollable = leftCellIndex == 0;

                    rItem.Left += cItem.Bounds.Width;

                    // A left margin of akc matches the indent used when the text was measured.
                    cItem.LeftMargin = akc;
                    cItem.TopMargin = 2;
                    cItem.RightMargin = 2;
                    cItem.BottomMargin = 2;
                    rItem.items.Add(cItem);
                    // The leading indent and header items grow by the preview height so they run
                    // along both the cells and the preview band.
                    for (int collsTableIndex = 0; collsTableIndex < columnCount; collsTableIndex++)
                        ((LayoutItem)rItem.items[collsTableIndex]).Bounds.Height += rItem.Height;

                    // Cells whose bottom edge touches the preview's top lose their bottom border
                    // flag. It is cleared with XOR only after checking that it is set, so the XOR
                    // cannot turn it on.
                    foreach (LayoutItem cellLayout in rItem.items)
                    {
                        if (cellLayout.ItemType == LayoutItemType.Cell && cellLayout.Bounds.Bottom == rItem.Top && 
                            cellLayoutMode == CellLayoutMode.UseColumns &&
                            (cellLayout.Borders & BorderFlags.Bottom) == BorderFlags.Bottom)
                                cellLayout.Borders = cellLayout.Borders ^ BorderFlags.Bottom;
                    }

                    if (cellFormatStyle != groupStyle)
                        cellFormatStyle.Dispose();

                    if (groupStyle != emptyStyle)
                        groupStyle.Dispose();

                    if (emptyStyle != formatStyle)
                        emptyStyle.Dispose();
                }
            }

            // Top is now the cell height when a preview exists. Adding it gives a height covering
            // cells plus preview; for example, 20 pixels of cells and a 36-pixel preview give 56.
            rItem.Height = rItem.Top + rItem.Height;
            rItem.Left = left - 1;
            rItem.Top = -1;

            rItem.Location = new Point(0, 0);

            return rItem;
        }

        /// <summary>
        /// Returns a space row of the given height placed between row1 and row2. Walking the row
        /// path of the deeper of the two rows, it adds connectors and group indents so that
        /// hierarchy lines and group indents run through the gap.
        /// </summary>
        internal LayoutRowInfo BuildSpaceRowLayout(Graphics graphics, JanusRow row1, JanusRow row2, int height, bool filterResult)
        {
            LayoutRowInfo separator = new LayoutRowInfo(LayoutRowType.Space, this);
            separator.table = this;
            separator.Height = height;

            LayoutItem item;
            Rectangle rect;
            ArrayList parents;

            // When row1's table is strictly deeper, row1's path is used. Otherwise row2's path is
            // used, and table depth is compared against row1 instead of table identity.
            if (((GridEXTable)row1.Table).HierarchyLevel > ((GridEXTable)row2.Table).HierarchyLevel)
            {
                parents = JanusRowHelper.GetRowPath(row1);
                for (int p = 0; p < parents.Count; p++)
                {
                    JanusRow r = (JanusRow)parents[p];
                    GridEXTable t = (GridEXTable)r.Table;
                    if (r is JanusGroupRow)
                    {
                        // The first group of a non-root table gets a connector column, which ties
                        // the group rows to the parent row's hierarchy line.
                        if (r.Group.Index == 0 && t._IsRoot() == false)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            item = new LayoutItem(LayoutItemType.Connector, separator, null, rect);
                            // The right border is drawn only for group rows from a table other
                            // than row1's, meaning ancestor levels.
                            if (t.GetDefaultOrGridEXGridLines() == GridLines.Both || t.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                if (r.Table != row1.Table)
                                    item.Borders = BorderFlags.Right;
                            // Connector lines continue down through the gap when the row has a
                            // later visible sibling, or when it is row1 itself.
                            if (JanusRowHelper.IsLastVisibleChild(r) == false || r == row1 || JanusRowHelper.GetNextVisibleSibling(r) != null)
                                item.Borders |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.Left += rect.Width;
                            separator.items.Add(item);
                        }
                        // Group indents are added only for group rows from other tables; row1's
                        // own groups add none here.
                        if (r.Table != row1.Table)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            if (ShowGroupIndent((GridEXGroup)r.Group))
                            {
                                item = new LayoutItem(LayoutItemType.GroupIndent, separator, null, rect);
                                item.Group = (GridEXGroup)r.Group;
                                item.BoundRow = r;
                                item.Borders = BorderFlags.Right;

                                // A collapsed group also draws a bottom border, unless the row is
                                // laid out as a filter result.
                                if (r.Expanded == false && filterResult == false)
                                    item.Borders |= BorderFlags.Bottom;

                                separator.Left += rect.Width;
                                separator.items.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // Non-group rows add a connector column only when their table is adding
                        // child tables or has a parent table.
                        if (t.IsAddingChildTables() || t.ParentTable != null)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            item = new LayoutItem(LayoutItemType.Connector, separator, null, rect);
                            if (JanusRowHelper.IsLastVisibleChild(r) == false || r == row1 || JanusRowHelper.GetNextVisibleSibling(r) != null)
                                item.Borders = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.Left += rect.Width;
                            separator.items.Add(item);
                        }
                    }
                }
            }
            else
            {
                parents = JanusRowHelper.GetRowPath(row2);
                for (int p = 0; p < parents.Count; p++)
                {
                    JanusRow r = (JanusRow)parents[p];
                    GridEXTable t = (GridEXTable)r.Table;
                    if (r is JanusGroupRow)
                    {
                        if (r.Group.Index == 0 && t._IsRoot() == false)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            item = new LayoutItem(LayoutItemType.Connector, separator, null, rect);
                            // In the row2 branch, a group row's connector gets a right border only
                            // when its table is no deeper than row1's table.
                            if (t.HierarchyLevel <= ((GridEXTable)row1.Table).HierarchyLevel)
                                item.Borders = BorderFlags.Right;
                            if (JanusRowHelper.IsLastVisibleChild(r) == false || r == row1 || JanusRowHelper.GetNextVisibleSibling(r) != null)
                                item.Borders |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.Left += rect.Width;
                            separator.items.Add(item);
                        }
                        // Group indents are added for tables no deeper than row1's table, so
                        // levels below row1 leave no indent in the gap.
                        if (t.HierarchyLevel <= ((GridEXTable)row1.Table).HierarchyLevel)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            if (ShowGroupIndent((GridEXGroup)r.Group))
                            {
                                item = new LayoutItem(LayoutItemType.GroupIndent, separator, null, rect);
                                item.Group = (GridEXGroup)r.Group;
                                item.BoundRow = r;
                                item.Borders = BorderFlags.Right;
                                if (r.Expanded == false && filterResult == false)
                                    item.Borders |= BorderFlags.Bottom;
                                separator.Left += rect.Width;
                                separator.items.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // Non-group rows follow the same connector rule as in the row1 branch.
                        if (t.IsAddingChildTables() || t.ParentTable != null)
                        {
                            rect = new Rectangle(separator.Left, separator.Top, GetGroupIndentWidth(), separator.Height);
                            item = new LayoutItem(LayoutItemType.Connector, separator, null, rect);
                            if (JanusRowHelper.IsLastVisibleChild(r) == false || r == row1 || JanusRowHelper.GetNextVisibleSibling(r) != null)
                                item.Borders = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.Left += rect.Width;
                            separator.items.Add(item);
                        }
                    }
                }
            }
            return separator;
        }
        #endregion
    }
}
