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
        internal Internal.JNSCX d(Graphics graphics, GridEXRow row, JanusRow parent,
               GridEXFormatStyle formatStyle, int leftCellIndex)
        {
            if (ajz == CellLayoutMode.UseColumnSets)
            {
                return c(graphics, row, parent, formatStyle, leftCellIndex);
            }
            Font font = GridEX.Font;
            int dataRowMinHeight = 0;
            dataRowMinHeight = GridEX.aj().Height;
            dataRowMinHeight += 2;
            int rowHeaderWidth = 0;
            int left = 0;
            JNSCY cItem;
            JNSCX rItem = new JNSCX(LayoutRowType.TotalRow, this);
            int totalRowHeight;
            if (this.aku == -1)
            {
                GridEXFormatStyle headerRowStyle = formatStyle.a(row.RowStyle);
                Font headerRowFont = headerRowStyle.cjo(font);
                int headerRowHeight = JNSCK.a(headerRowFont.GetHeight(graphics)) + 2;
                rItem.azz = dataRowMinHeight;
                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        totalRowHeight = headerRowHeight;
                        GridEXFormatStyle cellFormatStyle = headerRowStyle.a(row.Cells[column.Index].FormatStyle);
                        Font cellFont = cellFormatStyle.cjo(font);
                        if (cellFont != headerRowFont)
                        {
                            JNSBO stringAlignment = column.a(cellFormatStyle, !GridEX.UseCompatibleTextRendering);
                            totalRowHeight = JNSCK.a(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment, column.bds - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                            stringAlignment.clb();
                        }
                        if (row.Cells[column.Index].cox() && totalRowHeight < dataRowMinHeight)
                            totalRowHeight = dataRowMinHeight;
                        totalRowHeight += column.TopMargin + column.BottomMargin;
                        if (cellFormatStyle != headerRowStyle)
                            cellFormatStyle.cjq();
                        if (rItem.azz < totalRowHeight)
                            rItem.azz = totalRowHeight;
                    }
                }
                if (rItem.azz < dataRowMinHeight + 2)
                    rItem.azz = dataRowMinHeight + 2;
                rItem.azz += 2;
                if (headerRowStyle != formatStyle)
                    headerRowStyle.cjq();
            }
            else
                rItem.azz = this.aku;
            rItem.azz += 4;
            rowHeaderWidth = this.a(rItem, row.a(), false, true);
            if (leftCellIndex != 0)
                foreach (JNSCY cellLayout in rItem.azw)
                    cellLayout.baq = false;

            left = rItem.baa;
            rItem.azz -= 4;
            rItem.c += 4;

            if (e())
            {
                rowHeaderWidth += RowHeaderWidth;
                cItem = new JNSCY(LayoutItemType.RowHeader, rItem, null, new Rectangle(rItem.baa, rItem.c, rowHeaderWidth, rItem.azz));
                cItem.bas |= BorderFlags.ConnectorTop;
                cItem.baq = leftCellIndex == 0;
                rItem.azw.Add(cItem);
                rItem.baa += rowHeaderWidth;
                rowHeaderWidth = 0;
            }

            JNSCY[] cellarr = new JNSCY[Columns.Count];
            for (int t = 0; t < Columns.Count; t++)
            {
                GridEXColumn col = Columns[t];
                int index = col.bcs;
                cellarr[index] = new JNSCY(LayoutItemType.TotalRowCell, rItem, col);
            }

            for (int c = 0; c < cellarr.Length; c++)
            {
                if (cellarr[c].bau.Visible)
                {
                    int width = cellarr[c].bau.Width + rowHeaderWidth;
                    Rectangle rect = new Rectangle(rItem.baa, rItem.c, width, rItem.azz);
                    cItem = new JNSCY(LayoutItemType.TotalRowCell, rItem, cellarr[c].bau, rect);

                    if (a() == GridLines.Both ||
                       a() == GridLines.Vertical)
                        cItem.bar = BorderFlags.Right;

                    if (a() == GridLines.Both ||
                        a() == GridLines.Horizontal)
                        cItem.bar = cItem.bar | BorderFlags.Bottom;

                    if (cItem.bau.bcs < leftCellIndex)
                        cItem.baq = false;

                    cItem.a(cellarr[c].bau);

                    rItem.baa += cItem.bav.Width;

                    if (rowHeaderWidth != 0)
                    {
                        cItem.baw += rowHeaderWidth;
                        rowHeaderWidth = 0;
                    }
                    rItem.azw.Add(cItem);
                }
            }

            rItem.c += rItem.azz;

            int contentWidth = rItem.baa - left;
            rItem.c -= rItem.azz + 4;
            rItem.baa = left;

            Rectangle separatorRect = new Rectangle(rItem.baa, rItem.c, contentWidth, 4);
            cItem = new JNSCY(LayoutItemType.TotalRowSeparator, rItem, null, separatorRect);
            rItem.baa += cItem.bav.Width;
            rItem.azw.Add(cItem);
            rItem.azz += 4;

            rItem.a(new Point(0, 0));

            return rItem;
        }

        internal Internal.JNSCX a(Graphics graphics, GridEXRow row, JanusRow parent, GridEXFormatStyle formatStyle,
                                  int specifiedWidth, int leftCellIndex)
        {
            if (ajz == CellLayoutMode.UseColumnSets)
            {
                return b(graphics, row, parent, formatStyle, specifiedWidth, leftCellIndex);
            }
            Size headerRowMinSize = GridEX.aj();
            Font font = GridEX.Font;
            int dataRowMinHeight = headerRowMinSize.Height;
            int left = 0, columnCount = 0;
            LayoutItemType type = LayoutItemType.Cell;
            JNSCX rItem = new JNSCX(LayoutRowType.DataRow, this);

            if (row.a() != null && row.a() is JNSO)
                rItem.bab = LayoutRowType.EmptyRow;

            if (this.aku == -1)
            {
                GridEXFormatStyle rowStlye = formatStyle.a(row.RowStyle);
                GridEXFormatStyle groupStyle = rowStlye.a(row.a());

                Font groupFont = groupStyle.cjo(font);
                int groupRowHeight = JNSCK.a(groupFont.GetHeight(graphics)) + 3;

                rItem.azz = 0;
                foreach (GridEXColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        int cellHeight = groupRowHeight;

                        switch (column.ColumnType)
                        {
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
                                GridEXFormatStyle colGroupstyle = groupStyle.a(column.CellStyle);

                                GridEXFormatStyle cellStyle = colGroupstyle.a(row.Cells[column.Index].a());
                                GridEXFormatStyle cellFormatStyle = cellStyle.a(row.Cells[column.Index].FormatStyle);

                                Font cellFont = cellFormatStyle.cjo(font);
                                if (cellFont != groupFont || column.WordWrap)
                                {
                                    JNSBO stringAlignment = column.a(cellFormatStyle, !GridEX.UseCompatibleTextRendering);
                                    cellHeight = JNSCK.a(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment, column.bds - column.LeftMargin - column.RightMargin - 2, column.MinLines, column.MaxLines);
                                    if (column.WordWrap && column.MaxLines > 1)
                                    {
                                        cellHeight = JNSCK.a(graphics, cellFont, row.Cells[column.Index].Text, stringAlignment,
                                            column.bds - column.LeftMargin - column.RightMargin - 2,
                                            column.MinLines, column.MaxLines) - 2;
                                        if (cellHeight != groupRowHeight)
                                            cellHeight += 2;
                                        stringAlignment.b(false);
                                    }
                                    else if (cellFont == groupFont && column.WordWrap && column.MaxLines == 1)
                                    {
                                        cellHeight = groupRowHeight;
                                    }
                                    stringAlignment.clb();
                                }

                                if (column.ColumnType == ColumnType.ImageAndText
                                 && cellHeight < dataRowMinHeight)
                                    cellHeight = dataRowMinHeight;

                                Image image = row.Cells[column.Index].Image;
                                if (image != null && cellHeight < image.Height)
                                    cellHeight = image.Height;

                                cellHeight += column.TopMargin + column.BottomMargin;
                                if (cellFormatStyle.ImageVerticalAlignment == ImageVerticalAlignment.TopOfText ||
                                    cellFormatStyle.ImageVerticalAlignment == ImageVerticalAlignment.BottomOfText)
                                {
                                    Image groupExpandIcon = row.Cells[column.Index].a(GridEX.ai());
                                    if (groupExpandIcon != null)
                                    {
                                        cellHeight += groupExpandIcon.Height + 4;
                                    }
                                }

                                if (cellFormatStyle != cellStyle)
                                    cellFormatStyle.cjq();

                                if (cellStyle != colGroupstyle)
                                    cellStyle.cjq();

                                if (colGroupstyle != groupStyle)
                                    colGroupstyle.cjq();
                                break;

                            case ColumnType.Image:
                                if (dataRowMinHeight + column.TopMargin + column.BottomMargin > groupRowHeight)
                                    cellHeight = dataRowMinHeight + column.TopMargin + column.BottomMargin;
                                else
                                    cellHeight = groupRowHeight;
                                break;

                            case ColumnType.CheckBox:
                                cellHeight = 14 + column.TopMargin + column.BottomMargin;
                                break;

                        }// end switch

                        if (rItem.azz < cellHeight)
                            rItem.azz = cellHeight;
                    }// end if column.visible
                }

                if (rItem.azz < dataRowMinHeight + 3)
                    rItem.azz = dataRowMinHeight + 3;

                if (groupStyle != rowStlye)
                    groupStyle.cjq();
                if (rowStlye != formatStyle)
                    rowStlye.cjq();
            }
            else
            {
                rItem.azz = this.aku;
            }
            int specialWidth = 0;            

            if (rItem.bab == LayoutRowType.EmptyRow)
            {
                specialWidth = b(true);
                if (e())
                {
                    specialWidth += RowHeaderWidth;
                    JNSCY cItem = new JNSCY(LayoutItemType.RowHeader, rItem, null, new Rectangle(rItem.baa, rItem.c, specialWidth, rItem.azz));
                    cItem.bas = BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
                    cItem.baq = leftCellIndex == 0;
                    rItem.azw.Add(cItem);
                    rItem.baa += specialWidth;
                    specialWidth = 0;
                }
            }
            else
            {
                this.a(rItem, row.a());
            }

            if (leftCellIndex != 0)
                foreach (JNSCY cellLayout in rItem.azw)
                    cellLayout.baq = false;

            columnCount = rItem.azw.Count;
            left = rItem.baa;

            JNSCY[] cellarr = new JNSCY[Columns.Count];
            for (int t = 0; t < Columns.Count; t++)
            {
                GridEXColumn col = Columns[t];
                int index = col.bcs;
                cellarr[index] = new JNSCY(LayoutItemType.ColumnHeader, rItem, col);
            }

            for (int c = 0; c < cellarr.Length; c++)
            {
                if (cellarr[c].bau.Visible)
                {
                    int width = cellarr[c].bau.Width + specialWidth;
                    specialWidth = 0;
                    Rectangle rect = new Rectangle(rItem.baa, rItem.c, width, rItem.azz);
                    JNSCY cItem = new JNSCY(type, rItem, cellarr[c].bau, rect);

                    if (a() == GridLines.Both ||
                       a() == GridLines.Vertical)
                        cItem.bar = BorderFlags.Right;

                    if (a() == GridLines.Both ||
                        a() == GridLines.Horizontal)
                        cItem.bar = cItem.bar | BorderFlags.Bottom;

                    if (cItem.bau.bcs < leftCellIndex)
                        cItem.baq = false;

                    cItem.a(cellarr[c].bau);

                    rItem.baa += cItem.bav.Width;

                    rItem.azw.Add(cItem);
                }
            }

            rItem.d = rItem.baa - 1;

            if (row.PreviewRowVisible)
            {
                string text = row.PreviewRowText;
                if (!JNSCK.b(text))
                    text = JNSCK.cmd(text);
                if (text.Length > 0)
                {
                    GridEXFormatStyle emptyStyle, groupStyle, cellFormatStyle;

                    emptyStyle = formatStyle.a(row.RowStyle);

                    groupStyle = emptyStyle.a(row.a());
                    cellFormatStyle = groupStyle.a(GridEX.PreviewRowFormatStyle);
                    if (aly != null)
                    {
                        GridEXFormatStyle tmpCFS = cellFormatStyle.a(aly);
                        cellFormatStyle.cjq();
                        cellFormatStyle = tmpCFS;
                    }

                    rItem.c += rItem.azz;
                    int wdt = cjv();
                    if (wdt > specifiedWidth)
                        wdt = specifiedWidth;

                    int indent = akc + 2;
                    if (this.a() == GridLines.Both ||
                        this.a() == GridLines.Vertical)
                        indent++;
                    wdt -= indent;
                    SizeF minSize = new SizeF(0,0);
                    JNSCY cItem = new JNSCY(LayoutItemType.PreviewRow, rItem, null);
                    JNSBO strAl = cItem.a(formatStyle, !GridEX.UseCompatibleTextRendering);
                    strAl.b(true);
                    minSize = strAl.a(graphics, text, cellFormatStyle.cjo(font), wdt);

                    wdt += indent;
                    String testString = "L";
                    for (int i = 1; i < akg; i++)
                        testString += "\r\nL"; //test string to measure akg lines of text.
                    rItem.azz = (int)minSize.Height;
                    int testHeight = (int)strAl.a(graphics, testString, cellFormatStyle.cjo(font), wdt).Height;
                    if (rItem.azz > testHeight)
                        rItem.azz = testHeight;
                    rItem.azz += 6;

                    Rectangle rect = new Rectangle(left, rItem.c, wdt, rItem.azz);
                    if (this.a() == GridLines.Horizontal)
                    {
                        foreach (JNSCY ci in rItem.azw)
                        {
                            if (ci.bbe == LayoutItemType.Cell)
                                ci.k = false;
                        }
                    }
                    cItem = new JNSCY(LayoutItemType.PreviewRow, rItem, null, rect);
                    if (this.a() == GridLines.Both ||
                        this.a() == GridLines.Vertical)
                        cItem.bar = BorderFlags.Right;

                    if (this.a() == GridLines.Both ||
                        this.a() == GridLines.Horizontal)
                        cItem.bar = cItem.bar | BorderFlags.Bottom;
                    
                    cItem.baq = leftCellIndex == 0;

                    rItem.baa += cItem.bav.Width;

                    cItem.baw = akc;
                    cItem.bax = 2;
                    cItem.bay = 2;
                    cItem.baz = 2;
                    rItem.azw.Add(cItem);
                    for (int collsTableIndex = 0; collsTableIndex < columnCount; collsTableIndex++)
                        ((JNSCY)rItem.azw[collsTableIndex]).bav.Height += rItem.azz;

                    foreach (JNSCY cellLayout in rItem.azw)
                    {
                        if (cellLayout.bbe == LayoutItemType.Cell && cellLayout.bav.Bottom == rItem.c && 
                            ajz == CellLayoutMode.UseColumnWidths &&
                            (cellLayout.bar & BorderFlags.Bottom) == BorderFlags.Bottom)
                                cellLayout.bar = cellLayout.bar ^ BorderFlags.Bottom;
                    }

                    if (cellFormatStyle != groupStyle)
                        cellFormatStyle.cjq();

                    if (groupStyle != emptyStyle)
                        groupStyle.cjq();

                    if (emptyStyle != formatStyle)
                        emptyStyle.cjq();
                }
            }

            rItem.azz = rItem.c + rItem.azz;
            rItem.baa = left - 1;
            rItem.c = -1;

            rItem.a(new Point(0, 0));

            return rItem;
        }

        internal JNSCX a(Graphics graphics, JanusRow row1, JanusRow row2, int height, bool filterResult)
        {
            JNSCX separator = new JNSCX(LayoutRowType.Space, this);
            separator.azx = this;
            separator.azz = height;

            JNSCY item;
            Rectangle rect;
            ArrayList parents;

            if (((GridEXTable)row1.Table).HierarchyLevel > ((GridEXTable)row2.Table).HierarchyLevel)
            {
                parents = JNSDN.cnz(row1);
                for (int p = 0; p < parents.Count; p++)
                {
                    JanusRow r = (JanusRow)parents[p];
                    GridEXTable t = (GridEXTable)r.Table;
                    if (r is JanusGroupRow)
                    {
                        if (r.Group.Index == 0 && t.a() == false)
                        {
                            rect = new Rectangle(separator.baa, separator.c, ckc(), separator.azz);
                            item = new JNSCY(LayoutItemType.Connector, separator, null, rect);
                            if (t.a() == GridLines.Both || t.a() == GridLines.Vertical)
                                if (r.Table != row1.Table)
                                    item.bar = BorderFlags.Right;
                            if (JNSDN.d(r) == false || r == row1 || JNSDN.cof(r) != null)
                                item.bar |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.baa += rect.Width;
                            separator.azw.Add(item);
                        }
                        if (r.Table != row1.Table)
                        {
                            rect = new Rectangle(separator.baa, separator.c, cke(), separator.azz);
                            if (a((GridEXGroup)r.Group))
                            {
                                item = new JNSCY(LayoutItemType.GroupIndent, separator, null, rect);
                                item.bap = (GridEXGroup)r.Group;
                                item.a(r);
                                item.bar = BorderFlags.Right;

                                if (r.Expanded == false && filterResult == false)
                                    item.bar |= BorderFlags.Bottom;

                                separator.baa += rect.Width;
                                separator.azw.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (t.g() || t.ParentTable != null)
                        {
                            rect = new Rectangle(separator.baa, separator.c, ckc(), separator.azz);
                            item = new JNSCY(LayoutItemType.Connector, separator, null, rect);
                            if (JNSDN.d(r) == false || r == row1 || JNSDN.cof(r) != null)
                                item.bar = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.baa += rect.Width;
                            separator.azw.Add(item);
                        }
                    }
                }
            }
            else
            {
                parents = JNSDN.cnz(row2);
                for (int p = 0; p < parents.Count; p++)
                {
                    JanusRow r = (JanusRow)parents[p];
                    GridEXTable t = (GridEXTable)r.Table;
                    if (r is JanusGroupRow)
                    {
                        if (r.Group.Index == 0 && t.a() == false)
                        {
                            rect = new Rectangle(separator.baa, separator.c, ckc(), separator.azz);
                            item = new JNSCY(LayoutItemType.Connector, separator, null, rect);
                            if (t.HierarchyLevel <= ((GridEXTable)row1.Table).HierarchyLevel)
                                item.bar = BorderFlags.Right;
                            if (JNSDN.d(r) == false || r == row1 || JNSDN.cof(r) != null)
                                item.bar |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.baa += rect.Width;
                            separator.azw.Add(item);
                        }
                        if (t.HierarchyLevel <= ((GridEXTable)row1.Table).HierarchyLevel)
                        {
                            rect = new Rectangle(separator.baa, separator.c, cke(), separator.azz);
                            if (a((GridEXGroup)r.Group))
                            {
                                item = new JNSCY(LayoutItemType.GroupIndent, separator, null, rect);
                                item.bap = (GridEXGroup)r.Group;
                                item.a(r);
                                item.bar = BorderFlags.Right;
                                if (r.Expanded == false && filterResult == false)
                                    item.bar |= BorderFlags.Bottom;
                                separator.baa += rect.Width;
                                separator.azw.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (t.g() || t.ParentTable != null)
                        {
                            rect = new Rectangle(separator.baa, separator.c, ckc(), separator.azz);
                            item = new JNSCY(LayoutItemType.Connector, separator, null, rect);
                            if (JNSDN.d(r) == false || r == row1 || JNSDN.cof(r) != null)
                                item.bar = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                            separator.baa += rect.Width;
                            separator.azw.Add(item);
                        }
                    }
                }
            }
            return separator;
        }
        #endregion
    }
}
