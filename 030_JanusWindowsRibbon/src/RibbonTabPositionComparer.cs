/*
 * Sorts RibbonTab objects by the value from e() and breaks ties with the value from d(). A null
 * argument or the same tab twice yields 0.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class RibbonTabPositionComparer : IComparer
    {
        internal RibbonTabPositionComparer()
        {
        }

        public int Compare(object x, object y)
        {
            int result;
            if (((x == null) || (y == null)) || (x == y))
            {
                return 0;
            }
            RibbonTab first = (RibbonTab)x;
            RibbonTab second = (RibbonTab)y;
            int firstPosition = first.e();
            // The value from d() decides only when both e() values match.
            if ((result = firstPosition.CompareTo(second.e())) == 0)
            {
                result = first.d().CompareTo(second.d());
            }
            return result;
        }
    }
}
