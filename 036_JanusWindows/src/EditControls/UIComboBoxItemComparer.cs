/*
 * Sorts UIComboBoxItem objects in ascending order of their integer bdy field.
 */
using System;
using System.Collections;

namespace Janus.Windows.EditControls
{
    internal class UIComboBoxItemComparer : IComparer
    {
        internal UIComboBoxItemComparer()
        { }

        public int Compare(object x, object y)
        {
            // Null or any other type fails here.
            if (!(x is UIComboBoxItem) || !(y is UIComboBoxItem))
            {
                throw new InvalidOperationException();
            }
            int iX = (((UIComboBoxItem)x).bdy);
            int iY = (((UIComboBoxItem)y).bdy);
            // bdy 3 against 7 gives a negative result, so 3 sorts first.
            return iX.CompareTo(iY);
        }
    }
}
