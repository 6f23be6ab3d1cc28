namespace Janus.Web.GridEX.EditControls.Internal
{
    internal enum ComboBaseSchemeElement
    {
        ComboBoxEditor,
        DropDownButton,
        DropDownButtonHot,
        CheckedComboBoxButtons,
        CheckedComboBoxCell,
        CheckedComboBoxButton,
        CheckedComboBoxHotButton
    }

    internal enum ComboBoxSchemeElement
    {
        Item,
        SelectedItem,
        ComboBoxEditor,
        ComboBoxEditorHot,
        DropDownButton,
        DropDownButtonHot,
        DropDownItems,
        ItemsCountIndicator,
        LoadItemsIndicator,
        ComboBox
    }

    internal enum EditBoxSchemeElement
    {
        Editor
    }

    internal enum IntegerUpDownSchemeElement
    {
        UpDownButtons,
        UpDownButtonUp,
        UpDownButtonDown,
        NumericEditBoxContainer,
        UpDownButtonHot
    }
}
