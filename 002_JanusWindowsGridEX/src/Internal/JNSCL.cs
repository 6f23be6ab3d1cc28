/*
 * A sorted, duplicate-free list of objects. Add drops any value for which JNSBA.cas returns true.
 * Otherwise it finds the insert position with a recursive binary search and drops the value when
 * an equal item is already stored. Find does an iterative binary search over the same order. Every
 * comparison goes through Compare, which passes Comparer and IgnoreNull to JNSBA.a, so both should
 * be set before items are added: changing them later does not re-sort what is already stored.
 */
using System.Collections;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCL : CollectionBase
	{
		private IComparer comparer;
		private bool ignoreNull = false;

		internal JNSCL()
		{
		}

		#region Properties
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

		internal void Add(object value)
		{
			if (JNSBA.cas(value))
				return;

			int index = GetInsertIndex(value);

			// -1 means an item that compares equal is already present, so the value is dropped and
			// duplicates never enter the list.
			if (index > -1)
			{
				if (index == Count)
				{
					this.InnerList.Add(value);
					return;
				}
				this.InnerList.Insert(index, value);
			}
		}

        /// <summary>
        /// Returns the stored item that compares equal to value, or null; it relies on the list
        /// already being sorted by this same Compare.
        /// </summary>
        internal object Find(object value)
        {
            int first = 0;
            int last = Count - 1;
            while (first <= last)
            {
                int mid = first + (last - first) / 2;
                int result = Compare(value, this[mid]);
                if (result == 0)
                    return this[mid];
                if (result > 0)
                    first = mid + 1;
                else
                    last = mid - 1;
            }
            return null;
        }

        private int GetInsertIndex(object value)
		{
			if (Count == 0)
				return 0;

			return SearchInsertIndex(value, 0, Count -  1);
		}

		/// <summary>
		/// Returns the index at which value keeps the list sorted, or -1 if an equal item exists.
		/// Trace for [10,20,30] and value 25: the middle index 1 (20) compares lower, so the search
		/// recurses on (1,2); the two-element case compares 20, still lower, so it recurses on
		/// (2,2); 30 is greater, so the result is 2.
		/// </summary>
		private int SearchInsertIndex(object value, int first, int last)
		{
			int result;
			if (last <= first)
			{
				result = Compare(value, this[first]);
				if (result > 0)
					return first + 1;
				else if (result < 0)
					return first;
				return -1;
			}
			else if (last == first + 1)
			{
				result = Compare(value, this[first]);
				if (result > 0)
					return SearchInsertIndex(value, last, last);
				else if (result < 0)
					return first;
				return -1;
			}

			int index = first + (last - first) / 2;
			result = Compare(value, this[index]);
			// The recursion keeps index inside the range rather than using index+1, so the
			// one-element and two-element cases above settle the boundary.
			if (result > 0)
				return SearchInsertIndex(value, index, last);
			else if (result < 0)
				return SearchInsertIndex(value, first, index);

			return -1;
		}

		internal int Compare(object value1, object value2)
		{
            return JNSBA.a(value1, value2, comparer, ignoreNull);
        }

        internal bool IgnoreNull
        {
            get { return ignoreNull; }
            set { ignoreNull = value; }
        }
        #endregion

		#region Indexer

		public object this[int index] 
		{
			get
			{
				return InnerList[index];
			}
		}

		#endregion
	}
}
