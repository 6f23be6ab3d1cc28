/*
 * Orders GridEXSelectedItem objects by ascending Position, for sorting through the non-generic
 * IComparer.
 */
namespace Janus.Windows.GridEX
{
  using System;
  using System.Collections;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Windows.Forms;

  internal class SelectedItemPositionComparer : IComparer
  {
    internal SelectedItemPositionComparer()
    {
    } // .ctor

    int System.Collections.IComparer.Compare(object x, object y)
    {
      // Throws InvalidCastException if either argument is another type.
      GridEXSelectedItem first = (GridEXSelectedItem) x;
      GridEXSelectedItem second = (GridEXSelectedItem) y;
      return first.Position.CompareTo(second.Position);
    } // Compare
  } // SelectedItemPositionComparer
} // Janus.Windows.GridEX
