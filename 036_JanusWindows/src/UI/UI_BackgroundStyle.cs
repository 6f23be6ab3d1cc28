using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI
{
    public enum AlphaMode
    {
        Empty,
        Opaque,
        Transparent,
        UseAlpha
    }

    public enum Appearance { Empty, Flat, Normal, Light3D, FlatBorderless }

    /// <summary>
    /// Specifies the style of gradient of a background.
    /// </summary>
    public enum BackgroundGradientMode
    {
        Empty,
        /// <summary>
        /// The background is painted with a solid color.
        /// </summary>
        Solid = 1,
        /// <summary>
        /// The gradient pattern is drawn vertically.
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// The gradient pattern is drawn horizontally.
        /// </summary>
        Horizontal = 3,
        /// <summary>
        /// The gradient pattern is drawn diagonally, forward.
        /// </summary>
        Diagonal = 4,
        /// <summary>
        /// The gradient pattern is drawn diagonally, backwards.
        /// </summary>
        DiagonalBackwards = 5
    }

    public enum BackgroundImageDrawMode
    {
        Empty,
        /// <summary>
        /// Don't draw a background image.
        /// </summary>
        None,
        /// <summary>
        /// The background image is tiled.
        /// </summary>
        Tile,
        /// <summary>
        /// Draw the background image at its original size in the center of the control.
        /// </summary>
        Center,
        /// <summary>
        /// The background image is stretched to fit the bounds of the control.
        /// </summary>
        Stretch
    }

    public enum BorderStyle
    {
        /// <summary>
        /// borderless.
        /// </summary>
        None,
        /// <summary>
        /// flat.
        /// </summary>
        Flat,
        /// <summary>
        /// light 3D frame.
        /// </summary>
        RaisedLight3D,
        /// <summary>
        /// raised 3D frame.
        /// </summary>
        Raised,
        /// <summary>
        /// light 3D recessed frame.
        /// </summary>
        SunkenLight3D,
        /// <summary>
        /// 3D recessed frame.
        /// </summary>
        Sunken
    }

    /// <summary>
    /// Specifies different color names that can be interpreted (indirectly) in UIElement color properties.
    /// </summary>
    internal enum ColorName
    {
        Control,
        ControlText,
        ControlDark,
        Window,
        WindowText,
        Highlight,
        HighlightText,
        Info,
        InfoText,
        GrayText,
        DisabledColor,
        Menu,
        ActiveCaption
    }

    /// <summary>
    /// Specifies different animations styles that can be used in opening drop down windows.
    /// </summary>
    public enum DropDownAnimation
    {
        Default,
        /// <summary>
        /// Drop down windows don't use any animations to open.
        /// </summary>
        None,
        /// <summary>
        /// Drop down windows use a vertical unfold animation.
        /// </summary>
        Unfold,
        /// <summary>
        /// Drop down windows use a sliding animation.
        /// </summary>
        Slide,
        /// <summary>
        /// Drop down windows use a fade animation.
        /// </summary>
        Fade,
        /// <summary>
        /// Drop down windows use a random animation.
        /// </summary>
        Random,
        /// <summary>
        /// (This option is obsolete). Drop down windows use the animation set by the user in the Control Panel's "Display" settings.
        /// </summary>
        System
    }

    /// <summary>
    /// Specifies a value to which a property can be set, when depending on a parent's object behavior.
    /// </summary>
    public enum InheritableBoolean
    {
        /// <summary>
        /// Depends on the parent object which contains the property.
        /// </summary>
        Default,
        /// <summary>
        /// Preserve True.
        /// </summary>
        True,
        /// <summary>
        /// Preserve False.
        /// </summary>
        False
    }

    /// <summary>
    /// Specifies different color schemes that can be applied to the Janus.Windows.UI.VisualStyle.Office2007.
    /// </summary>
    public enum Office2007ColorScheme
    {
        /// <summary>
        /// Uses the Windows System Colors.
        /// </summary>
        Default,
        Blue,
        Silver,
        Black,
        Custom
    }

    /// <summary>
    /// Specifies a style based on one of the built-in UIElement styles.
    /// </summary>
    internal enum PredefinedStyle
    {
        /// <summary>
        /// It wasn't set to any style.
        /// </summary>
        None,
        /// <summary>
        /// just like the UIElement.Style.Rebar style.
        /// </summary>
        Rebar,
        /// <summary>
        /// just like the UIElement.Style.CommandBar style.
        /// </summary>
        CommandBar,
    }

    /// <summary>
    /// Specifies different states of elements.
    /// </summary>
    internal enum StateStyle
    {
        /// <summary>
        /// In this state, a UIElement is normal.
        /// </summary>
        Normal,
        /// <summary>
        /// In this state, a mouse is focused on a UIElement.
        /// </summary>
        Hot,
        /// <summary>
        /// In this state, a UIElement is selected.
        /// </summary>
        Selected,
        /// <summary>
        /// In this state, a mouse is pressed on a UIElement.
        /// </summary>
        Pressed,
        /// <summary>
        /// In this state, a UIElement is disabled.
        /// </summary>
        Disabled
    }

    public enum TriState
    {
        /// <summary>
        /// Empty.
        /// </summary>
        Empty,
        /// <summary>
        /// False.
        /// </summary>
        False,
        /// <summary>
        /// True.
        /// </summary>
        True
    }

    /// <summary>
    /// Specifies the appearance of the controls.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>
        /// Default.
        /// </summary>
        Default,
        /// <summary>
        /// OfficeXP.
        /// </summary>
        OfficeXP,
        /// <summary>
        /// Standard.
        /// </summary>
        Standard,
        /// <summary>
        /// VS2005.
        /// </summary>
        VS2005,
        /// <summary>
        /// Office2003.
        /// </summary>
        Office2003,
        /// <summary>
        /// Office2007.
        /// </summary>
        Office2007,
        /// <summary>
        /// VS2010.
        /// </summary>
        VS2010,
        /// <summary>
        /// Office2010.
        /// </summary>
        Office2010,
    }
}
