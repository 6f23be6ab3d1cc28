/*
 * Translates values between the grid's public enumerations and the matching enumerations in
 * Janus.Data. Each enum has one ConvertIn overload (public to data) and one ConvertOut overload
 * (data to public), and the compiler picks the overload from the argument type; two helpers also
 * turn InheritableBoolean into bool and back. Every conversion is a stateless switch, so the
 * methods can be called in any order. Most overloads throw InvalidEnumArgumentException on an
 * unlisted value, but the InheritableBoolean, GroupTotals and NewRowPosition pairs fall back to
 * Default. Some mappings rename values, and HierarchicalMode folds two public values into one, so
 * a round trip does not always return its input.
 */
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
	internal class DataEnumConverter
	{
		// GENERICS
		internal static bool ConvertBool(InheritableBoolean b, bool defaultValue)
		{
			// Only True and False decide the result. InheritableBoolean.Default, or any other
			// value cast into the enum, returns the caller's defaultValue. For example,
			// ConvertBool(InheritableBoolean.Default, true) yields true, and
			// ConvertBool(InheritableBoolean.False, true) yields false.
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
			// The result is never InheritableBoolean.Default, so converting a bool back loses any
			// "not set" state. ConvertBool(ConvertInheritableBoolean(x), d) returns x whatever d
			// is.
			return b ? InheritableBoolean.True : InheritableBoolean.False;
		}

		// AggregateFunction
		internal static Janus.Data.AggregateFunction ConvertIn(AggregateFunction val)
		{
			// Each of the eight public aggregate values maps to the Janus.Data value with the same
			// name. Any other value, such as an integer cast to the enum, throws
			// InvalidEnumArgumentException instead of being passed through. A new aggregate added
			// to either enum needs a case here and in ConvertOut.
			switch (val)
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

		internal static AggregateFunction ConvertOut(Janus.Data.AggregateFunction val)
		{
			// This is the exact inverse of ConvertIn above, so every listed aggregate survives a
			// round trip in either direction. For example, Sum goes in as Janus.Data Sum and comes
			// back out as Sum.
			switch (val)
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

                // BoundMode
		internal static Janus.Data.BoundMode ConvertIn( BoundMode val)
		{
                        // Only Bound and Unbound are accepted, and their names match one to one on
                        // both sides.
                        switch (val)
			{
				case BoundMode.Bound:
					return Janus.Data.BoundMode.Bound;
				case BoundMode.Unbound:
					return Janus.Data.BoundMode.Unbound;
				default:
					throw new InvalidEnumArgumentException();
			}
		}


		internal static BoundMode ConvertOut(Janus.Data.BoundMode val)
		{
			// This mirrors the BoundMode ConvertIn. An unlisted data value throws rather than
			// defaulting to Bound.
			switch (val)
			{
				case Janus.Data.BoundMode.Bound:
					return BoundMode.Bound;
				case Janus.Data.BoundMode.Unbound:
					return BoundMode.Unbound;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// CheckState
		internal static RowCheckState ConvertOut(Janus.Data.CheckedState val)
		{
			// The data enum is CheckedState and the public one is RowCheckState, but the three
			// members Checked, Mixed and Unchecked keep their names.
			switch (val)
			{
				case Janus.Data.CheckedState.Checked:
					return RowCheckState.Checked;
				case Janus.Data.CheckedState.Mixed:
					return RowCheckState.Mixed;
				case Janus.Data.CheckedState.Unchecked:
					return RowCheckState.Unchecked;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.CheckedState ConvertIn(RowCheckState val)
		{
			// The cases are listed in a different order from ConvertOut, but the mapping is the
			// same, so each state round-trips unchanged.
			switch (val)
			{
				case RowCheckState.Unchecked:
					return Janus.Data.CheckedState.Unchecked;
				case RowCheckState.Mixed:
					return Janus.Data.CheckedState.Mixed;
				case RowCheckState.Checked:
					return Janus.Data.CheckedState.Checked;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

                 // ColumnBoundMode
		internal static ColumnBoundMode ConvertOut(Janus.Data.ColumnBoundMode val)
		{
			// The names differ for one member: data UnboundKeepValues is exposed as public
			// Unbound. Bound and UnboundFetch keep their names.
			switch (val)
			{
				case Janus.Data.ColumnBoundMode.Bound:
					return ColumnBoundMode.Bound;
				case Janus.Data.ColumnBoundMode.UnboundKeepValues:
					// This renamed pairing must stay in step with the ColumnBoundMode ConvertIn,
					// which sends Unbound back to UnboundKeepValues. If either side changes,
					// Unbound no longer round-trips.
					return ColumnBoundMode.Unbound;
				case Janus.Data.ColumnBoundMode.UnboundFetch:
					return ColumnBoundMode.UnboundFetch;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		internal static Janus.Data.ColumnBoundMode ConvertIn(ColumnBoundMode val)
		{
			switch (val)
			{
				case ColumnBoundMode.Bound:
					return Janus.Data.ColumnBoundMode.Bound;
				case ColumnBoundMode.Unbound:
					// Public Unbound becomes UnboundKeepValues, mirroring ConvertOut, so Unbound
					// then UnboundKeepValues then Unbound round-trips.
					return Janus.Data.ColumnBoundMode.UnboundKeepValues;
				case ColumnBoundMode.UnboundFetch:
					return Janus.Data.ColumnBoundMode.UnboundFetch;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		
		// ConditionOperator
		internal static ConditionOperator ConvertOut(Janus.Data.ConditionOperator val)
		{
			
			// All eighteen operators map by name one to one. No negated form such as NotIn or
			// NotIsNull is rewritten into its positive form, so a condition keeps its exact
			// operator when it is converted.
			switch (val)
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
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		internal static Janus.Data.ConditionOperator ConvertIn(ConditionOperator val)
		{
			
			// This mirrors ConvertOut member for member. An operator present in the public enum
			// but missing here throws InvalidEnumArgumentException the moment a condition using it
			// is converted in.
			switch (val)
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

		
		// CustomGroupType
		internal static CustomGroupType ConvertOut(Janus.Data.CustomGroupType val)
		{
			// CompositeColumns and ConditionalGroupRows map by name. Any other data value throws.
			switch (val)
			{
				case Janus.Data.CustomGroupType.CompositeColumns:
					return CustomGroupType.CompositeColumns;
				case Janus.Data.CustomGroupType.ConditionalGroupRows:
					return CustomGroupType.ConditionalGroupRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.CustomGroupType ConvertIn(CustomGroupType val)
		{
			// This is the inverse of the CustomGroupType ConvertOut; only the case order differs.
			switch (val)
			{
				case CustomGroupType.ConditionalGroupRows:
					return Janus.Data.CustomGroupType.ConditionalGroupRows;
				case CustomGroupType.CompositeColumns:
					return Janus.Data.CustomGroupType.CompositeColumns;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		
		
		// RowCheckStateBehavior
		internal static RowCheckStateBehavior ConvertOut(Janus.Data.CheckedBehavior val)
		{
			
			// The data value CheckChildRows is exposed as CheckStateDependsOnChild, and
			// CheckIndividualRows keeps its name. The pairing is still one to one.
			switch (val)
			{
				case Janus.Data.CheckedBehavior.CheckChildRows:
					return RowCheckStateBehavior.CheckStateDependsOnChild;
				case Janus.Data.CheckedBehavior.CheckIndividualRows:
					return RowCheckStateBehavior.CheckIndividualRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.CheckedBehavior ConvertIn(RowCheckStateBehavior val)
		{
			
			// CheckStateDependsOnChild goes back to CheckChildRows, undoing the rename in
			// ConvertOut, so both behaviours round-trip.
			switch (val)
			{
				case RowCheckStateBehavior.CheckIndividualRows:
					return Janus.Data.CheckedBehavior.CheckIndividualRows;
				case RowCheckStateBehavior.CheckStateDependsOnChild:
					return Janus.Data.CheckedBehavior.CheckChildRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.FormatMode ConvertIn(FormatMode val)
		{
			// UseDefault, UseIFormattable and UseStringFormat map by name. UseDefault is an
			// ordinary member here, not a fallback, so an unlisted value throws.
			switch (val)
			{
				case FormatMode.UseDefault:
					return Janus.Data.FormatMode.UseDefault;
				case FormatMode.UseIFormattable:
					return Janus.Data.FormatMode.UseIFormattable;
				case FormatMode.UseStringFormat:
					return Janus.Data.FormatMode.UseStringFormat;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static FormatMode ConvertOut(Janus.Data.FormatMode val)
		{

			// This is the inverse of the FormatMode ConvertIn, with the same three members.
			switch (val)
			{
				case Janus.Data.FormatMode.UseDefault:
					return FormatMode.UseDefault;
				case Janus.Data.FormatMode.UseIFormattable:
					return FormatMode.UseIFormattable;
				case Janus.Data.FormatMode.UseStringFormat:
					return FormatMode.UseStringFormat;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// LogicalOperator
		internal static LogicalOperator ConvertOut(Janus.Data.LogicalOperator val)
		{
			// None is mapped like any other member rather than treated as missing, so a None value
			// passes through unchanged, as do And, Or and Xor.
			switch (val)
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

		internal static Janus.Data.LogicalOperator ConvertIn(LogicalOperator val)
		{
			// This mirrors the LogicalOperator ConvertOut; an unlisted value throws
			// InvalidEnumArgumentException.
			switch (val)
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

		// CompareTarget
		internal static ColumnCompareTarget ConvertOut(Janus.Data.CompareTarget val)
		{
			// The data enum is CompareTarget and the public enum is ColumnCompareTarget; Text and
			// Value keep their names.
			switch (val)
			{
				case Janus.Data.CompareTarget.Text:
					return ColumnCompareTarget.Text;
				case Janus.Data.CompareTarget.Value:
					return ColumnCompareTarget.Value;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.CompareTarget ConvertIn(ColumnCompareTarget val)
		{
			// This is the inverse of the CompareTarget ConvertOut.
			switch (val)
			{
				case ColumnCompareTarget.Text:
					return Janus.Data.CompareTarget.Text;
				case ColumnCompareTarget.Value:
					return Janus.Data.CompareTarget.Value;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// InheritableBoolean
		internal static InheritableBoolean ConvertOut(Janus.Data.InheritableBoolean val)
		{
			// Unlike most converters here, an unlisted value does not throw.
			// Janus.Data.InheritableBoolean.Default, or any other value, becomes public Default,
			// so an unknown value reads as "not set" instead of failing.
			switch (val)
			{
				case Janus.Data.InheritableBoolean.False:
					return InheritableBoolean.False;
				case Janus.Data.InheritableBoolean.True:
					return InheritableBoolean.True;
				default:
					return InheritableBoolean.Default;
			}
		}

		internal static Janus.Data.InheritableBoolean ConvertIn(InheritableBoolean val)
		{
			// The same fallback applies in this direction: anything but False or True, including a
			// value cast from an out-of-range integer, becomes
			// Janus.Data.InheritableBoolean.Default.
			switch (val)
			{
				case InheritableBoolean.False:
					return Janus.Data.InheritableBoolean.False;
				case InheritableBoolean.True:
					return Janus.Data.InheritableBoolean.True;
				default:
					return Janus.Data.InheritableBoolean.Default;
			}
		}

		// GroupInterval
		internal static Janus.Data.GroupInterval ConvertIn(GroupInterval val)
		{
			// All twelve intervals map by name. Default is an explicit case here, not the
			// fallback, so an unlisted value still throws InvalidEnumArgumentException. The
			// InheritableBoolean pair behaves differently.
			switch (val)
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
				case GroupInterval.OutlookDates:
					return Janus.Data.GroupInterval.OutlookDates;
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

		internal static GroupInterval ConvertOut(Janus.Data.GroupInterval val)
		{
			// This is the inverse of the GroupInterval ConvertIn. For example, OutlookDates goes
			// in and comes back out as OutlookDates.
			switch (val)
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
				case Janus.Data.GroupInterval.OutlookDates:
					return GroupInterval.OutlookDates;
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
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// GroupMode
        internal static Janus.Data.GroupMode ConvertIn(GroupMode val)
        {
            // Collapsed, Expanded and Default map by name. Default is listed explicitly, so only
            // an out-of-range value reaches the throw.
            switch (val)
            {
                case GroupMode.Collapsed:
                    return Janus.Data.GroupMode.Collapsed;
                case GroupMode.Expanded:
                    return Janus.Data.GroupMode.Expanded;
                case GroupMode.Default:
                    return Janus.Data.GroupMode.Default;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        
        internal static GroupMode ConvertOut(Janus.Data.GroupMode val)
        {
            
            // This mirrors the GroupMode ConvertIn.
            switch (val)
            {
                case Janus.Data.GroupMode.Collapsed:
                    return GroupMode.Collapsed;
                case Janus.Data.GroupMode.Expanded:
                    return GroupMode.Expanded;
                case Janus.Data.GroupMode.Default:
                    return GroupMode.Default;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

		// GroupTotals
		internal static GroupTotals ConvertOut(Janus.Data.GroupTotals val)
		{
			// The data value ExpandedRow is exposed as ExpandedGroup. Every value not listed,
			// including Janus.Data.GroupTotals.Default, becomes Default instead of throwing.
			switch (val)
			{
				case Janus.Data.GroupTotals.Always:
					return GroupTotals.Always;
				case Janus.Data.GroupTotals.ExpandedRow:
					return GroupTotals.ExpandedGroup;
				case Janus.Data.GroupTotals.Never:
					return GroupTotals.Never;
				default:
					return GroupTotals.Default;
			}
		}
		internal static Janus.Data.GroupTotals ConvertIn(GroupTotals val)
		{
			// ExpandedGroup goes back to ExpandedRow, undoing the rename. Like ConvertOut, this
			// falls back to Default for anything unlisted.
			switch (val)
			{
				case GroupTotals.Always:
					return Janus.Data.GroupTotals.Always;
				case GroupTotals.ExpandedGroup:
					return Janus.Data.GroupTotals.ExpandedRow;
				case GroupTotals.Never:
					return Janus.Data.GroupTotals.Never;
				default:
					return Janus.Data.GroupTotals.Default;
			}
		}

    		// HierarchicalMode
		internal static Janus.Data.HierarchicalMode ConvertIn(HierarchicalMode val)
		{
			// The stacked case labels share one return, so two public values collapse onto each
			// data value. SelfReferencing and SelfTable both give SelfReferencing; UseChildTables
			// and ParentChildTable both give UseChildTables.
			switch(val)
			{
				case HierarchicalMode.SelfReferencing:
				case HierarchicalMode.SelfTable:
					return Janus.Data.HierarchicalMode.SelfReferencing;
				case HierarchicalMode.SelfReferencingChildList:
					return Janus.Data.HierarchicalMode.SelfReferencingChildList;
				case HierarchicalMode.UseChildTables:
				case HierarchicalMode.ParentChildTable:
					return Janus.Data.HierarchicalMode.UseChildTables;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static HierarchicalMode ConvertOut(Janus.Data.HierarchicalMode val)
		{
		    // Only SelfReferencing, SelfReferencingChildList and UseChildTables can come back out.
		    // For example, SelfTable converted in and then out returns SelfReferencing, and
		    // ParentChildTable returns UseChildTables.
		    switch(val)
			{
				case Janus.Data.HierarchicalMode.SelfReferencing:
					return HierarchicalMode.SelfReferencing;
				case Janus.Data.HierarchicalMode.SelfReferencingChildList:
					return HierarchicalMode.SelfReferencingChildList;
				case Janus.Data.HierarchicalMode.UseChildTables:
					return HierarchicalMode.UseChildTables;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// HierarchicalGroupMode
		internal static HierarchicalGroupMode ConvertOut(Janus.Data.HierarchicalGroupMode val)
		{
			// AllRows and ParentRows map by name. Any other data value throws.
			switch (val)
			{
				case Janus.Data.HierarchicalGroupMode.AllRows:
					return HierarchicalGroupMode.AllRows;
				case Janus.Data.HierarchicalGroupMode.ParentRows:
					return HierarchicalGroupMode.ParentRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.HierarchicalGroupMode ConvertIn(HierarchicalGroupMode val)
		{
			// This is the inverse of the HierarchicalGroupMode ConvertOut.
			switch (val)
			{
				case HierarchicalGroupMode.AllRows:
					return Janus.Data.HierarchicalGroupMode.AllRows;
				case HierarchicalGroupMode.ParentRows:
					return Janus.Data.HierarchicalGroupMode.ParentRows;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// NewRowPosition
		internal static NewRowPosition ConvertOut(Janus.Data.NewRowPosition val)
		{
			// BottomRow and TopRow map by name. Janus.Data.NewRowPosition.Default, or any other
			// value, becomes Default without an exception.
			switch (val)
			{
				case Janus.Data.NewRowPosition.BottomRow:
					return NewRowPosition.BottomRow;
				case Janus.Data.NewRowPosition.TopRow:
					return NewRowPosition.TopRow;
				default:
					return NewRowPosition.Default;
			}
		}

		internal static Janus.Data.NewRowPosition ConvertIn(NewRowPosition val)
		{
			// The same Default fallback applies in this direction, so this overload never throws.
			switch (val)
			{
				case NewRowPosition.BottomRow:
					return Janus.Data.NewRowPosition.BottomRow;
				case NewRowPosition.TopRow:
					return Janus.Data.NewRowPosition.TopRow;
				default:
					return Janus.Data.NewRowPosition.Default;
			}
		}

		// ParentRootMode
		internal static ParentRootMode ConvertOut(Janus.Data.ParentRootMode val)
		{
			// NullValue, SelfReferencingNode and UseParentRootValue map by name. Any other value
			// throws.
			switch (val)
			{
				case Janus.Data.ParentRootMode.NullValue:
					return ParentRootMode.NullValue;
				case Janus.Data.ParentRootMode.SelfReferencingNode:
					return ParentRootMode.SelfReferencingNode;
				case Janus.Data.ParentRootMode.UseParentRootValue:
					return ParentRootMode.UseParentRootValue;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.ParentRootMode ConvertIn(ParentRootMode val)
		{
			// This is the inverse of the ParentRootMode ConvertOut.
			switch (val)
			{
				case ParentRootMode.NullValue:
					return Janus.Data.ParentRootMode.NullValue;
				case ParentRootMode.SelfReferencingNode:
					return Janus.Data.ParentRootMode.SelfReferencingNode;
				case ParentRootMode.UseParentRootValue:
					return Janus.Data.ParentRootMode.UseParentRootValue;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

				// SortOrder
		internal static SortOrder ConvertOut(Janus.Data.SortOrder val)
		{
			
			// Only Ascending and Descending are recognised; any other data value throws
			// InvalidEnumArgumentException.
			switch (val)
			{
				case Janus.Data.SortOrder.Ascending:
					return SortOrder.Ascending;
				case Janus.Data.SortOrder.Descending:
					return SortOrder.Descending;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		internal static Janus.Data.SortOrder ConvertIn(SortOrder val)
		{
			
			// The default case throws InvalidOperationException, with a message built at run time
			// by a call, instead of InvalidEnumArgumentException. The other converters in this
			// class that throw use InvalidEnumArgumentException, so a caller that catches only
			// that type will not catch this one.
			switch (val)
			{
				case SortOrder.Ascending:
					return Janus.Data.SortOrder.Ascending;
				case SortOrder.Descending:
					return Janus.Data.SortOrder.Descending;
				default:
					throw new InvalidOperationException(global::a.asl("ᒬᓊᓗᓗᓘᓝᒉᓞᓜᓎᒉᒼᓘᓛᓝᒸᓛᓍᓎᓛᒗᒾᓗᓜᓘᓛᓝᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᒼᓘᓛᓝᒸᓛᓍᓎᓛᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓘᓏᒉᓊᒉᒰᓛᓒᓍᒮᓁᒼᓘᓛᓝᒴᓎᓢᒉᓘᓛᒉᒰᓛᓒᓍᒮᓁᒰᓛᓘᓞᓙᒉᓒᓗᓜᓝᓊᓗᓌᓎᒗ"));
			}
		}

	}
}
