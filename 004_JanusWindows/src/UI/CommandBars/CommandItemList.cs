/*
 * Pairs Handled, Index and Count fields with an ArrayList that Items creates on first access, so
 * Items never returns null.
 */
#region

using System;
using System.Collections;

#endregion

namespace Janus.Windows.UI.CommandBars
{
  internal class CommandItemList
  {
    public bool Handled;
    public int Index;
    public int Count;
    private ArrayList items;

    internal CommandItemList()
    {
    }

    internal ArrayList Items
    {
      get
      {
        if (items == null)
          items = new ArrayList();
        return items;
      }
    }
  }
}
