using System;
using System.Collections;

namespace Janus.Data
{
	#region Enumerations

    /// <summary>
    /// Defines the aggregation function for a GroupTotal.
    /// </summary>
    public enum AggregateFunction
    {
        None,
        Count,
        Sum,
        Average,
        Min,
        Max,
        StdDeviation,
        ValueCount
    }

	/// <summary>
	/// Defines the binding mode for the DropDown.ItemsCollection.
	/// </summary>
	public enum BoundMode
	{
		/// <summary>
		/// The DropDownItemsCollection is bound to a DataSource.
		/// </summary>
        Bound,
		/// <summary>
		/// The contents of the DropDownItemsCollection are determined by the developer.
		/// </summary>
        Unbound
	}
	
	/// <summary>
	/// Defines the behavior for checked rows.
	/// </summary>
	public enum CheckedBehavior
	{
        /// <summary>
        /// Checking/unchecking a parent row does not affect child rows.
        /// </summary>
        CheckIndividualRows,
        /// <summary>
        /// Checking/unchecking a parent row affects its child rows. 
        /// The parent row reflects the checked state of its child rows.
        /// </summary>
        CheckChildRows
	}
	
	/// <summary>
	/// Defines the state of a an item in a DropDown
	/// </summary>
	public enum CheckedState
	{
		/// <summary>
		/// Represents the "Checked" state of the check box.
		/// </summary>
        Checked,
		/// <summary>
		/// Represents the "Unchecked" state of the check box.
		/// </summary>
        Unchecked,
		/// <summary>
		/// Represents the "Indeterminate" state of the check box.
		/// </summary>
        Mixed
	}

    /// <summary>
    /// Defines the action that caused a collection's CollectionChanged event.
    /// </summary>
    public enum CollectionChangeType
    {
        /// <summary>
        /// An item was added to the collection.
        /// </summary>
        Insert,
        /// <summary>
        /// An item was removed from the collection.
        /// </summary>
        Remove,
        /// <summary>
        /// The whole collection was cleared.
        /// </summary>
        Clear,
        /// <summary>
        /// An item moved to other position in the collection.
        /// </summary>
        Move,
        /// <summary>
        /// The collection was reset.
        /// </summary>
        Reset,
        /// <summary>
        /// An item changed in the collection.
        /// </summary>
        ItemChange
    }

    /// <summary>
    /// Defines the action to take on a collection's CollectionChanging notification.
    /// </summary>
    public enum CollectionChangingAction
    {
        /// <summary>
        /// Tell the collection to continue the operation.
        /// </summary>
        Continue,
        /// <summary>
        /// Cancel the collection's operation with an exception.
        /// </summary>
        Cancel,
        /// <summary>
        /// Cancel the collection's operation without an exception.
        /// </summary>
        CancelNoError
    }

	/// <summary>
	/// Indicates the contents of a Column/Filter.
	/// </summary>
	public enum ColumnBoundMode
	{
		/// <summary>
		/// The Column contents are associated with the DataSource.
		/// </summary>
		Bound,
		/// <summary>
		/// The Column contents are fetched on demand from the DataSource (when displayed).
		/// </summary>
		UnboundFetch,
		/// <summary>
		/// The Column contents are set by the developer.
		/// </summary>
		UnboundKeepValues
	}

	/// <summary>
	/// Specifies the target value that will be used to compare with the condition value.
	/// </summary>
	public enum CompareTarget
	{
		/// <summary>
		/// The Value representation of the cell is compared with the condition value.
		/// </summary>
        Value,
		/// <summary>
		/// The Text representation of the cell is compared with the condition value.
		/// </summary>
        /// <remarks>The Text representation of the cell is the text displayed in the cell.</remarks>
        Text
	}


