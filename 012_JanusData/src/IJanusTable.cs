/*
 * Defines the contract for a data table: its data member, key and caption, filtering, grouping,
 * sorting, totals, fields and child tables, and events raised when its columns or filter condition
 * change. Tables can form a hierarchy, since ParentTable is read-only and ChildTables and
 * HasChildTables describe the tables below.
 */
using System;

namespace Janus.Data
{
    public interface IJanusTable
    {
        #region Methods

        /// <summary>
        /// Initialize has two overloads, one taking a data member name and one taking no argument;
        /// DataMember is also settable as a property.
        /// </summary>
        void Initialize(string dataMember);
        void Initialize();

        #endregion

        #region Properties
        IFilterCondition FilterCondition
        {
            get;
            set;
        }
        GroupMode GroupMode
        {
            get;
            set;
        }
        bool FilterParentRows
        {
            get;
            set;
        }
        string Key { get; set; }
        string DataMember { get; set; }
	    string TableCaption { get; set; }
        IJanusTable ParentTable { get; }
        IJanusSelfReferencingSettings SelfReferencingSettings { get; }
        bool IsAuxiliaryTable { get; }
        HierarchicalMode HierarchicalMode { get; set; }
        bool IsFiltered { get; }
        bool HasChildTables { get; }
        DataSourceManager DataSourceManager { get; set; }
        /// <summary>
        /// The InheritableBoolean settings take Default as well as True and False, so callers
        /// cannot treat them as plain bool values.
        /// </summary>
        InheritableBoolean DynamicFiltering { get; set; }
        InheritableBoolean AllowChildTableGroups { get; set; }
        GroupTotals GroupTotalRows { get; set; }
        InheritableBoolean TotalRow { get; set; }
        IJanusGroupCollection Groups { get; }
        IJanusGroupTotalCollection GroupTotals { get; }
        IJanusSortFieldCollection SortFields { get; }
        IJanusChildTableCollection ChildTables { get; }
        IJanusFieldCollection Fields { get; }
        IJanusStoredFilterCollection StoredFilters { get; }
        NewRowPosition NewRowPosition { get; set; }
        InheritableBoolean AllowAddNew { get; set; }
        string[] DataKeyMembers { get; set; }
        #endregion

        /// <summary>
        /// Returns a condition object from the table; changes to the applied filter are announced
        /// separately through FilterConditionChanged.
        /// </summary>
        IJanusCondition CreateCondition();
        event EventHandler ColumnsChanged;
        event EventHandler FilterConditionChanged;
    }
}
