/*
 * Builds a grid of LayoutCell objects (one row per column-set row, or a single row) with a width
 * and an owning column set for each grid column, so callers can measure the layout. A build method
 * first counts the columns it will lay out. It then calls Allocate to size the grid and the
 * parallel arrays, and fills them through AddCell. The width queries and the indexer read those
 * arrays afterwards.
 */
using System;

namespace Janus.Windows.GridEX.Internal
{
	internal partial class ColumnLayout
	{
		/// <summary>
		/// Lays visible column sets side by side, each taking ColumnCount grid columns, in qp order
		/// rather than collection order; hidden sets add no columns.
		/// </summary>
		private void BuildFromColumnSets(GridEXTable table)
		{
			GridEXColumnSet[] array = new GridEXColumnSet[table.ColumnSets.Count];
			int num = 0;
			foreach (GridEXColumnSet gridEXColumnSet in table.ColumnSets)
			{
				array[gridEXColumnSet.qp] = gridEXColumnSet;
				if (gridEXColumnSet.Visible)
				{
					num += gridEXColumnSet.ColumnCount;
				}
			}
			this.Allocate(table.ColumnSetRowCount, num);
			int num2 = 0;
			int num3 = 0;
			while (num3 < array.Length)
			{
				GridEXColumnSet gridEXColumnSet2 = array[num3];
				if (gridEXColumnSet2.Visible)
				{
					int num4 = 0;
					while (num4 < gridEXColumnSet2.ColumnCount)
					{
						this.columnSets[num2 + num4] = gridEXColumnSet2;
						this.columnWidths[num2 + num4] = gridEXColumnSet2.GetColumnWidth(num4);
						int num5 = 0;
						while (num5 < table.ColumnSetRowCount)
						{
							GridEXColumn gridEXColumn = gridEXColumnSet2[num5, num4];
							// A column is placed only if it prints (PrintAlways, or PrintIfVisible
							// while Visible) and its slot is still empty, so a cell that AddCell
							// spread over several slots is not overwritten.
							if (gridEXColumn != null && ((gridEXColumn.PrintMode == ColumnPrintMode.PrintIfVisible && gridEXColumn.Visible) || gridEXColumn.PrintMode == ColumnPrintMode.PrintAlways) && this[num5, num2 + num4] == null)
							{
								LayoutCell cell = new LayoutCell(gridEXColumn, num5, num2 + num4, gridEXColumn.bk, gridEXColumn.bj);
								this.AddCell(cell);
							}
							num5++;
						}
						num4++;
					}
					num2 += gridEXColumnSet2.ColumnCount;
				}
				num3++;
			}
		}

		/// <summary>
		/// Lays every printable column in one row, in af order, each taking one grid column whose
		/// width is bd.
		/// </summary>
		private void BuildFromColumns(GridEXTable table)
		{
			GridEXColumn[] array = new GridEXColumn[table.Columns.Count];
			int num = 0;
			foreach (GridEXColumn gridEXColumn in table.Columns)
			{
				array[gridEXColumn.af] = gridEXColumn;
				if ((gridEXColumn.PrintMode == ColumnPrintMode.PrintIfVisible && gridEXColumn.Visible) || gridEXColumn.PrintMode == ColumnPrintMode.PrintAlways)
				{
					num++;
				}
			}
			this.Allocate(1, num);
			int num2 = 0;
			int num3 = 0;
			while (num3 < array.Length)
			{
				GridEXColumn gridEXColumn2 = array[num3];
				if ((gridEXColumn2.PrintMode == ColumnPrintMode.PrintIfVisible && gridEXColumn2.Visible) || gridEXColumn2.PrintMode == ColumnPrintMode.PrintAlways)
				{
					LayoutCell cell = new LayoutCell(gridEXColumn2, 0, num2);
					this.columnWidths[num2] = gridEXColumn2.bd;
					this.AddCell(cell);
					num2++;
				}
				num3++;
			}
		}

		internal int ColumnCount
		{
			get
			{
				if (this.cells != null)
				{
					return this.cells.GetLength(1);
				}
				return 0;
			}
		}

		internal LayoutCell this[int row, int column]
		{
			get
			{
				return this.cells[row, column];
			}
		}

		internal GridEXColumnSet GetColumnSet(int column)
		{
			return this.columnSets[column];
		}

		/// <summary>
		/// Must run before AddCell or any width query; it replaces any earlier grid, and
		/// columnWidths and columnSets stay parallel to the grid's columns.
		/// </summary>
		private void Allocate(int rowCount, int columnCount)
		{
			this.cells = new LayoutCell[rowCount, columnCount];
			this.columnWidths = new int[columnCount];
			this.columnSets = new GridEXColumnSet[columnCount];
		}

		/// <summary>
		/// Stores the same cell in every slot its RowSpan and ColumnSpan cover, so cellCount counts
		/// cells, not slots.
		/// </summary>
		private void AddCell(LayoutCell cell)
		{
			for (int i = cell.RowIndex; i < cell.RowIndex + cell.RowSpan; i++)
			{
				for (int j = cell.ColumnIndex; j < cell.ColumnIndex + cell.ColumnSpan; j++)
				{
					this.cells[i, j] = cell;
				}
			}
			this.cellCount++;
		}

		internal int TotalWidth
		{
			get
			{
				return this.indentWidth + this.GetWidth(0, this.cells.GetLength(1) - 1);
			}
		}

		/// <summary>
		/// Sums widths from firstColumn to lastColumn inclusive: for widths 50, 80, 30, GetWidth(0,
		/// 2) is 160 and GetWidth(2, 1) is 0.
		/// </summary>
		internal int GetWidth(int firstColumn, int lastColumn)
		{
			int num = 0;
			int i = firstColumn;
			while (i <= lastColumn)
			{
				num += this.columnWidths[i];
				i++;
			}
			return num;
		}

		internal void Arrange(int left, bool flag)
		{
			// The second argument is left plus the summed column widths, without indentWidth.
			this.a(left, this.GetWidth(0, this.ColumnCount - 1) + left, flag);
		}

		/// <summary>
		/// A column ends on a boundary if it is the last one or no row holds the same cell in it
		/// and the next column; a cell spanning both makes this false.
		/// </summary>
		private bool IsCellBoundary(int column)
		{
			if (column == this.cells.GetLength(1) - 1)
			{
				return true;
			}
			for (int i = 0; i < this.cells.GetLength(0); i++)
			{
				if (this.cells[i, column] == this.cells[i, column + 1])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns 0 for a set with no laid-out columns, such as a hidden one.
		/// </summary>
		internal int GetColumnSetWidth(GridEXColumnSet columnSet)
		{
			int num = 0;
			int i = 0;
			while (i < this.cells.GetLength(1))
			{
				if (this.columnSets[i] == columnSet)
				{
					num += this.columnWidths[i];
				}
				i++;
			}
			return num;
		}

		private int indentWidth;

		private int cellCount;

		private GridEXColumnSet[] columnSets;

		private LayoutCell[,] cells;

		internal ColumnLayout[] Children;

		private int[] columnWidths;

		internal int Index;
	}
}