	/// <summary>
	/// Defines the logical operator for building condition objects.
	/// </summary>
	public enum ConditionOperator
	{
	    /// <summary>
	    /// Represents the "Equal" operation.
	    /// </summary>
        Equal,
		/// <summary>
		/// Represents the "NotEqual" operation.
		/// </summary>
        NotEqual,
		/// <summary>
		/// Represents the "GreaterThan" operation.
		/// </summary>
        GreaterThan,
		/// <summary>
		/// Represents the "LessThan" operation.
		/// </summary>
        LessThan,
		/// <summary>
		/// Represents the "GreaterThanOrEqualTo" operation.
		/// </summary>
        GreaterThanOrEqualTo,
		/// <summary>
		/// Represents the "LessThanOrEqualTo" operation.
		/// </summary>
        LessThanOrEqualTo,
		/// <summary>
		/// Represents the "Between" operation.
		/// </summary>
        Between,
		/// <summary>
		/// Represents the "NotBetween" operation.
		/// </summary>
        NotBetween,
		/// <summary>
		/// Represents the "Contains" operation.
		/// </summary>
        Contains,
		/// <summary>
		/// Represents the "NotContains" operation.
		/// </summary>
        NotContains,
		/// <summary>
		/// Represents the "BeginsWith" operation.
		/// </summary>
        BeginsWith,
		/// <summary>
		/// Represents the "EndsWith" operation.
		/// </summary>
        EndsWith,
		/// <summary>
		/// Represents the "IsNull" operation.
		/// </summary>
        IsNull,
		/// <summary>
		/// Represents the "NotIsNull" operation.
		/// </summary>
        NotIsNull,
		/// <summary>
		/// Represents the "IsEmpty" operation.
		/// </summary>
        IsEmpty,
		/// <summary>
		/// Represents the "NotIsEmpty" operation.
		/// </summary>
        NotIsEmpty,
		/// <summary>
		/// Represents the "In" operator.
		/// </summary>
        In,
		/// <summary>
		/// Represents the "NotIn" operation.
		/// </summary>
        NotIn
	}
	/// <summary>
	/// Defines the type of the groups.
	/// </summary>
	public enum CustomGroupType
	{
		/// <summary>
		/// The custom group is formed by row conditions.
		/// </summary>
        ConditionalGroupRows,
		/// <summary>
		/// The custom group is formed by composite columns.
		/// </summary>
        CompositeColumns
	}
	
	/// <summary>
	/// Determines the edit performed to the FilterEditorValues of a column.
	/// </summary>
	public enum FilterEditType
	{
		/// <summary>
		/// The FilterEditorType is the default from EditType property of a column.
		/// </summary>
        Default,
		/// <summary>
		/// No edit is performed, the values are converted to text.
		/// </summary>
        NoEdit,
		/// <summary>
		/// Indicates the values will be edited with an EditBox control.
		/// </summary>
        EditBox,
		/// <summary>
		/// Indicates the column will use a ComboBox to edit the values.
		/// </summary>
        ComboBox,
		/// <summary>
		/// Indicates the column will use a DopDownList control to edit the values.
		/// </summary>
        DropDownList,
		
		/// <summary>
		/// Indicates the values will be edited with a calendar combo box.
		/// </summary>
        CalendarCombo,
		/// <summary>
		/// Indicates the values will be edited with a calendar drop down box.
		/// </summary>
        CalendarDropDown
	}
    
	/// <summary>
	/// The mode in which the values of a field must be formatted.
	/// </summary>
    public enum FormatMode
    {
        /// <summary>
        /// The display value is the result of <b>value.ToString()</b> expression.
        /// </summary>
        UseDefault,
        /// <summary>
        /// The display value is the result of <b>value.ToString(formatString, provider)</b> expression.
        /// </summary>
        UseIFormattable,
        /// <summary>
        /// The display value is the result of <b>value.ToString(formatString)</b> expression.
        /// </summary>
        UseStringFormat,
        /// <summary>
        /// The display value is formatted with the input mask.
        /// </summary>
        UseInputMask
    }



	/// <summary>
	/// Specifies the group interval or type of grouping for each group level or group column.
	/// </summary>
	public enum GroupInterval
	{
		/// <summary>
		/// Identifies default grouping interval.
		/// </summary>
        Default,
		/// <summary>
		/// Groups by value.
		/// </summary>
        Value,
		/// <summary>
		/// Groups by text.
		/// </summary>
        Text,
		/// <summary>
		/// Groups alphabetically.
		/// </summary>
        Alphabetical,
		/// <summary>
		/// Groups dates by date.
		/// </summary>
        Date,
		/// <summary>
		/// Groups dates by month.
		/// </summary>
        Month,
		/// <summary>
		/// Groups dates by quarter.
		/// </summary>
        Quarter,
		/// <summary>
		/// Groups dates by year.
		/// </summary>
        Year,
		/// <summary>
		/// Groups dates by hour.
		/// </summary>
        Hour,
		/// <summary>
		/// Groups dates by minute.
		/// </summary>
        Minute,
		/// <summary>
		/// Groups dates by second.
		/// </summary>
        Second,
		/// <summary>
		/// Groups dates by date ranges similarly to MS Outlook.
		/// </summary>
        OutlookDates
	}

	/// <summary>
	/// Defines the expand mode for default groups in table.
	/// </summary>
	public enum GroupMode
	{
		/// <summary>
		/// Specifies the default group mode is used.
		/// </summary>
        Default,
		/// <summary>
		/// Specifies all groups will be expanded by default.
		/// </summary>
        Expanded,
		/// <summary>
		/// Specifies all groups will be collapsed by default.
		/// </summary>
        Collapsed
	}

