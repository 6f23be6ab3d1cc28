/*
 * Owns the aggregate values and the column and row group collections, and is their collection
 * owner, so it is told of their changes. A change to either group collection rebuilds the bound
 * root table's groups from the column groups alone, with data binding suspended during the
 * rebuild. It never vetoes a change.
 */
namespace Janus.Data.Pivot
{
    public class JanusPivotManager : ICollectionOwner
    {
        DataSourceManager owner;
        JanusAggregateEntryCollection values;
        JanusPivotGroupCollection columnGroups, rowGroups;

        public JanusPivotManager(DataSourceManager owner)
        {
            this.owner = owner;
            // Each collection gets this manager as owner, which routes its change notifications
            // back into the ICollectionOwner methods below.
            this.values = new JanusAggregateEntryCollection(this);
            this.columnGroups = new JanusPivotGroupCollection(this);
            this.rowGroups = new JanusPivotGroupCollection(this);

        }
        public JanusPivotGroupCollection ColumnGroups
        {
            get
            {
                return columnGroups;
            }
        }
        public JanusPivotGroupCollection RowGroups
        {
            get
            {
                return rowGroups;
            }
        }
        public JanusAggregateEntryCollection Values
        {
            get
            {
                return values;
            }
        }
        public DataSourceManager DataSourceManager
        {
            get
            {
                return owner;
            }
        }

        /// <summary>
        /// Does nothing without a data source manager or root table; otherwise replaces every root
        /// table group, so the table's grouping always mirrors columnGroups in order.
        /// </summary>
        void RefreshRootTableGroups()
        {
            if (this.DataSourceManager != null && this.DataSourceManager.RootTable != null)
            {
                // Binding is suspended before Clear and resumed after the last Add, so the
                // intermediate states are not applied one by one.
                this.DataSourceManager.SuspendDataBinding();
                this.DataSourceManager.RootTable.Groups.Clear();
                IJanusGroup group;
                foreach (JanusPivotGroup pivotGroup in this.columnGroups)
                {
                    // Only column groups are added; a row group change runs this refresh but adds
                    // nothing of its own.
                    group = DataSourceManager.RootTable.Groups.Add(pivotGroup.Field, pivotGroup.SortOrder);
                    group.GroupInterval = pivotGroup.GroupInterval;
                }
                this.DataSourceManager.ResumeDataBinding();
            }
        }
        CollectionChangingAction ICollectionOwner.OnCollectionChanging(JanusCollectionBase collection, CollectionChangeType change, object item)
        {
            // Always continuing means a pivot group's OnPropertyChanging returns true and never
            // cancels.
            return CollectionChangingAction.Continue;
        }

        void ICollectionOwner.OnCollectionChanged(object collection, CollectionChangeType change, object item)
        {
            // Changes to Values do not regroup the root table.
            if (collection == columnGroups || collection == rowGroups)
            {
                RefreshRootTableGroups();
            }
        }
    }

}
