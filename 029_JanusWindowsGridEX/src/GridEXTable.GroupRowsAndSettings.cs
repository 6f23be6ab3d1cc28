/*
 * Builds the layout rows for group header rows and group total rows, and holds the table's
 * grid-line, permission, header-repeat, total-row and hierarchy settings. GetGroupHeaderLayoutRow
 * sizes a group caption cell; when any group cell has text, it passes the same row to
 * LayoutGroupTotalHeaderLayoutRow so header totals are laid out beside the caption.
 * GetGroupTotalHeaderLayoutRow builds a separate total row with one cell per visible column, in
 * Position order. Most settings are InheritableBoolean or Default-valued enums whose
 * GetDefaultOrGridEX methods fall back to the owning GridEX, and to a fixed value when there is
 * none. The grid-line pen is created lazily and stays cached until DisposeResources releases it
 * for this table and, recursively, for its child tables.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a table that is a source of data for the <see cref="GridEX">GridEX</see> control. 
	/// </summary>
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
        #region Layout calculation methods

        /// <summary>
        /// Builds the layout row for a group's total row. With column sets the work goes to
        /// BuildGroupTotalPartialRow. Otherwise each visible column gets one cell in Position
        /// order, and the indent of deeper group levels is folded into the first visible cell. The
        /// coordinates are then finalized so Width and Height hold the right and bottom edges, Top
        /// is -1 and Location is the origin.
        /// </summary>
        internal LayoutRowInfo GetGroupTotalHeaderLayoutRow(Graphics graphics, GridEXRow group, JanusRow gBand, GridEXFormatStyle groupStyle, int freezeLevel)
        {
            if (this.cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                return BuildGroupTotalPartialRow(
                    graphics, group, gBand, groupStyle, freezeLevel); 
            }
            else
            {
                int x = 0;
                int offset = 0;
                Font defaultFont = GridEX.Font;
                int maxHeight = 0;
                // maxHeight is the grid image height. It is the floor for any cell that shows an
                // image, and, plus 2, the floor for the whole row.
                maxHeight = GridEX.ImageSize.Height;

                LayoutItemType cellItemType = LayoutItemType.GroupTotalCell;

                LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.GroupTotalRow, this);
                LayoutItem cell;

                GridEXFormatStyle groupTotalRowStyle;
                Font groupTotalRowFont;
                int groupTotalRowHeight;
                int cellHeight;
                GridEXFormatStyle columnStyle;
                Font columnFont;
                // A rowHeight of -1 means the row is auto-sized from fonts, images and margins;
                // any other value is used as the fixed row height.
                if (this.rowHeight == -1)
                {
                    groupTotalRowStyle = groupStyle.Merge(group.RowStyle);
                    groupTotalRowFont = groupTotalRowStyle.GetFont(defaultFont);
                    // Example: a font height of 13.6 truncates to 13, giving 15.
                    groupTotalRowHeight = (int) groupTotalRowFont.GetHeight(graphics) + 2;
                    row.Height = 0;

                    foreach (GridEXColumn c in this.Columns)
                    {
                        if (c.Visible)
                        {
                            cellHeight = groupTotalRowHeight;
                            columnStyle = groupTotalRowStyle.Merge(group.Cells[c.Index].FormatStyle);
                            columnFont = columnStyle.GetFont(defaultFont);
                            // Fonts are compared as references, so a column is re-measured only
                            // when its merged style yields a different Font object from the row
                            // style's.
                            if (columnFont != groupTotalRowFont)
                            {
                                cellHeight = (int) columnFont.GetHeight(graphics) + 2;
                            }

                            if (group.Cells[c.Index].HasImage())
                            {
                                if (cellHeight < maxHeight)
                                {
                                    cellHeight = maxHeight;
                                }
                            }

                            cellHeight += c.TopMargin + c.BottomMargin;

                            // Merge may hand back its receiver, so only a separately created style
                            // is disposed; the shared row style must stay usable for the remaining
                            // columns.
                            if (columnStyle != groupTotalRowStyle)
                            {
                                columnStyle.Dispose();
                            }

                            if (row.Height < cellHeight)
                            {
                                row.Height = cellHeight;
                            }
                        }
                    }

                    // Trace: a 13.6-pixel font gives 15, an image cell lifts it to a 16-pixel
                    // image height, and margins of 1 and 1 make 18. The floor of 16 + 2 leaves 18,
                    // and the final 2 pixels give 20.
                    if (row.Height < maxHeight + 2)
                    {
                        row.Height = maxHeight + 2;
                    }
                    row.Height += 2;

                    // groupStyle belongs to the caller and is never disposed here.
                    if (groupTotalRowStyle != groupStyle)
                    {
                        groupTotalRowStyle.Dispose();
                    }
                }
                else
                {
                    row.Height = this.rowHeight;
                }

                // Indent items are built from the parent of the group's row, not from the group
                // row itself.
                AddIndentItems(row, group.GetJanusRow().ParentRow, false, true);

                // When columns are frozen, the indent items are pinned so they do not scroll away
                // from the frozen cells.
                if ((freezeLevel != 0))
                {
                    foreach (LayoutItem c in row.Items)
                    {
                        c.Scrollable = false;
                    }
                }

                // Group levels below this group get no indent items in this row; their indent
                // width is added to x instead. Example: with 3 groups and this group at index 0,
                // invisibleCount is 2.
                int groupLevel = group.GetJanusRow().ParentRow.Group.Index;
                int invisibleCount = this.Groups.Count - (groupLevel + 1);

                // When the last group shows no indent, one level fewer is counted; the guard keeps
                // the count from being decremented at zero.
                if (!ShowGroupIndent(this.Groups[this.Groups.Count - 1]) && invisibleCount > 0)
                {
                    invisibleCount--;
                }

                // x becomes extra width for the first visible cell. For example, 2 hidden levels
                // with a 16-pixel indent give 32, plus the row header width when shown and one
                // more indent when child tables are laid out.
                x = invisibleCount * this.GetGroupIndentWidth();

                if (ShouldDisplayRowHeaders)
                {
                    x += this.RowHeaderWidth;
                }
                if (IsAddingChildTables() && HierarchicalMode == HierarchicalMode.UseChildTables)
                {
                    x += GetGroupIndentWidth();
                }
                
                // offset keeps row.Left as it stands before the cells are appended. row.Left then
                // serves as a running cursor and is restored at the end.
                offset = row.Left;

                // Create the columns cells.
                LayoutItem[] cells = new LayoutItem[this.Columns.Count];
                // cells is indexed by column Position, so Positions must be distinct and within
                // 0..Count-1; a duplicate would leave a slot null, and the next loop reads every
                // slot. These ColumnHeader items only carry the columns in layout order.
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    GridEXColumn c = this.Columns[i] as GridEXColumn;
                    int layoutOrder = (int) this.Columns[i].Position;
                    cells[layoutOrder] = new LayoutItem(LayoutItemType.ColumnHeader, row, c);
                }

                for (int i = 0; i < cells.Length; i++)
                {
                    if (cells[i].Column.Visible)
                    {
                        // Only the first visible cell has a nonzero x, so it alone spans the
                        // hidden indent and the row header area.
                        int width = cells[i].Column.Width + x;
                        Rectangle rect = new Rectangle(row.Left, row.Top, width, row.Height);
                        cell = new LayoutItem(cellItemType, row, cells[i].Column, rect);
                        // Cells whose column Position is before freezeLevel stay fixed while the
                        // rest scroll horizontally.
                        if (cell.Column.Position < freezeLevel)
                        {
                            cell.Scrollable = false;
                        }

                        // With vertical-only lines every cell gets a right border. With
                        // GridLines.Both, only the column in the last Position slot gets one, and
                        // only if it is visible. Every visible cell gets a bottom border.
                        if ((i == cells.Length - 1 && this.GetDefaultOrGridEXGridLines() == GridLines.Both) || this.GetDefaultOrGridEXGridLines() == GridLines.Vertical)
                        {
                            cell.Borders = BorderFlags.Right;
                        }
                        cell.Borders |= BorderFlags.Bottom;

                        cell.SetMargins(cells[i].Column);

                        // The widened first cell's left margin grows by the same amount so its
                        // content starts after the indent. x is then cleared so later cells keep
                        // their own column width.
                        if (x != 0)
                        {
                            cell.LeftMargin += x;
                            x = 0;
                        }

                        row.Left += cell.Bounds.Width;
                        row.Items.Add(cell);
                    }
                }


                // From here Width and Height hold right and bottom coordinates (cursor - 1 and Top
                // + Height) rather than sizes.
                row.Width = row.Left - 1;
                row.Height = row.Top + row.Height;
                row.Left = offset;
                row.Top = -1;

                
                row.Location = new Point(0, 0);
                return row;
            }
        }

		/// <summary>
		/// Adds group header total cells to the row that already holds a group's caption cell.
		/// GetGroupHeaderLayoutRow calls it when a group cell has text. It grows row.Height to fit
		/// the tallest total text, and stretches the existing items and the caption's children if
		/// the row grew past the caption cell. It then appends one cell per visible column in
		/// Position order, starting at the group indent. With column sets it does nothing, and the
		/// caller finishes Top, Left and Location.
		/// </summary>
		internal void LayoutGroupTotalHeaderLayoutRow(Graphics graphics, GridEXRow group, JanusRow gBand, GridEXFormatStyle groupStyle, int freezeLevel, LayoutRowInfo row, LayoutItem gridEXGroup)
		{
            if (this.cellLayoutMode == CellLayoutMode.UseColumnSets)
			{
                return;
			}
            else
            {
                Font defaultFont = GridEX.Font;

                LayoutItemType cellItemType = LayoutItemType.GroupHeaderCell;

                LayoutItem cell;

                if (this.rowHeight == -1)
                {
                    // The base style stacks groupStyle, the group row style and the parent row's
                    // style; every column below starts from this same stack.
                    GridEXFormatStyle groupTotalRowStyle = groupStyle.Merge(group.RowStyle);
                    GridEXFormatStyle groupBaseRowStyle = groupTotalRowStyle.Merge(group.Parent.RowStyle);
                    Font groupTotalRowFont = groupBaseRowStyle.GetFont(defaultFont);
                    int groupTotalRowHeight = JNSCK.RoundToInt(groupTotalRowFont.GetHeight(graphics)) + 2;

                    foreach (GridEXColumn c in Columns)
                    {
                        if (c.Visible)
                        {
                            int cellHeight = groupTotalRowHeight;
                            GridEXFormatStyle columnStyle = groupBaseRowStyle;
                            // A header total aligned to this column contributes its own style, and
                            // the cell's style is merged on top of it.
                            GridEXGroupHeaderTotal groupHeaderTotalColumn = group.Cells[c.Index].HeaderTotal;
                            if (groupHeaderTotalColumn != null)
                            {
                                columnStyle = groupBaseRowStyle.Merge(groupHeaderTotalColumn.FormatStyle);
                            }

                            GridEXFormatStyle gridEXStyle = columnStyle.Merge(group.Cells[c.Index].FormatStyle);

                            Font columnFont = gridEXStyle.GetFont(defaultFont);

                            // Text is measured only when the column's font is a different object
                            // from the base font; otherwise the base height stands.
                            if (columnFont != groupTotalRowFont)
                            {
                                TextFormat writer = c.GetStringFormat(gridEXStyle, !this.GridEX.UseCompatibleTextRendering);
                                if (c.WordWrap)
                                {
                                    // The usable width is the column width less its left and right
                                    // margins and 2 pixels. Wrapping columns allow between
                                    // MinLines and MaxLines lines; other columns allow exactly
                                    // one.
                                    cellHeight = Internal.JNSCK.GetBestHeight(graphics, columnFont,
                                      group.Cells[c.Index].Text, writer,
                                      c.Width - c.LeftMargin - c.RightMargin - 2, c.MinLines, c.MaxLines);
                                    writer.MultiLines = false;
                                    cellHeight = Internal.JNSCK.GetBestHeight(graphics, columnFont,
                                                                          group.Cells[c.Index].Text,
                                                                          writer,
                                                                          c.Width - c.LeftMargin - c.RightMargin - 2,
                                                                          c.MinLines, c.MaxLines);

                                }
                                else
                                {
                                    cellHeight = Internal.JNSCK.GetBestHeight(graphics, columnFont,
                                       group.Cells[c.Index].Text, writer,
                                       c.Width - c.LeftMargin - c.RightMargin - 2, 1, 1);
                                }
                                cellHeight++;
                            }

                            cellHeight += c.TopMargin + c.BottomMargin;

                            // Styles are disposed innermost first, and only when Merge created a
                            // new instance, since columnStyle may be the shared base style.
                            if (gridEXStyle != columnStyle)
                            {
                                gridEXStyle.Dispose();
                            }
                            if (columnStyle != groupBaseRowStyle)
                            {
                                columnStyle.Dispose();
                            }
                            // row.Height only grows from the caption height set by the caller, so
                            // totals never make the row shorter.
                            if (row.Height < cellHeight)
                            {
                                row.Height = cellHeight;
                            }
                            if (row.Height < cellHeight)
                            {
                                row.Height = cellHeight;
                            }
                        }
                    }

                    if (groupBaseRowStyle != groupTotalRowStyle)
                    {
                        groupBaseRowStyle.Dispose();
                    }
                    if (groupTotalRowStyle != groupStyle)
                    {
                        groupTotalRowStyle.Dispose();
                    }
                }
                // The caption cell was sized from the earlier row height. If totals made the row
                // taller, every item already in the row is stretched to match, along with the
                // caption's children such as its row selector.
                if (gridEXGroup.Bounds.Height < row.Height)
                {
                    foreach (LayoutItem item in row.Items)
                    {
                        item.Bounds.Height = row.Height;
                    }
                    if (gridEXGroup.ChildItems != null)
                    {
                        foreach (LayoutItem parentColumn in gridEXGroup.ChildItems)
                        {
                            parentColumn.Bounds.Height = row.Height;
                        }
                    }
                }

                // Create the columns cells.
                LayoutItem[] cells = new LayoutItem[this.Columns.Count];
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    GridEXColumn c = this.Columns[i] as GridEXColumn;
                    int layoutOrder = (int) this.Columns[i].Position;
                    cells[layoutOrder] = new LayoutItem(LayoutItemType.ColumnHeader, row, c);
                }

                // Total cells start after the group indent and row header, replacing whatever
                // cursor the caller left in row.Left.
                row.Left = GetGroupIndent(true);
                if (ShouldDisplayRowHeaders)
                {
                    row.Left += this.RowHeaderWidth;
                }
                bool firstLeft = true;
                for (int i = 0; i < cells.Length; i++)
                {
                    if (cells[i].Column.Visible)
                    {
                        int width = cells[i].Column.Width;
                        Rectangle rect = new Rectangle(row.Left, row.Top, width, row.Height);
                        cell = new LayoutItem(cellItemType, row, cells[i].Column, rect);
                        if (cell.Column.Position < freezeLevel)
                        {
                            cell.Scrollable = false;
                        }

                        cell.SetMargins(cells[i].Column);

                        row.Left += cell.Bounds.Width;
                        row.Items.Add(cell);
                        // The first visible total cell is marked non-selectable; later cells keep
                        // the default.
                        if (firstLeft)
                        {
                            firstLeft = false;
                            cell.Selectable = false;
                        }
                    }
                }
                // Width and Height become right and bottom coordinates. Unlike the total row, Top
                // and Left are left for the caller to reset.
                row.Width = row.Left - 1;
                row.Height = row.Top + row.Height;
                row.Location = new Point(0, 0);
            }
		}

        /// <summary>
        /// Gets the layout row for a group header row.
        /// </summary>
        /// <param name="graphics">A graphics instance used to measure the cells.</param>
        /// <param name="group">The group the group header row belongs to.</param>
        /// <param name="gBand">The band row node of the band collection the group belongs to.</param>
        /// <param name="groupStyle">The formatting style for the group header row.</param>
        /// <returns>The calculated layout row.</returns>
        // The width the table's cells take across a row: its visible columns, or its visible column sets.
        private int GetCellsWidth()
        {
            int width = 0;
            if (this.CellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                foreach (GridEXColumnSet columnSet in this.ColumnSets)
                {
                    if (columnSet.Visible)
                        width += columnSet.Width;
                }
                return width;
            }
            foreach (GridEXColumn column in this.Columns)
            {
                if (column.Visible)
                    width += column.Width;
            }
            return width;
        }

        /// <summary>
        /// Builds the layout row for a group header. It holds indent items for the group's row and
        /// a caption cell of type GroupHeaderRow, with an optional row selector inside it. When any
        /// group cell has text, it also holds the header total cells added by
        /// LayoutGroupTotalHeaderLayoutRow.
        /// </summary>
        internal LayoutRowInfo GetGroupHeaderLayoutRow(Graphics graphics, GridEXRow group, JanusRow gBand, GridEXFormatStyle groupStyle, int freezeLevel)
        {
            int finalWidth = 0;
            bool hasCaptions = false;
            // One non-empty group cell text is enough to switch on the header totals layout, so
            // the scan stops at the first one.
            foreach (GridEXCell groupCell in group.Cells)
            {
                if (groupCell.Text.Length != 0)
                {
                    hasCaptions = true;
                    break;
                }
            }

            // Create the row.
            int offset = 0;
            LayoutRowInfo row = new LayoutRowInfo(LayoutRowType.GroupHeaderRow, this);
            LayoutItem cell;

            // Calculate the row height.
            if (this.rowHeight == -1)
            {
                int maxImageHeight = 0;
                Size maxSize = GridEX.ImageSize;
                maxImageHeight = maxSize.Height;
                if (group.GroupImage != null)
                {
                    maxImageHeight = group.GroupImage.Size.Height;
                }

                // The styles stack groupStyle, the group's GroupFormatStyle, the row style and the
                // parent row's style. Each intermediate style is disposed below only if Merge
                // created it.
                GridEXFormatStyle groupStyleSub = groupStyle.Merge(group.Group.GroupFormatStyle);
                GridEXFormatStyle groupBaseRowIndentStyle = groupStyleSub.Merge(group.RowStyle);
                GridEXFormatStyle groupBaseRowStyle = groupBaseRowIndentStyle.Merge(group.Parent.RowStyle);

                // The height is the font height plus 6, raised to the image height plus 4 and to
                // at least 14. Example: a 13.6-pixel font gives 19, and a 16-pixel image lifts it
                // to 20. A GroupImage replaces the grid image size as the image bound, even when
                // it is smaller.
                row.Height = (int)groupBaseRowStyle.GetFont(this.GridEX.Font).GetHeight(graphics) + 6;
                if (row.Height < maxImageHeight + 4)
                {
                    row.Height = maxImageHeight + 4;
                }
                if (row.Height < 14)
                {
                    row.Height = 14;
                }

                if (groupBaseRowStyle != groupBaseRowIndentStyle)
                {
                    groupBaseRowStyle.Dispose();
                }
                if (groupBaseRowIndentStyle != groupStyleSub)
                {
                    groupBaseRowIndentStyle.Dispose();
                }
                if (groupStyleSub != groupStyle)
                {
                    groupStyleSub.Dispose();
                }
            }
            else
            {
                row.Height = this.rowHeight;
            }

            // Outlook2003 rows are about 1.618 times taller: 20 becomes (int)32.36 + 1 = 33. This
            // also applies to a fixed rowHeight.
            if ((GridEX != null) && (GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003))
            {
                row.Height = (int) ((float) row.Height * 1.618f) + 1;
            }
			
            AddIndentItems(row, group.GetJanusRow());

            // Indent items and the caption scroll only when nothing is frozen.
            foreach (LayoutItem c in row.Items)
            {
                c.Scrollable = (freezeLevel == 0);
            }

            // The caption spans from the current left edge to one indent past the group indent,
            // plus the row header width. Example: a group indent of 32, an indent width of 16, a
            // row header of 20 and a row.Left of 16 give 52.
            finalWidth = GetGroupIndent(true) + GetGroupIndentWidth();
            if (ShouldDisplayRowHeaders)
            {
                finalWidth += this.RowHeaderWidth;
            } 
            finalWidth -= row.Left;
            // Without total cells in the header, the caption runs on to the right of the row's cells (it ended where
            // the cells begin, which clipped the caption to the indent).
            if (!hasCaptions)
            {
                finalWidth += this.GetCellsWidth();
            }

            Rectangle rect = new Rectangle(row.Left, row.Top, finalWidth, row.Height);
            cell = new LayoutItem(LayoutItemType.GroupHeaderRow, row, group.Group.Column, rect);
            cell.Scrollable = (freezeLevel == 0);

            // Add the row selector when group rows show check box selectors.
            if (this.UseGroupRowSelectorInternal)
            {
                // The selector is 16 pixels wide and sits 2 pixels in from the caption's left
                // edge. The caption's left margin grows by 18 so its text clears the selector.
                LayoutItem rowIndicatorCell = new LayoutItem(LayoutItemType.RowSelector, row, null);
                rowIndicatorCell.Bounds = new Rectangle(row.Left + 2, row.Top, 16, row.Height);
                cell.ChildItems = new LayoutItem[] {rowIndicatorCell};
                cell.LeftMargin += 18;
                rowIndicatorCell.Scrollable = (freezeLevel == 0);
            }

            // With Both or Horizontal lines the caption gets right and bottom borders; with
            // Vertical or None these borders are not set here.
            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
            {
                cell.Borders = BorderFlags.Right;
            }

            if (this.GetDefaultOrGridEXGridLines() == GridLines.Both || this.GetDefaultOrGridEXGridLines() == GridLines.Horizontal)
            {
                cell.Borders |= BorderFlags.Bottom;
            }

            // offset is one pixel left of the last indent item, or 0 when there are none; it
            // becomes row.Left once the row is finalized.
            if (row.Items.Count == 0)
            {
                offset = 0;
            }
            else
            {
                offset = ((LayoutItem) row.Items[row.Items.Count - 1]).Bounds.Left - 1;
            }
            // Without totals, or with column sets, row.Width is taken from this cursor. Otherwise
            // LayoutGroupTotalHeaderLayoutRow moves the cursor to the end of its last cell.
            row.Left = row.Left + GetGroupIndent(true);
            row.Items.Add(cell);
            if (hasCaptions)
            {
                LayoutGroupTotalHeaderLayoutRow(graphics, group, gBand, groupStyle, freezeLevel, row, cell); 
            }
            row.Height = row.Top + row.Height;
            row.Width = row.Left - 1;
            row.Top = -1;
            row.Left = offset;
            row.Location = new Point(0, 0);

            return row;
        }

        /// <summary>
        /// True when this table lays out child rows. That is always the case in self-referencing
        /// mode; otherwise it needs at least one child table and a hierarchical grid. A missing
        /// ChildTables collection or grid gives false.
        /// </summary>
        internal bool IsAddingChildTables()
        {
            if (this.ChildTables == null || this.GridEX == null)
            {
                return false;
            }
            if (this.HierarchicalMode == HierarchicalMode.SelfReferencing)
            {
                return true;
            }
            return this.ChildTables.Count != 0 && this.GridEX.Hierarchical;
        }

        internal bool HasChildTables
        {
            get
            {
                if (this.ChildTables == null)
                {
                    return false;
                }
                return this.ChildTables.Count != 0;
            }
        }

        #endregion

		#region Grid Lines

		/// <summary>
		/// Indicates the color used to draw grid lines in the cells that belongs to the table.
		/// </summary>
		/// <remarks>
		/// If GridLines property is not <code>GridLines.None</code>, the control will paint a line
		/// between cells belonging to this table, using the color specified in this property. If
		/// this property is set to Color.Empty, then the color indicated by <see cref="GridEX.GridLineColor"/>,
        /// will be used.
		/// </remarks>
		[Description("Indicates the color used to draw grid lines in the cells that belongs to the table.")]
		public Color GridLineColor
		{
			get {return this.gridLineColor;}
			set
			{
				// Only an actual change notifies, so reassigning the same color triggers nothing.
				if (value != this.gridLineColor)
				{
					this.gridLineColor = value;
                    OnGridLineChanged();
				}
			}
		}

        /// <summary>
        /// Resets the <see cref="GridLineColor"/> to its default color.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGridLineColor()
		{
			// Color.Empty means inherit: GetDefaultOrGridLineColor then falls back to the grid's
			// color.
			this.GridLineColor = Color.Empty;
		}

        /// <summary>
        /// Determines if the <see cref="GridLineColor"/> should be serialized.
        /// </summary>
        /// <returns>A boolean indicating whether the <see cref="GridLineColor"/> should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridLineColor()
		{
			// Follows the designer's ShouldSerialize pattern: only a non-empty color is written.
			return (!this.gridLineColor.Equals(Color.Empty));
		}

		/// <summary>
		/// Indicates how lines between cells will be drawn.  Defaults to GridLines.Default.
		/// </summary>
		/// <remarks>
		/// If this property is set to <code>GridLines.Default</code> then the value of the
		/// <see cref="GridEX.GridLines">GridEX.GridLines</see> property will be used.
		/// </remarks>
		[Description("Indicates how lines between cells will be drawn.")]
		[DefaultValue(GridLines.Default)]
		public GridLines GridLines
		{
			get {return this.gridLinesValue;}
			set
			{
				if (value != this.gridLinesValue)
				{
					this.gridLinesValue = value;
                    OnGridLineChanged();
				}
			}
		}

		/// <summary>
		/// Default resolves to the grid's setting, or to Both when the table is not attached to a
		/// grid; explicit values are returned as they are.
		/// </summary>
		internal GridLines GetDefaultOrGridEXGridLines()
		{
			switch (this.gridLinesValue)
			{
				case GridLines.Default:
				    return (GridEX != null) ? GridEX.GetDefaultOrGridEXGridLines() : GridLines.Both;
				default:
					return this.gridLinesValue;
			}
		}

		/// <summary>
		/// Specifies the style of the grid lines.
		/// </summary>
		[Description("Specifies the style of the grid lines.")]
		[DefaultValue(GridLineStyle.Default)]
		public GridLineStyle GridLineStyle
		{
			get {return this.gridLineStyleValue;}
			set
			{
				if (value != this.gridLineStyleValue)
				{
					this.gridLineStyleValue = value;
                    OnGridLineChanged();
				}
			}
		}

		/// <summary>
		/// The color resolves in this order: the table color, then the grid's color, then
		/// SystemColors.ControlDark when there is no grid.
		/// </summary>
		private Color GetDefaultOrGridLineColor()
		{
			if (this.gridLineColor.Equals(Color.Empty))
			{
				if (GridEX != null)
				{
					return this.GridEX.GetGridLineColor();
				}
				return System.Drawing.SystemColors.ControlDark;
			}
			return this.gridLineColor;
		}

		/// <summary>
		/// The pen is created on first access and cached in gridLinePen until DisposeResources
		/// clears it. A Default style takes the grid's style. Solid gives a 1-pixel pen in the
		/// resolved color; any other style gives a hatch pen against the background of the grid's
		/// default format style, or the window color without a grid. Without a grid a Default style
		/// stays Default, so it gets the hatch pen.
		/// </summary>
		internal Pen GridLinePen
		{
			get
			{
				if (this.gridLinePen == null)
				{
					GridLineStyle gridLineStyle = this.gridLineStyleValue;
					if (gridLineStyle == GridLineStyle.Default)
					{
                        if(GridEX !=  null)gridLineStyle = this.GridEX.GridLineStyle;
					}
					if (gridLineStyle == GridLineStyle.Solid)
					{
						this.gridLinePen = new Pen(this.GetDefaultOrGridLineColor(), 1);
					}
					else
					{
                        if (this.GridEX != null)
                        {
                            GridEXFormatStyle style = this.GridEX.GetDefaultFormatStyle(this);
                            this.gridLinePen = Internal.JNSCK.GetHatchPen(this.GetDefaultOrGridLineColor(), style.BackColor);
                        }
                        else
                        {
                            this.gridLinePen = Internal.JNSCK.GetHatchPen(this.GetDefaultOrGridLineColor(), System.Drawing.SystemColors.Window);
                        }
						
					}
				}

				return this.gridLinePen;
			}
		}

		/// <summary>
		/// Releases the cached pen and nulls the field so the next GridLinePen access builds a new
		/// one, then does the same for each child table recursively.
		/// </summary>
		internal void DisposeResources()
		{
			if (this.gridLinePen != null)
			{
				this.gridLinePen.Dispose();
				this.gridLinePen = null;
			}

			if (this.ChildTables != null)
			{
				foreach (GridEXTable childTable in this.ChildTables)
				{
                    childTable.DisposeResources();
				}
			}
		}

		#endregion


		#region String properties

		/// <summary>
		/// The key used to identify an object in a collection.
		/// </summary>
		[Description("The key used to identify an object in a collection.")]
		public string Key
		{
            get { return this.BaseKey; }
            set { this.BaseKey = value; }
		}
		#endregion

		#region Inheritable boolean properties

		/// <summary>
		/// Indicates whether the user can add rows.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Description("Indicates whether the user can add rows.")]
		public InheritableBoolean AllowAddNew
		{
            // Converts between the public InheritableBoolean and the base class's stored value in
            // both directions.
            get { return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.BaseAllowAddNew); }
            set { this.BaseAllowAddNew = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value); }
		}

        /// <summary>
        /// Determines whether the user can group rows in the table using columns from its child tables.
        /// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Description("Determines whether the user can group rows in the table using columns from its child tables.")]
		public InheritableBoolean AllowChildTableGroups
		{
			get { return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(BaseAllowChildTableGroups); }
			set { BaseAllowChildTableGroups = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value); }
		}

        /// <summary>
        /// An explicit True or False wins; Default follows the grid and is false without one.
        /// </summary>
        internal bool GetDefaultOrGridEXAllowAddNew()
		{
			switch (this.AllowAddNew)
			{
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.True:
					return true;
				default:
					return (this.GridEX != null) && this.GridEX.GetAllowAddNew();
			}
		}

		/// <summary>
		/// Indicates whether the user can edit rows.
		/// </summary>
		/// <remarks>
		/// To temporarilly stop the user from making changes in the table use <see cref="InheritableBoolean">InheritableBoolean.False</see>.
		/// </remarks>
		[Description("Indicates whether the user can edit rows.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean AllowEdit
		{
			get {return this.allowEditValue;}
			set
			{
				// Values outside the enum, such as a cast integer, are rejected before anything
				// changes.
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}

                if (this.allowEditValue != value)
                {
                    if (this.GridEX != null)
                    {
                        // Pending edits are committed first when the new value is False, or
                        // Default while the grid allows editing. If UpdateData fails,
                        // InvalidOperationException is thrown and allowEditValue keeps its old
                        // value. Unchanged values and tables without a grid skip this step.
                        bool earlyUpdate = false;
                        if (value == InheritableBoolean.False)
                        {
                            earlyUpdate = true;
                        }
                        else if (value == InheritableBoolean.Default && this.GridEX.GetAllowEdit())
                        {
                            earlyUpdate = true;
                        }

                        if (earlyUpdate && !this.GridEX.UpdateData())
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    this.allowEditValue = value;
                }
			}
		}

        /// <summary>
        /// Evaluates this setting against the root-level "grid" setting to determine
        /// what the correct setting should be during execution.
        /// </summary>
        /// <returns>A boolean indicating the value of the setting during execution.</returns>
		internal bool GetDefaultOrGridEXAllowEdit()
		{
			// Default follows the grid and is true when there is no grid.
			switch (this.allowEditValue)
			{
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.True:
					return true;
				default:
					return (GridEX == null || GridEX.GetAllowEdit());
			}
		}

		/// <summary>
		/// Indicates whether the user can delete rows.
		/// </summary>
		/// <remarks>
		/// To temporary disable deletion of rows use <see cref="InheritableBoolean">InheritableBoolean.False</see>.
		/// </remarks>
		[DefaultValue(InheritableBoolean.Default)]
		[Description("Indicates whether the user can delete rows.")]
		public InheritableBoolean AllowDelete
		{
			get {return this.allowDeleteValue;}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Unlike AllowEdit, no pending edits are committed before the value changes.
				this.allowDeleteValue = value;
			}
		}

        /// <summary>
        /// Evaluates this setting against the root-level "grid" setting to determine
        /// what the correct setting should be during execution.
        /// </summary>
        /// <returns>A boolean indicating the value of the setting during execution.</returns>
		internal bool GetDefaultOrGridEXAllowDelete()
		{
			// Default follows the grid and, unlike GetDefaultOrGridEXAllowEdit, is false when
			// there is no grid.
			switch (this.allowDeleteValue)
			{
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.True:
					return true;
				default:
					return (GridEX != null && GridEX.GetAllowDelete());
			}
		}

		/// <summary>
		/// Indicates whether the new row should appear as the last row or in top rows.
		/// </summary>
		[DefaultValue(NewRowPosition.Default)]
		[Description("Indicates whether the new row should appear as the last row or in top rows.")]
		public NewRowPosition NewRowPosition
		{
			get {return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.BaseNewRowPosition);}
			set {this.BaseNewRowPosition = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);}
		}

        /// <summary>
        /// Evaluates this setting against the root-level "grid" setting to determine
        /// what the correct setting should be during execution.
        /// </summary>
        /// <returns>The value of the setting during execution.</returns>
		internal NewRowPosition GetDefaultOrGridEXNewRowPosition()
		{
			// Default resolves to the grid's NewRowPosition, or to TopRow without a grid.
			if (this.NewRowPosition == NewRowPosition.Default)
			{
			    return (GridEX != null) ? GridEX.NewRowPosition : NewRowPosition.TopRow;
			}
			else
			{
				return this.NewRowPosition;
			}
		}

		/// <summary>
		/// Indicates whether column headers should be drawn again when the previous record is from another table.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Description("Indicates whether column headers should be drawn again when the previous record is from another table.")]
		public InheritableBoolean RepeatHeaders
		{
			get {return this.repeatHeadersValue;}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
			    // Reassigning the current value returns before OnGridLineChanged is called.
			    if (value == this.repeatHeadersValue) return;
			    this.repeatHeadersValue = value;
			    OnGridLineChanged();
			}
		}

        /// <summary>
        /// Evaluates this setting against the root-level "grid" setting to determine
        /// what the correct setting should be during execution.
        /// </summary>
        /// <returns>A boolean indicating the value of the setting during execution.</returns>
		internal bool GetDefaultOrGridEXRepeatHeaders()
		{
			// False gives false and True gives true. Default asks the grid, and without a grid it
			// falls through to true.
			if (this.repeatHeadersValue == InheritableBoolean.Default)
			{
                if (GridEX != null)
                {
                    return GridEX.RepeatsHeaders();
                }
			}
			else if (this.repeatHeadersValue == InheritableBoolean.False)return false;
            
			return true;
		}

		#endregion

		#region Format Conditions

		/// <summary>
		/// Describes a condition that must be satisfied in order to apply a given Format Style to
		/// cells or rows.
		/// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
		public GridEXFormatConditionCollection FormatConditions
		{
			get {return this.formatConditions;}
		}

		#endregion

		#region Other properties

		/// <summary>
		/// Determines when group total rows should be shown.
		/// </summary>
		[DefaultValue(GroupTotals.Default)]
		[Description("Determines when group total rows should be shown.")]
		public GroupTotals GroupTotals
		{
			get {return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.BaseGroupTotalRows);}
			set {this.BaseGroupTotalRows = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);}
		}
		#endregion

        #region Column & Child Tables & Sorting Keys collections

		/// <summary>
		/// Cleans up references to a removed column before the base class finishes the removal. It
		/// detaches the column from its column set, drops format conditions keyed on it, clears
		/// conditions that only target it, and unaligns group header totals.
		/// </summary>
		protected override void OnFieldRemoved(JanusFieldBase field)
		{
			GridEXColumn col = field as GridEXColumn;

			if (col != null && col.ColumnSet != null)
			{
				col.ColumnSet.Remove(col);
			}

			// Remove format conditions that use this column.
			for (int i = this.formatConditions.Count - 1; i >= 0; i--)
			{
				// The loops run backwards so that RemoveAt cannot shift an unchecked entry into an
				// index that was already visited.
				GridEXFormatCondition formatCondition = this.formatConditions[i];
				if (formatCondition.Column == col)
				{
					this.formatConditions.RemoveAt(i);
				}
				else if (formatCondition.TargetColumn == col)
				{
					formatCondition.TargetColumn = null;
				}
			}

			// Clear group header totals aligned to this column.
			for (int i = this.GroupHeaderTotals.Count - 1; i >= 0; i--)
			{
				GridEXGroupHeaderTotal groupHeaderTotal = this.GroupHeaderTotals[i];
				if (groupHeaderTotal.ColumnAlign == col)
				{
					groupHeaderTotal.ColumnAlign = null;
				}
			}

			base.OnFieldRemoved (field);
		}

		/// <summary>
		/// Walks up the ParentTable chain starting from table. It returns true if this table is
		/// table itself or one of its ancestors. Example: with A the parent of B and B the parent
		/// of C, A.HasCyclicRelation(C) is true.
		/// </summary>
		internal bool HasCyclicRelation(GridEXTable table)
		{
			GridEXTable iterTable = table;

			while (iterTable != null && iterTable != this)
			{
				iterTable = iterTable.ParentTable;
			}
			if (iterTable == this)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the table on the path from table up to this that is a direct child of this, or
		/// this itself when table is this. Example: with A the parent of B and B the parent of C,
		/// A.GetRecordTable(C) returns B. If this is not an ancestor of table, the walk stops at
		/// table's topmost ancestor and returns that.
		/// </summary>
		internal GridEXTable GetRecordTable(GridEXTable table)
		{
			if (table == null)
			{
				return null;
			}
			if (table == this)
			{
				return this;
			}
			GridEXTable iter = table;
			while ((iter.ParentTable != null) && (iter.ParentTable != this))
			{
				iter = iter.ParentTable;
			}
			return iter;
		}

		#endregion

        [Browsable(false)]
		public int HierarchyLevel
		{
			get
			{
                // The level counts parent links: a root table, or one without a parent, is 0, its
                // children are 1, and so on recursively.
                if (_IsRoot() || (this.ParentTable ==null))
                    return 0;
			    return this.ParentTable.HierarchyLevel+1;
			}
		}

		private void ClearSelectedItems()
        {
            // Does nothing when the table is not attached to a grid.
            GridEX src = GridEX;
            if (src != null)
            {
                src.ClearSelectedItems();
            }
        }

		/// <summary>
		/// Indicates whether total rows should be displayed for the table.
		/// </summary>
		[Description("Indicates whether total rows should be displayed for the table.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean TotalRow
		{
			get {return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.BaseTotalRow);}
			set {this.BaseTotalRow = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);}
		}
        /// <summary>
        /// Evaluates this setting against the root-level "grid" setting to determine
        /// what the correct setting should be during execution.
        /// </summary>
        /// <returns>A boolean indicating the value of the setting during execution.</returns>
		internal bool GetDefaultOrGridEXTotalRow()
		{
			// True only when TotalRow is True, or when it is Default and the grid's TotalRow is
			// True. Every other case, including Default without a grid, gives false.
			if (TotalRow == InheritableBoolean.Default)
			{
                if (GridEX != null && GridEX.TotalRow == InheritableBoolean.True)
                {
                    return true;
                }
			}
			else if (TotalRow == InheritableBoolean.True)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts all descendant tables but not this one: for example, two child tables, one of
		/// which has three children, give 3 + 2 = 5.
		/// </summary>
		internal int GetTablesCount()
		{
			int count = 0;

			foreach (GridEXTable table in this.ChildTables)
			{
				count+= table.GetTablesCount();
			}
			count += this.ChildTables.Count;
			return count;
		}
#region get minimum table header height
        
        /// <summary>
        /// Returns the height in pixels of the column headers of this table.
        /// </summary>
        /// <param name="fAddGroupHeaders">Flag to force the calculation even when no column header
        /// or filter row is shown. Ignored when the table uses column sets.</param>
        /// <returns>Integer indicating the height of the tallest header</returns>
		internal int GetMaxColumnHeaderHeightForTable(Graphics graphics, GridEXFormatStyle groupStyle, bool fAddGroupHeaders)
		{
			// In column layout the height is computed from fonts; with column sets the whole
			// header row is laid out and its height is used.
			if (this.cellLayoutMode == CellLayoutMode.UseColumns)
			{
                // Returns 0 only when the headers and the filter row are both hidden and no forced
                // calculation is requested.
                if (!fAddGroupHeaders && !this.ShouldDisplayHeaderColumns && !this.IsAddingFilterRow)
				{
					return 0;
				}

				Font defaultFont = this.GridEX.Font;

				// requiredWidth holds a height: the base font height times headerLines plus 2,
				// raised to at least the image height plus 2. Example: a 13-pixel font with 2
				// header lines gives 28.
				int requiredWidth = JNSCK.RoundToInt(groupStyle.GetFont(defaultFont).GetHeight(graphics)) * this.headerLines + 2;
                if (requiredWidth < this.GridEX.ImageSize.Height + 2)
                {
                    requiredWidth = this.GridEX.ImageSize.Height + 2;
                }
				if (this.ShouldDisplayHeaderColumns)
				{
					int minHeight = 0;
					foreach (GridEXColumn column in this.Columns)
					{
						if (column.HeaderStyle != null)
						{
							GridEXFormatStyle columnStyle = groupStyle.Merge(column.HeaderStyle);
							// A column with its own header style needs its font height times
							// headerLines plus 5, and the tallest column wins. Example: 15 x 2 + 5
							// = 35 beats 28.
							minHeight = JNSCK.RoundToInt(columnStyle.GetFont(defaultFont).GetHeight(graphics)) * this.headerLines + 5;
							if (minHeight > requiredWidth)
							{
								requiredWidth = minHeight;
							}
							if (columnStyle != groupStyle)
							{
								columnStyle.Dispose();
							}
						}
					}
				}
                // 3 more pixels are added after all the minimums, so the example reaches 38.
                requiredWidth += 3;
				return requiredWidth;
			}
			else
			{
                if (!this.ShouldDisplayHeaderColumns && !this._ShowColumnSetHeaders() && !this.IsAddingFilterRow)
				{
					return 0;
				}
				// Here the height comes from a full header layout built by Layout rather than from
				// fonts, and fAddGroupHeaders is not consulted.
				LayoutRowInfo headerRow = this.Layout(graphics, null, null, groupStyle, 0, false);
				return headerRow.Height;
			}
		}

		/// <summary>
		/// Uses the same measure as the column path of GetMaxColumnHeaderHeightForTable, but over
		/// column set header styles, and it finishes with 2 extra pixels instead of 3.
		/// </summary>
		internal int GetMaxColumnSetHeaderHeight(Graphics graphics, GridEXFormatStyle groupStyle)
		{
			Font defaultFont = this.GridEX.Font;

			int requiredWidth = JNSCK.RoundToInt(groupStyle.GetFont(defaultFont).GetHeight(graphics)) * this.headerLines + 2;
            if (requiredWidth < this.GridEX.ImageSize.Height + 2)
            {
                requiredWidth = this.GridEX.ImageSize.Height + 2;
            }
			int minHeight = 0;
			foreach (GridEXColumnSet columnSet in this.ColumnSets)
			{
				if (columnSet.HeaderStyle != null)
				{
					GridEXFormatStyle columnStyle = groupStyle.Merge(columnSet.HeaderStyle);
					minHeight = JNSCK.RoundToInt(columnStyle.GetFont(defaultFont).GetHeight(graphics)) * this.headerLines + 5;
					if (minHeight > requiredWidth)
					{
						requiredWidth = minHeight;
					}
					columnStyle.Dispose();
				}
			}

			requiredWidth += 2;
			return requiredWidth;
		}

        /// <summary>
        /// A single-line measure from the filter row style: the font height plus 5, raised to at
        /// least the image height plus 2, then plus 2. Example: 13 + 5 = 18, a 16-pixel image keeps
        /// 18, and the result is 20.
        /// </summary>
        internal int GetMaxFilterRowHeight(Graphics graphics)
        {
            if (!this.IsAddingFilterRow)
            {
                return 0;
            }

            GridEXFormatStyle groupStyle = this.GridEX.GetFilterRowFormatStyle(this);

            Font defaultFont = this.GridEX.Font;

            int requiredWidth = JNSCK.RoundToInt(groupStyle.GetFont(defaultFont).GetHeight(graphics)) + 5;
            if (requiredWidth < this.GridEX.ImageSize.Height + 2)
            {
                requiredWidth = this.GridEX.ImageSize.Height + 2;
            }

            requiredWidth += 2;
            return requiredWidth;
        }

        #endregion

        /// <summary>
        /// Child tables are refreshed first, then every column is reset to Unsorted before sort
        /// keys and groups set their orders. Groups are applied last, so a column that is both a
        /// sort key and a group shows the group's order.
        /// </summary>
        internal void RefreshSortIndicators()
        {
            foreach (GridEXTable childTable in this.ChildTables)
            {
                childTable.RefreshSortIndicators();
            }
            foreach (GridEXColumn column in this.Columns)
            {
                column.SortOrder = SortOrder.Unsorted;
            }
            foreach (GridEXSortKey sortKey in this.SortKeys)
            {
                sortKey.Column.SortOrder = sortKey.SortOrder;
            }
            foreach (GridEXGroup group in this.Groups)
            {
                group.Column.SortOrder = group.SortOrder;
            }
        }

        /// <summary>
        /// Finds a  <see cref="GridEXGroup">GridEXGroup</see> in the collection for a given <see cref="GridEXColumn">GridEXColumn</see>.         
        /// </summary>
        /// <param name="column">The column used to group</param>
        /// <returns>The first GridEXGroup instance found, or <b>null</b>.</returns>
        internal GridEXGroup GetGroupByColumn(GridEXColumn column)
        {
            // A linear scan that returns the first group on the column, or null if there is none.
            foreach (GridEXGroup group in this.Groups)
            {
                if (group.Column == column)
                {
                    return group;
                }
            }
            return null;
        }
	}
}
