/*
 * Describes one pivot grouping by field, sort order and group interval, and reports property
 * changes to the owner of its collection. Field and SortOrder notify only after the new value is
 * stored; GroupInterval first asks the owner, which can cancel silently or by throwing. With the
 * pivot manager as owner, every change continues and then rebuilds the root table groups.
 */
using System;

namespace Janus.Data.Pivot
{
    public class JanusPivotGroup : JanusCollectionElement
    {
        JanusFieldBase field;
        GroupInterval groupInterval;
        SortOrder sortOrder;
        /// <summary>
        /// Used by the value collection to create its comparer; it is not assigned in this class.
        /// </summary>
        internal JanusGroupBase group;

        /// <summary>
        /// Defaults to ascending order and the default interval.
        /// </summary>
        public JanusPivotGroup(JanusFieldBase field)
            : this(field, SortOrder.Ascending, GroupInterval.Default)
        {
        }
        public JanusPivotGroup(JanusFieldBase field, SortOrder sortOrder)
            : this(field, sortOrder, GroupInterval.Default)
        {
        }

        public JanusPivotGroup(JanusFieldBase field, SortOrder sortOrder, GroupInterval groupInterval)
        {
            this.field = field;
            this.sortOrder = sortOrder;
            this.groupInterval = groupInterval;
        }

        public JanusFieldBase Field
        {
            get
            {
                return field;
            }
            set
            {
                // No validation here, so a null field is accepted and still notifies the owner.
                if (this.field != value)
                {
                    this.field = value;
                    this.OnPropertyChange();
                }
            }
        }
        public SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                // The range check runs before the equality check, so an undefined value such as
                // (SortOrder)99 throws even though it would differ from the current one.
                if (!Enum.IsDefined(typeof(SortOrder), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.sortOrder != value)
                {
                    this.sortOrder = value;
                    this.OnPropertyChange();
                }
            }
        }
        public GroupInterval GroupInterval
        {
            get
            {
                return groupInterval;
            }
            set
            {
                if (!Enum.IsDefined(typeof(GroupInterval), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                // Unlike the other setters, this one consults the owner before changing.
                if (this.groupInterval != value)
                {
                    // Can throw an exception
                    if (!this.OnPropertyChanging())
                    {
                        // Cancel
                        return;
                    }
                    // Reached only when OnPropertyChanging returned true, so a silent cancel
                    // leaves the old interval in place.
                    this.groupInterval = value;
                    this.OnPropertyChange();
                }
            }
        }

        /// <summary>
        /// Called from within property setter when the value of a property needs to change.
        /// </summary>
        /// <returns>True if changing operation should continue, false if should be cancelled.</returns>
        protected virtual bool OnPropertyChanging()
        {
            // A group outside any collection has no owner and always proceeds.
            if (CollectionOwner != null)
            {
                CollectionChangingAction action =
                    CollectionOwner.OnCollectionChanging(this.GetParentCollection(), CollectionChangeType.ItemChange, this);
                switch (action)
                {
                    case CollectionChangingAction.Cancel:
                        // Cancel aborts the setter with an exception before anything is stored.
                        throw new InvalidOperationException();
                    case CollectionChangingAction.CancelNoError:
                        // CancelNoError makes the setter return quietly without changing the
                        // value.
                        return false;
                    default:
                        // Continue and any other action let the change go ahead.
                        return true;
                }
            }
            else
                return true;
        }
        /// <summary>
        /// Called from within property setter after the value of a property is updated.
        /// </summary>
        protected virtual void OnPropertyChange()
        {
            if (CollectionOwner != null)
            {
                // Reports the change as ItemChange; the pivot manager reacts by rebuilding the
                // root table groups.
                CollectionOwner.OnCollectionChanged(this.GetParentCollection(), CollectionChangeType.ItemChange, this);
            }
        }
    }

}
