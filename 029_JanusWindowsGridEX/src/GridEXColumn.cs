// A column of a grid table: a Janus.Data field (data member, key, table) with the grid's display, edit,
// filter and layout settings.
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXColumn : JanusFieldBase, Internal.IFormatStyleOwner
	{
		private bool visible = true;
		private int width = 100;
		private ColumnType columnType = ColumnType.Text;
		private EditType editType = EditType.TextBox;
		private int leftMargin;
		private int topMargin;
		private int rightMargin;
		private int bottomMargin;
		private bool wordWrap;
		private bool actAsSelector;
		private bool showRowSelector;
		private Size boundImageSize = Size.Empty;

		public GridEXColumn()
		{
			this.CellStyle.Owner = this.HeaderStyle.Owner = this;
		}

		public GridEXColumn(string dataMember) : base(dataMember)
		{
			this.CellStyle.Owner = this.HeaderStyle.Owner = this;
		}

		// The custom group whose rows the column stands for; null for a column of a field.
		public GridEXCustomGroup CustomGroup
		{
			get { return this.BaseCustomGroup as GridEXCustomGroup; }
		}

		// The column's place in the navigation order of its table's column sets; -1 when no set holds it.
		internal int navigationIndex = -1;

		// The property descriptor of the field the column is bound to; null when the column has no field.
		internal System.ComponentModel.PropertyDescriptor GetFieldDescriptor()
		{
			return this.BasePropertyDescriptor;
		}

		// Writes a value of the column into a data row.
		internal void SetRowValue(JanusRow row, object value)
		{
			if (row != null)
				row.SetValue(this, value);
		}

		// The column's value in a row shown under a group of the column: the value of the nearest group row of the
		// column above it (a column of multiple values groups a row under each of its values); else the row's value.
		internal object GetGroupedValue(JanusRow row)
		{
			for (JanusRow parent = row == null ? null : row.ParentRow; parent != null; parent = parent.ParentRow)
			{
				JanusGroupRow groupRow = parent as JanusGroupRow;
				if (groupRow != null && groupRow.Group is GridEXGroup && ((GridEXGroup)groupRow.Group).Column == this)
					return groupRow.GroupValue;
			}
			return row == null ? null : row.GetValue(this);
		}

		// The value an emptied cell of the column takes in a row: the column's DefaultValue, else DBNull for a row of
		// a data table and null for any other source.
		internal object GetEmptyValue(object dataRow)
		{
			if (this.DefaultValue != null)
				return this.DefaultValue;
			if (dataRow is System.Data.DataRowView || dataRow is System.Data.DataRow)
				return DBNull.Value;
			return null;
		}

		public GridEXTable Table
		{
			get { return this.BaseTable as GridEXTable; }
		}

		public string DataMember
		{
			get { return this.BaseDataMember; }
			set { this.BaseDataMember = value; }
		}

		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		public string Caption
		{
			get { return this.BaseDisplayName; }
			set { this.BaseDisplayName = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; this.OnSettingsChanged(); }
		}

		public int Width
		{
			get { return this.width; }
			set { this.width = value; this.OnSettingsChanged(); }
		}

		public ColumnType ColumnType
		{
			get { return this.columnType; }
			set { this.columnType = value; this.OnSettingsChanged(); }
		}

		public EditType EditType
		{
			get { return this.editType; }
			set { this.editType = value; this.OnSettingsChanged(); }
		}

		public int LeftMargin
		{
			get { return this.leftMargin; }
			set { this.leftMargin = value; this.OnSettingsChanged(); }
		}

		public int TopMargin
		{
			get { return this.topMargin; }
			set { this.topMargin = value; this.OnSettingsChanged(); }
		}

		public int RightMargin
		{
			get { return this.rightMargin; }
			set { this.rightMargin = value; this.OnSettingsChanged(); }
		}

		public int BottomMargin
		{
			get { return this.bottomMargin; }
			set { this.bottomMargin = value; this.OnSettingsChanged(); }
		}

		// The total the column's cells show in the total row and the group footers.
		public AggregateFunction AggregateFunction { get; set; }

		public bool WordWrap
		{
			get { return this.wordWrap; }
			set { this.wordWrap = value; this.OnSettingsChanged(); }
		}

		public bool ActAsSelector
		{
			get { return this.actAsSelector; }
			set { this.actAsSelector = value; this.OnSettingsChanged(); }
		}

		public Size BoundImageSize
		{
			get { return this.boundImageSize; }
			set { this.boundImageSize = value; this.OnSettingsChanged(); }
		}

		public GridEX GridEX
		{
			get { return this.Table == null ? null : this.Table.GridEX; }
		}

		// A setting or the caption changed: the column's table lays its grid out again.
		protected override void OnSettingsChanged()
		{
			base.OnSettingsChanged();
			if (this.Table != null && !this.Table.IsAutoSizing)
				this.Table.OnChanged();
		}

		protected override void OnDisplayNameChanged()
		{
			this.OnSettingsChanged();
		}

		// A setting of the column's cell or header style changed.
		void Internal.IFormatStyleOwner.InvalidateFormatStyleLayout()
		{
			this.OnSettingsChanged();
		}

		GridEX Internal.IFormatStyleOwner.GridEX
		{
			get { return this.GridEX; }
		}

		/// <summary>
		/// Resizes the column to fit the values of its rows; a column of no grid is left as it is.
		/// </summary>
		public void AutoSize()
		{
			if (this.GridEX != null)
			{
				this.GridEX.AutoSizeColumn(this, false);
			}
		}

		// Position among the table's columns: its place in the Columns collection until one is set. Setting one moves
		// the columns between the old and the new place by one, so a table's positions stay 0 to Count - 1.
		private int position = -1;

		public int Position
		{
			get
			{
				if (this.position >= 0 || this.Table == null)
					return this.position < 0 ? 0 : this.position;
				return this.Table.Columns.IndexOf(this);
			}
			set
			{
				GridEXTable table = this.Table;
				if (table == null)
				{
					this.position = value;
					return;
				}
				int count = table.Columns.Count;
				if (value > count - 1)
					value = count - 1;
				if (value < 0)
					value = 0;
				int old = this.Position;
				if (old == value)
					return;
				foreach (GridEXColumn column in table.Columns)
				{
					if (column == this)
						continue;
					int place = column.Position;
					if (old < value && place > old && place <= value)
						column.position = place - 1;
					else if (old > value && place >= value && place < old)
						column.position = place + 1;
					else
						column.position = place;
				}
				this.position = value;
				this.OnSettingsChanged();
			}
		}

		// The place in a column set (row, column and spans).
		public GridEXColumnSet ColumnSet { get; set; }
		public int RowIndex { get; set; }
		public int ColumnIndex { get; set; }
		public int RowSpan { get; set; } = 1;
		public int ColumnSpan { get; set; } = 1;

		// Display.
		public TextAlignment TextAlignment { get; set; }
		public TextAlignment LineAlignment { get; set; }
		public TextAlignment HeaderAlignment { get; set; }
		public GridEXFormatStyle CellStyle { get; set { field = value ?? new GridEXFormatStyle(); field.Owner = this; this.OnSettingsChanged(); } } = new GridEXFormatStyle();
		public GridEXFormatStyle HeaderStyle { get; set { field = value ?? new GridEXFormatStyle(); field.Owner = this; this.OnSettingsChanged(); } } = new GridEXFormatStyle();
		public string FormatString { get; set; } = "";
		public int MaxLines { get; set; } = 1;
		public int MinLines { get; set; } = 1;
		public bool IsRightToLeft { get; set; }
		public RightToLeft RightToLeft { get; set; } = RightToLeft.Inherit;
		public Image HeaderImage { get; set; }
		public string HeaderImageKey { get; set; } = "";
		public int HeaderImageIndex { get; set; } = -1;
		public ColumnOwnerDrawnMode OwnerDrawnMode { get; set; }
		public bool CardViewCaptionVisible { get; set; } = true;
		public int CardRealHeight { get; set; }
		public int CardRealWidth { get; set; }
		public int ActualWidth { get; set; }
		public int BoundWidth { get; set; }
		public Color BoundImageMaskColor { get; set; } = Color.Empty;
		// The order the column is sorted in: its group's, else its sort key's, in its table (nothing called the
		// table's RefreshSortIndicators, so a sorted column's header showed no arrow); a column of no table keeps
		// the order set.
		private SortOrder sortOrder;

		public SortOrder SortOrder
		{
			get
			{
				if (this.Table == null)
					return this.sortOrder;
				foreach (GridEXGroup group in this.Table.Groups)
				{
					if (group.Column == this)
						return group.SortOrder;
				}
				foreach (GridEXSortKey sortKey in this.Table.SortKeys)
				{
					if (sortKey.Column == this)
						return sortKey.SortOrder;
				}
				return SortOrder.Unsorted;
			}
			set { this.sortOrder = value; }
		}
		public SortIndicator SortIndicator { get; set; }
		public bool IsSorted { get; set; }
		public bool IsGrouped { get; set; }

		// What the user may do with the column.
		public bool AllowSize { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool AllowDrag { get; set; } = true;
		public bool Selectable { get; set; } = true;
		public SelectableCells SelectableCells { get; set; } = SelectableCells.All;
		public bool ShowInFieldChooser { get; set; } = true;
		public bool ShowWhenGrouped { get; set; }
		public bool ShowRowSelector
		{
			get { return this.showRowSelector; }
			set { this.showRowSelector = value; this.OnSettingsChanged(); }
		}
		public bool UseHeaderSelector { get; set; }

		// Data and comparison.
		private Type type;

		// The type of the column's values: the one set, else the type of the data field the column is bound to.
		public Type Type
		{
			get
			{
				if (this.type != null)
					return this.type;
				System.ComponentModel.PropertyDescriptor descriptor = this.GetFieldDescriptor();
				return descriptor == null ? null : descriptor.PropertyType;
			}
			set { this.type = value; }
		}
		public TypeCode DataTypeCode { get; set; } = TypeCode.Object;
		public ColumnBoundMode BoundMode { get; set; } = ColumnBoundMode.Bound;
		public ColumnCompareTarget CompareTarget { get; set; }
		public bool MultipleValues { get; set; }
		public string MultipleValueDataMember { get; set; } = "";
		public object DefaultValue { get; set; }

		// Editing.
		// The column's value list: HasValueList set gives the column a list of its own (the designers and the input
		// mask dialog set it, then add to ValueList); cleared, the column has none. Callers that see HasValueList read
		// ValueList without a check.
		private GridEXValueListItemCollection valueList;

		public GridEXValueListItemCollection ValueList
		{
			get { return this.valueList; }
			set { this.valueList = value; }
		}

		public bool HasValueList
		{
			get { return this.valueList != null; }
			set
			{
				if (!value)
					this.valueList = null;
				else if (this.valueList == null)
					this.valueList = new GridEXValueListItemCollection(this);
			}
		}
		public GridEXDropDown DropDown { get; set; }
		// The list the cell editor offers, when it differs from the list the cells show; and whether an edit must
		// take a value from the list.
		public GridEXValueListItemCollection EditValueList { get; set; }
		public bool LimitToList { get; set; }
		public ButtonStyle ButtonStyle { get; set; } = ButtonStyle.NoButton;
		public string ButtonText { get; set; } = "";
		public Image ButtonImage { get; set; }
		public CellButtonDisplayMode ButtonDisplayMode { get; set; }
		public CellButtonDisplayMode EditButtonDisplayMode { get; set; }
		public CheckBoxAlignment CheckBoxAlignment { get; set; }
		public object CheckBoxTrueValue { get; set; } = true;
		public object CheckBoxFalseValue { get; set; } = false;
		public object CheckBoxNullValue { get; set; }
		public bool CheckBoxTriState { get; set; }
		public TriState CalendarTodayButtonVisible { get; set; }
		public TriState CalendarNoneButtonVisible { get; set; }
		public int MaxLength { get; set; }
		public CharacterCasing CharacterCasing { get; set; } = CharacterCasing.Normal;
		public string InputMask { get; set; } = "";
		public char MaskPrompt { get; set; } = '_';
		public bool IncludeLiterals { get; set; } = true;
		public char PasswordChar { get; set; }
		public bool AutoComplete { get; set; } = true;
		public decimal UpDownMinimum { get; set; }
		public decimal UpDownMaximum { get; set; } = 100;
		public decimal UpDownIncrement { get; set; } = 1;

		// Filter row.
		public ConditionOperator FilterRowComparison { get; set; } = ConditionOperator.Equal;
		public FilterEditType FilterEditType { get; set; }

		public void ResetFilterRowComparison()
		{
			this.FilterRowComparison = ConditionOperator.Equal;
		}

		// Tooltips: of the header, of the cell button, and which one the cells show.
		public string HeaderToolTip { get; set; } = "";
		public string ButtonToolTipText { get; set; } = "";
		public CellToolTip CellToolTip { get; set; }

		// The cells' tooltip with Default resolved through the table.
		internal CellToolTip CellToolTipInternal
		{
			get
			{
				if (this.CellToolTip == CellToolTip.Default && this.Table != null)
					return this.Table.CellToolTipInternal;
				return this.CellToolTip;
			}
		}
	

		// The text format of the column's cells in a style: the style's alignments, with the column's wrapping.
		internal Janus.Windows.GridEX.Internal.TextFormat GetStringFormat(GridEXFormatStyle style, bool useTextRenderer)
		{
			Janus.Windows.GridEX.Internal.TextFormat format = Janus.Windows.GridEX.Internal.JNSCK.GetStringFormatter(style, useTextRenderer);
			format.WordWrap = this.WordWrap;
			format.MultiLines = this.WordWrap || this.MaxLines > 1;
			return format;
		}
	

		// The group of the column's table that groups by this column; null when the table is not grouped by it.
		public GridEXGroup Group
		{
			get
			{
				if (this.Table != null)
				{
					foreach (GridEXGroup group in this.Table.Groups)
					{
						if (group.Column == this)
							return group;
					}
				}
				return null;
			}
		}

		// The sort key of the column's table that sorts by this column; null when the table is not sorted by it.
		public GridEXSortKey SortKey
		{
			get
			{
				if (this.Table != null)
				{
					foreach (GridEXSortKey sortKey in this.Table.SortKeys)
					{
						if (sortKey.Column == this)
							return sortKey;
					}
				}
				return null;
			}
		}

		// The filter row button of the column's cell: the grid's setting.
		internal FilterRowButtonStyle GetFilterRowButtonStyle()
		{
			GridEX grid = this.Table != null ? this.Table.GridEX : null;
			return grid != null ? grid.FilterRowButtonStyle : FilterRowButtonStyle.ClearButton;
		}

		// The format of a header's text: the column's format with the given alignment when one is set.
		internal Janus.Windows.GridEX.Internal.TextFormat GetHeaderFormat(GridEXFormatStyle style, TextAlignment alignment, bool useTextRenderer)
		{
			Janus.Windows.GridEX.Internal.TextFormat format = this.GetStringFormat(style, useTextRenderer);
			if (alignment != TextAlignment.Empty)
				format.Alignment = Janus.Windows.GridEX.Internal.JNSCK.GetStringAlignmentFromNear(alignment);
			return format;
		}
	}
}
