using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace Janus.Web.GridEX.Data
{
	/// <summary>
	/// 
	/// Static conversion methods from/to Library external values and internal Data Classes.
	/// Provides static converting methods/functions.
	/// </summary>
	internal class JNSV
	{
		// GENERICS
		internal static bool ConvertBool(InheritableBoolean b, bool defaultValue)
		{
			switch (b)
			{
				case InheritableBoolean.True:
					return true;
				case InheritableBoolean.False:
					return false;
				default:
					return defaultValue;
			}
		}

		internal static InheritableBoolean ConvertInheritableBoolean(bool b)
		{
			return b ? InheritableBoolean.True : InheritableBoolean.False;
		}

		// AggregateFunction
		internal static Janus.Web.Data.AggregateFunction ConvertIn(AggregateFunction val)
		{
			switch (val)
			{
				case AggregateFunction.Average:
					return Janus.Web.Data.AggregateFunction.Average;
				case AggregateFunction.Count:
					return Janus.Web.Data.AggregateFunction.Count;
				case AggregateFunction.Max:
					return Janus.Web.Data.AggregateFunction.Max;
				case AggregateFunction.Min:
					return Janus.Web.Data.AggregateFunction.Min;
				case AggregateFunction.None:
					return Janus.Web.Data.AggregateFunction.None;
				case AggregateFunction.StdDeviation:
					return Janus.Web.Data.AggregateFunction.StdDeviation;
				case AggregateFunction.Sum:
					return Janus.Web.Data.AggregateFunction.Sum;
				case AggregateFunction.ValueCount:
					return Janus.Web.Data.AggregateFunction.ValueCount;
				default:
					throw new InvalidEnumArgumentException();

			}

		}

		internal static AggregateFunction ConvertOut(Janus.Web.Data.AggregateFunction val)
		{
			switch (val)
			{
				case Janus.Web.Data.AggregateFunction.Average:
					return AggregateFunction.Average;
				case Janus.Web.Data.AggregateFunction.Count:
					return AggregateFunction.Count;
				case Janus.Web.Data.AggregateFunction.Max:
					return AggregateFunction.Max;
				case Janus.Web.Data.AggregateFunction.Min:
					return AggregateFunction.Min;
				case Janus.Web.Data.AggregateFunction.None:
					return AggregateFunction.None;
				case Janus.Web.Data.AggregateFunction.StdDeviation:
					return AggregateFunction.StdDeviation;
				case Janus.Web.Data.AggregateFunction.Sum:
					return AggregateFunction.Sum;
				case Janus.Web.Data.AggregateFunction.ValueCount:
					return AggregateFunction.ValueCount;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

                // BoundMode
		internal static Janus.Web.Data.BoundMode ConvertIn( BoundMode val)
		{
                        switch (val)
			{
				case BoundMode.Bound:
					return Janus.Web.Data.BoundMode.Bound;
				case BoundMode.Unbound:
					return Janus.Web.Data.BoundMode.Unbound;
				default:
					throw new InvalidEnumArgumentException();
			}
		}


		internal static BoundMode ConvertOut(Janus.Web.Data.BoundMode val)
		{
			switch (val)
			{
				case Janus.Web.Data.BoundMode.Bound:
					return BoundMode.Bound;
				case Janus.Web.Data.BoundMode.Unbound:
					return BoundMode.Unbound;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// CheckState
		internal static RowCheckState ConvertOut(Janus.Web.Data.CheckedState val)
		{
			switch (val)
			{
				case Janus.Web.Data.CheckedState.Checked:
					return RowCheckState.Checked;
				case Janus.Web.Data.CheckedState.Indeterminate:
					return RowCheckState.Mixed;
				case Janus.Web.Data.CheckedState.Unchecked:
					return RowCheckState.Unchecked;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.CheckedState ConvertIn(RowCheckState val)
		{
			switch (val)
			{
				case RowCheckState.Unchecked:
					return Janus.Web.Data.CheckedState.Unchecked;
				case RowCheckState.Mixed:
					return Janus.Web.Data.CheckedState.Indeterminate;
				case RowCheckState.Checked:
					return Janus.Web.Data.CheckedState.Checked;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

                 // ColumnBoundMode
		internal static ColumnBoundMode ConvertOut(Janus.Web.Data.ColumnBoundMode val)
		{
			switch (val)
			{
				case Janus.Web.Data.ColumnBoundMode.Bound:
					return ColumnBoundMode.Bound;
				case Janus.Web.Data.ColumnBoundMode.Unbound:
					return ColumnBoundMode.Unbound;
				case Janus.Web.Data.ColumnBoundMode.UnboundFetch:
					return ColumnBoundMode.UnboundFetch;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		internal static Janus.Web.Data.ColumnBoundMode ConvertIn(ColumnBoundMode val)
		{
			switch (val)
			{
				case ColumnBoundMode.Bound:
					return Janus.Web.Data.ColumnBoundMode.Bound;
				case ColumnBoundMode.Unbound:
					return Janus.Web.Data.ColumnBoundMode.Unbound;
				case ColumnBoundMode.UnboundFetch:
					return Janus.Web.Data.ColumnBoundMode.UnboundFetch;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		
		// ConditionOperator
		internal static ConditionOperator ConvertOut(Janus.Web.Data.ConditionOperator val)
		{
			
			switch (val)
			{
				case Janus.Web.Data.ConditionOperator.BeginsWith:
					return ConditionOperator.BeginsWith;
				case Janus.Web.Data.ConditionOperator.Between:
					return ConditionOperator.Between;
				case Janus.Web.Data.ConditionOperator.Contains:
					return ConditionOperator.Contains;
				case Janus.Web.Data.ConditionOperator.EndsWith:
					return ConditionOperator.EndsWith;
				case Janus.Web.Data.ConditionOperator.Equal:
					return ConditionOperator.Equal;
				case Janus.Web.Data.ConditionOperator.GreaterThan:
					return ConditionOperator.GreaterThan;
				case Janus.Web.Data.ConditionOperator.GreaterThanOrEqualTo:
					return ConditionOperator.GreaterThanOrEqualTo;
				case Janus.Web.Data.ConditionOperator.In:
					return ConditionOperator.In;
				case Janus.Web.Data.ConditionOperator.IsEmpty:
					return ConditionOperator.IsEmpty;
				case Janus.Web.Data.ConditionOperator.IsNull:
					return ConditionOperator.IsNull;
				case Janus.Web.Data.ConditionOperator.LessThan:
					return ConditionOperator.LessThan;
				case Janus.Web.Data.ConditionOperator.LessThanOrEqualTo:
					return ConditionOperator.LessThanOrEqualTo;
				case Janus.Web.Data.ConditionOperator.NotBetween:
					return ConditionOperator.NotBetween;
				case Janus.Web.Data.ConditionOperator.NotContains:
					return ConditionOperator.NotContains;
				case Janus.Web.Data.ConditionOperator.NotEqual:
					return ConditionOperator.NotEqual;
				case Janus.Web.Data.ConditionOperator.NotIn:
					return ConditionOperator.NotIn;
				case Janus.Web.Data.ConditionOperator.NotIsEmpty:
					return ConditionOperator.NotIsEmpty;
				case Janus.Web.Data.ConditionOperator.NotIsNull:
					return ConditionOperator.NotIsNull;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		internal static Janus.Web.Data.ConditionOperator ConvertIn(ConditionOperator val)
		{
			
			switch (val)
			{
				case ConditionOperator.BeginsWith:
					return Janus.Web.Data.ConditionOperator.BeginsWith;
				case ConditionOperator.Between:
					return Janus.Web.Data.ConditionOperator.Between;
				case ConditionOperator.Contains:
					return Janus.Web.Data.ConditionOperator.Contains;
				case ConditionOperator.EndsWith:
					return Janus.Web.Data.ConditionOperator.EndsWith;
				case ConditionOperator.Equal:
					return Janus.Web.Data.ConditionOperator.Equal;
				case ConditionOperator.GreaterThan:
					return Janus.Web.Data.ConditionOperator.GreaterThan;
				case ConditionOperator.GreaterThanOrEqualTo:
					return Janus.Web.Data.ConditionOperator.GreaterThanOrEqualTo;
				case ConditionOperator.In:
					return Janus.Web.Data.ConditionOperator.In;
				case ConditionOperator.IsEmpty:
					return Janus.Web.Data.ConditionOperator.IsEmpty;
				case ConditionOperator.IsNull:
					return Janus.Web.Data.ConditionOperator.IsNull;
				case ConditionOperator.LessThan:
					return Janus.Web.Data.ConditionOperator.LessThan;
				case ConditionOperator.LessThanOrEqualTo:
					return Janus.Web.Data.ConditionOperator.LessThanOrEqualTo;
				case ConditionOperator.NotBetween:
					return Janus.Web.Data.ConditionOperator.NotBetween;
				case ConditionOperator.NotContains:
					return Janus.Web.Data.ConditionOperator.NotContains;
				case ConditionOperator.NotEqual:
					return Janus.Web.Data.ConditionOperator.NotEqual;
				case ConditionOperator.NotIn:
					return Janus.Web.Data.ConditionOperator.NotIn;
				case ConditionOperator.NotIsEmpty:
					return Janus.Web.Data.ConditionOperator.NotIsEmpty;
				case ConditionOperator.NotIsNull:
					return Janus.Web.Data.ConditionOperator.NotIsNull;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		// CustomGroupType
		internal static CustomGroupType ConvertOut(Janus.Web.Data.CustomGroupType val)
		{
			switch (val)
			{
				case Janus.Web.Data.CustomGroupType.CompositeColumns:
					return CustomGroupType.CompositeColumns;
				case Janus.Web.Data.CustomGroupType.ConditionalGroupRows:
					return CustomGroupType.ConditionalGroupRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.CustomGroupType ConvertIn(CustomGroupType val)
		{
			switch (val)
			{
				case CustomGroupType.ConditionalGroupRows:
					return Janus.Web.Data.CustomGroupType.ConditionalGroupRows;
				case CustomGroupType.CompositeColumns:
					return Janus.Web.Data.CustomGroupType.CompositeColumns;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		
		// RowCheckStateBehavior
		internal static RowCheckStateBehavior ConvertOut(Janus.Web.Data.CheckedBehavior val)
		{
			
			switch (val)
			{
				case Janus.Web.Data.CheckedBehavior.CheckStateDependsOnChild:
					return RowCheckStateBehavior.CheckStateDependsOnChild;
				case Janus.Web.Data.CheckedBehavior.CheckIndividualRows:
					return RowCheckStateBehavior.CheckIndividualRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.CheckedBehavior ConvertIn(RowCheckStateBehavior val)
		{
			
			switch (val)
			{
				case RowCheckStateBehavior.CheckIndividualRows:
					return Janus.Web.Data.CheckedBehavior.CheckIndividualRows;
				case RowCheckStateBehavior.CheckStateDependsOnChild:
					return Janus.Web.Data.CheckedBehavior.CheckStateDependsOnChild;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.FormatMode ConvertIn(FormatMode val)
		{
			switch (val)
			{
				case FormatMode.UseDefault:
					return Janus.Web.Data.FormatMode.UseDefault;
				case FormatMode.UseIFormattable:
					return Janus.Web.Data.FormatMode.UseIFormattable;
				case FormatMode.UseStringFormat:
					return Janus.Web.Data.FormatMode.UseStringFormat;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static FormatMode ConvertOut(Janus.Web.Data.FormatMode val)
		{

			switch (val)
			{
				case Janus.Web.Data.FormatMode.UseDefault:
					return FormatMode.UseDefault;
				case Janus.Web.Data.FormatMode.UseIFormattable:
					return FormatMode.UseIFormattable;
				case Janus.Web.Data.FormatMode.UseStringFormat:
					return FormatMode.UseStringFormat;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// LogicalOperator
		internal static LogicalOperator ConvertOut(Janus.Web.Data.LogicalOperator val)
		{
			switch (val)
			{
				case Janus.Web.Data.LogicalOperator.And:
					return LogicalOperator.And;
				case Janus.Web.Data.LogicalOperator.None:
					return LogicalOperator.None;
				case Janus.Web.Data.LogicalOperator.Or:
					return LogicalOperator.Or;
				case Janus.Web.Data.LogicalOperator.Xor:
					return LogicalOperator.Xor;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.LogicalOperator ConvertIn(LogicalOperator val)
		{
			switch (val)
			{
				case LogicalOperator.And:
					return Janus.Web.Data.LogicalOperator.And;
				case LogicalOperator.None:
					return Janus.Web.Data.LogicalOperator.None;
				case LogicalOperator.Or:
					return Janus.Web.Data.LogicalOperator.Or;
				case LogicalOperator.Xor:
					return Janus.Web.Data.LogicalOperator.Xor;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// CompareTarget
		internal static ColumnCompareTarget ConvertOut(Janus.Web.Data.CompareTarget val)
		{
			switch (val)
			{
				case Janus.Web.Data.CompareTarget.Text:
					return ColumnCompareTarget.Text;
				case Janus.Web.Data.CompareTarget.Value:
					return ColumnCompareTarget.Value;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.CompareTarget ConvertIn(ColumnCompareTarget val)
		{
			switch (val)
			{
				case ColumnCompareTarget.Text:
					return Janus.Web.Data.CompareTarget.Text;
				case ColumnCompareTarget.Value:
					return Janus.Web.Data.CompareTarget.Value;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// InheritableBoolean
		internal static InheritableBoolean ConvertOut(Janus.Web.Data.InheritableBoolean val)
		{
			switch (val)
			{
				case Janus.Web.Data.InheritableBoolean.False:
					return InheritableBoolean.False;
				case Janus.Web.Data.InheritableBoolean.True:
					return InheritableBoolean.True;
				default:
					return InheritableBoolean.Default;
			}
		}

		internal static Janus.Web.Data.InheritableBoolean ConvertIn(InheritableBoolean val)
		{
			switch (val)
			{
				case InheritableBoolean.False:
					return Janus.Web.Data.InheritableBoolean.False;
				case InheritableBoolean.True:
					return Janus.Web.Data.InheritableBoolean.True;
				default:
					return Janus.Web.Data.InheritableBoolean.Default;
			}
		}

		// GroupInterval
		internal static Janus.Web.Data.GroupInterval ConvertIn(GroupInterval val)
		{
			switch (val)
			{
				case GroupInterval.Alphabetical:
					return Janus.Web.Data.GroupInterval.Alphabetical;
				case GroupInterval.Date:
					return Janus.Web.Data.GroupInterval.Date;
				case GroupInterval.Default:
					return Janus.Web.Data.GroupInterval.Default;
				case GroupInterval.Hour:
					return Janus.Web.Data.GroupInterval.Hour;
				case GroupInterval.Minute:
					return Janus.Web.Data.GroupInterval.Minute;
				case GroupInterval.Month:
					return Janus.Web.Data.GroupInterval.Month;
				case GroupInterval.OutlookDates:
					return Janus.Web.Data.GroupInterval.OutlookDates;
				case GroupInterval.Quarter:
					return Janus.Web.Data.GroupInterval.Quarter;
				case GroupInterval.Second:
					return Janus.Web.Data.GroupInterval.Second;
				case GroupInterval.Text:
					return Janus.Web.Data.GroupInterval.Text;
				case GroupInterval.Value:
					return Janus.Web.Data.GroupInterval.Value;
				case GroupInterval.Year:
					return Janus.Web.Data.GroupInterval.Year;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static GroupInterval ConvertOut(Janus.Web.Data.GroupInterval val)
		{
			switch (val)
			{
				case Janus.Web.Data.GroupInterval.Alphabetical:
					return GroupInterval.Alphabetical;
				case Janus.Web.Data.GroupInterval.Date:
					return GroupInterval.Date;
				case Janus.Web.Data.GroupInterval.Default:
					return GroupInterval.Default;
				case Janus.Web.Data.GroupInterval.Hour:
					return GroupInterval.Hour;
				case Janus.Web.Data.GroupInterval.Minute:
					return GroupInterval.Minute;
				case Janus.Web.Data.GroupInterval.Month:
					return GroupInterval.Month;
				case Janus.Web.Data.GroupInterval.OutlookDates:
					return GroupInterval.OutlookDates;
				case Janus.Web.Data.GroupInterval.Quarter:
					return GroupInterval.Quarter;
				case Janus.Web.Data.GroupInterval.Second:
					return GroupInterval.Second;
				case Janus.Web.Data.GroupInterval.Text:
					return GroupInterval.Text;
				case Janus.Web.Data.GroupInterval.Value:
					return GroupInterval.Value;
				case Janus.Web.Data.GroupInterval.Year:
					return GroupInterval.Year;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// GroupMode
        internal static Janus.Web.Data.GroupMode ConvertIn(GroupMode val)
        {
            switch (val)
            {
                case GroupMode.Collapsed:
                    return Janus.Web.Data.GroupMode.Collapsed;
                case GroupMode.Expanded:
                    return Janus.Web.Data.GroupMode.Expanded;
                case GroupMode.Default:
                    return Janus.Web.Data.GroupMode.Default;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        
        internal static GroupMode ConvertOut(Janus.Web.Data.GroupMode val)
        {
            
            switch (val)
            {
                case Janus.Web.Data.GroupMode.Collapsed:
                    return GroupMode.Collapsed;
                case Janus.Web.Data.GroupMode.Expanded:
                    return GroupMode.Expanded;
                case Janus.Web.Data.GroupMode.Default:
                    return GroupMode.Default;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

		// GroupTotals
		internal static GroupTotals ConvertOut(Janus.Web.Data.GroupTotals val)
		{
			switch (val)
			{
				case Janus.Web.Data.GroupTotals.Always:
					return GroupTotals.Always;
				case Janus.Web.Data.GroupTotals.ExpandedGroup:
					return GroupTotals.ExpandedGroup;
				case Janus.Web.Data.GroupTotals.Never:
					return GroupTotals.Never;
				default:
					return GroupTotals.Default;
			}
		}
		internal static Janus.Web.Data.GroupTotals ConvertIn(GroupTotals val)
		{
			switch (val)
			{
				case GroupTotals.Always:
					return Janus.Web.Data.GroupTotals.Always;
				case GroupTotals.ExpandedGroup:
					return Janus.Web.Data.GroupTotals.ExpandedGroup;
				case GroupTotals.Never:
					return Janus.Web.Data.GroupTotals.Never;
				default:
					return Janus.Web.Data.GroupTotals.Default;
			}
		}

    		// HierarchicalMode
		internal static Janus.Web.Data.HierarchicalMode ConvertIn(HierarchicalMode val)
		{
			switch(val)
			{
				case HierarchicalMode.SelfReferencing:
				case HierarchicalMode.SelfTable:
					return Janus.Web.Data.HierarchicalMode.SelfReferencing;
				case HierarchicalMode.SelfReferencingChildList:
					return Janus.Web.Data.HierarchicalMode.SelfReferencingChildList;
				case HierarchicalMode.UseChildTables:
				case HierarchicalMode.ParentChildTable:
					return Janus.Web.Data.HierarchicalMode.UseChildTables;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static HierarchicalMode ConvertOut(Janus.Web.Data.HierarchicalMode val)
		{
		    switch(val)
			{
				case Janus.Web.Data.HierarchicalMode.SelfReferencing:
					return HierarchicalMode.SelfReferencing;
				case Janus.Web.Data.HierarchicalMode.SelfReferencingChildList:
					return HierarchicalMode.SelfReferencingChildList;
				case Janus.Web.Data.HierarchicalMode.UseChildTables:
					return HierarchicalMode.UseChildTables;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// HierarchicalGroupMode
		internal static HierarchicalGroupMode ConvertOut(Janus.Web.Data.HierarchicalGroupMode val)
		{
			switch (val)
			{
				case Janus.Web.Data.HierarchicalGroupMode.AllRows:
					return HierarchicalGroupMode.AllRows;
				case Janus.Web.Data.HierarchicalGroupMode.ParentRows:
					return HierarchicalGroupMode.ParentRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.HierarchicalGroupMode ConvertIn(HierarchicalGroupMode val)
		{
			switch (val)
			{
				case HierarchicalGroupMode.AllRows:
					return Janus.Web.Data.HierarchicalGroupMode.AllRows;
				case HierarchicalGroupMode.ParentRows:
					return Janus.Web.Data.HierarchicalGroupMode.ParentRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// NewRowPosition
		internal static NewRowPosition ConvertOut(Janus.Web.Data.NewRowPosition val)
		{
			switch (val)
			{
				case Janus.Web.Data.NewRowPosition.BottomRow:
					return NewRowPosition.BottomRow;
				case Janus.Web.Data.NewRowPosition.TopRow:
					return NewRowPosition.TopRow;
				default:
					return NewRowPosition.Default;
			}
		}

		internal static Janus.Web.Data.NewRowPosition ConvertIn(NewRowPosition val)
		{
			switch (val)
			{
				case NewRowPosition.BottomRow:
					return Janus.Web.Data.NewRowPosition.BottomRow;
				case NewRowPosition.TopRow:
					return Janus.Web.Data.NewRowPosition.TopRow;
				default:
					return Janus.Web.Data.NewRowPosition.Default;
			}
		}

		// ParentRootMode
		internal static ParentRootMode ConvertOut(Janus.Web.Data.ParentRootMode val)
		{
			switch (val)
			{
				case Janus.Web.Data.ParentRootMode.NullValue:
					return ParentRootMode.NullValue;
				case Janus.Web.Data.ParentRootMode.SelfReferencingNode:
					return ParentRootMode.SelfReferencingNode;
				case Janus.Web.Data.ParentRootMode.UseParentRootValue:
					return ParentRootMode.UseParentRootValue;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.ParentRootMode ConvertIn(ParentRootMode val)
		{
			switch (val)
			{
				case ParentRootMode.NullValue:
					return Janus.Web.Data.ParentRootMode.NullValue;
				case ParentRootMode.SelfReferencingNode:
					return Janus.Web.Data.ParentRootMode.SelfReferencingNode;
				case ParentRootMode.UseParentRootValue:
					return Janus.Web.Data.ParentRootMode.UseParentRootValue;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

				// SortOrder
		internal static SortOrder ConvertOut(Janus.Web.Data.SortOrder val)
		{
			
			switch (val)
			{
				case Janus.Web.Data.SortOrder.Ascending:
					return SortOrder.Ascending;
				case Janus.Web.Data.SortOrder.Descending:
					return SortOrder.Descending;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Web.Data.SortOrder ConvertIn(SortOrder val)
		{
			
			switch (val)
			{
				case SortOrder.Ascending:
					return Janus.Web.Data.SortOrder.Ascending;
				case SortOrder.Descending:
					return Janus.Web.Data.SortOrder.Descending;
				default:
					throw new InvalidOperationException(global::a.asl("ᒬᓊᓗᓗᓘᓝᒉᓞᓜᓎᒉᒼᓘᓛᓝᒸᓛᓍᓎᓛᒗᒾᓗᓜᓘᓛᓝᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᒼᓘᓛᓝᒸᓛᓍᓎᓛᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓘᓏᒉᓊᒉᒰᓛᓒᓍᒮᓁᒼᓘᓛᓝᒴᓎᓢᒉᓘᓛᒉᒰᓛᓒᓍᒮᓁᒰᓛᓘᓞᓙᒉᓒᓗᓜᓝᓊᓗᓌᓎᒗ"));
			}
		}

	}
}
