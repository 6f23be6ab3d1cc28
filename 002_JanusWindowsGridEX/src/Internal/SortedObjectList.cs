/*
 * Keeps objects in ascending order in CollectionBase's inner list, comparing them with Janusu.b
 * under the optional Comparer and the IgnoreCase setting. AddSorted finds a slot by recursive
 * binary search and inserts there, skipping items that compare equal to a probed element. Find
 * runs an iterative binary search over the same order. Order holds only while items are added
 * through AddSorted and the comparison settings stay unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Janus.Windows.GridEX.Internal
{
    internal class SortedObjectList : CollectionBase
    {
        private IComparer comparer;
        private bool ignoreCase;

        internal IComparer Comparer
        {
            get
            {
                return comparer;
            }
            set
            {
                comparer = value;
            }
        }


        internal void AddSorted(object item)
        {
            // Items for which Janusu.b(item) is true are dropped silently.
            if (Janusu.b(item))
            {
                return;
            }
            int num = FindInsertIndex(item);
            // -1 marks an equal item, which is skipped; an index equal to Count appends at the
            // end.
            if (num > -1)
            {
                if (num == base.Count)
                {
                    base.InnerList.Add(item);
                }
                else
                {
                    base.InnerList.Insert(num, item);
                }
            }
        }

        /// <summary>
        /// Returns the stored element that compares equal to item, or null. An empty list skips the
        /// loop.
        /// </summary>
        internal object Find(object item)
        {
            int low = 0;
            int high = base.Count - 1;
            while (low <= high)
            {
                int mid = low + (high - low) / 2;
                int num = Compare(item, this[mid]);
                if (num == 0)
                {
                    return this[mid];
                }
                if (num > 0)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return null;
        }

        private int FindInsertIndex(object item)
        {
            if (base.Count == 0)
            {
                return 0;
            }
            return FindInsertIndex(item, 0, base.Count - 1);
        }

        /// <summary>
        /// Narrows [low, high] until one or two elements remain, then decides against them. For
        /// example, in [10,20,30], 25 goes to (1,2), then to (2,2), and returns 2, giving
        /// [10,20,25,30]. Inserting 20 returns -1.
        /// </summary>
        private int FindInsertIndex(object item, int low, int high)
        {
            int num;
            if (high <= low)
            {
                num = Compare(item, this[low]);
                if (num > 0)
                {
                    return low + 1;
                }
                if (num < 0)
                {
                    return low;
                }
                return -1;
            }
            else
            {
                if (high == low + 1)
                {
                    num = Compare(item, this[low]);
                    if (num > 0)
                    {
                        return FindInsertIndex(item, high, high);
                    }
                    if (num < 0)
                    {
                        return low;
                    }
                    return -1;
                }
                else
                {
                    int num2 = low + (high - low) / 2;
                    num = Compare(item, this[num2]);
                    if (num > 0)
                    {
                        return FindInsertIndex(item, num2, high);
                    }
                    if (num < 0)
                    {
                        return FindInsertIndex(item, low, num2);
                    }
                    return -1;
                }
            }
        }

        internal int Compare(object x, object y)
        {
            return Janusu.b(x, y, comparer, ignoreCase);
        }

        internal bool IgnoreCase
        {
            get
            {
                return ignoreCase;
            }
            set
            {
                ignoreCase = value;
            }
        }

        /// <summary>
        /// Read-only; items enter only through AddSorted, which keeps them in order.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return base.InnerList[index];
            }
        }
    }
}
