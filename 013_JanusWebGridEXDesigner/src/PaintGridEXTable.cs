/*
 * Computes, at design time, how a grid table's header area is laid out and drawn, where header
 * settings set to Default are taken from the parent table chain. CreateColumnHeaderLayout first
 * measures each column set row and the column set header band from merged format styles. It then
 * places a row header, column set headers, column headers and empty cells left to right, moving
 * down one band at a time, and finally adds the table header. The width helpers add the row header
 * width, an 18-pixel indent per hierarchy level and the visible column set widths. The grid line
 * pen and colour follow the same parent-then-grid fallback.
 */
using System;
using System.Drawing;
using Janus.Web.GridEX;
namespace Janus.Web.GridEX.Designer
{
	public class PaintGridEXTable : Object
	{
		public PaintGridEXTable() : base()
		{
		}
		internal static bool IncludeHierarchyIndent(GridEXTable table)
		{
			return true;
		}
		internal static bool ShowColumnHeaders(GridEXTable table)
		{
			return true;
		}
		internal static bool ShowColumnSetHeaders(GridEXTable table)
		{
			return true;
		}
		/// <summary>
		/// A table set to Default takes its value from the nearest ancestor with an explicit value;
		/// a root table left at Default shows no row headers.
		/// </summary>
		internal static bool ShowRowHeaders(GridEXTable table)
		{
			InheritableBoolean vRowHeaders;
			InheritableBoolean vOwnRowHeaders;
			vRowHeaders = table.RowHeaders;
			if (vRowHeaders == InheritableBoolean.Default)
			{
				if (table.ParentTable != null)
				{
					return PaintGridEXTable.ShowRowHeaders(table.ParentTable);
				}
				return false;
			}
			else
			{
				vOwnRowHeaders = table.RowHeaders;
				return vOwnRowHeaders == InheritableBoolean.True;
			}
		}
		/// <summary>
		/// Resolves Default up the parent chain like ShowRowHeaders, but a root table left at
		/// Default uses the grid's TableHeaders setting and shows a header only when that is True.
		/// </summary>
		internal static bool ShowTableHeader(GridEXTable table)
		{
			InheritableBoolean vTableHeader;
			InheritableBoolean vOwnTableHeader;
			vTableHeader = table.TableHeader;
			if (vTableHeader == InheritableBoolean.Default)
			{
				if (table.ParentTable != null)
				{
					return PaintGridEXTable.ShowTableHeader(table.ParentTable);
				}
				return table.GridEX.TableHeaders == InheritableBoolean.True;
			}
			else
			{
				vOwnTableHeader = table.TableHeader;
				return vOwnTableHeader == InheritableBoolean.True;
			}
		}
		/// <summary>
		/// Returns 0 when no table header is shown, so callers can add the result to offsets
		/// without checking.
		/// </summary>
		internal static int GetTableHeaderHeight(GridEXTable table, System.Drawing.Graphics graphics)
		{
			int vHeight;
			if (!PaintGridEXTable.ShowTableHeader(table))
			{
				return 0;
			}
			PaintGridEXFormatStyle vFormatStyle = GridEXPreview.LastCreated.c(table);
			// The height is the larger of the font-derived value and f().Height, plus 2, then 2
			// more; for values 14 and 16 that gives max(16, 18) + 2 = 20.
			vHeight = Janus.Web.GridEX.Designer.Internal.PaintHelper.Round(vFormatStyle.GetFont(GridEXPreview.LastCreated.Font).GetHeight(graphics)) + 2;
			if (vHeight < GridEXPreview.LastCreated.f().Height + 2)
			{
				vHeight = GridEXPreview.LastCreated.f().Height + 2;
			}
			vHeight = vHeight + 2;
			return vHeight;
		}
		/// <summary>
		/// Sets ColumnSetHeaders to True for the duration of the layout call and then restores the
		/// table's own value. It passes null for both neighbouring rows, so the hierarchy-indent
		/// branch of the main overload runs.
		/// </summary>
		internal static Janus.Web.GridEX.Designer.Internal.LayoutRow CreateColumnHeaderLayout(GridEXTable table, System.Drawing.Graphics graphics, PaintGridEXFormatStyle formatStyle)
		{
			InheritableBoolean vColumnSetHeaders;
			Janus.Web.GridEX.Designer.Internal.LayoutRow vTableLayoutRow;
			vColumnSetHeaders = table.ColumnSetHeaders;
			table.ColumnSetHeaders = InheritableBoolean.True;
			vTableLayoutRow = PaintGridEXTable.CreateColumnHeaderLayout(table, graphics, null, null, formatStyle);
			table.ColumnSetHeaders = vColumnSetHeaders;
			return vTableLayoutRow;
		}
		internal static Janus.Web.GridEX.Designer.Internal.LayoutRow CreateColumnHeaderLayout(GridEXTable table, System.Drawing.Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutRow precedingRow, Janus.Web.GridEX.Designer.Internal.LayoutRow followingRow, PaintGridEXFormatStyle formatStyle)
		{
			int vTableLayoutRowColumnXBase = 0;
			int vRowMoveUp = 0;
			int vColumnSetHeaderAreaHeight = 0;
			int vTableHeaderAreaHeight = PaintGridEXTable.GetTableHeaderHeight(table, graphics);
			// One height per column set row, reused in the placement pass so that cells spanning
			// several rows can add up their heights.
			int[] vRowsMaxHeight = new int[table.ColumnSetRowCount];
			System.Drawing.Font vFont = GridEXPreview.LastCreated.Font;
			Janus.Web.GridEX.Designer.Internal.LayoutItem vLayoutItem;
			Janus.Web.GridEX.Designer.Internal.LayoutRow vRow = new Janus.Web.GridEX.Designer.Internal.LayoutRow(Janus.Web.GridEX.Designer.Internal.LayoutRowType.ColumnHeader, table);
			int vColumnSetRowHeight;
			int vRowMaxHeight;
			GridEXColumn vGridEXColumn;
			PaintGridEXFormatStyle vColumnFormatStyle;
			PaintGridEXFormatStyle vMergedFormatStyle;
			PaintGridEXFormatStyle vColumnSetFormatStyle;
			if (PaintGridEXTable.ShowColumnHeaders(table))
			{
				for (int vColumnSetRow = 0; vColumnSetRow < table.ColumnSetRowCount; vColumnSetRow++)
				{
					// Each band starts at the base style's font height and grows to the tallest
					// merged column style in that row; with 13 and 16, the band is 16 + 4 = 20.
					vRowMaxHeight = (int)formatStyle.GetFont(vFont).GetHeight(graphics);
					foreach (GridEXColumnSet vColumnSet in table.ColumnSets)
					{
						for (int vColumnSetColumn = 0; vColumnSetColumn < vColumnSet.ColumnCount; vColumnSetColumn++)
						{
							vGridEXColumn = vColumnSet[vColumnSetRow, vColumnSetColumn];
							if (vGridEXColumn != null)
							{
								vColumnFormatStyle = PaintGridEXColumn.GetColumnFormatStyle(vGridEXColumn);
								if (vColumnFormatStyle != null)
								{
									vMergedFormatStyle = formatStyle.Merge(vColumnFormatStyle);
									vColumnSetRowHeight = (int)vMergedFormatStyle.GetFont(vFont).GetHeight(graphics);
									if (vColumnSetRowHeight > vRowMaxHeight)
									{
										vRowMaxHeight = vColumnSetRowHeight;
									}
									// aeu is called only when a returned a new object, so the
									// caller's formatStyle is left as it was.
									if (vMergedFormatStyle != formatStyle)
									{
										vMergedFormatStyle.DisposeResources();
										vMergedFormatStyle = null;
									}
								}
								// Skips the cells covered by a column's span; with ColSpan 3 at
								// index 0 the index becomes 2, and the loop's increment moves it
								// to 3.
								vColumnSetColumn = vColumnSetColumn + vGridEXColumn.ColSpan - 1;
							}
						}
					}
					vRowsMaxHeight[vColumnSetRow] = vRowMaxHeight + 4;
					vRow.Height = vRow.Height + vRowsMaxHeight[vColumnSetRow];
				}
			}
			if (PaintGridEXTable.ShowColumnSetHeaders(table))
			{
				// The column set header band is one height shared by all sets: the tallest merged
				// set style font height plus 4.
				vColumnSetHeaderAreaHeight = (int)formatStyle.GetFont(vFont).GetHeight(graphics);
				foreach (GridEXColumnSet vGridEXColumnSet in table.ColumnSets)
				{
					vColumnSetFormatStyle = PaintGridEXColumnSet.GetFormatStyle(vGridEXColumnSet);
					if (vColumnSetFormatStyle != null)
					{
						vMergedFormatStyle = formatStyle.Merge(vColumnSetFormatStyle);
						vColumnSetRowHeight = (int)vMergedFormatStyle.GetFont(vFont).GetHeight(graphics);
						if (vColumnSetRowHeight > vColumnSetHeaderAreaHeight)
						{
							vColumnSetHeaderAreaHeight = vColumnSetRowHeight;
						}
						if (vMergedFormatStyle != formatStyle)
						{
							vMergedFormatStyle.DisposeResources();
							vMergedFormatStyle = null;
						}
					}
				}
				vColumnSetHeaderAreaHeight = vColumnSetHeaderAreaHeight + 4;
				vRow.Height = vRow.Height + vColumnSetHeaderAreaHeight;
			}
			// When either neighbouring row is missing, the header items start below the table
			// header and the hierarchy indent is kept so the first header item can absorb it.
			if ((followingRow == null || precedingRow == null) && PaintGridEXTable.IncludeHierarchyIndent(table))
			{
				vRow.d = vTableHeaderAreaHeight;
				vRowMoveUp = PaintGridEXTable.GetHierarchyIndent(table, true);
			}
			else
			{
				vRow.Height = vRow.Height + vTableHeaderAreaHeight;
				vRowMoveUp = 0;
				vTableLayoutRowColumnXBase = vRow.c;
				vRow.d = vRow.d + vTableHeaderAreaHeight;
				vRow.Height = vRow.Height - vTableHeaderAreaHeight;
			}
			if (PaintGridEXTable.ShowRowHeaders(table))
			{
				vRowMoveUp = vRowMoveUp + (int)table.RowHeaderWidth.Value;
				// The row header is as wide as the pending indent plus RowHeaderWidth and as tall
				// as all header bands together. vRowMoveUp is then cleared, so the indent is not
				// added again.
				System.Drawing.Rectangle vArea = new System.Drawing.Rectangle(vRow.c, vRow.d, vRowMoveUp, vRow.Height);
				vLayoutItem = new Janus.Web.GridEX.Designer.Internal.LayoutItem(Janus.Web.GridEX.Designer.Internal.LayoutItemType.RowHeader, vRow, null, vArea);
				vRow.Headers.Add(vLayoutItem);
				vRow.c = vRow.c + vRowMoveUp;
				vRowMoveUp = 0;
			}
			int vTableLayoutRowColumnX = vRow.c;
			int vColumnSetX = vTableLayoutRowColumnX;
			int vIndent = vRowMoveUp;
			// Arranges the sets by Position. Each Position must be a distinct index below Count; a
			// value outside that range throws IndexOutOfRangeException.
			GridEXColumnSet[] vOrderedColumnSets = new GridEXColumnSet[table.ColumnSets.Count];
			for (int vIndex = 0; vIndex < table.ColumnSets.Count; vIndex++)
			{
				GridEXColumnSet vGridEXColumnSet = table.ColumnSets[vIndex];
				vOrderedColumnSets[vGridEXColumnSet.Position] = vGridEXColumnSet;
			}
			if (PaintGridEXTable.ShowColumnSetHeaders(table))
			{
				vRow.Height = vColumnSetHeaderAreaHeight;
				vRow.c = vTableLayoutRowColumnX;
				for (int vIndex = 0; vIndex < table.ColumnSets.Count; vIndex++)
				{
					GridEXColumnSet vColumnSet = vOrderedColumnSets[vIndex];
					if (vColumnSet.Visible)
					{
						// Only the first visible set is widened by the pending indent, and xw
						// records that amount on its item.
						int vColumnSetWidth = (int)vColumnSet.Width.Value + vIndent;
						System.Drawing.Rectangle vArea = new System.Drawing.Rectangle(vRow.c, vRow.d, vColumnSetWidth, vRow.Height);
						vLayoutItem = new Janus.Web.GridEX.Designer.Internal.LayoutItem(Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader, vRow, null, vArea);
						vRow.c = vRow.c + vColumnSetWidth;
						if (vIndent != 0)
						{
							vLayoutItem.IndentWidth = vIndent;
							vIndent = 0;
						}
						vLayoutItem.ColumnSet = vColumnSet;
						vRow.Headers.Add(vLayoutItem);
					}
				}
				// Moves d down past the column set header band before the column header rows are
				// placed.
				vRow.d = vRow.d + vRow.Height;
			}
			if (PaintGridEXTable.ShowColumnHeaders(table))
			{
				for (int vColumnSetRow = 0; vColumnSetRow < table.ColumnSetRowCount; vColumnSetRow++)
				{
					vRow.Height = vRowsMaxHeight[vColumnSetRow];
					// The indent is restored for every band, so the first cell placed in each band
					// is widened by it.
					vIndent = vRowMoveUp;
					vColumnSetX = vTableLayoutRowColumnX + vIndent;
					vRow.c = vTableLayoutRowColumnX;
					for (int vIndex = 0; vIndex < table.ColumnSets.Count; vIndex++)
					{
						GridEXColumnSet vColumnSet = vOrderedColumnSets[vIndex];
						if (vColumnSet.Visible)
						{
							int vColumnCount = vColumnSet.ColumnCount;
							for (int vColumnSetColumn = 0; vColumnSetColumn < vColumnCount; vColumnSetColumn++)
							{
								vGridEXColumn = vColumnSet[vColumnSetRow, vColumnSetColumn];
								// A column is placed only in the cell where it starts. Cells it
								// covers through a span fall to the last branch, and invisible or
								// missing columns fall to the empty-header branch.
								if (vGridEXColumn != null && vGridEXColumn.Visible && vGridEXColumn.ColumnSetRow == vColumnSetRow && vGridEXColumn.ColumnSetColumn == vColumnSetColumn)
								{
									int vColumnWidth = (int)vGridEXColumn.Width.Value + vIndent;
									int vColumnHeight = 0;
									if (vGridEXColumn.RowSpan > 1)
									{
										// A column spanning rows is as tall as the bands it
										// covers; with bands of 20 and 18 and RowSpan 2, it is 38.
										// ColumnSetRow plus RowSpan must not exceed
										// ColumnSetRowCount.
										for (int vSpannedRow = vGridEXColumn.ColumnSetRow; vSpannedRow < vGridEXColumn.ColumnSetRow + vGridEXColumn.RowSpan; vSpannedRow++)
										{
											vColumnHeight = vColumnHeight + vRowsMaxHeight[vSpannedRow];
										}
									}
									else
									{
										vColumnHeight = vRow.Height;
									}
									System.Drawing.Rectangle vArea = new System.Drawing.Rectangle(vRow.c, vRow.d, vColumnWidth, vColumnHeight);
									vLayoutItem = new Janus.Web.GridEX.Designer.Internal.LayoutItem(Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader, vRow, vGridEXColumn, vArea);
									vLayoutItem.ColumnSet = vColumnSet;
									vRow.c = vRow.c + vLayoutItem.Rectangle.Width;
									if (vIndent != 0)
									{
										vLayoutItem.IndentWidth = vIndent;
										vIndent = 0;
									}
									vRow.Headers.Add(vLayoutItem);
								}
								else if (vGridEXColumn == null || !vGridEXColumn.Visible)
								{
									// Fills an unused cell with an EmptyHeader item that records
									// its column in xw and its row in xx.
									int vEmptyWidth = vColumnSet.GetColumnWidth(vColumnSetColumn) + vIndent;
									System.Drawing.Rectangle vArea = new System.Drawing.Rectangle(vRow.c, vRow.d, vEmptyWidth, vRow.Height);
									vLayoutItem = new Janus.Web.GridEX.Designer.Internal.LayoutItem(Janus.Web.GridEX.Designer.Internal.LayoutItemType.EmptyHeader, vRow, null, vArea);
									vLayoutItem.IndentWidth = vColumnSetColumn;
									vLayoutItem.RowIndex = vColumnSetRow;
									vLayoutItem.ColumnSet = vColumnSet;
									vRow.c = vRow.c + vLayoutItem.Rectangle.Width;
									vIndent = 0;
									vRow.Headers.Add(vLayoutItem);
								}
								else
								{
									// A cell covered by a column that starts in a band above still
									// takes horizontal space, so x moves on by that cell's width.
									// A cell covered from the left in the same band adds nothing,
									// because the starting column's width already covers it.
									if (vGridEXColumn.ColumnSetRow != vColumnSetRow)
									{
										vRow.c = vRow.c + vColumnSet.GetColumnWidth(vColumnSetColumn) + vIndent;
									}
									vIndent = 0;
								}
							}
							// After each set, x is set to the set's start plus its declared width,
							// so column widths that do not add up to the set width do not shift
							// later sets.
							vRow.c = vColumnSetX + (int)vColumnSet.Width.Value;
							vColumnSetX = vRow.c;
						}
					}
					vRow.d = vRow.d + vRow.Height;
				}
			}
			if (PaintGridEXTable.ShowTableHeader(table))
			{
				// The table header sits at y 0 from the base x, spanning the full header width.
				System.Drawing.Rectangle vArea = new System.Drawing.Rectangle(vTableLayoutRowColumnXBase, 0, PaintGridEXTable.GetHeaderWidth(table), vTableHeaderAreaHeight);
				vLayoutItem = new Janus.Web.GridEX.Designer.Internal.LayoutItem(Janus.Web.GridEX.Designer.Internal.LayoutItemType.TableHeader, vRow, null, vArea);
				vRow.Headers.Add(vLayoutItem);
			}
			vRow.e = 0;
			vRow.c = vTableLayoutRowColumnXBase;
			// After all bands are placed, d holds the bottom of the last band, and that value is
			// copied into b before the row is returned.
			vRow.Height = vRow.d;
			vRow.ItemOffsetPoint = new System.Drawing.Point(0, 0);
			return vRow;
		}
		internal static int GetIndentWidth()
		{
			return 18;
		}
		/// <summary>
		/// Adds 18 for every ancestor: a root table gives 0, a child 18 and a grandchild 36.
		/// </summary>
		internal static int GetHierarchyIndent(GridEXTable table, bool recursive)
		{
			int vIndent = 0;
			if (table.ParentTable != null)
			{
				vIndent = PaintGridEXTable.GetHierarchyIndent(table.ParentTable, recursive);
			}
			if (table.ParentTable != null)
			{
				vIndent = vIndent + PaintGridEXTable.GetIndentWidth();
			}
			return vIndent;
		}
		internal static int GetColumnSetsWidth(GridEXTable table)
		{
			int vWidth = 0;
			// Returns 0 in UseColumns mode; otherwise it adds up the widths of the visible column
			// sets only.
			if (table.CellLayoutMode != CellLayoutMode.UseColumns)
			{
				foreach (GridEXColumnSet vColumnSet in table.ColumnSets)
				{
					if (vColumnSet.Visible)
					{
						vWidth = vWidth + (int)vColumnSet.Width.Value;
					}
				}
			}
			return vWidth;
		}
		internal static System.Drawing.Pen GetGridLinePen(GridEXTable table)
		{
			System.Drawing.Pen vPen = null;
			if (vPen == null)
			{
				Janus.Web.GridEX.GridLineStyle vGridLineStyle = table.GridLineStyle;
				PaintGridEXFormatStyle vFormatStyle;
				// Default (inherit) is resolved from the direct parent only, then from GridEXPreview.LastCreated.x() when
				// GridEXPreview.LastCreated is present.
				if (vGridLineStyle == Janus.Web.GridEX.GridLineStyle.Default)
				{
					if (table.ParentTable != null)
					{
						vGridLineStyle = table.ParentTable.GridLineStyle;
					}
					if (vGridLineStyle == Janus.Web.GridEX.GridLineStyle.Default && GridEXPreview.LastCreated != null)
					{
						vGridLineStyle = GridEXPreview.LastCreated.x();
					}
				}
				// Solid gets a plain 1-pixel pen in the grid line colour. Other styles get a pen
				// from PaintHelper.CreateDottedPen built from that colour and a background colour, the format style's
				// back colour when available and otherwise SystemColors.Window.
				if (vGridLineStyle == Janus.Web.GridEX.GridLineStyle.Solid)
				{
					vPen = new System.Drawing.Pen(PaintGridEXTable.GetGridLineColor(table), 1);
				}
				else
				{
					if (GridEXPreview.LastCreated != null)
					{
						vFormatStyle = GridEXPreview.LastCreated.b(table);
						vPen = Janus.Web.GridEX.Designer.Internal.PaintHelper.CreateDottedPen(PaintGridEXTable.GetGridLineColor(table), vFormatStyle.BackColor);
						vFormatStyle.DisposeResources();
					}
					else
					{
						vPen = Janus.Web.GridEX.Designer.Internal.PaintHelper.CreateDottedPen(PaintGridEXTable.GetGridLineColor(table), System.Drawing.SystemColors.Window);
					}
				}
			}
			return vPen;
		}
		internal static System.Drawing.Color GetGridLineColor(GridEXTable table)
		{
			// An Empty colour means inherit: the parent chain is tried first, then the grid, and
			// SystemColors.ControlDark only when there is no grid.
			if (table.GridLineColor.Equals(System.Drawing.Color.Empty))
			{
				if (table.ParentTable != null)
				{
					return PaintGridEXTable.GetGridLineColor(table.ParentTable);
				}
				if (table.GridEX != null)
				{
					return table.GridEX.GridLineColor;
				}
				return System.Drawing.SystemColors.ControlDark;
			}
			return table.GridLineColor;
		}
		/// <summary>
		/// Row header width plus hierarchy indent plus visible column set widths; for a child table
		/// with a 20-pixel row header and sets of 100 and 150, the result is 20 + 18 + 250 = 288.
		/// </summary>
		internal static int GetTableWidth(GridEXTable table)
		{
			int vWidth = 0;
			if (PaintGridEXTable.ShowRowHeaders(table))
			{
				vWidth = vWidth + (int)table.RowHeaderWidth.Value;
			}
			vWidth = vWidth + PaintGridEXTable.GetHierarchyIndent(table, true);
			vWidth = vWidth + PaintGridEXTable.GetColumnSetsWidth(table);
			return vWidth;
		}
		internal static int GetHeaderWidth(GridEXTable table)
		{
			int vWidth = 0;
			if (PaintGridEXTable.ShowRowHeaders(table))
			{
				vWidth = vWidth + (int)table.RowHeaderWidth.Value;
			}
			vWidth = vWidth + PaintGridEXTable.GetHierarchyIndent(table, true);
			vWidth = vWidth + PaintGridEXTable.GetColumnSetsWidth(table);
			return vWidth;
		}
	}
}
