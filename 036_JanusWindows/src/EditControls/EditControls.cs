using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.EditControls
{
    public enum HoverMode
    {
        Highlight = 0,
        None = 1
    }

    public enum BackgroundStyle
    {
        Default,
        Rebar = 1,
        TabPage,
        Panel,
        ExplorerBarGroupBackground,
        ExplorerBarBackground
    }

    public enum TextAlignment
    {
        Empty,
        Near,
        Center,
        Far
    }

    public enum ImageAlignment
    {
        Center,
        Top,
        Bottom
    }

    public enum ImageHorizontalAlignment
    {
        Empty,
        Center,
        Near,
        Far,
        BeforeText,
        AfterText
    }

    public enum ImageVerticalAlignment
    {
        Empty,
        Center,
        Near,
        Far,
        TopOfText,
        BottomOfText
    }

    #region Class and Interface Definitions

    internal delegate void ItemChangedEventHandler(ItemChangedEventArgs e);
    internal delegate void ListChangedEventHandler(ListChangedEventArgs e);

    internal interface IFlatControl
    {
        Color FlatBorderColor { get;}
        void OnControlStyleChanged();
    }

    internal interface IReadonlyControl
    {
        int Offset { get;}
    }

    internal interface IDropDownControl
    {
        void OnDropListHide(bool cancel);
        IntPtr DropWindowHandle { get; }
        bool UseCompatibleTextRendering { get; }
        void OnComputeRows();
    }

    internal enum ScrollBarType
    {
        Vertical,
        Horizontal,
    }
    #endregion

    #region Styles

    public enum ScrollBars
    {
        None,
        Automatic,
        Vertical,
        Horizontal,
        Both
    }

    internal enum EditStyle
    {
        Text,
        Combo,
        DropDownList,
        None,
    }

    public enum ComboStyle
    {
        Combo,
        DropDownList
    }

    public enum FrameStyle
    {
        None, Top, Frame
    }

    #endregion

    #region ButtonStyle

    /// <summary>
    /// Specifies the appearance of a button.
    /// </summary>
    public enum ButtonAppearance
    {
        /// <summary>
        /// Regular.
        /// </summary>
        Regular = 0,
        /// <summary>
        /// Light 3D.
        /// </summary>
        Light3D = 1,
        /// <summary>
        /// Flat.
        /// </summary>
        Flat = 2,
        /// <summary>
        /// FlatBorderless.
        /// </summary>
        FlatBorderless = 3,
        /// <summary>
        /// Pops up when the mouse hover the control.
        /// </summary>
        PopUp = 4
    }

    /// <summary>
    /// Specifies values to which a button can be hit tested.
    /// </summary>
    public enum ButtonHitTest
    {
        /// <summary>
        /// To the normal Button.
        /// </summary>
        Button,
        /// <summary>
        /// To the DropdownButton.
        /// </summary>
        DropDownButton,
        /// <summary>
        /// To the DropdownMenu.
        /// </summary>
        DropDownMenu,
        /// <summary>
        /// Don't hit any area.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies the style of a Janus.Windows.EditControls.UIButton.
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// UIButton without DropDownMenu.
        /// </summary>
        Default,
        /// <summary>
        /// UIButton without DropDownMenu.
        /// </summary>
        Button,
        /// <summary>
        /// UIButton with DropDownMenu.
        /// </summary>
        DropDownButton,
        /// <summary>
        /// DropDownMenu.
        /// </summary>
        DropDown,
        /// <summary>
        /// UIButton with Ellipsis.
        /// </summary>
        Ellipsis
    }

    #endregion
}
