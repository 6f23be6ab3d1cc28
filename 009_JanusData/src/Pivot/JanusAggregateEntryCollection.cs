/*
 * List of aggregate entries for a pivot manager, each pairing a field with the aggregate function
 * to compute over it.
 */
using System.Collections.Generic;

namespace Janus.Data.Pivot
{
    public class JanusAggregateEntryCollection : JanusCollectionBase
    {
        public JanusAggregateEntryCollection(JanusPivotManager owner)
            : base(owner)
        {
        }

        public JanusPivotDataManager PivotDataManager
        {
            get
            {
                // The constructor takes a JanusPivotManager, so this yields null unless the owner
                // is also a JanusPivotDataManager.
                return owner as JanusPivotDataManager;
            }
        }

        public JanusAggregateEntry Add(JanusFieldBase field, AggregateFunction aggregateFunction)
        {
            // Builds the entry and adds it, returning the entry rather than its index.
            JanusAggregateEntry entry = new JanusAggregateEntry(field, aggregateFunction);
            this.Add(entry);
            return entry;
        }
        public int Add(JanusAggregateEntry aggregateEntry)
        {
            return List.Add(aggregateEntry);
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public void Remove(JanusAggregateEntry aggregateEntry)
        {
            List.Remove(aggregateEntry);
        }

    }
}
