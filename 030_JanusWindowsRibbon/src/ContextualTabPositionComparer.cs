/*
 * Sorts RibbonContextualTab objects by the value from g(), and uses the value from c() when those
 * are equal; null or identical arguments compare as equal.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class ContextualTabPositionComparer : IComparer
    {
        internal ContextualTabPositionComparer()
        {
        }

        public int Compare(object x, object y)
        {
            int result;
            if (((x == null) || (y == null)) || (x == y))
            {
                return 0;
            }
            RibbonContextualTab first = (RibbonContextualTab)x;
            RibbonContextualTab second = (RibbonContextualTab)y;
            int firstPosition = first.g();
            if ((result = firstPosition.CompareTo(second.g())) == 0)
            {
                // The value from c() decides only when both g() values match.
                result = first.c().CompareTo(second.c());
            }
            return result;
        }
    }
}
