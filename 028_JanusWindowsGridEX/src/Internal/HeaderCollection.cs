/*
 * Keeps an ordered list of Janusad headers, stacks them vertically and records their total height
 * and how many of them count as visible. TotalHeight and VisibleCount change only when Layout
 * runs, so Add, Insert and Clear leave them stale until the next Layout call. Clear calls a(null)
 * on every column in each header's acv list and empties that list before dropping the headers.
 */
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
    internal class HeaderCollection : IEnumerable
    {
        private ArrayList list;
        private int totalHeight;
        private int visibleCount;

        #region Properties

        internal int Count
        {
            get
            {
                return list.Count;
            }
        }

        internal Janusad this[int index]
        {
            get
            {
                return (Janusad)list[index];
            }
        }

        internal void Add(Janusad header)
        {
            this.list.Add(header);
        }

        internal void AddFirst(Janusad header)
        {
            this.Insert(0, header);
        }

        internal void Insert(int index, Janusad header)
        {
            this.list.Insert(index, header);
        }

        internal void Clear()
        {
            foreach (Janusad header in this)
            {
                foreach (Januso column in header.acv)
                    column.a(null);
                header.acv.Clear();
            }
            this.list.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        internal int TotalHeight
        {
            get
            {
                return this.totalHeight;
            }
        }

        #endregion

        /// <summary>
        /// Each header's i.Y gets the running position, which then grows by its acx, e.g. top 0,
        /// acx 20,20,20, availableHeight 50: Y is 0,20,40, totals are 20,40,60, and VisibleCount is
        /// 2 if no header has an excluded h.
        /// </summary>
        internal void Layout(int top, int availableHeight)
        {
            int position = top;
            int numVisibleHeadersFitHeight = 0;
            totalHeight = 0;

            foreach (Janusad header in list)
            {

                header.i.Y = position;
                position += header.acx;
                totalHeight += header.acx;

                // Headers with h equal to j, i or b still add to the height but are not counted;
                // others count only while the running total including them is strictly below
                // availableHeight.
                if (header.h != Janusy.j
                    && header.h != Janusy.i
                    && header.h != Janusy.b
                    && totalHeight < availableHeight)
                    numVisibleHeadersFitHeight++;
            }

            visibleCount = numVisibleHeadersFitHeight;
        }

        internal int VisibleCount
        {
            get
            {
                return this.visibleCount;
            }
        }

    }
}
