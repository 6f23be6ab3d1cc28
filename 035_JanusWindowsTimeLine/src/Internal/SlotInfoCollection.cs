/*
 * Typed list of SlotInfo objects in which Add creates each slot itself and stamps it with its
 * position.
 */
using System.Collections;

namespace Janus.Windows.TimeLine.Internal
{
  internal class SlotInfoCollection : CollectionBase
  {
    public SlotInfo Add()
    {
      SlotInfo slotInfo = new SlotInfo();
      // The index is the count before insertion, so the first slot gets 0 and the second gets 1.
      // Removing entries does not renumber the slots that remain.
      slotInfo.Index = this.List.Count;
      this.List.Add((object) slotInfo);
      return slotInfo;
    }

    public SlotInfo this[int index]
    {
      get
      {
        return (SlotInfo) this.List[index];
      }
    }
  }
}
