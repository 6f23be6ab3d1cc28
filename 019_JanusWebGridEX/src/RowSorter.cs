/*
 * Sorts arrays of grid rows in place using Array.Sort and a GridEXRowComparer. Rows are ordered
 * either by position or ascending by one column's cell values, and the JanusRow overload also
 * passes true to the comparer.
 */
using System;

using Janus.Data;

namespace Janus.Web.GridEX
{
    internal class RowSorter
    {
        public static void SortByPosition(GridEXRow[] rows)
        {
            GridEXRowComparer comparer = new GridEXRowComparer(RowModeComparer.ByPosition);
            Array.Sort(rows, comparer);
        }

        public static void SortByCell(GridEXRow[] rows, GridEXColumn column)
        {
            GridEXRowComparer comparer = new GridEXRowComparer(RowModeComparer.ByCell, SortOrder.Ascending, column);
            Array.Sort(rows, comparer);
        }

        public static void SortByPosition(JanusRow[] rows)
        {
            GridEXRowComparer comparer = new GridEXRowComparer(RowModeComparer.ByPosition, true);
            Array.Sort(rows, comparer);
        }
    }
}
