/*
 * Translates between the grid's own enumerations and the same-named ones in Janus.Data, with one
 * static switch per pair; the argument type picks the overload. Most pairs go both ways and map
 * member for member, but a few rename a value: CheckChildRows/CheckStateDependsOnChild,
 * UnboundKeepValues/Unbound, ExpandedRow/ExpandedGroup. On an unlisted value most converters
 * throw, while the InheritableBoolean, GroupTotals and NewRowPosition ones fall back to Default
 * and ToBoolean uses a caller-given value. No fields are kept, so calls need no order.
 */
using System;
using System.ComponentModel;
using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
	internal class DataEnumConverter
	{
		/// <summary>
		/// Only CompositeColumns and ConditionalGroupRows have grid counterparts. Any other
		/// Janus.Data value throws InvalidEnumArgumentException.
		/// </summary>
		internal static CustomGroupType Convert(Janus.Data.CustomGroupType value)
		{
			Janus.Data.CustomGroupType customGroupType = value;
			Janus.Data.CustomGroupType customGroupType2 = customGroupType;
			CustomGroupType result;
			switch (customGroupType2)
			{
			case Janus.Data.CustomGroupType.CompositeColumns:
			{
				result = CustomGroupType.CompositeColumns;
				return result;
			}
			case Janus.Data.CustomGroupType.ConditionalGroupRows:
			{
				result = CustomGroupType.ConditionalGroupRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Each of the three check states maps to the RowCheckState of the same name. A value
		/// outside them throws InvalidEnumArgumentException rather than being coerced to one of the
		/// three.
		/// </summary>
		internal static RowCheckState Convert(Janus.Data.CheckedState value)
		{
			Janus.Data.CheckedState checkedState = value;
			Janus.Data.CheckedState checkedState2 = checkedState;
			RowCheckState result;
			switch (checkedState2)
			{
			case Janus.Data.CheckedState.Checked:
			{
				result = RowCheckState.Checked;
				return result;
			}
			case Janus.Data.CheckedState.Unchecked:
			{
				result = RowCheckState.Unchecked;
				return result;
			}
			case Janus.Data.CheckedState.Mixed:
			{
				result = RowCheckState.Mixed;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above, so Convert(Convert(RowCheckState.Mixed)) yields Mixed
		/// again. Values outside the three states throw the same exception.
		/// </summary>
		internal static Janus.Data.CheckedState Convert(RowCheckState value)
		{
			RowCheckState rowCheckState = value;
			RowCheckState rowCheckState2 = rowCheckState;
			Janus.Data.CheckedState result;
			switch (rowCheckState2)
			{
			case RowCheckState.Checked:
			{
				result = Janus.Data.CheckedState.Checked;
				return result;
			}
			case RowCheckState.Unchecked:
			{
				result = Janus.Data.CheckedState.Unchecked;
				return result;
			}
			case RowCheckState.Mixed:
			{
				result = Janus.Data.CheckedState.Mixed;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// The names differ here: the data layer's CheckChildRows becomes the grid's
		/// CheckStateDependsOnChild, while CheckIndividualRows keeps its name. Any other value
		/// throws InvalidEnumArgumentException.
		/// </summary>
		internal static RowCheckStateBehavior Convert(Janus.Data.CheckedBehavior value)
		{
			Janus.Data.CheckedBehavior checkedBehavior = value;
			Janus.Data.CheckedBehavior checkedBehavior2 = checkedBehavior;
			RowCheckStateBehavior result;
			switch (checkedBehavior2)
			{
			case Janus.Data.CheckedBehavior.CheckChildRows:
			{
				result = RowCheckStateBehavior.CheckStateDependsOnChild;
				return result;
			}
			case Janus.Data.CheckedBehavior.CheckIndividualRows:
			{
				result = RowCheckStateBehavior.CheckIndividualRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Reverse of the map above: CheckStateDependsOnChild goes back to CheckChildRows. The
		/// order of the cases has no effect on the result.
		/// </summary>
		internal static Janus.Data.CheckedBehavior Convert(RowCheckStateBehavior value)
		{
			RowCheckStateBehavior rowCheckStateBehavior = value;
			RowCheckStateBehavior rowCheckStateBehavior2 = rowCheckStateBehavior;
			Janus.Data.CheckedBehavior result;
			switch (rowCheckStateBehavior2)
			{
			case RowCheckStateBehavior.CheckIndividualRows:
			{
				result = Janus.Data.CheckedBehavior.CheckIndividualRows;
				return result;
			}
			case RowCheckStateBehavior.CheckStateDependsOnChild:
			{
				result = Janus.Data.CheckedBehavior.CheckChildRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Bound and Unbound keep their names. Anything else throws InvalidEnumArgumentException,
		/// and no Default member is passed through.
		/// </summary>
		internal static BoundMode Convert(Janus.Data.BoundMode value)
		{
			Janus.Data.BoundMode boundMode = value;
			Janus.Data.BoundMode boundMode2 = boundMode;
			BoundMode result;
			switch (boundMode2)
			{
			case Janus.Data.BoundMode.Bound:
			{
				result = BoundMode.Bound;
				return result;
			}
			case Janus.Data.BoundMode.Unbound:
			{
				result = BoundMode.Unbound;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// A three-way map in which the data side's UnboundKeepValues is called plain Unbound in
		/// the grid, while Bound and UnboundFetch keep their names. For example, a data column in
		/// UnboundKeepValues mode reports ColumnBoundMode.Unbound.
		/// </summary>
		internal static ColumnBoundMode Convert(Janus.Data.ColumnBoundMode value)
		{
			Janus.Data.ColumnBoundMode columnBoundMode = value;
			Janus.Data.ColumnBoundMode columnBoundMode2 = columnBoundMode;
			ColumnBoundMode result;
			switch (columnBoundMode2)
			{
			case Janus.Data.ColumnBoundMode.Bound:
			{
				result = ColumnBoundMode.Bound;
				return result;
			}
			case Janus.Data.ColumnBoundMode.UnboundFetch:
			{
				result = ColumnBoundMode.UnboundFetch;
				return result;
			}
			case Janus.Data.ColumnBoundMode.UnboundKeepValues:
			{
				result = ColumnBoundMode.Unbound;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Reverse of the above. Unbound goes back to UnboundKeepValues, never to UnboundFetch, so
		/// a round trip starting from either side returns the value it began with; e.g.
		/// UnboundKeepValues to Unbound to UnboundKeepValues.
		/// </summary>
		internal static Janus.Data.ColumnBoundMode Convert(ColumnBoundMode value)
		{
			ColumnBoundMode columnBoundMode = value;
			ColumnBoundMode columnBoundMode2 = columnBoundMode;
			Janus.Data.ColumnBoundMode result;
			switch (columnBoundMode2)
			{
			case ColumnBoundMode.Bound:
			{
				result = Janus.Data.ColumnBoundMode.Bound;
				return result;
			}
			case ColumnBoundMode.Unbound:
			{
				result = Janus.Data.ColumnBoundMode.UnboundKeepValues;
				return result;
			}
			case ColumnBoundMode.UnboundFetch:
			{
				result = Janus.Data.ColumnBoundMode.UnboundFetch;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Text and Value keep their names in both directions. Any other value throws
		/// InvalidEnumArgumentException.
		/// </summary>
		internal static ColumnCompareTarget Convert(Janus.Data.CompareTarget value)
		{
			Janus.Data.CompareTarget compareTarget = value;
			Janus.Data.CompareTarget compareTarget2 = compareTarget;
			ColumnCompareTarget result;
			switch (compareTarget2)
			{
			case Janus.Data.CompareTarget.Text:
			{
				result = ColumnCompareTarget.Text;
				return result;
			}
			case Janus.Data.CompareTarget.Value:
			{
				result = ColumnCompareTarget.Value;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above; Convert(Convert(ColumnCompareTarget.Text)) gives Text
		/// again.
		/// </summary>
		internal static Janus.Data.CompareTarget Convert(ColumnCompareTarget value)
		{
			ColumnCompareTarget columnCompareTarget = value;
			ColumnCompareTarget columnCompareTarget2 = columnCompareTarget;
			Janus.Data.CompareTarget result;
			switch (columnCompareTarget2)
			{
			case ColumnCompareTarget.Text:
			{
				result = Janus.Data.CompareTarget.Text;
				return result;
			}
			case ColumnCompareTarget.Value:
			{
				result = Janus.Data.CompareTarget.Value;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Unlike most converters here, this one never throws. Anything other than True or False,
		/// the data side's Default included, becomes the grid's InheritableBoolean.Default.
		/// </summary>
		internal static InheritableBoolean Convert(Janus.Data.InheritableBoolean value)
		{
			Janus.Data.InheritableBoolean inheritableBoolean = value;
			Janus.Data.InheritableBoolean inheritableBoolean2 = inheritableBoolean;
			InheritableBoolean result;
			switch (inheritableBoolean2)
			{
			case Janus.Data.InheritableBoolean.True:
			{
				result = InheritableBoolean.True;
				return result;
			}
			case Janus.Data.InheritableBoolean.False:
			{
				result = InheritableBoolean.False;
				return result;
			}
			}
			result = InheritableBoolean.Default;
			return result;
		}

		/// <summary>
		/// The same fallback in the other direction: any value other than True or False becomes
		/// Janus.Data.InheritableBoolean.Default, so a grid Default survives the round trip.
		/// </summary>
		internal static Janus.Data.InheritableBoolean Convert(InheritableBoolean value)
		{
			InheritableBoolean inheritableBoolean = value;
			InheritableBoolean inheritableBoolean2 = inheritableBoolean;
			Janus.Data.InheritableBoolean result;
			switch (inheritableBoolean2)
			{
			case InheritableBoolean.True:
			{
				result = Janus.Data.InheritableBoolean.True;
				return result;
			}
			case InheritableBoolean.False:
			{
				result = Janus.Data.InheritableBoolean.False;
				return result;
			}
			}
			result = Janus.Data.InheritableBoolean.Default;
			return result;
		}

		/// <summary>
		/// The data side's ExpandedRow is named ExpandedGroup in the grid, while Never and Always
		/// keep their names. Every other value, Default included, falls through to
		/// GroupTotals.Default without an exception.
		/// </summary>
		internal static GroupTotals Convert(Janus.Data.GroupTotals value)
		{
			Janus.Data.GroupTotals groupTotals = value;
			Janus.Data.GroupTotals groupTotals2 = groupTotals;
			GroupTotals result;
			switch (groupTotals2)
			{
			case Janus.Data.GroupTotals.Never:
			{
				result = GroupTotals.Never;
				return result;
			}
			case Janus.Data.GroupTotals.Always:
			{
				result = GroupTotals.Always;
				return result;
			}
			case Janus.Data.GroupTotals.ExpandedRow:
			{
				result = GroupTotals.ExpandedGroup;
				return result;
			}
			}
			result = GroupTotals.Default;
			return result;
		}

		/// <summary>
		/// ExpandedGroup goes back to ExpandedRow. Anything else becomes
		/// Janus.Data.GroupTotals.Default, so this direction also never throws.
		/// </summary>
		internal static Janus.Data.GroupTotals Convert(GroupTotals value)
		{
			GroupTotals groupTotals = value;
			GroupTotals groupTotals2 = groupTotals;
			Janus.Data.GroupTotals result;
			switch (groupTotals2)
			{
			case GroupTotals.Never:
			{
				result = Janus.Data.GroupTotals.Never;
				return result;
			}
			case GroupTotals.Always:
			{
				result = Janus.Data.GroupTotals.Always;
				return result;
			}
			case GroupTotals.ExpandedGroup:
			{
				result = Janus.Data.GroupTotals.ExpandedRow;
				return result;
			}
			}
			result = Janus.Data.GroupTotals.Default;
			return result;
		}

		/// <summary>
		/// TopRow and BottomRow map by name, and every other value falls back to
		/// NewRowPosition.Default instead of throwing.
		/// </summary>
		internal static NewRowPosition Convert(Janus.Data.NewRowPosition value)
		{
			Janus.Data.NewRowPosition newRowPosition = value;
			Janus.Data.NewRowPosition newRowPosition2 = newRowPosition;
			NewRowPosition result;
			switch (newRowPosition2)
			{
			case Janus.Data.NewRowPosition.TopRow:
			{
				result = NewRowPosition.TopRow;
				return result;
			}
			case Janus.Data.NewRowPosition.BottomRow:
			{
				result = NewRowPosition.BottomRow;
				return result;
			}
			}
			result = NewRowPosition.Default;
			return result;
		}

		/// <summary>
		/// Mirrors the converter above: TopRow and BottomRow pass through, and the rest become
		/// Janus.Data.NewRowPosition.Default.
		/// </summary>
		internal static Janus.Data.NewRowPosition Convert(NewRowPosition value)
		{
			NewRowPosition newRowPosition = value;
			NewRowPosition newRowPosition2 = newRowPosition;
			Janus.Data.NewRowPosition result;
			switch (newRowPosition2)
			{
			case NewRowPosition.TopRow:
			{
				result = Janus.Data.NewRowPosition.TopRow;
				return result;
			}
			case NewRowPosition.BottomRow:
			{
				result = Janus.Data.NewRowPosition.BottomRow;
				return result;
			}
			}
			result = Janus.Data.NewRowPosition.Default;
			return result;
		}

		/// <summary>
		/// Ascending and Descending map by name. Any other value throws
		/// InvalidEnumArgumentException.
		/// </summary>
		internal static SortOrder Convert(Janus.Data.SortOrder value)
		{
			Janus.Data.SortOrder sortOrder = value;
			Janus.Data.SortOrder sortOrder2 = sortOrder;
			SortOrder result;
			switch (sortOrder2)
			{
			case Janus.Data.SortOrder.Ascending:
			{
				result = SortOrder.Ascending;
				return result;
			}
			case Janus.Data.SortOrder.Descending:
			{
				result = SortOrder.Descending;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Ascending and Descending map back by name. Any other value throws
		/// NotImplementedException, not the InvalidEnumArgumentException of the forward direction,
		/// so a caller that catches only the latter will not catch this one.
		/// </summary>
		internal static Janus.Data.SortOrder Convert(SortOrder value)
		{
			SortOrder sortOrder = value;
			SortOrder sortOrder2 = sortOrder;
			Janus.Data.SortOrder result;
			switch (sortOrder2)
			{
			case SortOrder.Ascending:
			{
				result = Janus.Data.SortOrder.Ascending;
				return result;
			}
			case SortOrder.Descending:
			{
				result = Janus.Data.SortOrder.Descending;
				return result;
			}
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Converts each of the eighteen condition operators to the grid operator of the same name,
		/// from Equal through EndsWith, with negated forms such as NotBetween and NotIsEmpty kept
		/// distinct. Any other value throws InvalidEnumArgumentException.
		/// </summary>
		internal static ConditionOperator Convert(Janus.Data.ConditionOperator value)
		{
			Janus.Data.ConditionOperator conditionOperator = value;
			Janus.Data.ConditionOperator conditionOperator2 = conditionOperator;
			ConditionOperator result;
			switch (conditionOperator2)
			{
			case Janus.Data.ConditionOperator.Equal:
			{
				result = ConditionOperator.Equal;
				return result;
			}
			case Janus.Data.ConditionOperator.NotEqual:
			{
				result = ConditionOperator.NotEqual;
				return result;
			}
			case Janus.Data.ConditionOperator.GreaterThan:
			{
				result = ConditionOperator.GreaterThan;
				return result;
			}
			case Janus.Data.ConditionOperator.LessThan:
			{
				result = ConditionOperator.LessThan;
				return result;
			}
			case Janus.Data.ConditionOperator.GreaterThanOrEqualTo:
			{
				result = ConditionOperator.GreaterThanOrEqualTo;
				return result;
			}
			case Janus.Data.ConditionOperator.LessThanOrEqualTo:
			{
				result = ConditionOperator.LessThanOrEqualTo;
				return result;
			}
			case Janus.Data.ConditionOperator.Between:
			{
				result = ConditionOperator.Between;
				return result;
			}
			case Janus.Data.ConditionOperator.NotBetween:
			{
				result = ConditionOperator.NotBetween;
				return result;
			}
			case Janus.Data.ConditionOperator.Contains:
			{
				result = ConditionOperator.Contains;
				return result;
			}
			case Janus.Data.ConditionOperator.NotContains:
			{
				result = ConditionOperator.NotContains;
				return result;
			}
			case Janus.Data.ConditionOperator.IsNull:
			{
				result = ConditionOperator.IsNull;
				return result;
			}
			case Janus.Data.ConditionOperator.NotIsNull:
			{
				result = ConditionOperator.NotIsNull;
				return result;
			}
			case Janus.Data.ConditionOperator.IsEmpty:
			{
				result = ConditionOperator.IsEmpty;
				return result;
			}
			case Janus.Data.ConditionOperator.NotIsEmpty:
			{
				result = ConditionOperator.NotIsEmpty;
				return result;
			}
			case Janus.Data.ConditionOperator.In:
			{
				result = ConditionOperator.In;
				return result;
			}
			case Janus.Data.ConditionOperator.NotIn:
			{
				result = ConditionOperator.NotIn;
				return result;
			}
			case Janus.Data.ConditionOperator.BeginsWith:
			{
				result = ConditionOperator.BeginsWith;
				return result;
			}
			case Janus.Data.ConditionOperator.EndsWith:
			{
				result = ConditionOperator.EndsWith;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// None, And, Or and Xor map by name. An unlisted value throws NotImplementedException.
		/// </summary>
		internal static LogicalOperator Convert(Janus.Data.LogicalOperator value)
		{
			Janus.Data.LogicalOperator logicalOperator = value;
			Janus.Data.LogicalOperator logicalOperator2 = logicalOperator;
			LogicalOperator result;
			switch (logicalOperator2)
			{
			case Janus.Data.LogicalOperator.None:
			{
				result = LogicalOperator.None;
				return result;
			}
			case Janus.Data.LogicalOperator.And:
			{
				result = LogicalOperator.And;
				return result;
			}
			case Janus.Data.LogicalOperator.Or:
			{
				result = LogicalOperator.Or;
				return result;
			}
			case Janus.Data.LogicalOperator.Xor:
			{
				result = LogicalOperator.Xor;
				return result;
			}
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Inverse of the converter above, with the same four members and the same
		/// NotImplementedException for anything else.
		/// </summary>
		internal static Janus.Data.LogicalOperator Convert(LogicalOperator value)
		{
			LogicalOperator logicalOperator = value;
			LogicalOperator logicalOperator2 = logicalOperator;
			Janus.Data.LogicalOperator result;
			switch (logicalOperator2)
			{
			case LogicalOperator.None:
			{
				result = Janus.Data.LogicalOperator.None;
				return result;
			}
			case LogicalOperator.And:
			{
				result = Janus.Data.LogicalOperator.And;
				return result;
			}
			case LogicalOperator.Or:
			{
				result = Janus.Data.LogicalOperator.Or;
				return result;
			}
			case LogicalOperator.Xor:
			{
				result = Janus.Data.LogicalOperator.Xor;
				return result;
			}
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Settles a tri-state setting: True and False decide directly, and any other value,
		/// Default included, takes defaultValue. For example, ToBoolean(InheritableBoolean.Default,
		/// true) returns true. Unlike Convert(InheritableBoolean, bool) further down, it never
		/// throws.
		/// </summary>
		internal static bool ToBoolean(InheritableBoolean value, bool defaultValue)
		{
			InheritableBoolean inheritableBoolean = value;
			InheritableBoolean inheritableBoolean2 = inheritableBoolean;
			bool result;
			switch (inheritableBoolean2)
			{
			case InheritableBoolean.False:
			{
				result = false;
				return result;
			}
			case InheritableBoolean.True:
			{
				result = true;
				return result;
			}
			}
			result = defaultValue;
			return result;
		}

		/// <summary>
		/// Never yields Default, because a plain bool carries no inherit choice. Gives the same
		/// result as Convert(bool).
		/// </summary>
		internal static InheritableBoolean ToInheritableBoolean(bool value)
		{
			InheritableBoolean result;
			if (value)
			{
				result = InheritableBoolean.True;
			}
			else
			{
				result = InheritableBoolean.False;
			}
			return result;
		}

		/// <summary>
		/// Converts grid aggregates to the data layer's. All eight functions, from None and Count
		/// through StdDeviation and ValueCount, keep their names, and any other value throws
		/// InvalidEnumArgumentException.
		/// </summary>
		internal static Janus.Data.AggregateFunction Convert(AggregateFunction value)
		{
			AggregateFunction aggregateFunction = value;
			AggregateFunction aggregateFunction2 = aggregateFunction;
			Janus.Data.AggregateFunction result;
			switch (aggregateFunction2)
			{
			case AggregateFunction.None:
			{
				result = Janus.Data.AggregateFunction.None;
				return result;
			}
			case AggregateFunction.Count:
			{
				result = Janus.Data.AggregateFunction.Count;
				return result;
			}
			case AggregateFunction.Sum:
			{
				result = Janus.Data.AggregateFunction.Sum;
				return result;
			}
			case AggregateFunction.Average:
			{
				result = Janus.Data.AggregateFunction.Average;
				return result;
			}
			case AggregateFunction.Min:
			{
				result = Janus.Data.AggregateFunction.Min;
				return result;
			}
			case AggregateFunction.Max:
			{
				result = Janus.Data.AggregateFunction.Max;
				return result;
			}
			case AggregateFunction.StdDeviation:
			{
				result = Janus.Data.AggregateFunction.StdDeviation;
				return result;
			}
			case AggregateFunction.ValueCount:
			{
				result = Janus.Data.AggregateFunction.ValueCount;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Twelve grouping intervals, from Default and Value through the date and time parts to
		/// OutlookDates, map by name. Default is an explicit case here, not a fallback, so an
		/// unlisted value throws InvalidEnumArgumentException.
		/// </summary>
		internal static Janus.Data.GroupInterval Convert(GroupInterval value)
		{
			GroupInterval groupInterval = value;
			GroupInterval groupInterval2 = groupInterval;
			Janus.Data.GroupInterval result;
			switch (groupInterval2)
			{
			case GroupInterval.Default:
			{
				result = Janus.Data.GroupInterval.Default;
				return result;
			}
			case GroupInterval.Value:
			{
				result = Janus.Data.GroupInterval.Value;
				return result;
			}
			case GroupInterval.Text:
			{
				result = Janus.Data.GroupInterval.Text;
				return result;
			}
			case GroupInterval.Alphabetical:
			{
				result = Janus.Data.GroupInterval.Alphabetical;
				return result;
			}
			case GroupInterval.Date:
			{
				result = Janus.Data.GroupInterval.Date;
				return result;
			}
			case GroupInterval.Month:
			{
				result = Janus.Data.GroupInterval.Month;
				return result;
			}
			case GroupInterval.Quarter:
			{
				result = Janus.Data.GroupInterval.Quarter;
				return result;
			}
			case GroupInterval.Year:
			{
				result = Janus.Data.GroupInterval.Year;
				return result;
			}
			case GroupInterval.Hour:
			{
				result = Janus.Data.GroupInterval.Hour;
				return result;
			}
			case GroupInterval.Minute:
			{
				result = Janus.Data.GroupInterval.Minute;
				return result;
			}
			case GroupInterval.Second:
			{
				result = Janus.Data.GroupInterval.Second;
				return result;
			}
			case GroupInterval.OutlookDates:
			{
				result = Janus.Data.GroupInterval.OutlookDates;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above over the same twelve members, so
		/// Convert(Convert(GroupInterval.Quarter)) gives Quarter again.
		/// </summary>
		internal static GroupInterval Convert(Janus.Data.GroupInterval value)
		{
			Janus.Data.GroupInterval groupInterval = value;
			Janus.Data.GroupInterval groupInterval2 = groupInterval;
			GroupInterval result;
			switch (groupInterval2)
			{
			case Janus.Data.GroupInterval.Default:
			{
				result = GroupInterval.Default;
				return result;
			}
			case Janus.Data.GroupInterval.Value:
			{
				result = GroupInterval.Value;
				return result;
			}
			case Janus.Data.GroupInterval.Text:
			{
				result = GroupInterval.Text;
				return result;
			}
			case Janus.Data.GroupInterval.Alphabetical:
			{
				result = GroupInterval.Alphabetical;
				return result;
			}
			case Janus.Data.GroupInterval.Date:
			{
				result = GroupInterval.Date;
				return result;
			}
			case Janus.Data.GroupInterval.Month:
			{
				result = GroupInterval.Month;
				return result;
			}
			case Janus.Data.GroupInterval.Quarter:
			{
				result = GroupInterval.Quarter;
				return result;
			}
			case Janus.Data.GroupInterval.Year:
			{
				result = GroupInterval.Year;
				return result;
			}
			case Janus.Data.GroupInterval.Hour:
			{
				result = GroupInterval.Hour;
				return result;
			}
			case Janus.Data.GroupInterval.Minute:
			{
				result = GroupInterval.Minute;
				return result;
			}
			case Janus.Data.GroupInterval.Second:
			{
				result = GroupInterval.Second;
				return result;
			}
			case Janus.Data.GroupInterval.OutlookDates:
			{
				result = GroupInterval.OutlookDates;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// The four format modes (UseDefault, UseIFormattable, UseStringFormat, UseInputMask) map
		/// by name. Any other value throws InvalidEnumArgumentException.
		/// </summary>
		internal static Janus.Data.FormatMode Convert(FormatMode value)
		{
			FormatMode formatMode = value;
			FormatMode formatMode2 = formatMode;
			Janus.Data.FormatMode result;
			switch (formatMode2)
			{
			case FormatMode.UseDefault:
			{
				result = Janus.Data.FormatMode.UseDefault;
				return result;
			}
			case FormatMode.UseIFormattable:
			{
				result = Janus.Data.FormatMode.UseIFormattable;
				return result;
			}
			case FormatMode.UseStringFormat:
			{
				result = Janus.Data.FormatMode.UseStringFormat;
				return result;
			}
			case FormatMode.UseInputMask:
			{
				result = Janus.Data.FormatMode.UseInputMask;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above over the same four members, with the same exception for
		/// anything else.
		/// </summary>
		internal static FormatMode Convert(Janus.Data.FormatMode value)
		{
			Janus.Data.FormatMode formatMode = value;
			Janus.Data.FormatMode formatMode2 = formatMode;
			FormatMode result;
			switch (formatMode2)
			{
			case Janus.Data.FormatMode.UseDefault:
			{
				result = FormatMode.UseDefault;
				return result;
			}
			case Janus.Data.FormatMode.UseIFormattable:
			{
				result = FormatMode.UseIFormattable;
				return result;
			}
			case Janus.Data.FormatMode.UseStringFormat:
			{
				result = FormatMode.UseStringFormat;
				return result;
			}
			case Janus.Data.FormatMode.UseInputMask:
			{
				result = FormatMode.UseInputMask;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Default, Expanded and Collapsed map by name. Because Default is an explicit case, an
		/// unlisted value throws rather than falling back as it does for GroupTotals.
		/// </summary>
		internal static Janus.Data.GroupMode Convert(GroupMode value)
		{
			GroupMode groupMode = value;
			GroupMode groupMode2 = groupMode;
			Janus.Data.GroupMode result;
			switch (groupMode2)
			{
			case GroupMode.Default:
			{
				result = Janus.Data.GroupMode.Default;
				return result;
			}
			case GroupMode.Expanded:
			{
				result = Janus.Data.GroupMode.Expanded;
				return result;
			}
			case GroupMode.Collapsed:
			{
				result = Janus.Data.GroupMode.Collapsed;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above; the three group modes round-trip unchanged.
		/// </summary>
		internal static GroupMode Convert(Janus.Data.GroupMode value)
		{
			Janus.Data.GroupMode groupMode = value;
			Janus.Data.GroupMode groupMode2 = groupMode;
			GroupMode result;
			switch (groupMode2)
			{
			case Janus.Data.GroupMode.Default:
			{
				result = GroupMode.Default;
				return result;
			}
			case Janus.Data.GroupMode.Expanded:
			{
				result = GroupMode.Expanded;
				return result;
			}
			case Janus.Data.GroupMode.Collapsed:
			{
				result = GroupMode.Collapsed;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// AllRows and RootRows map by name. Any other value throws InvalidEnumArgumentException.
		/// </summary>
		internal static SelfReferencingAggregationMode Convert(Janus.Data.SelfReferencingAggregationMode value)
		{
			Janus.Data.SelfReferencingAggregationMode selfReferencingAggregationMode = value;
			Janus.Data.SelfReferencingAggregationMode selfReferencingAggregationMode2 = selfReferencingAggregationMode;
			SelfReferencingAggregationMode result;
			switch (selfReferencingAggregationMode2)
			{
			case Janus.Data.SelfReferencingAggregationMode.AllRows:
			{
				result = SelfReferencingAggregationMode.AllRows;
				return result;
			}
			case Janus.Data.SelfReferencingAggregationMode.RootRows:
			{
				result = SelfReferencingAggregationMode.RootRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Maps back by name. Here an unlisted value throws NotImplementedException, which differs
		/// from the forward direction.
		/// </summary>
		internal static Janus.Data.SelfReferencingAggregationMode Convert(SelfReferencingAggregationMode value)
		{
			SelfReferencingAggregationMode selfReferencingAggregationMode = value;
			SelfReferencingAggregationMode selfReferencingAggregationMode2 = selfReferencingAggregationMode;
			Janus.Data.SelfReferencingAggregationMode result;
			switch (selfReferencingAggregationMode2)
			{
			case SelfReferencingAggregationMode.AllRows:
			{
				result = Janus.Data.SelfReferencingAggregationMode.AllRows;
				return result;
			}
			case SelfReferencingAggregationMode.RootRows:
			{
				result = Janus.Data.SelfReferencingAggregationMode.RootRows;
				return result;
			}
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// ParentRows and AllRows keep their names. Anything else throws
		/// InvalidEnumArgumentException.
		/// </summary>
		internal static HierarchicalGroupMode Convert(Janus.Data.HierarchicalGroupMode value)
		{
			Janus.Data.HierarchicalGroupMode hierarchicalGroupMode = value;
			Janus.Data.HierarchicalGroupMode hierarchicalGroupMode2 = hierarchicalGroupMode;
			HierarchicalGroupMode result;
			switch (hierarchicalGroupMode2)
			{
			case Janus.Data.HierarchicalGroupMode.ParentRows:
			{
				result = HierarchicalGroupMode.ParentRows;
				return result;
			}
			case Janus.Data.HierarchicalGroupMode.AllRows:
			{
				result = HierarchicalGroupMode.AllRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above, with the same two members and the same exception.
		/// </summary>
		internal static Janus.Data.HierarchicalGroupMode Convert(HierarchicalGroupMode value)
		{
			HierarchicalGroupMode hierarchicalGroupMode = value;
			HierarchicalGroupMode hierarchicalGroupMode2 = hierarchicalGroupMode;
			Janus.Data.HierarchicalGroupMode result;
			switch (hierarchicalGroupMode2)
			{
			case HierarchicalGroupMode.ParentRows:
			{
				result = Janus.Data.HierarchicalGroupMode.ParentRows;
				return result;
			}
			case HierarchicalGroupMode.AllRows:
			{
				result = Janus.Data.HierarchicalGroupMode.AllRows;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// UseChildTables, SelfReferencingChildList and SelfReferencing map by name. Any other
		/// value throws InvalidEnumArgumentException.
		/// </summary>
		internal static HierarchicalMode Convert(Janus.Data.HierarchicalMode value)
		{
			Janus.Data.HierarchicalMode hierarchicalMode = value;
			Janus.Data.HierarchicalMode hierarchicalMode2 = hierarchicalMode;
			HierarchicalMode result;
			switch (hierarchicalMode2)
			{
			case Janus.Data.HierarchicalMode.UseChildTables:
			{
				result = HierarchicalMode.UseChildTables;
				return result;
			}
			case Janus.Data.HierarchicalMode.SelfReferencingChildList:
			{
				result = HierarchicalMode.SelfReferencingChildList;
				return result;
			}
			case Janus.Data.HierarchicalMode.SelfReferencing:
			{
				result = HierarchicalMode.SelfReferencing;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above; each of the three hierarchy modes comes back unchanged
		/// after a round trip.
		/// </summary>
		internal static Janus.Data.HierarchicalMode Convert(HierarchicalMode value)
		{
			HierarchicalMode hierarchicalMode = value;
			HierarchicalMode hierarchicalMode2 = hierarchicalMode;
			Janus.Data.HierarchicalMode result;
			switch (hierarchicalMode2)
			{
			case HierarchicalMode.UseChildTables:
			{
				result = Janus.Data.HierarchicalMode.UseChildTables;
				return result;
			}
			case HierarchicalMode.SelfReferencingChildList:
			{
				result = Janus.Data.HierarchicalMode.SelfReferencingChildList;
				return result;
			}
			case HierarchicalMode.SelfReferencing:
			{
				result = Janus.Data.HierarchicalMode.SelfReferencing;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// NullValue, UseParentRootValue and SelfReferencingNode map by name. An unlisted value
		/// throws InvalidEnumArgumentException.
		/// </summary>
		internal static ParentRootMode Convert(Janus.Data.ParentRootMode value)
		{
			Janus.Data.ParentRootMode parentRootMode = value;
			Janus.Data.ParentRootMode parentRootMode2 = parentRootMode;
			ParentRootMode result;
			switch (parentRootMode2)
			{
			case Janus.Data.ParentRootMode.NullValue:
			{
				result = ParentRootMode.NullValue;
				return result;
			}
			case Janus.Data.ParentRootMode.UseParentRootValue:
			{
				result = ParentRootMode.UseParentRootValue;
				return result;
			}
			case Janus.Data.ParentRootMode.SelfReferencingNode:
			{
				result = ParentRootMode.SelfReferencingNode;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Inverse of the converter above over the same three members.
		/// </summary>
		internal static Janus.Data.ParentRootMode Convert(ParentRootMode value)
		{
			ParentRootMode parentRootMode = value;
			ParentRootMode parentRootMode2 = parentRootMode;
			Janus.Data.ParentRootMode result;
			switch (parentRootMode2)
			{
			case ParentRootMode.NullValue:
			{
				result = Janus.Data.ParentRootMode.NullValue;
				return result;
			}
			case ParentRootMode.UseParentRootValue:
			{
				result = Janus.Data.ParentRootMode.UseParentRootValue;
				return result;
			}
			case ParentRootMode.SelfReferencingNode:
			{
				result = Janus.Data.ParentRootMode.SelfReferencingNode;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		/// <summary>
		/// Converts grid total visibility to the data layer's. Default, Visible, Hidden and
		/// VisibleWhenExpanded keep their names, and Default is an explicit case, so an unlisted
		/// value throws InvalidEnumArgumentException.
		/// </summary>
		internal static Janus.Data.GroupTotalVisibility Convert(GroupTotalVisibility value)
		{
			GroupTotalVisibility groupTotalVisibility = value;
			GroupTotalVisibility groupTotalVisibility2 = groupTotalVisibility;
			Janus.Data.GroupTotalVisibility result;
			switch (groupTotalVisibility2)
			{
			case GroupTotalVisibility.Default:
			{
				result = Janus.Data.GroupTotalVisibility.Default;
				return result;
			}
			case GroupTotalVisibility.Visible:
			{
				result = Janus.Data.GroupTotalVisibility.Visible;
				return result;
			}
			case GroupTotalVisibility.Hidden:
			{
				result = Janus.Data.GroupTotalVisibility.Hidden;
				return result;
			}
			case GroupTotalVisibility.VisibleWhenExpanded:
			{
				result = Janus.Data.GroupTotalVisibility.VisibleWhenExpanded;
				return result;
			}
			}
			throw new InvalidEnumArgumentException();
		}

		// A setting the data manager keeps as a flag, as the grid's inheritable setting.
		internal static InheritableBoolean Convert(bool value)
		{
			// Gives the same result as ToInheritableBoolean, so a true argument yields
			// InheritableBoolean.True and Default never comes out.
			return value ? InheritableBoolean.True : InheritableBoolean.False;
		}

		// The grid's inheritable setting as the data manager's flag: Default gives defaultValue.
		internal static bool Convert(InheritableBoolean value, bool defaultValue)
		{
			// Only the three named members are accepted. Unlike ToBoolean, a value outside them is
			// not defaulted: it leaves the switch and reaches the throw.
			switch (value)
			{
				case InheritableBoolean.True:
					return true;
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.Default:
					return defaultValue;
			}
			throw new InvalidEnumArgumentException();
		}
	}
}
