/*
 * Refreshes and paints the grid control. A paint pass applies the layout, then draws either the
 * base (tabular) view row by row or the card view, and finishes with the drop indicator and late
 * layout work. Every row painter builds a cell's format style in layers: view-level style,
 * alternating or special-row style, table style, row style, column and cell styles, error style,
 * then selection or current-cell style. It calls ResetAllCachedStyles on each intermediate once it
 * is merged. RefreshRow marks rows to reformat when a bound row changes, PrintRows picks the rows
 * to print, and the error helpers copy IDataErrorInfo or DataRow messages onto rows and cells
 * before they are drawn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Control that displays data from a data source in a highly customizable grid where users can view,
	/// format and edit data, as well as navigate through a hierarchy of data.
	/// </summary>
	public partial class GridEX : ScrollableBase,
		ISupportInitialize,
        ITextBoxOwner,
		IJanusControl,
		IJanusXmlLayoutsSupport,
		IFormatStyleOwner
    {
        // 
		// Miscellaneous.
		// 
        #region Miscellaneous

        internal void RefreshRow(GridEXRowData row)
        {
            // When the current row wraps the changed inner row and is already formatted, it is
            // reformatted at once; the sweep below still marks the group headers, totals and
            // footers, whose aggregates the change may alter.
            if (currentRow != null && currentRow.GetInnerRow() == row && currentRow.IsFormatted())
            {
                currentRow.Format();
            }
			// GetRow looks up the grid row that wraps the changed inner row. The null check
			// further down shows it can come back empty; then only the sweep below and the current
			// row decide what gets reformatted.
			GridEXRow rowToBeReFormatted = gridRows.GetRow(row);
        	bool formatData = false;
            // Group headers, total rows and group footers are marked on every refresh, whatever
            // row changed. Rows for which ColumnsAreUpToDate returns true against the changed
            // row's inner row are marked as well. Any mark sets formatData, so RecalcGridEngine
            // runs afterwards.
            foreach (GridEXRow gridRow in gridRows)
            {
                if (gridRow.RowType == RowType.GroupHeader || gridRow.RowType == RowType.TotalRow || gridRow.RowType == RowType.GroupFooter)
                {
                    formatData = true;
                    gridRow.m_MustReformat = true;
                }
                if (row.ColumnsAreUpToDate(gridRow.GetInnerRow()))
                {
                    formatData = true;
                    gridRow.m_MustReformat = true;
                }
            }
            // mustApplyLayout means the current row's visual state has to be rebuilt. That happens
            // when the current row is the changed row itself, or when it is a total, footer or
            // group header row, which this method always marks for reformatting.
            bool mustApplyLayout = false;
            if (currentRow != null )
            {
            	// A current row wrapping the changed inner row replaces the GetRow result. That
            	// way the reformat flag lands on the instance displayed as current, and the layout
            	// step below is triggered for it.
            	if( currentRow.GetInnerRow() == row)
            		rowToBeReFormatted = currentRow;
                else if (currentRow.RowType == RowType.TotalRow || currentRow.RowType == RowType.GroupFooter || currentRow.RowType == RowType.GroupHeader)
                    mustApplyLayout = true;
            }
            if (rowToBeReFormatted != null)
            {
            	rowToBeReFormatted.m_MustReformat = true;               
            	formatData = true;
            	if (rowToBeReFormatted == currentRow)
					mustApplyLayout = true;
            }
            // RowsCollectionChanged is called before RecalcGridEngine, so the engine recalculates
            // over a collection already flagged as changed. Both calls are skipped when no row was
            // marked.
            if (formatData)
            {
                gridRows.RowsCollectionChanged();
                RecalcGridEngine();
            }
            if (mustApplyLayout)
            {
                // Outside edit mode the current row's state is updated first. The m_IsCurrentRow
                // test below therefore sees its refreshed value.
                if (EditMode == EditMode.None)
                    UpdateCurrentRowState(false);
                // If the row is no longer flagged as current, the current row is cleared and then
                // moved to the linear row found for the changed inner row. Clearing first means
                // the second MoveCurrentRow starts from no current row.
                if (!currentRow.m_IsCurrentRow)
                {
                    MoveCurrentRow(null);
                    MoveCurrentRow(FindLinearRow( row));
                }
                else
                {
                    // Watermark flags on every cell of the current row are reset before
                    // ApplyLayout reapplies the layout to that row with its second argument set to
                    // true.
                    foreach (GridEXCell cell in currentRow.Cells)
                    {
                        cell.m_IsWatermarkImageSet = false;
                    }
                    ApplyLayout(currentRow, true);
                }
            }
        }

        #endregion

        #region GridEXPrintDocument

        
        /// <summary>
        /// Returns the rows a print document should print, taken from the categorizer that
        /// PrivateRowsCategorized returns. A Selection print range turns on the current-row-only
        /// flag passed to either method. RowsR is used only when the document asks for hierarchical
        /// printing, the grid is in base view and Hierarchical is set. Base view otherwise uses
        /// RowsNH with the document's PrintCollapsedRows choice, and card views always pass false
        /// for collapsed rows.
        /// </summary>
        internal ArrayList PrintRows(GridEXPrintDocument printDocument)
        {
            ArrayList rows;
            RowsCategorizer jnscu = PrivateRowsCategorized();
            bool printCurrenRowOnly = false;
            if (printDocument.PrinterSettings.PrintRange == PrintRange.Selection)
                printCurrenRowOnly = true;
            if (printDocument.PrintHierarchical && CurrentView == Janus.Windows.GridEX.View.BaseView && Hierarchical)
                rows = jnscu.RowsR(printDocument.PrintCollapsedRows, printCurrenRowOnly);
            else if (CurrentView == Janus.Windows.GridEX.View.BaseView)
                rows = jnscu.RowsNH(printDocument.PrintCollapsedRows, printCurrenRowOnly);
            else
                rows = jnscu.RowsNH(false, printCurrenRowOnly);
            return rows;
        }
        
        #endregion
        
        /// <summary>
        /// Draws the group-by box background starting at the client area's top and returns its
        /// height. The same height is stored in groupByBoxHeight. When the box is hidden or there
        /// is no root table, nothing is drawn, and both the returned value and the field are 0.
        /// </summary>
        private int DrawGroupByBoxBackground(LayoutRowInfo rowLayout, Graphics g)
        {
            int height = 0;

            int top = ClientRectangle.Top;
            if (!GroupByBoxVisible || rootTable == null)
            {
                groupByBoxHeight = 0;
                return height;
            }

            height = DrawGroupByBoxBackground(rowLayout, g, rootTable, groupByBox, top);

            groupByBoxHeight = height;

            return height;
        }
        #region Paint original
        /// <summary>
        /// Runs a full paint pass. ApplyLayout is repeated until layoutApplied becomes true, so
        /// drawing works on an applied layout. The view-specific painter runs between BeginSmooth
        /// and EndSmooth. The card-field drop indicator is drawn after the grid, so it sits on top.
        /// RunLateApplyLayout on the root table runs only after painting has finished.
        /// </summary>
        private void PaintGridImpl(Graphics graphics)
        {
            while (!layoutApplied)
            {
                ApplyLayout(graphics);
            }

            BeginSmooth();

            if (CurrentView == Janus.Windows.GridEX.View.BaseView)
                PaintBaseViewGrid(graphics);
            else
                PaintCardViewGrid(graphics);

            if (dropIndicatorCardFieldPosition != null && !dropIndicatorCardFieldPosition.IsEmpty(imageResources.Current()))
                DrawFieldDropIndicator(graphics);
            base.EndSmooth(graphics);

	        if( rootTable != null )
	        	rootTable.RunLateApplyLayout();
        }
        
        #endregion
        /// <summary>
        /// The overlay style is the row style for the table merged with m_RowOverlayStyle. The
        /// intermediate row style is reset because only the merged result is handed back.
        /// </summary>
        private GridEXFormatStyle GetRowOverlayFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle temp = GetRowFormatStyle(table);
            GridEXFormatStyle style = null;
            style = temp.Merge(m_RowOverlayStyle);
            temp.ResetAllCachedStyles();
            return style;
        }
        /// <summary>
        /// Starts from the header style merged with m_TableHeaderStyle. When the table has a
        /// non-empty TableHeaderFormatStyle, the result is the header style merged with that table
        /// style instead. The grid-level merge is then reset unless Merge returned that same
        /// object. Finally the base header style is reset whenever it is not the object being
        /// returned.
        /// </summary>
        internal GridEXFormatStyle GetTableHeaderStyle(GridEXTable table)
        {
            GridEXFormatStyle formatingStyle = GetHeaderFormatStyle(table);
            GridEXFormatStyle copy = formatingStyle.Merge(m_TableHeaderStyle);

            if (table != null && !table.TableHeaderFormatStyle.IsEmpty())
            {
                GridEXFormatStyle temp = formatingStyle.Merge(table.TableHeaderFormatStyle);

                if (temp != copy)
                    copy.ResetAllCachedStyles();
         
                copy = temp;
            }

            if (copy != formatingStyle)
                formatingStyle.ResetAllCachedStyles();

            return copy;
        }
        /// <summary>
        /// Resolves the header style through GetCurrentStyle from the inheritance flag, root table,
        /// current table and layout. It then layers the table's HeaderFormatStyle when that style
        /// is non-empty, and resets the unmerged style once it has been replaced.
        /// </summary>
        internal GridEXFormatStyle GetHeaderFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle style = null;
            style = m_headerStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            if (table != null && !table.HeaderFormatStyle.IsEmpty())
            {
                GridEXFormatStyle temp = style.Merge(table.HeaderFormatStyle);
                style.ResetAllCachedStyles();
                style = temp;
            }

            return style;
        }
        /// <summary>
        /// The base row style for a table is m_RowStyle resolved for the current context, merged
        /// with the table's RowFormatStyle when one is set. The inequality test means the style is
        /// reset only when Merge produced a different object. The object returned is therefore
        /// never the one reset here.
        /// </summary>
        internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle style = null;
            style = m_RowStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            if (table != null && table.RowFormatStyle != null)
            {
                GridEXFormatStyle temp = style.Merge(table.RowFormatStyle);

                if (temp != style)
                {
                    style.ResetAllCachedStyles();
                    style = temp;
                }
            }

            return style;
        }
        /// <summary>
        /// Alternating variant keyed on a row index. When EnableAlternatingColors is off, every
        /// index gets the plain row style. When it is on, even indexes get the plain style, and odd
        /// ones get it merged with m_AlternatingRowStyle and then with the table's
        /// AlternatingRowFormatStyle. Example: with alternation on, index 4 yields the plain style
        /// and index 7 the alternating one.
        /// </summary>
        internal GridEXFormatStyle GetRowFormatStyle(GridEXTable table, int index)
        {
            if (!EnableAlternatingColors)
                return GetRowFormatStyle(table);

            GridEXFormatStyle final = null;
            if (index % 2 == 0)
                final = GetRowFormatStyle(table);
            else
            {
                GridEXFormatStyle temp1 = GetRowFormatStyle(table);
                final = temp1.Merge(m_AlternatingRowStyle);

                if (table != null && table.AlternatingRowFormatStyle != null)
                {
                    GridEXFormatStyle temp2 = final.Merge(table.AlternatingRowFormatStyle);

                    if (temp2 != final)
                    {
                        final.ResetAllCachedStyles();
                        final = temp2;
                    }
                }

                // temp1 is reset only when the returned style is a distinct object. A caller never
                // receives a style whose cache was reset here.
                if (final != temp1)
                    temp1.ResetAllCachedStyles();
                
            }
            return final;
        }
        /// <summary>
        /// The total-row style layers m_tableTotalRowStyle, and then the table's
        /// TotalRowFormatStyle, over the base row style. Each intermediate is reset after it has
        /// been merged into the next layer.
        /// </summary>
        internal GridEXFormatStyle GetTotalRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle temp = GetRowFormatStyle(table);
            GridEXFormatStyle style = null;
            style = temp.Merge(m_tableTotalRowStyle);

            if (table != null && table.TotalRowFormatStyle != null)
            {
                GridEXFormatStyle temp2 = style.Merge(table.TotalRowFormatStyle);
                style.ResetAllCachedStyles();
                style = temp2;
            }
            temp.ResetAllCachedStyles();
            
            return style;
        }
        /// <summary>
        /// Unlike the other row styles, the group-row style does not start from the base row style.
        /// It resolves m_groupRowStyle for the current context and then overlays the table's
        /// GroupRowFormatStyle when one is set.
        /// </summary>
        internal GridEXFormatStyle GetGroupRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle style = null;
            style = m_groupRowStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            if (table != null && table.GroupRowFormatStyle != null)
            {
                GridEXFormatStyle temp = style.Merge(table.GroupRowFormatStyle);
                if (temp != style)
                {
                    style.ResetAllCachedStyles();
                    style = temp;
                }
            }

            return style;
        }
        /// <summary>
        /// Group total rows start from the group-row style, not the plain row style, and add
        /// m_groupTotalRowStyle and the table's GroupTotalRowFormatStyle on top. The starting group
        /// style is always reset before returning.
        /// </summary>
        internal GridEXFormatStyle GetGroupTotalRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle style = GetGroupRowFormatStyle(table);
            GridEXFormatStyle style2 = style;
            style2 = style.Merge(m_groupTotalRowStyle);

            if (table != null && table.GroupTotalRowFormatStyle != null)
            {
                GridEXFormatStyle temp = style2.Merge(table.GroupTotalRowFormatStyle);
                style2.ResetAllCachedStyles();
                style2 = temp;
            }
            style.ResetAllCachedStyles();
            return style2;
        }
        /// <summary>
        /// The new-row style is the base row style plus m_NewRowStyle plus the table's
        /// NewRowFormatStyle, with no alternation. DrawDataRow calls this only for a new row at the
        /// top position and builds its own chain for other positions.
        /// </summary>
        private GridEXFormatStyle GetNewRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle temp = GetRowFormatStyle(table);
            GridEXFormatStyle style = temp.Merge(m_NewRowStyle);

            if (table != null && table.NewRowFormatStyle != null)
            {
                GridEXFormatStyle temp2 = style.Merge(table.NewRowFormatStyle);
                style.ResetAllCachedStyles();
                style = temp2;
            }
            temp.ResetAllCachedStyles();
            return style;
        }
        /// <summary>
        /// The empty-row style comes straight from m_emptyRowStyle, resolved for the current
        /// context, with no table-level layer added.
        /// </summary>
        private GridEXFormatStyle GetEmptyRowFormatStyle(GridEXTable table)
        {
            GridEXFormatStyle style = null;
            style = m_emptyRowStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            return style;
        }
        /// <summary>
        /// The new-record cell style is resolved from m_newRecordCellStyle for the current context,
        /// with nothing merged on top.
        /// </summary>
        private GridEXFormatStyle GetNewCellFormatStyle()
        {
            GridEXFormatStyle style = null;
            style = m_newRecordCellStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            return style;
        }
        /// <summary>
        /// The card view uses this style as the one shared style for every card it draws. It is
        /// resolved from m_SelectedInvoiceRowStyle for the current context.
        /// </summary>
        internal GridEXFormatStyle GetSelectedInvoiceRowFormatStyle()
        {
            GridEXFormatStyle style = null;
            style = m_SelectedInvoiceRowStyle.GetCurrentStyle(m_InheritStyles, GetRootTable(), GetCurrentTable(), layout);

            return style;
        }

        /// <summary>
        /// The group level is passed as the row index, so with alternating colors on, odd levels
        /// start from the alternating row style. m_groupHeaderStyle is merged on top of that base.
        /// Example: level 1 starts from the alternating style and level 2 from the plain one.
        /// </summary>
        internal GridEXFormatStyle GetGroupHeaderStyle(int level)
        {
            GridEXFormatStyle style = GetRowFormatStyle(rootTable, level);
            GridEXFormatStyle temp = style.Merge(m_groupHeaderStyle);
            style.ResetAllCachedStyles();
            return temp;
        }
        #region Drawing Code
        /// <summary>
        /// Draws each card in rowsLinealLayout with one style shared by all cards. For the card
        /// holding the current Row, the card cell of currentColumn is drawn a second time after the
        /// card, so it appears over it; the search stops at the first match. Card separators are
        /// filled with the color scheme's grid-line color, shifted by the scroll offset, except in
        /// SingleCard view. The shared style is reset at the end.
        /// </summary>
        private void PaintCardViewGrid(Graphics g)
        {
            GridEXFormatStyle headerStyle = GetSelectedInvoiceRowFormatStyle();
            if (rowsLinealLayout != null)
            {
                foreach (CardLayout gridExRowLayout in rowsLinealLayout)
                {
                    DrawLinealRowCard(g, gridExRowLayout, headerStyle);
                    if (currentColumn != null && gridExRowLayout.GetRow() == Row)
                    {
                        foreach (ItemLayout gridExItemLayout in gridExRowLayout.mGridExItemLayouts)
                        {
                            if (gridExItemLayout.colPosition == LayoutItemType.CardCell &&
                                gridExItemLayout.column == currentColumn)
                            {
                                DrawCardCell(g, gridExItemLayout);
                                break;
                            }
                        }
                    }
                }
            }

            if (CurrentView != Janus.Windows.GridEX.View.SingleCard)
            {
                Brush gridLinesBrush = new SolidBrush(imageResources.Current().GetVisualStyle().GetColorScheme().GetColor(GridColors.Gridline));
                foreach (Rectangle r in cardSeparatorsToDraw)
                {
                    g.FillRectangle(gridLinesBrush, GetScrollOffsetRect(r, false));
                }
                gridLinesBrush.Dispose();
            }
            headerStyle.ResetAllCachedStyles();
            headerStyle = null;
        }
        /// <summary>
        /// Paints column headers first, then every layout row in columnLayoutList, then the record
        /// layouts in order.
        /// </summary>
        private void PaintBaseViewGrid(Graphics g)
        {
            DrawHeaders(g, false);
            if (columnLayoutList != null)
            {
                foreach (RowLayout cell in columnLayoutList)
                {
                    DrawRow(g, cell);
                }
            }
            if (recordsLayout != null)
            {
                int currentRowIndex;
                for (currentRowIndex = 0; currentRowIndex < recordsLayout.GetCount(); ++currentRowIndex)
                {
                    RowLayout line = recordsLayout.GetAt(currentRowIndex);
                    // A space row is handed the layout row that follows it, or null when it is the
                    // last record layout.
                    if (line.LayoutRowType == LayoutRowType.Space)
                    {
                        if (currentRowIndex < recordsLayout.GetCount() - 1)
                            DrawLinealSpace(g, line, recordsLayout.GetAt(currentRowIndex + 1));
                        else 
                            DrawLinealSpace(g, line, null);

                    }
                    else
                        DrawRow(g, line);
                }
            }
            // With no rows and a root table, the empty-grid text is centered horizontally just
            // under the last layout row in columnLayoutList. Example: a last row at offset Y 40
            // with height 20 puts the text at Y 61. Nothing is drawn when columnLayoutList is null
            // or the text is empty.
            if (RowCount == 0 && rootTable != null)
            {
                if (BuiltInTexts[GridEXBuiltInText.EmptyGridInfo].Length > 0)
                {
                    int top = 0;
                    if (columnLayoutList != null)
                    {
                        RowLayout row = columnLayoutList.GetAt(columnLayoutList.GetCount() - 1);
                        top = row.m_Offset.Y + row.m_Height + 1;
                        Rectangle emptyTextBounds = ClientRectangle;
                        emptyTextBounds.Y = top;

                        StringFormat sf = new StringFormat();
                        sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                        sf.Alignment = StringAlignment.Center;

						GridEXFormatStyle emptyGridTextStyle = GetRowFormatStyle(rootTable);
                        g.DrawString(BuiltInTexts[GridEXBuiltInText.EmptyGridInfo], emptyGridTextStyle.GetFont(Font), emptyGridTextStyle.GetForeColorBrush(), emptyTextBounds, sf);
                        emptyGridTextStyle.ResetAllCachedStyles();
                        sf.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Writes the table's NewRowInfoText into the new row unless that row is the current row.
        /// The text starts in the first Header-position cell of an editable Text or ImageAndText
        /// column and stretches to one pixel short of the row's right edge. Example: a cell at left
        /// 120 in a row ending at 500 gets width 379. The text stays on one line, vertically
        /// centered and ellipsis-trimmed, and '&amp;' is shown literally.
        /// </summary>
        private void DrawNewRowInfo(Graphics g, RowLayout row) 
        {
            if (!Object.ReferenceEquals(row.GridEXRow, currentRow) && (row.Table.NewRowInfoText != null && row.Table.NewRowInfoText.Length >0))
            {
                ItemLayout firstCell = null;
                foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                {
                    if (layoutCell.colPosition == LayoutItemType.Header && layoutCell.column.EditType != EditType.NoEdit)
                        if (layoutCell.column.ColumnType == ColumnType.Text || layoutCell.column.ColumnType == ColumnType.ImageAndText)
                        {
                            firstCell = layoutCell;
        					break;
        				}
                }
                if (firstCell != null) 
                {
					 Rectangle cellBounds = firstCell.GetBounds();	
					cellBounds.Width = row.GetRowBounds().Right - cellBounds.Left - 1;
                    cellBounds = GetScrollOffsetRect(cellBounds, firstCell.PositionInLayout);

                    Brush foreBrush = imageResources.GetForeColorBrush();
                    
                    StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                    sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                    sf.Alignment = StringAlignment.Near;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
            
                    sf.LineAlignment = StringAlignment.Center;
                    g.DrawString(row.Table.NewRowInfoText, Font, foreBrush , cellBounds, sf);
            
                
                    sf.Dispose();
                }
            }
        }
        /// <summary>
        /// Places the filter prompt the same way as the new-row hint, but in the first
        /// FilterRowCell of an editable text column. It is written only when the row exists, is not
        /// the current row, ShowFilterRowPrompt is set and filterRowPrompt is non-empty.
        /// </summary>
        private void DrawFilterRow(Graphics g, RowLayout row) 
        {
            if (row.GridEXRow != null && !Object.ReferenceEquals(row.GridEXRow, currentRow) && ShowFilterRowPrompt && filterRowPrompt.Length>0)
            {
                ItemLayout firstCell = null;
                foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                {
                    if (layoutCell.colPosition == LayoutItemType.FilterRowCell && layoutCell.column.EditType != EditType.NoEdit)
                        if (layoutCell.column.ColumnType == ColumnType.Text || layoutCell.column.ColumnType == ColumnType.ImageAndText)
                        {
                            firstCell = layoutCell;
                            break;
                        }
                }
                if (firstCell != null)
                {
					 Rectangle cellBounds = firstCell.GetBounds();	
					cellBounds.Width = row.GetRowBounds().Right - cellBounds.Left - 1;
                    cellBounds = GetScrollOffsetRect(cellBounds, firstCell.PositionInLayout);

                    Brush foreBrush = imageResources.GetForeColorBrush();

                    StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                    sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                    sf.Alignment = StringAlignment.Near;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    sf.LineAlignment = StringAlignment.Center;

                    g.DrawString(filterRowPrompt, Font, foreBrush, cellBounds, sf);

                    sf.Dispose();
                }
            }
        }
        /// <summary>
        /// Dispatches one layout row to its painter. Null layouts and rows whose GridEXRow reports
        /// itself invisible are skipped.
        /// </summary>
        private void DrawRow(Graphics g, RowLayout row)
        {
            if ((row == null || (row.GridEXRow != null && row.GridEXRow.IsRowVisible() == false)))
                return;

            // For a new-record row under immediate validation, m_IsUpToDate is cleared so that
            // RowHasErrorMessage re-reads the row error from the data object. Then, for
            // IDataErrorInfo or DataRow data, each cell's column error is applied. When no data
            // object is behind the new row, row and cell errors are cleared and only error images
            // are removed.
            if (row.Row != null  
                && row.Row.RowType == RowType.NewRecord
                && AutomaticErrorValidationImmediately)
            {
                if (row.Row.DataRow != null)
                {
                    row.Row.m_IsUpToDate = false;
                    RowHasErrorMessage(row.Row);
                    if ((row.Row.DataRow is System.ComponentModel.IDataErrorInfo) || (row.Row.DataRow is DataRow))
                    {
                        foreach (GridEXCell cell in row.Row.Cells)
                        {
                            FormatErrorCell(cell);
                        }
                    }
                }
                else
                {
                    row.Row.SetError("");
                    foreach (GridEXCell cell in row.Row.Cells)
                    {
                        cell.SetError("");
                        if (cell.HasErrorImage())
                        {
                            cell.Image = null;
                            cell.SetHasErrorImage(false);
                        }
                    }
                }
            }

            // NewRow, DataRow and EmptyRow all go to DrawDataRow, which tells them apart by
            // LayoutRowType. Layout types without a case draw nothing here.
            switch (row.LayoutRowType)
            {
                case LayoutRowType.GroupByBox:
                    DrawGroupByBox(g, row);
                    break;
                case LayoutRowType.ColumnHeader:
                    DrawColumnHeaderRow(g, row);
                    break;
                case LayoutRowType.GroupTotalRow:
                    DrawGroupTotalRow(g, row);
                    break;
                case LayoutRowType.NewRow:
                    DrawDataRow(g, row);
                    break;
                case LayoutRowType.DataRow:
                case LayoutRowType.EmptyRow:
                    DrawDataRow(g, row);
                    break;
                case LayoutRowType.FilterRow:
                    PaintFilterRow(g, row);
                    break;
                case LayoutRowType.GroupHeaderRow:
                    DrawGroupRow(g, row);
                    break;
                case LayoutRowType.TotalRow:
                    DrawTotalRow(g, row);
                    break;
            }

            // The current cell is drawn after the row's own cells, so it is painted over them. The
            // match is by reference to currentRow.
            if (Object.ReferenceEquals(row.Row, currentRow))
            {
                DrawCurrentCell(g, row);
            }
        }
        /// <summary>
        /// A space row is drawn only when its full-width strip intersects the clip rectangle. Each
        /// of its cells is drawn with a new, empty format style.
        /// </summary>
        private void DrawLinealSpace(Graphics g, RowLayout row, RowLayout nextRow)
        {
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, 
                row.m_Offset.Y, ClientRectangle.Width, row.m_Height);

            if (!Rectangle.Intersect(clipRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle headerStyle = new GridEXFormatStyle();
                foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                    DrawCell(g, layoutCell, headerStyle);
            }
        }
        /// <summary>
        /// Nothing is drawn when the full-width row strip misses clipRectangle. Each cell's chain
        /// is the total-row style, then the row's RowStyle, then the column's CellStyle when set,
        /// then the cell's FormatStyle.
        /// </summary>
        private void DrawTotalRow(Graphics g, RowLayout row)
        {
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.m_Offset.Y,
                ClientRectangle.Width, row.m_Height);

            if (!Rectangle.Intersect(clipRectangle, rowBounds).IsEmpty)
            {
                GridEXFormatStyle totalStyle = GetTotalRowFormatStyle(row.Table);
                GridEXFormatStyle rowStyle = totalStyle.Merge(row.Row.RowStyle);

                // The selection layer exists only for selected rows. In OneRow mode it is always
                // set. In other modes it is set only when more than one cell is selected or there
                // is no current column.
                GridEXFormatStyle CurrentSelectedEditingRowStyle = null;
                if (row.Row.Selected)
                {
                    if (RowSelection == Janus.Windows.GridEX.RowSelection.OneRow)
                        CurrentSelectedEditingRowStyle = GetSelectedRowFormatStyle();
                    else if (m_SelectedCells.Count > 1 || currentColumn == null)
                        CurrentSelectedEditingRowStyle = GetSelectedRowFormatStyle();
                }

                // Draw background for row.
                {
                    // First pass: every non-header cell whose scrolled bounds intersect the clip.
                    // Header cells are painted in the second pass.
                    foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                    {
                        if (!IsHeaderCell(layoutCell))
                        {
                            Rectangle cellBounds = GetScrollOffsetRect(layoutCell.GetBounds(),
                                layoutCell.PositionInLayout);

                            if (!Rectangle.Intersect(clipRectangle, cellBounds).IsEmpty)
                            {
                                GridEXFormatStyle rowIndexedStyle = rowStyle;
                                GridEXFormatStyle columnFinalStyle;
                                if (layoutCell.column != null)
                                {
                                    if (layoutCell.column.CellStyle != null)
                                    {
                                        rowIndexedStyle = rowStyle.Merge(layoutCell.column.CellStyle);
                                    }
                                    columnFinalStyle = rowIndexedStyle.Merge(row.Row.Cells[layoutCell.column.Index].FormatStyle);
                                }
                                else
                                {
                                    columnFinalStyle = rowIndexedStyle;
                                }
                                GridEXFormatStyle temp;
                                // In a selected total row, only EmptyCell and TotalRowCell
                                // positions take the selection layer. On the current row, the cell
                                // of currentColumn skips it and keeps its own column style.
                                if (row.Row.Selected)
                                {
                                    if ((layoutCell.colPosition == LayoutItemType.EmptyCell) ||
                                        (layoutCell.colPosition == LayoutItemType.TotalRowCell))
                                    {
                                        if (Object.ReferenceEquals(row.Row, currentRow))
                                        {
                                            if (this.currentColumn == null || !Object.ReferenceEquals(layoutCell.column, currentColumn))
                                                temp = columnFinalStyle.Merge(CurrentSelectedEditingRowStyle);
                                            else
                                                temp = columnFinalStyle;
                                        }
                                        else
                                        {
                                            temp = columnFinalStyle.Merge(CurrentSelectedEditingRowStyle);
                                        }
                                    }
                                    else
                                        temp = columnFinalStyle;
                                }
                                else
                                {
                                    temp = columnFinalStyle;
                                }

                                DrawCell(g, layoutCell, temp);

                                {
                                    // Intermediates are reset innermost first, each only when it
                                    // is a different object from the style it was merged from.
                                    // rowStyle itself stays intact for the next cell.
                                    if (layoutCell.column != null && layoutCell.colPosition != LayoutItemType.PreviewRow)
                                    {
                                        if (temp != columnFinalStyle)
                                            temp.ResetAllCachedStyles();
                                        if (columnFinalStyle != rowIndexedStyle)
                                            columnFinalStyle.ResetAllCachedStyles();
                                        if (rowIndexedStyle != rowStyle)
                                            rowIndexedStyle.ResetAllCachedStyles();
                                    }
                                }
                            }
                        }
                    }
                }

                // Second pass, only when row headers are shown. Header cells get rowStyle plus
                // their cell's FormatStyle, without the column CellStyle layer, and the same
                // selection rule as the first pass.
                if (GetShowRowHeaders() != 0)
                {
                    foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                    {
                        if (IsHeaderCell(layoutCell))
                        {
                            Rectangle cellBounds = GetScrollOffsetRect(layoutCell.GetBounds(), 
                                layoutCell.PositionInLayout);

                            if (!Rectangle.Intersect(clipRectangle, cellBounds).IsEmpty)
                            {
                                GridEXFormatStyle columnFinalStyle;
                                if (layoutCell.column != null)
                                    columnFinalStyle = rowStyle.Merge(row.Row.Cells[layoutCell.column.Index].FormatStyle);
                                else
                                    columnFinalStyle = rowStyle;
                                GridEXFormatStyle temp;
                                if (row.Row.Selected)
                                {
                                    if ((layoutCell.colPosition == LayoutItemType.EmptyCell) ||
                                        (layoutCell.colPosition == LayoutItemType.TotalRowCell))
                                    {
                                        if (Object.ReferenceEquals(row.Row, currentRow))
                                        {
                                            if (this.currentColumn == null || !Object.ReferenceEquals(layoutCell.column, currentColumn))
                                                temp = columnFinalStyle.Merge(CurrentSelectedEditingRowStyle);
                                            else
                                                temp = columnFinalStyle;
                                        }
                                        else
                                        {
                                            temp = columnFinalStyle.Merge(CurrentSelectedEditingRowStyle);
                                        }
                                    }
                                    else
                                        temp = columnFinalStyle;
                                }
                                else
                                {
                                    temp = columnFinalStyle;
                                }

                                DrawCell(g, layoutCell, temp);
                                if (layoutCell.column != null && layoutCell.colPosition != LayoutItemType.PreviewRow)
                                {
                                    if (temp != columnFinalStyle)
                                        temp.ResetAllCachedStyles();
                                    if (columnFinalStyle != rowStyle)
                                        columnFinalStyle.ResetAllCachedStyles();
                                }
                            }
                        }
                    }
                }

                // rowStyle and totalStyle are reset only after both passes, because every cell's
                // chain in either pass starts from them.
                rowStyle.ResetAllCachedStyles();
                totalStyle.ResetAllCachedStyles();
            }
        }
        /// <summary>
        /// Group rows layer, in order: the group-row style, the grouped column's GroupRowStyle, the
        /// row's RowStyle and the row's computed format style. Selected rows also get the
        /// selected-row style. Every cell of the row is drawn with that single final style.
        /// </summary>
        private void DrawGroupRow(Graphics g, RowLayout row)
        {
            GridEXFormatStyle groupStyle = GetGroupRowFormatStyle(row.Table);
            GridEXFormatStyle columnGroupStyle = groupStyle.Merge(row.GridEXRow.Group.Column.GroupRowStyle);
            GridEXFormatStyle rowStyle = columnGroupStyle.Merge(row.Row.RowStyle);
            GridEXFormatStyle rowIndexedStyle = rowStyle.Merge(row.Row.GetFormatStyle());
            GridEXFormatStyle finalStyle;
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.m_Offset.Y,
                ClientRectangle.Width, row.m_Height);

            if (!Rectangle.Intersect(clipRectangle, rowBounds).IsEmpty)
            {
                if (row.Row.Selected)
                {
                    GridEXFormatStyle selectedStyle = GetSelectedRowFormatStyle();
                    finalStyle = rowIndexedStyle.Merge(selectedStyle);
                }
                else
                {
                    finalStyle = rowIndexedStyle;
                }
                foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                    DrawCell(g, layoutCell, finalStyle);
            }
        }
        /// <summary>
        /// Reports whether the row has an error message. When the row is not marked up to date, the
        /// message is refreshed from IDataErrorInfo.Error or DataRow.RowError. Concatenating with
        /// an empty string turns a null error into an empty one. Other data types keep the stored
        /// message. Any exception while reading becomes the row's error text and counts as an
        /// error.
        /// </summary>
        private bool RowHasErrorMessage(GridEXRow row)
        {
            try
            {
                if (!row.m_IsUpToDate)
                {
                    if (row.DataRow is System.ComponentModel.IDataErrorInfo)
                    {
                        System.ComponentModel.IDataErrorInfo di = (System.ComponentModel.IDataErrorInfo) row.DataRow;
                        row.SetError("" + di.Error);
                    }
                    else if (row.DataRow is DataRow)
                    {
                        row.SetError("" + ((DataRow) row.DataRow).RowError);
                    }
                }
                return row.GetErrorMessage().Length > 0;
            }
            catch (Exception ex)
            {
                row.SetError(ex.Message);
                return true;
            }            
        }
        /// <summary>
        /// Does nothing unless immediate validation is on. Otherwise it routes the lookup by the
        /// type of the row's data object, testing IDataErrorInfo first, so an object implementing
        /// it never reaches the DataRow branch.
        /// </summary>
        private void FormatErrorCell(GridEXCell cell)
        {
            if (!AutomaticErrorValidationImmediately)
                return;
            GridEXRow row = cell.Row;
            if (row.DataRow is IDataErrorInfo)
            {
                IDataErrorInfo dataErrorInfo = (IDataErrorInfo) row.DataRow;
                FormatErrorCell(dataErrorInfo, cell);
            }
            else if (row.DataRow is DataRow)
            {
                FormatCellError((DataRow) row.DataRow, cell);
            }
        }
        /// <summary>
        /// Applies a DataRow column error to the cell. It is skipped for unbound cells, rows
        /// without a table and data members the table does not contain. A non-empty error sets the
        /// message and the error image, and the flag records whether an image was actually
        /// obtained. An empty error clears the message and removes only an image that was set as an
        /// error image.
        /// </summary>
        private void FormatCellError(DataRow dataRow, GridEXCell cell)
        {
            if (cell == null || !cell.Column.Bound)
                return;
            if ((dataRow.Table == null) || (dataRow.Table.Columns[cell.Column.DataMember] == null))
                return;
            string text = dataRow.GetColumnError(cell.Column.DataMember);
            if (text.Length > 0)
            {
                cell.SetError(text);
                cell.Image = GetErrorImage();
                cell.SetHasErrorImage(!Object.ReferenceEquals(cell.Image, null));
            }
            else
            {
                cell.SetError("");
                if (cell.HasErrorImage())
                {
                    cell.Image = null;
                    cell.SetHasErrorImage(false);
                }
            }
        }
        /// <summary>
        /// IDataErrorInfo variant. The indexer is read only for bound columns that have a data
        /// member and a field description. An exception from it, or a null result, leaves the
        /// message empty and counts as no error. The outcomes then match the DataRow variant.
        /// </summary>
        private void FormatErrorCell(IDataErrorInfo dataErrorInfo, GridEXCell cell)
        {
            if (cell == null || dataErrorInfo == null || cell.Column == null || !cell.Column.Bound)
                return;
            string errorMessage = "";

            try
            {
                if (cell.Column.Bound && cell.Column.DataMember.Length > 0 && cell.Column.GetDataSetFieldDescription() != null)
                {
                    errorMessage = dataErrorInfo[cell.Column.DataMember];
                }
            }
            catch
            {
            }
            if (errorMessage != null && errorMessage.Length > 0)
            {
                cell.SetError(errorMessage);
                cell.Image = GetErrorImage();
                cell.SetHasErrorImage(!Object.ReferenceEquals(cell.Image, null));
            }
            else
            {
                cell.SetError("");
                if (cell.HasErrorImage())
                {
                    cell.Image = null;
                    cell.SetHasErrorImage(false);
                }                
            }
        }
        /// <summary>
        /// True when both rows are null, or when both are present and wrap the same inner row by
        /// reference. False when exactly one is null. Example: two distinct GridEXRow objects over
        /// one inner row compare as equal.
        /// </summary>
        private bool CompareRowsToCurrentColum(GridEXRow rowObj, GridEXRow rowCurColumn)
        {
            if (rowObj == null)
            {
                if (rowCurColumn == null)
                    return true;
                else
                    return false;
            }
            else
            {
                if (rowCurColumn == null)
                    return false;
                else
                {
                    if (Object.ReferenceEquals(rowObj.GetInnerRow(), rowCurColumn.GetInnerRow()))
                        return true;
                    else
                        return false;
                }
            }
        }
        /// <summary>
        /// Picks the base style by layout row type. A new row at the top uses GetNewRowFormatStyle.
        /// A new row elsewhere alternates by its inner row index and then adds m_NewRowStyle and
        /// the table's NewRowFormatStyle. An empty row alternates by its UI index, and data rows by
        /// their inner row index.
        /// </summary>
        private void DrawDataRow(Graphics g, RowLayout row)
        {
            ItemLayout previewRow = null;
            GridEXFormatStyle invoiceRowStyle;
            if (row.LayoutRowType == LayoutRowType.NewRow)
            {
                if (row.Table.GetNewRowPosition() == Janus.Windows.GridEX.NewRowPosition.TopRow)
                    invoiceRowStyle = GetNewRowFormatStyle(row.Table);
                else
		        {
                    invoiceRowStyle = GetRowFormatStyle(row.Table, row.Row.GetInnerRow().RowIndex);
                    invoiceRowStyle = invoiceRowStyle.Merge(m_NewRowStyle);
                    
                    if (row.Table != null && row.Table.NewRowFormatStyle != null)
                        invoiceRowStyle = invoiceRowStyle.Merge(row.Table.NewRowFormatStyle);
                }
            }
            else if (row.LayoutRowType == LayoutRowType.EmptyRow)
            {
                invoiceRowStyle = GetRowFormatStyle(row.Table, row.GetUIIndex());
            }
            else
            {
	            invoiceRowStyle = GetRowFormatStyle(row.Table, row.Row.GetInnerRow().RowIndex);
            }
            
            Rectangle rowBounds = new Rectangle(ClientRectangle.X, row.m_Offset.Y,
                ClientRectangle.Width, row.m_Height);

            if (!Rectangle.Intersect(clipRectangle, rowBounds).IsEmpty)
            {
                // The selection layer follows the same rule as total rows. It is always used in
                // OneRow mode; otherwise it is used only with several selected cells or no current
                // column.
                GridEXFormatStyle currentSelectedEditingRowStyle = null;                
                if (row.Row.Selected)
                {
                    if (this.RowSelection == Janus.Windows.GridEX.RowSelection.OneRow)
                        currentSelectedEditingRowStyle = GetSelectedRowFormatStyle();
                    else if (m_SelectedCells.Count > 1 || currentColumn == null)
                        currentSelectedEditingRowStyle = GetSelectedRowFormatStyle();
                }

                // The row chain is the base style, the row's RowStyle, then the row's computed
                // format style. Each cell then adds HyperlinkCellStyle for link columns, the
                // column CellStyle, the cell's computed style and finally the cell's FormatStyle.
                GridEXFormatStyle rowStyle = invoiceRowStyle.Merge(row.Row.RowStyle);
                GridEXFormatStyle rowIndexedStyle = rowStyle.Merge(row.Row.GetFormatStyle());

                GridEXFormatStyle columnBaseStyle = null, columnFinalStyle;
                GridEXFormatStyle rowCellsElementStyle = null;

                GridEXFormatStyle hyperlinkCell;
                GridEXFormatStyle temp;
                GridEXFormatStyle temp2;
                // Draw background for row.
                {
                    // First pass over non-header cells. The preview-row item is remembered and
                    // skipped here; it is drawn after both passes with its own style chain.
                    foreach (ItemLayout layoutCell in row.mGridExItemLayouts) 
                    {
                        if (layoutCell.colPosition == LayoutItemType.PreviewRow)
                        {
                            previewRow = layoutCell;
                        }
                        if (IsHeaderCell(layoutCell) || layoutCell == previewRow)
                            continue;
                        Rectangle cellBounds = GetScrollOffsetRect(layoutCell.GetBounds(), 
                            layoutCell.PositionInLayout);
                        if (layoutCell.colPosition == LayoutItemType.PreviewRow)
                        {
                            if (cellBounds.X < this.ClientRectangle.X)
                                cellBounds.X = this.ClientRectangle.X;
                        }

                        if (!Rectangle.Intersect(clipRectangle, cellBounds).IsEmpty)
                        {
                            if (layoutCell.column != null && layoutCell.colPosition != LayoutItemType.PreviewRow)
                            {
                                if (layoutCell.column.ColumnType == ColumnType.Link)
                                    hyperlinkCell = rowIndexedStyle.Merge(HyperlinkCellStyle); 
                                else
                                    hyperlinkCell = rowIndexedStyle;
                                columnBaseStyle = hyperlinkCell.Merge(layoutCell.column.CellStyle);
                                columnFinalStyle = columnBaseStyle.Merge(row.Row.Cells[layoutCell.column.Index].GetFormatStyle());
                                rowCellsElementStyle = columnFinalStyle.Merge(row.Row.Cells[layoutCell.column.Index].FormatStyle);
                            }
                            else
                            {
                                rowCellsElementStyle = rowIndexedStyle;
                            }
                            // Only data rows get RowErrorStyle, and only when RowHasErrorMessage
                            // finds a message. New and empty rows never take the error layer in
                            // this method.
                            if (row.LayoutRowType == LayoutRowType.DataRow)
                            {
                                if (RowHasErrorMessage(row.Row))
                                    temp = rowCellsElementStyle.Merge(RowErrorStyle);
                                else
                                    temp = rowCellsElementStyle;
                            }
                            else
                                temp = rowCellsElementStyle;
                            // For selected rows, only Header and EmptyCell positions take a
                            // selection layer. On the row matching currentRow, the currentColumn
                            // cell gets CurrentCellStyle while the control contains focus. Without
                            // focus, or for other columns and rows, the selected-row style is
                            // used.
                            if (row.Row.Selected)
                            {
                                if ((layoutCell.colPosition == LayoutItemType.Header) ||
                                    (layoutCell.colPosition == LayoutItemType.EmptyCell))
                                {
                                    if (CompareRowsToCurrentColum(row.Row, currentRow))
                                    {
                                        if (this.currentColumn == null || !Object.ReferenceEquals(layoutCell.column, currentColumn) || !ContainsFocus)
                                            temp2 = temp.Merge(currentSelectedEditingRowStyle);
                                        else
                                        {
                                            if (ContainsFocus)
                                                temp2 = temp.Merge(CurrentCellStyle);
                                            else
                                                temp2 = temp;
                                        }
                                    }
                                    else
                                        temp2 = temp.Merge(currentSelectedEditingRowStyle);
                                }
                                else
                                {
                                        temp2 = temp;
                                }                       
                            }                            
                            else
                            {
                                temp2 = temp;
                            }
                         
                            DrawCell(g, layoutCell, temp2);
                        }
                    }
                }

                // Second pass, only when row headers are shown. Header cells use the same layering
                // and selection rules and are painted after the data cells.
                if (GetShowRowHeaders() != 0)
                {
                    foreach (ItemLayout layoutCell in row.mGridExItemLayouts)
                    {
                        if (IsHeaderCell(layoutCell) && layoutCell != previewRow)
                        {
                            Rectangle cellBounds = GetScrollOffsetRect(layoutCell.GetBounds(),
                                layoutCell.PositionInLayout);
                            if (layoutCell.colPosition == LayoutItemType.PreviewRow)
                            {
                                if (cellBounds.X < this.ClientRectangle.X)
                                    cellBounds.X = this.ClientRectangle.X;
                            }

                            if (!Rectangle.Intersect(clipRectangle, cellBounds).IsEmpty)
                            {
                                if (layoutCell.column != null && layoutCell.colPosition != LayoutItemType.PreviewRow)
                                {
                                    if (layoutCell.column.ColumnType == ColumnType.Link)
                                        hyperlinkCell = rowIndexedStyle.Merge(HyperlinkCellStyle); 
                                    else
                                        hyperlinkCell = rowIndexedStyle;
                                    columnBaseStyle = hyperlinkCell.Merge(layoutCell.column.CellStyle);
                                    columnFinalStyle = columnBaseStyle.Merge(row.Row.Cells[layoutCell.column.Index].GetFormatStyle());
                                    rowCellsElementStyle = columnFinalStyle.Merge(row.Row.Cells[layoutCell.column.Index].FormatStyle);                                    
                                }
                                else
                                {
                                    rowCellsElementStyle = rowIndexedStyle;
                                }
                                if (row.LayoutRowType == LayoutRowType.DataRow)
                                {
                                    if (RowHasErrorMessage(row.Row))
                                        temp = rowCellsElementStyle.Merge(RowErrorStyle);
                                    else
                                        temp = rowCellsElementStyle;
                                }
                                else
                                    temp = rowCellsElementStyle;
                                if (row.Row.Selected)
                                {
                                    if ((layoutCell.colPosition == LayoutItemType.Header) ||
                                        (layoutCell.colPosition == LayoutItemType.EmptyCell))
                                    {
                                        if (CompareRowsToCurrentColum(row.Row, currentRow))
                                        {
                                            if (this.currentColumn == null || !Object.ReferenceEquals(layoutCell.column, currentColumn) || !ContainsFocus)
                                                temp2 = temp.Merge(currentSelectedEditingRowStyle);
                                            else
                                            {
                                                if (ContainsFocus)
                                                    temp2 = temp.Merge(CurrentCellStyle);
                                                else
                                                    temp2 = temp;
                                            }
                                        }
                                        else
                                            temp2 = temp.Merge(currentSelectedEditingRowStyle);
                                    }
                                    else
                                    {                               
                                        temp2 = temp;
                                    }                       
                                }                            
                                else
                                {
                                    temp2 = temp;
                                }
                            
                                DrawCell(g, layoutCell, temp2);
                            }
                        }
                    }
                }
                // The new-row hint is written over the row's cells, and only when the row strip
                // intersected the clip.
                if (row.LayoutRowType == LayoutRowType.NewRow)
                {
                    DrawNewRowInfo(g, row);
                }
            }
            // The preview row uses the alternating row style by inner row index, then
            // m_previewRowStyle, the table's PreviewRowFormatStyle and the row's preview format
            // style. Selected rows add the selected-row style. It is drawn even when the row strip
            // missed the clip rectangle.
            if (previewRow != null)
            {
                invoiceRowStyle = GetRowFormatStyle(row.Table, row.Row.GetInnerRow().RowIndex);
                GridEXFormatStyle previewRowStyle = invoiceRowStyle.Merge(m_previewRowStyle);
                if (previewRow.GetTable() != null && previewRow.GetTable().PreviewRowFormatStyle != null)
                    previewRowStyle = previewRowStyle.Merge(previewRow.GetTable().PreviewRowFormatStyle);
                previewRowStyle = previewRowStyle.Merge(row.Row.GetPreviewFormatStyle());
                GridEXFormatStyle previewRowStyle2;
                if (row.GridEXRow.Selected)
                    previewRowStyle2 = previewRowStyle.Merge(GetSelectedRowFormatStyle()); 
                else
                    previewRowStyle2 = previewRowStyle;
                DrawCell(g, previewRow, previewRowStyle2);
            }
        }
        #endregion
    }
}
