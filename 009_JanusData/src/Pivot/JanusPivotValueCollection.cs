/*
 * Keeps the distinct values of a pivot grouping in a list sorted by the underlying value, so
 * adding a value already present returns the stored instance instead of a duplicate. The
 * collection is its own comparer: it uses the comparer from the owning group's inner group when
 * there is one, and a default comparison otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace Janus.Data.Pivot
{
    public class JanusPivotValueCollection : IComparer<JanusPivotValue>
    {
        List<JanusPivotValue> list;
        JanusPivotGroup group;


        internal JanusPivotValueCollection(JanusPivotGroup group)
        {
            this.list = new List<JanusPivotValue>();
            this.group = group;
        }
        internal JanusPivotValue Add(object value)
        {
            JanusPivotValue ag = new JanusPivotValue(value);
            // BinarySearch only finds matches while the list stays sorted by this same comparison,
            // so Insert below is the only place items enter the list.
            int index = list.BinarySearch(ag, this);
            if (index >= 0)
                return list[index];
            else
            {
                // A miss returns the complement of the insertion point: with values [1, 3], adding
                // 2 gives -2, and ~(-2) = 1 places it between them.
                index = ~index;
                list.Insert(index, ag);
                return ag;
            }
        }

        public JanusPivotValue this[int index]
        {
            get
            {
                return list[index];
            }
        }

        #region IComparer<JanusPivotValue> Members

        int IComparer<JanusPivotValue>.Compare(JanusPivotValue x, JanusPivotValue y)
        {
            // A new comparer is requested on every comparison.
            if (group != null && group.group != null)
            {
                IComparer comp = group.group.CreateComparer();
                return comp.Compare(x.Value, y.Value);
            }
            else
                return DataUtility.Compare(null, x.Value, y.Value, null, true, false);
        }

        #endregion
    }

}
