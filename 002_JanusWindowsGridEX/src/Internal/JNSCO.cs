/*
 * Builds the cell grid used to lay out a table's columns. In Module mode it makes one row with one
 * cell per printable column, ordered by bja. Otherwise it places the visible column sets side by
 * side across ColumnSetRowCount rows, ordered by bml. A spanning cell is stored at every position
 * it covers. Each grid column keeps a width and, for column sets, its owning set. Widths are
 * summed by GetWidth, TotalWidth and GetColumnSetWidth.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal partial class JNSCO
	{
		private int leftOffset;
		private int cellCount;
		/// <summary>
		/// This placeholder is replaced by Allocate in either build path.
		/// </summary>
		private int[] columnWidths = {100};
		private GridEXColumnSet[] columnSets;
		private JNSCN[,] cells;
		internal JNSCO[] childLayouts;
		internal int count = 1;

		internal JNSCO()
		{
		}

		internal JNSCO(GridEXTable table)
		{
			if (table.CellLayoutMode == CellLayoutMode.Module)
				BuildFromColumns(table);
			else
				BuildFromColumnSets(table);
		}

		private void BuildFromColumnSets(GridEXTable table)
		{
			GridEXColumnSet[] sets = new GridEXColumnSet[table.ColumnSets.Count];
			int totalColumns = 0;
			// Each set goes into the array slot given by bml, so the loop below walks the sets in
			// that order. Only visible sets add their columns to the grid width.
			foreach (GridEXColumnSet item in table.ColumnSets)
			{
				sets[item.bml] = item;
				if (item.Visible)
					totalColumns += item.ColumnCount;
			}
			Allocate(table.ColumnSetRowCount, totalColumns);
			int start = 0;
			for (int i = 0; i < sets.Length; i++)
			{
				GridEXColumnSet set = sets[i];
				if (set.Visible)
				{
					for (int col = 0; col < set.ColumnCount; col++)
					{
						columnSets[start + col] = set;
						columnWidths[start + col] = set.GetColumnWidth(col);
						for (int row = 0; row < table.ColumnSetRowCount; row++)
						{
							GridEXColumn column = set[row, col];
							if (column != null)
							{
								// A column is printable when its PrintMode is VisibleOnly and it
								// is visible, or when it is PrintAlways.
								if ((column.PrintMode == ColumnPrintMode.VisibleOnly && column.Visible) ||
									column.PrintMode == ColumnPrintMode.PrintAlways)
								{
									// Skips positions already covered by an earlier spanning cell,
									// so a spanning column is not added again at each covered
									// position.
									if (this[row, start + col] == null)
									{
										JNSCN cell = new JNSCN(column, row, start + col, column.m, column.l);
										AddCell(cell);
									}
								}
							}
						}
					}
					// Advances the offset so the next visible set starts right after this one's
					// columns.
					start += set.ColumnCount;
				}
			}
		}

		private void BuildFromColumns(GridEXTable table)
		{
			GridEXColumn[] columns = new GridEXColumn[table.Columns.Count];
			int printedColumns = 0;
			foreach (GridEXColumn item in table.Columns)
			{
				columns[item.bja] = item;
				if ((item.PrintMode == ColumnPrintMode.VisibleOnly && item.Visible) ||
					item.PrintMode == ColumnPrintMode.PrintAlways)
				{
					printedColumns++;
				}
			}
			Allocate(1, printedColumns);
			int index = 0;
			for (int i = 0; i < columns.Length; i++)
			{
				GridEXColumn column = columns[i];
				if ((column.PrintMode == ColumnPrintMode.VisibleOnly && column.Visible) ||
					column.PrintMode == ColumnPrintMode.PrintAlways)
				{
					JNSCN cell = new JNSCN(column, 0, index);
					columnWidths[index] = column.bkg;
					AddCell(cell);
					index++;
				}
			}
		}

		#region Properties
		/// <summary>
		/// Returns 0 before any grid is allocated, as with the parameterless constructor.
		/// </summary>
		internal int ColumnCount
		{
			get
			{
				if (cells != null)
					return cells.GetLength(1);
				return 0;
			}
		}

		internal JNSCN this[int row, int col]
		{
			get
			{
				return cells[row, col];
			}
		}

		internal GridEXColumnSet GetColumnSet(int index)
		{
			return columnSets[index];
		}

		private void Allocate(int rows, int cols)
		{
			cells = new JNSCN[rows, cols];
			columnWidths = new int[cols];
			columnSets = new GridEXColumnSet[cols];
		}

		/// <summary>
		/// Writes the same cell reference into every position it spans. For example, row 0, col 2
		/// with rowSpan 2 fills [0,2] and [1,2]. cellCount counts cells, not positions.
		/// </summary>
		private void AddCell(JNSCN cell)
		{
			for (int row = cell.row; row < cell.row + cell.rowSpan; row++)
			{
				for (int col = cell.col; col < cell.col + cell.colSpan; col++)
				{
					cells[row, col] = cell;
				}
			}
			cellCount++;
		}

		internal int TotalWidth
		{
			get
			{
				return leftOffset + GetWidth(0, cells.GetLength(1) - 1);
			}
		}
		#endregion

		internal int GetWidth(int first, int last)
		{
			int width = 0;
			for (int i = first; i <= last; i++)
			{
				width += columnWidths[i];
			}
			return width;
		}

		#region Public Methods

		internal void Arrange(int left, bool flag)
		{
			a(left, GetWidth(0, ColumnCount - 1) + left, flag);
		}

		/// <summary>
		/// True when no row has one cell covering both col and col+1. The last grid column is
		/// always an edge.
		/// </summary>
		private bool IsColumnEdge(int col)
		{
			if (col == cells.GetLength(1) - 1)
				return true;
			for (int row = 0; row < cells.GetLength(0); row++)
			{
				if (cells[row, col] == cells[row, col + 1])
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Sums the widths of grid columns owned by the set. In Module mode no owners are recorded,
		/// so the result is 0.
		/// </summary>
		internal int GetColumnSetWidth(GridEXColumnSet set)
		{
			int width = 0;
			for (int i = 0; i < cells.GetLength(1); i++)
			{
				if (columnSets[i] == set)
				{
					width += columnWidths[i];
				}
			}
			return width;
		}
	}
}
