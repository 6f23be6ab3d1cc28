/*
 * Holds the table's row-height and group-condition settings, its filter handling, column fitting
 * and the header layout used for printing. Filters go through the FilterCondition setter, which
 * ApplyFilter, RemoveFilter and ClearFilters all use, and which scrolls the grid back to row 0
 * when the filter object changes. AutoSizeColumns picks per-column or per-column-set fitting. Both
 * fitting paths, like ResizeColumn, spread a width difference in proportion to current widths,
 * keep sizable columns at 8 pixels or more (8 per member column for sets), and hand out rounding
 * leftovers one pixel at a time. PreparePrintLayout builds printLayout once;
 * CreatePrintHeaderLayout needs it, and GetPrintPageCount reports 0 until then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using Janus.Data;

using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		[System.ComponentModel.Description("Indicates the height of the rows that belong to the table.")]
		[System.ComponentModel.DefaultValue(-1)]
		public int RowHeight
		{
			get
			{
				return this.rowHeight;
			}
			set
			{
				// Zero and negatives are refused except -1, which is also the default: 0 or -5
				// throw ArgumentOutOfRangeException, while -1 passes.
				if (value <= 0 && value != -1)
				{
					throw new ArgumentOutOfRangeException();
				}
				// Assigning the current value raises no OnChanged, so repeated sets send no change
				// notification.
				if (value != this.rowHeight)
				{
					this.rowHeight = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Read-only: callers edit the returned condition in place, and
		/// DesignerSerializationVisibility.Content makes the designer serialize its members rather
		/// than the reference.
		/// </summary>
		[System.ComponentModel.Description("Represents the format condition that is applied in the group rows that belongs to the table.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public GridEXFormatCondition GroupCondition
		{
			get
			{
				return this.groupCondition;
			}
		}

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Indicates whether the group condition should be used or not to format group rows.")]
		public bool UseGroupCondition
		{
			get
			{
				// Reads true only when the flag is set and the group condition is enabled, so
				// setting true can still read back false; the setter compares against akw alone.
				return this.akw && this.groupCondition.Enabled;
			}
			set
			{
				if (value != this.akw)
				{
					this.akw = value;
					this.OnChanged();
				}
			}
		}

		[System.ComponentModel.Description("Specifies whether the count of rows that meet the criteria in the GroupCondition settings, will be displayed in group rows.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowGroupConditionCount
		{
			get
			{
				return this.showGroupConditionCount;
			}
			set
			{
				if (value != this.showGroupConditionCount)
				{
					this.showGroupConditionCount = value;
					this.OnChanged();
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Localizable(true)]
		[System.ComponentModel.Description("The text displayed in a group row when one or more rows in the group meet the criteria specified in the GroupCondition object's properties.")]
		public string GroupConditionCountTitle
		{
			get
			{
				return this.groupConditionCountTitle;
			}
			set
			{
				if (value != this.groupConditionCountTitle)
				{
					this.groupConditionCountTitle = value;
					this.OnChanged();
				}
			}
		}

		[System.ComponentModel.Editor(typeof(TableFilterConditionEditor), typeof(UITypeEditor))]
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Description("Represents the GridEXFilterCondition or GridEXStoredFilter applied to the rows that belongs to the table.")]
		[System.ComponentModel.TypeConverter(typeof(TableFilterConverter))]
		public IFilterCondition FilterCondition
		{
			get
			{
				return (IFilterCondition)this.BaseFilterCondition;
			}
			set
			{
				Janus.Data.IFilterCondition filterCondition = (Janus.Data.IFilterCondition)value;
				// Compared by reference: reassigning the same condition object changes nothing,
				// while any other value, null included, first scrolls the grid back to its first
				// row and then replaces the base filter.
				if (filterCondition != this.BaseFilterCondition)
				{
					// A table not yet attached to a grid just stores the filter.
					if (this.GridEX != null)
					{
						this.GridEX.FirstRow = 0;
					}
					this.BaseFilterCondition = filterCondition;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GridEXFilterCondition FilterApplied
		{
			get
			{
				// The inner condition is cast directly, so one that isn't a GridEXFilterCondition
				// throws InvalidCastException; with no filter the result is null.
				if (this.FilterCondition != null)
				{
					return (GridEXFilterCondition)this.FilterCondition.FilterCondition;
				}
				return null;
			}
		}

		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Indicates whether parent rows should be filtered when applying a filter condition to the table.")]
		public bool FilterParentRows
		{
			get
			{
				return this.BaseFilterParentRows;
			}
			set
			{
				this.BaseFilterParentRows = value;
			}
		}

		public void ApplyFilter(GridEXFilterCondition condition)
		{
			this.FilterCondition = condition;
		}

		public void RemoveFilter()
		{
			this.FilterCondition = null;
		}

		/// <summary>
		/// Clears this table's filter, recurses into every child table, then resets each column's
		/// filter-row comparison, so the whole hierarchy below ends up unfiltered.
		/// </summary>
		internal void ClearFilters()
		{
			this.FilterCondition = null;
			foreach (GridEXTable gridEXTable in this.ChildTables)
			{
				gridEXTable.ClearFilters();
			}
			foreach (GridEXColumn gridEXColumn in this.Columns)
			{
				gridEXColumn.ResetFilterRowComparison();
			}
		}

		internal void AutoSizeColumns(int width)
		{
			// The widths set while the columns are fitted are the layout's own: they lay the grid out no second time.
			this.IsAutoSizing = true;
			// Single-cell layouts fit columns one by one; any other mode fits column sets.
			// IsAutoSizing is cleared on both paths before returning.
			if (this.cellLayoutMode == CellLayoutMode.UseColumns)
			{
				this.AutoSizeSingleCellColumns(width);
				this.IsAutoSizing = false;
				return;
			}
			this.AutoSizeColumnSets(width);
			this.IsAutoSizing = false;
		}

		/// <summary>
		/// Sets a column to the new width and takes or gives the difference from the visible
		/// columns to its right, so the combined visible width stays the same as far as the 8-pixel
		/// floors allow. Columns to its left never change.
		/// </summary>
		internal void ResizeColumn(GridEXColumn column, int width)
		{
			// Only acts in UseColumns mode with a grid attached; column-set layouts and detached
			// tables are left untouched.
			if (this.GridEX == null || this.cellLayoutMode != CellLayoutMode.UseColumns)
			{
				return;
			}
			int minimumWidth = 0;
			int followingWidth = 0;
			int totalWidth = 0;
			// Indexed by Position, which must lie between 0 and Count-1 for every column; the same
			// loop finds the rightmost visible column and the total visible width.
			GridEXColumn[] orderedColumns = new GridEXColumn[this.Columns.Count];
			GridEXColumn lastColumn = null;
			foreach (GridEXColumn gridEXColumn in this.Columns)
			{
				orderedColumns[gridEXColumn.Position] = gridEXColumn;
				if (gridEXColumn.Visible)
				{
					if (lastColumn == null || lastColumn.Position < gridEXColumn.Position)
					{
						lastColumn = gridEXColumn;
					}
					totalWidth += gridEXColumn.Width;
				}
			}
			if (totalWidth == 0)
			{
				return;
			}
			int position = column.Position;
			// The rightmost visible column has nothing to its right to trade with, so it keeps its
			// width.
			if (column == lastColumn)
			{
				return;
			}
			// minimumWidth is the least the following columns can shrink to: 8 per sizable column,
			// the full width for fixed ones.
			for (int i = position + 1; i < orderedColumns.Length; i++)
			{
				GridEXColumn gridEXColumn = orderedColumns[i];
				if (gridEXColumn.Visible && gridEXColumn != column)
				{
					followingWidth += orderedColumns[i].Width;
					if (gridEXColumn.AllowSize)
					{
						minimumWidth += 8;
					}
					else
					{
						minimumWidth += gridEXColumn.Width;
					}
				}
			}
			// Caps growth at what the following columns can give up. Example: resizing A (100)
			// with sizable B and C (50 each) to its right allows at most 100 + 100 - 16 = 184.
			if (width > followingWidth + column.Width - minimumWidth)
			{
				width = followingWidth + column.Width - minimumWidth;
			}
			// delta is negative when the column grows. With width 160 in that example, delta is
			// -60, B and C each get -60 * 50/100 = -30 and end at 20, so A becomes 160 and the
			// total stays 200.
			int delta = column.Width - width;
			int distributed = 0;
			for (int j = position + 1; j < orderedColumns.Length; j++)
			{
				GridEXColumn gridEXColumn = orderedColumns[j];
				if (gridEXColumn.Visible && gridEXColumn.AllowSize && gridEXColumn != column)
				{
					// The share is truncated toward zero; a column that would drop below 8 is set
					// to 8 and counts only what it actually gave.
					int share = (int)((float)delta * ((float)gridEXColumn.Width / (float)followingWidth));
					if (gridEXColumn.Width + share >= 8)
					{
						gridEXColumn.Width += share;
						distributed += share;
					}
					else
					{
						distributed += 8 - gridEXColumn.Width;
						gridEXColumn.Width = 8;
					}
				}
			}
			// Hands out what truncation or the floor left over, one pixel per column per pass,
			// starting with the nearest column to the right; changes stop mid-pass once delta is
			// reached, and the loop ends when no column can move without going under 8.
			while (distributed != delta)
			{
				int changedCount = 0;
				for (int j = position + 1; j < orderedColumns.Length; j++)
				{
					GridEXColumn gridEXColumn = orderedColumns[j];
					if (distributed != delta && gridEXColumn.Visible && gridEXColumn.AllowSize && gridEXColumn != column)
					{
						int step = 1;
						if (delta < 0)
						{
							step = -1;
						}
						if (gridEXColumn.Width + step >= 8)
						{
							changedCount++;
							gridEXColumn.Width += step;
							distributed += step;
						}
					}
				}
				if (changedCount == 0)
				{
					break;
				}
			}
			column.Width = width;
			this.OnChanged();
		}

		/// <summary>
		/// Fits visible columns so that they plus the group indent and row header width fill width:
		/// sizable columns share the difference in proportion to their widths, fixed columns keep
		/// theirs.
		/// </summary>
		private void AutoSizeSingleCellColumns(int width)
		{
			this.needsLayout = false;
			int indentWidth = this.GetGroupIndent(true);
			if (this.ShouldDisplayRowHeaders)
			{
				indentWidth += this.RowHeaderWidth;
			}
			int minimumWidth = 0;
			int sizableWidth = 0;
			int totalWidth = 0;
			int visibleCount = 0;
			foreach (GridEXColumn gridEXColumn in this.Columns)
			{
				if (gridEXColumn.Visible)
				{
					visibleCount++;
					totalWidth += gridEXColumn.Width;
					if (gridEXColumn.AllowSize)
					{
						minimumWidth += 8;
						sizableWidth += gridEXColumn.Width;
					}
					else
					{
						minimumWidth += gridEXColumn.Width;
					}
				}
			}
			// Nothing to fit when no visible column has width or the row already fills width
			// exactly; these exits and the self-referencing one below raise no OnChanged.
			if (totalWidth == 0 || totalWidth + indentWidth == width)
			{
				return;
			}
			// A lone visible expand column of a self-referencing table with AutoSizeColumnOnExpand
			// set is sized by GridEX.AutoSizeColumn instead; needsLayout is reset after that call,
			// overriding whatever the call left in it.
			if (visibleCount == 1 && this.IsSelfReferencingTableInternal && this.SelfReferencingExpandColumn.Visible)
			{
				GridEXColumn expandColumn = this.SelfReferencingExpandColumn;
				if (this.SelfReferencingSettings.AutoSizeColumnOnExpand)
				{
					this.GridEX.AutoSizeColumn(expandColumn, false);
					this.needsLayout = false;
					return;
				}
			}
			minimumWidth += indentWidth;
			// When even the minimum does not fit, every sizable column drops to 8 and fixed ones
			// keep their width, so the row stays wider than width.
			if (minimumWidth >= width)
			{
				foreach (GridEXColumn gridEXColumn in this.Columns)
				{
					if (gridEXColumn.Visible && gridEXColumn.AllowSize)
					{
						gridEXColumn.Width = 8;
					}
				}
			}
			else
			{
				totalWidth += indentWidth;
				// Example: width 500, indent 20 and sizable columns of 200 and 100 give delta 500
				// - 320 = 180, shares 120 and 60, and widths 320 and 160.
				int delta = width - totalWidth;
				int distributed = 0;
				foreach (GridEXColumn gridEXColumn in this.Columns)
				{
					if (gridEXColumn.Visible && gridEXColumn.AllowSize)
					{
						int share = (int)((float)delta * ((float)gridEXColumn.Width / (float)sizableWidth));
						if (gridEXColumn.Width + share >= 8)
						{
							gridEXColumn.Width += share;
							distributed += share;
						}
						else
						{
							distributed += 8 - gridEXColumn.Width;
							gridEXColumn.Width = 8;
						}
					}
				}
				// Columns whose Position is -1 are placed by Index instead, so the pixel loop
				// below can walk the array in order.
				GridEXColumn[] orderedColumns = new GridEXColumn[this.Columns.Count];
				foreach (GridEXColumn gridEXColumn in this.Columns)
				{
					if (gridEXColumn.Position == -1)
					{
						orderedColumns[gridEXColumn.Index] = gridEXColumn;
					}
					else
					{
						orderedColumns[gridEXColumn.Position] = gridEXColumn;
					}
				}
				while (distributed != delta)
				{
					int changedCount = 0;
					// Leftover pixels go from the last column in order leftwards. Example: delta 7
					// over widths 30, 30, 40 truncates to shares 2, 2, 2, and the one remaining
					// pixel goes to the last sizable column.
					for (int j = this.Columns.Count - 1; j >= 0; j--)
					{
						GridEXColumn gridEXColumn = orderedColumns[j];
						if (distributed != delta && gridEXColumn.Visible && gridEXColumn.AllowSize)
						{
							int step = 1;
							if (delta < 0)
							{
								step = -1;
							}
							if (gridEXColumn.Width + step >= 8)
							{
								changedCount++;
								gridEXColumn.Width += step;
								distributed += step;
							}
						}
					}
					if (changedCount == 0)
					{
						break;
					}
				}
			}
			this.OnChanged();
		}

		/// <summary>
		/// Same fitting as for single cells, applied to column sets: each set's floor is 8 pixels
		/// per member column, and sets that cannot be sized count their full width toward the
		/// minimum.
		/// </summary>
		private void AutoSizeColumnSets(int width)
		{
			this.needsLayout = false;
			int indentWidth = this.GetGroupIndent(true);
			if (this.ShouldDisplayRowHeaders)
			{
				indentWidth += this.RowHeaderWidth;
			}
			int minimumWidth = 0;
			int sizableWidth = 0;
			int totalWidth = 0;
			foreach (GridEXColumnSet gridEXColumnSet in this.columnSetsValue)
			{
				if (gridEXColumnSet.Visible)
				{
					if (gridEXColumnSet.AllowSize)
					{
						totalWidth += gridEXColumnSet.Width;
						minimumWidth += gridEXColumnSet.ColumnCount * 8;
						sizableWidth += gridEXColumnSet.Width;
					}
					else
					{
						totalWidth += gridEXColumnSet.Width;
						minimumWidth += gridEXColumnSet.Width;
					}
				}
			}
			// Same early exit as the single-cell path, also without OnChanged.
			if (totalWidth == 0 || totalWidth + indentWidth == width)
			{
				return;
			}
			minimumWidth += indentWidth;
			if (minimumWidth >= width)
			{
				// Sizable sets shrink to ColumnCount * 8; a set of three columns drops to 24.
				foreach (GridEXColumnSet gridEXColumnSet in this.columnSetsValue)
				{
					if (gridEXColumnSet.Visible && gridEXColumnSet.AllowSize)
					{
						gridEXColumnSet.Width = gridEXColumnSet.ColumnCount * 8;
					}
				}
			}
			else
			{
				totalWidth += indentWidth;
				int delta = width - totalWidth;
				int distributed = 0;
				foreach (GridEXColumnSet gridEXColumnSet in this.columnSetsValue)
				{
					if (gridEXColumnSet.Visible && gridEXColumnSet.AllowSize)
					{
						// Example: two sizable sets of 200 and 100 with delta -60 take -40 and
						// -20; a set whose result would go under its floor is set to the floor and
						// counts only the change that made.
						int share = (int)((float)delta * ((float)gridEXColumnSet.Width / (float)sizableWidth));
						if (gridEXColumnSet.Width + share >= gridEXColumnSet.ColumnCount * 8)
						{
							gridEXColumnSet.Width += share;
							distributed += share;
						}
						else
						{
							distributed += gridEXColumnSet.ColumnCount * 8 - gridEXColumnSet.Width;
							gridEXColumnSet.Width = gridEXColumnSet.ColumnCount * 8;
						}
					}
				}
				// Ordered by Position, which must cover 0 to Count-1, so leftover pixels are
				// handed out from the last set leftwards.
				GridEXColumnSet[] orderedColumnSets = new GridEXColumnSet[this.columnSetsValue.Count];
				foreach (GridEXColumnSet gridEXColumnSet in this.columnSetsValue)
				{
					orderedColumnSets[gridEXColumnSet.Position] = gridEXColumnSet;
				}
				while (distributed != delta)
				{
					int changedCount = 0;
					for (int j = this.columnSetsValue.Count - 1; j >= 0; j--)
					{
						GridEXColumnSet gridEXColumnSet = orderedColumnSets[j];
						if (distributed != delta && gridEXColumnSet.Visible && gridEXColumnSet.AllowSize)
						{
							int step = 1;
							if (delta < 0)
							{
								step = -1;
							}
							if (gridEXColumnSet.Width + step >= gridEXColumnSet.ColumnCount * 8)
							{
								changedCount++;
								gridEXColumnSet.Width += step;
								distributed += step;
							}
						}
					}
					if (changedCount == 0)
					{
						break;
					}
				}
			}
			this.OnChanged();
		}

		/// <summary>
		/// Counts the print levels of printLayout; 0 until PreparePrintLayout has run.
		/// </summary>
		internal int GetPrintPageCount()
		{
			if (this.printLayout != null)
			{
				return this.printLayout.LevelCount;
			}
			return 0;
		}

		/// <summary>
		/// Builds the print column layout once; while printLayout is set, later calls change
		/// nothing, whatever bounds they pass.
		/// </summary>
		internal void PreparePrintLayout(GridEXPrintDocument printDocument, Rectangle bounds)
		{
			if (this.printLayout == null)
			{
				this.printLayout = new ColumnPrintLayout(this);
				// The indent depends on PrintHierarchical, includes the row header width when row
				// headers show, and is passed to both layout methods below.
				int indentWidth = this.GetGroupIndent(printDocument.PrintHierarchical);
				if (this.ShouldDisplayRowHeaders)
				{
					indentWidth += this.RowHeaderWidth;
				}
				// SizingNone passes the page width to LayoutPages; every other mode builds a
				// single level with LayoutOnePage, and only SizingColumns then fits that level to
				// bounds.Width.
				if (printDocument.FitColumns == FitColumnsMode.SizingNone)
				{
					this.printLayout.LayoutPages(indentWidth, bounds.Width, printDocument.ExpandFarColumn);
					return;
				}
				this.printLayout.LayoutOnePage(indentWidth, printDocument.ExpandFarColumn);
				if (printDocument.FitColumns == FitColumnsMode.SizingColumns)
				{
					this.printLayout.Levels[0].FitToWidth(bounds.Width);
				}
			}
		}

		/// <summary>
		/// Builds the printed column header: an optional table header strip, an optional column-set
		/// header row, then headerRowCount rows of column headers, repeated for every print level
		/// with ColumnPage marking each item's level. PreparePrintLayout must have run first, as
		/// printLayout is read without a null check; row and nextRow decide whether indent items
		/// come from the row.
		/// </summary>
		internal LayoutRowInfo CreatePrintHeaderLayout(Graphics graphics, GridEXPrintDocument pd, JanusRow row, JanusRow nextRow, GridEXFormatStyle pageHeaderStyle)
		{
			int layoutLeft = 0;
			int headerLeft = 0;
			int indent = 0;
			int columnSetHeaderHeight = 0;
			int headerRowCount;
			// UseColumns has one header row; column-set mode has columnSetRowCount rows when
			// header columns show, otherwise none.
			if (this.cellLayoutMode == CellLayoutMode.UseColumns)
			{
				headerRowCount = 1;
			}
			else if (this.ShouldDisplayHeaderColumns)
			{
				headerRowCount = this.columnSetRowCount;
			}
			else
			{
				headerRowCount = 0;
			}
			Font font = this.GridEX.Font;
			// The cast truncates the font height before multiplying: a 13.6-pixel font with
			// headerLines 2 gives 13 * 2 + 4 = 30.
			int defaultRowHeight = (int)pageHeaderStyle.GetFont(font).GetHeight(graphics) * this.headerLines + 4;
			int tableHeaderHeight = 0;
			LayoutRowInfo layout = new LayoutRowInfo(LayoutRowType.ColumnHeader, this);
			if (this.TableHeaderInternal)
			{
				GridEXFormatStyle tableHeaderStyle = this.GridEX.GetTableHeaderFormatStyle(this);
				tableHeaderStyle.Font = pageHeaderStyle.GetFont(font);
				// Rounded font height plus 2, raised to image height plus 2 if smaller, then 2
				// more: a 15.2 font and 16-pixel images give 17, raised to 18, then 20.
				tableHeaderHeight = JNSCK.RoundToInt(tableHeaderStyle.GetFont(this.GridEX.Font).GetHeight(graphics)) + 2;
				if (tableHeaderHeight < this.GridEX.ImageSize.Height + 2)
				{
					tableHeaderHeight = this.GridEX.ImageSize.Height + 2;
				}
				tableHeaderHeight += 2;
				layout.Height += tableHeaderHeight;
			}
			int[] rowHeights = new int[headerRowCount];
			// Each header row takes the tallest need among cells ending on it across all levels; a
			// cell spanning several rows only adds what the rows above lack. Example: a cell over
			// rows 0 and 1 needing 50 when row 0 is 30 asks 20 of row 1.
			for (int i = 0; i < headerRowCount; i++)
			{
				rowHeights[i] = defaultRowHeight;
				for (int j = 0; j < this.printLayout.LevelCount; j++)
				{
					ColumnPrintLayout page = this.printLayout.Levels[j];
					for (int k = 0; k < page.Count; k++)
					{
						PrintHeaderCell cell = page.GetColumnSetInfo(i, k);
						if (cell != null && cell.RLineIndex + cell.RLineSpan - 1 == i && cell.ColumnIndex == k)
						{
							int cellHeight;
							if (cell.Column.HeaderStyle != null)
							{
								// Merge can hand back pageHeaderStyle itself, so only a distinct
								// merged style is disposed.
								GridEXFormatStyle headerStyle = pageHeaderStyle.Merge(cell.Column.HeaderStyle);
								cellHeight = (int)headerStyle.GetFont(font).GetHeight(graphics) * this.headerLines + 4;
								if (headerStyle != pageHeaderStyle)
								{
									headerStyle.Dispose();
								}
							}
							else
							{
								cellHeight = defaultRowHeight;
							}
							if (cell.RLineSpan > 1)
							{
								int spannedHeight = 0;
								for (int l = cell.RLineIndex; l < cell.RLineIndex + cell.RLineSpan - 1; l++)
								{
									spannedHeight += rowHeights[l];
								}
								cellHeight -= spannedHeight;
							}
							if (cellHeight > rowHeights[i])
							{
								rowHeights[i] = cellHeight;
							}
							// Skips the further columns this cell spans horizontally.
							k += cell.ColumnSpan - 1;
						}
					}
				}
				layout.Height += rowHeights[i];
			}
			if (this._ShowColumnSetHeaders() && this.cellLayoutMode == CellLayoutMode.UseColumnSets)
			{
				// Set header height takes the tallest font among the page style and visible sets
				// with their own header style, truncated and times columnSetHeaderLines, plus 4.
				columnSetHeaderHeight = (int)pageHeaderStyle.GetFont(font).GetHeight(graphics) * this.columnSetHeaderLines;
				foreach (GridEXColumnSet gridEXColumnSet in this.columnSetsValue)
				{
					if (gridEXColumnSet.Visible && gridEXColumnSet.HeaderStyle != null)
					{
						GridEXFormatStyle headerStyle = pageHeaderStyle.Merge(gridEXColumnSet.HeaderStyle);
						int setHeight = (int)headerStyle.GetFont(font).GetHeight(graphics) * this.columnSetHeaderLines;
						if (setHeight > columnSetHeaderHeight)
						{
							columnSetHeaderHeight = setHeight;
						}
						if (headerStyle != pageHeaderStyle)
						{
							headerStyle.Dispose();
						}
					}
				}
				columnSetHeaderHeight += 4;
				layout.Height += columnSetHeaderHeight;
			}
			// With no row pair, no indent items are made and the row header box also covers the
			// group indent; otherwise AddIndentItems adds the indent items and returns the indent
			// still left.
			if (row == null || nextRow == null)
			{
				layout.Top = tableHeaderHeight;
				indent = this.GetGroupIndent(pd.PrintHierarchical);
				headerLeft = layout.Left;
				if (this.ShouldDisplayRowHeaders)
				{
					indent += this.RowHeaderWidth;
					Rectangle bounds = new Rectangle(layout.Left, layout.Top, indent, layout.Height - tableHeaderHeight);
					LayoutItem rowHeaderItem = new LayoutItem(LayoutItemType.RowHeader, layout, null, bounds);
					rowHeaderItem.HeaderBorders = (BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop);
					// Once the row header absorbs the indent, Left moves past it and indent drops
					// to 0, so no header cell carries a left margin.
					layout.items.Add(rowHeaderItem);
					layout.Left += indent;
					indent = 0;
				}
			}
			else if (row is JanusGroupRow)
			{
				indent = this.AddIndentItems(layout, row, false, pd.PrintHierarchical);
				layoutLeft = layout.Left;
				headerLeft = layout.Left;
				if (this.ShouldDisplayRowHeaders)
				{
					indent += this.RowHeaderWidth;
					Rectangle bounds = new Rectangle(layout.Left, layout.Top + tableHeaderHeight, indent, layout.Height - tableHeaderHeight);
					LayoutItem rowHeaderItem = new LayoutItem(LayoutItemType.RowHeader, layout, null, bounds);
					rowHeaderItem.HeaderBorders = (BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop);
					layout.items.Add(rowHeaderItem);
					layout.Left += indent;
					indent = 0;
				}
			}
			else
			{
				indent = this.AddIndentItems(layout, row, false, pd.PrintHierarchical);
				layoutLeft = layout.Left;
				headerLeft = layout.Left;
				if (this.ShouldDisplayRowHeaders)
				{
					indent += this.RowHeaderWidth;
					Rectangle bounds = new Rectangle(layout.Left, layout.Top + tableHeaderHeight, indent, layout.Height - tableHeaderHeight);
					LayoutItem rowHeaderItem = new LayoutItem(LayoutItemType.RowHeader, layout, null, bounds);
					rowHeaderItem.HeaderBorders = (BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop);
					layout.items.Add(rowHeaderItem);
					layout.Left += indent;
					indent = 0;
				}
			}
			layout.Top = tableHeaderHeight;
			// Items added so far, the indent and row header, belong to the first print level.
			foreach (LayoutItem existingItem in layout.items)
			{
				existingItem.ColumnPage = 0;
			}
			int pageLeft = layout.Left;
			// pendingIndent is the indent still to be folded into the first header item of a row,
			// both as extra width and as LeftMargin.
			int pendingIndent = indent;
			int headerTop = layout.Top;
			// Every level reuses the same top offsets; levels after the first start at x = 0.
			for (int pageIndex = 0; pageIndex < this.printLayout.LevelCount; pageIndex++)
			{
				layout.Top = headerTop;
				ColumnPrintLayout page = this.printLayout.Levels[pageIndex];
				if (this._ShowColumnSetHeaders() && this.cellLayoutMode == CellLayoutMode.UseColumnSets)
				{
					layout.Height = columnSetHeaderHeight;
					layout.Left = pageLeft;
					GridEXColumnSet previousColumnSet = null;
					for (int m = 0; m < page.Count; m++)
					{
						GridEXColumnSet columnSet = page.GetColumnSet(m);
						if (columnSet != previousColumnSet)
						{
							previousColumnSet = columnSet;
							// Consecutive columns of the same set get one header item spanning the
							// set's width on this level.
							int columnSetWidth = page.GetColumnSetWidth(columnSet) + pendingIndent;
							Rectangle columnSetBounds = new Rectangle(layout.Left, layout.Top, columnSetWidth, layout.Height);
							LayoutItem columnSetItem = new LayoutItem(LayoutItemType.ColumnSetHeader, layout, null, columnSetBounds);
							columnSetItem.ColumnPage = pageIndex;
							layout.Left += columnSetWidth;
							if (pendingIndent != 0)
							{
								columnSetItem.LeftMargin = pendingIndent;
								pendingIndent = 0;
							}
							columnSetItem.ColumnSet = columnSet;
							layout.items.Add(columnSetItem);
						}
					}
					layout.Top += layout.Height;
				}
				for (int rowIndex = 0; rowIndex < headerRowCount; rowIndex++)
				{
					layout.Height = rowHeights[rowIndex];
					// On the first level each header row starts with the full indent; later levels
					// start with none.
					if (pageIndex == 0)
					{
						pendingIndent = indent;
					}
					else
					{
						pendingIndent = 0;
					}
					layout.Left = pageLeft;
					for (int columnIndex = 0; columnIndex < page.Count; columnIndex++)
					{
						PrintHeaderCell cell = page.GetColumnSetInfo(rowIndex, columnIndex);
						// A cell is drawn where its top-left corner lies; its width covers all
						// spanned columns and its height sums the spanned rows.
						if (cell != null && cell.RLineIndex == rowIndex && cell.ColumnIndex == columnIndex)
						{
							int cellWidth = page.GetMinReferenceAreaAllocation(cell.ColumnIndex, cell.ColumnIndex + cell.ColumnSpan - 1) + pendingIndent;
							int cellHeight = 0;
							if (cell.RLineSpan > 1)
							{
								for (int l = cell.RLineIndex; l < cell.RLineIndex + cell.RLineSpan; l++)
								{
									cellHeight += rowHeights[l];
								}
							}
							else
							{
								cellHeight = layout.Height;
							}
							Rectangle bounds = new Rectangle(layout.Left, layout.Top, cellWidth, cellHeight);
							LayoutItem headerItem = new LayoutItem(LayoutItemType.ColumnHeader, layout, cell.Column, bounds);
							headerItem.ColumnPage = pageIndex;
							layout.Left += headerItem.Bounds.Width;
							if (pendingIndent != 0)
							{
								headerItem.LeftMargin = pendingIndent;
								pendingIndent = 0;
							}
							layout.items.Add(headerItem);
						}
						else if (cell == null)
						{
							int emptyWidth = page.GetMinReferenceAreaAllocation(columnIndex, columnIndex) + pendingIndent;
							int emptyHeight = layout.Height;
							Rectangle emptyBounds = new Rectangle(layout.Left, layout.Top, emptyWidth, emptyHeight);
							LayoutItem emptyItem = new LayoutItem(LayoutItemType.EmptyHeader, layout, null, emptyBounds);
							emptyItem.ColumnPage = pageIndex;
							layout.Left += emptyItem.Bounds.Width;
							if (pendingIndent != 0)
							{
								emptyItem.LeftMargin = pendingIndent;
								pendingIndent = 0;
							}
							layout.items.Add(emptyItem);
						}
						else
						{
							// A slot covered from a row above still advances Left by its column
							// width; slots covered by a cell's span on this row were already
							// counted in that cell's width.
							if (cell.RLineIndex != rowIndex)
							{
								layout.Left += page.GetMinReferenceAreaAllocation(columnIndex, columnIndex) + pendingIndent;
							}
							pendingIndent = 0;
						}
					}
					layout.Top += layout.Height;
				}
				// The table header strip at y = 0 runs from headerLeft on the first level, or 0 on
				// later ones, to where this level's headers end.
				if (this.TableHeaderInternal)
				{
					int tableHeaderLeft = 0;
					if (pageIndex == 0)
					{
						tableHeaderLeft = headerLeft;
					}
					Rectangle tableHeaderBounds = new Rectangle(tableHeaderLeft, 0, layout.Left - tableHeaderLeft, tableHeaderHeight);
					LayoutItem tableHeaderItem = new LayoutItem(LayoutItemType.TableHeader, layout, null, tableHeaderBounds);
					tableHeaderItem.ColumnPage = pageIndex;
					layout.items.Add(tableHeaderItem);
				}
				pageLeft = 0;
			}
			// Height becomes the bottom of the last header row, the same for every level; Left
			// returns to where indent items ended, or 0.
			layout.DetailAreaHeight = 0;
			layout.Left = layoutLeft;
			layout.Height = layout.Top;
			layout.Location = new Point(0, 0);
			return layout;
		}
	}
}
