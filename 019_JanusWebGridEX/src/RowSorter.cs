using System;

using Janus.Data;

namespace Janus.Web.GridEX
{
    internal class RowSorter
    {
        public static void SortByPosition(GridEXRow[] rows)
        {
            JNSB comparer = new JNSB(RowModeComparer.ByPosition);
            Array.Sort(rows, comparer);
        }

        public static void SortByCell(GridEXRow[] rows, GridEXColumn column)
        {
            JNSB comparer = new JNSB(RowModeComparer.ByCell, SortOrder.Ascending, column);
            Array.Sort(rows, comparer);
        }

        public static void SortByPosition(JanusRow[] rows)
        {
            JNSB comparer = new JNSB(RowModeComparer.ByPosition, true);
            Array.Sort(rows, comparer);
        }
    }
}
