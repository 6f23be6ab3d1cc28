namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Collection of column that can span rows and columns
	/// </summary>
	internal partial class ColumnLayout
	{
		private int widthAdjustment;
		private int[] columnWidths = new int[] {100};		//column widths
		private int cellCount;

		internal int count = 1;
		private GridEXColumnSet[] columnSets;
		private CellSpan[,] cells;
		internal ColumnLayout[] children;

		#region " Constructors "
		internal ColumnLayout() {}

		internal ColumnLayout(GridEXTable table)
		{
			if (table.CellLayoutMode == CellLayoutMode.Default)
			{
				BuildStandard(table);
			}
			else
			{
				BuildColumnSets(table);
			}
		}
		#endregion

		#region " Instance Methods "
		private void BuildColumnSets(GridEXTable table)
		{
			// sort column sets, in order to have ordered indexes.
			GridEXColumnSet[] sortedSets = 
				new GridEXColumnSet[table.ColumnSets.Count];
			int totalColumns = 0;
			foreach (GridEXColumnSet columnSet in table.ColumnSets)
			{
				sortedSets[columnSet.bem] = columnSet;
				if (columnSet.Visible) 
				{
					totalColumns += columnSet.ColumnCount;
				}

			}
			CreateMatrix(table.ColumnSetRowCount, totalColumns);
			int start = 0;
			foreach (GridEXColumnSet columnSet in sortedSets)
			{
				if (columnSet.Visible)
				{
					for (int col = 0; col < columnSet.ColumnCount; col++)
					{
						columnSets[start + col] = columnSet;
						columnWidths[start + col] = columnSet.GetColumnWidth(col);
						for (int row = 0; row < table.ColumnSetRowCount; row++)
						{
							GridEXColumn column = columnSet[row, col];
							if (column != null && 
								((column.PrintMode == ColumnPrintMode.Default && column.Visible) || 
								 column.PrintMode == ColumnPrintMode.PrintAlways))
							{
								if (this[row, start + col] == null)
								{
									CellSpan cell = new CellSpan(column, row, start + col,
										column.m,
										column.l);
									AddCell(cell);
								}
							}
						}
					}
					start += columnSet.ColumnCount;
				}
			}
		}

		private void BuildStandard(GridEXTable table)
		{
			GridEXColumn[] ordered =
				new GridEXColumn[table.Columns.Count];
			int printedCount = 0;
			foreach (GridEXColumn column in table.Columns)
			{
				ordered[column.bbf] = column;
				if ((column.PrintMode == ColumnPrintMode.Default && column.Visible) || 
					column.PrintMode == ColumnPrintMode.PrintAlways)
				{
					printedCount++;
				}
			}
			CreateMatrix(1, printedCount);
			int index = 0;
			foreach (GridEXColumn column in ordered)
			{
				if ((column.PrintMode == ColumnPrintMode.Default && column.Visible) || 
					column.PrintMode == ColumnPrintMode.PrintAlways)
				{
					CellSpan cell = new CellSpan(column, 0, index);
					columnWidths[index] = column.bck;
					AddCell(cell);
					index++;
				}
			}
		}

		internal int ColumnCount
		{
			get
			{
				if (cells != null)
				{
					return cells.GetLength(1);
				}
				return 0;
			}
		}
		
		internal CellSpan this[int row, int col]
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

		private void CreateMatrix(int rows, int columns)
		{
			cells = new CellSpan[rows, columns];
			columnWidths = new int[columns];
			columnSets = new GridEXColumnSet[columns];
		}

		private void AddCell(CellSpan cell)
		{
			for (int row = cell.row; row <= cell.row + cell.rowSpan - 1; row++)
			{
				for (int col = cell.col; col <= cell.col + cell.colSpan - 1; col++) 
				{
					cells[row,col] = cell;
				}
			}
			cellCount++;
		}

		/// <summary>
		/// Total with of the columns plus and adjustment, if needed (to match total available panel width)
		/// </summary>
		internal int TotalWidth
		{
			get
			{
				int total = this.widthAdjustment + GetColumnsWidth(0, cells.GetLength(1) - 1);
				return total;
			}
		}

		/// <summary>
		/// Total with of the passed in columns
		/// </summary>
		/// <param name="first">The zero-based index of the first column included in the sum.</param>
		/// <param name="last">The zero-based index of the last column included in the sum.</param>
		internal int GetColumnsWidth(int first, int last)
		{
			int width = 0;
			
			for (int col = first; col <= last; col++) 
			{ 
				width += columnWidths[col]; 
			}
			
			return width;
		}

		/// <summary>
		/// Adjust the columns, if needed (to match the new width)
		/// </summary>
		/// <param name="width">The width added to the total width of the columns.</param>
		internal void AdjustWidth(int width, bool adjustAll)
		{
			a(width, GetColumnsWidth(0, ColumnCount - 1) + width, adjustAll);
		}

		private bool IsColumnBoundary(int col)
		{
			if (col == cells.GetLength(1) - 1) return true;

			for (int row = 0; row < cells.GetLength(0); row++)
			{
				if (cells[row, col] == cells[row, col + 1]) return false;
			}
			return true;
		}

		internal int GetColumnSetWidth(GridEXColumnSet columnSet)
		{
			int width = 0;
			for (int col = 0; col < cells.GetLength(1); col++)
			{
				if (columnSets[col] == columnSet)
				{
					width += columnWidths[col];
				}
			}
			return width;
		}
		#endregion
	}
}
