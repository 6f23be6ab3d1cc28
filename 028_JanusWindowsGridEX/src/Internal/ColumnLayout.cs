/*
 * Lays the columns of a GridEXTable out as a grid of LayoutCell slots. It builds the grid either
 * from the table's column sets, with one grid column per set column and ColumnSetRowCount rows, or
 * from the plain column list in a single row. Each build first calls Initialize to size the grid
 * and its matching per-column width and column-set arrays, then fills them in display order.
 * AddCell stores one cell reference in every slot the cell covers, and IsColumnBoundary and the
 * GetCell check use this to recognise merged slots.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Janus.Windows.GridEX.Internal
{
	[DefaultMember("Item")]
	internal partial class ColumnLayout
	{
		private int indent;

		private int cellCount;

		private GridEXColumnSet[] columnSets;

		/// <summary>
		/// A cell spanning several slots appears as the same reference in each of them.
		/// </summary>
		private LayoutCell[,] cells;

		internal ColumnLayout[] children;

		private int[] columnWidths;

		internal int index;

		private void BuildFromColumnSets(GridEXTable table)
		{
			GridEXColumnSet[] array = new GridEXColumnSet[table.ColumnSets.Count];
			int num = 0;
			foreach (GridEXColumnSet gridEXColumnSet in table.ColumnSets)
			{
				// Storing each set at slot ph orders the sets by that value rather than by
				// collection order.
				array[gridEXColumnSet.ph] = gridEXColumnSet;
				if (gridEXColumnSet.Visible)
				{
					num += gridEXColumnSet.ColumnCount;
				}
			}
			this.Initialize(table.ColumnSetRowCount, num);
			int num2 = 0;
			for (int i = 0; i < array.Length; i++)
			{
				GridEXColumnSet gridEXColumnSet = array[i];
				if (gridEXColumnSet.Visible)
				{
					for (int j = 0; j < gridEXColumnSet.ColumnCount; j++)
					{
						// num2 is the first grid column of the current set, so sets of 2 and 3
						// columns take grid columns 0-1 and 2-4.
						this.columnSets[num2 + j] = gridEXColumnSet;
						this.columnWidths[num2 + j] = gridEXColumnSet.GetColumnWidth(j);
						for (int k = 0; k < table.ColumnSetRowCount; k++)
						{
							GridEXColumn gridEXColumn = gridEXColumnSet[k, j];
							// A column prints when it is Default and visible, or when it is
							// PrintAlways. A slot already filled by an earlier spanning cell is
							// skipped.
							if (gridEXColumn != null && ((gridEXColumn.PrintMode == ColumnPrintMode.Default && gridEXColumn.Visible) || gridEXColumn.PrintMode == ColumnPrintMode.PrintAlways) && this.GetCell(k, num2 + j) == null)
							{
								LayoutCell cell = new LayoutCell(gridEXColumn, k, num2 + j, gridEXColumn.a1, gridEXColumn.a0);
								this.AddCell(cell);
							}
						}
					}
					num2 += gridEXColumnSet.ColumnCount;
				}
			}
		}

		private void BuildFromColumns(GridEXTable table)
		{
			GridEXColumn[] array = new GridEXColumn[table.Columns.Count];
			int num = 0;
			foreach (GridEXColumn gridEXColumn in table.Columns)
			{
				array[gridEXColumn.od] = gridEXColumn;
				if ((gridEXColumn.PrintMode == ColumnPrintMode.Default && gridEXColumn.Visible) || gridEXColumn.PrintMode == ColumnPrintMode.PrintAlways)
				{
					num++;
				}
			}
			// Uses one row, with one grid column per printable column, ordered by od.
			this.Initialize(1, num);
			int num2 = 0;
			for (int i = 0; i < array.Length; i++)
			{
				GridEXColumn gridEXColumn = array[i];
				if ((gridEXColumn.PrintMode == ColumnPrintMode.Default && gridEXColumn.Visible) || gridEXColumn.PrintMode == ColumnPrintMode.PrintAlways)
				{
					LayoutCell cell = new LayoutCell(gridEXColumn, 0, num2);
					this.columnWidths[num2] = gridEXColumn.au;
					this.AddCell(cell);
					num2++;
				}
			}
		}

		[SpecialName]
		internal int GetColumnCount()
		{
			int result;
			// Returns zero before either build has run.
			if (this.cells != null)
			{
				result = this.cells.GetLength(1);
			}
			else
			{
				result = 0;
			}
			return result;
		}

		[SpecialName]
		internal LayoutCell GetCell(int row, int column)
		{
			return this.cells[row, column];
		}

		internal GridEXColumnSet GetColumnSet(int column)
		{
			return this.columnSets[column];
		}

		private void Initialize(int rowCount, int columnCount)
		{
			this.cells = new LayoutCell[rowCount, columnCount];
			this.columnWidths = new int[columnCount];
			this.columnSets = new GridEXColumnSet[columnCount];
		}

		private void AddCell(LayoutCell cell)
		{
			for (int i = cell.row; i < cell.row + cell.rowSpan; i++)
			{
				for (int j = cell.column; j < cell.column + cell.columnSpan; j++)
				{
					this.cells[i, j] = cell;
				}
			}
			this.cellCount++;
		}

		[SpecialName]
		internal int GetTotalWidth()
		{
			// With no columns, GetWidth(0, -1) adds nothing, so the result is only indent.
			return this.indent + this.GetWidth(0, this.cells.GetLength(1) - 1);
		}

		internal int GetWidth(int firstColumn, int lastColumn)
		{
			int num = 0;
			// Both ends are inclusive, so widths 50, 80, 40 give GetWidth(1, 2) = 120.
			for (int i = firstColumn; i <= lastColumn; i++)
			{
				num += this.columnWidths[i];
			}
			return num;
		}

		internal void Expand(int amount, bool flag)
		{
			// The second argument is the current total plus amount, for example 170 + 30 = 200.
			this.a(amount, this.GetWidth(0, this.GetColumnCount() - 1) + amount, flag);
		}

		private bool IsColumnBoundary(int column)
		{
			bool result;
			// The last column always ends a cell.
			if (column == this.cells.GetLength(1) - 1)
			{
				result = true;
			}
			else
			{
				for (int i = 0; i < this.cells.GetLength(0); i++)
				{
					// The same reference in both columns of any row means a cell spans the gap.
					if (this.cells[i, column] == this.cells[i, column + 1])
					{
						result = false;
						return result;
					}
				}
				result = true;
			}
			return result;
		}

		internal int GetColumnSetWidth(GridEXColumnSet columnSet)
		{
			int num = 0;
			for (int i = 0; i < this.cells.GetLength(1); i++)
			{
				// Matches by reference and sums every grid column taken from that set.
				if ((object)this.columnSets[i] == (object)columnSet)
				{
					num += this.columnWidths[i];
				}
			}
			return num;
		}
	}
}
