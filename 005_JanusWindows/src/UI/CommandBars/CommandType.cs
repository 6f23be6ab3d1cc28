/*
 * Lists the eleven command item kinds, from Label (zero) to hosted controls and Separator.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum CommandType
    {
        Label,
        Command,
        ToggleButton,
        ComboBoxCommand,
        MdiList,
        TextBoxCommand,
        FontPickerCommand,
        ColorPickerCommand,
        ControlContainer,
        ControlPopup,
        Separator
    }
}
