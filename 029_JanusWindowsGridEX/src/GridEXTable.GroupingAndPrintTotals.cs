/*
 * Works out the table's effective grouping options, falling back to the owning GridEX when a value
 * is Default, and builds the print layout rows for the table total row, group total rows and group
 * headers. Each layout method returns a LayoutRowInfo whose items list holds positioned LayoutItem
 * rectangles. The two total-row builders work in two passes. The first pass measures one height
 * per column-set line, or uses the fixed rowHeight. The second pass places cells for each print
 * level, with indent and row-header items added before the cells. Items of different print levels
 * share the same vertical origin and are told apart by RowIndex, which holds the level number.
 */
using System;
using System.ComponentModel;
using System.Text;
using Janus.Windows.GridEX.Data;
using System.Drawing;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
	#region GridEXTable

	/// <summary>
	/// Represents a table definition for <see cref="Janus.Windows.GridEX.GridEX"/> control.
	/// </summary>
	public partial class GridEXTable : Janus.Data.JanusTableBase, Internal.IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Indicates whether columns that belongs to the table should be hidden when groupping by them.
		/// </summary>
		[Description("Indicates whether columns that belongs to the table should be hidden when groupping by them.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean HideColumnsWhenGrouped
		{
			get { return this.hideColumnsWhenGroupedValue; }
			set 
			{
				// OnChanged is raised only when the value really changes, so assigning the current
				// value sends no notification.
				if (this.hideColumnsWhenGroupedValue != value)
				{
					this.hideColumnsWhenGroupedValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Explicit True gives true and explicit False gives false. Default defers to the owning
		/// GridEX, or gives false when the table has no grid.
		/// </summary>
		internal bool IsHideColumnsWhenGrouped
		{
			get 
			{
				if (this.HideColumnsWhenGrouped == InheritableBoolean.Default)
				{
					if (this.GridEX != null)
						return this.GridEX.IsHideColumnsWhenGrouped;
				}
				else 
					if (this.HideColumnsWhenGrouped == InheritableBoolean.True)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Indicates whether columns should be hidden when the user drops them out of the control.
		/// </summary>
		[Description("Indicates whether columns should be hidden when the user drops them out of the control.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean AllowRemoveColumns
		{
			get { return this.allowRemoveColumnsValue; }
			set 
			{ 
				// Values outside InheritableBoolean, such as a cast integer, are rejected before
				// they are stored.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value))
					throw new InvalidEnumArgumentException();
				this.allowRemoveColumnsValue = value;
			}
		}

		/// <summary>
		/// True and False win outright. Default falls through to the grid's AllowsRemoveColumns, or
		/// gives false when the table is not attached to a grid.
		/// </summary>
		internal bool IsAllowRemoveColumns
		{
			get 
			{
				switch (this.AllowRemoveColumns)
				{
					case InheritableBoolean.True:
						return true;
					case InheritableBoolean.False:
						return false;
				}

				if (this.GridEX != null)
					return this.GridEX.AllowsRemoveColumns();
				return false;
			}
		}

		/// <summary>
		/// Uses the table's own GroupTotals unless it is Default. In that case it uses the grid's
		/// value, or Never when the table is detached.
		/// </summary>
		internal GroupTotals IsGroupTotals
		{
			get
			{
				return this.GroupTotals == GroupTotals.Default ?
					this.GridEX == null ? GroupTotals.Never : this.GridEX.GroupTotals :
					this.GroupTotals;
			}
		}

		/// <summary>
		/// Indicates whether groups should be collapsed or expanded when groups are calculated.
		/// </summary>
		[Description("Indicates whether groups should be collapsed or expanded when groups are calculated.")]
		[DefaultValue(GroupMode.Default)]
		public GroupMode GroupMode
		{
			// The value is stored in the base class in the data-layer enum form, so both accessors
			// convert through DataEnumConverter.
			get 
			{
				return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(base.BaseGroupMode);
			}
			set 
			{ 
				base.BaseGroupMode = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
			}
		}

		/// <summary>
		/// Indicates whether groups can be expanded and collapsed.
		/// </summary>
		[Description("Indicates whether groups can be expanded and collapsed.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean ExpandableGroups
		{
			get { return this.expandableGroupsValue; }
			set 
			{ 
				// Undefined enum values are rejected here too, before the change check.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value))
					throw new InvalidEnumArgumentException();

				if (this.expandableGroupsValue != value)
				{
                    this.expandableGroupsValue = value;
					this.OnChanged();
				}
			}
		}
       
		#region Metodos utilitarios

		#region Layout - Calculo del alto.

		/// <summary>
		/// Builds the table-level total row for printing. It measures line heights, adds indent and
		/// optional row-header items, then places a 4-pixel TotalRowSeparator and the TotalRowCell
		/// or EmptyCell items for each print level.
		/// </summary>
		internal Internal.LayoutRowInfo GetLayoutTotalRow(Graphics graphics, GridEXPrintDocument printDocument, GridEXRow gridRow, JanusRow dataRow, GridEXFormatStyle defaultStyle)
		{
			// UseColumns mode always has a single line of cells. Column-set mode has
			// columnSetRowCount lines.
			int rowCount = (this.cellLayoutMode == CellLayoutMode.UseColumns) ? 1 : this.columnSetRowCount;
			Font gridFont = GridEX.Font;
			int minLines = 0;

			// The default font height is the floor used below: each line is at least minLines + 2
			// before its margin is added, and Image and ImageAndText cells are at least minLines.
			minLines = GridEX.GetDefaultFontSize().Height;

			// Calcula los altos de las filas cuando el alto es -1 y guarda lo que corresponde.
			int[] rowHeights = new int[rowCount];
			Internal.LayoutRowInfo total = new Internal.LayoutRowInfo(Internal.LayoutRowType.TotalRow, this);
			// A rowHeight of -1 means the height is automatic, so each line is measured from its
			// cells. Any other value is used as a fixed height for every line.
			if (this.rowHeight == -1)
			{
				GridEXFormatStyle headerFormatStyle = defaultStyle.Merge(gridRow.RowStyle);
				GridEXFormatStyle rowFormatStyle = headerFormatStyle.Merge(gridRow.ApplyRowFormatStyle());
				Font rowFont = rowFormatStyle.GetFont(gridFont);
				// Every line starts at the row font height, rounded, plus 2. For example, a font
				// height of 15.4 gives 17.
				int rowHeight = Internal.JNSCK.RoundToInt(rowFont.GetHeight(graphics)) + 2;

				// se calcula cual es el alto mínimo de cada fila de celdas.
				// también se calcula cuál es la altura máxima de una fila.
				for (int index = 0; index < rowCount; index++)
				{
					rowHeights[index] = rowHeight;
					for (int col = 0; col < this.printLayout.LevelCount; col++)
					{
						ColumnPrintLayout lvlLayout = this.printLayout.Levels[col];
						for (int i = 0; i < lvlLayout.Count; i++)
						{
							PrintHeaderCell jnsr = lvlLayout.GetColumnSetInfo(index, i);
							if(jnsr == null)
								continue;
							// A cell is measured only on the line where it ends and at its own
							// starting column. This counts a spanning cell once; for example, a
							// cell with RLineIndex 0 and RLineSpan 2 is measured while index is 1.
							if (jnsr.RLineIndex + jnsr.RLineSpan - 1 == index && jnsr.ColumnIndex == i)
							{
								GridEXColumn column = jnsr.Column;
								int cellHeight = rowHeight;
								if (column.ColumnType == ColumnType.BoundImage)
								{
									// Image height comes first from the cell's own ImageSize, then
									// from the column's BoundImageSize, then from the actual Image
									// value. If none applies, the cell keeps the row height.
									if (gridRow.Cells[column.Index].ImageSize.IsEmpty)
									{
										if (column.BoundImageSize != Size.Empty)
											cellHeight = column.BoundImageSize.Height + column.TopMargin + column.BottomMargin;
										else
											if (gridRow.Cells[column.Index].Value is Image)
												cellHeight = (gridRow.Cells[column.Index].Value as Image).Size.Height + column.TopMargin + column.BottomMargin;
									}
									else
										cellHeight = gridRow.Cells[column.Index].ImageSize.Height + column.TopMargin + column.BottomMargin;
								}
								else if (column.ColumnType == ColumnType.Link || column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText)
								{
									// The cell style chain runs row style, then column CellStyle,
									// then the cell's applied format style, then the cell's own
									// FormatStyle.
									GridEXFormatStyle columnsHeaderFormatStyle = rowFormatStyle.Merge(column.CellStyle);
									GridEXFormatStyle columnFormatStyle = columnsHeaderFormatStyle.Merge(gridRow.Cells[column.Index].ApplyFormatStyle());
									GridEXFormatStyle cellFormatStyle = columnFormatStyle.Merge(gridRow.Cells[column.Index].FormatStyle);

									Font cellFont = cellFormatStyle.GetFont(gridFont);

									// Calcula el alto del texto.
									if (cellFont != rowFont || column.WordWrap)
									{
										Internal.TextFormat draw = column.GetStringFormat(cellFormatStyle, false);
										// The measuring width is BoundWidth less the left and
										// right margins and 2 more pixels, and the result is
										// bounded by the column's MinLines and MaxLines.
										cellHeight = Internal.JNSCK.GetBestHeight(graphics, cellFont, gridRow.Cells[column.Index].Text, draw,
											column.BoundWidth - column.LeftMargin - column.RightMargin - 2,
											column.MinLines, column.MaxLines);
										draw.Dispose();
									}

									if (column.ColumnType == ColumnType.ImageAndText)
									{
										if (cellHeight < minLines)
											cellHeight = minLines;
									}


									// Calcula el alto del borde y de los márgenes
									cellHeight += column.TopMargin + column.BottomMargin;

									// Libera los recursos si es necesario.
									if (cellFormatStyle != columnFormatStyle)
										cellFormatStyle.Dispose();
									if (columnFormatStyle != columnsHeaderFormatStyle)
										columnFormatStyle.Dispose();
									if (columnsHeaderFormatStyle != rowFormatStyle)
										columnsHeaderFormatStyle.Dispose();
								}
								else if (column.ColumnType == ColumnType.Image)
								{
									cellHeight = minLines + column.TopMargin + column.BottomMargin;
								}
								else if (column.ColumnType == ColumnType.CheckBox)
								{
									// Checkbox cells take a fixed 14 pixels plus their margins.
									cellHeight = 14 + column.TopMargin + column.BottomMargin;
								}

								// Si ocupa más de una fila resta el espacio para que no afecte el calculo del alto.
								if (jnsr.RLineSpan > 1)
								{
									int extra = 0;
									for (int j = jnsr.RLineIndex; j < jnsr.RLineIndex + jnsr.RLineSpan - 1; j++)
										extra += rowHeights[j];
									cellHeight -= extra;
								}

								// A line keeps the tallest requirement of the cells that end on
								// it.
								if (cellHeight > rowHeights[index])
									rowHeights[index] = cellHeight;
							}
						}
					}

					// Verifica que la altura mínima sea aceptada
					if (rowHeights[index] < minLines + 2)
						rowHeights[index] = minLines + 2;

					// agrega el margen al alto de las celdas.
					rowHeights[index] += 2;

					// This running sum is only the measured total. It is overwritten line by line
					// during placement and reset at the end.
					total.DetailAreaHeight += rowHeights[index];
				}

				// Libera los resursos.
				if (rowFormatStyle != headerFormatStyle)
					rowFormatStyle.Dispose();
				if (headerFormatStyle != defaultStyle)
					headerFormatStyle.Dispose();
			}
			else
			{
				// With a fixed height every line gets rowHeight. For example, 3 lines of 20 give
				// 60.
				for (int index = 0; index < rowCount; index++)
					rowHeights[index] = this.rowHeight;
				total.DetailAreaHeight = rowCount * this.rowHeight;
			}

			// Borde de la izquierda de la tabla.
			int bottomWidth = 0;
			int start = 0;
			int extraright = 0;

			// DetailAreaHeight is 4 pixels larger only while AddIndentItems runs and is then
			// restored. Top moves down 4 to leave room for the separator placed at Top - 4.
			if (dataRow == null)
			{
				// El ancho del cuerpo de la tabla.
				total.DetailAreaHeight += 4; 
				// The width returned by AddIndentItems is carried as extraright into the first
				// cell of level 0. start records the left edge after the indent, where the
				// separator begins.
				extraright = this.AddIndentItems(total, gridRow.GetJanusRow(), false, true);
				start = total.Left;
				total.DetailAreaHeight -= 4;
				total.Top += 4;

				// Agrega el borde izquierdo de la tabla.
				if(ShouldDisplayRowHeaders)
				{
					extraright += this.RowHeaderWidth;
					LayoutItem item = new LayoutItem(LayoutItemType.RowHeader, total, null, new Rectangle(total.Left, total.Top, extraright, total.DetailAreaHeight));
					item.HeaderBorders = Janus.Windows.GridEX.BorderFlags.Right | Janus.Windows.GridEX.BorderFlags.Bottom | Janus.Windows.GridEX.BorderFlags.ConnectorTop;
					total.items.Add(item);
					total.Left += extraright;
					extraright = 0;
				}
			}
			else
			{
				total.DetailAreaHeight += 4;
				extraright = this.AddIndentItems(total, gridRow.GetJanusRow(), false, true);
				start = total.Left;
				total.DetailAreaHeight -= 4;
				total.Top += 4;

				// Agrega el borde izquierdo de la tabla.
				if(ShouldDisplayRowHeaders)
				{
					extraright += this.RowHeaderWidth;
					LayoutItem item = new LayoutItem(LayoutItemType.RowHeader, total, null, new Rectangle(total.Left, total.Top, extraright, total.DetailAreaHeight));
					item.HeaderBorders = Janus.Windows.GridEX.BorderFlags.Right | Janus.Windows.GridEX.BorderFlags.Bottom | Janus.Windows.GridEX.BorderFlags.ConnectorTop;
					total.items.Add(item);
					total.Left += extraright;
					extraright = 0;
				}
			}

			// Every item created so far belongs to the first print level.
			foreach (LayoutItem item in total.items)
				item.RowIndex = 0;

			// Cuerpo de la tabla.
			{
				// Only level 0 lines begin at this offset. After the first level it becomes 0, so
				// later levels start at the left edge.
				int rowStartVar = total.Left;
				int rowHeadersGap = extraright;

				// Cuerpo de la tabla.
				int totalH = total.Top;

				#region Calculo de la posición de las celdas
				// Each level restarts at totalH, so all levels share one vertical origin and
				// differ only by RowIndex.
				for (int col = 0; col < this.printLayout.LevelCount; col++)
				{
					total.Top = totalH;
					ColumnPrintLayout lvlLayout = this.printLayout.Levels[col];
					// The separator is 4 pixels high above the cells. It spans from start (the
					// indent edge on level 0, and 0 after that) to the level's reference area
					// width.
					Rectangle bounds = new Rectangle(start, total.Top - 4, lvlLayout.GetReferenceAreaWidth() - start, 4);
					start = 0;

					LayoutItem layout = new LayoutItem(LayoutItemType.TotalRowSeparator, total, null, bounds);
					layout.HeaderBorders = Janus.Windows.GridEX.BorderFlags.Right | Janus.Windows.GridEX.BorderFlags.Bottom | Janus.Windows.GridEX.BorderFlags.ConnectorTop;
					layout.RowIndex = col;
					total.items.Add(layout);

					for (int index = 0; index < rowCount; index++)
					{
						total.DetailAreaHeight = rowHeights[index];
						
						// Only the lines of level 0 carry the row-header gap, and only the first
						// slot placed on each line receives it.
						if (col == 0)
							extraright = rowHeadersGap;
						else
							extraright = 0;

						total.Left = rowStartVar;

						for (int i = 0; i < lvlLayout.Count; i++)
						{
							PrintHeaderCell jnsr = lvlLayout.GetColumnSetInfo(index, i);

							// A cell is placed on its first line and at its starting column. Its
							// width is the minimum allocation over its column span, and its height
							// is the sum of the line heights it spans.
							if (jnsr != null && jnsr.RLineIndex == index && jnsr.ColumnIndex == i)
							{
								int bw = lvlLayout.GetMinReferenceAreaAllocation(jnsr.ColumnIndex, jnsr.ColumnIndex + jnsr.ColumnSpan - 1) +
									extraright;
								int bh = 0;
								if (jnsr.RLineSpan > 1)
								{
									for (int k = jnsr.RLineIndex; k < jnsr.RLineIndex + jnsr.RLineSpan; k++)
										bh += rowHeights[k];
								}
								else
									bh = rowHeights[index];

								bounds = new Rectangle(total.Left, total.Top, bw, bh);
								layout = new LayoutItem(LayoutItemType.TotalRowCell, total, jnsr.Column, bounds);
								layout.RowIndex = col;
								layout.SetMargins(jnsr.Column);
								// Vertical or Both gives a right border, and a left border only
								// for an item at x 0. Horizontal or Both adds a bottom border.
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Vertical)
								{
									layout.Borders = BorderFlags.Right;
									if (total.Left == 0)
										layout.Borders |= BorderFlags.Left;
								}

								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
									layout.Borders |= BorderFlags.Bottom;

								total.Left += layout.Bounds.Width;
								// The gap widens the first item and is also recorded as its
								// LeftMargin. This pushes the content past the gap, after which
								// extraright is cleared.
								if (extraright != 0)
								{
									layout.LeftMargin = extraright;
									extraright = 0;
								}
								total.items.Add(layout);
							}
							else if (jnsr == null)
							{
								int bw = lvlLayout.GetMinReferenceAreaAllocation(i, i);
								int bh = total.DetailAreaHeight;

								bounds = new Rectangle(total.Left, total.Top, bw, bh);
								layout = new LayoutItem(LayoutItemType.EmptyCell, total, null, bounds);
								layout.RowIndex = col;
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Vertical)
								{
									layout.Borders = BorderFlags.Right;
									if (total.Left == 0)
										layout.Borders |= BorderFlags.Left;
								}

								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
									layout.Borders = layout.Borders | BorderFlags.Bottom;
								total.Left += layout.Bounds.Width;
								if (extraright != 0)
								{
									layout.LeftMargin = extraright;
									extraright = 0;
								}
								total.items.Add(layout);
							}
							else
							{
								// A slot covered by a cell that started on an earlier line
								// advances Left by one column width plus any pending gap. A slot
								// covered by a column span on the same line adds nothing, because
								// the spanning cell already advanced Left.
								if (jnsr.RLineIndex != index)
									total.Left += lvlLayout.GetMinReferenceAreaAllocation(i, i) + extraright;
								extraright = 0;
							}
						}

						// The next line starts below the current one.
						total.Top += total.DetailAreaHeight;
					}

					rowStartVar = 0;
				}
				#endregion
				
				// bottomWidth is 0, so Left returns to 0. DetailAreaHeight becomes the final Top:
				// totalH plus the line heights of one level.
				total.position = 0;
				total.Left = bottomWidth;
				total.DetailAreaHeight = total.Top;
				total.Location = new Point(0, 0);

				return total;
			}
		}

		/// <summary>
		/// Builds a group total row with the same two passes as the total row, but with
		/// GroupTotalCell items and no separator strip. The left gap is derived from the group
		/// depth instead of from AddIndentItems.
		/// </summary>
		internal LayoutRowInfo GetLayoutGroupTotalRow(Graphics graphics, GridEXPrintDocument printDocument, GridEXRow gridRow, JanusRow dataRow, GridEXFormatStyle defaultStyle)
		{
			int rowCount = (this.cellLayoutMode == CellLayoutMode.UseColumns) ? 1 : this.columnSetRowCount;
			Font gridFont = GridEX.Font;
			int minLines = 0;

			minLines = GridEX.GetDefaultFontSize().Height;

			// Calcula los altos de las filas cuando el alto es -1 y guarda lo que corresponde.
			int[] rowHeights = new int[rowCount];
			Internal.LayoutRowInfo total = new Internal.LayoutRowInfo(Internal.LayoutRowType.GroupTotalRow, this);
			if (this.rowHeight == -1)
			{
				// The style chain runs default style, then the group's GroupFormatStyle, then the
				// row style. Every cell is measured as text, with no image or checkbox cases.
				GridEXFormatStyle columnLevelFormatStyle = defaultStyle.Merge(gridRow.Group.GroupFormatStyle);
				GridEXFormatStyle headerFormatStyle = columnLevelFormatStyle.Merge(gridRow.RowStyle);
				Font rowFont = headerFormatStyle.GetFont(gridFont);
				int rowHeight = Internal.JNSCK.RoundToInt(rowFont.GetHeight(graphics)) + 2;
								
				// se calcula cual es el alto mínimo de cada fila de celdas.
				// también se calcula cuál es la altura máxima de una fila.
				for (int index = 0; index < rowCount; index++)
				{
					rowHeights[index] = rowHeight;
					for (int col = 0; col < this.printLayout.LevelCount; col++)
					{
						ColumnPrintLayout lvlLayout = this.printLayout.Levels[col];
						for (int i = 0; i < lvlLayout.Count; i++)
						{
							PrintHeaderCell jnsr = lvlLayout.GetColumnSetInfo(index, i);
							if (jnsr == null)
								continue;
							if (jnsr.RLineIndex + jnsr.RLineSpan - 1 == index && jnsr.ColumnIndex == i)
							{
								GridEXColumn column = jnsr.Column;
								int cellHeight = rowHeight;
								// Only the cell's own FormatStyle is merged over the row-level
								// style here.
								GridEXFormatStyle cellLevelFormatStyle = headerFormatStyle.Merge(gridRow.Cells[column.Index].FormatStyle);
								Font cellFont = cellLevelFormatStyle.GetFont(gridFont);

								// Calcula el alto del texto.
								if (cellFont != rowFont || column.WordWrap)
								{
									Internal.TextFormat draw = column.GetStringFormat(cellLevelFormatStyle, false);
									cellHeight = Internal.JNSCK.GetBestHeight(graphics, cellFont, gridRow.Cells[column.Index].Text, draw,
										column.BoundWidth - column.LeftMargin - column.RightMargin - 2,
										column.MinLines, column.MaxLines);
									draw.Dispose();
								}

								// Calcula el alto del borde y de los márgenes
								cellHeight += column.TopMargin + column.BottomMargin;

								// Libera los resursos.
								if (cellLevelFormatStyle != headerFormatStyle)
									cellLevelFormatStyle.Dispose();

								// Si ocupa más de una fila resta el espacio para que no afecte el calculo del alto.
								if (jnsr.RLineSpan > 1)
								{
									int spanExtra = 0;
									for (int j = jnsr.RLineIndex; j < jnsr.RLineIndex + jnsr.RLineSpan - 1; j++)
										spanExtra += rowHeights[j];
									cellHeight -= spanExtra;
								}

								if (cellHeight > rowHeights[index])
									rowHeights[index] = cellHeight;
							}
						}
					}

					// Verifica que la altura mínima sea aceptada
					if (rowHeights[index] < minLines + 2)
						rowHeights[index] = minLines + 2;

					// agrega el margen al alto de las celdas.
					rowHeights[index] += 2;

					total.DetailAreaHeight += rowHeights[index];
				}

				// Libera los resursos.
				if (headerFormatStyle != columnLevelFormatStyle)
					headerFormatStyle.Dispose();
				if (columnLevelFormatStyle != defaultStyle)
					columnLevelFormatStyle.Dispose();
			}
			else
			{
				for (int index = 0; index < rowCount; index++)
					rowHeights[index] = this.rowHeight;
				total.DetailAreaHeight = rowCount * this.rowHeight;
			}

			// Borde de la izquierda de la tabla.
			int bottomWidth = 0;
			// The return value is ignored here, unlike in the total row; the gap for the first
			// cell is computed below instead.
			this.AddIndentItems(total, gridRow.GetJanusRow(), false, printDocument.PrintHierarchical);
			foreach (LayoutItem item in total.items)
				item.RowIndex = 0;

			// Calcula el ancho de todos los grupos.
			// El ancho total es el ancho de los grupos definidos + el ancho de los niveles sin definir.
            int productType = gridRow.Parent.Group.Index;
			int definedGroups = this.Groups.Count - (productType + 1);
            var lastGroup = Groups[Groups.Count - 1];
			// When the last group shows no indent, one fewer level is counted, but never below 0.
			if (!ShowGroupIndent(lastGroup) && definedGroups > 0)
				definedGroups--;
			int extra = definedGroups * this.GetGroupIndentWidthLevel();

			// Borde de la columna izquiera de Row Header.
			if (ShouldDisplayRowHeaders)
				extra += this.RowHeaderWidth;
			// Hierarchical printing of a table with child tables adds one more full group indent.
			if (IsAddingChildTables() && printDocument.PrintHierarchical)
				extra += this.GetGroupIndentWidth();
			int rowStartVar = total.Left;
			int rowHeadersGap = extra;

			// Cuerpo de la tabla.
			int totalH = total.Top;

			#region Calculo de la posición de las celdas
			for (int col = 0; col < this.printLayout.LevelCount; col++)
			{
				total.Top = totalH;
				ColumnPrintLayout lvlLayout = this.printLayout.Levels[col];
				for (int index = 0; index < rowCount; index++)
				{
					total.DetailAreaHeight = rowHeights[index];

					if (col == 0)
						extra = rowHeadersGap;
					else
						extra = 0;

					total.Left = rowStartVar;

					for (int i = 0; i < lvlLayout.Count; i++)
					{
						PrintHeaderCell jnsr = lvlLayout.GetColumnSetInfo(index, i);

						if (jnsr != null && jnsr.RLineIndex == index && jnsr.ColumnIndex == i)
						{
							int bw = lvlLayout.GetMinReferenceAreaAllocation(jnsr.ColumnIndex, jnsr.ColumnIndex + jnsr.ColumnSpan - 1) +
								extra;
							int bh = 0;
							if (jnsr.RLineSpan > 1)
							{
								for (int k = jnsr.RLineIndex; k < jnsr.RLineIndex + jnsr.RLineSpan; k++)
									bh += rowHeights[k];
							}
							else
								bh = rowHeights[index];

							Rectangle bounds = new Rectangle(total.Left, total.Top, bw, bh);
							LayoutItem layout = new LayoutItem(LayoutItemType.GroupTotalCell, total, jnsr.Column, bounds);
							layout.RowIndex = col;

							layout.SetMargins(jnsr.Column);

							// Both gives a right border only on the last column slot, while
							// Vertical gives one on every cell. A left border is added at x 0.
							if ((i == lvlLayout.Count - 1 && this.GridLines == GridLines.Both) || this.GridLines == GridLines.Vertical)
								layout.Borders = BorderFlags.Right;
							if(total.Left == 0)
							{
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Vertical)
									layout.Borders = layout.Borders | BorderFlags.Left;
							}
							// The bottom border goes only on cells that reach the last column-set
							// line, where RLineIndex + RLineSpan equals columnSetRowCount.
							if (jnsr.RLineIndex + jnsr.RLineSpan == this.columnSetRowCount)
							{
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
									layout.Borders = layout.Borders | BorderFlags.Bottom;
							}

							// The gap is added to the margin already set by SetMargins rather than
							// replacing it, but unlike the total row it does not widen the cell.
							if (extra != 0)
							{
								layout.LeftMargin += extra;
								extra = 0;
							}

							total.Left += layout.Bounds.Width;
							total.items.Add(layout);
						}
						else if (jnsr == null)
						{
							int bw = lvlLayout.GetMinReferenceAreaAllocation(i, i);
							int bh = total.DetailAreaHeight;

							Rectangle bounds = new Rectangle(total.Left, total.Top, bw, bh);
							LayoutItem layout = new LayoutItem(LayoutItemType.EmptyCell, total, null, bounds);
							layout.RowIndex = col;

							if ((i == lvlLayout.Count - 1 && this.GridLines == GridLines.Both) || this.GridLines == GridLines.Vertical)
								layout.Borders = BorderFlags.Right;
							if (total.Left == 0)
							{
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Vertical)
									layout.Borders = layout.Borders | BorderFlags.Left;
							}
							// An empty slot gets a bottom border only on the last column-set line.
							if (index == this.columnSetRowCount - 1)
							{
								if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
									layout.Borders = layout.Borders | BorderFlags.Bottom;
							}

							if (extra != 0)
							{
								layout.LeftMargin += extra;
								extra = 0;
							}

							total.Left += layout.Bounds.Width;
							total.items.Add(layout);
						}
						else
						{
							// Unlike the total row, skipping a covered slot does not add the
							// pending gap; the gap is simply cleared.
							if (jnsr.RLineIndex != index)
								total.Left += lvlLayout.GetMinReferenceAreaAllocation(i, i);
							extra = 0;
						}
					}

					total.Top += total.DetailAreaHeight;
				}

				rowStartVar = 0;
			}
			#endregion

			// The same reset as the total row: DetailAreaHeight becomes the final Top, and Left
			// and Location return to 0.
			total.position = 0;
			total.Left = bottomWidth;
			total.DetailAreaHeight = total.Top;
			total.Location = new Point(0, 0);

			return total;			
		}

		#endregion

		/// <summary>
		/// Builds a group header row with one GroupHeaderRow band for each print level. When a
		/// caption applies, the GroupHeaderCell items from GetGroupHeaderLayoutRow are moved into
		/// this row.
		/// </summary>
		internal Internal.LayoutRowInfo GetLayoutGroupHeader(Graphics graphics, GridEXPrintDocument printDocument, GridEXRow gridRow, JanusRow dataRow, GridEXFormatStyle defaultStyle)
		{
			// A caption applies when any cell has non-empty text. Column-set mode forces it off,
			// so the header then has only the bands and indent items.
			bool hasCaption = false;
			foreach (GridEXCell gridCell in gridRow.Cells)
			{
				if (gridCell.Text.Length > 0)
				{
					hasCaption = true;
					break;
				}
			}
			if (this.cellLayoutMode == Janus.Windows.GridEX.CellLayoutMode.UseColumnSets)
				hasCaption = false;

			// Verifica cual es la altura mínima del header.
			int leftPosition = 0;

            int minLines = this.GridEX.GetDefaultFontSize().Height;

			// Borde de la izquierda de la tabla en 'x'.
			Internal.LayoutRowInfo total = new Internal.LayoutRowInfo(Internal.LayoutRowType.GroupHeaderRow, this);

			{
				GridEXFormatStyle rowLevelFormatStyle = defaultStyle.Merge(gridRow.Group.GroupFormatStyle);
				GridEXFormatStyle headerFormatStyle = rowLevelFormatStyle.Merge(gridRow.RowStyle);
				GridEXFormatStyle rowFormatStyle = headerFormatStyle.Merge(gridRow.ApplyRowFormatStyle());
				// Height is the truncated font height plus 4, raised to the default font height +
				// 2 and to at least 12. For example, a font height of 13.6 gives 17.
				total.DetailAreaHeight = 4 + (int)rowFormatStyle.GetFont(this.GridEX.Font).GetHeight(graphics);

				if (total.DetailAreaHeight < minLines + 2)
					total.DetailAreaHeight = minLines + 2;
				if (total.DetailAreaHeight < 12) total.DetailAreaHeight = 12;

				// Libera los recursos temporales.
				if (rowFormatStyle != headerFormatStyle)
					rowFormatStyle.Dispose();
				if (headerFormatStyle != rowLevelFormatStyle)
					headerFormatStyle.Dispose();
				if (rowLevelFormatStyle != defaultStyle)
					rowLevelFormatStyle.Dispose();

				// Analiza si hay más de un header y calcula el ancho que requiere cada header.
				this.AddIndentItems(total, gridRow.GetJanusRow(), false, printDocument.PrintHierarchical);
				foreach (LayoutItem item in total.items)
					item.RowIndex = 0;

				// Crea el primer link.
				int lastLinkWidth = this.printLayout.Levels[0].GetReferenceAreaWidth() - total.Left;
				Rectangle bounds = new Rectangle(total.Left, total.Top, lastLinkWidth, total.DetailAreaHeight);
				Internal.LayoutItem layout = new Internal.LayoutItem(LayoutItemType.GroupHeaderRow, (ILayoutRow)total, gridRow.Group.Column, bounds);
				layout.RowIndex = 0;
				// Both border flags depend on Horizontal or Both; Vertical alone gives this band
				// no border.
				if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
					layout.Borders = BorderFlags.Right;
				if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
					layout.Borders = layout.Borders | BorderFlags.Bottom;
				// leftPosition is the left edge of the last indent item minus 1, or 0 when there
				// is none. It becomes the row's Left at the end.
				if (total.items.Count > 0)
					leftPosition = ((LayoutItem)(total.items[total.items.Count - 1])).Bounds.Left - 1;
				else
					leftPosition = 0;

				total.Left += layout.Bounds.Width;
				total.items.Add(layout);

				// Calcula la posición de cada link.
				for (int i = 1; i < this.printLayout.LevelCount; i++)
				{
					total.Left = 0;
					lastLinkWidth = this.printLayout.Levels[i].GetReferenceAreaWidth();
					bounds = new Rectangle(total.Left, total.Top, lastLinkWidth, total.DetailAreaHeight);
					layout = new Internal.LayoutItem(LayoutItemType.GroupHeaderRow, (ILayoutRow)total, gridRow.Group.Column, bounds);
					layout.RowIndex = i;
					if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
						layout.Borders = BorderFlags.Left | BorderFlags.Right;
					if (this.GridLines == GridLines.Both || this.GridLines == GridLines.Horizontal)
						layout.Borders = layout.Borders | BorderFlags.Bottom;
					total.items.Add(layout);
				}

				// Esta seccion calculará el ancho de cada uno de los niveles.
				// 1. Calcula cual será el ancho asignado al texto (que corresponde con el último grupo).
				if (hasCaption)
				{
					int extra = 0;
					Janus.Windows.GridEX.Internal.LayoutRowInfo caption = GetGroupHeaderLayoutRow(graphics, gridRow, dataRow, defaultStyle, 0);
					// minWidth becomes the shift applied to level-0 caption cells: indent plus row
					// header width, less the leftmost level-0 caption edge. For example, 40 + 20 -
					// 15 gives 45.
					int minWidth = this.GetGroupIndent(true);
					if (ShouldDisplayRowHeaders)
						minWidth += this.RowHeaderWidth;

					int captionWidth = int.MaxValue;
					foreach (LayoutItem info in caption.items)
					{
						if (info.RowIndex == 0 && info.ItemType == LayoutItemType.GroupHeaderCell)
							if (info.Bounds.Left < captionWidth)
								captionWidth = info.Bounds.Left;
					}
					minWidth -= captionWidth;

					// Asigna el ancho a cada link para colocar el caption.
					foreach (LayoutItem captionElement in caption.items)
					{
						if (captionElement.ItemType == LayoutItemType.GroupHeaderCell)
						{
							// A cell is skipped whenever the counter equals its RowIndex, and the
							// counter then advances. With cells listed level by level from 0, this
							// drops the first caption cell of each level and keeps the rest.
							if (extra != captionElement.RowIndex)
							{
								captionElement.ItemType = Internal.LayoutItemType.GroupHeaderCell;
								if (captionElement.RowIndex == 0)
									captionElement.Bounds.X += minWidth;

								// Moved caption cells are re-owned by this row so they are laid
								// out and drawn with it.
								captionElement.LayoutRow = total;
								total.items.Add(captionElement);
							}
							else
								extra++;
						}
					}

					// When the caption height differs, every item in the row, including bands and
					// indents, takes the caption height, and the row height follows.
					if(total.DetailAreaHeight != caption.DetailAreaHeight)
					{
						foreach (LayoutItem captionElement in total.items)
						{
							captionElement.Bounds.Height = caption.DetailAreaHeight;
						}

						total.DetailAreaHeight = caption.DetailAreaHeight;
					}
				}

				// Final geometry: DetailAreaHeight includes the Top offset, position stores the
				// right edge after the first band less 1, and Top becomes -1.
				total.DetailAreaHeight += total.Top;
				total.position = total.Left - 1;
				total.Top = -1;
				total.Left = leftPosition;
				total.Location = new Point(0, 0);
				
				return total;
			}
		}
		#endregion
	}

	#endregion
}
