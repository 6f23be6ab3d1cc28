using System;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Defines the source of images to display on Item.
    /// </summary>
    public enum ImageSource
    {
        /// <summary>
        /// Images from InternalImageList are displayed.
        /// </summary>
        InternalImageList,
        /// <summary>
        /// Images from ImageList assigned to TimeLine.Images property are displayed.
        /// </summary>
        ExternalImageList
    }

    /// <summary>
    /// Specifies which part of an Item has changed.
    /// </summary>
    public enum ItemChange
    {
        /// <summary>
        /// The Text of the Item.
        /// </summary>
        Text,
        /// <summary>
        /// The StartTime of the Item.
        /// </summary>
        StartTime,
        /// <summary>
        /// The EndTime of the Item.
        /// </summary>
        EndTime,
        /// <summary>
        /// The EstimatedStartTime of the Item.
        /// </summary>
        EstimatedStartTime,
        /// <summary>
        /// The EstimatedEndTime of the Item.
        /// </summary>
        EstimatedEndTime,
        /// <summary>
        /// Both the StartTime and the EndTime of the Item.
        /// </summary>
        StartTimeEndTime
    }

    /// <summary>
    /// Specifies the style of tool-tips that are to be used.
    /// </summary>
    public enum ItemToolTip
    {
        /// <summary>
        /// No tool-tip.
        /// </summary>
        None,
        /// <summary>
        /// Automatically use the Item.Text property as a tool-tip.
        /// </summary>
        UseItemText,
        /// <summary>
        /// Use the value set to Item.ToolTipMember property as a tool-tip.
        /// </summary>
        UseToolTipMember,
        /// <summary>
        /// Use the value set to Item.ToolTipText property as a tool-tip.
        /// </summary>
        UseToolTipText
    }

    /// <summary>
    /// Determines the direction in which the mouse wheel will scroll the timescale.
    /// </summary>
    public enum MouseWheelBehavior
    {
        /// <summary>
        /// Vertical direction is always used.
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal direction is always used.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertical direction is used when the zoom level is greater than Day units.
        /// Horizontal direction is used otherwise.
        /// </summary>
        Automatic
    }

    /// <summary>
    /// Specifies the style of scrollbars to display in TimeLine control.
    /// </summary>
    public enum OfficeScrollBarStyle
    {
        /// <summary>
        /// Office2007 dark scrollbars.
        /// </summary>
        Dark,
        /// <summary>
        /// Office2007 light scrollbars.
        /// </summary>
        Light
    }

    /// <summary>
    /// Defines the comparison condition between two values.
    /// </summary>
    public enum LogicalOperator
    {
        /// <summary>
        /// No condition.
        /// </summary>
        None,
        /// <summary>
        /// The AND operator.
        /// </summary>
        And,
        /// <summary>
        /// The OR operator.
        /// </summary>
        Or,
        /// <summary>
        /// The XOR operator.
        /// </summary>
        Xor
    }

    /// <summary>
    /// Defines the visual style used in TimeLine.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>
        /// Applies the Default visual style for all design elements.
        /// </summary>
        Default,
        /// <summary>
        /// GridEX-like visual style. This UI style is available at design-time.
        /// </summary>
        Standard,
        /// <summary>
        /// Windows XP default style.
        /// </summary>
        Office2003,
        /// <summary>
        /// Visual Studio 2005 default style.
        /// </summary>
        VS2005,
        /// <summary>
        /// Office2007 - Blue color scheme.
        /// </summary>
        Office2007,
        /// <summary>
        /// Office2010 - Blue Color Scheme
        /// </summary>
        Office2010,
        /// <summary>
        /// VS 2010 Color Scheme.
        /// </summary>
        VS2010,
    }

    /// <summary>
    /// Defines the color scheme used in TimeLine.
    /// </summary>
    [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]    
    public enum Office2007ColorScheme
    {
        /// <summary>
        /// Blue Theme with Default Color Scheme.
        /// </summary>
        Default,
        /// <summary>
        /// Blue.
        /// </summary>
        Blue,
        /// <summary>
        /// Silver.
        /// </summary>
        Silver,
        /// <summary>
        /// Black.
        /// </summary>
        Black,
        /// <summary>
        /// Custom.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Defines the color scheme used in TimeLine.
    /// </summary>
    public enum OfficeColorScheme
    {
        /// <summary>
        /// Blue Theme with Default Color Scheme.
        /// </summary>
        Default,
        /// <summary>
        /// Blue.
        /// </summary>
        Blue,
        /// <summary>
        /// Silver.
        /// </summary>
        Silver,
        /// <summary>
        /// Black.
        /// </summary>
        Black,
        /// <summary>
        /// Custom.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Represents the item object.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Group row.
        /// </summary>
        GroupRow, 
        /// <summary>
        /// TimeLine item.
        /// </summary>
        TimeLineItem
    }

    /// <summary>
    /// Defines the level of visibility of the vertical scrollbar in TimeLine.
    /// </summary>
    public enum VerticalScrollBar
    {
        /// <summary>
        /// Allows TimeLine to hide the scroll bar when not required and show it otherwise.
        /// </summary>
        Automatic,
        /// <summary>
        /// Always shows the scroll bar.
        /// </summary>
        Always,
        /// <summary>
        /// Doesn't show the scroll bar.
        /// </summary>
        Never
    }

    internal enum PredefinedStyle
    {
        None                = 0,
        GroupRow            = 1,
        RowHeader           = 2,
        Item                = 3,
        Header              = 4,
        Selected            = 5,
        SelectedInactive    = 6,
        Trailing            = 7,
        Days                = 8,
        LowerScale          = 9,
        UpperScale          = 10,
        ItemBar             = 11,
        EstimatedItemBar    = 12,
    }

    /// <summary>
    /// Specifies the behavior to be applied when dragging Item.
    /// </summary>
    public enum ItemDragType
    {
        /// <summary>
        /// Moves the whole Item. 
        /// </summary>
        Move,
        /// <summary>
        /// Modifies the StartTime property of the dragged Item.
        /// </summary>
        StartTimeChange,
        /// <summary>
        /// Modifies the EndTime property of the dragged Item.
        /// </summary>
        EndTimeChange,
        /// <summary>
        /// Modifies the EstimatedStartTime property of the dragged Item.
        /// </summary>
        EstimatedStartTimeChange,
        /// <summary>
        /// Modifies the EstimatedEndTime property of the dragged Item.
        /// </summary>
        EstimatedEndTimeChange
    }

    /// <summary>
    /// Specifies the layout strategy of Item in the timeline.
    /// </summary>
    public enum ItemLayoutMode
    {
        /// <summary>
        /// Each Item is painted in its own row.
        /// </summary>
        RowXItem,
        /// <summary>
        /// Each Item is painted in its own row, but if it overlaps another Item, is painted in a new row.
        /// </summary>
        NewRowOnOverlap,
        /// <summary>
        /// All Items are painted in one row.
        /// </summary>
        AllItemsOnOneRow
    }

    /// <summary>
    /// Defines how the Item size will be calculated.
    /// </summary>
    public enum ItemSizeMode
    {
        /// <summary>
        /// Item start and end time are used to calculate Item size.
        /// </summary>
        DurationBased,
        /// <summary>
        /// Item start and Item text width are used to calculate Item size.
        /// </summary>
        TextBased
    }

    /// <summary>
    /// Defines the appearance of a vertical line that extends from the top of the timescale to the bottom of each
    /// item in the TimeLine.
    /// </summary>
    public enum ItemsLineStyle
    {
        /// <summary>
        /// No vertical lines are drawn between rows.
        /// </summary>
        None,
        /// <summary>
        /// A vertical dotted-line is drawn between rows.
        /// </summary>
        SmallDots,
        /// <summary>
        /// A solid vertical line is drawn between rows.
        /// </summary>
        Solid
    }

    /// <summary>
    /// Specifies the type of recurrence pattern.
    /// </summary>
    public enum RecurrenceType
    {
        /// <summary>
        /// Daily repetition.
        /// </summary>
        Daily = 0x1,
        /// <summary>
        /// Weekly occurrences.
        /// </summary>
        Weekly = 0x2,
        /// <summary>
        /// Monthly occurrences on the same day for each selected month.
        /// </summary>
        Monthly = 0x3,
        /// <summary>
        /// Monthly occurrences on a different day for each selected month (i.e. the first Friday of the month).
        /// </summary>
        MontNth = 0x4,
        /// <summary>
        /// Yearly occurrences for a specified list of months on the same date of each month.
        /// </summary>
        Yearly = 0x5,
        /// <summary>
        /// Yearly occurrences for a specified list of months, but on a different day for each month
        /// (i.e. the first Wednesday of January).
        /// </summary>
        YearNth = 0x6
    }

    /// <summary>
    /// Specifies when the recurrence pattern ends.
    /// </summary>
    public enum RecurrenceEndMode
    {
        /// <summary>
        /// Pattern ends on a certain date.
        /// </summary>
        EndDate,
        /// <summary>
        /// Pattern ends after a specified number of occurrences.
        /// </summary>
        Occurrences,
        /// <summary>
        /// Pattern never explicitly ends.
        /// </summary>
        NoEndDate
    }

    /// <summary>
    /// Represents a month or a week occurrence.
    /// </summary>
    public enum OccurrenceInMonth
    {
        /// <summary>
        /// Represents the first week or month of the period.
        /// </summary>
        First = 1,
        /// <summary>
        /// Represents the second week or month of the period.
        /// </summary>
        Second = 2,
        /// <summary>
        /// Represents the third week or month of the period. 
        /// </summary>
        Third = 3,
        /// <summary>
        /// Represents the fourth week or month of the period.
        /// </summary>
        Fourth = 4,
        /// <summary>
        /// Represents the last week or month of the period. 
        /// </summary>
        Last = 5,
    }

    /// <summary>
    /// Row type.
    /// </summary>
    internal enum RowType
    {
        SourceRow,
        Group,
        Record
    }

    internal enum ScrollBarType
    {
        Vertical,
        Horizontal
    }

    internal enum ScrollBars
    {
        None,            
        Automatic,
        Vertical,
        Horizontal,
        Both
    }

    /// <summary>
    /// Indicates how the Records belonging to a group are sorted.
    /// </summary>
    public enum SortOrder
    {
        /// <summary>
        /// The Records are sorted in ascending order.
        /// </summary>
        Ascending,

        /// <summary>
        /// The Records are sorted in descending order.
        /// </summary>
        Descending
    }

    /// <summary>
    /// Defines the themed element.
    /// </summary>
    [Flags]
    public enum ThemedArea
    {
        /// <summary>
        /// No element is visually themed.
        /// </summary>
        None = 0,
        /// <summary>
        /// The scrollbars are visually themed.
        /// </summary>
        ScrollBars = 1,
        /// <summary>
        /// The group rows are visually themed.
        /// </summary>
        GroupRows = 2,
        /// <summary>
        /// The border is visually themed.
        /// </summary>
        Border = 4,
        /// <summary>
        /// The lower scale is visually themed.
        /// </summary>
        LowerTierScale = 8,
        /// <summary>
        /// The upper scale is visually themed.
        /// </summary>
        UpperTierScale = 16,
        /// <summary>
        /// The drop-down calendars are visually themed.
        /// </summary>
        DropDownCalendar = 32,
        /// <summary>
        /// The row header is visually themed.
        /// </summary>
        RowHeader = 64,
        /// <summary>
        /// The grid lines are visually themed.
        /// </summary>
        GridLines = 128,
        /// <summary>
        /// All elements are visually themed.
        /// </summary>
        All = ScrollBars | GroupRows | Border | UpperTierScale | LowerTierScale | DropDownCalendar | RowHeader | GridLines
    }

    /// <summary>
    /// Represents the format in which the date-time values are shown.
    /// </summary>
    public enum TimeFormat
    {
        /// <summary>
        /// Specifies the 12 hours format.
        /// </summary>
        TwelveHours,
        /// <summary>
        /// Specifies the 24 hours format.
        /// </summary>
        TwentyFourHours
    }

    /// <summary>
    /// Defines the different areas of a TimeLine control.
    /// </summary>
    public enum TimeLineArea
    {
        /// <summary>
        /// The upper tier scale.
        /// </summary>
        TopTier = 0,
        /// <summary>
        /// The middle tier scale. The middle tier scale is disabled if the TimescaleTiers property was set OneTier or TwoTiers.
        /// </summary>
        MiddleTier = 1,
        /// <summary>
        /// The lower tier scale. The lower tier scale is disabled if the TimescaleTiers property was set OneTier.
        /// </summary>
        BottomTier = 2,
        /// <summary>
        /// This area represents the TimeLineItem in the item area.
        /// </summary>
        TimeLineItem = 3,
        /// <summary>
        /// This area represents the expand box of the group row in the item area.
        /// </summary>
        ExpandBox = 4,
        /// <summary>
        /// This area represents the group row in the item area.
        /// </summary>
        GroupRow = 5,
        /// <summary>
        /// This area represents the horizontal indentation for a group row in the item area.
        /// </summary>
        GroupIndent = 6,
        /// <summary>
        /// This area represents the background whose properties are exposed by the BackgroundStyle property.
        /// </summary>
        Background = 7,
        /// <summary>
        /// This area represents the header row.
        /// </summary>
        RowHeader = 8,
        /// <summary>
        /// Not applicable area e.g. the TimeLine control borders.
        /// </summary>
        None = 9,
    }

    /// <summary>
    /// Defines the timescale interval used when showing the axis that represents time.
    /// </summary>
    public enum TimeLineInterval
    {
        /// <summary>
        /// Timescale interval is yearly-based and it is calculated using the interval value of the upcoming tier.
        /// </summary>
        Year = 0,
        /// <summary>
        /// The timescale interval is set to one month.
        /// </summary>
        Month = 1,
        /// <summary>
        /// The timescale interval is set to one week.
        /// </summary>
        Week = 2,
        /// <summary>
        /// The timescale interval is set to one day.
        /// </summary>
        Day = 3,
        /// <summary>
        /// The timescale interval is set to one hour.
        /// </summary>
        Hour = 4,
        /// <summary>
        /// The timescale interval is set to one minute.
        /// </summary>
        Minute = 5,
        /// <summary>
        /// The timescale interval is set to one second.
        /// </summary>
        Second = 6,
    }

    /// <summary>
    /// Specifies the number of tiers to display in the timescale axis.
    /// </summary>
    public enum TimescaleTiers
    {
        /// <summary>
        /// Only one tier is displayed.
        /// </summary>
        OneTier = 0,
        /// <summary>
        /// Two tiers are displayed.
        /// </summary>
        TwoTiers = 1,
        /// <summary>
        /// Three tiers are displayed.
        /// </summary>
        ThreeTiers = 2,
    }

    /// <summary>
    /// Defines a 3-State enum.
    /// </summary>
    public enum TriState
    {
        /// <summary>
        /// Blank value.
        /// </summary>
        Empty = 0,
        /// <summary>
        /// False value.
        /// </summary>
        False = 1,
        /// <summary>
        /// True value.
        /// </summary>
        True = 2
    }

    /// <summary>
    /// Indicates how the wash color is determined.
    /// </summary>
    public enum WashMode
    {
        /// <summary>
        /// Wash mode is calculated using the system time.
        /// </summary>
        System,
        /// <summary>
        /// The Wash color is always used.
        /// </summary>
        UseWashColor
    }

    [Flags]
    internal enum PersistenceMode
    {
        None                 = 0,
        Fields               = 1,
        StoredFilters        = 2,
        FilterCondition      = 4,
        GroupHeaderTotals    = 8,
        Items                = 0x10,
        InternalImageList    = 0x20,
        AppearanceProperties = 0x40,
        DropDownCalendar     = 0x80,
        OtherProperties      = 0x100,
        FormatConditions     = 0x200,
        Groups               = 0x400,
        WorkingHourSchema    = 0x800,
        All                  = Fields | StoredFilters | FilterCondition | GroupHeaderTotals | Items | 
                               InternalImageList | AppearanceProperties | DropDownCalendar | OtherProperties | 
                               FormatConditions | Groups | WorkingHourSchema
    }

    /// <summary>
    /// Indicates what areas are ownerdraw.
    /// </summary>
    [Flags]
    public enum OwnerDrawnArea
    {
        None = 0,
        ControlBackground = 1,
        GroupRow = 2,            
        RowHeader = 4,
        Items = 8,
        TopTierInterval = 0x10,
        MiddleTierInterval = 0x20,
        BottomTierInterval = 0x40,
        All = ControlBackground | GroupRow | Items | RowHeader | TopTierInterval | MiddleTierInterval | BottomTierInterval
    }
}
