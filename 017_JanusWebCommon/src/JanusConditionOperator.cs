// Port of 001_JanusWindowsCommon's Janus.Windows.Common.JanusConditionOperator into the web namespace (the web assembly holds no copy of its own).
namespace Janus.Web.Common
{
    /// <summary>
    /// The operator of a condition in the common data model of the Janus controls.
    /// </summary>
    public enum JanusConditionOperator
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo,
        Contains,
        NotContains,
        BeginsWith,
        EndsWith,
        Between,
        NotBetween,
        IsEmpty,
        NotIsEmpty,
        IsNull,
        NotIsNull
    }
}
