/*
 * Renders the header area and fixed rows of one grid table as nested HTML through an
 * HtmlTextWriter. RenderHeaders writes the table header and then the column headers, picking
 * column-set headers when they are enabled. The filter row, the top new row and the bottom-fixed
 * total row are each wrapped in their own tables, with thin separator divs next to them. Most
 * steps queue attributes on the writer before a RenderBeginTag, so each attribute lands on the
 * next tag begun and every begin must be matched by an end in the same order.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	internal partial class GridEXTableControl : WebControl, INamingContainer
	{
		/// <summary>
		/// Writes the column-set header block. When not nested, it first opens a wrapper row, cell,
		/// table, row and cell, so the headers line up with the indent and tree-line cells of the
		/// row they precede. The five extra end tags at the bottom close that wrapper, and they
		/// must stay paired with these begins.
		/// </summary>
		private void RenderColumnSetHeaders(HtmlTextWriter writer, GridEXFormatStyle headerStyle, bool nested, GridEXRow row)
		{
			writer.Indent++;
			if (!nested)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "0");
				
					if (this.ChildTable.ParentTable != null)
					{
						writer.AddAttribute("tableID", this.ChildTable.ParentTable.GetClientKey());
					}
                    writer.AddAttribute("columnSetID", this.GetTable().GetClientKey());
					if (row != null && row.ParentRow != null)
					{
						writer.AddAttribute("parentRowID", row.ParentRow.ClientObjectName);
					}
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, 1.ToString());
					// The wrapper row is hidden when the tables differ and the row is not visible,
					// or when the tables match and the row is visible.
					if (this.ParentRow.Table != row.Table && !row.IsVisible || this.ParentRow.Table == row.Table && row.IsVisible)
					{
                        writer.AddStyleAttribute("display", "none");
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
						writer.AddStyleAttribute("border-style", "solid");
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
							writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
							writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                            writer.AddStyleAttribute("border-collapse", "collapse");
							writer.RenderBeginTag(HtmlTextWriterTag.Table);
							writer.RenderBeginTag(HtmlTextWriterTag.Tr);
								if (row.ParentRow != null)
								{
									// RowBeingRendered is set only for the WriteChildIndentCells
									// call and cleared straight after it, so no later output sees
									// this header's row as current.
									this.RowBeingRendered = row;
									row.ParentRow.RowControl.WriteChildIndentCells(writer);
									this.RowBeingRendered = null;
								}
								if (HasParentRecord(row))
								{
									row.RowControl.WriteTreeLineCell(writer);
								}
                                writer.AddStyleAttribute("border-style", "solid");
								writer.RenderBeginTag(HtmlTextWriterTag.Td);
			}
			if (this.GetTable().GridEX.RightToLeft)
			{
                writer.AddAttribute("align", "right");
			}
            writer.AddAttribute(HtmlTextWriterAttribute.Type, 1.ToString());
			this.AddColumnHeaderBlockAttributes(writer, false, headerStyle);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			if (!this.Grid.IsIE)
			{
				writer.AddStyleAttribute("overflow", Unit.Pixel(0).ToString());
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			if (this.GetTable().GridEX.RightToLeft)
			{
				writer.AddAttribute("align", "right");
			}
			// Holds the column sets in order; the width loop, the colgroup loop, the caption loops
			// and the render loop all walk this same sequence.
			Array columnSets = this.ChildTable.ColumnSets.PRIVGETITEMS();
			bool isFirst = true;
			int totalWidth;
			// For non-IE browsers and IE8, a fixed pixel width is set on the table. It is the row
			// header width plus the width of each visible column set. For example, a 20px row
			// header and sets that return 118 and 150 give 288px.
			if (!this.Grid.IsIE || this.Grid.IsIE8)
			{
                writer.AddStyleAttribute("border-collapse", "collapse");
				totalWidth = 0;
				if (this.GetTable().ResolveRowHeaders() == InheritableBoolean.True)
				{
					totalWidth += this.GetRowHeaderWidth(RowHeaderType.ColumnSetHeader, row);
				}
				foreach (GridEXColumnSet columnSet in columnSets)
				{
					if (columnSet.Visible)
					{
						// Only the first visible set can absorb the expand column's width, and
						// only when HeaderSpansExpandColumn(row) is true; any other set passes -1.
						if (isFirst && HeaderSpansExpandColumn(row))
						{
							totalWidth += columnSet.GetColumnSetWidth(this.GetTable().GetExpandColumnWidth());
						}
						else
						{
							totalWidth += columnSet.GetColumnSetWidth(-1);
						}
						isFirst = false;
					}
				}
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(totalWidth).ToString());
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			if (!this.Grid.IsIE || this.Grid.IsIE8)
			{
				// The col widths follow the same isFirst and expand-column rules as the width sum
				// above, so the columns add up to the table width set there.
				writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
				if (this.GetTable().ResolveRowHeaders() == InheritableBoolean.True)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(this.GetRowHeaderWidth(RowHeaderType.ColumnSetHeader, row)).ToString());
					writer.RenderBeginTag(HtmlTextWriterTag.Col);
					writer.RenderEndTag();
				}
				isFirst = true;
				foreach (GridEXColumnSet columnSet in columnSets)
				{
					if (columnSet.Visible)
					{
						if (isFirst && HeaderSpansExpandColumn(row))
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(columnSet.GetColumnSetWidth(this.GetTable().GetExpandColumnWidth())).ToString());
						}
						else
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(columnSet.GetColumnSetWidth(-1)).ToString());
						}
						isFirst = false;
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();
					}
				}
				writer.RenderEndTag();
			}
			// A caption row is written only when at least one visible set has a non-empty caption;
			// otherwise no caption row is emitted at all.
			bool hasCaption = false;
			foreach (GridEXColumnSet columnSet in columnSets)
			{
				if (columnSet.Visible && !string.IsNullOrEmpty(columnSet.Caption))
				{
					hasCaption = true;
					break;
				}
			}
			bool captionRowStarted = false;
			foreach (GridEXColumnSet columnSet in columnSets)
			{
				if (hasCaption && columnSet.Visible)
				{
					// The row opens at the first visible set. When row headers are on, an empty
					// caption cell comes first so the captions stay aligned with the row-header
					// column.
					if (!captionRowStarted)
					{
						writer.RenderBeginTag(HtmlTextWriterTag.Tr);
						if (this.GetTable().ResolveRowHeaders() == InheritableBoolean.True)
						{
							columnSet.RenderCS(writer, headerStyle, string.Empty);
						}
						captionRowStarted = true;
					}
					columnSet.RenderCS(writer, headerStyle);
				}
			}
			// The row is closed only when it was opened, which keeps the begin and end tags
			// balanced when no set has a caption.
			if (captionRowStarted)
			{
				writer.RenderEndTag();
			}
			isFirst = true;
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			if (this.GetTable().ResolveRowHeaders() == InheritableBoolean.True)
			{
				this.RenderRowHeader(writer, headerStyle, nested, RowHeaderType.ColumnSetHeader, row);
			}
			isFirst = true;
			// isFirst is reset so the expand-column width again goes to the first visible set,
			// matching the width and colgroup passes.
			foreach (GridEXColumnSet columnSet in columnSets)
			{
				if (columnSet.Visible)
				{
					if (isFirst && HeaderSpansExpandColumn(row))
					{
						columnSet.Render(writer, headerStyle, this.GetTable().GetExpandColumnWidth());
					}
					else
					{
						columnSet.Render(writer, headerStyle, -1);
					}
					isFirst = false;
				}
			}
			// These three close the header row, the inner table and the header div; the nested
			// case stops here.
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			if (!nested)
			{
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			writer.Indent--;
		}

		/// <summary>
		/// Writes column headers only when the table resolves them to True. While they render,
		/// headersBeforeRow holds the row the headers precede, and it is reset to null afterwards.
		/// Column-set headers are used when they are enabled and the layout uses column sets;
		/// otherwise the a method is called with the same arguments.
		/// </summary>
		internal void RenderColumnHeaders(HtmlTextWriter writer, GridEXRow row, bool nested)
		{
			if (this.GetTable().GetColumnHeaders() == InheritableBoolean.True && this.GetTable().GetColumnHeaders() == InheritableBoolean.True)
				{
					this.GetTable().headersBeforeRow = row;
					GridEXFormatStyle headerStyle = this.GetTable().GetRenderStyles()[this.GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ")];
					if (this.GetTable().GetColumnSetHeaders() == InheritableBoolean.True && this.ChildTable.CellLayoutMode == CellLayoutMode.UseColumnSets)
					{
						RenderColumnSetHeaders(writer, headerStyle, nested, row);
					}
					else if (this.GetTable().GetColumnHeaders() == InheritableBoolean.True)
					{
						this.a(writer, headerStyle, nested, row);
					}
					this.GetTable().headersBeforeRow = null;
				}
			}

		/// <summary>
		/// Writes the table header before the column headers. columnHeadersWritten is set only for
		/// a root table, one whose ParentTable is null, so nested child tables leave the flag
		/// unchanged.
		/// </summary>
		internal void RenderHeaders(HtmlTextWriter writer, GridEXRow row, bool nested)
		{
			this.RenderTableHeader(writer, row, nested);
			RenderColumnHeaders(writer, row, nested);
			if (this.ChildTable.ParentTable == null)
			{
				this.columnHeadersWritten = true;
			}
		}

		/// <summary>
		/// Writes the total row as a fixed row only when the grid places it bottom-fixed and the
		/// table shows it. RenderFixedRow also returns without output if GetTotalRow() yields null.
		/// </summary>
		internal void RenderBottomFixedTotalRow(HtmlTextWriter writer)
		{
			if (this.Grid.TotalRowPosition == TotalRowPosition.BottomFixed && this.GetTable().IsTotalRowVisible())
			{
				this.RenderFixedRow(writer, this.Grid.GetTotalRow(), InternalGridEXObjectType.TotalRow);
			}
		}

		/// <summary>
		/// Both fixed rows apply only to a root table. The filter row is written before the new
		/// row, so when both apply the filter row comes on top. The outer test is the union of the
		/// two inner tests.
		/// </summary>
		internal void RenderTopFixedRows(HtmlTextWriter writer)
		{
			if (this.Grid.FilterMode != FilterMode.None && this.ChildTable.ParentTable == null || (this.ChildTable.ParentTable == null && this.GetTable().CanAddRows() && this.GetTable().GetInheritedNewRowPosition() == NewRowPosition.TopRow))
			{
				if (this.Grid.FilterMode != FilterMode.None && this.ChildTable.ParentTable == null)
				{
					b(writer, this.Grid.FilterRow, InternalGridEXObjectType.FilterRow);
				}
				if (this.ChildTable.ParentTable == null && this.GetTable().CanAddRows() && this.GetTable().GetInheritedNewRowPosition() == NewRowPosition.TopRow)
				{
					b(writer, this.Grid.NewRow, InternalGridEXObjectType.NewRecord);
				}
			}
		}

		/// <summary>
		/// Writes a separator first and then the row inside the fixed-row table. The type, full
		/// width and hidden horizontal overflow are left pending on the writer for the next tag
		/// begun, which here happens inside OpenFixedRowTable.
		/// </summary>
		private void RenderFixedRow(HtmlTextWriter writer, GridEXRow row, InternalGridEXObjectType objectType)
		{
			if (row == null)
			{
				return;
			}
			((IStyleClassOwner)row).SetStyleClass();
			this.RenderRowSeparator(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int)objectType).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
			this.OpenFixedRowTable(writer, false);
			row.RowControl.RenderControl(writer);
			this.CloseFixedRowTable(writer);
		}

		/// <summary>
		/// Writes a fixed row as a div wrapping a table, with the separator placed after it rather
		/// than before. Nothing is written for a null row. In right-to-left mode both the div and
		/// the table get dir="rtl", and the div does not get relative positioning.
		/// </summary>
		private void b(HtmlTextWriter writer, GridEXRow row, InternalGridEXObjectType objectType)
		{
			if (row == null)
			{
				return;
			}
			((IStyleClassOwner)row).SetStyleClass();
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int)objectType).ToString());
			writer.AddStyleAttribute("border-collapse", "collapse");
			if (!this.GetTable().GridEX.RightToLeft)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			}
			if (this.GetTable().GridEX.RightToLeft)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			if (!this.Grid.IsIE)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Left, Unit.Pixel(0).ToString());
			}
			// Only a flat, ungrouped root table with click registration allowed gets a table id of
			// the client key plus "tc", so a key of G1 gives G1tc. For non-IE browsers and IE8 it
			// also gets an explicit pixel width from GetColumnsWidth().
			if (!this.Grid.Hierarchical && this.ChildTable.ParentTable == null && this.ChildTable.Groups.Count == 0 && this.Grid.AllowRegisterOnClick())
			{
				writer.AddStyleAttribute("border-collapse", "collapse");
				writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}tc", new object[]
				{
					this.GetTable().GetClientKey()
				}));
				if (!this.Grid.IsIE || this.Grid.IsIE8)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetColumnsWidth()).ToString());
				}
			}
			if (this.GetTable().GridEX.RightToLeft)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			row.RowControl.RenderControl(writer);
			writer.RenderEndTag();
			writer.RenderEndTag();
			this.RenderRowSeparator(writer);
		}

		/// <summary>
		/// Writes a separator div holding an empty span. With a visual style, the style starts as
		/// RaisedLight and its look comes from a scheme item class, a resource class, or the
		/// resource manager filling in the style, in that order. Without one, it takes the header
		/// render style or HeaderFormatStyle and copies only a non-empty back color.
		/// </summary>
		private void RenderRowSeparator(HtmlTextWriter writer)
		{
			GridEXFormatStyle separatorStyle = null;
			if (this.GetTable().GridEX.HasVisualStyleVersion || this.GetTable().GridEX.HasDownLevelVisualStyle)
			{
				separatorStyle = new GridEXFormatStyle();
				separatorStyle.Appearance = Appearance.RaisedLight;
				if (this.GetTable().GridEX.HasSchemeItems)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Grid.SchemeItems[GridEXSchemeItem.TopRowSeparator]);
				}
				else if (this.GetTable().GridEX.HasVisualStyleVersion)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTable().GridEX.ResourceManager().a(GridEXSchemeElement.TopRowSeparator));
				}
				else
				{
					this.GetTable().GridEX.ResourceManager().a(separatorStyle, GridEXSchemeElement.TopRowSeparator);
				}
			}
			else
			{
				if (this.GetTable().GetColumnHeaders() == InheritableBoolean.True)
				{
					separatorStyle = this.GetTable().GetRenderStyles()[this.GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ")];
				}
				else
				{
					separatorStyle = this.GetTable().HeaderFormatStyle;
				}
				if (separatorStyle.BackColor != Color.Empty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(separatorStyle.BackColor));
				}
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, 8.ToString());
			// The 1px height, hidden overflow and relative position are skipped when a visual
			// style version exists, leaving the size to the class set above.
			if (!this.GetTable().GridEX.HasVisualStyleVersion)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "1px");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			}
			// The style's own attributes are added for the down-level style or when there is no
			// visual style at all, but not for the visual style version alone.
			if (this.GetTable().GridEX.HasDownLevelVisualStyle || this.GetTable().GridEX.HasVisualStyleVersion)
			{
				if (this.GetTable().GridEX.HasDownLevelVisualStyle)
				{
					separatorStyle.AddAttributesToRender(writer);
				}
			}
			else
			{
				separatorStyle.AddAttributesToRender(writer);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			separatorStyle.c(writer, false);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes an empty 18px cell with a black bottom border color. Its inner element is a div
		/// for non-IE browsers and a span for IE, and the second set of styles applies to that
		/// inner element.
		/// </summary>
		internal void l(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("border-bottom-color", "Black");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
			writer.AddStyleAttribute("border-bottom-color", "Black");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
			if (!this.Grid.IsIE)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
			}
			else
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the 18px expand and collapse cell. A click calls the client grid's
		/// DoExpandCollapse with this table's client key. The image shows the collapse picture when
		/// expanded and the expand picture otherwise, and it gets a tooltip only when
		/// PreviewRowExpandableToolTip is non-empty.
		/// </summary>
		internal void c(HtmlTextWriter writer, bool expanded)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick, string.Format("Grids['{0}'].DoExpandCollapse('{1}')/* AllowMultipleExpand */;", new object[]
			{
				this.Grid.ClientID,
				this.GetTable().GetClientKey()
			}));
			writer.AddStyleAttribute("border-bottom-color", "Black");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "bottom");
			if (!this.Grid.IsIE)
			{
				writer.AddStyleAttribute("cursor", this.Grid.BrowserSpecificValue);
			}
			if (this.GetTable().GridEX.HasVisualStyleVersion)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTable().GridEX.ResourceManager().a(GridEXSchemeElement.RowPreview));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(18).ToString());
			if (!this.Grid.IsIE)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
			}
			else
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			if (expanded)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.Grid.CollapseImageUrl);
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.Grid.ExpandImageUrl);
			}
			if (!string.IsNullOrEmpty(this.ChildTable.PreviewRowExpandableToolTip))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title, this.ChildTable.PreviewRowExpandableToolTip);
			}
			// The three end tags close the image, then the inner div or span, then the cell.
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Passes a null row to the full overload.
		/// </summary>
		internal void RenderRowHeaderCell(HtmlTextWriter writer, RowHeaderType headerType)
		{
			this.RenderRowHeaderCell(writer, headerType, null);
		}

		/// <summary>
		/// Uses the table's header render style when column headers are on; otherwise it wraps
		/// ResolveHeaderFormatStyle() in a new GridEXFormatStyle. The header counts as nested
		/// exactly when the child table has a parent table.
		/// </summary>
		internal void RenderRowHeaderCell(HtmlTextWriter writer, RowHeaderType headerType, GridEXRow row)
		{
			GridEXFormatStyle headerStyle;
			if (this.GetTable().GetColumnHeaders() == InheritableBoolean.True)
			{
				headerStyle = this.GetTable().GetRenderStyles()[this.GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ")];
			}
			else
			{
				headerStyle = new GridEXFormatStyle(this.GetTable().ResolveHeaderFormatStyle());
			}
			this.RenderRowHeader(writer, headerStyle, this.ChildTable.ParentTable != null, headerType, row);
		}
	}
}
