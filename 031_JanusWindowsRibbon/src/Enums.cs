/*
 * Defines the enumerations shared by the ribbon, its commands and the status bar. They cover
 * layout direction and sizing, command kinds, drop-down and control-box behaviour, the reasons a
 * drop-down closes, and the parts of the ribbon a point can hit. BorderFlags is the only bit-flag
 * set; the rest are plain value lists.
 */
using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Corner bits combine with bitwise OR; All = 15 is TopLeft|TopRight|BottomLeft|BottomRight
    /// (1+2+4+8).
    /// </summary>
    [Flags]
    internal enum BorderFlags
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15
    }

    public enum BoxStyle
    {
        Vertical = 0,
        Horizontal = 1
    }

    public enum CommandCloseReason
    {
        AppClicked = 0,
        AppFocusChange = 1,
        CloseCalled = 2,
        CommandClicked = 3,
        CommandFocused = 4,
        Keyboard = 5
    }

    public enum CommandMergeType
    {
        Add = 0,
        Replace = 1,
        MergeItems = 2,
        Hide = 3
    }

    public enum CommandSizeStyle
    {
        Default = 0,
        Large = 1,
        Small = 2
    }

    public enum CommandStyle
    {
        Default = 0,
        ImageAndText = 1,
        Image = 2,
        Text = 3
    }

    /// <summary>
    /// StatusBarPanelLayoutItem.CreateLayoutItem switches on these values to choose a layout item
    /// class, and ICommandContainer.CanBeParentTo takes one to decide which children a container
    /// accepts.
    /// </summary>
    public enum CommandType
    {
        CommandBase = 0,
        LargeButton = 1,
        SmallButton = 2,
        DropDownButton = 3,
        ButtonGroup = 4,
        ContainerControl = 5,
        Box = 6,
        Ribbon = 7,
        RibbonTab = 8,
        RibbonGroup = 9,
        GalleryItem = 10,
        Gallery = 11,
        Separator = 12,
        Label = 13,
        ContextMenu = 14,
        BackstageMenu = 15,
        BackstageTab = 16,
        StatusBar = 17,
        StatusBarPanel = 18,
        MdiListCommand = 19
    }

    public enum ControlBoxDoubleClickAction
    {
        CloseForm = 0,
        None = 1
    }

    public enum ControlBoxMode
    {
        Default = 0,
        ControlBoxButton = 1,
        ControlBoxTab = 2,
        BackstageMenu = 3,
        None = 4
    }

    internal enum ControlBoxPanelType
    {
        Left = 0,
        Right = 1,
        Bottom = 2
    }

    public enum CustomizeCommandButton
    {
        QuickAccessBarPosition = 0,
        MinimizeRibbon = 1,
        MoreCommands = 2,
        AddToQuickAccessBar = 3,
        RemoveFromQuickAccessBar = 4
    }

    public enum DropDownButtonStyle
    {
        DropDown = 0,
        SplitButton = 1
    }

    internal enum DropDownResizeMode
    {
        None = 0,
        Height = 1,
        Both = 2
    }

    public enum GalleryItemType
    {
        GalleryTitle = 0,
        Item = 1
    }

    internal enum HitTest
    {
        RibbonTab = 1,
        RibbonBackground = 2,
        Command = 3,
        BackstageMenuButton = 4,
        RibbonScrollButton = 5,
        TabScrollButton = 6,
        ControlBoxButton = 7,
        CustomizeButton = 8,
        StatusBarResizePanel = 9,
        MinimizeRibbonButton = 10,
        HelpButton = 11,
        /// <summary>
        /// None is listed last but equals 0, so an unset HitTest field or default(HitTest) reads as
        /// None.
        /// </summary>
        None = 0
    }
}
