using System;
using System.Collections;
using Janus.Windows.TimeLine.Data;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Defines a collection of selected items.
    /// </summary>
    public class TimeLineSelectedItemCollection : ICollection
    {
        private ArrayList arrayList;
        internal TimeLine TimeLine;

        // Set while the collection itself changes the Selected state of its elements.
        internal bool updating;

        internal TimeLineSelectedItemCollection(TimeLine timeLine)
        {
            arrayList = new ArrayList();
            TimeLine = timeLine;
        }

        /// <summary>
        /// Determines whether an element is in the collection.
        /// </summary>
        /// <param name="item">The object to locate. The value can be a null reference (Nothing in Visual Basic).</param>
        /// <returns>true if item is found in the collection; otherwise, false..</returns>
        public bool Contains(ITimeLineObject item)
        {
            return arrayList.Contains(item);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        public void Clear()
        {
            if (arrayList.Count > 0)
            {
                updating = true;
                foreach (ITimeLineObject boxedItem in arrayList)
                {
                    boxedItem.Selected = false;
                }
                updating = false;
                arrayList.Clear();
                OnItemsChanged();
            }
        }

        private void OnItemsChanged()
        {
            TimeLine.Invalidate();
            TimeLine.OnSelectedItemCollectionChanged();
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection. The value can be null.</param>
        public void Remove(ITimeLineObject item)
        {
            if (arrayList.Contains(item))
            {
                updating = true;
                item.Selected = false;
                updating = false;
                arrayList.Remove(item);
                OnItemsChanged();
            }
        }

        /// <summary>
        /// Returns the element at the specified index.
        /// </summary>
        /// <param name="index">An <see cref="int"/> with the item index.</param>
        /// <returns>A <see cref="ITimeLineObject"/> object.</returns>
        public ITimeLineObject this[int index]
        {
            get
            {
                return (ITimeLineObject)arrayList[index];
            }
        }

        /// <summary>
        /// Returns the element with the specified key.
        /// </summary>
        /// <param name="key">A <see cref="string"/> containig the element key.</param>
        /// <returns>The element <see cref="ITimeLineObject"/> with the specified key value.</returns>
        public ITimeLineObject this[string key]
        {
            get
            {
                foreach (TimeLineItem item in arrayList)
                {
                    if (item.Key == key) return item;
                }
                throw new ArgumentOutOfRangeException(global::a.apr("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + global::a.apr("ᒐᒉᓔᓎᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
            }
        }

        /// <summary>
        /// Adds an item to collection.
        /// </summary>
        /// <param name="item">An <see cref="ITimeLineObject"/> object.</param>
        public void Add(ITimeLineObject item)
        {
            if (!arrayList.Contains(item))
            {
                updating = true;
                item.Selected = true;
                updating = false;
                arrayList.Add(item);
                OnItemsChanged();
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return arrayList.Count;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return arrayList.SyncRoot;

            }
        }

        /// <summary>
        /// Copies the elements of the collection to an array, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the System.Collections.ICollection. The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            arrayList.CopyTo(array, index);
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator"/> value.</returns>
        public IEnumerator GetEnumerator()
        {
            return arrayList.GetEnumerator();
        }

        /// <summary>
        /// Represents a read-only collection.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return arrayList.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return arrayList.IsSynchronized;
            }
        }
    }
}
