/*
 * Sorts RibbonContextualTab objects by MergeOrder, then by the bool from e() with false before
 * true, then by the value from c(), returning at the first key that differs.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class ContextualTabMergeOrderComparer : IComparer
    {
        internal ContextualTabMergeOrderComparer()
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
            RibbonContextualTab first = (RibbonContextualTab)x;
            RibbonContextualTab second = (RibbonContextualTab)y;
            int mergeOrder = first.MergeOrder;
            if ((result = mergeOrder.CompareTo(second.MergeOrder)) != 0)
            {
                return result;
            }
            bool firstFlag = first.e();
            bool secondFlag = second.e();
            if ((result = firstFlag.CompareTo(secondFlag)) != 0)
            {
                return result;
            }
            return first.c().CompareTo(second.c());
        }
    }
}
