/*
 * Renders one grid table as a div and works out the pixel widths and client-side features its rows
 * need. The width properties build on each other: ColumnsWidth sums the row header, the
 * preview-row expander and the visible columns or column sets, RowWidth adds the child-table
 * expander, and GroupedRowWidth adds group indents. ResetLayout and PrepareRender rebuild styles
 * and recurse into child tables. A nested table, one whose Grid.ParentTable is set, shares the
 * root's script builder and writes no wrapper tag or contents here. IsNonDataRow and
 * IsRecordLevelRow classify rows by their type and their parent's type.
 */
namespace Janus.Web.GridEX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Printing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Janus.Web.GridEX.Internal;
    using Janus.Web.GridEX.EditControls;
    
    internal partial class GridEXTableControl : WebControl, INamingContainer
    {
        /// <summary>
        /// Owning table, set once in the constructor; Grid and Table both resolve through it.
        /// </summary>
        private GridEXTable tableOwner;
        
        private GridEXRow currentRow;
        
        /// <summary>
        /// Created on first use by Popup and disposed in Dispose.
        /// </summary>
        private CalendarPicker popup;
        
        private Hashtable values;
        
        /// <summary>
        /// Filled only when this is the root table; nested tables hand out the root's builder
        /// through ScriptBuilder instead.
        /// </summary>
        private StringBuilder scriptBuilder;
        
        /// <summary>
        /// The four width caches use -1 to mean not yet computed, and each is filled by the
        /// property of the same name.
        /// </summary>
        internal int groupedRowWidth = -1;
        
        internal int columnsWidth = -1;
        
        internal int rowWidth = -1;
        
        internal int totalWidth = -1;
        
        /// <summary>
        /// Set back to zero at the start of every PrepareRender.
        /// </summary>
        internal int counter;
        
        internal bool scrollVertically = false;
        
        /// <summary>
        /// Both caches are dropped in ResetLayout so they are rebuilt for the new layout.
        /// </summary>
        internal SortedList primaryCache;
        
        internal SortedList secondaryCache;
        
        private Hashtable lookupTable;

        internal bool stateFlag;

        /// <summary>
        /// The base constructor makes the control render as a div element.
        /// </summary>
        public GridEXTableControl(GridEXTable tableOwner): base(System.Web.UI.HtmlTextWriterTag.Div)
        {
            this.tableOwner = tableOwner;
        }
        
        public override void Dispose()
        {
            // The field is cleared after disposal, so a later Popup access creates a new picker
            // rather than returning the disposed one.
            if (popup != null) {
                popup.Dispose();
            }
            
            popup = null;
            base.Dispose();
        }
        
        internal GridEX Grid
        {
            get
            {
                return this.tableOwner.GridEX;
            }
        }
        
        internal Hashtable Values
        {
            get
            {
                // Created lazily, so a control that never stores values never allocates the table.
                if (values == null) {
                    values = new Hashtable();
                }
                
                return values;
            }
        }

        internal GridEXTable Table
        {
            get
            {
                return this.tableOwner;
            }
        }
        
        internal string ClientObjectScript
        {
            get
            {
                // Builds a script expression that reads the grid property of the element whose id
                // is the grid name, so a grid named G1 gives document.getElementById('G1').grid.
                return String.Format("document.getElementById(\'{0}\').grid", this.Grid.Name);
            }
        }
        
        internal int ParentIndent
        {
            get
            {
                // A root grid has no parent table and returns 0.
                int num = 0;
                // Adds the parent table's group indents, its row header width and the grid indent,
                // then the parent's own ParentIndent, so the total grows with nesting depth. A
                // parent with 2 groups at 20px, row headers of 15px, a 10px indent and no parent
                // of its own gives 40 + 15 + 10 + 0 = 65.
                if (this.Grid.ParentTable != null) {
                    
                    if ((this.Grid.ParentTable.Groups.Count > 0)) {
                        num = (num + (this.Grid.ParentTable.Groups.Count * GridEXHelper.toPixels(this.Grid.GroupIndent)));
                    }
                    
                    if ((this.Grid.ParentTable.ResolveRowHeaders() == InheritableBoolean.True)) {
                        num = (num + GridEXHelper.toPixels(this.Grid.ParentTable.RowHeaderWidth));
                    }
                    
                    num = (num + GridEXHelper.toPixels(this.Grid.Indent));
                    num = (num + this.Grid.ParentTable.HI().ParentIndent);
                }
                
                return num;
            }
        }
        
        internal int GroupedRowWidth
        {
            get
            {
                if (this.groupedRowWidth == -1) {
                    int num = 0;
                    num = (num + this.RowWidth);
                    // Standard group rows indent once per group; other styles leave one indent
                    // out. With RowWidth 300, 3 groups and a 20px indent, Standard gives 360 and
                    // any other style 340.
                    if ((this.Grid.Groups.Count > 0)) {
                        
                        if ((this.Grid.GroupRowVisualStyle == GroupRowVisualStyle.Standard)) {
                            num = (num + (this.Grid.Groups.Count * GridEXHelper.toPixels(this.Grid.GroupIndent)));
                        }
                        else {
                            num = (num + ((this.Grid.Groups.Count - 1) * GridEXHelper.toPixels(this.Grid.GroupIndent)));
                        }
                    }
                    
                    // Cached even when the sum is 0, unlike ColumnsWidth and RowWidth.
                    this.groupedRowWidth = num;
                }
                
                return this.groupedRowWidth;
            }
        }
        
        internal int ColumnsWidth
        {
            get
            {
                if (this.columnsWidth == -1) {
                    int num = 0;
                    if ((this.GetRowHeaders() == InheritableBoolean.True)) {
                        num = (num + GridEXHelper.toPixels(this.Grid.RowHeaderWidth));
                    }
                    
                    // Expandable preview rows add a fixed 18px column.
                    if (this.Grid.PreviewRow && this.Grid.ExpandablePreviewRows) {
                        num = (num + 18);
                    }
                    
                    // A column set layout sums the widths of the visible sets instead of the
                    // visible columns.
                    if (this.HasColumnSetLayout()) {
                        foreach (GridEXColumnSet cSet in this.Table.ColumnSets.PRIVGETITEMS()) {
                            if (cSet.Visible) {
                                num = (num + cSet.ColumnSetWidth);
                            }
                        }
                    }
                    else {
                        bool FirstTime = true;
                        // Visible columns are summed in SortedColumns order, each through
                        // GetWidthInTable(-1, false).
                        foreach (GridEXColumn col in this.Table.Columns.SortedColumns) {
                            if (col.Visible) {
                                num = (num + col.GetWidthInTable(-1, false));
                                
                                if (FirstTime) {
                                    FirstTime = false;
                                }
                            }
                        }
                    }
                    
                    // Only a non-negative sum is cached; a negative one leaves -1 and is
                    // recomputed on the next read.
                    if (num >= 0) {
                        this.columnsWidth = num;
                    }
                }
                
                return this.columnsWidth;
            }
        }
        
        internal int RowWidth
        {
            get
            {
                if (this.rowWidth == -1) {
                    int num = this.ColumnsWidth;
                    // A hierarchical grid using child tables with at least one child table adds an
                    // 18px expander.
                    if ((this.Grid.Hierarchical && (this.Grid.HierarchicalMode == HierarchicalMode.UseChildTables) && (this.Grid.ChildTables.Count > 0))) {
                        num = (num + 18);
                    }
                    
                    // A zero width is not cached, so a table with no visible columns recomputes on
                    // every read.
                    if (num > 0) {
                        this.rowWidth = num;
                    }
                }
                
                return this.rowWidth;
            }
        }
        
        internal CalendarPicker Popup
        {
            get
            {
                if (popup == null) {
                    // The picker comes from the grid's GetDefaultHelper the first time it is
                    // needed.
                    popup = this.Grid.GetDefaultHelper();
                }
                
                return popup;
            }
        }

        internal GridEXRow CurrentRow
        {
            get
            {
                return this.currentRow;
            }
            set
            {
                this.currentRow = value;
            }
        }
        
        internal StringBuilder ScriptBuilder
        {
            get
            {
                // Only the root table owns a builder; nested tables walk up the parent chain, so
                // script from every level lands in one builder.
                if (this.Grid.ParentTable == null) {
                    if (this.scriptBuilder == null) {
                        this.scriptBuilder = new StringBuilder();                }

                    return this.scriptBuilder;
                }
                else {
                    return this.Grid.ParentTable.HI().ScriptBuilder;
                }
            }
        }

        internal void RaisePreRender(EventArgs e)
        {
            // Lets internal callers run the protected OnPreRender.
            this.OnPreRender(e);
        }
        
        internal void ResetLayout()
        {
            // Both caches are dropped before the styles are cleared and rebuilt, and then every
            // child table is reset in turn.
            this.secondaryCache = null;
            this.primaryCache = null;
            this.Reset();
            this.ClearStyleClasses();
            this.ClearStyles();
            this.PrepareStyles();
            foreach (GridEXTable t in this.ChildTable.ChildTables) {
                t.HI().ResetLayout();
            }
        }
        
        internal void PrepareRender()
        {
            this.counter = 0;
            // The feature keys are set only when rows use client script; the style rebuild and
            // recursion at the end run either way.
            if (this.RowsUseClientScript()) {
                
                // Editor features are looked for when the grid is editing, or on the root table
                // when it has a filter row.
                if (this.Grid.IsEditing() || ((this.Grid.ParentTable == null) && (this.Grid.FilterRow != null))) {
                    foreach (GridEXColumn col in this.ChildTable.Columns) {
                        // Matches visible single-pass text boxes, filter edit type 2 on the root
                        // table, or filter edit type 12 at any level.
                        if (col.Visible && (((col.EditType == EditType.TextBox)
                                    && !col.NeedsTwoPasses)
                                    || (((this.Grid.ParentTable == null)
                                    && (col.ClientFilterEditType == 2))
                                    || (col.ClientFilterEditType == 12)))) {
                            
                            // A password character without word wrap wins over the plain and
                            // multi-line editor keys.
                            if ((col.PasswordChar != 0) && !col.WordWrap) {
                                this.Grid.HE()["ShowPasswordings"] = 1;
                            }
                            else {
                                if (!col.NeedsTwoPasses) {
                                    this.Grid.HE()["ShowEditings"] = 1;
                                }
                                else {
                                    this.Grid.HE()["ShowMultiLineEditings"] = 1;
                                }
                            }
                        }
                        else if ((col.Visible && (col.EditType == EditType.TextBox) && col.NeedsTwoPasses)) {
                            this.Grid.HE()["ShowMultiLineEditings"] = 1;
                        }
                        
                        // Drop-downs are switched on only when Grid.x() is false and the column
                        // has a DropDown; typing is allowed only for MultiColumnCombo or filter
                        // edit type 17.
                        if ((col.Visible && !this.Grid.x() && (col.DropDown != null))) {
                            if (((col.EditType == EditType.MultiColumnDropDown) || (col.EditType == EditType.MultiColumnCombo) || ((this.Grid.ParentTable == null) && (col.ClientFilterEditType == 17)) || (col.ClientFilterEditType == 18))) {
                                col.DropDown.Visible = true;
                                col.DropDown.DropDownEnabled = true;
                                if ((col.EditType == EditType.MultiColumnCombo || col.ClientFilterEditType == 17)) {
                                    col.DropDown.AllowTyping = true;
                                }
                            }
                        }
                        
                        // Calendar drop-downs, calendar combos and filter edit types 13 and 14 on
                        // the root table all make the shared popup visible.
                        if ((col.Visible && ((col.EditType == EditType.CalendarDropDown) || ((this.Grid.ParentTable == null) && (col.ClientFilterEditType == 13))))) {
                            this.Popup.Visible = true;
                        }
                        else {
                            if ((col.Visible && ((col.EditType == EditType.CalendarCombo) || ((this.Grid.ParentTable == null) && (col.ClientFilterEditType == 14))))) {
                                this.Popup.Visible = true;
                            }
                        }
                        
                        // Checked once per column inside the loop, so the key is set whenever row
                        // headers are on and the loop runs at least once.
                        if ((this.GetRowHeaders() == InheritableBoolean.True)) {
                            this.Grid.HE()["ShowProgressiveSearchFocuses"] = 1;
                        }
                    }
                }
                
                if ((this.GetRowHeaders() == InheritableBoolean.True)) {
                    this.Grid.HE()["ShowFocusRectangles"] = 1;
                }
            }
            
            // Runs after the feature keys are set, then prepares each child table recursively.
            this.Reset();
            this.ClearStyleClasses();
            this.ClearStyles();
            this.PrepareStyles();
            foreach (GridEXTable t in this.ChildTable.ChildTables) {
                t.HI().PrepareRender();
            }
        }
        
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }
        
        public override void RenderBeginTag(HtmlTextWriter output)
        {
            // Only the root table writes the opening div; nested tables write no wrapper of their
            // own.
            if (this.Grid.ParentTable == null) {
                // The div floats left in callback mode outside design mode, when both Grid.T and
                // Grid.S are false.
                if (!this.Grid.IsDesignMode() && (this.Grid.OperationMode == OperationMode.CallBack) && !this.Grid.T && !this.Grid.S) {
                    output.AddStyleAttribute("float", "left");
                }
                
                output.AddAttribute(HtmlTextWriterAttribute.Name, this.Grid.Name);
                // Overflow is set only when columns are not auto-resized. With no width set, only
                // IE gets overflow auto. With a width and a visible bottom-fixed total row, IE
                // gets separate X and Y overflow and other browsers get plain overflow. With a
                // width and no such total row, every browser gets overflow auto.
                if (!this.Grid.ColumnAutoResize) {
                    
                    if (this.Grid.Width.IsEmpty) {
                        if (this.Grid.IsIE) {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
                        }
                    }
                    else {
                        if ((this.Grid.RootTable.IsTotalRowVisible() && (this.Grid.TotalRowPosition == TotalRowPosition.BottomFixed))) {
                            if (!this.Grid.IsIE) {
                                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
                            }
                            else {
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
                                output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "auto");
                            }
                        }
                        else {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
                        }
                    }
                }
                
                base.RenderBeginTag(output);
            }
        }
        
        public override void RenderEndTag(HtmlTextWriter output)
        {
            // Matches RenderBeginTag, so only the root table closes the div.
            if (this.Grid.ParentTable == null) {
                base.RenderEndTag(output);
            }
            
            // When Grid.x() is true, the grid is treated as a GridEXDropDown, and a
            // CheckedComboBox attached to it renders its buttons after the div.
            if (this.Grid.x()) {
                GridEXDropDown ddwn = this.Grid as GridEXDropDown;
                if ((ddwn.Combo != null) && (ddwn.Combo is CheckedComboBox)) {
                    CheckedComboBox cddwn = ddwn.Combo as CheckedComboBox;
                    cddwn.RenderButtons(output);
                }
            }
        }
        
        protected override void RenderContents(HtmlTextWriter output)
        {
            try {
                // Nested tables render nothing here. The root renders headers, then top fixed rows
                // unless Grid.x() is true, then the records and finally the bottom fixed total
                // row.
                if ((this.Grid.ParentTable == null)) {
                    this.RenderHeaders(output, null, true);
                    if ((this.Grid.x() == false)) {
                        this.RenderTopFixedRows(output);
                    }
                    
                    this.RenderRecords(output);
                    this.RenderBottomFixedTotalRow(output);
                }
            }
            catch (Exception ex) {
                // Rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }
        
        internal bool IsNonDataRow(GridEXRow row)
        {
            // A null row counts as non-data. Group header, new record, filter and total rows are
            // non-data too, and every other type, Record included, returns false.
            if (row == null) {
                return true;
            }
            
            if (row.RowType == RowType.GroupHeader) {
                return true;
            }
            
            if (row.RowType == RowType.NewRecord) {
                return true;
            }
            
            if (row.RowType == RowType.FilterRow) {
                return true;
            }
            
            if (row.RowType == RowType.TotalRow) {
                return true;
            }
            
            return false;
        }
        
        private bool IsRecordLevelRow(GridEXRow row)
        {
            // A null row is not record-level.
            if (row == null) {
                return false;
            }
            
            if (row.RowType == RowType.Record) {
                // A Record is record-level at the top, under another Record or under a group
                // header.
                if ((row.ParentRow == null || (row.ParentRow.RowType == RowType.Record))) {
                    return true;
                }
            }
            
            if ((row.RowType == RowType.Record) && (row.ParentRow != null) && (row.ParentRow.RowType == RowType.GroupHeader)) {
                return true;
            }
            
            // Group header, new record and total rows count only when their direct parent is a
            // Record, so a group header nested under another group header returns false.
            if ((row.RowType == RowType.GroupHeader) && (row.ParentRow != null) && (row.ParentRow.RowType == RowType.Record)) {
                return true;
            }
            
            if ((row.RowType == RowType.NewRecord) && (row.ParentRow != null) && (row.ParentRow.RowType == RowType.Record)) {
                return true;
            }
            
            if ((row.RowType == RowType.TotalRow) && (row.ParentRow != null) && (row.ParentRow.RowType == RowType.Record)) {
                return true;
            }
            
            return false;
        }
    }
}