	/// <summary>
	/// Determines the visibility mode for group totals in group headers.
	/// </summary>
	public enum GroupTotalVisibility
	{
		/// <summary>
		/// Indicates the default visibility setting is used.
		/// </summary>
        Default,
		/// <summary>
		/// Indicates the group total is visible.
		/// </summary>
        Visible,
		/// <summary>
		/// Indicates the group total is hidden.
		/// </summary>
        Hidden,
		/// <summary>
		/// Indicates the group total is visible only if the group is expanded.
		/// </summary>
        VisibleWhenExpanded
	}

	/// <summary>
	/// Defines the mode of display for group totals.
	/// </summary>
	public enum GroupTotals
	{
		/// <summary>
		/// Indicates the default total's visibility is used. 
		/// </summary>
        Default,
		/// <summary>
		/// This config setting hides the group totals all the time.
		/// </summary>
    	Never,
		/// <summary>
		/// This config setting shows the group totals all the time.
		/// </summary>
        Always,
		/// <summary>
		/// This config setting shows the group totals only in expanded groups.
		/// </summary>
        ExpandedRow,
        Collapsed = 4
	}

    /// <summary>
    /// Specifies the grouping mode for hierarchical data.
    /// </summary>
    public enum HierarchicalGroupMode
    {
        /// <summary>
        /// Parent rows are drawn as Group Header Rows.
        /// </summary>
        ParentRows,
        /// <summary>
        /// All rows are drawn as Group Header Rows.
        /// </summary>
        AllRows,
        BlockBreak = 2
    }

	/// <summary>
	/// Defines the node type for hierarchical loading.
	/// </summary>
	public enum HierarchicalMode
	{
		/// <summary>
		/// Specifies the hierarchy is defined in the ADO.NET relationships and references to child datatable.
		/// </summary>
        UseChildTables,
		/// <summary>
		/// Specifies the hierarchy is defined in the self referrencing mode.
		/// </summary>
        SelfReferencing,
		/// <summary>
		/// Specifies the hierarchy is defined for a list referenced in a property.
		/// </summary>
        SelfReferencingChildList
	}

	/// <summary>
	/// Specifies the behavior of the Conditional Groups.
	/// </summary>
	public interface IConditionOwner
	{
		/// <summary>
		/// Returns the table associated with the condition owner.
		/// </summary>
        IJanusTable Table { get;}
	}

	/// <summary>
	/// Object having a FilterCondition
	/// </summary>
	public interface IFilterCondition
	{
		/// <summary>
		/// Gets the filter condition for the columns.
		/// </summary>
		IJanusCondition FilterCondition{get;}
	}

