/*
 * Holds part of the GridEX control: the settings for headers, grouping, editing, grid lines,
 * blending, focus and keys, plus queries about where a cell lies and whether it shows. Most
 * InheritableBoolean and enum setters reject undefined values, often turn Default into a concrete
 * value, store the result in a private field, and then call Relayout() or Invalidate() so the change is
 * drawn. Internal helpers such as ShowsRowHeaders turn each stored setting into a plain bool for
 * the rest of the control. Some settings, such as AllowAddNew, GroupTotals, GroupMode and
 * NewRowPosition, are not stored here at all but forwarded to dataSourceManager through JNSEB.a conversions. The
 * cell queries first call t() until layoutCurrent is set, then find the row's layout item and map its
 * rectangle with a(...) before comparing it with ClientRectangle.
 */
namespace Janus.Windows.GridEX
{
    using global::Janus.Data;

    using global::Janus.Windows.Common;
    using global::Janus.Windows.Common.Layouts;
    using global::Janus.Windows.GridEX.Data;
    using global::Janus.Windows.GridEX.Internal;

    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;

    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        // Properties
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(BindableSupport.No)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Only forwards to the base Text; the attributes above hide it from the property grid,
            // from designer serialization and from data binding.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// Setting Default stores False, so after any set hideColumnsWhenGrouped holds only True or False; Relayout() runs on
        /// every accepted set, even when the value is unchanged.
        /// </summary>
        [Description("Indicates whether columns are hidden when grouping by them.")]
        [DefaultValue(InheritableBoolean.False)]
        [Category("Behavior")]
        public InheritableBoolean HideColumnsWhenGrouped
        {
            get
            {
                return this.hideColumnsWhenGrouped;
            }
            set
            {
                // Enum.IsDefined rejects out-of-range casts such as (InheritableBoolean)42 before
                // anything is stored, and the same check guards the other enum setters below.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.False;
                    }
                    this.hideColumnsWhenGrouped = value;
                    this.Relayout();
                }
            }
        }
        /// <summary>
        /// Only True counts; False and any other stored value both give false.
        /// </summary>
        internal bool HidesColumnsWhenGrouped()
        {
            InheritableBoolean setting = this.hideColumnsWhenGrouped;
            if (setting == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same rules as HideColumnsWhenGrouped, but no Relayout() or Invalidate() call follows the store,
        /// so nothing is redrawn.
        /// </summary>
        [DefaultValue(InheritableBoolean.False)]
        [Category("Behavior")]
        [Description("Indicates whether columns are hidden when the user drops them outside the control.")]
        public InheritableBoolean AllowRemoveColumns
        {
            get
            {
                return this.allowRemoveColumns;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.False;
                    }
                    this.allowRemoveColumns = value;
                }
            }
        }
        /// <summary>
        /// True alone enables removal; every other stored value disables it.
        /// </summary>
        internal bool AllowsRemoveColumns()
        {
            InheritableBoolean setting = this.allowRemoveColumns;
            if (setting == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Not kept in a field here: the getter and setter convert between InheritableBoolean and
        /// the bool AllowAddNew on dataSourceManager through JNSEB.a, passing false as the second argument when
        /// setting.
        /// </summary>
        [Category("Edit")]
        [DefaultValue(InheritableBoolean.False)]
        [Description("Indicates whether the user can add rows.")]
        public InheritableBoolean AllowAddNew
        {
            get
            {
                return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.dataSourceManager.AllowAddNew);
            }
            set
            {
                this.dataSourceManager.AllowAddNew = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value, false);
            }
        }
        /// <summary>
        /// Reads the bool straight from dataSourceManager, with no InheritableBoolean mapping in between.
        /// </summary>
        internal bool AllowsAddNew()
        {
            return this.dataSourceManager.AllowAddNew;
        }
        /// <summary>
        /// Unlike most settings here, Default is stored as given and ShowsRowHeaders later treats
        /// it as false. An unchanged value does nothing; on a change each table in tablesValue gets needsLayout set,
        /// but only when columnAutoResize is true and tablesValue exists, and Relayout() then runs.
        /// </summary>
        [DefaultValue(InheritableBoolean.False)]
        [Description("Determines whether row headers are shown.")]
        [Category("Table View")]
        public InheritableBoolean RowHeaders
        {
            get
            {
                return this.rowHeaders;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (this.rowHeaders != value)
                    {
                        this.rowHeaders = value;
                        if (this.columnAutoResize && this.tablesValue != null)
                        {
                            foreach (GridEXTable table in this.tablesValue)
                            {
                                table.needsLayout = true;
                            }
                        }
                        this.Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Only True shows row headers; False and Default both hide them.
        /// </summary>
        internal bool ShowsRowHeaders()
        {
            InheritableBoolean setting = this.rowHeaders;
            if (setting == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Default becomes False; the store is skipped when the value is unchanged, and no repaint
        /// is requested either way.
        /// </summary>
        [DefaultValue(InheritableBoolean.False)]
        [Category("Edit")]
        [Description("Indicates whether the user can delete rows.")]
        public InheritableBoolean AllowDelete
        {
            get
            {
                return this.allowDelete;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.False;
                    }
                    if (this.allowDelete != value)
                    {
                        this.allowDelete = value;
                    }
                }
            }
        }
        /// <summary>
        /// True alone permits deleting rows.
        /// </summary>
        internal bool AllowsDelete()
        {
            InheritableBoolean setting = this.allowDelete;
            if (setting == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Default becomes True. An unchanged value does nothing, and turning editing on never
        /// calls UpdateData().
        /// </summary>
        [Description("Indicates whether the user can edit rows.")]
        [DefaultValue(InheritableBoolean.True)]
        [Category("Edit")]
        public InheritableBoolean AllowEdit
        {
            get
            {
                return this.allowEdit;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.True;
                    }
                    if (this.allowEdit != value)
                    {
                        // Turning editing off first commits through UpdateData(); if that returns
                        // false the setter throws InvalidOperationException and allowEdit keeps its old
                        // value, so a caller setting False must be ready to catch it.
                        if (value == InheritableBoolean.False && !this.UpdateData())
                        {
                            throw new InvalidOperationException();
                        }
                        this.allowEdit = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Forwarded to the object returned by aS(); this class keeps no copy of the flag.
        /// </summary>
        [DefaultValue(false)]
        [Description("Determines whether the user can group rows in a table using a column from one of its child tables.")]
        public bool AllowChildTableGroups
        {
            get
            {
                return this.aS().AllowChildTableGroups;
            }
            set
            {
                this.aS().AllowChildTableGroups = value;
            }
        }
        /// <summary>
        /// Only False disables editing, so True and Default both allow it.
        /// </summary>
        internal bool AllowsEdit()
        {
            InheritableBoolean setting = this.allowEdit;
            if (setting == InheritableBoolean.False)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Default becomes True; Relayout() runs only when the stored value actually changes.
        /// </summary>
        [Category("Table View")]
        [DefaultValue(InheritableBoolean.True)]
        [Description("Indicates whether column headers are visible or hidden.")]
        public InheritableBoolean ColumnHeaders
        {
            get
            {
                return this.columnHeaders;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.True;
                    }
                    if (this.columnHeaders != value)
                    {
                        this.columnHeaders = value;
                        this.Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Only False hides column headers.
        /// </summary>
        internal bool ShowsColumnHeaders()
        {
            InheritableBoolean setting = this.columnHeaders;
            if (setting == InheritableBoolean.False)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same pattern as ColumnHeaders: Default is stored as True and Relayout() follows only a real
        /// change.
        /// </summary>
        [Description("Indicates whether column set headers are visible or hiddden.")]
        [DefaultValue(InheritableBoolean.True)]
        [Category("Table View")]
        public InheritableBoolean ColumnSetHeaders
        {
            get
            {
                return this.columnSetHeaders;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.True;
                    }
                    if (this.columnSetHeaders != value)
                    {
                        this.columnSetHeaders = value;
                        this.Relayout();
                    }
                }
            }
        }
        internal bool ShowsColumnSetHeaders()
        {
            InheritableBoolean setting = this.columnSetHeaders;
            if (setting == InheritableBoolean.False)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// No Default mapping here. On a change every table in tablesValue has ColumnSets.NumberNavigation() called; an
        /// unchanged value skips the loop.
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.ColumnSetNavigation.Row)]
        [Description("Determines the navigation mode in tables using column sets.")]
        [Category("Table View")]
        public ColumnSetNavigation ColumnSetNavigation
        {
            get
            {
                return this.columnSetNavigation;
            }
            set
            {
                if (!Enum.IsDefined(typeof(ColumnSetNavigation), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value != this.columnSetNavigation)
                    {
                        this.columnSetNavigation = value;
                        foreach (GridEXTable xtable in this.tablesValue)
                        {
                            xtable.ColumnSets.NumberNavigation();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When the bmo flag on controlStyle.Stylers.GridLines is set, or the object from controlStyle.Stylers.GridLines.a() exists, the
        /// colour comes from that object's a(GridColors.Gridline); gridLineColorValue, the value behind
        /// GridLineColor, is returned only when bmo is false and that object is null.
        /// </summary>
        internal Color GetGridLineColor()
        {
            if (this.controlStyle.Stylers.GridLines.UseThemes)
            {
                return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.Gridline);
            }
            else
            {
                if (this.controlStyle.Stylers.GridLines.ColorTable != null)
                {
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.Gridline);
                }
                return this.gridLineColorValue;
            }
        }
        /// <summary>
        /// Only fully opaque colours are accepted: Color.FromArgb(128, Color.Red) has A = 128 and
        /// throws ArgumentException, and so does Color.Transparent. An equal value skips the
        /// Invalidate() call.
        /// </summary>
        [Description("The color used to draw grid lines.")]
        [Category("Appearance")]
        public Color GridLineColor
        {
            get
            {
                return this.gridLineColorValue;
            }
            set
            {
                if (value.A != 255)
                {
                    throw new ArgumentException();
                }
                else
                {
                    if (!this.gridLineColorValue.Equals(value))
                    {
                        this.gridLineColorValue = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Goes through the setter, so the opaque check and the repaint on change both apply;
        /// ControlDark is the value ShouldSerializeGridLineColor compares against.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGridLineColor()
        {
            this.GridLineColor = SystemColors.ControlDark;
        }
        /// <summary>
        /// Windows Forms uses this with ResetGridLineColor to persist GridLineColor only when it
        /// differs from SystemColors.ControlDark.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGridLineColor()
        {
            return !this.gridLineColorValue.Equals(SystemColors.ControlDark);
        }
        /// <summary>
        /// Default is stored unchanged here and resolved later by GetEffectiveGridLines; a real
        /// change calls Relayout().
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.GridLines.Both)]
        [Category("Appearance")]
        [Description("Indicates how lines lines between cells are drawn.")]
        public GridLines GridLines
        {
            get
            {
                return this.gridLinesValue;
            }
            set
            {
                if (!Enum.IsDefined(typeof(GridLines), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (this.gridLinesValue != value)
                    {
                        this.gridLinesValue = value;
                        this.Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Maps Default to Both; every other value passes through as stored.
        /// </summary>
        internal GridLines GetDefaultOrGridEXGridLines()
        {
            if (this.gridLinesValue == Janus.Windows.GridEX.GridLines.Default)
            {
                return Janus.Windows.GridEX.GridLines.Both;
            }
            else
            {
                return this.gridLinesValue;
            }
        }
        /// <summary>
        /// Default becomes SmallDots; a change only calls Invalidate(), not Relayout().
        /// </summary>
        [Description("Determines how grid lines are drawn.")]
        [DefaultValue(Janus.Windows.GridEX.GridLineStyle.SmallDots)]
        [Category("Appearance")]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return this.gridLineStyleValue;
            }
            set
            {
                if (!Enum.IsDefined(typeof(GridLineStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == GridLineStyle.Default)
                    {
                        value = GridLineStyle.SmallDots;
                    }
                    if (this.gridLineStyleValue != value)
                    {
                        this.gridLineStyleValue = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Stored on dataSourceManager.GroupTotalRows through a JNSEB.a conversion in each direction; no field
        /// here holds it.
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.GroupTotals.Never)]
        [Description("Determines when group total rows should be shown.")]
        [Category("Table View")]
        public GroupTotals GroupTotals
        {
            get
            {
                return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.dataSourceManager.GroupTotalRows);
            }
            set
            {
                this.dataSourceManager.GroupTotalRows = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
            }
        }
        /// <summary>
        /// Stored on dataSourceManager.NewRowPosition through JNSEB.a conversions, like GroupTotals.
        /// </summary>
        [Description("Indicates whether the new row should appear as the last row or in top of rows.")]
        [DefaultValue(Janus.Windows.GridEX.NewRowPosition.TopRow)]
        [Category("Appearance")]
        public NewRowPosition NewRowPosition
        {
            get
            {
                return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.dataSourceManager.NewRowPosition);
            }
            set
            {
                this.dataSourceManager.NewRowPosition = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
            }
        }
        /// <summary>
        /// Reads through the NewRowPosition getter, so the dataSourceManager value is already converted; a Default
        /// result becomes TopRow and any other value is returned as is.
        /// </summary>
        internal NewRowPosition GetDefaultOrGridEXNewRowPosition()
        {
            if (this.NewRowPosition == NewRowPosition.Default)
            {
                return NewRowPosition.TopRow;
            }
            return this.NewRowPosition;
        }
        /// <summary>
        /// Default becomes True; Relayout() runs only on a real change.
        /// </summary>
        [Category("Table View")]
        [DefaultValue(InheritableBoolean.True)]
        [Description("Indicates whether column headers should be drawn again in a table when the previous record is from another table.")]
        public InheritableBoolean RepeatHeaders
        {
            get
            {
                return this.repeatHeadersValue;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default)
                    {
                        value = InheritableBoolean.True;
                    }
                    if (this.repeatHeadersValue != value)
                    {
                        this.repeatHeadersValue = value;
                        this.Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// False alone turns repeated headers off.
        /// </summary>
        internal bool RepeatsHeaders()
        {
            if (this.repeatHeadersValue == InheritableBoolean.False)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Unlike AllowAddNew, this setter checks the enum first and then converts with
        /// Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value, false) into dataSourceManager.TableTotalRows.
        /// </summary>
        [DefaultValue(InheritableBoolean.False)]
        [Category("Table View")]
        [Description("Indicates whether a total row should be displayed at the end of the list.")]
        public InheritableBoolean TotalRow
        {
            get
            {
                return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.dataSourceManager.TableTotalRows);
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                this.dataSourceManager.TableTotalRows = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value, false);
            }
        }
        /// <summary>
        /// Copies rowMap into an array and loops over the copy, so the loop does not rely on rowMap staying
        /// unchanged while the row calls run. Group footers and total rows get InvalidateTotals() and group
        /// headers get layoutDirty set. For example, a list holding only record rows changes nothing in the
        /// loop, and Relayout() is skipped.
        /// </summary>
        internal void RefreshSummaryRows()
        {
            bool updatedLayout = false;
            GridEXRow[] rows = new GridEXRow[this.rowMap.Count];
            int index = 0;
            foreach (GridEXRow row in this.rowMap)
            {
                rows[index] = row;
                index++;
            }
            foreach (GridEXRow row in rows)
            {
                if (row.RowType == RowType.GroupFooter || row.RowType == RowType.TotalRow)
                {
                    row.InvalidateTotals();
                    updatedLayout = true;
                }
                if (row.RowType == RowType.GroupHeader)
                {
                    row.layoutDirty = true;
                    updatedLayout = true;
                }
            }
            // rowMap.c() always runs, whether or not any summary or header row was seen.
            this.rowMap.c();
            if (updatedLayout)
            {
                this.Relayout();
            }
        }
        /// <summary>
        /// The getter reports currentGridEXRow.DataChanged for any row except the filter row; with no currentGridEXRow, or on the
        /// filter row, it is false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DataChanged
        {
            get
            {
                if (this.currentGridEXRow != null && this.currentGridEXRow.RowType != RowType.FilterRow)
                {
                    return this.currentGridEXRow.DataChanged;
                }
                return false;
            }
            // Does nothing when currentGridEXRow is null or the value already matches currentGridEXRow.DataChanged. Otherwise
            // editContainer.b(false) runs first if editContainer exists, and when clearing, tryEndEdit(false) can veto the change
            // by returning false, leaving the flag as it was.
            set
            {
                if (this.currentGridEXRow != null && value != this.currentGridEXRow.DataChanged)
                {
                    if (this.editContainer != null)
                    {
                        this.editContainer.b(false);
                    }
                    if (value == false && !this.tryEndEdit(value))
                    {
                        return;
                    }
                    // The flag is written before the new-record handling below, so that block runs
                    // with it already set to the new value.
                    this.currentGridEXRow.DataChanged = value;
                    if (!value)
                    {
                        // autoEdit is forced false for the length of this block and restored afterwards,
                        // whatever the row type.
                        bool oldState = this.autoEdit;
                        this.autoEdit = false;
                        // For a new-record row, clearing the flag also cancels the edit on currentGridEXRow.GetJanusRow()
                        // and calls SetRowAndSelect() with the row position read before the cancel; movingCurrencyManager is true
                        // only while this runs.
                        if (this.currentGridEXRow.RowType == RowType.NewRecord)
                        {
                            int oldRow = this.Row;
                            this.movingCurrencyManager = true;
                            this.currentGridEXRow.DataChanged = false;
                            this.currentGridEXRow.GetJanusRow().CancelEdit();
                            this.SetRowAndSelect(oldRow);
                            this.movingCurrencyManager = false;
                        }
                        this.autoEdit = oldState;
                    }
                    // Both paths end by passing currentGridEXRow to InvalidateRow() and calling RefreshSummaryRows, so
                    // footer, total and group header rows are updated after the flag changes.
                    this.InvalidateRow(this.currentGridEXRow);
                    this.RefreshSummaryRows();
                }
            }
        }
        /// <summary>
        /// Reads and writes the same BuiltInTexts entry as GridEXBuiltInText.CalendarNoneButton, so
        /// both names always agree.
        /// </summary>
        [Browsable(false)]
        [Obsolete("'CalendarNoneText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarNoneButton) instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CalendarNoneText
        {
            get
            {
                return this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton];
            }
            set
            {
                this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton] = value;
            }
        }
        /// <summary>
        /// Reads and writes the BuiltInTexts entry for CalendarTodayButton, sharing its storage.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'CalendarTodayText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarTodayButton) instead.")]
        [Browsable(false)]
        public string CalendarTodayText
        {
            get
            {
                return this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton];
            }
            set
            {
                this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton] = value;
            }
        }
        /// <summary>
        /// Stored on dataSourceManager.GroupMode through JNSEB.a conversions in each direction.
        /// </summary>
        [Category("Table View")]
        [DefaultValue(Janus.Windows.GridEX.GroupMode.Expanded)]
        [Description("Determines whether groups are collapsed or expanded by default.")]
        public GroupMode GroupMode
        {
            get
            {
                return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(this.dataSourceManager.GroupMode);
            }
            set
            {
                this.dataSourceManager.GroupMode = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
            }
        }
        /// <summary>
        /// Computed by dataSourceManager.RecordCount on each read; nothing is cached here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int RecordCount
        {
            get
            {
                return this.dataSourceManager.RecordCount;
            }
        }
        /// <summary>
        /// Returns 0 when aR() gives null. While that collection reports IsIndexSuspend, the count
        /// saved in us is returned instead of its live Count.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount
        {
            get
            {
                if (this.aR() == null)
                {
                    return 0;
                }
                if (this.aR().IsIndexSuspend)
                {
                    return this.us;
                }
                return this.aR().Count;
            }
        }
        /// <summary>
        /// Joins and splits the two parts with a '|' separator through GetRecordNavigatorText and
        /// SetRecordNavigatorText.
        /// </summary>
        [Obsolete("'RecordNavigatorText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.RecordNavigator) instead.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RecordNavigatorText
        {
            get
            {
                return this.GetRecordNavigatorText();
            }
            set
            {
                this.SetRecordNavigatorText(value);
            }
        }
        /// <summary>
        /// Parts "Record" and "of" give "Record|of". With no recordNavigatorControl the result is an empty string, not
        /// "|".
        /// </summary>
        private string GetRecordNavigatorText()
        {
            if (this.recordNavigatorControl != null)
            {
                return this.recordNavigatorControl.FirstText + '|' + this.recordNavigatorControl.OfText;
            }
            return string.Empty;
        }
        /// <summary>
        /// Splits at the first '|': "Record|of" stores "Record" and "of", and "A|B|C" stores "A"
        /// and "B|C". A value without '|' gets one appended, so "Record" yields "Record" and an
        /// empty second part, and null becomes "|", giving two empty parts. When recordNavigatorControl is null the
        /// parsing still runs but nothing is stored.
        /// </summary>
        private void SetRecordNavigatorText(string value)
        {
            if (value == null || value.IndexOf('|') == -1)
            {
                value = value + '|';
            }
            int index = value.IndexOf('|');
            string labelText = value.Substring(0, index);
            string labelOf = value.Substring(index + 1);
            if (this.recordNavigatorControl != null)
            {
                this.recordNavigatorControl.FirstText = labelText;
                this.recordNavigatorControl.OfText = labelOf;
            }
        }
        /// <summary>
        /// Re-reads the RecordNavigator entry from builtInTextList when builtInTextList exists, and calls Relayout() in either
        /// case.
        /// </summary>
        internal void UpdateRecordNavigatorText()
        {
            if (this.builtInTextList != null)
            {
                this.SetRecordNavigatorText(this.builtInTextList[GridEXBuiltInText.RecordNavigator]);
            }
            this.Relayout();
        }
        /// <summary>
        /// The mode is derived, not stored: EditOn whenever editContainer or endingEditContainer is non-null, otherwise
        /// EditOff.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public EditMode EditMode
        {
            get
            {
                if (this.editContainer != null || this.endingEditContainer != null)
                {
                    return EditMode.EditOn;
                }
                return EditMode.EditOff;
            }
            // Undefined values throw, and a value equal to the current mode does nothing. EditOff
            // calls a(false, '\0', false) and EditOn calls tryEndEdit().
            set
            {
                if (!Enum.IsDefined(typeof(EditMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (this.EditMode != value)
                    {
                        if (value == EditMode.EditOff)
                        {
                            this.StartCellEdit(false, '\0', false);
                        }
                        else
                        {
                            this.tryEndEdit();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stored only; no redraw follows the change.
        /// </summary>
        [Category("Behavior")]
        [Description("Determines whether the control should scroll its contents while the user drags the scroll thumb along the vertical scroll bar.")]
        [DefaultValue(true)]
        public bool ContinuousScroll
        {
            get
            {
                return this.continuousScroll;
            }
            set
            {
                this.continuousScroll = value;
            }
        }
        /// <summary>
        /// Relayout() runs only when the value actually changes.
        /// </summary>
        [Description("Indicates whether the control displays empty rows below the last row.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool EmptyRows
        {
            get
            {
                return this.emptyRows;
            }
            set
            {
                if (this.emptyRows != value)
                {
                    this.emptyRows = value;
                    this.Relayout();
                }
            }
        }
        /// <summary>
        /// Stored only, with no redraw.
        /// </summary>
        [Description("Indicates whether the user can drag columns.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowColumnDrag
        {
            get
            {
                return this.allowColumnDrag;
            }
            set
            {
                this.allowColumnDrag = value;
            }
        }
        /// <summary>
        /// Default is stored as given, and GroupsExpandable treats it as true; Relayout() runs only on a
        /// change.
        /// </summary>
        [Category("Table View")]
        [Description("Indicates whether groups can be expanded and collapsed.")]
        [DefaultValue(InheritableBoolean.True)]
        public InheritableBoolean ExpandableGroups
        {
            get
            {
                return this.expandableGroups;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (this.expandableGroups != value)
                    {
                        this.expandableGroups = value;
                        this.Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Only False stops groups from being expanded and collapsed.
        /// </summary>
        internal bool GroupsExpandable()
        {
            if (this.expandableGroups == InheritableBoolean.False)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Accepts 0 through 1 inclusive: 0.5 is stored, while 1.2 or -0.1 throws
        /// ArgumentOutOfRangeException; Invalidate() follows only a real change.
        /// </summary>
        [Category("Predefined Styles")]
        [Description("The default percentage used in format styles with Blend empty. Valid values are from 0 to 1")]
        [DefaultValue(0f)]
        public float DefaultBlend
        {
            get
            {
                return this.defaultBlend;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException();
                }
                else
                {
                    if (this.defaultBlend != value)
                    {
                        this.defaultBlend = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Only Color.Empty is rejected; any other colour, including transparent ones, is accepted,
        /// unlike GridLineColor, which demands alpha 255.
        /// </summary>
        [Description("The color that blends with the BackColor of format styles with Blend greater than 0")]
        [Category("Appearance")]
        public Color BlendColor
        {
            get
            {
                return this.blendColor;
            }
            set
            {
                if (value.IsEmpty)
                {
                    throw new ArgumentException();
                }
                else
                {
                    if (!this.blendColor.Equals(value))
                    {
                        this.blendColor = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Goes through the setter; SystemColors.Window is the value ShouldSerializeBlendColor
        /// treats as the default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBlendColor()
        {
            this.BlendColor = SystemColors.Window;
        }
        /// <summary>
        /// BlendColor is persisted only when it differs from SystemColors.Window.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            return !this.blendColor.Equals(SystemColors.Window);
        }
        /// <summary>
        /// No Default mapping; a change repaints with Invalidate(), and an equal value does
        /// nothing.
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.FocusStyle.Dotted)]
        [Category("Appearance")]
        [Description("Determines the style of the focus rectangle around the active row.")]
        public FocusStyle FocusStyle
        {
            get
            {
                return this.focusStyle;
            }
            set
            {
                if (!Enum.IsDefined(typeof(FocusStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (value != this.focusStyle)
                    {
                        this.focusStyle = value;
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Invalidate() runs only when the value changes.
        /// </summary>
        [Description("Determines whether borders should be drawn in flat headers.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool FlatBorderInHeaders
        {
            get
            {
                return this.flatBorderInHeaders;
            }
            set
            {
                if (value != this.flatBorderInHeaders)
                {
                    this.flatBorderInHeaders = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Get-only, so callers change the collection's contents, never the reference the grid holds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GridEXDropDownCollection DropDowns
        {
            get
            {
                return this.gridEXDropDownCollection;
            }
        }
        /// <summary>
        /// Stored only, with no repaint.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Indicates whether the EditorsControlStyle should be used to draw buttons and scroll bars in cell editors.")]
        public bool HasEditorsControlStyle
        {
            get
            {
                return this.hasEditorsControlStyle;
            }
            set
            {
                this.hasEditorsControlStyle = value;
            }
        }
        /// <summary>
        /// Get-only; with Content serialization the designer writes the ControlStyle's own
        /// properties rather than replacing the object.
        /// </summary>
        [Description("The ControlStyle object used to draw buttons and drop down in cell editors.")]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlStyle EditorsControlStyle
        {
            get
            {
                return this.editorsControlStyle;
            }
        }
        /// <summary>
        /// Undefined values throw; a valid value is stored with no repaint.
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.TabKeyBehavior.ColumnNavigation)]
        [Description("Determines how GridEX behaves when Tab key is pressed.")]
        [Category("Behavior")]
        public TabKeyBehavior TabKeyBehavior
        {
            get
            {
                return this.tabKeyBehavior;
            }
            set
            {
                if (!Enum.IsDefined(typeof(TabKeyBehavior), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    this.tabKeyBehavior = value;
                }
            }
        }
        /// <summary>
        /// The value is stored as given, with no enum check and no repaint.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(Janus.Windows.GridEX.EnterKeyBehavior.NextRow)]
        [Description("Determines how GridEX acts when the enter key is pressed.")]
        public EnterKeyBehavior EnterKeyBehavior
        {
            get
            {
                return this.enterKeyBehavior;
            }
            set
            {
                this.enterKeyBehavior = value;
            }
        }
        /// <summary>
        /// Stored only.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether escape key is handled by the control to cancel edition.")]
        public bool AcceptsEscape
        {
            get
            {
                return this.acceptsEscape;
            }
            set
            {
                this.acceptsEscape = value;
            }
        }
        /// <summary>
        /// Hidden and obsolete; the value is only stored in imageSource here.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(Janus.Windows.GridEX.ImageSource.ExternalImageList)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("ImageListSource is no longer supported. ExternalImageList and InternalImageList are deprecated. use ImageList property instead.")]
        [Browsable(false)]
        [Description("Indicates whether an external or the internal image list should be used.")]
        public ImageSource ImageSource
        {
            get
            {
                return this.imageSource;
            }
            set
            {
                this.imageSource = value;
            }
        }

        // Methods
        private void OnEditorDropDown(object sender, EventArgs e)
        {
            // Ignores events from any sender other than editContainer. It calls EnsureVisible() before
            // raising OnDropDown with event arguments built from editContainer.Column.
            if (sender == (object)this.editContainer)
            {
                this.EnsureVisible();
                this.OnDropDown(new ColumnActionEventArgs(this.editContainer.Column));
            }
        }

        /// <summary>
        /// Resolves colPosition against RootTable's columns, not against the row's own table, then
        /// defers to the column overload; GetCellBounds(int, int) uses the row's table instead.
        /// </summary>
        public bool IsCellVisible(int rowPosition, int colPosition)
        {
            GridEXColumn column = this.RootTable.Columns.GetColumnInPosition(colPosition);
            return this.IsCellVisible(rowPosition, column);
        }

        /// <summary>
        /// A cell counts as visible when its mapped rectangle overlaps ClientRectangle
        /// horizontally; only the left and right edges are compared.
        /// </summary>
        public bool IsCellVisible(int rowPosition, GridEXColumn column)
        {
            // Calls t() repeatedly until layoutCurrent becomes true, so the layout exists before any lookup;
            // GetCellBounds starts the same way.
            while (!this.layoutCurrent)
            {
                this.t();
            }

            GridEXRow tableRow = this.GetRow(rowPosition);

            LayoutItem layoutItem = null;
            if (tableRow != null)
            {
                // Filter rows take their layout item from b(...), every other row from a(...).
                if (tableRow.RowType == RowType.FilterRow)
                {
                    layoutItem = this.b(tableRow, column);
                }
                else
                {
                    layoutItem = this.GetCellItem(tableRow, column);
                }
            }

            // A missing row, a missing layout item or an EmptyItem placeholder all give false.
            if (layoutItem != null && layoutItem.ItemType != LayoutItemType.EmptyItem)
            {
                Rectangle rectRow = layoutItem.GetBounds();
                rectRow = this.AdjustCalcRectangle(rectRow, layoutItem.Scrollable);
                Rectangle clientRect1 = this.ClientRectangle;
                // With a client area spanning 0 to 500, a cell from 480 to 560 overlaps and is
                // visible, while a cell from 510 to 600 lies wholly to the right and is not.
                if (rectRow.Left > clientRect1.Right || rectRow.Right < clientRect1.Left)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the column at colPosition in the row's own table; returns Rectangle.Empty when
        /// GetRow gives null or the row has no table.
        /// </summary>
        public Rectangle GetCellBounds(int rowPosition, int colPosition)
        {
            GridEXRow tableRow = this.GetRow(rowPosition);
            if (tableRow != null && tableRow.Table != null)
            {
                GridEXColumn column = tableRow.Table.Columns.GetColumnInPosition(colPosition);
                return this.GetCellBounds(rowPosition, column);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// With a null column the result is the whole record's area: bodyLayoutRows is searched for the entry
        /// whose bad is this row, and its cmz() area is mapped with a(area, true). Rectangle.Empty
        /// means no entry matched.
        /// </summary>
        public Rectangle GetCellBounds(int rowPosition, GridEXColumn column)
        {
            while (!this.layoutCurrent)
            {
                this.t();
            }

            GridEXRow tableRow = this.GetRow(rowPosition);
            if (column == null)
            {
                LayoutRowInfo recordManager = null;
                if (this.bodyLayoutRows != null)
                {
                    foreach (LayoutRowInfo manager in this.bodyLayoutRows)
                    {
                        // Compared as object references, so any Equals override on the row is not
                        // consulted.
                        if ((object)manager.gridEXRow == (object)tableRow)
                        {
                            recordManager = manager;
                            break;
                        }
                    }
                }
                if (recordManager == null)
                {
                    return Rectangle.Empty;
                }
                Rectangle area1 = recordManager.GetBounds();
                area1 = this.AdjustCalcRectangle(area1, true);
                return area1;
            }

            // Unlike IsCellVisible, filter rows also go through a(...) here.
            LayoutItem layoutItem = this.GetCellItem(tableRow, column);

            if (layoutItem != null && layoutItem.ItemType != LayoutItemType.EmptyItem)
            {
                Rectangle rectRow = layoutItem.GetBounds();
                rectRow = this.AdjustCalcRectangle(rectRow, layoutItem.Scrollable);
                Rectangle clientRect1 = this.ClientRectangle;
                // A rectangle that overlaps the client area only partly is returned whole, not
                // clipped; one lying fully to the left or right gives Rectangle.Empty.
                if (rectRow.Left > clientRect1.Right || rectRow.Right < clientRect1.Left)
                {
                    return Rectangle.Empty;
                }
                return rectRow;
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Requires the cell's whole rectangle to fit inside ClientRectangle, unlike IsCellVisible,
        /// which accepts a partial overlap. A rowPosition of -1 skips the IsPositionShown() check.
        /// </summary>
        private bool IsCellInClientArea(int rowPosition, GridEXColumn column)
        {
            if (this.IsDisposed || this.Disposing)
            {
                return false;
            }
            if (column == null || column.Visible == false)
            {
                return false;
            }
            if (rowPosition != -1 && !this.IsPositionShown(rowPosition))
            {
                return false;
            }
            // A column from a table of another GridEX throws InvalidOperationException rather than
            // returning false.
            if (column.Table.GridEX != this)
            {
                throw new InvalidOperationException();
            }
            GridEXFormatStyle DefaultStyleArg = this.GetHeaderFormatStyle(column.Table);
            // The Graphics object is needed only to build the layout and is disposed right after
            // that call, before the loop reads the items.
            Graphics g = this.CreateGraphics();
            LayoutRowInfo areaManager = column.Table.Layout(g, (JanusRow)null, (JanusRow)null, DefaultStyleArg, this.GetFrozenColumnCount(), true);
            g.Dispose();
            g = null;
            // The first layout item whose bau is this column decides: if its rectangle is
            // contained, the loop ends and true follows; if not, false is returned at once. When
            // no item matches, the loop runs out and true is returned.
            foreach (LayoutItem layoutItem in areaManager.items)
            {
                if ((object)layoutItem.Column == (object)column)
                {
                    Rectangle rect = this.AdjustCalcRectangle(layoutItem.GetBounds(), layoutItem.Scrollable);
                    if (this.ClientRectangle.Contains(rect))
                    {
                        break;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            DefaultStyleArg.Dispose();
            return true;
        }
    }
}
