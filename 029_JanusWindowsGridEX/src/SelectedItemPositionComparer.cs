/*
 * Orders GridEXSelectedItem objects by ascending Position; an argument of any other type makes the
 * cast throw InvalidCastException.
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
            return ((GridEXSelectedItem) x).Position.CompareTo(((GridEXSelectedItem) y).Position);
        }
    }
}
