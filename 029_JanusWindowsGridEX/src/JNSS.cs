using System;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The print layout of a table's columns: a grid of cells (JNSR) with the width of each of its columns, one
	/// row for a table of columns, the table's column-set rows for a table of column sets (the visible sets side
	/// by side in their order). The layout is printed in one or more pages (Levels) side by side, each holding
	/// whole columns; the first page starts after the rows' indent.
	/// </summary>
	internal class JNSS
	{
		private JNSR[,] cells;
		private int[] columnWidths;
		private GridEXColumnSet[] columnSets;
		private int indent;
		private bool expandFarColumn;
		private JNSS[] levels;

		internal JNSS(GridEXTable table)
		{
			if (table.CellLayoutMode == CellLayoutMode.UseColumnSets)
				this.BuildColumnSets(table);
			else
				this.BuildColumns(table);
			this.levels = new JNSS[] { this };
		}

		private JNSS(int rowCount, int columnCount)
		{
			this.Initialize(rowCount, columnCount);
		}

		private void Initialize(int rowCount, int columnCount)
		{
			this.cells = new JNSR[rowCount, columnCount];
			this.columnWidths = new int[columnCount];
			this.columnSets = new GridEXColumnSet[columnCount];
		}

		// The visible columns in their order, one cell each.
		private void BuildColumns(GridEXTable table)
		{
			GridEXColumn[] columns = new GridEXColumn[table.Columns.Count];
			int count = 0;
			foreach (GridEXColumn column in table.Columns)
			{
				if (column.Visible)
					columns[count++] = column;
			}
			Array.Sort(columns, 0, count, new PositionComparer());
			this.Initialize(1, count);
			for (int i = 0; i < count; i++)
			{
				this.columnWidths[i] = columns[i].Width;
				this.AddCell(new JNSR(columns[i], 0, i, 1, 1));
			}
		}

		// The visible column sets in their order, each spreading its columns over its columns of the layout.
		private void BuildColumnSets(GridEXTable table)
		{
			GridEXColumnSet[] sets = new GridEXColumnSet[table.ColumnSets.Count];
			int setCount = 0;
			int columnCount = 0;
			foreach (GridEXColumnSet columnSet in table.ColumnSets)
			{
				if (columnSet.Visible)
				{
					sets[setCount++] = columnSet;
					columnCount += columnSet.ColumnCount;
				}
			}
			Array.Sort(sets, 0, setCount, new PositionComparer());
			int rowCount = Math.Max(1, table.ColumnSetRowCount);
			this.Initialize(rowCount, columnCount);
			int start = 0;
			for (int s = 0; s < setCount; s++)
			{
				GridEXColumnSet columnSet = sets[s];
				for (int col = 0; col < columnSet.ColumnCount; col++)
				{
					this.columnSets[start + col] = columnSet;
					this.columnWidths[start + col] = columnSet.GetColumnWidth(col);
					for (int row = 0; row < rowCount; row++)
					{
						GridEXColumn column = columnSet[row, col];
						if (column != null && column.Visible && this.cells[row, start + col] == null)
						{
							int rowSpan = Math.Max(1, Math.Min(column.RowSpan, rowCount - row));
							int columnSpan = Math.Max(1, Math.Min(column.ColumnSpan, columnSet.ColumnCount - col));
							this.AddCell(new JNSR(column, row, start + col, rowSpan, columnSpan));
						}
					}
				}
				start += columnSet.ColumnCount;
			}
		}

		private void AddCell(JNSR cell)
		{
			for (int row = cell.RLineIndex; row < cell.RLineIndex + cell.RLineSpan; row++)
			{
				for (int col = cell.ColumnIndex; col < cell.ColumnIndex + cell.ColumnSpan; col++)
				{
					this.cells[row, col] = cell;
				}
			}
		}

		/// <summary>
		/// The pages the layout is printed in, side by side.
		/// </summary>
		internal JNSS[] Levels
		{
			get { return this.levels; }
		}

		internal int LevelCount
		{
			get { return this.levels.Length; }
		}

		/// <summary>
		/// The number of columns of the layout.
		/// </summary>
		internal int Count
		{
			get { return this.cells.GetLength(1); }
		}

		/// <summary>
		/// The cell covering a row and column of the layout; null where no column is printed.
		/// </summary>
		internal JNSR GetColumnSetInfo(int row, int column)
		{
			return this.cells[row, column];
		}

		internal GridEXColumnSet GetColumnSet(int column)
		{
			return this.columnSets[column];
		}

		/// <summary>
		/// The width of the columns a column set covers in the layout.
		/// </summary>
		internal int GetColumnSetWidth(GridEXColumnSet columnSet)
		{
			int width = 0;
			for (int col = 0; col < this.Count; col++)
			{
				if (this.columnSets[col] == columnSet)
					width += this.columnWidths[col];
			}
			return width;
		}

		/// <summary>
		/// The width of the columns from first to last.
		/// </summary>
		internal int GetMinReferenceAreaAllocation(int first, int last)
		{
			int width = 0;
			for (int col = first; col <= last; col++)
				width += this.columnWidths[col];
			return width;
		}

		/// <summary>
		/// The width the layout takes on the page: its indent and all its columns.
		/// </summary>
		internal int GetReferenceAreaWidth()
		{
			return this.indent + this.GetMinReferenceAreaAllocation(0, this.Count - 1);
		}

		// Whether a page may end after a column: no cell spans it and the next one.
		private bool IsColumnBoundary(int col)
		{
			if (col == this.Count - 1)
				return true;
			for (int row = 0; row < this.cells.GetLength(0); row++)
			{
				if (this.cells[row, col] != null && this.cells[row, col] == this.cells[row, col + 1])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Prints the whole layout in one page after the indent.
		/// </summary>
		internal void SinglePage(int indent, bool expandFarColumn)
		{
			this.indent = indent;
			this.expandFarColumn = expandFarColumn;
			this.levels = new JNSS[] { this };
		}

		/// <summary>
		/// Splits the layout into pages no wider than the page width (the first after the indent), each ending
		/// where no cell spans into the next column; a page too narrow for a spanned group of columns takes the
		/// whole group. With expandFarColumn, the last column of each page grows to the page's width.
		/// </summary>
		internal void SplitPages(int indent, int pageWidth, bool expandFarColumn)
		{
			this.indent = indent;
			this.expandFarColumn = expandFarColumn;
			System.Collections.ArrayList pages = new System.Collections.ArrayList();
			int first = 0;
			while (first < this.Count)
			{
				int available = pageWidth - (pages.Count == 0 ? indent : 0);
				int width = 0;
				int last = -1;
				int groupWidth = 0;
				for (int col = first; col < this.Count; col++)
				{
					groupWidth += this.columnWidths[col];
					if (!this.IsColumnBoundary(col))
						continue;
					if (last >= first && width + groupWidth > available)
						break;
					width += groupWidth;
					groupWidth = 0;
					last = col;
				}
				JNSS page = this.CreatePage(first, last, pages.Count == 0 ? indent : 0);
				if (expandFarColumn && width < available)
					page.columnWidths[page.Count - 1] += available - width;
				pages.Add(page);
				first = last + 1;
			}
			if (pages.Count == 0)
				pages.Add(this.CreatePage(0, -1, indent));
			this.levels = (JNSS[])pages.ToArray(typeof(JNSS));
		}

		// A page of the columns from first to last, its cells placed from its first column.
		private JNSS CreatePage(int first, int last, int indent)
		{
			JNSS page = new JNSS(this.cells.GetLength(0), last - first + 1);
			page.indent = indent;
			page.levels = new JNSS[] { page };
			for (int col = first; col <= last; col++)
			{
				page.columnWidths[col - first] = this.columnWidths[col];
				page.columnSets[col - first] = this.columnSets[col];
			}
			for (int row = 0; row < this.cells.GetLength(0); row++)
			{
				for (int col = first; col <= last; col++)
				{
					JNSR cell = this.cells[row, col];
					if (cell != null && cell.RLineIndex == row && cell.ColumnIndex == col)
						page.AddCell(new JNSR(cell.Column, cell.RLineIndex, col - first, cell.RLineSpan, cell.ColumnSpan));
				}
			}
			return page;
		}

		/// <summary>
		/// Sizes the columns so that the layout, with its indent, takes the given width: the last column takes
		/// the difference when the far column is expanded, else every column grows or shrinks in proportion.
		/// </summary>
		internal void FitWidth(int width)
		{
			int columnsWidth = this.GetMinReferenceAreaAllocation(0, this.Count - 1);
			int target = width - this.indent;
			if (this.Count == 0 || columnsWidth <= 0 || target <= 0)
				return;
			if (this.expandFarColumn)
			{
				this.columnWidths[this.Count - 1] = Math.Max(1, this.columnWidths[this.Count - 1] + target - columnsWidth);
				return;
			}
			int given = 0;
			for (int col = 0; col < this.Count - 1; col++)
			{
				this.columnWidths[col] = Math.Max(1, (int)((long)this.columnWidths[col] * target / columnsWidth));
				given += this.columnWidths[col];
			}
			this.columnWidths[this.Count - 1] = Math.Max(1, target - given);
		}

		// Orders columns and column sets by their position.
		private class PositionComparer : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				return GetPosition(x).CompareTo(GetPosition(y));
			}

			private static int GetPosition(object item)
			{
				GridEXColumn column = item as GridEXColumn;
				if (column != null)
					return column.Position;
				return ((GridEXColumnSet)item).Position;
			}
		}
	}
}
