/*
 * Collection of a Schedule's stored filters that keeps each filter's owner and Index in step with
 * its membership and saves itself in Janus XML layouts. Adds go through CollectionBase hooks:
 * OnInsert rejects non-filters and filters already attached, and OnInsertComplete links the filter
 * to this collection. Removal and Clear detach filters and reset their Index to -1. They also
 * clear the Schedule's FilterCondition when it is a removed filter marked FilterOwner. Lookup by
 * key ignores case.
 */
using System.Collections.Generic;
using System;

namespace Janus.Windows.Schedule
{
    public class ScheduleStoredFilterCollection : System.Collections.CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
    {
        #region Internal members

		internal Schedule sw;

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "ScheduleStoredFilters"; }
        }

        /// <summary>
        /// Reads entries named ScheduleStoredFilters0, ScheduleStoredFilters1 and so on until the
        /// first missing number. Each filter is added before its values are read, so it is already
        /// owned and indexed while it deserializes.
        /// </summary>
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {            
            int i = 0;
            Janus.Windows.Common.Layouts.PropertyValue pv = info["ScheduleStoredFilters" + i];
            while (pv != null)
            {
                ScheduleStoredFilter savedFilter = new ScheduleStoredFilter();
                this.List.Add(savedFilter);
                i++;
				pv.DeserializeObject(savedFilter);
                pv = info["ScheduleStoredFilters" + i];
            }            
        }

        /// <summary>
        /// Writes entries under the same numbered names that Deserialize expects, in collection
        /// order.
        /// </summary>
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
        {
            int i = 0;
            foreach (ScheduleStoredFilter filter in this)
            {
                info.AddValue("ScheduleStoredFilters" + i, filter);
                i ++;
            }                        
        }

        internal ScheduleStoredFilterCollection(Schedule schedule)
        {
            this.sw = schedule;
        }

        public Schedule Schedule
        {
            get { return sw; }
        }

        #endregion

        #region Public Properties

        public int IndexOf(ScheduleStoredFilter storedFilter)
        {
            return this.List.IndexOf(storedFilter);
        }

        public void Add(ScheduleStoredFilter storedFilter)
        {
            this.List.Add(storedFilter);
        }

        public void AddRange(ScheduleStoredFilter[] storedFilters)
        {
            foreach (ScheduleStoredFilter storedFilter in storedFilters)
                this.List.Add(storedFilter);
        }

        public void Remove(ScheduleStoredFilter storedFilter)
        {
            this.List.Remove(storedFilter);
        }

        public ScheduleStoredFilter this[int index]
        {
            get { return  (ScheduleStoredFilter) this.List[index]; }
        }

        public bool Contains(ScheduleStoredFilter storedFilter)
        {
            return List.Contains(storedFilter);
        }

        public bool Contains(string storedFilterKey)
        {
            foreach (ScheduleStoredFilter storedFilter in this)
            {
                // The key comparison ignores case, so "A" and "a" match the same filter.
                if (String.Compare(storedFilter.Key, storedFilterKey, true) == 0)
                    return true;
            }
            return false;
        }

        public ScheduleStoredFilter this[string key]
        {
            get
            {
                foreach (ScheduleStoredFilter storedFilter in this)
                {
                    if (String.Compare(storedFilter.Key, key, true) == 0)
                        return storedFilter;
                }
                // When no key matches, an ArgumentOutOfRangeException is thrown rather than null
                // being returned.
                throw new ArgumentOutOfRangeException("Unable to find TableStoredFilter instance with Key =" + key + " in this collection. Please note that the Key property is case-sensitive.");
            }
        }
        #endregion

        #region Protected members overrides

        protected override void OnInsert(int index, object value)
        {
            if (!(value is ScheduleStoredFilter))
                throw new ArgumentException();

            // A filter whose Schedule is already set counts as belonging to a collection and
            // cannot be added again, here or elsewhere.
            if (((ScheduleStoredFilter) value).Schedule != null)
                throw new InvalidOperationException("A filter object cannot be added to more than ScheduleStoredFilterCollection");
        }

        /// <summary>
        /// Index is taken as the last position, which matches an item appended by Add or AddRange.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((ScheduleStoredFilter) value).owner = this;
            ((ScheduleStoredFilter) value).Index = this.List.Count - 1;
        }

        protected override void OnClear()
        {
            bool setFilterConditionToNull = false;
            // OnClear runs before the items are removed, so the loop still sees every filter. The
            // FilterCondition is reset once, after all filters are detached.
            foreach (ScheduleStoredFilter storedFilter in this)
            {
                if (storedFilter.FilterOwner && this.Schedule.FilterCondition == storedFilter)
                    setFilterConditionToNull = true;
                storedFilter.owner = null;
                storedFilter.Index = -1;
            }
            if (setFilterConditionToNull)
                this.Schedule.FilterCondition = null;
        }


        protected override void OnRemoveComplete(int index, object value)
        {
            ScheduleStoredFilter storedFilter = (ScheduleStoredFilter) value;
            if (storedFilter.FilterOwner && this.Schedule.FilterCondition == storedFilter)
                this.Schedule.FilterCondition = null;
            storedFilter.owner = null;
            storedFilter.Index = -1;
            // Later filters shift down one place, so all indices are renumbered; removing the
            // filter at 1 of 3 turns the old index 2 into 1.
            SetIndices();          
        }

        #endregion        

        private void SetIndices()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Index = i;
            }
        }
  	}
}
