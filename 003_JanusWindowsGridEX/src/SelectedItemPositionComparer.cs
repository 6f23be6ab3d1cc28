/*
 * Orders GridEXSelectedItem objects by ascending Position for non-generic sorts; both arguments
 * are cast directly, so any other type throws.
 */
namespace Janus.Windows.GridEX
{
    using System;
    using System.Collections;

    internal class SelectedItemPositionComparer : IComparer
    {
        internal SelectedItemPositionComparer()
        {
        }

        int IComparer.Compare(object x, object y)
        {
            GridEXSelectedItem first = (GridEXSelectedItem)x;
            GridEXSelectedItem second = (GridEXSelectedItem)y;
            return first.Position.CompareTo(second.Position);
        }
    }
}
