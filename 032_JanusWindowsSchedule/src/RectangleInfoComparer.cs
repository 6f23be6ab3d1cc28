/*
 * Orders RectangleInfo objects by Index, ascending. For example, Index 2 against Index 5 gives a
 * negative result, so 2 sorts first.
 */
using System;
using System.Collections;

namespace Janus.Windows.Schedule
{
    internal class RectangleInfoComparer : IComparer
    {
        internal RectangleInfoComparer()
            : base()
        {
        }

        public Int32 Compare(Object x, Object y)
        {
            // If either side is null, the two are treated as equal. Objects that aren't
            // RectangleInfo make the casts below throw.
            if (x == null || y == null)
            { return 0; }
            RectangleInfo rect1 = (RectangleInfo)x;
            RectangleInfo rect2 = (RectangleInfo)y;
            int result;
            result = rect1.Index.CompareTo(rect2.Index);
            return result;
        }
    }
}
