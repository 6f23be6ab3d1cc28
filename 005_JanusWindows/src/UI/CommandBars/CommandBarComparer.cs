/*
 * Orders UICommandBar objects for ArrayList sorting; UICommandBarCollection.GetSortedCommandBars
 * creates and configures the comparer for each sort. CommandBarComparer can first rank bars by
 * merge order and saved position. It then ranks them by row index, by origin and then location
 * along one axis, and finally by collection index. StatusBarComparer ranks bars by ColPos and then
 * by origin and location along one axis. The public flags are read on every call, so they must be
 * set before sorting starts.
 */
using System;
using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
    internal class CommandBarComparer : IComparer
    {
        /// <summary>
        /// When true, CompareMerged runs first, and its result is used unless it is zero.
        /// </summary>
        public bool CompareMergedValues = false;
        public bool CompareByRow = false;
        /// <summary>
        /// True compares X coordinates; false compares Y coordinates.
        /// </summary>
        public bool UseLocation = true;

        /// <summary>
        /// Leaves merged comparison off and the axis set to X.
        /// </summary>
        internal CommandBarComparer(bool compareByRow)
        {
            this.CompareByRow = compareByRow;
        }

        internal CommandBarComparer(bool compareByRow, bool compareMergedValues)
        {
            this.CompareByRow = compareByRow;
            this.CompareMergedValues = compareMergedValues;
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            // The same reference, including two nulls, counts as equal before the type check runs.
            if (x == y)
                return 0;

            // A null or non-bar argument on either side throws.
            if (!(x is UICommandBar) || !(y is UICommandBar))
                throw new InvalidOperationException();

            int compareResult;
            if (CompareMergedValues)
            {
                compareResult = this.CompareMerged(x, y);
                if (compareResult != 0)
                    return compareResult;
            }

            compareResult = 0;
            UICommandBar cbx = (UICommandBar)x;
            UICommandBar cby = (UICommandBar)y;

            // Row index outranks position, so a bar in row 0 sorts before any bar in row 1
            // whatever its coordinates.
            if (this.CompareByRow)
            {
                int row = cbx.RowIndex;
                int row2 = cby.RowIndex;
                compareResult = row.CompareTo(row2);
                if (compareResult != 0)
                    return compareResult;
            }

            int x1, x2, y1, y2;

            // Origin decides first and Location only breaks ties: with origins 10 and 10 and
            // locations 40 and 25, the result is 1, so the second bar sorts first.
            if (this.UseLocation)
            {
                x1 = cbx.Origin.X;
                x2 = cby.Origin.X;
                compareResult = x1.CompareTo(x2);
                if (compareResult == 0)
                {
                    x1 = cbx.Location.X;
                    x2 = cby.Location.X;
                    compareResult = x1.CompareTo(x2);
                }
            }
            else
            {
                y1 = cbx.Origin.Y;
                y2 = cby.Origin.Y;
                compareResult = y1.CompareTo(y2);
                if (compareResult == 0)
                {
                    y1 = cbx.Location.Y;
                    y2 = cby.Location.Y;
                    compareResult = y1.CompareTo(y2);
                }
            }

            // CollectionIndex keeps bars at the same spot in collection order, so distinct bars
            // seldom compare equal.
            if (compareResult == 0)//sort within the same location
            {
                int ind1 = cbx.CollectionIndex;
                int ind2 = cby.CollectionIndex;
                compareResult = ind1.CompareTo(ind2);
            }

            return compareResult;
        }

        /// <summary>
        /// Casts without a type check, so a direct call with other objects throws
        /// InvalidCastException.
        /// </summary>
        public int CompareMerged(object l1, object l2)
        {
            UICommandBar cbx = (UICommandBar)l1;
            UICommandBar cby = (UICommandBar)l2;
            int compareResult = 0;

            if (CompareByRow)
            {
                int row = cbx.MergeRowOrder;
                int row2 = cby.MergeRowOrder;

                // A negative MergeRowOrder on either bar skips the row step, so those two bars are
                // ordered by saved Position alone.
                if (row >= 0 && row2 >= 0)
                {
                    compareResult = row.CompareTo(row2);
                    if (compareResult != 0)
                        return compareResult;
                }
            }

            if (UseLocation)
                compareResult = cbx.Position.X.CompareTo(cby.Position.X);
            else
                compareResult = cbx.Position.Y.CompareTo(cby.Position.Y);

            // False sorts before true, so an original bar comes before a merged bar at the same
            // position.
            if (compareResult == 0)//original bars before merged ones
            {
                bool val1 = cbx.IsMerged;
                bool val2 = cby.IsMerged;
                compareResult = val1.CompareTo(val2);
            }

            if (compareResult == 0)//sort within the same location
            {
                int ind1 = cbx.CollectionIndex;
                int ind2 = cby.CollectionIndex;
                compareResult = ind1.CompareTo(ind2);
            }

            return compareResult;
        }

        #endregion
    }

    internal class StatusBarComparer : IComparer
    {
        /// <summary>
        /// Selects the X axis when true and the Y axis when false.
        /// </summary>
        public bool horizontal = true;

        internal StatusBarComparer(bool horizontal)
        {
            this.horizontal = horizontal;
        }

        /// <summary>
        /// With no reference-equality shortcut, even two nulls throw. With no CollectionIndex
        /// tiebreak, bars in the same column at the same spot compare equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (!(x is UICommandBar) || !(y is UICommandBar))
                throw new InvalidOperationException();

            int compareResult = 0;

            // ColPos outranks any coordinate.
            int row = ((UICommandBar)x).ColPos;
            int row2 = ((UICommandBar)y).ColPos;
            compareResult = row.CompareTo(row2);
            if (compareResult != 0)
                return compareResult;

            if (this.horizontal)
            {
                row = ((UICommandBar)x).Origin.X;
                row2 = ((UICommandBar)y).Origin.X;
                compareResult = row.CompareTo(row2);
                if (compareResult == 0)
                {
                    row = ((UICommandBar)x).Location.X;
                    row2 = ((UICommandBar)y).Location.X;
                    compareResult = row.CompareTo(row2);
                }
            }
            else
            {
                row = ((UICommandBar)x).Origin.Y;
                row2 = ((UICommandBar)y).Origin.Y;
                compareResult = row.CompareTo(row2);
                if (compareResult == 0)
                {
                    row = ((UICommandBar)x).Location.Y;
                    row2 = ((UICommandBar)y).Location.Y;
                    compareResult = row.CompareTo(row2);
                }
            }

            return compareResult;
        }
    }
}
