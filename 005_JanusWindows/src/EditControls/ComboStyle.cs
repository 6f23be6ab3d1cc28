/*
 * Combo behaviors: an editable Combo, which is zero, or a fixed DropDownList.
 */
namespace Janus.Windows.EditControls
{
    public enum ComboStyle
    {
        Combo,
        DropDownList
    }
}
