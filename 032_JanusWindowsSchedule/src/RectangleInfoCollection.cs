/*
 * Wraps an ArrayList as a RectangleInfo-only collection. Add, Clear and the typed indexer are the
 * ways to fill and read it. The ICollection members pass straight through to the list. Sort orders
 * the items by Index through RectangleInfoComparer.
 */
using System;
using System.Collections;

namespace Janus.Windows.Schedule
{
    internal class RectangleInfoCollection : ICollection
    {
        private ArrayList rectangles;

        internal RectangleInfoCollection()
            : base()
        {
            rectangles = new ArrayList();
        }

        public void Add(RectangleInfo rect)
        {
            rectangles.Add(rect);
        }

        public void Clear()
        {
            rectangles.Clear();
        }

        public Int32 Count
        {
            get { return rectangles.Count; }
        }

        public void CopyTo(Array array, Int32 index)
        {
            rectangles.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return rectangles.GetEnumerator();
        }

        public Object SyncRoot
        {
            get { return rectangles.SyncRoot; }
        }

        public Boolean IsReadOnly
        {
            get { return rectangles.IsReadOnly; }
        }

        public Boolean IsSynchronized
        {
            get { return rectangles.IsSynchronized; }
        }

        public RectangleInfo this[Int32 index]
        {
            // The stored item is cast back to RectangleInfo. An index outside 0..Count-1 throws
            // from the ArrayList.
            get { return (RectangleInfo)rectangles[index]; }
        }

        public void Sort()
        {
            RectangleInfoComparer comp = new RectangleInfoComparer();
            // ArrayList.Sort is not stable, so rectangles with equal Index values may change their
            // relative order.
            rectangles.Sort(comp);
        }
    }
}
