/*
 * Describes one grouping level of a grid table: a column or custom group, plus sort order,
 * interval, format and header text. Each setter writes its value into the base class and records
 * only non-default values in a lazily created StateBag. SaveViewState turns the column, table and
 * custom group into indices in a Pair, and LoadViewState and LoadState turn them back into
 * objects. Layout Serialize and Deserialize do the same for saved layouts. PartitionValueFromRow
 * maps each row to the key of its group band. Render writes the group's header cell for the
 * group-by box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.ComponentModel.Design;
using Janus.Web.GridEX.Design;
using System.Drawing.Design;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents groups in the GridEX grids.
    /// </summary>
    /// <remarks>
    /// <para>Use groups to arrange GridEX data rows into separate bands. GridEX can generate groups based on the values on any of its 
    /// GridEXColumn objects.</para>
    /// </remarks>
    public class GridEXGroup : JanusGroupBase, IJanusXmlLayoutsSupport, IStateManager
    {    
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// Pending indices set through the Use* properties, which hold only these indices. bindlist
        /// later resolves them to objects and resets each to -1.
        /// </summary>
        private int _useCustomGroupIndex=-1;
        private int _useColumnIndex=-1;
        private int _useTableIndex=-1;
        /// <summary>
        /// Holds only the values that differ from their defaults, so the saved view state carries
        /// just those. It stays null until the State property first needs it.
        /// </summary>
        private StateBag state;
        /// <summary>
        /// Set by IStateManager.TrackViewState. Bags and custom groups created or assigned after
        /// that point start tracking at once, so their later changes are marked dirty.
        /// </summary>
        private bool trackState;
        /// <summary>
        /// Overrides the owning table in GetTable, so a group shown on another table of a hierarchy
        /// resolves its columns there.
        /// </summary>
        internal GridEXTable tableTemp;

        /// <summary>
        /// Initializes a new instance of the GridEXGroup class.
        /// </summary>
        public GridEXGroup() : this(null,SortOrder.Ascending)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GridEXGroup class.
        /// </summary>
        /// <param name="column">A GridEXColumn identifying the group values.</param>
        public GridEXGroup(GridEXColumn column) : this(column,SortOrder.Ascending)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GridEXGroup class.
        /// </summary>
        /// <param name="column">A GridEXColumn identifying the group values.</param>
        /// <param name="sortOrder">The sort order for the group.</param>
        public GridEXGroup(GridEXColumn column, SortOrder sortOrder) : base(column,DataEnumConverter.ConvertIn(sortOrder))
        {
           // Only a non-ascending order is recorded, because an absent key already means Ascending
           // when LoadState runs.
           if(sortOrder!=SortOrder.Ascending)
				State["SortOrder"]=sortOrder;
        }

        #region Public Interface
        /// <summary>
        /// Initializes a new instance of the GridEXGroup class.
        /// </summary>
        /// <param name="column">A GridEXColumn identifying the group values.</param>
        /// <param name="sortOrder">The sort order for the group.</param>
        /// <param name="groupInterval">A GridEXInterval value, determining how groups are formed.</param>
        public GridEXGroup(GridEXColumn column, SortOrder sortOrder, GroupInterval groupInterval) : base(column, DataEnumConverter.ConvertIn(sortOrder))
        {
			// Same as the two-argument constructor. The GroupInterval setter then records the
			// interval only if it is not Default.
			if(sortOrder!=SortOrder.Ascending)
				State["SortOrder"]=sortOrder;
            GroupInterval = groupInterval;
        }

        /// <summary>
        /// Initializes a new instance of the GridEXGroup class.
        /// </summary>
        /// <param name="customGroup">A GridEXCustomGroup object.</param>
        public GridEXGroup(GridEXCustomGroup customGroup)
        {
            // No column is passed to the base, so Column stays null. Lookups that check
            // CustomGroup first, such as HeaderCaption and Validate, use the custom group instead.
            this.CustomGroup = customGroup;
        }
        #endregion

        /// <summary>
        /// Discards only the recorded state. The base-class values stay untouched, and the State
        /// property makes a new empty bag on next use.
        /// </summary>
        internal void ClearState()
        {
            state = null;
        }

        #region Public Properties
        /// <summary>
        /// Identifies the GridEXColumn whose values determine the group rows.
        /// </summary>
        [
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(null),
        TypeConverter(typeof(ColumnConverter)),
        Editor(typeof(ColumnEditor), typeof(UITypeEditor))
        ]
        public GridEXColumn Column
        {
            get
            {
                // The base stores the field untyped, so the cast through object gives it the
                // grid's column type.
                return (GridEXColumn)(object)BaseField;
            }
            set
            {
                // The base field is assigned first so that the Column getter below reads the new
                // value. Its index in its collection is kept so that view state can rebuild the
                // reference on the next request.
                BaseField=value;
                if(Column != null)
                    State["BaseFieldIndex"] = ((JanusCollectionElement)Column).Index;
                else
                    State["BaseFieldIndex"] = null;
            }
        }

        /// <summary>
        /// Index of the column as recorded by the Column setter or SaveViewState. Returns -1 when
        /// nothing is recorded, for example after ClearState or when no column was set through
        /// these paths.
        /// </summary>
        internal int BaseFieldIndex
        {
            get
            {
                object index = State["BaseFieldIndex"];
                if (index != null)
                    return (int)index;
                return -1;
            }
        }

        /// <summary>
        /// Identifies a GridEXCustomGroup object. When this property is set, it overrides the Column property.
        /// </summary>
        [
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        TypeConverter(typeof(CustomGroupConverter)),
        Editor(typeof(Janus.Web.GridEX.Design.CustomGroupEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("The CustomGroup used to create the group rows.")
        ]
        public GridEXCustomGroup CustomGroup
        {
            get
            {
                return (GridEXCustomGroup)(object)BaseCustomGroup;
            }
            set
            {
                // Assigned through the base field, and the getter casts it back the same way as
                // Column.
                base.BaseCustomGroup = (GridEXCustomGroup)(object)value;
                // A custom group attached after tracking began would have had its earlier settings
                // set while not tracking, and those are not saved. Marking it dirty first makes
                // its full state part of the next SaveViewState. Then tracking starts for later
                // changes.
                if(value!=null && trackState)
                {
                     if (!((IStateManager)(value)).IsTrackingViewState)
                        ((GridEXCustomGroup)(object)value).SetDirty();
                    ((IStateManager)value).TrackViewState();
                }
            }
        }

        /// <summary>
        /// Use by designer to identify the GridEXCustomGroup if any.
        /// </summary>
		[
		Browsable(false),
		DefaultValue(-1)
		]
        public int UseCustomGroup
        {
            get
            {
                // The getter reports the current object's index, not the pending value. The setter
                // only stashes an index, which bindlist resolves against GetTable().CustomGroups.
                if(CustomGroup!=null)
                    return ((JanusCollectionElement)CustomGroup).Index;
                return -1;
            }
            set
            {
                _useCustomGroupIndex=value;
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the order in which groups will be sorted.
        /// </summary>
        /// <value>
        /// <para>One of the SortOrder values. The default is SortOrder.Ascending.</para>
        /// </value>
        /// <remarks>
        /// <para>Use the SortOrder property to specify whether groups are sorted in ascending or descending order.</para>
        /// </remarks>
        /// <example>
        /// <para>[Visual Basic]</para>
        /// <para>Dim group As New GridEXGroup(grid.Columns("Year"), Janus.Windows.GridEX.SortOrder.Descending)</para>
        /// <para>grid.GroupsList.Add(group)</para>
        /// <para>grid.GroupsList(0).SortOrder = Janus.Windows.GridEX.SortOrder.Descending</para>
        /// </example>
        [
        Description("Gets a value that represents the order in which groups will be sorted."),
        DefaultValue(SortOrder.Ascending)
        ]
        public SortOrder SortOrder
        {
            get
            {
                // The base keeps the order in its own enum, and GridEXUtils converts it both ways.
                // SaveViewState and LoadState work with the grid's own SortOrder.
                return DataEnumConverter.ConvertOut(base.BaseSortOrder);
            }
            set
            {
                base.BaseSortOrder = DataEnumConverter.ConvertIn(value);
				// The value is read back through the getter after conversion. Ascending clears the
				// key instead of storing it, so an unchanged order adds nothing to view state.
				if(this.SortOrder!=SortOrder.Ascending)
					State["SortOrder"]=this.SortOrder;
				else
					State["SortOrder"]=null;
            }
        }

        /// <summary>
        /// Gets the table on which the group is active, or the table this group is belonging to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXTable GetTable()
        {
            // A temporary table set by SetTableTemp takes precedence. Otherwise the result is the
            // owning collection's table.
            if(tableTemp!=null)
                return tableTemp;
            return Table;
        }

        /// <summary>
        /// Gets the table this group is beloging to.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GridEXTable Table
        {
            get
            {
                // The owner of the collection holding this group. It is null while the group is
                // not in a table's collection, and then GridEX also returns null.
                return (GridEXTable)base.CollectionOwner;
            }
        }

        internal GridEX GridEX
        {
            get
            {
                if (Table != null)
                    return Table.GridEX;
                return null;
            }
        }
        
        /// <summary>
        /// Gets or sets a value that determines how values will be formatted in group header rows.
        /// </summary>
        /// <value>One of the FormatMode values. The default is UseDefault.</value>
        /// <remarks>
        /// <para>Use the GroupFormatMode and GroupFormatString properties to specify how group values are formatted. 
        /// If FormatMode is UseDefault, the grid will get the formatting information from the column's CellStyle object's
        /// FormatMode property. </para>
        /// <para>If FormatMode is Automatic, the grid will determine the format string automatically by using the GroupFormatString property.
        /// If FormatString is not specified (empty), the grid will check the TypeOfData property of the column whose values are grouped. For standard
        /// data types it will set FormatString to something reasonable. For example, for a column of TypeId System.Data.DateTime it will set
        /// FormatString to "d". </para>
        /// <para>If FormatMode is UsePattern, the grid will use the FormatString property as pattern to format both edit and display values.</para>
        /// </remarks>
        [
        Description("Gets or sets a value that determines how values will be formatted in group header rows."),
        DefaultValue(FormatMode.UseDefault)
        ]
        public FormatMode GroupFormatMode
        {
            get
            {
                return DataEnumConverter.ConvertOut(base.BaseGroupFormatMode);
            }
            set
            {
                base.BaseGroupFormatMode = DataEnumConverter.ConvertIn(value);
				// As with the other setters, the default clears the key and only other values are
				// stored.
				if(GroupFormatMode!=FormatMode.UseDefault)
					State["GroupFormatMode"]=GroupFormatMode;
				else
					State["GroupFormatMode"]=null;
            }
        }
        /// <summary>
        /// Gets or sets the format to use when rendering group row values.
        /// </summary>
        /// <remarks>
        /// <para>Use GroupFormatMode and GroupFormatString group properties to specify how group values are formatted.</para>
        /// </remarks>
        [
        DefaultValue(""),
        Description("Gets or sets the format to use when rendering group row values.")
        ]
        public string GroupFormatString
        {
            get
            {
                return base.BaseGroupFormatString;
            }
            set
            {
                base.BaseGroupFormatString = value;
				// An empty string is the default and clears the key. Any other string is recorded.
				if (GroupFormatString!=string.Empty)
					State["GroupFormatString"]=GroupFormatString;
				else
					State["GroupFormatString"]=null;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines how groups should be calculated. 
        /// </summary>
        /// <value>One of the GridEXGroup values. The Default value is GridEXInterval.Default.</value>
        /// <remarks>
        /// <para>Use GroupInterval property to specify how GridEX should calculate groups based on the Column. This is useful specially 
        /// when grouping by numeric or date columns. </para>
        /// <para>If the Column's TypeOfData is System.DateTime you can specify an interval such as 'Group Each Day', 'Group Each Week' or 
        /// 'Group Each Year'. These are fixed intervals. You can also use GridEXInterval.Alphabetical to allow group by boxes for long or
        /// short text columns with ranges like 'Group By First Letter' which will group the records in the alphabetical order of the distinct 
        /// values in that column. For example, when grouping by column 'Name', all records whose values start with 'A' will be grouped and 
        /// the header rows will display 'A'.</para>
        /// <para>If Column's TypeOfData is System.Int32 GridEX allows specifying ranges for grouping. You can use different intervals such as
        /// 'Group Each 10 Units' which will group the records in 1-10, 11-20 groups. If the interval is 'Group Each 100 Units' the groups
        /// will be 1-100, 101-200 . You can also use the GridEXInterval.Alphabetical for ',' seperated numbers like serial numbers: '1A, '2A' etc.
        /// If interval is 'Group By First Letter', the groups are A, B etc.</para>
        /// <para>System.Boolean columns only support 3 intervals: 'Group Each True', 'Group Each False' and 'Group By First Letter'. 
        /// The last one does not apply for them, and acts like the third interval which will group the records as 'True' and 'False'.</para>
        /// </remarks>
        [
        DefaultValue(GroupInterval.Default),
        Description("Gets or sets a value that determines how groups should be calculated.")
        ]
        public GroupInterval GroupInterval
        {
            get
            {
                return DataEnumConverter.ConvertOut(base.BaseGroupInterval);
            }
            set
            {
                base.BaseGroupInterval = DataEnumConverter.ConvertIn(value);
				// Default clears the key. The effective interval that PartitionValueFromRow uses
				// is worked out later in Interval.
				if (this.GroupInterval != GroupInterval.Default)
					State["GroupInterval"] = this.GroupInterval;
				else
					State["GroupInterval"] = null;
            }
        }

        /// <summary>
        /// Gets or sets the string displayed in a group header row before the group row value.
        /// </summary>
        /// <remarks>
        /// <para>If the GroupPrefix is empty the column's default group prefix is used.</para>
        /// </remarks>
        [
        Description("Gets or sets the string displayed in a group header row before the group row value."),
        DefaultValue("")
        ]
        public string GroupPrefix
        {
            get
            {
                // An unset prefix reads as the column's DefaultGroupPrefix, or as empty when there
                // is no column.
                string prefix = (string)State["GroupPrefix"];
                if (string.IsNullOrEmpty(prefix))
                    if (Column != null)
                        return Column.DefaultGroupPrefix;
                    else
                        return string.Empty;
                return prefix;
            }
            set
            {
                // A value equal to the column's default is stored as null, since the getter
                // returns that default anyway. Example: if the default is "Year: " and "Year: " is
                // assigned, nothing is recorded and the getter still returns "Year: ". The
                // comparison is case-sensitive.
                if (string.IsNullOrEmpty(value) || (Column != null && string.Compare(Column.DefaultGroupPrefix, value) == 0))
                    State["GroupPrefix"] = null;
                else
                    State["GroupPrefix"] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the text displayed in the group by box header.
        /// </summary>
        /// <remarks>
        /// <para>If the HeaderCaption is empty the value of the column's Caption property is used.</para>
        /// </remarks>
        [
        DefaultValue(""),
        Description("Gets or sets the text displayed in the group by box header.")
        ]
        public string HeaderCaption
        {
            get
            {
                // Fallback order when no caption is stored: the custom group's caption, then the
                // column's Caption, then an empty string. A custom group wins over a column.
                string headerCaption = (string)State["HeaderCaption"];
                if (string.IsNullOrEmpty(headerCaption))
                    if (CustomGroup != null)
                        return CustomGroup.HeaderCaption;
                    else
                        if (Column != null)
                            return Column.Caption;
                        else
                            return string.Empty;
                return headerCaption;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    State["HeaderCaption"] = null;
                else
                    State["HeaderCaption"] = value;
            }
        }

        /// <summary>
        /// Gets the index of Column.
        /// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(-1)
		]
        public int UseColumn
        {
            get
            {
                // Index of the column within its own table's Columns. The setter only stashes a
                // pending index for bindlist.
                if(Column!=null)
                    return ((JanusCollectionElement)Column).Index;
                return -1;
            }
            set
            {
                _useColumnIndex=value;
            }
        }

        /// <summary>
        /// Gets the index of Column.Table
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        DefaultValue(-1)
        ]
        public int UseTable
        {
            get
            {
                // Non-negative only when the column comes from a table other than GetTable(). In
                // that case the result is the column's table's position in GridEX.Tables;
                // otherwise it is -1.
                if (Column != null && Column.Table!=GetTable())
                    return GridEX.Tables.IndexOf(Column.Table);
                return -1;
            }
            set
            {
                _useTableIndex = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets a GridEXGroupCollection object which represents the collection this group belongs to.
        /// </summary>
        /// <remarks>
        /// <para>The Parent property is read-only.</para>
        /// </remarks>
        [
        EditorBrowsable(EditorBrowsableState.Never) ,
        DefaultValue(null),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GridEXGroupCollection Groups
        {
            get
            {
                // The base parent collection cast to the grid's group collection type.
                return (GridEXGroupCollection)base.BaseParentCollection;
            }
        }

        /// <summary>
        /// Gets the state bag of this element.
        /// </summary>
        private StateBag State
        {
            get
            {
                if (state == null)
                {
                    // StateBag(false) makes the keys case-sensitive. A bag created after tracking
                    // began tracks at once, so values written now are marked dirty and saved.
                    state = new StateBag(false);
                    if (trackState)
                        ((IStateManager)(state)).TrackViewState();
                }
                return state;
            }
        }

        /// <summary>
        /// A group is written as a single object, not as a list of elements.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes only values that differ from their defaults. Deserialize falls back to the same
        /// defaults for any entry that is missing.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (this.GroupFormatMode != FormatMode.UseDefault) {
                writer.AddValue("GroupFormatMode", this.GroupFormatMode);
            }
            if (this.GroupFormatString != "") {
                writer.AddValue("GroupFormatString", this.GroupFormatString);
            }
            if (this.GroupInterval != global::Janus.Web.GridEX.GroupInterval.Default) {
                writer.AddValue("GroupInterval", this.GroupInterval);
            }
            // The GroupPrefix getter already returns the column's default when no prefix is set.
            // This check therefore writes a prefix only when there is no column or the prefix
            // differs from that default.
            if (this.GroupPrefix != "") {
                if (Column == null
                            || ((Column != null) && (string.Compare(GroupPrefix, Column.DefaultGroupPrefix) != 0))) {
                    writer.AddValue("GroupPrefix", this.GroupPrefix);
                }
            }
            // The HeaderCaption getter falls back to the custom group or column caption, so a
            // caption is written even when none was set explicitly. Example: a column captioned
            // "Year" writes HeaderCaption "Year".
            if (this.HeaderCaption != "") {
                writer.AddValue("HeaderCaption", this.HeaderCaption);
            }
            if (this.SortOrder != global::Janus.Web.GridEX.SortOrder.Ascending) {
                writer.AddValue("SortOrder", this.SortOrder);
            }
            if (this.Column != null) {
                // The column is saved as its index within its own table's Columns. UseTable below
                // says which table that is when it is not the group's table.
                writer.AddValue("UseColumn", ((JanusCollectionElement)Column).Index);
            }
            if (this.Column != null && this.Column.Table!=GetTable()) {
                writer.AddValue("UseTable", this.GridEX.Tables.IndexOf(Column.Table));
            }
            // A custom group that belongs to the table's collection (Index not -1) is saved by
            // index. A standalone one is written out as a whole object.
            if (this.CustomGroup!=null) {
                if (((JanusCollectionElement)CustomGroup).Index!=-1)
                {
                    writer.AddValue("UseCustomGroup", ((JanusCollectionElement)CustomGroup).Index);
                }
                else
                {
                    writer.AddValue("GridEXCustomGroup", this.CustomGroup);
                }
            }
            
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Each property goes through its setter, which both updates the base value and records
            // the non-default value in State.
            this.GroupFormatMode = (FormatMode) JanusLayoutReader.GetPropertyValue(info, "GroupFormatMode", typeof(FormatMode), FormatMode.UseDefault);
            this.GroupFormatString = (string)JanusLayoutReader.GetPropertyValue(info, "GroupFormatString", typeof(string), string.Empty);
            this.GroupInterval = (GroupInterval) JanusLayoutReader.GetPropertyValue(info, "GroupInterval", typeof(GroupInterval), global::Janus.Web.GridEX.GroupInterval.Default);
            this.HeaderCaption = (string)JanusLayoutReader.GetPropertyValue(info, "HeaderCaption", typeof(string), string.Empty);
            this.SortOrder = (SortOrder) JanusLayoutReader.GetPropertyValue(info, "SortOrder", typeof(SortOrder), SortOrder.Ascending);
            int columnIndex = (int)JanusLayoutReader.GetPropertyValue(info, "UseColumn", typeof(int), -1);
            int tableIndex = (int) JanusLayoutReader.GetPropertyValue(info, "UseTable", typeof(int), -1);
            GridEXTable table;
            // A table index points into the grid's tables (GridEX.Tables), those of the root of
            // the hierarchy. The loop climbs ParentTable links to reach that root. An index out of
            // range falls back to GetTable().
            if (tableIndex != -1)
            {
                GridEXTable rootElement = this.GetTable();
                while (rootElement.ParentTable != null)
                    rootElement = rootElement.ParentTable;
                GridEXTableCollection tables = GridEX.Tables;
                if (tableIndex >= 0 && tableIndex < tables.Count)
                    table = tables[tableIndex];
                else
                    table = this.GetTable();
            } 
            else
            {
                table = this.GetTable();
            }
            // An invalid or missing column index is skipped without error, and the current Column
            // is left as it is.
            if (columnIndex != -1 && table != null && columnIndex >= 0 && columnIndex < table.Columns.Count)
                this.Column = table.Columns[columnIndex];
            
            // Read after Column is set, so the GroupPrefix setter compares the value against the
            // restored column's default prefix.
            this.GroupPrefix = (string)JanusLayoutReader.GetPropertyValue(info, "GroupPrefix", typeof(string), string.Empty);
			PropertyValue property = info["UseCustomGroup"];
			// The index is looked up in the table's CustomGroups collection, and an index out of
			// range is skipped.
			if (property != null && table!=null)
			{
				int customGroupIndex = (int)property.GetValue(typeof(int));
				if (customGroupIndex >= 0 && customGroupIndex < table.CustomGroups.Count)
					this.CustomGroup =  table.CustomGroups[customGroupIndex];
			}

			property = info["GridEXCustomGroup"];
			if(property !=null)
			{
				// A standalone custom group is rebuilt from its serialized form. Its tv field
				// holds the table only while it deserializes, and is cleared afterwards.
				GridEXCustomGroup cg = new GridEXCustomGroup();
				cg.SetTable(table);
				property.DeserializeObject(cg);
				cg.SetTable(null);
				this.CustomGroup = cg;
			}
        }
        
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.trackState;
            }
        }
        /// <summary>
        /// Runs after the bag has been loaded from view state. It turns the stored indices back
        /// into object references and re-applies the scalar values through their setters.
        /// </summary>
        private void LoadState()
		{
			//Col
			if(State["UseTable"]!=null)
			{
				// UseTable is present only when the column belongs to another table. Its index is
				// resolved against the root table's GetTables, falling back to GetTable() when it
				// is out of range.
				int tableIndex=(int)State["UseTable"];
				if(State["BaseFieldIndex"]!=null)
				{
					int columnIndex=(int)State["BaseFieldIndex"];
					GridEXTable root=GetTable();
					while(root.ParentTable!=null)root=root.ParentTable;	
					GridEXTable table=null;

					GridEXTableCollection tables=GridEX.Tables ;
					if(tableIndex>=0 && tableIndex<tables.Count)
						table=tables[tableIndex];
					else 
						table=GetTable();
					// Assigned to the base field directly, not through the Column setter, so
					// State["BaseFieldIndex"] is not rewritten while it is being loaded.
					base.BaseField = table.Columns[columnIndex];

				}
			}
			else
				if(State["BaseFieldIndex"]!=null)
					base.BaseField = GetTable().Columns[(int)State["BaseFieldIndex"]];
			
			//CustomGrp
			if(State["UseCustomGroup"]!=null)
				CustomGroup=GetTable().CustomGroups[(int)State["UseCustomGroup"]];
			// Each key is present only if its value differed from the default when the state was
			// saved.
			if(State["GroupFormatMode"]!=null)
				GroupFormatMode=(FormatMode)State["GroupFormatMode"];
			if(State["GroupFormatString"]!=null)
				GroupFormatString=(string)State["GroupFormatString"];
			if(State["GroupInterval"]!=null)
				this.GroupInterval=(GroupInterval)State["GroupInterval"];
			// A missing key means the saved order was Ascending. The explicit reset stops a
			// non-ascending order set earlier, such as by a constructor, from surviving the load.
			if(State["SortOrder"]!=null)
				this.SortOrder=(SortOrder)State["SortOrder"];
			else if(this.SortOrder!=SortOrder.Ascending)
				this.SortOrder=SortOrder.Ascending;
		}

        /// <summary>
        /// The saved state is a Pair. First holds the bag's saved state and Second holds a
        /// standalone custom group's own state; either part may be null.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state == null)
                return;
            Pair result=(Pair)state;
            if(result.First!=null) 
			{
                ((IStateManager)this.State).LoadViewState(result.First);
				// LoadState needs the bag filled first, because it reads the indices and values
				// from it.
				this.LoadState();
			}
            if(result.Second!=null)
            {
                // A standalone custom group is recreated fresh. tv points it at the group's table
                // only while it loads its own state.
                this.CustomGroup = new GridEXCustomGroup();
                this.CustomGroup.SetTable(GetTable());
                ((IStateManager)CustomGroup).LoadViewState(result.Second);
                this.CustomGroup.SetTable(null);
            }
        }

        object IStateManager.SaveViewState()
        {
            // Nothing was ever set, so there is nothing to save, and null tells LoadViewState to
            // skip this group.
            if (state == null && BaseField == null && CustomGroup == null)
                return null;
            Pair result=new Pair();
            // The object references are written into the bag as indices just before saving, so
            // LoadState can rebuild them. Keys for absent references are cleared.
            if (BaseField != null)
                State["BaseFieldIndex"] = ((JanusCollectionElement)BaseField).Index;
            else
                State["BaseFieldIndex"] = null;
            // Here the column's table is compared with Table, the owning table. UseTable and
            // Serialize compare it with GetTable() instead.
            if (Column != null && Column.Table!=Table)
            {
                int tableIndex = GridEX.Tables.IndexOf(Column.Table);
                State["UseTable"] = tableIndex;
            }
            else
                State["UseTable"] = null;
            if (CustomGroup != null)
            {
                if (((JanusCollectionElement)CustomGroup).Index!=-1)
                    State["UseCustomGroup"] = ((JanusCollectionElement)CustomGroup).Index;
                else
                    State["UseCustomGroup"] = null;
            }
            else
                State["UseCustomGroup"] = null;
			// The bag's StateBag.SaveViewState returns only entries marked dirty, so untouched
			// defaults add nothing.
			result.First = ((IStateManager)this.State).SaveViewState();
            // Only a custom group outside any collection needs its own state saved. One inside a
            // collection is rebuilt from UseCustomGroup.
            if (CustomGroup!=null && ((JanusCollectionElement)CustomGroup).Index==-1)
				result.Second=((IStateManager)CustomGroup).SaveViewState();
            // If neither part has data, null is returned so the page stores nothing for this
            // group.
            if(result.First==null && result.Second==null)
                return null;
            return result;;
        }

        void IStateManager.TrackViewState()
        {
            // Tracking passes to the bag if it exists and to the custom group. A bag created later
            // starts tracking in the State getter.
            this.trackState = true;
            if (state != null)
                ((IStateManager)this.state).TrackViewState();
            if (CustomGroup != null)
                ((IStateManager)CustomGroup).TrackViewState();
        }

        /// <summary>
        /// Sets the table on which group is active (used in heirarchial grids)
        /// </summary>
        /// <param name="table">The table on which group is active</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTableTemp(GridEXTable table)
        {
            this.tableTemp = table;
        }

        #region Collapse/Expand group methods
        /// <summary>
        /// Orders the parent GridEX control to collapse this group. This method is useful only at runtime.
        /// </summary>
        public void Collapse()
        {
            // Depends on the group belonging to a table that is attached to a grid, because GridEX
            // is reached through Table.
            this.GridEX.CollapseGroup(this);
        }

        /// <summary>
        /// Orders the parent GridEX control to expand this group. This method is useful only at runtime.
        /// </summary>
        public void Expand()
        {
            this.GridEX.ExpandGroup(this);
        }
        #endregion

        internal void reverseSortOrder()
        {
            // Toggles the order. Ascending becomes Descending, while Descending and Unsorted both
            // become Ascending.
            SortOrder sort = this.SortOrder;
            this.SortOrder = (sort == SortOrder.Descending || sort == SortOrder.Unsorted) 
                ? SortOrder.Ascending : SortOrder.Descending;
        }

        internal void bindlist()
        {
            // Resolves the indices stashed by the Use* setters, but only while no column is set. A
            // table index is looked up in GridEX.Tables, otherwise GetTable() is used. Resetting
            // the indices to -1 makes this run once.
            if (Column == null && _useColumnIndex != -1)
            {
                GridEXTable tn = null;
                if (_useTableIndex != -1)
                    tn = this.GetTable().GridEX.Tables[_useTableIndex];
                else
                    tn = this.GetTable();
                this.Column = tn.Columns[_useColumnIndex];
                _useColumnIndex = -1;
                _useTableIndex = -1;
            }
            // The custom group index is resolved the same way, against GetTable().CustomGroups.
            if (CustomGroup == null && _useCustomGroupIndex != -1)
            {
                CustomGroup = GetTable().CustomGroups[_useCustomGroupIndex];
                _useCustomGroupIndex = -1;
            }
        }

        /// <summary>
        /// Marks all recorded values dirty, so the next SaveViewState writes them even if they were
        /// set before tracking began. The flag also passes to the custom group.
        /// </summary>
        internal void SetDirty()
        {
            if (state != null)
            {
                GridEXHelper.SetBagDirty(state);
            }
            if (CustomGroup != null)
            {
                CustomGroup.SetDirty();
            }
        }

        internal object SafeConvertDatetime(object value)
        {
            // DateTime values pass through unchanged. Values that DataHelper.IsNull reports as
            // null give null.
            if (value is DateTime)
			{
                return value;
			}
			object result = null;
            if (!JNSBQ.IsNull(value) && !(value is DateTime))
			{
				try
				{
					// Any value that Convert.ToDateTime cannot handle, such as a non-date string,
					// is caught and gives null. The row then falls into the null group instead of
					// raising an error.
					result = System.Convert.ToDateTime(value);
				}
				catch
				{
				}
			}
			else
			{
				result = null;
			}
            return result;
        }

        /// <summary>
        /// Compares with the column's own rules, so Column must be set.
        /// </summary>
        internal int Compare(object value1, object value2)
        {
            return Column.CompareValues(value1, value2);
        }

        internal GroupInterval Interval
        {
			get
            {
                // An explicit interval wins. Default gives way to the column's
                // DefaultGroupInterval, and stays Default only when there is no column.
                GroupInterval interval = this.GroupInterval;
                if (interval == GroupInterval.Default && Column != null)
                    interval = Column.DefaultGroupInterval;
                return interval;
            }
        }

        /// <summary>
        /// Maps a row to the key of its group band. Rows with equal keys share a band. Date
        /// intervals truncate the value, so for example every time on the same day gives one key
        /// under Date.
        /// </summary>
        internal object PartitionValueFromRow(GridEXRow Row)
        {
            object value2;
            GroupInterval interval = this.Interval;
            switch (interval)
            {
                case GroupInterval.Default:
                    // Default groups by the column's raw value.
                    return Column.SafeGetValue(Row);

                case GroupInterval.Text:
                {
                    string text1 = Row.Cells[((JanusCollectionElement)Column).Index].Text;
                    if (text1 == null)
                    {
                        return null;
                    }
                    // Cell text that matches the column's NullText, ignoring case, counts as null.
                    // Null rows then form one group whatever their display text.
                    if (string.Compare(text1, Column.NullText, true) == 0)
                    {
                        return null;
                    }
                    return text1;
                }
                case GroupInterval.Alphabetical:
                    // Groups by the first character of the displayed text. Example: "Smith" gives
                    // "S" and a one-letter text stays as it is. A null value gives "" and text
                    // equal to NullText gives null, so these are two different keys.
                    if (!JNSBQ.IsNull(Column.SafeGetValue(Row)))
                    {
                        string text2 = Row.Cells[((JanusCollectionElement)Column).Index].Text;
                        if (text2 == null)
                        {
                            return null;
                        }
                        if (string.Compare(text2, Column.NullText, true) == 0)
                        {
                            return null;
                        }
                        string text3 = text2;
                        if (text3.Length > 1)
                        {
                            text3 = text3.Substring(0, 1);
                        }
                        return text3;
                    }
                    return "";

                case GroupInterval.Date:
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    return ((DateTime) value2).Date;

                case GroupInterval.Month:
                {
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time6 = (DateTime) value2;
                    return new DateTime(time6.Year, time6.Month, 1);
                }
                case GroupInterval.Quarter:
                {
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time5 = (DateTime) value2;
                    // Rounds the month down to the first month of its quarter. Example: month 8
                    // gives ((8-1)/3)*3+1 = 2*3+1 = 7, so the key is the 1st of month 7 in that
                    // year.
                    return new DateTime(time5.Year, (((time5.Month - 1) / 3) * 3) + 1, 1);
                }
                case GroupInterval.Year:
                {
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time4 = (DateTime) value2;
                    return new DateTime(time4.Year, 1, 1);
                }
                case GroupInterval.Hour:
                {
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time3 = (DateTime) value2;
                    // The key keeps the date and hour and zeroes the minutes and seconds, so
                    // 14:37:22 becomes 14:00:00. Minute and Second below truncate the same way at
                    // their own level.
                    return new DateTime(time3.Year, time3.Month, time3.Day, time3.Hour, 0, 0);
                }
                case GroupInterval.Minute:
                {
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time2 = (DateTime) value2;
                    return new DateTime(time2.Year, time2.Month, time2.Day, time2.Hour, time2.Minute, 0);
                }
                case GroupInterval.Second:
                    value2 = this.SafeConvertDatetime(Column.SafeGetValue(Row));
                    if (value2 == null)
                    {
                        return null;
                    }
                    DateTime time1 = (DateTime) value2;
                    return new DateTime(time1.Year, time1.Month, time1.Day, time1.Hour, time1.Minute, time1.Second);
            }
            // Any interval not handled above groups by the raw value, as Default does.
            return Column.SafeGetValue(Row);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Validate(GridEXTable table)
        {
            // With no table to check against, or with a custom group, the group is accepted. A
            // group with neither a column nor a custom group is not. A column from another table
            // is accepted only if table.CanGroupBy allows it.
            if (table == null)
                return true;
            if (CustomGroup != null)
                return true;
            if (Column == null)
                return false;
            if (table == Column.Table)
                return true;
            return table.CanGroupBy(Column);
        }
        
    }
}
