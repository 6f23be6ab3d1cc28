using System.Collections;

namespace Janus.Windows.TimeLine.Internal
{
  // The sub-rows of one group row while its items are packed; Add appends an empty sub-row.
  internal class RangeRowCollection : CollectionBase
  {
    public RangeRow Add()
    {
      RangeRow row = new RangeRow();
      this.List.Add((object) row);
      return row;
    }

    public RangeRow this[int index]
    {
      get
      {
        return (RangeRow) this.List[index];
      }
    }
  }
}
