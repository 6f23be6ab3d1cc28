// Members of the table control GridEXTableControl that its parts, the row control and the style classes use: other names for the
// table it renders (GetTable(), ChildTable) and that table's grid, the row it is rendering, its row header cell, the
// table-wide border values that the cells read, and the per-rendering state the grid resets and counts with
// (alternating records, widths worked out once) and the style definitions it writes.
namespace Janus.Web.GridEX
{
	internal partial class GridEXTableControl
	{
		internal GridEXTable ChildTable
		{
			get { return this.tableOwner; }
		}

		internal GridEXTable ParentTable
		{
			get { return this.tableOwner; }
		}

		/// <summary>
		/// The grid whose table this control renders.
		/// </summary>
		internal GridEX Control
		{
			get { return this.tableOwner.GridEX; }
		}

		/// <summary>
		/// The table-wide border values that the cells read, keyed by the GridEXObjects names.
		/// </summary>
		internal System.Collections.Hashtable StyleCollObject
		{
			get { return this.Values; }
		}

		/// <summary>
		/// The table this control renders, as the row header width reads it.
		/// </summary>
		internal new GridEXTable Parent
		{
			get { return this.tableOwner; }
		}

		/// <summary>
		/// Whether the table lays its cells out in column sets.
		/// </summary>
		internal bool HasColumnSetLayout()
		{
			return this.tableOwner.HasColumnSetLayout();
		}

		/// <summary>
		/// Whether the table shows row headers: its own setting, else its parent table's, else the grid's.
		/// </summary>
		internal InheritableBoolean GetRowHeaders()
		{
			return this.tableOwner.ResolveRowHeaders();
		}

		internal GridEXTable GetTable()
		{
			return this.tableOwner;
		}