	/// <summary>
	/// Defines the methods that implements a collection of Child tables
	/// </summary>
    public interface IJanusChildTableCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Adds a JanusTable to the collection.
        /// </summary>
        /// <param name="table">The JanusTable to add.</param>
        /// <returns>The position into which the new element was inserted</returns>
        int Add(IJanusTable table);
        /// <summary>
        /// Removes the IJanusTable at the specified index
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        void RemoveAt(int index);
        /// <summary>
        /// Gets the JanusTable at the specified index.
        /// </summary>
        IJanusTable this[int index] { get;}
        /// <summary>
        /// Gets the JanusTable with the specified key
        /// </summary>
        IJanusTable this[string key] { get;}
        /// <summary>
        /// Gets the number of JanusTable objects in the collection.
        /// </summary>
        int Count { get;}
		/// <summary>
		/// Gets the IJanusTable that is the parent of the current IJanusTable object in the collection. 
		/// </summary>
		IJanusTable ParentTable { get;}
		/// <summary>
        /// Removes all the JanusTable objects from the collection.
		/// </summary>
        void Clear();
		/// <summary>
        /// Removes the specified JanusTable from the collection.
		/// </summary>
		/// <param name="table">The JanusTable to remove.</param>
        void Remove(IJanusTable table);
			/// <summary>
			/// Removes the JanusTable with the specified key from the collection.
			/// </summary>
			/// <param name="key">The key of the JanusTable to remove.</param>
        void Remove(string key);

    }

	/// <summary>
	/// Represents a condition that recursively define JanusField conditions.
	/// </summary>
    public interface IJanusCondition
    {
        #region IJanusCondition Members

		/// <summary>
		/// Returns the JanusField used to filter the elements.
		/// </summary>
		IJanusField Field { get; set;}
		/// <summary>
		/// Returns the RelationalOperator used to filter the elements.
		/// </summary>
		ConditionOperator ConditionOperator { get; set; }
		/// <summary>
		/// Specifies if the condition is a composite condition.
		/// </summary>
		bool IsComposite { get;}
		/// <summary>
		/// Returns the logical operator used to compare the conditions with other conditions.
		/// </summary>
		LogicalOperator LogicalOperator { get; set;}
		/// <summary>
		/// Returns/sets if the current condition is negated.
		/// </summary>
		bool Negation{get;set;}
		/// <summary>
		/// Returns an object that contains a first value for the filter.
		/// </summary>
		object Value1 { get;set;}
		/// <summary>
		/// Returns an object that contains a second value for the filter.
		/// </summary>
		object Value2 { get;set;}
			/// <summary>
			/// Returns/sets the field which values are the first values to filter.
			/// </summary>
		IJanusField ValueField1 { get;set;}
			/// <summary>
			/// Returns/sets the field which values are the second values to filter.
			/// </summary>
		IJanusField ValueField2 { get;set;}
        /// <summary>
        /// Adds a new condition to the collection.
        /// </summary>
        /// <returns>The condition added.</returns>
        IJanusCondition AddCondition();
        /// <summary>
        /// Adds a condition to the collection.
        /// </summary>
        /// <param name="condition">The condition to add.</param>
        void AddCondition(IJanusCondition condition);
        void AddCondition(LogicalOperator logicalOperator, IJanusCondition condition);
        void RemoveCondition(IJanusCondition condition);
        void RemoveConditionAt(int index);
        void Clear();

        /// <summary>
        /// Gets the collection of child conditions.
        /// </summary>
        IJanusConditionCollection Conditions { get;}
        /// <summary>
        /// Gets or sets a value indicating whether the condition is enabled.
        /// </summary>
        bool Enabled { get;set;}


        #endregion
    }


	/// <summary>
	/// Defines the methods that implements a collection of IJanusCondition.
	/// </summary>
	public interface IJanusConditionCollection : System.Collections.IEnumerable
		{
		/// <summary>
		/// Gets the IJanusCondition at the specified index.
		/// </summary>
		IJanusCondition this[int index] { get;}
		/// <summary>
		/// Gets the number of IJanusCondition objects in the collection.
		/// </summary>
		int Count { get;}
		}
	/// <summary>
	/// Represents a custom group.
	/// </summary>
    public interface IJanusCustomGroup
    {
        /// <summary>
        /// Gets the collection of custom group rows.
        /// </summary>
        IJanusCustomGroupRowCollection GroupRows {get;}

        /// <summary>
        /// Gets or sets the key for the custom group.
        /// </summary>
        string Key { get;set;}

        /// <summary>
        /// Gets or sets the type of the group.
        /// </summary>
        CustomGroupType CustomGroupType {get;set;}

        /// <summary>
        /// Gets or sets the collection of fields that compose the row
        /// </summary>
        IJanusField[] CompositeFields {get;set;}
    }

	/// <summary>
	/// Defines the methods that implements a collection of custom groups.
	/// </summary>
	public interface IJanusCustomGroupCollection : System.Collections.IEnumerable
		{
		/// <summary>
		/// Gets the associated JanusTable
		/// </summary>
		IJanusTable Table{get;}
		/// <summary>
		/// Gets the custom group at the specified index.
		/// </summary>
		IJanusCustomGroup this[int index] { get;}
		/// <summary>
		/// Gets the custom group with the specified key.
		/// </summary>
		IJanusCustomGroup this[string key] { get;}
		/// <summary>
		/// Gets the number of custom groups in the collection.
		/// </summary>
		int Count { get;}
		/// <summary>
		/// Removes all the IJanusCustomGroup objects from the collection.
		/// </summary>
		void Clear();
		/// <summary>
		/// Adds a JanusCustomGroup to the collection.
		/// </summary>
		/// <param name="customGroup">The group to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		int Add(IJanusCustomGroup customGroup);
		/// <summary>
		/// Removes the custom group at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		void RemoveAt(int index);
		/// <summary>
		/// Removes the specified custom group from the collection.
		/// </summary>
		/// <param name="customGroup">The custom group to remove.</param>
		void Remove(IJanusCustomGroup customGroup);
		/// <summary>
		/// Removes the custom group with the specified key from the collection.
		/// </summary>
		/// <param name="key">The key of the custom group to remove.</param>
		void Remove(string key);
		/// <summary>
		/// Inserts a custom group in the collection 
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="customGroup">The custom group to insert.</param>

		void Insert(int index, IJanusCustomGroup customGroup);
		}

	/// <summary>
	/// Represents a custom group row.
	/// </summary>
    public interface IJanusCustomGroupRow
    {
        /// <summary>
        /// Gets or sets the text for the group header created.
        /// </summary>
        string GroupCaption {get;set;}
        /// <summary>
        /// Gets or sets the condition used to pick the rows that form the custom group.
        /// </summary>
        IJanusCondition Condition {get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether to show the group if it doesn't have rows.
        /// </summary>
        bool ShowWhenEmpty {get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether to show the remaining rows.
        /// </summary>
        bool ShowRemainingRows {get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether the custom group row is visible.
        /// </summary>
        bool Visible {get;set;}
    }

	/// <summary>
	/// Defines a collection of IJanusCustomGroupRow.
	/// </summary>
	public interface IJanusCustomGroupRowCollection : System.Collections.IEnumerable
		{

        /// <summary>
        /// Gets the number of custom group rows in the collection.
        /// </summary>
        int Count { get;}
		/// <summary>
		/// Gets the IJanusCustomGroupRow at the specified index.
		/// </summary>
        IJanusCustomGroupRow this[int index] { get;}
        /// <summary>
        /// Adds a custom group row to the collection.
        /// </summary>
        /// <param name="customGroupRow">The custom group row to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        int Add(IJanusCustomGroupRow customGroupRow);
        /// <summary>
        /// Removes all IJanusCustomGroupRow objects from the collection.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified custom group row from the collection.
        /// </summary>
        /// <param name="customGroupRow">The custom group row to remove.</param>
        void Remove(IJanusCustomGroupRow customGroupRow);
        /// <summary>
        /// Removes the custom group row at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        void RemoveAt(int index);
		/// <summary>
		/// Inserts a custom group row in the collection 
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="customGroupRow">The custom group row to insert.</param>
        void Insert(int index, IJanusCustomGroupRow customGroupRow);
		}
	/// <summary>
	/// Indicates the options for grouping a field
	/// </summary>
    public interface IJanusField
    {
        /// <summary>
        /// Gets or sets the key for the column.
        /// </summary>
        string Key {get;set;}
        /// <summary>
        /// Gets or sets the code that describes the primitive data type.
        /// </summary>
        TypeCode DataTypeCode {get;set;}
        /// <summary>
        /// Gets or sets a value indicating whether or not a comparison operation on a System.String value
        /// should be case insensitive.
        /// </summary>
        bool CompareIgnoreCase { get;set;}

        /// <summary>
        /// Gets or sets the data member of the field.
        /// </summary>
        string DataMember {get;set;}
        /// <summary>
        /// Gets or sets the target value used in comparisons.
        /// </summary>
        CompareTarget CompareTarget { get;set;} 
        /// <summary>
        /// Gets or sets a value indicating whether the field holds multiple values.
        /// </summary>
        bool MultipleValues {get;set;}
        /// <summary>
        /// Gets the table associated to the column.
        /// </summary>
        IJanusTable Table {get;}
        /// <summary>
        /// Gets or sets the data member used for fields with multiple values.
        /// </summary>
        string MultipleValuesDataMember {get;set;}
        /// <summary>
        /// Gets or sets a text description that appears in the headers of columns and group bys.
        /// </summary>
        string DisplayName {get;set;}
        /// <summary>
        /// Returns the image displayed for the field.
        /// </summary>
        System.Drawing.Image GetDisplayImage();
        /// <summary>
        /// Gets or sets a value indicating wheter the values in the column are bound to the underlying data.
        /// </summary>
        ColumnBoundMode BoundMode {get;set;}
        /// <summary>
        /// Gets or sets the default interval used for grouping values.
        /// </summary>
        GroupInterval GroupInterval {get;set;}
        /// <summary>
        /// Gets or sets the comparer used to sort the column.
        /// </summary>
        IComparer SortComparer {get;set;}
        /// <summary>
        /// Gets or sets a value indicating the format of the values.
        /// </summary>
        FormatMode FormatMode {get;set;}
        /// <summary>
        /// Gets or sets a string to pass additional format info when formatting the values.
        /// </summary>
        string FormatString {get;set;}
        /// <summary>
        /// Gets or sets a value to be displayed if the content of the cell is null.
        /// </summary>
        string NullText {get;set;}
        /// <summary>
        /// Gets or sets an Input Mask.
        /// </summary>
        string Mask {get;set;}
        /// <summary>
        /// Gets or sets a comparer to be used for grouping.
        /// </summary>
        IComparer GroupComparer {get;set;}
        /// <summary>
        /// Gets or sets a text value that identifies empty cells in group caption
        /// </summary>
        string GroupEmptyString {get;set;}
        /// <summary>
        /// Gets or sets the format string applied to the values to group.
        /// </summary>
        string GroupFormatString {get;set;}
        /// <summary>
        /// Gets or sets the format mode for group captions.
        /// </summary>
        FormatMode GroupFormatMode {get;set;}
        /// <summary>
        /// Gets the current grouping custom group.
        /// </summary>
        IJanusCustomGroup CustomGroup {get;set;}
        /// <summary>
        /// Gets or sets the edit mode for the FilterEditor.ValueList.
        /// </summary>
        FilterEditType FilterEditType {get;set;}
        /// <summary>
        /// Gets the default filter edit style for the field.
        /// </summary>
        FilterEditType DefaultFilterEditType{get;}
        /// <summary>
        /// Returns the filter value list for the column.
        /// </summary>
        IJanusValueItemCollection GetFilterValueList();
        
		/// <summary>
		/// Gets the value list associated to the field.
		/// </summary>
		IJanusValueItemCollection ValueList { get;}
        /// <summary>
        /// Gets or sets a flag that indicates if there is a value list associated to the filter.
        /// </summary>
        bool HasValueList{get;set;}
        /// <summary>
        /// Gets or sets a text used to display the column in the FilterEditor control.
        /// </summary>
        string FilterEditorDisplayName { get;set;}
    }

    /// <summary>
    /// Defines a collection of IJanusField used to describe the behavior of a IJanusTable.
    /// </summary>
	public interface IJanusFieldCollection : System.Collections.IEnumerable
		{
		/// <summary>
		/// Gets the IJanusTable
		/// </summary>
		IJanusTable Table { get;}
		/// <summary>
		/// Gets the IJanusField at the specified position.
		/// </summary>
		IJanusField this[int index] { get;}
		/// <summary>
		/// Gets the IJanusField with the specified key.
		/// </summary>
		IJanusField this[string key] { get;}
		/// <summary>
		/// Gets the number of IJanusField objects in the collection.
		/// </summary>
		int Count { get;}
		/// <summary>
		/// Adds a IJanusField to the collection.
		/// </summary>
		/// <param name="field">The IJanusField to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		int Add(IJanusField field);
		/// <summary>
		/// Inserts a IJanusField to the collection.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="field">The IJanusField to insert.</param>
		void Insert(int index, IJanusField field);
		/// <summary>
		/// Removes all the IJanusField objects from the collection.
		/// </summary>
		void Clear();
		/// <summary>
		/// Removes the IJanusField at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		void RemoveAt(int index);
		/// <summary>
		/// Removes a IJanusField from the collection.
		/// </summary>
		/// <param name="field">The field to remove.</param>
		void Remove(IJanusField field);
		/// <summary>
		/// Removes the IJanusField with the specified key from the collection
		/// </summary>
		/// <param name="key">The key of the field to remove.</param>
		void Remove(string key);
		}
    /// <summary>
    /// Describes a group.
    /// </summary>
    public interface IJanusGroup
    {
        /// <summary>
        /// Gets or sets the main column for the group.
        /// </summary>
        IJanusField Field {get;set;}
		/// <summary>
		/// Returns the current IJanusTable for this IJanusGroup.
		/// </summary>
		IJanusTable Table {get;}
        /// <summary>
        /// Gets the current grouping custom group.
        /// </summary>
        IJanusCustomGroup CustomGroup {get;set;}
        /// <summary>
        /// Represents the current sortorder of the grouping column.
        /// </summary>
        SortOrder SortOrder {get;set;}
        /// <summary>
        /// Identifies the grouping interval.
        /// </summary>
        GroupInterval GroupInterval {get;set;}
        /// <summary>
        /// Returns the format mode for group captions.
        /// </summary>
        FormatMode GroupFormatMode {get;set;}
        /// <summary>
        /// Returns a format string for group captions.
        /// </summary>
        string GroupFormatString {get;set;}
        /// <summary>
        /// Gets the IJanusFields that compose the group.
        /// </summary>
        IJanusField[] Fields{get;}
        /// <summary>
        /// Character to use in group captions to merge
        /// </summary>
        string MultipleFieldSeparator { get;set;}
   }

    /// <summary>
    /// Defines a collection of IJanusGroup used to describe the behavior of a IJanusTable.
    /// </summary>
	public interface IJanusGroupCollection : System.Collections.IEnumerable
		{
		/// <summary>
		/// Gets the IJanusTable
		/// </summary>
		IJanusTable Table { get;}
		/// <summary>
		/// Gets the JanusGroup at the specified position.
		/// </summary>
		IJanusGroup this[int index] { get;}
		/// <summary>
		/// Gets the number of IJanusGroup objects in the collection.
		/// </summary>
		int Count { get;}
		/// <summary>
		/// Removes all the JanusGroup objects from the collection.
		/// </summary>
		void Clear();
		/// <summary>
		/// Adds a JanusGroup to the collection.
		/// </summary>
		/// <param name="group">The group to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
        int Add(IJanusGroup group);
        /// <summary>
        /// Adds a group for the IJanusField to the collection.
        /// </summary>
        /// <param name="field">The field to Add.</param>
        /// <param name="sortOrder">The sort order of the group.</param>
        /// <returns>The group added.</returns>
        IJanusGroup Add(IJanusField field, SortOrder sortOrder);
		/// <summary>
		/// Removes a JanusGroup from the collection.
		/// </summary>
		/// <param name="group">The group to remove.</param>
        void Remove(IJanusGroup group);
		/// <summary>
		/// Removes the JanusGroup at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		void RemoveAt(int index);
		}
    /// <summary>
    /// Defines a group total.
    /// </summary>
    public interface IJanusGroupTotal
    {

        /// <summary>
        /// Gets or sets the field for the group total.
        /// </summary>
        IJanusField Field {get;set;}
		/// <summary>
		/// Returns the current IJanusTable for this IJanusGroupTotal.
		/// </summary>
		IJanusTable Table {get;}
        /// <summary>
        /// Gets the current grouping condition.
        /// </summary>
        IJanusCondition Condition {get;set;}
        /// <summary>
        /// Gets or sets the aggregate function for the group total.
        /// </summary>
        AggregateFunction AggregateFunction {get;set;}
        /// <summary>
        /// Gets or sets the key for the GroupTotal.
        /// </summary>
        string Key {get;set;}
    }

    /// <summary>
    /// Defines a collection of IJanusGroupTotal used to describe the behavior of a IJanusTable.
    /// </summary>
	public interface IJanusGroupTotalCollection : System.Collections.IEnumerable
		{
        /// <summary>
        /// Gets the IJanusTable
        /// </summary>
        IJanusTable Table { get;}
        /// <summary>
        /// Gets the JanusGroupTotal at the specified position.
        /// </summary>
        IJanusGroupTotal this[int index] { get;}
        /// <summary>
        /// Gets the JanusGroupTotal with the specified key.
        /// </summary>
        IJanusGroupTotal this[string key] { get;}
        /// <summary>
        /// Gets the number of IJanusGroupTotal objects in the collection.
        /// </summary>
        int Count { get;}

        /// <summary>
        /// Adds a JanusGroupTotal to the collection.
        /// </summary>
        /// <param name="groupTotal">The group total to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        int Add(IJanusGroupTotal groupTotal);
        /// <summary>
        /// Removes a JanusGroupTotal from the collection.
        /// </summary>
        /// <param name="groupTotal">The group total to remove.</param>
        void Remove(IJanusGroupTotal groupTotal);
        /// <summary>
        /// Removes the JanusGroupTotal with the specified key from the collection.
        /// </summary>
        /// <param name="key">The key of the group total to remove.</param>
        void Remove(string key);
        /// <summary>
		/// Removes the JanusGroupTotal at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		void RemoveAt(int index);
		/// <summary>
		/// Removes all the IJanusGroupTotal objects from the collection.
		/// </summary>
		void Clear();
		}

    /// <summary>
    /// Describes a selft referencing setting.
    /// </summary>
    public interface IJanusSelfReferencingSettings
    {
        #region IJanusSelfReferencingSettings Members

        /// <summary>
        /// Gets or sets the name of the property to get the child lists from.
        /// </summary>
        string ChildListMember { get; set;}
        /// <summary>
        /// Indicates the aggregation mode for self-referencing hierarchical data.
        /// </summary>
        SelfReferencingAggregationMode AggregationMode { get; set; }
        /// <summary>
        /// Indicates the grouping mode for hierarchical data.
        /// </summary>
        HierarchicalGroupMode HierarchicalGroupMode { get; set; }
        /// <summary>
        /// Gets or sets the member used to determine whether the current record has child records.
        /// </summary>
        string ChildMember { get; set; }
        /// <summary>
        /// Gets or sets the name of the column that links this record with its parent record. 
        /// </summary>
        string ParentMember { get; set; }
        /// <summary>
        /// Gets or sets the value of the self-referencing column that indicates that a row is a root-level element.
        /// </summary>
        object ParentRootValue { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates how to determine a root-level element on the self-referencing column.
        /// </summary>
        ParentRootMode ParentRootMode { get; set; }
        /// <summary>
        /// Gets or sets whether rows without a parent will be represented as root level rows.
        /// </summary>
        bool TreatOrphanRowsAsRoot { get; set; }

        #endregion
    }

    /// <summary>
    /// Recalls information about a sort field.
    /// </summary>
    public interface IJanusSortField
    {
        /// <summary>
        /// Gets or sets the associated IJanusField.
        /// </summary>
        IJanusField Field{get;set;}
        /// <summary>
        /// Gets the associated IJanusTable.
        /// </summary>
        IJanusTable Table {get;}
        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        SortOrder SortOrder { get;set;} 
    }
	
	/// <summary>
	/// Defines a collection of IJanusSortField used to describe the behavior of a IJanusTable.
	/// </summary>
	public interface IJanusSortFieldCollection : System.Collections.IEnumerable
	{
		/// <summary>
		/// Gets the IJanusTable
		/// </summary>
		IJanusTable Table { get;}
		/// <summary>
		/// Gets the IJanusSortField at the specified position.
		/// </summary>
		IJanusSortField this[int index] { get;}
		/// <summary>
		/// Adds a JanusSortField to the collection.
		/// </summary>
		/// <param name="sortField">The JanusSortField to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		int Add(IJanusSortField sortField);
		/// <summary>
		/// Gets the number of IJanusSortField objects in the collection.
		/// </summary>
		int Count { get;}
		/// <summary>
		/// Removes all the IJanusSortField objects from the collection.
		/// </summary>
		void Clear();
		/// <summary>
		/// Removes the specified IJanusSortField from the collection.
		/// </summary>
        /// <param name="sortField">The sort field to remove.</param>
        void Remove(IJanusSortField sortField);
		/// <summary>
		/// Removes the IJanusSortField at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
        void RemoveAt(int index);
    }

    /// <summary>
    /// Represents a stored filter.
    /// </summary>
    public interface IJanusStoredFilter
    {
        /// <summary>
        /// Gets or sets a value that identifies a unique Stored filter.
        /// </summary>
        string Key{get;set;}
        /// <summary>
        /// Gets or sets any custom Information object associated. Use this property to hold information.
        /// </summary>
        object Tag { get;set;}
        /// <summary>
        /// Gets or sets a custom description.
        /// </summary>
        string Description { get;set;}
        /// <summary>
        /// Gets the top-level IJanusCondition of the filter.
        /// </summary>
        IJanusCondition Condition { get;set;}
        /// <summary>
        /// Gets the associated IJanusTable
        /// </summary>
        IJanusTable Table{get;}
    }
    /// <summary>
    /// Defines a collection of IJanusStoredFilter used to describe the behavior of a IJanusTable.
    /// </summary>
    public interface IJanusStoredFilterCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Gets the IJanusTable
        /// </summary>
        IJanusTable Table { get;}
        /// <summary>
        /// Gets the JanusStoredFilter at the specified index.
        /// </summary>
        IJanusStoredFilter this[int index] { get;}
        /// <summary>
        /// Gets the JanusStoredFilter with the specified key.
        /// </summary>
        IJanusStoredFilter this[string key] { get;}
        /// <summary>
        /// Gets the number of IJanusStoredFilter objects in the collection.
        /// </summary>
        int Count { get;}
        /// <summary>
        /// Removes all the IJanusStoredFilter objects from the collection.
        /// </summary>
        void Clear();
        /// <summary>
        /// Adds a StoredFilter to the collection.
        /// </summary>
        /// <param name="storedFilter">The StoredFilter to add.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        int Add(IJanusStoredFilter storedFilter);
        /// <summary>
        /// Removes the specified StoredFilter from the collection.
        /// </summary>
        /// <param name="storedFilter">The StoredFilter to remove.</param>
        void Remove(IJanusStoredFilter storedFilter);
        /// <summary>
        /// Removes the IJanusStoredFilter with the specified key from the collection.
        /// </summary>
        /// <param name="key">The key of the stored filter to remove.</param>
        void Remove(string key);
        /// <summary>
        /// Removes the IJanusStoredFilter at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        void RemoveAt(int index);
    }

	/// <summary>
	/// Specifies the behavior of a collection when related to an owner.
	/// </summary>
	public interface ICollectionOwner
	{
		/// <summary>
		/// Defines the action to realize when an item will be added or removed from a collection.
		/// </summary>
		/// <param name="collection">The collection that invokes this method.</param>
		/// <param name="change">Specifies the CollectionChangeType for the event.</param>
		/// <param name="item">Item affected by the change.</param>
		CollectionChangingAction OnCollectionChanging(JanusCollectionBase collection, CollectionChangeType change, object item);
        /// <summary>
        /// Defines the action to realize after an item has been added or removed from a collection.
        /// </summary>
        void OnCollectionChanged(object collection,CollectionChangeType change, object item);
	}

	#endregion

}
