/*
 * Holds one grid column's settings in its view state, indexed by Layout keys. Getters turn a missing entry into the default, and setters write null for the
 * default, so only changed settings are kept. Alignment and width live in the cell style instead.
 * When the column belongs to a column set, the placement and span setters check the new value
 * against the set, then remove the column and add it back at the new position. When it has no set,
 * they only record the value. Dispose frees the styles.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Collections;

using Janus.Web;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
namespace Janus.Web.GridEX
{
	#region GridEXColumn

	/// <summary>
	/// Represents a column in a row set.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(false)]
	[ControlBuilderAttribute(typeof(Design.GridEXColumnControlBuilder))]
	public partial class GridEXColumn: JanusFieldBase, IJanusXmlLayoutsSupport, Design.IGridEXColumnDesigner, IGridEXOwner, IStateManager, IParserAccessor
	{
		#region Fields

		bool _activeAsSelector = false;
		
		#region Layout

		/// <summary>
		/// The column set holding this column, or null. When it is null, the placement setters only
		/// record values and do no range checks or re-placement. The ColumnSet property exposes it
		/// read-only, and Dispose clears it.
		/// </summary>
		private GridEXColumnSet columnSet;
		#endregion

		#region Groups
		int _sortOrder = -1;
        int _groupPosition = -1;
		string _sortComparer = String.Empty;
		#endregion

		#region Totals
		/// <summary>
		/// Cached objects that Dispose releases and nulls; the default aggregate cell style is
		/// disposed first.
		/// </summary>
		GridEXDropDown _aggregateFunctionCache;		
		GridEXFormatStyle _defaultAggregateFunctionCellCache;
		#endregion
		
		#region Format
		/// <summary>
		/// The owning table, set by the constructors that take one and cleared by Dispose.
		/// </summary>
		GridEXTable table = null;
		GridEXFormatStyle _cellStyle;
		GridEXFormatStyle _imageStyle;

		GridEXFormatStyle _headerStyle;

		#endregion

		internal int width = -1;
		internal Unit _width = Unit.Empty;
		internal string alignment= string.Empty;
		#region Behavior
		bool _editable;
		internal bool layoutChanged;

		internal int visibleIndex = -1;
		internal int columnOrder = -1;
		internal bool isDefaultColumnOrder = true;
		#endregion
		#region HiererchicalsData
		internal bool isFilterable;
		internal string dataMember;
		internal string sortComparerClassName;
		ITemplate filterEditTemplate;
		internal string groupImageUrl;
		internal string idField;
		internal string xmlSortComparerClassName;
		internal Janus.Web.GridEX.StyleLayout.ColumnHeaderStyleLayout styleLayout;
        #endregion
        #region Header

        internal bool HideImageURL;
        internal ArrayList valueImageInfos = null;
        #endregion
		#endregion

        public GridEXColumn()
		{
		}

		/// <summary>
		/// Uses the data member as the first caption; the Caption setter records it in the layout
		/// store only when it is non-empty.
		/// </summary>
		internal GridEXColumn(string dataMember): this()
		{
			this.DataMember = dataMember;
			this.Caption = dataMember;
		}

		/// <summary>
		/// The table is assigned after the chained constructor has set DataMember and Caption.
		/// </summary>
		internal GridEXColumn(string dataMember, GridEXTable table): this(dataMember)
		{
			this.table = table;
		}

		internal GridEXColumn(string key, string dataMember, GridEXTable table): this(dataMember, table)
		{
			this.Key = key;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GridEXColumn(GridEXTable table): this()
		{
			this.table = table;
		}		

		/// <summary>
		/// Disposes the cell, header and default aggregate styles, then drops the
		/// aggregate cache, column set and table references.
		/// </summary>
		internal void Dispose()
		{
			if (this._cellStyle != null)
				this._cellStyle.Dispose();
			this._cellStyle = null;
			if (this._headerStyle != null)
				this._headerStyle.Dispose();
			if (this._defaultAggregateFunctionCellCache != null)
				this._defaultAggregateFunctionCellCache.Dispose();
			this._defaultAggregateFunctionCellCache = null;
			this._aggregateFunctionCache = null;
			this.columnSet = null;
			this.table = null;
		}
        #region Appearance

        [Category("Behavior")]
        [Description("Gets or set a value indicating whether the column should act as checkbox column in a checked list.")]
        [DefaultValue(false)]
        public bool ActAsSelector
        {
            get
            {
                object o = this.LayoutProperties[Layout.ActAsSelectorColumn];
                return o != null && (bool)o;
            }
            set
            {
                // Acts only on a real change, so assigning the current value again leaves
                // alignment, column type and editor untouched.
                if (value != this.ActAsSelector)
                {
                    if (value == false)
                    {
                        this.LayoutProperties[Layout.ActAsSelectorColumn] = null;
                    }
                    else
                    {
                        LayoutProperties[Layout.ActAsSelectorColumn] = value;
                        
                    }

                    // Writes straight to the store because the AllowDrag setter ignores
                    // assignments once ActAsSelector is true. Turning the selector off stores true
                    // explicitly rather than null; the getters read both as allowed.
                    this.LayoutProperties[Layout.AllowDrag] = !value;
                    this.LayoutProperties[Layout.AllowSelect] = !value;

                    // A selector becomes a checkbox column with a checkbox editor and cleared
                    // alignment. Turning it off restores a text column, a text box editor and the
                    // default alignment JanusText.JNSB_.
                    if (value)
                    {
                        Alignment = string.Empty;
                        ColumnType = Web.GridEX.ColumnType.CheckBox;
                        EditType = EditType.CheckBox;
                    }
                    else
                    {
                        Alignment = Common.JanusText.JNSB_;
                        ColumnType = Web.GridEX.ColumnType.Text;
                        EditType = Web.GridEX.EditType.TextBox;
                    }
                }
            }
        }
		/// <summary>
		/// Gets or sets the aggregate function whose result will be shown in total rows for a column.
		/// </summary>
		[
		Description("Gets or sets the aggregate function whose result will be shown in total rows for a column."),
		Category("Column Totals"),		
		DefaultValue(AggregateFunction.None)
		]
		public AggregateFunction AggregateFunction
		{
			get
			{
				// With no stored entry the result is AggregateFunction.None.
				object o = this.LayoutProperties[Layout.Aggregatefunction];
				if (o != null)
					return (AggregateFunction) o;
				return AggregateFunction.None;
			}			
			set
			{
				// Rejects numeric casts that don't match a defined member before anything is
				// stored.
				if (!Enum.IsDefined(typeof(AggregateFunction), value)) 
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.AggregateFunction) 
				{
					// None is the default, so it is kept as a missing entry.
					if (value == AggregateFunction.None)
						this.LayoutProperties[Layout.Aggregatefunction] = null;
					else				
						this.LayoutProperties[Layout.Aggregatefunction] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the how line(s) of text are 
		/// horizontal aligned in the cells that belong to the column.
		/// </summary>
		[
		Description("Gets or sets a value that determines the how line(s) of text are horizontal aligned in the cells that belong to the column."),DefaultValue("left")
		]
		public string Alignment
		{
			// Reads the cell style attribute named by JanusText.JNSBE. A null or empty attribute
			// yields JanusText.JNSB_, so the getter never returns empty.
			get
			{
				string textAlign =  this.CellStyle.GetStyleAttribute(JanusText.JNSBE);
				if (textAlign != null && textAlign != string.Empty)
					return textAlign;
				return JanusText.JNSB_;
			}
			set
			{
				if (value != this.Alignment)
				{
					// A value equal to JanusText.JNSB_, ignoring case, is stored as an empty
					// attribute, so only non-default alignments appear in the cell style.
					if (string.Compare(value, JanusText.JNSB_, true) == 0)
						this.CellStyle.SetStyleAttribute(JanusText.JNSBE, string.Empty);
					else
						this.CellStyle.SetStyleAttribute(JanusText.JNSBE, value);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the column can be dragged by the user.
		/// </summary>
		[
		Description("Gets or sets a value indicating whether the column can be dragged by the user."),
		Category("Behavior"), DefaultValue(true)
		]
		public bool AllowDrag
		{
			get
			{	
				// A missing entry means dragging is allowed; only false needs storing.
				object o = this.LayoutProperties[Layout.AllowDrag];
				return o == null || (bool) o;
			}
			set
			{
				// Ignored while the column acts as a selector, which keeps selector columns
				// undraggable.
				if (!ActAsSelector)
				{
					if (value == true)
						this.LayoutProperties[Layout.AllowDrag] = null;
					else
						this.LayoutProperties[Layout.AllowDrag] = value;
				}
			}
		}

        [Description("Gets or sets a value that indicates whether the casing should be ignored when comparing text."),
      DefaultValue(true)]
        public bool CompareIgnoreCase
        {
            get { return BaseCompareIgnoreCase; }
            // Stores the value read back from the base after assigning it, and only when it is
            // false. True is the default and leaves no entry.
            set
            {
                BaseCompareIgnoreCase = value;
                if (CompareIgnoreCase != true)
                    LayoutProperties[Layout.CompareIgnoreCase] = CompareIgnoreCase;
                else LayoutProperties[Layout.CompareIgnoreCase] = null;
            }
        }

        [DefaultValue("top"),
 Description("Gets or sets a value that determines the how line(s) of text are vertical aligned in the cells that belong to the column.")
 ]
        public string VerticalAlignment
        {
            get
            {
                // Falls back to JanusText.JNSBF when the vertical-align attribute is null or
                // empty.
                string value = CellStyle.GetStyleAttribute(Janus.Web.GridEX.Key.VerticalAlign);
                if (!string.IsNullOrEmpty(value)) return value;
                return JanusText.JNSBF;
            }
            set
            {
                // Unlike Alignment, writes any value as given without comparing it to the default.
                CellStyle.SetStyleAttribute(Janus.Web.GridEX.Key.VerticalAlign, value);
            }
        }
		/// <summary>
		/// Gets or sets the text displayed in the column's heading area.
		/// </summary>
		[
		Description("Gets or sets the text displayed in the column's heading area."),
		Category("Display"),DefaultValue("")
		]
		public string Caption 
		{
			get
			{
				
				return BaseDisplayName;
			}
			set
			{
				
				// The base holds the caption. The layout store gets the read-back value only when
				// it is non-empty, so an empty caption removes the entry.
				BaseDisplayName = value;
				if(Caption != string.Empty)
					this.LayoutProperties[Layout.Caption] = Caption;
				else
					this.LayoutProperties[Layout.Caption] = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the column sholud get its values from the data source.		
		/// </summary>
		[Obsolete("Bound property is obsolete. Use BoundMode property instead."),
		Browsable(false),
		DefaultValue(true),
		Description("Gets or sets a value indicating whether the column sholud get its values from the data source."),
		Category("Data"),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Bound
		{
			get
			{
				// A selector column always reports false here, whatever BoundMode holds.
				if (ActAsSelector) return false;
				return this.BoundMode == ColumnBoundMode.Bound;
			}
			set
			{
				// False maps to UnboundFetch, so reading Bound back gives false, as it does for
				// every non-Bound mode.
				if (value)
					this.BoundMode = ColumnBoundMode.Bound;
				else
					this.BoundMode = ColumnBoundMode.UnboundFetch;	
			}
		}

		/// <summary>
		/// Gets or sets a value that determines how cell values are retrieved.
		/// </summary>
		[
		Description("Gets or sets a value that determines how cell values are retrieved."),
		Category("Data"),
		DefaultValue(ColumnBoundMode.Bound)
		]
		public ColumnBoundMode BoundMode
		{
			get
			{
				// The base value is converted through DataEnumConverter in both directions, so the public
				// and base enums can differ.
				return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(BaseBoundMode);
			}
			set
			{
				BaseBoundMode = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
				// Records the mode only when it differs from Bound, the default.
				if (BoundMode != ColumnBoundMode.Bound)
					LayoutProperties[Layout.BoundMode] = BoundMode;
				else LayoutProperties[Layout.BoundMode] = null;
			}
		}

		/// <summary>
		/// Specifies the number of columns in a column set, the object will span.
		/// </summary>
		[
		Description("Specifies the number of columns in a column set, the object will span."),
		Category("ColumnSet"),
		DefaultValue(-1)]
		public int ColSpan
		{
			get
			{
				// A missing entry reads as 1 inside a column set and -1 outside one. A detached
				// column therefore reports -1 until a span is recorded.
				object o = this.LayoutProperties[Janus.Web.GridEX.Layout.ColSpanColumn];
				if (o == null && this.ColumnSet != null)
				{
					return 1;
				}
				else if (o == null)
				{
					return -1;
				}
				return (int) o;
			}			
			set
			{
				// Assigning -1 while ColumnSetColumn is unset returns without change or checks.
				if (this.ColumnSetColumn == -1 && value == -1) return;
				// A column whose table is known but which has no column set can't take a span and
				// throws.
				if (columnSet == null && this.Table != null)
					throw new InvalidOperationException(Janus.Web.Common.JanusText.JNSBT);
				if (this.columnSet != null)
				{
					// The span must fit in the set. For example, at ColumnSetColumn 2 in a
					// 4-column set, 2 is accepted and 3 throws because 3 + 2 > 4.
					if (value < -1 || value + ColumnSetColumn > this.ColumnSet.ColumnCount)
					{
						throw new ArgumentOutOfRangeException();
					}
					if (value != ColSpan)
					{
						// Reads the placement before Remove and keeps the set in a local, so the
						// column is added back with its old row, column and row span and the new
						// column span.
						int columnSetRow = ColumnSetRow, rowSpan = RowSpan, columnSetColumn = ColumnSetColumn;
						GridEXColumnSet cs = columnSet;
						cs.Remove(this);
						cs.Add(this, columnSetRow, columnSetColumn, rowSpan, value);
					}
				}
				else
				{ 
					// Without a set the span is only recorded, with no range check.
					this.LayoutProperties[Janus.Web.GridEX.Layout.ColSpanColumn] = value;
				}
			}
		}
		/// <summary>
		/// Prepares the column's state for persistence: it copies the filter template text into the
		/// store, validates the styles and value list, then saves the view state.
		/// </summary>
		internal void Validate()
		{
			// Only a parser-built TemplateBuilder exposes template text. That text is HTML-encoded
			// before it goes into the layout store.
			if (this.filterEditTemplate != null && typeof(TemplateBuilder).IsAssignableFrom(this.filterEditTemplate.GetType()))
			{
				string value = HttpUtility.HtmlEncode(((TemplateBuilder) this.filterEditTemplate).Text);
				this.LayoutProperties[Layout.FilterEditTemplate] = value;
			}
			if (this._cellStyle != null)
				this._cellStyle.Validate();
			if (_headerStyle != null)
				this._headerStyle.Validate();
			if (this.ValueList != null)
				this.ValueList.Validate();
            // The bag (GridEXColumn.TypeAndValues.cs) is saved only when it has been created.
            if (jt != null) GridEXHelper.SaveCollectionToDictionary(ViewState);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Design.IGridEXColumnDesigner.SetColSpan(int colSpan)
		{
			// The designer path writes the store directly and skips the range checks and
			// re-placement of ColSpan. -1 removes the entry.
			if (colSpan == -1)
			{
				this.LayoutProperties[Layout.ColSpanColumn] = null;
				return;
			}
			LayoutProperties[Layout.ColSpanColumn] = colSpan;
		}

		/// <summary>
		/// Specifies which column of a column set the object is placed.
		/// </summary>
		[
		Description("Specifies which column of a column set the object is placed."),
		Category("ColumnSet"),
		DefaultValue(-1)]
		public int ColumnSetColumn
		{
			get
			{
				// A missing entry reads as -1, meaning unplaced.
				object o = this.LayoutProperties[Janus.Web.GridEX.Layout.ColumnSetColumn];
				if (o != null)
					return (int) o;
				return -1;
			}			
			set
			{
				// Clearing an already unset column position does nothing.
				if (ColumnSetColumn == -1 && value == -1) return;
				if (columnSet != null)
				{
					// Inside a set, the position must be a valid zero-based index below
					// ColumnCount.
					if (value < 0 || value > columnSet.ColumnCount - 1)
					{
						throw new ArgumentOutOfRangeException();
					}
					if (value != this.ColumnSetColumn)
					{
						int columnSetRow = ColumnSetRow, rowSpan = RowSpan, colSpan = ColSpan;
                        // Shrinks the span so the column still fits. For example, in a 5-column
                        // set, moving to column 3 with ColSpan 3 gives 6 > 5, so colSpan becomes
                        // 2.
                        if (value + ColSpan > this.ColumnSet.ColumnCount)
                        {
                            colSpan = this.ColumnSet.ColumnCount - value;
                        }
						GridEXColumnSet cs = columnSet;
						cs.Remove(this);
						cs.Add(this, columnSetRow, value, rowSpan, colSpan);
					}
				}
				else
				{
					// Without a set the position is only recorded, with no range check.
					this.LayoutProperties[Janus.Web.GridEX.Layout.ColumnSetColumn] = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Design.IGridEXColumnDesigner.SetColumnSetColumn(int columnSetColumn)
		{
			// Sets the stored position directly for the designer, skipping validation; -1 removes
			// the entry.
			if (columnSetColumn == -1)
			{
				this.LayoutProperties[Layout.ColumnSetColumn] = null;
				return;
			}
			this.LayoutProperties[Layout.ColumnSetColumn] = columnSetColumn;
		}

		/// <summary>
		/// Specifies which row of a column set the column is placed.
		/// </summary>
		[
		Description("Specifies which row of a column set the column is placed."),
		Category("ColumnSet"),
		DefaultValue(-1)]
		public int ColumnSetRow
		{
			get
			{
				// A missing entry reads as -1, meaning unplaced.
				object o = this.LayoutProperties[Janus.Web.GridEX.Layout.ColumnSetRow];
				if (o != null)
					return (int) o;
				return -1;
			}
			set
			{
				if (this.ColumnSetRow == -1 && value == -1) return;
				if (this.columnSet != null)
				{
					// The row range comes from the table's ColumnSetRowCount, not from the set, so
					// Table must be available while the column is in a set.
					if (value < 0 || value > this.Table.ColumnSetRowCount - 1)
					{
						throw new ArgumentOutOfRangeException();
					}
					if (value != ColumnSetRow)
					{
						int columnSetColumn = ColumnSetColumn, rowSpan = RowSpan, colSpan = ColSpan;
                        // Shrinks the row span to fit. For example, with 3 rows, moving to row 2
                        // with RowSpan 2 gives 4 > 3, so rowSpan becomes 1.
                        if (value + RowSpan > this.Table.ColumnSetRowCount)
                        {
                            rowSpan = this.Table.ColumnSetRowCount - value;
                        }
						GridEXColumnSet cs = columnSet;
						cs.Remove(this);
						cs.Add(this, value, columnSetColumn, rowSpan, colSpan);
					}
				}
				else
				{
					// Without a set the row is only recorded, with no range check.
					this.LayoutProperties[Layout.ColumnSetRow] = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Design.IGridEXColumnDesigner.SetColumnSetRow(int columnSetRow)
		{
			// Sets the stored row directly for the designer, skipping validation; -1 removes the
			// entry.
			if (columnSetRow == -1)
			{
				this.LayoutProperties[Layout.ColumnSetRow] = null;
				return;
			}
			this.LayoutProperties[Layout.ColumnSetRow] = columnSetRow;
		}

		internal StateBag LayoutProperties
		{
			get
			{
				// The layout properties are kept in the column's view state, where the other parts
				// read them under the same keys.
				return this.ViewState;
			}
		}



		#endregion
        #region Layout
		/// <summary>
		/// Gets the GridEXColumnSet object the column belongs.
		/// </summary>
		[Browsable(false),
		Description("Gets the GridEXColumnSet object the column belongs."),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXColumnSet ColumnSet
		{
			// Read-only here; the column is placed into a set through the set's Add and Remove
			// calls.
			get
			{
				return this.columnSet;
			}
		}

		/// <summary>
		/// Specifies the number of rows in a column set, the object will span.
		/// </summary>
		[
		Description("Specifies the number of rows in a column set, the object will span."),
		Category("ColumnSet"),
		DefaultValue(-1)]
		public int RowSpan
		{
			get
			{
				// A missing entry reads as 1 inside a column set and -1 outside one.
				object o = this.LayoutProperties[Janus.Web.GridEX.Layout.RowSpan];
				if (o == null && ColumnSet != null)
				{
					return 1;
				}
				else if (o == null)
				{
					return -1;
				}
				return (int) o;
			}			
			set
			{
				// Assigning -1 while the span already reads -1 returns at once.
				if (this.RowSpan == -1 && value == -1) 
                    return;
				// A column whose table is known but which has no column set can't take a row span
				// and throws.
				if (columnSet == null && this.Table != null)
					throw new InvalidOperationException(Janus.Web.Common.JanusText.JNSBT);
				if (this.columnSet != null)
				{
					// The span must be at least 1 and end within the table's rows. For example,
					// with 4 rows and ColumnSetRow 1, values 1 to 3 are accepted.
					if (value < 1 || value + ColumnSetRow > this.Table.ColumnSetRowCount)
					{
						
						throw new ArgumentOutOfRangeException();
					}
					// There is no equality check here, so assigning the current span still removes
					// the column and adds it back.
					int columnSetRow = ColumnSetRow, colSpan = ColSpan, columnSetColumn = ColumnSetColumn;
					GridEXColumnSet cs = columnSet;
					cs.Remove(this);
					cs.Add(this, columnSetRow, columnSetColumn, value, colSpan);
				}
				else
				{
					this.LayoutProperties[Janus.Web.GridEX.Layout.RowSpan] = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Design.IGridEXColumnDesigner.SetRowSpan(int rowSpan)
		{
			// Sets the stored row span directly for the designer, skipping validation; -1 removes
			// the entry.
			if (rowSpan == -1)
			{
				this.LayoutProperties[Janus.Web.GridEX.Layout.RowSpan] = null;
				return;
			}
			this.LayoutProperties[Janus.Web.GridEX.Layout.RowSpan] = rowSpan;
		}

        /// <summary>
        /// Gets or sets the key used to identify an object in a colletion.
        /// </summary>
        [
        Description("Gets or sets the key used to identify an object in a colletion."),
        DefaultValue("")
        ]
        public string Key
        {
            get
            {

                return BaseKey;
            }
            set
            {
                // The base holds the key. Only a non-empty read-back value is recorded in the
                // layout store.
                BaseKey = value;
                if (Key != string.Empty)
                    this.LayoutProperties[Layout.Key] = Key;
                else
                    this.LayoutProperties[Layout.Key] = null;
            }
        }

        /// <summary>
        /// Gets or sets the width of the column in pixels.
        /// </summary>
        [
        Description("Gets or sets the width of the column in pixels."),
        DefaultValue(typeof(Unit), "100px"),
        Category("Layout")
        ]
        public Unit Width
        {
            get
            {
                // An empty cell style width reads as 100 pixels, the declared default.
                if (this.CellStyle.Width.IsEmpty)
                    return Unit.Pixel(100);
                return this.CellStyle.Width;
            }
            set
            {
                // Only pixel units are accepted; any other type throws.
                if (value.Type != UnitType.Pixel)
                    throw new ArgumentException(Janus.Web.Common.JanusText.JNSBU);
                if (this.Width != value)
                {
                    if (this.columnSet != null && this.Table != null && this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
                    {
                        // Under column-set layout, when JNSAX accepts both widths, the change is
                        // applied to the set's column widths. It goes to the last set column this
                        // column spans.
                        if (Janus.Web.GridEX.GridEXHelper.JNSAX(value) && Janus.Web.GridEX.GridEXHelper.JNSAX(this.Width))
                        {
                            // For example, ColumnSetColumn 1 with ColSpan 2 gives lastColumn 2.
                            // Going from 100 to 130 adds 30, so a set column of 80 becomes 110.
                            int diference = Janus.Web.GridEX.GridEXHelper.JNSAY(value) - Janus.Web.GridEX.GridEXHelper.JNSAY(this.Width);
                            int lastColumn = this.ColumnSetColumn + this.ColSpan - 1;
                            // Set columns are kept wider than 10 pixels.
                            if (columnSet.GetColumnWidth(lastColumn) + diference > 10)
                            {
                                this.columnSet.SetColumnWidth(lastColumn, columnSet.GetColumnWidth(lastColumn) + diference);
                            }
                            else
                            {
                                // Takes the last column down to 10 and shifts the set's total
                                // width by the rest. For example, a column of 40 with a change of
                                // -50 gives 40 - 50 - 10 = -20 for the set width.
                                diference = columnSet.GetColumnWidth(lastColumn) + diference - 10;
                                this.columnSet.SetColumnWidth(lastColumn, 10);
                                ((Design.IGridEXColumnSetDesigner)this.columnSet).SetWidth(Janus.Web.GridEX.GridEXHelper.JNSAY(columnSet.Width) + diference);
                            }
                        }
                        else
                        {
                            // 100 pixels is the default, so it is stored as an empty width.
                            if (value.Type == UnitType.Pixel && value.Value == 100.0)
                            {
                                this.CellStyle.Width = Unit.Empty;
                            }
                            else
                                this.CellStyle.Width = value;
                        }
                    }
                    else
                    {
                        if (value.Type == UnitType.Pixel && value.Value == 100.0)
                            CellStyle.Width = Unit.Empty;
                        else
                            this.CellStyle.Width = value;
                    }
                }
            }
        }
        internal int ColumnSetWidth
        {
            get
            {
                // Outside a set the width is 0.
                if (ColumnSet == null) return 0;
                int width = 0;
                // Sums the set column widths the column spans. For example, columns 2 and 3 at 50
                // and 70 give 120.
                for (int i = this.ColumnSetColumn; i < this.ColumnSetColumn + this.ColSpan; i++)
                {
                    width += ColumnSet.GetColumnWidth(i);
                }
                return width;
            }
        }
		#endregion
		#region Data
		
		/// <summary>
		/// Gets the GridEXGroup instance that represents field value grouping. 
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public GridEXGroup Group 
		{
			get
			{
				// Without a table there are no groups, so the result is null. Otherwise the column
				// itself is the lookup key into the table's groups.
				if (this.Table == null)
					return null;

				return this.Table.Groups[this];
			}
		}

        #endregion		

        #region Groups

        /// <summary>
        /// The text displayed in a group row when the value grouped is an empty string or null.
        /// </summary>
        [
        DefaultValue("(none)"),
        Category("Groups"),
        Description("The text displayed in a group row when the value grouped is an empty string or null.")
        ]
        public string GroupEmptyString
        {
            get
            {
                return BaseGroupEmptyString;
            }
            set
            {
                // The base holds the text. An empty read-back value removes the store entry rather
                // than keeping an empty string.
                BaseGroupEmptyString = value;
                if (GroupEmptyString != string.Empty)
                    LayoutProperties[Layout.GroupEmptyString] = GroupEmptyString;
                else LayoutProperties[Layout.GroupEmptyString] = null;
            }
        }
        internal GridEXFormatStyle DefaultImageStyle
        {
            get
            {
                // Created on first use with the column as its owner, then reused.
                if (this._imageStyle == null)
                {
                    this._imageStyle = new GridEXFormatStyle(this);
                }
                return _imageStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column should have a ValueList.
        /// </summary>
        [
        Category("Combo Settings"),
        Description("Gets or sets a value indicating whether the column should have a ValueList."),
        DefaultValue(false)]
        public bool HasValueList
        {
            get
            {
                return BaseHasValueList;
            }
            set
            {
                // Only true is recorded; false leaves no entry.
                BaseHasValueList = value;
                if (HasValueList != false)
                    LayoutProperties[Layout.HasValueList] = HasValueList;
                else
                    LayoutProperties[Layout.HasValueList] = null;
            }
        }
        #endregion
        #region Format
        /// <summary>
        /// Gets or sets a value that determines how text is aligned in the column header.
        /// </summary>
        [
        Category("Display"),
        DefaultValue("left"),
        Description("Gets or sets a value that determines how text is aligned in the column header.")
        ]
        public string HeaderAlignment
        {
            get
            {
                // Header alignment is kept in the layout store rather than the header style; null
                // or empty reads as JanusText.JNSB_.
                string value = (string)this.LayoutProperties[Layout.HeaderTextAlign];
                if (!string.IsNullOrEmpty(value)) return value;
                return JanusText.JNSB_;
            }
            set
            {
                if (value != this.HeaderAlignment)
                {
                    
                    // A match with JanusText.JNSB_, ignoring case, removes the entry.
                    if (string.Compare(value, JanusText.JNSB_, true) == 0)
                        this.LayoutProperties[Layout.HeaderTextAlign] = null;
                    else
                        this.LayoutProperties[Layout.HeaderTextAlign] = value;
                }
            }
        }

        /// <summary>
        /// The Image displayed on the header.
        /// </summary>
        [
        Category("Display"),
        Editor(typeof(Design.GridEXImageUrlEditor), typeof(UITypeEditor)),
        DefaultValue(""),
        Description("The Image displayed on the header.")
        ]
        public string HeaderImage
        {
            get
            {
                string text = (string)this.LayoutProperties[Layout.HeaderImage];
                if (!string.IsNullOrEmpty(text)) return text;
                return String.Empty;
            }
            set
            {
                // Unlike ImageDataMember, stores any changed value as given, including an empty
                // string.
                if (value != this.HeaderImage)
                {
                    this.LayoutProperties[Layout.HeaderImage] = value;
                }
            }
        }

        internal string ResolvedHeaderImage
        {
            get
            {
                string url = this.HeaderImage;
                try
                {
                    // Resolution runs through the GridEX control. Any exception is swallowed, and
                    // the unresolved header image text is returned.
                    url = this.GridEX.ResolveClientUrl(url);
                }
                catch
                {
                }
                return url;
            }
        }

        /// <summary>
        /// Gets or sets the alignment for the image displayed on the header.
        /// </summary>
        [
        DefaultValue("left"),
        Description("Gets or sets the alignment for the image displayed on the header."),
        Category("Display"),
        ]
        public string HeaderImageAlignment
        {
            get
            {
                // Null or empty reads as JanusText.JNSB_, and a case-insensitive match with it
                // removes the entry.
                string value = (string)this.LayoutProperties[Layout.HeaderImageAlign];
                if (!string.IsNullOrEmpty(value)) return value;
                return JanusText.JNSB_;
            }
            set
            {
                if (value != this.HeaderImageAlignment)
                {
                    if (string.Compare(value, JanusText.JNSB_, true) == 0)
                        this.LayoutProperties[Layout.HeaderImageAlign] = null;
                    else
                        this.LayoutProperties[Layout.HeaderImageAlign] = value;
                }
            }
        }
        #endregion
		#region Images
		
		/// <summary>
		/// Gets or sets the URL of the image rendered by default on the cells that belong to the column.
		/// </summary>
		[
		Category("Display"),
		Description("Gets or sets the URL of the image rendered by default on the cells that belong to the column."),
		Editor(typeof(Design.GridEXImageUrlEditor), typeof(UITypeEditor)),
		DefaultValue(""),
		]
		public string Image
		{
			get
			{
				// Null or empty reads as an empty string.
				string text = (string)this.LayoutProperties[Layout.ColumnImage];
				if (!string.IsNullOrEmpty(text)) return text;
				return String.Empty;
			}
			set
			{
				if (value != this.Image)
				{
					this.LayoutProperties[Layout.ColumnImage] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of a property in the data source that contains the URL of the image rendered by default on the cells that belong to the column. 
		/// </summary>
		[
		Category("Display"),
		Description("Gets or sets the name of a property in the data source that contains the URL of the image rendered by default on the cells that belong to the column. "),
		DefaultValue(""),
		]
		public string ImageDataMember
		{
			get
			{
				string text = (string)this.LayoutProperties[Layout.ColumnImageField];
				if (!string.IsNullOrEmpty(text)) return text;
				return String.Empty;
			}
			set
			{
				// Null or empty values remove the entry; other values are stored.
				if (value != this.ImageDataMember)
				{
					if (String.IsNullOrEmpty(value))
						this.LayoutProperties[Layout.ColumnImageField] = null;
					else
						this.LayoutProperties[Layout.ColumnImageField] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the format to build a valid URL image when rendering values in row cells. 
		/// </summary>
		[Description("Gets or sets the format to build a valid URL image when rendering values in row cells. "),
		DefaultValue("")]
		public string ImageFormatString
		{
			get
			{
				// Null or empty reads as an empty string, and the setter stores any changed value
				// as given.
				string format = (string)this.LayoutProperties[Layout.ImageFormatString];
				if (!string.IsNullOrEmpty(format)) return format;
				return String.Empty;
			}
			set
			{
				if (value != this.ImageFormatString)
				{
					this.LayoutProperties[Layout.ImageFormatString] = value;
				}
			}
		}

		
		/// <summary>
		/// No description available.
		/// </summary>
		[
		Description(""),
		Category("Display"),
		DefaultValue(typeof(Unit), "")
		]
		public Unit ImageWidth
		{
			get
			{
				// Width is kept on ImageStyle, and only a changed value is written back.
				return this.ImageStyle.Width;
			}
			set
			{
				if (value != this.ImageStyle.Width)
				{
					ImageStyle.Width = value;		
				}
			}
		}
		#endregion
	}
	#endregion
}