		/// <summary>
		/// Writes the table's header, the table's image and caption in the header style, when the table shows one
		/// (ResolveTableHeader); written among the rows (not nested), it takes a row of its own.
		/// </summary>
		private void RenderTableHeader(System.Web.UI.HtmlTextWriter writer, GridEXRow row, bool nested)
		{
			if (this.tableOwner.ResolveTableHeader() != InheritableBoolean.True)
			{
				return;
			}
			if (!nested)
			{
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Tr);
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
			}
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Type, ((int)InternalGridEXObjectType.TableHeader).ToString());
			if (this.Grid.HasSchemeItems)
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, this.Grid.SchemeItems[GridEXSchemeItem.TableHeader]);
			}
			else if (this.Grid.HasVisualStyleVersion)
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, this.Grid.ResourceManager().a(Janus.Web.GridEX.Internal.GridEXSchemeElement.TableHeader));
			}
			else if (this.Grid.HasDownLevelVisualStyle)
			{
				GridEXFormatStyle schemeStyle = new GridEXFormatStyle();
				this.Grid.ResourceManager().a(schemeStyle, Janus.Web.GridEX.Internal.GridEXSchemeElement.TableHeader);
				schemeStyle.AddAttributesToRender(writer);
			}
			else
			{
				this.tableOwner.ResolveTableHeaderFormatStyle().AddAttributesToRender(writer);
			}
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
			string imageUrl = this.tableOwner.GetResolvedImageUrl();
			if (!string.IsNullOrEmpty(imageUrl))
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, imageUrl);
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
				writer.RenderEndTag();
				writer.Write("&nbsp;");
			}
			writer.Write(this.tableOwner.Caption);
			writer.RenderEndTag();
			if (!nested)
			{
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// Whether the user can delete the rows of the table.
		/// </summary>
		internal bool AllowDelete
		{
			get { return this.tableOwner.CanDeleteRows(); }
		}

		/// <summary>
		/// Whether the user can edit the rows of the table.
		/// </summary>
		internal bool AllowEdit
		{
			get { return this.tableOwner.CanEditRows(); }
		}

		/// <summary>
		/// The width in pixels of a row with the indents of its groups (GroupedRowWidth).
		/// </summary>
		internal int GetGroupedRowWidth()
		{
			return this.GroupedRowWidth;
		}

		/// <summary>
		/// The width in pixels of the cells of a row (ColumnsWidth).
		/// </summary>
		internal int GetColumnsWidth()
		{
			return this.ColumnsWidth;
		}

		/// <summary>
		/// The width in pixels of a row (RowWidth).
		/// </summary>
		internal int GetRowWidth()
		{
			return this.RowWidth;
		}

		/// <summary>
		/// The row being rendered (CurrentRow).
		/// </summary>
		internal GridEXRow RowBeingRendered
		{
			get { return this.currentRow; }
			set { this.currentRow = value; }
		}

		internal void drawHeaderElement(System.Web.UI.HtmlTextWriter writer, RowHeaderType headerType, GridEXRow row)
		{
			this.RenderRowHeaderCell(writer, headerType, row);
		}

		/// <summary>
		/// Whether the column headers of the table have been written in this rendering (set for the root table when
		/// its headers are written, so its rows write them once, and for a child table that does not repeat them).
		/// </summary>
		internal bool columnHeadersWritten;

		private int alternatingCounter;

		/// <summary>
		/// The records of the table rendered so far under no parent row, which decides the alternating ones.
		/// </summary>
		internal int AlternatingCounter
		{
			get { return this.alternatingCounter; }
			set { this.alternatingCounter = value; }
		}

		/// <summary>
		/// Writes the table's records: the rows of the current page when the grid pages, else every displayed row,
		/// each through its row control with its style class, in the table that holds them.
		/// </summary>
		internal void RenderRecords(System.Web.UI.HtmlTextWriter writer)
		{
			GridEXRow[] rows = this.Grid.IsPagingAllowed() ? this.Grid.GetRowsInPage() : this.Grid.GetShownGridRows();
			this.SetRowStyleClasses(rows);
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Type, ((int)InternalGridEXObjectType.TableRows).ToString());
			if (this.Grid.RightToLeft)
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Dir, "rtl");
			}
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute("border-collapse", "collapse");
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);
			foreach (GridEXRow row in rows)
			{
				row.RowControl.RenderControl(writer);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Gives the rows their style classes before they are written, after the page has formatted each in the
		/// grid's FormattingRow event: with alternating colours every second record (the second, fourth ...) takes
		/// the alternate class; the table's format conditions then style the records they hold for.
		/// </summary>
		private void SetRowStyleClasses(GridEXRow[] rows)
		{
			int recordIndex = 0;
			foreach (GridEXRow row in rows)
			{
				if (row.RowType == RowType.Record && this.Grid.AlternatingColors)
				{
					row.IsAlternate = (recordIndex + 1) % 2 == 0;
					recordIndex++;
				}
				this.Grid.FormatRow(row);
				((IStyleClassOwner)row).SetStyleClass();
				row.ApplyFormatConditions();
			}
		}

		/// <summary>
		/// Forgets what the last rendering worked out (widths, row caches, counter), so the next one works it out
		/// again.
		/// </summary>
		internal void Reset()
		{
			this.groupedRowWidth = -1;
			this.columnsWidth = -1;
			this.rowWidth = -1;
			this.totalWidth = -1;
			this.counter = 0;
			this.columnHeadersWritten = false;
			this.primaryCache = null;
			this.secondaryCache = null;
			this.lastTableKey = null;
			this.headersAfterFooter = false;
			this.lastVisibleRow = null;
		}

		private GridEXRow lastVisibleRow;

		/// <summary>
		/// The visible row the grid rendered last, of any table: the column headers written before a row are hidden
		/// with it, or while that row is a collapsed group header.
		/// </summary>
		internal GridEXRow ParentRow
		{
			get { return this.RenderRoot.lastVisibleRow; }
		}

		internal void a(GridEXRow row)
		{
			this.RenderRoot.lastVisibleRow = row;
		}

		private string lastTableKey;

		private bool headersAfterFooter;

		/// <summary>
		/// The control that keeps the grid-wide state of a rendering: the root table's.
		/// </summary>
		private GridEXTableControl RenderRoot
		{
			get { return this.Grid.RootTable == null ? this : this.Grid.RootTable.GetTableControl(); }
		}

		/// <summary>
		/// The key of the table whose row the grid rendered last (null before the first row), so that a row of another
		/// table writes the table spacing and its table's column headers first.
		/// </summary>
		internal string GetLastRenderedTableKey()
		{
			return this.RenderRoot.lastTableKey;
		}

		internal void SetLastRenderedTableKey(string tableKey)
		{
			this.RenderRoot.lastTableKey = tableKey;
		}

		/// <summary>
		/// Whether the column headers due before a group footer are still to be written, by the next row.
		/// </summary>
		internal bool ColumnHeadersPending
		{
			get { return this.RenderRoot.headersAfterFooter; }
			set { this.RenderRoot.headersAfterFooter = value; }
		}

		/// <summary>
		/// Appends the CSS definitions of the table's styles.
		/// </summary>
		internal void WriteStyles(System.Text.StringBuilder styles)
		{
			this.AppendStyleSheetDefinitions(styles);
		}

		/// <summary>
		/// The column-header layouts registered while the table's styles are prepared, by layout type.
		/// </summary>
		private System.Collections.Hashtable columnHeaderLayouts;

		/// <summary>
		/// The table's registered classes whose parent class is the given one.
		/// </summary>
		internal Janus.Web.GridEX.Internal.InternalStyleBase[] GetStyleChildrenList(Janus.Web.GridEX.Internal.InternalStyleBase parent)
		{
			return this.tableOwner.StyleClasses.GetChildren(parent);
		}

		/// <summary>
		/// The table's registered default class for selected rows.
		/// </summary>
		internal Janus.Web.GridEX.Internal.InternalStyleBase SelectedRowStyle
		{
			get { return this.tableOwner.StyleClasses.GetFirst(StyleType.SelectedRowDefault); }
		}

		/// <summary>
		/// Whether the rows of the table carry the client handlers of the grid's script (AllowRegisterOnClick):
		/// the script, not the server, then lays out and styles them.
		/// </summary>
		internal bool RowsUseClientScript()
		{
			return this.Grid.AllowRegisterOnClick();
		}

		/// <summary>
		/// Whether the table's records expand and collapse one at a time on the server: a hierarchical grid whose
		/// table has child tables or refers to itself, rendered without the grid's script.
		/// </summary>
		internal bool ExpandRowByRow
		{
			get { return this.Grid.Hierarchical && (this.tableOwner.ChildTables.Count > 0 || this.tableOwner.IsSelfReferencing()) && !this.RowsUseClientScript(); }
		}

		/// <summary>
		/// Whether a row stands under a parent record, so a tree-line cell stands before its cells.
		/// </summary>
		internal bool HasParentRecord(GridEXRow row)
		{
			return row != null && row.ParentRow != null && row.ParentRow.RowType == RowType.Record;
		}

		/// <summary>
		/// The pixels by which the tables of a group header at the given level stand out of line in XHTML strict
		/// mode: each nested level's table is drawn one pixel to the left (MARGIN-LEFT -1px).
		/// </summary>
		internal int GetGroupHeaderOffset(int groupIndex)
		{
			return groupIndex;
		}

		/// <summary>
		/// Forgets the style classes registered for the table in the last rendering, before its styles are prepared
		/// again.
		/// </summary>
		private void ClearStyleClasses()
		{
			this.tableOwner.StyleClasses.Clear();
		}

		/// <summary>
		/// Forgets the styles the table kept among the grid's internal styles (those under keys made from the
		/// table's key), before its styles are prepared again.
		/// </summary>
		private void ClearStyles()
		{
			this.tableOwner.GetRenderStyles().RemoveTableStyles(this.tableOwner.GetClientKey());
		}

		/// <summary>
		/// Whether the first column of the table's headers also stands over the hierarchical expand column of its
		/// records (GridEXTable.GetExpandColumnWidth).
		/// </summary>
		private bool HeaderSpansExpandColumn(GridEXRow row)
		{
			return this.tableOwner.GetExpandColumnWidth() != -1;
		}

		/// <summary>
		/// Opens the block and table that hold a row written apart from the records (the total row), with the
		/// attributes queued for the block; the table is as wide as the columns when it stands for the columns.
		/// </summary>
		private void OpenFixedRowTable(System.Web.UI.HtmlTextWriter writer, bool columnsWidth)
		{
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute("border-collapse", "collapse");
			if (columnsWidth)
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(this.GetColumnsWidth()).ToString());
			}
			if (this.Grid.RightToLeft)
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Dir, "rtl");
			}
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);
		}

		/// <summary>
		/// Closes the table and block that OpenFixedRowTable(writer, columnsWidth) opened.
		/// </summary>
		private void CloseFixedRowTable(System.Web.UI.HtmlTextWriter writer)
		{
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Queues the attributes of the block that holds the column headers: the header style's back colour and,
		/// unless the headers stand inside a group's rows, the block's full width.
		/// </summary>
		private void AddColumnHeaderBlockAttributes(System.Web.UI.HtmlTextWriter writer, bool usedForGroup, GridEXFormatStyle headerStyle)
		{
			if (!usedForGroup)
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
			}
			if (headerStyle != null && !headerStyle.BackColor.IsEmpty)
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(headerStyle.BackColor));
			}
		}

		/// <summary>
		/// Queues the attributes of the column headers' table: collapsed borders and the header style's font.
		/// </summary>
		private void AddColumnHeaderTableAttributes(System.Web.UI.HtmlTextWriter writer, GridEXFormatStyle headerStyle)
		{
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BorderCollapse, "collapse");
			if (headerStyle != null && !string.IsNullOrEmpty(headerStyle.Font.Name))
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontFamily, headerStyle.Font.Name);
			}
		}

		/// <summary>
		/// The class that stands for the table's style: its registered default row class, else one made from the
		/// table's row format style.
		/// </summary>
		internal Janus.Web.GridEX.Internal.InternalStyleBase TableStyle
		{
			get
			{
				Janus.Web.GridEX.Internal.InternalStyleBase rowClass = this.tableOwner.StyleClasses.GetFirst(StyleType.RowDefault);
				return rowClass ?? new Janus.Web.GridEX.Internal.InternalStyleBase(StyleType.RowDefault, this.tableOwner.GetRowFormatStyle());
			}
		}
	}
}
