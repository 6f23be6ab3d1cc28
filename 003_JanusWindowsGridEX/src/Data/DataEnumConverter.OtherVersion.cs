using System;
using System.ComponentModel;
using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
	internal partial class DataEnumConverter
	{
		internal static Janus.Data.CustomGroupType Convert(CustomGroupType value)
		{
			CustomGroupType customGroupType = value;
			CustomGroupType customGroupType2 = customGroupType;
			Janus.Data.CustomGroupType result;
			switch (customGroupType2)
			{
			case CustomGroupType.ConditionalGroupRows:
			{
				result = Janus.Data.CustomGroupType.ConditionalGroupRows;
				return result;
			}
			case CustomGroupType.CompositeColumns:
			{
				result = Janus.Data.CustomGroupType.CompositeColumns;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		internal static Janus.Data.BoundMode Convert(BoundMode value)
		{
			BoundMode boundMode = value;
			BoundMode boundMode2 = boundMode;
			Janus.Data.BoundMode result;
			switch (boundMode2)
			{
			case BoundMode.Bound:
			{
				result = Janus.Data.BoundMode.Bound;
				return result;
			}
			case BoundMode.Unbound:
			{
				result = Janus.Data.BoundMode.Unbound;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		internal static Janus.Data.ConditionOperator Convert(ConditionOperator value)
		{
			ConditionOperator conditionOperator = value;
			ConditionOperator conditionOperator2 = conditionOperator;
			Janus.Data.ConditionOperator result;
			switch (conditionOperator2)
			{
			case ConditionOperator.Equal:
			{
				result = Janus.Data.ConditionOperator.Equal;
				return result;
			}
			case ConditionOperator.NotEqual:
			{
				result = Janus.Data.ConditionOperator.NotEqual;
				return result;
			}
			case ConditionOperator.GreaterThan:
			{
				result = Janus.Data.ConditionOperator.GreaterThan;
				return result;
			}
			case ConditionOperator.LessThan:
			{
				result = Janus.Data.ConditionOperator.LessThan;
				return result;
			}
			case ConditionOperator.GreaterThanOrEqualTo:
			{
				result = Janus.Data.ConditionOperator.GreaterThanOrEqualTo;
				return result;
			}
			case ConditionOperator.LessThanOrEqualTo:
			{
				result = Janus.Data.ConditionOperator.LessThanOrEqualTo;
				return result;
			}
			case ConditionOperator.Between:
			{
				result = Janus.Data.ConditionOperator.Between;
				return result;
			}
			case ConditionOperator.NotBetween:
			{
				result = Janus.Data.ConditionOperator.NotBetween;
				return result;
			}
			case ConditionOperator.Contains:
			{
				result = Janus.Data.ConditionOperator.Contains;
				return result;
			}
			case ConditionOperator.NotContains:
			{
				result = Janus.Data.ConditionOperator.NotContains;
				return result;
			}
			case ConditionOperator.IsNull:
			{
				result = Janus.Data.ConditionOperator.IsNull;
				return result;
			}
			case ConditionOperator.NotIsNull:
			{
				result = Janus.Data.ConditionOperator.NotIsNull;
				return result;
			}
			case ConditionOperator.IsEmpty:
			{
				result = Janus.Data.ConditionOperator.IsEmpty;
				return result;
			}
			case ConditionOperator.NotIsEmpty:
			{
				result = Janus.Data.ConditionOperator.NotIsEmpty;
				return result;
			}
			case ConditionOperator.In:
			{
				result = Janus.Data.ConditionOperator.In;
				return result;
			}
			case ConditionOperator.NotIn:
			{
				result = Janus.Data.ConditionOperator.NotIn;
				return result;
			}
			case ConditionOperator.BeginsWith:
			{
				result = Janus.Data.ConditionOperator.BeginsWith;
				return result;
			}
			case ConditionOperator.EndsWith:
			{
				result = Janus.Data.ConditionOperator.EndsWith;
				return result;
			}
			}
			throw new NotImplementedException();
		}

		internal static AggregateFunction Convert(Janus.Data.AggregateFunction value)
		{
			Janus.Data.AggregateFunction aggregateFunction = value;
			Janus.Data.AggregateFunction aggregateFunction2 = aggregateFunction;
			AggregateFunction result;
			switch (aggregateFunction2)
			{
			case Janus.Data.AggregateFunction.None:
			{
				result = AggregateFunction.None;
				return result;
			}
			case Janus.Data.AggregateFunction.Count:
			{
				result = AggregateFunction.Count;
				return result;
			}
			case Janus.Data.AggregateFunction.Sum:
			{
				result = AggregateFunction.Sum;
				return result;
			}
			case Janus.Data.AggregateFunction.Average:
			{
				result = AggregateFunction.Average;
				return result;
			}
			case Janus.Data.AggregateFunction.Min:
			{
				result = AggregateFunction.Min;
				return result;
			}
			case Janus.Data.AggregateFunction.Max:
			{
				result = AggregateFunction.Max;
				return result;
			}
			case Janus.Data.AggregateFunction.StdDeviation:
			{
				result = AggregateFunction.StdDeviation;
				return result;
			}
			case Janus.Data.AggregateFunction.ValueCount:
			{
				result = AggregateFunction.ValueCount;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		internal static GroupTotalVisibility Convert(Janus.Data.GroupTotalVisibility value)
		{
			Janus.Data.GroupTotalVisibility groupTotalVisibility = value;
			Janus.Data.GroupTotalVisibility groupTotalVisibility2 = groupTotalVisibility;
			GroupTotalVisibility result;
			switch (groupTotalVisibility2)
			{
			case Janus.Data.GroupTotalVisibility.Default:
			{
				result = GroupTotalVisibility.Default;
				return result;
			}
			case Janus.Data.GroupTotalVisibility.Visible:
			{
				result = GroupTotalVisibility.Visible;
				return result;
			}
			case Janus.Data.GroupTotalVisibility.Hidden:
			{
				result = GroupTotalVisibility.Hidden;
				return result;
			}
			case Janus.Data.GroupTotalVisibility.VisibleWhenExpanded:
			{
				result = GroupTotalVisibility.VisibleWhenExpanded;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}
	}
}
