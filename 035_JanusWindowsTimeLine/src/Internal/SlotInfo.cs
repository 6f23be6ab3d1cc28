/*
 * Holds a slot's width as a double and its position index. The index stays -1 until it is set.
 */
using System;

namespace Janus.Windows.TimeLine.Internal
{
  internal class SlotInfo
  {
    private double width;
    private int index = -1;
    
    public double Width
    {
      get
      {
        return this.width;
      }
      set
      {
        this.width = value;
      }
    }
    
    public int Index
    {
      get
      {
        return this.index;
      }
      set
      {
        this.index = value;
      }
    }
  }
}
