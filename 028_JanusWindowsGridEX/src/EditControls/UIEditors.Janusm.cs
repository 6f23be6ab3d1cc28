/*
 * Format list display styles for edit controls, with values zero through three.
 */
namespace Janus.Windows.GridEX.EditControls {
    internal enum FormatListStyle {
        SystemFormats = 0, 
        CustomFormats = 1, 
        Examples = 2, 
        NoDropDown = 3, 
    }
}
