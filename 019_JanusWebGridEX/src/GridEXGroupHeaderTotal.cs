/*
 * Holds one group-header total for a web grid: an aggregate function, the column it applies to, a
 * key, an optional filter condition limiting which rows count, and how the total text is
 * formatted. Settings persist in two ways. One is ASP.NET view state, kept in a lazily created
 * StateBag plus the filter condition's own state and combined into a Pair. The other is XML
 * layouts, written by Serialize and read by Deserialize under the same key names. Columns are
 * stored by index and resolved through Table, so a table must be reachable before a column can be
 * restored.
 */
using System;
using System.Web.UI;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Data;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
    [ControlBuilder(typeof(GroupHeaderTotalBuilder))]
    public class GridEXGroupHeaderTotal : JanusGroupTotalBase, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
    	/// <summary>
    	/// Together with IsCollection returning false, this makes the total persist as a single
    	/// layout element rather than as a collection.
    	/// </summary>
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// Set by IStateManager.TrackViewState; a view state bag or filter condition that appears
        /// after that point starts tracking immediately.
        /// </summary>
        private bool tracking;
        /// <summary>
        /// Stays null until some property reads or writes ViewState, which lets
        /// IStateManager.SaveViewState return null for an untouched total.
        /// </summary>
        private StateBag viewState;
        private GridEXFilterCondition filterCondition;
        /// <summary>
        /// Set through SetTable; the Table getter prefers it over the base class's table.
        /// </summary>
        internal GridEXTable table;
        /// <summary>
        /// Filled by the markup parser through AddParsedSubObject and applied only in
        /// LoadViewStateUseColumn, once Table is available to initialize it against.
        /// </summary>
        private GridEXFilterCondition filterConditionOnDesigner;
        /// <summary>
        /// Column position recorded by the UseColumn setter, -1 meaning none;
        /// LoadViewStateUseColumn turns it into a Column.
        /// </summary>
        internal int columnIndex = -1;

        /// <summary>
        /// Creates a new instance of the <see cref="GridEXGroupHeaderTotal"/> class.
        /// </summary>
        public GridEXGroupHeaderTotal()
            : base()
        {
        }

        internal GridEXGroupHeaderTotal(GridEXGroupHeaderTotalCollection groupTotals)
        {
            base.BaseSetParentCollection(groupTotals);
        }

        [System.ComponentModel.Description("Gets or sets the aggregate function whose result will be shown in the total row.")]
        [System.ComponentModel.DefaultValue(AggregateFunction.None)]
        public AggregateFunction AggregateFunction
        {
            // The base class keeps its own aggregate type; DataEnumConverter maps between it and
            // the public AggregateFunction enum in both directions.
            get { return DataEnumConverter.ConvertOut(base.BaseAggregateFunction); }
            set
            {
                base.BaseAggregateFunction = DataEnumConverter.ConvertIn(value);
                // The getter is read back so the bag holds the converted value; None is stored as
                // null, so ApplyViewState restores only functions other than None.
                if (this.AggregateFunction != AggregateFunction.None)
                    this.ViewState["algjazlpqly"] = this.AggregateFunction;
                else
                    this.ViewState["algjazlpqly"] = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnConverter))]
        [DefaultValue(null)]
        [Editor(typeof(ColumnEditor), typeof(UITypeEditor))]
        public GridEXColumn Column
        {
            get { return (GridEXColumn)(object)base.BaseField; }
            set
            {
                // The bag stores the column's Index rather than the object, and ApplyViewState
                // looks it up again in Table.Columns.
                base.BaseField = value;
                if (base.BaseField != null)
                    this.ViewState["ffbfdwlkgpb"] = base.BaseField.Index;
                else
                    this.ViewState["ffbfdwlkgpb"] = null;
            }
        }

        [DefaultValue(null)]
        [Editor(typeof(FilterConditionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(FilterConditionConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [System.ComponentModel.Description("Represents the filter condition that rows need to meet in order to include them in the summary operation.")]
        public GridEXFilterCondition FilterCondition
        {
            get { return this.filterCondition; }
            set
            {
                // Assigning the instance already held does nothing, so Owner and tracking are not
                // redone.
                if (this.filterCondition != value)
                {
                    if (filterCondition != null)
                    {
                        // The replaced condition is detached so it no longer points back at this
                        // total.
                        filterCondition.Owner = null;
                    }
                    this.filterCondition = value;
                    // Once this total is tracking, a newly assigned condition is marked dirty
                    // (unless it already tracks) so its whole state is saved, and then starts
                    // tracking like the rest of the state.
                    if (filterCondition != null && tracking)
                    {
                        if (!((IStateManager)filterCondition).IsTrackingViewState)
                            filterCondition.MarkStateDirty();
                        ((IStateManager)filterCondition).TrackViewState();
                    }
                    if (filterCondition != null)
                        filterCondition.Owner = this;
                    this.FilterConditionChanged();
                }
            }
        }

        [DefaultValue("")]
        [System.ComponentModel.Description("Gets or sets the key used to identify an object in a collection.")]
        public string Key
        {
            get { return base.BaseKey; }
            set
            {
                base.BaseKey = value;
                // An empty key is stored as null, which is also how the bag records "no key".
                if (Key != string.Empty)
                    this.ViewState["asnyrhzn"] = this.Key;
                else
                    this.ViewState["asnyrhzn"] = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GridEXTable Table
        {
            get
            {
                if (table != null)
                    return table;
                return (GridEXTable)(object)base.BaseTable;
            }
        }

        private StateBag ViewState
        {
            get
            {
                // StateBag(false) makes keys case-sensitive.
                if (this.viewState == null)
                {
                    this.viewState = new StateBag(false);
                    // A bag created after tracking has started must track at once, or changes made
                    // now would be left out of the saved state.
                    if (this.tracking)
                        ((IStateManager)this.viewState).TrackViewState();
                }
                return this.viewState;
            }
        }

        [DefaultValue(FormatMode.UseIFormattable)]
        [Description("Gets or sets a value that determines how values will be formatted.")]
        public FormatMode TotalFormatMode
        {
            get
            {
                object o = this.ViewState["luvrzejrmkf"];
                // A stored UseDefault reads back as UseIFormattable, so both values mean the same
                // thing to callers.
                if (o != null && (FormatMode)o != FormatMode.UseDefault)
                    return (FormatMode)o;
                return FormatMode.UseIFormattable;
            }
            set
            {
                // Undefined values throw InvalidEnumArgumentException; UseDefault and
                // UseIFormattable are both stored as null, and the getter then returns
                // UseIFormattable.
                if (!Enum.IsDefined(typeof(FormatMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else if (value == FormatMode.UseDefault || value == FormatMode.UseIFormattable)
                    this.ViewState["luvrzejrmkf"] = null;
                else
                    this.ViewState["luvrzejrmkf"] = value;
            }
        }

        [DefaultValue("")]
        [Description("Represents the format to use when rendering total values.")]
        public string TotalFormatString
        {
            get
            {
                string o = (string)this.ViewState["gtniimyjud"];
                // A null or empty entry reads as an empty string, the default.
                if (!string.IsNullOrEmpty(o))
                    return o;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    this.ViewState["gtniimyjud"] = null;
                else
                    this.ViewState["gtniimyjud"] = value;
            }
        }

        [Description("The text displayed before the total value.")]
        [DefaultValue(" (")]
        public string TotalPrefix
        {
            get
            {
                string o = (string)this.ViewState["tbygeojxaa"];
                if (!string.IsNullOrEmpty(o))
                    return o;
                return " (";
            }
            set
            {
                // The default " (" is compared without regard to case and stored as null, and the
                // getter returns " (" when the entry is null.
                if (string.Compare(value, " (", true) == 0)
                    this.ViewState["tbygeojxaa"] = null;
                else
                    this.ViewState["tbygeojxaa"] = value;
            }
        }

        [Description("The text displayed after the total value.")]
        [DefaultValue(")")]
        public string TotalSuffix
        {
            get
            {
                string o = (string)this.ViewState["fbniktpumr"];
                if (!string.IsNullOrEmpty(o))
                    return o;
                return ")";
            }
            // The value is stored as given; the getter falls back to ")" when the stored entry is
            // null or empty.
            set { this.ViewState["fbniktpumr"] = value; }
        }

        [DefaultValue(-1)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int UseColumn
        {
            get
            {
                // Reports the resolved column, not columnIndex. For example, after UseColumn = 3
                // it still reads -1 until LoadViewStateUseColumn resolves the column.
                if (Column != null)
                    return Column.Index;
                return -1;
            }
            set
            {
                this.columnIndex = value;
            }
        }

        /// <summary>
        /// Updates the <see cref="GridEXGroupHeaderTotal.Column"/> using the
        /// <see cref="UseColumn"/> property.
        /// </summary>
        internal void LoadViewStateUseColumn()
        {
            // Check for index range exception here
            if (columnIndex != -1
                && columnIndex >= 0
                && columnIndex < Table.Columns.Count)
                this.Column = Table.Columns[columnIndex];

            // The parsed condition briefly gets tableOverride so it initializes against this
            // total's table. It is then assigned through FilterCondition so that Owner and
            // tracking are set. Deserialize and LoadViewState follow the same pattern.
            if (filterConditionOnDesigner != null)
            {
                filterConditionOnDesigner.tableOverride = Table;
                filterConditionOnDesigner.InitializeParsedConditions();
                filterConditionOnDesigner.tableOverride = null;
                this.FilterCondition = filterConditionOnDesigner;
            }
        }

        void IParserAccessor.AddParsedSubObject(object obj)
        {
            // Only filter conditions are kept; any other parsed child object is ignored.
            if (obj is GridEXFilterCondition)
                filterConditionOnDesigner = (GridEXFilterCondition)obj;
        }

        internal void FilterConditionChanged()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTable(GridEXTable table)
        {
            this.table = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GridEXGroupHeaderTotalCollection ParentCollection
        {
            get { return (GridEXGroupHeaderTotalCollection)(object)base.BaseParentCollection; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Validate(GridEXTable table)
        {
            // Without a column only Count or None is allowed. For example, Sum with Column null
            // throws here before the filter condition is checked against the given table.
            if (this.Column == null && this.AggregateFunction != AggregateFunction.Count
                && this.AggregateFunction != AggregateFunction.None)
                throw new InvalidOperationException("Invalid operation. If column is not set, the operation should only be Count or None.");

            if (filterCondition != null)
                filterCondition.Validate(table);
        }

        #region IJanusXmlLayoutsSupport Members
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            // The Key serves as the layout identifier, so an unset key gives an empty identifier.
            get { return this.Key; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Each value falls back to its default when absent, and the property setters then
            // store defaults as null.
            this.AggregateFunction = (AggregateFunction)JanusLayoutReader.GetPropertyValue(info, "algjazlpqly", typeof(AggregateFunction), AggregateFunction.None);
            this.Key = (string)JanusLayoutReader.GetPropertyValue(info, "asnyrhzn", typeof(string), "");
            this.TotalFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue(info, "luvrzejrmkf", typeof(FormatMode), FormatMode.UseIFormattable);
            this.TotalFormatString = (string)JanusLayoutReader.GetPropertyValue(info, "gtniimyjud", typeof(string), "");
            this.TotalPrefix = (string)JanusLayoutReader.GetPropertyValue(info, "tbygeojxaa", typeof(string), " (");
            this.TotalSuffix = (string)JanusLayoutReader.GetPropertyValue(info, "fbniktpumr", typeof(string), ")");
            // Create the conditions only if needed
            PropertyValue propertyValue = info["tafigjdktuassso"];
            // A filter condition entry exists only when Serialize found a condition, so a missing
            // entry leaves FilterCondition as it was.
            if (propertyValue != null)
            {
                GridEXFilterCondition condition = new GridEXFilterCondition();
                condition.tableOverride = Table;
                propertyValue.DeserializeObject(condition);
                condition.tableOverride = null;
                this.FilterCondition = condition;
            }
            // The column is read last and needs Table; when Table is null or the index is outside
            // 0 to Columns.Count - 1, Column is left unchanged.
            int columnIndex = (int)JanusLayoutReader.GetPropertyValue(info, "feagolaqjqotr", typeof(int), -1);
            if (Table != null && columnIndex >= 0 && columnIndex < Table.Columns.Count)
                this.Column = Table.Columns[columnIndex];
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Only values that differ from their defaults are written, and Deserialize supplies
            // those defaults for missing entries.
            if (this.AggregateFunction != AggregateFunction.None)
                writer.AddValue("algjazlpqly", this.AggregateFunction);
            if (this.Key != "")
                writer.AddValue("asnyrhzn", this.Key);
            if (filterCondition != null)
                writer.AddValue("tafigjdktuassso", this.FilterCondition);
            if (this.TotalFormatMode != FormatMode.UseIFormattable)
                writer.AddValue("luvrzejrmkf", this.TotalFormatMode);
            if (this.TotalFormatString != "")
                writer.AddValue("gtniimyjud", this.TotalFormatString);
            if (this.TotalPrefix != " (")
                writer.AddValue("tbygeojxaa", this.TotalPrefix);
            if (this.TotalSuffix != ")")
                writer.AddValue("fbniktpumr", this.TotalSuffix);
            if (this.Column != null)
            {
                int index = this.Column.Index;
                // The column is written by position, so it reloads correctly only against a table
                // with the same column order.
                writer.AddValue("feagolaqjqotr", index);
            }
        }
        #endregion

        internal void SaveViewState()
        {
            // Marking the bag and the condition dirty makes the next IStateManager.SaveViewState
            // include all their values, not just those changed since tracking began.
            if (this.viewState != null)
                GridEXHelper.SetBagDirty(this.viewState);
            if (filterCondition != null)
                filterCondition.MarkStateDirty();
        }
        #region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get { return this.tracking; }
        }

        void IStateManager.TrackViewState()
        {
            tracking = true;
            // Tracking is passed on to the bag and the condition only if they already exist; ones
            // created later start tracking from the ViewState getter and the FilterCondition
            // setter.
            if (this.viewState != null)
                ((IStateManager)this.viewState).TrackViewState();
            if (filterCondition != null)
                ((IStateManager)filterCondition).TrackViewState();
        }

        private void ApplyViewState()
        {
            // Copies the loaded bag entries back into the base-class properties; the setters write
            // the same values into the bag again.
            if (this.ViewState["algjazlpqly"] != null)
                this.AggregateFunction = (AggregateFunction)this.ViewState["algjazlpqly"];

            if (this.ViewState["asnyrhzn"] != null)
                this.Key = (string)this.ViewState["asnyrhzn"];
            object index = ViewState["ffbfdwlkgpb"];
            // A null or -1 index means no column; any other index is looked up in Table.Columns.
            if (index != null && (int)index != -1)
                this.Column = Table.Columns[(int)index];
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                // The Pair comes from IStateManager.SaveViewState: First holds the bag's state and
                // Second holds the filter condition's state.
                Pair p = (Pair)savedState;
                if (p.First != null)
                    ((IStateManager)this.ViewState).LoadViewState(p.First);

                // Properties are applied before the condition is rebuilt, so Column is already
                // resolved when the new condition is loaded.
                this.ApplyViewState();
                if (p.Second != null)
                {
                    // A fresh condition receives the saved state, using tableOverride while
                    // loading, and is then attached through the FilterCondition setter.
                    GridEXFilterCondition condition = new GridEXFilterCondition();
                    condition.tableOverride = Table;

                    ((IStateManager)condition).LoadViewState(p.Second);

                    condition.tableOverride = null;
                    this.FilterCondition = condition;
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            Pair saveState = new Pair();
            saveState.First = (this.viewState == null) ? null : ((IStateManager)this.viewState).SaveViewState();
            saveState.Second = (this.filterCondition == null) ? null : ((IStateManager)this.filterCondition).SaveViewState();
            // Null is returned when neither part has anything to save, so no state is stored for
            // this total.
            if (saveState.First == null && saveState.Second == null)
                return null;
            return saveState;
        }
        #endregion

    }
}
