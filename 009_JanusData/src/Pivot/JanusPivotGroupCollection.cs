/*
 * Ordered list of pivot groups owned by a pivot manager, which regroups the root table when it is
 * told this collection changed.
 */
using System.Collections.Generic;

namespace Janus.Data.Pivot
{
    public class JanusPivotGroupCollection : JanusCollectionBase	
    {
        public JanusPivotGroupCollection(JanusPivotManager owner)
            : base(owner)
        {
        }
        public JanusPivotManager PivotManager
        {
            get
            {
                // Yields null when the owner is not a JanusPivotManager.
                return this.GetOwner() as JanusPivotManager;
            }
        }

        #region List Members

        public int Add(JanusPivotGroup group)
        {
            // Returns the index at which the group was added.
            return List.Add(group);
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        #endregion
    }
}
