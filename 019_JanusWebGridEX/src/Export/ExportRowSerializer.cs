/*
 * Turns grid rows into an in-memory workbook model and writes that model as XML to a stream. The
 * public entry point resets a map from each table to its starting output column, then picks either
 * the root table alone or every grid table. StoreRows builds the header rows first, which fills
 * that map and adds one column width per output column to model.ComboEditors. It then walks the
 * data rows recursively, turning each record, group header, group footer or total row into one
 * ExportItemCollection per visual line. Every row writer unboxes the map entry for its row's
 * table, so CreateHeaderRows must have run for that table before any row of it is stored.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Export
{
	/// <summary>
	/// The only state kept between calls is tableColumnIndexes, and the public method replaces it
	/// at the start of every export.
	/// </summary>
	internal class ExportRowSerializer
	{
		// Structure Constants
	
		private string version = "1.0";
		private string encoding = "utf-8";
	
		/// <summary>
		/// Maps each GridEXTable to the 1-based output column where its cells begin.
		/// CreateHeaderRows fills it in table order and the row writers copy the value into
		/// indexOffset. Hashtable.Add throws on a duplicate key, so the same table may appear only
		/// once in the tables array.
		/// </summary>
		private Hashtable tableColumnIndexes;
		// Initialization
		public ExportRowSerializer()
		{
			encoding = "utf-8";
			version = "1.0";
		}
	
		// Private Functions
		private string Version() { return version; }
	
		private string Encoding() { return encoding; }
	
		/// <summary>
		/// Reads the horizontal resolution from a Graphics object created for the control, then
		/// disposes that object before returning the value.
		/// </summary>
		private float GetDpi(Control control)
		{
			float dpi;
			Graphics graphics = control.CreateGraphics();
			dpi = graphics.DpiX;
			graphics.Dispose();
			return dpi;
		}
	
		/// <summary>
		/// Keeps only the numeric part of the Unit and drops its unit type, so 50 pixels and 50
		/// percent both give 50.
		/// </summary>
		private float GetUnitValue(Unit unit)
		{
			return (float) unit.Value;
		}
	
		/// <summary>
		/// Builds the header lines shared by all exported tables. It first sizes the block to the
		/// tallest table header, then appends each table's cells to the same lines, left to right,
		/// so tables sit side by side. As it goes, it records each table's start column and adds
		/// one width per output column to model.ComboEditors, and both are used later by the row
		/// writers.
		/// </summary>
		private ExportItemCollection[] CreateHeaderRows(ExportWorkbook model, GridEX grid, GridEXTable[] tables)
		{
			ExportCell cell;
			// Starts at 1, so the block has one line even when no table needs more. For example, a
			// table where m(), l() and k() are all true, with ColumnSetRowCount 2, needs 1 + 1 + 2
			// = 4 lines.
			int headerRowCount = 1;
			int columnSetHeaderRow = 0; // Row of the column set headers
			int columnHeaderRow = 0; // First row of the column headers
			int tableRowCount;
			// Find height of table header including column sets and child tables
			foreach (GridEXTable table in tables)
			{
				// columnSetHeaderRow and columnHeaderRow are set outside the per-table count, so
				// values set while looking at one table carry into the later tables.
				tableRowCount = 0;
				if (table.m())
				{
					tableRowCount = 1;
					columnSetHeaderRow = 1;
					columnHeaderRow = 1;
				}
				if (table.CellLayoutMode == CellLayoutMode.UseColumnSets)
				{
					if (table.l())
					{
						tableRowCount++;
						columnHeaderRow++;
					}
					if (table.k())
						tableRowCount += table.ColumnSetRowCount;
				}
				else
				{
					if (table.k())
						tableRowCount++;
				}
				// Keeps the largest per-table count as the height of the shared block.
				if (tableRowCount > headerRowCount) headerRowCount = tableRowCount;
			}
			// Create table headers
			GridEXFormatStyle tableStyle;
			int index, position;
            ExportItemCollection[] headerRows = new ExportItemCollection[headerRowCount];
			for (index = 0; index < headerRowCount; index++)
				headerRows[index] = new ExportItemCollection();
			// Output columns are numbered from 1, and every indent, plain or set column added
			// below moves this counter by one.
			int columnIndex = 1;
			foreach (GridEXTable table in tables)
			{
				// The start column is stored before this table adds any columns, so the unboxed
				// value later marks its first column, including its group indent columns.
				tableColumnIndexes.Add(table, columnIndex);
				tableStyle = grid.GetHeaderFormatStyle(table);
				// Store inner group headers
				for (index = 0; index < table.Groups.Count; index++)
				{
					model.ComboEditors.Add(new ExportColumn(GetUnitValue(grid.GroupIndent)));
					for (position = 0; position < headerRows.Length; position++)
					{
				    	cell = CreateCell(null, "");
				    	cell.Scheme.Initialize(tableStyle, grid);
				    	headerRows[position].GetItems().Add(cell);
					}
					columnIndex ++;
				}
	
				// In column layout, captions go only on the bottom header line. Upper lines get no
				// cells from this table.
				if (table.CellLayoutMode == CellLayoutMode.UseColumns)
				{
					// Store columns of a table
					for (position = 0; position < table.Columns.Count; position ++)
					{
						GridEXColumn column = table.Columns.GetColumnInPosition(position);
						// Null positions are skipped without using up an output column index.
						if (column != null)
						{
							if (column.Visible)
							{
								    model.ComboEditors.Add(new ExportColumn(GetUnitValue(column.Width)));
								GridEXFormatStyle headerStyle = tableStyle.a(column.HeaderStyle);
								    cell = CreateCell(column.Caption, column.Caption);
								    cell.Scheme.Initialize(headerStyle, grid);
								headerRows[headerRows.Length - 1].GetItems().Add(cell);
								    columnIndex ++;
							}
						}
					}
				}
				else
				{
					// Store column sets
					for (int setPosition = 0; setPosition < table.ColumnSets.Count; setPosition++)
					{
						GridEXColumnSet columnSet = table.ColumnSets.GetColumnSetInPosition(setPosition);
						if (columnSet.Visible)
						{
							// Remembers where this set starts, so its caption can be given the
							// set's width afterwards.
							int firstColumnIndex = columnIndex;
							for (int setColumn = 0; setColumn < columnSet.ColumnCount; setColumn++)
							{
								// One width entry is added per set column, before its rows are
								// filled. The value is cast to Unit so GetUnitValue can take its
								// number.
								model.ComboEditors.Add(new ExportColumn(GetUnitValue((Unit) columnSet.GetColumnWidth(setColumn))));
								for (int setRow = 0; setRow < table.ColumnSetRowCount; setRow++)
								{
									if (table.k())
									{
										GridEXColumn setMember = columnSet[setRow, setColumn];
										// A member gets a captioned cell only in the slot where it
										// starts, so its ColumnSetRow and ColumnSetColumn must
										// match the loop position. Every other slot receives an
										// empty unstyled cell, which keeps the count of cells
										// equal on each set line.
										if ((setMember != null) &&
											(setMember.Visible) &&
											(setMember.ColumnSetRow == setRow) &&
											(setMember.ColumnSetColumn == setColumn))
										{
										    	GridEXFormatStyle memberStyle = tableStyle.a(setMember.HeaderStyle);
										    	cell = CreateCell(setMember.Caption, setMember.Caption);
										    	cell.Scheme.Initialize(memberStyle, grid);
									        	// Receives ColSpan - 1, for example 0 for a member
									        	// that is one slot wide.
									        	cell.a(setMember.ColSpan - 1);
										    	// Offsetting by columnHeaderRow puts set line setRow
										    	// below any table-caption and set-caption lines.
										    	headerRows[columnHeaderRow + setRow].GetItems().Add(cell);
										}
										else 
										{
										    	cell = CreateCell("", "");
										    	headerRows[columnHeaderRow + setRow].GetItems().Add(cell);
										}
									}
								}
								columnIndex ++;
							}
							if (table.l())
							{
								GridEXFormatStyle setStyle = tableStyle.a(columnSet.HeaderStyle);
								    cell = CreateCell(columnSet.Caption, columnSet.Caption);
								    cell.Scheme.Initialize(setStyle, grid);
								// Receives the set's column count minus one. For example, a set
								// that starts at index 5 with three columns leaves columnIndex at
								// 8, and 8 - 5 - 1 = 2.
								cell.a(columnIndex - firstColumnIndex - 1);
								headerRows[columnSetHeaderRow].GetItems().Add(cell);
							}
						}
					}
				}
				if (table.m())
				{
					cell = CreateCell(table.Caption, table.Caption);
					cell.Scheme.Initialize(tableStyle, grid);
					    cell.a(columnIndex - (int) tableColumnIndexes[table] - 1);
					headerRows[0].GetItems().Add(cell);
				}
			}
			return headerRows;
		}
	
		/// <summary>
		/// Drives the export body. Header lines come first when IncludeHeaders is set, then each
		/// given row with its descendants, then optionally the grid's total row.
		/// </summary>
		private void StoreRows(ExportWorkbook model, GridEXExporter exporter, GridEXRow[] rows, GridEXTable[] tables)
		{
			new ExportStyle();
			GridEX grid = exporter.GridEX;
			// This runs even when headers are not exported, because it fills tableColumnIndexes
			// and the column widths that the row writers depend on.
			ExportItemCollection[] headerRows = CreateHeaderRows(model, grid, tables);
			// Store column headers if IncludeHeaders == true
			if (exporter.IncludeHeaders)
			{
				foreach (ExportItemCollection headerRow in headerRows)
					model.Tables.Add(headerRow);
			}
			// Store Rows
			foreach (GridEXRow row in rows)
				StoreRow(model, exporter, row);
			// The total row is appended only in AllRows mode, and only when the root table's
			// TotalRow is not False or the grid's TotalRow is True. StoreRow returns at once on
			// null, so a null from GetTotalRow adds nothing.
			if (exporter.GridEX.RootTable.TotalRow != InheritableBoolean.False || exporter.GridEX.TotalRow == InheritableBoolean.True)
				if (exporter.ExportMode == ExportMode.AllRows)
					StoreRow(model, exporter, exporter.GridEX.GetTotalRow());
		}
	
		/// <summary>
		/// Writes one row if the export mode selects it, then recurses into its children. The
		/// selection test covers only this row, so children of a row that was left out are still
		/// visited and tested on their own.
		/// </summary>
		private void StoreRow(ExportWorkbook model, GridEXExporter exporter, GridEXRow row)
		{
			if (row == null)
			    return;
			// Any mode other than CheckedRows or SelectedRows includes every row.
			bool include = true;
			switch (exporter.ExportMode)
			{
				case ExportMode.CheckedRows:
					// Both Checked and Indeterminate rows pass, because only Unchecked is
					// excluded.
					include = (row.CheckState != RowCheckState.Unchecked);
					break;
				case ExportMode.SelectedRows:
					include = row.Selected;
					break;
			}
			// Store current row.
			if (include)
			{
				// Row types not listed here write nothing.
				switch (row.RowType)
				{
					case RowType.Record:
						StoreRecord(model, exporter.GridEX, row);
						break;
					case RowType.GroupHeader:
						StoreGroupHeader(model, exporter.GridEX, row);
						break;
					case RowType.GroupFooter:
						StoreGroupFooter(model, exporter.GridEX, row);
						break;
					case RowType.TotalRow:
						StoreTotalRow(model, exporter.GridEX, row);
						break;
				}
			}
			// Store child rows of the current row.
			if (row.RowType == RowType.GroupHeader)
			{
				// Children are written when the group is expanded or when collapsed rows are
				// requested. Invisible children are skipped together with their own descendants.
				if (row.Expanded || exporter.IncludeCollapsedRows)
				{
					foreach (GridEXRow childRow in row.GetChildRows())
					if (childRow.IsVisible)
						StoreRow(model, exporter, childRow);
				}
				else
				{
                    GridEXRow totalRow;
					// A collapsed group that is not being exported in full writes only its total
					// row, and only when the table's GroupTotals is Always. That total row is
					// reached through the group's LogicalRow, cast to the group row type.
					if (!row.Expanded)
					{
						if (row.Table.GroupTotals == GroupTotals.Always)
						{
							totalRow = exporter.GridEX.GetGridRow(((Janus.Data.JanusGroupRow) (row.LogicalRow)).TotalRow);
                            StoreRow(model, exporter, totalRow);
                            return;
	                    }
                    }
                }
            }
			else if (row.RowType == RowType.Record)
			{
				// Records recurse when the table has child tables and IncludeChildTables is set,
				// or when the grid is hierarchical and the table is self-referencing in either
				// mode.
				if ((row.Table.ChildTables.Count > 0 && exporter.IncludeChildTables) ||
					(row.GridEX.Hierarchical && (row.Table.HierarchicalMode == HierarchicalMode.SelfReferencing ||
					row.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)))
				{
					if (row.Expanded || exporter.IncludeCollapsedRows)
					{
						foreach (GridEXRow childRow in row.GetChildRows())
							if (childRow.IsVisible)
								StoreRow(model, exporter, childRow);
					}

				}
			}
		}
	
		/// <summary>
		/// Value holds the raw data and text holds the displayed string. The header and padding
		/// cells pass null or an empty string as the value.
		/// </summary>
		private ExportCell CreateCell(object value, string text)
		{
			ExportCell cell = new ExportCell();
			cell.Value = value;
			cell.Text = text;
			return cell;
		}
	
		/// <summary>
		/// Writes a group header as one line. It begins with blank cells for the outer group
		/// levels, then a caption cell, then, if any header cell has text, one cell per visible
		/// column starting at the first one with text.
		/// </summary>
		private void StoreGroupHeader(ExportWorkbook model, GridEX grid, GridEXRow row)
		{
			ExportItemCollection tableRow = new ExportItemCollection();
			tableRow.indexOffset = (int) tableColumnIndexes[row.Table];
			GridEXFormatStyle groupStyle = grid.GetGroupRowFormatStyle(row.Table);
			GridEXFormatStyle style;
			int index;
			ExportCell cell;
			// One padding cell is added per outer group level, so a group with Index 0 gets none.
			for(index = 0; index < row.Group.Index; index ++)
			{
				if (row.Table.Groups[index].Column != null)
				    style = groupStyle.a(row.Table.Groups[index].Column.CellStyle);
				else
				    style = groupStyle;
				cell = CreateCell(null, "");
				cell.Scheme.Initialize(style, grid);
				tableRow.GetItems().Add(cell);
			}
            // The caption text is the group prefix, a space and the group caption. It has no value
            // and is flagged IsNull.
            ExportCell caption = CreateCell(null, row.Group.GroupPrefix + " " + row.GroupCaption);
            caption.IsNull = true;
			if (row.Group.Column != null)
				style = groupStyle.a(row.Group.Column.CellStyle);
			else
				style = groupStyle;
			caption.Scheme.Initialize(style, grid);
			
			// Check empty cell headers
			bool hasText = false;
			// Checks whether any cell of the header row shows text. If none does, the caption
			// alone fills the line.
			foreach (GridEXCell headerCell in row.Cells)
			{
				if (headerCell.Text.Length > 0)
				{
					hasText = true;
					break;
				}
			}
			if (hasText)
			{
				// Receives the number of deeper group levels. For example, with 3 groups and Index
				// 1 that is 3 - 1 - 1 = 1.
				caption.a(row.Table.Groups.Count - row.Group.Index - 1);
				tableRow.GetItems().Add(caption);
				bool textFound = false;
				for(index = 0; index < row.Table.Columns.Count; index ++)
				{
					GridEXColumn column = row.Table.Columns.GetColumnInPosition(index);
					if (column.Visible)
					{
						// Once a column with text has been found, every later visible column gets
						// a cell even if it is empty. Each empty column before it raises the
						// caption's value by one instead. For example, with visible columns A, B
						// and C where only B has text, the caption grows by 1 and cells are added
						// for B and C.
						if ((row.Cells[column].Text.Length > 0) || (textFound))
						{
							textFound = true;
							cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
							cell.Scheme.Initialize(style, grid);
							cell.IsNull = true;
							tableRow.GetItems().Add(cell);
						}
						else
						{
							caption.a(caption.a() + 1);
						}
					}
				}
			}
			else
			{
				// With no text anywhere, the caption is given the visible columns plus the
				// remaining group levels, minus one. For example, 4 visible columns, 2 groups and
				// Index 0 give 4 + 2 - 1 = 5.
				caption.a(row.Table.Columns.VisibleColumnCount + (row.Table.Groups.Count - row.Group.Index) - 1);
				tableRow.GetItems().Add(caption);
			}
			model.Tables.Add(tableRow);
		}
	
		/// <summary>
		/// Writes a group footer as one line in column layout, or as ColumnSetRowCount lines in set
		/// layout. Every line starts with one padding cell per group level, followed by the
		/// aggregate cells.
		/// </summary>
		private void StoreGroupFooter(ExportWorkbook model, GridEX grid, GridEXRow row)
		{
			int rowCount = 1;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
				rowCount = 1;
			else
				rowCount = row.Table.ColumnSetRowCount;
			ExportItemCollection[] tableRows = new ExportItemCollection[rowCount];
			int rowIndex;
			for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				tableRows[rowIndex] = new ExportItemCollection();
				tableRows[rowIndex].indexOffset = (int) tableColumnIndexes[row.Table];
			}
			GridEXFormatStyle footerStyle = grid.GetGroupRowFormatStyle(row.Table);
			
			GridEXFormatStyle style;
			ExportCell cell;
			int groupIndex;
			for(groupIndex = 0; groupIndex < row.Table.Groups.Count; groupIndex ++)
			{
				GridEXColumn groupColumn;
				// Levels deeper than this footer's group take their style from this group's
				// column, and the other levels use their own group's column.
				if (groupIndex > row.Group.Index)
				    groupColumn = row.Group.Column;
				else
				    groupColumn = row.Table.Groups[groupIndex].Column;
				if (groupColumn != null)
				    style = footerStyle.a(groupColumn.CellStyle);
				else
				    style = footerStyle;
				for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
				    cell = CreateCell(null, "");
				    cell.Scheme.Initialize(style, grid);
					tableRows[rowIndex].GetItems().Add(cell);
				}
			}
			if (row.Group.Column != null)
				style = footerStyle.a(row.Group.Column.CellStyle);
			else
				style = footerStyle;
			
			int position;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
			{
                for (position = 0; position < row.Table.Columns.Count; position ++)
                {
					GridEXColumn column = row.Table.Columns.GetColumnInPosition(position);
					if (column.Visible)
					{
						GridEXFormatStyle cellStyle = style.a(row.Cells[column].FormatStyle);
						cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
                        // Count, Sum, Average, StdDeviation and ValueCount are typed as Double
                        // whatever the column's type, while Min, Max and any other function keep
                        // the column's DataTypeCode.
                        switch(column.AggregateFunction)
                        {
						case AggregateFunction.Count:
						case AggregateFunction.Sum:
						case AggregateFunction.Average:
						case AggregateFunction.StdDeviation:
						case AggregateFunction.ValueCount:
							cell.ColumnType = TypeCode.Double;
							break;
						case AggregateFunction.Min:
						case AggregateFunction.Max:
							cell.ColumnType = column.DataTypeCode;
							break;
						default:
							cell.ColumnType = column.DataTypeCode;
							break;
                        }
						cell.Scheme.Initialize(cellStyle, grid);
						// When a total format is set and the column formats through IFormattable,
						// the cell gets column.FormatString through c() only if formatting the
						// value reproduces the displayed text exactly. In every other case with a
						// total format set, the cell is flagged IsNull.
						if (column.TotalFormatString.Length > 0)
						{
							if (column.TotalFormatMode == FormatMode.UseIFormattable)
							{
								string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
								if (formatted == row.Cells[column].Text)
								{
									cell.c(column.FormatString);
								}
								else
								{
									cell.IsNull = true;
								}
							}
							else
							{
								cell.IsNull = true;
							}
						}
						// Null and DBNull values are flagged IsNull as well.
						if (cell.Value == null || cell.Value == System.DBNull.Value)
						{
							cell.IsNull = true;
						}
						tableRows[0].GetItems().Add(cell);
					}
				}
			}
			else
			{
				for (int setPosition = 0; setPosition < row.Table.ColumnSets.Count; setPosition++)
				{
					GridEXColumnSet columnSet = row.Table.ColumnSets.GetColumnSetInPosition(setPosition);
					if (columnSet.Visible)
					{
						for (int setColumn = 0; setColumn < columnSet.ColumnCount; setColumn ++)
						{
							for (int setRow = 0; setRow < row.Table.ColumnSetRowCount; setRow ++)
							{
								GridEXColumn column = columnSet[setRow, setColumn];
								// In set layout, a slot that is not where a visible column starts
								// gets no cell here, unlike StoreRecord, which fills such slots
								// with empty cells.
								if ((column != null) &&
									(column.Visible) &&
									(column.ColumnSetRow == setRow) &&
									(column.ColumnSetColumn == setColumn))
								{
						    			GridEXFormatStyle columnStyle = footerStyle.a(column.CellStyle);
						    			GridEXFormatStyle cellStyle = columnStyle.a(row.Cells[column].FormatStyle);
						    			cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
						    			switch(column.AggregateFunction)
						    			{
						    			case AggregateFunction.Count:
						    			case AggregateFunction.Sum:
						    			case AggregateFunction.Average:
						    			case AggregateFunction.StdDeviation:
						    			case AggregateFunction.ValueCount:
						    				cell.ColumnType = TypeCode.Double;
						    				break;
						    			case AggregateFunction.Min:
						    			case AggregateFunction.Max:
						    				cell.ColumnType = column.DataTypeCode;
						    				break;
						    			default:
						    				cell.ColumnType = column.DataTypeCode;
						    				break;
						    			}
						    			cell.Scheme.Initialize(cellStyle, grid);
						    			if (column.TotalFormatString.Length > 0)
						    			{
						    				if (column.TotalFormatMode == FormatMode.UseIFormattable)
						    				{
						    					string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
						    					if (formatted == row.Cells[column].Text)
							    				{
							    					cell.c(column.FormatString);
							    				}
							    				else
							    				{
							    					cell.IsNull = true;
							    				}
						    				}
						    				else
						    				{
						    					cell.IsNull = true;
						    				}
						    			}
						    			if (cell.Value == null || cell.Value == System.DBNull.Value)
						    			{
						    				cell.IsNull = true;
						    			}
						    		    cell.a(column.ColSpan - 1);
						    			tableRows[setRow].GetItems().Add(cell);
								}
							}
						}
					}
				}
			}
			// All lines of this row are appended in order, so a multi-line footer stays together
			// in the model.
			for (rowIndex = 0; rowIndex < tableRows.Length; rowIndex ++)
			  model.Tables.Add(tableRows[rowIndex]);
		}
	
		/// <summary>
		/// Adds three tabs for each ancestor in the same table as the row. It stops at the first
		/// ancestor from another table, so a grandchild within one table gets six tabs.
		/// </summary>
		private string IndentText(string text, GridEXRow row)
		{
			string indent = string.Empty;
			for(GridEXRow parent = row; (parent.ParentRow != null) && (parent.ParentRow.Table == row.Table); parent = parent.ParentRow)
				indent += "\t\t\t";
			return string.Format("{0}{1}", indent, text);
		}
	
		/// <summary>
		/// Writes a record as one line in column layout or as ColumnSetRowCount lines in set
		/// layout. Style is resolved from the row style, then the column, then the cell, with a
		/// style class stylesheet taking the place of RowStyle or FormatStyle when one is present.
		/// </summary>
		private void StoreRecord(ExportWorkbook model, GridEX grid, GridEXRow row)
		{
			int rowCount = 1;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
				rowCount = 1;
			else
				rowCount = row.Table.ColumnSetRowCount;
			ExportItemCollection[] tableRows = new ExportItemCollection[rowCount];
			int rowIndex;
			for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				tableRows[rowIndex] = new ExportItemCollection();
				tableRows[rowIndex].indexOffset = (int) tableColumnIndexes[row.Table];
			}
			GridEXFormatStyle baseStyle;
			ExportCell cell;
			int groupIndex;
			GridEXFormatStyle style;
			// Padding cells, one per group level on every line, are added only when the table is
			// grouped, and they use the group row style.
			if (row.Table.Groups.Count > 0)
			{
				baseStyle = grid.GetGroupRowFormatStyle(row.Table);
				for (groupIndex = 0; groupIndex < row.Table.Groups.Count; groupIndex++)
				{
					if (row.Table.Groups[groupIndex].Column != null)
					    style = baseStyle.a(row.Table.Groups[groupIndex].Column.CellStyle);
					else
					    style = baseStyle;
					for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
					{
				        cell = CreateCell(null, "");
				        cell.Scheme.Initialize(style, grid);
				        tableRows[rowIndex].GetItems().Add(cell);
				    }
				}
			}
			// The base style depends on the row's position as well as its table.
			baseStyle = grid.GetRowFormatStyle(row.Table, row.Position);
			GridEXFormatStyle rowStyle = null;
			// The row's style class stylesheet is used when one is set, and RowStyle is used only
			// when it is not.
			if ((row != null) && (((IStyleClassOwner) row).StyleClass != null))
			    rowStyle = baseStyle.a(((IStyleClassOwner) row).StyleClass.StyleSheet);
			if (rowStyle == null)
				rowStyle = baseStyle.a(row.RowStyle);
			int position;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
			{
				for (position = 0; position < row.Table.Columns.Count; position ++)
				{
					GridEXColumn column = row.Table.Columns.GetColumnInPosition(position);
					if (column.Visible)
					{
						GridEXFormatStyle columnStyle = rowStyle.a(column.CellStyle);
						GridEXFormatStyle cellStyle = null;
						if ((row.Cells[column] != null) && (((IStyleClassOwner) row.Cells[column]).StyleClass != null))
						    cellStyle = columnStyle.a(((IStyleClassOwner) row.Cells[column]).StyleClass.StyleSheet);
						
						if (cellStyle == null)
							cellStyle = columnStyle.a(row.Cells[column].FormatStyle);
						string text = row.Cells[column].Text;
						if (row.GridEX.Hierarchical)
							if (row.Table.HierarchicalMode == HierarchicalMode.SelfReferencing ||
								row.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
							{
								// Only the self-referencing expand column gets the depth
								// indentation, which is applied to the displayed text and not to
								// the value.
								if (row.Table.SelfReferencingSettings.ExpandColumn == column)
								{
									text = IndentText(text, row);
								}
							}
						cell = CreateCell(row.Cells[column].Value, text);
						cell.ColumnType = column.DataTypeCode;
						cell.Scheme.Initialize(cellStyle, grid);
						// The format check matches the one in the footer and total writers, except
						// that it uses FormatString and FormatMode instead of the total settings.
						if (column.FormatString.Length > 0)
						{
							if (column.FormatMode == FormatMode.UseIFormattable)
							{
								string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
								if (formatted == row.Cells[column].Text)
								{
									cell.c(column.FormatString);
								}
								else
								{
									cell.IsNull = true;
								}
							}
							else
							{
								cell.IsNull = true;
							}
						}
						// Columns whose value list or drop-down has ReplaceValues set are flagged
						// IsNull, whatever happened in the format check.
						if (column.HasValueList && column.ValueList.ReplaceValues)
						{
							cell.IsNull = true;
						}
						else if (column.DropDown != null && column.DropDown.ReplaceValues)
						{
							cell.IsNull = true;
						}
						tableRows[0].GetItems().Add(cell);
					}
				}
			}
			else
			{
				for (int setPosition = 0; setPosition < row.Table.ColumnSets.Count; setPosition++)
				{
					GridEXColumnSet columnSet = row.Table.ColumnSets.GetColumnSetInPosition(setPosition);
					if (columnSet.Visible)
					{
						for (int setColumn = 0; setColumn < columnSet.ColumnCount; setColumn ++)
						{
							for (int setRow = 0; setRow < row.Table.ColumnSetRowCount; setRow ++)
							{
								GridEXColumn column = columnSet[setRow, setColumn];
								if ((column != null) && 
									(column.Visible) &&
									(column.ColumnSetRow == setRow) &&
									(column.ColumnSetColumn == setColumn))
								{
						    			GridEXFormatStyle columnStyle = rowStyle.a(column.CellStyle);
						    			GridEXFormatStyle cellStyle = columnStyle.a(row.Cells[column].FormatStyle);
						    			cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
						    			cell.ColumnType = column.DataTypeCode;
						    			cell.Scheme.Initialize(cellStyle, grid);
						    			if (column.FormatString.Length > 0)
						    			{
						    				if (column.FormatMode == FormatMode.UseIFormattable)
						    				{
						    					string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
						    					if (formatted == row.Cells[column].Text)
							    				{
							    					cell.c(column.FormatString);
							    				}
							    				else
							    				{
							    					cell.IsNull = true;
							    				}
						    				}
						    				else
						    				{
						    					cell.IsNull = true;
						    				}
						    			}
						    			if (column.HasValueList && column.ValueList.ReplaceValues)
						    			{
						    				cell.IsNull = true;
						    			}
						    			else if (column.DropDown != null && column.DropDown.ReplaceValues)
						    			{
						    				cell.IsNull = true;
						    			}
						    		    cell.a(column.ColSpan - 1);
						    			tableRows[setRow].GetItems().Add(cell);
								}
								else 
								{
									// Empty slots get an unstyled empty cell, so every set line of
									// a record has one cell per set column.
									tableRows[setRow].GetItems().Add(CreateCell("", ""));
								}
							}
						}
					}
				}
			}
			for (rowIndex = 0; rowIndex < tableRows.Length; rowIndex ++)
			  model.Tables.Add(tableRows[rowIndex]);
		}
	
		/// <summary>
		/// Writes the grid total row the same way StoreGroupFooter writes a footer. Its padding
		/// uses the group row style, and its base style is the table's total row style.
		/// </summary>
		private void StoreTotalRow(ExportWorkbook model, GridEX grid, GridEXRow row)
		{
			int rowCount = 1;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
				rowCount = 1;
			else
				rowCount = row.Table.ColumnSetRowCount;
			ExportItemCollection[] tableRows = new ExportItemCollection[rowCount];
			int rowIndex;
			for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				tableRows[rowIndex] = new ExportItemCollection();
				tableRows[rowIndex].indexOffset = (int) tableColumnIndexes[row.Table];
			}
			GridEXFormatStyle baseStyle;
			ExportCell cell;
			int groupIndex;
			GridEXFormatStyle style;
			if (row.Table.Groups.Count > 0)
			{
				baseStyle = grid.GetGroupRowFormatStyle(row.Table);
				for (groupIndex = 0; groupIndex < row.Table.Groups.Count; groupIndex++)
				{
					if (row.Table.Groups[groupIndex].Column != null)
					    style = baseStyle.a(row.Table.Groups[groupIndex].Column.CellStyle);
					else
					    style = baseStyle;
					for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
					{
				        cell = CreateCell(null, "");
				        cell.Scheme.Initialize(style, grid);
				        tableRows[rowIndex].GetItems().Add(cell);
				    }
				}
			}
			// The aggregate cells build on the total row style, while the group padding above
			// keeps the group row style.
			baseStyle = grid.GetTotalRowFormatStyle(row.Table);
			int position;
			if (row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
			{
				for (position = 0; position < row.Table.Columns.Count; position ++)
				{
					GridEXColumn column = row.Table.Columns.GetColumnInPosition(position);
					if (column.Visible)
					{
						GridEXFormatStyle columnStyle = baseStyle.a(column.CellStyle);
						GridEXFormatStyle cellStyle = columnStyle.a(row.Cells[column].FormatStyle);
						cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
						switch(column.AggregateFunction)
						{
						case AggregateFunction.Count:
						case AggregateFunction.Sum:
						case AggregateFunction.Average:
						case AggregateFunction.StdDeviation:
						case AggregateFunction.ValueCount:
							cell.ColumnType = TypeCode.Double;
							break;
						case AggregateFunction.Min:
						case AggregateFunction.Max:
							cell.ColumnType = column.DataTypeCode;
							break;
						default:
							cell.ColumnType = column.DataTypeCode;
							break;
						}
						cell.Scheme.Initialize(cellStyle, grid);
						if (column.TotalFormatString.Length > 0)
						{
							if (column.TotalFormatMode == FormatMode.UseIFormattable)
							{
								string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
								if (formatted == row.Cells[column].Text)
								{
									cell.c(column.FormatString);
								}
								else
								{
									cell.IsNull = true;
								}
							}
							else
							{
								cell.IsNull = true;
							}
						}
						if (cell.Value == null || cell.Value == System.DBNull.Value)
						{
							cell.IsNull = true;
						}
						tableRows[0].GetItems().Add(cell);
					}
				}
			}
			else
			{
				for (int setPosition = 0; setPosition < row.Table.ColumnSets.Count; setPosition++)
				{
					GridEXColumnSet columnSet = row.Table.ColumnSets.GetColumnSetInPosition(setPosition);
					if (columnSet.Visible)
					{
						for (int setColumn = 0; setColumn < columnSet.ColumnCount; setColumn ++)
						{
							for (int setRow = 0; setRow < row.Table.ColumnSetRowCount; setRow ++)
							{
								GridEXColumn column = columnSet[setRow, setColumn];
								if ((column != null) &&
									(column.Visible) &&
									(column.ColumnSetRow == setRow) &&
									(column.ColumnSetColumn == setColumn))
								{
						    			GridEXFormatStyle columnStyle = baseStyle.a(column.CellStyle);
						    			GridEXFormatStyle cellStyle = columnStyle.a(row.Cells[column].FormatStyle);
						    			cell = CreateCell(row.Cells[column].Value, row.Cells[column].Text);
						    			switch(column.AggregateFunction)
						    			{
						    			case AggregateFunction.Count:
						    			case AggregateFunction.Sum:
						    			case AggregateFunction.Average:
						    			case AggregateFunction.StdDeviation:
						    			case AggregateFunction.ValueCount:
						    				cell.ColumnType = TypeCode.Double;
						    				break;
						    			case AggregateFunction.Min:
						    			case AggregateFunction.Max:
						    				cell.ColumnType = column.DataTypeCode;
						    				break;
						    			default:
						    				cell.ColumnType = column.DataTypeCode;
						    				break;
						    			}
						    			cell.Scheme.Initialize(cellStyle, grid);
						    			if (column.TotalFormatString.Length > 0)
						    			{
						    				if (column.TotalFormatMode == FormatMode.UseIFormattable)
						    				{
						    					string formatted = column.GetFormattedValue(row.Cells[column].Value, true);
						    					if (formatted == row.Cells[column].Text)
							    				{
							    					cell.c(column.FormatString);
							    				}
							    				else
							    				{
							    					cell.IsNull = true;
							    				}
						    				}
						    				else
						    				{
						    					cell.IsNull = true;
						    				}
						    			}
						    			if (cell.Value == null || cell.Value == System.DBNull.Value)
						    			{
						    				cell.IsNull = true;
						    			}
						    		    // Receives ColSpan - 1 before the cell goes to the line of
						    		    // the member's starting row.
						    		    cell.a(column.ColSpan - 1);
						    			tableRows[setRow].GetItems().Add(cell);
								}
							}
						}
					}
				}
			}
			for (rowIndex = 0; rowIndex < tableRows.Length; rowIndex ++)
			  model.Tables.Add(tableRows[rowIndex]);
		}
	
		// Public Functions
	
		// Stores the specified <see cref="GridEXRow"/> array into the <paramref name="stream"/> provided.
		public void a(System.IO.Stream stream, GridEXExporter exporter, GridEXRow[] rows)
		{
			// Initialize class variables
			tableColumnIndexes = new Hashtable();
		
			// Create model
			ExportWorkbook model = new ExportWorkbook();
			// The order of this array sets the left-to-right placement of the tables and their
			// start columns.
			GridEXTable[] tables;
			if (exporter.IncludeChildTables)
			{
				// With child tables included, every table in exporter.GridEX.Tables is exported,
				// in that collection's order.
				tables = new GridEXTable[exporter.GridEX.Tables.Count];
				for (int index = 0; index < exporter.GridEX.Tables.Count; index ++)
					tables[index] = exporter.GridEX.Tables[index];
			}
			else
			{
				// Without child tables, only the root table gets headers and a start column.
				GridEXTable[] rootTables = {exporter.GridEX.RootTable};
				tables = rootTables;
			}
			// The whole model is built before any XML is written.
			StoreRows(model, exporter, rows, tables);
			// The writer encodes as UTF-8 straight onto the caller's stream.
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			model.WriteExcelXml(writer, exporter);
			// Flushes the stream after the model has been written. The stream is not closed here.
			stream.Flush();
		}
		
		
	}
}
