/*
 * Orders drop-down list items by their Text for sorting APIs that take a non-generic IComparer.
 * The sort order is fixed at construction and defaults to ascending. Compare rejects non-item
 * arguments, compares the texts with the culture-sensitive string.CompareTo, then flips the result
 * for descending order.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Implements the IComparer interface. Used to compare two ComboBoxItems, with regard to their Text property.
    /// </summary>
    /// <remarks>
    /// This class uses the string.CompareTo() method to compare the text values.
    /// </remarks>
    class ComboBoxItemComparer : IComparer
    {
        /// <summary>
        /// Only Descending changes Compare's result; any other value keeps the plain text order.
        /// </summary>
        private SortOrder _sortOrder;

        /// <summary>
        /// Initializes a new instance of the ComboBoxItemComparer class. The Ascending SortOrder is used as default value.
        /// </summary>
        internal ComboBoxItemComparer()
        {
            this._sortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Initializes a new instance of the ComboBoxItemComparer class. 
        /// </summary>
        /// <param name="sortOrder">The chosen sortOrder.</param>
        internal ComboBoxItemComparer(SortOrder sortOrder)
            : this()
        {
            // Runs after the parameterless constructor, so it overwrites the Ascending default.
            this._sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares two ComboBoxItems, with regard to their Text.
        /// </summary>
        /// <param name="x">The first ComboBoxItem.</param>
        /// <param name="y">The second ComboBoxItem.</param>
        /// <remarks>
        /// When the SortOrder is Descending, the result of the text comparison is reversed.
        /// </remarks>
        /// <returns>Negative number if x is "smaller" than y, a positive number if x is "larger" than y and zero if x and y are "identical"</returns>
        public int Compare(object x, object y)
        {
            // A null argument fails the is test, so it throws here too.
            if (!(x is ComboBoxItem) || !(y is ComboBoxItem))
                throw new InvalidOperationException();

            string stringOne = ((ComboBoxItem)x).Text;
            string stringTwo = ((ComboBoxItem)y).Text;
            int temp = stringOne.CompareTo(stringTwo);
            // Ties skip the reversal, so equal texts stay equal in both orders.
            if (temp == 0)
                return temp;
            if (this._sortOrder == SortOrder.Descending)
            {
                // A result of -1 becomes 1 and any other nonzero result becomes -1; for example,
                // "apple" against "banana" gives -1 ascending and 1 descending.
                if (temp == -1)
                    temp = 1;
                else
                    temp = -1;
            }
            return temp;
        }
    }
}
