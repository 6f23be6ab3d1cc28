/*
 * Holds one conditional-formatting rule for a grid table. The rule tests a column's value or text
 * in a row against Value1 and Value2 with a ConditionOperator, or hands the whole test to an
 * attached GridEXFilterCondition. TestRowEx does the matching, and ValidateValues converts the
 * stored values to the bound column's type. Its format style is either owned, with its setter
 * pointing back to this condition, or a shared entry of GridEX.FormatStyles. Serialize and
 * Deserialize save these two kinds differently: an owned style is written inline, a shared one by
 * its index in the list. Property setters push changes to the grid through MarkLayoutChanged or
 * the owning collection's InvalidateLayout.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Data;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Resources;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a format condition.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class GridEXFormatCondition : IJanusXmlLayoutsSupport, IFormatStyleOwner, IGridEXConditionItem , IJanusFormatCondition  
    {
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return key;
            }
        }
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }
        /// <summary>
        /// Column indices are resolved against Table, which normally comes from the owning
        /// collection. The collection therefore has to be set before this runs; an index that is
        /// out of range or unresolvable leaves the column unchanged.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int index;
            if (this.Table != null)
            {
                index = (int)JanusLayoutReader.GetPropertyValue(info, Serializable.Column, typeof(int), -1);
                if (index >= 0 && index < Table.Columns.Count)
                    this.column = Table.Columns[index];

                index = (int)JanusLayoutReader.GetPropertyValue(info, Serializable.TargetColumn, typeof(int), -1);
                if (index >= 0 && index < Table.Columns.Count)
                    this.targetColumn = Table.Columns[index];
            }
            conditionOperator = (ConditionOperator)JanusLayoutReader.GetPropertyValue(info, Serializable.ConditionOperator, typeof(ConditionOperator), ConditionOperator.Equal);
            // Releases an owned style before reading the new one, so the old style no longer
            // claims this condition.
            if (this.formatStyle != null && this.formatStyle.setter == this)
            {
                this.formatStyle.setter = null;
                this.formatStyle = null;
            }
            this.formatStyle = (GridEXFormatStyle)JanusLayoutReader.GetPropertyValue(info, Serializable.FormatStyle, typeof(GridEXFormatStyle), null);
            if (this.formatStyle == null)
            {
                // No inline style was stored, so this looks for an index into the grid's shared
                // FormatStyles. For example, an index of 2 in a list of 3 styles picks the third
                // style; -1 or a missing grid leaves no style.
                index = (int)JanusLayoutReader.GetPropertyValue(info, Serializable.FormatStyle + JanusLayoutReader.Index, typeof(int), -1);
                if (this.GridEX != null && index >= 0 && index < this.GridEX.FormatStyles.Count)
                    this.formatStyle = this.GridEX.FormatStyles[index];
            }
            else
                this.formatStyle.setter = this;

            this.enabled = (bool)JanusLayoutReader.GetPropertyValue(info, Serializable.Enabled, typeof(bool), true);
            // Values are read back as strings, and ValidateValues later converts them to the
            // column type.
            this.value1 = JanusLayoutReader.GetPropertyValue(info, Serializable.Value1, typeof(string), null);
            this.value2 = JanusLayoutReader.GetPropertyValue(info, Serializable.Value2, typeof(string), null);
            PropertyValue pv = info[Serializable.FilterCondition];
            if (pv != null)
            {
                filterCondition = new GridEXFilterCondition();
                // The back-link is set before the nested condition is read, so that condition's
                // own child collection counts as locked from the start.
                filterCondition.formatCondition = this;
                pv.DeserializeObject(filterCondition);
            }
            else
                filterCondition = null;
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, Serializable.Key, typeof(string), "");
            // Clearing the flag makes the next ValidateValues call convert the string values read
            // above.
            this.isValidationRequired = false;
        }

        /// <summary>
        /// Writes only values that differ from the defaults Deserialize falls back to (Equal,
        /// Enabled true, an empty key and no columns). A default layout therefore produces few
        /// entries.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.column != null)
                info.AddValue(Serializable.Column, this.column.Index);
            if (this.conditionOperator != ConditionOperator.Equal)
                info.AddValue(Serializable.ConditionOperator, this.conditionOperator);
            if (this.formatStyle != null)
            {
                // An owned style is written inline, and only when it is not empty. A shared style
                // is written as its index in GridEX.FormatStyles, and is skipped entirely when
                // there is no grid.
                if (this.formatStyle.setter == this)
                {
                    if (!this.formatStyle.IsEmpty())
                        info.AddValue(Serializable.FormatStyle, this.formatStyle);
                }
                else if (this.GridEX != null)
                {
                    int styleIndex = this.GridEX.FormatStyles.IndexOf(this.formatStyle);
                    info.AddValue(Serializable.FormatStyle + JanusLayoutReader.Index, styleIndex);
                }
            }
            if (this.targetColumn != null)
                info.AddValue(Serializable.TargetColumn, this.targetColumn.Index);
            if (this.enabled != true)
                info.AddValue(Serializable.Enabled, this.enabled);
            if (this.value1 != null)
                info.AddValue(Serializable.Value1, this.value1);
            if (this.value2 != null)
                info.AddValue(Serializable.Value2, this.value2);
            if (this.key != string.Empty)
                info.AddValue(Serializable.Key, this.key);
            if (this.filterCondition != null)
                info.AddValue(Serializable.FilterCondition, this.filterCondition);
        }

        #endregion

        /// <summary>
        /// Conversion runs only when the flag is false, which happens after Deserialize, and only
        /// for a bound column compared by value. The flag is then set to true so the work is not
        /// repeated. The value setters also set it to true, so values assigned in code are kept as
        /// given. The nested filter condition is validated in every case.
        /// </summary>
        internal void ValidateValues()
        {
            if (!this.isValidationRequired && this.column != null && this.column.BoundColumn != null)
            {
                if (this.column.CompareTarget == ConditionOperand.Value)
                {
                    object value1 = this.value1, value2 = this.value2;
                    if (column.BoundColumn.PropertyType != typeof(string))
                    {
                        // For a column whose bound type is not string, an empty string counts as
                        // no value and is not converted.
                        if (value1 is string && ((string)value1).Length == 0)
                            value1 = null;
                        if (value2 is string && ((string)value2).Length == 0)
                            value2 = null;
                    }
                    // A value of another type is converted through its string form. For example,
                    // "5" on an int column becomes ConvertValue("5", typeof(int)).
                    if (value1 != null && value1.GetType() != column.BoundColumn.PropertyType)
                        this.value1 = PropertyValue.ConvertValue(value1.ToString(), column.BoundColumn.PropertyType);
                    if (value2 != null && value2.GetType() != column.BoundColumn.PropertyType)
                        this.value2 = PropertyValue.ConvertValue(value2.ToString(), column.BoundColumn.PropertyType);
                }
                this.isValidationRequired = true;
            }
            if (this.filterCondition != null)
                this.filterCondition.ValidateValues();
        }

        /// <summary>
        /// True means no conversion is pending; see ValidateValues.
        /// </summary>
        private bool isValidationRequired = true;
        private string key = "";
        private bool enabled = true;
        private bool allowMerge = true;

        /// <summary>
        /// Used by Table and GridEX only while the condition is not in a collection.
        /// </summary>
        internal GridEXTable table;
        private GridEXFormatConditionCollection collection;

        /// <summary>
        /// Position in the owning collection, or -1 when the condition is detached. The collection
        /// keeps it current.
        /// </summary>
        internal int index;
        private GridEXFilterCondition filterCondition;
        /// <summary>
        /// Picks the refresh path in MarkLayoutChanged: a full PopulateFormatStyles when set,
        /// otherwise the owning collection's layout invalidation.
        /// </summary>
        internal bool addedToRuntime;
        private GridEXColumn column;
        private object value1;
        private object value2;
        private GridEXFormatStyle formatStyle;
        private ConditionOperator conditionOperator;
        private GridEXColumn targetColumn;

        /// <summary>
        /// Starts with no column, the Equal operator and no values, with index -1 and not added to
        /// runtime.
        /// </summary>
        public GridEXFormatCondition() : this((GridEXColumn)null, ConditionOperator.Equal, null, null)
        {
        }

        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value)
            : this(column, conditionOperator, value, null)
        {
        }

        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
        {
            this.column = column;
            this.conditionOperator = conditionOperator;
            this.value1 = value1;
            this.value2 = value2;
            addedToRuntime = false;
            this.index = -1;
        }

        #region SerilaizerProperty

        /// <summary>
        /// Gets or sets the Key property associated with this Format Condition.
        /// </summary>
        [DefaultValue("")]
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        #endregion



        #region Owner Members
        internal GridEXFormatConditionCollection Collection
        {
            get
            {
                return collection;
            }
            // Only detaching resets the index. When attaching, the collection assigns the index
            // itself.
            set
            {
                if (value != collection)
                {
                    collection = value;
                    if (collection == null)
                    {
                        this.index = -1;
                    }
                }
            }
        }


        /// <summary>
        /// The table's grid takes priority over the collection's. Table does the opposite and
        /// prefers the collection's table.
        /// </summary>
        internal GridEX GridEX
        {
            get
            {
                if (this.table != null)
                {
                    return table.GridEX;
                }
                else if (this.collection != null)
                {
                    return this.collection.GridEX;
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Returns the index of the format condition in the collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get { return index; }
        }
        /// <summary>
        /// Represents an associated Filter Condition if any.
        /// </summary>
        [TypeConverter(typeof(FilterConditionConverter))]
        [Editor(typeof(FilterConditionEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public GridEXFilterCondition FilterCondition
        {
            get { return this.filterCondition; }
            // Keeps the back-link in step: the old filter condition loses its formatCondition and
            // the new one gains it. Because that link locks a filter condition's child collection,
            // detaching a filter condition here makes its children editable again.
            set
            {
                if (this.filterCondition != value)
                {
                    if (this.filterCondition != null)
                        this.filterCondition.formatCondition = null;
                    this.filterCondition = value;
                    if (this.filterCondition != null)
                        this.filterCondition.formatCondition = this;
                }
            }
        }

        /// <summary>
        /// Returns or sets the column associated with this format condition.
        /// </summary>
        [TypeConverter(typeof(ColumnConverter))]
        [DefaultValue(null)]
        [Editor(typeof(ColumnEditor), typeof(UITypeEditor))]
        public GridEXColumn Column
        {
            get
            {
                return this.column;
            }
            set
            {
                // A column from another table is rejected only when this condition already knows
                // its table. A detached condition accepts any column.
                if (value != null && this.Table != null && value.Table != this.Table)
                    throw new InvalidOperationException();
                if (this.column != value)
                {
                    this.column = value;
                    this.MarkLayoutChanged();
                }
            }
        }
        /// <summary>
        /// Gets the GridEXTable instance associated with this format condition.
        /// </summary>
        [Browsable(false)]
        public GridEXTable Table
        {
            get
            {
                if (collection == null)
                    return table;
                return collection.table;
            }
        }

        /// <summary>
        /// A null table accepts anything. A target column from another table rejects. When a filter
        /// condition is present it alone decides, and the column is not checked. Otherwise the
        /// column must be set and belong to the table.
        /// </summary>
        internal bool TableBelongsTo(GridEXTable table)
        {
            if (table == null)
                return true;
            if (this.targetColumn != null && this.targetColumn.Table != table)
                return false;
            if (this.filterCondition != null)
                return this.filterCondition.TableBelongsTo(table);
            if (this.column == null || this.column.Table != table)
                return false;
            return true;
        }

        /// <summary>
        /// Does nothing without a grid. A rule already in use at runtime rebuilds the table's
        /// format styles; otherwise only the owning collection is told to refresh.
        /// </summary>
        private void MarkLayoutChanged()
        {
            GridEX grid = this.GridEX;
            if (grid != null)
            {
                if (this.addedToRuntime)
                    grid.PopulateFormatStyles(this.Table);
                else
                    this.InvalidateFormatConditionLayout();
            }
        }

        internal void InvalidateFormatConditionLayout()
        {
            if (this.collection != null)
                this.collection.InvalidateLayout();
        }

        /// <summary>
        /// Value1 of the format condition .It can be Lower Limit of the range.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object Value1
        {
            get { return this.value1; }
            set
            {
                // The comparison is by reference, so a boxed value equal to the current one still
                // counts as a change.
                if (value != this.value1)
                {
                    this.value1 = value;
                    this.isValidationRequired = true;
                    this.MarkLayoutChanged();
                }
            }
        }

        /// <summary>
        /// Value2 of the format condition .It can be Upper Limite of the range.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object Value2
        {
            get { return this.value2; }
            set
            {
                if (value != this.value2)
                {
                    this.value2 = value;
                    this.isValidationRequired = true;
                    this.MarkLayoutChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the display style for this Format Style.
        /// </summary>
        [EditorAttribute(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
        public GridEXFormatStyle FormatStyle
        {
            get
            {
                // Created on first read as a style owned by this condition, so the getter never
                // returns null.
                if (this.formatStyle == null)
                {
                    this.formatStyle = new GridEXFormatStyle(this,PredefinedStyle.None);
                }
                return this.formatStyle;
            }
            set
            {
                // Assigning null installs a fresh empty style instead of clearing the property.
                if (value == null)
                    value = new GridEXFormatStyle();
                if (value != this.formatStyle)
                {
                    // An attached style must belong to this condition's own grid. An unattached
                    // style must not be owned by anything else, and it becomes owned by this
                    // condition.
                    if (value.IsAttached())
                    {
                        if (this.GridEX == null || this.GridEX != value.GridEX)
                            throw new InvalidOperationException();
                    }
                    else
                    {
                        if (value.setter != null)
                            throw new InvalidOperationException();
                        value.setter = this;
                    }
                    // The previous style is released only if this condition owned it; a shared
                    // style is left alone.
                    if (this.formatStyle != null && this.formatStyle.setter == this)
                        this.formatStyle.setter = null;
                    this.formatStyle = value;
                    this.MarkLayoutChanged();
                }
            }
        }

        /// <summary>
        /// Resets the FormatStyle to its default value.
        /// </summary>
        public void ResetFormatStyle()
        {
            this.FormatStyle.Reset();
        }

        /// <summary>
        /// Returns whether FormatStyle should be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeFormatStyle()
        {
            // Follows the designer ShouldSerialize pattern: an owned empty style is not worth
            // saving, but a shared style always is.
            if (this.formatStyle == null)
                return false;
            if (this.formatStyle.setter == this && this.formatStyle.IsEmpty())
                return false;

            return true;
        }

        /// <summary>
        /// Gets or sets the specific rule choice to highlight the cell. 
        /// </summary>
        [DefaultValue(ConditionOperator.Equal)]
        public ConditionOperator ConditionOperator
        {
            get { return this.conditionOperator; }
            set
            {
                if (value != this.conditionOperator)
                {
                    this.conditionOperator = value;
                    this.MarkLayoutChanged();
                }
            }
        }

        /// <summary>
        /// A filter condition, when present, decides the whole test. Otherwise the row, its data
        /// item and the column must all be present, or the result is false.
        /// </summary>
        internal bool TestRowEx(InternalRow row)
        {
            if (this.filterCondition != null)
                return this.filterCondition.TestRow(row);

            if (row == null || this.Column == null || row.DataItem == null)
                return false;

            object cellValue = null;
            GridEXRow r;
            // Value comparison reads the raw sub-value for bound columns and the cell value for
            // unbound ones. Any other compare target uses the cell's display text.
            if (this.column.CompareTarget == ConditionOperand.Value)
            {
                if (this.column.Bound)
                    cellValue = this.Column.GetSubValue(row);
                else
                {
                    r = this.GridEX.GetRow(row);
                    cellValue = r.Cells[this.column.Index].Value;
                }

            }
            else
            {
                r = this.GridEX.GetRow(row);
                cellValue = r.Cells[this.column.Index].Text;
            }

            // The conversion result is stored back into the field, so later tests and
            // serialization see the converted type. A failed conversion is ignored and the value
            // is compared as it is. For example, a Value1 of "10" against an int cell of 12
            // becomes int 10, and GreaterThan then returns true.
            if (!GridEXUtils.IsNull(value1) && !GridEXUtils.IsNull(cellValue))
            {
                try
                {
                    this.value1 = Convert.ChangeType(value1, cellValue.GetType());
                }
                catch
                {
                }
            }
            if (!GridEXUtils.IsNull(value2) && !GridEXUtils.IsNull(cellValue))
            {
                try
                {
                    this.value2 = Convert.ChangeType(value2, cellValue.GetType());
                }
                catch
                {

                }
            }
            switch (conditionOperator)
            {
                case ConditionOperator.IsNull:
                    return cellValue == null || Convert.IsDBNull(cellValue);
                case ConditionOperator.NotIsNull:
                    return !(cellValue == null || Convert.IsDBNull(cellValue));
                // Empty means null, DBNull or the empty string. Any other value, including
                // whitespace, is not empty.
                case ConditionOperator.IsEmpty:
                    bool checkDbNull = cellValue == null || Convert.IsDBNull(cellValue);
                    if (checkDbNull)
                        return true;
                    if (cellValue is string && ((string)cellValue) == string.Empty)
                        return true;
                    return false;
                case ConditionOperator.NotIsEmpty:
                    checkDbNull = cellValue == null || Convert.IsDBNull(cellValue);
                    if (checkDbNull)
                        return false;
                    if (cellValue is string && ((string)cellValue) == string.Empty)
                        return false;
                    return true;
                case ConditionOperator.Equal:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) == 0;
                case ConditionOperator.NotEqual:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) != 0;
                // Inclusive at both ends: Value1 ≤ cell ≤ Value2. NotBetween below is its exact
                // complement, true only strictly outside the range.
                case ConditionOperator.Between:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) >= 0 &&
                        GridEXUtils.Compare(cellValue, this.value2, null, this.column.CompareIgnoreCase) <= 0;
                case ConditionOperator.Contains:
                    return GridEXUtils.Contains(cellValue, this.value1, this.column.CompareIgnoreCase);
                case ConditionOperator.EndsWith:
                    return GridEXUtils.EndsWith(cellValue, this.value1, this.column.CompareIgnoreCase);
                case ConditionOperator.BeginsWith:
                    return GridEXUtils.BeginsWith(cellValue, this.value1, this.column.CompareIgnoreCase);
                case ConditionOperator.GreaterThan:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) > 0;
                case ConditionOperator.GreaterThanOrEqualTo:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) >= 0;
                case ConditionOperator.LessThan:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) < 0;
                case ConditionOperator.LessThanOrEqualTo:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) <= 0;
                case ConditionOperator.NotBetween:
                    return GridEXUtils.Compare(cellValue, this.value1, null, this.column.CompareIgnoreCase) < 0 ||
                        GridEXUtils.Compare(cellValue, this.value2, null, this.column.CompareIgnoreCase) > 0;
                case ConditionOperator.NotContains:
                    return !GridEXUtils.Contains(cellValue, this.value1, this.column.CompareIgnoreCase);
                // Any operator not listed here never matches.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets and sets a target column for the condition.
        /// </summary>
        [TypeConverter(typeof(ColumnConverter))]
        [Editor(typeof(ColumnEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public GridEXColumn TargetColumn
        {
            get
            {
                return this.targetColumn;
            }
            set
            {
                // Uses the same table rule as the Column setter.
                if (this.Table != null && value != null && value.Table != this.Table)
                    throw new InvalidOperationException();
                if (value != this.targetColumn)
                {
                    this.targetColumn = value;
                    this.MarkLayoutChanged();
                }
            }
        }

        /// <summary>
        /// Drops a style that GridEXUtils.HasFormatting reports as having no formatting, so the
        /// condition is left with no style instead of an empty one.
        /// </summary>
        internal void InitializeFormatStyle()
        {
            if (!GridEXUtils.HasFormatting(this.formatStyle))
                this.formatStyle = null;
        }
        /// <summary>
        /// Returns or sets a boolean value determining whether the current <see cref="GridEXFormatCondition"/> instance is enabled or not.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return this.enabled; }
            // Changes here only refresh the owning collection and never call PopulateFormatStyles,
            // even for a rule already added to runtime.
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    this.InvalidateFormatConditionLayout();
                }
            }
        }
        /// <summary>
        /// Returns or sets a boolean value determining whether the current <see cref="GridEXFormatCondition"/> instance can be merged.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowMerge
        {
            get { return this.allowMerge; }
            set
            {
                if (this.allowMerge != value)
                {
                    this.allowMerge = value;
                    this.InvalidateFormatConditionLayout();
                }
            }
        }


        #region IFormatStyleOwner Members

        /// <summary>
        /// Called when the owned style changes, and redraws the whole grid layout.
        /// </summary>
        void IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            if (this.GridEX != null)
                this.GridEX.RefreshLayout();
        }

        GridEX IFormatStyleOwner.GridEX
        {
            get
            {
                return this.GridEX;
            }
        }

        #endregion


        #region IJanusFormatCondition Members

        Janus.Windows.Common.IJanusFieldOwner Janus.Windows.Common.IJanusFormatCondition.Owner
        {
            get { return this.Table; }
        }

        bool Janus.Windows.Common.IJanusFormatCondition.CanHaveTargetField
        {
            get { return true; }
        }

        /// <summary>
        /// The condition to be met to apply the Format Style.
        /// </summary>
        Janus.Windows.Common.JanusConditionOperator Janus.Windows.Common.IJanusFormatCondition.ConditionOperator
        {
            get
            {
                return ConditionOperatorMapper.Map(conditionOperator);
            }
            set
            {
                // Goes through the public setter, so the change also reaches MarkLayoutChanged.
                this.ConditionOperator = ConditionOperatorMapper.Map(value);
            }
        }

        /// <summary>
        /// Field associated with this format condition.
        /// </summary>
        Janus.Windows.Common.IJanusField Janus.Windows.Common.IJanusFormatCondition.Field
        {
            get
            {
                return this.column;
            }
            set
            {
                // Only GridEX columns are accepted. Null passes and clears the column through the
                // Column setter's checks.
                if (value != null && !(value is GridEXColumn))
                    throw new ArgumentException();
                this.Column = (GridEXColumn)value;
            }

        }

        Janus.Windows.Common.IJanusFormatStyle Janus.Windows.Common.IJanusFormatCondition.FormatStyle
        {
            get
            {
                return this.formatStyle;
            }
            set
            {
                // Null reaches the FormatStyle setter, which replaces it with a new empty style.
                if (value != null && !(value is GridEXFormatStyle))
                    throw new ArgumentException();
                this.FormatStyle = (GridEXFormatStyle)value;
            }
        }

        /// <summary>
        /// Field being compared.
        /// </summary>
        Janus.Windows.Common.IJanusField Janus.Windows.Common.IJanusFormatCondition.TargetField
        {
            get
            {
                return this.targetColumn;
            }
            set
            {
                if (value != null && !(value is GridEXColumn))
                    throw new ArgumentException();
                this.TargetColumn = (GridEXColumn)value;
            }
        }

        Janus.Windows.Common.IJanusFilterCondition Janus.Windows.Common.IJanusFormatCondition.FilterCondition
        {
            get
            {
                return this.filterCondition;
            }
            set
            {
                if (value != null && !(value is GridEXFilterCondition)) throw new ArgumentException();
                this.FilterCondition = (GridEXFilterCondition)value;
            }
        }


        /// <summary>
        /// This condition supports only one format style, so the second style reads as null and
        /// cannot be set.
        /// </summary>
        bool Janus.Windows.Common.IJanusFormatCondition.HaveFormatStyle2
        {
            get { return false; }
        }

        Janus.Windows.Common.IJanusFormatStyle Janus.Windows.Common.IJanusFormatCondition.FormatStyle2
        {
            get { return null; }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
