/*
 * Internal enums naming the styled parts of combo, edit box and integer up-down controls, where
 * some members are aliases that share another member's value.
 */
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
        CheckedComboBoxHotButton,
        Input,
        InputInvalid,
        MainPopupContainer,
        PopupInnerContainer,
        PopupButtonInvalid,
        /// <summary>
        /// OuterContainer equals ComboBoxEditor (0) and PopupButton equals DropDownButton (1), so a
        /// switch cannot use both names of a pair as case labels.
        /// </summary>
        OuterContainer = ComboBoxEditor,
        PopupButton = DropDownButton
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
        Editor,
        EditBoxContainer = Editor
    }

    internal enum IntegerUpDownSchemeElement
    {
        UpDownButtons,
        UpDownButtonUp,
        UpDownButtonDown,
        NumericEditBoxContainer,
        UpDownButtonHot,
        /// <summary>
        /// Outer is 0, Invalid is 1 and Valid is 4, the same values as the button members.
        /// </summary>
        Outer = UpDownButtons,
        Invalid = UpDownButtonUp,
        Valid = UpDownButtonHot
    }
}
