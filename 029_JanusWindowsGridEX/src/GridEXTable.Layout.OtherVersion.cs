using System.Drawing;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX {
  /// <summary>
  /// Represents a table in a GridEX control.
  /// </summary>
  public partial class GridEXTable {

    internal LayoutRowInfo CreateGridEXTotalLayoutRow(Graphics g, GridEXRow tr, JanusRow r, GridEXFormatStyle defaultFormatStyle, int frozenColumnPos) {

      int save = 0;
      int[] rowHeights = new int[akb];
      Font defaultFont = GridEX.Font;
      int imageHeight = 0;
      imageHeight = GridEX.ImageSize.Height;
      int width = 0;
      LayoutItem c;

      LayoutItemType t = LayoutItemType.TotalRowCell;

      LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.TotalRow, this);

      if (aku == -1) {
        GridEXFormatStyle fs = defaultFormatStyle.Merge(tr.RowStyle);
        Font f = fs.GetFont(defaultFont);
        int rh = JNSCK.Ceiling(f.GetHeight(g)) + 2;

        row.DetailAreaHeight = 0;
        for (int i = 0; i < akb; i++) {
          rowHeights[i] = rh;
          foreach (GridEXColumnSet columnSet in columnSetsValue) {
            if (columnSet.Visible) {
              for (int cc = 0; cc < columnSet.ColumnCount; cc++) {
                GridEXColumn col = columnSet[i, cc];
                if (col != null && col.Visible && col.RowIndex == i && col.ColumnIndex == cc) {
                  int nrh = rh;
                  GridEXFormatStyle cs = fs.Merge(tr.Cells[((JanusCollectionElement) col).Index].FormatStyle);
                  Font cf = cs.GetFont(defaultFont);
                  if (cf != f || col.WordWrap) {
                    TextFormat sf = col.GetStringFormat(cs, !GridEX.UseCompatibleTextRendering);
                    nrh = JNSCK.GetBestHeight(g, cf, tr.Cells[((JanusCollectionElement) col).Index].Text, sf, col.ActualWidth - col.LeftMargin - col.RightMargin - 2, col.MinLines, col.MaxLines);
                    sf.Dispose();
                  }

                  if (tr.Cells[((JanusCollectionElement) col).Index].IsInEditMode() && (nrh < imageHeight)) {
                    nrh = imageHeight;
                  }
                  nrh += col.TopMargin + col.BottomMargin;

                  if (cs != fs) {
                    cs.ClearCache();
                  }
                  if (col.RowSpan > 1) {
                    int bh = 0;
                    for (int ic = col.RowIndex; ic < (col.RowIndex + col.RowSpan - 1); ic++) {
                      bh += rowHeights[ic];
                    }
                    nrh -= bh;
                  }
                  if (nrh > rowHeights[i]) {
                    rowHeights[i] = nrh;
                  }
                }
              }
            }
          }
          row.DetailAreaHeight += rowHeights[i];
          if (fs != defaultFormatStyle) {
            fs.ClearCache();
          }
        }
      }
      else {
        for (int i = 0; i < akb; i++) {
          rowHeights[i] = aku;
        }
        row.DetailAreaHeight = akb * aku;
      }

      row.DetailAreaHeight += 4;
      width = AddIndentItems(row, tr.GetJanusRow(), false, true);

      save = row.Left;
      row.DetailAreaHeight -= 4;
      row.Top += 4;

      if (ShouldDisplayRowHeaders) {
        width += RowHeaderWidth;
        c = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, width, row.DetailAreaHeight));
        c.HeaderBorders |= BorderFlags.ConnectorTop;
        row.items.Add(c);
        row.Left += width;
        width = 0;
      }

      if (frozenColumnPos != 0) {
        foreach (LayoutItem cell in row.items) {
          cell.Scrollable = false;
        }
      }

      int offsetWidth = 0;
      int save2 = row.Left;
      GridEXColumnSet[] orderedColumnSets = new GridEXColumnSet[columnSetsValue.Count];

      // order the column sets layout based on their arrangement in table
      for (int i = 0; i < columnSetsValue.Count; i++) {
        GridEXColumnSet columnSet = columnSetsValue[i];
        orderedColumnSets[columnSet.Position] = columnSet;
      }
      for (int i = 0; i < akb; i++) {
        offsetWidth = width;
        row.DetailAreaHeight = rowHeights[i];
        row.Left = save2;
        for (int s = 0; s < columnSetsValue.Count; s++) {
          GridEXColumnSet columnSet = orderedColumnSets[s];
          if (columnSet.Visible) {
            for (int j = 0; j < columnSet.ColumnCount; j++) {
              GridEXColumn col = columnSet[i, j];
              if (col != null && col.Visible && col.RowIndex == i && col.ColumnIndex == j) {
                int columnWidth = col.Width + offsetWidth;

                int rowHeight = 0;
                if (col.RowSpan > 1) {
                  for (int k = col.RowIndex; k < (col.RowIndex + col.RowSpan); k++) {
                    rowHeight += rowHeights[k];
                  }
                }
                else {
                  rowHeight = rowHeights[i];
                }
                Rectangle bounds = new Rectangle(row.Left, row.Top, columnWidth, rowHeight);
                c = new LayoutItem(t, row, col, bounds);
                c.SetMargins(col);
                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Vertical))
                  c.Borders = BorderFlags.Right;
                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Horizontal))
                  c.Borders |= BorderFlags.Bottom;
                row.Left += c.Bounds.Width;

                if (offsetWidth != 0) {
                  c.LeftMargin += offsetWidth;
                  offsetWidth = 0;
                }
                c.Scrollable = columnSet.Position >= frozenColumnPos;
                row.items.Add(c);
              }
              else if (col == null || !col.Visible) {
                int columnWidth = columnSet.GetColumnWidth(j) + offsetWidth;
                int rowHeight = row.DetailAreaHeight;
                Rectangle bounds = new Rectangle(row.Left, row.Top, columnWidth, rowHeight);
                c = new LayoutItem(LayoutItemType.EmptyCell, row, col, bounds);

                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Vertical))
                  c.Borders = BorderFlags.Right;
                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Horizontal))
                  c.Borders |= BorderFlags.Bottom;

                row.Left += c.Bounds.Width;
                if (offsetWidth != 0) {
                  c.LeftMargin += offsetWidth;
                  offsetWidth = 0;
                }
                c.Scrollable = columnSet.Position >= frozenColumnPos;
                row.items.Add(c);
              }
              else {
                if (col.RowIndex != i) {
                  row.Left += columnSet.GetColumnWidth(j) + offsetWidth;
                }
                offsetWidth = 0;
              }
            }
          }
        }
        row.Top += row.DetailAreaHeight;
      }
      int width2 = row.Left - save;
      row.Left = save;
      Rectangle bounds2 = new Rectangle(row.Left, 0, width2, 4);
      c = new LayoutItem(LayoutItemType.TotalRowSeparator, row, null, bounds2);
      row.Left += c.Bounds.Width;
      row.items.Add(c);
      row.DetailAreaHeight = row.Top;

      row.SetOffset(new Point(0, 0));
      return row;
    }
  }
}
