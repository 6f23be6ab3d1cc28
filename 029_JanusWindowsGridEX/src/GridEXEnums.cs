// Enums of the grid beside those JanusGridEX.cs packs; each lists the values its callers name.
using System;

namespace Janus.Windows.GridEX
{
    public enum AlphaMode
    {
        Empty,
        Opaque,
        Transparent,
        UseAlpha,
        Inherit
    }

    [Flags]
    internal enum BorderFlags
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom,
        ConnectorLeft = 16,
        ConnectorTop = 32,
        ConnectorRight = 64,
        ConnectorBottom = 128
    }

    // The direction of a background gradient.
    public enum BackgroundGradientMode
    {
        Solid,
        Horizontal,
        Vertical,
        Diagonal,
        DiagonalBackwards
    }

    public enum ButtonAppearance
    {
        Regular,
        Flat,
        FlatBorderless,
        PopUp
    }

    public enum ButtonStyle
    {
        NoButton,
        DownArrow,
        Ellipsis,
        TextButton,
        Image,
        ButtonCell
    }

    public enum CellButtonDisplayMode
    {
        Always,
        CurrentRow,
        CurrentCell,
        EditingCell
    }

    public enum CellLayoutMode
    {
        UseColumns,
        UseColumnSets
    }

    // How the current cell moves through the columns of a table laid out in column sets: along each row of all the
    // sets, or through one set after another.
    public enum ColumnSetNavigation
    {
        Row = 1,
        ColumnSet = 2
    }

    internal enum CellSelectionStatus
    {
        NoCellIsSelected,
        SomeCellsAreSelected,
        AllCellsAreSelected
    }

    public enum CheckBoxAlignment
    {
        Default,
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public enum CheckStateChangeType
    {
        RowChange,
        GroupRowChange,
        ColumnHeaderChange
    }

    public enum ColumnCompareTarget
    {
        Value,
        Text
    }

    [Flags]
    public enum ColumnOwnerDrawnMode
    {
        None = 0,
        Cells = 1,
        ColumnHeader = 2,
        CardHeader = 4,
        CardCell = 8,
        TotalRowCell = 16,
        GroupTotalCell = 32,
        FilterRowCell = 64
    }

    public enum ColumnType
    {
        Text,
        Image,
        ImageAndText,
        CheckBox,
        Link,
        BoundImage
    }

    [Flags]
    public enum ControlThemedAreas
    {
        None = 0,
        Border = 1,
        Button = 2,
        All = -1
    }

    public enum EditType
    {
        NoEdit,
        TextBox,
        Combo,
        DropDownList,
        CalendarCombo,
        CalendarDropDown,
        CheckBox,
        MultiColumnCombo,
        MultiColumnDropDown,
        IntegerUpDown,
        IntegerUpDownCombo,
        ValueListUpDown,
        ValueListUpDownCombo,
        Custom
    }

    public enum ExpandBoxStyle
    {
        UseInheritValue,
        Classic,
        Arrows,
        UseCustomGlyph,
        UseVisualStyle
    }

    [Flags]
    public enum GridEXOwnerDrawnArea
    {
        None = 0,
        Background = 1,
        GroupByBoxBackground = 2,
        GroupByBoxInfoText = 4,
        GroupByBoxTableInfo = 8,
        TableHeaders = 16,
        ColumnSetHeaders = 32,
        RowHeaders = 64,
        GroupRow = 128,
        PreviewRows = 256,
        NewAndTotalRowSeparators = 512,
        CardCaption = 1024
    }
}

namespace Janus.Windows.GridEX
{
    // The border look of a format style's area.
    public enum Appearance
    {
        Empty,
        Flat,
        Raised,
        RaisedLight,
        Sunken,
        SunkenLight,
        FlatBorderless
    }

    public enum CardViewGridlines
    {
        None,
        Both,
        Horizontal,
        Vertical,
        FieldsOnly
    }

    public enum FilterMode
    {
        None,
        Automatic,
        Manual
    }

    public enum CellToolTip
    {
        Default,
        None,
        TruncatedText,
        UseCellToolTipText,
        UseHeaderToolTip,
        FetchToolTipText
    }

    public enum ColumnAutoSizeMode
    {
        Default,
        AllCells,
        AllCellsAndHeader,
        ColumnHeader,
        DiaplayedCells,
        DisplayedCellsAndHeader
    }

    public enum EditMode
    {
        EditOff,
        EditOn,
        Never,
        OnProgrammaticEdit,
        FormattedText
    }

    public enum CellSelectionMode
    {
        EntireRow,
        SingleCell
    }

    public enum BackgroundImageDrawMode
    {
        Empty,
        Center,
        Stretch,
        Tile
    }

    public enum EnterKeyBehavior
    {
        Default,
        None,
        NextCell,
        NextRow,
        AddRowAndMoveToAddedRow,
        AddRowAndMoveToFirstCellInNewRow,
        AddRowAndStayInCurrentCell
    }

    // The border drawn around the grid and its edit controls.
    public enum BorderStyle
    {
        Flat = 0,
        Raised = 1,
        RaisedLight3D = 2,
        Sunken = 3,
        SunkenLight3D = 4,
        None = 5
    }

    // Whether a column's values come from the data source, are fetched on demand, or are kept by the grid.
    public enum ColumnBoundMode
    {
        Bound,
        UnboundFetch,
        Unbound
    }

    // The editor a column shows in the filter row.
    public enum FilterEditType
    {
        SameAsEditType,
        NoEdit,
        TextBox,
        Combo,
        DropDownList,
        CalendarCombo,
        CalendarDropDown,
        CheckBox,
        Custom
    }
}
