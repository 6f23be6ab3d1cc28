using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	///<exclude/>
	/// <summary>
	/// Collection of objects kept sorted and without duplicates.
	/// </summary>
	internal class SortedUniqueList : CollectionBase
	{
		private IComparer comparer;
		private bool descending = false;
		#region " Constructors "
		internal SortedUniqueList() {}
		#endregion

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
		#region " Instance Methods "

		/// <summary>
		/// Add an object at correct place in sorted collection.
		/// Unique is added.  Duplicates are not inserted.
		/// </summary>
		/// <param name="item">The object to be inserted</param>
		internal void Add(object item)
		{
			if (JNSBB.bqm(item))
			{
				return;
			}
			int index = GetInsertIndex(item);
			if (-1 < index) 
			{
				// It is unique so we need to add it to the collection
				if (index == base.Count)
					base.InnerList.Add(item);
				else
					base.InnerList.Insert(index, item);
			}
		}

		internal object Find(object item)
		{
			int first = 0;
			int last = base.Count - 1;
			while (first <= last)
			{
				int middle = first + ((last - first) / 2);
				int result = Compare(item, this[middle]);
				if (result == 0)
				{
					return this[middle];
				}
				if (result > 0)
					first = middle + 1;
				else
					last = middle - 1;
			}
			return null;
		}

		private int GetInsertIndex(object item)
		{
			if (base.Count == 0)
			{
				return 0;
			}
			// Search base.InnerList(0).. base.InnerList(base.Count) for match
			return Search(item, 0, base.Count - 1);
		}
		
		private int Search(object item, int first, int last)
		{
			int result;
			if (last <= first)
			{
				result = Compare(item, this[first]);
				if (result > 0)
				{
					return (first + 1);
				}
				else if (result < 0)
				{
					return first;
				}
				else
				{
					// Found a match
					return -1;
				}
			}
			
		    if ((last == (first + 1)))
			{
				// Two elements left - check value of each
				result = Compare(item, this[first]);
				if (result > 0)
				{
					return Search(item, last, (last));
				}
				else if (result < 0)
				{
					return first;
				}
				else
				{
					// Found a match
					return -1;
				}
			}
			int middle = (first + ((last - first) / 2));
			result = Compare(item, this[middle]);
			if (result > 0)
			{
				return Search(item, middle, last);
			}
			else if (result < 0)
			{
				return (Search(item, first, middle));
			}
			else
			{
				// Found a match
				return -1;
			}
		}

		internal int Compare(object x, object y)
		{
			return JNSBB.a(x, y, comparer, descending);
		}
		#endregion
		
		internal bool Descending
		{
			get
			{
				return descending;
			}
			set
			{
				descending = value;
			}
		}
		#region " Class Members "

		/// <summary>
		/// Gets a specific object from the collection.
		/// </summary>
		/// <value>The object to be retrieved.</value>
		public object this[int index]
		{
			get
			{
				return (base.InnerList[index]);
			}
		}
		#endregion
	}
}
