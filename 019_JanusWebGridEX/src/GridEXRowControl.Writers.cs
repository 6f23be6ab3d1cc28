// Writers of the row control GridEXRowControl that its row renderers share: the indent cells that stand before the cells of a
// nested row (a group indent for each parent group header, a tree-line cell for each parent record) and their
// columns, the attributes of the row's cell table, the postbacks that expand, collapse and select the row, the
// command cells of the script-less column-set layout, the cells of a column set and the group footer row.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	internal partial class GridEXRowControl
	{
		/// <summary>
		/// Whether the tree-line cell being written stands beside the row itself (true), which joins the line to
		/// the row, or beside a row below it (false), where the line only passes by.
		/// </summary>
		internal bool besideOwnRow = true;

		/// <summary>
		/// Whether the tree line ends at the row: the row is the last child of its parent record.
		/// </summary>
		internal bool treeLineEnds;

		/// <summary>
		/// The width in pixels of the table that holds the rows of a group: the row width with the group indents.
		/// </summary>
		private int GetGroupTableWidth()
		{
			return this.GetTableControl().GetGroupedRowWidth();
		}

		/// <summary>
		/// Writes the columns of the indent cells that the row's children stand behind (see WriteChildIndentCells).
		/// </summary>
		internal void WriteChildIndentColumns(HtmlTextWriter writer)
		{
			if (this.row.ParentRow != null)
			{
				this.row.ParentRow.RowControl.WriteChildIndentColumns(writer);
				if (this.row.ParentRow.RowType == RowType.Record)
				{
					this.WriteIndentColumn(writer, this.GridEX.Indent);
				}
			}
			if (this.row.RowType == RowType.GroupHeader)
			{
				this.WriteIndentColumn(writer, this.GridEX.GroupIndent);
			}
		}

		/// <summary>
		/// Writes the columns of the indent cells that stand before the row's own cells (see WriteIndentCells).
		/// </summary>
		internal void WriteIndentColumns(HtmlTextWriter writer)
		{
			if (this.row.ParentRow != null)
			{
				this.row.ParentRow.RowControl.WriteChildIndentColumns(writer);
				if (this.row.RowType == RowType.Record && this.GetTableControl().HasParentRecord(this.row))
				{
					this.WriteIndentColumn(writer, this.GridEX.Indent);
				}
			}
		}

		private void WriteIndentColumn(HtmlTextWriter writer, Unit width)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(GridEXHelper.GetUnitValue(width)).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Col);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the indent cells that the row's children stand behind: those of the row's parents, the row's own
		/// tree-line cell under a parent record (its line passes on unless the row is the last child), and a group
		/// indent when the row is a group header.
		/// </summary>
		internal void WriteChildIndentCells(HtmlTextWriter writer)
		{
			this.WriteChildIndentCells(writer, false);
		}

		private void WriteChildIndentCells(HtmlTextWriter writer, bool separator)
		{
			if (this.row.ParentRow != null)
			{
				this.row.ParentRow.RowControl.WriteChildIndentCells(writer, separator);
				if (this.row.ParentRow.RowType == RowType.Record)
				{
					this.treeLineEnds = this.GridEX.IsPagingAllowed() && this.row.ParentRow.GetLastChildRow(this.row.Table) == this.row;
					this.besideOwnRow = false;
					this.WriteTreeLineCell(writer, separator);
					this.besideOwnRow = true;
					this.treeLineEnds = false;
				}
			}
			if (this.row.RowType == RowType.GroupHeader)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(GridEXHelper.GetUnitValue(this.GridEX.GroupIndent)).ToString());
				if (separator)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(4).ToString());
					writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				if (!separator)
				{
					writer.Write("&nbsp;");
				}
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// Writes the indent cells that stand before the row's own cells: its parents' (WriteChildIndentCells), and for a record under a
		/// parent record its own tree-line cell.
		/// </summary>
		private void WriteIndentCells(HtmlTextWriter writer)
		{
			this.WriteParentIndentCells(writer, false);
			if (this.row.RowType == RowType.Record && this.GetTableControl().HasParentRecord(this.row))
			{
				this.WriteTreeLineCell(writer);
			}
		}

		/// <summary>
		/// Writes the indent cells of the row's parents (WriteChildIndentCells); on a separator row they are four pixels high.
		/// </summary>
		private void WriteParentIndentCells(HtmlTextWriter writer, bool separator)
		{
			if (this.row.ParentRow != null)
			{
				this.row.ParentRow.RowControl.WriteChildIndentCells(writer, separator);
			}
		}

		/// <summary>
		/// Writes the row's tree-line cell, an indent as wide as the grid's Indent beside a row under a parent
		/// record.
		/// </summary>
		internal void WriteTreeLineCell(HtmlTextWriter writer)
		{
			this.WriteTreeLineCell(writer, false);
		}

		/// <summary>
		/// Writes a tree-line cell. With the grid's TreeLines the cell draws the line down its middle, unless the line
		/// has ended (treeLineEnds); beside the row itself (besideOwnRow) the line turns to the row and stops there when the row is its
		/// parent's last child.
		/// </summary>
		private void WriteTreeLineCell(HtmlTextWriter writer, bool separator)
		{
			int indent = GridEXHelper.GetUnitValue(this.GridEX.Indent);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(indent).ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
			if (separator)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(4).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
			}
			else
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			if (this.GridEX.TreeLines && !this.treeLineEnds)
			{
				bool last = this.besideOwnRow && this.row.indentsBesideRow && this.row.ParentRow != null && this.GridEX.IsPagingAllowed() && this.row.ParentRow.GetLastChildRow(this.row.Table) == this.row;
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
				writer.AddStyleAttribute(HtmlTextWriterStyle.MarginLeft, Unit.Pixel(indent / 2).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(last ? 50 : 100).ToString());
				writer.AddStyleAttribute("border-left", "1px dotted gray");
				if (this.besideOwnRow && !separator)
				{
					writer.AddStyleAttribute("border-bottom", "1px dotted gray");
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.RenderEndTag();
			}
			else if (!separator)
			{
				writer.Write("&nbsp;");
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Adds the attributes of the table row that holds the row's cells: on the script-less path, when the page
		/// handles clicks on the grid, a click selects the row by postback.
		/// </summary>
		private void AddRowTableAttributes(HtmlTextWriter writer)
		{
			if (!this.GridEX.AllowRegisterOnClick() && this.GridEX.AllowRegisterServerOnClick() && !this.GridEX.IsDesignMode() && this.GridEX.Page != null && this.row.RowType == RowType.Record)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.PostBackScript(global::a.asl("ᒼᓎᓕᓎᓌᓝᓒᓘᓗᒬᓑᓊᓗᓐᓎᓍᒣ")));
			}
		}

		/// <summary>
		/// Adds the attributes of a row whose table expands its rows one by one: a double click expands or collapses
		/// the row by postback.
		/// </summary>
		private void AddExpandOnDoubleClickAttributes(HtmlTextWriter writer)
		{
			if (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.IsDesignMode() && this.GridEX.Page != null)
			{
				writer.AddAttribute("ondblclick", this.GetExpandCollapseScript(this.row.Expanded ? "COLLAPSE" : "EXPAND"));
			}
		}

		/// <summary>
		/// The client script that posts the grid back to expand ("EXPAND") or collapse ("COLLAPSE") the row.
		/// </summary>
		private string GetExpandCollapseScript(string action)
		{
			return this.PostBackScript(action == "COLLAPSE" ? global::a.asl("ᒬᓘᓕᓕᓊᓙᓜᓎᒣ") : global::a.asl("ᒮᓡᓙᓊᓗᓍᒣ"));
		}

		/// <summary>
		/// The client script that posts a command for the row back to the grid, followed by the row's id.
		/// </summary>
		private string PostBackScript(string command)
		{
			return this.GridEX.Page.ClientScript.GetPostBackEventReference(this.GridEX, command + this.row.RowID);
		}

		/// <summary>
		/// The spacer that indents the caption of a nested group header standing without its parents' indent cells:
		/// as wide as the group indent for each group level above it.
		/// </summary>
		private string GetNestedGroupCaptionSpacer(Unit groupIndent)
		{
			if (this.row.ParentRow != null || this.row.Group == null || this.row.Group.Index == 0)
			{
				return string.Empty;
			}
			return string.Format("<span style=\"display:inline-block;width:{0}\"></span>", Unit.Pixel(this.row.Group.Index * GridEXHelper.GetUnitValue(groupIndent)));
		}

		/// <summary>
		/// Writes the check box of a group header row when the table shows selectors in group rows.
		/// </summary>
		private void WriteGroupRowSelector(HtmlTextWriter writer, GridEXTable table)
		{
			if (!table.RowGroupRowSelector())
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
			if (this.row.IsChecked)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}

		/// <summary>
		/// The number, within its group, of the first record of a group header that the page shows.
		/// </summary>
		private int GetFirstRecordNumberInPage()
		{
			GridEXRow[] records = this.row.GetChildRecords(this.row.Table);
			GridEXRow[] pageRecords = this.row.GetRecordsInRows(this.GridEX.GetRowsInPage());
			return pageRecords.Length == 0 ? 0 : Array.IndexOf(records, pageRecords[0]) + 1;
		}

		/// <summary>
		/// The number, within its group, of the last record of a group header that the page shows.
		/// </summary>
		private int GetLastRecordNumberInPage()
		{
			int first = this.GetFirstRecordNumberInPage();
			return first == 0 ? 0 : first + this.row.GetRecordsInRows(this.GridEX.GetRowsInPage()).Length - 1;
		}

		/// <summary>
		/// Writes the row's cells in a column set: the set's table with the cells in the rows and order of the set's
		/// columns (GridEXColumnSet.ColumnsOrder), an empty cell where the set leaves one.
		/// </summary>
		private void WriteColumnSetCells(GridEXColumnSet columnSet, HtmlTextWriter writer, GridEXFormatStyle rowStyle)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			foreach (string token in columnSet.ColumnsOrder)
			{
				if (token == "<tr>")
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				}
				else if (token == "</tr>")
				{
					writer.RenderEndTag();
				}
				else if (token.StartsWith("<column "))
				{
					int start = token.IndexOf('"') + 1;
					int index = int.Parse(token.Substring(start, token.IndexOf('"', start) - start));
					this.Row.Cells[this.Row.Table.Columns[index]].OuputCell(writer, rowStyle);
				}
				else
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.RenderEndTag();
				}
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the command cell of a record in the script-less column-set layout: a link that deletes the row by
		/// postback when the table allows deleting.
		/// </summary>
		private void WriteRecordCommandCell(HtmlTextWriter writer, GridEXFormatStyle rowStyle)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			if (this.GetTableControl().AllowDelete && this.GridEX.Page != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.PostBackScript(global::a.asl("ᒭᓎᓕᓎᓝᓎᒣ")));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write("&times;");
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the command cell of the filter row in the script-less column-set layout: the clear-filter image,
		/// a link that removes the filters by postback.
		/// </summary>
		private void WriteFilterRowCommandCell(HtmlTextWriter writer, GridEXFormatStyle rowStyle)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			if (this.GridEX.Page != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.GridEX.Page.ClientScript.GetPostBackEventReference(this.GridEX, global::a.asl("ᒻᓎᓖᓘᓟᓎᒯᓒᓕᓝᓎᓛᒣ")));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ClearFilterImageUrl);
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes the command cell of the new row in the script-less column-set layout: the new-row image.
		/// </summary>
		private void WriteNewRowCommandCell(HtmlTextWriter writer, GridEXFormatStyle rowStyle)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.RowHeaderNewImageUrl);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Writes a group footer row: the row's attributes, the indent cells of its parents, the row header when the
		/// table shows row headers, then the footer's cells (the group totals) in the row's style.
		/// </summary>
		private void RenderGroupFooterRow(HtmlTextWriter writer)
		{
			GridEXFormatStyle formatStyle = this.RowStyle;
			this.AddAttributesToRender(writer);
			if (this.row.StyleClass != null)
			{
				if (this.GridEX.IsDesignMode() || (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.AllowRegisterServerOnClick()))
				{
					this.row.StyleClass.AddDesignStyleAttributes(writer);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			this.GetTableControl().RowBeingRendered = this.row;
			this.WriteParentIndentCells(writer, false);
			this.GetTableControl().RowBeingRendered = null;
			if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
			{
				this.GetTableControl().drawHeaderElement(writer, RowHeaderType.GroupFooter, this.row);
			}
			if (this.GetTableControl().HasColumnSetLayout())
			{
				foreach (GridEXColumnSet columnSet in this.Row.Table.ColumnSets.PRIVGETITEMS())
				{
					if (columnSet.Visible)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
						writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						this.WriteColumnSetCells(columnSet, writer, formatStyle);
						writer.RenderEndTag();
					}
				}
			}
			else
			{
				this.WriteCells(writer, formatStyle);
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Adds the row's own style, the one its FormattingRow and RowLoad handlers set (RowStyle), to the row when it
		/// holds one and the row is not selected.
		/// </summary>
		private void AddRowStyle(HtmlTextWriter writer)
		{
			if (!this.row.Selected && !this.row.RowStyle.IsEmpty)
			{
				this.row.RowStyle.AddAttributesToRender(writer);
			}
		}

		/// <summary>
		/// Adds the row-wide values of the style the row renders with: its font size and height.
		/// </summary>
		private void AddRowWideStyle(HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
			this.AddRowWideStyle(writer, formatStyle, true);
		}

		/// <summary>
		/// Adds the row-wide values of the style the row renders with: its font size and, when the table row holds
		/// the cells itself (not a nested table of them), its height.
		/// </summary>
		private void AddRowWideStyle(HtmlTextWriter writer, GridEXFormatStyle formatStyle, bool holdsCells)
		{
			if (formatStyle == null)
			{
				return;
			}
			if (!formatStyle.Font.Size.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, formatStyle.Font.Size.ToString());
			}
			if (holdsCells && !formatStyle.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, formatStyle.Height.ToString());
			}
		}

		/// <summary>
		/// Clears the controls of the row before the containers of its cell templates join it again.
		/// </summary>
		internal void ClearCellTemplateControls()
		{
			this.Controls.Clear();
		}
	}
}
