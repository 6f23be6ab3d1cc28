/*
 * Orders ComboBoxItem objects by Text for IComparer-based sorts, reversing nonzero results under
 * SortOrder.Descending.
 */
namespace Janus.Web.GridEX.EditControls
{
    using System;
    using System.Collections;

    internal class ComboBoxItemComparer : IComparer
    {
        /// <summary>
        /// Ascending unless the second constructor sets it; it never changes after construction.
        /// </summary>
        private SortOrder sortOrder = SortOrder.Ascending;
        internal ComboBoxItemComparer()
        {

        }

        internal ComboBoxItemComparer(SortOrder sortOrder)
            : this()
        {
            this.sortOrder = sortOrder;
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be ComboBoxItem, so any other object makes the sort throw.
            if (!(x is ComboBoxItem) || !(y is ComboBoxItem))
            {
                throw new InvalidOperationException();
            }
            string s1 = ((ComboBoxItem)x).Text;
            string s2 = ((ComboBoxItem)y).Text;
            int num = s1.CompareTo(s2);
            // Equal texts return 0 in either order.
            if (num == 0)
            {
                return num;
            }
            if (this.sortOrder == SortOrder.Descending)
            {
                // Descending turns -1 into 1 and any other nonzero result into -1.
                if (num == -1)
                {
                    num = 1;
                }
                else
                {
                    num = -1;
                }
            }
            return num;
        }
    }
}
