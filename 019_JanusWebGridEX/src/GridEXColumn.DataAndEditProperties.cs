/*
 * Keeps the data, display, edit and filter-row settings of a grid column, mostly in ViewState
 * under one key per setting. Getters read that key and fall back to a fixed default. Setters store
 * null when given the default, so only non-default values occupy view state. A few settings live
 * in the Janus.Data base members and are copied into ViewState after each set. The hidden Use*
 * string properties give serializable string forms of object-valued settings, and their setters
 * only record the incoming string in private fields. Filter-row settings left at Default are
 * resolved through the owning GridEX, and ActAsSelector forces the column and edit types to
 * CheckBox.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
    public partial class GridEXColumn: Janus.Data.JanusFieldBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Design.IGridEXColumnDesigner
    {
    	/// <summary>
    	/// Returns null for the layout collection element name, so no element name is supplied for
    	/// this column in XML layouts.
    	/// </summary>
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// Gets or sets a value containing the image height in pixels.
        /// </summary>
        [DefaultValue(typeof(Unit), ""),
        Category("Display"),
        Description("Gets or sets a value containing the image height in pixels.")]
        public Unit ImageHeight
        {
            get
            {
                // No ViewState key of its own: the height is read from and written to ImageStyle,
                // so it changes whenever ImageStyle.Height does.
                return this.ImageStyle.Height;
            }
            set
            {
                // Writes only on a real change, so setting the current height leaves ImageStyle
                // untouched.
                if (value!= this.ImageStyle.Height)
                {
                    this.ImageStyle.Height= value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value which determines if values not in a value list or a dropdown should be allowed.
        /// </summary>
        [DefaultValue(true)]
        [Category("Combo Settings")]
        [Description("Gets or sets a value specifying whether values not in a value list or a dropdown should be allowed.")]
        public bool LimitToList
        {
            get
            {
                // true is the default and is never stored, so a missing entry and a stored true
                // both read as true; only false is kept.
                object res = this.ViewState["LimitToList"];
                return (res == null || (bool)res == true);
            }
            set
            {
                if (value != this.LimitToList)
                {
                    // Storing null for true removes the entry; comparing with the current value
                    // first skips a write when nothing changes.
                    if (value == true)
                        this.ViewState["LimitToList"] = null;
                    else
                        this.ViewState["LimitToList"] = value;
                }
            }
        }

        /// <summary>
        /// Indicates the URL to link in the column cell. 
        /// </summary>
        [DefaultValue(""),
        Category("Link"),
        Description("Gets or sets a value containing the URL link to use when rendering values in row cells. ")]
        public string Link
        {
            get
            {
                // Null and empty are both reported as string.Empty, so callers never see null from
                // this getter.
                string result = (string)this.ViewState["Link"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return string.Empty;

            }
            set
            {
                // Null and "" both clear the key, so the two spellings of "no link" persist the
                // same way.
                if (value != this.Link)
                    if (string.IsNullOrEmpty(value))
                        this.ViewState["Link"] = null;
                    else
                        this.ViewState["Link"] = value;
            }
        }

        /// <summary>
        /// Indicates how the column link URL should be formatted if a <see cref="LinkDataMember"/> is
        /// specified.
        /// </summary>
        [DefaultValue(""),
        Category("Link"),
        Description("Gets or sets a format to build a valid URL link when rendering values in row cells.")]
        public string LinkFormatString
        {
            get
            {
                // Same storage pattern as Link: missing or empty reads back as string.Empty.
                string result = (string)this.ViewState["LinkFormatString"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return string.Empty;

            }
            set
            {
                // An empty format clears the key instead of storing "".
                if (value != this.LinkFormatString)
                    if (string.IsNullOrEmpty(value))
                        this.ViewState["LinkFormatString"] = null;
                    else
                        this.ViewState["LinkFormatString"] = value;
            }
        }

        /// <summary>
        /// Indicates the data source DataField name which provides the URL to link in the column cell. 
        /// </summary>
        [DefaultValue(""),
        Category("Link"),
        Description("Gets or sets the name of a property in the data source for which the column displays the link.")]
        public string LinkDataMember
        {
            get
            {
                // Missing or empty entries read as string.Empty, matching the declared default of
                // "".
                string result = (string)this.ViewState["LinkDataMember"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return string.Empty;

            }
            set
            {
                // Clearing to null or "" removes the key; any other name is stored as given.
                if (value != this.LinkDataMember)
                    if (string.IsNullOrEmpty(value))
                        this.ViewState["LinkDataMember"] = null;
                    else
                        this.ViewState["LinkDataMember"] = value;
            }
        }

        /// <summary>
        /// Indicates the target window or frame to display the content of linked URL in the column cell . 
        /// </summary>
        [DefaultValue(""),
        Category("Link"),
        Description("Gets or sets the name of a target for which the link displays its content.")]
        public string LinkTarget
        {
            get
            {
                // A missing or empty entry reads back as string.Empty.
                string result = (string)this.ViewState["LinkTarget"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return string.Empty;

            }
            set
            {
                // Null or "" clears the key; any other target is stored as given.
                if (value != this.LinkTarget)
                    if (string.IsNullOrEmpty(value))
                        this.ViewState["LinkTarget"] = null;
                    else
                        this.ViewState["LinkTarget"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the DataSource DataField which populates GridEXColumn.
        /// </summary>
        [DefaultValue(""),
        Category("Data"),
        Description("Gets or sets the name of a property in the data source for which the column displays its data.")]
        public string DataMember
        {
            get
            {
                // The value comes from BaseDataMember, not from ViewState; the ViewState entry
                // written by the setter is only a copy.
                return this.BaseDataMember;
            }
            set
            {
                // The base member is set first, and the check below reads it back through the
                // getter, so ViewState mirrors what the base actually holds.
                this.BaseDataMember= value;
                if (DataMember != string.Empty)
                {
                    // A non-empty name is copied into ViewState; an empty one removes the key.
                    this.ViewState["DataMember"] = DataMember;
                    
                }
                else
                {
                    this.ViewState["DataMember"] = null;
                    
                }
                
            }
        }

        /// <summary>
        /// Indicates the mode is used when formatting group row values.
        /// </summary>
        [DefaultValue(FormatMode.UseIFormattable),
        Category("Groups"),
        Description("Determines how values will be formatted in total rows.")]
        public FormatMode DefaultGroupFormatMode
        {
            get
            {
                // A missing entry reads as UseIFormattable.
                object result = this.ViewState["DefaultGroupFormatMode"];
                if (result != null)
                {
                    return (FormatMode)result;
                }

                return FormatMode.UseIFormattable;

            }
            set
            {

                // Undefined numeric values cast to FormatMode are rejected before any comparison
                // or storage.
                if (!Enum.IsDefined(typeof(FormatMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // Both UseDefault and UseIFormattable clear the key, so after setting UseDefault
                // the getter returns UseIFormattable.
                if (value != this.DefaultGroupFormatMode)
                    if (value == FormatMode.UseDefault || value == FormatMode.UseIFormattable)
                        this.ViewState["DefaultGroupFormatMode"] = null;
                    else
                        this.ViewState["DefaultGroupFormatMode"] = value;
            }
        }
        
        /// <summary>
        /// Indicates the format to use when rendering group row values.
        /// </summary>
        [DefaultValue(""),
        Category("Groups"),
        Description("Indicates the format to use when rendering group row values.")]
        public string DefaultGroupFormatString
        {
            get
            {
                // Null and empty both read as string.Empty.
                string result = (string)this.ViewState["DefaultGroupFormatString"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return string.Empty;

            }
            set
            {
                // Unlike the link properties, any changed value is stored as given, including "";
                // the getter still maps a stored "" to string.Empty.
                if (value != this.DefaultGroupFormatString)
                    this.ViewState["DefaultGroupFormatString"] = value;
            }
        }

        /// <summary>
        /// Indicates the group mode used when grouping rows.
        /// </summary>
        [DefaultValue(GroupInterval.Value),
        Category("Groups"),
        Description("Determines how groups should be calculated.")]
        public GroupInterval DefaultGroupInterval
        {
            get
            {
                // The interval is held by the base class in its own enum type and converted to
                // GroupInterval on every read.
                return Data.DataEnumConverter.ConvertOut(this.BaseGroupInterval);
            }
            set
            {
                // The value goes through DataEnumConverter into BaseGroupInterval, then is read
                // back through the getter so the ViewState copy reflects the converted value.
                this.BaseGroupInterval = Data.DataEnumConverter.ConvertIn(value);

                // GroupInterval.Value is the default and removes the key; any other interval is
                // stored.
                if (this.DefaultGroupInterval != GroupInterval.Value)
                    this.ViewState["DefaultGroupInterval"] = this.DefaultGroupInterval;
                else
                    this.ViewState["DefaultGroupInterval"] = null;
            }
        }
        
        /// <summary>
        /// Gets or sets the text displayed in a group header row before the group row value.
        /// </summary>
        [Category("Groups"),
        Description("The text displayed in a group header row before the group row value."),
        DefaultValue("")]
        public string DefaultGroupPrefix
        {
            get
            {
                // A stored non-empty prefix wins; otherwise the prefix is built from the current
                // Caption.
                string result = (string)this.ViewState["DefaultGroupPrefix"];
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
                // Example: with Caption "Order Date" the default prefix is "Order Date: ", and it
                // follows later caption changes because it is never stored.
                return string.Format("{0}: ", Caption);
            }
            set
            {
                // Compared against the effective prefix, which may be the caption-based default.
                if (value != this.DefaultGroupPrefix)
                {
                    // A value equal to the caption-based text is dropped so it keeps following
                    // Caption. An empty string is stored, but the getter treats it as unset and
                    // returns the caption-based text.
                    if (string.Compare(value, string.Format("{0}: ", Caption)) == 0)
                        this.ViewState["DefaultGroupPrefix"] = null;
                    else
                        this.ViewState["DefaultGroupPrefix"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default value for the column when adding a new row.
        /// </summary>
        [DefaultValue((string)null),
        Category("Edit"),
        Description("Gets or sets the default value for the column when adding a new row."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        TypeConverter(typeof(StringConverter))]
	    public object DefaultValue
	    {
		    get
		    {
			    // Any stored object, of any type, is returned as is; a missing entry gives null.
			    object result = this.ViewState["DefaultValue"];
			    if (result != null)
			    {
                    return result;
			    }
			    
			    return null;
		    }
		    set
		    {
                // Null removes the key; any other object is stored as given.
                if (value == null)
                    this.ViewState["DefaultValue"] = null;
                else
                    this.ViewState["DefaultValue"] = value;
		    }
	    }

        /// <summary>
        /// Hidden from the property grid; gives the string form of DefaultValue.
        /// </summary>
        [DefaultValue((string)null),
        EditorBrowsable(EditorBrowsableState.Advanced),
        Browsable(false)]
	    public string UseDefaultValue
	    {
		    get
		    {
                // GridEXHelper.IsNothing decides when there is no default value, and then null is
                // returned instead of a converted string.
                if (GridEXHelper.IsNothing(this.DefaultValue))
				    return null;
			    
                // Any other default is turned into text by PropertyValue.ConvertObjectToString.
                return Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.DefaultValue);
		    }
		    set
		    {
			    // The setter only records the string in useDefaultValue; DefaultValue is not
			    // changed here.
			    useDefaultValue = value;
		    }
	    }

        /// <summary>
        /// Gets or sets the value stored in the data source when the value entered by the user is an empty string.
        /// </summary>
        [DefaultValue(typeof(DBNull), "Value"), Category("Edit"), 
        Description("Gets or sets the value stored in the data source when the value entered by the user is an empty string."),
        TypeConverter(typeof(Design.ValueConverter)),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EmptyStringValue
        {
            get
            {
                // Three states share one key: no entry means DBNull.Value, the marker string
                // "(null)" means null, and anything else is the stored value.
                object result= this.ViewState["EmptyStringValue"];
                if (result != null)
                {
                    // A stored string equal to "(null)" is always read as null, so that exact text
                    // cannot be kept as a real value.
                    if (result is string && (string)result == "(null)")
                    {
                        return null;
                    }

                    return result;
                }
                return DBNull.Value;
            }
            set
            {
                // DBNull.Value is the default and clears the key; it is compared by reference,
                // which works because DBNull.Value is a single shared instance.
                if (value == DBNull.Value)
                {
                    this.ViewState["EmptyStringValue"]= null;
                }
                else if (value == null)
                {
                    // Null cannot be stored directly, because a null entry already means
                    // DBNull.Value, so the "(null)" marker is written instead.
                    this.ViewState["EmptyStringValue"]= "(null)";
                }
                else
                {
                    this.ViewState["EmptyStringValue"]= value;
                }
            }
        }

        /// <summary>
        /// Hidden string form of EmptyStringValue, using the same three states as its ViewState
        /// entry.
        /// </summary>
        [DefaultValue((string)null),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public string UseEmptyStringValue
        {
            get
            {
                // A null EmptyStringValue is written as the "(null)" marker, and the DBNull
                // default as null.
                if (this.EmptyStringValue == null)
                    return "(null)";

                if (this.EmptyStringValue == DBNull.Value)
                    return null;

                // Any other value is converted to text by PropertyValue.ConvertObjectToString.
                return Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.EmptyStringValue);
            }
            set
            {
                // Only records the string in useEmptyStringValue; EmptyStringValue is not changed
                // here.
                useEmptyStringValue = value;
            }
        }

        /// <summary>
        /// Gives the type of EmptyStringValue as text, next to the value text from
        /// UseEmptyStringValue.
        /// </summary>
        [DefaultValue((string)null),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public string UseTypeEmptyStringValue
        {
            get
            {
                // The DBNull default gives null and a null value gives "(null)", so the type name
                // only appears for a real object.
                if (this.EmptyStringValue == DBNull.Value)
                    return null;

                if (this.EmptyStringValue == null)
                    return "(null)";

                // Example: an EmptyStringValue of the integer 0 gives "System.Int32".
                return this.EmptyStringValue.GetType().FullName;
            }
            set
            {
                // Only records the string in useTypeEmptyStringValue.
                useTypeEmptyStringValue = value;
            }
        }

        [DefaultValue((string)null),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public string UseCheckBoxTrueValue
        {
            get
            {
                // A boolean true value is treated as the default and gives null; any other value,
                // including a non-boolean one, is converted to text.
                object trueValue = this.CheckBoxTrueValue;
                if (trueValue is bool && (bool)trueValue)
                    return null;

                return Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.CheckBoxTrueValue);
            }
            set
            {
                // Only records the string in useCheckBoxTrueValue; CheckBoxTrueValue is not
                // changed here.
                useCheckBoxTrueValue = value;
            }
        }

        [DefaultValue((string)null),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public string UseCheckBoxFalseValue
        {
            get
            {
                object falseValue = this.CheckBoxFalseValue;
                // A boolean false value is treated as the default and gives null; any other value
                // is converted to text.
                if (falseValue is bool && !(bool)falseValue)
                    return null;

                return Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.CheckBoxFalseValue);
            }
            set
            {
                // Only records the string in useCheckBoxFalseValue.
                useCheckBoxFalseValue = value;
            }
        }

        /// <summary>
        /// Indicates the DropDown that an editable column will use to display its data.
        /// </summary>
        [TypeConverter(typeof(Design.DropDownConverter)), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue((string)null),
        Category("Combo Settings"),
        Editor(typeof(Design.DropDownEditor),  typeof(System.Drawing.Design.UITypeEditor)),
        Description("Gets or sets the GridEXDropdown object that acts as the drop down list for the column.")]
        public GridEXDropDown DropDown
        {
            get
            {
                // Held in the _dropDown field, not in ViewState.
                return _dropDown;
            }
            set
            {
                
                // Null is allowed and clears the link. A drop-down whose GridEX differs from this
                // column's GridEX throws InvalidOperationException and leaves the current
                // drop-down as it was.
                if (value != null && value.GridEX != this.GridEX)
                    throw new InvalidOperationException();
                
                _dropDown = value;
            }
        }

        [DefaultValue(""),
        EditorBrowsable(EditorBrowsableState.Advanced),
        Browsable(false)]
        public string UseDropDown
        {
            get
            {
                // Names the drop-down by its Key when the Key is non-empty, otherwise by its ID;
                // with no drop-down the result is string.Empty.
                if (DropDown != null)
                {
                    if (DropDown.Key.Length > 0)
                        return DropDown.Key;
                    return DropDown.ID;

                }
                return string.Empty;
            }
            set
            {
                // Only records the string in useDropDown; DropDown is not changed here.
                useDropDown = value;
            }
        }

        [DefaultValue(-1),
        EditorBrowsable(EditorBrowsableState.Advanced),
        Browsable(false)]
        public int UseColumnSet
        {
            get
            {
                // Gives the Index of the assigned ColumnSet, or -1 when the column has none.
                if (ColumnSet != null)
                    return ColumnSet.Index;
                return -1;

            }
            set
            {
                // The setter only records the value in kr; ColumnSet is not changed here.
                kr = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the column is bound to a list of values or a single value.
        /// </summary>
        [Description("Determines whether the column is bound to a list of values or a single value."),
        DefaultValue(false)]
        public bool MultipleValues
        {
            get
            {
                // The flag lives in BaseMultipleValues; ViewState only keeps a copy.
                return base.BaseMultipleValues;
            }
            set
            {
                base.BaseMultipleValues = value;
                // Only true is copied into ViewState; false removes the key.
                if (value)
                    this.ViewState["MultipleValues"] = value;
                else
                    this.ViewState["MultipleValues"] = null;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the type of column displayed in the GridEX control.
        /// </summary>
        [DefaultValue(ColumnType.Text), 
        Category("Display"), 
        Description("Determines how column contents are displayed.")]
        public ColumnType ColumnType
        {
            get
            {
                // A selector column always reports CheckBox, whatever is stored.
                if (ActAsSelector)
                {
                    return ColumnType.CheckBox;
                }
                object result = this.ViewState["ColumnType"];
                if (result != null)
                {
                    return (ColumnType)result;
                }
                return ColumnType.Text;

            }
            set
            {
                // Undefined values are rejected before any state changes.
                if (! Enum.IsDefined(typeof(ColumnType), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // For a selector column, CheckBox is stored no matter which value was given.
                if (this.ActAsSelector)
                {

                    this.ViewState["ColumnType"]= ColumnType.CheckBox;
                    
                }
                else
                {
                    // Text is the default and clears the key.
                    if (value == ColumnType.Text)
                        this.ViewState["ColumnType"]= null;
                    else
                        this.ViewState["ColumnType"]= value;

                    
                }

                // These checks read the new effective type back through the getter, so they run
                // after storage and see the forced CheckBox of a selector column.
                switch (ColumnType)
                {
                    case ColumnType.Image:
                        // Image columns cannot be edited, so EditType is set to NoEdit through its
                        // own setter.
                        EditType= EditType.NoEdit;

                        break;
                }

                // Switching to Template asks the owning Table to rebuild its child controls. This
                // only happens while the column belongs to a table, and it runs even when the type
                // was already Template.
                if (ColumnType == ColumnType.Template && this.Table != null)
                {
                    Table.InvalidateChildControls(true);
                }
		    
            }
        }

        /// <summary>
        /// Indicates if the formatted text or the plain value is used when editing a cell. By default 
        /// it's <see cref="EditTarget.Text"/>.
        /// </summary>
        [DefaultValue(EditTarget.Text), 
        Category("Edit"), 
        Description("Determines if the formatted text or the plain value should be used when editing a cell.")]
        public EditTarget EditTarget
        {
            get
            {
                // A missing entry reads as Text.
                object result = this.ViewState["EditTarget"];
                if (result != null)
                {
                    return (EditTarget)result;
                }
                return EditTarget.Text;

            }
            set
            {
                // Undefined values are rejected with InvalidEnumArgumentException.
                if (! Enum.IsDefined(typeof(EditTarget), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // Text is the default and clears the key; no write happens when the value is
                // unchanged.
                if (value != this.EditTarget)
                    if (value == EditTarget.Text)
                        this.ViewState["EditTarget"]= null;
                    else
                        this.ViewState["EditTarget"]= value;

                
            }
        }

        /// <summary>
        /// Gets or sets the EditType used when a cell is being edited.
        /// </summary>
        [DefaultValue(EditType.TextBox), 
        Category("Edit"), 
        Description("Determines how a column is edited by the user.")]
        public EditType EditType
        {
            get
            {
                // Priority order: selector columns are CheckBox, Button columns are NoEdit, then
                // the stored value, then TextBox.
                if (ActAsSelector)
                {
                    return EditType.CheckBox;
                }
                // A Button column reports NoEdit even if a different edit type is stored, and that
                // stored value shows again if the column type changes later.
                if (ColumnType == ColumnType.Button)
                {
                    return EditType.NoEdit;
                }
                object result = this.ViewState["EditType"];
                if (result != null)
                {
                    return (EditType)result;
                }
                return EditType.TextBox;
            }
            set
            {
                if (! Enum.IsDefined(typeof(EditType), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // For a selector column, CheckBox is stored and the given value is ignored.
                if (ActAsSelector)
                {
                    this.ViewState["EditType"] = EditType.CheckBox;
                    return;
                }

                // TextBox is the default and clears the key; any other type is stored, with no
                // check for an unchanged value.
                if (value == EditType.TextBox)
                    this.ViewState["EditType"]= null;
                else
                    this.ViewState["EditType"]= value;
		    
            }
        }

	    #region Filter row


        /// <summary>
        /// Determines the comparison operator that will be used in filter row cells.
        /// </summary>
        [DefaultValue(FilterConditionOperator.Default),
        Description("Gets or sets a value that determines the type of comparison to be used by default in cells of the filter row.")]
        public FilterConditionOperator DefaultFilterRowComparison
        {
            get
            {
                // A missing entry reads as Default, which GetFilterRowComparison later resolves.
                object result = this.ViewState["DefaultFilterRowComparison"];
                if (result != null)
                {
                    return (FilterConditionOperator)result;
                }
                return FilterConditionOperator.Default;
            }
            set
            {
                if (!Enum.IsDefined(typeof(FilterConditionOperator), value))
                    throw new InvalidEnumArgumentException();

                // Default clears the key; any other operator is stored only if it differs from the
                // current one.
                if (value != this.DefaultFilterRowComparison)
                    if (value == FilterConditionOperator.Default)
                        this.ViewState["DefaultFilterRowComparison"] = null;
                    else
                        this.ViewState["DefaultFilterRowComparison"] = value;
            }
        }
        /// <summary>
        /// Turns the column's filter-row setting into a ConditionOperator. A Default setting is
        /// first replaced by the grid's setting, and a Default that remains is resolved from the
        /// column's data.
        /// </summary>
        internal ConditionOperator GetFilterRowComparison()
        {
            FilterConditionOperator result = this.DefaultFilterRowComparison;
            // The grid's DefaultFilterRowComparison is used only when a GridEX is attached;
            // without one the column's Default stays.
            if (result == FilterConditionOperator.Default && this.GridEX != null)
                result = this.GridEX.DefaultFilterRowComparison;

            switch (result)
            {
                case FilterConditionOperator.BeginsWith:
                    return ConditionOperator.BeginsWith;
                case FilterConditionOperator.Contains:
                    return ConditionOperator.Contains;
                case FilterConditionOperator.Default:
                    // Example: a String column, or any column compared by its text, starts
                    // matching with BeginsWith; an Int32 column compared by value uses Equal.
                    if (this.DataTypeCode == TypeCode.String || this.CompareTarget == ColumnCompareTarget.Text)
                        return ConditionOperator.BeginsWith;
                    else
                        return ConditionOperator.Equal;
                case FilterConditionOperator.NotContains:
                    return ConditionOperator.NotContains;
                case FilterConditionOperator.EndsWith:
                    return ConditionOperator.EndsWith;
                case FilterConditionOperator.Equal:
                    return ConditionOperator.Equal;
                case FilterConditionOperator.GreaterThan:
                    return ConditionOperator.GreaterThan;
                case FilterConditionOperator.GreaterThanOrEqual:
                    return ConditionOperator.GreaterThanOrEqualTo;
                case FilterConditionOperator.LessThan:
                    return ConditionOperator.LessThan;
                case FilterConditionOperator.LessThanOrEqual:
                    return ConditionOperator.LessThanOrEqualTo;
                case FilterConditionOperator.NotEqual:
                    return ConditionOperator.NotEqual;
                case FilterConditionOperator.IsEmpty:
                    return ConditionOperator.IsEmpty;
                case FilterConditionOperator.NotIsEmpty:
                    return ConditionOperator.NotIsEmpty;
                // Any member not listed above also maps to Equal.
                default:
                    return ConditionOperator.Equal;
            }
        }


        /// <summary>
        /// Gets or sets the conditional operator type used in filter row comparisons.
        /// </summary>
	    public ConditionOperator FilterRowComparison
	    {
            get
			{
                // An explicit operator stored here wins; without one the result is derived each
                // time by GetFilterRowComparison.
                object result = this.ViewState["FilterRowComparison"];
                if (result != null)
                {
                    return (ConditionOperator)result;
                }
                return GetFilterRowComparison();
                
			}
			set
            {
                // Values that are not members of ConditionOperator are rejected first.
                if (!Enum.IsDefined(typeof(ConditionOperator), value))
                    throw new InvalidEnumArgumentException();

                // Between, NotBetween, IsNull, NotIsNull, In and NotIn are refused with an
                // ArgumentException whose message comes from Internal.Error.
                switch (value)
                {
                    case ConditionOperator.Between:
                    case ConditionOperator.NotBetween:
                    case ConditionOperator.IsNull:
                    case ConditionOperator.NotIsNull:
                    case ConditionOperator.In:
                    case ConditionOperator.NotIn:
                        throw new ArgumentException(string.Format(Internal.Error.GetMessage("ConditionOperatorNotSupportedColumn"), value));
                }

                // Compared with the effective operator, so setting the value that is already
                // derived stores nothing and the column keeps following its derived operator.
                if (this.FilterRowComparison != value)
                    this.ViewState["FilterRowComparison"] = value;
                
            }
	    }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFilterRowComparison()
        {
            // Removes the explicit operator so FilterRowComparison goes back to the value derived
            // by GetFilterRowComparison.
            this.ViewState["FilterRowComparison"] = null;
            
        }

        /// <summary>
        /// Gets or sets a value determining the button used in filter row cells.
        /// </summary>
        [DefaultValue(FilterRowButtonStyle.Default),
	    Description("Gets or sets a value that determines which button style will be used in filter row cells.")]
	    public FilterRowButtonStyle FilterRowButtonStyle
	    {
		    get
		    {
                // A missing entry reads as Default; GetFilterRowButtonStyle resolves it.
                object result = this.ViewState["FilterRowButtonStyle"];
                if (result != null)
                {
                    return (FilterRowButtonStyle)result;
                }
                
                return FilterRowButtonStyle.Default;
		    }
		    set
		    {
			    if (! Enum.IsDefined(typeof(FilterRowButtonStyle), value))
			    {
				    throw new InvalidEnumArgumentException();
			    }

			    // Default clears the key; a changed non-default style is stored.
			    if (value != FilterRowButtonStyle)
			    {
                    if (value == FilterRowButtonStyle.Default)
                        this.ViewState["FilterRowButtonStyle"]= null;
                    else
				        this.ViewState["FilterRowButtonStyle"]= value;
                    
			    }
		    }
	    }

        /// <summary>
        /// Gives the style to use in filter-row cells. Default falls back to the grid's
        /// FilterRowButtonStyle, or to ClearButton when no GridEX is attached.
        /// </summary>
        internal FilterRowButtonStyle GetFilterRowButtonStyle()
        {
            if (FilterRowButtonStyle == FilterRowButtonStyle.Default)
                return (this.GridEX != null) ? GridEX.FilterRowButtonStyle : FilterRowButtonStyle.ClearButton;
            
            return FilterRowButtonStyle;
        }

        #endregion

        /// <summary>
        /// Gets or sets the EditType that will be used in filter row cells.
        /// </summary>
        [DefaultValue(FilterEditType.SameAsEditType),
	    Category("Edit"),
	    Description("Determines how cells in the filter row will be edited.")]
	    public FilterEditType FilterEditType
	    {
		    get
		    {
                // Button columns always report NoEdit for the filter row, whatever is stored.
                if (ColumnType == ColumnType.Button)
                {
                    return FilterEditType.NoEdit;
                }
                // A missing entry reads as SameAsEditType, which follows EditType.
                object result = this.ViewState["FilterEditType"];
                if (result != null)
                {
                    return (FilterEditType)result;
                }
                return FilterEditType.SameAsEditType;
			    			    
		    }
		    set
		    {
				if (! Enum.IsDefined(typeof(FilterEditType), value))
				{
					throw new InvalidEnumArgumentException();
				}
				
				// Compared with the effective value, so on a Button column setting NoEdit stores
				// nothing.
				if (value != FilterEditType)
				{
                    // SameAsEditType is the default and clears the key.
                    if (value == FilterEditType.SameAsEditType)
                        this.ViewState["FilterEditType"]= null;
                    else
				        this.ViewState["FilterEditType"]= value;
				}
		    
		    }
	    }

        /// <summary>
        /// Gets the code of the editor used in the filter row cell, or -1 when the cell is not editable.
        /// </summary>
        internal int ClientFilterEditType
        {
            get
            {
                // GridEX must be attached here, because it is read without a null check. Filtering
                // switched off or a NoEdit filter editor gives -1.
                if (this.GridEX.FilterMode == FilterMode.None || this.FilterEditType == FilterEditType.NoEdit)
                    return -1;

                // An explicit filter edit type is sent as its own enum number.
                if (this.FilterEditType != FilterEditType.SameAsEditType)
                    return (int)this.FilterEditType;

                // With SameAsEditType, the regular EditType is used, shifted by 10 so it is not
                // read as a FilterEditType number.
                switch (this.EditType)
                {
                    case EditType.TextBox:
                    case EditType.CalendarDropDown:
                    case EditType.CalendarCombo:
                    case EditType.Combo:
                    case EditType.DropDownList:
                    case EditType.MultiColumnCombo:
                    case EditType.MultiColumnDropDown:
                    case EditType.CheckBox:
                        // Only the text, calendar, combo, drop-down and check-box editors have a
                        // filter-row form; every other edit type gives -1.
                        return (int)this.EditType + 10;
                    default:
                        return -1;
                }
            }
        }
    }
}
