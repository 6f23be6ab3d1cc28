/*
 * Renders one grid row as HTML table markup, reading all of its state through GetProxyRow().
 * RenderColumnSet builds one table per column set and walks the set's Blocks tokens to emit rows,
 * heading cells, group cells, empty cells and data cells. RenderCells emits the visible cells in
 * column order, then may add one trailing cell of image links whose script comes from
 * BuildToogleRowScript, called with an action prefix and the row's ChildRowList. The Render*Row
 * wrappers put those link cells inside a padding-free td, table and tr. Call order matters because
 * HtmlTextWriter queues attributes for the next RenderBeginTag, and each RenderEndTag closes the
 * most recently opened tag.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	internal partial class GridEXRowControl: System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer, System.Web.UI.IPostBackEventHandler
	{
		/// <summary>
		/// Emits a single td holding two image links. Their script strings come from
		/// BuildToogleRowScript, so what a click does depends on that method.
		/// </summary>
		private void RenderHierarchicalRow(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			// The style attributes are queued before RenderBeginTag so they land on the td opened
			// below, together with any background-color.
			formatStyle.WriteAttributes (writer);
			if (!formatStyle.BackColor.IsEmpty)
			{
				writer.AddStyleAttribute ("background-color", ColorTranslator.ToHtml(formatStyle.BackColor));
			}
			// Rowspan is added only when the parent group repeats in each row and the column set
			// spans several physical rows. For example, ColumnSetRowCount 3 gives rowspan="3", so
			// this cell covers all three rows.
			if (this.GetProxyRow().ShowParentGroupInEachRow && this.GetProxyRow().ColumnSetRowCount > 1)
			{
				writer.AddAttribute (HtmlTextWriterAttribute.Rowspan, this.GetProxyRow().ColumnSetRowCount.ToString());
			}
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			//**********************************Expand Hyperlink *************************
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.BuildToogleRowScript(String.Format("if ('{0}'!='$')", this.GetProxyRow().ChildRowList)));
			writer.AddStyleAttribute ("cursor", this.GetProxyRow().ExpandHand);
			writer.RenderBeginTag (HtmlTextWriterTag.A);
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/ExpandedGroup.gif");
			writer.AddAttribute (HtmlTextWriterAttribute.Title, "Expandir");
			writer.RenderBeginTag (HtmlTextWriterTag.Img);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			// The space separates the two links inside the same td.
			writer.Write (" ");
			//**********************************Collapse Hyperlink *************************
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.BuildToogleRowScript(String.Format("$", this.GetProxyRow().ChildRowList)));
			writer.AddStyleAttribute ("cursor", this.GetProxyRow().ExpandHand);
			writer.RenderBeginTag (HtmlTextWriterTag.A);
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/CollapsedGroup.gif");
			writer.AddAttribute (HtmlTextWriterAttribute.Title, "Collapse");
			writer.RenderBeginTag (HtmlTextWriterTag.Img);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			// The two closes before this one end the img and the a; this one ends the td opened
			// above, so the writer's tag stack is balanced again.
			writer.RenderEndTag ();		
		}
		/// <summary>
		/// Wraps the expand/collapse cell in a zero-padding td, table and tr, so that cell renders
		/// as a nested table inside the outer row.
		/// </summary>
		private void RenderParentRow(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.RenderBeginTag (HtmlTextWriterTag.Tr);
				RenderHierarchicalRow(writer, formatStyle);
				writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
		}
		/// <summary>
		/// Builds the same td and attributes as RenderHierarchicalRow, but the links use a
		/// "javascript:" href rather than onclick. The expand link passes the quoted list, and the
		/// collapse link prefixes the list with 0.
		/// </summary>
		private void RenderSummaryRow(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			formatStyle.WriteAttributes (writer);
			if (!formatStyle.BackColor.IsEmpty)
			{
				writer.AddStyleAttribute ("background-color", ColorTranslator.ToHtml(formatStyle.BackColor));
			}
			if (this.GetProxyRow().ShowParentGroupInEachRow && this.GetProxyRow().ColumnSetRowCount > 1)
			{
				writer.AddAttribute (HtmlTextWriterAttribute.Rowspan, this.GetProxyRow().ColumnSetRowCount.ToString());
			}
			writer.RenderBeginTag (HtmlTextWriterTag.Td);

			// With ChildRowList "r5", this href becomes "javascript: " followed by
			// BuildToogleRowScript("'r5'"); the collapse link below passes "0,r5".
			writer.AddAttribute (HtmlTextWriterAttribute.Href, string.Format ("javascript: {0}", this.BuildToogleRowScript (String.Format("'{0}'", this.GetProxyRow().ChildRowList))));
			writer.RenderBeginTag (HtmlTextWriterTag.A);
			writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Title, "Expandir");
			writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/ExpandedGroup.gif");
			writer.RenderBeginTag (HtmlTextWriterTag.Img);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.Write (" ");
			writer.AddAttribute (HtmlTextWriterAttribute.Href, string.Format ("javascript: {0}", this.BuildToogleRowScript (String.Format("0,{0}", this.GetProxyRow().ChildRowList))));
			writer.RenderBeginTag (HtmlTextWriterTag.A);
			writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Title, "Colapsar");
			writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/CollapsedGroup.gif");
			writer.RenderBeginTag (HtmlTextWriterTag.Img);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
		}
		/// <summary>
		/// Nests RenderSummaryRow's td in a padding-free td, table and tr, in the same way
		/// RenderParentRow nests the hierarchical cell.
		/// </summary>
		private void RenderChildSummaryRow(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
					writer.RenderBeginTag (HtmlTextWriterTag.Tr);
					RenderSummaryRow(writer, formatStyle);
					writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
		}
		/// <summary>
		/// Wraps the edit/remove/cancel/update cell in a zero-padding nested table.
		/// </summary>
		private void RenderRowNavigationCell(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			writer.AddStyleAttribute (HtmlTextWriterStyle.Padding, "0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag (HtmlTextWriterTag.Tr);
			RenderDataRowNavigationCell(writer, formatStyle);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			
		}
		/// <summary>
		/// Writes the action cell. The action is chosen by the numeric prefix sent to
		/// BuildToogleRowScript: 1 goes with the Edit image, 2 with Remove, 3 with Cancel and 4
		/// with Update. With EditStatus Ready, Edit and Remove appear according to IsEditable and
		/// IsDeleteable. With InEditOperation, Cancel and Update always appear. With any other
		/// status the td is written empty.
		/// </summary>
		private void RenderDataRowNavigationCell(System.Web.UI.HtmlTextWriter writer, Janus.Web.GridEX.GridEXFormatStyle formatStyle)
		{
			formatStyle.WriteAttributes (writer);
			if (!formatStyle.BackColor.IsEmpty)
			{
				writer.AddStyleAttribute ("background-color", ColorTranslator.ToHtml(formatStyle.BackColor));
			}
			if (this.GetProxyRow().ShowParentGroupInEachRow && this.GetProxyRow().ColumnSetRowCount > 1)
			{
				writer.AddAttribute (HtmlTextWriterAttribute.Rowspan, this.GetProxyRow().ColumnSetRowCount.ToString());
			}
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			if(this.GetProxyRow().EditStatus == EditStatus.Ready)
			{
				// The separator space is written whenever the Edit link was written, whether or
				// not a Remove link follows.
				bool bNeedsComma = false;
				if(this.GetProxyRow().IsEditable() == true)
				{
					writer.AddAttribute (HtmlTextWriterAttribute.Href, String.Format ("javascript: {0}", this.BuildToogleRowScript(String.Format("1,{0}", this.GetProxyRow().ChildRowList))));
					writer.AddStyleAttribute ("cursor", this.GetProxyRow().ExpandHand);				
					writer.RenderBeginTag (HtmlTextWriterTag.A);
					writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
					writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
					writer.AddAttribute (HtmlTextWriterAttribute.Title, "Edit");
					writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/Edit.gif");
					writer.RenderBeginTag (HtmlTextWriterTag.Img);
					writer.RenderEndTag ();
					writer.RenderEndTag ();				
					bNeedsComma=true;
				}
				if(bNeedsComma == true)
				{
					writer.Write (" ");
				}
				if(this.GetProxyRow().IsDeleteable() == true)
				{
					writer.AddAttribute (HtmlTextWriterAttribute.Href, String.Format ("javascript: {0}", this.BuildToogleRowScript(String.Format("2,{0}", this.GetProxyRow().ChildRowList))));
					writer.AddStyleAttribute ("cursor", this.GetProxyRow().ExpandHand);				
					writer.RenderBeginTag (HtmlTextWriterTag.A);
					writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
					writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
					writer.AddAttribute (HtmlTextWriterAttribute.Title, "Remove");
					writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/Remove.gif");
					writer.RenderBeginTag (HtmlTextWriterTag.Img);
					writer.RenderEndTag ();
					writer.RenderEndTag ();				
				}
			}
			else if(this.GetProxyRow().EditStatus == EditStatus.InEditOperation)
			{	
				// With ChildRowList "r5", the Cancel script argument is "3,r5", and the Update
				// link below gets "4,r5".
				writer.AddAttribute (HtmlTextWriterAttribute.Href, String.Format ("javascript: {0}", this.BuildToogleRowScript(String.Format("3,{0}", this.GetProxyRow().ChildRowList))));
				writer.RenderBeginTag (HtmlTextWriterTag.A);
				writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
				writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute (HtmlTextWriterAttribute.Title, "Cancel");
				writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/Cancel.gif");
				writer.RenderBeginTag (HtmlTextWriterTag.Img);
				writer.RenderEndTag ();
				writer.RenderEndTag ();
				writer.Write (" ");
				writer.AddAttribute (HtmlTextWriterAttribute.Href, String.Format ("javascript: {0}", this.BuildToogleRowScript(String.Format("4,{0}", this.GetProxyRow().ChildRowList))));
				writer.RenderBeginTag (HtmlTextWriterTag.A);
				writer.AddAttribute (HtmlTextWriterAttribute.Align, "center");
				writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute (HtmlTextWriterAttribute.Title, "Update");
				writer.AddAttribute (HtmlTextWriterAttribute.Src, "img/Update.gif");
				writer.RenderBeginTag (HtmlTextWriterTag.Img);
				writer.RenderEndTag ();
				writer.RenderEndTag ();
			}
			// Closes the td in every EditStatus case, since it was opened before the status check.
			writer.RenderEndTag ();
		}
		/// <summary>
		/// Renders the cells of the visible columns, then, unless PrintTemplate is set, one
		/// trailing action cell chosen by RowType. FilterRow gets the expand/collapse cell. Record
		/// gets the navigation cell and NewRecord gets the summary cell, but only when the row is
		/// editable or deletable. Other row types get no trailing cell.
		/// </summary>
		private void RenderCells(HtmlTextWriter writer, GridEXFormatStyle rowFormatStyle)
		{
			bool isFirst = true;
			GridEXCell cell = null;

			foreach (GridEXColumn col in this.GetProxyRow().Columns)
			{
				// Cells are looked up by the column's Index, not by the loop position, so the
				// column order and the cell order may differ.
				cell = this.GetProxyRow().Cells[col.Index];
				if (col.Visible)
				{
					// Only the first visible column can receive SelectColumnIndex. Hidden columns
					// before it do not clear isFirst, because isFirst is reset only inside the
					// Visible branch.
					if (isFirst && this.GetProxyRow().RendersWithin(this.GetProxyRow().GetProxyControl().Layout))
					{
						cell.Render(writer, rowFormatStyle, this.GetProxyRow().GetProxyControl().SelectColumnIndex);
					}
					else
					{
						cell.Render(writer, rowFormatStyle);
					}
					isFirst = false;
				}
			}
			if (!this.GetProxyRow().PrintTemplate)
			{
				if (this.GetProxyRow().RowType == RowType.FilterRow)
				{
					this.RenderHierarchicalRow(writer, rowFormatStyle);
				}
				else if (this.GetProxyRow().RowType == RowType.Record ||
					this.GetProxyRow().RowType == RowType.NewRecord)
				{
					if (this.GetProxyRow().IsEditable() == true ||
						this.GetProxyRow().IsDeleteable() == true)
					{
						if (this.GetProxyRow().RowType == RowType.Record)
						{
							this.RenderDataRowNavigationCell(writer, rowFormatStyle);
						}
						else if (this.GetProxyRow().RowType == RowType.NewRecord)
						{
							this.RenderSummaryRow(writer, rowFormatStyle);
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens a table for one column set, with id "{RowId}_C{Index}". For example, RowId "g1r4"
		/// and Index 2 give "g1r4_C2". In print-template mode it also writes a colgroup of fixed
		/// pixel widths, then turns each Blocks token into markup.
		/// </summary>
		private void RenderColumnSet(GridEXColumnSet columnSet, HtmlTextWriter writer, GridEXFormatStyle rowFormatStyle)
		{
			writer.WriteLine ();
			// With solid tree lines, the format style adds its cell-spacing attributes before the
			// fixed attributes below are queued.
			if (this.GetProxyRow().TreeLines == TreeLines.Solid)
			{
				rowFormatStyle.WriteCellSpacingAttributes (writer);
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Height, "11px");
			
			// Print-template tables use cellpadding 1; normal rows use 0.
			if (!this.GetProxyRow().PrintTemplate)
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "1");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute (HtmlTextWriterStyle.Position, "relative");

			// Fixed table layout makes the browser size columns from the colgroup widths rather
			// than from cell content.
			if (this.GetProxyRow().PrintTemplate)
			{
				writer.AddStyleAttribute ("table-layout", "fixed");
				// The table width is set unless physical vertical-scroll calculation is on and the
				// row sits at a different level from VisibleHierarchicalLevel.
				if (!this.GetProxyRow().VerticalScrollPhysicalCalculation ||
					this.GetProxyRow().HierarchicalLevel == this.GetProxyRow().VisibleHierarchicalLevel)
				{
					writer.AddStyleAttribute (HtmlTextWriterStyle.Width, columnSet.Width.ToString());
				}
			}

			writer.AddAttribute (HtmlTextWriterAttribute.Id, String.Format ("{0}_C{1}", this.GetProxyRow().RowId, columnSet.Index));
			
			writer.RenderBeginTag (HtmlTextWriterTag.Table);
			if (this.GetProxyRow().PrintTemplate)
			{
				writer.RenderBeginTag (HtmlTextWriterTag.Colgroup);
				for (int i = 0; i < columnSet.ColumnCount; i++)
				{
					// The first column of the set at Position 0 is sized by
					// CalculateSystemColumnWidth, with SelectColumnIndex passed as the indicator
					// width. When that value is not -1, the col also gets scope="row".
					if ((columnSet.Position == 0 && i == 0) &&
						this.GetProxyRow().RendersWithin(this.GetProxyRow().GetProxyControl().Layout))
					{
						int indicatorColumnWidth = this.GetProxyRow().GetProxyControl().SelectColumnIndex;
						int width = GridEXColumn.CalculateSystemColumnWidth(indicatorColumnWidth, columnSet.GetColumnWidth(i), (this.GetProxyRow().PreviewRow && this.GetProxyRow().ExpandablePreviewRows), this.GetProxyRow().HierarchicalLevel == this.GetProxyRow().VisibleHierarchicalLevel);
						writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(width).ToString());
						if (indicatorColumnWidth != -1)
						{
							writer.AddAttribute("scope", "row");
						}
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(columnSet.GetColumnWidth(i)).ToString());
					}
					writer.RenderBeginTag (HtmlTextWriterTag.Col);
					writer.RenderEndTag ();
				}
				writer.RenderEndTag ();
			}

			// Tokens are tested in a fixed order. Exact matches are checked for BeginRow and
			// EndRow; the others are matched by substring containment, so a token containing
			// several markers takes the first branch that matches. Anything unmatched is treated
			// as a data cell.
			foreach (string renderData in columnSet.Blocks)
			{
				if (renderData == TableBlockData.BeginRow)
				{
					writer.RenderBeginTag (HtmlTextWriterTag.Tr);
				}
				else if (renderData == TableBlockData.EndRow)
				{
					writer.RenderEndTag ();
				}
          else if (renderData.IndexOf(TableBlockData.HeadingColumnBlock) >= 0)
          {
              // A heading token carries colon-separated fields: field 1 is the cell index and
              // field 2 is the start column. For example, a token ending in ":3:7" gives cell 3,
              // starting at column 7. int.Parse throws on non-numeric text, and fewer than three
              // fields throws on the array access.
              string[] keyValue = renderData.Split(':');
              int cellIndex = int.Parse(keyValue[1]);
              int startColumnIndex = int.Parse(keyValue[2]);
              this.RenderHeadingCell(writer, columnSet, cellIndex, startColumnIndex);            
          }
          else if (renderData.IndexOf(TableBlockData.GroupRowBlock) >= 0)
			{
				// The group cell index starts after a 10-character prefix. A negative index
				// renders the group cell without any cell-specific style.
				int cellIndex = int.Parse(renderData.Substring(10));
				if (cellIndex >= 0)
				{
					GridEXCell cell = this.GetProxyRow().Cells[cellIndex];
					// A new style is built from the cell's style and merged with the row style.
					// Which value wins on a conflict is decided by MergeWith.
					GridEXFormatStyle gridExFormatStyle = new GridEXFormatStyle (cell.FormatStyle);
					gridExFormatStyle.MergeWith (rowFormatStyle);
					columnSet.RenderGroupCell(writer, gridExFormatStyle, false);
				}
				else
				{
					columnSet.RenderGroupCell(writer);
				}
				}
          else if (renderData.IndexOf(TableBlockData.EmptyCellBlock) >= 0)
			{
				// The non-breaking space gives the empty cell content, so the cell is still drawn.
				writer.RenderBeginTag (HtmlTextWriterTag.Td);
				writer.Write ("&nbsp;");
				writer.RenderEndTag ();
          }
          else if (renderData.IndexOf(TableBlockData.EmptyHeadingCellBlock) >= 0)
          {
              // A zero-width, overflow-hidden td keeps the heading layout aligned without showing
              // any content.
              writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
              writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(0).ToString());
              writer.RenderBeginTag(HtmlTextWriterTag.Td);
              writer.Write("&nbsp;");
              writer.RenderEndTag();
          }
          else //DataCellBlock
			{
				// A data token holds the cell index after a 4-character prefix; that index selects
				// from Cells directly.
				int cellIndex = int.Parse(renderData.Substring(4));
				GridEXCell cell = this.GetProxyRow().Cells[cellIndex];
				cell.Render(writer, rowFormatStyle);
			}
		}
		// Closes the table opened for this column set; rows inside it are closed by their EndRow
		// tokens.
		writer.RenderEndTag ();
	}
  }
}
