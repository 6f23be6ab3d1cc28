// The print document printing the grid, the styles the grid prints a table's items with, the size of a line of
// its font, how it draws the expand boxes of its hierarchical rows, its relayout when a table's filter changes, the
// drawing state it makes again when colours or settings change, the cell editor's focus and wheel, making a pressed
// item's cell current, the rows and cells that can be made current, the selection of a range of rows, the rows of a
// table around a position and the child control holding the focus.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The print document printing the grid, from its BeginPrint to its EndPrint; null otherwise.
		internal GridEXPrintDocument printDocument;

		// Whether the cell being edited held a change before its edit began; cancelling the edit gives the cell it back.
		private bool cellChangedBeforeEdit;

		// How a column's AutoSize measures it (ColumnAutoSizeMode; never Default).
		private ColumnAutoSizeMode columnAutoSizeMode = ColumnAutoSizeMode.AllCellsAndHeader;

		// How the current cell moves through the columns of tables laid out in column sets (ColumnSetNavigation).
		private ColumnSetNavigation columnSetNavigation = ColumnSetNavigation.Row;

		// A table's row headers and row separators: the grid's row header style with the table's.
		internal GridEXFormatStyle GetRowHeaderFormatStyle(GridEXTable table)
		{
			if (table == null)
				return new GridEXFormatStyle(this.RowHeaderFormatStyle);
			return this.RowHeaderFormatStyle.Merge(table.RowHeaderFormatStyle);
		}

		// The size of a line of text in the grid's font: its height is the least height of a row's cells.
		internal System.Drawing.Size GetDefaultFontSize()
		{
			return System.Windows.Forms.TextRenderer.MeasureText("Wg", this.Font);
		}

		private ExpandBoxStyle hierarchicalExpandBoxStyle = ExpandBoxStyle.UseVisualStyle;
		private System.Drawing.Image treeExpandGlyph;
		private System.Drawing.Image treeCollapseGlyph;

		/// <summary>
		/// Gets or sets how the expand boxes of hierarchical and self-referencing rows are drawn.
		/// </summary>
		[System.ComponentModel.DefaultValue(ExpandBoxStyle.UseVisualStyle)]
		public ExpandBoxStyle HierarchicalExpandBoxStyle
		{
			get { return this.hierarchicalExpandBoxStyle; }
			set
			{
				if (this.hierarchicalExpandBoxStyle != value)
				{
					this.hierarchicalExpandBoxStyle = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the glyphs of the expand boxes when HierarchicalExpandBoxStyle is UseCustomGlyph.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public System.Drawing.Image TreeExpandGlyph
		{
			get { return this.treeExpandGlyph; }
			set
			{
				this.treeExpandGlyph = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		public System.Drawing.Image TreeCollapseGlyph
		{
			get { return this.treeCollapseGlyph; }
			set
			{
				this.treeCollapseGlyph = value;
				this.Invalidate();
			}
		}

		// A table's filter condition changed: the grid lays its rows out again.
		internal void FilterApply(GridEXTable table)
		{
			this.Relayout();
		}

		// Drops the drawing state made from colours and settings (the style's drawing styles and painters, the tables'
		// grid-line pens), which is made again as the grid paints; the grid is repainted.
		internal void W()
		{
			if (this.ControlStyle != null)
				this.ControlStyle.RefreshStyles();
			if (this.RootTable != null)
				this.RootTable.DisposeResources();
			this.Invalidate();
		}

		// The cell editor's focus moving in or out: the grid shows its focused or unfocused state as its own focus does.
		private void OnEditorFocusChange(object sender, System.EventArgs e)
		{
			if (this.ContainsFocus)
				this.BrowseStateForward();
			else
				this.BrowseStateBackward();
		}

		// The cell editor's wheel turns are raised as the grid's own, in the grid's coordinates.
		private void OnEditorMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseWheel(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((System.Windows.Forms.Control)sender, this, e));
		}

		// Makes an item's row and column the current cell; false when the move is refused.
		internal bool a(Janus.Windows.GridEX.Internal.LayoutItem item, bool invalidate)
		{
			if (item.LayoutRow == null || item.LayoutRow.GridEXRow == null)
				return false;
			return this.moveCurrentCell(item.LayoutRow.GridEXRow.Position, item.Column, invalidate);
		}

		// Makes the selection the rows from one position to another, either way round; with sameTable only the rows of
		// the current table. Like SelectCurrentRowOnly, it raises one SelectionChanged when xy is set.
		private void a(int fromPosition, int toPosition, bool sameTable)
		{
			suppressSelectionChanged = true;
			this.ClearSelectedRows();
			for (int position = System.Math.Min(fromPosition, toPosition); position <= System.Math.Max(fromPosition, toPosition); position++)
			{
				if (!sameTable || (this.IsValidRowPosition(position) && this.GetRow(position).Table == this.CurrentTable))
					this.TryAddSelectedRow(position);
			}
			if (xy)
				this.OnSelectionChanged(System.EventArgs.Empty);
			suppressSelectionChanged = false;
		}

		// Whether the row at a position, or its cell in a column, can be made current: the row when the position
		// holds one, a cell when its column's cells are selectable in that kind of row; a press on the check box of
		// a check box column counts as selecting its cell.
		private bool a(int position, GridEXColumn column, bool touchingCheckBox)
		{
			if (!this.IsValidRowPosition(position))
				return false;
			GridEXRow row = this.GetRow(position);
			if (row == null)
				return false;
			if (column == null)
				return true;
			return IsSelectableCell(row, column) || (touchingCheckBox && column.ColumnType == ColumnType.CheckBox && column.Visible);
		}

		// The child control (the cell editor or the record navigator) that holds the focus within the grid, null when
		// the grid itself or nothing in it does. Setting a control focuses it; setting null gives the focus back to the
		// grid when a child of it holds the focus.
		private System.Windows.Forms.Control ActiveControl
		{
			get
			{
				foreach (System.Windows.Forms.Control child in this.Controls)
				{
					if (child.ContainsFocus)
						return child;
				}
				return null;
			}
			set
			{
				if (value != null)
					value.Focus();
				else if (this.ActiveControl != null)
					this.Focus();
			}
		}

		// The data row of the first row after a position that belongs to a table; null when none follows.
		private Janus.Data.JanusRow a(int position, GridEXTable table)
		{
			for (int next = position + 1; next < this.RowCount; next++)
			{
				GridEXRow row = this.GetRow(next);
				if (row != null && row.Table == table)
					return row.GetJanusRow();
			}
			return null;
		}

		// The data row of the last row before a position that belongs to a table; null when none comes before.
		private Janus.Data.JanusRow b(int position, GridEXTable table)
		{
			for (int previous = position - 1; previous >= 0; previous--)
			{
				GridEXRow row = this.GetRow(previous);
				if (row != null && row.Table == table)
					return row.GetJanusRow();
			}
			return null;
		}

		// Keeps the point a header was pressed at (headerPressPoint), where its drag image is grabbed.
		private void SetDragStartPoint(int x, int y)
		{
			this.headerPressPoint = new System.Drawing.Point(x, y);
		}

		// The horizontal scroll position of the next column, the counterpart of GetPreviousColumnScrollPosition: the
		// start of the first scrollable column header that begins past horizontalScrollOffset, less the frozen part; 20 pixels on from horizontalScrollOffset
		// when no header follows.
		private int GetNextColumnScrollPosition()
		{
			int position = -1;
			if (this.RootTable != null)
			{
				System.Drawing.Graphics g = this.CreateGraphics();
				GridEXFormatStyle style = this.GetHeaderFormatStyle(this.RootTable);
				Janus.Windows.GridEX.Internal.LayoutRowInfo rl = this.RootTable.Layout(g, (Janus.Data.JanusRow)null, (Janus.Data.JanusRow)null, style, this.GetFrozenColumnCount(), true);
				int offset = this.GetFrozenWidth(rl);
				foreach (Janus.Windows.GridEX.Internal.LayoutItem co in rl.items)
				{
					if ((co.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader || co.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.EmptyHeader) && co.Scrollable)
					{
						int x = co.GetBounds().X - offset;
						if (x > this.horizontalScrollOffset && (position == -1 || x < position))
							position = x;
					}
				}
				g.Dispose();
			}
			return position == -1 ? this.horizontalScrollOffset + 20 : position;
		}
	}
}
