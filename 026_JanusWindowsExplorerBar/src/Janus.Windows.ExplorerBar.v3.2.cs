/*
 * Declares the public option enums, event delegates and internal interfaces that the Janus
 * explorer-bar control and its design-time pages use, plus one string helper. StringDecoder.Decode
 * maps an input string to an interned result by shifting every character code down by a fixed
 * amount. The two flag enums, OwnerDrawnArea and ThemedArea, define All as the OR of their named
 * bits, so callers can test each area with a bitwise AND. IExplorerBarOwner and the two
 * design-page interfaces only declare members. No state is shared between these types.
 */
#pragma warning disable 0169, 0659, 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows;
using Janus.Windows.ExplorerBar;
using Janus.Windows.ExplorerBar.Design;

internal static class StringDecoder
{
    /// <summary>
    /// Walks the characters from last to first, replacing each with its code minus 5225. For
    /// example, code 5290 becomes 65. An empty input skips the loop and returns the interned empty
    /// string.
    /// </summary>
    internal static string Decode(string encoded)
    {
        // array and array2 refer to the same buffer, so each write through array is read back
        // through array2 on later passes.
        char[] array = encoded.ToCharArray();
        char[] array2 = array;
        int num = array.Length;
        for (; ; )
        {
            if (num <= 0)
            {
                // string.Intern returns the pooled instance, so equal results from separate calls
                // are the same object.
                return string.Intern(new string(array));
            }
            int num2 = num - 1;
            int num3 = num2;
            // The int difference is cast to char in an unchecked context, so a code below 5225
            // wraps modulo 65536 instead of throwing.
            array[num2] = (char)(array2[num3] - 5225); array = array2; num = num3;
        }
    }
    
}
namespace Janus.Windows.ExplorerBar
{
    #region Enums

    public enum Alignment
    {
        Near,
        Center,
        Far
    }

    /// <summary>
    /// Empty is the zero member, so a field of this type that is never assigned reads as Empty.
    /// </summary>
    public enum AlphaMode
    {
        Empty,
        Opaque,
        Transparent,
        UseAlpha
    }

    public enum BackgroundGradientMode
    {
        Empty,
        Solid,
        Horizontal,
        Vertical,
        Diagonal,
        DiagonalBackwards
    }

    public enum BackgroundThemeStyle
    {
        Empty,
        ControlBackground,
        GroupHeader,
        GroupHeaderInverted,
        SpecialGroupHeader,
        Items,
        None
    }

    public enum BorderStyle
    {
        None,
        Flat,
        RaisedLight3D,
        Raised,
        SunkenLight3D,
        Sunken
    }

    public enum ButtonAlignment
    {
        Default,
        Left,
        Right
    }

    internal enum ButtonType
    {
        GroupButton,
        ItemButton
    }

    public delegate void DrawExplorerBarAreaEventHandler(object sender, DrawExplorerBarAreaEventArgs e);

    internal enum EdgeStyle
    {
        SunkenHeavy,
        SunkenLight,
        RaisedHeavy,
        RaisedLight,
        Flat,
        NoBorder,
        Disable
    }

    public enum Effect
    {
        Fade,
        Scroll,
        None,
    }

    /// <summary>
    /// Numbering starts at 1, so default(ExplorerArea) is 0 and matches no named member.
    /// </summary>
    internal enum ExplorerArea
    {
        Border = 1,
        Background,
        GroupHeader,
        Items,
        HoverItem,
        SelectedItem
    }

    /// <summary>
    /// Border through Items carry the same values, 1 to 4, as the first four members of
    /// ExplorerArea, so a cast between the two keeps the meaning for those members.
    /// </summary>
    public enum ExplorerBarArea
    {
        Border = 1,
        Background,
        GroupHeader,
        Items
    }

    public enum ForegroundThemeStyle
    {
        Empty,
        GroupHeader,
        SpecialGroupHeader,
        Item,
        None
    }

    public delegate void GroupCancelEventHandler(object sender, GroupCancelEventArgs e);

    public delegate void GroupEventHandler(object sender, GroupEventArgs e);

    public enum HeaderRoundCorners
    {
        UseDefault,
        Left,
        Right,
        Both,
        None
    }

    public enum HitTest
    {
        ExplorerBarItem,
        ExplorerBarGroup,
        ScrollBar,
        CollapseHeaderButton,
        CloseHeaderButton,
        None,
    }

    public enum ImageDrawMode
    {
        Stretched,
        Tiled,
        Centered
    }

    public delegate void ItemEventHandler(object sender, ItemEventArgs e);

    internal enum ItemState
    {
        Normal,
        Selected,
        Focus,
        SelectedFocus,
        Disable
    }

    public enum ItemType
    {
        LinkButton,
        Description,
        Separator
    }

    /// <summary>
    /// Lets code holding an implementing object reach its ExplorerBar without knowing the concrete
    /// type.
    /// </summary>
    internal interface IExplorerBarOwner
    {
        Janus.Windows.ExplorerBar.ExplorerBar ExplorerBar
        {
            get;
        }
    }

    public enum Office2007ColorScheme
    {
        Default,
        Blue,
        Silver,
        Black,
        Custom
    }

    /// <summary>
    /// All is 1 | 2 | 4 = 7, so it covers every named area.
    /// </summary>
    [Flags]
    public enum OwnerDrawnArea
    {
        None = 0,
        Background = 1,
        GroupHeader = 2,
        Item = 4,
        All = 7
    }

    internal enum PredefinedStyle
    {
        None,
        GroupHeader,
        GroupBackground,
        SpecialGroupHeader,
        ControlBackground,
        Hot,
        Selected,
        Pressed,
        Disabled
    }
    
    public enum ScrollBarAppearance
    {
        Regular,
        Light3D,
        Flat,
        FlatBorderless,
        PopUp
    }

    internal enum ScrollBarType
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// All is 1 + 2 + 4 + 8 + 16 = 31, which sets every named bit.
    /// </summary>
    [Flags]
    public enum ThemedArea
    {
        None = 0,
        Background = 1,
        Border = 2,
        GroupHeader = 4,
        ScrollBar = 8,
        Items = 16,
        All = 31
    }

    /// <summary>
    /// Empty is the zero member, so an unassigned TriState is neither False nor True.
    /// </summary>
    public enum TriState
    {
        Empty,
        False,
        True
    }

    public enum VerticalScrollBar
    {
        Automatic,
        Always,
        Never
    }

    public enum VisualStyle
    {
        Default,
        Standard,
        Office2003,
        VS2005,
        Office2007
    }

    public enum WashMode
    {
        System,
        UseWashColor
    }

    #endregion

}
namespace Janus.Windows.ExplorerBar.Design
{
    #region Enums

    internal interface IExplorerBarDesignPage
    {
        /// <summary>
        /// Returns a bool, which lets the caller tell whether the commit went through.
        /// </summary>
        bool CommitChanges();
        Janus.Windows.ExplorerBar.ExplorerBar ExplorerBar
        {
            get;
            set;
        }
        event System.EventHandler SelectTab;
    }

    internal interface IItemDesignPage
    {
        bool CommitChanges();
        object SelectedObject
        {
            get;
            set;
        }
        /// <summary>
        /// Takes a single ToolbarOptions value, so a caller checks each toolbar action on its own.
        /// </summary>
        bool Support(ToolbarOptions option);
        System.Drawing.Image ItemImage
        {
            get;
            set;
        }
        event System.EventHandler SelectedObjectChanged;
    }
    
    [Flags]
    internal enum ToolbarOptions
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Clear = 4,
        MoveUp = 8,
        MoveDown = 16,
        All = 63
    }

    #endregion
}
