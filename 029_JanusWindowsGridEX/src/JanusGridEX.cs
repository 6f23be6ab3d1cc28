using System;

internal static class StringDecoder
{
    /// <summary>
    /// Builds the result by subtracting 5225 from every UTF-16 code unit of encoded and then
    /// interning it, so the output always has the same length as the input. A null argument throws
    /// NullReferenceException at ToCharArray. An empty argument skips the loop and returns the
    /// interned empty string.
    /// </summary>
    internal static string Decode(string encoded)
    {
        char[] chars = encoded.ToCharArray();
        // chars2 is a second reference to the same array, not a copy, so reads through chars2 and
        // writes through chars touch the same elements and the work happens in place.
        char[] chars2 = chars;
        // Walks the indexes from Length - 1 down to 0. Each element is read once and written once,
        // and no step depends on a neighbour, so the direction does not change the result.
        for (int i = chars.Length; i > 0; i --) {
            int index = i - 1;
            int index2 = index;
            // The subtraction is done in int and then cast to char. In the default unchecked
            // context, a code unit below 5225 wraps modulo 65536 instead of throwing: 5224 - 5225
            // = -1 becomes 65535.
            chars[index] = (char) (chars2[index2] - 5225);
            // Reassigns chars to the array it already references, so nothing changes between
            // iterations.
            chars = chars2;
        }
        // string.Intern returns the pooled instance when an equal string was interned before, so
        // two calls with the same input give reference-equal strings.
        return string.Intern(new string(chars));
    }
}
internal class StringSwitchTables
{
    /// <summary>
    /// These fields are static and have no initializer, so each holds null until something assigns
    /// it, and a lookup before that throws NullReferenceException. One assignment is seen by every
    /// caller, since there is no per-instance copy.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<string, int> SwitchMap1;
    internal static System.Collections.Generic.Dictionary<string, int> SwitchMap2;
    internal static System.Collections.Generic.Dictionary<string, int> SwitchMap3;
}

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// AllRows is 0, so default(ExportMode) and any unassigned field of this type mean every row.
    /// </summary>
    public enum ExportMode
    {
        AllRows = 0,
        SelectedRows = 1,
        CheckedRows = 2,
    }
    /// <summary>
    /// Each operator from Equal (1) to NotIsEmpty (12) is exactly 24 below the FilterRowCondition
    /// text of the same name in GridEXBuiltInText; for example, Contains is 7 and
    /// FilterRowConditionContains is 31. Default (0) has no matching text entry.
    /// </summary>
    public enum FilterConditionOperator
    {
        Default = 0,
        Equal = 1,
        NotEqual = 2,
        GreaterThan = 3,
        GreaterThanOrEqual = 4,
        LessThan = 5,
        LessThanOrEqual = 6,
        Contains = 7,
        NotContains = 8,
        EndsWith = 9,
        BeginsWith = 10,
        IsEmpty = 11,
        NotIsEmpty = 12,
    }
    public enum FilterRowButtonStyle
    {
        Default = 0,
        None = 1,
        ClearButton = 2,
        ConditionOperatorDropDown = 3,
    }
    public enum FilterRowUpdateMode
    {
        Default = 0,
        WhenReturnKeyIsPressed = 1,
        WhenValueChanges = 2,
    }
    public enum FocusCellDisplayMode
    {
        UseFocusCellFormatStyle = 0,
        UseSelectedFormatStyle = 1,
    }
    public enum FocusStyle
    {
        Dotted = 0,
        Solid = 1,
        None = 2,
    }
    public enum FormatMode
    {
        UseDefault = 0,
        UseIFormattable = 1,
        UseStringFormat = 2,
        UseInputMask = 3,
    }

    public delegate void GetChildListEventHandler(object sender, GetChildListEventArgs e);

    public delegate void GetNewRowEventHandler(object sender, GetNewRowEventArgs e);
    /// <summary>
    /// None is 18, not 0, so default(GridArea) is GroupByBox, and "no area" must be assigned
    /// explicitly as None.
    /// </summary>
    public enum GridArea
    {
        GroupByBox = 0,
        GroupByBoxInfoText = 1,
        GroupByBoxHeader = 2,
        RowHeader = 3,
        ColumnHeader = 4,
        ColumnSetHeader = 5,
        CardCaption = 6,
        CardColumnHeader = 7,
        ExpandBox = 8,
        Cell = 9,
        GroupRow = 10,
        GroupTotalRow = 11,
        TotalRow = 12,
        NewRowCell = 13,
        FilterRow = 14,
        GroupIndent = 15,
        PreviewRow = 16,
        BackGround = 17,
        None = 18,
        CellButton = 19,
        TableHeader = 20,
        GroupRowCheckBox = 21,
    }
    /// <summary>
    /// Values run without gaps from 0 to 41, 42 members in all, so a member can serve directly as a
    /// zero-based index into a 42-slot table.
    /// </summary>
    internal enum GridColors
    {
        GroupByBox = 0,
        GroupByBoxGradient = 1,
        GroupByBoxInfo = 2,
        GroupByBoxInfoGradient = 3,
        GroupByBoxInfoText = 4,
        Header = 5,
        HeaderGradient = 6,
        HeaderText = 7,
        HeaderBorder = 8,
        Gridline = 9,
        GroupRow = 10,
        GroupRowGradient = 11,
        GroupRowText = 12,
        HotElement = 13,
        HotElementGradient = 14,
        HotElementBorder = 15,
        PressedElement = 16,
        PressedElementGradient = 17,
        RowBackColor = 18,
        RowForeColor = 19,
        AlternatingRow = 20,
        AlternatingRowText = 21,
        CardCaption = 22,
        CardCaptionGradient = 23,
        CardCaptionText = 24,
        SelectedCardCaption = 25,
        SelectedCardCaptionGradient = 26,
        SelectedCardCaptionText = 27,
        Button = 28,
        ButtonGradient = 29,
        ButtonText = 30,
        ControlBorder = 31,
        Control = 32,
        SelectedInactive = 33,
        DisabledBorder = 34,
        WindowColor = 35,
        WindowTextColor = 36,
        HighlightColor = 37,
        HighlightTextColor = 38,
        ControlDark = 39,
        DisabledColor = 40,
        SortArrow = 41,
    }
    /// <summary>
    /// Values run without gaps from 0 to 37. The twelve FilterRowCondition entries (25 to 36)
    /// follow the same order as FilterConditionOperator Equal to NotIsEmpty.
    /// FilterRowConditionClear (37) has no operator counterpart.
    /// </summary>
    public enum GridEXBuiltInText
    {
        GroupByBoxInfo = 0,
        CalendarNoneButton = 1,
        CalendarTodayButton = 2,
        RecordNavigator = 3,
        RecordNavigatorError = 4,
        EmptyGridInfo = 5,
        OutlookDateEmpty = 6,
        OutlookDateOlder = 7,
        OutlookDateLastMonth = 8,
        OutlookDateEarlierThisMonth = 9,
        OutlookDateThreeWeeksAgo = 10,
        OutlookDateTwoWeeksAgo = 11,
        OutlookDateLastWeek = 12,
        OutlookDateYesterday = 13,
        OutlookDateToday = 14,
        OutlookDateTomorrow = 15,
        OutlookDateNextWeek = 16,
        OutlookDateTwoWeeksAway = 17,
        OutlookDateThreeWeeksAway = 18,
        OutlookDateLaterThisMonth = 19,
        OutlookDateNextMonth = 20,
        OutlookDateBeyondNextMonth = 21,
        DropDownOkButton = 22,
        DropDownCancelButton = 23,
        FilterRowInfoText = 24,
        FilterRowConditionEqual = 25,
        FilterRowConditionNotEqual = 26,
        FilterRowConditionGreaterThan = 27,
        FilterRowConditionGreaterThanOrEqual = 28,
        FilterRowConditionLessThan = 29,
        FilterRowConditionLessThanOrEqual = 30,
        FilterRowConditionContains = 31,
        FilterRowConditionNotContains = 32,
        FilterRowConditionEndsWith = 33,
        FilterRowConditionBeginsWith = 34,
        FilterRowConditionIsEmpty = 35,
        FilterRowConditionNotIsEmpty = 36,
        FilterRowConditionClear = 37,
    }
    public enum GridLineStyle
    {
        Default = 0,
        SmallDots = 1,
        Solid = 2,
    }
    public enum GridLines
    {
        Default = 0,
        None = 1,
        Vertical = 2,
        Horizontal = 3,
        Both = 4,
        RowOutline = 5,
    }
    /// <summary>
    /// Names the same ten areas as the ThemedArea flags, but as sequential values 0 to 9 in a
    /// different order. A member therefore does not become its ThemedArea flag by shifting 1 left
    /// by its value: Cards is 0 here and 128 there, while 1 &lt;&lt; 0 is ThemedArea.ScrollBars.
    /// </summary>
    internal enum GridStyleArea
    {
        Cards = 0,
        ControlBorder = 1,
        Headers = 2,
        GroupByBox = 3,
        GroupRows = 4,
        TreeGliphs = 5,
        Gridlines = 6,
        EditControls = 7,
        ScrollBars = 8,
        CheckBoxes = 9,
    }

    public delegate void GroupActionCancelEventHandler(object sender, GroupActionCancelEventArgs e);

    public delegate void GroupActionEventHandler(object sender, GroupActionEventArgs e);
    public enum GroupChangeAction
    {
        Add = 0,
        Remove = 1,
        Move = 2,
        SortOrderChange = 3,
    }
    public enum GroupInterval
    {
        Default = 0,
        Value = 1,
        Text = 2,
        Alphabetical = 3,
        Date = 4,
        Month = 5,
        Quarter = 6,
        Year = 7,
        Hour = 8,
        Minute = 9,
        Second = 10,
        OutlookDates = 11,
    }
    public enum GroupMode
    {
        Default = 0,
        Expanded = 1,
        Collapsed = 2,
    }
    public enum GroupRowVisualStyle
    {
        Standard = 0,
        Outlook2003 = 1,
        UseRowStyle = 2,
    }
    public enum GroupTotals
    {
        Default = 0,
        Never = 1,
        Always = 2,
        ExpandedGroup = 3,
    }

    public delegate void GroupsChangedEventHandler(object sender, GroupsChangedEventArgs e);

    public delegate void GroupsChangingEventHandler(object sender, GroupsChangingEventArgs e);
    public enum HeaderOrder
    {
        Position = 0,
        Alphabetical = 1,
        Index = 2,
    }
    public enum HierarchicalGroupMode
    {
        ParentRows = 0,
        AllRows = 1,
    }
    public enum HierarchicalMode
    {
        UseChildTables = 0,
        SelfReferencing = 1,
        SelfReferencingChildList = 2,
    }
    public enum HoverMode
    {
        None = 0,
        Highlight = 1,
    }
    public interface IFilterCondition
    {
        GridEXFilterCondition FilterCondition { get; }
    }
    public enum ImageHorizontalAlignment
    {
        Empty = 0,
        Center = 1,
        Near = 2,
        Far = 3,
        BeforeText = 4,
        AfterText = 5,
    }
    public enum ImageSource
    {
        InternalImageList = 0,
        ExternalImageList = 1,
    }
    public enum ImageVerticalAlignment
    {
        Empty = 0,
        Center = 1,
        Near = 2,
        Far = 3,
        TopOfText = 4,
        BottomOfText = 5,
    }
    public enum IncrementalSearchMode
    {
        None = 0,
        FirstCharacter = 1,
        AllCharacters = 2,
    }
    /// <summary>
    /// False is 2, not 0, so a bool converted to int (false 0, true 1) does not line up with this
    /// enum. Casting 0 gives Default and casting 1 gives True, so false has no direct numeric path
    /// to False.
    /// </summary>
    public enum InheritableBoolean
    {
        Default = 0,
        True = 1,
        False = 2,
    }

    public delegate void InitCustomEditEventHandler(object sender, InitCustomEditEventArgs e);
    public enum InputMaskErrorAction
    {
        CancelUpdate = 0,
        DiscardChanges = 1,
        ContinueUpdate = 2,
    }

    public delegate void InputMaskErrorEventHandler(object sender, InputMaskErrorEventArgs e);
    public enum InvalidValueAction
    {
        Default = 0,
        DiscardChanges = 1,
        DiscardChangesAndShowErrorMessage = 2,
        Continue = 3,
        ContinueAndShowErrorMessage = 4,
        CancelUpdate = 5,
        CancelUpdateAndShowErrorMessage = 6,
    }
    /// <summary>
    /// The signature, void with one bool, matches IDropListOwner.OnDropListHide, so that method can
    /// be bound to a delegate of this type without an adapter.
    /// </summary>
    internal delegate void DropListHideHandler(bool cancel);

    internal interface IDropListOwner
    {
        void OnDropListHide(bool cancel);
        void OnComputeRows();
    }

    public enum LogicalOperator
    {
        None = 0,
        And = 1,
        Or = 2,
        Xor = 3,
    }

    public delegate void MovingColumnEventHandler(object sender, MovingColumnEventArgs e);
    /// <summary>
    /// None is 4 rather than 0, so default(NewRowEnterKeyBehavior) is Default, not None.
    /// </summary>
    public enum NewRowEnterKeyBehavior
    {
        Default = 0,
        AddRowAndStayInCurrentCell = 1,
        AddRowAndMoveToFirstCellInNewRow = 2,
        AddRowAndMoveToAddedRow = 3,
        None = 4,
    }
    public enum NewRowPosition
    {
        Default = 0,
        TopRow = 1,
        BottomRow = 2,
    }
    public enum NotInListAction
    {
        Discard = 0,
        Continue = 1,
        Cancel = 2,
    }

    public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
    public enum NumericEditFormatMask
    {
        General = 0,
        Currency = 1,
        Number = 2,
        Percent = 3,
    }
    public enum NumericEditMode
    {
        FormattedText = 0,
        Value = 1,
    }
    public enum NumericEditNullBehavior
    {
        AllowDBNull = 0,
        AllowNull = 1,
        NoNulls = 2,
    }
    /// <summary>
    /// The numbers equal the System.TypeCode values for the same type names, from SByte 5 to
    /// Decimal 15, so a cast between the two enums keeps the type. No member is 0, so
    /// default(NumericEditValueType) is an unnamed value. TypeCodes outside 5 to 15, such as
    /// Boolean or String, have no member here.
    /// </summary>
    public enum NumericEditValueType
    {
        Byte = 6,
        Decimal = 15,
        Double = 14,
        Int16 = 7,
        Int32 = 9,
        Int64 = 11,
        SByte = 5,
        Single = 13,
        UInt16 = 8,
        UInt32 = 10,
        UInt64 = 12,
    }
    /// <summary>
    /// Twenty-four members form six groups of four consecutive values: CardCaption,
    /// CardCaptionSelected, RecordNavigator, Header, HeaderHot and HeaderPressed. Each group starts
    /// at a multiple of 4, so value &amp; ~3 gives the group start and value % 4 the position in
    /// it; for example, HeaderHot3 (18) gives 16 and 2.
    /// </summary>
    internal enum Office2007Colors
    {
        CardCaption1 = 0,
        CardCaption2 = 1,
        CardCaption3 = 2,
        CardCaption4 = 3,
        CardCaptionSelected1 = 4,
        CardCaptionSelected2 = 5,
        CardCaptionSelected3 = 6,
        CardCaptionSelected4 = 7,
        RecordNavigator1 = 8,
        RecordNavigator2 = 9,
        RecordNavigator3 = 10,
        RecordNavigator4 = 11,
        Header1 = 12,
        Header2 = 13,
        Header3 = 14,
        Header4 = 15,
        HeaderHot1 = 16,
        HeaderHot2 = 17,
        HeaderHot3 = 18,
        HeaderHot4 = 19,
        HeaderPressed1 = 20,
        HeaderPressed2 = 21,
        HeaderPressed3 = 22,
        HeaderPressed4 = 23,
    }
    public enum ParentRootMode
    {
        NullValue = 0,
        SelfReferencingNode = 1,
        UseParentRootValue = 2,
    }

    public delegate void ParseEditValueEventHandler(object sender, ParseEditValueEventArgs e);
    /// <summary>
    /// Each part is one bit. All is 63, the OR of 1, 2, 4, 8, 16 and 32, so All &amp; x equals x
    /// for every part. No member is 0, so an empty selection prints as the plain number 0.
    /// </summary>
    [Flags]
    internal enum PersistenceMode
    {
        TableStructure = 1,
        DropDowns = 2,
        FormatStyles = 4,
        InternalImageList = 8,
        AppearanceProperties = 16,
        OtherProperties = 32,
        All = 63,
    }
    public enum PredefinedStyle
    {
        None = 0,
        RowFormatStyle = 1,
        AlternatingRowFormatStyle = 2,
        NewRowFormatStyle = 3,
        HeaderFormatStyle = 4,
        GroupByBoxFormatStyle = 5,
        GroupByBoxInfoFormatStyle = 6,
        GroupRowFormatStyle = 7,
        GroupTotalRowFormatStyle = 8,
        TotalRowFormatStyle = 9,
        PreviewRowFormatStyle = 10,
        FilterRowFormatStyle = 11,
        CardCaptionFormatStyle = 12,
        CardColumnHeaderFormatStyle = 13,
        SelectedFormatStyle = 14,
        SelectedInactiveFormatStyle = 15,
        LinkFormatStyle = 16,
        RowWithErrorsFormatStyle = 17,
        TableHeaderFormatStyle = 18,
        FocusCellFormatStyle = 19,
        RowHeaderFormatStyle = 20,
    }

    public delegate void RowActionCancelEventHandler(object sender, RowActionCancelEventArgs e);

    public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);
    /// <summary>
    /// Checked is 0, so default(RowCheckState) and any unassigned field of this type read as
    /// Checked, not Unchecked.
    /// </summary>
    public enum RowCheckState
    {
        Checked = 0,
        Unchecked = 1,
        Mixed = 2,
    }
    public enum RowCheckStateBehavior
    {
        CheckIndividualRows = 0,
        CheckStateDependsOnChild = 1,
    }

    public delegate void RowCheckStateChangeEventHandler(object sender, RowCheckStateChangeEventArgs e);

    public delegate void RowCheckStateChangingEventHandler(object sender, RowCheckStateChangingEventArgs e);

    public delegate void RowDragEventHandler(object sender, RowDragEventArgs e);
    public enum RowHeaderContent
    {
        Default = 0,
        RowHeaderText = 1,
        RowPosition = 2,
        RowIndex = 3,
    }

    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
    public enum RowType
    {
        Record = 0,
        NewRecord = 1,
        GroupHeader = 2,
        GroupFooter = 3,
        TotalRow = 4,
        FilterRow = 5,
    }
    internal enum ScrollBarType
    {
        Vertical = 0,
        Horizontal = 1,
    }
    public enum ScrollBars
    {
        None = 0,
        Automatic = 1,
        Vertical = 2,
        Horizontal = 3,
        Both = 4,
    }
    /// <summary>
    /// All is 31, the OR of the five cell bits 1 through 16. None is 0, so a bit test such as
    /// (value &amp; SelectableCells.None) != 0 is false for every value, while Enum.HasFlag(None)
    /// is true for every value.
    /// </summary>
    [Flags]
    public enum SelectableCells
    {
        None = 0,
        RowCells = 1,
        NewRowCells = 2,
        FilterRowCells = 4,
        TotalRowCells = 8,
        GroupTotalRowCells = 16,
        All = 31,
    }
    public enum SelectionMode
    {
        SingleSelection = 0,
        MultipleSelectionSameTable = 1,
        MultipleSelection = 2,
    }
    public enum SelfReferencingAggregationMode
    {
        AllRows = 0,
        RootRows = 1,
    }

    public delegate void SizingCardsEventHandler(object sender, SizingCardsEventArgs e);

    public delegate void SizingColumnEventHandler(object sender, SizingColumnEventArgs e);

    public delegate void SizingColumnSetEventHandler(object sender, SizingColumnSetEventArgs e);
    /// <summary>
    /// Ascending is 2 and Descending is 3 here, but 1 and 2 in SortOrder, so a direct cast between
    /// the two enums changes the meaning. For example, SortOrder.Ascending (1) cast to
    /// SortIndicator gives None.
    /// </summary>
    public enum SortIndicator
    {
        Automatic = 0,
        None = 1,
        Ascending = 2,
        Descending = 3,
    }
    public enum SortOrder
    {
        Unsorted = 0,
        Ascending = 1,
        Descending = 2,
    }
    public enum TabKeyBehavior
    {
        ColumnNavigation = 0,
        ControlNavigation = 1,
    }
    public enum TextAlignment
    {
        Empty = 0,
        Near = 1,
        Center = 2,
        Far = 3,
    }
    /// <summary>
    /// All is 1023, which is 2 to the 10th minus 1, the OR of all ten area bits from ScrollBars (1)
    /// to CheckBoxes (512).
    /// </summary>
    [Flags]
    public enum ThemedArea
    {
        None = 0,
        ScrollBars = 1,
        EditControls = 2,
        Headers = 4,
        GroupByBox = 8,
        TreeGliphs = 16,
        GroupRows = 32,
        ControlBorder = 64,
        Cards = 128,
        Gridlines = 256,
        CheckBoxes = 512,
        All = 1023,
    }
    public enum TotalRowPosition
    {
        BottomScrollable = 0,
        BottomFixed = 1,
    }
    /// <summary>
    /// Empty is 0 and False is 1, so default(TriState) is Empty, and a bool converted to int does
    /// not map onto these members.
    /// </summary>
    public enum TriState
    {
        Empty = 0,
        False = 1,
        True = 2,
    }
    public enum Trimming
    {
        NoTrimming = 0,
        Ellipsis = 1,
    }
    public enum UpDownStyle
    {
        UpDownCombo = 0,
        UpDownList = 1,
    }
    /// <summary>
    /// All is 3, the OR of Border (1) and UpDownButtons (2).
    /// </summary>
    [Flags]
    public enum UpDownThemedArea
    {
        None = 0,
        Border = 1,
        UpDownButtons = 2,
        All = 3,
    }

    public delegate void UpdatingCellEventHandler(object sender, UpdatingCellEventArgs e);
    public enum UpdateMode
    {
        RowUpdate = 0,
        CellUpdate = 1,
    }
    /// <summary>
    /// TableView is 0, so default(View) and an unassigned field of this type select the table
    /// layout.
    /// </summary>
    public enum View
    {
        TableView = 0,
        CardView = 1,
        SingleCard = 2,
    }
    public enum WashMode
    {
        System = 0,
        UseWashColor = 1,
    }
}

