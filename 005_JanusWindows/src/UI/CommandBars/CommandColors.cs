/*
 * Names each colorable part of command bars and menus, twenty entries in all.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum CommandColors
    {
        Border,
        CommandBar,
        /// <summary>
        /// Most entries come in pairs: a base color followed by its Gradient partner.
        /// </summary>
        CommandBarGradient,
        CustomizeButton,
        CustomizeButtonGradient,
        ImageArea,
        ImageAreaGradient,
        InfrequentImageArea,
        InfrequentImageAreaGradient,
        Menu,
        FloatingBar,
        FloatingBarCaption,
        Rebar,
        RebarGradient,
        HotElement,
        HotElementGradient,
        PressedElement,
        PressedElementGradient,
        SelectedElement,
        SelectedElementGradient
    }
}
