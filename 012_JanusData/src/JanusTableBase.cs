/*
 * Holds the configuration of one table in a hierarchical binding model (its fields, sort fields,
 * groups, group totals, child tables, stored filters, filter condition and options that can be
 * left at Default) and answers structural questions such as which table is an ancestor of which
 * and what may be grouped. Tables form a tree: a table either sits in its parent's child-table
 * collection or is built over a field of another table as an auxiliary table, and then its parent
 * and DataSourceManager are read through that owner field. The Get* methods resolve options left
 * at Default against the DataSourceManager, and setters that change rows, sorting, grouping or
 * filtering ask that manager to refresh. The collections report edits back through
 * ICollectionOwner, which dispatches by collection identity to the sort, group and child-table
 * handlers. Protected Base* members hold the logic, the explicit IJanusTable members forward to
 * them, and the internal members serve rows and the DataSourceManager.
 */
using Janus.Data.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Data
{
    public class JanusTableBase : JanusCollectionElement, IJanusTable, ICollectionOwner, IConditionOwner
    {
        /// <summary>
        /// Set to the data member by Initialize and otherwise changed only through BaseKey; the
        /// auxiliary-table constructor leaves it empty.
        /// </summary>
        private string tableKey;
        private string tableCaption;
        private GroupMode groupMode;
        /// <summary>
        /// Created by CreateFieldCollection in SetDefaultFieldValues, which throws if the factory
        /// returns null, so the rest of the class reads it without null checks.
        /// </summary>
        private IJanusFieldCollection fieldCollection;
        private IJanusSortFieldCollection sortFields;
        private IJanusGroupCollection groups;
        private IJanusChildTableCollection childTables;
        private IJanusGroupTotalCollection groupTotals;
        private string dataMember;
        private InheritableBoolean allowChildTableGroups;
        /// <summary>
        /// Either a plain condition, whose Owner is set to this table, or a stored filter, which is
        /// marked current; BaseFilterCondition keeps that pairing when the value is swapped.
        /// </summary>
        private IFilterCondition filterCondition;
        private InheritableBoolean dynamicFiltering;
        /// <summary>
        /// Defaults to true; when false, this table's filter no longer counts towards
        /// RequiresFiltering or BaseIsFiltered for its ancestors.
        /// </summary>
        private bool isFilteredOnParents;
        private JanusSelfReferencingSettingsBase selfReferencingSettings;
        /// <summary>
        /// Non-null only for an auxiliary table built over a field; it then overrides both the
        /// parent table and the DataSourceManager lookup.
        /// </summary>
        private IJanusField ownerField;
        private GroupTotals groupTotalRows;
        private NewRowPosition newRowPosition;
        private InheritableBoolean allowAddNew;
        private IJanusStoredFilterCollection storedFiltersCollection;
        private InheritableBoolean totalRow;
        private HierarchicalMode hierarchicalMode;
        private JanusCustomGroupCollectionBase customGroups;
        /// <summary>
        /// True only while dsm.RefreshFilter runs from the filter setter, so RequiresFiltering
        /// still reports true when the condition has just been cleared to null.
        /// </summary>
        private bool filterChanging;
        /// <summary>
        /// Set by BaseSuspendSort; while true, sort collection edits do not trigger RefreshSort
        /// until BaseResumeSort.
        /// </summary>
        private bool sortSuspended;
        /// <summary>
        /// When true, OnCollectionChanged drops every notification; OnCollectionChanging is not
        /// affected and still lets handlers cancel edits.
        /// </summary>
        internal bool suspendCollectionEvents;
        /// <summary>
        /// Backing store of the DataSourceManager setter; the getter ignores it whenever ownerField
        /// is set.
        /// </summary>
        private DataSourceManager dsm;
        /// <summary>
        /// Cached descriptor of this table's data member within the parent's item type, filled
        /// lazily by the PropertyDescriptor getter.
        /// </summary>
        private System.ComponentModel.PropertyDescriptor propertyDescriptor;
        private string[] dataKeyMembers;
        private EventHandler fieldListChangedEvent;
        private EventHandler filterConditionChangedEvent;

        /// <summary>
        /// Only builds the default collections and settings; key and data member stay empty until
        /// one of the IJanusTable.Initialize overloads is called.
        /// </summary>
        public JanusTableBase() { SetDefaultFieldValues(); }

        /// <summary>
        /// Builds an auxiliary table over a field that holds several values. Initialize runs first,
        /// so OnInitialize overrides see ownerField as null, and it sets the key to empty; the data
        /// member is then taken from the owner field and the key stays empty.
        /// </summary>
        internal JanusTableBase(JanusFieldBase owner)
        {
            SetDefaultFieldValues();
            Initialize(string.Empty);
            ownerField = owner;
            this.dataMember = this.ownerField.DataMember;

            // A named multiple-values member gives the single field a real data member; otherwise
            // a field created with no arguments is added and flagged isColumnForRowCollection.
            if (ownerField.MultipleValuesDataMember != null && ownerField.MultipleValuesDataMember.Length > 0)
            {
                JanusFieldBase multiField = new JanusFieldBase(ownerField.MultipleValuesDataMember);
                ((IJanusFieldCollection)BaseFields).Add(multiField);
            }
            else
            {
                JanusFieldBase multiField = new JanusFieldBase();
                multiField.isColumnForRowCollection = true;
                ((IJanusFieldCollection)BaseFields).Add(multiField);
            }
        }

        internal JanusFieldBase OwnerField
        {
            get { return (JanusFieldBase)ownerField; }
        }

        internal bool HasOwnerField()
        {
            return ownerField != null;
        }

        /// <summary>
        /// Only auxiliary tables ask their owner field for properties; other tables return null and
        /// leave CreateFields to use the root list.
        /// </summary>
        protected System.ComponentModel.PropertyDescriptor[] BaseGetProperties(bool includeFields, bool includeChildLists)
        {
            if (OwnerField != null)
            {
                return OwnerField.GetProperties(this, includeFields, includeChildLists);
            }
            return null;
        }

        /// <summary>
        /// Factory exposed as IJanusTable.CreateCondition; derived tables override it to return
        /// their own condition type.
        /// </summary>
        protected virtual JanusConditionBase CreateCondition()
        {
            return new JanusConditionBase();
        }

        /// <summary>
        /// Rebuilds the field list from the data source. Without a DataSourceManager nothing
        /// happens, and the existing fields are kept rather than cleared.
        /// </summary>
        protected void BaseRetrieveFields()
        {
            DataSourceManager dataSourceManager = DataSourceManager;
            if (dataSourceManager != null)
            {
                BaseFields.Clear();

                // Stays null when the manager has no root list; CreateFields receives that null
                // together with any owner-field properties.
                DataSourceHelper rootSource = null;
                if (dataSourceManager.RootList != null)
                {
                    rootSource = new DataSourceHelper(dataSourceManager.RootList, dataSourceManager);
                }
                dataSourceManager.CreateFields(rootSource, this, BaseGetProperties(true, false));
            }
        }

        /// <summary>
        /// Clears and rebuilds child tables through the manager; as with fields, nothing changes
        /// when no manager is attached.
        /// </summary>
        protected void BaseRetrieveChildTables()
        {
            DataSourceManager dataSourceManager = DataSourceManager;
            if (dataSourceManager != null)
            {
                BaseChildTables.Clear();
                dataSourceManager.CreateTableStructure(this);
            }
        }

        /// <summary>
        /// Runs from both constructors, so the virtual Create* factories are called before any
        /// derived constructor body has run; overrides must not depend on state set there.
        /// </summary>
        protected virtual void SetDefaultFieldValues()
        {
            fieldCollection = CreateFieldCollection();
            if (fieldCollection == null)
            {
                throw new Exception("CreateFieldCollection cannot return null!");
            }
            customGroups = CreateCustomGroupCollection();
            storedFiltersCollection = CreateStoredFiltersCollection();
            sortFields = CreateSortFieldCollection();
            groups = CreateGroupsCollection();
            childTables = CreateChildTableCollection();
            groupTotals = CreateGroupTotalCollection();
            tableCaption = string.Empty;
            allowChildTableGroups = InheritableBoolean.Default;
            dynamicFiltering = InheritableBoolean.Default;
            // Filtering parent rows is on by default, so a condition on a child table hides parent
            // rows with no matching children unless this is turned off.
            isFilteredOnParents = true;
            groupTotalRows = GroupTotals.Default;
            newRowPosition = NewRowPosition.Default;
            selfReferencingSettings = CreateSelfReferencingSettings();
            allowAddNew = InheritableBoolean.Default;
            totalRow = InheritableBoolean.Default;
            groupMode = GroupMode.Default;
            // UseChildTables means the table is not self-referencing; every other HierarchicalMode
            // value makes BaseIsSelfReferencingTable true.
            hierarchicalMode = HierarchicalMode.UseChildTables;
            tableKey = string.Empty;
        }

        /// <summary>
        /// Key and data member receive the same string, then the OnInitialize hook runs; for
        /// example Initialize("Orders") gives key "Orders" and data member "Orders".
        /// </summary>
        protected void Initialize(string dataMember)
        {
            this.tableKey = dataMember;
            this.dataMember = dataMember;
            OnInitialize();
        }
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Resolves the three-state option: True gives true, False gives false, and Default gives
        /// the manager's TableTotalRows, or false when no manager is attached.
        /// </summary>
        internal bool GetTotalRow()
        {
            if (totalRow == InheritableBoolean.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.TableTotalRows;
                }
            }
            else if (totalRow == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same resolution as GetTotalRow, against DataSourceManager.AllowAddNew; Default with no
        /// manager yields false.
        /// </summary>
        internal bool GetAllowAddNew()
        {
            if (allowAddNew == InheritableBoolean.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.AllowAddNew;
                }
            }
            else if (allowAddNew == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same resolution against DataSourceManager.DynamicFiltering; Default with no manager
        /// yields false.
        /// </summary>
        internal bool GetDynamicFiltering()
        {
            if (dynamicFiltering == InheritableBoolean.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.DynamicFiltering;
                }
            }
            else if (dynamicFiltering == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other Get* resolvers, Default with no manager yields true, so grouping by
        /// child fields is allowed on a table not yet bound.
        /// </summary>
        internal bool GetAllowChildTableGroups()
        {
            if (allowChildTableGroups == InheritableBoolean.Default)
            {
                return (DataSourceManager == null || DataSourceManager.AllowChildTableGroups);
            }

            if (allowChildTableGroups == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A changed value triggers a non-full Refresh; setting the same value does nothing.
        /// </summary>
        protected InheritableBoolean BaseAllowAddNew
        {
            set
            {
                if (allowAddNew != value)
                {
                    allowAddNew = value;
                    if (DataSourceManager != null)
                    {
                        DataSourceManager.Refresh(false);
                    }
                }
            }
            get { return allowAddNew; }
        }

        protected JanusFieldBase BaseOwnerField
        {
            get { return (JanusFieldBase)ownerField; }
            set { ownerField = value; }
        }

        /// <summary>
        /// The collection factories below are virtual so derived tables can supply typed
        /// collections; each receives this table as its owner, which is what routes its change
        /// notifications back here.
        /// </summary>
        protected virtual JanusStoredFilterCollectionBase CreateStoredFiltersCollection()
        {
            return JanusStoredFilterCollectionBase._Create(this);
        }

        protected virtual JanusSortFieldCollectionBase CreateSortFieldCollection()
        {
            return JanusSortFieldCollectionBase._Create(this);
        }
        protected virtual JanusCustomGroupCollectionBase CreateCustomGroupCollection()
        {
            return JanusCustomGroupCollectionBase.Create(this);
        }

        protected virtual JanusChildTableCollectionBase CreateChildTableCollection()
        {
            return JanusChildTableCollectionBase.Create(this);
        }

        protected virtual JanusGroupTotalCollectionBase CreateGroupTotalCollection()
        {
            return JanusGroupTotalCollectionBase._Create(this);
        }

        protected virtual JanusSelfReferencingSettingsBase CreateSelfReferencingSettings()
        {
            // The settings are created with no factory source and bound to this table.
            return JanusSelfReferencingSettingsBase._Create((SettingsFactorySource)null, this);
        }

        protected virtual JanusGroupCollectionBase CreateGroupsCollection()
        {
            return JanusGroupCollectionBase.Create(this);
        }

        protected virtual JanusFieldCollectionBase CreateFieldCollection()
        {
            return JanusFieldCollectionBase.Create(this);
        }

        /// <summary>
        /// Unlike the neighbouring setters, this one neither validates the enum value nor asks the
        /// manager to refresh.
        /// </summary>
        protected InheritableBoolean BaseDynamicFiltering
        {
            get { return dynamicFiltering; }
            set { dynamicFiltering = value; }
        }

        /// <summary>
        /// Rejects values not defined in GroupMode but does not refresh; the new mode applies the
        /// next time GetGroupMode is read.
        /// </summary>
        protected GroupMode BaseGroupMode
        {
            get
            {
                return groupMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(GroupMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                groupMode = value;
            }
        }

        /// <summary>
        /// Default resolves to the manager's GroupMode, or to Expanded when no manager is attached.
        /// </summary>
        internal GroupMode GetGroupMode()
        {
            if (groupMode == GroupMode.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.GroupMode;
                }
                else
                {
                    return GroupMode.Expanded;
                }
            }
            else
            {
                return groupMode;
            }
        }

        /// <summary>
        /// Each old collection is cleared before its replacement is created, so any reference still
        /// held to the old one sees it empty. Custom groups, the filter condition and the other
        /// settings are kept.
        /// </summary>
        protected void BaseResetCollections()
        {
            if (fieldCollection != null) ((JanusFieldCollectionBase)fieldCollection).Clear();
            fieldCollection = CreateFieldCollection();

            if (sortFields != null) ((JanusSortFieldCollectionBase)sortFields).Clear();
            sortFields = CreateSortFieldCollection();

            if (groups != null) ((JanusGroupCollectionBase)groups).Clear();
            groups = CreateGroupsCollection();

            if (childTables != null) ((JanusChildTableCollectionBase)childTables).Clear();
            childTables = CreateChildTableCollection();

            if (storedFiltersCollection != null) ((JanusStoredFilterCollectionBase)storedFiltersCollection).Clear();
            if (groupTotals != null) ((JanusGroupTotalCollectionBase)groupTotals).Clear();
            groupTotals = CreateGroupTotalCollection();
            storedFiltersCollection = CreateStoredFiltersCollection();
        }

        protected string BaseKey
        {
            get { return this.tableKey; }
            set { this.tableKey = value; }
        }

        protected string BaseTableCaption
        {
            get { return this.tableCaption; }
            set { this.tableCaption = value; }
        }

        /// <summary>
        /// Entry point for other classes to the virtual GetChildList.
        /// </summary>
        internal IList GetChildListInternal(object o)
        {
            return GetChildList(o);
        }

        /// <summary>
        /// Finds the list of child rows under one parent row. Rows cached for an auxiliary table
        /// are read by the owner field's index; anything else falls back to reading this table's
        /// data member off the parent object.
        /// </summary>
        protected virtual IList GetChildList(object parentRow)
        {
            if (parentRow is JanusRowCache && ownerField != null)
            {
                int ownerFieldIndex = ((JanusFieldBase)ownerField).Index;
                JanusRowCache rowCache = parentRow as JanusRowCache;

                // If the cache has no values or is shorter than the owner field index, the lookup
                // falls through to the data member path below.
                if (rowCache.FieldValues != null && ownerFieldIndex < rowCache.FieldValues.Length)
                {
                    return rowCache.GetFieldValue(ownerFieldIndex) as IList;
                }
            }

            if (parentRow != null)
            {
                object result = DataUtility.GetPropertyValue(parentRow, null, this.dataMember);
                // An IListSource that contains list collections is not expanded; it is returned
                // only if the object itself implements IList, otherwise the result is null.
                if (result is IListSource)
                {
                    IListSource source = result as IListSource;
                    if (!source.ContainsListCollection)
                    {
                        return ((IListSource)result).GetList();
                    }
                    else
                    {
                        return result as IList;
                    }
                }
                else
                {
                    return result as IList;
                }
            }

            // A null parent row always gives a null list.
            return null;
        }

        /// <summary>
        /// Validates the enum value and refreshes only on an actual change.
        /// </summary>
        protected NewRowPosition BaseNewRowPosition
        {
            get
            {
                return newRowPosition;
            }
            set
            {
                if (!Enum.IsDefined(typeof(NewRowPosition), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (newRowPosition != value)
                {
                    newRowPosition = value;
                    if (DataSourceManager != null)
                    {
                        DataSourceManager.Refresh(false);
                    }
                }
            }
        }

        /// <summary>
        /// Default resolves to the manager's NewRowPosition, or to TopRow when no manager is
        /// attached.
        /// </summary>
        internal NewRowPosition GetNewRowPosition()
        {
            if (newRowPosition == NewRowPosition.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.NewRowPosition;
                }
                else
                {
                    return NewRowPosition.TopRow;
                }
            }
            else
            {
                return newRowPosition;
            }
        }

        protected IFilterCondition BaseFilterCondition
        {
            get { return filterCondition; }
            // The order matters: the incoming value is validated first, then the previous filter
            // is detached, the new one attached, listeners notified, and only then are rows
            // re-filtered.
            set
            {
                if (value != null)
                {
                    // The inner condition is given this table as owner before the equality check,
                    // so this happens even when the same filter is assigned again.
                    if (value.FilterCondition != null)
                    {
                        ((JanusConditionBase)value.FilterCondition).Owner = this;
                    }

                    IJanusStoredFilter sv = value as IJanusStoredFilter;
                    // A stored filter belonging to another table is rejected before any state
                    // changes, leaving the current filter in place.
                    if (sv != null && sv.Table != this)
                    {
                        throw new InvalidOperationException("You cannot add stored filters for a table on another table! You must call IJanusTable.Filtered.StoredFilters.Add to specify stored filters for a table rather than IJanusTable.StoredFilters.Add.");
                    }
                }

                if (filterCondition != value)
                {
                    // Detaching mirrors attaching: a condition loses its Owner, a stored filter is
                    // marked not current.
                    if (filterCondition != null)
                    {
                        if (filterCondition is JanusConditionBase) ((JanusConditionBase)filterCondition).Owner = null;
                        else if (filterCondition is JanusStoredFilterBase) ((JanusStoredFilterBase)filterCondition).SetCurrent(false);
                    }

                    filterCondition = value;

                    if (filterCondition != null)
                    {
                        if (filterCondition is JanusConditionBase) ((JanusConditionBase)filterCondition).Owner = this;
                        else if (filterCondition is JanusStoredFilterBase) ((JanusStoredFilterBase)filterCondition).SetCurrent(true);
                    }

                    // Raised before re-filtering, so FilterConditionChanged handlers see the new
                    // condition while rows still reflect the old one.
                    OnFilterConditionChanged();
                    // Uses the dsm field rather than the DataSourceManager property that auxiliary
                    // tables resolve through their owner field.
                    if (dsm != null)
                    {
                        // Keeps RequiresFiltering true during the refresh even if the new value is
                        // null, so rows hidden by the old filter are re-evaluated.
                        filterChanging = true;
                        dsm.RefreshFilter(this);
                        filterChanging = false;
                    }
                }
            }
        }

        protected virtual void OnFilterConditionChanged()
        {
            FilterConditionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// True when this table filters its parent rows or any descendant does. For example, root R
        /// with no filter and child C with a condition and FilterParentRows true gives true for R;
        /// with FilterParentRows false on C, R gets true only if a table below C qualifies.
        /// </summary>
        internal bool RequiresFiltering()
        {
            bool forceFiltering = filterChanging || filterCondition != null;

            if (forceFiltering)
            {
                if (isFilteredOnParents) return true;
            }

            if (childTables != null)
            {
                foreach (JanusTableBase childTable in childTables)
                {
                    if (childTable.RequiresFiltering())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected string BaseDataMember
        {
            get { return dataMember; }
            set { dataMember = value; }
        }

        /// <summary>
        /// Returns the first bound field whose DataMember matches the name, ignoring case under the
        /// invariant culture; a null or empty name returns null.
        /// </summary>
        internal JanusFieldBase GetBoundField(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                foreach (IJanusField field in fieldCollection)
                {
                    if (((IJanusField)field).BoundMode == ColumnBoundMode.Bound && string.Compare(name, field.DataMember, true, CultureInfo.InvariantCulture) == 0)
                    {
                        return field as JanusFieldBase;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// With includeNonBound true every field is considered, which matches GetFieldByDataMember;
        /// with false it behaves like the one-argument overload.
        /// </summary>
        internal JanusFieldBase GetBoundField(string name, bool includeNonBound)
        {
            if (!string.IsNullOrEmpty(name))
            {
                foreach (IJanusField field in fieldCollection)
                {
                    if (((IJanusField)field).BoundMode == ColumnBoundMode.Bound || includeNonBound)
                    {
                        if (string.Compare(name, field.DataMember, true, CultureInfo.InvariantCulture) == 0)
                        {
                            return field as JanusFieldBase;
                        }
                    }
                }
            }
            return null;
        }

        protected JanusFieldCollectionBase BaseFields
        {
            get { return (JanusFieldCollectionBase)fieldCollection; }
        }

        protected JanusCustomGroupCollectionBase BaseCustomGroups
        {
            get { return customGroups; }
        }

        protected JanusChildTableCollectionBase BaseChildTables
        {
            get { return (JanusChildTableCollectionBase)childTables; }
        }

        protected JanusSortFieldCollectionBase BaseSortFields
        {
            get { return (JanusSortFieldCollectionBase)sortFields; }
        }

        protected JanusStoredFilterCollectionBase BaseStoredFilters
        {
            get { return (JanusStoredFilterCollectionBase)storedFiltersCollection; }
        }

        protected JanusGroupCollectionBase BaseGroups
        {
            get { return (JanusGroupCollectionBase)groups; }
        }

        protected JanusGroupTotalCollectionBase BaseGroupTotals
        {
            get { return (JanusGroupTotalCollectionBase)groupTotals; }
        }

        /// <summary>
        /// Drops every group, sort field and group total that refers to the removed field; a null
        /// field removes all of them. Loops run backwards so RemoveAt does not shift entries not
        /// yet visited.
        /// </summary>
        internal void NotifyFieldRemoved(JanusFieldBase field)
        {
            IJanusGroupCollection groupList = groups;
            for (int i = (groupList.Count - 1); i >= 0; i--)
            {
                IJanusGroup group = groupList[i];
                if (field == null || group.Field == field)
                {
                    groupList.RemoveAt(i);
                }
            }

            for (int i = (sortFields.Count - 1); i >= 0; i--)
            {
                IJanusSortField sortField = sortFields[i];
                if (field == null || sortField.Field == field)
                {
                    sortFields.RemoveAt(i);
                }
            }

            for (int i = (groupTotals.Count - 1); i >= 0; i--)
            {
                IJanusGroupTotal groupTotal = groupTotals[i];
                if (field == null || groupTotal.Field == field)
                {
                    groupTotals.RemoveAt(i);
                }
            }

            // The hook and the ColumnsChanged event run only after the dependent settings are
            // gone, so listeners never see a group or sort on a missing field.
            OnFieldRemoved(field);
            OnFieldListChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adding a field needs no cleanup; only the hook and ColumnsChanged fire.
        /// </summary>
        internal void NotifyFieldAdded(JanusFieldBase field)
        {
            OnFieldAdded(field);
            OnFieldListChanged(EventArgs.Empty);
        }

        protected virtual void OnFieldRemoved(JanusFieldBase field)
        {
        }

        protected virtual void OnFieldAdded(JanusFieldBase field)
        {
        }

        /// <summary>
        /// Called before a sort collection edit; returning anything other than Continue lets a
        /// derived table act on the edit before it happens.
        /// </summary>
        protected virtual CollectionChangingAction OnSortSettingsChanging(CollectionChangeType change, JanusSortFieldBase sortField)
        {
            return CollectionChangingAction.Continue;
        }

        /// <summary>
        /// A flag rather than a counter: one BaseResumeSort ends any number of suspends.
        /// </summary>
        protected void BaseSuspendSort()
        {
            sortSuspended = true;
        }

        /// <summary>
        /// Always re-sorts on resume, even if no sort field changed while suspended.
        /// </summary>
        protected void BaseResumeSort()
        {
            sortSuspended = false;
            BaseRefreshSort();
        }

        /// <summary>
        /// Each sort edit re-sorts through the manager unless sorting is suspended.
        /// </summary>
        protected virtual void OnSortSettingsChanged(CollectionChangeType change, JanusSortFieldBase sortField)
        {
            if (sortSuspended) return;
            BaseRefreshSort();
        }

        protected void BaseRefreshSort()
        {
            if (DataSourceManager != null)
            {
                DataSourceManager.RefreshSort(this);
            }
        }

        protected virtual CollectionChangingAction OnGroupSettingsChanging(CollectionChangeType change, JanusGroupBase group)
        {
            return CollectionChangingAction.Continue;
        }

        /// <summary>
        /// Every group edit regroups through the manager when one is attached; there is no suspend
        /// flag as for sorting.
        /// </summary>
        protected virtual void OnGroupSettingsChanged(CollectionChangeType change, JanusGroupBase group)
        {
            if (DataSourceManager != null)
            {
                DataSourceManager.RefreshGroup(this);
            }
        }

        /// <summary>
        /// An inserted child table gets this table's manager, and the DataSourceManager setter
        /// passes it down the child's own subtree. Removals and other changes do nothing here.
        /// </summary>
        protected virtual void OnChildTablesChanged(CollectionChangeType change, JanusTableBase table)
        {
            switch (change)
            {
                case CollectionChangeType.Insert:
                    table.DataSourceManager = this.DataSourceManager; break;
            }
        }

        /// <summary>
        /// Collections are matched by reference, so edits to fields, stored filters, group totals
        /// or custom groups are not handled here.
        /// </summary>
        void ICollectionOwner.OnCollectionChanged(object collection, CollectionChangeType change, object item)
        {
            if (suspendCollectionEvents) return;

            if (collection == sortFields)
            {
                OnSortSettingsChanged(change, (JanusSortFieldBase)item);
            }
            else if (collection == groups)
            {
                OnGroupSettingsChanged(change, (JanusGroupBase)item);
            }
            else if (collection == childTables)
            {
                OnChildTablesChanged(change, (JanusTableBase)item);
            }
        }

        /// <summary>
        /// Only sort and group edits can be vetoed; every other collection is always told to
        /// continue.
        /// </summary>
        CollectionChangingAction ICollectionOwner.OnCollectionChanging(JanusCollectionBase collection, CollectionChangeType change, object item)
        {
            if (collection == sortFields)
            {
                return OnSortSettingsChanging(change, (JanusSortFieldBase)item);
            }
            else if (collection == groups)
            {
                return OnGroupSettingsChanging(change, (JanusGroupBase)item);
            }
            return CollectionChangingAction.Continue;
        }

        /// <summary>
        /// An auxiliary table's parent is its owner field's table; otherwise the parent is the
        /// inherited CollectionOwner cast to a table, null for a table held in no collection.
        /// </summary>
        protected JanusTableBase BaseParentTable
        {
            get
            {
                if (ownerField != null)
                {
                    return (JanusTableBase)ownerField.Table;
                }
                return (JanusTableBase)CollectionOwner;
            }
        }

        /// <summary>
        /// Validates the enum value and refreshes only when the value changes.
        /// </summary>
        protected InheritableBoolean BaseTotalRow
        {
            get { return totalRow; }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (totalRow != value)
                {
                    totalRow = value;
                    if (DataSourceManager != null)
                    {
                        DataSourceManager.Refresh(false);
                    }
                }
            }
        }
        /// <summary>
        /// Validates but does not refresh; the value is read by CanGroupByField through
        /// GetAllowChildTableGroups.
        /// </summary>
        protected InheritableBoolean BaseAllowChildTableGroups
        {
            get
            {
                return allowChildTableGroups;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                allowChildTableGroups = value;
            }
        }
        internal bool CanGroupBy(JanusFieldBase field)
        {
            return CanGroupByField(field);
        }

        /// <summary>
        /// Decides whether this table's group list may take the field. A field of this table is
        /// allowed, except a multiple-values field when the table groups parent rows hierarchically
        /// or already groups by another multiple-values field. A field of another table needs
        /// child-table grouping allowed and a strictly descending table.
        /// </summary>
        protected bool CanGroupByField(JanusFieldBase field)
        {
            IJanusField jField = field;
            if (jField.Table == this)
            {
                if (jField.MultipleValues)
                {
                    if (IsSelfReferencingTable && ((IJanusSelfReferencingSettings)selfReferencingSettings).HierarchicalGroupMode == HierarchicalGroupMode.ParentRows)
                    {
                        return false;
                    }

                    foreach (IJanusGroup group in BaseGroups)
                    {
                        if (group.Field != null && group.Field.MultipleValues)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                if (GetAllowChildTableGroups())
                {
                    if (!IsParentTableOf((JanusTableBase)jField.Table))
                    {
                        return false;
                    }

                    // Walks from the field's table up through this table and stops at this table's
                    // parent. For root R, child C and grandchild G, grouping R by a field of G
                    // checks G, C and R, and any self-referencing one refuses.
                    for (JanusTableBase sr = (JanusTableBase)jField.Table; sr != BaseParentTable; sr = sr.BaseParentTable)
                    {
                        if (sr.IsSelfReferencingTable)
                        {
                            return false;
                        }
                    }

                    // Existing groups must stay on one ancestor line with the new field's table.
                    // If R already groups by a field of child C1, a field of sibling C2 is
                    // refused, since neither table is an ancestor of the other.
                    foreach (IJanusGroup group in groups)
                    {
                        IJanusField groupField = group.Field;

                        JanusTableBase table1 = (JanusTableBase)(groupField != null ? groupField.Table : group.Table);
                        JanusTableBase table2 = (JanusTableBase)jField.Table;

                        if (table1 != table2)
                        {
                            if (!table1.IsParentTableOf(table2) && !table2.IsParentTableOf(table1))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A group over several fields needs every field to pass; a single-field group is checked
        /// on that field, and a group with no field is allowed only when it has a custom group.
        /// </summary>
        internal bool CanGroup(IJanusGroup group)
        {
            if (group.Fields != null && group.Fields.Length > 1)
            {
                for (int i = 0; i < group.Fields.Length; i++)
                {
                    if (!CanGroupByField((JanusFieldBase)group.Fields[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                if (group.Field == null)
                {
                    if (group.CustomGroup != null)
                    {
                        return true;
                    }

                    return false;
                }
                return CanGroupByField((JanusFieldBase)group.Field);
            }
        }

        /// <summary>
        /// Strict ancestry: walks the other table's parents and never compares the table itself, so
        /// a table is not its own parent. With R above C above G, R.IsParentTableOf(G) is true and
        /// G.IsParentTableOf(R) is false.
        /// </summary>
        internal bool IsParentTableOf(JanusTableBase table)
        {
            if (table == null) return false;

            JanusTableBase parentTable = table.BaseParentTable;
            while (parentTable != null)
            {
                if (parentTable == this) return true;
                parentTable = parentTable.BaseParentTable;
            }
            return false;
        }

        /// <summary>
        /// Auxiliary tables always read the manager from their owner field's table. The setter
        /// ignores an unchanged value and otherwise pushes the new manager to every child table,
        /// recursively through their setters.
        /// </summary>
        internal DataSourceManager DataSourceManager
        {
            get
            {
                if (ownerField != null)
                {
                    return ownerField.Table.DataSourceManager;
                }
                return dsm;
            }
            set
            {
                if (dsm != value)
                {
                    dsm = value;
                    foreach (IJanusTable childTable in childTables)
                    {
                        childTable.DataSourceManager = value;
                    }
                }
            }

        }
        /// <summary>
        /// Looked up in the parent table only when this table has a parent and a non-empty data
        /// member, and cached once found; until then every read retries the lookup.
        /// </summary>
        protected System.ComponentModel.PropertyDescriptor PropertyDescriptor
        {
            get
            {
                if (propertyDescriptor == null && BaseParentTable != null)
                {
                    if (dataMember != null && dataMember.Length > 0)
                    {
                        propertyDescriptor = BaseParentTable.GetPropertyDescriptor(dataMember);
                    }
                }
                return propertyDescriptor;
            }
        }

        /// <summary>
        /// Resolves a property name relative to this table's place in the data, using its
        /// descriptor path.
        /// </summary>
        internal System.ComponentModel.PropertyDescriptor GetPropertyDescriptor(string property)
        {
            if (DataSourceManager != null)
            {
                return DataSourceManager.GetPropertyDescriptor(property, GetPropertyDescriptorPath());
            }
            return null;
        }

        /// <summary>
        /// Builds the chain of descriptors from the root list down to this table. The root table
        /// returns null; its child Orders returns [Orders]; Orders' child Items returns [Orders,
        /// Items].
        /// </summary>
        internal System.ComponentModel.PropertyDescriptor[] GetPropertyDescriptorPath()
        {
            if (dsm != null && dsm.RootTable == this)
            {
                return null;
            }
            if (BaseParentTable != null && dataMember != null)
            {
                System.ComponentModel.PropertyDescriptor[] parentPropertyDescriptors = BaseParentTable.GetPropertyDescriptorPath();
                if (parentPropertyDescriptors != null)
                {
                    System.ComponentModel.PropertyDescriptor[] result = new System.ComponentModel.PropertyDescriptor[parentPropertyDescriptors.Length + 1];
                    parentPropertyDescriptors.CopyTo(result, 0);
                    // When the parent path exists, this table's descriptor is appended even if its
                    // lookup returned null.
                    result[result.Length - 1] = this.PropertyDescriptor;
                    return result;
                }
                else if (PropertyDescriptor != null)
                {
                    return new System.ComponentModel.PropertyDescriptor[] { PropertyDescriptor };
                }
                return null;

            }
            return null;
        }

        IJanusTable IConditionOwner.Table
        {
            get { return this; }
        }

        /// <summary>
        /// Changing the value re-filters only when this table has a condition; without one it has
        /// no effect on rows.
        /// </summary>
        protected bool BaseFilterParentRows
        {
            get
            {
                return isFilteredOnParents;
            }
            set
            {
                if (isFilteredOnParents != value)
                {
                    isFilteredOnParents = value;
                    if (filterCondition != null && DataSourceManager != null)
                    {
                        DataSourceManager.RefreshFilter(this);
                    }
                }
            }
        }

        /// <summary>
        /// A table counts as filtered by its own condition, or by any child that is itself
        /// filtered, through its own condition or its descendants, and filters parent rows.
        /// </summary>
        private bool BaseIsFiltered
        {
            get
            {
                if (filterCondition != null)
                {
                    return true;
                }

                foreach (JanusTableBase tableBase in childTables)
                {
                    if (tableBase.BaseIsFiltered && tableBase.isFilteredOnParents)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Swapping settings unbinds the old object from this table before binding the new one; the
        /// same object again does nothing.
        /// </summary>
        protected JanusSelfReferencingSettingsBase BaseSelfReferencingSettings
        {
            get { return selfReferencingSettings; }
            set
            {
                if (value != selfReferencingSettings)
                {
                    if (selfReferencingSettings != value)
                    {
                        selfReferencingSettings.SetTable(null);
                    }
                    selfReferencingSettings = value;
                    selfReferencingSettings.SetTable(this);
                }
            }
        }

        protected bool BaseIsSelfReferencingTable
        {
            get { return !(hierarchicalMode == HierarchicalMode.UseChildTables); }
        }

        private bool BaseIsAuxiliaryTable
        {
            get { return (ownerField != null); }
        }

        /// <summary>
        /// True for a self-referencing table, for one with child tables, or when any field holds
        /// multiple values.
        /// </summary>
        private bool BaseHasChildTables
        {
            get
            {
                if ((hierarchicalMode != HierarchicalMode.UseChildTables))
                {
                    return true;
                }

                if (childTables.Count > 0)
                {
                    return true;
                }

                foreach (IJanusField @field in fieldCollection)
                {
                    if (@field.MultipleValues)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True when this table has groups or when any ancestor groups by one of this table's
        /// fields.
        /// </summary>
        internal bool IsGrouped
        {
            get
            {
                if (groups.Count > 0)
                {
                    return true;
                }

                for (IJanusTable parent = BaseParentTable; parent != null; parent = parent.ParentTable)
                {
                    foreach (IJanusGroup group in parent.Groups)
                    {
                        IJanusField groupfield = group.Field;
                        if (groupfield != null && groupfield.Table == this)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Validates and refreshes only on change, like the other display options.
        /// </summary>
        protected GroupTotals BaseGroupTotalRows
        {
            get { return groupTotalRows; }
            set
            {
                if (!Enum.IsDefined(typeof(GroupTotals), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (groupTotalRows != value)
                {
                    groupTotalRows = value;
                    if (DataSourceManager != null)
                    {
                        DataSourceManager.Refresh(false);
                    }
                }
            }
        }

        /// <summary>
        /// Default resolves to the manager's GroupTotalRows, or Never when no manager is attached.
        /// </summary>
        internal GroupTotals GetGroupTotalRows()
        {
            if (groupTotalRows == GroupTotals.Default)
            {
                if (DataSourceManager != null)
                {
                    return DataSourceManager.GroupTotalRows;
                }
                else
                {
                    return GroupTotals.Never;
                }
            }
            else
            {
                return groupTotalRows;
            }
        }

        /// <summary>
        /// Re-binds each field to its property descriptor and then recurses into child tables.
        /// Bound fields with a data member look it up ignoring case and get null when no property
        /// matches; unbound fields and all fields of a table without descriptors get null.
        /// </summary>
        internal void RefreshPropertyDescriptors()
        {
            System.ComponentModel.PropertyDescriptorCollection properties = null;
            if (DataSourceManager != null)
            {
                properties = DataSourceManager.GetPropertyDescriptorTable(GetPropertyDescriptorPath());
            }

            if (properties != null)
            {
                foreach (IJanusField field in fieldCollection)
                {
                    JanusFieldBase fieldBase = field as JanusFieldBase;
                    if (((IJanusField)field).BoundMode == ColumnBoundMode.Bound && field.DataMember.Length > 0)
                    {
                        fieldBase.SetPropertyDescriptor(properties.Find(field.DataMember, true));
                    }
                    else
                    {
                        fieldBase.SetPropertyDescriptor(null);
                    }
                }
            }
            else
            {
                foreach (JanusFieldBase field in fieldCollection)
                {
                    field.SetPropertyDescriptor(null);
                }
            }

            if (childTables != null)
            {
                foreach (JanusTableBase childTable in childTables)
                {
                    childTable.RefreshPropertyDescriptors();
                }
            }
        }

        internal bool IsSelfReferencingTable
        {
            get
            {
                return BaseIsSelfReferencingTable;
            }
        }
        internal bool ActAsSelfReferencingTable
        {
            get
            {
                return BaseActAsSelfReferencingTable;
            }
        }

        /// <summary>
        /// False only for a self-referencing table that has groups and uses the AllRows group mode;
        /// every other table, self-referencing or not, returns true.
        /// </summary>
        protected bool BaseActAsSelfReferencingTable
        {
            get
            {
                if (IsSelfReferencingTable)
                {
                    if (groups.Count > 0 && ((IJanusSelfReferencingSettings)selfReferencingSettings).HierarchicalGroupMode == HierarchicalGroupMode.AllRows)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// A "StoredFilters" change only regroups, and only when the table has groups; any other
        /// setting name forces a full Refresh(true). The name is matched exactly, case included.
        /// </summary>
        internal void OnSettingChanged(string name)
        {
            if (name ==  "StoredFilters")
            {
                if (groups.Count > 0 && DataSourceManager != null)
                {
                    DataSourceManager.RefreshGroup(this);
                }
            }
            else
            {
                if (DataSourceManager != null)
                {
                    DataSourceManager.Refresh(true);
                }
            }
        }

        /// <summary>
        /// A mode change asks for a full Refresh(true), unlike the display options above, which
        /// pass false.
        /// </summary>
        protected HierarchicalMode BaseHierarchicalMode
        {
            get { return hierarchicalMode; }
            set
            {
                if (!Enum.IsDefined(typeof(HierarchicalMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (hierarchicalMode != value)
                {
                    hierarchicalMode = value;
                    if (DataSourceManager != null)
                    {
                        DataSourceManager.Refresh(true);
                    }
                }
            }
        }

        /// <summary>
        /// The explicit IJanusTable members below only forward to the protected Base* members, so
        /// any validation and refresh rules live there.
        /// </summary>
        void IJanusTable.Initialize()
        {
            Initialize(string.Empty);
        }

        void IJanusTable.Initialize(string dataMember)
        {
            Initialize(dataMember);
        }


        IJanusChildTableCollection IJanusTable.ChildTables
        {
            get { return BaseChildTables; }
        }

        GroupMode IJanusTable.GroupMode
        {
            get
            {
                return BaseGroupMode;
            }
            set
            {
                BaseGroupMode = value;
            }
        }

        IJanusSortFieldCollection IJanusTable.SortFields
        {
            get
            {
                return BaseSortFields;
            }
        }

        IJanusGroupCollection IJanusTable.Groups
        {
            get
            {
                return BaseGroups;
            }
        }

        IJanusFieldCollection IJanusTable.Fields
        {
            get
            {
                return BaseFields;
            }
        }

        IJanusStoredFilterCollection IJanusTable.StoredFilters
        {
            get
            {
                return BaseStoredFilters;
            }
        }

        IJanusGroupTotalCollection IJanusTable.GroupTotals
        {
            get
            {
                return BaseGroupTotals;
            }
        }

        bool IJanusTable.FilterParentRows
        {
            get
            {
                return BaseFilterParentRows;
            }
            set
            {
                BaseFilterParentRows = value;
            }
        }

        string IJanusTable.Key
        {
            get
            {
                return BaseKey;
            }
            set
            {
                BaseKey = value;
            }
        }

        string IJanusTable.DataMember
        {
            get
            {
                return BaseDataMember;
            }
            set
            {
                BaseDataMember = value;
            }
        }

        string IJanusTable.TableCaption
        {
            get
            {
                return BaseTableCaption;
            }
            set
            {
                BaseTableCaption = value;
            }
        }

        InheritableBoolean IJanusTable.TotalRow
        {
            get
            {
                return BaseTotalRow;
            }
            set
            {
                BaseTotalRow = value;
            }
        }

        /// <summary>
        /// Null for a root table; auxiliary tables report their owner field's table.
        /// </summary>
        IJanusTable IJanusTable.ParentTable
        {
            get
            {
                return BaseParentTable;
            }
        }

        IJanusSelfReferencingSettings IJanusTable.SelfReferencingSettings
        {
            get
            {
                return BaseSelfReferencingSettings;
            }
        }

        bool IJanusTable.IsAuxiliaryTable
        {
            get
            {
                return BaseIsAuxiliaryTable;
            }
        }

        /// <summary>
        /// Also true when only a descendant's filter applies to parent rows.
        /// </summary>
        bool IJanusTable.IsFiltered
        {
            get
            {
                return this.BaseIsFiltered;
            }
        }

        bool IJanusTable.HasChildTables
        {
            get
            {
                return this.BaseHasChildTables;
            }
        }

        HierarchicalMode IJanusTable.HierarchicalMode
        {
            get
            {
                return BaseHierarchicalMode;
            }
            set
            {
                BaseHierarchicalMode = value;
            }
        }

        DataSourceManager IJanusTable.DataSourceManager
        {
            get
            {
                return this.DataSourceManager;
            }
            set
            {
                this.DataSourceManager = value;
            }
        }

        InheritableBoolean IJanusTable.DynamicFiltering
        {
            get
            {
                return BaseDynamicFiltering;
            }
            set
            {
                BaseDynamicFiltering = value;
            }
        }

        IJanusCondition IJanusTable.CreateCondition()
        {
            return CreateCondition();
        }

        InheritableBoolean IJanusTable.AllowChildTableGroups
        {
            get
            {
                return BaseAllowChildTableGroups;
            }
            set
            {
                BaseAllowChildTableGroups = value;
            }
        }

        IFilterCondition IJanusTable.FilterCondition
        {
            get { return BaseFilterCondition; }
            set { BaseFilterCondition = value; }
        }

        GroupTotals IJanusTable.GroupTotalRows
        {
            get { return BaseGroupTotalRows; }
            set { BaseGroupTotalRows = value; }
        }

        NewRowPosition IJanusTable.NewRowPosition
        {
            get { return BaseNewRowPosition; }
            set { BaseNewRowPosition = value; }
        }

        InheritableBoolean IJanusTable.AllowAddNew
        {
            get
            {
                return BaseAllowAddNew;
            }
            set
            {
                BaseAllowAddNew = value;
            }
        }

        string[] IJanusTable.DataKeyMembers
        {
            get
            {
                return BaseDataKeyMembers;
            }
            set
            {
                BaseDataKeyMembers = value;
            }
        }

        internal int CompareRows(JanusDataRow drx, JanusDataRow dry)
        {
            return CompareDataRows(drx, dry);
        }

        /// <summary>
        /// Null rows sort first and two nulls are equal; otherwise rows keep data-source order, so
        /// indexes 3 and 7 compare as -1.
        /// </summary>
        protected virtual int CompareDataRows(JanusDataRow drx, JanusDataRow dry)
        {
            if (drx == null)
            {
                if (dry == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            if (dry == null)
            {
                return 1;
            }

            return drx.DataHolder.DataRowIndex.CompareTo(dry.DataHolder.DataRowIndex);
        }

        /// <summary>
        /// Stored as given with no validation and no refresh.
        /// </summary>
        protected string[] BaseDataKeyMembers
        {
            get { return dataKeyMembers; }
            set
            {
                dataKeyMembers = value;
            }
        }

        /// <summary>
        /// Matches any field, bound or not, case-insensitively; an empty or null name returns null
        /// without scanning.
        /// </summary>
        internal JanusFieldBase GetFieldByDataMember(string name)
        {
            if (name == null || name.Length == 0)
            {
                return null;
            }

            foreach (IJanusField field in fieldCollection)
            {
                if (string.Compare(field.DataMember, name, true, CultureInfo.InvariantCulture) == 0)
                {
                    return (JanusFieldBase)field;
                }
            }
            return null;
        }

        /// <summary>
        /// Raised by NotifyFieldAdded and NotifyFieldRemoved after the field list has changed.
        /// </summary>
        event EventHandler IJanusTable.ColumnsChanged
        {
            add { fieldListChangedEvent += value; }
            remove { fieldListChangedEvent -= value; }
        }

        private void OnFieldListChanged(EventArgs e)
        {
            if (fieldListChangedEvent != null)
            {
                fieldListChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Raised by the filter setter before rows are re-filtered.
        /// </summary>
        event EventHandler IJanusTable.FilterConditionChanged
        {
            add { filterConditionChangedEvent += value; }
            remove { filterConditionChangedEvent -= value; }
        }

        private void FilterConditionChanged(EventArgs e)
        {
            if (filterConditionChangedEvent != null)
            {
                filterConditionChangedEvent(this, e);
            }
        }

        #region Members the rows and the data source manager call
        internal IJanusFieldCollection Fields
        {
            get { return fieldCollection; }
        }

        internal IJanusChildTableCollection ChildTables
        {
            get { return childTables; }
        }

        internal JanusTableBase ParentTable
        {
            get { return BaseParentTable; }
        }

        internal HierarchicalMode HierarchicalMode
        {
            get { return BaseHierarchicalMode; }
        }

        internal string[] DataKeyMembers
        {
            get { return BaseDataKeyMembers; }
        }

        internal IJanusSelfReferencingSettings SelfReferencingSettings
        {
            get { return selfReferencingSettings; }
        }

        internal IJanusTable JanusTable
        {
            get { return this; }
        }

        /// <summary>
        /// HasChildren and HasHierarchy return the same value as IJanusTable.HasChildTables.
        /// </summary>
        internal bool HasChildren
        {
            get { return BaseHasChildTables; }
        }

        internal bool HasHierarchy
        {
            get { return BaseHasChildTables; }
        }

        internal bool HasParentTable
        {
            get { return BaseParentTable != null; }
        }

        /// <summary>
        /// Root means no parent, so an auxiliary table is never a root.
        /// </summary>
        internal bool IsRootTable()
        {
            return BaseParentTable == null;
        }

        internal bool IsChildTable()
        {
            return BaseParentTable != null;
        }

        internal bool IsAuxiliaryTable
        {
            get { return BaseIsAuxiliaryTable; }
        }

        // The table's filter applies to its parent rows (as in BaseIsFiltered).
        internal bool IsEnabled
        {
            get { return BaseIsFiltered && isFilteredOnParents; }
        }

        internal bool IsLeafTable()
        {
            return !BaseHasChildTables;
        }

        // Rows of this table can hold rows of the given table: its own rows when self-referencing, else rows of its descendant tables.
        internal bool CanHoldTable(JanusTableBase table)
        {
            if (table == this)
            {
                // A table holds its own rows only when self-referencing; otherwise it holds only
                // rows of strict descendants.
                return IsSelfReferencingTable;
            }
            return IsParentTableOf(table);
        }

        // No on-demand setting exists, and a synchronized row must be built at once
        // (its sort values and its visibility under the filter), as the group rows are.
        internal bool EnableSynchronizeOnDemand()
        {
            return true;
        }

        // The child list of a row in a table whose self-referencing children sit in a list member of the row.
        internal JanusTableBase TypedList
        {
            get
            {
                if (HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                {
                    return this;
                }
                return null;
            }
        }

        /// <summary>
        /// Unwraps a JanusRow to its underlying data row, reads the ChildListMember named in the
        /// self-referencing settings from it, and converts that value with DataUtility.GetList; a
        /// null row gives null.
        /// </summary>
        internal IList GetList(object row)
        {
            JanusRow janusRow = row as JanusRow;
            object item = janusRow != null ? janusRow.DataRow : row;
            if (item == null)
            {
                return null;
            }
            return DataUtility.GetList(DataUtility.GetPropertyValue(item, null, ((IJanusSelfReferencingSettings)selfReferencingSettings).ChildListMember));
        }
        #endregion
    }
}
