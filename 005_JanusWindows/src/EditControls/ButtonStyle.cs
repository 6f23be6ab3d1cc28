/*
 * Button kinds an edit control can show; Default is value zero.
 */
namespace Janus.Windows.EditControls
{
    public enum ButtonStyle
    {
        Default,
        Button,
        DropDownButton,
        DropDown,
        Ellipsis
    }
}
