/*
 * Supplies a filter editor with a root table, new conditions and a root-table change event.
 */
using System;

namespace Janus.Data
{
    public interface ISupportFilterEditor
    {
        IJanusTable RootTable { get; }
        IJanusCondition CreateCondition();
        event EventHandler RootTableChanged;
    }
}
