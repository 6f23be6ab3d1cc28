/*
 * Builds the print layout of one grid row as a LayoutRowInfo holding positioned cell, empty-cell
 * and preview-row items. Both methods work in two passes. The first finds a height for each line
 * of a column set, either by measuring every cell that ends on that line or from the fixed
 * rowHeight. The second walks each level of printLayout, where a level is one column page, and
 * places items left to right and line by line, each tagged with its ColumnPage. GenerateRowLayout
 * measures text with a style built by merging row, column and cell styles, while
 * GenerateRowLayoutFromCellStyles asks GridEX.GetCellFormatStyle for each cell and only builds a
 * preview for record rows.
 */
using System;
using System.Drawing;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    #region GridEXTable Class
	/// <summary>
	/// Detailles the state of a Table element ( without its data). 
	/// </summary>
    public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		#region Internal Methods
		/// <summary>
		/// Returns a layout whose items are in row-local coordinates, with Location at (0,0) and
		/// Height equal to the bottom of the last stacked line, including any preview row. The jdrw
		/// argument is not read here; the row itself supplies the data.
		/// </summary>
		internal LayoutRowInfo GenerateRowLayout(Graphics grx, GridEXPrintDocument printDocument, GridEXRow row, 
			JanusRow jdrw, GridEXFormatStyle formatStyle)
		{
			int startX = 0;

			int colSets;

            // In UseColumns mode the row is a single line, so only one height is tracked;
            // otherwise there is one height per line of the column set.
            if (cellLayoutMode == CellLayoutMode.UseColumns)
                colSets = 1;
            else
                colSets = this.columnSetRowCount;

			Font docFont = GridEX.Font;
			// The grid image height serves three purposes: it sets the height of Image columns, it
			// is the minimum text height for ImageAndText cells, and plus 2 it is the minimum
			// height of any line.
			int PRETXTHeight = 0;
			Size sz = GridEX.ImageSize;
			PRETXTHeight = sz.Height;

			// maxHS[i] holds the final height of line i and is read by both passes, so it must be
			// complete before any item is placed.
			int[] maxHS = new int[colSets];

			LayoutItem litem;
			LayoutRowInfo layi = new LayoutRowInfo(LayoutRowType.DataRow, this);

			// Estimate max sizes.
            if (this.rowHeight == -1)
            {
                // The row font comes from the document style merged with the row style and its
                // condition style; Merge may return an existing instance, hence the identity
                // checks before disposing at the end.
                GridEXFormatStyle rs = formatStyle.Merge(row.RowStyle);
                GridEXFormatStyle rsn = rs.WithConditionStyle(row.GetJanusRow());
                Font maxHsf = rsn.GetFont(docFont);

                // Base line height is the rounded font height plus 2, e.g. a 13.6 px font gives
                // 16, and it is also the default height of each cell.
                int p = JNSCK.RoundToInt(maxHsf.GetHeight(grx)) + 2;

                for (int i = 0; i < colSets; i++)
                {
                    maxHS[i] = p;

                    for (int j = 0; j < printLayout.LevelCount; j++)
                    {
                    	ColumnPrintLayout fInf = printLayout.Levels[j];

                        for (int k = 0; k < fInf.Count; k++)
                        {
                            PrintHeaderCell info = fInf.GetColumnSetInfo(i, k);
                            // A cell is measured only on the line where it ends and only at its
                            // anchor column, so a cell spanning several lines or columns is
                            // counted once.
                            if (info == null || info.RLineIndex + info.RLineSpan - 1 != i || info.ColumnIndex != k)
                                continue;
                            GridEXColumn column = info.Column;
                            // Width available to the cell is the reference-area allocation summed
                            // across all columns it spans.
                            int w1 = fInf.GetMinReferenceAreaAllocation(info.ColumnIndex, info.ColumnIndex + info.ColumnSpan - 1);

                            int t = p;

                            // Bound image height comes from the cell's ImageSize, else the
                            // column's BoundImageSize, else the size of an Image stored as the
                            // cell value; if none applies t stays at the base height with no
                            // margins added.
                            if (column.ColumnType == ColumnType.BoundImage)
                            {
                                Size imageSize = row.Cells[column.Index].ImageSize;
                                if (imageSize.IsEmpty)
                                {
                                    if (column.BoundImageSize != Size.Empty)
                                    {
                                        imageSize = column.BoundImageSize;
                                        t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                    }
                                    else
                                    {
                                        Image inObj1 = row.Cells[column.Index].Value as Image;
                                        if (inObj1 != null)
                                        {
                                            imageSize = inObj1.Size;
                                            t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                        }
                                    }
                                }
                                else
                                {
                                    imageSize = row.Cells[column.Index].ImageSize;
                                    t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                }
                            }
                            else if (column.ColumnType == ColumnType.Link ||
                                column.ColumnType == ColumnType.Text ||
                                column.ColumnType == ColumnType.ImageAndText)
                            {
                                // Styles cascade row, then column CellStyle, then the cell's own
                                // style, then its FormatStyle; each later Merge takes precedence.
                                GridEXFormatStyle linkTwoStyles = rsn.Merge(column.CellStyle);
                                GridEXFormatStyle printStyles = linkTwoStyles.Merge(row.Cells[column.Index].GetCellStyle());
                                GridEXFormatStyle fs = printStyles.Merge(row.Cells[column.Index].FormatStyle);

                                Font f = fs.GetFont(docFont);

                                // Text is measured only when its font differs from the row font or
                                // it wraps, since otherwise the base height already fits one line.
                                // The width is reduced by the column margins and 2 more pixels.
                                if (f != maxHsf || column.WordWrap)
                                {
                                    TextFormat sbrush = column.GetStringFormat(fs, false);
                                    t = JNSCK.GetBestHeight(grx, f, row.Cells[column.Index].Text, sbrush, w1 - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                                    sbrush.Dispose();
                                }

                                if (column.ColumnType == ColumnType.ImageAndText &&
                                    t < PRETXTHeight)
                                    t = PRETXTHeight;
                                // Margins are added even when no measurement was made, so an
                                // unmeasured text cell is base height plus top and bottom margins.
                                t += column.TopMargin + column.BottomMargin;

                                // Each merged style is disposed only when Merge produced a new
                                // object, so shared styles further up the cascade survive.
                                if (fs != printStyles)
                                    fs.Dispose();
                                if (printStyles != linkTwoStyles)
                                    printStyles.Dispose();
                                if (linkTwoStyles != rsn)
                                    linkTwoStyles.Dispose();
                            }
                            else if (column.ColumnType == ColumnType.Image)
                            {
                                t = PRETXTHeight + column.TopMargin + column.BottomMargin;
                            }
                            else if (column.ColumnType == ColumnType.CheckBox)
                            {
                                // Checkbox cells use a fixed height of 14 plus the column margins.
                                t = 14 + column.TopMargin + column.BottomMargin;
                            }

                            if (column.RowSpan > 1 && colSets > 1)
                            {
                                int unw = 0;
                                for (int inx = column.RowIndex; inx < column.RowIndex + column.RowSpan - 1; inx++)
                                    unw += maxHS[inx];
                                t -= unw;
                            }

                            if (t > maxHS[i])
                                maxHS[i] = t;
                        }
                    }

                    // Every line is at least image height plus 2, then gets 2 more pixels of
                    // padding, and the running total becomes the row's provisional height.
                    if (maxHS[i] < PRETXTHeight + 2)
                        maxHS[i] = PRETXTHeight + 2;

                    maxHS[i] += 2;

                    layi.Height += maxHS[i];
                }

                // Disposes the row styles only if Merge and WithConditionStyle created new objects
                // rather than returning formatStyle.
                if (rsn != rs)
                    rsn.Dispose();
                if (rs != formatStyle)
                    rs.Dispose();
            }
            else
            {
                for (int i = 0; i < colSets; i++)
                {
                    maxHS[i] = this.rowHeight;
                }

                // A fixed rowHeight gives every line the same height, e.g. 3 lines at 20 make a 60
                // px row.
                layi.Height = colSets * this.rowHeight;
            }

            // Hierarchy indent items are added first; they always belong to the first column page.
            this.AddIndentItems(layi, row.GetJanusRow(), true, printDocument.PrintHierarchical);

            foreach (LayoutItem ll in layi.items)
                ll.ColumnPage = 0;

            // count marks how many leading items are indent items, which the preview row later
            // stretches and uses to choose its left border.
            int count = layi.items.Count;
            // Cells start where the indent items leave Left and Top; rowStartX is reset to 0 after
            // the first level, so later column pages have no indent.
            int rowStartX = layi.Left;
            int rowStartY = layi.Top;
            int previewHeight = 0;

            // Each level is laid out from the same top, so every column page repeats the full set
            // of lines at the same vertical positions.
            for (int setIndex = 0; setIndex < printLayout.LevelCount; setIndex++)
            {
                layi.Top = rowStartY;
                ColumnPrintLayout fInf = printLayout.Levels[setIndex];

                for (int i = 0; i < colSets; i++)
                {
                    // Height is set to the current line's height so empty cells and the Top
                    // advance use it.
                    layi.Height = maxHS[i];
                    layi.Left = rowStartX;

                    for (int k = 0; k < fInf.Count; k++)
                    {
                        PrintHeaderCell info = fInf.GetColumnSetInfo(i, k);
                        // Only a cell's anchor, meaning its first line and first column, creates
                        // an item; other slots it covers are skipped or only advance Left.
                        if (info != null && info.RLineIndex == i && info.ColumnIndex == k)
                        {
                            int w1 = fInf.GetMinReferenceAreaAllocation(info.ColumnIndex, info.ColumnIndex + info.ColumnSpan - 1);
                            int cellHeight = 0;
                            // A cell spanning lines gets the sum of those lines' heights, e.g.
                            // lines of 20 and 24 give 44.
                            if (info.RLineSpan > 1)
                            {
                                for (int r = info.RLineIndex; r < info.RLineIndex + info.RLineSpan; r++)
                                    cellHeight += maxHS[r];
                            }
                            else
                                cellHeight = maxHS[i];

                            Rectangle cellBounds = new Rectangle(layi.Left, layi.Top, w1, cellHeight);
                            litem = new LayoutItem(LayoutItemType.Cell, layi, info.Column, cellBounds);
                            litem.ColumnPage = setIndex;
                            litem.SetMargins(info.Column);

                            // Vertical grid lines give each cell a right border, and the cell at x
                            // 0 also gets a left border so the page edge is closed.
                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            {
                                litem.Borders = BorderFlags.Right;

                                if (layi.Left == 0)
                                    litem.Borders |= BorderFlags.Left;
                            }

                            // Horizontal grid lines give every cell a bottom border; the preview
                            // row step may clear it again.
                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                litem.Borders |= BorderFlags.Bottom;

                            layi.Left += litem.Bounds.Width;

                            layi.items.Add(litem);
                        }
                        else if (info == null)
                        {
                            // A slot with no column becomes an EmptyCell of that column's width so
                            // borders and later positions still line up.
                            int emptyWidth = fInf.GetMinReferenceAreaAllocation(k, k);
                            int emptyHeight = layi.Height;
                            Rectangle emptyBounds = new Rectangle(layi.Left, layi.Top, emptyWidth, emptyHeight);
                            litem = new LayoutItem(LayoutItemType.EmptyCell, layi, (GridEXColumn)null, emptyBounds);
                            litem.ColumnPage = setIndex;

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            {
                                litem.Borders = BorderFlags.Right;

                                if (layi.Left == 0)
                                    litem.Borders |= BorderFlags.Left;
                            }

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                litem.Borders |= BorderFlags.Bottom;

                            layi.Left += litem.Bounds.Width;

                            layi.items.Add(litem);
                        }
                        else if (info.RLineIndex != i)
                        {
                            // A slot covered by a cell from an earlier line creates no item but
                            // still advances Left by that column's width to keep later cells
                            // aligned.
                            layi.Left += fInf.GetMinReferenceAreaAllocation(k, k);
                        }
                    }

                    // After each line, Top moves down by that line's height, so after the loop it
                    // is the top of the preview row.
                    layi.Top += layi.Height;
                }

                // DetailAreaHeight temporarily holds the right edge of the last line minus 1,
                // which the preview row uses to derive its width.
                layi.DetailAreaHeight = layi.Left - 1;

			    // PreviewRow
                if (row.PreviewRowVisible)
                {
                    string previewRowText = row.PreviewRowText;
                    if (previewRowText.Length > 0)
                    {
                        // Preview style cascade: document style, row style, condition style, the
                        // grid's PreviewRowFormatStyle and finally this table's own preview style
                        // when set.
                        GridEXFormatStyle rowStyles = formatStyle.Merge(row.RowStyle);
                        GridEXFormatStyle rowSecStyle = rowStyles.WithConditionStyle(row.GetJanusRow());
                        GridEXFormatStyle printStyles = rowSecStyle.Merge(this.GridEX.PreviewRowFormatStyle);
                        if (previewRowFormatStyleValue != null)
                        {
                            GridEXFormatStyle tps = printStyles.Merge(previewRowFormatStyleValue);
                            printStyles.Dispose();
                            printStyles = tps;
                        }

                        // Measuring width excludes akc plus 2, plus 1 more with vertical lines;
                        // e.g. rowStartX 20 and Left 420 give 399, and with akc 10 and vertical
                        // lines this becomes 386.
                        int prevs = layi.DetailAreaHeight - rowStartX;

                        int previewSize = akc + 2;

                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            previewSize++;

                        prevs -= previewSize;

                        // This first item exists only to obtain a string format, which is switched
                        // to word wrap for measuring.
                        litem = new LayoutItem(LayoutItemType.PreviewRow, layi, (GridEXColumn)null);
                        litem.ColumnPage = setIndex;
                        TextFormat dummy = litem.GetStringFormat(formatStyle, false);
                        dummy.WordWrap = true;
                        SizeF pTextSize = dummy.MeasureString(grx, previewRowText, printStyles.GetFont(docFont), prevs);

                        // Adding back the reduction plus 1 restores the full line width, e.g. 386
                        // + 13 + 1 = 400 = 420 - 20, which becomes the preview item's width.
                        prevs += previewSize + 1;

                        if (setIndex == 0)
                        {
                            // The measured height of pStr, which grows once for each extra line in
                            // previewRowLines, caps the preview height, so long text cannot exceed
                            // the configured number of lines.
                            string pStr = global::a.ciu("ᓁ");
                            for (int line = 1; line < this.previewRowLines; line++)
                                pStr += global::a.ciu("ᑳᑶᓁ");

                            layi.Height = (int)pTextSize.Height;

                            int hR = (int)dummy.MeasureString(grx, pStr, printStyles.GetFont(docFont), prevs).Height;

                            if (layi.Height > hR)
                                layi.Height = hR;

                            // 6 pixels of padding are added, and the height is stored so every
                            // later column page gets the same preview height.
                            layi.Height += 6;

                            previewHeight = layi.Height;
                        }
                        else
                            layi.Height = previewHeight;

                        // The preview starts at rowStartX, which is the indent offset on the first
                        // page and 0 on later pages.
                        Rectangle pRowBounds = new Rectangle(rowStartX, layi.Top, prevs, layi.Height);

                        litem = new LayoutItem(LayoutItemType.PreviewRow, layi, (GridEXColumn)null, pRowBounds);
                        litem.ColumnPage = setIndex;
                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        {
                            litem.Borders = BorderFlags.Right;

                            // A left border is drawn when no indent items sit to the left or on
                            // later pages, where the preview begins at the page edge.
                            if (count == 0 || setIndex != 0)
                                litem.Borders |= BorderFlags.Left;
                        }

                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                            litem.Borders |= BorderFlags.Bottom;

                        layi.Left += litem.Bounds.Width;

                        // Text is inset by akc on the left and 2 pixels on the other sides.
                        litem.LeftMargin = akc;
                        litem.TopMargin = 2;
                        litem.RightMargin = 2;
                        litem.BottomMargin = 2;

                        layi.items.Add(litem);

                        if (setIndex == 0)
                        {
                            // On the first page, indent items are stretched down by the preview
                            // height so they run alongside the preview row.
                            for (int lx = 0; lx < count; lx++)
                            {
                                ((LayoutItem)layi.items[lx]).Bounds.Height += layi.Height;
                            }
                        }

                        foreach (LayoutItem v in layi.items)
                        {
                            // In UseColumns mode, cells whose bottom touches the preview's top
                            // lose their bottom border, since the preview row is drawn directly
                            // below them.
                            if (v.ItemType == LayoutItemType.Cell && v.Bounds.Bottom == layi.Top && cellLayoutMode == CellLayoutMode.UseColumns)
                                v.DrawBottomBorder = false;
                        }

                        if (printStyles != rowSecStyle)
                            printStyles.Dispose();
                        if (rowSecStyle != rowStyles)
                            rowSecStyle.Dispose();
                        if (rowStyles != formatStyle)
                            rowStyles.Dispose();

                        // Top moves past the preview, so it marks the bottom of this column page.
                        layi.Top += layi.Height;
                    }
                }

                // Only the first column page is offset by the indent items.
                rowStartX = 0;
            }

            layi.DetailAreaHeight = 0;
            layi.Left = startX;
            // Every level ends at the same Top because they share maxHS and previewHeight, so Top
            // is the total row height measured from 0.
            layi.Height = layi.Top;

			layi.Location = new Point(0, 0);

			return layi;
		}

		/// <summary>
		/// Same layout as GenerateRowLayout, but text cells are measured with the style returned by
		/// GridEX.GetCellFormatStyle and at the column's Width, and a preview row is added only for
		/// record rows.
		/// </summary>
		internal LayoutRowInfo GenerateRowLayoutFromCellStyles(Graphics grx, GridEXPrintDocument printDocument, GridEXRow row, 
			JanusRow jdrw, GridEXFormatStyle formatStyle)
		{
			int startX = 0;

			int colSets;

            if (cellLayoutMode == CellLayoutMode.UseColumns)
                colSets = 1;
            else
                colSets = this.columnSetRowCount;

			Font docFont = GridEX.Font;
			int PRETXTHeight = 0;
			Size sz = GridEX.ImageSize;
			PRETXTHeight = sz.Height;

			int[] maxHS = new int[colSets];

			LayoutItem litem;
			LayoutRowInfo layi = new LayoutRowInfo(LayoutRowType.DataRow, this);

			// Estimate max sizes.
            if (this.rowHeight == -1)
            {
                for (int i = 0; i < colSets; i++)
                {
                    // Lines start at -1 instead of a font height, so a line with no measured cell
                    // ends up with the image-height minimum plus 2 padding.
                    maxHS[i] = -1;

                    for (int j = 0; j < printLayout.LevelCount; j++)
                    {
                    	ColumnPrintLayout fInf = printLayout.Levels[j];

                        for (int k = 0; k < fInf.Count; k++)
                        {
                            PrintHeaderCell info = fInf.GetColumnSetInfo(i, k);
                            if (info == null || info.RLineIndex + info.RLineSpan - 1 != i || info.ColumnIndex != k)
                                continue;
                            GridEXColumn column = info.Column;

                            // Cell types not matched below keep -1 and never raise the line
                            // height.
                            int t = -1;

                            if (column.ColumnType == ColumnType.BoundImage)
                            {
                                Size imageSize = row.Cells[column.Index].ImageSize;
                                if (imageSize.IsEmpty)
                                {
                                    if (column.BoundImageSize != Size.Empty)
                                    {
                                        imageSize = column.BoundImageSize;
                                        t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                    }
                                    else
                                    {
                                        Image inObj1 = row.Cells[column.Index].Value as Image;
                                        if (inObj1 != null)
                                        {
                                            imageSize = inObj1.Size;
                                            t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                        }
                                    }
                                }
                                else
                                {
                                    imageSize = row.Cells[column.Index].ImageSize;
                                    t = imageSize.Height + column.TopMargin + column.BottomMargin;
                                }
                            }
                            else if (column.ColumnType == ColumnType.Link ||
                                column.ColumnType == ColumnType.Text ||
                                column.ColumnType == ColumnType.ImageAndText)
                            {
                                // The cell's effective style comes from the grid in one call
                                // instead of a local merge cascade.
                                GridEXFormatStyle fs = this.GridEX.GetCellFormatStyle(row.Cells[info.Column]);
                                Font f = fs.GetFont(docFont);

                                TextFormat sbrush = column.GetStringFormat(fs, false);
                                // Text is always measured, using column.Width rather than the
                                // spanned reference-area width, less the margins and 2 pixels,
                                // within MinLines and MaxLines.
                                t = JNSCK.GetBestHeight(grx, f, row.Cells[column.Index].Text, sbrush, column.Width - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                                sbrush.Dispose();

                                if (column.ColumnType == ColumnType.ImageAndText &&
                                    t < PRETXTHeight)
                                    t = PRETXTHeight;
                                t += column.TopMargin + column.BottomMargin;
                            }
                            else if (column.ColumnType == ColumnType.Image)
                            {
                                t = PRETXTHeight + column.TopMargin + column.BottomMargin;
                            }
                            else if (column.ColumnType == ColumnType.CheckBox)
                            {
                                t = 14 + column.TopMargin + column.BottomMargin;
                            }

                            // As in the first method, a line-spanning cell only adds its excess
                            // over the earlier lines' heights.
                            if (column.RowSpan > 1 && colSets > 1)
                            {
                                int unw = 0;
                                for (int inx = column.RowIndex; inx < column.RowIndex + column.RowSpan - 1; inx++)
                                    unw += maxHS[inx];
                                t -= unw;
                            }

                            if (t > maxHS[i])
                                maxHS[i] = t;
                        }
                    }

                    // Gives each line its minimum of image height plus 2, then adds 2 padding
                    // pixels and accumulates the provisional row height.
                    if (maxHS[i] < PRETXTHeight + 2)
                        maxHS[i] = PRETXTHeight + 2;

                    maxHS[i] += 2;

                    layi.Height += maxHS[i];
                }
            }
            else
            {
                for (int i = 0; i < colSets; i++)
                {
                    maxHS[i] = this.rowHeight;
                }

                // Fixed rowHeight: every line has the same height and the row total is that height
                // times the line count.
                layi.Height = colSets * this.rowHeight;
            }

            this.AddIndentItems(layi, row.GetJanusRow(), true, printDocument.PrintHierarchical);

            foreach (LayoutItem ll in layi.items)
                ll.ColumnPage = 0;

            // count marks the indent items added above; rowStartX and rowStartY are where cell
            // placement begins.
            int count = layi.items.Count;
            int rowStartX = layi.Left;
            int rowStartY = layi.Top;
            int previewHeight = 0;

            for (int setIndex = 0; setIndex < printLayout.LevelCount; setIndex++)
            {
                layi.Top = rowStartY;
                ColumnPrintLayout fInf = printLayout.Levels[setIndex];

                for (int i = 0; i < colSets; i++)
                {
                    layi.Height = maxHS[i];
                    layi.Left = rowStartX;

                    for (int k = 0; k < fInf.Count; k++)
                    {
                        PrintHeaderCell info = fInf.GetColumnSetInfo(i, k);
                        // Places anchor cells with summed spanned heights, fills column-less slots
                        // with empty cells, and skips past cells coming down from earlier lines.
                        if (info != null && info.RLineIndex == i && info.ColumnIndex == k)
                        {
                            int w1 = fInf.GetMinReferenceAreaAllocation(info.ColumnIndex, info.ColumnIndex + info.ColumnSpan - 1);
                            int cellHeight = 0;
                            if (info.RLineSpan > 1)
                            {
                                for (int r = info.RLineIndex; r < info.RLineIndex + info.RLineSpan; r++)
                                    cellHeight += maxHS[r];
                            }
                            else
                                cellHeight = maxHS[i];

                            Rectangle cellBounds = new Rectangle(layi.Left, layi.Top, w1, cellHeight);
                            litem = new LayoutItem(LayoutItemType.Cell, layi, info.Column, cellBounds);
                            litem.ColumnPage = setIndex;
                            litem.SetMargins(info.Column);

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            {
                                litem.Borders = BorderFlags.Right;

                                if (layi.Left == 0)
                                    litem.Borders |= BorderFlags.Left;
                            }

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                litem.Borders |= BorderFlags.Bottom;

                            layi.Left += litem.Bounds.Width;

                            layi.items.Add(litem);
                        }
                        else if (info == null)
                        {
                            int emptyWidth = fInf.GetMinReferenceAreaAllocation(k, k);
                            int emptyHeight = layi.Height;
                            Rectangle emptyBounds = new Rectangle(layi.Left, layi.Top, emptyWidth, emptyHeight);
                            litem = new LayoutItem(LayoutItemType.EmptyCell, layi, (GridEXColumn)null, emptyBounds);
                            litem.ColumnPage = setIndex;

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            {
                                litem.Borders = BorderFlags.Right;

                                if (layi.Left == 0)
                                    litem.Borders |= BorderFlags.Left;
                            }

                            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                                litem.Borders |= BorderFlags.Bottom;

                            layi.Left += litem.Bounds.Width;

                            layi.items.Add(litem);
                        }
                        else if (info.RLineIndex != i)
                        {
                            layi.Left += fInf.GetMinReferenceAreaAllocation(k, k);
                        }
                    }

                    layi.Top += layi.Height;
                }

                // Right edge of the last line minus 1, used for the preview width below.
                layi.DetailAreaHeight = layi.Left - 1;

			    // PreviewRow
                if (row.RowType == RowType.Record && row.PreviewRowVisible)
                {
                    // Reached only for rows of type Record whose preview is visible, and only when
                    // the preview text is non-empty.
                    string previewRowText = row.PreviewRowText;
                    if (previewRowText.Length > 0)
                    {
                        GridEXFormatStyle rowStyles = formatStyle.Merge(row.RowStyle);
                        GridEXFormatStyle rowSecStyle = rowStyles.WithConditionStyle(row.GetJanusRow());
                        GridEXFormatStyle printStyles = rowSecStyle.Merge(this.GridEX.PreviewRowFormatStyle);
                        if (previewRowFormatStyleValue != null)
                        {
                            GridEXFormatStyle tps = printStyles.Merge(previewRowFormatStyleValue);
                            printStyles.Dispose();
                            printStyles = tps;
                        }

                        // Same width derivation as in GenerateRowLayout: measure at the line width
                        // less akc plus 2 (and 1 more with vertical lines), then add that back
                        // plus 1.
                        int prevs = layi.DetailAreaHeight - rowStartX;

                        int previewSize = akc + 2;

                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                            previewSize++;

                        prevs -= previewSize;

                        litem = new LayoutItem(LayoutItemType.PreviewRow, layi, (GridEXColumn)null);
                        litem.ColumnPage = setIndex;
                        TextFormat dummy = litem.GetStringFormat(formatStyle, false);
                        dummy.WordWrap = true;
                        SizeF pTextSize = dummy.MeasureString(grx, previewRowText, printStyles.GetFont(docFont), prevs);

                        prevs += previewSize + 1;

                        if (setIndex == 0)
                        {
                            // On the first page the preview height is the measured text height
                            // capped by the height of the sample string for previewRowLines lines,
                            // plus 6; later pages reuse it.
                            string pStr = global::a.ciu("ᓁ");
                            for (int line = 1; line < this.previewRowLines; line++)
                                pStr += global::a.ciu("ᑳᑶᓁ");

                            layi.Height = (int)pTextSize.Height;

                            int hR = (int)dummy.MeasureString(grx, pStr, printStyles.GetFont(docFont), prevs).Height;

                            if (layi.Height > hR)
                                layi.Height = hR;

                            layi.Height += 6;

                            previewHeight = layi.Height;
                        }
                        else
                            layi.Height = previewHeight;

                        Rectangle pRowBounds = new Rectangle(rowStartX, layi.Top, prevs, layi.Height);

                        litem = new LayoutItem(LayoutItemType.PreviewRow, layi, (GridEXColumn)null, pRowBounds);
                        litem.ColumnPage = setIndex;
                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        {
                            litem.Borders = BorderFlags.Right;

                            // Left border only when no indent items precede the preview or on
                            // later pages starting at x 0.
                            if (count == 0 || setIndex != 0)
                                litem.Borders |= BorderFlags.Left;
                        }

                        if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
                            litem.Borders |= BorderFlags.Bottom;

                        layi.Left += litem.Bounds.Width;

                        litem.LeftMargin = akc;
                        litem.TopMargin = 2;
                        litem.RightMargin = 2;
                        litem.BottomMargin = 2;

                        layi.items.Add(litem);

                        // Indent items on the first page are lengthened to also cover the preview
                        // row.
                        if (setIndex == 0)
                        {
                            for (int lx = 0; lx < count; lx++)
                            {
                                ((LayoutItem)layi.items[lx]).Bounds.Height += layi.Height;
                            }
                        }

                        foreach (LayoutItem v in layi.items)
                        {
                            // Bottom borders of cells directly above the preview are cleared in
                            // UseColumns mode.
                            if (v.ItemType == LayoutItemType.Cell && v.Bounds.Bottom == layi.Top && cellLayoutMode == CellLayoutMode.UseColumns)
                                v.DrawBottomBorder = false;
                        }

                        if (printStyles != rowSecStyle)
                            printStyles.Dispose();
                        if (rowSecStyle != rowStyles)
                            rowSecStyle.Dispose();
                        if (rowStyles != formatStyle)
                            rowStyles.Dispose();

                        layi.Top += layi.Height;
                    }
                }

                // Later column pages start at x 0 without indent.
                rowStartX = 0;
            }

            layi.DetailAreaHeight = 0;
            layi.Left = startX;
            // Total height is the bottom of the last level, with the position and temporary width
            // fields reset before returning.
            layi.Height = layi.Top;

			layi.Location = new Point(0, 0);

			return layi;
		}
		#endregion
	}
    #endregion
}
