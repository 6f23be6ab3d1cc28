// The print layout of a table's columns. The table's layout holds the pages (Levels) that its columns are split on
// when they do not fit the page's width; each page holds its page columns (a table column, or a column of a column
// set), their widths and the header cells placed on them by header row and page column.
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal class ColumnPrintLayout
	{
		private readonly GridEXTable table;
		private ColumnPrintLayout[] levels = new ColumnPrintLayout[0];

		// A page's columns: their widths and column sets, the cells by header row and column, and the indent left of
		// its first column.
		private int[] widths = new int[0];
		private GridEXColumnSet[] columnSets = new GridEXColumnSet[0];
		private PrintHeaderCell[,] cells = new PrintHeaderCell[0, 0];
		private int indent;
		private bool expandFarColumn;

		internal ColumnPrintLayout(GridEXTable table)
		{
			this.table = table;
		}

		internal ColumnPrintLayout[] Levels
		{
			get { return this.levels; }
		}

		internal int LevelCount
		{
			get { return this.levels.Length; }
		}

		// The number of the page's columns.
		internal int Count
		{
			get { return this.widths.Length; }
		}

		internal int a()
		{
			return this.Count;
		}

		// The cell at a header row and page column; null where no column stands.
		internal PrintHeaderCell GetColumnSetInfo(int row, int column)
		{
			if (row < 0 || column < 0 || row >= this.cells.GetLength(0) || column >= this.cells.GetLength(1))
				return null;
			return this.cells[row, column];
		}

		// The column set of a page column (null when the table does not use column sets).
		internal GridEXColumnSet GetColumnSet(int column)
		{
			return this.columnSets[column];
		}

		// The width of a column set on the page.
		internal int GetColumnSetWidth(GridEXColumnSet columnSet)
		{
			int width = 0;
			for (int i = 0; i < this.widths.Length; i++)
			{
				if (this.columnSets[i] == columnSet)
					width += this.widths[i];
			}
			return width;
		}

		// The width of the page columns from first to last.
		internal int GetMinReferenceAreaAllocation(int first, int last)
		{
			int width = 0;
			for (int i = Math.Max(first, 0); i <= last && i < this.widths.Length; i++)
				width += this.widths[i];
			return width;
		}

		internal int GetReferenceAreaWidth()
		{
			return this.indent + this.GetMinReferenceAreaAllocation(0, this.widths.Length - 1);
		}

		// Fits the page's columns to a width: the far column takes what is left over when it expands, otherwise every
		// column is scaled.
		internal void FitToWidth(int width)
		{
			int available = width - this.indent;
			int total = this.GetMinReferenceAreaAllocation(0, this.widths.Length - 1);
			if (this.widths.Length == 0 || total <= 0 || available <= 0 || total == available)
				return;
			if (this.expandFarColumn && total < available)
			{
				this.widths[this.widths.Length - 1] += available - total;
				return;
			}
			int used = 0;
			for (int i = 0; i < this.widths.Length - 1; i++)
			{
				this.widths[i] = (int)((long)this.widths[i] * available / total);
				used += this.widths[i];
			}
			this.widths[this.widths.Length - 1] = available - used;
		}

		// Lays the table's columns on one page.
		internal void LayoutOnePage(int indent, bool expandFarColumn)
		{
			ArrayList groups = this.GetColumnGroups();
			this.levels = new ColumnPrintLayout[] { this.CreatePage(groups, 0, groups.Count, indent, expandFarColumn) };
		}

		// Lays the table's columns on as many pages of the given width as they need: a column set stays on one page,
		// the first page starts after the indent, and the far column of each page expands to the page's width when
		// asked to.
		internal void LayoutPages(int indent, int pageWidth, bool expandFarColumn)
		{
			ArrayList groups = this.GetColumnGroups();
			ArrayList pages = new ArrayList();
			int start = 0;
			while (start < groups.Count)
			{
				int pageIndent = pages.Count == 0 ? indent : 0;
				int width = pageIndent;
				int end = start;
				while (end < groups.Count && (end == start || width + ((ColumnGroup)groups[end]).Width <= pageWidth))
				{
					width += ((ColumnGroup)groups[end]).Width;
					end++;
				}
				ColumnPrintLayout page = this.CreatePage(groups, start, end, pageIndent, expandFarColumn);
				if (expandFarColumn)
					page.FitToWidth(pageWidth);
				pages.Add(page);
				start = end;
			}
			this.levels = (ColumnPrintLayout[])pages.ToArray(typeof(ColumnPrintLayout));
		}

		private ColumnPrintLayout CreatePage(ArrayList groups, int start, int end, int indent, bool expandFarColumn)
		{
			ColumnPrintLayout page = new ColumnPrintLayout(this.table);
			page.indent = indent;
			page.expandFarColumn = expandFarColumn;
			int columnCount = 0;
			for (int i = start; i < end; i++)
				columnCount += ((ColumnGroup)groups[i]).Widths.Length;
			// Plain columns have one header row; column sets have the table's ColumnSetRowCount.
			int rowCount = this.table.CellLayoutMode == CellLayoutMode.UseColumnSets ? Math.Max(this.table.ColumnSetRowCount, 1) : 1;
			page.widths = new int[columnCount];
			page.columnSets = new GridEXColumnSet[columnCount];
			page.cells = new PrintHeaderCell[rowCount, columnCount];
			int left = 0;
			for (int i = start; i < end; i++)
			{
				ColumnGroup group = (ColumnGroup)groups[i];
				for (int j = 0; j < group.Widths.Length; j++)
				{
					page.widths[left + j] = group.Widths[j];
					page.columnSets[left + j] = group.ColumnSet;
				}
				if (group.ColumnSet == null)
				{
					for (int row = 0; row < rowCount; row++)
						page.cells[row, left] = new PrintHeaderCell(group.Column, 0, left, rowCount, 1);
				}
				else
				{
					for (int row = 0; row < rowCount; row++)
					{
						for (int column = 0; column < group.Widths.Length; column++)
						{
							GridEXColumn gridColumn = group.ColumnSet[row, column];
							if (gridColumn == null || !gridColumn.Visible)
								continue;
							int rowSpan = Math.Min(gridColumn.RowSpan, rowCount - gridColumn.RowIndex);
							int columnSpan = Math.Min(gridColumn.ColumnSpan, group.Widths.Length - gridColumn.ColumnIndex);
							page.cells[row, left + column] = new PrintHeaderCell(gridColumn, gridColumn.RowIndex, left + gridColumn.ColumnIndex, rowSpan, columnSpan);
						}
					}
				}
				left += group.Widths.Length;
			}
			return page;
		}

		// The table's shown columns, or its shown column sets, in their order.
		private ArrayList GetColumnGroups()
		{
			ArrayList groups = new ArrayList();
			if (this.table.CellLayoutMode == CellLayoutMode.UseColumnSets)
			{
				ArrayList sets = new ArrayList();
				for (int i = 0; i < this.table.ColumnSets.Count; i++)
				{
					if (this.table.ColumnSets[i].Visible)
						sets.Add(this.table.ColumnSets[i]);
				}
				sets.Sort(new PositionComparer());
				foreach (GridEXColumnSet columnSet in sets)
				{
					int[] setWidths = new int[columnSet.ColumnCount];
					for (int i = 0; i < setWidths.Length; i++)
						setWidths[i] = columnSet.GetColumnWidth(i);
					groups.Add(new ColumnGroup(null, columnSet, setWidths));
				}
			}
			else
			{
				ArrayList columns = new ArrayList();
				for (int i = 0; i < this.table.Columns.Count; i++)
				{
					if (this.table.Columns[i].Visible)
						columns.Add(this.table.Columns[i]);
				}
				columns.Sort(new PositionComparer());
				foreach (GridEXColumn column in columns)
					groups.Add(new ColumnGroup(column, null, new int[] { column.Width }));
			}
			return groups;
		}

		// A table column, or a column set with its columns' widths, laid out as one piece.
		private class ColumnGroup
		{
			internal readonly GridEXColumn Column;
			internal readonly GridEXColumnSet ColumnSet;
			internal readonly int[] Widths;

			internal ColumnGroup(GridEXColumn column, GridEXColumnSet columnSet, int[] widths)
			{
				this.Column = column;
				this.ColumnSet = columnSet;
				this.Widths = widths;
			}

			internal int Width
			{
				get
				{
					int width = 0;
					foreach (int w in this.Widths)
						width += w;
					return width;
				}
			}
		}

		private class PositionComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				int px = x is GridEXColumn ? ((GridEXColumn)x).Position : ((GridEXColumnSet)x).Position;
				int py = y is GridEXColumn ? ((GridEXColumn)y).Position : ((GridEXColumnSet)y).Position;
				return px.CompareTo(py);
			}
		}
	}
}
