/*
 * Lays out the grid's rows and cards to find which row scrolling should show first, keeps the
 * selected-items collection and each row's selected flag in step, and repaints the rows or cells
 * affected. o() and p() measure with a temporary Graphics: table view walks rows upward from a
 * target row in b(), and card view stacks cards backward in columns in a(). Selection changes flag
 * the row, invalidate its band through InvalidateRow(), and raise SelectionChanged unless suppressSelectionChanged is set; SelectCurrentRowOnly() sets
 * suppressSelectionChanged so a full rebuild raises at most one event. Cell lookups search the row layouts in bodyLayoutRows, topLayoutRows and
 * bottomLayoutRows, or the cards in cardLayouts. f() merges a cell's format style in layers, and g() decides whether a
 * cell can be edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Data;


namespace Janus.Windows.GridEX
{
	public partial class GridEX : 
		ScrollableBase,
		ISupportInitialize,
		Internal.IFormatStyleOwner,
		Common.Layouts.IJanusXmlLayoutsSupport,
		Common.ITextBoxOwner,
		Internal.IGridEXHost,
		Internal.IJanusContainer,
		Janus.Data.ISupportFilterEditor,
		System.Configuration.IPersistComponentSettings,
		IDropListOwner
	{
        /// <summary>
        /// Uses the header row's table when a header row is given, otherwise CurrentTable. It scans
        /// positions from the highest down to 0 and returns the first column that IsSelectableCell(rowHeader,
        /// column) accepts, so it picks the last accepted column in display order. It returns null
        /// when there is no table or no position qualifies.
        /// </summary>
        internal GridEXColumn GetLastSelectableColumn(GridEXRow rowHeader)
        {
            int num;
            GridEXTable currentTable = CurrentTable;
            if (rowHeader != null)
            {
                currentTable = rowHeader.Table;
            }
            if (currentTable == null)
            {
                return null;
            }
            if (currentTable.CellLayoutMode == CellLayoutMode.UseColumns)
            {
                num = currentTable.Columns.Count;
            }
            else
            {
                num = currentTable.ColumnSets.Count;
            }
            // The count comes from Columns in one-column-set-per-column mode and from
            // ColumnSets.Count in other modes, so the scan covers one slot per position.
            for (int i = num - 1; i >= 0; i--)
            {
                GridEXColumn columnInPosition = currentTable.Columns.GetColumnInPosition(i);
                if (IsSelectableCell(rowHeader, columnInPosition))
                {
                    return columnInPosition;
                }
            }
            return null;
        }

        /// <summary>
        /// Counterpart of GetLastSelectableColumn() that scans from position 0 upward, so it returns the first accepted
        /// column in display order. It returns null when there is no header row or the row has no
        /// table.
        /// </summary>
        internal static GridEXColumn GetFirstSelectableColumn(GridEXRow rowHeader)
        {
            if(rowHeader == null || rowHeader.Table == null)
                return null;

            GridEXColumn[] columnInPosition;
            
            if(rowHeader.Table.CellLayoutMode == CellLayoutMode.UseColumns)
            {
                columnInPosition = new GridEXColumn[rowHeader.Table.Columns.Count];
            }
            else
            {
                columnInPosition = new GridEXColumn[rowHeader.Table.ColumnSets.Count];
            }


            // Builds an array indexed by Position and skips columns at -1. For example, columns A
            // at Position 2 and B at Position 0 in a three-slot array give [B, null, A]. Unfilled
            // slots stay null and are still passed to c().
            foreach(GridEXColumn column in rowHeader.Table.Columns)
                if(column.Position != -1)
                    columnInPosition[column.Position] = column;

            foreach(GridEXColumn column in columnInPosition)
            {
                if(IsSelectableCell(rowHeader, column))
                    return column;
            }
            
            return null;
        }
        /// <summary>
        /// Computes a first row for table view that still keeps rowIndex in view, then assigns it
        /// to FirstRow. It does nothing on a disposed or disposing control, since CreateGraphics
        /// needs a live control.
        /// </summary>
        private void o(int rowIndex)
        {
            if(IsDisposed || Disposing)
                return;

            // The Graphics is only needed for measuring and is disposed before FirstRow is set.
            Graphics g = CreateGraphics();
            int firstRow = this.b(g, rowIndex);
            g.Dispose();
            g = null;

            this.FirstRow = firstRow;
        }
        /// <summary>
        /// Outside card view the requested row simply becomes FirstRow. Card view needs the card
        /// layout in a() to find the first row.
        /// </summary>
        private void p(int rowIndex)
        {
            if(IsDisposed || Disposing)
                return;

            if(viewMode != Janus.Windows.GridEX.View.CardView)
            {
                FirstRow = rowIndex;
                return;
            }

            Graphics g = CreateGraphics();
            int firstRow  = this.a(g, rowIndex);
            g.Dispose();
            g = null;

            this.FirstRow = firstRow;
        }
        
        /// <summary>
        /// Card-view counterpart of b(). It first tries to answer from the current card list in cardLayouts,
        /// otherwise it rebuilds cardLayouts by stacking cards from rowIndex back toward row 0. Cards fill
        /// columns top to bottom, and a new column starts when the client height would overflow.
        /// Example with cardSpacingValue 4, no extra spacing, a bottom of 300 and cards 100 high: cards sit at Y
        /// 4, 108, and the third (212 + 100 &gt; 300) moves to the next column.
        /// </summary>
        private int a(Graphics g, int rowIndex)
        {
			// Keeps calling t() until layoutCurrent is true before cardLayouts and firstRowIndex are read.
			while (!layoutCurrent)
			{
				this.t();
			}
			Internal.CardLayoutInfo card = null;
			if (this.cardLayouts != null)
			{
				foreach (Internal.CardLayoutInfo item in this.cardLayouts)
				{
					if (item.GetRowPosition() == rowIndex)
					{
						card = item;
						break;
					}
				}
			}
			// When the requested row already has a card, the result comes from that card. A card
			// with cardColumn 0 gives firstRowIndex, otherwise the result is the row of the card with cardColumn 1 whose Y
			// equals cardSpacingValue. If no card matches, control falls through to a full rebuild.
			if (card != null)
			{
				if (card.cardColumn == 0)
				{
					return firstRowIndex;
				}
				foreach (Internal.CardLayoutInfo item in cardLayouts)
				{
					if (item.cardColumn == 1 && item.location.Y == cardSpacingValue)
					{
						return item.GetRowPosition();
					}
				}
			}
			if (cardLayouts == null)
			{
				cardLayouts = new Internal.CardLayoutInfoCollection();
			}
			cardLayouts.clw();
			Rectangle clientRectangle = base.ClientRectangle;
			rowMap.a(currentGridEXRow);
			int columnIndex = 0;
			GridEXFormatStyle cardStyle = GetCardCaptionFormatStyle();
			Janus.Data.JanusRowManager rows = aR();
			Point point = new Point(cardSpacingValue, cardSpacingValue);
			int extraSpacing = 0;
			// Cards are spaced 5 pixels further apart only when the Cards style area's a() is
			// non-null and cardBorders is set.
			if (controlStyle.GetStyle(GridStyleArea.Cards).GetOffice2007Renderer() != null && cardBorders)
			{
				extraSpacing = 5;
			}
			int i = rowIndex;
			Janus.Data.JanusRow dataRow = null;
			if (i >= 0 && i < rows.Count)
			{
				dataRow = rows[i];
			}
			while (dataRow != null)
			{
				GridEXRow row = this.GetGridEXRow(dataRow);
                this.PrepareRow(row, false);
                row.layoutDirty = false;

				GridEXFormatStyle tableStyle = GetCardColumnHeaderFormatStyle(row.Table);

				// Each style is passed to cjq() once the card item has been measured, as every
				// style obtained in this file is.
				GridEXFormatStyle rootStyle = GetRowFormatStyle(RootTable, row.GetJanusRow());
				Internal.CardLayoutInfo cardItem = CreateRowDrawing(g, false, row, cardStyle, tableStyle, rootStyle);
				rootStyle.Dispose();
				tableStyle.Dispose();
				// Only the very first card skips the height check, so it is placed even if it is
				// taller than the client area.
				if (point.Y == cardSpacingValue)
				{
					cardItem.location = point;
				}
				else
				{
                    // point.Y already includes the spacing added after the previous card, so that
                    // spacing is subtracted before testing the bottom edge.
                    if (point.Y - extraSpacing + cardItem.c() > clientRectangle.Bottom)
					{
						point.X += cardWidthValue + cardSpacingValue + extraSpacing;
						// A new column that would cross the right edge ends the layout. Row i does
						// not fit, so the first row shown is i + 1.
						if (point.X + cardItem.d() > clientRectangle.Right)
						{
							return i + 1;
						}
						columnIndex++;
						point.Y = cardSpacingValue;
					}
					cardItem.location = point;
				}
				// The card keeps its column index, which the early-return check above reads on
				// later calls. i decreases, so layout proceeds toward row 0.
				cardItem.cardColumn = columnIndex;
				cardLayouts.a(cardItem);
				point.Y += cardItem.c() + cardSpacingValue + extraSpacing;
				i--;
				if (i >= 0 && i < rows.Count)
				{
					dataRow = rows[i];
				}
				else
				{
					dataRow = null;
				}
			}
			// When every row down to 0 fits, the loop ends with i at -1, and that value is
			// returned.
			return i;
		}
		/// <summary>
		/// Finds the smallest first row for which rows firstRow through rowIndex fit in bodyRowsBottom - bodyRowsTop.
		/// Each pass moves firstRow up by one and re-sums the heights. heights caches measured row
		/// heights (-1 means not measured), so each row is laid out once. Example: 100 available,
		/// rows 30 high, rowIndex 5. Starting at 5 gives 30, at 4 gives 60, at 3 gives 90, and at 2
		/// gives 120, which breaks, so the result is 3. When the height is not positive or there
		/// are no rows, rowIndex is returned unchanged.
		/// </summary>
		private int b(Graphics g, int rowIndex)
		{
			int availableHeight = (bodyRowsBottom - bodyRowsTop);
			if (availableHeight <= 0 || aR() == null)
			{
				return rowIndex;
			}
			GridEXFormatStyle style;
			Janus.Data.JanusRowManager rows = aR();
			int[] heights = new int[rows.Count];
			for (int i = 0; i < rows.Count; i++)
			{
				heights[i] = -1;
			}
			int firstRow = rowIndex;
			int result = rowIndex;
			Internal.LayoutRowInfo rowLayout;
			while (true)
			{
				GridEXTable currentTable = RootTable;
				int totalHeight = 0;
				int top = bodyRowsTop;
				Janus.Data.JanusRow dataRow = null;
				int position = firstRow;
				if (position >= 0 && position < rows.Count)
				{
					dataRow = rows[position];
				}
				Janus.Data.JanusRow previousRow = null;
				// A pass also stops at the client bottom or once it has passed rowIndex.
				while (dataRow != null && top < this.ClientRectangle.Bottom && position <= rowIndex)
				{
					GridEXTable table = (GridEXTable)dataRow.Table;
					int rowHeight = 0;
					// A change of table adds tableSpacing spacing when positive. It also adds the height
					// from table.a(g, style, false), plus table.a(g) when q() holds, if l() or
					// JanusRowHelper.IsFirstChild() is true or the row is the first of the pass. These heights are not
					// cached in heights.
					if (currentTable != table)
					{
						if (tableSpacing > 0)
						{
							totalHeight += tableSpacing;
							top += tableSpacing;
						}
						if (table.GetDefaultOrGridEXRepeatHeaders() || Janus.Windows.GridEX.Data.JanusRowHelper.IsFirstChild(dataRow) || previousRow == null)
						{
							style = this.GetHeaderFormatStyle(table);
							rowHeight = table.GetMaxColumnHeaderHeightForTable(g, style, false);
							if (table.TableHeaderInternal)
							{
								rowHeight += table.GetTableHeaderHeight(g);
							}
							style.Dispose();
							totalHeight += rowHeight;
							top += rowHeight;
						}
						currentTable = table;
					}
					if (heights[position] == -1)
					{
						GridEXRow row = GetGridEXRow(dataRow);
                        this.PrepareRow(row, false);
                        row.layoutDirty = false;
						// Each row type gets its own style and layout method. Group headers, group
						// footers and top new records use table-level styles. Other new records
						// and data rows use a style chosen by the row's position among its
						// parent's children, and their layout is given the client width.
						switch (row.RowType)
						{
							case RowType.GroupHeader:
								style = this.GetGroupRowFormatStyle(table);
								rowLayout = table.GetGroupHeaderLayoutRow(g, row, previousRow, style, this.GetFrozenColumnCount());
								style.Dispose();
								break;
							case RowType.NewRecord:
							{
								if (table.GetDefaultOrGridEXNewRowPosition() == Janus.Windows.GridEX.NewRowPosition.TopRow)
								{
									style = this.GetNewRowFormatStyle(table);
									rowLayout = table.Layout(g, row, previousRow, style, this.GetFrozenColumnCount());
								}
								else
								{
									int childPosition = dataRow.ParentRow.PositionOfChild(dataRow);
									style = this.GetRowFormatStyle(table, childPosition);

									rowLayout = table.BuildDataRowLayout(g, row, previousRow, style, this.ClientRectangle.Width, this.GetFrozenColumnCount());
								}
								style.Dispose();
								break;
							}
							case RowType.GroupFooter:
								style = GetGroupTotalRowFormatStyle(table);
								rowLayout = table.GetGroupTotalHeaderLayoutRow(g, row, previousRow, style, this.GetFrozenColumnCount());
								style.Dispose();
								break;
							case RowType.TotalRow:
								style = GetTotalRowFormatStyle(table);
								// When table.u() holds, the total row is measured without a
								// previous row.
								if (table.IsSelfReferencingTableInternal)
								{
									rowLayout = table.BuildTotalRowLayout(g, row, null, style, this.GetFrozenColumnCount());
								}
								else
								{
									rowLayout = table.BuildTotalRowLayout(g, row, previousRow, style, this.GetFrozenColumnCount());
								}
								style.Dispose();
								break;
							default:
								{
									int childPosition = dataRow.ParentRow.PositionOfChild(dataRow);
									style = this.GetRowFormatStyle(table, childPosition);
									rowLayout = table.BuildDataRowLayout(g, row, previousRow, style, this.ClientRectangle.Width, this.GetFrozenColumnCount());
									style.Dispose();
									break;
								}
						}
						// The height is read and cached before ReleaseItems() is called on the layout.
						rowLayout.gridEXRow = row;
						rowHeight = rowLayout.Height;
						heights[position] = rowHeight;
						rowLayout.ReleaseItems();
					}
					else
					{
						rowHeight = heights[position];
					}
					totalHeight += rowHeight;
					if (totalHeight > availableHeight)
					{
						break;
					}
					previousRow = dataRow;
					position++;
					if (position < rows.Count)
					{
						dataRow = rows[position];
					}
					else
					{
						dataRow = null;
					}
				}
				// The pass overflowed, so the previous firstRow stays as the result. Otherwise
				// this firstRow fits and one more row above it is tried.
				if (totalHeight >= availableHeight + 1)
				{
					break;
				}
				result = firstRow;
				if (firstRow <= 0)
				{
					break;
				}
				firstRow--;
			}
			return result;
		}

		/// <summary>
		/// Returns true when position lies in [firstRowIndex, firstRowIndex + bodyLayoutRows.CountVisible); for example, firstRowIndex 10 and c() 5
		/// accept 10 through 14. It returns true outright when bodyLayoutRows is null.
		/// </summary>
		private bool IsPositionShown(int position)
		{
			if (bodyLayoutRows == null)
			{
				return true;
			}
			while (!layoutCurrent)
			{
				this.t();
			}
			if (position >= firstRowIndex && position < firstRowIndex + bodyLayoutRows.CountVisible)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same range test against the card count cardLayouts.GetFullyShownCount(). Unlike IsPositionShown(), it returns false when cardLayouts is
		/// null.
		/// </summary>
		private bool IsCardShown(int position)
		{
			while (!layoutCurrent)
			{
				this.t();
			}
			if (cardLayouts != null && position >= firstRowIndex && position < firstRowIndex + cardLayouts.GetFullyShownCount())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Does nothing while ul is set. When a filter mode is active, it drops filterRow and removes the
		/// root table's filter. When rowMap is null, it returns before m(true) and Relayout() run.
		/// </summary>
		internal void l(GridEXTable table)
		{
			if (ul)
			{
				return;
			}
			tryEndEdit();
			W();
			if (filterModeValue != FilterMode.None)
			{
				filterRow = null;
				RootTable.RemoveFilter();
			}
			if (rowMap == null)
			{
				return;
			}
			m(true);
			this.Relayout();
		}

		internal void m(GridEXTable table)
		{
			this.tryEndEdit();
			this.Relayout();
		}

		/// <summary>
		/// After refreshing dataSourceManager, it shows recordNavigatorControl's add-new button as the root table allows new records, only when both RootTable and recordNavigatorControl
		/// exist, then calls Relayout().
		/// </summary>
		internal void au()
		{
			dataSourceManager.Refresh(false);
            if (RootTable != null && recordNavigatorControl != null)
            {
                this.recordNavigatorControl.ShowAddNewButton = RootTable.GetDefaultOrGridEXAllowAddNew();
            }
			this.Relayout();
		}

		/// <summary>
		/// Returns a new collection holding just the given table, or an empty one for null.
		/// </summary>
		internal static GridEXTableCollection CreateTableCollection(GridEXTable table)
		{
			GridEXTableCollection gridEXTableCollection = new GridEXTableCollection();
            if (table != null)
            {
                gridEXTableCollection.AddTable(table);
            }
			return gridEXTableCollection;
		}

		internal void ResetTables()
		{
			// Tables is replaced, not modified: it holds RootTable and its child tables (or nothing) afterward.
			tablesValue = CreateTableCollection(RootTable);
			this.Relayout();
		}

		/// <summary>
		/// Gets all the <see cref="GridEXTable">tables</see> associated to the current <see cref="RootTable"/>.
		/// </summary>
		[Browsable(false)]
		public GridEXTableCollection Tables
		{
			// Returns the collection ResetTables() last built. A reference taken earlier still points to
			// the previous collection.
			get
			{
				return tablesValue;
			}
		}
		
		/// <summary>
		/// Selects the row at position and returns its new item. It throws
		/// InvalidOperationException in single selection when something is already selected, or
		/// when a same-table multiple selection would mix tables. It throws ArgumentNullException
		/// when IsValidRowPosition() rejects the position. An already-flagged row adds no item and returns null, yet
		/// SelectionChanged is still raised unless suppressSelectionChanged is set.
		/// </summary>
		internal GridEXSelectedItem AddSelectedRow(int position)
		{
			if (selectionMode == Janus.Windows.GridEX.SelectionMode.SingleSelection && selectedItems.Count > 0)
			{
				throw new System.InvalidOperationException();
			}
			if (!IsValidRowPosition(position))
			{
				throw new System.ArgumentNullException();
			}
			// Position -2 is the filter row, which the row manager does not hold.
			Janus.Data.JanusRow row = position == -2 ? dataSourceManager.FilterRow : dataSourceManager.RowManager[position];
			if (selectionMode == Janus.Windows.GridEX.SelectionMode.MultipleSelectionSameTable)
			{
				foreach (GridEXSelectedItem selectedItem in selectedItems)
				{
					Janus.Windows.GridEX.GridEXRow lastSelectedRow = selectedItem.GetRow();
					if (lastSelectedRow.Table != row.Table)
					{
						throw new System.InvalidOperationException();
					}
				}
			}
			GridEXSelectedItem item = null;
			if (!Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(row).IsSelected())
			{
				item = new GridEXSelectedItem(this, row);
				// The row is flagged and repainted before the item joins selectedItems.
				Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(row).SetSelected(true);
				this.InvalidateRow(row);
				selectedItems.Add(item);
			}
			// suppressSelectionChanged suppresses the event, which lets SelectCurrentRowOnly() make several changes under one
			// notification.
			if (!suppressSelectionChanged)
			{
				this.OnSelectionChanged(System.EventArgs.Empty);
			}
			return item;
		}

		/// <summary>
		/// Expands all of the collapsed rows of the control.
		/// </summary>
		public void ExpandGroups()
		{
			dataSourceManager.ExpandGroups();
		}

		internal void b(GridEXGroup group)
		{
			dataSourceManager.ExpandGroup(group);
		}

		internal void c(GridEXGroup group)
		{
			dataSourceManager.CollapseGroup(group);
		}

		/// <summary>
		/// Collapses all of the expanded rows of the control.
		/// </summary>
		public void CollapseGroups()
		{
			dataSourceManager.CollapseGroups();
		}

		/// <summary>
		/// Expands the collapsed records in the control.
		/// </summary>
		public void ExpandRecords()
		{
			ExpandRecords(null);
		}

		/// <summary>
		/// Expands the collapsed records in the specified table.
		/// </summary>
		/// <param name="table">The <see cref="GridEXTable"/> to expand its children.</param>
		public void ExpandRecords(GridEXTable table)
		{
			if (table != null && table.GridEX != this)
			{
				throw new InvalidOperationException(Res.GetString("InvalidTableInGrid"));
			}

			// A null table is passed through to dataSourceManager. Afterward, null falls back to RootTable for
			// the auto-size check, which resizes the expand column when the table is self-referencing and
			// AutoSizeColumnOnExpand is set.
			dataSourceManager.ExpandDataRows(table);

			if (table == null)
			{
				table = RootTable;
			}
			if (table != null && table.IsSelfReferencingTableInternal && table.SelfReferencingSettings.AutoSizeColumnOnExpand)
			{
				GridEXColumn column = table.SelfReferencingExpandColumn;
				if (column != null)
				{
					column.AutoSize();
				}
			}
		}

		/// <summary>
		/// Collapse all of the records in the control.
		/// </summary>
		public void CollapseRecords()
		{
			// Unlike ExpandRecords, there is no ownership check and no column auto-size.
			dataSourceManager.CollapseDataRows(null);
		}

		/// <summary>
		/// Collapses all of the records of the specified table.
		/// </summary>
		/// <param name="table">The <see cref="GridEXTable"/> to expand its children.</param>
		public void CollapseRecords(GridEXTable table)
		{
			if (table != null && table.GridEX != this)
			{
				throw new InvalidOperationException(Res.GetString("InvalidTableInGrid"));
			}
			dataSourceManager.CollapseDataRows(table);
		}

		/// <summary>
		/// Clears the row's selected flag, then repaints the row. It does not
		/// remove the item from selectedItems.
		/// </summary>
		internal void UnmarkSelectedItem(GridEXSelectedItem item)
		{
			Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(item.row).SetSelected(false);
			this.InvalidateRow(item.row);
			if (!suppressSelectionChanged)
			{
				this.OnSelectionChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns early on an empty selection, so no event is raised. Each row is unflagged and
		/// repainted before selectedItems.Clear() runs.
		/// </summary>
		internal void ClearSelectedItems()
		{
			if (selectedItems.Count == 0)
			{
				return;
			}
			foreach (GridEXSelectedItem selectedItem in selectedItems)
			{
				Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(selectedItem.row).SetSelected(false);
				this.InvalidateRow(selectedItem.row);
			}
			selectedItems.Clear();
			if (!suppressSelectionChanged)
			{
				this.OnSelectionChanged(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the collection of selected rows.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXSelectedItemCollection SelectedItems
		{
			get
			{
				return selectedItems;
			}
		}

		/// <summary>
		/// In table view it looks in bodyLayoutRows, then topLayoutRows, then bottomLayoutRows for the layout whose row's a() is this
		/// data row. It invalidates a full-width band with one pixel of margin: Y 40 and height 20
		/// become Y 39 and height 22. With no match nothing is invalidated. Other views repaint the
		/// whole control.
		/// </summary>
		internal void InvalidateRow(Janus.Data.JanusRow row)
		{
			if (row == null)
			{
				return;
			}
			if (viewMode == View.TableView)
			{
				Internal.LayoutRowInfo rowLayout = null;
				if (this.bodyLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.bodyLayoutRows)
					{
						if (item.gridEXRow != null && item.gridEXRow.GetJanusRow() == row)
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout == null && this.topLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.topLayoutRows)
					{
						if (item.gridEXRow != null && item.gridEXRow.GetJanusRow() == row)
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout == null && this.bottomLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.bottomLayoutRows)
					{
						if (item.gridEXRow != null && item.gridEXRow.GetJanusRow() == row)
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout != null)
				{
					Rectangle rc = new System.Drawing.Rectangle(this.ClientRectangle.Left, rowLayout.Location.Y, this.ClientRectangle.Width, rowLayout.Height);
					rc.Inflate(1, 1);
					this.Invalidate(rc);
				}
			}
			else
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Repaints just one layout item's rectangle, with one pixel of margin on every side.
		/// </summary>
		private void InvalidateItem(Internal.LayoutItem item)
		{
			if (item == null)
			{
				return;
			}				
			Rectangle rc = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
			rc.Inflate(1, 1);
			this.Invalidate(rc);
		}

		/// <summary>
		/// Same search and repaint as InvalidateRow(JanusRow), but layouts are matched to the GridEXRow through
		/// IsSameRow(item.gridEXRow, gridExRow).
		/// </summary>
		internal void InvalidateRow(GridEXRow gridExRow)
		{
			if (gridExRow == null)
			{
				return;
			}
			if (viewMode == View.TableView)
			{
				Internal.LayoutRowInfo rowLayout = null;
				if (this.bodyLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.bodyLayoutRows)
					{
						if (IsSameRow(item.gridEXRow, gridExRow))
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout == null && this.topLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.topLayoutRows)
					{
						if (IsSameRow(item.gridEXRow, gridExRow))
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout == null && this.bottomLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo item in this.bottomLayoutRows)
					{
						if (IsSameRow(item.gridEXRow, gridExRow))
						{
							rowLayout = item;
							break;
						}
					}
				}
				if (rowLayout != null)
				{
					Rectangle rc = new Rectangle(ClientRectangle.Left, rowLayout.Location.Y, ClientRectangle.Width, rowLayout.Height);
					rc.Inflate(1, 1);
					this.Invalidate(rc);
				}
			}
			else
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Does nothing until layoutCurrent is set. In table view it repaints each selected row in bodyLayoutRows and topLayoutRows,
		/// without the margin InvalidateRow() adds, and bottomLayoutRows is not searched.
		/// </summary>
		private void InvalidateSelectedRows()
		{
			if (!this.layoutCurrent)
			{
				return;
			}
			if (this.View == View.TableView)
			{
				if (bodyLayoutRows != null)
					foreach (Internal.LayoutRowInfo rowLayout in this.bodyLayoutRows)
					{
						if (rowLayout.gridEXRow != null && rowLayout.gridEXRow.Selected)
						{
							System.Drawing.Rectangle clientRectangle = this.ClientRectangle;
							System.Drawing.Rectangle rc = new System.Drawing.Rectangle(clientRectangle.Left, rowLayout.Location.Y, this.ClientRectangle.Width, rowLayout.Height);
							this.Invalidate(rc);
						}
					}
				if (this.topLayoutRows != null)
					foreach (Internal.LayoutRowInfo rowLayout in this.topLayoutRows)
					{
						if (rowLayout.gridEXRow != null && rowLayout.gridEXRow.Selected)
						{
							System.Drawing.Rectangle clientRectangle = this.ClientRectangle;
							System.Drawing.Rectangle rc = new System.Drawing.Rectangle(clientRectangle.Left, rowLayout.Location.Y, this.ClientRectangle.Width, rowLayout.Height);
							this.Invalidate(rc);
						}
					}
			}
			else
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// -3 is always rejected. -2 is accepted only when a filter mode is active, and -1 only in
		/// table view when RootTable.i() holds and new rows sit at the top. The value from GetTotalRowPosition() is
		/// accepted, so with RowCount 10 and a total row, 10 passes but 11 fails. Other positions
		/// must lie in 0 to Count - 1.
		/// </summary>
		private bool IsValidRowPosition(int position)
		{
			if (position == -3)
			{
				return false;
			}
			else if (position == -2)
			{
				return filterModeValue != Janus.Windows.GridEX.FilterMode.None;
			}
			else if (position == -1)
			{
				if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew() && RootTable.GetDefaultOrGridEXNewRowPosition() == Janus.Windows.GridEX.NewRowPosition.TopRow)
				{
					return viewMode == View.TableView;
				}
				return false;
			}
			else
			{
				int num = this.GetTotalRowPosition();
				if (num != -1 && position == num)
				{
					return true;
				}
				// -3 to -1 are handled above, so position < -1 only catches values below -3.
				if (position < -1 || position >= aR().Count)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Returns RowCount when the root table's TotalRow is True, or when it is Inherit and the
		/// grid's is True. Otherwise it returns -3, which IsValidRowPosition() has already rejected before
		/// comparing.
		/// </summary>
		private int GetTotalRowPosition()
		{
			if (RootTable != null)
			{
				if (RootTable.TotalRow == InheritableBoolean.True)
				{
					return RowCount;
				}
				if ((RootTable.TotalRow == InheritableBoolean.Default) && this.TotalRow == InheritableBoolean.True)
				{
					return RowCount;
				}
			}
			return -3;
		}

		/// <summary>
		/// Invalid positions are ignored silently instead of throwing as AddSelectedRow() does.
		/// </summary>
		private void TryAddSelectedRow(int position)
		{
			if (!this.IsValidRowPosition(position))
			{
				return;
			}
			this.selectedItems.Add(position);
		}

		/// <summary>
		/// Stops after the first match, so one item at most is removed and the loop does not
		/// continue over the changed collection.
		/// </summary>
		private void RemoveSelectedRow(int position)
		{
			foreach (GridEXSelectedItem selectedItem in this.selectedItems)
			{
				if (selectedItem.Position == position)
				{
					this.selectedItems.Remove(selectedItem);
					break;
				}
			}
		}

		// Takes every selected row out of the selection without an event: the list's clear drops each row's selected
		// flag and repaints the row (GridEXSelectedItemCollection.OnClear) before the list is emptied.
		internal void ClearSelectedRows()
		{
			selectedItems.Clear();
		}

		/// <summary>
		/// Makes the selection exactly the current Row. It skips the work when Row is -3 with
		/// nothing selected, or when the single selected item already has Row and currentGridEXRow's row. While
		/// rebuilding, suppressSelectionChanged is set so per-item events stay quiet, and one SelectionChanged is raised
		/// only when xy is set.
		/// </summary>
		private void SelectCurrentRowOnly()
		{
			if (Row == -3 && selectedItems.Count == 0)
			{
				return;
			}
			if (selectedItems.Count == 1 && selectedItems[0].Position == Row && ((currentGridEXRow != null) && (currentGridEXRow.GetJanusRow() == selectedItems[0].row)))
			{
				return;
			}

			suppressSelectionChanged = true;
			this.ClearSelectedRows();
			this.TryAddSelectedRow(Row);
			// A Row of -2 resets selectionAnchorRow to 0; any other Row is copied.
			if (Row == -2)
			{
				selectionAnchorRow = 0;
			}
			else
			{
				selectionAnchorRow = Row;
			}
			if (xy)
			{
				this.OnSelectionChanged(System.EventArgs.Empty);
			}
			suppressSelectionChanged = false;
		}

		/// <summary>
		/// Finds the layout item for a cell. Table view searches topLayoutRows before bodyLayoutRows, matching rows
		/// through a(). Card view matches the card whose awg is the row and looks for a CardCell
		/// item. It returns null when no item is found.
		/// </summary>
		private Janus.Windows.GridEX.Internal.LayoutItem GetCellItem(GridEXRow row, GridEXColumn column)
		{
			if (row == null || column == null)
			{
				return null;
			}
			if (viewMode == View.TableView)
			{
				Janus.Windows.GridEX.Internal.LayoutItemType itemType = Internal.LayoutItemType.Cell;
				if (this.topLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo rowLayout in this.topLayoutRows)
					{
						if (rowLayout.GridEXRow != null && rowLayout.GridEXRow.GetJanusRow() == row.GetJanusRow())
						{
							foreach (Internal.LayoutItem item in rowLayout.items)
							{
								if (item.Column == column && item.ItemType == itemType)
								{
									return item;
								}
							}
						}
					}
				}
				if (this.bodyLayoutRows != null)
				{
					foreach (Internal.LayoutRowInfo rowLayout in this.bodyLayoutRows)
					{
						if (rowLayout.GridEXRow != null && rowLayout.GridEXRow.GetJanusRow() == row.GetJanusRow())
						{
							foreach (Internal.LayoutItem item in rowLayout.items)
							{
								if (item.Column == column && item.ItemType == Internal.LayoutItemType.Cell)
								{
									return item;
								}
							}
						}
					}
				}
			}
			else if (this.cardLayouts != null)
			{
				foreach (Internal.CardLayoutInfo card in this.cardLayouts)
				{
					if (card.gridEXRowValue == row)
					{
						foreach (Internal.LayoutItem item in card.itemsValue)
						{
							if (item.Column == column && item.ItemType == Internal.LayoutItemType.CardCell)
							{
								return item;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the FilterRowCell item, searching only topLayoutRows and matching the row by reference.
		/// </summary>
		private Janus.Windows.GridEX.Internal.LayoutItem b(GridEXRow row, GridEXColumn column)
		{
			if (row == null || column == null)
			{
				return null;
			}
			if (viewMode == View.TableView && this.topLayoutRows != null)
			{
				foreach (Internal.LayoutRowInfo rowLayout in this.topLayoutRows)
				{
					if (rowLayout.gridEXRow == row)
					{
						foreach (Internal.LayoutItem item in rowLayout.items)
						{
							if (item.Column == column && item.ItemType == Internal.LayoutItemType.FilterRowCell)
							{
								return item;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a cell's style in layers: the table style for the row (the top new-row style for
		/// top new records), then RowStyle, row.a(), the column's CellStyle, the cell's a() and
		/// FormatStyle. After that it applies rowWithErrorsFormatStyle when HasRowError(row) holds, and focusCellFormatStyle or selectedFormatStyleValue when the
		/// control has focus or wc is set. Each intermediate that differs from the next layer is
		/// released with cjq(), and only the final style goes to the caller.
		/// </summary>
		private GridEXFormatStyle f(Internal.LayoutItem item)
		{
			GridEXRow row = item.LayoutRow.GridEXRow;
            GridEXFormatStyle bn;

            if (item.Table.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow
                && row.RowType == RowType.NewRecord)
            {
                bn = this.GetNewRowFormatStyle(item.Table);
            }
            else
            {
                bn = this.GetRowFormatStyle(item.Table, row.GetJanusRow());
            }
			
			GridEXFormatStyle bn2 = bn.Merge(row.RowStyle);
			GridEXFormatStyle bn3 = bn2.WithConditionStyle(row.GetJanusRow());
			GridEXFormatStyle bn4 = bn3.Merge(item.Column.CellStyle);
			GridEXFormatStyle bn5 = bn4.Merge(row.Cells[item.Column.Index].GetCellStyle());
			GridEXFormatStyle bn6 = bn5.Merge(row.Cells[item.Column.Index].FormatStyle);
			GridEXFormatStyle bn7;
			if (HasRowError(item.LayoutRow.GridEXRow))
			{
				bn7 = bn6.Merge(this.rowWithErrorsFormatStyle);
			}
			else
			{
				bn7 = bn6;
			}
			GridEXFormatStyle bn8;
			if (this.ContainsFocus || wc)
			{
				if (this.FocusCellDisplayMode == FocusCellDisplayMode.UseFocusCellFormatStyle)
				{
					bn8 = bn7.Merge(this.focusCellFormatStyle);
				}
				else
				{
					bn8 = bn7.Merge(this.selectedFormatStyleValue);
				}
			}
			else
			{
				bn8 = bn7;
			}
			if (bn != bn2)
			{
				bn.Dispose();
			}
			if (bn2 != bn3)
			{
				bn2.Dispose();
			}
			if (bn3 != bn4)
			{
				bn3.Dispose();
			}
			if (bn4 != bn5)
			{
				bn4.Dispose();
			}
			if (bn5 != bn6)
			{
				bn5.Dispose();
			}
			if (bn7 != bn8)
			{
				bn7.Dispose();
			}
			return bn8;
		}

		/// <summary>
		/// Any pending timer is unhooked and disposed, so calling again restarts the
		/// double-click-time wait instead of adding a second timer.
		/// </summary>
		private void aA()
		{
			if (this.ya != null)
			{
                this.ya.Tick -= new System.EventHandler(d);
				this.ya.Dispose();
				this.ya = null;
			}
			this.ya = new System.Windows.Forms.Timer();
			this.ya.Interval = System.Windows.Forms.SystemInformation.DoubleClickTime;
            this.ya.Tick += new System.EventHandler(d);
			this.ya.Enabled = true;
		}

		/// <summary>
		/// One-shot tick: the timer is stopped and disposed before updateEditControl(true) runs, so it runs
		/// once per wait.
		/// </summary>
		private void d(object sender, System.EventArgs e)
		{
			this.ya.Stop();
            this.ya.Tick -= new System.EventHandler(d);
			this.ya.Dispose();
			this.ya = null;
            this.updateEditControl(true);
		}

		/// <summary>
		/// Decides whether a cell can be edited. Link and button cells never can. Filter-row cells
		/// follow FilterEditType, with SameAsEditType deferring to EditType. Selector columns
		/// always can. New-record cells need an EditType other than NoEdit and a table that allows adding, and
		/// other cells need an EditType other than NoEdit and a table that allows editing.
		/// </summary>
		private static bool g(Janus.Windows.GridEX.Internal.LayoutItem item)
		{
			if (item == null)
			{
				return false;
			}
			if (item.LayoutRow == null || item.LayoutRow.GridEXRow == null)
			{
				return false;
			}
			if (item.Column.ColumnType == Janus.Windows.GridEX.ColumnType.Link || item.Column.ButtonStyle == Janus.Windows.GridEX.ButtonStyle.ButtonCell)
			{
				return false;
			}
			if (item.LayoutRow.GridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow)
			{
				if (item.Column.EditType == Janus.Windows.GridEX.EditType.NoEdit && item.Column.FilterEditType == Janus.Windows.GridEX.FilterEditType.SameAsEditType)
				{
					return false;
				}
				if (item.Column.FilterEditType == Janus.Windows.GridEX.FilterEditType.NoEdit)
				{
					return false;
				}
				return true;
			}
			if (item.Column.ActAsSelector)
			{
				return true;
			}
			if (item.LayoutRow.GridEXRow.RowType == Janus.Windows.GridEX.RowType.NewRecord)
			{
				return item.Column.EditType != Janus.Windows.GridEX.EditType.NoEdit && item.Table.GetDefaultOrGridEXAllowAddNew();
			}
			return item.Column.EditType != Janus.Windows.GridEX.EditType.NoEdit && item.Table.GetDefaultOrGridEXAllowEdit();
		}
	}
}
