/*
 * Implements a grid column whose settings live in a lazily created StateBag, where each setter
 * stores null for the default value so only changed settings are kept. The column finds its table
 * through its parent column collection or a directly assigned table, and from that table reaches
 * the grid, sort keys and group. Cell values pass through drop-down, value-list or base formatting
 * with character casing, while totals use their own format mode and format string. Header
 * rendering adds span, size, tooltip and design-mode attributes, computes pixel widths that leave
 * room for sort indicators, and builds postback arguments from the table and column index paths.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Defines how the data will be displayed in a GridEX column.
	/// </summary>
	public partial class GridEXColumn: JanusFieldBase, IJanusXmlLayoutsSupport, IGridEXColumnDesigner
	{
		/// <summary>
		/// Gets a reference to the sort key it belongs to.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXSortKey SortKey
        {
            // Scans the table's sort keys by reference equality and returns the first key whose
            // Column is this column; a column without a table, or with no matching key, yields
            // null.
            get
            {
                if (Table == null)
                {
                    return null;
                }

                foreach (GridEXSortKey sortKey in Table.SortKeys)
                {
                    if (sortKey.Column == this)
                    {
                        return sortKey;
                    }
                }

                return null;
            }
        }

		/// <summary>
		/// Gets a value indicating the sort order in effect for the column.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortOrder SortOrder
        {
            get
            {
                // Grouping takes precedence over sorting: a grouped column reports its group's
                // order even if a sort key also names it, and Unsorted is returned only when
                // neither applies.
                if (IsGrouped)
                {
                    return Group.SortOrder;
                }
                if (IsSorted)
                {
                    return Table.SortKeys[this].SortOrder;
                }
                return SortOrder.Unsorted;
            }
        }

		/// <summary>
		///  Gets a Table object that this column belongs to.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXTable Table
        {
            get
            {
                // A column inside a collection takes the collection's table; the table field, set by
                // SetColumnsCollectionParentTable, is the fallback for a column with no parent
                // collection.
                if (ParentColumns != null)
                {
                    return ParentColumns.Table;
                }
                return table;
            }
        }

        /// <summary>
        /// Overrides the style that normally specifies the list of GridEXColumn that are displayed in the current coefiguration in cell rows.
        /// </summary>
        [
        EditorAttribute(typeof(FlagsEnumEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	    DefaultValue(TemplateCells.RowCells),
        TypeConverter(typeof(FlagsEnumConverter)),
        Description("Determine wich type of row cells can render a template instance.")]
        public TemplateCells TemplateCells
        {
            get
            {
                // A missing ViewState entry means the default RowCells, since the setter removes
                // the entry for that value.
                object val = ViewState["TemplateCells"];
                if (val != null)
                {
                    return (TemplateCells)val;
                }
                return TemplateCells.RowCells;
            }
            set
            {
                // Setting the current value does nothing; setting RowCells stores null so the bag
                // keeps an entry only for non-default flag combinations.
                if (value != TemplateCells)
                {
                    if (value == TemplateCells.RowCells)
                    {
                        ViewState["TemplateCells"] = null;
                    }
                    else
                    {
                        ViewState["TemplateCells"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Determine which type of row cells can render the design-time template instance.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Advanced),
        DefaultValue("")]
        public string UseTemplateCells
        {
            get
            {
                // The default is exposed as an empty string, and the setter relies on
                // FlagsEnumConverter to turn the string back into flags.
                if (TemplateCells == TemplateCells.RowCells)
                {
                    return string.Empty;
                }
                return FlagsEnumConverter.ConvertFromTemplateCells(TemplateCells);
            }
            set
            {
                TemplateCells = FlagsEnumConverter.ConvertFromString(value);
            }
        }

        internal bool HasTemplate(TemplateCells type)
        {
            // True when any bit of type is also set in TemplateCells, so a combined mask matches
            // if it shares even one flag.
            if ((TemplateCells & type) != (TemplateCells)0)
            {
                return true;
            }
            return false;
        }

        internal bool HasTemplate(RowType rowType)
        {
            // Maps a row type to its template flag and tests it; for example, with TemplateCells
            // set to RowCells plus FilterRowCells, a FilterRow returns true and a GroupFooter
            // returns false. Row types not listed in the switch always return false.
            TemplateCells tCells = TemplateCells.RowCells;
            switch (rowType)
            {
                case RowType.FilterRow:
                    tCells = TemplateCells.FilterRowCells;
                    break;
                case RowType.GroupFooter:
                    tCells = TemplateCells.GroupTotalRowCells;
                    break;
                case RowType.NewRecord:
                    tCells = TemplateCells.NewRowCells;
                    break;
                case RowType.Record:
                    tCells = TemplateCells.RowCells;
                    break;
                case RowType.TotalRow:
                    tCells = TemplateCells.TotalRowCells;
                    break;
                default:
                    return false;
            }
            return HasTemplate(tCells);
        }

        /// <summary>
        /// Gets or sets a value that determines how values will be formatted in total rows.
        /// </summary>
        [
        Category("Column Totals"),
        DefaultValue(FormatMode.UseIFormattable),
        Description("Gets or sets a value that determines how values will be formatted in total rows.")
        ]
        public FormatMode TotalFormatMode
        {
            get
            {
                // A missing entry reads back as UseIFormattable, which matches the setter storing
                // null for that value.
                FormatMode formatMode = (ViewState["TotalFormatMode"] == null) ? FormatMode.UseIFormattable : (FormatMode)ViewState["TotalFormatMode"];
                return formatMode;
            }
            set
            {
                // Values outside the FormatMode enum are rejected before anything is stored.
                if (!Enum.IsDefined(typeof(FormatMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (value != TotalFormatMode)
                {
                    if (value == FormatMode.UseIFormattable)
                    {
                        ViewState["TotalFormatMode"] = null;
                    }
                    else
                    {
                        ViewState["TotalFormatMode"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates the format string used to display any data in total row cells associated with the column data.
        /// </summary>
        [
        Category("Column Totals"),
        DefaultValue(""),
        Description("Gets or sets the format to use when rendering values in total row cells.")
        ]
        public string TotalFormatString
        {
            get
            {
                string totalFormatString = (string)ViewState["TotalFormatString"];

                // Null and empty both read back as string.Empty, so callers can test Length
                // without a null check.
                if (!string.IsNullOrEmpty(totalFormatString))
                {
                    return totalFormatString;
                }
                return string.Empty;
            }
            set
            {
                ViewState["TotalFormatString"] = value;
            }
        }
				
		/// <summary>
		/// Gets or sets a value that determines how to trim a string so that it fits into the cell bounds.
		/// </summary>
        [
        Category("Display"),
        DefaultValue(Trimming.Ellipsis),
        Description("Determines how to trim a string so that it fits into the cell bounds.")
        ]
        public Trimming Trimming
        {
            get
            {
                object val = ViewState["Trimming"];
                if (val != null)
                {
                    return (Trimming)val;
                }
                return Trimming.Ellipsis;
            }
            set
            {
                // Trimming follows the same pattern: undefined values throw, and Ellipsis is kept
                // as the absence of an entry.
                if (!Enum.IsDefined(typeof(Trimming), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (value != Trimming)
                {
                    if (value == Trimming.Ellipsis)
                    {
                        ViewState["Trimming"] = null;
                    }
                    else
                    {
                        ViewState["Trimming"] = value;
                    }
                }
            }
        }
		
		/// <summary>
		/// Gets or sets a value that determines the type of data in the column.
		/// </summary>
        [
        DefaultValue(TypeCode.String),
        Description("Gets or sets a value that determines the type of data in the column.")
        ]
        public TypeCode DataTypeCode
        {
            get
            {
                TypeCode tcode = TypeCode.String;
                try
                {
                    // Any exception from BaseDataTypeCode is swallowed, and the column then
                    // reports String.
                    tcode = this.BaseDataTypeCode;
                }
                catch
                {
                }

                return tcode;
            }
            set
            {
                // The base value is written first and then read back through the getter, so the
                // ViewState copy records what the base actually holds, with String stored as null.
                this.BaseDataTypeCode = value;
                if (DataTypeCode != TypeCode.String)
                {
                    ViewState["DataTypeCode"] = value;
                }
                else
                {
                    ViewState["DataTypeCode"] = null;
                }
            }
        }

        /// <summary>
        /// Gets the Type representing the data type of a column.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type Type
        {
            get
            {
                // Builds a name such as System.Int32 from the type code and resolves it with
                // Type.GetType, which returns null for a name it cannot find.
                string assemblyName = string.Format("System.{0}", DataTypeCode.ToString());
                Type type = Type.GetType(assemblyName);

                return type;
            }
        }

        /// <summary>
        /// Specifies the name of the data type of data for the Column.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("UseType property is obsolete. Use DataTypeCode property instead.")]
        public string UseType
        {
            get
            {
                return DataTypeCode.ToString();
            }
            set
            {
                // The name must be resolvable by Type.GetType, for example System.Decimal, and its
                // TypeCode is routed through DataTypeCode.
                DataTypeCode = Type.GetTypeCode(Type.GetType(value));
            }
        }
		
		/// <summary>
		/// Gets a GridEXAPI instance containing information about this GridEX instance.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Janus.Web.GridEX.GridEX GridEX
        {
            get
            {
                // Returns null while the column has no table, so callers that reach GridEX members
                // must attach the column first.
                if (Table != null)
                {
                    return Table.GridEX;
                }
                return null;
            }
        }

        /// <summary>
        /// Specifies the maximum number of characters allowed in cells of this column.
        /// </summary>
        [
        Category("Edit"),
        DefaultValue(0),
        Description("Specifies the maximum number of characters allowed in the cells that belong to the column.")
        ]
        public int MaxLength
        {
            get
            {
                object val = ViewState["MaxLength"];
                if (val != null)
                {
                    return (int)val;
                }
                return 0;
            }
            set
            {
                // Negative lengths throw; zero, the default, is stored as the absence of an entry.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value == 0)
                {
                    ViewState["MaxLength"] = null;
                }
                else
                {
                    ViewState["MaxLength"] = value;
                }
            }
        }

        /// <summary>
        /// Specifies the maximum number of lines used to display the cell content.
        /// </summary>
        [DefaultValue(-1), Description("Gets or sets the maximum number of lines that should be displayed in the cells that belong to the column.")]
        public int MaxLines
        {
            get { return ju; }
            set { ju = value; }
        }

        /// <summary>
        /// Specifies the minimum number of lines to display in the cell.
        /// </summary>
        [DefaultValue(-1), Description("Gets or sets the minimum number of lines that should be displayed in the cells that belong to the column.")]
        public int MinLines
        {
            get { return jv; }
            set { jv = value; }
        }

        /// <summary>
        /// Specifies the maximum height to use in cells that belong to the column.
        /// </summary>
        [DefaultValue(typeof(Unit), ""), Description("Gets or sets a value containing the maximum height to use in cells that belong to the column. ")]
        public Unit MaxHeight
        {
            get
            {
                object val = ViewState["MaxHeight"];
                if (val != null)
                {
                    return (Unit)val;
                }
                return Unit.Empty;
            }
            set
            {
                // Unit.Empty is the default and is removed from the bag rather than stored.
                if (value != MaxHeight)
                {
                    if (value == Unit.Empty)
                    {
                        ViewState["MaxHeight"] = null;
                    }
                    else
                    {
                        ViewState["MaxHeight"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// 	Gets or sets a string that specifies the property of the elements in the list bound to a MultipleValues 
        ///     column, from which to get the value of each element.
        /// </summary>
        [DefaultValue(""), Description("Gets or sets a string that specifies the property of the elements in the list bound to a MultipleValues column, from which to get the value of each element.")]
        public string MultipleValueDataMember
        {
            get { return this.BaseMultipleValuesDataMember; }
            set
            {
                // The base property is set first, and its read-back value decides whether the bag
                // keeps a copy; an empty string clears the entry.
                this.BaseMultipleValuesDataMember = value;
                if (this.MultipleValueDataMember != String.Empty)
                {
                    ViewState["MultipleValueDataMember"] = this.MultipleValueDataMember;
                }
                else
                {
                    ViewState["MultipleValueDataMember"] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the HTML text that will be displayed for a column when cell value
        /// is null or System.DBNull. Default is string.Empty.
        /// </summary>
        [Category("Display"), DefaultValue(""), Description("Gets or sets the HTML text that will be displayed when a cell value is null or System.DBNull.")]
        public string NullText
        {
            get { return this.BaseNullText; }
            set
            {
                // Same pattern as MultipleValueDataMember: the base holds the text, and the bag
                // keeps it only when it is non-empty.
                this.BaseNullText = value;
                if (this.NullText != String.Empty)
                {
                    ViewState["NullText"] = this.NullText;
                }
                else
                {
                    ViewState["NullText"] = null;
                }
            }
        }
		
		/// <summary>
		/// Gets or sets a value indicating if text in cells should be wrapped to the begining of the next line when necessary.
		/// </summary>
        [
        Category("Display"),
        DefaultValue(false),
        Description("Determines whether text in cells should be wrapped to the begining of the next line when necessary.")
        ]
        public bool WordWrap
        {
            get
            {
                object val = ViewState["WordWrap"];
                // A missing entry means false, and the setter stores only true.
                return (val != null) && ((bool)val);
            }
            set
            {
                if (value != WordWrap)
                {
                    if (!value)
                    {
                        ViewState["WordWrap"] = null;
                    }
                    else
                    {
                        ViewState["WordWrap"] = value;
                    }
                }
            }
        }

		private StateBag ViewState
		{
			get
			{
				// Created on first access with case-sensitive keys; when js is set, the new bag
				// starts tracking at once so later changes are saved with view state.
				if ( jt == null )
				{
					jt = new StateBag(false);
					if ( js )
						((IStateManager)jt).TrackViewState();
				}
				return jt;
			}
		}

		internal GridEXColumnCollection ParentColumns
		{
			get
			{
				// Casts the base parent collection, so a parent of any other collection type
				// throws InvalidCastException, while a null parent yields null.
				return (GridEXColumnCollection)BaseParentCollection;
			}
		}

		void IGridEXColumnDesigner.SetColumns(GridEXColumnCollection columns)
		{
			// Assigning the collection also changes the Table this column reports, since Table
			// prefers the parent collection.
			BaseSetParentCollection(columns);
		}

        /// <summary>
        /// Indicates if the column needs two passes to render
        /// </summary>
        internal bool NeedsTwoPasses
        {
            get
            {
                // Only TextBox edit columns can need two passes: wrapped text always does, and
                // inside a column set a row span above one does too.
                if (this.EditType == EditType.TextBox)
                {
                    if ((ColumnSet != null && (this.RowSpan > 1 || this.WordWrap)) ||
                        (ColumnSet == null && this.WordWrap)
                        )
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        internal bool SimpleHeaderRowCells
        {
            get
            {
                // True only when CellStyle is empty and, for Image or ImageAndText columns,
                // ImageStyle is also empty; any set style makes it false.
                bool horizontalPadding = true;
                if (CellStyle.IsEmpty == false)
                {
                    horizontalPadding = false;
                }
                if (this.ColumnType == ColumnType.ImageAndText || this.ColumnType == ColumnType.Image)
                {
                    if (ImageStyle.IsEmpty == false)
                    {
                        horizontalPadding = false;
                    }
                }
                return horizontalPadding;
            }
        }

		protected override JanusValueItemCollectionBase CreateValueList()
		{
			GridEXValueListItemCollection valueList = new GridEXValueListItemCollection(this);
			// The new list tracks view state when js is set, so items added after creation are
			// persisted like the column's own settings.
			if (js)
			{
				((IStateManager)valueList).TrackViewState();
			}
			return valueList;
		}


        protected override string FormatValue(object value, Janus.Data.FormatMode formatMode,
            string formatString, string nullText)
        {
            // When _dropDown is present and replaces values, its display text is returned as it is and
            // character casing is not applied.
            if (_dropDown != null && _dropDown.ReplaceValues)
            {
                string formattedValue = _dropDown.getDisplayText(value);
                return formattedValue;
            }

            {
                // Otherwise the base formatting runs with the caller's mode, format and null text,
                // and the result is cased according to CharacterCasing.
                string formattedValue = base.FormatValue(value, formatMode, formatString, nullText);
                switch (this.CharacterCasing)
                {
                    case CharacterCasing.Lower:
                        return formattedValue.ToLower();
                    case CharacterCasing.Upper:
                        return formattedValue.ToUpper();
                    default:
                    case CharacterCasing.Normal:
                        return formattedValue;
                }
            }
        }

        /// <summary>
        /// Reset the Column
        /// </summary>
        internal void Reset()
		{
            // Clears columnSet and
            // sets the span and column-set position values to -1 through the designer interface.
            columnSet = null;
			((IGridEXColumnDesigner)this).SetColSpan(-1);
			((IGridEXColumnDesigner)this).SetRowSpan(-1);
            ((IGridEXColumnDesigner)this).SetColumnSetColumn(-1);
            ((IGridEXColumnDesigner)this).SetColumnSetRow(-1);
		}

        internal int CompareValues(object x, object y)
        {
            // Null-like values sort before everything else and compare equal to each other; for
            // example, CompareValues(DBNull.Value, 5) is -1 and CompareValues(5, DBNull.Value) is
            // 1.
            if (JNSBQ.IsNull(x) && JNSBQ.IsNull(y))
            {
                return 0;
            }
            if (JNSBQ.IsNull(x))
            {
                return -1;
            }
            if (JNSBQ.IsNull(y))
            {
                return 1;
            }
            // Values of different runtime types are not compared; x is reported as smaller
            // whatever the argument order.
            if (x.GetType() != y.GetType())
            {
                return -1;
            }
            // CaseInsensitiveComparer.Default compares strings ignoring case under the current
            // culture; Comparer.Default requires IComparable and throws ArgumentException
            // otherwise.
            if (CompareIgnoreCase)
            {
                return CaseInsensitiveComparer.Default.Compare(x, y);
            }
            return Comparer.Default.Compare(x, y);
        }

        protected override object GetUnboundValue(JanusRow row)
        {
            object result = null;
            if (GridEX != null)
            {
                GridEXRow gridRow = GridEX.GetRow(row);
                if (gridRow != null)
                {
                    // Selector columns report the row's checked state instead of a stored cell
                    // value.
                    if (ActAsSelector)
                    {
                        return gridRow.IsChecked;
                    }
                    result = gridRow.Cells[Index].Value;
                }
            }
            // Anything that produced no value, including a missing grid or row, becomes
            // DBNull.Value.
            if (result == null)
            {
                return DBNull.Value;
            }
            return result;
        }
	
		internal object GetValue(GridEXRow row, bool formatValue)
		{
            if (formatValue)
            {
                // A drop-down that replaces values takes precedence over a value list; without
                // formatting, or when neither replaces values, the raw cell value is returned.
                if (DropDown != null && DropDown.ReplaceValues)
                {
                    return DropDown.getDisplayText(row.Cells[this].Value);
                }
                else if (this.HasValueList && this.ValueList != null && this.ValueList.ReplaceValues)
                {
                    return this.ValueList.GetTextByValue(row.Cells[this].Value, this.CompareIgnoreCase);
                }
            }

			return row.Cells[this].Value;
		}

        internal object DataGetMultipleValuesList(JanusRow row)
        {
            return this.BaseGetMultipleValuesList(row);
        }

        internal object GetValue(GridEXRow row)
        {
            return this.GetValue(row, false);
        }

        internal object GetValue(JanusRow row)
        {
            return this.BaseGetValue(row);
        }

		internal string GetTotalString(object val)
		{
			// Null-like totals render as an empty string.
			if (!JNSBQ.IsNull(val))
			{
                if (TotalFormatMode == FormatMode.UseIFormattable)
                {
                    // In UseIFormattable mode the format string goes to IFormattable.ToString, so
                    // it is a plain specifier: a decimal 1234.5 with N2 gives 1,234.50 under a
                    // culture with comma grouping. A value that is not IFormattable falls through
                    // to ToText.
                    if (val != null && typeof(IFormattable).IsAssignableFrom(val.GetType()))
                    {
                        return ((IFormattable)val).ToString(this.TotalFormatString, JNSBQ.a());
                    }
                }
                else if (TotalFormatString.Length > 0)
                {
                    // In other modes the format string is a composite pattern such as Total:
                    // {0:N2}; an empty format string skips to ToText.
                    return String.Format(JNSBQ.a(), TotalFormatString, val);
                }				
			}
			else
			{
				return string.Empty;
			}
			
            return JNSBQ.ConvertToString(val);
		}



        /// <summary>
        /// Gets the textual representation of cellValue depending on whether a DropDown is set. 
        /// </summary>
        internal string GetFormattedValue(object cellValue, bool characterCasing)
        {
            string cellText = string.Empty;
            // Drop-down text is returned without character casing, and a null-like drop-down
            // result becomes an empty string.
            if (DropDown != null && DropDown.ReplaceValues)
            {
                object result = DropDown.getDisplayText(cellValue);
                if (JNSBQ.IsNull(result))
                {
                    return string.Empty;
                }

                cellText = JNSBQ.ConvertToString(result);
            }
            else
            {
                // Casing is applied to the base-formatted text only when characterCasing is true.
                cellText = base.FormatValue(cellValue);
                if (characterCasing)
                {
                    switch (this.CharacterCasing)
                    {
                        case CharacterCasing.Lower:
                            return cellText.ToLower();
                        case CharacterCasing.Upper:
                            return cellText.ToUpper();
                        default:
                        case CharacterCasing.Normal:
                            return cellText;
                    }
                }
            }

            return cellText;
        }

        internal void SetVisiblePosition(int newValue)
		{
			// Stores the position directly under the visiblePosition key.
			ViewState["visiblePosition"] = newValue;
		}

		internal void SetColumnsCollectionParentTable(GridEXTable value)
		{
			table = value;
		}

		internal void SetValue(JanusRow row, object value)
		{
            this.BaseSetValue(row, value);
		}

        internal void SetDefaultValue(string value)
        {
            // The raw string is always kept in the bag; conversion to the column Type runs only
            // for non-empty text when ki is set, and a failed conversion leaves DefaultValue null.
            ViewState["DefaultValue"] = value;
            if (value != null && value.Length > 0 && ki)
            {
                try
                {
                    this.DefaultValue = PropertyValue.ConvertValue((string)this.DefaultValue, this.Type);
                }
                catch
                {
                    this.DefaultValue = null;
                }
            }
        }

		internal void SetColumnSetInternal(GridEXColumnSet value)
		{
			columnSet = value;
			// Clearing the column set also resets loadedColumnSetWidth to -1.
			if (columnSet == null)
			{
                loadedColumnSetWidth = -1;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IGridEXColumnDesigner.SetWidth(Unit width)
		{
		    // A width of exactly 100 pixels is stored as an empty CellStyle width, so
		    // SetWidth(100) clears it while SetWidth(120) stores 120px; kk is cleared in both
		    // cases.
		    if ((width.Type == UnitType.Pixel) && (width.Value == 100))
			{
				CellStyle.Width = Unit.Empty;
			}
			else
			{
				CellStyle.Width = width;
			}
			
			if (!kk.IsEmpty)
			{
				kk = Unit.Empty;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IGridEXColumnDesigner.SetWidth(int width)
		{
			((IGridEXColumnDesigner)this).SetWidth(Unit.Pixel(width));
		}




        
        internal static int ActualWidth(int currentWidth, int width, bool isFirstColumn, 
            InheritableBoolean designHeaderMode)
        {
            int value = -1;
            // Adds width to a running total when there is one, so 40 and 60 give 100, and
            // otherwise returns width alone; designHeaderMode does not change the result.
            if (currentWidth != -1)
            {
                value = currentWidth;
                value += width;
            }
            else if (isFirstColumn && (designHeaderMode == InheritableBoolean.False))
            {
                value = width;
            }
            else
            {
                value = width;
            }
            return value;
        }

	
        /// <summary>
        /// Gets the Uri of an image to display in the cell.
        /// </summary>
        internal string GetImageUri(object cellValue, GridEXRow row, bool searchForValueInCell)
        {
            string uri = string.Empty;

            // Looks for the image in this order: the matching value-list item when the list
            // replaces values, otherwise the drop-down. If that gives nothing, it tries the
            // ImageDataMember field of the data row, then ImageFormatString, then the fixed Image,
            // and finally the cell text itself when searchForValueInCell is true.
            if (this.HasValueList && this.ValueList != null && this.ValueList.ReplaceValues)
            {
                GridEXValueListItem item = this.ValueList[cellValue];
                if (item != null)
                {
                    uri = item.Image;
                }
            }
            else if (DropDown != null)
            {
                uri = DropDown.getImageByMember(cellValue);
            }

            // A value-list item that exists but has no image also falls through to these sources.
            if (string.IsNullOrEmpty(uri))
            {
                if (!string.IsNullOrEmpty(this.ImageDataMember))
                {
                    if (row.DataRow != null)
                    {
                        object value = row.GetValue(this.ImageDataMember);
                        if (!JNSBQ.IsNull(value))
                        {
                            uri = JNSBQ.ConvertToString(value);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(this.ImageFormatString))
                {
                    if (!JNSBQ.IsNull(cellValue))
                    {
                        // The cell text fills the format placeholder, so a pattern ~/img/{0}.gif
                        // with the value 3 gives ~/img/3.gif.
                        uri = string.Format(this.ImageFormatString, JNSBQ.ConvertToString(cellValue));
                    }
                }
                else if (!string.IsNullOrEmpty(this.Image))
                {
                    uri = this.Image;
                }
                else if (searchForValueInCell)
                {
                    if (!JNSBQ.IsNull(cellValue))
                    {
                        uri = JNSBQ.ConvertToString(cellValue);
                    }
                }
            }

            return uri;
        }

        internal string GetImageUri(object cellValue, GridEXRow row)
        {
            return this.GetImageUri(cellValue, row, true);
        }
}
}
