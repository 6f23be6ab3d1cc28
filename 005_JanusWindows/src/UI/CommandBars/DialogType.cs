/*
 * Dialog kinds: Customize, which is zero, NewCommandBar, RenameCommandBar and Keyboard.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum DialogType
    {
        Customize,
        NewCommandBar,
        RenameCommandBar,
        Keyboard
    }
}
