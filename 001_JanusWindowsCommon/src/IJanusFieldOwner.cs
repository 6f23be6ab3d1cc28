using System.Collections;

namespace Janus.Windows.Common
{
    /// <summary>
    /// A table-like owner of fields in a Janus control (its fields, conditions, groups and sort keys).
    /// </summary>
    public interface IJanusFieldOwner
    {
        bool Supports(FieldOwnerSupportedFeature feature);

        IJanusControl Owner { get; }

        IList Fields { get; }

        IJanusFilterCondition FilterCondition { get; set; }

        IList FormatConditions { get; }

        IList GroupHeaderTotals { get; }

        IList Groups { get; }

        IList SortKeys { get; }

        IList StoredFilterConditions { get; }

        bool HasChildren { get; }

        IList Children { get; }
    }
}
