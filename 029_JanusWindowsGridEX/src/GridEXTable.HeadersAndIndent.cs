/*
 * Computes a grid table's widths and group indents, and builds the layout items for a row: indent
 * connectors, expand boxes, row headers, column headers and the table header. The property setters
 * for preview rows, header line counts and column and row headers check their input first. They
 * raise OnChanged, and sometimes OnFormattingChanged, only when the stored value really changes.
 * GetColumnsTotalWidth and GetTableWidth combine column widths, the row header width and the
 * result of GetGroupIndent, which recurses up through ParentTable. AddIndentItems walks a row's
 * path, appending items to a LayoutRowInfo while advancing its Left, and returns the group indent
 * of the row's own content; BuildLayout uses it for the column header row when a parent row is
 * given. Many members read GridEX and fall back to fixed widths when the table has no grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Data;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable : JanusTableBase, Janus.Windows.GridEX.Internal.IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
        #region Public Properties
        /// <summary>
        /// Plain accessor over propTotalRowDescriptor; setting it raises no change notification.
        /// </summary>
        internal PropertyDescriptor PropTotalRowDescriptor
        {
            get { return propTotalRowDescriptor; }
            set { propTotalRowDescriptor = value; }
        }

        [DefaultValue(false)]
        [Description("Indicates whether preview rows should be displayed.")]
        public bool PreviewRow
        {
            get { return this.previewRow; }
            set
            {
                // Assigning the current value again raises neither notification.
                if (value != this.previewRow)
                {
                    this.previewRow = value;                    
                    
					// Both notifications run, in this order; the formatting one reaches the grid
					// only when the table is attached to one.
					OnChanged();
                    OnFormattingChanged();
                }
            }
        }

		private void OnFormattingChanged()
		{
			// A table with no GridEX skips the call, so formatting changes on a detached table
			// notify nothing.
			if(GridEX!=null)
				GridEX.m(true);
		}
        [DefaultValue("")]
        [Editor(typeof(Janus.Windows.GridEX.Design.DataMemberEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Specifies the property of the data source whose contents you want to display in the preview row.")]
        public string PreviewRowMember
        {
            get { return this.previewRowMember; }
            set
            {
                if (value != this.previewRowMember)
                {
                    this.previewRowMember = value;
					// The layout notification matters only while preview rows are shown, but the
					// formatting notification below is raised either way.
					if (this.previewRow)
						OnChanged();

                    OnFormattingChanged();
                }
            }
        }

        [DefaultValue(3)]
        [Description("Specifies the number of lines to be displayed in preview rows.")]
        public int PreviewRowLines
        {
            get { return this.previewRowLines; }
            set 
            {
                // Zero is accepted and leaves PreviewRow on while ShowPreview reports false; a
                // negative value throws before any state changes.
                if (value < 0) 
                    throw new ArgumentOutOfRangeException();

                if (value != this.previewRowLines)
                {
                    this.previewRowLines = value;
					// Unlike PreviewRowMember, a change in line count raises only OnChanged, and
					// only while preview rows are on.
					if (this.previewRow)
						OnChanged();
                }
            }
        }

        internal bool ShowPreview
        {
            // Both conditions are needed: PreviewRow true with PreviewRowLines 0 gives false.
            get { return this.previewRow && this.previewRowLines > 0; }
        }

        [DefaultValue(1)]
        [Description("Indicates how many lines tall will be the column headers.")]
        public int HeaderLines
        {
            get { return this.headerLines; }
            set 
            {
                // At least one header line is required; 0 or a negative value throws
                // ArgumentOutOfRangeException.
                if (value < 1) 
                    throw new ArgumentOutOfRangeException();

                if (value != this.headerLines)
                {
                    this.headerLines = value;
					OnChanged();
                }
            }
        }

        [DefaultValue(InheritableBoolean.Default)]
        [Description("Indicates whether coluwn headers should be displayed.")]
        public InheritableBoolean ColumnHeaders
        {
            get { return this.columnHeadersValue; }
            set 
            {
                // Enum.IsDefined rejects integers cast to InheritableBoolean that match none of
                // its members.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value)) 
                    throw new InvalidEnumArgumentException();

                if (value != this.columnHeadersValue)
                {
                    this.columnHeadersValue = value;
					OnChanged();
                }
            }
        }

        internal bool ShouldDisplayHeaderColumns
        {
            get
            {
                // Default defers to the grid's setting and False hides headers; True, and Default
                // on a table with no GridEX, both give true.
                if (this.ColumnHeaders == InheritableBoolean.Default)
                {
                    if (this.GridEX != null)
                        return this.GridEX.ShouldDisplayHeaderColumns;
                }
                else if (this.ColumnHeaders == InheritableBoolean.False)
                {
                    return false;
                }

                return true;
            }
        }

        [DefaultValue(1)]
        [Description("Specifies how many lines tall will be the column set headers.")]
        public int ColumnSetHeaderLines
        {
            get { return this.columnSetHeaderLines; }
            set 
            {
                if (value < 1) 
                    throw new ArgumentOutOfRangeException();

                if (value != this.columnSetHeaderLines)
                {
                    this.columnSetHeaderLines = value;
                    // The value is always stored, but it affects layout only in UseColumnSets
                    // mode, so OnChanged is raised only then.
                    if (this.CellLayoutMode == CellLayoutMode.UseColumnSets)
                        OnChanged();
                }
            }
        }

        [DefaultValue(InheritableBoolean.Default)]
        [Description("Indicates whether row headers should be shown in rows that belong to the table.")]
        public InheritableBoolean RowHeaders
        {
            get { return this.rowHeadersValue; }
            set 
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value)) 
                    throw new InvalidEnumArgumentException();

                if (value != this.rowHeadersValue)
                {
                    this.rowHeadersValue = value;
                    // With column auto resize, showing or hiding row headers changes the width
                    // left for the columns, so needsLayout is flagged before OnChanged.
                    if (this.GridEX != null && this.GridEX.ColumnAutoResize)
                        needsLayout = true;
					OnChanged();
                }
            }
        }

        internal bool ShouldDisplayRowHeaders
        {
            get
            {
                // Mirrors ShouldDisplayHeaderColumns with the opposite fallback: Default with no
                // GridEX yields false here, and only True forces row headers on.
                if (this.RowHeaders == InheritableBoolean.Default)
                {
                    if (this.GridEX != null)
                        return this.GridEX.ShouldDisplayRowHeaders;
                }
                else if (this.RowHeaders == InheritableBoolean.True)
                {
                    return true;
                }

                return false;
            }
        }

        [Description("Specifies the width of the row headers that belongs to the table.")]
        public int RowHeaderWidth
        {
            get 
            {
                // -1 means no explicit width; the effective width then depends on
                // RowHeaderContent, 18 for RowHeaderText and 50 for any other content.
                if (this.rowHeaderWidth == -1)
                {
                    if (this.RowHeaderContent == RowHeaderContent.RowHeaderText)
                        return 18;
                    
                    return 50; 
                }

                return this.rowHeaderWidth;
            }

            set 
            {
                // -1 is accepted so the width can return to its computed default; anything lower
                // throws.
                if (value < -1) 
                    throw new ArgumentOutOfRangeException();

                if (value != this.rowHeaderWidth)
                {
                    this.rowHeaderWidth = value;
					OnChanged();
                }
            }
        }

        public void ResetRowHeaderWidth()
        {
            // Going through the setter raises OnChanged when an explicit width was in place.
            this.RowHeaderWidth = -1;
        }

        public bool ShouldSerializeRowHeaderWidth()
        {
            // The width is serialized only when set explicitly, because the default is computed
            // from RowHeaderContent.
            return this.rowHeaderWidth != -1;
        }
        #endregion

        /// <summary>
        /// Returns total width of the visible columns. This method ignores 
        /// other factors like row headers, indent, delimiters, etc;
        /// thus the result will not be 'only' the total width of the table.
        /// Is Used internally.
        /// </summary>
        /// <returns></returns>
        internal int GetColumnsTotalWidth()
        {
            int tableWidth = 0;

            // UseColumns mode sums visible columns and other modes sum visible column sets;
            // visible columns of 100 and 80 plus a hidden one of 50 give 180.
            if (this.cellLayoutMode == Janus.Windows.GridEX.CellLayoutMode.UseColumns)
            {
                foreach (GridEXColumn col in this.Columns)
                {
                    if (col.Visible)
                        tableWidth += col.Width;
                }
            }
            else
            {
                foreach (GridEXColumnSet cs in this.columnSetsValue)
                {
                    if (cs.Visible)
                        tableWidth += cs.Width;
                }
            }

            return tableWidth;
        }

        /// <summary>
        /// Returns total width of the visible columns. This method
        /// take into account other factors like row headers, indent, delimiters, etc;
        /// thus the result will be the total width of the table.
        /// Is used internally.
        /// </summary>
        /// <returns></returns>
        internal int GetTableWidth()
        {
            // With row headers of 18, an indent of 16 and columns totalling 180, the result is
            // 214.
            int tableWidth = 0;

            // Row Header Width.
            if (this.ShouldDisplayRowHeaders)
                tableWidth += this.RowHeaderWidth;

            //Indent
            tableWidth += this.GetGroupIndent(true);

            tableWidth += this.GetColumnsTotalWidth();

            return tableWidth;
        }

        /// <summary>
        /// With subLevels true this returns the row header plus columns, adding the indent only for
        /// a child table. With false it adds the indent and then takes the largest width found
        /// among child tables, each measured recursively with false.
        /// </summary>
        internal int GetTableWidth(bool subLevels)
        {
            int tableWidth = 0;

            if (this.ShouldDisplayRowHeaders)
                tableWidth += this.RowHeaderWidth;

            tableWidth += this.GetColumnsTotalWidth();

            //HIERARCHICAL LAYOUT
            if (subLevels)
            {
                // A root table measured with subLevels true gets no indent at all.
                if (HasParent)
                {
                    tableWidth += GetGroupIndent(true);
                }
                return tableWidth;
            }
            tableWidth += GetGroupIndent(true);

            // Check for child tables.
            if (HasChildTables)
            {
                int childWidth;
                foreach (GridEXTable t in ChildTables)
                {
                    // Each child reports its own widest descendant, so the widest level in the
                    // hierarchy wins; widths are not added together.
                    childWidth = t.GetTableWidth(false); //Recursive call
                    if (childWidth > tableWidth)
                        tableWidth = childWidth;
                }
            }

            return tableWidth;
        }

        internal int GetGroupIndentWidth()
        {
            // GridEX may be null if the table is being deserialized
            // or it may be the table that is being used in the 
            // GridEX design mode
            if (this.GridEX == null)
                return 18;

            // An odd Indent is rounded up by one: 17 becomes 18, while 18 stays 18.
            int indentWidth = this.GridEX.Indent;
            // Correct indent width to keep expand boxes aligned with column headers.
            if (indentWidth % 2 != 0)
                indentWidth++;
            return indentWidth;
        }

        /// <summary>
        /// Width of one group level: 16 without a grid, otherwise GroupIndent unchanged, with no
        /// even rounding as GetGroupIndentWidth does.
        /// </summary>
        private int GetGroupIndentWidthLevel()
        {
            if (this.GridEX == null)
                return 16;

            return this.GridEX.GroupIndent;
        }

        /// <summary>
        /// The indent accumulates from the root down: first the parent's indent by recursion, then
        /// one hierarchy indent, then the group levels, then an optional extra hierarchy indent.
        /// </summary>
        internal int GetGroupIndent(bool ignoreLastLevel)
        {
            // Reset indent width.
            int indentWidth = 0;

            if (this.ParentTable != null)
                indentWidth = ParentTable.GetGroupIndent(ignoreLastLevel);

            // && binds before ||, so a child table always gets a hierarchy indent, while a root
            // table gets one only when it has children, is not a leaf and ignoreLastLevel is true.
            if (HasChildTables && ignoreLastLevel && !IsLeafTable || this.ParentTable != null)
                indentWidth += GetGroupIndentWidth();

            int levels = this.Groups.Count;

            // In Outlook2003 style ShowGroupIndent hides the last group level, so one level is
            // dropped: 3 groups at GroupIndent 16 give 32, not 48.
            if (this.GridEX != null && this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                if (levels > 0)
                    levels-=1;

            // Add group indent.
            indentWidth += levels * GetGroupIndentWidthLevel();

            // If table has parent, add an extra indent.
            if (this.Groups.Count > 0 && this.ParentTable != null && HasChildTables)
            {
                if (ignoreLastLevel)
                {
                    indentWidth += GetGroupIndentWidth();
                }
            }

            return indentWidth;
        }

        #region Internal Methods (Draw)
        /// <summary>
        /// Adds both the row header and sub-row headers and discards the returned group indent.
        /// </summary>
        internal void AddIndentItems(Janus.Windows.GridEX.Internal.LayoutRowInfo ROW, JanusRow row)
        {
            this.AddIndentItems(ROW, row, true, true);
        }

        /// <summary>
        /// Appends one item per indent column for each entry on the row's path, then the row
        /// header, advancing ROW.Left by each item's width so they sit left to right. It then
        /// computes and returns the group indent for the row's content. A null row returns -1 and
        /// leaves ROW untouched.
        /// </summary>
        internal int AddIndentItems(Janus.Windows.GridEX.Internal.LayoutRowInfo ROW, JanusRow row, bool addRowHeader, bool addSubRowHeaders)
        {
            if (row == null) return -1;

            // Path entries are compared with row below, which draws the row's own level
            // differently from its ancestors.
            ArrayList sources = JanusRowHelper.GetRowPath(row);
            Janus.Windows.GridEX.Internal.LayoutItem i;
            Rectangle r;

            // Whether indent columns close with a bottom border depends on the row that follows
            // this one.
            JanusRow nextRow = JanusRowHelper.GetNextVisibleSibling(row);
            RowType rowT = JanusRowHelper.GetRowType(row);

            int j;
            for (j = 0; j < sources.Count; j++)
            {
                JanusRow obj = (JanusRow)sources[j];
                RowType objT = JanusRowHelper.GetRowType(obj);
                GridEXTable objTable = (GridEXTable)obj.Table;
                // Records of row's own table are skipped when that table is a leaf and the entry
                // is first on the path or follows another entry from that same table; they add no
                // indent column.
                if (objT == RowType.Record && objTable.IsLeafTable
                    && obj.Table == row.Table && (j == 0 || ((JanusRow)sources[j - 1]).Table == row.Table))
                    continue;

                if (objT == RowType.GroupHeader)
                {
                    // Only the first group level of a root table gets the extra connector column,
                    // GetGroupIndentWidth wide, before its group cell.
                    if (obj.Group.Index == 0 && !objTable.HasParent)
                    {
                        r = new Rectangle(ROW.Left, ROW.Top, this.GetGroupIndentWidth(), ROW.Height);
                        i = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.Connector, ROW, null, r);
                        if (objTable.GridLines == GridLines.Both || objTable.GridLines == GridLines.Vertical)
                            i.Borders = BorderFlags.Right;

                        // On the group header's own row the connector joins its top and right to
                        // the expand box and continues downward when more follows: when collapsed
                        // with a next sibling, on an empty fill row, or when it has children.
                        if (ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader && (object) obj == (object) row)
                        {
                            if (ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow)
                            {
                                // Connector.
                                i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorRight);
                                // Precedence makes this a collapsed row with a next sibling, or an
                                // empty fill row.
                                if (!obj.Expanded && JanusRowHelper.GetNextVisibleSibling(obj) != null ||
                                    ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.EmptyRow)
                                    i.Borders |= BorderFlags.ConnectorBottom;
                                else if (obj.FirstChild != null)
                                    i.Borders |= BorderFlags.ConnectorBottom;
                                // End Connector;
                            }
                            else if (!obj.Expanded && JanusRowHelper.GetNextVisibleSibling(obj) != null ||
                                     ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.EmptyRow)
                            {
                                i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom);
                            }
                            else if (obj.FirstChild != null)
                            {
                                i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom);
                            }
                        }
                        else if (!obj.Expanded && JanusRowHelper.GetNextVisibleSibling(obj) != null && JanusRowHelper.GetRowType(JanusRowHelper.GetNextVisibleSibling(obj)) != RowType.GroupFooter ||
                                 ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.EmptyRow // The row header IS the fill gap that's why we need to check its type.
                            )
                        {
                            i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom);
                        }
                        else if (ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader &&
                                 obj == row)
                        {
                            i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom);
                        }
                        else if (obj.FirstChild != null)
                        {
                            i.Borders |= (BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom);
                        }

                        // ROW.Left advances only when the connector is actually added.
                        ROW.Left += r.Width;

                        ROW.Items.Add(i);
                    }

                    // The cell for this group level, one GetGroupIndentWidthLevel wide.
                    r = new Rectangle(ROW.Left, ROW.Top, this.GetGroupIndentWidthLevel(), ROW.Height);

                    // On the group header's own row this cell becomes the expand box, but only
                    // with row headers shown; otherwise the level is skipped, adding nothing and
                    // leaving ROW.Left unchanged.
                    if (obj == row && ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.GroupHeaderRow)
                    {
                        if (this.ShouldDisplayRowHeaders)
                        {
                            r.Width -= 1; // Necessary to align Expandable boxes with connectors.

                            // With GroupIndent 16 the box is 15 wide, and ROW.Left below advances
                            // by that reduced width.
                            i = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.GroupExpandBox, ROW, null, r);
                            i.Group = (GridEXGroup) obj.Group;
                            i.BoundRow = obj;

                            // A collapsed group header closes its expand box with a bottom border.
                            if (!obj.Expanded)
                            {
                                if (JanusRowHelper.GetNextVisibleSibling(obj) == null)
                                {
                                    i.Borders |= BorderFlags.Bottom;
                                }
                                else if (objT != RowType.GroupFooter)
                                {
                                    i.Borders |= BorderFlags.Bottom;
                                }
                            }
                        }
                        else
                        {
                            i = null;
                            continue;
                        }
                    }
                    else if (!(ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader && obj == row) &&
                             obj.Group != null && this.ShowGroupIndent((GridEXGroup) obj.Group))
                    {
                        i = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.GroupIndent, ROW, null, r);
                        i.Group = (GridEXGroup) obj.Group;
                        i.BoundRow = obj;
                        i.Borders = BorderFlags.Right;

                        // Column header rows never get a bottom edge here, and group total rows
                        // get one only on their own group. Other rows get it when nothing follows,
                        // or when the next row leaves this group and either stays in the same
                        // table or TableSpacing is zero or less.
                        switch (ROW.rowType)
                        {
                            case Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader:
                                break;

                            case Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow:
                                if ((object) row == (object) obj)
                                    i.Borders |= BorderFlags.Bottom;
                                break;

                            default:
                                if (nextRow == null)
                                    i.Borders |= BorderFlags.Bottom;
                                else if (!nextRow.IsDescendentOf(obj))
                                {
                                    // GridEX is dereferenced here, so this branch requires the
                                    // table to be attached to a grid.
                                    if (nextRow.Table == row.Table || this.GridEX.TableSpacing <= 0)
                                        i.Borders |= BorderFlags.Bottom;
                                }
                                break;
                        }
                    }
                    else
                        continue;

                    ROW.Left += r.Width;
                    ROW.Items.Add(i);
                }
                else if (objTable.HasChildTables && objT != RowType.TotalRow || objTable.ParentTable != null)
                {
                    r = new Rectangle(ROW.Left, ROW.Top, this.GetGroupIndentWidth(), ROW.Height);
                    i = null;

                    // An expand box is considered only for the row's own level in a non-leaf table
                    // when JanusRowHelper.cny(row) is true, and never on column header or group
                    // total rows.
                    if (obj == row && !objTable.IsLeafTable && JanusRowHelper.cny(row) &&
                        ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader &&
                        ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow)
                    {
                        // Display expand boxes since the row has children.
                        if (rowT != RowType.NewRecord || row.CanHaveChildren() && this.GridEX.Hierarchical && ((GridEXTable) row.Table).NewRowPosition == NewRowPosition.BottomRow)
                        {
                            if (ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.TotalRow)
                            // Do NOT display the expand box since the row is a TotalRow.
                            {
                                if (JanusRowHelper.ShowsExpandBox(row))
                                {
                                    // Without sub-row headers the level is skipped entirely, with
                                    // no item added and ROW.Left unchanged.
                                    if (!addSubRowHeaders)
                                        continue;
                                    i = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.ExpandBox, ROW, null, r);

                                    RowType nextT;
                                    // The box gets a bottom border when the next row, in the same
                                    // table, is a group header or footer.
                                    if (nextRow != null &&
                                        nextRow.Table == row.Table &&
                                        ((nextT = JanusRowHelper.GetRowType(nextRow)) == RowType.GroupHeader || nextT == RowType.GroupFooter))
                                        i.Borders = BorderFlags.Bottom;
                                }
                            }
                        }
                    }
                    // Where no expand box was placed a connector fills the column, under the same
                    // addSubRowHeaders rule.
                    if (i == null)
                    {
                        if (!addSubRowHeaders)
                            continue;
                        i = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.Connector, ROW, null, r);
                    }

                    // On the row's own level, except total rows, the connector joins top and right
                    // to the row and continues down when collapsed, on an empty fill row or when
                    // it has children. Header and group total rows get only the vertical line.
                    // Ancestor levels replace their borders with a vertical line when collapsed or
                    // having children.
                    if (obj == row && rowT != RowType.TotalRow)
                    {
                        if (ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader
                            && ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow
                            )
                        {
                            i.Borders |= BorderFlags.ConnectorTop | BorderFlags.ConnectorRight;
                            if (!obj.Expanded || ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.EmptyRow)
                                i.Borders |= BorderFlags.ConnectorBottom;
                            else if (obj.FirstChild != null)
                                i.Borders |= BorderFlags.ConnectorBottom;
                        }
                        else
                            i.Borders |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                    }
                    else if (!obj.Expanded)
                        i.Borders = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
                    else if (obj.FirstChild != null)
                        i.Borders = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;

                    ROW.Left += r.Width;
                    if (obj == row)
                    {
                        // With vertical grid lines the row's own level draws a right edge only
                        // when no row header follows to draw one.
                        if (objTable.GridLines == GridLines.Both || objTable.GridLines == GridLines.Vertical)
                            if (!this.ShouldDisplayRowHeaders)
                                i.Borders |= BorderFlags.Right;
                    }
                    ROW.Items.Add(i);
                }
            }

            // Group header and group total rows get no row header, and addRowHeader false
            // suppresses it on other rows too.
            if (ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow &&
                ROW.rowType != Janus.Windows.GridEX.Internal.LayoutRowType.GroupHeaderRow &&
                this.ShouldDisplayRowHeaders)
            {
                if (addRowHeader)
                {
                    i = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.RowHeader, ROW, null,
                                                  new Rectangle(ROW.Left, ROW.Top, this.RowHeaderWidth, ROW.Height));
                    i.Borders = (BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop);
                    ROW.Left += i.Bounds.Width;
                    ROW.Items.Add(i);
                }
            }

            // What follows computes the returned width, the group indent inside the row's content
            // area; nothing more is added to ROW except border changes.
            int groupIndent = 0;
            int minIndex = -1;

            if (row != null)
            {
                GridEXTable table = (GridEXTable)row.Table;
                // On a column header row a group header sums the visible levels from its own level
                // to the last, so with 3 groups of 16, Index 1 and no Outlook2003 style it gives
                // 32. A table without children, or a new or total row, sums all visible levels.
                if (ROW.rowType == Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader)
                {
                    if (rowT == RowType.GroupHeader)
                    {
                        minIndex = row.Group.Index;
                        for (int k = this.Groups.Count - 1; k >= minIndex; k--)
                        {
                            if (this.ShowGroupIndent(this.Groups[k]))
                                groupIndent += this.GetGroupIndentWidthLevel();
                        }
                    }
                    else if (!this.HasChildTables || rowT == RowType.NewRecord || rowT == RowType.TotalRow)
                    {
                        minIndex = table.Groups.Count;

                        foreach (GridEXGroup group in this.Groups)
                            if (this.ShowGroupIndent(group))
                                groupIndent += this.GetGroupIndentWidthLevel();
                    }
                }
                else if (rowT == RowType.TotalRow ||
                    rowT == RowType.Record ||
                    rowT == RowType.NewRecord
                    )
                {
                    foreach (GridEXGroup group in this.Groups)
                        if (this.ShowGroupIndent(group))
                            groupIndent += this.GetGroupIndentWidthLevel();
                }
                else if (row.Group != null)
                {
                    minIndex = row.Group.Index;

                    for (int k = minIndex; k >= 0; k--)
                        if (this.ShowGroupIndent(this.Groups[k]))
                            groupIndent += this.GetGroupIndentWidthLevel();
                }

                // Grouped non-leaf tables with children add one hierarchy indent for group, new
                // and total rows; ungrouped child tables with children add it for total rows only.
                if (table.Groups.Count > 0 && table.HasChildTables)
                {
                    if (((rowT == RowType.GroupHeader || rowT == RowType.GroupFooter
                          || rowT == RowType.NewRecord || rowT == RowType.TotalRow) && !table.IsLeafTable))
                    {
                        // Add group indent.
                        groupIndent += this.GetGroupIndentWidth();
                    }
                }
                else if (table.HasParent && table.HasChildTables && rowT == RowType.TotalRow && !table.IsLeafTable)
                {
                    // Add group indent.
                    groupIndent += this.GetGroupIndentWidth();
                }
            }

            // The path list is emptied once indent items and widths are done.
            sources.Clear();
            sources = null;

            // Scans back from the last item and stops at the first expand box or connector, so
            // only the rightmost such item can lose ConnectorRight; row header and group indent
            // items are passed over.
            for (j = ROW.Items.Count - 1; j >= 0; j--)
            {
                i = (Janus.Windows.GridEX.Internal.LayoutItem)ROW.Items[j];

                if (i.ItemType == LayoutItemType.ExpandBox)
                {
                    // Breaks loop to avoid removing visible connectors.
                    break;
                }
                else if (i.ItemType == LayoutItemType.Connector)
                {
                    // With no expand box after it, the last connector points at nothing on its right.
                    i.Borders &= ~BorderFlags.ConnectorRight;
                    break;
                }
            }

            return groupIndent;
        }
        /// <summary>
        /// In Outlook2003 style the last group level, or a group with no table, shows no indent; in
        /// any other style every level does.
        /// </summary>
        private bool ShowGroupIndent(GridEXGroup group)
        {
            if (this.GridEX != null && this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                if (group.Table == null || group.Index == group.Table.Groups.Count - 1)
                    return false;
            }
            return true;
        }

        #endregion
	

        // The column header row of a table of plain columns (a table using column sets takes its column-set header,
        // Layout): the row header, a header for each visible column in position order and the table header.
        internal Janus.Windows.GridEX.Internal.LayoutRowInfo BuildLayout(System.Drawing.Graphics g, JanusRow parentRow, JanusRow row, GridEXFormatStyle initialStyle, int rowIndex, bool fillFreeSpace)
        {
            // Build design layout.
            Janus.Windows.GridEX.Internal.LayoutRowInfo ROW = null;
            
            // Tables using column sets are laid out by Layout; the rest of this method builds the
            // plain column header row.
            if (this.cellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                ROW = Layout(g, parentRow, row, initialStyle, rowIndex, fillFreeSpace);
            }
            else
            {
                #region OnColumn Design Layout
                // Column headers are laid out when the table shows them or the caller asks to fill
                // free space; otherwise the row keeps only the table header height.
                bool headerWidth = ShouldDisplayHeaderColumns ? true : fillFreeSpace;
                Font f = GridEX.Font;
                int extraWidth = 0; // Store extra width in case is necessary.
                int starX = 0;
                // DESIGN Layout.
                ROW = new Janus.Windows.GridEX.Internal.LayoutRowInfo(Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader, this);
                Janus.Windows.GridEX.Internal.LayoutItem barBase;
                int rowHeaderWidth;
                int colHeaderHeight;
                // Despite its name, this variable holds the column header height from
                // GetMaxColumnHeaderHeightForTable and is used as the row height.
                rowHeaderWidth = GetMaxColumnHeaderHeightForTable(g, initialStyle, false);
                colHeaderHeight = GetTableHeaderHeight(g);

                if (headerWidth)
                {
                    ROW.Height = rowHeaderWidth;
                }

                // A child table laid out without both a parent row and a row places its headers
                // under the table header band and widens the row header by the group indent.
                if ((parentRow == null || row == null) && this.HasParent)
                {
                    // DESIGN COLUMNS: Child Level!
                    ROW.Top = colHeaderHeight;
                    extraWidth = GetGroupIndent(true);

                    if (ShouldDisplayRowHeaders && headerWidth)
                    {
                        // The row header spans indent plus its own width, so an indent of 18 and a
                        // width of 18 give 36; extraWidth is then cleared so no column takes it
                        // again.
                        extraWidth += this.RowHeaderWidth;

                        barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.RowHeader, ROW, null,
                                                        new Rectangle(ROW.Left, ROW.Top, extraWidth, ROW.Height)
                                                        );
                        if (TableHeaderInternal)
                        {
                            barBase.Borders |= BorderFlags.ConnectorTop;
                        }

                        ROW.Items.Add(barBase);
                        // Only the first header row, rowIndex 0, shows the row header.
                        barBase.Visible = (rowIndex == 0);

                        ROW.Left += extraWidth;

                        extraWidth = 0;
                    }
                    // END DESIGN COLUMNS: Child Level
                }
                else
                {
                    // DESIGN LAYOUT: Parent Level.
                    ROW.Height += colHeaderHeight;
                    // The headers over the root rows (no row of their own) cover the indent of the rows below them;
                    // AddIndentItems has no row to indent for.
                    extraWidth = parentRow == null ? GetGroupIndent(true) : this.AddIndentItems(ROW, parentRow, false, true);
                    // Indent items just added by AddIndentItems are visible only on the first
                    // header row.
                    foreach (Janus.Windows.GridEX.Internal.LayoutItem i in ROW.Items)
                    {
                        i.Visible = rowIndex == 0;
                    }
                    // starX marks where the data area starts after the indent; the table header
                    // and the final ROW.Left both use it.
                    starX = ROW.Left;
                    ROW.Top += colHeaderHeight;

                    // The height now covers the column headers only; the table header band returns
                    // through ROW.Top at the end.
                    ROW.Height = rowHeaderWidth;

                    if (this.ShouldDisplayRowHeaders && headerWidth)
                    {
                        extraWidth += this.RowHeaderWidth;

                        barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.RowHeader, ROW, null,
                                                        new Rectangle(ROW.Left, ROW.Top, extraWidth, ROW.Height)
                                                        );
                        barBase.Visible = (rowIndex == 0);
                        if (TableHeaderInternal)
                        {
                            barBase.Borders |= BorderFlags.ConnectorTop;
                        }
                        ROW.Items.Add(barBase);

                        ROW.Left += extraWidth;

                        extraWidth = 0;
                    }
                }

                // Columns are placed by Position, so positions must be distinct and within 0 to
                // Count-1 for every slot to hold one column.
                Janus.Windows.GridEX.Internal.LayoutItem[] columnArray = new Janus.Windows.GridEX.Internal.LayoutItem[Columns.Count];
                {
                    // Store columns by position to avoid sorting.
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        GridEXColumn column = Columns[j];
                        int position = column.Position;
                        columnArray[position] = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.ColumnHeader, ROW, column);
                    }
                }

                // Both stay -1 when no column is visible, in which case no header is added below.
                int firstVisibleIndex = -1;
                int lastVisibleIndex = -1;

                {
                    for (int k = 0; k < columnArray.Length; k++)
                    {
                        if (columnArray[k].Column.Visible)
                        {
                            if (firstVisibleIndex == -1)
                                firstVisibleIndex = k;
                            lastVisibleIndex = k;
                        }
                    }
                }

                // The top connector is drawn only when a table header sits above the columns.
                bool BarRightFar = !TableHeaderInternal;

                if (headerWidth)
                {
                    // Store as many bars as columns.                        
                    for (int k = 0; k < columnArray.Length; k++)
                    {
                        if (columnArray[k].Column.Visible)
                        {
                            // extraWidth is nonzero only when row headers are hidden; the first
                            // visible column then absorbs the indent and its LeftMargin grows by
                            // it, so an indent of 18 and a width of 100 give 118 wide with
                            // LeftMargin 19.
                            int currentWidth = columnArray[k].Column.Width + extraWidth;
                            Rectangle headerRect = new Rectangle(ROW.Left, ROW.Top, currentWidth, ROW.Height);
                            barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.ColumnHeader, ROW, columnArray[k].Column, headerRect);

                            // Every column gets a left connector except the first visible one when
                            // no row header is at its left.
                            if (k != firstVisibleIndex || this.ShouldDisplayRowHeaders)
                                barBase.Borders |= BorderFlags.ConnectorLeft;

                            // Connector.TOP
                            if (!BarRightFar)
                            {
                                barBase.Borders |= BorderFlags.ConnectorTop;
                            }

                            // The last visible column closes with a plain right border; the others
                            // connect to their neighbour.
                            if (k == lastVisibleIndex)
                            {
                                barBase.Borders |= BorderFlags.Right;
                            }
                            else
                            {
                                barBase.Borders |= BorderFlags.ConnectorRight;
                            }

                            barBase.Borders |= BorderFlags.Bottom;

                            // Selector columns using a header selector are bound to parentRow,
                            // which may be null.
                            if (columnArray[k].Column.ActAsSelector && barBase.Column.UseHeaderSelector)
                            {
                                barBase.BoundRow = parentRow;
                            }

                            // Columns whose Position is below rowIndex are still laid out and
                            // advance ROW.Left, but are hidden.
                            if (barBase.Column.Position < rowIndex)
                                barBase.Visible = false;

                            ROW.Left += barBase.Bounds.Width;
                            barBase.LeftMargin = 1;
                            barBase.RightMargin = 1;
                            barBase.TopMargin = 1;

                            if (extraWidth != 0)
                            {
                                barBase.LeftMargin += extraWidth;
                                extraWidth = 0;
                            }

                            ROW.Items.Add(barBase);
                        }
                    }
                }

                // Adding a TableHeader
                if (TableHeaderInternal)
                {
                    // The table header spans GetTableWidth(true), reduced by starX for child
                    // tables, starting at starX at the top with the table header height.
                    int dataWidth = GetTableWidth(true);
                    if (HasParent)
                        dataWidth -= starX;
                    Rectangle headerRect = new Rectangle(starX, 0, dataWidth, colHeaderHeight);
                    barBase = new Janus.Windows.GridEX.Internal.LayoutItem(LayoutItemType.TableHeader, ROW, null, headerRect);
                    barBase.Visible = (rowIndex == 0);
                    barBase.Borders = (BorderFlags.Right | BorderFlags.Bottom);
                    ROW.Items.Add(barBase);
                }

                // Final settings.
                ROW.Left = starX;
                // With headers the height becomes table header band plus header height, so 20 and
                // 18 give 38; without them it is only the table header height.
                if (headerWidth)
                    ROW.Height += ROW.Top;
                else
                    ROW.Height = colHeaderHeight;

                // The row is set to the origin, while its items keep the coordinates computed
                // above.
                ROW.Location = new Point(0, 0);
                #endregion
            }
            // For column-set tables this is whatever Layout built; otherwise the column header row
            // assembled above.
            return ROW;
        }
}
}
