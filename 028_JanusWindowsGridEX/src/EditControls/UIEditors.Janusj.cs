/*
 * Name list display styles for edit controls, with values zero through four.
 */
namespace Janus.Windows.GridEX.EditControls {
    internal enum NameListStyle {
        NaturalName = 0, 
        SystemName = 1, 
        Empty = 2, 
        NoDropDown = 3, 
        WindowsNames = 4, 
    }
}
