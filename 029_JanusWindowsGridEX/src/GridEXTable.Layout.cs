/*
 * Builds the layout geometry of two special rows of a table in a GridEX control: a filter row and
 * a new-record row. Both methods first work out a pixel height for each row of the column-set
 * grid. Heights come from fonts, images and margins when rowHeight is -1, or from the fixed
 * rowHeight otherwise. They then walk the column sets in Position order, placing one LayoutItem
 * per anchored column, an empty cell per unused slot, and skipping slots covered by a spanning
 * column. Cells are collected in row.items while row.Left moves across and row.Top moves down.
 * row.DetailAreaHeight is reused as the height of the column-set row being placed, and the method
 * ends by turning it into the total height, adding a 4-pixel separator where one applies.
 */
using System.Drawing;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX {
  /// <summary>
  /// Represents a table in a GridEX control.
  /// </summary>
  public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport {

    /// <summary>
    /// Builds the filter row layout. No data row is measured here: heights come only from fonts,
    /// the control's image size and a fixed check-box height. The returned row has Top set to -1,
    /// Left restored to its starting value, and a NewRowSeparator item along its bottom edge.
    /// </summary>
    internal LayoutRowInfo CreateGridEXLayoutRow(Graphics g, GridEXFormatStyle defaultFormatStyle, int frozenColumnPos) {
      int width = 0;
      int[] rowHeights = new int[columnSetRowCount];
      Font defaultFont = GridEX.Font;
      int imageHeight = 0;
      imageHeight = GridEX.ImageSize.Height;

      LayoutItemType t = LayoutItemType.FilterRowCell;

      LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.FilterRow, this);
      LayoutItem c;

      // A rowHeight of -1 means automatic: each column-set row gets the largest height wanted by
      // any column anchored in it.
      if (rowHeight == -1) {
        GridEXFormatStyle fs = defaultFormatStyle;
        Font f = fs.GetFont(defaultFont);
        int rh = JNSCK.Ceiling(f.GetHeight(g)) + 2;

        for (int r = 0; r < columnSetRowCount; r++) {
          rowHeights[r] = rh;
          foreach (GridEXColumnSet columnSet in columnSetsValue) {
            if (columnSet.Visible) {
              for (int cc = 0; cc < columnSet.ColumnCount; cc++) {
                GridEXColumn col = columnSet[r, cc];
                // Only the slot holding a column's own RowIndex and ColumnIndex counts, so a
                // column covering several slots is measured once.
                if (col != null && col.Visible && col.RowIndex == r && col.ColumnIndex == cc) {
                  int nrh = rh;
                  if (col.ColumnType == ColumnType.Text || col.ColumnType == ColumnType.ImageAndText) {
                    GridEXFormatStyle cs = fs.Merge(col.CellStyle);
                    Font cf = cs.GetFont(defaultFont);
                    // Font height is measured again only when the merged cell style yields a
                    // different font; otherwise nrh keeps the base height with its 2 extra pixels.
                    if (cf != f) {
                      nrh = JNSCK.Ceiling(cf.GetHeight(g));
                    }
                    if (col.ColumnType == ColumnType.ImageAndText && nrh < imageHeight) {
                      nrh = imageHeight;
                    }
                    nrh += col.TopMargin + col.BottomMargin;
                    if (cs != fs) {
                      cs.ClearCache();
                    }
                  }
                  else if (col.ColumnType == ColumnType.CheckBox) {
                    // Check-box columns use a fixed height of 14 plus the column's margins,
                    // whatever the font.
                    nrh = 14 + col.TopMargin + col.BottomMargin;
                  }
                  // For a column spanning rows, the heights currently stored for the first
                  // RowSpan-1 rows it covers are subtracted, so only the remainder is charged to
                  // this row; rows not yet processed still hold 0 from the array allocation.
                  if (col.RowSpan > 1) {
                    int bh = 0;
                    for (int i = col.RowIndex; i < (col.RowIndex + col.RowSpan - 1); i++) {
                      bh += rowHeights[i];
                    }
                    nrh -= bh;
                  }

                  if (nrh > rowHeights[r]) {
                    rowHeights[r] = nrh;
                  }
                }
              }
            }
          }
          // Each row is at least the image height plus 2, then gets 2 pixels of padding. Example:
          // a 13.2-pixel font gives 14+2=16, a 16-pixel ImageSize lifts it to 18, and padding
          // makes 20, so two column-set rows give DetailAreaHeight 40.
          if (rowHeights[r] < imageHeight + 2) {
            rowHeights[r] = imageHeight + 2;
          }
          rowHeights[r] += 2;
          row.DetailAreaHeight += rowHeights[r];
        }
      } else {
        // With a fixed rowHeight every column-set row gets the same height and nothing is
        // measured.
        for (int r = 0; r < columnSetRowCount; r++) {
          rowHeights[r] = rowHeight;
        }
        row.DetailAreaHeight = columnSetRowCount * rowHeight;
      }

      // With row headers shown, this width sizes the header item. Without them it is carried into
      // offsetWidth below and absorbed by the first cell of each column-set row.
      width = GetTableWidth(true);

      // This only affects items already in row.items at this point, before any item below is
      // added.
      if (frozenColumnPos != 0) {
        foreach (LayoutItem cell in row.items) {
          cell.Scrollable = false;
        }
      }
      // The row header item spans the table width plus RowHeaderWidth and the whole detail height.
      // Left then moves past it, and width drops to 0 so no offset reaches the cells.
      if (ShouldDisplayRowHeaders) {
        width += RowHeaderWidth;
        c = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, width, row.DetailAreaHeight));
        c.HeaderBorders = BorderFlags.Right | BorderFlags.Bottom;
        if (TableHeaderInternal || ShouldDisplayHeaderColumns)
          c.HeaderBorders |= BorderFlags.ConnectorTop;

        // The header scrolls only when no column set is frozen.
        c.Scrollable = frozenColumnPos == 0;
        row.items.Add(c);
        row.Left += width;
        width = 0;
      }

      int offsetWidth = 0;
      // save keeps the starting Left so it can be restored at the end; save2 is where each
      // column-set row starts, just after any row header.
      int save = row.Left;
      int save2 = row.Left;
      GridEXColumnSet[] orderedColumnSets = new GridEXColumnSet[columnSetsValue.Count];

      // order the column sets layout based on their arrangement in table
      for (int i = 0; i < columnSetsValue.Count; i++) {
        GridEXColumnSet columnSet = columnSetsValue[i];
        // Position is used directly as an index, so positions must be distinct values from 0 to
        // Count-1; a gap would leave a null slot that the loop below reads.
        orderedColumnSets[columnSet.Position] = columnSet;
      }
      // Each pass places one column-set row: Left returns to save2, offsetWidth is reloaded, and
      // DetailAreaHeight temporarily holds this row's height.
      for (int r = 0; r < columnSetRowCount; r++) {
        offsetWidth = width;
        row.DetailAreaHeight = rowHeights[r];
        row.Left = save2;
        for (int s = 0; s < columnSetsValue.Count; s++) {
          GridEXColumnSet columnSet = orderedColumnSets[s];
          if (columnSet.Visible) {
            for (int cc = 0; cc < columnSet.ColumnCount; cc++) {
              GridEXColumn col = columnSet[r, cc];
              if (col != null && col.Visible && col.RowIndex == r && col.ColumnIndex == cc) {
                int columnWidth = col.Width + offsetWidth;
                int rowHeight = 0;
                if (col.RowSpan > 1) {
                  // A row-spanning cell is as tall as all the rows it covers; for example, rows of
                  // 20 and 24 give a height of 44.
                  for (int i = col.RowIndex; i < (col.RowIndex + col.RowSpan); i++) {
                    rowHeight += rowHeights[i];
                  }
                }
                else {
                  rowHeight = rowHeights[r];
                }

                Rectangle bounds = new Rectangle(row.Left, row.Top, columnWidth, rowHeight);
                c = new LayoutItem(t, row, col, bounds);
                c.SetMargins(col);
                // Borders follow the grid line setting: Right for vertical lines, Bottom for
                // horizontal lines, and both for Both.
                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Vertical))
                  c.Borders = BorderFlags.Right;
                if ((GetDefaultOrGridEXGridLines() == GridLines.Both) || (GetDefaultOrGridEXGridLines() == GridLines.Horizontal))
                  c.Borders |= BorderFlags.Bottom;

                row.Left += c.Bounds.Width;
                // The carried offset widens only the first placed cell and is added to its
                // LeftMargin so the content starts after it; it is then cleared.
                if (offsetWidth != 0) {
                  c.LeftMargin += offsetWidth;
                  offsetWidth = 0;
                }
                // Cells in column sets before frozenColumnPos stay fixed during horizontal
                // scrolling.
                c.Scrollable = columnSet.Position >= frozenColumnPos;
                row.items.Add(c);
              }
              else if (col == null || !col.Visible) {
                // A slot with no column or a hidden column still takes the set's column width, as
                // an EmptyCell one row tall, so later columns stay aligned.
                int columnWidth = columnSet.GetColumnWidth(cc) + offsetWidth;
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
                // A visible column met outside its anchor slot is covered by a span. If it started
                // in an earlier row, Left skips the slot's width. If it spans across columns in
                // this row, its width is already in col.Width, so Left stays put.
                if (col.RowIndex != r) {
                  row.Left += columnSet.GetColumnWidth(cc) + offsetWidth;
                }
                offsetWidth = 0;
              }
            }
          }
        }
        // Top advances by the height just placed, so after the loop it equals the starting Top
        // plus every row height.
        row.Top += row.DetailAreaHeight;
      }

      // The separator runs from x 0 to the right edge reached by the last column-set row and sits,
      // 4 pixels tall, below all rows.
      row.Width = row.Left;
      row.DetailAreaHeight = 4;
      Rectangle bounds2 = new Rectangle(0, row.Top, row.Width, row.DetailAreaHeight);
      c = new LayoutItem(LayoutItemType.NewRowSeparator, row, null, bounds2);
      row.items.Add(c);
      // The total height is the final Top plus the separator's 4 pixels.
      row.DetailAreaHeight = row.Top + row.DetailAreaHeight;
      row.Height = row.DetailAreaHeight;
      row.Left = save;
      row.Top = -1;
      row.SetOffset(new Point(0, 0));
      return row;
    }

    /// <summary>
    /// Builds the layout of the new-record row for gr. Unlike the filter row, heights can depend on
    /// gr's cell values (bound images and measured text). Real cells get no borders here, and a
    /// separator is added only when the new row is positioned at the top.
    /// </summary>
    internal LayoutRowInfo CreateGridEXLayoutRow(Graphics g, GridEXRow gr, JanusRow r, GridEXFormatStyle defaultFormatStyle, int frozenColumnPos) {

      int width = 0;
      int save6 = 0;
      int[] rowHeights = new int[columnSetRowCount];
      Font defaultFont = GridEX.Font;
      LayoutItemType t = LayoutItemType.Cell;
      LayoutItem c;

      LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.NewRow, this);

      if (rowHeight == -1) {
        GridEXFormatStyle fs = defaultFormatStyle;
        Font f = fs.GetFont(defaultFont);
        // The base height truncates the font height instead of rounding up, so 13.8 gives 13+2=15;
        // there is no image-height floor here.
        int rh = (int) f.GetHeight(g) + 2;
        for (int i = 0; i < columnSetRowCount; i++) {
          rowHeights[i] = rh;
          foreach (GridEXColumnSet columnSet in columnSetsValue) {
            if (columnSet.Visible) {
              for (int cc = 0; cc < columnSet.ColumnCount; cc++) {
                GridEXColumn col = columnSet[i, cc];
                if (col != null && col.Visible && col.RowIndex == i && col.ColumnIndex == cc) {
                  int nrh = rh;
                  if (col.ColumnType == ColumnType.BoundImage) {
                    // A bound image column uses BoundImageSize when set, else the height of the
                    // Image held in the cell. A cell value that is not an Image leaves the base
                    // height.
                    if (col.BoundImageSize != Size.Empty) {
                      Size nh = col.BoundImageSize;
                      nrh = nh.Height + col.TopMargin + col.BottomMargin;
                    }
                    else {
                      Image im = gr.Cells[((JanusCollectionElement) col).Index].Value as Image;
                      if (im != null)
                        nrh = im.Size.Height + col.TopMargin + col.BottomMargin;
                    }
                  }
                  else if (col.ColumnType == ColumnType.Link || col.ColumnType == ColumnType.Text || col.ColumnType == ColumnType.ImageAndText) {
                    GridEXFormatStyle cs = fs.Merge(col.CellStyle);
                    Font cf = cs.GetFont(defaultFont);
                    // Text is measured only when the font differs or the column wraps.
                    // GetBestHeight gets the cell text and the column's actual width less both
                    // side margins and 2 pixels, bounded by MinLines and MaxLines. The format
                    // object is disposed right after.
                    if (cf != f || col.WordWrap) {
                      TextFormat sf = col.GetStringFormat(fs, !GridEX.UseCompatibleTextRendering);
                      nrh = JNSCK.GetBestHeight(g, cf, gr.Cells[((JanusCollectionElement) col).Index].Text, sf, col.ActualWidth - col.LeftMargin - col.RightMargin - 2, col.MinLines, col.MaxLines);
                      sf.Dispose();
                    }
                    // Margins are added even when nothing was measured, so an unmeasured text
                    // column needs the base height plus its margins.
                    nrh += col.TopMargin + col.BottomMargin;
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
          // Example: a measured 15 becomes 17 with padding, then 18 when horizontal or Both grid
          // lines are drawn.
          rowHeights[i] += 2;
          // Add the additional line for the horizontal border
          if (
            GetDefaultOrGridEXGridLines() == GridLines.Horizontal ||
            GetDefaultOrGridEXGridLines() == GridLines.Both
            )
            rowHeights[i]++;

          row.DetailAreaHeight += rowHeights[i];
        }
      }
      else {
        for (int i = 0; i < columnSetRowCount; i++) {
          rowHeights[i] = rowHeight;
        }
        row.DetailAreaHeight = columnSetRowCount * rowHeight;
      }
      // A null JanusRow on the root table gets no indent items, and the full table width is the
      // starting width, as in the filter row.
      if (r == null && _IsRoot()) {
        width = GetTableWidth(true);
        save6 = row.Left;
        if (ShouldDisplayRowHeaders) {
          width += RowHeaderWidth;
          c = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, width, row.DetailAreaHeight));
          row.items.Add(c);
          c.Scrollable = frozenColumnPos == 0;
          row.Left += width;
          width = 0;
        }
      }
      else {
        // With the new row at the top, DetailAreaHeight includes the separator's 4 pixels only
        // while AddIndentItems runs. Its returned width becomes the starting width, and save6
        // marks the Left reached after the indents.
        if (GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow) {
          row.DetailAreaHeight += 4;
        }
        width = AddIndentItems(row, gr.GetJanusRow(), false, true);
        save6 = row.Left;
        if (GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow) {
          row.DetailAreaHeight -= 4;
        }

        // In this branch the row header's Scrollable is left as it is, whatever frozenColumnPos
        // holds.
        if (ShouldDisplayRowHeaders) {
          width += RowHeaderWidth;
          c = new LayoutItem(LayoutItemType.RowHeader, row, null, new Rectangle(row.Left, row.Top, width, row.DetailAreaHeight));
          row.items.Add(c);
          row.Left += width;
          width = 0;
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
      for (int i = 0; i < columnSetRowCount; i++) {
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
                row.Left += c.Bounds.Width;
                if (offsetWidth != 0) {
                  c.LeftMargin += offsetWidth;
                  offsetWidth = 0;
                }
                row.items.Add(c);
                // Only cells of frozen column sets are marked; others keep whatever Scrollable
                // value they already have.
                if (columnSet.Position < frozenColumnPos) {
                  c.Scrollable = false;
                }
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
                row.items.Add(c);
                if (columnSet.Position < frozenColumnPos) {
                  c.Scrollable = false;
                }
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

      // The separator starts at save6, after the indents and before any row header. It runs to the
      // right edge reached by the last column-set row, below all rows.
      if (GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow) {
        int width2 = row.Left - save6;
        row.DetailAreaHeight = 4;
        row.Left = save6;
        Rectangle bounds = new Rectangle(row.Left, row.Top, width2, row.DetailAreaHeight);
        c = new LayoutItem(LayoutItemType.NewRowSeparator, row, null, bounds);
        row.Left += c.Bounds.Width;
        row.items.Add(c);
      }

      // With a separator this makes the height final Top plus 4. Unlike the filter row, Left and
      // Top are not restored before returning.
      row.DetailAreaHeight = row.Top + row.DetailAreaHeight;
      row.Height = row.DetailAreaHeight;
      row.SetOffset(new Point(0, 0));
      return row;
    }

  }
}
