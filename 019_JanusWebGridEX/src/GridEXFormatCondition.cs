/*
 * Holds one highlighting rule for a grid table. A row matches either through an attached filter
 * condition or through the base comparison of a column against one or two values, and matching
 * rows get the rule's format style, optionally limited to one target column. Settings that differ
 * from their defaults are mirrored into a private StateBag so they survive postbacks, while the
 * format style and filter condition save their own state beside it in a three-slot array. Saved
 * layouts write only non-default settings and refer to columns by index. Indexes and string values
 * that arrive before the columns are known are parked in fields until ResolveLayoutReferences maps
 * them onto the table's columns and converts them with the column type.
 */
using System;
using System.Web.UI;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.ComponentModel;

using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Defines a style highlighting condition that can be applied in a GridEX control.
    /// </summary>
    public class GridEXFormatCondition : JanusConditionBase, IGridEXOwner, IJanusValidate, IConditionOwner, IJanusXmlLayoutsSupport, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// Set once TrackViewState runs; a state bag or format style created later checks this flag
        /// and starts tracking at creation, so its changes are saved too.
        /// </summary>
        private bool isTrackingViewState;
        private StateBag viewState;
        private GridEXColumn column;
        private GridEXFormatStyle formatStyle;
        /// <summary>
        /// Raw strings received through UseValue1 and UseValue2, held until ResolveLayoutReferences
        /// can convert them with Column.Type; null means nothing is pending.
        /// </summary>
        internal string xmlValue1;
        internal string xmlValue2;
        /// <summary>
        /// Set true whenever Value1 or Value2 is assigned, and false at the end of Deserialize,
        /// which stores the values as plain strings.
        /// </summary>
        private bool typeCasted;
        private GridEXFilterCondition m_filterCondition;
        private GridEXFormatConditionCollection ownerCollection;
        /// <summary>
        /// Table given to the internal constructor; Table returns it ahead of the owning
        /// collection's table.
        /// </summary>
        internal GridEXTable m_table;

        /// <summary>
        /// Constructs a GridEXFormatCondition object.
        /// </summary>
        public GridEXFormatCondition()
            : this(null, ConditionOperator.Equal, null, null)
        { }
        /// <summary>
        /// Initializes a GridEXFormatCondition object using the specified parameters.
        /// </summary>
        /// <param name="column">The GridEXColumn object used for this condition.</param>
        /// <param name="conditionOperator">The ConditionOperator used to evaluate the records.</param>
        /// <param name="value">The value used to compare the GridEXColumn</param>
        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, Object value)
            : this(column, conditionOperator, value, null)
        { }

        /// <summary>
        /// Column indexes received through UseColumn and UseTargetColumn before the table's columns
        /// can be looked up; -1 means none is pending, and ResolveLayoutReferences puts them back
        /// to -1 after use.
        /// </summary>
        internal int UseColumnIndex = -1;
        internal int UseTargetColumnIndex = -1;
        /// <summary>
        /// Initializes a GridEXFormatCondition object using the specified parameters.
        /// </summary>
        /// <param name="column">The GridEXColumn object used for this condition.</param>
        /// <param name="conditionOperator">The ConditionOperator used to evaluate the records.</param>
        /// <param name="value1">The first value used to compare the GridEXColumn</param>
        /// <param name="value2">The second value used to compare the GridEXColumn. It is used when ConditionOperator involves two values.</param>
        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, Object value1, Object value2)
        {
            // Each setter also records its non-default value in the view state bag, so a condition
            // built in code keeps its settings across postbacks.
            this.Column = column;
            this.ConditionOperator = conditionOperator;
            this.Value1 = value1;
            this.Value2 = value2;
        }
        /// <summary>
        /// Sets only the table link, so Table resolves even before the condition belongs to a
        /// collection.
        /// </summary>
        internal GridEXFormatCondition(GridEXTable table)
        {
            this.m_table = table;
        }
        /// <summary>
        /// Gets or sets a value that determines whether the format style associated to this GridEXFormatCondition
        /// should be merged with with the format style of other GridEXFormatCondition
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value that determines whether the format style associated to this GridEXFormatCondition should be merged with with the format style of other GridEXFormatCondition")]
        public bool AllowMerge
        {
            get
            {
                object result = ViewState["AllowMerge"];
                return result == null || (bool)result;
            }
            set
            {
                // Only false is stored; true removes the entry, so the default takes no view state
                // and a missing entry reads back as true.
                if (value)
                    this.ViewState["AllowMerge"] = null;
                else
                    this.ViewState["AllowMerge"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the GridEXColumn to compare the value(s).
        /// </summary>
        [Description("Gets or sets the GridEXColumn to compare the value(s).")]
        [TypeConverter(typeof(Janus.Web.GridEX.Design.ColumnConverter))]
        [Editor(typeof(Janus.Web.GridEX.Design.ColumnEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXColumn Column
        {
            get
            {
                return (GridEXColumn)this.BaseField;
            }
            set
            {
                // Only the column's position is kept in view state, as ColumnIndex, so
                // ApplyViewStateValues can look the column up again in Table.Columns after a
                // postback.
                this.BaseField = value;
                if (this.BaseField != null)
                    this.ViewState["ColumnIndex"] = ((JanusCollectionElement)this.BaseField).Index;
                else
                    this.ViewState["ColumnIndex"] = null;
            }
        }
        [DefaultValue(-1)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int UseColumn
        {
            // Reads give the current column's index, but writes only park the value in
            // UseColumnIndex. For example, setting 3 leaves Column unchanged until
            // ResolveLayoutReferences makes it Table.Columns[3].
            get
            {
                return this.Column != null ? this.Column.Index : -1;
            }
            set
            {
                this.UseColumnIndex = value;
            }
        }
        /// <summary>
        /// Gets or sets the operator used for comparison.
        /// </summary>
        /// <value name = "conditionOperator">
        /// <para>Gets or sets the conditionOperator of the GridEXFormatCondition control.</para>
        /// </value>
        [Description("Gets or sets the operator used for comparison.")]
        [DefaultValue(ConditionOperator.Equal)]
        public new ConditionOperator ConditionOperator
        {
            get
            {
                // The base class keeps the operator in its own operator type; DataEnumConverter
                // translates in both directions.
                return Data.DataEnumConverter.ConvertOut(base.BaseConditionOperator);
            }
            set
            {
                base.BaseConditionOperator = Data.DataEnumConverter.ConvertIn(value);
                // The check reads back through the getter, so it tests the converted value; Equal,
                // the default, is not kept in view state.
                if (this.ConditionOperator != ConditionOperator.Equal)
                    this.ViewState["ConditionOperator"] = this.ConditionOperator;
                else
                    this.ViewState["ConditionOperator"] = null;
            }
        }
        /// <summary>
        /// Gets or sets a value that determines whether to
        /// apply the GridEXFormatCondition in the records of the parent table.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value that determines whether to apply the GridEXFormatCondition in the records of the parent table.")]
        public bool Enabled
        {
            get
            {
                return this.ViewState["Enabled"] == null || (bool)this.ViewState["Enabled"];
            }
            set
            {
                if (value)
                    this.ViewState["Enabled"] = null;
                else
                    this.ViewState["Enabled"] = value;
            }
        }
        /// <summary>
        /// The filter condition that rows need to meet in order to apply the FormatStyle associated to this instance in them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(Janus.Web.GridEX.Design.FilterConditionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Web.GridEX.Design.FilterConditionConverter))]
        [DefaultValue(null)]
        [Description("The filter condition that rows need to meet in order to apply the FormatStyle associated to this instance in them.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXFilterCondition FilterCondition
        {
            get { return m_filterCondition; }
            set
            {
                // Ownership follows the reference: the old condition is detached and the new one
                // attached. Assigning the same instance again does nothing.
                if (value != m_filterCondition)
                {
                    if (m_filterCondition != null)
                        m_filterCondition.Owner = null;
                    m_filterCondition = value;
                    if (m_filterCondition != null)
                        m_filterCondition.Owner = this;
                }
            }
        }

        /// <summary>
        /// Returns a value that determines whether the filter condition matches the specified row.
        /// </summary>
        public bool EvaluateRow(GridEXRow row)
        {
            // Group, header and other non-record rows never match; record rows are tested on their
            // data object.
            return row.RowType == RowType.Record && EvaluateRow(row.a());
        }

        internal bool EvaluateRow(JanusRow f)
        {
            // An attached filter condition decides alone; Column, the operator and both values are
            // ignored while it is set.
            if (this.m_filterCondition != null)
                return this.m_filterCondition.EvaluateDataRow(f);

            return base.BaseEvaluateRow(f);
        }

        /// <summary>
        /// Gets or sets the key used to identify an object in a collection.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets the key used to identify an object in a collection.")]
        public string Key
        {
            get
            {
                // Null and empty both read back as an empty string, and the setter stores neither,
                // so an empty key never reaches view state or a layout.
                string result = (string)this.ViewState["Key"];
                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    this.ViewState["Key"] = null;
                else
                    this.ViewState["Key"] = value;
            }
        }

        /// <summary>
        /// Gives a condition without a key one made from its position in its collection, so the condition is
        /// identified in view state, layouts and client class names, and marks its settings and style as changed,
        /// so that a condition made in code before it joined a tracking collection saves them all.
        /// </summary>
        internal void EnsureID()
        {
            if (this.Key.Length == 0)
                this.Key = string.Format("FormatCondition{0}", ((JanusCollectionElement)this).Index);
            GridEXHelper.SetBagDirty(this.ViewState);
            if (this.formatStyle != null)
                this.formatStyle.AddStyleAttributesToRenderIfDefined();
        }
        /// <summary>
        /// Gets the FormatConditionCollection collection that contains this FormatCondition object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXFormatConditionCollection FormatConditions
        {
            get
            {
                return this.ownerCollection;
            }
            set
            {
                if (this.ownerCollection != value)
                    this.ownerCollection = value;
            }
        }
        /// <summary>
        /// Gets or sets the GridEXFormatStyle object that will be applied to the rows that match the condition.
        /// </summary>
        [Description("Gets or sets the GridEXFormatStyle object that will be applied to the rows that match the condition.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXFormatStyle FormatStyle
        {
            get
            {
                if (formatStyle == null)
                {
                    // Created on first read with this condition as its owner and an empty Cursor.
                    this.formatStyle = new GridEXFormatStyle(this);
                    this.formatStyle.Cursor = "";
                    // If tracking already started, the new style must track as well, or
                    // SaveViewState would not record changes made to it afterwards.
                    if (this.isTrackingViewState)
                        ((IStateManager)this.formatStyle).TrackViewState();
                }
                return this.formatStyle;
            }
        }
        /// <summary>
        /// Gets a value that identifies the parent GridEXTable.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GridEXTable Table
        {
            get
            {
                if (this.m_table != null)
                    return this.m_table;
                if (this.ownerCollection != null)
                    return ownerCollection.Table;
                return null;
            }
        }
        /// <summary>
        /// Gets or sets the GridEXColumn object where the FormatStyle will be applied.
        /// </summary>
        [Description("Gets or sets the GridEXColumn object where the FormatStyle will be applied.")]
        [TypeConverter(typeof(Janus.Web.GridEX.Design.ColumnConverter))]
        [Editor(typeof(Janus.Web.GridEX.Design.ColumnEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXColumn TargetColumn
        {
            get
            {
                return this.column;
            }
            set
            {
                if (value != null && Table != null && value.Table != Table)
                    throw new InvalidOperationException();
                this.column = value;
                // The target's position is stored as TargetColumnIndex so ApplyViewStateValues can
                // restore it from Table.Columns after a postback.
                if (this.column != null)
                    this.ViewState["TargetColumnIndex"] = ((JanusCollectionElement)this.column).Index;
                else
                    this.ViewState["TargetColumnIndex"] = null;
            }
        }
        [DefaultValue(-1)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int UseTargetColumn
        {
            // Same split as UseColumn: reads give the live index, and writes only park the index
            // in UseTargetColumnIndex for ResolveLayoutReferences.
            get
            {
                return this.TargetColumn != null ? this.TargetColumn.Index : -1;
            }
            set
            {
                this.UseTargetColumnIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the object value to compare.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        [Description("Gets or sets the object value to compare.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value1
        {
            get
            {
                return this.BaseValue1;
            }
            set
            {
                // The value object itself goes into the view state bag; null removes the entry.
                base.BaseValue1 = value;
                if (this.BaseValue1 != null)
                    this.ViewState["Value1"] = this.BaseValue1;
                else
                    this.ViewState["Value1"] = null;
                this.typeCasted = true;
            }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string UseValue1
        {
            get
            {
                // Values that JNSBQ.IsEmptyValue treats as empty read as null; any other value is
                // turned into a string.
                if (!Internal.JNSBQ.IsEmptyValue(this.Value1))
                    return PropertyValue.ConvertObjectToString(this.Value1);
                else
                    return null;
            }
            set
            {
                // Only the raw string is kept here; Value1 is not touched, because converting it
                // needs Column.Type, which may not be known yet.
                this.xmlValue1 = value;
            }

        }
        /// <summary>
        /// Gets or sets the object value to compare when the condition operator requires two values.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        [Description("Gets or sets the object value to compare when the condition operator requires two values.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value2
        {
            get
            {
                return this.BaseValue2;
            }
            set
            {
                base.BaseValue2 = value;
                if (this.BaseValue2 != null)
                    this.ViewState["Value2"] = this.BaseValue2;
                else
                    this.ViewState["Value2"] = null;
                this.typeCasted = true;
            }
        }
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UseValue2
        {
            get
            {
                // Same rule as UseValue1: empty values read as null, and other values read as
                // strings.
                if (!Internal.JNSBQ.IsEmptyValue(this.Value2))
                    return PropertyValue.ConvertObjectToString(this.Value2);
                else
                    return null;
            }
            set
            {
                // Kept as a raw string until ResolveLayoutReferences converts it with Column.Type.
                this.xmlValue2 = value;
            }
        }
        private StateBag ViewState
        {
            get
            {
                // Created on first use with case-sensitive keys, and starts tracking at once if
                // TrackViewState already ran.
                if (this.viewState == null)
                {
                    this.viewState = new StateBag(false);
                    if (isTrackingViewState)
                        ((IStateManager)this.viewState).TrackViewState();
                }
                return this.viewState;
            }
        }

        /// <summary>
        /// Turns parked indexes and strings into real references. Columns are resolved first
        /// because the values are converted with Column.Type. A pending value with no Column stays
        /// in xmlValue1 or xmlValue2. Table must be available whenever an index is pending. For
        /// example, UseColumnIndex 2 and xmlValue1 "5" on an integer column give Column =
        /// Table.Columns[2] and Value1 converted to that column's type.
        /// </summary>
        internal void ResolveLayoutReferences()
        {
            if (this.UseColumnIndex != -1)
            {
                this.Column = this.Table.Columns[this.UseColumnIndex];
                this.UseColumnIndex = -1;
            }
            if (this.UseTargetColumnIndex != -1)
            {
                this.TargetColumn = this.Table.Columns[this.UseTargetColumnIndex];
                this.UseTargetColumnIndex = -1;
            }
            if (this.Column != null && this.xmlValue1 != null)
            {
                this.Value1 = PropertyValue.ConvertValue(this.xmlValue1, this.Column.Type);
                this.xmlValue1 = null;
            }
            if (this.Column != null && this.xmlValue2 != null)
            {
                this.Value2 = PropertyValue.ConvertValue(this.xmlValue2, this.Column.Type);
                this.xmlValue2 = null;
            }
            if (this.m_filterCondition != null)
            {
                // The filter condition is detached and given this table only while it resolves its
                // own references. Its Table is then cleared and this condition becomes its owner
                // again.
                m_filterCondition.Owner = null;
                m_filterCondition.tableOverride = this.Table;
                m_filterCondition.ResolveColumns(this.Table);
                m_filterCondition.tableOverride = null;
                m_filterCondition.Owner = this;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IJanusValidate.Validate(object objectForValidate)
        {
            // A null argument counts as valid. A target column from another table always fails.
            if (objectForValidate == null)
                return true;

            GridEXTable table = (GridEXTable)objectForValidate;
            if (this.column != null && this.column.Table != table)
                return false;
            // With a filter condition, the result depends only on whether its Validate throws.
            // Without one, a Column belonging to the given table is required.
            if (m_filterCondition != null)
            {
                try
                {
                    m_filterCondition.Validate(table);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            if ((this.Column == null) || (this.Column.Table != table))
                return false;
            return true;
        }

        /// <summary>
        /// Exposes Table, which is this condition's own table link or its collection's table.
        /// </summary>
        IJanusTable IConditionOwner.Table
        {
            get { return Table; }
        }

        /// <summary>
        /// Both members reach the control through Table, so they need the condition to be linked to
        /// a table.
        /// </summary>
        GridEX IGridEXOwner.GridEX
        {
            get { return Table.GridEX; }
        }

        WebControl IGridEXOwner.Control
        {
            get { return Table.GridEX; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return Key; }
        }
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }
        /// <summary>
        /// Writes only settings that differ from the defaults Deserialize falls back to, so an
        /// all-default condition adds no entries. Columns are written as indexes.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (!this.AllowMerge)
                writer.AddValue("AllowMerge", AllowMerge);
            if (this.ConditionOperator != ConditionOperator.Equal)
                writer.AddValue("ConditionOperator", this.ConditionOperator);
            if (!this.Enabled)
                writer.AddValue("Enabled", Enabled);
            if (this.m_filterCondition != null)
                writer.AddValue("FilterCondition", this.FilterCondition);
            // Checks the field rather than the property, so serializing never creates an empty
            // style.
            if (this.formatStyle != null && !this.formatStyle.IsEmpty)
                writer.AddValue("FormatStyle", this.FormatStyle);
            if (this.Key != "")
                writer.AddValue("Key", this.Key);
            if (this.Value1 != null)
                writer.AddValue("Value1", this.Value1);
            if (this.Value2 != null)
                writer.AddValue("Value2", this.Value2);
            if (this.Column != null && this.Column.Index != -1)
                writer.AddValue("ColumnIndex", this.Column.Index);
            if (this.TargetColumn != null && this.TargetColumn.Index != -1)
                writer.AddValue("TargetColumnIndex", this.TargetColumn.Index);
        }
        /// <summary>
        /// Reads the operator, flags and key first. Columns are taken from their indexes only when
        /// Table is set and the index lies within Table.Columns; otherwise they keep their current
        /// value.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.AllowMerge = (bool)JanusLayoutReader.GetPropertyValue(info, "AllowMerge", typeof(bool), true);
            this.ConditionOperator = (ConditionOperator)JanusLayoutReader.GetPropertyValue(info, "ConditionOperator", typeof(ConditionOperator), ConditionOperator.Equal);
            this.Enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
            this.Key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
            PropertyValue value = info["FilterCondition"];
            if (value != null)
            {
                // The new condition sees this table only while it reads its content. Assigning it
                // through FilterCondition then makes this condition its owner.
                GridEXFilterCondition condition = new GridEXFilterCondition();
                condition.tableOverride = this.Table;
                value.DeserializeObject(condition);
                condition.tableOverride = null;
                this.FilterCondition = condition;
            }
            value = info["FormatStyle"];
            if (value != null)
                value.DeserializeObject(this.FormatStyle);
            int index = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnIndex", typeof(int), -1);
            if (this.Table != null && index >= 0 && index < this.Table.Columns.Count)
                this.Column = this.Table.Columns[index];
            index = (int)JanusLayoutReader.GetPropertyValue(info, "TargetColumnIndex", typeof(int), -1);
            if (this.Table != null && index >= 0 && index < this.Table.Columns.Count)
                this.TargetColumn = this.Table.Columns[index];
            // Values are restored as strings, not converted to the column type, and typeCasted
            // ends false.
            this.Value1 = JanusLayoutReader.GetPropertyValue(info, "Value1", typeof(string), null);
            this.Value2 = JanusLayoutReader.GetPropertyValue(info, "Value2", typeof(string), null);
            this.typeCasted = false;
        }


        bool IStateManager.IsTrackingViewState
        {
            get { return this.isTrackingViewState; }
        }

        /// <summary>
        /// Runs the property setters again with the restored entries, so the base-class fields and
        /// column references are rebuilt. The column entries need Table. For example, ColumnIndex 2
        /// restores Column as Table.Columns[2].
        /// </summary>
        private void ApplyViewStateValues()
        {
            if (this.ViewState["ColumnIndex"] != null)
                this.Column = this.Table.Columns[(int)this.ViewState["ColumnIndex"]];
            if (this.ViewState["ConditionOperator"] != null)
                this.ConditionOperator = (ConditionOperator)this.ViewState["ConditionOperator"];
            if (this.ViewState["Value1"] != null)
                this.Value1 = this.ViewState["Value1"];
            if (this.ViewState["Value2"] != null)
                this.Value2 = this.ViewState["Value2"];
            if (this.ViewState["TargetColumnIndex"] != null)
                this.TargetColumn = this.Table.Columns[(int)this.ViewState["TargetColumnIndex"]];
        }

        void IStateManager.LoadViewState(object savedState)
        {
            // Null, or any object that is not an array, is ignored; an array of the wrong length
            // throws.
            if (savedState == null || !(savedState is object[]))
                return;
            object[] savedStates = (object[])savedState;
            if (savedStates.Length != 3)
                throw new ArgumentOutOfRangeException();
            // The bag must be loaded and applied before the style and filter condition load their
            // own slots.
            if (savedStates[0] != null)
                ((IStateManager)this.ViewState).LoadViewState(savedStates[0]);
            ApplyViewStateValues();
            if (savedStates[1] != null)
                ((IStateManager)this.FormatStyle).LoadViewState(savedStates[1]);
            // Slot 2 is non-null only when a filter condition existed at save time.
            if (savedStates[2] != null && this.FilterCondition != null)
                ((IStateManager)this.FilterCondition).LoadViewState(savedStates[2]);
            else if (savedStates[2] != null)
            {
                // A filter condition made in code is not made again by the page: it is read with this table, then attached.
                GridEXFilterCondition condition = new GridEXFilterCondition();
                condition.tableOverride = this.Table;
                ((IStateManager)condition).LoadViewState(savedStates[2]);
                condition.tableOverride = null;
                this.FilterCondition = condition;
            }
        }
        object IStateManager.SaveViewState()
        {
            // The slots hold the bag, the style and the filter condition, in the order
            // LoadViewState reads them.
            object[] state = new object[3];
            state[0] = this.viewState != null ? ((IStateManager)this.viewState).SaveViewState() : null;
            state[1] = this.formatStyle != null ? ((IStateManager)this.formatStyle).SaveViewState() : null;
            state[2] = this.m_filterCondition != null ? ((IStateManager)this.m_filterCondition).SaveViewState() : null;
            // Returns null when all three slots are empty, so an unchanged condition adds nothing
            // to the page state.
            if (state[0] == null && state[1] == null && state[2] == null)
                return null;
            return state;
        }
        void IStateManager.TrackViewState()
        {
            // Objects created after this point start tracking at creation because of this flag;
            // objects that already exist are switched on here.
            this.isTrackingViewState = true;
            if (this.viewState != null)
            {
                ((IStateManager)this.viewState).TrackViewState();
            }
            if (formatStyle != null)
                ((IStateManager)this.formatStyle).TrackViewState();
            if (m_filterCondition != null)
                ((IStateManager)this.m_filterCondition).TrackViewState();
        }
    }
}
