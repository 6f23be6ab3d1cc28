/*
 * Translates enumeration values between the grid's own types and the matching types in
 * Janus.Windows.Common, in both directions, through overloads of one static Convert method. The
 * compiler picks the overload from the argument's type, so each pair of types has one method each
 * way. Every overload is a switch that maps members by name, and anything without a named case,
 * including an integer cast to the type outside its defined members, falls to a default branch.
 * For several pairs the default differs by direction: grid to common yields Default or None, while
 * common to grid yields Empty. No state is kept, so the calls are independent and can come in any
 * order.
 */
using System;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Helper class to convert the UI Objects in the common data model objects.
	/// </summary>
	internal class JNSCD
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated; callers reach the
		/// conversions only through the static overloads.
		/// </summary>
		private JNSCD()
		{
		}

		/// <summary>
		/// Maps a grid aggregate to the common aggregate of the same name across the eight named
		/// members; None has its own case, so the default branch catches only values outside those
		/// eight, which also come out as None.
		/// </summary>
		internal static Janus.Windows.Common.JanusAggregateFunction Convert(AggregateFunction obj)
		{
			switch (obj)
			{
				case AggregateFunction.Average:
					return Janus.Windows.Common.JanusAggregateFunction.Average;
				case AggregateFunction.Count:
					return Janus.Windows.Common.JanusAggregateFunction.Count;
				case AggregateFunction.Max:
					return Janus.Windows.Common.JanusAggregateFunction.Max;
				case AggregateFunction.Min:
					return Janus.Windows.Common.JanusAggregateFunction.Min;
				case AggregateFunction.None:
					return Janus.Windows.Common.JanusAggregateFunction.None;
				case AggregateFunction.StdDeviation:
					return Janus.Windows.Common.JanusAggregateFunction.StdDeviation;
				case AggregateFunction.Sum:
					return Janus.Windows.Common.JanusAggregateFunction.Sum;
                // ValueCount has a matching case in the reverse overload as well; if it were
                // dropped in either direction, that value would fall to the default and silently
                // turn into None.
                case AggregateFunction.ValueCount:
                    return Janus.Windows.Common.JanusAggregateFunction.ValueCount;
				default:
					return Janus.Windows.Common.JanusAggregateFunction.None;
			}
		}

		/// <summary>
		/// Reverse of the aggregate mapping with the same eight names and the same None fallback,
		/// so a named aggregate survives a round trip, e.g. Sum to JanusAggregateFunction.Sum and
		/// back to Sum.
		/// </summary>
		internal static AggregateFunction Convert(Janus.Windows.Common.JanusAggregateFunction obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusAggregateFunction.Average:
					return AggregateFunction.Average;
				case Janus.Windows.Common.JanusAggregateFunction.Count:
					return AggregateFunction.Count;
				case Janus.Windows.Common.JanusAggregateFunction.Max:
					return AggregateFunction.Max;
				case Janus.Windows.Common.JanusAggregateFunction.Min:
					return AggregateFunction.Min;
				case Janus.Windows.Common.JanusAggregateFunction.None:
					return AggregateFunction.None;
				case Janus.Windows.Common.JanusAggregateFunction.StdDeviation:
					return AggregateFunction.StdDeviation;
				case Janus.Windows.Common.JanusAggregateFunction.Sum:
					return AggregateFunction.Sum;
                case Janus.Windows.Common.JanusAggregateFunction.ValueCount:
                    return AggregateFunction.ValueCount;
				default:
					return AggregateFunction.None;
			}
		}

		/// <summary>
		/// Only Text and Value are named; any other value is treated as Value, so an unrecognised
		/// compare target compares by value rather than by displayed text.
		/// </summary>
		internal static Janus.Windows.Common.JanusCompareTarget Convert(ColumnCompareTarget obj)
		{
			switch (obj)
			{
				case ColumnCompareTarget.Text:
					return Janus.Windows.Common.JanusCompareTarget.Text;
				case ColumnCompareTarget.Value:
					return Janus.Windows.Common.JanusCompareTarget.Value;
				default:
					return Janus.Windows.Common.JanusCompareTarget.Value;
			}
		}

		/// <summary>
		/// Reverse of the compare-target mapping, again falling back to Value, so both directions
		/// agree on the fallback and a round trip never produces Text from an unknown input.
		/// </summary>
		internal static ColumnCompareTarget Convert(Janus.Windows.Common.JanusCompareTarget obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusCompareTarget.Text:
					return ColumnCompareTarget.Text;
				case Janus.Windows.Common.JanusCompareTarget.Value:
					return ColumnCompareTarget.Value;
				default:
					return ColumnCompareTarget.Value;
			}
		}

		/// <summary>
		/// UseDefault, UseIFormattable and UseStringFormat map by name, and anything else becomes
		/// UseDefault; the reverse overload appears further down, after the group-interval pair,
		/// since overload resolution does not depend on declaration order.
		/// </summary>
		internal static Janus.Windows.Common.JanusFormatMode Convert(FormatMode obj)
		{
			switch (obj)
			{
				case FormatMode.UseDefault:
					return Janus.Windows.Common.JanusFormatMode.UseDefault;
				case FormatMode.UseIFormattable:
						return Janus.Windows.Common.JanusFormatMode.UseIFormattable;
				case FormatMode.UseStringFormat:
						return Janus.Windows.Common.JanusFormatMode.UseStringFormat;
				default:
					return Janus.Windows.Common.JanusFormatMode.UseDefault;
			}
		}

		/// <summary>
		/// Eleven named intervals map across by name, Default among them, and any other value also
		/// ends at Default, so grouping of an unknown interval falls back to the common model's
		/// default behaviour.
		/// </summary>
		internal static Janus.Windows.Common.JanusGroupInterval Convert(GroupInterval obj)
		{
			switch (obj)
			{
				case GroupInterval.Alphabetical:
					return Janus.Windows.Common.JanusGroupInterval.Alphabetical;
				case GroupInterval.Date:
					return Janus.Windows.Common.JanusGroupInterval.Date;
				case GroupInterval.Default:
					return Janus.Windows.Common.JanusGroupInterval.Default;
				case GroupInterval.Hour:
					return Janus.Windows.Common.JanusGroupInterval.Hour;
				case GroupInterval.Minute:
					return Janus.Windows.Common.JanusGroupInterval.Minute;
				case GroupInterval.Month:
					return Janus.Windows.Common.JanusGroupInterval.Month;
				case GroupInterval.Quarter:
					return Janus.Windows.Common.JanusGroupInterval.Quarter;
				case GroupInterval.Second:
					return Janus.Windows.Common.JanusGroupInterval.Second;
				case GroupInterval.Text:
					return Janus.Windows.Common.JanusGroupInterval.Text;
				case GroupInterval.Value:
					return Janus.Windows.Common.JanusGroupInterval.Value;
				case GroupInterval.Year:
					return Janus.Windows.Common.JanusGroupInterval.Year;
				default:
					return Janus.Windows.Common.JanusGroupInterval.Default;
			}
		}

		/// <summary>
		/// Reverse of the interval mapping with the same eleven names; the fallback is
		/// GroupInterval.Default here too, so this pair is symmetric, unlike the appearance-style
		/// pairs below that fall back to Empty.
		/// </summary>
		internal static GroupInterval Convert(Janus.Windows.Common.JanusGroupInterval obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusGroupInterval.Alphabetical:
					return GroupInterval.Alphabetical;
				case Janus.Windows.Common.JanusGroupInterval.Date:
					return GroupInterval.Date;
				case Janus.Windows.Common.JanusGroupInterval.Default:
					return GroupInterval.Default;
				case Janus.Windows.Common.JanusGroupInterval.Hour:
					return GroupInterval.Hour;
				case Janus.Windows.Common.JanusGroupInterval.Minute:
					return GroupInterval.Minute;
				case Janus.Windows.Common.JanusGroupInterval.Month:
					return GroupInterval.Month;
				case Janus.Windows.Common.JanusGroupInterval.Quarter:
					return GroupInterval.Quarter;
				case Janus.Windows.Common.JanusGroupInterval.Second:
					return GroupInterval.Second;
				case Janus.Windows.Common.JanusGroupInterval.Text:
					return GroupInterval.Text;
				case Janus.Windows.Common.JanusGroupInterval.Value:
					return GroupInterval.Value;
				case Janus.Windows.Common.JanusGroupInterval.Year:
					return GroupInterval.Year;
				default:
					return GroupInterval.Default;
			}
		}

		/// <summary>
		/// Counterpart of the grid-to-common format-mode overload; the three named modes come back
		/// unchanged and any other common value becomes UseDefault, matching the fallback of the
		/// other direction.
		/// </summary>
		internal static FormatMode Convert(Janus.Windows.Common.JanusFormatMode obj)
		{
            switch (obj)
			{
				case Janus.Windows.Common.JanusFormatMode.UseDefault:
					return FormatMode.UseDefault;
				case Janus.Windows.Common.JanusFormatMode.UseIFormattable :
						return FormatMode.UseIFormattable;
				case Janus.Windows.Common.JanusFormatMode.UseStringFormat:
						return FormatMode.UseStringFormat;
				default:
					return FormatMode.UseDefault;
			}
		}

		/// <summary>
		/// Only Descending is tested; every other value, Ascending or anything else, becomes
		/// Ascending, so the result is always one of the two directions.
		/// </summary>
		internal static Janus.Windows.Common.JanusSortOrder Convert(SortOrder obj)
		{
            switch (obj)
			{
				case SortOrder.Descending:
					return Janus.Windows.Common.JanusSortOrder.Descending;
				default:
                    return Janus.Windows.Common.JanusSortOrder.Ascending;
			}
		}

        /// <summary>
        /// Mirrors the previous overload: Descending stays Descending and everything else is
        /// Ascending, so a round trip of Descending or Ascending is exact.
        /// </summary>
        internal static SortOrder Convert(Janus.Windows.Common.JanusSortOrder obj)
		{
			switch (obj)
			{
                case Janus.Windows.Common.JanusSortOrder.Descending:
					return SortOrder.Descending;
				default:
                    return SortOrder.Ascending;
			}
		}

		/// <summary>
		/// Fifteen operators are named; Equal itself has no case and reaches the default branch,
		/// which returns Equal, so both Equal and any unrecognised operator become an equality
		/// test.
		/// </summary>
		internal static Janus.Windows.Common.JanusConditionOperator Convert(ConditionOperator obj)
		{
			switch (obj)
			{
				case ConditionOperator.BeginsWith:
					return Janus.Windows.Common.JanusConditionOperator.BeginsWith;
				case ConditionOperator.Between:
					return Janus.Windows.Common.JanusConditionOperator.Between;
				case ConditionOperator.Contains:
					return Janus.Windows.Common.JanusConditionOperator.Contains;
				case ConditionOperator.EndsWith:
					return Janus.Windows.Common.JanusConditionOperator.EndsWith;
				case ConditionOperator.GreaterThan:
					return Janus.Windows.Common.JanusConditionOperator.GreaterThan;
				case ConditionOperator.GreaterThanOrEqualTo:
					return Janus.Windows.Common.JanusConditionOperator.GreaterThanOrEqualTo;
				case ConditionOperator.LessThan:
					return Janus.Windows.Common.JanusConditionOperator.LessThan;
				case ConditionOperator.LessThanOrEqualTo:
					return Janus.Windows.Common.JanusConditionOperator.LessThanOrEqualTo;
				case ConditionOperator.NotBetween:
					return Janus.Windows.Common.JanusConditionOperator.NotBetween;
				case ConditionOperator.NotContains:
					return Janus.Windows.Common.JanusConditionOperator.NotContains;
				case ConditionOperator.NotEqual:
					return Janus.Windows.Common.JanusConditionOperator.NotEqual;

				// The empty and null tests take no comparison value, yet they still need their own
				// cases here; without them they would fall to the default and turn into Equal.
				case ConditionOperator.IsEmpty:
					return Janus.Windows.Common.JanusConditionOperator.IsEmpty;
				case ConditionOperator.IsNull:
					return Janus.Windows.Common.JanusConditionOperator.IsNull;
				case ConditionOperator.NotIsEmpty:
					return Janus.Windows.Common.JanusConditionOperator.NotIsEmpty;
				case ConditionOperator.NotIsNull:
					return Janus.Windows.Common.JanusConditionOperator.NotIsNull;
				default:
					return Janus.Windows.Common.JanusConditionOperator.Equal;

			}
		}

		/// <summary>
		/// Reverse of the operator mapping over the same fifteen names; Equal again reaches the
		/// default, so Equal maps to Equal both ways and an unknown common operator becomes Equal.
		/// </summary>
		internal static ConditionOperator Convert(Janus.Windows.Common.JanusConditionOperator obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusConditionOperator.BeginsWith:
					return ConditionOperator.BeginsWith;
				case Janus.Windows.Common.JanusConditionOperator.Between:
					return ConditionOperator.Between;
				case Janus.Windows.Common.JanusConditionOperator.Contains:
					return ConditionOperator.Contains;
				case Janus.Windows.Common.JanusConditionOperator.EndsWith:
					return ConditionOperator.EndsWith;
				case Janus.Windows.Common.JanusConditionOperator.GreaterThan:
					return ConditionOperator.GreaterThan;
				case Janus.Windows.Common.JanusConditionOperator.GreaterThanOrEqualTo:
					return ConditionOperator.GreaterThanOrEqualTo;
				case Janus.Windows.Common.JanusConditionOperator.LessThan:
					return ConditionOperator.LessThan;
				case Janus.Windows.Common.JanusConditionOperator.LessThanOrEqualTo:
					return ConditionOperator.LessThanOrEqualTo;
				case Janus.Windows.Common.JanusConditionOperator.NotBetween:
					return ConditionOperator.NotBetween;
				case Janus.Windows.Common.JanusConditionOperator.NotContains:
					return ConditionOperator.NotContains;
				case Janus.Windows.Common.JanusConditionOperator.NotEqual:
					return ConditionOperator.NotEqual;

				case Janus.Windows.Common.JanusConditionOperator.IsEmpty:
					return ConditionOperator.IsEmpty;
				case Janus.Windows.Common.JanusConditionOperator.IsNull:
					return ConditionOperator.IsNull;
				case Janus.Windows.Common.JanusConditionOperator.NotIsEmpty:
					return ConditionOperator.NotIsEmpty;
				case Janus.Windows.Common.JanusConditionOperator.NotIsNull:
					return ConditionOperator.NotIsNull;
				default:
					return ConditionOperator.Equal;
			}
		}

		/// <summary>
		/// And, Or and Xor map by name; anything else, including the grid's None member, becomes
		/// JanusLogicalOperator.Default.
		/// </summary>
		internal static Janus.Windows.Common.JanusLogicalOperator Convert(LogicalOperator obj)
		{
			switch (obj)
			{
				case LogicalOperator.And:
					return Janus.Windows.Common.JanusLogicalOperator.And;
				case LogicalOperator.Or:
					return Janus.Windows.Common.JanusLogicalOperator.Or;
				case LogicalOperator.Xor:
					return Janus.Windows.Common.JanusLogicalOperator.Xor;
				default:
					return Janus.Windows.Common.JanusLogicalOperator.Default;
			}
		}

		/// <summary>
		/// Reverse of the logical-operator mapping; the fallback here is LogicalOperator.None, so
		/// None goes to Default and comes back as None, e.g. LogicalOperator.None to
		/// JanusLogicalOperator.Default and back to LogicalOperator.None.
		/// </summary>
		internal static LogicalOperator Convert(Janus.Windows.Common.JanusLogicalOperator obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusLogicalOperator.And:
					return LogicalOperator.And;
				case Janus.Windows.Common.JanusLogicalOperator.Or:
					return LogicalOperator.Or;
				case Janus.Windows.Common.JanusLogicalOperator.Xor:
					return LogicalOperator.Xor;
				default:
					return LogicalOperator.None;
			}
		}

        /// <summary>
        /// Five gradient modes map by name; any other grid value, such as Empty, becomes
        /// JanusGradientMode.Default.
        /// </summary>
        internal static Janus.Windows.Common.JanusGradientMode Convert(BackgroundGradientMode obj)
		{
			switch (obj)
			{
				case BackgroundGradientMode.Diagonal:
                    return Janus.Windows.Common.JanusGradientMode.Diagonal;
				case BackgroundGradientMode.DiagonalBackwards:
                    return Janus.Windows.Common.JanusGradientMode.DiagonalBackwards;
				case BackgroundGradientMode.Horizontal:
                    return Janus.Windows.Common.JanusGradientMode.Horizontal;

				case BackgroundGradientMode.Solid:
                    return Janus.Windows.Common.JanusGradientMode.Solid;
				case BackgroundGradientMode.Vertical:
                    return Janus.Windows.Common.JanusGradientMode.Vertical;
				default:
                    return Janus.Windows.Common.JanusGradientMode.Default;
			}
		}

        /// <summary>
        /// The same five modes map back by name, and the common Default, or anything else unnamed,
        /// becomes BackgroundGradientMode.Empty; together with the overload above this makes Empty
        /// and Default stand for each other.
        /// </summary>
        internal static BackgroundGradientMode Convert(Janus.Windows.Common.JanusGradientMode obj)
		{
			switch (obj)
			{
                case Janus.Windows.Common.JanusGradientMode.Diagonal:
					return BackgroundGradientMode.Diagonal;
                case Janus.Windows.Common.JanusGradientMode.DiagonalBackwards:
					return BackgroundGradientMode.DiagonalBackwards;
                case Janus.Windows.Common.JanusGradientMode.Horizontal:
					return BackgroundGradientMode.Horizontal;

                case Janus.Windows.Common.JanusGradientMode.Solid:
					return BackgroundGradientMode.Solid;
                case Janus.Windows.Common.JanusGradientMode.Vertical:
					return BackgroundGradientMode.Vertical;
				default:
					return BackgroundGradientMode.Empty;
			}
		}

		/// <summary>
		/// Opaque, Transparent and UseAlpha map by name; any other grid value becomes
		/// JanusAlphaMode.Default.
		/// </summary>
		internal static Janus.Windows.Common.JanusAlphaMode Convert(AlphaMode obj)
		{
			switch (obj)
			{
				case AlphaMode.Opaque:
					return Janus.Windows.Common.JanusAlphaMode.Opaque;
				case AlphaMode.Transparent:
					return Janus.Windows.Common.JanusAlphaMode.Transparent;
				case AlphaMode.UseAlpha:
					return Janus.Windows.Common.JanusAlphaMode.UseAlpha;
				default:
					return Janus.Windows.Common.JanusAlphaMode.Default;
			}
		}

		/// <summary>
		/// Reverse of the alpha mapping; JanusAlphaMode.Default and any unnamed value become
		/// AlphaMode.Empty, the grid's counterpart of the common Default.
		/// </summary>
		internal static AlphaMode Convert(Janus.Windows.Common.JanusAlphaMode obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusAlphaMode.Opaque:
					return AlphaMode.Opaque;
				case Janus.Windows.Common.JanusAlphaMode.Transparent:
					return AlphaMode.Transparent;
				case Janus.Windows.Common.JanusAlphaMode.UseAlpha:
					return AlphaMode.UseAlpha;
				default:
					return AlphaMode.Empty;
			}
		}

		/// <summary>
		/// Five border styles map by name; anything else becomes JanusAppearance.None. In the
		/// grid-to-common direction the grid's Empty therefore comes out as None, not as a default
		/// member.
		/// </summary>
		internal static Janus.Windows.Common.JanusAppearance Convert(Appearance obj)
		{
			switch (obj)
			{
				case Appearance.Flat:
					return Janus.Windows.Common.JanusAppearance.Flat;
				case Appearance.Raised:
					return Janus.Windows.Common.JanusAppearance.Raised;
				case Appearance.RaisedLight:
					return Janus.Windows.Common.JanusAppearance.RaisedLight;
				case Appearance.Sunken:
					return Janus.Windows.Common.JanusAppearance.Sunken;
				case Appearance.SunkenLight:
					return Janus.Windows.Common.JanusAppearance.SunkenLight;
				default:
					return Janus.Windows.Common.JanusAppearance.None;
			}
		}

		/// <summary>
		/// Reverse of the appearance mapping; JanusAppearance.None has no case and becomes
		/// Appearance.Empty, so Empty goes to None and back to Empty.
		/// </summary>
		internal static Appearance Convert(Janus.Windows.Common.JanusAppearance obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusAppearance.Flat:
					return Appearance.Flat;
				case Janus.Windows.Common.JanusAppearance.Raised:
					return Appearance.Raised;
				case Janus.Windows.Common.JanusAppearance.RaisedLight:
					return Appearance.RaisedLight;
				case Janus.Windows.Common.JanusAppearance.Sunken:
					return Appearance.Sunken;
				case Janus.Windows.Common.JanusAppearance.SunkenLight:
					return Appearance.SunkenLight;
				default:
					return Appearance.Empty;
			}
		}

		/// <summary>
		/// AfterText, BeforeText, Center, Far and Near map by name; any other grid value, such as
		/// Empty, becomes JanusImageHorizontalAlignment.Default.
		/// </summary>
		internal static Janus.Windows.Common.JanusImageHorizontalAlignment Convert(ImageHorizontalAlignment obj)
		{
			switch (obj)
			{
				case ImageHorizontalAlignment.AfterText:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.AfterText;
				case ImageHorizontalAlignment.BeforeText:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.BeforeText;
				case ImageHorizontalAlignment.Center:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.Center;
				case ImageHorizontalAlignment.Far:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.Far;
				case ImageHorizontalAlignment.Near:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.Near;
				default:
					return Janus.Windows.Common.JanusImageHorizontalAlignment.Default;
			}
		}

		/// <summary>
		/// Reverse of the horizontal image alignment; the common Default, like any unnamed value,
		/// comes back as ImageHorizontalAlignment.Empty.
		/// </summary>
		internal static ImageHorizontalAlignment Convert(Janus.Windows.Common.JanusImageHorizontalAlignment obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusImageHorizontalAlignment.AfterText:
					return ImageHorizontalAlignment.AfterText;
				case Janus.Windows.Common.JanusImageHorizontalAlignment.BeforeText:
					return ImageHorizontalAlignment.BeforeText;
				case Janus.Windows.Common.JanusImageHorizontalAlignment.Center:
					return ImageHorizontalAlignment.Center;
				case Janus.Windows.Common.JanusImageHorizontalAlignment.Far:
					return ImageHorizontalAlignment.Far;
				case Janus.Windows.Common.JanusImageHorizontalAlignment.Near:
					return ImageHorizontalAlignment.Near;
				default:
					return ImageHorizontalAlignment.Empty;
			}
		}

		/// <summary>
		/// BottomOfText, Center, Far, Near and TopOfText map by name; any other grid value becomes
		/// JanusImageVerticalAlignment.Default.
		/// </summary>
		internal static Janus.Windows.Common.JanusImageVerticalAlignment Convert(ImageVerticalAlignment obj)
		{
			switch (obj)
			{
				case ImageVerticalAlignment.BottomOfText:
					return Janus.Windows.Common.JanusImageVerticalAlignment.BottomOfText;
				case ImageVerticalAlignment.Center:
					return Janus.Windows.Common.JanusImageVerticalAlignment.Center;
				case ImageVerticalAlignment.Far:
					return Janus.Windows.Common.JanusImageVerticalAlignment.Far;
				case ImageVerticalAlignment.Near:
					return Janus.Windows.Common.JanusImageVerticalAlignment.Near;
				case ImageVerticalAlignment.TopOfText:
					return Janus.Windows.Common.JanusImageVerticalAlignment.TopOfText;
				default:
					return Janus.Windows.Common.JanusImageVerticalAlignment.Default;
			}
		}

		/// <summary>
		/// Reverse of the vertical image alignment; the common Default and any unnamed value become
		/// ImageVerticalAlignment.Empty.
		/// </summary>
		internal static ImageVerticalAlignment Convert(Janus.Windows.Common.JanusImageVerticalAlignment obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusImageVerticalAlignment.BottomOfText:
					return ImageVerticalAlignment.BottomOfText;
				case Janus.Windows.Common.JanusImageVerticalAlignment.Center:
					return ImageVerticalAlignment.Center;
				case Janus.Windows.Common.JanusImageVerticalAlignment.Far:
					return ImageVerticalAlignment.Far;
				case Janus.Windows.Common.JanusImageVerticalAlignment.Near:
					return ImageVerticalAlignment.Near;
				case Janus.Windows.Common.JanusImageVerticalAlignment.TopOfText:
					return ImageVerticalAlignment.TopOfText;
				default:
					return ImageVerticalAlignment.Empty;
			}
		}

		/// <summary>
		/// Center, None, Stretch and Tile map by name, and anything else, such as Empty, becomes
		/// JanusBackgroundImageDrawMode.Default.
		/// </summary>
		internal static Janus.Windows.Common.JanusBackgroundImageDrawMode Convert(BackgroundImageDrawMode obj)
		{
			switch (obj)
			{
				case BackgroundImageDrawMode.Center:
					return Janus.Windows.Common.JanusBackgroundImageDrawMode.Center;
                // None has its own case in both directions, so "draw no image" stays distinct from
                // the unset value and never collapses into Default or Empty.
                case BackgroundImageDrawMode.None:
                    return Janus.Windows.Common.JanusBackgroundImageDrawMode.None;
                case BackgroundImageDrawMode.Stretch:
					return Janus.Windows.Common.JanusBackgroundImageDrawMode.Stretch;
				case BackgroundImageDrawMode.Tile:
					return Janus.Windows.Common.JanusBackgroundImageDrawMode.Tile;
				default:
                    return Janus.Windows.Common.JanusBackgroundImageDrawMode.Default;
			}
		}

		/// <summary>
		/// Reverse of the draw-mode mapping; the common Default and any unnamed value become
		/// BackgroundImageDrawMode.Empty, while None comes back as None.
		/// </summary>
		internal static BackgroundImageDrawMode Convert(Janus.Windows.Common.JanusBackgroundImageDrawMode obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusBackgroundImageDrawMode.Center:
                    return BackgroundImageDrawMode.Center;
                case Janus.Windows.Common.JanusBackgroundImageDrawMode.None:
                    return BackgroundImageDrawMode.None;
                case Janus.Windows.Common.JanusBackgroundImageDrawMode.Stretch:
					return BackgroundImageDrawMode.Stretch;
				case Janus.Windows.Common.JanusBackgroundImageDrawMode.Tile:
					return BackgroundImageDrawMode.Tile;
				default:
					return BackgroundImageDrawMode.Empty;
			}
		}

		/// <summary>
		/// Only True and False are named; any other grid value, such as Empty, becomes
		/// JanusTriState.Default, the unset third state.
		/// </summary>
		internal static Janus.Windows.Common.JanusTriState Convert(TriState obj)
		{
			switch (obj)
			{
				case TriState.False:
					return Janus.Windows.Common.JanusTriState.False;
				case TriState.True:
					return Janus.Windows.Common.JanusTriState.True;
				default:
                    return Janus.Windows.Common.JanusTriState.Default;
			}
		}

		/// <summary>
		/// Reverse of the tri-state mapping; JanusTriState.Default and any unnamed value become
		/// TriState.Empty, so the unset state survives a round trip as Empty to Default to Empty.
		/// </summary>
		internal static TriState Convert(Janus.Windows.Common.JanusTriState obj)
		{
			switch (obj)
			{
				case Janus.Windows.Common.JanusTriState.False:
					return TriState.False;
				case Janus.Windows.Common.JanusTriState.True:
					return TriState.True;
				default:
					return TriState.Empty;
			}
		}

        /// <summary>
        /// Center, Far and Near map by name; any other grid value becomes
        /// JanusTextAlignment.Default.
        /// </summary>
        internal static Janus.Windows.Common.JanusTextAlignment Convert(TextAlignment obj)
        {
            switch (obj)
            {
                case TextAlignment.Center:
                    return Janus.Windows.Common.JanusTextAlignment.Center;
                case TextAlignment.Far:
                    return Janus.Windows.Common.JanusTextAlignment.Far;
                case TextAlignment.Near:
                    return Janus.Windows.Common.JanusTextAlignment.Near;
                default:
                    return Janus.Windows.Common.JanusTextAlignment.Default;
            }
        }

        /// <summary>
        /// Reverse of the text alignment mapping; the common Default and any unnamed value come
        /// back as TextAlignment.Empty, following the same Empty and Default pairing as the other
        /// appearance-style conversions.
        /// </summary>
        internal static TextAlignment Convert(Janus.Windows.Common.JanusTextAlignment obj)
        {
            switch (obj)
            {
                case Janus.Windows.Common.JanusTextAlignment.Center:
                    return TextAlignment.Center;
                case Janus.Windows.Common.JanusTextAlignment.Far:
                    return TextAlignment.Far;
                case Janus.Windows.Common.JanusTextAlignment.Near:
                    return TextAlignment.Near;
                default:
                    return TextAlignment.Empty;
            }
        }
    }
}
