/*
 * Keeps distinct non-null values in ascending order under DataUtility.Compare, using the list's
 * culture, optional comparer and IgnoreCase without type coercion. Add finds an insertion point by
 * binary search and drops null, DBNull and values that compare equal to one already stored. Find
 * uses the same ordering to return the stored equal element. Changing Comparer or IgnoreCase does
 * not re-sort existing items.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Janus.Data
{
    internal class SortedValueList : CollectionBase
    {
        private CultureInfo culture;
        private IComparer comparer;
        private bool ignoreCase;

        internal SortedValueList(CultureInfo cultureInfo)
        {
            this.culture = cultureInfo;
        }

        internal IComparer Comparer
        {
            get
            {
                return this.comparer;
            }
            set
            {
                this.comparer = value;
            }
        }

        internal void Add(object value)
        {
            if (DataUtility.IsNull(value))
                return;
            int index = this.GetInsertIndex(value);
            // Search returns -1 when an equal value is already present, so duplicates are dropped.
            if (index > -1)
            {
                if (index == base.Count)
                {
                    base.InnerList.Add(value);
                }
                else
                {
                    base.InnerList.Insert(index, value);
                }
            }
        }

        /// <summary>
        /// Binary search; it returns the stored element that compares equal, which may differ from
        /// the argument in case when IgnoreCase is on, or null if none does.
        /// </summary>
        internal object Find(object value)
        {
            int low = 0;
            int high = base.Count - 1;
            while (low <= high)
            {
                int middle = low + ((high - low) / 2);
                int result = this.Compare(value, this[middle]);
                if (result == 0)
                    return this[middle];
                if (result > 0)
                    low = middle + 1;
                else
                    high = middle - 1;
            }
            return null;
        }

        private int GetInsertIndex(object value)
        {
            if (base.Count == 0)
                return 0;
            return this.Search(value, 0, base.Count - 1);
        }

        /// <summary>
        /// Narrows the range recursively and keeps middle inside it. For [1,3,5] and 4: middle 3 is
        /// smaller, so the range becomes 1..2. That compares 4 with 3 and moves to 2..2, where 5 is
        /// larger. The result is index 2, giving [1,3,4,5].
        /// </summary>
        private int Search(object value, int low, int high)
        {
            int result;
            if (high <= low)
            {
                result = this.Compare(value, this[low]);
                if (result > 0)
                    return low + 1;
                else if (result < 0)
                    return low;
                return -1;
            }
            else if (high == low + 1)
            {
                result = this.Compare(value, this[low]);
                if (result > 0)
                    return this.Search(value, high, high);
                if (result < 0)
                    return low;
                return -1;
            }
            else
            {
                int middle = low + ((high - low) / 2);
                result = this.Compare(value, this[middle]);
                if (result > 0)
                    return this.Search(value, middle, high);
                else if (result < 0)
                    return this.Search(value, low, middle);
                return -1;
            }
        }

        internal int Compare(object x, object y)
        {
            return DataUtility.Compare(this.culture, x, y, this.comparer, this.ignoreCase, false);
        }

        internal bool IgnoreCase
        {
            get
            {
                return this.ignoreCase;
            }
            set
            {
                this.ignoreCase = value;
            }
        }

        /// <summary>
        /// Read-only access; items are only inserted through Add so the order is kept.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return this.InnerList[index];
            }
        }
    }
}
