/*
 * Sorts RibbonTab objects by MergeOrder, then by the bool from c() with false before true, then by
 * the value from d(), returning at the first key that differs.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class RibbonTabMergeOrderComparer : IComparer
    {
        internal RibbonTabMergeOrderComparer()
        {
        }

        public int Compare(object x, object y)
        {
            int result;
            // Null arguments, or one tab passed twice, compare as equal before any cast is tried.
            if (((x == null) || (y == null)) || (x == y))
            {
                return 0;
            }
            RibbonTab first = (RibbonTab)x;
            RibbonTab second = (RibbonTab)y;
            int mergeOrder = first.MergeOrder;
            if ((result = mergeOrder.CompareTo(second.MergeOrder)) != 0)
            {
                return result;
            }
            bool firstFlag = first.c();
            bool secondFlag = second.c();
            if ((result = firstFlag.CompareTo(secondFlag)) != 0)
            {
                return result;
            }
            return first.d().CompareTo(second.d());
        }
    }
}