namespace Janus.Windows.GridEX.Accessibility
{
    internal interface IColumnAccessible
    {
        GridEXColumn Column { get; }
    }
}

namespace Janus.Windows.GridEX.Design.Designer
{
    internal interface IDesignerItemEditor
    {
        object SelectedObject { get; set; }
        bool CommitChanges();
        /// <summary>
        /// Takes a ToolbarOptions value, which is a flags enum, so an implementation may receive a
        /// single action or an OR of several actions, up to All.
        /// </summary>
        bool Support(ToolbarOptions option);
        System.Drawing.Image ItemImage { get; set; }
        event EventHandler SelectedObjectChanged;
        event EventHandler RefreshTree;
        event EventHandler DataChanged;
        void SetSite(System.ComponentModel.ISite site);
    }

    /// <summary>
    /// All is 63, the OR of the six action bits from Add (1) to RetrieveStructure (32). None is 0,
    /// the empty combination.
    /// </summary>
    [Flags]
    internal enum ToolbarOptions
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Clear = 4,
        MoveUp = 8,
        MoveDown = 16,
        RetrieveStructure = 32,
        All = 63,
    }
}

namespace Janus.Windows.GridEX.EditControls
{

    public delegate void CheckedBoxNotInListEventHandler(object sender, NotInListEventArgs e);
    public enum EditButton
    {
        Button = 0,
        UpButton = 1,
        DownButton = 2,
    }
    public enum EditButtonStyle
    {
        NoButton = 0,
        Ellipsis = 1,
        DownArrow = 2,
        Image = 3,
        TextButton = 4,
    }
    public enum EditButtonType
    {
        SingleButton = 0,
        UpDownButtons = 1,
    }
    internal enum EditStyle
    {
        Text = 0,
        Combo = 1,
        DropDownList = 2,
        None = 3,
    }
    internal enum HideDropDownAction
    {
        Ok = 0,
        Cancel = 1,
        Deactivate = 2,
    }
    internal delegate void EditControlEventHandler(object sender, EditorDropDownHideEventArgs e);

