/*
 * Declares the ribbon library's public option enums and tab event handler delegates, plus internal
 * enums and one interface that only code in the same assembly can use. The option enums have no
 * behavior of their own and only name choices.
 */
namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// The obsolete type keeps the same five members in the same order as OfficeColorScheme, so
    /// each pair has the same underlying value.
    /// </summary>
    [System.Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
    public enum Office2007ColorScheme
    {
        Default, Blue, Silver, Black, Custom
    }
    public enum OfficeColorScheme
    {
        Default, Blue, Silver, Black, Custom
    }
    public enum OfficeScrollBarStyle
    {
        /// <summary>
        /// Dark is zero, so an unset field of this type reads as Dark.
        /// </summary>
        Dark = 0,
        Light = 1
    }
    public enum PanelBehavior
    {
        /// <summary>
        /// Button is zero, so an unset field of this type reads as Button.
        /// </summary>
        Button = 0,
        Label = 1
    }
    public enum QuickAccessVisibility
    {
        Visible, Hidden
    }
    public enum QuickAccessPosition
    {
        AboveRibbon, BelowRibbon
    }
    public enum RibbonBuiltInText
    {
        Minimize,
        Maximize,
        Close,
        Restore,
        CustomizeQA,
        RemoveFromQA,
        AddToQA,
        ShowBelowRibbon,
        ShowAboveRibbon,
        MinimizeRibbon,
        CustomizeMoreCommands
    }
    public delegate void TabCancelEventHandler(object sender, TabCancelEventArgs e);
    public delegate void TabEventHandler(object sender, TabEventArgs e);
    public enum VisualStyle
    {
        Office2007, Office2010
    }
    internal enum ScrollBarType
    {
        Vertical,
        Horizontal
    }
    internal enum StatusBarPanelType
    {
        LeftPanel,
        RightPanel
    }
    /// <summary>
    /// Lets code find and measure commands on a host without knowing which control it is, working
    /// through screen-to-client point conversion, command lookup by point, and bounds.
    /// </summary>
    internal interface IRibbonContainer {
        System.Windows.Forms.Control Control { get; }
        System.Drawing.Point PointToClient(System.Drawing.Point screenPoint);
        CommandBase GetCommandAt(System.Drawing.Point pt);
        System.Drawing.Rectangle GetCommandBounds(CommandBase command);
        System.Drawing.Rectangle GetBackstageBarBounds();
        RibbonColors ColorScheme { get; }
    }
    internal enum PopupMenuType {
        CommandList,
        Gallery,
        RibbonGroupCommands
    }
}
