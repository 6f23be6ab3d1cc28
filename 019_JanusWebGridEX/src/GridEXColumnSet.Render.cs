namespace Janus.Web.GridEX
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Collections;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Globalization;
  using Janus.Web.Common;
  using Janus.Windows.Common.Layouts;
  using Janus.Web.GridEX.Design;
  using Janus.Web.GridEX.Internal;
  using Janus.Data;

  public partial class GridEXColumnSet
  {
    /// <summary>
    /// Attributes for the outer header cell. When neither `GridEX.HasVisualStyleVersion` nor
    /// `GridEX.HasDownLevelVisualStyle` is set, the colors come from the merged style; otherwise a
    /// class or a style taken from the grid's resource manager `GridEX.a()` is
    /// used. A width is written only when one is set and `GridEX.q` is true.
    /// </summary>
    private void RenderCSAttributes(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, ConstantRenderNE.m_ale);
      style.c(writer);

      if (Table.GridEX.HasVisualStyleVersion == false && Table.GridEX.HasDownLevelVisualStyle == false)
      {
        Color color = style.BackColor;
        if (!color.IsEmpty)
        {
          writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(style.BackColor));
        }
      }
      else if (Table.GridEX.HasSchemeItems == true)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Class, Table.GridEX.SchemeItems[GridEXSchemeItem.ColumnSetHeader]);
      }
      else if (Table.GridEX.HasVisualStyleVersion == true)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Class, Table.GridEX.a().a(GridEXSchemeElement.ColumnSetHeader));
      }
      else
      {
        GridEXFormatStyle tempStyle = new GridEXFormatStyle();
        Table.GridEX.a().a(tempStyle, GridEXSchemeElement.ColumnSetHeader);
        tempStyle.AddAttributesToRender(writer);
      }

      if (Table.GridEX.HasVisualStyleVersion == false && Table.GridEX.HasDownLevelVisualStyle == false)
      {
        if (!style.ForeColor.IsEmpty)
        {
          writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(style.ForeColor));
        }
      }
			
      if(!Width.IsEmpty && Table.GridEX.IsIE)
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
      }			
    }

    /// <summary>
    /// Attributes for the caption `th`. In the plain mode, the header appearance is reset when its
    /// back color differs from the style's, unless the appearance is Custom; in the other modes a
    /// class or a scheme-derived style is applied instead.
    /// </summary>
    private void RenderCInnerSpanAttributes(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      if (Table.GridEX.HasVisualStyleVersion == false && Table.GridEX.HasDownLevelVisualStyle == false)
      {
        if (style.Appearance != Appearance.Custom && style.BackColor != style.GetDefaultBackColor())
        {
          style.ApplyAppearanceStyleAttributes();
        }
        style.AddAttributesToRender(writer);
      }
      else
      {
        style.c(writer);

        if (Table.GridEX.HasSchemeItems == true)
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Class, Table.GridEX.SchemeItems[GridEXSchemeItem.ColumnSetHeaderCaption]);
        }
        else if (Table.GridEX.HasVisualStyleVersion == true)
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Class, Table.GridEX.a().a(GridEXSchemeElement.ColumnSetHeaderCaption));
        }
        else
        {
          GridEXFormatStyle tempStyle = new GridEXFormatStyle();
          Table.GridEX.a().a(tempStyle, GridEXSchemeElement.ColumnSetHeaderCaption);
          tempStyle.AddCellAppearanceToRender(writer);
          tempStyle.AddAttributesToRender(writer);
        }
      }
    }

    /// <summary>
    /// Attributes for the caption span: a fixed height of 24px, with borders drawn per `Appearance`
    /// in the plain mode.
    /// </summary>
    private void RenderCInnerTableAttributes(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      writer.AddStyleAttribute(HtmlTextWriterStyle.Position, ConstantRenderNE.m_cfg);
      if (Table.GridEX.IsCustom == false && Table.GridEX.IsCustom == false)
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, ConstantRenderNE.m_add);
      }
      writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, ConstantRenderNE.m_cfga);
			
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "24px");

      if (Table.GridEX.HasVisualStyleVersion == false && Table.GridEX.HasDownLevelVisualStyle == false)
      {
        if (style.Appearance != Appearance.Custom)
        {
          //top
          switch (style.Appearance)
          {
            case Appearance.Sunken:
              writer.AddStyleAttribute(ConstantRenderNE.m_cfh, style.BorderBottom);
              writer.AddStyleAttribute(ConstantRenderNE.m_cfi, style.BorderRight);
              writer.AddStyleAttribute(ConstantRenderNE.m_adb, style.BorderLeft);
              writer.AddStyleAttribute(ConstantRenderNE.m_adc, style.BorderTop);
              writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfk);
              break;
            case Appearance.SunkenLight:
              writer.AddStyleAttribute(ConstantRenderNE.m_adc, style.BorderTop);
              writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfk);
              break;
            case Appearance.Raised:
              writer.AddStyleAttribute(ConstantRenderNE.m_cfh, style.BorderBottom);
              writer.AddStyleAttribute(ConstantRenderNE.m_cfi, style.BorderRight);
              writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfk);
              break;
            case Appearance.RaisedLight:
              writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfk);
              break;
            default:
              writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfl);
              break;
          }
        }
      }
      else
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_cfk);
      }
    }

    /// <summary>
    /// The right border is left off the last sub-column; for example, with 3 sub-columns only
    /// sub-columns 0 and 1 get one. The bottom border is added whenever the style defines one.
    /// </summary>
    private void RenderCInnerTableCellRightBorders(int col, HtmlTextWriter writer, GridEXFormatStyle style)
    {
      //right
      if (col + 1 < ColumnCount && style.BorderRight.Length > 0)
      {
        writer.AddStyleAttribute(ConstantRenderNE.m_cfi, style.BorderRight);
      }
      // bottom
      if (style.BorderBottom.Length > 0)
      {
        writer.AddStyleAttribute(ConstantRenderNE.m_cfh, style.BorderBottom);
      }
    }

    private void RenderCInnerTableCellBorders(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      switch (style.Appearance)
      {
        case Appearance.Sunken:
        case Appearance.Raised:
        case Appearance.RaisedLight:
          writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, string.Format(ConstantRenderNE.m_cfm, style.BorderWidth.ToString()));
          break;
        case Appearance.SunkenLight:
          writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, string.Format(ConstantRenderNE.m_cfn, style.BorderWidth.ToString()));
          break;
        default:
          writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, string.Format(ConstantRenderNE.m_cfn, style.BorderWidth.ToString()));
          break;
      }
    }

    internal void RenderEmptyInnerTableCell(HtmlTextWriter writer)
    {
      writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, ConstantRenderNE.m_adg);
      writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_adh);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ConstantRenderNE.m_adi);

      writer.AddAttribute(HtmlTextWriterAttribute.Type, ConstantRenderNE.m_from);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      // create an empty table cell
      writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, ConstantRenderNE.m_adg);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ConstantRenderNE.m_adi);
      writer.RenderBeginTag(HtmlTextWriterTag.Span);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    internal void RenderInnerTableCell(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      RenderInnerTableCell(writer, style, true);
    }

    /// <summary>
    /// Writes a filler cell used as a row footer. `forceHeight` adds a 24px height unless
    /// `GridEX.m_constanta` is set.
    /// </summary>
    internal void RenderInnerTableCell(HtmlTextWriter writer, GridEXFormatStyle style, bool forceHeight)
    {
      writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, ConstantRenderNE.m_adh);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ConstantRenderNE.m_adi);

      if (!style.Font.Size.IsEmpty)
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, style.Font.Size.ToString());
      }
      RenderCInnerTableCellBorders(writer, style);

      writer.AddAttribute(HtmlTextWriterAttribute.Type, ConstantRenderNE.m_from);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ConstantRenderNE.m_adi);
      if (forceHeight)
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "24px");
      }
      writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, ConstantRenderNE.m_cfga);

      if (!style.Font.Size.IsEmpty)
      {
        writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, style.Font.Size.ToString());
      }
      GridEXFormatStyle.a(writer, style);
      writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, ConstantRenderNE.m_adj);

      writer.RenderBeginTag(HtmlTextWriterTag.Span);
      writer.Write(ConstantRenderNE.m_adk);
      writer.RenderEndTag();
      writer.RenderEndTag();

    }

    /// <summary>
    /// Adds up the rendered widths of the sub-columns. `GridEXColumn.a` may replace a width; when
    /// it returns -1, the stored width is used. `maxHeaderWidth` applies only to the first
    /// sub-column.
    /// </summary>
    internal int GetColumnSetWidth(int maxHeaderWidth)
    {
      int totalWidth = 0;
      int columnWidth = 0;

      for (int i = 0; i < ColumnCount; i++)
      {
        columnWidth = GridEXColumn.ActualWidth(i == 0 && maxHeaderWidth != -1? maxHeaderWidth :  -1, GetColumnWidth(i), i == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows, InheritableBoolean.Default);
        if (columnWidth != -1)
        {
          totalWidth += columnWidth;
        }
        else
        {
          totalWidth += GetColumnWidth(i);					
        }
      }

      return totalWidth;
    }

    /// <summary>
    /// Renders the caption header; empty text is replaced with `ConstantRenderNE.m_adk`. The passed
    /// style is copied and merged with `HeaderStyle`, so the caller's style is not changed.
    /// </summary>
    internal void RenderCS(HtmlTextWriter writer, GridEXFormatStyle style, string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        text = ConstantRenderNE.m_adk;
      }

      // visual fixes
      GridEXFormatStyle newStyle = new GridEXFormatStyle(style);
      newStyle.MergeWith(this.HeaderStyle);
      if (newStyle.FontBold != TriState.True && !newStyle.Font.Bold)
      {
        writer.AddStyleAttribute(ConstantRenderNE.m_adl, ConstantRenderNE.m_alj);
      }

      // render the style
      if (newStyle.Height.IsEmpty)
        writer.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Pixel(23).ToString());

      writer.AddAttribute(HtmlTextWriterAttribute.Type, ConstantRenderNE.m_adm);
      if (newStyle.TextAlign != ConstantRenderNE.m_adn)
        writer.AddAttribute(HtmlTextWriterAttribute.Align, newStyle.TextAlign);

      RenderCInnerSpanAttributes(writer, newStyle);
      writer.RenderBeginTag(HtmlTextWriterTag.Th);

      RenderCInnerTableAttributes(writer, newStyle);
      writer.RenderBeginTag(HtmlTextWriterTag.Span);
      if (!string.IsNullOrEmpty(text))
      {
        writer.Write(text);
      }

      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    internal void RenderCS(HtmlTextWriter writer, GridEXFormatStyle style)
    {
      this.RenderCS(writer, style, Caption);
    }

    /// <summary>
    /// Writes the set as an outer `td` holding a nested table, with one `col` per sub-column when
    /// `GridEX.j` is set. The row and cell walk matches `ColumnsOrder` step for step, so a change
    /// to one must be made to the other.
    /// </summary>
    internal void Render(HtmlTextWriter writer, GridEXFormatStyle style, int maxHeaderWidth)
    {
      bool lastCellRequired = IsLastCellRequired;
      
      GridEXFormatStyle newStyle = new GridEXFormatStyle(style);
      newStyle.MergeWith(HeaderStyle);
      RenderCSAttributes(writer, newStyle);
      // The set's index and, when sizing is off, a `noResizeColumnSet` flag are written as
      // attributes on the cell.
      writer.AddAttribute("index", Index.ToString());
      if(!AllowSize)
      {
        writer.AddAttribute("noResizeColumnSet", "true");
      }
      writer.RenderBeginTag(HtmlTextWriterTag.Td);

      // create the inner table
      writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
      writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
      writer.AddAttribute("columnsCount", ColumnCount.ToString());

      writer.AddStyleAttribute(HtmlTextWriterStyle.Position, ConstantRenderNE.m_cfg);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, ConstantRenderNE.m_ale);

      if (Table.GridEX.AllowRegisterOnClick())
      {
        writer.AddStyleAttribute(ConstantRenderNE.m_cfp, ConstantRenderNE.m_cfq);
        if (!Table.GridEX.IsIE || Table.GridEX.IsIE8)
        {
          writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(GetColumnSetWidth(maxHeaderWidth)).ToString());
        }
      }
      
      if (lastCellRequired)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Percentage(100).ToString());
      }
      newStyle.c(writer);
      writer.RenderBeginTag(HtmlTextWriterTag.Table);

      // render column definitions
      int width = -1;
      if ( Table.GridEX.AllowRegisterOnClick())
      {
        writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
        for (int i = 0; i < ColumnCount; i++)
        {
          width = GridEXColumn.ActualWidth(i == 0 && maxHeaderWidth != -1 ? maxHeaderWidth : -1, GetColumnWidth(i), i == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows, InheritableBoolean.Default);
          if (width != -1)
          {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(width).ToString());
          }
          else
          {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(GetColumnWidth(i)).ToString());
          }
          writer.RenderBeginTag(HtmlTextWriterTag.Col);
          writer.RenderEndTag();
        }
        writer.RenderEndTag();
      }

      // render columns
      int[] cells = new int[Table.ColumnSetRowCount * ColumnCount];
      GridEXColumn column = null;
      // With one sub-column, rows are walked by span and filler cells stand in for covered rows,
      // as in `ColumnsOrder`.
      if (ColumnCount == 1)
      {
        bool columnRowSpan = HaveColumnRowSpan();
        for (int i = 0; i < Table.ColumnSetRowCount; )
        {
          column = columns[i, 0];
          if (column != null)
          {
            if (column.RowSpan > 1)
            {
              writer.RenderBeginTag(HtmlTextWriterTag.Tr);
              // render the column
              column.Render(writer, newStyle, 0, maxHeaderWidth != -1 ? maxHeaderWidth : -1, column.ColumnSetColumn == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows);
              // render the footer
              RenderInnerTableCell(writer, newStyle);
              writer.RenderEndTag();

              for (int k = 0; k < column.RowSpan - 1; k++)
              {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                RenderInnerTableCell(writer, newStyle);
                writer.RenderEndTag();
              }

              i = i + column.RowSpan;
            }
            else
            {
              writer.RenderBeginTag(HtmlTextWriterTag.Tr);
              column.Render(writer, newStyle, 0, maxHeaderWidth != -1 ? maxHeaderWidth : -1, column.ColumnSetColumn == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows);
              if (columnRowSpan)
              {
                RenderInnerTableCell(writer, newStyle);
              }
              writer.RenderEndTag();

              i++;
            }
          }
          else
          {
            if (i > 0)
            {
              writer.RenderBeginTag(HtmlTextWriterTag.Tr);
              RenderInnerTableCell(writer, newStyle);
              writer.RenderEndTag();
            }

            i++;
          }
        }
      }
      else
      {
        // With several sub-columns, the same occupancy map as in `ColumnsOrder` decides which
        // column is written, which cell is empty and which rows need footer cells.
        try
        {
          ArrayList addedColumns = new ArrayList();
          for (int i = 0; i < Table.ColumnSetRowCount; i++)
          {
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            object[] entireRow = new object[ColumnCount];
            for (int j = 0; j < ColumnCount; j++)
            {
              column = columns[i, j];
              if (column != null && !addedColumns.Contains(column))
              {
                if (column.RowSpan > 1 || column.ColSpan > 1)
                {
                  bool isUsed = true;
                  //row and col span
                  if (column.RowSpan > 1 && column.ColSpan > 1)
                  {
                    //marcam toate celulele ca folosite apoi adaugam coloana
                    for (int k = i; k < i + column.RowSpan; k++)
                    {
                      for (int l = j; l < j + column.ColSpan; l++)
                      {
                        if (k*ColumnCount + l < cells.Length)
                        {
                          if (cells[k*ColumnCount + l] == 0)
                          {
                            cells[k*ColumnCount + l] = 1;
                            addedColumns.Add(column);
                          }
                          else
                          {
                            isUsed = false;
                            break;
                          }
                        }
                      }
                    }
                  }
                  else if (column.RowSpan > 1)
                  {
                    for (int k = i; k < i + column.RowSpan; k++)
                    {
                      if (k*ColumnCount + j < cells.Length)
                      {
                        if (cells[k*ColumnCount + j] == 0)
                        {
                          cells[k*ColumnCount + j] = 1;
                          addedColumns.Add(column);
                        }
                        else
                        {
                          isUsed = false;
                          break;
                        }
                      }
                    }
                  }
                  else if (column.ColSpan > 1)
                  {
                    for (int k = j; k < j + column.ColSpan; k++)
                    {
                      if (i*ColumnCount + k < cells.Length)
                      {
                        if (cells[i*ColumnCount + k] == 0)
                        {
                          cells[i*ColumnCount + k] = 1;
                          addedColumns.Add(column);
                        }
                        else
                        {
                          isUsed = false;
                          break;
                        }
                      }
                    }
                  }

                  if (isUsed)
                  {
                    // render the column
                    column.Render(writer, newStyle, j, j == 0 && maxHeaderWidth != -1 ? maxHeaderWidth : - 1, j == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows);
                    // A row-spanning column that reaches the last sub-column is followed by a
                    // zero-width filler cell.
                    if (column.ColumnSetColumn + column.ColSpan >= ColumnCount && column.RowSpan > 1)
                    {
                      writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, ConstantRenderNE.m_cfga);

                      // render the footer
                      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(0).ToString());
                      writer.RenderBeginTag(HtmlTextWriterTag.Td);
                      writer.Write(ConstantRenderNE.m_adk);
                      writer.RenderEndTag();
                    }
                  }
                }
                else if (cells[i*ColumnCount + j] == 0)
                {
                  cells[i*ColumnCount + j] = 1;
                  addedColumns.Add(column);
                  // render the column
                  column.Render(writer, newStyle, j, j == 0 && maxHeaderWidth != -1 ? maxHeaderWidth : -1, j == 0 && index == 0 && Table.PreviewRow && Table.ExpandablePreviewRows);
                  if (column.ColumnSetColumn + column.ColSpan >= ColumnCount && column.RowSpan > 1)
                  {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, ConstantRenderNE.m_cfga);

                    // render the footer
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(0).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write(ConstantRenderNE.m_adk);
                    writer.RenderEndTag();
                  }
                }
              }
              else if (cells[i*ColumnCount + j] == 0)
              {
                // render an empty cell
                RenderCInnerTableCellRightBorders(j, writer, newStyle);
                // An empty cell carries its sub-column index as an attribute.
                writer.AddAttribute(ConstantRenderNE.m_bbg, j.ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Type, ConstantRenderNE.m_from);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // create an empty table cell
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, ConstantRenderNE.m_adg);
                writer.AddStyleAttribute(ConstantRenderNE.m_bbh, ConstantRenderNE.m_bbi);
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.RenderEndTag();
                writer.Write(ConstantRenderNE.m_adk);
                writer.RenderEndTag();
              }
              else if (column != null)
              {
                entireRow[j] = column;
              }
            }

            bool footer = true;
            for (int j = 0; j < entireRow.Length; j++)
            {
              if (entireRow[j] == null)
              {
                footer = false;
                break;
              }
            }

            // When every cell in the row is covered by spans from earlier rows, one filler cell is
            // written per run of the same column, so the row is not left without cells.
            if (footer)
            {
              column = null;
              for (int j = 0; j < entireRow.Length; j++)
              { 
                if (entireRow[j] != column)
                {
                  writer.RenderBeginTag(HtmlTextWriterTag.Td);
                  writer.Write(ConstantRenderNE.m_adk);
                  writer.RenderEndTag();
                  column = (GridEXColumn) entireRow[j];
                }
              }
            }

            writer.RenderEndTag();
          }
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }
      // Closes the inner table first, then the outer cell.
      writer.RenderEndTag();
      writer.RenderEndTag();
    }

    /// <summary>
    /// The last sub-column of the set that one of its columns occupies (-1 when the set holds none).
    /// </summary>
    internal int LastColumnSetPosition
    {
      get
      {
        int last = -1;
        if (columns != null)
        {
          for (int i = 0; i < columns.GetLength(0); i++)
          {
            for (int j = 0; j < columns.GetLength(1); j++)
            {
              if (columns[i, j] != null && j > last)
              {
                last = j;
              }
            }
          }
        }
        return last;
      }
    }
  }
}
