/*
 * Represents one UIComboBoxItem as a list item, named by the item's text. Its state comes from
 * asking the owning combo box for the list's selected item. Its default action selects the item
 * through the combo's SelectedItem property.
 */
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
    internal class ComboBoxItemAccessibleObject : AccessibleObject
    {
        private UIComboBoxItem item;

        public ComboBoxItemAccessibleObject(UIComboBoxItem item)
        {
            this.item = item;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ListItem;
            }
        }

        public override string Name
        {
            get
            {
                 return this.item.Text;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates states = AccessibleStates.Focusable;

                // Compares by reference; the selected item reports Selected alone, any other item
                // reports Focusable.
                if (this.item.GetComboBox() != null && (object)this.item.GetComboBox().ComboBoxList.GetSelectedItem() == (object)this.item)
                    states = AccessibleStates.Selected;

                return states;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return "Selects item";
            }
        }

        public override void DoDefaultAction()
        {
            if (this.item != null && this.item.GetComboBox() != null)
            {
                // Only UIComboBox and UIFontPicker owners are handled; for any other combo type
                // the action does nothing.
                if (this.item.GetComboBox() is UIComboBox)
                    ((UIComboBox)this.item.GetComboBox()).SelectedItem = this.item;

                else if (this.item.GetComboBox() is UIFontPicker)
                    ((UIFontPicker)this.item.GetComboBox()).SelectedItem = this.item;
                
            }
        }
    }
}