    internal enum NavigatorButton
    {
        MoveFirst = 0,
        MovePrevious = 1,
        MoveNext = 2,
        MoveLast = 3,
        AddNew = 4,
    }
}

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal enum DayOfWeekAbbreviationEnum
    {
        UseFirstLetter = 0,
        UseAbbreviatedName = 1,
    }
    /// <summary>
    /// Sunday to Saturday use 0 to 6, the same numbers as System.DayOfWeek, so a cast between the
    /// two keeps the day. Default (7) has no DayOfWeek counterpart and casts to an unnamed value.
    /// </summary>
    internal enum DaysOfWeekEnum
    {
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Default = 7,
    }
    internal delegate void CalendarEventHandler(object sender, CalendarDateEventArgs e);
    internal enum SelectionStyleEnum
    {
        Single = 0,
        Range = 1,
        Free = 2,
    }
}

namespace Janus.Windows.GridEX.Internal
{
    public interface IFormatStyleOwner
    {
        void InvalidateFormatStyleLayout();
        GridEX GridEX { get; }
    }
    public interface IJanusContainer
    {
        bool PreProcessDialogKey(System.Windows.Forms.Keys keyData);
    }
    /// <summary>
    /// Listeners are registered as IRefreshListener, whose only member is Refresh, so a drag source
    /// can reach a registered object only through that call.
    /// </summary>
    internal interface IDragSource
    {
        void AddListener(IRefreshListener listener);
        void RemoveListener(IRefreshListener listener);
        void StartDrag(LayoutItem item, int offsetX, int offsetY);
    }
    internal interface IRenderContext
    {
        System.Drawing.Font DefaultFont { get; }
        bool RightToLeft { get; }
        System.Windows.Forms.ImageList GetImageList();
        bool IsPrinting();
        GridEXPrintDocument PrintDocument { get; }
    }

    /// <summary>
    /// A mutable value type: assigning it or passing it by value copies all four ints, so a change
    /// to the copy leaves the original as it was. default(IntQuad) has all four fields at 0.
    /// </summary>
    internal struct IntQuad
    {
        public int First;
        public int Second;
        public int Third;
        public int Fourth;
    }
    internal interface IRefreshListener
    {
        void Refresh();
    }
}
