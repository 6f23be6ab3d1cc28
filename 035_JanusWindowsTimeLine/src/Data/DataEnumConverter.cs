/*
 * Translates the TimeLine control's enums to and from the matching Janus.Data enums, one overload
 * pair per enum, with the argument's type picking the direction. Each method switches on the input
 * and returns the target member of the same name, so the mapping never relies on the underlying
 * integer values. Any value without a case throws InvalidEnumArgumentException, whether it is an
 * integer cast to the enum or a member added to only one side. For every listed member the two
 * methods of a pair are inverses, so a round trip returns the original value.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Janus.Data;

namespace Janus.Windows.TimeLine.Data
{
	/// <summary>
	/// Provides methods to convert between TimeLine and Data levels
	/// </summary>
	class DataEnumConverter
	{
		/// <summary>
		/// Gets a Data.SortOrder value from a value from a TimeLine.SortOrder.
		/// </summary>
		internal static Janus.Data.SortOrder ConvertToSortOrder(SortOrder sortOrder)
		{
			// Maps Ascending and Descending by name; any other value of the unqualified SortOrder
			// falls to the default branch and throws.
			switch (sortOrder)
			{
				case SortOrder.Ascending:
					return Janus.Data.SortOrder.Ascending;
				case SortOrder.Descending:
					return Janus.Data.SortOrder.Descending;
				default:
					// The exception is built without arguments, so it carries neither the
					// parameter name nor the value that failed.
					throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Reverse overload: it is chosen when the argument is a Janus.Data.SortOrder and returns
		/// the unqualified SortOrder member with the same name.
		/// </summary>
		internal static SortOrder ConvertToSortOrder(Janus.Data.SortOrder sortOrder)
		{
			switch (sortOrder)
			{
				case Janus.Data.SortOrder.Ascending:
					return SortOrder.Ascending;
				case Janus.Data.SortOrder.Descending:
					return SortOrder.Descending;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Converts a data-layer format mode to the control's. UseIFormattable, UseStringFormat and
		/// UseDefault map one to one, and anything else throws.
		/// </summary>
		internal static FormatMode ConvertToFormatMode(Janus.Data.FormatMode formatMode)
		{
			switch (formatMode)
			{
				case Janus.Data.FormatMode.UseIFormattable:
					return FormatMode.UseIFormattable;
				case Janus.Data.FormatMode.UseStringFormat:
					return FormatMode.UseStringFormat;
				case Janus.Data.FormatMode.UseDefault:
					return FormatMode.UseDefault;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Inverse of the overload above. The case order differs, but each member still maps to its
		/// same-named counterpart; for example FormatMode.UseStringFormat returns
		/// Janus.Data.FormatMode.UseStringFormat.
		/// </summary>
		internal static Janus.Data.FormatMode ConvertToFormatMode(FormatMode formatMode)
		{
			switch (formatMode)
			{
				case FormatMode.UseStringFormat:
					return Janus.Data.FormatMode.UseStringFormat;
				case FormatMode.UseIFormattable:
					return Janus.Data.FormatMode.UseIFormattable;
				case FormatMode.UseDefault:
					return Janus.Data.FormatMode.UseDefault;
				default:
					throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Covers eleven grouping intervals from Alphabetical to Year; for example,
		/// Janus.Data.GroupInterval.Quarter returns GroupInterval.Quarter.
		/// </summary>
		static internal GroupInterval ConvertToGroupInterval(Janus.Data.GroupInterval groupInterval)
		{
			switch (groupInterval)
			{
				case Janus.Data.GroupInterval.Alphabetical:
					return GroupInterval.Alphabetical;
				case Janus.Data.GroupInterval.Date:
					return GroupInterval.Date;
				case Janus.Data.GroupInterval.Default:
					return GroupInterval.Default;
				case Janus.Data.GroupInterval.Hour:
					return GroupInterval.Hour;
				case Janus.Data.GroupInterval.Minute:
					return GroupInterval.Minute;
				case Janus.Data.GroupInterval.Month:
					return GroupInterval.Month;
				case Janus.Data.GroupInterval.Quarter:
					return GroupInterval.Quarter;
				case Janus.Data.GroupInterval.Second:
					return GroupInterval.Second;
				case Janus.Data.GroupInterval.Text:
					return GroupInterval.Text;
				case Janus.Data.GroupInterval.Value:
					return GroupInterval.Value;
				case Janus.Data.GroupInterval.Year:
					return GroupInterval.Year;
				// Reached only by a value outside those eleven names, which throws instead of
				// returning a default interval.
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Mirror of the method above with the same eleven cases, so a listed interval converted
		/// there and back ends as the value it started with.
		/// </summary>
		static internal Janus.Data.GroupInterval ConvertToGroupInterval(GroupInterval groupInterval)
		{
			switch (groupInterval)
			{
				case GroupInterval.Alphabetical:
					return Janus.Data.GroupInterval.Alphabetical;
				case GroupInterval.Date:
					return Janus.Data.GroupInterval.Date;
				case GroupInterval.Default:
					return Janus.Data.GroupInterval.Default;
				case GroupInterval.Hour:
					return Janus.Data.GroupInterval.Hour;
				case GroupInterval.Minute:
					return Janus.Data.GroupInterval.Minute;
				case GroupInterval.Month:
					return Janus.Data.GroupInterval.Month;
				case GroupInterval.Quarter:
					return Janus.Data.GroupInterval.Quarter;
				case GroupInterval.Second:
					return Janus.Data.GroupInterval.Second;
				case GroupInterval.Text:
					return Janus.Data.GroupInterval.Text;
				case GroupInterval.Value:
					return Janus.Data.GroupInterval.Value;
				case GroupInterval.Year:
					return Janus.Data.GroupInterval.Year;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Maps each of the eighteen filter operators by name, including the negated members such
		/// as NotBetween, NotIn and NotIsNull.
		/// </summary>
		internal static ConditionOperator ConvertToConditionOperator(Janus.Data.ConditionOperator conditionOperator)
		{
			switch (conditionOperator)
			{
				case Janus.Data.ConditionOperator.BeginsWith:
					return ConditionOperator.BeginsWith;
				case Janus.Data.ConditionOperator.Between:
					return ConditionOperator.Between;
				case Janus.Data.ConditionOperator.Contains:
					return ConditionOperator.Contains;
				case Janus.Data.ConditionOperator.EndsWith:
					return ConditionOperator.EndsWith;
				case Janus.Data.ConditionOperator.Equal:
					return ConditionOperator.Equal;
				case Janus.Data.ConditionOperator.GreaterThan:
					return ConditionOperator.GreaterThan;
				case Janus.Data.ConditionOperator.GreaterThanOrEqualTo:
					return ConditionOperator.GreaterThanOrEqualTo;
				case Janus.Data.ConditionOperator.In:
					return ConditionOperator.In;
				case Janus.Data.ConditionOperator.IsEmpty:
					return ConditionOperator.IsEmpty;
				case Janus.Data.ConditionOperator.IsNull:
					return ConditionOperator.IsNull;
				case Janus.Data.ConditionOperator.LessThan:
					return ConditionOperator.LessThan;
				case Janus.Data.ConditionOperator.LessThanOrEqualTo:
					return ConditionOperator.LessThanOrEqualTo;
				case Janus.Data.ConditionOperator.NotBetween:
					return ConditionOperator.NotBetween;
				case Janus.Data.ConditionOperator.NotContains:
					return ConditionOperator.NotContains;
				case Janus.Data.ConditionOperator.NotEqual:
					return ConditionOperator.NotEqual;
				case Janus.Data.ConditionOperator.NotIn:
					return ConditionOperator.NotIn;
				case Janus.Data.ConditionOperator.NotIsEmpty:
					return ConditionOperator.NotIsEmpty;
				case Janus.Data.ConditionOperator.NotIsNull:
					return ConditionOperator.NotIsNull;
				// A member present in Janus.Data.ConditionOperator but missing from this list
				// lands here and throws, so any new operator needs a case in both overloads.
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Reverse mapping with the same eighteen cases; for example, ConditionOperator.NotIn
		/// returns Janus.Data.ConditionOperator.NotIn.
		/// </summary>
		internal static Janus.Data.ConditionOperator ConvertToConditionOperator(ConditionOperator conditionOperator)
		{
			switch (conditionOperator)
			{
				case ConditionOperator.BeginsWith:
					return Janus.Data.ConditionOperator.BeginsWith;
				case ConditionOperator.Between:
					return Janus.Data.ConditionOperator.Between;
				case ConditionOperator.Contains:
					return Janus.Data.ConditionOperator.Contains;
				case ConditionOperator.EndsWith:
					return Janus.Data.ConditionOperator.EndsWith;
				case ConditionOperator.Equal:
					return Janus.Data.ConditionOperator.Equal;
				case ConditionOperator.GreaterThan:
					return Janus.Data.ConditionOperator.GreaterThan;
				case ConditionOperator.GreaterThanOrEqualTo:
					return Janus.Data.ConditionOperator.GreaterThanOrEqualTo;
				case ConditionOperator.In:
					return Janus.Data.ConditionOperator.In;
				case ConditionOperator.IsEmpty:
					return Janus.Data.ConditionOperator.IsEmpty;
				case ConditionOperator.IsNull:
					return Janus.Data.ConditionOperator.IsNull;
				case ConditionOperator.LessThan:
					return Janus.Data.ConditionOperator.LessThan;
				case ConditionOperator.LessThanOrEqualTo:
					return Janus.Data.ConditionOperator.LessThanOrEqualTo;
				case ConditionOperator.NotBetween:
					return Janus.Data.ConditionOperator.NotBetween;
				case ConditionOperator.NotContains:
					return Janus.Data.ConditionOperator.NotContains;
				case ConditionOperator.NotEqual:
					return Janus.Data.ConditionOperator.NotEqual;
				case ConditionOperator.NotIn:
					return Janus.Data.ConditionOperator.NotIn;
				case ConditionOperator.NotIsEmpty:
					return Janus.Data.ConditionOperator.NotIsEmpty;
				case ConditionOperator.NotIsNull:
					return Janus.Data.ConditionOperator.NotIsNull;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Maps And, Or, Xor and None. None has its own case, so it converts like the other three
		/// rather than reaching the throw.
		/// </summary>
		internal static LogicalOperator ConvertToLogicalOperator(Janus.Data.LogicalOperator logicalOperator)
		{
			switch (logicalOperator)
			{
				case Janus.Data.LogicalOperator.And:
					return LogicalOperator.And;
				case Janus.Data.LogicalOperator.None:
					return LogicalOperator.None;
				case Janus.Data.LogicalOperator.Or:
					return LogicalOperator.Or;
				case Janus.Data.LogicalOperator.Xor:
					return LogicalOperator.Xor;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Inverse of the overload above over the same four members.
		/// </summary>
		internal static Janus.Data.LogicalOperator ConvertToLogicalOperator(LogicalOperator logicalOperator)
		{
			switch (logicalOperator)
			{
				case LogicalOperator.And:
					return Janus.Data.LogicalOperator.And;
				case LogicalOperator.None:
					return Janus.Data.LogicalOperator.None;
				case LogicalOperator.Or:
					return Janus.Data.LogicalOperator.Or;
				case LogicalOperator.Xor:
					return Janus.Data.LogicalOperator.Xor;
				default:
					throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Converts the control's aggregate choice to the data layer's. Average, Count, Max, Min,
		/// None, StdDeviation, Sum and ValueCount each map to the member of the same name.
		/// </summary>
		static internal Janus.Data.AggregateFunction ConvertToAggregateFunction(AggregateFunction function)
		{
			switch (function)
			{
				case AggregateFunction.Average:
					return Janus.Data.AggregateFunction.Average;
				case AggregateFunction.Count:
					return Janus.Data.AggregateFunction.Count;
				case AggregateFunction.Max:
					return Janus.Data.AggregateFunction.Max;
				case AggregateFunction.Min:
					return Janus.Data.AggregateFunction.Min;
				case AggregateFunction.None:
					return Janus.Data.AggregateFunction.None;
				case AggregateFunction.StdDeviation:
					return Janus.Data.AggregateFunction.StdDeviation;
				case AggregateFunction.Sum:
					return Janus.Data.AggregateFunction.Sum;
				case AggregateFunction.ValueCount:
					return Janus.Data.AggregateFunction.ValueCount;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Reverse of the previous method with the same eight cases; any other value throws.
		/// </summary>
		static internal AggregateFunction ConvertToAggregateFunction(Janus.Data.AggregateFunction function)
		{
			switch (function)
			{
				case Janus.Data.AggregateFunction.Average:
					return AggregateFunction.Average;
				case Janus.Data.AggregateFunction.Count:
					return AggregateFunction.Count;
				case Janus.Data.AggregateFunction.Max:
					return AggregateFunction.Max;
				case Janus.Data.AggregateFunction.Min:
					return AggregateFunction.Min;
				case Janus.Data.AggregateFunction.None:
					return AggregateFunction.None;
				case Janus.Data.AggregateFunction.StdDeviation:
					return AggregateFunction.StdDeviation;
				case Janus.Data.AggregateFunction.Sum:
					return AggregateFunction.Sum;
				case Janus.Data.AggregateFunction.ValueCount:
					return AggregateFunction.ValueCount;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// The type names differ between the layers: Janus.Data.CompareTarget becomes
		/// FieldCompareTarget, with Text and Value mapped across.
		/// </summary>
		internal static FieldCompareTarget ConvertToFieldCompareTarget(Janus.Data.CompareTarget compareTarget)
		{
			switch (compareTarget)
			{
				case Janus.Data.CompareTarget.Text:
					return FieldCompareTarget.Text;
				case Janus.Data.CompareTarget.Value:
					return FieldCompareTarget.Value;
				default:
					// Only Text and Value are handled; any other value throws.
					throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Its counterpart above is named ConvertToFieldCompareTarget, so the two are not overloads
		/// of one name.
		/// </summary>
		internal static Janus.Data.CompareTarget ConvertToCompareTarget(FieldCompareTarget compareTarget)
		{
			switch (compareTarget)
			{
				case FieldCompareTarget.Text:
					return Janus.Data.CompareTarget.Text;
				case FieldCompareTarget.Value:
					return Janus.Data.CompareTarget.Value;
				default:
					throw new InvalidEnumArgumentException();
			}
		}
	}
}
