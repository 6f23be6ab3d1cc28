/*
 * Declares the internal contracts that tie commands to their containers, hosts and layouts.
 * Containers receive notifications from child commands and decide which command types they accept.
 * Hosts expose the owning control's sizes, fonts, colors and image lists, plus settable tracking
 * of focus, mouse-down, selected and active-input items. Layout navigators move keyboard selection
 * between items and add key tips, and ICommandLayout lets the designer drop new commands onto an
 * area. Smaller interfaces cover drop-down opening, invalidation, tab containers, key tips and
 * forwarded mouse events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Child commands report clicks, addition, removal, disposal, checked changes and drop-down
    /// stages to their container. The opening and closing hooks take the event arguments and return
    /// a bool; the opened and closed hooks return nothing.
    /// </summary>
    internal interface ICommandContainer
    {
        bool CanBeParentTo(CommandType commandType);
        void CommandClicked(CommandEventArgs e);
        void CommandAdded(CommandBase command);
        void CommandRemoved(CommandBase command);
        bool CommandDropDownClosing(DropDownClosingEventArgs e);
        void CommandDropDownClosed(CommandEventArgs e);
        bool CommandDropDownOpening(CommandCancelEventArgs e);
        void CommandDropDownOpened(CommandEventArgs e);
        void CommandDisposed(CommandEventArgs e);
        void CommandCheckedChanged(CommandEventArgs e);
        void RemoveCore(CommandBase command);
        void InsertCommand(int index, CommandBase command);
        CommandCollection Commands { get; }
        Ribbon Ribbon { get; }
        RibbonContextMenu RibbonContextMenu { get; }
        CommandType CommandType { get; }
        CommandSizeStyle DefaultSizeStyle { get; }
        bool IsEnabled { get; }
        BoxStyle LayoutDirection { get; }
        AccessibleObject AccessibilityObject { get; }
    }

    /// <summary>
    /// Shared state that a command's layout items read from the control hosting them; FocusItem,
    /// MouseDownItem, SelectedItem, ActiveInputItem and ChildMenu are settable so items can update
    /// the host's tracking.
    /// </summary>
    internal interface ICommandHost
    {
        Control ParentControl { get; }
        int SmallItemHeight { get; }
        Size SmallImageSize { get; }
        Size LargeImageSize { get; }
        Font Font { get; }
        RibbonColors ColorScheme { get; }
        VisualStyle VisualStyle { get; }
        LayoutItem FocusItem { get; set; }
        LayoutItem MouseDownItem { get; set; }
        AccessibleObject AccessibilityObject { get; }
        ImageList GetImageList(CommandBase command);
        ImageList GetLargeImageList(CommandBase command);
        int MaxItemRows { get; }
        LayoutItem ActiveInputItem { get; set; }
        ISite Site { get; }
        Point PointToScreen(Point clientPoint);
        bool UseCompatibleTextRendering { get; }
        RightToLeft RightToLeft { get; }
        bool IsInDesignMode { get; }
        PopupMenuWindow ChildMenu { get; set; }
        CommandCollection Commands { get; }
        Form ParentForm { get; }
        LayoutItem SelectedItem { get; set; }
        bool ShowToolTips { get; }
        void ShowQuickCustomizeMenu(CommandBase command);
        Ribbon Ribbon { get; }
    }

    internal interface IFlatBorderControl
    {
        Pen FlatBorderPen { get; }
        void OnControlStyleChanged();
    }

    internal interface IDropDownCommand
    {
        void DropDown(bool selectFirstItem);
    }

    /// <summary>
    /// Each Move method takes the currently selected item and returns a bool; AddKeyTips appends
    /// its entries to the list it is given rather than returning one.
    /// </summary>
    internal interface ILayoutNavigator
    {
        bool MoveRight(LayoutItem selectedItem);
        bool MoveLeft(LayoutItem selectedItem);
        bool MoveDown(LayoutItem selectedItem);
        bool MoveUp(LayoutItem selectedItem);
        bool MoveNext(LayoutItem selectedItem);
        bool MovePrevious(LayoutItem selectedItem);
        void RemoveControls();
        CommandBase GetCommandAt(int x, int y);
        LayoutItem GetCommandLayoutItem(CommandBase command);
        bool SelectFirstItem();
        bool SelectLastItem();
        void AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip);
    }

    internal interface IInvalidatable
    {
        void Invalidate();
    }

    /// <summary>
    /// Counterpart of ICommandContainer for RibbonTab children.
    /// </summary>
    internal interface ITabContainer
    {
        void TabAdded(RibbonTab tab);
        void TabRemoved(RibbonTab tab);
        void TabDisposed(RibbonTab tab);
        void RemoveCore(RibbonTab tab);
        bool IsEnabled { get; }
        Ribbon Ribbon { get; }
    }

    internal interface IKeyTipProvider
    {
        bool HasKeyTip { get; }
        string KeyTip { get; }
    }

    internal interface IMouseEventTarget
    {
        void InvokeMouseEnter();
        void InvokeMouseLeave();
        void InvokeMouseMove(MouseEventArgs e);
        void InvokeMouseDown(MouseEventArgs e);
        void InvokeMouseUp(MouseEventArgs e);
    }

    // A layout area that the designer drops new commands into (StatusBarPanelLayoutItem, ControlBoxPanelItem and MenuGalleryItem).
    internal interface ICommandLayout
    {
        bool CanAddCommand(CommandType commandType);
        void AddNewCommand(CommandBase command, bool editItem);
        Point PointToScreen(Point clientPoint);
        Control Control { get; }
        /// <summary>
        /// StatusBarPanelLayoutItem returns its status bar's ImageList here, or null when it has no
        /// status bar.
        /// </summary>
        ImageList DesingerImageList { get; }
    }
}
