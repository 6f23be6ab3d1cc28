/*
 * A scrollable list control that shows one row per entry. In normal mode the entries are a GridEX
 * table's hidden columns that are allowed in the field chooser; when the table lays cells out by
 * column sets, they are its hidden column sets instead. When ShowColumnSet is on, the entries are
 * the table's columns that belong to no column set. UpdateTable is the hub: changing Grid, Table,
 * MaxVisibleRows or ShowColumnSet, scrolling, resizing and showing or hiding the control all
 * rebuild the LayoutItem rows from the scroll offset, size the control to MaxVisibleRows rows and
 * reset the scroll bar. Painting passes every row to the grid's own drawing code with the table's
 * header format style. The mouse handlers track a hot row and a pressed row, and a press starts a
 * drag through the grid or forwards the click to the design surface. A double-click makes the
 * column or column set visible again and rebuilds the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Janus.Data;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Lists the hidden columns or column sets of a table so they can be shown again.
    /// </summary>
    internal class FieldChooserList : ScrollableBase
    {
        /// <summary>
        /// When this is null, UpdateTable builds no rows and OnPaint fills only the background.
        /// </summary>
        private GridEX grid = null;

        /// <summary>
        /// Gets or sets the GridEX object to work with.
        /// </summary>
        internal GridEX Grid
        {
            get
            {
                return this.grid;
            }
            // The setter does work only on a real change: it takes the style from the grid and
            // then rebuilds the rows.
            set
            {
                if (value != this.grid)
                {
                    this.grid = value;
                    if (this.grid != null)
                    {
                        // A drop-down grid takes its look from the grid that owns its cell, not
                        // from its own ControlStyle. With no owning grid it falls back to a new
                        // ControlStyle created for this control.
                        GridEXDropDown dropDown = this.grid as GridEXDropDown;
                        if (dropDown != null)
                        {
                            if (dropDown.ownerCell != null &&
                                dropDown.ownerCell.GridEX != null)
                            {
                                this.Initialize(dropDown.ownerCell.GridEX.ControlStyle);
                            }
                            else
                            {
                                this.Initialize(new ControlStyle(this));
                            }
                        }
                        else
                        {
                            this.Initialize(this.grid.ControlStyle);
                        }
                        this.UpdateTable();
                    }
                    else
                    {
                        // Clearing the grid drops the style, so the border and background go back
                        // to their defaults, and UpdateTable then only clears layoutColumns.
                        this.Initialize((ControlStyle)null);
                        this.UpdateTable();
                    }
                }
            }
        }


        // The style the list draws its background and border with: its grid's.
        private ControlStyle controlStyle;
        /// <summary>
        /// Created lazily from controlStyle by BackgroundBrush. Initialize and Dispose release it,
        /// so the next paint rebuilds it with the current style's window colour.
        /// </summary>
        private SolidBrush backgroundBrush;

        /// <summary>
        /// Swaps the style and disposes the cached brush, because that brush holds the old style's
        /// colour. The invalidate repaints with the new style.
        /// </summary>
        private void Initialize(ControlStyle style)
        {
            this.controlStyle = style;
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Falls back to the base border style when no grid style has been set, for example after
        /// Grid is set to null.
        /// </summary>
        internal override ControlStyle GetBorderControlStyle()
        {
            return this.controlStyle != null ? this.controlStyle : base.GetBorderControlStyle();
        }

        // The brush of the list's background: the style's window colour.
        private Brush BackgroundBrush
        {
            get
            {
                if (this.backgroundBrush == null)
                    this.backgroundBrush = new SolidBrush(this.controlStyle != null ? this.controlStyle.WindowColor : SystemColors.Window);
                return this.backgroundBrush;
            }
        }

        /// <summary>
        /// The height UpdateTable gives the control is twice BorderWidth plus rowHeight times this
        /// count. For example, a border of 2 and a row height of 20 give 4 + 160 = 164 pixels.
        /// </summary>
        private const int defaultMaxVisibleRows = 8;

        /// <summary>
        /// A negative value makes UpdateTable skip sizing and scroll bar setup altogether.
        /// </summary>
        private int maxVisibleRows = defaultMaxVisibleRows;

        /// <summary>
        /// The control accepts drops and paints itself with double buffering, with all painting
        /// done in WM_PAINT, so OnPaint draws every pixel.
        /// </summary>
        public FieldChooserList()
        {
            this.AllowDrop = true;
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used only when ShowColumnSet is true. There a mouse press is forwarded to it instead of
        /// starting a grid drag, so it must be assigned before the user clicks in that mode.
        /// </summary>
        private Janus.Windows.GridEX.Design.IColumnSetsDesigner designSurface;

        internal Janus.Windows.GridEX.Design.IColumnSetsDesigner DesignSurface
        {
            get
            {
                return this.designSurface;
            }
            set
            {
                this.designSurface = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of visible rows in the list.
        /// </summary>
        public int MaxVisibleRows
        {
            get
            {
                return this.maxVisibleRows;
            }
            // Rebuilds only when the value changes, which resizes the control and resets the
            // scroll range.
            set
            {
                if (this.maxVisibleRows != value)
                {
                    this.maxVisibleRows = value;
                    this.UpdateTable();
                }
            }
        }

        private GridEXTable table;

        /// <summary>
        /// Gets or sets the GridEXTable to edit.
        /// </summary>
        public GridEXTable Table
        {
            get
            {
                return this.table;
            }
            // Setting a new table resets scroll to 0, so the new table does not start at an offset
            // taken from the old one, which could lie past its entry count.
            set
            {
                if (this.table != value)
                {
                    this.table = value;
                    this.scroll = 0;
                    this.UpdateTable();
                }
            }
        }

        /// <summary>
        /// When true, the list shows the table's columns that have no ColumnSet, whether or not
        /// they are visible. Presses are then sent to the design surface, and double-clicks change
        /// nothing.
        /// </summary>
        private bool showColumnSet;

        /// <summary>
        /// Gets or sets whether the list shows the columns that belong to no column set.
        /// </summary>
        internal bool ShowColumnSet
        {
            get
            {
                return this.showColumnSet;
            }
            set
            {
                if (this.showColumnSet != value)
                {
                    this.showColumnSet = value;
                    this.UpdateTable();
                }
            }
        }

        /// <summary>
        /// totalRows counts every qualifying entry, not just those laid out from the scroll offset;
        /// ScrollTo and the scroll range depend on it. rowHeight is recomputed on each rebuild that
        /// has a table.
        /// </summary>
        private int totalRows = 0;
        private int rowHeight = 16;

        /// <summary>
        /// Rebuilds the list rows for the current table.
        /// </summary>
        public void UpdateTable()
        {
            // Reset so that the counting pass starts from zero. It stays 0 when no table is
            // available.
            this.totalRows = 0;
            if (this.grid != null)
            {
                // Unlike the normal mode, this branch does not fall back to the grid's root table.
                if (this.showColumnSet)
                {
                    if (this.table != null)
                    {
                        GridEXColumn[] goodColumns;
                        {
                            // The first pass counts the matches so the array can be sized exactly,
                            // and the second pass fills it in the same order. Both passes must use
                            // the same test, or the array ends up over- or under-filled.
                            foreach (GridEXColumn column in this.table.Columns)
                            {
                                if (column.ColumnSet == null)
                                {
                                    this.totalRows++;
                                }
                            }

                            goodColumns = new GridEXColumn[this.totalRows];
                            int n = 0;
                            foreach (GridEXColumn column in this.table.Columns)
                            {
                                if (column.ColumnSet == null)
                                {
                                    goodColumns[n] = column;
                                    n++;
                                }
                            }
                        }
                        // The header appearance decides the list border: Raised and Sunken give
                        // Sunken, the two Light variants give SunkenLight3D, and anything else
                        // gives Flat.
                        GridEXFormatStyle formatStyle = this.grid.GetHeaderFormatStyle(this.table);
                        switch (formatStyle.Appearance)
                        {
                            case Janus.Windows.GridEX.Appearance.Raised:
                            case Janus.Windows.GridEX.Appearance.Sunken:
                                this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Sunken;
                                break;
                            case Janus.Windows.GridEX.Appearance.RaisedLight:
                            case Janus.Windows.GridEX.Appearance.SunkenLight:
                                this.BorderStyle = Janus.Windows.GridEX.BorderStyle.SunkenLight3D;
                                break;
                            default:
                                this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
                                break;
                        }

                        // Declare the layout columns.
                        this.rowHeight = GetRowHeight();
                        // Rows start at the entry with index scroll, and that entry is placed at
                        // the top of the client area. Entries before it get no LayoutItem, so they
                        // can be neither painted nor hit. For example, with scroll 3 and 10
                        // columns, columns 3 to 9 get rows at Top, Top+rowHeight, and so on.
                        this.layoutColumns = new LayoutRowInfo(LayoutRowType.ColumnHeader, this.table);
                        {
                            int top = ClientRectangle.Top;
                            int width = ClientRectangle.Width;
                            for (int i = this.scroll; i < goodColumns.Length; i++)
                            {
                                GridEXColumn column = goodColumns[i];

                                LayoutItem row = new LayoutItem(LayoutItemType.ColumnHeader, this.layoutColumns, column);
                                row.Bounds = new Rectangle(0, top, width, this.rowHeight);
                                top += this.rowHeight;
                                this.layoutColumns.Items.Add(row);
                            }
                        }
                    }
                }
                else
                {
                    // Outside design mode a missing table defaults to the grid's root table. The
                    // default is stored, so Table then returns it.
                    if (this.table == null)
                        this.table = this.grid.RootTable;
                    if (this.table != null)
                    {
                        // In UseColumns mode individual columns are listed; in any other mode
                        // whole column sets are listed.
                        if (this.table.CellLayoutMode == CellLayoutMode.UseColumns)
                        {
                            foreach (GridEXColumn column in this.table.Columns)
                            {
                                // A column qualifies when it is hidden and allowed in the field
                                // chooser. A column that has ShowWhenGrouped set and is currently
                                // grouped is left out, because the test needs either
                                // ShowWhenGrouped false or Group null.
                                if (!column.Visible && column.ShowInFieldChooser)
                                {
                                    if (!column.ShowWhenGrouped || column.Group == null)
                                    {
                                        this.totalRows++;
                                    }
                                }
                            }

                            GridEXColumn[] goodColumns = new GridEXColumn[this.totalRows];
                            int n = 0;
                            foreach (GridEXColumn column in this.table.Columns)
                            {
                                if (!column.Visible && column.ShowInFieldChooser)
                                {
                                    if (!column.ShowWhenGrouped || column.Group == null)
                                    {
                                        goodColumns[n] = column;
                                        n++;
                                    }
                                }
                            }
                            GridEXFormatStyle formatStyle = this.grid.GetHeaderFormatStyle(this.table);
                            switch (formatStyle.Appearance)
                            {
                                case Janus.Windows.GridEX.Appearance.Raised:
                                case Janus.Windows.GridEX.Appearance.Sunken:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Sunken;
                                    break;
                                case Janus.Windows.GridEX.Appearance.RaisedLight:
                                case Janus.Windows.GridEX.Appearance.SunkenLight:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.SunkenLight3D;
                                    break;
                                default:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
                                    break;
                            }

                            // Declare the layout columns.
                            this.rowHeight = this.GetRowHeight();
                            this.layoutColumns = new LayoutRowInfo(LayoutRowType.ColumnHeader, this.table);
                            {
                                int top = ClientRectangle.Top;
                                int width = ClientRectangle.Width;
                                // This uses the same layout as the design-mode branch: one
                                // full-width row of rowHeight per entry from scroll onward.
                                for (int i = this.scroll; i < goodColumns.Length; i++)
                                {
                                    GridEXColumn column = goodColumns[i];

                                    LayoutItem row = new LayoutItem(LayoutItemType.ColumnHeader, this.layoutColumns, column);
                                    row.Bounds = new Rectangle(0, top, width, this.rowHeight);
                                    top += this.rowHeight;
                                    this.layoutColumns.Items.Add(row);
                                }
                            }
                        }
                        else // Column Set Mode.
                        {
                            // A column set qualifies when it is hidden and has ShowInFieldChooser
                            // set. Unlike the column test, no grouping check applies.
                            foreach (GridEXColumnSet columnSet in this.table.ColumnSets)
                            {
                                if (!columnSet.Visible && columnSet.ShowInFieldChooser)
                                    this.totalRows++;
                            }

                            GridEXColumnSet[] goodColumns = new GridEXColumnSet[this.totalRows];
                            int n = 0;
                            foreach (GridEXColumnSet columnSet in this.table.ColumnSets)
                            {
                                if (!columnSet.Visible && columnSet.ShowInFieldChooser)
                                {
                                    goodColumns[n] = columnSet;
                                    n++;
                                }
                            }
                            GridEXFormatStyle formatStyle = this.grid.GetHeaderFormatStyle(this.table);
                            switch (formatStyle.Appearance)
                            {
                                case Janus.Windows.GridEX.Appearance.Raised:
                                case Janus.Windows.GridEX.Appearance.Sunken:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Sunken;
                                    break;
                                case Janus.Windows.GridEX.Appearance.RaisedLight:
                                case Janus.Windows.GridEX.Appearance.SunkenLight:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.SunkenLight3D;
                                    break;
                                default:
                                    this.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
                                    break;
                            }

                            // Declare the layout columns.
                            this.rowHeight = this.GetRowHeight();
                            this.layoutColumns = new LayoutRowInfo(LayoutRowType.ColumnHeader, this.table);
                            {
                                int top = ClientRectangle.Top;
                                int width = ClientRectangle.Width;
                                for (int i = this.scroll; i < goodColumns.Length; i++)
                                {
                                    GridEXColumnSet columnSet = goodColumns[i];

                                    // Column-set rows carry no column. The set is stored in
                                    // ColumnSet and the type is ColumnSetHeader, which is how
                                    // OnDoubleClick tells them apart from column rows.
                                    LayoutItem row = new LayoutItem(LayoutItemType.ColumnSetHeader, this.layoutColumns, null);
                                    row.ColumnSet = columnSet;
                                    row.Bounds = new Rectangle(0, top, width, this.rowHeight);
                                    top += this.rowHeight;
                                    this.layoutColumns.Items.Add(row);
                                }
                            }
                        }
                    }
                }
                // The rows are offset by the border width so they sit inside the border. The
                // height ignores totalRows, so the list is always maxVisibleRows tall even with
                // fewer entries. With 12 entries and 8 visible rows the scroll bar is shown and
                // ScrollTo caps the offset at 4. When the height actually changes, OnResize
                // re-enters UpdateTable once; that nested call sets the same height, so it stops
                // there.
                if (this.layoutColumns != null && this.maxVisibleRows >= 0)
                {
                    this.layoutColumns.Location = new Point(this.BorderWidth, this.BorderWidth);
                    int height = this.BorderWidth * 2;
                    this.Height = height + this.rowHeight * this.maxVisibleRows;
                    this.SetVerticalScrollRange(0, this.totalRows - 1, this.maxVisibleRows - 1, this.scroll);
                    base.ShowVerticalScrollBar(this.totalRows > this.maxVisibleRows);
                }
                this.Invalidate();
            }
            else
            {
                // Without a grid the layout is discarded. OnPaint and the mouse handlers check
                // grid before they touch layoutColumns.
                this.layoutColumns = null;
            }
        }

        /// <summary>
        /// Handles the ScrollBarScroll event.
        /// </summary>
        protected internal override void OnScrollBarScroll(int scrollCode)
        {
            // Only small increments and decrements, such as arrow clicks, move the list; they take
            // the value the scroll bar already holds. All other scroll codes fall through
            // unhandled.
            switch ((ScrollEventType)scrollCode)
            {
                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                    this.ScrollTo(base.VerticalScrollBar.Value);
                    return;
            }
        }

        /// <summary>
        /// Paints the list rows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is filled before the grid check, so an empty or detached list still
            // shows the window colour.
            e.Graphics.FillRectangle(this.BackgroundBrush, this.ClientRectangle);

            if (this.grid != null && this.table != null)
            {
                // The header style is fetched once per paint, each row is passed to the grid's a
                // method with its bounds as both rectangles, and the style is disposed after the
                // loop. The border is drawn last so it lies over the rows.
                this.grid.p();
                GridEXFormatStyle formatStyle = this.grid.GetHeaderFormatStyle(this.table);
                foreach (LayoutItem row in this.layoutColumns.Items)
                {
                    this.grid.a(e.Graphics, row, formatStyle, row.Bounds, row.Bounds);
                }
                formatStyle.Dispose();

                base.DrawBorder(e.Graphics);
            }
        }
        /// <summary>
        /// Handles the OnVisibleChanged event.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Rebuilding when visibility changes lets the list pick up columns that were hidden or
            // shown while it was not visible.
            base.OnVisibleChanged(e);
            UpdateTable();
        }

        /// <summary>
        /// Gets the scroll value.
        /// </summary>
        public int ScrollPosition
        {
            get
            {
                return this.scroll;
            }
        }

        /// <summary>
        /// Scrolls the list.
        /// </summary>
        public void ScrollTo(int value)
        {
            // Clamps the value to the range from 0 to totalRows minus maxVisibleRows. The upper
            // check runs first, so a negative limit, from fewer entries than rows, ends at 0. For
            // example, with 5 entries and 8 rows the limit is -3, which becomes 0; with 12 entries
            // a request of 10 becomes 4.
            if (value > this.totalRows - this.maxVisibleRows)
            {
                value = this.totalRows - this.maxVisibleRows;
            }

            if (value < 0)
            {
                value = 0;
            }

            if (value != this.scroll)
            {
                // scroll is set before UpdateTable because the rebuild lays rows out from it and
                // passes it to the scroll range. The scroll bar's value is set afterwards to
                // match.
                this.scroll = value;
                this.UpdateTable();
                base.VerticalScrollBar.Value = this.scroll;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handle the OnResize event.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The rebuild runs before the base handler, so the row widths already follow the new
            // client width when Resize is raised.
            this.UpdateTable();
            base.OnResize(e);
        }

        /// <summary>
        /// Gets the row height based on table setting and a nonexcessive value.
        /// </summary>
        private int GetRowHeight()
        {
            // Returns 0 during or after disposal, because CreateGraphics cannot be used on a
            // disposed control.
            if (this.IsDisposed || this.Disposing)
                return 0;

            GridEXFormatStyle style = this.grid.GetHeaderFormatStyle(this.table);
            Graphics graphics = this.CreateGraphics();
            // The height is the rounded header font height times HeaderLines plus 2, raised to at
            // least the image height plus 2, and then 2 more is added. For example, a font height
            // of 13.6 becomes 14; with one line that gives 16; a 16-pixel image raises it to 18;
            // the final result is 20.
            int height = JNSCK.RoundToInt(style.GetFont(this.grid.Font).GetHeight(graphics)) * this.table.HeaderLines + 2;
            if (height < this.grid.ImageSize.Height + 2)
                height = this.grid.ImageSize.Height + 2;

            // Make it taller.
            height += 2;
            graphics.Dispose();
            graphics = null;

            return height;
        }

        /// <summary>
        /// The row drawn as pressed. The old row's Pressed flag is cleared first, and pressing a
        /// row clears the hot row, so no row is shown as both hot and pressed.
        /// </summary>
        private LayoutItem Column
        {
            get
            {
                return this.pressedItem;
            }
            set
            {
                if (value != this.pressedItem)
                {
                    if (this.pressedItem != null)
                        this.pressedItem.Pressed = false;

                    this.pressedItem = value;
                    if (this.pressedItem != null)
                    {
                        this.Hilite = null;
                        this.pressedItem.Pressed = true;
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Only one row is hot at a time. The control repaints only when the hot row changes, so
        /// mouse moves within one row cause no repaint.
        /// </summary>
        private LayoutItem Hilite
        {
            get
            {
                return this.highLitedItem;
            }
            set
            {
                if (value != this.highLitedItem)
                {
                    if (this.highLitedItem != null)
                        this.highLitedItem.Hot = false;

                    this.highLitedItem = value;
                    if (this.highLitedItem != null)
                        this.highLitedItem.Hot = true;
                    this.Invalidate();
                }
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // EventArgs carries no position, so the cursor position is read and converted to
            // client coordinates.
            Point p = Cursor.Position;
            p = this.PointToClient(p);

            if (this.layoutColumns != null && this.grid != null)
            {
                foreach (LayoutItem row in this.layoutColumns.Items)
                {
                    Rectangle r = row.GetBounds();

                    if (r.Contains(p.X, p.Y))
                    {
                        // In design mode the hit row is left as it is and nothing is rebuilt.
                        if (this.showColumnSet)
                        {
                            break;
                        }
                        else
                        {
                            if (row.Column != null)
                            {
                                // Showing the column also makes the grid scroll it into view on
                                // the current row. A column set is only made visible.
                                row.Column.Visible = true;
                                this.grid.EnsureVisible(this.grid.Row, row.Column);
                            }
                            else if (row.ColumnSet != null)
                            {
                                row.ColumnSet.Visible = true;
                            }
                        }
                        // Because the entry is now visible, the rebuild drops it from the list,
                        // and Update repaints at once rather than waiting for the message queue.
                        this.UpdateTable();
                        this.Update();
                        break;
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The second press of a double-click only sets the flag and returns, so it starts no
            // second drag or click before OnDoubleClick runs.
            if (e.Clicks == 2)
            {
                this.isDoubleClicking = true;
                return;
            }

            // Hit test
            if (this.layoutColumns != null && this.grid != null)
            {
                foreach (LayoutItem row in this.layoutColumns.Items)
                {
                    Rectangle r = row.GetBounds();

                    if (r.Contains(e.X, e.Y))
                    {
                        // The pressed look is painted at once, before the drag or design click
                        // starts. The offsets passed are relative to the row's top-left corner;
                        // for example, a row at y=40 clicked at y=47 gives an offset of 7.
                        this.Column = row;
                        this.Update();

                        if (this.showColumnSet)
                        {
                            this.designSurface.FireClickColumnView(row, e.X - r.X, e.Y - r.Y);
                            break;
                        }

                        this.grid.BeginDragItem(row, e.X - r.X, e.Y - r.Y);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the OnMouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The value stays null when the pointer is over no row, which clears any hot row.
            LayoutItem highLite = null;
            if (this.layoutColumns != null && this.grid != null)
            {
                Rectangle r;
                foreach (LayoutItem row in this.layoutColumns.Items)
                {
                    r = row.GetBounds();
                    if (r.Contains(e.X, e.Y))
                    {
                        highLite = row;
                        break;
                    }
                }
            }
            this.Hilite = highLite;
        }

        /// <summary>
        /// Handle the OnMouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any mouse release clears the pressed row and the double-click flag.
            this.Column = null;
            if (this.isDoubleClicking)
            {
                this.isDoubleClicking = false;
            }
        }

        /// <summary>
        /// Handle the OnMouseLeave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control removes the hot look, since no further mouse moves arrive to
            // clear it.
            this.Hilite = null;
        }

        /// <summary>
        /// Clears the pressed item.
        /// </summary>
        internal void ResetPressedItem()
        {
            // Clears the pressed look without a mouse-up, through the same setter, so the row is
            // repainted.
            this.Column = null;
        }

        /// <summary>
        /// Set on the second press of a double-click and cleared on mouse-up.
        /// </summary>
        private bool isDoubleClicking = true;

        /// <summary>
        /// The rows laid out from the current scroll offset. It is null when there is no grid.
        /// </summary>
        private LayoutRowInfo layoutColumns;

        /// <summary>
        /// The index of the first entry that gets a row. ScrollTo keeps it between 0 and totalRows
        /// minus maxVisibleRows.
        /// </summary>
        private int scroll = 0;

        private LayoutItem pressedItem = null;
        private LayoutItem highLitedItem = null;
    }
}
