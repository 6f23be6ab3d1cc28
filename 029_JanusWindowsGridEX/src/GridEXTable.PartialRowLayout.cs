/*
 * Builds the LayoutRowInfo that positions every item of one table row: a group total row in
 * BuildGroupTotalPartialRow, and a data row, or an empty row when the row's JanusRow is a JNSO, in
 * BuildPartialRow. Each method first fills one height per column-set row. When rowHeight is -1 the
 * heights come from fonts, images and margins; otherwise the fixed rowHeight is used. It then adds
 * indent or row header items and walks the column sets in Position order, adding one LayoutItem
 * per column origin and an empty item for each missing or hidden column. The Left, Top and
 * DetailAreaHeight of the LayoutRowInfo serve as moving cursors during the walk and are reset to
 * the final geometry before the row is returned.
 */
using System;
using System.Drawing;
using System.Data;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Janus.Data;

using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a Table object in a <see cref="GridEX"/> control.
	/// </summary>
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
        /// <summary>
        /// Returns a layout made of GroupTotalCell and EmptyCell items that follow the same
        /// column-set grid as data rows. The group indent is not emitted as its own item; it is
        /// added to the width and left margin of the first item of each column-set row.
        /// </summary>
        internal LayoutRowInfo BuildGroupTotalPartialRow(Graphics g, GridEXRow ctRow, JanusRow dr, GridEXFormatStyle ctDefStyle, int columnsHOffset) {
            int width = 0;

            // Holds one height per column-set row; the measuring pass fills it and the placing
            // pass reads it, summing consecutive entries for row-spanning columns.
            int[] aCLayoutHeights = new int[this.columnSetRowCount];

            System.Drawing.Font ctDefFont = this.GridEX.Font;

            int ctCHeight = 0;
            // Used as the minimum height for cells that show an image.
            ctCHeight = this.GridEX.GetDefaultFontSize().Height;

            int indentWidth = 0;

            LayoutRowInfo objCX = new LayoutRowInfo(LayoutRowType.GroupTotalRow, this);
            LayoutItem rect;

            GridEXFormatStyle ctgStyle, rowStyle;
            Font tempFont;
            int tempLayoutHeightSize;

            #region Calculate Layout
            // A rowHeight of -1 selects measured heights; any other value is used as the same
            // fixed height for every column-set row.
            if (this.rowHeight == -1)
            {
                // The styles are layered in this order: the default style, the group's total row
                // style, then the row's own style.
                ctgStyle = ctDefStyle.Merge(ctRow.Group.GetTotalRowStyle());
                rowStyle = ctgStyle.Merge(ctRow.RowStyle);

                tempFont = rowStyle.GetFont(ctDefFont);
                // This is the base height of every column-set row: the rounded font height plus 2,
                // so a result of 14 from JNSCK.RoundToInt gives 16.
                tempLayoutHeightSize = JNSCK.RoundToInt(tempFont.GetHeight(g)) + 2;

                objCX.DetailAreaHeight = 0;


                for (int i = 0; i < this.columnSetRowCount; i++)
                {
                    aCLayoutHeights[i] = tempLayoutHeightSize;

                    foreach (GridEXColumnSet cs in columnSetsValue)
                    {
                        if (cs.Visible)
                        {
                            for (int j = 0; j < cs.ColumnCount; j++)
                            {

                                // A column is measured only at the position that matches its own
                                // RowIndex and ColumnIndex, so a column that covers several grid
                                // positions is counted once.
                                GridEXColumn c1 = cs[i, j];
                                if (c1 != null && c1.Visible && c1.RowIndex == i && c1.ColumnIndex == j)
                                {

                                    int l = tempLayoutHeightSize;

                                    GridEXFormatStyle dataStyle = rowStyle.Merge(ctRow.Cells[c1.Index].FormatStyle);
                                    Font font = dataStyle.GetFont(ctDefFont);

                                    // The fonts are compared by reference, and only a cell whose
                                    // merged style gives a different font object is re-measured;
                                    // otherwise it keeps the row's base height.
                                    if (font != tempFont)
                                    {
                                        l = (int)font.GetHeight(g) + 2;
                                    }

                                    if (ctRow.Cells[c1.Index].HasImage() && l < ctCHeight)
                                    {
                                        l = ctCHeight;
                                    }

                                    // The column's top and bottom margins are added after the
                                    // image minimum is applied, so a cell with an image is at
                                    // least ctCHeight plus margins.
                                    l += c1.TopMargin + c1.BottomMargin;

                                    if (dataStyle != rowStyle)
                                    {
                                        dataStyle.Dispose();
                                    }

                                    // For a row-spanning column, the heights already stored for
                                    // every spanned row except the last are subtracted, so only
                                    // the remainder pushes on row i. With RowSpan 2 starting here,
                                    // a stored 16 and a need of 40, the remainder is 24.
                                    if (c1.RowSpan > 1)
                                    {
                                        int heightMinusRow = 0;
                                        for (int k = c1.RowIndex; k < c1.RowIndex + c1.RowSpan - 1; k++)
                                        {
                                            heightMinusRow += aCLayoutHeights[k];
                                        }

                                        l -= heightMinusRow;
                                    }

                                    // The row height is the largest requirement of any column that
                                    // starts in this row, and never less than the base height.
                                    if (l > aCLayoutHeights[i])
                                        aCLayoutHeights[i] = l;
                                }
                            }
                        }
                    }

                    // Adds this row's height to the running total. The placing pass below later
                    // reuses DetailAreaHeight as the height of the current row only.
                    objCX.DetailAreaHeight += aCLayoutHeights[i];

                    if (rowStyle != ctgStyle)
                    {
                        rowStyle.Dispose();
                    }
                    if (ctgStyle != ctDefStyle)
                    {
                        ctgStyle.Dispose();
                    }
                }
            }
            else
            {
                // In fixed mode every row has the same height, so 3 column-set rows at a rowHeight
                // of 20 give a DetailAreaHeight of 60.
                for (int i = 0; i < this.columnSetRowCount; i++)
                {
                    aCLayoutHeights[i] = this.rowHeight;
                }

                objCX.DetailAreaHeight = this.columnSetRowCount * this.rowHeight;
            }
            #endregion

            #region Row Headers
            {
                // Adds the indent items for the parent group row. When some column sets are frozen
                // (columnsHOffset is not 0), the indent items are marked not scrollable so they
                // stay put while the columns scroll.
                AddIndentItems(objCX, ctRow.GetJanusRow().ParentRow, false, true);
                if (columnsHOffset != 0)
                {
                    foreach (LayoutItem cxRekt in objCX.Items)
                    {
                        cxRekt.Scrollable = false;
                    }
                }

                // Counts the group levels below this total's group. With 3 groups and a total for
                // group index 0 that is 2 levels, and one fewer when the innermost group shows no
                // indent.
                int groupIndex = ctRow.GetJanusRow().ParentRow.Group.Index;
                int indentLevels = Groups.Count - (groupIndex + 1);
                if (!ShowGroupIndent(Groups[Groups.Count - 1]) && indentLevels > 0)
                {
                    indentLevels--;
                }

                // indentWidth produces no item of its own: it becomes startwidth and widens the
                // first item of each column-set row.
                indentWidth = indentLevels * GetGroupIndentWidthLevel();
                if (ShouldDisplayRowHeaders)
                {
                    indentWidth += RowHeaderWidth;
                }
                if (IsAddingChildTables() && this.HierarchicalMode == HierarchicalMode.UseChildTables)
                {
                    indentWidth += GetGroupIndentWidth();
                }

                // Remembers the x position after the indent items, which is restored as Left once
                // the cells have been placed.
                width = objCX.Left;
            }
            #endregion

            {
                int originLayoutWidth = objCX.Left;

                // Layout Columns

                #region Columns
                // Traverse every layout row.
                // create the layouts horizontally
                {
                    // Each set is stored under its Position, so the sets are laid out left to
                    // right in Position order. Every Position must therefore be a distinct value
                    // from 0 to Count - 1.
                    GridEXColumnSet[] ctLayouts = new GridEXColumnSet[columnSetsValue.Count];
                    GridEXColumnSet lastPosOnFirstRow = null;
                    // Store the other layouts if there
                    for (int i = 0; i < columnSetsValue.Count; i++)
                    {
                        GridEXColumnSet l = columnSetsValue[i];
                        int pos = l.Position;
                        ctLayouts[pos] = l;
                        // Picks the set with the highest Position, which is the rightmost set.
                        if (lastPosOnFirstRow == null || lastPosOnFirstRow.Position < pos)
                        {
                            lastPosOnFirstRow = l;
                        }
                    }


                    //Cycle through the layouts
                    for (int i = 0; i < this.columnSetRowCount; i++)
                    {
                        // The indent offset is given only to the first item placed in each
                        // column-set row and is then cleared.
                        int startwidth = indentWidth;
                        // Makes DetailAreaHeight the height of the current column-set row while
                        // the items for that row are placed.
                        objCX.DetailAreaHeight = aCLayoutHeights[i];
                        objCX.Left = originLayoutWidth;
                        for (int j = 0; j < columnSetsValue.Count; j++)
                        {

                            GridEXColumnSet ctLayout = ctLayouts[j];
                            if (ctLayout.Visible)
                            {
                                for (int k = 0; k < ctLayout.ColumnCount; k++)
                                {
                                    GridEXColumn ctCol = ctLayout[i, k];
                                    if (ctCol != null && ctCol.Visible && ctCol.RowIndex == i && ctCol.ColumnIndex == k)
                                    {
                                        // The item is widened by startwidth, and its LeftMargin
                                        // grows by the same amount further down, so the content
                                        // still starts after the indent.
                                        int layoutWidth = ctCol.Width + startwidth;
                                        int layoutHeight = 0;

                                        //handle spanning indexes
                                        if (ctCol.RowSpan > 1)
                                        {
                                            // A spanning cell's height is the sum of every row it
                                            // covers, so rows of 16 and 20 give 36.
                                            for (int lHIndex = ctCol.RowIndex; lHIndex < ctCol.RowIndex + ctCol.RowSpan; lHIndex++)
                                            {
                                                layoutHeight += aCLayoutHeights[lHIndex];
                                            }
                                        }
                                        else
                                        {
                                            layoutHeight = aCLayoutHeights[i];
                                        }

                                        Rectangle rect2 = new Rectangle(objCX.Left, objCX.Top, layoutWidth, layoutHeight);
                                        rect = new LayoutItem(LayoutItemType.GroupTotalCell, objCX, ctCol, rect2);

                                        rect.SetMargins(ctCol);
                                        // Because && binds tighter than ||, Vertical gridlines
                                        // give every cell a right border. With Both, only the cell
                                        // that ends the rightmost set gets one.
                                        if (ctLayout == lastPosOnFirstRow && ctCol.ColumnIndex + ctCol.ColumnSpan == ctLayout.ColumnCount && GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                        {
                                            rect.Borders = BorderFlags.Right;
                                        }
                                        // Only cells that reach the last column-set row get a
                                        // bottom border, so spanning cells are included.
                                        if (ctCol.RowIndex + ctCol.RowSpan == this.columnSetRowCount)
                                        {
                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                            {
                                                rect.Borders |= BorderFlags.Bottom;
                                            }
                                        }

                                        // Moves the horizontal cursor to the right edge of the
                                        // item just placed.
                                        objCX.Left += rect.GetBounds().Width;

                                        if (startwidth != 0)
                                        {
                                            rect.LeftMargin += startwidth;
                                            startwidth = 0;
                                        }

                                        // Sets whose Position is below columnsHOffset stay fixed.
                                        // With an offset of 1, only the set at Position 0 does not
                                        // scroll.
                                        rect.Scrollable = ctLayout.Position >= columnsHOffset;
                                        objCX.Items.Add(rect);
                                    }
                                    else if (ctCol == null || ctCol.Visible == false)
                                    {
                                        // A missing or hidden column still takes its slot width,
                                        // with the current row height, so the columns to its right
                                        // stay aligned.
                                        int columnWidth = ctLayout.GetColumnWidth(k) + startwidth;
                                        int columnHeight = objCX.DetailAreaHeight;
                                        Rectangle rect3 = new Rectangle(objCX.Left, objCX.Top, columnWidth, columnHeight);

                                        rect = new LayoutItem(LayoutItemType.EmptyCell, objCX, ctCol, rect3);
                                        if (ctLayout == lastPosOnFirstRow && k == ctLayout.ColumnCount && GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                            rect.Borders = BorderFlags.Right;
                                        if (i == this.columnSetRowCount - 1)
                                        {
                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                                rect.Borders |= BorderFlags.Bottom;
                                        }
                                        objCX.Left += rect.GetBounds().Width;

                                        if (startwidth != 0)
                                        {
                                            rect.LeftMargin += startwidth;
                                            startwidth = 0;
                                        }
                                        rect.Scrollable = ctLayout.Position >= columnsHOffset;
                                        objCX.Items.Add(rect);
                                    }
                                    else
                                    {
                                        // A visible column reached here is covered by a span from
                                        // another origin. When it starts in an earlier row, its
                                        // slot width is skipped so the later cells line up. When
                                        // it starts in this row, the origin item already moved the
                                        // cursor across it.
                                        if (ctCol.RowIndex != i)
                                        {
                                            objCX.Left += ctLayout.GetColumnWidth(k) + startwidth;
                                        }

                                        startwidth = 0;
                                    }
                                }
                            }
                        }
                        // Moves down by the height of the column-set row just finished.
                        objCX.Top += objCX.DetailAreaHeight;

                    }
                }
                #endregion

                // After the loop, Top is the sum of all row heights and becomes the total height.
                // Left goes back to the position after the indent items.
                objCX.DetailAreaHeight = objCX.Top;
                objCX.Height = objCX.DetailAreaHeight;
                objCX.Left = width;
                objCX.Width = 0;
                objCX.Location = new Point(0, 0);

                return objCX;
            }
        }

        /// <summary>
        /// Builds the layout for a data row, or for an empty row when the row's JanusRow is a JNSO.
        /// The left argument caps the width of the preview text area.
        /// </summary>
        internal LayoutRowInfo BuildPartialRow(Graphics g, GridEXRow ctRow, JanusRow dr, GridEXFormatStyle ctDefStyle, int left, int columnsHOffset)
        {
            int width = 0;
            int layoutCount = 0;

            int[] aCLayoutHeights = new int[this.columnSetRowCount];

            Font ctDefFont = this.GridEX.Font;
            GridEXFormatStyle s3, s4;
            Font font;
            int textWidth, tempLayoutHeightSize;
            int ctCHeight = 0;
            int cellHeight;
            LayoutItem rect;
            ctCHeight = this.GridEX.GetDefaultFontSize().Height;


            LayoutRowInfo objCX = new LayoutRowInfo(LayoutRowType.DataRow, this);

            // An empty row keeps the same cell grid as a data row, but its indent is handled
            // differently in the header section below.
            if (ctRow != null && ctRow.GetJanusRow() != null && ctRow.GetJanusRow() is JNSO)
            {
                objCX.rowType = LayoutRowType.EmptyRow;
            }

            #region Calculate Layout
            if (this.rowHeight == -1)
            {
                // s3 layers the row style onto the default style, and s4 then applies the row's
                // condition style for its JanusRow, whose font sets the base height.
                s3 = ctDefStyle.Merge(ctRow.RowStyle);
                s4 = s3.WithConditionStyle(ctRow.GetJanusRow());

                font = s4.GetFont(ctDefFont);
                tempLayoutHeightSize = JNSCK.RoundToInt(font.GetHeight(g)) + 2;

                for (int i = 0; i < this.columnSetRowCount; i++)
                {
                    aCLayoutHeights[i] = tempLayoutHeightSize;

                    foreach (GridEXColumnSet cs in this.columnSetsValue)
                    {
                        if (cs.Visible)
                        {
                            for (int j = 0; j < cs.ColumnCount; j++)
                            {

                                GridEXColumn c1 = cs[i, j];
                                if (c1 != null && c1.Visible && c1.RowIndex == i && c1.ColumnIndex == j)
                                {

                                    // Despite its name, c1Width holds a height requirement. It
                                    // starts at the base height, and column types not matched
                                    // below keep that value with no margins added.
                                    int c1Width = tempLayoutHeightSize;
                                    // An image column takes its height from the cell's ImageSize,
                                    // else from the column's BoundImageSize, else from the Image
                                    // held in the cell value, plus the margins. When none of these
                                    // exist it stays at the base height.
                                    if (c1.ColumnType == ColumnType.BoundImage)
                                    {
                                        Size imgSize = ctRow.Cells[c1.Index].ImageSize;
                                        if (imgSize.IsEmpty)
                                        {
                                            if (c1.BoundImageSize != Size.Empty)
                                            {
                                                imgSize = c1.BoundImageSize;
                                                c1Width = imgSize.Height + c1.TopMargin + c1.BottomMargin;
                                            }
                                            else
                                            {
                                                Image img = ctRow.Cells[c1.Index].Value as Image;

                                                if (img != null)
                                                {
                                                    imgSize = img.Size;
                                                    c1Width = imgSize.Height + c1.TopMargin + c1.BottomMargin;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            imgSize = ctRow.Cells[c1.Index].ImageSize;
                                            c1Width = imgSize.Height + c1.TopMargin + c1.BottomMargin;
                                        }
                                    }
                                    else if (c1.ColumnType == ColumnType.Link || c1.ColumnType == ColumnType.Text || c1.ColumnType == ColumnType.ImageAndText)
                                    {
                                        // The text style is layered as the condition row style,
                                        // then the column cell style, the cell's own style, and
                                        // finally the cell's FormatStyle.
                                        GridEXFormatStyle s1 = s4.Merge(c1.CellStyle);
                                        GridEXFormatStyle s2 = s1.Merge(ctRow.Cells[c1.Index].GetCellStyle());
                                        GridEXFormatStyle s5 = s2.Merge(ctRow.Cells[c1.Index].FormatStyle);
                                        Font cellFont = s5.GetFont(ctDefFont);

                                        // The text is measured only when its font differs from the
                                        // row font or wrapping is on. The available width is
                                        // ActualWidth less both margins and 2, bounded by MinLines
                                        // and MaxLines.
                                        if (cellFont != font || c1.WordWrap)
                                        {
                                            TextFormat drawRectangle = c1.GetStringFormat(s5, !this.GridEX.UseCompatibleTextRendering);
                                            c1Width = JNSCK.GetBestHeight(g, cellFont, ctRow.Cells[c1.Index].Text, drawRectangle, c1.ActualWidth - c1.LeftMargin - c1.RightMargin - 2, c1.MinLines, c1.MaxLines);
                                            drawRectangle.Dispose();
                                        }

                                        // An ImageAndText cell is never shorter than ctCHeight, so
                                        // its image fits.
                                        if (c1.ColumnType == ColumnType.ImageAndText)
                                        {
                                            if (c1Width < ctCHeight)
                                            {
                                                c1Width = ctCHeight;
                                            }
                                        }
                                        c1Width += c1.TopMargin + c1.BottomMargin;

                                        // When the image sits above or below the text rather than
                                        // beside it, the image height plus 4 is added to the text
                                        // height.
                                        if ((s5.ImageVerticalAlignment == ImageVerticalAlignment.TopOfText)
                                            || (s5.ImageVerticalAlignment == ImageVerticalAlignment.BottomOfText))
                                        {
                                            Image img = ctRow.Cells[c1.Index].GetImage(this.GridEX.GetImageList());
                                            if (img != null)
                                            {
                                                c1Width += img.Height + 4;
                                            }
                                        }

                                        if (s5 != s2)
                                        {
                                            s5.Dispose();
                                        }
                                        if (s2 != s1)
                                        {
                                            s2.Dispose();
                                        }
                                        if (s1 != s4)
                                        {
                                            s1.Dispose();
                                        }
                                    }
                                    else if (c1.ColumnType == ColumnType.CheckBox)
                                    {
                                        // A checkbox cell needs a fixed 14 plus its margins.
                                        c1Width = 14 + c1.TopMargin + c1.BottomMargin;
                                    }

                                    // The span rule is the same as for group totals: subtract the
                                    // heights already stored for all spanned rows but the last.
                                    if (c1.RowSpan > 1)
                                    {
                                        int heightMinusRow = 0;
                                        for (int k = c1.RowIndex; k < c1.RowIndex + c1.RowSpan - 1; k++)
                                        {
                                            heightMinusRow += aCLayoutHeights[k];
                                        }

                                        c1Width -= heightMinusRow;
                                    }

                                    if (c1Width > aCLayoutHeights[i])
                                        aCLayoutHeights[i] = c1Width;
                                }
                            }
                        }
                    }

                    //Check Size
                    if (aCLayoutHeights[i] < ctCHeight + 2)
                        aCLayoutHeights[i] = ctCHeight + 2;

                    //Add the margins
                    aCLayoutHeights[i] = aCLayoutHeights[i] + 2;

                    // Each row was first raised to at least ctCHeight + 2 and then grown by 2; one
                    // more pixel is added for horizontal gridlines. With ctCHeight 13 and a
                    // measured 16, the row ends at 18, or 19 with horizontal lines.
                    if (GetDefaultOrGridEXGridLines() == GridLines.Horizontal || GetDefaultOrGridEXGridLines() == GridLines.Both)
                        aCLayoutHeights[i]++;

                    // Accumulates the total detail height; the placing pass reuses this field per
                    // row.
                    objCX.DetailAreaHeight += aCLayoutHeights[i];

                    if (s4 != s3)
                    {
                        s4.Dispose();
                    }
                    if (s3 != ctDefStyle)
                    {
                        s3.Dispose();
                    }
                }
            }
            else
            {
                // Fixed mode adds none of the measured-mode padding, so each row is exactly
                // rowHeight.
                for (int i = 0; i < this.columnSetRowCount; i++)
                {
                    aCLayoutHeights[i] = this.rowHeight;
                }

                objCX.DetailAreaHeight = this.columnSetRowCount * this.rowHeight;
            }
            #endregion

            #region Row Headers
            {
                int rowHeaderWidth = 0;
                // An empty row gets no indent items. When row headers are shown, a single header
                // item covers the group indent plus the row header width. Otherwise that indent is
                // passed to the first cell through startwidth.
                if (objCX.rowType == LayoutRowType.EmptyRow)
                {
                    rowHeaderWidth = GetGroupIndent(true);

                    if (ShouldDisplayRowHeaders)
                    {
                        rowHeaderWidth += this.RowHeaderWidth;
                        // The header item spans the full detail height of all column-set rows.
                        rect = new LayoutItem(LayoutItemType.RowHeader, objCX, null, new Rectangle(objCX.Left, objCX.Top, rowHeaderWidth, objCX.DetailAreaHeight));
                        rect.HeaderBorders = BorderFlags.Left | BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
                        // The header scrolls only when no column sets are frozen.
                        rect.Scrollable = columnsHOffset == 0;
                        objCX.Items.Add(rect);

                        objCX.Left += rowHeaderWidth;
                        rowHeaderWidth = 0;
                    }
                }
                else
                {
                    // Data rows get their indent items from the row's JanusRow; as for group
                    // totals, they are frozen when any column set is frozen.
                    AddIndentItems(objCX, ctRow.GetJanusRow());
                    if (columnsHOffset != 0)
                    {
                        foreach (LayoutItem cxRekt in objCX.Items)
                        {
                            cxRekt.Scrollable = false;
                        }
                    }
                }

                // Records how many indent and header items come before the cells; only these are
                // stretched later to cover the preview row.
                layoutCount = objCX.Items.Count;
                width = objCX.Left;


                {
                    int originLayoutWidth = objCX.Left;

                    // Layout Columns

                    #region Columns
                    // Traverse every layout row.
                    // create the layouts horizontally
                    {
                        // As in BuildGroupTotalPartialRow, sets are indexed by Position, so
                        // Positions must be distinct values from 0 to Count - 1.
                        GridEXColumnSet[] ctLayouts = new GridEXColumnSet[this.columnSetsValue.Count];
                        //Store the other layouts if there
                        for (int i = 0; i < this.columnSetsValue.Count; i++)
                        {
                            GridEXColumnSet l = this.columnSetsValue[i];
                            int pos = l.Position;
                            ctLayouts[pos] = l;
                        }

                        //Cycle through the layouts
                        for (int i = 0; i < this.columnSetRowCount; i++)
                        {
                            int startwidth = rowHeaderWidth;
                            objCX.DetailAreaHeight = aCLayoutHeights[i];
                            objCX.Left = originLayoutWidth;
                            for (int j = 0; j < this.columnSetsValue.Count; j++)
                            {

                                GridEXColumnSet ctLayout = ctLayouts[j];
                                if (ctLayout.Visible)
                                {
                                    for (int k = 0; k < ctLayout.ColumnCount; k++)
                                    {
                                        GridEXColumn ctCol = ctLayout[i, k];
                                        if (ctCol != null && ctCol.Visible && ctCol.RowIndex == i && ctCol.ColumnIndex == k)
                                        {
                                            int layoutWidth = ctCol.Width + startwidth;
                                            int layoutHeight = 0;

                                            //handle spanning indexes
                                            if (ctCol.RowSpan > 1)
                                            {
                                                for (int lHIndex = ctCol.RowIndex; lHIndex < ctCol.RowIndex + ctCol.RowSpan; lHIndex++)
                                                {
                                                    layoutHeight += aCLayoutHeights[lHIndex];
                                                }
                                            }
                                            else
                                            {
                                                layoutHeight = aCLayoutHeights[i];
                                            }

                                            Rectangle rectLayout = new Rectangle(objCX.Left, objCX.Top, layoutWidth, layoutHeight);
                                            rect = new LayoutItem(LayoutItemType.Cell, objCX, ctCol, rectLayout);

                                            rect.SetMargins(ctCol);

                                            // Unlike group total cells, every data cell gets right
                                            // and bottom borders from the gridline setting alone,
                                            // whatever its position.
                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                                rect.Borders = BorderFlags.Right;

                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                                rect.Borders |= BorderFlags.Bottom;

                                            objCX.Left += rect.GetBounds().Width;

                                            if (startwidth != 0)
                                            {
                                                rect.LeftMargin += startwidth;
                                                startwidth = 0;
                                            }

                                            objCX.Items.Add(rect);
                                            // Scrollable is set after the item is added, which
                                            // still takes effect because the list holds the same
                                            // object.
                                            rect.Scrollable = ctLayout.Position >= columnsHOffset;
                                        }
                                        else if (ctCol == null || ctCol.Visible == false)
                                        {
                                            int layoutWidth = ctLayout.GetColumnWidth(k) + startwidth;
                                            int layoutHeight = objCX.DetailAreaHeight;
                                            Rectangle rect2 = new Rectangle(objCX.Left, objCX.Top, layoutWidth, layoutHeight);

                                            rect = new LayoutItem(LayoutItemType.EmptyCell, objCX, ctCol, rect2);

                                            // Empty cells also get borders for RowOutline
                                            // gridlines, which real cells do not.
                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical || GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                                                rect.Borders = BorderFlags.Right;

                                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Horizontal || GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
                                                rect.Borders |= BorderFlags.Bottom;

                                            objCX.Left += rect.GetBounds().Width;

                                            if (startwidth != 0)
                                            {
                                                rect.LeftMargin += startwidth;
                                                startwidth = 0;
                                            }

                                            objCX.Items.Add(rect);
                                            rect.Scrollable = ctLayout.Position >= columnsHOffset;
                                        }
                                        else if (ctCol.RowIndex != i)
                                        {
                                            // A column that spans down from an earlier row is
                                            // skipped by its slot width, and the pending indent is
                                            // used up with it.
                                            objCX.Left += ctLayout.GetColumnWidth(k) + startwidth;
                                            startwidth = 0;
                                        }
                                    }
                                }
                            }
                            objCX.Top += objCX.DetailAreaHeight;

                        }

                        // Steps back one row height, so Top is the start of the last column-set
                        // row and Top plus DetailAreaHeight is the bottom of the cells. The row's
                        // width ends one pixel before the cursor.
                        objCX.Top -= objCX.DetailAreaHeight;
                        objCX.Width = objCX.Left - 1;
                    }
                    #endregion

                    // Preview Row

                    #region Preview Row
                    if (ctRow.PreviewRowVisible)
                    {
                        // Over-long preview text is cut with JNSCK.TruncateText, and an empty text
                        // adds no preview item at all.
                        string text = ctRow.PreviewRowText;
                        if (!JNSCK.IsTextLengthValid(text))
                        {
                            text = JNSCK.TruncateText(text);
                        }
                        if (text.Length > 0)
                        {

                            // The preview style layers the condition row style, then the control's
                            // PreviewRowFormatStyle, then the table's own preview style when one
                            // is set.
                            GridEXFormatStyle rowTableStyle = ctDefStyle.Merge(ctRow.RowStyle);
                            GridEXFormatStyle rowTableDataStyle = rowTableStyle.WithConditionStyle(ctRow.GetJanusRow());

                            GridEXFormatStyle rowPreviewTableStyle = rowTableDataStyle.Merge(this.GridEX.PreviewRowFormatStyle);
                            if (this.previewRowFormatStyleValue != null)
                            {
                                GridEXFormatStyle tempFormatStyle = rowPreviewTableStyle.Merge(this.previewRowFormatStyleValue);
                                rowPreviewTableStyle.Dispose();
                                rowPreviewTableStyle = tempFormatStyle;
                            }

                            int rowTableWidth = 0;
                            // Moves Top to the bottom of the cells, which is where the preview
                            // starts.
                            objCX.Top += objCX.DetailAreaHeight;
                            // The preview is as wide as all the columns, but no wider than left.
                            // The akc value plus 2, plus 1 with vertical lines, is taken off for
                            // measuring and added back for the bounds.
                            textWidth = GetColumnsTotalWidth();
                            if (textWidth > left)
                            {
                                textWidth = left;
                            }
                            rowTableWidth = this.akc + 2;

                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                rowTableWidth++;

                            textWidth -= rowTableWidth;

                            SizeF size = new SizeF(0, 0);
                            rect = new LayoutItem(LayoutItemType.PreviewRow, objCX, null);
                            TextFormat sf = rect.GetStringFormat(ctDefStyle, !this.GridEX.UseCompatibleTextRendering);
                            sf.WordWrap = true;

                            // Measures the text with word wrap at the reduced width to find how
                            // many pixels it needs.
                            size = sf.MeasureString(g, text, rowPreviewTableStyle.GetFont(ctDefFont), textWidth);
                            textWidth += rowTableWidth;
                            cellHeight = (int)rowPreviewTableStyle.GetFont(ctDefFont).GetHeight(g);

                            // The height is capped at previewRowLines lines, then padded by 6.
                            // With a font height of 15, 3 preview lines and a measured 60, the cap
                            // gives 45 and the padding 51.
                            objCX.DetailAreaHeight = (int)size.Height;
                            if (objCX.DetailAreaHeight > cellHeight * this.previewRowLines)
                                objCX.DetailAreaHeight = cellHeight * this.previewRowLines;

                            objCX.DetailAreaHeight += 6;

                            Rectangle bounds = new Rectangle(width, objCX.Top, textWidth, objCX.DetailAreaHeight);

                            rect = new LayoutItem(LayoutItemType.PreviewRow, objCX, null, bounds);
                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                                rect.Borders = BorderFlags.Right;
                            if (GetDefaultOrGridEXGridLines() == GridLines.Both || GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                rect.Borders |= BorderFlags.Bottom;

                            objCX.Left += rect.GetBounds().Width;
                            // The left margin equals the akc value that was taken off the
                            // measuring width, and the other margins are 2.
                            rect.LeftMargin = this.akc;
                            rect.TopMargin = 2;
                            rect.RightMargin = 2;
                            rect.BottomMargin = 2;
                            rect.Scrollable = columnsHOffset == 0;
                            objCX.Items.Add(rect);

                            // The indent and header items are stretched by the preview height, so
                            // they cover both the cells and the preview.
                            for (int index = 0; index < layoutCount; index++)
                            {
                                ((LayoutItem)objCX.Items[index]).Bounds.Height += objCX.DetailAreaHeight;
                            }

                            foreach (LayoutItem cxRekt in objCX.Items)
                            {
                                // Cells whose bottom meets the preview top lose their bottom
                                // border in column-set mode. The bit is checked first, so the XOR
                                // only ever clears it.
                                if (cxRekt.ItemType == LayoutItemType.Cell && cxRekt.GetBounds().Bottom == objCX.Top && this.cellLayoutMode == CellLayoutMode.UseColumnSets && ((cxRekt.Borders & BorderFlags.Bottom) != 0))
                                {
                                    cxRekt.Borders = cxRekt.Borders ^ BorderFlags.Bottom;
                                }
                            }

                            // Each merged style that differs from its source is disposed, from the
                            // last merge back to the first.
                            if (rowPreviewTableStyle != rowTableDataStyle) {
                                rowPreviewTableStyle.Dispose();
                            }
                            if (rowTableDataStyle != rowTableStyle) {
                                rowTableDataStyle.Dispose();
                            }
                            if (rowTableStyle != ctDefStyle) {
                                rowTableStyle.Dispose();
                            }
                        }
                    }
                    #endregion

                    // Top plus the height of the last block, which is either the last column-set
                    // row or the preview, gives the full row height.
                    objCX.DetailAreaHeight = objCX.Top + objCX.DetailAreaHeight;
                    objCX.Height = objCX.DetailAreaHeight;
                    objCX.Left = width;
                    objCX.Top = -1;
                    objCX.Location = new Point(0, 0);

                    return objCX;
                }
            }
            #endregion
        }
	}
}
