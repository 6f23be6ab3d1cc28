/*
 * Exposes the timeline's items as a list whose contents live in the owning TimeLine's data
 * provider, not in a field of its own. Count, indexing and enumeration all read the provider's
 * non-grouped row manager, and each item is recovered from its row's tag. Adding gives an item a
 * new row and links it back to this collection, while removing deletes the row. Both go through
 * the owner's hooks, which can veto the change. Layout serialization writes the items as numbered
 * values and reads them back in the same order.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine;
using System.Drawing.Design;
using Janus.Data;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a TimeItem collection in a TimeLine control.
	/// </summary>
	public class TimeLineItemCollection : IList, ICollection, IEnumerable, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// The TimeLine whose DataProvider holds every row backing these items; it is assigned only
		/// by the constructor.
		/// </summary>
		private TimeLine owner;

		#region IXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
                return "TimeLineItem";
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int i = 0;
            // Values are named TimeLineItem0, TimeLineItem1 and so on; the loop stops at the first
            // missing number, so a gap drops every later item.
            PropertyValue pv = info ["TimeLineItem" + i];
			while (pv != null)
			{
                TimeLineItem item = new TimeLineItem();
				// The row is created before the layout is read, and the back-reference is set
				// before DeserializeObject; the owner's adding hooks are not called on this path.
				item.dataRow = owner.DataProvider.RootRow.NewRow;
				owner.ReadLayout(item, pv.GetLayoutReader ());
				item.itemCollection = this;				
				pv.DeserializeObject(item);
				i ++;
                pv = info["TimeLineItem" + i];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Rows are numbered from zero in non-grouped order, matching the names Deserialize
			// reads back.
			JanusRowCollection itemRows = owner.DataProvider.NonGroupedRootRow.Rows;
			int i = 0;
			foreach (JanusRow row in itemRows)
			{
                TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(row);
                info.AddValue("TimeLineItem" + i, item);
				i++;
			}
		}

		#endregion
		#region Construction and Destruction Functtions

		internal TimeLineItemCollection(TimeLine timeLine)
		{
			owner = timeLine;
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Adds the specified TimeLineItem in the TimeLine collection.
		/// </summary>
        public void Add(TimeLineItem item)
		{
			// An item can belong to one collection at a time; both cases throw
			// InvalidOperationException before any row is created.
			if (item.itemCollection != null)
			{
				string msg = "";
				if (item.itemCollection == this)
				{
					msg = "This TimeLineItem is already inside this collection.";
				}
				else
				{
					msg = "This TimeLineItem is inside another collection. The object must be removed first.";
				}
				throw new InvalidOperationException(msg);
			}

			item.dataRow = owner.DataProvider.RootRow.NewRow;
			// The new row stays in edit mode while the owner is asked; a veto cancels the edit and
			// clears the row, leaving the item unattached so it can be offered again.
			item.dataRow.BeginEdit();

			if (!OnTimeLineItemInserting(item))
			{
				item.dataRow.CancelEdit();
				item.dataRow = null;
				return;
			}

			owner.RefreshItem(item);
			// The back-reference is set only after the veto check and RefreshItem, so Contains
			// reports true only for accepted items.
			item.itemCollection = this;
			OnTimeLineItemInserted(item);
		}

		/// <summary>
		/// Search for an item index in the collection.
		/// </summary>
		/// <param name="item">The item to look for.</param>
		/// <returns>Returns the index of the specified item</returns>
        public int IndexOf(TimeLineItem item)
		{
			JanusRowManager manager = owner.DataProvider.NonGroupedRowManager;
			// Linear scan comparing by reference; returns -1 when no row's tag holds the item.
			for (int i = 0; i < manager.Count; i++)
			{
				JanusDataRow dRow = manager[i] as JanusDataRow;
				TimeLineDataProvider.GetTimeLineItem(dRow);
				ItemTag tag = (ItemTag) dRow.DataHolder.Tag;
				if (tag.item == item) 
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Copies the items to an ICollection.
		/// </summary>
		/// <param name="array">Target collection.</param>
		/// <param name="index">First index of the source collection to be copied in the target collection.</param>
		public void CopyTo(Array array, int index)
		{
			// The target needs room for Count elements starting at index; item i lands at index +
			// i.
			for (int i = 0; i < Count; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}
		#endregion
        #region IList Members
        /// <summary>
        /// Returns this typed as IList so Clear goes through the explicit interface members.
        /// </summary>
        private IList List
        {
            get
            {
                return this;
            }
        }

        private bool OnTimeLineItemInserting(TimeLineItem item)
		{
			// Without an owner nothing can veto, so the change proceeds.
			if (owner == null)
				return true;
            return owner.OnAddingItem(item);
		}

        private bool OnTimeLineItemRemoving(TimeLineItem item)
		{
			if (owner == null)
				return true;
            return owner.OnRemovingItem(item);
		}

        private void OnTimeLineItemInserted(TimeLineItem item)
		{
			if (owner != null)
                owner.OnItemAdding(item);
		}

        private void OnTimeLineItemRemoved(TimeLineItem item)
		{
			if (owner != null)
                owner.OnItemRemoved(item);
		}
        internal ArrayList GetItemsInRange(DateRange range)
        {
            // Forces the control to be created before the items are read.
            if (!owner.Created)
                owner.CreateControl();
            ArrayList ar = new ArrayList();
            // The overlap test includes both ends: for a range from 10:00 to 11:00, an item from
            // 9:00 to 10:00 is kept because its end equals the range start.
            foreach (TimeLineItem ti in this)
                if ((ti.EndTime >= range.Start) && (ti.StartTime <= range.End))
                    ar.Add(ti);
            TimeLineItemComparer af = new TimeLineItemComparer();
            ar.Sort(af);
            return ar;
        }


		/// <summary>
		/// Removes all items from the TimeLine collection.
		/// </summary>
		public void Clear()
		{
			// When a removal shrinks the list, the next item shifts into slot i, so i is stepped
			// back; with three items and no veto, i stays at 0 until the list is empty. A vetoed
			// item leaves Count unchanged, so the loop moves past it and that item remains.
			for (int i = 0; i < List.Count; i++)
			{
                TimeLineItem item = (TimeLineItem)List[i];
				int count = List.Count;
				Remove(item);
				if (List.Count < count)
					i--;
			}
		}

        /// <summary>
		/// Removes the specified TimeLineItem from the TimeLine control collection.
		/// </summary>
        public void Remove(TimeLineItem item)
		{
			// Items outside this collection, or without a row, are ignored without an exception.
			if (item.itemCollection == this)
			{
				if (item.dataRow != null)
				{
					if (!OnTimeLineItemRemoving(item))
					{
						return;
					}
					item.dataRow.Delete();
					OnTimeLineItemRemoved(item);
				}
			}
		}
		/// <summary>
		/// Removes the item at the specified index in the TimeLine control collection.
		/// </summary>
		/// <param name="index">Index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			// The index is resolved through the indexer, so it refers to the provider's
			// non-grouped row order.
			Remove(this[index]);
		}
		/// <summary>
		/// Determines if an item is inside this TimeLine control collection.
		/// </summary>
        public bool Contains(TimeLineItem item)
		{
			// Relies only on the item's back-reference, unlike IList.Contains, which scans the
			// rows.
			if (item.itemCollection == this)
			{
				return true;
			}
			return false;
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// Gets the timelin parent control.
		/// </summary>
		public TimeLine TimeLine
		{
			get
			{
				return owner;
			}
		}

        /// <summary>
        /// Get a TimeLineItem using its index.
        /// </summary>
        public TimeLineItem this[int index]
        {
            get
            {
                // Positions follow the provider's non-grouped row manager, so they can shift as
                // rows are added or removed.
                return TimeLineDataProvider.GetTimeLineItem(owner.DataProvider.NonGroupedRowManager[index]);
            }
        }
        /// <summary>
        /// Get a TimeLineItem using its key.
        /// </summary>
        public TimeLineItem this[string key]
        {
            get
            {
                // Case-insensitive, invariant-culture match on Key; the first match wins, and a
                // missing key throws.
                for (int i = 0; i < this.Count; i++)
                {
                    TimeLineItem ti = this[i];
                    if (string.Compare(ti.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        return ti;
                }
                throw new ArgumentOutOfRangeException("The TimeLineItem with \"" + key + "\" does not exists in this collection");
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
		public int Count
		{
			get
			{
				return owner.DataProvider.NonGroupedRowManager.Count;
			}
		}
		#endregion
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // Order comes from the data provider, so placing an item at a position is refused
                // here and in Insert.
                throw new NotSupportedException();
            }
        }
        bool IList.IsReadOnly
        {
            get
            {
                return false;
            }
        }
        int IList.Add(object item)
        {
            Add((TimeLineItem)item);
            // The returned index comes from a fresh scan after Add.
            return IndexOf((TimeLineItem)item);
        }
        bool IList.Contains(object item)
        {
            foreach (JanusDataRow dRow in owner.DataProvider.NonGroupedRowManager)
            {
                TimeLineDataProvider.GetTimeLineItem(dRow);
                ItemTag tag = (ItemTag)dRow.DataHolder.Tag;
                if (tag.item == item)
                    return true;
            }
            return false;
        }
        int IList.IndexOf(object item)
        {
            return IndexOf((TimeLineItem)item);
        }
        void IList.Insert(int index, object item)
        {
            throw new NotSupportedException();
        }
        void IList.Remove(object item)
        {
            // Objects of other types are ignored.
            if (item is TimeLineItem)
            {
                Remove((TimeLineItem)item);
            }
        }
        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }
        object ICollection.SyncRoot
        {
            get
            {
                // Locking is delegated to the provider's non-grouped root row.
                return ((ICollection)owner.DataProvider.NonGroupedRootRow).SyncRoot;
            }
        }
        bool ICollection.IsSynchronized
        {
            get
            {
                return ((ICollection)owner.DataProvider.NonGroupedRootRow).IsSynchronized;
            }
        }
        public IEnumerator GetEnumerator()
        {
            // Items are copied into a snapshot list first, so removing items while enumerating
            // does not disturb the loop; with no row manager the enumeration is empty.
            ArrayList ar = new ArrayList();
            if (owner.DataProvider.NonGroupedRowManager == null)
                return ar.GetEnumerator();
            foreach (JanusDataRow dRow in owner.DataProvider.NonGroupedRowManager)
            {
                TimeLineDataProvider.GetTimeLineItem(dRow);
                ItemTag tag = (ItemTag)dRow.DataHolder.Tag;
                ar.Add(tag.item);
            }
            return ar.GetEnumerator();
        }
	}
    /// <summary>
    /// Orders items by start for GetItemsInRange.
    /// </summary>
    internal class TimeLineItemComparer : IComparer
    {
        internal TimeLineItemComparer()
        {
        }
        public int Compare(object x, object y)
        {
 			// A null on either side, or the same object twice, counts as equal.
 			if (x == null || y == null)
                return 0;
            if (x == y)
                return 0;

            TimeLineItem tix = (TimeLineItem)x;
            TimeLineItem tiy = (TimeLineItem)y;
            int result;
            // Comparing the date and then the time of day orders by full start time. At equal
            // starts the longer item comes first because the duration comparison is negated: with
            // durations of 2 h and 1 h, the 2 h item sorts earlier. Text, then Index, break any
            // remaining tie.
            result = tix.StartTime.Date.CompareTo(tiy.StartTime.Date);
            if (result == 0)
            {
                result = tix.StartTime.TimeOfDay.CompareTo(tiy.StartTime.TimeOfDay);
                if (result == 0)
                    result = -tix.Duration.CompareTo(tiy.Duration);
                if (result == 0)
                    result = tix.Text.CompareTo(tiy.Text);
                if (result == 0)
                    result = tix.Index.CompareTo(tiy.Index);
            }
            return result;
        }
    }

}
