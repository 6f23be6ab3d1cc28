/*
 * Typed list of LayoutRow objects built on CollectionBase. Add appends in call order, and the
 * indexer casts each entry back to LayoutRow.
 */
using System.Collections;

namespace Janus.Windows.TimeLine.Internal
{
  internal class LayoutRowCollection : CollectionBase
  {
    public void Add(LayoutRow group)
    {
      this.List.Add((object) group);
    }

    public LayoutRow this[int index]
    {
      get
      {
        return (LayoutRow) this.List[index];
      }
    }
  }
}
