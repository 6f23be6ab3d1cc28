/*
 * Tells where a cell or row sits on screen, and holds the grid-wide table options of the GridEX
 * control. The cell queries first loop on s until ars is set. They then resolve the row with
 * GetRow, find the layout entry for the row or column, map its bounds through a, and test them
 * only against the horizontal extent of the client area. Most option properties check the enum,
 * fold Inherit into a fixed value, store it in a backing field, and then call n, Z, P or
 * Invalidate so the change shows. Many have a small internal reader that turns the stored value
 * into a bool or a concrete enum. DataChanged, AllowAddNew and AllowEdit tie options to the row
 * held in atq, committing it with UpdateData or cancelling it before a change is accepted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

#pragma warning disable 109

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a Windows data grid control supporting hierarchical data.
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl
    {
        ///<summary>
        ///Returns True when a Cell is visible in the horizontal extent of the control, False otherwise.
        ///</summary>
        ///<param name="rowPosition">The position of the row in the GridEXRowCollection, as could be obtained with the RowIndex property.</param>
        ///<param name="column">The GridEXColumn with the Position inside the Table, as could be obtained with the Index property.</param>
        public bool IsCellVisible(int rowPosition, GridEXColumn column)
        {
            // Keeps calling s until ars turns true; the layout entries read below are only looked
            // up once that flag is set.
            while (!this.ars)
                this.s();
            GridEXRow GridEXRow1 = this.GetRow(rowPosition);
            // The row and column are paired by a to find the cell's layout entry. A null result or
            // an EmptyItem entry means the cell has no drawable area, so the method reports false.
            JNSBR JNSBR1 = this.a(GridEXRow1, column);
            if (JNSBR1 != null && JNSBR1.ahp != LayoutItemType.EmptyItem)
            {
                Rectangle rectangle;

                rectangle = JNSBR1.bsi();

                // The raw bounds from bsi are mapped through a, using the entry's ahf flag, before
                // they are compared with ClientRectangle.
                rectangle = this.a(rectangle, JNSBR1.ahf);
                System.Drawing.Rectangle rectangle2 = this.ClientRectangle;
                // Only the horizontal extent is tested, and a partly shown cell counts as visible.
                // With a client area from 0 to 500, a cell spanning 480 to 600 returns true and
                // one starting at 510 returns false. Touching edges count as visible because the
                // tests are strict, and a row scrolled out vertically is not rejected here.
                if (rectangle.Left > rectangle2.Right || rectangle.Right < rectangle2.Left)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the Rectangle that defines the bounds of a GridEXCell, relative to the GridEX control.
        /// </summary>
        /// <param name="rowPosition">The position of the row in the GridEXRowCollection, as could be obtained with the RowIndex property.</param>
        /// <param name="colPosition">The GridEXColumn with the Position inside the Table, as could be obtained with the Index property.</param>
        public Rectangle GetCellBounds(int rowPosition, int colPosition)
        {
            // The row's own table turns the position into a column, so columns are counted by
            // their layout position in that table rather than by collection index; the column
            // overload then does the work.
            GridEXRow GridEXRow1 = this.GetRow(rowPosition);

            GridEXColumn GridEXColumn1 = GridEXRow1.Table.Columns.GetColumnInPosition(colPosition);

            return this.GetCellBounds(rowPosition, GridEXColumn1);
        }
        /// <summary>
        /// Gets the Rectangle that defines the bounds of a GridEXCell, relative to the GridEX control.
        /// </summary>
        /// <param name="rowPosition">The position of the row in the GridEXRowCollection, as could be obtained with the RowIndex property.</param>
        /// <param name="column">The GridEXColumn with the Position inside the Table, as could be obtained with the Index property.</param>
        public Rectangle GetCellBounds(int rowPosition, GridEXColumn column)
        {
            // Same wait on ars as in IsCellVisible, so no layout entry is read before the flag is
            // set.
            while (!this.ars)
                this.s();
            GridEXRow row = this.GetRow(rowPosition);

            // A null column asks for the bounds of the whole row instead of one cell.
            if (column == null)
            {
                JNSBQ jnsbq1 = null;
                // Linear search of aru for the first entry whose agy is this row; when no entry
                // matches, Rectangle.Empty is returned.
                foreach (JNSBQ jnsbq2 in this.aru)
                {
                    if (jnsbq2.agy == row)
                    {
                        jnsbq1 = jnsbq2;
                        break;
                    }
                }
                if (jnsbq1 == null)
                    return Rectangle.Empty;

                Rectangle rectangle;


                // bsg supplies the row rectangle from the entry that was found.
                rectangle = jnsbq1.bsg();

                // Row bounds always go through a with true and, unlike the cell branch, are not
                // clipped against the client area.
                rectangle = this.a(rectangle, true);
                return rectangle;
            }
            else
            {
                // Cell branch: same lookup and horizontal test as IsCellVisible, but it returns
                // the mapped rectangle. It returns Rectangle.Empty in every case where
                // IsCellVisible would return false.
                JNSBR jnsbr1 = this.a(row, column);
                if (jnsbr1 != null && jnsbr1.ahp != LayoutItemType.EmptyItem)
                {
                    Rectangle rectangle1;


                    rectangle1 = jnsbr1.bsi();

                    rectangle1 = this.a(rectangle1, jnsbr1.ahf);
                    System.Drawing.Rectangle rectangle2 = this.ClientRectangle;
                    // A cell overlapping either edge is returned unclipped, so the rectangle can
                    // extend past ClientRectangle on the left or right.
                    if (rectangle1.Left > rectangle2.Right || rectangle1.Right < rectangle2.Left)
                    {
                        return Rectangle.Empty;
                    }
                    return rectangle1;
                }
                return Rectangle.Empty;
            }

        }
        private bool d(int gridEXRowIndex, GridEXColumn gridEXColumn)
        {
            return false;
        }

        /// <summary>
        /// Checks whether a visible column of this grid lies wholly inside the client area. It
        /// builds a fresh layout entry for the column's table and tests the entry that holds the
        /// column. A row index of -1 skips the row check done by n, and any other index must pass
        /// it. A disposed control or a null or hidden column yields false, while a column owned by
        /// another GridEX throws InvalidOperationException.
        /// </summary>
        private bool e(int gridEXRowIndex, GridEXColumn gridEXColumn)
        {
            if (this.IsDisposed)
                return false;

            if (gridEXColumn == null || !gridEXColumn.Visible)
                return false;
            if (gridEXRowIndex != -1 && !this.n(gridEXRowIndex))
                return false;
            if (gridEXColumn.Table.GridEX != this)
            {
                throw new System.InvalidOperationException();
            }
            // c supplies the format style for the column's table, which is passed into the layout
            // build together with aW.
            GridEXFormatStyle formatStyle = this.c(gridEXColumn.Table);


            // The Graphics from CreateGraphics is only needed while the table builds its layout
            // entry, and it is disposed right after that call.
            System.Drawing.Graphics graphics = this.CreateGraphics();
            JNSBQ jnsbq = gridEXColumn.Table.a(graphics, null,
                    null, formatStyle, aW());
            graphics.Dispose();
            graphics = null;
            Rectangle rectangle;
            // Only the first entry whose ahi is the column decides. Full containment breaks out
            // toward true, and anything else returns false at once. If no entry holds the column,
            // the loop ends and true is returned.
            foreach (JNSBR jnsbr in jnsbq.ags)
            {
                if (jnsbr.ahi != gridEXColumn)
                    continue;

                rectangle = this.a(jnsbr.bsi(), jnsbr.ahf);

                // Contains needs the whole rectangle inside the client area, which is stricter
                // than the overlap test in IsCellVisible.
                if (this.ClientRectangle.Contains(rectangle))
                    break;

                return false;
            }


            formatStyle.bvf();
            return true;
        }

        /// <summary>
        ///Gets or sets whether all GroupBy columns should be hidden when grouped by them.
        /// </summary>
        [DefaultValue(InheritableBoolean.False), Category("Behavior"), Description("Indicates whether columns are hidden when grouping by them.")]
        public InheritableBoolean HideColumnsWhenGrouped
        {
            get
            {
                return this.auy;
            }
            set
            {
                // Undefined enum values throw InvalidEnumArgumentException, and Inherit is stored
                // as False, so the getter never returns Inherit.
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.False;
                this.auy = value;

                // After the value is stored, every group of every table in att is walked, and a
                // visible grouped column is hidden when its a check passes. Nothing here makes
                // columns visible again, so setting False leaves already hidden columns hidden.
                foreach (GridEXTable table in this.att)
                {
                    foreach (GridEXGroup grp in table.Groups)
                    {
                        if (grp.Column.Visible
                            && grp.Column.a())
                            grp.Column.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// True only for the explicit True value; since the setter folds Inherit to False, every
        /// other stored value reads as false.
        /// </summary>
        internal bool av()
        {
            if (this.HideColumnsWhenGrouped == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates whether the non GroupBy columns are visible when the user drags a column header
        /// and drops it outside the control.
        /// </summary>
        [Category("Behavior"), Description("Indicates whether columns are hidden when the user drops them outside the control."), DefaultValue(InheritableBoolean.False)]
        public InheritableBoolean AllowRemoveColumns
        {
            get
            {
                return this.auz;
            }
            set
            {
                // Same validation and Inherit-to-False folding as HideColumnsWhenGrouped, but the
                // value is only stored, with no walk over tables or repaint.
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.False;
                this.auz = value;
            }
        }

        internal bool aw()
        {
            if (this.AllowRemoveColumns == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether the user can add new rows.
        /// </summary>
        [DefaultValue(InheritableBoolean.False), Category("Edit"), Description("Indicates whether the user can add rows.")]
        public InheritableBoolean AllowAddNew
        {
            get { return ava; }
            set
            {
                if ((!Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new InvalidEnumArgumentException();

                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.False;

                // Only a real change runs the commit check below, so assigning the current value
                // never touches a pending new record.
                if (ava != value)
                {
                    // The old value is kept so it can be put back if the pending new record cannot
                    // be committed.
                    InheritableBoolean gridEXAllowAdd = ava;
                    ava = value;

                    // q with a null table is not limited to one table. When it fails, the setter
                    // rolls back to the old value and throws InvalidOperationException, so a
                    // failed commit leaves AllowAddNew unchanged.
                    if (!this.q(null))
                    {

                        ava = gridEXAllowAdd;
                        throw new InvalidOperationException();
                    }

                    // Z runs only after the commit check has passed.
                    this.Z();
                }
            }
        }
        /// <summary>
        /// Tries to commit a pending new record before a table option changes. Work is only done
        /// when atq is a NewRecord row, CurrentTable.i() is false, and the table argument is null
        /// or CurrentTable. UpdateData then decides: success calls k(0) and returns true, and
        /// failure returns false. Every other case returns true without touching data.
        /// </summary>
        internal bool q(GridEXTable table)
        {
            if (
                this.atq != null
                && this.atq.RowType == RowType.NewRecord
                && !CurrentTable.i())
                if (table == null || table == CurrentTable)
                {
                    if (this.UpdateData())
                    {
                        this.k(0);
                        return true;
                    }
                    return false;
                }
            return true;
        }
        internal bool ax()
        {
            if (this.AllowAddNew == InheritableBoolean.True)
                return true;
            return false;
        }
        /// <summary>
        /// Indicate whether row headers are visible or hidden.
        /// Default value is False.
        /// </summary>
        [Category("Table View"),
        DefaultValue(InheritableBoolean.False),
        Description("Determines whether row headers are shown.")]
        public InheritableBoolean RowHeaders
        {
            get { return this.avb; }
            set
            {
                // Unlike most options here, Inherit is stored as given; ay then reads it as false
                // because it tests for True only.
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.avb != value)
                {
                    this.avb = value;
                    // When aux is set and att exists, bof is raised on every table before n runs.
                    if (this.aux && this.att != null)
                    {
                        foreach (GridEXTable t in this.att)
                            t.bof = true;
                    }
                    this.n();
                }
            }
        }
        internal bool ay()
        {
            if (this.RowHeaders == InheritableBoolean.True)
                return true;
            return false;
        }
        /// <summary>
        /// Indicates whether the user can delete rows.
        /// </summary>
        [DefaultValue(InheritableBoolean.False), Category("Edit"),
        Description("Indicates whether the user can delete rows.")]
        public InheritableBoolean AllowDelete
        {
            get { return this.avc; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.False;
                // Storing the field is the only effect; nothing is repainted or committed when
                // delete permission changes.
                if (this.avc != value)
                    this.avc = value;
            }
        }
        internal bool az()
        {
            if (this.AllowDelete == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether the user can modify the record being edited.
        /// Default value is True.-
        /// </summary>
        [DefaultValue(InheritableBoolean.True), Category("Edit"),
        Description("Indicates whether the user can edit rows.")]
        public InheritableBoolean AllowEdit
        {
            get
            {
                return this.avd;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.True;
                if (this.avd != value)
                {
                    // Turning editing off first commits pending changes with UpdateData. If that
                    // fails, the setter throws InvalidOperationException and avd keeps its old
                    // value. Turning editing on commits nothing.
                    if (value == InheritableBoolean.False
                        && !this.UpdateData())
                    {
                        throw new InvalidOperationException();
                    }
                    this.avd = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Tests for False rather than True, so the default True and any other stored value read as
        /// editable.
        /// </summary>
        internal bool aA()
        {
            if (this.AllowEdit == InheritableBoolean.False)
                return false;
            return true;
        }
        /// <summary>
        /// Indicate whether column headers are visible or hidden.
        /// Default value is True.-
        /// </summary>
        [Category("Table View"), DefaultValue(InheritableBoolean.True),
        Description("Indicates whether column headers are visible or hidden.")]
        public InheritableBoolean ColumnHeaders
        {
            get { return this.ave; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                // Inherit folds to True, matching the default, so aB returns true for every value
                // except False.
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.True;
                if (this.ave != value)
                {
                    this.ave = value;
                    this.n();
                }
            }
        }
        internal bool aB()
        {
            if (this.ColumnHeaders == InheritableBoolean.False)
                return false;
            return true;
        }
        /// <summary>
        /// Gets or sets whether the control displays headers for column sets or not.
        /// Default value is True.-
        /// </summary>
        [Category("Table View"), DefaultValue(InheritableBoolean.True),
        Description("Indicates whether column set headers are visible or hiddden.")]
        public InheritableBoolean ColumnSetHeaders
        {
            get { return this.avf; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.True;
                // Inherit folds to True as with ColumnHeaders, and n runs only on a real change.
                if (this.avf != value)
                {
                    this.avf = value;
                    this.n();
                }
            }
        }
        internal bool aC()
        {
            if (this.ColumnSetHeaders == InheritableBoolean.False)
                return false;
            return true;
        }
        /// <summary>
        /// Gets or sets the navigation mode when navigating though ColumnSets.
        /// Default value is Row 
        /// </summary>
        [Category("Table View"), DefaultValue(ColumnSetNavigation.Row),
        Description("Determines the navigation mode in tables using column sets.")]
        public ColumnSetNavigation ColumnSetNavigation
        {
            get { return this.avg; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (ColumnSetNavigation), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.avg)
                {
                    this.avg = value;
                    // After the new mode is stored, d is called on the ColumnSets of each table in
                    // att.
                    foreach (GridEXTable t in this.att)
                        t.ColumnSets.d();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of grid separators.
        /// The default value is the System.Drawing.SystemColors ControlDark.
        /// </summary>
        [Category("Appearance"),
        Description("The color used to draw grid lines.")]
        public Color GridLineColor
        {
            get { return this.avh; }
            set
            {
                // Only fully opaque colors are accepted: an alpha of 255 passes, while an alpha of
                // 128 or Color.Transparent throws ArgumentException.
                if (value.A != 255)
                    throw new System.ArgumentException();
                if ((!this.avh.Equals(value)))
                {
                    this.avh = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// ResetGridLineColor and ShouldSerializeGridLineColor follow the Windows Forms designer
        /// naming pattern, making SystemColors.ControlDark the default that is not serialized.
        /// </summary>
        public void ResetGridLineColor()
        {
            this.GridLineColor = SystemColors.ControlDark;
        }
        public bool ShouldSerializeGridLineColor()
        {
            return !this.avh.Equals(SystemColors.ControlDark);
        }

        /// <summary>
        /// Gets or sets the lines between cells, such as horizontal and vertical lines.
        /// </summary>
        [DefaultValue(GridLines.Both), Category("Appearance"),
        Description("Indicates how lines lines between cells are drawn.")
        ]
        public GridLines GridLines
        {
            get { return this.avi; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (GridLines), value)))
                    throw new
                        System.ComponentModel.InvalidEnumArgumentException();
                if (this.avi != value)
                {
                    this.avi = value;
                    this.n();
                }
            }
        }
        internal GridLines aD()
        {
            // Default resolves to Both, so callers of aD never see Default.
            if (this.avi == Janus.Windows.GridEX.GridLines.Default)
                return Janus.Windows.GridEX.GridLines.Both;
            return this.avi;
        }
        /// <summary>
        /// Indicates how grid lines are drawn.
        /// </summary>
        [DefaultValue(GridLineStyle.SmallDots), Category("Appearance"),
        Description("Determines how grid lines are drawn.")]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return this.avj;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (GridLineStyle), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.avj != value)
                {
                    this.avj = value;
                    // A line style change only needs a repaint, so Invalidate is called instead of
                    // n.
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of calculated totals
        /// </summary>
        [Category("Table View"),
        DefaultValue(Janus.Windows.GridEX.GroupTotals.Never),
        Description("Determines when group total rows should be shown.")]
        public GroupTotals GroupTotals
        {
            get { return this.avk; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (GroupTotals), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.avk != value)
                {
                    this.avk = value;
                    // P is called after storing, rather than the n that most layout options use.
                    this.P();
                }
            }
        }
        internal GroupTotals aE()
        {
            if (this.GroupTotals == Janus.Windows.GridEX.GroupTotals.Never)
                return Janus.Windows.GridEX.GroupTotals.Default;
            return this.avk;
        }
        /// <summary>
        /// Determines whether the new record bar will appear at the top or the botton of 
        /// records in the control.
        /// </summary>
        [DefaultValue(NewRowPosition.TopRow), Category("Appearance"),
        Description("Indicates whether the new row should appear as the last row or in top of rows.")]
        public NewRowPosition NewRowPosition
        {
            get
            {
                return this.avl;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (NewRowPosition), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                // Default is stored as TopRow, so the getter never returns Default.
                if (value == NewRowPosition.Default)
                    value = NewRowPosition.TopRow;
                if (this.avl != value)
                {
                    this.avl = value;
                    // Z runs on change, as it does for AllowAddNew and TotalRow.
                    this.Z();
                }
            }
        }
        internal NewRowPosition aF()
        {
            if (this.NewRowPosition == NewRowPosition.Default)
                return NewRowPosition.TopRow;
            return this.avl;
        }
        /// <summary>
        /// Determines whether column headers in tables are repeated when the previous table is
        /// different.
        /// </summary>
        [DefaultValue(InheritableBoolean.True), Category("Table View"),
        Description("Indicates whether column headers should be drawn again in a table when the previous record is from another table.")
        ]
        public InheritableBoolean RepeatHeaders
        {
            get
            {
                return this.avm;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value == InheritableBoolean.Inherit)
                    value = InheritableBoolean.True;

                if (this.avm != value)
                {
                    this.avm = value;
                    this.n();
                }
            }
        }
        internal bool aG()
        {
            // Tests for False, so Inherit and True both read as repeating headers.
            if (this.avm == InheritableBoolean.False)
                return false;
            return true;
        }

        /// <summary>
        /// Indicates whether a total row is displayed at the end of the list.
        /// </summary>
        [DefaultValue(
             InheritableBoolean.False), Category("Table View"),
        Description("Indicates whether a total row should be displayed at the end of the list.")
        ]
        public InheritableBoolean TotalRow
        {
            get
            {
                return this.avn;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.avn != value)
                {
                    this.avn = value;
                    // TotalRow keeps Inherit as given, and aH counts only True as showing the
                    // total row.
                    this.Z();
                }
            }
        }
        internal bool aH()
        {
            if (this.TotalRow == InheritableBoolean.True)
                return true;
            return false;
        }
        /// <summary>
        /// Calls e on each row in ato and clears its blk flag. When table is null every row is
        /// handled, otherwise only rows of that table. n is called once after the loop.
        /// </summary>
        internal void r(GridEXTable table)
        {
            foreach (GridEXRow gridEXRow in this.ato)
            {
                if (table == null || gridEXRow.Table == table)
                {
                    gridEXRow.e();
                    gridEXRow.blk = false;
                }
            }
            this.n();
        }
        /// <summary>
        /// Calls c on group footer and total rows and sets blg on group headers, then calls
        /// ato.d(). n runs only when at least one such row was found, so a list holding only data
        /// rows skips it.
        /// </summary>
        internal void aI()
        {
            bool flag = false;
            // The rows are first copied into an array, so the second loop walks a fixed snapshot
            // instead of enumerating ato while c runs on its rows.
            GridEXRow[] gridEXRowArray = new GridEXRow[this.ato.Count];
            int i = 0;
            foreach (GridEXRow gridEXRow in this.ato)
            {
                gridEXRowArray[i] = gridEXRow;
                i++;
            }
            foreach (GridEXRow gridEXRow in gridEXRowArray)
            {
                if (gridEXRow.RowType == RowType.GroupFooter || gridEXRow.RowType == RowType.TotalRow)
                {
                    gridEXRow.c();
                    flag = true;
                }
                if (gridEXRow.RowType == RowType.GroupHeader)
                {
                    gridEXRow.blg = true;
                    flag = true;
                }
            }
            this.ato.d();
            if (flag)
                this.n();
        }
        /// <summary>
        /// Gets whether the data has changed locally.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DataChanged
        {
            get
            {
                // False when atq is null or is the filter row; otherwise atq.a() decides.
                return (this.atq != null
                    && this.atq.RowType != RowType.FilterRow)
                           && this.atq.a();
            }
            set
            {
                // Only acts when atq exists and the value differs from atq.a(); assigning the same
                // value does nothing.
                if (this.atq != null
                    && value != this.atq.a())
                {
                    // atw, whose presence EditMode reports as EditOn, gets a(false) before the
                    // change is applied.
                    if (atw != null)
                        atw.a(false);
                    // A false result from g aborts only when clearing; when setting true the code
                    // goes on regardless of g.
                    if (!this.g(value) && !value)
                        return;
                    this.atq.b(value);
                    if (!value)
                    {
                        // Clearing changes on a new record tears that row down. Both branches set
                        // aub for the whole teardown and cancel the data row's IEditableObject
                        // edit. They move the binding manager to position 0 when it has items,
                        // remember Row, call bst, drop atq, and restore the saved position with k
                        // before n.
                        if (this.atq.RowType == RowType.NewRecord)
                        {
                            // A bottom-row new record skips atq.CancelEdit and brb(null), which
                            // the other branch performs.
                            if (this.atq.Table.a() == NewRowPosition.BottomRow)
                            {
                                this.aub = true;
                                this.atq.b(false);

                                if (this.atq.DataRow is IEditableObject)
                                    ((IEditableObject)this.atq.DataRow).CancelEdit();

                                if (((System.Windows.Forms.BindingManagerBase)this.aqz).Count > 0)
                                    ((System.Windows.Forms.BindingManagerBase)this.aqz).Position = 0;
                                // Row is read before atq is cleared and handed back to k
                                // afterwards, so a grid positioned at row 5 is asked to return to
                                // row 5 once the new record is gone.
                                int zqja = this.Row;
                                this.atq.a().a().bst();
                                this.atq = null;
                                this.k(zqja);
                                this.n();
                                this.aub = false;
                            }

                            else
                            {
                                this.aub = true;
                                this.atq.b(false);
                                this.atq.CancelEdit();

                                if (this.atq.DataRow is IEditableObject)
                                    ((IEditableObject)this.atq.DataRow).CancelEdit();

                                if (((System.Windows.Forms.BindingManagerBase)this.aqz).Count > 0)
                                    ((System.Windows.Forms.BindingManagerBase)this.aqz).Position = 0;
                                this.atq.a().brb(null);
                                int zqja = this.Row;
                                this.atq.a().a().bst();
                                this.atq = null;
                                this.k(zqja);
                                this.n();
                                this.aub = false;
                            }
                        }
                    }
                    // After a new-record teardown atq is null here, and that is what e receives;
                    // aI then refreshes footer, total and header rows.
                    this.e(this.atq);
                    this.aI();
                }
            }
        }


        /// <summary>
        /// Text used in the 'None' button for calendar dropdowns.
        /// </summary>
        [DefaultValue("None"), Category("Localization"), LocalizableAttribute(true), Description("Text used in the 'Null' button for calendar dropdowns.")
        ]
        public string CalendarNoneText
        {
            get { return this.avo; }
            set
            {
                // No validation: null and empty strings are stored as given.
                if (this.avo != value)
                    this.avo = value;
            }
        }
        /// <summary>
        /// Gets or sets the text of the Today item in the calendar.
        /// </summary>
        [Category("Localization"),
        DefaultValue("Today"),
        LocalizableAttribute(true),
        Description("Text used in the 'Today' button for calendar dropdowns.")]
        public string CalendarTodayText
        {
            get { return this.avp; }
            set
            {
                if (this.avp != value)
                    this.avp = value;
            }
        }
        /// <summary>
        /// Determines whether groups are collapsed or expanded by default.
        /// </summary>
        [DefaultValue(GroupMode.Expanded), Category("Table View"),
        Description(
             "Determines whether groups are collapsed or expanded by default.")]
        public GroupMode GroupMode
        {
            get { return this.avq; }
            // No enum check, unlike most options; aJ treats every value other than Collapsed as
            // expanded.
            set { this.avq = value; }
        }
        internal bool aJ()
        {
            if (this.GroupMode == GroupMode.Collapsed)
                return false;
            return true;
        }

        /// <summary>
        /// Gets the number of records in the control.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RecordCount
        {
            get
            {
                // Zero when are is null; otherwise the count comes from the a().a() chain on are.
                if (this.are != null)
                    return this.are.a().a();

                return 0;
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount
        {
            // Read-only view of arc; nothing in this part writes it.
            get { return this.arc; }
        }

        /// <summary>
        /// Text displayed in the RecordNavigator. Text parts are separated by a &amp; symbol.
        /// </summary>
        [DefaultValue("Record:|of"), Category("Localization"), LocalizableAttribute(true), Description(@"The text displayed in the record navigator. | symbol is used as separator.")
        ]
        public string RecordNavigatorText
        {
            get
            {
                // Joins the two navigator parts with '&', or returns an empty string when go is
                // null.
                if (this.go != null)
                    return this.go.h() + '&' + this.go.i();
                return string.Empty;
            }
            set
            {
                // The text must contain '&' after at least one character, so null, text with no
                // '&', or a leading '&' throws ArgumentException. 'Record:&of' splits at index 7
                // into 'Record:' and 'of'. Only the first '&' splits, so 'a&b&c' gives 'a' and
                // 'b&c'.
                if (value == null || value.IndexOf('&') <= 0)
                    throw new System.ArgumentException();
                int i = value.IndexOf('&');
                string s1 = value.Substring(0, i);
                string s2 = value.Substring(i + 1);
                this.go.a(s1);
                this.go.b(s2);
            }
        }
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EditMode EditMode
        {
            get
            {
                // Editing counts as on whenever atw is non-null.
                if (this.atw != null)
                    return EditMode.EditOn;

                return EditMode.EditOff;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (EditMode), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                // Switching off calls a(false, '\0') and switching on calls ah; nothing is called
                // when the mode already matches.
                if (this.EditMode != value)
                {
                    if (value == EditMode.EditOff)
                        this.a(false, '\0');
                    else
                        this.ah();
                }
            }
        }
        /// <summary>
        /// Determines whether the control scrolls its contents while the user drags the scroll thumb.
        /// Default value is True.-
        /// </summary>
        [DefaultValue(true), Category("Behavior"), Description("Determines whether the control should scroll its contents while the user drags the scroll thumb along the vertical scroll bar.")]
        public bool ContinuousScroll
        {
            get { return this.avr; }
            set { this.avr = value; }
        }
        /// <summary>
        /// Determines whether empty rows are displayed below the last row.
        /// Default value is False
        /// </summary>
        [DefaultValue(false), Category("Appearance"), Description("Indicates whether the control displays empty rows below the last row.")
        ]
        public bool EmptyRows
        {
            get { return this.avs; }
            set
            {
                // n runs only when the flag really changes, since a relayout is needed to add or
                // remove the empty rows.
                if (this.avs != value)
                {
                    this.avs = value;
                    this.n();
                }
            }
        }
        /// <summary>
        /// Determines whether the user can drag columns or not.
        /// Default value is True.-
        /// </summary>
        [DefaultValue(true), Category("Behavior"), Description("Indicates whether the user can drag columns.")]
        public bool AllowColumnDrag
        {
            get { return this.avt; }
            set { this.avt = value; }
        }

        /// <summary>
        /// Indicates whether the group rows can be expanded or collapsed
        /// </summary>
        [Category("Table View"),
        DefaultValue(InheritableBoolean.True),
        Description("Indicates whether groups can be expanded and collapsed.")]
        public InheritableBoolean ExpandableGroups
        {
            get { return this.avu; }
            set
            {
                if ((!System.Enum.IsDefined(typeof (InheritableBoolean), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.avu != value)
                {
                    this.avu = value;
                    this.n();
                }
            }
        }
        internal bool aK()
        {
            // Tests for False, so Inherit and True both read as expandable.
            if (this.avu == InheritableBoolean.False)
                return false;
            return true;
        }
        /// <summary>
        /// Gets or sets the default blend
        /// </summary>
        [Category("Predefined Styles"),
        DefaultValue(0.0f),
        Description("The default percentage used in format styles with Blend empty. Valid values are from 0 to 1")]
        public float DefaultBlend
        {
            get { return this.avv; }
            set
            {
                // Both ends are allowed, so 0 and 1 pass, while -0.1 or 1.5 throw
                // ArgumentOutOfRangeException.
                if (value < 0f || value > 1f)
                    throw new System.ArgumentOutOfRangeException();
                if (this.avv != value)
                {
                    this.avv = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to blend the BackColor of style formats when
        /// the blend is different that 0.
        /// </summary>
        [Category("Appearance"),
        Description(
             "The color that blends with the BackColor of format styles with Blend greater than 0")]
        public Color BlendColor
        {
            get { return this.avw; }
            set
            {
                // Color.Empty is rejected, but transparent colors are not, unlike GridLineColor.
                if (value.IsEmpty)
                    throw new System.ArgumentException();
                if ((!this.avw.Equals(value)))
                {
                    this.avw = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Designer reset and serialization pair, with SystemColors.Window as the default value.
        /// </summary>
        public void ResetBlendColor()
        {
            this.BlendColor = SystemColors.Window;
        }
        public bool ShouldSerializeBlendColor()
        {
            return !this.avw.Equals(SystemColors.Window);
        }

        /// <summary>
        /// Gets or sets the style of the focus rectangle around the active row.
        /// </summary>
        [DefaultValue(FocusStyle.Dotted), Category("Appearance"),
        Description("Determines the style of the focus rectangle arouund the active row.")]
        public FocusStyle FocusStyle
        {
            get
            {
                return this.avx;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (FocusStyle), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (value != this.avx)
                {
                    this.avx = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether flat headers will have borders. Default value is True.
        /// </summary>
        [DefaultValue(true), Category("Appearance"),
        Description("Determines whether borders should be drawn in flat headers.")]
        public bool FlatBorderInHeaders
        {
            get { return this.avy; }
            set
            {
                if (value != this.avy)
                {
                    this.avy = value;
                    this.Invalidate();
                }
            }
        }
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXDropDownCollection DropDowns
        {
            get
            {
                return this.avz;
            }
        }
        /// <summary>
        /// Gets or sets whether the editor controls should use EditorsControlStyle
        /// to draw buttons and other elements.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description(
             "Indicates whether the EditorsControlStyle should be used to draw buttons and scroll bars in cell editors.")]
        public bool HasEditorsControlStyle
        {
            get { return this.awa; }
            set { this.awa = value; }
        }

        /// <summary>
        /// Gets the ControlStyle used to draw buttons and other elements of the cell editors,
        /// when HasEditorsControlStyle is True.
        /// </summary>
        [Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description(
             "The ControlStyle object used to draw buttons and drop down in cell editors.")]
        public ControlStyle EditorsControlStyle
        {
            get { return this.awb; }
        }

        /// <summary>
        /// Gets or sets how the control behaves when the Tab key is pressed to navigate
        /// to the next column.
        /// </summary>
        [DefaultValue(TabKeyBehavior.ColumnNavigation), Category("Behavior"), Description("Determines how GridEX behaves when Tab key is pressed.")
        ]
        public TabKeyBehavior TabKeyBehavior
        {
            get
            {
                return awc;
            }
            set
            {
                if ((!System.Enum.IsDefined(typeof (TabKeyBehavior), value)))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                // The value is validated and stored, with no repaint or relayout.
                awc = value;
            }
        }
        /// <summary>
        /// Gets or sets how the control behaves when the Enter key is pressed.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(Janus.Windows.GridEX.EnterKeyBehavior.NextRow),
        Description("Determines how GridEX acts when the enter key is pressed.")]
        public EnterKeyBehavior EnterKeyBehavior
        {
            get
            {
                return awd;
            }
            set
            {
                // Stored without an enum check, unlike TabKeyBehavior.
                awd = value;
            }
        }

        /// <summary>
        /// Determines whether the escape key is handled by the grid control or not.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Indicates whether escape key is handled by the control to cancel edition.")]
        public bool AcceptsEscape
        {
            get { return this.awe; }
            set { this.awe = value; }
        }

        /// <summary>
        /// Gets or sets the source of the images assiciated to 
        /// rows, columns or groups.
        /// </summary>
        [Category("Behavior"),
        Description(
             "Indicates whether an external or the internal image list should be used."),
        DefaultValue(ImageSource.ExternalImageList)]
        public ImageSource ImageSource
        {
            get { return this.awf; }
            set
            {
                this.awf = value;
            }
        }

        ///<summary>
        /// Gets the embedded image list of the control. Use this property to set the ImageIndex of columns.
        ///</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.ImageList InternalImageList
        {
            get
            {
                // Created on first read, so the getter never returns null.
                if ((this.awg == null))
                    this.awg = new ImageList();
                return this.awg;
            }
        }

        /// <summary>
        /// Determines whether cards should be centered in single card view. Default value is True.
        /// </summary>
        [Category("Card View"), Description("Indicates whether cards should be centered in single card view."), DefaultValue(true)]
        public bool CenterSingleCard
        {
            get
            {
                return this.awh;
            }
            set
            {
                if (value != this.awh)
                {
                    this.awh = value;
                    // Only single card view relayouts through n; in other views the new value is
                    // just stored.
                    if (this.aro == View.SingleCard)
                        this.n();
                }
            }
        }
    }
}
