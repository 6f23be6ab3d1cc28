/*
 * Internal edit modes; Text is the zero default and None is the last member.
 */
namespace Janus.Windows.EditControls
{
    internal enum EditStyle
    {
        Text,
        Combo,
        DropDownList,
        None
    }
}
