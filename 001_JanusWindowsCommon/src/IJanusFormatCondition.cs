namespace Janus.Windows.Common
{
    /// <summary>
    /// A format condition of a field owner: a filter condition and the format style it applies.
    /// </summary>
    public interface IJanusFormatCondition
    {
        IJanusFieldOwner Owner { get; }

        bool CanHaveTargetField { get; }

        JanusConditionOperator ConditionOperator { get; set; }

        IJanusField Field { get; set; }

        IJanusFormatStyle FormatStyle { get; set; }

        IJanusField TargetField { get; set; }

        IJanusFilterCondition FilterCondition { get; set; }

        bool HaveFormatStyle2 { get; }

        IJanusFormatStyle FormatStyle2 { get; set; }
    }
}
